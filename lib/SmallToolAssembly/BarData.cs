using Autodesk.Revit.DB;

namespace SmallToolAssembly
{
    /// <summary>
    /// How a tie bar is drawn: the view, the scale it is drawn at (1 full, 0.5 for the half-size
    /// setting-out copies), whether its hooks are flat (135° otherwise), and the bar dots along
    /// it: their count and their distance from the bar's ends, mm.
    /// </summary>
    public class TieBarData
    {
        public View viewDraw { get; set; }
        public double Scale { get; set; } = 1;
        public bool IsFlatAngleHooker { get; set; }
        public int DotBarCount { get; set; }
        public double Dot2SideDis { get; set; }
    }

    /// <summary>
    /// How a stirrup is drawn: the view, the scale, its kind (0 the rectangular stirrup family,
    /// 1 any outline, drawn as detail lines) and the bar dots along its sides: their count and
    /// their distance from the sides, mm.
    /// </summary>
    public class StirrupBarData
    {
        public View viewDraw { get; set; }
        public double Scale { get; set; } = 1;
        public int StirrupBarType { get; set; }
        public int DotBarCount { get; set; }
        public double Dot2SideDis { get; set; }
    }
}
