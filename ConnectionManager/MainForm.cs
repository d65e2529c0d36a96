/*
 * Builds the full-screen main window for the connection manager. It loads skin images from an
 * "images" folder beside the executable, builds the tab pages and gives each page the same soft
 * keyboard. It then links the page controls to a Core object through controller objects and Attach
 * calls before calling Core.Initialize. Rotor knob movement reaches the Wi-Fi page only while the
 * form is active, which the Activated and Deactivate handlers track. When the form closes, the
 * Bluetooth page runs its own closing step.
 */
namespace ConnectionManager
{
    using Microsoft.WindowsCE.Forms;
    using System;
    using System.Drawing;
    using System.Collections.Generic;
    using System.Windows.Forms;
    using System.Resources;
    using System.IO;
    using System.Reflection;
    using ExtNETCF;

    public class MainForm : Form
    {
        /// <summary>
        /// Margin in pixels around the tab control; the tab control's size is the form's size minus
        /// twice this value, so a form 500 pixels high gives a tab control 490 pixels high.
        /// </summary>
        private static int Border = 5;

        private Core m_core = null;

        private About m_about = null;
        
        private ExtNETCF.SoftwareInputPanel m_sip = new ExtNETCF.SoftwareInputPanel();
        
        private RotorKnob m_rotorKnob = null;

        /// <summary>
        /// Set by the Activated handler and cleared by the Deactivate handler, so knob turns made
        /// while another window is in front do not reach the Wi-Fi page.
        /// </summary>
        private bool m_active = false;

        private System.ComponentModel.IContainer components = null;
        private BitmapButton btnClose;
        private BitmapButton btnInfo;
        private ExtNETCF.TabControl tabControl;
        private ServicesCtrl servicesCtrl;
        private DataSharingCtrl dataSharingCtrl;
        private WifiCtrl pageWiFi;
        private VectorChartSharingCtrl vectorChartSharingCtrl;
        private Microsoft.WindowsCE.Forms.InputPanel inputPanel;
        private BluetoothCtrl bluetoothCtrl;

        public MainForm()
        {
            // FIRST LOAD THE SKINNING MANAGER
            SkinManager.Load(GetApplicationImagesPath());
            // Must run before the code below, because it creates tabControl, the pages and the
            // buttons that the rest of the constructor uses.
            InitializeComponent();
            
            // Create object for rotor knob
            m_rotorKnob = new RotorKnob();
            m_rotorKnob.RotorMove += new RotorKnob.RotorKnobEventHandler(this.RotorKnob_RotorMove);
            
            try
            {
                // If the input panel does not know this keyboard name, the KeyNotFoundException
                // handler falls back to the standard SIP input method.
                m_sip.SelectKeyboard("Horizon Keyboard");
            }
            catch (System.Collections.Generic.KeyNotFoundException)
            {
                m_sip.Method = ExtNETCF.InputMethod.SIP;
            }

            // Resize and position components according to the screen dimensions
            tabControl.Top = Border;
            tabControl.Left = Border;
            tabControl.Height = Height - 2 * Border;
            tabControl.Width = Width - 2 * Border;

            // Tabs are added in this order, so index 0 selected below is the Wi-Fi page; the
            // Ethernet tab shows servicesCtrl and the Services tab shows dataSharingCtrl.
            tabControl.AddTab(StringManager.Translate("Wi-Fi®"), pageWiFi);
            tabControl.AddTab(StringManager.Translate("Ethernet"), servicesCtrl);
            tabControl.AddTab(StringManager.Translate("Services"), dataSharingCtrl);
            // Add the tab only if the device have a Bluetooth Stack

            if (bluetoothCtrl.IsAvailable())
                tabControl.AddTab(StringManager.Translate("Bluetooth"), bluetoothCtrl);
            tabControl.Select(0);
            
            btnClose.ImageNormal = SkinManager.GetImage(SkinManager.Type.Close);
            btnClose.ImagePressed = SkinManager.GetImage(SkinManager.Type.Close);
            btnInfo.ImageNormal = SkinManager.GetImage(SkinManager.Type.Info);
            btnInfo.ImagePressed = SkinManager.GetImage(SkinManager.Type.InfoPressed);

            // All pages share the one m_sip instance, so the keyboard choice made above applies to
            // every page.
            pageWiFi.Keyboard = m_sip;
            servicesCtrl.Keyboard = m_sip;
            dataSharingCtrl.Keyboard = m_sip;
            bluetoothCtrl.Keyboard = m_sip;
            // Reading Handle gives the Bluetooth page this form's native window handle, and
            // creates that handle if it does not exist yet.
            bluetoothCtrl.WinHandle = this.Handle;

            // The controls are registered with the reboot message box before it is attached to the
            // error manager below.
            MessageBoxReboot mbr = new MessageBoxReboot();
            mbr.AddToBeDiasabledControl(servicesCtrl);
            mbr.AddToBeDiasabledControl(dataSharingCtrl);
            mbr.AddToBeDiasabledControl(pageWiFi.ButtonStrip);
            mbr.AddToBeHiddenControl(pageWiFi.WiFiMain_Lv);

            // Create the connection manager object and initialize it before create the page controller
            m_core = new Core();
            m_core.ErrorManager.Attach(mbr);

            // Create the page controller instances
            AdaptersController adaptersController =
                new AdaptersController(m_core.AdpterManager,
                                       m_core.ErrorManager);

            ServicesController servicesController =
                new ServicesController(m_core.ServiceManager,
                                       m_core.ErrorManager);

            DataSharingController dataSharingController =
                new DataSharingController(m_core.DataShManager,
                                          m_core.ErrorManager);
            VectorChartSharingController vectorSharingController =
                new VectorChartSharingController(m_core.VectorChManager,
                                                 m_core.ErrorManager);

            SMBController smbController =
                new SMBController(m_core.SmbManager,
                                  m_core.ErrorManager);


            // Setup the page controllers
            servicesCtrl.SetController(adaptersController);
            // servicesCtrl receives three controllers and is attached to both the adapter manager
            // and the service manager.
            servicesCtrl.SetController(servicesController);
            servicesCtrl.SetController(smbController);

            // Attach this controller to the core manager
            m_core.AdpterManager.Attach(servicesCtrl);
            m_core.ServiceManager.Attach(servicesCtrl);

            // Setup the page controllers
            dataSharingCtrl.SetController(dataSharingController);
            // The same vectorSharingController instance is shared by dataSharingCtrl and
            // vectorChartSharingCtrl.
            dataSharingCtrl.SetController(vectorSharingController);

            // Attach this controller to the core manager
            m_core.DataShManager.Attach(dataSharingCtrl);

            // Setup the page controllers
            vectorChartSharingCtrl.SetController(vectorSharingController);

            // Attach this controller to the core manager
            m_core.VectorChManager.Attach(vectorChartSharingCtrl);

            // Attach this WiFi Main Control to the Connection manager
            m_core.ConnectionManager.Attach(pageWiFi);
            m_core.SearchManager.Attach(pageWiFi);
            m_core.ConnectionPolicy.Attach(pageWiFi);

            // Runs only after every Attach call above, so all pages are already attached when Core
            // starts.
            m_core.Initialize();

            WindowState = FormWindowState.Maximized;

            // Created once here and shown again by each click on the info button.
            m_about = new About();
        }

        private void RotorKnob_RotorMove(int stepCount)
        {
            if (m_active)
            {
                pageWiFi.RotorKnob_RotorMove(stepCount);
            }
        }

        private string GetApplicationImagesPath()
        {
            string applicationDir;
            applicationDir = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
            // Joins paths with a backslash; an executable in \Program Files\CM gives \Program
            // Files\CM\images.
            return applicationDir + "\\images";
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            // Closing the form raises the Closing event, whose handler calls
            // bluetoothCtrl.Closing.
            this.Close();
        }

        private void btnInfo_Click(object sender, EventArgs e)
        {
            m_about.Show();
        }

        private void MainForm_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            bluetoothCtrl.Closing();
        }

        private void MainForm_Deactivate(object sender, EventArgs e)
        {
            m_active = false;
        }

        private void MainForm_Activated(object sender, EventArgs e)
        {
            m_active = true;
            // Each activation also calls BTManagerToFront on the Bluetooth page.
            bluetoothCtrl.BTManagerToFront();
        }

        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                // The input panel, buttons and tab control were created with this container, so
                // disposing it releases them as well.
                if (components != null) 
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
            this.inputPanel = new Microsoft.WindowsCE.Forms.InputPanel(this.components);
            this.btnClose = new ExtNETCF.BitmapButton(this.components);
            this.btnInfo = new ExtNETCF.BitmapButton(this.components);
            this.tabControl = new ExtNETCF.TabControl(this.components);
            this.servicesCtrl = new ConnectionManager.ServicesCtrl();
            this.dataSharingCtrl = new ConnectionManager.DataSharingCtrl();
            this.vectorChartSharingCtrl = new ConnectionManager.VectorChartSharingCtrl();
            this.pageWiFi = new ConnectionManager.WifiCtrl();
            this.bluetoothCtrl = new ConnectionManager.BluetoothCtrl();
            this.SuspendLayout();
            // 
            // btnClose
            // 
            this.btnClose.Anchor = (System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
            this.btnClose.BackColor = System.Drawing.Color.Black;
            this.btnClose.ForeColor = System.Drawing.Color.White;
            this.btnClose.Location = new System.Drawing.Point(808, 5);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(42, 42);
            this.btnClose.TabIndex = 15;
            this.btnClose.Trasparent = System.Drawing.Color.Black;
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            // 
            // btnInfo
            // 
            this.btnInfo.Anchor = (System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
            this.btnInfo.BackColor = System.Drawing.Color.Black;
            this.btnInfo.ForeColor = System.Drawing.Color.White;
            this.btnInfo.Location = new System.Drawing.Point(760, 5);
            this.btnInfo.Name = "btnInfo";
            this.btnInfo.Size = new System.Drawing.Size(42, 42);
            this.btnInfo.TabIndex = 17;
            this.btnInfo.Trasparent = System.Drawing.Color.Black;
            this.btnInfo.Click += new System.EventHandler(this.btnInfo_Click);
            // 
            // tabControl
            // 
            this.tabControl.Anchor = (System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right);
            this.tabControl.BackColor = System.Drawing.Color.Black;
            this.tabControl.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(170)))), ((int)(((byte)(234)))));
            this.tabControl.BorderSize = 2;
            this.tabControl.Font = new System.Drawing.Font("Arial", 18F, System.Drawing.FontStyle.Regular);
            this.tabControl.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
            this.tabControl.ImageActiveTab = ((System.Drawing.Image)(resources.GetObject("tabControl.ImageActiveTab")));
            this.tabControl.ImageInactiveTab = ((System.Drawing.Image)(resources.GetObject("tabControl.ImageInactiveTab")));
            this.tabControl.Location = new System.Drawing.Point(0, 0);
            this.tabControl.Name = "tabControl";
            this.tabControl.Size = new System.Drawing.Size(883, 59);
            this.tabControl.TabIndex = 7;
            this.tabControl.Trasparent = System.Drawing.Color.Red;
            // 
            // servicesCtrl
            // 
            this.servicesCtrl.Location = new System.Drawing.Point(331, 282);
            this.servicesCtrl.Name = "servicesCtrl";
            this.servicesCtrl.Size = new System.Drawing.Size(750, 425);
            this.servicesCtrl.TabIndex = 14;
            // 
            // dataSharingCtrl
            // 
            this.dataSharingCtrl.Location = new System.Drawing.Point(131, 282);
            this.dataSharingCtrl.Name = "dataSharingCtrl";
            this.dataSharingCtrl.Size = new System.Drawing.Size(150, 150);
            this.dataSharingCtrl.TabIndex = 14;
            // 
            // pageWiFi
            // 
            this.pageWiFi.Anchor = (System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
                | System.Windows.Forms.AnchorStyles.Right);
            this.pageWiFi.Location = new System.Drawing.Point(494, 159);
            this.pageWiFi.Name = "pageWiFi";
            this.pageWiFi.Size = new System.Drawing.Size(750, 480);
            this.pageWiFi.TabIndex = 12;
            // 
            // bluetoothCtrl
            // 
            this.bluetoothCtrl.Location = new System.Drawing.Point(517, 337);
            this.bluetoothCtrl.Name = "bluetoothCtrl";
            this.bluetoothCtrl.Size = new System.Drawing.Size(150, 150);
            this.bluetoothCtrl.TabIndex = 18;
            // 
            // MainForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.Color.Black;
            this.ClientSize = new System.Drawing.Size(883, 500);
            this.ControlBox = false;
            this.Controls.Add(this.bluetoothCtrl);
            this.Controls.Add(this.btnInfo);
            this.Controls.Add(this.btnClose);
            this.Controls.Add(this.servicesCtrl);
            this.Controls.Add(this.dataSharingCtrl);
            this.Controls.Add(this.pageWiFi);
            this.Controls.Add(this.tabControl);
            this.ForeColor = System.Drawing.Color.White;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "MainForm";
            this.Deactivate += new System.EventHandler(this.MainForm_Deactivate);
            this.Activated += new System.EventHandler(this.MainForm_Activated);
            this.Closing += new System.ComponentModel.CancelEventHandler(this.MainForm_Closing);
            this.ResumeLayout(false);
        }
    }
}
