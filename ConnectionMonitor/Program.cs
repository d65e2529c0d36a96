using System;
using System.Windows.Forms;

using ConnectionManager;

namespace ConnectionMonitor {
    /// <summary>
    /// Startup class.
    /// </summary>
    static class Program {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [MTAThread]
        static void Main() {
            // Any exception from startup or the message loop is logged and the process exits.
            try {
                Cursor.Hide();
                Form sCm = new SilentCM();
                sCm.Visible = false;
                Application.Run( sCm );
            }
            catch( Exception e ) {
                FileLog.WriteLine( e.ToString() );
            }
        }
    }
}
