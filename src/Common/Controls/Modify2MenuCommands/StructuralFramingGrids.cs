/*
 * Fills a location-mark parameter on each given element with the name of a grid it meets, at its
 * start, at its end, or anywhere along it. All Grid elements in the active document are collected
 * once. Each straight grid line is then flattened to the height of the element's location line
 * start and intersected with that line. The target parameter is first set to a single space, so an
 * element that meets no grid ends with that value. Each element is handled on its own and its
 * exceptions are swallowed.
 */
using System;
using System.Collections.Generic;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.UI.Selection;
using PelreLia.Revit.BID.LorroZo.Common.Controls.DefineConnections;


namespace PelreLia.Revit.BID.LorroZo.Common.Controls.Modify2MenuCommands
{
    public class StructuralFramingGrids
    {
        #region Class variables
        /// <summary>
        /// Supplies both the active document searched for grids and the application used to read
        /// each element's location line.
        /// </summary>
        ExternalCommandData _commandData = null;

        string _framingLocationMarkParameterName = "Location Mark";
        string _framingLocationMarkStartParameterName = "Start Location Mark";
        string _framingLocationMarkEndParameterName = "End Location Mark";
        #endregion

        [Flags()]
        public enum LocationMarkType
        {
            StartLocationMark,
            EndLocationMark,
            LocationMark
        }
        public StructuralFramingGrids(ExternalCommandData commandData)
        {
            _commandData = commandData;
        }

        /// <summary>
        /// Updates parameterName on each element from the grid names, with locationMarkType
        /// deciding which intersection counts. When several grids match, each match overwrites the
        /// last, so the final value depends on the HashSet's iteration order.
        /// </summary>
        public void SetLocationMarks(List<Element> relatedElements, string parameterName, LocationMarkType locationMarkType)
        {
            HashSet<zaltezaElement> locationGrids = zaltezaElement.GetElementsByTypeAndCategory(_commandData.Application.ActiveUIDocument.Document, typeof(Grid), Autodesk.Revit.DB.BuiltInCategory.OST_Grids);
            foreach (Element element in relatedElements)
            {
                try
                {
                    Element oElement = element;
                    Parameter oParameterLocationMark = oElement.get_Parameter(parameterName);
                    // The parameter is blanked before the null check and the geometry tests, so a
                    // previous mark never survives when no grid matches.
                    zaltezaElement.SetParameterValue(element, parameterName, " ");
                    if (oParameterLocationMark == null)
                        continue;
                    Line oConnectedLine = zaltezaGeometry.GetLocationCurveLine(_commandData.Application.Application, oElement);
                    if ((Line)null == oConnectedLine)
                        continue;
                    foreach (zaltezaElement anZaltezaElement in locationGrids)
                    {
                        Curve anZaltezaElementCurve = anZaltezaElement.GetGridCurve();
                        if (anZaltezaElementCurve is Line)
                        {
                            Line zaltezaLine = anZaltezaElementCurve as Line;

                            XYZ zaltezaLineEndPoint1 = zaltezaLine.get_EndPoint(0);
                            XYZ zaltezaLineEndPoint2 = zaltezaLine.get_EndPoint(1);

                            // The grid's endpoints are moved to the Z of the element's start point
                            // so that the two lines lie in one plane and can intersect.
                            Line zaltezaLineAsXY = element.Document.Application.Create.NewLineBound(new XYZ(zaltezaLineEndPoint1.X, zaltezaLineEndPoint1.Y, oConnectedLine.get_EndPoint(0).Z), new XYZ(zaltezaLineEndPoint2.X, zaltezaLineEndPoint2.Y, oConnectedLine.get_EndPoint(0).Z));

                            SetComparisonResult setCompRes = SetComparisonResult.RightEmpty;

                            XYZ oIntersection = zaltezaGeometry.GetLinesIntersectionPoint(oConnectedLine, zaltezaLineAsXY, ref setCompRes);

                            switch (locationMarkType)
                            {
                                case LocationMarkType.StartLocationMark:
                                    // The intersection must lie within 0.001 internal length units
                                    // of the line's start point for the grid to count as the start
                                    // mark.
                                    if (oIntersection != null && Math.Abs(oIntersection.DistanceTo(oConnectedLine.get_EndPoint(0))) < 0.001)
                                    {
                                        oParameterLocationMark.Set(anZaltezaElement.Element.Name);
                                    }
                                    break;
                                case LocationMarkType.EndLocationMark:
                                    if (oIntersection != null && Math.Abs(oIntersection.DistanceTo(oConnectedLine.get_EndPoint(1))) < 0.001)
                                    {
                                        oParameterLocationMark.Set(anZaltezaElement.Element.Name);
                                    }
                                    break;
                                case LocationMarkType.LocationMark:
                                    // Here no endpoint test applies; the grid name is written
                                    // whenever the intersection helper reports Superset.
                                    if (setCompRes == SetComparisonResult.Superset)
                                    {
                                        oParameterLocationMark.Set(anZaltezaElement.Element.Name);
                                    }
                                    break;
                                default:
                                    break;
                            }
                        }
                    }
                    
                }
                catch (Exception) { }
            }
        }
    }
}
