namespace NLog.Conditions
{
	/// <summary>
	/// Condition message expression (represented by the <b>message</b> keyword).
	/// </summary>
	internal sealed class ConditionMessageExpression : ConditionExpression
	{
		/// <summary>
		/// Evaluates the expression.
		/// </summary>
		/// <param name="context">Evaluation context.</param>
		/// <returns>The value of the layout.</returns>
		public override object Evaluate(LogEventInfo context)
		{
			// This is the message after its parameters are substituted, not the raw format string.
			return context.FormattedMessage;
		}

		/// <summary>
		/// Returns a string representation of the expression.
		/// </summary>
		/// <returns>The '<b>message</b>' string.</returns>
		public override string ToString()
		{
			return "message";
		}
	}
}
