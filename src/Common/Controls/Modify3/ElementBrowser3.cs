/*
 * The partial class ElementBrowser3 adds a "calculate value" command and a set of grid helpers to
 * the element browser. Each grid row carries its element wrapper in the hidden "ZALTEZAElementHid"
 * column. The helpers find rows through the selected cells or through all rows, unwrap that cell
 * into ElementInfoCS or Element objects, and can push those elements into the Revit selection. The
 * calculate handler builds a value matrix for each candidate parameter and element, shows a
 * dialog, and writes the chosen results back to the elements. RefreshAllData rebuilds the
 * parameter dictionaries, the category state and the DataTable from _allElements, then
 * reinitializes the browser control.
 */
namespace PelreLia.Revit.BID.LorroZo.Common.Controls.Modify3
{
    using Autodesk.Revit.DB;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Data;
    using System.Globalization;
    using System.Linq;
    using System.Windows.Forms;
    using System.Xml;
    using Autodesk.Revit;
    using PelreLia.Revit.BID.LorroZo.Common.Controls.Modify3.Classes;
    using PelreLia.Revit.BID.LorroZo.CalculateValue;
    using PelreLia.Revit.BID.LorroZo.Common;
    using PelreLia.Revit.BID.LorroZo.Common.Controls;
    using PelreLia.Revit.BID.LorroZo.Common.Controls.Modify2;
    using PelreLia.Revit.BID.LorroZo.Common.Controls.Modify2MenuCommands;
    using PelreLia.Revit.BID.LorroZo.Common.Controls.Modify3;
    using PelreLia.Revit.BID.LorroZo.Common.Controls.SortMark;
    using PelreLia.Revit.BID.LorroZo.Utilities;
    using Ac.Mui;

    public partial class ElementBrowser3 : ElementBrowserModify2
    {
        #region MODIFY 2 - CALCULATE VALUE 

        /// <summary>
        /// Writes a calculated value into one target parameter for a set of elements. The target
        /// name, category and elements come from the grid through the CopyHostElementMarkCommand
        /// helper. The user then picks a result per element in the CalculateValue dialog, and each
        /// result is converted to the target's storage type before it is stored.
        /// </summary>
        private void miCalculateValue_Click_NEW(object sender, EventArgs e)
        {
            string paramName = null;
            List<Element> elements = null;
            // The grid is passed by reference to the gathering call below, which also fills in the
            // category, the parameter name and the element list.
            DataGridView dataGridViewRevitOpenDocuments = bidBrowser.DataGridView;

            bool isMultiCategory = false; Category category = null;

            // Nothing runs unless the helper returns true; isMultiCategory, category, paramName
            // and elements are only meaningful after a true result.
            if (CopyHostElementMarkCommand.CopyHostElementMarkGetDataFromDataGridREFACTORED(out isMultiCategory, ref category, ref paramName, ref elements,
                                     ref dataGridViewRevitOpenDocuments, wrapedCommandData.commandData.Application.ActiveUIDocument.Document))
            {
                // When the selection spans categories, the name from the helper is replaced by the
                // user's pick among visible, non-read-only Text parameters of the category.
                if (isMultiCategory)
                {
                    string msg = Localization.GetString("globalCaptionSelectWhereToCopy");
                    paramName = InstaceTextParametersGetter.GetAllVisibleNotReadOnlyParameters(wrapedCommandData.commandData.Application.ActiveUIDocument.Document,
                                                                  category, "", ParameterType.Text, Localization.GetString("globalCaptionSelectWhereToCopy"));
                }

                // An empty or whitespace name ends the command before any element is read or
                // written.
                if (string.IsNullOrWhiteSpace(paramName)) { return; }
                // A single picked element widens the target to every element of its category, so
                // one selected row applies the result to the whole category.
                if (elements.Count == 1) { elements = GetAllElementsAsElementsForCategory(category.Id.IntegerValue); }

                // One try covers reading, the dialog and writing, so any exception below ends in
                // the error message box rather than leaving the command half-run.
                if (elements != null)
                    try
                    {
                        // The first element is the reference for the lookup, the storage type and
                        // the candidate list; an empty list throws here and lands in the message
                        // box.
                        Element firstIelement = elements[0];

                        // paramF decides whether the command continues, while param supplies the
                        // storage type that filters candidate sources and is given to the dialog.
                        Parameter paramF = ElementInfoCS.GetParameter(firstIelement, paramName);
                        Parameter param = ElementInfoCS.GetParameter(firstIelement, paramName);

                        Element typeE = ElementInfoCS.GetObjectTypeAsElement(firstIelement);

                        // Errors while reading the type's parameter are swallowed here, so they
                        // never reach the outer message box.
                        if (typeE != null)
                            try
                            {
                                Parameter paramT = ElementInfoCS.GetParameter(typeE, paramName);
                                if (paramT != null)
                                {
                                    StorageType sttPM = ElementInfoCS.GetParameter(typeE, paramName).StorageType;
                                    StorageType sttT = ElementInfoCS.GetParameter(typeE, paramName).StorageType;
                                }
                            }
                            catch { }

                        // If the first element has no instance parameter with that name, the
                        // command ends silently without a message.
                        if (paramF != null)
                        {
                            List<List<object>> objectLists = new List<List<object>>();

                            List<KeyValuePair<string, object>> parameters = new List<KeyValuePair<string, object>>();

                            // Candidate source parameters are the visible instance parameters
                            // whose storage type matches the target; each key is used below as a
                            // parameter name.
                            if (category != null)
                            {
                                parameters = InstaceTextParametersGetter.GetAllVisibleInstanceParametersCalculateValue(wrapedCommandData.commandData.Application.ActiveUIDocument.Document, category, param.StorageType, false);
                            }
                            else
                            {
                                // With no category from the helper, the first element's category
                                // is used instead.
                                parameters = InstaceTextParametersGetter.GetAllVisibleInstanceParametersCalculateValue(wrapedCommandData.commandData.Application.ActiveUIDocument.Document, elements[0].Category, param.StorageType, false);
                            }

                            // value is declared outside both loops and is cleared per element,
                            // so an element that has no such parameter on itself or its type gets
                            // DBNull.
                            object value = null;

                            // Builds one inner list per candidate parameter, with one entry per
                            // element in list order; for example, 3 candidates and 4 elements give
                            // 3 lists of 4 values. The dialog relies on list i matching
                            // parameters[i] and on position j matching elements[j].
                            for (int i = 0; i <= parameters.Count - 1; i++)
                            {
                                List<object> tempObjects = new List<object>();

                                foreach (Element elem in elements)
                                {
                                    Element el = elem;
                                    value = null;

                                    // The instance parameter is tried first, and the element's
                                    // type is tried only when the instance has none.
                                    Parameter par = ElementInfoCS.GetParameter(el, parameters[i].Key);
                                    if (par == null)
                                    {
                                        Element typeEl = MyElement.GetObjectTypeAsElement(elem);
                                        par = ElementInfoCS.GetParameter(typeEl, parameters[i].Key);
                                    }

                                    if (par != null)
                                    {
                                        // Doubles are read through MyUnit with rounding rather
                                        // than in raw API internal units; other storage types are
                                        // read as they are.
                                        if (par.StorageType == StorageType.Double)
                                        {
                                            value = MyUnit.CovertFromApiWithRounding(par);
                                        }
                                        else
                                        {
                                            value = ElementInfoCS.GetParameterValue(par);
                                        }
                                    }
                                    // DBNull fills the slot of a missing value so every inner list
                                    // keeps one entry per element.
                                    if (value == null)
                                    {
                                        value = DBNull.Value;
                                    }
                                    tempObjects.Add(value);
                                }
                                objectLists.Add(tempObjects);
                            }

                            PelreLia.Revit.BID.LorroZo.CalculateValue.CalculateValue fmCalculateValue = new PelreLia.Revit.BID.LorroZo.CalculateValue.CalculateValue(parameters, objectLists, param.StorageType);
                            // Nothing is written unless the dialog closes with OK.
                            if (fmCalculateValue.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                            {
                                // The target is registered in both parameter lists so its column
                                // is present when the grid is refreshed below.
                                AddToAllParametersIfNeeded(paramName, new List<Element> { firstIelement });
                                AddToSelectedParameters(paramName);

                                // Results are read by position, so the list must hold one value
                                // per element in the same order; a shorter list throws on
                                // calculateValue[count], which the outer handler shows.
                                List<object> calculateValue = fmCalculateValue.SelectedCalculatedValues;
                                int count = 0;
                                foreach (Element el in elements)
                                {
                                    // The target is looked up on the instance only, with no
                                    // fallback to the type as in the read loop.
                                    Parameter par = ElementInfoCS.GetParameter(el, paramName);
                                    // The value is first set generically, then the switch below
                                    // sets it again with its own conversion for the storage type,
                                    // so on success the switch's write is the one that stays.
                                    ElementInfoCS.SetParameterValue(par, calculateValue[count]);
                                    switch (par.StorageType)
                                    {
                                        // Integer targets take the value as text, parse it as a
                                        // double and round it; if parsing fails, the switch does
                                        // not set it again.
                                        case StorageType.Integer:
                                            #region
                                            try
                                            {
                                                double valueDouble = 0;
                                                string strg = calculateValue[count].ToString();
                                                // When the culture's group separator is a comma,
                                                // commas are removed before parsing, so "1,234.6"
                                                // becomes 1234.6; Math.Round then gives 1235, and
                                                // because it rounds halves to even, 2.5 gives 2.
                                                if (CultureInfo.CurrentCulture.NumberFormat.NumberGroupSeparator == ",") { strg = strg.Replace(",", ""); }
                                                if (double.TryParse(strg, out valueDouble))
                                                {
                                                    valueDouble = System.Math.Round(valueDouble, 0);
                                                    int valueInteger = (int)valueDouble;
                                                    par.Set(valueInteger);
                                                }
                                            }
                                            catch { }
                                            #endregion
                                            break;
                                        // Double targets are parsed the same way, then converted
                                        // from the parameter's display unit back to API units
                                        // before Set.
                                        case StorageType.Double:
                                            #region
                                            try
                                            {
                                                double valueDouble = 0;
                                                string strg = calculateValue[count].ToString();
                                                if (CultureInfo.CurrentCulture.NumberFormat.NumberGroupSeparator == ",") { strg = strg.Replace(",", ""); }
                                                if (double.TryParse(strg, out valueDouble))
                                                {
                                                    // For example, a value entered in a display unit
                                                    // other than the API's internal unit is rescaled
                                                    // here, so the stored number matches what the grid
                                                    // shows after the refresh.
                                                    valueDouble = MyUnit.CovertToAPI(valueDouble, par.DisplayUnitType);
                                                    par.Set(valueDouble);
                                                }
                                            }
                                            catch { }
                                            #endregion
                                            break;
                                        // The as casts give null for a result of another type, and
                                        // that null is then passed to Set.
                                        case StorageType.String:
                                            par.Set(calculateValue[count] as string);
                                            break;
                                        case StorageType.ElementId:
                                            par.Set(calculateValue[count] as ElementId); break;
                                        default: break;
                                    }
                                    count++;
                                }

                                // Refreshes the grid for the changed parameter name so the written
                                // values appear.
                                RefreshDataLIGHT(paramName);
                            }
                        }

                    }
                    catch (Exception exc)
                    {
                        MessageBox.Show(exc.Message, Localization.GetString("messageBoxCaptionMessage"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
            }
        }

        /// <summary>
        /// Reads each selected element's category id through ElementAt and returns true once the
        /// loop finishes; an element without a category throws out of it instead.
        /// </summary>
        private bool ManageDefineConnectionActivation( HashSet<ElementInfoCS> selectedElements) {

int catId;
for (int i = 0; i < selectedElements.Count; i++)
{
    catId = selectedElements.ElementAt(i).Element.Category.Id.IntegerValue;
}
return true;
}

        #endregion

        /// <summary>
        /// Picks the default grid columns. The incoming list is replaced at once, and with no
        /// elements the result is the Name and Mark placeholders. Otherwise the result comes from
        /// the first element that has Mark or Name, and any exception falls back to Mark alone.
        /// </summary>
        public virtual List<ParameterInfo> DefaultColumnsInitialization(List<ParameterInfo> list)
        {
            list = new List<ParameterInfo>();
            list.Add(new ParameterInfo("Name", StorageType.String, "globalCaptionName"));
            list.Add(new ParameterInfo("Mark", StorageType.String, "globalCaptionMark"));

            try
            {
                if (_allElements != null && _allElements.Count > 0)
                {
                    list.Clear();

                    Parameter pm = null;
                    Parameter pn = null;
                    bool nIsType = true;
                    // The loop stops at the first element with either parameter, so pm and pn
                    // always come from that same element.
                    foreach (ElementInfoCS item in _allElements)
                    {
                        if (item != null && item.Element != null)
                        {
                            pm = item.Element.get_Parameter("Mark");
                            if (pn == null)
                            {
                                // Name is looked up on the element first, then on the family
                                // instance's symbol; nIsType is set to false only when it came
                                // from the symbol.
                                pn = item.Element.get_Parameter("Name");
                                if (pn == null && item.Element is FamilyInstance)
                                {
                                    FamilyInstance instance = item.Element as FamilyInstance;
                                    if (instance != null && instance.Symbol != null)
                                    {
                                        pn = instance.Symbol.get_Parameter("Name");
                                        if (pn != null) { nIsType = false; }
                                    }
                                }
                            }
                            if (pm != null || pn!=null) { break; }
                        }
                        
                    }

                    // Both found gives the Name column followed by the Mark column. Only Name
                    // gives Name alone. Only Mark gives the string-based Mark entry rather than
                    // one built from the parameter. Neither gives Mark alone.
                    if (pm != null && pn != null)
                    {
                        list.Add(new ParameterInfo(pn, nIsType));
                        list.Add(new ParameterInfo(pm, true));
                    }
                    else if (pm == null && pn != null)
                    {
                        list.Add(new ParameterInfo(pn, nIsType));
                    }
                    else if (pm != null && pn == null)
                    {
                        list.Add(new ParameterInfo("Mark", StorageType.String, "globalCaptionMark"));
                    }
                    else
                    {
                        list = new List<ParameterInfo>();
                        list.Add(new ParameterInfo("Mark", StorageType.String, "globalCaptionMark"));
                    }
                }
            }
            catch
            {
                list = new List<ParameterInfo>();
                list.Add(new ParameterInfo("Mark", StorageType.String, "globalCaptionMark"));
            }
            return list;
        }

        /// <summary>
        /// Copies the set from GetSelectedElementInfoCSs into a list in the set's enumeration
        /// order.
        /// </summary>
        public List<ElementInfoCS> GetSelectedElementInfoCSList()
        {
            HashSet<ElementInfoCS> selectedElements = GetSelectedElementInfoCSs();
            List<ElementInfoCS> list = new List<ElementInfoCS>();
            foreach (ElementInfoCS elementInfo in selectedElements)
            {
                list.Add(elementInfo);
            }
            return list;
        }
        /// <summary>
        /// Returns each column that holds at least one selected cell, listed once.
        /// </summary>
        public List<DataGridViewColumn> GetSelectedColumns()
        {
            List<DataGridViewColumn> list = new List<DataGridViewColumn>();
            foreach (DataGridViewColumn column in bidBrowser.dataGridView.SelectedCells.Cast<DataGridViewCell>().Select<DataGridViewCell, DataGridViewColumn>(cell => cell.OwningColumn).Distinct<DataGridViewColumn>())
            {
                list.Add(column);
            }
            return list;
        }
        public List<DataGridViewRow> GetAllRows()
        {
            List<DataGridViewRow> list = (from row in bidBrowser.dataGridView.Rows.Cast<DataGridViewRow>()
                                          select row).Distinct<DataGridViewRow>().ToList<DataGridViewRow>();
            return list;
        }
        /// <summary>
        /// A row with several selected cells appears once in the result.
        /// </summary>
        public List<DataGridViewRow> GetSelectedRows()
        {
            List<DataGridViewRow> list = (from cell in bidBrowser.dataGridView.SelectedCells.Cast<DataGridViewCell>()
                                          select cell.OwningRow).Distinct<DataGridViewRow>().ToList<DataGridViewRow>();
            return list;
        }
        /// <summary>
        /// Unwraps the selected rows' hidden cells. Without the hidden column the result is empty,
        /// and rows whose cell is DBNull are skipped. A cell holding null passes the DBNull check
        /// and adds null to the set.
        /// </summary>
        public HashSet<ElementInfoCS> GetSelectedElementInfoCSs()
        {
            IEnumerable<DataGridViewRow> source = (from cell in bidBrowser.dataGridView.SelectedCells.Cast<DataGridViewCell>()
                                                   select cell.OwningRow).Distinct<DataGridViewRow>();
            HashSet<ElementInfoCS> set = new HashSet<ElementInfoCS>();
            foreach (DataGridViewRow row in from row in source select row)
            {
                if (bidBrowser.dataGridView.Columns.Contains("ZALTEZAElementHid") && !(row.Cells["ZALTEZAElementHid"].Value is DBNull))
                {
                    ElementInfoCS item = (ElementInfoCS)row.Cells["ZALTEZAElementHid"].Value;
                    set.Add(item);
                }
            }
            return set;
        }
        /// <summary>
        /// Like GetSelectedElementInfoCSs, but it returns the Revit elements and skips wrappers
        /// whose Element is null.
        /// </summary>
        public List<Element> GetSelectedElements()
        {
            IEnumerable<DataGridViewRow> source = (from cell in bidBrowser.dataGridView.SelectedCells.Cast<DataGridViewCell>()
                                                   select cell.OwningRow).Distinct<DataGridViewRow>();
            List<Element> list = new List<Element>();
            foreach (DataGridViewRow row in from row in source select row)
            {
                if (bidBrowser.dataGridView.Columns.Contains("ZALTEZAElementHid") && !(row.Cells["ZALTEZAElementHid"].Value is DBNull))
                {
                    ElementInfoCS myE = (ElementInfoCS)row.Cells["ZALTEZAElementHid"].Value;
                    if (myE.Element != null) list.Add(myE.Element);
                }
            }
            return list;
        }
        public List<Element> GetGridViewElements()
        {
            List<Element> list = new List<Element>();

            foreach (DataGridViewRow row in bidBrowser.dataGridView.Rows)
            {
                // Each row is guarded on its own, so one unreadable row is left out without
                // stopping the scan.
                try
                {
                    if (bidBrowser.dataGridView.Columns.Contains("ZALTEZAElementHid") && !(row.Cells["ZALTEZAElementHid"].Value is DBNull))
                    {
                        ElementInfoCS myE = (ElementInfoCS)row.Cells["ZALTEZAElementHid"].Value;
                        if (myE.Element != null) list.Add(myE.Element);
                    }
                }
                catch { }
            }
            return list;
        }
        /// <summary>
        /// Replaces the Revit selection with the elements of the grid rows. A failed Add skips only
        /// that element, and any other failure goes to the debug output.
        /// </summary>
        public virtual void SelectGridViewElementsInRevit()
        {
            try
            {
                List<Element> elements = GetGridViewElements();
                wrapedCommandData.commandData.Application.ActiveUIDocument.Selection.Elements.Clear();

                foreach (Element item in elements)
                {
                    try
                    {
                        wrapedCommandData.commandData.Application.ActiveUIDocument.Selection.Elements.Add(item);
                    }
                    catch { }
                }


            }
            catch (Exception exception)
            {
                DebugUtilities.WriteLine(" aaaa  ", exception);
            }
        }
        /// <summary>
        /// Same as SelectGridViewElementsInRevit, but it takes the full list from GetAllElements
        /// instead of the grid rows.
        /// </summary>
        public virtual void SelectAllElementsInRevit()
        {
            try
            {
                List<ElementInfoCS> elements = GetAllElements();
                wrapedCommandData.commandData.Application.ActiveUIDocument.Selection.Elements.Clear();
                foreach (ElementInfoCS item in elements)
                {
                    try
                    {
                        wrapedCommandData.commandData.Application.ActiveUIDocument.Selection.Elements.Add(item.Element);
                    }
                    catch { }
                }


            }
            catch (Exception exception)
            {
                DebugUtilities.WriteLine(" aaaa  ", exception);
            }
        }

        /// <summary>
        /// Same unwrapping rules as GetSelectedElementInfoCSs, applied to every grid row instead of
        /// the selected ones.
        /// </summary>
        public HashSet<ElementInfoCS> GetCurrentGridViewRows()
        {
            HashSet<ElementInfoCS> selectedElements = new HashSet<ElementInfoCS>();
            foreach (DataGridViewRow row in bidBrowser.dataGridView.Rows)
            {
                if (bidBrowser.dataGridView.Columns.Contains("ZALTEZAElementHid") && !(row.Cells["ZALTEZAElementHid"].Value is DBNull))
                {
                    ElementInfoCS item = (ElementInfoCS)row.Cells["ZALTEZAElementHid"].Value;
                    selectedElements.Add(item);
                }
            }
            return selectedElements;
        }

        /// <summary>
        /// Appends each hidden column name to selectedParameters only if it is absent, so calling
        /// this again adds no duplicates.
        /// </summary>
        protected void AddSpecialColumns()
        {
            if (!selectedParameters.Contains("ZALTEZAElementHid"))
            {
                selectedParameters.Add("ZALTEZAElementHid");
            }
            if (!selectedParameters.Contains("ZALTEZAElementHIDParameters"))
            {
                selectedParameters.Add("ZALTEZAElementHIDParameters");
            }
        }

        /// <summary>
        /// Uses _specifiedParametersFileName when it is set and "SelectedParameters.xml" otherwise;
        /// LoadSelectedParameters follows the same rule, so a save and a later load use the same
        /// file.
        /// </summary>
        protected void SaveSelectedParameters(List<ParameterInfo> selectedParameters)
        {
            if (string.IsNullOrEmpty(_specifiedParametersFileName))
            {
                ApplicationData.SerializeXml(selectedParameters, "SelectedParameters.xml");
            }
            else
            {
                ApplicationData.SerializeXml(selectedParameters, _specifiedParametersFileName);
            }
        }
        public List<ParameterInfo> LoadSelectedParameters()
        {
            if (string.IsNullOrEmpty(_specifiedParametersFileName))
            {
                return (List<ParameterInfo>)ApplicationData.DeserializeXml(typeof(List<ParameterInfo>), "SelectedParameters.xml");
            }
            return (List<ParameterInfo>)ApplicationData.DeserializeXml(typeof(List<ParameterInfo>), _specifiedParametersFileName);
        }

        /// <summary>
        /// Writes to the given file name with no default substitution.
        /// </summary>
        public static void SaveSelectedParameters(List<ParameterInfo> selectedParameters, string fileName)
        {
            ApplicationData.SerializeXml(selectedParameters, fileName);
        }

        /// <summary>
        /// Sets localized header texts. The saved parameter list is loaded only on the first call,
        /// while _selectedParametersInfoList is null. A header changes only when its entry has a
        /// localization code and a column of that name exists, and grouping parameters follow the
        /// same rule, skipping null entries.
        /// </summary>
        public void SetGridMultiLanguage()
        {
            DataGridView dataGridView = bidBrowser.dataGridView;
            if (_selectedParametersInfoList == null)
            {
                _selectedParametersInfoList = LoadSelectedParameters();
            }
            if (_selectedParametersInfoList != null)
            {
                foreach (ParameterInfo pi in _selectedParametersInfoList)
                {
                    if (!(string.IsNullOrEmpty(pi.mlCode)) && dataGridView.Columns.Contains(pi.Name))
                    {
                        dataGridView.Columns[pi.Name].HeaderText = Localization.GetString(pi.mlCode);
                    }
                }
            }
            if (groupingParameters != null)
            {
                foreach (KeyValuePair<string, ParameterInfo> pi in groupingParameters)
                {
                    if (pi.Value != null)
                    {
                        if (!string.IsNullOrEmpty(pi.Value.mlCode) && dataGridView.Columns.Contains(pi.Value.Name))
                        {
                            dataGridView.Columns[pi.Value.Name].HeaderText = Localization.GetString(pi.Value.mlCode);
                        }
                    }
                }
            }
        }

        public DataTable GetDataTable()
        {
            return _dataTable;
        }



        /// <summary>
        /// Returns the first row whose wrapper has the same FullId, or null. It reads the hidden
        /// column by name, so that column must exist in the grid.
        /// </summary>
        public DataGridViewRow GetRow(ElementInfoCS elementInfo)
        {
            foreach (DataGridViewRow row in bidBrowser.dataGridView.Rows)
            {
                ElementInfoCS element = row.Cells["ZALTEZAElementHid"].Value as ElementInfoCS;
                if ((element != null) && (element.FullId == elementInfo.FullId))
                {
                    return row;
                }
            }
            return null;
        }
        /// <summary>
        /// Matches rows by the Revit element's UniqueId instead of FullId, and also returns the
        /// first match or null.
        /// </summary>
        public DataGridViewRow GetRow(Element element)
        {
            foreach (DataGridViewRow row in bidBrowser.dataGridView.Rows)
            {
                ElementInfoCS elementInfo = row.Cells["ZALTEZAElementHid"].Value as ElementInfoCS;
                if ((elementInfo != null) && (element.UniqueId == elementInfo.Element.UniqueId))
                {
                    return row;
                }
            }
            return null;
        }

        /// <summary>
        /// Replaces selectedElements with the wrappers of every grid row. Cells that hold no
        /// ElementInfoCS give null through the as cast, and a failing row is written to the debug
        /// output without stopping the loop.
        /// </summary>
        public void SetSelectedElements()
        {
            this.selectedElements = new HashSet<ElementInfoCS>();
            foreach (DataGridViewRow row in bidBrowser.dataGridView.Rows)
            {
                try
                {
                    ElementInfoCS element = row.Cells["ZALTEZAElementHid"].Value as ElementInfoCS;
                    selectedElements.Add(element);
                }
                catch (Exception ex)
                {
                    DebugUtilities.WriteLine(" aaaaa ", ex);
                }
            }
        }

        public Dictionary<string, ParameterInfo> GetAllParameters()
        {
            return allParameters;
        }

        public List<ElementInfoCS> GetAllElements()
        {
            return _allElements;
        }

        /// <summary>
        /// Maps category integer ids to categories, keeping the first category seen for each id. An
        /// element whose category cannot be read is skipped, and the method returns null if the
        /// loop itself fails, for example on a null element list.
        /// </summary>
        public Dictionary<int, Category> GetAllElementsCategories()
        {

            try
            {
                Dictionary<int, Category> Categories = new Dictionary<int, Category>();
                List<ElementInfoCS> listOfElements = GetAllElements();

                foreach (ElementInfoCS item in listOfElements)
                {
                    try
                    {
                        if (!Categories.ContainsKey(item.Element.Category.Id.IntegerValue))
                        {
                            Categories.Add(item.Element.Category.Id.IntegerValue, item.Element.Category);
                        }
                    }
                    catch { }
                }
                return Categories;
            }
            catch { }
            return null;
        }

        /// <summary>
        /// The row count arrives boxed in the sender position. A value that is not an int fails the
        /// cast, and the label keeps its old text.
        /// </summary>
        public void SetRowsCountCallBack(object rowCount, EventArgs e)
        {
            try
            {
                labelNumberOfRowsValue.Text = ((int)rowCount).ToString();
            }
            catch { }
        }
        /// <summary>
        /// Rebuilds the grid data from _allElements, first extracting new elements when asked to.
        /// It returns false when no table is built, and then the browser is not reinitialized.
        /// </summary>
        public virtual bool RefreshAllData(bool extractNewElements = false)
        {
            if (extractNewElements)
            {
                ExtractNewElementsForUpdate();
            }
            allParameters = new Dictionary<string, ParameterInfo>();
            hiddenColumns = new HashSet<string>();
            // commonParameters starts as a copy of the empty allParameters; BuildTable fills both
            // through ref below.
            commonParameters = new Dictionary<string, ParameterInfo>(allParameters);
            groupingParameters = new Dictionary<string, ParameterInfo>();
            ElementsToDataTable table = new ElementsToDataTable(false);
            for (int i = 0; i < this._allElements.Count; i++)
            {

                CategoryNames.Add(_allElements[i].Category);
            }
            // With exactly one category, CategoryName becomes " - " plus that category, and with
            // several it is emptied. With none, both fields keep their earlier values.
            if (CategoryNames.Count == 1)
            {
                CategoryName = " - " + CategoryNames.ElementAt(0);
                _isMultipleCategories = false;
            }
            else if (CategoryNames.Count > 1)
            {
                CategoryName = "";
                _isMultipleCategories = true;
            }
            // BuildTable fills the parameter, hidden column and grouping collections by reference,
            // so they must be reset, as above, before this call.
            _dataTable = table.BuildTable(_allElements, hiddenColumns, ref allParameters, ref commonParameters, _allDocuments, false, true, ref groupingParameters);
            if (_dataTable == null) { return false; }
            bidBrowser.Init(wrapedCommandData.commandData, _dataTable, selectedParameters, (BidBrowserControler)controler);
            return true;
        }
    }
}
