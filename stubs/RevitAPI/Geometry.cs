// Stand-in of the CAD host's API (Autodesk.Revit.DB): points, vectors, transforms and curves with
// real vector maths, in internal units (feet, radians).
using System;
using System.Collections.Generic;
using System.Globalization;

namespace Autodesk.Revit.DB
{
    public abstract class APIObject : IDisposable
    {
        public virtual bool IsReadOnly { get { return false; } }
        /// <summary>
        /// Dispose does nothing here, whereas in the host it releases the object's native
        /// resources.
        /// </summary>
        public void Dispose() { }
    }

    public class XYZ
    {
        public const double Tolerance = 1e-9;
        private readonly double x, y, z;

        public XYZ() { }
        public XYZ(double x, double y, double z) { this.x = x; this.y = y; this.z = z; }

        public double X { get { return x; } }
        public double Y { get { return y; } }
        public double Z { get { return z; } }
        /// <summary>
        /// Any index other than 0 or 1 reads Z here, where the host throws for an index outside 0
        /// to 2.
        /// </summary>
        public double this[int index] { get { return index == 0 ? x : index == 1 ? y : z; } }

        public static XYZ Zero { get { return new XYZ(0, 0, 0); } }
        public static XYZ BasisX { get { return new XYZ(1, 0, 0); } }
        public static XYZ BasisY { get { return new XYZ(0, 1, 0); } }
        public static XYZ BasisZ { get { return new XYZ(0, 0, 1); } }

        public static XYZ operator +(XYZ a, XYZ b) { return new XYZ(a.x + b.x, a.y + b.y, a.z + b.z); }
        public static XYZ operator -(XYZ a, XYZ b) { return new XYZ(a.x - b.x, a.y - b.y, a.z - b.z); }
        public static XYZ operator -(XYZ a) { return new XYZ(-a.x, -a.y, -a.z); }
        public static XYZ operator *(XYZ a, double d) { return new XYZ(a.x * d, a.y * d, a.z * d); }
        public static XYZ operator *(double d, XYZ a) { return a * d; }
        public static XYZ operator /(XYZ a, double d) { return new XYZ(a.x / d, a.y / d, a.z / d); }

        public XYZ Add(XYZ o) { return this + o; }
        public XYZ Subtract(XYZ o) { return this - o; }
        public XYZ Multiply(double d) { return this * d; }
        public XYZ Divide(double d) { return this / d; }
        public XYZ Negate() { return -this; }
        public double DotProduct(XYZ o) { return x * o.x + y * o.y + z * o.z; }
        public XYZ CrossProduct(XYZ o) { return new XYZ(y * o.z - z * o.y, z * o.x - x * o.z, x * o.y - y * o.x); }
        public double TripleProduct(XYZ m, XYZ n) { return DotProduct(m.CrossProduct(n)); }
        public double GetLength() { return Math.Sqrt(x * x + y * y + z * z); }
        public bool IsZeroLength() { return GetLength() < Tolerance; }
        public bool IsUnitLength() { return Math.Abs(GetLength() - 1) < 1e-9; }
        public XYZ Normalize() { double l = GetLength(); return l < Tolerance ? new XYZ(0, 0, 0) : this / l; }
        public double DistanceTo(XYZ o) { return (this - o).GetLength(); }
        public bool IsAlmostEqualTo(XYZ o) { return IsAlmostEqualTo(o, 1e-9); }
        public bool IsAlmostEqualTo(XYZ o, double tolerance) { return DistanceTo(o) <= tolerance; }

        /// <summary>Unsigned angle to the other vector, 0..PI.</summary>
        public double AngleTo(XYZ o)
        {
            double l = GetLength() * o.GetLength();
            if (l < Tolerance) return 0;
            double c = Math.Max(-1, Math.Min(1, DotProduct(o) / l));
            return Math.Acos(c);
        }

        /// <summary>Angle to the other vector turning counter-clockwise about the normal, 0..2PI.</summary>
        public double AngleOnPlaneTo(XYZ o, XYZ normal)
        {
            double a = AngleTo(o);
            return CrossProduct(o).DotProduct(normal) < 0 ? 2 * Math.PI - a : a;
        }

        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture, "({0:0.000000000}, {1:0.000000000}, {2:0.000000000})", x, y, z);
        }
    }

    public class UV
    {
        private readonly double u, v;
        public UV() { }
        public UV(double u, double v) { this.u = u; this.v = v; }
        public double U { get { return u; } }
        public double V { get { return v; } }
        public static UV operator +(UV a, UV b) { return new UV(a.u + b.u, a.v + b.v); }
        public static UV operator -(UV a, UV b) { return new UV(a.u - b.u, a.v - b.v); }
        public static UV operator *(UV a, double d) { return new UV(a.u * d, a.v * d); }
        public static UV operator /(UV a, double d) { return new UV(a.u / d, a.v / d); }
        public double DistanceTo(UV o) { return Math.Sqrt((u - o.u) * (u - o.u) + (v - o.v) * (v - o.v)); }
        public bool IsAlmostEqualTo(UV o) { return DistanceTo(o) < 1e-9; }
        public override string ToString() { return string.Format(CultureInfo.InvariantCulture, "({0:0.000000000}, {1:0.000000000})", u, v); }
    }

    public partial class Transform : APIObject
    {
        public XYZ Origin { get; set; }
        public XYZ BasisX { get; set; }
        public XYZ BasisY { get; set; }
        public XYZ BasisZ { get; set; }

        public Transform(Transform source)
        {
            Origin = source.Origin; BasisX = source.BasisX; BasisY = source.BasisY; BasisZ = source.BasisZ;
        }

        private Transform() { Origin = XYZ.Zero; BasisX = XYZ.BasisX; BasisY = XYZ.BasisY; BasisZ = XYZ.BasisZ; }

        public static Transform Identity { get { return new Transform(); } }
        /// <summary>
        /// As with the XYZ indexer, any index other than 0 or 1 gives BasisZ here.
        /// </summary>
        public XYZ get_Basis(int index) { return index == 0 ? BasisX : index == 1 ? BasisY : BasisZ; }

        public static Transform get_Translation(XYZ vector) { return CreateTranslation(vector); }
        public static Transform CreateTranslation(XYZ vector) { Transform t = new Transform(); t.Origin = vector; return t; }

        public static Transform get_Rotation(XYZ origin, XYZ axis, double angle) { return CreateRotationAtPoint(axis, angle, origin); }
        public static Transform CreateRotation(XYZ axis, double angle) { return CreateRotationAtPoint(axis, angle, XYZ.Zero); }

        /// <summary>Rotation by the right-hand rule about the axis through the origin point.</summary>
        public static Transform CreateRotationAtPoint(XYZ axis, double angle, XYZ origin)
        {
            XYZ k = axis.Normalize();
            Transform t = new Transform();
            t.BasisX = Rodrigues(XYZ.BasisX, k, angle);
            t.BasisY = Rodrigues(XYZ.BasisY, k, angle);
            t.BasisZ = Rodrigues(XYZ.BasisZ, k, angle);
            t.Origin = origin - t.OfVector(origin);
            return t;
        }

        private static XYZ Rodrigues(XYZ v, XYZ k, double angle)
        {
            double c = Math.Cos(angle), s = Math.Sin(angle);
            return v * c + k.CrossProduct(v) * s + k * (k.DotProduct(v) * (1 - c));
        }

        public XYZ OfPoint(XYZ p) { return Origin + OfVector(p); }
        public XYZ OfVector(XYZ v) { return BasisX * v.X + BasisY * v.Y + BasisZ * v.Z; }

        public Transform Multiply(Transform right)
        {
            Transform t = new Transform();
            t.BasisX = OfVector(right.BasisX); t.BasisY = OfVector(right.BasisY); t.BasisZ = OfVector(right.BasisZ);
            t.Origin = OfPoint(right.Origin);
            return t;
        }

        public static Transform operator *(Transform a, Transform b) { return a.Multiply(b); }

        public Transform Inverse
        {
            get
            {
                // Orthonormal bases: the inverse rotation is the transpose.
                Transform t = new Transform();
                t.BasisX = new XYZ(BasisX.X, BasisY.X, BasisZ.X);
                t.BasisY = new XYZ(BasisX.Y, BasisY.Y, BasisZ.Y);
                t.BasisZ = new XYZ(BasisX.Z, BasisY.Z, BasisZ.Z);
                t.Origin = -t.OfVector(Origin);
                return t;
            }
        }

        public bool IsIdentity { get { return Origin.IsZeroLength() && BasisX.IsAlmostEqualTo(XYZ.BasisX) && BasisY.IsAlmostEqualTo(XYZ.BasisY) && BasisZ.IsAlmostEqualTo(XYZ.BasisZ); } }
    }

    public enum SetComparisonResult { Disjoint = 1, Overlap = 2, Subset = 4, Superset = 8, Equal = 16, RightEmpty = 32 }

    public class IntersectionResult : APIObject
    {
        public XYZ XYZPoint { get; set; }
        public UV UVPoint { get; set; }
        public double Parameter { get; set; }
        public double Distance { get; set; }
    }

    public class IntersectionResultArray : APIObject, IEnumerable<IntersectionResult>
    {
        private readonly List<IntersectionResult> items = new List<IntersectionResult>();
        public int Size { get { return items.Count; } }
        public bool IsEmpty { get { return items.Count == 0; } }
        public IntersectionResult get_Item(int index) { return items[index]; }
        [System.Runtime.CompilerServices.IndexerName("ItemAt")]
        public IntersectionResult this[int index] { get { return items[index]; } }
        public void Append(IntersectionResult r) { items.Add(r); }
        public IEnumerator<IntersectionResult> GetEnumerator() { return items.GetEnumerator(); }
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() { return items.GetEnumerator(); }
    }

    public abstract class GeometryObject : APIObject
    {
        /// <summary>
        /// Always true here; in the host, Visibility is an enumeration describing how the object
        /// shows, not a flag.
        /// </summary>
        public bool Visibility { get { return true; } }
    }

    public abstract class Curve : GeometryObject
    {
        public abstract XYZ get_EndPoint(int index);
        public XYZ GetEndPoint(int index) { return get_EndPoint(index); }
        public abstract double Length { get; }
        public double ApproximateLength { get { return Length; } }
        public virtual bool IsBound { get { return true; } }
        public virtual bool IsCyclic { get { return false; } }

        /// <summary>The point at a parameter; normalized runs 0..1 from the start to the end.</summary>
        public abstract XYZ Evaluate(double parameter, bool normalized);
        public abstract Curve CreateTransformed(Transform transform);
        public Curve get_Transformed(Transform transform) { return CreateTransformed(transform); }
        public abstract IList<XYZ> Tessellate();
        public abstract Curve CreateReversed();
        public Curve Clone() { return CreateTransformed(Transform.Identity); }

        public abstract IntersectionResult Project(XYZ point);
        public double Distance(XYZ point) { return Project(point).Distance; }

        public virtual SetComparisonResult Intersect(Curve curve)
        {
            IntersectionResultArray r;
            return Intersect(curve, out r);
        }

        /// <summary>
        /// The result comes from crossing the chords of both tessellations, so arc crossings are
        /// chord points near the true arc. Only Disjoint or Overlap come back: segments lying along
        /// each other have no single crossing and count as Disjoint, where the host reports Equal,
        /// Subset or Superset.
        /// </summary>
        public virtual SetComparisonResult Intersect(Curve curve, out IntersectionResultArray results)
        {
            results = new IntersectionResultArray();
            IList<XYZ> a = Tessellate(), b = curve.Tessellate();
            for (int i = 0; i + 1 < a.Count; i++)
                for (int j = 0; j + 1 < b.Count; j++)
                {
                    XYZ p = Line.SegmentIntersection(a[i], a[i + 1], b[j], b[j + 1]);
                    if (p != null && !ContainsPoint(results, p))
                        results.Append(new IntersectionResult { XYZPoint = p, Parameter = Project(p).Parameter });
                }
            return results.IsEmpty ? SetComparisonResult.Disjoint : SetComparisonResult.Overlap;
        }

        private static bool ContainsPoint(IntersectionResultArray results, XYZ p)
        {
            foreach (IntersectionResult r in results) if (r.XYZPoint.IsAlmostEqualTo(p, 1e-6)) return true;
            return false;
        }
    }

    public partial class Line : Curve
    {
        private XYZ p0, p1;
        private bool bound = true;
        internal Line(XYZ p0, XYZ p1) { this.p0 = p0; this.p1 = p1; }

        public static Line CreateBound(XYZ p0, XYZ p1) { return new Line(p0, p1); }

        /// <summary>An unbound line through the origin along the direction; here a segment a hundred thousand feet each way.</summary>
        public static Line CreateUnbound(XYZ origin, XYZ direction)
        {
            XYZ d = direction.Normalize() * 1e5;
            return new Line(origin - d, origin + d, false);
        }

        private Line(XYZ p0, XYZ p1, bool bound) { this.p0 = p0; this.p1 = p1; this.bound = bound; }
        public override bool IsBound { get { return bound; } }

        /// <summary>Makes the line unbound through its start point (a hundred thousand feet each way).</summary>
        public void MakeUnbound()
        {
            XYZ o = p0, d = (p1 - p0).Normalize() * 1e5;
            p0 = o - d; p1 = o + d; bound = false;
        }
        public override XYZ get_EndPoint(int index) { return index == 0 ? p0 : p1; }
        public override double Length { get { return p0.DistanceTo(p1); } }
        public XYZ Direction { get { return (p1 - p0).Normalize(); } }
        public XYZ Origin { get { return bound ? p0 : (p0 + p1) / 2; } }
        /// <summary>
        /// For an unbound line, the raw parameter counts from the end 100,000 feet behind the
        /// origin, not from the origin as in the host.
        /// </summary>
        public override XYZ Evaluate(double parameter, bool normalized) { return p0 + (p1 - p0) * (normalized ? parameter : parameter / Math.Max(Length, 1e-12)); }
        public override Curve CreateTransformed(Transform t) { return new Line(t.OfPoint(p0), t.OfPoint(p1), bound); }
        public override IList<XYZ> Tessellate() { return new List<XYZ> { p0, p1 }; }
        public override Curve CreateReversed() { return new Line(p1, p0); }

        public override IntersectionResult Project(XYZ point)
        {
            XYZ d = p1 - p0;
            double len2 = d.DotProduct(d);
            // The projection is clamped to the stored ends, which for an unbound line lie 100,000
            // feet from the origin; the host projects onto the whole infinite line.
            double t = len2 < 1e-18 ? 0 : Math.Max(0, Math.Min(1, (point - p0).DotProduct(d) / len2));
            XYZ q = p0 + d * t;
            return new IntersectionResult { XYZPoint = q, Parameter = t * Math.Sqrt(len2), Distance = q.DistanceTo(point) };
        }

        /// <summary>The meeting point of two segments in space, or null.</summary>
        internal static XYZ SegmentIntersection(XYZ a0, XYZ a1, XYZ b0, XYZ b1)
        {
            XYZ da = a1 - a0, db = b1 - b0, r = a0 - b0;
            double aa = da.DotProduct(da), bb = db.DotProduct(db), ab = da.DotProduct(db), ar = da.DotProduct(r), br = db.DotProduct(r);
            double den = aa * bb - ab * ab;
            if (Math.Abs(den) < 1e-12) return null;
            double s = (ab * br - bb * ar) / den, t = (aa * br - ab * ar) / den;
            if (s < -1e-9 || s > 1 + 1e-9 || t < -1e-9 || t > 1 + 1e-9) return null;
            XYZ pa = a0 + da * s, pb = b0 + db * t;
            return pa.DistanceTo(pb) < 1e-6 ? pa : null;
        }
    }

    public partial class Arc : Curve
    {
        private readonly XYZ center, xDir, yDir;
        private readonly double radius, start, end;

        internal Arc(XYZ center, double radius, double start, double end, XYZ xDir, XYZ yDir)
        {
            this.center = center; this.radius = radius; this.start = start; this.end = end;
            this.xDir = xDir.Normalize(); this.yDir = yDir.Normalize();
        }

        /// <summary>The arc through three points: from end0 through the point on the arc to end1.</summary>
        public static Arc Create(XYZ end0, XYZ end1, XYZ pointOnArc)
        {
            XYZ a = end0 - pointOnArc, b = end1 - pointOnArc;
            XYZ n = a.CrossProduct(b);
            // Three collinear points make n zero, so the division gives NaN coordinates, where the
            // host throws.
            XYZ c = pointOnArc + (b * a.DotProduct(a) - a * b.DotProduct(b)).CrossProduct(n) / (2 * n.DotProduct(n));
            XYZ normal = (end0 - c).CrossProduct(pointOnArc - c).Normalize();
            XYZ x = (end0 - c).Normalize();
            XYZ y = normal.CrossProduct(x);
            double r = end0.DistanceTo(c);
            double e = Angle(end1 - c, x, y);
            return new Arc(c, r, 0, e <= 0 ? e + 2 * Math.PI : e, x, y);
        }

        public static Arc Create(XYZ center, double radius, double startAngle, double endAngle, XYZ xAxis, XYZ yAxis)
        {
            return new Arc(center, radius, startAngle, endAngle, xAxis, yAxis);
        }

        private static double Angle(XYZ v, XYZ x, XYZ y) { return Math.Atan2(v.DotProduct(y), v.DotProduct(x)); }

        public XYZ Center { get { return center; } }
        public double Radius { get { return radius; } }
        public XYZ Normal { get { return xDir.CrossProduct(yDir); } }
        public XYZ XDirection { get { return xDir; } }
        public XYZ YDirection { get { return yDir; } }
        private XYZ At(double angle) { return center + xDir * (radius * Math.Cos(angle)) + yDir * (radius * Math.Sin(angle)); }
        public override XYZ get_EndPoint(int index) { return At(index == 0 ? start : end); }
        public override double Length { get { return radius * Math.Abs(end - start); } }
        public override XYZ Evaluate(double parameter, bool normalized) { return At(normalized ? start + (end - start) * parameter : start + parameter / radius); }
        public override Curve CreateTransformed(Transform t) { return new Arc(t.OfPoint(center), radius, start, end, t.OfVector(xDir), t.OfVector(yDir)); }
        public override Curve CreateReversed() { return Create(get_EndPoint(1), get_EndPoint(0), Evaluate(0.5, true)); }

        public override IList<XYZ> Tessellate()
        {
            List<XYZ> points = new List<XYZ>();
            // A fixed 32 chords (33 points) for any arc, where the host's tessellation depends on
            // the arc's size and curvature.
            int n = 32;
            for (int i = 0; i <= n; i++) points.Add(At(start + (end - start) * i / n));
            return points;
        }

        public override IntersectionResult Project(XYZ point)
        {
            XYZ v = point - center;
            double a = Angle(v, xDir, yDir);
            while (a < start) a += 2 * Math.PI;
            while (a > start + 2 * Math.PI) a -= 2 * Math.PI;
            if (a > end) a = (a - end) < (start + 2 * Math.PI - a) ? end : start;
            XYZ q = At(a);
            return new IntersectionResult { XYZPoint = q, Parameter = (a - start) * radius, Distance = q.DistanceTo(point) };
        }
    }

    public class Plane : APIObject
    {
        public XYZ Normal { get; private set; }
        public XYZ Origin { get; private set; }
        public XYZ XVec { get; private set; }
        public XYZ YVec { get; private set; }

        public Plane(XYZ normal, XYZ origin)
        {
            Normal = normal.Normalize(); Origin = origin;
            XYZ any = Math.Abs(Normal.Z) < 0.9 ? XYZ.BasisZ : XYZ.BasisX;
            XVec = any.CrossProduct(Normal).Normalize();
            if (Math.Abs(Normal.Z) > 0.9) XVec = XYZ.BasisX;
            YVec = Normal.CrossProduct(XVec);
        }

        public static Plane CreateByNormalAndOrigin(XYZ normal, XYZ origin) { return new Plane(normal, origin); }
    }

    public class BoundingBoxXYZ : APIObject
    {
        public BoundingBoxXYZ() { Transform = Transform.Identity; Enabled = true; }
        public XYZ Min { get; set; }
        public XYZ Max { get; set; }
        public Transform Transform { get; set; }
        public bool Enabled { get; set; }
        /// <summary>
        /// Always true for every dimension; the host keeps a settable flag per dimension.
        /// </summary>
        public bool get_MinEnabled(int dim) { return true; }
        public bool get_MaxEnabled(int dim) { return true; }
    }

    public class Outline : APIObject
    {
        public Outline(XYZ min, XYZ max) { MinimumPoint = min; MaximumPoint = max; }
        public XYZ MinimumPoint { get; set; }
        public XYZ MaximumPoint { get; set; }
        public bool Contains(XYZ p, double tolerance)
        {
            return p.X >= MinimumPoint.X - tolerance && p.Y >= MinimumPoint.Y - tolerance && p.Z >= MinimumPoint.Z - tolerance
                && p.X <= MaximumPoint.X + tolerance && p.Y <= MaximumPoint.Y + tolerance && p.Z <= MaximumPoint.Z + tolerance;
        }
        public bool Intersects(Outline o, double tolerance)
        {
            return !(o.MinimumPoint.X > MaximumPoint.X + tolerance || o.MaximumPoint.X < MinimumPoint.X - tolerance
                || o.MinimumPoint.Y > MaximumPoint.Y + tolerance || o.MaximumPoint.Y < MinimumPoint.Y - tolerance
                || o.MinimumPoint.Z > MaximumPoint.Z + tolerance || o.MaximumPoint.Z < MinimumPoint.Z - tolerance);
        }
    }

    public abstract class Location : APIObject
    {
        internal Element Owner;

        public bool Move(XYZ translation) { Transform(Autodesk.Revit.DB.Transform.CreateTranslation(translation)); return true; }

        public bool Rotate(Line axis, double angle)
        {
            XYZ o = axis.get_EndPoint(0);
            Transform(Autodesk.Revit.DB.Transform.CreateRotationAtPoint(axis.get_EndPoint(1) - o, angle, o));
            return true;
        }

        internal abstract void Transform(Transform t);
        internal abstract Location Copy();
    }

    public class LocationPoint : Location
    {
        public LocationPoint(XYZ point, double rotation) { Point = point; Rotation = rotation; }
        public XYZ Point { get; set; }
        /// <summary>Rotation about the vertical axis, in radians.</summary>
        public double Rotation { get; internal set; }

        internal override void Transform(Transform t)
        {
            Point = t.OfPoint(Point);
            XYZ dir = t.OfVector(new XYZ(Math.Cos(Rotation), Math.Sin(Rotation), 0));
            Rotation = Math.Atan2(dir.Y, dir.X);
            if (Owner != null) Owner.OnTransformed(t);
        }

        internal override Location Copy() { return new LocationPoint(Point, Rotation); }
    }

    public partial class LocationCurve : Location
    {
        public LocationCurve(Curve curve) { Curve = curve; }
        public Curve Curve { get; set; }

        internal override void Transform(Transform t)
        {
            Curve = Curve.CreateTransformed(t);
            if (Owner != null) Owner.OnTransformed(t);
        }

        internal override Location Copy() { return new LocationCurve(Curve); }
    }
}
