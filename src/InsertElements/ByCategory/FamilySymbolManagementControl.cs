using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Ac.Mui;
using Autodesk.Revit.UI;
using PelreLia.Revit.BID.LorroZo.Common;
using PelreLia.Revit.BID.LorroZo.Common.Forms;
using PelreLia.Revit.BID.LorroZo.InsertElements.ByCategory.Rules;
using PelreLia.Revit.BID.LorroZo.InsertElements.ByCategory.RulesConfiguration;

namespace PelreLia.Revit.BID.LorroZo.InsertElements.ByCategory
{
    /// <summary>
    /// The panel of the family type browser: the preview of the chosen type (set by the browser)
    /// and the button that edits the parameters of the chosen type's insert rule.
    /// </summary>
    public partial class FamilySymbolManagementControl : UserControl
    {
        private ExternalCommandData _commandData;
        private ElementBrowser4Symbols _elementBrowser4Symbols;

        public FamilySymbolManagementControl()
        {
            InitializeComponent();
            if (!DesignMode)
            {
                Localization.SetControlsText(this);
            }
        }

        public void Init(ExternalCommandData commandData, ElementBrowser4Symbols elementBrowser4Symbols)
        {
            _commandData = commandData;
            _elementBrowser4Symbols = elementBrowser4Symbols;
        }

        /// <summary>
        /// Opens the rule's parameters in FormRuleParameters for the first chosen type whose rule
        /// has parameters (the under-window rule); they are saved on OK.
        /// </summary>
        private void buttonRuleParameters_Click(object sender, EventArgs e)
        {
            if (_elementBrowser4Symbols == null)
            {
                return;
            }
            List<ElementInfoCS> selectedElements = _elementBrowser4Symbols.GetSelectedElementInfoCSList();
            if (selectedElements == null)
            {
                return;
            }
            foreach (ElementInfoCS elementInfo in selectedElements)
            {
                RulesConfigurationItem rule = elementInfo.AdditionalProperties.GetValue(FamilySymbolController.SelectedConfigurationRule_ParameterName) as RulesConfigurationItem;
                if (rule != null && rule.Rule == ElementInserRulesType.UnderWindowsPower)
                {
                    using (FormRuleParameters form = new FormRuleParameters(UnderWindowsPower.GetRuleParameterSet(_commandData.Application.ActiveUIDocument.Document), rule.RuleName, false))
                    {
                        form.ShowDialog(this);
                    }
                    return;
                }
            }
        }
    }
}
