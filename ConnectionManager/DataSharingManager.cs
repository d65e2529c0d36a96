/*
 * Keeps two data-sharing settings in the local machine registry, each under its own key: a vector
 * flag and a communication channel. It hands them out together as a
 * Configuration.DataSharingConfig. The constructor checks at once whether this is a first
 * configuration. Setters create their keys when absent, and getters fall back to defaults when a
 * key is missing.
 */
using System;
using Microsoft.Win32;

namespace ConnectionManager
{
    class DataSharingManager : Model
    {

        bool m_firstConfiguration;
        ErrorManager m_errorManager;

        internal DataSharingManager(ErrorManager errm)
        {
            this.m_errorManager = errm;
            this.CheckConfig();
        }

        /// <summary>
        /// Counts as a first configuration when either key has no values. A missing key makes
        /// OpenSubKey return null, so the ValueCount access throws and the catch also sets the
        /// flag.
        /// </summary>
        void CheckConfig()
        {
            try
            {
                RegistryKey rkey = Registry.LocalMachine.OpenSubKey(this.GetRegistryKeyChartSharingVectorConfig());
                m_firstConfiguration = rkey.ValueCount == 0;
                rkey.Flush();
                rkey.Close();


                rkey = Registry.LocalMachine.OpenSubKey(this.GetRegistryKeyP2NConfig());
                m_firstConfiguration = m_firstConfiguration || rkey.ValueCount == 0;
                rkey.Flush();
                rkey.Close();
            }
            catch (System.Exception)
            {
                m_firstConfiguration = true;
            }

        }

        internal void SetRegistryChartSharingVectorConfig(bool p)
        {
            RegistryKey rkey = Registry.LocalMachine.CreateSubKey(this.GetRegistryKeyChartSharingVectorConfig());
            rkey.SetValue("Vector", p, RegistryValueKind.DWord);
            rkey.Flush();
            rkey.Close();
        }

        string GetRegistryKeyChartSharingVectorConfig()
        {
            return "\\SOFTWARE\\Apps\\Evsarix\\ChartPlotter\\ChartSharing";
        }

        internal bool GetRegistryChartSharingVectorConfig()
        {
            bool vector = false;

            RegistryKey rkey = Registry.LocalMachine.OpenSubKey(this.GetRegistryKeyChartSharingVectorConfig());
            if (rkey != null)
            {
                // The bool is written as a DWord, so an enabled flag reads back as 1. A missing
                // value returns the default false, whose text is not "1", so the result is false.
                vector = (rkey.GetValue("Vector", vector).ToString() == "1");
                rkey.Flush();
                rkey.Close();
            }
            return vector;
        }


        internal void SetRegistryP2NConfig(CommChannelConfig p2n)
        {
            RegistryKey rkey = Registry.LocalMachine.CreateSubKey(this.GetRegistryKeyP2NConfig());
            rkey.SetValue("CommunicationChannel", p2n, RegistryValueKind.DWord);
            rkey.Flush();
            rkey.Close();
        }
        string GetRegistryKeyP2NConfig()
        {
            return "\\SOFTWARE\\Apps\\Evsarix\\ChartPlotter\\P2NLink";
        }


        internal CommChannelConfig GetRegistryP2NConfig()
        {
            // WiFi is the result when the key or the value is missing.
            CommChannelConfig p2n = CommChannelConfig.WiFi;
            RegistryKey rkey = Registry.LocalMachine.OpenSubKey(this.GetRegistryKeyP2NConfig());
            if (rkey != null)
            {
                p2n = (CommChannelConfig)rkey.GetValue("CommunicationChannel", p2n);
                rkey.Flush();
                rkey.Close();
            }
            return p2n;
        }

        internal void SetChartSharingVectorConfig(bool enabled)
        {
            this.SetRegistryChartSharingVectorConfig(enabled);
        }

        internal void SetP2NConfig(CommChannelConfig p2n)
        {
            this.SetRegistryP2NConfig(p2n);
        }

        /// <summary>
        /// Writes both settings, each through its own key, vector flag first.
        /// </summary>
        internal void SetDataSharingConfig(Configuration.DataSharingConfig conf)
        {
            this.SetRegistryChartSharingVectorConfig(conf.m_vector);
            this.SetRegistryP2NConfig(conf.m_p2nConfig);
        }

        internal Configuration.DataSharingConfig GetDataSharingConfig()
        {
            Configuration.DataSharingConfig dsconfig = new Configuration.DataSharingConfig();
            dsconfig.m_vector = this.GetRegistryChartSharingVectorConfig();
            dsconfig.m_p2nConfig = this.GetRegistryP2NConfig();
            return dsconfig;
        }

        /// <summary>
        /// Reads nothing itself; it only notifies observers.
        /// </summary>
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
