/*
 * Profiles the JSON formatter with the same four-step round trip as the Hmm profiler (file read
 * into an HsbMap, file write, string write, string parse), printing elapsed seconds and
 * post-collection heap sizes in kilobytes for each. Unlike the Hmm version, the original map stays
 * referenced through every step, and the write target is derived from the input name.
 * TestUnicodeFromRead is a separate check that copies a file character by character from UTF-8
 * into UTF-32.
 */
using lordaLio.Collections;
using lordaLio.Formatters;
using lordaLio.Formatters.FormatterEngine;
using System;
using System.Diagnostics;
using System.IO;
using System.Text;

namespace lordaLio.Tools.Profilers
{
    public static class JsonProfiler
    {
        public static void TestUnicodeFromRead(string fileName)
        {
            // Reading JSON as UTF8 encoding may introduce multi byte characters. Writing back in original UTF8 format will not
            // guarantee a file identical to original.
            // Change write encoding to UTF32 (as well as UTF16) would result in a large file but identical to original (first test).
            // This test shows that UTF32 encoding will not change any characters like "Å" to "?" as UTF8 would do.
            // Look in encodingtest.map to verify result.
            using (StreamWriter sw = new StreamWriter("encodingtest.map", false, Encoding.UTF32))
            {
                using (StreamReader sr = new StreamReader(fileName, Encoding.UTF8))
                {
                    // Peek returns -1 at end of stream, ending the loop; each Read yields one
                    // UTF-16 code unit, so a character outside the basic plane arrives as two
                    // units written one after the other.
                    while (sr.Peek() >= 0)
                    {
                        char c = (char)sr.Read();
                        // The UTF-32 writer begins with a 4-byte byte order mark and spends four
                        // bytes per code point, so 1,000 basic-plane characters give a 4,004-byte
                        // file.
                        sw.Write(c);
                    }
                }
            }
            Console.WriteLine("Done");
        }

        public static void ProfileFormatter(String fileName)
        {
            // first time to make sure runtime is loaded with dependency assemblies.
            GC.GetTotalMemory(forceFullCollection: true);
            // orgMap is never cleared in this method, so its size stays inside all four
            // after-collection figures below.
            HsbMap orgMap = TestFileReadMemory(fileName);
            GC.Collect();
            var mem = GC.GetTotalMemory(forceFullCollection: true);
            // Dividing by 1024.00 turns bytes into kilobytes as a double: 5,242,880 bytes prints
            // 5120.
            Console.WriteLine("After GC Collect Map Memory Used: {0}", mem / 1024.00);

            GC.GetTotalMemory(forceFullCollection: true);
            TestFileWriteMemory(orgMap, fileName);
            mem = GC.GetTotalMemory(forceFullCollection: true);
            GC.Collect();
            Console.WriteLine("After GC Collect Map Memory Used: {0}", mem / 1024.00);

            GC.GetTotalMemory(forceFullCollection: true);
            String jsonString = TestStringWriteNoFile(orgMap);
            mem = GC.GetTotalMemory(forceFullCollection: true);
            GC.Collect();
            Console.WriteLine("After GC Collect Map Memory Used: {0}", mem / 1024.00);

            GC.GetTotalMemory(forceFullCollection: true);
            TestStringReadNoFile(orgMap, jsonString);
            mem = GC.GetTotalMemory(forceFullCollection: true);
            GC.Collect();
            Console.WriteLine("After GC Collect Map Memory Used: {0}", mem / 1024.00);

            Console.WriteLine("Finished... press any key to quit.");
            // Waits for a line of input so the console stays open after the report.
            Console.ReadLine();
        }

        public static HsbMap TestFileReadMemory(string fileName)
        {
            Stopwatch sw = new Stopwatch();
            var memBefore = GC.GetTotalMemory(forceFullCollection: true);
            sw.Start();
            HsbMap map = new HsbMap(fileName, FormatterEngineType.JSON);
            sw.Stop();
            var memAfter = GC.GetTotalMemory(forceFullCollection: true);
            Console.WriteLine("Json file read memory peek: {0}", memAfter / 1024.00);
            // The difference covers the new map plus anything the reader left reachable, and it
            // can be negative if the step frees more than it keeps.
            Console.WriteLine("Json file read memory plus map memory used: {0}", (memAfter - memBefore) / 1024.00);
            Console.WriteLine("Json file read time: {0}", sw.Elapsed.TotalSeconds);
            return map;
        }

        public static void TestFileWriteMemory(HsbMap map, String readFileName)
        {
            // Every ".json" anywhere in the name is removed before "_x.json" is appended:
            // "model.json" becomes "model_x.json", "a.json.bak" becomes "a.bak_x.json", and a name
            // without the extension still gets it.
            String writeFileName = readFileName.Replace(".json", "") + "_x.json";
            Console.WriteLine("Writing to file: " + writeFileName);
            Stopwatch sw = new Stopwatch();
            var memBefore = GC.GetTotalMemory(forceFullCollection: true);
            // Only this step logs the starting heap size, for comparison with the peek figure
            // below.
            Console.WriteLine("Start memory: {0}", memBefore / 1024.00);
            sw.Start();
            map.WriteToFile(writeFileName, FormatterEngineType.JSON);
            sw.Stop();
            var memAfter = GC.GetTotalMemory(forceFullCollection: true);
            Console.WriteLine("Json file write memory peek: {0}", memAfter / 1024.00);
            Console.WriteLine("Json file write memory used: {0}", (memAfter - memBefore) / 1024.00);
            Console.WriteLine("Json file write time: {0}", sw.Elapsed.TotalSeconds);
        }

        public static String TestStringWriteNoFile(HsbMap map)
        {
            Stopwatch sw = new Stopwatch();
            var memBefore = GC.GetTotalMemory(forceFullCollection: true);
            sw.Start();
            var writer = FormatterFactory.CreateStringWriteFormatterEngine(map, FormatterEngineType.JSON);
            writer.Write();
            // The map was already on the heap when memBefore was taken, so the difference mainly
            // reflects the formatted string and whatever the writer still holds.
            var formattedString = writer.InputOutputString;
            sw.Stop();
            var memAfter = GC.GetTotalMemory(forceFullCollection: true);
            Console.WriteLine("Json string write memory peek: {0}", memAfter / 1024.00);
            Console.WriteLine("Json string write memory used: {0}", (memAfter - memBefore) / 1024.00);
            Console.WriteLine("Json string write time: {0}", sw.Elapsed.TotalSeconds);
            return formattedString;
        }

        public static void TestStringReadNoFile(HsbMap orgMap, String stringRepresetation)
        {
            Stopwatch sw = new Stopwatch();
            var memBefore = GC.GetTotalMemory(forceFullCollection: true);
            sw.Start();
            var reader = FormatterFactory.CreateStringReadFormatterEngine(FormatterEngineType.JSON, stringRepresetation);
            // The parsed output is not returned to the caller; only timing and heap figures are
            // reported.
            reader.Read();
            sw.Stop();
            var memAfter = GC.GetTotalMemory(forceFullCollection: true);
            Console.WriteLine("Json string read memory peek: {0}", memAfter / 1024.00);
            Console.WriteLine("Json string read memory used: {0}", (memAfter - memBefore) / 1024.00);
            Console.WriteLine("Json string read Time: {0}", sw.Elapsed.TotalSeconds);
        }

    }
}
