/*
 * Hooks one window message of a control. A NativeWindow subclass attaches to the control's handle,
 * follows the handle when it is recreated, and passes the chosen message to a callback first. The
 * callback can set handled to swallow the message and supply its result; all other messages, and
 * any left unhandled, go on to the control.
 */
using System;
using System.Windows.Forms;

namespace ExtNETCF
{
    public enum WindowMessages : uint
    {
        WM_CLOSE = 0x0010
    }

    /// <summary>
    /// Lets a callback see one message of a control's window before the control does.
    /// </summary>
    public static class WndProcHooker
    {
        /// <param name="handled">Set to true to swallow the message</param>
        public delegate int WndProcCallback(IntPtr hwnd, uint msg, uint wParam, int lParam, ref bool handled);

        public static void HookWndProc(Control ctrl, WndProcCallback callback, uint msg)
        {
            // The HookedWindow is not stored; the event handlers it adds to the control keep it
            // referenced for as long as the control holds them.
            new HookedWindow(ctrl, callback, msg);
        }

        private class HookedWindow : NativeWindow
        {
            private WndProcCallback m_callback;
            private uint m_msg;

            internal HookedWindow(Control ctrl, WndProcCallback callback, uint msg)
            {
                m_callback = callback;
                m_msg = msg;
                ctrl.HandleCreated += new EventHandler(Ctrl_HandleCreated);
                ctrl.HandleDestroyed += new EventHandler(Ctrl_HandleDestroyed);
                if (ctrl.IsHandleCreated)
                {
                    AssignHandle(ctrl.Handle);
                }
            }

            private void Ctrl_HandleCreated(object sender, EventArgs e)
            {
                // Reattaches to the new handle when the control recreates its window; without
                // this, the hook would be lost.
                AssignHandle(((Control)sender).Handle);
            }

            private void Ctrl_HandleDestroyed(object sender, EventArgs e)
            {
                // Detaches before the handle goes away, so a destroyed handle never stays
                // assigned.
                ReleaseHandle();
            }

            protected override void WndProc(ref Message m)
            {
                if ((uint)m.Msg == m_msg)
                {
                    bool handled = false;
                    // WParam and LParam are narrowed to 32 bits to fit the callback signature.
                    int result = m_callback(m.HWnd, (uint)m.Msg, (uint)m.WParam.ToInt64(), (int)m.LParam.ToInt64(), ref handled);
                    if (handled)
                    {
                        m.Result = (IntPtr)result;
                        return;
                    }
                }
                base.WndProc(ref m);
            }
        }
    }
}
