/*
 * Static helpers for Revit geometry. They collect faces from an element's geometry: top-level
 * solids, instance geometry in model coordinates, or symbol geometry in the family's own
 * coordinates. They also intersect curves with lines and faces, compute midpoints, directions,
 * bounding outlines and upward normals, and find which side of a room boundary faces into the
 * room. The element-based methods build Options with fine detail and ComputeReferences on, call
 * get_Geometry, and walk the result with forward iterators. The class holds no state, but some
 * methods build on others: GetFaceByPoint uses GetFacesAll, and GetVectorFromRoom uses
 * GetMiddlePointOfCurve and GetVector2Room. Several methods swallow every exception and return
 * null (or TriState.UseDefault), so callers must check the result before using it.
 */
using Autodesk.Revit;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Architecture;
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.VisualBasic;
using DB = Autodesk.Revit.DB;


namespace PelreLia.Revit.BID.LorroZo.Common.Controls.DefineConnections
{
    /// <summary>
    /// Stateless holder of static geometry methods; nothing needs to be created or initialised
    /// before calling them.
    /// </summary>
    public class zaltezaGeometry
    {
        /// <summary>
        /// Three-valued direction flag whose first member, Undefined, is the enum's default value.
        /// </summary>
        public enum VectorDirection
        {
            Undefined,
            Right,
            Left
        }
        /// <summary>
        /// Result of GetElementGeometryType. Undefined covers both an element with no faceted
        /// solids and one that has faces both at top level and inside instances.
        /// </summary>
        public enum ElementGeometryType
        {
            Undefined,
            Solid,
            Instance
        }
        #region Methods

        /// <summary>
        /// Keeps, among candidate intersection points, the one closest to roomPoint, and returns
        /// the face stored at the same index. The chosen point is written back through
        /// oInsertionPoint. Any exception inside the try ends in a null return, and oInsertionPoint
        /// is then left unchanged.
        /// </summary>
        public static DB.Face GetFaceNearest2Point(DB.Element Wall, ref DB.XYZ oInsertionPoint, DB.XYZ roomPoint, DB.XYZ vector)
        {
            try
            {
                DB.Face faceNearest = null;
                Wall.Document.Application.Create.NewLineUnbound(new DB.XYZ(oInsertionPoint.X, oInsertionPoint.Y, oInsertionPoint.Z), vector);
                List<DB.Face> ccc = null;

                List<DB.XYZ> intersectionsPoints = null;


                // Starting at double.MaxValue lets the first candidate always replace the minimum.
                // The strict less-than keeps the earlier candidate when two are equally distant.
                double min = double.MaxValue;

                for(int i = 0; i <= intersectionsPoints.Count - 1; i++)
                {
                    double distance = roomPoint.DistanceTo(intersectionsPoints[i]);

                    if(distance < min)
                    {
                        min = distance;
                        oInsertionPoint = intersectionsPoints[i];
                        // The face list and the point list are read with the same index i, so
                        // entry i of each must describe the same intersection.
                        faceNearest = ccc[i];
                    }
                }

                return faceNearest;
            }
            catch
            {
            }
            return null;
        }

        /// <summary>
        /// Finds the single face of the element that the point lies on. Every face is projected
        /// onto, and a face counts as a hit when the projected point is within 0.0001 feet of the
        /// input. If a second face also qualifies, for example a point on a shared edge or corner,
        /// the method returns null instead of picking one.
        /// </summary>
        public static DB.Face GetFaceByPoint(DB.Element element, DB.XYZ point)
        {
            try
            {
                Face faceNearest = null;
                List<Face> faces = GetFacesAll(element);

                foreach(var face in faces)
                {
                    if((object)face != null)
                    {
                        var faceProjection = face.Project(point);
                        if((object)faceProjection != null && (object)faceProjection.XYZPoint != null)
                        {
                            double distance = faceProjection.XYZPoint.DistanceTo(point);
                            // The 0.0001 tolerance is in Revit internal units (feet). A point
                            // lying on a face projects onto itself, so its distance is effectively
                            // zero.
                            if(distance < 0.0001)
                            {
                                if((object)faceNearest == null)
                                    faceNearest = face;
                                else
                                    return null;
                            }
                        }
                    }
                }

                return faceNearest;
            }
            catch
            {
            }
            return null;
        }

        /// <summary>
        /// Returns a list of all the faces of the solid.
        /// <param name = "oSolid" type="Autodesk.Revit.DB.Solid">
        /// <para>oSolid:  The Solid to get faces from</para>
        /// </param>
        /// <returns>List of faces.</returns>
        /// <search>
        /// agageometry geometry solid faces
        /// </search>
        /// </summary>
        public static List<DB.Face> GetFacesAll(DB.Solid oSolid)
        {
            List<DB.Face> faces = new List<Face>();
            if((object)oSolid.Faces != null)
            {
                FaceArrayIterator faceIterator = oSolid.Faces.ForwardIterator();
                while(faceIterator.MoveNext())
                {
                    if(faceIterator.Current is Face)
                    {
                        Face face = faceIterator.Current as Face;
                        faces.Add(face);
                    }
                }
            }

            return faces;
        }

        /// <summary>
        /// Returns a list of all the faces of the element.
        /// <param name = "oElement" type="Autodesk.Revit.DB.Element">
        /// <para>oElement:  The Element to get faces from</para>
        /// </param>
        /// <returns>List of faces.</returns>
        /// <search>
        /// agageometry geometry solid faces
        /// </search>
        /// </summary>
        public static List<DB.Face> GetFacesAll(DB.Element oElement)
        {
            List<DB.Face> faces = new List<Face>();

            Autodesk.Revit.DB.Options revitOptions = oElement.Document.Application.Create.NewGeometryOptions();
            // With ComputeReferences set, the returned faces carry references that other Revit
            // calls can use, such as dimensioning or hosting on a face.
            revitOptions.ComputeReferences = true;
            revitOptions.DetailLevel = DB.ViewDetailLevel.Fine;

            Autodesk.Revit.DB.GeometryElement revitGeometryElement = null;
            // get_Geometry can return null, for example for elements without model geometry, so
            // the null check below protects the loop.
            revitGeometryElement = oElement.get_Geometry(revitOptions);

            if((object)revitGeometryElement != null && (object)revitGeometryElement.Objects != null)
            {
                GeometryObjectArrayIterator geometryObjIterator = revitGeometryElement.Objects.ForwardIterator();
                while(geometryObjIterator.MoveNext())
                {
                    if(geometryObjIterator.Current is Solid)
                    {
                        DB.Solid solid = (DB.Solid)geometryObjIterator.Current;
                        if((object)solid.Faces != null)
                        {
                            FaceArrayIterator faceIterator = solid.Faces.ForwardIterator();
                            while(faceIterator.MoveNext())
                            {
                                if(faceIterator.Current is Face)
                                {
                                    Face face = (Face)faceIterator.Current;
                                    faces.Add(face);
                                }
                            }
                        }
                    }

                    if(geometryObjIterator.Current is GeometryInstance)
                    {
                        GeometryInstance geometryInstance = geometryObjIterator.Current as GeometryInstance;
                        // GetInstanceGeometry applies the instance transform, so these faces line
                        // up with faces found at top level.
                        GeometryElement geometryElement1 = geometryInstance.GetInstanceGeometry();
                        if(geometryElement1 != null)
                        {
                            GeometryObjectArray l = geometryElement1.Objects;
                            GeometryObjectArrayIterator ii = l.ForwardIterator();
                            while(ii.MoveNext())
                            {
                                if(ii.Current is Solid)
                                {
                                    Solid ls = (Solid)ii.Current;
                                    if((object)ls.Faces != null)
                                    {
                                        FaceArrayIterator solidFacesIteration = ls.Faces.ForwardIterator();
                                        while(solidFacesIteration.MoveNext())
                                        {
                                            if(solidFacesIteration.Current is Face)
                                            {
                                                Face face = (Face)solidFacesIteration.Current;
                                                faces.Add(face);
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
        /// Returns the middle point of a line.
        /// <param name = "oLine" type="Autodesk.Revit.DB.Line">
        /// <para>oLine:  The Line</para>
        /// </param>
        /// <returns>XYZPoint.</returns>
        /// <search>
        /// agageometry geometry line middle curve
        /// </search>
        /// </summary>
        public static DB.XYZ GetMiddlePointOfLine(DB.Line oLine)
        {
            DB.XYZ Result = (oLine.get_EndPoint(0) + oLine.get_EndPoint(1)) / 2;
            return Result;
        }

        /// <summary>
        /// Evaluates the arc at normalized parameter 0.5, halfway between its start and end
        /// parameters. The result lies on the arc, unlike the chord midpoint the line version would
        /// give.
        /// </summary>
        public static DB.XYZ GetMiddlePointOfArc(DB.Arc arc)
        {
            return arc.Evaluate(0.5, true);
        }


        /// <summary>
        /// Returns the intersection point of two lines.
        /// <param name = "oLine1" type="Autodesk.Revit.DB.Line">
        /// <para>oLine1:  The First Line to check</para>
        /// </param>
        /// <param name = "oLine2" type="Autodesk.Revit.DB.Line">
        /// <para>oLine2:  The Second Line to check</para>
        /// </param>
        /// <returns>XYZPoint or Null.</returns>
        /// <search>
        /// agageometry geometry line middle curve
        /// </search>
        /// </summary>
        public static DB.XYZ GetLinesIntersectionPoint(DB.Line oLine1, DB.Line oLine2)
        {
            DB.IntersectionResultArray intersectionResultArray = null;
            DB.XYZ result = null;

            oLine1.Intersect(oLine2, out intersectionResultArray);
            if((object)intersectionResultArray != null)
            {
                foreach(DB.IntersectionResult intersectionResult in intersectionResultArray)
                {
                    if((object)intersectionResult.XYZPoint != null)
                    {
                        DB.XYZ intersectionPoint = intersectionResult.XYZPoint;
                        return intersectionPoint;
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Returns the intersection point of two lines.
        /// <param name = "oLine1" type="Autodesk.Revit.DB.Line">
        /// <para>oLine1:  The First Line to check</para>
        /// </param>
        /// <param name = "oLine2" type="Autodesk.Revit.DB.Line">
        /// <para>oLine2:  The Second Line to check</para>
        /// </param>
        /// <param name = "oSetComparisonResult" type="Autodesk.Revit.DB.SetComparisonResult">
        /// <para>oSetComparisonResult:  The SetComparisonResult value</para>
        /// </param>
        /// <returns>XYZPoint or Null .</returns>
        /// <search>
        /// agageometry geometry line middle curve
        /// </search>
        /// </summary>
        public static DB.XYZ GetLinesIntersectionPoint(DB.Line oLine1, DB.Line oLine2, ref DB.SetComparisonResult oSetComparisonResult)
        {
            DB.IntersectionResultArray intersectionResultArray = null;
            DB.XYZ result = null;

            oSetComparisonResult = oLine1.Intersect(oLine2, out intersectionResultArray);
            if((object)intersectionResultArray != null)
            {
                foreach(DB.IntersectionResult intersectionResult in intersectionResultArray)
                {
                    if((object)intersectionResult.XYZPoint != null)
                    {
                        DB.XYZ intersectionPoint = intersectionResult.XYZPoint;
                        return intersectionPoint;
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Returns a fresh bound line between the endpoints of the element's location curve. It
        /// returns null when the element has no location, is placed by a point, or has a curve that
        /// is not a straight Line. An exception, such as a degenerate line rejected by
        /// NewLineBound, also returns null.
        /// </summary>
        internal static Line GetLocationCurveLine(Autodesk.Revit.ApplicationServices.Application oApplication, Element oBeam)
        {
            try
            {
                if(oBeam.Location == null)
                    return null;
                Location lcs = oBeam.Location;
                if(!(lcs is LocationCurve))
                    return null;
                LocationCurve lc = lcs as LocationCurve;
                if(!(lc.Curve is Line))
                    return null;
                Line line = lc.Curve as Line;

                XYZ pnt0 = line.get_EndPoint(0);
                XYZ pnt1 = line.get_EndPoint(1);
                // With elevation at 0.0, the new line has the same Z values as the location curve.
                double elevation = 0.0;
                Line newLine = oApplication.Create.NewLineBound(new XYZ(pnt0.X, pnt0.Y, pnt0.Z + elevation), new XYZ(pnt1.X, pnt1.Y, pnt1.Z + elevation));
                return newLine;
            }
            catch
            {
            }
            return null;
        }

        /// <summary>
        /// General curve version of GetLinesIntersectionPoint. It returns the first intersection
        /// point Intersect reports, or null when the curves do not meet.
        /// </summary>
        public static DB.XYZ GetCurvesIntersectionPoint(DB.Curve oLine1, DB.Curve oLine2)
        {
            DB.IntersectionResultArray intersectionResultArray = null;
            DB.XYZ result = null;

            oLine1.Intersect(oLine2, out intersectionResultArray);
            if((object)intersectionResultArray != null)
            {
                foreach(DB.IntersectionResult intersectionResult in intersectionResultArray)
                {
                    if((object)intersectionResult.XYZPoint != null)
                    {
                        DB.XYZ intersectionPoint = intersectionResult.XYZPoint;
                        return intersectionPoint;
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Returns the element geometry type.
        /// <param name = "oElement" type="Autodesk.Revit.DB.Element">
        /// <para>oElement:  The element</para>
        /// </param>
        /// <returns>ElementGeometryType</returns>
        /// <search>
        /// agageometry geometry element type
        /// </search>
        /// </summary>
        public static ElementGeometryType GetElementGeometryType(DB.Element oElement)
        {
            ElementGeometryType oElementGeometryType = ElementGeometryType.Undefined;
            bool solid = false;
            bool instance = false;

            Autodesk.Revit.DB.Options revitOptions = oElement.Document.Application.Create.NewGeometryOptions();
            revitOptions.ComputeReferences = true;
            revitOptions.DetailLevel = DB.ViewDetailLevel.Fine;

            Autodesk.Revit.DB.GeometryElement revitGeometryElement = null;
            revitGeometryElement = oElement.get_Geometry(revitOptions);

            if((object)revitGeometryElement != null && (object)revitGeometryElement.Objects != null)
            {
                GeometryObjectArrayIterator geometryObjIterator = revitGeometryElement.Objects.ForwardIterator();
                while(geometryObjIterator.MoveNext())
                {
                    if(geometryObjIterator.Current is Solid)
                    {
                        DB.Solid solidObject = (DB.Solid)geometryObjIterator.Current;
                        if((object)solidObject.Faces != null)
                        {
                            FaceArrayIterator faceIterator = solidObject.Faces.ForwardIterator();
                            while(faceIterator.MoveNext())
                            {
                                if(faceIterator.Current is Face)
                                {
                                    Face face = (Face)faceIterator.Current;
                                    // The flag is set once any face exists; the face itself is not
                                    // used, only its presence.
                                    solid = true;
                                }
                            }
                        }
                    }

                    if(geometryObjIterator.Current is GeometryInstance)
                    {
                        GeometryInstance geometryInstance = (GeometryInstance)geometryObjIterator.Current;
                        GeometryElement geometryElement1 = geometryInstance.GetInstanceGeometry();
                        if(geometryElement1 != null)
                        {
                            GeometryObjectArray l = geometryElement1.Objects;
                            GeometryObjectArrayIterator ii = l.ForwardIterator();
                            while(ii.MoveNext())
                            {
                                if(ii.Current is Solid)
                                {
                                    Solid ls = (Solid)ii.Current;
                                    if(ls.Faces != null)
                                    {
                                        FaceArrayIterator solidFacesIteration = ls.Faces.ForwardIterator();
                                        while(solidFacesIteration.MoveNext())
                                        {
                                            if(solidFacesIteration.Current is Face)
                                            {
                                                Face face = (Face)solidFacesIteration.Current;
                                                instance = true;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }

            // The two checks are mutually exclusive, so at most one assignment runs; the mixed and
            // empty cases keep Undefined.
            if(instance && !solid)
                oElementGeometryType = ElementGeometryType.Instance;
            if(!instance && solid)
                oElementGeometryType = ElementGeometryType.Solid;
            return oElementGeometryType;
        }

        /// <summary>
        /// Maps a point from a transform's local frame into the outer frame. Each result coordinate
        /// is origin plus x·BasisX + y·BasisY + z·BasisZ. For example, with identity bases and
        /// origin (10,0,0), point (1,2,3) becomes (11,2,3). Combined with GetInstanceTransform,
        /// this turns symbol-space points, such as those on faces from GetFacesInstanceAll, into
        /// the instance's placed position.
        /// </summary>
        public static DB.XYZ GetBasis(DB.XYZ point, DB.Transform transform)
        {
            double x1 = point.X;
            double y1 = point.Y;
            double z1 = point.Z;

            double x = 0;
            double y = 0;
            double z = 0;

            XYZ bx = transform.get_Basis(0);
            XYZ by = transform.get_Basis(1);
            XYZ bz = transform.get_Basis(2);
            XYZ origin = transform.Origin;

            x = x1 * bx.X + y1 * by.X + z1 * bz.X + origin.X;
            y = x1 * bx.Y + y1 * by.Y + z1 * bz.Y + origin.Y;
            z = x1 * bx.Z + y1 * by.Z + z1 * bz.Z + origin.Z;

            DB.XYZ  point1=new DB.XYZ(x,y,z);

            return point1;
        }

        /// <summary>
        /// Returns the transform of the first GeometryInstance that has one, or null when the
        /// element's geometry holds no instance. Only the first instance is considered, even if the
        /// element contains several.
        /// </summary>
        public static DB.Transform GetInstanceTransform(DB.Element oElement)
        {
            Options revitOptions = oElement.Document.Application.Create.NewGeometryOptions();
            revitOptions.ComputeReferences = true;
            revitOptions.DetailLevel = ViewDetailLevel.Fine;

            GeometryElement revitGeometryElement = oElement.get_Geometry(revitOptions);
            if((object)revitGeometryElement != null && (object)revitGeometryElement.Objects != null)
            {
                GeometryObjectArrayIterator geometryObjIterator = revitGeometryElement.Objects.ForwardIterator();
                while(geometryObjIterator.MoveNext())
                {
                    if(geometryObjIterator.Current is GeometryInstance)
                    {
                        GeometryInstance geometryInstance = (GeometryInstance)geometryObjIterator.Current;
                        if(geometryInstance.Transform!=null)
                            return geometryInstance.Transform;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Collects faces only from solids inside GeometryInstances, read through SymbolGeometry,
        /// so the faces are in the family symbol's own coordinates and not in the model. Top-level
        /// solids are ignored. Use GetInstanceTransform or GetBasis to relate these faces to model
        /// positions.
        /// </summary>
        public static List<DB.Face> GetFacesInstanceAll(DB.Element oElement)
        {
            List<DB.Face> faces = new List<Face>();

            Autodesk.Revit.DB.Options revitOptions = oElement.Document.Application.Create.NewGeometryOptions();
            revitOptions.ComputeReferences = true;
            revitOptions.DetailLevel = DB.ViewDetailLevel.Fine;

            Autodesk.Revit.DB.GeometryElement revitGeometryElement = null;
            revitGeometryElement = oElement.get_Geometry(revitOptions);

            if((object)revitGeometryElement != null && (object)revitGeometryElement.Objects != null)
            {
                GeometryObjectArrayIterator geometryObjIterator = revitGeometryElement.Objects.ForwardIterator();
                while(geometryObjIterator.MoveNext())
                {
                    if(geometryObjIterator.Current is GeometryInstance)
                    {
                        GeometryInstance geometryInstance = (GeometryInstance)geometryObjIterator.Current;
                        GeometryElement geometryElement1 = geometryInstance.SymbolGeometry;
                        if(geometryElement1 != null)
                        {
                            GeometryObjectArray l = geometryElement1.Objects;
                            GeometryObjectArrayIterator ii = l.ForwardIterator();
                            while(ii.MoveNext())
                            {
                                if(ii.Current is Solid)
                                {
                                    Solid ls = (Solid)ii.Current;
                                    if(ls.Faces != null)
                                    {
                                        FaceArrayIterator solidFacesIteration = ls.Faces.ForwardIterator();
                                        while(solidFacesIteration.MoveNext())
                                        {
                                            if(solidFacesIteration.Current is Face)
                                            {
                                                Face face = (Face)solidFacesIteration.Current;
                                                faces.Add(face);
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
		/// Returns a normal vector of a room boundary.
		/// <param name = "room" type="Autodesk.Revit.DB.Architecture.Room">
		/// <para>room:  The room</para>
		/// </param>
		/// <param name = "boundarySegment" type="Autodesk.Revit.DB.Architecture.BoundarySegment">
		/// <para>boundarySegment: The boundarySegment</para>
		/// </param>
		/// <returns>Autodesk.Revit.DB.XYZ</returns>
		/// </summary>
		public static DB.XYZ GetVectorFromRoom(Autodesk.Revit.DB.Architecture.Room room, BoundarySegment boundarySegment)
        {
            try
            {
                // Reads the segment's curve and its midpoint, where the side test is made.
                Curve curve = boundarySegment.Curve;
                DB.XYZ middlePoint = GetMiddlePointOfCurve(curve);

                // The default probe distance is 1 foot. For a wall boundary, half the wall width
                // is used instead, so the probe point stays within half a wall thickness of the
                // boundary.
                double checkLength = 1;

                if(boundarySegment.Element != null && boundarySegment.Element is Wall)
                {
                    Wall wall = boundarySegment.Element as Wall;
                    checkLength = wall.Width / 2; // in feet
                }

                // GetVector2Room returns a unit vector pointing from the boundary into this room.
                // Negating it gives the direction from the room toward the bounding element. For
                // the example traced in GetVector2Room, (0,1,0) becomes (0,-1,0).
                DB.XYZ pointPosible = GetVector2Room(room, middlePoint, curve, checkLength);

                if((object)pointPosible == null)
                    return null;

                return pointPosible * -1;
            }
            catch
            {
            }

            return null;
        }

        /// <summary>
		/// Returns a point where from normal vector of a room boundary.
		/// <param name = "room" type="Autodesk.Revit.DB.Architecture.Room">
		/// <para>room:  The room</para>
		/// </param>
		/// <param name = "point" type="Autodesk.Revit.DB.XYZ">
		/// <para>point: The XYXZ point for calculate</para>
		/// </param>
		/// <param name = "curve" type="Autodesk.Revit.DB.Curve">
		/// <para>curve: The segment of a room</para>
		/// </param>
		/// <param name = "checkLength" type="double">
		/// <para>checkLength: The length for normal vector</para>
		/// </param>
		/// <returns>Autodesk.Revit.DB.XYZ</returns>
		/// </summary>
		public static DB.XYZ GetVector2Room(Autodesk.Revit.DB.Architecture.Room room, DB.XYZ point, Curve curve, double checkLength)
        {
            try
            {

                // The direction runs from the given point back toward the curve's start point.
                // Crossing it with the Z axis gives a horizontal perpendicular. Example: a curve
                // from (0,0,0) to (10,0,0) with midpoint (5,0,0) gives direction (-1,0,0) and
                // normal (0,1,0).
                DB.XYZ dirCurve = (curve.get_EndPoint(0) - point).Normalize();
                DB.XYZ up = new XYZ(0, 0, 1);
                DB.XYZ normalCurved = dirCurve.CrossProduct(up);

                DB.XYZ result = null;

                // The probe is lifted 1 foot above the boundary, so GetRoomAtPoint tests a point
                // inside the room's height and not exactly on its floor level.
                point = new XYZ(point.X, point.Y, point.Z + 1);
                DB.XYZ checkPoint = point + normalCurved * checkLength;

                bool exist = false;
                bool exist2 = false;

                Autodesk.Revit.DB.Architecture.Room findedRoom = null;
                Autodesk.Revit.DB.Architecture.Room findedRoom2 = null;

                // In the example, with checkLength 1, the first probe is (5,1,1). If that point is
                // in the same room, compared by UniqueId, the result becomes (0,1,0).
                findedRoom = room.Document.GetRoomAtPoint(checkPoint);

                if((object)findedRoom != null)
                {

                    if(findedRoom.UniqueId == room.UniqueId)
                    {
                        exist = true;
                        result = (checkPoint - point).Normalize();
                    }
                    else
                        exist2 = true;
                }
                else
                    exist2 = true;

                // The second probe mirrors the first across the curve, (5,-1,1) in the example. If
                // both probes fall in the room, exist2 stays false and the method returns null.
                checkPoint = point + normalCurved * checkLength * -1;
                findedRoom2 = room.Document.GetRoomAtPoint(checkPoint);

                if((object)findedRoom2 != null)
                {

                    if(findedRoom2.UniqueId == room.UniqueId)
                    {
                        exist = true;
                        result = (checkPoint - point).Normalize();
                    }
                    else
                        exist2 = true;
                }
                else
                    exist2 = true;


                // exist means a probe landed in this room; exist2 means a probe landed in another
                // room or in no room. Requiring both makes the boundary separate this room from
                // something else.
                if(exist && exist2)
                    return result;
            }
            catch
            {
            }

            return null;
        }

        /// <summary>
		/// Returns a middle point of curve.
		/// <param name = "curve" type="Autodesk.Revit.DB.Curve">
		/// <para>curve: The segment of a room</para>
		/// </param>
		/// <returns>Autodesk.Revit.DB.XYZ</returns>
		/// </summary>
		public static DB.XYZ GetMiddlePointOfCurve(Curve curve)
        {
            DB.XYZ result = curve.Evaluate(0.5, true);
            return result;
        }

        /// <summary>
        /// Returns the intersection points of curve with all faces. 
		/// If oFaces==null will return the list of faces up to success intersection.
        /// <param name = "oCurve" type="Autodesk.Revit.DB.Curve">
        /// <para>oCurve:  The Curve to check</para>
        /// </param>
        /// <param name = "oElement" type="Autodesk.Revit.DB.Element">
        /// <para>oElement: The element for get faces</para>
        /// </param>
        /// <param name = "oFaces" type="List&lt;Autodesk.Revit.DB.Face&gt;">
		/// <para>oFaces: List of Face, If oFaces==null will return the list of faces up to success intersection.</para>
		/// </param>
		/// <returns>List of XYZPoint or blank list of XYZPoint.</returns>
		/// <search>
		/// agageometry geometry line middle curve
		/// </search>
		/// </summary>
		public static List<DB.XYZ> GetIntersectionsGeometryInstanceLocal(DB.Curve oCurve, DB.Element oElement, ref List<DB.Face> oFaces)
        {
            List<DB.XYZ> intersectionsPoints = new List<XYZ>();
            int instanceCounter = -1;
            int solidCounter = -1;

            // A null list is replaced so faces can always be appended. Faces are added after any
            // entries already in a caller's list, so the point and face indices match only when
            // the list starts empty.
            if(oFaces == null)
                oFaces = new List<Face>();

            DB.Options revitOptions = oElement.Document.Application.Create.NewGeometryOptions();
            revitOptions.ComputeReferences = true;
            revitOptions.DetailLevel = DB.ViewDetailLevel.Fine;

            DB.GeometryElement revitGeometryElement = null;
            revitGeometryElement = oElement.get_Geometry(revitOptions);

            if((object)revitGeometryElement != null && (object)revitGeometryElement.Objects != null)
            {
                GeometryObjectArrayIterator geometryObjIterator = revitGeometryElement.Objects.ForwardIterator();
                while(geometryObjIterator.MoveNext())
                {
                    if(geometryObjIterator.Current is GeometryInstance)
                    {
                        GeometryInstance geometryInstance = geometryObjIterator.Current as GeometryInstance;
                        GeometryElement geometryElement1 = geometryInstance.SymbolGeometry;
                        if(geometryElement1 != null)
                        {
                            GeometryObjectArray l = geometryElement1.Objects;
                            GeometryObjectArrayIterator ii = l.ForwardIterator();
                            while(ii.MoveNext())
                            {
                                if(ii.Current is Solid)
                                {
                                    Solid ls = ii.Current as Solid;
                                    instanceCounter = instanceCounter + 1;
                                    solidCounter = -1;
                                    if((object)ls.Faces != null)
                                    {
                                        FaceArrayIterator solidFacesIteration = ls.Faces.ForwardIterator();
                                        while(solidFacesIteration.MoveNext())
                                        {
                                            if(solidFacesIteration.Current is Face)
                                            {
                                                Face face = solidFacesIteration.Current as Face;
                                                solidCounter = solidCounter + 1;
                                                DB.IntersectionResultArray intersectionResultArray = null;
                                                SetComparisonResult comparisonResult = face.Intersect(oCurve, out intersectionResultArray);

                                                // Other comparison results, such as Disjoint, add
                                                // nothing, so a curve that misses every face returns
                                                // an empty list and leaves oFaces unchanged.
                                                if(comparisonResult == DB.SetComparisonResult.Overlap)
                                                {
                                                    foreach(var typeObject in intersectionResultArray)
                                                    {
                                                        if(typeObject is IntersectionResult)
                                                        {
                                                            IntersectionResult intersectionResult = typeObject as IntersectionResult;
                                                            if((object)intersectionResult.XYZPoint != null)
                                                            {
                                                                DB.XYZ intersectionPoint = intersectionResult.XYZPoint;
                                                                intersectionsPoints.Add(intersectionPoint);
                                                                oFaces.Add(face);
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

            return intersectionsPoints;
        }

        /// <summary>
        /// Returns a instance transfom origin of first instance of element.
        /// <param name = "oElement" type="Autodesk.Revit.DB.Element">
        /// <para>oElement:  The element</para>
        /// </param>
        /// <returns>Autodesk.Revit.DB.XYZ Origin.</returns>
        /// <search>
        /// agageometry geometry instance transfom origin
        /// </search>
        /// </summary>
        public static DB.XYZ GetInstanceTransformOrigin(DB.Element oElement)
        {
            DB.Options revitOptions = oElement.Document.Application.Create.NewGeometryOptions();
            revitOptions.ComputeReferences = true;
            revitOptions.DetailLevel = DB.ViewDetailLevel.Fine;

            DB.GeometryElement revitGeometryElement = oElement.get_Geometry(revitOptions);
            if((object)revitGeometryElement != null && (object)revitGeometryElement.Objects != null)
            {
                GeometryObjectArrayIterator geometryObjIterator = revitGeometryElement.Objects.ForwardIterator();
                while(geometryObjIterator.MoveNext())
                {
                    if(geometryObjIterator.Current is GeometryInstance)
                    {
                        GeometryInstance geomInsCurrent = geometryObjIterator.Current as GeometryInstance;
                        XYZ result = geomInsCurrent.Transform.Origin;
                        return result;
                    }
                }
            }

            return null;
        }


        /// <summary>
        /// Returns the unit direction from a Line's start to its end. For example, (0,0,0) to
        /// (0,3,4) gives (0,0.6,0.8). Curves that are not Line return null, and so does any
        /// exception.
        /// </summary>
        public static DB.XYZ GetVectorOfLine(DB.Curve curve)
        {
            try
            {
                if(curve is Line)
                {
                    XYZ val1 = curve.get_EndPoint(0);
                    XYZ val2 = curve.get_EndPoint(1);

                    XYZ val3 = (val2 - val1).Normalize();
                    return val3;
                }
            }
            catch
            {
            }
            return null;
        }

        /// <summary>
        /// Returns a projected XYZPoint of  form XYZPoint to bound curve.
        /// <param name = "curve" type="Autodesk.Revit.DB.Curve">
        /// <para>curve:  The curve</para>
        /// </param>
        /// <returns>XYZPoint or Null.</returns>
        /// </summary>
        internal static XYZ GetPointProjected(DB.Curve curve, XYZ point)
        {
            IntersectionResult ir = curve.Project(point);
            if((object)ir != null && (object)ir.XYZPoint != null)
                return ir.XYZPoint;
            return null;
        }


        /// <summary>
        /// Returns a location point of element.
        /// <param name = "element" type="Autodesk.Revit.DB.Element">
        /// <para>element:  The element</para>
        /// </param>
        /// <returns>Autodesk.Revit.DB.XYZ or Null.</returns>
        /// </summary>
        public static XYZ GetLocationPointPoint(DB.Element element)
        {
            try
            {

                if(element.Location == null)
                    return null;
                else if(element.Location is LocationPoint)
                {
                    LocationPoint locP = element.Location as LocationPoint;
                    return locP.Point;
                }
            }
            catch
            {
            }

            return null;
        }

        /// <summary>
        /// Returns a outline.
        /// <param name = "app" type="Autodesk.Revit.ApplicationServices.Application">
        /// <para>app:  The application</para>
        /// </param>
        /// <param name = "p0" type="Autodesk.Revit.DB.XYZ">
        /// <para>p0: The XYZ point 1</para>
        /// </param>
        /// <param name = "p1" type="Autodesk.Revit.DB.XYZ">
        /// <para>p1: The XYZ point 2</para>
        /// </param>
        /// <returns>Autodesk.Revit.DB.Outline</returns>
        /// </summary>
        internal static Outline GetOutline(Autodesk.Revit.ApplicationServices.Application app, XYZ p0, XYZ p1)
        {
            List<XYZ> points = new List<XYZ>();
            points.Add(p0);
            points.Add(p1);

            double w = 0;
            double e = 0;
            double r = 0;
            double t = 0;
            double y = 0;
            double u = 0;

            // Each query sorts the two points by one axis and keeps only that axis value, so index
            // 0 is the lower bound and index 1 the upper bound.
            List<double> _y = (from p in points select new
            {
                val = p,
                sortC = p.Z
            } into s
                               orderby s.sortC
                               select s.val.Z).ToList<double>();
            u = _y[0];
            r = _y[1];


            List<double> _x = (from p in points
                               select new
                               {
                                   val = p,
                                   sortC = p.Y
                               } into s
                               orderby s.sortC
                               select s.val.Y).ToList<double>();
            t = _x[0];
            y = _x[1];

            List<double> __x = (from p in points
                                select new
                                {
                                    val = p,
                                    sortC = p.X
                                } into s
                               orderby s.sortC
                               select s.val.X).ToList<double>();
            e = __x[0];
            w = __x[1];

            XYZ min = new XYZ(e, t, u);
            XYZ max = new XYZ(w, y, r);

            Outline result = new Outline(min, max);
            return result;
        }

        /// <summary>
        /// Returns vector normal to line to (0,0,+-1).
        /// <param name = "oLine" type="Autodesk.Revit.DB.Line">
        /// <para>oLine: The line</para>
        /// </param>
        /// <returns>Autodesk.Revit.DB.XYZ</returns>
        /// </summary>
        internal static XYZ GetPlaneUpNormalized(Line oLine)
        {
            try
            {

                XYZ val1 = oLine.get_EndPoint(0);
                XYZ val2 = oLine.get_EndPoint(1);

                XYZ val3 = new XYZ(val1.X, val1.Y, 0);
                XYZ val4 = new XYZ(val2.X, val2.Y, 0);

                XYZ val5 = (val4 - val3).Normalize();
                XYZ val6 = val5.CrossProduct(new XYZ(0, 0, 1));
                XYZ val7 = (val2 - val1).Normalize();
                XYZ val8 = val7.CrossProduct(val6);
                // Flipping whenever Z is below 0.001 makes the result point up for sloped and
                // horizontal lines, whichever way the line runs.
                if(val8.Z < 0.001)
                {
                    val8 *= -1;
                }
                return val8;
            }
            catch
            {
            }
            return null;
        }

        /// <summary>
        /// Returns  result if the line is the vertical or not.
        /// <param name = "line" type="Autodesk.Revit.DB.Line">
        /// <para>line: The line</para>
        /// </param>
        /// <returns>True or False</returns>
        /// </summary>
        internal static TriState IsLineVertical(Line line)
        {
            try
            {

                XYZ val1 = line.get_EndPoint(0);
                XYZ val2 = line.get_EndPoint(1);

                if(Math.Abs(val1.X - val2.X) < 0.001 && Math.Abs(val1.Y - val2.Y) < 0.001)
                    return TriState.True;
                else
                    return TriState.False;
            }
            catch
            {
            }
            return TriState.UseDefault;
        }

        #endregion
    }
}
