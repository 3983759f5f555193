/*
 * Copies load values from matched framing elements onto beams in the active Revit document. For
 * each beam with a straight location line, SetLoads searches the document's structural framing for
 * family instances on the same level whose family name starts with "PKE" and whose start or end
 * location mark equals the beam's location mark. It sorts those matches by which side of the beam
 * they point to. The largest "g" on each side, with that element's q_er, g_fl and q values and an
 * eccentricity built from the beam type's "b" and the match's extension, is written into the
 * beam's *_max and *_min parameters. The larger side always goes into *_max, and a side with no
 * match is zeroed.
 */
using Autodesk.Revit.UI;
using System.Collections.Generic;
using Autodesk.Revit.DB;
using System.Linq;
using Ac.Mui;

namespace PelreLia.Revit.BID.LorroZo.Common.Controls.DefineConnections
{
    /// <summary>
    /// Holds the command data so that each call works on whichever document is active at that
    /// moment.
    /// </summary>
    public class SetLoad
    {
        /// <summary>
        /// Used only to reach the active UI document when collecting structural framing.
        /// </summary>
        private ExternalCommandData _commandData;

        public SetLoad(ExternalCommandData commandData)
        {
            _commandData = commandData;
        }

        /// <summary>
        /// Processes each beam on its own. A failure on one beam leaves whatever it already wrote
        /// and moves on to the next beam.
        /// </summary>
        public void SetLoads(HashSet<ElementInfoCS> elementsInfo, string accordingTo, bool goodCooperation)
        {
            int count = 0;
            var projectKK = Localization.GetString("labelElement");
            // Collected once per call. The deferred query below enumerates this set again for
            // every beam.
            var floorElements = zaltezaElement.GetElementsByTypeAndCategory(_commandData.Application.ActiveUIDocument.Document, typeof(FamilyInstance), BuiltInCategory.OST_StructuralFraming);
            const string FramingLocationMark = "Location Mark";
            const string FramingStartLocationMark = "Start Location Mark";
            const string FramingEndLocationMark = "End Location Mark";
            foreach (var element in elementsInfo)
            {
                var beam = element.Element;
                // Any exception thrown for this beam, such as from .Value below or from the query,
                // is swallowed by the empty catch.
                try
                {
                    count++;
                    var elementType = beam.Document.get_Element(beam.GetTypeId());
                    // If the type has no "b" value, .Value throws and the rest of this beam is
                    // skipped.
                    var k = zaltezaElement.GetParameterValueAsDouble(elementType, "b").Value;
                    var flmElem = zaltezaElement.GetParameterValueString(beam, FramingLocationMark);
                    var flmStartElem = zaltezaElement.GetParameterValueString(beam, FramingStartLocationMark);
                    var flmEndElem = zaltezaElement.GetParameterValueString(beam, FramingEndLocationMark);
                    var levelElem = element.Level;
                    var locationCurveCurve = zaltezaElement.GetLocationCurveCurve(beam);
                    // Curved beams are skipped with no parameters written, not even
                    // Beam_Slab_Good_Coop.
                    if (!(locationCurveCurve is Line))
                        continue;
                    // Runs from start to end. Side classification below compares every match
                    // direction against this vector.
                    XYZ bmDirection = locationCurveCurve.get_EndPoint(1) - locationCurveCurve.get_EndPoint(0);
                    // Both start at double.MinValue so that the first real g on a side always
                    // replaces them. Despite their names, min and max each keep the largest g seen
                    // on their own side.
                    double min = double.MinValue, max = double.MinValue;
                    Element maxElement = null, minElement = null;
                    double? valStart = null, valEnd = null;
                    // This query is deferred and runs when the foreach below enumerates it. Every
                    // projection runs for every framing element before the Where, so a throw on
                    // any one of them ends this beam.
                    var res = floorElements.Select(item => new { item, familyInstance = item.GetElementAsFamilyInstance() })
                        .Select(a => new { a, ei = new ElementInfoCS(a.familyInstance, true) })
                        .Select(a => new { a, familyName = a.a.familyInstance.Symbol.Family.Name })
                        .Select(a => new { a, flm = a.a.a.item.GetParameterValueString(FramingLocationMark) })
                        .Select(a => new { a, flmStart = a.a.a.a.item.GetParameterValueString(FramingStartLocationMark) })
                        .Select(a => new { a, flmEnd = a.a.a.a.a.item.GetParameterValueString(FramingEndLocationMark) })
                        .Select(a => new { a, level = a.a.a.a.a.ei.Level })
                        .Select(a => new { a, locationCurveCurve = MyGeometry.GetLocationCurveCurve(a.a.a.a.a.a.a.familyInstance) })
                        .Select(a => new { a, startPoint = a.locationCurveCurve.get_EndPoint(0) })
                        .Select(a => new { a, endPoint = a.a.locationCurveCurve.get_EndPoint(1) })
                        .Where(a => a.a.a.a.a.a.a.a.familyName.StartsWith("PKE", System.StringComparison.Ordinal)
                            && a.a.a.a.level == levelElem
                            && 
                                (flmElem == a.a.a.a.a.a.flmStart || flmElem == a.a.a.a.a.flmEnd)
                        )
                        .Select(a => new { 
                            a.a.a.a.a.a.a.a.a.a.familyInstance, 
                            elementId = a.a.a.a.a.a.a.a.a.a.familyInstance.Id.IntegerValue, 
                            a.a.a.a.a.a.a.a.familyName, 
                            a.a.a.a.a.a.a.flm, 
                            a.a.a.a.a.a.flmStart, 
                            a.a.a.a.a.flmEnd, 
                            a.a.a.a.level, 
                            a.a.startPoint, 
                            a.endPoint, 
                            a.a.a.locationCurveCurve });
                    
                    foreach (var floor in res)
                    {
                        // Matches without a g value take no part in either side.
                        double? g = zaltezaElement.GetParameterValueAsDouble(floor.familyInstance, "g");
                        if (g != null)
                        {
                            // A match is skipped when the helper finds no intersection between its
                            // line and the beam's line.
                            var intersectionPoint = MyGeometry.GetLinesIntersectionPoint(floor.locationCurveCurve as Line, locationCurveCurve as Line);
                            if (intersectionPoint == null)
                                continue;
                            XYZ plDirection = null;
                            double extension = 0;
                            // The nearer end decides which extension is read and which way the
                            // match points. For example, an intersection 1 from start and 4 from
                            // end reads "Start Extension", and plDirection points toward endPoint.
                            if (intersectionPoint.DistanceTo(floor.startPoint) < intersectionPoint.DistanceTo(floor.endPoint))
                            {
                                plDirection = (floor.endPoint - intersectionPoint).Normalize();
                                extension = ElementInfoCS.GetParameterValueAsDoubleNotNullable(floor.familyInstance, "Start Extension");
                            }
                            else
                            {
                                plDirection = (floor.startPoint - intersectionPoint).Normalize();
                                extension = ElementInfoCS.GetParameterValueAsDoubleNotNullable(floor.familyInstance, "End Extension");
                            }
                            // Only the S and O results are handled. Any other result leaves both
                            // sides unchanged.
                            MyGeometry.VectorDirection vectorDirection = MyGeometry.GetVectorDirection(bmDirection, plDirection);
                            switch (vectorDirection)
                            {
                                case MyGeometry.VectorDirection.S:
                                    // This continue moves on to the next match, not out of the
                                    // switch.
                                    if (!(g > min))
                                        continue;
                                    min = g.Value;
                                    minElement = floor.familyInstance;
                                    valStart = extension;
                                    break;
                                case MyGeometry.VectorDirection.O:
                                    if (g > max)
                                    {
                                        max = g.Value;
                                        maxElement = floor.familyInstance;
                                        valEnd = extension;
                                    }
                                    break;
                            }
                        }
                    }
                    // Written before any load values, so it is set even when no match is found.
                    zaltezaElement.SetParameterValue(beam, "Beam_Slab_Good_Coop", goodCooperation);

                    // Both sides hold their MinValue seeds when nothing matched. The test is then
                    // true, but both null checks skip writing, and the zeroing below handles the
                    // case.
                    if (max >= min)
                    {
                        if (maxElement != null)
                        {
                            zaltezaElement.SetParameterValue(beam, "g_max", max);
                            zaltezaElement.SetParameterValue(beam, "q_er_max", zaltezaElement.GetParameterValue(maxElement, "q_er"));
                            zaltezaElement.SetParameterValue(beam, "g_fl_max", zaltezaElement.GetParameterValue(maxElement, "g_fl"));
                            zaltezaElement.SetParameterValue(beam, "q_max", zaltezaElement.GetParameterValue(maxElement, "q"));
                            // For example, k = 0.3 and an extension of 0.1 give 0.15 − 0.05 = 0.1.
                            zaltezaElement.SetParameterValue(beam, "e_max", k / 2 - valEnd / 2);
                        }
                        if (minElement != null)
                        {
                            zaltezaElement.SetParameterValue(beam, "g_min", min);
                            zaltezaElement.SetParameterValue(beam, "q_er_min", zaltezaElement.GetParameterValue(minElement, "q_er"));
                            zaltezaElement.SetParameterValue(beam, "g_fl_min", zaltezaElement.GetParameterValue(minElement, "g_fl"));
                            zaltezaElement.SetParameterValue(beam, "q_min", zaltezaElement.GetParameterValue(minElement, "q"));
                            zaltezaElement.SetParameterValue(beam, "e_min", k / 2 - valStart / 2);
                        }

                    }
                    else
                    {
                        // The S side is larger here, so its values go into the *_max parameters
                        // and the O side's go into *_min.
                        if (minElement != null)
                        {
                            zaltezaElement.SetParameterValue(beam, "g_max", min);
                            zaltezaElement.SetParameterValue(beam, "q_er_max", zaltezaElement.GetParameterValue(minElement, "q_er"));
                            zaltezaElement.SetParameterValue(beam, "g_fl_max", zaltezaElement.GetParameterValue(minElement, "g_fl"));
                            zaltezaElement.SetParameterValue(beam, "q_max", zaltezaElement.GetParameterValue(minElement, "q"));
                            zaltezaElement.SetParameterValue(beam, "e_max", k / 2 - valStart / 2);
                        }

                        if (maxElement != null)
                        {
                            zaltezaElement.SetParameterValue(beam, "g_min", max);
                            zaltezaElement.SetParameterValue(beam, "q_er_min", zaltezaElement.GetParameterValue(maxElement, "q_er"));
                            zaltezaElement.SetParameterValue(beam, "g_fl_min", zaltezaElement.GetParameterValue(maxElement, "g_fl"));
                            zaltezaElement.SetParameterValue(beam, "q_min", zaltezaElement.GetParameterValue(maxElement, "q"));
                            zaltezaElement.SetParameterValue(beam, "e_min", k / 2 - valEnd / 2);
                        }

                    }


                    // When only one side matched, the branches above have already put that side
                    // into *_max. Clearing *_min removes any older value.
                    if (minElement == null || maxElement == null)
                    {
                        zaltezaElement.SetParameterValue(beam, "g_min", 0.0);
                        zaltezaElement.SetParameterValue(beam, "q_er_min", 0.0);
                        zaltezaElement.SetParameterValue(beam, "g_fl_min", 0.0);
                        zaltezaElement.SetParameterValue(beam, "q_min", 0.0);
                        zaltezaElement.SetParameterValue(beam, "e_min", 0.0);

                    }

                    // Only when neither side matched is *_max cleared too.
                    if (minElement == null && maxElement == null)
                    {
                        zaltezaElement.SetParameterValue(beam, "g_max", 0.0);
                        zaltezaElement.SetParameterValue(beam, "q_er_max", 0.0);
                        zaltezaElement.SetParameterValue(beam, "g_fl_max", 0.0);
                        zaltezaElement.SetParameterValue(beam, "q_max", 0.0);
                        zaltezaElement.SetParameterValue(beam, "e_max", 0.0);
                    }


                }
                catch (System.Exception)
                {
                }
            }
        }
        /// <summary>
        /// Zeroes g, q_er, g_fl and q for both sides. It leaves e_max, e_min and
        /// Beam_Slab_Good_Coop unchanged.
        /// </summary>
        private void SetDefaultValues(Element element)
        {
            zaltezaElement.SetParameterValue(element, "g_max", 0.0);
            zaltezaElement.SetParameterValue(element, "q_er_max", 0.0);
            zaltezaElement.SetParameterValue(element, "g_fl_max", 0.0);
            zaltezaElement.SetParameterValue(element, "q_max", 0.0);
            zaltezaElement.SetParameterValue(element, "g_min", 0.0);
            zaltezaElement.SetParameterValue(element, "q_er_min", 0.0);
            zaltezaElement.SetParameterValue(element, "g_fl_min", 0.0);
            zaltezaElement.SetParameterValue(element, "q_min", 0.0);
        }

    }
}
