/*
 * Wraps the coredll.dll CreateFile and CloseHandle calls. CreateFile casts the managed access,
 * share and disposition values to native unsigned integers and turns an invalid-handle result into
 * an exception. Callers must pass every handle it returns to CloseHandle.
 */
using System;
using System.Runtime.InteropServices;

namespace ConnectionManager.IO {
    public class FileSupport {
        public const int MaxPath = 260;
        internal const int ERROR_NO_MORE_FILES = 18;
        public const int InvalidHandle = -1;

        /// <summary>
        /// Closes an open object handle.
        /// </summary>
        /// <param name="hObject">A valid handle to an open object.</param>
        [DllImport( "coredll.dll", SetLastError = true )]
        public static extern bool CloseHandle( IntPtr hObject );

        /// <summary>
        /// Creates or opens a file
        /// </summary>
        [DllImport( "coredll.dll", EntryPoint = "CreateFile", SetLastError = true )]
        internal static extern int CreateFileCE(string lpFileName, uint dwDesiredAccess, uint dwShareMode,
                                                int lpSecurityAttributes, uint dwCreationDisposition,
                                                uint dwFlagsAndAttributes, int hTemplateFile);

        /// <summary>
        /// The private constructor prevents instances, since the class exposes only static members.
        /// </summary>
        private FileSupport() {
        }

        /// <summary>
        /// Creates or opens a file
        /// </summary>
        public static IntPtr CreateFile( string fileName, FileAccess desiredAccess, FileShare shareMode, FileCreateDisposition creationDisposition, int flagsAndAttributes ) {
            IntPtr fileHandle = IntPtr.Zero;

            fileHandle = (IntPtr)CreateFileCE(fileName, (uint)desiredAccess, (uint)shareMode,
                                    0, (uint)creationDisposition, (uint)flagsAndAttributes, 0);

            // CreateFileCE returns an int, so the invalid handle arrives as -1; a zero handle is
            // returned to the caller as is.
            if( (int)fileHandle == InvalidHandle ) {
                throw new System.Exception( "Failed to Create File" );
            }

            return fileHandle;
        }
    }
}
