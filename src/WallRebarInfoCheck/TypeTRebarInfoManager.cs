/*
 * Works out rebar counts, steel volumes and core area for a T-shaped wall-segment family instance
 * from its instance parameters, and can swap such an instance for a straight or L-shaped one when
 * some of its legs have zero length. Each per-direction bar count comes from a GetBarCnt_* helper,
 * which reads a range and a spacing parameter and hands them to the inherited GetRebarCnt.
 * GetTypesForceRebarDia_Cnt and both volume methods build on those same counts.
 * GetSecViewLayoutTypeV also adds to the inherited m_dV3 accumulator, and ChangeWallShape records
 * each replacement in the inherited m_dicNewTypeWall_OldWallId before it deletes the original.
 * Creating, rotating and deleting elements are Revit model changes, so they need an open
 * transaction.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.UI;
using CommonMethod;
using CommonWallAssembly;
using CommonWallAssembly.CommonTool.WallRebar;
using WelviVio.Revit;
using HYCodeBase.Math;
using HYRGeometry;
using Document = Autodesk.Revit.DB.Document;
using Level = Autodesk.Revit.DB.Level;
using Line = Autodesk.Revit.DB.Line;
using Parameter = Autodesk.Revit.DB.Parameter;

namespace WallDesign.WallRebarInfoCheck
{
    /// <summary>
    /// Fills in the T-shape overrides of TypesRebarBaseInfo: diameter/count groups, volumes for two
    /// layouts, core area and shape replacement, plus static factories that place the T family.
    /// </summary>
    public class TypeTRebarInfoManager : TypesRebarBaseInfo
    {
        /// <summary>
        /// These five dimension names are read by ChangeWallShape and written by CreateTTypeElem,
        /// so both sides agree on which leg is B1, B2, H1, H2 and H3.
        /// </summary>
        private static string B1_PARNAME = ClsWallRebarCom.sWallThick;
        private static string B2_PARNAME = ClsWallRebarCom.sWallOriLen;
        private static string H1_PARNAME = ClsWallRebarCom.sLeftLength;
        private static string H2_PARNAME = ClsWallRebarCom.sVoydHeight;
        private static string H3_PARNAME = ClsWallRebarCom.sRightLengh;

        /// <summary>
        /// Per-side bar parameters, each read with AsInteger in GetTypesForceRebarDia_Cnt. A zero
        /// in a diameter or count turns that group off.
        /// </summary>
        private static string B2_DIA_PARNAME = "墙左侧水平筋直径";
        private static string B2_SPACING_PARNAME = "墙左侧水平筋间距";
        private static string B2_COVER_PARNAME = "墙左侧水平筋保护层";
        private static string B2_BAR_NUM_PARNAME = "墙左侧水平筋根数";

        private static string HX1_DIA_PARNAME = "墙左侧竖向筋直径";
        private static string HX1_SPACING_PARNAME = "墙左侧竖向筋间距";
        private static string HX1_BAR_NUM_PARNAME = "墙左侧竖向筋根数";

        private static string HX2_DIA_PARNAME = "墙右侧竖向筋直径";
        private static string HX2_SPACING_PARNAME = "墙右侧竖向筋间距";
        private static string HX2_COVER_PARNAME = "墙右侧竖向筋保护层";
        private static string HX2_BAR_NUM_PARNAME = "墙右侧竖向筋根数";
        /// <summary>
        /// CreateTTypeElem looks up the symbol to place under this family name.
        /// </summary>
        private static readonly string InspectionRebarFamilyName = "建施-T形加墙段";
        /// <summary>
        /// 获取T形加墙段内部钢筋的信息
        /// </summary>
        /// <param name="fiIns"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override List<Dictionary<double, int>> GetTypesForceRebarDia_Cnt(FamilyInstance fiIns)
        {
            try
            {
                // A null instance gives null, the same result as a thrown exception, so callers
                // must treat null as "no result" rather than as an empty list.
                if (fiIns == null)
                    return null;
                List<Dictionary<double, int>> result = new List<Dictionary<double, int>>();
                GetParaDValue(fiIns, ClsWallRebarCom.sColumnProtectLayerLength);
                //各方向钢筋根数
                int iB1Num = GetBarCnt_B1(fiIns, -0.1);
                int iH1Num = GetBarCnt_H1(fiIns);
                int iH3Num = GetBarCnt_H3(fiIns);
                // Left face total is two corner bars, two per H1 bar and all B1 bars. With iH1Num
                // = 3 and iB1Num = 2 this gives 2 + 6 + 2 = 10. The right face uses iH3Num in the
                // same way.
                int left2Num = 2 + iH1Num * 2 + iB1Num;
                int right2Num = 2 + iH3Num * 2 + iB1Num;
                int iB2Num = GetBarCnt_B2(fiIns);
                int iH2Num = GetBarCnt_H2(fiIns, -0.1);
                // The web faces follow the same scheme: the upper count doubles the B2 bars, and
                // the lower count is four fixed bars plus the H2 bars.
                int up2Num = 2 + iB2Num * 2 + iH2Num;
                int down2Num = 4 + iH2Num;

                // iTotalNum starts as every bar in the section. Each diameter group below
                // subtracts its share, and whatever is left becomes the final group.
                int iTotalNum = left2Num + right2Num + up2Num + down2Num;

                //左侧
                int iB2_Left_Dia = ((FamilyInstance)fiIns).GetParameter(B2_DIA_PARNAME).AsInteger();
                int iB2_Left_BarNum = ((FamilyInstance)fiIns).GetParameter(B2_BAR_NUM_PARNAME).AsInteger();
                int iB2_Left_SpaceNum;
                // A group is added only when both its diameter and its count are positive. Each
                // group is its own one-entry dictionary, so the same diameter can show up in more
                // than one list item.
                if (iB2_Left_Dia > 0 && iB2_Left_BarNum > 0)
                {
                    // Arguments go in as (dXrange = H1, dEnsureSidesRebarCount = H2,
                    // iCenterRebarCount = H3, DX = B1). The right side below swaps H1 and H3.
                    iB2_Left_SpaceNum = GetSideBarCnt(iH1Num, iH2Num, iH3Num, iB1Num, iB2_Left_BarNum);
                    Dictionary<double, int> dicDiaCount = new Dictionary<double, int>();
                    dicDiaCount.Add(iB2_Left_Dia, iB2_Left_SpaceNum);
                    iTotalNum = iTotalNum - iB2_Left_SpaceNum;
                    result.Add(dicDiaCount);
                }

                //右侧
                int iB2_Right_Dia = ((FamilyInstance)fiIns).GetParameter(B2_COVER_PARNAME).AsInteger();
                // The right side takes its diameter from the B2_COVER_PARNAME parameter and its
                // bar count from the B2_SPACING_PARNAME parameter.
                int iB2_Right_BarNum = ((FamilyInstance)fiIns).GetParameter(B2_SPACING_PARNAME).AsInteger();
                int iB2_Right_SpaceNum;
                if (iB2_Right_Dia > 0 && iB2_Right_BarNum > 0)
                {
                    iB2_Right_SpaceNum = GetSideBarCnt(iH3Num, iH2Num, iH1Num, iB1Num, iB2_Right_BarNum);
                    Dictionary<double, int> dicDiaCount = new Dictionary<double, int>();
                    dicDiaCount.Add(iB2_Right_Dia, iB2_Right_SpaceNum);
                    iTotalNum = iTotalNum - iB2_Right_SpaceNum;
                    result.Add(dicDiaCount);
                }
                //HX1
                int iHX1_Dia = ((FamilyInstance)fiIns).GetParameter(HX1_DIA_PARNAME).AsInteger();
                int iHX1_BarNum = ((FamilyInstance)fiIns).GetParameter(HX1_BAR_NUM_PARNAME).AsInteger();
                if (iHX1_Dia > 0 && iHX1_BarNum > 0)
                {
                    Dictionary<double, int> dicDiaCount = new Dictionary<double, int>();
                    // Two bars for each HX1 bar plus every H2 bar. For example, 3 HX1 bars with
                    // iH2Num = 4 gives 6 + 4 = 10.
                    int iHX1_SpaceNum = 2 * iHX1_BarNum + iH2Num;
                    dicDiaCount.Add(iHX1_Dia, iHX1_SpaceNum);
                    iTotalNum = iTotalNum - iHX1_SpaceNum;
                    result.Add(dicDiaCount);
                }
                //HX2
                int iHX2_LeftBarNum = ((FamilyInstance)fiIns).GetParameter(HX2_BAR_NUM_PARNAME).AsInteger();
                int iHX2_RightBarNum = ((FamilyInstance)fiIns).GetParameter(HX2_SPACING_PARNAME).AsInteger();
                int iHX2_DownBarNum = ((FamilyInstance)fiIns).GetParameter(HX2_COVER_PARNAME).AsInteger();
                int iHX2_Dia = ((FamilyInstance)fiIns).GetParameter(HX2_DIA_PARNAME).AsInteger();
                // Only the diameter gates this group. Each of the three side counts adds through
                // bars only when it is positive.
                if (iHX2_Dia > 0)
                {
                    // The count starts from every bar on the lower web face (down2Num), then adds
                    // the through bars for each side that has any.
                    int iHX2_SpaceNum = down2Num;
                    if (iHX2_LeftBarNum > 0)
                    {
                        iHX2_SpaceNum += GetThroughBarCnt(iB1Num, iH1Num, iHX2_LeftBarNum);
                    }
                    if (iHX2_RightBarNum > 0)
                    {
                        iHX2_SpaceNum += GetThroughBarCnt(iB1Num, iH3Num, iHX2_RightBarNum);
                    }
                    if (iHX2_DownBarNum > 0)
                    {
                        // The lower run uses iH2Num as the range and iB2Num as the count of bars
                        // that need no extra range.
                        iHX2_SpaceNum += GetThroughBarCnt(iH2Num, iB2Num, iHX2_DownBarNum);
                    }
                    Dictionary<double, int> dicDiaCount = new Dictionary<double, int>();
                    dicDiaCount.Add(iHX2_Dia, iHX2_SpaceNum);
                    result.Add(dicDiaCount);
                    iTotalNum = iTotalNum - iHX2_SpaceNum;
                }
                // Once the groups above have taken their shares, only a positive remainder becomes
                // a group. A zero or negative remainder adds nothing.
                if (iTotalNum > 0)
                {
                    Dictionary<double, int> dicDiaCount = new Dictionary<double, int>();
                    // The remaining bars are recorded under the integer read from the
                    // HX1_SPACING_PARNAME parameter.
                    int dia = ((FamilyInstance)fiIns).GetParameter(HX1_SPACING_PARNAME).AsInteger();
                    dicDiaCount.Add(dia, iTotalNum);
                    result.Add(dicDiaCount);
                }
                return result;
            }
            catch (Exception)
            {
                // Any exception, such as a missing parameter, comes back as null.
                return null;
            }
        }
        /// <summary>
        /// 计算第一种布置方式的钢筋体积
        /// </summary>
        /// <param name="fiIns"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override double GetFirViewLayoutTypeV(FamilyInstance fiIns, double dStirrupDis2Edge = 20)
        {
            //横钢筋直径
            int iWallRebarDia = ((FamilyInstance)fiIns).GetParameter(ClsWallRebarCom.sWallRebarDia).AsInteger();
            //竖钢筋直径
            int iWallVRebarDia = ((FamilyInstance)fiIns).GetParameter(ClsWallRebarCom.sWallVRebarDia).AsInteger();
            //柱钢筋直径
            int iColumnRebarDia = ((FamilyInstance)fiIns).GetParameter(ClsWallRebarCom.sColumnRebarDia).AsInteger();
            //墙厚
            var dWallThick = GetParaDValue(fiIns, ClsWallRebarCom.sWallThick);
            //墙原长度
            var dWallOriLen = GetParaDValue(fiIns, ClsWallRebarCom.sWallOriLen);
            //左侧原长
            var dLeftLength = GetParaDValue(fiIns, ClsWallRebarCom.sLeftLength);
            //右侧原长
            var dRightLeng = GetParaDValue(fiIns, ClsWallRebarCom.sRightLengh);
            //VH高度
            var dVoydHeight = GetParaDValue(fiIns, ClsWallRebarCom.sVoydHeight);
            // Column bars use whichever is larger, the vertical wall diameter or the column
            // diameter. Each volume below is the bar cross-section π·d²/4 times the bar length and
            // bar count.
            int iMaxRebarDia = iWallVRebarDia > iColumnRebarDia ? iWallVRebarDia : iColumnRebarDia;
            double dVolumeColumn = Math.PI * iMaxRebarDia * iMaxRebarDia / 4 * dVoydHeight;
            // Flange loop length: twice the thickness plus twice the flange length, minus the
            // web-width opening. With thickness 200, left 300, VoydHeight 200 and right 300: 400 +
            // 1600 − 200 = 1800.
            double dLengthVerRebar = dWallThick * 2 + (dLeftLength + dVoydHeight + dRightLeng) * 2 - dVoydHeight;
            double dVolumeWallRowRebar = Math.PI * iColumnRebarDia * iColumnRebarDia / 4 * dLengthVerRebar;
            int iLeftBarCount = GetBarCnt_H1(fiIns);
            // Each H1 bar spans the wall thickness. The right side uses the H3 count in the same
            // way.
            double dLeftVolumeWallColumnRebar = Math.PI * iWallRebarDia * iWallRebarDia / 4 * dWallThick * iLeftBarCount;
            int iRightBarCount = GetBarCnt_H3(fiIns);
            double dRightVolumeWallColumnRebar = Math.PI * iWallRebarDia * iWallRebarDia / 4 * dWallThick * iRightBarCount;
            int iVoydBarCount = GetBarCnt_B1(fiIns, dStirrupDis2Edge);
            // B1 bars run the full flange length, left + VoydHeight + right.
            double dVolumeWallColumnRebar = Math.PI * iWallRebarDia * iWallRebarDia / 4 * (dLeftLength + dVoydHeight + dRightLeng) * iVoydBarCount;

            double dWallVolume = dVolumeWallRowRebar + dLeftVolumeWallColumnRebar + dRightVolumeWallColumnRebar + dVolumeWallColumnRebar;

            // Web loop length: the web width plus twice the thickness and original length
            // together.
            double dLength = dVoydHeight + 2 * (dWallThick + dWallOriLen);
            double dVolumeStir = Math.PI * iWallVRebarDia * iWallVRebarDia / 4 * dLength;
            int iB2Count = GetBarCnt_B2(fiIns);
            // B2 bars span the web width, and H2 bars below span thickness plus original length.
            double dDownVolumeStir = Math.PI * iWallRebarDia * iWallRebarDia / 4 * dVoydHeight * iB2Count;
            int iVoydBarCount1 = GetBarCnt_H2(fiIns, dStirrupDis2Edge);
            double dVolumeWallColumnRebarStir = Math.PI * iWallRebarDia * iWallRebarDia / 4 * (dWallThick + dWallOriLen) * iVoydBarCount1;

            double dStirVolume = dVolumeStir + dDownVolumeStir + dVolumeWallColumnRebarStir;

            // The result is the sum of column, flange and web volumes. Nothing is written to m_dV3
            // here.
            return dVolumeColumn + dWallVolume + dStirVolume;
        }

        /// <summary>
        /// 计算第二种布置方式的钢筋体积
        /// </summary>
        /// <param name="fiIns"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override double GetSecViewLayoutTypeV(FamilyInstance fiIns, double dWallRebarDia, double dStirrupDis2Edge = 20)
        {
            //横钢筋直径
            int iWallRebarDia = ((FamilyInstance)fiIns).GetParameter(ClsWallRebarCom.sWallRebarDia).AsInteger();
            ((FamilyInstance)fiIns).GetParameter(ClsWallRebarCom.sWallVRebarDia).AsInteger();
            ((FamilyInstance)fiIns).GetParameter(ClsWallRebarCom.sColumnRebarDia).AsInteger();
            //墙厚
            var dWallThick = GetParaDValue(fiIns, ClsWallRebarCom.sWallThick);
            //墙原长度
            var dWallOriLen = GetParaDValue(fiIns, ClsWallRebarCom.sWallOriLen);
            //左侧原长
            var dLeftLength = GetParaDValue(fiIns, ClsWallRebarCom.sLeftLength);
            //右侧原长
            var dRightLeng = GetParaDValue(fiIns, ClsWallRebarCom.sRightLengh);
            //VH高度
            var dVoydHeight = GetParaDValue(fiIns, ClsWallRebarCom.sVoydHeight);
            // A side flag counts as set only when its parameter equals 1. Any other value is
            // treated as off.
            var bLeftB2 = ((FamilyInstance)fiIns).GetParameter(ClsWallRebarCom.sLeftB2).AsInteger() == 1;
            var bRightB2 = ((FamilyInstance)fiIns).GetParameter(ClsWallRebarCom.sRightB2).AsInteger() == 1;

            // Perimeter of the flange, inset by the stirrup distance, with the web opening and
            // both end thicknesses taken out. Thickness 200, left 300, VoydHeight 200, right 300
            // and distance 20 give 2·(1000 − 80) − 200 − 400 = 1240.
            double dOffsetLength = 2 * (dWallThick + dLeftLength + dVoydHeight + dRightLeng - 4 * dStirrupDis2Edge) - dVoydHeight - 2 * dWallThick;
            // Each side whose flag is off gets one thickness back, so the loop closes around that
            // end.
            if (!bLeftB2)
                dOffsetLength += dWallThick;
            if (!bRightB2)
                dOffsetLength += dWallThick;
            // This loop uses the dWallRebarDia argument, not the parameter diameter. Its volume
            // goes into m_dV3 and not into the return value.
            double dEL = GetVolume(dWallRebarDia, dOffsetLength, 1);
            m_dV3 += dEL;
            // A set flag adds one bar to the H1 count. When it is off, the two lines cancel out.
            // The right side does the same with H3.
            int iLeftNum = GetBarCnt_H1(fiIns) + 1;
            if (!bLeftB2)
                iLeftNum--;
            // Each end bar spans the thickness less the stirrup distance at both faces.
            double dV_EL_X = GetVolume(iWallRebarDia, dWallThick - 2 * dStirrupDis2Edge, iLeftNum);
            int Wall2Num = GetBarCnt_H3(fiIns) + 1;
            if (!bRightB2)
                Wall2Num--;
            double dV_EL_Y = GetVolume(iWallRebarDia, dWallThick - 2 * dStirrupDis2Edge, Wall2Num);
            int ELNum = GetBarCnt_B1(fiIns, dStirrupDis2Edge);
            double dV_EL_Z = GetVolume(iWallRebarDia, dLeftLength + dVoydHeight + dRightLeng - 2 * dStirrupDis2Edge, ELNum);

            double dSumV = dV_EL_X + dV_EL_Y + dV_EL_Z;
            bool bDownB2C = ((FamilyInstance)fiIns).GetParameter(ClsWallRebarCom.sDownB2).AsInteger() == 1;
            // Web loop length with the same inset. When bDownB2C is off, the VoydHeight is added
            // back and one extra B2 bar is dropped.
            double dBWallLen = 2 * (dWallThick + dWallOriLen + dVoydHeight) - dVoydHeight - 6 * dStirrupDis2Edge;
            if (!bDownB2C)
                dBWallLen += dVoydHeight;
            double dV_B2 = GetVolume(dWallRebarDia, dBWallLen, 1);
            m_dV3 += dV_B2;
            int B2Num = GetBarCnt_B2(fiIns) + 1;
            if (!bDownB2C)
                B2Num--;
            double dV_Wal2 = GetVolume(iWallRebarDia, dVoydHeight - 2 * dStirrupDis2Edge, B2Num);
            int iH2Num = GetBarCnt_H2(fiIns, dStirrupDis2Edge);
            double dV_Wal2_1 = GetVolume(iWallRebarDia, dWallThick + dWallOriLen - 2 * dStirrupDis2Edge, iH2Num);
            double dV_Walsum = dV_Wal2 + dV_Wal2_1;
            // One bar of VoydHeight length always goes into m_dV3, whatever the flags say.
            double dV_B3 = GetVolume(dWallRebarDia, dVoydHeight, 1);
            m_dV3 += dV_B3;
            // The return covers only the parameter-diameter bars. The three loop volumes are
            // available only through m_dV3.
            return dSumV + dV_Walsum;
        }

        /// <summary>
        /// 获取墙核心区面积
        /// </summary>
        /// <param name="fiInsViewLayout"></param>
        /// <param name="dStirrupDis2Edge"></param>
        /// <returns></returns>
        public override double GetCoreRangeArea(FamilyInstance fiInsViewLayout, double dStirrupDis2Edge = 20)
        {
            //墙厚
            var dWallThick = GetParaDValue(fiInsViewLayout, ClsWallRebarCom.sWallThick);
            // 墙原长度
            var dWallOriLen = GetParaDValue(fiInsViewLayout, ClsWallRebarCom.sWallOriLen);
            //左侧原长
            var dLeftLength = GetParaDValue(fiInsViewLayout, ClsWallRebarCom.sLeftLength);
            //右侧原长
            var dRightLeng = GetParaDValue(fiInsViewLayout, ClsWallRebarCom.sRightLengh);
            //VH高度
            var dVoydHeigth = GetParaDValue(fiInsViewLayout, ClsWallRebarCom.sVoydHeight);

            // Flange core: the thickness and the full flange length, each inset by the stirrup
            // distance on both sides.
            double dV1 = (dWallThick - 2 * dStirrupDis2Edge) * (dLeftLength + dVoydHeigth + dRightLeng - 2 * dStirrupDis2Edge);
            // Web core: the web width inset on both sides times the original length. With
            // thickness 200, flange 300 + 200 + 300, length 500 and distance 20: 160·760 + 160·500
            // = 201600.
            double dV2 = (dVoydHeigth - 2 * dStirrupDis2Edge) * dWallOriLen;
            return dV1 + dV2;
        }
        #region 辅助函数
        /// <summary>
        /// 获取拉通钢筋的根数
        /// </summary>
        /// <returns></returns>
        private int GetThroughBarCnt(int dHrange, int dEnsureSidesRebarCount, int dBarCount)
        {
            // Each bar adds 2. If dBarCount is greater than dEnsureSidesRebarCount, dHrange is
            // added once at the end. With dEnsureSidesRebarCount = 2, dBarCount = 4 and dHrange =
            // 3 the result is 8 + 3 = 11. A count of zero or less gives 0.
            int length = 0;
            bool bXEndRebarDian = false;
            for (int i = 1; i <= dBarCount; i++)
            {
                if (i <= dEnsureSidesRebarCount)
                {
                    length = length + 2;
                    continue;
                }
                length = length + 2;
                bXEndRebarDian = true;
            }
            if (bXEndRebarDian)
            {
                length = length + dHrange;
            }
            return length;
        }

        /// <summary>
        /// 获取侧面钢筋的根数
        /// </summary>
        /// <returns></returns>
        private int GetSideBarCnt(int dXrange, int dEnsureSidesRebarCount, int iCenterRebarCount, int DX, int dBarCount)
        {
            // Starts from DX, then walks the bars through successive bands. A bar past every band
            // adds DX a second time at the end.
            int size = DX;
            bool bEndRebarDian = false;
            for (int i = 1; i <= dBarCount; i++)
            {
                //转折点处的外侧
                if (i <= 1 + dXrange + 1)
                {
                    // The first dXrange + 2 bars add 2 each, the next dEnsureSidesRebarCount bars
                    // add 1 each, and the next iCenterRebarCount bars add 2 each. For example,
                    // with dXrange = 1, ensure = 2, center = 1, DX = 2 and 6 bars: 2 + 6 + 2 + 2 =
                    // 12, with no extra DX.
                    size = size + 2;
                }
                else if (i <= 1 + dXrange + 1 + dEnsureSidesRebarCount)
                {
                    size = size + 1;
                }
                else if (i <= 1 + dXrange + 1 + dEnsureSidesRebarCount + iCenterRebarCount)
                {
                    size = size + 2;
                }
                else
                {
                    //转折点处的内侧
                    bEndRebarDian = true;
                    size += 2;
                }
            }
            if (bEndRebarDian)
            {
                size += DX;
            }
            return size;
        }

        /// <summary>
        /// 获取墙厚方向钢筋根数
        /// </summary>
        /// <param name="fiIns"></param>
        /// <param name="dDistanceToEnd"></param>
        /// <returns></returns>
        private int GetBarCnt_B1(FamilyInstance fiIns, double dDistanceToEnd = -0.1)
        {
            // A negative end distance means "use the column cover parameter". A caller's zero or
            // positive distance is used as given.
            if (Geometry.LessThan(dDistanceToEnd, 0))
            {
                dDistanceToEnd = GetParaDValue(fiIns, ClsWallRebarCom.sColumnProtectLayerLength);
            }
            double num = 1;
            var dRange = GetParaDValue(fiIns, ClsWallRebarCom.sWallThick);
            // The spacing is the sVoydLength parameter minus 1. The range is the thickness with
            // the end distance taken off both sides.
            var dSpacing = GetParaDValue(fiIns, ClsWallRebarCom.sVoydLength) - num;
            return GetRebarCnt(dRange - 2 * dDistanceToEnd, dSpacing);
        }

        /// <summary>
        /// 获取墙原长方向钢筋根数
        /// </summary>
        /// <param name="fiIns"></param>
        /// <returns></returns>
        private int GetBarCnt_B2(FamilyInstance fiIns)
        {
            double num = 1;
            var dRange = GetParaDValue(fiIns, ClsWallRebarCom.sWallOriLen);
            // The range is the full original length with no end inset, and the spacing is
            // sWallRebarSpaceing minus 1.
            var dSpacing = GetParaDValue(fiIns, ClsWallRebarCom.sWallRebarSpaceing) - num;
            return GetRebarCnt(dRange, dSpacing);
        }
        /// <summary>
        /// 获取左侧方向钢筋根数
        /// </summary>
        /// <param name="fiIns"></param>
        /// <returns></returns>
        private int GetBarCnt_H1(FamilyInstance fiIns)
        {
            double num = 1;
            var dRange = GetParaDValue(fiIns, ClsWallRebarCom.sLeftLength);
            // The range is sLeftLength, and the spacing is sEffLeftLength minus 1.
            var dSpacing = GetParaDValue(fiIns, ClsWallRebarCom.sEffLeftLength) - num;
            return GetRebarCnt(dRange, dSpacing);
        }
        /// <summary>
        /// 获取VH方向钢筋根数
        /// </summary>
        /// <param name="fiIns"></param>
        /// <param name="dDistanceToEnd"></param>
        /// <returns></returns>
        private int GetBarCnt_H2(FamilyInstance fiIns, double dDistanceToEnd = -0.1)
        {
            if (Geometry.LessThan(dDistanceToEnd, 0))
            {
                dDistanceToEnd = GetParaDValue(fiIns, ClsWallRebarCom.sColumnProtectLayerLength);
            }
            double num = 1;
            var dRange = GetParaDValue(fiIns, ClsWallRebarCom.sVoydHeight);
            // The range is the VoydHeight less the end distance at both ends, and the spacing is
            // sEffRightLength minus 1.
            var dSpacing = GetParaDValue(fiIns, ClsWallRebarCom.sEffRightLength) - num;
            return GetRebarCnt(dRange - 2 * dDistanceToEnd, dSpacing);
        }
        /// <summary>
        /// 获取右侧方向钢筋根数
        /// </summary>
        /// <param name="fiIns"></param>
        /// <returns></returns>
        private int GetBarCnt_H3(FamilyInstance fiIns)
        {
            double num = 1;
            // Takes its spacing from sEffLeftLength, as GetBarCnt_H1 does, and its range from
            // sRightLengh.
            var dSpacing = GetParaDValue(fiIns, ClsWallRebarCom.sEffLeftLength) - num;
            var dRange = GetParaDValue(fiIns, ClsWallRebarCom.sRightLengh);
            return GetRebarCnt(dRange, dSpacing);
        }
        /// <summary>
        /// 根据为零的墙段替换为一字形或L形构件
        /// </summary>
        /// <param name="elem"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override bool ChangeWallShape(Element elem)
        {
            // The element's owner view sets the orientation. The replacement is placed in this
            // view as well.
            View view = elem.Document.GetElement(elem.OwnerViewId) as View;
            XYZ ptInsert = XYZ.Zero;
            double dAngle = 0;
            GetInsertLoc(elem, ref ptInsert, ref dAngle);
            // Unit direction of the flange: the X axis rotated by the insertion angle.
            var lienVec = CommonMethod.XYZUtils.RotateVect(dAngle, XYZ.BasisX);
            var inserLoc = ptInsert;
            double tmpAngle = dAngle;
            Element e = null;
            var dB1 = GetParaDValue(elem as FamilyInstance, B1_PARNAME);
            var dB2 = GetParaDValue(elem as FamilyInstance, B2_PARNAME);
            var dH1 = GetParaDValue(elem as FamilyInstance, H1_PARNAME);
            var dH2 = GetParaDValue(elem as FamilyInstance, H2_PARNAME);
            var dH3 = GetParaDValue(elem as FamilyInstance, H3_PARNAME);

            //容差
            var TOLER = 0.001;
            // No web (B2 is zero): the T becomes a straight piece, B1 thick, covering whichever
            // flange legs remain.
            if (HYCodeBase.Math.MathUtility.IsEqual(dB2, 0, TOLER))
            {
                if (HYCodeBase.Math.MathUtility.IsEqual(dH1, 0, TOLER))
                {
                    if (HYCodeBase.Math.MathUtility.IsEqual(dH3, 0, TOLER))
                    {
                        // Only the centre part remains, so the insertion point moves back half of
                        // H2 along the flange.
                        inserLoc = ptInsert + lienVec.Negate() * HYCodeBase.Math.UnitUtility.MMToFeet(dH2 / 2);
                        tmpAngle = dAngle;
                        e = TypeOneRebarInfoManager.CreateTypeOneElem(view, inserLoc, dB1, dH2, tmpAngle);
                    }
                    else
                    {
                        inserLoc = ptInsert + lienVec.Negate() * HYCodeBase.Math.UnitUtility.MMToFeet(dH2 / 2);
                        tmpAngle = dAngle;
                        e = TypeOneRebarInfoManager.CreateTypeOneElem(view, inserLoc, dB1, dH2 + dH3, tmpAngle);
                    }
                }
                else if (HYCodeBase.Math.MathUtility.IsEqual(dH3, 0, TOLER))
                {
                    // With only H1 left, the insertion point moves forward half of H2 and the
                    // angle turns by π, so the straight piece runs back over H1.
                    inserLoc = ptInsert + lienVec * HYCodeBase.Math.UnitUtility.MMToFeet(dH2 / 2);
                    tmpAngle = dAngle + Math.PI;
                    e = TypeOneRebarInfoManager.CreateTypeOneElem(view, inserLoc, dB1, dH1 + dH2, tmpAngle);
                }
                else
                {
                    // Whole flange: the start moves back by H1 + H2/2, so the piece covers H1 + H2
                    // + H3.
                    inserLoc = ptInsert + lienVec.Negate() * HYCodeBase.Math.UnitUtility.MMToFeet(dH1 + dH2 / 2);
                    tmpAngle = dAngle;
                    e = TypeOneRebarInfoManager.CreateTypeOneElem(view, inserLoc, dB1, dH1 + dH2 + dH3, tmpAngle);
                }
            }
            else if (HYCodeBase.Math.MathUtility.IsEqual(dH1, 0, TOLER))
            {
                // Only the web is left: a straight piece H2 thick and B1 + B2 long, turned −90°
                // and shifted half of B1 along the rotated view up direction.
                if (HYCodeBase.Math.MathUtility.IsEqual(dH3, 0, TOLER))
                {
                    inserLoc = ptInsert + CommonMethod.XYZUtils.RotateVect(dAngle, view.UpDirection) * HYCodeBase.Math.UnitUtility.MMToFeet(dB1 / 2);
                    tmpAngle = dAngle - Math.PI / 2;
                    e = TypeOneRebarInfoManager.CreateTypeOneElem(view, inserLoc, dH2, dB1 + dB2, tmpAngle);
                }
                else
                {
                    inserLoc = ptInsert;
                    tmpAngle = dAngle;
                    // With only the H3 arm and the web left, the result is an L. The L factory
                    // takes its lengths in feet, so each value goes through MMToFeet.
                    e = TypeLRebarInfoManager.CreatLWall(elem, ptInsert, HYCodeBase.Math.UnitUtility.MMToFeet(dH2), HYCodeBase.Math.UnitUtility.MMToFeet(dH3), HYCodeBase.Math.UnitUtility.MMToFeet(dB1), HYCodeBase.Math.UnitUtility.MMToFeet(dB2), tmpAngle);
                }
            }
            else if (HYCodeBase.Math.MathUtility.IsEqual(dH3, 0, TOLER))
            {
                inserLoc = ptInsert;
                // With the H1 arm and the web, the L is turned by 1.5π and its legs are given in a
                // different order.
                tmpAngle = dAngle + Math.PI * 1.5;
                e = TypeLRebarInfoManager.CreatLWall(elem, ptInsert, HYCodeBase.Math.UnitUtility.MMToFeet(dB1), HYCodeBase.Math.UnitUtility.MMToFeet(dB2), HYCodeBase.Math.UnitUtility.MMToFeet(dH2), HYCodeBase.Math.UnitUtility.MMToFeet(dH1), tmpAngle);
            }
            else
            {
                // All legs are present: the T stays as it is and the base method is not called.
                return true;
            }
            // If no replacement was made, the original stays and nothing is recorded, but the base
            // method still runs.
            if (e != null)
            {
                // 记录下信息
                m_dicNewTypeWall_OldWallId.Add(e, elem.Id.IntegerValue);
                // 删除原来的
                elem.Document.Delete(elem.Id);
            }
            return base.ChangeWallShape(elem);
        }
        /// <summary>
        /// 创建T形构件
        /// </summary>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static Element CreateTTypeElem(View view, XYZ ptInsert, double dAngle, double dB1, double dB2, double dH1, double dH2, double dH3)
        {
            // This overload of NewFamilyInstance takes a view, so the instance is specific to that
            // view.
            FamilySymbol fs = GetDefaultFiSymbol(InspectionRebarFamilyName, view.Document);
            FamilyInstance fi = view.Document.Create.NewFamilyInstance(ptInsert, fs, view);
            // The rotation axis passes through the insertion point along the view direction, so
            // the element turns in the view plane by dAngle radians.
            Line axis = Line.CreateBound(ptInsert, ptInsert + view.ViewDirection * 5);
            ElementTransformUtils.RotateElement(view.Document, fi.Id, axis, dAngle);
            // 赋值
            fi.GetParameter(B1_PARNAME).Set(dB1);
            fi.GetParameter(B2_PARNAME).Set(dB2);
            fi.GetParameter(H1_PARNAME).Set(dH1);
            fi.GetParameter(H2_PARNAME).Set(dH2);
            fi.GetParameter(H3_PARNAME).Set(dH3);
            return fi;
        }
        /// <summary>
        /// 根据交点创建T形构件
        /// </summary>
        /// <param name="elem"></param>
        /// <param name="ptInsert"></param>
        /// <param name="ptLeft"></param>
        /// <param name="ptDown"></param>
        /// <param name="ptRight"></param>
        /// <param name="dB1"></param>
        /// <param name="dH2"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static Element CreateTTypeElem(Element elem, XYZ ptInsert, XYZ ptLeft, XYZ ptDown, XYZ ptRight, double dB1, double dH2)
        {
            View view = elem.Document.GetElement(elem.OwnerViewId) as View;
            // 左右两侧长度
            double dLeftLength = ptInsert.DistanceTo(ptLeft) - dH2 / 2; ;
            double dRightLength = ptInsert.DistanceTo(ptRight) - dH2 / 2; ;
            // 下侧长度
            double dDownLength = ptInsert.DistanceTo(ptDown) - dB1 / 2;
            // The rotation is the signed angle from the view's right direction to the
            // left-to-right direction, measured about the view direction. ptLeft and ptRight must differ,
            // or the normalised direction is undefined.
            var rot = view.RightDirection.AngleOnPlaneTo((ptRight - ptLeft).Normalize(), view.ViewDirection);
            // The argument order puts the web length in dB2, the left arm in dH1 and the right arm
            // in dH3.
            return CreateTTypeElem(view, ptInsert, rot, dB1, dDownLength, dLeftLength, dH2, dRightLength);
        }
        #endregion
    }

}
