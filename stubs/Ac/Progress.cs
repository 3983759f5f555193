// Stand-in of the maker's shared library `Ac` (Ac.Gui.Forms.Progress): a small static progress
// window with the calls the add-in makes. It is shown modeless on the calling thread.
using System.Windows.Forms;

namespace Ac.Gui.Forms
{
    public static class Progress
    {
        private static Form window;
        private static Label status;
        private static Label comment;
        private static ProgressBar bar;
        private static Button cancel;
        private static bool cancelHidden;

        public static bool IsShown
        {
            get { return window != null && !window.IsDisposed && window.Visible; }
        }

        public static void Show()
        {
            Show("", true);
        }

        public static void Show(bool showCancel)
        {
            Show("", showCancel);
        }

        public static void Show(string caption, bool showCancel)
        {
            if (!IsShown)
            {
                window = new Form();
                window.FormBorderStyle = FormBorderStyle.FixedDialog;
                window.StartPosition = FormStartPosition.CenterScreen;
                window.ControlBox = false;
                window.ShowInTaskbar = false;
                window.ClientSize = new System.Drawing.Size(360, 110);
                status = new Label { Left = 10, Top = 10, Width = 340 };
                comment = new Label { Left = 10, Top = 32, Width = 340 };
                bar = new ProgressBar { Left = 10, Top = 54, Width = 340 };
                cancel = new Button { Left = 275, Top = 80, Text = "Cancel", Visible = showCancel && !cancelHidden };
                cancel.Click += (s, e) => Hide();
                window.Controls.AddRange(new Control[] { status, comment, bar, cancel });
                window.Show();
            }
            window.Text = caption;
            Application.DoEvents();
        }

        public static void Hide()
        {
            // Disposed rather than closed: Mono ignores Close on a modeless window while a modal one is active.
            if (window != null && !window.IsDisposed) window.Dispose();
            window = null;
        }

        public static void Hide(bool force)
        {
            Hide();
        }

        public static void HideCancelButton()
        {
            cancelHidden = true;
            if (cancel != null) cancel.Visible = false;
        }

        public static void ProgressMargue()
        {
            if (IsShown) { bar.Style = ProgressBarStyle.Marquee; Application.DoEvents(); }
        }

        public static void ProgressInit(int count)
        {
            if (IsShown) { bar.Style = ProgressBarStyle.Continuous; bar.Minimum = 0; bar.Maximum = count; bar.Value = 0; Application.DoEvents(); }
        }

        public static void ProgressNext()
        {
            if (IsShown && bar.Value < bar.Maximum) { bar.Value++; Application.DoEvents(); }
        }

        public static void SetStatus(string text)
        {
            if (IsShown) { status.Text = text; Application.DoEvents(); }
        }

        public static void SetComment(string text)
        {
            if (IsShown) { comment.Text = text; Application.DoEvents(); }
        }
    }
}
