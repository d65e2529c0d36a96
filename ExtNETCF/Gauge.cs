/*
 * Draws a vertical scroll indicator: first a background, then a bar whose position and length are
 * Value and Range scaled against Max onto the control height. Each part is drawn from its image,
 * stretched, with TrasparentColor keyed out, or as a solid fill in BackColor or ForeColor when no
 * image is set. Setting Max, Range or Value repaints the control, while setting the images or the
 * key color does not.
 */
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;

namespace ExtNETCF
{
    /// <summary>
    /// Scroll indicator beside a list: of Max rows, Range are in view, starting at row Value.
    /// </summary>
    public class Gauge : Control
    {
        private int m_max;
        private int m_range;
        private int m_value;
        private Image m_indicator;
        private Image m_backGround;
        private Color m_trasparentColor;

        public Gauge(System.ComponentModel.IContainer container)
        {
            // Once added, the container disposes the gauge when the container itself is disposed.
            container.Add(this);
        }

        public int Max
        {
            get { return m_max; }
            set
            {
                m_max = value;
                Invalidate();
            }
        }

        public int Range
        {
            get { return m_range; }
            set
            {
                m_range = value;
                Invalidate();
            }
        }

        public int Value
        {
            get { return m_value; }
            set
            {
                m_value = value;
                Invalidate();
            }
        }

        public Image Indicator
        {
            get { return m_indicator; }
            set { m_indicator = value; }
        }

        public Image BackGround
        {
            get { return m_backGround; }
            set { m_backGround = value; }
        }

        public Color TrasparentColor
        {
            get { return m_trasparentColor; }
            set { m_trasparentColor = value; }
        }

        /// <summary>
        /// The part of the gauge that stands for the rows in view.
        /// </summary>
        internal Rectangle IndicatorBounds
        {
            get
            {
                // With Max zero or less the whole control is filled, which also avoids a division
                // by zero below.
                if (m_max <= 0)
                {
                    return ClientRectangle;
                }
                // E.g. Height 200, Max 12, Value 4, Range 5: top = 800 / 12 = 66 and height = 1000
                // / 12 = 83, since integer division rounds down.
                int top = Height * m_value / m_max;
                // Range is capped at Max, and the final height is cut to the space below top so
                // that the bar stops at the bottom edge.
                int height = Height * System.Math.Min(m_range, m_max) / m_max;
                return new Rectangle(0, top, Width, System.Math.Min(height, Height - top));
            }
        }

        protected override void OnPaintBackground(PaintEventArgs e)
        {
            DrawPart(e.Graphics, m_backGround, ClientRectangle, BackColor);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            DrawPart(e.Graphics, m_indicator, IndicatorBounds, ForeColor);
        }

        private void DrawPart(Graphics g, Image image, Rectangle r, Color color)
        {
            if (image != null)
            {
                ImageAttributes att = new ImageAttributes();
                // Using the same color for both ends of the key range makes only that exact color
                // transparent.
                att.SetColorKey(m_trasparentColor, m_trasparentColor);
                g.DrawImage(image, r, 0, 0, image.Width, image.Height, GraphicsUnit.Pixel, att);
                att.Dispose();
            }
            else
            {
                using (SolidBrush brush = new SolidBrush(color))
                {
                    g.FillRectangle(brush, r);
                }
            }
        }
    }
}
