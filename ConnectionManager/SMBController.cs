/*
 * Passes the SMB settings and share settings of one configuration type to the SMB sharing manager.
 */
namespace ConnectionManager
{
    internal class SMBController : Controller
    {
        // SMB sharing manager reference
        private SMBSharingManager m_manager;

        internal SMBController(SMBSharingManager manager,
                                     ErrorManager err) : base(err)
        {
            m_manager = manager;
        }

        /// <summary>
        /// Reads both sections from ConfigurationManager.Configuration(ct), then passes the share
        /// settings before the SMB settings.
        /// </summary>
        internal void ConfigureChartShare(ConfType ct)
        {
            Configuration.SMBConfig smbconfig = ConfigurationManager.Configuration(ct).m_SMB;
            Configuration.ShareConfig shconf = ConfigurationManager.Configuration(ct).m_share;

            m_manager.ConfigureShare(shconf);
            m_manager.ConfigureSMB(smbconfig);
        }

    }
}
