/*
 * Finds the elements that clash with a given family instance, searching only the elements recorded
 * for the space that contains it. Two lookups drive both checks: elementSpaceDictionary maps an
 * instance's integer id to a space id, and spaceElementsDictionary maps that space id to candidate
 * element ids. RunInterferenceCheckForSelectedSprinkler tests the candidates against a cylinder
 * built around a point-located instance, while RunInterferenceCheckForElement tests them against
 * each solid of the instance's own geometry. Both leave out the instance and its host, add each
 * hit once per call to the ref list, and catch all exceptions, so a missing key or failing
 * geometry call ends the check without an error.
 */
using System;
using System.Collections.Generic;
using Autodesk.Revit.UI;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Plumbing;
using PelreLia.Revit.BID.LorroZo.Common;
using PelreLia.Revit.BID.LorroZo.Common.InterferenceCheck.WithTable;

namespace PelreLia.Revit.BID.LorroZo.Utilities.InterferenceCheckInterferenceRun
{
	public class SprinklerInterferenceRun : I_InterferenceRun
	{
		public SprinklerInterferenceRun()
		{
		}

		/// <summary>
		/// Fallback minimum cylinder radius: 500 millimetres converted to API units by
		/// MyUnit.CovertToAPI.
		/// </summary>
		public double DefaultRadius = PelreLia.Revit.BID.LorroZo.Common.MyUnit.CovertToAPI(500, DisplayUnitType.DUT_MILLIMETERS);
		/// <summary>
		/// The ref list is created only when the first hit is found, so it can still be null
		/// afterwards if the caller passed null.
		/// </summary>
		public void RunInterferenceCheckForSelectedSprinkler(Autodesk.Revit.DB.Element element, ref List<Autodesk.Revit.DB.Element> intersectingElements, double defaultRadius, Dictionary<int, int> elementSpaceDictionary, Dictionary<int, List<ElementId>> spaceElementsDictionary)
		{
			// Tracks ids added during this call, so each element is appended at most once per
			// call.
			HashSet<int> addedElements = new HashSet<int>();

			try
			{
                if (element != null && element is FamilyInstance && element.Location != null && element.Location is LocationPoint)
				{
					BoundingBoxXYZ elementBoundingBox = element.get_BoundingBox(null);
					if (elementBoundingBox != null)
					{
						FamilyInstance fi = element as FamilyInstance;
						if (fi != null)
						{
							Transform fiTrans = fi.GetTransform();
							if (fiTrans != null && fiTrans.BasisZ != null)
							{
								// The indexer throws KeyNotFoundException when the instance or its
								// space has no entry, and the outer catch then ends the check with
								// nothing added.
								int roomId = elementSpaceDictionary[fi.Id.IntegerValue];
								
								List<ElementId> spaceElements = spaceElementsDictionary[roomId];
                                if (spaceElements != null && spaceElements.Count > 0)
								{
									XYZ fiLocPoint = (fi.Location as LocationPoint).Point;
									XYZ min = elementBoundingBox.Min;
									XYZ max = elementBoundingBox.Max;
									// minT shares min's Z, so its distance to min is the diagonal
									// of the box's footprint, and half of it is the radius. For
									// example, a 0.6 by 0.8 footprint gives a diagonal of 1.0 and
									// a radius of 0.5, and any result under defaultRadius is
									// raised to it.
									XYZ minT = new XYZ(max.X, max.Y, min.Z);

									double radius = minT.DistanceTo(min)/2;
									if (radius < defaultRadius) radius = defaultRadius;

									// maxT differs from min only in Z, so height equals max.Z
									// minus min.Z, the full height of the box.
									XYZ maxT = new XYZ(min.X, min.Y, max.Z);
									double height = maxT.DistanceTo(min);
									
									// create a circle												
									CurveLoop circleLoop = new CurveLoop();
									XYZ horVerPoint = fiLocPoint;
									Autodesk.Revit.ApplicationServices.Application app = ((Autodesk.Revit.DB.Element) fi).Document.Application;
									
									// The circle lies in the plane through the location point
									// spanned by world X and Y, built from two half arcs, 0 to π
									// and π to 2π, appended end to start so the loop closes.
									Arc arc1 = app.Create.NewArc(horVerPoint, radius, 0, Math.PI, XYZ.BasisX, XYZ.BasisY);
									Arc arc2 = app.Create.NewArc(horVerPoint, radius, Math.PI, 2*Math.PI, XYZ.BasisX, XYZ.BasisY);
										
									circleLoop.Append(arc1);
									circleLoop.Append(arc2);
										
									List<CurveLoop> curveLoops = new List<CurveLoop>();
									
									curveLoops.Add(circleLoop);
									
									// create cylinder solid 															
									Solid solid = GeometryCreationUtilities.CreateExtrusionGeometry(curveLoops, fiTrans.BasisZ, height);
									
									// The cylinder is the circle extruded by height along the
									// instance's own Z axis, so a tilted instance gives a tilted
									// cylinder; the collector only considers the space's element
									// ids.
									FilteredElementCollector collector = new FilteredElementCollector(((Autodesk.Revit.DB.Element) fi).Document, spaceElements);
								    List<ElementId> excludeElemIds = new List<ElementId>();
								    // A failure to find the host is ignored so the check still
								    // runs; the host, when found, and the instance itself are
								    // excluded from the results.
								    try
                                    {
                                        ElementInfoCS hostData = ElementInfoCS.GetHostData(fi);
                                        if (hostData != null && hostData.HostElement != null && hostData.HostElement.Id != ElementId.InvalidElementId)
                                        {
                                            excludeElemIds.Add(hostData.HostElement.Id);
                                        }
                                        
                                    }
								    catch { }
                                    excludeElemIds.Add(((Autodesk.Revit.DB.Element) fi).Id);
                                    collector.Excluding(excludeElemIds);

					                IList<Autodesk.Revit.DB.Element> intersectingElemList = collector.WherePasses(new ElementIntersectsSolidFilter(solid)).ToElements();
					                if(intersectingElemList != null && intersectingElemList.Count>0)
					                {
					                    if (intersectingElements == null) intersectingElements = new List<Autodesk.Revit.DB.Element>();
					                    foreach (Autodesk.Revit.DB.Element el in intersectingElemList)
					                    {
					                        try
					                        {
					                            // An element is skipped when its id is invalid, when
					                            // it is the instance itself, or when it was already
					                            // added; when the sprinkler's family is named
					                            // exactly "Sprinkler_Revit 2012", no element is
					                            // added at all.
					                            if (el != null && el.Id != ElementId.InvalidElementId && el.Id.IntegerValue != element.Id.IntegerValue && !addedElements.Contains(el.Id.IntegerValue) && ("Sprinkler_Revit 2012" != fi.Symbol.Family.Name))
					                            {
					                                intersectingElements.Add(el);
                                                    addedElements.Add(el.Id.IntegerValue);
					                            }
					                        }
                                            catch { }
					                    }
					                }
								}
							}
						}
					}
				}
			}
            catch { }
		}

		/// <summary>
		/// Runs the same space-limited search, but against every solid returned by
		/// MyGeometry.GetSolids for the instance instead of a cylinder; an instance with no solids
		/// adds nothing.
		/// </summary>
		public void RunInterferenceCheckForElement(Autodesk.Revit.DB.Element element, ref List<Autodesk.Revit.DB.Element> intersectingElements, Dictionary<int, int> elementSpaceDictionary, Dictionary<int, List<ElementId>> spaceElementsDictionary)
		{
			HashSet<int> addedElements = new HashSet<int>();

			try
			{
				if (element != null && element is FamilyInstance)
				{
					FamilyInstance fi = element as FamilyInstance;
					if (fi != null)
					{
							// A missing entry in either dictionary throws here and the outer catch
							// returns with the list unchanged.
							int roomId = elementSpaceDictionary[fi.Id.IntegerValue];
							List<ElementId> spaceElements = spaceElementsDictionary[roomId];
							if (spaceElements != null && spaceElements.Count > 0)
							{
								List<Solid> elemSolids = new List<Solid>();
								elemSolids = PelreLia.Revit.BID.LorroZo.Common.MyGeometry.GetSolids(fi);
								if (elemSolids != null && elemSolids.Count > 0)
								{
									ElementInfoCS hostData = null;
									try
									{
										hostData = ElementInfoCS.GetHostData(fi);
									}
									catch
									{

									}

                                    List<ElementId> excludeElemIds = new List<ElementId>();
                                    if (hostData != null && hostData.HostElement != null && hostData.HostElement.Id != null)
                                    {
                                        excludeElemIds.Add(hostData.HostElement.Id);
                                    }
                                    excludeElemIds.Add(((Autodesk.Revit.DB.Element) fi).Id);
									
									// A fresh collector is built for each solid, since each WherePasses
									// adds a further filter to the earlier ones.
									foreach (Solid solid in elemSolids)
									{
										if (solid != null)
										{
												ElementIntersectsSolidFilter eisf = new ElementIntersectsSolidFilter(solid);
												IList<Autodesk.Revit.DB.Element> intersectingElemList = new FilteredElementCollector(((Autodesk.Revit.DB.Element) fi).Document, spaceElements).Excluding(excludeElemIds).WherePasses(eisf).ToElements();
												if (intersectingElemList != null && intersectingElemList.Count > 0)
												{
													if (intersectingElements == null) intersectingElements = new List<Autodesk.Revit.DB.Element>();
													foreach (Autodesk.Revit.DB.Element el in intersectingElemList)
													{
														try
														{
															// addedElements spans all solids of the instance, so
															// an element that touches several of them is added
															// only once.
															if (el != null && el.Id != null && !addedElements.Contains(el.Id.IntegerValue))
															{
																intersectingElements.Add(el);
																addedElements.Add(el.Id.IntegerValue);
															}
														}
                                                        catch{ }
													}
												}

												// The filter and this solid's result list are
												// released before the next solid is processed;
												// elements already copied into intersectingElements
												// stay there.
												eisf.Dispose();
												if (intersectingElemList != null) intersectingElemList.Clear();
										}
									}
								}
							}
					}
				}
			}
            catch { }
		}
	}
}
