namespace ConnectionManager {
    /// <summary>
    /// Wraps definitions of configurations.
    /// </summary>
    internal class ConfigurationManager {
        /// <summary>
        /// Defined configurations.
        /// </summary>
        static Configuration[] m_predefinedConfigs = new Configuration[] { 
            new Configuration( ConfType.Master ),
            new Configuration( ConfType.Slave ),
            new Configuration( ConfType.IPDetection )
        };

        /// <summary>
        /// Returns configuration according to the specifed type.
        /// </summary>
        /// <param name="ct">Configuration type</param>
        internal static Configuration Configuration( ConfType ct ) {
            // The enum's numeric value is the array index, so the array order must follow the
            // ConfType values. A value past the end, such as one with no predefined entry, throws
            // IndexOutOfRangeException.
            return m_predefinedConfigs[ ( int )ct ];
        }

        /// <summary>
        /// Returns the configuration type matching the chart sharing configuration.
        /// </summary>
        /// <param name="conf">Chart sharing configuration</param>
        internal static ConfType ConfigurationType( Configuration.ChartSharingConfig conf ) {
            ConfType retType = ConfType.Custom;
            // Matching uses server IP, port and the connect flag. Master is tested first and wins
            // if both entries would match.
            if( conf == Configuration( ConfType.Master ).m_chartSharing ) {
                retType = ConfType.Master;
            }
            else if( conf == Configuration( ConfType.Slave ).m_chartSharing ) {
                retType = ConfType.Slave;
            }

            return retType;
        }

        /// <summary>
        /// Returns the configuration family of the chart sharing configuration.
        /// </summary>
        /// <param name="conf">Chart sharing configuration</param>
        internal static ConfFamily ConfigurationFamily( Configuration.ChartSharingConfig conf ) {
            // The family depends only on the connect flag, so even a Custom configuration gets a
            // family.
            ConfFamily retFamily = ConfFamily.Master;
            if( conf.m_connectToServer ) {
                retFamily = ConfFamily.Slave;
            } 

            return retFamily;
        }

        /// <summary>
        /// Returns the configuration type matching the network configuration.
        /// </summary>
        /// <param name="conf">Network configuration</param>
        internal static ConfType ConfigurationType( Configuration.NetworkConfig conf ) {
            ConfType retType = ConfType.Custom;
            // Matching compares IP, mask, gateway and DNS. IPDetection is never returned.
            if( conf == Configuration( ConfType.Master ).m_net ) {
                retType = ConfType.Master;
            }
            else if( conf == Configuration( ConfType.Slave ).m_net ) {
                retType = ConfType.Slave;
            }
            return retType;
        }
    }
}
