/*
 * Checks configuration input before passing it to ServicesManager, and reports invalid values
 * through the base controller's ErrorManager instead of throwing.
 */
using System;

namespace ConnectionManager
{
    class ServicesController : Controller
    {
        //
        // attributes
        //
        ServicesManager m_manager;
        //
        // constructors
        //
        internal ServicesController(ServicesManager manager, ErrorManager err)
            : base(err)
        {
            m_manager = manager;
        }
        #region PUBLIC INTERFACE
        /// <summary>
        /// When the IP fails parsing, the manager is not updated and cme_InvalidRadarIP is
        /// reported.
        /// </summary>
        internal void SetRadarConfig(string ip)
        {
            try
            {
                IPAddressValidator.Parse(ip);
                m_manager.SetRadarIP(ip);
            }
            catch (System.FormatException)
            {
                GetErrorManager().Error = ConnManError.cme_InvalidRadarIP;
            }
        }
        /// <summary>
        /// message tracks the step that is running. It starts as cme_InvalidPort and switches to
        /// cme_InvalidCSIP only after the port parses. So "70000" (overflow) or "abc" reports an
        /// invalid port, while port "8080" with a bad IP reports an invalid IP.
        /// </summary>
        internal bool Validate(Configuration.ChartSharingConfig config)
        {
            bool valid = true;
            ConnManError message = ConnManError.cme_InvalidPort;
            try
            {
                ushort.Parse(config.m_port);
                message = ConnManError.cme_InvalidCSIP;
                IPAddressValidator.Parse(config.m_serverIP);
            }
            catch (System.FormatException)
            {
                GetErrorManager().Error = message;
                valid = false;
            }
            catch (System.OverflowException)
            {
                GetErrorManager().Error = message;
                valid = false;
            }
            return valid;
        }
        /// <summary>
        /// Applies the stored master or slave chart sharing config without running Validate.
        /// </summary>
        internal void ConfigureChartSharing(ConfType ct)
        {
            m_manager.SetChartSharingConfig(ConfigurationManager.Configuration(ct).m_chartSharing);
        }
        internal void ConfigureChartSharing(Configuration.ChartSharingConfig config)
        {
            if (Validate(config))
            {
                m_manager.SetChartSharingConfig(config);
            }
        }
        internal void ReadConfiguration()
        {
            m_manager.ReadCurrentConfiguration();
        }
        #endregion
    }
}
