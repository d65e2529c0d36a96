/*
 * Lays out a horizontal row of BitmapButton children, one per Add call, each sized to its measured
 * caption and placed after the previous one plus a separator gap. Add copies the strip's images,
 * colors and font into each new button at that moment, so those properties should be set first.
 * When AutoSize is on, OnResize gives all buttons equal widths across the strip. OnPaintBackground
 * stretches the background image over the control and draws the separator image just right of each
 * button.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Collections.Generic;

namespace ExtNETCF
{
    public class ButtonStrip : Control
    {
        public ButtonStrip()
        {
        }

        public ButtonStrip(System.ComponentModel.IContainer container)
        {
            container.Add(this);
        }

        private Color m_trasparent;
        private Image m_imageNormal;
        private Image m_imagePressed;
        private Image m_imageSeparator;
        private Image m_imageBack;

        private int m_separatorSize = 0;
        private int m_minButtonWidth = 0;
        private int m_left = 0;

        private bool m_autoSize;

        /// <summary>
        /// Buttons in the order they were added; both layout passes and the separator painting walk
        /// this list.
        /// </summary>
        List<BitmapButton> m_buttons = new List<BitmapButton>();

        public bool AutoSize
        {
            get { return m_autoSize; }
            set { m_autoSize = value; }
        }

        public int MinButtonWidth
        {
            get { return m_minButtonWidth; }
            set { m_minButtonWidth = value; }
        }

        public int SeparatorSize
        {
            get { return m_separatorSize; }
            set { m_separatorSize = value; }
        }

        public Image ImageBackGround
        {
            get 
            {
                return m_imageBack;
            }
            set 
            {
                m_imageBack = value;
            }
        }

        public Image ImageSeparator
        {
            get { return m_imageSeparator; }
            set { m_imageSeparator = value; }
        }

        public Color Trasparent
        {
            get { return m_trasparent; }            
            set { m_trasparent = value; }
        }

        public Image ImageNormal
        {
            get { return m_imageNormal; }
            set 
            { 
                m_imageNormal = value; 
                // The strip takes the normal image's height, and Add gives each button this
                // height, so ImageNormal should be assigned before buttons are added.
                Height = m_imageNormal.Height; 
            }
        }

        public Image ImagePressed
        {
            get { return m_imagePressed; }
            set { m_imagePressed = value; }
        }

        public BitmapButton Add(String caption, EventHandler handler)
        {
            BitmapButton button = new BitmapButton();
                    
            button.Parent = this;
            button.Text = caption;
            button.ImageActive = m_imageNormal;
            button.ImageNormal = m_imageNormal;
            button.ImagePressed = m_imagePressed;
            button.Trasparent = Trasparent;
            button.BackColor = BackColor;
            button.ForeColor = ForeColor;
            button.Font = Font;

            // Measuring uses the strip's own Graphics; with MinButtonWidth 40 and a caption
            // measuring 55.6 pixels, the button gets width 55.
            Graphics grapich = CreateGraphics();
            SizeF sf = grapich.MeasureString(button.Text, button.Font);
            button.Width = Math.Max(m_minButtonWidth, (int)sf.Width);
            button.Height = Height;
            button.Left = m_left;
            // Next free x position: with a button at left 0, width 55 and SeparatorSize 4, the
            // following button starts at 59.
            m_left = m_left + button.Width + m_separatorSize;
            if (handler != null)
            {
                button.Click += handler;
            }
            grapich.Dispose();
            m_buttons.Add(button);
            return button;
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            // The Count check keeps ResizeButtons from dividing by zero on an empty strip.
            if (m_autoSize && m_buttons.Count > 0)
            {
                ResizeButtons();
            }
        }

        protected override void OnPaintBackground(PaintEventArgs e)
        {
            if (m_imageBack != null)
            {
                Rectangle fillRectBack = new Rectangle(0, 0, Width, Height);
                System.Drawing.Imaging.ImageAttributes imgAttrBack = new System.Drawing.Imaging.ImageAttributes();
                e.Graphics.DrawImage(m_imageBack, fillRectBack, 0, 0, m_imageBack.Width, m_imageBack.Height, GraphicsUnit.Pixel, imgAttrBack);
                // Each separator fills a SeparatorSize-wide, full-height slot starting at a
                // button's right edge, which matches the gap left by Add and ResizeButtons; the
                // last button gets one too.
                Rectangle separatorRect = new Rectangle(0,0,m_separatorSize, Height);
                Point p = new Point();
                foreach (BitmapButton button in m_buttons)
                {
                    p.X = button.Right;
                    p.Y = 0;
                    separatorRect.Location = p;
                    if (m_imageSeparator != null)
                    {
                        e.Graphics.DrawImage(m_imageSeparator, separatorRect, 0, 0, m_imageSeparator.Width, m_imageSeparator.Height, GraphicsUnit.Pixel, imgAttrBack);
                    }
 
                }
                imgAttrBack.Dispose();
            }
           
        }

        private void ResizeButtons()
        {
            // The width left after the gaps is split evenly: Width 240, three buttons and
            // SeparatorSize 6 give (240 - 12) / 3 = 76, placing buttons at 0, 82 and 164; any
            // remainder from the integer division stays empty at the right end.
            int buttonWidth = (Width - SeparatorSize*(m_buttons.Count-1))/m_buttons.Count;
            int left = 0;
            foreach (BitmapButton button in m_buttons)
            {
                button.Width = buttonWidth;
                button.Left = left;
                left = left + button.Width + SeparatorSize;
            }
        }
    }
}
