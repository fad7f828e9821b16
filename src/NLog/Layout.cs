using System.Collections;
using System.Text.RegularExpressions;

namespace NLog
{
	/// <summary>
	/// A text with ${message}, ${logger} and ${level} renderers that are filled from an event.
	/// </summary>
	public class Layout
	{
		private string _text;

		public Layout(string text)
		{
			_text = text;
		}

		public string Text
		{
			get { return _text; }
		}

		public string GetFormattedMessage(LogEventInfo logEvent)
		{
			return Regex.Replace(_text, @"\$\{(message|logger|level)\}", delegate(Match m)
			{
				switch (m.Groups[1].Value)
				{
					case "message":
						return logEvent.FormattedMessage;
					case "logger":
						return logEvent.LoggerName;
					default:
						return logEvent.Level.Name;
				}
			});
		}

		public void PopulateLayouts(LayoutCollection layouts)
		{
			layouts.Add(this);
		}
	}

	/// <summary>
	/// A typed wrapper over CollectionBase for <see cref="Layout"/> objects.
	/// </summary>
	public class LayoutCollection : CollectionBase
	{
		public virtual void Add(Layout value)
		{
			List.Add(value);
		}

		public virtual Layout this[int index]
		{
			get { return (Layout)List[index]; }
		}
	}
}
