/*
 * Static helpers for reading and editing Revit walls. They find a wall by id, decide which end of
 * a wall a clicked point is nearer, and move one end of a straight location line inward or outward
 * while returning the new end point. They also collect a wall's side faces and the planes through
 * them, stretch or unbind lines, and allow or disallow joins at wall ends. Ends are addressed by
 * index 0 for the start and 1 for the end. The geometry and join edits change the model, so in
 * Revit they must run inside an open transaction.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using PelreLia.Revit.BID.LorroZo.BID.WallJoins.Enums;
using PelreLia.Revit.BID.LorroZo.Common;
using System;
using System.Collections.Generic;


namespace PelreLia.Revit.BID.LorroZo.BID.WallJoins
{
    /// <summary>
    /// Класс содержит ряд утилит для работы со стенами
    /// </summary>
    public static class WallUtilities
    {
        /// <summary>
        /// Метод возвращает стену по id в документе
        /// </summary>
        public static Wall GetWall(ElementId wallId, Document doc)
        {
            
            // Returns null both when the id resolves to nothing and when it resolves to an element
            // that is not a wall, so callers must check for null.
            Element elem = doc.get_Element(wallId);
            if(elem != null && elem is Wall)
            {
                return elem as Wall;
            }
            return null;
        }
        /// <summary>
        /// Метод возвращает стену по id в документе
        /// </summary>
        public static Wall GetWall(ElementId wallId, ExternalCommandData commandData)
        {
            
            // A null commandData gives null instead of an exception; otherwise the wall is looked
            // up in the active UI document's document.
            if(commandData != null)
            {
                return GetWall(wallId, commandData.Application.ActiveUIDocument.Document);
            }
            return null;
        }
        /// <summary>
        /// Метод определяет конец стены или её начало в определяемой точке 
        /// </summary>
        public static WallEndType GetWallEndFromClickedPoint(Wall wall, XYZ point)
        {
            
            // Picks the end whose endpoint is closer to the point, and ties go to Start. Example:
            // start (0,0,0), end (10,0,0), point (6,0,0) gives distances 6 and 4, so the result is
            // End.
            Curve curveOfWall = MyGeometry.GetLocationCurveCurve(wall);
            double distanceToStart = curveOfWall.get_EndPoint(0).DistanceTo(point);
            double distanceToEnd = curveOfWall.get_EndPoint(1).DistanceTo(point);
            if(distanceToEnd < distanceToStart)
            { 
                return WallEndType.End;
            }
            return WallEndType.Start;
        }
        /// <summary>
        /// Метод укорачивает стену на предопределённую длину
        /// </summary>
        internal static XYZ MakeWallShorter(Autodesk.Revit.DB.Wall wall, int wallEnd, 
            double distanceToShorthenInFeet, ExternalCommandData commandData)
        {
            
            LocationCurve locationOfWall = MyGeometry.GetLocationCurve(wall);
            if(locationOfWall != null)
            {
                // Maps 0 to 1 and 1 to 0, giving the index of the end that stays fixed.
                int otherWallEnd = Math.Abs(wallEnd - 1);
                XYZ dir = null;
                XYZ closestPoint = null;
                if (locationOfWall.Curve is Line)
                {
                    Line wallLine = locationOfWall.Curve as Line;
                    // dir points from the moved end toward the fixed end, so stepping along it
                    // shortens the wall. Example: ends (0,0,0) and (10,0,0), wallEnd 1, distance
                    // 2: dir is (-1,0,0) and closestPoint is (8,0,0).
                    dir = wallLine.get_EndPoint(otherWallEnd).Subtract(wallLine.get_EndPoint(wallEnd)).Normalize();
                    closestPoint = wallLine.get_EndPoint(wallEnd) + dir * distanceToShorthenInFeet;
                    // Only the chosen end is replaced and the other endpoint is reused. Assigning
                    // a new bound line to the location curve is what moves the wall; in the
                    // example the wall becomes (0,0,0) to (8,0,0).
                    if (wallEnd == 0)
                    { 
                        locationOfWall.Curve = commandData.Application.Application.Create.NewLineBound(closestPoint, wallLine.get_EndPoint(1));
                    }
                    else if (wallEnd == 1)
                    {
                        locationOfWall.Curve = commandData.Application.Application.Create.NewLineBound(wallLine.get_EndPoint(0), closestPoint);

                    }

                }
                // For a curve that is not a Line, such as an arc, nothing is changed and
                // closestPoint is still null.
                return closestPoint;
            }
            return null;
        }
        /// <summary>
        /// Метод удлиняет стену на предопределённую длину
        /// </summary>
        internal static XYZ MakeWallLonger(Wall wall, int wallEnd, double distanceToLenthenInFeet, ExternalCommandData commandData)
        {
            LocationCurve locationOfWall = MyGeometry.GetLocationCurve(wall);
            if (locationOfWall != null)
            {
                int otherWallEnd = Math.Abs(wallEnd - 1);
                XYZ dir = null;
                XYZ closestPoint = null;
                if (locationOfWall.Curve is Line)
                {
                    Line wallLine = locationOfWall.Curve as Line;
                    dir = wallLine.get_EndPoint(otherWallEnd).Subtract(wallLine.get_EndPoint(wallEnd)).Normalize();
                    // The negated direction points away from the fixed end, which lengthens the
                    // wall. Example: ends (0,0,0) and (10,0,0), wallEnd 0, distance 3: dir is
                    // (1,0,0), so the new start is (-3,0,0).
                    closestPoint = wallLine.get_EndPoint(wallEnd) + dir.Negate() * distanceToLenthenInFeet;

                    if (wallEnd == 0)
                    {
                        locationOfWall.Curve = commandData.Application.Application.Create.NewLineBound(closestPoint,
                            wallLine.get_EndPoint(1));
                    }
                    else if (wallEnd == 1)
                    {
                        locationOfWall.Curve = commandData.Application.Application.Create.NewLineBound(
                            wallLine.get_EndPoint(0), closestPoint);

                    }

                }
                // Returns the new end point, or null when the location curve is not a Line and the
                // wall was left unchanged.
                return closestPoint;
            }
            return null;
        }
        /// <summary>
        /// Метод возвращает точку концы стены
        /// </summary>
        internal static XYZ GetWallEndPoint(Wall w, int endPoint)
        {
            // Returns null when the wall has no location curve; endPoint 0 reads the start and 1
            // reads the end.
            LocationCurve loc = MyGeometry.GetLocationCurve(w);
            if (loc != null)
            {
                return loc.Curve.get_EndPoint(endPoint);
            }
            return null;
        }
        /// <summary>
        /// Метод возвращает 2 плоскости, образующие боковые стороны профиля стены
        /// </summary>
        public static void GetWallSideFacesPlanes(Wall wall, out Plane sidePlane0, out Plane sidePlane1)
        {
            // Both outputs start as null and stay null if no planar side face is found, so callers
            // must check each one.
            sidePlane0 = null;
            sidePlane1 = null;
            List<Face> faces = WallUtilities.GetWallFaces(wall);
            foreach (Face f in faces)
            {
                if (f is PlanarFace)
                {
                    PlanarFace planarFace = f as PlanarFace;
                    Plane plane = new Plane(planarFace.Normal, planarFace.Origin);

                    // The first planar face fills sidePlane0 and each later one overwrites
                    // sidePlane1, so sidePlane1 ends up holding the last planar face found.
                    // Non-planar faces are skipped.
                    if (sidePlane0 == null)
                    {
                        sidePlane0 = plane;
                    }
                    else
                    {
                        sidePlane1 = plane;
                    }
                }
            }

        }
        /// <summary>
        /// Метод возвращает 2 боковые грани стены
        /// </summary>
        public static List<Face> GetWallFaces(Wall wall)
        {
            List<Face> faces = new List<Face>();
            // The exterior side faces are added first and the interior ones after them, so this
            // order decides which plane lands in sidePlane0.
            var faceRefs = HostObjectUtils.GetSideFaces(wall, ShellLayerType.Exterior);
            GetFaces(wall, ref faces, faceRefs);
            faceRefs = HostObjectUtils.GetSideFaces(wall, ShellLayerType.Interior);
            GetFaces(wall, ref faces, faceRefs);
            return faces;
        }

        /// <summary>
        /// Appends each reference that resolves to a Face on the wall. Null references and other
        /// geometry are skipped, so the list may end up shorter than the reference list.
        /// </summary>
        private static void GetFaces(Wall wall, ref List<Face> faces, IList<Reference> facesRefs)
        {
            if (facesRefs != null)
            {
                foreach (Reference r in facesRefs)
                {
                    if (r != null)
                    {
                        var faceGeomObj = wall.GetGeometryObjectFromReference(r);
                        if (faceGeomObj is Face)
                        {
                            faces.Add(faceGeomObj as Face);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Метод делает линию неограниченной
        /// </summary>
        internal static Curve MakeCurveUnbound(Curve curve, ExternalCommandData commandData)
        {
            if (curve is Line)
            {
                Line thisLine = curve as Line;
                Autodesk.Revit.ApplicationServices.Application application = commandData.Application.Application;
                // Straight lines are passed to MyGeometry.MakeLineUnbound; any other curve is
                // returned unchanged.
                Line unboundLine = MyGeometry.MakeLineUnbound(ref application, thisLine);
                return unboundLine;
            }
            return curve;
        }
        /// <summary>
        /// Метод смещает концы линии
        /// </summary>
        internal static Curve LengthenCurve(Curve curve, ExternalCommandData commandData)
        {
            // The start point moves against Direction and the end point moves along it. Each end
            // therefore shifts outward by 1000 feet.
            double lengthAtStart = 1000; //in feet
            double lengthAtEnd = 1000; //in feet
            if (curve is Line)
            {
                Line thisLine = curve as Line;
                // Example: the line (0,0,0) to (10,0,0) has direction (1,0,0), so it becomes the
                // bound line (-1000,0,0) to (1010,0,0).
                XYZ newStart = thisLine.get_EndPoint(0) + thisLine.Direction.Negate() * lengthAtStart;
                XYZ newEnd = thisLine.get_EndPoint(1) + thisLine.Direction * lengthAtEnd;
                Line newLine = commandData.Application.Application.Create.NewLineBound(newStart, newEnd);
                return newLine;
            }
            // A curve that is not a Line is returned as the same object, not stretched.
            return curve;
        }
        /// <summary>
        /// Метод проверяет концы стен на возможность пересечения
        /// </summary>
        internal static bool IsWallEndValid(WallEndType wallEndType)
        {
            
            // Only Start and End are accepted; any other WallEndType value makes the allow and
            // disallow calls below do nothing.
            if (wallEndType == WallEndType.Start || wallEndType == WallEndType.End)
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// Метод запрещает пересечение стен на конце
        /// </summary>
        public static void DisallowWallJoinAtEnd(Wall wall, WallEndType endType)
        {
            
            if (IsWallEndValid(endType))
            {
                // The enum's integer value is passed to WallUtils as the end index.
                WallUtils.DisallowWallJoinAtEnd(wall, (int)endType);
            }
        }
        /// <summary>
        /// Метод разрешает пересечение стен на конце
        /// </summary>
        public static void AllowWallJoinAtEnd(Wall wall, WallEndType endType)
        {
            if (IsWallEndValid(endType))
            {
                WallUtils.AllowWallJoinAtEnd(wall, (int)endType);
            }
        }
        /// <summary>
        /// Метод запрещает пересечение стен на обоих концах
        /// </summary>
        internal static void DisallowWallJoinsToWalls(List<Wall> selectedWalls)
        {
            foreach (Wall w in selectedWalls)
            {
                // Both ends of every wall in the list are blocked without checking the end type,
                // so each wall ends up unjoined at start and end.
                WallUtils.DisallowWallJoinAtEnd(w, 0);
                WallUtils.DisallowWallJoinAtEnd(w, 1);
            }
        }
    }
}
