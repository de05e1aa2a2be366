/*
 * Profiles the Hmm formatter over a round trip: read a file into an HsbMap, write it to a file,
 * format it to a string, then parse that string back. Each step forces a full collection before
 * and after, so the printed figures are retained heap sizes in kilobytes; the "peek" lines show
 * the heap left after the step, not a transient maximum. The stopwatch brackets only the formatter
 * call. ProfileFormatter chains the four steps in this order because each one needs the output of
 * the one before.
 */
using lordaLio.Collections;
using lordaLio.Formatters;
using lordaLio.Formatters.FormatterEngine;
using System;
using System.Diagnostics;

namespace lordaLio.Tools.Profilers
{
    public static class HmmProfiler
    {
        public static void ProfileFormatter(String fileName)
        {
            // first time to make sure runtime is loaded with dependency assemblies.
            GC.GetTotalMemory(forceFullCollection: true);
            // orgMap stays referenced until TestStringWriteNoFile clears it through ref, so the
            // map's size is part of the first two after-collection figures.
            HsbMap orgMap = TestFileReadMemory(fileName);
            GC.Collect();
            var mem = GC.GetTotalMemory(forceFullCollection: true);
            Console.WriteLine("Processing file: " + fileName);
            // Dividing by 1024.00 turns bytes into kilobytes as a double, so 3,145,728 bytes
            // prints 3072.
            Console.WriteLine("After GC Collect Map Memory Used: {0}", mem / 1024.00);

            GC.GetTotalMemory(forceFullCollection: true);
            TestFileWriteMemory(orgMap);
            mem = GC.GetTotalMemory(forceFullCollection: true);
            GC.Collect();
            Console.WriteLine("After GC Collect Map Memory Used: {0}", mem / 1024.00);

            GC.GetTotalMemory(forceFullCollection: true);
            // Passed by ref: the callee sets orgMap to null, so from here on the map is
            // collectable and orgMap must not be used again in this method.
            String hmmString = TestStringWriteNoFile(ref orgMap);
            mem = GC.GetTotalMemory(forceFullCollection: true);
            GC.Collect();
            Console.WriteLine("After GC Collect Map Memory Used: {0}", mem / 1024.00);

            GC.GetTotalMemory(forceFullCollection: true);
            TestStringReadNoFile(hmmString);
            mem = GC.GetTotalMemory(forceFullCollection: true);
            GC.Collect();
            Console.WriteLine("After GC Collect Map Memory Used: {0}", mem / 1024.00);

            Console.WriteLine("Finished... press any key to quit.");
            // Blocks until a line is entered so the console stays open after the report.
            Console.ReadLine();
        }

        public static HsbMap TestFileReadMemory(string fileName)
        {
            Stopwatch sw = new Stopwatch();
            var memBefore = GC.GetTotalMemory(forceFullCollection: true);
            sw.Start();
            HsbMap map = new HsbMap(fileName, FormatterEngineType.Hmm);
            sw.Stop();
            var memAfter = GC.GetTotalMemory(forceFullCollection: true);
            Console.WriteLine("Hmm file read memory peek: {0}", memAfter / 1024.00);
            // The difference can be negative when the step frees more than it keeps.
            Console.WriteLine("Hmm file read memory plus map memory used: {0}", (memAfter - memBefore) / 1024.00);
            Console.WriteLine("Hmm file read time: {0}", sw.Elapsed.TotalSeconds);
            return map;
        }

        public static void TestFileWriteMemory(HsbMap map)
        {
            Stopwatch sw = new Stopwatch();
            var memBefore = GC.GetTotalMemory(forceFullCollection: true);
            sw.Start();
            // The output name is fixed and relative to the working directory, whatever the input
            // file was called.
            map.WriteToFile("75MB_MMF_w_x.hmm", FormatterEngineType.Hmm);
            sw.Stop();
            var memAfter = GC.GetTotalMemory(forceFullCollection: true);
            Console.WriteLine("Hmm file write memory peek: {0}", memAfter / 1024.00);
            Console.WriteLine("Hmm file write memory used: {0}", (memAfter - memBefore) / 1024.00);
            Console.WriteLine("Hmm file write time: {0}", sw.Elapsed.TotalSeconds);
        }

        public static String TestStringWriteNoFile(ref HsbMap map)
        {
            Stopwatch sw = new Stopwatch();
            var memBefore = GC.GetTotalMemory(forceFullCollection: true);
            sw.Start();
            var writer = FormatterFactory.CreateStringWriteFormatterEngine(map, FormatterEngineType.Hmm);
            writer.Write();
            var formattedString = writer.InputOutputString;
            // Dropping the caller's reference before the second measurement lets the map be
            // reclaimed, so memAfter can reflect the formatted string without the map.
            map = null;
            sw.Stop();
            var memAfter = GC.GetTotalMemory(forceFullCollection: true);
            Console.WriteLine("Hmm string write memory peek: {0}", memAfter / 1024.00);
            Console.WriteLine("Hmm string write memory used: {0}", (memAfter - memBefore) / 1024.00);
            Console.WriteLine("Hmm string write time: {0}", sw.Elapsed.TotalSeconds);
            return formattedString;
        }

        public static void TestStringReadNoFile(String stringRepresetation)
        {
            Stopwatch sw = new Stopwatch();
            var memBefore = GC.GetTotalMemory(forceFullCollection: true);
            sw.Start();
            var reader = FormatterFactory.CreateStringReadFormatterEngine(FormatterEngineType.Hmm, stringRepresetation);
            reader.Read();
            sw.Stop();
            var memAfter = GC.GetTotalMemory(forceFullCollection: true);
            Console.WriteLine("Hmm string read memory peek: {0}", memAfter / 1024.00);
            Console.WriteLine("Hmm string read memory used: {0}", (memAfter - memBefore) / 1024.00);
            Console.WriteLine("Hmm string read Time: {0}", sw.Elapsed.TotalSeconds);
        }
    }
}
