/*
 * Pairs a Revit XYZ point with an element; the constructor stores both references as given, nulls
 * included.
 */
using Autodesk.Revit.DB;

namespace PelreLia.Revit.BID.LorroZo.Common.StorageClasses 
{
    public class PointAndElement 
    {
        public XYZ Point ;
        public Element Element;


        public PointAndElement()
        {

        }

        public PointAndElement(XYZ point, Element element)
        {
            Point = point;
            Element = element;
        }

    }
}
