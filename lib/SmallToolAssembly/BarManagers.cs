using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using CommonMethod;
using WelviVio.Revit;

namespace SmallToolAssembly
{
    /// <summary>
    /// Places the detail families the stirrup drawings are made of. An instance sits at its
    /// insertion point turned about Z; XDim keeps the scale it was drawn at (the setting-out
    /// reader, WallGuJin.GJSettingOut, passes over the half-size copies by it), and the data's
    /// dot and hook options go to the parameters of their own names.
    /// </summary>
    public abstract class BarManagerBase
    {
        protected readonly Document doc;
        protected FamilySymbol symbol;

        protected BarManagerBase(Document doc)
        {
            this.doc = doc;
        }

        /// <summary>The family type this manager places.</summary>
        protected abstract string SymbolName { get; }

        /// <summary>Finds the family type, loading it from the user family folder when the
        /// document lacks it; false when neither has it.</summary>
        public bool GetFamilySymbol()
        {
            string message = string.Empty;
            symbol = HYRevitTools.GetFamilySymbolByName(InstallInfo.GetFamilyInstallPath(doc, FamilyInstallTypeEnum.User, ""), SymbolName, doc, ref message);
            return symbol != null;
        }

        /// <summary>An instance at <paramref name="origin"/> whose X axis runs along <paramref name="xDir"/>.</summary>
        protected FamilyInstance Place(XYZ origin, XYZ xDir, View view, double scale)
        {
            if (symbol == null && !GetFamilySymbol())
                return null;
            if (!symbol.IsActive)
                symbol.Activate();
            FamilyInstance fi = doc.Create.NewFamilyInstance(origin, symbol, view);
            double angle = Math.Atan2(xDir.Y, xDir.X);
            if (Math.Abs(angle) > 1e-9)
                fi.Location.Rotate(Line.CreateBound(origin, origin + XYZ.BasisZ), angle);
            Set(fi, ConstUtils.XDim, scale);
            return fi;
        }

        protected static void Set(Element e, string name, double value) => e.LookupParameter(name)?.Set(value);

        protected static void Set(Element e, string name, int value) => e.LookupParameter(name)?.Set(value);
    }

    /// <summary>Draws tie bars: the tie-bar type (ConstUtils.GBJ2) from one point to the other, AcX long.</summary>
    public class CreateTieBarManager : BarManagerBase
    {
        public CreateTieBarManager(Document doc) : base(doc)
        {
        }

        protected override string SymbolName => ConstUtils.GBJ2;

        /// <summary>The tie from <paramref name="start"/> to <paramref name="end"/> in the data's
        /// view; null when the two meet or the type can't be had. Must run inside an open transaction.</summary>
        public FamilyInstance Draw(XYZ start, XYZ end, TieBarData data)
        {
            XYZ d = end - start;
            double length = Math.Sqrt(d.X * d.X + d.Y * d.Y);
            if (length < 1e-9)
                return null;
            FamilyInstance fi = Place(start, d, data.viewDraw, data.Scale);
            if (fi == null)
                return null;
            Set(fi, ConstUtils.AcX, length);
            Set(fi, nameof(TieBarData.IsFlatAngleHooker), data.IsFlatAngleHooker ? 1 : 0);
            Set(fi, nameof(TieBarData.DotBarCount), data.DotBarCount);
            Set(fi, nameof(TieBarData.Dot2SideDis), data.Dot2SideDis);
            return fi;
        }
    }

    /// <summary>
    /// Draws stirrups: a rectangle as the rectangular stirrup type (ConstUtils.GBJ1: corner at the
    /// insertion point, TTBHX along its X axis, TTBHY down its -Y axis), any other outline as
    /// closed detail lines.
    /// </summary>
    public class CreateStirrupBarManager : BarManagerBase
    {
        public CreateStirrupBarManager(Document doc) : base(doc)
        {
        }

        protected override string SymbolName => ConstUtils.GBJ1;

        /// <summary>
        /// The stirrup round the points (in order, not closed) in the data's view, in a transaction
        /// of its own when none is open (rolled back when drawing fails). False when the outline
        /// has fewer than two points or nothing could be drawn.
        /// </summary>
        public bool TryDraw(List<XYZ> points, StirrupBarData data)
        {
            if (points == null || points.Count < 2)
                return false;
            if (doc.IsModifiable)
                return DrawOutline(points, data);
            using (Transaction tran = new Transaction(doc, "绘制箍筋"))
            {
                tran.Start();
                try
                {
                    if (!DrawOutline(points, data))
                    {
                        tran.RollBack();
                        return false;
                    }
                    tran.Commit();
                    return true;
                }
                catch (Exception)
                {
                    tran.RollBack();
                    return false;
                }
            }
        }

        private bool DrawOutline(List<XYZ> pts, StirrupBarData data)
        {
            if (data.StirrupBarType == 0 && IsRectangle(pts))
            {
                // corner o with its two sides: a along the X axis, b down the -Y axis (to the right of X)
                XYZ o = pts[0], a = pts[1], b = pts[3];
                XYZ x = (a - o).Normalize();
                if (x.X * (b - o).Y - x.Y * (b - o).X > 0)
                {
                    (a, b) = (b, a);
                    x = (a - o).Normalize();
                }
                FamilyInstance fi = Place(o, x, data.viewDraw, data.Scale);
                if (fi == null)
                    return false;
                Set(fi, ConstUtils.TTBHX, o.DistanceTo(a));
                Set(fi, ConstUtils.TTBHY, o.DistanceTo(b));
                Set(fi, nameof(StirrupBarData.DotBarCount), data.DotBarCount);
                Set(fi, nameof(StirrupBarData.Dot2SideDis), data.Dot2SideDis);
                return true;
            }
            int drawn = 0;
            for (int i = 0; i < pts.Count; i++)
            {
                XYZ p = pts[i], q = pts[(i + 1) % pts.Count];
                if (pts.Count == 2 && i == 1)
                    break;
                if (p.DistanceTo(q) < 1e-6)
                    continue;
                doc.Create.NewDetailCurve(data.viewDraw, Line.CreateBound(p, q));
                drawn++;
            }
            return drawn > 0;
        }

        /// <summary>Four corners, each side square to the next.</summary>
        private static bool IsRectangle(List<XYZ> pts)
        {
            if (pts.Count != 4)
                return false;
            for (int i = 0; i < 4; i++)
            {
                XYZ u = pts[(i + 1) % 4] - pts[i], v = pts[(i + 2) % 4] - pts[(i + 1) % 4];
                if (u.GetLength() < 1e-6 || v.GetLength() < 1e-6 || Math.Abs(u.Normalize().DotProduct(v.Normalize())) > 1e-3)
                    return false;
            }
            return true;
        }
    }
}
