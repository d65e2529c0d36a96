using System;

namespace ConnectionManager {
    /// <summary>
    /// Manages the chart plotter services on device.
    /// </summary>
    internal class ServicesManager : Model {
        
        /// <summary>
        /// Indicates if the current configuration is the first one.
        /// </summary>
        private bool            m_firstConfiguration;
        /// <summary>
        /// Reference to Error manager.
        /// </summary>
        private ErrorManager    m_errorManager;

        /// <summary>
        /// Standard constructor.
        /// </summary>
        /// <param name="errm">Error manager singleton.</param>
        internal ServicesManager( ErrorManager errm ) {
            m_errorManager = errm;
            CheckConfig();
        }

        /// <summary>
        /// Determines if the current configuration is the first one.
        /// </summary>
        private void CheckConfig() {
            // Any failure counts as a first configuration. This includes a missing key: OpenSubKey
            // returns null and ValueCount then throws.
            try {
                Microsoft.Win32.RegistryKey subKey = Microsoft.Win32.Registry.LocalMachine.OpenSubKey( GetCSRegistryKey() );
                // A key that exists but holds no values also counts as first.
                m_firstConfiguration = ( subKey.ValueCount == 0 );
                subKey.Close();
            }
            catch( Exception ) {
                m_firstConfiguration = true;
            }
        }

        /// <summary>
        /// Sets the IP of the slave Radar unit.
        /// </summary>
        /// <param name="ip">The radar IP address.</param>
        internal void SetRadarIP( string ip ) {
            // CreateSubKey opens the key or creates it, so the first write works on a fresh
            // device.
            Microsoft.Win32.RegistryKey subKey = Microsoft.Win32.Registry.LocalMachine.CreateSubKey( GetRadarRegistryKey() );
            subKey.SetValue( "IP", ip );
            subKey.Flush();
            subKey.Close();
            
            Notify();
        }

        /// <summary>
        /// Sets the Chart Sharing state.
        /// </summary>
        /// <param name="p">Value that specifies the Chart sharing is to be enabled/toggled.</param>
        internal void SetChartSharingEnabled( bool p ) {
            Microsoft.Win32.RegistryKey subKey = Microsoft.Win32.Registry.LocalMachine.CreateSubKey( GetCSRegistryKey() );
            // The bool is written as a DWORD, 1 or 0.
            subKey.SetValue( "Enabled", p, Microsoft.Win32.RegistryValueKind.DWord );
            subKey.Flush();
            subKey.Close();

            Notify();
        }

        /// <summary>
        /// Sets the Chart Sharing states and parameters.
        /// </summary>
        /// <param name="config">Chart Sharing configuration parameters and states.</param>
        internal void SetChartSharingConfig( Configuration.ChartSharingConfig config ) {
            Microsoft.Win32.RegistryKey subKey = Microsoft.Win32.Registry.LocalMachine.CreateSubKey( GetCSRegistryKey() );
            // The port string is written as a number. ServicesController.Validate checks
            // beforehand that it parses as a ushort.
            subKey.SetValue( "Port",             config.m_port,               Microsoft.Win32.RegistryValueKind.DWord );
            // Written as DWORD 1 or 0. GetChartSharingConfig reads it back by comparing the text
            // with "1".
            subKey.SetValue( "ConnectToServer",  config.m_connectToServer,    Microsoft.Win32.RegistryValueKind.DWord );
            subKey.SetValue( "IP",               config.m_serverIP );
            subKey.SetValue( "SharedDir",        config.m_sharedDir );

            subKey.Flush();
            subKey.Close();

            // Observers are notified only after the key is flushed and closed, so their re-read
            // sees the new values.
            Notify();
        }

        private string GetRadarRegistryKey() {
            return Configuration.Default.RegKeys.Radar;
        }

        private string GetCSRegistryKey() {
            return Configuration.Default.RegKeys.ChartSharing;
        }

        /// <summary>
        /// Retrieves the current Chart Sharing configuration parameters.
        /// </summary>
        /// <returns>Chart Sharing configuration parameters.</returns>
        internal Configuration.ChartSharingConfig GetChartSharingConfig() {
            // A missing key or missing value leaves the default from the new object.
            Configuration.ChartSharingConfig config = new Configuration.ChartSharingConfig();
            Microsoft.Win32.RegistryKey subKey = Microsoft.Win32.Registry.LocalMachine.OpenSubKey( GetCSRegistryKey() );
            if( subKey != null ) {
                config.m_port = subKey.GetValue( "Port", config.m_port ).ToString();
                config.m_connectToServer = subKey.GetValue( "ConnectToServer", config.m_connectToServer ).ToString() == "1";
                config.m_serverIP = subKey.GetValue( "IP", config.m_serverIP ).ToString();
                config.m_sharedDir = subKey.GetValue( "SharedDir", config.m_sharedDir ).ToString();
                subKey.Close();
            }
            return config;
        }

        /// <summary>
        /// Retrieves the current radar IP from the application registry.
        /// </summary>
        /// <returns>A string containing the IP address.</returns>
        internal string GetRadarIP() {
            // Returned as is when the key or the value is absent.
            string ip = "0.0.0.0";
            Microsoft.Win32.RegistryKey subKey = Microsoft.Win32.Registry.LocalMachine.OpenSubKey( GetRadarRegistryKey() );
            if( subKey != null ) {
                ip = subKey.GetValue( "IP", ip ).ToString();
                subKey.Close();
            }
            return ip;
        }

        /// <summary>
        /// Notifies the observers so they read the current configuration.
        /// </summary>
        internal void ReadCurrentConfiguration() {
            Notify();
        }

        /// <summary>
        /// Attribute to any Client, determines if the Cm has been previously configured.
        /// </summary>
        public bool FirstConfiguration {
            // Computed once in the constructor. Later writes do not change it.
            get {
                return m_firstConfiguration;
            }
        }
    }
}
