/*
 * A borderless, centered popup form that lists text lines from a VectorChartSharingManager model
 * beside a gauge tracking the list's scroll position. Initialize binds the model, runs a first
 * Update and then attaches a list decorator. Later Update calls rebuild the list only when the
 * model's loading flag is set, clearing that flag, and show the form while the model's show flag
 * is set. The close button clears the show flag and hides the form.
 */
using ExtNETCF;
using System;
using System.Collections.Generic;
using System.Windows.Forms;


namespace ConnectionManager {

    public class VectorChartSharingCtrl : Form, IView {
        /// <summary>
        /// Pixel margin between the form edge and the background picture on every side.
        /// </summary>
        private const int BorderSize = 2;

        private VectorChartSharingController m_vectorChartSharingController;
        private VectorChartSharingManager m_vectorChartSharingManager;

        private APListDecoratorVectorChartSharing m_decorator;

        private System.ComponentModel.IContainer components;
        private BitmapButton btnClose;
        private System.Windows.Forms.PictureBox pictureBoxBack;
        private System.Windows.Forms.Panel panel;
        private System.Windows.Forms.Label VectorChartSharing_LbTitle;
        private System.Windows.Forms.Panel panelGauge;
        private System.Windows.Forms.Panel panelList;
        private Gauge gauge;
        private System.Windows.Forms.ImageList imageList;
        public ExtList ListMain_Lv;

        public VectorChartSharingCtrl() {
            InitializeComponent();

            // Registers WM_Close as the handler for WM_LBUTTONDOWN on this form.
            WndProcHooker.HookWndProc(this, WM_Close, Win32.WM_LBUTTONDOWN);

            // One close image serves the active, normal and pressed states, so the button looks
            // the same when pressed.
            btnClose.ImageActive = SkinManager.GetImage(SkinManager.Type.Close);
            btnClose.ImageNormal = btnClose.ImageActive;
            btnClose.ImagePressed = btnClose.ImageActive;

            //Form background
            pictureBoxBack.Image = SkinManager.GetImage(SkinManager.Type.PanelBackground);
            pictureBoxBack.SizeMode = PictureBoxSizeMode.StretchImage;

            //Form background
            pictureBoxBack.Top = BorderSize;
            pictureBoxBack.Left = BorderSize;
            // For example a 735x338 form gives a 731x334 background at (2,2).
            pictureBoxBack.Height = Height - BorderSize * 2;
            pictureBoxBack.Width = Width - BorderSize * 2;

            //Close button
            btnClose.Top = 4;
            // Right-aligns the close button with a 4 px margin, overriding the designer location.
            btnClose.Left = Width - btnClose.Width - 4;

            // The list area starts 4 px below the close button with 8 px side margins and 32 px at
            // the bottom; with a 40 px button and 338 px height, Top is 48 and Height is 258.
            panel.Top = (btnClose.Top + 4 + btnClose.Height);
            panel.Left = 8;
            panel.Height = Height - 32 - panel.Top;
            panel.Width = Width - 16;

            Top = (Screen.PrimaryScreen.Bounds.Height - Height) / 2;
            Left = (Screen.PrimaryScreen.Bounds.Width - Width) / 2;

            //gauge list (height)
            gauge.Height = panel.Height - gauge.Top * 2;
            ListMain_Lv.Height = gauge.Height;

            //list (width)
            ListMain_Lv.Width = panelList.Width - panelList.Left * 2;
        }
        internal void SetController(VectorChartSharingController sc) {
            m_vectorChartSharingController = sc;
        }

        /// <summary>
        /// Logs, marks the hooked message as handled and returns 0.
        /// </summary>
        private int WM_Close(IntPtr hwnd, uint msg, uint wParam, int lParam, ref bool handled) {
            FileLog.WriteLine("Closing VectorChartSharingBox...");
            handled = true;

            return 0;
        }

        private void btnClose_Click(object sender, EventArgs e) {
            m_vectorChartSharingManager.SetFormToShowUp(false);
            Hide();
        }

        /// <summary>
        /// Range takes the count reported by the scroll event and Value the current line;
        /// UpdateGauge then decides visibility.
        /// </summary>
        private void ListMain_Lv_ScrollChanged(object sender, ExtNETCF.ScrollEventArgs e) {
            gauge.Range = e.NItems;
            gauge.Value = e.Line;
            UpdateGauge();
        }

        /// <summary>
        /// The decorator exists only after Initialize, so resizes before that are ignored.
        /// </summary>
        private void pnlList_Resize(object sender, EventArgs e) {
            if (m_decorator != null) {
                m_decorator.ListView_Resize(sender, e);
            }
        }

        /// <summary>
        /// Keeps Max equal to the item count and shows the gauge only when Range is below Max:
        /// Range 8 with 20 items shows it, Range 20 with 20 hides it.
        /// </summary>
        private void UpdateGauge() {
            if (gauge.Max != ListMain_Lv.Items.Count) {
                gauge.Max = ListMain_Lv.Items.Count;
            }

            if (gauge.Range < gauge.Max)
                gauge.Visible = true;
            else
                gauge.Visible = false;
        }

        /// <summary>
        /// Notifications from any other model are ignored. The loading flag is cleared before
        /// rebuilding, with one item per line holding the text as a sub-item.
        /// </summary>
        public void Update(Model model) {
            if (m_vectorChartSharingManager == model) {

                if (m_vectorChartSharingManager.GetListToLoading()) {
                    m_vectorChartSharingManager.SetListToLoading(false);
                    this.ListMain_Lv.Clear();

                    List<string> list = m_vectorChartSharingManager.GetList();
                    ListViewItem listViewItem;

                    foreach (string line in list) {
                        listViewItem = new ListViewItem();
                        listViewItem.SubItems.Add(line);
                        this.ListMain_Lv.Items.Add(listViewItem);
                    }
                    this.Invalidate();
                }

                // Driven by the model's show flag, which btnClose_Click clears.
                if (m_vectorChartSharingManager.GetFormToShowUp()) {
                    this.Show();
                    this.BringToFront();
                }
            }
        }

        /// <summary>
        /// Only VectorChartSharingManager models are bound; any other model is ignored.
        /// </summary>
        public void Initialize(Model model) {
            if (model is VectorChartSharingManager) {
                InitializeVectorChartSharingManager(model as VectorChartSharingManager);
            }
        }

        private void InitializeVectorChartSharingManager(VectorChartSharingManager vectorChartSharingManager) {
            m_vectorChartSharingManager = vectorChartSharingManager;
            // Update runs before the decorator is created, so the first load happens without it.
            Update(m_vectorChartSharingManager);
            m_decorator = new APListDecoratorVectorChartSharing(ListMain_Lv, m_vectorChartSharingManager);
        }

        /// <summary>
        /// Pulls the form back to the front whenever it loses activation, keeping it above other
        /// windows while shown.
        /// </summary>
        private void VectorChartSharingCtrl_Deactivate(object sender, EventArgs e) {
            BringToFront();
        }

        protected override void Dispose(bool disposing) {
            if (disposing) {
                if (null != components)
                    components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            this.pictureBoxBack = new System.Windows.Forms.PictureBox();
            this.panel = new System.Windows.Forms.Panel();
            this.panelList = new System.Windows.Forms.Panel();
            this.imageList = new System.Windows.Forms.ImageList();
            this.panelGauge = new System.Windows.Forms.Panel();
            this.VectorChartSharing_LbTitle = new System.Windows.Forms.Label();
            this.ListMain_Lv = new ExtNETCF.ExtList();
            this.gauge = new ExtNETCF.Gauge(this.components);
            this.btnClose = new ExtNETCF.BitmapButton(this.components);
            this.panel.SuspendLayout();
            this.panelList.SuspendLayout();
            this.panelGauge.SuspendLayout();
            this.SuspendLayout();
            // 
            // pictureBoxBack
            // 
            this.pictureBoxBack.BackColor = System.Drawing.Color.Black;
            this.pictureBoxBack.Location = new System.Drawing.Point(2, 2);
            this.pictureBoxBack.Name = "pictureBoxBack";
            this.pictureBoxBack.Size = new System.Drawing.Size(696, 325);
            // 
            // panel
            // 
            this.panel.BackColor = System.Drawing.Color.Black;
            this.panel.Controls.Add(this.panelList);
            this.panel.Controls.Add(this.panelGauge);
            this.panel.Location = new System.Drawing.Point(14, 50);
            this.panel.Name = "panel";
            this.panel.Size = new System.Drawing.Size(627, 254);
            // 
            // panelList
            // 
            this.panelList.BackColor = System.Drawing.Color.Black;
            this.panelList.Controls.Add(this.ListMain_Lv);
            this.panelList.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelList.Location = new System.Drawing.Point(0, 0);
            this.panelList.Name = "panelList";
            this.panelList.Size = new System.Drawing.Size(615, 254);
            this.panelList.Resize += new System.EventHandler(this.pnlList_Resize);
            // 
            // imageList
            // 
            this.imageList.ImageSize = new System.Drawing.Size(16, 16);
            // 
            // panelGauge
            // 
            this.panelGauge.BackColor = System.Drawing.Color.Black;
            this.panelGauge.Controls.Add(this.gauge);
            this.panelGauge.Dock = System.Windows.Forms.DockStyle.Right;
            this.panelGauge.Location = new System.Drawing.Point(615, 0);
            this.panelGauge.Name = "panelGauge";
            this.panelGauge.Size = new System.Drawing.Size(12, 254);
            // 
            // VectorChartSharing_LbTitle
            // 
            this.VectorChartSharing_LbTitle.BackColor = System.Drawing.Color.Black;
            this.VectorChartSharing_LbTitle.Font = new System.Drawing.Font("Arial", 20F, System.Drawing.FontStyle.Bold);
            this.VectorChartSharing_LbTitle.ForeColor = System.Drawing.Color.DarkOrange;
            this.VectorChartSharing_LbTitle.Location = new System.Drawing.Point(212, 4);
            this.VectorChartSharing_LbTitle.Name = "VectorChartSharing_LbTitle";
            this.VectorChartSharing_LbTitle.Size = new System.Drawing.Size(331, 37);
            this.VectorChartSharing_LbTitle.Text = "Vector Chart Sharing";
            // 
            // ListMain_Lv
            // 
            this.ListMain_Lv.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.ListMain_Lv.BackColor = System.Drawing.Color.Black;
            this.ListMain_Lv.Font = new System.Drawing.Font("Arial", 17F, System.Drawing.FontStyle.Regular);
            this.ListMain_Lv.ForeColor = System.Drawing.Color.White;
            this.ListMain_Lv.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
            this.ListMain_Lv.Location = new System.Drawing.Point(3, 3);
            this.ListMain_Lv.Name = "ListMain_Lv";
            this.ListMain_Lv.RowHeight = 32;
            this.ListMain_Lv.Size = new System.Drawing.Size(100, 200);
            this.ListMain_Lv.SmallImageList = this.imageList;
            this.ListMain_Lv.TabIndex = 0;
            this.ListMain_Lv.TabStop = false;
            this.ListMain_Lv.View = System.Windows.Forms.View.Details;
            this.ListMain_Lv.ScrollChanged += new ExtNETCF.ExtList.ScrollEventHandler(this.ListMain_Lv_ScrollChanged);
            // 
            // gauge
            // 
            this.gauge.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.gauge.BackColor = System.Drawing.Color.Black;
            this.gauge.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
            this.gauge.Location = new System.Drawing.Point(3, 3);
            this.gauge.Name = "gauge";
            this.gauge.Size = new System.Drawing.Size(6, 200);
            this.gauge.TabIndex = 0;
            this.gauge.Text = "gauge";
            this.gauge.TrasparentColor = System.Drawing.Color.Black;
            // 
            // btnClose
            // 
            this.btnClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnClose.BackColor = System.Drawing.Color.Black;
            this.btnClose.ForeColor = System.Drawing.Color.White;
            this.btnClose.Location = new System.Drawing.Point(694, 4);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(40, 40);
            this.btnClose.TabIndex = 4;
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            // 
            // VectorChartSharingCtrl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.BackColor = System.Drawing.Color.Navy;
            this.ClientSize = new System.Drawing.Size(735, 338);
            this.ControlBox = false;
            this.Controls.Add(this.VectorChartSharing_LbTitle);
            this.Controls.Add(this.panel);
            this.Controls.Add(this.btnClose);
            this.Controls.Add(this.pictureBoxBack);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.MaximizeBox = false;
            this.Name = "VectorChartSharingCtrl";
            this.Text = "VectorChartSharing";
            this.Deactivate += new System.EventHandler(this.VectorChartSharingCtrl_Deactivate);
            this.panel.ResumeLayout(false);
            this.panelList.ResumeLayout(false);
            this.panelGauge.ResumeLayout(false);
            this.ResumeLayout(false);

        }
    }

}
