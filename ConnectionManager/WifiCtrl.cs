/*
 * A Windows Forms user control that lists nearby Wi-Fi networks and offers a form to configure and
 * connect to one. It acts as a view over three models: a Wifi_ConnectionManager, a SearchManager
 * and a ConnectionPolicy. Each model is handed in through Initialize, and later notifications come
 * back through Update, which refreshes the buttons, status text, signal bar and network list. Two
 * panels share the control area, and SwitchToPanel shows only the requested one while also turning
 * searching on or off. List selection writes the chosen SSID into the connection manager, and
 * button state and the config form are later read from there.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using ExtNETCF;

namespace ConnectionManager {
	public class WifiCtrl : UserControl, IView
	{
		/// <summary>
		/// Panel identifiers used by SwitchToPanel and stored in m_activePanel.
		/// </summary>
		public const int WiFiMain = 0;
		public const int WiFiConfig = 1;
		/// <summary>
		/// FillNetworkListView leaves each item's own text empty and adds the SSID as the first
		/// added subitem, so the SSID is always read at index 1.
		/// </summary>
		private const int m_ssidColID = 1;
		private System.ComponentModel.IContainer components;
		public System.Windows.Forms.TextBox WiFiConfig_TbKey;
		public System.Windows.Forms.CheckBox WiFiConfig_CbKeyAuto;
		public System.Windows.Forms.ComboBox WiFiConfig_CbEncryption;
		public System.Windows.Forms.ComboBox WiFiConfig_CbAuth;
		public System.Windows.Forms.CheckBox WiFiConfig_CbAdhoc;
		public System.Windows.Forms.TextBox WiFiConfig_TbSSID;
		private System.Windows.Forms.Panel WiFiConfigPanel;
		private System.Windows.Forms.Label WiFiConfig_LbTitle;
		private System.Windows.Forms.Label WiFiConfig_LbKeyIndex;
		public System.Windows.Forms.ComboBox WiFiConfig_CbKeyIndex;
		private System.Windows.Forms.Label WiFiConfig_LbKey;
		private System.Windows.Forms.Label WiFiConfig_LbEncryption;
		private System.Windows.Forms.Label WiFiConfig_LbAuth;
		private System.Windows.Forms.Label WiFiConfig_LbSSID;
		private System.Windows.Forms.Panel WiFiMainPanel;
		private System.Windows.Forms.Label WiFiMain_LbTitle;
		private System.Windows.Forms.PictureBox pictureBox2;
		private System.Windows.Forms.PictureBox pictureBox1;
		private System.Windows.Forms.Label Status;
		private System.Windows.Forms.Label lblStatusInfo;
		private System.Windows.Forms.Label SignalLabel;
		private LevelBar levelBar;
		private System.Windows.Forms.ColumnHeader WiFiMain_LvcSSID;
		private System.Windows.Forms.Label label1;
		public System.Windows.Forms.ComboBox WiFiConfig_CbEAP;
		public System.Windows.Forms.CheckBox WiFiConfig_CkIEEEAuth;
		public ButtonStrip ButtonStrip;
        
        
		private System.Windows.Forms.ImageList imageList;
		private System.Windows.Forms.Label lblNoNetwork;
		private System.Windows.Forms.PictureBox pbNetworkList;
		private BitmapButton btnShowPwd;
		private System.Windows.Forms.Panel pnlNetworlContainer;
		private System.Windows.Forms.Panel pnlNetworkList;
		public ExtNETCF.ExtList WiFiMain_Lv;
		private System.Windows.Forms.Panel panel1;
		private Gauge gauge;
        
		/// <summary>
		/// Helper that fills the config panel's controls from the connection manager, or with ad
		/// hoc defaults.
		/// </summary>
		private WiFiConfigCtrls m_wiFiCfgCtrls;
		private Wifi_ConnectionManager m_wiFiConnMngr;
		private SearchManager m_searchManager;
		private SoftwareInputPanel m_keyboard;
		/// <summary>
		/// Each tick runs one network search and then disables the timer, so every enable yields a
		/// single search after the 2000 ms interval.
		/// </summary>
		private System.Windows.Forms.Timer m_delayedSearch = new System.Windows.Forms.Timer();

		private BitmapButton btnWifiSearch;
		private BitmapButton btnWifiCancel;
		private BitmapButton btnWifiConnect;
		private BitmapButton btnWifiEnable;

		/// <summary>
		/// Holds WiFiMain or WiFiConfig, and decides whether the Connect button connects straight
		/// from the list or from the config form.
		/// </summary>
		private int m_activePanel;
		private APListDecorator m_decorator;
		private ConnectionPolicy m_connPolicy;

		/// <summary>
		/// Disposing the container also releases the BitmapButtons, gauge, level bar and button
		/// strip that InitializeComponent constructed with it.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}
		/// <summary>
		/// Builds both panels. The config panel starts hidden and disabled, and its ad hoc, EAP and
		/// 802.1X controls stay hidden.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(WifiCtrl));
			this.WiFiMain_LvcSSID = new System.Windows.Forms.ColumnHeader();
			this.WiFiConfigPanel = new System.Windows.Forms.Panel();
			this.btnShowPwd = new ExtNETCF.BitmapButton(this.components);
			this.label1 = new System.Windows.Forms.Label();
			this.WiFiConfig_CbEAP = new System.Windows.Forms.ComboBox();
			this.WiFiConfig_CkIEEEAuth = new System.Windows.Forms.CheckBox();
			this.WiFiConfig_LbTitle = new System.Windows.Forms.Label();
			this.WiFiConfig_LbKeyIndex = new System.Windows.Forms.Label();
			this.WiFiConfig_CbKeyIndex = new System.Windows.Forms.ComboBox();
			this.WiFiConfig_LbKey = new System.Windows.Forms.Label();
			this.WiFiConfig_TbKey = new System.Windows.Forms.TextBox();
			this.WiFiConfig_CbKeyAuto = new System.Windows.Forms.CheckBox();
			this.WiFiConfig_LbEncryption = new System.Windows.Forms.Label();
			this.WiFiConfig_CbEncryption = new System.Windows.Forms.ComboBox();
			this.WiFiConfig_LbAuth = new System.Windows.Forms.Label();
			this.WiFiConfig_CbAuth = new System.Windows.Forms.ComboBox();
			this.WiFiConfig_CbAdhoc = new System.Windows.Forms.CheckBox();
			this.WiFiConfig_LbSSID = new System.Windows.Forms.Label();
			this.WiFiConfig_TbSSID = new System.Windows.Forms.TextBox();
			this.pictureBox2 = new System.Windows.Forms.PictureBox();
			this.WiFiMainPanel = new System.Windows.Forms.Panel();
			this.pnlNetworlContainer = new System.Windows.Forms.Panel();
			this.pnlNetworkList = new System.Windows.Forms.Panel();
			this.WiFiMain_Lv = new ExtNETCF.ExtList();
			this.imageList = new System.Windows.Forms.ImageList();
			this.panel1 = new System.Windows.Forms.Panel();
			this.gauge = new ExtNETCF.Gauge(this.components);
			this.levelBar = new ExtNETCF.LevelBar(this.components);
			this.SignalLabel = new System.Windows.Forms.Label();
			this.Status = new System.Windows.Forms.Label();
			this.lblStatusInfo = new System.Windows.Forms.Label();
			this.WiFiMain_LbTitle = new System.Windows.Forms.Label();
			this.lblNoNetwork = new System.Windows.Forms.Label();
			this.pbNetworkList = new System.Windows.Forms.PictureBox();
			this.pictureBox1 = new System.Windows.Forms.PictureBox();
			this.ButtonStrip = new ExtNETCF.ButtonStrip(this.components);
			this.WiFiConfigPanel.SuspendLayout();
			this.WiFiMainPanel.SuspendLayout();
			this.pnlNetworlContainer.SuspendLayout();
			this.pnlNetworkList.SuspendLayout();
			this.panel1.SuspendLayout();
			this.SuspendLayout();
			// 
			// WiFiMain_LvcSSID
			// 
			this.WiFiMain_LvcSSID.Text = "SSID";
			this.WiFiMain_LvcSSID.Width = 100;
			// 
			// WiFiConfigPanel
			// 
			this.WiFiConfigPanel.BackColor = System.Drawing.Color.Navy;
			this.WiFiConfigPanel.Controls.Add(this.btnShowPwd);
			this.WiFiConfigPanel.Controls.Add(this.label1);
			this.WiFiConfigPanel.Controls.Add(this.WiFiConfig_CbEAP);
			this.WiFiConfigPanel.Controls.Add(this.WiFiConfig_CkIEEEAuth);
			this.WiFiConfigPanel.Controls.Add(this.WiFiConfig_LbTitle);
			this.WiFiConfigPanel.Controls.Add(this.WiFiConfig_LbKeyIndex);
			this.WiFiConfigPanel.Controls.Add(this.WiFiConfig_CbKeyIndex);
			this.WiFiConfigPanel.Controls.Add(this.WiFiConfig_LbKey);
			this.WiFiConfigPanel.Controls.Add(this.WiFiConfig_TbKey);
			this.WiFiConfigPanel.Controls.Add(this.WiFiConfig_CbKeyAuto);
			this.WiFiConfigPanel.Controls.Add(this.WiFiConfig_LbEncryption);
			this.WiFiConfigPanel.Controls.Add(this.WiFiConfig_CbEncryption);
			this.WiFiConfigPanel.Controls.Add(this.WiFiConfig_LbAuth);
			this.WiFiConfigPanel.Controls.Add(this.WiFiConfig_CbAuth);
			this.WiFiConfigPanel.Controls.Add(this.WiFiConfig_CbAdhoc);
			this.WiFiConfigPanel.Controls.Add(this.WiFiConfig_LbSSID);
			this.WiFiConfigPanel.Controls.Add(this.WiFiConfig_TbSSID);
			this.WiFiConfigPanel.Controls.Add(this.pictureBox2);
			this.WiFiConfigPanel.Enabled = false;
			this.WiFiConfigPanel.Location = new System.Drawing.Point(0, 0);
			this.WiFiConfigPanel.Name = "WiFiConfigPanel";
			this.WiFiConfigPanel.Size = new System.Drawing.Size(750, 401);
			this.WiFiConfigPanel.Visible = false;
			// 
			// btnShowPwd
			// 
			this.btnShowPwd.BackColor = System.Drawing.Color.Black;
			this.btnShowPwd.Font = new System.Drawing.Font("Arial", 16F, System.Drawing.FontStyle.Regular);
			this.btnShowPwd.ForeColor = System.Drawing.Color.White;
			this.btnShowPwd.Location = new System.Drawing.Point(632, 192);
			this.btnShowPwd.Name = "btnShowPwd";
			this.btnShowPwd.Size = new System.Drawing.Size(102, 38);
			this.btnShowPwd.TabIndex = 22;
			this.btnShowPwd.Text = "Show";
			this.btnShowPwd.Trasparent = System.Drawing.Color.Red;
			this.btnShowPwd.Click += new System.EventHandler(this.btnShowPwd_Click);
			// 
			// label1
			// 
			this.label1.BackColor = System.Drawing.Color.Black;
			this.label1.Enabled = false;
			this.label1.Font = new System.Drawing.Font("Arial", 20F, System.Drawing.FontStyle.Regular);
			this.label1.ForeColor = System.Drawing.Color.White;
			this.label1.Location = new System.Drawing.Point(485, 332);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(142, 37);
			this.label1.Text = "EAP type:";
			this.label1.Visible = false;
			// 
			// WiFiConfig_CbEAP
			// 
			this.WiFiConfig_CbEAP.Enabled = false;
			this.WiFiConfig_CbEAP.Font = new System.Drawing.Font("Arial", 20F, System.Drawing.FontStyle.Regular);
			this.WiFiConfig_CbEAP.Location = new System.Drawing.Point(631, 332);
			this.WiFiConfig_CbEAP.Name = "WiFiConfig_CbEAP";
			this.WiFiConfig_CbEAP.Size = new System.Drawing.Size(102, 37);
			this.WiFiConfig_CbEAP.TabIndex = 14;
			this.WiFiConfig_CbEAP.TabStop = false;
			this.WiFiConfig_CbEAP.Visible = false;
			// 
			// WiFiConfig_CkIEEEAuth
			// 
			this.WiFiConfig_CkIEEEAuth.BackColor = System.Drawing.Color.Black;
			this.WiFiConfig_CkIEEEAuth.Enabled = false;
			this.WiFiConfig_CkIEEEAuth.Font = new System.Drawing.Font("Arial", 20F, System.Drawing.FontStyle.Regular);
			this.WiFiConfig_CkIEEEAuth.ForeColor = System.Drawing.Color.White;
			this.WiFiConfig_CkIEEEAuth.Location = new System.Drawing.Point(20, 332);
			this.WiFiConfig_CkIEEEAuth.Name = "WiFiConfig_CkIEEEAuth";
			this.WiFiConfig_CkIEEEAuth.Size = new System.Drawing.Size(372, 37);
			this.WiFiConfig_CkIEEEAuth.TabIndex = 13;
			this.WiFiConfig_CkIEEEAuth.TabStop = false;
			this.WiFiConfig_CkIEEEAuth.Text = "IEEE 802.1X Authentication";
			this.WiFiConfig_CkIEEEAuth.Visible = false;
			// 
			// WiFiConfig_LbTitle
			// 
			this.WiFiConfig_LbTitle.BackColor = System.Drawing.Color.Black;
			this.WiFiConfig_LbTitle.Font = new System.Drawing.Font("Arial", 20F, System.Drawing.FontStyle.Bold);
			this.WiFiConfig_LbTitle.ForeColor = System.Drawing.Color.DarkOrange;
			this.WiFiConfig_LbTitle.Location = new System.Drawing.Point(27, 8);
			this.WiFiConfig_LbTitle.Name = "WiFiConfig_LbTitle";
			this.WiFiConfig_LbTitle.Size = new System.Drawing.Size(399, 37);
			this.WiFiConfig_LbTitle.Text = "Configure Wireless Network";
			// 
			// WiFiConfig_LbKeyIndex
			// 
			this.WiFiConfig_LbKeyIndex.BackColor = System.Drawing.Color.Black;
			this.WiFiConfig_LbKeyIndex.Font = new System.Drawing.Font("Arial", 20F, System.Drawing.FontStyle.Regular);
			this.WiFiConfig_LbKeyIndex.ForeColor = System.Drawing.Color.White;
			this.WiFiConfig_LbKeyIndex.Location = new System.Drawing.Point(483, 261);
			this.WiFiConfig_LbKeyIndex.Name = "WiFiConfig_LbKeyIndex";
			this.WiFiConfig_LbKeyIndex.Size = new System.Drawing.Size(142, 37);
			this.WiFiConfig_LbKeyIndex.Text = "Key index:";
			// 
			// WiFiConfig_CbKeyIndex
			// 
			this.WiFiConfig_CbKeyIndex.Font = new System.Drawing.Font("Arial", 20F, System.Drawing.FontStyle.Regular);
			this.WiFiConfig_CbKeyIndex.Location = new System.Drawing.Point(632, 261);
			this.WiFiConfig_CbKeyIndex.Name = "WiFiConfig_CbKeyIndex";
			this.WiFiConfig_CbKeyIndex.Size = new System.Drawing.Size(101, 37);
			this.WiFiConfig_CbKeyIndex.TabIndex = 6;
			this.WiFiConfig_CbKeyIndex.TabStop = false;
			// 
			// WiFiConfig_LbKey
			// 
			this.WiFiConfig_LbKey.BackColor = System.Drawing.Color.Black;
			this.WiFiConfig_LbKey.Font = new System.Drawing.Font("Arial", 20F, System.Drawing.FontStyle.Regular);
			this.WiFiConfig_LbKey.ForeColor = System.Drawing.Color.White;
			this.WiFiConfig_LbKey.Location = new System.Drawing.Point(20, 193);
			this.WiFiConfig_LbKey.Name = "WiFiConfig_LbKey";
			this.WiFiConfig_LbKey.Size = new System.Drawing.Size(171, 37);
			this.WiFiConfig_LbKey.Text = "Network key:";
			// 
			// WiFiConfig_TbKey
			// 
			this.WiFiConfig_TbKey.Font = new System.Drawing.Font("Arial", 20F, System.Drawing.FontStyle.Regular);
			this.WiFiConfig_TbKey.Location = new System.Drawing.Point(190, 193);
			this.WiFiConfig_TbKey.Name = "WiFiConfig_TbKey";
			this.WiFiConfig_TbKey.PasswordChar = '*';
			this.WiFiConfig_TbKey.Size = new System.Drawing.Size(440, 37);
			this.WiFiConfig_TbKey.TabIndex = 4;
			this.WiFiConfig_TbKey.TabStop = false;
			this.WiFiConfig_TbKey.GotFocus += new System.EventHandler(this.text_GotFocus);
			this.WiFiConfig_TbKey.LostFocus += new System.EventHandler(this.text_LostFocus);
			this.WiFiConfig_TbKey.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.text_KeyPress);
			// 
			// WiFiConfig_CbKeyAuto
			// 
			this.WiFiConfig_CbKeyAuto.BackColor = System.Drawing.Color.Black;
			this.WiFiConfig_CbKeyAuto.Font = new System.Drawing.Font("Arial", 20F, System.Drawing.FontStyle.Regular);
			this.WiFiConfig_CbKeyAuto.ForeColor = System.Drawing.Color.White;
			this.WiFiConfig_CbKeyAuto.Location = new System.Drawing.Point(20, 261);
			this.WiFiConfig_CbKeyAuto.Name = "WiFiConfig_CbKeyAuto";
			this.WiFiConfig_CbKeyAuto.Size = new System.Drawing.Size(445, 37);
			this.WiFiConfig_CbKeyAuto.TabIndex = 5;
			this.WiFiConfig_CbKeyAuto.TabStop = false;
			this.WiFiConfig_CbKeyAuto.Text = "The key is automatically provided";
			// 
			// WiFiConfig_LbEncryption
			// 
			this.WiFiConfig_LbEncryption.BackColor = System.Drawing.Color.Black;
			this.WiFiConfig_LbEncryption.Font = new System.Drawing.Font("Arial", 20F, System.Drawing.FontStyle.Regular);
			this.WiFiConfig_LbEncryption.ForeColor = System.Drawing.Color.White;
			this.WiFiConfig_LbEncryption.Location = new System.Drawing.Point(431, 122);
			this.WiFiConfig_LbEncryption.Name = "WiFiConfig_LbEncryption";
			this.WiFiConfig_LbEncryption.Size = new System.Drawing.Size(155, 37);
			this.WiFiConfig_LbEncryption.Text = "Encryption:";
			// 
			// WiFiConfig_CbEncryption
			// 
			this.WiFiConfig_CbEncryption.Font = new System.Drawing.Font("Arial", 20F, System.Drawing.FontStyle.Regular);
			this.WiFiConfig_CbEncryption.Location = new System.Drawing.Point(583, 122);
			this.WiFiConfig_CbEncryption.Name = "WiFiConfig_CbEncryption";
			this.WiFiConfig_CbEncryption.Size = new System.Drawing.Size(150, 37);
			this.WiFiConfig_CbEncryption.TabIndex = 3;
			this.WiFiConfig_CbEncryption.TabStop = false;
			// 
			// WiFiConfig_LbAuth
			// 
			this.WiFiConfig_LbAuth.BackColor = System.Drawing.Color.Black;
			this.WiFiConfig_LbAuth.Font = new System.Drawing.Font("Arial", 20F, System.Drawing.FontStyle.Regular);
			this.WiFiConfig_LbAuth.ForeColor = System.Drawing.Color.White;
			this.WiFiConfig_LbAuth.Location = new System.Drawing.Point(20, 122);
			this.WiFiConfig_LbAuth.Name = "WiFiConfig_LbAuth";
			this.WiFiConfig_LbAuth.Size = new System.Drawing.Size(199, 37);
			this.WiFiConfig_LbAuth.Text = "Authentication:";
			// 
			// WiFiConfig_CbAuth
			// 
			this.WiFiConfig_CbAuth.Font = new System.Drawing.Font("Arial", 20F, System.Drawing.FontStyle.Regular);
			this.WiFiConfig_CbAuth.Location = new System.Drawing.Point(215, 122);
			this.WiFiConfig_CbAuth.Name = "WiFiConfig_CbAuth";
			this.WiFiConfig_CbAuth.Size = new System.Drawing.Size(191, 37);
			this.WiFiConfig_CbAuth.TabIndex = 2;
			this.WiFiConfig_CbAuth.TabStop = false;
			// 
			// WiFiConfig_CbAdhoc
			// 
			this.WiFiConfig_CbAdhoc.BackColor = System.Drawing.Color.Black;
			this.WiFiConfig_CbAdhoc.Enabled = false;
			this.WiFiConfig_CbAdhoc.Font = new System.Drawing.Font("Arial", 20F, System.Drawing.FontStyle.Regular);
			this.WiFiConfig_CbAdhoc.ForeColor = System.Drawing.Color.White;
			this.WiFiConfig_CbAdhoc.Location = new System.Drawing.Point(20, 299);
			this.WiFiConfig_CbAdhoc.Name = "WiFiConfig_CbAdhoc";
			this.WiFiConfig_CbAdhoc.Size = new System.Drawing.Size(629, 30);
			this.WiFiConfig_CbAdhoc.TabIndex = 1;
			this.WiFiConfig_CbAdhoc.TabStop = false;
			this.WiFiConfig_CbAdhoc.Text = "This is a device-to-device (ad hoc) connection";
			this.WiFiConfig_CbAdhoc.Visible = false;
			// 
			// WiFiConfig_LbSSID
			// 
			this.WiFiConfig_LbSSID.BackColor = System.Drawing.Color.Black;
			this.WiFiConfig_LbSSID.Font = new System.Drawing.Font("Arial", 20F, System.Drawing.FontStyle.Regular);
			this.WiFiConfig_LbSSID.ForeColor = System.Drawing.Color.White;
			this.WiFiConfig_LbSSID.Location = new System.Drawing.Point(20, 51);
			this.WiFiConfig_LbSSID.Name = "WiFiConfig_LbSSID";
			this.WiFiConfig_LbSSID.Size = new System.Drawing.Size(286, 37);
			this.WiFiConfig_LbSSID.Text = "Network name (SSID):";
			// 
			// WiFiConfig_TbSSID
			// 
			this.WiFiConfig_TbSSID.Font = new System.Drawing.Font("Arial", 20F, System.Drawing.FontStyle.Regular);
			this.WiFiConfig_TbSSID.Location = new System.Drawing.Point(307, 51);
			this.WiFiConfig_TbSSID.Name = "WiFiConfig_TbSSID";
			this.WiFiConfig_TbSSID.Size = new System.Drawing.Size(426, 37);
			this.WiFiConfig_TbSSID.TabIndex = 0;
			this.WiFiConfig_TbSSID.TabStop = false;
			this.WiFiConfig_TbSSID.GotFocus += new System.EventHandler(this.text_GotFocus);
			this.WiFiConfig_TbSSID.LostFocus += new System.EventHandler(this.text_LostFocus);
			this.WiFiConfig_TbSSID.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.text_KeyPress);
			// 
			// pictureBox2
			// 
			this.pictureBox2.BackColor = System.Drawing.Color.Black;
			this.pictureBox2.Dock = System.Windows.Forms.DockStyle.Fill;
			this.pictureBox2.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox2.Image")));
			this.pictureBox2.Location = new System.Drawing.Point(0, 0);
			this.pictureBox2.Name = "pictureBox2";
			this.pictureBox2.Size = new System.Drawing.Size(750, 401);
			this.pictureBox2.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
			// 
			// WiFiMainPanel
			// 
			this.WiFiMainPanel.BackColor = System.Drawing.Color.Navy;
			this.WiFiMainPanel.Controls.Add(this.pnlNetworlContainer);
			this.WiFiMainPanel.Controls.Add(this.levelBar);
			this.WiFiMainPanel.Controls.Add(this.SignalLabel);
			this.WiFiMainPanel.Controls.Add(this.Status);
			this.WiFiMainPanel.Controls.Add(this.lblStatusInfo);
			this.WiFiMainPanel.Controls.Add(this.WiFiMain_LbTitle);
			this.WiFiMainPanel.Controls.Add(this.lblNoNetwork);
			this.WiFiMainPanel.Controls.Add(this.pbNetworkList);
			this.WiFiMainPanel.Controls.Add(this.pictureBox1);
			this.WiFiMainPanel.Location = new System.Drawing.Point(0, 0);
			this.WiFiMainPanel.Name = "WiFiMainPanel";
			this.WiFiMainPanel.Size = new System.Drawing.Size(710, 392);
			this.WiFiMainPanel.Resize += new System.EventHandler(this.WiFiMainPanel_Resize);
			// 
			// pnlNetworlContainer
			// 
			this.pnlNetworlContainer.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
						| System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right));
			this.pnlNetworlContainer.BackColor = System.Drawing.Color.Black;
			this.pnlNetworlContainer.Controls.Add(this.pnlNetworkList);
			this.pnlNetworlContainer.Controls.Add(this.panel1);
			this.pnlNetworlContainer.Location = new System.Drawing.Point(38, 64);
			this.pnlNetworlContainer.Name = "pnlNetworlContainer";
			this.pnlNetworlContainer.Size = new System.Drawing.Size(313, 280);
			// 
			// pnlNetworkList
			// 
			this.pnlNetworkList.BackColor = System.Drawing.Color.Black;
			this.pnlNetworkList.Controls.Add(this.WiFiMain_Lv);
			this.pnlNetworkList.Dock = System.Windows.Forms.DockStyle.Fill;
			this.pnlNetworkList.Location = new System.Drawing.Point(0, 0);
			this.pnlNetworkList.Name = "pnlNetworkList";
			this.pnlNetworkList.Size = new System.Drawing.Size(301, 280);
			this.pnlNetworkList.Resize += new System.EventHandler(this.pnlNetworkList_Resize);
			// 
			// WiFiMain_Lv
			// 
			this.WiFiMain_Lv.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
						| System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right));
			this.WiFiMain_Lv.BackColor = System.Drawing.Color.Black;
			this.WiFiMain_Lv.Font = new System.Drawing.Font("Arial", 17F, System.Drawing.FontStyle.Regular);
			this.WiFiMain_Lv.ForeColor = System.Drawing.Color.White;
			this.WiFiMain_Lv.FullRowSelect = true;
			this.WiFiMain_Lv.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
			this.WiFiMain_Lv.Location = new System.Drawing.Point(3, 3);
			this.WiFiMain_Lv.Name = "WiFiMain_Lv";
			this.WiFiMain_Lv.Size = new System.Drawing.Size(200, 223);
			this.WiFiMain_Lv.SmallImageList = this.imageList;
			this.WiFiMain_Lv.TabIndex = 13;
			this.WiFiMain_Lv.TabStop = false;
			this.WiFiMain_Lv.View = System.Windows.Forms.View.Details;
			this.WiFiMain_Lv.ScrollChanged += new ExtNETCF.ExtList.ScrollEventHandler(this.WiFiMain_Lv_ScrollChanged);
			// 
			// imageList
			// 
			this.imageList.ImageSize = new System.Drawing.Size(32, 32);
			this.imageList.Images.Clear();
			this.imageList.Images.Add(((System.Drawing.Image)(resources.GetObject("resource"))));
			// 
			// panel1
			// 
			this.panel1.BackColor = System.Drawing.Color.Black;
			this.panel1.Controls.Add(this.gauge);
			this.panel1.Dock = System.Windows.Forms.DockStyle.Right;
			this.panel1.Location = new System.Drawing.Point(301, 0);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(12, 280);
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
			this.gauge.Size = new System.Drawing.Size(6, 273);
			this.gauge.TabIndex = 1;
			this.gauge.TrasparentColor = System.Drawing.Color.Black;
			// 
			// levelBar
			// 
			this.levelBar.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
			this.levelBar.BackColor = System.Drawing.Color.Black;
			this.levelBar.Font = new System.Drawing.Font("Arial", 11F, System.Drawing.FontStyle.Bold);
			this.levelBar.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
			this.levelBar.ImageHigh = ((System.Drawing.Image)(resources.GetObject("levelBar.ImageHigh")));
			this.levelBar.ImageLow = ((System.Drawing.Image)(resources.GetObject("levelBar.ImageLow")));
			this.levelBar.Location = new System.Drawing.Point(392, 285);
			this.levelBar.LowLimit = 0.5F;
			this.levelBar.Max = 5;
			this.levelBar.Min = 0;
			this.levelBar.Name = "levelBar";
			this.levelBar.Size = new System.Drawing.Size(195, 21);
			this.levelBar.TabIndex = 6;
			this.levelBar.Text = "Signal";
			// 
			// SignalLabel
			// 
			this.SignalLabel.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
			this.SignalLabel.BackColor = System.Drawing.Color.Black;
			this.SignalLabel.Font = new System.Drawing.Font("Arial", 16F, System.Drawing.FontStyle.Regular);
			this.SignalLabel.ForeColor = System.Drawing.Color.Gold;
			this.SignalLabel.Location = new System.Drawing.Point(392, 248);
			this.SignalLabel.Name = "SignalLabel";
			this.SignalLabel.Size = new System.Drawing.Size(302, 26);
			this.SignalLabel.Text = "Signal";
			// 
			// Status
			// 
			this.Status.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
			this.Status.BackColor = System.Drawing.Color.Black;
			this.Status.Font = new System.Drawing.Font("Arial", 16F, System.Drawing.FontStyle.Bold);
			this.Status.ForeColor = System.Drawing.Color.Gold;
			this.Status.Location = new System.Drawing.Point(392, 88);
			this.Status.Name = "Status";
			this.Status.Size = new System.Drawing.Size(302, 26);
			this.Status.Text = "Status";
			// 
			// lblStatusInfo
			// 
			this.lblStatusInfo.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
			this.lblStatusInfo.BackColor = System.Drawing.Color.Black;
			this.lblStatusInfo.Font = new System.Drawing.Font("Arial", 15F, System.Drawing.FontStyle.Regular);
			this.lblStatusInfo.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
			this.lblStatusInfo.Location = new System.Drawing.Point(392, 128);
			this.lblStatusInfo.Name = "lblStatusInfo";
			this.lblStatusInfo.Size = new System.Drawing.Size(302, 107);
			this.lblStatusInfo.Text = "Not connected";
			// 
			// WiFiMain_LbTitle
			// 
			this.WiFiMain_LbTitle.BackColor = System.Drawing.Color.Black;
			this.WiFiMain_LbTitle.Font = new System.Drawing.Font("Arial", 20F, System.Drawing.FontStyle.Bold);
			this.WiFiMain_LbTitle.ForeColor = System.Drawing.Color.DarkOrange;
			this.WiFiMain_LbTitle.Location = new System.Drawing.Point(30, 9);
			this.WiFiMain_LbTitle.Name = "WiFiMain_LbTitle";
			this.WiFiMain_LbTitle.Size = new System.Drawing.Size(291, 37);
			this.WiFiMain_LbTitle.Text = "Wireless Information";
			// 
			// lblNoNetwork
			// 
			this.lblNoNetwork.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
						| System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.lblNoNetwork.BackColor = System.Drawing.Color.Black;
			this.lblNoNetwork.Font = new System.Drawing.Font("Arial", 20F, System.Drawing.FontStyle.Regular);
			this.lblNoNetwork.ForeColor = System.Drawing.Color.White;
			this.lblNoNetwork.Location = new System.Drawing.Point(38, 64);
			this.lblNoNetwork.Name = "lblNoNetwork";
			this.lblNoNetwork.Size = new System.Drawing.Size(313, 280);
			this.lblNoNetwork.Text = "No network available";
			// 
			// pbNetworkList
			// 
			this.pbNetworkList.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
						| System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.pbNetworkList.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(0)), ((System.Byte)(64)), ((System.Byte)(128)));
			this.pbNetworkList.Image = ((System.Drawing.Image)(resources.GetObject("pbNetworkList.Image")));
			this.pbNetworkList.Location = new System.Drawing.Point(36, 62);
			this.pbNetworkList.Name = "pbNetworkList";
			this.pbNetworkList.Size = new System.Drawing.Size(317, 284);
			this.pbNetworkList.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
			// 
			// pictureBox1
			// 
			this.pictureBox1.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(0)), ((System.Byte)(64)), ((System.Byte)(192)));
			this.pictureBox1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.pictureBox1.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox1.Image")));
			this.pictureBox1.Location = new System.Drawing.Point(0, 0);
			this.pictureBox1.Name = "pictureBox1";
			this.pictureBox1.Size = new System.Drawing.Size(710, 392);
			this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
			// 
			// ButtonStrip
			// 
			this.ButtonStrip.AutoSize = true;
			this.ButtonStrip.BackColor = System.Drawing.Color.Black;
			this.ButtonStrip.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.ButtonStrip.Font = new System.Drawing.Font("Arial", 18F, System.Drawing.FontStyle.Bold);
			this.ButtonStrip.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
			this.ButtonStrip.ImageBackGround = ((System.Drawing.Image)(resources.GetObject("ButtonStrip.ImageBackGround")));
			this.ButtonStrip.ImageNormal = ((System.Drawing.Image)(resources.GetObject("ButtonStrip.ImageNormal")));
			this.ButtonStrip.ImagePressed = ((System.Drawing.Image)(resources.GetObject("ButtonStrip.ImagePressed")));
			this.ButtonStrip.ImageSeparator = ((System.Drawing.Image)(resources.GetObject("ButtonStrip.ImageSeparator")));
			this.ButtonStrip.Location = new System.Drawing.Point(0, 424);
			this.ButtonStrip.MinButtonWidth = 180;
			this.ButtonStrip.Name = "ButtonStrip";
			this.ButtonStrip.SeparatorSize = 3;
			this.ButtonStrip.Size = new System.Drawing.Size(750, 56);
			this.ButtonStrip.TabIndex = 20;
			this.ButtonStrip.Trasparent = System.Drawing.Color.White;
			// 
			// WifiCtrl
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.Controls.Add(this.ButtonStrip);
			this.Controls.Add(this.WiFiConfigPanel);
			this.Controls.Add(this.WiFiMainPanel);
			this.Name = "WifiCtrl";
			this.Size = new System.Drawing.Size(750, 480);
			this.WiFiConfigPanel.ResumeLayout(false);
			this.WiFiMainPanel.ResumeLayout(false);
			this.pnlNetworlContainer.ResumeLayout(false);
			this.pnlNetworkList.ResumeLayout(false);
			this.panel1.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		/// <summary>
		/// Runs before any model is attached, so every step here must work while m_wiFiConnMngr,
		/// m_searchManager and m_connPolicy are still null.
		/// </summary>
		public WifiCtrl()
		{
			InitializeComponent();

			// Drops the designer image from the list frame, leaving only its background colour.
			pbNetworkList.Image = null;
			WiFiMainPanel.Dock = DockStyle.Fill;
			WiFiConfigPanel.Dock = DockStyle.Fill;

			m_wiFiCfgCtrls = new WiFiConfigCtrls(this);
			WiFiMain_Lv.ItemActivate += new EventHandler(WiFiMain_Lv_ItemActivate);
			WiFiMain_Lv.SelectedIndexChanged += new EventHandler(WiFiMain_Lv_SelectedIndexChanged);

			// Buttons are added in the order Search, Connect, Cancel, Enable. The returned
			// references are kept so that UpdateButtonStatus can show, hide, enable and relabel
			// them.
			btnWifiSearch = ButtonStrip.Add(StringManager.Translate(Configuration.Default.ButtonCaptions.Search), 
				new EventHandler(btnWifiSearch_Click));
			btnWifiConnect = ButtonStrip.Add(StringManager.Translate(Configuration.Default.ButtonCaptions.Connect), 
				new EventHandler(btnWifiConnect_Click));
			btnWifiCancel = ButtonStrip.Add(StringManager.Translate(Configuration.Default.ButtonCaptions.Cancel), 
				new EventHandler(btnWifiCancel_Click));
			btnWifiEnable = ButtonStrip.Add(StringManager.Translate("WIFI® ON"), 
				new EventHandler(btnWifiEnable_Click));
			// The key box starts masked; btnShowPwd_Click toggles the mask by testing for this
			// exact character.
			WiFiConfig_TbKey.PasswordChar = '*';


			// The list stays hidden until FillNetworkListView receives a non-empty network list.
			pnlNetworlContainer.Visible = false;
			lblNoNetwork.TextAlign = ContentAlignment.MiddleCenter;
			lblNoNetwork.Text = StringManager.Translate("No network available");

			btnShowPwd.ImageNormal = SkinManager.GetImage(SkinManager.Type.Button);
			btnShowPwd.ImagePressed = SkinManager.GetImage(SkinManager.Type.ButtonPressed);
			btnShowPwd.Text = StringManager.Translate("Show");

			gauge.Indicator = SkinManager.GetImage(SkinManager.Type.GaugeIndicator);
			gauge.BackGround = SkinManager.GetImage(SkinManager.Type.GaugeBack);

			gauge.Visible = false;


			m_delayedSearch.Interval = 2000;
			m_delayedSearch.Enabled = false;
			m_delayedSearch.Tick += new EventHandler(DelayedSearch_tick);

			// With no models attached yet, SwitchToPanel skips the search manager, and
			// UpdateButtonStatus skips its connection-manager part.
			SwitchToPanel(WiFiMain);
		}

		private void DelayedSearch_tick(object sender, EventArgs e)
		{
			m_wiFiConnMngr.SearchForWifiNetworks();
			m_delayedSearch.Enabled = false;
		}

		/// <summary>
		/// Builds the preference string from the config form. It is "auto" when the auto-key box is
		/// enabled and checked. Otherwise it is "index/" when the key index combo is enabled,
		/// followed by the key text when the key box is enabled. For example, index 1 with key
		/// "abc" gives "1/abc", a disabled index with key "abc" gives "abc", and both disabled
		/// gives "". The casts assume the auth and cipher combos hold int values.
		/// </summary>
		public void Connect()
		{
			string ssid = WiFiConfig_TbSSID.Text;
			bool isAdHoc = WiFiConfig_CbAdhoc.Checked;
			int eDot11Auth = (int)WiFiConfig_CbAuth.SelectedValue;
			int eDot11Cipher = (int)WiFiConfig_CbEncryption.SelectedValue;

			String userPreferences = "";

			//
			// key index
			//

			if (WiFiConfig_CbKeyAuto.Enabled && WiFiConfig_CbKeyAuto.Checked)
			{
				userPreferences += "auto";
			}
			else
			{
				if (WiFiConfig_CbKeyIndex.Enabled)
				{
					userPreferences += WiFiConfig_CbKeyIndex.SelectedValue.ToString();
					userPreferences += "/"; 
				}

				//
				// key
				//
				if (WiFiConfig_TbKey.Enabled)
				{
					userPreferences += WiFiConfig_TbKey.Text;
				}
			}
			m_connPolicy.StartConnect(ssid,isAdHoc,eDot11Auth,eDot11Cipher,userPreferences);
			SwitchToPanel(WiFiMain);
		}

		/// <summary>
		/// Does nothing without a selection. If the policy refuses a direct connect by SSID, it
		/// falls back to the config form for that network.
		/// </summary>
		public void ConnectDirectly()
		{
			if (WiFiMain_Lv.SelectedIndices.Count > 0)
			{
				Status.ForeColor = Color.Gold;
				Status.Text = StringManager.Translate(ConnectionPolicy.ConnectionStatus.Connecting.ToString());
				int id = WiFiMain_Lv.SelectedIndices[0];
				if ( !m_connPolicy.StartConnect(WiFiMain_Lv.Items[id].SubItems[m_ssidColID].Text) )
				{
					ShowConnectionPanel(WiFiMain_Lv.Items[id].SubItems[m_ssidColID].Text) ;
				}
			}
		}

		/// <summary>
		/// The decorator exists only after InitializeWifiCM, so earlier resizes are ignored.
		/// </summary>
		private void pnlNetworkList_Resize(object sender, EventArgs e)
		{
			if (null != m_decorator)
			{
				m_decorator.ListView_Resize(sender, e);
			}
		}

		/// <summary>
		/// Setting PasswordChar to '\0' shows the key in plain text, and '*' masks it again. The
		/// button caption always names the next action.
		/// </summary>
		private void btnShowPwd_Click(object sender, EventArgs e)
		{
			if(WiFiConfig_TbKey.PasswordChar=='*')
			{
				WiFiConfig_TbKey.PasswordChar = '\0';
				btnShowPwd.Text = StringManager.Translate("Hide");
			}
			else
			{
				WiFiConfig_TbKey.PasswordChar = '*';
				btnShowPwd.Text = StringManager.Translate("Show");
			}

		}

		/// <summary>
		/// Shows the software keyboard while the SSID or key box has focus. The Keyboard property
		/// must be set before either box can take focus.
		/// </summary>
		private void text_GotFocus(object sender, System.EventArgs e)
		{
			m_keyboard.Visible = true;
		}
		private void text_LostFocus(object sender, System.EventArgs e)
		{
			m_keyboard.Visible = false;
		}

		/// <summary>
		/// Enter (char 13) is swallowed and focus moves to the parent. The resulting LostFocus
		/// hides the keyboard.
		/// </summary>
		private void text_KeyPress(object sender, KeyPressEventArgs e)
		{
			if (e.KeyChar == 13)
			{
				e.Handled = true;
				this.Parent.Focus();
			}
		}
		/// <summary>
		/// Moves the selection by stepCount and clamps it to the list. For example, with 5 items,
		/// item 3 selected and a step of +4, the target is 7 and is clamped to 4. With no
		/// selection, the first item is selected whatever the step.
		/// </summary>
		internal void RotorKnob_RotorMove(int stepCount)
		{
			if (WiFiMain_Lv.Items.Count == 0)
				return;

			int i = (0 == WiFiMain_Lv.SelectedIndices.Count) ?  0 : WiFiMain_Lv.SelectedIndices[0] + stepCount;

			if (i >= WiFiMain_Lv.Items.Count)
				i = WiFiMain_Lv.Items.Count - 1;
			else if (i < 0)
				i = 0;
			WiFiMain_Lv.Items[i].Selected = true;
			WiFiMain_Lv.EnsureVisible(i);
		}

		/// <summary>
		/// When the activated SSID resolves to the default ad hoc network's id, it connects at
		/// once; any other network opens the config form.
		/// </summary>
		private void WiFiMain_Lv_ItemActivate(object sender, System.EventArgs e)
		{
			int idx = -1;
			if (WiFiMain_Lv.SelectedIndices.Count > 0)
			{
				idx = WiFiMain_Lv.SelectedIndices[0];

				string ssid = WiFiMain_Lv.Items[idx].SubItems[m_ssidColID].Text;
				if(m_wiFiConnMngr.GetNetworkId(ssid) == m_wiFiConnMngr.AdHocDefaultInfo.Index)
				{
					ConnectDirectly();
				}
				else
				{
					ShowConnectionPanel(WiFiMain_Lv.Items[idx].SubItems[m_ssidColID].Text);
				}
			}
		}

		/// <summary>
		/// Clears the stored SSID to "" when nothing is selected; UpdateButtonStatus relies on this
		/// to disable Connect.
		/// </summary>
		private void WiFiMain_Lv_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if (WiFiMain_Lv.SelectedIndices.Count > 0)
			{
				int idx = WiFiMain_Lv.SelectedIndices[0];
				m_wiFiConnMngr.SelectedNetworkSSID = WiFiMain_Lv.Items[idx].SubItems[m_ssidColID].Text;
			}
			else
			{
				m_wiFiConnMngr.SelectedNetworkSSID = "";
			}
		}

		/// <summary>
		/// Copies the list's scroll position into the gauge. UpdateGauge then decides whether the
		/// gauge is visible.
		/// </summary>
		private void WiFiMain_Lv_ScrollChanged(object sender, ExtNETCF.ScrollEventArgs e)
		{
			gauge.Range = e.NItems;
			gauge.Value = e.Line;
			UpdateGauge();
		}

		/// <summary>
		/// On the main panel it connects to the selected list entry; on the config panel it
		/// connects with the form's settings.
		/// </summary>
		private void btnWifiConnect_Click(object sender, EventArgs e)
		{
			if( m_activePanel == WiFiMain)
			{
				ConnectDirectly();
			}
			else
			{
				Connect();
			}
		}

		/// <summary>
		/// Opens the config form pre-filled for an ad hoc connection.
		/// </summary>
		private void btnWifiP2P_Click(object sender, EventArgs e)
		{
			ShowNewConnectionPanel();
		}

		private void btnWifiSearch_Click(object sender, EventArgs e)
		{
			m_searchManager.DelayedSearch();
		}

		private void btnWifiCancel_Click(object sender, EventArgs e)
		{
			SwitchToPanel(WiFiMain);
		}

		/// <summary>
		/// Turning Wi-Fi off clears the list, shows the no-network label, stops searching and hides
		/// the status text. Turning it on reverses this and queues a search. Either way, the new
		/// state is persisted afterwards.
		/// </summary>
		private void btnWifiEnable_Click(object sender, EventArgs e)
		{
			if (m_wiFiConnMngr.IsEnabled)
			{
				m_wiFiConnMngr.Disable();
				WiFiMain_Lv.Items.Clear();
				pnlNetworlContainer.Visible = false;
				lblNoNetwork.Visible = true;
				m_searchManager.Disable();
				btnWifiSearch.Enabled = false;
				Status.Visible = false;
				lblStatusInfo.Visible = false;
			}
			else
			{
				m_wiFiConnMngr.Enable();
				m_searchManager.Enable();
				btnWifiSearch.Enabled = true;
				Status.Visible = true;
				lblStatusInfo.Visible = true;
				m_searchManager.DelayedSearch();
			}
			m_wiFiConnMngr.StoreWifiStatusOnRegistry();
		}


		/// <summary>
		/// Each model is identified by reference, so only the matching part is refreshed. The
		/// network list is refreshed after any notification, which requires the connection manager
		/// to be attached already.
		/// </summary>
		public void Update(Model model)
		{
			if (m_wiFiConnMngr == model)
			{
				UpdateButtonStatus();
				UpdateConnectionEventInfo();
				UpdateSignalLevel();
			}
			else if (m_searchManager == model)
			{
				UpdateSearchButtonStatus();
			}
			else if ( m_connPolicy == model )
			{
				UpdateConnStatus();
			}
			if (m_wiFiConnMngr.NetworkUpdated)
				UpdateNetworks();
		}

		/// <summary>
		/// Models of any other type are ignored.
		/// </summary>
		public void Initialize(Model model)
		{
			if (model is Wifi_ConnectionManager)
				InitializeWifiCM(model as Wifi_ConnectionManager);
			else if (model is SearchManager)
				InitializeSearchManager(model as SearchManager);
			else if ( model is ConnectionPolicy )
				InitializeConnectionPolicy(model as ConnectionPolicy);
		}

		/// <summary>
		/// Enables searching at once and queues the first search.
		/// </summary>
		void InitializeSearchManager(SearchManager searchManager)
		{
			m_searchManager = searchManager;
			m_searchManager.Enable();
			m_searchManager.DelayedSearch();
		}

		/// <summary>
		/// Update runs immediately so the buttons and list reflect the manager's current state.
		/// </summary>
		void InitializeWifiCM(Wifi_ConnectionManager wifi_ConnectionManager)
		{
			m_wiFiConnMngr = wifi_ConnectionManager;
			// Decorator for the network listview
			m_decorator = new APListDecorator(WiFiMain_Lv,m_wiFiConnMngr);
			Update(m_wiFiConnMngr);
		}

		void InitializeConnectionPolicy(ConnectionPolicy cp)
		{
			m_connPolicy = cp;
			// ReconnectStartup receives m_searchManager, so the search manager should be
			// initialized before the connection policy.
			ReconnectStartup rs = new ReconnectStartup(m_searchManager, m_connPolicy);
			rs.Start();
		}

		/// <summary>
		/// Does nothing until the manager has a current event. It shows "connected with IP" when
		/// the policy is connected, a waiting message for an active ad hoc network, and otherwise
		/// the event's own status. The chosen text is logged.
		/// </summary>
		private void UpdateConnectionEventInfo()
		{
			Wifi_ConnectionManager.WZC_Event wzc_evt = m_wiFiConnMngr.CurrentEvent;
			if (null != wzc_evt) 
			{
				bool isP2P = (m_wiFiConnMngr.AdHocDefaultInfo.Index == m_connPolicy.CurrentNetworkIndex);
				if ( m_connPolicy.Status == ConnectionPolicy.ConnectionStatus.Connected) 
				{
					lblStatusInfo.Text = StringManager.Translate("Connected to ") + " " + m_wiFiConnMngr.CurrentEvent.m_ssid + StringManager.Translate(" with IP Address: ")
						+ m_wiFiConnMngr.WifiConfiguredIP();
				}
				else if (isP2P && m_wiFiConnMngr.IsEnabled)
				{
					lblStatusInfo.Text = StringManager.Translate("WaitingP2P") + m_wiFiConnMngr.CurrentEvent.m_ssid;
				}
				else
				{
					lblStatusInfo.Text = StringManager.Translate(m_wiFiConnMngr.CurrentEvent.m_status.ToString()) + " " + m_wiFiConnMngr.CurrentEvent.m_ssid;
				}
				FileLog.WriteLine(lblStatusInfo.Text + "\n");
			}

		}


		/// <summary>
		/// Treats the connection as ad hoc when the policy's current network index equals the
		/// default ad hoc network's index. In ad hoc mode, the text depends on whether Wi-Fi is
		/// enabled. Otherwise the status label shows the translated policy status, coloured green,
		/// red or gold. The connected text omits the SSID when the policy has none.
		/// </summary>
		void UpdateConnStatus()
		{
			Wifi_ConnectionManager.WZC_Event wzc_evt = m_wiFiConnMngr.CurrentEvent;
			bool isP2P = (m_wiFiConnMngr.AdHocDefaultInfo.Index == m_connPolicy.CurrentNetworkIndex);
			string ssid = m_connPolicy.ssid;

			if (isP2P) 
			{
				if (!m_wiFiConnMngr.IsEnabled)
				{
					Status.Text = StringManager.Translate("Disconnected");
					Status.ForeColor = Color.Red;
				}
				else
				{
					ConnectionPolicy.ConnectionStatus cpstatus = m_connPolicy.Status;
					if( cpstatus == ConnectionPolicy.ConnectionStatus.Connected)
					{
						Status.ForeColor = Color.Green;
						if (ssid != "")
						{
							lblStatusInfo.Text = StringManager.Translate("Connected to ") + " " +  ssid + StringManager.Translate(" with IP Address: ")
								+ m_wiFiConnMngr.WifiConfiguredIP();
						}
						else
						{
							lblStatusInfo.Text = StringManager.Translate("Connected ") +  StringManager.Translate(" with IP Address: ")
								+ m_wiFiConnMngr.WifiConfiguredIP();
						}
					}
					else
					{
						Status.Text = StringManager.Translate("ConfiguredP2P");
						Status.ForeColor = Color.Green;
					}
				}
			}
			else
			{
				Status.Text=StringManager.Translate(m_connPolicy.Status.ToString());
				switch( m_connPolicy.Status )
				{
					case ConnectionPolicy.ConnectionStatus.Connected:
					   Status.ForeColor=Color.Green;		   
					   if (ssid!="")
					   {
						   lblStatusInfo.Text=StringManager.Translate("Connected to ") +" "+ ssid + StringManager.Translate(" with IP Address: ")
							   +m_wiFiConnMngr.WifiConfiguredIP() ;
					   }
					   else
					   {
						   lblStatusInfo.Text=StringManager.Translate("Connected ") + StringManager.Translate(" with IP Address: ")
							   + m_wiFiConnMngr.WifiConfiguredIP() ;
					   }				   
					   break;
					case ConnectionPolicy.ConnectionStatus.Disconnected:
					   Status.ForeColor=Color.Red;
					   break;
					case ConnectionPolicy.ConnectionStatus.Connecting:
					   Status.ForeColor=Color.Gold;
					   break;
					default:
					   Status.ForeColor=Color.Gold;
					   break;
				}
			}
	}

		/// <summary>
		/// Shown only while a list entry is selected. The signal enum is cast straight to the bar's
		/// value, and the designer gives the bar a range of 0 to 5.
		/// </summary>
		private void UpdateSignalLevel()
		{

			Wifi_SignalLevels curSignalLevel = Wifi_SignalLevels.wifis_NoSignal;
			if (WiFiMain_Lv.SelectedIndices.Count > 0)
			{
				curSignalLevel = m_wiFiConnMngr.RSSI;
				levelBar.Text = StringManager.Translate(curSignalLevel.ToString());
				levelBar.Value = (int)curSignalLevel;
				SignalLabel.Text = StringManager.Translate("Signal for:") + m_wiFiConnMngr.SelectedNetworkSSID;
				levelBar.Visible = true;
				SignalLabel.Visible = true;
			}
			else
			{
				levelBar.Visible  = false;
				SignalLabel.Visible = false;
			}
		}

		private void UpdateNetworks()
		{
			Wifi_ConnectionManager.Wifi_Info[] networks = m_wiFiConnMngr.Networks;
			FileLog.WriteLine(string.Format("UpdateNetworks size {0}", networks.Length));

			FillNetworkListView(networks);

			UpdateGauge();
		}

		/// <summary>
		/// Keeps gauge.Max equal to the item count and shows the gauge only when Range is below it.
		/// For example, 10 items with Range 6 shows the gauge, while Range 10 hides it.
		/// </summary>
		private void UpdateGauge()
		{
			if (gauge.Max != WiFiMain_Lv.Items.Count)
			{
				gauge.Max = WiFiMain_Lv.Items.Count;
			}

			if (gauge.Range < gauge.Max)
			{
				gauge.Visible = true;
			}
			else
			{
				gauge.Visible = false;
			}

		}

		private void FillNetworkListView(Wifi_ConnectionManager.Wifi_Info[] list)
		{
			// Read before the list is cleared so that the same network can be reselected after the
			// rebuild.
			string selectedSSID = m_wiFiConnMngr.SelectedNetworkSSID;
			
			WiFiMain_Lv.Items.Clear();
			// While DisableForced is set, the list is only cleared and nothing is added.
			if( false == m_wiFiConnMngr.DisableForced)
			{
				foreach (Wifi_ConnectionManager.Wifi_Info network in list)
				{
					ListViewItem item = new ListViewItem();
					item.SubItems.Add(network.Ssid);
					WiFiMain_Lv.Items.Add(item);
				}
			int i;

            
				//restore selection
				i = FindListViewItemWithText(selectedSSID);
				if (-1 != i)
				{
					WiFiMain_Lv.Items[i].Selected = true;
				}

				if (0 == list.Length)
				{
					// An empty result during a connect attempt leaves the current list visibility
					// unchanged and is only logged.
					if( ConnectionPolicy.ConnectionStatus.Connecting == m_connPolicy.Status)
					{
						FileLog.WriteLine("Networks list empty while connecting");
					}
					else
					{
						pnlNetworlContainer.Visible = false;
						lblNoNetwork.Visible = true;
					}
				}
				else
					pnlNetworlContainer.Visible = true;
			}
			else
			{
				FileLog.WriteLine("FillNetworkListView called when DisableForced is true");
			}
		} // fillnetworklistview

		// for testing
		void addDummyNetwork(int num)
		{
			// Adds numbered placeholder entries using the same subitem layout as real networks.
			for (int i = 0; i < num; i++)
			{
				ListViewItem item = new ListViewItem();
				item.SubItems.Add("Dummy network " + i.ToString());
				WiFiMain_Lv.Items.Add(item);
			}
		}
		/// <summary>
		/// Fits the label 1 pixel inside the list frame on every side. A 317x284 frame at (36,62)
		/// gives a 315x282 label at (37,63).
		/// </summary>
		private void ShowNoNetworks()
		{
			lblNoNetwork.Top = pbNetworkList.Top + 1;
			lblNoNetwork.Left = pbNetworkList.Left + 1;
			lblNoNetwork.Height = pbNetworkList.Height - 2;
			lblNoNetwork.Width = pbNetworkList.Width - 2;
			lblNoNetwork.Visible = true;
		}
		/// <summary>
		/// Reports a change when the counts differ or any position holds a different SSID. The same
		/// names in a different order therefore count as a change.
		/// </summary>
		private bool NetworkListChanged(string[] list, ListView.ListViewItemCollection lvic)
		{
			bool ret = false;
			if (list.Length == lvic.Count)
			{
				for (int i = 0; i < list.Length; i++)
				{
					if (list[i].CompareTo(lvic[i].SubItems[m_ssidColID].Text) != 0)
					{
						ret = true;
						break;
					}
				}
			}
			else
			{
				ret = true;
			}
			return ret;
		}

		/// <summary>
		/// Search is shown on the main panel and Cancel on the config panel. The enable button's
		/// caption names the action it will perform. Connect is enabled only when Wi-Fi is on and a
		/// non-empty SSID is selected. Invalidate repaints the bitmap buttons with their new state.
		/// </summary>
		private void UpdateButtonStatus()
		{
			switch(m_activePanel)
			{
				case WiFiMain:
					btnWifiSearch.Visible=true;
					btnWifiCancel.Visible=false;
					break;
				case WiFiConfig:
					btnWifiSearch.Visible=false;
					btnWifiCancel.Visible=true;
					break;
			}
			if ( null != m_wiFiConnMngr)
			{
				if (m_wiFiConnMngr.IsEnabled)
				{
					btnWifiEnable.Text = StringManager.Translate(Configuration.Default.ButtonCaptions.Off);
					string selssid = m_wiFiConnMngr.SelectedNetworkSSID;
					btnWifiConnect.Enabled = (null != selssid && selssid.CompareTo("") != 0);
				}
				else
				{
					btnWifiEnable.Text = StringManager.Translate(Configuration.Default.ButtonCaptions.On);
					btnWifiConnect.Enabled=false;
				}
			}

			btnWifiSearch.Invalidate();
			btnWifiCancel.Invalidate();
			btnWifiEnable.Invalidate();
			btnWifiConnect.Invalidate();
		}

		/// <summary>
		/// While a search runs, the button is set to Normal with the "searching" caption; otherwise
		/// it is set to Active with the "search" caption.
		/// </summary>
		private void UpdateSearchButtonStatus()
		{
			if (m_searchManager.Status == SearchManager.SearchStatus.Searching)
			{
				btnWifiSearch.ButtonState = BitmapButton.State.Normal;
				btnWifiSearch.Text = StringManager.Translate(Configuration.Default.ButtonCaptions.Searching);
			}
			else
			{
				btnWifiSearch.ButtonState = BitmapButton.State.Active;
				btnWifiSearch.Text = StringManager.Translate(Configuration.Default.ButtonCaptions.Search);
			}
		}
		/// <summary>
		/// Returns the index of the first exact SSID match, or -1 when none matches.
		/// </summary>
		private int FindListViewItemWithText(string text)
		{
			foreach (ListViewItem item in WiFiMain_Lv.Items)
			{
				if (item.SubItems[m_ssidColID].Text == text)
				{
					return item.Index;
				}
			}
			return -1;		
		}

		private void WiFiMainPanel_Resize(object sender, EventArgs e)
		{
		}

		/// <summary>
		/// Unsupported networks leave the view unchanged. The SSID is stored first because
		/// UpdateCtrls reads its settings from the manager.
		/// </summary>
		private void ShowConnectionPanel(string ssid)
		{
			if( m_wiFiConnMngr.IsSupportedNetwork(ssid))
			{
				m_wiFiConnMngr.SelectedNetworkSSID = ssid;
				m_wiFiCfgCtrls.UpdateCtrls(m_wiFiConnMngr);
				SwitchToPanel(WiFiConfig);
			}
		}
		private void ShowNewConnectionPanel()
		{
			m_wiFiCfgCtrls.UpdateCtrlsAdHoc("cpnP2P");
			SwitchToPanel(WiFiConfig);
			// Set after SwitchToPanel, because UpdateButtonStatus inside it may disable Connect
			// when no SSID is selected.
			btnWifiConnect.Enabled = true;
		}

		/// <summary>
		/// Hides both panels and then shows only the requested one; an unknown id leaves neither
		/// visible. Opening the config form always clears the key field and pauses searching, and
		/// returning to the main panel resumes it.
		/// </summary>
		internal void SwitchToPanel(int PanelId)
		{
			Panel pnl = null;
			m_activePanel = PanelId;
			// Disable all panels then enable only the requested one
			WiFiMainPanel.Enabled = false;
			WiFiMainPanel.Visible = false;
			WiFiConfigPanel.Enabled = false;
			WiFiConfigPanel.Visible = false;

			switch (PanelId)
			{
				case WiFiMain:
					pnl = WiFiMainPanel;
					btnWifiSearch.Visible=true;
					if (null != m_searchManager) m_searchManager.Enable();
					break;
				case WiFiConfig:
					pnl = WiFiConfigPanel;
					btnWifiSearch.Visible=false;
					WiFiConfig_TbKey.Text = "";
					if (null != m_searchManager) m_searchManager.Disable();
					break;
			}

			if( null != pnl)
			{
				pnl.BringToFront();
				pnl.Enabled = true;
				pnl.Visible = true;
			}
			UpdateButtonStatus();
		}

		/// <summary>
		/// The software keyboard shown and hidden by the text box focus handlers.
		/// </summary>
		internal SoftwareInputPanel Keyboard
		{
			get { return m_keyboard; }
			set { m_keyboard=value; }
		}
	}
}
