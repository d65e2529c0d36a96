/*
 * Holds the application's skin images and a list of registered controls that take a shared font
 * and colours. Load reads one PNG per Type value from a directory into a static map, and GetImage
 * returns null for any image that did not load.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
namespace ConnectionManager
{
    static class SkinManager
    {
        /// <summary>
        /// The order must match m_imageFiles: Load uses each value's integer as the index into that
        /// array. PictLast marks the end and has no image.
        /// </summary>
        internal enum Type { PanelBackground = 0, VericalSeparator, SoftKey, SoftKeyPressed, Button, ButtonPressed, GridRow, GridRowSelected, TabButton, TabButtonSelected, IconWarning, IconError, SecureLock, SecureUnlock, GaugeIndicator, GaugeBack, Close, Info, InfoPressed, PictLast };
        static string[] m_imageFiles = { "PG DATABOX BACKGROUND_BLACK.png", "SK VERTICAL SEPARATOR.png", "SK BACKGROUND NORMAL.png", "SK BACKGROUND SELECTED.png", "BUTTON.png", "BUTTON SELECTED.png", "GrdRowBack.png", "GrdRowBackSelected.png", "DESELECTED TAB.png", "SELECTED TAB.png", "WARNING_ICON.png", "WARNING_ICON.png", "securelock.png", "secureunlock.png", "GaugeIndicator.png", "GaugeBack.png", "CLOSE_ICON.png", "Info.png", "InfoPressed.png" };
        static Dictionary<SkinManager.Type, Image> m_imageMap = new Dictionary<SkinManager.Type, Image>();
        static List<Control> m_controls = new List<Control>();
        internal static void Load(string dir)
        {
            // Goes through the 19 values before PictLast. A file that fails to open or decode is
            // skipped, and so is a second Load of a Type already in the map, because
            // Dictionary.Add throws for a duplicate key.
            for (SkinManager.Type i = SkinManager.Type.PanelBackground; i < SkinManager.Type.PictLast; i++)
            {
                System.IO.Stream stream = null;
                try
                {
                    string file = dir + "\\" + m_imageFiles[(int)i];
                    stream = System.IO.File.OpenRead(file);
                    Image image = new Bitmap(stream);
                    m_imageMap.Add(i, image);
                }
                catch (System.Exception)
                {
                    if (stream != null) stream.Close();
                }
            }
        }
        internal static Image GetImage(SkinManager.Type t)
        {
            Image image = null;
            m_imageMap.TryGetValue(t, out image);
            return image;
        }
        internal static void AddManagedControl(Control ctrl)
        {
            m_controls.Add(ctrl);
        }
        /// <summary>
        /// These setters change only controls registered so far. A control added later keeps its
        /// own font and colours until the next call.
        /// </summary>
        internal static void SetFont(Font f)
        {
            foreach (Control ctrl in m_controls)
            {
                ctrl.Font = f;
            }
        }
        internal static void SetForeColor(Color c)
        {
            foreach (Control ctrl in m_controls)
            {
                ctrl.ForeColor = c;
            }
        }
        internal static void SetBackColor(Color c)
        {
            foreach (Control ctrl in m_controls)
            {
                ctrl.BackColor = c;
            }
        }
    }
}
