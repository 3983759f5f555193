/*
 * Subclasses ElementInfoCS, adding only a public parameterless constructor that calls the base
 * one.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Mechanical;


namespace PelreLia.Revit.BID.LorroZo.Common {
    public class ElementInfoAnalysis : ElementInfoCS {
        public ElementInfoAnalysis() : base() { }
    }
}
