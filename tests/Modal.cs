/*
 * Gives the tests two helpers: Modal keeps an action that shows dialogs from blocking, and Reach
 * invokes fields, methods and event handlers by name, private ones included, with the target's
 * runtime type deciding where each member is looked up.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

namespace Tests
{
    /// <summary>
    /// Runs an action that may open modal windows (message boxes, dialogs) and handles each one
    /// with the given callback from a WinForms timer, so the action returns. Message texts are
    /// recorded in Messages.
    /// </summary>
    public sealed class Modal
    {
        public readonly List<string> Messages = new List<string>();

        public static Modal Run(Action action, Action<Form> onForm = null)
        {
            var modal = new Modal();
            var seen = new HashSet<Form>();
            // A WinForms timer ticks on the UI thread, and a modal dialog's nested message loop
            // keeps dispatching its ticks while the action waits inside it.
            var timer = new Timer { Interval = 50 };
            timer.Tick += (s, e) =>
            {
                // ToList snapshots OpenForms because closing a form changes the collection during
                // the loop.
                foreach (Form form in Application.OpenForms.Cast<Form>().ToList())
                {
                    // seen makes each form handled once, so a form given to onForm and left open
                    // is not passed again; the callback or the form's own buttons must close it,
                    // or the action never returns.
                    if (!form.Visible || !form.Modal || !seen.Add(form))
                        continue;
                    if (form.GetType().FullName.Contains("MessageBox"))
                    {
                        modal.Messages.Add(MessageText(form));
                        form.Close();
                    }
                    else if (onForm != null)
                        onForm(form);
                    else
                        form.Close();
                }
            };
            timer.Start();
            try { action(); }
            finally { timer.Stop(); timer.Dispose(); }
            return modal;
        }

        static string MessageText(Form box)
        {
            FieldInfo field = box.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
            // Without a msgbox_text field, the window caption is recorded instead.
            return field == null ? box.Text : (string)field.GetValue(box);
        }
    }

    /// <summary>Reaches a form's private controls and event handlers by name.</summary>
    public static class Reach
    {
        const BindingFlags Any = BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static;

        public static T Field<T>(object target, string name)
        {
            return (T)target.GetType().GetField(name, Any).GetValue(target);
        }

        public static object Call(object target, string name, params object[] args)
        {
            // The overload is picked from the arguments' runtime types, so a null argument throws
            // before any lookup.
            return target.GetType().GetMethod(name, Any, null, args.Select(a => a.GetType()).ToArray(), null).Invoke(target, args);
        }

        public static void Click(object target, string handler)
        {
            // Handlers run with a null sender and empty event args.
            target.GetType().GetMethod(handler, Any).Invoke(target, new object[] { null, EventArgs.Empty });
        }
    }
}
