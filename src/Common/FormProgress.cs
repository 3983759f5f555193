using System;
using System.Windows.Forms;

namespace PelreLia.Revit.BID.LorroZo.Common
{
    /// <summary>
    /// Progress window run by FormProgressThread on its own thread. The thread reaches it only
    /// through Invoke on the public delegates below, which are bound to the form's own methods.
    /// </summary>
    public partial class FormProgress : Form
    {
        public Action m_delegateClose;
        public Action<int> m_delegateProgressInit;
        public Action m_delegateProgressNext;
        public Action m_delegateProgressMargue;
        public Action<string> m_delegateProgressStatus;
        public Action<string> m_delegateProgressComment;
        public Action m_delegateShowCancelButton;
        public Action m_delegateHideCancelButton;

        public FormProgress(string title)
        {
            InitializeComponent();
            if (!this.DesignMode)
            {
                Ac.Mui.Localization.SetControlsText(this);
            }
            this.Text = title;
            // Set after the caption text rather than in the designer: Mono keeps the window size
            // when a caption appears later, so the caption would take its height from the client
            // area and cut off the Cancel button.
            this.ControlBox = false;

            m_delegateClose = new Action(this.CloseForm);
            m_delegateProgressInit = new Action<int>(this.ProgressInit);
            m_delegateProgressNext = new Action(this.ProgressNext);
            m_delegateProgressMargue = new Action(this.ProgressMargue);
            m_delegateProgressStatus = new Action<string>(this.ProgressStatus);
            m_delegateProgressComment = new Action<string>(this.ProgressComment);
            m_delegateShowCancelButton = new Action(this.ShowCancelButton);
            m_delegateHideCancelButton = new Action(this.HideCancelButton);
        }

        private void CloseForm()
        {
            this.Close();
        }

        private void ProgressInit(int maximum)
        {
            progressBar.Style = ProgressBarStyle.Continuous;
            progressBar.Minimum = 0;
            progressBar.Maximum = Math.Max(0, maximum);
            progressBar.Value = 0;
        }

        /// <summary>
        /// Steps stop at the maximum, so extra calls leave the bar full.
        /// </summary>
        private void ProgressNext()
        {
            if (progressBar.Value < progressBar.Maximum)
            {
                progressBar.Value++;
            }
        }

        private void ProgressMargue()
        {
            progressBar.Style = ProgressBarStyle.Marquee;
        }

        private void ProgressStatus(string text)
        {
            labelStatus.Text = text;
        }

        private void ProgressComment(string text)
        {
            labelComment.Text = text;
        }

        private void ShowCancelButton()
        {
            buttonCancel.Visible = true;
        }

        private void HideCancelButton()
        {
            buttonCancel.Visible = false;
        }

        /// <summary>
        /// Cancel only raises the flag; the form stays open until the running command reads
        /// FormProgressThread.TerminatedByUser and calls Finish.
        /// </summary>
        private void buttonCancel_Click(object sender, EventArgs e)
        {
            FormProgressThread.TerminatedByUser = true;
            buttonCancel.Enabled = false;
        }
    }
}
