/*
 * Runs as an invisible form that observes the connection manager models. The constructor builds
 * Core and attaches to its ErrorManager, then goes on only when the registry says Wi-Fi is on and
 * the last stored network is the default ad-hoc SSID; otherwise it closes. Because Model.Attach
 * calls Initialize right after adding the view, the three later attaches enable Wi-Fi, then enable
 * and start the search, then start ReconnectStartup, in that order. Update only writes status and
 * error messages to the log.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

using ConnectionManager;

namespace ConnectionMonitor {
    public class SilentCM : Form, IView{
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.MainMenu mainMenu1;
        Core m_core;

        protected override void Dispose( bool disposing ) {
            if( disposing && ( components != null ) ) {
                components.Dispose();
            }
            base.Dispose( disposing );
        }

        private void InitializeComponent() {
            this.mainMenu1 = new System.Windows.Forms.MainMenu();
            this.SuspendLayout();
            this.AutoScaleDimensions = new System.Drawing.SizeF( 96F, 96F );
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size( 10, 10 );
            this.ControlBox = false;
            this.ForeColor = System.Drawing.SystemColors.ControlLight;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SilentCM";
            this.Text = "Connection Monitor";
            this.Activated += new System.EventHandler( this.SilentCM_Activated );
            this.ResumeLayout( false );
        }

        public SilentCM() {
            InitializeComponent();
            // Hides the form before Application.Run so it never shows.
            Hide();

            //
            // Retrieve managers from external ConnectionManager.dll
            //
            m_core = new Core();   
            //
            // Attach Dialogs to the models.
            //
            m_core.ErrorManager.Attach( this );
            // check if wifi is enabled (according to the registry)
            bool bWifiStatus = m_core.ConnectionManager.GetWifiStatusFromRegistry() == 1;
            if( bWifiStatus ) {

                // close if the last stored network is not the adhoc one
                PasswordManager pm = new PasswordManager();
                // Any other last stored network closes the form, and the return skips attaching
                // the models.
                if( pm.LastStoredAuthInfo != m_core.ConnectionManager.AdHocDefaultInfo.Ssid ) {
                    Close();
                    return;
                }

                FileLog.WriteLine( "Attaching to models ..." );

                m_core.ConnectionManager.Attach( this );
                m_core.SearchManager.Attach( this );
                m_core.ConnectionPolicy.Attach( this );
            }
            else {
                Close();
            }
        }

        #region IObserver Members

        /// <summary>
        /// Only writes to the log; no model state changes here, even for the Connected status.
        /// </summary>
        public void Update( Model model ) {

            if( model is ConnectionPolicy ) {
                ConnectionPolicy cp = ( ConnectionPolicy )model;
                FileLog.WriteLine( "Connection policy notifies status: " + cp.Status.ToString() );
                if( cp.Status == ConnectionPolicy.ConnectionStatus.Connected ) {
                    FileLog.WriteLine( "Closing CM in silent mode" );
                }
            }
            else if( model is ErrorManager ) {
                ErrorManager errMan = ( ErrorManager )model;
                FileLog.WriteLine( errMan.Message );
               
            }
        }

        #endregion

        #region IView Members

        /// <summary>
        /// Dispatches on the model's runtime type; ErrorManager matches no branch, so attaching to
        /// it does nothing beyond registering this view.
        /// </summary>
        public void Initialize( Model model ) {

            if( model is Wifi_ConnectionManager ) {
                InitializeWifiCM( model as Wifi_ConnectionManager );
            }
            else if( model is SearchManager ) {
                InitializeSearchManager( model as SearchManager );
            }
            else if( model is ConnectionPolicy ) {
                InitializeConnectionPolicy( model as ConnectionPolicy );
            }
        }

        #endregion

        private void InitializeSearchManager( SearchManager searchManager ) {
            FileLog.WriteLine( "InitializeSearchManager ..." );
            searchManager.Enable();
            searchManager.Search();
        }

        private void InitializeWifiCM( Wifi_ConnectionManager wifi_ConnectionManager ) {
            FileLog.WriteLine( "InitializeWifiCM ..." );
            wifi_ConnectionManager.Enable();
        }

        private void InitializeConnectionPolicy( ConnectionPolicy cp ) {
            FileLog.WriteLine( "InitializeConnectionPolicy ..." );
            // The ReconnectStartup object is only held in a local variable.
            ReconnectStartup reconnect = new ConnectionManager.ReconnectStartup( m_core.SearchManager, cp );
            reconnect.Start();
        }

        private void SilentCM_Activated( object sender, EventArgs e ) {
            // Hides again on every activation so the form stays invisible.
            Hide();
        }
    }
}
