/*
 * Collects Windows CE interop declarations: message, notification, tree view, list view and
 * custom-draw constants, structures laid out to match their native counterparts, and P/Invoke
 * imports from coredll.dll for messaging, window subclassing, painting and gradient fills. The
 * nested Threading class exposes the named-mutex calls, and DeviceDetection decodes
 * WM_DEVICECHANGE payloads into managed structures. Nothing here holds state; callers pass the
 * structures by ref or in arrays and own any handles they receive. The structures are marshalled
 * field by field in declaration order, so their field order and types must not change.
 */
using System;
using System.Runtime.InteropServices;
using System.Drawing;

namespace ExtNETCF
{
    /// <summary>
    /// The main Win32 utility class
    /// </summary>
    public sealed class Win32
    {
        /// <summary>
        /// Horizontal style for gradient fill method   
        /// </summary>
        public const int GRADIENT_FILL_RECT_H = 0x00000000;
        /// <summary>
        /// Vertical style for gradient fill method
        /// </summary>
        public const int GRADIENT_FILL_RECT_V = 0x00000001;
        /// <summary>
        /// Triangle mode pairs with GRADIENT_TRIANGLE meshes.
        /// </summary>
        public const int GRADIENT_FILL_TRIANGLE = 0x00000002;

        /// <summary>
        /// Has vertical scrollbar
        /// </summary>
        public const int WS_VSCROLL = (0x00200000);

        /// <summary>
        /// Used for SetWindowLong to set window message handler
        /// </summary>
        public const int GWL_WNDPROC = (-4);

        /// <summary>
        /// Used for SetWindowLong/GetWindowLong to set message handler
        /// </summary>
        public const int GWL_STYLE = (-16);

        // constants for window messages
        public const uint WM_VSCROLL = 0x0115;
        public const uint WM_PAINT = 0x000F;
        public const uint WM_ERASEBKGND = 0x0014;
        public const uint WM_KEYDOWN = 0x0100;
        public const uint WM_KEYUP = 0x0101;
        public const uint WM_MOUSEMOVE = 0x0200;
        public const uint WM_LBUTTONDOWN = 0x0201;
        public const uint WM_LBUTTONUP = 0x0202;
        public const uint WM_MBUTTONDOWN = 0x0207;
        public const uint WM_MBUTTONUP = 0x0208;
        public const uint WM_NOTIFY = 0x004E;
        public const uint WM_NCCALCSIZE = 0x0083;
        public const uint WM_CLOSE = 0x0010;



        // constants for control notification messages (sent via WM_NOTIFY)
        public const uint NM_CLICK = 0xFFFFFFFE;
        /// <summary>
        /// Notification codes are small negative values stored as uint, so NM_DBLCLK is -3 and
        /// NM_CLICK is -2 in two's complement.
        /// </summary>
        public const uint NM_DBLCLK = 0xFFFFFFFD;
        public const uint NM_RCLICK = 0xFFFFFFFB;
        public const uint NM_RDBLCLK = 0xFFFFFFFA;

        // various virtual key constants
        public const uint VK_SPACE = 0x0020;
        public const uint VK_RETURN = 0x000D;

        // constants specific to the tree view control
        public const uint TV_FIRST = 0x1100;
        /// <summary>
        /// Tree view messages are offsets from TV_FIRST: 0x1100 + 17 = 0x1111 here, and 0x1100 + 62
        /// = 0x113E for TVM_GETITEM.
        /// </summary>
        public const uint TVM_HITTEST = (TV_FIRST + 17);
        public const uint TVHT_NOWHERE = 0x0001;
        public const uint TVHT_ONITEMICON = 0x0002;
        public const uint TVHT_ONITEMLABEL = 0x0004;
        /// <summary>
        /// Combines the icon, label and state-icon bits: 0x02 | 0x04 | 0x40 = 0x46, so a test with
        /// this mask matches a hit on any of them.
        /// </summary>
        public const uint TVHT_ONITEM = (TVHT_ONITEMICON | TVHT_ONITEMLABEL | TVHT_ONITEMSTATEICON);
        public const uint TVHT_ONITEMINDENT = 0x0008;
        public const uint TVHT_ONITEMBUTTON = 0x0010;
        public const uint TVHT_ONITEMRIGHT = 0x0020;
        public const uint TVHT_ONITEMSTATEICON = 0x0040;
        public const uint TVHT_ABOVE = 0x0100;
        public const uint TVHT_BELOW = 0x0200;
        public const uint TVHT_TORIGHT = 0x0400;
        public const uint TVHT_TOLEFT = 0x0800;
        public const uint TVM_GETITEM = (TV_FIRST + 62);

        /// <summary>
        /// TVIF flags go in TVITEM.mask to say which fields are valid or wanted.
        /// </summary>
        public const uint TVIF_TEXT = 0x0001;
        public const uint TVIF_IMAGE = 0x0002;
        public const uint TVIF_PARAM = 0x0004;
        public const uint TVIF_STATE = 0x0008;
        public const uint TVIF_HANDLE = 0x0010;
        public const uint TVIF_SELECTEDIMAGE = 0x0020;
        public const uint TVIF_CHILDREN = 0x0040;
        public const uint TVIF_DI_SETITEM = 0x1000;

        // custom draw stuff
        internal const int OCM_NOTIFY = 0x004E;
        /// <summary>
        /// Equals -12, which matches the signed NMHDR.code field.
        /// </summary>
        internal const int NM_CUSTOMDRAW = (0 - 12);
        internal const int CDRF_NOTIFYITEMDRAW = 0x00000020;
        internal const int CDRF_NOTIFYSUBITEMDRAW = 0x00000020;
        internal const int CDRF_NOTIFYPOSTPAINT = 0x00000010;
        internal const int CDRF_SKIPDEFAULT = 0x00000004;
        internal const int CDRF_DODEFAULT = 0x00000000;
        internal const int CDDS_PREPAINT = 0x00000001;
        internal const int CDDS_POSTPAINT = 0x00000002;
        internal const int CDDS_ITEM = 0x00010000;
        /// <summary>
        /// 0x00010000 | 0x00000001 = 0x00010001, the draw stage reported before each item is
        /// painted.
        /// </summary>
        internal const int CDDS_ITEMPREPAINT = (CDDS_ITEM | CDDS_PREPAINT);
        internal const int CDDS_SUBITEM = 0x00020000;
        internal const int CDIS_SELECTED = 0x0001;

        // constants specific to the list view control
        public const uint LVS_EX_DOUBLEBUFFER = 0x00010000;
        public const uint LVS_EX_GRADIENT = 0x20000000;
        public const uint LVS_EX_GRIDLINES = 0x00000001;
        /// <summary>
        /// 0x1000 + 56 = 0x1038; it is sent with a RECT by ref through the SendMessage overload
        /// that takes an int message.
        /// </summary>
        internal const int LVM_GETSUBITEMRECT = (0x1000 + 56);

        #region structure definitions + delegates
        /// <summary>
        ///  This structure is used in the GradientFill method
        /// </summary>
        public struct TRIVERTEX
        {
            public int x;
            public int y;
            public ushort Red;
            public ushort Green;
            public ushort Blue;
            public ushort Alpha;

            /// <summary>
            /// Takes the color's 8-bit R, G, B and A bytes, which widen to ushort for the other
            /// constructor.
            /// </summary>
            public TRIVERTEX(int x, int y, Color color)
                : this(x, y, color.R, color.G, color.B, color.A)
            {
            }

            public TRIVERTEX(int x, int y, ushort red, ushort green, ushort blue, ushort alpha)
            {
                this.x = x;
                this.y = y;
                // GradientFill takes 16-bit channels, so each 8-bit value moves into the high
                // byte: 255 becomes 0xFF00 and 128 becomes 0x8000.
                this.Red = (ushort)(red << 8);
                this.Green = (ushort)(green << 8);
                this.Blue = (ushort)(blue << 8);
                this.Alpha = (ushort)(alpha << 8);
            }
        }

        /// <summary>
        /// Used with the GradientFill method and used to draw a rectangle
        /// </summary>
        public struct GRADIENT_RECT
        {
            /// <summary>
            /// These are indices into the TRIVERTEX array passed alongside, not coordinates: 0 and
            /// 1 span the rectangle between the first two vertices.
            /// </summary>
            public uint UpperLeft;
            public uint LowerRight;

            public GRADIENT_RECT(uint ul, uint lr)
            {
                UpperLeft = ul;
                LowerRight = lr;
            }
        }

        /// <summary>
        /// Used with the GradientFill method and used to draw a triangle
        /// </summary>
        public struct GRADIENT_TRIANGLE
        {
            /// <summary>
            /// Three indices into the TRIVERTEX array.
            /// </summary>
            public uint Vertex1;
            public uint Vertex2;
            public uint Vertex3;

            public GRADIENT_TRIANGLE(uint v1, uint v2, uint v3)
            {
                Vertex1 = v1;
                Vertex2 = v2;
                Vertex3 = v3;
            }
        }

        /// <summary>
        /// Edge coordinates in native order left, top, right, bottom; right and bottom are edges,
        /// not width and height.
        /// </summary>
        public struct RECT
        {
            public int left;
            public int top;
            public int right;
            public int bottom;
        }

        /// <summary>
        /// Common header at the start of every WM_NOTIFY payload; code holds values such as
        /// NM_CUSTOMDRAW or NM_CLICK.
        /// </summary>
        public struct NMHDR
        {
            public IntPtr hwndFrom;
            public uint idFrom;
            public int code;
        }

        public struct NMCUSTOMDRAW
        {
            public Win32.NMHDR nmcd;
            /// <summary>
            /// One of the CDDS_ stage values; item stages have CDDS_ITEM set.
            /// </summary>
            public int dwDrawStage;
            public IntPtr hdc;
            public Win32.RECT rc;
            public int dwItemSpec;
            public int uItemState;
            public IntPtr lItemlParam;
        }

        public struct NMLVCUSTOMDRAW
        {
            /// <summary>
            /// Begins with the generic NMCUSTOMDRAW, so the same pointer can be read as either
            /// structure.
            /// </summary>
            public Win32.NMCUSTOMDRAW nmcd;
            public int clrText;
            public int clrTextBk;
            public int iSubItem;
            public int dwItemType;
            public int clrFace;
            public int iIconEffect;
            public int iIconPhase;
            public int iPartId;
            public int iStateId;
            public Win32.RECT rcText;
            public uint uAlign;
        }

        public struct POINT
        {
            public int X;
            public int Y;
        }

        public struct TVITEM
        {
            /// <summary>
            /// Set from TVIF_ flags to choose which fields the tree view fills in.
            /// </summary>
            public int mask;
            private IntPtr hItem;
            public int state;
            public int stateMask;
            private IntPtr pszText;
            public int cchTextMax;
            public int iImage;
            public int iSelectedImage;
            public int cChildren;
            private IntPtr lParam;
        }

        public struct TVHITTESTINFO
        {
            public Win32.POINT pt;
            /// <summary>
            /// Receives TVHT_ bits that describe where pt lies relative to the item.
            /// </summary>
            public uint flags;
            private IntPtr hItem;
        }

        /// <summary>
        /// Defines the window proc callback for window messaging
        /// </summary>
        public delegate int WndProc(IntPtr hwnd, uint msg, uint wParam, int lParam);

        /// <summary>
        /// Defines the structure for PAINTSTRUCT
        /// </summary>
        public struct PAINTSTRUCT
        {
            private IntPtr hdc;
            public bool fErase;
            public RECT rcPaint;
            public bool fRestore;
            public bool fIncUpdate;
            /// <summary>
            /// A fixed 32-byte reserved block, so the managed layout matches the size of the native
            /// PAINTSTRUCT.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
            public byte[] rgbReserved;
        }

        #endregion

        #region DLL imports
        /// <summary>
        /// Returns a message number shared by every window that registers the same string.
        /// </summary>
        [DllImport("coredll.dll", CharSet = CharSet.Auto, SetLastError = true)]
        public static extern int RegisterWindowMessage(string lpString);

        /// <summary>
        /// Performs client server window communication (returns a value specific to the command)
        /// </summary>
        [DllImport("coredll.dll")]
        public static extern int SendMessage(System.IntPtr hWnd, int Msg,
            int wParam, ref RECT lParam);

        /// <summary>
        /// Overload for messages whose arguments are plain flags or numbers rather than pointers.
        /// </summary>
        [DllImport("coredll.dll")]
        public static extern uint SendMessage(IntPtr hwnd, uint msg, uint wparam, uint lparam);


        /// <summary>
        /// dwNumVertex and dwNumMesh must match the array lengths, and dwMode is one of the
        /// GRADIENT_FILL_ constants.
        /// </summary>
        [DllImport("coredll.dll", SetLastError = true)]
        public static extern bool GradientFill(IntPtr hdc,
            TRIVERTEX[] pVertex, uint dwNumVertex, GRADIENT_RECT[] pMesh, uint dwNumMesh, uint dwMode);

        /// <summary>
        /// Used with GWL_STYLE to read style bits such as WS_VSCROLL.
        /// </summary>
        [DllImport("coredll.dll", SetLastError = true)]
        public static extern IntPtr GetWindowLong(IntPtr hWnd, int nIndex);

        /// <summary>
        /// Not guaranteed to work with Windows CE according to spec (use WndProc class instead)
        /// </summary>
        [DllImport("coredll.dll")]
        public static extern IntPtr SetWindowLong(IntPtr hwnd, int nIndex,
            IntPtr dwNewLong);

        [DllImport("coredll.dll")]
        public static extern IntPtr SetWindowLong(IntPtr hwnd, int nIndex,
            int dwNewLong);

        /// <summary>
        /// Forwards a message to the window procedure saved from an earlier SetWindowLong with
        /// GWL_WNDPROC, so a replacement handler can pass on what it does not handle.
        /// </summary>
        [DllImport("coredll.dll")]
        public static extern int CallWindowProc(IntPtr lpPrevWndFunc,
            IntPtr hwnd, uint msg, uint wParam, int lParam);

        /// <summary>
        /// Default handling for messages that have no saved procedure to forward to.
        /// </summary>
        [DllImport("coredll.dll")]
        public static extern int DefWindowProc(IntPtr hwnd, uint msg,
            uint wParam, int lParam);

        [DllImport("coredll.dll")]
        public static extern int
            SendMessage(IntPtr hwnd, uint msg, uint wParam, ref TVHITTESTINFO lParam);

        [DllImport("coredll.dll", SetLastError = true)]
        public static extern int
            SendMessage(IntPtr hwnd, uint msg, uint wParam, ref TVITEM lParam);

        /// <summary>
        /// Returns the cursor position of the last message, packed like lParam; LParamToPoint
        /// splits it.
        /// </summary>
        [DllImport("coredll.dll")]
        public static extern uint GetMessagePos();

        /// <summary>
        /// BeginPaint and EndPaint must be called in pairs with the same PAINTSTRUCT while handling
        /// WM_PAINT.
        /// </summary>
        [DllImport("coredll.dll")]
        public static extern IntPtr BeginPaint(IntPtr hwnd, ref PAINTSTRUCT ps);

        [DllImport("coredll.dll")]
        public static extern bool EndPaint(IntPtr hwnd, ref PAINTSTRUCT ps);

        /// <summary>
        /// Each GetDC must be matched by a ReleaseDC on the same window.
        /// </summary>
        [DllImport("coredll.dll")]
        public static extern IntPtr GetDC(IntPtr hwnd);

        [DllImport("coredll.dll")]
        public static extern bool ReleaseDC(IntPtr hwnd, IntPtr hdc);

        #endregion

        #region macro implementations

        /// <summary>
        /// Converts a point structure to a 32-bit coordinate
        /// </summary>
        public static Point LParamToPoint(int lParam)
        {
            uint l2u = (uint)lParam;

            // The low 16 bits give X and the high 16 bits give Y, read as unsigned values:
            // 0x00500020 gives (32, 80), and a negative 16-bit coordinate comes out as a value up
            // to 65535.
            return new Point((int)(l2u & 0xffff), (int)((l2u & 0xffff0000) >> 16));
        }
        #endregion

        /// <summary>
        /// Message threading utility class
        /// </summary>
        public sealed class Threading
        {
            #region DLL imports
            /// <summary>
            /// Passing true for owner requests initial ownership; an owned mutex is released with
            /// ReleaseMutex, and the returned handle is closed with CloseHandle.
            /// </summary>
            [DllImport("coredll.dll", SetLastError = true)]
            public static extern IntPtr CreateMutex(IntPtr mutexAttr, bool owner, string name);

            [DllImport("coredll.dll", SetLastError = true)]
            public static extern bool ReleaseMutex(IntPtr mutexHandle);

            [DllImport("coredll.dll", SetLastError = true)]
            public static extern bool CloseHandle(IntPtr handle);
            #endregion
        }

        /// <summary>
        /// Device detection utility class
        /// </summary>
        public sealed class DeviceDetection
        {
            /// <summary>
            /// WM_DEVICECHANGE carries an event such as DBT_DEVICEARRIVAL in wParam and a pointer
            /// to a DEV_BROADCAST_HDR in lParam; the header's device type is one of the DBT_DEVTYP_
            /// values and selects the structure to read.
            /// </summary>
            public const int WM_DEVICECHANGE = 0x0219;
            public const int DBT_DEVICEARRIVAL = 0x8000;
            public const int DBT_DEVICEREMOVECOMPLETE = 0x8004;
            public const int DBT_DEVTYP_OEM = 0;
            public const int DBT_DEVTYP_DEVNODE = 1;
            public const int DBT_DEVTYP_VOLUME = 2;
            public const int DBT_DEVTYP_PORT = 3;
            public const int DBT_DEVTYP_NET = 4;

            /// <summary>
            /// Converts an intptr to a broadcast interface structure
            /// </summary>
            public static DEV_BROADCAST_VOLUME To_DEV_BROADCAST_VOLUME(IntPtr intPtr)
            {
                // Copies a fixed-size volume record, which is meaningful only when the header's
                // device type is DBT_DEVTYP_VOLUME.
                return (DEV_BROADCAST_VOLUME)Marshal.PtrToStructure(intPtr, typeof(DEV_BROADCAST_VOLUME));
            }

            /// <summary>
            /// Converts an intptr to a broadcast interface structure
            /// </summary>
            public static DEV_BROADCAST_HDR To_DEV_BROADCAST_HDR(IntPtr intPtr)
            {
                return ((DEV_BROADCAST_HDR)Marshal.PtrToStructure(intPtr, typeof(DEV_BROADCAST_HDR)));
            }

            /// <summary>
            /// Converts an intptr to a broadcast port structure
            /// </summary>
            public static DEV_BROADCAST_PORT To_DEV_BROADCAST_PORT(IntPtr intPtr)
            {
                DEV_BROADCAST_PORT devBroadCastPort;
                devBroadCastPort = new DEV_BROADCAST_PORT();
                // Reads the header first for size and type, then reads the Unicode device name as
                // a null-terminated string starting right after the header's three ints, 12 bytes
                // past the pointer.
                DEV_BROADCAST_HDR devBroadCastHeader = To_DEV_BROADCAST_HDR(intPtr);
                devBroadCastPort.dbcp_devicetype = devBroadCastHeader.dbcv_devicetype;
                devBroadCastPort.dbcp_size = devBroadCastHeader.dbcv_size;
                devBroadCastPort.dbcp_reserved = devBroadCastHeader.dbcv_reserved;
                devBroadCastPort.dbcp_name = Marshal.PtrToStringUni((IntPtr)(intPtr.ToInt32() + Marshal.SizeOf(devBroadCastHeader)));
                return devBroadCastPort;
            }
            #region Nested Types

            /// <summary>
            /// Leading fields shared by every device broadcast record.
            /// </summary>
            public struct DEV_BROADCAST_HDR
            {
                public int dbcv_size;
                public int dbcv_devicetype;
                public int dbcv_reserved;
            }

            public struct DEV_BROADCAST_PORT
            {
                public int dbcp_size;
                public int dbcp_devicetype;
                public int dbcp_reserved;

                /// <summary>
                /// Filled by To_DEV_BROADCAST_PORT rather than by Marshal.PtrToStructure, because
                /// the native name is inline text of variable length.
                /// </summary>
                public string dbcp_name;
            }

            public struct DEV_BROADCAST_VOLUME
            {
                public int dbcv_size;
                public int dbcv_devicetype;
                public int dbcv_reserved;
                /// <summary>
                /// Bit n set means the drive letter n places after A is affected, so 0x4 means
                /// drive C.
                /// </summary>
                public int dbcv_unitmask;
            }
            #endregion
        }
    }
}
