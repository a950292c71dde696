// Stand-in for the InstallUtil host, uninstall only: Debian's Mono installutil.exe calls
// Installer.Install even for /u, so the uninstall custom action would never run under it.
// Usage: mono InstallUtil.exe /u <assembly>
// Like the real host, it creates each public Installer marked [RunInstaller(true)] and calls Uninstall.
using System;
using System.Collections;
using System.ComponentModel;
using System.Configuration.Install;
using System.Reflection;

static class InstallUtil
{
    static int Main(string[] args)
    {
        if (args.Length != 2 || (args[0] != "/u" && args[0] != "/uninstall"))
        {
            Console.Error.WriteLine("usage: InstallUtil.exe /u <assembly>");
            return 1;
        }
        Assembly assembly = Assembly.LoadFrom(args[1]);
        foreach (Type type in assembly.GetExportedTypes())
        {
            RunInstallerAttribute run = (RunInstallerAttribute)Attribute.GetCustomAttribute(type, typeof(RunInstallerAttribute));
            if (run == null || !run.RunInstaller || !typeof(Installer).IsAssignableFrom(type))
            {
                continue;
            }
            Console.WriteLine("Uninstalling " + type.FullName);
            ((Installer)Activator.CreateInstance(type)).Uninstall(new Hashtable());
        }
        return 0;
    }
}
