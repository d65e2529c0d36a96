/*
 * Keeps the device host name and its SMB shares in the registry under HKLM, and reports results
 * and needed restarts through ErrorManager. At construction, CheckConfig compares the stored name
 * with the host names in the master and slave configurations. A match with either means the device
 * has already been configured. ConfigureSMB applies a new name both through Winsock sethostname
 * and in the registry. It raises a restart warning whose kind depends on that first-configuration
 * state, then clears the state.
 */
using System;
using System.Text;
using Microsoft.Win32;
using System.Runtime.InteropServices;
namespace ConnectionManager
{
    class SMBSharingManager : Model
    {
        #region Win32
        [DllImport("ws2.dll", SetLastError=true)]
        public static extern Int32 sethostname(Byte[] HostName, Int32 lenHostName);
        [DllImport("ws2.DLL", SetLastError=true)]
        private static extern int WSAGetLastError();
        #endregion
        #region Members
        private bool m_firstConfiguration;
        private ErrorManager m_errorManager;
        #endregion
        internal SMBSharingManager(ErrorManager em)
        {
            m_errorManager = em;
            CheckConfig();
        }
        /// <summary>
        /// The flag is true when the registry name matches neither configured host name. Any
        /// exception also sets it to true, including one from a missing key, where key is null.
        /// </summary>
        private void CheckConfig()
        {
            try
            {
                RegistryKey key = Registry.LocalMachine.OpenSubKey(GetIdentKey(), true);
                string hostName = key.GetValue("Name").ToString();
                key.Close();
                string masterHostName = ConfigurationManager.Configuration(ConfType.Master).m_SMB.m_hostName;
                string slaveHostName = ConfigurationManager.Configuration(ConfType.Slave).m_SMB.m_hostName;
                m_firstConfiguration = (hostName.CompareTo(masterHostName) == 0) || (hostName.CompareTo(slaveHostName) == 0);
                m_firstConfiguration = !m_firstConfiguration;
            }
            catch(System.Exception)
            {
                m_firstConfiguration = true;
            }	    
        }
        internal string GetIdentKey() { return @"\Ident"; }
        internal string GetSharesKey() { return @"\Services\SMBServer\Shares"; }
        /// <summary>
        /// The name is ASCII-encoded with a trailing NUL, so "ABC" becomes 4 bytes passed with
        /// length 4. The registry value is written even when sethostname returns -1.
        /// </summary>
        internal void ConfigureSMB(Configuration.SMBConfig conf)
        {
            RegistryKey key = Registry.LocalMachine.OpenSubKey(GetIdentKey(),true);
            string hostName = key.GetValue("Name").ToString();
            bool modified = hostName != conf.m_hostName;
            byte[] strName = System.Text.Encoding.ASCII.GetBytes(conf.m_hostName + "\0");
            int r = sethostname(strName,strName.Length);
            if (r == -1)
            {
                m_errorManager.Error = ConnManError.cms_SMBHostNameError;
            }
            key.SetValue("Name", conf.m_hostName);
            key.Flush(); 
            key.Close();
            // modified is compared against the name read before the update. Because
            // m_firstConfiguration is cleared only after this, the first change reports the
            // first-configuration warning and later changes report the name-changed warning.
            if (modified)
            {  
                m_errorManager.Error = (!m_firstConfiguration) ? ConnManError.cmw_RestartOnHostNameChanged : ConnManError.cmw_RestartOnFirstConfiguration;
            }
            Notify();
            m_firstConfiguration = false;
        }
        /// <summary>
        /// Creates or opens the key Shares\&lt;share name&gt; and writes Path, plus Type as DWORD
        /// 0.
        /// </summary>
        internal void ConfigureShare(Configuration.ShareConfig conf)
        {
            RegistryKey key = Registry.LocalMachine.CreateSubKey(GetSharesKey() + "\\" + conf.m_shareName);
            key.SetValue("Path", conf.m_path);
            key.SetValue("Type", 0, RegistryValueKind.DWord);
            key.Flush();
            key.Close();
            Notify();
        }
        public bool FirstConfiguration
        {
            get
            {
                return m_firstConfiguration;
            }
        }
    }
}
