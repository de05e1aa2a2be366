/*
 * Measures named code sections with a Stopwatch started at construction. Elapsed seconds and call
 * counts are summed per key in one static dictionary that every instance shares. Report turns the
 * totals into a dashed table, appends it to a file and clears them.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace garviNix.Performance
{
	public class PerfTimer : IDisposable
	{
		private string _key;
		private System.Diagnostics.Stopwatch _timer;
		private double _duration;

		public PerfTimer(string what_are_we_testing_here)
		{
			_key = what_are_we_testing_here;
			_timer = System.Diagnostics.Stopwatch.StartNew();
		}

		void IDisposable.Dispose()
		{
			StopAndRecord();
		}

		public void StopAndRecord()
		{
			// Because of the IsRunning guard, a second stop records nothing, for example an
			// explicit call followed by Dispose.
			if (_timer.IsRunning)
			{
				_timer.Stop();
				_duration = _timer.Elapsed.TotalSeconds;
				TimeRegistry.AddTime(_key, _duration);
			}
		}


		public static void Report(string strReportPath)
		{
			var result = TimeRegistry.GetResult();

			if (null != result && result.Count > 0)
			{
				// The time of the last enumerated entry is used as the total for percentages; an
				// entry of 1.5 s against 6 s shows 25.00%.
				TimeRegistry.WriteResults(result.Last().Value.Time, strReportPath);
				TimeRegistry.Reset();
			}
		}


		public static void Reset()
		{
			TimeRegistry.Reset();
		}


		public List<string> GetReportLines()
		{
			// _duration stays 0 until this timer stops, and while it is 0 the percentage column is
			// left out.
			return (TimeRegistry.GetReportLines(_duration));
		}


		private class TimeRegistry
		{
			public class Entry
			{
				public double Time { get; set; }
				public int Calls { get; set; }
			}


			public static void Reset()
			{
				_collection.Clear();
			}


			public static Dictionary<string, Entry> GetResult()
			{
				return (_collection);
			}


			public static List<string> GetReportLines(double totalTime)
			{
				List<string> lines = new List<string>(_collection.Count);

				foreach (var item in _collection)
				{
					// Create line for a timer item
					var value = item.Value;
					string strPercentage = "";

					if (totalTime > 0.0)
					{
						strPercentage = string.Format("{0,10:0.00}%", GetPercent(value.Time, totalTime));
					}

					string line = string.Format("{0}{1,10:0.00}{2,8}   {3}", strPercentage, Math.Round(value.Time, 2), value.Calls, item.Key);

					lines.Add(line);
				}

				// Sort the lines
				lines.Sort();



				// Generate the header and footer strings
				string header = "";

				if (totalTime > 0.0)
				{
					header = " Percentage";
				}

				header += "   Seconds   Calls   Process";

				// The dash line ends up one character longer than the widest of the header and
				// rows, for example 40 dashes for the 39-character header with percentages.
				int size = header.Length;

				if (lines.Count > 0)
				{
					size= Math.Max(size, lines.Max(x => x.Length));
				}

				string strHeaderFooter = "-";

				while (0 < size--)
				{
					strHeaderFooter += "-";
				}


				// Add the header and footer strings
				lines.Insert(0, strHeaderFooter);
				lines.Insert(0, header);
				lines.Insert(0, strHeaderFooter);
				lines.Add(strHeaderFooter);

				return lines;
			}


			private static double GetPercent(double value, double totalTime)
			{
				if (0.0 != totalTime)
				{
					return (Math.Round(value * 100.0 / totalTime, 2));
				}

				return 0.0;
			}


			public static void AddTime(string key, double duration)
			{
				Entry entry;

				if (_collection.ContainsKey(key))
				{
					entry = _collection[key];
				}
				else
				{
					entry = new Entry();
					_collection.Add(key, entry);
				}

				entry.Time += duration;
				entry.Calls++;
			}


			public static bool WriteResults(double totalTime, string strReportPath)
			{
				bool result = true;

				try
				{
					List<string> lines = GetReportLines(totalTime);

					// OpenOrCreate together with the seek to the end appends to an existing
					// report, and any exception makes the method return false.
					using (var stream = new System.IO.FileStream(strReportPath, System.IO.FileMode.OpenOrCreate, System.IO.FileAccess.Write))
					using (System.IO.StreamWriter writer = new System.IO.StreamWriter(stream))
					{
						// Go to the end of the file
						writer.BaseStream.Seek(0, System.IO.SeekOrigin.End);

						foreach (var line in lines)
						{
							writer.WriteLine(line);
						}

						// Seperator
						writer.WriteLine("\r\n");
					}
				}
				catch (Exception)
				{
					result = false;
				}

				return result;
			}

			public static Dictionary<string, Entry> _collection = new Dictionary<string, Entry>();

		}
	}
}
