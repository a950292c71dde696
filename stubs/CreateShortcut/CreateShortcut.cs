// Stands in for: CreateShortcut.exe, the product's helper that the Update tab starts (from the
// program's folder) to create or delete the startup shortcut.
//   CreateShortcut.exe "<folder>" "\<name>.lnk" "<program>" "true|false"
// true creates the file <folder>\<name>.lnk (its text: the program it starts), false deletes it.
using System.IO;

static class CreateShortcut
{
    static int Main(string[] args)
    {
        if (args.Length != 4) return 1;
        string path = Path.Combine(args[0], args[1].TrimStart('\\', '/'));
        if (args[3] == "true") File.WriteAllText(path, args[2]);
        else File.Delete(path);
        return 0;
    }
}
