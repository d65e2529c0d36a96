/*
 * A model that holds the translated text list for vector chart sharing, along with two flags that
 * its observers read and clear. Construction fills the list and sets the list-loading flag, then
 * calls Notify. ShowForm sets the form flag and calls Notify only when the flag was clear. The
 * SetFormToShowUp and SetListToLoading setters change the flags without calling Notify, so a view
 * that has handled a request clears the flag, and the next ShowForm notifies again.
 */
using System.Collections.Generic;
using Microsoft.Win32;

namespace ConnectionManager
{
    class VectorChartSharingManager : Model
    {
        #region Attributes

        private List<string> m_list;
        private bool m_formToShowing;
        private bool m_listToLoading;
        private ErrorManager m_errorManager;

        #endregion

        #region Constructors

        internal VectorChartSharingManager(ErrorManager err)
        {
            m_formToShowing = false;
            m_listToLoading = false;
            m_list = new List<string>();
            m_errorManager = err;
            initialize();
        }

        ~VectorChartSharingManager()
        {
            ClearList();
        }

        #endregion

        #region Methods

        /// <summary>
        /// Adds 49 entries: a VCS_LINE entry before, between and after five groups, with 7 EN, 8
        /// FR, 8 DE, 10 IT and 10 ES keys. Each key is passed through StringManager.Translate.
        /// After this, m_listToLoading stays true until a caller resets it.
        /// </summary>
        private void initialize()
        {
            m_list.Clear();
            m_list.Add(StringManager.Translate("VCS_LINE"));
            m_list.Add(StringManager.Translate("VCS_EN_1"));
            m_list.Add(StringManager.Translate("VCS_EN_2"));
            m_list.Add(StringManager.Translate("VCS_EN_3"));
            m_list.Add(StringManager.Translate("VCS_EN_4"));
            m_list.Add(StringManager.Translate("VCS_EN_5"));
            m_list.Add(StringManager.Translate("VCS_EN_6"));
            m_list.Add(StringManager.Translate("VCS_EN_7"));
            m_list.Add(StringManager.Translate("VCS_LINE"));
            m_list.Add(StringManager.Translate("VCS_FR_1"));
            m_list.Add(StringManager.Translate("VCS_FR_2"));
            m_list.Add(StringManager.Translate("VCS_FR_3"));
            m_list.Add(StringManager.Translate("VCS_FR_4"));
            m_list.Add(StringManager.Translate("VCS_FR_5"));
            m_list.Add(StringManager.Translate("VCS_FR_6"));
            m_list.Add(StringManager.Translate("VCS_FR_7"));
            m_list.Add(StringManager.Translate("VCS_FR_8"));
            m_list.Add(StringManager.Translate("VCS_LINE"));
            m_list.Add(StringManager.Translate("VCS_DE_1"));
            m_list.Add(StringManager.Translate("VCS_DE_2"));
            m_list.Add(StringManager.Translate("VCS_DE_3"));
            m_list.Add(StringManager.Translate("VCS_DE_4"));
            m_list.Add(StringManager.Translate("VCS_DE_5"));
            m_list.Add(StringManager.Translate("VCS_DE_6"));
            m_list.Add(StringManager.Translate("VCS_DE_7"));
            m_list.Add(StringManager.Translate("VCS_DE_8"));
            m_list.Add(StringManager.Translate("VCS_LINE"));
            m_list.Add(StringManager.Translate("VCS_IT_1"));
            m_list.Add(StringManager.Translate("VCS_IT_2"));
            m_list.Add(StringManager.Translate("VCS_IT_3"));
            m_list.Add(StringManager.Translate("VCS_IT_4"));
            m_list.Add(StringManager.Translate("VCS_IT_5"));
            m_list.Add(StringManager.Translate("VCS_IT_6"));
            m_list.Add(StringManager.Translate("VCS_IT_7"));
            m_list.Add(StringManager.Translate("VCS_IT_8"));
            m_list.Add(StringManager.Translate("VCS_IT_9"));
            m_list.Add(StringManager.Translate("VCS_IT_10"));
            m_list.Add(StringManager.Translate("VCS_LINE"));
            m_list.Add(StringManager.Translate("VCS_ES_1"));
            m_list.Add(StringManager.Translate("VCS_ES_2"));
            m_list.Add(StringManager.Translate("VCS_ES_3"));
            m_list.Add(StringManager.Translate("VCS_ES_4"));
            m_list.Add(StringManager.Translate("VCS_ES_5"));
            m_list.Add(StringManager.Translate("VCS_ES_6"));
            m_list.Add(StringManager.Translate("VCS_ES_7"));
            m_list.Add(StringManager.Translate("VCS_ES_8"));
            m_list.Add(StringManager.Translate("VCS_ES_9"));
            m_list.Add(StringManager.Translate("VCS_ES_10"));
            m_list.Add(StringManager.Translate("VCS_LINE"));
            m_listToLoading = true;
            Notify();
        }

        /// <summary>
        /// Repeated calls while the flag is already set do nothing, so each raised request produces
        /// one Notify.
        /// </summary>
        internal void ShowForm()
        {
            if (!m_formToShowing)
            {
                m_formToShowing = true;
                Notify();
            }
        }

        internal bool GetFormToShowUp()
        {
            return m_formToShowing;
        }

        internal void SetFormToShowUp(bool enable)
        {
            m_formToShowing = enable;
        }

        internal bool GetListToLoading()
        {
            return m_listToLoading;
        }

        internal void SetListToLoading(bool enableListToLoading)
        {
            m_listToLoading = enableListToLoading;
        }


        /// <summary>
        /// Returns the stored list itself, so a caller's changes to it, or a later ClearList,
        /// affect every holder of that list.
        /// </summary>
        internal List<string> GetList()
        {
            return m_list;
        }

        internal void ClearList()
        {
            m_list.Clear();
        }

        #endregion
    }
}
