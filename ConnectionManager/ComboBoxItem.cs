/*
 * Pairs a display string with an integer value, reachable both as public fields and through the
 * Name and Value properties.
 */
using ExtNETCF;
using System.Windows.Forms;

namespace ConnectionManager {
    internal class ComboBoxItem {

        public string m_txt;
        public int m_val;

        public ComboBoxItem(string name, int value) {
            m_txt = name;
            m_val = value;
        }

        public string Name { get { return m_txt; } set { m_txt = value; } }
        public int Value { get { return m_val; } set { m_val = value; } }
    }

}
