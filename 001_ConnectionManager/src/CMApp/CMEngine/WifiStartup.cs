using System;
using System.Threading;
using Microsoft.WindowsCE.Forms;
using System.Windows.Forms;

namespace ConnectionManager
{
    class WifiStartup : IEventListener
    {
        private Wifi_ConnectionManager m_cm;
        private ConnectionPolicy m_cp;
        private System.Windows.Forms.Timer m_disableTimeout = new System.Windows.Forms.Timer();

        #region Public Fn
        public WifiStartup(Wifi_ConnectionManager cm, ConnectionPolicy m_pm)
        {
            m_cm = cm;
            m_cp = m_pm;
            m_cm.Register(this);

            m_disableTimeout.Interval = Configuration.Default.AutoReconnectTimer;
            m_disableTimeout.Enabled = false;
            m_disableTimeout.Tick += new EventHandler(DisableTimeout_Tick);
        }

        private void DisableTimeout_Tick(object sender, EventArgs e)
        {
            m_disableTimeout.Enabled = false;
            FileLog.WriteLine("Startup: enabling after timeout...");
            m_cm.SearchForWifiNetworks();
            m_cm.SilentEnable();
            
        }

        public void Start()
        {
            FileLog.WriteLine("Startup: WiFi disabling...");
            m_cm.SilentDisable();
        }
        #endregion


        #region IEventListener Members
        

        void IEventListener.OnConnectionEvent(Wifi_ConnectionManager.WZC_Event e)
        {
            FileLog.WriteLine(this.GetType() + "Manage event:" + e.m_status);
            switch (e.m_status)
            {
                case WZC_Wrapper.WZC_Status.FAILED_ASSOCIATION:
                case WZC_Wrapper.WZC_Status.FAILED_AUTH_NO_RETRY:
                case WZC_Wrapper.WZC_Status.PREFERED_LIST_EXHAUSTED:
                case WZC_Wrapper.WZC_Status.VISIBLE_NETWORK:
                    m_cm.Unregister(this);
                    if (m_cm.DisableForced == true)
                        return;

                    FileLog.WriteLine("Startup: enabling...");
                    m_cm.SearchForWifiNetworks();
                    m_cm.Enable();
                    if (m_cp != null)
                    {
                        m_cp.StartAction();
                    }
                    break;
                case WZC_Wrapper.WZC_Status.FAILED_AUTH_WILL_RETRY:                    
                case WZC_Wrapper.WZC_Status.REAUTHENTICATING:
                    //Do nothing
                    break;
            }
        }

        #endregion
    }
}
