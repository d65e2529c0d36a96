using System;
using System.Runtime.InteropServices;
using ConnectionManager.IO;

namespace ConnectionManager
{
    #region NDIS_PInvokes
    internal class NDISPInvokes
    {
        /// <summary>
        /// Device name
        /// </summary>
        public const string NDIS_DEVICE_NAME = @"NDS0:";

        /// <summary>
        /// IOCTL for NDIS device
        /// </summary>
        public const UInt32 IOCTL_NDIS_BIND_ADAPTER = 0x170032;
        public const UInt32 IOCTL_NDIS_REBIND_ADAPTER = 0x17002E;
        public const UInt32 IOCTL_NDIS_UNBIND_ADAPTER = 0x170036;

        

    }

    #endregion

    /// <summary>
    /// ARP table access.
    /// </summary>
    internal class ARP
    {
        [System.Runtime.InteropServices.DllImport("Iphlpapi.dll", SetLastError = true)]
        public static extern int SendARP(Int32 DestIP, Int32 SrcIP, Byte[] pMacAddr, ref int PhyAddrLen);        
    }
}
