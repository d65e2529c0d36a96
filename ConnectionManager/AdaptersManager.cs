using System;
using System.IO;
using Microsoft.Win32;

namespace ConnectionManager {

    /// <summary>
    /// Manages the network adapters on device
    /// </summary>
    internal class AdaptersManager : Model {
        private ErrorManager    m_errMan;
        private string          m_selectedName;

        /// <summary>
        /// Standard constructor.
        /// </summary>
        /// <param name="errMan">Error manager.</param>
        internal AdaptersManager( ErrorManager errMan ) {
            m_errMan = errMan;
        }

        /// <summary>
        /// Selects the specified network adapter.
        /// </summary>
        /// <param name="name">The network adapter name specified as string.</param>
        internal void SelectAdapter( string name ) {
            m_selectedName = name;
            Notify();
        }

        /// <summary>
        /// Configures the network adapter with the network configuration parameters.
        /// </summary>
        /// <param name="config">Network configuration.</param>
        internal void ConfigureAdapter( Configuration.NetworkConfig config ) {
            // Rebind and notify happen only when the adapter's registry key exists. Otherwise
            // nothing happens and no error is set.
            if( SetNetworkConfiguration( config ) ) {
                RebindAdapter();
                Notify();
            }
        }

        /// <summary>
        /// Sets the network configuration for the selected LAN adapter.
        /// </summary>
        /// <param name="config">Network configuration.</param>
        private bool SetNetworkConfiguration( Configuration.NetworkConfig config ) {
            // The path is built from m_selectedName, so SelectAdapter must be called first.
            RegistryKey subKey = Registry.LocalMachine.OpenSubKey( GetRegistryKey(), true );

            if( subKey != null ) {
                //
                // First turn-off the DHCP bit
                //
                subKey.SetValue( "EnableDHCP", 0 );
                subKey.SetValue( "AutoCfg",    0 );
                //
                // Set the corresponding values
                //
                subKey.SetValue( "IpAddress",       config.m_ip );
                subKey.SetValue( "SubnetMask",      config.m_mask );
                subKey.SetValue( "DefaultGateway",  config.m_gateway );
                subKey.SetValue( "DNS",             config.m_DNS );

                // Flushed before closing so the values are on record before RebindAdapter runs.
                subKey.Flush();
                subKey.Close();
            }
            return ( subKey != null );
        }

        /// <summary>
        /// The registry key for the selected adapter.
        /// </summary>
        /// <returns>Registry key.</returns>
        private string GetRegistryKey() {
            // For an adapter named X this gives \comm\X\Parms\Tcpip under HKEY_LOCAL_MACHINE.
            return @"\comm\" + m_selectedName + @"\Parms\Tcpip";
        }

        /// <summary>
        /// Retrieves the network configuration for the selected LAN adapter.
        /// </summary>
        /// <returns>Network configuration.</returns>
        internal Configuration.NetworkConfig GetSelectedAdapterInfo() {
            Configuration.NetworkConfig config = new Configuration.NetworkConfig();
            RegistryKey subKey = Registry.LocalMachine.OpenSubKey( GetRegistryKey(), true );
            if( subKey != null ) {
                // Missing values fall back to the configured defaults. The error is set only when
                // the whole key is missing.
                config.m_gateway    = GetStringValue( subKey, "DefaultGateway", Configuration.Default.Gateway );
                config.m_ip         = GetStringValue( subKey, "IpAddress", Configuration.Default.MasterIP );
                config.m_mask       = GetStringValue( subKey, "SubnetMask", Configuration.Default.NetMask );
                config.m_DNS        = GetStringValue( subKey, "DNS", Configuration.Default.DNS );

                subKey.Close();
            }
            else if( m_errMan != null ) {
                m_errMan.Error = ConnManError.cme_AdapterNotFound;
            }
            return config;
        }

        //
        // This is required due to a bug where network configurations are straight forward
        // string array but one of them sometimes turn out to be of type string (not null term)
        // It happens on de registry instance is empty.
        private string GetStringValue( RegistryKey regKey, string key, string def ) {
            // A MultiString value yields its first element, or the default when the array is
            // empty. Any other kind is converted with ToString. If GetValueKind throws
            // IOException, the default is returned.
            object value = regKey.GetValue( key, def );
            try {
                if( regKey.GetValueKind( key ) == RegistryValueKind.MultiString ) {
                    string[] s = ( string[] )value;
                    return ( s.Length > 0 ) ? s[ 0 ] : def;
                }
                else {
                    return value.ToString();
                }
            }
            catch( IOException ) {
                return def;
            }
        }

        /// <summary>
        /// Rebind to a miniport adapter.
        /// </summary>
        /// <remarks>
        /// 1. Open NDS0: device
        /// 2. Send IOCTL_NDIS_REBIND_ADAPTER IOCTL control code with an input buffer containing the adapter name
        /// 3. Close the device object handle.
        /// </remarks>
        public void RebindAdapter() {            
            IntPtr hNds = ConnectionManager.IO.FileSupport.CreateFile( NDISPInvokes.NDIS_DEVICE_NAME,
                                                 ConnectionManager.IO.FileAccess.All,
                                                 ConnectionManager.IO.FileShare.None,
                                                 ConnectionManager.IO.FileCreateDisposition.OpenExisting,
                                                 NDISUIOPInvokes.FILE_FLAG_OVERLAPPED | NDISUIOPInvokes.FILE_ATTRIBUTE_NORMAL );

            uint dwBytesReturned = 0;
            // UTF-16 needs two bytes per character plus two zero bytes for the terminator. For
            // example, "ABC" gives 8 bytes with the last two left at zero.
            byte[] devNameBytes = new byte[ ( m_selectedName.Length + 1 ) * 2 ];
            System.Text.Encoding.Unicode.GetBytes( m_selectedName,
                                                    0,
                                                    m_selectedName.Length,
                                                    devNameBytes, 0 );           

            if( !NDISUIOPInvokes.DeviceIoControl( hNds,
                                                 NDISPInvokes.IOCTL_NDIS_REBIND_ADAPTER,
                                                 devNameBytes,
                                                 devNameBytes.Length, null, 0, ref dwBytesReturned, IntPtr.Zero ) ) {
                // GetLastError is read before CloseHandle so that the close cannot replace the
                // error code. The handle is closed on both the failure and success paths.
                uint error = NDISUIOPInvokes.GetLastError();
                ConnectionManager.IO.FileSupport.CloseHandle( hNds );
                throw new Exception( string.Format( " DeviceIoControl( IOCTL_NDIS_REBIND_ADAPTER ): Error ({0})",
                                                   error ) );
            }
            ConnectionManager.IO.FileSupport.CloseHandle( hNds );
        }
    }
}
