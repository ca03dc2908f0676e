using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace CommonMethod
{
    /// <summary>Points as equal when within 0.001 (feet) of each other, for Distinct and the like.</summary>
    public class XYZComparer : IEqualityComparer<XYZ>
    {
        private const double Tolerance = 0.001;

        public bool Equals(XYZ a, XYZ b)
        {
            if (a == null || b == null)
                return a == null && b == null;
            return a.DistanceTo(b) <= Tolerance;
        }

        /// <summary>One value for every point: equality within a tolerance can't be hashed finer.</summary>
        public int GetHashCode(XYZ point)
        {
            return 0;
        }
    }
}
