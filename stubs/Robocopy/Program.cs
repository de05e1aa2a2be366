// Stands in for ROBOCOPY (Windows tool) as 036 SyncManager calls it:
//   ROBOCOPY <source> <target> /MIR /R:n /W:n [/XF file...] [/XD dir...] [/XX]
// Mirrors source into target: copies new and changed files, deletes target files and folders the
// source lacks (kept with /XX), skips the /XF files and /XD folders. /R and /W are accepted and ignored.
// Exit code as ROBOCOPY's: 0 nothing copied, 1 files copied, 16 bad arguments.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

static class Program
{
    static int Main(string[] args)
    {
        if (args.Length < 2 || !Directory.Exists(Local(args[0]))) return 16;
        string source = Path.GetFullPath(Local(args[0])), target = Path.GetFullPath(Local(args[1]));
        var excludedFiles = new List<string>();
        var excludedDirs = new List<string>();
        bool keepExtra = false;
        List<string> list = null;
        foreach (string arg in args.Skip(2))
        {
            string upper = arg.ToUpperInvariant();
            if (upper == "/XF") list = excludedFiles;
            else if (upper == "/XD") list = excludedDirs;
            else if (upper == "/XX") { keepExtra = true; list = null; }
            else if (System.Text.RegularExpressions.Regex.IsMatch(arg, "^/[A-Za-z]+(:[^/\\\\]*)?$")) list = null;   // another option, not a path
            else if (list != null) list.Add(arg);
        }

        int copied = Mirror(source, target, excludedFiles, excludedDirs, keepExtra);
        return copied > 0 ? 1 : 0;
    }

    // the caller joins paths with "\\"
    static string Local(string path) => path.Replace('\\', Path.DirectorySeparatorChar);

    static bool Matches(string path, List<string> patterns) =>
        patterns.Any(p => string.Equals(Path.GetFullPath(Local(p)), path, StringComparison.OrdinalIgnoreCase)
                          || string.Equals(p, Path.GetFileName(path), StringComparison.OrdinalIgnoreCase));

    static int Mirror(string source, string target, List<string> excludedFiles, List<string> excludedDirs, bool keepExtra)
    {
        int copied = 0;
        Directory.CreateDirectory(target);
        foreach (string file in Directory.GetFiles(source))
        {
            if (Matches(file, excludedFiles)) continue;
            string dest = Path.Combine(target, Path.GetFileName(file));
            var src = new FileInfo(file);
            if (File.Exists(dest) && new FileInfo(dest).Length == src.Length && File.GetLastWriteTimeUtc(dest) == src.LastWriteTimeUtc) continue;
            src.CopyTo(dest, true);
            copied++;
        }
        foreach (string dir in Directory.GetDirectories(source))
        {
            if (Matches(dir, excludedDirs)) continue;
            copied += Mirror(dir, Path.Combine(target, Path.GetFileName(dir)), excludedFiles, excludedDirs, keepExtra);
        }
        if (!keepExtra)
        {
            foreach (string file in Directory.GetFiles(target))
                if (!File.Exists(Path.Combine(source, Path.GetFileName(file))) && !Matches(Path.Combine(source, Path.GetFileName(file)), excludedFiles))
                    File.Delete(file);
            foreach (string dir in Directory.GetDirectories(target))
                if (!Directory.Exists(Path.Combine(source, Path.GetFileName(dir))) && !Matches(Path.Combine(source, Path.GetFileName(dir)), excludedDirs))
                    Directory.Delete(dir, true);
        }
        return copied;
    }
}
