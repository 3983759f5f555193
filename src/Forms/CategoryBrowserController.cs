using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace PelreLia.Revit.BID.LorroZo.Forms
{
    /// <summary>
    /// Replaces the selected doors, windows, skylights or curtain walls by the type chosen in the
    /// CategoryBrowserForm whose OK button calls the handlers.
    /// </summary>
    public class CategoryBrowserController
    {
        ExternalCommandData _commandData;
        ElementId _categoryId;
        List<int> _selectedIds;
        System.Windows.Forms.Form _formBackground;
        bool _keepOldDimensions;

        public CategoryBrowserController()
        {
        }

        public void Initialize(ExternalCommandData commandData, ElementId categoryId, List<int> selectedIds, System.Windows.Forms.Form formBackground)
        {
            _commandData = commandData;
            _categoryId = categoryId;
            _selectedIds = selectedIds;
            _formBackground = formBackground;
        }

        /// <summary>
        /// True when every id is a window whose type is a horizontal (skylight) one.
        /// </summary>
        public static bool isAllSelectedSkylights(List<int> selectedIds, ExternalCommandData commandData)
        {
            Document document = commandData.Application.ActiveUIDocument.Document;
            foreach (int id in selectedIds)
            {
                if (!IsSkylight(document.GetElement(new ElementId(id))))
                    return false;
            }
            return selectedIds.Count > 0;
        }

        /// <summary>
        /// True when the ids hold at least one skylight and at least one other window.
        /// </summary>
        public static bool isAtLeastOneSkylightAndOneWindow(List<int> selectedIds, ExternalCommandData commandData)
        {
            Document document = commandData.Application.ActiveUIDocument.Document;
            bool skylight = false, window = false;
            foreach (int id in selectedIds)
            {
                Element element = document.GetElement(new ElementId(id));
                if (element == null || element.Category == null || element.Category.Id.IntegerValue != (int)BuiltInCategory.OST_Windows)
                    continue;
                if (IsSkylight(element))
                    skylight = true;
                else
                    window = true;
            }
            return skylight && window;
        }

        /// <summary>
        /// Splits a type name into its format: the name the types share (formatName), the
        /// separator before the added symbol (formatString) and the symbol itself, a number or
        /// letters (formatPath); "0915 x 2134mm-B" gives "0915 x 2134mm", "-" and "B". A name
        /// with no such symbol is the format name as a whole.
        /// </summary>
        public static void findUnitNameAddin(string typeName, ref string formatString, ref string formatName, ref string formatPath)
        {
            formatName = typeName;
            formatString = "";
            formatPath = "";
            int index = typeName.Length - 1;
            while (index >= 0 && char.IsLetterOrDigit(typeName[index]))
                index--;
            if (index < 1 || index == typeName.Length - 1)
                return;
            string symbol = typeName.Substring(index + 1);
            int number;
            if (!int.TryParse(symbol, out number) && !symbol.All(char.IsLetter))
                return;
            formatName = typeName.Substring(0, index);
            formatString = typeName.Substring(index, 1);
            formatPath = symbol;
        }

        private static bool IsSkylight(Element element)
        {
            FamilyInstance instance = element as FamilyInstance;
            if (instance == null || instance.Category == null || instance.Category.Id.IntegerValue != (int)BuiltInCategory.OST_Windows)
                return false;
            Parameter parameter = instance.Symbol.get_Parameter(BuiltInParameter.CASEWORK_TOP_TREAD_WIDTH);
            return parameter != null && parameter.AsInteger() == (int)SkylightCenterLocation.Horizontal;
        }

        public void cbKeepOldDimensionsCheckedChanged(object sender, EventArgs e)
        {
            _keepOldDimensions = ((CheckBox)sender).Checked;
        }

        public void replaceWithSkylightCall(object sender, EventArgs e)
        {
            ReplaceType(sender);
        }

        public void replaceWithWindowCall(object sender, EventArgs e)
        {
            ReplaceType(sender);
        }

        public void replaceWithDoorCall(object sender, EventArgs e)
        {
            ReplaceType(sender);
        }

        /// <summary>
        /// Puts an instance of the chosen window type at the middle of each selected curtain wall,
        /// on the curtain wall's level, and deletes the curtain wall.
        /// </summary>
        public void replaceCurtainWallWithWindowCall(object sender, EventArgs e)
        {
            CategoryBrowserForm form = ((Control)sender).FindForm() as CategoryBrowserForm;
            Document document = _commandData.Application.ActiveUIDocument.Document;
            FamilySymbol symbol = form == null || form.SelectedElementId == null ? null : document.GetElement(form.SelectedElementId) as FamilySymbol;
            if (symbol == null)
                return;
            foreach (int id in _selectedIds)
            {
                Wall wall = document.GetElement(new ElementId(id)) as Wall;
                if (wall == null || !(wall.Location is LocationCurve))
                    continue;
                Curve curve = ((LocationCurve)wall.Location).Curve;
                XYZ middle = (curve.get_EndPoint(0) + curve.get_EndPoint(1)) / 2;
                document.Create.NewFamilyInstance(middle, symbol, document.GetElement(wall.LevelId) as Level, Autodesk.Revit.DB.Structure.StructuralType.NonStructural);
                document.Delete(wall.Id);
            }
        }

        /// <summary>
        /// Changes the selected instances to the type chosen in the form; with keep old dimensions
        /// the instances' writable length values are put back after the change.
        /// </summary>
        private void ReplaceType(object sender)
        {
            CategoryBrowserForm form = ((Control)sender).FindForm() as CategoryBrowserForm;
            if (form == null || form.SelectedElementId == null)
                return;
            Document document = _commandData.Application.ActiveUIDocument.Document;
            foreach (int id in _selectedIds)
            {
                FamilyInstance instance = document.GetElement(new ElementId(id)) as FamilyInstance;
                if (instance == null || !instance.IsValidType(form.SelectedElementId))
                    continue;
                Dictionary<string, double> lengths = new Dictionary<string, double>();
                foreach (Parameter parameter in instance.Parameters)
                {
                    if (_keepOldDimensions && !parameter.IsReadOnly && parameter.StorageType == StorageType.Double)
                        lengths[parameter.Definition.Name] = parameter.AsDouble();
                }
                instance.ChangeTypeId(form.SelectedElementId);
                foreach (KeyValuePair<string, double> length in lengths)
                {
                    Parameter parameter = instance.get_Parameter(length.Key);
                    if (parameter != null && !parameter.IsReadOnly)
                        parameter.Set(length.Value);
                }
            }
        }
    }
}
