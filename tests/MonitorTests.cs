/*
 * Writes the registry as ConnectionManager leaves it on a reset device, then checks whether
 * ConnectionMonitor reconnects to the device's ad hoc network. One case runs the silent monitor
 * form in-process and polls the preferred network. The other cases start ConnectionMonitor.exe and
 * search what it writes on stderr.
 */
using System.Reflection;
using System.Windows.Forms;
using ConnectionManager;
using ConnectionMonitor;
using Microsoft.Win32;
using Xunit;

namespace Tests
{
    public class MonitorTests
    {
        const string AdHoc = "ixrorix-0004-a3f2-19c7";

        /// <summary>The registry as ConnectionManager leaves it: Wi-Fi on or off, the last network visited.</summary>
        static void LeftByConnectionManager(string wifiEnabled, string lastVisited)
        {
            // Reset runs first so that the keys below are the only ConnectionInfo state. The ad
            // hoc network gets its own subkey with an empty password and zero DWORDs.
            DeviceStandIn.Reset();
            RegistryKey info = Registry.LocalMachine.CreateSubKey(@"\SOFTWARE\Apps\Evsarix\ChartPlotter\ConnectionInfo");
            info.SetValue("WifiEnabled", wifiEnabled);
            info.SetValue("LastVisited", lastVisited);
            info.Close();
            RegistryKey network = Registry.LocalMachine.CreateSubKey(@"\SOFTWARE\Apps\Evsarix\ChartPlotter\ConnectionInfo\" + AdHoc);
            network.SetValue("Pwd", "");
            network.SetValue("Auth", 0, RegistryValueKind.DWord);
            network.SetValue("Encryption", 0, RegistryValueKind.DWord);
            network.SetValue("InfrsMode", 0, RegistryValueKind.DWord);
            network.Close();
        }

        [Fact]
        public void WithWifiOnAndTheAdHocNetworkLastVisitedItReconnectsSilently()
        {
            LeftByConnectionManager("1", AdHoc);
            Form monitor = new SilentCM();
            monitor.Visible = false;
            // A 40-character buffer is passed to GetPreferredNetworkSSID. Success means the buffer
            // starts with the ad hoc name followed by a NUL.
            string ssid = new string(' ', 40);
            Assert.True(RunningProgram.Until(() => WZC.GetPreferredNetworkSSID(40, ssid) && ssid.StartsWith(AdHoc + "\0")));
            Assert.False(monitor.IsDisposed);
            // The form stays open, so the timers of its core's models are stopped by hand before
            // it is disposed. This keeps them from firing during later tests.
            RunningProgram.End(typeof(SilentCM).GetField("m_core", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(monitor));
            monitor.Dispose();
        }

        [Fact]
        public void WithWifiOffOrAnotherNetworkLastVisitedItExitsWithoutConnecting()
        {
            // Two settings must not reconnect: Wi-Fi off with the ad hoc network last, and Wi-Fi
            // on with another network last. In each, the program must end within 10 seconds
            // without logging either call.
            foreach (string[] left in new[] { new[] { "0", AdHoc }, new[] { "1", "yachtclub" } })
            {
                LeftByConnectionManager(left[0], left[1]);
                string log;
                Assert.True(DeviceStandIn.Start("ConnectionMonitor.exe", 10000, out log));
                Assert.DoesNotContain("DoConnect", log);
                Assert.DoesNotContain("RefreshNetworks", log);
            }
        }
    }
}
