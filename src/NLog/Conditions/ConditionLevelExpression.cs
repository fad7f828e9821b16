namespace NLog.Conditions
{
	/// <summary>
	/// Condition level expression (represented by the "level" keyword).
	/// </summary>
	internal sealed class ConditionLevelExpression : ConditionExpression
	{
		/// <summary>
		/// Returns the result of evaluating the expression.
		/// </summary>
		/// <param name="context">Evaluation context.</param>
		/// <returns>An object representing the log level.</returns>
		public override object Evaluate(LogEventInfo context)
		{
			// Returns the LogLevel object itself, not its name or ordinal, so comparisons must be
			// made against LogLevel values.
			return context.Level;
		}

		/// <summary>
		/// Returns a string representation of the expression.
		/// </summary>
		/// <returns><see langword="level"/>.</returns>
		public override string ToString()
		{
			return "level";
		}
	}
}
