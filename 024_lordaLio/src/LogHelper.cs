/*
 * Wraps NLog for one type: a LogHelper remembers its type, hands out an NLog logger named after
 * that type, and formats the current call stack as text.
 */
using System;
using System.Diagnostics;
using NLog;

namespace lordaLio
{
	public class LogHelper
	{
		/// <summary>
		/// Static, so every LogHelper shares it; a helper for another type replaces it on its next
		/// Log access.
		/// </summary>
		private static Logger logger;

		private Type typeToLog;
		public Type TypeToLog
		{
			get { return typeToLog; }
			private set { typeToLog = value; }
		}

		public LogHelper(Type typetoLog)
		{
			if (typetoLog == null)
				throw new NullReferenceException("LogHelper contructor: typeTolog cannot bu null");

			TypeToLog = typetoLog;
		}
		public LogHelper(object objectToLog)
		{
			if (objectToLog == null)
				throw new NullReferenceException("LogHelper contructor: objectToLog cannot bu null");

			TypeToLog = objectToLog.GetType();
		}

		public NLog.Logger Log
		{
			get
			{
				// if null or if the type is different than the last one generate a new logger.
				if (logger == null)
					logger = NLog.LogManager.GetLogger(TypeToLog.FullName);
				else if (logger.Name != TypeToLog.FullName)
					logger = NLog.LogManager.GetLogger(TypeToLog.FullName);
					
				return logger;
			}
		}

		public void LogDebugStackTrace(string comment)
		{
			var trace = GetDebugStackTrace(comment);

			Log.Debug(trace);
		}
		public string GetDebugStackTrace(string comment)
		{
			var stackTrace = new StackTrace(true);

			var dbg = ((comment ?? String.Empty) + "\n\n");

			for (int i = 0, count = stackTrace.FrameCount; i < count; i++)
			{
				var caller = stackTrace.GetFrame(i);
				if (caller.GetFileLineNumber() != 0)
				{
					string methodName = caller.GetMethod().Name;
					// Leaves out the frames of the trace-building methods themselves, including
					// the DebugRun overloads of the same name.
					if (methodName != "GetDebugStackTrace")
					{
						dbg += methodName;
						dbg += "\n"
							+ caller.GetFileName() + "\n"
							+ caller.GetFileLineNumber() + "\n";
					}
				}
			}
			return dbg;
		}
	}
}
