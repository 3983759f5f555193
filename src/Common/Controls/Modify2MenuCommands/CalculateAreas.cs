/*
 * Decides whether an area-calculation menu item applies to a selection, and gathers the inputs for
 * that calculation from a DataGridView. The two menu checks return true only when every element is
 * in the active UI document, has a category and belongs to the accepted categories; an empty list
 * gives false. The grid method works from the shape of the selection: one cell, one row, one
 * column, or a mixed set of rows. It turns rows into elements, and through its ref arguments it
 * fills in the category, the parameter name and the element list. When the chosen column cannot
 * serve, InstaceTextParametersGetter picks an area parameter. Any exception makes it return false.
 */
using System;
using System.Collections.Generic;
using Autodesk.Revit.DB;

using System.Windows.Forms;

using Autodesk.Revit.DB;

using PelreLia.Revit.BID.LorroZo.Common;
using PelreLia.Revit.BID.LorroZo.Common.Controls;
using PelreLia.Revit.BID.LorroZo.Common.Controls.SortMark;
using PelreLia.Revit.BID.LorroZo.Utilities;

namespace PelreLia.Revit.BID.LorroZo.Common.Controls.Modify2MenuCommands
{
    /// <summary>
    /// Класс, отвечающий за расчет площадей. Пункт модификации панели управления 2
    /// </summary>
    public class CalculateAreas
    {
        public static bool SetCalculateAreasMenu2(List<ElementInfoCS> elements, Autodesk.Revit.UI.ExternalCommandData commandData)
        {
            // i counts the elements in an accepted category; an element outside the active
            // document or without a category ends the loop at once with false.
            int i = 0;

            foreach (ElementInfoCS ef in elements)
            {
                if (!DocumentManager.IsActiveUIDocument(commandData.Application, ef.Element.Document))
                    return false;

                if (ef.Element.Category == null)
                    return false;

                // Windows, doors and generic models are accepted here. Example: two doors and one
                // wall give i = 2 against a count of 3, so the result is false.
                if (ef.Element.Category.Id.IntegerValue == (int)BuiltInCategory.OST_Windows || ef.Element.Category.Id.IntegerValue == (int)BuiltInCategory.OST_Doors || ef.Element.Category.Id.IntegerValue == (int)BuiltInCategory.OST_GenericModel)
                    i += 1;
            }

            // The i != 0 check makes an empty list return false even though 0 equals the count.
            if (i == elements.Count && i != 0)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Same check as the ElementInfoCS version, but over plain elements, and only windows and
        /// doors are accepted.
        /// </summary>
        public static bool SetCalculateAreasMenu(List<Element> elements, Autodesk.Revit.UI.ExternalCommandData commandData)
        {
            int i = 0;

            foreach (Element e in elements)
            {
                if (!DocumentManager.IsActiveUIDocument(commandData.Application, e.Document))
                    return false;

                if (e.Category == null)
                    return false;

                if (e.Category.Id.IntegerValue == (int)BuiltInCategory.OST_Windows || e.Category.Id.IntegerValue == (int)BuiltInCategory.OST_Doors)
                    i += 1;
            }

            if (i == elements.Count && i != 0)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Метод, комторый получаем из Grid View выделенные параметры для расчета Скоприрования ВОР
        /// </summary>
        public static bool CalculateAreasGetDataFromDataGrid(ref Category category, ref String parameterName, ref List<Element> elements, ref DataGridView dg, Document doc)
        {
            // This key name is handed to InstaceTextParametersGetter each time a substitute area
            // parameter is requested.
            string m_sKeyName = ConfigAppDomain.GetComponentName();
            try
            {
                // The branches are tried in this order, so one selected cell always takes this
                // path before the same-row test below could also match it.
                if (dg.SelectedCells.Count == 1)
                {
                    bool checkParameter = false;
                    Element element_new = null;
                    // elements is replaced with a new list for the caller, but category is not
                    // reset, so a category passed in survives when the row's element has none.
                    elements = new List<Element>();

                    // The parameter is looked up on the element by the selected column's Name.
                    parameterName = dg.Columns[dg.SelectedCells[0].ColumnIndex].Name;

                    DataGridViewRow dgr = dg.Rows[dg.SelectedCells[0].RowIndex];

                    element_new = Utils.GetElementFromDataGridRow(dg,dgr,doc);
                    if (element_new == null)
                        return false;

                    if (element_new.Category != null)
                        category = element_new.Category;

                    StorageType parameterStorageType = StorageType.None;

                    if (element_new != null)
                    {
                        Parameter p = element_new.get_Parameter(parameterName);

                        if (p != null)
                        {
                            // checkParameter marks the column's parameter as unsuitable, here
                            // because it is not of area type, so a different area parameter is
                            // chosen later.
                            if (p.Definition.ParameterType != ParameterType.Area)
                                checkParameter = true;

                            if (parameterStorageType == StorageType.None)
                                parameterStorageType = p.StorageType;

                            if (p.StorageType != parameterStorageType)
                                checkParameter = true;

                            // A read-only parameter still adds the element but also sets
                            // checkParameter, because its value cannot be written.
                            if (!p.IsReadOnly)
                            {
                                category = element_new.Category;
                                elements.Add(element_new);
                            }
                            else
                            {
                                elements.Add(element_new);
                                checkParameter = true;
                            }
                        }
                    }

                    if (category != null)
                    {
                        // An empty list means the element lacks the column parameter; this forces
                        // a substitute area parameter for the category.
                        if (elements.Count == 0)
                            checkParameter = true;

                        if (checkParameter == true)
                        {
                            parameterName = InstaceTextParametersGetter.GetParameter(doc, category, m_sKeyName, ParameterType.Area, "", 0, 0);
                        }

                        return true;
                    }
                    else
                    {
                        return false;
                    }
                }
                else if (dg.SelectedRows.Count == 1 || DataGridViewUtilities.IsSelectedCellsOnSameRow(dg.SelectedCells))
                {
                    Element element_new = null;
                    elements = new List<Element>();


                    // The row is taken from the first selected cell's RowIndex.
                    DataGridViewRow dgr = dg.Rows[dg.SelectedCells[0].RowIndex];

                    element_new = Utils.GetElementFromDataGridRow(dg, dgr, doc);
                    if (element_new == null)
                        return false;


                    if (element_new.Category != null)
                        category = element_new.Category;


                    if (category != null)
                    {
                        elements.Add(element_new);
                        // A whole-row selection names no column, so the area parameter always
                        // comes from the getter.
                        parameterName = InstaceTextParametersGetter.GetParameter(doc, category, m_sKeyName, ParameterType.Area, "", 0, 0);

                        return true;
                    }
                    else
                    {
                        return false;
                    }
                }
                else if (DataGridViewUtilities.IsSelectedCellsOnSameColumn(dg.SelectedCells))
                {
                    Element element_new = null;
                    bool checkParameter = false;

                    elements = new List<Element>();

                    // Every selected row is read through the column of the first selected cell.
                    parameterName = dg.Columns[dg.SelectedCells[0].ColumnIndex].Name;

                    List<DataGridViewRow> list_dgr = DataGridViewUtilities.GetSelectedRows(dg);

                    foreach (var dgr in list_dgr)
                    {
                        element_new = Utils.GetElementFromDataGridRow(dg, dgr, doc);
                        if (element_new != null)
                        {
                            if (element_new.Category != null)
                            {
                                // The first category found is kept, and an element of a different
                                // category aborts with false. Example: a door row and a window row
                                // in one column give false.
                                if (category == null)
                                    category = element_new.Category;
                                else if (category.Id != element_new.Category.Id)
                                    return false;
                            }

                            StorageType parameterStorageType = StorageType.None;

                            if (element_new != null)
                            {
                                Parameter p = element_new.get_Parameter(parameterName);

                                if (p != null)
                                {
                                    // checkParameter is never reset inside the loop, so one
                                    // unsuitable row makes the whole selection use the substitute
                                    // parameter.
                                    if (p.Definition.ParameterType != ParameterType.Area)
                                        checkParameter = true;

                                    if (parameterStorageType == StorageType.None)
                                        parameterStorageType = p.StorageType;

                                    if (p.StorageType != parameterStorageType)
                                        checkParameter = true;

                                    if (!p.IsReadOnly)
                                    {
                                        category = element_new.Category;
                                        elements.Add(element_new);
                                    }
                                    else
                                    {
                                        elements.Add(element_new);
                                        checkParameter = true;
                                    }
                                }
                            }
                        }
                    }

                    if (category != null)
                    {
                        if (elements.Count == 0)
                            checkParameter = true;

                        if (checkParameter == true)
                        {
                            parameterName = InstaceTextParametersGetter.GetParameter(doc, category, m_sKeyName, ParameterType.Area, "", 0, 0);
                        }

                        return true;
                    }
                    else
                    {
                        return false;
                    }
                }
                else if (dg.SelectedRows.Count > 1 || DataGridViewUtilities.IsSelectedCellsOnSameRow(dg.SelectedCells) == false)
                {
                    Element element_new = null;
                    elements = new List<Element>();

                    List<DataGridViewRow> list_dgr = DataGridViewUtilities.GetSelectedRows(dg);

                    foreach (var dgr in list_dgr)
                    {
                        // Rows whose element cannot be resolved or has no category are skipped
                        // rather than failing the call.
                        element_new = Utils.GetElementFromDataGridRow(dg, dgr, doc);
                        if (element_new != null && element_new.Category != null)
                        {
                            elements.Add(element_new);

                            if (category == null)
                                category = element_new.Category;
                            else if (category.Id != element_new.Category.Id)
                                return false;
                        }
                    }

                    if (category != null)
                    {
                        // For a selection spread over several rows and columns, the parameter is
                        // always chosen by the getter for the shared category.
                        parameterName = InstaceTextParametersGetter.GetParameter(doc, category, m_sKeyName, ParameterType.Area, "", 0, 0);
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                }
            }
            catch
            {
                // Any exception, for example from indexing the grid's selection, is turned into
                // false.
                return false;
            }

            // Reached only when the selection matches none of the four branches.
            return false;
        }

    }


}
