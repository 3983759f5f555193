/*
 * Contract returning the family instances of a group, looked up by a space and a group ID string.
 */
using System.Collections.Generic;

using Autodesk.Revit.DB.Mechanical;
using Autodesk.Revit.DB;
using BIDAcad = Ac;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.UI;

namespace PelreLia.Revit.BID.LorroZo.InsertElements.VirtualGrid.Grouping
{
    public interface IGroupingManager
    {
        List<FamilyInstance> GetGroupElementsVG(Space space, string groupID);
    }
}
