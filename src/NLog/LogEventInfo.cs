using System;

namespace NLog
{
	/// <summary>
	/// The level of a logging event.
	/// </summary>
	public sealed class LogLevel
	{
		public static readonly LogLevel Trace = new LogLevel("Trace", 0);
		public static readonly LogLevel Debug = new LogLevel("Debug", 1);
		public static readonly LogLevel Info = new LogLevel("Info", 2);
		public static readonly LogLevel Error = new LogLevel("Error", 4);

		private string _name;
		private int _ordinal;

		private LogLevel(string name, int ordinal)
		{
			_name = name;
			_ordinal = ordinal;
		}

		public string Name
		{
			get { return _name; }
		}

		public int Ordinal
		{
			get { return _ordinal; }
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

		public string Message
		{
			get { return _message; }
		}

		public object[] Parameters
		{
			get { return _parameters; }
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
