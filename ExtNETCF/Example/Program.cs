/*
 * Builds a demo window for the ExtNETCF controls. A tab control holds a list page and a level
 * page. The list's ScrollChanged event drives the gauge beside it. A button strip lowers or raises
 * the level bar, or closes the window. Plain colored bitmaps made by Blank serve as the tab,
 * button and level images. The mouse plug detector is started in the constructor and stopped when
 * the form closes.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace ExtNETCF.Example
{
    /// <summary>
    /// A window with the library's controls: tabs, a button strip, an owner drawn list with its gauge,
    /// a level bar, a picture, and the mouse plug detector that hides the cursor while no mouse is plugged.
    /// </summary>
    class ExampleForm : Form
    {
        private TabControl m_tabs = new TabControl();
        private ExtList m_list = new ExtList();
        /// <summary>
        /// The gauge adds itself to this Container in its own constructor.
        /// </summary>
        private Gauge m_gauge = new Gauge(new System.ComponentModel.Container());
        private LevelBar m_level = new LevelBar();
        private MousePlugDetector m_mouse = new MousePlugDetector();

        public ExampleForm()
        {
            Text = "ExtNETCF";
            ClientSize = new Size(640, 400);
            BackColor = Color.Black;
            ForeColor = Color.White;
            Font = new Font("Arial", 14F, FontStyle.Regular);

            m_tabs.SetBounds(5, 5, 630, 330);
            m_tabs.BackColor = Color.Black;
            m_tabs.ForeColor = Color.White;
            m_tabs.Font = Font;
            m_tabs.BorderSize = 2;
            m_tabs.BorderColor = Color.SteelBlue;
            // The tab images are filled bitmaps the size of a tab; only their color tells the
            // active tab from the inactive ones.
            m_tabs.ImageActiveTab = Blank(140, 40, Color.DimGray);
            m_tabs.ImageInactiveTab = Blank(140, 40, Color.FromArgb(40, 40, 40));
            Controls.Add(m_tabs);

            Panel listPage = new Panel();
            m_list.View = View.Details;
            m_list.HeaderStyle = ColumnHeaderStyle.None;
            m_list.BackColor = Color.Black;
            m_list.ForeColor = Color.White;
            m_list.SetBounds(10, 10, 560, 200);
            m_list.Columns.Add("Name", 540, HorizontalAlignment.Left);
            m_list.RowHeight = 36;
            m_list.Gradient = true;
            for (int i = 1; i <= 12; i++)
            {
                m_list.Items.Add("Row " + i);
            }
            m_list.ScrollChanged += new ExtList.ScrollEventHandler(List_ScrollChanged);
            m_gauge.SetBounds(580, 10, 8, 200);
            // Max is the total row count, 12, so the gauge scale matches the list; ScrollChanged
            // later supplies Range and Value.
            m_gauge.Max = m_list.Items.Count;
            listPage.Controls.Add(m_list);
            listPage.Controls.Add(m_gauge);
            m_tabs.AddTab("List", listPage);

            Panel levelPage = new Panel();
            m_level.SetBounds(10, 20, 300, 30);
            m_level.Max = 5;
            // SetLevel is used rather than setting Value directly so that the text is updated too;
            // it runs after Max is 5, so the text reads "Level 3 of 5".
            SetLevel(3);
            m_level.ImageLow = Blank(10, 10, Color.OrangeRed);
            m_level.ImageHigh = Blank(10, 10, Color.SeaGreen);
            PictureControl picture = new PictureControl();
            picture.SetBounds(10, 70, 120, 120);
            picture.Image = Blank(10, 10, Color.SteelBlue);
            levelPage.Controls.Add(m_level);
            levelPage.Controls.Add(picture);
            m_tabs.AddTab("Level", levelPage);
            m_tabs.Select(0);

            ButtonStrip strip = new ButtonStrip();
            strip.SetBounds(5, 340, 630, 50);
            strip.BackColor = Color.Black;
            strip.ForeColor = Color.White;
            strip.Font = Font;
            strip.ImageNormal = Blank(150, 50, Color.FromArgb(40, 40, 40));
            strip.ImagePressed = Blank(150, 50, Color.DimGray);
            strip.MinButtonWidth = 150;
            strip.SeparatorSize = 4;
            Controls.Add(strip);
            strip.Add("LOWER", new EventHandler(Lower_Click));
            strip.Add("HIGHER", new EventHandler(Higher_Click));
            strip.Add("CLOSE", new EventHandler(Close_Click));

            Controls.Add(m_mouse);
            m_mouse.Start();
        }

        /// <summary>
        /// Returns a bitmap of one solid color. The Graphics is disposed, but the bitmap is
        /// returned undisposed for the control that receives it.
        /// </summary>
        private static Image Blank(int width, int height, Color color)
        {
            Bitmap image = new Bitmap(width, height);
            using (Graphics g = Graphics.FromImage(image))
            {
                g.Clear(color);
            }
            return image;
        }

        private void List_ScrollChanged(object sender, ScrollEventArgs e)
        {
            // With 36 pixel rows in a list about 200 pixels high, NItems is 5; after scrolling to
            // row 4, the indicator covers 5/12 of the gauge starting at 4/12 of its height.
            m_gauge.Range = e.NItems;
            m_gauge.Value = e.Line;
        }

        private void Lower_Click(object sender, EventArgs e)
        {
            // SetLevel reads m_level.Value back after setting it, so the text shows whatever value
            // the level bar keeps.
            SetLevel(m_level.Value - 1);
        }

        private void Higher_Click(object sender, EventArgs e)
        {
            SetLevel(m_level.Value + 1);
        }

        private void SetLevel(int level)
        {
            m_level.Value = level;
            m_level.Text = "Level " + m_level.Value + " of " + m_level.Max;
        }

        private void Close_Click(object sender, EventArgs e)
        {
            Close();
        }

        protected override void OnClosed(EventArgs e)
        {
            // Stops the mouse detector, pairing the Start call in the constructor, before the base
            // close handling runs.
            m_mouse.Stop();
            base.OnClosed(e);
        }
    }

    static class Program
    {
        [STAThread]
        static void Main()
        {
            Application.Run(new ExampleForm());
        }
    }
}
