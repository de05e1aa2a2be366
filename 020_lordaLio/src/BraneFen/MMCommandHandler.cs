/*
 * Base for handlers that run every queued command of one name against a Project and capture NLog
 * output into each command. InitialiseLogging routes events at or above the command's level into
 * an in-memory target. CollectLoggingAndSetMMCommand then parses those lines into the command's
 * Logs and sets its run state, and it does nothing until InitialiseLogging has run.
 */
using NLog;
using NLog.Targets;
using NLog.Config;
using System.Collections.Generic;
using System.Linq;
using System;

namespace lordaLio.BraneFen
{
	public abstract class MMCommandHandler : IMMCommandHandler
	{
		public abstract string CommandName { get; }
		public abstract void RunCommand(Project prj, MMCommand cmd);

		MemoryTarget logTarget = null;
		LoggingRule logRule = null;
		Logger logger = null;

		protected MMCommandHandler()
		{
			logger = LogManager.GetLogger(this.CommandName);
		}

		public Logger Logger { get { return logger; } }

		protected void InitialiseLogging(MMCommand mmCmd)
		{
			if (mmCmd == null)
				return;
			var loglevel = mmCmd.LogLevel;
			// init target
			logTarget = new MemoryTarget();
			if (LogManager.Configuration == null) {
				LogManager.Configuration = new LoggingConfiguration();
			}
			// Each call replaces this handler's previous target and rule in the global configuration.
			if (logRule != null) {
				LogManager.Configuration.LoggingRules.Remove(logRule);
				logRule = null;
			}
			LogManager.Configuration.AddTarget(this.CommandName, logTarget);

			// init rule
			LoggingRule rule1 = new LoggingRule("*", loglevel, logTarget);
			logTarget.Layout = "${level}: ${message}";
			LogManager.Configuration.LoggingRules.Add(rule1);
			logRule = rule1;
			LogManager.ReconfigExistingLoggers();
		}

		MMCommandLogMessage parseLogMessage(string s)
		{
			MMCommandLogMessage log = new MMCommandLogMessage();
			// The "${level}: ${message}" layout is split once at the first colon, so colons inside
			// the text survive: "Warn: a:b" gives level Warn and message " a:b", leading space
			// kept. A line without a colon becomes Info.
			var words = s.Split(":".ToCharArray(), 2);
			if (words.Count() == 0) return null;
			else if (words.Count() == 1) {
				log.LogLevel = LogLevel.Info;
				log.Message = words[0];
			} else {
				log.LogLevel = LogLevel.FromString(words[0]);
				log.Message = words[1];
			}
			return log;
		}

		protected void CollectLoggingAndSetMMCommand(MMCommand mmCmd, MMCommandRunState runstate)
		{
			if (logTarget == null || mmCmd == null)
				return;
			mmCmd.RunState = runstate;
			var co = mmCmd.Logs;
			co.Clear();
			foreach(var s in logTarget.Logs) {
				var log = parseLogMessage(s);
				if (log != null)
					co.Add(log);
			}
			// Emptying the target keeps these lines from reaching the next command collected.
			logTarget.Logs.Clear();
		}

		public IEnumerable<MMCommand> RunCommands(Project prj)
		{
			var cmds = GarviNix.GetCommands(prj, this.CommandName);
			if (cmds == null) return null; // no Commands found
			foreach (var cmd in cmds) {
				RunCommand(prj, cmd);
			}
			return cmds;
		}
	}
}
