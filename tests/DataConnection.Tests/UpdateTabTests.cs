/*
 * UpdateTabTests and UpgradeTests share the single UpdateTab host. Both belong to the xUnit
 * collection "Splicer", so their tests do not run in parallel. The constructor resets the fake
 * server's firmware version, the recorded messages and the close counter, and turns on automatic
 * answering. Dispose undoes each setting a test may change, stops a plugged-in splicer and waits
 * until FsmUSBComm detaches, then starts fresh, so every test begins from the same state. A start
 * with the StartupCheck argument is reproduced by StartupCheckStart, which builds a new tab and
 * calls FormMain.SetStartup the way FormMain does.
 */
using System;
using System.IO;
using System.Reflection;
using System.Runtime.Serialization;
using System.Windows.Forms;
using DATACONNECTION;
using DATACONNECTION.Properties;
using SplicerSimulator;
using Xunit;

namespace DataConnection.Tests
{
    /// <summary>
    /// The Update tab's own jobs: checking for updates against the update server, the program's
    /// own update through AutoUpdate.exe, and the check at logon through CreateShortcut.exe.
    /// </summary>
    [Collection("Splicer")]
    public class UpdateTabTests : IDisposable
    {
        static readonly UpdateTab ui = UpdateTab.Instance;
        Splicer splicer_;

        public UpdateTabTests()
        {
            ui.server.FirmwareVersion = "01.50";
            ui.messages.Clear();
            ui.closed = 0;
            ui.answering = true;
            CurrentConfig.userType_ = CurrentConfig.EnUserType.USER_NORMAL;    // as at a start
            TestEnvironment.StartFresh();
        }

        public void Dispose()
        {
            ui.answering = false;
            ui.server.PcVersion = "";
            ui.ForgetUpdateInformation();
            ui.answerOk = true;
            IniFile.NoCheckOnBoot.value = true;
            SavedConfiguration.isStartUpCheckEnabled70S = false;
            File.Delete(ui.tab.startupShortcutPath);
            if (splicer_ != null)
            {
                splicer_.Stop();
                // Waits for the detach, so the next test does not see the old splicer still
                // attached.
                ui.WaitFor(() => !FsmUSBComm.isAttached);
            }
            TestEnvironment.StartFresh();
        }

        string Text(string name)
        {
            // A label is found by its field name and read on the tab's UI thread.
            return ui.Call(() => ui.Control<Label>(name).Text);
        }

        /// <summary>A start with the argument StartupCheck: FormMain makes its tab, then calls SetStartup.</summary>
        static void StartupCheckStart()
        {
            // FormMain.SetStartup is cleared before NewTab, so the delegate called next is the one
            // the new tab sets, not one left by an earlier tab. The previous value is put back
            // afterwards.
            DelSetStartup otherStarts = FormMain.SetStartup;
            FormMain.SetStartup = null;
            ui.NewTab();
            FormMain.SetStartup();
            FormMain.SetStartup = otherStarts;
        }

        [Fact]
        public void CheckButtonShowsTheLatestFirmwareOfEachModel()
        {
            ui.server.FirmwareVersion = "01.55";
            ui.Click(ui.FindButton(FsmText.BUTTON_CHECK_UPDATE));

            // The 70Rp label is waited for; once it shows the new version, all four models are
            // checked.
            ui.WaitFor(() => Text("lblVersion70Rp") == "01.55");
            foreach (string model in new[] { "70S", "70R", "70Sp", "70Rp" })
            {
                Assert.Equal("01.55", Text("lblVersion" + model));
                // The date column shows today's date as yyyy/MM/dd.
                Assert.Equal(DateTime.Today.ToString("yyyy/MM/dd"), Text("lblDate" + model));
                Assert.EndsWith(" KB", Text("lblSize" + model));
            }
            Assert.Empty(ui.messages);
        }

        [Theory]
        [InlineData("01.50")]
        [InlineData("01.100")]   // a part with more digits than the splicer's 01.40
        public void StartupCheckAnnouncesANewerFirmwareOnceAndClosesAgain(string firmware)
        {
            ui.server.FirmwareVersion = firmware;
            // Clears the declined versions, so plugging in records the splicer's own firmware in
            // cancelVer70S.
            IniFile.cancelVer70S.value = IniFile.cancelVer70R.value = IniFile.cancelVer70Sp.value = IniFile.cancelVer70Rp.value = "";
            splicer_ = ui.PlugIn("70S");
            Assert.Equal("01.40", IniFile.cancelVer70S.value);   // its firmware
            SavedConfiguration.isStartUpCheckEnabled70S = true;
            IniFile.NoCheckOnBoot.value = false;
            // answerOk false makes the new-firmware question be answered with Cancel.
            ui.answerOk = false;

            // Two starts, each ending in one close. Only one question appears, because declining
            // stores the announced version in cancelVer70S and the second start finds nothing
            // newer.
            StartupCheckStart();
            ui.WaitFor(() => ui.closed == 1);
            StartupCheckStart();
            ui.WaitFor(() => ui.closed == 2);

            Assert.Equal(new[] { FsmText.MESSAGE_NEW_FIRMWARE_FOUND_AND_ASK(FsmText.LABEL_MODEL_70S) }, ui.messages);
            Assert.Equal(firmware, IniFile.cancelVer70S.value);
        }

        [Theory]
        [InlineData("9.0.0", null)]
        [InlineData("10.0.0", "9.0.0")]   // a part with more digits than the version announced before
        public void AcceptedPcSoftwareUpdateStartsAutoUpdateAndClosesOnceAndTheNextStartClearsTheSection(string pc, string announced)
        {
            string record = FileIO.ELNOZO_DIRECTORY + @"\AutoUpdate.log";
            string leftOver = FileIO.ELNOZO_DIRECTORY + @"\DataConnection.exe";
            File.Delete(record);
            ui.server.PcVersion = pc;
            // With no earlier announcement, the declined version is the running program's own
            // version.
            IniFile.cancelVerPC.value = announced ?? Application.ProductVersion;
            IniFile.NoCheckOnBoot.value = false;

            StartupCheckStart();

            // Waits until AutoUpdate.exe has written a complete line to its log.
            ui.WaitFor(() => File.Exists(record) && File.ReadAllText(record).EndsWith(Environment.NewLine));
            Assert.Equal(1, ui.closed);
            // Backup is set to true before the update starts.
            Assert.True(IniFile.backup_.value);
            string[] asked = File.ReadAllLines(record)[0].Split('\t');
            // The version is passed without dots: "10.0.0" becomes "Version=1000".
            Assert.Contains("Version=" + pc.Replace(".", ""), asked);
            Assert.Contains("DownInfo=DataConnection_" + pc + ".selnodor", asked);

            // the next start: FormMain's Load cleans up after the update, then the tab checks
            File.WriteAllText(leftOver, "");
            MethodInfo clean = typeof(FormMain).GetMethod("CleanAfterUpdate", BindingFlags.NonPublic | BindingFlags.Instance);
            // CleanAfterUpdate runs on a FormMain whose constructor never ran, so only the cleanup
            // that Load performs is exercised.
            clean.Invoke(FormatterServices.GetUninitializedObject(typeof(FormMain)), null);
            StartupCheckStart();
            ui.WaitFor(() => ui.closed == 2);

            // The next start clears the update section and deletes the left-over program file, and
            // across both starts only one box was shown.
            Assert.Equal("", IniFileForUpdate.updateState.value);
            Assert.False(File.Exists(leftOver));
            Assert.Equal(new[] { FsmText.MESSAGE_UPDATE_ITSSELF }, ui.messages);
        }

        [Fact]
        public void TickingACheckAtLogonBoxCreatesTheStartupShortcutAndUntickingDeletesIt()
        {
            CheckBox box = ui.Control<CheckBox>("cbxStartupCheck70S");
            string shortcut = ui.tab.startupShortcutPath;

            // Checking the box on the UI thread runs its handler, which creates the shortcut.
            ui.Call(() => box.Checked = true);
            ui.WaitFor(() => File.Exists(shortcut));
            // Reloading the settings proves the choice was saved, because a new tab reads it back
            // as checked.
            Settings.Default.Reload();
            Assert.True(ui.Control<CheckBox>("cbxStartupCheck70S", ui.NewTab()).Checked);

            ui.Call(() => box.Checked = false);
            ui.WaitFor(() => !File.Exists(shortcut));
            Settings.Default.Reload();
            Assert.False(SavedConfiguration.isStartUpCheckEnabled70S);
        }

        [Fact]
        public void WithTheServerDownTheButtonReportsTheNetworkErrorAndTheStartupCheckStaysSilent()
        {
            // Stops the fake update server; the finally block starts it again on the same port for
            // the tests that follow.
            ui.server.Stop();
            try
            {
                ui.Click(ui.FindButton(FsmText.BUTTON_CHECK_UPDATE));
                ui.WaitFor(() => ui.messages.Count == 1);
                IniFile.NoCheckOnBoot.value = false;
                StartupCheckStart();
                ui.WaitFor(() => ui.closed == 1);
            }
            finally
            {
                ui.server.Start(ui.serverPort);
            }
            // Only the button's check reported the error; the check at logon closed without any
            // box.
            Assert.Equal(new[] { FsmText.ERROR_NETWORK_CONNECTION }, ui.messages);
        }
    }
}
