/*
 * Starts FormMain in-process, the way Main would, and checks its jobs against a simulated splicer:
 * connection status, definition refresh, upgrade mode, password, manual, error log, closing and
 * the PC software update. Each test begins from a fresh environment with an ini file, English text
 * and the shipped definition.xml. The splicer is started only by PlugIn, on the port chosen in the
 * constructor. Everything runs on the test thread, so Pump keeps the window's messages and timers
 * flowing while a condition is awaited. Dispose stops the splicer, waits for the form to see the
 * detach, closes the form and strips FsmUSBComm of the handlers that the test's windows added.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using DATACONNECTION;
using SplicerSimulator;
using UpdateServer;
using Xunit;

namespace DataConnection.Tests
{
    /// <summary>
    /// The main window's jobs: FormMain as Main starts it, with the simulated splicer on a free port.
    /// </summary>
    [Collection("Splicer")]
    public class FormMainTests : IDisposable
    {
        /// <summary>
        /// Folder of the test assembly, where the shipped definition.xml and the program executable
        /// are expected.
        /// </summary>
        static readonly string ProgramFolder = AppDomain.CurrentDomain.BaseDirectory;
        readonly int port_;
        FormMain form_;
        Splicer splicer_;
        /// <summary>
        /// Snapshot of the static delegate handlers on FsmUSBComm, taken before this test creates
        /// any window, so Dispose can tell added handlers from older ones.
        /// </summary>
        readonly HashSet<Delegate> handlersBefore_ = new HashSet<Delegate>(UsbHandlers());

        public FormMainTests()
        {
            TestEnvironment.StartFresh();
            FileIO.CreateDirectory();
            IniFile.Create();
            // Kept true so that starting a window does not query an update server; only the last
            // test turns it off.
            IniFile.NoCheckOnBoot.value = true;
            IniFile.language.value = "English";
            File.Copy(Path.Combine(ProgramFolder, "definition.xml"), XMLTag.FILE_NAME, true);
            // The port goes into FSM_SPLICER_PORT before any window exists, so PlugIn's splicer
            // and the form meet on it.
            port_ = TestEnvironment.FreePort();
            Environment.SetEnvironmentVariable("FSM_SPLICER_PORT", port_.ToString());
        }

        public void Dispose()
        {
            // Cleared first because Close is refused while an upgrade is flagged, as the closing
            // test shows.
            CurrentConfig.isDoingUpgrade = false;
            if (splicer_ != null) splicer_.Stop();
            if (form_ != null)
            {
                // Waiting for the detach and for attachTimer_ to stop lets the form finish
                // reacting to the stop before it is closed.
                Pump(() => !FsmUSBComm.isAttached);
                Pump(() => !Field<Timer>("attachTimer_").Enabled);
                form_.Close();
                form_.Dispose();
            }
            // Restores English text for the next test in case this test switched the language.
            FsmText.OverrideLanguageConfiguration("English");
            // FsmUSBComm lives as long as the process, the windows of a test do not
            foreach (FieldInfo field in UsbEvents())
            {
                Delegate handlers = (Delegate)field.GetValue(null);
                // GetInvocationList splits a multicast delegate into its single handlers; a null
                // field has none.
                foreach (Delegate handler in handlers == null ? new Delegate[0] : handlers.GetInvocationList())
                {
                    // Delegate.Remove returns a new delegate, which is why the result is written
                    // back with SetValue after the loop.
                    if (!handlersBefore_.Contains(handler)) handlers = Delegate.Remove(handlers, handler);
                }
                field.SetValue(null, handlers);
            }
        }

        static IEnumerable<FieldInfo> UsbEvents()
        {
            // The static non-public delegate fields of FsmUSBComm, which hold the handlers of its
            // static events.
            return typeof(FsmUSBComm).GetFields(BindingFlags.Static | BindingFlags.NonPublic).Where(field => typeof(Delegate).IsAssignableFrom(field.FieldType));
        }

        static IEnumerable<Delegate> UsbHandlers()
        {
            return UsbEvents().Select(field => (Delegate)field.GetValue(null)).Where(handlers => handlers != null).SelectMany(handlers => handlers.GetInvocationList());
        }

        FormMain Start()
        {
            form_ = new FormMain();
            form_.Show();
            // A form counts as started once its status label shows the disconnected text.
            Pump(() => Status == FsmText.LABEL_DESCONNECT);
            return form_;
        }

        Splicer PlugIn(string model)
        {
            splicer_ = new Splicer(model);
            splicer_.Start(port_);
            return splicer_;
        }

        T Field<T>(string name)
        {
            // Reads a private instance field of the form by name; it throws if no such field
            // exists.
            return (T)typeof(FormMain).GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(form_);
        }

        string Status { get { return Field<ToolStripStatusLabel>("lblConnectionStatus").Text; } }

        /// <summary>
        /// True only when the first control of every tab page is enabled.
        /// </summary>
        bool PanelsEnabled { get { return Field<TabControl>("tabControl_").TabPages.Cast<TabPage>().All(page => page.Controls[0].Enabled); } }

        static void Pump(Func<bool> done)
        {
            Stopwatch watch = Stopwatch.StartNew();
            while (!done())
            {
                // Fails the test after 30 seconds rather than letting it hang.
                Assert.True(watch.ElapsedMilliseconds < 30000, "timed out");
                // DoEvents runs the queued window messages and timer ticks on this thread, the
                // thread the form was created on.
                Application.DoEvents();
                System.Threading.Thread.Sleep(10);
            }
        }

        void PressKeys(Keys keys)
        {
            // Calls the protected OnKeyDown through reflection, so the form's key handling runs
            // without a real key press.
            typeof(Control).GetMethod("OnKeyDown", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(form_, new object[] { new KeyEventArgs(keys) });
        }

        [Fact]
        public void ProgramStartsAndPutsItsSettingsAndDefinitionsInPlace()
        {
            string drive = Path.Combine(TestEnvironment.Root, "FreshDrive");
            // A drive folder with the program's settings path beneath it; SystemDrive is pointed
            // at it for the child process.
            string folder = Path.Combine(drive, "Elnozo", "6x", "DataConnection");
            Directory.CreateDirectory(folder);
            // The prewritten ini keeps the started program from checking for updates.
            File.WriteAllText(Path.Combine(folder, "fsmdc.ini"), "[fsmdc]\nNoCheckOnBoot=True\n");
            ProcessStartInfo start = new ProcessStartInfo("mono", "\"" + Path.Combine(ProgramFolder, "DataConnection.exe") + "\"");
            start.UseShellExecute = false;
            start.EnvironmentVariables["SystemDrive"] = drive;
            using (Process program = Process.Start(start))
            {
                Stopwatch watch = Stopwatch.StartNew();
                // Waits up to a minute for the program to put definition.xml in place.
                while (!File.Exists(Path.Combine(folder, "definition.xml")) && watch.ElapsedMilliseconds < 60000)
                {
                    System.Threading.Thread.Sleep(200);
                }
                // Three more seconds show that the program keeps running after setup instead of
                // exiting.
                System.Threading.Thread.Sleep(3000);
                bool running = !program.HasExited;
                // The process is killed before the asserts, so a failing assert does not leave it
                // running.
                if (running) program.Kill();

                Assert.True(running);
                Assert.Equal(File.ReadAllText(Path.Combine(ProgramFolder, "definition.xml")), File.ReadAllText(Path.Combine(folder, "definition.xml")));
                // The program adds a CancelVerPC entry to the ini file it was given.
                Assert.Contains("CancelVerPC=", File.ReadAllText(Path.Combine(folder, "fsmdc.ini")));
            }
        }

        [Fact]
        public void WindowShowsItsTitleAndTabsInTheChosenLanguage()
        {
            Start();
            string[] english = { FsmText.TAB_CAPTION_LIVE_VIDEO, FsmText.TAB_CAPTION_MEMORY, FsmText.TAB_CAPTION_SETTING, FsmText.TAB_CAPTION_UPDATE };
            Assert.Equal("Data Connection 70S 70R 19S 19R [ Version 1.0.0 ]", form_.Text);
            Assert.Equal(english, Field<TabControl>("tabControl_").TabPages.Cast<TabPage>().Select(page => page.Text));
            form_.Close();
            form_.Dispose();

            // The second window is created after the language change, since the first one has been
            // disposed.
            IniFile.language.value = "Japanese";
            Start();
            Assert.True(FsmText.isJapanese);
            Assert.Equal("接続されていません", Status);
            Assert.NotEqual(english[0], Field<TabControl>("tabControl_").TabPages[0].Text);
            // FsmText captions now return Japanese text, so the same constant matches the new
            // caption.
            Assert.Equal(FsmText.TAB_CAPTION_LIVE_VIDEO, Field<TabControl>("tabControl_").TabPages[0].Text);
        }

        [Fact]
        public void StatusFollowsTheSplicerAndOlderDefinitionsAreRefreshed()
        {
            Start();
            List<string> statuses = new List<string>();
            Field<ToolStripStatusLabel>("lblConnectionStatus").TextChanged += (sender, e) => statuses.Add(Status);

            PlugIn("70S");
            Pump(() => Status.StartsWith(FsmText.LABEL_CONNECT));
            // The first status shown after plugging in is the getting-information text, before the
            // connected text.
            Assert.Equal(FsmText.LABEL_GETTING_INFORMATION, statuses[0]);
            Assert.Equal(FsmText.LABEL_CONNECT + "      " + FsmText.FormatSplicerInforomation("70S", "01.40", "10001"), Status);
            Assert.True(PanelsEnabled);
            // The definitions file is rewritten with the version the splicer reports for its
            // model.
            Pump(() => File.ReadAllText(XMLTag.FILE_NAME).Contains("Ver70S=\"01.40\""));

            splicer_.Stop();
            Pump(() => Status == FsmText.LABEL_DESCONNECT);
        }

        [Fact]
        public void An80SIsServedByThe70SDefinitionsAndTheirRefreshIsSaved()
        {
            // a version of a model that has no definitions of its own is not saved again
            File.WriteAllText(XMLTag.FILE_NAME, File.ReadAllText(XMLTag.FILE_NAME).Replace("Ver19R=", "Ver80S=\"01.00\" Ver19R="), XMLTag.CHAR_CODE);
            // A Ver80S attribute was slipped in before Ver19R; after the refresh the file is
            // rewritten without it.
            Start();
            PlugIn("80S");
            Pump(() => Status.StartsWith(FsmText.LABEL_CONNECT));
            Assert.True(PanelsEnabled);
            Pump(() => File.ReadAllText(XMLTag.FILE_NAME).Contains("Ver70S=\"01.40\""));
            Assert.DoesNotContain("Ver80S", File.ReadAllText(XMLTag.FILE_NAME));
        }

        [Fact]
        public void UnknownModelLeavesThePanelsDisabledAndUpgradeModeIsShown()
        {
            Start();
            PlugIn("62S");
            Pump(() => Status.StartsWith(FsmText.LABEL_CONNECT));
            // A model without definitions connects but leaves the panels disabled.
            Assert.False(PanelsEnabled);

            // Replug(true) reconnects the simulator so that FsmUSBComm reports upgrade mode and
            // the status label shows it.
            splicer_.Replug(true);
            Pump(() => FsmUSBComm.isUpgradeMode);
            Pump(() => Status == FsmText.LABEL_CONNECT_UPGRADE_MODE);
        }

        [Fact]
        public void WrongDistributorPasswordLeavesANormalUser()
        {
            Start();
            bool asked = false;
            // The timer answers the password dialog from within that dialog's modal loop, since
            // the key press below waits on it.
            Timer timer = new Timer { Interval = 50 };
            timer.Tick += (sender, e) =>
            {
                foreach (Form form in Application.OpenForms.Cast<Form>().ToList())
                {
                    if (!(form is FormPassword)) continue;
                    asked = true;
                    timer.Stop();
                    form.Controls.OfType<TextBox>().Single().Text = "not the password";
                    form.Controls.OfType<Button>().Single(button => button.DialogResult == DialogResult.OK).PerformClick();
                }
            };
            timer.Start();

            // Alt+Shift+P is the combination that asks for the distributor password.
            PressKeys(Keys.P | Keys.Alt | Keys.Shift);

            timer.Dispose();
            Assert.True(asked);
            // After the wrong password, the user type is still the normal one.
            Assert.Equal(CurrentConfig.EnUserType.USER_NORMAL, CurrentConfig.userType_);
        }

        [Fact]
        public void F1OpensTheManualBesideTheProgramOnlyWhenItIsThere()
        {
            Start();
            string manual = Path.Combine(Path.GetDirectoryName(Application.ExecutablePath), "DC70_ENG.pdf");
            string opened = Path.Combine(TestEnvironment.Root, "manual-opened");
            // With no manual beside the program, F1 must pass without error.
            PressKeys(Keys.F1);

            // under Mono a document is "opened" by running it: the manual here records that it was
            File.WriteAllText(manual, "#!/bin/sh\ntouch '" + opened + "'\n");
            try
            {
                // The script must be executable for Mono to run it in place of opening a document.
                Process.Start("chmod", "+x \"" + manual + "\"").WaitForExit();
                PressKeys(Keys.F1);
                // The touched file proves that F1 started the manual.
                Pump(() => File.Exists(opened));
            }
            finally
            {
                // Removed even on failure, so later tests find no manual.
                File.Delete(manual);
            }
        }

        [Fact]
        public void UnexpectedExceptionWritesTheEncryptedLogAndTellsTheUser()
        {
            Start();
            bool thrown = false;
            // The Paint handler throws only once, so the repaint after the message box does not
            // throw again.
            form_.Paint += (sender, e) =>
            {
                if (thrown) return;
                thrown = true;
                throw new InvalidOperationException("test");
            };
            List<string> messages = new List<string>();
            Timer timer = new Timer { Interval = 50 };
            timer.Tick += (sender, e) =>
            {
                // Message boxes are found by their runtime type name, read through their private
                // msgbox_text field, and then closed.
                foreach (Form box in Application.OpenForms.Cast<Form>().Where(form => !form.InvokeRequired && form.GetType().Name == "MessageBoxForm").ToList())
                {
                    messages.Add((string)box.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(box));
                    box.Close();
                }
            };
            timer.Start();

            // Invalidate queues a Paint, and its exception goes to the program's handler for
            // unexpected errors.
            form_.Invalidate();
            Pump(() => messages.Count > 0);
            timer.Dispose();

            Assert.Equal(FsmText.ERROR_UNEXPECTED, messages[0]);
            // The newest log sorts last by name, because the names are timestamps.
            string log = Directory.GetFiles(Path.Combine(FileIO.ELNOZO_DIRECTORY, "ErrorLog"), "*.log").OrderBy(name => name).Last();
            // The file name holds the log's time as yyyyMMdd_HHmmss; splitting on both separators
            // strips any leftover directory part.
            DateTime time = DateTime.ParseExact(Path.GetFileNameWithoutExtension(log).Split('/', '\\').Last(), "yyyyMMdd_HHmmss", null);
            string beginning = "[ErrorLog]" + Environment.NewLine + "DateTime= " + time.ToString("yyyy-MM-dd HH:mm:ss") + Environment.NewLine;
            string key = (string)typeof(FormMain).GetField("ENCRYPT_KEY", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null);
            // The expected start is the header encrypted with the form's ENCRYPT_KEY, read by
            // reflection, using the key's ASCII bytes as the key and the header's UTF-16 bytes as
            // the data.
            byte[] expected = RC4.Encrypt(Encoding.ASCII.GetBytes(key), Encoding.Unicode.GetBytes(beginning));
            // Each encrypted byte is written as two uppercase hex digits, and only this prefix of
            // the log is compared.
            Assert.StartsWith(string.Concat(expected.Select(b => b.ToString("X2"))), File.ReadAllText(log));
        }

        [Fact]
        public void ClosingIsRefusedDuringAnUpgradeAndOtherwiseReleasesTheSplicer()
        {
            Start();
            PlugIn("70S");
            // Waiting for attachTimer_ to stop makes sure the attach handling is over before
            // closing.
            Pump(() => Status.StartsWith(FsmText.LABEL_CONNECT) && !Field<Timer>("attachTimer_").Enabled);

            CurrentConfig.isDoingUpgrade = true;
            // With an upgrade flagged, Close shows the upgrading message, and the form stays open
            // and attached.
            Assert.Equal(FsmText.MESSAGE_UPGRADING, SplicerLink.MessageShownBy(form_.Close));
            Assert.True(form_.Visible);
            Assert.True(FsmUSBComm.isAttached);

            CurrentConfig.isDoingUpgrade = false;
            form_.Close();
            // A permitted Close detaches from the splicer before it returns.
            Assert.False(FsmUSBComm.isAttached);
            form_.Dispose();
            // Cleared so that Dispose does not close the form again.
            form_ = null;
        }

        [Fact]
        public void AcceptedPcSoftwareUpdateHandsOverToAutoUpdateAndEndsTheProgram()
        {
            // The server offers PC version 9.0.0, which is newer than the running program.
            Server server = new Server { PcVersion = "9.0.0" };
            int serverPort = TestEnvironment.FreePort();
            server.Start(serverPort);
            IniFile.SelnodorServerName.value = "http://127.0.0.1:" + serverPort;
            // Turned off so the window checks for updates when it starts.
            IniFile.NoCheckOnBoot.value = false;
            TestEnvironment.StandAsProgram();
            // Leaves no callback into the windows of earlier tests, which would otherwise run on
            // this thread.
            VersionManager.ShowUpdateInformation = null;   // the Update tabs of earlier tests' windows, on this thread
            List<string> messages = new List<string>();
            // the program as Main runs it; its question is answered with OK
            System.Threading.Thread program = new System.Threading.Thread(() =>
            {
                // The timer lives on the program thread, so it answers boxes inside that thread's
                // message loop; a box already answered is skipped by its DialogResult.
                Timer timer = new Timer { Interval = 50 };
                timer.Tick += (sender, e) =>
                {
                    foreach (Form box in Application.OpenForms.Cast<Form>().Where(form => !form.InvokeRequired && form.GetType().Name == "MessageBoxForm" && form.DialogResult == DialogResult.None).ToList())
                    {
                        messages.Add((string)box.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(box));
                        box.DialogResult = DialogResult.OK;
                    }
                };
                timer.Start();
                Application.Run(new FormMain());
            });
            program.IsBackground = true;
            // Windows Forms needs a single-threaded apartment for a UI thread.
            program.SetApartmentState(System.Threading.ApartmentState.STA);
            program.Start();
            // Join returns false if the program is still running after a minute.
            bool ended = program.Join(60000);
            server.Stop();

            Assert.Equal(new[] { FsmText.MESSAGE_UPDATE_ITSSELF }, messages);
            string record = FileIO.ELNOZO_DIRECTORY + @"\AutoUpdate.log";
            // Waits until the record ends with a newline, so it is read only after its last line
            // is complete.
            Pump(() => File.Exists(record) && File.ReadAllText(record).EndsWith(Environment.NewLine));
            // The record carries the server's version as Version=900.
            Assert.Contains("Version=900", File.ReadAllText(record));
            Assert.True(ended, "the program kept running after handing over to AutoUpdate");
        }
    }
}
