namespace NLog.Conditions
{
	/// <summary>
	/// Condition layout expression (represented by a string literal
	/// with embedded ${}).
	/// </summary>
	internal sealed class ConditionLayoutExpression : ConditionExpression
	{
		private Layout _layout;

		/// <summary>
		/// Initializes a new instance of the <see cref="ConditionLayoutExpression"/> class.
		/// </summary>
		/// <param name="layout">The layout.</param>
		public ConditionLayoutExpression(string layout)
		{
			_layout = new Layout(layout);
		}

		/// <summary>
		/// Evaluates to the value of the layout renderer.
		/// </summary>
		/// <param name="context">Evaluation context.</param>
		/// <returns>Value of the layout renderer.</returns>
		public override object Evaluate(LogEventInfo context)
		{
			// This always yields a string, so comparisons against it are string comparisons even
			// when the rendered text looks numeric.
			return _layout.GetFormattedMessage(context);
		}

		/// <summary>
		/// Returns a string representation of this expression.
		/// </summary>
		/// <returns>A '${...}' string.</returns>
		public override string ToString()
		{
			return "'" + _layout.Text + "'";
		}

		/// <summary>
		/// Adds the layout to the layout collection.
		/// </summary>
		/// <param name="layouts">Collection to add layout to.</param>
		public override void PopulateLayouts(LayoutCollection layouts)
		{
			// Forwards the layout's own renderers so that a caller collecting layouts also sees
			// those inside this condition.
			_layout.PopulateLayouts(layouts);
		}
	}
}
