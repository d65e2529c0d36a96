using System;
using System.Collections.Generic;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using ConnectionManager;

namespace Tests
{
    /// <summary>
    /// ConnectionManager's main window as the program starts it, driven as a user drives it: clicks on its
    /// buttons, its modal message boxes answered with OK (their texts are kept in Messages).
    /// </summary>
    class RunningProgram : IDisposable
    {
        internal readonly List<string> Messages = new List<string>();
        /// <summary>Called while a message box is up, before OK is pressed.</summary>
        internal Action WhileMessageShown = delegate { };
        internal readonly MainForm Form;
        private System.Windows.Forms.Timer m_boxes = new System.Windows.Forms.Timer();

        internal RunningProgram()
        {
            // Every 100 ms any open message box is answered, which also keeps a modal box from
            // blocking the test.
            m_boxes.Interval = 100;
            m_boxes.Tick += delegate { AnswerMessageBoxes(); };
            // Started before MainForm is created, because the first start already shows a modal
            // box while the window opens.
            m_boxes.Enabled = true;
            Form = new MainForm();
            Form.Show();
            Application.DoEvents();
        }

        internal WifiCtrl Wifi
        {
            get { return (WifiCtrl)Find(Form, "pageWiFi"); }
        }

        /// <summary>The open window of that type, if any.</summary>
        internal static T Window<T>() where T : Form
        {
            foreach (Form form in Application.OpenForms)
            {
                if (form is T)
                {
                    return (T)form;
                }
            }
            return null;
        }

        private void AnswerMessageBoxes()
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
                            Messages.Add(ctrl.Text);
                        }
                    }
                    WhileMessageShown();
                    // Setting DialogResult ends the box's modal loop, as pressing OK does.
                    form.DialogResult = DialogResult.OK;
                }
            }
        }

        /// <summary>The control of that name below parent.</summary>
        internal static Control Find(Control parent, string name)
        {
            foreach (Control ctrl in parent.Controls)
            {
                // Depth-first: a control's children are searched before its next sibling, and the
                // first match wins.
                Control found = (ctrl.Name == name) ? ctrl : Find(ctrl, name);
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }

        /// <summary>Clicks the button of a button strip that shows that caption.</summary>
        internal static void Click(Control strip, string caption)
        {
            foreach (Control button in strip.Controls)
            {
                if (button.Text == caption)
                {
                    Click(button);
                    return;
                }
            }
            // A missing caption fails the test here, rather than a click silently doing nothing.
            throw new ArgumentException("no button " + caption);
        }

        internal static void Click(Control button)
        {
            // OnClick is protected, so it is reached by reflection, and the Click handlers run as
            // on a user click.
            typeof(Control).GetMethod("OnClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(button, new object[] { EventArgs.Empty });
            // Lets the program handle whatever the click posted before the test checks the result.
            Application.DoEvents();
        }

        /// <summary>Lets the program run until the condition holds (true), or for at most the given time (false).</summary>
        internal static bool Until(Func<bool> condition, int milliseconds = 10000)
        {
            DateTime end = DateTime.Now.AddMilliseconds(milliseconds);
            // The condition is checked first, so a condition that already holds returns at once.
            while (!condition())
            {
                if (DateTime.Now > end)
                {
                    return false;
                }
                // The program's WinForms timers and posted work run only while messages are pumped
                // here.
                Application.DoEvents();
                Thread.Sleep(20);
            }
            return true;
        }

        /// <summary>
        /// The program ends: its window closes and its models' timers stop, as when its process exits.
        /// </summary>
        public void Dispose()
        {
            // Timers stop first, so none ticks into a closed form or a later test.
            End(typeof(MainForm).GetField("m_core", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Form));
            // The rotor knob filter is application-wide and would otherwise go on receiving the
            // next test's messages.
            Application.RemoveMessageFilter((IMessageFilter)typeof(MainForm).GetField("m_rotorKnob", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Form));
            Form.Close();
            Form.Dispose();
            m_boxes.Dispose();
        }

        /// <summary>Stops the timers of the models of a program's Core.</summary>
        internal static void End(object core)
        {
            // Only the timers held directly by each model, one level below Core, are stopped.
            foreach (FieldInfo model in core.GetType().GetFields(BindingFlags.NonPublic | BindingFlags.Instance))
            {
                object value = model.GetValue(core);
                foreach (FieldInfo field in value.GetType().GetFields(BindingFlags.NonPublic | BindingFlags.Instance))
                {
                    System.Windows.Forms.Timer timer = field.GetValue(value) as System.Windows.Forms.Timer;
                    if (timer != null)
                    {
                        timer.Enabled = false;
                    }
                }
            }
        }
    }
}
