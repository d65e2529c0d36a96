/*
 * Draws a level bar whose filled width is proportional to Value within Min and Max. It uses
 * ImageLow or ImageHigh depending on whether that fraction is below LowLimit. OnPaintBackground
 * builds everything on a cached offscreen bitmap: the chosen image stretched over the filled part
 * plus centered Text, or, when no image is set for that range, the whole client area filled with
 * BarColor, followed by an optional two-color border. Setting Value clamps it into range and
 * repaints.
 */
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing.Imaging;

namespace ExtNETCF
{
	public class LevelBar : System.Windows.Forms.Control
	{
		private int m_min;
		private int m_max = 100;
		private bool m_drawBorder = true;
		private Color m_borderColorLeft = Color.Blue;
		private Color m_borderColorRight = Color.Blue;
		private int m_borderWidth = 1;
		private int m_value;
		private Color m_barColor;
		private Bitmap m_bmpOffscreen;
		private Image m_imageLow;
		private Image m_imageHigh;
		/// <summary>
		/// Fraction of the range at which the bar switches from ImageLow to ImageHigh; 0.5 means
		/// halfway.
		/// </summary>
		private float m_lowLimit = .5F;
		
		public LevelBar()
		{
		}

        public LevelBar(System.ComponentModel.IContainer container)
        {
            ///
            /// Required for Windows.Forms Class Composition Designer support
            ///
            container.Add(this);
        }

		protected override void OnPaintBackground (System.Windows.Forms.PaintEventArgs e) 
		{
			SolidBrush _barBrush = new SolidBrush(m_barColor);
			// Fraction of the range that is filled; for example Min 0, Max 100 and Value 30 give
			// 0.3. The Min and Max setters keep Max above Min, so the divisor stays positive.
			float _progress = (float) (m_value-m_min) / (m_max-m_min);
			Rectangle _rect = this.ClientRectangle;

			if (m_bmpOffscreen == null || m_bmpOffscreen.Size != this.ClientSize) 
			{
				m_bmpOffscreen = new Bitmap(this.ClientSize.Width, this.ClientSize.Height);
			}
			Graphics gOffscreen = Graphics.FromImage(m_bmpOffscreen);
			// clear offscreen image
			gOffscreen.Clear(this.BackColor);

			Image img = GetImage(_progress);
			if (img != null)
			{
                // Only the filled part is covered: with width 200 and progress 0.3, the image is
                // stretched into 60 pixels.
                Rectangle r = new Rectangle(0, 0, (int)(_rect.Width * _progress), _rect.Height);
				ImageAttributes att = new ImageAttributes();
				gOffscreen.DrawImage(img, r, 0, 0, img.Width, img.Height, GraphicsUnit.Pixel, att);
				att.Dispose();
				SizeF size = gOffscreen.MeasureString(Text, Font);
				int y = (int) (_rect.Height - size.Height) / 2;
				int x = (int)(_rect.Width-size.Width) / 2;
				SolidBrush textBrush = new SolidBrush(ForeColor);
				// Text wider or taller than the bar gives a negative offset, which is clamped to 0
				// so the text starts at the edge.
				gOffscreen.DrawString(Text, Font, textBrush, x>0?x:0, y>0?y:0);
				textBrush.Dispose();
			}
			else
			{
				// Without an image, the fill covers the whole client area regardless of Value.
				gOffscreen.FillRectangle(_barBrush, _rect);
			}
			if (m_drawBorder) 
			{
				Draw3DBorder(gOffscreen);
			}
			e.Graphics.DrawImage(m_bmpOffscreen, 0, 0);
			gOffscreen.Dispose();
			_barBrush.Dispose();
		}

		private Image GetImage(float p)
		{
			// A fraction exactly equal to LowLimit selects ImageHigh.
			if (p<m_lowLimit) 
			{
				return m_imageLow;
			}
			else
			{
				return m_imageHigh;
			}

		}
		private void Draw3DBorder(Graphics g) 
		{
			Pen penLeft = new Pen(m_borderColorLeft, m_borderWidth);
			Pen penRight = new Pen(m_borderColorRight, m_borderWidth);
			// Each line is shifted inward by half the pen width so a wide pen stays inside the
			// client area; width 3 gives an offset of 1.
			int _lineOff = m_borderWidth/2;


			// Top
			g.DrawLine (penLeft, 
				this.ClientRectangle.Left, 
				this.ClientRectangle.Top + _lineOff, 
				this.ClientRectangle.Right-1, 
				this.ClientRectangle.Top + _lineOff);
			// Left
			g.DrawLine (penLeft, 
				this.ClientRectangle.Left + _lineOff, 
				this.ClientRectangle.Top, 
				this.ClientRectangle.Left + _lineOff, 
				this.ClientRectangle.Bottom-1);
			// Bottom
			g.DrawLine (penRight, 
				this.ClientRectangle.Left, 
				this.ClientRectangle.Bottom-1 - _lineOff, 
				this.ClientRectangle.Width, 
				this.ClientRectangle.Bottom-1 - _lineOff);
			// Right
			g.DrawLine (penRight, 
				this.ClientRectangle.Right-1 - _lineOff, 
				this.ClientRectangle.Top, 
				this.ClientRectangle.Right-1 - _lineOff, 
				this.ClientRectangle.Bottom-1);
			penLeft.Dispose();
			penRight.Dispose();
		}

		public float LowLimit
		{
			get{return m_lowLimit;}
			set{ m_lowLimit = value;}
		}


		public bool DrawBorder
		{
			get{return m_drawBorder;}
			set{m_drawBorder = value;}
		}


		public Color BorderColorLeft
		{
			get{return m_borderColorLeft;}
			set{m_borderColorLeft = value;}
		}

		public Color BorderColorRight
		{
			get{return m_borderColorRight;}
			set{m_borderColorRight = value;}
		}

		public int BorderWidth
		{
			get{return m_borderWidth;}
			set{m_borderWidth = value;}
		}

		public Image ImageLow
		{
			get{return m_imageLow;}
			set{m_imageLow = value;}
		}
		public Image ImageHigh
		{
			get{return m_imageHigh;}
			set{m_imageHigh = value;}
		}
		public int Value
		{
			get
			{
				return m_value;
			}
			set
			{
				// >m_max -> max value, <m_min -> min value
				int x = (value>m_max)?m_max:value;
				// Clamps into the range: with Min 0 and Max 100, 150 becomes 100 and -5 becomes 0.
				m_value = (x<m_min)?m_min:x;
				this.Invalidate();
			}

		}
		public int Min
		{
			get
			{
				return m_min;
			}
			// A value not below Max is ignored, which keeps Min strictly below Max; no repaint is
			// triggered.
			set
			{
				// m_min< value<m_max -> ok
				m_min = (value<m_max)?value:m_min;
			}
		}

		public int Max
		{
			get
			{
				return m_max;
			}
			// A value not above Min is ignored, which keeps Max strictly above Min.
			set
			{
				// m_max>m_min -> ok
				m_max = (value>m_min)?value:m_max;
			}
		}
		public Color BarColor
		{
			get
			{
				return m_barColor;
			}
			set
			{
				m_barColor = value;
			}
		}
	}
}
