/*
 * Fills the title-block list from the active document and, on OK, passes the stored elements and
 * command data with the chosen type, scale and sheet name to a new BluePrintCreator; the created
 * object is not kept.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace PelreLia.Revit.BID.LorroZo.Common.Controls
{
    /// <summary>
    /// Asks for the title block, the scale and the sheet name of the blueprint sheets, then makes
    /// them with BluePrintCreator: three sections and a sheet for each element.
    /// </summary>
    public partial class CreateBuePrintForm : Form
    {
        private HashSet<ElementInfoCS> _elements;
        private ExternalCommandData _commandData;

        public CreateBuePrintForm(HashSet<ElementInfoCS> elements, ExternalCommandData commandData)
        {
            InitializeComponent();
            _elements = elements;
            _commandData = commandData;
            Document document = commandData.Application.ActiveUIDocument.Document;
            comboBoxTitleBlock.DisplayMember = "Name";
            // FamilySymbol covers every loadable family type, so the category check keeps only
            // title blocks.
            comboBoxTitleBlock.Items.AddRange(new FilteredElementCollector(document).OfClass(typeof(FamilySymbol))
                .Cast<FamilySymbol>()
                .Where(s => s.Category != null && s.Category.Id.IntegerValue == (int)BuiltInCategory.OST_TitleBlocks)
                .ToArray());
            // With no title blocks nothing is selected, and OK then passes null as the title
            // block.
            if (comboBoxTitleBlock.Items.Count > 0)
            {
                comboBoxTitleBlock.SelectedIndex = 0;
            }
        }

        private void buttonOK_Click(object sender, EventArgs e)
        {
            // The cast drops any fraction of the scale, so 50.7 becomes 50.
            new BluePrintCreator(_elements, _commandData, comboBoxTitleBlock.SelectedItem as FamilySymbol, (int)numericUpDownScale.Value, textBoxSheetName.Text);
            DialogResult = DialogResult.OK;
            Close();
        }
    }
}
