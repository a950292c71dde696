/*
 * Runs the Update tab's firmware upgrades against the simulated splicer and the update server, and
 * defines UpdateTab, the host every Update tab test shares. UpdateTab is created once, on first
 * use: it starts the server, points the ini settings at it, and runs the tab on its own STA thread
 * with a message loop, where a timer answers the dialogs. Tests reach the tab only through Call
 * and Click, which marshal onto that thread, and they poll with WaitFor, which also rethrows any
 * exception caught on the UI thread. PlugIn attaches a splicer and waits until its information is
 * read; Dispose stops it and waits for the detach.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using DATACONNECTION;
using SplicerSimulator;
using UpdateServer;
using Xunit;

namespace DataConnection.Tests
{
    /// <summary>
    /// The Update tab's firmware jobs against the simulated splicer and the update server. The tab
    /// is hosted as FormMain hosts it; a timer on its UI thread answers every message box with OK
    /// (keeping its text) and the file dialog with the package file.
    /// </summary>
    [Collection("Splicer")]
    public class UpgradeTests : IDisposable
    {
        static readonly UpdateTab ui = UpdateTab.Instance;
        Splicer splicer_;

        Splicer PlugIn(string model)
        {
            // The splicer is remembered so Dispose can stop it. Every test here therefore has to
            // call PlugIn, or Dispose fails on null.
            return splicer_ = ui.PlugIn(model);
        }

        public UpgradeTests()
        {
            TestEnvironment.StartFresh();
            ui.answering = true;
            CurrentConfig.userType_ = CurrentConfig.EnUserType.USER_NORMAL;    // as at a start
        }

        public void Dispose()
        {
            splicer_.Stop();
            ui.WaitFor(() => !FsmUSBComm.isAttached);
            ui.answering = false;
            TestEnvironment.StartFresh();
        }

        string PackageFile(byte[] package)
        {
            string path = Path.Combine(TestEnvironment.Root, Guid.NewGuid().ToString("N") + ".fju");
            File.WriteAllBytes(path, package);
            return path;
        }

        [Fact]
        public void UpgradeFromFileWritesTheRomAndTheSplicerRestartsWithTheNewVersion()
        {
            Splicer splicer = PlugIn("70S");
            // A package of one firmware text, packed with NO_HEADER, written to a unique .fju file
            // that the open dialog will be given.
            ui.fileToOpen = PackageFile(FirmwarePackage.Pack(Encoding.ASCII.GetBytes(FirmwarePackage.Firmware("FSM-70S/R", "01.50", true)), FirmwarePackage.NO_HEADER));

            ui.Click(ui.FromFileButton);

            // Waits for both the new version being read from the splicer and the program leaving
            // upgrade mode.
            ui.WaitFor(() => FsmParam.firmVersion == "01.50" && !FsmUSBComm.isUpgradeMode);
            Assert.Equal("01.50", splicer.firmwareVersion);
            Assert.Contains(FsmText.MESSAGE_UPDATE_SUCCEED_AND_RESTART, ui.messages);
            Assert.Equal(54, ui.progress[ui.progress.Count - 1]);   // sectors 2-47 and 127-134
            // At least one byte in that block of the ROM is no longer 0xFF, so the write reached
            // it.
            Assert.Contains(splicer.Rom.Skip(0x20000).Take(4096), b => b != 0xFF);
        }

        [Theory]
        [InlineData("70R", 3, true, false, "ERROR_DIFFERENT_MODEL")]    // other model
        [InlineData("70S", 1, true, false, "ERROR_DIFFERENT_MODEL")]    // old board only
        [InlineData("70S", 3, false, false, "ERROR_FILE_NOT_PROPER")]   // FPGA firmware on an ASIC board
        [InlineData("70S", 3, true, true, "ERROR_FILE_EXTRACT")]        // broken S-record
        public void PackageNotForThisSplicerIsRefusedWithTheProgramsMessage(string model, int boards, bool isAsic, bool isBroken, string message)
        {
            Splicer splicer = PlugIn("70S");
            string firmware = FirmwarePackage.Firmware(FirmwarePackage.RomModelName(model), "01.50", isAsic);
            // Replacing "S3" with "S3F" corrupts the records, which must be refused with
            // ERROR_FILE_EXTRACT.
            if (isBroken) firmware = firmware.Replace("S3", "S3F");
            ui.fileToOpen = PackageFile(FirmwarePackage.Pack(Encoding.ASCII.GetBytes(firmware + "\0FJU\0FJU"), boards));

            ui.Click(ui.FromFileButton);

            ui.WaitFor(() => ui.messages.Count > 0);
            // The expected text is looked up by reflection as a public static FsmText property, so
            // InlineData can name the message as a string.
            Assert.Equal(typeof(FsmText).GetProperty(message, BindingFlags.Static | BindingFlags.Public).GetValue(null), ui.messages[0]);
            // A refused package never enters upgrade mode and leaves the splicer on 01.40.
            Assert.False(FsmUSBComm.isUpgradeMode);
            Assert.Equal("01.40", splicer.firmwareVersion);
        }

        [Theory]
        [InlineData("01.60")]
        [InlineData("01.100")]   // a part with more digits than the splicer's 01.40
        public void DownloadAndUpgradeFetchesTheAnnouncedFirmware(string firmware)
        {
            Splicer splicer = PlugIn("70S+");
            ui.server.FirmwareVersion = firmware;
            // Drops whatever was fetched earlier, so the download asks the server for the version
            // set just above.
            ui.ForgetUpdateInformation();

            ui.Click(ui.DownloadButton);

            ui.WaitFor(() => FsmParam.firmVersion == firmware && !FsmUSBComm.isUpgradeMode);
            Assert.Equal(firmware, splicer.firmwareVersion);
            Assert.Contains(FsmText.MESSAGE_UPDATE_SUCCEED_AND_RESTART, ui.messages);
        }

        [Fact]
        public void InstructionAndBleDataAreWrittenWithoutTheRomWrite()
        {
            Splicer splicer = PlugIn("70S+");
            // The firmware in this package has the splicer's own version 01.40, so the ROM write
            // is skipped and only the manual and BLE data are written.
            ui.fileToOpen = PackageFile(FirmwarePackage.Make("70S+", "01.40", true, "01.10", "01.03", FirmwarePackage.BOTH_BOARDS));

            ui.Click(ui.FromFileButton);

            // Both parts run in one job, so the wait is allowed 60 seconds.
            ui.WaitFor(() => FsmParam.currentSplicerinformation.BLEVersion == "01.03" && !FsmUSBComm.isUpgradeMode, 60);
            Assert.Equal("01.10", FsmParam.currentSplicerinformation.manualVersion);
            Assert.Contains(FsmText.MESSAGE_UPDATE_SKIPPED_AND_RESTART, ui.messages);
            Assert.Contains(FsmText.MESSAGE_BLE_UPDATE_SUCCEED_AND_RESTART, ui.messages);
            // Every byte of the block is still 0xFF, the reverse of the check after a real ROM
            // write.
            Assert.All(splicer.Rom.Skip(0x20000).Take(4096), b => Assert.Equal(0xFF, b));
        }
    }

    /// <summary>The Update tab on its own UI thread, as FormMain shows it.</summary>
    sealed class UpdateTab
    {
        /// <summary>
        /// A static readonly instance, so the window, the server and the ports are set up once per
        /// test process, on first use.
        /// </summary>
        public static readonly UpdateTab Instance = new UpdateTab();
        /// <summary>
        /// Free ports for the simulated splicer and the update server. Both stay fixed for the
        /// whole run, so the server can be restarted on the same one.
        /// </summary>
        public readonly int splicerPort = TestEnvironment.FreePort();
        public readonly Server server = new Server();
        public readonly List<string> messages = new List<string>();
        public readonly List<int> progress = new List<int>();
        public readonly int serverPort = TestEnvironment.FreePort();
        public string fileToOpen;
        /// <summary>False: a question (OK / Cancel) is answered with Cancel.</summary>
        public bool answerOk = true;
        /// <summary>Calls of CloseMainForm (FormMain.CloseForm closes the program).</summary>
        public int closed;
        Form host_;
        public TabFormUpgrade tab;

        UpdateTab()
        {
            TestEnvironment.StandAsProgram();
            server.Start(serverPort);
            // Other tests read the splicer's port from FSM_SPLICER_PORT.
            Environment.SetEnvironmentVariable("FSM_SPLICER_PORT", splicerPort.ToString());
            FileIO.CreateDirectory();
            IniFile.Create();
            IniFile.NoCheckOnBoot.value = true;
            // The program looks for updates at the local fake server.
            IniFile.SelnodorServerName.value = "http://127.0.0.1:" + serverPort;
            FsmParam.Initialize();

            ManualResetEvent ready = new ManualResetEvent(false);
            Thread thread = new Thread(() =>
            {
                try
                {
                    // Exceptions raised on the UI thread are kept in failure_, where WaitFor and
                    // Call report them instead of the thread dying unnoticed.
                    Application.ThreadException += (sender, e) => failure_ = e.Exception;
                    host_ = new Form();
                    TestEnvironment.StartFresh();
                    tab = new TabFormUpgrade(delegate { }, delegate { closed++; });
                    // Takes a snapshot of the USB handlers the tab registered, so PlugIn can hook
                    // them again after other tests have released FsmUSBComm.
                    tabHandlers_ = TestEnvironment.UsbHandlers();
                    ((Pcug)typeof(TabFormUpgrade).GetField("pcug_", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(tab)).ReportProgress += progress.Add;
                    tab.WindowState = FormWindowState.Minimized;
                    tab.Show();
                    tab.Visible = false;
                    tab.Controls.Remove(tab.mainPanel);
                    tab.mainPanel.Dock = DockStyle.Fill;
                    host_.Controls.Add(tab.mainPanel);
                    // Created on the UI thread, so its ticks run there and can press buttons on
                    // the program's dialogs.
                    System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 200 };
                    timer.Tick += AnswerDialogs;
                    timer.Start();
                    // ready is set only once the host is shown, which means the message loop is
                    // running and BeginInvoke will be served.
                    host_.Shown += delegate { ready.Set(); };
                    Application.Run(host_);
                }
                catch (Exception e)
                {
                    failure_ = e;
                    // A failure also sets ready, so the constructor throws at once instead of
                    // waiting 60 seconds.
                    ready.Set();
                }
            });
            // A background thread does not keep the test process alive, and STA is what Windows
            // Forms and its file dialog require.
            thread.IsBackground = true;
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            if (!ready.WaitOne(TimeSpan.FromSeconds(60)) || failure_ != null) throw new InvalidOperationException("the Update tab's window did not start", failure_);
        }

        /// <summary>What went wrong on the tab's UI thread: the waits report it.</summary>
        Exception failure_;

        Dictionary<FieldInfo, Delegate> tabHandlers_;

        public Splicer PlugIn(string model)
        {
            // the tests of other classes leave FsmUSBComm released; the tab takes it again
            TestEnvironment.StartFresh();
            TestEnvironment.HookUsb(tabHandlers_);
            Environment.SetEnvironmentVariable("FSM_SPLICER_PORT", splicerPort.ToString());
            // a user starts when the status line shows the splicer: its information is all read then
            bool shown = false;
            // Each PlugIn adds another handler; shown follows the latest attach notification.
            FsmUSBComm.AttachUsbOnNormalMode += (isAttached, attachModel) => shown = isAttached;
            // FsmUSBComm is initialised with the host's window handle on the UI thread; the lambda
            // returns true only because Call needs a result.
            Call(() => { FsmUSBComm.Initialize(host_.Handle); return true; });
            Splicer splicer = new Splicer(model);
            splicer.Start(splicerPort);
            // The program names a "+" model with "plus", so "70S+" is expected as "70Splus". The
            // enabled upgrade button shows the tab is ready.
            WaitFor(() => shown && FsmParam.modelName == model.Replace("+", "plus") && Call(() => UpgradeButton.Enabled));
            // Boxes and progress from attaching are dropped, so the test sees only its own.
            messages.Clear();
            progress.Clear();
            return splicer;
        }

        /// <summary>Another start of the program: a new tab as FormMain shows it (its check at start runs unless NoCheckOnBoot).</summary>
        public TabFormUpgrade NewTab()
        {
            return Call(() =>
            {
                // Built the same way as the first tab, but its panel is not docked. Its close
                // delegate counts into the same closed field.
                TabFormUpgrade next = new TabFormUpgrade(delegate { }, delegate { closed++; });
                next.WindowState = FormWindowState.Minimized;
                next.Show();
                next.Visible = false;
                next.Controls.Remove(next.mainPanel);
                host_.Controls.Add(next.mainPanel);
                return next;
            });
        }

        /// <summary>A control of the tab (or of another one), by its field name.</summary>
        public T Control<T>(string name, TabFormUpgrade of = null)
        {
            // The control is read from a private field of TabFormUpgrade by name; without `of`,
            // the shared tab is used.
            return (T)typeof(TabFormUpgrade).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(of ?? tab);
        }

        public Button FromFileButton { get { return FindButton(FsmText.BUTTON_UPGRADE_FROM_FILE); } }
        public Button DownloadButton { get { return FindButton(FsmText.BUTTON_DOWNLOAD_AND_UPGRADE); } }
        /// <summary>
        /// The upgrade button and the from-file button are the same button.
        /// </summary>
        public Button UpgradeButton { get { return FromFileButton; } }

        public Button FindButton(string text)
        {
            return Call(() => Find(tab.mainPanel, text));
        }

        /// <summary>
        /// Depth first, and unlike SettingTab's search it does not skip hidden controls.
        /// </summary>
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

        public T Call<T>(Func<T> function)
        {
            // On the UI thread the function runs directly, because waiting on BeginInvoke from
            // there would block the very thread that must run it.
            if (!host_.InvokeRequired) return function();
            IAsyncResult call = host_.BeginInvoke(function);
            // Throws after 30 seconds without an answer, carrying any exception caught on the UI
            // thread.
            if (!call.AsyncWaitHandle.WaitOne(TimeSpan.FromSeconds(30))) throw new TimeoutException("the Update tab's window does not answer", failure_);
            return (T)host_.EndInvoke(call);
        }

        /// <summary>Nothing fetched from the update server yet, as at a start.</summary>
        public void ForgetUpdateInformation()
        {
            // Every private static StUpdateInformation field of VersionManager is set to null,
            // whatever its name.
            foreach (FieldInfo latest in typeof(VersionManager).GetFields(BindingFlags.NonPublic | BindingFlags.Static))
            {
                if (latest.FieldType == typeof(VersionManager.StUpdateInformation)) latest.SetValue(null, null);
            }
        }

        public void Click(Button button)
        {
            // Returns at once without waiting for the click; the test then polls with WaitFor
            // while the timer answers any boxes the click opens.
            host_.BeginInvoke((Action)button.PerformClick);
        }

        public void WaitFor(Func<bool> condition, int seconds = 30)
        {
            DateTime end = DateTime.Now.AddSeconds(seconds);
            while (!condition())
            {
                if (failure_ != null) throw new InvalidOperationException("the Update tab failed", failure_);
                // The timeout message carries the boxes seen so far and the upgrade-mode flag, to
                // show where the job stopped.
                if (DateTime.Now > end) throw new TimeoutException("messages: " + string.Join(" / ", messages) + "; upgrade mode: " + FsmUSBComm.isUpgradeMode);
                Thread.Sleep(100);
            }
        }

        /// <summary>Set while a test of the Update tab runs: the boxes of other tests are theirs.</summary>
        public bool answering;

        void AnswerDialogs(object sender, EventArgs e)
        {
            if (!answering) return;
            // OpenForms is copied, because pressing a button closes the form during the loop.
            foreach (Form form in new ArrayList(Application.OpenForms))
            {
                if (form.GetType().Name == "MessageBoxForm")
                {
                    messages.Add((string)form.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form));
                    // With answerOk false, Cancel is pressed if the box has one; a box with only
                    // OK still gets OK.
                    if (answerOk || !Press(form, "Cancel")) Press(form, "OK");
                }
                else if (form.GetType().Name == "DialogForm")
                {
                    foreach (Control control in form.Controls)
                    {
                        // Only an editable plain ComboBox (the exact type) gets fileToOpen, the
                        // file-name box of the open dialog; then Open is pressed.
                        if (control.GetType() == typeof(ComboBox) && ((ComboBox)control).DropDownStyle == ComboBoxStyle.DropDown) control.Text = fileToOpen;
                    }
                    Press(form, "Open");
                }
            }
        }

        /// <summary>
        /// Presses the first button with this caption and reports whether one was found.
        /// </summary>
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
    }
}
