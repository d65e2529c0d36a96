/*
 * Draws an owner-drawn button from one of three images, chosen by its State, with an optional text
 * caption on top. OnPaintBackground draws the current state's image onto a cached offscreen
 * bitmap, keying out the Trasparent color, and copies that bitmap to the screen. OnPaint then
 * draws the text over it, using a brush chosen by GetBackBrush. When Auto is on, mouse down and
 * mouse up switch the state between Pressed and Normal, but the mouse leaves an Active state set
 * through ButtonState alone. Setting ButtonState or changing Enabled invalidates the control so it
 * repaints.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing.Imaging;

namespace ExtNETCF
{
	public class BitmapButton : Control
	{
        public enum State
        {
            Pressed = 0,
            Normal,
            Active
        }
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
        private State m_state;
        /// <summary>
        /// Offscreen buffer reused across paints and recreated only on the first paint or when the
        /// client size changes.
        /// </summary>
        private Bitmap m_bmpOffscreen = null;
        /// <summary>
        /// Shared dark gray text brush for the disabled look; the control owns it and disposes it
        /// in Dispose, and OnPaint never disposes it.
        /// </summary>
        private SolidBrush m_disabledTextBrush = new SolidBrush(Color.FromArgb(80, 80, 80));
        private Image m_image_normal;
        private Image m_image_pressed;
        private Image m_image_active;
        private Color m_trasparent;
        private bool m_auto = true;
        /// <summary>
        /// Only TopCenter and TopRight move the text horizontally; every other value draws the text
        /// at the left edge.
        /// </summary>
        private ContentAlignment m_textAlign = ContentAlignment.TopCenter;

		public BitmapButton()
		{
            m_state = State.Normal;
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}
        public BitmapButton(System.ComponentModel.IContainer container)
        {
            ///
            /// Required for Windows.Forms Class Composition Designer support
            ///
            container.Add(this);
            m_state = State.Normal;
            // This call is required by the Windows.Forms Designer.
            InitializeComponent();
        }
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
				if (m_bmpOffscreen != null)
					m_bmpOffscreen.Dispose();
				m_disabledTextBrush.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
		}
		#endregion

        protected override void OnEnabledChanged(EventArgs e)
        {
            base.OnEnabledChanged(e);
            // Repaint so the text switches between the enabled brush and the disabled gray brush.
            this.Invalidate();
        }
        
        protected override void OnPaintBackground(PaintEventArgs e)
        {
            if (m_bmpOffscreen == null || m_bmpOffscreen.Size != this.ClientSize)
            {
                m_bmpOffscreen = new Bitmap(this.ClientSize.Width, this.ClientSize.Height);
            }
            Graphics gOffscreen = Graphics.FromImage(m_bmpOffscreen);
            // clear offscreen image
            gOffscreen.Clear(this.BackColor);

            // compute dest rectangle
            Rectangle r = new Rectangle(0, 0, this.Width, this.Height);
            // select image
            Image img = GetImage(this.m_state);
            if (img != null)
            {
                ImageAttributes att = new ImageAttributes();
                Color c = this.GetTrasparentColor();
                // Using the same color as both the low and the high key means only pixels of
                // exactly that color are skipped, so BackColor shows through them.
                att.SetColorKey(c, c);
                // The whole source image is stretched over the control's full Width and Height
                // rather than kept at its own size.
                gOffscreen.DrawImage(img, r, 0, 0, img.Width, img.Height, GraphicsUnit.Pixel, att);
                att.Dispose();
            }

            // blit offscreen buffer into visible
            e.Graphics.DrawImage(m_bmpOffscreen, 0, 0);
            gOffscreen.Dispose();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            string strText = this.Text;
            if (strText != "")
            {
                int x = 0, y = 0;
                SizeF size = e.Graphics.MeasureString(strText, this.Font);
                Brush brush = this.GetBackBrush(m_state);


                // The text is always centered vertically, even for the Top alignments; the cast
                // applies before halving, so height 40 and text height 14.6 give (int)25.4 = 25,
                // then 25 / 2 = 12.
                y = (int)(this.Height - size.Height) / 2;
                switch (m_textAlign)
                {
                    case ContentAlignment.TopCenter:
                        // For example, width 100 and text width 60.5 give (int)39.5 / 2 = 19.
                        x = (int)(this.Width - size.Width) / 2;
                        break;
                    case ContentAlignment.TopRight:
                        x = (int)(this.Width - size.Width);
                        break;
                    default:
                        x = 0;
                        break;
                }
                e.Graphics.DrawString(strText, this.Font, brush, x, y);
                // The shared disabled brush must survive, so only the per-paint brushes created by
                // GetBackBrush are disposed here.
                if (brush != m_disabledTextBrush)
                    brush.Dispose();
            }
        }

		private Color GetTrasparentColor()
		{
			return m_trasparent;
		}


        /// <summary>
        /// Chooses the brush OnPaint draws the text with: the shared gray brush when disabled, the
        /// parent's BackColor when Pressed, and ForeColor otherwise; the Pressed case reads Parent,
        /// so it needs a parent control.
        /// </summary>
        private Brush GetBackBrush(State state)
        {
             Brush brush;
            if (this.Enabled)
            {
                switch (state)
                {
                    case State.Pressed:
                        brush = new SolidBrush(this.Parent.BackColor);
                        break;
                    default:
                        brush = new SolidBrush(ForeColor);
                        break;
                }
			}
			else
			{
				brush = this.m_disabledTextBrush;
			}
            return brush;
        }

   

        private Brush GetTextBrush()
        {
            Brush brush;
            switch (m_state)
            {
                case State.Pressed:
                    brush = new SolidBrush(this.Parent.BackColor);
                    break;
                default:
                    brush = new SolidBrush(Color.LightGray);
                    break;
            }
            return brush;
        }

        /// <summary>
        /// Returns null when no image is assigned for the state, and OnPaintBackground then draws
        /// no image.
        /// </summary>
        private Image GetImage(State state)
        {
            Image image = null;
            switch (state)
            {
                case State.Pressed:
                    image = m_image_pressed;
                    break;
                case State.Normal:
                    image = m_image_normal;
                    break;
                case State.Active:
                    image = m_image_active;
                    break;
            }
            return image;
        }

        private Color BackgroundImageColor(Image image)
        {
            Bitmap _bmp = new Bitmap(image);
            return _bmp.GetPixel(0, 0);
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            // An Active button ignores the mouse, so it stays Active until ButtonState changes it.
            if ((this.m_auto) && (this.m_state != State.Active))
            {
                this.m_state = State.Pressed;
                this.Invalidate();
            }
            base.OnMouseDown(e);
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            if ((this.m_auto)&& (this.m_state != State.Active))
            {
                this.m_state = State.Normal;
                   this.Invalidate();
            }
            base.OnMouseUp(e);
        }

		/// <summary>
		/// Turns on or off the automatic switch to Pressed on mouse down and back to Normal on
		/// mouse up.
		/// </summary>
		public bool Auto
		{
			get{ return m_auto; }
			set{m_auto=value;}
		}
		public State ButtonState
        {
            get{return m_state;}
            set
            {
                m_state = value;
                this.Invalidate();
            }
        }

        /// <summary>
        /// The image setters do not invalidate, so a new image shows at the next repaint.
        /// </summary>
        public Image ImageNormal
        {
            get{return m_image_normal;}
            set{m_image_normal = value;}
        }

        public Image ImagePressed
        {
            get{return m_image_pressed;}
            set{m_image_pressed = value;}
        }

        public Image ImageActive
        {
            get{return m_image_active;}
            set{m_image_active = value;}
        }

        public Color Trasparent
        {
            get{return m_trasparent;}
            set{m_trasparent = value;}
        }

        public ContentAlignment TextAlign
        {
            get{return m_textAlign;}
            set{m_textAlign = value;}         
        }

	}
}
