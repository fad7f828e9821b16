namespace NLog.Conditions
{
	/// <summary>
	/// Condition literal expression (numbers, true, false).
	/// </summary>
	internal sealed class ConditionLiteralExpression : ConditionExpression
	{
		private object _literal;

		/// <summary>
		/// Initializes a new instance of the <see cref="ConditionLiteralExpression"/> class.
		/// </summary>
		/// <param name="literal">Literal value.</param>
		public ConditionLiteralExpression(object literal)
		{
			// The value is stored as given, and the same object is returned on every evaluation.
			_literal = literal;
		}

		/// <summary>
		/// Evaluates the expression by returning
		/// the literal value.
		/// </summary>
		/// <param name="context">Evaluation context.</param>
		/// <returns>Literal value as passed in the constructor.</returns>
		public override object Evaluate(LogEventInfo context)
		{
			return _literal;
		}

		/// <summary>
		/// Returns a string representation of this expression.
		/// </summary>
		/// <returns>Literal value.</returns>
		public override string ToString()
		{
			// A null literal makes this throw NullReferenceException. The text is the value's own
			// ToString and is not quoted.
			return _literal.ToString();
		}
	}
}
