/*
 * Wi-Fi types: the listener interface notified of wireless connection events, and enums whose
 * values are copied from WZCPublic constants so they convert directly to and from the WZC
 * wrapper's numbers, plus size and timing constants.
 */
using ExtNETCF;
using ConnectionManager;
using WZC_Wrapper;

namespace ConnectionManager
{
    /// <summary>
    /// Implemented by SearchManager, which registers with Wifi_ConnectionManager to receive these
    /// events.
    /// </summary>
    interface IEventListener
    {
        void OnConnectionEvent(Wifi_ConnectionManager.WZC_Event e);
    }

    /// <summary>
    /// Ordered from no signal (0) to excellent (5), so levels can be compared numerically.
    /// </summary>
    enum Wifi_SignalLevels
    {
        wifis_NoSignal = 0,
        wifis_VeryLow = 1,
        wifis_Low = 2,
        wifis_Good = 3,
        wifis_VeryGood = 4,
        wifis_Excellent = 5,
    }

    enum Wifi_AutenthicationModes
    {
        wifiama_OPEN = WZCPublic.AuthModeOpen,
        wifiama_SHARED = WZCPublic.AuthModeShared,
        wifiama_WPA = WZCPublic.AuthModeWPA,
        wifiama_WPAPSK = WZCPublic.AuthModeWPAPSK,
        wifiama_WPA2 = WZCPublic.AuthModeWPA2,
        wifiama_WPA2PSK = WZCPublic.AuthModeWPA2PSK,
    }

    enum Wifi_EncryptionType
    {
        wifiet_NONE = WZCPublic.EncryptionDisabled,
        wifiet_WEP = WZCPublic.EncryptionWEP,
        wifiet_WPA_AES = WZCPublic.EncryptionAES,
        wifiet_WPA_TKIP = WZCPublic.EncryptionTKIP,
    }

    enum Wifi_InfrastructureModes
    {
        wifiim_ADHOC = WZCPublic.InfrastructureModeIBSS,
    }

    enum WiFiSet
    {
        etMaxLenghtSSID = 33,   // 32 characters and the NUL
    }

    enum UpdatesInterval
    {
        UCItimerOnConnections = 1000,   // ms between two readings of the Wi-Fi events
    }
}
