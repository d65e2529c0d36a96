/*
 * Checks the ExtNETCF controls in-process by setting their properties, drawing them into bitmaps
 * and reading pixels or bounds back. The tests cover the gauge's indicator geometry, ExtList's
 * owner-drawn rows and scroll reports, repainting after a resize, and the space a tab takes. The
 * last test instead resets the device, starts the example program as its own process and follows
 * the lines it writes on stderr while a mouse file is created and then removed.
 */
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using ExtNETCF;
using Xunit;

namespace Tests
{
    public class ExtNETCFTests
    {
        [Fact]
        public void GaugeIndicatorStandsForTheRowsInView()
        {
            // With a height of 200 and Max 10, each row takes 20 pixels. Value 5 puts the
            // indicator's top at 5 * 20 = 100, and Range 4 makes it 4 * 20 = 80 pixels high, as
            // the first assertion expects.
            Gauge gauge = new Gauge(new System.ComponentModel.Container());
            gauge.Size = new Size(6, 200);
            gauge.Max = 10;
            gauge.Range = 4;
            gauge.Value = 5;
            Assert.Equal(new Rectangle(0, 100, 6, 80), gauge.IndicatorBounds);

            // the last rows: the indicator stops at the bottom
            gauge.Value = 8;
            // At Value 8, an 80-pixel indicator would start at 160 and reach 240. The expected
            // bounds cut it to the 40 pixels left below 160.
            Assert.Equal(new Rectangle(0, 160, 6, 40), gauge.IndicatorBounds);

            // every row in view, or no row at all: the whole gauge
            gauge.Range = 20;
            // Range 20 is larger than Max 10, and Max 0 leaves no rows at all. In both cases the
            // indicator is expected to fill all 200 pixels.
            gauge.Value = 0;
            Assert.Equal(new Rectangle(0, 0, 6, 200), gauge.IndicatorBounds);
            gauge.Max = 0;
            Assert.Equal(new Rectangle(0, 0, 6, 200), gauge.IndicatorBounds);
        }

        [Fact]
        public void ExtListRowsArePaintedByTheHandlerAndScrollingIsReported()
        {
            using (Form form = new Form())
            {
                ExtList list = new ExtList();
                list.View = View.Details;
                list.HeaderStyle = ColumnHeaderStyle.None;
                list.Size = new Size(200, 100);
                list.Columns.Add("Sec", 60, HorizontalAlignment.Left);
                list.Columns.Add("Name", 100, HorizontalAlignment.Left);
                // With 25-pixel rows in a list 100 pixels high, each row must reach the paint
                // handler with a clip 25 high. The number of rows in view is the client height
                // divided by 25.
                list.RowHeight = 25;
                form.Controls.Add(list);
                for (int i = 0; i < 10; i++)
                {
                    // A new ListViewItem already holds one empty subitem, so the added text
                    // becomes SubItems[1], which the paint handler reads.
                    ListViewItem item = new ListViewItem();
                    item.SubItems.Add("network " + i);
                    list.Items.Add(item);
                }
                List<string> painted = new List<string>();
                int subitems = 0;
                List<int> lines = new List<int>();
                int rowsInView = 0;
                // The row handler returns true, and the test then expects PaintSubitem never to be
                // called, which the subitems counter checks.
                list.PaintItem += delegate(object sender, ListViewItem item, PaintEventArgs e)
                {
                    painted.Add(item.SubItems[1].Text);
                    Assert.Equal(25, e.ClipRectangle.Height);
                    return true;
                };
                list.PaintSubitem += delegate(object sender, ExtList.PaintSubItemArgs subItem, PaintEventArgsF e)
                {
                    subitems++;
                    return false;
                };
                // Each ScrollChanged report carries the rows in view and the first visible line.
                // Every line is kept so that the latest one can be checked after each step.
                list.ScrollChanged += delegate(object sender, ExtNETCF.ScrollEventArgs e)
                {
                    rowsInView = e.NItems;
                    lines.Add(e.Line);
                };

                // Showing the form and pumping messages makes the first paint and the first scroll
                // report happen before the assertions run.
                form.Show();
                Application.DoEvents();
                Assert.Contains("network 0", painted);
                Assert.Equal(0, subitems);
                Assert.Equal(list.ClientSize.Height / 25, rowsInView);
                Assert.Equal(0, lines[lines.Count - 1]);

                // Scrolling to the last of the 10 rows must move the first visible line past 0 and
                // paint that row. Refresh and DoEvents force the repaint.
                list.EnsureVisible(9);
                list.Refresh();
                Application.DoEvents();
                Assert.True(lines[lines.Count - 1] > 0);
                Assert.Contains("network 9", painted);
            }
        }

        [Fact]
        public void ExtListWithoutHandlersPaintsTheSelectedRowHighlighted()
        {
            ExtList list = new ExtList();
            list.View = View.Details;
            list.Columns.Add("Name", 100, HorizontalAlignment.Left);
            list.BackColor = Color.Black;
            list.Items.Add("row 0");
            list.Items.Add("row 1");
            list.Items[1].Selected = true;
            // OnDrawSubItem is protected, so it is invoked through reflection with no handlers
            // attached. It draws into a 100 x 40 bitmap, row 0 from y 0 to 20 and row 1 from y 20
            // to 40.
            Bitmap rows = new Bitmap(100, 40);
            using (Graphics g = Graphics.FromImage(rows))
            {
                for (int i = 0; i < 2; i++)
                {
                    DrawListViewSubItemEventArgs e = new DrawListViewSubItemEventArgs(g, new Rectangle(0, i * 20, 100, 20), list.Items[i], list.Items[i].SubItems[0], i, 0, list.Columns[0], 0);
                    typeof(ExtList).GetMethod("OnDrawSubItem", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(list, new object[] { e });
                }
            }
            // The pixel at x 95, at the right of the 100-pixel column, reads the background. It
            // must be black for the unselected row 0 and the system highlight colour for the
            // selected row 1.
            Assert.Equal(Color.Black.ToArgb(), rows.GetPixel(95, 10).ToArgb());
            Assert.Equal(SystemColors.Highlight.ToArgb(), rows.GetPixel(95, 30).ToArgb());
        }

        [Fact]
        public void ButtonsAndLevelBarsPaintTheirWholeAreaAfterAResize()
        {
            // A 10 x 10 lime image is used. Each control is drawn 100 pixels wide, widened to 200
            // and drawn again, so x 150 is lime only if the second paint also covers the added
            // width.
            Bitmap green = new Bitmap(10, 10);
            using (Graphics g = Graphics.FromImage(green))
            {
                g.Clear(Color.Lime);
            }
            BitmapButton button = new BitmapButton();
            button.ImageNormal = green;
            LevelBar level = new LevelBar();
            level.ImageHigh = green;
            level.Value = level.Max;
            foreach (Control control in new Control[] { button, level })
            {
                Bitmap painted = new Bitmap(200, 30);
                control.Size = new Size(100, 30);
                control.DrawToBitmap(painted, new Rectangle(0, 0, 200, 30));
                control.Size = new Size(200, 30);
                control.DrawToBitmap(painted, new Rectangle(0, 0, 200, 30));
                Assert.Equal(Color.Lime.ToArgb(), painted.GetPixel(150, 15).ToArgb());
            }

            // text aligned right ends at the right edge, inside the button
            Bitmap text = new Bitmap(200, 30);
            // With no image, white text on black and TopRight alignment, some pixel on row 15
            // between x 100 and 199 must be bright. That places the text in the right half of the
            // 200-pixel button.
            button.ImageNormal = null;
            button.BackColor = Color.Black;
            button.ForeColor = Color.White;
            button.Text = "WWW";
            button.TextAlign = ContentAlignment.TopRight;
            button.DrawToBitmap(text, new Rectangle(0, 0, 200, 30));
            bool drawn = false;
            for (int x = 100; x < 200; x++)
            {
                drawn |= text.GetPixel(x, 15).R > 128;
            }
            Assert.True(drawn);
        }

        [Fact]
        public void ATabWithoutImagesIsAsLargeAsItsCaption()
        {
            ExtNETCF.TabControl tabs = new ExtNETCF.TabControl();
            tabs.Size = new Size(400, 300);
            Panel page = new Panel();
            tabs.AddTab("Wi-Fi", page);
            // A tab added without images must still push its page below twice the border size,
            // leaving room for the caption.
            Assert.True(page.Top > 2 * tabs.BorderSize);
        }

        [Fact]
        public void MousePlugDetectorHidesTheCursorWithoutAMouseAndShowsItWhenOneIsPlugged()
        {
            // The example runs as its own process on a freshly reset device. Its stderr lines
            // arrive on a reader thread, hence the lock around every access to log.
            DeviceStandIn.Reset();
            List<string> log = new List<string>();
            ProcessStartInfo info = new ProcessStartInfo("mono", Path.Combine(DeviceStandIn.Bin, "ExtNETCF.Example.exe")) { UseShellExecute = false, RedirectStandardError = true };
            using (Process example = Process.Start(info))
            {
                example.ErrorDataReceived += delegate(object sender, DataReceivedEventArgs e) { lock (log) { log.Add(e.Data); } };
                example.BeginErrorReadLine();
                // notified holds once the line for that state has appeared and a later "notified"
                // line follows it. IndexOf from i returns i or more, so a result greater than i
                // means a second, distinct line.
                System.Func<string, bool> notified = delegate(string state)
                {
                    lock (log)
                    {
                        int i = log.IndexOf("[DevMan] " + state);
                        return i >= 0 && log.IndexOf("[DevMan] notified", i) > i;
                    }
                };
                try
                {
                    Assert.True(RunningProgram.Until(() => notified("no mouse")));
                    // Creating this file plugs a mouse in. The finally block deletes it and kills
                    // the process, so later tests start without a mouse and without the example
                    // running.
                    File.WriteAllText("/StandIn/mouse", "");
                    Assert.True(RunningProgram.Until(() => notified("mouse plugged")));
                }
                finally
                {
                    File.Delete("/StandIn/mouse");
                    example.Kill();
                }
            }
        }
    }
}
