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

    /// <summary>The nearest point of a curve to a point, and its parameter along the curve.</summary>
    public class IntersectionResult
    {
        internal IntersectionResult(XYZ point, double parameter)
        {
            XYZPoint = point;
            Parameter = parameter;
        }

        public XYZ XYZPoint { get; }
        public double Parameter { get; }
    }

    public abstract class Curve
    {
        /// <summary>Revit's shortest allowed curve, in feet (1/32 inch).</summary>
        internal const double ShortCurveTolerance = 0.00256;
        /// <summary>Revit's tolerance for two vertices being the same point, in feet.</summary>
        internal const double VertexTolerance = 0.0005233;

        /// <summary>The element whose geometry this curve is, for references to its ends.</summary>
        internal Element Owner;

        public abstract XYZ GetEndPoint(int index);

        /// <summary>A reference to one end of an element's curve, for dimensions.</summary>
        public Reference GetEndPointReference(int index) => Owner == null ? null : new Reference(Owner.Id, index);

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
        private readonly double length;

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

        public override XYZ GetEndPoint(int index)
        {
            if (double.IsInfinity(length)) throw new Exceptions.InvalidOperationException("An unbound line has no end points.");
            return index == 0 ? origin : origin + direction * length;
        }

        /// <summary>The nearest point of the line (within its ends when bound); the parameter is the
        /// distance along the line from its origin.</summary>
        public IntersectionResult Project(XYZ point)
        {
            double t = (point - origin).DotProduct(direction);
            if (!double.IsInfinity(length)) t = Math.Max(0, Math.Min(length, t));
            return new IntersectionResult(origin + direction * t, t);
        }

        internal override XElement ToX() => new XElement("Line", new XAttribute("s", GetEndPoint(0).Format()), new XAttribute("e", GetEndPoint(1).Format()));
    }

    public class Arc : Curve
    {
        private readonly XYZ start, end, pointOnArc;

        private Arc(XYZ start, XYZ end, XYZ pointOnArc)
        {
            this.start = start;
            this.end = end;
            this.pointOnArc = pointOnArc;
        }

        /// <summary>The arc from one end to the other through the third point.</summary>
        public static Arc Create(XYZ end0, XYZ end1, XYZ pointOnArc)
        {
            if ((end0 - pointOnArc).CrossProduct(end1 - pointOnArc).GetLength() < 1e-9)
                throw new Exceptions.ArgumentException("The points are collinear.");
            return new Arc(end0, end1, pointOnArc);
        }

        public override XYZ GetEndPoint(int index) => index == 0 ? start : end;

        internal override XElement ToX() => new XElement("Arc", new XAttribute("s", start.Format()), new XAttribute("e", end.Format()), new XAttribute("m", pointOnArc.Format()));
    }

    /// <summary>A rotation about an axis through a point.</summary>
    public class Transform
    {
        private readonly XYZ axis, origin;
        private readonly double angle;

        private Transform(XYZ axis, double angle, XYZ origin)
        {
            this.axis = axis.Normalize();
            this.angle = angle;
            this.origin = origin;
        }

        public static Transform CreateRotationAtPoint(XYZ axis, double angle, XYZ origin) => new Transform(axis, angle, origin);

        /// <summary>The vector turned by the rotation (Rodrigues' formula).</summary>
        public XYZ OfVector(XYZ vec) =>
            vec * Math.Cos(angle) + axis.CrossProduct(vec) * Math.Sin(angle) + axis * (axis.DotProduct(vec) * (1 - Math.Cos(angle)));
    }

    public class CurveLoop : IEnumerable<Curve>
    {
        private readonly List<Curve> curves;

        private CurveLoop(List<Curve> curves) { this.curves = curves; }

        /// <summary>A loop of curves each starting where the one before it ends, as Revit requires.</summary>
        public static CurveLoop Create(IList<Curve> curves)
        {
            for (int i = 1; i < curves.Count; i++)
                if (curves[i - 1].GetEndPoint(1).DistanceTo(curves[i].GetEndPoint(0)) > Curve.VertexTolerance)
                    throw new Exceptions.ArgumentException("The curves are not contiguous.");
            return new CurveLoop(curves.ToList());
        }

        public bool IsOpen() => curves.Count == 0 || curves.Last().GetEndPoint(1).DistanceTo(curves[0].GetEndPoint(0)) > Curve.VertexTolerance;

        public IEnumerator<Curve> GetEnumerator() => curves.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

        internal XElement ToX() => new XElement("Loop", curves.Select(c => c.ToX()));

        internal static CurveLoop FromX(XElement x) => new CurveLoop(x.Elements().Select(Curve.FromX).ToList());
    }

    /// <summary>An axis-aligned box between two corners.</summary>
    public class Outline
    {
        private readonly XYZ min, max;

        public Outline(XYZ minimumPoint, XYZ maximumPoint)
        {
            min = new XYZ(Math.Min(minimumPoint.X, maximumPoint.X), Math.Min(minimumPoint.Y, maximumPoint.Y), Math.Min(minimumPoint.Z, maximumPoint.Z));
            max = new XYZ(Math.Max(minimumPoint.X, maximumPoint.X), Math.Max(minimumPoint.Y, maximumPoint.Y), Math.Max(minimumPoint.Z, maximumPoint.Z));
        }

        public bool Contains(XYZ point, double tolerance) =>
            point.X >= min.X - tolerance && point.X <= max.X + tolerance && point.Y >= min.Y - tolerance && point.Y <= max.Y + tolerance
            && point.Z >= min.Z - tolerance && point.Z <= max.Z + tolerance;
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
