/*
 * Drives the program's Wi-Fi screen through its controls and checks what the screen shows and what
 * gets written to the registry. Every test calls DeviceStandIn.Reset before building a
 * RunningProgram, so each starts from the same networks and registry values. Each test disposes
 * the program at the end of its using block. The helpers list the SSIDs in the list view, select a
 * row by SSID, read the two status labels and run the two-click connect sequence. Results that
 * come from connecting or searching are checked through RunningProgram.Until rather than by
 * reading a label once.
 */
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using ConnectionManager;
using Microsoft.Win32;
using Xunit;

namespace Tests
{
    public class WifiTests
    {
        /// <summary>
        /// Relative to Registry.LocalMachine. The key itself holds LastVisited and WifiEnabled, and
        /// each stored network is a subkey named by its SSID.
        /// </summary>
        const string ConnectionInfo = @"\SOFTWARE\Apps\Evsarix\ChartPlotter\ConnectionInfo";

        /// <summary>
        /// The SSID is read from the second column (SubItems[1]), so indexes in the returned list
        /// match row indexes in WiFiMain_Lv.
        /// </summary>
        internal static List<string> Networks(RunningProgram program)
        {
            List<string> ssids = new List<string>();
            foreach (ListViewItem item in program.Wifi.WiFiMain_Lv.Items)
            {
                ssids.Add(item.SubItems[1].Text);
            }
            return ssids;
        }

        static void Select(RunningProgram program, string ssid)
        {
            // If the SSID is not listed, IndexOf gives -1 and the Items indexer throws, so the
            // test fails at the selection.
            program.Wifi.WiFiMain_Lv.Items[Networks(program).IndexOf(ssid)].Selected = true;
            // Pumps the message queue so the selection handlers run before the caller reads labels
            // such as SignalLabel.
            Application.DoEvents();
        }

        static string Status(RunningProgram program)
        {
            return RunningProgram.Find(program.Wifi, "Status").Text;
        }

        static string StatusInfo(RunningProgram program)
        {
            return RunningProgram.Find(program.Wifi, "lblStatusInfo").Text;
        }

        /// <summary>
        /// The first CONNECT opens the configuration panel for the selected network, and the second
        /// submits it. The key index is set on that panel before the key text, and defaults to 1.
        /// </summary>
        static void Connect(RunningProgram program, string ssid, string key, int keyIndex = 1)
        {
            Select(program, ssid);
            RunningProgram.Click(program.Wifi.ButtonStrip, "CONNECT");
            program.Wifi.WiFiConfig_CbKeyIndex.SelectedValue = keyIndex;
            program.Wifi.WiFiConfig_TbKey.Text = key;
            RunningProgram.Click(program.Wifi.ButtonStrip, "CONNECT");
        }

        [Fact]
        public void SearchFindsANetworkAddedToTheAirAndSelectingItShowsItsSignal()
        {
            DeviceStandIn.Reset();
            using (RunningProgram program = new RunningProgram())
            {
                // Appends one comma-separated record to the file read as the air, and only the
                // SSID field is checked below. The record ends in a newline so that later appends
                // start a new record.
                File.AppendAllText("/StandIn/air", "newboat,-58,0,0,1,,10.100.6.20\n");
                // The first control in the button strip starts the search. The off-state test
                // expects this same control to be disabled.
                RunningProgram.Click(program.Wifi.ButtonStrip.Controls[0]);
                Assert.True(RunningProgram.Until(() => Networks(program).Contains("newboat")));
                // The list keeps a fixed order, so the new network is expected at row 2 and not
                // simply at the end.
                Assert.Equal(2, Networks(program).IndexOf("newboat"));

                Select(program, "newboat");
                Assert.Equal("Signal for:newboat", RunningProgram.Find(program.Wifi, "SignalLabel").Text);
                Assert.Equal("Very good", RunningProgram.Find(program.Wifi, "levelBar").Text);
            }
        }

        [Fact]
        public void TheConfigurationPanelShowsTheNetworkTogglesTheKeyAndCancelReturns()
        {
            DeviceStandIn.Reset();
            using (RunningProgram program = new RunningProgram())
            {
                Select(program, "yachtclub");
                RunningProgram.Click(program.Wifi.ButtonStrip, "CONNECT");
                Assert.Equal("yachtclub", program.Wifi.WiFiConfig_TbSSID.Text);
                // The panel copies the network's authentication and encryption into its combo
                // boxes; the casts compare the enum values as the ints held in SelectedValue.
                Assert.Equal((int)Wifi_AutenthicationModes.wifiama_WPA2PSK, program.Wifi.WiFiConfig_CbAuth.SelectedValue);
                Assert.Equal((int)Wifi_EncryptionType.wifiet_WPA_AES, program.Wifi.WiFiConfig_CbEncryption.SelectedValue);

                RunningProgram.Click(RunningProgram.Find(program.Wifi, "btnShowPwd"));
                // Each click toggles PasswordChar between '\0' (key shown) and '*' (key masked).
                Assert.Equal('\0', program.Wifi.WiFiConfig_TbKey.PasswordChar);
                RunningProgram.Click(RunningProgram.Find(program.Wifi, "btnShowPwd"));
                Assert.Equal('*', program.Wifi.WiFiConfig_TbKey.PasswordChar);

                RunningProgram.Click(program.Wifi.ButtonStrip, "CANCEL");
                Assert.True(RunningProgram.Find(program.Wifi, "WiFiMainPanel").Visible);
            }
        }

        [Fact]
        public void ConnectingWithTheRightKeyGivesTheNetworksAddressAndStoresTheCredentials()
        {
            DeviceStandIn.Reset();
            // the adapter's ControlFlags are not needed to store the credentials
            Registry.LocalMachine.OpenSubKey(@"\SOFTWARE\Microsoft\WZCSVC\Parameters\Interfaces\UFMP1", true).DeleteValue("ControlFlags");
            using (RunningProgram program = new RunningProgram())
            {
                Connect(program, "yachtclub", "seabreeze99");

                Assert.True(RunningProgram.Until(() => Status(program) == "Connected"));
                Assert.Contains("10.100.4.20", StatusInfo(program));
                // the key is stored encrypted, and read back
                Assert.DoesNotContain("seabreeze99", (string)Registry.LocalMachine.OpenSubKey(ConnectionInfo + @"\yachtclub").GetValue("Pwd"));
                Assert.Equal("seabreeze99", new PasswordManager().GetAuthInfo("yachtclub").pwd);
                Assert.Equal("yachtclub", Registry.LocalMachine.OpenSubKey(ConnectionInfo).GetValue("LastVisited"));

                // the same network and key, now ad hoc: the mode is stored too
                PasswordManager.AuthInfo stored = new PasswordManager().GetAuthInfo("yachtclub");
                // Rewriting the entry with the ad hoc flag set to true checks that GetAuthInfo
                // reads the mode back along with the key.
                new PasswordManager().UpdateInfo("yachtclub", true, stored.authentication, stored.encryption, "seabreeze99");
                Assert.True(new PasswordManager().GetAuthInfo("yachtclub").adhoc);
            }
        }

        [Fact]
        public void AWrongKeyFailsAndTheProgramStaysUsable()
        {
            DeviceStandIn.Reset();
            using (RunningProgram program = new RunningProgram())
            {
                Connect(program, "marina-wep", "wrong");

                Assert.True(RunningProgram.Until(() => Status(program) == "Disconnected"));
                Assert.Contains("FAILED_AUTH_NO_RETRY", StatusInfo(program));
                // A failed attempt leaves no subkey for the network, so credentials are written
                // only after a connection succeeds.
                Assert.Null(Registry.LocalMachine.OpenSubKey(ConnectionInfo + @"\marina-wep"));

                // WEP key index 4
                Connect(program, "marina-wep", "12345", 4);
                Assert.True(RunningProgram.Until(() => Status(program) == "Connected"));
                Assert.Equal("4/12345", new PasswordManager().GetAuthInfo("marina-wep").pwd);
            }
        }

        [Fact]
        public void AnEnterpriseNetworkIsNotSupported()
        {
            DeviceStandIn.Reset();
            using (RunningProgram program = new RunningProgram())
            {
                // Clearing first means the exact-array assertion below requires exactly one
                // message, raised by this CONNECT.
                program.Messages.Clear();
                Select(program, "office-corp");
                RunningProgram.Click(program.Wifi.ButtonStrip, "CONNECT");

                Assert.Equal(new[] { StringManager.Translate("cme_WifiAuthNotSupported") }, program.Messages);
                // No configuration panel is shown, and the main panel stays on screen.
                Assert.True(RunningProgram.Find(program.Wifi, "WiFiMainPanel").Visible);
            }
        }

        [Fact]
        public void TheDevicesAdHocNetworkConnectsDirectlyWithALinkLocalAddress()
        {
            DeviceStandIn.Reset();
            using (RunningProgram program = new RunningProgram())
            {
                Select(program, "ixrorix-0004-a3f2-19c7");
                RunningProgram.Click(program.Wifi.ButtonStrip, "CONNECT");

                // The adapter ends up with an address in the link-local range, and the second
                // assertion shows no key was asked for.
                Assert.True(RunningProgram.Until(() => StatusInfo(program).Contains("169.254.")));
                Assert.False(RunningProgram.Find(program.Wifi, "WiFiConfigPanel").Visible);
            }
        }

        [Fact]
        public void WifiOffEmptiesTheListAndOnRefillsItBothStored()
        {
            DeviceStandIn.Reset();
            using (RunningProgram program = new RunningProgram())
            {
                RunningProgram.Click(program.Wifi.ButtonStrip, "Wi-Fi® OFF");
                Assert.Empty(Networks(program));
                // The search button is disabled while Wi-Fi is off.
                Assert.False(program.Wifi.ButtonStrip.Controls[0].Enabled);
                // The state is stored as the string "0" or "1", not as a DWord.
                Assert.Equal("0", Registry.LocalMachine.OpenSubKey(ConnectionInfo).GetValue("WifiEnabled"));

                RunningProgram.Click(program.Wifi.ButtonStrip, "Wi-Fi® ON");
                // All five networks must come back after the list was emptied, not just some of
                // them.
                Assert.True(RunningProgram.Until(() => Networks(program).Count == 5));
                Assert.Equal("1", Registry.LocalMachine.OpenSubKey(ConnectionInfo).GetValue("WifiEnabled"));
            }
        }

        [Fact]
        public void AtStartTheLastVisitedKnownNetworkIsReconnected()
        {
            DeviceStandIn.Reset();
            // Credentials and LastVisited are written before the program is constructed, because
            // reconnecting happens while the program starts.
            RegistryKey known = Registry.LocalMachine.CreateSubKey(ConnectionInfo + @"\yachtclub");
            known.SetValue("Pwd", "seabreeze99");
            known.SetValue("Auth", 7, RegistryValueKind.DWord);
            known.SetValue("Encryption", 2, RegistryValueKind.DWord);
            known.SetValue("InfrsMode", 1, RegistryValueKind.DWord);
            known.Close();
            RegistryKey info = Registry.LocalMachine.CreateSubKey(ConnectionInfo);
            info.SetValue("LastVisited", "yachtclub");
            info.Close();

            using (RunningProgram program = new RunningProgram())
            {
                Assert.True(RunningProgram.Until(() => Status(program) == "Connected"));
                Assert.Contains("10.100.4.20", StatusInfo(program));
            }
        }

        [Fact]
        public void TurningTheRotorKnobMovesTheSelectedRow()
        {
            DeviceStandIn.Reset();
            using (RunningProgram program = new RunningProgram())
            {
                Select(program, "harbour");
                // OnActivated is protected, so reflection raises the form's activation directly
                // before any wheel message is filtered.
                typeof(Form).GetMethod("OnActivated", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                    .Invoke(program.Form, new object[] { System.EventArgs.Empty });

                // 0x020A is WM_MOUSEWHEEL, whose wheel delta sits in the high word of WParam.
                // Shifting -120 left by 16 gives one notch toward the user.
                Message wheel = Message.Create(program.Wifi.WiFiMain_Lv.Handle, 0x020A, (System.IntPtr)(-120 << 16), System.IntPtr.Zero);
                // Application.FilterMessage returns true only when an installed message filter
                // handled the message, so this asserts the program itself consumed the wheel
                // notch.
                Assert.True(Application.FilterMessage(ref wheel));
                Assert.Equal(2, program.Wifi.WiFiMain_Lv.SelectedIndices[0]);

                // One notch away from the user. Sent twice, it moves the selection from row 2 to
                // row 0, one row per notch.
                wheel.WParam = (System.IntPtr)(120 << 16);
                Application.FilterMessage(ref wheel);
                Application.FilterMessage(ref wheel);
                Assert.Equal(0, program.Wifi.WiFiMain_Lv.SelectedIndices[0]);
            }
        }
    }
}
