using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Ac.Mui;

namespace PelreLia.Revit.BID.LorroZo.Common.Forms
{
    /// <summary>
    /// Lets the user pick one entry of a list. Each entry's Key is shown and its Value is the id
    /// returned in SelectedId; the id may be null, so a caller can use a null entry for a
    /// choice of its own (as a new zone).
    /// </summary>
    public partial class FormListSelector : Form, F1Help
    {

        #region Attributes

        /// <summary>
        /// Id (Value) of the chosen entry, set by OK.
        /// </summary>
        public object SelectedId { get; private set; }

        /// <summary>
        /// Shown text (Key) of the chosen entry, set by OK.
        /// </summary>
        public string SelectedText { get; private set; }

        private List<KeyValuePair<string, object>> _items;

        #endregion

        /// <summary>
        /// Constructor with parameters
        /// </summary>
        /// <param name="items">Entries in the order shown; the first one is selected</param>
        public FormListSelector(List<KeyValuePair<string, object>> items)
        {
            InitializeComponent();
            // Localization and the help handler are skipped in the designer.
            if (!this.DesignMode)
            {
                Localization.SetControlsText(this);
                this.HelpRequested += new HelpEventHandler(this.OpenHelp);
            }

            _items = items;
            foreach (KeyValuePair<string, object> item in _items)
            {
                this.listBoxItems.Items.Add(item.Key);
            }

            if (this.listBoxItems.Items.Count > 0)
            {
                this.listBoxItems.SelectedIndex = 0;
            }
        }

        #region Control events

        /// <summary>
        /// Keeps the chosen entry and closes; with no entry selected the dialog stays open.
        /// </summary>
        private void buttonOK_Click(object sender, EventArgs e)
        {
            int index = this.listBoxItems.SelectedIndex;
            if (index < 0)
            {
                return;
            }

            SelectedId = _items[index].Value;
            SelectedText = _items[index].Key;

            DialogResult = DialogResult.OK;
            this.Close();
        }

        /// <summary>
        /// Cancel
        /// </summary>
        private void buttonCancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            this.Close();
        }

        #endregion

        public void OpenHelp(object sender, HelpEventArgs hlpevent)
        {
            ConfigAppDomain.ShowHelp();
        }
    }
}
