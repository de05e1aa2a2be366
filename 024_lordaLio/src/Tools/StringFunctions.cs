/*
 * Static helpers that take substrings from the left, right or a start index, clamping oversized
 * counts so short strings don't throw.
 */
using System;

namespace lordaLio.Tools
{
	public class StringFunctions
	{
		public static string Left(string param, int length)
		{
			//we start at 0 since we want to get the characters starting from the
			//left and with the specified lenght and assign it to a variable
			return param.Substring(0, Math.Min(param.Length, length));
		}

		public static string Right(string param, int length)
		{

			int count = Math.Min(param.Length, length);
			// E.g. "hello" with 3 takes Substring(2, 3), "llo".
			return param.Substring(param.Length - count, count);
		}
		public static string Mid(string param, int startIndex, int length)
		{
			startIndex = Math.Max(0, Math.Min(startIndex, param.Length));
			// A start at or past the end returns null, not an empty string.
			if (startIndex == param.Length)
				return null;
			// Negative lengths clamp to zero, giving an empty string.
			length = Math.Max(0, Math.Min(length, param.Length - startIndex));

			return param.Substring(startIndex, length);
		}
		public static string Mid(string param, int startIndex)
		{
			startIndex = Math.Max(0, Math.Min(startIndex, param.Length));
			if (startIndex == param.Length)
				return null;

			return param.Substring(startIndex);
		}


	}
}
