using System;
using System.Runtime.InteropServices;
using System.Text;
using System.IO;

namespace ConnectionManager {
    /// <summary>
    /// Contains information about the device platform, Other than the device identifier (GetModelName())
    /// most is currently useless.
    /// </summary>
    internal class DeviceManager {
        /// <summary>
        /// Cache for GetModelName. An empty string means the name has not been found yet, so the
        /// file is read again on the next call.
        /// </summary>
        static string deviceName = "";

        /// <summary>
        /// Device platform structure.
        /// </summary>
        [StructLayout( LayoutKind.Sequential )]
        public struct PLATFORMINFO {
            //
            // General information
            //
            public int Major;
            /// <summary>
            /// The fields are marshalled in declared order, so their order and widths must match
            /// the native structure. Adding, removing or reordering a field shifts every field
            /// after it.
            /// </summary>
            public int Minor;
            public int Revision;
            public char Status;
            public short Day;
            public short Month;
            public short Year;
            public int FeaturesMaskLow;
            public int FeaturesMaskHigh;
            public short CompatibilityVersion;

            /// <summary>
            /// This is the string that contains the current device ID
            /// </summary>
            [MarshalAs( UnmanagedType.ByValArray, SizeConst = 17 )]
            byte[] DeviceID;
            
            /// <summary>
            /// Reserved comes right after the 17-byte DeviceID. Both fixed sizes come from
            /// SizeConst and must stay as the native structure has them.
            /// </summary>
            [MarshalAs( UnmanagedType.ByValArray, SizeConst = 6 )]
            public byte[] Reserved;                 // 6 bytes for reserved

            public char PlatformInfoVersion;

            // Boot Loader information
            public int BootMajor;
            public int BootMinor;
            public byte BootDay;
            public byte BootMonth;
            public short BootYear;

            // 3rd-tier bootloader information. 

            public byte XLdrMajor;
            public byte XLdrMinor;

            //Platform Branch Information
            public int BranchMajor;
            public int BranchMinor;

            public string GetDeviceID() {
                // All 17 bytes are decoded with the system default code page, and the text is cut
                // at the first NUL. An ID that fills all 17 bytes with no NUL is kept whole.
                string ret = Encoding.Default.GetString( DeviceID, 0, 17 );

                int iternull = ret.IndexOf( '\0' );
                if( iternull != -1 ) {
                    ret = ret.Substring( 0, iternull );
                }

                return ret;
            }
        }

        /// <summary>
        /// The function that calls "drvint.dll" for shutting down the device. (When the device is connected
        /// to charging station, the battery is recharged, so the device doesn't shut down, but boots).
        /// </summary>        
        [DllImport( "drvint.dll" )]
        public static extern bool PowerShutdown();

        /// <summary>
        /// The function that calls "drvint.dll" for restarting the device.
        /// </summary>        
        [DllImport( "drvint.dll" )]
        public static extern bool PowerReboot();

        /// <summary>
        /// This function retrieves, from the XPORT boot loader, a platform-specific information structure which
        /// includes manufacturing information captured during device manufacture.
        /// </summary>
        /// <param name="pinfo">A reference to structure to be filled by the function</param>
        /// <param name="pinfoBytes">The size, in bytes, of the buffer pointed by pinfo. Set it this way: pinfoBytes = sizeof(PlatformInfo)</param>
        [DllImport( "drvint.dll" )]
        public static extern bool GetPlatformInfo( out PLATFORMINFO pinfo, int pinfoBytes );

        /// <summary>
        /// The model name uniquely identifies the device on networks. and when used with the device id
        /// acts together as a unique computer name.
        /// </summary>
        /// <returns>The Model name</returns>
        public static string GetModelName() {
            if( deviceName == "" ) {
                // Only the first line of the file is used. A missing file makes this throw, and an
                // empty file makes ReadLine return null, so Split below throws. Both exceptions
                // reach the caller.
                StreamReader platformCfgReader = new StreamReader( @"\System\Configuration\platform.cfg" );
                string someLine = platformCfgReader.ReadLine();
                platformCfgReader.Close();
                platformCfgReader = null;

                string[] parts = someLine.Split( new Char[] { ',' } );
                // At least four comma-separated fields are needed, and the third one is the name.
                // For example, "a,b,Name,d" gives "Name", while "a,b,Name" has only three parts,
                // so the name stays empty.
                if( parts.Length > 3 ) {
                    deviceName = parts[ 2 ];
                }
            }
            return deviceName;
        }
    }
}
