/*
 * Models one queued command (name, run state, log level, argument map and collected log messages)
 * and converts it to and from an HsbMap keyed "MMCommand". ToMap writes these fields plus, when
 * there are any, a nested list of log-message maps. FromMap delegates to LoadFromMap, which reads
 * them back with defaults for missing entries.
 */
using NLog;
using lordaLio.Collections;
using System.Collections.ObjectModel;
namespace lordaLio.BraneFen
{
	public class MMCommand
	{
		// Define key for HsbMap-Entry, used to store commands
		public static string MMKey => "MMCommand";

		public MMCommand()
		{
			Name = "";
			RunState = MMCommandRunState.NotRun;
			// New commands log at Warn, but LoadFromMap gives Off when the stored level is
			// missing.
			LogLevel = NLog.LogLevel.Warn;
			Arguments = new HsbMap();
			Logs = new Collection<MMCommandLogMessage>();
		}

		/// <summary>
		///
		///   Serialisation
		///
		/// </summary>

		public HsbMap ToMap()
		{
			var map = new HsbMap(MMKey);
			map.Add("MAV", 1);

			map.Add("Name", Name);
			map.Add("RunState", (int)RunState);
			map.Add("LogLevel", MMCommandLogMessage.LogLevelToString(LogLevel));
			// The clone is rekeyed to "Arguments", so the command's own Arguments map keeps its
			// key.
			var argmap = (HsbMap)Arguments.Clone();
			argmap.Key = "Arguments";
			map.Add(argmap);
			// The "Log[]" entry is written only for non-empty logs; LoadFromMap treats its absence
			// as having no logs.
			if (Logs.Count > 0) {
				var logmap = new HsbMap(MMCommandLogMessage.MMKey + "[]");
				foreach (var log in Logs) logmap.Add(log.ToMap());
				map.Add(logmap);
			}
			return map;
		}

		public void FromMap(HsbMap map)
		{
			MMCommand.LoadFromMap(map, this);
		}

		internal static void LoadFromMap(HsbMap map, MMCommand cmd)
		{
			cmd.Name = map.Get<string>("Name", "");
			cmd.RunState = (MMCommandRunState)map.Get<int>("RunState", 0);
			cmd.LogLevel = MMCommandLogMessage.LogLevelFromString(map.Get<string>("LogLevel", ""));
			var argmap = map.Get<HsbMap>("Arguments");
			if (argmap == null)
				cmd.Arguments = new HsbMap();
			else
				cmd.Arguments = argmap;
			if (map.ContainsKey(MMCommandLogMessage.MMKey + "[]")) {
				foreach (var m in map.Get<HsbMap>(MMCommandLogMessage.MMKey + "[]").GetEntries<HsbMap>(MMCommandLogMessage.MMKey)) {
					var l = new MMCommandLogMessage();
					l.FromMap(m);
					// Read messages are appended to the existing Logs, which are not cleared
					// first.
					cmd.Logs.Add(l);
				}
			}
		}

		public string Name { set; get; }
		public MMCommandRunState RunState { set; get; }
		public NLog.LogLevel LogLevel { set; get; }
		public HsbMap Arguments { set; get; }
		public Collection<MMCommandLogMessage> Logs { set; get; }
	}
}
