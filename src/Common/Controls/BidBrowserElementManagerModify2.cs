using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;

namespace PelreLia.Revit.BID.LorroZo.Common.Controls
{
    /// <summary>
    /// Carries the grid's selection to the model: the elements of the rows with selected cells
    /// become the model's selection, and with the dynamic section box checked the section box of
    /// the active 3D view is fitted around them.
    /// </summary>
    public class BidBrowserElementManagerModify2
    {
        protected BidBrowserModify2 _bidBrowser;
        /// <summary>
        /// Name of the hidden column that holds each row's ElementInfoCS.
        /// </summary>
        protected string _hiddenColumn;
        protected ExternalCommandData _commandData;
        protected System.Windows.Forms.Panel _panel;
        /// <summary>
        /// False while rows are deleted or the grid's state is restored: the grid's selection is
        /// then not carried to the model.
        /// </summary>
        public bool _deleteCompleted = true;
        public CheckBox CheckBoxDynamicSectionBox;

        public BidBrowserElementManagerModify2(BidBrowserModify2 bidBrowser, string hiddenColumn, ExternalCommandData commandData, System.Windows.Forms.Panel panel)
        {
            _bidBrowser = bidBrowser;
            _hiddenColumn = hiddenColumn;
            _commandData = commandData;
            _panel = panel;
        }

        /// <summary>
        /// Puts the dynamic section box check box in the panel and selects the elements of the
        /// grid's selected rows in the model whenever the grid's selection changes.
        /// </summary>
        public void GenerateElementSelectionFunction()
        {
            CheckBoxDynamicSectionBox = new CheckBox();
            CheckBoxDynamicSectionBox.Name = "checkBoxDynamicSectionBox";
            CheckBoxDynamicSectionBox.Text = "Dynamic Section Box";
            CheckBoxDynamicSectionBox.AutoSize = true;
            CheckBoxDynamicSectionBox.CheckedChanged += _bidBrowser_AfterSelectColumns;
            if (_panel != null)
            {
                _panel.Controls.Add(CheckBoxDynamicSectionBox);
            }
            _bidBrowser.DataGridView.SelectionChanged += _bidBrowser_AfterSelectColumns;
        }

        /// <summary>
        /// Adds to the grid's menu the item that selects the elements of the selected rows in the
        /// model and refreshes the view.
        /// </summary>
        public void GenerateMenuDl()
        {
            ToolStripMenuItem item = new ToolStripMenuItem("Select in Model");
            item.Name = "menuItemSelectInModel";
            item.Click += (sender, e) => SelectElementsInProject(true);
            _bidBrowser.GridContextMenu.Items.Add(item);
        }

        /// <summary>
        /// Selection handler of the grid: outside a delete, the selected rows' elements are
        /// selected in the model.
        /// </summary>
        public void _bidBrowser_AfterSelectColumns(object sender, EventArgs e)
        {
            if (_deleteCompleted)
            {
                SelectElementsInProject(false);
            }
        }

        /// <summary>
        /// Selects in the model the elements of the rows with selected cells; refreshView also
        /// refreshes the active view.
        /// </summary>
        public void SelectElementsInProject(bool refreshView)
        {
            UIDocument uidoc = _commandData.Application.ActiveUIDocument;
            List<Element> elements = GetSelectedElements();

            SelElementSet selection = SelElementSet.Create();
            foreach (Element element in elements)
            {
                selection.Add(element);
            }
            uidoc.Selection.Elements = selection;

            if (CheckBoxDynamicSectionBox != null && CheckBoxDynamicSectionBox.Checked)
            {
                SetSectionBox(uidoc.ActiveView as View3D, elements);
            }
            if (refreshView)
            {
                uidoc.RefreshActiveView();
            }
        }

        private List<Element> GetSelectedElements()
        {
            DataGridView dataGridView = _bidBrowser.DataGridView;
            List<Element> elements = new List<Element>();
            if (!dataGridView.Columns.Contains(_hiddenColumn))
            {
                return elements;
            }
            IEnumerable<DataGridViewRow> rows = dataGridView.SelectedCells.Cast<DataGridViewCell>()
                .Select(cell => cell.OwningRow)
                .Distinct();
            foreach (DataGridViewRow row in rows)
            {
                ElementInfoCS elementInfo = row.Cells[_hiddenColumn].Value as ElementInfoCS;
                if (elementInfo != null && elementInfo.Element != null && elementInfo.Element.IsValidObject)
                {
                    elements.Add(elementInfo.Element);
                }
            }
            return elements;
        }

        /// <summary>
        /// Fits the section box of the 3D view around the elements; without a 3D view or a box of
        /// any element it is left as it is.
        /// </summary>
        private static void SetSectionBox(View3D view, List<Element> elements)
        {
            if (view == null)
            {
                return;
            }
            List<BoundingBoxXYZ> boxes = elements.Select(e => e.get_BoundingBox(null)).Where(b => b != null).ToList();
            if (boxes.Count == 0)
            {
                return;
            }
            BoundingBoxXYZ sectionBox = new BoundingBoxXYZ();
            sectionBox.Min = new XYZ(boxes.Min(b => b.Min.X), boxes.Min(b => b.Min.Y), boxes.Min(b => b.Min.Z));
            sectionBox.Max = new XYZ(boxes.Max(b => b.Max.X), boxes.Max(b => b.Max.Y), boxes.Max(b => b.Max.Z));
            view.SectionBox = sectionBox;
        }
    }
}
