/*
 * Contract for placing family symbol instances at virtual grid points. Batch methods take a 2D
 * coordinate array and a ref list of inserted elements. Single methods take a point p, a second
 * point p1 and x and y grid indices. Properties hold the wall-based flag, host element, reference
 * plane and a vector toward the space.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;

using BIDAcad = Ac;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.UI;
using PelreLia.Revit.BID.LorroZo.Common.Serializations;
using PelreLia.Revit.BID.LorroZo.Common.Controls;

namespace PelreLia.Revit.BID.LorroZo.InsertElements.VirtualGrid
{
    public interface IElementInsertion
    {
        bool WallBased { get; set; }
        XYZ VectorToSpace { get; set; }
        Element Host { get; set; }
        ReferencePlane RPlane { get; set; }
        void AddFace(Document doc, XYZ[,] coords, FamilySymbol fs, ref List<InsertedElement> insertedElements, bool ceilingBottomFace, Level l=null);
        /// <summary>
        /// The list is passed by value, so items added inside are seen by the caller, but a new
        /// list assigned inside is not.
        /// </summary>
        void AddFaceSingle(Document doc, FamilySymbol fs, List<InsertedElement> insertedElements, bool ceilingBottomFace, Document document, XYZ p, XYZ p1, int x, int y, Level l = null, FilteredElementCollector fc = null);
        void AddNone(Document doc, XYZ[,] coords, FamilySymbol fs, ref List<InsertedElement> insertedElements, Level l);
        /// <summary>
        /// Returns the one inserted element instead of taking a list.
        /// </summary>
        InsertedElement AddNoneSingle(Document doc, XYZ p, FamilySymbol fs, int x, int y, Level l);
        void AddCeilingSingle(Document doc, FamilySymbol fs, List<InsertedElement> insertedElements, bool ceilingBottomFace, Document document, XYZ p, XYZ p1, int x, int y, Level l = null, Outline outLine = null);
        void AddFloorSingle(Document doc, FamilySymbol fs, List<InsertedElement> insertedElements, bool ceilingBottomFace, Document document, XYZ p, XYZ p1, int x, int y, Level l = null, Outline outLine = null);
        void AddRoofSingle(Document doc, FamilySymbol fs, List<InsertedElement> insertedElements, bool ceilingBottomFace, Document document, XYZ p, XYZ p1, int x, int y, Level l = null, Outline outLine = null);
        void AddWallSingle(Document doc, FamilySymbol fs, List<InsertedElement> insertedElements, bool ceilingBottomFace, Document document, XYZ p, XYZ p1, int x, int y, Wall hostWall, XYZ spatialElementMidPoint, Level l = null, Outline outLine = null);
    }
}
