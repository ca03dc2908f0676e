// Stand-in for Revit's unit conversion (Autodesk.Revit.DB.UnitUtils): internal units are feet.
namespace Autodesk.Revit.DB
{
    public enum DisplayUnitType { DUT_METERS }

    public static class UnitUtils
    {
        /// <summary>The value in feet, Revit's internal length unit (1 ft = 0.3048 m).</summary>
        public static double ConvertToInternalUnits(double value, DisplayUnitType displayUnit)
        {
            switch (displayUnit)
            {
                case DisplayUnitType.DUT_METERS: return value / 0.3048;
                default: throw new Exceptions.ArgumentException("Unsupported unit " + displayUnit);
            }
        }
    }
}
