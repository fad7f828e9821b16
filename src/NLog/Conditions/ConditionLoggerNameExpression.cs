namespace NLog.Conditions
{
	/// <summary>
	/// Condition logger name expression (represented by <b>logger</b> keyword).
	/// </summary>
	internal sealed class ConditionLoggerNameExpression : ConditionExpression
	{
		/// <summary>
		/// Evaluates the expression.
		/// </summary>
		/// <param name="context">Evaluation context.</param>
		/// <returns>The value of the layout.</returns>
		public override object Evaluate(LogEventInfo context)
		{
			// The logger name is taken directly from the event; no layout rendering is involved.
			return context.LoggerName;
		}

		/// <summary>
		/// Returns a string representation of the expression.
		/// </summary>
		/// <returns>The '<b>logger</b>' string.</returns>
		public override string ToString()
		{
			return "logger";
		}
	}
}
