/*
 * Drives the Wi-Fi connection for the connection manager it registers with, keeping the current
 * credentials in m_currentAuthInfo and a status that observers read after each Notify. Connection
 * requests go through Connect, which hands credentials to Wifi_ConnectionManager. Progress then
 * arrives as WZC events in OnConnectionEvent, which marks the link connected, arms a one-shot
 * retry timer, or falls back to automatic reconnection. Automatic reconnection picks a stored
 * network by last-visited SSID or signal strength, and a monitor timer polls for a lost IP address
 * to start it again. All three timers are Windows Forms timers, so their ticks run on the UI
 * thread.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using ExtNETCF;
using Microsoft.Win32;

namespace ConnectionManager
{
    class ConnectionPolicy: Model, IEventListener
    {
 
        /// <summary>
        /// Number of plain reconnect attempts Retry makes before it falls back to a full Connect.
        /// </summary>
        const int SWITCHOFF_COUNTER = 3;

        /// <summary>
        /// Delay in ms before Retry runs after an association or authentication event that left no
        /// IP address yet.
        /// </summary>
        const int TIMER_RETRY = 2000;

        /// <summary>
        /// Delay in ms for the first automatic reconnection tick; later ticks use
        /// Configuration.Default.AutoReconnectTimer.
        /// </summary>
        const int TIMER_RECONNPROC = 1500;

        public int CurrentNetworkIndex
        {
            get { return m_currentNetworkIndex; }
        }

        public string ssid
        {
            get { return m_currentAuthInfo.ssid; }
        }
        
        internal enum ActionType
        {
            AutomaticConnection,
            SimpleConnect
        }

        internal enum ConnectionStatus
        {
            Connecting,
            Connected,
            Disconnected
        }

        private Wifi_ConnectionManager m_cm;
        private PasswordManager m_pman;

        /// <summary>
        /// Network id from Wifi_ConnectionManager.GetNetworkId for the last SSID passed to Connect,
        /// checked against INVALID_NETWORK and ADHOCDEFAULT_NETWORK.
        /// </summary>
        private int m_currentNetworkIndex = Wifi_ConnectionManager.INVALID_NETWORK;


        private ConnectionStatus m_connStatus;
        /// <summary>
        /// Holds its default AutomaticConnection until the first Connect sets SimpleConnect;
        /// StartAction branches on it.
        /// </summary>
        private ActionType m_wifiAction;

        /// <summary>
        /// Connect overwrites these fields in place. DetectAuthInfo hands over a clone or a new
        /// object, so those writes leave the PasswordManager map entry unchanged.
        /// </summary>
        PasswordManager.AuthInfo m_currentAuthInfo = new PasswordManager.AuthInfo();

        /// <summary>
        /// True from construction until a Connect call or an AUTHENTICATED or CONFIGURED event with
        /// an IP address. Failure events restart automatic reconnection only while it is true.
        /// </summary>
        bool m_auto;
        /// <summary>
        /// ChooseNetworks clears and refills this same list on every call, so a list it returned
        /// earlier changes on the next call.
        /// </summary>
        List<PasswordManager.AuthInfo> m_choosed = new List<PasswordManager.AuthInfo>();

        System.Windows.Forms.Timer m_retryTimer;        
        System.Windows.Forms.Timer m_reconnProcTimer;
        System.Windows.Forms.Timer m_monitorConnectionTimer;

        /// <summary>
        /// Counts down in Retry. StartConnect with five arguments, AutomaticConnection and Retry
        /// itself (on reaching zero) reset it to SWITCHOFF_COUNTER.
        /// </summary>
        int m_retryCounter = SWITCHOFF_COUNTER;

        /// <summary>
        /// Registers for WZC events and creates all timers disabled; the monitor interval is read
        /// from the configuration only here.
        /// </summary>
        internal ConnectionPolicy(Wifi_ConnectionManager cm, PasswordManager pman)
        {
            
            this.m_cm = cm;
            this.m_cm.Register(this);

            this.m_pman = pman;
 
            this.m_connStatus = ConnectionStatus.Disconnected;
            this.m_auto = true;

            m_retryTimer = new System.Windows.Forms.Timer();
            m_retryTimer.Enabled = false;
            m_retryTimer.Interval = TIMER_RETRY;            
            m_retryTimer.Tick += new EventHandler(RetryTimer_Tick);

            m_reconnProcTimer = new System.Windows.Forms.Timer();
            m_reconnProcTimer.Enabled = false;
            m_reconnProcTimer.Interval = TIMER_RECONNPROC;            
            m_reconnProcTimer.Tick += new EventHandler(ReconnProcTimer_Tick);

            m_monitorConnectionTimer = new System.Windows.Forms.Timer();
            m_monitorConnectionTimer.Enabled = false;
            m_monitorConnectionTimer.Interval = Configuration.Default.ConnectionMonitorTimer;            
            m_monitorConnectionTimer.Tick += new EventHandler(MonitorConnectionTimer_Tick);

            
        }



        /// <summary>
        /// A SimpleConnect action goes straight to Retry. Otherwise an existing IP address means
        /// the link is already up, so the preferred network's credentials are adopted and the
        /// manager is told of the connection; without an IP address, automatic reconnection starts.
        /// </summary>
        internal void StartAction()
        {

            switch (this.m_wifiAction)
            {
                case ActionType.SimpleConnect:
                    this.Retry();
                    break;
                case ActionType.AutomaticConnection:
                    if (this.HasIPConfigured())
                    {
                        PasswordManager.AuthInfo ai = this.DetectAuthInfo();
                        if (ai != null)
                            m_currentAuthInfo = ai;
                        // m_currentAuthInfo keeps its old value when DetectAuthInfo returns null,
                        // so on a first start the SSID can still be null and no notification is
                        // sent.
                        if (m_currentAuthInfo.ssid != null)
                            this.m_cm.NotifyConnection();
                    }
                    else
                    {
                        StartAutomaticConnection();
                    }
                    break;
            }        

        
        }

        /// <summary>
        /// Builds credentials for the manager's preferred network. If an entry is stored, a clone
        /// is returned; otherwise authentication and encryption come from the manager by network
        /// id, with ad hoc false and no password. Returns null when the preferred SSID is empty.
        /// </summary>
        PasswordManager.AuthInfo DetectAuthInfo()
        {
            string preferred = m_cm.PreferredNetworkSSID;
            if (preferred.CompareTo("") != 0)
            {
                PasswordManager.AuthInfo ai = m_pman.GetAuthInfo(preferred);
                if (ai == null)
                {
                    ai = new PasswordManager.AuthInfo();
                    int id = m_cm.GetNetworkId(preferred);
                    ai.ssid = preferred;
                    ai.authentication = m_cm.GetAuthentication(id);
                    ai.encryption = m_cm.GetEncryption(id);
                    ai.adhoc = false;
                    return ai;
                }
                else
                {
                    return ai.Clone();
                }
                }
            return null;
        }
        /// <summary>
        /// Stops automatic reconnection before connecting by SSID; unlike the five-argument
        /// overload, it keeps the current retry count.
        /// </summary>
        internal bool StartConnect(string ssid)
        {
            this.StopAutomaticConnection();
            return this.Connect(ssid);

        }

        internal void StartConnect(string ssid, bool adhoc, int authentication, int encryption, string pwd)
        {           
            this.m_retryCounter = SWITCHOFF_COUNTER;       		
            this.StopAutomaticConnection();
            this.Connect(ssid, adhoc, authentication, encryption, pwd);            
        }


        /// <summary>
        /// Only arms the reconnection timer, so AutomaticConnection runs on its next tick rather
        /// than at once.
        /// </summary>
        internal void StartAutomaticConnection()
        {
            FileLog.WriteLine("Start Automatic Connection");            
            m_reconnProcTimer.Enabled = true;
            this.Notify();
        }
        void StopAutomaticConnection()
        {
            FileLog.WriteLine("Stop Automatic Connection");            
            m_reconnProcTimer.Enabled = false;
        }


        /// <summary>
        /// Connects to a known SSID with stored credentials. Returns false when the manager has no
        /// id for the SSID, or when nothing is stored and the SSID is not the default ad hoc
        /// network. In that case only m_auto, the monitor timer and the network index have changed.
        /// </summary>
        internal bool Connect(string ssid)
        {
            this.m_auto = false;
            this.m_monitorConnectionTimer.Enabled = false;
            this.m_currentNetworkIndex = this.m_cm.GetNetworkId(ssid);
            FileLog.WriteLine(string.Format("Connecting... Connect(string {0})", ssid));
            if (m_currentNetworkIndex != Wifi_ConnectionManager.INVALID_NETWORK)
            {
                PasswordManager.AuthInfo ai = this.m_pman.GetAuthInfo(ssid);
                if (ai != null)
                {
                    this.m_connStatus = ConnectionStatus.Connecting;
                    this.Connect(ssid, ai.adhoc, ai.authentication, ai.encryption, ai.pwd);
                    return true;
                }
                else if (m_currentNetworkIndex == Wifi_ConnectionManager.ADHOCDEFAULT_NETWORK)
                {
                    this.m_connStatus = ConnectionStatus.Connecting;
                    this.Connect(ssid,  m_cm.AdHocDefaultInfo.InfrastructureMode == (int)Wifi_InfrastructureModes.wifiim_ADHOC, this.m_cm.Authentication, this.m_cm.Encryption, "");
                    this.Store();
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Copies the credentials into m_currentAuthInfo, marks the action SimpleConnect and the
        /// status Connecting, then asks the manager to connect and notifies observers.
        /// </summary>
        internal void Connect(string ssid, bool adhoc, int authentication, int encryption, string pwd)
        {
            this.m_monitorConnectionTimer.Enabled = false;
            this.m_currentNetworkIndex = this.m_cm.GetNetworkId(ssid);
            this.m_auto = false;
            // Computed before m_currentAuthInfo is overwritten. Reconnecting to the same SSID
            // while the manager is enabled runs WifiStartup instead of a new connect, and returns
            // without Notify.
            bool alreadyConnected = (ssid.CompareTo(m_currentAuthInfo.ssid) == 0) && this.m_cm.IsEnabled;
            m_currentAuthInfo.ssid = ssid;
            m_currentAuthInfo.pwd = pwd;
            m_currentAuthInfo.authentication = authentication;
            m_currentAuthInfo.encryption = encryption;
            m_currentAuthInfo.adhoc = adhoc;
            this.m_wifiAction = ActionType.SimpleConnect;
            this.m_connStatus = ConnectionStatus.Connecting;
            if (ssid == this.m_cm.AdHocDefaultInfo.Ssid)
                this.Store();
            if (alreadyConnected)
            {
                WifiStartup ws = new WifiStartup(m_cm, this);                
                ws.Start();
                return;
            }
            FileLog.WriteLine("Connecting..." + this.m_currentAuthInfo.ToString());
            this.m_cm.Connect(this.m_currentAuthInfo.ssid, 
                              this.m_currentAuthInfo.adhoc, 
                              this.m_currentAuthInfo.authentication, 
                              this.m_currentAuthInfo.encryption, 
                              this.m_currentAuthInfo.pwd);
            this.Notify();
        }
        /// <summary>
        /// With an IP address the link counts as connected: monitoring starts and the credentials
        /// are stored. Otherwise the post-decrement allows three plain manager connects, with the
        /// counter at 3, 2 and 1. On the fourth call, at 0, the counter goes back to 3 and the full
        /// Connect runs again.
        /// </summary>
        void Retry()
        {
            if (this.HasIPConfigured())
            {
                m_connStatus = ConnectionStatus.Connected;
                m_monitorConnectionTimer.Enabled = true;
                this.Store();                
                this.Notify();
                return;
            }
            this.m_connStatus = ConnectionStatus.Connecting;
            FileLog.WriteLine("Retrying..." + this.m_currentAuthInfo.ToString());
            if (m_retryCounter-- != 0)
            {
                this.m_cm.Connect(this.m_currentAuthInfo.ssid,
                                  this.m_currentAuthInfo.adhoc,
                                  this.m_currentAuthInfo.authentication,
                                  this.m_currentAuthInfo.encryption,
                                  this.m_currentAuthInfo.pwd);
            }
            else
            {
                m_retryCounter = SWITCHOFF_COUNTER;
                Connect(this.m_currentAuthInfo.ssid,
                        this.m_currentAuthInfo.adhoc,
                        this.m_currentAuthInfo.authentication,
                        this.m_currentAuthInfo.encryption,
                        this.m_currentAuthInfo.pwd);             
            
            }
        }

        /// <summary>
        /// Collects stored credentials that have a password for the visible networks, ordered by
        /// ascending Rssi, lowest first.
        /// </summary>
        List<PasswordManager.AuthInfo> ChooseNetworks(Wifi_ConnectionManager.Wifi_Info[] networks)
        {
            List<Wifi_ConnectionManager.Wifi_Info> networksL = new List<Wifi_ConnectionManager.Wifi_Info>();

            this.m_choosed.Clear();
            if (networks.Length > 0)
            {                
                foreach (Wifi_ConnectionManager.Wifi_Info netinfo in networks)
                {
                    PasswordManager.AuthInfo ai = this.m_pman.GetAuthInfo(netinfo.Ssid);
                    if (ai != null)
                    {
                        if (ai.pwd != null)
                            networksL.Add(netinfo);
                    }
                }
             }
            networksL.Sort(delegate(Wifi_ConnectionManager.Wifi_Info a, Wifi_ConnectionManager.Wifi_Info b)
            { return a.Rssi.CompareTo(b.Rssi); });
             

            foreach (Wifi_ConnectionManager.Wifi_Info netinfo in networksL)
            {
                this.m_choosed.Add(this.m_pman.GetAuthInfo(netinfo.Ssid));
            }
            return this.m_choosed;
        }


        /// <summary>
        /// Considers only networks whose stored credentials have a password. The last visited SSID
        /// wins at once if its signal is above wifis_VeryLow; otherwise strongerSignal keeps the
        /// strongest one seen so far. With no candidate, or when the manager is not initialized,
        /// the reconnection timer is armed to try again.
        /// </summary>
        void AutomaticConnection()
        {
            Wifi_ConnectionManager.Wifi_Info strongerw = null;
            PasswordManager.AuthInfo rawai = null;
            PasswordManager.AuthInfo maxai = null;
            bool configFound = false;
            Wifi_ConnectionManager.Wifi_Info[] networks = m_cm.Networks;
            string lastssid = this.m_pman.LastStoredAuthInfo;
            // A fresh attempt gets the full retry count, and monitoring stops until a connection
            // is confirmed again.
            this.m_retryCounter = SWITCHOFF_COUNTER;
            m_monitorConnectionTimer.Enabled = false;
            if (m_cm.Initialized)
            {
                foreach (Wifi_ConnectionManager.Wifi_Info netinfo in this.m_cm.Networks)
                {
                    rawai = m_pman.GetAuthInfo(netinfo.Ssid);
                    if (rawai != null)
                    {
                        if (rawai.pwd != null)
                        {
                            configFound = true;
                            FileLog.WriteLine("Checking " + netinfo.Ssid);
                            if (lastssid != null)
                            {
                                if ((netinfo.Ssid.CompareTo(lastssid) == 0) && (netinfo.Rssi > Wifi_SignalLevels.wifis_VeryLow))
                                { 
                                    FileLog.WriteLine(string.Format("Choosed last visited {0}", netinfo.Ssid));
                                    strongerw = netinfo;
                                    maxai = rawai;
                                    break;
                                }
                                else
                                {
                                    strongerw = netinfo.strongerSignal(strongerw);
                                    if (strongerw == netinfo)
                                    {
                                        FileLog.WriteLine(string.Format("Choosed stronger signal ssid {0}", rawai.ssid));
                                        maxai = rawai; 
                                    }
                                }
                            }
                            else
                            {
                                strongerw = netinfo.strongerSignal(strongerw);
                                if (strongerw == netinfo)
                                {
                                    FileLog.WriteLine(string.Format("Choosed stronger signal ssid {0}", rawai.ssid));
                                    maxai = rawai;
                                }
                            }
                      }
                    }
                }
            
            }
            if (configFound)
            {
                this.Connect(maxai.ssid,  maxai.adhoc, maxai.authentication, maxai.encryption, maxai.pwd);
            }
            else
            {
                m_reconnProcTimer.Enabled = true;
            }            
        }

        /// <summary>
        /// The password manager validates the credentials and records the last visited SSID. Every
        /// exception, including one from the registry read below, is swallowed, so timer and event
        /// handlers calling this never see it.
        /// </summary>
        internal void Store()
        {
            try
            {
                m_pman.UpdateInfo(m_currentAuthInfo);
                RegistryKey rkey = Registry.LocalMachine.OpenSubKey("\\SOFTWARE\\Microsoft\\WZCSVC\\Parameters\\Interfaces\\UFMP1");
                int controlflag = Convert.ToInt32(rkey.GetValue("ControlFlags", 0).ToString());
                rkey.Flush();
                rkey.Close();
            }
            catch (System.Exception)
            {
            }
        }

        bool HasIPConfigured()
        {
            return m_cm.HasIPConfigured();
        }




        /// <summary>
        /// One-shot: it is disabled before Retry, and connection events enable it again when
        /// needed.
        /// </summary>
        private void RetryTimer_Tick(object sender, EventArgs e)
        {
            m_retryTimer.Enabled = false;
            this.Retry();
        }

        /// <summary>
        /// Also one-shot. The new interval applies from the next time the timer is enabled, after
        /// the first 1500 ms delay.
        /// </summary>
        private void ReconnProcTimer_Tick(object sender, EventArgs e)
        {
            m_reconnProcTimer.Interval = Configuration.Default.AutoReconnectTimer;
            m_reconnProcTimer.Enabled = false;
            this.AutomaticConnection();
        }

        /// <summary>
        /// Polls for the IP address. Losing it stops monitoring and starts a new automatic
        /// connection; otherwise the timer keeps running.
        /// </summary>
        private void MonitorConnectionTimer_Tick(object sender, EventArgs e)
        {
            if (!this.HasIPConfigured())
            {
                m_monitorConnectionTimer.Enabled = false;
                this.AutomaticConnection();

            }
            else
            {
                m_monitorConnectionTimer.Enabled = true;
            }
        } 

        internal ConnectionStatus Status
        {
            get { return m_connStatus; }
        }


        /// <summary>
        /// Turns WZC status changes into the connection state, the timers to arm, and observer
        /// notifications.
        /// </summary>
        void IEventListener.OnConnectionEvent(Wifi_ConnectionManager.WZC_Event e)
        {
            FileLog.WriteLine(this.GetType().ToString() + "Manage event:" + e.m_status.ToString());
            switch (e.m_status)
            {
                // If an IP address is present the link is connected; otherwise the retry timer
                // checks again after two seconds. The credentials are stored in both cases.
                case WZC_Wrapper.WZC_Status.AUTHENTICATED:
                    if (this.HasIPConfigured())
                    {
                        this.m_connStatus = ConnectionStatus.Connected;
                        this.m_monitorConnectionTimer.Enabled = true;
                        this.m_auto = false;
                        this.Notify();
                    }
                    else
                       this.m_retryTimer.Enabled = true;
                    this.Store();
                    break;
                
                case WZC_Wrapper.WZC_Status.ASSOCIATING:
                case WZC_Wrapper.WZC_Status.AUTHENTICATING:
                    this.m_connStatus = ConnectionStatus.Connecting;
                    this.Notify();
                    break;
                // Only open and shared authentication arm the retry timer on association; other
                // modes wait for AUTHENTICATED or CONFIGURED.
                case WZC_Wrapper.WZC_Status.SUCCESSFUL_ASSOCIATION:
                    if ((this.m_currentAuthInfo.authentication == (int)Wifi_AutenthicationModes.wifiama_OPEN
                        || this.m_currentAuthInfo.authentication == (int)Wifi_AutenthicationModes.wifiama_SHARED)
                        )
                        m_retryTimer.Enabled = true;
                    break;
                // These failures, and a visible-network report, mark the link disconnected;
                // automatic reconnection restarts only while m_auto is still true.
                case WZC_Wrapper.WZC_Status.FAILED_ASSOCIATION:
                case WZC_Wrapper.WZC_Status.FAILED_AUTH_NO_RETRY:
                case WZC_Wrapper.WZC_Status.PREFERED_LIST_EXHAUSTED:
                case WZC_Wrapper.WZC_Status.VISIBLE_NETWORK:                    
                    this.m_connStatus = ConnectionStatus.Disconnected;
                    if (this.m_auto)
                    m_reconnProcTimer.Enabled = true;
                    this.Notify();
                    break;
                
                // Store and the monitor start only on the change to Connected, so repeated
                // CONFIGURED events just notify.
                case WZC_Wrapper.WZC_Status.CONFIGURED:
                    if (this.HasIPConfigured())
                    {
                        if (this.m_connStatus != ConnectionStatus.Connected)
                        {
                            this.m_connStatus = ConnectionStatus.Connected;
                            this.m_monitorConnectionTimer.Enabled = true;
                            this.Store();
                            this.m_auto = false;
                        }
                        this.Notify();
                    }
                    else 
                        m_retryTimer.Enabled = true;
                    break;                


            }
        }




    }
}
