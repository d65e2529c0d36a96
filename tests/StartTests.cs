/*
 * Starts ConnectionManager twice on one reset device and checks that the first start writes the
 * master configuration and asks for a restart only once.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using ConnectionManager;
using Microsoft.Win32;
using Xunit;

namespace Tests
{
    public class StartTests
    {
        [Fact]
        public void FirstStartWritesTheMasterConfigurationAndAsksForARestartOnce()
        {
            DeviceStandIn.Reset();
            using (RunningProgram program = new RunningProgram())
            {
                // Exactly one message is expected, the restart request. The registry then holds
                // the master addresses, the P2N channel, the chart share path and the device name.
                Assert.Equal(new[] { StringManager.Translate("cmw_RestartOnFirstConfiguration") }, program.Messages);
                Assert.Equal("10.100.1.1", Registry.LocalMachine.OpenSubKey(@"\comm\FEC1\Parms\Tcpip").GetValue("IpAddress"));
                Assert.Equal("10.100.1.2", Registry.LocalMachine.OpenSubKey(@"\SOFTWARE\Apps\Evsarix\ChartPlotter\ChartSharing").GetValue("IP"));
                Assert.NotNull(Registry.LocalMachine.OpenSubKey(@"\SOFTWARE\Apps\Evsarix\ChartPlotter\P2NLink").GetValue("CommunicationChannel"));
                Assert.Equal(@"\Storage Card", Registry.LocalMachine.OpenSubKey(@"\Services\SMBServer\Shares\SharedCharts").GetValue("Path"));
                Assert.Equal("ixr0004a3f219c7", Registry.LocalMachine.OpenSubKey(@"\Ident").GetValue("Name"));

                // the networks in the air, the device's own ad hoc network first, then the strongest
                Assert.Equal(new[] { "ixrorix-0004-a3f2-19c7", "harbour", "yachtclub", "office-corp", "marina-wep" }, WifiTests.Networks(program));
            }
            // There is no Reset in between, so the second start finds the stored configuration and
            // must show no message at all.
            using (RunningProgram again = new RunningProgram())
            {
                Assert.Empty(again.Messages);
            }
        }
    }
}
