/*
 * Groups the application's fixed defaults with the network, chart sharing, data sharing, SMB and
 * share settings for one device role. Each settings class starts from the Default values and
 * compares by field values through its == operator, and three of them copy themselves through
 * Clone. The constructor then overrides those defaults for the Master, Slave or IP detection role.
 * ConfigurationManager keeps one instance per role and matches live settings against them.
 * GetHostName builds the SMB host name from the model name and the platform device id.
 */
#region Using Directives

using System;
using System.Runtime.InteropServices;

#endregion

namespace ConnectionManager {
    /// <summary>
    /// This class wraps and encapsulates all in-app defined configurations.
    /// </summary>
    internal class Configuration {
        #region Constants

        /// <summary>
        /// Values shared across the connection manager: adapter names, registry locations,
        /// captions, addresses, sizes and timer periods.
        /// </summary>
        internal class Default {
            internal class NICs {
                internal const string AdapterNameLAN  = "FEC1";
                internal const string AdapterNameCOM  = "COM1:";
                internal const string AdapterNameBT   = "BTPAN1";
                internal const string AdapterNameUFMP = "UFMP1";
            }

            /// <summary>
            /// These registry paths carry no hive, and the leading backslash is part of each path;
            /// ServicesManager opens the chart sharing and radar paths under Registry.LocalMachine.
            /// </summary>
            internal class RegKeys {
                internal const string ChartSharing = "\\SOFTWARE\\Apps\\Evsarix\\ChartPlotter\\ChartSharing";
                internal const string ConnectionInfo = "\\SOFTWARE\\Apps\\Evsarix\\ChartPlotter\\ConnectionInfo";
                internal const string P2N = "\\SOFTWARE\\Apps\\Evsarix\\ChartPlotter\\P2NLink";
                internal const string Radar = "\\SOFTWARE\\Apps\\Evsarix\\ChartPlotter\\Radar";
                internal const string WzcConfig = "\\SOFTWARE\\Microsoft\\WZCSVC\\Parameters\\Interfaces";
            }

            /// <summary>
            /// Names of the individual values that are read and written under the keys above.
            /// </summary>
            internal class RegValues {
                internal const string LastVisited = "LastVisited";
                internal const string WifiEnabled = "WifiEnabled";
                internal const string Pwd = "Pwd";
                internal const string Auth = "Auth";
                internal const string Encrypt = "Encryption";
                internal const string InfrastructureMode = "InfrsMode";
                internal const string WZCControlFlags = "ControlFlags";
            }

            /// <summary>
            /// Captions are static fields, not constants, so they can be reassigned at run time.
            /// </summary>
            internal class ButtonCaptions {
                internal static string On = "Wi-Fi® ON";
                internal static string Off = "Wi-Fi® OFF";
                internal static string Search = "SEARCH";
                internal static string Searching = "SEARCHING";
                internal static string Connect = "CONNECT";
                internal static string Cancel = "CANCEL";
                internal static string Apply = "APPLY";
                internal static string BtManager = "MANAGER";
                internal static string BtOn = "BT ON";
                internal static string BtOff = "BT OFF";
            }

            /// <summary>
            /// All addresses sit on one subnet under NetMask. The Master and Slave roles in the
            /// constructor swap MasterIP and SlaveIP between their own address and the server
            /// address, and the IP detection role takes DetectionIP as its own address.
            /// </summary>
            internal const string DetectionIP = "10.100.1.250";
            internal const string MasterIP = "10.100.1.1";
            internal const string SlaveIP = "10.100.1.2";

            internal const string NetMask = "255.255.255.0";
            internal const string Gateway = "10.100.1.253";
            internal const string DNS = "";   //just a shutup, NOT ANY default value you know

            internal const string Port = "5000";
            /// <summary>
            /// ChartShareName is both ShareConfig's default share name and ChartSharingConfig's
            /// default shared directory.
            /// </summary>
            internal const string ChartShareName = "SharedCharts";
            internal const string ChartSharePath = @"\Storage Card";

            /// <summary>
            /// GetHostName keeps at most 3 characters of the model name and always produces a host
            /// name of exactly 15 characters.
            /// </summary>
            internal const int SizePrefixModelName = 3;
            internal const int SizeSMBHostName = 15;

            /// <summary>
            /// Periods are in milliseconds; WifiStartup uses AutoReconnectTimer as the interval of
            /// its disable timeout.
            /// </summary>
            internal const int SearchTimer = 30 * 1000;               // 30 sec
            internal const int AutoReconnectTimer = 4 * 1000;         // 4 sec
            internal const int ConnectionMonitorTimer = 15 * 1000;    // 15 sec
        }
        #endregion

        #region Members

        /// <summary>
        /// Each Configuration owns its own settings objects, so one role's constructor never
        /// changes another role's instance.
        /// </summary>
        internal NetworkConfig      m_net           = new NetworkConfig();
        internal ChartSharingConfig m_chartSharing  = new ChartSharingConfig();
        internal DataSharingConfig  m_dataSharing   = new DataSharingConfig();
        internal SMBConfig          m_SMB           = new SMBConfig();
        internal ShareConfig        m_share         = new ShareConfig();

        #endregion

        /// <summary>
        /// Builds the SMB host name from the model name prefix followed by the device id.
        /// </summary>
        /// <returns>Host name of fixed length.</returns>
        internal static string GetHostName() {
            // GetModelName caches its result and returns an empty string when the first line of
            // platform.cfg has four or fewer comma-separated parts; the padding below then fills
            // the missing prefix.
            string hostName = DeviceManager.GetModelName();
            if( hostName.Length > Default.SizePrefixModelName ) {
                hostName = hostName.Substring( 0, Default.SizePrefixModelName );
            }

            // The struct size from Marshal.SizeOf is passed so the native call knows the buffer
            // length; GetDeviceID then cuts the 17-byte id at its first NUL.
            DeviceManager.PLATFORMINFO info = new DeviceManager.PLATFORMINFO();
            int infoSize = Marshal.SizeOf( info );
            DeviceManager.GetPlatformInfo( out info, infoSize );
            string deviceId = info.GetDeviceID();
            deviceId = deviceId.Replace( "-", "" );

            // For example, model "ABCDEF" gives prefix "ABC" and id "12-34-56" becomes "123456".
            // The sum is 9, below 15, so 6 underscores go between them: "ABC______123456".
            if( hostName.Length + deviceId.Length == Default.SizeSMBHostName ) {
                hostName += deviceId;
            }
            else if( hostName.Length + deviceId.Length < Default.SizeSMBHostName ) {
                hostName = hostName + new string( '_', Default.SizeSMBHostName - ( hostName.Length + deviceId.Length ) ) + deviceId;
            }
            else {
                // When the id is too long, only its last characters are kept. With prefix "ABC"
                // and a 14-character id, remaining is 12, so the first 2 id characters are dropped
                // and the result is still 15 long.
                int remaining = Default.SizeSMBHostName - hostName.Length;
                hostName += deviceId.Substring( deviceId.Length - remaining, remaining );
            }
            return hostName;
        }

        /// <summary>
        /// Every new instance computes the host name again through GetHostName. Equality compares
        /// only that name, and both operands must be non-null because their fields are read
        /// directly.
        /// </summary>
        internal class SMBConfig {
            internal string m_hostName = GetHostName();
            public static bool operator == ( SMBConfig a, SMBConfig b ) {
                return a.m_hostName == b.m_hostName;
            }

            public static bool operator != ( SMBConfig a, SMBConfig b ) {
                return !( a == b );
            }
        }

        /// <summary>
        /// Equality compares path and share name; both operands must be non-null.
        /// </summary>
        internal class ShareConfig {
            public static bool operator ==( ShareConfig a, ShareConfig b ) {
                return ( a.m_path == b.m_path && a.m_shareName == b.m_shareName ) ;
            }

            public static bool operator !=( ShareConfig a, ShareConfig b ) {
                return !( a == b );
            }
            internal string m_path = Default.ChartSharePath;
            internal string m_shareName = Default.ChartShareName;
        }

        /// <summary>
        /// Holds Radar/Chart Sharing configuration parameters.
        /// </summary>
        internal class ChartSharingConfig {
            /// <summary>
            /// Equality ignores m_sharedDir, so configurations that differ only in shared directory
            /// count as equal. ConfigurationManager relies on this operator to classify a
            /// configuration as Master, Slave or Custom.
            /// </summary>
            public static bool operator ==( ChartSharingConfig a, ChartSharingConfig b ) {
                return ( a.m_serverIP == b.m_serverIP && a.m_port == b.m_port && a.m_connectToServer == b.m_connectToServer );
            }

            public static bool operator !=( ChartSharingConfig a, ChartSharingConfig b ) {
                return !( a == b );
            }
            internal string m_serverIP = Default.MasterIP;
            internal string m_port     = Default.Port;
            internal bool   m_connectToServer;
            internal string m_sharedDir     = Default.ChartShareName;

            /// <summary>
            /// Clone copies all four fields; because they are strings and a bool, the copy shares
            /// no mutable state with the original.
            /// </summary>
            internal ChartSharingConfig Clone() {
                return new ChartSharingConfig() { m_connectToServer = m_connectToServer,
                                                  m_port            = m_port,
                                                  m_serverIP        = m_serverIP,
                                                  m_sharedDir       = m_sharedDir };
            }
        }

        /// <summary>
        /// Holds Data Sharing configuration parameters.
        /// </summary>
        internal class DataSharingConfig {
            
            /// <summary>
            /// Equality covers both fields, and Clone copies the same two.
            /// </summary>
            public static bool operator ==( DataSharingConfig a, DataSharingConfig b ) {
                return ( a.m_vector == b.m_vector && a.m_p2nConfig == b.m_p2nConfig );
            }

            public static bool operator !=( DataSharingConfig a, DataSharingConfig b ) {
                return !( a == b );
            }
            internal bool           m_vector       = false;
            internal CommChannelConfig m_p2nConfig = CommChannelConfig.WiFi;

            internal DataSharingConfig Clone() {
                return new DataSharingConfig() { 
                    m_vector = m_vector, 
                    m_p2nConfig = m_p2nConfig 
                };
            }
        }

        /// <summary>
        /// Holds Network configuration parameters
        /// </summary>
        internal class NetworkConfig {

            /// <summary>
            /// Compares all four address strings by value. ConfigurationManager uses this to match
            /// an adapter configuration, as filled from the registry by AdaptersManager, against
            /// the Master and Slave presets.
            /// </summary>
            public static bool operator ==(NetworkConfig a, NetworkConfig b) {
                return (a.m_ip == b.m_ip && a.m_mask == b.m_mask && a.m_gateway == b.m_gateway &&
                        a.m_DNS == b.m_DNS);        
            }

            public static bool operator !=(NetworkConfig a, NetworkConfig b) {
                return !(a == b);
            }

            internal string m_ip      = Default.MasterIP;
            internal string m_mask    = Default.NetMask;
            internal string m_gateway = Default.Gateway;
            internal string m_DNS     = Default.DNS;

            internal NetworkConfig Clone()  {
                return new NetworkConfig() { m_DNS = m_DNS, m_gateway = m_gateway, m_ip = m_ip, m_mask = m_mask };
            }
        }

        /// <summary>
        /// Standard constructor.
        /// </summary>
        /// <param name="ct">Fixed configuration type.</param>
        internal Configuration( ConfType ct ) {
            // Any other ConfType, such as Custom, keeps the field defaults unchanged.
            switch( ct ) {
                // The slave takes SlaveIP as its own address and connects as a client to the
                // master at MasterIP.
                case ConfType.Slave:
                    m_net.m_ip                          = Default.SlaveIP;
                    m_chartSharing.m_serverIP           = Default.MasterIP;
                    m_chartSharing.m_connectToServer    = true;
                    // The shared directory is a UNC path on this device's own host name, for
                    // example \\ABC______123456\SharedCharts.
                    m_chartSharing.m_sharedDir = @"\\" + GetHostName() + @"\SharedCharts";
                    m_SMB.m_hostName = GetHostName();
                    break;

                // The master keeps MasterIP, does not connect out, and records the slave address
                // as its server IP.
                case ConfType.Master:
                    m_net.m_ip                          = Default.MasterIP;
                    m_chartSharing.m_serverIP           = Default.SlaveIP;
                    m_chartSharing.m_connectToServer    = false;
                    m_chartSharing.m_sharedDir = @"\\" + GetHostName() + @"\SharedCharts";
                    m_SMB.m_hostName = GetHostName();
                    break;

                // Only the network settings change here; chart sharing and SMB keep their
                // defaults, and the gateway is cleared.
                case ConfType.IPDetection:
                    m_net.m_ip      = Default.DetectionIP;
                    m_net.m_gateway = "";
                    break;
           }
        }
    }
}
