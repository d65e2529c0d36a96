/*
 * Provides tabbed pages: AddTab pairs a BitmapButton header with a page control in a private
 * TabPanel, lines the headers up left to right along the top, and fits the page below them.
 * Clicking a header goes to Button_Click, which asks every panel whether it owns the sender; the
 * matching panel shows its page and raises its header, while the others hide theirs. Select does
 * the same by index. OnPaintBackground draws a border around the page area, leaving a gap in the
 * top edge under the selected tab.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Collections.Generic;

namespace ExtNETCF
{
    public class TabControl : Control
    {
        public TabControl()
        {
        }

        public TabControl(System.ComponentModel.IContainer container)
        {
            container.Add(this);
        }

        private Image m_activePanelImage;
        private Image m_inactivePanelImage;
        private Color m_trasparent;
        private Color m_borderColor;
        private int m_borderSize;

        /// <summary>
        /// Panel whose page was last shown; OnPaintBackground uses its Left and Right to open the
        /// border's top edge.
        /// </summary>
        TabPanel m_selected = null;

        List<TabPanel> m_tabPanels = new List<TabPanel>();

        public int BorderSize
        {
            get { return m_borderSize; }
            set { m_borderSize = value; }
        }

        public Color BorderColor
        {
            get { return m_borderColor; }
            set { m_borderColor = value; }
        }

        public Color Trasparent
        {
            get { return m_trasparent; }
            set { m_trasparent = value; }
        }

        public Image ImageActiveTab
        {
            get 
            { 
                return m_activePanelImage;
            }
            set 
            {
                m_activePanelImage = value;
            }
        }

        public Image ImageInactiveTab
        {
            get { return m_inactivePanelImage; }
            set { m_inactivePanelImage = value; }
        }

        protected override void OnPaintBackground(PaintEventArgs e)
        {
            base.OnPaintBackground(e);

            if (m_tabPanels.Count > 0)
            {
                Pen pen = new Pen(BorderColor);
                pen.Width = BorderSize;
                int tabStripSize = TabStripSize();
                // Half-pen-width offsets keep the border line inside the control: with BorderSize
                // 3 and a 20-pixel strip, top is 21 and left is 1.
                int top = tabStripSize + (BorderSize/2); 
                int left = (BorderSize/2);
                if (m_selected == null)
                {
                    e.Graphics.DrawRectangle(pen, left, top, Width - BorderSize, Height - tabStripSize - BorderSize);
                }
                else
                {
                    int _width = Width - BorderSize;
                    int _height = Height - BorderSize;
                    // The top edge is drawn in two pieces, around the selected tab's span, so the
                    // selected header appears to open into its page.
                    e.Graphics.DrawLine(pen, 0, top, m_selected.Left, top);
                    e.Graphics.DrawLine(pen, m_selected.Right, top, _width, top);
                    e.Graphics.DrawLine(pen, _width, top, _width, _height);
                    e.Graphics.DrawLine(pen, _width, _height, left, _height);
                    e.Graphics.DrawLine(pen, left, _height, left, top);
                }
                pen.Dispose();
            }
        }

        private int TabStripSize()
        {
            if (m_tabPanels.Count > 0)
            {
                // The strip height is read from the first tab only; with no tabs the strip has
                // zero height.
                return m_tabPanels[0].Height;
            }
            return 0;
        }

        public void AddTab(String caption, Control ctrl)
        {
            TabPanel panel = new TabPanel(caption, ctrl, this);

            ctrl.Parent = this;
           
            if (m_tabPanels.Count > 0)
            {
                // Each header starts one pixel past the previous header's right edge.
                panel.Left = m_tabPanels[m_tabPanels.Count - 1].Right + 1;                
            }
            else
            {
                panel.Left = 0;
            }
            m_tabPanels.Add(panel);            
            // With BorderSize 2 and a 20-pixel strip, the page gets top 24, left 2, width Width -
            // 4 and height Height - 26, and the anchors keep it stretched on resize. Its Visible
            // is left unchanged, so it is hidden only after Select or a tab click.
            ctrl.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            int tabSize = TabStripSize();
            ctrl.Top = 2 * m_borderSize + tabSize;
            ctrl.Left = m_borderSize;
            ctrl.Height = Height - 3 * m_borderSize - tabSize;
            ctrl.Width = Width - 2 * m_borderSize;
        }

        /// <summary>
        /// Counts panels from 0, showing the one at position i and hiding the rest; m_selected
        /// changes and a repaint happens only on a match.
        /// </summary>
        public void Select(uint i)
        {
            uint index = 0;
            foreach (TabPanel panel in m_tabPanels)
            {
                if (i == index++)
                {
                    panel.Selected = true;
                    m_selected = panel;
                    Invalidate();                       
                }
                else
                {
                    panel.Selected = false;
                }
            }
        }

        /// <summary>
        /// OnSelected both tests and sets each panel's selection, so this one pass shows the
        /// clicked page and hides every other page.
        /// </summary>
        internal void Button_Click(object sender, EventArgs e)
        {
            foreach (TabPanel panel in m_tabPanels)
            {
                if (panel.OnSelected(sender))
                {
                    m_selected = panel;
                    Invalidate();
                }
            }
        }

        private class TabPanel
        {            
            BitmapButton m_button;
            Control m_page;

            int m_selectedOffset;

            /// <summary>
            /// Takes the owner's images, colors and font when the tab is created, so they should be
            /// set before AddTab; the active image serves both the active and pressed looks. The
            /// header is as wide and tall as the larger of the inactive image and the measured
            /// caption.
            /// </summary>
            internal TabPanel(String caption, Control page, TabControl owner)
            {
                m_button = new BitmapButton();
                m_button.Parent = owner;
                m_button.Text = caption;
                m_button.ImageActive = owner.ImageActiveTab;
                m_button.ImageNormal = owner.ImageInactiveTab;
                m_button.ImagePressed = owner.ImageActiveTab;
                m_button.Trasparent = owner.Trasparent;
                m_button.BackColor = owner.BackColor;
                m_button.ForeColor = owner.ForeColor;
                m_button.Font = owner.Font;
          
                Graphics grapich = m_button.CreateGraphics();
                SizeF sf = grapich.MeasureString(m_button.Text, m_button.Font);
                Size image = (m_button.ImageNormal != null) ? m_button.ImageNormal.Size : Size.Empty;
                m_button.Width = Math.Max(image.Width, (int)sf.Width);
                m_button.Height = Math.Max(image.Height, (int)sf.Height);               
                m_button.Click += owner.Button_Click;      
                // calculate area offset
                m_selectedOffset = owner.BorderSize/2;
                m_page = page;
                grapich.Dispose();
            }

            internal int Height
            {
                get { return m_button.Height; }
            }

            internal int Left
            {
                get { return m_button.Left; }
                set { m_button.Left = value; }       
            }

            internal int Right
            {
                get { return m_button.Right; }
            }

            internal int Top
            {
                get { return m_button.Top; }
                set { m_button.Top = value; }
            }

            internal bool OnSelected(object sender)
            {
                bool on = sender == m_button;
                Selected = on;
                return on;
            }
                       
            /// <summary>
            /// Selection is the page's Visible flag. Selecting lowers the header by half of the
            /// BorderSize in effect when the tab was made and brings it to the front over the
            /// border line; deselecting returns it to top 0 behind the others.
            /// </summary>
            internal bool Selected
            {
                get
                {
                    return m_page.Visible;
                }
                set
                {
                    m_page.Visible = value;
                    if (value == true)
                    {
                        m_button.ButtonState = BitmapButton.State.Active;
                        m_button.Top = m_selectedOffset;
                        m_button.BringToFront();
                    }
                    else
                    {
                        m_button.ButtonState = BitmapButton.State.Normal;
                        Top = 0;
                        m_button.SendToBack();
                    }
                }
            }
        }
    }
}
