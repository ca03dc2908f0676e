using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

namespace CommonMethod
{
    /// <summary>
    /// How two segments lie to each other (XYZUtils.GetLinesLoc), seen from the first:
    /// on one straight line, the first inside the second (-3 the same segment, -2 sharing an end,
    /// -1 strictly inside), the second inside the first (2 sharing an end, 1 strictly inside) or
    /// partly overlapping (3); 0 they meet at one point; 4 no common point.
    /// </summary>
    public enum LinesLocEnum
    {
        SAMEOF = -3,
        InnerSameEnd = -2,
        Inner = -1,
        Intersect = 0,
        Contain = 1,
        ContainSameEnd = 2,
        Overlap = 3,
        NoRelation = 4
    }

    /// <summary>
    /// Points, vectors and straight segments in Revit's internal units (feet). Points are compared
    /// within a tolerance the callers give (feet); angles are radians.
    /// </summary>
    public static class XYZUtils
    {
        private const double Eps = 1e-9;

        /// <summary>The relation code of GetLinesLoc (LinesLocEnum's values), usable as that enum's
        /// members and as its whole number alike.</summary>
        public struct LinesLocEnum
        {
            private readonly int code;

            private LinesLocEnum(int code) { this.code = code; }

            public static readonly LinesLocEnum SAMEOF = CommonMethod.LinesLocEnum.SAMEOF;
            public static readonly LinesLocEnum InnerSameEnd = CommonMethod.LinesLocEnum.InnerSameEnd;
            public static readonly LinesLocEnum Inner = CommonMethod.LinesLocEnum.Inner;
            public static readonly LinesLocEnum Intersect = CommonMethod.LinesLocEnum.Intersect;
            public static readonly LinesLocEnum Contain = CommonMethod.LinesLocEnum.Contain;
            public static readonly LinesLocEnum ContainSameEnd = CommonMethod.LinesLocEnum.ContainSameEnd;
            public static readonly LinesLocEnum Overlap = CommonMethod.LinesLocEnum.Overlap;
            public static readonly LinesLocEnum NoRelation = CommonMethod.LinesLocEnum.NoRelation;

            public static implicit operator int(LinesLocEnum loc) => loc.code;
            public static implicit operator LinesLocEnum(int code) => new LinesLocEnum(code);
            public static implicit operator LinesLocEnum(CommonMethod.LinesLocEnum loc) => new LinesLocEnum((int)loc);
            public static implicit operator CommonMethod.LinesLocEnum(LinesLocEnum loc) => (CommonMethod.LinesLocEnum)loc.code;
            public static bool operator ==(LinesLocEnum a, LinesLocEnum b) => a.code == b.code;
            public static bool operator !=(LinesLocEnum a, LinesLocEnum b) => a.code != b.code;
            public override bool Equals(object obj) => obj is LinesLocEnum other && other.code == code;
            public override int GetHashCode() => code;
            public override string ToString() => ((CommonMethod.LinesLocEnum)code).ToString();
        }

        // ---- turning -------------------------------------------------------------------------

        /// <summary>The vector turned by the angle about the axis (the Z axis when none is given).</summary>
        public static XYZ RotateVect(double angle, XYZ vect, XYZ axis = null)
        {
            return Transform.CreateRotationAtPoint(axis ?? XYZ.BasisZ, angle, XYZ.Zero).OfVector(vect);
        }

        /// <summary>The point turned by the angle about the vertical axis through <paramref name="origin"/>.</summary>
        public static XYZ RotatePoint(double angle, XYZ point, XYZ origin)
        {
            return origin + RotateVect(angle, point - origin);
        }

        /// <summary>The point carried by the transform.</summary>
        public static XYZ TransformPoint(XYZ point, Transform transform)
        {
            return transform.OfPoint(point);
        }

        /// <summary>The angle to turn <paramref name="from"/> counter-clockwise about the Z axis onto
        /// <paramref name="to"/>, in plan: 0 to 2 pi.</summary>
        public static double GetRotateAngle(XYZ from, XYZ to)
        {
            double angle = Math.Atan2(to.Y, to.X) - Math.Atan2(from.Y, from.X);
            while (angle < 0)
                angle += 2 * Math.PI;
            while (angle >= 2 * Math.PI)
                angle -= 2 * Math.PI;
            return angle;
        }

        // ---- points ------------------------------------------------------------------------

        /// <summary>The point at the height <paramref name="z"/>.</summary>
        public static XYZ SetPointZValue(this XYZ point, double z)
        {
            return new XYZ(point.X, point.Y, z);
        }

        /// <summary>The points, each at the height <paramref name="z"/> (a new list).</summary>
        public static List<XYZ> SetPointZValue(this List<XYZ> points, double z)
        {
            return points.Select(p => SetPointZValue(p, z)).ToList();
        }

        /// <summary>Whether the points lie within the tolerance of each other.</summary>
        public static bool IsEqual(XYZ a, XYZ b, double tolerance)
        {
            return a.DistanceTo(b) <= tolerance;
        }

        /// <summary>Whether the two points stand on one vertical axis: the same in plan within the tolerance.</summary>
        public static bool IsCodirectional(XYZ a, XYZ b, double tolerance)
        {
            return Math.Sqrt((a.X - b.X) * (a.X - b.X) + (a.Y - b.Y) * (a.Y - b.Y)) <= tolerance;
        }

        /// <summary>Puts the lower coordinates in <paramref name="min"/> and the higher in
        /// <paramref name="max"/>, axis by axis, so the two span a box.</summary>
        public static void ReCalPtMin_Max(ref XYZ min, ref XYZ max)
        {
            XYZ a = min, b = max;
            min = new XYZ(Math.Min(a.X, b.X), Math.Min(a.Y, b.Y), Math.Min(a.Z, b.Z));
            max = new XYZ(Math.Max(a.X, b.X), Math.Max(a.Y, b.Y), Math.Max(a.Z, b.Z));
        }

        /// <summary>The points ordered along the direction (by their projection on it), as a new list.</summary>
        public static List<XYZ> SortPointsWithVector(this List<XYZ> points, XYZ direction)
        {
            XYZ dir = direction.Normalize();
            return points.OrderBy(p => p.DotProduct(dir)).ToList();
        }

        /// <summary>The distance between the two points measured along the direction (always positive).</summary>
        public static double GetProjectDis(this XYZ a, XYZ b, XYZ direction)
        {
            return Math.Abs((b - a).DotProduct(direction.Normalize()));
        }

        /// <summary>
        /// Where <paramref name="point"/> lies from <paramref name="reference"/> along the direction:
        /// 0 level with it (within the tolerance), 1 ahead of it, 2 behind it.
        /// </summary>
        public static int GetPtAtOtherPtLoc(XYZ point, XYZ reference, XYZ direction, double tolerance)
        {
            double d = (point - reference).DotProduct(direction.Normalize());
            if (Math.Abs(d) <= tolerance)
                return 0;
            return d > 0 ? 1 : 2;
        }

        /// <summary>The point moved along <paramref name="direction"/> onto the plane through
        /// <paramref name="basePoint"/> square to it.</summary>
        public static XYZ GetProjectPt2Pt(XYZ point, XYZ basePoint, XYZ direction)
        {
            XYZ dir = direction.Normalize();
            return point - dir * (point - basePoint).DotProduct(dir);
        }

        /// <summary>The point projected onto the plane of the view (through its origin, square to its view direction).</summary>
        public static XYZ GetProjectPt2View(this XYZ point, View view)
        {
            return GetProjectPt2Pt(point, view.Origin, view.ViewDirection);
        }

        /// <summary>The foot of the perpendicular from the point on the endless line through <paramref name="line"/>.</summary>
        public static XYZ GetProjectPt2UnBoundLine(Line line, XYZ point)
        {
            XYZ dir = line.Direction.Normalize();
            return line.Origin + dir * (point - line.Origin).DotProduct(dir);
        }

        // ---- directions --------------------------------------------------------------------

        /// <summary>Whether the vectors run the same or opposite ways: the sine of the angle between them within the tolerance.</summary>
        public static bool IsParallel(XYZ a, XYZ b, double tolerance)
        {
            return a.Normalize().CrossProduct(b.Normalize()).GetLength() <= tolerance;
        }

        /// <summary>Whether the vectors are square to each other: the cosine of the angle between them within the tolerance.</summary>
        public static bool IsVertical(XYZ a, XYZ b, double tolerance)
        {
            return Math.Abs(a.Normalize().DotProduct(b.Normalize())) <= tolerance;
        }

        /// <summary>The unit vector square to the two parallel lines leading from the first to the second.</summary>
        public static XYZ GetVeSToEParallelLines(Line first, Line second)
        {
            XYZ dir = first.Direction.Normalize();
            XYZ across = second.Origin - first.Origin;
            return (across - dir * across.DotProduct(dir)).Normalize();
        }

        // ---- points and segments -------------------------------------------------------------

        /// <summary>Whether <paramref name="point"/> lies on the endless line through
        /// <paramref name="start"/> and <paramref name="end"/>, within the tolerance.</summary>
        public static bool IsSameLine(XYZ point, XYZ start, XYZ end, double tolerance)
        {
            XYZ dir = (end - start).Normalize();
            if (dir.GetLength() < Eps)
                return point.DistanceTo(start) <= tolerance;
            XYZ v = point - start;
            return (v - dir * v.DotProduct(dir)).GetLength() <= tolerance;
        }

        /// <summary>Whether all the points lie on one line of the given direction (through the
        /// first), within the tolerance.</summary>
        public static bool IsPointsOnSameLine(List<XYZ> points, XYZ direction, double tolerance)
        {
            if (points == null || points.Count < 2)
                return true;
            return points.All(p => IsSameLine(p, points[0], points[0] + direction, tolerance));
        }

        /// <summary>
        /// Whether the point lies on the segment, within the tolerance of it; its ends count only
        /// when <paramref name="includeEnds"/>.
        /// </summary>
        public static bool GetPtLocAtLine(this XYZ point, Line line, bool includeEnds = true, double tolerance = 0.001)
        {
            XYZ s = line.GetEndPoint(0), e = line.GetEndPoint(1);
            double length = s.DistanceTo(e);
            XYZ dir = (e - s) / length;
            double t = (point - s).DotProduct(dir);
            if ((point - (s + dir * t)).GetLength() > tolerance)
                return false;
            if (includeEnds)
                return t >= -tolerance && t <= length + tolerance;
            return t > tolerance && t < length - tolerance;
        }

        /// <summary>Whether the point lies on the segment (within 0.001), its ends counting only
        /// when <paramref name="includeEnds"/>.</summary>
        public static bool GetPtLocInnerLine(XYZ point, Line line, bool includeEnds)
        {
            return GetPtLocAtLine(point, line, includeEnds, 0.001);
        }

        /// <summary>Where the point lies along the segment: -1 before its start, 0 between its
        /// ends (within 0.001), 1 past its end.</summary>
        public static int IsPtInCurve(Line line, XYZ point)
        {
            const double tolerance = 0.001;
            XYZ s = line.GetEndPoint(0), e = line.GetEndPoint(1);
            double length = s.DistanceTo(e);
            double t = (point - s).DotProduct((e - s) / length);
            if (t < -tolerance)
                return -1;
            return t > length + tolerance ? 1 : 0;
        }

        /// <summary>How the two segments lie to each other (see LinesLocEnum), within 0.001.</summary>
        public static LinesLocEnum GetLinesLoc(this Line first, Line second)
        {
            const double tolerance = 0.001;
            XYZ s1 = first.GetEndPoint(0), e1 = first.GetEndPoint(1);
            XYZ s2 = second.GetEndPoint(0), e2 = second.GetEndPoint(1);
            XYZ d1 = e1 - s1, d2 = e2 - s2;
            double l1 = d1.GetLength();
            XYZ u = d1 / l1;
            bool collinear = IsParallel(d1, d2, 1e-6) && IsSameLine(s2, s1, e1, tolerance) && IsSameLine(e2, s1, e1, tolerance);
            if (!collinear)
                return SegmentsMeet(s1, e1, s2, e2, tolerance) ? CommonMethod.LinesLocEnum.Intersect : CommonMethod.LinesLocEnum.NoRelation;

            // Positions along the first segment: it runs from 0 to l1, the second from a to b.
            double ta = (s2 - s1).DotProduct(u), tb = (e2 - s1).DotProduct(u);
            double a = Math.Min(ta, tb), b = Math.Max(ta, tb);
            bool same0 = Math.Abs(a) <= tolerance, same1 = Math.Abs(b - l1) <= tolerance;
            if (same0 && same1)
                return CommonMethod.LinesLocEnum.SAMEOF;
            if (b < -tolerance || a > l1 + tolerance)
                return CommonMethod.LinesLocEnum.NoRelation;
            if (Math.Abs(b) <= tolerance || Math.Abs(a - l1) <= tolerance)
                return CommonMethod.LinesLocEnum.Intersect;
            bool firstInside = a <= tolerance && b >= l1 - tolerance;
            bool secondInside = a >= -tolerance && b <= l1 + tolerance;
            if (firstInside)
                return same0 || same1 ? CommonMethod.LinesLocEnum.InnerSameEnd : CommonMethod.LinesLocEnum.Inner;
            if (secondInside)
                return same0 || same1 ? CommonMethod.LinesLocEnum.ContainSameEnd : CommonMethod.LinesLocEnum.Contain;
            return CommonMethod.LinesLocEnum.Overlap;
        }

        /// <summary>Whether the segments (not on one line) have a point in common, within the tolerance.</summary>
        internal static bool SegmentsMeet(XYZ s1, XYZ e1, XYZ s2, XYZ e2, double tolerance)
        {
            XYZ p = ClosestPoints(s1, e1, s2, e2, out XYZ q);
            return p.DistanceTo(q) <= tolerance;
        }

        /// <summary>The closest points of two segments: the one on the first is returned, the one
        /// on the second handed back in <paramref name="onSecond"/>.</summary>
        internal static XYZ ClosestPoints(XYZ s1, XYZ e1, XYZ s2, XYZ e2, out XYZ onSecond)
        {
            XYZ d1 = e1 - s1, d2 = e2 - s2, r = s1 - s2;
            double a = d1.DotProduct(d1), e = d2.DotProduct(d2), f = d2.DotProduct(r);
            double s, t;
            if (a < Eps && e < Eps)
            {
                onSecond = s2;
                return s1;
            }
            if (a < Eps)
            {
                s = 0;
                t = Clamp(f / e);
            }
            else
            {
                double c = d1.DotProduct(r);
                if (e < Eps)
                {
                    t = 0;
                    s = Clamp(-c / a);
                }
                else
                {
                    double b = d1.DotProduct(d2), denom = a * e - b * b;
                    s = denom > Eps ? Clamp((b * f - c * e) / denom) : 0;
                    t = (b * s + f) / e;
                    if (t < 0)
                    {
                        t = 0;
                        s = Clamp(-c / a);
                    }
                    else if (t > 1)
                    {
                        t = 1;
                        s = Clamp((b - c) / a);
                    }
                }
            }
            onSecond = s2 + d2 * t;
            return s1 + d1 * s;
        }

        private static double Clamp(double v) => v < 0 ? 0 : v > 1 ? 1 : v;
    }
}
