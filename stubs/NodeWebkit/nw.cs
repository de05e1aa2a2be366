// Stands in for node-webkit (nw.exe), the HTML application host that 024_lordaLio's
// NodeWebkit.LaunchWebKitApp starts as: nw.exe "<application folder>" "<input json>" "<output json>".
// Plain stand-in: it shows no application and answers with the parameters it was given, by copying
// the input map file to the output file; exit code 0.
using System;
using System.IO;

namespace NodeWebkit
{
    static class Program
    {
        static int Main(string[] args)
        {
            if (args.Length < 3 || !Directory.Exists(args[0]) || !File.Exists(args[1]))
            {
                Console.Error.WriteLine("usage: nw.exe <application folder> <input json> <output json>");
                return 1;
            }
            File.Copy(args[1], args[2], true);
            return 0;
        }
    }
}
