/*
 * Hosts a panel with a bottom button strip that toggles a native Bluetooth service and launches
 * the Bluetooth control panel applet as a separate process. The toggle asks BT_Utils.dll for the
 * service state and relabels itself, enabling the manager button only while the service runs.
 * Launching starts timer1, shows the Keyboard panel and disables the window in WinHandle; each
 * tick checks the process and its windows until it ends, when btnManager_Exit stops the timer,
 * hides the keyboard and re-enables that window. Keyboard and WinHandle are used on both the
 * launch and exit paths, so the owner sets them first.
 */
using ExtNETCF;
using System;
using System.Windows.Forms;

namespace ConnectionManager {
    public class BluetoothCtrl : UserControl {
        /// <summary>
        /// Input panel shown while a Bluetooth window is in front and hidden otherwise; assigned
        /// from outside through Keyboard.
        /// </summary>
        SoftwareInputPanel m_keyboard;
        /// <summary>
        /// Parent window handle, disabled while the manager runs and re-enabled on exit; assigned
        /// through WinHandle.
        /// </summary>
        IntPtr mWinHandle;
        private BitmapButton btnBtMngr;
        private BitmapButton btnBtState;

        /// <summary>
        /// Last launched control panel process; replaced on every manager click and polled by
        /// timer1_Tick and btnManager_Exit.
        /// </summary>
        System.Diagnostics.Process proc;

        #region Windows Forms Designer Code
        System.ComponentModel.IContainer components;

        private ButtonStrip buttonStrip;
        private System.Windows.Forms.Panel pnlChartSharingConfig;
        private System.Windows.Forms.PictureBox pictureBox1;
        /// <summary>
        /// Polls the launched manager; enabled only between a successful Start and btnManager_Exit.
        /// </summary>
        private System.Windows.Forms.Timer timer1;

        protected override void Dispose(bool disposing) {
            if (disposing) {
                if (null != components)
                    components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent() {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BluetoothCtrl));
            this.pnlChartSharingConfig = new System.Windows.Forms.Panel();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.timer1 = new System.Windows.Forms.Timer();
            this.buttonStrip = new ExtNETCF.ButtonStrip();
            this.pnlChartSharingConfig.SuspendLayout();
            this.SuspendLayout();
            this.pnlChartSharingConfig.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(128)))), ((int)(((byte)(255)))));
            this.pnlChartSharingConfig.Controls.Add(this.pictureBox1);
            this.pnlChartSharingConfig.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlChartSharingConfig.Location = new System.Drawing.Point(0, 0);
            this.pnlChartSharingConfig.Name = "pnlChartSharingConfig";
            this.pnlChartSharingConfig.Size = new System.Drawing.Size(750, 393);
            this.pictureBox1.BackColor = System.Drawing.Color.Black;
            this.pictureBox1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pictureBox1.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox1.Image")));
            this.pictureBox1.Location = new System.Drawing.Point(0, 0);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(750, 393);
            this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            this.buttonStrip.AutoSize = true;
            this.buttonStrip.BackColor = System.Drawing.Color.Black;
            this.buttonStrip.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.buttonStrip.Font = new System.Drawing.Font("Arial", 18F, System.Drawing.FontStyle.Bold);
            this.buttonStrip.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
            this.buttonStrip.ImageBackGround = ((System.Drawing.Image)(resources.GetObject("buttonStrip.ImageBackGround")));
            this.buttonStrip.ImageNormal = ((System.Drawing.Image)(resources.GetObject("buttonStrip.ImageNormal")));
            this.buttonStrip.ImagePressed = ((System.Drawing.Image)(resources.GetObject("buttonStrip.ImagePressed")));
            this.buttonStrip.ImageSeparator = ((System.Drawing.Image)(resources.GetObject("buttonStrip.ImageSeparator")));
            this.buttonStrip.Location = new System.Drawing.Point(0, 393);
            this.buttonStrip.MinButtonWidth = 180;
            this.buttonStrip.Name = "buttonStrip";
            this.buttonStrip.SeparatorSize = 3;
            this.buttonStrip.Size = new System.Drawing.Size(750, 56);
            this.buttonStrip.TabIndex = 0;
            this.buttonStrip.Trasparent = System.Drawing.Color.White;
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(128)))), ((int)(((byte)(255)))));
            this.Controls.Add(this.pnlChartSharingConfig);
            this.Controls.Add(this.buttonStrip);
            this.Name = "BluetoothCtrl";
            this.Size = new System.Drawing.Size(750, 449);
            this.pnlChartSharingConfig.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Native service helpers; BT_ServiceStatusUpdate is called once in the constructor before
        /// the first BT_ServiceIsStarted query.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("BT_Utils.dll")]
        static extern void BT_ServiceStatusUpdate();
        [System.Runtime.InteropServices.DllImport("BT_Utils.dll")]
        static extern bool BT_ServiceIsStarted();
        [System.Runtime.InteropServices.DllImport("BT_Utils.dll")]
        static extern void BT_ServiceStart();
        [System.Runtime.InteropServices.DllImport("BT_Utils.dll")]
        static extern void BT_ServiceStop();

        /// <summary>
        /// Called here with a null class name, so windows are matched by title alone.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("coredll.dll", CharSet = System.Runtime.InteropServices.CharSet.Auto)]
        public static extern IntPtr FindWindow(string lpClassName, string lpWindowName);

        [System.Runtime.InteropServices.DllImport("coredll.dll")]
        public static extern bool SetForegroundWindow(IntPtr hWnd);

        [System.Runtime.InteropServices.DllImport("coredll.dll")]
        public static extern IntPtr GetForegroundWindow();

        /// <summary>
        /// Passing false blocks mouse and keyboard input to the parent while the manager is open.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("coredll.dll")]
        public static extern bool EnableWindow(IntPtr hWnd, bool bEnable); 
        #endregion

        public bool IsAvailable() {
            return true;
        }

        public BluetoothCtrl() {
            InitializeComponent();

            // Five buttons are added in order: manager, three disabled blank spacers, then the
            // service toggle; only the first and last keep references.
            btnBtMngr = buttonStrip.Add(StringManager.Translate(Configuration.Default.ButtonCaptions.BtManager), btnManager_Click);
            buttonStrip.Add(StringManager.Translate(""), null).Enabled = false;
            buttonStrip.Add(StringManager.Translate(""), null).Enabled = false;
            buttonStrip.Add(StringManager.Translate(""), null).Enabled = false;
            // The initial turn-on caption is corrected by UpdateButtonStatus below to match the
            // real service state.
            btnBtState = buttonStrip.Add(StringManager.Translate(Configuration.Default.ButtonCaptions.BtOn), btnManager_Status);

            BT_ServiceStatusUpdate();
            UpdateButtonStatus();

            if (!IsAvailable()) {
                Hide();
            }
        }

        public SoftwareInputPanel Keyboard { get { return m_keyboard; } set { m_keyboard = value; } }
        public IntPtr WinHandle { get { return mWinHandle; } set { mWinHandle = value; } }

        /// <summary>
        /// Shared teardown for the timer and Closing: stops polling first, kills the manager if it
        /// is still running, then hides the keyboard and re-enables the parent. Any exception from
        /// the process check, such as when no manager was started, is swallowed so the UI restore
        /// still runs.
        /// </summary>
        private void btnManager_Exit() {
            //stop main bluetooth window existing check
            timer1.Enabled = false;

            try {
                if (false == proc.HasExited) {
                    proc.Kill();
                }
            } catch { }

            m_keyboard.Visible = false;
            EnableWindow(mWinHandle, true);
        }

        /// <summary>
        /// Lets the owner shut down a running manager and restore the parent window when this
        /// control goes away.
        /// </summary>
        public void Closing() {
            btnManager_Exit();
        }

        /// <summary>
        /// Starts the control panel through the shell with the Bluetooth applet as argument. Only
        /// when Start returns true does it begin polling, show the keyboard and disable the parent;
        /// Win32 failures such as a missing executable are logged, other exceptions dropped.
        /// </summary>
        private void btnManager_Click(object sender, EventArgs e) {
            try {
                proc = new System.Diagnostics.Process();

                // Try to run the BT manager application
                proc.StartInfo.FileName = @"\Windows\ctlpnl.exe";
                proc.StartInfo.Arguments = @"\Windows\bthpnl.cpl";
                proc.StartInfo.UseShellExecute = true;
                proc.EnableRaisingEvents = false;
                if (proc.Start()) {
                    //start main bluetooth window existing check
                    timer1.Enabled = true;

                    m_keyboard.Visible = true;
                    //disable parent window (ConnectionManager)
                    EnableWindow(mWinHandle, false);
                }
            } catch (System.ComponentModel.Win32Exception ex) {
                FileLog.WriteLine(ex.ToString());
            } catch (Exception) {
            }
        }

        /// <summary>
        /// Toggles the service from its current state, then re-reads the state to relabel the
        /// buttons rather than assuming the toggle succeeded.
        /// </summary>
        private void btnManager_Status(object sender, EventArgs e) {
            if (BT_ServiceIsStarted()) {
                BT_ServiceStop();
            } else {
                BT_ServiceStart();
            }

            UpdateButtonStatus();
        }

        /// <summary>
        /// The caption names the next action: a started service shows the off label and enables the
        /// manager button; a stopped one shows the on label and disables it.
        /// </summary>
        private void UpdateButtonStatus() {
            if(BT_ServiceIsStarted()) {
                //update button if Bluetooth is started
                btnBtState.Text = StringManager.Translate(Configuration.Default.ButtonCaptions.BtOff);
                btnBtMngr.Enabled = true;
            } else {
                btnBtState.Text = StringManager.Translate(Configuration.Default.ButtonCaptions.BtOn);
                btnBtMngr.Enabled = false;
            }
        }

        /// <summary>
        /// Raises the manager window, then the inner Bluetooth settings window if present so it
        /// ends on top; the parent is disabled only when the manager window was found.
        /// </summary>
        public void BTManagerToFront() {
            //Bluetooth Manager
            IntPtr wHndBTMngr = FindWindow(null, "Bluetooth Manager");
            if(wHndBTMngr != IntPtr.Zero) {
                SetForegroundWindow(wHndBTMngr);
                //inside bluetooth application in bluetooth settings window
                IntPtr wHndBTWnd = FindWindow(null, "Bluetooth");
                if (wHndBTWnd != IntPtr.Zero) {
                    SetForegroundWindow(wHndBTWnd);
                }
                //disable parent window (ConnectionManager)
                EnableWindow(mWinHandle, false);
            }
        }

        /// <summary>
        /// While the process runs and either Bluetooth window exists, the keyboard follows the
        /// foreground window: visible when it is one of them, hidden otherwise, and the parent is
        /// disabled again on each such tick. If the process has exited or the check throws,
        /// btnManager_Exit stops polling and restores the UI.
        /// </summary>
        private void timer1_Tick(object sender, EventArgs e) {
            bool btManagerTerminated = true;

            try {
                if (false == proc.HasExited) {
                    btManagerTerminated = false;

                    //check if Bluetooth Manager Windows   
                    IntPtr wHndBTMngr = FindWindow(null, "Bluetooth Manager");
                    IntPtr wHndBTWnd = FindWindow(null, "Bluetooth");
                    if (wHndBTMngr != IntPtr.Zero || wHndBTWnd != IntPtr.Zero) {
                        IntPtr wHndFG = GetForegroundWindow();
                        if (wHndFG != IntPtr.Zero) {
                            //check if bluetooth windows are in front
                            if (wHndFG == wHndBTMngr || wHndFG == wHndBTWnd) {
                                //if window is hidden, show it
                                if (!m_keyboard.Visible) {
                                    m_keyboard.Visible = true;
                                }
                            } else {
                                //else, hide the window
                                if (m_keyboard.Visible) {
                                    m_keyboard.Visible = false;
                                }
                            }
                        }

                        //disable parent window (ConnectionManager) [must be done always because of Bluetooth Manger window]
                        EnableWindow(mWinHandle, false);
                    }
                }
            } catch {
                //exception means that bluetooth manager not running
                btManagerTerminated = true;
            }

            //terminate btManager
            if(btManagerTerminated) {
                btnManager_Exit();
            }
        }
    }
}
