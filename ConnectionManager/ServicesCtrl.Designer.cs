namespace ConnectionManager
{
  partial class ServicesCtrl
  {
    private System.ComponentModel.IContainer components = null;

    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    #region Component Designer generated code

    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ServicesCtrl));
      this.pnlRadarConfig = new System.Windows.Forms.Panel();
      this.label8 = new System.Windows.Forms.Label();
      this.label6 = new System.Windows.Forms.Label();
      this.textBoxRadarIP = new System.Windows.Forms.TextBox();
      this.pictureBox2 = new System.Windows.Forms.PictureBox();
      this.pnlChartSharingConfig = new System.Windows.Forms.Panel();
      this.pictureBox3 = new System.Windows.Forms.PictureBox();
      this.radioBtnSlave = new System.Windows.Forms.RadioButton();
      this.radioBtnMaster = new System.Windows.Forms.RadioButton();
      this.ckbxCustom = new System.Windows.Forms.CheckBox();
      this.textDNS = new System.Windows.Forms.TextBox();
      this.label2 = new System.Windows.Forms.Label();
      this.textGw = new System.Windows.Forms.TextBox();
      this.label1 = new System.Windows.Forms.Label();
      this.label4 = new System.Windows.Forms.Label();
      this.textMask = new System.Windows.Forms.TextBox();
      this.lblLocalIP = new System.Windows.Forms.Label();
      this.textLocal = new System.Windows.Forms.TextBox();
      this.textRemote = new System.Windows.Forms.TextBox();
      this.lblRemoteIP = new System.Windows.Forms.Label();
      this.pictureBox1 = new System.Windows.Forms.PictureBox();
      this.buttonStrip = new ExtNETCF.ButtonStrip(this.components);
      this.pnlRadarConfig.SuspendLayout();
      this.pnlChartSharingConfig.SuspendLayout();
      this.SuspendLayout();
      // 
      // pnlRadarConfig
      // 
      this.pnlRadarConfig.Controls.Add(this.label8);
      this.pnlRadarConfig.Controls.Add(this.label6);
      this.pnlRadarConfig.Controls.Add(this.textBoxRadarIP);
      this.pnlRadarConfig.Controls.Add(this.pictureBox2);
      this.pnlRadarConfig.Dock = System.Windows.Forms.DockStyle.Bottom;
      this.pnlRadarConfig.Location = new System.Drawing.Point(0, 332);
      this.pnlRadarConfig.Name = "pnlRadarConfig";
      this.pnlRadarConfig.Size = new System.Drawing.Size(750, 37);
      this.pnlRadarConfig.Visible = false;
      // 
      // label8
      // 
      this.label8.BackColor = System.Drawing.Color.Black;
      this.label8.Font = new System.Drawing.Font("Arial", 20F, System.Drawing.FontStyle.Bold);
      this.label8.ForeColor = System.Drawing.Color.Gold;
      this.label8.Location = new System.Drawing.Point(12, 6);
      this.label8.Name = "label8";
      this.label8.Size = new System.Drawing.Size(719, 28);
      this.label8.Text = "Radar";
      this.label8.TextAlign = System.Drawing.ContentAlignment.TopCenter;
      this.label8.Visible = false;
      // 
      // label6
      // 
      this.label6.BackColor = System.Drawing.Color.Black;
      this.label6.Font = new System.Drawing.Font("Arial", 18F, System.Drawing.FontStyle.Regular);
      this.label6.ForeColor = System.Drawing.SystemColors.HighlightText;
      this.label6.Location = new System.Drawing.Point(26, 54);
      this.label6.Name = "label6";
      this.label6.Size = new System.Drawing.Size(117, 38);
      this.label6.Text = "IP";
      // 
      // textBoxRadarIP
      // 
      this.textBoxRadarIP.Font = new System.Drawing.Font("Arial", 20F, System.Drawing.FontStyle.Regular);
      this.textBoxRadarIP.Location = new System.Drawing.Point(149, 54);
      this.textBoxRadarIP.Name = "textBoxRadarIP";
      this.textBoxRadarIP.Size = new System.Drawing.Size(285, 37);
      this.textBoxRadarIP.TabIndex = 1;
      this.textBoxRadarIP.Text = "192.168.0.1";
      this.textBoxRadarIP.GotFocus += new System.EventHandler(this.text_GotFocus);
      this.textBoxRadarIP.LostFocus += new System.EventHandler(this.text_LostFocus);
      // 
      // pictureBox2
      // 
      this.pictureBox2.BackColor = System.Drawing.Color.Black;
      this.pictureBox2.Dock = System.Windows.Forms.DockStyle.Fill;
      this.pictureBox2.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox2.Image")));
      this.pictureBox2.Location = new System.Drawing.Point(0, 0);
      this.pictureBox2.Name = "pictureBox2";
      this.pictureBox2.Size = new System.Drawing.Size(750, 37);
      this.pictureBox2.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
      // 
      // pnlChartSharingConfig
      // 
      this.pnlChartSharingConfig.BackColor = System.Drawing.Color.FromArgb(0, 128, 255);
      this.pnlChartSharingConfig.Controls.Add(this.pictureBox3);
      this.pnlChartSharingConfig.Controls.Add(this.radioBtnSlave);
      this.pnlChartSharingConfig.Controls.Add(this.radioBtnMaster);
      this.pnlChartSharingConfig.Controls.Add(this.ckbxCustom);
      this.pnlChartSharingConfig.Controls.Add(this.textDNS);
      this.pnlChartSharingConfig.Controls.Add(this.label2);
      this.pnlChartSharingConfig.Controls.Add(this.textGw);
      this.pnlChartSharingConfig.Controls.Add(this.label1);
      this.pnlChartSharingConfig.Controls.Add(this.label4);
      this.pnlChartSharingConfig.Controls.Add(this.textMask);
      this.pnlChartSharingConfig.Controls.Add(this.lblLocalIP);
      this.pnlChartSharingConfig.Controls.Add(this.textLocal);
      this.pnlChartSharingConfig.Controls.Add(this.textRemote);
      this.pnlChartSharingConfig.Controls.Add(this.lblRemoteIP);
      this.pnlChartSharingConfig.Controls.Add(this.pictureBox1);
      this.pnlChartSharingConfig.Dock = System.Windows.Forms.DockStyle.Fill;
      this.pnlChartSharingConfig.Location = new System.Drawing.Point(0, 0);
      this.pnlChartSharingConfig.Name = "pnlChartSharingConfig";
      this.pnlChartSharingConfig.Size = new System.Drawing.Size(750, 332);
      // 
      // pictureBox3
      // 
      this.pictureBox3.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox3.Image")));
      this.pictureBox3.Location = new System.Drawing.Point(227, 48);
      this.pictureBox3.Name = "pictureBox3";
      this.pictureBox3.Size = new System.Drawing.Size(4, 248);
      this.pictureBox3.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
      // 
      // radioBtnSlave
      // 
      this.radioBtnSlave.BackColor = System.Drawing.Color.Black;
      this.radioBtnSlave.Font = new System.Drawing.Font("Arial", 18F, System.Drawing.FontStyle.Bold);
      this.radioBtnSlave.ForeColor = System.Drawing.Color.Gold;
      this.radioBtnSlave.Location = new System.Drawing.Point(15, 190);
      this.radioBtnSlave.Name = "radioBtnSlave";
      this.radioBtnSlave.Size = new System.Drawing.Size(204, 25);
      this.radioBtnSlave.TabIndex = 27;
      this.radioBtnSlave.TabStop = false;
      this.radioBtnSlave.Text = "Chart Plotter 2";
      // 
      // radioBtnMaster
      // 
      this.radioBtnMaster.BackColor = System.Drawing.Color.Black;
      this.radioBtnMaster.Checked = true;
      this.radioBtnMaster.Font = new System.Drawing.Font("Arial", 18F, System.Drawing.FontStyle.Bold);
      this.radioBtnMaster.ForeColor = System.Drawing.Color.Gold;
      this.radioBtnMaster.Location = new System.Drawing.Point(15, 121);
      this.radioBtnMaster.Name = "radioBtnMaster";
      this.radioBtnMaster.Size = new System.Drawing.Size(204, 23);
      this.radioBtnMaster.TabIndex = 26;
      this.radioBtnMaster.Text = "Chart Plotter 1";
      this.radioBtnMaster.CheckedChanged += new System.EventHandler(this.radioBtn_CheckedChanged);
      // 
      // ckbxCustom
      // 
      this.ckbxCustom.BackColor = System.Drawing.Color.Black;
      this.ckbxCustom.Font = new System.Drawing.Font("Arial", 18F, System.Drawing.FontStyle.Bold);
      this.ckbxCustom.ForeColor = System.Drawing.Color.White;
      this.ckbxCustom.Location = new System.Drawing.Point(392, 45);
      this.ckbxCustom.Name = "ckbxCustom";
      this.ckbxCustom.Size = new System.Drawing.Size(181, 36);
      this.ckbxCustom.TabIndex = 35;
      this.ckbxCustom.Text = "Custom";
      this.ckbxCustom.Click += new System.EventHandler(this.ckBxCustom_CheckStateChanged);
      // 
      // textDNS
      // 
      this.textDNS.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                  | System.Windows.Forms.AnchorStyles.Right)));
      this.textDNS.Font = new System.Drawing.Font("Arial", 20F, System.Drawing.FontStyle.Regular);
      this.textDNS.Location = new System.Drawing.Point(392, 261);
      this.textDNS.Name = "textDNS";
      this.textDNS.Size = new System.Drawing.Size(330, 37);
      this.textDNS.TabIndex = 24;
      this.textDNS.Text = "192.168.0.253";
      this.textDNS.GotFocus += new System.EventHandler(this.text_GotFocus);
      this.textDNS.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.textLocal_KeyPress);
      this.textDNS.LostFocus += new System.EventHandler(this.text_LostFocus);
      // 
      // label2
      // 
      this.label2.BackColor = System.Drawing.Color.Black;
      this.label2.Font = new System.Drawing.Font("Arial", 18F, System.Drawing.FontStyle.Bold);
      this.label2.ForeColor = System.Drawing.Color.White;
      this.label2.Location = new System.Drawing.Point(245, 261);
      this.label2.Name = "label2";
      this.label2.Size = new System.Drawing.Size(106, 38);
      this.label2.Text = "DNS";
      // 
      // textGw
      // 
      this.textGw.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                  | System.Windows.Forms.AnchorStyles.Right)));
      this.textGw.Font = new System.Drawing.Font("Arial", 20F, System.Drawing.FontStyle.Regular);
      this.textGw.Location = new System.Drawing.Point(392, 217);
      this.textGw.Name = "textGw";
      this.textGw.Size = new System.Drawing.Size(330, 37);
      this.textGw.TabIndex = 19;
      this.textGw.Text = "192.168.0.253";
      this.textGw.GotFocus += new System.EventHandler(this.text_GotFocus);
      this.textGw.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.textLocal_KeyPress);
      this.textGw.LostFocus += new System.EventHandler(this.text_LostFocus);
      // 
      // label1
      // 
      this.label1.BackColor = System.Drawing.Color.Black;
      this.label1.Font = new System.Drawing.Font("Arial", 18F, System.Drawing.FontStyle.Bold);
      this.label1.ForeColor = System.Drawing.Color.White;
      this.label1.Location = new System.Drawing.Point(245, 216);
      this.label1.Name = "label1";
      this.label1.Size = new System.Drawing.Size(115, 38);
      this.label1.Text = "Gateway";
      // 
      // label4
      // 
      this.label4.BackColor = System.Drawing.Color.Black;
      this.label4.Font = new System.Drawing.Font("Arial", 18F, System.Drawing.FontStyle.Bold);
      this.label4.ForeColor = System.Drawing.Color.White;
      this.label4.Location = new System.Drawing.Point(245, 172);
      this.label4.Name = "label4";
      this.label4.Size = new System.Drawing.Size(85, 38);
      this.label4.Text = "Mask";
      // 
      // textMask
      // 
      this.textMask.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                  | System.Windows.Forms.AnchorStyles.Right)));
      this.textMask.Font = new System.Drawing.Font("Arial", 20F, System.Drawing.FontStyle.Regular);
      this.textMask.Location = new System.Drawing.Point(392, 173);
      this.textMask.Name = "textMask";
      this.textMask.Size = new System.Drawing.Size(330, 37);
      this.textMask.TabIndex = 18;
      this.textMask.Text = "255.255.255.0";
      this.textMask.GotFocus += new System.EventHandler(this.text_GotFocus);
      this.textMask.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.textLocal_KeyPress);
      this.textMask.LostFocus += new System.EventHandler(this.text_LostFocus);
      // 
      // lblLocalIP
      // 
      this.lblLocalIP.BackColor = System.Drawing.Color.Black;
      this.lblLocalIP.Font = new System.Drawing.Font("Arial", 18F, System.Drawing.FontStyle.Bold);
      this.lblLocalIP.ForeColor = System.Drawing.Color.White;
      this.lblLocalIP.Location = new System.Drawing.Point(245, 87);
      this.lblLocalIP.Name = "lblLocalIP";
      this.lblLocalIP.Size = new System.Drawing.Size(146, 37);
      this.lblLocalIP.Text = "Local IP";
      // 
      // textLocal
      // 
      this.textLocal.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                  | System.Windows.Forms.AnchorStyles.Right)));
      this.textLocal.Font = new System.Drawing.Font("Arial", 20F, System.Drawing.FontStyle.Regular);
      this.textLocal.Location = new System.Drawing.Point(392, 87);
      this.textLocal.Name = "textLocal";
      this.textLocal.Size = new System.Drawing.Size(330, 42);
      this.textLocal.TabIndex = 17;
      this.textLocal.Text = "192.168.0.1";
      this.textLocal.GotFocus += new System.EventHandler(this.text_GotFocus);
      this.textLocal.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.textLocal_KeyPress);
      this.textLocal.LostFocus += new System.EventHandler(this.text_LostFocus);
      // 
      // textRemote
      // 
      this.textRemote.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                  | System.Windows.Forms.AnchorStyles.Right)));
      this.textRemote.Font = new System.Drawing.Font("Arial", 20F, System.Drawing.FontStyle.Regular);
      this.textRemote.Location = new System.Drawing.Point(392, 130);
      this.textRemote.Name = "textRemote";
      this.textRemote.Size = new System.Drawing.Size(330, 37);
      this.textRemote.TabIndex = 1;
      this.textRemote.Text = "192.168.0.2";
      this.textRemote.GotFocus += new System.EventHandler(this.text_GotFocus);
      this.textRemote.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.textLocal_KeyPress);
      this.textRemote.LostFocus += new System.EventHandler(this.text_LostFocus);
      // 
      // lblRemoteIP
      // 
      this.lblRemoteIP.BackColor = System.Drawing.Color.Black;
      this.lblRemoteIP.Font = new System.Drawing.Font("Arial", 18F, System.Drawing.FontStyle.Bold);
      this.lblRemoteIP.ForeColor = System.Drawing.Color.White;
      this.lblRemoteIP.Location = new System.Drawing.Point(245, 129);
      this.lblRemoteIP.Name = "lblRemoteIP";
      this.lblRemoteIP.Size = new System.Drawing.Size(146, 38);
      this.lblRemoteIP.Text = "Remote IP";
      // 
      // pictureBox1
      // 
      this.pictureBox1.BackColor = System.Drawing.Color.Black;
      this.pictureBox1.Dock = System.Windows.Forms.DockStyle.Fill;
      this.pictureBox1.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox1.Image")));
      this.pictureBox1.Location = new System.Drawing.Point(0, 0);
      this.pictureBox1.Name = "pictureBox1";
      this.pictureBox1.Size = new System.Drawing.Size(750, 332);
      this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
      // 
      // buttonStrip
      // 
      this.buttonStrip.AutoSize = true;
      this.buttonStrip.BackColor = System.Drawing.Color.Black;
      this.buttonStrip.Dock = System.Windows.Forms.DockStyle.Bottom;
      this.buttonStrip.Font = new System.Drawing.Font("Arial", 18F, System.Drawing.FontStyle.Bold);
      this.buttonStrip.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
      this.buttonStrip.ImageBackGround = ((System.Drawing.Image)(resources.GetObject("buttonStrip.ImageBackGround")));
      this.buttonStrip.ImageNormal = ((System.Drawing.Image)(resources.GetObject("buttonStrip.ImageNormal")));
      this.buttonStrip.ImagePressed = ((System.Drawing.Image)(resources.GetObject("buttonStrip.ImagePressed")));
      this.buttonStrip.ImageSeparator = ((System.Drawing.Image)(resources.GetObject("buttonStrip.ImageSeparator")));
      this.buttonStrip.Location = new System.Drawing.Point(0, 369);
      this.buttonStrip.MinButtonWidth = 180;
      this.buttonStrip.Name = "buttonStrip";
      this.buttonStrip.SeparatorSize = 3;
      this.buttonStrip.Size = new System.Drawing.Size(750, 56);
      this.buttonStrip.TabIndex = 21;
      this.buttonStrip.Trasparent = System.Drawing.Color.White;
      // 
      // ServicesCtrl
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
      this.BackColor = System.Drawing.Color.FromArgb(0, 128, 255);
      this.Controls.Add(this.pnlChartSharingConfig);
      this.Controls.Add(this.pnlRadarConfig);
      this.Controls.Add(this.buttonStrip);
      this.Name = "ServicesCtrl";
      this.Size = new System.Drawing.Size(750, 425);
      this.pnlRadarConfig.ResumeLayout(false);
      this.pnlChartSharingConfig.ResumeLayout(false);
      this.ResumeLayout(false);
    }

    #endregion

    private System.Windows.Forms.Panel pnlRadarConfig;
    private System.Windows.Forms.Label label8;
    private System.Windows.Forms.Label label6;
    private System.Windows.Forms.TextBox textBoxRadarIP;
    private System.Windows.Forms.PictureBox pictureBox2;
    private System.Windows.Forms.Panel pnlChartSharingConfig;
    private System.Windows.Forms.TextBox textRemote;
    private System.Windows.Forms.Label lblRemoteIP;
    private System.Windows.Forms.PictureBox pictureBox1;
    private ExtNETCF.ButtonStrip buttonStrip;
    private System.Windows.Forms.TextBox textDNS;
    private System.Windows.Forms.Label label2;
    private System.Windows.Forms.TextBox textGw;
    private System.Windows.Forms.Label label1;
    private System.Windows.Forms.Label label4;
    private System.Windows.Forms.TextBox textMask;
    private System.Windows.Forms.Label lblLocalIP;
    private System.Windows.Forms.TextBox textLocal;
    private System.Windows.Forms.RadioButton radioBtnSlave;
    private System.Windows.Forms.RadioButton radioBtnMaster;
    private System.Windows.Forms.CheckBox ckbxCustom;
    private System.Windows.Forms.PictureBox pictureBox3;
  }
}
