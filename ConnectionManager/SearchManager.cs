/*
 * Runs a periodic Wi-Fi network scan through the shared Wifi_ConnectionManager as a two-state
 * timer machine, and notifies its views after every tick or manual search. An Idle tick only arms
 * the search at a one-second interval. Each Searching tick scans until more than one network is
 * found or the retries run out, then falls back to Idle with the long configured interval. Enable,
 * Disable and DelayedSearch start, stop or jump into the searching phase, and connection events
 * from the Wifi manager are handled only while the timer runs.
 */
using System;
using System.Windows.Forms;

namespace ConnectionManager
{
    class SearchManager : Model, IEventListener
    {
        internal enum SearchStatus
        {
            Idle,
            Searching,
        };

        /// <summary>
        /// Retries allowed per search phase, and the interval in ms between them.
        /// </summary>
        const int RetryTimes = 3;
        const int RETRY_TIMER = 1000;

        private Timer m_searchTimer = new Timer();
        private Wifi_ConnectionManager m_cm;
        private SearchStatus m_searchStatus;
        private int m_retryCountDown;

        /// <summary>
        /// Registers as listener and starts the timer immediately in Idle, so the first scan waits
        /// for one SearchTimer period plus one second.
        /// </summary>
        internal SearchManager(Wifi_ConnectionManager cm)
        {
            m_cm = cm;
            m_cm.Register(this);
            m_searchTimer.Interval = Configuration.Default.SearchTimer;
            m_searchTimer.Enabled = true;
            m_retryCountDown = RetryTimes;
            m_searchTimer.Tick += new EventHandler(SearchTimer_Tick);
        }

        private void SearchTimer_Tick(object sender, EventArgs e)
        {
            switch (m_searchStatus)
            {
                case SearchStatus.Idle:
                    m_searchTimer.Interval = RETRY_TIMER;
                    m_searchStatus = SearchStatus.Searching;
                    break;
                case SearchStatus.Searching:
                    // The countdown is checked first, so no scan runs once it reaches zero.
                    // Starting at 3, scans happen with counts 3, 2 and 1, and the fourth Searching
                    // tick returns to Idle.
                    if (m_retryCountDown == 0 || m_cm.SearchForWifiNetworks() > 1)
                    {
                        m_searchStatus = SearchStatus.Idle;
                        m_retryCountDown = RetryTimes;
                        m_searchTimer.Interval = Configuration.Default.SearchTimer;
                    }
                    else
                    {
                        m_retryCountDown--;
                        m_searchTimer.Interval = RETRY_TIMER;
                    }
                    break;
            }
            Notify();
        }

        internal void Enable()
        {
            if (!m_searchTimer.Enabled)
            {
                FileLog.WriteLine("Search enabled");
                m_searchTimer.Enabled = true;
            }
        }

        internal void DelayedSearch()
        {
            FileLog.WriteLine("Search delayed");
            // Skips the Idle step, so the next scan comes one second later; the retry count is
            // left as it is.
            m_searchStatus = SearchStatus.Searching;
            m_searchTimer.Enabled = true;
            m_searchTimer.Interval = RETRY_TIMER;
        }

        internal void Search()
        {
            m_cm.SearchForWifiNetworks();
            Notify();
        }

        internal void Disable()
        {
            if (m_searchTimer.Enabled)
            {
                FileLog.WriteLine("Search disabled");
                m_searchStatus = SearchStatus.Idle;
                m_searchTimer.Enabled = false;
            }
        }

        internal SearchStatus Status { get { return m_searchStatus; } }
        #region Interface implementation IEventListener

        void IEventListener.OnConnectionEvent(Wifi_ConnectionManager.WZC_Event e)
        {
            FileLog.WriteLine(GetType().ToString() + "Manage event:" + e.m_status.ToString());
            // Events arriving while the timer is stopped are ignored.
            if (!m_searchTimer.Enabled)
                return;
            switch (e.m_status)
            {
                case WZC_Wrapper.WZC_Status.FAILED_ASSOCIATION:
                case WZC_Wrapper.WZC_Status.FAILED_AUTH_NO_RETRY:
                case WZC_Wrapper.WZC_Status.PREFERED_LIST_EXHAUSTED:
                case WZC_Wrapper.WZC_Status.VISIBLE_NETWORK:
                case WZC_Wrapper.WZC_Status.CONFIGURED:
                    Enable();
                    break;
                case WZC_Wrapper.WZC_Status.AUTHENTICATED:
                    break;
                case WZC_Wrapper.WZC_Status.CANCEL_AUTH:
                    break;
                case WZC_Wrapper.WZC_Status.FAILED_AUTH_WILL_RETRY:
                    break;
                case WZC_Wrapper.WZC_Status.REAUTHENTICATING:
                    break;
                case WZC_Wrapper.WZC_Status.ASSOCIATED_REQUIRES_8021X:
                    break;
            }
        }
        #endregion
    }
}
