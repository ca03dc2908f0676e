/*
 * Lays out the vertical bar points of one boundary member for a Revit wall design, starting from
 * the closed outline of wall lines that make up the member. initialize builds the outline, offsets
 * each side to get corner points, chains them into segments and merges in crossings with the
 * outlines of neighbouring members. GetColumnInSide, GetWallsInSide and GetWallForSide then pick a
 * host column or wall, and GetAsForSide reads its calculated steel areas into the value lists.
 * GetCrtPintL then keeps the segments that lie on wall lines, groups and spaces them, adds
 * intermediate bars and sizes vertex, side and added bar diameters from those areas. Every angle
 * sort needs m_xyzLocation from initialize, and the wall branch of GetCrtPintL reads m_Wall and
 * asValue, which the host lookup and GetAsForSide set.
 */
using Autodesk.Revit.DB;
using System.Linq;
using System.Collections.Generic;
using System;
using CommonBase;
using Autodesk.Revit.UI;
using CommonMethod.CurveUtils;
using WallDesign.WallBZ.BZNumber;
using CommonMethod.ModelUtils;
using Twins;

namespace WallDesign
{
    /// <summary>
    /// Most methods pass results through these fields rather than through arguments and return
    /// values, so a method that reads a list such as lisLineOnBound or lisRebarVPionts must run
    /// after the one that builds it.
    /// </summary>
    public class WallSide
    {
        /// <summary>
        /// Identifier for this member: a new GUID in "N" format (32 hex digits, no hyphens), set by
        /// the constructor.
        /// </summary>
        public string GUId { get; set; }
        /// <summary>
        /// Unique id of the host: the matched column's m_strUniqueId from GetColumnInSide, or the
        /// matched wall's uId from GetWallForSide. GetAsForSide prints it in its log message when
        /// the host object is missing.
        /// </summary>
        public string HostUId { get; set; }

        /// <summary>
        /// Difference that SetCoreRebar stores between the grade index of the first core (or
        /// corner) bar and that of the first other bar.
        /// </summary>
        public int GradLevel { get; set; }
        /// <summary>
        /// Row index into each boundary segment's Spac and GrpLOfIncrse tables, used when bars are
        /// added. SetForRPL takes it from LonePointValueInt or sets 2. ItetratorEC_Prm and
        /// RefineYebaValue choose 0, 1 or 2 from area and count comparisons.
        /// </summary>
        public int m_iAddTpy { get; set; }
        /// <summary>
        /// 端柱箍筋直径
        /// </summary>
        public int barGcolumn { get; set; }
        /// <summary>
        /// 端墙箍筋直径
        /// </summary>
        public int barGwall { get; set; }
        /// <summary>
        /// Distance between the two crossings of the host wall base line with the member's
        /// non-parallel sides, set by GetModifyBaseLine. GetWholeBarD compares it with m_maxL to
        /// choose how far core bars reach.
        /// </summary>
        public double m_dBaseLinelong { get; set; }
        /// <summary>
        /// Sum of the vertex bar areas after each bar is raised to at least barDCroe.
        /// GetPointCrossRebarAs recomputes it from zero.
        /// </summary>
        public double PointRebarAsCross { get; set; }
        /// <summary>
        /// Area of the added non-crossing bars, from GetPointLineRebarAsOfPortrait or, inside
        /// GetAdjustNum, the bar count times the area of one barDLry bar.
        /// </summary>
        public double PointRebarAsLine { get; set; }
        public double LinesLong { get; set; }
        /// <summary>
        /// Distance in feet from each outline side to its offset line, written by GetOffSet as the
        /// cover plus 20 mm.
        /// </summary>
        public double OffSet { get; set; }
        /// <summary>
        /// Diameter for bars added along segments. It is floored at the first RebarSet.m_lisRebarDv
        /// entry and later resized by SetForRPL, AdjustExtentCompare and GetAdjustNum.
        /// </summary>
        public double barDLry { get; set; }
        /// <summary>
        /// Diameter for vertex and core bars. GetBarDVFormNpform floors it, and later sizing steps
        /// store their results here, including CheckLinesLongerThanColumnLine, which also returns
        /// it.
        /// </summary>
        public double barDCroe { get; set; }
        /// <summary>
        /// 500 mm expressed in feet. A host base line that exceeds it by at least 0.01 makes
        /// GetWholeBarD use the wider core reach.
        /// </summary>
        private double m_maxL { get { return HYCodeBase.Math.UnitUtility.MMToFeet(500); } }
        /// <summary>
        /// Length of the longest segment in GetLinesInSide that matched no wall line. GetWholeBarD
        /// adds it to the reach used at sides that are not free ends.
        /// </summary>
        private double MaxLineLong { get; set; }
        /// <summary>
        /// Bar counts from Spac row 0 and row 1, summed over all segments by GetPointLineRebarAs.
        /// That method adds to them without resetting them, and turns each total into m_dSpacArea0
        /// or m_dSpacArea1.
        /// </summary>
        private int m_iSpacCount0;
        private int m_iSpacCount1;
        /// <summary>
        /// Running total that GetPortraitBarNum adds to. RefineYebaValue overwrites it, and
        /// GetPC_Prm divides by it.
        /// </summary>
        private int m_iPortraitBarNum;
        /// <summary>
        /// Bar count stored together with m_dWallSideAa by SetForRPL and
        /// CheckBarDLongerThanColumnLine.
        /// </summary>
        private int m_iRebarCount;
        private double m_dSpacArea0;
        private double m_dSpacArea1;
        /// <summary>
        /// Set to true whenever a GetBarDTable lookup reports through its out flag that the value
        /// fell outside the table. Within this class it is only ever set to true.
        /// </summary>
        public bool m_bIFJtpstn;
        /// <summary>
        /// True when both ends of the host wall base line lie on m_oBaseLine (see GetWallForSide).
        /// It selects the grouped core layout in SetForRPL, GetWholeBarD and
        /// CheckBarDLongerThanColumnLine.
        /// </summary>
        public bool m_bIfWhole { get; set; } = true;
        /// <summary>
        /// Cleared by GetColumnInSide when a column sits at this member's location. Every later
        /// stage then takes its column branch instead of its wall branch.
        /// </summary>
        public bool m_bBelongWall { get; set; } = true;
        public bool IfRtn { get; set; }
        public bool IncludClmn { get; set; }
        /// <summary>
        /// Set from GetCrtPintL's argument. GetAdd300 reads it to choose which RebarSet.SWall001001
        /// flag turns on m_bAddPoint300.
        /// </summary>
        public bool m_bIsCnstrnt { get; set; } = true;
        /// <summary>
        /// Passed to each GetAddLPt call. GetAdd300 only ever sets it to true.
        /// </summary>
        public bool m_bAddPoint300 { get; set; } = false;
        /// <summary>
        /// Target total bar area for the member. The starting 1800 is replaced by SetForRPL or
        /// CheckBarDLongerThanColumnLine with the area of the bars actually laid out, and GetPC_Prm
        /// and GetAdjustNum measure deficits against it.
        /// </summary>
        public double m_dWallSideAa { get; set; } = 1800;
        /// <summary>
        /// Result of GetAsForSide: true only when the host's calculated data arrived and the first
        /// nfwValue entry is at most 4.
        /// </summary>
        public bool IfSheet { get; set; } = false;
        /// <summary>
        /// Seeds the column type list and the minimum ratio list with one default entry each, and
        /// creates the id and a RebarSet used for grade lookups.
        /// </summary>
        public WallSide()
        {
            ColType = new List<string>() { "矩形" };
            ColLineLongRatioMin = new List<double>() { 0.002 };
            GUId = Guid.NewGuid().ToString("N");
            m_RebarSet = new RebarSet();
        }
        /// <summary>
        /// Sides of this member's outline, copied from hoopBase[index]. Their order drives the
        /// wrap-around pairing in GetCrtPiont and the index-based B-side marking in
        /// SetAngleFromWallLine.
        /// </summary>
        public List<WallLine> lisWallLineSide;
        /// <summary>
        /// Revit Line forms of the outline sides. GetWallsInSide uses them to test whether wall
        /// ends fall inside the outline.
        /// </summary>
        public List<Curve> lstCurves;
        /// <summary>
        /// Midpoints of the outline sides, averaged into m_xyzLocation.
        /// </summary>
        private List<XYZ> m_lisMidPt;

        /// <summary>
        /// Closed chain of segments joining the angle-sorted corner points. Each segment is tagged
        /// with the GUID of the nearest parallel outline side.
        /// </summary>
        public List<RebarPiontLine> lisPiontLine;
        /// <summary>
        /// Segments joining consecutive lisRebarVPionts entries. In the wall branch only those
        /// lying along a wall line of the detail remain. Added bars, spacing rows and group ids
        /// live on these segments.
        /// </summary>
        public List<RebarPiontLine> lisLineOnBound;
        public List<RebarPiont> lisRebarFreeEndPionts;
        /// <summary>
        /// Four lists built by GetWholeBarD: core bars near the first free-end side, core bars near
        /// later free-end sides, core bars near the other short sides, and every remaining bar on
        /// the segments.
        /// </summary>
        public List<List<RebarPiont>> lisRebarWholePionts;
        public List<CSimWall> lisWall;
        public List<WallGuJin> lisGJLittle;
        public List<WallGuJin> lisGJLittleSub;
        /// <summary>
        /// Added bars: the points created along segments that are not crossings. Each layout method
        /// rebuilds this list.
        /// </summary>
        public List<RebarPiont> lisRebarLPionts;
        /// <summary>
        /// Vertex bars: the corner points plus crossings with neighbouring outlines, kept sorted by
        /// angle around m_xyzLocation.
        /// </summary>
        public List<RebarPiont> lisRebarVPionts;
        /// <summary>
        /// Column branch only: one list per B-side point line of the bars lying on it. Corners are
        /// removed from these lists after sizing.
        /// </summary>
        public List<List<RebarPiont>> lisRebarBPionts;
        /// <summary>
        /// Column branch only: the same per-line lists for point lines that are not B sides.
        /// </summary>
        public List<List<RebarPiont>> lisRebarHPionts;
        /// <summary>
        /// Bounding boxes that GetWholeBarD makes from each non-empty core group.
        /// </summary>
        public List<IndRngBox> litRngBoxes;
        /// <summary>
        /// Pairs of bar rows taken from two segments of the same non-negative group. Each pair is
        /// stored as a 2×n array, padded with null.
        /// </summary>
        public List<RebarPiont[,]> lisPiontPair;
        public RebarSet m_RebarSet;
        /// <summary>
        /// Average of the outline side midpoints. It is the centre for every angle sort and the
        /// point compared with column locations.
        /// </summary>
        public XYZ m_xyzLocation;
        /// <summary>
        /// Host wall base line clipped to the member's sides and rebuilt from GetPointOutLine with
        /// the wall width. GetWallForSide tests the wall ends against it.
        /// </summary>
        public CMyLine m_oBaseLine;
        public WallGuJin GJBig;
        public WallGuJin GJBigSub;
        public CSimColumn m_Column;
        public CSimWall m_Wall;
        public double hoopSpacing;
        public double dSDIntensity;

        /// <summary>
        /// Filled by the wall or column calculation lookup. An empty list, or a first entry above
        /// 4, makes GetAsForSide treat the data as unusable.
        /// </summary>
        public List<double> nfwValue;
        /// <summary>
        /// Required wall areas, rounded up to multiples of 100 in GetAsForSide. SetForRPL uses the
        /// first entry as the target area.
        /// </summary>
        public List<double> asValue;
        public List<double> ashValue;
        public List<double> rcwValue;
        public List<double> zhouYabi;
        public List<double> MjStren;
        public List<double> HjStren;
        public List<double> VjStren;

        public List<string> ColType;
        /// <summary>
        /// Required column areas. ascValue sizes corner bars in IfCheckBarD, and asxValue and
        /// asyValue size the two families of side bars in GetBarDForFormwork.
        /// </summary>
        public List<int> ascValue;
        public List<int> asxValue;
        public List<int> asyValue;
        public List<int> asvValue;
        public List<int> asv0Value;
        public List<int> asvjValue;
        public List<double> rccValue;
        public List<double> ColZYB;
        /// <summary>
        /// The first entry of ZjStren or GjStren picks the stirrup grade for wall or column hosts
        /// in GetBarGFromRebarSet.
        /// </summary>
        public List<double> ZjStren;
        public List<double> GjStren;
        public List<double> ColStriRatio;
        public List<int> ColStriDiaMin;
        public List<double> ColStriEncrySpacingMax;
        public List<double> ColStriSpacingMax;
        public List<double> ColLongRatioMin;
        public List<double> ColLongDiaMin;
        public List<double> ColLineLongRatioMin;
        /// <summary>
        /// Its first entry, in degrees, selects the B sides in SetAngleFromWallLine.
        /// </summary>
        public List<double> angleValue;

        private VertiMergeBZData m_spetTerms;
        /// <summary>
        /// Builds this member's geometry from outline hoopBase[index]; the other outlines in
        /// hoopBase are only read for crossings and shared sides. The order is fixed. GetCrtLines
        /// sets lisWallLineSide and m_xyzLocation, which GetCrtPiont and the angle sort in
        /// GetVPointLine need. GetLonePointToHost needs lisPiontLine and lisRebarVPionts.
        /// </summary>
        public void initialize(List<List<WallLine>> hoopBase, int index)
        {
            GetCrtLines(hoopBase[index]); lisRebarVPionts = GetCrtPiont(lisWallLineSide);
            lisPiontLine = GetVPointLine(lisRebarVPionts, lisWallLineSide); GetLonePointToHost(hoopBase, index);
            GetNonLonePoint(hoopBase, index);
        }

        /// <summary>
        /// Lays out the bars once the host and its areas are known. GetAdd300 sets the extra-point
        /// flag and GetLinesInSide builds and groups the segments. Diameter floors and stirrup
        /// grades come next, then the vertex and spacing areas, and GetConstructionBarD adds and
        /// sizes bars. GetPointLineRebarAs needs barDLry from GetBarDVFormNpform and the Spac rows
        /// from GetLinesInSide, so the order must stay. ecptnlCase reaches SetForRPL as calc, where
        /// -1 selects the Spac-table layout.
        /// </summary>
        public void GetCrtPintL(WallDetailShdw wallDetail, int ecptnlCase, bool isCnstrnt)
        {
            m_bIsCnstrnt = isCnstrnt;
            GetAdd300(m_bIsCnstrnt);
            GetLinesInSide(wallDetail); GetBarDVFormNpform(); GetBarGFromRebarSet();
            GetPointCrossRebarAs(); GetPointLineRebarAs();
            GetConstructionBarD(wallDetail.nfwValueShdw, ecptnlCase);
        }

        /// <summary>
        /// 获取柱与边缘构件的关系
        /// </summary>
        /// <param name="columns">增量化之后的柱</param>
        /// <returns></returns>
        public CSimColumn GetColumnInSide(List<CSimColumn> columns)
        {
            // Takes the first column whose location is within 0.01 of m_xyzLocation as host and
            // switches this member to the column branch. With no match, m_Column, HostUId and
            // m_bBelongWall keep their earlier values, so the result can be null.
            for (int k = 0; k < columns.Count; k++)
            {
                if (m_xyzLocation.DistanceTo(columns[k].m_xyzLocation) < 0.01)
                {
                    m_Column = columns[k];
                    HostUId = columns[k].m_strUniqueId;
                    m_bBelongWall = false;
                    break;
                }
            }
            return m_Column;
        }

        /// <summary>
        /// 获取墙 
        /// </summary>
        /// <param name="walls"></param>
        /// <returns></returns>
        public List<CSimWall> GetWallsInSide(List<CSimWall> walls)
        {
            // Rebuilds lisWall with each wall whose base line either crosses an outline side as a
            // segment or has both ends inside the outline curves (IsPointInCurves returning 1).
            // The inner break adds each wall once. Only the inside-outline case also sets m_Wall,
            // so the last such wall is kept there.
            lisWall = new List<CSimWall>();
            for (int k = 0; k < walls.Count; k++)
            {
                CMyPoint point;
                for (int i = 0; i < lisWallLineSide.Count; i++)

                {
                    XYZ xyz1 = walls[k].baseWallCMyLine.GetPoint(true).ToXYZ(false);
                    XYZ xyz2 = walls[k].baseWallCMyLine.GetPoint(false).ToXYZ(false);

                    if (CalCross(lisWallLineSide[i].cMyLine, walls[k].baseWallCMyLine,
                        out point))
                    {
                        lisWall.Add(walls[k]);
                        break;
                    }
                    else if (PointInCurves.IsPointInCurves(xyz1, lstCurves) == 1 &&
                        PointInCurves.IsPointInCurves(xyz2, lstCurves) == 1)
                    {
                        lisWall.Add(walls[k]);
                        m_Wall = walls[k];
                        break;
                    }
                }
            }
            return lisWall;
        }

        /// <summary>
        /// Wall branch only. Picks the first wall whose base line crosses a non-parallel outline
        /// side and whose WallWidth equals that side's length within 0.001. If nothing matches,
        /// m_Wall keeps any earlier value, such as one set by GetWallsInSide, and the rest of the
        /// method runs on that value.
        /// </summary>
        public CSimWall GetWallForSide(List<CSimWall> walls)
        {
            CMyPoint one = null;
            bool n = false;
            if (m_bBelongWall)
            {
                for (int k = 0; k < walls.Count; k++)
                {
                    // Checked before each wall, so the search ends as soon as the inner loop has
                    // found a match.
                    if (n)
                        break;
                    n = false;
                    for (int i = 0; i < lisWallLineSide.Count; i++)
                    {
                        if (!CommonBase.MathCal.IfParallel(walls[k].baseWallCMyLine, lisWallLineSide[i].cMyLine, 0.1)
                        && CalCross(walls[k].baseWallCMyLine, lisWallLineSide[i].cMyLine, out one))
                        {
                            // A zero WallWidth never matches, so walls without a width are passed
                            // over.
                            if (walls[k].WallWidth != 0 && Math.Abs(walls[k].WallWidth - lisWallLineSide[i].cMyLine.GetLineLong()) < 0.001)
                            {
                                m_Wall = walls[k];
                                n = true;
                                break;
                            }
                        }
                    }
                }
                if (m_Wall != null)
                {
                    HostUId = m_Wall.uId;
                    UpdateWallWidth(m_Wall);
                    // Both ends of the wall base line must lie on m_oBaseLine, as rebuilt by
                    // UpdateWallWidth, within 0.001 for the member to count as whole.
                    if (CommonBase.MathCal.IfOnLine(m_oBaseLine, m_Wall.baseWallCMyLine.GetPoint(true), 0.001) &&
                        CommonBase.MathCal.IfOnLine(m_oBaseLine, m_Wall.baseWallCMyLine.GetPoint(false), 0.001))
                        m_bIfWhole = true;
                    else
                        m_bIfWhole = false;
                }
            }
            return m_Wall;
        }
        //排除柱周延伸形成的点
        private void GetLonePointToHost(List<List<WallLine>> b, int d)
        {
            // Adds to lisRebarVPionts the points where this member's point lines cross the point
            // lines of every other outline in b (index d is this member). A crossing at an end of
            // the other line gets Mark false, and one inside it gets Mark true. Duplicates within
            // 0.001 are dropped, keeping the first. Each crossing then replaces a coinciding
            // vertex point, which is flagged as a corner, or is appended. The list is then
            // re-sorted by angle.
            List<RebarPiont> i = new List<RebarPiont>();
            List<RebarPiont> l = null;
            List<RebarPiontLine> o = null;
            int v, x;
            for (int y = 0; y < b.Count; y++)
            {
                CMyPoint z = null;
                if (d != y)
                {
                    l = new List<RebarPiont>();
                    l = GetCrtPiont(b[y]);
                    // The other outline's lines are built without host tagging (third argument
                    // false), because only their geometry is used here.
                    o = GetVPointLine(l, b[y], false);
                    for (int aa = 0; aa < o.Count; aa++)
                    {
                        for (int aj = 0; aj < lisPiontLine.Count; aj++)
                        {
                            // Lines parallel within 0.001 are skipped before CalCross is called.
                            // CalCross only succeeds when the crossing lies on both segments.
                            if (!CommonBase.MathCal.IfParallel(lisPiontLine[aj].Line, o[aa].Line, 0.001) &&
                                CalCross(lisPiontLine[aj].Line, o[aa].Line, out z))
                            {
                                if (z.IfSamePoint(o[aa].Line.GetPoint(true)) ||
                                    z.IfSamePoint(o[aa].Line.GetPoint(false)))
                                {
                                    i.Add(new RebarPiont() { point = z, IsCross = true, Mark = false });
                                }
                                else
                                {
                                    i.Add(new RebarPiont() { point = z, IsCross = true, Mark = true });

                                }
                            }
                        }

                    }

                }
            }
            for (int ak = 0; ak < i.Count; ak++)
            {
                for (int al = 0; al < i.Count; al++)
                {
                    // Removing at al and stepping back keeps the scan on the element that slid
                    // into that slot.
                    if (ak < al && i[ak].IfSamePoint(i[al], 0.001))
                    {
                        i.RemoveAt(al);
                        al--;
                    }
                }

            }
            // v is fixed before the merge, so appended crossings are not compared with later ones;
            // the de-duplication above covers that case. When lisRebarVPionts is empty, v is 0 and
            // no crossing is added.
            v = lisRebarVPionts.Count;
            for (int am = 0; am < i.Count; am++)
            {
                x = 0;
                for (int an = 0; an < v; an++)
                {
                    if (lisRebarVPionts[an].IfSamePoint(i[am], 0.001))
                    {
                        lisRebarVPionts[an] = i[am]; lisRebarVPionts[an].IfCorner = true; break;
                    }
                    x++;
                    // x reaches v only after the last vertex point has failed to match, and only
                    // then is the crossing appended.
                    if (x == v)
                    {
                        lisRebarVPionts.Add(i[am]); break;
                    }
                }
            }
            // Appended points sit at the end of the list, so the angle sort restores the ring
            // order that GetLinesInSide chains.
            SortRebarPiont(lisRebarVPionts);
        }
        /// <summary>
        /// 合墙ZYB0的构件
        /// </summary>
        /// <param name="commandData"></param>
        /// <param name="doc"></param>
        /// <param name="wallCalculationData"></param>
        /// <returns></returns>
        public bool GetAsForSide(ExternalCommandData commandData, Document doc, WallCalculationData wallCalculationData)
        {
            // Loads the host's calculated values and returns whether they are usable. In the wall
            // branch, the wall lists are replaced and filled by GetWallCalValue; VjStren is passed
            // as it stands. In the column branch, the column lists are filled and the B sides are
            // marked from angleValue. A missing host is only logged; IfSheet stays false then, and
            // also when the lookup returns false.
            IfSheet = false;
            LogHelper.WriteLog("获取构件信息：暗", null);
            string errorInfo = string.Empty;
            try
            {
                if (m_bBelongWall)
                {
                    if (m_Wall != null)
                    {
                        asValue = new List<double>();
                        ashValue = new List<double>();
                        nfwValue = new List<double>();
                        rcwValue = new List<double>();
                        zhouYabi = new List<double>();
                        MjStren = new List<double>();
                        HjStren = new List<double>();
                        if (wallCalculationData.GetWallCalValue(m_Wall.uId, ref asValue, ref ashValue, ref nfwValue, ref rcwValue, ref zhouYabi,
                           ref MjStren, ref HjStren, ref VjStren, ref errorInfo) == true)
                        {
                            LogHelper.WriteLog(errorInfo, null);

                            for (int k = 0; k < asValue.Count; k++)
                            {
                                // Rounds each wall area up to the next multiple of 100. For
                                // example, 1234 gives ceil(12.34) = 13, so 1300, and 1200 stays
                                // 1200.
                                asValue[k] = (int)(Math.Ceiling(asValue[k] / 100)) * 100;
                            }

                            // An empty list, or a first value above 4, is logged as having no
                            // valid data.
                            if (nfwValue.Count == 0 || nfwValue.First() > 4)
                            {
                                LogHelper.WriteLog("墙：" + m_Wall.uId + "无有效数据", null);
                                IfSheet = false;

                            }
                            else
                            {
                                IfSheet = true;
                            }

                        }
                    }
                    else
                        LogHelper.WriteLog(HostUId + "在边缘构件建模中消失，请检查边缘=构件模型", null);
                }
                else
                {
                    if (m_Column != null)
                    {
                        ascValue = new List<int>();
                        asxValue = new List<int>();
                        asyValue = new List<int>();
                        asvValue = new List<int>();
                        asv0Value = new List<int>();
                        asvjValue = new List<int>();
                        nfwValue = new List<double>();
                        rccValue = new List<double>();
                        angleValue = new List<double>();
                        ColZYB = new List<double>();
                        ZjStren = new List<double>();
                        GjStren = new List<double>();
                        if (wallCalculationData.GetColumnCalValue(m_Column.m_strUniqueId, ref ascValue, ref asxValue, ref asyValue, ref asvValue, ref asv0Value,
                      ref asvjValue, ref rccValue, ref angleValue, ref ColZYB, ref ZjStren,
                      ref GjStren, ref nfwValue, ref errorInfo) == true)
                        {
                            LogHelper.WriteLog(errorInfo, null);
                            for (int k = 0; k < asxValue.Count; k++)
                            {
                                // Integer division followed by +1 gives the next multiple of 100
                                // above the value. 1234/100 = 12 gives 1300, 1200/100 = 12 also
                                // gives 1300, and zero stays zero.
                                asxValue[k] = asxValue[k] == 0 ? 0 : (asxValue[k] / 100 + 1) * 100;
                            }
                            for (int k = 0; k < asyValue.Count; k++)
                            {
                                asyValue[k] = asyValue[k] == 0 ? 0 : (asyValue[k] / 100 + 1) * 100;
                            }
                            if (nfwValue.Count == 0 || nfwValue.First() > 4)
                            {
                                LogHelper.WriteLog("柱：" + m_Column.m_strUniqueId + "无有效数据", null);
                                IfSheet = false;
                            }
                            else
                            {
                                IfSheet = true;
                            }
                            // Runs only after a successful lookup, so angleValue holds the
                            // column's calculated angle.
                            SetAngleFromWallLine(angleValue, lisWallLineSide);

                        }
                    }
                    else
                        LogHelper.WriteLog(HostUId + "在边缘构件建模中消失，请检查边缘=构件模型", null);
                }
            }
            catch (Exception ex)
            {
                string s = ex.Message + "\r\n" + ex.StackTrace;
                LogHelper.WriteLog(errorInfo, null);
            }
            finally
            {
                LogHelper.WriteLog("获取构件信息：完成", null);
            }

            return IfSheet;
        }

        /// <summary>
        /// Copies the outline sides, gives each a Revit Line in CSimLine for lstCurves and computes
        /// its angle, then sets m_xyzLocation. Every later angle sort depends on this location.
        /// </summary>
        private void GetCrtLines(List<WallLine> b)
        {
            lisWallLineSide = new List<WallLine>();
            lstCurves = new List<Curve>();
            lisWallLineSide.AddRange(b);
            foreach (WallLine l in b)
            {
                l.CSimLine = l.ToLine(l.cMyLine);
                lstCurves.Add(l.CSimLine);
                l.GetAngleToX();
            }
            m_xyzLocation = GetWallSideLocation(lisWallLineSide);
        }
        /// <summary>
        /// Marks each outline side parallel to the host wall base as a long side (IfLSide), then
        /// rebuilds m_oBaseLine from the other sides. Exceptions are logged and swallowed, so
        /// IfLSide can be left partly set.
        /// </summary>
        private void UpdateWallWidth(CSimWall b)
        {
            try
            {
                if (b != null)
                {
                    foreach (WallLine d in lisWallLineSide)
                    {
                        if (CommonBase.MathCal.IfParallel(d.cMyLine, b.baseWallCMyLine))
                            d.IfLSide = true;
                        else
                            d.IfLSide = false;
                    }
                    GetModifyBaseLine(b);


                }
            }
            catch (Exception ex)
            { LogHelper.WriteLog(ex.Message, null); }

        }

        /// <summary>
        /// Wall branch only. Splits the segments into sides parallel to the host base (tolerance
        /// 0.1) and ends; the ends get negative group ids -2, -3 and so on, in list order. Each
        /// end, taken in order of distance from the base midpoint, claims the sides it crosses. A
        /// claimed side takes the end's positive id and is turned to start at the crossing.
        /// Finally, each long side that is longer than the shortest long side in its group by more
        /// than 0.005 stores the difference in GroupLongOf.
        /// </summary>
        private void GetLinesInterior()
        {
            if (m_bBelongWall)
            {
                List<RebarPiontLine> sideLines = new List<RebarPiontLine>();
                List<RebarPiontLine> endLines = new List<RebarPiontLine>();
                CMyPoint crossPoint;
                int groupNum = 1;
                CMyPoint midPoint;
                List<RebarPiontLine> groupLines;
                foreach (RebarPiontLine line in lisLineOnBound)
                {
                    if (CommonBase.MathCal.IfParallel(line.Line, m_Wall.baseWallCMyLine, 0.1))
                    {
                        line.IfLSide = true;
                        sideLines.Add(line);
                    }
                    else
                    {
                        // groupNum starts at 1 and is incremented first, so the first end gets -2
                        // and its sides +2. Sides that touch no end keep their existing GroupId.
                        groupNum++;
                        line.IfLSide = false;
                        line.GroupId = -groupNum;
                        endLines.Add(line);
                    }
                }
                midPoint = m_Wall.baseWallCMyLine.GetMidPt();
                foreach (RebarPiontLine line in endLines)
                {
                    line.SpacBaseC = CommonBase.MathCal.CalDist(line.Line, midPoint, 0.001);
                }
                // The sort is ascending, so First is the end nearest the wall base midpoint. First
                // throws when no end segment exists, so at least one non-parallel segment is
                // required.
                endLines.Sort((x, y) => x.SpacBaseC.CompareTo(y.SpacBaseC));
                endLines.First().IfFarSide = true;
                for (int i = 0; i < endLines.Count; i++)
                {
                    for (int j = 0; j < sideLines.Count; j++)
                    {
                        // A looser tolerance of 0.005 lets sides that meet the end at a shared
                        // vertex still count as crossing it.
                        if (CalCross(endLines[i].Line, sideLines[j].Line, out crossPoint, 0.005))
                        {
                            sideLines[j].GroupId = -endLines[i].GroupId;
                            // When the crossing is not already the start, the old start becomes
                            // the end and the crossing becomes the new start, so claimed sides
                            // point away from their end segment. GetRebarCrossLineOfPointPair
                            // later measures bar offsets from this start.
                            if (!crossPoint.IfSamePoint(sideLines[j].Line.GetPoint(true)))
                            {
                                sideLines[j].Line.Endx = sideLines[j].Line.Stx;
                                sideLines[j].Line.Endy = sideLines[j].Line.Sty;
                                sideLines[j].Line.Stx = crossPoint.x;
                                sideLines[j].Line.Sty = crossPoint.y;
                            }
                            // Removing the claimed side stops a later, farther end from claiming
                            // it again.
                            sideLines.RemoveAt(j);
                            j--;
                        }
                    }
                }
                List<Twin<int, int>> lstCount = lisLineOnBound.GroupBy(rpl => rpl.GroupId).Select(grp => new Twin<int, int>(grp.Key, grp.Count())).ToList();
                groupLines = null;
                foreach (Twin<int, int> group in lstCount)
                {
                    // 1024 is the starting upper bound for the minimum-length search.
                    double minLong = 1024;
                    groupLines = new List<RebarPiontLine>();
                    foreach (RebarPiontLine line in lisLineOnBound)
                    {
                        if (line.IfLSide && group.First() == line.GroupId)
                        {
                            groupLines.Add(line);
                            minLong = Math.Min(minLong, line.LineLong);
                        }
                    }
                    foreach (RebarPiontLine line in groupLines)
                    {
                        // For example, long sides of 2.0 and 1.5 in one group give the longer one
                        // GroupLongOf 0.5; the shorter keeps its previous value. Negative groups
                        // hold no long sides, so nothing changes for them.
                        if (line.LineLong - minLong > 0.005)
                        {
                            line.GroupLongOf = line.LineLong - minLong;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Intersects the host base line, extended without limit, with each outline side that is
        /// not a long side. The first crossing and the crossing from the last remaining side become
        /// the ends of the clipped base line, whose length goes to m_dBaseLinelong. m_oBaseLine is
        /// then built from the two points that GetPointOutLine derives from those ends and the wall
        /// width. With no such side, nothing changes.
        /// </summary>
        private void GetModifyBaseLine(CSimWall b)
        {
            CMyPoint cMyPoint = null;
            CMyPoint cMyPoint2 = null;
            int num = 0;
            for (int i = 0; i < lisWallLineSide.Count; i++)
            {
                if (!lisWallLineSide[i].IfLSide)
                {
                    num++;
                    if (num == 1)
                    {
                        CalCrossAll(b.baseWallCMyLine, lisWallLineSide[i].cMyLine, out cMyPoint);
                    }
                    else
                    {
                        CalCrossAll(b.baseWallCMyLine, lisWallLineSide[i].cMyLine, out cMyPoint2);
                    }
                }
            }
            if (num == 0)
            {
                return;
            }
            CMyLine cMyLine = new CMyLine(cMyPoint, cMyPoint2);
            m_dBaseLinelong = cMyLine.GetLineLong();
            cMyPoint = CommonBase.MathCal.GetPointOutLine(cMyLine, true, b.WallWidth);
            cMyPoint2 = CommonBase.MathCal.GetPointOutLine(cMyLine, false, b.WallWidth);
            m_oBaseLine = new CMyLine(cMyPoint, cMyPoint2);
        }

        /// <summary>
        /// Clears IfFreeEnd on each outline side that lies on a side of another outline, meaning
        /// parallel within 0.1 and at a distance under 0.001. It only clears the flag, so sides
        /// with no such neighbour keep the value they came with; GetWholeBarD reads it to choose
        /// the core groups. Index d is this member and is skipped.
        /// </summary>
        private void GetNonLonePoint(List<List<WallLine>> b, int d)
        {
            {
                bool i;

                for (int l = 0; l < lisWallLineSide.Count; l++)
                {
                    i = false;
                    for (int o = 0; o < b.Count; o++)
                    {
                        if (i)
                        {
                            break;
                        }
                        if (d != o)
                            for (int v = 0; v < b[o].Count; v++)
                            {
                                if (CommonBase.MathCal.IfParallel(lisWallLineSide[l].cMyLine, b[o][v].cMyLine, 0.1) &&
                                    CommonBase.MathCal.CalDist(lisWallLineSide[l].cMyLine, b[o][v].cMyLine, 0.001) < 0.001)
                                {
                                    lisWallLineSide[l].IfFreeEnd = false;
                                    i = true; break;
                                }

                            }
                    }
                }
            }
        }

        /// <summary>
        /// Offsets each side by GetOffSet, using GetTheLine with the side's GetPoint(false) and
        /// direction 1. Each offset side is then intersected with the next, the last wrapping to
        /// the first, giving one corner point per pair. Each point is flagged as a crossing and a
        /// corner, with Id set to the index of the first side of its pair. A four-sided outline
        /// therefore yields four corner points.
        /// </summary>
        private List<RebarPiont> GetCrtPiont(List<WallLine> b)
        {
            double d = GetOffSet();
            List<RebarPiont> i = new List<RebarPiont>();
            RebarPiont l = null;
            CMyPoint o = null;
            List<CMyLine> v = new List<CMyLine>();

            CMyLine x = null;
            for (int y = 0; y < b.Count; y++)
            {
                x = CommonBase.MathCal.GetTheLine(b[y].cMyLine, b[y].cMyLine.GetPoint(false), d, 1);
                v.Add(x);
            }
            for (int z = 0; z < v.Count; z++)
            {
                if (z == v.Count - 1)
                {
                    CalCross(v[z], v[0], out o);
                }
                else
                {
                    CalCross(v[z], v[z + 1], out o);
                }
                if (o != null)
                {
                    l = new RebarPiont();
                    l.point = o;
                    l.Id = z;
                    l.IsCross = true; l.IfCorner = true;
                    i.Add(l);
                }
            }
            return i;
        }

        /// <summary>
        /// Offset in feet: rnfrCover plus 20, treated as millimetres and converted. A cover of 15
        /// gives 35 mm, about 0.1148 ft. The value is also stored in OffSet.
        /// </summary>
        private double GetOffSet()
        {
            OffSet = 20 + RebarSet.rnfrCover;
            OffSet = HYCodeBase.Math.UnitUtility.MMToFeet(OffSet);
            return OffSet;
        }

        /// <summary>
        /// Sorts b in place by angle around m_xyzLocation and joins each point to the next, the
        /// last back to the first, so n points give n segments. When i is true, each segment gets
        /// the GUID of a parallel side in d. Of two parallel sides the nearer wins, and a tie goes
        /// to the later one. If no side is parallel, the index from the previous segment is reused
        /// (0 for the first).
        /// </summary>
        private List<RebarPiontLine> GetVPointLine(List<RebarPiont> b, List<WallLine> d, bool i = true)
        {
            SortRebarPiont(b);
            List<RebarPiontLine> l = new List<RebarPiontLine>();
            RebarPiontLine o = null;
            for (int v = 0; v < b.Count; v++)
            {
                if (v == b.Count - 1)
                {
                    o = new RebarPiontLine(b.Last(), b.First());
                    l.Add(o);
                }
                else
                {
                    o = new RebarPiontLine(b[v], b[v + 1]);
                    l.Add(o);
                }
            }
            if (i)
            {
                double x = 0, y = 0;
                int z = 0, aa = 0, aj = 0;
                for (int ak = 0; ak < l.Count; ak++)
                {
                    int al = 0;
                    for (int am = 0; am < d.Count; am++)
                    {
                        if (CommonBase.MathCal.IfParallel(l[ak].Line, d[am].cMyLine))
                        {
                            al++;
                            if (al == 1)
                            {
                                x = CommonBase.MathCal.CalDist(l[ak].Line, d[am].cMyLine); z = am;
                            }
                            else
                            {
                                y = CommonBase.MathCal.CalDist(l[ak].Line, d[am].cMyLine);
                                aa = am;
                            }
                        }
                    }
                    if (al > 1)
                    {
                        if (x < y)
                        {
                            aj = z;
                        }
                        else
                        {
                            aj = aa;
                        }
                    }
                    else
                        aj = z;
                    l[ak].HostGuId = d[aj].GUID;
                }
            }


            return l;
        }
        /// <summary>
        /// Builds lisLineOnBound as the closed chain over the current vertex points. In the wall
        /// branch it then drops each segment that does not run along a wall line of the detail:
        /// parallel within 0.1, closer than 0.1318, and with the foot of its midpoint on that wall
        /// line within 0.005. Every unmatched segment's length feeds MaxLineLong. Surviving
        /// segments copy HostGuId from a coincident point line. Vertex points that lie off every
        /// segment are removed unless they are corners, and grouping and spacing follow.
        /// </summary>
        private void GetLinesInSide(WallDetailShdw b)
        {
            lisLineOnBound = new List<RebarPiontLine>();
            RebarPiontLine rebarPiontLine = null;
            for (int i = 0; i < lisRebarVPionts.Count; i++)
            {
                if (i == lisRebarVPionts.Count - 1)
                {
                    rebarPiontLine = new RebarPiontLine(lisRebarVPionts[i], lisRebarVPionts[0]);
                    lisLineOnBound.Add(rebarPiontLine);
                }
                else
                {
                    rebarPiontLine = new RebarPiontLine(lisRebarVPionts[i], lisRebarVPionts[i + 1]);
                    lisLineOnBound.Add(rebarPiontLine);
                }
            }
            for (int j = 0; j < lisLineOnBound.Count; j++)
            {
                int k = 0;
                for (int l = 0; l < b.m_lisWallLins.Count; l++)
                {
                    CMyPoint cMyPoint2 = lisLineOnBound[j].Line.GetMidPt();
                    if (CommonBase.MathCal.IfParallel(lisLineOnBound[j].Line, b.m_lisWallLins[l].cMyLine, 0.1)
                        && CommonBase.MathCal.CalDist(lisLineOnBound[j].Line, b.m_lisWallLins[l].cMyLine, 0.001) < 0.1318
                        && CommonBase.MathCal.IfOnLine(b.m_lisWallLins[l].cMyLine, CommonBase.MathCal.Calfoot(b.m_lisWallLins[l].cMyLine, cMyPoint2, 0.001), 0.005))
                        break;

                    k++;
                    // k reaches the count only after the last wall line has failed, so this block
                    // runs once per unmatched segment. When the detail has no wall lines, the
                    // inner loop never runs and the segment is kept.
                    if (k == b.m_lisWallLins.Count)
                    {
                        MaxLineLong = Math.Max(lisLineOnBound[j].Line.GetLineLong(), MaxLineLong);
                        if (m_bBelongWall)
                        {
                            lisLineOnBound.RemoveAt(j);
                            // Stepping j back after the removal keeps the next segment from being
                            // skipped, and break leaves the wall-line loop for the removed
                            // segment.
                            j--;
                            break;
                        }
                    }
                }

            }
            foreach (RebarPiontLine c in lisLineOnBound)
            {
                foreach (RebarPiontLine c2 in lisPiontLine)
                {
                    if (CommonBase.MathCal.IfParallel(c.Line, c2.Line, 0.01) &&
                        CommonBase.MathCal.CalDist(c.Line, c2.Line, 0.001) < 0.001)
                    {
                        c.HostGuId = c2.HostGuId;
                        break;
                    }
                }
            }

            for (int l = 0; l < lisRebarVPionts.Count; l++)
            {
                bool IfOnnLine = false;
                foreach (RebarPiontLine c in lisLineOnBound)
                {
                    if (CommonBase.MathCal.IfOnLine(c.Line, lisRebarVPionts[l].point, 0.005))
                    {
                        IfOnnLine = true;
                        break;
                    }

                }
                // Corner points are kept even when no segment passes through them.
                if (!IfOnnLine && !lisRebarVPionts[l].IfCorner)
                {
                    lisRebarVPionts.RemoveAt(l);
                    l--;
                }
            }
            // Grouping and spacing need at least one segment. An empty result is only logged, and
            // the Spac rows are left as they were.
            if (lisLineOnBound.Count != 0)
            {
                GetLinesInterior();
                ReconsitituteRPointGrade();
            }
            else
            {
                LogHelper.WriteLog("求取边缘构件范围线：错误", null);
            }

        }
        /// <summary>
        /// Floors both diameters at the first entry of RebarSet.m_lisRebarDv; values already larger
        /// are kept. First throws if that list is empty.
        /// </summary>
        private void GetBarDVFormNpform()
        {
            int barD = RebarSet.m_lisRebarDv.First();
            barDCroe = Math.Max(barD, barDCroe);
            barDLry = Math.Max(barD, barDLry);
        }
        /// <summary>
        /// Takes the stirrup grades from the first GjStren entry (column) and the first ZjStren
        /// entry (wall) via m_RebarSet.GetBarG; a null or empty list gives 3. GetAsForSide fills
        /// neither list for a wall host.
        /// </summary>
        private void GetBarGFromRebarSet()
        {
            barGcolumn = GjStren != null && !GjStren.IsEmpty() ? m_RebarSet.GetBarG((int)GjStren.First()) : 3;
            barGwall = ZjStren != null && !ZjStren.IsEmpty() ? m_RebarSet.GetBarG((int)ZjStren.First()) : 3;


        }
        /// <summary>
        /// Resets PointRebarAsCross, raises every vertex point to at least barDCroe and sums
        /// GetArea over them. An exception is logged and leaves a partial sum.
        /// </summary>
        private void GetPointCrossRebarAs()
        {
            PointRebarAsCross = 0;
            try
            {

                for (int i = 0; i < lisRebarVPionts.Count; i++)
                {
                    lisRebarVPionts[i].barD = Math.Max(barDCroe, lisRebarVPionts[i].barD);
                    PointRebarAsCross += lisRebarVPionts[i].GetArea();
                }
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex.Message, null);
            }
        }
        /// <summary>
        /// Does the same raising and summing as GetPointCrossRebarAs for any list and returns the
        /// total. The points' barD values change as a side effect.
        /// </summary>
        private double GetAreaOfRebarPiont(List<RebarPiont> lstPoints)
        {
            double area = 0;
            try
            {

                for (int i = 0; i < lstPoints.Count; i++)
                {
                    lstPoints[i].barD = Math.Max(barDCroe, lstPoints[i].barD);
                    area += lstPoints[i].GetArea();
                }
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex.Message, null);
            }
            return area;
        }

        /// <summary>
        /// Adds each segment's Spac[0,1] and Spac[1,1] counts to the two counters, then turns each
        /// total into the area of that many barDLry bars. For example, 6 bars of diameter 12 give
        /// 6·π·144/4 ≈ 678.6.
        /// </summary>
        private void GetPointLineRebarAs()
        {
            for (int i = 0; i < lisLineOnBound.Count; i++)
            {
                m_iSpacCount0 += (int)lisLineOnBound[i].Spac[0, 1];
                m_iSpacCount1 += (int)lisLineOnBound[i].Spac[1, 1];
            }
            m_dSpacArea0 = m_iSpacCount0 * Math.PI * barDLry * barDLry / 4;
            m_dSpacArea1 = m_iSpacCount1 * Math.PI * barDLry * barDLry / 4;
        }
        /// <summary>
        /// Sums GetArea over the added bars that are not crossings, starting from zero.
        /// </summary>
        private void GetPointLineRebarAsOfPortrait()
        {
            PointRebarAsLine = 0;
            for (int i = 0; i < lisRebarLPionts.Count; i++)
            {
                if (!lisRebarLPionts[i].IsCross)
                    PointRebarAsLine += lisRebarLPionts[i].GetArea();
            }
        }
        /// <summary>
        /// Adds each segment's RebarPiontGrade[level] to m_iPortraitBarNum and returns the total.
        /// The field is not reset here, so repeated calls keep adding to it. An index error is
        /// logged and the running total is returned.
        /// </summary>
        private int GetPortraitBarNum(int level)
        {
            try
            {

                for (int k = 0; k < lisLineOnBound.Count; k++)
                {
                    m_iPortraitBarNum += lisLineOnBound[k].RebarPiontGrade[level];
                }
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex.Message, null);
            }
            return m_iPortraitBarNum;
        }
        /// <summary>
        /// 单侧点筋的总量小于边缘构件计算值时调整
        /// </summary>
        /// <param name="ncPformValue"></param>
        private void GetConstructionBarD(int ncPformValue, int calc)
        {
            // In the wall branch, SetForRPL lays out and sizes the bars and SetCoreRebar records
            // GradLevel from core versus other bars. In the column branch, bars are laid out from
            // the Spac row that LonePointValueInt picks and the B sides are marked. Side diameters
            // then come from asxValue and asyValue and may be raised by IfCheckBarD. Finally every
            // vertex and added bar takes the largest diameter among them, and GradLevel is
            // recorded from corner versus other bars.
            if (m_bBelongWall)
            {
                SetForRPL(ncPformValue, calc);
                SetCoreRebar(m_bBelongWall);
            }
            else
            {
                LonePointByType(LonePointValueInt(ncPformValue));
                SetAngleFromWallLine(angleValue, lisWallLineSide);
                double bvalue, dvalue;
                GetBarDForFormwork(out bvalue, out dvalue);
                if (!IfCheckBarD(ref bvalue, ref dvalue))
                {
                    UpdateBarDOfSides(bvalue, dvalue);
                }

                List<RebarPiont> lstPoint = new List<RebarPiont>();
                if (!lisRebarVPionts.IsEmpty())
                {
                    lstPoint.AddRange(lisRebarVPionts);
                }
                if (!lisRebarLPionts.IsEmpty())
                {
                    lstPoint.AddRange(lisRebarLPionts);
                }
                // The descending sort makes First the largest diameter. First throws when there
                // are neither vertex nor added bars.
                lstPoint = lstPoint.OrderByDescending((RebarPiont a) => a.barD).ToList();

                double bardValue = lstPoint.First().barD;
                foreach (RebarPiont piont in lstPoint)
                {
                    piont.barD = bardValue;
                }
                SetCoreRebar(m_bBelongWall);
            }
        }
        /// <summary>
        /// Chooses the Spac row, lays out the added bars for a wall host and sizes them. The row is
        /// LonePointValueInt(b) when IncludClmn is set and 2 otherwise; a calc other than -1
        /// switches to GetLoneByCal. For a whole member, the bars are split into core groups and
        /// sized against the first asValue, and the non-core bars get the diameter two grades below
        /// the core bar in HoopBarDTableStad. Otherwise one diameter is derived from the first
        /// asValue spread over all vertex and added bars, and their total area becomes
        /// m_dWallSideAa.
        /// </summary>
        private void SetForRPL(int b, int calc)
        {
            if (m_bIfWhole)
            {
                if (IncludClmn)
                {
                    m_iAddTpy = LonePointValueInt(b);
                }
                else
                {
                    m_iAddTpy = 2;
                }
                if (calc != -1)
                    GetLoneByCal(calc);
                else
                    LonePointByType(m_iAddTpy);

                GetWholeBarD();
                CheckBarDLongerThanColumnLine(lisRebarWholePionts, asValue.First());
                // Example: a core grade of 5 gives index 3 in HoopBarDTableStad, while grades 0
                // and 1 clamp to 0.
                int grade = RebarSet.GetGrade(barDCroe).First();

                if (grade - 2 < 0)
                    grade = 0;
                else
                    grade -= 2;
                int valueAimed = RebarSet.HoopBarDTableStad[grade];
                bool IfValueOut = false;
                barDLry = RebarSet.GetBarDTable(valueAimed, 0, out IfValueOut); if (IfValueOut)
                    m_bIFJtpstn = true;
                // Last is the non-core group from GetWholeBarD, so only those bars take barDLry.
                foreach (RebarPiont freePiont in lisRebarWholePionts.Last())
                {
                    freePiont.barD = barDLry;
                }
            }
            else
            {
                if (IncludClmn)
                {
                    m_iAddTpy = LonePointValueInt(b);
                }
                else
                {
                    m_iAddTpy = 2;
                }
                if (calc != -1)
                    GetLoneByCal(calc);
                else
                    LonePointByType(m_iAddTpy);

                if (((m_iAddTpy == 2 || m_iAddTpy == 3) || (IncludClmn)))
                {
                    int n = lisRebarLPionts.IsEmpty() ? 0 : lisRebarLPionts.Count;
                    int m = lisRebarVPionts.IsEmpty() ? 0 : lisRebarVPionts.Count;
                    m_iRebarCount = n + m;
                    // This is the diameter of one of n equal bars sharing area A, sqrt(4A/(πn)).
                    // With A = 1300 and 8 bars, 4·1300/(8π) ≈ 206.9, whose root is ≈ 14.4 before
                    // the table lookup.
                    double dValue = Math.Sqrt(4 * asValue.First() / (Math.PI * m_iRebarCount));
                    bool IfValueOut = false;
                    barDCroe = RebarSet.GetBarDTable(dValue, 0, out IfValueOut);
                    if (IfValueOut)
                        m_bIFJtpstn = true;
                    barDLry = barDCroe;
                    for (int i = 0; i < lisRebarVPionts.Count; i++)
                    {
                        lisRebarVPionts[i].barD = Math.Max(barDCroe, lisRebarVPionts[i].barD);
                    }
                    for (int i = 0; i < lisRebarLPionts.Count; i++)
                    {
                        lisRebarLPionts[i].barD = Math.Max(barDLry, lisRebarLPionts[i].barD);
                    }
                    // Both lists are summed after the raising, so m_dWallSideAa reflects the final
                    // diameters.
                    double v = GetAreaOfRebarPiont(lisRebarVPionts);
                    double v2 = GetAreaOfRebarPiont(lisRebarLPionts);
                    m_dWallSideAa = v + v2;
                }
            }
        }
        /// <summary>
        /// Maps the input to a Spac row: 1 gives 5, 2 and 3 give 4, and 4 or any other value gives
        /// 3.
        /// </summary>
        private int LonePointValueInt(int b)
        {
            int dat = 0;
            switch (b)
            {
                case 1:
                    dat = 5;
                    break;
                case 2:
                    dat = 4;
                    break;
                case 3:
                    dat = 4;
                    break;
                case 4:
                    dat = 3;
                    break;
                default:
                    dat = 3;
                    break;
            }
            return dat;
        }
        /// <summary>
        /// Finds the grade indexes of the first core bar and the first non-core bar along the
        /// segments (corner and non-corner bars when d is false) and stores their difference in
        /// GradLevel. Scanning stops once both kinds have been seen. A kind that is never found
        /// contributes 0.
        /// </summary>
        private int SetCoreRebar(bool d)
        {
            int num = 0;
            int num2 = 0;
            int num3 = 0;
            int num4 = 0;
            bool flag = false;
            foreach (RebarPiontLine v7 in lisLineOnBound)
            {
                if (flag)
                {
                    break;
                }
                foreach (RebarPiont v in v7.lisPionts)
                {
                    if (d)
                    {
                        if (v.IfCore && num3 == 0)
                        {
                            num3++;
                            num = RebarSet.GetGrade(v.barD).First();
                        }
                        else if (!v.IfCore && num4 == 0)
                        {
                            num4++;
                            num2 = RebarSet.GetGrade(v.barD).First();
                        }
                        else
                        {
                            if (num3 == 0 || num4 == 0)
                            {
                                continue;
                            }
                            flag = true;
                            break;
                        }
                    }
                    else if (v.IfCorner && num3 == 0)
                    {
                        num3++;
                        num = RebarSet.GetGrade(v.barD).First();
                    }
                    else if (!v.IfCorner && num4 == 0)
                    {
                        num4++;
                        num2 = RebarSet.GetGrade(v.barD).First();
                    }
                    else if (num3 != 0 && num4 != 0)
                    {
                        flag = true;
                        break;
                    }
                }
            }
            // Example: a core grade of 6 and a non-core grade of 4 store 2, which is also
            // returned.
            return GradLevel = num - num2;
        }
        private bool IfAngleBarsExtent(RebarPiont a, RebarPiont b, double c = 1E-3)
        {
            // Each coordinate is compared separately, so this is a square tolerance box rather
            // than a distance test.
            bool x = Math.Abs(a.point.x - b.point.x) < c;
            bool y = Math.Abs(a.point.y - b.point.y) < c;
            bool result;
            if (x && y)
            {
                result = true;
            }
            else
            {
                result = false;
            }
            return result;
        }
        /// <summary>
        /// Intersects two segments through their slopes and returns true only when the crossing
        /// lies on both within c. A vertical segment (x change under c) is handled by putting its x
        /// into the other line's equation. Two verticals, or slopes differing by less than c,
        /// return false. Example: (0,0)-(2,2) and (0,2)-(2,0) have slopes 1 and -1, so x = (2 - 0 +
        /// 0 + 0)/(1 + 1) = 1 and y = 1. cMyPoint holds the computed point even when that point
        /// lies off a segment.
        /// </summary>
        private bool CalCross(CMyLine a, CMyLine b, out CMyPoint cMyPoint, double c = 1E-3)
        {
            cMyPoint = new CMyPoint();
            double stx = a.Stx;
            double sty = a.Sty;
            double endx = a.Endx;
            double endy = a.Endy;
            double stx2 = b.Stx;
            double sty2 = b.Sty;
            double endx2 = b.Endx;
            double endy2 = b.Endy;
            double num;
            double num2;
            // c is compared with coordinate differences and with slope differences alike.
            if (Math.Abs(endx2 - stx2) < c)
            {
                if (Math.Abs(endx - stx) < c)
                {
                    return false;
                }
                num = stx2;
                num2 = sty + (num - stx) * ((endy - sty) / (endx - stx));
            }
            else if (Math.Abs(endx - stx) < c)
            {
                if (Math.Abs(endx2 - stx2) < c)
                {
                    return false;
                }
                num = stx;
                num2 = sty2 + (num - stx2) * ((endy2 - sty2) / (endx2 - stx2));
            }
            else
            {
                if (Math.Abs((endy - sty) / (endx - stx) - (endy2 - sty2) / (endx2 - stx2)) < c)
                {
                    return false;
                }
                // Solves y1 + m1(x - x1) = y2 + m2(x - x2) for x, giving x = (y2 - y1 - m2·x2 +
                // m1·x1)/(m1 - m2).
                num = (sty2 - sty - stx2 * ((endy2 - sty2) / (endx2 - stx2)) + stx * ((endy - sty) / (endx - stx))) / ((endy - sty) / (endx - stx) - (endy2 - sty2) / (endx2 - stx2));
                num2 = sty + (num - stx) * ((endy - sty) / (endx - stx));
            }
            CMyLine cMyLine = new CMyLine();
            CMyLine cMyLine2 = new CMyLine();
            cMyPoint.x = num;
            cMyPoint.y = num2;
            cMyLine.Stx = stx;
            cMyLine.Sty = sty;
            cMyLine.Endx = endx;
            cMyLine.Endy = endy;
            cMyLine2.Stx = stx2;
            cMyLine2.Sty = sty2;
            cMyLine2.Endx = endx2;
            cMyLine2.Endy = endy2;
            // Both segments must contain the point; a crossing of the infinite lines beyond either
            // end returns false.
            if (CommonBase.MathCal.IfOnLine(cMyLine, cMyPoint, c) && CommonBase.MathCal.IfOnLine(cMyLine2, cMyPoint, c))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// 扩展直线求交点（交点为无限延长的交点）
        /// </summary>
        /// <param name="a">当前墙体基线</param>
        /// <param name="b">边缘构件线</param>
        /// <param name="cMyPoint">交点</param>
        /// <param name="c"></param>
        /// <returns></returns>
        private bool CalCrossAll(CMyLine a, CMyLine b, out CMyPoint cMyPoint, double c = 1E-3)
        {
            // Uses the same line intersection as CalCross but treats a as an infinite line: the
            // result only has to lie on segment b. On parallel or double-vertical input it returns
            // false with the point left at (0, 0). GetModifyBaseLine uses it to extend the wall
            // base line to the member's sides.
            double stx = a.Stx;
            double sty = a.Sty;
            double endx = a.Endx;
            double endy = a.Endy;
            double stx2 = b.Stx;
            double sty2 = b.Sty;
            double endx2 = b.Endx;
            double endy2 = b.Endy;
            double num = 0;
            double num2 = 0;
            cMyPoint = new CMyPoint(0, 0);
            if (Math.Abs(endx2 - stx2) < c)
            {
                if (Math.Abs(endx - stx) < c)
                {
                    return false;
                }
                num = stx2;
                num2 = sty + (num - stx) * ((endy - sty) / (endx - stx));
            }
            else if (Math.Abs(endx - stx) < c)
            {
                if (Math.Abs(endx2 - stx2) < c)
                {
                    return false;
                }
                num = stx;
                num2 = sty2 + (num - stx2) * ((endy2 - sty2) / (endx2 - stx2));
            }
            else
            {
                if (Math.Abs((endy - sty) / (endx - stx) - (endy2 - sty2) / (endx2 - stx2)) < c)
                {
                    return false;
                }
                num = (sty2 - sty - stx2 * ((endy2 - sty2) / (endx2 - stx2)) + stx * ((endy - sty) / (endx - stx))) / ((endy - sty) / (endx - stx) - (endy2 - sty2) / (endx2 - stx2));
                num2 = sty + (num - stx) * ((endy - sty) / (endx - stx));
            }
            CMyPoint cMyPoint2 = cMyPoint;
            CMyLine cMyLine2 = new CMyLine();
            cMyPoint2.x = num;
            cMyPoint2.y = num2;
            cMyPoint.x = num;
            cMyPoint.y = num2;
            cMyLine2.Stx = stx2;
            cMyLine2.Sty = sty2;
            cMyLine2.Endx = endx2;
            cMyLine2.Endy = endy2;
            // Only segment b is tested, with a fixed tolerance of 1e-2 rather than c.
            if (CommonBase.MathCal.IfOnLine(cMyLine2, cMyPoint2, 1e-2))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Stores each side's length, list index (IndexOf, the first equal entry) and angle, then
        /// returns the average of the side midpoints at z = 0. Example: a square with corners (0,0)
        /// and (2,2) has midpoints (1,0), (2,1), (1,2) and (0,1), which average to (1,1). An empty
        /// list gives XYZ.Zero.
        /// </summary>
        private XYZ GetWallSideLocation(List<WallLine> lst)
        {
            foreach (WallLine l in lisWallLineSide)
            {
                l.m_dLength = l.cMyLine.GetLineLong();
                l.ID = lisWallLineSide.IndexOf(l);
                l.GetAngleToX();
            }
            m_lisMidPt = new List<XYZ>();
            XYZ xYZ = null;
            CMyPoint cMyPoint = null;
            for (int i = 0; i < lst.Count; i++)
            {
                cMyPoint = lst[i].cMyLine.GetMidPt();
                xYZ = new XYZ(cMyPoint.x, cMyPoint.y, 0.0);
                m_lisMidPt.Add(xYZ);
            }
            xYZ = XYZ.Zero;
            for (int j = 0; j < m_lisMidPt.Count; j++)
            {
                xYZ += m_lisMidPt[j];
            }
            return (m_lisMidPt.Count != 0) ? (xYZ / (double)(m_lisMidPt.Count)) : (XYZ.Zero);
        }

        /// <summary>
        /// 去除距离过近的连接线
        /// </summary>
        /// <param name="lst"></param>
        /// <returns></returns>
        private List<WallLine> CorrectLine(List<WallLine> lst)
        {
            // Collects both ends of every side, drops coinciding ends keeping the first, and sorts
            // the rest by angle. The sorted list stays local, and lst is returned as given.
            List<RebarPiont> lisPoints = new List<RebarPiont>();
            RebarPiont bar;
            RebarPiont bar2;
            CMyPoint tempP;
            CMyPoint tempP2;
            for (int i = 0; i < lst.Count; i++)
            {
                bar = new RebarPiont();
                bar2 = new RebarPiont();
                tempP = lst[i].cMyLine.GetPoint(true);
                tempP2 = lst[i].cMyLine.GetPoint(false);

                bar.point = tempP;
                bar2.point = tempP2;

                lisPoints.Add(bar);
                lisPoints.Add(bar2);
            }
            for (int i = 0; i < lisPoints.Count; i++)
            {
                for (int j = 0; j < lisPoints.Count; j++)
                {
                    if (i < j && lisPoints[i].IfSamePoint(lisPoints[j]))
                    {
                        lisPoints.RemoveAt(j);
                        j--;
                    }
                }
            }
            SortRebarPiont(lisPoints);
            return lst;
        }

        /// <summary>
        /// Measures each point's angle with GetAng818 on the line from m_xyzLocation to the point
        /// and stores it on the point, then sorts the list in place by that angle and returns it.
        /// List.Sort is not stable, so points with equal angles may come out in either order.
        /// </summary>
        private List<RebarPiont> SortRebarPiont(List<RebarPiont> b)
        {
            CMyPoint m = new CMyPoint(m_xyzLocation.X, m_xyzLocation.Y, 0);
            CMyLine l = null;
            for (int i = 0; i < b.Count; i++)
            {
                l = new CMyLine(m, b[i].point);
                b[i].Angle = CommonBase.MathCal.GetAng818(l);
            }
            b.Sort((RebarPiont x, RebarPiont y) => x.Angle.CompareTo(y.Angle));
            return b;
        }
        /// <summary>
        /// 边缘构件位置是否发生偏移
        /// </summary>
        /// <param name="lisPoints"></param>
        /// <returns></returns>
        private bool IfMove(List<RebarPiont> lisPoints)
        {
            // True when lisPoints has the same count as lisRebarVPionts and every vertex point has
            // a coinciding point in it. A difference in count gives false at once.
            if (lisPoints.Count == lisRebarVPionts.Count)
            {

                int num = 0;
                for (int i = 0; i < lisRebarVPionts.Count; i++)
                {
                    for (int j = 0; j < lisPoints.Count; j++)
                    {
                        if (lisRebarVPionts[i].IfSamePoint(lisPoints[j]))
                        {
                            num++;
                            break;
                        }
                    }
                }
                if (num == lisRebarVPionts.Count)
                {
                    return true;
                }
                return false;

            }
            return false;
        }

        /// <summary>
        /// Converts the first angleValue from degrees to radians; an empty list or a value beyond
        /// ±1e100 gives 0, and 90 gives about 1.5708. It marks as B side the first side, in
        /// wallLines order, whose AngleToX is within 0.001. The switch then makes the side two
        /// places on a B side and the two sides between not, so wallLines needs at least four
        /// entries. With no match, num stays 0 and side 0 keeps its flag. Each point line then
        /// copies IfBSide from the first side parallel to it.
        /// </summary>
        private void SetAngleFromWallLine(List<double> angleValue, List<WallLine> wallLines)
        {
            List<WallLine> list = new List<WallLine>();
            list.AddRange(wallLines);
            double value;
            int num = 0;
            if (angleValue.IsEmpty())
            {
                value = 0.0;
            }
            else if (angleValue.First() > 1E+100 || angleValue.First() < -1E+100)
            {
                value = 0.0;
            }
            else
            {
                value = angleValue.First() * Math.PI / 180.0;
            }
            list.Sort((WallLine a, WallLine b) => a.AngleToX.CompareTo(b.AngleToX));
            for (int i = 0; i < list.Count; i++)
            {
                if (Math.Abs(value - wallLines[i].AngleToX) < 0.001)
                {
                    wallLines[i].IfBSide = true;
                    num = i;
                    break;
                }
            }
            // Example: a match at index 1 makes sides 1 and 3 B sides and sides 0 and 2 not.
            switch (num)
            {
                case 0:
                    wallLines[1].IfBSide = false;
                    wallLines[2].IfBSide = true;
                    wallLines[3].IfBSide = false;
                    break;
                case 1:
                    wallLines[2].IfBSide = false;
                    wallLines[3].IfBSide = true;
                    wallLines[0].IfBSide = false;
                    break;
                case 2:
                    wallLines[3].IfBSide = false;
                    wallLines[0].IfBSide = true;
                    wallLines[1].IfBSide = false;
                    break;
                case 3:
                    wallLines[0].IfBSide = false;
                    wallLines[1].IfBSide = true;
                    wallLines[2].IfBSide = false;
                    break;
            }
            foreach (RebarPiontLine rebarPiontLine in lisPiontLine)
            {
                foreach (WallLine wallLine in wallLines)
                {
                    if (CommonBase.MathCal.IfParallel(rebarPiontLine.Line, wallLine.cMyLine, 0.001))
                    {
                        rebarPiontLine.IfBSide = wallLine.IfBSide;
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Uses the first ascValue entry as the area, or 0 when the list is empty, and takes
        /// GradeBarDTable of the snapped diameter with offset -2 as the side floor. Corner bars are
        /// raised and the side values compared only when the snapped diameter exceeds the first
        /// vertex point's diameter. Example: an area of 1257 gives sqrt(4·1257/π) ≈ 40.0 before
        /// snapping.
        /// </summary>
        private bool IfCheckBarD(ref double vD, ref double hD)
        {
            int valueIn = 0;
            if (!ascValue.IsEmpty())
            {
                valueIn = ascValue.First();
            }
            // This computes √(4A/π), the diameter of a single bar of area A, and that value is
            // then snapped to the bar table.
            double value = Math.Sqrt(4.0 * valueIn / Math.PI);
            bool flag = false;
            double num = RebarSet.GetBarDTable(value, 0, out flag);
            if (flag)
                m_bIFJtpstn = flag;
            int num2 = RebarSet.GradeBarDTable((int)num, -2);
            // lisRebarVPionts[0] must exist; its diameter stands for all vertex bars in this test.
            if (num > lisRebarVPionts[0].barD)
            {
                foreach (RebarPiont rebarPiont in lisRebarVPionts)
                {
                    if (rebarPiont.IfCorner)
                    {
                        rebarPiont.barD = num;
                    }
                }
                // Each side that needs raising is raised before returning false. The caller
                // then applies both values through UpdateBarDOfSides.
                bool raised = false;
                if (num2 > vD)
                {
                    vD = num2;
                    raised = true;
                }
                if (num2 > hD)
                {
                    hD = num2;
                    raised = true;
                }
                return !raised;
            }
            return true;
        }

        /// <summary>
        /// Column branch. Groups the side bars by B and other point lines, then sizes each family
        /// from its required area as the diameter of one of n equal bars, sqrt(4A/(nπ)). Here n is
        /// the bar count of the family's first list. Example: an asxValue of 1300 over 4 bars gives
        /// 1300·4/4 = 1300 and sqrt(1300/π) ≈ 20.3 before the table lookup. Corner bars take the
        /// larger of the two diameters and are then dropped from the side lists.
        /// </summary>
        private void GetBarDForFormwork(out double vD, out double hD)
        {
            SetRPLByPartition();
            bool flag = false;
            bool outside2 = false;
            int num = 0;
            int num2 = 0;
            // First throws if SetRPLByPartition produced no B-side list or no other-side list, so
            // the point lines must include both kinds.
            int count = lisRebarBPionts.First().Count;
            int count2 = lisRebarHPionts.First().Count;
            if (!asxValue.IsEmpty())
            {
                num = asxValue.First();
            }
            if (!asyValue.IsEmpty())
            {
                num2 = asyValue.First();
            }
            double value = (num * 4.0) / (double)count;
            double value2 = (num2 * 4.0) / (double)count2;
            double dValue = Math.Sqrt(value / Math.PI);
            double dValue2 = Math.Sqrt(value2 / Math.PI);
            vD = RebarSet.GetBarDTable(dValue, 0, out flag);
            hD = RebarSet.GetBarDTable(dValue2, 0, out outside2);
            if (flag || outside2)
                m_bIFJtpstn = true;
            // Corner bars sit on both families, so they take the larger of the two diameters.
            double num3 = Math.Max(vD, hD);
            foreach (List<RebarPiont> list in lisRebarBPionts)
            {
                foreach (RebarPiont rebarPiont in list)
                {
                    rebarPiont.barD = vD;
                }
            }
            foreach (List<RebarPiont> list2 in lisRebarHPionts)
            {
                foreach (RebarPiont rebarPiont2 in list2)
                {
                    rebarPiont2.barD = hD;
                }
            }

            foreach (RebarPiont rebarPiont in lisRebarVPionts)
            {
                if (rebarPiont.IfCorner)
                {
                    rebarPiont.barD = num3;
                }
            }

            foreach (List<RebarPiont> list3 in lisRebarBPionts)
            {
                for (int i = 0; i < list3.Count; i++)
                {
                    // Corners are removed and the index is stepped back, so a corner that
                    // immediately follows a removed corner is also removed.
                    if (list3[i].IfCorner)
                    {
                        list3.RemoveAt(i);
                        i--;
                    }
                }
            }
            foreach (List<RebarPiont> list4 in lisRebarHPionts)
            {
                for (int j = 0; j < list4.Count; j++)
                {
                    if (list4[j].IfCorner)
                    {
                        list4.RemoveAt(j);
                        j--;
                    }
                }
            }

        }

        /// <summary>
        /// For each point line, collects the bars of all segments lying on it within 0.001 and
        /// removes coinciding duplicates. It then files the list under B sides or other sides
        /// according to the line's IfBSide. The lists hold the same RebarPiont objects as the
        /// segments, so diameters set through them show on the segments.
        /// </summary>
        private void SetRPLByPartition()
        {
            lisRebarBPionts = new List<List<RebarPiont>>();
            lisRebarHPionts = new List<List<RebarPiont>>();
            List<RebarPiont> list = null;
            List<RebarPiont> list2 = null;
            foreach (RebarPiontLine rebarPiontLine in lisPiontLine)
            {
                list = new List<RebarPiont>();
                list2 = new List<RebarPiont>();
                if (rebarPiontLine.IfBSide)
                {
                    foreach (RebarPiontLine rebarPiontLine2 in lisLineOnBound)
                    {
                        foreach (RebarPiont rebarPiont in rebarPiontLine2.lisPionts)
                        {
                            if (CommonBase.MathCal.GetDist(rebarPiontLine.Line, rebarPiont.point) < 0.001)
                            {
                                list.Add(rebarPiont);
                            }
                        }
                    }
                    DeleteCoincidePiont(list);
                    lisRebarBPionts.Add(list);
                }
                else
                {
                    foreach (RebarPiontLine rebarPiontLine3 in lisLineOnBound)
                    {
                        foreach (RebarPiont rebarPiont2 in rebarPiontLine3.lisPionts)
                        {
                            if (CommonBase.MathCal.GetDist(rebarPiontLine.Line, rebarPiont2.point) < 0.001)
                            {
                                list2.Add(rebarPiont2);
                            }
                        }
                    }

                    DeleteCoincidePiont(list2);
                    lisRebarHPionts.Add(list2);
                }
            }
        }

        /// <summary>
        /// Removes each later point that coincides with an earlier one, keeping the first of each
        /// cluster. Stepping j back keeps the scan from skipping an element.
        /// </summary>
        private void DeleteCoincidePiont(List<RebarPiont> lst)
        {
            for (int i = 0; i < lst.Count; i++)
            {
                for (int j = 0; j < lst.Count; j++)
                {
                    if (i < j && lst[i].IfSamePoint(lst[j]))
                    {
                        lst.RemoveAt(j);
                        j--;
                    }
                }
            }
        }

        /// <summary>
        /// Takes the first bar of each family's first list as that family's current diameter. The
        /// whole family is raised only when that diameter is below the requested value. Both first
        /// lists must be non-empty.
        /// </summary>
        private void UpdateBarDOfSides(double vD, double hD)
        {
            double bBarD = lisRebarBPionts.First().First().barD;
            double hBarD = lisRebarHPionts.First().First().barD;
            if (bBarD < vD)
            {
                foreach (List<RebarPiont> list in lisRebarBPionts)
                {
                    foreach (RebarPiont rebarPiont in list)
                    {
                        rebarPiont.barD = vD;
                    }
                }
            }
            if (hBarD < hD)
            {
                foreach (List<RebarPiont> list2 in lisRebarHPionts)
                {
                    foreach (RebarPiont rebarPiont2 in list2)
                    {
                        rebarPiont2.barD = hD;
                    }
                }
            }
        }

        /// <summary>
        /// 分边缘构件范围线计算并计算先满足箍筋，在将其加入临时退出暗柱。
        /// </summary>
        private void GetWholeBarD()
        {
            // Sorts bars into four groups: [0] core bars near the first free-end side, [1] core
            // bars near later free-end sides, [2] core bars near other short sides when IncludClmn
            // is off, and [3] every segment bar not marked core. Grouping happens only for a whole
            // member; otherwise only [3] is filled. Each reach is a fixed distance, except that a
            // base line longer than m_maxL widens the free-end reach and adds MaxLineLong to the
            // other. A bar near two sides joins each group it qualifies for, and range boxes come
            // from the first three groups when non-empty.
            lisRebarWholePionts = new List<List<RebarPiont>>();
            List<RebarPiont> b2 = new List<RebarPiont>();
            List<RebarPiont> b3 = new List<RebarPiont>();
            List<RebarPiont> b4 = new List<RebarPiont>();
            List<RebarPiont> b5 = new List<RebarPiont>();
            lisRebarWholePionts.Add(b2);
            lisRebarWholePionts.Add(b3);
            lisRebarWholePionts.Add(b4);
            lisRebarWholePionts.Add(b5);
            if (m_bIfWhole)
            {
                int num = 0;
                double value = 0, value2 = 0;
                // The wider reach applies when m_dBaseLinelong exceeds m_maxL by at least 0.01.
                if (!(m_dBaseLinelong - m_maxL < 0.01))
                {

                    value = 1.1482939632545932;
                    value2 = 0.16404199475065617 + MaxLineLong;

                }
                else
                {
                    value = 0.16404199475065617;
                    value2 = 0.16404199475065617;
                }
                //判断哪些点属于边缘构件核心区
                for (int i = 0; i < lisWallLineSide.Count; i++)
                {
                    if (!lisWallLineSide[i].IfLSide)
                    {
                        //当前墙体侧边缘构件宽度内其他侧在编辑中未退出墙体，把此范围内计算点纳入边缘构件核心区
                        if (lisWallLineSide[i].IfFreeEnd)
                        {
                            num++;
                            for (int j = 0; j < lisRebarLPionts.Count; j++)
                            {
                                if (CommonBase.MathCal.GetDist(lisWallLineSide[i].cMyLine, lisRebarLPionts[j].point) < value)
                                {
                                    lisRebarLPionts[j].IfCore = true;
                                    if (num == 1)
                                    {
                                        b2.Add(lisRebarLPionts[j]);
                                    }
                                    else
                                    {
                                        b3.Add(lisRebarLPionts[j]);
                                    }
                                }
                            }
                            for (int k = 0; k < lisRebarVPionts.Count; k++)
                            {
                                if (CommonBase.MathCal.GetDist(lisWallLineSide[i].cMyLine, lisRebarVPionts[k].point) < value)
                                {
                                    lisRebarVPionts[k].IfCore = true;
                                    if (num == 1)
                                    {
                                        b2.Add(lisRebarVPionts[k]);
                                    }
                                    else
                                    {
                                        b3.Add(lisRebarVPionts[k]);
                                    }
                                }
                            }
                        }
                        else if (!IncludClmn)
                        {
                            for (int j = 0; j < lisRebarLPionts.Count; j++)
                            {
                                if (CommonBase.MathCal.GetDist(lisWallLineSide[i].cMyLine, lisRebarLPionts[j].point) < value2)
                                {
                                    lisRebarLPionts[j].IfCore = true;
                                    b4.Add(lisRebarLPionts[j]);
                                }
                            }
                            for (int k = 0; k < lisRebarVPionts.Count; k++)
                            {
                                if (CommonBase.MathCal.GetDist(lisWallLineSide[i].cMyLine, lisRebarVPionts[k].point) < value2)
                                {
                                    lisRebarVPionts[k].IfCore = true;
                                    b4.Add(lisRebarVPionts[k]);
                                }

                            }
                        }
                    }
                }
            }

            //把不在核心区的点筋存放到b5中
            Dictionary<string, RebarPiont> dictPoint = new Dictionary<string, RebarPiont>();
            // Entries are keyed by GUID, so a bar shared by two segments enters the non-core group
            // once.
            for (int i = 0; i < lisLineOnBound.Count; i++)
            {
                for (int j = 0; j < lisLineOnBound[i].lisPionts.Count; j++)
                {
                    if (!lisLineOnBound[i].lisPionts[j].IfCore && !dictPoint.ContainsKey(lisLineOnBound[i].lisPionts[j].GUID))
                    {
                        dictPoint.Add(lisLineOnBound[i].lisPionts[j].GUID, lisLineOnBound[i].lisPionts[j]);
                    }
                }
            }
            foreach (var item in dictPoint.Values)
            {
                b5.Add(item);
            }
            litRngBoxes = new List<IndRngBox>();
            IndRngBox indRngBox = null;
            // Only the three core groups get range boxes.
            for (int i = 0; i < 3; i++)
            {
                if (!lisRebarWholePionts[i].IsEmpty())
                {
                    indRngBox = new IndRngBox(lisRebarWholePionts[i]);
                    litRngBoxes.Add(indRngBox);
                }
            }
        }

        /// <summary>
        /// For a whole member, each core group is sized with CheckLinesLongerThanColumnLine against
        /// the full target area d. The largest result is applied to every bar in all four groups,
        /// and the area and count of the three core groups are stored. Otherwise the target area is
        /// the vertex plus added area, or the non-core group's area when that group has bars.
        /// SetForRPL later resets the non-core group to barDLry.
        /// </summary>
        private void CheckBarDLongerThanColumnLine(List<List<RebarPiont>> b, double d)
        {
            if (m_bIfWhole)
            {
                double value = 0;
                double value2 = 0;
                double value3 = 0;
                double num = CheckLinesLongerThanColumnLine(b[0], d);
                value = CheckLinesLongerThanColumnLine(b[1], d);
                value2 = CheckLinesLongerThanColumnLine(b[2], d);
                value3 = Math.Max(num, value);
                value3 = Math.Max(value3, value2);

                foreach (List<RebarPiont> list in b)
                {
                    foreach (RebarPiont rebarPiont in list)
                    {
                        rebarPiont.barD = value3;
                    }
                }
                m_dWallSideAa = GetAreaOfRebarPiont(b[0]) + GetAreaOfRebarPiont(b[1]) + GetAreaOfRebarPiont(b[2]);
                m_iRebarCount = b[0].Count + b[1].Count + b[2].Count;
            }
            else
            {
                m_dWallSideAa = PointRebarAsCross + PointRebarAsLine;
                if (!b[3].IsEmpty())
                {
                    m_dWallSideAa = GetAreaOfRebarPiont(b[3]);
                }
                m_iRebarCount = b[3].Count;
            }
        }
        /// <summary>
        /// Computes the diameter needed if lst alone carried valuePform, sqrt(4A/(πn)). It is
        /// snapped to the table only when it exceeds the group's first bar; otherwise that bar's
        /// diameter is kept. The result is stored in barDCroe and returned, and a null or empty
        /// list returns barDCroe unchanged. Example: 1300 over 6 bars gives sqrt(4·1300/(6π)) ≈
        /// 16.6.
        /// </summary>
        private double CheckLinesLongerThanColumnLine(List<RebarPiont> lst, double valuePform)
        {
            double num = 0;
            if (lst != null && !lst.IsEmpty())
            {

                num = Math.Sqrt((4.0 * valuePform) / (Math.PI * lst.Count));
                bool IfOut = false;
                barDCroe = num > lst.First().barD ? RebarSet.GetBarDTable(num, 0, out IfOut) : lst.First().barD;
                if (IfOut)
                    m_bIFJtpstn = true;
            }
            return barDCroe;
        }
        /// <summary>
        /// 水平多矩阵形式点筋总量。
        /// </summary>
        private void ItetratorEC_Prm()
        {
            // Picks the added-bar row from how far the vertex area falls short of the first
            // asValue entry: row 0 if the row-1 spacing bars close the gap, row 1 if the row-0
            // bars do, and row 2 otherwise. Example: a vertex area of 1200 against a target of
            // 1300 gives -100. With 50 from row 1 and 200 from row 0, -50 fails and 100 passes, so
            // the result is row 1.
            double totalLans = asValue.IsEmpty() ? 0 : asValue.First();
            double xPrmSum = PointRebarAsCross - totalLans;
            double yPrmSum = xPrmSum + m_dSpacArea1;
            double hPrmSum = xPrmSum + m_dSpacArea0;
            if (yPrmSum > 0)
            {
                m_iAddTpy = 0;
            }
            else if (hPrmSum > 0)
            {
                m_iAddTpy = 1;
            }
            else
            {
                m_iAddTpy = 2;
            }
        }

        /// <summary>
        /// 在此内部筋的面积大于0时启动迭代
        /// </summary>
        private bool GetPC_Prm(out double P_Prm, out int totalLans, out int recommend)
        {
            // Computes the deficit of m_dWallSideAa over the vertex and added areas. When it is
            // positive, returns true with the number of barDLry bars that cover it, rounded up,
            // and a recommendation of ceil(sqrt(4·deficit/π/m_iPortraitBarNum) + barDLry²).
            // Example: a deficit of 300 with barDLry 10 needs 300/78.54 ≈ 3.82, so 4 bars.
            // Otherwise both counts are 0.
            double asCross = PointRebarAsCross;
            double asLine = PointRebarAsLine;
            double targetValue = m_dWallSideAa;
            double rebarSumAs = asCross + asLine;
            P_Prm = targetValue - rebarSumAs;
            totalLans = 0;
            recommend = 0;
            if (P_Prm > 0)
            {
                totalLans = (int)Math.Ceiling(P_Prm / (Math.PI * barDLry * barDLry / 4));
                recommend = (int)Math.Ceiling((Math.Sqrt((P_Prm * 4) / Math.PI / m_iPortraitBarNum) + barDLry * barDLry));
                return true;
            }
            return false;
        }

        /// <summary>
        /// 转角高度为150及以下时，
        /// </summary>
        /// <param name="num"></param>
        /// <returns></returns>
        private int RefineYebaValue(int num)
        {
            // Clamps a requested bar count between the two spacing totals and picks the matching
            // row. A count up to the row-1 total uses that total and row 0, a count above the
            // row-0 total uses that total and row 2, and anything between keeps num and uses row
            // 1. Example with totals 4 and 8: 3 gives 4, 9 gives 8, and 6 gives 6.
            if (num <= m_iSpacCount1)
            {
                m_iPortraitBarNum = m_iSpacCount1;
                m_iAddTpy = 0;
            }
            else if (num > m_iSpacCount0)
            {
                m_iPortraitBarNum = m_iSpacCount0;
                m_iAddTpy = 2;
            }
            else
            {
                m_iAddTpy = 1;
                m_iPortraitBarNum = num;
            }
            return m_iPortraitBarNum;
        }
        /// <summary>
        /// 获取点筋、竖线对，保存在lisPiontPair
        /// </summary>
        private void GetRebarCrossLineOfPointPair()
        {
            // Sorts each segment's bars by distance from the segment start. Then, for every pair
            // of segments in the same non-negative group, it stores their bars side by side in a
            // 2×n array, where n is the longer count and the shorter row is padded with null.
            // Example: 3 and 5 bars give a 2×5 array whose first row has null in its last two
            // slots. Negative-group segments are never paired.
            XYZ sPt = null;
            XYZ ePt = null;
            RebarPiont[,] pt = null;
            lisPiontPair = new List<RebarPiont[,]>();
            for (int i = 0; i < lisLineOnBound.Count; i++)
            {
                sPt = new XYZ(lisLineOnBound[i].Line.Stx, lisLineOnBound[i].Line.Sty, 0);
                foreach (var item in lisLineOnBound[i].lisPionts)
                {
                    ePt = new XYZ(item.point.x, item.point.y, 0);
                    item.DisOfst = sPt.DistanceTo(ePt);
                }
                lisLineOnBound[i].lisPionts.Sort((x, y) => x.DisOfst.CompareTo(y.DisOfst));
            }
            for (int k = 0; k < lisLineOnBound.Count; k++)
            {
                for (int i = 0; i < lisLineOnBound.Count; i++)
                {
                    if (k < i && lisLineOnBound[k].GroupId >= 0
                        && lisLineOnBound[k].GroupId == lisLineOnBound[i].GroupId)
                    {
                        int maxCount = Math.Max(lisLineOnBound[k].lisPionts.Count, lisLineOnBound[i].lisPionts.Count);
                        pt = new RebarPiont[2, maxCount];
                        for (int j = 0; j < maxCount; j++)
                        {
                            pt[0, j] = j < lisLineOnBound[k].lisPionts.Count ? lisLineOnBound[k].lisPionts[j] : null;
                            pt[1, j] = j < lisLineOnBound[i].lisPionts.Count ? lisLineOnBound[i].lisPionts[j] : null;
                        }
                        lisPiontPair.Add(pt);
                    }
                }
            }

        }
        /// <summary>
        /// 根据调整结果增加点筋
        /// </summary>
        private void GetLoneByCal(int type)
        {
            // Type 1 first lays out crossing bars. Every type then rebuilds the point pairs from
            // whatever bars the segments hold.
            if (type == 1)
            {
                GetCrossLoneNodes();

            }
            GetRebarCrossLineOfPointPair();

        }
        /// <summary>
        /// 退出墙体选择构造过渡方式Ⅰ
        /// </summary>
        private void GetCrossLoneNodes()
        {
            // Rebuilds the added bars on segments longer than a fixed length, using GetAddLPt with
            // fixed arguments; shorter segments add nothing. Non-crossing bars get barDLry, and
            // every bar on a processed segment gets the stirrup grade of its host type.
            lisRebarLPionts = new List<RebarPiont>();
            for (int i = 0; i < lisLineOnBound.Count; i++)
            {
                if (lisLineOnBound[i].LineLong <= 0.6561679790026247)
                    continue;
                else
                {
                    //将转角点筋转成交叉点筋交叉线加入集合
                    lisLineOnBound[i].GetAddLPt(2, 100, false, false, false);
                    for (int j = 0; j < lisLineOnBound[i].lisPionts.Count; j++)
                    {
                        if (!lisLineOnBound[i].lisPionts[j].IsCross)
                        {
                            lisLineOnBound[i].lisPionts[j].barD = barDLry;
                            lisRebarLPionts.Add(lisLineOnBound[i].lisPionts[j]);
                        }


                        lisLineOnBound[i].lisPionts[j].barG = m_bBelongWall ? barGwall : barGcolumn;
                    }
                }
            }
        }


        /// <summary>
        /// 根据表格内容生成新线段形成点筋
        /// </summary>
        private void LonePointByType(int type)
        {
            // Only rows 0 to 5 are accepted; any other type leaves lisRebarLPionts and the
            // segments unchanged. Each segment adds bars using its own count Spac[type,1], spacing
            // Spac[type,0] and GrpLOfIncrse[type]. Non-crossing bars then take barDLry, all bars
            // take the stirrup grade, and the point pairs are rebuilt at the end.
            if (type >= 0 && type < 6)
            {
                lisRebarLPionts = new List<RebarPiont>();
                for (int i = 0; i < lisLineOnBound.Count; i++)
                {

                    lisLineOnBound[i].GetAddLPt((int)lisLineOnBound[i].Spac[type, 1], lisLineOnBound[i].Spac[type, 0],
                        m_bBelongWall, lisLineOnBound[i].GrpLOfIncrse[type], m_bAddPoint300);
                    for (int j = 0; j < lisLineOnBound[i].lisPionts.Count; j++)
                    {
                        if (!lisLineOnBound[i].lisPionts[j].IsCross)
                        {
                            lisLineOnBound[i].lisPionts[j].barD = barDLry; lisRebarLPionts.Add(lisLineOnBound[i].lisPionts[j]);
                        }
                        lisLineOnBound[i].lisPionts[j].barG = m_bBelongWall ? barGwall : barGcolumn;

                    }
                }
                GetRebarCrossLineOfPointPair();
            }

        }

        /// <summary>
        /// 用 构造方式 产生的交叉线生成点筋
        /// </summary>
        private void LonePointByType()
        {
            // Does the same layout as the typed overload, fixed to row 1, without rebuilding the
            // point pairs.
            lisRebarLPionts = new List<RebarPiont>();
            for (int i = 0; i < lisLineOnBound.Count; i++)
            {
                lisLineOnBound[i].GetAddLPt((int)lisLineOnBound[i].Spac[1, 1], lisLineOnBound[i].Spac[1, 0],
                    m_bBelongWall, lisLineOnBound[i].GrpLOfIncrse[1], m_bAddPoint300);

                for (int j = 0; j < lisLineOnBound[i].lisPionts.Count; j++)
                {
                    if (!lisLineOnBound[i].lisPionts[j].IsCross)
                    {
                        lisLineOnBound[i].lisPionts[j].barD = barDLry; lisRebarLPionts.Add(lisLineOnBound[i].lisPionts[j]);
                    }

                    lisLineOnBound[i].lisPionts[j].barG = m_bBelongWall ? barGwall : barGcolumn;

                }
            }
        }
        /// <summary>
        /// 过渡区构造方式Ⅲ
        /// </summary>
        private void LonePointByType_Ptrait()
        {
            // Does the same layout fixed to row 2. It does not set barD, so added bars keep
            // whatever diameter they already carry.
            lisRebarLPionts = new List<RebarPiont>();
            for (int i = 0; i < lisLineOnBound.Count; i++)
            {
                lisLineOnBound[i].GetAddLPt((int)lisLineOnBound[i].Spac[2, 1], lisLineOnBound[i].Spac[2, 0],
                    m_bBelongWall, lisLineOnBound[i].GrpLOfIncrse[2], m_bAddPoint300);

                for (int j = 0; j < lisLineOnBound[i].lisPionts.Count; j++)
                {
                    if (!lisLineOnBound[i].lisPionts[j].IsCross)
                    {
                        lisRebarLPionts.Add(lisLineOnBound[i].lisPionts[j]);
                    }
                    lisLineOnBound[i].lisPionts[j].barG = m_bBelongWall ? barGwall : barGcolumn;
                }
            }
        }

        /// <summary>
        /// 调整构造间距
        /// </summary>
        private void ReconsitituteRPointGrade()
        {
            // Recomputes row 2 of each segment's Spac table from a 200 mm pitch, then flags, per
            // group, the segments whose counts exceed the group reference. A long side in a
            // non-negative group gets round((L - GroupLongOf)/pitch) - 1, plus
            // round(GroupLongOf/pitch) when GroupLongOf is positive. Other segments get
            // round(L/pitch) - 1. Rounding is away from zero, so 2.5 becomes 3.
            double minLx = HYCodeBase.Math.UnitUtility.MMToFeet(200);
            double tReb = 0, sReb = 0, pReb = 0, pbReb = 0, plReb = 0, ptReb = 0;
            double value = 0;
            List<Twin<int, int>> lstCount = lisLineOnBound.GroupBy(rpl => rpl.GroupId).Select(grp => new Twin<int, int>(grp.Key, grp.Count())).ToList();
            for (int k = 0; k < lstCount.Count; k++)
            {
                for (int i = 0; i < lisLineOnBound.Count; i++)
                {
                    value = Math.Round(lisLineOnBound[i].LineLong, 4);
                    if (lstCount[k].First() == lisLineOnBound[i].GroupId)
                    {
                        //边缘构件组内，位于边缘构件中作为墙体侧边进入边缘构件
                        if (lisLineOnBound[i].IfLSide && lisLineOnBound[i].GroupId >= 0)
                        {
                            //原来构造间距=墙体长度/构造间距个数 
                            lisLineOnBound[i].Spac[2, 1] = (int)Math.Round((value - lisLineOnBound[i].GroupLongOf) / minLx, MidpointRounding.AwayFromZero) - 1;
                            //侧边墙体长度是否大于构造间距墙体长度
                            if (lisLineOnBound[i].GroupLongOf > 0)
                            {
                                lisLineOnBound[i].Spac[2, 1] += (int)Math.Round((lisLineOnBound[i].GroupLongOf / minLx), MidpointRounding.AwayFromZero);
                            }
                            else
                            {
                                // Zero bars give a spacing of 0 rather than L/1. This side's
                                // spacing rows are then copied to every segment in its group, so
                                // the group shares one spacing.
                                pReb = lisLineOnBound[i].Spac[2, 1] == 0 ? 0 : value / (lisLineOnBound[i].Spac[2, 1] + 1);
                                tReb = lisLineOnBound[i].Spac[0, 0];
                                pbReb = lisLineOnBound[i].Spac[3, 0];
                                plReb = lisLineOnBound[i].Spac[4, 0];
                                ptReb = lisLineOnBound[i].Spac[5, 0];
                                sReb = lisLineOnBound[i].Spac[1, 0];
                                //修改墙边参数
                                foreach (var item in lisLineOnBound)
                                {
                                    if (lstCount[k].First() == item.GroupId)
                                    {
                                        {
                                            item.Spac[0, 0] = tReb;
                                            item.Spac[3, 0] = pbReb;
                                            item.Spac[4, 0] = plReb;
                                            item.Spac[5, 0] = ptReb;
                                            item.Spac[1, 0] = sReb;
                                            item.Spac[2, 0] = pReb;
                                        }
                                    }
                                }
                            }
                        }
                        else
                        {
                            //对边缘构件进行构造
                            lisLineOnBound[i].Spac[2, 1] = (int)Math.Round((value / minLx), MidpointRounding.AwayFromZero) - 1;

                            pReb = lisLineOnBound[i].Spac[2, 1] == 0 ? 0 : value / (lisLineOnBound[i].Spac[2, 1] + 1);
                            tReb = lisLineOnBound[i].Spac[0, 0];
                            pbReb = lisLineOnBound[i].Spac[3, 0];
                            plReb = lisLineOnBound[i].Spac[4, 0];
                            ptReb = lisLineOnBound[i].Spac[5, 0];
                            sReb = lisLineOnBound[i].Spac[1, 0];
                            lisLineOnBound[i].Spac[0, 0] = tReb;
                            lisLineOnBound[i].Spac[3, 0] = pbReb;
                            lisLineOnBound[i].Spac[4, 0] = plReb;
                            lisLineOnBound[i].Spac[5, 0] = ptReb;
                            lisLineOnBound[i].Spac[1, 0] = sReb;
                            lisLineOnBound[i].Spac[2, 0] = pReb;
                        }
                    }
                }
            }

            // Second pass: for each group a reference count per row is derived with Math.Min over
            // the group's segments. GrpLOfIncrse[r] is set true on each segment whose row-r count
            // exceeds that reference, and a zero reference leaves the flag false. The layout
            // methods pass these flags to GetAddLPt.
            for (int k = 0; k < lstCount.Count; k++)
            {
                double reb1st = 0, pbReb1st = 0, plReb1st = 0, ptReb1st = 0, bReb1st = 0, hReb1st = 0;
                double tReb2ed = 0, pbReb2ed = 0, plReb2ed = 0, ptReb2ed = 0, sReb2ed = 0, pReb2ed = 0;
                int j = 0;

                if (lstCount[k].Second() >= 1)
                {
                    for (int i = 0; i < lisLineOnBound.Count; i++)//找到一类组里最小的构造间距
                    {
                        if (lstCount[k].First() == lisLineOnBound[i].GroupId)
                        {
                            j++;
                            if (j == 1)
                            {
                                tReb = lisLineOnBound[i].Spac[0, 1];
                                pbReb = lisLineOnBound[i].Spac[3, 1];
                                plReb = lisLineOnBound[i].Spac[4, 1];
                                ptReb = lisLineOnBound[i].Spac[5, 1];
                                sReb = lisLineOnBound[i].Spac[1, 1];
                                pReb = lisLineOnBound[i].Spac[2, 1];
                            }
                            tReb2ed = Math.Min(tReb, lisLineOnBound[i].Spac[0, 1]);
                            pbReb = pbReb2ed = Math.Min(pbReb, lisLineOnBound[i].Spac[3, 1]);
                            plReb = plReb2ed = Math.Min(plReb, lisLineOnBound[i].Spac[4, 1]);
                            ptReb = ptReb2ed = Math.Min(ptReb, lisLineOnBound[i].Spac[5, 1]);
                            sReb2ed = Math.Min(sReb, lisLineOnBound[i].Spac[1, 1]);
                            pReb2ed = Math.Min(pReb, lisLineOnBound[i].Spac[2, 1]);
                        }
                    }
                    foreach (var item in lisLineOnBound)
                    {
                        if (lstCount[k].First() == item.GroupId)
                        {
                            reb1st = item.Spac[0, 1];
                            pbReb1st = item.Spac[3, 1];
                            plReb1st = item.Spac[4, 1];
                            ptReb1st = item.Spac[5, 1];
                            //修改构造间距
                            bReb1st = item.Spac[1, 1];
                            hReb1st = item.Spac[2, 1];

                            // Example: with a row-0 reference of 2, a segment with 4 bars is
                            // flagged true and one with 2 bars false.
                            item.GrpLOfIncrse[0] = tReb2ed == 0 || (reb1st - tReb2ed) <= 0 ? false : true;
                            item.GrpLOfIncrse[1] = sReb2ed == 0 || (bReb1st - sReb2ed) <= 0 ? false : true;
                            item.GrpLOfIncrse[2] = pReb2ed == 0 || (hReb1st - pReb2ed) <= 0 ? false : true;
                            item.GrpLOfIncrse[3] = pbReb2ed == 0 || (pbReb1st - pbReb2ed) <= 0 ? false : true;
                            item.GrpLOfIncrse[4] = plReb2ed == 0 || (plReb1st - plReb2ed) <= 0 ? false : true;
                            item.GrpLOfIncrse[5] = ptReb2ed == 0 || (ptReb1st - ptReb2ed) <= 0 ? false : true;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// 合墙非构造边缘构件拉筋计算判定条件得出分情况调整
        /// </summary>
        /// <param name="ifCnstrctnElmnt"></param>
        /// <returns></returns>
        private bool GetAdd300(bool ifCnstrctnElmnt)
        {
            // Turns m_bAddPoint300 on from RebarSet.SWall001001, reading m_bYZ300 for a constraint
            // member and m_bGZ300 otherwise. It never turns the flag off.
            if (ifCnstrctnElmnt && RebarSet.SWall001001.m_bYZ300)
            {
                m_bAddPoint300 = true;
            }
            else if (!ifCnstrctnElmnt && RebarSet.SWall001001.m_bGZ300)
            {
                m_bAddPoint300 = true;
            }
            return m_bAddPoint300;
        }
        /// <summary>
        /// 当为非构造边缘构件时
        /// 调整点筋小于墙体调整
        /// </summary>
        /// <param name="order"></param>
        /// <returns></returns>
        private bool IFYJstrip(out bool order)
        {
            // Tries the adjustments in order and stops at the first that succeeds: first raise
            // barDLry while it is below barDCroe, then raise barDCroe. order is true when an
            // adjustment succeeded and false when none did.
            order = true;
            if (AdjustExtentCompare(1))
            {
                return true;
            }
            else if (AdjustThickDiam(2))
            {
                return true;
            }
            else if (AdjustThickDiam(1))
            {
                return true;
            }
            else
            {
                order = false;
                return false;
            }
        }
        /// <summary>
        /// 主筋调直径
        /// </summary>
        /// <param name="a"></param>
        /// <returns></returns>
        private bool AdjustThickDiam(int a)
        {
            // Replaces barDCroe with the value GetBarDTable returns for mode 1, but only when
            // barDCroe is non-zero and at least barDLry; otherwise it returns false and leaves
            // barDCroe as it is. The lookup runs before the test either way.
            bool b = false;
            double t = RebarSet.GetBarDTable(barDCroe, 1, out b);
            if (barDCroe == 0 || barDCroe < barDLry)
            {
                return false;
            }
            else
            {
                barDCroe = t;
                return true;
            }
        }
        /// <summary>
        /// 拉筋调直径
        /// </summary>
        /// <param name="a"></param>
        /// <returns></returns>
        private bool AdjustExtentCompare(int a)
        {
            // Replaces barDLry with its mode-1 table value only while barDCroe is non-zero and
            // strictly above barDLry, so equal diameters stop this step.
            bool b = false;
            double t = RebarSet.GetBarDTable(barDLry, 1, out b);
            if (barDCroe == 0 || barDCroe <= barDLry)
            {
                return false;
            }
            else
            {
                barDLry = t;
                return true;
            }
        }
        /// <summary>
        /// 由根数增大调用
        /// </summary>
        private int GetAdjustNum()
        {
            // Raises the added-bar count level by level until the added area closes the gap to
            // m_dWallSideAa. Each pass scans levels 1 to 15, recomputing PointRebarAsLine and the
            // deficit whenever GetPortraitBarNum returns a new count, and stops scanning once the
            // deficit is covered. After each pass barDLry steps to its mode-1 table value. If it
            // then exceeds barDCroe, barDCroe steps above it and the vertex area is recomputed.
            // Returns the last level scanned.
            int fwdNum = GetPortraitBarNum(0);
            int bckNum = 0;
            //内部筋面积差值
            double dat = 1;
            int endLop = 0;
            while (dat > 0)
            {
                endLop = 0;
                for (int i = 1; i < 16; i++)
                {
                    endLop = i;
                    bckNum = GetPortraitBarNum(i);
                    if (bckNum != fwdNum)
                    {
                        fwdNum = bckNum;
                        PointRebarAsLine = fwdNum * Math.PI * barDLry * barDLry / 4;
                        dat = m_dWallSideAa - PointRebarAsCross - PointRebarAsLine;
                        if (dat <= 0)
                        {
                            break;
                        }
                    }
                }
                bool outValue = false;
                // This step also runs in the pass that covers the deficit, before the loop
                // condition is checked again.
                barDLry = RebarSet.GetBarDTable(barDLry, 1, out outValue);
                if (barDLry > barDCroe)
                {
                    barDCroe = RebarSet.GetBarDTable(barDLry, 1, out outValue);
                    GetPointCrossRebarAs();
                }
            }
            return endLop;
        }
    }
}
