/*
 * Wraps Revit plumbing calls that join pipe placeholders at tees and crosses, create a placeholder
 * from an existing pipe, split a pipe at a point, place a fitting at a point chosen by how many
 * connectors meet there, and list the nominal sizes of a pipe type. The tee and cross methods
 * reorder their pipes so that the collinear run and the branch sit where the Revit call expects
 * them, using collinearity and connector lookups from MyGeometry and MEPSystemUtilities.
 * AddFittings relies on QualifyElement to sort connector owners into fittings and pipes.
 * GetMepSizesData builds on GetMepSizes. Every method except CreatePlaceholder and QualifyElement
 * catches any exception, logs it through DebugUtilities, and returns false, null or nothing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PelreLia.Revit.BID.LorroZo.Common;
using Autodesk.Revit.DB;
using System.Data;

using ConnectorManager = Autodesk.Revit.DB.ConnectorManager;
using PelreLia.Revit.BID.LorroZo.Utilities;

namespace PelreLia.Revit.BID.LorroZo.MEP.Utilities
{
    public class PlumbingUtilities
    {
        /// <summary>
        /// Joins three pipe placeholders with a tee only when all three end at one of pipe1's ends,
        /// within 0.001. It tests pipe1's start point first and then its end point. It returns the
        /// Revit result, or false when neither end qualifies or an exception is thrown.
        /// </summary>
        public static bool ConnectPipePlaceholdersAtTee(Autodesk.Revit.DB.Plumbing.Pipe pipe1, Autodesk.Revit.DB.Plumbing.Pipe pipe2, Autodesk.Revit.DB.Plumbing.Pipe pipe3)
        {
            try
            {

           
            // The collinear pair goes first and the remaining pipe third. If no pair is collinear
            // the list stays empty, both counts are zero, and the method returns false.
            List<MEPCurve> lst = new List<MEPCurve>();

            if (MyGeometry.IsCollinearLocationCurveCurves(pipe1, pipe2) == true)
            {
                lst.Add(pipe1);
                lst.Add(pipe2);
                lst.Add(pipe3);
            }
            else if (MyGeometry.IsCollinearLocationCurveCurves(pipe1, pipe3) == true)
            {
                lst.Add(pipe1);
                lst.Add(pipe3);
                lst.Add(pipe2);
            }
            else if (MyGeometry.IsCollinearLocationCurveCurves(pipe2, pipe3) == true)
            {
                lst.Add(pipe2);
                lst.Add(pipe3);
                lst.Add(pipe1);
            }

            Element e = pipe1;
            Autodesk.Revit.DB.Document doc = e.Document;
                // The cast yields null for a non-line location, so get_EndPoint throws and the
                // catch below returns false.
                Line l = MyGeometry.GetLocationCurveCurve(e) as Line;
                XYZ point = l.get_EndPoint(0);

            // For each pipe, keeps the smaller of the distances from point to its two ends, and
            // counts the pipe when that distance is under 0.001. For example, ends at 0.0005 and
            // 10 from point give 0.0005, so the pipe counts. The chain of nested anonymous objects
            // is unwrapped back to the pipe by a.a.a.a.a.a.item.
            var counts = lst.Select(item => new { item, line = MyGeometry.GetLocationCurveCurve(item) as Line })
                .Select(a => new { a, p10 = a.line.get_EndPoint(0) })
                .Select(a => new { a, p11 = a.a.line.get_EndPoint(1) })
                .Select(a => new { a, dist0 = point.DistanceTo(a.a.p10) })
                .Select(a => new { a, dist1 = point.DistanceTo(a.a.p11) })
                .Select(a => new { a, dist = ((a.a.dist0 > a.dist1) ? a.dist1 : a.a.dist0) })
                .Where(a => a.dist < 0.001)
                .Select(a => a.a.a.a.a.a.item);
                // A count of 3 means every pipe in lst touches this point.
                if (counts.Count() == 3)
                {
                    // Three connectors are read by index. If the helper returns fewer, the
                    // indexing throws and the method returns false.
                    var connectors = MEPSystemUtilities.GetConnectorsAtPoint(lst, point);

                    bool result = Autodesk.Revit.DB.Plumbing.PlumbingUtils.ConnectPipePlaceholdersAtTee(doc, connectors[0], connectors[1], connectors[2]);
                    return result;
                }

                // The shared point may instead be pipe1's other end, so the same test is repeated
                // there.
                point = l.get_EndPoint(1);

            var counts1 = lst.Select(item => new { item, line = MyGeometry.GetLocationCurveCurve(item) as Line })
                .Select(a => new { a, p0 = a.line.get_EndPoint(0) })
                .Select(a => new { a, p1 = a.a.line.get_EndPoint(1) })
                .Select(a => new { a, dist0 = point.DistanceTo(a.a.p0) })
                .Select(a => new { a, dist1 = point.DistanceTo(a.a.p1) })
                .Select(a => new { a, dist = ((a.a.dist0 > a.dist1) ? a.dist1 : a.a.dist0) })
                .Where(a => a.dist < 0.001)
                .Select(a => a.a.a.a.a.a.item);
                if (counts1.Count() == 3)
                {

                    var connectors = MEPSystemUtilities.GetConnectorsAtPoint(lst, point);

                    bool result = Autodesk.Revit.DB.Plumbing.PlumbingUtils.ConnectPipePlaceholdersAtTee(doc, connectors[0], connectors[1], connectors[2]);
                    return result;
                }
            }
            catch (System.Exception ex)
            {
                DebugUtilities.WriteLine(" aaaa  ", ex);
            }
            return false;
        }
        /// <summary>
        /// Passes the pipe that is not collinear with the others first, followed by the collinear
        /// pair, as element ids to the Revit cross join. If no pair is collinear the list is empty,
        /// lst[0] throws, and the method returns false.
        /// </summary>
        public static bool ConnectPipePlaceholdersAtCross(Autodesk.Revit.DB.Plumbing.Pipe pipe1, Autodesk.Revit.DB.Plumbing.Pipe pipe2, Autodesk.Revit.DB.Plumbing.Pipe pipe3)
        {
            try
            {
                Document doc = pipe1.Document;
                List<MEPCurve> lst = new List<MEPCurve>();
                if (MyGeometry.IsCollinearLocationCurveCurves(pipe1, pipe2) == true)
                {
                    lst.Add(pipe3);
                    lst.Add(pipe1);
                    lst.Add(pipe2);
                }
                else if (MyGeometry.IsCollinearLocationCurveCurves(pipe1, pipe3) == true)
                {
                    lst.Add(pipe2);
                    lst.Add(pipe1);
                    lst.Add(pipe3);
                }
                else if (MyGeometry.IsCollinearLocationCurveCurves(pipe2, pipe3) == true)
                {
                    lst.Add(pipe1);
                    lst.Add(pipe2);
                    lst.Add(pipe3);
                }

                bool result = Autodesk.Revit.DB.Plumbing.PlumbingUtils.ConnectPipePlaceholdersAtCross(doc, lst[0].Id, lst[1].Id, lst[2].Id);

                return result;
            }
            catch (System.Exception ex)
            {
                DebugUtilities.WriteLine(" aaaa  ", ex);
            }
            return false;
        }
        /// <summary>
        /// Hands both ids straight to the two-pipe Revit overload, with no collinearity check or
        /// reordering.
        /// </summary>
        public static bool ConnectPipePlaceholdersAtCross(Autodesk.Revit.DB.Plumbing.Pipe pipe1, Autodesk.Revit.DB.Plumbing.Pipe pipe2)
        {
            try
            {
                Document doc = pipe1.Document;
                bool result = Autodesk.Revit.DB.Plumbing.PlumbingUtils.ConnectPipePlaceholdersAtCross(doc, pipe1.Id, pipe2.Id);
                return result;
            }
            catch (System.Exception ex)
            {
                DebugUtilities.WriteLine(" aaaa  ", ex);
            }
            return false;
        }
        /// <summary>
        /// Finds which pipe is collinear with pipe1, using the ref overload that receives cross.
        /// That pair goes into l1 and the other two pipes into l2. The connectors of each list at
        /// cross are then passed to Revit with the collinear pair first.
        /// </summary>
        public static bool ConnectPipePlaceholdersAtCross(Autodesk.Revit.DB.Plumbing.Pipe pipe1, Autodesk.Revit.DB.Plumbing.Pipe pipe2, Autodesk.Revit.DB.Plumbing.Pipe pipe3, Autodesk.Revit.DB.Plumbing.Pipe pipe4)
        {
            try
            {
                // Starts as null and is passed by reference to each collinearity test. Its value
                // after the tests is the point where connectors are looked up.
                XYZ cross = null;
                List<MEPCurve> l1 = new List<MEPCurve>();
                List<MEPCurve> l2 = new List<MEPCurve>();
                if (MyGeometry.IsCollinearLocationCurveCurves(pipe1, pipe2, ref cross) == true)
                {
                    l1.Add(pipe1);
                    l1.Add(pipe2);
                    l2.Add(pipe3);
                    l2.Add(pipe4);
                }
                else if (MyGeometry.IsCollinearLocationCurveCurves(pipe1, pipe3, ref cross) == true)
                {
                    l1.Add(pipe1);
                    l1.Add(pipe3);
                    l2.Add(pipe2);
                    l2.Add(pipe4);
                }
                else if (MyGeometry.IsCollinearLocationCurveCurves(pipe1, pipe4, ref cross) == true)
                {
                    l1.Add(pipe1);
                    l1.Add(pipe4);
                    l2.Add(pipe2);
                    l2.Add(pipe3);
                }
                // Only pipe1's partners are tested, so a layout where pipe1 is collinear with none
                // of the others leaves both lists empty.
                var c11 = MEPSystemUtilities.GetConnectorsAtPoint(l1, cross);
                var c12 = MEPSystemUtilities.GetConnectorsAtPoint(l2, cross);

                Document doc = pipe1.Document;
                bool result = Autodesk.Revit.DB.Plumbing.PlumbingUtils.ConnectPipePlaceholdersAtCross(doc,
                                                                                                     c11[0], c11[1], c12[0], c12[1]
                                                                                                     );
                return result;
            }
            catch (System.Exception ex)
            {
                DebugUtilities.WriteLine(" aaaa  ", ex);
            }
            return false;
        }

        /// <summary>
        /// Creates a placeholder between p1 and p2 in p's document, reusing p's pipe type and
        /// level, then copies p's diameter onto it. This method has no try/catch, so failures reach
        /// the caller.
        /// </summary>
        public static Autodesk.Revit.DB.Plumbing.Pipe CreatePlaceholder(Autodesk.Revit.DB.Plumbing.Pipe p, XYZ p1, XYZ p2)
        {
            // Pick a pipe type id
            ElementId typeId = p.PipeType.Id;

            // Pick a level id
            ElementId levelId = p.GetLevel().Id;

            // Pick start and end points for pipe
            Curve line = MyGeometry.GetLocationCurveCurve(p);
            XYZ start = line.get_EndPoint(0);
            // Create pipe
            Autodesk.Revit.DB.Plumbing.Pipe placeholderPipe = Autodesk.Revit.DB.Plumbing.Pipe.CreatePlaceholder(p.Document, typeId, levelId, p1, p2);


            // Copies the source diameter so that the new placeholder matches p in size.
            double dm = p.GetParameterValueAsDoubleNotNullable(BuiltInParameter.RBS_PIPE_DIAMETER_PARAM);
            placeholderPipe.SetParameterValue(BuiltInParameter.RBS_PIPE_DIAMETER_PARAM, dm);

            return placeholderPipe;
        }
        /// <summary>
        /// Splits the pipe in two at point, but only when point lies on the pipe's curve
        /// (projection within 0.001) and more than 0.001 from both ends. Otherwise nothing changes.
        /// For example, pipe (0,0,0)-(10,0,0) with point (4,0,0) becomes 0-4, and a copy covers
        /// 4-10.
        /// </summary>
        public static void SplitPipe(Autodesk.Revit.DB.Plumbing.Pipe pipe, XYZ point)
        {
            try
            {
                Document doc = pipe.Document;

                Curve curvePipe = MyGeometry.GetLocationCurveCurve(pipe);
                XYZ ep0 = curvePipe.get_EndPoint(0);
                XYZ ep1 = curvePipe.get_EndPoint(1);
                XYZ cross = MyGeometry.GetPointProjected(curvePipe, point);
                if (cross.DistanceTo(point) < 0.001)
                {
                    // Points at or next to an end are skipped, so neither piece has zero length.
                    if (cross.DistanceTo(ep0) > 0.001 && cross.DistanceTo(ep1) > 0.001)
                    {
                        // Only straight pipes are split. For a curved location the cast gives null
                        // and the pipe is left as is.
                        Line line = MyGeometry.GetLocationCurveCurve(pipe) as Line;
                        LocationCurve lc = MyGeometry.GetLocationCurve(pipe);
                        if (line != null)
                        {
                            // The original pipe is shortened to run from its start to the split
                            // point.
                            Line l1 = doc.Application.Create.NewLineBound(ep0, cross);
                            lc.Curve = l1;

                            // Regenerates so that the shortened pipe is current in the model
                            // before it is copied.
                            doc.RegenerateWithRefreshActiveView();

                            // The offset equals cross minus ep0, (4,0,0) in the example. The
                            // copy's curve is replaced right after, so the offset only decides
                            // where the copy first appears.
                            XYZ vector = l1.get_EndPoint(1) - l1.get_EndPoint(0);
                            Autodesk.Revit.DB.Plumbing.Pipe pipe1 = ElementTransformUtilities.CopyElement(pipe, vector) as Autodesk.Revit.DB.Plumbing.Pipe;
                            if (pipe1 != null)
                            {
                                LocationCurve lc1 = MyGeometry.GetLocationCurve(pipe1);
                                // The copy is set to cover the remaining part, from the split
                                // point to the old end.
                                Line l2 = doc.Application.Create.NewLineBound(cross, ep1);
                                lc1.Curve = l2;
                            }
                            doc.RegenerateWithRefreshActiveView();
                        }
                    }
                }
            }
            catch (System.Exception ex)
            {
                DebugUtilities.WriteLine(" aaaa  ", ex);
            }
        }
        /// <summary>
        /// Places a fitting where connectors meet at pdPoint and returns it through fi. Three
        /// connectors get a tee. Four get a cross when they form two collinear pairs. Two get a
        /// transition or an elbow. fi stays null when no case applies, and the document is
        /// regenerated after each placement.
        /// </summary>
        public static void AddFittings(Autodesk.Revit.DB.Document _document, XYZ pdPoint, ref Autodesk.Revit.DB.FamilyInstance fi, XYZ mainVector = null)
        {
            try
            {
                // Reset first, so that any early exit or exception leaves fi null rather than
                // holding the caller's old value.
                fi = null;

                var l = MEPSystemUtilities.GetConnectorsAtPoint(_document, pdPoint);
                if (l != null)
                {
                    if (l.Count == 3)
                    {
                        fi = MEPSystemUtilities.NewTeeFitting(_document, l[0], l[1], l[2]);
                        _document.RegenerateDocument();
                    }

                    else if (l.Count == 4)
                    {
                        bool ok = false;
                        // main1 indexes the connector whose owner is collinear with l[0]'s owner,
                        // and branch0 and branch1 index the other pair. For example, if l[0] pairs
                        // with l[3], then main1=3, branch0=1 and branch1=2.
                        int main1 = 1, branch0 = 2, branch1 = 3;
                        if (MyGeometry.IsCollinearLocationCurveCurves(l[0].Owner, l[1].Owner) == true &&
                            MyGeometry.IsCollinearLocationCurveCurves(l[2].Owner, l[3].Owner) == true)
                        {
                            ok = true;
                        }
                        else if (MyGeometry.IsCollinearLocationCurveCurves(l[0].Owner, l[2].Owner) == true &&
                            MyGeometry.IsCollinearLocationCurveCurves(l[1].Owner, l[3].Owner) == true)
                        {
                            ok = true;
                            main1 = 2; branch0 = 1;
                        }
                        else if (MyGeometry.IsCollinearLocationCurveCurves(l[0].Owner, l[3].Owner) == true &&
                            MyGeometry.IsCollinearLocationCurveCurves(l[1].Owner, l[2].Owner) == true)
                        {
                            ok = true;
                            main1 = 3; branch0 = 1; branch1 = 2;
                        }
                        // If the four owners do not form two collinear pairs, no cross is placed
                        // and fi stays null.
                        if (ok == true)
                        {
                            bool cont = false;
                            // When a main direction is given and the first connector does not face
                            // along it, the other collinear pair is passed as the main run instead.
                            if ((mainVector != null) &&
                                (MyGeometry.IsCollinearVectors(mainVector, l[0].CoordinateSystem.BasisZ) == false))
                            {
                                // Here the branch pair is passed in the first two main positions,
                                // with l[0] and its partner passed as the branch.
                                fi = MEPSystemUtilities.NewCrossFitting(_document, l[branch0], l[branch1], l[0], l[main1]);
                                cont = true;
                            }
                            if (cont == false)
                            {
                                fi = MEPSystemUtilities.NewCrossFitting(_document, l[0], l[main1], l[branch0], l[branch1]);
                            }

                            _document.RegenerateDocument();
                        }
                    }
                    else if (l.Count == 2)
                    {
                        // Two connectors: their owners are sorted into fittings and pipes to
                        // decide which fitting applies.
                        List<FamilyInstance> fil = new List<FamilyInstance>();
                        List<Autodesk.Revit.DB.Plumbing.Pipe> pl = new List<Autodesk.Revit.DB.Plumbing.Pipe>();

                        QualifyElement(l[0].Owner, ref fil, ref pl);
                        QualifyElement(l[1].Owner, ref fil, ref pl);

                        // One pipe meeting one fitting gets a transition between them.
                        if (fil.Count == 1 && pl.Count == 1)
                        {
                            fi = MEPSystemUtilities.NewTransitionFitting(_document, l[0], l[1]);
                            _document.RegenerateDocument();
                        }
                        else if (pl.Count == 2)
                        {
                            Curve c1 = MyGeometry.GetLocationCurveCurve(pl[0]);
                            Curve c2 = MyGeometry.GetLocationCurveCurve(pl[1]);


                            XYZ v1 = MyGeometry.GetVectorOfCurve(c1);
                            XYZ v2 = MyGeometry.GetVectorOfCurve(c2);

                            double a = v1.AngleTo(v2);

                            // Direction vectors within 0.01 rad of a right angle get an elbow. For
                            // example, an angle of 1.5658 differs from pi/2 (about 1.5708) by
                            // 0.005, so an elbow is placed.
                            if (Math.Abs(Math.PI / 2 - a) < 0.01)
                            {
                                fi = MEPSystemUtilities.NewElbowFitting(_document, l[0], l[1]);
                                _document.RegenerateDocument();
                            }
                            else
                            {
                                double par1 = pl[0].GetParameterValueAsDoubleNotNullable(BuiltInParameter.RBS_PIPE_DIAMETER_PARAM);
                                double par2 = pl[1].GetParameterValueAsDoubleNotNullable(BuiltInParameter.RBS_PIPE_DIAMETER_PARAM);

                                // Two parallel pipes, angle within 0.001 rad of 0 or pi, get a transition only
                                // if their diameters differ by more than 0.001. Every other case
                                // places nothing.
                                if ((Math.Abs(a) < 0.001 || Math.Abs(Math.PI - a) < 0.001) && Math.Abs(par1 - par2) > 0.001)
                                {
                                    fi = MEPSystemUtilities.NewTransitionFitting(_document, l[0], l[1]);
                                    _document.RegenerateDocument();
                                }
                            }
                        }
                    }
                }
            }
            catch (System.Exception ex)
            {
                DebugUtilities.WriteLine(" aaaa  ", ex);
            }
        }

        /// <summary>
        /// Adds element to pipeList when it is a Pipe and to fiList when it is a FamilyInstance.
        /// Elements of any other type are ignored. The lists are only added to, never replaced.
        /// </summary>
        public static void QualifyElement(Element element, ref List<FamilyInstance> fiList, ref List<Autodesk.Revit.DB.Plumbing.Pipe> pipeList)
        {
            Autodesk.Revit.DB.Plumbing.Pipe pipe = element as Autodesk.Revit.DB.Plumbing.Pipe;
            if (pipe != null)
            {
                pipeList.Add(pipe);
            }

            FamilyInstance fi = element as FamilyInstance;
            if (fi != null)
            {
                fiList.Add(fi);
            }
        }
        //Pipe Type Sizes and Pipe
        public static DataTable GetMepSizesData(Autodesk.Revit.DB.Plumbing.PipeType pipeType)
        {
            // Builds a two-column table from GetMepSizes. Each row holds the nominal diameter as
            // the double's ToString text, and the same diameter converted to a fractional
            // pipe-size display string. It returns null if anything throws.
            try
            {
                List<MEPSize> lstSizes = GetMepSizes(pipeType);
                Document doc = pipeType.Document;

                DataTable dtValues = new DataTable();
                dtValues.Columns.Add(GlobalConstantsBid.Value_ColumnName);
                dtValues.Columns.Add(GlobalConstantsBid.Display_ColumnName);


                foreach (MEPSize msize in lstSizes)
                {
                    // The order of rows follows the ascending order returned by GetMepSizes.
                    string displayValue = doc.CovertFromAPI_Fractional(UnitType.UT_Pipe_Size, msize.NominalDiameter, true, 3);
                    dtValues.Rows.Add(msize.NominalDiameter.ToString(), displayValue);
                }

                return dtValues;
            }
            catch (System.Exception ex)
            {
                DebugUtilities.WriteLine(" aaaa  ", ex);
            }
            return null;
        }
		
		/// <summary>
		/// Collects the sizes of every PipeSegment whose schedule type id equals the id of the pipe
		/// type's Class. The sizes are deduplicated by nominal diameter and returned in ascending
		/// diameter order.
		/// </summary>
		public static List<MEPSize> GetMepSizes(Autodesk.Revit.DB.Plumbing.PipeType pipeType)
        {
            try
            {
                Document doc = pipeType.Document;
                string mKey = pipeType.Material.Name;
                int pipeScheduleId = pipeType.Class.Id.IntegerValue;
                RoutingPreferenceManager mgr = pipeType.RoutingPreferenceManager;
                RoutingConditions condition = new RoutingConditions(RoutingPreferenceErrorLevel.None);
                // The routing-preference lookup can throw for a pipe type whose manager has no
                // segment rule, and the catch then returns null.
                ElementId partId = mgr.GetMEPPartId(RoutingPreferenceRuleGroupType.Segments, condition);
                int pipePartId = partId.IntegerValue;

                SortedDictionary<double, MEPSize> dictSizes = new SortedDictionary<double, MEPSize>();
                FilteredElementCollector c = new FilteredElementCollector(pipeType.Document);
                c.OfClass(typeof(Autodesk.Revit.DB.Plumbing.PipeSegment));
                foreach (Element el in c)
                {
                    Autodesk.Revit.DB.Plumbing.PipeSegment seg = el as Autodesk.Revit.DB.Plumbing.PipeSegment;
                    if (seg != null)
                    {
                        // Segments are matched by schedule type alone, so segments of any material
                        // are included.
                        if (seg.ScheduleTypeId.IntegerValue == pipeScheduleId)//Bypass MaterialFilter
                        {
                            Element e = ElementInfoCS.GetElement(doc, seg.ScheduleTypeId);
                            Autodesk.Revit.DB.Plumbing.PipeScheduleType sch = e as Autodesk.Revit.DB.Plumbing.PipeScheduleType;
                            // A segment only contributes sizes when its schedule type id resolves
                            // to a PipeScheduleType.
                            if (sch != null)
                            {
                                var lst = seg.GetSizes();
                                foreach (MEPSize msize in lst)
                                {
                                    // Diameters are rounded to 6 decimals before keying, so
                                    // near-equal values merge. For example, 0.0833333333 and
                                    // 0.08333329 both become 0.083333, and only the first size
                                    // seen is kept.
                                    double k = Math.Round(msize.NominalDiameter, 6);
                                    if (dictSizes.ContainsKey(k) == false)
                                    {
                                        dictSizes.Add(k, msize);
                                    }
                                }
                            }
                        }
                    }
                }
                List<MEPSize> lstSizes = new List<MEPSize>();
                // No matching segment gives an empty list, not null. Null is returned only after
                // an exception.
                if (dictSizes.Count > 0)
                {
                    foreach (var el in dictSizes)
                    {
                        lstSizes.Add(el.Value);
                    }
                }
                return lstSizes;
            }
            catch (System.Exception ex)
            {
                DebugUtilities.WriteLine(" aaaa  ", ex);
            }
            return null;
        }
    }
}
