// Stands in for: AutoUpdate.exe, the product's self-updater that TabFormUpgrade starts from the
// folder of DataConnection.exe after writing the [autoupdate] section of fsmdc.ini.
// Usage: AutoUpdate.exe <ini file> <section>   (the program passes: ...\fsmdc.ini autoupdate)
// It reads the section and records the update it was asked for: one line per request appended to
// AutoUpdate.log beside the ini file, the time and the section's key=value pairs, tab-separated.
// It downloads and installs nothing and exits: 0, or 1 when the section asks for no update
// (no such ini file, or State is not AutoUpdate).
using System;
using System.Collections.Generic;
using System.IO;

static class AutoUpdate
{
    static int Main(string[] args)
    {
        if (args.Length != 2)
        {
            Console.Error.WriteLine("usage: AutoUpdate.exe <ini file> <section>");
            return 1;
        }
        string ini = args[0].Replace('\\', Path.DirectorySeparatorChar);
        if (!File.Exists(ini))
        {
            Console.Error.WriteLine("AutoUpdate: no such ini file: " + ini);
            return 1;
        }
        List<string> keys = new List<string>();
        bool inSection = false;
        foreach (string line in File.ReadAllLines(ini))
        {
            string text = line.Trim();
            if (text.StartsWith("["))
            {
                inSection = string.Equals(text, "[" + args[1] + "]", StringComparison.OrdinalIgnoreCase);
            }
            else if (inSection && text.Contains("="))
            {
                keys.Add(text);
            }
        }
        if (!keys.Contains("State=AutoUpdate"))
        {
            Console.Error.WriteLine("AutoUpdate: no update asked for in [" + args[1] + "] of " + ini);
            return 1;
        }
        File.AppendAllText(Path.Combine(Path.GetDirectoryName(ini), "AutoUpdate.log"),
                           DateTime.Now.ToString("s") + " " + string.Join("\t", keys) + Environment.NewLine);
        return 0;
    }
}
