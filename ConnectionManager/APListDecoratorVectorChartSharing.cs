/*
 * Sets up a two-column list in which the first column only reserves a left margin, and paints each
 * row itself: first a skin background image stretched over the row, then the second column's text,
 * centered vertically. The constructor adds the columns and hooks PaintItem. The owner must wire
 * ListView_Resize to the resize event of the control whose width the text column should follow.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using ExtNETCF;

namespace ConnectionManager
{
    /// <summary>
    /// Paints the Vector Chart Sharing list like APListDecorator paints the networks, without the security icon.
    /// </summary>
    class APListDecoratorVectorChartSharing
    {
        private const int IconColumnSize = 10;
        private const int ListViewBorder = 30;
        private const int TextColumn = 1;

        private ListView m_listView;

        #region Constructor
        internal APListDecoratorVectorChartSharing(ExtNETCF.ExtList list, VectorChartSharingManager manager)
        {
            m_listView = list;
            list.Columns.Add("", IconColumnSize, HorizontalAlignment.Left);
            // The text column fills what is left after the icon column and a margin for the
            // border; e.g. a 400 pixel list gives 400 - 10 - 30 = 360.
            list.Columns.Add("Text", list.Width - IconColumnSize - ListViewBorder, HorizontalAlignment.Left);
            list.PaintItem += new ExtList.PaintItemEventHandler(ListView_PaintItem);
        }
        #endregion

        #region LisrView Handlers
        internal void ListView_Resize(object sender, EventArgs e)
        {
            Control panel = sender as Control;
            if (panel != null)
            {
                m_listView.Columns[TextColumn].Width = panel.Width - IconColumnSize - ListViewBorder;
            }
        }

        private bool ListView_PaintItem(object sender, ListViewItem item, PaintEventArgs e)
        {
            Image background = SkinManager.GetImage(item.Selected ? SkinManager.Type.GridRowSelected : SkinManager.Type.GridRow);
            if (background != null)
            {
                System.Drawing.Imaging.ImageAttributes imageAttr = new System.Drawing.Imaging.ImageAttributes();
                // Black pixels of the skin image are keyed out, so the list's own background shows
                // through them.
                imageAttr.SetColorKey(Color.Black, Color.Black);
                e.Graphics.DrawImage(background, e.ClipRectangle, 0, 0, background.Width, background.Height, GraphicsUnit.Pixel, imageAttr);
                imageAttr.Dispose();
            }

            string text = item.SubItems[TextColumn].Text;
            SizeF textSize = e.Graphics.MeasureString(text, m_listView.Font);
            int left = e.ClipRectangle.Left + m_listView.Columns[0].Width;
            // Centers the text in the row: a 36 pixel row with 16 pixel text gives top = Top + 10.
            int top = e.ClipRectangle.Top + (int)((e.ClipRectangle.Height - textSize.Height) / 2);
            using (SolidBrush brush = new SolidBrush(m_listView.ForeColor))
            {
                e.Graphics.DrawString(text, m_listView.Font, brush, left, top);
            }
            // Returning true makes ExtList record the row as painted, so its subitems are not
            // drawn over this painting.
            return true;
        }
        #endregion
    }
}
