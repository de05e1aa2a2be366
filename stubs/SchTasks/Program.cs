// Stands in for schtasks.exe (the Windows Task Scheduler command) as 047
// Utilities.CreateScheduleTaskToRemoveDirectory calls it (by name; Mono finds out/schtasks.exe in the
// working folder or on PATH):
//   schtasks /Create /F /SC ONCE /TN <name> /ST <HH:mm> /TR <command>
// Records the task in <temp folder>/schtasks/<name> (the task's name, schedule, start time and command;
// an existing task of that name is replaced) and exits 0. The task is recorded, never run.
// Anything else exits 1.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

static class Program
{
    static int Main(string[] args)
    {
        if (args.Length == 0 || !string.Equals(args[0], "/Create", StringComparison.OrdinalIgnoreCase)) return 1;
        var options = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        for (int i = 1; i < args.Length; i++)
        {
            if (string.Equals(args[i], "/F", StringComparison.OrdinalIgnoreCase)) options["/F"] = "";
            else if (Array.IndexOf(new[] { "/SC", "/TN", "/ST", "/TR" }, args[i].ToUpperInvariant()) >= 0 && i + 1 < args.Length) options[args[i]] = args[++i];
            else return 1;
        }
        if (options.Count != 5 || !string.Equals(options["/SC"], "ONCE", StringComparison.OrdinalIgnoreCase) || options["/TN"].Length == 0
            || !DateTime.TryParseExact(options["/ST"], "HH:mm", CultureInfo.InvariantCulture, DateTimeStyles.None, out _)) return 1;

        string folder = Path.Combine(Path.GetTempPath(), "schtasks");
        Directory.CreateDirectory(folder);
        File.WriteAllText(Path.Combine(folder, options["/TN"]), "TaskName: " + options["/TN"] + "\nSchedule Type: ONCE\nStart Time: " + options["/ST"] + "\nTask To Run: " + options["/TR"] + "\n");
        Console.WriteLine("SUCCESS: The scheduled task \"" + options["/TN"] + "\" has successfully been created.");
        return 0;
    }
}
