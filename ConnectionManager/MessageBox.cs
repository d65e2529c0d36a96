/*
 * A borderless, centered, topmost modal form that shows the ErrorManager's message with a warning
 * or error icon. Update is the view callback. It fills the label and the icon, disables and hides
 * the registered controls, and blocks in ShowDialog until OK is pressed. It then restores those
 * controls. Controls are registered beforehand through AddToBeDiasabledControl and
 * AddToBeHiddenControl.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using ExtNETCF;

namespace ConnectionManager
{
    /// <summary>
    /// Modal box that shows the error of the ErrorManager it is attached to, with its icon.
    /// </summary>
    class MessageBox : Form, IView
    {
        const int BorderSize = 2;

        protected BitmapButton btnOK;
        private PictureBox pictureBoxBack;
        private PictureBox pictureBoxIcon;
        private Label lblMessage;

        private List<Control> m_toBeDisabled = new List<Control>();
        private List<Control> m_toBeHidden = new List<Control>();

        internal MessageBox()
        {
            InitializeComponent();
            btnOK.ImageNormal = SkinManager.GetImage(SkinManager.Type.Button);
            btnOK.ImagePressed = SkinManager.GetImage(SkinManager.Type.ButtonPressed);
            btnOK.Text = StringManager.Translate("OK");
            // Centering the button and the form uses the sizes set by InitializeComponent, so it
            // must follow that call; the 480x200 form on an 800x480 screen lands at (160, 140).
            btnOK.Left = (Width - btnOK.Width) / 2;
            pictureBoxBack.Image = SkinManager.GetImage(SkinManager.Type.PanelBackground);
            Top = (Screen.PrimaryScreen.Bounds.Height - Height) / 2;
            Left = (Screen.PrimaryScreen.Bounds.Width - Width) / 2;
            TopMost = true;
        }

        #region Designer
        private void InitializeComponent()
        {
            this.btnOK = new ExtNETCF.BitmapButton();
            this.pictureBoxBack = new System.Windows.Forms.PictureBox();
            this.pictureBoxIcon = new System.Windows.Forms.PictureBox();
            this.lblMessage = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // btnOK
            // 
            this.btnOK.BackColor = System.Drawing.Color.Black;
            this.btnOK.Font = new System.Drawing.Font("Arial", 16F, System.Drawing.FontStyle.Bold);
            this.btnOK.ForeColor = System.Drawing.Color.White;
            this.btnOK.Location = new System.Drawing.Point(170, 146);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(140, 40);
            this.btnOK.TabIndex = 3;
            this.btnOK.Trasparent = System.Drawing.Color.Red;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // pictureBoxIcon
            // 
            this.pictureBoxIcon.BackColor = System.Drawing.Color.Black;
            this.pictureBoxIcon.Location = new System.Drawing.Point(20, 40);
            this.pictureBoxIcon.Name = "pictureBoxIcon";
            this.pictureBoxIcon.Size = new System.Drawing.Size(48, 48);
            this.pictureBoxIcon.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            // 
            // lblMessage
            // 
            this.lblMessage.BackColor = System.Drawing.Color.Black;
            this.lblMessage.Font = new System.Drawing.Font("Arial", 14F, System.Drawing.FontStyle.Regular);
            this.lblMessage.ForeColor = System.Drawing.Color.Gold;
            this.lblMessage.Location = new System.Drawing.Point(80, 20);
            this.lblMessage.Name = "lblMessage";
            this.lblMessage.Size = new System.Drawing.Size(380, 110);
            // 
            // pictureBoxBack
            // 
            this.pictureBoxBack.BackColor = System.Drawing.Color.Black;
            this.pictureBoxBack.Location = new System.Drawing.Point(BorderSize, BorderSize);
            this.pictureBoxBack.Name = "pictureBoxBack";
            this.pictureBoxBack.Size = new System.Drawing.Size(480 - 2 * BorderSize, 200 - 2 * BorderSize);
            this.pictureBoxBack.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            // 
            // MessageBox
            // 
            this.BackColor = System.Drawing.Color.Navy;
            this.ClientSize = new System.Drawing.Size(480, 200);
            this.ControlBox = false;
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.lblMessage);
            this.Controls.Add(this.pictureBoxIcon);
            this.Controls.Add(this.pictureBoxBack);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "MessageBox";
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.ResumeLayout(false);
        }
        #endregion

        /// <summary>
        /// The control is disabled while the box is up
        /// </summary>
        internal void AddToBeDiasabledControl(Control ctrl)
        {
            m_toBeDisabled.Add(ctrl);
        }

        /// <summary>
        /// The control is hidden while the box is up
        /// </summary>
        internal void AddToBeHiddenControl(Control ctrl)
        {
            m_toBeHidden.Add(ctrl);
        }

        #region IView Members

        public virtual void Update(Model model)
        {
            ErrorManager err = (ErrorManager)model;
            lblMessage.Text = err.Message;
            pictureBoxIcon.Image = SkinManager.GetImage((err.Type == InfoType.Warning) ? SkinManager.Type.IconWarning : SkinManager.Type.IconError);

            // SetControls(true) runs only after ShowDialog returns, so the registered controls
            // come back only once the box has been closed.
            SetControls(false);
            ShowDialog();
            SetControls(true);
        }

        public void Initialize(Model model)
        {
        }

        #endregion

        /// <summary>
        /// Enabled and Visible are both set to the same flag; a control placed in both lists is
        /// turned off both ways and then back on both ways.
        /// </summary>
        private void SetControls(bool on)
        {
            foreach (Control ctrl in m_toBeDisabled)
            {
                ctrl.Enabled = on;
            }
            foreach (Control ctrl in m_toBeHidden)
            {
                ctrl.Visible = on;
            }
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            // Setting DialogResult closes the modal box, and Update continues past ShowDialog.
            DialogResult = DialogResult.OK;
        }
    }
}
