/*
 * Sets up an ExtList as an owner-drawn list of access points, with a security-icon column and a
 * name column. The constructor adds both columns, sets row height and gradient, and subscribes the
 * item and subitem paint handlers. When a row is painted, it draws a selected or normal skin
 * background. It then asks the Wifi_ConnectionManager for the SSID's authentication and
 * encryption, lets SelectImage choose a lock icon, and draws the SSID text to the right of the
 * icon column. ListView_Resize is not subscribed in this class; it recomputes the name column
 * width when called.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using ExtNETCF;

namespace ConnectionManager
{
    class APListDecorator
    {
        private const int IconColumnSize = 60;
        private const int ListViewBorder = 30;
        private const int RowHeight = 50;
        /// <summary>
        /// Index 1 because the "Sec" icon column is added first and takes index 0.
        /// </summary>
        private const int SsidColumn = 1;

        private ListView m_listView;
        private Wifi_ConnectionManager m_wcm;


        #region Constructor
        internal APListDecorator(ExtNETCF.ExtList list, Wifi_ConnectionManager wcm)
        {
            m_wcm = wcm;
            m_listView = list;
            list.Columns.Add("Sec", IconColumnSize, HorizontalAlignment.Left);
            // The name column fills the rest of the width; a 240-pixel list gives 240 - 60 - 30 =
            // 150.
            list.Columns.Add("Name", list.Width - IconColumnSize - ListViewBorder, HorizontalAlignment.Left);
            list.RowHeight = RowHeight;
            list.Gradient = true; 

            list.PaintItem += new ExtList.PaintItemEventHandler(ListView_PaintItem);
            list.PaintSubitem += new ExtList.PaintSubItemEventHandler(ListView_PaintSubitem);            
        }
        #endregion

        #region LisrView Handlers
        internal void ListView_Resize(object sender, EventArgs e)
        {
            Control lv = sender as Control;
            if (lv != null)
            {
                // When the sender is a Control, the name column is sized from the sender's width,
                // and the list is made 20 pixels larger than the sender in both directions.
                m_listView.Columns[SsidColumn].Width = lv.Width - IconColumnSize - ListViewBorder;
                m_listView.Height = lv.Height+20;
                m_listView.Width = lv.Width+20;                
            }
            else
            {
                // With no Control sender, the list's own width is used, so 240 again gives a
                // 150-pixel name column.
                m_listView.Columns[SsidColumn].Width = m_listView.Width - IconColumnSize - ListViewBorder;
            }
        }

        /// <summary>
        /// Actually there is no need to specify subitem painting.
        /// Item painting is done in ListView_PaintItem(...)
        /// </summary>
        private bool ListView_PaintSubitem(object sender, ExtList.PaintSubItemArgs SubItem, ExtNETCF.PaintEventArgsF e)
        {
            int Authentication;
            int Encryption;
            // The item's Text is the lookup key here; the icon is drawn at the clip origin at its
            // natural size.
            Authentication = m_wcm.GetAuthentication(SubItem.Item.Text);
            Encryption = m_wcm.GetEncryption(SubItem.Item.Text);

            Image img = SelectImage(Authentication, Encryption);
            if (img != null)
            {
                Rectangle r = new Rectangle(e.ClipRectangle.X, e.ClipRectangle.Y, img.Width, img.Height);
                paintImage(r, img, e.Graphics);                
            }
            return false;
        }

        /// <summary>
        /// An OPEN network shows a locked icon only with WEP and an unlocked one otherwise. An
        /// unknown mode returns null, so no icon is drawn, and every other mode shows the locked
        /// icon.
        /// </summary>
        private Image SelectImage(int autMode, int encMode)
        {
            Image Img;
            switch (autMode)
            {
                case (int)Wifi_AutenthicationModes.wifiama_OPEN:
                    if ((int)Wifi_EncryptionType.wifiet_WEP == encMode)
                        Img = SkinManager.GetImage(SkinManager.Type.SecureLock);
                    else
                        Img = SkinManager.GetImage(SkinManager.Type.SecureUnlock);
                    break;
                case WZC_Wrapper.WZCPublic.AuthModeUnknown:
                    Img = null;
                    break;
                default:
                    Img = SkinManager.GetImage(SkinManager.Type.SecureLock);
                    break;
            }
            return Img;
        }

        private bool ListView_PaintItem(object sender, ListViewItem Item, PaintEventArgs e)
        {
            Rectangle PaintingRectangle;
            PaintingRectangle = e.ClipRectangle;

            //Drawing the backgraund            
            Image Backgraund = null;
            if (Item.Selected == true)
                Backgraund = SkinManager.GetImage(SkinManager.Type.GridRowSelected);
            else
                Backgraund = SkinManager.GetImage(SkinManager.Type.GridRow);

            if (Backgraund != null)
            {
                paintImage(PaintingRectangle, Backgraund, e.Graphics);
            }
            

            //Drawing authentication and encode ico
            string Ssid;
            int Authentication;
            int Encryption;
            Ssid = Item.SubItems[SsidColumn].Text;
            Authentication = m_wcm.GetAuthentication(Ssid);
            Encryption = m_wcm.GetEncryption(Ssid);

            Image img = SelectImage(Authentication, Encryption);
            if (img != null)
            {                
                // The icon is centred vertically but never starts above the row, and both sides
                // are capped at the row height. With Y=100 and height 50, a 32-pixel icon starts
                // at 109, while a 64-pixel icon is clamped to 100 and drawn at most 50 high.
                Rectangle AuthenticationCoords = new Rectangle(e.ClipRectangle.X, 
                                                                Math.Max(e.ClipRectangle.Y + (e.ClipRectangle.Height - img.Height) / 2,
                                                                        e.ClipRectangle.Y), 
                                                                Math.Min(img.Width, e.ClipRectangle.Height), 
                                                                Math.Min(img.Height, e.ClipRectangle.Height));
                paintImage(AuthenticationCoords, img, e.Graphics);
            }

            //Text
            paintText(Item, e);

            return true;
        }

        private void paintImage(Rectangle rectangle, Image image, Graphics g)
        {
            if(image != null)
            {
                // Black is the colour key, so black pixels are left out and the background shows
                // through; the attributes are disposed after each draw.
                System.Drawing.Imaging.ImageAttributes imageAttr  = new System.Drawing.Imaging.ImageAttributes();
                Color transparentColor = Color.Black;
                imageAttr.SetColorKey(transparentColor, transparentColor);                
                g.DrawImage(image, rectangle, 0, 0, image.Width, image.Height, GraphicsUnit.Pixel, imageAttr);
                imageAttr.Dispose();
            }
        }
        #endregion

        private void paintText(ListViewItem Item, PaintEventArgs e)
        {
            int left;
            // Text starts past the first column's current width plus the border constant, so a
            // clip left of 0 with a 60-pixel column gives 90.
            left = e.ClipRectangle.Left + m_listView.Columns[0].Width + ListViewBorder;
            
            string stringToPrint = Item.SubItems[SsidColumn].Text;
            SizeF textSize = e.Graphics.MeasureString(stringToPrint, m_listView.Font);
            // The text is centred vertically, with the int cast truncating: a 50-pixel row and
            // 15-pixel text give top + 17.
            int top = e.ClipRectangle.Top + (int)((e.ClipRectangle.Height - textSize.Height) / 2);
            
            System.Drawing.SolidBrush brush = new System.Drawing.SolidBrush(m_listView.ForeColor);
            e.Graphics.DrawString(stringToPrint,
                m_listView.Font,
                brush,
                left, top);
            brush.Dispose();
        }

                
    }
}
