namespace NLog.Conditions
{
	/// <summary>
	/// Base class for all nodes in condition expression tree.
	/// </summary>
	public abstract class ConditionExpression
	{
		/// <summary>
		/// Evaluates the expression.
		/// </summary>
		/// <param name="context">Evaluation context.</param>
		/// <returns>Expression result.</returns>
		public abstract object Evaluate(LogEventInfo context);

		/// <summary>
		/// Iterates over all subexpressions and add their layouts to a collection.
		/// </summary>
		/// <param name="layouts">Collection to add layouts to.</param>
		public virtual void PopulateLayouts(LayoutCollection layouts)
		{
		}
	}

}
