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
            timer.Tick += (s, e) =>
            {
                Form top = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Visible && !handled.Contains(f));
                if (queue.Count == 0 || top == null || !top.Modal && !IsMessageBox(top))
                {
                    return;
                }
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
            }
            if (failure != null)
            {
                throw new Exception("A dialog step failed", failure);
            }
            Assert.Empty(queue);
        }

        /// <summary>
        /// Runs the action until the condition holds, keeping the window's messages flowing, and
        /// answers any message box that shows meanwhile with the given step.
        /// </summary>
        public static void WaitFor(Func<bool> condition, Action<Form> onMessageBox = null, int seconds = 60)
        {
            DateTime limit = DateTime.Now.AddSeconds(seconds);
            while (!condition())
            {
                Assert.True(DateTime.Now < limit, "timed out");
                Application.DoEvents();
                Form box = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Visible && IsMessageBox(f));
                if (box != null)
                {
                    (onMessageBox ?? (f => f.Close()))(box);
                }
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

        public static void Click(Control parent, string text)
        {
            Button button = Find<Button>(parent, b => b.Text == text);
            Assert.True(button != null, "no button " + text);
            button.PerformClick();
        }
    }
}
