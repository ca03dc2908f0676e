/*
 * Builds a per-wall record from a Revit element by reading a '#'-separated string from one of its
 * parameters, along with the level elevation, two text parameters and the two end points of the
 * wall's location curve. The constructor either fills the values and sets UniqueId last, or
 * returns early with UniqueId null. SetValue appends eight values to caller-owned lists when the
 * record is complete. IsSamePlaceWith matches two walls whose end points coincide in either
 * direction.
 */
namespace WallDesign
{
    using Autodesk.Revit.DB;
    using CommonMethod;
    using WelviVio.Revit;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Runtime.CompilerServices;
    
    public class WallData
    {
        /// <summary>
        /// Null until the constructor has read every value; SetValue treats a null value as an
        /// incomplete record and skips it.
        /// </summary>
        private string uniqueId;
        private int webBarCount;
        private int webCover;
        private int yieldStrength;
        private int shearYieldStrength;
        private int webYieldStrength;
        private double concreteStrength;
        private double steelArea;
        private double shearSteelArea;
        private double height;
        /// <summary>
        /// Bottom and Top stay null when the matching parameter is absent or has no value string,
        /// even on an otherwise complete record.
        /// </summary>
        private string bottom;
        private string top;
        /// <summary>
        /// Holds the start point and then the end point of the location curve when filled, and is
        /// null after an early return.
        /// </summary>
        private List<XYZ> points;

        public string UniqueId
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return this.uniqueId;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this.uniqueId = value;
            }
        }

        public int WebBarCount
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return this.webBarCount;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this.webBarCount = value;
            }
        }

        public int WebCover
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return this.webCover;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this.webCover = value;
            }
        }

        public int YieldStrength
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return this.yieldStrength;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this.yieldStrength = value;
            }
        }

        public int ShearYieldStrength
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return this.shearYieldStrength;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this.shearYieldStrength = value;
            }
        }

        public int WebYieldStrength
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return this.webYieldStrength;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this.webYieldStrength = value;
            }
        }

        public double ConcreteStrength
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return this.concreteStrength;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this.concreteStrength = value;
            }
        }

        public double SteelArea
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return this.steelArea;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this.steelArea = value;
            }
        }

        public double ShearSteelArea
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return this.shearSteelArea;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this.shearSteelArea = value;
            }
        }

        public double Height
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return this.height;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this.height = value;
            }
        }

        public string Bottom
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return this.bottom;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this.bottom = value;
            }
        }

        public string Top
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return this.top;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this.top = value;
            }
        }

        public List<XYZ> Points
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return this.points;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this.points = value;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public WallData(Element wall, Document doc)
        {
            // Cleared first so that any early return leaves the record flagged as incomplete.
            UniqueId = null;
            Parameter parameter = wall.GetParameter(CommonBase.ProjectGlobals.GetSysPubPara().ProductionTestPlaneRein);
            if (parameter == null || parameter.AsString() == null)
            {
                return;
            }
            // The stored values are one '#'-separated string. Fields are picked by position, so
            // positions 5, 6 and 8 are read by nothing here.
            string[] array = parameter.AsString().Split('#');
            // Position 10 is the last one read, so at least 11 pieces are needed; "4#30#400" gives
            // three pieces and returns here. Empty pieces from adjacent '#' characters reach
            // Convert and throw FormatException.
            if (Enumerable.Count(array) < 11)
            {
                return;
            }
            WebBarCount = Convert.ToInt32(array[0]);
            WebCover = Convert.ToInt32(array[1]);
            YieldStrength = Convert.ToInt32(array[2]);
            ShearYieldStrength = Convert.ToInt32(array[3]);
            WebYieldStrength = Convert.ToInt32(array[4]);
            ConcreteStrength = Convert.ToDouble(array[7]);
            SteelArea = Convert.ToDouble(array[9]);
            ShearSteelArea = Convert.ToDouble(array[10]);
            // The wall must have a level, because the cast result is used without a check; Height
            // stores that level's elevation.
            Height = ((object)doc.GetElement(wall.LevelId) as Level).Elevation;
            parameter = wall.GetParameter(((object)"Structural Material").ToString());
            if (parameter != null && parameter.AsValueString() != null)
            {
                // Removes every " «" and "»" from the displayed value; for example, "A «B»"
                // becomes "AB".
                Bottom = parameter.AsValueString().Replace(((object)" «").ToString(), "").Replace(((object)"»").ToString(), "");
            }
            // Top is read the same way as Bottom, from a parameter looked up by the name
            // "RCD_Top".
            parameter = wall.GetParameter(((object)"RCD_Top").ToString());
            if (parameter != null && parameter.AsValueString() != null)
            {
                Top = parameter.AsValueString().Replace(((object)" «").ToString(), "").Replace(((object)"»").ToString(), "");
            }
            // Assumes a curve-based location, because the cast result is used without a check;
            // only the two end points are kept, so an arc is reduced to its end points.
            Curve curve = ((object)wall.Location as LocationCurve).Curve;
            Points = new List<XYZ>();
            Points.Add(curve.GetEndPoint(0));
            Points.Add(curve.GetEndPoint(1));
            // The list returned by XYZUtils.SetPointZValue with 0.0 replaces Points before
            // UniqueId is set.
            Points = XYZUtils.SetPointZValue(Points, 0.0);
            UniqueId = wall.UniqueId;
        }

        /// <summary>
        /// Appends one entry to each of the eight lists, or none when UniqueId is null, which keeps
        /// the lists index-aligned across walls. WebBarCount, WebCover and the yield strengths are
        /// integers widened to double for the target lists.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SetValue(ref List<double> lstAs, ref List<double> lstAsh, ref List<double> lstNfw, ref List<double> lstRcw, ref List<double> lstUc, ref List<double> lstFy, ref List<double> lstFyv, ref List<double> lstFyw)
        {
            if (UniqueId != null)
            {
                lstAs.Add(SteelArea);
                lstAsh.Add(ShearSteelArea);
                lstNfw.Add(WebBarCount);
                lstRcw.Add(WebCover);
                lstUc.Add(ConcreteStrength);
                lstFy.Add(YieldStrength);
                lstFyv.Add(ShearYieldStrength);
                lstFyw.Add(WebYieldStrength);
            }
        }

        /// <summary>
        /// Two walls match when both have exactly two points and their ends lie strictly within
        /// dEps, either in the same order or swapped. For example, (0,0,0)-(10,0,0) against
        /// (10,0,0)-(0,0,0) fails the same-order test by 10 units but passes the swapped test with
        /// both distances 0, so the result is true.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool IsSamePlaceWith(WallData wallIn, double dEps = 0.015)
        {
            bool result;
            // A record with any other point count never matches, and this check must come before
            // Points[1] is indexed.
            if (Points.Count != 2 || wallIn.Points.Count != 2)
            {
                result = false;
            }
            else
            {
                if (!(Points[0].DistanceTo(wallIn.Points[0]) < dEps) || !(Points[1].DistanceTo(wallIn.Points[1]) < dEps))
                {
                    // Reached only when the same-order pairing fails; the swapped pairing then
                    // decides the result.
                    result = Points[0].DistanceTo(wallIn.Points[1]) < dEps && Points[1].DistanceTo(wallIn.Points[0]) < dEps;
                }
                else
                {
                    result = true;
                }
            }
            return result;
        }
    }
}
