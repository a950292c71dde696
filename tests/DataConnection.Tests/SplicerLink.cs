using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Windows.Forms;
using DATACONNECTION;
using SplicerSimulator;
using Xunit;

namespace DataConnection.Tests
{
    /// <summary>
    /// A simulated splicer on a free port of 127.0.0.1 (FSM_SPLICER_PORT), the shipped
    /// definition.xml in a fresh settings folder, and FsmUSBComm started on a window of the
    /// test's thread. Events lists the USB events as they arrive; Pump runs the window's queue.
    /// </summary>
    sealed class SplicerLink : IDisposable
    {
        public readonly Splicer Splicer;
        public readonly Form Window = new Form();
        public readonly List<string> Events = new List<string>();

        public SplicerLink(string model)
        {
            TestEnvironment.Init();
            FileIO.CreateDirectory();
            // the test host is not the program's folder: copy the shipped file as FsmParam would
            File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "definition.xml"), XMLTag.FILE_NAME, true);
            FsmParam.DefineAllParametersFromFile();

            TcpListener free = new TcpListener(IPAddress.Loopback, 0);
            free.Start();
            int port = ((IPEndPoint)free.LocalEndpoint).Port;
            free.Stop();
            Environment.SetEnvironmentVariable("FSM_SPLICER_PORT", port.ToString());
            Splicer = new Splicer(model);
            Splicer.Start(port);

            FsmUSBComm.AttachUsbFirst += First;
            FsmUSBComm.AttachUsbOnNormalMode += Normal;
            FsmUSBComm.AttachUsbOnPcugMode += Pcug;
            FsmUSBComm.Initialize(Window.Handle);
        }

        // "!" marks an event raised off the window's thread
        string Thread { get { return Window.InvokeRequired ? "!" : ""; } }
        void First(bool isAttached) { Events.Add(Thread + "First " + isAttached); }
        void Normal(bool isAttached, bool attachmodel) { Events.Add(Thread + "Normal " + isAttached + " " + attachmodel); }
        void Pcug(bool isAttached) { Events.Add(Thread + "Pcug " + isAttached); }

        /// <summary>Runs the window's queue until the condition holds (at most 30 s).</summary>
        public void Pump(Func<bool> done)
        {
            Stopwatch watch = Stopwatch.StartNew();
            while (!done())
            {
                Assert.True(watch.ElapsedMilliseconds < 30000, "timed out; events: " + string.Join(", ", Events));
                Application.DoEvents();
                System.Threading.Thread.Sleep(10);
            }
        }

        public void WaitForEvents(int count)
        {
            Pump(() => Events.Count >= count);
        }

        public void Dispose()
        {
            FsmUSBComm.Uninitialize();
            FsmUSBComm.AttachUsbFirst -= First;
            FsmUSBComm.AttachUsbOnNormalMode -= Normal;
            FsmUSBComm.AttachUsbOnPcugMode -= Pcug;
            Splicer.Stop();
            Window.Dispose();
        }
    }
}
