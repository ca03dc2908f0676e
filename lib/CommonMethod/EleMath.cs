using System;
using System.Collections.Generic;
using System.Linq;
using CommonBase;
using CommonWallAssembly;

namespace CommonMethod
{
    /// <summary>
    /// Where two walls meet (mm) and how. PointStyle, for walls A (first) and B (second):
    /// 11/12/21/22 end to end (A start/end with B start/end), 31/32 A's start/end on B's middle,
    /// 33/34 B's start/end on A's middle, 4 the middles cross, 0 apart; the end and T styles take
    /// a leading 1, 2 or 3 (111, 112, 221, 222, 331, 332, 333, 334) when the walls are not square to each other.
    /// </summary>
    public class CrossPoint
    {
        public double x, y, z;
        public int PointStyle;
    }

    /// <summary>Plan geometry (mm) on the wall-design elements: crossings, mapping, angles, and reinforcement merging.</summary>
    public static class EleMath
    {
        /// <summary>Nodes closer than this are one, mm.</summary>
        private const double NodeTol = 10;

        // ---- crossings -------------------------------------------------------------------

        /// <summary>How walls <paramref name="a"/> and <paramref name="b"/> meet within <paramref name="tol"/> mm, and where (see CrossPoint).</summary>
        public static CrossPoint GetCross(CSimWall_Rev a, CSimWall_Rev b, double tol)
        {
            var res = new CrossPoint { z = a.Stz };
            if (ReferenceEquals(a, b)) return res;
            Pt as_ = new Pt(a.Stx, a.Sty), ae = new Pt(a.Endx, a.Endy), bs = new Pt(b.Stx, b.Sty), be = new Pt(b.Endx, b.Endy);
            if (as_.Dist(ae) < 1e-6 || bs.Dist(be) < 1e-6) return res;
            bool square = Math.Abs(LineAngle(as_, ae, bs, be) - 90) <= 5;

            // end to end
            if (as_.Dist(bs) <= tol) return Set(res, as_, square ? 11 : 111);
            if (as_.Dist(be) <= tol) return Set(res, as_, square ? 12 : 112);
            if (ae.Dist(bs) <= tol) return Set(res, ae, square ? 21 : 221);
            if (ae.Dist(be) <= tol) return Set(res, ae, square ? 22 : 222);
            // an end on the other's middle (T); the point is the foot on the through wall
            if (OnMiddle(as_, bs, be, tol, out Pt f)) return Set(res, f, square ? 31 : 331);
            if (OnMiddle(ae, bs, be, tol, out f)) return Set(res, f, square ? 32 : 332);
            if (OnMiddle(bs, as_, ae, tol, out f)) return Set(res, f, square ? 33 : 333);
            if (OnMiddle(be, as_, ae, tol, out f)) return Set(res, f, square ? 34 : 334);
            // middles cross
            if (SegCross(as_, ae, bs, be, out Pt c)) return Set(res, c, 4);
            return res;
        }

        /// <summary>
        /// Where the line crosses the column's outline: of the crossings of the (endless) line with
        /// the four edges, the one nearest to <paramref name="refPt"/>, or the farthest when
        /// <paramref name="isStirrup"/>. The column's centre when the line misses it.
        /// </summary>
        public static CMyPoint GetCross(CMyLine line, CSimColumn_Rev column, CMyPoint refPt, bool isStirrup)
        {
            Pt p = new Pt(line.Stx, line.Sty), q = new Pt(line.Endx, line.Endy);
            var hits = new List<Pt>();
            column.GetOutline();
            foreach (CMyLine edge in new[] { column.Line1, column.Line2, column.Line3, column.Line4 })
            {
                if (LineSegCross(p, q, new Pt(edge.Stx, edge.Sty), new Pt(edge.Endx, edge.Endy), out Pt h)) hits.Add(h);
            }
            if (hits.Count == 0) return new CMyPoint(column.Stx, column.Sty, column.Stz);
            Pt r = new Pt(refPt.x, refPt.y);
            Pt best = isStirrup ? hits.OrderByDescending(h => h.Dist(r)).First() : hits.OrderBy(h => h.Dist(r)).First();
            return new CMyPoint(best.X, best.Y, refPt.z);
        }

        /// <summary>Whether the two walls meet or cross (within 40 mm); never a wall with itself.</summary>
        public static bool IfCross(CSimWall_Rev a, CSimWall_Rev b)
        {
            return GetCross(a, b, 40).PointStyle != 0;
        }

        // ---- points and nodes ---------------------------------------------------------------

        /// <summary>The point on the wall <paramref name="dist"/> mm from the node (one of its ends) towards the wall's other end.</summary>
        public static CrossPoint GetPoint(CSimWall_Rev wall, CSimNode_Rev node, double dist)
        {
            Pt s = new Pt(wall.Stx, wall.Sty), e = new Pt(wall.Endx, wall.Endy), n = new Pt(node.x, node.y);
            Pt far = n.Dist(s) <= n.Dist(e) ? e : s;
            Pt d = (far - n).Unit();
            return new CrossPoint { x = n.X + d.X * dist, y = n.Y + d.Y * dist, z = node.z };
        }

        /// <summary>The point on the module <paramref name="dist"/> mm from the joint towards the module's other end.</summary>
        public static CMyPoint GetPoint(CEdgeWallModule module, CEdgeJd jd, double dist)
        {
            Pt n = new Pt(jd.x, jd.y);
            Pt d = (FarEnd(module, n) - n).Unit();
            return new CMyPoint(n.X + d.X * dist, n.Y + d.Y * dist, jd.z);
        }

        /// <summary>Whether the point lies in the column's outline (1 mm tolerance).</summary>
        public static bool IfIn(CSimColumn_Rev column, CMyPoint pt)
        {
            double a = column.ZuAngle, dx = pt.x - column.Stx, dy = pt.y - column.Sty;
            double u = dx * Math.Cos(a) + dy * Math.Sin(a), w = -dx * Math.Sin(a) + dy * Math.Cos(a);
            return Math.Abs(u) <= column.B / 2.0 + 1 && Math.Abs(w) <= column.H / 2.0 + 1;
        }

        /// <summary>Whether two nodes are one point in plan.</summary>
        public static bool IfMatch(CSimNode_Rev a, CSimNode_Rev b) => Near(a.x, a.y, b.x, b.y);

        /// <summary>Whether a member joint and a node are one point in plan.</summary>
        public static bool IfMatch(CEdgeJd a, CSimNode_Rev b) => Near(a.x, a.y, b.x, b.y);

        /// <summary>Whether a member joint and a point are one point in plan.</summary>
        public static bool IfMatch(CEdgeJd a, CMyPoint b) => Near(a.x, a.y, b.x, b.y);

        /// <summary>The plan distance between two nodes, mm.</summary>
        public static double CalDist(CSimNode_Rev a, CSimNode_Rev b) => Math.Sqrt((a.x - b.x) * (a.x - b.x) + (a.y - b.y) * (a.y - b.y));

        // ---- angles -----------------------------------------------------------------------

        /// <summary>The direction of the module leaving the joint, degrees 0-360 from the X axis.</summary>
        public static double GetAzimuth(CEdgeWallModule module, CEdgeJd jd) => GetAzimuth(module, jd.x, jd.y);

        /// <summary>The direction of the module leaving the point (x, y) at one of its ends, degrees 0-360.</summary>
        public static double GetAzimuth(CEdgeWallModule module, double x, double y)
        {
            Pt n = new Pt(x, y);
            Pt d = FarEnd(module, n) - n;
            double ang = Math.Atan2(d.Y, d.X) * 180 / Math.PI;
            return ang < 0 ? ang + 360 : ang;
        }

        /// <summary>The angle between the two modules' lines, degrees 0-90.</summary>
        public static double GetAngle(CEdgeWallModule a, CEdgeWallModule b)
        {
            return LineAngle(new Pt(a.Stx, a.Sty), new Pt(a.Endx, a.Endy), new Pt(b.Stx, b.Sty), new Pt(b.Endx, b.Endy));
        }

        /// <summary>
        /// The band <paramref name="width"/> wide around the line (width/2 to each side), as its
        /// four corners in order, in the line's units.
        /// </summary>
        public static List<PlatePoint> GetOutLine(PlateLine line, double width)
        {
            double dx = line.EndP.x - line.StP.x, dy = line.EndP.y - line.StP.y, len = Math.Sqrt(dx * dx + dy * dy);
            double nx = len > 0 ? -dy / len * width / 2 : 0, ny = len > 0 ? dx / len * width / 2 : 0;
            return new List<PlatePoint>
            {
                new PlatePoint(line.StP.x + nx, line.StP.y + ny, line.StP.z),
                new PlatePoint(line.EndP.x + nx, line.EndP.y + ny, line.EndP.z),
                new PlatePoint(line.EndP.x - nx, line.EndP.y - ny, line.EndP.z),
                new PlatePoint(line.StP.x - nx, line.StP.y - ny, line.StP.z),
            };
        }

        // ---- mapping the design model onto the Revit model ----------------------------------

        /// <summary>
        /// Whether the design wall lies on the Revit wall: parallel within 5°, its axis within
        /// half the Revit wall's thickness (at least 50 mm) of the Revit wall's axis, and
        /// overlapping it along the axis: by its midpoint, or anywhere when <paramref name="partOverlap"/>.
        /// </summary>
        public static bool IfCanMapp(CSimWall_Rev design, CSimWall_Rev rev, bool partOverlap = false)
        {
            Pt ds = new Pt(design.Stx, design.Sty), de = new Pt(design.Endx, design.Endy);
            Pt rs = new Pt(rev.Stx, rev.Sty), re = new Pt(rev.Endx, rev.Endy);
            double rl = rs.Dist(re);
            if (rl < 1e-6 || ds.Dist(de) < 1e-6) return false;
            if (LineAngle(ds, de, rs, re) > 5) return false;
            Pt mid = new Pt((ds.X + de.X) / 2, (ds.Y + de.Y) / 2);
            double tol = Math.Max(rev.B / 2, 50);
            if (LineDist(mid, rs, re) > tol) return false;
            Pt u = (re - rs).Unit();
            double t1 = (ds - rs).Dot(u), t2 = (de - rs).Dot(u), tm = (mid - rs).Dot(u);
            if (partOverlap)
                return Math.Min(Math.Max(t1, t2), rl) - Math.Max(Math.Min(t1, t2), 0) > 0;
            return tm >= -NodeTol && tm <= rl + NodeTol;
        }

        /// <summary>
        /// Whether the design column stands on the Revit column: its centre within the Revit
        /// column's outline, or within half its larger side (at least 100 mm) when <paramref name="loose"/>.
        /// </summary>
        public static bool IfCanMapp(CSimColumn_Rev design, CSimColumn_Rev rev, bool loose = false)
        {
            var p = new CMyPoint(design.Stx, design.Sty, design.Stz);
            if (rev.B > 0 && rev.H > 0 && IfIn(rev, p)) return true;
            if (!loose) return false;
            double d = Math.Sqrt((design.Stx - rev.Stx) * (design.Stx - rev.Stx) + (design.Sty - rev.Sty) * (design.Sty - rev.Sty));
            return d <= Math.Max(Math.Max(rev.B, rev.H) / 2.0, 100);
        }

        // ---- member types and reinforcement merging ---------------------------------------------

        /// <summary>Whether two members have the same shape: type, core, flanges, links and column flags.</summary>
        public static bool IfTheSame(CSimWallMemberType_Rev a, CSimWallMemberType_Rev b)
        {
            if (a == null || b == null) return false;
            return a.TypeCode == b.TypeCode && a.TypeName == b.TypeName
                && a.B == b.B && a.B1 == b.B1 && a.B2 == b.B2 && a.B3 == b.B3 && a.B4 == b.B4
                && a.H == b.H && a.H1 == b.H1 && a.H2 == b.H2 && a.H3 == b.H3 && a.H4 == b.H4 && a.H5 == b.H5
                && a.ifLink_L == b.ifLink_L && a.ifLink_R == b.ifLink_R && a.ifLink_U == b.ifLink_U && a.ifLink_D == b.ifLink_D
                && a.ifLink_MU == b.ifLink_MU && a.ifLink_MD == b.ifLink_MD && a.ifLink_RD == b.ifLink_RD
                && a.IfZu1 == b.IfZu1 && a.IfZu2 == b.IfZu2;
        }

        /// <summary>
        /// The storey record that covers both: the envelope of their results (larger areas, stronger
        /// grade) with its bars chosen again; levels from the first.
        /// </summary>
        public static CSimMemRein MemReinMerge(CSimMemRein a, CSimMemRein b, CSimWallMemberType_Rev typeA, CSimWallMemberType_Rev typeB, WALL001001 set, CSimTotalInfo_Rev info)
        {
            CSimMemRein merged = a.CloneInputs();
            merged.Envelope(b);
            merged.GetMemRein(typeA, set);
            merged.GetMemStirrup(typeA, set, info);
            return merged;
        }

        /// <summary>
        /// Merges member <paramref name="b"/> into <paramref name="a"/> (same shape) when, storey by
        /// storey, the enveloping bars weigh no more than dou_Num3 times b's own; then a takes the
        /// envelope. False, and nothing changed, otherwise.
        /// </summary>
        public static bool MemReinMerge(ref CSimWallMember_Rev a, ref CSimWallMember_Rev b, WALL001001 set, CSimTotalInfo_Rev info)
        {
            if (a == null || b == null || a.MemRein.Count != b.MemRein.Count) return false;
            if (!IfTheSame(a.WallMemberType, b.WallMemberType)) return false;
            double factor = set != null && set.dou_Num3 > 0 ? set.dou_Num3 : 1.0;
            var merged = new List<CSimMemRein>();
            for (int k = 0; k < a.MemRein.Count; k++)
            {
                CSimMemRein m = MemReinMerge(a.MemRein[k], b.MemRein[k], a.WallMemberType, b.WallMemberType, set, info);
                double after = m.GetMemStCont(a.WallMemberType, 3000);
                double own = b.MemRein[k].GetMemStCont(b.WallMemberType, 3000);
                if (after > own * factor + 1e-9) return false;
                merged.Add(m);
            }
            for (int k = 0; k < merged.Count; k++)
            {
                merged[k].FamilyInsId_DB = a.MemRein[k].FamilyInsId_DB;
                merged[k].BasePt = a.MemRein[k].BasePt;
                a.MemRein[k] = merged[k];
            }
            return true;
        }

        /// <summary>Takes the results of storey <paramref name="source"/> into <paramref name="target"/> (envelope); the caller chooses the bars again.</summary>
        public static void MemReinTrans(ref CSimMemRein target, CSimMemRein source, CSimWallMemberType_Rev typeTarget, CSimWallMemberType_Rev typeSource)
        {
            if (target == null || source == null) return;
            target.Envelope(source);
        }

        // ---- private plan helpers ----------------------------------------------------------

        private struct Pt
        {
            public readonly double X, Y;
            public Pt(double x, double y) { X = x; Y = y; }
            public static Pt operator -(Pt a, Pt b) => new Pt(a.X - b.X, a.Y - b.Y);
            public double Dot(Pt o) => X * o.X + Y * o.Y;
            public double Cross(Pt o) => X * o.Y - Y * o.X;
            public double Len => Math.Sqrt(X * X + Y * Y);
            public double Dist(Pt o) => (this - o).Len;
            public Pt Unit() { double l = Len; return l > 0 ? new Pt(X / l, Y / l) : new Pt(0, 0); }
        }

        private static CrossPoint Set(CrossPoint r, Pt p, int style)
        {
            r.x = p.X;
            r.y = p.Y;
            r.PointStyle = style;
            return r;
        }

        private static bool Near(double x1, double y1, double x2, double y2) => Math.Abs(x1 - x2) <= NodeTol && Math.Abs(y1 - y2) <= NodeTol;

        /// <summary>The end of the module farther from n.</summary>
        private static Pt FarEnd(CEdgeWallModule m, Pt n)
        {
            Pt s = new Pt(m.Stx, m.Sty), e = new Pt(m.Endx, m.Endy);
            return n.Dist(s) <= n.Dist(e) ? e : s;
        }

        /// <summary>Angle between two undirected lines, degrees 0-90.</summary>
        private static double LineAngle(Pt a1, Pt a2, Pt b1, Pt b2)
        {
            Pt u = (a2 - a1).Unit(), v = (b2 - b1).Unit();
            double c = Math.Min(1, Math.Abs(u.Dot(v)));
            return Math.Acos(c) * 180 / Math.PI;
        }

        private static double LineDist(Pt p, Pt a, Pt b)
        {
            Pt u = (b - a).Unit();
            return Math.Abs(u.Cross(p - a));
        }

        /// <summary>Whether p lies within tol of segment a-b away from its ends (beyond tol), with the foot of p on it.</summary>
        private static bool OnMiddle(Pt p, Pt a, Pt b, double tol, out Pt foot)
        {
            Pt u = (b - a).Unit();
            double t = (p - a).Dot(u), len = a.Dist(b);
            foot = new Pt(a.X + u.X * t, a.Y + u.Y * t);
            return t > tol && t < len - tol && Math.Abs(u.Cross(p - a)) <= tol;
        }

        /// <summary>Whether the segments cross at an inner point of both.</summary>
        private static bool SegCross(Pt a1, Pt a2, Pt b1, Pt b2, out Pt c)
        {
            c = new Pt(0, 0);
            Pt r = a2 - a1, s = b2 - b1;
            double den = r.Cross(s);
            if (Math.Abs(den) < 1e-9) return false;
            double t = (b1 - a1).Cross(s) / den, w = (b1 - a1).Cross(r) / den;
            if (t <= 0 || t >= 1 || w <= 0 || w >= 1) return false;
            c = new Pt(a1.X + r.X * t, a1.Y + r.Y * t);
            return true;
        }

        /// <summary>Where the endless line p-q crosses segment a-b (ends included).</summary>
        private static bool LineSegCross(Pt p, Pt q, Pt a, Pt b, out Pt c)
        {
            c = new Pt(0, 0);
            Pt r = q - p, s = b - a;
            double den = r.Cross(s);
            if (Math.Abs(den) < 1e-9) return false;
            double w = (a - p).Cross(r) / den;
            if (w < -1e-9 || w > 1 + 1e-9) return false;
            c = new Pt(a.X + s.X * w, a.Y + s.Y * w);
            return true;
        }
    }
}
