/*
 * Declares the entry points of a native Wi-Fi wrapper library. The calls fall into four groups:
 * setup and teardown, an event-reading session, index-based queries of the networks the library
 * reports, and connection and service control.
 */
using System.Runtime.InteropServices;

namespace ConnectionManager
{
    /// <summary>
    /// The device's Wi-Fi (Wireless Zero Config) wrapper.
    /// String arguments are buffers that the wrapper fills.
    /// </summary>
    class WZC
    {
        private const string WrapperDll = "WZCWrapper.dll";

        /// <summary>
        /// CharSet.Unicode passes string arguments as wide-character strings. By default, bool
        /// results and parameters are marshalled as 4-byte Win32 BOOL values.
        /// </summary>
        [DllImport(WrapperDll, CharSet = CharSet.Unicode)]
        internal static extern bool InitZeroConfig();

        [DllImport(WrapperDll, CharSet = CharSet.Unicode)]
        internal static extern void FinalizeZeroConfig();

        /// <summary>
        /// The size travels with the ssid buffer, so the library is told how much it may fill.
        /// </summary>
        [DllImport(WrapperDll, CharSet = CharSet.Unicode)]
        internal static extern bool GetPreferredNetworkSSID(int size, string ssid);

        [DllImport(WrapperDll, CharSet = CharSet.Unicode)]
        internal static extern int BeginReadEvents();

        [DllImport(WrapperDll, CharSet = CharSet.Unicode)]
        internal static extern int GetEvent(string status, string ssid);

        [DllImport(WrapperDll, CharSet = CharSet.Unicode)]
        internal static extern void EndReadEvents();

        /// <summary>
        /// The per-network getters all take the same index; GetNetworkSSID reports success as a
        /// bool while the others return ints.
        /// </summary>
        [DllImport(WrapperDll, CharSet = CharSet.Unicode)]
        internal static extern bool GetNetworkSSID(int idx, string ssid);

        [DllImport(WrapperDll, CharSet = CharSet.Unicode)]
        internal static extern int GetNetworkRSSI(int idx);

        [DllImport(WrapperDll, CharSet = CharSet.Unicode)]
        internal static extern int GetNetworkAuthentication(int idx);

        [DllImport(WrapperDll, CharSet = CharSet.Unicode)]
        internal static extern int GetNetworkEncryption(int idx);

        [DllImport(WrapperDll, CharSet = CharSet.Unicode)]
        internal static extern int GetNetworkInfrastructureMode(int idx);

        [DllImport(WrapperDll, CharSet = CharSet.Unicode)]
        internal static extern void DisconnectAll();

        [DllImport(WrapperDll, CharSet = CharSet.Unicode)]
        internal static extern void DoEnableDisableWzcSvc(bool enable);

        [DllImport(WrapperDll, CharSet = CharSet.Unicode)]
        internal static extern bool IsEnabled();

        [DllImport(WrapperDll, CharSet = CharSet.Unicode)]
        internal static extern void DoConnect(string ssid, bool adhoc, int authentication, int encryption, string key);

        [DllImport(WrapperDll, CharSet = CharSet.Unicode)]
        internal static extern int RefreshNetworks();
    }
}
