// Stand-in for Revit's geometry (Autodesk.Revit.DB): computed for real, in feet as in Revit.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;

namespace Autodesk.Revit.DB
{
    public class XYZ
    {
        public XYZ() : this(0, 0, 0) { }

        public XYZ(double x, double y, double z) { X = x; Y = y; Z = z; }

        public static XYZ Zero => new XYZ(0, 0, 0);
        public static XYZ BasisX => new XYZ(1, 0, 0);
        public static XYZ BasisY => new XYZ(0, 1, 0);
        public static XYZ BasisZ => new XYZ(0, 0, 1);

        public double X { get; }
        public double Y { get; }
        public double Z { get; }

        public static XYZ operator +(XYZ a, XYZ b) => new XYZ(a.X + b.X, a.Y + b.Y, a.Z + b.Z);
        public static XYZ operator -(XYZ a, XYZ b) => new XYZ(a.X - b.X, a.Y - b.Y, a.Z - b.Z);
        public static XYZ operator -(XYZ a) => new XYZ(-a.X, -a.Y, -a.Z);
        public static XYZ operator *(XYZ a, double d) => new XYZ(a.X * d, a.Y * d, a.Z * d);
        public static XYZ operator *(double d, XYZ a) => a * d;
        public static XYZ operator /(XYZ a, double d) => new XYZ(a.X / d, a.Y / d, a.Z / d);

        public XYZ Negate() => -this;

        public double GetLength() => Math.Sqrt(DotProduct(this));

        public double DistanceTo(XYZ p) => (this - p).GetLength();

        /// <summary>The same point within Revit's default tolerance of 1e-9 on each coordinate.</summary>
        public bool IsAlmostEqualTo(XYZ source) => Math.Abs(X - source.X) <= 1e-9 && Math.Abs(Y - source.Y) <= 1e-9 && Math.Abs(Z - source.Z) <= 1e-9;

        public double DotProduct(XYZ v) => X * v.X + Y * v.Y + Z * v.Z;

        public XYZ CrossProduct(XYZ v) => new XYZ(Y * v.Z - Z * v.Y, Z * v.X - X * v.Z, X * v.Y - Y * v.X);

        /// <summary>The unit vector in this direction; the zero vector stays zero, as in Revit.</summary>
        public XYZ Normalize()
        {
            double length = GetLength();
            return length < 1e-9 ? Zero : this / length;
        }

        /// <summary>The angle to the vector, 0 to pi.</summary>
        public double AngleTo(XYZ source)
        {
            double cos = Normalize().DotProduct(source.Normalize());
            return Math.Acos(Math.Max(-1, Math.Min(1, cos)));
        }

        /// <summary>The angle from this vector to the other, counter-clockwise about the normal, 0 to 2 pi.</summary>
        public double AngleOnPlaneTo(XYZ right, XYZ normal)
        {
            XYZ n = normal.Normalize();
            XYZ u = this - n * DotProduct(n), v = right - n * right.DotProduct(n);
            double angle = Math.Atan2(n.DotProduct(u.CrossProduct(v)), u.DotProduct(v));
            return angle < 0 ? angle + 2 * Math.PI : angle;
        }

        public override string ToString() => "(" + Format() + ")";

        internal string Format() => string.Join(",", new[] { X, Y, Z }.Select(v => v.ToString("R", CultureInfo.InvariantCulture)));

        internal static XYZ Parse(string text)
        {
            var v = text.Split(',').Select(s => double.Parse(s, CultureInfo.InvariantCulture)).ToArray();
            return new XYZ(v[0], v[1], v[2]);
        }
    }

    /// <summary>The nearest point of a curve to a point, or a point where two curves meet, and its
    /// parameter along the curve.</summary>
    public class IntersectionResult
    {
        internal IntersectionResult(XYZ point, double parameter, double distance = 0)
        {
            XYZPoint = point;
            Parameter = parameter;
            Distance = distance;
        }

        public XYZ XYZPoint { get; }
        public double Parameter { get; }
        /// <summary>For a projection, how far the point lies from the curve.</summary>
        public double Distance { get; }
    }

    /// <summary>The points where two curves meet.</summary>
    public class IntersectionResultArray : IEnumerable
    {
        private readonly List<IntersectionResult> results;

        internal IntersectionResultArray(List<IntersectionResult> results) { this.results = results; }

        public int Size => results.Count;

        public IntersectionResult get_Item(int index) => results[index];

        /// <summary>The indexer beside get_Item, as Revit has both.</summary>
        [System.Runtime.CompilerServices.IndexerName("Items")]
        public IntersectionResult this[int index] => results[index];

        public IEnumerator GetEnumerator() => results.GetEnumerator();
    }

    /// <summary>How two curves meet: not at all, at points (Overlap), or one lying along the other.</summary>
    public enum SetComparisonResult { Disjoint, Overlap, Subset, Superset, Equal }

    /// <summary>A piece of an element's geometry: a curve, a solid, an instance of a symbol's geometry.</summary>
    public abstract class GeometryObject { }

    public abstract class Curve : GeometryObject
    {
        /// <summary>Revit's shortest allowed curve, in feet (1/32 inch).</summary>
        internal const double ShortCurveTolerance = 0.00256;
        /// <summary>Revit's tolerance for two vertices being the same point, in feet.</summary>
        internal const double VertexTolerance = 0.0005233;

        /// <summary>The element whose geometry this curve is, for references to its ends.</summary>
        internal Element Owner;

        public abstract XYZ GetEndPoint(int index);

        public abstract bool IsBound { get; }

        public abstract double Length { get; }

        /// <summary>The point at the parameter: normalized, 0 to 1 from end to end; else the raw
        /// parameter (a line's distance from its origin, an arc's angle from its start).</summary>
        public abstract XYZ Evaluate(double parameter, bool normalized);

        /// <summary>The nearest point of the curve (within its ends when bound), with its raw parameter.</summary>
        public abstract IntersectionResult Project(XYZ point);

        public double Distance(XYZ point) => Project(point).Distance;

        /// <summary>Points along the curve, its ends included: a line's two ends, an arc's points at
        /// most 5 degrees apart.</summary>
        public abstract IList<XYZ> Tessellate();

        public abstract Curve CreateTransformed(Transform transform);

        /// <summary>Makes a bound line unbound (infinite both ways); Revit makes an arc a full circle,
        /// which the stand-in does not model.</summary>
        public virtual void MakeUnbound() => throw new Exceptions.InvalidOperationException("The stand-in makes lines unbound only.");

        /// <summary>A reference to one end of an element's curve, for dimensions.</summary>
        public Reference GetEndPointReference(int index) => Owner == null ? null : new Reference(Owner.Id, index);

        /// <summary>A reference to the element whose geometry this curve is; null for a curve made in code.</summary>
        public Reference Reference => Owner == null ? null : new Reference(Owner);

        /// <summary>Where the curves meet: for curves along one line, how their spans compare (with
        /// the meeting point when they only touch); else the points where they cross, found on the
        /// segments an arc is tessellated into. No points gives a null array, as in Revit.</summary>
        public SetComparisonResult Intersect(Curve curve, out IntersectionResultArray resultArray)
        {
            resultArray = null;
            var points = new List<IntersectionResult>();
            if (this is Line a && curve is Line b)
            {
                var along = Line.Collinear(a, b);
                if (along != null)
                {
                    if (along.Value.touch != null) resultArray = new IntersectionResultArray(new List<IntersectionResult> { along.Value.touch });
                    return along.Value.result;
                }
                if (Line.Cross(a, b) is IntersectionResult crossing) points.Add(crossing);
            }
            else
            {
                foreach (var p in Segments(this).SelectMany(s => Segments(curve).Select(t => Line.Cross(s, t))).Where(p => p != null))
                    if (points.All(q => q.XYZPoint.DistanceTo(p.XYZPoint) > VertexTolerance)) points.Add(Project(p.XYZPoint));
            }
            if (points.Count == 0) return SetComparisonResult.Disjoint;
            resultArray = new IntersectionResultArray(points);
            return SetComparisonResult.Overlap;
        }

        private static IEnumerable<Line> Segments(Curve curve)
        {
            if (curve is Line line) return new[] { line };
            var points = curve.Tessellate();
            return Enumerable.Range(1, points.Count - 1).Select(i => Line.CreateBound(points[i - 1], points[i]));
        }

        internal abstract XElement ToX();

        internal static Curve FromX(XElement x)
        {
            XYZ Point(string name) => XYZ.Parse((string)x.Attribute(name));
            return x.Name == "Arc" ? (Curve)Arc.Create(Point("s"), Point("e"), Point("m")) : Line.CreateBound(Point("s"), Point("e"));
        }
    }

    public class Line : Curve
    {
        private readonly XYZ origin, direction;
        private double length;

        private Line(XYZ origin, XYZ direction, double length)
        {
            this.origin = origin;
            this.direction = direction;
            this.length = length;
        }

        public static Line CreateBound(XYZ endpoint1, XYZ endpoint2)
        {
            double length = endpoint1.DistanceTo(endpoint2);
            if (length < ShortCurveTolerance)
                throw new Exceptions.ArgumentException("Curve length is too small for Revit's tolerance.");
            return new Line(endpoint1, (endpoint2 - endpoint1) / length, length);
        }

        public static Line CreateUnbound(XYZ origin, XYZ direction) => new Line(origin, direction.Normalize(), double.PositiveInfinity);

        public XYZ Direction => direction;

        /// <summary>The start of a bound line; the point an unbound line was made through.</summary>
        public XYZ Origin => origin;

        public override bool IsBound => !double.IsInfinity(length);

        /// <summary>A bound line's length; an unbound line's is infinite.</summary>
        public override double Length => length;

        public override XYZ GetEndPoint(int index)
        {
            if (!IsBound) throw new Exceptions.InvalidOperationException("An unbound line has no end points.");
            return index == 0 ? origin : origin + direction * length;
        }

        public override XYZ Evaluate(double parameter, bool normalized)
        {
            if (normalized && !IsBound) throw new Exceptions.InvalidOperationException("An unbound line has no normalized parameter.");
            return origin + direction * (normalized ? parameter * length : parameter);
        }

        /// <summary>The nearest point of the line (within its ends when bound); the parameter is the
        /// distance along the line from its origin.</summary>
        public override IntersectionResult Project(XYZ point)
        {
            double t = (point - origin).DotProduct(direction);
            if (IsBound) t = Math.Max(0, Math.Min(length, t));
            var nearest = origin + direction * t;
            return new IntersectionResult(nearest, t, nearest.DistanceTo(point));
        }

        public override IList<XYZ> Tessellate() => new List<XYZ> { GetEndPoint(0), GetEndPoint(1) };

        public override Curve CreateTransformed(Transform transform) => IsBound
            ? CreateBound(transform.OfPoint(GetEndPoint(0)), transform.OfPoint(GetEndPoint(1)))
            : CreateUnbound(transform.OfPoint(origin), transform.OfVector(direction));

        public override void MakeUnbound() => length = double.PositiveInfinity;

        /// <summary>A copy moved the distance to the right of the line, the reference vector taken as up
        /// (along direction x referenceVector, as Revit does).</summary>
        public Curve CreateOffset(double offsetDist, XYZ referenceVector)
        {
            var shift = direction.CrossProduct(referenceVector).Normalize() * offsetDist;
            return IsBound ? CreateBound(GetEndPoint(0) + shift, GetEndPoint(1) + shift) : CreateUnbound(origin + shift, direction);
        }

        private double Clamp(double t) => IsBound ? Math.Max(0, Math.Min(length, t)) : t;

        private bool Within(double t) => !IsBound || (t >= -VertexTolerance && t <= length + VertexTolerance);

        /// <summary>Where two lines that are not parallel cross, within both; null when they miss.</summary>
        internal static IntersectionResult Cross(Line a, Line b)
        {
            double k = a.direction.DotProduct(b.direction), denominator = 1 - k * k;
            if (denominator < 1e-12) return null;
            XYZ w = a.origin - b.origin;
            double d = a.direction.DotProduct(w), e = b.direction.DotProduct(w);
            double s = (k * e - d) / denominator, t = (e - k * d) / denominator;
            XYZ p = a.origin + a.direction * s, q = b.origin + b.direction * t;
            if (p.DistanceTo(q) > VertexTolerance || !a.Within(s) || !b.Within(t)) return null;
            return new IntersectionResult(a.origin + a.direction * a.Clamp(s), s);
        }

        /// <summary>For two lines along one line: how the second's span compares with the first's, and
        /// the point where they only touch end to end; null when the lines are not along one line.</summary>
        internal static (SetComparisonResult result, IntersectionResult touch)? Collinear(Line a, Line b)
        {
            if (a.direction.CrossProduct(b.direction).GetLength() > 1e-9 || Unbound(a).Project(b.origin).Distance > VertexTolerance)
                return null;
            double lo = a.IsBound ? 0 : double.NegativeInfinity, hi = a.IsBound ? a.length : double.PositiveInfinity;
            double t0 = (b.origin - a.origin).DotProduct(a.direction);
            double blo = b.IsBound ? Math.Min(t0, t0 + b.length * b.direction.DotProduct(a.direction)) : double.NegativeInfinity;
            double bhi = b.IsBound ? Math.Max(t0, t0 + b.length * b.direction.DotProduct(a.direction)) : double.PositiveInfinity;
            double from = Math.Max(lo, blo), to = Math.Min(hi, bhi);
            if (to < from - VertexTolerance) return (SetComparisonResult.Disjoint, null);
            if (to - from <= VertexTolerance) return (SetComparisonResult.Overlap, new IntersectionResult(a.origin + a.direction * from, from));
            bool sameLo = Same(lo, blo), sameHi = Same(hi, bhi);
            if (sameLo && sameHi) return (SetComparisonResult.Equal, null);
            if (lo >= blo - VertexTolerance && hi <= bhi + VertexTolerance) return (SetComparisonResult.Subset, null);
            if (blo >= lo - VertexTolerance && bhi <= hi + VertexTolerance) return (SetComparisonResult.Superset, null);
            return (SetComparisonResult.Overlap, null);
        }

        private static bool Same(double x, double y) => double.IsInfinity(x) || double.IsInfinity(y) ? x == y : Math.Abs(x - y) <= VertexTolerance;

        private static Line Unbound(Line line) => CreateUnbound(line.origin, line.direction);

        internal override XElement ToX() => new XElement("Line", new XAttribute("s", GetEndPoint(0).Format()), new XAttribute("e", GetEndPoint(1).Format()));
    }

    /// <summary>An arc through three points: its centre, radius and the plane it lies in follow from them.</summary>
    public class Arc : Curve
    {
        private readonly XYZ start, end, pointOnArc;
        private readonly XYZ center, xAxis, yAxis;
        private readonly double radius, sweep;

        private Arc(XYZ start, XYZ end, XYZ pointOnArc)
        {
            this.start = start;
            this.end = end;
            this.pointOnArc = pointOnArc;
            // The centre lies where the perpendicular bisectors of start-middle and middle-end meet.
            XYZ u = pointOnArc - start, v = end - start, n = u.CrossProduct(v);
            center = start + (n.CrossProduct(u) * v.DotProduct(v) + v.CrossProduct(n) * u.DotProduct(u)) / (2 * n.DotProduct(n));
            radius = center.DistanceTo(start);
            xAxis = (start - center).Normalize();
            yAxis = n.Normalize().CrossProduct(xAxis);
            // Start, middle and end turn counter-clockwise about n, so the arc sweeps from the start to the end's angle.
            sweep = Angle(end);
        }

        /// <summary>The arc from one end to the other through the third point.</summary>
        public static Arc Create(XYZ end0, XYZ end1, XYZ pointOnArc)
        {
            if ((end0 - pointOnArc).CrossProduct(end1 - pointOnArc).GetLength() < 1e-9)
                throw new Exceptions.ArgumentException("The points are collinear.");
            return new Arc(end0, end1, pointOnArc);
        }

        /// <summary>The angle of a point about the centre from the start, counter-clockwise about the normal, 0 to 2 pi.</summary>
        private double Angle(XYZ point)
        {
            double angle = Math.Atan2((point - center).DotProduct(yAxis), (point - center).DotProduct(xAxis));
            return angle < 0 ? angle + 2 * Math.PI : angle;
        }

        public override bool IsBound => true;

        public override double Length => radius * sweep;

        public override XYZ GetEndPoint(int index) => index == 0 ? start : end;

        public override XYZ Evaluate(double parameter, bool normalized)
        {
            double angle = normalized ? parameter * sweep : parameter;
            return center + xAxis * (radius * Math.Cos(angle)) + yAxis * (radius * Math.Sin(angle));
        }

        /// <summary>The nearest point of the arc; the parameter is its angle from the start.</summary>
        public override IntersectionResult Project(XYZ point)
        {
            double angle = Angle(point);
            if (angle > sweep) angle = angle - sweep < 2 * Math.PI - angle ? sweep : 0;
            var nearest = Evaluate(angle, false);
            return new IntersectionResult(nearest, angle, nearest.DistanceTo(point));
        }

        public override IList<XYZ> Tessellate()
        {
            int n = Math.Max(2, (int)Math.Ceiling(sweep / (Math.PI / 36)));
            return Enumerable.Range(0, n + 1).Select(i => i == 0 ? start : i == n ? end : Evaluate((double)i / n, true)).ToList();
        }

        public override Curve CreateTransformed(Transform transform) =>
            Create(transform.OfPoint(start), transform.OfPoint(end), transform.OfPoint(pointOnArc));

        internal override XElement ToX() => new XElement("Arc", new XAttribute("s", start.Format()), new XAttribute("e", end.Format()), new XAttribute("m", pointOnArc.Format()));
    }

    /// <summary>A plane through a point with a normal.</summary>
    public class Plane
    {
        private Plane(XYZ normal, XYZ origin)
        {
            Normal = normal.Normalize();
            Origin = origin;
        }

        public static Plane CreateByNormalAndOrigin(XYZ normal, XYZ origin) => new Plane(normal, origin);

        public XYZ Normal { get; }
        public XYZ Origin { get; }
    }

    /// <summary>An affine transform: the images of the basis vectors and of the origin.</summary>
    public class Transform
    {
        public Transform(Transform source)
        {
            BasisX = source.BasisX;
            BasisY = source.BasisY;
            BasisZ = source.BasisZ;
            Origin = source.Origin;
        }

        private Transform(XYZ x, XYZ y, XYZ z, XYZ origin)
        {
            BasisX = x;
            BasisY = y;
            BasisZ = z;
            Origin = origin;
        }

        public XYZ BasisX { get; set; }
        public XYZ BasisY { get; set; }
        public XYZ BasisZ { get; set; }
        public XYZ Origin { get; set; }

        public static Transform Identity => new Transform(XYZ.BasisX, XYZ.BasisY, XYZ.BasisZ, XYZ.Zero);

        public static Transform CreateTranslation(XYZ vector) => new Transform(XYZ.BasisX, XYZ.BasisY, XYZ.BasisZ, vector);

        public static Transform CreateRotation(XYZ axis, double angle) => CreateRotationAtPoint(axis, angle, XYZ.Zero);

        /// <summary>A rotation about an axis through a point (Rodrigues' formula).</summary>
        public static Transform CreateRotationAtPoint(XYZ axis, double angle, XYZ origin)
        {
            XYZ k = axis.Normalize();
            XYZ Turn(XYZ v) => v * Math.Cos(angle) + k.CrossProduct(v) * Math.Sin(angle) + k * (k.DotProduct(v) * (1 - Math.Cos(angle)));
            return new Transform(Turn(XYZ.BasisX), Turn(XYZ.BasisY), Turn(XYZ.BasisZ), origin - Turn(origin));
        }

        /// <summary>The mirror image in the plane.</summary>
        public static Transform CreateReflection(Plane plane)
        {
            XYZ n = plane.Normal;
            XYZ Mirror(XYZ v) => v - n * (2 * v.DotProduct(n));
            return new Transform(Mirror(XYZ.BasisX), Mirror(XYZ.BasisY), Mirror(XYZ.BasisZ), n * (2 * plane.Origin.DotProduct(n)));
        }

        /// <summary>Whether the transform mirrors: its basis is left-handed.</summary>
        public bool HasReflection => BasisX.CrossProduct(BasisY).DotProduct(BasisZ) < 0;

        public XYZ OfVector(XYZ vec) => BasisX * vec.X + BasisY * vec.Y + BasisZ * vec.Z;

        public XYZ OfPoint(XYZ point) => Origin + OfVector(point);
    }

    public class CurveLoop : IEnumerable<Curve>
    {
        private readonly List<Curve> curves;

        /// <summary>An empty loop, to append curves to.</summary>
        public CurveLoop() : this(new List<Curve>()) { }

        private CurveLoop(List<Curve> curves) { this.curves = curves; }

        /// <summary>A loop of curves each starting where the one before it ends, as Revit requires.</summary>
        public static CurveLoop Create(IList<Curve> curves)
        {
            var loop = new CurveLoop();
            foreach (var curve in curves) loop.Append(curve);
            return loop;
        }

        /// <summary>Adds a curve at the end; Revit refuses one that does not start where the loop ends.</summary>
        public void Append(Curve curve)
        {
            if (curves.Count > 0 && curves.Last().GetEndPoint(1).DistanceTo(curve.GetEndPoint(0)) > Curve.VertexTolerance)
                throw new Exceptions.ArgumentException("The curves are not contiguous.");
            curves.Add(curve);
        }

        public bool IsOpen() => curves.Count == 0 || curves.Last().GetEndPoint(1).DistanceTo(curves[0].GetEndPoint(0)) > Curve.VertexTolerance;

        /// <summary>A loop made in code stays valid.</summary>
        public bool IsValidObject => true;

        public CurveLoopIterator GetCurveLoopIterator() => new CurveLoopIterator(curves);

        public IEnumerator<Curve> GetEnumerator() => curves.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

        internal XElement ToX() => new XElement("Loop", curves.Select(c => c.ToX()));

        internal static CurveLoop FromX(XElement x) => new CurveLoop(x.Elements().Select(Curve.FromX).ToList());
    }

    /// <summary>Revit's iterator over a list (of curves, detail curves, ...): MoveNext first, then Current.</summary>
    public class ListIterator<T> : IEnumerator
    {
        private readonly IList<T> items;
        private int index = -1;

        internal ListIterator(IList<T> items) { this.items = items; }

        public bool MoveNext() => ++index < items.Count;

        public void Reset() => index = -1;

        public object Current => index >= 0 && index < items.Count ? (object)items[index] : throw new Exceptions.InvalidOperationException("The iterator is not on an item.");
    }

    public class CurveLoopIterator : ListIterator<Curve>
    {
        internal CurveLoopIterator(IList<Curve> curves) : base(curves) { }

        public new Curve Current => (Curve)base.Current;
    }

    /// <summary>A list of curves.</summary>
    public class CurveArray : IEnumerable
    {
        internal readonly List<Curve> List = new List<Curve>();

        public void Append(Curve curve) => List.Add(curve);

        public int Size => List.Count;

        public Curve get_Item(int index) => List[index];

        [System.Runtime.CompilerServices.IndexerName("Items")]
        public Curve this[int index] => List[index];

        public IEnumerator GetEnumerator() => List.GetEnumerator();
    }

    /// <summary>An axis-aligned box between two corners.</summary>
    public class Outline
    {
        private XYZ min, max;

        public Outline(XYZ minimumPoint, XYZ maximumPoint)
        {
            min = new XYZ(Math.Min(minimumPoint.X, maximumPoint.X), Math.Min(minimumPoint.Y, maximumPoint.Y), Math.Min(minimumPoint.Z, maximumPoint.Z));
            max = new XYZ(Math.Max(minimumPoint.X, maximumPoint.X), Math.Max(minimumPoint.Y, maximumPoint.Y), Math.Max(minimumPoint.Z, maximumPoint.Z));
        }

        public XYZ MinimumPoint
        {
            get => min;
            set => min = value;
        }

        public XYZ MaximumPoint
        {
            get => max;
            set => max = value;
        }

        /// <summary>Grows the box to hold the point.</summary>
        public void AddPoint(XYZ point)
        {
            min = new XYZ(Math.Min(min.X, point.X), Math.Min(min.Y, point.Y), Math.Min(min.Z, point.Z));
            max = new XYZ(Math.Max(max.X, point.X), Math.Max(max.Y, point.Y), Math.Max(max.Z, point.Z));
        }

        public bool Contains(XYZ point, double tolerance) =>
            point.X >= min.X - tolerance && point.X <= max.X + tolerance && point.Y >= min.Y - tolerance && point.Y <= max.Y + tolerance
            && point.Z >= min.Z - tolerance && point.Z <= max.Z + tolerance;

        /// <summary>Whether the boxes share a point (within the tolerance).</summary>
        public bool Intersects(Outline outline, double tolerance) =>
            outline.min.X <= max.X + tolerance && outline.max.X >= min.X - tolerance && outline.min.Y <= max.Y + tolerance
            && outline.max.Y >= min.Y - tolerance && outline.min.Z <= max.Z + tolerance && outline.max.Z >= min.Z - tolerance;
    }

    /// <summary>A box given by its corners (in model coordinates: the stand-in's boxes carry no transform).</summary>
    public class BoundingBoxXYZ
    {
        public XYZ Min { get; set; } = XYZ.Zero;
        public XYZ Max { get; set; } = XYZ.Zero;

        /// <summary>The box around the points; null for none.</summary>
        internal static BoundingBoxXYZ Around(IEnumerable<XYZ> points)
        {
            var all = points.ToList();
            if (all.Count == 0) return null;
            var outline = new Outline(all[0], all[0]);
            foreach (var p in all) outline.AddPoint(p);
            return new BoundingBoxXYZ { Min = outline.MinimumPoint, Max = outline.MaximumPoint };
        }
    }

    /// <summary>A rectangle in screen pixels.</summary>
    public class Rectangle
    {
        public Rectangle(int left, int top, int right, int bottom) { Left = left; Top = top; Right = right; Bottom = bottom; }

        public int Left { get; }
        public int Top { get; }
        public int Right { get; }
        public int Bottom { get; }
    }
}
