using System;
using System.Collections;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;
using DATACONNECTION;
using UpdateServer;

namespace DataConnection.Tests
{
    /// <summary>
    /// The Update tab on its own UI thread, as FormMain shows it: each TabFormUpgrade is made with
    /// FormMain's two delegates and its panel moved into a tab page. A timer on that thread answers
    /// every message box with OK (or Cancel while answer says so), keeping its text, and the file
    /// dialog with fileToOpen. One for the whole run (UpgradeTests, UpdateTabTests): the tabs stay
    /// subscribed to static events (USB, VersionManager), and FsmUSBComm starts once.
    /// </summary>
    sealed class UpdateTab
    {
        static UpdateTab shared_;

        /// <summary>Made on first use, not by a static initializer: its UI thread calls into this class.</summary>
        public static UpdateTab Shared
        {
            get
            {
                lock (typeof(UpdateTab))
                {
                    return shared_ ?? (shared_ = new UpdateTab());
                }
            }
        }

        public readonly int splicerPort = FreePort();
        public readonly int serverPort = FreePort();
        public readonly Server server = new Server();
        public readonly List<string> messages = new List<string>();
        public readonly List<int> progress = new List<int>();
        public string fileToOpen;
        public string answer = "OK";
        /// <summary>Calls of CloseMainForm (FormMain.CloseForm closes the program).</summary>
        public int closed;
        Form host_;
        TabControl tabs_;
        TabFormUpgrade tab_;

        /// <summary>
        /// Under Mono, Application.ExecutablePath is the process's first argument: the test host
        /// stands as the program in the build output, beside CreateShortcut.exe and AutoUpdate.exe.
        /// </summary>
        [DllImport("__Internal")]
        static extern int mono_runtime_set_main_args(int argc, string[] argv);

        UpdateTab()
        {
            TestEnvironment.Init();
            mono_runtime_set_main_args(1, new[] { typeof(TabFormUpgrade).Assembly.Location });
            server.Start(serverPort);
            Environment.SetEnvironmentVariable("FSM_SPLICER_PORT", splicerPort.ToString());
            FileIO.CreateDirectory();
            IniFile.Create();
            IniFile.NoCheckOnBoot.value = true;
            IniFile.SelnodorServerName.value = "http://127.0.0.1:" + serverPort;
            FsmParam.Initialize();

            ManualResetEvent ready = new ManualResetEvent(false);
            Thread thread = new Thread(() =>
            {
                host_ = new Form();
                tabs_ = new TabControl { Dock = DockStyle.Fill };
                host_.Controls.Add(tabs_);
                FsmUSBComm.Initialize(host_.Handle);
                tab_ = AddTab();
                ((Pcug)typeof(TabFormUpgrade).GetField("pcug_", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(tab_)).ReportProgress += progress.Add;
                System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 200 };
                timer.Tick += AnswerDialogs;
                timer.Start();
                host_.Shown += delegate { ready.Set(); };
                Application.Run(host_);
            });
            thread.IsBackground = true;
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            ready.WaitOne();
        }

        /// <summary>As FormMain.AddMainPanelToTabPage: the form is shown (Load runs) and hidden.</summary>
        TabFormUpgrade AddTab()
        {
            TabFormUpgrade tab = new TabFormUpgrade(delegate { }, delegate { closed++; });
            tab.WindowState = FormWindowState.Minimized;
            tab.Show();
            tab.Visible = false;
            TabPage page = new TabPage(tab.Text);
            tab.Controls.Remove(tab.mainPanel);
            tab.mainPanel.Dock = DockStyle.Fill;
            page.Controls.Add(tab.mainPanel);
            tab.tabPage = page;
            tabs_.TabPages.Add(page);
            return tab;
        }

        /// <summary>The tab the program starts with.</summary>
        public TabFormUpgrade Tab { get { return tab_; } }

        /// <summary>Another start of the program: a new tab, with its check at start unless NoCheckOnBoot.</summary>
        public TabFormUpgrade NewTab()
        {
            return Call(AddTab);
        }

        public Button FromFileButton { get { return FindButton(FsmText.BUTTON_UPGRADE_FROM_FILE); } }
        public Button DownloadButton { get { return FindButton(FsmText.BUTTON_DOWNLOAD_AND_UPGRADE); } }
        public Button UpgradeButton { get { return FromFileButton; } }

        Button FindButton(string text)
        {
            return Call(() => Find(tab_.mainPanel, text));
        }

        static Button Find(Control parent, string text)
        {
            foreach (Control control in parent.Controls)
            {
                if (control is Button && control.Text == text) return (Button)control;
                Button found = Find(control, text);
                if (found != null) return found;
            }
            return null;
        }

        /// <summary>A control of the tab by its designer name.</summary>
        public T Named<T>(TabFormUpgrade tab, string name) where T : Control
        {
            return Call(() => (T)tab.mainPanel.Controls.Find(name, true)[0]);
        }

        public T Call<T>(Func<T> function)
        {
            return (T)host_.Invoke(function);
        }

        public void Click(Button button)
        {
            host_.BeginInvoke((Action)button.PerformClick);
        }

        public void Click(CheckBox box)
        {
            host_.BeginInvoke((Action)delegate { box.Checked = !box.Checked; });
        }

        public void WaitFor(Func<bool> condition, int seconds = 30)
        {
            DateTime end = DateTime.Now.AddSeconds(seconds);
            while (!condition())
            {
                if (DateTime.Now > end) throw new TimeoutException("messages: " + string.Join(" / ", messages) + "; upgrade mode: " + FsmUSBComm.isUpgradeMode);
                Thread.Sleep(100);
            }
        }

        void AnswerDialogs(object sender, EventArgs e)
        {
            foreach (Form form in new ArrayList(Application.OpenForms))
            {
                if (form.GetType().Name == "MessageBoxForm")
                {
                    messages.Add((string)form.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form));
                    if (!Press(form, answer)) Press(form, "OK");
                }
                else if (form.GetType().Name == "DialogForm")
                {
                    foreach (Control control in form.Controls)
                    {
                        if (control.GetType() == typeof(ComboBox) && ((ComboBox)control).DropDownStyle == ComboBoxStyle.DropDown) control.Text = fileToOpen;
                    }
                    Press(form, "Open");
                }
            }
        }

        static bool Press(Form form, string text)
        {
            foreach (Control control in new ArrayList(form.Controls))
            {
                if (control is Button && control.Text == text)
                {
                    ((Button)control).PerformClick();
                    return true;
                }
            }
            return false;
        }

        static int FreePort()
        {
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }
    }
}
