/*
 * Provides Revit geometry helpers that project points onto curves, faces and planes; intersect
 * lines, curves and element solids; measure angles, sides and collinearity; turn face edges into
 * tessellated segments and CurveLoops; rotate family instances; and draw model lines and arrows
 * into a document. The element queries read geometry through Options at Fine detail with
 * references computed. They walk each top-level Solid and each Solid one level inside a
 * GeometryInstance. Face outlines become short bound lines that are chained into loops by matching
 * endpoints, either inline or through the nested ProceedLinesData, whose Proceeded flags record
 * which lines have been used. Helpers that create or rotate elements need an open transaction on
 * the document. Most comparisons use a fixed 0.001 tolerance, and many helpers catch exceptions,
 * log them and return null, false or 0.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using PelreLia.Revit.BID.LorroZo.Utilities;
using Autodesk.Revit.UI;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB.Structure;
using System.IO;
using Microsoft.VisualBasic;
using Autodesk.Revit.DB.Architecture;
using Autodesk.Revit.DB.Mechanical;
using Autodesk.Revit.DB.IFC;
using Autodesk.Revit.DB.ExtensibleStorage;
using Autodesk.Revit.DB.Analysis;
using Autodesk.Revit.UI.Selection;
using System.Data;
using Autodesk.Revit.DB.Plumbing;
using PelreLia.Revit.BID.LorroZo.MEP.Utilities;

namespace PelreLia.Revit.BID.LorroZo.Common
{
	/// <summary>
	/// Holds the geometry helpers. IsPointOnFace is the only instance member, so it needs an
	/// object, while every other member is called through the class name; ProceedLinesData,
	/// ProceedLinesDataItem and VectorDirection are nested here.
	/// </summary>
	public class MyGeometry
	{
		/// <summary>
		/// Лежит ли точка на грани
		/// </summary>
		/// <param name="face"></param>
		/// <param name="point"></param>
		/// <returns></returns>
		public bool IsPointOnFace(Face face, XYZ point)
		{
			// Face.Project gives the nearest point on the face, and the point counts as lying on
			// the face only when that nearest point equals it within IsAlmostEqualTo's default
			// tolerance. A null projection returns false.
			XYZ projected = GetPointProjected(face, point);
			if (projected != null && projected.IsAlmostEqualTo(point))
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// Угол между направлениями двух кривых
		/// </summary>
		/// <param name="oCurve1"></param>
		/// <param name="oCurve2"></param>
		/// <returns></returns>
		public static double CurveAngle(Curve oCurve1, Curve oCurve2)
		{
			// Only the chord from start to end of each curve is used, so arcs are compared by
			// their chord direction. AngleTo returns 0 to π, so opposite directions give π rather
			// than 0: (1,0,0) against (-1,0,0) gives π.
			XYZ vector1 = oCurve1.get_EndPoint(1) - oCurve1.get_EndPoint(0);
			XYZ vector2 = oCurve2.get_EndPoint(1) - oCurve2.get_EndPoint(0);
			return vector1.AngleTo(vector2);
		}

		/// <summary>
		/// Нарисовать линию через точку по вектору в обе стороны
		/// </summary>
		/// <param name="oDocument"></param>
		/// <param name="point"></param>
		/// <param name="vector"></param>
		/// <param name="linearOffset"></param>
		/// <returns></returns>
		public static ModelLine DrawLine(Document oDocument, XYZ point, XYZ vector, double linearOffset)
		{
			// The vector is not normalized, so the line runs linearOffset times its length to each
			// side of point. For example, vector (2,0,0) with offset 1 around the origin gives a
			// 4-unit line from (2,0,0) to (-2,0,0).
			XYZ start = point + vector * linearOffset;
			XYZ end = point - vector * linearOffset;
			return DrawLine(oDocument, start, end);
		}

		/// <summary>
		/// Нарисовать линию по кривой со смещением по Z
		/// </summary>
		/// <param name="oDocument"></param>
		/// <param name="line"></param>
		/// <param name="offset"></param>
		/// <returns></returns>
		public static ModelLine DrawLine(Document oDocument, Curve line, double offset)
		{
			// Both endpoints are raised by offset along Z and joined by a straight line, so only
			// the chord of an arc is drawn.
			XYZ shift = new XYZ(0, 0, offset);
			return DrawLine(oDocument, line.get_EndPoint(0) + shift, line.get_EndPoint(1) + shift);
		}

		/// <summary>
		/// Нарисовать линию между двумя точками
		/// </summary>
		/// <param name="oDocument"></param>
		/// <param name="XYZ1"></param>
		/// <param name="XYZ2"></param>
		/// <returns></returns>
		public static ModelLine DrawLine(Document oDocument, XYZ XYZ1, XYZ XYZ2)
		{
			// A model curve must lie in its sketch plane. The plane normal is the line direction
			// crossed with a helper axis that is not parallel to it: Z when the direction's Z
			// component is below 0.9 in magnitude, X for nearly vertical lines. For example,
			// direction (1,0,0) crossed with (0,0,1) gives (0,-1,0), a vertical plane through XYZ1
			// that contains the line.
			Autodesk.Revit.Creation.Document docCreation = oDocument.Create;
			Autodesk.Revit.Creation.Application appCreation = oDocument.Application.Create;
			// XYZ1 and XYZ2 must differ, or the segment has no direction to build the plane from.
			XYZ direction = (XYZ2 - XYZ1).Normalize();
			XYZ helper = null;
			if (Math.Abs(direction.Z) < 0.9)
			{
				helper = new XYZ(0, 0, 1);
			}
			else
			{
				helper = new XYZ(1, 0, 0);
			}
			XYZ normal = direction.CrossProduct(helper).Normalize();
			Plane plane = appCreation.NewPlane(normal, XYZ1);
			SketchPlane sketchPlane = docCreation.NewSketchPlane(plane);
			// The true argument makes the new line bound between the two given points.
			Line line = appCreation.NewLine(XYZ1, XYZ2, true);
			// The as-cast returns null if the created curve is not a ModelLine.
			return docCreation.NewModelCurve(line, sketchPlane) as ModelLine;
		}

		/// <summary>
		/// Нарисовать кривую
		/// </summary>
		/// <param name="oDocument"></param>
		/// <param name="curve"></param>
		/// <returns></returns>
		public static ModelCurve DrawCurve(Document oDocument, Curve curve)
		{
			Autodesk.Revit.Creation.Document docCreation = oDocument.Create;
			Autodesk.Revit.Creation.Application appCreation = oDocument.Application.Create;
			XYZ direction = (curve.get_EndPoint(1) - curve.get_EndPoint(0)).Normalize();
			XYZ helper = null;
			// Same helper-axis rule as in DrawLine. Only the chord between the endpoints is used,
			// so a non-arc curve that leaves this plane may be rejected by NewModelCurve. An arc
			// uses its own plane normal instead.
			if (Math.Abs(direction.Z) < 0.9)
			{
				helper = new XYZ(0, 0, 1);
			}
			else
			{
				helper = new XYZ(1, 0, 0);
			}
			XYZ normal = direction.CrossProduct(helper).Normalize();
			if (curve is Arc)
			{
				normal = (curve as Arc).Normal;
			}
			// The plane passes through the curve's start point, so a curve that lies in a plane
			// with this normal lies in the sketch plane too.
			Plane plane = appCreation.NewPlane(normal, curve.get_EndPoint(0));
			SketchPlane sketchPlane = docCreation.NewSketchPlane(plane);
			return docCreation.NewModelCurve(curve, sketchPlane);
		}

		/// <summary>
		/// Нарисовать вектор со стрелкой
		/// </summary>
		/// <param name="oDocument"></param>
		/// <param name="start"></param>
		/// <param name="vector"></param>
		/// <param name="offset"></param>
		public static void DrawVector(Document oDocument, XYZ start, XYZ vector, double offset)
		{
			// Offset raises the whole arrow along Z. The shaft is drawn only when the vector is
			// longer than 0.001. Otherwise direction stays zero and only four short diagonal
			// strokes are drawn around the raised start point.
			XYZ startPoint = start + new XYZ(0, 0, offset);
			XYZ endPoint = startPoint + vector;
			XYZ direction = XYZ.Zero;
			if (vector.GetLength() > 0.001)
			{
				direction = vector.Normalize();
				DrawLine(oDocument, startPoint, endPoint);
			}
			// The four head strokes fan out from the tip. Each goes 0.1 along one XY diagonal and
			// 0.2 back along the direction. For vector (1,0,0) from the origin, the first stroke
			// runs from (1,0,0) to (0.9,0.1,0).
			DrawLine(oDocument, endPoint, endPoint + new XYZ(0.1, 0.1, 0) - direction * 0.2);
			DrawLine(oDocument, endPoint, endPoint + new XYZ(-0.1, -0.1, 0) - direction * 0.2);
			DrawLine(oDocument, endPoint, endPoint + new XYZ(0.1, -0.1, 0) - direction * 0.2);
			DrawLine(oDocument, endPoint, endPoint + new XYZ(-0.1, 0.1, 0) - direction * 0.2);
		}

		/// <summary>
		/// Нарисовать массив кривых линиями
		/// </summary>
		/// <param name="oDocument"></param>
		/// <param name="profile"></param>
		public static void DrawCurveArray(Document oDocument, CurveArray profile)
		{
			// Each curve becomes a straight ModelLine between its endpoints at its own height, so
			// arcs in the profile are drawn as chords. DrawCurveArrayAsCurves keeps their true
			// shape.
			foreach (Curve curve in profile)
			{
				DrawLine(oDocument, curve, 0);
			}
		}

		/// <summary>
		/// Нарисовать массив кривых кривыми
		/// </summary>
		/// <param name="oDocument"></param>
		/// <param name="profile"></param>
		public static void DrawCurveArrayAsCurves(Document oDocument, CurveArray profile)
		{
			// Each curve gets its own sketch plane through DrawCurve, so arcs keep their shape.
			foreach (Curve curve in profile)
			{
				DrawCurve(oDocument, curve);
			}
		}

		/// <summary>
		/// Нарисовать кривую как вектор
		/// </summary>
		/// <param name="oDocument"></param>
		/// <param name="line"></param>
		/// <param name="offset"></param>
		public static void DrawLineAsVector(Document oDocument, Curve line, double offset)
		{
			// Draws an arrow from the curve's start to its end, raised by offset.
			DrawLineAsVector(oDocument, line.get_EndPoint(0), line.get_EndPoint(1), offset);
		}

		/// <summary>
		/// Нарисовать отрезок как вектор
		/// </summary>
		/// <param name="oDocument"></param>
		/// <param name="XYZ1"></param>
		/// <param name="XYZ2"></param>
		/// <param name="offset"></param>
		public static void DrawLineAsVector(Document oDocument, XYZ XYZ1, XYZ XYZ2, double offset)
		{
			// The offset is applied to the start point here, and DrawVector receives 0, so the tip
			// is raised by the same amount through the added XYZ2 - XYZ1.
			DrawVector(oDocument, XYZ1 + new XYZ(0, 0, offset), XYZ2 - XYZ1, 0);
		}

		/// <summary>
		/// Середина линии
		/// </summary>
		/// <param name="line"></param>
		/// <returns></returns>
		public static XYZ _GetLineMiddle(Line line)
		{
			// A null line yields the origin (0,0,0), not null. GetPointLineMiddle returns null in
			// that case instead.
			XYZ middle = new XYZ(0, 0, 0);
			if (line != null)
			{
				middle = (line.get_EndPoint(0) + line.get_EndPoint(1)) / 2;
			}
			return middle;
		}

		/// <summary>
		/// Середина отрезка
		/// </summary>
		/// <param name="startPoint"></param>
		/// <param name="endPoint"></param>
		/// <returns></returns>
		public static XYZ _GetLineMiddle(XYZ startPoint, XYZ endPoint)
		{
			// As with the line overload, a null point gives (0,0,0) rather than null.
			XYZ middle = new XYZ(0, 0, 0);
			if (startPoint != null && endPoint != null)
			{
				middle = (startPoint + endPoint) / 2;
			}
			return middle;
		}

		/// <summary>
		/// Перенести линию на заданную отметку
		/// </summary>
		/// <param name="line"></param>
		/// <param name="elevetion"></param>
		/// <param name="appCreation"></param>
		/// <returns></returns>
		public static Line MoveLineToSameLevel(Line line, double elevetion, Autodesk.Revit.Creation.Application appCreation)
		{
			// Keeps X and Y of both endpoints and replaces Z with elevetion, then builds a new
			// bound line. Only the parameter is reassigned, so the caller's line is unchanged.
			// Both endpoints of a vertical line map to the same point.
			XYZ point1 = new XYZ(line.get_EndPoint(0).X, line.get_EndPoint(0).Y, elevetion);
			XYZ point2 = new XYZ(line.get_EndPoint(1).X, line.get_EndPoint(1).Y, elevetion);
			line = appCreation.NewLineBound(point1, point2);
			return line;
		}

		/// <summary>
		/// Проекция точки на плоскость
		/// </summary>
		/// <param name="n">нормаль плоскости</param>
		/// <param name="p">точка плоскости</param>
		/// <param name="tp">проецируемая точка</param>
		/// <returns></returns>
		public static XYZ PointProjectionOnPlane(XYZ n, XYZ p, XYZ tp)
		{
			// The second point lies one normal length from tp along n, so the line tp→tp+n is
			// perpendicular to the plane, and its hit on the plane is the orthogonal projection.
			// Example: n (0,0,1), p (0,0,5), tp (2,3,0) gives (2,3,5). Because the denominator
			// below becomes n·n, a normal shorter than about 0.0316 returns null.
			XYZ secondPoint = new XYZ(tp.X + n.X, tp.Y + n.Y, tp.Z + n.Z);
			return LinePlaneIntersection(n, p, tp, secondPoint);
		}

		/// <summary>
		/// Пересечение прямой и плоскости
		/// </summary>
		/// <param name="n">нормаль плоскости</param>
		/// <param name="p">точка плоскости</param>
		/// <param name="la">первая точка прямой</param>
		/// <param name="lb">вторая точка прямой</param>
		/// <returns></returns>
		public static XYZ LinePlaneIntersection(XYZ n, XYZ p, XYZ la, XYZ lb)
		{
			// The plane is n·x + d = 0 with d = -n·p. Writing the line as la + t(lb - la) gives t
			// = (n·p - n·la) / (n·(lb - la)). The line is infinite, so t may fall outside 0..1.
			// Example: n (0,0,1), p (0,0,2), la origin, lb (1,0,1) gives t = 2 and the point
			// (2,0,2).
			double d = -p.DotProduct(n);
			double numerator = -d - la.DotProduct(n);
			double denominator = new XYZ(lb.X - la.X, lb.Y - la.Y, lb.Z - la.Z).DotProduct(n);
			// A denominator near zero means the line is nearly parallel to the plane. The test is
			// not scaled by the lengths of n or lb - la, so very short direction vectors also
			// return null.
			if (Math.Abs(denominator) < 0.001)
			{
				return null;
			}
			double t = numerator / denominator;
			XYZ intersection = new XYZ(la.X + (lb.X - la.X) * t, la.Y + (lb.Y - la.Y) * t, la.Z + (lb.Z - la.Z) * t);
			return intersection;
		}

		/// <summary>
		/// Удлинить отрезок с обеих сторон
		/// </summary>
		/// <param name="oApplication"></param>
		/// <param name="pStart"></param>
		/// <param name="pEnd"></param>
		/// <param name="lengthenStart"></param>
		/// <param name="lengthenEnd"></param>
		public static void LengthenLine(Autodesk.Revit.UI.UIApplication oApplication, ref XYZ pStart, ref XYZ pEnd, double lengthenStart, double lengthenEnd)
		{
			// Moves pStart away from pEnd by lengthenStart and pEnd away from pStart by
			// lengthenEnd along the segment; negative amounts shorten it. Both new points are
			// computed before either ref is overwritten. Example: (0,0,0)-(10,0,0) with 1 and 2
			// gives (-1,0,0) and (12,0,0).
			XYZ newStart = pStart + (pStart - pEnd).Normalize() * lengthenStart;
			XYZ newEnd = pEnd + (pEnd - pStart).Normalize() * lengthenEnd;
			pStart = newStart;
			pEnd = newEnd;
		}

		/// <summary>
		/// Сдвинуть линию на вектор
		/// </summary>
		/// <param name="objCreationApplication"></param>
		/// <param name="sourceline"></param>
		/// <param name="dv"></param>
		/// <returns></returns>
		public static Line MoveLine(Autodesk.Revit.Creation.Application objCreationApplication, Line sourceline, XYZ dv)
		{
			// Shifts both endpoints by dv and builds a new bound line; the source line is
			// unchanged.
			XYZ start = sourceline.get_EndPoint(0) + dv;
			XYZ end = sourceline.get_EndPoint(1) + dv;
			Line line = objCreationApplication.NewLineBound(start, end);
			return line;
		}

		/// <summary>
		/// сделать линию неограниченной длины
		/// </summary>
		/// <param name="oApplication"></param>
		/// <param name="line"></param>
		/// <returns></returns>
		public static Line MakeLineUnbound(ref Autodesk.Revit.ApplicationServices.Application oApplication, Line line)
		{
			// The start point becomes the origin and the normalized start-to-end vector becomes
			// the direction, so the result is the infinite line through the segment.
			XYZ start = line.get_EndPoint(0);
			XYZ end = line.get_EndPoint(1);
			XYZ tangent = (end - start).Normalize();
			Line newLine = oApplication.Create.NewLineUnbound(start, tangent);
			return newLine;
		}

		/// <summary>
		/// Get XYZ point projection to the line only if it falls within the line bounds
		/// </summary>
		/// <param name="line"></param>
		/// <param name="point"></param>
		/// <returns></returns>
		public static XYZ GetPointProjectedPerpendicular(Line line, XYZ point)
		{
			// Projection onto a bound line stops at the nearer endpoint when the perpendicular
			// foot falls outside the segment. The method compares the distance to that result with
			// the distance to the projection on an unbound copy. If they agree within 0.001, the
			// foot lies inside the bounds and p is returned; otherwise the result is null.
			// Example: line (0,0,0)-(10,0,0), point (12,1,0): bound distance √5 ≈ 2.236 against
			// unbound 1, so null.
			XYZ p;
			try
			{
				p = GetPointProjected(line, point);
				// An unbound line has no bounds to fall outside, so its projection is returned
				// directly.
				if (line.IsBound == false)
				{
					return p;
				}

				// MakeUnbound changes the line in place, so it runs on a clone and the caller's
				// line stays bound.
				Line line1 = line.Clone() as Line;
				line1.MakeUnbound();
				XYZ p1 = GetPointProjected(line1, point);
				double dist1 = point.DistanceTo(p);
				double dist2 = point.DistanceTo(p1);
				if (Math.Abs(dist1 - dist2) < 0.001)
				{
					return p;
				}
			}
			catch (Exception ex)
			{
				DebugUtilities.WriteLine(" aaaa  ", ex);
			}
			return null;
		}

		/// <summary>
		/// return XYZ point projection to the curve
		/// </summary>
		/// <param name="curve"></param>
		/// <param name="point"></param>
		/// <returns></returns>
		public static XYZ GetPointProjected(Curve curve, XYZ point)
		{
			// Curve.Project gives the nearest point on the curve within its bounds. Null is
			// returned when there is no result or it carries no point.
			IntersectionResult result = curve.Project(point);
			if (result != null && result.XYZPoint != null)
			{
				return result.XYZPoint;
			}
			return null;
		}

		/// <summary>
		/// Same as the curve overload but for a face. Null is returned when Face.Project gives no
		/// result or no point.
		/// </summary>
		public static XYZ GetPointProjected(Face face, XYZ point)
		{
			IntersectionResult result = face.Project(point);
			if (result != null && result.XYZPoint != null)
			{
				return result.XYZPoint;
			}
			return null;
		}

		/// <summary>
		/// Projection of the point to the line
		/// </summary>
		/// <param name="line"></param>
		/// <param name="point"></param>
		/// <returns></returns>
		public static XYZ GetPointProjectedWith90Deg(Line line, XYZ point)
		{
			// The same call as GetPointProjected. For a bound line the result stops at an
			// endpoint, so it is a 90-degree foot only when that foot lies on the segment;
			// GetPointProjectedPerpendicular tests for that.
			IntersectionResult result = line.Project(point);
			if (result != null && result.XYZPoint != null)
			{
				return result.XYZPoint;
			}
			return null;
		}

		/// <summary>
		/// получить все грани object-а
		/// </summary>
		/// <param name="oElement"></param>
		/// <returns></returns>
		public static List<Face> GetFacesAll(Element oElement)
		{
			// Reading geometry with ComputeReferences set gives each returned face a Reference.
			// Faces come from top-level solids and from solids one level inside each
			// GeometryInstance; curves, meshes, deeper nesting and empty solids add nothing.
			List<Face> faces = new List<Face>();
			Options option = oElement.Document.Application.Create.NewGeometryOptions();
			option.ComputeReferences = true;
			option.DetailLevel = ViewDetailLevel.Fine;
			GeometryElement geomElement = oElement.get_Geometry(option);

			if (geomElement != null && geomElement.Objects != null)
			{
				foreach (GeometryObject geomObj in geomElement.Objects)
				{
					if (geomObj is Solid)
					{
						Solid solid = (Solid)geomObj;
						if (solid.Faces != null)
						{
							foreach (Face face in solid.Faces)
							{
								if (face is Face)
								{
									Face oFace = (Face)face;
									faces.Add(oFace);
								}
							}
						}
					}
					if (geomObj is GeometryInstance)
					{
						GeometryInstance gI = (GeometryInstance)geomObj;
						// GetInstanceGeometry returns the instance's geometry already placed in
						// model coordinates, so these faces line up with those of top-level
						// solids.
						GeometryElement geomElement1 = gI.GetInstanceGeometry();
						if (geomElement1 != null)
						{
							GeometryObjectArray objs = geomElement1.Objects;
							foreach (GeometryObject geomObj1 in objs)
							{
								if (geomObj1 is Solid)
								{
									Solid solid = (Solid)geomObj1;
									if (solid.Faces != null)
									{
										foreach (Face face in solid.Faces)
										{
											if (face is Face)
											{
												Face oFace = (Face)face;
												faces.Add(oFace);
											}
										}
									}
								}
							}
						}
					}
				}
			}
			return faces;
		}

		/// <summary>
		/// calculated the global point of the intersection between lines l1 and l2
		/// </summary>
		/// <param name="l1"></param>
		/// <param name="l2"></param>
		/// <returns></returns>
		public static XYZ LineLineIntersection(Line l1, Line l2)
		{
			// Only the endpoints are used, so both lines are treated as infinite and the point may
			// lie beyond either segment.
			return LineLineIntersection(l1.get_EndPoint(0), l1.get_EndPoint(1), l2.get_EndPoint(0), l2.get_EndPoint(1));
		}

		/// <summary>
		/// calculated the global point of the intersection between lines x1x2 and x3x4
		/// </summary>
		/// <param name="x1"></param>
		/// <param name="x2"></param>
		/// <param name="x3"></param>
		/// <param name="x4"></param>
		/// <returns></returns>
		public static XYZ LineLineIntersection(XYZ x1, XYZ x2, XYZ x3, XYZ x4)
		{
			// Solves x1 + s·a = x3 + t·b with cross products: s = ((c×b)·(a×b)) / |a×b|². Example:
			// x1 origin, x2 (2,0,0), x3 (1,-1,0), x4 (1,1,0) give a×b = (0,0,4) and c×b = (0,0,2),
			// so s = 8/16 = 0.5 and the result is (1,0,0).
			XYZ a = x2 - x1;
			XYZ b = x4 - x3;
			XYZ c = x3 - x1;
			//don't remove - lines have to be on one pane 
			double value = c.DotProduct(a.CrossProduct(b));

			// The triple product c·(a×b) is zero for coplanar lines. It is rounded to two decimals
			// and compared with 0.03. It grows with the lengths of a, b and c, so longer lines
			// pass with less skew.
			if (Math.Round(Math.Abs(value), 2) > 0.03)
			{
				return null;
			}

			double value1 = c.CrossProduct(b).DotProduct(a.CrossProduct(b));
			double value2 = Math.Pow(a.CrossProduct(b).GetLength(), 2);
			// |a×b|² near zero means the lines are parallel or one has zero length, so there is no
			// single crossing point.
			if (Math.Abs(value2) < 0.001)
			{
				return null;
			}
			double shortestValue = value1 / value2;
			XYZ res = x1 + shortestValue * a;
			return res;
		}

		/// <summary>
		/// Find intersection point between two lines
		/// </summary>
		/// <param name="oLine1"></param>
		/// <param name="oLine2"></param>
		/// <returns></returns>
		public static XYZ GetLinesIntersectionPoint(Line oLine1, Line oLine2)
		{
			IntersectionResultArray resultArray = null;
			XYZ xyz = null;
			// Curve.Intersect respects both lines' bounds, and the first result that carries a
			// point is returned. Null is returned when no result has a point.
			Autodesk.Revit.DB.SetComparisonResult result = oLine1.Intersect(oLine2, out resultArray);
			if (resultArray != null)
			{
				foreach (IntersectionResult iQ in resultArray)
				{
					if (iQ.XYZPoint != null)
					{
						return iQ.XYZPoint;
					}
				}
			}
			return xyz;
		}

		/// <summary>
		/// Find intersection point between two lines
		/// </summary>
		/// <param name="oLine1"></param>
		/// <param name="oLine2"></param>
		/// <returns></returns>
		public static XYZ GetCurvesIntersectionPoint(Curve oLine1, Curve oLine2)
		{
			IntersectionResultArray resultArray = null;
			XYZ xyz = null;
			// Curves can meet more than once, for example a line crossing an arc twice. Only the
			// first point in Revit's result order is returned here, while GetIntersectPoints
			// returns them all.
			oLine1.Intersect(oLine2, out resultArray);
			if (resultArray != null)
			{
				foreach (IntersectionResult iQ in resultArray)
				{
					if (iQ.XYZPoint != null)
					{
						return iQ.XYZPoint;
					}
				}
			}
			return xyz;
		}

		public static SetComparisonResult GetCurvesIntersectionSetComparisonResult(Curve oLine1, Curve oLine2)
		{
			IntersectionResultArray resultArray = null;
			// Only the relation Intersect reports, such as Overlap or Disjoint, is returned, and
			// the intersection points are discarded.
			var res = oLine1.Intersect(oLine2, out resultArray);
			return res;
		}

		/// <summary>
		/// GetBoundingBoxMidPoint
		/// </summary>
		/// <param name="oBoundingBoxXYZ"></param>
		/// <returns></returns>
		public static XYZ GetBoundingBoxMidPoint(BoundingBoxXYZ oBoundingBoxXYZ)
		{
			try
			{
				if (oBoundingBoxXYZ == null)
				{
					return null;
				}
				// Averages Min and Max, giving the centre in the box's own coordinates; the box's
				// Transform is not applied to it.
				return (oBoundingBoxXYZ.Min + oBoundingBoxXYZ.Max) / 2;
			}
			catch (Exception ex)
			{
				DebugUtilities.WriteLine(" GetBoundingBoxMidPoint(BoundingBoxXYZ oBoundingBoxXYZ)  ", ex);
			}
			return null;
		}

		public static BoundingBoxXYZ GetBoundingBox(Element element)
		{
			try
			{
				// Passing null as the view asks for the element's model bounding box rather than
				// one clipped to a view.
				var boudingBox = element.get_BoundingBox(null);
				return boudingBox;
			}
			catch (Exception ex)
			{
				DebugUtilities.WriteLine(" GetBoundingBox( Element  element)  ", ex);
			}
			return null;
		}

		/// <summary>
		/// Get XYZ middle point of the Curve
		/// </summary>
		/// <param name="curve"></param>
		/// <returns></returns>
		public static XYZ GetMiddlePointOfCurve(Curve curve)
		{
			// With normalized set to true, 0.5 is halfway through the curve's parameter range,
			// which for lines and arcs is also the midpoint by length.
			return curve.Evaluate(0.5, true);
		}

		/// <summary>
		/// Steps half the distance from point1 toward point2 along the unit direction; the result
		/// equals (point1 + point2) / 2.
		/// </summary>
		public static XYZ GetMiddlePoint(XYZ point1, XYZ point2)
		{
			var distance = point1.DistanceTo(point2);
			var vector = (point2 - point1).Normalize();
			var middlePoint = point1 + vector * (distance / 2);
			return middlePoint;
		}

		/// <summary>
		/// GetCurve
		/// </summary>
		/// <param name="element"></param>
		/// <returns></returns>
		public static Curve GetLocationCurveCurve(Element element)
		{
			// Returns null for a null element, an element with no location, a point-located
			// element, or a location curve without a curve.
			if (element != null)
			{
				if (element.Location != null)
				{
					if (element.Location is LocationCurve)
					{
						var curveLocationPoint = element.Location as LocationCurve;
						if (curveLocationPoint.Curve != null)
						{
							return curveLocationPoint.Curve;
						}
					}
				}
			}
			return null;
		}

		public static LocationCurve GetLocationCurve(Element element)
		{
			// Unlike GetLocationCurveCurve, this overload does not check element for null before
			// reading Location.
			if (element.Location != null)
			{
				if (element.Location is LocationCurve)
				{
					return element.Location as LocationCurve;
				}
			}
			return null;
		}

		/// <summary>
		/// Get the point of the 
		/// element with linked doc information
		/// </summary>
		/// <param name="element"></param>
		/// <returns></returns>
		public static XYZ GetLocationPointPoint(Element element, List<LinkedDocumentInformation> linkedDocumentInformation)
		{
			// First reads the point in the element's own document. When GetLinkedDocument finds
			// link information for the element, the point is mapped through that link instance's
			// transform into the host model's coordinates. With a null list the point is returned
			// untransformed.
			var point = GetLocationPointPoint(element);
			try
			{
				if (linkedDocumentInformation != null)
				{
					var linkedElementInfo = DocumentManager.GetLinkedDocument(linkedDocumentInformation, element);
					if (linkedElementInfo != null)
					{
						var transform = linkedElementInfo.instance.GetTransform();
						point = transform.OfPoint(point);
					}
				}
			}
			catch (Exception ex)
			{
				DebugUtilities.WriteLine(" aaaa  ", ex);
			}
			return point;
		}

		/// <summary>
		/// Get the point of the 
		/// </summary>
		/// <param name="element"></param>
		/// <returns></returns>
		public static XYZ GetLocationPointPoint(Element element)
		{
			// Returns null for elements with no location or a curve location, and also when
			// reading the location throws.
			LocationPoint locationPoint;

			try
			{
				if (element.Location == null)
				{
					return null;
				}

				if (element.Location is LocationPoint)
				{
					locationPoint = element.Location as LocationPoint;
					return locationPoint.Point;
				}
			}
			catch (Exception)
			{

			}
			return null;
		}

		/// <summary>
		/// Получить позицию элемента
		/// </summary>
		/// <param name="element"></param>
		/// <returns></returns>
		public static LocationPoint GetLocationPoint(Element element)
		{
			// Returns the LocationPoint object itself, not just its coordinates, so callers can
			// also read or change it through that object.
			LocationPoint locationPoint;

			try
			{
				if (element.Location == null)
				{
					return null;
				}

				if (element.Location is LocationPoint)
				{
					locationPoint = element.Location as LocationPoint;
					return locationPoint;
				}
			}
			catch (Exception)
			{

			}
			return null;
		}

		/// <summary>
		/// Найти грани, которые пересекает указанный кривая для указанного элемета
		/// </summary>
		/// <param name="oCurve"></param>
		/// <param name="oElement"></param>
		/// <param name="commandData"></param>
		/// <returns></returns>
		public static List<XYZ> FindIntersectionsMethod(Curve oCurve, Element oElement, ExternalCommandData _commandData)
		{
			// Callers that don't need the hit faces get a throwaway list, which the core overload
			// replaces anyway.
			List<Face> oFaces = new List<Face>();
			return FindIntersectionsMethod(oCurve, oElement, ref oFaces, _commandData);
		}

		public static List<XYZ> FindIntersectionsMethod(Curve oCurve, Element oElement)
		{
			List<Face> oFaces = new List<Face>();
			// Takes the application from the element's own document instead of from command data.
			return FindIntersectionsMethod(oCurve, oElement, ref oFaces, oElement.Document.Application);
		}

		/// <summary>
		/// Найти грани, которые пересекает указанный кривая для указанного элемета
		/// </summary>
		/// <param name="oCurve"></param>
		/// <param name="oElement"></param>
		/// <param name="oFaces"></param>
		/// <param name="commandData"></param>
		/// <returns></returns>
		public static List<XYZ> FindIntersectionsMethod(Curve oCurve, Element oElement, ref List<Face> oFaces, ExternalCommandData _commandData)
		{
			// Uses only the Application from the command data and passes it to the core overload.
			var oApp = _commandData.Application.Application;
			return FindIntersectionsMethod(oCurve, oElement, ref oFaces, oApp);
		}

		/// <summary>
		/// Найти грани, которые пересекает указанный кривая для указанного элемета
		/// </summary>
		/// <param name="oCurve"></param>
		/// <param name="oElement"></param>
		/// <param name="oFaces"></param>
		/// <returns></returns>
		public static List<XYZ> FindIntersectionsMethod(Curve oCurve, Element oElement, ref List<Face> oFaces)
		{
			var oApp = oElement.Document.Application;
			return FindIntersectionsMethod(oCurve, oElement, ref oFaces, oApp);
		}


		/// <summary>
		/// Найти грани, которые пересекает указанный кривая для указанного элемета
		/// </summary>
		/// <param name="oCurve"></param>
		/// <param name="oElement"></param>
		/// <param name="oFaces"></param>
		/// <param name="application"></param>
		/// <returns></returns>
		public static List<XYZ> FindIntersectionsMethod(Curve oCurve, Element oElement, ref List<Face> oFaces, Autodesk.Revit.ApplicationServices.Application application)
		{
			// Runs Face.Intersect with the curve on every face of the element's solids, including
			// solids inside GeometryInstances in model coordinates. Each hit adds its point to
			// xyzIS and its face to oFaces at the same index, so a face the curve crosses twice
			// appears twice. Points come out in face order, not sorted along the curve.
			List<XYZ> xyzIS = new List<XYZ>();
			// oFaces is always replaced with a new list, so anything the caller put in it is
			// dropped; GetIntersections appends instead.
			oFaces = new List<Face>();
			Options option = application.Create.NewGeometryOptions();
			option.ComputeReferences = true;
			option.DetailLevel = ViewDetailLevel.Fine;
			GeometryElement geomElement = oElement.get_Geometry(option);

			if (geomElement != null && geomElement.Objects != null)
			{
				foreach (GeometryObject geomObj in geomElement.Objects)
				{
					if (geomObj is Solid)
					{
						Solid solid = (Solid)geomObj;
						if (solid.Faces != null)
						{
							foreach (Face face in solid.Faces)
							{
								if (face is Face)
								{
									Face oFace = (Face)face;

									IntersectionResultArray intersecRefArray = null;
									SetComparisonResult setCompResult = oFace.Intersect(oCurve, out intersecRefArray);
									// Only an Overlap result from Intersect adds points; every
									// other result adds nothing for that face.
									if (setCompResult == SetComparisonResult.Overlap)
									{
										if (intersecRefArray != null)
										{
											foreach (object result in intersecRefArray)
											{
												if (result is IntersectionResult)
												{
													IntersectionResult res = (IntersectionResult)result;
													if (res.XYZPoint != null)
													{
														var firstElementPoint = res.XYZPoint;
														xyzIS.Add(firstElementPoint);
														oFaces.Add(oFace);
													}
												}
											}
										}
									}
								}
							}
						}
					}
					if (geomObj is GeometryInstance)
					{
						GeometryInstance gI = (GeometryInstance)geomObj;
						GeometryElement geomElement1 = gI.GetInstanceGeometry();
						if (geomElement1 != null)
						{
							GeometryObjectArray objs = geomElement1.Objects;
							foreach (GeometryObject geomObj1 in objs)
							{
								if (geomObj1 is Solid)
								{
									Solid solid = (Solid)geomObj1;
									if (solid.Faces != null)
									{
										foreach (Face face in solid.Faces)
										{
											if (face is Face)
											{
												Face oFace = (Face)face;

												IntersectionResultArray intersecRefArray = null;
												SetComparisonResult setCompResult = oFace.Intersect(oCurve, out intersecRefArray);
												if (setCompResult == SetComparisonResult.Overlap)
												{
													if (intersecRefArray != null)
													{
														foreach (object result in intersecRefArray)
														{
															if (result is IntersectionResult)
															{
																IntersectionResult res = (IntersectionResult)result;
																if (res.XYZPoint != null)
																{
																	var firstElementPoint = res.XYZPoint;
																	xyzIS.Add(firstElementPoint);
																	oFaces.Add(oFace);
																}
															}
														}
													}
												}
											}
										}
									}
								}
							}
						}
					}
				}
			}
			return xyzIS;
		}

		/// <summary>
		/// Find intersections of the curve with the faces of the solid
		/// </summary>
		/// <param name="oCurve"></param>
		/// <param name="oSolid"></param>
		/// <param name="oFaces"></param>
		/// <param name="application"></param>
		/// <returns></returns>
		public static List<XYZ> FindIntersectionsMethod(Curve oCurve, Solid oSolid, ref List<Face> oFaces, Autodesk.Revit.ApplicationServices.Application application)
		{
			// Runs the same face loop on one given solid, with no element geometry read, so hit
			// points are in whatever coordinates the solid already has.
			List<XYZ> xyzIS = new List<XYZ>();
			oFaces = new List<Face>();
			Options option = application.Create.NewGeometryOptions();
			option.ComputeReferences = true;
			option.DetailLevel = ViewDetailLevel.Fine;

			if (oSolid.Faces != null)
			{
				foreach (Face face in oSolid.Faces)
				{
					if (face is Face)
					{
						Face oFace = (Face)face;

						IntersectionResultArray intersecRefArray = null;
						SetComparisonResult setCompResult = oFace.Intersect(oCurve, out intersecRefArray);
						if (setCompResult == SetComparisonResult.Overlap)
						{
							if (intersecRefArray != null)
							{
								foreach (object result in intersecRefArray)
								{
									if (result is IntersectionResult)
									{
										IntersectionResult res = (IntersectionResult)result;
										if (res.XYZPoint != null)
										{
											var firstElementPoint = res.XYZPoint;
											xyzIS.Add(firstElementPoint);
											oFaces.Add(oFace);
										}
									}
								}
							}
						}
					}
				}
			}
			return xyzIS;
		}

		/// <summary>
		/// Find intersections with the given geometry options
		/// </summary>
		/// <param name="oCurve"></param>
		/// <param name="oElement"></param>
		/// <param name="oFaces"></param>
		/// <param name="_commandData"></param>
		/// <param name="opt"></param>
		/// <returns></returns>
		public static List<XYZ> FindIntersectionsMethod(Curve oCurve, Element oElement, ref List<Face> oFaces, ExternalCommandData _commandData, Options opt)
		{
			// The caller's Options are used as given, so faces carry References only if opt sets
			// ComputeReferences.
			Autodesk.Revit.ApplicationServices.Application application = _commandData.Application.Application;

			List<XYZ> xyzIS = new List<XYZ>();
			oFaces = new List<Face>();
			GeometryElement geomElement = oElement.get_Geometry(opt);

			if (geomElement != null && geomElement.Objects != null)
			{
				foreach (GeometryObject geomObj in geomElement.Objects)
				{
					if (geomObj is Solid)
					{
						Solid solid = (Solid)geomObj;
						if (solid.Faces != null)
						{
							foreach (Face face in solid.Faces)
							{
								if (face is Face)
								{
									Face oFace = (Face)face;

									IntersectionResultArray intersecRefArray = null;
									SetComparisonResult setCompResult = oFace.Intersect(oCurve, out intersecRefArray);
									if (setCompResult == SetComparisonResult.Overlap)
									{
										if (intersecRefArray != null)
										{
											foreach (object result in intersecRefArray)
											{
												if (result is IntersectionResult)
												{
													IntersectionResult res = (IntersectionResult)result;
													if (res.XYZPoint != null)
													{
														var firstElementPoint = res.XYZPoint;
														xyzIS.Add(firstElementPoint);
														oFaces.Add(oFace);
													}
												}
											}
										}
									}
								}
							}
						}
					}
					if (geomObj is GeometryInstance)
					{
						GeometryInstance gI = (GeometryInstance)geomObj;
						GeometryElement geomElement1 = gI.GetInstanceGeometry();
						if (geomElement1 != null)
						{
							GeometryObjectArray objs = geomElement1.Objects;
							foreach (GeometryObject geomObj1 in objs)
							{
								if (geomObj1 is Solid)
								{
									Solid solid = (Solid)geomObj1;
									if (solid.Faces != null)
									{
										foreach (Face face in solid.Faces)
										{
											if (face is Face)
											{
												Face oFace = (Face)face;

												IntersectionResultArray intersecRefArray = null;
												SetComparisonResult setCompResult = oFace.Intersect(oCurve, out intersecRefArray);
												if (setCompResult == SetComparisonResult.Overlap)
												{
													if (intersecRefArray != null)
													{
														foreach (object result in intersecRefArray)
														{
															if (result is IntersectionResult)
															{
																IntersectionResult res = (IntersectionResult)result;
																if (res.XYZPoint != null)
																{
																	var firstElementPoint = res.XYZPoint;
																	xyzIS.Add(firstElementPoint);
																	oFaces.Add(oFace);
																}
															}
														}
													}
												}
											}
										}
									}
								}
							}
						}
					}
				}
			}
			return xyzIS;
		}

		/// <summary>
		/// Get angle with horizontal plain for the location line of the element
		/// </summary>
		/// <param name="element"></param>
		/// <returns></returns>
		public static double GetAngleWithHorizontalPlain(Element element)
		{
			// Only a straight location line is measured. Arcs, point-located elements and elements
			// without a location return 0, the same as a flat line.
			Curve oCurve = MyGeometry.GetLocationCurveCurve(element);
			Line line = oCurve as Line;
			if (line != null)
			{
				return GetAngleWithHorizontalPlain(line);
			}
			return 0;
		}

		/// <summary>
		/// Get AngleWith HorizontalPlain for line
		/// </summary>
		/// <param name="line"></param>
		/// <returns></returns>
		public static double GetAngleWithHorizontalPlain(Line line)
		{
			// Orients the line from its lower to its higher end and returns the angle to its plan
			// projection, between 0 and π/2. Example: (0,0,0)-(3,0,4) gives vector1 (0.6,0,0.8)
			// and vector2 (1,0,0), so the angle is acos(0.6) ≈ 0.927 rad (53.13°).
			XYZ point1, point2;
			try
			{
				if (line != null)
				{
					point1 = line.get_EndPoint(0);
					point2 = line.get_EndPoint(1);
					XYZ vector1;
					XYZ vector2;
					XYZ horizontalLower;
					XYZ horizontalUpper;
					// A height difference under 0.001 counts as horizontal.
					if (Math.Abs(point1.Z - point2.Z) < 0.001)
					{
						//Horisontal plain
						return 0;
					}
					if (point1.Z < point2.Z)
					{
						vector1 = (point2 - point1).Normalize();
						horizontalLower = new XYZ(point1.X, point1.Y, 0);
						horizontalUpper = new XYZ(point2.X, point2.Y, 0);
					}
					else
					{
						vector1 = (point1 - point2).Normalize();
						horizontalLower = new XYZ(point2.X, point2.Y, 0);
						horizontalUpper = new XYZ(point1.X, point1.Y, 0);
					}
					// Plan endpoints within 0.001 of each other mean a vertical line. π/2 is
					// returned here, before the zero-length plan vector would be normalized.
					if (Math.Abs(horizontalUpper.DistanceTo(horizontalLower)) < 0.001)
					{
						//Vertical plain
						return Math.PI * 0.5;
					}
					vector2 = (horizontalUpper - horizontalLower).Normalize();

					double angle = vector1.AngleTo(vector2);
					return angle;
				}
			}
			catch (Exception ex)
			{
				DebugUtilities.WriteLine(" GetAngleWithHorizontalPlain(Autodesk.Revit.DB.Element element) ", ex);
			}
			return 0;
		}

		/// <summary>
		/// Get unique tessellated points of the face edges
		/// </summary>
		/// <param name="face"></param>
		/// <returns></returns>
		public static List<XYZ> GetPointsOfFaceEadges(Face face)
		{
			// Collects the tessellation points of every edge in every loop and skips any point
			// within 0.001 of one already kept, so shared edge ends appear once. Each new point is
			// compared against all kept points, so the work grows with the square of the point
			// count. Points stay in the order first seen.
			List<XYZ> shapeXYZPoints = new List<XYZ>();
			foreach (EdgeArray edgeArray in face.EdgeLoops)
			{
				foreach (Edge edge in edgeArray)
				{
					var xyzList = edge.Tessellate();
					foreach (var t in xyzList)
					{
						var all = shapeXYZPoints
							.Select(item => new { point = item, distace = Math.Abs(t.DistanceTo(item)) })
							.Where(a => a.distace < 0.001)
							.Select(a => new { distace = a.distace, item = a.point });
						if (all.Count() == 0)
						{
							shapeXYZPoints.Add(t);
						}
					}
				}
			}
			return shapeXYZPoints;
		}

		/// <summary>
		/// Draw the face edges as model lines
		/// </summary>
		/// <param name="face"></param>
		/// <returns></returns>
		public static List<ModelLine> DrawFaceEadges(Document oDocument, Face face, bool drawOriginNormal = false, double originNormalDistance = 1)
		{
			// Each edge is tessellated and each pair of neighbouring points becomes a ModelLine,
			// so curved edges come out as polylines. With drawOriginNormal, a planar face also
			// gets a line from its Origin along its Normal of length originNormalDistance;
			// non-planar faces get none.
			List<ModelLine> modelLineList = new List<ModelLine>();
			foreach (EdgeArray edgeArray in face.EdgeLoops)
			{
				foreach (Edge edge in edgeArray)
				{
					var xyzList = edge.Tessellate().ToList();
					for (int i = 0; i < xyzList.Count - 1; i++)
					{
						ModelLine ml = DrawLine(oDocument, xyzList[i], xyzList[i + 1]);
						modelLineList.Add(ml);
					}
				}
			}
			if (drawOriginNormal == true)
			{
				var planarFace = face as PlanarFace;
				if (planarFace != null)
				{
					XYZ origin = planarFace.Origin;
					XYZ end = origin + planarFace.Normal * originNormalDistance;
					ModelLine ml = DrawLine(oDocument, origin, end);
					modelLineList.Add(ml);
				}
			}
			return modelLineList;
		}

		/// <summary>
		/// получить веторное направление 
		/// </summary>
		/// <param name="curve"></param>
		public static XYZ GetVectorOfCurve(Curve curve)
		{
			// For lines and arcs, returns the unit chord from start to end, which for an arc is
			// not its tangent. Other curve types, and curves whose endpoints cannot be read, give
			// null.
			try
			{
				if (curve is Line || curve is Arc)
				{
					XYZ point0 = curve.get_EndPoint(0);
					XYZ point1 = curve.get_EndPoint(1);
					XYZ vector = (point1 - point0).Normalize();
					return vector;
				}
			}
			catch (Exception ex)
			{
				DebugUtilities.WriteLine(" GetVectorOfCurve(Autodesk.Revit.DB.Curve curve)  ", ex);
			}
			return null;
		}

		/// <summary>
		/// получить угол между векторами
		/// </summary>
		/// <param name="vector1"></param>
		/// <param name="vector2"></param>
		public static double? GetAngleNullable(XYZ vector1, XYZ vector2)
		{
			// Returns the AngleTo result, 0 to π, or null with a log entry when AngleTo throws.
			try
			{
				var v = vector1.AngleTo(vector2);
				return v;
			}
			catch (Exception ex)
			{
				DebugUtilities.WriteLine(" GetAngle(XYZ vector1, XYZ vector2)  ", ex);
			}
			return null;
		}

		/// <summary>
		/// Проверить контурные линии и найти начальную линию
		/// </summary>
		/// <param name="app"></param>
		/// <param name="lineList"></param>
		/// <returns></returns>
		public static List<Line> GetContinuosContourLines(Autodesk.Revit.ApplicationServices.Application app, List<Line> lineList)
		{
			// Looks for a line with a free end, meaning an endpoint that no endpoint of any other
			// line touches within 0.001. The first such line is rebuilt so its free end becomes
			// its start, reversed when the free end was its end point, and placed first. The other
			// lines follow in input order. If every end is shared, as in a closed contour, the
			// lines come back in input order. Example: A (0→1) and B (2→1) on one axis: A's start
			// is free, so the result is [A, B].
			try
			{

				Dictionary<int, Line> lines = new Dictionary<int, Line>();

				for (int i = 0; i < lineList.Count; i++)
				{
					// Keys are the input indices, so the chosen line can be left out of the
					// remainder by key.
					lines.Add(i, lineList[i]);
				}
				if (lines == null)
				{
					return null;
				}
				Dictionary<int, Line> newLinesDictionary = new Dictionary<int, Line>();
				int counter = -1;
				foreach (var element in lines)
				{
					bool beginFound = false;
					bool endFound = false;
					Line line = element.Value;
					XYZ beginPoint = line.get_EndPoint(0);
					XYZ endPoint = line.get_EndPoint(1);

					foreach (var element1 in lines)
					{
						if (element.Key != element1.Key)
						{
							Line line1 = element1.Value;
							XYZ beginPoint1 = line1.get_EndPoint(0);
							XYZ endPoint1 = line1.get_EndPoint(1);
							var dist1 = beginPoint1.DistanceTo(beginPoint);
							var dist2 = endPoint1.DistanceTo(beginPoint);
							// A start point counts as touched when either end of another line lies
							// within 0.001 of it; the same test is applied to the end point below.
							if (!(dist1 > 0.001) || !(dist2 > 0.001))
							{
								beginFound = true;
							}
							var dist3 = beginPoint1.DistanceTo(endPoint);
							var dist4 = endPoint1.DistanceTo(endPoint);
							if (!(dist3 > 0.001) || !(dist4 > 0.001))
							{
								endFound = true;
							}
						}
					}

					if (beginFound == false)
					{
						counter = element.Key;
						// A new bound line is built instead of reusing the input, so the caller's
						// lines are not reoriented.
						var newLine = app.Create.NewLine(beginPoint, endPoint, true);
						newLinesDictionary.Add(counter, newLine);
						break;
					}
					if (endFound == false)
					{
						counter = element.Key;
						var newLine = app.Create.NewLine(endPoint, beginPoint, true);
						newLinesDictionary.Add(counter, newLine);
						break;
					}
				}
				if (lineList == null)
				{
					return null;
				}
				if (lines.Count != lineList.Count)
				{
					return null;
				}
				// The oriented start line, if found, comes first, followed by the other lines in
				// their input order.
				var result = new List<Line>(newLinesDictionary.Values);
				result.AddRange(lines.Where(item => !newLinesDictionary.ContainsKey(item.Key)).Select(item => item.Value));
				return result;
			}
			catch (Exception)
			{

			}
			return null;
		}

		/// <summary>
		/// Находится ли точка слева от направления взгляда
		/// </summary>
		/// <param name="app"></param>
		/// <param name="fromPoint"></param>
		/// <param name="lookDirection"></param>
		/// <param name="planeNormal"></param>
		/// <param name="testPoint"></param>
		/// <returns></returns>
		public static TriState isOnTheLeft(Autodesk.Revit.ApplicationServices.Application app, XYZ fromPoint, XYZ lookDirection, XYZ planeNormal, XYZ testPoint)
		{
			// Returns UseDefault when testPoint lies within 0.001 of the infinite line from
			// fromPoint along lookDirection. Otherwise the counterclockwise angle from testVector
			// to planeNormal, seen about the reversed look direction, decides the side: above π is
			// left (True), below is right (False). Example: normal Z, look along X from the
			// origin: (0,1,0) gives 3π/2 → True, and (0,-1,0) gives π/2 → False.
			XYZ normal = planeNormal.Normalize();
			XYZ direction = lookDirection.Normalize();
			XYZ testVector = (testPoint - fromPoint).Normalize();
			Line line = app.Create.NewLineUnbound(fromPoint, direction);
			double distance = line.Distance(testPoint);
			if (distance < 0.001)
			{
				return TriState.UseDefault;
			}
			double angle = testVector.AngleOnPlaneTo(normal, direction * -1);
			if (angle < Math.PI)
			{
				return TriState.False;
			}
			return TriState.True;
		}

		/// <summary>
		/// Горизонтальна ли кривая
		/// </summary>
		/// <param name="curve"></param>
		/// <returns></returns>
		public static bool IsHorizontal(Curve curve)
		{
			// Compares only the endpoint heights within 0.001, so an arc that rises and falls
			// between ends at equal height counts as horizontal.
			XYZ point1 = curve.get_EndPoint(0);
			XYZ point2 = curve.get_EndPoint(1);
			if (Math.Abs(point1.Z - point2.Z) < 0.001)
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// Вертикален ли вектор
		/// </summary>
		/// <param name="vector"></param>
		/// <returns></returns>
		public static bool IsVertical(XYZ vector)
		{
			// An angle to Z within 0.001 rad of 0 or π counts as vertical, so vectors pointing up
			// and down both qualify.
			double angle = XYZ.BasisZ.AngleTo(vector);
			if (Math.Abs(angle) < 0.001 || Math.Abs(Math.PI - angle) < 0.001)
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// Находится ли точка в помещении или пространстве
		/// </summary>
		/// <param name="spatialElement"></param>
		/// <param name="xyz"></param>
		/// <returns></returns>
		public static bool IsPointInSpatialElement(SpatialElement spatialElement, XYZ xyz)
		{
			try
			{
				// Spaces are checked before rooms. Any other SpatialElement type, or an exception,
				// gives false.
				Autodesk.Revit.DB.Mechanical.Space space = spatialElement as Autodesk.Revit.DB.Mechanical.Space;
				if (space != null)
				{
					return space.IsPointInSpace(xyz);
				}
				Autodesk.Revit.DB.Architecture.Room room = spatialElement as Autodesk.Revit.DB.Architecture.Room;
				if (room != null)
				{
					return room.IsPointInRoom(xyz);
				}
			}
			catch (Exception ex)
			{
				DebugUtilities.WriteLine(" aaaa  ", ex);
			}
			return false;
		}

		/// <summary>
		/// MoveCurvesTessellated
		/// </summary>
		/// <param name="curveList"></param>
		/// <param name="vector"></param>
		/// <param name="distance"></param>
		/// <returns></returns>
		public static List<Curve> MoveCurvesTessellated(
			Autodesk.Revit.ApplicationServices.Application app,
			List<Curve> curveList, XYZ vector, double distance)
		{
			// Wraps the list so the nested overload does the work, then unwraps its single result.
			List<List<Curve>> listOfLists = new List<List<Curve>>();

			listOfLists.Add(curveList);

			var returnedList = MoveCurvesTessellated(app, listOfLists, vector, distance);
			return returnedList[0];
		}

		/// <summary>
		/// MoveCurvesTessellated
		/// </summary>
		/// <param name="curveList"></param>
		/// <param name="vector"></param>
		/// <param name="distance"></param>
		/// <returns></returns>
		public static List<List<Curve>> MoveCurvesTessellated(
			Autodesk.Revit.ApplicationServices.Application app,
			List<List<Curve>> curveList, XYZ vector, double distance)
		{
			// Each curve is tessellated, and each pair of neighbouring points, shifted by vector ×
			// distance, becomes a bound line. The vector is not normalized, so the shift length is
			// |vector| × distance. Grouping by inner list is kept, but arcs come back as chains of
			// lines. Example: vector (0,0,1) with distance 3 raises every point by 3.
			List<List<Curve>> TessellatedPoints = new List<List<Curve>>();

			foreach (var list in curveList)
			{
				List<Curve> curveLists = new List<Curve>();

				foreach (var curve in list)
				{
					// Tessellate includes both ends of the curve, so a line yields exactly one
					// segment.
					var pointList = curve.Tessellate();
					for (int i = 0; i < pointList.Count - 1; i++)
					{
						XYZ xyz1 = pointList[i];
						xyz1 = xyz1 + vector * distance;
						XYZ xyz2 = pointList[i + 1];
						xyz2 = xyz2 + vector * distance;

						var curve1 = app.Create.NewLineBound(xyz1, xyz2);
						curveLists.Add(curve1 as Curve);
					}
				}
				TessellatedPoints.Add(curveLists);
			}
			return TessellatedPoints;
		}

		/// <summary>
		/// Return max as area CurveLoop list
		/// </summary>
		/// <param name="curveList"></param>
		/// <returns></returns>
		public static List<CurveLoop> GetCurveLoopListMax(List<List<Curve>> curveList)
		{
			// Builds one CurveLoop per inner list by appending its curves in order, so each list
			// must already form a contiguous chain. ComputeAreaOfCurveLoops measures each loop,
			// and the largest one wins and is returned inside a one-item list. An empty input
			// returns null.
			double maxAreaAll = double.MinValue;
			List<CurveLoop> maxArea = null;
			foreach (List<Curve> curveListItem in curveList)
			{
				CurveLoop curveLoop = new CurveLoop();
				foreach (Curve curve in curveListItem)
				{
					curveLoop.Append(curve);
				}
				List<CurveLoop> curveLoopList = new List<CurveLoop>();
				curveLoopList.Add(curveLoop);
				var area = ExporterIFCUtils.ComputeAreaOfCurveLoops(curveLoopList);
				if (area > maxAreaAll)
				{
					maxArea = curveLoopList;
					maxAreaAll = area;
				}
			}
			return maxArea;
		}

		/// <summary>
		/// GetFaces
		/// </summary>
		/// <param name="solid"></param>
		public static List<Face> GetFacesAll(Solid solid)
		{
			// Same face collection as the element overload, for a single solid, using the solid's
			// forward iterator.
			List<Face> faces = new List<Face>();
			if (solid.Faces != null)
			{
				//записали все лица
				FaceArrayIterator oFaceArrayIterator = solid.Faces.ForwardIterator();
				while (oFaceArrayIterator.MoveNext())
				{
					if (oFaceArrayIterator.Current is Face)
					{
						Face oFace = (Face)oFaceArrayIterator.Current;
						faces.Add(oFace);
					}
				}
			}
			return faces;
		}

		/// <summary>
		/// GetCurveLoopList
		/// </summary>
		/// <param name="face"></param>
		/// <returns></returns>
		public static List<CurveLoop> GetCurveLoopList(Document doc, Face face)
		{
			//внешняя линия начинается всегда против часововй стрелки, а вложенные линии начинаюся по часовой стрелки
			//как-бы они занимают тоже самое место - но эта линии вычета
			List<CurveLoop> curveLoopList = new List<CurveLoop>();
			// Tessellates every edge and chains the segments. A segment that starts where the
			// previous one ended is kept, one that ends there is flipped, and any other closes the
			// chain so far with CurveLoop.Create and starts a new loop. Loops therefore split
			// wherever the chain breaks, not by EdgeLoop. Example: after a segment ending at
			// (1,0,0), a segment (2,0,0)→(1,0,0) is added as (1,0,0)→(2,0,0).
			List<Curve> curvesList = new List<Curve>();
			Autodesk.Revit.Creation.Application appCreation = doc.Application.Create;
			XYZ lastPoint = null;
			foreach (EdgeArray edgeArray in face.EdgeLoops)
			{
				foreach (Edge edge in edgeArray)
				{
					var xyzList = edge.Tessellate().ToList();
					for (int i = 0; i < xyzList.Count - 1; i++)
					{
						XYZ beginPoint = null;
						XYZ endPoint = null;
						if (lastPoint == null)
						{
							// GetXyzClone gives each new line its own XYZ objects rather than the
							// tessellation's.
							beginPoint = GetXyzClone(xyzList[i]);
							endPoint = GetXyzClone(xyzList[i + 1]);
							lastPoint = GetXyzClone(xyzList[i + 1]);
						}
						else
						{
							if (lastPoint.DistanceTo(xyzList[i]) < 0.001)
							{
								beginPoint = GetXyzClone(xyzList[i]);
								endPoint = GetXyzClone(xyzList[i + 1]);
								lastPoint = GetXyzClone(xyzList[i + 1]);
							}
							else
							{
								if (lastPoint.DistanceTo(xyzList[i + 1]) < 0.001)
								{
									beginPoint = GetXyzClone(xyzList[i + 1]);
									endPoint = GetXyzClone(xyzList[i]);
									lastPoint = GetXyzClone(xyzList[i]);
								}
								else
								{
									CurveLoop curveLoop = CurveLoop.Create(curvesList);
									curveLoopList.Add(curveLoop);
									curvesList = new List<Curve>();
									//новый контур начинается с текущего отрезка
									beginPoint = GetXyzClone(xyzList[i]);
									endPoint = GetXyzClone(xyzList[i + 1]);
									lastPoint = GetXyzClone(xyzList[i + 1]);
								}
							}
						}
						var line = appCreation.NewLineBound(beginPoint, endPoint);
						curvesList.Add(line as Curve);
					}
				}
			}
			// The chain still open at the end becomes the last loop.
			CurveLoop curveLoopEnd = CurveLoop.Create(curvesList);
			curveLoopList.Add(curveLoopEnd);
			return curveLoopList;
		}

		/// <summary>
		/// 2. Находим наиболее адекватный обратный путь
		/// GetCurveLoopListWithReverse
		/// </summary>
		/// <param name="face"></param>
		/// <returns></returns>
		public static List<CurveLoop> GetCurveLoopListWithReverse(Document doc, Face face)
		{
			List<Line> lines = new List<Line>();
			// Callers that don't need the tessellated segments get a throwaway list.
			return GetCurveLoopListWithReverse(doc, face, ref lines);
		}

		/// <summary>
		/// 2. Находим наиболее адекватный обратный путь
		/// GetCurveLoopListWithReverse
		/// </summary>
		/// <param name="face"></param>
		/// <returns></returns>
		public static List<CurveLoop> GetCurveLoopListWithReverse(Document doc, Face face, ref List<Line> lines)
		{
			// The face's tessellated segments are handed back through lines as well as chained
			// into loops.
			List<Line> linesTesselated = GetLinesTessellated(doc.Application, face);

			lines = linesTesselated;
			return GetCurveLoopListWithReverse(doc, linesTesselated, ref lines);
		}

		/// <summary>
		/// Chains pre-tessellated segments into CurveLoops like GetCurveLoopList, with one
		/// addition. When the second segment of a chain, walked forward, does not touch the first,
		/// the walk jumps to the last segment and steps backward, so a neighbour of the first
		/// segment stored at the list's end can still join it. The backward walk stops on returning
		/// to index 0. Any other break closes the current loop and restarts forward stepping with
		/// the segment at hand.
		/// </summary>
		public static List<CurveLoop> GetCurveLoopListWithReverse(Document doc, List<Line> linesTesselated, ref List<Line> lines)
		{
			List<CurveLoop> curveLoopList = new List<CurveLoop>();
			List<Curve> curvesList = new List<Curve>();

			//внешняя линия начинается всегда против часововй стрелки, а вложенные линии начинаюся по часовой стрелки
			//как-бы они занимают тоже самое место - но эта линии вычета
			Autodesk.Revit.Creation.Application appCreation = doc.Application.Create;
			XYZ lastPoint = null;

			// i is the segment index, step is +1 or -1, secondStep marks the backward walk, and j
			// counts segments taken since the current chain began (0 for its first).
			int i0 = 0;
			int step = 1;
			int count = linesTesselated.Count;
			bool secondStep = false;
			int j = -1;

			for (int i = i0; i < count;)
			{
				// Index 0 is where the forward walk began, so reaching it again while walking
				// backward means the chain has wrapped around.
				if (secondStep == true && i == 0)
				{
					break;
				}

				j = j + 1;
				var line = linesTesselated[i];
				var xyzList = line.Tessellate().ToList();
				bool reversed = false;
				for (int j1 = 0; j1 < xyzList.Count - 1; j1++)
				{
					XYZ beginPoint = null;
					XYZ endPoint = null;
					if (lastPoint == null)
					{
						beginPoint = GetXyzClone(xyzList[j1]);
						endPoint = GetXyzClone(xyzList[j1 + 1]);
						lastPoint = GetXyzClone(xyzList[j1 + 1]);
					}
					else
					{
						if (lastPoint.DistanceTo(xyzList[j1]) < 0.001)
						{
							beginPoint = GetXyzClone(xyzList[j1]);
							endPoint = GetXyzClone(xyzList[j1 + 1]);
							lastPoint = GetXyzClone(xyzList[j1 + 1]);
						}
						else
						{
							if (lastPoint.DistanceTo(xyzList[j1 + 1]) < 0.001)
							{
								beginPoint = GetXyzClone(xyzList[j1 + 1]);
								endPoint = GetXyzClone(xyzList[j1]);
								lastPoint = GetXyzClone(xyzList[j1]);
							}
							else
							{
								// For the reversal, j is stepped back so the jumped-to segment
								// counts as the chain's second, and reversed skips the i += step
								// below so the walk resumes at count - 1. The unmatched segment at
								// index 1 is not added now; the backward walk reaches it again
								// before index 0.
								if (secondStep == false && j == 1)
								{
									secondStep = true;
									j = j - 1;
									step = -1;
									i = count - 1;
									reversed = true;
									break;
								}
								// Any other break closes the chain as a loop, clears the backward
								// state, and starts the next loop with the current segment.
								CurveLoop curveLoop = CurveLoop.Create(curvesList);
								curveLoopList.Add(curveLoop);
								secondStep = false;
								j = 0;
								step = 1;
								curvesList = new List<Curve>();
								//новый контур начинается с текущего отрезка
								beginPoint = GetXyzClone(xyzList[j1]);
								endPoint = GetXyzClone(xyzList[j1 + 1]);
								lastPoint = GetXyzClone(xyzList[j1 + 1]);
							}
						}
					}
					var lineRet = appCreation.NewLineBound(beginPoint, endPoint);
					curvesList.Add(lineRet as Curve);
				}
				if (reversed)
				{
					continue;
				}
				i = i + step;
			}
			CurveLoop curveLoopEnd = CurveLoop.Create(curvesList);
			curveLoopList.Add(curveLoopEnd);
			return curveLoopList;
		}

		/// <summary>
		/// Returns a new XYZ with the same coordinates, so callers never share the source instance.
		/// </summary>
		private static XYZ GetXyzClone(XYZ xYZ)
		{
			return new XYZ(xYZ.X, xYZ.Y, xYZ.Z);
		}

		/// <summary>
		/// DrawPlane
		/// </summary>
		/// <param name="oDocument"></param>
		/// <param name="plane"></param>
		/// <param name="normal"></param>
		/// <returns></returns>
		public static List<ModelLine> DrawPlane(Document oDocument, Plane plane, XYZ origin = null, XYZ normal = null)
		{
			// Draws only the plane's normal, as a line from the origin along the normal. origin
			// and normal override the plane's own values when given. The normal is not normalized,
			// so its length sets the line length.
			List<ModelLine> modelLineList = new List<ModelLine>();
			XYZ origin1 = plane.Origin;
			XYZ normal1 = plane.Normal;
			if (origin != null)
			{
				origin1 = origin;
			}
			if (normal != null)
			{
				normal1 = normal;
			}
			XYZ destination = origin1 + normal1 * 1;
			ModelLine ml = DrawLine(oDocument, origin1, destination);
			modelLineList.Add(ml);
			return modelLineList;
		}

		/// <summary>
		/// GetCurveArray
		/// </summary>
		/// <param name="face"></param>
		/// <returns></returns>
		public static CurveArray GetCurveArray(Document doc, Face face)
		{
			// Flattens all edge loops of the face into one CurveArray of tessellated bound
			// segments in edge order. Loops are neither reordered nor separated, and curved edges
			// become polylines.
			Autodesk.Revit.Creation.Application appCreation = doc.Application.Create;
			CurveArray curveArray = appCreation.NewCurveArray();
			foreach (EdgeArray edgeArray in face.EdgeLoops)
			{
				foreach (Edge edge in edgeArray)
				{
					var xyzList = edge.Tessellate().ToList();
					for (int i = 0; i < xyzList.Count - 1; i++)
					{
						XYZ beginPoint = null;
						XYZ endPoint = null;
						beginPoint = GetXyzClone(xyzList[i]);
						endPoint = GetXyzClone(xyzList[i + 1]);
						var line = appCreation.NewLineBound(beginPoint, endPoint);
						curveArray.Append(line as Curve);
					}
				}
			}
			return curveArray;
		}

		/// <summary>
		/// GetPoints
		/// </summary>
		/// <param name="curveArray"></param>
		/// <returns></returns>
		public static List<XYZ> GetPointsAll(CurveArray curveArray)
		{
			// Adds two points per curve, start then end, so corners shared by neighbouring curves
			// appear twice.
			List<XYZ> xyzPointList = new List<XYZ>();
			foreach (Curve curve in curveArray)
			{
				xyzPointList.Add(curve.get_EndPoint(0));
				xyzPointList.Add(curve.get_EndPoint(1));
			}
			return xyzPointList;
		}

		/// <summary>
		/// GetPlane
		/// </summary>
		/// <param name="curveLoop"></param>
		/// <returns></returns>
		public static Plane GetPlane(CurveLoop curveLoop)
		{
			try
			{
				// CurveLoop.GetPlane throws when it can find no plane for the loop. That case is
				// logged and returns null.
				Plane plane = curveLoop.GetPlane();
				return plane;
			}
			catch (Exception ex)
			{
				DebugUtilities.WriteLine(" GetPlane(CurveLoop curveLoop)  ", ex);
			}
			return null;
		}

		/// <summary>
		/// Без проверки на замкнутость
		/// Плохо для разошедшихся точек
		/// </summary>
		/// <param name="application"></param>
		/// <param name="face"></param>
		/// <returns></returns>
		public static List<Line> GetLinesTessellated(Autodesk.Revit.ApplicationServices.Application application, Face face)
		{
			// Makes one bound line per pair of neighbouring tessellation points and concatenates
			// all loops; which loop a line came from is not recorded.
			List<Line> linesTesselated = new List<Line>();
			Autodesk.Revit.Creation.Application appCreation = application.Create;
			foreach (EdgeArray edgeArray in face.EdgeLoops)
			{
				foreach (Edge edge in edgeArray)
				{
					var xyzList = edge.Tessellate().ToList();
					for (int i = 0; i < xyzList.Count - 1; i++)
					{
						Autodesk.Revit.DB.Line line = appCreation.NewLineBound(xyzList[i], xyzList[i + 1]);
						linesTesselated.Add(line);
					}
				}
			}
			return linesTesselated;
		}

		/// <summary>
		/// GetLineArrayFromFace
		/// </summary>
		/// <param name="face"></param>
		/// <returns></returns>
		public static List<Curve> GetLinesCurvesFromFace(Autodesk.Revit.ApplicationServices.Application application, Face face)
		{
			// Unlike the tessellating helpers, keeps each edge's own curve through AsCurve, so
			// arcs stay arcs.
			List<Curve> curveArray = new List<Curve>();
			Autodesk.Revit.Creation.Application appCreation = application.Create;
			foreach (EdgeArray edgeArray in face.EdgeLoops)
			{
				foreach (Edge edge in edgeArray)
				{
					Curve curve = edge.AsCurve();
					curveArray.Add(curve);
				}
			}
			return curveArray;
		}

		/// <summary>
		/// GetFacesArea
		/// </summary>
		/// <param name="faces"></param>
		/// <returns></returns>
		public static double GetFacesArea(List<Face> faces)
		{
			// Sums Face.Area; a face whose Area throws is skipped and adds nothing.
			double totalArea = 0;
			foreach (Face face in faces)
			{
				try
				{
					totalArea = totalArea + face.Area;
				}
				catch
				{
				}
			}
			return totalArea;
		}

		/// <summary>
		/// GetCurveLoopList2
		/// </summary>
		/// <param name="curveList"></param>
		/// <returns></returns>
		public static List<CurveLoop> GetCurveLoopList(Autodesk.Revit.ApplicationServices.Application application, List<Curve> curveList)
		{
			// Tessellates the curves, chains them with ProceedLinesData.GetLinesContinuos, and
			// makes one CurveLoop from each chain. CurveLoop.Create needs each chain to be
			// contiguous.
			var lines2 = GetContinuosLines(application, curveList);
			List<CurveLoop> curveLoopList = new List<CurveLoop>();
			foreach (var item in lines2)
			{
				CurveLoop contourLine = CurveLoop.Create(item);
				curveLoopList.Add(contourLine);
			}
			return curveLoopList;
		}

		/// <summary>
		/// Собрать кривые в последовательные цепочки
		/// </summary>
		/// <param name="application"></param>
		/// <param name="curveList"></param>
		/// <returns></returns>
		private static List<List<Curve>> GetContinuosLines(Autodesk.Revit.ApplicationServices.Application application, List<Curve> curveList)
		{
			// Only straight segments reach the chaining step, so its endpoint matching works on
			// the tessellated pieces.
			List<Line> linesTesselated = GetLinesTessellated(application, curveList);
			ProceedLinesData proceedLinesData = new ProceedLinesData(application, linesTesselated);
			List<List<Curve>> continuosLines = proceedLinesData.GetLinesContinuos();
			return continuosLines;
		}

		/// <summary>
		/// Разбить кривые на отрезки
		/// </summary>
		/// <param name="application"></param>
		/// <param name="curveList"></param>
		/// <returns></returns>
		public static List<Line> GetLinesTessellated(Autodesk.Revit.ApplicationServices.Application application, List<Curve> curveList)
		{
			// Makes one bound line per pair of neighbouring tessellation points of each curve, in
			// input order.
			List<Line> linesTesselated = new List<Line>();
			Autodesk.Revit.Creation.Application appCreation = application.Create;
			foreach (Curve curve in curveList)
			{
				var xyzList = curve.Tessellate().ToList();
				for (int i = 0; i < xyzList.Count - 1; i++)
				{
					Line line = appCreation.NewLineBound(xyzList[i], xyzList[i + 1]);
					linesTesselated.Add(line);
				}
			}
			return linesTesselated;
		}

		/// <summary>
		/// Повернуть экземпляр семейства так, чтобы HandOrientation составлял заданный угол с линией
		/// </summary>
		/// <param name="commandData"></param>
		/// <param name="curve"></param>
		/// <param name="familyInstance"></param>
		/// <param name="angle"></param>
		public static void RotateFamilyInstanceAlongLocationLineAndHandOrientation(ExternalCommandData commandData, Curve curve, FamilyInstance familyInstance, double angle)
		{
			try
			{
				// Works on the chord of the curve as a bound line. It is flattened to the start
				// point's height to get the host's plan direction.
				Line hostLine = commandData.Application.Application.Create.NewLineBound(curve.get_EndPoint(0), curve.get_EndPoint(1));
				if (hostLine != null)
				{
					var rotateElementPoint = MyGeometry.GetLocationPointPoint(familyInstance);
					var appHostLocate = MyGeometry.GetHorizontalLineFromStartPoint(commandData, hostLine);
					var hostLocationCurveVector = MyGeometry.GetVectorOfCurve(appHostLocate);
					var fiCrossProquct = MyGeometry.GetFamilyInstanceCrossProduct(familyInstance);
					// AngleOnPlaneTo measures 0 to 2π counterclockwise about Facing×Hand, from the
					// host direction to HandOrientation. The rotation is the target angle minus
					// this one; for example a target of π/2 with a current π/6 rotates by π/3.
					double currentAngle = hostLocationCurveVector.AngleOnPlaneTo(familyInstance.HandOrientation, fiCrossProquct);
					double rotationAngle = angle - currentAngle;
					try
					{
						if (Math.Abs(rotationAngle) > 0.001)
						{
							// The axis passes through the instance's location point and points
							// along the reversed cross product. Rotations under 0.001 rad are
							// skipped, and a failure in the rotation itself is swallowed.
							Line line = commandData.Application.Application.Create.NewLineUnbound(rotateElementPoint, fiCrossProquct * -1);
							ElementTransformUtilities.RotateElement(commandData.Application.ActiveUIDocument.Document, familyInstance.Id, line, rotationAngle, true);
						}
					}
					catch
					{

					}
				}
			}
			catch (Exception ex)
			{
				DebugUtilities.WriteLine(" RotateFamilyInstanceAlongLocationLineAndHandOrientation  ", ex);
			}
		}

		/// <summary>
		/// Первая точка пересечения двух кривых
		/// </summary>
		/// <param name="curve"></param>
		/// <param name="curve1"></param>
		/// <returns></returns>
		public static XYZ GetIntersectPointFirst(Curve curve, Curve curve1)
		{
			try
			{
				// Takes the first point from GetIntersectPoints, so curves that don't meet give
				// null.
				var points = GetIntersectPoints(curve, curve1);
				if (points != null)
				{
					return points.FirstOrDefault();
				}
			}
			catch (Exception ex)
			{
				DebugUtilities.WriteLine(" GetIntersectPointFirst(Curve curve, Curve curve1)  ", ex);
			}
			return null;
		}

		/// <summary>
		/// Все точки пересечения двух кривых
		/// </summary>
		/// <param name="curve"></param>
		/// <param name="curve1"></param>
		/// <returns></returns>
		public static List<XYZ> GetIntersectPoints(Curve curve, Curve curve1)
		{
			try
			{
				List<XYZ> points = new List<XYZ>();
				IntersectionResultArray resultArray;
				// Collects every point result of Curve.Intersect in Revit's order. The list is
				// empty when the curves don't meet, and null only when an exception is caught.
				curve.Intersect(curve1, out resultArray);
				if (resultArray != null)
				{
					foreach (IntersectionResult result in resultArray)
					{
						if (result.XYZPoint != null)
						{
							points.Add(result.XYZPoint);
						}
					}
				}
				return points;
			}
			catch (Exception ex)
			{
				DebugUtilities.WriteLine(" GetIntersectPoints(Curve curve, Curve curve1)  ", ex);
			}
			return null;
		}

		/// <summary>
		/// Единичный вектор от точки p0 к точке p1
		/// </summary>
		/// <param name="p0"></param>
		/// <param name="p1"></param>
		/// <returns></returns>
		public static XYZ GetVector(XYZ p0, XYZ p1)
		{
			try
			{
				// Returns the unit direction from p0 to p1, or null with a log entry if the
				// computation throws.
				return (p1 - p0).Normalize();
			}
			catch (Exception ex)
			{
				DebugUtilities.WriteLine(" aaaa  ", ex);
			}
			return null;
		}

		/// <summary>
		/// Получить новый список кривых, которые собраны в последовательную цепочку
		/// </summary>
		/// <param name="application"></param>
		/// <param name="lines"></param>
		/// <returns></returns>
		public static List<Line> ConsolidateLines(Autodesk.Revit.ApplicationServices.Application application, List<Line> lines)
		{
			// Merges collinear lines. Each pass takes the first unprocessed line, makes an unbound
			// copy, gathers every unprocessed line with both ends on it within 0.001, and marks
			// them proceeded. The merged line joins the two mutually farthest points, so gaps
			// between pieces are bridged. Example: (0,0,0)-(2,0,0) and (3,0,0)-(5,0,0) become one
			// line from (5,0,0) to (0,0,0).
			try
			{
				var returnLines = new List<Line>();
				ProceedLinesData ProceedLinesData = new ProceedLinesData(application, lines);
				while (true)
				{
					List<ProceedLinesDataItem> source = ProceedLinesData.Data;
					List<ProceedLinesDataItem> notProceededItemList = source.Where(item => item.Proceeded == false).ToList();
					if (notProceededItemList.Count == 0)
					{
						return returnLines;
					}
					// The first unprocessed line lies on its own unbound copy, so listAll always
					// holds at least that line and First finds an item.
					Line valueLine = notProceededItemList[0].Line.Clone() as Line;
					valueLine.MakeUnbound();

					var listAll = notProceededItemList
						.Select(item => new { item = item, point0 = item.Line.get_EndPoint(0), point1 = item.Line.get_EndPoint(1) })
						.Where(a => IsPointOnCurve(valueLine, a.point0) && IsPointOnCurve(valueLine, a.point1));

					List<XYZ> pointsList = new List<XYZ>();
					XYZ firstPointAll = listAll.First().point0;
					foreach (var item in listAll)
					{
						pointsList.Add(item.point0);
						pointsList.Add(item.point1);
						item.item.Proceeded = true;
					}
					// point1 is the point farthest from the first line's start, and point2 the
					// point farthest from point1; together they are the outer ends of the
					// collinear set.
					XYZ point1 = GetMostDistantPoint(pointsList, firstPointAll);
					XYZ point2 = GetMostDistantPoint(pointsList, point1);
					var line = application.Create.NewLineBound(point1, point2);
					returnLines.Add(line);
				}
			}
			catch (Exception ex)
			{
				DebugUtilities.WriteLine(" aaaa  ", ex);
			}
			return null;
		}

		/// <summary>
		/// Перемещение линии
		/// </summary>
		/// <param name="document"></param>
		/// <param name="transform"></param>
		/// <param name="line"></param>
		/// <returns></returns>
		public static Line GetLineTransformed(Document document, Transform transform, Line line)
		{
			// Maps only the two endpoints through the transform and builds a new bound line, so
			// the result is always a straight segment. Failures are logged and give null.
			try
			{
				XYZ point1 = line.get_EndPoint(0);
				XYZ point2 = line.get_EndPoint(1);
				point1 = transform.OfPoint(point1);
				point2 = transform.OfPoint(point2);
				var line1 = document.Application.Create.NewLineBound(point1, point2);
				return line1;
			}
			catch (Exception ex)
			{
				DebugUtilities.WriteLine(" GetLineTransformed(Document document, Transform transform, Line line)  ", ex);
			}
			return null;
		}

		public static XYZ GetPointTransformed(Transform transform, XYZ point)
		{
			try
			{
				// Returns the transformed point, or null when OfPoint throws.
				XYZ point1 = transform.OfPoint(point);
				return point1;
			}
			catch (Exception ex)
			{
				DebugUtilities.WriteLine(" GetLineTransformed(Document document, Transform transform, Line line)  ", ex);
			}
			return null;
		}

		/// <summary>
		/// Get nearest line
		/// </summary>
		/// <param name="curves"></param>
		/// <param name="point"></param>
		/// <param name="foundPoint"></param>
		/// <returns></returns>
		public static Curve GetNearestCurve(List<Curve> curves, XYZ point, ref XYZ foundPoint)
		{
			// Projects the point onto each curve and keeps the curve with the smallest distance,
			// writing its projection to foundPoint; ties keep the earlier curve. foundPoint is
			// reset to null only for a non-empty list, so a null or empty list leaves it as the
			// caller set it.
			try
			{
				if (curves == null)
				{
					return null;
				}
				if (curves.Count == 0)
				{
					return null;
				}
				double distanceMin = double.MaxValue;
				Curve curveNearest = null;
				foundPoint = null;
				foreach (Curve curve in curves)
				{
					XYZ xyz = MyGeometry.GetPointProjected(curve, point);
					var dist = point.DistanceTo(xyz);
					if (dist < distanceMin)
					{
						curveNearest = curve;
						foundPoint = xyz;
						distanceMin = dist;
					}
				}
				return curveNearest;
			}
			catch (Exception ex)
			{
				DebugUtilities.WriteLine(" aaaa  ", ex);
			}
			return null;
		}

		/// <summary>
		/// GetVector2SpaceElement
		/// </summary>
		/// <param name="fi"></param>
		/// <param name="roomFirst"></param>
		/// <returns></returns>
		public static XYZ GetVector2SpaceElement(Autodesk.Revit.DB.FamilyInstance fi, bool roomFirst)
		{
			// Finds which side of the instance faces the spatial element that
			// MyElement.GetSpatialElement returns for it. It probes a point 2 units along
			// FacingOrientation, then 2 units the opposite way, and returns the first direction
			// whose probe lands in that element, matched by UniqueId. It returns null when neither
			// probe matches or the instance has no location point.
			try
			{
				XYZ locationOfMullion = GetLocationPointPoint(fi);
				if (locationOfMullion != null)
				{
					ElementInfoCS eInfCS = new ElementInfoCS(fi, true);
					SpatialElement spatialElement = MyElement.GetSpatialElement(eInfCS, roomFirst);
					var v1 = fi.FacingOrientation;
					XYZ point = locationOfMullion + v1 * 2;
					var spatialElements1 = MyElement.GetSpatialElementsAtPoint(fi.Document, point, 2);
					foreach (var spatialElement1 in spatialElements1)
					{
						if (spatialElement1.UniqueId == spatialElement.UniqueId)
						{
							return v1;
						}
					}
					v1 = fi.FacingOrientation * -1;
					point = locationOfMullion + v1 * 2;
					var spatialElements2 = MyElement.GetSpatialElementsAtPoint(fi.Document, point, 2);
					foreach (var spatialElement1 in spatialElements2)
					{
						if (spatialElement1.UniqueId == spatialElement.UniqueId)
						{
							return v1;
						}
					}
				}
			}
			catch (Exception ex)
			{
				DebugUtilities.WriteLine(" aaaa  ", ex);
			}
			return null;
		}

		/// <summary>
		/// Получить координаты крайней левой крйней точки по ориентации стены в случае фасадной стены
		/// </summary>
		/// <param name="wall"></param>
		/// <param name="leftPoint"></param>
		/// <returns></returns>
		public static int GetLeftPointOfLocationLineOfCurtainWallByItsOrientation(Wall wall, ref XYZ leftPoint)
		{
			// Chooses the endpoint of the wall's location curve that lies left relative to its
			// Orientation, writes it to leftPoint and returns its index. Z×Orientation is a
			// horizontal vector; if the start-to-middle direction equals its negation the start is
			// chosen, otherwise the end, and Flipped swaps the choice. Example: Orientation
			// (0,1,0) gives (-1,0,0), so an unflipped wall from the origin to (10,0,0) returns 0.
			// On failure it returns 0 and leaves leftPoint unchanged.
			try
			{
				Curve oCurve = null;
				if (wall.Location is LocationCurve)
				{
					oCurve = (wall.Location as LocationCurve).Curve;
				}
				var middlePoint = (oCurve.get_EndPoint(0) + oCurve.get_EndPoint(1)) / 2;
				var horizontalPlain = XYZ.BasisZ.CrossProduct(wall.Orientation);
				var orientationList = (middlePoint - oCurve.get_EndPoint(0)).Normalize();

				if (wall.Flipped == false)
				{
					if (orientationList.IsAlmostEqualTo(-horizontalPlain))
					{
						leftPoint = oCurve.get_EndPoint(0);
						return 0;
					}
					else
					{
						leftPoint = oCurve.get_EndPoint(1);
						return 1;
					}
				}
				else
				{
					if (orientationList.IsAlmostEqualTo(-horizontalPlain))
					{
						leftPoint = oCurve.get_EndPoint(1);
						return 1;
					}
					else
					{
						leftPoint = oCurve.get_EndPoint(0);
						return 0;
					}
				}
			}
			catch
			{
			}
			return 0;
		}

		/// <summary>
		/// Нарисовать кривую (ModelCurve) в контексте указанной плоскости
		/// </summary>
		/// <param name="doc"></param>
		/// <param name="oCurve"></param>
		/// <param name="oAreaView"></param>
		/// <returns></returns>
		public static ModelCurve DrawAreaBoundaryCurve(Document doc, Curve oCurve, ViewPlan oAreaView)
		{
			try
			{
				// Create a sketch plane on floor level
				Autodesk.Revit.Creation.Document docCreation = doc.Create;
				Autodesk.Revit.Creation.Application appCreation = doc.Application.Create;
				// The plane spans X and Y through the curve's start, a horizontal plane at that
				// height, so the curve must lie flat at that elevation to be placed in it.
				var plane = appCreation.NewPlane(new XYZ(1, 0, 0), new XYZ(0, 1, 0), oCurve.get_EndPoint(0));
				SketchPlane sketch = docCreation.NewSketchPlane(plane);

				// NewAreaBoundaryLine places the curve as an area boundary in the given area plan
				// view.
				ModelCurve modelCurve = docCreation.NewAreaBoundaryLine(sketch, oCurve, oAreaView);
				return modelCurve;
			}
			catch (Exception ex)
			{
				DebugUtilities.WriteLine(" aaaa  ", ex);
			}
			return null;
		}

		/// <summary>
		/// Get intersection points for elements
		/// </summary>
		/// <param name="element1"></param>
		/// <param name="element2"></param>
		/// <returns></returns>
		public static XYZ GetCurvesIntersectionPoint(Element element1, Element element2)
		{
			try
			{
				// Intersects the two location curves; if either element has none, the resulting
				// failure is logged and gives null.
				Curve curve1 = MyGeometry.GetLocationCurveCurve(element1);
				Curve curve2 = MyGeometry.GetLocationCurveCurve(element2);
				var commonPoint = MyGeometry.GetCurvesIntersectionPoint(curve1, curve2);
				return commonPoint;
			}
			catch (Exception ex)
			{
				DebugUtilities.WriteLine(" aaaa  ", ex);
			}
			return null;
		}

		/// <summary>
		/// GetEquivalentDiameterRec
		/// </summary>
		/// <param name="w"></param>
		/// <param name="h"></param>
		/// <returns></returns>
		public static double GetEquivalentDiameterRec(double w, double h)
		{
			double returnValue = 0;
			try
			{
				// Equivalent round diameter of a w×h rectangle, 1.3·(w·h)^0.625 / (w+h)^0.25, in
				// the same units as w and h. Example: w = h = 1 gives 1.3 / 2^0.25 ≈ 1.093.
				returnValue = 1.3 * (Math.Pow((w * h), 0.625) / Math.Pow((w + h), 0.25));
			}
			catch
			{
				return w > h ? w : h;
			}
			return returnValue;
		}

		public static XYZ GetBoundingBoxMidPoint(Element element)
		{
			try
			{
				// Uses the model bounding box, since the view argument is null. An element without
				// one gives null through GetBoundingBoxMidPoint.
				var boundingBox = element.get_BoundingBox(null);
				var xYZ = GetBoundingBoxMidPoint(boundingBox);
				return xYZ;
			}
			catch (Exception ex)
			{
				DebugUtilities.WriteLine("  GetBoundingBoxMidPoint(Element element)  ", ex);
			}
			return null;
		}

		/// <summary>
		/// GetPointLineMiddle
		/// </summary>
		/// <param name="line"></param>
		/// <returns></returns>
		public static XYZ GetPointLineMiddle(Line line)
		{
			try
			{
				// Unlike _GetLineMiddle, a null line gives null rather than the origin.
				if (line == null)
				{
					return null;
				}
				XYZ returnValue = (line.get_EndPoint(0) + line.get_EndPoint(1)) / 2;
				return returnValue;
			}
			catch (Exception)
			{
			}
			return null;
		}

		/// <summary>
		/// найти точку и грани которые она пересекает
		/// </summary>
		/// <param name="oCurve"></param>
		/// <param name="oElement"></param>
		/// <param name="oFaces"></param>
		/// <returns></returns>
		public static List<XYZ> GetIntersections(Curve oCurve, Element oElement, ref List<Face> oFaces)
		{
			// Runs the same search as FindIntersectionsMethod, but keeps the caller's oFaces list
			// and appends hit faces to it, while the returned point list starts empty. Points and
			// faces share indices only when oFaces comes in null or empty.
			List<XYZ> xyzIS = new List<XYZ>();
			if (oFaces == null)
			{
				oFaces = new List<Face>();
			}
			Options option = oElement.Document.Application.Create.NewGeometryOptions();
			option.ComputeReferences = true;

			option.DetailLevel = ViewDetailLevel.Fine;
			GeometryElement geomElement = oElement.get_Geometry(option);

			if (geomElement != null && geomElement.Objects != null)
			{
				foreach (GeometryObject geomObj in geomElement.Objects)
				{
					if (geomObj is Solid)
					{
						Solid solid = (Solid)geomObj;
						if (solid.Faces != null)
						{
							foreach (Face face in solid.Faces)
							{
								if (face is Face)
								{
									Face oFace = (Face)face;

									IntersectionResultArray intersecRefArray = null;
									SetComparisonResult setCompResult = oFace.Intersect(oCurve, out intersecRefArray);
									if (setCompResult == SetComparisonResult.Overlap)
									{
										if (intersecRefArray != null)
										{
											foreach (object result in intersecRefArray)
											{
												if (result is IntersectionResult)
												{
													IntersectionResult res = (IntersectionResult)result;
													if (res.XYZPoint != null)
													{
														var firstElementPoint = res.XYZPoint;
														xyzIS.Add(firstElementPoint);
														oFaces.Add(oFace);
													}
												}
											}
										}
									}
								}
							}
						}
					}
					if (geomObj is GeometryInstance)
					{
						GeometryInstance gI = geomObj as GeometryInstance;
						GeometryElement geomElement1 = gI.GetInstanceGeometry();
						if (geomElement1 != null)
						{
							GeometryObjectArray objs = geomElement1.Objects;
							foreach (GeometryObject geomObj1 in objs)
							{
								if (geomObj1 is Solid)
								{
									Solid solid = (Solid)geomObj1;
									if (solid.Faces != null)
									{
										foreach (Face face in solid.Faces)
										{
											if (face is Face)
											{
												Face oFace = (Face)face;

												IntersectionResultArray intersecRefArray = null;
												SetComparisonResult setCompResult = oFace.Intersect(oCurve, out intersecRefArray);
												if (setCompResult == SetComparisonResult.Overlap)
												{
													if (intersecRefArray != null)
													{
														foreach (object result in intersecRefArray)
														{
															if (result is IntersectionResult)
															{
																IntersectionResult res = (IntersectionResult)result;
																if (res.XYZPoint != null)
																{
																	var firstElementPoint = res.XYZPoint;
																	xyzIS.Add(firstElementPoint);
																	oFaces.Add(oFace);
																}
															}
														}
													}
												}
											}
										}
									}
								}
							}
						}
					}
				}
			}
			return xyzIS;
		}

		/// <summary>
		/// Rotate a FamilyInstance along its connectors
		/// </summary>
		/// <param name="relatedElement"></param>
		/// <param name="familyInstance"></param>
		public static void RotateFamilyInstanceAlongConnectors(ExternalCommandData commandData, Element relatedElement, FamilyInstance familyInstance)
		{
			try
			{
				// Works like RotateFamilyInstanceAlongLocationLine, but the compared direction is
				// the BasisZ of the first connector in the largest group from
				// MEPSystemUtilities.GetConnectorsCollinear. FacingOrientation is used only when
				// that lookup fails or finds nothing.
				var hostLocationCurveCurve = MyGeometry.GetLocationCurveCurve(relatedElement) as Line;
				if (hostLocationCurveCurve != null)
				{
					var rotateElementPoint = MyGeometry.GetLocationPointPoint(familyInstance);
					var appHostLocate = MyGeometry.GetHorizontalLineFromStartPoint(commandData, hostLocationCurveCurve);
					var hostLocationCurveVector = MyGeometry.GetVectorOfCurve(appHostLocate);

					var fiCrossProquct = MyGeometry.GetFamilyInstanceCrossProduct(familyInstance);

					double angle = 0;

					bool isNotFound = false;

					try
					{
						var connectors = MEPSystemUtilities.GetConnectorsCollinear(familyInstance);
						// Groups are ranked by Count, largest first. OrderByDescending is stable,
						// so ties keep the order GetConnectorsCollinear gave.
						var vector = connectors.Select(item => new { item = item, count = item.Count })
							.OrderByDescending(a => a.count)
							.Select(ac => ac.item)
							.FirstOrDefault();
						// isNotFound is set to true once a connector direction supplies the angle;
						// while it stays false, FacingOrientation is used below.
						if (vector != null && vector.Count > 0)
						{
							isNotFound = true;
							// AngleOnPlaneTo returns 0 to 2π counterclockwise about Facing×Hand,
							// from the flattened host direction to the connector's Z axis.
							angle = hostLocationCurveVector.AngleOnPlaneTo(vector[0].CoordinateSystem.BasisZ, fiCrossProquct);
						}

					}
					catch
					{
					}

					if (isNotFound == false)
					{
						angle = hostLocationCurveVector.AngleOnPlaneTo(familyInstance.FacingOrientation, fiCrossProquct);
					}
					try
					{
						// Angles under 0.001 rad are skipped. The axis runs through the location
						// point along the reversed cross product, and a failed rotation is
						// swallowed.
						if (Math.Abs(angle) > 0.001)
						{
							Line line = commandData.Application.Application.Create.NewLineUnbound(rotateElementPoint, fiCrossProquct * -1);
							ElementTransformUtilities.RotateElement(commandData.Application.ActiveUIDocument.Document, familyInstance.Id, line, angle, true);
						}
					}
					catch
					{

					}
				}
			}
			catch (Exception ex)
			{
				DebugUtilities.WriteLine("  RotateFamilyInstanceAlongConnectors  ", ex);
			}
		}

		/// <summary>
		/// Get Horizontal Line From Start Point
		/// </summary>
		/// <param name="commandData"></param>
		/// <param name="line"></param>
		/// <returns></returns>
		public static Line GetHorizontalLineFromStartPoint(ExternalCommandData commandData, Line line)
		{
			// Keeps the start point and gives the end point the start's Z, producing the line's
			// plan direction at the start's height. A vertical line gives two equal points here.
			var startPoint = line.get_EndPoint(0);
			var endPoint = line.get_EndPoint(1);
			XYZ point1 = new XYZ(startPoint.X, startPoint.Y, startPoint.Z);
			XYZ point2 = new XYZ(endPoint.X, endPoint.Y, startPoint.Z);
			var appHostLocate = commandData.Application.Application.Create.NewLineBound(point1, point2);
			return appHostLocate;
		}

		/// <summary>
		/// Get FamilyInstance CrossProduct
		/// </summary>
		/// <param name="familyInstance"></param>
		/// <returns></returns>
		public static XYZ GetFamilyInstanceCrossProduct(FamilyInstance familyInstance)
		{
			try
			{
				// Facing×Hand is perpendicular to both orientations, and its sign depends on their
				// order. Example: Facing (0,1,0) and Hand (1,0,0) give (0,0,-1).
				var crossProduct = familyInstance.FacingOrientation.CrossProduct(familyInstance.HandOrientation);
				return crossProduct;
			}
			catch (Exception ex)
			{
				DebugUtilities.WriteLine(" GetFamilyInstanceCrossProduct(FamilyInstance familyInstance)  ", ex);
			}
			return null;
		}

		/// <summary>
		/// Draw Family Instance Vectors
		/// </summary>
		/// <param name="familyInstance"></param>
		/// <param name="drawCrossProduct"></param>
		public static void DrawFamilyInstanceVectors(FamilyInstance familyInstance, bool drawCrossProduct)
		{
			try
			{
				// Draws from the location point a line of length 2 along FacingOrientation, 10
				// along HandOrientation and, optionally, 20 along their cross product. The
				// different lengths tell the three apart.
				var document = familyInstance.Document;
				XYZ location = GetLocationPointPoint(familyInstance);
				XYZ vector1 = familyInstance.FacingOrientation;
				XYZ point1 = location + (vector1 * 2);
				MyGeometry.DrawLine(document, location, point1);

				XYZ vector2 = familyInstance.HandOrientation;
				XYZ point2 = location + (vector2 * 10);
				MyGeometry.DrawLine(document, location, point2);

				if (drawCrossProduct == true)
				{
					XYZ vector3 = familyInstance.FacingOrientation.CrossProduct(familyInstance.HandOrientation);
					XYZ point3 = location + (vector3 * 20);
					MyGeometry.DrawLine(document, location, point3);
				}
			}
			catch (Exception ex)
			{
				DebugUtilities.WriteLine(" DrawFamilyInstanceVectors(Autodesk.Revit.DB.Document oDocument, FamilyInstance fi, bool drawCrossProduct)  ", ex);
			}
		}

		/// <summary>
		/// Rotate a FamilyInstance around its location line
		/// </summary>
		/// <param name="commandData"></param>
		/// <param name="relatedElement"></param>
		/// <param name="familyInstance"></param>
		public static void RotateFamilyInstanceAlongLocationLine(ExternalCommandData commandData, Element relatedElement, FamilyInstance familyInstance)
		{
			try
			{
				// Measures FacingOrientation against the host line's plan direction,
				// counterclockwise about Facing×Hand, giving 0 to 2π. The instance is then rotated
				// by that angle about an axis through its location point along the reversed cross
				// product.
				var hostLocationCurveCurve = MyGeometry.GetLocationCurveCurve(relatedElement) as Line;
				if (hostLocationCurveCurve != null)
				{
					var rotateElementPoint = MyGeometry.GetLocationPointPoint(familyInstance);
					var appHostLocate = MyGeometry.GetHorizontalLineFromStartPoint(commandData, hostLocationCurveCurve);
					var hostLocationCurveVector = MyGeometry.GetVectorOfCurve(appHostLocate);

					var fiCrossProquct = MyGeometry.GetFamilyInstanceCrossProduct(familyInstance);
					var angle = hostLocationCurveVector.AngleOnPlaneTo(familyInstance.FacingOrientation, fiCrossProquct);
					try
					{
						// Angles under 0.001 rad skip the rotation, and a failed rotation is
						// swallowed so the outer handler does not log it.
						if (Math.Abs(angle) > 0.001)
						{
							Line line = commandData.Application.Application.Create.NewLineUnbound(rotateElementPoint, fiCrossProquct * -1);
							ElementTransformUtilities.RotateElement(commandData.Application.ActiveUIDocument.Document, familyInstance.Id, line, angle, true);
						}
					}
					catch
					{

					}
				}
			}
			catch (Exception ex)
			{
				DebugUtilities.WriteLine(" aaaa  ", ex);
			}
		}

		/// <summary>
		/// Поворот вектора
		/// Угол указывается в радианах
		/// </summary>
		/// <param name="vector"></param>
		/// <param name="angle"></param>
		/// <returns></returns>
		public static XYZ RotateVectorAroundZ(XYZ vector, double angle)
		{
			// Flattens the vector to XY and normalizes it, then applies the 2D rotation
			// counterclockwise as seen from +Z. The original Z is put back and the result
			// normalized, so it is a unit vector. Example: (1,0,0) rotated by π/2 gives (0,1,0).
			XYZ vector1 = new XYZ(vector.X, vector.Y, 0);
			vector1 = vector1.Normalize();
			XYZ vector2 = new XYZ(vector1.X * Math.Cos(angle) - vector1.Y * Math.Sin(angle), vector1.Y * Math.Cos(angle) + vector1.X * Math.Sin(angle), vector1.Y);
			XYZ vector3 = new XYZ(vector2.X, vector2.Y, vector.Z);
			return vector3.Normalize();
		}

		/// <summary>
		/// Expand to TriState function
		/// IsLineVertical
		/// </summary>
		/// <param name="line"></param>
		/// <returns></returns>
		public static TriState IsLineVertical(Line line)
		{
			try
			{
				var point1 = line.get_EndPoint(0);
				var point2 = line.get_EndPoint(1);
				// The line is vertical when the endpoints' X and Y both agree within 0.001.
				// UseDefault is returned only when reading the endpoints throws.
				if (Math.Abs(point1.X - point2.X) < 0.001 && Math.Abs(point1.Y - point2.Y) < 0.001)
				{
					return TriState.True;
				}
				else
				{
					return TriState.False;
				}
			}
			catch (Exception ex)
			{
				DebugUtilities.WriteLine(" IsLineVertical(Autodesk.Revit.DB.Line line)  ", ex);
			}
			return TriState.UseDefault;
		}

		/// <summary>
		/// Даже если порядок линий разный
		/// </summary>
		/// <param name="line1"></param>
		/// <param name="line2"></param>
		/// <returns></returns>
		public static bool AreLinesEqual(Line line1, Line line2)
		{
			try
			{
				// Both ends of line1 must lie on line2 within 0.001, and each end of line2 must
				// coincide with one of those projected points. Lines with reversed directions
				// therefore still match.
				var begin = line1.get_EndPoint(0);
				var end = line1.get_EndPoint(1);

				var beginProjected = GetPointProjected(line2, begin);
				var endProjected = GetPointProjected(line2, end);

				if (begin.DistanceTo(beginProjected) < 0.001 &&
					end.DistanceTo(endProjected) < 0.001
					)
				{
					if (line2.get_EndPoint(0).DistanceTo(beginProjected) < 0.001 ||
						line2.get_EndPoint(0).DistanceTo(endProjected) < 0.001)
					{
						if (line2.get_EndPoint(1).DistanceTo(beginProjected) < 0.001 ||
							line2.get_EndPoint(1).DistanceTo(endProjected) < 0.001)
						{
							return true;
						}
					}
				}
			}
			catch (Exception ex)
			{
				DebugUtilities.WriteLine(" AreLinesEqual(Line line1, Line line2)  ", ex);
			}
			return false;
		}

		/// <summary>
		/// Проверить что список точек на одной линии
		/// </summary>
		/// <param name="document"></param>
		/// <param name="points"></param>
		/// <returns></returns>
		public static bool ArePointsOnOneLine(Document document, XYZ[] points)
		{
			try
			{
				// Builds the infinite line through the first two points and tests every point,
				// including those two, against it. Fewer than two points give false, as does any
				// exception.
				if (points.Length < 2)
				{
					return false;
				}
				var vector = GetVector(points[0], points[1]);
				var line = document.Application.Create.NewLineUnbound(points[0], vector);
				foreach (var item in points)
				{
					if (IsPointOnCurve(line, item) == false)
					{
						return false;
					}
				}
				return true;
			}
			catch (Exception ex)
			{
				DebugUtilities.WriteLine(" ArePointsOnOneLine(Document document, XYZ[] points)  ", ex);
			}

			return false;
		}

		private static bool IsPointOnCurve(Curve curve, XYZ point)
		{
			try
			{
				// Projection respects the curve's bounds, so a point on the extension of a bound
				// line counts as off the curve.
				var point1 = GetPointProjected(curve, point);
				if (point1.DistanceTo(point) < 0.001)
				{
					return true;
				}
			}
			catch (Exception ex)
			{
				DebugUtilities.WriteLine(" aaaa  ", ex);
			}
			return false;
		}

		/// <summary>
		/// Получить солиды
		/// </summary>
		/// <param name="oElement"></param>
		/// <returns></returns>
		public static List<Solid> GetSolids(Element oElement)
		{
			//имеющие вид солидов
			List<Solid> faces = new List<Solid>();
			// Uses the same traversal as GetFacesAll but keeps whole solids, including empty ones
			// with no faces or volume.
			Options option = oElement.Document.Application.Create.NewGeometryOptions();
			option.ComputeReferences = true;
			option.DetailLevel = ViewDetailLevel.Fine;
			GeometryElement geomElement = oElement.get_Geometry(option);

			if (geomElement != null && geomElement.Objects != null)
			{
				foreach (GeometryObject geomObj in geomElement.Objects)
				{
					if (geomObj is Solid)
					{
						faces.Add(geomObj as Solid);
					}
					if (geomObj is GeometryInstance)
					{
						GeometryInstance gI = (GeometryInstance)geomObj;
						GeometryElement geomElement1 = gI.GetInstanceGeometry();
						if (geomElement1 != null)
						{
							GeometryObjectArray objs = geomElement1.Objects;
							foreach (GeometryObject geomObj1 in objs)
							{
								if (geomObj1 is Solid)
								{
									Solid solid = (Solid)geomObj1;
									faces.Add(solid);
								}
							}
						}
					}
				}
			}
			return faces;
		}

		/// <summary>
		/// построить solid
		/// </summary>
		/// <param name="oDocument"></param>
		/// <param name="solid"></param>
		/// <returns></returns>
		public static List<ModelLine> DrawSolid(Document oDocument, Solid solid)
		{
			try
			{
				// Draws every face's edges through DrawFaceEadges, so an edge shared by two faces
				// is drawn twice.
				List<ModelLine> modelLineList = new List<ModelLine>();
				foreach (var item in solid.Faces)
				{
					var xy = (Face)item;
					var mLines = DrawFaceEadges(oDocument, xy);

					foreach (var line in mLines)
					{
						modelLineList.Add(line);
					}
				}
				return modelLineList;
			}
			catch (Exception ex)
			{
				DebugUtilities.WriteLine(" DrawSolid(Document oDocument, Solid solid)  ", ex);
			}
			return null;
		}

		/// <summary>
		/// CreateSolidByExtrusionGeometry
		/// </summary>
		/// <param name="application"></param>
		/// <param name="curvesList"></param>
		/// <param name="extrusionDist"></param>
		/// <returns></returns>
		public static Solid CreateSolidByExtrusionGeometry(Autodesk.Revit.ApplicationServices.Application application, List<Curve> curvesList, double extrusionDist)
		{
			try
			{
				// Chains the curves into loops, then extrudes them along +Z by extrusionDist.
				// CreateExtrusionGeometry needs closed, coplanar loops; when it throws, the
				// failure is logged and null returned.
				var curveList = MyGeometry.GetCurveLoopList(application, curvesList);
				Solid solid = GeometryCreationUtilities.CreateExtrusionGeometry(curveList, XYZ.BasisZ, extrusionDist);
				return solid;
			}
			catch (Exception ex)
			{
				DebugUtilities.WriteLine(" CreateSolidByExtrusionGeometry  ", ex);
			}
			return null;
		}

		/// <summary>
		/// GetFacesData
		/// </summary>
		/// <param name="curve"></param>
		/// <param name="element"></param>
		/// <param name="points"></param>
		/// <param name="faces"></param>
		public static void GetFacesData(Curve curve, Element element, ref List<XYZ> points, ref List<Face> faces)
		{
			// Both ref lists are replaced by FindIntersectionsMethod's results for the element's
			// geometry.
			var application = element.Document.Application;
			points = MyGeometry.FindIntersectionsMethod(curve, element, ref faces, application);
		}

		/// <summary>
		/// GetFacesDataBottom
		/// </summary>
		/// <param name="curve"></param>
		/// <param name="element"></param>
		/// <param name="points"></param>
		/// <param name="faces"></param>
		public static void GetFacesDataBottom(Curve curve, Element element, ref List<XYZ> points, ref List<Face> faces)
		{
			List<XYZ> pointsOfPreview = null;
			List<Face> facesOfPreview = null;
			GetFacesData(curve, element, ref pointsOfPreview, ref facesOfPreview);
			foreach (var item in pointsOfPreview)
			{

			}
		}

		/// <summary>
		/// Получить горизонатальную линию со z = 0
		/// </summary>
		/// <param name="application"></param>
		/// <param name="line"></param>
		/// <returns></returns>
		public static Line GetHorizontalLineZ0(Autodesk.Revit.ApplicationServices.Application application, Line line)
		{
			// Projects the line onto the Z = 0 plane; a vertical line gives two equal points.
			var startPoint = line.get_EndPoint(0);
			var endPoint = line.get_EndPoint(1);
			XYZ point1 = new XYZ(startPoint.X, startPoint.Y, 0);
			XYZ point2 = new XYZ(endPoint.X, endPoint.Y, 0);
			var appHostLocate = application.Create.NewLineBound(point1, point2);
			return appHostLocate;
		}

		/// <summary>
		/// Расстояние между точками со знаком: отрицательное, если направление не совпадает с вектором
		/// </summary>
		/// <param name="point1"></param>
		/// <param name="point2"></param>
		/// <param name="vector"></param>
		/// <param name="defaultValue"></param>
		/// <returns></returns>
		public static double GetDistanceByVector(XYZ point1, XYZ point2, XYZ vector, double defaultValue)
		{
			// Returns the distance between the points, negated when the direction from point1 to
			// point2 deviates from vector by more than 0.1 rad (about 5.7°). Example: point1
			// origin, point2 (-3,0,0), vector (1,0,0): the angle is π, so the result is -3.
			// defaultValue is returned only when something throws.
			try
			{
				var vector0 = (point2 - point1).Normalize();
				var distance = point1.DistanceTo(point2);

				var angle = vector.AngleTo(vector0);
				if (angle > 0.1)
				{
					return distance * -1;
				}
				return distance;
			}
			catch (Exception ex)
			{
				DebugUtilities.WriteLine(" GetDistanceByVector(XYZ  point1,XYZ point2,XYZ vector, double defaultValue)  ", ex);
			}
			return defaultValue;
		}

		/// <summary>
		/// Объединяет две линии
		/// </summary>
		/// <param name="line1"></param>
		/// <param name="line2"></param>
		/// <returns></returns>
		public static Line GetLineConsolidated(Autodesk.Revit.ApplicationServices.Application application, Line line1, Line line2)
		{
			// Joins two lines that share an endpoint and are parallel or antiparallel within 0.001
			// rad. The four endpoints are sorted by signed distance from the common point along
			// line1's direction, and the new line runs from the lowest to the highest. Example:
			// (0,0,0)-(2,0,0) and (2,0,0)-(5,0,0) give distances -2, 0, 0, 3 and the line
			// (0,0,0)-(5,0,0).
			try
			{
				XYZ commonPoint = GetCommonPoint(line1, line2);
				if (commonPoint == null)
				{
					return null;
				}

				XYZ vector1 = GetVectorOfCurve(line1);
				XYZ vector2 = GetVectorOfCurve(line2);

				var angle = vector1.AngleTo(vector2);
				if (angle > 0.001 && Math.Abs(Math.PI - angle) > 0.001)
				{
					return null;
				}
				XYZ begin1 = line1.get_EndPoint(0);
				XYZ end1 = line1.get_EndPoint(1);
				XYZ begin2 = line2.get_EndPoint(0);
				XYZ end2 = line2.get_EndPoint(1);
				var list = new List<XYZ> { begin1, end1, begin2, end2 };
				var newOrderedPointList = list
					.Select(point => new { point = point, dist = MyGeometry.GetDistanceByVector(commonPoint, point, vector1, 0) })
					.OrderBy(a => a.dist)
					.Select(a => new { point = a.point, dist = a.dist })
					.ToList();
				XYZ beginNaqList = newOrderedPointList[0].point;
				XYZ endNewList = newOrderedPointList[newOrderedPointList.Count - 1].point;
				var line = application.Create.NewLineBound(beginNaqList, endNewList);
				// Every original endpoint must lie within 0.001 of the new line, or null is
				// returned.
				foreach (var item in list)
				{
					XYZ acrossProjectedCurve = GetPointProjected(line, item);
					var dist = acrossProjectedCurve.DistanceTo(item);
					if (dist > 0.001)
					{
						return null;
					}
				}
				return line;
			}
			catch (Exception ex)
			{
				DebugUtilities.WriteLine(" GetLineConsolidated(Autodesk.Revit.ApplicationServices.Application application, Line line1, Line line2)  ", ex);
			}
			return null;
		}

		/// <summary>
		/// Общая конечная точка двух линий
		/// </summary>
		/// <param name="line1"></param>
		/// <param name="line2"></param>
		/// <returns></returns>
		private static XYZ GetCommonPoint(Line line1, Line line2)
		{
			// Tests the four endpoint pairings in a fixed order and returns the first match within
			// 0.001, taking the point from line1. Identical or reversed lines report the first
			// pairing that matches.
			try
			{
				XYZ begin1 = line1.get_EndPoint(0);
				XYZ end1 = line1.get_EndPoint(1);
				XYZ begin2 = line2.get_EndPoint(0);
				XYZ end2 = line2.get_EndPoint(1);
				if (begin1.DistanceTo(begin2) < 0.001)
				{
					return begin1;
				}
				if (begin1.DistanceTo(end2) < 0.001)
				{
					return begin1;
				}
				if (end1.DistanceTo(begin2) < 0.001)
				{
					return end1;
				}
				if (end1.DistanceTo(end2) < 0.001)
				{
					return end1;
				}
			}
			catch (Exception ex)
			{
				DebugUtilities.WriteLine(" aaaa  ", ex);
			}
			return null;
		}

		/// <summary>
		/// Коллинеарны ли линии расположения элементов
		/// </summary>
		/// <param name="element1"></param>
		/// <param name="element2"></param>
		/// <param name="commonPoint"></param>
		/// <returns></returns>
		public static bool IsCollinearLocationCurveCurves(Element element1, Element element2, ref XYZ commonPoint)
		{
			try
			{
				// commonPoint is cleared first, so it is null whenever the curves are not two
				// lines sharing an endpoint.
				commonPoint = null;
				Curve curve1 = MyGeometry.GetLocationCurveCurve(element1);
				Curve curve2 = MyGeometry.GetLocationCurveCurve(element2);
				var isCollinear = IsCollinearCurves(curve1, curve2, ref commonPoint);
				return isCollinear;
			}
			catch (Exception ex)
			{
				DebugUtilities.WriteLine(" IsCollinearLocationCurveCurves(Element element1, Element element2, ref XYZ commonPoint)  ", ex);
			}
			return false;
		}

		/// <summary>
		/// Коллинеарны ли две кривые
		/// </summary>
		/// <param name="curve1"></param>
		/// <param name="curve2"></param>
		/// <returns></returns>
		public static bool IsCollinearCurves(Curve curve1, Curve curve2)
		{
			XYZ  point = null;
			return IsCollinearCurves(curve1, curve2, ref point);
		}

		/// <summary>
		/// Коллинеарны ли две кривые, и их общая точка
		/// </summary>
		/// <param name="curve1"></param>
		/// <param name="curve2"></param>
		/// <returns></returns>
		public static bool IsCollinearCurves(Curve curve1, Curve curve2, ref XYZ commonPoint)
		{
			try
			{
				// Compares the chord directions of lines or arcs; parallel or antiparallel within
				// 0.001 rad returns true. Only direction is tested, so two parallel lines apart
				// from each other also return true.
				XYZ vector1 = GetVectorOfCurve(curve1);
				XYZ vector2 = GetVectorOfCurve(curve2);

				try
				{
					Line line1 = curve1 as Line;
					Line line2 = curve2 as Line;
					if (line1 != null && line2 != null)
					{
						// commonPoint is set only when both curves are lines; otherwise it keeps
						// the value the caller passed.
						commonPoint = GetCommonPoint(line1, line2);
					}
				}
				catch
				{

				}

				var angle = vector1.AngleTo(vector2);
				if (Math.Abs(angle) < 0.001 || Math.Abs(Math.PI - angle) < 0.001)
				{
					return true;
				}
			}
			catch (Exception ex)
			{
				DebugUtilities.WriteLine(" IsCollinearLocationCurveCurves(Element element1, Element element2, ref XYZ commonPoint)  ", ex);
			}
			return false;
		}

		/// <summary>
		/// Коллинеарны ли два вектора
		/// </summary>
		/// <param name="vector1"></param>
		/// <param name="vector2"></param>
		/// <returns></returns>
		public static bool IsCollinearVectors(XYZ vector1, XYZ vector2)
		{
			try
			{
				// Vectors within 0.001 rad of the same or opposite direction count as collinear.
				var angle = vector1.AngleTo(vector2);
				if (Math.Abs(angle) < 0.001 || Math.Abs(Math.PI - angle) < 0.001)
				{
					return true;
				}
			}
			catch (Exception ex)
			{
				DebugUtilities.WriteLine("  IsCollinearVectors(XYZ v1, XYZ v2)  ", ex);
			}
			return false;
		}

		/// <summary>
		/// Коллинеарны ли линии расположения элементов
		/// </summary>
		/// <param name="element1"></param>
		/// <param name="element2"></param>
		/// <returns></returns>
		public static bool IsCollinearLocationCurveCurves(Element element1, Element element2)
		{
			XYZ  point = null;
			return IsCollinearLocationCurveCurves(element1, element2, ref point);
		}

		/// <summary>
		/// Find the most distant point in a curve compared with given point
		/// </summary>
		/// <param name="c1"></param>
		/// <param name="commonPoint"></param>
		/// <returns></returns>
		public static XYZ GetMostDistantPoint(Curve c1, XYZ commonPoint)
		{
			// Compares only the curve's two endpoints; when both are equally far, the start point
			// is returned.
			try
			{
				XYZ point = c1.get_EndPoint(0);
				var dist0 = commonPoint.DistanceTo(c1.get_EndPoint(0));
				var dist1 = commonPoint.DistanceTo(c1.get_EndPoint(1));
				if (dist1 > dist0)
				{
					point = c1.get_EndPoint(1);
				}
				return point;
			}
			catch (Exception ex)
			{
				DebugUtilities.WriteLine(" aaaa  ", ex);
			}
			return null;
		}

		/// <summary>
		/// Find nearest point in a curve compared with given point
		/// </summary>
		/// <param name="c1"></param>
		/// <param name="commonPoint"></param>
		/// <returns></returns>
		public static XYZ GetNearestPoint(Curve c1, XYZ commonPoint)
		{
			// Compares only the two endpoints; on a tie the start point is returned.
			try
			{
				XYZ point = c1.get_EndPoint(0);
				var dist0 = commonPoint.DistanceTo(c1.get_EndPoint(0));
				var dist1 = commonPoint.DistanceTo(c1.get_EndPoint(1));
				if (dist0 > dist1)
				{
					point = c1.get_EndPoint(1);
				}
				return point;
			}
			catch (Exception ex)
			{
				DebugUtilities.WriteLine(" aaaa  ", ex);
			}
			return null;
		}

		/// <summary>
		/// Проецируется ли кривая 1 на кривую 2
		/// both end points are projected on curve2
		/// </summary>
		/// <param name="curve1"></param>
		/// <param name="curve2"></param>
		/// <returns></returns>
		public static bool IsOnCurve(Curve curve1, Curve curve2)
		{
			try
			{
				// Only the endpoints of curve1 are tested against curve2, within its bounds, so an
				// arc whose ends sit on a line passes.
				XYZ projected1 = GetPointProjected(curve2, curve1.get_EndPoint(0));
				if (curve1.get_EndPoint(0).DistanceTo(projected1) > 0.001)
				{
					return false;
				}
				XYZ projected2 = GetPointProjected(curve2, curve1.get_EndPoint(1));
				if (curve1.get_EndPoint(1).DistanceTo(projected2) > 0.001)
				{
					return false;
				}
				return true;
			}
			catch (Exception ex)
			{
				DebugUtilities.WriteLine(" aaaa  ", ex);
			}
			return false;
		}

		/// <summary>
		/// Общая точка для двух элементов, получает по линиям
		/// </summary>
		/// <param name="element1"></param>
		/// <param name="element2"></param>
		/// <returns></returns>
		public static XYZ GetCommonPoint(Element element1, Element element2)
		{
			try
			{
				// An element without a straight location line gives a null Line, and
				// GetCommonPoint then returns null.
				var line1 = MyGeometry.GetLocationCurveCurve(element1) as Line;
				var line2 = MyGeometry.GetLocationCurveCurve(element2) as Line;
				var commonPoint = GetCommonPoint(line1, line2);
				return commonPoint;
			}
			catch (Exception ex)
			{
				DebugUtilities.WriteLine(" GetCommonPoint(Element element1, Element element2)  ", ex);
			}
			return null;
		}

		/// <summary>
		/// Проецируется ли точка на кривую
		/// </summary>
		/// <param name="curve"></param>
		/// <param name="point"></param>
		/// <returns></returns>
		public static bool IsOnCurve(Curve curve, XYZ point)
		{
			try
			{
				// Like IsPointOnCurve, this respects the curve's bounds; a failed projection gives
				// false.
				var point1 = GetPointProjected(curve, point);
				if (point1.DistanceTo(point) < 0.001)
				{
					return true;
				}
			}
			catch (Exception ex)
			{
				DebugUtilities.WriteLine(" IsOnCurve(Curve curve, XYZ point)  ", ex);
			}
			return false;
		}

		/// <summary>
		/// Get Most Distant Point
		/// </summary>
		/// <param name="points"></param>
		/// <param name="point"></param>
		/// <returns></returns>
		public static XYZ GetMostDistantPoint(List<XYZ> points, XYZ point)
		{
			try
			{
				// Ties keep the earlier point, and an empty list gives null.
				var ordered = points
					.Select(item => new { item = item, distance = point.DistanceTo(item) })
					.OrderByDescending(a => a.distance)
					.Select(a => a.item);
				return ordered.FirstOrDefault();
			}
			catch (Exception ex)
			{
				DebugUtilities.WriteLine(" aaaa  ", ex);
			}
			return null;
		}

		/// <summary>
		/// Get Vector Direction
		/// </summary>
		/// <param name="mainVector"></param>
		/// <param name="sideVector"></param>
		/// <returns></returns>
		public static VectorDirection GetVectorDirection(XYZ mainVector, XYZ sideVector)
		{
			XYZ vector = new XYZ(0, 0, 1);
			VectorDirection vectorDirection = VectorDirection.Undefined;
			// AngleOnPlaneTo about +Z returns 0 to 2π counterclockwise as seen from above. Under π
			// sideVector turns left of mainVector, over π right, and within 0.001 of 0 or π the
			// result is Undefined. Example: main (1,0,0) and side (0,1,0) give π/2, so Left.
			var angle = mainVector.AngleOnPlaneTo(sideVector, vector);
			if (Math.Abs(angle) < 0.001 || Math.Abs(angle - Math.PI) < 0.001)
			{
				return VectorDirection.Undefined;
			}
			if (angle > Math.PI /* 180 */)
			{
				return VectorDirection.Right;
			}
			else if (angle < Math.PI /* 180 */)
			{
				return VectorDirection.Left;
			}
			return vectorDirection;
		}

		/// <summary>
		/// Return false if point is out of bound limits
		/// </summary>
		/// <param name="application"></param>
		/// <param name="point"></param>
		/// <param name="boundLine"></param>
		/// <returns></returns>
		public static bool IsPointInBoundLimits(Autodesk.Revit.ApplicationServices.Application application, XYZ point, Line boundLine)
		{
			// The point is within the bounds when its projection onto the segment is as close as
			// its projection onto the infinite line, since stopping at an endpoint makes it
			// farther. The 0.000001 slack keeps equal distances true. Example: (0,0,0)-(10,0,0)
			// and point (12,1,0) give 1 against √5, so false.
			if (boundLine.IsBound == false)
			{
				return false;
			}

			XYZ vector = (boundLine.get_EndPoint(1) - boundLine.get_EndPoint(0)).Normalize();
			var boundLineUnBound = application.Create.NewLineUnbound(boundLine.get_EndPoint(0), vector);

			XYZ point0 = MyGeometry.GetPointProjected(boundLine, point);
			if (point0 != null)
			{
				XYZ point1 = MyGeometry.GetPointProjected(boundLineUnBound, point);
				if (point1 != null)
				{

					double distance0 = point0.DistanceTo(point);
					double distance1 = point1.DistanceTo(point);

					if ((distance1 - distance0 + 0.000001) > 0)
					{
						return true;
					}
				}
			}
			return false;
		}

		/// <summary>
		/// Данные для сборки линий в последовательные контуры
		/// </summary>
		public class ProceedLinesData
		{
			/// <summary>
			/// One entry per input line, in input order. Its Proceeded flags are the state that
			/// GetLinesContinuos and ConsolidateLines use up as they consume lines.
			/// </summary>
			public List<ProceedLinesDataItem> Data;

			/// <summary>
			/// Used to create the lines that join one segment to the chain end.
			/// </summary>
			private Autodesk.Revit.ApplicationServices.Application _application;

			private List<Line> _lines;

			public ProceedLinesData(Autodesk.Revit.ApplicationServices.Application application, List<Line> lines)
			{
				_application = application;
				_lines = lines;
				Data = new List<ProceedLinesDataItem>();
				foreach (var item in lines)
				{
					Data.Add(new ProceedLinesDataItem(item));
				}
			}

			/// <summary>
			/// Собрать линии в последовательные цепочки
			/// </summary>
			/// <returns></returns>
			public List<List<Curve>> GetLinesContinuos()
			{
				// Chains lines greedily. It starts with Data[0] as stored, then repeatedly takes
				// the unprocessed line whose nearer endpoint is closest to the chain end. Within
				// 0.0001 that line is added, turned to continue the chain, and its far end becomes
				// the new end. Farther away, the chain is closed and a new one starts with that
				// line as stored. It stops when every line is processed or after 9999 steps; an
				// empty Data list makes Data[0] throw.
				List<List<Curve>> returnCurves = new List<List<Curve>>();
				List<Curve> curvesReturnItem = new List<Curve>();
				Line valueLine = Data[0].Line.Clone() as Line;
				XYZ endPoint = valueLine.get_EndPoint(1);//last point
				curvesReturnItem.Add(valueLine as Curve);
				Data[0].Proceeded = true;
				for (int j = 0; j < 9999; j++)
				{
					// Distances and the far endpoint are computed for every line and sorted before
					// filtering out processed ones, so the first remaining item is the nearest
					// unprocessed line.
					var listAll = Data
						.Select(item => new { item = item, distance0 = endPoint.DistanceTo(item.Line.get_EndPoint(0)), distance1 = endPoint.DistanceTo(item.Line.get_EndPoint(1)) })
						.Select(a => new { distance = a.distance0 < a.distance1 ? a.distance0 : a.distance1, nextPoint = a.distance0 < a.distance1 ? a.item.Line.get_EndPoint(1) : a.item.Line.get_EndPoint(0), item = a.item })
						.OrderBy(a => a.distance)
						.Where(a => a.item.Proceeded == false)
						.ToList();

					if (listAll.Count() == 0)
					{
						break;
					}
					var nearestLine = listAll.First();
					if (nearestLine.distance > 0.0001)
					{
						// A gap ends the current chain; the chain is stored whether or not it
						// closes on itself.
						returnCurves.Add(curvesReturnItem);
						curvesReturnItem = new List<Curve>();
						valueLine = nearestLine.item.Line.Clone() as Line;

						curvesReturnItem.Add(valueLine as Curve);
						endPoint = valueLine.get_EndPoint(1);

						nearestLine.item.Proceeded = true;
					}
					else
					{
						//all nice - range near from neares line to the last point
						var line = _application.Create.NewLineBound(endPoint, nearestLine.nextPoint);
						// The added line is built from the exact chain end to the far point, so
						// gaps up to 0.0001 are closed rather than carried forward.
						curvesReturnItem.Add(line as Curve);
						endPoint = line.get_EndPoint(1);

						nearestLine.item.Proceeded = true;
					}
				}
				returnCurves.Add(curvesReturnItem);
				return returnCurves;
			}

		}

		/// <summary>
		/// Pairs a line, held by reference, with the flag that marks it as already used.
		/// </summary>
		public class ProceedLinesDataItem
		{
			public Line Line;
			public bool Proceeded;
			public ProceedLinesDataItem(Line line)
			{
				Line = line;
				Proceeded = false;
			}
		}

		/// <summary>
		/// S and O share the values of Right and Left, so S == Right and O == Left compare equal.
		/// </summary>
		public enum VectorDirection { Undefined, Right, Left, S = Right, O = Left }
	}
}
