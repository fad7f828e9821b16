using System;

namespace NLog.Conditions
{
	/// <summary>
	/// Marks a class that holds condition methods.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class)]
	public sealed class ConditionMethodsAttribute : Attribute
	{
	}

	/// <summary>
	/// Marks a condition method and gives the name that conditions call it by.
	/// </summary>
	[AttributeUsage(AttributeTargets.Method)]
	public sealed class ConditionMethodAttribute : Attribute
	{
		private string _name;

		public ConditionMethodAttribute(string name)
		{
			_name = name;
		}

		public string Name
		{
			get { return _name; }
		}
	}
}
