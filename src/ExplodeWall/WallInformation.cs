using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Autodesk.Revit.DB;
using PelreLia.Revit.BID.LorroZo.Common;

namespace PelreLia.Revit.BID.LorroZo.ExplodeWall
{
    /// <summary>
    /// A wall to be split, read before it is deleted: its place, size, layers, the single-layer
    /// type found for each layer (exterior layer first), its doors and windows and its parameter
    /// values.
    /// </summary>
    public class WallInformation
    {
        public Wall Wall { get; private set; }
        public int WallId { get; private set; }
        public WallType WallType { get; private set; }
        public Curve Curve { get; private set; }
        public bool IsLine { get { return Curve is Line; } }
        public bool IsArc { get { return Curve is Arc; } }

        /// <summary>
        /// The wall's exterior direction; the first layer lies on this side.
        /// </summary>
        public XYZ Orientation { get; private set; }

        public double TotalThickness { get; private set; }
        public Level Level { get; private set; }
        public double Height { get; private set; }

        /// <summary>
        /// A wall of one layer is not split; its only new type is its own.
        /// </summary>
        public bool OneLayerWall { get; private set; }

        /// <summary>
        /// True when every layer but the membranes (which have no type of their own) got a
        /// single-layer type.
        /// </summary>
        public bool NewWallTypeFound { get; private set; }

        public IEnumerable<WallType> NewWallTypeList { get; private set; }
        public IEnumerable<FamilyInstanceInformation> FamilyInstances { get; private set; }

        internal Dictionary<string, object> ParameterValues { get; private set; }

        public WallInformation(CommandRunner commandRunner, Wall wall)
        {
            Wall = wall;
            WallId = wall.Id.IntegerValue;
            WallType = wall.WallType;
            Curve = MyGeometry.GetLocationCurveCurve(wall);
            Orientation = wall.Orientation;
            Level = wall.Level;
            BoundingBoxXYZ box = wall.get_BoundingBox(null);
            Height = box != null ? box.Max.Z - box.Min.Z : 0;

            IList<CompoundStructureLayer> layers = WallType.GetCompoundStructure().GetLayers();
            TotalThickness = layers.Sum(l => l.Width);
            OneLayerWall = layers.Count == 1;

            List<WallType> newWallTypes = new List<WallType>();
            NewWallTypeFound = layers.Count > 0;
            if (OneLayerWall)
            {
                newWallTypes.Add(WallType);
            }
            else
            {
                foreach (CompoundStructureLayer layer in layers)
                {
                    if (layer.Function == MaterialFunctionAssignment.Membrane)
                    {
                        continue;
                    }
                    WallType newWallType = commandRunner.GetNewWallType(layer, GetNewWallTypeName(commandRunner.Document, layer));
                    if (newWallType == null)
                    {
                        NewWallTypeFound = false;
                    }
                    else
                    {
                        newWallTypes.Add(newWallType);
                    }
                }
            }
            NewWallTypeList = newWallTypes;

            FamilyInstances = new FilteredElementCollector(commandRunner.Document)
                .OfClass(typeof(FamilyInstance))
                .Cast<FamilyInstance>()
                .Where(fi => fi.Host != null && fi.Host.Id == wall.Id)
                .Select(fi => new FamilyInstanceInformation(fi))
                .ToList();

            ParameterValues = ExplodeWall.ParameterValues.Read(wall);
        }

        /// <summary>
        /// The name of the single-layer type of a layer, from its function, material and width in
        /// millimetres, so that equal layers share one type. Example: "Structure Concrete 200 mm".
        /// </summary>
        private static string GetNewWallTypeName(Document document, CompoundStructureLayer layer)
        {
            Element material = document.GetElement(layer.MaterialId);
            string materialName = material != null ? material.Name + " " : "";
            return string.Format(CultureInfo.InvariantCulture, "{0} {1}{2:0.#} mm",
                layer.Function, materialName, MyUnit.CovertFromAPI(DisplayUnitType.DUT_MILLIMETERS, layer.Width));
        }
    }
}
