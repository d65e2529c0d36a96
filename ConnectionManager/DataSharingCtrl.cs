/*
 * A settings panel that shows the vector chart sharing switch and the P2N link choice (Ethernet or
 * Wi-Fi), and passes every change the user makes to a DataSharingController. It works as a view:
 * Initialize stores the DataSharingManager, and Update reads that manager's current config into
 * the controls. Each check change builds a fresh DataSharingConfig from the controls and sends the
 * changed part on. When vector sharing is switched on, the VectorChartSharingController is also
 * asked to show its form. Both SetController overloads and Initialize must be called before Update
 * or any user input, because the handlers and Update use those fields without null checks.
 */
using System;
using System.Windows.Forms;
using ExtNETCF;
using System.Drawing;
using WZC_Wrapper;

namespace ConnectionManager
{
    public class DataSharingCtrl : System.Windows.Forms.UserControl, IView
    {
        private System.ComponentModel.Container components = null;

        private Panel pnlChartSharingConfig;
        private PictureBox pictureBox1;
        private PictureBox pictureBox4;

        private CheckBox ckBxChartSharingVector;
        private Panel panelP2N;
        private RadioButton rbP2NWiFi;
        private RadioButton rbP2NEthernet;
        private Label lblP2NLink;

        private Wifi_ConnectionManager m_wiFiConnMngr;
        private VectorChartSharingManager m_vectorChartSharingMngr;
       
        
        private SoftwareInputPanel m_keyboard;

        private DataSharingController m_dataSharingController;
        private VectorChartSharingController m_vectorChartSharingController;
        
        private DataSharingManager m_dataSharingManager;


        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code
        
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DataSharingCtrl));
            this.pnlChartSharingConfig = new System.Windows.Forms.Panel();
            this.panelP2N = new System.Windows.Forms.Panel();
            this.rbP2NWiFi = new System.Windows.Forms.RadioButton();
            this.rbP2NEthernet = new System.Windows.Forms.RadioButton();
            this.lblP2NLink = new System.Windows.Forms.Label();
            this.ckBxChartSharingVector = new System.Windows.Forms.CheckBox();
            this.pictureBox4 = new System.Windows.Forms.PictureBox();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.pnlChartSharingConfig.SuspendLayout();
            this.panelP2N.SuspendLayout();
            base.SuspendLayout();
            this.pnlChartSharingConfig.BackColor = System.Drawing.Color.FromArgb(0, 128, 255);
            this.pnlChartSharingConfig.Controls.Add(this.panelP2N);
            this.pnlChartSharingConfig.Controls.Add(this.ckBxChartSharingVector);
            this.pnlChartSharingConfig.Controls.Add(this.pictureBox4);
            this.pnlChartSharingConfig.Controls.Add(this.pictureBox1);
            this.pnlChartSharingConfig.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlChartSharingConfig.Location = new System.Drawing.Point(0, 0);
            this.pnlChartSharingConfig.Name = "pnlChartSharingConfig";
            this.pnlChartSharingConfig.Size = new System.Drawing.Size(750, 425);
            this.panelP2N.BackColor = System.Drawing.Color.Black;
            this.panelP2N.Controls.Add(this.rbP2NWiFi);
            this.panelP2N.Controls.Add(this.rbP2NEthernet);
            this.panelP2N.Controls.Add(this.lblP2NLink);
            this.panelP2N.Location = new System.Drawing.Point(53, 159);
            this.panelP2N.Name = "panelP2N";
            this.panelP2N.Size = new System.Drawing.Size(600, 88);
            this.rbP2NWiFi.Font = new System.Drawing.Font("Arial", 18f, System.Drawing.FontStyle.Bold);
            this.rbP2NWiFi.ForeColor = System.Drawing.Color.White;
            this.rbP2NWiFi.Location = new System.Drawing.Point(270, 53);
            this.rbP2NWiFi.Name = "rbP2NWiFi";
            this.rbP2NWiFi.Size = new System.Drawing.Size(240, 20);
            this.rbP2NWiFi.TabIndex = 2;
            this.rbP2NWiFi.TabStop = false;
            this.rbP2NWiFi.Tag = "";
            this.rbP2NWiFi.Text = "WiFi";
            this.rbP2NWiFi.CheckedChanged += new System.EventHandler(this.rbP2NWiFi_CheckedChanged);
            this.rbP2NEthernet.Checked = true;
            this.rbP2NEthernet.Font = new System.Drawing.Font("Arial", 18f, System.Drawing.FontStyle.Bold);
            this.rbP2NEthernet.ForeColor = System.Drawing.Color.White;
            this.rbP2NEthernet.Location = new System.Drawing.Point(270, 18);
            this.rbP2NEthernet.Name = "rbP2NEthernet";
            this.rbP2NEthernet.Size = new System.Drawing.Size(240, 20);
            this.rbP2NEthernet.TabIndex = 1;
            this.rbP2NEthernet.Tag = "";
            this.rbP2NEthernet.Text = "Ethernet";
            this.rbP2NEthernet.CheckedChanged += new System.EventHandler(this.rbP2NEthernet_CheckedChanged);
            this.lblP2NLink.BackColor = System.Drawing.Color.Black;
            this.lblP2NLink.Font = new System.Drawing.Font("Arial", 18f, System.Drawing.FontStyle.Bold);
            this.lblP2NLink.ForeColor = System.Drawing.Color.Gold;
            this.lblP2NLink.Location = new System.Drawing.Point(0, 10);
            this.lblP2NLink.Name = "lblP2NLink";
            this.lblP2NLink.Size = new System.Drawing.Size(162, 30);
            this.lblP2NLink.Text = "P2N Link";
            this.ckBxChartSharingVector.BackColor = System.Drawing.Color.Black;
            this.ckBxChartSharingVector.Checked = true;
            this.ckBxChartSharingVector.CheckState = System.Windows.Forms.CheckState.Checked;
            this.ckBxChartSharingVector.Font = new System.Drawing.Font("Arial", 18f, System.Drawing.FontStyle.Bold);
            this.ckBxChartSharingVector.ForeColor = System.Drawing.Color.Gold;
            this.ckBxChartSharingVector.Location = new System.Drawing.Point(26, 50);
            this.ckBxChartSharingVector.Name = "ckBxChartSharingVector";
            this.ckBxChartSharingVector.Size = new System.Drawing.Size(280, 37);
            this.ckBxChartSharingVector.TabIndex = 4;
            this.ckBxChartSharingVector.Text = "Vector Chart Sharing";
            this.ckBxChartSharingVector.CheckStateChanged += new System.EventHandler(this.ckBxChartSharingVector_CheckStateChanged);
            this.pictureBox4.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.pictureBox4.Image = ((Image)(resources.GetObject("pictureBox4.Image")));
            this.pictureBox4.Location = new System.Drawing.Point(53, 122);
            this.pictureBox4.Name = "pictureBox4";
            this.pictureBox4.Size = new System.Drawing.Size(680, 4);
            this.pictureBox4.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictureBox1.BackColor = System.Drawing.Color.Black;
            this.pictureBox1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pictureBox1.Image = ((Image)(resources.GetObject("pictureBox1.Image")));
            this.pictureBox1.Location = new System.Drawing.Point(0, 0);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(750, 425);
            this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            base.AutoScaleDimensions = new System.Drawing.SizeF(96f, 96f);
            base.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.Color.FromArgb(0, 128, 255);
            base.Controls.Add(this.pnlChartSharingConfig);
            base.Name = "DataSharingCtrl";
            base.Size = new System.Drawing.Size(750, 425);
            this.pnlChartSharingConfig.ResumeLayout(false);
            this.panelP2N.ResumeLayout(false);
            base.ResumeLayout(false);
        }
        #endregion

        #region Controls Handlers


        /// <summary>
        /// Replaces the radio text with one that carries the ® sign and makes both radio buttons 2
        /// pixels taller, for example 20 to 22, so they stay the same height.
        /// </summary>
        private void AddReservedSignToWifiText()
        {
            rbP2NWiFi.Text = "Wi-Fi®";
            Size sz = rbP2NWiFi.Size;
            sz.Height += 2;
            rbP2NWiFi.Size = sz;
            sz = rbP2NEthernet.Size;
            sz.Height += 2;
            rbP2NEthernet.Size = sz;
        }
        /// <summary>
        /// AddReservedSignToWifiText must run after InitializeComponent, which sets the original
        /// sizes and text that it then adjusts.
        /// </summary>
        public DataSharingCtrl()
        {
            InitializeComponent();
            AddReservedSignToWifiText();
        }
        #endregion

        #region Public Interface

        internal void SetController(DataSharingController sc)
        {
            m_dataSharingController = sc;
        }
        internal void SetController(VectorChartSharingController sc)
        {
            m_vectorChartSharingController = sc;
        }

        /// <summary>
        /// Uses the first checked radio button in panelP2N and maps its TabIndex: 1 gives Ethernet
        /// and 2 gives Wi-Fi, as set in InitializeComponent. If no radio button is checked, or the
        /// TabIndex is some other value, the result is Wi-Fi. Changing a TabIndex in the designer
        /// therefore changes the result.
        /// </summary>
        internal CommChannelConfig GetP2NConfig()
        {
            CommChannelConfig p2nConfig = CommChannelConfig.WiFi;

            foreach (Control child in panelP2N.Controls)
            {
                RadioButton rb = child as RadioButton;
                if (rb != null && rb.Checked)
                {
                    switch (rb.TabIndex)
                    {
                        case 1: p2nConfig = CommChannelConfig.Ethernet; break;
                        case 2: p2nConfig = CommChannelConfig.WiFi; break;
                    };
                    return p2nConfig;

                };
            }
            return p2nConfig;
        }
        /// <summary>
        /// Builds a new config from the current state of the controls each time it is called, not
        /// from the manager.
        /// </summary>
        internal Configuration.DataSharingConfig GetDataSharingConfig()
        {
            Configuration.DataSharingConfig dataSharingConfig = new Configuration.DataSharingConfig();
            dataSharingConfig.m_vector = ckBxChartSharingVector.Checked;
            dataSharingConfig.m_p2nConfig = GetP2NConfig();
            return dataSharingConfig;
        }

        #endregion
       
        #region Properties

        public SoftwareInputPanel Keyboard
        {
            set
            {
                m_keyboard = value;
            }
            get
            {
                return m_keyboard;
            }
        }
        #endregion

        #region Internal Behaviour

        private void ConfigureDataSharing(Configuration.DataSharingConfig dataSharingConfig)
        {
            m_dataSharingController.SetDataSharingConfig(dataSharingConfig);
        }

        /// <summary>
        /// Setting Checked raises the CheckStateChanged or CheckedChanged handlers whenever the
        /// value actually changes. So showing a config also sends it back through the controller,
        /// and switching vector sharing on here also calls ShowForm.
        /// </summary>
        private void ShowConfiguration(Configuration.DataSharingConfig dataSharingConfig)
        {
            ckBxChartSharingVector.Checked = dataSharingConfig.m_vector;
            switch (dataSharingConfig.m_p2nConfig)
            {
                case CommChannelConfig.Ethernet:
                    rbP2NEthernet.Checked = true;
                    break;
                case CommChannelConfig.WiFi:
                    rbP2NWiFi.Checked = true;
                    break;
            }
        }

        #endregion

        #region IView Interface

        /// <summary>
        /// The model argument is ignored. The config is read from the manager stored by Initialize.
        /// </summary>
        public void Update(Model model)
        {
            ShowConfiguration(m_dataSharingManager.GetDataSharingConfig());
        }

        /// <summary>
        /// Any model that is not a DataSharingManager is ignored and leaves the stored manager
        /// unchanged.
        /// </summary>
        public void Initialize(Model model)
        {
            if (model is DataSharingManager)
            {
                m_dataSharingManager = model as DataSharingManager;
            }
        }
        #endregion

        #region interface_actions

        private void text_GotFocus(object sender, EventArgs e)
        {
            m_keyboard.Visible = true;
        }

        private void text_LostFocus(object sender, EventArgs e)
        {
            m_keyboard.Visible = false;
        }

      
        
        /// <summary>
        /// Sends only the vector flag. The form is requested only when the box becomes checked, and
        /// unchecking sends the flag without showing anything.
        /// </summary>
        private void ckBxChartSharingVector_CheckStateChanged(object sender, EventArgs e)
        {
            Configuration.DataSharingConfig dataSharingConfig = GetDataSharingConfig();
            m_dataSharingController.SetChartSharingVectorConfig(dataSharingConfig.m_vector);
            if (ckBxChartSharingVector.Checked)
            {
                m_vectorChartSharingController.ShowForm();
            }
        }

        /// <summary>
        /// Both radio buttons raise CheckedChanged on a switch, one losing and one gaining the
        /// check. The Checked guard makes only the newly selected button send the P2N setting.
        /// </summary>
        private void rbP2NEthernet_CheckedChanged(object sender, System.EventArgs e)
        {
            if (rbP2NEthernet.Checked)
            {
                Configuration.DataSharingConfig dataSharingConfig = GetDataSharingConfig();
                m_dataSharingController.SetP2NConfig(dataSharingConfig.m_p2nConfig);
            }
        }
        
        private void rbP2NWiFi_CheckedChanged(object sender, System.EventArgs e)
        {
            if (rbP2NWiFi.Checked)
            {
                Configuration.DataSharingConfig dataSharingConfig = GetDataSharingConfig();
                m_dataSharingController.SetP2NConfig(dataSharingConfig.m_p2nConfig);
            }
        }

        #endregion
    }
}
