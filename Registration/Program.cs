/*
 * Running the program registers the native input-method DLL; SelectKeyboard separately switches
 * the shared input panel to the input method with an exact name match.
 */
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Microsoft.WindowsCE.Forms;

namespace Registration
{
    class Program
    {
        [DllImport("Applications\\SIP\\jeppsip.dll")]
        static extern int DllRegisterServer();
        [DllImport("Applications\\SIP\\jeppsip.dll")]
        static extern int DllSetAsDefault();
        [DllImport("Applications\\SIP\\jeppsip.dll")]
        static extern int DllUndoDefault();

        /// <summary>
        /// One panel instance, created on first use of the class, serves every SelectKeyboard call.
        /// </summary>
        static InputPanel inpanel = new InputPanel();

        static void Main(string[] args)
        {
            DllRegisterServer();
        }
        public static void SelectKeyboard(string KeyBName)
        {
            InputMethod UseKeyB = null;
            foreach (InputMethod x in inpanel.InputMethods)
            {
                // Ordinal, case-sensitive comparison; the first match wins.
                if (x.Name == KeyBName)
                {
                    UseKeyB = x;
                    break;
                }
            }
            // With no match, the current input method is left unchanged and the caller gets
            // KeyNotFoundException.
            if (UseKeyB == null)
                throw new KeyNotFoundException();
            inpanel.CurrentInputMethod = UseKeyB;
        }
    }
}
