using System;
using System.Runtime.InteropServices;
using ConnectionManager.IO;

namespace ConnectionManager
{
    /// <summary>
    /// Platform Invokes for Network Driver Interface Specification User Mode I/O
    /// </summary>
    internal class NDISUIOPInvokes
    {        
        /// <summary>
        /// Device name
        /// </summary>
        public const string NDISUIO_DEVICE_NAME = @"UIO1:";

        public const int FILE_ATTRIBUTE_NORMAL = 0x80;
        public const int FILE_FLAG_OVERLAPPED = 0x40000000;

        #region Error Codes
        public const uint ERROR_SUCCESS = 0;
        public const uint E_FAIL = 0x80004005;
        #endregion


        #region IOCTL Values
        /// <summary>
        /// OIDs (OIDs from Ntddndis.h.)
        /// </summary>
        public const UInt32 OID_802_11_BSSID = 0xD010101;
        public const UInt32 OID_802_11_SSID = 0xD010102;
        public const UInt32 OID_802_11_NETWORK_TYPES_SUPPORTED = 0xD010203;
        public const UInt32 OID_802_11_NETWORK_TYPE_IN_USE = 0xD010204;
        public const UInt32 OID_802_11_TX_POWER_LEVEL = 0xD010205;
        public const UInt32 OID_802_11_RSSI = 0xD010206;
        public const UInt32 OID_802_11_RSSI_TRIGGER = 0xD010207;
        public const UInt32 OID_802_11_INFRASTRUCTURE_MODE = 0xD010108;
        public const UInt32 OID_802_11_FRAGMENTATION_THRESHOLD = 0xD010209;
        public const UInt32 OID_802_11_RTS_THRESHOLD = 0xD01020A;
        public const UInt32 OID_802_11_NUMBER_OF_ANTENNAS = 0xD01020B;
        public const UInt32 OID_802_11_RX_ANTENNA_SELECTED = 0xD01020C;
        public const UInt32 OID_802_11_TX_ANTENNA_SELECTED = 0xD01020D;
        public const UInt32 OID_802_11_SUPPORTED_RATES = 0xD01020E;
        public const UInt32 OID_802_11_DESIRED_RATES = 0xD010210;
        public const UInt32 OID_802_11_CONFIGURATION = 0xD010211;
        public const UInt32 OID_802_11_STATISTICS = 0xD020212;

        public const UInt32 OID_802_11_ADD_WEP = 0xD010113;
        public const UInt32 OID_802_11_REMOVE_WEP = 0xD010114;
        public const UInt32 OID_802_11_DISASSOCIATE = 0xD010115;
        public const UInt32 OID_802_11_POWER_MODE = 0xD010216;
        public const UInt32 OID_802_11_BSSID_LIST = 0xD010217;
        public const UInt32 OID_802_11_AUTHENTICATION_MODE = 0xD010118;
        public const UInt32 OID_802_11_PRIVACY_FILTER = 0xD010119;
        public const UInt32 OID_802_11_BSSID_LIST_SCAN = 0xD01011A;
        public const UInt32 OID_802_11_WEP_STATUS = 0xD01011B;
        public const UInt32 OID_802_11_ENCRYPTION_STATUS = 0xD01011B;
        public const UInt32 OID_802_11_RELOAD_DEFAULTS = 0xD01011C;


        /// <summary>
        /// IOCTL for NDISUIO device
        /// </summary>
        public const UInt32 IOCTL_NDISUIO_QUERY_OID_VALUE = 0x120804;
        public const UInt32 IOCTL_NDISUIO_SET_OID_VALUE = 0x120814;

        /// <summary>
        /// IOCTL for NDISUIO device
        /// </summary>
        public const UInt32 IOCTL_NDISUIO_REQUEST_NOTIFICATION = 0x12081C;
        public const UInt32 IOCTL_NDISUIO_CANCEL_NOTIFICATION = 0x120820;

        /// <summary>
        /// IOCTL NDISUIO notification masks.
        /// </summary>
        public const UInt32 NDISUIO_NOTIFICATION_RESET_START = 0x1;
        public const UInt32 NDISUIO_NOTIFICATION_RESET_END = 0x2;
        public const UInt32 NDISUIO_NOTIFICATION_MEDIA_CONNECT = 0x4;
        public const UInt32 NDISUIO_NOTIFICATION_MEDIA_DISCONNECT = 0x8;
        public const UInt32 NDISUIO_NOTIFICATION_BIND = 0x10;
        public const UInt32 NDISUIO_NOTIFICATION_UNBIND = 0x20;
        public const UInt32 NDISUIO_NOTIFICATION_MEDIA_SPECIFIC_NOTIFICATION = 0x40;

        #endregion

        #region Methods
        [DllImport("coredll.dll", SetLastError = true)]
        public static extern bool DeviceIoControl(IntPtr hDevice,
            uint dwIoControlCode,
            byte[] lpInBuffer,
            int nInBufferSize,
            byte[] lpOutBuffer,
            int nOutBufferSize,
            ref uint lpBytesReturned,
            IntPtr lpOverlapped);        
        #endregion

        [DllImport("coredll.dll")]
        public static extern uint GetLastError();
    }
}
