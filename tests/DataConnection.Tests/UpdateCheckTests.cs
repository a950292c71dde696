using System.IO;
using System.Threading;
using System.Windows.Forms;
using DATACONNECTION;
using SplicerSimulator;
using Xunit;

namespace DataConnection.Tests
{
    /// <summary>Checking for updates from the Update tab (UpgradeTests.cs hosts the tab).</summary>
    [Collection("Splicer")]
    public class UpdateCheckTests : System.IDisposable
    {
        static readonly UpdateTab ui = UpdateTab.Instance;
        Splicer splicer_;

        public UpdateCheckTests()
        {
            ui.messages.Clear();
        }

        public void Dispose()
        {
            ui.answerOk = true;
            if (splicer_ == null) return;
            File.Delete(ui.tab.startupShortcutPath);
            ui.Call(() => ui.Control<CheckBox>("cbxStartupCheck70S").Checked = false);
            splicer_.Stop();
            ui.WaitFor(() => !FsmUSBComm.isAttached);
        }

        void CheckAtStart()
        {
            ui.Call(() => { ui.tab.CheckUpdateInformationOnBoot(); return true; });
        }

        [Fact]
        public void CheckAtStartShowsTheLatestVersionsAndAnnouncesNewerFirmwareOnce()
        {
            // the startup shortcut is there already: ticking "check at logon" leaves it as it is
            File.WriteAllText(ui.tab.startupShortcutPath, "");
            splicer_ = ui.PlugIn("70S");
            ui.Call(() => ui.Control<CheckBox>("cbxStartupCheck70S").Checked = true);
            IniFile.cancelVer70S.value = "01.40";
            ui.server.FirmwareVersion = "01.50";
            ui.answerOk = false;

            CheckAtStart();

            ui.WaitFor(() => ui.messages.Count > 0);
            Assert.Equal(FsmText.MESSAGE_NEW_FIRMWARE_FOUND_AND_ASK(FsmText.LABEL_MODEL_70S), ui.messages[0]);
            Assert.Equal("01.50", ui.Call(() => ui.Control<Label>("lblVersion70R").Text));
            Assert.Equal("01.50", IniFile.cancelVer70S.value);

            CheckAtStart();
            Thread.Sleep(3000);
            Assert.Single(ui.messages);
        }

        [Fact]
        public void CheckButtonWithTheServerDownReportsTheNetworkError()
        {
            ui.server.Stop();
            try
            {
                ui.Click(ui.FindButton(FsmText.BUTTON_CHECK_UPDATE));
                ui.WaitFor(() => ui.messages.Count > 0);
                Assert.Equal(FsmText.ERROR_NETWORK_CONNECTION, ui.messages[0]);
            }
            finally
            {
                ui.server.Start(ui.serverPort);
            }
        }

        [Fact]
        public void CheckAtStartWithTheServerDownStaysSilent()
        {
            ui.server.Stop();
            try
            {
                CheckAtStart();
                ui.WaitFor(() => ui.Call(() => ui.Control<Label>("lblDate70S").Text) == FsmText.LABEL_RECEIVE_ERROR);
                Thread.Sleep(1000);
                Assert.Empty(ui.messages);
            }
            finally
            {
                ui.server.Start(ui.serverPort);
            }
        }
    }
}
