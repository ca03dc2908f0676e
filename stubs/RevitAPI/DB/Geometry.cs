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
        public XYZ(double x, double y, double z) { X = x; Y = y; Z = z; }

        public double X { get; }
        public double Y { get; }
        public double Z { get; }

        public static XYZ operator +(XYZ a, XYZ b) => new XYZ(a.X + b.X, a.Y + b.Y, a.Z + b.Z);

        public double DistanceTo(XYZ p) => Math.Sqrt((X - p.X) * (X - p.X) + (Y - p.Y) * (Y - p.Y) + (Z - p.Z) * (Z - p.Z));

        public override string ToString() => "(" + Format() + ")";

        internal string Format() => string.Join(",", new[] { X, Y, Z }.Select(v => v.ToString("R", CultureInfo.InvariantCulture)));

        internal static XYZ Parse(string text)
        {
            var v = text.Split(',').Select(s => double.Parse(s, CultureInfo.InvariantCulture)).ToArray();
            return new XYZ(v[0], v[1], v[2]);
        }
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

        internal abstract XElement ToX();

        internal static Curve FromX(XElement x) => Line.CreateBound(XYZ.Parse((string)x.Attribute("s")), XYZ.Parse((string)x.Attribute("e")));
    }

    public class Line : Curve
    {
        private readonly XYZ start, end;

        private Line(XYZ start, XYZ end) { this.start = start; this.end = end; }

        public static Line CreateBound(XYZ endpoint1, XYZ endpoint2)
        {
            if (endpoint1.DistanceTo(endpoint2) < ShortCurveTolerance)
                throw new Exceptions.ArgumentException("Curve length is too small for Revit's tolerance.");
            return new Line(endpoint1, endpoint2);
        }

        public override XYZ GetEndPoint(int index) => index == 0 ? start : end;

        internal override XElement ToX() => new XElement("Line", new XAttribute("s", start.Format()), new XAttribute("e", end.Format()));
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
