/*
 * Shows or hides the mouse cursor as a mouse is plugged in or removed, using a native library
 * loaded from a fixed path. The constructor creates a native handle and registers the callback.
 * Start must then be called to begin notifications, and Stop ends them. Notifications that arrive
 * off the UI thread are moved onto it with Invoke before the cursor changes.
 */
using System;
using System.Runtime.InteropServices;

namespace ExtNETCF
{
    using System.Windows.Forms;

    public class MousePlugDetector : System.Windows.Forms.Control
    {
        private const string dllFilename = @"\Applications\StartingShellApp\DevMan.dll";
        public delegate void MousePlugNotificationCallback(bool status);

        [DllImport(dllFilename, EntryPoint = "DMCreate", SetLastError = true)]
        public static extern int DMCreate();

        [DllImport(dllFilename, EntryPoint = "DMStart", SetLastError = true)]
        public static extern bool DMStart(int handle);

        [DllImport(dllFilename, EntryPoint = "DMStop", SetLastError = true)]
        public static extern void DMStop(int handle);

        [DllImport(dllFilename, EntryPoint = "DMAddNotification", SetLastError = true)]
        public static extern void DMAddNotification(int handle,
            MousePlugNotificationCallback callback);

        private int m_handle;
        private bool m_started;
        /// <summary>
        /// Kept in a field so the delegate passed to native code stays referenced and is not
        /// garbage collected while the library may still call it.
        /// </summary>
        private MousePlugNotificationCallback m_notifyCallBack;

        public MousePlugDetector()
        {
            this.Create();
            m_notifyCallBack = new MousePlugNotificationCallback(this.MousePlugHandler);
            AddNotification(m_notifyCallBack);
        }
        
        ~MousePlugDetector() { }

        private void Create()
        {
            try
            {
                m_handle = DMCreate();
                m_started = false;
            }
            catch (Exception)
            {
                // Any failure, such as the library being unavailable, leaves a zero handle, which
                // makes Start return false and makes AddNotification do nothing.
                this.m_handle = 0;
            }
        }

        public bool Start()
        {
            if (m_handle != 0)
            {
                m_started = DMStart(m_handle);
            }
            return m_started;
        }

        private void AddNotification(MousePlugNotificationCallback callback)
        {
            if (m_handle != 0)
            {
                DMAddNotification(m_handle, callback);
            }
        }

        public void Stop()
        {
            // Does nothing unless Start succeeded; m_started is not reset afterward.
            if (m_started == true)
            {
                DMStop(m_handle);
            }
        }

        private void MousePlugHandler(bool plugged)
        {
            if (this.InvokeRequired)
            {
                MousePlugNotificationCallback d = new MousePlugNotificationCallback(this.MousePlugHandler);
                this.Invoke(d, new object[] { plugged });
            }
            else
            {
                if (plugged)
                {
                    Cursor.Show();
                }
                else
                {
                    Cursor.Hide();
                }
            }
        }
    }
}
