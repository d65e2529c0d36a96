/*
 * Base for controllers that holds the ErrorManager given at construction and hands it back on
 * request.
 */
using System.Windows.Forms;

namespace ConnectionManager
{
    class Controller
    {
        private ErrorManager m_errorManager;

        internal Controller(ErrorManager erm)
        {
            m_errorManager = erm;
        }

        internal ErrorManager GetErrorManager()
        {
            return m_errorManager;
        }
    }
}
