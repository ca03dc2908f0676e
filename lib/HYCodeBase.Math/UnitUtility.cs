namespace HYCodeBase.Math
{
    /// <summary>Conversions between millimetres and Revit's internal feet.</summary>
    public static class UnitUtility
    {
        public static double MMToFeet(double millimetres)
        {
            return millimetres / 304.8;
        }
    }

    public static class MathUtility
    {
        public static bool IsEqual(double a, double b, double tolerance)
        {
            return System.Math.Abs(a - b) < tolerance;
        }
    }
}
