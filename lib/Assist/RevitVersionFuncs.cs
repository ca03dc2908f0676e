using Autodesk.Revit.DB;

namespace Assist
{
    /// <summary>
    /// Calls whose Revit API differs between versions, behind one signature. Filled region types
    /// carry their pattern and colour as the foreground pattern.
    /// </summary>
    public static class RevitVersionFuncs
    {
        public static void FillPattern(ref FilledRegionType type, FillPatternElement pattern)
        {
            type.ForegroundPatternId = pattern.Id;
        }

        public static void SetFillRegionColor(ref FilledRegionType type, Color color)
        {
            type.ForegroundPatternColor = color;
        }

        /// <summary>The plane through <paramref name="origin"/> square to <paramref name="normal"/>.</summary>
        public static Plane CreatePlanByNormalAndOrigin(XYZ normal, XYZ origin)
        {
            return Plane.CreateByNormalAndOrigin(normal, origin);
        }
    }
}
