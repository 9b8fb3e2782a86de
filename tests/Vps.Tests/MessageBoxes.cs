using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

// The panels share the settings file, the ADSI tree, the servers and the open message boxes: one
// test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Vps.Tests
{
    /// <summary>
    /// Runs a panel's handler, closes each MessageBox and other dialog it opens (a dialog closed so
    /// is cancelled) and returns the MessageBox texts in order.
    /// </summary>
    static class MessageBoxes
    {
        public static List<string> Collect(Action action)
        {
            List<string> texts = new List<string>();
            Timer timer = new Timer();
            timer.Interval = 50;
            timer.Tick += delegate
            {
                foreach (Form box in Application.OpenForms.Cast<Form>().Where(f => f.Modal).ToList())
                {
                    if (box.GetType().Name == "MessageBoxForm")
                        texts.Add((string)box.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(box));
                    box.Close();
                }
            };
            timer.Start();
            try
            {
                action();
            }
            finally
            {
                timer.Dispose();
            }
            return texts;
        }

        /// <summary>Calls a private handler of a panel, as a click on its button would.</summary>
        public static List<string> Click(Control panel, string handler)
        {
            MethodInfo method = panel.GetType().GetMethod(handler, BindingFlags.Instance | BindingFlags.NonPublic);
            return Collect(() => method.Invoke(panel, new object[] { panel, EventArgs.Empty }));
        }

        public static T Field<T>(object owner, string name)
        {
            return (T)owner.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(owner);
        }
    }
}
