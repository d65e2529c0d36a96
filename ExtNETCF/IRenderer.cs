/*
 * Contract for an object that paints a Gauge during a paint event.
 */
using System.Windows.Forms;
using System.Drawing.Drawing2D;

namespace ExtNETCF
{
    public interface IRenderer
    {
        void Draw(Gauge gauge, PaintEventArgs e);
    }
}
