/*
 * Converts a native RECT into a System.Drawing Rectangle or RectangleF from its edges, so left 10
 * and right 30 give width 20.
 */
using System.Drawing;

namespace ExtNETCF
{
    public static class RectangleExtensions
    {
        public static Rectangle ToRectangle(this Win32.RECT rectangle)
        {
            return Rectangle.FromLTRB(rectangle.left, rectangle.top, rectangle.right, rectangle.bottom);
        }

        public static System.Drawing.RectangleF ToRectangleF(this Win32.RECT rectangle)
        {
            return System.Drawing.RectangleF.FromLTRB(rectangle.left, rectangle.top, rectangle.right, rectangle.bottom);
        }
    }
}
