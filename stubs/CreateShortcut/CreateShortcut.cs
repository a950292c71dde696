// Stands in for: CreateShortcut.exe, the product's helper that TabFormUpgrade starts from the folder
// of DataConnection.exe to create or delete the "check version at logon" shortcut.
// Usage: CreateShortcut.exe "<folder>" "<shortcut name>" "<program>" "true|false"
// true creates <folder>\<shortcut name>, a file that names the program and the argument
// StartupCheck (what a logon start passes); false deletes it. Exit code 0, or 1 on bad arguments.
using System;
using System.IO;

static class CreateShortcut
{
    static int Main(string[] args)
    {
        if (args.Length != 4 || (args[3] != "true" && args[3] != "false"))
        {
            Console.Error.WriteLine("usage: CreateShortcut.exe \"<folder>\" \"<shortcut name>\" \"<program>\" \"true|false\"");
            return 1;
        }
        string shortcut = Path.Combine(args[0], args[1].TrimStart('\\', '/'));
        if (args[3] == "true")
        {
            File.WriteAllText(shortcut, "\"" + args[2] + "\" StartupCheck" + Environment.NewLine);
        }
        else
        {
            File.Delete(shortcut);
        }
        return 0;
    }
}
