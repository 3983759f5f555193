/*
 * Revit selection filter that accepts elements whose category is Revit links, doors or windows. It
 * rejects every reference, so only picks of whole elements can pass.
 */
using PelreLia.Revit.BID.LorroZo.Utilities;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using PelreLia.Revit.BID.LorroZo.Common.Controls.Modify2.Controllers.ModifyModlessFormControls;
using PelreLia.Revit.BID.LorroZo.Common.FormulaCalculator;

namespace PelreLia.Revit.BID.LorroZo.Common.Openings
{
    public class LinkedFileDoorWindowSelectionFilter : ISelectionFilter
    {
        public bool AllowElement(Element elem)
        {
            // Elements without a category are rejected.
            if (elem != null && elem.Category != null)
            { 
                // The category is matched by comparing its Id's integer value with each
                // BuiltInCategory cast to int.
                if (elem.Category.Id.IntegerValue == (int)Autodesk.Revit.DB.BuiltInCategory.OST_RvtLinks ||
                    elem.Category.Id.IntegerValue == (int)Autodesk.Revit.DB.BuiltInCategory.OST_Doors ||
                    elem.Category.Id.IntegerValue == (int)Autodesk.Revit.DB.BuiltInCategory.OST_Windows
                    )
                {
                    return true;
                }
            }

            return false;
        }

        public bool AllowReference(Reference reference, XYZ position)
        {            
            return false;
        }

        public int BuiltinCategory
        {
            get;
            set;
        }
    }
}
