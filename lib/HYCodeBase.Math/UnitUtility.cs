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

    public static class MathUtility
    {
        public static bool IsEqual(double a, double b)
        {
            return IsEqual(a, b, 1e-4);
        }

        public static bool IsEqual(double a, double b, double tolerance)
        {
            return System.Math.Abs(a - b) < tolerance;
        }
    }
}
