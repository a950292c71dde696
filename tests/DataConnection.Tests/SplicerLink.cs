using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Reflection;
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
            TestEnvironment.StartFresh();
            FileIO.CreateDirectory();
            // the test host is not the program's folder: copy the shipped file as FsmParam would
            File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "definition.xml"), XMLTag.FILE_NAME, true);
            FsmParam.DefineAllParametersFromFile();

            int port = TestEnvironment.FreePort();
            Environment.SetEnvironmentVariable("FSM_SPLICER_PORT", port.ToString());
            Splicer = new Splicer(model);
            Splicer.Start(port);

            // the test's thread is the program's UI thread (BackgroundWorker completes here)
            SynchronizationContext.SetSynchronizationContext(new WindowsFormsSynchronizationContext());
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

        /// <summary>Shows a page of the program on the window, as its tab would.</summary>
        public void Host(TabPage page)
        {
            TabControl tabs = new TabControl();
            tabs.Dock = DockStyle.Fill;
            tabs.TabPages.Add(page);
            Window.Size = new System.Drawing.Size(1000, 700);
            Window.Controls.Add(tabs);
            Window.Show();
            hosted_.Add(page);
        }
        readonly List<object> hosted_ = new List<object>();

        /// <summary>
        /// Runs the action, closing the message box it shows; returns the box's text (null: none).
        /// </summary>
        public static string MessageShownBy(Action action)
        {
            string text = null;
            System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();
            timer.Interval = 50;
            timer.Tick += (sender, e) =>
            {
                foreach (Form form in Application.OpenForms)
                {
                    if (form.InvokeRequired) continue;    // a box of another UI thread
                    FieldInfo message = form.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic);
                    if (message == null) continue;
                    text = (string)message.GetValue(form);
                    form.Close();
                    timer.Stop();
                    return;
                }
            };
            timer.Start();
            action();
            timer.Dispose();
            return text;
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
            // FsmUSBComm lives as long as the process, the pages of a test do not
            foreach (FieldInfo field in typeof(FsmUSBComm).GetFields(BindingFlags.Static | BindingFlags.NonPublic))
            {
                Delegate handlers = field.GetValue(null) as Delegate;
                if (handlers == null) continue;
                foreach (Delegate handler in handlers.GetInvocationList())
                {
                    if (hosted_.Contains(handler.Target)) handlers = Delegate.Remove(handlers, handler);
                }
                field.SetValue(null, handlers);
            }
            Splicer.Stop();
            Window.Dispose();
        }
    }
}
