using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Tests
{
    /// <summary>
    /// Answers the program's modal message boxes as a user would, pressing OK, and records their texts.
    /// </summary>
    class ModalBoxes : IDisposable
    {
        internal readonly List<string> Texts = new List<string>();
        private Timer m_timer = new Timer();

        internal ModalBoxes()
        {
            m_timer.Interval = 100;
            m_timer.Tick += delegate
            {
                Form[] forms = new Form[Application.OpenForms.Count];
                ((System.Collections.ICollection)Application.OpenForms).CopyTo(forms, 0);
                foreach (Form form in forms)
                {
                    if (form is ConnectionManager.MessageBox && form.Visible)
                    {
                        foreach (Control ctrl in form.Controls)
                        {
                            if (ctrl is Label)
                            {
                                Texts.Add(ctrl.Text);
                            }
                        }
                        form.DialogResult = DialogResult.OK;
                    }
                }
            };
            m_timer.Enabled = true;
        }

        public void Dispose()
        {
            m_timer.Dispose();
        }

        internal static T Find<T>(Control parent) where T : Control
        {
            foreach (Control ctrl in parent.Controls)
            {
                T found = (ctrl as T) ?? Find<T>(ctrl);
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }
    }
}
