// Stand-in for the chart plotter's rotary knob (ExtNETCF.RotorKnob on the device).
// Here the mouse wheel turns it: each notch raises RotorMove, +1 when turned down, -1 when turned up.
using System;
using System.Windows.Forms;

namespace ExtNETCF
{
    public class RotorKnob : IMessageFilter
    {
        private const int WM_MOUSEWHEEL = 0x020A;
        private const int WHEEL_DELTA = 120;

        public delegate void RotorKnobEventHandler(int stepCount);

        public event RotorKnobEventHandler RotorMove;

        public RotorKnob()
        {
            Application.AddMessageFilter(this);
        }

        public bool PreFilterMessage(ref Message m)
        {
            if (m.Msg != WM_MOUSEWHEEL)
            {
                return false;
            }
            int delta = (short)((m.WParam.ToInt64() >> 16) & 0xFFFF);
            int notches = Math.Max(1, Math.Abs(delta) / WHEEL_DELTA);
            for (int i = 0; i < notches && RotorMove != null; i++)
            {
                Console.Error.WriteLine("[RotorKnob] turned " + (delta < 0 ? "down" : "up"));
                RotorMove(delta < 0 ? 1 : -1);
            }
            return true;
        }
    }
}
