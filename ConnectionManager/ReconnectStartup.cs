/*
 * Starts a device search right away, then asks the connection policy to start its action once,
 * about 500 ms later, on the Windows Forms timer.
 */
using System;

namespace ConnectionManager
{
    class ReconnectStartup
    {
        SearchManager m_sm;
        ConnectionPolicy m_cp;
        System.Windows.Forms.Timer m_timer = new System.Windows.Forms.Timer();
        public ReconnectStartup(SearchManager sm, ConnectionPolicy cp)
        {
            m_sm = sm;
            m_cp = cp;
            m_timer.Interval = 500;
            m_timer.Enabled = false;
            m_timer.Tick += new EventHandler(Timer_Tick);
        }
        void Timer_Tick(object sender, EventArgs e)
        {
            // The timer is disabled before StartAction, so each Start produces exactly one call.
            m_timer.Enabled = false;
            m_cp.StartAction();
        }
        public void Start()
        {
            m_sm.Search();
            m_timer.Enabled = true;
        }
    }
}
