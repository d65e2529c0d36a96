/*
 * Holds the NDISUIO device name, the NDIS 802.11 object identifiers and the NDISUIO control codes
 * and notification flags, together with the coredll.dll DeviceIoControl and GetLastError imports.
 * AdaptersManager.RebindAdapter combines FILE_FLAG_OVERLAPPED and FILE_ATTRIBUTE_NORMAL when
 * opening the NDIS device. It then sends a control code through DeviceIoControl and reads
 * GetLastError when that call fails.
 */
using System;
using System.Runtime.InteropServices;

namespace ConnectionManager 
{
    /// <summary>
    /// Wraps native device identifiers and control codes.
    /// </summary>
    internal class NDISUIOPInvokes {
        public const string NDISUIO_DEVICE_NAME     = "UIO1:";

        /// <summary>
        /// Both are ints so they can be ORed into the flagsAndAttributes argument of
        /// FileSupport.CreateFile.
        /// </summary>
        public const int FILE_ATTRIBUTE_NORMAL       = 0x00000080;
        public const int FILE_FLAG_OVERLAPPED        = 0x40000000;
        public const uint ERROR_SUCCESS              = 0;
        /// <summary>
        /// E_FAIL is a uint because 0x80004005 exceeds int.MaxValue.
        /// </summary>
        public const uint E_FAIL                     = 0x80004005;

        public const uint OID_802_11_BSSID                      = 0x0D010101;
        public const uint OID_802_11_SSID                       = 0x0D010102;
        public const uint OID_802_11_NETWORK_TYPES_SUPPORTED    = 0x0D010203;
        public const uint OID_802_11_NETWORK_TYPE_IN_USE        = 0x0D010204;
        public const uint OID_802_11_TX_POWER_LEVEL             = 0x0D010205;
        public const uint OID_802_11_RSSI                       = 0x0D010206;
        public const uint OID_802_11_RSSI_TRIGGER               = 0x0D010207;
        public const uint OID_802_11_INFRASTRUCTURE_MODE        = 0x0D010108;
        public const uint OID_802_11_FRAGMENTATION_THRESHOLD    = 0x0D010209;
        public const uint OID_802_11_RTS_THRESHOLD              = 0x0D01020A;
        public const uint OID_802_11_NUMBER_OF_ANTENNAS         = 0x0D01020B;
        public const uint OID_802_11_RX_ANTENNA_SELECTED        = 0x0D01020C;
        public const uint OID_802_11_TX_ANTENNA_SELECTED        = 0x0D01020D;       
        public const uint OID_802_11_SUPPORTED_RATES            = 0x0D01020E;
        public const uint OID_802_11_DESIRED_RATES              = 0x0D010210;
        public const uint OID_802_11_CONFIGURATION              = 0x0D010211;
        public const uint OID_802_11_STATISTICS                 = 0x0D020212;
        public const uint OID_802_11_ADD_WEP                    = 0x0D010113;
        public const uint OID_802_11_REMOVE_WEP                 = 0x0D010114;
        public const uint OID_802_11_DISASSOCIATE               = 0x0D010115;
        public const uint OID_802_11_POWER_MODE                 = 0x0D010216;
        public const uint OID_802_11_BSSID_LIST                 = 0x0D010217;
        public const uint OID_802_11_AUTHENTICATION_MODE        = 0x0D010118;
        public const uint OID_802_11_PRIVACY_FILTER             = 0x0D010119;
        public const uint OID_802_11_BSSID_LIST_SCAN            = 0x0D01011A;
        public const uint OID_802_11_WEP_STATUS                 = 0x0D01011B;
        /// <summary>
        /// Shares its value with OID_802_11_WEP_STATUS, so a query under either name reaches the
        /// same OID.
        /// </summary>
        public const uint OID_802_11_ENCRYPTION_STATUS          = 0x0D01011B;
        public const uint OID_802_11_RELOAD_DEFAULTS            = 0x0D01011C;

        public const uint IOCTL_NDISUIO_QUERY_OID_VALUE         = 0x120804;
        public const uint IOCTL_NDISUIO_SET_OID_VALUE           = 0x120814;
        public const uint IOCTL_NDISUIO_REQUEST_NOTIFICATION    = 0x12081C;
        public const uint IOCTL_NDISUIO_CANCEL_NOTIFICATION     = 0x120820;

        /// <summary>
        /// Each notification value is a distinct bit, so several can be combined with | into one
        /// mask.
        /// </summary>
        public const uint NDISUIO_NOTIFICATION_RESET_START                 = 0x1;
        public const uint NDISUIO_NOTIFICATION_RESET_END                   = 0x2;
        public const uint NDISUIO_NOTIFICATION_MEDIA_CONNECT               = 0x4;
        public const uint NDISUIO_NOTIFICATION_MEDIA_DISCONNECT            = 0x8;
        public const uint NDISUIO_NOTIFICATION_BIND                        = 0x10;
        public const uint NDISUIO_NOTIFICATION_UNBIND                      = 0x20;
        public const uint NDISUIO_NOTIFICATION_MEDIA_SPECIFIC_NOTIFICATION = 0x40;

        /// <summary>
        /// Buffers are passed as byte arrays with explicit sizes. RebindAdapter sends the adapter
        /// name as a NUL-terminated UTF-16 input buffer, with a null output buffer of size 0 and
        /// IntPtr.Zero for lpOverlapped.
        /// </summary>
        [DllImport( "coredll.dll", SetLastError = true )]
        public static extern bool DeviceIoControl( IntPtr hDevice,
                                            uint dwIoControlCode, byte[] lpInBuffer,
                                            Int32 nInBufferSize, byte[] lpOutBuffer,
                                            Int32 nOutBufferSize, ref uint lpBytesReturned,
                                            IntPtr lpOverlapped );

        /// <summary>
        /// RebindAdapter calls this right after a failed DeviceIoControl to put the native error
        /// code into its exception message.
        /// </summary>
        [DllImport( "coredll.dll" )]
        public static extern uint GetLastError();
    }
}
