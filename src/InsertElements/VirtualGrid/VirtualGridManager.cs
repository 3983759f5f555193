using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Serialization;

using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

using PelreLia.Revit.BID.LorroZo.Common;
using PelreLia.Revit.BID.LorroZo.InsertElements.VirtualGrid.Grouping;
using PelreLia.Revit.BID.LorroZo.InsertElements.VirtualGrid.Schemas;

namespace PelreLia.Revit.BID.LorroZo.InsertElements.VirtualGrid
{
    /// <summary>
    /// Manages one virtual grid in a space: its proxy (the first element, which stands at grid
    /// point [0, 0]), the elements placed at the other grid points, their group and the values
    /// the user edits. The elements are placed through the insertion manager, grouped through
    /// the grouping manager and checked through the binding controller.
    /// </summary>
    public class VirtualGridManager : IVirtualGridManager
    {
        private readonly GroupingManager _groupingManager;

        private readonly IVirtualGridBindingController _bindingController;

        private List<InsertedElement> _vgElements = new List<InsertedElement>();

        public VirtualGridManager(Document doc, IElementInsertion insertManager, GroupingManager groupingManager, IVirtualGridBindingController bindingController)
        {
            this.Doc = doc;
            this.InsertManager = insertManager;
            this._groupingManager = groupingManager;
            this._bindingController = bindingController;
        }

        public GroupToGroupBinding Binding { get; set; }

        public Document Doc { get; set; }

        public FamilySymbol GridFs { get; set; }

        public IElementInsertion InsertManager { get; set; }

        public LockedGroupExtendInfo ExtendedInfo { get; set; }

        public bool IsValid { get; set; }

        public bool IsLocked { get; set; }

        public SpatialElement Space { get; set; }

        public VirtualGrid VGrid { get; set; }

        public string VGridID { get; set; }

        public FamilyInstance VgSubComponent { get; set; }

        public List<InsertedElement> VgElements
        {
            get { return this._vgElements; }
            set { this._vgElements = value; }
        }

        public VirtualGridInfo GridInfo
        {
            get { return this.VGrid.GridInfo; }
        }

        /// <summary>
        /// Elements on a host take their height from it.
        /// </summary>
        public bool CanChangeElementElevation
        {
            get { return this.InsertManager.Host == null; }
        }

        public int XItemCount
        {
            get { return this.GetCoords().GetLength(0); }
        }

        public int YItemCount
        {
            get { return this.GetCoords().GetLength(1); }
        }

        public int RealSubComponentCount
        {
            get { return this._vgElements.Count(e => e.Element != null && e.Element.IsValidObject); }
        }

        /// <summary>
        /// Starts the grid from its proxy in the space: the grid's family type, the distribution
        /// area fitted to the space and the group named after the proxy.
        /// </summary>
        public void Initalize(FamilyInstance vgSubComponent, SpatialElement spatialElement = null)
        {
            this.VgSubComponent = vgSubComponent;
            this.GridFs = vgSubComponent.Symbol;
            this.Space = spatialElement;
            this.VGridID = vgSubComponent.UniqueId;

            this.VGrid = new VirtualGrid(this.Space);
            this.VGrid.CalculateBoundingRectangle(this.Doc, new VirtualGridInfo());

            this._vgElements = new List<InsertedElement>() { new InsertedElement(vgSubComponent, 0, 0) };
            this.BindToGroup(this.VGridID);
            this.IsValid = true;
        }

        /// <summary>
        /// Shows the grid's dialog; values confirmed with OK are placed (Apply has placed them
        /// already). Cancelled when the user cancels the dialog.
        /// </summary>
        public Result ShowChangeParametersForm(string formCaption = "")
        {
            bool cancel;
            if (this.GridInfo.PromptUserToUpdateParameters(this.Doc, this, out cancel, formCaption))
            {
                this.UpdateVirtualGridProxy(this.GridInfo, this.VGridID, this.Binding, true);
            }

            return cancel ? Result.Cancelled : Result.Succeeded;
        }

        public void BindToGroup(string groupName)
        {
            this.Binding = new GroupToGroupBinding() { GroupID = groupName };

            foreach (InsertedElement insertedElement in this._vgElements)
            {
                this._groupingManager.SetGroup(insertedElement.Element, groupName);
            }
        }

        public List<InsertedElement> CheckBinding(GroupToGroupBinding groupToGroupBinding)
        {
            return this._bindingController.CheckBinding(this);
        }

        /// <summary>
        /// The dialog's check of a value: counts are whole numbers from 1, the area, the distances
        /// and the air speed are above 0, the offsets may be negative, any other value is at least 0.
        /// </summary>
        public bool CheckRule(string ruleName, double value)
        {
            switch (ruleName)
            {
                case "Number_X":
                case "Number_Y":
                    return value >= 1 && value == Math.Floor(value);
                case "Length":
                case "Width":
                case "Distance_X":
                case "Distance_Y":
                case "Air_Speed_in_Space":
                    return value > 0;
                case "Default_X":
                case "Default_Y":
                    return true;
                default:
                    return value >= 0;
            }
        }

        public XYZ[,] GetCoords()
        {
            return this.VGrid.GetCoords();
        }

        /// <summary>
        /// The elements with the grid point each stands nearest to.
        /// </summary>
        public List<InsertedElement> GetGroupElementsXY(List<FamilyInstance> groupElements)
        {
            List<InsertedElement> result = new List<InsertedElement>();
            XYZ[,] coords = this.GetCoords();

            foreach (FamilyInstance fi in groupElements)
            {
                LocationPoint location = fi.Location as LocationPoint;
                if (location == null || coords.Length == 0)
                {
                    continue;
                }

                int nearestX = 0;
                int nearestY = 0;
                double nearest = double.MaxValue;
                for (int x = 0; x < coords.GetLength(0); x++)
                {
                    for (int y = 0; y < coords.GetLength(1); y++)
                    {
                        double distance = new XYZ(coords[x, y].X - location.Point.X, coords[x, y].Y - location.Point.Y, 0).GetLength();
                        if (distance < nearest)
                        {
                            nearest = distance;
                            nearestX = x;
                            nearestY = y;
                        }
                    }
                }

                result.Add(new InsertedElement(fi, nearestX, nearestY));
            }

            return result;
        }

        /// <summary>
        /// Moves the element placement elevation to the point's height above the space's level.
        /// </summary>
        public void RecalculateDiffuserElevation(XYZ p)
        {
            Level level = this.VGrid.GetLevelFromSpace(p);
            this.GridInfo.Diffuser_Elevation = p.Z - (level != null ? level.Elevation : 0);
            this.GridInfo.Origin = new XYZ(this.GridInfo.Origin.X, this.GridInfo.Origin.Y, this.GridInfo.Diffuser_Elevation);
        }

        /// <summary>
        /// Lays the grid out again and brings the elements to it: the elements that stand at a
        /// grid point move to it, the points without one get a new element, and the elements left
        /// without a point are deleted. The proxy keeps point [0, 0].
        /// </summary>
        public void Update()
        {
            this.VGrid.SetInfo(this.GridInfo);
            XYZ[,] coords = this.GetCoords();
            Level level = this.VGrid.GetLevelFromSpace(this.GridInfo.Origin);

            List<InsertedElement> kept = new List<InsertedElement>();
            foreach (InsertedElement insertedElement in this._vgElements)
            {
                if (insertedElement.Element == null || !insertedElement.Element.IsValidObject)
                {
                    continue;
                }

                if (insertedElement.X < coords.GetLength(0) && insertedElement.Y < coords.GetLength(1))
                {
                    kept.Add(insertedElement);
                }
                else
                {
                    ElementInfoCS.DeleteElement(insertedElement.Element);
                }
            }
            this._vgElements = kept;

            for (int x = 0; x < coords.GetLength(0); x++)
            {
                for (int y = 0; y < coords.GetLength(1); y++)
                {
                    if (!this._vgElements.Any(e => e.X == x && e.Y == y))
                    {
                        InsertedElement insertedElement = this.InsertManager.AddNoneSingle(this.Doc, coords[x, y], this.GridFs, x, y, level);
                        this._groupingManager.SetGroup(insertedElement.Element, this.VGridID);
                        this._vgElements.Add(insertedElement);
                    }
                }
            }

            this.UpdateMoveToPoints();
        }

        /// <summary>
        /// Moves each element to its grid point.
        /// </summary>
        public void UpdateMoveToPoints()
        {
            XYZ[,] coords = this.GetCoords();
            Level level = this.VGrid.GetLevelFromSpace(this.GridInfo.Origin);
            double levelElevation = level != null ? level.Elevation : 0;

            foreach (InsertedElement insertedElement in this._vgElements)
            {
                LocationPoint location = insertedElement.Element.Location as LocationPoint;
                if (location == null || insertedElement.X >= coords.GetLength(0) || insertedElement.Y >= coords.GetLength(1))
                {
                    continue;
                }

                XYZ target = coords[insertedElement.X, insertedElement.Y];
                target = new XYZ(target.X, target.Y, target.Z + levelElevation);
                if (!target.IsAlmostEqualTo(location.Point))
                {
                    location.Move(target - location.Point);
                }
            }
        }

        /// <summary>
        /// Takes the values into the grid (keeping the current area when overideWidthLength is
        /// false), places the elements and keeps the values and the group with the proxy.
        /// </summary>
        public void UpdateVirtualGridProxy(VirtualGridInfo gridInfo, string groupID = "", GroupToGroupBinding binding = null, bool overideWidthLength = true)
        {
            if (!overideWidthLength)
            {
                gridInfo.Width = this.GridInfo.Width;
                gridInfo.Length = this.GridInfo.Length;
            }

            if (!string.IsNullOrEmpty(groupID))
            {
                this.VGridID = groupID;
            }
            if (binding != null)
            {
                this.Binding = binding;
            }

            this.VGrid.GridInfo = gridInfo;
            this.Update();

            StringWriter writer = new StringWriter();
            new XmlSerializer(typeof(VirtualGridInfo)).Serialize(writer, gridInfo);
            this._groupingManager.SetGroup(this.VgSubComponent, this.VGridID, writer.ToString());
        }
    }
}
