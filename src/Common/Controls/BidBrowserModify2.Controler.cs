using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using PelreLia.Revit.BID.LorroZo.Common.Controls.DataSerializations;
using PelreLia.Revit.BID.LorroZo.Common.Controls.Modify2.Controllers;
using PelreLia.Revit.BID.LorroZo.Common.Forms;
using PelreLia.Revit.BID.LorroZo.Utilities;

namespace PelreLia.Revit.BID.LorroZo.Common.Controls
{
    /// <summary>
    /// The members of the browser that work through its controller: the grouping fields and
    /// groups it keeps, and the elements read again when a new grouping needs more of their data.
    /// </summary>
    public partial class BidBrowserModify2
    {
        public ElementInfoControler _controler;
        private List<ElementInfoCS> _elements;
        private List<Document> _documents;
        /// <summary>
        /// Field groups the elements were read with.
        /// </summary>
        private ElementInfoCS.ElementFieldGroups _loadedGroups = ElementInfoCS.ElementFieldGroups.Common;

        /// <summary>
        /// Shows the table with the given parameters as columns, grouped in the tree by the
        /// controller's grouping fields.
        /// </summary>
        public void Init(ExternalCommandData commandData, DataTable dataTable, List<string> selectedParameters, BidBrowserControler controler)
        {
            _controler = controler as ElementInfoControler;
            InitGrid(commandData, dataTable, selectedParameters);
        }

        /// <summary>
        /// As Init, keeping the elements of the table and their documents, so that
        /// FillMoreElementInfoIfNeeded can read more of their data.
        /// </summary>
        public void Init(ExternalCommandData commandData, DataTable dataTable, List<string> selectedParameters, BidBrowserControler controler, List<ElementInfoCS> elements, List<Document> documents)
        {
            _elements = elements;
            _documents = documents;
            Init(commandData, dataTable, selectedParameters, controler);
            _loadedGroups = GetSelectedGroups();
        }

        partial void GetGroupingFields(List<string> groupingFields)
        {
            if (_controler == null)
            {
                return;
            }
            string filter;
            string[] fields = _controler.GetFilterSelectedFields(out filter);
            if (fields != null)
            {
                groupingFields.AddRange(fields);
            }
        }

        /// <summary>
        /// The field groups the controller's grouping needs: Common, and those it names. A grouping
        /// by fields alone gives the groups of those fields.
        /// </summary>
        public ElementInfoCS.ElementFieldGroups GetSelectedGroups()
        {
            ElementInfoCS.ElementFieldGroups groups = ElementInfoCS.ElementFieldGroups.Common;
            if (_controler == null)
            {
                return groups;
            }
            DataSerializations.ElementFilter filter;
            ElementFilterSelected filterSelected;
            _controler.GetFilter(out filter, out filterSelected);
            if (filterSelected == null)
            {
                return groups;
            }
            groups |= GetGroups(filterSelected.Groups);
            if (filterSelected.Groups.Count == 0 && filterSelected.Fields.Count != 0)
            {
                groups = GroupUtils.GetAgregattedGroupsFromFields(filterSelected, filter);
            }
            return groups;
        }

        /// <summary>
        /// The groups among the given ones that the elements were not read with.
        /// </summary>
        public ElementInfoCS.ElementFieldGroups GetNewlyAddedGroups(List<string> groups)
        {
            return GetGroups(groups) & ~_loadedGroups;
        }

        /// <summary>
        /// Group names as the grouping file writes them; "Costs" is Cost.
        /// </summary>
        private static ElementInfoCS.ElementFieldGroups GetGroups(List<string> groupNames)
        {
            ElementInfoCS.ElementFieldGroups groups = 0;
            if (groupNames == null)
            {
                return groups;
            }
            foreach (string name in groupNames)
            {
                if (name == "Architectural")
                    groups |= ElementInfoCS.ElementFieldGroups.Architectural;
                if (name == "Common")
                    groups |= ElementInfoCS.ElementFieldGroups.Common;
                if (name == "Host")
                    groups |= ElementInfoCS.ElementFieldGroups.Host;
                if (name == "Mechanical")
                    groups |= ElementInfoCS.ElementFieldGroups.Mechanical;
                if (name == "Costs")
                    groups |= ElementInfoCS.ElementFieldGroups.Cost;
                if (name == "Assembly")
                    groups |= ElementInfoCS.ElementFieldGroups.Assembly;
            }
            return groups;
        }

        /// <summary>
        /// AfterConfigure handler: when the new grouping needs field groups the elements were not
        /// read with, the table is refilled with them and the tree rebuilt.
        /// </summary>
        public void FillMoreElementInfoIfNeeded(object sender, EventArgs e)
        {
            ElementInfoCS.ElementFieldGroups newGroups = GetSelectedGroups() & ~_loadedGroups;
            if ((int)newGroups == 0 || _elements == null)
            {
                return;
            }
            Dictionary<string, ParameterInfo> allParameters = new Dictionary<string, ParameterInfo>();
            HashSet<string> hiddenColumns = new HashSet<string>();
            Dictionary<string, ParameterInfo> commonParameters = new Dictionary<string, ParameterInfo>(allParameters);
            _dataTable = new ElementsToDataTable(false).RefillDataTable(_elements, hiddenColumns, ref allParameters,
                ref commonParameters, _documents, true, _dataTable, newGroups, _documents);
            _loadedGroups |= newGroups;
            UpdateTree();
        }

        /// <summary>
        /// The user picks the grouping fields among the shown columns, in order; they are written to
        /// the controller's grouping file.
        /// </summary>
        partial void ConfigureGrouping(ref bool configured)
        {
            ElementInfoControlerModify2 controler = _controler as ElementInfoControlerModify2;
            if (controler == null)
            {
                return;
            }
            DataSerializations.ElementFilter filter;
            ElementFilterSelected filterSelected;
            controler.GetFilter(out filter, out filterSelected);
            if (filterSelected == null)
            {
                filterSelected = new ElementFilterSelected();
            }

            Dictionary<string, ParameterInfo> columns = new Dictionary<string, ParameterInfo>();
            foreach (DataGridViewColumn column in dataGridView.Columns.Cast<DataGridViewColumn>().Where(c => c.Visible).OrderBy(c => c.DisplayIndex))
            {
                columns[column.Name] = new ParameterInfo(column.Name, StorageType.String, column.HeaderText);
            }
            List<ParameterInfo> grouping = filterSelected.Fields.Where(columns.ContainsKey).Select(f => columns[f]).ToList();

            SelectElementsForm form = new SelectElementsForm(columns, columns, grouping);
            form.ShowDialog();
            if (form.DialogResult != DialogResult.OK)
            {
                return;
            }
            filterSelected.Fields = form.SelectedParameters.Select(p => p.Name).ToList();
            ApplicationData.SerializeXml(filterSelected, controler.groupingFileName);
            configured = true;
        }
    }
}
