/*
 * Debug switchboard: when Debug is on, Assert and IsNull report failures through the PrintMessage
 * event and the log, or throw when ThrowExceptionOnAssert is set, and ThrowIfDebug rethrows. When
 * Debug is off they stay silent. Stack-trace text comes from a LogHelper bound to this type.
 */
using System;

namespace lordaLio
{
	public static class DebugRun
	{
		private static LogHelper LogHelper;
		public static bool ThrowExceptionOnAssert { get; set; }
		/// <summary>
		/// Both switches start off, so assertions do nothing until a caller sets Debug.
		/// </summary>
		static DebugRun()
		{
			LogHelper = new LogHelper(typeof(DebugRun));
			ThrowExceptionOnAssert = false;
			Debug = false;
		}
		public static string GetDebugStackTrace()
		{
			return GetDebugStackTrace(String.Empty);
		}
		public static string GetDebugStackTrace(string comment)
		{
			return GetDebugStackTrace(comment, false);
		}
		public static string GetDebugStackTrace(string comment, bool log)
		{
			var trace = LogHelper.GetDebugStackTrace(comment);
			if (log)
				LogHelper.Log.Debug(trace);
			return trace;
		}
		public static bool Debug { get; set; }
		public static void Assert(bool isTrue)
		{
			Assert(isTrue, string.Empty);
		}
		public static void Assert(bool isTrue, string message)
		{
			// Does nothing unless Debug is on and the condition failed. The message is appended
			// with no separator.
			if (Debug && !isTrue)
			{
				if (ThrowExceptionOnAssert)
					throw new InvalidOperationException("DebugHelper.Assert is false" + message);
				else
				{
					LogHelper.LogDebugStackTrace(typeof(DebugRun).Name + " Debug Assert false.\n" + message);
					OnPrintMessage(LogHelper.GetDebugStackTrace("DebugHelper.Assert is false.\n" + message));
				}
			}
		}
		public static bool IsNull(object obj)
		{
			return IsNull(obj, "Null object");
		}
		public static bool IsNull(object obj, string exceptionMessage)
		{
			// Reporting and throwing depend on Debug, but the return value reports null in every
			// mode.
			if (Debug && obj == null)
			{
				LogHelper.GetDebugStackTrace(exceptionMessage);
				MessageBox(exceptionMessage);
				if (ThrowExceptionOnAssert)
					throw new NullReferenceException(exceptionMessage);
			}

			return obj == null;
		}

		public static event EventHandler<EventArgs<string>> PrintMessage;

		public static void MessageBox(String message)
		{
			if (!Debug)
				return;

			OnPrintMessage(message);
		}

		private static void OnPrintMessage(string message)
		{
			// Skipped when nobody subscribes or the message is null or empty. The sender is a new
			// plain object.
			if (PrintMessage != null && !string.IsNullOrEmpty(message))
				PrintMessage.Invoke(new object(), new EventArgs<string>(message));
		}

		/// <summary>
		/// Outside Debug mode the exception is neither shown nor rethrown.
		/// </summary>
		public static void ThrowIfDebug(Exception e)
		{
			MessageBox(e.Message);
			if (Debug)
				throw e;
		}
	}
}
