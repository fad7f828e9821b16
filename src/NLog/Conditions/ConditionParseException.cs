/*
 * Exception for condition parsing errors; its constructors pass the message and any inner
 * exception straight to System.Exception.
 */
namespace NLog.Conditions
{
	using System;
	using System.Runtime.Serialization;

	/// <summary>
	/// Condition parsing exception.
	/// </summary>
	[Serializable()]
	public class ConditionParseException : System.Exception
	{
		public ConditionParseException() : base() { }

		public ConditionParseException(string desc) : base(desc) { }

		public ConditionParseException(string desc, Exception inner) : base(desc, inner) { }
		
		/// <summary>
		/// Lets serialization rebuild an instance from stored data, as the Serializable mark needs.
		/// </summary>
		protected ConditionParseException(SerializationInfo info, StreamingContext context) : base(info, context) { }
	}
}
