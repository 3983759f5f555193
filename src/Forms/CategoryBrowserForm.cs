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

        /// <summary>
        /// When true, dragging a type out of the tree closes the form with exitCode "DragDrop"
        /// and the type in selectedFamilySymbolForDrag, for the caller to place.
        /// </summary>
        public bool EnableDragDropWithSymbolPlace { get; set; }
        public string exitCode;
        public FamilySymbol selectedFamilySymbolForDrag;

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
        /// Adds the categories of the document's family types: only those of the given
        /// categories when there are any, less the excluded ones.
        /// </summary>
        public static void FillCategories(Document document, ref HashSet<ElementId> categoryIds, HashSet<BuiltInCategory> includeCategories, HashSet<BuiltInCategory> excludeCategories)
        {
            foreach (Element symbol in new FilteredElementCollector(document).OfClass(typeof(FamilySymbol)).ToElements())
            {
                if (symbol.Category == null)
                    continue;
                BuiltInCategory category = (BuiltInCategory)symbol.Category.Id.IntegerValue;
                if ((includeCategories == null || includeCategories.Contains(category)) && (excludeCategories == null || !excludeCategories.Contains(category)))
                    categoryIds.Add(symbol.Category.Id);
            }
        }

        /// <summary>
        /// Offers the types of the categories.
        /// </summary>
        public void Initialize(ExternalCommandData commandData, HashSet<ElementId> categoryIds)
        {
            _commandData = commandData;
            _symbols = categoryIds.SelectMany(SymbolsOfCategory).ToList();
            FillTree();
        }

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

        private void CategoryBrowserForm_VisibleChanged(object sender, EventArgs e)
        {
            if (Visible)
            {
                exitCode = null;
                selectedFamilySymbolForDrag = null;
            }
        }

        private void treeViewTypes_ItemDrag(object sender, ItemDragEventArgs e)
        {
            ElementId id = ((TreeNode)e.Item).Tag as ElementId;
            if (!EnableDragDropWithSymbolPlace || id == null)
                return;
            selectedFamilySymbolForDrag = _commandData.Application.ActiveUIDocument.Document.GetElement(id) as FamilySymbol;
            exitCode = "DragDrop";
            Close();
        }

        /// <summary>
        /// Names a new type of the chosen type's family in the naming dialog and adds it, a copy
        /// of the chosen type, to the tree.
        /// </summary>
        private void buttonTypeNameConfiguration_Click(object sender, EventArgs e)
        {
            Document document = _commandData.Application.ActiveUIDocument.Document;
            FamilySymbol symbol = SelectedElementId == null ? null : document.GetElement(SelectedElementId) as FamilySymbol;
            if (symbol == null)
                return;
            ITypeNamingController naming = new TypeNamingDefaultController();
            NewTypeNaming newTypeNaming = naming.ShowForm(symbol);
            if (newTypeNaming == null)
                return;
            // After a placement the caller's transaction may be left committed: the copy then
            // takes a transaction of its own.
            Transaction transaction = document.IsModifiable ? null : new Transaction(document, "Type name");
            if (transaction != null)
                transaction.Start();
            _symbols.Add((FamilySymbol)symbol.Duplicate(newTypeNaming.Name));
            if (transaction != null)
                transaction.Commit();
            FillTree();
        }

        private void treeViewTypes_AfterSelect(object sender, TreeViewEventArgs e)
        {
            SelectedElementId = e.Node.Tag as ElementId;
            buttonOk.Enabled = SelectedElementId != null;
        }
    }
}
