// Drives the add-in's dialogs through their real controls: when a form of a type opens, an action
// runs on the form's own thread (set its inputs, press its button).
using System;
using System.Linq;
using System.Threading;
using System.Windows.Forms;

namespace BID.Tests
{
    public static class DialogDriver
    {
        /// <summary>Watches for the next visible form of type T (for 30 seconds) and runs the action on it once.</summary>
        public static void When<T>(Action<T> action) where T : Form
        {
            When(f => f is T, f => action((T)f));
        }

        /// <summary>Closes the next message box, keeping its text in the box given.</summary>
        public static void CloseMessageBox(System.Collections.Generic.List<string> texts)
        {
            When(f => f.GetType().Name.Contains("MessageBox"), f =>
            {
                texts.Add(string.Join(" ", f.Controls.Cast<Control>().Select(c => c.Text)) + " " + f.Text);
                f.Close();
            });
        }

        public static void When(Func<Form, bool> match, Action<Form> action)
        {
            Thread watcher = new Thread(() =>
            {
                DateTime end = DateTime.Now.AddSeconds(30);
                while (DateTime.Now < end)
                {
                    Form form = null;
                    try { form = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Visible && match(f)); } catch (InvalidOperationException) { }
                    if (form != null)
                    {
                        Thread.Sleep(200);
                        form.BeginInvoke((Action)(() =>
                        {
                            // A failing step closes the dialog, so the test ends and reports it.
                            try { action(form); }
                            catch (Exception ex) { Console.Error.WriteLine("DialogDriver: " + ex); form.Close(); }
                        }));
                        return;
                    }
                    Thread.Sleep(50);
                }
            });
            watcher.IsBackground = true;
            watcher.Start();
        }

        /// <summary>The control of that name on the form, however deep.</summary>
        public static C Find<C>(Control form, string name) where C : Control
        {
            return (C)form.Controls.Find(name, true).First();
        }

        /// <summary>Right-clicks the control at the point with the X mouse (xdotool), as the user does to open its menu, then runs the next step on its thread.</summary>
        public static void RightClick(Control control, System.Drawing.Point point, Action then)
        {
            System.Drawing.Point screen = control.PointToScreen(point);
            new Thread(() =>
            {
                // Clicks again until the menu is open (the window may still be settling).
                for (int attempt = 0; attempt < 5; attempt++)
                {
                    System.Diagnostics.Process.Start("xdotool", "mousemove " + screen.X + " " + screen.Y + " click 3").WaitForExit();
                    for (int i = 0; i < 20; i++)
                    {
                        Thread.Sleep(100);
                        if ((bool)control.Invoke((Func<bool>)(() => control.ContextMenuStrip != null && control.ContextMenuStrip.Visible)))
                        {
                            control.BeginInvoke(then);
                            return;
                        }
                    }
                }
                control.BeginInvoke(then);
            }) { IsBackground = true }.Start();
        }

        /// <summary>Runs xdotool with the arguments (the X mouse and keyboard, as the user uses them) and waits a moment.</summary>
        public static void Xdotool(string arguments)
        {
            System.Diagnostics.Process.Start("xdotool", arguments).WaitForExit();
            Thread.Sleep(300);
        }

        public static void Click(Control form, string buttonName)
        {
            Find<Button>(form, buttonName).PerformClick();
        }
    }
}
