/*
 * Adjusts the NLog setup at run time: loads configuration from an XML file, adds or removes a file
 * target identified by a fixed name, and enables a given level on every rule. The default log file
 * sits in a folder under the common application data folder. AddFileTarget installs its rule and
 * then calls OverrideLogConfigeFile, so the chosen level is also switched on for rules from an
 * earlier configuration.
 */
using System;
using System.IO;
using NLog;
using NLog.Config;
using NLog.Targets;

namespace lordaLio
{
	public static class NLogUtils
	{
		private static string loggerfile;
		/// <summary>
		/// Name under which AddFileTarget registers the target and by which RemoveFileTarget finds
		/// it again.
		/// </summary>
		private const string fileTargetName = "___!~#@file@#~!___";

		public static string GetLogFilePath
		{
			get
			{
				// Computed once and cached for the life of the process; reading it creates the
				// folder if needed.
				if (loggerfile == null)
					loggerfile = Path.Combine(GetLogFolder, "logger.log");
				return loggerfile;
			}
		}
		private static string GetLogFolder
		{
			get
			{
				var folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), @"LordaLio\hsbLogger");
				if (!Directory.Exists(folder))
					Directory.CreateDirectory(folder);
				return folder;
			}
		}

		/// <summary>
		/// Only turns the given level on; levels already enabled on a rule are left as they are.
		/// </summary>
		public static void OverrideLogConfigeFile(LogLevel logLevel)
		{
			if (LogManager.Configuration == null)
				return;

			foreach (var rule in LogManager.Configuration.LoggingRules)
			{
				rule.EnableLoggingForLevel(logLevel);
				ChangeChildRules(rule, logLevel);
			}
		}
		private static void ChangeChildRules(LoggingRule rule, LogLevel logLevel)
		{
			foreach (var child in rule.ChildRules)
			{
				child.EnableLoggingForLevel(logLevel);
				ChangeChildRules(child, logLevel);
			}
		}
		public static bool ConfigureLoggerFromFile(string configurationFilePath)
		{
			if (!File.Exists(configurationFilePath))
			{
				LogHelper.Log.Warn("ConfigureLoggerFromFile: File doesnt exist nothing to configure.");
				return false;
			}
			try
			{
				LogManager.Configuration = new XmlLoggingConfiguration(configurationFilePath);
				return true;
			}
			catch (Exception e)
			{
				LogHelper.Log.Error(e, "Error configuring NLog from a config file.\n" + e.Message);
				return false;
			}
		}


		private static LogHelper LogHelper = new LogHelper(typeof(NLogUtils));

		public static bool AddFileTarget()
		{
			return AddFileTarget(GetLogFilePath, LogLevel.Trace);
		}
		public static bool AddFileTarget(LogLevel loglevel)
		{
			return AddFileTarget(GetLogFilePath, loglevel);
		}
		public static bool AddFileTarget(string fileName, LogLevel loglevel)
		{
			try
			{
				var config = LogManager.Configuration;
				// With no configuration yet, the file target becomes part of a new one that holds
				// only this rule.
				if (config == null)
					config = new LoggingConfiguration();

				var fileTarget = new FileTarget();
				config.AddTarget(fileTargetName, fileTarget);

				fileTarget.FileName = fileName;
				fileTarget.Layout = "${date} | ${message}";
				// The log file is cleared each time logging starts.
				fileTarget.DeleteOldFileOnStartup = true;

				fileTarget.Name = fileTargetName;

				var rule = new LoggingRule("*", loglevel, fileTarget);
				config.LoggingRules.Add(rule);

				LogManager.Configuration = config;

				OverrideLogConfigeFile(loglevel);

				config.Reload();

				return true;
			}
			catch (Exception e)
			{
				LogHelper.Log.Error("Error calling AddFileTarget: " + e.StackTrace);
				return false;
			}
		}
		public static bool RemoveFileTarget()
		{
			var config = LogManager.Configuration;
			if (config == null)
				return false;

			Target t = null;

			// t carries over between rules, so once found, the same target is removed from each
			// later rule that also lists it. The rules themselves stay.
			foreach (var rule in config.LoggingRules)
			{
				foreach (var target in rule.Targets)
				{
					if (target.Name == fileTargetName)
					{
						t = target;
						break;
					}
				}
				if (t != null)
					rule.Targets.Remove(t);
			}

			if (t != null)
			{
				LogManager.Configuration = config;
				config.Reload();
				return true;
			}

			return false;
		}
	}
}
