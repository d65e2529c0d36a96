/*
 * Extends the shared message box with a restart button that appears only for the two warnings that
 * need a restart. The constructor captures the centered OK position and a two-button layout.
 * Update switches between them from the ErrorManager code before handing over to the base update,
 * and the restart button closes the dialog with OK and reboots the device.
 */
using System.Windows.Forms;
using System;
using System.Drawing;
using ExtNETCF;
using ConnectionManager;

namespace ConnectionManager
{
    class MessageBoxReboot : MessageBox
    {
        private int m_OkRebootLeft;
        private int m_OkCenteredLeft;
        private BitmapButton m_reboot = new BitmapButton();
        internal MessageBoxReboot()
            : base()
        {
            // Splits the free width into three equal gaps around two buttons. With Width 300 and
            // an 80-wide OK button the gap is (300 - 160) / 3 = 46, so OK sits at 46 and restart
            // at 300 - 46 - 80 = 174.
            m_OkRebootLeft = (Width - btnOK.Width * 2) / 3;
            m_OkCenteredLeft = btnOK.Left;

            m_reboot.Anchor = new AnchorStyles();
            m_reboot.BackColor = System.Drawing.Color.Black;
            m_reboot.Font = new System.Drawing.Font("Arial", 16F, System.Drawing.FontStyle.Bold);
            m_reboot.ForeColor = System.Drawing.Color.White;
            m_reboot.ImageNormal = SkinManager.GetImage(SkinManager.Type.Button);
            m_reboot.ImagePressed = SkinManager.GetImage(SkinManager.Type.ButtonPressed);
            m_reboot.Name = "reboot";
            m_reboot.TabIndex = 4;
            m_reboot.Text = StringManager.Translate("RESTART");
            m_reboot.Trasparent = System.Drawing.Color.Red;
            m_reboot.Visible = false;
            m_reboot.Click += new System.EventHandler(reboot_Click);

            m_reboot.Size = new Size(btnOK.Width, btnOK.Height);
            m_reboot.Location = new Point(Width - m_OkRebootLeft - btnOK.Width, btnOK.Top);
            Controls.Add(m_reboot);
            m_reboot.BringToFront();
        }
        public override void Update(Model model)
        {
            // The model must be an ErrorManager; any other Model throws InvalidCastException here.
            ErrorManager err = (ErrorManager)model;
            if (err.Error == ConnManError.cmw_RestartOnHostNameChanged || err.Error == ConnManError.cmw_RestartOnFirstConfiguration)
            {
                btnOK.Left = m_OkRebootLeft;
                m_reboot.Visible = true;
            }
            else
            {
                btnOK.Left = m_OkCenteredLeft;
                m_reboot.Visible = false;
            }
            base.Update(model);
        }

        private void reboot_Click(object sender, EventArgs e)
        {
            //restart the pc, so put in all, the config reload if windows boot up
            DialogResult = DialogResult.OK;
            DeviceManager.PowerReboot();
        }
    }

}
