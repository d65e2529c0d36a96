/*
 * Drives ConnectionManager's tabs through RunningProgram as a user would: clicking buttons, radio
 * buttons and check boxes, typing into text boxes and letting message boxes be answered with OK.
 * Each test resets the device first. It then checks the registry values a tab writes, the messages
 * shown on bad input, and the windows and controls the tab opens, enables or hides.
 */
using System.Reflection;
using System.Windows.Forms;
using ConnectionManager;
using Microsoft.Win32;
using Xunit;

namespace Tests
{
    public class TabsTests
    {
        const string Tcpip = @"\comm\FEC1\Parms\Tcpip";

        /// <summary>
        /// Finds the control by name below parent, sets its text when text is given, and returns
        /// the text it then holds. One call thus serves both to read a field and to type into it.
        /// </summary>
        static string Text(Control parent, string name, string text = null)
        {
            Control ctrl = RunningProgram.Find(parent, name);
            if (text != null)
            {
                ctrl.Text = text;
            }
            return ctrl.Text;
        }

        [Fact]
        public void EthernetPresetsCustomValidationApplyAndCancel()
        {
            DeviceStandIn.Reset();
            using (RunningProgram program = new RunningProgram())
            {
                Control ethernet = RunningProgram.Find(program.Form, "servicesCtrl");
                Control strip = RunningProgram.Find(ethernet, "buttonStrip");
                RunningProgram.Click(RunningProgram.Find(ethernet, "radioBtnSlave"));
                Assert.Equal("10.100.1.2", Text(ethernet, "textLocal"));
                Assert.Equal("10.100.1.1", Text(ethernet, "textRemote"));
                Assert.False(RunningProgram.Find(ethernet, "textLocal").Enabled);
                RunningProgram.Click(RunningProgram.Find(ethernet, "radioBtnMaster"));
                Assert.Equal("10.100.1.1", Text(ethernet, "textLocal"));

                // Custom unlocks the fields. Messages is cleared so that each case below reads
                // only the message its own APPLY raised.
                RunningProgram.Click(RunningProgram.Find(ethernet, "ckbxCustom"));
                Assert.True(RunningProgram.Find(ethernet, "textLocal").Enabled);
                program.Messages.Clear();
                foreach (string[] wrong in new[] { new[] { "textLocal", "10.100.1", "cme_InvalidIP" }, new[] { "textMask", "255.255.0", "cme_InvalidMask" },
                                                   new[] { "textGw", "10.100.1.", "cme_InvalidGW" }, new[] { "textDNS", "dns", "cme_InvalidDNS" },
                                                   new[] { "textRemote", "10.100", "cme_InvalidCSIP" } })
                {
                    // Each case saves the field's good text, types the bad one, applies and
                    // expects that field's own error. It then restores the good text so the next
                    // case has exactly one bad field.
                    string good = Text(ethernet, wrong[0]);
                    Text(ethernet, wrong[0], wrong[1]);
                    RunningProgram.Click(strip, "APPLY");
                    Assert.Equal(StringManager.Translate(wrong[2]), program.Messages[program.Messages.Count - 1]);
                    Text(ethernet, wrong[0], good);
                }
                // None of the failed applies may reach the registry, so the address stays at the
                // master preset.
                Assert.Equal("10.100.1.1", Registry.LocalMachine.OpenSubKey(Tcpip).GetValue("IpAddress"));

                // a port past 65535
                Configuration.ChartSharingConfig chartSharing = ((ServicesCtrl)ethernet).GetChartSharingConfig();
                chartSharing.m_port = "65536";
                // The port, one past 65535, is checked directly through the tab's private
                // controller. The controller must reject it and show the port error.
                ServicesController controller = (ServicesController)typeof(ServicesCtrl).GetField("m_servicesController", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(ethernet);
                Assert.False(controller.Validate(chartSharing));
                Assert.Equal(StringManager.Translate("cme_InvalidPort"), program.Messages[program.Messages.Count - 1]);

                // Valid values, once applied, are written to the TCP/IP key.
                Text(ethernet, "textLocal", "10.100.1.7");
                Text(ethernet, "textMask", "255.255.0.0");
                RunningProgram.Click(strip, "APPLY");
                Assert.Equal("10.100.1.7", Registry.LocalMachine.OpenSubKey(Tcpip).GetValue("IpAddress"));
                Assert.Equal("255.255.0.0", Registry.LocalMachine.OpenSubKey(Tcpip).GetValue("SubnetMask"));

                // Local is edited but not applied, and the stored DNS list is emptied. CANCEL must
                // reload the tab from the registry, so local returns to the applied 10.100.1.7.
                Text(ethernet, "textLocal", "10.100.1.9");
                // an unset DNS, stored as a list with no entry, reads as the default
                Registry.LocalMachine.OpenSubKey(Tcpip, true).SetValue("DNS", new string[0], RegistryValueKind.MultiString);
                RunningProgram.Click(strip, "CANCEL");
                Assert.Equal("10.100.1.7", Text(ethernet, "textLocal"));
                Assert.Equal(Configuration.Default.DNS, Text(ethernet, "textDNS"));
            }
        }

        [Fact]
        public void AMessageBoxDisablesTheTabsUntilOk()
        {
            DeviceStandIn.Reset();
            using (RunningProgram program = new RunningProgram())
            {
                Control ethernet = RunningProgram.Find(program.Form, "servicesCtrl");
                // The flag starts true so the assertion fails if no message box ever appears.
                // While the box is up, it records whether the Ethernet tab is still enabled or the
                // Wi-Fi list still visible.
                bool enabledWhileShown = true;
                program.WhileMessageShown = delegate { enabledWhileShown = ethernet.Enabled || program.Wifi.WiFiMain_Lv.Visible; };
                RunningProgram.Click(RunningProgram.Find(ethernet, "ckbxCustom"));
                // A three-part address makes APPLY show the invalid-address box. After OK, the tab
                // must be enabled and the list visible again.
                Text(ethernet, "textLocal", "10.100.1");
                RunningProgram.Click(RunningProgram.Find(ethernet, "buttonStrip"), "APPLY");

                Assert.False(enabledWhileShown);
                Assert.True(ethernet.Enabled);
                Assert.True(program.Wifi.WiFiMain_Lv.Visible);
            }
        }

        [Fact]
        public void ServicesStoreVectorChartSharingAndTheP2NLink()
        {
            DeviceStandIn.Reset();
            using (RunningProgram program = new RunningProgram())
            {
                Control services = RunningProgram.Find(program.Form, "dataSharingCtrl");
                // The ChartSharing key is opened once and read after each click. Vector must
                // follow the check box, as 1 or 0.
                CheckBox vector = (CheckBox)RunningProgram.Find(services, "ckBxChartSharingVector");
                RegistryKey chartSharing = Registry.LocalMachine.OpenSubKey(@"\SOFTWARE\Apps\Evsarix\ChartPlotter\ChartSharing");
                Assert.False(vector.Checked);

                RunningProgram.Click(vector);
                Assert.Equal(1, chartSharing.GetValue("Vector"));
                // Checking Vector also opens the vector chart sharing window. Its first row must
                // carry the translated VCS_LINE text in its second column.
                VectorChartSharingCtrl window = RunningProgram.Window<VectorChartSharingCtrl>();
                Assert.True(window.Visible);
                Assert.Equal(StringManager.Translate("VCS_LINE"), window.ListMain_Lv.Items[0].SubItems[1].Text);
                RunningProgram.Click(RunningProgram.Find(window, "btnClose"));
                Assert.False(window.Visible);
                RunningProgram.Click(vector);
                Assert.Equal(0, chartSharing.GetValue("Vector"));

                // The P2N link radio buttons write CommunicationChannel: 0 for Ethernet, 1 for
                // Wi-Fi.
                RunningProgram.Click(RunningProgram.Find(services, "rbP2NEthernet"));
                Assert.Equal(0, Registry.LocalMachine.OpenSubKey(@"\SOFTWARE\Apps\Evsarix\ChartPlotter\P2NLink").GetValue("CommunicationChannel"));
                RunningProgram.Click(RunningProgram.Find(services, "rbP2NWiFi"));
                Assert.Equal(1, Registry.LocalMachine.OpenSubKey(@"\SOFTWARE\Apps\Evsarix\ChartPlotter\P2NLink").GetValue("CommunicationChannel"));
            }
        }

        [Fact]
        public void BluetoothOnOffAndTheManagerWithTheSoftKeyboard()
        {
            DeviceStandIn.Reset();
            using (RunningProgram program = new RunningProgram())
            {
                Control bluetooth = RunningProgram.Find(program.Form, "bluetoothCtrl");
                Control strip = RunningProgram.Find(bluetooth, "buttonStrip");
                ExtNETCF.SoftwareInputPanel keyboard = ((BluetoothCtrl)bluetooth).Keyboard;
                // The first strip button stays disabled while Bluetooth is off.
                Assert.False(strip.Controls[0].Enabled);

                RunningProgram.Click(strip, "BT ON");
                Assert.True(strip.Controls[0].Enabled);
                // MANAGER must bring up the soft keyboard, which must hide again on its own within
                // 15 seconds, longer than Until's default.
                RunningProgram.Click(strip, "MANAGER");
                Assert.True(keyboard.Visible);
                Assert.True(RunningProgram.Until(() => !keyboard.Visible, 15000));

                // After BT OFF, the first button is disabled again and the fifth button's caption
                // is back to BT ON.
                RunningProgram.Click(strip, "BT OFF");
                Assert.False(strip.Controls[0].Enabled);
                Assert.Equal("BT ON", strip.Controls[4].Text);
            }
        }

        [Fact]
        public void InfoShowsTheAboutBoxAndTheCloseButtonEndsTheProgram()
        {
            DeviceStandIn.Reset();
            using (RunningProgram program = new RunningProgram())
            {
                // The info button opens the About window with the program name and version. Its
                // close button only hides that window, while the main window's close button hides
                // the program's form.
                RunningProgram.Click(RunningProgram.Find(program.Form, "btnInfo"));
                About about = RunningProgram.Window<About>();
                Assert.True(about.Visible);
                Assert.Equal("ConnectionManager", RunningProgram.Find(about, "lblApplName").Text);
                Assert.Equal("Version 1.0.0.0", RunningProgram.Find(about, "lblVersion").Text);
                RunningProgram.Click(RunningProgram.Find(about, "btnClose"));
                Assert.False(about.Visible);

                RunningProgram.Click(RunningProgram.Find(program.Form, "btnClose"));
                Assert.False(program.Form.Visible);
            }
        }
    }
}
