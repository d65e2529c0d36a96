/*
 * Binds a fixed set of WinForms controls for editing one Wi-Fi network's settings and keeps them
 * consistent with each other. The constructor takes the controls from a WifiCtrl. It fills fixed
 * item lists, binds them as combo box data sources, then wires change handlers. A change of
 * authentication mode swaps the encryption choices between an open set (WEP, Disabled) and a WPA
 * set (AES, TKIP). The key text, key index and auto-key controls are then enabled or locked from
 * the mode, the encryption and the auto-key box, and the 802.1x controls are re-evaluated last.
 * UpdateCtrls and UpdateCtrlsAdHoc push values into the controls, and GetAuthMode and
 * GetEncryptionType read the selection back.
 */
using System;
using System.Windows.Forms;
using System.Collections.Generic;
using Microsoft.WindowsCE.Forms;


namespace ConnectionManager
{
    internal class WiFiConfigCtrls
    {
        // Static info
        private List<ComboBoxItem> AuthModeList;
        private List<ComboBoxItem> EncrOpenList;
        private List<ComboBoxItem> EncrWPAList;
        private List<ComboBoxItem> KeyIndexList;
        private List<ComboBoxItem> EAPList;
        // Attributes
        private TextBox SsidVal;
        private CheckBox Adhoc;
        private ComboBox AuthMode;
        private ComboBox Encryption;
        private TextBox KeyVal;
        private ComboBox KeyIdx;
        private CheckBox KeyAuto;
        private ComboBox EAP;
        private CheckBox IEEEAuth;

        public WiFiConfigCtrls(WifiCtrl wifiCtrl)
        {
            initialize(wifiCtrl.WiFiConfig_TbSSID, wifiCtrl.WiFiConfig_CbAdhoc, wifiCtrl.WiFiConfig_CbAuth, wifiCtrl.WiFiConfig_CbEncryption, wifiCtrl.WiFiConfig_TbKey, wifiCtrl.WiFiConfig_CbKeyIndex, wifiCtrl.WiFiConfig_CbKeyAuto, wifiCtrl.WiFiConfig_CbEAP, wifiCtrl.WiFiConfig_CkIEEEAuth);
        }

        /// <summary>
        /// Stores the controls, then builds lists and bindings. InitLists must run before
        /// InitControls, because InitControls hands those list objects to the combo boxes. Calling
        /// this again would attach every handler a second time, so each change would run its
        /// handler twice.
        /// </summary>
        public void initialize(TextBox ssid_ctrl, CheckBox adhoc_ctrl, ComboBox authmode_ctrl, ComboBox encrypt_ctrl, TextBox netkey_ctrl, ComboBox keyidx_ctrl, CheckBox keyauto_ctrl, ComboBox EAP_ctrl, CheckBox IEEEAuth_ctrl)
        {
            this.SsidVal = ssid_ctrl;
            this.Adhoc = adhoc_ctrl;
            this.AuthMode = authmode_ctrl;
            this.Encryption = encrypt_ctrl;
            this.KeyVal = netkey_ctrl;
            this.KeyIdx = keyidx_ctrl;
            this.KeyAuto = keyauto_ctrl;
            this.EAP = EAP_ctrl;
            this.IEEEAuth = IEEEAuth_ctrl;

            InitLists();
            InitControls();
        }

        /// <summary>
        /// Each ComboBoxItem pairs the shown text with an int value. Authentication and encryption
        /// values come from the enums, while key index and EAP values are plain numbers: 1 to 4,
        /// and 1 for TLS, 2 for PEAP.
        /// </summary>
        private void InitLists()
        {
            // Assining authentication modes
            AuthModeList = new List<ComboBoxItem>();
            AuthModeList.Add(new ComboBoxItem("Open", (int)Wifi_AutenthicationModes.wifiama_OPEN));
            AuthModeList.Add(new ComboBoxItem("Shared", (int)Wifi_AutenthicationModes.wifiama_SHARED));
            AuthModeList.Add(new ComboBoxItem("WPA-PSK", (int)Wifi_AutenthicationModes.wifiama_WPAPSK));
            AuthModeList.Add(new ComboBoxItem("WPA2-PSK", (int)Wifi_AutenthicationModes.wifiama_WPA2PSK));

            // Assigning encryption algs
            EncrOpenList = new List<ComboBoxItem>();
            EncrOpenList.Add(new ComboBoxItem("WEP", (int)Wifi_EncryptionType.wifiet_WEP));
            EncrOpenList.Add(new ComboBoxItem("Disabled", (int)Wifi_EncryptionType.wifiet_NONE));
            
            // Kept as a separate list instance because EncryptionEvent tells which set is bound by
            // comparing DataSource against these exact objects.
            EncrWPAList = new List<ComboBoxItem>();
            EncrWPAList.Add(new ComboBoxItem("AES", (int)Wifi_EncryptionType.wifiet_WPA_AES));
            EncrWPAList.Add(new ComboBoxItem("TKIP", (int)Wifi_EncryptionType.wifiet_WPA_TKIP));

            // Assigning key indexes
            KeyIndexList = new List<ComboBoxItem>();
            KeyIndexList.Add(new ComboBoxItem("1", 1));
            KeyIndexList.Add(new ComboBoxItem("2", 2));
            KeyIndexList.Add(new ComboBoxItem("3", 3));
            KeyIndexList.Add(new ComboBoxItem("4", 4));

            // Assigning EAP types
            EAPList = new List<ComboBoxItem>();
            EAPList.Add(new ComboBoxItem("TLS", 1));
            EAPList.Add(new ComboBoxItem("PEAP", 2));
        }            

        /// <summary>
        /// DisplayMember and ValueMember name the ComboBoxItem properties used for the shown text
        /// and for SelectedValue. Encryption starts bound to the open list, matching the default
        /// first authentication entry, Open.
        /// </summary>
        private void InitControls()
        {
            // Authentication mode
            AuthMode.DataSource = AuthModeList;
            AuthMode.DisplayMember = "Name";
            AuthMode.ValueMember = "Value";

            // Encryption
            Encryption.DataSource = EncrOpenList;
            Encryption.DisplayMember = "Name";
            Encryption.ValueMember = "Value";

            // Key index
            KeyIdx.DataSource = KeyIndexList;
            KeyIdx.DisplayMember = "Name";
            KeyIdx.ValueMember = "Value";

            // IEEE Auth
            EAP.DataSource = EAPList;
            EAP.DisplayMember = "Name";
            EAP.ValueMember = "Value";

            // Control Events
            AuthMode.SelectedIndexChanged += new EventHandler(EncryptionEvent);
            AuthMode.SelectedIndexChanged += new EventHandler(NetKeyEvent);

            Encryption.SelectedIndexChanged += new EventHandler(NetKeyEvent);
            // Toggling auto-key reruns the key logic, which switches manual index and key entry on
            // or off.
            KeyAuto.CheckStateChanged += new EventHandler(NetKeyEvent);

            IEEEAuth.CheckStateChanged += new EventHandler(IEEEAuthEvent);

            Adhoc.CheckStateChanged += new EventHandler(AdHocEvent);


         }

        /// <summary>
        /// Swaps the list only when a different set is bound, so a user's choice survives a switch
        /// between two WPA modes. Example: WPA-PSK with TKIP changed to WPA2-PSK keeps TKIP, while
        /// Open changed to WPA-PSK binds the WPA list and preselects AES. Shared, and an unknown
        /// mode from GetAuthMode, take the default branch and get the open list with WEP.
        /// </summary>
        private void EncryptionEvent(object sender, EventArgs e)
        {
            switch (GetAuthMode())
            {
                case (int)Wifi_AutenthicationModes.wifiama_OPEN :
                    // List<T> does not override Equals, so this is a reference comparison against
                    // the stored list object.
                    if (!Encryption.DataSource.Equals(EncrOpenList))
                    {
                        Encryption.DataSource = EncrOpenList;
                        Encryption.SelectedValue = (int)Wifi_EncryptionType.wifiet_WEP;
                    }
                    break;
                case (int)Wifi_AutenthicationModes.wifiama_WPA:
                case (int)Wifi_AutenthicationModes.wifiama_WPAPSK:
                case (int)Wifi_AutenthicationModes.wifiama_WPA2:
                case (int)Wifi_AutenthicationModes.wifiama_WPA2PSK:
                    if (!Encryption.DataSource.Equals(EncrWPAList))
                    {
                        Encryption.DataSource = EncrWPAList;
                        Encryption.SelectedValue = (int)Wifi_EncryptionType.wifiet_WPA_AES;
                    }
                    break;
                default:
                    if (!Encryption.DataSource.Equals(EncrOpenList))
                    {
                        Encryption.DataSource = EncrOpenList;
                        Encryption.SelectedValue = (int)Wifi_EncryptionType.wifiet_WEP;
                    }
                    break;                 
            }

        }

        /// <summary>
        /// 802.1x is disabled for ad hoc networks unless the mode is Open with WEP. In every other
        /// case the checkbox is enabled and EAP follows its checked state.
        /// </summary>
        private void UpdateIEEECtrls()
        {
            if (Adhoc.Checked && ((GetAuthMode() != (int)Wifi_AutenthicationModes.wifiama_OPEN) || (GetEncryptionType() != (int)Wifi_EncryptionType.wifiet_WEP)))
            {
                DisableIEEEAuth();
            }
            else
            {
                EnableIEEEAuth();
            }
        }

        private void EnableIEEEAuth()
        {
            IEEEAuth.Enabled = true;
            // IEEEAuthEvent ignores its arguments, so nulls are enough to reapply the EAP enable
            // state.
            IEEEAuthEvent(null, null);
        }

        private void DisableIEEEAuth()
        {
            IEEEAuth.Enabled = false;
            EAP.Enabled = false;
        }

        /// <summary>
        /// Setting Checked to false raises CheckStateChanged when it was checked, so IEEEAuthEvent
        /// also runs and disables EAP.
        /// </summary>
        private void AdHocEvent(object sender, EventArgs e)
        {
            if (Adhoc.Checked)
            {// when AdHoc selected IEE802.1x is NOT possible
                IEEEAuth.Checked = false;
                IEEEAuth.Enabled = false;
            }
            else
            {// when AdHoc not selected IEE802.1x can be selected
                IEEEAuth.Enabled = true;
            }
        }

        private void IEEEAuthEvent(object sender, EventArgs e)
        {
            if (IEEEAuth.Checked)
            {// when IEE802.1x selected AuthMode info can be chosen
              EAP.Enabled = true;
            }
            else
            {// when IEE802.1x not selected AuthMode info can not be chosen
                EAP.Enabled = false;
            }
        }
        /// <summary>
        /// For WPA and WPA2 without PSK, the key is automatic and every key input is locked. For
        /// the PSK modes, only the typed key is used, with no index. For any other mode, the key
        /// inputs depend on whether the encryption uses a key and on the auto-key box. Every branch
        /// ends by re-evaluating the 802.1x controls.
        /// </summary>
        private void NetKeyEvent(object sender, EventArgs e)
        {
            switch (GetAuthMode())
            {
                case (int)Wifi_AutenthicationModes.wifiama_WPA:
                case (int)Wifi_AutenthicationModes.wifiama_WPA2:
                    KeyVal.Enabled = false;
                    KeyIdx.Enabled = false;
                    // If this changes the box, CheckStateChanged re-enters this method. The second
                    // pass takes the same branch, sets the same value, raises no further event and
                    // returns.
                    KeyAuto.Checked = true;
                    KeyAuto.Enabled = false;
                    break;

                case (int)Wifi_AutenthicationModes.wifiama_WPAPSK:
                case (int)Wifi_AutenthicationModes.wifiama_WPA2PSK:
                    KeyVal.Enabled = true;
                    KeyIdx.Enabled = false;
                    KeyAuto.Checked = false;
                    KeyAuto.Enabled = false;
                    break;

                case (int)Wifi_AutenthicationModes.wifiama_OPEN:
                case (int)Wifi_AutenthicationModes.wifiama_SHARED:
                default:
                    // Any value other than NONE counts as keyed, including the unknown value
                    // GetEncryptionType returns when nothing is selected.
                    if (GetEncryptionType() != (int)Wifi_EncryptionType.wifiet_NONE)
                    {// Algorithm uses a key

                        KeyAuto.Enabled = true;

                        if (KeyAuto.Checked)
                        {
                            KeyIdx.Enabled = false;
                            KeyVal.Enabled = false;
                        }
                        else
                        {
                            // The human manually configures the key.
                            KeyIdx.Enabled = true;
                            KeyVal.Enabled = true;
                        }
                    }
                    else
                    {// No encryption
                        KeyVal.Enabled = false;
                        KeyIdx.Enabled = false;
                        KeyAuto.Enabled = false;
                    }

                    break;
            }

            UpdateIEEECtrls();
        }

        /// <summary>
        /// Presets an ad hoc network with Open and no encryption. The order matters: setting the
        /// authentication mode first makes EncryptionEvent bind the open list, which is the only
        /// list that holds the NONE item.
        /// </summary>
        public void UpdateCtrlsAdHoc(String ssid)
        {
            SsidVal.Text = ssid;
            Adhoc.Checked = true;
            AuthMode.SelectedValue = (int)Wifi_AutenthicationModes.wifiama_OPEN;
            Encryption.SelectedValue = (int)Wifi_EncryptionType.wifiet_NONE;
        }

        /// <summary>
        /// Loads the manager's selected network into the controls. The authentication mode is set
        /// before the encryption so that its handlers have already bound the matching encryption
        /// list.
        /// </summary>
        public void UpdateCtrls(Wifi_ConnectionManager cm)
        {
            SsidVal.Text = cm.SelectedNetworkSSID;
            Adhoc.Checked = (cm.InfrastructureMode == (int)Wifi_InfrastructureModes.wifiim_ADHOC);
            AuthMode.SelectedValue = cm.Authentication;

            // The manager returns INVALID_NETWORK when no network is selected. When SelectedValue
            // is null after the assignment, the first entry is chosen instead.
            if (AuthMode.SelectedValue == null)
            {
                AuthMode.SelectedIndex = 0;
            }
            Encryption.SelectedValue = cm.Encryption;

            if (Encryption.SelectedValue == null)
            {
                Encryption.SelectedIndex = 0;
            }
            UpdateIEEECtrls(cm);
         }


        /// <summary>
        /// The manager argument is not used; this only re-evaluates the 802.1x controls from the
        /// current selections.
        /// </summary>
        private void UpdateIEEECtrls(Wifi_ConnectionManager cm)
        {

            UpdateIEEECtrls();
        }
        
        /// <summary>
        /// Returns the selected item's Value, or WZCPublic.AuthModeUnknown when nothing is
        /// selected. The unknown value sends both handlers into their default branches.
        /// </summary>
        public int GetAuthMode()
        {
            int authMode = WZC_Wrapper.WZCPublic.AuthModeUnknown;

            ComboBoxItem o = (ComboBoxItem)AuthMode.SelectedItem;
            if (o != null)
            {
                authMode = o.Value;
            }

            return authMode;
        }

        /// <summary>
        /// Same pattern as GetAuthMode: the selected item's Value, or WZCPublic.EncryptionUnknown
        /// when no item is selected.
        /// </summary>
        public int GetEncryptionType()
        {
            int e = WZC_Wrapper.WZCPublic.EncryptionUnknown;

            ComboBoxItem o = (ComboBoxItem)Encryption.SelectedItem;
            if (o != null)
            {
                e = o.Value;
            }

            return e;
        }
    }
}
