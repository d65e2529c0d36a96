using System;
using System.Text;
using Microsoft.Win32;
using ConnectionManager.IO;

namespace ConnectionManager
{
    class AdaptersManager : Model
    {
        private ErrorManager m_errMan;

        private string m_selectedName;
        
        #region Constructor
        internal AdaptersManager(ErrorManager errMan)
        {
            m_errMan = errMan;            
        }
        #endregion

        internal void SelectAdapter(string name)
        {
            m_selectedName = name;
            Notify();
        }

        internal void ConfigureAdapter(Configuration.NetworkConfig config)
        {
            if(SetNetworkConfiguration(config) == true)
            {                
                RebindAdapter();
                Notify();
            }
        }

        private bool SetNetworkConfiguration(Configuration.NetworkConfig config)
        {
            RegistryKey regKey = Registry.LocalMachine.OpenSubKey(GetRegistryKey(), true);            
            if(regKey != null)
            {
                regKey.SetValue("EnableDHCP", 0);
                regKey.SetValue("AutoCfg", 0);//AutoCfg is the cause of sporadic failures (rebind) when bluetooth is disconnected
                                              //it overrides EnableDHCP
                
                regKey.SetValue("IpAddress", config.m_ip);
                regKey.SetValue("SubnetMask", config.m_mask);
                regKey.SetValue("DefaultGateway", config.m_gateway);
                regKey.SetValue("DNS", config.m_DNS);
                regKey.Flush();
                regKey.Close();
            }
            
            return regKey != null;
        }

        private string GetRegistryKey()
        {
            return @"\comm\" + m_selectedName + @"\Parms\Tcpip";
        }

        internal Configuration.NetworkConfig GetSelectedAdapterInfo()
        {
            Configuration.NetworkConfig config = new Configuration.NetworkConfig();            
            RegistryKey regKey = Registry.LocalMachine.OpenSubKey(GetRegistryKey(), true);
            if(regKey != null)
            {
                config.m_gateway = GetStringValue(regKey, "DefaultGateway", Configuration.Default.Gateway);
                config.m_ip = GetStringValue(regKey, "IpAddress", Configuration.Default.MasterIP);
                config.m_mask = GetStringValue(regKey, "SubnetMask", Configuration.Default.NetMask);
                config.m_DNS = GetStringValue(regKey, "DNS", "");
                
                regKey.Close();
            }
            else if(m_errMan != null)
            {
                m_errMan.Error = ConnManError.cme_AdapterNotFound;
            }
            
            return config;
        }

        private string GetStringValue(RegistryKey regKey, string key, string def)
        {
            object value = regKey.GetValue(key, def);
            
            try
            {
                if (regKey.GetValueKind(key) == Microsoft.Win32.RegistryValueKind.MultiString)
                {
                    string[] values = value as string[];
                    return values[0];
                }
                else
                    return value.ToString();
            }
            catch (System.IO.IOException)
            {
                return def;
            }
        }

        public void RebindAdapter()
        {
            IntPtr hDevice = FileSupport.CreateFile(NDISPInvokes.NDIS_DEVICE_NAME, 
                                                    ConnectionManager.IO.FileAccess.All,
                                                    ConnectionManager.IO.FileShare.None, 
                                                    ConnectionManager.IO.FileCreateDisposition.OpenExisting, 
                                                    NDISUIOPInvokes.FILE_FLAG_OVERLAPPED | NDISUIOPInvokes.FILE_ATTRIBUTE_NORMAL);
            UInt32 secRead = 0;
            byte[] buf = new byte[(m_selectedName.Length + 1) * 2];
            UnicodeEncoding.Unicode.GetBytes(m_selectedName, 0, m_selectedName.Length, buf, 0);
            if (!NDISUIOPInvokes.DeviceIoControl(hDevice,
                                                NDISPInvokes.IOCTL_NDIS_REBIND_ADAPTER,
                                                buf,
                                                buf.Length,
                                                null,
                                                0,
                                                ref secRead,
                                                IntPtr.Zero))
            {
                throw new Exception(String.Format(" DeviceIoControl( IOCTL_NDIS_REBIND_ADAPTER" + " ): Error ({0})", 
                                                                NDISUIOPInvokes.GetLastError()));
            }
            FileSupport.CloseHandle(hDevice);            
        }
    }
}
