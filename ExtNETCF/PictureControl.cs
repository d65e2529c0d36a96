/*
 * Paints its image stretched to fill the whole control and leaves pixels of exactly the Trasparent
 * color undrawn; with no image, it falls back to the default background painting. The setters do
 * not repaint, so changes appear at the next paint.
 */
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing.Imaging;

namespace ExtNETCF
{
	public class PictureControl : System.Windows.Forms.Control
	{
		public PictureControl()
		{
		}
        public PictureControl(System.ComponentModel.IContainer container)
        {
            ///
            /// Required for Windows.Forms Class Composition Designer support
            ///
            container.Add(this);
        }
		private Image m_image;
		private Color m_trasparent;

		public Image Image
		{
			get{return m_image;}
			set{m_image = value;}
		}

		public Color Trasparent
		{
			get{return m_trasparent;}
			set{m_trasparent = value;}
		}

		protected override void OnPaintBackground(PaintEventArgs e)
		{
			if(m_image != null)
			{
				Rectangle dstRect = new Rectangle(0, 0, this.Width, this.Height);
				ImageAttributes att = new ImageAttributes();
				att.SetColorKey(m_trasparent, m_trasparent);
				e.Graphics.DrawImage(m_image, dstRect, 0, 0, m_image.Width, m_image.Height,GraphicsUnit.Pixel, att);
				att.Dispose();
			}
			else
				base.OnPaintBackground (e);
		}
	}
}
