/*
 * Shows a borderless, topmost about box. The constructor skins the close button and background
 * from SkinManager, sizes the background and places the close button from the form's own size,
 * centres the form on the primary screen and fills the labels from the executing assembly's name
 * and version. A hooked WM_CLOSE is logged and marked handled, and the close button only hides the
 * form.
 */
using System;
using System.Windows.Forms;
using System.Reflection;
using ExtNETCF;

namespace ConnectionManager
{
    public partial class About : Form
    {
        const int BorderSize = 2;

        ApplicationInfo m_applInfo;

        public About()
        {            
            InitializeComponent();
            WndProcHooker.HookWndProc(this, new WndProcHooker.WndProcCallback(this.WM_Close), (uint)WindowMessages.WM_CLOSE);
            Assembly assembly = Assembly.GetExecutingAssembly();
            this.btnClose.ImageActive = SkinManager.GetImage(SkinManager.Type.Close);
            this.btnClose.ImageNormal = btnClose.ImageActive;
            this.btnClose.ImagePressed = btnClose.ImageActive;
            this.pictureBoxBack.Image = SkinManager.GetImage(SkinManager.Type.PanelBackground);
            pictureBoxBack.SizeMode = PictureBoxSizeMode.StretchImage;
            pictureBoxBack.Top = BorderSize;
            pictureBoxBack.Left = BorderSize;
            // Insets the background by BorderSize on every side, so a form 100 wide gives a
            // stretched picture 96 wide starting at x = 2.
            pictureBoxBack.Height = this.Height - 2*BorderSize;
            pictureBoxBack.Width = this.Width - 2*BorderSize;
            btnClose.Top = 2 * BorderSize;
            // Keeps the close button 2 * BorderSize (4 px) from the top and right edges, replacing
            // the designer position.
            btnClose.Left = this.Width - btnClose.Width - 2 * BorderSize;
            this.Top = (System.Windows.Forms.Screen.PrimaryScreen.Bounds.Height - this.Height) / 2;
            this.Left = (System.Windows.Forms.Screen.PrimaryScreen.Bounds.Width - this.Width) / 2;

            m_applInfo = new ApplicationInfo(assembly.FullName);
            lblApplName.Text = m_applInfo.Name;
            lblVersion.Text = StringManager.Translate("Version ") + m_applInfo.Version;
            this.TopMost = true;
        }

        int WM_Close(IntPtr hwnd, uint msg, uint wParam, int lParam, ref bool handled)
        {
            FileLog.WriteLine("Closing AboutBox...");
            handled = true;
            return 0;
        }


        private void btnClose_Click(object sender, EventArgs e)
        {
            this.Hide();
        }


    }
}
