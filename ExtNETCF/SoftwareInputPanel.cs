using System.Collections.Generic;

namespace ExtNETCF
{
    public enum InputMethod
    {
        SIP
    }

    /// <summary>
    /// The device's soft input panel: which input method it shows, and whether it is shown.
    /// </summary>
    public class SoftwareInputPanel
    {
        // Names of the input methods of InputMethod, in its order
        private static readonly string[] m_methodNames = { "Keyboard" };

        private Microsoft.WindowsCE.Forms.InputPanel m_inputPanel = new Microsoft.WindowsCE.Forms.InputPanel();
        private InputMethod m_method;

        /// <exception cref="KeyNotFoundException">No input method has that name</exception>
        public void SelectKeyboard(string name)
        {
            Microsoft.WindowsCE.Forms.InputMethod selected = null;
            foreach (Microsoft.WindowsCE.Forms.InputMethod method in m_inputPanel.InputMethods)
            {
                // Names must match exactly, case included; the first match wins.
                if (method.Name == name)
                {
                    selected = method;
                    break;
                }
            }
            if (selected == null)
            {
                throw new KeyNotFoundException();
            }
            m_inputPanel.CurrentInputMethod = selected;
        }

        public InputMethod Method
        {
            get { return m_method; }
            set
            {
                // The input method is selected first, so m_method keeps its old value when no
                // input method has the name and SelectKeyboard throws. A value outside the enum
                // fails on the array index.
                SelectKeyboard(m_methodNames[(int)value]);
                m_method = value;
            }
        }

        public bool Visible
        {
            // Whether the panel is shown is the InputPanel's Enabled flag.
            get { return m_inputPanel.Enabled; }
            set { m_inputPanel.Enabled = value; }
        }
    }
}
