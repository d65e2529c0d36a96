using System;
using System.Collections.Generic;
using Microsoft.Win32;

namespace ConnectionManager
{
    /// <summary>
    /// General, abstract Model
    /// Implements basic functinality to notify views about the changes.
    /// </summary>
    public class Model
    {
        private List<IView> _observerList;        
        protected Model _owner;

        private bool _notifying;

        #region Constructors
        public Model()
        {
            init();
        }

        public Model(Model owner)
        {
            _owner = owner;
            init();
        }
        #endregion
        
        public void Attach(IView view)
        {
            _observerList.Add(view);
            view.Initialize(this);
        }

        protected virtual void Notify()
        {
            _notifying = true;
            // Notify the owner, sothat i.e. parent object can forward the changes
            // to its submodels and then back to its owner.
            if (_owner != null)
                _owner.Notify();
            foreach (IView view in _observerList)
            {
                view.Update(this);
            }
        }

        private void init()
        {
            _observerList = new List<IView>();
        }
    }

    /// <summary>
    /// Services manager. Provides ChartSharing functionality.
    /// </summary>
    internal class ServicesManager : Model
    {
        private bool m_firstConfiguration;
        private ErrorManager m_errorManager;

        #region Constructor
        internal ServicesManager(ErrorManager errm)
        {
            m_errorManager = errm;
            CheckConfig();
        }

        private void CheckConfig()
        {
            try
            {
                RegistryKey regKey = Registry.LocalMachine.OpenSubKey(GetCSRegistryKey());
                m_firstConfiguration = regKey.ValueCount == 0;
                regKey.Close();
            }
            catch (Exception)
            {
                m_firstConfiguration = true;
            }

        }
        #endregion

        internal void SetRadarIP(string ip)
        {
            RegistryKey regKey = Registry.LocalMachine.CreateSubKey(GetRadarRegistryKey());
            regKey.SetValue("IP", ip);
            regKey.Flush();
            regKey.Close();
            Notify();
        }


        #region Chart sharing methods

        internal void SetChartSharingEnabled(bool p)
        {
            RegistryKey cs = Registry.LocalMachine.CreateSubKey(GetCSRegistryKey());
            cs.SetValue("Enabled", p, RegistryValueKind.DWord);
            
            Notify();
        }

        internal void SetChartSharingConfig(Configuration.ChartSharingConfig config)
        {
            RegistryKey cs = Registry.LocalMachine.CreateSubKey(GetCSRegistryKey());
            cs.SetValue("Port", config.m_port, RegistryValueKind.DWord);
            cs.SetValue("ConnectToServer", config.m_connectToServer, RegistryValueKind.DWord);
            cs.SetValue("IP", config.m_serverIP);
            cs.SetValue("SharedDir", config.m_sharedDir);
            cs.Flush();
            cs.Close();
            Notify();
        }
        #endregion


        #region Registry operations

        private string GetRadarRegistryKey()
        {
            return Configuration.Default.RegKeys.Radar;   
        }

        private string GetCSRegistryKey()
        {
            return Configuration.Default.RegKeys.ChartSharing;   
        }


        internal Configuration.ChartSharingConfig GetChartSharingConfig()
        {
            Configuration.ChartSharingConfig config = new Configuration.ChartSharingConfig();
            RegistryKey cs = Registry.LocalMachine.OpenSubKey(GetCSRegistryKey());
            if (cs != null)
            {
                config.m_port = cs.GetValue("Port", config.m_port).ToString();
                config.m_connectToServer = cs.GetValue("ConnectToServer", config.m_connectToServer).ToString() == "1";
                config.m_serverIP = cs.GetValue("IP", config.m_serverIP).ToString();
                config.m_sharedDir = cs.GetValue("SharedDir", config.m_sharedDir).ToString();
                cs.Close();                
            }
            
            return config;            
        }

        internal string GetRadarIP()
        {
            string ip = "0.0.0.0";
            RegistryKey cs = Registry.LocalMachine.OpenSubKey(GetRadarRegistryKey());
            if (cs != null)
            {
                ip = cs.GetValue("IP", ip).ToString();                
            }
            return ip;
        }
        #endregion

        internal void ReadCurrentConfiguration()
        {
            Notify();
        }

        public bool FirstConfiguration
        {
            get { return m_firstConfiguration; }
        }
    }
}
