/*
 * Edits chart-sharing and Ethernet settings, showing values from a ServicesManager and an
 * AdaptersManager and sending edits to three controllers on Apply. Initialize must receive both
 * models, the three SetController overloads must be called, and Keyboard must be set before
 * Update, Apply, Cancel or any text-box focus, because those members are used directly. The radio
 * buttons pick Master or Slave, which selects the stored configuration shown. The Custom check box
 * enables the address boxes, and unchecking it reloads the stored values for the selected type.
 */
using System;
using System.Windows.Forms;

namespace ConnectionManager
{
  public partial class ServicesCtrl : UserControl, IView
  {
    /// <summary>
    /// Shown when an address box gains focus and hidden when it loses focus.
    /// </summary>
    private ExtNETCF.SoftwareInputPanel m_keyboard;
    private ServicesController m_servicesController;
    private SMBController m_smbController;
    private AdaptersController m_adapterController;
    private AdaptersManager m_adaptersManager;
    private ServicesManager m_servManager;

    public ServicesCtrl()
    {
      InitializeComponent();

      // Only Apply and Cancel get handlers; the four empty-caption buttons added after them are
      // disabled.
      buttonStrip.Add(StringManager.Translate(Configuration.Default.ButtonCaptions.Apply), new EventHandler(btnWiredServicesOK_Click));
      buttonStrip.Add(StringManager.Translate(Configuration.Default.ButtonCaptions.Cancel), new EventHandler(btnWiredServicesCancel_Click));
      buttonStrip.Add(StringManager.Translate(""), null).Enabled = false;
      buttonStrip.Add(StringManager.Translate(""), null).Enabled = false;
      buttonStrip.Add(StringManager.Translate(""), null).Enabled = false;
      buttonStrip.Add(StringManager.Translate(""), null).Enabled = false;

      // Custom starts unchecked, so the address boxes begin disabled.
      UpdateControlStatus();
    }

    internal void SetController(AdaptersController adapterController)
    {
      m_adapterController = adapterController;
    }

    internal void SetController(ServicesController sc)
    {
      m_servicesController = sc;
    }

    internal void SetController(SMBController smbController)
    {
      m_smbController = smbController;
    }

    internal Configuration.ChartSharingConfig GetChartSharingConfig()
    {
      // Starts from a clone of the stored config for the selected Master/Slave type, then
      // overrides only the server IP with the Remote IP box.
      Configuration.ChartSharingConfig chartSharingConfig = ConfigurationManager.Configuration(GetConfigType()).m_chartSharing.Clone();             
      chartSharingConfig.m_serverIP = textRemote.Text;
      return chartSharingConfig;
    }

    private Configuration.NetworkConfig GetEthernetConfig()
    {
      return new Configuration.NetworkConfig()
      {
        m_ip = textLocal.Text,
        m_mask = textMask.Text,
        m_gateway = textGw.Text,
        m_DNS = textDNS.Text,
      };
    }

    internal string GetRadarIp()
    {
      return textBoxRadarIP.Text;
    }
    
    private ConfType GetConfigType()
    {
      // Slave unless the Master radio button is checked.
      ConfType confType = ConfType.Slave;
      if (radioBtnMaster.Checked)
      {
        confType = ConfType.Master;
      }
      return confType;
    }

    #region properties

    public ExtNETCF.SoftwareInputPanel Keyboard
    {
      get { return m_keyboard; }
      set { m_keyboard = value; }
    }

    #endregion

    #region Display
    /// <summary>
    /// Refills the boxes from both stored configs for the type and recomputes Custom; used when the
    /// radio selection changes or Custom is unchecked.
    /// </summary>
    private void ShowConfiguration(ConfType confType)
    {
      ShowConfiguration(ConfigurationManager.Configuration(confType).m_chartSharing);
      ShowConfiguration(ConfigurationManager.Configuration(confType).m_net);
      UpdateCustomCheck(ConfigurationManager.Configuration(confType).m_net, ConfigurationManager.Configuration(confType).m_chartSharing);
    }

    private void ConfigureEthernet(Configuration.NetworkConfig p)
    {
      m_adapterController.ConfigureNetwork(p);
    }

    private void ConfigureChartSharing(Configuration.ChartSharingConfig chartSharingConfig)
    {
      m_servicesController.ConfigureChartSharing(chartSharingConfig);
    }

    private void ShowConfiguration(Configuration.ChartSharingConfig chartSharingConfig)
    {
      // Changing the check raises radioBtn_CheckedChanged, which reloads the stored values for the
      // new type; the server IP is written afterwards, so this config's value wins.
      if (ConfigurationManager.ConfigurationFamily(chartSharingConfig) == ConfFamily.Master)
      {
        radioBtnMaster.Checked = true;
      }
      else
      {
        radioBtnSlave.Checked = true;
      }
      textRemote.Text = chartSharingConfig.m_serverIP;
    }

    private void ShowConfiguration(Configuration.NetworkConfig networkConfig)
    {
      textLocal.Text = networkConfig.m_ip;
      textMask.Text = networkConfig.m_mask;
      textGw.Text = networkConfig.m_gateway;
      textDNS.Text = networkConfig.m_DNS;
    }
    
    private void UpdateCustomCheck(Configuration.NetworkConfig networkConfig, Configuration.ChartSharingConfig chartSharingConfig)
    {
      // Custom ends up checked if either the chart-sharing or the network config has the Custom
      // type.
      ckbxCustom.Checked = ConfigurationManager.ConfigurationType(chartSharingConfig) == ConfType.Custom;
      ckbxCustom.Checked = ckbxCustom.Checked || ConfigurationManager.ConfigurationType (networkConfig) == ConfType.Custom;
    }

    private void UpdateControlStatus()
    {
      if (ckbxCustom.Checked)
      {
        textLocal.Enabled = true;
        textRemote.Enabled = true;
        textMask.Enabled = true;
        textGw.Enabled = true;
        textDNS.Enabled = true;
      }
      else
      {
        textLocal.Enabled = false;
        textRemote.Enabled = false;
        textMask.Enabled = false;
        textGw.Enabled = false;
        textDNS.Enabled = false;
      }
    }

    #endregion

    /// <summary>
    /// Chart sharing is shown first because its radio change can reload stored network values,
    /// which the selected adapter's info then overwrites; the Custom state and enabling come last
    /// so they match the final values.
    /// </summary>
    public void Update(Model model)
    {
      ShowConfiguration(m_servManager.GetChartSharingConfig());
      ShowConfiguration(m_adaptersManager.GetSelectedAdapterInfo());
      textBoxRadarIP.Text = m_servManager.GetRadarIP();
      UpdateCustomCheck(m_adaptersManager.GetSelectedAdapterInfo(), m_servManager.GetChartSharingConfig());
      UpdateControlStatus();
    }

    /// <summary>
    /// Called once per model; a Model of any other type is ignored.
    /// </summary>
    public void Initialize(Model model)
    {
      if (model is ServicesManager)
      {
        m_servManager = model as ServicesManager;
      }
      else
      {
        if (model is AdaptersManager)
        {
          m_adaptersManager = model as AdaptersManager;
        }
      }
    }

    /// <summary>
    /// Wired to Click rather than a checked-state event, so setting Checked from UpdateCustomCheck
    /// does not run this handler.
    /// </summary>
    private void ckBxCustom_CheckStateChanged(object sender, EventArgs e)
    {
      // Unchecking discards edits by reloading stored values; checking keeps the current text and
      // only enables the boxes.
      if (!ckbxCustom.Checked)
      {
        // re-show default
        ShowConfiguration(GetConfigType());
      }
      UpdateControlStatus();
    }

    private void text_GotFocus(object sender, EventArgs e)
    {
      m_keyboard.Visible = true;
    }

    private void text_LostFocus(object sender, EventArgs e)
    {
      m_keyboard.Visible = false;
    }

    private void btnWiredServicesOK_Click(object sender, EventArgs e)
    {
      Configuration.ChartSharingConfig chartSharingConfig = GetChartSharingConfig ();
      Configuration.NetworkConfig networkConfig = GetEthernetConfig();
      // Nothing is applied unless both configs validate; then chart sharing, network, and the
      // share for the selected type are configured in that order.
      if (m_adapterController.Validate(networkConfig) && m_servicesController.Validate(chartSharingConfig))
      {
        m_servicesController.ConfigureChartSharing(chartSharingConfig);
        m_adapterController.ConfigureNetwork(networkConfig);
        m_smbController.ConfigureChartShare(GetConfigType());
      }
    }

    private void btnWiredServicesCancel_Click(object sender, EventArgs e)
    {
      m_servicesController.ReadConfiguration();
      // Rereads the service configuration and selects the "FEC1" adapter; the boxes are not
      // refilled here.
      m_adapterController.SelectNIC("FEC1");
    }

    private void radioBtn_CheckedChanged(object sender, EventArgs e)
    {
      ShowConfiguration(GetConfigType());
      UpdateControlStatus();
    }

    private void textLocal_KeyPress(object sender, KeyPressEventArgs e)
    {
      // Enter is swallowed and focus moves to the parent, which fires LostFocus and hides the
      // keyboard.
      if (e.KeyChar == '\r')
      {
        e.Handled = true;
        Parent.Focus();
      }
    }
  }
}
