using System.Collections.Generic;
using System.Linq;

using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;

namespace PelreLia.Revit.BID.LorroZo.InsertElements.VirtualGrid
{
    /// <summary>
    /// Places the grid's elements: on the level (None), on the ceiling, floor or roof above or
    /// below the point, or on a wall. Grid points carry their height from the level; p1, where
    /// given, is the point on the face. An element whose host is not found is not placed.
    /// </summary>
    public class ElementInsertion : IElementInsertion
    {
        public bool WallBased { get; set; }

        public XYZ VectorToSpace { get; set; }

        public Element Host { get; set; }

        public ReferencePlane RPlane { get; set; }

        public void AddFace(Document doc, XYZ[,] coords, FamilySymbol fs, ref List<InsertedElement> insertedElements, bool ceilingBottomFace, Level l = null)
        {
            for (int x = 0; x < coords.GetLength(0); x++)
            {
                for (int y = 0; y < coords.GetLength(1); y++)
                {
                    this.AddFaceSingle(doc, fs, insertedElements, ceilingBottomFace, doc, coords[x, y], null, x, y, l);
                }
            }
        }

        /// <summary>
        /// On the ceiling over the point, else on the floor under it.
        /// </summary>
        public void AddFaceSingle(Document doc, FamilySymbol fs, List<InsertedElement> insertedElements, bool ceilingBottomFace, Document document, XYZ p, XYZ p1, int x, int y, Level l = null, FilteredElementCollector fc = null)
        {
            int count = insertedElements.Count;
            this.AddCeilingSingle(doc, fs, insertedElements, ceilingBottomFace, document, p, p1, x, y, l);
            if (insertedElements.Count == count)
            {
                this.AddFloorSingle(doc, fs, insertedElements, ceilingBottomFace, document, p, p1, x, y, l);
            }
        }

        public void AddNone(Document doc, XYZ[,] coords, FamilySymbol fs, ref List<InsertedElement> insertedElements, Level l)
        {
            for (int x = 0; x < coords.GetLength(0); x++)
            {
                for (int y = 0; y < coords.GetLength(1); y++)
                {
                    insertedElements.Add(this.AddNoneSingle(doc, coords[x, y], fs, x, y, l));
                }
            }
        }

        public InsertedElement AddNoneSingle(Document doc, XYZ p, FamilySymbol fs, int x, int y, Level l)
        {
            FamilyInstance instance = doc.Create.NewFamilyInstance(OnLevel(p, l), fs, l, StructuralType.NonStructural);

            return new InsertedElement(instance, x, y);
        }

        public void AddCeilingSingle(Document doc, FamilySymbol fs, List<InsertedElement> insertedElements, bool ceilingBottomFace, Document document, XYZ p, XYZ p1, int x, int y, Level l = null, Outline outLine = null)
        {
            this.AddOnHost(doc, BuiltInCategory.OST_Ceilings, fs, insertedElements, ceilingBottomFace, p, p1, x, y, l, outLine);
        }

        public void AddFloorSingle(Document doc, FamilySymbol fs, List<InsertedElement> insertedElements, bool ceilingBottomFace, Document document, XYZ p, XYZ p1, int x, int y, Level l = null, Outline outLine = null)
        {
            this.AddOnHost(doc, BuiltInCategory.OST_Floors, fs, insertedElements, false, p, p1, x, y, l, outLine);
        }

        public void AddRoofSingle(Document doc, FamilySymbol fs, List<InsertedElement> insertedElements, bool ceilingBottomFace, Document document, XYZ p, XYZ p1, int x, int y, Level l = null, Outline outLine = null)
        {
            this.AddOnHost(doc, BuiltInCategory.OST_Roofs, fs, insertedElements, ceilingBottomFace, p, p1, x, y, l, outLine);
        }

        /// <summary>
        /// On the wall, at the point's place along it and its height, facing the space's middle.
        /// </summary>
        public void AddWallSingle(Document doc, FamilySymbol fs, List<InsertedElement> insertedElements, bool ceilingBottomFace, Document document, XYZ p, XYZ p1, int x, int y, Wall hostWall, XYZ spatialElementMidPoint, Level l = null, Outline outLine = null)
        {
            if (hostWall == null)
            {
                return;
            }

            XYZ point = p1 ?? OnLevel(p, l);
            FamilyInstance instance = doc.Create.NewFamilyInstance(point, fs, hostWall, l, StructuralType.NonStructural);

            if (spatialElementMidPoint != null && instance.CanFlipFacing && instance.FacingOrientation.DotProduct(spatialElementMidPoint - point) < 0)
            {
                instance.flipFacing();
            }

            insertedElements.Add(new InsertedElement(instance, x, y));
        }

        /// <summary>
        /// On the host of the category whose plan extent holds the point (within the outline, when
        /// one is given): on its bottom face when asked, else on its top face.
        /// </summary>
        private void AddOnHost(Document doc, BuiltInCategory category, FamilySymbol fs, List<InsertedElement> insertedElements, bool bottomFace, XYZ p, XYZ p1, int x, int y, Level l, Outline outLine)
        {
            XYZ point = OnLevel(p, l);

            Element host = new FilteredElementCollector(doc).OfCategory(category).WhereElementIsNotElementType().ToElements().FirstOrDefault(e =>
            {
                BoundingBoxXYZ box = e.get_BoundingBox(null);
                return box != null
                    && point.X >= box.Min.X && point.X <= box.Max.X && point.Y >= box.Min.Y && point.Y <= box.Max.Y
                    && (outLine == null || outLine.Contains(new XYZ(point.X, point.Y, (box.Min.Z + box.Max.Z) / 2), 1e-6));
            });

            if (host == null)
            {
                return;
            }

            BoundingBoxXYZ hostBox = host.get_BoundingBox(null);
            XYZ onFace = p1 ?? new XYZ(point.X, point.Y, bottomFace ? hostBox.Min.Z : hostBox.Max.Z);

            FamilyInstance instance = doc.Create.NewFamilyInstance(onFace, fs, host, l, StructuralType.NonStructural);

            insertedElements.Add(new InsertedElement(instance, x, y));
        }

        /// <summary>
        /// The grid point, whose height is taken from the level, in the model.
        /// </summary>
        private static XYZ OnLevel(XYZ p, Level l)
        {
            return l == null ? p : new XYZ(p.X, p.Y, l.Elevation + p.Z);
        }
    }
}
