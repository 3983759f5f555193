using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace PelreLia.Revit.BID.LorroZo.Forms
{
    /// <summary>
    /// Browses the families and types of the model by category (category, family, type in a tree);
    /// filters on a built-in parameter of the types; the chosen type id is SelectedElementId.
    /// </summary>
    public partial class CategoryBrowserForm : System.Windows.Forms.Form
    {
        Transaction _transaction;
        ExternalCommandData _commandData;
        List<FamilySymbol> _symbols = new List<FamilySymbol>();
        CategoryBrowserController _controller;

        public ElementId SelectedElementId { get; private set; }

        public CategoryBrowserForm(Transaction transaction)
        {
            InitializeComponent();
            _transaction = transaction;
        }

        public void ShowKeepOldDimensionsCheckBox(bool visible) { cbKeepOldDimensions.Visible = visible; }
        public void buttonEditFamilySetVisible(bool visible) { buttonEditFamily.Visible = visible; }
        public void buttonCloseVisible(bool visible) { buttonClose.Visible = visible; }
        public void buttonOkVisible(bool visible) { buttonOk.Visible = visible; }
        public void buttonTypeNameConfigurationVisible(bool visible) { buttonTypeNameConfiguration.Visible = visible; }
        public void SetFormCaption(string caption) { Text = caption; }

        /// <summary>
        /// The handler runs on OK before the form closes.
        /// </summary>
        public void buttonOkCallBack(EventHandler handler) { buttonOk.Click += handler; }
        public void cbKeepOldDimensionsCallBack(EventHandler handler) { cbKeepOldDimensions.CheckedChanged += handler; }

        /// <summary>
        /// Offers the given types.
        /// </summary>
        public void InitializeForSpecifiedFamilies(ExternalCommandData commandData, HashSet<ElementId> symbolIds)
        {
            _commandData = commandData;
            Document document = commandData.Application.ActiveUIDocument.Document;
            _symbols = symbolIds.Select(id => document.GetElement(id) as FamilySymbol).Where(s => s != null).ToList();
            FillTree();
        }

        /// <summary>
        /// Offers the types of the category the elements can change to.
        /// </summary>
        public void InitializeForTypeChange(ExternalCommandData commandData, ElementId categoryId, List<Element> elements)
        {
            _commandData = commandData;
            _symbols = SymbolsOfCategory(categoryId).Where(s => elements.All(e => e.IsValidType(s.Id))).ToList();
            FillTree();
        }

        /// <summary>
        /// Offers the types of the category, for the controller's replace handlers.
        /// </summary>
        public void Initialize(ExternalCommandData commandData, ElementId categoryId, List<int> selectedIds, System.Windows.Forms.Form formBackground, CategoryBrowserController controller)
        {
            _commandData = commandData;
            _controller = controller;
            _symbols = SymbolsOfCategory(categoryId).ToList();
            FillTree();
        }

        /// <summary>
        /// Keeps only the types of the category whose built-in parameter holds the value.
        /// </summary>
        public void IncludeOnlyCategoryFamilyHavingBuiltinParameter(ElementId categoryId, BuiltInParameter parameter, StorageType storageType, int value)
        {
            _symbols = _symbols.Where(s => !s.Category.Id.Equals(categoryId) || HasValue(s, parameter, value)).ToList();
            FillTree();
        }

        /// <summary>
        /// Drops the types of the category whose built-in parameter holds the value.
        /// </summary>
        public void ExcludeCategoryFamilyHavingBuiltinParameter(ElementId categoryId, BuiltInParameter parameter, StorageType storageType, int value)
        {
            _symbols = _symbols.Where(s => !s.Category.Id.Equals(categoryId) || !HasValue(s, parameter, value)).ToList();
            FillTree();
        }

        private static bool HasValue(FamilySymbol symbol, BuiltInParameter parameter, int value)
        {
            Parameter p = symbol.get_Parameter(parameter);
            return p != null && p.AsInteger() == value;
        }

        private IEnumerable<FamilySymbol> SymbolsOfCategory(ElementId categoryId)
        {
            Document document = _commandData.Application.ActiveUIDocument.Document;
            return new FilteredElementCollector(document).OfClass(typeof(FamilySymbol)).ToElements()
                .Cast<FamilySymbol>().Where(s => s.Category != null && s.Category.Id.Equals(categoryId));
        }

        private void FillTree()
        {
            treeViewTypes.Nodes.Clear();
            foreach (var category in _symbols.GroupBy(s => s.Category.Name).OrderBy(g => g.Key))
            {
                TreeNode categoryNode = treeViewTypes.Nodes.Add(category.Key);
                foreach (var family in category.GroupBy(s => s.FamilyName).OrderBy(g => g.Key))
                {
                    TreeNode familyNode = categoryNode.Nodes.Add(family.Key);
                    foreach (FamilySymbol symbol in family.OrderBy(s => s.Name))
                    {
                        TreeNode typeNode = familyNode.Nodes.Add(symbol.Name);
                        typeNode.Tag = symbol.Id;
                    }
                }
            }
            treeViewTypes.ExpandAll();
        }

        private void treeViewTypes_AfterSelect(object sender, TreeViewEventArgs e)
        {
            SelectedElementId = e.Node.Tag as ElementId;
            buttonOk.Enabled = SelectedElementId != null;
        }
    }
}
