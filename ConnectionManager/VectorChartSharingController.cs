/*
 * Controller that holds a VectorChartSharingManager and forwards requests to show its form to that
 * manager.
 */
namespace ConnectionManager
{
    class VectorChartSharingController : Controller
    {
        private VectorChartSharingManager m_manager;

        internal VectorChartSharingController(VectorChartSharingManager manager, ErrorManager err)
            : base(err)
        {
            m_manager = manager;
        }

        internal void ShowForm()
        {
            m_manager.ShowForm();
        }
    }
}
