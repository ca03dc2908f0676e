using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

namespace CommonMethod.CurveUtils
{
    /// <summary>
    /// A straight line as a start point, a unit direction and the stretch it covers along it
    /// (from T0 to T1; endless ones infinite), so bound and unbound Revit lines are handled alike.
    /// </summary>
    internal struct LineSpan
    {
        public readonly XYZ P, D;
        public readonly double T0, T1;

        public LineSpan(XYZ p, XYZ d, double t0, double t1)
        {
            P = p;
            D = d;
            T0 = t0;
            T1 = t1;
        }

        /// <summary>The line's stretch; the whole endless line when <paramref name="endless"/>.</summary>
        public static LineSpan Of(Line line, bool endless = false)
        {
            if (!line.IsBound)
                return new LineSpan(line.Origin, line.Direction.Normalize(), double.NegativeInfinity, double.PositiveInfinity);
            XYZ s = line.GetEndPoint(0), e = line.GetEndPoint(1);
            double length = s.DistanceTo(e);
            return endless
                ? new LineSpan(s, (e - s) / length, double.NegativeInfinity, double.PositiveInfinity)
                : new LineSpan(s, (e - s) / length, 0, length);
        }

        /// <summary>The segment from <paramref name="s"/> to <paramref name="e"/>; a single point when they meet.</summary>
        public static LineSpan Of(XYZ s, XYZ e, bool endless = false)
        {
            double length = s.DistanceTo(e);
            if (length < 1e-12)
                return new LineSpan(s, XYZ.BasisX, 0, 0);
            XYZ d = (e - s) / length;
            return endless ? new LineSpan(s, d, double.NegativeInfinity, double.PositiveInfinity) : new LineSpan(s, d, 0, length);
        }

        public XYZ At(double t) => P + D * t;

        public double Clamp(double t) => Math.Max(T0, Math.Min(T1, t));

        /// <summary>The nearest point of the stretch to the point.</summary>
        public XYZ Closest(XYZ point) => At(Clamp((point - P).DotProduct(D)));

        /// <summary>
        /// The nearest points of the two stretches: the one on this returned, the one on the other
        /// in <paramref name="onOther"/>. Parallel stretches give the pair nearest the start of the
        /// part of this that faces the other (or of this, when none does).
        /// </summary>
        public XYZ Closest(LineSpan other, out XYZ onOther)
        {
            XYZ r = P - other.P;
            double b = D.DotProduct(other.D), c = D.DotProduct(r), f = other.D.DotProduct(r);
            double denom = 1 - b * b;
            double s;
            if (denom < 1e-12)
            {
                // Parallel: start from the first point of this lying alongside the other.
                double o0 = (other.At(Math.Max(other.T0, -1e15)) - P).DotProduct(D), o1 = (other.At(Math.Min(other.T1, 1e15)) - P).DotProduct(D);
                s = Clamp(Math.Min(o0, o1));
            }
            else
                s = Clamp((b * f - c) / denom);
            // Alternate between the two stretches until the pair settles (exact for lines after two rounds).
            double t = other.Clamp((At(s) - other.P).DotProduct(other.D));
            s = Clamp((other.At(t) - P).DotProduct(D));
            t = other.Clamp((At(s) - other.P).DotProduct(other.D));
            onOther = other.At(t);
            return At(s);
        }
    }

    /// <summary>Lines and curve lists: distances, relations and merging, in feet.</summary>
    public static class CurveUtils
    {
        /// <summary>The least distance between the two lines (segments, or endless ones), in plan.</summary>
        public static double GetMinDis(Line first, Line second)
        {
            LineSpan a = Flat(first), b = Flat(second);
            XYZ p = a.Closest(b, out XYZ q);
            return p.DistanceTo(q);
        }

        /// <summary>The distance between two parallel lines, taken as endless, in plan: from the
        /// first's start to the second line.</summary>
        public static double GetMindisByParallerLine(Line first, Line second)
        {
            LineSpan b = Flat(second, true);
            XYZ p = Flat(first).P;
            return p.DistanceTo(b.Closest(p));
        }

        /// <summary>Whether the two lines lie on one straight line (within 0.001).</summary>
        public static bool IsCollineationLines(Line first, Line second)
        {
            LineSpan a = LineSpan.Of(first, true), b = LineSpan.Of(second, true);
            return XYZUtils.IsParallel(a.D, b.D, 1e-6) && b.P.DistanceTo(a.Closest(b.P)) <= 0.001;
        }

        /// <summary>
        /// Whether the two lines are the same segment: their ends meet within 0.001, in the same
        /// order, or either order when <paramref name="ignoreDirection"/>.
        /// </summary>
        public static bool IsSameLines(Line first, Line second, bool ignoreDirection)
        {
            const double tolerance = 0.001;
            if (first == null || second == null)
                return false;
            XYZ s1 = first.GetEndPoint(0), e1 = first.GetEndPoint(1), s2 = second.GetEndPoint(0), e2 = second.GetEndPoint(1);
            if (s1.DistanceTo(s2) <= tolerance && e1.DistanceTo(e2) <= tolerance)
                return true;
            return ignoreDirection && s1.DistanceTo(e2) <= tolerance && e1.DistanceTo(s2) <= tolerance;
        }

        /// <summary>
        /// How the two segments lie to each other: -4 not on one straight line, else
        /// XYZUtils.GetLinesLoc's code (-3 to 3 along each other, 0 meeting end to end, 4 apart).
        /// </summary>
        public static int GetLinsLoc(Line first, Line second)
        {
            if (first == null || second == null || !IsCollineationLines(first, second))
                return -4;
            return XYZUtils.GetLinesLoc(first, second);
        }

        /// <summary>
        /// Where the first of two parallel lines lies from the second, measured along
        /// <paramref name="direction"/> (square to them): 0 level with it (within 0.001), 1 ahead, 2 behind.
        /// </summary>
        public static int GetParallelLinesLoc(Line first, Line second, XYZ direction)
        {
            return XYZUtils.GetPtAtOtherPtLoc(LineSpan.Of(first).P, LineSpan.Of(second).P, direction, 0.001);
        }

        /// <summary>
        /// Joins the lines of the list that lie on one straight line and touch or overlap into
        /// one line spanning them, until none are left to join; other curves stay as they are.
        /// </summary>
        public static void MergeLstCv(ref List<Curve> curves)
        {
            if (curves == null)
                return;
            List<Curve> list = curves.ToList();
            bool merged = true;
            while (merged)
            {
                merged = false;
                for (int i = 0; i < list.Count && !merged; i++)
                {
                    if (!(list[i] is Line a))
                        continue;
                    for (int j = i + 1; j < list.Count; j++)
                    {
                        if (!(list[j] is Line b) || !IsCollineationLines(a, b))
                            continue;
                        int loc = XYZUtils.GetLinesLoc(a, b);
                        if (loc == (int)LinesLocEnum.NoRelation)
                            continue;
                        LineSpan span = LineSpan.Of(a);
                        double[] t = { 0, span.T1, (b.GetEndPoint(0) - span.P).DotProduct(span.D), (b.GetEndPoint(1) - span.P).DotProduct(span.D) };
                        list[i] = Line.CreateBound(span.At(t.Min()), span.At(t.Max()));
                        list.RemoveAt(j);
                        merged = true;
                        break;
                    }
                }
            }
            curves = list;
        }

        /// <summary>The line's stretch with its heights dropped to 0 (a vertical line becomes a point); the
        /// whole straight line when <paramref name="endless"/>.</summary>
        internal static LineSpan Flat(Line line, bool endless = false)
        {
            if (!line.IsBound)
            {
                XYZ d = new XYZ(line.Direction.X, line.Direction.Y, 0);
                XYZ o = XYZUtils.SetPointZValue(line.Origin, 0);
                return d.GetLength() < 1e-12 ? new LineSpan(o, XYZ.BasisX, 0, 0) : new LineSpan(o, d.Normalize(), double.NegativeInfinity, double.PositiveInfinity);
            }
            return LineSpan.Of(XYZUtils.SetPointZValue(line.GetEndPoint(0), 0), XYZUtils.SetPointZValue(line.GetEndPoint(1), 0), endless);
        }

        /// <summary>The straight pieces a curve is made of: a line itself, any other curve as its tessellation.</summary>
        internal static List<LineSpan> Pieces(Curve curve, bool endless = false)
        {
            if (curve is Line line)
                return new List<LineSpan> { LineSpan.Of(line, endless) };
            IList<XYZ> points = curve.Tessellate();
            var pieces = new List<LineSpan>();
            for (int i = 1; i < points.Count; i++)
            {
                if (points[i - 1].DistanceTo(points[i]) > 1e-9)
                    pieces.Add(LineSpan.Of(points[i - 1], points[i]));
            }
            return pieces;
        }
    }

    /// <summary>Points against curves and closed outlines of curves.</summary>
    public static class PointInCurves
    {
        /// <summary>
        /// Where the point lies against the closed outline the curves make, in plan: 1 inside,
        /// 0 on the outline (within <paramref name="tolerance"/>), -1 outside. The curves may come
        /// in any order and direction.
        /// </summary>
        public static int IsPointInCurves(XYZ point, List<Curve> curves, double tolerance = 0.001)
        {
            return InOutline(point, curves, tolerance);
        }

        /// <summary>As for a list: 1 inside, 0 on the outline, -1 outside.</summary>
        public static int IsPointInCurves(XYZ point, CurveArray curves, double tolerance = 0.001)
        {
            return InOutline(point, curves.Cast<Curve>(), tolerance);
        }

        /// <summary>As for a list: 1 inside, 0 on the outline, -1 outside.</summary>
        public static int IsPointInCurves(XYZ point, CurveLoop curves, double tolerance = 0.001)
        {
            return InOutline(point, curves, tolerance);
        }

        private static int InOutline(XYZ point, IEnumerable<Curve> curves, double tolerance)
        {
            double tol = Math.Max(tolerance, 1e-9);
            double x = point.X, y = point.Y;
            bool inside = false;
            foreach (Curve curve in curves)
            {
                foreach (LineSpan piece in CurveUtils.Pieces(curve))
                {
                    XYZ a = piece.At(piece.T0), b = piece.At(piece.T1);
                    XYZ fa = new XYZ(a.X, a.Y, 0), fb = new XYZ(b.X, b.Y, 0), fp = new XYZ(x, y, 0);
                    if (fa.DistanceTo(fb) > 1e-12 && LineSpan.Of(fa, fb).Closest(fp).DistanceTo(fp) <= tol)
                        return 0;
                    if ((a.Y > y) != (b.Y > y) && x < (b.X - a.X) * (y - a.Y) / (b.Y - a.Y) + a.X)
                        inside = !inside;
                }
            }
            return inside ? 1 : -1;
        }

        /// <summary>
        /// Whether the point lies on the line within the tolerance: on the segment, or anywhere
        /// on the endless line through it when <paramref name="endless"/>.
        /// </summary>
        public static bool IsPointOnLine(Line line, XYZ point, bool endless, double tolerance)
        {
            return LineSpan.Of(line, endless).Closest(point).DistanceTo(point) <= tolerance;
        }

        /// <summary>Whether the point lies on the curve within the tolerance, away from its two ends.</summary>
        public static bool IsPointOnCurve(Curve curve, XYZ point, double tolerance)
        {
            if (!IsPointOnCurve2End(curve, point, tolerance))
                return false;
            return !curve.IsBound || (point.DistanceTo(curve.GetEndPoint(0)) > tolerance && point.DistanceTo(curve.GetEndPoint(1)) > tolerance);
        }

        /// <summary>Whether the point lies on the curve within the tolerance, its two ends included.</summary>
        public static bool IsPointOnCurve2End(Curve curve, XYZ point, double tolerance)
        {
            return GetCloestPointOnCurve(point, curve).DistanceTo(point) <= tolerance;
        }

        /// <summary>The point of the curve nearest to the point; for a line, of its whole straight
        /// line when <paramref name="endless"/>.</summary>
        public static XYZ GetCloestPointOnCurve(XYZ point, Curve curve, bool endless = false)
        {
            if (curve is Line line)
                return LineSpan.Of(line, endless).Closest(point);
            return curve.Project(point).XYZPoint;
        }
    }

    /// <summary>Where curves meet. Lines are exact; other curves go by their tessellation.</summary>
    public static class CurveIntersect
    {
        /// <summary>Points closer than this are one, in feet.</summary>
        private const double Tolerance = 1e-6;

        /// <summary>
        /// The point where the two curves meet, or null; a curve counts as endless (a line's
        /// whole straight line) when its flag is set. Curves that run along each other for a
        /// stretch meet nowhere in particular: null, unless they only touch end to end.
        /// </summary>
        public static XYZ Intersect(Curve first, Curve second, bool endlessFirst = false, bool endlessSecond = false)
        {
            return IntersectPoints(first, second, endlessFirst, endlessSecond).FirstOrDefault();
        }

        /// <summary>The points where the two curves meet (see Intersect), none repeated.</summary>
        public static List<XYZ> IntersectPoints(Curve first, Curve second, bool endlessFirst = false, bool endlessSecond = false)
        {
            var points = new List<XYZ>();
            foreach (LineSpan a in CurveUtils.Pieces(first, endlessFirst))
            {
                foreach (LineSpan b in CurveUtils.Pieces(second, endlessSecond))
                {
                    XYZ p = Meet(a, b);
                    if (p != null && !points.Any(q => q.DistanceTo(p) <= Tolerance * 10))
                        points.Add(p);
                }
            }
            return points;
        }

        /// <summary>The points where the two curves cross away from the ends of either.</summary>
        public static List<XYZ> IntersectPointsWithoutEnd(Curve first, Curve second)
        {
            return IntersectPoints(first, second)
                .Where(p => !AtEnd(first, p) && !AtEnd(second, p))
                .ToList();
        }

        /// <summary>Whether the two curves have a point in common, overlaps included.</summary>
        public static bool IsTwoCurveIntersect(Curve first, Curve second)
        {
            if (IntersectPoints(first, second).Count > 0)
                return true;
            return CurveUtils.Pieces(first).Any(a => CurveUtils.Pieces(second).Any(b => a.Closest(b, out XYZ q).DistanceTo(q) <= Tolerance));
        }

        /// <summary>Whether an end of the first curve meets an end of the second within the
        /// tolerance; the meeting point is handed back in <paramref name="point"/>.</summary>
        public static bool IsCurveIntersectAtEnds(ref XYZ point, Curve first, Curve second, double tolerance)
        {
            for (int i = 0; i < 2; i++)
            {
                for (int j = 0; j < 2; j++)
                {
                    if (first.GetEndPoint(i).DistanceTo(second.GetEndPoint(j)) <= tolerance)
                    {
                        point = first.GetEndPoint(i);
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>Whether the two curves are the same: their ends meet within the tolerance, in
        /// either order, and so do their middles.</summary>
        public static bool IsSameTwoCurves(Curve first, Curve second, double tolerance)
        {
            XYZ s1 = first.GetEndPoint(0), e1 = first.GetEndPoint(1), s2 = second.GetEndPoint(0), e2 = second.GetEndPoint(1);
            bool ends = (s1.DistanceTo(s2) <= tolerance && e1.DistanceTo(e2) <= tolerance)
                || (s1.DistanceTo(e2) <= tolerance && e1.DistanceTo(s2) <= tolerance);
            if (!ends)
                return false;
            if (first is Line && second is Line)
                return true;
            return first.Evaluate(0.5, true).DistanceTo(second.Evaluate(0.5, true)) <= tolerance;
        }

        /// <summary>Where two straight stretches meet in one point, or null.</summary>
        private static XYZ Meet(LineSpan a, LineSpan b)
        {
            XYZ p = a.Closest(b, out XYZ q);
            if (p.DistanceTo(q) > Tolerance)
                return null;
            if (XYZUtils.IsParallel(a.D, b.D, 1e-9))
            {
                // Along each other: one point only when they touch end to end.
                double b0 = (b.At(Math.Max(b.T0, -1e15)) - a.P).DotProduct(a.D), b1 = (b.At(Math.Min(b.T1, 1e15)) - a.P).DotProduct(a.D);
                double from = Math.Max(a.T0, Math.Min(b0, b1)), to = Math.Min(a.T1, Math.Max(b0, b1));
                return to - from <= Tolerance ? a.At((from + to) / 2) : null;
            }
            return (p + q) / 2;
        }

        private static bool AtEnd(Curve curve, XYZ point)
        {
            return curve.IsBound && (curve.GetEndPoint(0).DistanceTo(point) <= Tolerance * 10 || curve.GetEndPoint(1).DistanceTo(point) <= Tolerance * 10);
        }
    }

    /// <summary>Moving curves.</summary>
    public static class OffsetCurve
    {
        /// <summary>The line moved <paramref name="distance"/> along <paramref name="direction"/>.</summary>
        public static Line TransformCv(Line line, double distance, XYZ direction)
        {
            XYZ move = direction.Normalize() * distance;
            if (!line.IsBound)
                return Line.CreateUnbound(line.Origin + move, line.Direction);
            return Line.CreateBound(line.GetEndPoint(0) + move, line.GetEndPoint(1) + move);
        }

        /// <summary>The curve moved <paramref name="distance"/> along <paramref name="direction"/>.</summary>
        public static Curve TransformCv(Curve curve, double distance, XYZ direction)
        {
            if (curve is Line line)
                return TransformCv(line, distance, direction);
            return curve.CreateTransformed(Transform.CreateTranslation(direction.Normalize() * distance));
        }

        /// <summary>The curve moved up or down so that it starts at the height <paramref name="z"/>
        /// (a line lies wholly at that height).</summary>
        public static Curve SetCvZ(this Curve curve, double z)
        {
            if (curve is Line line)
            {
                if (!line.IsBound)
                    return Line.CreateUnbound(XYZUtils.SetPointZValue(line.Origin, z), line.Direction);
                return Line.CreateBound(XYZUtils.SetPointZValue(line.GetEndPoint(0), z), XYZUtils.SetPointZValue(line.GetEndPoint(1), z));
            }
            return TransformCv(curve, z - curve.GetEndPoint(0).Z, XYZ.BasisZ);
        }
    }

    /// <summary>Curve containers turned into plain lists.</summary>
    public static class CurveListExchange
    {
        /// <summary>The curves of the loop, in its order.</summary>
        public static List<Curve> LoopToList(CurveLoop loop)
        {
            return loop == null ? new List<Curve>() : loop.ToList();
        }
    }
}
