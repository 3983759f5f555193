using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Serialization;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using PelreLia.Revit.BID.LorroZo.ElementsFilter;

namespace PelreLia.Revit.BID.LorroZo.Common.FormElementSettings
{
    /// <summary>
    /// Lists the elements of the documents that pass the given filters as a tree grouped by the
    /// chosen filter fields (category, family, type, id, ...); the elements that pass the settings'
    /// filters are checked. On OK the checked elements are returned, the settings hold them as
    /// filters (a wholly checked group by its fields, a single element by its id as well) and, when
    /// asked, are saved to the settings file.
    /// </summary>
    public partial class FormElementFiltering : Form
    {
        /// <summary>
        /// How the elements' information is read: FromExtentions, by ElementInfoCS.
        /// </summary>
        public enum ElementInfoTypeEnum
        {
            FromExtentions
        }

        /// <summary>
        /// What the dialog keeps between uses: the filters and grouping fields, and the paths of the
        /// expanded tree nodes (null: the groups of the checked elements are expanded).
        /// </summary>
        public class ElementFilterFormSettings
        {
            public zaltezaChoosedCategories FilterSettings = zaltezaChoosedCategories.DefaultValue;
            public List<string> ExpandedTreePaths;
        }

        private const string DocumentField = "Document";

        private List<ElementInfoCS> _elements;
        private List<string> _filterFieldsExceptions;
        private bool _saveSettings;
        private string _settingsFileName;
        private ElementFilterFormSettings _settings;
        private List<ElementInfoCS> _selectedElementsInfo = new List<ElementInfoCS>();
        private bool _checking;

        public FormElementFiltering(UIApplication uiApplication, List<Document> documents, List<ElementFilterInfo> dataFilters, List<string> filterFieldsExceptions, bool saveSettings, ElementInfoTypeEnum elementInfoType)
        {
            InitializeComponent();
            _filterFieldsExceptions = filterFieldsExceptions ?? new List<string>();
            _saveSettings = saveSettings;

            if (documents == null)
                documents = new List<Document>() { uiApplication.ActiveUIDocument.Document };
            _elements = new List<ElementInfoCS>();
            foreach (Document document in documents)
            {
                foreach (Element element in new FilteredElementCollector(document).WhereElementIsNotElementType())
                {
                    if (element.Category == null || element is Autodesk.Revit.DB.View || element is Family)
                        continue;
                    ElementInfoCS elementInfo = new ElementInfoCS(element);
                    if (dataFilters == null || dataFilters.Count == 0 || dataFilters.Any(f => f.Passes(elementInfo)))
                        _elements.Add(elementInfo);
                }
            }
            Settings = new ElementFilterFormSettings();
        }

        public ElementFilterFormSettings Settings
        {
            get { return _settings; }
            set
            {
                _settings = value;
                FillFields();
                FillTree(null);
            }
        }

        /// <summary>
        /// The filters of the chosen elements.
        /// </summary>
        public IEnumerable<ElementFilterInfo> Filter
        {
            get { return _settings == null || _settings.FilterSettings == null ? null : _settings.FilterSettings.dataFilters; }
        }

        public IEnumerable<ElementInfoCS> SelectedElementsInfo
        {
            get { return _selectedElementsInfo; }
        }

        /// <summary>
        /// Reads the settings from the file, where they are saved again on OK; throws when the file
        /// cannot be read.
        /// </summary>
        public void LoadSettings(string fileName)
        {
            _settingsFileName = fileName;
            using (FileStream stream = File.OpenRead(fileName))
            {
                Settings = (ElementFilterFormSettings)new XmlSerializer(typeof(ElementFilterFormSettings)).Deserialize(stream);
            }
        }

        private List<string> GroupingFields
        {
            get { return _settings.FilterSettings.FilteringFields.Select(f => f.FieldName).ToList(); }
        }

        private void FillFields()
        {
            _checking = true;
            checkedListBoxFields.Items.Clear();
            List<string> grouping = GroupingFields;
            foreach (string fieldName in grouping.Concat(ElementFilterInfo.FieldNames.Where(f => !grouping.Contains(f))))
            {
                if (!_filterFieldsExceptions.Contains(fieldName))
                    checkedListBoxFields.Items.Add(fieldName, grouping.Contains(fieldName));
            }
            _checking = false;
        }

        /// <summary>
        /// Builds the tree of the elements grouped by the grouping fields; the given elements are
        /// checked, or, when none are given, those passing the settings' filters.
        /// </summary>
        private void FillTree(HashSet<ElementInfoCS> checkedElements)
        {
            _checking = true;
            treeViewElements.BeginUpdate();
            treeViewElements.Nodes.Clear();
            List<string> grouping = GroupingFields.Where(f => f != FilterFieldNames.Id).ToList();
            foreach (ElementInfoCS elementInfo in _elements.OrderBy(i => i.Id))
            {
                TreeNodeCollection nodes = treeViewElements.Nodes;
                foreach (string fieldName in grouping)
                {
                    string value = ElementFilterInfo.GetFieldValue(elementInfo, fieldName);
                    TreeNode group = nodes.Cast<TreeNode>().FirstOrDefault(n => n.Name == value);
                    if (group == null)
                    {
                        group = nodes.Add(value, value);
                        group.Tag = fieldName;
                    }
                    nodes = group.Nodes;
                }
                TreeNode leaf = nodes.Add(elementInfo.Id.ToString(), elementInfo.Element.Name + " [" + elementInfo.Id + "]");
                leaf.Tag = elementInfo;
                leaf.Checked = checkedElements != null ? checkedElements.Contains(elementInfo) : _settings.FilterSettings.dataFilters.Any(f => f.Passes(elementInfo));
            }
            foreach (TreeNode node in treeViewElements.Nodes)
                CheckGroups(node);
            foreach (TreeNode node in AllNodes(treeViewElements.Nodes))
            {
                if (_settings.ExpandedTreePaths != null ? _settings.ExpandedTreePaths.Contains(node.FullPath) : node.Nodes.Cast<TreeNode>().Any(n => n.Checked || n.IsExpanded))
                    node.Expand();
            }
            treeViewElements.EndUpdate();
            _checking = false;
        }

        /// <summary>
        /// Checks a group whose nodes are all checked.
        /// </summary>
        private static bool CheckGroups(TreeNode node)
        {
            if (node.Nodes.Count > 0)
            {
                bool all = true;
                foreach (TreeNode child in node.Nodes)
                    all &= CheckGroups(child);
                node.Checked = all;
            }
            return node.Checked;
        }

        private static IEnumerable<TreeNode> AllNodes(TreeNodeCollection nodes)
        {
            foreach (TreeNode node in nodes.Cast<TreeNode>().Reverse())
            {
                foreach (TreeNode child in AllNodes(node.Nodes))
                    yield return child;
                yield return node;
            }
        }

        private IEnumerable<ElementInfoCS> CheckedElements()
        {
            return AllNodes(treeViewElements.Nodes).Where(n => n.Checked && n.Tag is ElementInfoCS).Select(n => (ElementInfoCS)n.Tag).Reverse();
        }

        private void treeViewElements_AfterCheck(object sender, TreeViewEventArgs e)
        {
            if (_checking)
                return;
            _checking = true;
            foreach (TreeNode child in AllNodes(e.Node.Nodes))
                child.Checked = e.Node.Checked;
            for (TreeNode parent = e.Node.Parent; parent != null; parent = parent.Parent)
                parent.Checked = parent.Nodes.Cast<TreeNode>().All(n => n.Checked);
            _checking = false;
        }

        private void checkedListBoxFields_ItemCheck(object sender, ItemCheckEventArgs e)
        {
            if (_checking)
                return;
            List<string> fields = checkedListBoxFields.CheckedItems.Cast<string>().ToList();
            string fieldName = (string)checkedListBoxFields.Items[e.Index];
            if (e.NewValue == CheckState.Checked)
                fields.Add(fieldName);
            else
                fields.Remove(fieldName);
            HashSet<ElementInfoCS> checkedElements = new HashSet<ElementInfoCS>(CheckedElements());
            _settings.FilterSettings.FilteringFields = fields.Select(f => new zaltezaChoosedCategoryGroupingField(f)).ToList();
            _settings.ExpandedTreePaths = null;
            FillTree(checkedElements);
        }

        /// <summary>
        /// The filters of the checked nodes: a wholly checked group by the values of its path,
        /// a checked element by its path and its id; with the document always.
        /// </summary>
        private void AddFilters(TreeNodeCollection nodes, List<string> pathFields, List<ElementFilterInfo> filters)
        {
            foreach (TreeNode node in nodes)
            {
                ElementInfoCS elementInfo = node.Tag as ElementInfoCS;
                if (node.Checked)
                {
                    ElementInfoCS first = elementInfo ?? AllNodes(node.Nodes).Select(n => n.Tag).OfType<ElementInfoCS>().First();
                    List<string> fields = new List<string>(pathFields) { DocumentField };
                    if (elementInfo != null)
                        fields.Add(FilterFieldNames.Id);
                    else
                        fields.Add((string)node.Tag);
                    filters.Add(Common.Controls.DataSerializations.ElementFilter.GetElementFilterFromElementInfo(first, fields.Distinct()));
                }
                else if (elementInfo == null)
                {
                    AddFilters(node.Nodes, new List<string>(pathFields) { (string)node.Tag }, filters);
                }
            }
        }

        private void buttonOK_Click(object sender, EventArgs e)
        {
            _selectedElementsInfo = CheckedElements().ToList();
            List<ElementFilterInfo> filters = new List<ElementFilterInfo>();
            AddFilters(treeViewElements.Nodes, new List<string>(), filters);
            _settings.FilterSettings.dataFilters = filters;
            _settings.ExpandedTreePaths = AllNodes(treeViewElements.Nodes).Where(n => n.IsExpanded).Select(n => n.FullPath).ToList();
            if (_saveSettings && _settingsFileName != null)
            {
                using (FileStream stream = File.Create(_settingsFileName))
                {
                    new XmlSerializer(typeof(ElementFilterFormSettings)).Serialize(stream, _settings);
                }
            }
            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        private void buttonCancel_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }
    }
}
