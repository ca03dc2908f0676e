using System;
using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace CommonMethod
{
    /// <summary>Reading Revit elements the edge-member tools work on.</summary>
    public static class RevitUtils
    {
        /// <summary>
        /// The two corners of a rectangular wall opening (its BoundaryRect): <paramref name="ptMin"/>
        /// and <paramref name="ptMax"/>, at its bottom and top. Both stay as they were for an
        /// opening without a rectangle.
        /// </summary>
        public static void GetWallOpeingLocation(ref XYZ ptMin, ref XYZ ptMax, Opening opening)
        {
            IList<XYZ> rect = opening?.BoundaryRect;
            if (rect == null || rect.Count < 2)
                return;
            ptMin = rect[0];
            ptMax = rect[1];
        }

        /// <summary>
        /// The width (plan distance between the corners) and height (their difference in Z) of a
        /// rectangular wall opening, in feet; both stay as they were for an opening without a rectangle.
        /// </summary>
        public static void GetWallOpeingSize(ref double width, ref double height, Opening opening)
        {
            IList<XYZ> rect = opening?.BoundaryRect;
            if (rect == null || rect.Count < 2)
                return;
            XYZ a = rect[0], b = rect[1];
            width = Math.Sqrt((b.X - a.X) * (b.X - a.X) + (b.Y - a.Y) * (b.Y - a.Y));
            height = Math.Abs(b.Z - a.Z);
        }
    }
}
