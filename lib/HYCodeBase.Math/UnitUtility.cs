namespace HYCodeBase.Math
{
    /// <summary>Conversions between millimetres and Revit's internal feet.</summary>
    public static class UnitUtility
    {
        public static double MMToFeet(double millimetres)
        {
            return millimetres / 304.8;
        }

        public static double FeetToMM(double feet)
        {
            return feet * 304.8;
        }
    }

    /// <summary>
    /// Comparisons of numbers within a tolerance (1e-4 when none is given), also as extensions of
    /// double: a number counts as less than another only when it falls short by more than the
    /// tolerance, and as equal to it when within the tolerance.
    /// </summary>
    public static class MathUtility
    {
        private const double DefaultTolerance = 1e-4;

        public static bool IsEqual(this double a, double b, double tolerance = DefaultTolerance)
        {
            return System.Math.Abs(a - b) < tolerance;
        }

        public static bool LessThan(this double a, double b, double tolerance = DefaultTolerance)
        {
            return a < b - tolerance;
        }

        public static bool GreaterThan(this double a, double b, double tolerance = DefaultTolerance)
        {
            return a > b + tolerance;
        }

        public static bool Lessthan_Or_Equal(this double a, double b, double tolerance = DefaultTolerance)
        {
            return a < b + tolerance;
        }

        public static bool Greaterthan_Or_Equal(this double a, double b, double tolerance = DefaultTolerance)
        {
            return a > b - tolerance;
        }

        /// <summary>The signed area of the polygon of the first <paramref name="count"/> corners
        /// (x[i], y[i]), in order round it: positive when they run counter-clockwise.</summary>
        public static double AoArea(int count, double[] x, double[] y)
        {
            double twice = 0;
            for (int i = 0; i < count; i++)
            {
                int j = (i + 1) % count;
                twice += x[i] * y[j] - x[j] * y[i];
            }
            return twice / 2;
        }
    }
}
