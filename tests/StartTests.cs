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
            using (ModalBoxes boxes = new ModalBoxes())
            {
                using (MainForm form = new MainForm())
                {
                    Assert.Equal(new[] { StringManager.Translate("cmw_RestartOnFirstConfiguration") }, boxes.Texts);
                    Assert.Equal("10.100.1.1", Registry.LocalMachine.OpenSubKey(@"\comm\FEC1\Parms\Tcpip").GetValue("IpAddress"));
                    Assert.Equal("10.100.1.2", Registry.LocalMachine.OpenSubKey(@"\SOFTWARE\Apps\Evsarix\ChartPlotter\ChartSharing").GetValue("IP"));
                    Assert.NotNull(Registry.LocalMachine.OpenSubKey(@"\SOFTWARE\Apps\Evsarix\ChartPlotter\P2NLink").GetValue("CommunicationChannel"));
                    Assert.Equal(@"\Storage Card", Registry.LocalMachine.OpenSubKey(@"\Services\SMBServer\Shares\SharedCharts").GetValue("Path"));
                    Assert.Equal("ixr0004a3f219c7", Registry.LocalMachine.OpenSubKey(@"\Ident").GetValue("Name"));

                    // the networks in the air, the device's own ad hoc network first
                    ExtNETCF.ExtList list = ModalBoxes.Find<WifiCtrl>(form).WiFiMain_Lv;
                    List<string> ssids = new List<string>();
                    foreach (ListViewItem item in list.Items)
                    {
                        ssids.Add(item.SubItems[1].Text);
                    }
                    Assert.Equal(new[] { "ixrorix-0004-a3f2-19c7", "harbour", "yachtclub", "office-corp", "marina-wep" }, ssids);
                }
                using (MainForm again = new MainForm())
                {
                    Assert.Single(boxes.Texts);
                }
            }
        }
    }
}
