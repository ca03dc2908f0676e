using System;
using System.Linq;
using Autodesk.Revit.DB;
using CommonMethod.CurveUtils;

namespace HYRGeometry
{
    /// <summary>Comparisons of lengths, angles, points and directions within a fixed tolerance.</summary>
    public static class Geometry
    {
        private const double Tolerance = 1e-4;

        public static bool IsEqual(double a, double b)
        {
            return IsEqual(a, b, Tolerance);
        }

        public static bool IsEqual(double a, double b, double tolerance)
        {
            return Math.Abs(a - b) < tolerance;
        }

        public static bool IsEqual(XYZ a, XYZ b)
        {
            return a.DistanceTo(b) < Tolerance;
        }

        /// <summary>Equal angles, one turn counting as none.</summary>
        public static bool IsEqualAngles(double a, double b)
        {
            double d = Math.Abs(a - b) % (2 * Math.PI);
            return d < Tolerance || 2 * Math.PI - d < Tolerance;
        }

        public static bool LessThan(double a, double b)
        {
            return a < b - Tolerance;
        }

        public static bool GreaterThan(double a, double b)
        {
            return a > b + Tolerance;
        }

        public static bool Lessthan_Or_Equal(double a, double b)
        {
            return a < b + Tolerance;
        }

        public static bool Greaterthan_Or_Equal(double a, double b)
        {
            return a > b - Tolerance;
        }

        public static XYZ CalculatMidPoint(XYZ a, XYZ b)
        {
            return (a + b) / 2;
        }

        public static bool IsParallel(XYZ a, XYZ b)
        {
            return a.Normalize().CrossProduct(b.Normalize()).GetLength() < Tolerance;
        }

        public static bool IsVertical(XYZ a, XYZ b)
        {
            return Math.Abs(a.Normalize().DotProduct(b.Normalize())) < Tolerance;
        }

        /// <summary>
        /// Where the two curves meet, each taken as endless (a line's whole straight line) when its
        /// flag is set; of several meeting points the one nearest <paramref name="nearPoint"/>.
        /// Null when they do not meet (parallel lines).
        /// </summary>
        public static XYZ IntersectWithTwoCurves(Curve first, Curve second, XYZ nearPoint, bool endlessFirst, bool endlessSecond)
        {
            return CurveIntersect.IntersectPoints(first, second, endlessFirst, endlessSecond)
                .OrderBy(p => nearPoint == null ? 0 : p.DistanceTo(nearPoint))
                .FirstOrDefault();
        }

        /// <summary>Whether <paramref name="point"/> lies on the segment from <paramref name="start"/>
        /// to <paramref name="end"/>, within the tolerance, its ends included.</summary>
        public static bool Is_Point_OnSegment(XYZ start, XYZ end, XYZ point, double tolerance)
        {
            XYZ d = end - start;
            double len2 = d.DotProduct(d);
            double t = len2 < 1e-18 ? 0 : Math.Max(0, Math.Min(1, (point - start).DotProduct(d) / len2));
            return (start + d * t).DistanceTo(point) <= tolerance;
        }
    }
}
