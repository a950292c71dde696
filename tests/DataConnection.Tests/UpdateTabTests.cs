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
        static readonly UpdateTab ui = UpdateTab.Shared;
        static readonly string shortcut = TestEnvironment.StartupFolder + @"\Data Connection 70S 70R 19S 19R.lnk";
        Splicer splicer_;

        public UpdateTabTests()
        {
            ui.server.FirmwareVersion = "01.50";
            ui.messages.Clear();
            ui.closed = 0;
        }

        public void Dispose()
        {
            ui.server.PcSoftwareVersion = "";
            foreach (FieldInfo latest in typeof(VersionManager).GetFields(BindingFlags.NonPublic | BindingFlags.Static))
            {
                if (latest.FieldType == typeof(VersionManager.StUpdateInformation)) latest.SetValue(null, null);   // nothing fetched yet, as at a start
            }
            ui.answer = "OK";
            IniFile.NoCheckOnBoot.value = true;
            SavedConfiguration.isStartUpCheckEnabled70S = false;
            File.Delete(shortcut);
            if (splicer_ != null)
            {
                splicer_.Stop();
                ui.WaitFor(() => !FsmUSBComm.isAttached);
            }
        }

        string Text(TabFormUpgrade tab, string name)
        {
            return ui.Call(() => ui.Named<Control>(tab, name).Text);
        }

        /// <summary>A start with the argument StartupCheck: FormMain makes its tab, then calls SetStartup.</summary>
        static void StartupCheckStart()
        {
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
            ui.Click(ui.Named<Button>(ui.Tab, "btnCheckUpdate"));

            ui.WaitFor(() => Text(ui.Tab, "lblVersion70Rp") == "01.55");
            foreach (string model in new[] { "70S", "70R", "70Sp", "70Rp" })
            {
                Assert.Equal("01.55", Text(ui.Tab, "lblVersion" + model));
                Assert.Equal(DateTime.Today.ToString("yyyy/MM/dd"), Text(ui.Tab, "lblDate" + model));
                Assert.EndsWith(" KB", Text(ui.Tab, "lblSize" + model));
            }
            Assert.Empty(ui.messages);
        }

        [Fact]
        public void StartupCheckAnnouncesANewerFirmwareOnceAndClosesAgain()
        {
            IniFile.cancelVer70S.value = IniFile.cancelVer70R.value = IniFile.cancelVer70Sp.value = IniFile.cancelVer70Rp.value = "";
            splicer_ = new Splicer("70S");
            splicer_.Start(ui.splicerPort);
            ui.WaitFor(() => FsmUSBComm.isAttached && FsmParam.modelName == "70S" && IniFile.cancelVer70S.value == "01.40");   // its firmware
            SavedConfiguration.isStartUpCheckEnabled70S = true;
            IniFile.NoCheckOnBoot.value = false;
            ui.answer = "Cancel";

            StartupCheckStart();
            ui.WaitFor(() => ui.closed == 1);
            StartupCheckStart();
            ui.WaitFor(() => ui.closed == 2);

            Assert.Equal(new[] { FsmText.MESSAGE_NEW_FIRMWARE_FOUND_AND_ASK(FsmText.LABEL_MODEL_70S) }, ui.messages);
            Assert.Equal("01.50", IniFile.cancelVer70S.value);
        }

        [Fact]
        public void AcceptedPcSoftwareUpdateStartsAutoUpdateAndClosesOnceAndTheNextStartClearsTheSection()
        {
            string record = FileIO.ELNOZO_DIRECTORY + @"\AutoUpdate.log";
            string leftOver = FileIO.ELNOZO_DIRECTORY + @"\DataConnection.exe";
            ui.server.PcSoftwareVersion = "9.0.0";
            IniFile.cancelVerPC.value = Application.ProductVersion;
            IniFile.NoCheckOnBoot.value = false;

            StartupCheckStart();

            ui.WaitFor(() => File.Exists(record) && File.ReadAllText(record).EndsWith(Environment.NewLine));
            Assert.Equal(1, ui.closed);
            Assert.True(IniFile.backup_.value);
            string[] asked = File.ReadAllLines(record)[0].Split('\t');
            Assert.Contains("Version=900", asked);
            Assert.Contains("DownInfo=DataConnection_900.selnodor", asked);

            // the next start: FormMain's Load cleans up after the update, then the tab checks
            File.WriteAllText(leftOver, "");
            MethodInfo clean = typeof(FormMain).GetMethod("CleanAfterUpdate", BindingFlags.NonPublic | BindingFlags.Instance);
            clean.Invoke(FormatterServices.GetUninitializedObject(typeof(FormMain)), null);
            StartupCheckStart();
            ui.WaitFor(() => ui.closed == 2);

            Assert.Equal("", IniFileForUpdate.updateState.value);
            Assert.False(File.Exists(leftOver));
            Assert.Equal(new[] { FsmText.MESSAGE_UPDATE_ITSSELF }, ui.messages);
        }

        [Fact]
        public void TickingACheckAtLogonBoxCreatesTheStartupShortcutAndUntickingDeletesIt()
        {
            CheckBox box = ui.Named<CheckBox>(ui.Tab, "cbxStartupCheck70S");

            ui.Click(box);
            ui.WaitFor(() => File.Exists(shortcut));
            Settings.Default.Reload();
            Assert.True(ui.Named<CheckBox>(ui.NewTab(), "cbxStartupCheck70S").Checked);

            ui.Click(box);
            ui.WaitFor(() => !File.Exists(shortcut));
            Settings.Default.Reload();
            Assert.False(SavedConfiguration.isStartUpCheckEnabled70S);
        }

        [Fact]
        public void WithTheServerDownTheButtonReportsTheNetworkErrorAndTheStartupCheckStaysSilent()
        {
            ui.server.Stop();
            try
            {
                ui.Click(ui.Named<Button>(ui.Tab, "btnCheckUpdate"));
                ui.WaitFor(() => ui.messages.Count == 1);
                IniFile.NoCheckOnBoot.value = false;
                StartupCheckStart();
                ui.WaitFor(() => ui.closed == 1);
            }
            finally
            {
                ui.server.Start(ui.serverPort);
            }
            Assert.Equal(new[] { FsmText.ERROR_NETWORK_CONNECTION }, ui.messages);
        }
    }
}
