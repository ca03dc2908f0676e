/*
 * Counts and measures the rebar of one wall family instance from its parameters, and replaces an
 * unreinforced wall with a new one. GetTypesForceRebarDia_Cnt, the two view-volume methods and
 * GetCoreRangeArea each read lengths and diameters from the instance and turn spans into bar
 * counts through the private Get…RebarCnt helpers, which all feed the inherited GetRebarCnt.
 * GetSecViewLayoutTypeV also adds main-bar volumes to the inherited m_dV3 field. ChangeWallShape
 * must run CheckWallellipseCenter before CheckWallTypeName: they set the position, direction and
 * m_bIsT fields that it then passes to TypeZRebarInfoManager.CreatZWall before deleting the old
 * element.
 */
using Autodesk.Revit.DB;
using CommonBase;
using WelviVio.Revit;
using HYRGeometry;
using System;
using System.Collections.Generic;

namespace WallDesign.WallRebarInfoCheck
{
    /// <summary>
    /// Holds per-wall state in instance fields that only ChangeWallShape and its two helpers write.
    /// The counting and volume methods read everything from the FamilyInstance they are given.
    /// </summary>
    public class TypeSimilyFRebarInfoManager : TypesRebarBaseInfo
    {
        /// <summary>
        /// Static, so every instance shares it, and each ChangeWallShape call overwrites it with
        /// the value PubMathMethod.GetBIMFamily_RevPath returns for the element's document.
        /// </summary>
        static string g_strBIMFamily_RevPath = "";
        /// <summary>
        /// CheckWallTypeName sets m_bIsT only when the symbol's family name equals this string
        /// exactly.
        /// </summary>
        static string g_strT型异形墙 = "Wall-T型异形墙";
        static string g_strR型异形墙 = "Wall-R型异形墙";

        /// <summary>
        /// Parameter names that ChangeWallShape reads with TypeLRebarInfoManager.GetParam. A
        /// nonzero value for g_strlP2 marks a wall that is skipped, and the values for P0, P1 and
        /// P3–P6 are passed on to CreatZWall.
        /// </summary>
        static string g_strlP1 = DefTrussCoordRein.MainRebarZhiJiaoC;
        static string g_strlP2 = DefTrussCoordRein.DXJSpace;
        static string g_strlP3 = DefTrussCoordRein.MainRebarZhiJiaoH;
        static string g_strlP4 = DefTrussCoordRein.ZJSpace;
        static string g_strlP5 = DefTrussCoordRein.WallShortFromdSpace;
        static string g_strlP6 = DefTrussCoordRein.MainRebarSpace;
        static string g_strlP0 = DefTrussCoordRein.MainRebarZhiJiaoB;

        /// <summary>
        /// The element being converted. It is set at the start of each ChangeWallShape call after
        /// the null checks.
        /// </summary>
        private Element m_wallElem;
        /// <summary>
        /// Stays at its initial value until CheckWallellipseCenter succeeds. After that it keeps
        /// the last wall's LocationPoint.
        /// </summary>
        private XYZ m_ptWallStart = XYZ.Zero;
        private XYZ m_dirWall = XYZ.BasisX;
        /// <summary>
        /// Reset to false on every CheckWallTypeName call, so a value from an earlier wall never
        /// carries over.
        /// </summary>
        private bool m_bIsT;

        /// <summary>
        ///     计算T规格相似F墙墙体钢筋配置.
        /// </summary>
        /// <param name="fiIns">族实例.</param>
        public override List<Dictionary<double, int>> GetTypesForceRebarDia_Cnt(FamilyInstance fiIns)
        {
            // Any exception while reading parameters or building groups discards the partial list,
            // and the method returns null. Callers must check for null.
            try
            {
                double dCoverDis = fiIns.GetParameter(DefTrussCoordRein.Stir_DianJu_Length).AsDouble();
                double dStirrupDis2Edge = HYCodeBase.Math.UnitUtility.MMToFeet(1.0);

                // These helpers are called with their negative default cover, so each one that
                // checks for a negative value uses the instance's Stir_DianJu_Length as the cover
                // instead.
                int iP2_Cnt = GetBottomRebarCnt(fiIns);
                int iP3_Cnt = GetMidRebarCnt(fiIns);
                int iP4_Cnt = GetMidSideRebarCnt(fiIns);

                // S1、S2水平筋（纵筋）---竖向
                int i1_S = 2 + iP2_Cnt + iP3_Cnt * 2;
                // S1、S2水平筋（纵筋）---横向
                int i2_S = 2 * iP4_Cnt;
                // Example for the group above: iP2_Cnt=3, iP3_Cnt=1, iP4_Cnt=2 gives i1_S = 2+3+2
                // = 7 and i2_S = 4.
                int n1 = GetLeftUpRebarCnt(fiIns);
                int n5 = GetLeftRebarCnt(fiIns, -1);
                // S3、S4水平筋（纵筋）---横向
                int i1_S34 = 2 + 2 * n1 + n5;
                // S3、S4水平筋（纵筋）---竖向
                int i2_S34 = 4 + n5;
                int n2 = GetRightRebarCnt(fiIns, -1);
                int n3 = GetRightUpRebarCnt(fiIns);
                // S5、S6水平筋（横筋）-横向
                int i1_S56 = 4 + iP2_Cnt + n2;
                // S5、S6水平筋（横筋）-竖向
                int i2_S56 = 2 + 2 * n3 + n2;

                List<Dictionary<double, int>> listDicShapeFDia_Cnt = new List<Dictionary<double, int>>();

                // The grand total of all six groups. Each typed group added below subtracts its
                // own count, and whatever is left is assigned to the wall's default diameter at
                // the end.
                int iRebar_TotalCnt = i1_S + i2_S + i1_S34 + i2_S34 + i1_S56 + i2_S56;

                // 拉筋
                var dSize = fiIns.GetParameter(DefTrussCoordRein.Stir_HoriCount).AsInteger();
                var dDia = fiIns.GetParameter(DefTrussCoordRein.Stir_HoriDia).AsInteger();

                // A group is added only when both its count parameter and its diameter are
                // positive. Each dictionary holds a single diameter→count entry, and the list
                // order follows the groups that pass.
                if (dSize > default(int) && dDia > default(int))
                {
                    var dicS = new Dictionary<double, int>();
                    // Example: Stir_HoriCount = 3 and n1 = 2 give 3*2+2 = 8 bars of diameter
                    // Stir_HoriDia.
                    var iCount = dSize * 2 + n1;
                    dicS.Add(dDia, iCount);
                    listDicShapeFDia_Cnt.Add(dicS);
                    iRebar_TotalCnt -= iCount;
                }

                // 水平方向
                var dSize0 = fiIns.GetParameter(DefTrussCoordRein.Stir_DianJu_LengthTransverse).AsInteger();
                var dDia0 = fiIns.GetParameter(DefTrussCoordRein.Stir_HoriDiaTransverse).AsInteger();

                if (dSize0 > default(int) && dDia0 > default(int))
                {
                    var dicS0 = new Dictionary<double, int>();
                    var iCount0 = 2 * dSize0 + n5;
                    dicS0.Add(dDia0, iCount0);
                    listDicShapeFDia_Cnt.Add(dicS0);
                    iRebar_TotalCnt -= iCount0;
                }

                // 竖向方向
                var dSize1 = fiIns.GetParameter(DefTrussCoordRein.TransverseSize).AsInteger();
                var dDia1 = fiIns.GetParameter(DefTrussCoordRein.Stir_TransverseDia).AsInteger();

                if (dSize1 > default(int) && dDia1 > default(int))
                {
                    var dicS1 = new Dictionary<double, int>();
                    var iCount1 = 2 * dSize1 + n2;
                    dicS1.Add(dDia1, iCount1);
                    listDicShapeFDia_Cnt.Add(dicS1);
                    iRebar_TotalCnt -= iCount1;
                }

                // 水平构造筋
                var dSize2 = fiIns.GetParameter(DefTrussCoordRein.HorizontalConstructionLongitudinal).AsInteger();
                var dSize3 = fiIns.GetParameter(DefTrussCoordRein.HorizontalConstructionDist).AsInteger();
                var dSize4 = fiIns.GetParameter(DefTrussCoordRein.HorizontalConstructionSHLongSideQty).AsInteger();
                var dDia4 = fiIns.GetParameter(DefTrussCoordRein.HorizontalConstructionSHLongSideDia).AsInteger();

                // Unlike the groups above, this one depends only on a positive diameter. Its count
                // always starts from i2_S34, even when all three quantity parameters are zero.
                if (dDia4 > default(int))
                {
                    var iCount = i2_S34;
                    if (dSize2 > default(int))
                    {
                        iCount += 2 * dSize2;
                        // Example: n5 = 2 makes the start 6. dSize2 = 2 adds 4, and because 2 ≥
                        // iP3_Cnt+1 when iP3_Cnt = 1, iP2_Cnt = 3 is added as well, giving 13.
                        if (dSize2 >= iP3_Cnt + 1)
                        {
                            iCount += iP2_Cnt;
                        }
                    }
                    if (dSize3 > default(int))
                    {
                        // Adds bars position by position along the distribution; see
                        // GetVarConstructRebarCnt for the zone rules.
                        iCount += GetVarConstructRebarCnt(iP4_Cnt, n2, iP2_Cnt, dSize3);
                    }
                    if (dSize4 > default(int))
                    {
                        iCount += 2 * dSize4;
                        if (dSize4 >= n1 + 1)
                        {
                            iCount += n5;
                        }
                    }
                    var dicS = new Dictionary<double, int>();
                    dicS.Add(dDia4, iCount);
                    listDicShapeFDia_Cnt.Add(dicS);
                    iRebar_TotalCnt -= iCount;
                }
                var dSize5 = fiIns.GetParameter(DefTrussCoordRein.LLLongSideQty).AsInteger();
                var dSize6 = fiIns.GetParameter(DefTrussCoordRein.ChangLangSideCount).AsInteger();
                var dDia5 = fiIns.GetParameter(DefTrussCoordRein.LLLongSideDia).AsInteger();
                // Same pattern as the group above, starting from i1_S56. The extra n2 is added
                // only when dSize6 reaches n3+1.
                if (dDia5 > default(int))
                {
                    var iCount = i1_S56;
                    if (dSize5 > default(int))
                    {
                        iCount += 2 * dSize5;
                    }
                    if (dSize6 > default(int))
                    {
                        iCount += 2 * dSize6;
                        if (dSize6 >= n3 + 1)
                        {
                            iCount += n2;
                        }
                    }
                    var dicS = new Dictionary<double, int>();
                    dicS.Add(dDia5, iCount);
                    listDicShapeFDia_Cnt.Add(dicS);
                    iRebar_TotalCnt -= iCount;
                }
                // 墙体剩余配筋
                if (iRebar_TotalCnt > default(int))
                {
                    var dicS = new Dictionary<double, int>();
                    // The remainder's dictionary key is the WallZZJFromdSpace parameter read as an
                    // integer.
                    int iRebarDia = fiIns.GetParameter(DefTrussCoordRein.WallZZJFromdSpace).AsInteger();
                    dicS.Add(iRebarDia, iRebar_TotalCnt);
                    listDicShapeFDia_Cnt.Add(dicS);
                }
                return listDicShapeFDia_Cnt;
            }
            catch (Exception)
            {
                // default of a reference type is null, not an empty list.
                return default(List<Dictionary<double, int>>);
            }
        }

        /// <summary>
        ///     计算相似F型墙主视图配筋德面积.
        /// </summary>
        /// <param name="fiIns">族实例.</param>
        /// <param name="dStirrupDis2Edge">箍筋距离边缘得保护层厚度,默认20.</param>
        /// <returns>体积.</returns>
        public override double GetFirViewLayoutTypeV(FamilyInstance fiIns, double dStirrupDis2Edge = 20)
        {
            // Bar diameters read as integers. n1, n5 and n6 size the main bars, and n2 sizes every
            // distributed group below.
            int n1 = fiIns.GetParameter(DefTrussCoordRein.MainZhiJiaoDia).AsInteger();
            int n5 = fiIns.GetParameter(DefTrussCoordRein.MainYuDia).AsInteger();
            int n6 = fiIns.GetParameter(DefTrussCoordRein.MainDingDia).AsInteger();
            int n2 = fiIns.GetParameter(DefTrussCoordRein.HMainZhiJiaoDia).AsInteger();
            var dh = GetParaDValue(fiIns, DefTrussCoordRein.MainRebarZhiJiaoH);
            var dc = GetParaDValue(fiIns, DefTrussCoordRein.MainRebarZhiJiaoC);
            var dg = GetParaDValue(fiIns, DefTrussCoordRein.MainRebarZhiJiaoB);
            var DJ = GetParaDValue(fiIns, DefTrussCoordRein.DXJSpace);
            var dd = GetParaDValue(fiIns, DefTrussCoordRein.ZJSpace);
            var df = GetParaDValue(fiIns, DefTrussCoordRein.WallShortFromdSpace);
            var da = GetParaDValue(fiIns, DefTrussCoordRein.MainRebarSpace);

            // The first group uses the larger of n1 and n6. m2 likewise uses the larger of n5 and
            // n6.
            var n = n1 > n6 ? n1 : n6;
            var m1 = GetVolume(n, dd - 2 * dStirrupDis2Edge);
            var n4 = n5 > n6 ? n5 : n6;
            var m2 = GetVolume(n4, da + dc - 4 * dStirrupDis2Edge);

            // 纵筋
            var fnum = 2 * (dh + dc) + dd - 6 * dStirrupDis2Edge;
            var m3 = GetVolume(n1, fnum);
            var iNum2 = GetLeftUpRebarCnt(fiIns);
            // Counts come from the same helpers as GetTypesForceRebarDia_Cnt, but here they get
            // dStirrupDis2Edge as the cover, not the instance's Stir_DianJu_Length. The two
            // methods can therefore give different counts.
            var m4 = GetVolume(n2, dd - 2 * dStirrupDis2Edge, iNum2);
            var iNum3 = GetLeftRebarCnt(fiIns, dStirrupDis2Edge);
            var m5 = GetVolume(n2, dh + dc - 2 * dStirrupDis2Edge, iNum3);
            var m6 = m3 + m4 + m5;

            var mFNum = dc + 2 * dg + da - 4 * dStirrupDis2Edge;
            var m7 = GetVolume(n5, mFNum);

            var iNum4 = GetRightUpRebarCnt(fiIns);
            var m8 = GetVolume(n2, da - 2 * dStirrupDis2Edge, iNum4);
            var iNum5 = GetRightRebarCnt(fiIns, dStirrupDis2Edge);
            var m9 = GetVolume(n2, dc + dg - 2 * dStirrupDis2Edge, iNum5);

            var m10 = m7 + m9 + m8;

            // This length adds 3*dStirrupDis2Edge rather than subtracting it, unlike the other
            // main-bar lengths in this method.
            var FNum6 = DJ * 2 + dd + df * 2 + da + dc + 3 * dStirrupDis2Edge;
            var m11 = GetVolume(n6, FNum6);
            // 竖向
            var iNum6 = GetBottomRebarCnt(fiIns, dStirrupDis2Edge);
            var m12 = GetVolume(n2, dh + dd + df + da - 2 * dStirrupDis2Edge, iNum6);
            // GetMidSideRebarCnt is called without a cover, so it uses its -0.1 default.
            var iNum7 = GetMidSideRebarCnt(fiIns);
            var mm7 = GetVolume(n2, dc - 2 * dStirrupDis2Edge, iNum7);
            var iNum8 = GetMidRebarCnt(fiIns);
            var mm8 = GetVolume(n2, dc - 2 * dStirrupDis2Edge, iNum8);
            var m13 = m11 + m12 + mm7 + mm8;
            // The result sums every group. Each call to GetVolume gets a diameter, a length and,
            // for distributed bars, a count.
            return m1 + m2 + m6 + m10 + m13;
        }

        /// <summary>
        ///     计算相似F型墙左（左）俯视图配筋的面积.
        /// </summary>
        /// <param name="fiIns">族实例.</param>
        /// <param name="dWallRebarDia">墙体配筋直径.</param>
        /// <param name="dStirrupDis2Edge">箍筋距离边缘得保护层厚度,默认20.</param>
        /// <returns>体积.</returns>
        public override double GetSecViewLayoutTypeV(FamilyInstance fiIns, double dWallRebarDia, double dStirrupDis2Edge = 20)
        {
            int n1 = fiIns.GetParameter(DefTrussCoordRein.MainZhiJiaoDia).AsInteger();
            int n5 = fiIns.GetParameter(DefTrussCoordRein.MainYuDia).AsInteger();
            int n6 = fiIns.GetParameter(DefTrussCoordRein.MainDingDia).AsInteger();
            int n2 = fiIns.GetParameter(DefTrussCoordRein.HMainZhiJiaoDia).AsInteger();
            var dh = GetParaDValue(fiIns, DefTrussCoordRein.MainRebarZhiJiaoH);
            var dc = GetParaDValue(fiIns, DefTrussCoordRein.MainRebarZhiJiaoC);
            var dg = GetParaDValue(fiIns, DefTrussCoordRein.MainRebarZhiJiaoB);
            var DJ = GetParaDValue(fiIns, DefTrussCoordRein.DXJSpace);
            var dd = GetParaDValue(fiIns, DefTrussCoordRein.ZJSpace);
            var df = GetParaDValue(fiIns, DefTrussCoordRein.WallShortFromdSpace);
            var da = GetParaDValue(fiIns, DefTrussCoordRein.MainRebarSpace);
            // Only a stored value of exactly 1 sets the flag. Every other integer counts as false.
            var bFlagT3 = fiIns.GetParameter(DefTrussCoordRein.LengthtOfMainRebarisGreaterthanFLengthofUppern).AsInteger() == 1;

            // 横向受拉钢筋---从右到左--竖向从上到下
            var fNum7 = 2 * (dh + dc);
            // When the flag is set, the main bar is shorter by dd, and one more bar is added to
            // the count below.
            if (!bFlagT3)
            {
                fNum7 += dd;
            }
            // Main bars use the caller's dWallRebarDia. Their volumes go only into the inherited
            // m_dV3, not into the return value.
            var m1 = GetVolume(dWallRebarDia, fNum7);
            // m_dV3 is never reset here, so calling this method repeatedly keeps adding to it.
            m_dV3 += m1;
            // 横筋---右方向钢筋数量
            var iNum2 = GetLeftUpRebarCnt(fiIns);
            if (bFlagT3)
            {
                iNum2 += 1;
            }
            var m2 = GetVolume(n2, dd - 2 * dStirrupDis2Edge, iNum2);
            // 横筋---左方向钢筋数量
            var iNum3 = GetLeftRebarCnt(fiIns, dStirrupDis2Edge);
            var dLFJLen = GetVolume(n2, dh + dc - 2 * dStirrupDis2Edge, iNum3);
            var m3 = m2 + dLFJLen;

            // 纵筋--钢筋长度
            var bFlagJ2 = fiIns.GetParameter(DefTrussCoordRein.MainRebarisGreaterthanShortisD).AsInteger() == 1;
            var flen = dc + 2 * dg - 2 * dStirrupDis2Edge;
            // Same trade as bFlagT3: a set flag drops da from the main-bar length and adds one bar
            // to the lower distributed group.
            if (!bFlagJ2)
            {
                flen += da;
            }
            var m4 = GetVolume(dWallRebarDia, flen);
            m_dV3 += m4;
            // 纵筋--下方向
            var iNum5 = GetRightUpRebarCnt(fiIns);
            if (bFlagJ2)
            {
                iNum5++;
            }
            var m5 = GetVolume(n2, da - 2 * dStirrupDis2Edge, iNum5);
            var iNum6 = GetRightRebarCnt(fiIns, dStirrupDis2Edge);
            var dLJLen = GetVolume(n2, dc + dg - 2 * dStirrupDis2Edge, iNum6);
            var m6 = dLJLen + m5;

            // 纵筋--上
            var bFlagL1 = fiIns.GetParameter(DefTrussCoordRein.MainRebarisGreaterthanLongisD).AsInteger() == 1;
            double dSum = DJ * 2 + dd + df * 2 + da + 4 * dStirrupDis2Edge;
            // A set flag drops dc from the upper main-bar length, and the middle count gets one
            // more bar.
            if (!bFlagL1)
            {
                dSum += dc;
            }
            var m7 = GetVolume(dWallRebarDia, dSum);
            m_dV3 += m7;

            var iNum7 = GetBottomRebarCnt(fiIns, dStirrupDis2Edge);
            var dLJLen2 = GetVolume(n2, dh + dd + df + da - 2 * dStirrupDis2Edge, iNum7);
            var iNum9 = GetMidRebarCnt(fiIns);
            if (bFlagL1)
            {
                iNum9++;
            }
            var mm9 = GetVolume(n2, dc - 2 * dStirrupDis2Edge, iNum9);
            var iNum10 = GetMidSideRebarCnt(fiIns);
            var mm10 = GetVolume(n2, dc - 2 * dStirrupDis2Edge, iNum10);
            var m8 = dLJLen2 + mm9 + mm10;

            // 竖向受拉钢筋
            var FLEN = dd - 2 * dStirrupDis2Edge + da + dc - 4 * dStirrupDis2Edge;
            var m9 = GetVolume(dWallRebarDia, FLEN);
            m_dV3 += m9;
            // Returns only the n2-diameter distributed groups m3, m6 and m8. The four main-bar
            // volumes m1, m4, m7 and m9 were added to m_dV3 instead.
            return m3 + m6 + m8;
        }

        ///<inheritdoc/>
        public override double GetCoreRangeArea(FamilyInstance fiInsViewLayout, double dStirrupDis2Edge = 20)
        {
            var m1 = GetParaDValue(fiInsViewLayout, DefTrussCoordRein.MainRebarZhiJiaoH);
            var m2 = GetParaDValue(fiInsViewLayout, DefTrussCoordRein.MainRebarZhiJiaoC);
            var d = GetParaDValue(fiInsViewLayout, DefTrussCoordRein.MainRebarZhiJiaoB);
            var m3 = GetParaDValue(fiInsViewLayout, DefTrussCoordRein.DXJSpace);
            var m4 = GetParaDValue(fiInsViewLayout, DefTrussCoordRein.ZJSpace);
            var m5 = GetParaDValue(fiInsViewLayout, DefTrussCoordRein.WallShortFromdSpace);
            var m6 = GetParaDValue(fiInsViewLayout, DefTrussCoordRein.MainRebarSpace);

            // Adds three rectangles, each side reduced by the cover on both faces.
            var l1 = m1 * (m4 - 2 * dStirrupDis2Edge);
            var l2 = d * (m6 - 2 * dStirrupDis2Edge);
            // Example with cover 20: m3+m4+m5+m6 = 1000 and m2 = 200 give 960*160 = 153600 for
            // this term.
            var l3 = (m3 + m4 + m5 + m6 - 2 * dStirrupDis2Edge) * (m2 - 2 * dStirrupDis2Edge);
            return l1 + l2 + l3;
        }

        /// <summary>
        /// Walks positions 1..l. The first b+1 positions add 2 bars each, the next d positions add
        /// 1 each, and every later position adds 2 and sets flag2. If any position went past both
        /// zones, i is added once at the end. Example: b=2, d=1, i=3, l=5 gives 2+2+2+1+2 = 9, plus
        /// 3, which is 12. When l ≤ 0 it returns 0.
        /// </summary>
        private int GetVarConstructRebarCnt(int b, int d, int i, int l)
        {
            bool flag2 = false;
            int num = 0;
            for (int num2 = 1; num2 <= l; num2++)
            {
                if (num2 <= b + 1)
                {
                    num += 2;
                }
                else if (num2 <= b + 1 + d)
                {
                    num++;
                }
                else
                {
                    flag2 = true;
                    num += 2;
                }
            }

            if (flag2)
            {
                num += i;
            }

            return num;
        }

        /// <summary>
        /// Passes MainRebarZhiJiaoH as the span with no cover deduction. LeftUpRebarLength is the
        /// second argument to GetRebarCnt.
        /// </summary>
        private int GetLeftUpRebarCnt(FamilyInstance b)
        {
            var m1 = GetParaDValue(b, DefTrussCoordRein.MainRebarZhiJiaoH);
            var dlen = GetParaDValue(b, DefTrussCoordRein.LeftUpRebarLength);
            return GetRebarCnt(m1, dlen);
        }

        /// <summary>
        /// A negative d, which includes the -0.1 default, is replaced by the instance's
        /// Stir_DianJu_Length. Zero or a positive value is used as given and subtracted from both
        /// ends of the span.
        /// </summary>
        private int GetBottomRebarCnt(FamilyInstance b, double d = -0.1)
        {
            if (Geometry.LessThan(d, 0.0))
            {
                d = GetParaDValue(b, DefTrussCoordRein.Stir_DianJu_Length);
            }
            double dMainRebarZhiJiaoC = GetParaDValue(b, DefTrussCoordRein.MainRebarZhiJiaoC);
            var dRebarSpace = GetParaDValue(b, DefTrussCoordRein.BottomRebarLength);
            return GetRebarCnt(dMainRebarZhiJiaoC - 2 * d, dRebarSpace);
        }

        /// <summary>
        /// Like GetLeftUpRebarCnt, this uses the full MainRebarZhiJiaoB span without deducting
        /// cover.
        /// </summary>
        private int GetRightUpRebarCnt(FamilyInstance b)
        {
            var dMainRebarZhiJiaoB = GetParaDValue(b, DefTrussCoordRein.MainRebarZhiJiaoB);
            var dlen = GetParaDValue(b, DefTrussCoordRein.RightUpRebarLength);
            return GetRebarCnt(dMainRebarZhiJiaoB, dlen);
        }

        /// <summary>
        /// Uses the full DXJSpace span with MidRebarLength, without deducting cover.
        /// </summary>
        private int GetMidRebarCnt(FamilyInstance b)
        {
            var dDXJSpace = GetParaDValue(b, DefTrussCoordRein.DXJSpace);
            var dlen = GetParaDValue(b, DefTrussCoordRein.MidRebarLength);
            return GetRebarCnt(dDXJSpace, dlen);
        }

        /// <summary>
        /// Same negative-cover substitution as GetBottomRebarCnt, applied to the ZJSpace span.
        /// </summary>
        private int GetLeftRebarCnt(FamilyInstance b, double d = -0.1)
        {
            if (Geometry.LessThan(d, 0.0))
            {
                d = GetParaDValue(b, DefTrussCoordRein.Stir_DianJu_Length);
            }
            var dZJSpace = GetParaDValue(b, DefTrussCoordRein.ZJSpace);
            var dLeftRebarLength = GetParaDValue(b, DefTrussCoordRein.LeftRebarLength);
            return GetRebarCnt(dZJSpace - 2 * d, dLeftRebarLength);
        }

        /// <summary>
        /// This helper has no negative check and adds 2*d to the span. With the -0.1 default, the
        /// span passed on is WallShortFromdSpace - 0.2.
        /// </summary>
        private int GetMidSideRebarCnt(FamilyInstance b, double d = -0.1)
        {
            var dWallShortFromdSpace = GetParaDValue(b, DefTrussCoordRein.WallShortFromdSpace);
            var dRebarSpace = GetParaDValue(b, DefTrussCoordRein.MidRebarLength);
            return GetRebarCnt(dWallShortFromdSpace + 2 * d, dRebarSpace);
        }

        /// <summary>
        /// Same negative-cover substitution as GetBottomRebarCnt, applied to the MainRebarSpace
        /// span.
        /// </summary>
        private int GetRightRebarCnt(FamilyInstance b, double d = -0.1)
        {
            if (Geometry.LessThan(d, 0.0))
            {
                d = GetParaDValue(b, DefTrussCoordRein.Stir_DianJu_Length);
            }
            var dMainRebarSpace = GetParaDValue(b, DefTrussCoordRein.MainRebarSpace);
            var dRightRebarLength = GetParaDValue(b, DefTrussCoordRein.RightRebarLength);
            return GetRebarCnt(dMainRebarSpace - 2 * d, dRightRebarLength);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override bool ChangeWallShape(Autodesk.Revit.DB.Element elem)
        {
            // This is the only path that returns false. A skipped wall and a wall that was
            // replaced both return true.
            if (elem == null || elem.Document == null)
            {
                return false;
            }

            m_wallElem = elem;

            //【1】BIM族位置
            g_strBIMFamily_RevPath = PubMathMethod.GetBIMFamily_RevPath(elem.Document);

            //【2】先获取墙类型的信息
            double dTransverseNum = TypeLRebarInfoManager.GetParam(m_wallElem, g_strlP2);
            double dLRebarL1 = TypeLRebarInfoManager.GetParam(m_wallElem, g_strlP0);
            // A nonzero value for this parameter marks a wall that is returned unchanged.
            if (!Geometry.IsEqual(dTransverseNum, 0))
            {
                // 已经配筋,直接忽略
                return true;
            }
            // This must run before the new wall is built, because it sets m_ptWallStart and
            // m_dirWall. A wall whose location is not a LocationPoint is left in place, and the
            // method still reports success.
            if (!CheckWallellipseCenter(m_wallElem))
            {
                return true;
            }

            // 墙类型名
            CheckWallTypeName(m_wallElem);

            // This value is re-read after CheckWallTypeName and is passed to CreatZWall as its
            // area argument.
            double dLRebar_AreaC = TypeLRebarInfoManager.GetParam(m_wallElem, g_strlP0);

            var iNumber1 = TypeLRebarInfoManager.GetParam(m_wallElem, g_strlP1);
            var iNumber3 = TypeLRebarInfoManager.GetParam(m_wallElem, g_strlP3);
            var iNumber4 = TypeLRebarInfoManager.GetParam(m_wallElem, g_strlP4);
            var iNumber5 = TypeLRebarInfoManager.GetParam(m_wallElem, g_strlP5);
            var iNumber6 = TypeLRebarInfoManager.GetParam(m_wallElem, g_strlP6);

            // Rotating the wall direction by 90° about Z gives the perpendicular direction in
            // plan. OfVector ignores the transform's origin, so only the rotation has an effect.
            // Example: m_dirWall (1,0,0) becomes (0,1,0).
            XYZ dir_r = Transform.CreateRotationAtPoint(XYZ.BasisZ, Math.PI / 2, m_ptWallStart).OfVector(m_dirWall).Normalize();
            var b = m_bIsT;
            var wallType = TypeLRebarInfoManager.GetParam(m_wallElem, g_strlP4);

            // The new wall is built from the saved position, the perpendicular direction, the
            // m_bIsT flag and the parameter values. A null result leaves the old wall in place and
            // still reports success.
            Element e = TypeZRebarInfoManager.CreatZWall(m_wallElem, b, m_ptWallStart, dir_r, dLRebar_AreaC, iNumber1, iNumber3, iNumber4, iNumber5, iNumber6);
            if (e == null)
            {
                return true;
            }

            // 保存记录
            m_dicNewTypeWall_OldWallId.Add(e, m_wallElem.Id.IntegerValue);

            // 将旧的删除
            m_wallElem.Document.Delete(m_wallElem.Id);
            return true;
        }

        /// <summary>
        ///     获取墙的定位点和方向.
        /// </summary>
        /// <param name="elem">墙族实例.</param>
        /// <returns>是否获取成功.</returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private bool CheckWallellipseCenter(Autodesk.Revit.DB.Element elem)
        {
            // A missing location or a non-point location returns false and leaves the position and
            // direction fields at their previous values.
            Location location = elem.Location;
            if (location == null)
            {
                return false;
            }

            LocationPoint locationPoint = location as LocationPoint;
            if (locationPoint == null)
            {
                return false;
            }

            // The direction is BasisX rotated about Z by the LocationPoint's rotation angle.
            // Example: a rotation of π/2 gives (0,1,0).
            m_ptWallStart = locationPoint.Point;
            m_dirWall = XYZ.BasisX;
            var dAngle = locationPoint.Rotation;
            var trans = Transform.CreateRotationAtPoint(XYZ.BasisZ, dAngle, m_ptWallStart);
            m_dirWall = trans.OfVector(m_dirWall).Normalize();
            return true;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void CheckWallTypeName(Autodesk.Revit.DB.Element elem)
        {
            m_bIsT = false;
            // Anything that is not a FamilyInstance leaves m_bIsT false.
            var equipment = elem as FamilyInstance;
            if (equipment == null)
            {
                return;
            }

            ElementType wsubType_1 = equipment.Symbol;
            var wFamilyName = wsubType_1.FamilyName;
            if (string.IsNullOrWhiteSpace(wFamilyName))
            {
                return;
            }

            // String.Equals here is an exact, case-sensitive ordinal comparison. Any other family
            // name leaves m_bIsT false.
            if (wFamilyName.Equals(g_strT型异形墙))
            {
                m_bIsT = true;
            }
        }
    }
}
