using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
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
        static readonly UpdateTab ui = UpdateTab.Shared;
        Splicer splicer_;

        Splicer PlugIn(string model)
        {
            splicer_ = new Splicer(model);
            splicer_.Start(ui.splicerPort);
            ui.WaitFor(() => FsmUSBComm.isAttached && FsmParam.modelName == model.Replace("+", "plus") && ui.Call(() => ui.UpgradeButton.Enabled));
            ui.messages.Clear();
            ui.progress.Clear();
            return splicer_;
        }

        public void Dispose()
        {
            splicer_.Stop();
            ui.WaitFor(() => !FsmUSBComm.isAttached);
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
            ui.fileToOpen = PackageFile(FirmwarePackage.Pack(Encoding.ASCII.GetBytes(FirmwarePackage.Firmware("FSM-70S/R", "01.50", true)), FirmwarePackage.NO_HEADER));

            ui.Click(ui.FromFileButton);

            ui.WaitFor(() => FsmParam.firmVersion == "01.50" && !FsmUSBComm.isUpgradeMode);
            Assert.Equal("01.50", splicer.firmwareVersion);
            Assert.Contains(FsmText.MESSAGE_UPDATE_SUCCEED_AND_RESTART, ui.messages);
            Assert.Equal(54, ui.progress[ui.progress.Count - 1]);   // sectors 2-47 and 127-134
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
            if (isBroken) firmware = firmware.Replace("S3", "S3F");
            ui.fileToOpen = PackageFile(FirmwarePackage.Pack(Encoding.ASCII.GetBytes(firmware + "\0FJU\0FJU"), boards));

            ui.Click(ui.FromFileButton);

            ui.WaitFor(() => ui.messages.Count > 0);
            Assert.Equal(typeof(FsmText).GetProperty(message, BindingFlags.Static | BindingFlags.Public).GetValue(null), ui.messages[0]);
            Assert.False(FsmUSBComm.isUpgradeMode);
            Assert.Equal("01.40", splicer.firmwareVersion);
        }

        [Fact]
        public void DownloadAndUpgradeFetchesTheAnnouncedFirmware()
        {
            Splicer splicer = PlugIn("70S+");
            ui.server.FirmwareVersion = "01.60";

            ui.Click(ui.DownloadButton);

            ui.WaitFor(() => FsmParam.firmVersion == "01.60" && !FsmUSBComm.isUpgradeMode);
            Assert.Equal("01.60", splicer.firmwareVersion);
            Assert.Contains(FsmText.MESSAGE_UPDATE_SUCCEED_AND_RESTART, ui.messages);
        }

        [Fact]
        public void InstructionAndBleDataAreWrittenWithoutTheRomWrite()
        {
            Splicer splicer = PlugIn("70S+");
            ui.fileToOpen = PackageFile(FirmwarePackage.Make("70S+", "01.40", true, "01.10", "01.03", FirmwarePackage.BOTH_BOARDS));

            ui.Click(ui.FromFileButton);

            ui.WaitFor(() => FsmParam.currentSplicerinformation.BLEVersion == "01.03" && !FsmUSBComm.isUpgradeMode, 60);
            Assert.Equal("01.10", FsmParam.currentSplicerinformation.manualVersion);
            Assert.Contains(FsmText.MESSAGE_UPDATE_SKIPPED_AND_RESTART, ui.messages);
            Assert.Contains(FsmText.MESSAGE_BLE_UPDATE_SUCCEED_AND_RESTART, ui.messages);
            Assert.All(splicer.Rom.Skip(0x20000).Take(4096), b => Assert.Equal(0xFF, b));
        }
    }
}
