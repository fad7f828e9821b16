using System;
using System.Diagnostics;
using System.Runtime.CompilerServices;

namespace NLog
{
	/// <summary>
	/// Writes events to the targets that <see cref="LogManager"/> keeps.
	/// </summary>
	public class Logger
	{
		private string _name;

		internal Logger(string name)
		{
			_name = name;
		}

		public void Trace(string message, params object[] args)
		{
			Write(LogLevel.Trace, message, args, null);
		}

		public void Debug(string message)
		{
			Write(LogLevel.Debug, message, null, null);
		}

		public void Info(string message)
		{
			Write(LogLevel.Info, message, null, null);
		}

		public void ErrorException(string message, Exception exception)
		{
			Write(LogLevel.Error, message, null, exception);
		}

		private void Write(LogLevel level, string message, object[] args, Exception exception)
		{
			if (LogManager.Targets.Count == 0)
				return;
			LogEventInfo logEvent = new LogEventInfo(level, _name, message, args, exception);
			foreach (Target target in LogManager.Targets)
			{
				target.Write(logEvent);
			}
		}
	}

	/// <summary>
	/// Creates loggers and keeps the targets that they write to; with no targets nothing is written.
	/// </summary>
	public sealed class LogManager
	{
		private static readonly TargetCollection _targets = new TargetCollection();

		private LogManager()
		{ }

		public static TargetCollection Targets
		{
			get { return _targets; }
		}

		/// <summary>
		/// Returns a logger named after the class whose code calls this method.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static Logger GetCurrentClassLogger()
		{
			return new Logger(new StackFrame(1, false).GetMethod().DeclaringType.FullName);
		}
	}
}
