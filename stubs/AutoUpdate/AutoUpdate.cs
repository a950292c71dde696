// Stands in for: AutoUpdate.exe, the product's updater that the Update tab starts (from the
// program's folder) to update the program itself.   AutoUpdate.exe <ini file> autoupdate
// It updates nothing: it appends what it was asked for (its arguments and the [autoupdate]
// section of the ini file) to AutoUpdate.log beside itself, and exits.
using System;
using System.IO;
using System.Text;

static class AutoUpdate
{
    static int Main(string[] args)
    {
        StringBuilder record = new StringBuilder(string.Join(" ", args) + Environment.NewLine);
        bool isSection = false;
        foreach (string line in File.ReadAllLines(args[0].Replace('\\', Path.DirectorySeparatorChar)))
        {
            if (line.StartsWith("[")) isSection = line.Trim().Equals("[autoupdate]", StringComparison.OrdinalIgnoreCase);
            else if (isSection && line.Trim() != "") record.AppendLine(line.Trim());
        }
        File.AppendAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "AutoUpdate.log"), record.ToString());
        return 0;
    }
}
