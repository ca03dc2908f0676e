namespace CommonMethod
{
    /// <summary>Conversion of the add-in's millimetres to Revit's internal feet.</summary>
    public static class MyUnitUtils
    {
        public static double ConvertToInternalUnits(double millimetres)
        {
            return HYCodeBase.Math.UnitUtility.MMToFeet(millimetres);
        }
    }
}
