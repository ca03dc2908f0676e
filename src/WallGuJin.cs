using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using WelviVio.Revit;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

namespace WallDesign
{
    /// <summary>
    /// Represents a model of reinforcement used in building construction.
    /// </summary>
    public class WallGuJin
    {
        /// <summary>
        /// 圆角半径
        /// </summary>
        public const double Radius = 20 / 304.8;

        /// <summary>
        /// 钢筋等级
        /// </summary>
        private int reinGrade;
        /// <summary>
        /// Grade code. Codes 1 to 4 pick the prefixes in GetGJString and DrawLabel. Code 0 comes
        /// from the parameterless constructor or from text with no grade symbol in GradeJudge, and
        /// it falls through to the default prefix, the same one code 3 uses.
        /// </summary>
        public int ReinGrade
        {
            get { return reinGrade; }
            set { reinGrade = value; }
        }
        /// <summary>
        /// diameter
        /// </summary>
        private int diam;
        /// <summary>
        /// Diameter as an integer. Area combines it with Space, so both must use the same length
        /// unit. SetData only accepts values above 5, which is how callers pass -1 to leave it
        /// unchanged.
        /// </summary>
        public int Diam
        {
            get { return diam; }
            set { diam = value; }
        }
        /// <summary>
        /// space
        /// </summary>
        private int space;
        /// <summary>
        /// Spacing between bars. The parameterless constructor sets 1000, the string constructor
        /// parses it, and the FamilyInstance constructor leaves it at 0. Area divides by it in
        /// double arithmetic, so 0 yields an infinite area rather than an exception.
        /// </summary>
        public int Space
        {
            get { return space; }
            set { space = value; }
        }

        /// <summary>
        /// 加密
        /// </summary>
        private int spaceDense;

        /// <summary>
        /// Spacing in the densified zone. AreaDense counts it only inside the open range 5–900,
        /// while GetGJString uses 0–900. The constructors store 1000 so a fresh bar has no dense
        /// zone, and BindBigGJData sets 1000 again to drop the dense part from the text.
        /// </summary>
        public int SpaceDense
        {
            get { return spaceDense; }
            set { spaceDense = value; }
        }

        /// <summary>
        /// 判断是否两点直线
        /// </summary>
        public bool IsLJ
        {
            // A bar counts as a straight tie exactly when it has two points. Draw sends such bars
            // to the tie-bar manager, and Length gives them the smaller end allowance.
            get
            {
                if (this.lstPt != null && this.lstPt.Count == 2)
                {
                    return true;
                }
                return false;
            }
        }

        /// <summary>
        /// 是否墙上开口钢筋
        /// </summary>
        private bool isWall;
        /// <summary>
        /// Marks an outline with an open edge along a wall opening. For these bars the opening edge
        /// is the closing edge from the last point back to the first (EdgeLines index 0), which
        /// IsPtOnOpen, DrawWallGJ and Draw rely on. GetWallShadowRein and GJSettingOut rotate the
        /// point list to make that hold.
        /// </summary>
        public bool IsWall
        {
            get
            {
                return this.isWall;
            }

            set
            {
                this.isWall = value;
            }
        }
        /// <summary>
        /// 是否双开
        /// </summary>
        private bool isDoubleOpen;
        /// <summary>
        /// Second opening edge, between points 1 and 2 of a four-point outline (EdgeLines index 2).
        /// IsPtOnOpen and Draw only use it when there are exactly four points, and DrawWallGJ
        /// doubles the opening gap for it.
        /// </summary>
        public bool IsDoubleOpen
        {
            get
            {
                return this.isDoubleOpen;
            }

            set
            {
                this.isDoubleOpen = value;
            }
        }

        /// <summary>
        /// points
        /// </summary>
        private List<XYZ> lstPt;
        /// <summary>
        /// Ordered vertices. Two points form a straight tie, and three or more form a closed
        /// outline because EdgeLines adds the edge from the last point back to the first. The
        /// setter keeps the list reference, so Move, Zoom and in-place sorting change the caller's
        /// list. NewGJ is used wherever an independent copy is needed.
        /// </summary>
        public List<XYZ> LstPt
        {
            get { return lstPt; }
            set { lstPt = value; }
        }

        /// <summary>
        /// 比例
        /// </summary>
        private double scale;

        /// <summary>
        /// Product of every Zoom factor applied to this bar, starting at 1; NewGJ carries it into
        /// copies.
        /// </summary>
        public double Scale
        {
            get { return scale; }
            set { scale = value; }
        }

        /// <summary>
        /// Get the Center Point
        /// </summary>
        public XYZ Center
        {
            // Vertex average, not the polygon centroid: for (0,0),(2,0),(2,2),(0,2) it is (1,1,0).
            // An empty list gives XYZ.Zero. MoveToDetail uses this point to place error markers.
            get
            {
                XYZ result = XYZ.Zero;
                if (this.LstPt.Count == 0)
                {
                    return result;
                }
                foreach (XYZ ptInLst in this.LstPt)
                {
                    result += ptInLst;
                }
                result /= (double)this.LstPt.Count;
                return result;
            }
        }

        /// <summary>
        /// Get the direction of the first segment
        /// </summary>
        public XYZ VectDirFirst
        {
            // Unit vector from point 0 to point 1, or XYZ.Zero with fewer than two points.
            // SimplifyGJ, the containment test and the TypeLG grouping in GetWallShadowRein use it
            // as the bar's local axis, so the order of the first two points matters.
            get
            {
                if (this.LstPt.Count > 1)
                {
                    return (this.LstPt[1] - this.LstPt[0]).Normalize();
                }
                else
                {
                    return XYZ.Zero;
                }
            }
        }

        /// <summary>
        /// Get the Total length
        /// </summary>
        public double Length
        {
            get
            {
                // Perimeter of the outline plus a constant end allowance: 40/304.8 for two-point
                // ties and the other constant for every other bar. For closed outlines the closing
                // edge from EdgeLines is part of the sum.
                double res = 0;
                if (this.IsLJ)
                {
                    res += 40 / 304.8;
                }
                else
                {
                    res += 0.013526328755613564;
                }
                foreach (Line edgeLine in this.EdgeLines)
                {
                    res += edgeLine.Length;
                }
                return res;
            }
        }

        /// <summary>
        /// 钢筋体积
        /// </summary>
        public double Volume
        {
            get
            {
                // Length times the per-length area, divided by 304.8 twice. GetRebarRatio sums
                // this over simplified segments; each has two points, so each carries the
                // two-point end allowance from Length.
                return this.Length * this.Area / 304.8 / 304.8;
            }
        }

        /// <summary>
        /// 加密钢筋体积
        /// </summary>
        public double VolumeDense
        {
            get
            {
                // Same formula as Volume but with AreaDense, so it equals Volume while no dense
                // spacing is set.
                return this.Length * this.AreaDense / 304.8 / 304.8;
            }
        }

        /// <summary>
        /// 单位长度钢筋面积
        /// </summary>
        public double Area
        {
            get
            {
                // Bar area per 1000 length units along the spacing direction: πd²/4 for one bar
                // times 1000/Space bars. For Diam 8 and Space 200 that is 50.27 × 5 ≈ 251.3.
                return this.Diam * this.Diam * Math.PI * 1000.0 / (4 * this.Space);
            }
        }

        /// <summary>
        /// 单位长度加密钢筋面积
        /// </summary>
        public double AreaDense
        {
            get
            {
                // Dense spacing counts only when 5 < SpaceDense < 900; otherwise the normal Area
                // is returned, so the default 1000 makes AreaDense equal Area. With Diam 8 and
                // SpaceDense 100 the result is ≈ 502.7.
                if (this.SpaceDense > 5 && this.SpaceDense < 900)
                {
                    return this.Diam * this.Diam * Math.PI * 1000.0 / (4 * this.SpaceDense);
                }
                return this.Area;
            }
        }

        /// <summary>
        /// 获取围合面积
        /// </summary>
        public double CenterArea
        {
            get
            {
                // Enclosed polygon area from SeismicChecker.GetPolygonArea. ScaleColGJs sorts bars
                // by it so the largest outline is handled first.
                return SeismicCheck.SeismicChecker.GetPolygonArea(this.LstPt, false);
            }
        }

        /// <summary>
        /// 获取线段
        /// </summary>
        public List<Line> EdgeLines
        {
            get
            {
                // Callers depend on the edge order. With three or more points the closing edge
                // Last→First comes first, then edge i (i ≥ 1) runs from point i-1 to point i. For
                // four points that gives [3→0, 0→1, 1→2, 2→3], so index 0 is the opening edge of
                // wall bars and index 2 the second opening edge. Two points give one edge and
                // fewer give an empty list. Coincident consecutive points make Line.CreateBound
                // throw.
                List<Line> lstLn = new List<Line>();
                if (this.LstPt.Count > 1)
                {
                    if (this.LstPt.Count > 2)
                    {
                        //add End connect Line
                        lstLn.Add(Line.CreateBound(this.LstPt.Last(), this.LstPt.First()));
                    }
                    for (int i = 1; i < this.LstPt.Count; i++)
                    {
                        lstLn.Add(Line.CreateBound(this.LstPt[i - 1], this.LstPt[i]));
                    }
                    return lstLn;
                }
                else
                {
                    return lstLn;
                }
            }
        }

        /// <summary>
        /// 判断是否是矩形
        /// </summary>
        public bool IsIsRectangle
        {
            get
            {
                return IsCurRectangle();
            }
        }

        /// <summary>
        /// 返回钢筋规格字符串
        /// </summary>
        public string StringGJ
        {
            get
            {
                return GetGJString();
            }
        }

        /// <summary>
        /// 钢筋格式优选钢筋直径
        /// </summary>
        public static List<int> OptionalDiam { get; set; }
        /// <summary>
        /// 钢筋格式优选钢筋间距
        /// </summary>
        public static List<int> OptionalSpace { get; set; }
        /// <summary>
        /// 规范类型
        /// </summary>
        public static int TypeLG { get; set; }
        /// <summary>
        /// 是否替换暗柱
        /// </summary>
        public static bool IsGBZSubstitute { get; set; }
        /// <summary>
        /// 点错误标记
        /// </summary>
        public static XYZ PtError { get; set; }

        /// <summary>
        /// 标注偏移
        /// </summary>
        private static double LabelOffsetX = 200 / 304.8;
        /// <summary>
        /// Label text offsets in feet (millimetres divided by 304.8). DrawLabel places text with
        /// them and GetLabelEdge builds the collision box from the same values, so both must change
        /// together.
        /// </summary>
        private static double LabelOffsetSideX = 151 / 304.8;
        private static double LabelOffsetRightY = 150 / 304.8;
        private static double LabelOffsetY = 50 / 304.8;

        static WallGuJin()
        {
            // Error markers go to this point until MoveToDetail replaces it with the centre of the
            // first moved bar.
            PtError = new XYZ(3, 3, 0);
        }

        /// <summary>
        /// constructor
        /// </summary>
        public WallGuJin()
        {
            // Diam starts at 0 so the first SetData call with a value above 5 fills it. Space and
            // SpaceDense start at 1000 so the bar has a finite area and no dense zone. The point
            // list starts empty, so EdgeLines is empty and Center is XYZ.Zero.
            this.ReinGrade = 0;
            this.Diam = 0;
            this.Space = 1000;
            this.SpaceDense = 1000;
            this.LstPt = new List<XYZ>();
            this.IsWall = false;
            this.IsDoubleOpen = false;
            this.Scale = 1;
        }

        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="Grade"></param>
        /// <param name="d"></param>
        /// <param name="space"></param>
        public WallGuJin(int Grade, int d, int space)
        {
            this.ReinGrade = Grade;
            this.Diam = d;
            this.Space = space;
            this.SpaceDense = 1000;
            this.LstPt = new List<XYZ>();
            this.IsWall = false;
            this.IsDoubleOpen = false;
            this.Scale = 1;
        }

        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="Grade"></param>
        /// <param name="d"></param>
        /// <param name="space"></param>
        /// <param name="pts"></param>
        public WallGuJin(int Grade, int d, int space, List<XYZ> pts)
        {
            this.ReinGrade = Grade;
            this.Diam = d;
            this.Space = space;
            this.SpaceDense = 1000;
            // Keeps the caller's list itself, so later Move or Zoom calls on this bar also change
            // that list.
            this.LstPt = pts;
            this.IsWall = false;
            this.IsDoubleOpen = false;
            this.Scale = 1;
        }

        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="str"></param>
        public WallGuJin(string str)
        {
            // Parses rebar text such as "#8@100/200". GradeJudge reads the grade from the symbol,
            // and the text after the last grade symbol is split at '@': the left part gives Diam,
            // and the right part is either one spacing or dense/normal. That example gives grade
            // 1, Diam 8, SpaceDense 100 and Space 200, while "&8@200" gives grade 2, Space 200 and
            // SpaceDense 1000.
            this.ReinGrade = GradeJudge(str);
            // Text without '@' leaves sArr with one element, so sArr[1] throws. CalcGrade's loop
            // catches the exception and skips that label.
            string[] sArr = str.Split(new char[] { '#', '&', '$', '\'' }).Last().Split(new char[] { '@' });
            this.Diam = RegexChange(sArr[0]);
            var arr = sArr[1].Split(new char[] { '/' });
            // With three or more '/' parts neither branch runs, and both spacings keep the field
            // default 0.
            if (arr.Count() == 1)
            {
                this.Space = RegexChange(arr[0]);
                this.SpaceDense = 1000;
            }
            else if (arr.Count() == 2)
            {
                this.SpaceDense = RegexChange(arr[0]);
                this.Space = RegexChange(arr[1]);
            }
            this.LstPt = new List<XYZ>();
            this.IsWall = false;
            this.IsDoubleOpen = false;
            this.Scale = 1;
        }

        /// <summary>
        /// 通过FamilyInstance构造
        /// </summary>
        /// <param name="fiGJ"></param>
        /// <param name="viewDetail"></param>
        public WallGuJin(FamilyInstance fiGJ, View viewDetail)
        {
            // Builds the outline in the family's local coordinates from type-specific parameters,
            // then maps it to model coordinates with the instance transform. Grade, diameter and
            // spacings are not read here and stay 0, so bars from GJSettingOut carry geometry
            // only.
            string name = fiGJ.Name;
            List<XYZ> lstPt = new List<XYZ>();
            double offset = 0;
            if (name == CommonMethod.ConstUtils.GBJ1)
            {
                double Xdim = fiGJ.GetParameter(CommonMethod.ConstUtils.XDim).AsDouble();
                double dBHX = fiGJ.GetParameter(CommonMethod.ConstUtils.TTBHX).AsDouble();
                double dBHY = fiGJ.GetParameter(CommonMethod.ConstUtils.TTBHY).AsDouble();
                // GBJ1 gives a rectangle from two parameters with its top-left corner at the local
                // origin, listed bottom-left, bottom-right, top-right, top-left. Offset is 0, so
                // the points sit exactly on the parameter sizes.
                lstPt.Add(new XYZ(-offset, -dBHY - offset, 0));
                lstPt.Add(new XYZ(dBHX + offset, -dBHY - offset, 0));
                lstPt.Add(new XYZ(dBHX + offset, offset, 0));
                lstPt.Add(new XYZ(-offset, offset, 0));
            }
            else if (name == CommonMethod.ConstUtils.GBJ2)
            {
                double Xdim = fiGJ.GetParameter(CommonMethod.ConstUtils.XDim).AsDouble();
                double dBHX = fiGJ.GetParameter(CommonMethod.ConstUtils.AcX).AsDouble();

                // GBJ2 gives a straight two-point tie along local X, with the length read from
                // AcX.
                lstPt.Add(new XYZ(-offset, -offset, 0));
                lstPt.Add(new XYZ(dBHX + offset, -offset, 0));
            }
            else if (name == CommonMethod.ConstUtils.BYKZ)
            {
                // BYKZ gives a four-point outline read from the same three parameters that
                // DrawWallGJ writes (BYKZH, BYKZB, BYKZHH), so a family placed by DrawWallGJ can
                // be read back here.
                double dBHY = fiGJ.GetParameter(CommonMethod.ConstUtils.BYKZH).AsDouble();
                double dBHX = fiGJ.GetParameter(CommonMethod.ConstUtils.BYKZB).AsDouble();
                double dBHBH = fiGJ.GetParameter(CommonMethod.ConstUtils.BYKZHH).AsDouble();
                lstPt.Add(new XYZ(-dBHX, dBHBH, 0));
                lstPt.Add(new XYZ(0, dBHBH, 0));
                lstPt.Add(new XYZ(dBHY - dBHX, 0, 0));
                lstPt.Add(new XYZ(-dBHX, 0, 0));
            }
            else
            {
                // Any other family has its outline traced from its view geometry.
                lstPt = GetGJGJBoundaryEdge(fiGJ, viewDetail);
            }

            // Applied in every branch, including the traced one, because every branch yields
            // points in the family's own coordinates.
            Transform tf = fiGJ.GetTransform();
            for (int i = 0; i < lstPt.Count; i++)
            {
                lstPt[i] = tf.OfPoint(lstPt[i]);
            }
            this.LstPt = lstPt;
        }

        /// <summary>
        /// 正则表达式，提取字符串数字
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        private int RegexChange(string str)
        {
            // Keeps only the digits and converts them, so "C12" gives 12. Null gives 0. A string
            // with no digits becomes "", and Convert.ToInt32 throws FormatException on it; a digit
            // run too long for int throws OverflowException.
            if (str == null)
            {
                return 0;
            }
            return Convert.ToInt32(Regex.Replace(str, "[^0-9]", ""));
        }

        /// <summary>
        /// 判断是否是矩形
        /// </summary>
        /// <returns></returns>
        private bool IsCurRectangle()
        {
            // Needs exactly four points. Each edge is compared with the next, wrapping round by
            // appending the first edge again, and every turn angle modulo π must be within 0.01
            // rad of π/2. Draw uses the result to pick stirrup type 0 or 1.
            if (this.LstPt.Count != 4)
            {
                return false;
            }
            List<Line> lines = new List<Line>(this.EdgeLines);
            lines.Add(lines[0]);
            for (int i = 0; i < lines.Count - 1; i++)
            {
                if (Math.Abs(Math.Abs(CommonMethod.XYZUtils.GetRotateAngle(lines[i].Direction, lines[i + 1].Direction) % Math.PI) - Math.PI / 2.0) > 0.01)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// 如果是四边线，取各边中点，返回四点，按顺序左右上下
        /// </summary>
        /// <returns></returns>
        private List<XYZ> GetCenterLines()
        {
            // Returns edge midpoints used as label anchors. Fewer than two points give an empty
            // list, and any count other than four gives one midpoint of the first segment. Four
            // points give four midpoints ordered left, right, upper, lower, and DrawLabel,
            // GetLabelPos and GetLabelEdge all index that order.
            List<XYZ> ptsOut = new List<XYZ>();
            if (this.LstPt.Count <= 1)
            {
                return ptsOut;
            }
            if (this.LstPt.Count != 4)
            {
                ptsOut.Add(getMidPt(this.LstPt[0], this.LstPt[1], 0.5));
                return ptsOut;
            }
            List<Line> Opposite_1 = new List<Line>();
            List<Line> Opposite_2 = new List<Line>();
            List<Line> lstln = this.EdgeLines;
            // Pairs opposite edges: Opposite_1 should get the roughly horizontal pair (midpoints
            // told apart by Y) and Opposite_2 the roughly vertical pair (told apart by X). An edge
            // 0 that is parallel or perpendicular to (1,1,0), that is at 45° to the axes, takes
            // the preset split of edges 0/2 against 1/3.
            if (CommonMethod.XYZUtils.IsParallel(lstln[0].Direction, new XYZ(1, 1, 0), 0.001) || CommonMethod.XYZUtils.IsVertical(lstln[0].Direction, new XYZ(1, 1, 0), 0.001))
            {
                Opposite_1.Add(lstln[0]);
                Opposite_1.Add(lstln[2]);
                Opposite_2.Add(lstln[1]);
                Opposite_2.Add(lstln[3]);
            }
            else
            {
                // Edge 0 counts as roughly vertical when its angle from X lies in 45°–135° or
                // 225°–315°. For (0,0),(2,0),(2,1),(0,1), edge 0 runs (0,1)→(0,0) and falls in a
                // vertical band, so edges 1 and 3 (midpoints (1,0) and (1,1)) become Opposite_1.
                // The output before the push-out is then (0,0.5), (2,0.5), (1,1), (1,0).
                double dAng = CommonMethod.XYZUtils.GetRotateAngle(XYZ.BasisX, lstln[0].Direction);
                if ((Math.PI / 4 < dAng && dAng < 3 * Math.PI / 4) || (5 * Math.PI / 4 < dAng && dAng < 7 * Math.PI / 4))
                {
                    Opposite_1.Add(lstln[1]);
                    Opposite_1.Add(lstln[3]);
                    Opposite_2.Add(lstln[0]);
                    Opposite_2.Add(lstln[2]);
                }
                else
                {
                    Opposite_1.Add(lstln[0]);
                    Opposite_1.Add(lstln[2]);
                    Opposite_2.Add(lstln[1]);
                    Opposite_2.Add(lstln[3]);
                }
            }
            XYZ pt1_0 = Opposite_2[0].Evaluate(0.5, true);
            XYZ pt1_1 = Opposite_2[1].Evaluate(0.5, true);
            // Left midpoint first, then right.
            if (pt1_0.X < pt1_1.X)
            {
                ptsOut.Add(pt1_0);
                ptsOut.Add(pt1_1);
            }
            else
            {
                ptsOut.Add(pt1_1);
                ptsOut.Add(pt1_0);
            }
            XYZ pt0_0 = Opposite_1[0].Evaluate(0.5, true);
            XYZ pt0_1 = Opposite_1[1].Evaluate(0.5, true);
            // Upper midpoint first, then lower.
            if (pt0_0.Y > pt0_1.Y)
            {
                ptsOut.Add(pt0_0);
                ptsOut.Add(pt0_1);
            }
            else
            {
                ptsOut.Add(pt0_1);
                ptsOut.Add(pt0_0);
            }
            // Each pair is pushed apart by 10/304.8 along the line joining it, so the anchors sit
            // just outside the outline.
            double fOff = 10 / 304.8;
            XYZ vectOff = (ptsOut[1] - ptsOut[0]).Normalize();
            ptsOut[0] = ptsOut[0] - vectOff * fOff;
            ptsOut[1] = ptsOut[1] + vectOff * fOff;
            vectOff = (ptsOut[3] - ptsOut[2]).Normalize();
            ptsOut[2] = ptsOut[2] - vectOff * fOff;
            ptsOut[3] = ptsOut[3] + vectOff * fOff;
            return ptsOut;
        }

        /// <summary>
        /// getGGJString
        /// </summary>
        /// <returns></returns>
        private string GetGJString()
        {
            // Builds the spec text: grade prefix, Diam, the AT separator, then the spacing. A
            // dense spacing in 0–900 is written before SLASH and the normal spacing; for grade 1,
            // Diam 8, SpaceDense 100 and Space 200 the text is prefix + "8" + AT + "100" + SLASH +
            // "200". Otherwise only Space follows AT.
            string text;
            // Same grade-to-prefix mapping as DrawLabel; codes other than 1 to 4 share the prefix
            // of code 3.
            switch (this.ReinGrade)
            {
                case 1:
                    text = CommonMethod.ConstUtils.GBLT_HRB400;
                    break;
                case 2:
                    text = CommonMethod.ConstUtils.GBLT_HPB300;
                    break;
                case 3:
                    text = CommonMethod.ConstUtils.GBLT_HRB335;
                    break;
                case 4:
                    text = CommonMethod.ConstUtils.GBLT_HRB500;
                    break;
                default:
                    text = CommonMethod.ConstUtils.GBLT_HRB335;
                    break;
            }
            if (this.SpaceDense > 0 && this.SpaceDense < 900)
            {
                return string.Concat(new string[]
                {
                    text,
                    this.Diam.ToString(),
                    CommonMethod.ConstUtils.AT,
                    this.SpaceDense.ToString(),
                    CommonMethod.ConstUtils.SLASH,
                    this.Space.ToString()
                });
            }
            return text + this.Diam.ToString() + CommonMethod.ConstUtils.AT + this.Space.ToString();
        }

        /// <summary>
        /// 通过GJFamilyInstance获取各个边界点的数组
        /// </summary>
        /// <param name="fiGJ"></param>
        /// <param name="viewDetail"></param>
        /// <returns></returns>
        private List<XYZ> GetGJGJBoundaryEdge(FamilyInstance fiGJ, View viewDetail)
        {
            // Traces the outline of a generic bar family. Lines from the view-specific symbol
            // geometry are kept if longer than 0.2 and extended by 0.1 at both ends, so
            // neighbouring sides actually cross. They are then chained: starting from the first
            // line, the first remaining line that intersects the current one adds the crossing
            // point and becomes current. Closing back to the first line adds the last corner, and
            // the corners are finally shifted inward by Radius.
            List<XYZ> res = new List<XYZ>();
            Options op = new Options();
            op.ComputeReferences = true;
            op.View = viewDetail;
            GeometryElement ge = fiGJ.get_Geometry(op);
            List<Line> lnAll = new List<Line>();
            foreach (GeometryObject item in ge)
            {
                // Every top-level object is read as a GeometryInstance. Its symbol geometry is in
                // the family's own coordinates, which the constructor transforms afterwards.
                GeometryInstance geoElement = item as GeometryInstance;
                foreach (GeometryObject item2 in geoElement.GetSymbolGeometry())
                {
                    Line ln = item2 as Line;
                    if (ln != null && ln.Length > 0.2)
                    {
                        lnAll.Add(ln);
                    }
                }
            }
            if (lnAll.Count < 1)
            {
                return res;
            }
            for (int i = 0; i < lnAll.Count; i++)
            {
                lnAll[i] = GetExtendLn(lnAll[i], 0.1);
            }
            Line lnBegin = lnAll[0];
            Line lnCur = lnBegin;
            lnAll.RemoveAt(0);
            //find other connected curve and put them into list
            bool bGot = true;
            // Repeats until a full pass finds no remaining line meeting the current one; lines
            // that never connect stay unused. Corner order follows the chain, so it depends on the
            // order in which the geometry returns its lines.
            while (bGot)
            {
                bGot = false;
                for (int i = 0; i < lnAll.Count; i++)
                {
                    XYZ ptInt = CommonMethod.CurveUtils.CurveIntersect.Intersect(lnCur, lnAll[i], false, false);
                    if (ptInt != null)
                    {
                        //connected
                        res.Add(ptInt);
                        //prepare for next line
                        lnCur = lnAll[i];
                        lnAll.RemoveAt(i);
                        //reset a sign and go again
                        bGot = true;
                        break;
                    }
                }
            }
            // Corner between the last chained line and the first. Without it the outline would
            // lack one corner.
            XYZ lastPt = CommonMethod.CurveUtils.CurveIntersect.Intersect(lnCur, lnBegin, false, false);
            if (lastPt != null)
            {
                res.Add(lastPt);
            }
            return GetArcBySplitPolygon(res, Radius);
        }

        /// <summary>
        /// 按照轮廓，向内偏移圆角半径
        /// </summary>
        /// <param name="pts"></param>
        /// <returns></returns>
        private List<XYZ> GetArcBySplitPolygon(List<XYZ> pts, double R)
        {
            // Moves each corner along the bisector of its two edges by R/sin(half the corner
            // angle). That places it R away from both edges on the side the bisector points to; a
            // 90° corner moves R·√2. Appending the first two points lets the last corners wrap, so
            // the result starts with the corner of input point 1 and ends with that of point 0.
            // Fewer than three points are returned unchanged.
            if (pts == null || pts.Count < 3)
            {
                return pts;
            }
            List<XYZ> res = new List<XYZ>();
            List<XYZ> lstptNew = new List<XYZ>();
            lstptNew.AddRange(pts);
            lstptNew.Add(lstptNew[0]);
            lstptNew.Add(lstptNew[1]);
            for (int i = 0; i < lstptNew.Count - 2; i++)
            {
                XYZ dir1 = (lstptNew[i] - lstptNew[i + 1]).Normalize();
                XYZ dir2 = (lstptNew[i + 2] - lstptNew[i + 1]).Normalize();
                XYZ dirB = (dir1 + dir2).Normalize();
                double angOrigin = CommonMethod.XYZUtils.GetRotateAngle(dir1, dir2);
                // Folds the angle between the edge directions into 0–π, so the half-angle beta is
                // at most π/2 and sin(beta) stays positive.
                if (angOrigin > Math.PI)
                {
                    angOrigin = 2 * Math.PI - angOrigin;
                }
                double beta = angOrigin / 2.0;
                double L = R / Math.Sin(beta);
                XYZ ptRes = lstptNew[i + 1] + dirB * L;
                res.Add(ptRes);
            }
            return res;
        }

        /// <summary>
        /// 计算点到本钢筋轮廓的最近距离
        /// </summary>
        /// <param name="pt"></param>
        /// <returns></returns>
        public double DistenceTo(XYZ pt)
        {
            // Smallest distance from pt to any edge, found from the closest point on each line.
            // The start value 1000 is returned when there are no edges.
            double res = 1000;
            foreach (Line ln in this.EdgeLines)
            {
                XYZ ptClosest = CommonMethod.CurveUtils.PointInCurves.GetCloestPointOnCurve(pt, ln, false);
                double temp = pt.DistanceTo(ptClosest);
                if (temp < res)
                {
                    res = temp;
                }
            }
            return res;
        }

        /// <summary>
        /// 判断两根钢筋坐标点重合
        /// </summary>
        /// <param name="GJIn"></param>
        /// <returns></returns>
        public bool IsPtsEqual(WallGuJin GJIn)
        {
            // Compares point sets regardless of order: each incoming point removes the first
            // remaining point of this bar within 0.001, and the sets match when nothing is left.
            // Counts must agree and both lists must be non-empty, so (0,0),(1,0) equals
            // (1,0),(0,0). Label and containment checks use it to skip a bar's own duplicate.
            if (GJIn.LstPt == null || GJIn.LstPt.Count == 0
                || this.LstPt == null || this.LstPt.Count == 0
                || GJIn.LstPt.Count != this.LstPt.Count)
            {
                return false;
            }
            List<XYZ> ptsThis = new List<XYZ>(this.LstPt);
            foreach (XYZ item in GJIn.LstPt)
            {
                for (int i = 0; i < ptsThis.Count; i++)
                {
                    if (HYRevitCode.XYZUtility.XYZUtilityMethod.IsEqual(item, ptsThis[i], 0.001))
                    {
                        ptsThis.RemoveAt(i);
                        break;
                    }
                }
            }
            if (ptsThis.Count == 0)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// 设置钢筋参数
        /// </summary>
        /// <param name="D"></param>
        /// <param name="space"></param>
        /// <param name="nGrad"></param>
        public void SetData(int D, int space, int nGrad = 0)
        {
            //diameter
            this.Diam = D > 5 ? D : this.Diam;
            //space
            this.Space = space > 0 ? space : this.Space;
            //reinforcing grade
            this.ReinGrade = nGrad != 0 ? nGrad : this.ReinGrade;
        }

        /// <summary>
        /// 平移
        /// </summary>
        /// <param name="vect"></param>
        public void Move(XYZ vect)
        {
            // Translates every point in place. A null list, or a vector exactly equal to XYZ.Zero,
            // does nothing.
            if (this.LstPt == null || vect == XYZ.Zero)
            {
                return;
            }
            for (int i = 0; i < this.LstPt.Count; i++)
            {
                this.LstPt[i] += vect;
            }
        }

        /// <summary>
        /// 缩放函数
        /// </summary>
        /// <param name="pt"></param>
        /// <param name="dScale"></param>
        public void Zoom(XYZ pt, double dScale)
        {
            // Scales every point about pt by dScale through getMidPt, in place. With pt at the
            // origin and dScale 0.5, (4,2) becomes (2,1).
            Scale = Scale * dScale;
            if (this.LstPt != null)
            {
                for (int i = 0; i < this.LstPt.Count; i++)
                {
                    this.LstPt[i] = getMidPt(this.LstPt[i], pt, dScale);
                }
            }
        }

        /// <summary>
        /// 得到本钢筋相对大钢筋的移动方向
        /// </summary>
        /// <param name="GJBig"></param>
        /// <returns></returns>
        public XYZ GetMoveDir(WallGuJin GJBig)
        {
            // Returns the direction in which this smaller bar is shifted relative to the edges of
            // a larger bar GJBig. The big bar's first edge direction vCol and its perpendicular
            // vBeam sort the big edges: an edge whose absolute dot product with vCol exceeds the
            // constant threshold is a column edge, and the rest are beam edges. A point of this
            // bar on a column edge adds vBeam, and a point on a beam edge adds vCol, each at most
            // once, so a bar touching both gets a diagonal sum. A GJBig with fewer than three
            // points gives XYZ.Zero.
            XYZ v1 = XYZ.Zero;
            if (GJBig.LstPt.Count < 3)
            {
                return v1;
            }
            //GJBig是大包络筋
            //this是小筋
            XYZ vCol = (GJBig.LstPt[1] - GJBig.LstPt[0]).Normalize();
            XYZ vBeam = CommonMethod.XYZUtils.RotateVect(Math.PI / 2, vCol, null);
            List<Line> li = GJBig.EdgeLines;
            List<Line> liCol = new List<Line>();
            List<Line> liBeam = new List<Line>();
            foreach (Line item in li)
            {
                if (Math.Abs(item.Direction.DotProduct(vCol)) > 0.7072135785007072)
                {
                    liCol.Add(item);
                }
                else
                {
                    liBeam.Add(item);
                }
            }

            // For a two-point tie only one component is kept. A tie running along vCol can only
            // receive vCol, and any other tie can only receive vBeam.
            if (this.LstPt.Count == 2)
            {
                if (Math.Abs(this.EdgeLines[0].Direction.DotProduct(vCol)) > 0.7072135785007072)
                {
                    vBeam = XYZ.Zero;
                }
                else
                {
                    vCol = XYZ.Zero;
                }
            }


            bool bFlag = false;
            foreach (Line lineCol in liCol)
            {
                foreach (XYZ pt in this.LstPt)
                {
                    if (CommonMethod.CurveUtils.PointInCurves.IsPointOnLine(lineCol, pt, false, 0.001))
                    {
                        v1 += vBeam;
                        bFlag = true;
                        break;
                    }
                }
                if (bFlag)
                {
                    break;
                }
            }
            bFlag = false;
            foreach (Line lineBeam in liBeam)
            {
                foreach (XYZ pt in this.LstPt)
                {
                    if (CommonMethod.CurveUtils.PointInCurves.IsPointOnLine(lineBeam, pt, false, 0.001))
                    {
                        v1 += vCol;
                        bFlag = true;
                        break;
                    }
                }
                if (bFlag)
                {
                    break;
                }
            }

            return v1;
        }

        /// <summary>
        /// 获取一点和一比例乘积后的点
        /// </summary>
        /// <param name="ptOri"></param>
        /// <param name="ptBase"></param>
        /// <param name="dScale"></param>
        /// <returns></returns>
        public XYZ getMidPt(XYZ ptOri, XYZ ptBase, double dScale)
        {
            // Returns ptBase + (ptOri - ptBase)·dScale: 0.5 gives the midpoint, 1 gives ptOri and
            // 0 gives ptBase.
            XYZ v = ptOri - ptBase;
            return ptBase + v * dScale;
        }

        /// <summary>
        /// 判断点是否在墙洞口上
        /// </summary>
        /// <param name="pt"></param>
        /// <returns></returns>
        public bool IsPtOnOpen(XYZ pt)
        {
            // True when pt lies within 15/304.8 of the midpoint of the opening edge between the
            // first and last points. For a four-point double opening, the midpoint of the edge
            // between points 1 and 2 also counts. Non-wall bars never report an opening.
            if (!this.IsWall)
            {
                return false;
            }
            XYZ midPt = (this.LstPt[0] + this.LstPt.Last()) / 2.0;
            if (pt.DistanceTo(midPt) < 15 / 304.8)
            {
                return true;
            }
            if (this.IsDoubleOpen && this.LstPt.Count == 4)
            {
                midPt = (this.LstPt[1] + this.LstPt[2]) / 2.0;
                if (pt.DistanceTo(midPt) < 15 / 304.8)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// 绘制墙洞口钢筋
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="view"></param>
        /// <returns></returns>
        public bool DrawWallGJ(Document doc, View view)
        {
            // Places the wall-opening family for a four-point wall bar in its own transaction.
            // Point 3 is the local origin, with X toward point 2 and Y toward point 0. Each corner
            // is first pushed out by half the Radius along both axes, then the widths and the
            // height are measured and written to the same parameters the FamilyInstance
            // constructor reads for BYKZ. Returns false when the bar does not qualify or the
            // family symbol cannot be found.
            if (!this.IsWall || this.LstPt.Count != 4)
            {
                return false;
            }
            // Opening gap added to both widths. A double opening has a gap on each side, so the
            // gap is doubled.
            double dOpenToOpen = 100 / 304.8;
            if (this.IsDoubleOpen)
            {
                dOpenToOpen *= 2;
            }
            using (Transaction transaction = new Transaction(doc, CommonMethod.ConstUtils.Create_Family_Instance))
            {
                transaction.Start();
                FamilySymbol wallGJSymbol = GetFamilySymbol(CommonMethod.ConstUtils.Family_NaiJiao_WallOp, doc);
                if (wallGJSymbol == null)
                {
                    return false;
                }
                if (!wallGJSymbol.IsActive)
                {
                    //加载族
                    wallGJSymbol.Activate();
                }
                List<XYZ> lstPtActual = new List<XYZ>(this.LstPt);

                //处理间距
                XYZ ptOff_X = lstPtActual[2] - lstPtActual[3];
                XYZ ptOff_Y = lstPtActual[0] - lstPtActual[3];
                ptOff_X = ptOff_X.Normalize();
                ptOff_Y = ptOff_Y.Normalize();
                // Corner 3 moves by (-X-Y), 2 by (X-Y), 1 by (X+Y) and 0 by (-X+Y), each scaled by
                // Radius/2, so a rectangle grows outward at every corner.
                lstPtActual[3] = lstPtActual[3] + (-ptOff_X - ptOff_Y) * Radius * 0.5;
                lstPtActual[2] = lstPtActual[2] + (ptOff_X - ptOff_Y) * Radius * 0.5;
                lstPtActual[1] = lstPtActual[1] + (ptOff_X + ptOff_Y) * Radius * 0.5;
                lstPtActual[0] = lstPtActual[0] + (-ptOff_X + ptOff_Y) * Radius * 0.5;

                double fYDim = lstPtActual[3].DistanceTo(lstPtActual[0]);
                double fXDim = lstPtActual[0].DistanceTo(lstPtActual[1]);
                double fTDim = lstPtActual[3].DistanceTo(lstPtActual[2]);

                // The insertion point lies on the line from point 3 toward point 2, at a distance
                // equal to the top width fXDim. A double opening shifts it by a further half gap
                // along X.
                XYZ pt_Insert = lstPtActual[3] + ptOff_X * fXDim;
                if (this.IsDoubleOpen)
                {
                    pt_Insert += ptOff_X * dOpenToOpen * 0.5;
                }

                // The family is created unrotated, then turned about a vertical axis through the
                // insertion point by the angle from X to the bar's local X.
                double angle = CommonMethod.XYZUtils.GetRotateAngle(XYZ.BasisX, ptOff_X);
                FamilyInstance fiGJ = doc.Create.NewFamilyInstance(pt_Insert, wallGJSymbol, view);
                fiGJ.GetParameter(CommonMethod.ConstUtils.BYKZH).Set(fTDim + dOpenToOpen);
                fiGJ.GetParameter(CommonMethod.ConstUtils.BYKZB).Set(fXDim + dOpenToOpen);
                fiGJ.GetParameter(CommonMethod.ConstUtils.BYKZHH).Set(fYDim);
                Parameter para = fiGJ.GetParameter(CommonMethod.ConstUtils.IsDoubleOpen);
                if (para != null)
                {
                    // Writes 0 for a double opening and 1 for a single one.
                    para.Set(this.IsDoubleOpen ? 0 : 1);
                }
                fiGJ.Location.Rotate(Line.CreateBound(pt_Insert, pt_Insert + XYZ.BasisZ), angle);

                transaction.Commit();
            }
            return true;
        }

        /// <summary>
        /// 绘制lable
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="view"></param>
        /// <param name="fsLabel"></param>
        /// <param name="strPos"></param>
        /// <returns></returns>
        public bool DrawLabel(Document doc, View view, FamilySymbol fsLabel, string strPos)
        {
            // Creates one label family instance at an anchor chosen by strPos and fills in its
            // grade, diameter, spacing, text offsets and anchor flags. It calls NewFamilyInstance
            // directly, so it needs an open transaction, which LabelWallGJ and DrawLable provide.
            if (fsLabel == null)
            {
                return false;
            }
            List<XYZ> ptCenters = GetCenterLines();
            if (ptCenters == null || ptCenters.Count == 0)
            {
                return false;
            }
            // Outlines without four midpoints have only ptCenters[0]. Every position except back,
            // which reads index 0, would go out of range.
            if (ptCenters.Count < 4)
            {
                //非矩形
                strPos = CommonMethod.ConstUtils.POS_Back;
            }

            double fTxtOff_X;
            double fTxtOff_Y;
            int anchorFromStart;
            int anchorFlipped;
            int flipDirection;
            int isDoubleLength = this.IsWall ? 1 : 0;
            XYZ pos_Text;
            // Each position pairs a midpoint with an offset. Back uses the left midpoint shifted
            // -X and front uses the right midpoint shifted +X. Left uses the upper midpoint
            // shifted up and right uses the lower midpoint shifted down, and both move sideways by
            // LabelOffsetSideX. The three integers go to the label family's anchor and flip
            // parameters, and GetLabelEdge mirrors these offsets.
            switch (strPos)
            {
                case CommonMethod.ConstUtils.POS_Back:
                    fTxtOff_X = LabelOffsetX;
                    fTxtOff_Y = LabelOffsetY;
                    anchorFromStart = 0;
                    flipDirection = 0;
                    anchorFlipped = 0;
                    pos_Text = ptCenters[0] + new XYZ(-fTxtOff_X, 0, 0);
                    break;
                case CommonMethod.ConstUtils.POS_front:
                    fTxtOff_X = LabelOffsetX;
                    fTxtOff_Y = LabelOffsetY;
                    anchorFromStart = 0;
                    flipDirection = 1;
                    anchorFlipped = 0;
                    pos_Text = ptCenters[1] + new XYZ(fTxtOff_X, 0, 0);
                    break;
                case CommonMethod.ConstUtils.POS_Left:
                    fTxtOff_X = LabelOffsetSideX;
                    fTxtOff_Y = LabelOffsetY;
                    anchorFromStart = 1;
                    flipDirection = 1;
                    anchorFlipped = 0;
                    pos_Text = ptCenters[2] + new XYZ(fTxtOff_X, fTxtOff_Y, 0);
                    break;
                case CommonMethod.ConstUtils.POS_Right:
                    fTxtOff_X = LabelOffsetSideX;
                    fTxtOff_Y = LabelOffsetRightY;
                    anchorFromStart = 1;
                    flipDirection = 1;
                    anchorFlipped = 1;
                    pos_Text = ptCenters[3] + new XYZ(fTxtOff_X, -fTxtOff_Y, 0);
                    break;
                default:

                    // Any other position uses the right midpoint like front, but shifted -X.
                    fTxtOff_X = LabelOffsetX;
                    fTxtOff_Y = LabelOffsetY;
                    anchorFromStart = 0;
                    flipDirection = 1;
                    anchorFlipped = 0;
                    pos_Text = ptCenters[1] + new XYZ(-fTxtOff_X, 0, 0);
                    break;
            }

            FamilyInstance fiLabel = doc.Create.NewFamilyInstance(pos_Text, fsLabel, view);
            string strGrade;
            // Same mapping as GetGJString; the two switches must stay in step.
            switch (this.ReinGrade)
            {
                case 1:
                    strGrade = CommonMethod.ConstUtils.GBLT_HRB400;
                    break;
                case 2:
                    strGrade = CommonMethod.ConstUtils.GBLT_HPB300;
                    break;
                case 3:
                    strGrade = CommonMethod.ConstUtils.GBLT_HRB335;
                    break;
                case 4:
                    strGrade = CommonMethod.ConstUtils.GBLT_HRB500;
                    break;
                default:
                    strGrade = CommonMethod.ConstUtils.GBLT_HRB335;
                    break;
            }
            fiLabel.GetParameter(CommonMethod.ConstUtils.ReinGrade).Set(strGrade);
            fiLabel.GetParameter(CommonMethod.ConstUtils.Diam).Set(this.Diam);
            fiLabel.GetParameter(CommonMethod.ConstUtils.Space).Set(this.Space);
            fiLabel.GetParameter(CommonMethod.ConstUtils.TextYDim).Set(fTxtOff_Y);
            fiLabel.GetParameter(CommonMethod.ConstUtils.TextXDim).Set(fTxtOff_X);
            fiLabel.GetParameter(CommonMethod.ConstUtils.AnchorFromStart).Set(anchorFromStart);
            fiLabel.GetParameter(CommonMethod.ConstUtils.FlipDirection).Set(flipDirection);
            fiLabel.GetParameter(CommonMethod.ConstUtils.AnchorFlipped).Set(anchorFlipped);
            // The parameter named by Family_NaiJiao_WallOp receives 1 for wall-opening bars and 0
            // otherwise.
            fiLabel.GetParameter(CommonMethod.ConstUtils.Family_NaiJiao_WallOp).Set(isDoubleLength);
            return true;
        }

        /// <summary>
        /// 用于判断本钢筋的注释应该放在哪个边上，跳过洞口边及与其他钢筋或注释冲突的边
        /// </summary>
        /// <param name="lstGJAll"></param>
        /// <param name="lstlstTextLn"></param>
        /// <returns></returns>
        public string GetLabelPos(List<WallGuJin> lstGJAll, List<List<Line>> lstlstTextLn)
        {
            // Picks the first free label position. After the midpoints are reordered to right,
            // upper, left, lower, candidates are tried in the order front, left, back, right. A
            // candidate is dropped when its midpoint is on an opening, when its label box crosses
            // another bar's edges, or when its midpoint is within 0.05 of another bar. It is also
            // dropped when the box crosses an earlier label box in lstlstTextLn.
            string res = CommonMethod.ConstUtils.POS_front;
            List<XYZ> lstPtCenters = GetCenterLines();
            //reset
            if (lstPtCenters.Count == 4)
            {
                // Reorders left, right, upper, lower into the trial order. Outlines without four
                // points keep their single midpoint and can only yield front.
                lstPtCenters = new List<XYZ>() { lstPtCenters[1], lstPtCenters[2], lstPtCenters[0], lstPtCenters[3] };
            }
            for (int i = 0; i < lstPtCenters.Count; i++)
            {
                if (this.IsWall && this.IsPtOnOpen(lstPtCenters[i]))
                {
                    // An opening candidate is skipped before res changes, so res still holds the
                    // previous candidate.
                    continue;
                }
                switch (i)
                {
                    case 0:
                        res = CommonMethod.ConstUtils.POS_front;
                        break;
                    case 1:
                        res = CommonMethod.ConstUtils.POS_Left;
                        break;
                    case 2:
                        res = CommonMethod.ConstUtils.POS_Back;
                        break;
                    case 3:
                        res = CommonMethod.ConstUtils.POS_Right;
                        break;
                    default:
                        res = CommonMethod.ConstUtils.POS_front;
                        break;
                }
                List<Line> LstCurrent = GetLabelEdge(res);
                bool bConflict = false;
                foreach (WallGuJin GJones in lstGJAll)
                {
                    // A bar with the same point set, normally this bar itself, does not count as a
                    // conflict.
                    if (this.IsPtsEqual(GJones))
                    {
                        continue;
                    }
                    if (IsMatchCurves(LstCurrent, GJones.EdgeLines))
                    {
                        bConflict = true;
                        break;
                    }
                    if (GJones.DistenceTo(lstPtCenters[i]) < 0.05)
                    {
                        bConflict = true;
                        break;
                    }
                }
                if (bConflict)
                {
                    continue;
                }

                foreach (List<Line> item in lstlstTextLn)
                {
                    if (IsMatchCurves(LstCurrent, item))
                    {
                        bConflict = true;
                        break;
                    }
                }
                if (bConflict)
                {
                    continue;
                }

                return res;
            }
            // When every candidate conflicts, the last candidate that passed the opening check is
            // returned, or front if none did.
            return res;
        }

        /// <summary>
        /// 获取注释文字的外框线
        /// </summary>
        /// <param name="strPos"></param>
        /// <returns></returns>
        public List<Line> GetLabelEdge(string strPos)
        {
            // Builds the label's collision box: a 1.2 by 0.5 rectangle with its lower-left corner
            // at (-0.02,-0.02). It is moved to the midpoint DrawLabel uses for strPos, plus an
            // offset made from the same label offsets minus fBase. Returns four closed lines,
            // which GetLabelPos and the labelling loops test with IsMatchCurves.
            double fOutLength = 1.2;
            double fOutHeight = 0.5;
            List<XYZ> pts = new List<XYZ>();
            pts.Add(new XYZ(-0.02, -0.02, 0));
            pts.Add(pts.Last() + new XYZ(fOutLength, 0, 0));
            pts.Add(pts.Last() + new XYZ(0, fOutHeight, 0));
            pts.Add(pts.Last() + new XYZ(-fOutLength, 0, 0));
            XYZ labelOffset;
            double fBase = 150 / 304.8;
            switch (strPos)
            {
                case CommonMethod.ConstUtils.POS_Back:
                    labelOffset = new XYZ(-(LabelOffsetX + fBase), 0, 0);
                    break;
                case CommonMethod.ConstUtils.POS_front:
                    labelOffset = new XYZ(LabelOffsetX - fBase, 0, 0);
                    break;
                case CommonMethod.ConstUtils.POS_Left:
                    labelOffset = new XYZ(LabelOffsetSideX - fBase, LabelOffsetY, 0);
                    break;
                case CommonMethod.ConstUtils.POS_Right:
                    labelOffset = new XYZ(LabelOffsetSideX - fBase, -LabelOffsetRightY, 0);
                    break;
                default:
                    labelOffset = new XYZ(LabelOffsetX - fBase, 0, 0);
                    break;
            }
            List<XYZ> ptCurves = GetCenterLines();
            XYZ ptMove = XYZ.Zero;
            // Without four midpoints the box anchors at the single midpoint, or at the origin when
            // there is none.
            if (ptCurves.Count > 0)
            {
                ptMove = ptCurves[0];
            }
            if (ptCurves.Count == 4)
            {
                switch (strPos)
                {
                    case CommonMethod.ConstUtils.POS_Back:
                        ptMove = ptCurves[0];
                        break;
                    case CommonMethod.ConstUtils.POS_front:
                        ptMove = ptCurves[1];
                        break;
                    case CommonMethod.ConstUtils.POS_Left:
                        ptMove = ptCurves[2];
                        break;
                    case CommonMethod.ConstUtils.POS_Right:
                        ptMove = ptCurves[3];
                        break;
                    default:
                        ptMove = ptCurves[0];
                        break;
                }
            }
            for (int i = 0; i < pts.Count; i++)
            {
                pts[i] = pts[i] + ptMove + labelOffset;
            }
            List<Line> lstln = new List<Line>();
            pts.Add(pts[0]);
            for (int i = 0; i < pts.Count - 1; i++)
            {
                lstln.Add(Line.CreateBound(pts[i], pts[i + 1]));
            }
            return lstln;
        }

        /// <summary>
        /// 判断本钢筋首段是否与传入钢筋的某段重合，返回段号
        /// </summary>
        /// <param name="GJIn"></param>
        /// <returns></returns>
        public int IsPartOfGuJin(WallGuJin GJIn)
        {
            // Returns the index of the edge of GJIn that matches this bar's first edge, or -1;
            // diameter and spacing must match first. For a two-point segment the first edge is the
            // segment itself. In GJIn, index 0 is the opening edge and index 2 the edge between
            // points 1 and 2, which GetRebarRatio checks for double openings.
            if (this.Diam != GJIn.Diam || this.Space != GJIn.Space)
            {
                return -1;
            }
            Line ln = this.EdgeLines[0];
            List<Line> lstln1 = GJIn.EdgeLines;
            for (int i = 0; i < lstln1.Count; i++)
            {
                if (CommonMethod.CurveUtils.CurveIntersect.IsSameTwoCurves(ln, lstln1[i], 0.001))
                {
                    return i;
                }
            }
            return -1;
        }

        /// <summary>
        /// 通过传入的向量，获取这根钢筋与该向量轴的投影范围
        /// </summary>
        /// <param name="vect"></param>
        /// <returns></returns>
        public double[] GetRangeOfVecter(XYZ vect)
        {
            // Minimum and maximum projection of the points onto the unit direction of vect. For
            // (0,0),(2,0),(2,2),(0,2) and vect (3,0,0) it returns [0, 2]. A null or empty point
            // list, or a vector shorter than 0.01, returns [0, 0].
            double[] range = new double[2];
            if (this.LstPt == null || this.LstPt.Count == 0 || vect.DistanceTo(XYZ.Zero) < 0.01)
            {
                return range;
            }
            vect = vect.Normalize();
            range[0] = this.LstPt[0].DotProduct(vect);
            range[1] = this.LstPt[0].DotProduct(vect);
            foreach (XYZ pt in this.LstPt)
            {
                double temp = pt.DotProduct(vect);
                if (range[0] > temp)
                {
                    range[0] = temp;
                }

                if (range[1] < temp)
                {
                    range[1] = temp;
                }
            }
            return range;
        }

        /// <summary>
        /// 主函数：GJSetting
        /// </summary>
        /// <param name="cSimDetail"></param>
        /// <param name="commandData"></param>
        /// <param name="doc"></param>
        /// <param name="viewDetail"></param>
        /// <param name="viewPlan"></param>
        /// <param name="IsYBC"></param>
        /// <returns></returns>
        public static WallGuJin Initialize(ref CSimWallDetail cSimDetail, ExternalCommandData commandData, Document doc, View viewDetail, View viewPlan, bool IsYBC)
        {
            // Runs the whole layout inside one transaction group. Assimilate merges the
            // sub-transactions below into a single undo step, or all are rolled back together if
            // any step throws. Results go into cSimDetail and the document; the returned WallGuJin
            // is always a new default one.
            if (cSimDetail.litWallSide == null || cSimDetail.litWallSide.Count == 0)
            {
                return new WallGuJin();
            }
            using (TransactionGroup taGroup = new TransactionGroup(doc, CommonMethod.ConstUtils.GJ_SETTING_GROUP))
            {
                try
                {
                    //开始事物
                    if (TransactionStatus.Started != taGroup.Start())
                    {
                        return new WallGuJin();
                    }

                    //错误集合
                    List<string> lsterrorMas = new List<string>();
                    //获取优选参数及替换设置
                    CalcGrade(ref cSimDetail, doc, viewPlan, IsYBC);
                    //获取包络筋
                    GetWallShadowRein(ref cSimDetail);
                    WallDetaiStnd.GetShadowReinStruc(ref cSimDetail);

                    //最小直径
                    int nMinD = cSimDetail.wallDetail.m_iHoopD;
                    // The first preferred diameter is the lower bound for the minimum diameter,
                    // and the last preferred spacing is the upper bound for the spacing. Both
                    // lists must be non-empty here.
                    nMinD = Math.Max(nMinD, OptionalDiam[0]);

                    //最大间距
                    int nMaxSpace = Convert.ToInt32(cSimDetail.wallDetail.m_DhoopSpace);
                    nMaxSpace = Math.Min(nMaxSpace, OptionalSpace.Last());

                    //钢筋等级
                    int nGrade = ConvertMaxDiameter(cSimDetail);
                    //过滤优选参数
                    FilterGJPara(ref cSimDetail, nMinD, nMaxSpace, nGrade);

                    // Sides that do not belong to a wall are re-laid against the larger of
                    // asvValue[0] and asvjValue[0] for the dense zone and asv0Value[0] for the
                    // rest. Whole-wall sides go through ReLayoutWallGJ. Wall sides that are not
                    // whole keep the substitution settings from CalcGrade.
                    for (int i = 0; i < cSimDetail.litWallSide.Count; i++)
                    {
                        WallSide ws = cSimDetail.litWallSide[i];
                        if (!ws.m_bBelongWall)
                        {
                            int runVol = Math.Max(ws.asvValue[0], ws.asvjValue[0]);
                            int colVol = ws.asv0Value[0];

                            if (!ReLayoutColGJ(ref ws, ref cSimDetail, runVol, colVol))
                            {
                                lsterrorMas.Add(CommonMethod.ConstUtils.ADJUST_FAIL);
                            }
                        }
                        else if (ws.m_bIfWhole)
                        {
                            double dVolm = ws.hoopSpacing;
                            // Target area for the wall bar is ashValue[0]·1000 / (2·hoopSpacing).
                            // With 100 and 200 this is 250, which Diam 8 at Space 200 (area ≈
                            // 251.3) just exceeds.
                            double dL = ws.ashValue[0] * 1000.0 / (dVolm * 2);
                            if (!ReLayoutWallGJ(ref ws, dL, cSimDetail.IsGJSubstitute))
                            {
                                lsterrorMas.Add(CommonMethod.ConstUtils.ADJUST_WALL_FAIL);
                            }
                        }
                    }
                    //配筋率调整
                    if (!OptCutCal(ref cSimDetail, cSimDetail.wallDetail.dRatio))
                    {
                        lsterrorMas.Add(CommonMethod.ConstUtils.ADJUST_RATIO_FAIL);
                    }

                    //统一间距和直径
                    UnifyGJData(ref cSimDetail);

                    //生成出图钢筋
                    LayoutSettingOut(ref cSimDetail);

                    //移动到详图位置
                    MoveToDetail(ref cSimDetail);

                    //绘制钢筋线
                    DrawAllGJ(cSimDetail, doc, viewDetail);

                    //标注
                    WallGuJin bigGJ = LabelWallGJ(cSimDetail, doc, viewDetail);

                    //写入大钢筋数据
                    BindBigGJData(ref cSimDetail, bigGJ, doc);

                    // ShowErrors runs last because it reads PtError, which MoveToDetail sets.
                    // LayoutSettingOut must come before MoveToDetail because the move includes the
                    // setting-out lists, and LabelWallGJ labels those lists after they are moved
                    // and drawn.
                    ShowErrors(lsterrorMas, commandData, doc, viewDetail);

                    taGroup.Assimilate();
                }
                catch (Exception)
                {
                    // An exception from any step rolls back everything done in this run, including
                    // drawn bars and labels, and nothing is reported.
                    if (taGroup != null && taGroup.HasStarted())
                    {
                        taGroup.RollBack();
                    }
                }
            }
            return new WallGuJin();
        }

        /// <summary>
        /// 读取优选参数，并按暗柱标注设置替换钢筋
        /// </summary>
        /// <param name="cSimDetail"></param>
        /// <param name="doc"></param>
        /// <param name="viewPlan"></param>
        /// <param name="IsYBC"></param>
        private static void CalcGrade(ref CSimWallDetail cSimDetail, Document doc, View viewPlan, bool IsYBC)
        {
            //直径优选
            OptionalDiam = RebarSet.SWall001001.list_Num1;
            //间距优选
            OptionalSpace = RebarSet.SWall001001.list_Num2;
            // Reads the preferred diameter and spacing lists and two substitution switches from
            // the settings object. TypeLG is chosen by whether the constraint text contains BZ.
            bool GJLinkPreLift = RebarSet.SWall001001.boo_Num7;
            bool GJLinkDarkCol = RebarSet.SWall001001.boo_Num15;
            if (cSimDetail.wallDetail.strCnstrnt.Contains(CommonMethod.ConstUtils.BZ))
            {
                TypeLG = RebarSet.SWall001001.int_LGYBType;
            }
            else
            {
                TypeLG = RebarSet.SWall001001.int_LGGBType;
            }

            IsGBZSubstitute = false;
            cSimDetail.IsGJSubstitute = false;
            // Substitution stays off when IsYBC is set and the constraint names PLAN_NAME_WALL.
            // Otherwise it goes on when boo_Num7 is set and the constraint contains BZ, or when
            // boo_Num15 is set and the constraint contains PLAN_NAME_WALL.
            if (IsYBC && cSimDetail.wallDetail.strCnstrnt.Contains(CommonMethod.ConstUtils.PLAN_NAME_WALL))
            {
                return;
            }
            if (!GJLinkPreLift || !cSimDetail.wallDetail.strCnstrnt.Contains(CommonMethod.ConstUtils.BZ))
            {
                if (!GJLinkDarkCol || !cSimDetail.wallDetail.strCnstrnt.Contains(CommonMethod.ConstUtils.PLAN_NAME_WALL))
                {
                    return;
                }
            }
            // Only the boo_Num15 route sets IsGBZSubstitute, and the last line clears it again if
            // no side was substituted.
            if (GJLinkDarkCol && cSimDetail.wallDetail.strCnstrnt.Contains(CommonMethod.ConstUtils.PLAN_NAME_WALL))
            {
                IsGBZSubstitute = true;
            }

            //过滤出暗柱
            List<Element> lstColGJ1 = GetGBJ(CommonMethod.ConstUtils.AC, viewPlan, doc, true);
            //过滤出钢筋标注
            List<Element> lstTTLabel = GetGBJ(CommonMethod.ConstUtils.GBJ_FORMAT_STRING, viewPlan, doc, true);
            //过滤出独立柱标记
            List<Element> lstColGJ2 = GetGBJ(CommonMethod.ConstUtils.BYKZ_TAG, viewPlan, doc, true);

            // Maps each label's source id to the bar parsed from its text. The first label per id
            // wins, and labels whose text fails to parse are skipped.
            Dictionary<string, WallGuJin> dicGJBZ = new Dictionary<string, WallGuJin>();
            foreach (Element item in lstTTLabel)
            {
                try
                {
                    string sourceId = item.GetParameter(CommonMethod.ConstUtils.TT_Label_SourceID).AsString();
                    if (dicGJBZ.ContainsKey(sourceId))
                    {
                        continue;
                    }
                    WallGuJin GJWall = new WallGuJin(item.GetParameter(CommonMethod.ConstUtils.TT_Label_ReinText).AsString());
                    dicGJBZ.Add(sourceId, GJWall);
                }
                catch (Exception)
                {
                    continue;
                }
            }

            // Fallback bar for sides without a matched label: the first parsed label, or else
            // grade 3, Diam 8, Space 200. A BYKZ_TAG instance whose source id has a parsed label
            // overrides it.
            WallGuJin gjTemp = null;

            if (dicGJBZ.Count > 0)
            {
                gjTemp = dicGJBZ.First().Value;
            }
            else
            {
                gjTemp = new WallGuJin(3, 8, 200);
            }

            foreach (Element item in lstColGJ2)
            {
                //注释对应
                string sourceId = item.GetParameter(CommonMethod.ConstUtils.SourceID).AsString();
                if (dicGJBZ.ContainsKey(sourceId) && dicGJBZ[sourceId] != null)
                {
                    gjTemp = dicGJBZ[sourceId];
                    break;
                }
            }

            bool bGJSubstituteFlag = false;
            // Each wall side that is not whole gets GJBigSub from the label of the nearest AC
            // instance within 600/304.8 of its first wall, or from gjTemp, and it is marked as a
            // wall bar. OptionalSpace is replaced by a one-element list holding that spacing, so
            // the last such side sets the preferred spacing for the rest of the run.
            foreach (WallSide ws in cSimDetail.litWallSide)
            {
                if (ws.m_bBelongWall && !ws.m_bIfWhole)
                {
                    Element ele = null;
                    if (ws.lisWall != null && ws.lisWall.Count > 0)
                    {
                        ele = FindNearEditingWall(ws.lisWall[0].element, lstColGJ1);
                    }
                    //没有匹配上暗柱，使用gjTemp
                    if (ele == null)
                    {
                        ws.GJBigSub = NewGJ(gjTemp);
                    }
                    else
                    {
                        string strSourceIdBZ = ele.GetParameter(CommonMethod.ConstUtils.TT_Label_SourceID).AsString();
                        if (dicGJBZ.ContainsKey(strSourceIdBZ))
                        {
                            ws.GJBigSub = NewGJ(dicGJBZ[strSourceIdBZ]);
                        }
                        else
                        {
                            ws.GJBigSub = NewGJ(gjTemp);
                        }
                    }
                    //允许替换且是墙
                    bGJSubstituteFlag = true;
                    ws.GJBigSub.IsWall = true;
                    OptionalSpace = new List<int>() { ws.GJBigSub.Space };
                }
            }
            cSimDetail.IsGJSubstitute = bGJSubstituteFlag;
            IsGBZSubstitute &= bGJSubstituteFlag;
        }

        /// <summary>
        /// 生成大包络筋和小包络筋
        /// </summary>
        /// <param name="cSimDetail"></param>
        private static void GetWallShadowRein(ref CSimWallDetail cSimDetail)
        {
            // For every wall side, builds the enclosing bar GJBig, its substitute when
            // substitution is on, and the smaller bars lisGJLittle, then removes smaller bars that
            // others enclose. dOff, from UnitUtility.MMToFeet(50), is the allowed offset along a
            // boundary line when pairing points.
            double dOff = HYCodeBase.Math.UnitUtility.MMToFeet(50);
            //墙轮廓线
            List<Line> lstlnOpeningPath = new List<Line>();
            // All wall outline segments. An edge of a substitute bar that lies on one of them is
            // an opening edge.
            foreach (WallLine wLine in cSimDetail.wallDetail.m_lisWallLins)
            {
                lstlnOpeningPath.AddRange(wLine.Segments);
            }

            for (int i = 0; i < cSimDetail.litWallSide.Count; i++)
            {
                WallSide ws = cSimDetail.litWallSide[i];
                WallGuJin GJBig = new WallGuJin();
                List<XYZ> lstPtRes = new List<XYZ>();
                foreach (RebarPiontLine prl in ws.lisPiontLine)
                {
                    // The enclosing bar's corners are the start points of the side's point lines,
                    // scaled by 304.8, then put into SortPoints' winding.
                    XYZ pt = prl.Line.GetPoint(true).ToXYZ(true) * 304.8;
                    lstPtRes.Add(pt);
                }
                SortPoints(ref lstPtRes);
                GJBig.LstPt = lstPtRes;
                ws.GJBig = GJBig;

                // A substitute that is not a wall bar is a copy of GJBig. A wall substitute takes
                // GJBig's points and is rotated one point at a time until its closing edge lies on
                // a wall segment. After a full turn with no match the order is back where it
                // started.
                if (cSimDetail.IsGJSubstitute)
                {
                    if (ws.GJBigSub == null || !ws.GJBigSub.IsWall)
                    {
                        ws.GJBigSub = NewGJ(ws.GJBig);
                    }
                    else
                    {
                        ws.GJBigSub.LstPt = new List<XYZ>(lstPtRes);
                        List<XYZ> lstPtSub = ws.GJBigSub.LstPt;
                        for (int idx = 0; idx < lstPtSub.Count; idx++)
                        {
                            if (IsInLine(Line.CreateBound(lstPtSub[0], lstPtSub.Last()), lstlnOpeningPath))
                            {
                                break;
                            }
                            lstPtSub.Add(lstPtSub[0]);
                            lstPtSub.RemoveAt(0);
                        }

                        // A four-point wall substitute whose edge from point 1 to point 2 also
                        // lies on a wall segment has two openings.
                        if (lstPtSub.Count == 4 && IsInLine(Line.CreateBound(lstPtSub[1], lstPtSub[2]), lstlnOpeningPath))
                        {
                            ws.GJBigSub.IsDoubleOpen = true;
                        }
                    }
                }


                //获取有效的小包络钢筋端点坐标
                List<List<WallGuJin>> lstlstBoundaryRein = new List<List<WallGuJin>>();

                //按照边线分组，生成小包络筋
                List<XYZ> lstTempPoints = new List<XYZ>();
                // Smaller bars come from boundary lines with more than two points. The first step
                // longer than 0.01 between consecutive points gives the line's direction, and a
                // line whose points all coincide is skipped.
                for (int j = 0; j < ws.lisLineOnBound.Count; j++)
                {
                    if (ws.lisLineOnBound[j].lisPionts.Count > 2)
                    {
                        List<RebarPiont> tempPoints = ws.lisLineOnBound[j].lisPionts;

                        XYZ vDir = XYZ.Zero;
                        for (int k = 0; k < tempPoints.Count - 1; k++)
                        {
                            vDir = tempPoints[k + 1].point.ToXYZ(true) * 304.8 - tempPoints[k].point.ToXYZ(true) * 304.8;
                            if (vDir.DistanceTo(XYZ.Zero) > 0.01)
                            {
                                break;
                            }
                        }
                        if (vDir.DistanceTo(XYZ.Zero) < 0.001)
                        {
                            continue;
                        }
                        vDir = vDir.Normalize();
                        List<WallGuJin> lstGJtemp = new List<WallGuJin>();

                        // Each non-cross point is paired with the non-cross points of every later
                        // boundary line when the pair is longer than 0.05 and its component along
                        // this line's direction is at most dOff, so the pair is nearly
                        // perpendicular to the line. A used point is skipped when it comes up
                        // again as a start or end point, but one start point can still pair with
                        // several end points in one pass.
                        for (int k = j + 1; k < ws.lisLineOnBound.Count; k++)
                        {
                            if (ws.lisLineOnBound[k].lisPionts.Count > 2)
                            {
                                List<RebarPiont> nextLine = ws.lisLineOnBound[k].lisPionts;
                                for (int l = 0; l < tempPoints.Count; l++)
                                {
                                    if (!tempPoints[l].IsCross)
                                    {
                                        XYZ pt1 = tempPoints[l].point.ToXYZ(true) * 304.8;
                                        if (lstTempPoints.Contains(pt1))
                                        {
                                            continue;
                                        }

                                        for (int m = 0; m < nextLine.Count; m++)
                                        {
                                            if (!nextLine[m].IsCross)
                                            {
                                                XYZ pt2 = nextLine[m].point.ToXYZ(true) * 304.8;
                                                if (lstTempPoints.Contains(pt2))
                                                {
                                                    continue;
                                                }
                                                XYZ vDir1 = (pt2 - pt1);
                                                if (vDir1.DistanceTo(XYZ.Zero) < 0.05)
                                                {
                                                    continue;
                                                }
                                                if (Math.Abs(vDir.DotProduct(vDir1)) > dOff)
                                                {
                                                    continue;
                                                }
                                                WallGuJin gjSmall = new WallGuJin();
                                                gjSmall.LstPt = new List<XYZ>();
                                                gjSmall.LstPt.Add(pt1);
                                                gjSmall.LstPt.Add(pt2);
                                                lstGJtemp.Add(gjSmall);
                                                lstTempPoints.AddRange(gjSmall.LstPt);
                                            }
                                        }
                                    }
                                }
                            }

                        }
                        if (lstGJtemp.Count > 0)
                        {
                            lstlstBoundaryRein.Add(lstGJtemp);
                        }
                    }

                }
                List<WallGuJin> lstBR = new List<WallGuJin>();
                // TypeLG decides how the straight ties of each group are combined. In each
                // grouping case a group is first sorted by position across the direction of its
                // first tie.
                switch (TypeLG)
                {
                    //两根合一组
                    case 0:

                        // Case 0 merges ties two at a time into four-point closed bars, and an odd
                        // last tie stays straight. Five ties give (0+1), (2+3) and 4.
                        for (int j = 0; j < lstlstBoundaryRein.Count; j++)
                        {
                            List<WallGuJin> lstNew = new List<WallGuJin>();
                            XYZ vDirJ = lstlstBoundaryRein[j][0].VectDirFirst;
                            vDirJ = CommonMethod.XYZUtils.RotateVect(Math.PI / 2, vDirJ, XYZ.BasisZ);
                            lstlstBoundaryRein[j].Sort((a, b) => a.LstPt[0].DotProduct(vDirJ).CompareTo(b.LstPt[0].DotProduct(vDirJ)));
                            for (int k = 0; k < lstlstBoundaryRein[j].Count - 1; k += 2)
                            {
                                List<XYZ> lstPtNew = new List<XYZ>();
                                lstPtNew.AddRange(lstlstBoundaryRein[j][k].LstPt);
                                double dL12 = lstPtNew.Last().DistanceTo(lstlstBoundaryRein[j][k + 1].LstPt[0]);
                                double dL1Other = lstPtNew.Last().DistanceTo(lstlstBoundaryRein[j][k + 1].LstPt.Last());
                                // The second tie is reversed when its far end is the nearer one,
                                // so the four points run around the outline instead of crossing
                                // it.
                                if (dL12 > dL1Other)
                                {
                                    lstlstBoundaryRein[j][k + 1].LstPt.Reverse();
                                }
                                lstPtNew.AddRange(lstlstBoundaryRein[j][k + 1].LstPt);
                                SortPoints(ref lstPtNew);
                                WallGuJin gj = new WallGuJin();
                                gj.LstPt = lstPtNew;
                                lstNew.Add(gj);
                            }
                            if (lstlstBoundaryRein[j].Count % 2 == 1)
                            {
                                lstNew.Add(lstlstBoundaryRein[j].Last());
                            }
                            lstBR.AddRange(lstNew);
                        }
                        ws.lisGJLittle = lstBR;
                        break;

                    // Case 1, like any unknown type, keeps every tie as a separate straight bar.
                    case 1:
                        ws.lisGJLittle = new List<WallGuJin>();
                        foreach (List<WallGuJin> item in lstlstBoundaryRein)
                        {
                            ws.lisGJLittle.AddRange(item);
                        }
                        break;

                    //3根一组：一根单独，两根合一
                    case 2:
                        // Case 2 takes three ties at a time: the first stays straight and the next
                        // two merge. A remainder of two merges and a remainder of one stays
                        // straight, so five ties give 0, (1+2), (3+4) and four give 0, (1+2), 3.
                        for (int j = 0; j < lstlstBoundaryRein.Count; j++)
                        {
                            List<WallGuJin> lstNew = new List<WallGuJin>();
                            XYZ vDirJ = lstlstBoundaryRein[j][0].VectDirFirst;
                            vDirJ = CommonMethod.XYZUtils.RotateVect(Math.PI / 2, vDirJ, XYZ.BasisZ);
                            lstlstBoundaryRein[j].Sort((a, b) => a.LstPt[0].DotProduct(vDirJ).CompareTo(b.LstPt[0].DotProduct(vDirJ)));
                            for (int k = 0; k < lstlstBoundaryRein[j].Count - 2; k += 3)
                            {
                                lstNew.Add(lstlstBoundaryRein[j][k]);
                                List<XYZ> lstPtNew = new List<XYZ>();
                                lstPtNew.AddRange(lstlstBoundaryRein[j][k + 1].LstPt);
                                double dL12 = lstPtNew.Last().DistanceTo(lstlstBoundaryRein[j][k + 2].LstPt[0]);
                                double dL1Other = lstPtNew.Last().DistanceTo(lstlstBoundaryRein[j][k + 2].LstPt.Last());
                                if (dL12 > dL1Other)
                                {
                                    lstlstBoundaryRein[j][k + 2].LstPt.Reverse();
                                }
                                lstPtNew.AddRange(lstlstBoundaryRein[j][k + 2].LstPt);
                                SortPoints(ref lstPtNew);
                                WallGuJin gj = new WallGuJin();
                                gj.LstPt = lstPtNew;
                                lstNew.Add(gj);
                            }
                            if (lstlstBoundaryRein[j].Count % 3 == 2)
                            {
                                int nCount = lstlstBoundaryRein[j].Count - 1;
                                List<XYZ> lstPtNew = new List<XYZ>();
                                lstPtNew.AddRange(lstlstBoundaryRein[j][nCount - 1].LstPt);
                                double dL12 = lstPtNew.Last().DistanceTo(lstlstBoundaryRein[j][nCount].LstPt[0]);
                                double dL1Other = lstPtNew.Last().DistanceTo(lstlstBoundaryRein[j][nCount].LstPt.Last());
                                if (dL12 > dL1Other)
                                {
                                    lstlstBoundaryRein[j][nCount].LstPt.Reverse();
                                }
                                lstPtNew.AddRange(lstlstBoundaryRein[j][nCount].LstPt);
                                SortPoints(ref lstPtNew);
                                WallGuJin gj = new WallGuJin();
                                gj.LstPt = lstPtNew;
                                lstNew.Add(gj);
                            }
                            else if (lstlstBoundaryRein[j].Count % 3 == 1)
                            {
                                lstNew.Add(lstlstBoundaryRein[j].Last());
                            }
                            lstBR.AddRange(lstNew);
                        }
                        ws.lisGJLittle = lstBR;
                        break;
                    default:
                        ws.lisGJLittle = new List<WallGuJin>();
                        foreach (List<WallGuJin> item in lstlstBoundaryRein)
                        {
                            ws.lisGJLittle.AddRange(item);
                        }
                        break;
                }
            }
            // Removes smaller bars that another smaller bar of any side encloses. lstGJlarge is
            // filled only once, so bars already removed still count as enclosing bars.
            List<WallGuJin> lstGJlarge = new List<WallGuJin>();
            foreach (WallSide ws in cSimDetail.litWallSide)
            {
                lstGJlarge.AddRange(ws.lisGJLittle);
            }
            //去除被其他钢筋包含的钢筋，避免绘制冲突
            foreach (WallSide ws in cSimDetail.litWallSide)
            {
                if (ws.lisGJLittle == null || ws.lisGJLittle.Count == 0)
                {
                    continue;
                }
                // gj1 is dropped when its ranges along its own first direction and across it both
                // lie within another bar's ranges (0.05 tolerance), and its extent equals the
                // other's in at least one of the two directions. A tie (0,0)→(0,2) inside
                // (-1,0),(1,0),(1,2),(-1,2) has range [0,2] along Y in both and [0,0] inside
                // [-1,1] across, so it is removed.
                for (int i = 0; i < ws.lisGJLittle.Count; i++)
                {
                    WallGuJin gj1 = ws.lisGJLittle[i];
                    XYZ vDir1 = gj1.VectDirFirst;
                    XYZ vDir2 = Transform.CreateRotation(XYZ.BasisZ, Math.PI / 2.0).OfVector(vDir1);
                    double[] prjGJ1toVect1 = gj1.GetRangeOfVecter(vDir1);
                    double[] prjGJ1toVect2 = gj1.GetRangeOfVecter(vDir2);

                    for (int j = 0; j < lstGJlarge.Count; j++)
                    {
                        if (gj1.IsPtsEqual(lstGJlarge[j]))
                        {
                            continue;
                        }
                        //当某一根钢筋，两个方向上的投影都被包起来时，去除
                        double[] prjGJ2toVect1 = lstGJlarge[j].GetRangeOfVecter(vDir1);
                        double[] prjGJ2toVect2 = lstGJlarge[j].GetRangeOfVecter(vDir2);
                        if (!HYCodeBase.Math.MathUtility.LessThan(prjGJ1toVect1[0], prjGJ2toVect1[0], 0.05)
                            && !HYCodeBase.Math.MathUtility.GreaterThan(prjGJ1toVect1[1], prjGJ2toVect1[1], 0.05)
                            && !HYCodeBase.Math.MathUtility.LessThan(prjGJ1toVect2[0], prjGJ2toVect2[0], 0.05)
                            && !HYCodeBase.Math.MathUtility.GreaterThan(prjGJ1toVect2[1], prjGJ2toVect2[1], 0.05))
                        {
                            if (HYCodeBase.Math.MathUtility.IsEqual((prjGJ1toVect1[1] - prjGJ1toVect1[0]), (prjGJ2toVect1[1] - prjGJ2toVect1[0]), 0.05)
                                || HYCodeBase.Math.MathUtility.IsEqual((prjGJ1toVect2[1] - prjGJ1toVect2[0]), (prjGJ2toVect2[1] - prjGJ2toVect2[0]), 0.05))
                            {
                                ws.lisGJLittle.RemoveAt(i);
                                i--;
                                break;
                            }

                        }
                    }
                }
            }
            // Substitute smaller bars are copies made after the removal, so they match the final
            // lisGJLittle.
            if (cSimDetail.IsGJSubstitute)
            {
                for (int i = 0; i < cSimDetail.litWallSide.Count; i++)
                {
                    WallSide ws = cSimDetail.litWallSide[i];
                    ws.lisGJLittleSub = new List<WallGuJin>();
                    foreach (WallGuJin item in ws.lisGJLittle)
                    {
                        ws.lisGJLittleSub.Add(NewGJ(item));
                    }
                }
            }
        }

        /// <summary>
        /// 绘制所有钢筋
        /// </summary>
        /// <param name="cSimDetail"></param>
        /// <param name="doc"></param>
        /// <param name="viewDetail"></param>
        /// <returns></returns>
        private static bool DrawAllGJ(CSimWallDetail cSimDetail, Document doc, View viewDetail)
        {
            // Full-size bars of every side are drawn at ratio 1.0 and the setting-out copies at
            // 0.5, matching the 0.5 zoom in ScaleColGJs. Substitute copies are drawn when
            // substitution is on, and the normal copies unless IsGBZSubstitute is set.
            Draw(GetAllGJ(cSimDetail, false), 1.0, doc, viewDetail);
            List<WallGuJin> lstGJ = new List<WallGuJin>();

            if (cSimDetail.IsGJSubstitute)
            {
                lstGJ.AddRange(cSimDetail.lstGJSettingOutSub);
            }
            if (!IsGBZSubstitute)
            {
                lstGJ.AddRange(cSimDetail.lstGJSettingOut);
            }
            Draw(lstGJ, 0.5, doc, viewDetail);
            return true;
        }

        /// <summary>
        /// 统一钢筋间距和直径
        /// </summary>
        /// <param name="cSimDetail"></param>
        private static void UnifyGJData(ref CSimWallDetail cSimDetail)
        {
            //大包角筋
            List<WallGuJin> lstGJ1 = new List<WallGuJin>();
            //小包角筋
            List<WallGuJin> lstGJ2 = new List<WallGuJin>();
            // Sets one spacing for all bars and raises diameters. The enclosing set includes
            // non-wall substitutes, and the smaller set includes substitute copies.
            List<WallGuJin> lstGJTemp = new List<WallGuJin>();

            foreach (WallSide ws in cSimDetail.litWallSide)
            {
                lstGJ1.Add(ws.GJBig);
                lstGJ2.AddRange(ws.lisGJLittle);
                if (cSimDetail.IsGJSubstitute)
                {
                    if (!ws.GJBigSub.IsWall)
                    {
                        lstGJ1.Add(ws.GJBigSub);
                    }
                    lstGJ2.AddRange(ws.lisGJLittleSub);
                }
            }
            lstGJTemp.AddRange(lstGJ1);
            lstGJTemp.AddRange(lstGJ2);
            //设置统一间距
            int minSpace = lstGJTemp[0].Space;
            foreach (WallGuJin item in lstGJTemp)
            {
                if (minSpace > item.Space)
                {
                    minSpace = item.Space;
                }
            }

            foreach (WallGuJin item in lstGJTemp)
            {
                if (minSpace < item.Space)
                {
                    item.SetData(-1, minSpace, 0);
                }
            }
            //设置钢筋规格 只设置小的为大的
            if (lstGJ2.Count == 0)
            {
                return;
            }
            // Every smaller bar takes the largest smaller-bar diameter, and enclosing bars below
            // it are raised to it; enclosing bars are never lowered. A diameter of 5 or less is
            // ignored by SetData.
            int nConsiderDiam = lstGJ2[0].Diam;
            bool bChanged = false;
            foreach (WallGuJin item in lstGJ2)
            {
                if (nConsiderDiam < item.Diam)
                {
                    nConsiderDiam = item.Diam;
                    bChanged = true;
                }
            }
            if (bChanged)
            {
                foreach (WallGuJin item in lstGJ2)
                {
                    item.SetData(nConsiderDiam, -1, 0);
                }
            }
            foreach (WallGuJin item in lstGJ1)
            {
                if (item.Diam < nConsiderDiam)
                {
                    item.SetData(nConsiderDiam, -1, 0);
                }
            }
            return;
        }

        /// <summary>
        /// 开始标注(lable)
        /// </summary>
        /// <param name="cSimDetail"></param>
        /// <param name="doc"></param>
        /// <param name="viewDetail"></param>
        /// <returns></returns>
        private static WallGuJin LabelWallGJ(CSimWallDetail cSimDetail, Document doc, View viewDetail)
        {
            // The representative bar is the first smaller bar found, or else the first side's
            // enclosing bar. Setting-out bars with its diameter and spacing are not labelled,
            // because BindBigGJData writes that spec once to the detail. Wall-opening bars are
            // always labelled.
            WallGuJin GJBig = null;
            foreach (WallSide ws in cSimDetail.litWallSide)
            {
                if (ws.lisGJLittle.Count > 0)
                {
                    GJBig = ws.lisGJLittle[0];
                    break;
                }
            }
            if (GJBig == null)
            {
                GJBig = cSimDetail.litWallSide[0].GJBig;
            }

            List<WallGuJin> lstGJNew = new List<WallGuJin>();
            List<WallGuJin> lstGJall = new List<WallGuJin>();

            if (cSimDetail.IsGJSubstitute)
            {
                lstGJall.AddRange(cSimDetail.lstGJSettingOutSub);
            }
            if (!IsGBZSubstitute)
            {
                lstGJall.AddRange(cSimDetail.lstGJSettingOut);
            }


            foreach (WallGuJin wgj in lstGJall)
            {
                if (wgj.Diam != GJBig.Diam || wgj.Space != GJBig.Space || wgj.IsWall)
                {
                    lstGJNew.Add(wgj);
                }
            }

            using (Transaction trans = new Transaction(doc, CommonMethod.ConstUtils.mark_Text))
            {
                trans.Start();
                FamilySymbol textSymbol = GetFamilySymbol(CommonMethod.ConstUtils.FAMILY_TextLabel, doc);
                if (textSymbol == null)
                {
                    return null;
                }
                if (!textSymbol.IsActive)
                {
                    //加载族
                    textSymbol.Activate();
                }

                // Each placed label box is remembered, so later labels choose positions that avoid
                // it.
                List<List<Line>> lisTextLns = new List<List<Line>>();
                foreach (var item in lstGJNew)
                {
                    string strPos = item.GetLabelPos(lstGJall, lisTextLns);
                    item.DrawLabel(doc, viewDetail, textSymbol, strPos);
                    lisTextLns.Add(item.GetLabelEdge(strPos));
                }

                trans.Commit();
            }
            return GJBig;
        }

        /// <summary>
        /// 将大钢筋规格写入详图族实例
        /// </summary>
        /// <param name="cSimDetail"></param>
        /// <param name="bigGJ"></param>
        /// <param name="doc"></param>
        /// <returns></returns>
        private static bool BindBigGJData(ref CSimWallDetail cSimDetail, WallGuJin bigGJ, Document doc)
        {
            //绑定大钢筋
            using (Transaction transJB = new Transaction(doc, CommonMethod.ConstUtils.BIND_DATA))
            {
                //开始事物
                if (TransactionStatus.Started == transJB.Start())
                {
                    try
                    {
                        // Writes the representative bar's spec text to the detail instance.
                        // SpaceDense is set to 1000 first so StringGJ leaves out the dense part;
                        // this changes the passed bar itself.
                        FamilyInstance detailInstance = cSimDetail.boxDetail.familyInstance;
                        if (detailInstance == null)
                        {
                            return false;
                        }
                        bigGJ.SpaceDense = 1000;
                        string strBIGGJ = bigGJ.StringGJ;
                        detailInstance.GetParameter(CommonMethod.ConstUtils.STIRRUP_GJ_STRING).Set(strBIGGJ);
                        transJB.Commit();
                    }
                    catch
                    {
                        return false;
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// 输出错误(output error)
        /// </summary>
        /// <param name="lsterrorMas">string list of error messages</param>
        /// <param name="commandData"></param>
        /// <param name="doc">document</param>
        /// <param name="view">views</param>
        private static void ShowErrors(List<String> lsterrorMas, ExternalCommandData commandData, Document doc, View view)
        {
            // Each non-empty message becomes an error marker at PtError moved by (-1,-5,0), and
            // one call draws all markers as clouds.
            XYZ tfOffset = new XYZ(-1, -5, 0);
            List<CommonBase.ErrorOrWarningInfo> lstDXX = new List<CommonBase.ErrorOrWarningInfo>();
            foreach (string strInfo in lsterrorMas)
            {
                if (strInfo != null && strInfo != "")
                {
                    lstDXX.Add(new CommonBase.ErrorOrWarningInfo(CommonMethod.ConstUtils.adjustRebarFailed, strInfo, PtError, view, 0.4, ""));
                }
            }
            foreach (CommonBase.ErrorOrWarningInfo DXXtemp in lstDXX)
            {
                DXXtemp.CenterP += tfOffset;
            }
            //画轮廓
            CommonVersionConflict.PubMathMethod2.CreateCheckErrorCloud(lstDXX, commandData, doc, CommonMethod.ConstUtils.ADJUST_DETAIL_RENGIN);
        }

        /// <summary>
        /// 根据钢筋强度获取钢筋等级
        /// </summary>
        /// <param name="cSimDetail"></param>
        /// <returns></returns>
        private static int ConvertMaxDiameter(CSimWallDetail cSimDetail)
        {
            int result = 3;
            // Maps design strength to the grade codes used by GetGJString: 270 (HPB300) gives 2,
            // 300 (HRB335) gives 3, 360 (HRB400) gives 1 and 435 (HRB500) gives 4. 210 gives 1, and
            // any other value defaults to 3.
            switch (Convert.ToInt32(cSimDetail.wallDetail.HjStren))
            {
                case 210:
                    result = 1;
                    break;
                case 270:
                    result = 2;
                    break;
                case 300:
                    result = 3;
                    break;
                case 360:
                    result = 1;
                    break;
                case 435:
                    result = 4;
                    break;
                default:
                    result = 3;
                    break;
            }
            return result;
        }

        /// <summary>
        /// 过滤钢筋优选参数
        /// </summary>
        /// <param name="cSimDetail"></param>
        private static void FilterGJPara(ref CSimWallDetail cSimDetail, int fMinDiam, int nMaxSpace, int nGrad = 0)
        {
            // Applies a common minimum diameter, maximum spacing and grade to every bar, with the
            // limits as SetData accepts them. Under substitution the spacing limit is doubled. A
            // limit above the largest preferred spacing is cut to it; a smaller limit not yet in
            // the list is inserted and the list sorted, so 180 into [100,150,200] gives
            // [100,150,180,200]. Wall substitutes keep their label values.
            if (cSimDetail.IsGJSubstitute)
            {
                nMaxSpace *= 2;
            }
            //如果间距大于优选间距最大值，则取最大值，否则加入优选队列
            if (nMaxSpace > WallGuJin.OptionalSpace.Last())
            {
                nMaxSpace = WallGuJin.OptionalSpace.Last();
            }
            else if (!WallGuJin.OptionalSpace.Contains(nMaxSpace))
            {
                WallGuJin.OptionalSpace.Add(nMaxSpace);
                WallGuJin.OptionalSpace.Sort();
            }

            for (int i = 0; i < cSimDetail.litWallSide.Count; i++)
            {
                cSimDetail.litWallSide[i].GJBig.SetData(fMinDiam, nMaxSpace, nGrad);
                for (int j = 0; j < cSimDetail.litWallSide[i].lisGJLittle.Count; j++)
                {
                    cSimDetail.litWallSide[i].lisGJLittle[j].SetData(fMinDiam, nMaxSpace, nGrad);
                }
                if (cSimDetail.IsGJSubstitute)
                {
                    if (!cSimDetail.litWallSide[i].GJBigSub.IsWall)
                    {
                        cSimDetail.litWallSide[i].GJBigSub.SetData(fMinDiam, nMaxSpace, nGrad);
                    }
                    for (int j = 0; j < cSimDetail.litWallSide[i].lisGJLittleSub.Count; j++)
                    {
                        cSimDetail.litWallSide[i].lisGJLittleSub[j].SetData(fMinDiam, nMaxSpace, nGrad);
                    }
                }
            }
        }
        /// <summary>
        /// 重整柱边钢筋
        /// </summary>
        /// <param name="ws"></param>
        /// <param name="cSimDetail"></param>
        /// <param name="runVol"></param>
        /// <param name="colVol"></param>
        /// <returns></returns>
        private static bool ReLayoutColGJ(ref WallSide ws, ref CSimWallDetail cSimDetail, double runVol, double colVol)
        {
            // Re-lays a column side. GetOutSettingGJ returns copies of all bars trimmed between
            // the two pairs of opposite edges of this side's enclosing bar, grouped by pair, and
            // both groups must be non-empty. The diameter then steps up through OptionalDiam until
            // each group's dense area exceeds runVol and its normal area exceeds colVol.
            // ResetWallSideGJ copies the first bar's final values onto the real bars that cross
            // the enclosing bar. Returns whether the targets were met.
            List<int> lstOptionalDiam = WallGuJin.OptionalDiam;
            List<List<WallGuJin>> lstWallGJ = GetOutSettingGJ(ws, cSimDetail);
            if (lstWallGJ.Count <= 0 || lstWallGJ[0].Count <= 0 || lstWallGJ[1].Count <= 0)
            {
                return false;
            }
            int nUsefulIndex = 0;
            // Dense spacing is half the first bar's spacing but not below 100: 150 gives 100 and
            // 300 gives 150. It is not set under substitution.
            int nDenseSpace = Math.Max(100, lstWallGJ[0][0].Space / 2);
            foreach (List<WallGuJin> lstWGJ in lstWallGJ)
            {
                foreach (WallGuJin gj in lstWGJ)
                {
                    if (!cSimDetail.IsGJSubstitute)
                    {
                        gj.SpaceDense = nDenseSpace;
                    }
                    // Starts from the index of the largest current diameter, appending that
                    // diameter to OptionalDiam if absent.
                    if (lstOptionalDiam[nUsefulIndex] < gj.Diam)
                    {
                        nUsefulIndex = GetOrAddIndex(ref lstOptionalDiam, gj.Diam);
                    }
                }
            }
            bool bHavedChanged = false;
            while (true)
            {
                foreach (List<WallGuJin> lstWGJ in lstWallGJ)
                {
                    foreach (WallGuJin gj in lstWGJ)
                    {
                        // Wall bars keep their label diameter; only the other bars step up.
                        if (!gj.IsWall)
                        {
                            gj.Diam = lstOptionalDiam[nUsefulIndex];
                        }
                    }
                }
                double AreaR1 = CalcGJArea(lstWallGJ[0], true);
                double AreaR2 = CalcGJArea(lstWallGJ[0]);
                double AreaR3 = CalcGJArea(lstWallGJ[1], true);
                double AreaR4 = CalcGJArea(lstWallGJ[1]);
                if (AreaR1 > runVol && AreaR3 > runVol && AreaR2 > colVol && AreaR4 > colVol)
                {
                    bHavedChanged = true;
                    break;
                }
                // Stops at the last preferred diameter even if the targets are still not met.
                if (nUsefulIndex >= lstOptionalDiam.Count - 1)
                {
                    break;
                }
                nUsefulIndex++;
            }
            // The copies are discarded after this call, so their result reaches the model bars
            // only through ResetWallSideGJ.
            ResetWallSideGJ(ref ws, ref cSimDetail, lstWallGJ[0][0].Diam, lstWallGJ[0][0].Space, lstWallGJ[0][0].SpaceDense);
            return bHavedChanged;
        }
        /// <summary>
        /// 墙钢筋处理
        /// </summary>
        /// <param name="ws"></param>
        /// <param name="asvjValue"></param>
        /// <param name="bIsGJSubstitute"></param>
        /// <returns></returns>
        private static bool ReLayoutWallGJ(ref WallSide ws, double asvjValue, bool bIsGJSubstitute)
        {
            // Chooses a diameter, and without substitution also a spacing, until the enclosing
            // bar's Area exceeds the target.
            List<int> lstOptionalDiam = WallGuJin.OptionalDiam;
            List<int> lstOptionalSpace = WallGuJin.OptionalSpace;
            if (ws.GJBig == null || lstOptionalDiam.Count == 0)
            {
                return false;
            }
            if (bIsGJSubstitute)
            {
                if (ws.GJBigSub == null)
                {
                    return false;
                }
                // With substitution but without IsGBZSubstitute the target is halved. The search
                // starts at the first preferred diameter not smaller than the current one and sets
                // the same diameter on GJBig and GJBigSub.
                if (!IsGBZSubstitute)
                {
                    asvjValue /= 2.0;
                }
                int nIndexDSub = 0;
                for (int i = 0; i < lstOptionalDiam.Count; i++)
                {
                    if (ws.GJBig.Diam <= lstOptionalDiam[i])
                    {
                        nIndexDSub = i;
                        break;
                    }
                }
                for (int i = nIndexDSub; i < lstOptionalDiam.Count; i++)
                {
                    ws.GJBig.Diam = lstOptionalDiam[i];
                    ws.GJBigSub.Diam = lstOptionalDiam[i];
                    if (ws.GJBig.Area > asvjValue)
                    {
                        return true;
                    }
                }
            }
            else
            {

                // Without substitution the current diameter and spacing are looked up, and
                // appended if absent. Spacing steps down from its index toward index 0, and for
                // each spacing the diameter steps up from the current one. The first pass that
                // exceeds the target sets OptionalSpace to that single spacing; with target 250,
                // Diam 8 and Space 200 the first try gives ≈ 251.3 and stops.
                int nIndexD = GetOrAddIndex(ref lstOptionalDiam, ws.GJBig.Diam);
                for (int i = GetOrAddIndex(ref lstOptionalSpace, ws.GJBig.Space); i >= 0; i--)
                {
                    ws.GJBig.Space = lstOptionalSpace[i];
                    for (int j = nIndexD; j < lstOptionalDiam.Count; j++)
                    {
                        ws.GJBig.Diam = lstOptionalDiam[j];
                        if (ws.GJBig.Area > asvjValue)
                        {
                            //update OptionalGJPara
                            WallGuJin.OptionalSpace = new List<int>() { ws.GJBig.Space };
                            return true;
                        }
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// 按配筋率调整钢筋直径和间距
        /// </summary>
        /// <param name="cSimDetail"></param>
        /// <param name="fAsvValue"></param>
        /// <returns></returns>
        private static bool OptCutCal(ref CSimWallDetail cSimDetail, double fAsvValue)
        {
            // Raises diameters, then reduces spacing, until GetRebarRatio exceeds fAsvValue.
            // Returns true at once for PLAN_NAME_WALL constraints or when the ratio is already
            // high enough, and false when no smaller preferred spacing is left.
            List<int> lstOptionalDiam = WallGuJin.OptionalDiam;
            List<int> lstOptionalSpace = WallGuJin.OptionalSpace;
            if (cSimDetail.wallDetail.strCnstrnt.Contains(CommonMethod.ConstUtils.PLAN_NAME_WALL))
            {
                return true;
            }
            if (GetRebarRatio(cSimDetail) > fAsvValue)
            {
                return true;
            }
            // Indices of the largest enclosing and the largest smaller-bar diameters, each
            // appended to OptionalDiam if absent.
            int maxIndexD = 0;
            int reInforecMaxIndexD = 0;
            foreach (WallSide ws in cSimDetail.litWallSide)
            {
                if (lstOptionalDiam[maxIndexD] < ws.GJBig.Diam)
                {
                    maxIndexD = GetOrAddIndex(ref lstOptionalDiam, ws.GJBig.Diam);
                }
                foreach (WallGuJin gj in ws.lisGJLittle)
                {
                    if (lstOptionalDiam[reInforecMaxIndexD] < gj.Diam)
                    {
                        reInforecMaxIndexD = GetOrAddIndex(ref lstOptionalDiam, gj.Diam);
                    }
                }
                if (cSimDetail.IsGJSubstitute)
                {
                    if (ws.GJBigSub.IsWall)
                    {
                        if (lstOptionalDiam[maxIndexD] < ws.GJBigSub.Diam)
                        {
                            maxIndexD = GetOrAddIndex(ref lstOptionalDiam, ws.GJBigSub.Diam);
                        }
                    }
                    foreach (WallGuJin gj in ws.lisGJLittleSub)
                    {
                        if (lstOptionalDiam[reInforecMaxIndexD] < gj.Diam)
                        {
                            reInforecMaxIndexD = GetOrAddIndex(ref lstOptionalDiam, gj.Diam);
                        }
                    }
                }
            }
            int nMaxDIndex = Math.Max(maxIndexD, reInforecMaxIndexD);
            // Each round first sets every smaller bar to the smaller-bar index diameter, then
            // enclosing bars one side at a time, checking the ratio after each change.
            while (GetRebarRatio(cSimDetail) < fAsvValue)
            {
                for (int i = 0; i < cSimDetail.litWallSide.Count; i++)
                {
                    for (int j = 0; j < cSimDetail.litWallSide[i].lisGJLittle.Count; j++)
                    {
                        cSimDetail.litWallSide[i].lisGJLittle[j].Diam = lstOptionalDiam[reInforecMaxIndexD];
                    }
                    if (cSimDetail.IsGJSubstitute)
                    {
                        for (int j = 0; j < cSimDetail.litWallSide[i].lisGJLittleSub.Count; j++)
                        {
                            cSimDetail.litWallSide[i].lisGJLittleSub[j].Diam = lstOptionalDiam[reInforecMaxIndexD];
                        }
                    }
                }
                if (GetRebarRatio(cSimDetail) > fAsvValue)
                {
                    return true;
                }
                for (int i = 0; i < cSimDetail.litWallSide.Count; i++)
                {
                    cSimDetail.litWallSide[i].GJBig.Diam = lstOptionalDiam[maxIndexD];
                    if (cSimDetail.IsGJSubstitute && !cSimDetail.litWallSide[i].GJBigSub.IsWall)
                    {
                        cSimDetail.litWallSide[i].GJBigSub.Diam = lstOptionalDiam[maxIndexD];
                    }
                    if (GetRebarRatio(cSimDetail) > fAsvValue)
                    {
                        return true;
                    }
                }
                // When the smaller-bar index is at the end of the list, the spacing drops one
                // preferred step through FilterGJPara and both indices restart from the highest
                // found. Otherwise the lower of the two indices advances, and the enclosing one
                // advances when they are equal.
                if (reInforecMaxIndexD >= lstOptionalDiam.Count - 1)
                {
                    // The current spacing is read from the first side's enclosing bar. If it is
                    // not in the list, or is already first, the method returns false.
                    int originSpace = cSimDetail.litWallSide[0].GJBig.Space;
                    int nCurrentSpaceIndex = lstOptionalSpace.IndexOf(originSpace);
                    if (lstOptionalSpace.IndexOf(originSpace) < 1)
                    {
                        return false;
                    }
                    nCurrentSpaceIndex--;
                    maxIndexD = nMaxDIndex;
                    reInforecMaxIndexD = nMaxDIndex;
                    FilterGJPara(ref cSimDetail, nMaxDIndex, lstOptionalSpace[nCurrentSpaceIndex], 0);
                }
                else if (reInforecMaxIndexD >= maxIndexD)
                {
                    maxIndexD++;
                }
                else
                {
                    reInforecMaxIndexD++;
                }
            }
            return true;
        }

        /// <summary>
        /// 计算配筋率
        /// </summary>
        /// <param name="cSimDetail"></param>
        /// <returns></returns>
        private static double GetRebarRatio(CSimWallDetail cSimDetail)
        {
            // Reinforcement ratio: the volume of the simplified segments divided by the inner wall
            // area times 1000/304.8. The inner area removes a band of width rnfrCover+4 along the
            // perimeter and adds its four corner squares back.
            double dVolum = 0;
            List<WallGuJin> lstGJ = GetAllGJ(cSimDetail, false);
            List<WallGuJin> lstGJSimple = SimplifyGJ(lstGJ);
            if (cSimDetail.IsGJSubstitute)
            {
                lstGJSimple.AddRange(SimplifyGJ(GetAllGJ(cSimDetail, true)));
            }
            foreach (WallGuJin gj in lstGJSimple)
            {
                dVolum += gj.Volume;
            }
            double dArea = cSimDetail.wallDetail.Area / 304.8 / 304.8;
            double dCover = RebarSet.rnfrCover + 4;
            double dAreaInWall = dArea - dCover * cSimDetail.wallDetail.Perimeter / 304.8 / 304.8 + dCover * dCover * 4 / 304.8 / 304.8;
            double dMainGJRate = dVolum / (dAreaInWall * 1000 / 304.8);
            // Without substitution the plain ratio is returned.
            if (!cSimDetail.IsGJSubstitute)
            {
                return dMainGJRate;
            }
            List<WallGuJin> lstColGJSub = new List<WallGuJin>();
            List<WallGuJin> lstColGJ = new List<WallGuJin>();
            foreach (WallGuJin gj in lstGJSimple)
            {
                if (gj.IsWall)
                {
                    lstColGJ.Add(gj);
                }
            }
            foreach (WallGuJin gj in GetAllGJ(cSimDetail, true))
            {
                if (gj.IsWall)
                {
                    lstColGJSub.Add(gj);
                }
            }
            int nMinDiam = lstGJ[0].Diam;
            foreach (WallGuJin gj in lstGJ)
            {
                if (nMinDiam > gj.Diam)
                {
                    nMinDiam = gj.Diam;
                }
            }
            // Normal wall bars whose first edge matches a substitute's opening edge (index 0), or
            // for double openings its second opening edge (index 2), get the smallest diameter and
            // leave the column list.
            for (int i = 0; i < lstColGJ.Count; i++)
            {
                foreach (WallGuJin gjSub in lstColGJSub)
                {
                    int nIndex = lstColGJ[i].IsPartOfGuJin(gjSub);
                    if (nIndex == 0)
                    {
                        lstColGJ[i].Diam = nMinDiam;
                        lstColGJ.RemoveAt(i);
                        i--;
                        break;
                    }
                    if (gjSub.IsDoubleOpen && nIndex == 2)
                    {
                        lstColGJ[i].Diam = nMinDiam;
                        lstColGJ.RemoveAt(i);
                        i--;
                        break;
                    }
                }
            }
            dVolum = 0;
            foreach (WallGuJin gj in lstGJSimple)
            {
                dVolum += gj.Volume;
            }
            dMainGJRate = dVolum / (dAreaInWall * 1000 / 304.8);
            double dVolumGJ_Col = 0;
            foreach (WallGuJin gj in lstColGJ)
            {
                dVolumGJ_Col += gj.Volume;
            }
            double dColRate = dVolumGJ_Col / (dAreaInWall * 1000 / 304.8);
            // If the remaining column share is below 30% of the total, the plain ratio is used.
            // Otherwise it is rescaled: with 0.010 total and 0.004 column it becomes (0.010 -
            // 0.004)/0.7 ≈ 0.0086.
            if (dColRate / dMainGJRate < 0.3)
            {
                return dMainGJRate;
            }
            return (dMainGJRate - dColRate) / 0.7;
        }

        /// <summary>
        /// 检测线段是否与线集中某条线共线且长度相当
        /// </summary>
        /// <param name="ln1"></param>
        /// <param name="ln2"></param>
        /// <returns></returns>
        private static bool IsInLine(Line ln1, List<Line> ln2)
        {
            // True when some line in ln2 meets three tests. It must be parallel or antiparallel to
            // ln1 (unit directions within 0.001), its length must be within 0.02 of ln1's length
            // plus 80/304.8, and its start must lie within 0.2 of ln1's line measured across it. A
            // bar edge of length 1.0 therefore needs a wall segment about 1.26 long.
            XYZ ln1Dir2 = ln1.Direction;
            XYZ ln1Dir1 = CommonMethod.XYZUtils.RotateVect(Math.PI / 2, ln1Dir2, null);
            double ln1Length = ln1.Length + 80 / 304.8;
            bool bFind = true;
            double ln1P1 = ln1Dir1.DotProduct(ln1.Origin);
            foreach (Line ln in ln2)
            {
                bFind = true;
                XYZ ln2Dir = ln.Direction;
                //方向相反或者同向
                if ((ln2Dir.DistanceTo(ln1Dir2) > 0.001) && (ln2Dir.DistanceTo(-ln1Dir2) > 0.001))
                {
                    bFind = false;
                    continue;
                }
                //长度不能相差较大
                if (Math.Abs((ln.Length - ln1Length)) > 0.02)
                {
                    bFind = false;
                    continue;
                }
                //垂直方向位置不能相差较大
                if (Math.Abs((ln1Dir1.DotProduct(ln.Origin) - ln1P1)) > 0.2)
                {
                    bFind = false;
                    continue;
                }
                if (bFind)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// 两端延长线段
        /// </summary>
        /// <param name="curln"></param>
        /// <param name="l"></param>
        /// <returns></returns>
        private static Line GetExtendLn(Line curln, double l)
        {
            // Extends a line by l at both ends along its direction.
            XYZ dir = curln.Direction;
            XYZ p1 = curln.GetEndPoint(0) - l * dir;
            XYZ p2 = curln.GetEndPoint(1) + l * dir;
            return Line.CreateBound(p1, p2);
        }

        /// <summary>
        /// 对一组点进行排序，按中心点指向前两点的向量夹角决定是否反向
        /// </summary>
        /// <param name="lstPts"></param>
        private static void SortPoints(ref List<XYZ> lstPts)
        {
            // Reverses the points when the angle from the centre-to-point-0 vector to the
            // centre-to-point-1 vector, as GetRotateAngle measures it, is below π. Every outline
            // passed through it thus ends up with the same winding. Fewer than three points are
            // left alone.
            if (lstPts == null || lstPts.Count < 3)
            {
                return;
            }
            XYZ maxPt = XYZ.Zero;
            foreach (XYZ pt in lstPts)
            {
                maxPt += pt;
            }
            maxPt /= (double)lstPts.Count;
            XYZ v1 = lstPts[0] - maxPt,
            v2 = lstPts[1] - maxPt;
            if (CommonMethod.XYZUtils.GetRotateAngle(v1, v2) < Math.PI)
            {
                lstPts.Reverse();
            }
        }

        /// <summary>
        /// 获取所有大钢筋和小钢筋
        /// </summary>
        /// <param name="cSimDetail"></param>
        /// <param name="IsDarkCol"></param>
        /// <returns></returns>
        private static List<WallGuJin> GetAllGJ(CSimWallDetail cSimDetail, bool IsDarkCol = false)
        {
            // Collects the enclosing bar and the smaller bars of every side, in side order. The
            // substitute set is returned only when IsDarkCol and substitution are both on, so
            // asking for substitutes without substitution yields the normal bars.
            List<WallGuJin> lstGJAll = new List<WallGuJin>();
            foreach (WallSide ws in cSimDetail.litWallSide)
            {
                if (IsDarkCol && cSimDetail.IsGJSubstitute)
                {
                    lstGJAll.Add(ws.GJBigSub);
                    lstGJAll.AddRange(ws.lisGJLittleSub);
                }
                else
                {
                    lstGJAll.Add(ws.GJBig);
                    lstGJAll.AddRange(ws.lisGJLittle);
                }
            }
            return lstGJAll;
        }

        /// <summary>
        /// 将钢筋拆成单段钢筋（如果是多线段，添加尾部线段）
        /// </summary>
        /// <param name="lstGJin"></param>
        /// <returns></returns>
        private static List<WallGuJin> SplitToSegments(List<WallGuJin> lstGJin)
        {
            // Splits every bar into two-point copies that carry its grade, diameter and spacings.
            // Edges 0→1, 1→2 and so on come first, then the closing edge for three or more points,
            // so a four-point bar gives four segments and a tie gives one.
            List<WallGuJin> res = new List<WallGuJin>();
            foreach (WallGuJin gj in lstGJin)
            {
                WallGuJin gjc = NewGJ(gj);
                for (int i = 1; i < gjc.LstPt.Count; i++)
                {
                    List<XYZ> lstpt = new List<XYZ>();
                    lstpt.Add(gjc.LstPt[i - 1]);
                    lstpt.Add(gjc.LstPt[i]);
                    WallGuJin gj1 = NewGJ(gjc);
                    gj1.LstPt = lstpt;
                    res.Add(gj1);
                }
                if (gjc.LstPt.Count > 2)
                {
                    List<XYZ> lstpt = new List<XYZ>();
                    lstpt.Add(gjc.LstPt.Last());
                    lstpt.Add(gjc.LstPt.First());
                    WallGuJin gj1 = NewGJ(gjc);
                    gj1.LstPt = lstpt;
                    res.Add(gj1);
                }
            }
            return res;
        }

        /// <summary>
        /// 简化钢筋数量，去除重叠段
        /// </summary>
        /// <param name="lstGJin"></param>
        /// <returns></returns>
        private static List<WallGuJin> SimplifyGJ(List<WallGuJin> lstGJin)
        {
            // Removes overlaps between collinear segments. Segment i (axis from its first to its
            // second point, range X0..X1) is tested against every other parallel segment on the
            // same line within 0.05 that overlaps it and has different points. If the other covers
            // it completely, i is dropped. If they only partly overlap and i's diameter is at
            // least the other's, i is replaced by its part outside the overlap; a segment lying
            // inside i leaves it unchanged. Both lists are kept in step, and replacements are
            // appended and processed later.
            List<WallGuJin> lstGJSeg = SplitToSegments(lstGJin);
            List<WallGuJin> lstGJCopy2 = new List<WallGuJin>(lstGJSeg);
            for (int i = 0; i < lstGJSeg.Count; i++)
            {
                XYZ dirX = lstGJSeg[i].VectDirFirst;
                XYZ dirY = Transform.CreateRotation(XYZ.BasisZ, Math.PI / 2.0).OfVector(dirX);
                double ptpos_X0 = lstGJSeg[i].LstPt[0].DotProduct(dirX);
                double ptpos_X1 = lstGJSeg[i].LstPt[1].DotProduct(dirX);
                double ptpos_Y0 = lstGJSeg[i].LstPt[0].DotProduct(dirY);
                for (int j = 0; j < lstGJCopy2.Count; j++)
                {
                    if (CommonMethod.XYZUtils.IsParallel(dirX, lstGJCopy2[j].VectDirFirst, 0.001) && !lstGJSeg[i].IsPtsEqual(lstGJCopy2[j]))
                    {
                        double ptpos_X2 = lstGJCopy2[j].LstPt[0].DotProduct(dirX);
                        double ptpos_X3 = lstGJCopy2[j].LstPt[1].DotProduct(dirX);
                        double ptpos_Y2 = lstGJCopy2[j].LstPt[0].DotProduct(dirY);
                        bool bFlag = false;
                        // Orders the other segment's range as X2 ≤ X3 and remembers whether that
                        // swapped its ends.
                        if (ptpos_X2 > ptpos_X3)
                        {
                            double d = ptpos_X3;
                            ptpos_X3 = ptpos_X2;
                            ptpos_X2 = d;
                            bFlag = true;
                        }
                        //同一直线上且有重叠
                        if (HYCodeBase.Math.MathUtility.IsEqual(ptpos_Y2, ptpos_Y0, 0.05)
                            && !HYCodeBase.Math.MathUtility.Lessthan_Or_Equal(ptpos_X3, ptpos_X0, 0.05)
                            && !HYCodeBase.Math.MathUtility.Greaterthan_Or_Equal(ptpos_X2, ptpos_X1, 0.05))
                        {
                            //不被包含
                            if (!HYCodeBase.Math.MathUtility.Greaterthan_Or_Equal(ptpos_X2, ptpos_X0, 0.05) || !HYCodeBase.Math.MathUtility.Lessthan_Or_Equal(ptpos_X3, ptpos_X1, 0.05))
                            {
                                //被完全覆盖
                                if (HYCodeBase.Math.MathUtility.Lessthan_Or_Equal(ptpos_X2, ptpos_X0, 0.05) && HYCodeBase.Math.MathUtility.Greaterthan_Or_Equal(ptpos_X3, ptpos_X1, 0.05))
                                {
                                    lstGJCopy2.Remove(lstGJSeg[i]);
                                    lstGJSeg.RemoveAt(i);
                                    i--;
                                    break;
                                }
                                // With this segment at 0→4 and another at 2→6 of equal diameter,
                                // X2 = 2 is not below X0 = 0, so this segment becomes 0→2.
                                if (lstGJSeg[i].Diam >= lstGJCopy2[j].Diam)
                                {
                                    if (HYCodeBase.Math.MathUtility.LessThan(ptpos_X2, ptpos_X0, 0.05))
                                    {
                                        List<XYZ> lstpt = new List<XYZ>();
                                        lstpt.Add(lstGJCopy2[j].LstPt[bFlag ? 0 : 1]);
                                        lstpt.Add(lstGJSeg[i].LstPt[1]);
                                        WallGuJin gjc = NewGJ(lstGJSeg[i]);
                                        gjc.LstPt = lstpt;
                                        lstGJSeg.Add(gjc);
                                        lstGJCopy2.Add(gjc);
                                        lstGJCopy2.Remove(lstGJSeg[i]);
                                        lstGJSeg.RemoveAt(i);
                                        i--;
                                        break;
                                    }
                                    List<XYZ> lstpt2 = new List<XYZ>();
                                    lstpt2.Add(lstGJSeg[i].LstPt[0]);
                                    lstpt2.Add(lstGJCopy2[j].LstPt[bFlag ? 1 : 0]);
                                    WallGuJin gjc2 = NewGJ(lstGJSeg[i]);
                                    gjc2.LstPt = lstpt2;
                                    lstGJSeg.Add(gjc2);
                                    lstGJCopy2.Add(gjc2);
                                    lstGJCopy2.Remove(lstGJSeg[i]);
                                    lstGJSeg.RemoveAt(i);
                                    i--;
                                    break;
                                }
                            }
                        }
                    }
                }
            }
            return lstGJSeg;
        }

        /// <summary>
        /// 钢筋的总面积
        /// </summary>
        /// <param name="lstGJ"></param>
        /// <param name="isDense"></param>
        /// <returns></returns>
        private static double CalcGJArea(List<WallGuJin> lstGJ, bool isDense = false)
        {
            // Sum of Area, or of AreaDense when isDense is set, over the bars.
            double dArea = 0.0;
            foreach (WallGuJin item in lstGJ)
            {
                if (isDense)
                {
                    dArea += item.AreaDense;
                }
                else
                {
                    dArea += item.Area;
                }
            }
            return dArea;
        }

        /// <summary>
        /// 获取与大钢筋两组对边相交的钢筋，并截断到对边之间
        /// </summary>
        /// <param name="ws"></param>
        /// <param name="cSimDetail"></param>
        /// <returns></returns>
        private static List<List<WallGuJin>> GetOutSettingGJ(WallSide ws, CSimWallDetail cSimDetail)
        {
            // Works on simplified copies, so trimming here never changes the real bars. The
            // enclosing bar must have four edges: edges 0 and 2 form one opposite pair and edges 1
            // and 3 the other. A segment crossing both edges of the 0/2 pair is trimmed to the two
            // crossing points and goes to the second returned list. One crossing both edges of the
            // 1/3 pair goes to the first list, and the rest are dropped.
            List<WallGuJin> lstGJ = SimplifyGJ(GetAllGJ(cSimDetail, false));
            if (cSimDetail.IsGJSubstitute)
            {
                lstGJ.AddRange(SimplifyGJ(GetAllGJ(cSimDetail, true)));
            }
            List<Line> lstEdge = ws.GJBig.EdgeLines;
            if (lstEdge.Count != 4)
            {
                return new List<List<WallGuJin>>();
            }
            List<Line> lstln1 = new List<Line>();
            List<Line> lstln2 = new List<Line>();
            lstln1.Add(lstEdge[0]);
            lstln2.Add(lstEdge[1]);
            lstln1.Add(lstEdge[2]);
            lstln2.Add(lstEdge[3]);
            List<WallGuJin> lstGJ2 = new List<WallGuJin>();
            List<WallGuJin> lstGJ1 = new List<WallGuJin>();
            foreach (WallGuJin gj in lstGJ)
            {
                Line ln = gj.EdgeLines[0];
                List<XYZ> lstPt = new List<XYZ>();
                XYZ pt1 = CommonMethod.CurveUtils.CurveIntersect.Intersect(ln, lstln1[0], false, false);
                XYZ pt2 = CommonMethod.CurveUtils.CurveIntersect.Intersect(ln, lstln1[1], false, false);
                if (pt1 != null && pt2 != null)
                {
                    lstPt.Add(pt1);
                    lstPt.Add(pt2);
                    gj.LstPt = lstPt;
                    lstGJ1.Add(gj);
                }
                else
                {
                    pt1 = CommonMethod.CurveUtils.CurveIntersect.Intersect(ln, lstln2[0], false, false);
                    pt2 = CommonMethod.CurveUtils.CurveIntersect.Intersect(ln, lstln2[1], false, false);
                    if (pt1 != null && pt2 != null)
                    {
                        lstPt.Add(pt1);
                        lstPt.Add(pt2);
                        gj.LstPt = lstPt;
                        lstGJ2.Add(gj);
                    }
                }
            }
            return new List<List<WallGuJin>>() { lstGJ2, lstGJ1 };
        }

        /// <summary>
        /// 将与大钢筋相交的钢筋设置为统一参数
        /// </summary>
        /// <param name="ws"></param>
        /// <param name="cSimDetail"></param>
        /// <param name="nDiam"></param>
        /// <param name="nSpace"></param>
        /// <param name="nSpaceDense"></param>
        private static void ResetWallSideGJ(ref WallSide ws, ref CSimWallDetail cSimDetail, int nDiam, int nSpace, int nSpaceDense)
        {
            // Sets the given values on every real bar, substitutes included, whose edges intersect
            // the enclosing bar's edges. Wall bars keep their own values.
            List<WallGuJin> lstGJ = GetAllGJ(cSimDetail, false);
            if (cSimDetail.IsGJSubstitute)
            {
                lstGJ.AddRange(GetAllGJ(cSimDetail, true));
            }
            List<WallGuJin> lstGJReset = new List<WallGuJin>();
            List<Line> lstEdge = ws.GJBig.EdgeLines;
            foreach (WallGuJin gj in lstGJ)
            {
                if (IsMatchCurves(lstEdge, gj.EdgeLines))
                {
                    lstGJReset.Add(gj);
                }
            }
            foreach (WallGuJin gj in lstGJReset)
            {
                if (!gj.IsWall)
                {
                    gj.Diam = nDiam;
                    gj.Space = nSpace;
                    gj.SpaceDense = nSpaceDense;
                }
            }
        }

        /// <summary>
        /// 生成出图钢筋（按墙方向偏移到详图旁）
        /// </summary>
        /// <param name="cSimDetail"></param>
        /// <returns></returns>
        private static bool LayoutSettingOut(ref CSimWallDetail cSimDetail)
        {
            //获取两组钢筋
            List<WallGuJin> lstWGJ = new List<WallGuJin>();
            // Positions the half-size setting-out copies next to the detail. The bounding box of
            // the normal bars gives its centre, width DimX and height DimY. For a wall that is not
            // horizontal the copies go up by 3/4·DimY + 400/304.8, otherwise right by 3/4·DimX +
            // 500/304.8; with DimY = 4 the upward shift is 3 + 400/304.8 ≈ 4.31.
            List<WallGuJin> lstWGJSub = new List<WallGuJin>();
            lstWGJ = GetAllGJ(cSimDetail, false);
            lstWGJSub = GetAllGJ(cSimDetail, true);
            double dPtXL = lstWGJ[0].LstPt[0].X;
            double dPtXR = lstWGJ[0].LstPt[0].X;
            double dPtYU = lstWGJ[0].LstPt[0].Y;
            double dPtYD = lstWGJ[0].LstPt[0].Y;
            foreach (WallGuJin item in lstWGJ)
            {
                foreach (XYZ pt in item.LstPt)
                {
                    // dPtXL and dPtYU collect the maxima, dPtXR and dPtYD the minima.
                    dPtXL = Math.Max(dPtXL, pt.X);
                    dPtXR = Math.Min(dPtXR, pt.X);
                    dPtYU = Math.Max(dPtYU, pt.Y);
                    dPtYD = Math.Min(dPtYD, pt.Y);
                }
            }
            //中间点坐标
            double dPtx = (dPtXL + dPtXR) / 2.0;
            double dPty = (dPtYU + dPtYD) / 2.0;
            //X方向长度
            double DimX = dPtXL - dPtXR;
            //Y方向长度
            double DimY = dPtYU - dPtYD;
            XYZ ptCen = new XYZ(dPtx, dPty, 0);
            XYZ v2 = new XYZ();
            XYZ v4 = new XYZ();
            if (!cSimDetail.wallDetail.IsHorizontal)
            {
                v2 = new XYZ(0, DimY * 3 / 4 + 400 / 304.8, 0);
                // With substitution, the normal and substitute copies sit side by side, each
                // shifted a quarter of the size plus 200/304.8 in opposite directions. With
                // IsGBZSubstitute they share one place, and only the substitute copies are drawn.
                if (cSimDetail.IsGJSubstitute)
                {
                    if (IsGBZSubstitute)
                    {
                        v4 = v2;
                    }
                    else
                    {
                        v4 = v2 + new XYZ(DimX / 4 + 200 / 304.8, 0, 0);
                        v2 = v2 - new XYZ(DimX / 4 + 200 / 304.8, 0, 0);
                    }
                }
            }
            else
            {
                v2 = new XYZ(DimX * 3 / 4 + 500 / 304.8, 0, 0);
                if (cSimDetail.IsGJSubstitute)
                {
                    if (IsGBZSubstitute)
                    {
                        v4 = v2;
                    }
                    else
                    {
                        v4 = v2 + new XYZ(0, DimY / 4 + 200 / 304.8, 0);
                        v2 = v2 - new XYZ(0, DimY / 4 + 200 / 304.8, 0);
                    }
                }
            }

            // Without substitution v4 stays zero and the substitute list holds copies of the
            // normal bars, which DrawAllGJ and LabelWallGJ then ignore.
            cSimDetail.lstGJSettingOut = ScaleColGJs(lstWGJ, ptCen + v2);
            cSimDetail.lstGJSettingOutSub = ScaleColGJs(lstWGJSub, ptCen + v4);
            return true;
        }

        /// <summary>
        /// 按面积从大到小依次错开钢筋，缩放后移动到指定中心
        /// </summary>
        /// <param name="lstGJ"></param>
        /// <param name="ptCen"></param>
        /// <returns></returns>
        private static List<WallGuJin> ScaleColGJs(List<WallGuJin> lstGJ, XYZ ptCen)
        {
            if (lstGJ == null || lstGJ.Count == 0)
            {
                return lstGJ;
            }
            // Lays out copies of the bars so that touching outlines are drawn apart. Points are
            // put into SortPoints' winding, the bounding centre is taken, and bars are handled
            // from the largest enclosed area down. Each handled bar shifts every bar still waiting
            // by 75/304.8 along GetMoveDir relative to it. Finally all bars are halved about the
            // centre, which turns the 75 shift into 37.5, and moved so the centre lands on ptCen.
            // The result is in descending area order.
            double fMyfValue = 75 / 304.8;
            List<WallGuJin> lstGJCol = new List<WallGuJin>();
            foreach (WallGuJin item in lstGJ)
            {
                lstGJCol.Add(NewGJ(item));
            }
            foreach (WallGuJin item in lstGJCol)
            {
                List<XYZ> lstPt = item.LstPt;
                SortPoints(ref lstPt);
            }
            //获取包围范围
            double
            PtDownX0 = lstGJCol[0].LstPt[0].X,
            PtUpX = lstGJCol[0].LstPt[0].X,
            PtUpY = lstGJCol[0].LstPt[0].Y,
            PtDownY0 = lstGJCol[0].LstPt[0].Y;

            foreach (WallGuJin item in lstGJCol)
            {
                foreach (XYZ pt in item.LstPt)
                {
                    PtDownX0 = Math.Max(PtDownX0, pt.X);
                    PtUpX = Math.Min(PtUpX, pt.X);
                    PtUpY = Math.Max(PtUpY, pt.Y);
                    PtDownY0 = Math.Min(PtDownY0, pt.Y);
                }
            }
            double

            //中心坐标
            PtCenter_X = (PtDownX0 + PtUpX) / 2,
            PtCenter_Y = (PtUpY + PtDownY0) / 2.0;
            XYZ ptCenMode = new XYZ(PtCenter_X, PtCenter_Y, 0);

            //按面积排序
            lstGJCol.Sort((a, b) => a.CenterArea.CompareTo(b.CenterArea));
            //reverse
            lstGJCol.Reverse();
            //lst used
            List<WallGuJin> lstGJUsed = new List<WallGuJin>();

            while (lstGJCol.Count > 0)
            {
                WallGuJin gj = lstGJCol[0];
                lstGJCol.RemoveAt(0);
                lstGJUsed.Add(gj);

                foreach (WallGuJin gj2 in lstGJCol)
                {
                    XYZ vMove = gj2.GetMoveDir(gj);
                    if (vMove != XYZ.Zero)
                    {
                        double f = fMyfValue;
                        gj2.Move(vMove * f);
                    }
                }
            }
            foreach (WallGuJin gj in lstGJUsed)
            {
                gj.Zoom(ptCenMode, 0.5);
            }
            // Zooming about ptCenMode leaves that point in place, so this translation puts the
            // layout's centre exactly on ptCen.
            XYZ vT = ptCen - ptCenMode;

            foreach (WallGuJin gj in lstGJUsed)
            {
                gj.Move(vT);
            }
            return lstGJUsed;
        }

        /// <summary>
        /// 移动钢筋到详图位置
        /// </summary>
        /// <param name="cSimDetail"></param>
        /// <returns></returns>
        private static bool MoveToDetail(ref CSimWallDetail cSimDetail)
        {
            // Moves every bar by the wall's offset vector, including the setting-out copies and
            // the substitutes. Substitutes and setting-out bars are separate NewGJ copies, so no
            // bar is moved twice. PtError then becomes the centre of the first bar, for later
            // error markers.
            XYZ offset = cSimDetail.wallDetail.VecOffsetDir;
            //获取钢筋
            List<WallGuJin> lstGJ = GetAllGJ(cSimDetail, false);
            lstGJ.AddRange(cSimDetail.lstGJSettingOut);
            if (cSimDetail.IsGJSubstitute)
            {
                lstGJ.AddRange(GetAllGJ(cSimDetail, true));
                lstGJ.AddRange(cSimDetail.lstGJSettingOutSub);
            }
            //移动钢筋详图
            foreach (WallGuJin gj in lstGJ)
            {
                gj.Move(offset);
            }
            //设置errorInfo
            if (lstGJ.Count > 0)
            {
                PtError = lstGJ[0].Center;
            }
            else
            {
                PtError = XYZ.Zero;
            }
            return true;
        }

        /// <summary>
        /// 复制钢筋
        /// </summary>
        /// <param name="sourceGJ"></param>
        /// <returns></returns>
        private static WallGuJin NewGJ(WallGuJin sourceGJ)
        {
            // Copies every field with a new point list, so moving or sorting the copy leaves the
            // source untouched.
            WallGuJin targGJ = new WallGuJin();
            targGJ.ReinGrade = sourceGJ.ReinGrade;
            targGJ.Diam = sourceGJ.Diam;
            targGJ.Space = sourceGJ.Space;
            targGJ.SpaceDense = sourceGJ.SpaceDense;
            targGJ.LstPt = new List<XYZ>(sourceGJ.LstPt);
            targGJ.IsWall = sourceGJ.IsWall;
            targGJ.IsDoubleOpen = sourceGJ.IsDoubleOpen;
            targGJ.Scale = sourceGJ.Scale;
            return targGJ;
        }

        /// <summary>
        /// 按名称获取族类型，没有则从安装路径加载
        /// </summary>
        /// <param name="strName"></param>
        /// <param name="doc"></param>
        /// <returns></returns>
        private static FamilySymbol GetFamilySymbol(string strName, Document doc)
        {
            // Returns the first family symbol in the document whose name equals strName. If there
            // is none, the symbol is loaded by name from the user family install path, and the
            // error text from that load is not used.
            List<Element> lstele = new FilteredElementCollector(doc).OfClass(typeof(FamilySymbol)).ToList();

            foreach (Element item in lstele)
            {
                if (item.Name.Equals(strName))
                {
                    return item as FamilySymbol;
                }
            }

            string strInstallPath = CommonMethod.InstallInfo.GetFamilyInstallPath(doc, CommonMethod.FamilyInstallTypeEnum.User, "");
            string strErrorInfo = string.Empty;
            return HYRevitTools.GetFamilySymbolByName(strInstallPath, strName, doc, ref strErrorInfo);
        }

        /// <summary>
        /// 获取距离墙最近的暗柱
        /// </summary>
        /// <param name="curWall"></param>
        /// <param name="lstColGJ1"></param>
        /// <returns></returns>
        private static Element FindNearEditingWall(Element curWall, List<Element> lstColGJ1)
        {
            // Returns the element in lstColGJ1 whose location point, flattened to the wall's
            // height, lies nearest to the wall's location line, provided it is closer than
            // 600/304.8; otherwise null. A wall whose location curve is not a Line also gives
            // null.
            double dDistMin = 600 / 304.8;
            Element eleActive = null;
            Line lineWall = ((curWall.Location as LocationCurve).Curve as Line);
            if (null == lineWall)
            {
                return eleActive;
            }
            foreach (Element item in lstColGJ1)
            {
                XYZ ptColGJ = CommonMethod.XYZUtils.SetPointZValue((item.Location as LocationPoint).Point, lineWall.Origin.Z);
                XYZ ptNearOnWall = CommonMethod.CurveUtils.PointInCurves.GetCloestPointOnCurve(ptColGJ, lineWall, false);
                double dDist = ptColGJ.DistanceTo(ptNearOnWall);
                if (dDist < dDistMin)
                {
                    dDistMin = dDist;
                    eleActive = item;
                }
            }
            return eleActive;
        }

        /// <summary>
        /// 获取视图中指定族类型的实例
        /// </summary>
        /// <param name="strName">族类型名</param>
        /// <param name="view">视图</param>
        /// <param name="doc">文档</param>
        /// <param name="bExact">是否完全匹配</param>
        /// <returns></returns>
        private static List<Element> GetGBJ(string strName, View view, Document doc, bool bExact = true)
        {
            // With bExact the scan stops at the first symbol whose name equals strName; otherwise
            // every symbol whose name contains it is collected. The instances of those symbols in
            // the view are returned, and an empty list when no symbol matches.
            List<Element> res = new List<Element>();

            FilteredElementCollector collector = new FilteredElementCollector(doc);
            collector = collector.OfClass(typeof(FamilySymbol));
            List<ElementId> lstEleId = new List<ElementId>();
            foreach (Element item in collector)
            {
                if (bExact)
                {
                    if (item.Name == strName)
                    {
                        lstEleId.Add(item.Id);
                        break;
                    }
                }
                else
                {
                    if (item.Name.Contains(strName))
                    {
                        lstEleId.Add(item.Id);
                    }
                }
            }
            if (lstEleId.Count == 0)
            {
                return res;
            }
            foreach (ElementId eleId in lstEleId)
            {
                collector = new FilteredElementCollector(doc, view.Id);
                FamilyInstanceFilter filter = new FamilyInstanceFilter(doc, eleId);
                res.AddRange(collector.WherePasses(filter).ToList());
            }
            return res;
        }

        /// <summary>
        /// 获取视图中指定族类型的实例
        /// </summary>
        /// <param name="strName">族类型名</param>
        /// <param name="doc">文档</param>
        /// <param name="view">视图</param>
        /// <param name="bExact">是否完全匹配</param>
        /// <returns></returns>
        private static List<Element> GetInstancesBySymbolName(string strName, Document doc, View view, bool bExact = true)
        {
            // Same search as GetGBJ, with the document and view parameters in the other order.
            List<Element> res = new List<Element>();

            FilteredElementCollector collector = new FilteredElementCollector(doc);
            collector = collector.OfClass(typeof(FamilySymbol));
            List<ElementId> lstEleId = new List<ElementId>();
            foreach (Element item in collector)
            {
                if (bExact)
                {
                    if (item.Name == strName)
                    {
                        lstEleId.Add(item.Id);
                        break;
                    }
                }
                else
                {
                    if (item.Name.Contains(strName))
                    {
                        lstEleId.Add(item.Id);
                    }
                }
            }
            if (lstEleId.Count == 0)
            {
                return res;
            }
            foreach (ElementId eleId in lstEleId)
            {
                collector = new FilteredElementCollector(doc, view.Id);
                FamilyInstanceFilter filter = new FamilyInstanceFilter(doc, eleId);
                res.AddRange(collector.WherePasses(filter).ToList());
            }
            return res;
        }

        /// <summary>
        /// 是否开启连接配筋
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="commandData"></param>
        /// <returns></returns>
        private static bool IsWallLinkEnabled(Document doc, ExternalCommandData commandData)
        {
            // True only when the model path is found, the settings load, and their boo_Num7 flag
            // is set.
            CommonWallAssembly.WALL001001 wallSet = new CommonWallAssembly.WALL001001();
            if (wallSet.GetRevitModelPath(doc, commandData, true) && wallSet.LoadData() && wallSet.boo_Num7)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// 获取值在列表中的序号，不存在则加入
        /// </summary>
        /// <param name="lstVal"></param>
        /// <param name="nVal"></param>
        /// <returns></returns>
        private static int GetOrAddIndex(ref List<int> lstVal, int nVal)
        {
            // New values are appended, not inserted in order: [6,8,10] with 12 gives index 3, and
            // with 7 it also gives index 3, after 10.
            if (!lstVal.Contains(nVal))
            {
                lstVal.Add(nVal);
            }
            return lstVal.IndexOf(nVal);
        }

        /// <summary>
        /// 获取钢筋的主体
        /// </summary>
        /// <param name="lsteleIn"></param>
        /// <param name="view"></param>
        /// <param name="doc"></param>
        /// <param name="commandData"></param>
        /// <returns></returns>
        public static List<List<WallGuJin>> GJSettingOut(List<Element> lsteleIn, View view, Document doc, ExternalCommandData commandData)
        {
            // Rebuilds bars from selected family instances. Instances whose XDim parameter equals
            // 0.5 are skipped, and GBJ1, GBJ2 and any symbol name containing SYMBOL_26 are kept.
            // The first returned list holds the bars laid out by ScaleColGJs around the origin.
            // When wall linking is on and a container instance with a BZ source id surrounds the
            // first bar, bars with an edge on a GJBCollection line become wall bars, and a second
            // laid-out list of those copies is added.
            List<List<WallGuJin>> lstRes = new List<List<WallGuJin>>();

            List<string> lstGJNames = new List<string>()
            {
            CommonMethod.ConstUtils.GBJ1,
            CommonMethod.ConstUtils.GBJ2,
            };
            string strDiam = CommonMethod.ConstUtils.SYMBOL_26;
            //先选出族
            List<FamilyInstance> lstfiGJ = new List<FamilyInstance>();
            for (int i = 0; i < lsteleIn.Count; i++)
            {
                FamilyInstance fi = lsteleIn[i] as FamilyInstance;
                if (fi == null)
                {
                    continue;
                }
                if (fi.GetParameter(CommonMethod.ConstUtils.XDim).AsDouble() == 0.5)
                {
                    continue;
                }
                if (lstGJNames.Contains(fi.Symbol.Name))
                {
                    lstfiGJ.Add(fi);
                    continue;
                }
                if (fi.Symbol.Name.Contains(strDiam))
                {
                    lstfiGJ.Add(fi);
                    continue;
                }
            }
            if (lstfiGJ.Count == 0)
            {
                return lstRes;
            }

            //转换为钢筋
            List<WallGuJin> lstGJOri = new List<WallGuJin>();
            foreach (FamilyInstance fi in lstfiGJ)
            {
                lstGJOri.Add(new WallGuJin(fi, view));
            }
            List<WallGuJin> lstNew = ScaleColGJs(lstGJOri, XYZ.Zero);
            lstRes.Add(lstNew);

            if (!IsWallLinkEnabled(doc, commandData))
            {
                return lstRes;
            }
            List<Element> lsteleBB = GetInstancesBySymbolName(CommonMethod.ConstUtils.DARK_COL_COMPOSE_WALL, doc, view, true);
            lsteleBB.AddRange(GetInstancesBySymbolName(CommonMethod.ConstUtils.Opentwall_CONSTRAINT, doc, view, true));
            Element eleContainer = null;
            // The container is the first DARK_COL_COMPOSE_WALL or Opentwall_CONSTRAINT instance
            // that passes the 0.65 IsMostlyInsideBox test against the first selected bar's box.
            BoundingBoxXYZ boxGJ = lstfiGJ[0].get_BoundingBox(view);
            foreach (Element item in lsteleBB)
            {
                if (SeismicCheck.SeismicChecker.IsMostlyInsideBox(item.get_BoundingBox(view), boxGJ, 0.65))
                {
                    eleContainer = item;
                    break;
                }
            }
            bool bFlag = false;
            // With no container, or no source id, the code throws inside the try; bFlag stays
            // false and only the first list is returned.
            try
            {
                if (eleContainer.GetParameter(CommonMethod.ConstUtils.TT_Label_SourceID).AsString().Contains(CommonMethod.ConstUtils.BZ))
                {
                    bFlag = true;
                }
            }
            catch (Exception)
            {

            }
            if (!bFlag)
            {
                return lstRes;
            }
            List<Element> lsteleBeam = GetInstancesBySymbolName(CommonMethod.ConstUtils.GJBCollection, doc, view, true);
            List<Line> lstlnCur = new List<Line>();

            BoundingBoxXYZ boxContainer = eleContainer.get_BoundingBox(view);
            foreach (Element item in lsteleBeam)
            {
                if (SeismicCheck.SeismicChecker.IsMostlyInsideBox(boxContainer, item.get_BoundingBox(view), 0.65))
                {
                    lstlnCur.Add(RoomPlanning.RoomPlanBuilder.CreateLineFromElement(item));
                }
            }
            if (lstlnCur.Count == 0)
            {
                return lstRes;
            }

            bool bGJSubstituteFlag = false;
            List<WallGuJin> lstGJNew = new List<WallGuJin>();
            foreach (WallGuJin item in lstGJOri)
            {
                lstGJNew.Add(NewGJ(item));
            }
            foreach (WallGuJin gj in lstGJNew)
            {
                if (gj.IsLJ)
                {
                    continue;
                }
                // Finds the first edge lying on a collected line. Rotating the points left by that
                // edge's index n makes it the closing edge: afterwards point k is old point k+n,
                // so Last→First runs from old point n-1 to n, the edge that had index n.
                int nOpenIndex = -1;
                List<Line> lstlnG = gj.EdgeLines;
                for (int i = 0; i < lstlnG.Count; i++)
                {
                    if (IsInLine(lstlnG[i], lstlnCur))
                    {
                        nOpenIndex = i;
                        break;
                    }
                }
                if (nOpenIndex >= 0)
                {
                    bGJSubstituteFlag = true;
                    gj.IsWall = true;
                }
                // The second-opening check on points 1 to 2 only runs when a rotation was needed.
                if (nOpenIndex > 0)
                {
                    for (int i = 0; i < nOpenIndex; i++)
                    {
                        gj.LstPt.Add(gj.LstPt[0]);
                        gj.LstPt.RemoveAt(0);
                    }
                    if (IsInLine(Line.CreateBound(gj.LstPt[1], gj.LstPt[2]), lstlnCur))
                    {
                        gj.IsDoubleOpen = true;
                    }
                }
            }

            if (bGJSubstituteFlag)
            {
                lstGJNew = ScaleColGJs(lstGJNew, XYZ.Zero);
                lstRes.Add(lstGJNew);
            }

            return lstRes;
        }

        /// <summary>
        /// 绘制钢筋
        /// </summary>
        /// <param name="lstGJ"></param>
        /// <param name="dRatio"></param>
        /// <param name="doc"></param>
        /// <param name="view"></param>
        /// <returns></returns>
        public static bool Draw(List<WallGuJin> lstGJ, double dRatio, Document doc, View view)
        {
            // Draws each bar with the tie and stirrup managers at scale dRatio. Straight ties go
            // to the tie-bar manager, each in its own transaction. Non-wall outlines go to the
            // stirrup manager as type 0 when rectangular and type 1 otherwise. Wall bars get the
            // opening family from DrawWallGJ plus a tie along each opening edge.
            SmallToolAssembly.CreateTieBarManager tieBarManager = new SmallToolAssembly.CreateTieBarManager(doc);
            SmallToolAssembly.TieBarData tieBarData = new SmallToolAssembly.TieBarData();
            using (Transaction trans = new Transaction(doc, CommonMethod.ConstUtils.DRAW_REBAR_INIT))
            {
                trans.Start();
                tieBarManager.GetFamilySymbol();
                tieBarData.DotBarCount = 0;
                tieBarData.IsFlatAngleHooker = true;
                tieBarData.Dot2SideDis = 0;
                tieBarData.viewDraw = view;
                trans.Commit();
            }
            SmallToolAssembly.CreateStirrupBarManager stirrupManager = new SmallToolAssembly.CreateStirrupBarManager(doc);
            SmallToolAssembly.StirrupBarData stirrupData = new SmallToolAssembly.StirrupBarData();
            stirrupManager.GetFamilySymbol();
            stirrupData.DotBarCount = 0;
            stirrupData.Dot2SideDis = 0;
            stirrupData.viewDraw = view;
            tieBarData.Scale = dRatio;
            stirrupData.Scale = dRatio;
            // lstGJ.Count is read again on every pass, so ties appended below for openings are
            // drawn later in this same loop, and the caller's list grows as well.
            for (int i = 0; i < lstGJ.Count; i++)
            {
                if (lstGJ[i].IsLJ)
                {
                    using (Transaction trans = new Transaction(doc, CommonMethod.ConstUtils.DRAW_TIE_BAR))
                    {
                        trans.Start();
                        tieBarManager.Draw(lstGJ[i].LstPt[0], lstGJ[i].LstPt[1], tieBarData);
                        trans.Commit();
                    }
                }
                else if (lstGJ[i].IsWall)
                {
                    lstGJ[i].DrawWallGJ(doc, view);
                    WallGuJin gjOpen = new WallGuJin();
                    gjOpen.LstPt = new List<XYZ>() { lstGJ[i].LstPt.First(), lstGJ[i].LstPt.Last() };
                    // The opening tie is shifted by 37.5/304.8 along GetMoveDir relative to its
                    // wall bar, the same distance that ScaleColGJs' 75 becomes after its half
                    // zoom.
                    XYZ vMove = gjOpen.GetMoveDir(lstGJ[i]);
                    gjOpen.Move(vMove * 37.5 / 304.8);
                    lstGJ.Add(gjOpen);
                    if (lstGJ[i].IsDoubleOpen && lstGJ[i].LstPt.Count == 4)
                    {
                        WallGuJin gjOpen2 = new WallGuJin();
                        gjOpen2.LstPt = new List<XYZ>() { lstGJ[i].LstPt[1], lstGJ[i].LstPt[2] };
                        gjOpen2.Move(vMove * 37.5 / 304.8);
                        lstGJ.Add(gjOpen2);
                    }
                }
                else
                {
                    if (lstGJ[i].IsIsRectangle)
                    {
                        stirrupData.StirrupBarType = 0;
                    }
                    else
                    {
                        stirrupData.StirrupBarType = 1;
                    }
                    stirrupManager.TryDraw(lstGJ[i].LstPt, stirrupData);
                }
            }
            return true;
        }

        /// <summary>
        /// 标注墙上开口钢筋
        /// </summary>
        /// <param name="lstGJ"></param>
        /// <param name="doc"></param>
        /// <param name="view"></param>
        public static void DrawLable(List<WallGuJin> lstGJ, Document doc, View view)
        {
            // Labels only the wall-opening bars of lstGJ, in one transaction, with the same
            // position search and box tracking as LabelWallGJ. If the label family is not found it
            // returns without labelling.
            using (Transaction trans = new Transaction(doc, CommonMethod.ConstUtils.mark_Text))
            {
                trans.Start();
                FamilySymbol textSymbol = GetFamilySymbol(CommonMethod.ConstUtils.FAMILY_TextLabel, doc);
                if (textSymbol == null)
                {
                    return;
                }
                if (!textSymbol.IsActive)
                {
                    //加载族
                    textSymbol.Activate();
                }
                List<List<Line>> lisTextLns = new List<List<Line>>();
                foreach (WallGuJin item in lstGJ)
                {
                    if (item.IsWall)
                    {
                        string strPos = item.GetLabelPos(lstGJ, lisTextLns);
                        item.DrawLabel(doc, view, textSymbol, strPos);
                        lisTextLns.Add(item.GetLabelEdge(strPos));
                    }
                }
                trans.Commit();
            }
        }

        /// <summary>
        /// 判断两组线是否相交
        /// </summary>
        /// <param name="lstLn"></param>
        /// <param name="lstLn2"></param>
        /// <returns></returns>
        private static bool IsMatchCurves(List<Line> lstLn, List<Line> lstLn2)
        {
            // True if any line of the first list intersects any line of the second; every pair is
            // tested.
            foreach (Line item1 in lstLn)
            {
                foreach (Line item2 in lstLn2)
                {
                    if (CommonMethod.CurveUtils.CurveIntersect.IsTwoCurveIntersect(item1, item2))
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// 根据字符串中的等级符号判断钢筋等级
        /// </summary>
        /// <param name="curStr"></param>
        /// <returns></returns>
        private static int GradeJudge(string curStr)
        {
            // Checks the symbols in the set order '#', '&', '$', '\'' and returns 1 to 4 for the
            // first one present, or 0 for none, so "&8@200" gives 2. A string holding several
            // symbols gets the code of the earliest symbol in this order, not in the text.
            if (curStr.Contains('#'))
            {
                return 1;
            }
            if (curStr.Contains('&'))
            {
                return 2;
            }
            if (curStr.Contains('$'))
            {
                return 3;
            }
            if (curStr.Contains('\''))
            {
                return 4;
            }
            return 0;
        }
    }
}
