using System.Linq;
using DATACONNECTION;
using Xunit;

namespace DataConnection.Tests
{
    public class UsbLinkTests
    {
        [Fact]
        public void ConnectingReportsTheSplicerAndUnpluggingDetaches()
        {
            using (SplicerLink link = new SplicerLink("70S"))
            {
                link.WaitForEvents(2);
                Assert.Equal(new[] { "First True", "Normal True True" }, link.Events);
                Assert.Equal("70S", FsmParam.modelName);
                Assert.Equal("01.40", FsmParam.firmVersion);
                Assert.Equal("01.40", VersionManager.currentFirmwareVersion);
                Assert.Equal("10001", FsmParam.serialNum);
                Assert.Equal("JAPAN", FsmParam.locale);
                Assert.True(FsmParam.isAsic);
                Assert.True(FsmParam.isNewBord);
                Assert.True(FsmUSBComm.isReady);

                link.Splicer.Stop();
                link.WaitForEvents(3);
                Assert.Equal("Normal False False", link.Events[2]);
                Assert.False(FsmUSBComm.isAttached);
            }
        }

        [Fact]
        public void UnknownModelAttachesWithoutModel()
        {
            using (SplicerLink link = new SplicerLink("62S"))
            {
                link.WaitForEvents(2);
                Assert.Equal(new[] { "First True", "Normal True False" }, link.Events);
                Assert.Equal("62S", FsmParam.modelName);
            }
        }

        [Fact]
        public void SplicerComingBackInUpgradeModeIsReported()
        {
            using (SplicerLink link = new SplicerLink("70S"))
            {
                link.WaitForEvents(2);
                link.Splicer.Replug(true);
                link.WaitForEvents(4);
                Assert.Equal(new[] { "Normal False False", "Pcug True" }, link.Events.Skip(2));
                Assert.True(FsmUSBComm.isUpgradeMode);

                link.Splicer.Stop();
                link.WaitForEvents(5);
                Assert.Equal("Pcug False", link.Events[4]);
            }
        }

        [Fact]
        public void OlderDefinitionIsRefreshedFromTheSplicer()
        {
            using (SplicerLink link = new SplicerLink("70S"))
            {
                link.WaitForEvents(2);
                // the shipped definition.xml is of 01.00, the splicer runs 01.40
                Assert.True(FsmParam.CheckNewDefinition(VersionManager.currentFirmwareVersion));
                Assert.True(FsmParam.UpdateInitialValuesFromSplicer());

                FsmParam.DefineAllParametersFromFile();
                Assert.False(FsmParam.CheckNewDefinition(VersionManager.currentFirmwareVersion));
                ParameterCollection splice = FsmParam.GetParameterTable("70S", "SPL");
                Assert.Equal("1500", splice[2].definition.GetInitial("MM50"));
                Assert.Equal("-10", splice[1].definition.GetInitial("MM50"));
                Assert.Equal("OFF", splice[4].definition.GetInitial("NZ"));
                Assert.Equal("2000", splice[2].definition.GetInitial("SM"));
                Assert.Equal("20", FsmParam.GetParameterTable("70S", "HEAT")[1].definition.GetInitial("40mm"));
            }
        }
    }
}
