/*
 * Keeps per-SSID credentials in a dictionary loaded at construction from registry subkeys named by
 * SSID under one root key. UpdateInfo validates new credentials and updates the map entry. It
 * writes the registry only when something changed, then records the SSID as last visited.
 * Passwords are stored as Base64 text of data protected with ProtectedData for the current user.
 */
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;
using Microsoft.Win32;
using System.Windows.Forms;

namespace ConnectionManager
{
    class PasswordManager : Model
    {
        /// <summary>
        /// Keyed by SSID. GetAuthInfo returns these entries themselves, so a caller that changes a
        /// returned object changes the map.
        /// </summary>
        Dictionary<string, AuthInfo> m_passwordMap = new Dictionary<string, AuthInfo>();
        internal class AuthInfo
        {
            internal string pwd;
            internal int authentication;
            internal int encryption;
            internal string ssid;
            internal bool adhoc;
            /// <summary>
            /// Field-by-field copy; the strings are shared, and being immutable they cannot change
            /// through the copy.
            /// </summary>
            internal AuthInfo Clone()
            {
                AuthInfo clon = new AuthInfo();
                clon.authentication = this.authentication;
                clon.encryption = this.encryption;
                clon.pwd = this.pwd;
                clon.ssid = this.ssid;
                clon.adhoc = this.adhoc;
                return clon;
            }
            /// <summary>
            /// Used in log lines; the password is left out.
            /// </summary>
            public override string ToString()
            {
                string s = ((this.ssid != null) ? this.ssid.ToString() : "null");
                s += " " + this.authentication.ToString();
                s += " " + this.encryption.ToString();
                s += " " + this.adhoc.ToString();
                return s;
            }
        }

        internal PasswordManager()
        {
            this.LoadAuthenticationInfo();
        }
        /// <summary>
        /// Empty string when the root key or the LastVisited value is missing.
        /// </summary>
        internal string LastStoredAuthInfo
        {
            get
            {
                string ssid = "";
                RegistryKey rkey = Registry.LocalMachine.OpenSubKey(this.AuthRegistryKey);           
                if (rkey != null)
                {
                    ssid = rkey.GetValue("LastVisited", "").ToString();
                    rkey.Close();
                }
                return ssid;
            }
        }
        /// <summary>
        /// Reloads the map from scratch. An exception, such as a missing root key making
        /// registryroot null, stops loading and leaves only what was added before it.
        /// </summary>
        internal void LoadAuthenticationInfo()
        {
            m_passwordMap.Clear();
            try
            {
                RegistryKey registryroot = Registry.LocalMachine.OpenSubKey(this.AuthRegistryKey);
                foreach (string ssid in registryroot.GetSubKeyNames())
                {
                    RegistryKey subkey = registryroot.OpenSubKey(ssid);
                    AuthInfo ai = this.RegistryAuthInfo(subkey);
                    subkey.Close();
                    ai.ssid = ssid;
                    m_passwordMap.Add(ssid, ai);
                }
                registryroot.Close();
            }
            catch (System.Exception)
            {
            }
        }

        internal void UpdateInfo(AuthInfo ai)
        {
            if (ai != null)
            {
                FileLog.WriteLine("Storing... " + ai.ToString());
                this.UpdateInfo(ai.ssid, ai.adhoc, ai.authentication, ai.encryption, ai.pwd); 
            }
        }

        /// <summary>
        /// Invalid parameters are ignored entirely, including the last-visited record. A new SSID
        /// first gets an empty entry, which counts as changed because its password is null. A null
        /// new password also counts as changed, since CompareTo(null) is positive.
        /// </summary>
        internal void UpdateInfo(string ssid, bool adhoc, int authentication, int encryption, string pwd)
        {

            if (this.ValidatedParams(ssid, adhoc, authentication, encryption, pwd))
            {
                AuthInfo ai;

                if (!m_passwordMap.TryGetValue(ssid, out ai))
                {
                    ai = new AuthInfo();
                    ai.ssid = ssid;
                    m_passwordMap.Add(ssid, ai);

                }

                if (ai.pwd == null
                    || ai.pwd.CompareTo(pwd) != 0
                    || ai.encryption != encryption
                    || ai.adhoc != adhoc
                    || ai.authentication != authentication)
                {
                    ai.pwd = pwd;
                    ai.encryption = encryption;
                    ai.authentication = authentication;
                    ai.adhoc = adhoc;
                    this.StoreAuthenticationInfo(ssid, ai);
                }
                this.LastVisited(ssid);
            }
        }

        /// <summary>
        /// Returns null for an unknown SSID; a null SSID makes TryGetValue throw.
        /// </summary>
        internal AuthInfo GetAuthInfo(string ssid)
        {
            AuthInfo ai = null;
            if (!m_passwordMap.TryGetValue(ssid, out ai))
            {
                return null;
            }
            return ai;
        }

        /// <summary>
        /// Each value is read on its own, so a bad or missing value resets only that field: a
        /// missing value makes ToString throw and the field gets its default. InfrsMode 0 means ad
        /// hoc, matching what StoreAuthenticationInfo writes.
        /// </summary>
        AuthInfo RegistryAuthInfo(RegistryKey subkey)
        {
            AuthInfo ai = new AuthInfo();
            try
            {
                ai.pwd = this.Decrypt(subkey.GetValue("Pwd").ToString());
            }
            catch (System.Exception)
            {
                ai.pwd = null;
            }
            try
            {
                ai.encryption = Convert.ToInt32(subkey.GetValue("Encryption"));
            }
            catch (System.Exception)
            {
                ai.encryption = 0;
            }
            try
            {
                ai.authentication = Convert.ToInt32(subkey.GetValue("Auth").ToString());
            }
            catch (System.Exception)
            {
                ai.authentication = 0;
            }
            try
            {
                ai.adhoc = (Convert.ToInt32(subkey.GetValue("InfrsMode").ToString()) == 0);
            }
            catch (System.Exception)
            {
                ai.adhoc = false;
            }
            return ai;
        }
        /// <summary>
        /// Accepts any of three cases: encryption other than none with a non-empty password; open
        /// or shared authentication with no encryption; or WPA/WPA2 authentication with any
        /// password. For example, open authentication with encryption set and an empty password
        /// fails all three. A null SSID is always rejected.
        /// </summary>
        bool ValidatedParams(string ssid, bool adhoc, int authentication, int encryption, string pwd)
        {
            bool wep = false;
            bool open = false;
            bool r8021x = false;


            if (ssid != null)
            {
                wep = (encryption != (int)Wifi_EncryptionType.wifiet_NONE && pwd != null && pwd.CompareTo("") != 0);
                open = (authentication == (int)Wifi_AutenthicationModes.wifiama_OPEN || authentication == (int)Wifi_AutenthicationModes.wifiama_SHARED) && encryption == (int)Wifi_EncryptionType.wifiet_NONE;
                r8021x = (authentication == (int)Wifi_AutenthicationModes.wifiama_WPA || authentication == (int)Wifi_AutenthicationModes.wifiama_WPA2);
            }
            return (wep || open || r8021x);
        }

        string AuthRegistryKey
        {
            get
            {
                return "\\SOFTWARE\\Apps\\Evsarix\\ChartPlotter\\ConnectionInfo";
            }
        }

        /// <summary>
        /// Opens or creates the SSID's subkey and compares its stored, decrypted values with ai, so
        /// the registry is written only on a real difference. A null password leaves any stored Pwd
        /// in place.
        /// </summary>
        void StoreAuthenticationInfo(string ssid, AuthInfo ai)
        {
 
            RegistryKey rkey = Registry.LocalMachine.CreateSubKey(this.AuthRegistryKey + "\\" + ssid);
            AuthInfo rai = this.RegistryAuthInfo(rkey);
            if (rai.pwd == null
                || rai.pwd.CompareTo(ai.pwd) != 0
                || rai.encryption != ai.encryption
                || rai.adhoc != ai.adhoc
                || rai.authentication != ai.authentication)
            {
                if (ai.pwd != null)
                    rkey.SetValue("Pwd", this.Crypt(ai.pwd), RegistryValueKind.String);
                rkey.SetValue("Auth", ai.authentication, RegistryValueKind.DWord);
                rkey.SetValue("Encryption", ai.encryption, RegistryValueKind.DWord);
                rkey.SetValue("InfrsMode", ai.adhoc? 0: 1, RegistryValueKind.DWord);
                rkey.Flush();
            }
            rkey.Close();
        }
        /// <summary>
        /// Records the SSID that LastStoredAuthInfo reads back; the root key is opened writable.
        /// </summary>
        void LastVisited(string ssid)
        {
            RegistryKey rkey = Registry.LocalMachine.OpenSubKey(this.AuthRegistryKey, true);
            rkey.SetValue("LastVisited", ssid, RegistryValueKind.String);
            rkey.Flush();
            rkey.Close();
        }
        /// <summary>
        /// Encodes the password as UTF-8, protects it for the current user, and stores it as Base64
        /// so it fits a string value.
        /// </summary>
        string Crypt(string pwd)
        {
            return Convert.ToBase64String(ProtectedData.Protect(Encoding.UTF8.GetBytes(pwd), null, DataProtectionScope.CurrentUser));
        }

        string Decrypt(string passwd)
        {
            try
            {
                return Encoding.UTF8.GetString(ProtectedData.Unprotect(Convert.FromBase64String(passwd), null, DataProtectionScope.CurrentUser));
            }
            catch (System.Exception)
            {
                // a password stored before it was encrypted
                return passwd;
            }
        }

    }
}
