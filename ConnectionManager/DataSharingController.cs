/*
 * Forwards data-sharing settings to a DataSharingManager and gets its ErrorManager from the
 * Controller base. SetDataSharingConfig applies the chart-sharing vector flag first and the P2N
 * channel configuration second.
 */
namespace ConnectionManager
{
    class DataSharingController : Controller
    {
        DataSharingManager m_manager;

        internal DataSharingController(DataSharingManager manager, ErrorManager err)
            : base(err)
        {
            m_manager = manager;
        }

        internal void SetChartSharingVectorConfig(bool enabled)
        {
            m_manager.SetChartSharingVectorConfig(enabled);
        }

        internal void SetP2NConfig(CommChannelConfig p2n)
        {
            m_manager.SetP2NConfig(p2n);
        }

        /// <summary>
        /// A null conf throws before either setting reaches the manager.
        /// </summary>
        internal void SetDataSharingConfig(Configuration.DataSharingConfig conf)
        {
            m_manager.SetChartSharingVectorConfig(conf.m_vector);
            m_manager.SetP2NConfig(conf.m_p2nConfig);            
        }

        internal void ReadConfiguration()
        {
            m_manager.ReadCurrentConfiguration();
        }
    }
}
