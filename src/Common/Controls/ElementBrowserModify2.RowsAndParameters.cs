/*
 * Connects the browser grid to Revit elements and to the chosen parameter columns. Each grid row
 * carries its ElementInfoCS in the hidden ZALTEZAElementHid column, and most members here read
 * that cell to turn selected cells or all rows back into model elements, or to push them into the
 * Revit selection. miCalculateValue_Click_NEW finds a target parameter and builds a matrix of
 * source parameter values with one entry per element. It shows the CalculateValue dialog and
 * writes the returned values back element by element. RefreshAllData rebuilds _dataTable from
 * _allElements, resets the parameter dictionaries, then initialises bidBrowser and creates the
 * element manager once. The chosen columns are saved to and loaded from XML, and their headers are
 * localised from each ParameterInfo's mlCode.
 */
using System;
using System.Data;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using PelreLia.Revit.BID.LorroZo.Utilities;
using PelreLia.Revit.BID.LorroZo.Common;

using SortMark = PelreLia.Revit.BID.LorroZo.Common.Controls.SortMark;
using System.Collections;
using PelreLia.Revit.BID.LorroZo.CalculateValue;
using System.Globalization;
using MyUnit = PelreLia.Revit.BID.LorroZo.Common.MyUnit;
using PelreLia.Revit.BID.LorroZo.Common.Controls.Modify2MenuCommands;


namespace PelreLia.Revit.BID.LorroZo.Common.Controls
{
    public partial class ElementBrowserModify2 : UserControl
    {
        /// <summary>
        /// Runs the calculate-value command: it picks a target parameter, gathers candidate
        /// parameter values for every element, lets the dialog compute one value per element, and
        /// writes those values into the target parameter.
        /// </summary>
        private void miCalculateValue_Click_NEW(object sender, EventArgs e)
        {
            string _selectedParameterName = null;
            List<Element> _allElements = null;
            DataGridView _dataGridView = bidBrowser.DataGridView;
            bool _isInstance;
            Category _elementCategory = null;

            // The helper fills in the instance flag, category, parameter name, element list and
            // grid from the current grid state. Nothing happens unless it returns true.
            if (CopyHostElementMarkCommand.CopyHostElementMarkGetDataFromDataGridREFACTORED(
                out _isInstance,
                ref _elementCategory,
                ref _selectedParameterName,
                ref _allElements,
                ref _dataGridView,
                commandData.Application.ActiveUIDocument.Document))
            {
                // For instance parameters, the helper's name is replaced by the user's pick from a
                // list of visible, writable Text parameters of the category. An empty or blank
                // pick ends the command on the next line.
                if (_isInstance)
                {
                    _selectedParameterName = SortMark.InstaceTextParametersGetter.GetAllVisibleNotReadOnlyParameters(commandData.Application.ActiveUIDocument.Document, _elementCategory, "", ParameterType.Text, Ac.Mui.Localization.GetString("globalCaptionSelectWhereToCopy"));
                }

                if (string.IsNullOrWhiteSpace(_selectedParameterName)) return;

                // A single element is widened to every element that
                // GetAllElementsAsElementsForCategory returns for the category id. The calculation
                // then covers the whole category instead of one row.
                if (_allElements.Count == 1)
                {
                    _allElements = GetAllElementsAsElementsForCategory(_elementCategory.Id.IntegerValue);
                }

                if (_allElements != null)
                {
                    try
                    {
                        // The first element is the reference for parameter lookup. The storage
                        // type of its target parameter decides which source parameters are offered
                        // and which type the dialog produces.
                        Element FirstElement = _allElements[0];


                        Parameter param = ElementInfoCS.GetParameter(FirstElement, _selectedParameterName);
                        Parameter param2 = ElementInfoCS.GetParameter(FirstElement, _selectedParameterName);


                        Element Type = ElementInfoCS.GetObjectTypeAsElement(FirstElement);

                        // Any exception raised while reading the type element's parameter is
                        // swallowed here, so the calculation goes on either way.
                        if (Type != null)
                        {
                            try
                            {
                                Parameter param3 = ElementInfoCS.GetParameter(Type, _selectedParameterName);
                                if (param3 != null)
                                {
                                    var pp5 = ElementInfoCS.GetParameter(Type, _selectedParameterName).StorageType;
                                    var pp6 = ElementInfoCS.GetParameter(Type, _selectedParameterName).StorageType;
                                }
                            }
                            catch
                            {

                            }

                        }



                        if (param != null)
                        {
                            List<List<object>> listAllParametersValuesInView = new List<List<object>>();

                            List<KeyValuePair<string, object>> tmpNewListAllParametersValuesInView = new List<KeyValuePair<string, object>>();

                            // The category from the helper is preferred. When it is null, the
                            // first element's category decides which parameters are listed.
                            if (_elementCategory != null)
                            {
                                tmpNewListAllParametersValuesInView =
                                SortMark.InstaceTextParametersGetter.
                                GetAllVisibleInstanceParametersCalculateValue(
                                    commandData.Application.ActiveUIDocument.Document,
                                    _elementCategory, param2.StorageType, true);

                            }
                            else
                            {
                                tmpNewListAllParametersValuesInView =
                                SortMark.InstaceTextParametersGetter.
                                GetAllVisibleInstanceParametersCalculateValue
                                (
                                    commandData.Application.ActiveUIDocument.Document,
                                    FirstElement.Category, param2.StorageType, true);
                            }


                            // Builds a matrix with one inner list per candidate parameter and one
                            // entry per element, in _allElements order. For example, 3 candidate
                            // parameters and 4 elements give 3 lists of 4 values each.
                            object oValue = null;

                            for (int i = 0; i <= tmpNewListAllParametersValuesInView.Count - 1; i++)
                            {

                                List<object> elementsListWithParametersV2 = new List<object>();



                                foreach (var ElementSelected in _allElements)
                                {
                                    oValue = null;

                                    // The instance parameter is tried first. When the element has
                                    // none under that name, the same name is looked up on its type
                                    // element.
                                    Parameter two = ElementInfoCS.GetParameter(ElementSelected, tmpNewListAllParametersValuesInView[i].Key);
                                    if (two == null)
                                    {
                                        var TypeCurrentSelectedElement = MyElement.GetObjectTypeAsElement(ElementSelected);

                                        two = ElementInfoCS.GetParameter(TypeCurrentSelectedElement, tmpNewListAllParametersValuesInView[i].Key);
                                    }


                                    if (two != null)
                                    {

                                        // Double values are converted out of internal API units
                                        // with rounding, so the dialog shows display-unit numbers.
                                        // Other storage types pass their value through unchanged.
                                        if (two.StorageType == StorageType.Double)
                                        {
                                            oValue = MyUnit.CovertFromApiWithRounding(two);

                                        }
                                        else
                                        {
                                            oValue = ElementInfoCS.GetParameterValue(two);
                                        }


                                    }

                                    // A missing parameter or value becomes DBNull, so every inner
                                    // list keeps exactly one entry per element and stays aligned
                                    // by index.
                                    if (oValue == null)
                                    {
                                        oValue = System.DBNull.Value;
                                    }

                                    elementsListWithParametersV2.Add(oValue);

                                }

                                listAllParametersValuesInView.Add(elementsListWithParametersV2);

                            }




                            // The dialog receives the candidate parameter names and values, the
                            // value matrix, and the target storage type that its results must
                            // match.
                            CalculateValue.CalculateValue calculateValueForm =
                                new CalculateValue.CalculateValue(tmpNewListAllParametersValuesInView, listAllParametersValuesInView,
                                param2.StorageType);


                            // The model is written only when the user confirms with OK. Cancelling
                            // leaves elements, columns and grid untouched.
                            if (calculateValueForm.ShowDialog() == DialogResult.OK)
                            {

                                // Makes sure the target parameter is a known parameter and a
                                // selected column, so the refresh at the end can show it.
                                AddToAllParametersIfNeeded(_selectedParameterName, new List<Element>() { FirstElement });
                                AddToSelectedParameters(_selectedParameterName);


                                // SelectedCalculatedValues is read by element position. ii follows
                                // the position in _allElements.
                                List<object> calcValuesList = calculateValueForm.SelectedCalculatedValues;

                                int ii = 0;
                                foreach (var ElementSelected in _allElements)
                                {
                                    Parameter originals = ElementInfoCS.GetParameter(ElementSelected, _selectedParameterName);
                                    // Elements without the target parameter are skipped. ii is
                                    // still advanced, so later elements keep reading their own
                                    // entry.
                                    if (originals == null)
                                    {
                                        ii++;
                                        continue;
                                    }

                                    // The generic setter is applied first. The switch below then
                                    // sets the value again according to the parameter's storage
                                    // type.
                                    ElementInfoCS.SetParameterValue(originals, calcValuesList[ii]);

                                    switch (originals.StorageType)
                                    {


                                        case StorageType.Integer:

                                            try
                                            {
                                                double pInt = 0;

                                                string vIntCopy = calcValuesList[ii].ToString();
                                                // When the culture's group separator is a comma,
                                                // commas are stripped before parsing. For example,
                                                // "1,234.6" becomes "1234.6".
                                                if (CultureInfo.CurrentCulture.NumberFormat.NumberGroupSeparator == ",")
                                                {
                                                    vIntCopy = vIntCopy.Replace(",", "");
                                                }

                                                if (double.TryParse(vIntCopy, out pInt))
                                                {
                                                    // Math.Round uses banker's rounding by default, so
                                                    // 1234.6 becomes 1235 and 2.5 becomes 2 before the
                                                    // cast to int.
                                                    pInt = System.Math.Round(pInt, 0);

                                                    int vInt = (int)pInt;

                                                    // A value that fails to parse skips this Set, and
                                                    // exceptions are swallowed, so only the generic set
                                                    // from above applies.
                                                    originals.Set(vInt);
                                                }

                                            }
                                            catch { }

                                            break;
                                        case StorageType.Double:

                                            try
                                            {
                                                double pDouble = 0;

                                                string vDoubleCopy = calcValuesList[ii].ToString();
                                                if (CultureInfo.CurrentCulture.NumberFormat.NumberGroupSeparator == ",")
                                                {
                                                    vDoubleCopy = vDoubleCopy.Replace(",", "");
                                                }

                                                if (double.TryParse(vDoubleCopy, out pDouble))
                                                {
                                                    // The parsed number is in display units. It is
                                                    // converted to internal units using the parameter's
                                                    // DisplayUnitType before it is stored.
                                                    pDouble = MyUnit.CovertToAPI(pDouble, originals.DisplayUnitType);

                                                    originals.Set(pDouble);
                                                }

                                            }
                                            catch { }

                                            break;
                                        case StorageType.String:

                                            // The "as" cast yields null for anything that is not a
                                            // string, and that null is what gets passed to Set.
                                            originals.Set(calcValuesList[ii] as string);


                                            break;

                                        case StorageType.ElementId:

                                            // Likewise, a value that is not an ElementId reaches
                                            // Set as null.
                                            originals.Set(calcValuesList[ii] as ElementId);


                                            break;
                                        default:

                                            break;
                                    }

                                    ii++;


                                }


                                // Redraws the grid for the changed column so the new values become
                                // visible.
                                RefreshDataLIGHT(_selectedParameterName, null, true);

                            }



                        }

                    }
                    catch (Exception k)
                    {
                        // Any exception in the calculation or write-back is shown to the user in a
                        // localised error box.
                        MessageBox.Show(k.Message, Ac.Mui.Localization.GetString("messageBoxCaptionMessage"), MessageBoxButtons.OK, MessageBoxIcon.Error);

                    }

                }


            }

        }



        /// <summary>
        /// Returns true only when every selected element is in the Structural Framing category. At
        /// the first element of another category, it hides the Define Connections menu item and
        /// returns false. An empty set returns true. When miDefineConnections is null the condition
        /// never holds, so the result is true whatever the categories are.
        /// </summary>
        private bool ManageDefineConnectionActivation(HashSet<ElementInfoCS> selectedElements)
        {
            for (int i = 0; i < selectedElements.Count; i++)
            {
                if(selectedElements.ElementAt(i).Element.Category.Id.IntegerValue != (int)BuiltInCategory.OST_StructuralFraming && miDefineConnections != null)
                {
                    miDefineConnections.Visible = false;
                    return false;
                }
            }

            return true;
        }


        /// <summary>
        /// The incoming list is ignored and replaced. With no elements, the result is a
        /// string-based Name column and a Mark column. Otherwise the columns are chosen from the
        /// first element that exposes Mark or Name.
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

                    Parameter markParam = null;
                    Parameter nameParam = null;
                    bool isTypeElement = true;
                    // nameParam is kept across iterations while markParam is read again for each
                    // element. The loop stops at the first element that has either one.
                    foreach (ElementInfoCS elInfo in _allElements)
                    {

                        if (elInfo != null && elInfo.Element != null)
                        {
                            markParam = elInfo.Element.get_Parameter("Mark");
                            if (nameParam == null)
                            {
                                nameParam = elInfo.Element.get_Parameter("Name");
                                // When the element has no Name, the family symbol's Name is used
                                // instead. In that case isTypeElement is set to false, and that
                                // flag is passed to the Name ParameterInfo.
                                if(nameParam == null && elInfo.Element is FamilyInstance)
                                {
                                    FamilyInstance famInst = elInfo.Element as FamilyInstance;
                                    if (famInst != null && famInst.Symbol != null)
                                    {
                                        nameParam = famInst.Symbol.get_Parameter("Name");
                                        if (nameParam != null)
                                            isTypeElement = false;
                                    }
                                }
                            }
                            if (markParam != null || nameParam != null)
                                break;
                        }

                    }

                    // Both found gives Name plus Mark built from the real parameters. Name alone
                    // gives Name. Mark alone or neither gives the string-based Mark column.
                    if (markParam != null && nameParam != null)
                    {
                        list.Add(new ParameterInfo(nameParam, isTypeElement));
                        list.Add(new ParameterInfo(markParam, true));
                    }
                    else if (markParam == null && nameParam != null)
                    {
                        list.Add(new ParameterInfo(nameParam, isTypeElement));
                    }
                    else if (markParam != null && nameParam == null)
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
                // Any failure during the scan falls back to a single Mark column.
                list = new List<ParameterInfo>();
                list.Add(new ParameterInfo("Mark", StorageType.String, "globalCaptionMark"));
            }

            return list;
        }


        /// <summary>
        /// Copies the selected ElementInfoCS set into a list. The order follows the HashSet's
        /// enumeration, not the order of the grid rows.
        /// </summary>
        public List<ElementInfoCS> GetSelectedElementInfoCSList()
        {

            var selectedElementHidList = GetSelectedElementInfoCSs();
            List<ElementInfoCS> resultList = new List<ElementInfoCS>();

            foreach (var elInfo in selectedElementHidList)
            {
                resultList.Add(elInfo);
            }

            return resultList;
        }


        public List<DataGridViewColumn> GetSelectedColumns()
        {
            List<DataGridViewColumn> selectedColumns = new List<DataGridViewColumn>();
            // Each column with at least one selected cell appears once, however many of its cells
            // are selected.
            IEnumerable<DataGridViewColumn> nameList = bidBrowser.dataGridView.SelectedCells.Cast<DataGridViewCell>().Select(cel => cel.OwningColumn).Distinct();

            foreach (DataGridViewColumn selectedColumn in nameList)
            {
                selectedColumns.Add(selectedColumn);
            }

            return selectedColumns;
        }

        public List<DataGridViewRow> GetAllRows()
        {
            List<DataGridViewRow> nameList = bidBrowser.dataGridView.Rows.Cast<DataGridViewRow>().Distinct().ToList();

            return nameList;
        }

        public List<DataGridViewRow> GetSelectedRows()
        {
            // Gives one entry per row that holds a selected cell, whatever cells were clicked.
            IEnumerable<DataGridViewRow> nameList = bidBrowser.dataGridView.SelectedCells.Cast<DataGridViewCell>().Select(cel => cel.OwningRow).Distinct();
            var nameListV2 = nameList.ToList();

            return nameListV2;
        }



        public HashSet<ElementInfoCS> GetSelectedElementInfoCSs()
        {
            
            // Selected cells are collapsed to their rows first, so selecting several cells in one
            // row yields that row once.
            IEnumerable<DataGridViewRow> nameList = bidBrowser.dataGridView.SelectedCells.Cast<DataGridViewCell>().Select(cel => cel.OwningRow).Distinct();



            // The HashSet also drops repeated ElementInfoCS values that appear in more than one
            // selected row.
            HashSet<ElementInfoCS> list = new HashSet<ElementInfoCS>();
            foreach (DataGridViewRow selectedRow in nameList)
            {
                // The hidden ZALTEZAElementHid column holds the ElementInfoCS for each row; without it
                // nothing can be mapped back to the model.
                if (bidBrowser.dataGridView.Columns.Contains("ZALTEZAElementHid") &&
                    !(selectedRow.Cells["ZALTEZAElementHid"].Value is System.DBNull))
                {
                    ElementInfoCS cID = (ElementInfoCS)selectedRow.Cells["ZALTEZAElementHid"].Value;
                    list.Add(cID);
                }
            }

            return list;

        }

        /// <summary>
        /// Same selection walk as GetSelectedElementInfoCSs, but it returns the Revit Element.
        /// Entries whose Element is null are left out.
        /// </summary>
        public List<Element> GetSelectedElements()
        {

            IEnumerable<DataGridViewRow> nameList = bidBrowser.dataGridView.SelectedCells.Cast<DataGridViewCell>().Select(cel => cel.OwningRow).Distinct();



            List<Element> list = new List<Element>();
            foreach (DataGridViewRow selectedRow in nameList)
            {
                if (bidBrowser.dataGridView.Columns.Contains("ZALTEZAElementHid") &&
                    !(selectedRow.Cells["ZALTEZAElementHid"].Value is System.DBNull))
                {
                    ElementInfoCS cID = (ElementInfoCS)selectedRow.Cells["ZALTEZAElementHid"].Value;
                    if (cID.Element != null)
                        list.Add(cID.Element);
                }
            }

            return list;

        }

        /// <summary>
        /// Walks every grid row, not just the selection. A failure on one row is swallowed, so only
        /// that row is skipped.
        /// </summary>
        public List<Element> GetGridViewElements()
        {
            List<Element> result = new List<Element>();
            foreach (DataGridViewRow row in bidBrowser.dataGridView.Rows)
            {
                try
                {
                    if (bidBrowser.dataGridView.Columns.Contains("ZALTEZAElementHid") && !(row.Cells["ZALTEZAElementHid"].Value is System.DBNull))
                    {
                        ElementInfoCS cID = (ElementInfoCS)row.Cells["ZALTEZAElementHid"].Value;
                        if (cID.Element != null)
                            result.Add(cID.Element);
                    }
                }
                catch { }
            }
            return result;
        }

        /// <summary>
        /// Replaces the Revit selection with the elements in the grid rows. An element that cannot
        /// be added is skipped, and any other failure is only logged.
        /// </summary>
        public virtual void SelectGridViewElementsInRevit()
        {
            try
            {
                List<Element> elements = GetGridViewElements();
                commandData.Application.ActiveUIDocument.Selection.Elements.Clear();
                foreach (Element element in elements)
                {
                    try
                    {
                        commandData.Application.ActiveUIDocument.Selection.Elements.Add(element);
                    }
                    catch { }
                }
            }
            catch(Exception f)
            {
                DebugUtilities.WriteLine(" aaaa  ", f);
            }
        }

        /// <summary>
        /// Like SelectGridViewElementsInRevit, but it takes its elements from _allElements instead
        /// of reading the grid rows.
        /// </summary>
        public virtual void SelectAllElementsInRevit()
        {
            try
            {
                List<ElementInfoCS> elements = GetAllElements();
                commandData.Application.ActiveUIDocument.Selection.Elements.Clear();
                foreach (ElementInfoCS element in elements)
                {
                    try
                    {
                        commandData.Application.ActiveUIDocument.Selection.Elements.Add(element.Element);
                    }
                    catch { }
                }
            }
            catch (Exception f)
            {
                DebugUtilities.WriteLine(" aaaa  ", f);
            }
        }

        /// <summary>
        /// session unique element info for current grid, it is different from RowWithElement
        /// </summary>
        public HashSet<ElementInfoCS> GetCurrentGridViewRows()
        {
            // Collects one entry per distinct ElementInfoCS across all rows. Rows whose hidden
            // cell is DBNull are skipped.
            HashSet<ElementInfoCS> result = new HashSet<ElementInfoCS>();
            foreach (DataGridViewRow row in bidBrowser.dataGridView.Rows)
            {
                if (bidBrowser.dataGridView.Columns.Contains("ZALTEZAElementHid") && !(row.Cells["ZALTEZAElementHid"].Value is System.DBNull))
                {
                    ElementInfoCS cID = (ElementInfoCS)row.Cells["ZALTEZAElementHid"].Value;
                    result.Add(cID);
                }
            }
            return result;
        }


        /// <summary>
        /// Adds the two hidden column names to selectedParameters only when they are missing, so
        /// repeated calls add no duplicates.
        /// </summary>
        protected void AddSpecialColumns()
        {
            if (!selectedParameters.Contains("ZALTEZAElementHid"))
                selectedParameters.Add("ZALTEZAElementHid");
            if (!selectedParameters.Contains("ZALTEZAElementHIDParameters"))
                selectedParameters.Add("ZALTEZAElementHIDParameters");

        }


        /// <summary>
        /// A null or empty _specifiedParametersFileName falls back to "SelectedParameters.xml".
        /// LoadSelectedParameters uses the same rule, so what is saved is read back from the same
        /// file.
        /// </summary>
        public void SaveSelectedParameters(List<ParameterInfo> selectedParameters)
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
                // The deserialised object is cast to List<ParameterInfo>. The file must therefore
                // hold that type as written by SaveSelectedParameters.
                return (List<ParameterInfo>)ApplicationData.DeserializeXml(typeof(List<ParameterInfo>), "SelectedParameters.xml");
            }
            else
            {
                return (List<ParameterInfo>)ApplicationData.DeserializeXml(typeof(List<ParameterInfo>), _specifiedParametersFileName);
            }
        }

        /// <summary>
        /// The static overload writes to an explicit file name and ignores any file name set on an
        /// instance.
        /// </summary>
        public static void SaveSelectedParameters(List<ParameterInfo> selectedParameters, string fileName)
        {
            ApplicationData.SerializeXml(selectedParameters, fileName);
        }

        /// <summary>
        /// change colums headers to current localization language.
        /// </summary>
        public void SetGridMultiLanguage()
        {

            DataGridView d_Grid = bidBrowser.dataGridView;

            // load parameters
            if (_selectedParametersInfoList == null)
            {
                // Saved parameters are loaded lazily, only when none are held yet, so a list
                // already in memory takes precedence over the file.
                _selectedParametersInfoList = LoadSelectedParameters();
            }
            if (_selectedParametersInfoList != null)
            {
                foreach (ParameterInfo paramInfo in _selectedParametersInfoList)
                {
                    // Only columns that exist in the grid and have a localisation code get a new
                    // header. All other headers stay as they are.
                    if (!string.IsNullOrEmpty(paramInfo.mlCode) &&
                    d_Grid.Columns.Contains(paramInfo.Name))
                    {
                        d_Grid.Columns[paramInfo.Name].HeaderText = Ac.Mui.Localization.GetString(paramInfo.mlCode);
                    }
                }
            }

            // Grouping columns are relabelled with the same rule. Entries with a null
            // ParameterInfo are skipped.
            if (groupingParameters != null)
            {
                foreach (KeyValuePair<string, ParameterInfo> pair in groupingParameters)
                {
                    if (pair.Value != null &&
                        !string.IsNullOrEmpty(pair.Value.mlCode) &&
                        d_Grid.Columns.Contains(pair.Value.Name))
                    {
                        d_Grid.Columns[pair.Value.Name].HeaderText = Ac.Mui.Localization.GetString(pair.Value.mlCode);
                    }
                }
            }


        }


        public System.Data.DataTable GetDataTable()
        {
            return _dataTable;
        }


        /// <summary>
        /// Scans the rows in order and matches on FullId. It returns the first match, or null when
        /// there is none. It expects the hidden ZALTEZAElementHid column to exist.
        /// </summary>
        public DataGridViewRow GetRow(ElementInfoCS elementInfo)
        {
            foreach (DataGridViewRow r in bidBrowser.dataGridView.Rows)
            {
                ElementInfoCS tmp = r.Cells["ZALTEZAElementHid"].Value as ElementInfoCS;
                if (tmp != null && tmp.FullId == elementInfo.FullId)
                    return r;
            }
            return null;
        }

        /// <summary>
        /// Same scan, but it matches the Revit UniqueId of the row's element against the given
        /// element.
        /// </summary>
        public DataGridViewRow GetRow(Element element)
        {
            foreach (DataGridViewRow r in bidBrowser.dataGridView.Rows)
            {
                ElementInfoCS tmp = r.Cells["ZALTEZAElementHid"].Value as ElementInfoCS;
                if (tmp != null && element.UniqueId == tmp.Element.UniqueId)
                    return r;
            }
            return null;
        }


        /// <summary>
        /// used normally for delete rows
        /// </summary>
        public void SetSelectedElements()
        {
            // Rebuilds selectedElements from all grid rows, not from the selection. A row whose
            // hidden cell is not an ElementInfoCS adds a single null entry to the set.
            selectedElements = new HashSet<ElementInfoCS>();
            foreach (DataGridViewRow r in bidBrowser.dataGridView.Rows)
            {
                try
                {
                    ElementInfoCS elInfo = r.Cells["ZALTEZAElementHid"].Value as ElementInfoCS;
                    selectedElements.Add(elInfo);
                }
                catch (Exception e)
                {

                    DebugUtilities.WriteLine(" aaaaa ", e);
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
        /// Return dictionary of categories ID and categories
        /// </summary>
        public Dictionary<int, Category> GetAllElementsCategories()
        {
            // Maps each distinct category id to its Category, and the first element seen wins. An
            // element that throws, for example one with no category, is skipped by the inner
            // catch. A failure outside the loop returns null.
            Dictionary<int, Category> categories;
            try
            {
                categories = new Dictionary<int, Category>();
                var elements = GetAllElements();
                foreach (var element in elements)
                {
                    try
                    {
                        if (!categories.ContainsKey(element.Element.Category.Id.IntegerValue))
                        {
                            categories.Add(element.Element.Category.Id.IntegerValue, element.Element.Category);
                        }
                    }
                    catch { }
                }
                return categories;
            }
            catch { }
            return null;
        }

        public void SetRowsCountCallBack(object rowCount, EventArgs e)
        {
            try
            {
                // The sender is expected to be a boxed int. Anything else throws, the exception is
                // swallowed, and the label keeps its old text.
                labelNumberOfRowsValue.Text = ((int)rowCount).ToString();
            }
            catch
            {
            }
        }


        /// <summary>
        /// Rebuilds the grid's data. It optionally pulls in new elements, resets the parameter
        /// dictionaries, builds _dataTable, and then hands everything to bidBrowser. It returns
        /// false, leaving the grid untouched, when no table could be built.
        /// </summary>
        public virtual bool RefreshAllData(bool extractNewElements = false)
        {
            if (extractNewElements)
                ExtractNewElementsForUpdate();

            allParameters = new Dictionary<string, ParameterInfo>();
            hiddenColumns = new HashSet<string>();
            // commonParameters is copied from the freshly emptied allParameters, so it starts
            // empty and BuildTable fills it through its ref argument.
            commonParameters = new Dictionary<string, ParameterInfo>(allParameters);
            groupingParameters = new Dictionary<string, ParameterInfo>();

            ElementsToDataTable table = new ElementsToDataTable(false);


            for (int i = 0; i < _allElements.Count; i++)
            {
                CategoryNames.Add(_allElements[i].Category);
            }


            // With exactly one category the caption becomes " - " plus that name. With several it
            // is cleared and _isMultipleCategories is set. With none, both keep their previous
            // values.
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

            // BuildTable fills allParameters, commonParameters and groupingParameters through
            // their ref arguments while it builds the table.
            _dataTable = table.BuildTable(_allElements, hiddenColumns, ref allParameters, ref commonParameters, _allDocuments, false, true, ref groupingParameters);
            if (_dataTable == null)
                return false;


            if (bidBrowser != null && bidBrowser.treeViewController != null)
            {
                // Unique ids are added and duplicate rows removed only when a tree view controller
                // is present.
                AddUniqueIDandRemoveDublicatedRows(ref _dataTable);
            }


            // bidBrowser receives the new table together with the selected columns, the
            // controller, the elements and the documents.
            bidBrowser.Init(commandData, _dataTable, selectedParameters, (BidBrowserControler)controler, _allElements, _allDocuments);
            // The handler is removed before it is added, so it runs once however often this refreshes.
            bidBrowser.AfterConfigure -= new EventHandler(bidBrowser.FillMoreElementInfoIfNeeded);
            bidBrowser.AfterConfigure += new EventHandler(bidBrowser.FillMoreElementInfoIfNeeded);
            // The element manager is created, and its selection function generated, only on the
            // first refresh. Later refreshes reuse it.
            if (_bem == null)
            {
                _bem = new BidBrowserElementManagerModify2(bidBrowser, "ZALTEZAElementHid", commandData, pnDynamicSection);
                _bem.GenerateElementSelectionFunction();
            }

            return true;
        }
            
    }

}
