using System;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Runtime.InteropServices;
using DATACONNECTION;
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

        /// <summary>A port on 127.0.0.1 that nothing listens on now.</summary>
        public static int FreePort()
        {
            TcpListener free = new TcpListener(IPAddress.Loopback, 0);
            free.Start();
            int port = ((IPEndPoint)free.LocalEndpoint).Port;
            free.Stop();
            return port;
        }

        [DllImport("__Internal")]
        static extern int mono_runtime_set_main_args(int argc, string[] argv);

        /// <summary>
        /// Under Mono, Application.ExecutablePath is the process's first argument: the test host
        /// stands as the program in the build output, beside CreateShortcut.exe and AutoUpdate.exe.
        /// </summary>
        public static void StandAsProgram()
        {
            mono_runtime_set_main_args(1, new[] { typeof(FormMain).Assembly.Location });
        }

        static IEnumerable<FieldInfo> UsbEvents()
        {
            return typeof(FsmUSBComm).GetFields(BindingFlags.Static | BindingFlags.NonPublic).Where(field => typeof(Delegate).IsAssignableFrom(field.FieldType));
        }

        /// <summary>What is hooked to FsmUSBComm's events now.</summary>
        public static Dictionary<FieldInfo, Delegate> UsbHandlers()
        {
            return UsbEvents().ToDictionary(field => field, field => (Delegate)field.GetValue(null));
        }

        /// <summary>Hooks handlers taken with UsbHandlers again.</summary>
        public static void HookUsb(Dictionary<FieldInfo, Delegate> handlers)
        {
            foreach (KeyValuePair<FieldInfo, Delegate> entry in handlers)
            {
                entry.Key.SetValue(null, Delegate.Combine((Delegate)entry.Key.GetValue(null), entry.Value));
            }
        }

        /// <summary>
        /// FsmUSBComm lives as long as the process, the windows of a test do not: each test starts
        /// with the link released and nothing hooked to its events.
        /// </summary>
        public static void StartFresh()
        {
            FsmUSBComm.Uninitialize();
            foreach (FieldInfo field in UsbEvents())
            {
                field.SetValue(null, null);
            }
        }
    }
}
