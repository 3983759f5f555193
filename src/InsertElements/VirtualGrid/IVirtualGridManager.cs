/*
 * Contract for a manager of one virtual grid. It holds the document, the grid family symbol, the
 * sub-component instance, the spatial element, the insertion helper and the element list, and it
 * exposes counts such as the X and Y item counts. Initalize takes the sub-component and an
 * optional spatial element. The Update methods refresh the grid, the move-to points and the proxy.
 */
using System.Collections.Generic;

using BIDAcad = Ac;

using Autodesk.Revit.DB;
using PelreLia.Revit.BID.LorroZo.Common.Controls;

using PelreLia.Revit.BID.LorroZo.InsertElements.VirtualGrid;
using PelreLia.Revit.BID.LorroZo.InsertElements.VirtualGrid.Schemas;
using PelreLia.Revit.BID.LorroZo.InsertElements.VirtualGrid.Binding;
using Autodesk.Revit.UI;


namespace PelreLia.Revit.BID.LorroZo.InsertElements.VirtualGrid
{
    public interface IVirtualGridManager
    {
        GroupToGroupBinding Binding { get; set; }
        void BindToGroup(string groupName);
        List<InsertedElement> CheckBinding(GroupToGroupBinding groupToGroupBinding);
        bool CheckRule(string ruleName, double value);
        Document Doc { get; set; }
        XYZ[,] GetCoords();
        List<InsertedElement> GetGroupElementsXY(List<FamilyInstance> groupElements);
        FamilySymbol GridFs { get; set; }
        VirtualGridInfo GridInfo{ get; }
        void Initalize(FamilyInstance vgSubComponent, SpatialElement spatialElement = null);
        IElementInsertion InsertManager { get; set; }
        LockedGroupExtendInfo ExtendedInfo { get; set; }
        bool IsValid { get; set; }
        bool IsLocked { get; set; }
        
        bool CanChangeElementElevation { get; }
        int YItemCount { get; }
        int RealSubComponentCount { get; }
        void RecalculateDiffuserElevation(XYZ p);

        /// <summary>
        /// Returns a Revit Result; the caption defaults to empty.
        /// </summary>
        Result ShowChangeParametersForm(string formCaption = "");
        SpatialElement Space { get; set; }
        void Update();
        void UpdateMoveToPoints();
        /// <summary>
        /// Defaults: empty group ID, no binding, and overideWidthLength true.
        /// </summary>
        void UpdateVirtualGridProxy(VirtualGridInfo gridInfo, string groupID = "", GroupToGroupBinding binding = null, bool overideWidthLength = true);
        List<InsertedElement> VgElements { get; set; }
        VirtualGrid VGrid { get; set; }
        string VGridID { get; set; }
        FamilyInstance VgSubComponent { get; set; }
        int XItemCount { get; }
    }
}
