/*
 * Represents a straight segment between two placement points and works out how many extra points
 * fit on it under several spacing limits. The constructor's order matters: it builds Line from the
 * two points and seeds lisPionts with them as cross endpoints via GetEndpoint. It then stores the
 * rounded length in LineLong and only after that calls CalcRebarPiontGrade, whose spacing helpers
 * read LineLong rather than their argument. The resulting Spac table and RebarPiontGrade list give
 * candidate point counts and spacings. GetAddLPt then appends new non-cross points after the two
 * endpoints, either at a fixed spacing for walls or by even division otherwise.
 */
using CommonBase;
using System;
using System.Collections.Generic;
using System.Linq;

namespace WallDesign
{
    /// <summary>
    /// 放置点线
    /// </summary>
    public class RebarPiontLine
    {
        private int groupId;

        public int GroupId
        {
            get { return groupId; }
            set { groupId = value; }
        }
        private double _groupLongOf;

        public double GroupLongOf
        {
            get { return _groupLongOf; }
            set { _groupLongOf = value; }
        }
        public bool[] GrpLOfIncrse;
        public List<RebarPiont> lisPionts; //直线端点
        /// <summary>
        /// Each row holds the resulting spacing in column 0 and the number of intermediate points
        /// in column 1 for one rule: row 0 for the 300 maximum, row 1 for the minimum, and rows 3,
        /// 4 and 5 for the 260, 210 and 160 maxima.
        /// </summary>
        public double[,] Spac;
        /// <summary>
        /// Entry i is the number of intermediate points that fit when the minimum spacing is raised
        /// by 10 mm per step i; it is -1 when the line is shorter than that spacing.
        /// </summary>
        public List<int> RebarPiontGrade;
        public CMyLine Line;
        private string hostGuId;

        public string HostGuId
        {
            get { return hostGuId; }
            set { hostGuId = value; }
        }

        private bool _IfBound;
        /// <summary>
        /// 是否绑定成功
        /// </summary>
        public bool IfBound
        {
            get
            {
                return _IfBound;
            }

            set
            {
                _IfBound = value;
            }
        }

        /// <summary>
        /// 是否已经标记需要添加或者删除
        /// </summary>
        public bool IfMark
        {
            get
            {
                return ifMark;
            }

            set
            {
                ifMark = value;
            }
        }

        private bool ifMark;

        private bool ifBSide;

        public bool IfBSide
        {
            get
            {
                return ifBSide;
            }

            set
            {
                ifBSide = value;
            }
        }

        private bool ifLSide;


        public bool IfLSide
        {
            get
            {
                return ifLSide;
            }

            set
            {
                ifLSide = value;
            }
        }

        private bool ifFarSide;



        public bool IfFarSide
        {
            get
            {
                return ifFarSide;
            }

            set
            {
                ifFarSide = value;
            }
        }

        double _spacBaseC;

        public double SpacBaseC
        {
            get
            {
                return _spacBaseC;
            }

            set
            {
                _spacBaseC = value;
            }
        }

        double _lineLong;

        public double LineLong
        {
            get
            {
                return _lineLong;
            }

            set
            {
                _lineLong = value;
            }
        }

        double _ratioInLines;

        public double RatioInLines
        {
            get
            {
                return _ratioInLines;
            }

            set
            {
                _ratioInLines = value;
            }
        }

        /// <summary>
        /// Number of entries built in RebarPiontGrade, covering minimum spacings raised by 0 to 150
        /// mm.
        /// </summary>
        public const int timeMax = 16;

        public RebarPiontLine(RebarPiont point1, RebarPiont point2)
        {

            // Stays -1 until a caller assigns a group.
            groupId = -1;
            GrpLOfIncrse = new bool[6];
            Spac = new double[6, 2];
            IfBound = true;
            Line = new CMyLine(point1.point, point2.point);
            this.GetEndpoint(point1, point2);
            //"1.线长"
            LineLong = Math.Round(Line.GetLineLong(), 5);
            // Must follow the LineLong assignment, because the spacing helpers it calls divide
            // LineLong and would otherwise see 0.
            CalcRebarPiontGrade(LineLong);
        }
        /// <summary>
        /// 得到增加的放置点
        /// </summary>
        /// <param name="count">增加布置点的个数</param>
        /// <param name="spac"></param>
        /// <param name="ifWall"></param>
        /// <param name="Incrs"></param>
        /// <param name="ifAdd"></param>
        public void GetAddLPt(int count, double spac, bool ifWall, bool Incrs, bool ifAdd)
        {
            RebarPiont RPointAdd = null;
            CMyPoint cMyPoint = null;
            // 墙厚300 直线长为300
            if (ifWall && Math.Abs(Line.GetLineLong() - 0.9842519685039369) <= 0.015)
            {
                // A short wall line gets at most its midpoint, and the method returns here
                // whatever count is, so no spaced points are added.
                if (ifAdd == true)
                {
                    RPointAdd = new RebarPiont();
                    RPointAdd.point = MathCal.GetPointOnLine(Line, true, Line.GetLineLong() / 2);
                    RPointAdd.IsCross = false;
                    RPointAdd.HostId = HostGuId;
                    lisPionts.Add(RPointAdd);
                }
                return;
            }

            if (count > 0)
            {
                for (int i = 1; i < count + 1; i++)
                {
                    RPointAdd = new RebarPiont();
                    if (ifWall == true)
                    {
                        // Example: with spac 0.5, count 3 and GroupLongOf 0.3, points go at 0.5
                        // and 1.0, and the last at 1.0 + 0.4 = 1.4 instead of 1.5.
                        if (i == count & Incrs == true)
                        {
                            cMyPoint = MathCal.GetPointOnLine(Line, true, spac * (i - 1) + (this.GroupLongOf + spac) / 2);
                        }
                        else
                        {
                            cMyPoint = MathCal.GetPointOnLine(Line, true, spac * (i));
                        }
                        RPointAdd.point = cMyPoint;
                        // Row is set only for wall lines; non-wall points keep the default 0.
                        RPointAdd.Row = i;
                    }
                    else
                    {
                        // Interpolates from the end point toward the start. With count 2, the
                        // points sit at 1/3 and 2/3 of the way, so they divide the line into three
                        // equal parts.
                        RPointAdd.point.x = (Line.Stx - Line.Endx) * i / (count + 1) + Line.Endx;
                        RPointAdd.point.y = (Line.Sty - Line.Endy) * i / (count + 1) + Line.Endy;
                    }
                    RPointAdd.IsCross = false;
                    RPointAdd.HostId = HostGuId;
                    // New points follow the two endpoints in lisPionts, so endpoints stay at
                    // indices 0 and 1.
                    lisPionts.Add(RPointAdd);
                }
            }

        }

        /// <summary>
        /// 获取端点是十字
        /// </summary>
        /// <param name="point1"></param>
        /// <param name="point2"></param>
        public void GetEndpoint(RebarPiont point1, RebarPiont point2)
        {
            // Replaces the list, so any points added earlier by GetAddLPt are discarded.
            lisPionts = new List<RebarPiont>();
            point1.IsCross = true;
            point2.IsCross = true;
            point1.HostId = HostGuId;
            point2.HostId = HostGuId;
            lisPionts.Add(point1);
            lisPionts.Add(point2);

        }
        private List<int> CalcRebarPiontGrade(double lenOfCurr)
        {
            // Each grade step raises the minimum spacing by 10 mm expressed in feet.
            double dIstforAdd = HYCodeBase.Math.UnitUtility.MMToFeet(10); // 10mm
            double lenOfC = lenOfCurr;
            RebarPiontGrade = new List<int>();
            for (int i = 0; i < timeMax; i++)
            {
                // Example: if the line is 3 ft and the step's spacing is 0.7 ft, Floor(4.29) = 4
                // intervals gives 3 intermediate points.
                int v = (int)Math.Floor(lenOfC / (RebarSet.MinSpaceForPointFeet + dIstforAdd * i)) - 1; //最小间距 转化为英尺距离
                RebarPiontGrade.Add(v);
            }
            this.CalcSpacMax300();
            this.CalcSpacMax260();
            this.CalcSpacMax210();
            this.CalcSpacMax160();
            this.CalcSpacMin();
            return RebarPiontGrade;
        }

        //"满足最小距离 间距数"
        private double CalcSpacMin()
        {
            // Floor keeps the spacing at or above the minimum. The + 0.001 lets an exact multiple,
            // for example 2.9999 intervals from rounding, count as 3.
            Spac[1, 1] = (int)Math.Floor(LineLong / Math.Round(RebarSet.MinSpaceForPointFeet, 4) + 0.001) - 1; //最小值
            // Clamped at 0 so a line shorter than the spacing yields no extra points and a spacing
            // equal to the full length.
            Spac[1, 1] = Math.Max(0, Spac[1, 1]);
            Spac[1, 0] = LineLong / (Spac[1, 1] + 1);
            return Spac[1, 1];
        }
        //"规范最大允许间距 间距数"
        private double CalcSpacMax300()
        {
            // Ceiling keeps the spacing at or below the maximum, and the - 0.001 stops a
            // near-exact multiple from adding an interval. Example: 3.0 ft with a 1.0 ft maximum
            // gives Ceiling(2.999) = 3 intervals, 2 points and a spacing of 1.0.
            Spac[0, 1] = (int)Math.Ceiling(LineLong / Math.Round(RebarSet.MaxSpaceForPointFeet300, 4) - 0.001) - 1;//300
            Spac[0, 1] = Math.Max(0, Spac[0, 1]);
            Spac[0, 0] = LineLong / (Spac[0, 1] + 1);
            return Spac[0, 1];
        }

        private double CalcSpacMax260()
        {
            // Same rule as the 300 maximum, applied with the 260 limit and stored in row 3.
            Spac[3, 1] = (int)Math.Ceiling(LineLong / Math.Round(RebarSet.MaxSpaceForPointFeet260, 4) - 0.001) - 1;
            Spac[3, 1] = Math.Max(0, Spac[3, 1]);
            Spac[3, 0] = LineLong / (Spac[3, 1] + 1);
            return Spac[3, 1];
        }

        private double CalcSpacMax210()
        {
            // Same rule, applied with the 210 limit and stored in row 4.
            Spac[4, 1] = (int)Math.Ceiling(LineLong / Math.Round(RebarSet.MaxSpaceForPointFeet210, 4) - 0.001) - 1;
            Spac[4, 1] = Math.Max(0, Spac[4, 1]);
            Spac[4, 0] = LineLong / (Spac[4, 1] + 1);
            return Spac[4, 1];
        }

        private double CalcSpacMax160()
        {
            // Same rule, applied with the 160 limit and stored in row 5.
            Spac[5, 1] = (int)Math.Ceiling(LineLong / Math.Round(RebarSet.MaxSpaceForPointFeet160, 4) - 0.001) - 1;
            Spac[5, 1] = Math.Max(0, Spac[5, 1]);
            Spac[5, 0] = LineLong / (Spac[5, 1] + 1);
            return Spac[5, 1];
        }
    }
}
