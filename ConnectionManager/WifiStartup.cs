using System;
using System.Windows.Forms;

namespace ConnectionManager {
    /// <summary>
    /// Manages the power states and compares the state of Wi-Fi manager with Wi-Fi manager from registry.
    /// </summary>
    internal class WifiStartup : IEventListener {
        private Wifi_ConnectionManager  m_cm;
        private ConnectionPolicy        m_cp;
        private Timer                   m_disableTimeout = new Timer();
        /// <summary>
        /// Standard constructor
        /// </summary>
        /// <param name="cm">Reference to Wi-Fi manager.</param>
        /// <param name="cp">Connection policy manager.</param>
        public WifiStartup( Wifi_ConnectionManager cm, ConnectionPolicy cp ) {
            m_cm = cm;
            m_cp = cp;
            // Registering here means events can arrive before Start is called.
            m_cm.Register( this );
            m_disableTimeout.Interval = Configuration.Default.AutoReconnectTimer;
            m_disableTimeout.Enabled = false;
            m_disableTimeout.Tick += new EventHandler( DisableTimeout_Tick );
        }

        /// <summary>
        /// Expired timer callback for disable operation.
        /// </summary>
        /// <param name="sender">Callback sender</param>
        /// <param name="e">Method parameters</param>
        void DisableTimeout_Tick( object sender, EventArgs e ) {
            // Stop first so the tick fires once and does not repeat.
            m_disableTimeout.Enabled = false;
            FileLog.WriteLine( "Startup: enabling after timeout..." );
            m_cm.SearchForWifiNetworks();
            m_cm.SilentEnable();
        }

        /// <summary>
        /// Callback called by WZC event loop.
        /// </summary>
        /// <param name="e">WZC event details.</param>
        /// <remarks>
        /// On failure statuses or a visible network stops listening and, unless Wi-Fi was disabled by the user,
        /// enables Wi-Fi and starts the connection policy.
        /// </remarks>
        void IEventListener.OnConnectionEvent( Wifi_ConnectionManager.WZC_Event e ) {
            FileLog.WriteLine( GetType().ToString() + "Manage event:" + e.m_status.ToString() );
            switch( e.m_status ) {
                case WZC_Wrapper.WZC_Status.FAILED_ASSOCIATION:
                case WZC_Wrapper.WZC_Status.FAILED_AUTH_NO_RETRY:
                case WZC_Wrapper.WZC_Status.PREFERED_LIST_EXHAUSTED:
                case WZC_Wrapper.WZC_Status.VISIBLE_NETWORK:
                    // Unregister before enabling so that later events, including those caused by
                    // the enable itself, cannot run this sequence again; it runs at most once per
                    // instance.
                    m_cm.Unregister( this );
                    // When the user forced Wi-Fi off, the listener is still removed but Wi-Fi
                    // stays disabled and the policy is not started.
                    if( !m_cm.DisableForced ) {
                        FileLog.WriteLine( "Startup: enabling..." );
                        m_cm.SearchForWifiNetworks();
                        m_cm.Enable();
                        // With no policy manager, Wi-Fi is only enabled.
                        if( m_cp != null ) {
                            m_cp.StartAction();
                        }
                    }
                    break;
                // Other statuses leave the listener registered, waiting for a final status.
                default:
                    break;
            }
        }

        /// <summary>
        /// Starts the startup sequence by silently disabling Wi-Fi.
        /// </summary>
        /// <remarks>
        /// Wi-Fi is enabled again from the event callback once a final status is reported.
        /// </remarks>
        public void Start() {
            FileLog.WriteLine( "Startup: WiFi disabling..." );
            m_cm.SilentDisable();
        }
    }
}
