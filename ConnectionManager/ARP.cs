/*
 * Declares the native SendARP entry point from Iphlpapi.dll, which takes IPv4 addresses as 32-bit
 * integers and fills a caller-supplied MAC buffer.
 */
using System;
using System.Runtime.InteropServices;

namespace ConnectionManager
{
    internal class ARP
    {
        [DllImport( "Iphlpapi.dll", EntryPoint = "SendARP", SetLastError = true )]
        public extern static Int32 SendARP( Int32 DestIP, Int32 SrcIP, byte[] pMacAddr, ref Int32 PhyAddrLen );
    }
}
