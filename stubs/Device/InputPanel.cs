// Stand-in for Microsoft.WindowsCE.Forms.InputPanel, the soft input panel of the Windows CE device.
// The input panels installed on the device are the lines of \StandIn\inputpanels (stubs/device);
// showing, hiding and choosing a panel are written to the device's log (stderr).
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;

namespace Microsoft.WindowsCE.Forms
{
    public class InputPanel : Component
    {
        internal const string InstalledPanels = @"\StandIn\inputpanels";

        private bool m_enabled;
        private InputMethod m_current;

        public InputPanel()
        {
        }

        public InputPanel(IContainer container)
        {
            container.Add(this);
        }

        public bool Enabled
        {
            get { return m_enabled; }
            set
            {
                m_enabled = value;
                Console.Error.WriteLine("[InputPanel] " + (value ? "shown" : "hidden"));
            }
        }

        public List<InputMethod> InputMethods
        {
            get
            {
                List<InputMethod> methods = new List<InputMethod>();
                foreach (string line in File.ReadAllLines(InstalledPanels))
                {
                    if (line.Trim() != "")
                    {
                        methods.Add(new InputMethod(line.Trim()));
                    }
                }
                return methods;
            }
        }

        public InputMethod CurrentInputMethod
        {
            get { return m_current; }
            set
            {
                m_current = value;
                Console.Error.WriteLine("[InputPanel] current input method: " + value.Name);
            }
        }
    }

    public class InputMethod
    {
        private string m_name;

        internal InputMethod(string name)
        {
            m_name = name;
        }

        public string Name
        {
            get { return m_name; }
        }
    }
}
