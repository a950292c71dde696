using System;
using System.IO;
using Microsoft.Win32;

namespace DataConnection.Tests
{
    /// <summary>
    /// One folder per test run stands for the Windows drive (SystemDrive) and Mono's registry
    /// (MONO_REGISTRY_PATH) and holds Mono's user settings store (XDG_DATA_HOME); "Common Startup"
    /// is seeded as the stubs script does.
    /// </summary>
    static class TestEnvironment
    {
        public static readonly string Root = Path.Combine(Path.GetTempPath(), "dctest-" + Guid.NewGuid().ToString("N"));
        public static readonly string StartupFolder = Path.Combine(Root, "Startup");

        static TestEnvironment()
        {
            Environment.SetEnvironmentVariable("SystemDrive", Path.Combine(Root, "C"));
            Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", Path.Combine(Root, "registry"));
            Environment.SetEnvironmentVariable("MONO_IOMAP", "all");
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", Path.Combine(Root, "home"));
            Directory.CreateDirectory(StartupFolder);
            using (RegistryKey key = Registry.LocalMachine.CreateSubKey(@"SOFTWARE\Microsoft\Windows\CurrentVersion\Explorer\User Shell Folders"))
            {
                key.SetValue("Common Startup", StartupFolder);
            }
        }

        /// <summary>Makes sure the static set-up has run.</summary>
        public static void Init() { }
    }
}
