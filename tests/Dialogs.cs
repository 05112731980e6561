using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Answers the modal dialogs that an action opens, one step for each dialog in the order they
    /// appear, as a user at the screen would.
    /// </summary>
    public static class Dialogs
    {
        public static void Answer(Action show, params Action<Form>[] steps)
        {
            Queue<Action<Form>> queue = new Queue<Action<Form>>(steps);
            HashSet<Form> handled = new HashSet<Form>();
            Exception failure = null;
            Timer timer = new Timer { Interval = 50 };
            DateTime limit = DateTime.Now.AddSeconds(60);
            timer.Tick += (s, e) =>
            {
                if (DateTime.Now > limit)
                {
                    failure = failure ?? new TimeoutException("no dialog to answer");
                    foreach (Form form in Application.OpenForms.Cast<Form>().Where(f => f.Modal).ToList())
                        form.Close();
                    return;
                }
                Form top = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Visible && !handled.Contains(f));
                if (queue.Count == 0 || top == null || !top.Modal && !IsMessageBox(top))
                {
                    return;
                }
                // A dialog is answered again only after a dialog above it was answered and closed.
                handled.Clear();
                handled.Add(top);
                timer.Stop();
                try
                {
                    queue.Dequeue()(top);
                }
                catch (Exception ex)
                {
                    failure = failure ?? ex;
                    top.Close();
                }
                timer.Start();
            };
            timer.Start();
            try
            {
                show();
            }
            finally
            {
                timer.Stop();
                timer.Dispose();
                // Takes in the quit message that Application.Exit posts when the program gives up,
                // which would otherwise end the next dialog at once.
                Application.DoEvents();
            }
            if (failure != null)
            {
                throw new Exception("A dialog step failed", failure);
            }
            Assert.Empty(queue);
        }

        /// <summary>
        /// Keeps the window's messages flowing until the condition holds.
        /// </summary>
        public static void WaitFor(Func<bool> condition, int seconds = 120)
        {
            DateTime limit = DateTime.Now.AddSeconds(seconds);
            while (!condition())
            {
                Assert.True(DateTime.Now < limit, "timed out");
                Application.DoEvents();
                System.Threading.Thread.Sleep(20);
            }
        }

        public static bool IsMessageBox(Form form)
        {
            return form.GetType().Name == "MessageBoxForm";
        }

        /// <summary>
        /// The text of a message box.
        /// </summary>
        public static string MessageText(Form box)
        {
            FieldInfo text = box.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
            return (string)text.GetValue(box);
        }

        public static T Find<T>(Control parent, Func<T, bool> match = null) where T : Control
        {
            foreach (Control child in parent.Controls)
            {
                T found = child as T;
                if (found != null && (match == null || match(found)))
                {
                    return found;
                }
                found = Find(child, match);
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }

        public static Button Button(Control parent, string text)
        {
            Button button = Find<Button>(parent, b => b.Text == text);
            Assert.True(button != null, "no button " + text);
            return button;
        }

        /// <summary>
        /// Presses the button and returns when its work is done.
        /// </summary>
        public static void Press(Control parent, string text)
        {
            Button(parent, text).PerformClick();
        }

        /// <summary>
        /// Presses the button once the current step has returned, for a button that opens another
        /// dialog or closes this one.
        /// </summary>
        public static void PressLater(Control parent, string text)
        {
            Button button = Button(parent, text);
            parent.BeginInvoke(new Action(button.PerformClick));
        }

        public static string Texts(Control parent)
        {
            return string.Join("|", AllControls(parent).Select(c => c.Text));
        }

        private static IEnumerable<Control> AllControls(Control parent)
        {
            foreach (Control child in parent.Controls)
            {
                yield return child;
                foreach (Control grandChild in AllControls(child))
                    yield return grandChild;
            }
        }
    }
}
