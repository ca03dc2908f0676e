using System;
using Autodesk.Revit.DB;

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
    }
}
