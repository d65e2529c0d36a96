/*
 * Builds and owns one set of managers for the connection tool, all reporting into a single shared
 * ErrorManager, and exposes them through read-only properties. Construction only wires the objects
 * together. Initialize must be called afterwards: it picks the adapter, applies the master preset
 * when any sharing or service manager reports a first configuration, and then loads the current
 * service and data-sharing settings.
 */
using System.Windows.Forms;
using ConnectionManager.IO;
using ExtNETCF;

namespace ConnectionManager
{
    /// <summary>
    /// Codes held by ErrorManager.Error. MessageBoxReboot offers a restart button only for
    /// cmw_RestartOnHostNameChanged and cmw_RestartOnFirstConfiguration.
    /// </summary>
    enum ConnManError
    {
        cme_InvalidIP,
        cme_InvalidMask,
        cme_InvalidGW,
        cme_InvalidDNS,
        cme_InvalidCSIP,
        cme_InvalidRadarIP,
        cme_InvalidPort,
        cme_IpConflict,
        cme_AdapterNotFound,
        cme_WiFiModuleNotInialized,
        cme_WifiReadingStatusError,
        cme_WifiAuthNotSupported,
        cms_SMBHostNameError,
        cmw_Warnings,
        cmw_RestartOnHostNameChanged,
        cmw_RestartOnFirstConfiguration,
    };

    class Core
    {
        private ErrorManager m_errorManager;
        private Wifi_ConnectionManager m_connManager;
        private AdaptersManager m_adpterManager;
        private ServicesManager m_serviceManager;
        private DataSharingManager m_dataSharingManager;
        private VectorChartSharingManager m_vectorChartSharingManager;
        private SMBSharingManager m_smbManager;
        private SearchManager m_searchManager;
        private ConnectionPolicy m_connectionPolicy;

        /// <summary>
        /// The Wifi manager is created before SearchManager and ConnectionPolicy because both take
        /// it as a dependency. SearchManager registers itself as its event listener, and its search
        /// timer starts running at once.
        /// </summary>
        internal Core()
        {
            m_errorManager = new ErrorManager();
            m_connManager = new Wifi_ConnectionManager(m_errorManager);
            m_adpterManager = new AdaptersManager(m_errorManager);
            m_serviceManager = new ServicesManager(m_errorManager);
            m_dataSharingManager = new DataSharingManager(m_errorManager);
            m_vectorChartSharingManager = new VectorChartSharingManager(m_errorManager);
            m_smbManager = new SMBSharingManager(m_errorManager);
            m_searchManager = new SearchManager(m_connManager);
            m_connectionPolicy = new ConnectionPolicy(m_connManager, new PasswordManager());
        }

        internal void Initialize()
        {
            m_adpterManager.SelectAdapter("FEC1");

            // Auto-configuration runs when any one of the three managers reports a first
            // configuration. It then writes every setting, not only those of the manager that
            // asked.
            if (m_smbManager.FirstConfiguration || m_serviceManager.FirstConfiguration || m_dataSharingManager.FirstConfiguration)
            {
                AutoConfigure();
            }
            // These reads always come after AutoConfigure when it runs, so they follow the preset
            // just written.
            m_serviceManager.ReadCurrentConfiguration();
            m_dataSharingManager.ReadCurrentConfiguration();
        }

        private void AutoConfigure()
        {
            // The master preset is the default. The adapter gets its network part first, then
            // services, data sharing, the share and finally SMB.
            Configuration conf = ConfigurationManager.Configuration(ConfType.Master);
            m_adpterManager.ConfigureAdapter(conf.m_net);
            m_serviceManager.SetChartSharingConfig(conf.m_chartSharing);
            m_dataSharingManager.SetDataSharingConfig(conf.m_dataSharing);
            m_smbManager.ConfigureShare(conf.m_share);
            m_smbManager.ConfigureSMB(conf.m_SMB);
        }

        internal ErrorManager ErrorManager { get { return m_errorManager; } }
        internal Wifi_ConnectionManager ConnectionManager { get { return m_connManager; } }
        internal AdaptersManager AdpterManager { get { return m_adpterManager; } }
        internal ServicesManager ServiceManager { get { return m_serviceManager; } }
        internal DataSharingManager DataShManager { get { return m_dataSharingManager; } }
        internal VectorChartSharingManager VectorChManager { get { return m_vectorChartSharingManager; } }
        internal SMBSharingManager SmbManager { get { return m_smbManager; } }
        internal SearchManager SearchManager { get { return m_searchManager; } }
        internal ConnectionPolicy ConnectionPolicy { get { return m_connectionPolicy; } }
    }
}
