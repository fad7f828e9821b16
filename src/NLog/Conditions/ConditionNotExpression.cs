namespace NLog.Conditions
{
	/// <summary>
	/// Condition <b>not</b> expression.
	/// </summary>
	internal sealed class ConditionNotExpression : ConditionExpression
	{
		private ConditionExpression expr;

		/// <summary>
		/// Initializes a new instance of the <see cref="ConditionNotExpression"/> class.
		/// </summary>
		/// <param name="expr">The expression to be negated.</param>
		public ConditionNotExpression(ConditionExpression expr)
		{
			this.expr = expr;
		}

		/// <summary>
		/// Evaluates the expression.
		/// </summary>
		/// <param name="context">Evaluation context.</param>
		/// <returns>The result of the negated expression. ('<b>!</b>' operator)</returns>
		public override object Evaluate(LogEventInfo context)
		{
			// The operand must yield a boxed bool, or the cast throws InvalidCastException. Unlike
			// and/or, this boxes a new result on every call.
			return !((bool)expr.Evaluate(context));
		}

		/// <summary>
		/// Returns a string representation of the expression.
		/// </summary>
		/// <returns>'<b>not(</b>' + <i>negated expression</i> + '<b>)</b>' string.</returns>
		public override string ToString()
		{
			return "not(" + expr + ")";
		}

		/// <summary>
		/// Iterates over all subexpressions and add their layouts to a collection.
		/// </summary>
		/// <param name="layouts">Collection to add layouts to.</param>
		public override void PopulateLayouts(LayoutCollection layouts)
		{
			// The negated expression's layouts are the only ones this node contributes.
			expr.PopulateLayouts(layouts);
		}
	}
}
