using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Ac.Mui;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace PelreLia.Revit.BID.LorroZo.Common.Controls
{
    /// <summary>
    /// Lets the user check categories of the model; OK gathers the elements of the checked
    /// categories in CategoryElements.
    /// </summary>
    public partial class SelectCategoryModify2 : System.Windows.Forms.Form
    {
        private ExternalCommandData _commandData;
        private Dictionary<string, Category> _categories;

        /// <summary>
        /// The elements of the checked categories (set by OK), with their rooms and spaces.
        /// </summary>
        public List<ElementInfoCS> CategoryElements { get; private set; }

        public SelectCategoryModify2(ExternalCommandData commandData)
        {
            InitializeComponent();
            if (!this.DesignMode)
            {
                Localization.SetControlsText(this);
            }
            _commandData = commandData;
            CategoryElements = new List<ElementInfoCS>();
            _categories = ModifyElementsCategories.ChooseCategory(commandData);
            foreach (string name in _categories.Keys)
            {
                this.checkedListBoxCategories.Items.Add(name);
            }
        }

        /// <summary>
        /// Gathers the elements of the checked categories and closes; with none checked the
        /// dialog stays open.
        /// </summary>
        private void buttonOK_Click(object sender, EventArgs e)
        {
            if (this.checkedListBoxCategories.CheckedItems.Count == 0)
            {
                return;
            }
            List<Document> documents = new List<Document> { _commandData.Application.ActiveUIDocument.Document };
            List<ElementInfoCS> elements = CategoryElements;
            foreach (string name in this.checkedListBoxCategories.CheckedItems)
            {
                DocumentManager.GetCategoryElementInfoCS(documents, _categories[name], ref elements);
            }
            DialogResult = DialogResult.OK;
            this.Close();
        }

        private void buttonCancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            this.Close();
        }
    }
}
