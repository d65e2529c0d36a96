/*
 * Wraps the WZC native calls to scan for Wi-Fi networks, describe them, connect, and report
 * status, notifying observers through Model.Notify and registered IEventListener objects.
 * Construction builds a synthetic ad hoc entry named after the device model and ID, initializes
 * WZC and starts a UI timer. On each tick the timer drains queued WZC events and dispatches them.
 * SearchForWifiNetworks rebuilds an SSID-to-index map from a fresh scan, adds the ad hoc entry at
 * index -1, and sets a flag and notifies when the sorted list differs. Per-network getters route
 * index -1 to the ad hoc entry and any other index to WZC. It also toggles the service, keeps an
 * enabled flag in the registry and finds the Wi-Fi IP by excluding other adapters' addresses.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Collections.Generic;
using Microsoft.Win32;
using System.Net;
using System.Net.NetworkInformation;



namespace ConnectionManager
{
    internal class Wifi_ConnectionManager : Model
    {
        /// <summary>
        /// Returned by the lookups when an SSID is null or not in the map. ToSignalLevel also uses
        /// it as the floor: strengths below -100 mean no signal.
        /// </summary>
        public const int INVALID_NETWORK = -100;
        /// <summary>
        /// Index reserved for the ad hoc entry. The scan loop only stores indices from 0 upward, so
        /// this value never collides with a scanned network.
        /// </summary>
        public const int ADHOCDEFAULT_NETWORK = -1;

        private const int WZC_SIGNAL_STRENGTH_SAMPLES = 20;

        /// <summary>
        /// Maps each SSID to its WZC scan index. When an SSID repeats, the first index seen wins.
        /// </summary>
        private Dictionary<string, int> m_networkMap;
        private string m_selectedNetwork;

        /// <summary>
        /// These space-filled strings are passed to WZC calls as output buffers, and their results
        /// are read only up to the first '\0'.
        /// </summary>
        private string m_preferredNetwork = new string(' ', 40);
        
        private string m_ssid = new string(' ', 40);
        private string m_statusString = new string(' ', 80);

        private List<WZC_Event> m_events = new List<WZC_Event>();
        private List<IEventListener> m_eventListners = new List<IEventListener>();
        /// <summary>
        /// Unregister only queues a listener here. Removing it from m_eventListners while
        /// NotifyListners is looping over that list would make the foreach throw
        /// InvalidOperationException.
        /// </summary>
        private List<IEventListener> m_toBeRemoved = new List<IEventListener>();

        private System.Windows.Forms.Timer m_statusUpdateTimer;


        private ErrorManager m_errorManager;


        private AdaptersManager m_adapterManager = new AdaptersManager(null);

        private Wifi_Info m_adHocDefaultInfo;

        /// <summary>
        /// Set by SearchForWifiNetworks when the sorted list differs. GetNetworks clears it, so any
        /// read of Networks resets it.
        /// </summary>
        private bool m_networkUpdated;

        private bool m_initialized;

        private WZC_Event m_currentEvent;

        /// <summary>
        /// True after Disable until Enable; SilentEnable and SilentDisable leave it unchanged.
        /// </summary>
        private bool m_disableForced;

        internal class WZC_Event
        {
            internal WZC_Wrapper.WZC_Status m_status;
            internal string m_statusString;
            internal string m_ssid;


            internal WZC_Event(string stStr, string ssid, int status)
            {
                // Those strings are not nul terminated...
                m_statusString = string.Copy(stStr.Split('\0')[0]);
                m_status = (WZC_Wrapper.WZC_Status)status;
                m_ssid = string.Copy(ssid.Split('\0')[0]);
            }
        }

        internal class Wifi_Info
        {
            private int m_idx;
            private string m_ssid;
            private Wifi_SignalLevels m_rssi;
            private int m_authentication;
            private int m_encryption;
            private int m_infrastructureMode;

            internal Wifi_Info(string ssid, Wifi_SignalLevels rssi, int authentication, int encryption, int infrastructureMode, int idx)
            {
                m_rssi = rssi;
                m_ssid = ssid;
                m_authentication = authentication;
                m_encryption = encryption;
                m_infrastructureMode = infrastructureMode;
                m_rssi = rssi;
                m_idx = idx;
            }

            internal string Ssid
            {
                get { return m_ssid; }
            }

            internal Wifi_SignalLevels Rssi
            {
                get { return m_rssi; }
            }

            internal int Authentication
            {
                get { return m_authentication; }
            }

            internal int  Encryption
            {
                get { return m_encryption; }
            }

            internal int InfrastructureMode
            {
                get { return m_infrastructureMode; }
            }

            internal int Index
            {
                get { return m_idx; }
            }

            /// <summary>
            /// Returns this when choosed is null or has a lower Rssi, and on a tie keeps choosed.
            /// The comparison uses the enum's numeric order, so a higher value counts as stronger.
            /// </summary>
            internal Wifi_Info strongerSignal(Wifi_Info choosed)
            {
                if ((choosed == null) || ( choosed.Rssi < m_rssi))
                    return this;
                else
                    return choosed;
            }

            /// <summary>
            /// Orders by Rssi descending, then SSID ascending. Example: Excellent "B" sorts before
            /// Good "A", and two Good entries sort "A" before "B".
            /// </summary>
            internal class SignalLevelComparer : System.Collections.IComparer
            {
                public int Compare(Object x, Object y)
                {
                    Wifi_Info wix = (Wifi_Info)x;
                    Wifi_Info wiy = (Wifi_Info)y;
                    int relLevel = wiy.Rssi.CompareTo(wix.Rssi);
                    
                    if (0 == relLevel)
                        return wix.Ssid.CompareTo(wiy.Ssid);
                    else
                        return relLevel;
                }
            } 
        }


        /// <summary>
        /// The ad hoc SSID is the model name, "-", then the platform device ID. The struct size is
        /// passed so the native call knows how much it may fill.
        /// </summary>
        internal Wifi_ConnectionManager(ErrorManager err)
        {
            m_errorManager = err;
            string nameDeviceID = DeviceManager.GetModelName();
            DeviceManager.PLATFORMINFO pf = new DeviceManager.PLATFORMINFO();
            int iSize = Marshal.SizeOf(pf);
            DeviceManager.GetPlatformInfo(out pf, iSize);
            nameDeviceID += "-" + pf.GetDeviceID();

            m_adHocDefaultInfo = new Wifi_Info(nameDeviceID, Wifi_SignalLevels.wifis_Excellent, (int)Wifi_AutenthicationModes.wifiama_OPEN, (int)Wifi_EncryptionType.wifiet_NONE, (int)Wifi_InfrastructureModes.wifiim_ADHOC, ADHOCDEFAULT_NETWORK);
            initialize();
        }

        /// <summary>
        /// Runs when the garbage collector finalizes this object, shutting WZC down.
        /// </summary>
        ~Wifi_ConnectionManager()
        {
            WZC.FinalizeZeroConfig();
        }

        public  Wifi_Info AdHocDefaultInfo
        {
            get { return m_adHocDefaultInfo; }
        }

        /// <summary>
        /// If WZC fails to start, no timer is created and m_initialized stays false, so IsEnabled
        /// reports false. The error is recorded in the error manager.
        /// </summary>
        private void initialize()
        {
            m_networkMap = new Dictionary<string, int>();

            if (WZC.InitZeroConfig())
            {
                FileLog.WriteLine("WZC Initializing!");
                m_initialized = true;
                // Como la task del wificontroller espera la interrupcion del WZC para saber cuando hay un cambio de estado, es maś facil hacer un timer que chequee el estado.
                // Antes de HARD doce, no habia timer, y habia un evento que mandaba un timerinterupt para despertar al task del wificontroller
                m_statusUpdateTimer = new System.Windows.Forms.Timer();
                m_statusUpdateTimer.Interval = (int)UpdatesInterval.UCItimerOnConnections;
                m_statusUpdateTimer.Tick += new EventHandler(StatusUpdateTick);
                m_statusUpdateTimer.Enabled = true;
                // Primes the preferred-network buffer right after startup.
                WZC.GetPreferredNetworkSSID((int)WiFiSet.etMaxLenghtSSID, m_preferredNetwork);
            }
            else
            {
                m_errorManager.Error = ConnManError.cme_WiFiModuleNotInialized;
            }
        }

        /// <summary>
        /// Each listener's exception is logged and swallowed, so one failing listener does not stop
        /// the rest from being called.
        /// </summary>
        private void NotifyListners(WZC_Event wZC_Event)
        {
            foreach (IEventListener listner in m_eventListners)
            {
                try
                {
                    listner.OnConnectionEvent(wZC_Event);
                }
                catch (Exception e)
                {
                    FileLog.WriteLine(e.ToString());
                }
            }
        }

        /// <summary>
        /// Does nothing unless a Wi-Fi IP is found and a preferred SSID is known. The event it
        /// builds stays as CurrentEvent until the next timer tick clears it.
        /// </summary>
        internal void NotifyConnection()
        {
            if (HasIPConfigured())
            {
                string ssid = PreferredNetworkSSID;
                if (ssid.CompareTo("") != 0)
                {
                    m_currentEvent = new WZC_Event("Connected to " + ssid + " with IP:" + WifiConfiguredIP(), ssid,
                        (int)WZC_Wrapper.WZC_Status.CONFIGURED);
                    NotifyListners(m_currentEvent);
                    // Para que muestre el mensaje en la barra de states
                    Notify();
                }
            }
        }

        internal void Register(IEventListener listner)
        {
            m_eventListners.Add(listner);
        }

        /// <summary>
        /// Removal happens in RemoveHandlers after the next dispatched event, so until then the
        /// listener still receives notifications.
        /// </summary>
        internal void Unregister(IEventListener listner)
        {
            m_toBeRemoved.Add(listner);
        }

        private void RemoveHandlers()
        {
            foreach (IEventListener listner in m_toBeRemoved)
            {
                m_eventListners.Remove(listner);
            }
            m_toBeRemoved.Clear();
        }

        /// <summary>
        /// Reads all queued events between BeginReadEvents and EndReadEvents, reverses the batch,
        /// then dispatches each one. Each event is sent to listeners, followed by pruning of
        /// unregistered listeners and a model Notify, with CurrentEvent set to that event during
        /// the dispatch. Afterwards CurrentEvent is null and the batch is cleared.
        /// </summary>
        private void StatusUpdateTick(object sender, EventArgs e)
        {
            string ssid = new string(' ', (int)WiFiSet.etMaxLenghtSSID);
            int status = 0;
            int eventCount = WZC.BeginReadEvents();
            while (eventCount > 0)
            {
                status = WZC.GetEvent(m_statusString, ssid);
                // m_statusString is refilled on every call, so the Status property shows the raw
                // text of the last event read.
                m_events.Add(new WZC_Event(m_statusString, ssid, status));
                eventCount--;
            }
            WZC.EndReadEvents();
            // Orden cronologico invertido
            m_events.Reverse();
            foreach (WZC_Event ev in m_events)
            {
                m_currentEvent = ev;
                NotifyListners(m_currentEvent);
                RemoveHandlers();
                Notify();
            }

            m_currentEvent = null;
            
            m_events.Clear();
        }

        /// <summary>
        /// Every assignment calls Notify, even when the value is unchanged.
        /// </summary>
        internal String SelectedNetworkSSID
        {
            get
            {
                return m_selectedNetwork;
            }
            set
            {
                m_selectedNetwork = value;
                Notify();
            }
        }

        /// <summary>
        /// Unknown or null selections give NoSignal here, and the next three properties return
        /// INVALID_NETWORK (-100) in that case.
        /// </summary>
        internal Wifi_SignalLevels RSSI
        {
            get
            {
                int networkId = 0;
                if ((m_selectedNetwork != null) && (m_networkMap.TryGetValue(m_selectedNetwork, out networkId)))
                {
                    return GetRSSI(networkId);
                }
                else
                    return Wifi_SignalLevels.wifis_NoSignal;
            }
        }

        internal int Authentication
        {
            get
            {
                int networkId = 0;
                if ((m_selectedNetwork != null) && (m_networkMap.TryGetValue(m_selectedNetwork, out networkId)))
                {
                    return GetAuthentication(networkId);
                }
                else
                    return INVALID_NETWORK;
            }
        }

        internal int Encryption
        {
            get
            {
                int networkId = 0;
                if ((m_selectedNetwork != null) && (m_networkMap.TryGetValue(m_selectedNetwork, out networkId)))
                {
                    return GetEncryption(networkId);
                }
                else
                    return INVALID_NETWORK;
            }
        }

        internal int InfrastructureMode
        {
            get
            {
                int networkId = 0;
                if ((m_selectedNetwork != null) && (m_networkMap.TryGetValue(m_selectedNetwork, out networkId)))
                {
                    return GetInfrastructureMode(networkId);
                }
                else
                    return INVALID_NETWORK;
            }
        }

        internal int GetNetworkId(string ssid)
        {
            int networkId = 0;
            if ((ssid != null) && (m_networkMap.TryGetValue(ssid, out networkId)))
                return networkId;
            else
                return INVALID_NETWORK;
        }

        internal int GetAuthentication(string ssid)
        {
            int networkId = 0;
            if ((ssid != null) && (m_networkMap.TryGetValue(ssid, out networkId)))
                return GetAuthentication(networkId);
            else
                return INVALID_NETWORK;
        }
        internal int GetEncryption(string ssid)
        {
            int networkId = 0;
            if ((ssid != null) && (m_networkMap.TryGetValue(ssid, out networkId)))
                return GetEncryption(networkId);
            else
                return INVALID_NETWORK;
        }


        /// <summary>
        /// The ad hoc entry is always accepted. Other networks are rejected only when their
        /// authentication is WPA or WPA2 without PSK, and a rejection records
        /// cme_WifiAuthNotSupported.
        /// </summary>
        internal bool IsSupportedNetwork(String ssid)
        {
            bool isOk = false;
            if (m_adHocDefaultInfo.Ssid == ssid)
            {
                // ok
                isOk = true;
            }
            else
            {
                int idx = GetNetworkId(ssid);
                int auth = GetAuthentication(idx);
                isOk = (auth != (int)Wifi_AutenthicationModes.wifiama_WPA) && ( auth != (int)Wifi_AutenthicationModes.wifiama_WPA2);

                if (!isOk)
                {
                    m_errorManager.SetError(ConnManError.cme_WifiAuthNotSupported);
                }
            }
           return isOk;
        }

        /// <summary>
        /// Returns the shared m_ssid buffer, whose content may continue past a '\0', so callers cut
        /// at the first '\0'. Returns "" when WZC reports failure.
        /// </summary>
        internal string GetSSID(int idx)
        {
            if (m_adHocDefaultInfo.Index == idx)
            {
                m_ssid = m_adHocDefaultInfo.Ssid;
            }
            else
            {
                if (!WZC.GetNetworkSSID(idx, m_ssid))
                    return "";
            }
            return m_ssid;
        }

        internal Wifi_SignalLevels GetRSSI(int idx)
        {
            if (m_adHocDefaultInfo.Index == idx)
            {
                return m_adHocDefaultInfo.Rssi;
            }
            else
            {
                 return ToSignalLevel(WZC.GetNetworkRSSI(idx));
            }
        }

        internal int GetAuthentication(int idx)
        {

            if (m_adHocDefaultInfo.Index == idx)
            {
                return m_adHocDefaultInfo.Authentication;
            }
            else
            {
                return WZC.GetNetworkAuthentication(idx);
            }
        }

        internal int GetEncryption(int idx)
        {
            if (m_adHocDefaultInfo.Index == idx)
            {
                return m_adHocDefaultInfo.Encryption;
            }
            else
            {
                return WZC.GetNetworkEncryption(idx);
            }
        }

        internal int GetInfrastructureMode(int idx)
        {
            if (m_adHocDefaultInfo.Index == idx)
            {
                return m_adHocDefaultInfo.InfrastructureMode;
            }
            else
            {
                return WZC.GetNetworkInfrastructureMode(idx);
            }
        }

        /// <summary>
        /// Sorts both arrays in place and compares SSIDs position by position, so a change of
        /// signal level alone can count as a change. Example: old [A Good, B Low] sorts to A, B;
        /// new [A Low, B Good] sorts to B, A; position 0 differs, so this returns true.
        /// </summary>
        private bool NetworksChanged(Wifi_ConnectionManager.Wifi_Info[] oldList, Wifi_ConnectionManager.Wifi_Info[] newList)
        {
            Wifi_Info.SignalLevelComparer sorter = new Wifi_Info.SignalLevelComparer();

            if (oldList.Length == newList.Length)
            {
                System.Array.Sort(newList, sorter);
                System.Array.Sort(oldList, sorter);

                for (int idx = 0; idx < oldList.Length; idx++)
                {
                    if (oldList[idx].Ssid.CompareTo( newList[idx].Ssid) != 0)
                        return true;
                }

                return false;
            }
            else
                return true;
        }

        /// <summary>
        /// Besides copying the keys, this clears the update flag, so reading Networks acknowledges
        /// a change.
        /// </summary>
        private string[] GetNetworks()
        {
            string[] networks = new string[m_networkMap.Count];

            m_networkMap.Keys.CopyTo(networks, 0);
            m_networkUpdated = false;

            return networks;
        }

        /// <summary>
        /// Maps raw strength to levels: below -100 is NoSignal, -100 to -82 is VeryLow, -81 to -72
        /// is Low, -71 to -68 is Good, -67 to -58 is VeryGood, and -57 or above is Excellent.
        /// Example: -70 is not below -71 but is below -67, so it is Good.
        /// </summary>
        private Wifi_SignalLevels ToSignalLevel(int signalStrength)
        {
            Wifi_SignalLevels wifiSignal = Wifi_SignalLevels.wifis_NoSignal;
            // rssi to power level
            // Wifi Network Signal Strength; range: [-100, -50], -100: less signal; -50: more signal; doesn't include 0.
            if (signalStrength < INVALID_NETWORK)
            {
                wifiSignal = Wifi_SignalLevels.wifis_NoSignal;
            }
            else
            {
                if (signalStrength < -81)
                {
                    wifiSignal = Wifi_SignalLevels.wifis_VeryLow;
                }
                else
                {
                    if (signalStrength < -71)
                    {
                        wifiSignal = Wifi_SignalLevels.wifis_Low;
                    }
                    else
                    {
                        if (signalStrength < -67)
                        {
                            wifiSignal = Wifi_SignalLevels.wifis_Good;
                        }
                        else
                        {
                            if (signalStrength < -57)
                            {
                                wifiSignal = Wifi_SignalLevels.wifis_VeryGood;
                            }
                            else
                            {
                                wifiSignal = Wifi_SignalLevels.wifis_Excellent;
                            }
                        }
                    }
                }
            }

            return wifiSignal;
        }

        /// <summary>
        /// Returns the preferred SSID up to its first '\0', or "" when WZC reports failure.
        /// </summary>
        internal String PreferredNetworkSSID
        {
            get
            {
                if (WZC.GetPreferredNetworkSSID((int)WiFiSet.etMaxLenghtSSID, m_preferredNetwork))
                    return m_preferredNetwork.Substring(0,m_preferredNetwork.IndexOfAny(new char[]{'\0'}));
                else 
                    return "";
            }
        }

        internal bool NetworkUpdated
        {
            get
            {
                return m_networkUpdated;
            }
        }

        /// <summary>
        /// Sized to the map count, with the ad hoc entry first and the scanned networks after it,
        /// sorted by signal then SSID. Example: map {Home:0, Cafe:2, ad hoc:-1} gives [ad hoc, then
        /// Home and Cafe sorted]. The loop skips negative indices so the ad hoc entry is not added
        /// twice, and an empty map gives an empty array.
        /// </summary>
        internal Wifi_Info[] Networks
        {
            get
            {
                Wifi_Info[] wifiInfo = new Wifi_Info[m_networkMap.Count];

                int index = 0;
                if (m_networkMap.Count > 0)
                {
                    wifiInfo[index] = m_adHocDefaultInfo;
                    index++;

                    List<Wifi_Info> infoList = new List<Wifi_Info>();
                    foreach (string ssid in GetNetworks())
                    {
                        int idx = m_networkMap[ssid];
                        if (idx >= 0)
                            infoList.Add(
                                new Wifi_Info(ssid, GetRSSI(idx), GetAuthentication(idx), GetEncryption(idx), GetInfrastructureMode(idx), idx));
                    }

                    Wifi_Info.SignalLevelComparer sorter = new Wifi_Info.SignalLevelComparer();
                    Wifi_Info[] netList = infoList.ToArray();
                    Array.Sort(netList, sorter);

                    Array.Copy(netList, 0, wifiInfo, index, netList.Length);


                }

                return wifiInfo;
            }
        }

        internal WZC_Event CurrentEvent
        {
            get { return m_currentEvent; }
        }

        internal bool Initialized
        {
            get { return m_initialized; } 
        }

        internal string Status
        {
            get { return m_statusString; }
        }
        
        internal void DisconnectAll()
        {
            WZC.DisconnectAll();
        }

        internal void StoreWifiStatusOnRegistry()
        {
            RegistryKey regServKey = Registry.LocalMachine.OpenSubKey(@"\SOFTWARE\Microsoft\WZCSVC\Parameters\Interfaces\UFMP1");
            // Key valid always
            int controlFlags = Convert.ToInt32(regServKey.GetValue("ControlFlags", "").ToString());
            regServKey.Flush();
            regServKey.Close();

            RegistryKey regKey = Registry.LocalMachine.CreateSubKey(@"\SOFTWARE\Apps\Evsarix\ChartPlotter\ConnectionInfo");
            // Stores "1" or "0" from IsEnabled, so an uninitialized manager stores "0".
            regKey.SetValue("WifiEnabled", IsEnabled ? "1" : "0");
            regKey.Flush();
            regKey.Close();
        }

        /// <summary>
        /// Returns 1 or 0, defaulting to 0 when the value is absent. CreateSubKey creates the key
        /// if it does not exist yet.
        /// </summary>
        internal int GetWifiStatusFromRegistry()
        {
            RegistryKey regKey = Registry.LocalMachine.CreateSubKey(@"\SOFTWARE\Apps\Evsarix\ChartPlotter\ConnectionInfo");
            int ret = Convert.ToInt32(regKey.GetValue("WifiEnabled", "0").ToString());
            regKey.Flush();
            regKey.Close();

            return ret;
        }

        // Esta funcion es parche para poder desconectarse despues de estar conectados en HARD15
        internal void SilentEnable()
        {
            // Unlike Enable and Disable, the silent versions neither touch m_disableForced nor
            // call Notify.
            FileLog.WriteLine("WZC enable silently");
            WZC.DoEnableDisableWzcSvc(true);
        }

        internal void SilentDisable()
        {
            FileLog.WriteLine("WZC disable silently");
            WZC.DoEnableDisableWzcSvc(false);           
        }

        internal void Enable()
        {
            FileLog.WriteLine("WZC enable");
            m_disableForced = false;
            WZC.DoEnableDisableWzcSvc(true);
            Notify();
        }

        internal void Disable()
        {
            FileLog.WriteLine("WZC disable");
            m_disableForced = true;
            WZC.DoEnableDisableWzcSvc(false);
            Notify();
        }

        internal bool DisableForced
        {
            get { return m_disableForced; }
        }

        /// <summary>
        /// Always false when WZC failed to initialize, although WZC is still queried. Each read
        /// writes a log line.
        /// </summary>
        internal bool IsEnabled
        {
            get
            {
                bool enabled = WZC.IsEnabled();
                bool wzcEnabled = m_initialized ? enabled : false;
                FileLog.WriteLine("IsEnabled: WZC = " + (wzcEnabled ? "enabled" : "disabled") );
                return wzcEnabled;

            }
        }

        internal void Connect(String ssid, bool adhoc, int authentication, int encryption, string key)
        {
            WZC.DoConnect(ssid, adhoc, authentication, encryption, key);
        }

        /// <summary>
        /// Returns 0 without scanning when disabled. The old Networks snapshot is taken before the
        /// map is cleared so the two lists can be compared afterwards.
        /// </summary>
        internal int SearchForWifiNetworks()
        {
            FileLog.WriteLine(String.Format("Starting search"));
            if (!IsEnabled)
            {
                FileLog.WriteLine("No search");
                return 0;
            }

            int i;
            int cantNetworks = WZC.RefreshNetworks();
            WZC.GetPreferredNetworkSSID((int)WiFiSet.etMaxLenghtSSID, m_preferredNetwork);
            string currentSsid;
            Wifi_Info[] currentNetworks = Networks;

            FileLog.WriteLine(String.Format("Found {0}", cantNetworks));

            m_networkMap.Clear();
            string ssid;
            // Networks list starts in 0
            Wifi_Info[] newNetworks;
            for (i = 0; i < (cantNetworks); i++)
            {
               currentSsid = GetSSID(i);

                if (currentSsid.Length > 0)
                {
                    ssid = currentSsid.Substring(0, currentSsid.IndexOfAny(new char[] { '\0' }));

                    // Skips duplicate SSIDs, keeping the first index, and skips empty names.
                    if (!(m_networkMap.ContainsKey(ssid)) && ssid !="")
                    {
                        m_networkMap.Add(String.Copy(ssid), i);
                    }
                }
            }
            
            if (cantNetworks > 0)
            {
                // Removes any scanned network named like the ad hoc entry so that name always maps
                // to index -1. The entry is added only when the scan found at least one network.
                if (m_networkMap.ContainsKey(m_adHocDefaultInfo.Ssid) )
                    { m_networkMap.Remove(m_adHocDefaultInfo.Ssid); }

                m_networkMap.Add(m_adHocDefaultInfo.Ssid, m_adHocDefaultInfo.Index);
            }

            newNetworks = Networks;
            FileLog.WriteLine(String.Format("Found {0} Old size {1} New size {2}", cantNetworks, currentNetworks.Length, newNetworks.Length));

            if (NetworksChanged(currentNetworks, newNetworks))
            {
                m_networkUpdated = true;
                Notify();
            }

            return cantNetworks;
        }

        internal Boolean HasIPConfigured()
        {
            return WifiConfiguredIP() != "";
        }

        /// <summary>
        /// Resolves the host's addresses and returns the first one not in the exclusion list, or ""
        /// if none is left. Each call performs a DNS lookup and queries three adapters.
        /// </summary>
        public string WifiConfiguredIP()
        {
            string TargetIPAddr = "";

            string HostName = Dns.GetHostName();
            IPHostEntry ipList = Dns.GetHostEntry(HostName);
            List<string> nonValidIPList = ConfiguredIPList();
            foreach (IPAddress ipa in ipList.AddressList)
            {
                {
                    string found = nonValidIPList.Find(delegate(string a)
                    {
                        return a.ToString().CompareTo(ipa.ToString()) == 0;
                    });
                    FileLog.WriteLine(ipa.ToString());

                    if (found == null)
                    {
                        FileLog.WriteLine("Has IP configured = " + ipa.ToString());
                        TargetIPAddr = ipa.ToString();
                        break;
                    }
                }

            }
            return TargetIPAddr;
        }

        /// <summary>
        /// Builds the exclusion list: the IPs of the adapters selected as "FEC1", "COM1:" and
        /// "BTPAN1", plus loopback and 0.0.0.0. Whatever host address remains is taken as the Wi-Fi
        /// one.
        /// </summary>
        private List<string> ConfiguredIPList()
        {
            List<string> configuredIPList = new List<string>();
            m_adapterManager.SelectAdapter("FEC1");
            configuredIPList.Add(m_adapterManager.GetSelectedAdapterInfo().m_ip);
            m_adapterManager.SelectAdapter("COM1:");
            configuredIPList.Add(m_adapterManager.GetSelectedAdapterInfo().m_ip);
            m_adapterManager.SelectAdapter("BTPAN1");
            configuredIPList.Add(m_adapterManager.GetSelectedAdapterInfo().m_ip);
            configuredIPList.Add("127.0.0.1");
            configuredIPList.Add("0.0.0.0");

            return configuredIPList;
        }

        private static void MsgCB(Int32 status, string ssid)
        {            
            return ;
        }

    }
}
