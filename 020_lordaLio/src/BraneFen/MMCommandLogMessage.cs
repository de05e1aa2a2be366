/*
 * Holds one captured log line (message and NLog level) and converts it to and from an HsbMap keyed
 * "Log". Levels are stored as fixed strings by the two static mappers, which MMCommand also uses
 * for its own level.
 */
using lordaLio.Collections;
using System;

namespace lordaLio.BraneFen
{
	public class MMCommandLogMessage
	{
		// Define key for HsbMap-Entry, used to store log messages
		public static string MMKey => "Log";

		public MMCommandLogMessage()
		{
			Message = "";
			LogLevel = NLog.LogLevel.Off;
		}

		//
		//	Serialisation
		//
		public HsbMap ToMap()
		{
			HsbMap map = new HsbMap(MMKey)
			{
				{ "MAV", 1 },
				{ "Msg", Message },
				{ "LogLevel", MMCommandLogMessage.LogLevelToString(this.LogLevel) }
			};
			return map;
		}

		public void FromMap(HsbMap map)
		{
			MMCommandLogMessage.LoadFromMap(map, this);
		}

		internal static void LoadFromMap(HsbMap map, MMCommandLogMessage log)
		{
			// Missing entries load as an empty message and, through the fallback in
			// LogLevelFromString, level Off.
			log.Message = map.Get<string>("Msg", "");
			log.LogLevel = MMCommandLogMessage.LogLevelFromString(map.Get<string>("LogLevel", ""));
		}

		//
		//		Some static routines for serialisation
		//
		public static NLog.LogLevel LogLevelFromString(string s)
		{
			// Matching ignores case, so "_KLLTRACE" also reads as Trace; any unlisted string,
			// including an empty one, yields Off.
			if (s.Equals("_kLLTrace", StringComparison.CurrentCultureIgnoreCase))
				return NLog.LogLevel.Trace;
			if (s.Equals("_kLLDebug", StringComparison.CurrentCultureIgnoreCase))
				return NLog.LogLevel.Debug;
			if (s.Equals("_kLLInfo", StringComparison.CurrentCultureIgnoreCase))
				return NLog.LogLevel.Info;
			if (s.Equals("_kLLWarn", StringComparison.CurrentCultureIgnoreCase))
				return NLog.LogLevel.Warn;
			if (s.Equals("_kLLError", StringComparison.CurrentCultureIgnoreCase))
				return NLog.LogLevel.Error;
			if (s.Equals("_kLLFatal", StringComparison.CurrentCultureIgnoreCase))
				return NLog.LogLevel.Fatal;
			return NLog.LogLevel.Off;
		}

		public static string LogLevelToString(NLog.LogLevel l)
		{
			if (l == NLog.LogLevel.Trace)
				return "_kLLTrace";
			if (l == NLog.LogLevel.Debug)
				return "_kLLDebug";
			if (l == NLog.LogLevel.Info)
				return "_kLLInfo";
			if (l == NLog.LogLevel.Warn)
				return "_kLLWarn";
			if (l == NLog.LogLevel.Error)
				return "_kLLError";
			if (l == NLog.LogLevel.Fatal)
				return "_kLLFatal";
			// Off, and any level not listed above, writes this string, which LogLevelFromString
			// does not match and so reads back as Off.
			return "_kLLNoNog";
		}

		public string Message { set; get; }
		public NLog.LogLevel LogLevel { set; get; }
	}
}
