/*
 * Validates a network configuration and passes adapter choices and settings on to the
 * AdaptersManager. Validation failures are reported through the ErrorManager given to the base
 * Controller.
 */
namespace ConnectionManager
{
    class AdaptersController : Controller
    {
        private AdaptersManager m_manager;

        internal AdaptersController(AdaptersManager manager, ErrorManager err)
            : base(err)
        {
            m_manager = manager;
        }

        /// <summary>
        /// IP, mask and gateway must be valid addresses, the DNS may be empty
        /// </summary>
        internal bool Validate(Configuration.NetworkConfig config)
        {
            bool valid = true;
            // The message is advanced before each parse, so when a parse throws it names the field
            // that failed; e.g. a bad mask leaves cme_InvalidMask, and the gateway and DNS are
            // never checked.
            ConnManError message = ConnManError.cme_InvalidIP;
            try
            {
                IPAddressValidator.Parse(config.m_ip);
                message = ConnManError.cme_InvalidMask;
                IPAddressValidator.Parse(config.m_mask);
                message = ConnManError.cme_InvalidGW;
                IPAddressValidator.Parse(config.m_gateway);
                message = ConnManError.cme_InvalidDNS;
                // An empty DNS skips parsing, so it can never set an error.
                if (config.m_DNS != "")
                {
                    IPAddressValidator.Parse(config.m_DNS);
                }
            }
            catch (System.FormatException)
            {
                GetErrorManager().Error = message;
                valid = false;
            }
            return valid;
        }

        internal void ConfigureNetwork(Configuration.NetworkConfig config)
        {
            // No validation happens here; the configuration is handed to the manager as it is.
            m_manager.ConfigureAdapter(config);
        }

        internal void SelectNIC(string name)
        {
            m_manager.SelectAdapter(name);
        }
    }
}
