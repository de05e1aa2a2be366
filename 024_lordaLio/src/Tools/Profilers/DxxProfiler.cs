/*
 * Console profiler for Dxx handling of an HsbMap. ProfileFormatter reads a file into a map, writes
 * it back to disk, renders it to a string and parses that string, printing memory in kilobytes and
 * elapsed seconds for each step. Each Test method brackets its work with GC.GetTotalMemory(true),
 * which forces a full collection before returning the managed heap size. The figures therefore
 * reflect live objects rather than garbage.
 */
using System;
using System.Diagnostics;
using lordaLio.Collections;
using lordaLio.Formatters;

namespace lordaLio.Tools.Profilers
{
	/// <summary>
	/// Class to assist with profiles Dxx parsing.
	/// </summary>
	public static class DxxProfiler
	{
		public static void ProfileFormatter(string fileName)
		{
			GC.GetTotalMemory(true);

			HsbMap map = TestFileReadMemory(fileName);

			GC.Collect();

			// total holds bytes, so dividing by 1024.0 prints kilobytes; for example, 2,097,152
			// bytes prints 2048.
			var total = GC.GetTotalMemory(true);
			Console.WriteLine("Processing file: " + fileName);
			Console.WriteLine("After GC Collect Map Memory Used: {0}", total / 1024.0);

			GC.GetTotalMemory(true);
			TestFileWriteMemory(map);
			total = GC.GetTotalMemory(true);

			GC.Collect();
			Console.WriteLine("After GC Collect Map Memory Used: {0}", total / 1024.0);

			GC.GetTotalMemory(true);
			// After this call map is null here, so the map's memory can be reclaimed before the
			// string-read step.
			string mapInformation = TestStringWriteNoFile(ref map);
			total = GC.GetTotalMemory(true);

			GC.Collect();
			Console.WriteLine("After GC Collect Map Memory Used: {0}", total / 1024.0);

			GC.GetTotalMemory(true);
			TestStringReadNoFile(mapInformation);
			total = GC.GetTotalMemory(true);

			GC.Collect();
			Console.WriteLine("After GC Collect Map Memory Used: {0}", total / 1024.0);

			Console.WriteLine("Finished... press any key to quit.");
			// Blocks until the user enters a line, keeping the console window open.
			Console.ReadLine();
		}

		public static HsbMap TestFileReadMemory(string fileName)
		{
			Stopwatch stopWatch = new Stopwatch();
			double memoryBefore = GC.GetTotalMemory(true);
			stopWatch.Start();
			HsbMap modelMap = new HsbMap(fileName, FormatterEngineType.Dxx);
			stopWatch.Stop();
			double memoryAfter = GC.GetTotalMemory(true);
			// Both numbers are taken after the read, with the new map still referenced: the first
			// is the whole heap, the second the growth across the read.
			Console.WriteLine("Dxx file read memory peek: {0}", memoryAfter / 1024.0);
			Console.WriteLine("Dxx file read memory plus map memory used: {0}", (memoryAfter - memoryBefore) / 1024.0);
			Console.WriteLine("Dxx file read time: {0}", stopWatch.Elapsed.TotalSeconds);
			return modelMap;
		}
		public static void TestFileWriteMemory(HsbMap map)
		{
			Stopwatch stopWatch = new Stopwatch();

			double memoryBefore = GC.GetTotalMemory(true);
			stopWatch.Start();
			// Relative path, so the file lands in the current working directory and is overwritten
			// on each run.
			map.WriteToFile("75MB_MMF_w_x.dxx", FormatterEngineType.Dxx);
			stopWatch.Stop();
			double memoryAfter = GC.GetTotalMemory(true);
			Console.WriteLine("Dxx file write memory peek: {0}", memoryAfter / 1024.0);
			Console.WriteLine("Dxx file write memory used: {0}", (memoryAfter - memoryBefore) / 1024.0);
			Console.WriteLine("Dxx file write time: {0}", stopWatch.Elapsed.TotalSeconds);
		}

		public static string TestStringWriteNoFile(ref HsbMap map)
		{
			Stopwatch stopWatch = new Stopwatch();

			double memoryBefore = GC.GetTotalMemory(true);
			stopWatch.Start();
			var formatter = FormatterFactory.CreateStringWriteFormatterEngine(map, FormatterEngineType.Dxx);
			formatter.Write();
			var result = formatter.InputOutputString;
			// Clears the caller's variable through ref, so after return the profiler no longer
			// references the map.
			map = null;

			stopWatch.Stop();
			double memoryAfter = GC.GetTotalMemory(true);
			Console.WriteLine("Dxx string write memory peek: {0}", memoryAfter / 1024.0);
			Console.WriteLine("Dxx string write memory used: {0}", (memoryAfter - memoryBefore) / 1024.0);
			Console.WriteLine("Dxx string write time: {0}", stopWatch.Elapsed.TotalSeconds);

			return result;
		}
		public static void TestStringReadNoFile(string stringRepresetation)
		{
			Stopwatch stopWatch = new Stopwatch();
			double memoryBefore = GC.GetTotalMemory(true);
			stopWatch.Start();
			var formatter = FormatterFactory.CreateStringReadFormatterEngine(FormatterEngineType.Dxx, stringRepresetation);
			// Only the parse is measured; its result stays inside the formatter and is not
			// returned.
			formatter.Read();
			stopWatch.Stop();
			double memoryAfter = GC.GetTotalMemory(true);
			Console.WriteLine("Dxx string read memory peek: {0}", memoryAfter / 1024.0);
			Console.WriteLine("Dxx string read memory used: {0}", (memoryAfter - memoryBefore) / 1024.0);
			Console.WriteLine("Dxx string read Time: {0}", stopWatch.Elapsed.TotalSeconds);
		}
	}
}
