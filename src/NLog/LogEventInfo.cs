using System;

namespace NLog
{
	/// <summary>
	/// The level of a logging event.
	/// </summary>
	public sealed class LogLevel
	{
		public static readonly LogLevel Trace = new LogLevel("Trace");
		public static readonly LogLevel Debug = new LogLevel("Debug");
		public static readonly LogLevel Info = new LogLevel("Info");
		public static readonly LogLevel Error = new LogLevel("Error");

		private string _name;

		private LogLevel(string name)
		{
			_name = name;
		}

		public string Name
		{
			get { return _name; }
		}

		public override string ToString()
		{
			return _name;
		}
	}

	/// <summary>
	/// A logging event: its level, the name of the logger, the message and its parameters.
	/// </summary>
	public class LogEventInfo
	{
		private LogLevel _level;
		private string _loggerName;
		private string _message;
		private object[] _parameters;
		private Exception _exception;

		public LogEventInfo(LogLevel level, string loggerName, string message, object[] parameters, Exception exception)
		{
			_level = level;
			_loggerName = loggerName;
			_message = message;
			_parameters = parameters;
			_exception = exception;
		}

		public LogLevel Level
		{
			get { return _level; }
		}

		public string LoggerName
		{
			get { return _loggerName; }
		}

		public Exception Exception
		{
			get { return _exception; }
		}

		/// <summary>
		/// The message with its parameters put in; a message without parameters is returned as it is.
		/// </summary>
		public string FormattedMessage
		{
			get
			{
				if (_parameters == null || _parameters.Length == 0)
					return _message;
				return string.Format(_message, _parameters);
			}
		}
	}
}
