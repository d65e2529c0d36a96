using System;
using System.Runtime.InteropServices;
using ConnectionManager.IO;
using System.Windows.Forms;
using Microsoft.Win32;
using ExtNETCF.IPHelper;             


namespace ConnectionManager
{
    #region Wifi definitions
    internal class ConfigurationManager
    {
        internal static Configuration Configuration(ConfType ct)
        {
            return m_predefinedConfigs[(int)ct];            
        }

        internal static ConfType ConfigurationType(Configuration.ChartSharingConfig conf)
        {
            ConfType type = ConfType.Custom;
            if (conf == Configuration(ConfType.Master).m_chartSharing)
                type = ConfType.Master;
            else if (conf == Configuration(ConfType.Slave).m_chartSharing)
                type = ConfType.Slave;
            
            return type;
        }

        internal static ConfFamily ConfigurationFamily(Configuration.ChartSharingConfig conf)
        {
            ConfFamily type = ConfFamily.Master;
            if (conf.m_connectToServer == true)
                type = ConfFamily.Slave;

            return type;
        }

        internal static ConfType ConfigurationType(Configuration.NetworkConfig conf)
        {
            ConfType type = ConfType.Custom;
            if (conf == Configuration(ConfType.Master).m_net)
                type = ConfType.Master;
            else if (conf == Configuration(ConfType.Slave).m_net)
                type = ConfType.Slave;

            return type;
        }  

        private static Configuration[] m_predefinedConfigs = new Configuration[]
        {
            new Configuration(ConfType.Master),
            new Configuration(ConfType.Slave),
            new Configuration(ConfType.IPDetection)
        };
    }

    //***********************************************************
    
    internal class Configuration
    {
        internal class Default
        {
            internal class NICs
            {                
                internal const string AdapterNameLAN = "FEC1";
                internal const string AdapterNameCOM = "COM1:";
                internal const string AdapterNameBT  = "BTPAN1";
                internal const string AdapterNameUFMP = "UFMP1";

            }

            internal class RegKeys
            {
                internal const string ConnectionInfo = "\\SOFTWARE\\Apps\\Evsarix\\ChartPlotter\\ConnectionInfo";
                internal const string Radar = "\\SOFTWARE\\Apps\\Evsarix\\ChartPlotter\\Radar";
                internal const string ChartSharing = "\\SOFTWARE\\Apps\\Evsarix\\ChartPlotter\\ChartSharing";
                internal const string P2N = "\\SOFTWARE\\Apps\\Evsarix\\ChartPlotter\\P2NLink";
                internal const string WzcConfig = "\\SOFTWARE\\Microsoft\\WZCSVC\\Parameters\\Interfaces";
            }

            internal class RegValues
            {
                internal const string LastVisited = "LastVisited";
                internal const string WifiEnabled = "WifiEnabled";
                internal const string Pwd = "Pwd";
                internal const string Auth = "Auth";
                internal const string Encrypt = "Encryption";
                internal const string InfrastructureMode = "InfrsMode";
                internal const string WZCControlFlags = "ControlFlags";

            }

            internal class ButtonCaptions
            {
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
            
            internal const string DetectionIP = "10.100.1.250";
            internal const string MasterIP = "10.100.1.1";
            internal const string SlaveIP = "10.100.1.2";
            internal const string NetMask = "255.255.255.0";
            internal const string Gateway = "10.100.1.253";
            internal const string DNS = "";
            internal const string Port = "5000";
            internal const string ChartShareName = "SharedCharts";
            internal const string ChartSharePath = "\\Storage Card";

            internal const int SizePrefixModelName = 3;
            
            internal const int SizeSMBHostName = 15;
            
            internal const int SearchTimer = 30000;
            internal const int AutoReconnectTimer = 4000;
            internal const int ConnectionMonitorTimer = 15000;
        }
        
        #region Operators
        internal class NetworkConfig
        {
            internal string m_ip = "10.100.1.1";
            internal string m_mask = "255.255.255.0";
            internal string m_gateway = "10.100.1.253";
            internal string m_DNS = "";

            public static bool operator == (NetworkConfig a, NetworkConfig b)
            {
                return a.m_ip == b.m_ip && 
                        a.m_mask == b.m_mask && 
                        a.m_gateway == b.m_gateway && 
                        a.m_DNS == b.m_DNS;
            }

            public static bool operator != (NetworkConfig a, NetworkConfig b)
            {
                return !(a == b);
            }

            internal NetworkConfig Clone()
            {
                return new NetworkConfig{m_DNS = m_DNS, 
                                        m_gateway = m_gateway,
                                        m_ip = m_ip,
                                        m_mask = m_mask};
            }
        }

        internal class DataSharingConfig
        {
            internal bool m_vector;


            public static bool operator == (DataSharingConfig a, DataSharingConfig b)
            {
                return a.m_vector == b.m_vector &&
                         a.m_p2nConfig == b.m_p2nConfig;
            }

            public static bool operator != (DataSharingConfig a, DataSharingConfig b)
            {
                return !(a == b);
            }

            internal DataSharingConfig Clone()
            {
                return new DataSharingConfig
                {
                    m_vector = m_vector,
                    m_p2nConfig = m_p2nConfig
                };
            }
            internal CommChannelConfig m_p2nConfig = CommChannelConfig.WiFi;
        }

        internal class ChartSharingConfig
        {
            internal string m_serverIP = "10.100.1.1";
            internal string m_port = "5000";
            internal string m_sharedDir = "SharedCharts";
            internal bool m_connectToServer;

            public static bool operator == (ChartSharingConfig a, ChartSharingConfig b)
            {
                return a.m_serverIP == b.m_serverIP && 
                        a.m_port == b.m_port && 
                        a.m_connectToServer == b.m_connectToServer;
            }

            public static bool operator != (ChartSharingConfig a, ChartSharingConfig b)
            {
                return !(a == b);
            }

            internal ChartSharingConfig Clone()
            {
                return new ChartSharingConfig
                {
                    m_connectToServer = m_connectToServer,
                    m_port = m_port,
                    m_serverIP = m_serverIP,
                    m_sharedDir = m_sharedDir
                };
            }

        }
        
        //Lower SMB hostname lenght, should be lower than 16
        internal class SMBConfig
        {
            internal string m_hostName = GetHostName();

            public static bool operator == (SMBConfig a, SMBConfig b)
            {
                return a.m_hostName == b.m_hostName;
            }

            public static bool operator != (SMBConfig a, SMBConfig b)
            {
                return !(a == b);
            }
        }

        internal class ShareConfig
        {
            internal string m_path = Configuration.Default.ChartSharePath;
            internal string m_shareName = Configuration.Default.ChartShareName;

            public static bool operator == (ShareConfig a, ShareConfig b)
            {
                return a.m_path == b.m_path && a.m_shareName == b.m_shareName;
            }

            public static bool operator != (ShareConfig a, ShareConfig b)
            {
                return !(a == b);
            }
        }
        #endregion

        internal static string GetHostName()
        {
            string Model = DeviceManager.GetModelName();
            if (Model.Length > Default.SizePrefixModelName) 
                Model = Model.Substring(0, Default.SizePrefixModelName);

            DeviceManager.PLATFORMINFO Info = new DeviceManager.PLATFORMINFO();
            int size = Marshal.SizeOf(Info);
            DeviceManager.GetPlatformInfo(out Info, size);
            string DeviceID = Info.GetDeviceID();

            DeviceID = DeviceID.Replace("-", "");            

            if ((Model.Length + DeviceID.Length) == 15) //CE allow computer name length = 15.
            {
                Model = Model + DeviceID;
            }
            else if ((Model.Length + DeviceID.Length) < 15)
            {
                Model = Model + new string('_', Default.SizeSMBHostName - (Model.Length + DeviceID.Length)) + DeviceID;                
            }
            else
            {
                Model = Model + DeviceID.Substring(DeviceID.Length - (Default.SizeSMBHostName - Model.Length), Default.SizeSMBHostName - Model.Length);
            }
            return Model;
        }

        internal NetworkConfig m_net = new NetworkConfig();
        internal ChartSharingConfig m_chartSharing = new ChartSharingConfig();
        internal DataSharingConfig m_dataSharing = new DataSharingConfig(); 
        internal SMBConfig m_SMB = new SMBConfig();
        internal ShareConfig m_share = new ShareConfig();               
        
        internal Configuration(ConfType ct)
        {
            switch (ct)
            {
                case ConfType.Slave:
                    m_net.m_ip = Configuration.Default.SlaveIP;
                    m_chartSharing.m_serverIP = Configuration.Default.MasterIP;
                    m_chartSharing.m_connectToServer = true;
                    m_chartSharing.m_sharedDir = "\\\\" + GetHostName() + "\\" + Default.ChartShareName;
                    m_SMB.m_hostName = GetHostName();
                    break;
                case ConfType.Master:
                    m_net.m_ip = Configuration.Default.MasterIP;
                    m_chartSharing.m_serverIP = Configuration.Default.SlaveIP;
                    m_chartSharing.m_connectToServer = false;
                    m_chartSharing.m_sharedDir = "\\\\" + GetHostName() + "\\" + Default.ChartShareName;
                    m_SMB.m_hostName = GetHostName();
                    break;
                case ConfType.IPDetection:
                    m_net.m_ip = Default.DetectionIP;
                    m_net.m_gateway = "";
                    break;
                default:
                    break;
            }
        }
    }
    #endregion
}
