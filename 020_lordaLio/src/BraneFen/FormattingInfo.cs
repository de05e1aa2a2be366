/*
 * Process-wide store of named values accessed through static methods. Names match ignoring case,
 * setting an existing name overwrites it, and an unknown name reads as null.
 */
using System;
using System.Collections.Generic;

namespace lordaLio.BraneFen
{
	public static class FormattingInfo
	{
		public static void SetVariable(string name, object value)
		{
			globalVariables[name] = value;
		}

		public static object GetVariable(string name)
		{
			if (globalVariables.ContainsKey(name))
			{
				return globalVariables[name];
			}
			return null;
		}

		public static bool ContainsVariable(string name)
		{
			return globalVariables.ContainsKey(name);
		}

		private static Dictionary<string, object> globalVariables = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
	}
}
