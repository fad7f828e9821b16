namespace NLog.Conditions
{
	/// <summary>
	/// Condition <b>or</b> expression.
	/// </summary>
	internal sealed class ConditionOrExpression : ConditionExpression
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="ConditionOrExpression"/>
		/// </summary>
		/// <param name="left">Left hand side expression.</param>
		/// <param name="right">Right hand side expression.</param>
		public ConditionOrExpression(ConditionExpression left, ConditionExpression right)
		{
			Left = left;
			Right = right;
		}

		/// <summary>
		/// These boxed results are shared by all instances, so an evaluation returns a cached
		/// object instead of boxing a new bool each time.
		/// </summary>
		private static object _boxedFalse = false;
		private static object _boxedTrue = true;

		/// <summary>
		/// Evaluates the expression.
		/// </summary>
		/// <param name="context">Evaluation context.</param>
		/// <returns>The value of the disjunction operator ('<b>or</b>').</returns>
		public override object Evaluate(LogEventInfo context)
		{
			// This short-circuits: Right is skipped once Left is true, so layouts in Right render
			// only when Left is false. Both sides must yield a boxed bool.
			if ((bool)Left.Evaluate(context))
				return _boxedTrue;

			if ((bool)Right.Evaluate(context))
				return _boxedTrue;

			return _boxedFalse;
		}

		/// <summary>
		/// Returns a string representation of the expression.
		/// </summary>
		/// <returns>
		/// A concatenation of the left hand side, 
		/// the '<b>or</b>' string, and the right hand side of the expression.
		/// </returns>
		public override string ToString()
		{
			// Each side is parenthesized so that nested and/or trees print without ambiguity.
			return "(" + Left + ") or (" + Right + ")";
		}

		/// <summary>
		/// Populates layouts in the expression and all subexpressions.
		/// </summary>
		/// <param name="layouts">Collection to add layouts to.</param>
		public override void PopulateLayouts(LayoutCollection layouts)
		{
			Left.PopulateLayouts(layouts);
			Right.PopulateLayouts(layouts);
		}

		/// <summary>
		/// Left hand side of the expression.
		/// </summary>
		public readonly ConditionExpression Left;

		/// <summary>
		/// Right hand side of the expression.
		/// </summary>
		public readonly ConditionExpression Right;
	}
}
