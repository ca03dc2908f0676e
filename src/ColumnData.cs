/*
 * Builds a per-column record from a Revit element by reading a '#'-separated string from one of
 * its parameters, along with the column's level elevation, insertion point and rotation. The
 * constructor either fills every property or returns early, and it sets UniqueId last, so a
 * non-null UniqueId marks a fully read record. SetValue then appends the record's values to twelve
 * caller-owned lists, one entry each. IsSamePlaceWith compares insertion points so that callers
 * can match columns standing at the same spot.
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
    
    public class ColumnData
    {
        /// <summary>
        /// Null until the constructor has read every value; SetValue uses it as the test for a
        /// complete record.
        /// </summary>
        private string uniqueId;
        private int columnBarCount;
        private int columnCover;
        private int yieldStrength;
        private int shearYieldStrength;
        private int steelArea;
        private double concreteStrength;
        private int steelAreaX;
        private int steelAreaY;
        private int stirrupArea;
        private int stirrupAreaSecondary;
        private int stirrupAreaJoint;
        private double height;
        /// <summary>
        /// Holds a single insertion point when filled, and stays null if the constructor returns
        /// early, so IsSamePlaceWith should only be called on records whose UniqueId is non-null.
        /// </summary>
        private List<XYZ> points;
        private double rotation;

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

        public int ColumnBarCount
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return this.columnBarCount;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this.columnBarCount = value;
            }
        }

        public int ColumnCover
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return this.columnCover;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this.columnCover = value;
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

        public int SteelArea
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

        public int SteelAreaX
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return this.steelAreaX;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this.steelAreaX = value;
            }
        }

        public int SteelAreaY
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return this.steelAreaY;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this.steelAreaY = value;
            }
        }

        public int StirrupArea
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return this.stirrupArea;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this.stirrupArea = value;
            }
        }

        public int StirrupAreaSecondary
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return this.stirrupAreaSecondary;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this.stirrupAreaSecondary = value;
            }
        }

        public int StirrupAreaJoint
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return this.stirrupAreaJoint;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this.stirrupAreaJoint = value;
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

        public double Rotation
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return this.rotation;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this.rotation = value;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public ColumnData(Element colu, Document doc)
        {
            // Set to null first so that any early return below leaves the record marked as unread.
            UniqueId = null;
            Parameter parameter = colu.GetParameter(CommonBase.ProjectGlobals.GetSysPubPara().ProductionTestPlaneRein);
            // A missing parameter, or one with no string value, leaves every property at its
            // default and Points null.
            if (parameter == null || parameter.AsString() == null)
            {
                return;
            }
            // Values are taken by position from a '#'-separated string. Positions 4, 5 and 8 are
            // read by nothing here.
            string[] array = parameter.AsString().Split('#');
            // The highest position read is 13, so fewer than 14 pieces means the string is
            // incomplete; for example, "4#30" splits into two pieces and returns here. Split keeps
            // empty pieces, so two adjacent '#' characters yield an empty entry, and
            // Convert.ToInt32 throws FormatException on it instead of returning.
            if (Enumerable.Count(array) < 14)
            {
                return;
            }
            ColumnBarCount = Convert.ToInt32(array[0]);
            ColumnCover = Convert.ToInt32(array[1]);
            YieldStrength = Convert.ToInt32(array[2]);
            ShearYieldStrength = Convert.ToInt32(array[3]);
            SteelArea = Convert.ToInt32(array[6]);
            ConcreteStrength = Convert.ToDouble(array[7]);
            SteelAreaX = Convert.ToInt32(array[9]);
            SteelAreaY = Convert.ToInt32(array[10]);
            StirrupArea = Convert.ToInt32(array[11]);
            StirrupAreaSecondary = Convert.ToInt32(array[12]);
            StirrupAreaJoint = Convert.ToInt32(array[13]);
            // The column must have a level, since the cast result is dereferenced without a check;
            // Height is that level's elevation, not a length of the column.
            Height = ((object)doc.GetElement(colu.LevelId) as Level).Elevation;
            Points = new List<XYZ>();
            // Assumes the column has a point location, because the cast result is used without a
            // check.
            Points.Add(((object)colu.Location as LocationPoint).Point);
            // The list returned by XYZUtils.SetPointZValue with 0.0 replaces Points, so later
            // comparisons use that list rather than the raw location point.
            Points = XYZUtils.SetPointZValue(Points, 0.0);
            Rotation = ((object)colu.Location as LocationPoint).Rotation;
            // Assigned last, so the record counts as complete only after every parse and lookup
            // above has succeeded.
            UniqueId = colu.UniqueId;
        }

        /// <summary>
        /// Appends this column's values to the caller's lists, one entry per list, or appends
        /// nothing when UniqueId is null. Because all twelve lists grow together or not at all,
        /// index i in each list refers to the same column across repeated calls. Integer values
        /// such as ColumnCover, YieldStrength and ColumnBarCount widen to double where the target
        /// list is List&lt;double&gt;.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SetValue(ref List<int> lstAsc, ref List<int> lstAsx, ref List<int> lstAsy, ref List<int> lstAsv, ref List<int> lstAsv0, ref List<int> lstAsvj, ref List<double> lstRcc, ref List<double> lstRotation, ref List<double> lstUc, ref List<double> lstFy, ref List<double> lstFyv, ref List<double> lstNfc)
        {
            if (UniqueId != null)
            {
                lstAsc.Add(SteelArea);
                lstAsx.Add(SteelAreaX);
                lstAsy.Add(SteelAreaY);
                lstAsv.Add(StirrupArea);
                lstAsv0.Add(StirrupAreaSecondary);
                lstAsvj.Add(StirrupAreaJoint);
                lstRcc.Add(ColumnCover);
                lstRotation.Add(Rotation);
                lstUc.Add(ConcreteStrength);
                lstFy.Add(YieldStrength);
                lstFyv.Add(ShearYieldStrength);
                lstNfc.Add(ColumnBarCount);
            }
        }

        /// <summary>
        /// Treats two columns as coincident when both hold the same non-zero number of points and
        /// their first points lie strictly closer than dEps, in Revit internal length units. For
        /// example, points 0.0005 apart give true with the default 0.001, while points exactly
        /// 0.001 apart give false. Both records must have a non-null Points list.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool IsSamePlaceWith(ColumnData coluIn, double dEps = 0.001)
        {
            return Points.Count == coluIn.Points.Count 
                && coluIn.Points.Count != 0 
                && Points[0].DistanceTo(coluIn.Points[0]) < dEps;
        }
    }
}
