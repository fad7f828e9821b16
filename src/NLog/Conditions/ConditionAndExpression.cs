namespace NLog.Conditions
{
	using System;

	/// <summary>
	/// Condition <b>and</b> expression.
	/// </summary>
	internal sealed class ConditionAndExpression : ConditionExpression
	{
		/// <summary>
		/// These boxed results are shared by all instances, so an evaluation returns a cached
		/// object instead of boxing a new bool each time.
		/// </summary>
		private static object _boxedFalse = false;
		private static object _boxedTrue = true;

		/// <summary>
		/// Initializes a new instance of the <see cref="ConditionAndExpression"/>
		/// </summary>
		/// <param name="left">Left hand side expression.</param>
		/// <param name="right">Right hand side expression.</param>
		public ConditionAndExpression(ConditionExpression left, ConditionExpression right)
		{
			Left = left;
			Right = right;
		}

		/// <summary>
		/// Evaluates the expression.
		/// </summary>
		/// <param name="context">Evaluation context.</param>
		/// <returns>The value of the conjuction operator.</returns>
		public override object Evaluate(LogEventInfo context)
		{
			// This short-circuits: Right is not evaluated when Left is false. Each side must yield
			// a boxed bool, or the cast throws InvalidCastException.
			if (!((bool)Left.Evaluate(context)))
				return _boxedFalse;
			
			// must not call Convert.ToBoolean() here, because parameter
			// may already been a boxed boolean
			if (!((bool)Right.Evaluate(context)))
				return _boxedFalse;
			
			// see remark above.
			return _boxedTrue;
		}

		/// <summary>
		/// Returns a string representation of the expression.
		/// </summary>
		/// <returns>A concatenation of the left and right hand sides of the expression.</returns>
		public override string ToString()
		{
			// Each side is parenthesized so that nested and/or trees print without ambiguity.
			return "(" + Left + ") and (" + Right + ")";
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
