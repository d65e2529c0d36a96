/*
 * Extends the desktop ListView with owner drawing and scroll reporting. Each row is first offered
 * to PaintItem. If a handler returns true, the row index is remembered and that row's subitems are
 * skipped; otherwise each subitem is offered to PaintSubitem and falls back to a default painter
 * with an optional gradient. Row height is imposed through a one-pixel-wide image list. After each
 * row is drawn, the list compares the fitting row count and the top row with the last reported
 * pair and raises ScrollChanged when either changed.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace ExtNETCF
{
    public class ScrollEventArgs : EventArgs
    {
        private int m_nItems;
        private int m_line;

        public ScrollEventArgs(int nItems, int line)
        {
            m_nItems = nItems;
            m_line = line;
        }

        /// <summary>
        /// Rows that fit in view
        /// </summary>
        public int NItems
        {
            get { return m_nItems; }
        }

        /// <summary>
        /// Index of the top row
        /// </summary>
        public int Line
        {
            get { return m_line; }
        }
    }

    public class PaintEventArgsF : EventArgs
    {
        private Graphics m_graphics;
        private Rectangle m_clipRectangle;

        public PaintEventArgsF(Graphics graphics, Rectangle clipRectangle)
        {
            m_graphics = graphics;
            m_clipRectangle = clipRectangle;
        }

        public Graphics Graphics
        {
            get { return m_graphics; }
        }

        public Rectangle ClipRectangle
        {
            get { return m_clipRectangle; }
        }
    }

    /// <summary>
    /// Owner drawn list view: rows of a given height, painted by the handlers of PaintItem / PaintSubitem
    /// (else by default), reporting the rows in view through ScrollChanged.
    /// </summary>
    public class ExtList : ListView
    {
        /// <summary>
        /// Paint handlers return true when they have painted the row or subitem themselves, which
        /// suppresses the default drawing.
        /// </summary>
        public delegate bool PaintItemEventHandler(object sender, ListViewItem item, PaintEventArgs e);
        public delegate bool PaintSubItemEventHandler(object sender, PaintSubItemArgs subItem, PaintEventArgsF e);
        public delegate void ScrollEventHandler(object sender, ScrollEventArgs e);

        public class PaintSubItemArgs
        {
            private ListViewItem m_item;

            internal PaintSubItemArgs(ListViewItem item)
            {
                m_item = item;
            }

            public ListViewItem Item
            {
                get { return m_item; }
            }
        }

        public event PaintItemEventHandler PaintItem;
        public event PaintSubItemEventHandler PaintSubitem;
        public event ScrollEventHandler ScrollChanged;

        private int m_rowHeight;
        private bool m_gradient;
        /// <summary>
        /// -1 means nothing has been reported yet; computed values are never negative, so the first
        /// row drawn always raises ScrollChanged.
        /// </summary>
        private int m_nItems = -1;
        private int m_line = -1;
        /// <summary>
        /// Holds the indexes of rows whose PaintItem handler returned true; OnDrawSubItem reads
        /// this list to skip their subitems.
        /// </summary>
        private List<int> m_paintedRows = new List<int>();

        public ExtList()
        {
            OwnerDraw = true;
            // one selected row, as on the device
            MultiSelect = false;
        }

        public int RowHeight
        {
            get { return m_rowHeight; }
            set
            {
                m_rowHeight = value;
                ApplyRowHeight();
            }
        }

        public bool Gradient
        {
            get { return m_gradient; }
            set
            {
                m_gradient = value;
                Invalidate();
            }
        }

        protected override void OnHandleCreated(EventArgs e)
        {
            base.OnHandleCreated(e);
            // Reapplies the row height once the window handle exists, covering a RowHeight set
            // before that.
            ApplyRowHeight();
        }

        // A desktop list view takes its row height from the small image list.
        private void ApplyRowHeight()
        {
            // E.g. RowHeight 36 installs a 1x36 image list, giving 36 pixel rows. A new list is
            // made only when the height differs from the current one; zero or negative heights
            // leave the list as it is.
            if (m_rowHeight > 0 && (SmallImageList == null || SmallImageList.ImageSize.Height != m_rowHeight))
            {
                ImageList rows = new ImageList();
                rows.ImageSize = new Size(1, m_rowHeight);
                SmallImageList = rows;
            }
        }

        protected override void OnDrawColumnHeader(DrawListViewColumnHeaderEventArgs e)
        {
            // Column headers keep the system look.
            e.DrawDefault = true;
        }

        protected override void OnDrawItem(DrawListViewItemEventArgs e)
        {
            // PaintItem is a multicast delegate, so with several handlers only the last handler's
            // return value decides whether the row counts as painted.
            bool painted = PaintItem != null && PaintItem(this, e.Item, new PaintEventArgs(e.Graphics, e.Bounds));
            // The index is removed first so that the list holds it at most once, and so that a row
            // whose handler now returns false gets its subitems drawn again.
            m_paintedRows.Remove(e.ItemIndex);
            if (painted)
            {
                m_paintedRows.Add(e.ItemIndex);
            }
            CheckScroll();
        }

        protected override void OnDrawSubItem(DrawListViewSubItemEventArgs e)
        {
            if (m_paintedRows.Contains(e.ItemIndex))
            {
                return;
            }
            PaintSubItemArgs args = new PaintSubItemArgs(e.Item);
            // Default painting happens when no handler is attached or when the handler returns
            // false.
            if (PaintSubitem == null || !PaintSubitem(this, args, new PaintEventArgsF(e.Graphics, e.Bounds)))
            {
                DrawDefault(e.Graphics, e.Bounds, e.SubItem.Text, e.Item.Selected);
            }
        }

        private void DrawDefault(Graphics g, Rectangle bounds, string text, bool selected)
        {
            // Selected rows use the system highlight color; with Gradient on, the fill runs from a
            // lighter shade at the top to that color at the bottom.
            Color back = selected ? SystemColors.Highlight : BackColor;
            if (m_gradient)
            {
                using (LinearGradientBrush brush = new LinearGradientBrush(bounds, ControlPaint.Light(back), back, LinearGradientMode.Vertical))
                {
                    g.FillRectangle(brush, bounds);
                }
            }
            else
            {
                using (SolidBrush brush = new SolidBrush(back))
                {
                    g.FillRectangle(brush, bounds);
                }
            }
            TextRenderer.DrawText(g, text, Font, bounds, selected ? SystemColors.HighlightText : ForeColor, TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis);
        }

        // Raises ScrollChanged when the rows in view are not the ones last reported.
        private void CheckScroll()
        {
            int height = m_rowHeight > 0 ? m_rowHeight : Font.Height;
            // Counts only rows that fit fully: a 200 pixel client area with 36 pixel rows gives 5.
            // Without a RowHeight, the font height is used instead.
            int nItems = ClientSize.Height / height;
            // With no top item, as in an empty list, the top line is reported as 0.
            int line = (TopItem != null) ? TopItem.Index : 0;
            if (nItems != m_nItems || line != m_line)
            {
                m_nItems = nItems;
                m_line = line;
                if (ScrollChanged != null)
                {
                    ScrollChanged(this, new ScrollEventArgs(nItems, line));
                }
            }
        }
    }
}
