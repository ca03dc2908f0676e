/*
 * Estimates reinforcement for a Z-shaped wall family instance made of six segments (H1, H2 and V1
 * to V4), and reshapes such a wall when an end segment has zero length. Bar counts per segment
 * come from the segment length, a cover value and a spacing parameter. GetTypesForceRebarDia_Cnt
 * groups those counts by diameter, while the two view-layout methods turn lengths and counts into
 * steel volumes of the form π·d²/4 times length. ChangeWallShape first stores the wall's location
 * point, direction vector and mirror flag in instance fields; the port helpers then read those
 * fields to place the end points of a replacement straight or L-shaped wall.
 */
using CommonBase;
using Autodesk.Revit.DB;
using HYRGeometry;
using System;
using System.Collections.Generic;
using WelviVio.Revit;

namespace WallDesign.WallRebarInfoCheck
{
    /// <summary>
    /// Instance fields carry the wall being reshaped from ChangeWallShape into its port helpers;
    /// the rebar methods work only on the instance they are passed, apart from
    /// GetSecViewLayoutTypeV adding to the inherited m_dV3.
    /// </summary>
    public class TypeZRebarInfoManager : TypesRebarBaseInfo
    {
        /// <summary>
        /// Returns one single-entry dictionary per bar group, each mapping a diameter to a count:
        /// the left and right L connection bars, the left and right Z connection bars, then the
        /// remaining force bars. Keeping separate dictionaries lets two groups share a diameter
        /// without a duplicate-key clash.
        /// </summary>
        public override List<Dictionary<double, int>> GetTypesForceRebarDia_Cnt(FamilyInstance fiIns)
        {
            try
            {
                if (fiIns == null)
                {
                    return null;
                }
                GetParaDValue(fiIns,"外侧保护层厚度");

                // Passing -0.1 makes these counters fall back to the family's outer cover
                // parameter instead of a stirrup distance.
                int nV4_Cnt = GetRebarCntV4(fiIns, -0.1);
                int nH2_Cnt = GetRebarCntH2(fiIns);
                // Group totals are segment counts plus 2 or 4 fixed bars, with the H2 count
                // doubled here and the V1 count doubled in the V2–V1 group.
                int nTotal_V4_H2 = 2 + 2 * nH2_Cnt + nV4_Cnt;
                int nH1_Cnt = GetRebarCntH1(fiIns, -0.1);
                int nV3_Cnt = GetRebarCntV3(fiIns, -0.1);
                int nV2_Cnt = GetRebarCntV2(fiIns, -0.1);
                int nTotal_V4_H1 = 4 + nV4_Cnt + nH1_Cnt;
                int nTotal_V3 = 2 * nV3_Cnt;
                int nTotal_H1_V2 = 4 + nH1_Cnt + nV2_Cnt;
                int nV1_Cnt = GetRebarCntV1(fiIns);
                int nTotal_V2_V1 = 2 + nV2_Cnt + 2 * nV1_Cnt;
                // With V4=3, H2=2, H1=4, V3=2, V2=3 and V1=1, the five groups are 9, 11, 4, 11 and
                // 7, so nTotal is 42. Each connection group found below is subtracted from it.
                int nTotal = nTotal_V4_H2 + nTotal_V4_H1 + nTotal_V3 + nTotal_H1_V2 + nTotal_V2_V1;

                List<Dictionary<double, int>> lsVx = new List<Dictionary<double, int>>();
                int CutRebarLayer_S_00X = fiIns.GetParameter("L形连接筋_左侧_布置层数").AsInteger();
                int CutRebarDia_00X = fiIns.GetParameter("L形连接筋_左侧_钢筋直径").AsInteger();
                // A side gets L connection bars only when both its layer count and its diameter
                // are positive. A zero in either leaves those bars in the force-bar remainder.
                if (CutRebarLayer_S_00X > 0 && CutRebarDia_00X > 0)
                {
                    // The left side counts from V4, H2 and H1; the right side, below, counts from
                    // V2, V1 and H1.
                    int nHasCutRebarCnt_00X = CalcLConnectRebarCnt(nV4_Cnt, nH2_Cnt, nH1_Cnt, CutRebarLayer_S_00X);
                    Dictionary<double, int> dicCutLeftRebar = new Dictionary<double, int>();
                    dicCutLeftRebar.Add(CutRebarDia_00X, nHasCutRebarCnt_00X);
                    lsVx.Add(dicCutLeftRebar);
                    nTotal -= nHasCutRebarCnt_00X;
                }
                int CutRebarLayer_S_2X = fiIns.GetParameter("L形连接筋_右侧_布置层数").AsInteger();
                int CutRebarDia_2X = fiIns.GetParameter("L形连接筋_右侧_钢筋直径").AsInteger();
                if (CutRebarLayer_S_2X > 0 && CutRebarDia_2X > 0)
                {
                    int nHasCutRebarCnt_2X = CalcLConnectRebarCnt(nV2_Cnt, nV1_Cnt, nH1_Cnt, CutRebarLayer_S_2X);
                    Dictionary<double, int> dicCutRightRebar = new Dictionary<double, int>();
                    dicCutRightRebar.Add(CutRebarDia_2X, nHasCutRebarCnt_2X);
                    lsVx.Add(dicCutRightRebar);
                    nTotal -= nHasCutRebarCnt_2X;
                }

                // For Z connection bars, only the diameter decides whether the group exists. The
                // end and middle layer counts only add bars on top of a base group total.
                int CutRebarL00_Layer_Mid = fiIns.GetParameter("Z形连接筋_左侧_4x布置层数").AsInteger();
                int CutRebarL00_Layer_End = fiIns.GetParameter("Z形连接筋_左侧_1x布置层数").AsInteger();
                int CutRebarL00_Dia = fiIns.GetParameter("Z形连接筋_左侧_4x钢筋直径").AsInteger();
                if (CutRebarL00_Dia > 0)
                {
                    // The left Z group starts from the whole H1–V2 total (11 in the example
                    // above), then adds end bars from V1 and V2 and middle bars from V3, V4 and
                    // H1.
                    int nTmp_Cnt = nTotal_H1_V2;
                    if (CutRebarL00_Layer_End > 0)
                    {
                        nTmp_Cnt += CalcZEndConnectRebarCnt(nV1_Cnt, nV2_Cnt, CutRebarL00_Layer_End);
                    }
                    if (CutRebarL00_Layer_Mid > 0)
                    {
                        nTmp_Cnt += CalcZMidConnectRebarCnt(nV3_Cnt, nV4_Cnt, nH1_Cnt, CutRebarL00_Layer_Mid);
                    }
                    Dictionary<double, int> dicCutLeftRebar_Port_4 = new Dictionary<double, int>();
                    dicCutLeftRebar_Port_4.Add(CutRebarL00_Dia, nTmp_Cnt);
                    lsVx.Add(dicCutLeftRebar_Port_4);
                    // If the subtractions take nTotal to zero or below, the force-bar entry
                    // further down is left out.
                    nTotal -= nTmp_Cnt;
                }
                int CutRebarL02_Layer_End = fiIns.GetParameter("Z形连接筋_右侧_1x布置层数").AsInteger();
                int CutRebarL02_Layer_Mid = fiIns.GetParameter("Z形连接筋_右侧_4x布置层数").AsInteger();
                int CutRebarL02_Dia = fiIns.GetParameter("Z形连接筋_右侧_4x钢筋直径").AsInteger();
                if (CutRebarL02_Dia > 0)
                {
                    // The right Z group starts from the V4–H1 total instead, taking end bars from
                    // H2 and V4 and middle bars from V3, V2 and H1.
                    int nTmp_Cnt = nTotal_V4_H1;
                    if (CutRebarL02_Layer_End > 0)
                    {
                        nTmp_Cnt += CalcZEndConnectRebarCnt(nH2_Cnt, nV4_Cnt, CutRebarL02_Layer_End);
                    }
                    if (CutRebarL02_Layer_Mid > 0)
                    {
                        nTmp_Cnt += CalcZMidConnectRebarCnt(nV3_Cnt, nV2_Cnt, nH1_Cnt, CutRebarL02_Layer_Mid);
                    }
                    Dictionary<double, int> dicCutRightRebar_Port_4 = new Dictionary<double, int>();
                    dicCutRightRebar_Port_4.Add(CutRebarL02_Dia, nTmp_Cnt);
                    lsVx.Add(dicCutRightRebar_Port_4);
                    nTotal -= nTmp_Cnt;
                }

                if (nTotal > 0)
                {
                    Dictionary<double, int> dicForceRebar = new Dictionary<double, int>();
                    // The force-bar diameter is read only when a positive remainder exists.
                    int nForceDia = fiIns.GetParameter("墙身内力筋直径").AsInteger();
                    dicForceRebar.Add(nForceDia, nTotal);
                    lsVx.Add(dicForceRebar);
                }
                // Entries appear in the order the checks pass, so an absent group shifts later
                // ones; callers should read the diameter keys rather than index positions.
                return lsVx;
            }
            catch (Exception ex)
            {
                // Any exception thrown while reading parameters or counting discards the partial
                // list and returns null, the same as a null instance.
                return null;
            }
        }

        /// <summary>
        /// 获取墙身第一视图的钢筋用量
        /// </summary>
        /// <param name="fiIns"></param>
        /// <param name="dStirrupDis2Edge">保护层厚度</param>
        public override double GetFirViewLayoutTypeV(FamilyInstance fiIns, double dStirrupDis2Edge = 20)
        {
            //1、参数获取
            double dV2 = GetParaDValue(fiIns, "垂直段2长度");
            // Sums steel volume over three long runs, their cross bars and two corners, each as
            // π·d²/4 times length.
            double dV3 = GetParaDValue(fiIns, "垂直段3长度");
            double dV4 = GetParaDValue(fiIns, "垂直段4长度");
            double dH2 = GetParaDValue(fiIns, "水平段2长度");
            double dH1 = GetParaDValue(fiIns, "水平段1长度");
            double dV1 = GetParaDValue(fiIns, "垂直段1长度");
            // The three Z connection-bar diameters size the long runs, while the wall tie diameter
            // sizes every cross bar.
            int CS_00Dia = fiIns.GetParameter("Z形连接筋_左侧_1x钢筋直径").AsInteger();
            int CS_02Dia = fiIns.GetParameter("Z形连接筋_右侧_3x钢筋直径").AsInteger();
            int CS_03Dia = fiIns.GetParameter("Z形连接筋_右侧_4x钢筋直径").AsInteger();
            int nConnectRabDia = fiIns.GetParameter("墙身拉结筋直径").AsInteger();

            //水平段2及垂直段4
            double dLen_H2 = 2.0 * (dH2 + dH1 + dV4) - dH1 - dV4;
            // The run length above simplifies to 2·H2 + H1 + V4. With H2=300, H1=200 and V4=400
            // that is 1200, so a 12 diameter bar gives about 113.1 × 1200 ≈ 135,700.
            double dV_H2Long = Math.PI * CS_02Dia * CS_02Dia / 4.0 * dLen_H2;
            int nCnt_H2 = GetRebarCntH2(fiIns);
            // Cross bars counted along H2 each span V4, and those counted along V4 each span H2 +
            // H1.
            double dV_H2Side = Math.PI * nConnectRabDia * nConnectRabDia / 4.0 * dV4 * nCnt_H2;
            // Only the V4, V3, H1 and V2 counts take the stirrup distance as their cover; the H2
            // and V1 counts ignore it.
            int nCnt_V4 = GetRebarCntV4(fiIns, dStirrupDis2Edge);
            double dV_V4Connect = Math.PI * nConnectRabDia * nConnectRabDia / 4.0 * (dH2 + dH1) * nCnt_V4;
            double dV_Part1 = dV_H2Long + dV_V4Connect + dV_H2Side;

            //水平段1及垂直段2、3、4
            double dLen_H1 = 2.0 * (dH1 + dV2 + dV3 + dV4) - dH1 - dV4;
            // This run simplifies to H1 + 2·(V2 + V3) + V4 and uses the left 1x diameter.
            double dV_H1Long = Math.PI * CS_00Dia * CS_00Dia / 4.0 * dLen_H1;
            int nCnt_V3 = GetRebarCntV3(fiIns, dStirrupDis2Edge);
            double dV_V3Connect = Math.PI * nConnectRabDia * nConnectRabDia / 4.0 * dH1 * nCnt_V3;
            int nCnt_H1 = GetRebarCntH1(fiIns, dStirrupDis2Edge);
            double dV_H1Connect = Math.PI * nConnectRabDia * nConnectRabDia / 4.0 * (dV2 + dV3 + dV4) * nCnt_H1;
            double dV_Part2 = dV_H1Long + dV_V3Connect + dV_H1Connect;

            //垂直段1及垂直段2
            double dLen_V1 = 2.0 * (dV2 + dH1 + dV1) - dH1 - dV2;
            // This run simplifies to V2 + H1 + 2·V1 and uses the right 4x diameter.
            double dV_V1Long = Math.PI * CS_03Dia * CS_03Dia / 4.0 * dLen_V1;
            int nCnt_V2 = GetRebarCntV2(fiIns, dStirrupDis2Edge);
            double dV_V2Connect = Math.PI * nConnectRabDia * nConnectRabDia / 4.0 * (dH1 + dV1) * nCnt_V2;
            int nCnt_V1 = GetRebarCntV1(fiIns);
            double dV_V1Side = Math.PI * nConnectRabDia * nConnectRabDia / 4.0 * dV2 * nCnt_V1;
            double dV_Part3 = dV_V1Long + dV_V2Connect + dV_V1Side;

            //转角处取较大直径
            int nCornerDia1 = CS_00Dia > CS_02Dia ? CS_00Dia : CS_02Dia;
            // Corner 1 spans H1 + V4 at the larger of the left 1x and right 3x diameters (12 and
            // 16 give 16). Corner 2 spans H1 + V2 with the left 1x and right 4x diameters.
            double dCornerLen1 = dH1 + dV4;
            double dV_Corner1 = Math.PI * nCornerDia1 * nCornerDia1 / 4.0 * dCornerLen1;
            int nCornerDia2 = CS_00Dia > CS_03Dia ? CS_00Dia : CS_03Dia;
            double dCornerLen2 = dH1 + dV2;
            double dV_Corner2 = Math.PI * nCornerDia2 * nCornerDia2 / 4.0 * dCornerLen2;

            // Nothing is stored on the instance here, unlike the second-view method.
            return dV_Part1 + dV_Part2 + dV_Part3 + dV_Corner1 + dV_Corner2;
        }

        /// <summary>
        /// Splits its result in two: bar volumes at dWallRebarDia are added to the inherited m_dV3,
        /// and only tie-bar volumes are returned. m_dV3 is not reset here, so repeated calls keep
        /// adding to it, and a caller must read it after the call.
        /// </summary>
        public override double GetSecViewLayoutTypeV(FamilyInstance fiIns, double dWallRebarDia, double dStirrupDis2Edge = 20)
        {
            //1、参数获取
            double dV2 = GetParaDValue(fiIns, "垂直段2长度");
            double dV3 = GetParaDValue(fiIns, "垂直段3长度");
            double dV4 = GetParaDValue(fiIns, "垂直段4长度");
            double dH2 = GetParaDValue(fiIns, "水平段2长度");
            double dH1 = GetParaDValue(fiIns, "水平段1长度");
            double dV1 = GetParaDValue(fiIns, "垂直段1长度");
            fiIns.GetParameter("Z形连接筋_左侧_1x钢筋直径").AsInteger();
            fiIns.GetParameter("Z形连接筋_右侧_3x钢筋直径").AsInteger();
            fiIns.GetParameter("Z形连接筋_右侧_4x钢筋直径").AsInteger();
            int nConnectRabDia = fiIns.GetParameter("墙身拉结筋直径").AsInteger();
            // The flag is true only when the parameter reads exactly 1. It decides whether the V4
            // stretch joins the first run and whether the H2 cross-bar count keeps its extra bar.
            bool bCngS_00Dia = (fiIns.GetParameter("Z形连接筋_左侧_1x布置 - 1坐标关联沿墙身外侧").AsInteger() == 1);
            //构件钢筋总用量
            double dTC1_S = dV4 - 2 * dStirrupDis2Edge + (2 * dH2 - 2 * dStirrupDis2Edge) + dH1 - dStirrupDis2Edge;
            // The first run is (V4 − 2c) + (2·H2 − 2c) + (H1 − c). With V4=400, H2=300, H1=200 and
            // c=20 that is 360 + 560 + 180 = 1100, or 700 once V4 is dropped.
            if (!bCngS_00Dia)
            {
                dTC1_S -= dV4;
            }
            double dTvC1_S = GetVolume(dWallRebarDia, dTC1_S, 1);
            m_dV3 += dTvC1_S;

            // Cross bars on H2 are its count plus one, minus one when the flag is set, so the flag
            // trades that extra cross bar for the V4 stretch in the run above.
            int nCntGG1 = GetRebarCntH2(fiIns) + 1;
            if (bCngS_00Dia)
            {
                nCntGG1--;
            }
            double dTC2_S = GetVolume((double)nConnectRabDia, (dV4 - 2 * dStirrupDis2Edge), nCntGG1);
            int nCntGG2 = GetRebarCntV4(fiIns, dStirrupDis2Edge);
            double dTC2_S2 = GetVolume((double)nConnectRabDia, (dH2 + dH1 - 2 * dStirrupDis2Edge), nCntGG2);
            double dTC2_S3 = dTC2_S + dTC2_S2;

            // The middle run, 2·V3 + (V2 − c) + (V4 − c), is charged in full at the wall diameter.
            double dTC3_S = 2 * dV3 + dV2 - dStirrupDis2Edge + dV4 - dStirrupDis2Edge;
            double dTvC3_S = GetVolume(dWallRebarDia, dTC3_S, 1);
            m_dV3 += dTvC3_S;

            int nCntGG3 = GetRebarCntV3(fiIns, dStirrupDis2Edge);
            double dTC4_S = GetVolume((double)nConnectRabDia, (dH1 - 2 * dStirrupDis2Edge), nCntGG3);
            int nCntGG4 = GetRebarCntH1(fiIns, dStirrupDis2Edge);
            double dTC4_S2 = GetVolume((double)nConnectRabDia, (dV2 + dV3 + dV4 - 2 * dStirrupDis2Edge), nCntGG4);
            double dTC4_S3 = dTC4_S + dTC4_S2;

            // The right-side flag also counts only at exactly 1. When it is not set, V2 leaves the
            // run below and the V1 cross-bar count loses its extra bar.
            bool dCngS_02Dia = (fiIns.GetParameter("Z形连接筋_右侧_4x布置坐标关联沿墙身内侧").AsInteger() == 1);
            // Before that adjustment, the run is (H1 + V1 − 2c) + (V2 − 2c) + (V1 − c).
            double dTC5_S = dH1 + dV1 - 2 * dStirrupDis2Edge + (dV2 - 2 * dStirrupDis2Edge) + (dV1 - dStirrupDis2Edge);
            if (!dCngS_02Dia)
            {
                dTC5_S -= dV2;
            }
            double dTvC5_S = GetVolume(dWallRebarDia, dTC5_S, 1);
            m_dV3 += dTvC5_S;

            int nCntGG5 = GetRebarCntV1(fiIns) + 1;
            if (!dCngS_02Dia)
            {
                nCntGG5--;
            }
            double dTC6_S = GetVolume((double)nConnectRabDia, (dV2 - 2 * dStirrupDis2Edge), nCntGG5);
            int nCntGG6 = GetRebarCntV2(fiIns, dStirrupDis2Edge);
            double dTC6_S2 = GetVolume((double)nConnectRabDia, (dH1 + dV1 - 2 * dStirrupDis2Edge), nCntGG6);
            double dTC6_S3 = dTC6_S + dTC6_S2;

            // The two corner runs, H1 + V4 − 2c and H1 + V2 − 2c, also go into m_dV3 at the wall
            // diameter.
            double dTC9_hh_1 = dH1 + dV4 - 2 * dStirrupDis2Edge;
            double dTvC9_hh_1 = GetVolume(dWallRebarDia, dTC9_hh_1, 1);
            double dTC9_hh_2 = dH1 + dV2 - 2 * dStirrupDis2Edge;
            double dTvC9_hh_2 = GetVolume(dWallRebarDia, dTC9_hh_2, 1);
            double dTvC9_hh = dTvC9_hh_1 + dTvC9_hh_2;

            m_dV3 += dTvC9_hh;
            // The returned value holds only tie bars, for the H2/V4, V3/H1 and V1/V2 pairs.
            return dTC2_S3 + dTC4_S3 + dTC6_S3;
        }

        /// <summary>
        /// 获取核心区面积
        /// </summary>
        public override double GetCoreRangeArea(FamilyInstance fiInsViewLayout, double dStirrupDis2Edge = 20)
        {
            // The core area is three rectangles, one per vertical segment: the V2 band by H1 + V1,
            // the V4 band by H2 + H1, and the V3 band by H1, each adjusted by the stirrup distance
            // c.
            double dV2 = GetParaDValue(fiInsViewLayout, "垂直段2长度");
            double dV3 = GetParaDValue(fiInsViewLayout, "垂直段3长度");
            double dV4 = GetParaDValue(fiInsViewLayout, "垂直段4长度");
            double dH2 = GetParaDValue(fiInsViewLayout, "水平段2长度");
            double dH1 = GetParaDValue(fiInsViewLayout, "水平段1长度");
            double dV1 = GetParaDValue(fiInsViewLayout, "垂直段1长度");
            double dArea_V2 = (dH1 + dV1 - 2 * dStirrupDis2Edge) * (dV2 - 2 * dStirrupDis2Edge);
            double dArea_V4 = (dH2 + dH1 - 2 * dStirrupDis2Edge) * (dV4 - 2 * dStirrupDis2Edge);
            // With H1=200, V3=300 and c=20, the V3 term is 160 × 340 = 54,400.
            double dArea_V3 = (dH1 - 2 * dStirrupDis2Edge) * (dV3 + 2 * dStirrupDis2Edge);
            return dArea_V2 + dArea_V3 + dArea_V4;
        }

        #region 内部方法

        #region 获取钢筋根数
        /// <summary>
        /// L形连接筋计数
        /// </summary>
        /// <param name="nTotalSide_R_TotalCnt">侧边钢筋根数</param>
        /// <param name="nTotal_L_CS_01_01">端部钢筋根数</param>
        /// <param name="nTotal_L_CS_01_02">中部钢筋根数</param>
        /// <param name="nHasLayer">布置层数</param>
        /// <returns></returns>
        private int CalcLConnectRebarCnt(int nTotalSide_R_TotalCnt, int nTotal_L_CS_01_01, int nTotal_L_CS_01_02, int nHasLayer)
        {
            // The count starts at 1. Each layer adds bars by band: the first n + 2 layers (n being
            // the second argument) add 2 each, the next m layers (the third argument) add 1 each,
            // and any layers beyond add 2 each and set b4Port.
            int nLayerCnt = 1;
            bool b4Port = false;
            for (int i = 1; i <= nHasLayer; ++i)
            {
                if (i <= nTotal_L_CS_01_01 + 1 + 1)
                {
                    nLayerCnt += 2;
                }
                else if (i > (nTotal_L_CS_01_01 + 1 + 1) && i <= (nTotal_L_CS_01_01 + 1 + 1 + nTotal_L_CS_01_02))
                {
                    nLayerCnt += 1;
                }
                else
                {
                    b4Port = true;
                    nLayerCnt += 2;
                }
            }
            // b4Port adds one more bar. With n=2 and m=4, 5 layers give 1 + 8 + 1 = 10, while 9
            // layers give 1 + 8 + 4 + 2 + 1 = 16.
            if (b4Port)
            {
                nLayerCnt += 1;
            }
            return nLayerCnt;
        }
        /// <summary>
        /// Z形连接筋端部计数
        /// </summary>
        /// <param name="nTotal_L_CS_01_01">端部钢筋根数</param>
        /// <param name="nTotal_L_CS_01_02">相邻段钢筋根数</param>
        /// <param name="nHasLayer">布置层数</param>
        /// <returns></returns>
        private int CalcZEndConnectRebarCnt(int nTotal_L_CS_01_01, int nTotal_L_CS_01_02, int nHasLayer)
        {
            // Every layer adds 2 bars either way. The test only records whether the layers go past
            // the first n (the first argument); if so, the adjacent segment count is added once at
            // the end. With n=2 and an adjacent count of 5, 4 layers give 8 + 5 = 13, and 2 layers
            // give 4.
            bool b4Port = false;
            int nLayerCnt = 0;
            for (int i = 1; i <= nHasLayer; ++i)
            {
                if (i < nTotal_L_CS_01_01 + 1)
                {
                    nLayerCnt += 2;
                }
                else
                {
                    b4Port = true;
                    nLayerCnt += 2;
                }
            }
            if (b4Port)
            {
                nLayerCnt += nTotal_L_CS_01_02;
            }
            return nLayerCnt;
        }
        /// <summary>
        /// Z形连接筋中部计数
        /// </summary>
        /// <param name="nTotal_L_CS_00_02">中部钢筋根数</param>
        /// <param name="nTotal_L_CS_00_01">相邻段钢筋根数</param>
        /// <param name="nTotal_L_CS_01_02">另一侧钢筋根数</param>
        /// <param name="nHasLayer">布置层数</param>
        /// <returns></returns>
        private int CalcZMidConnectRebarCnt(int nTotal_L_CS_00_02, int nTotal_L_CS_00_01, int nTotal_L_CS_01_02, int nHasLayer)
        {
            // The first n + 1 layers add 2 each, the next m add 1 each, and later layers add 2
            // each and trigger a single addition of the third argument. With n=1, m=3, a third
            // argument of 4 and 6 layers: 4 + 3 + 2 + 4 = 13.
            bool b4Port = false;
            int nLayerCnt = 0;
            for (int i = 1; i <= nHasLayer; ++i)
            {
                if (i <= nTotal_L_CS_00_02 + 1)
                {
                    nLayerCnt += 2;
                }
                else if (i > (nTotal_L_CS_00_02 + 1) && i <= (nTotal_L_CS_00_02 + 1.0 + nTotal_L_CS_00_01))
                {
                    nLayerCnt += 1;
                }
                else
                {
                    nLayerCnt += 2;
                    b4Port = true;
                }
            }
            if (b4Port)
            {
                nLayerCnt += nTotal_L_CS_01_02;
            }
            return nLayerCnt;
        }

        /// <summary>
        /// 垂直段2钢筋根数
        /// </summary>
        private int GetRebarCntV2(FamilyInstance fiIns, double dCover = -0.1)
        {
            // A negative cover is a sentinel, the default −0.1, meaning the outer cover parameter
            // is read instead. A zero cover is kept as it is.
            if (Geometry.LessThan(dCover, 0))
            {
                dCover = GetParaDValue(fiIns, "外侧保护层厚度");
            }
            // The spacing is read under a string-table key and reduced by dOffset before
            // GetRebarCnt turns the cover-trimmed length and spacing into a count.
            double dOffset = 1;
            double dLen = GetParaDValue(fiIns, "垂直段2长度");
            double dSpace = GetParaDValue(fiIns, StringTable.StringLookup.GetString(6844)) - dOffset;
            return GetRebarCnt(dLen - 2 * dCover, dSpace);
        }

        /// <summary>
        /// 垂直段3钢筋根数
        /// </summary>
        private int GetRebarCntV3(FamilyInstance fiIns, double dCover = -0.1)
        {
            if (Geometry.LessThan(dCover, 0))
            {
                dCover = GetParaDValue(fiIns, "外侧保护层厚度");
            }
            double dOffset = 1;
            double dLen = GetParaDValue(fiIns, "垂直段3长度");
            double dSpace = GetParaDValue(fiIns, StringTable.StringLookup.GetString(6566)) - dOffset;
            // V3 passes its length plus twice the cover, whereas V2, V4 and H1 subtract it.
            return GetRebarCnt(dLen + 2 * dCover, dSpace);
        }

        /// <summary>
        /// 垂直段4钢筋根数
        /// </summary>
        private int GetRebarCntV4(FamilyInstance fiIns, double dCover = -0.1)
        {
            if (Geometry.LessThan(dCover, 0))
            {
                dCover = GetParaDValue(fiIns, "外侧保护层厚度");
            }
            double dOffset = 1;
            double dLen = GetParaDValue(fiIns, "垂直段4长度");
            double dSpace = GetParaDValue(fiIns, StringTable.StringLookup.GetString(6792)) - dOffset;
            return GetRebarCnt(dLen - 2 * dCover, dSpace);
        }

        /// <summary>
        /// 水平段2钢筋根数
        /// </summary>
        private int GetRebarCntH2(FamilyInstance fiIns)
        {
            // H2 takes no cover argument, and its full segment length goes to GetRebarCnt.
            double dOffset = 1;
            double dLen = GetParaDValue(fiIns, "水平段2长度");
            double dSpace = GetParaDValue(fiIns, StringTable.StringLookup.GetString(6766)) - dOffset;
            return GetRebarCnt(dLen, dSpace);
        }

        /// <summary>
        /// 水平段1钢筋根数
        /// </summary>
        private int GetRebarCntH1(FamilyInstance fiIns, double dCover = -0.1)
        {
            double dOffset = 1;
            if (Geometry.LessThan(dCover, 0))
            {
                dCover = GetParaDValue(fiIns, "外侧保护层厚度");
            }
            double dLen = GetParaDValue(fiIns, "水平段1长度");
            double dSpace = GetParaDValue(fiIns, StringTable.StringLookup.GetString(6590)) - dOffset;
            return GetRebarCnt(dLen - 2 * dCover, dSpace);
        }

        /// <summary>
        /// 垂直段1钢筋根数
        /// </summary>
        private int GetRebarCntV1(FamilyInstance fiIns)
        {
            // As with H2, the full V1 length is used with no cover.
            double dOffset = 1;
            double dLen = GetParaDValue(fiIns, "垂直段1长度");
            double dSpace = GetParaDValue(fiIns, StringTable.StringLookup.GetString(6818)) - dOffset;
            return GetRebarCnt(dLen, dSpace);
        }
        #endregion
        #endregion

        #region 第一视图信息转水平向第二视图
        /// <summary>
        /// 墙身信息改变,端部长度为零时改成一字形或L形墙身
        /// </summary>
        /// <param name="elem"></param>
        /// <returns></returns>
        public override bool ChangeWallShape(Element elem)
        {
            // Returns false only for a missing element or document. Every other path, including no
            // change or a failed creation, returns true, so true means the wall was handled, not
            // that it was reshaped.
            if (elem == null || elem.Document == null)
            {
                return false;
            }
            m_element = elem;
            // The family path is kept in a static field, shared by all instances.
            m_wallDesignPath = PubMathMethod.GetBIMFamily_RevPath(elem.Document);

            // dH3 and dB3 hold the H2 and V4 lengths, and comparing each against 0 with
            // Geometry.IsEqual picks the target shape.
            double dH3 = TypeLRebarInfoManager.GetParam(m_element, m_sH2Name);
            double dB3 = TypeLRebarInfoManager.GetParam(m_element, m_sV4Name);
            bool bHWall = Geometry.IsEqual(dH3, 0);
            bool bBWall = Geometry.IsEqual(dB3, 0);

            // If both are non-zero, the wall stays a Z wall and nothing is changed.
            if (!bHWall && !bBWall)
            {
                return true;
            }

            // The location and the mirror flag must be set before the port methods run, because
            // those methods read m_ptWallLocation, m_vectorWallY and m_bMirrored. A wall whose
            // location is not a point is kept.
            if (!SetWallLocationPara(m_element))
            {
                return true;
            }
            //获取是否为镜像族
            SetWallDirParam(m_element);

            Element createWall = null;
            // If both are zero, a straight wall is built between the two ends from GetL2LWallPort,
            // with the H1 length as its thickness.
            if (bHWall && bBWall)
            {
                //两端均为零时转为一字墙
                XYZ ptPortL;
                XYZ ptPortR;
                GetL2LWallPort(out ptPortL, out ptPortR);
                double dH1 = TypeLRebarInfoManager.GetParam(m_element, m_sH1Name);
                createWall = TypeLRebarInfoManager.CreatYiZiWall(m_element, ptPortL, ptPortR, dH1);
            }
            else if (bHWall)
            {
                XYZ ptL;
                XYZ ptM;
                GetZ2HWallPort(out ptL, out ptM);
                // A mirrored family swaps which of H1 and V2 each leg receives, matching the
                // swapped end points from GetZ2HWallPort.
                string sH_Dir = m_bMirrored ? m_sV2Name : m_sH1Name;
                string sV_Name = m_bMirrored ? m_sH1Name : m_sV2Name;
                double dH1 = TypeLRebarInfoManager.GetParam(m_element, sH_Dir);
                double dH2 = TypeLRebarInfoManager.GetParam(m_element, sV_Name);
                createWall = TypeLRebarInfoManager.CreatLWall(m_element, m_ptWallLocation, ptL, dH1, ptM, dH2);
            }
            else if (bBWall)
            {
                XYZ ptTpL;
                XYZ ptM;
                XYZ ptR;
                GetZ2BWallPort(out ptTpL, out ptM, out ptR);
                // V4 is zero here, so the flange thickness is V2, as in the branch above.
                string sV_Dir = m_bMirrored ? m_sV2Name : m_sH1Name;
                string sV_Name = m_bMirrored ? m_sH1Name : m_sV2Name;

                double dV1 = TypeLRebarInfoManager.GetParam(m_element, sV_Dir);
                double dH2 = TypeLRebarInfoManager.GetParam(m_element, sV_Name);

                // Here the first point passed is ptTpL, whereas the H2 branch passes the location
                // point itself.
                createWall = TypeLRebarInfoManager.CreatLWall(m_element, ptTpL, ptM, dV1, ptR, dH2);
            }
            // If creation returns null, the original wall is kept and true is still returned.
            if (createWall == null)
            {
                return true;
            }
            // The old id is recorded against the new wall before the original is deleted.
            // Document.Delete needs an open Revit transaction held by the caller.
            m_dicNewTypeWall_OldWallId.Add(createWall, m_element.Id.IntegerValue);
            m_element.Document.Delete(m_element.Id);
            return true;
        }
        /// <summary>
        /// 创建Z形墙
        /// </summary>
        /// <param name="oldWall">基础墙</param>
        /// <param name="bMirror">构件是否要镜像</param>
        /// <param name="ptLocation">点坐标定位</param>
        /// <param name="vecDir">翻转方向</param>
        /// <param name="dH1">限制条件h1</param>
        /// <param name="dH2">限制条件h2</param>
        /// <param name="dH3">限制条件h3</param>
        /// <param name="dB1">限制条件b1</param>
        /// <param name="dB2">限制条件b2</param>
        /// <param name="dB3">限制条件b3</param>
        /// <returns></returns>
        public static Element CreatZWall(Element oldWall, bool bMirror, XYZ ptLocation, XYZ vecDir, double dH1, double dH2, double dH3, double dB1, double dB2, double dB3)
        {
            // Picks the mirrored or plain Z family by bMirror and places it at ptLocation in the
            // old wall's view. Arguments map by position, not by name: dH1→H2, dH2→H1, dH3→V1,
            // dB1→V2, dB2→V3, dB3→V4.
            View view = TypeLRebarInfoManager.GetWallView(oldWall);
            if (view == null)
            {
                return null;
            }
            FamilyInstance fi = TypeLRebarInfoManager.CreateInstance(bMirror ? m_sZMirrorFamilyName : m_sZFamilyName, ptLocation, view);
            if (fi == null)
            {
                return null;
            }
            TypeLRebarInfoManager.SetFamilyParam(fi, "水平段2长度", dH1);
            TypeLRebarInfoManager.SetFamilyParam(fi, "水平段1长度", dH2);
            TypeLRebarInfoManager.SetFamilyParam(fi, "垂直段1长度", dH3);
            TypeLRebarInfoManager.SetFamilyParam(fi, "垂直段2长度", dB1);
            TypeLRebarInfoManager.SetFamilyParam(fi, "垂直段3长度", dB2);
            TypeLRebarInfoManager.SetFamilyParam(fi, "垂直段4长度", dB3);

            // The rotation about ptLocation toward vecDir is applied after the lengths are set.
            TypeLRebarInfoManager.RotateElement(vecDir, ptLocation, view, fi.Id);
            return fi;
        }


        /// <summary>
        /// 更改墙体的参照点与方向参数计算
        /// </summary>
        /// <param name="element"></param>
        /// <returns></returns>
        private bool SetWallLocationPara(Element element)
        {
            Location l = element.Location;
            if (l == null)
            {
                return false;
            }
            LocationPoint lc = l as LocationPoint;
            if (lc == null)
            {
                return false;
            }
            //获取到的是绘制墙的插入点坐标
            m_ptWallLocation = lc.Point;
            // The direction vector is BasisX turned by the instance rotation about Z, so a
            // rotation of π/2 gives BasisY. Normalizing keeps it unit length for the later
            // multiplications by segment lengths.
            m_vectorWallY = XYZ.BasisX;
            double dRAngle = lc.Rotation;
            Transform tfRotate = Transform.CreateRotationAtPoint(XYZ.BasisZ, dRAngle, m_ptWallLocation);
            m_vectorWallY = tfRotate.OfVector(m_vectorWallY).Normalize();
            return true;
        }


        /// <summary>
        /// 判断Z形墙是否为镜像族
        /// </summary>
        private void SetWallDirParam(Element element)
        {
            m_bMirrored = false;
            FamilyInstance fi = element as FamilyInstance;
            if (fi == null)
            {
                return;
            }

            // m_bMirrored is cleared on entry and set to true here only for the mirrored family,
            // so an instance reused on a plain wall after a mirrored one reads false.
            string sFamilyNmae = fi.Symbol.FamilyName;
            if (string.IsNullOrWhiteSpace(sFamilyNmae))
            {
                return;
            }
            if (sFamilyNmae.Equals(m_sZMirrorFamilyName))
            {
                m_bMirrored = true;
            }
        }

        /// <summary>
        /// 一字墙两端点坐标计算
        /// </summary>
        /// <param name="ptL"></param>
        /// <param name="ptR"></param>
        private void GetL2LWallPort(out XYZ ptL, out XYZ ptR)
        {
            // The straight wall runs along vecY2 from half of V2 behind the location to half of V2
            // plus V3 and V4 ahead, so its length is V2 + V3 + V4. With V2=200, V3=300 and V4=0,
            // the ends sit 100 and 400 from the location, 500 apart.
            double dB = TypeLRebarInfoManager.GetParam(m_element, m_sV2Name) * 0.5
                  + TypeLRebarInfoManager.GetParam(m_element, m_sV3Name)
                  + TypeLRebarInfoManager.GetParam(m_element, m_sV4Name);
            double dC = TypeLRebarInfoManager.GetParam(m_element, m_sV2Name) * 0.5;

            // 4.71238898038469 is 3π/2 radians, a 270° turn about Z, which takes the direction
            // vector (1,0,0) to (0,-1,0).
            XYZ vecY2 = Transform.CreateRotationAtPoint(XYZ.BasisZ, 4.71238898038469, m_ptWallLocation).OfVector(m_vectorWallY).Normalize();

            ptL = m_ptWallLocation - vecY2.Normalize() * dC;
            ptR = m_ptWallLocation + vecY2.Normalize() * dB;
        }

        /// <summary>
        /// 水平段2为零时L形墙端点坐标计算
        /// </summary>
        /// <param name="ptL"></param>
        /// <param name="ptM"></param>
        private void GetZ2HWallPort(out XYZ ptL, out XYZ ptM)
        {
            // One leg measures half of H1 plus V1, and the other half of V2 plus V3 and V4.
            // Without mirroring, they lie along the direction vector and along vecY2 respectively.
            double dH = TypeLRebarInfoManager.GetParam(m_element, m_sH1Name) * 0.5 + TypeLRebarInfoManager.GetParam(m_element, m_sV1Name);
            double dH2 = TypeLRebarInfoManager.GetParam(m_element, m_sV2Name) * 0.5 + TypeLRebarInfoManager.GetParam(m_element, m_sV3Name) + TypeLRebarInfoManager.GetParam(m_element, m_sV4Name);

            // A mirrored instance swaps the two lengths, puts ptL on +vecY2 and puts ptM on the
            // negative direction vector.
            if (m_bMirrored)
            {
                double dh2 = dH;
                dH = dH2;
                dH2 = dh2;
            }
            XYZ vecY2 = Transform.CreateRotationAtPoint(XYZ.BasisZ, 4.71238898038469, m_ptWallLocation).OfVector(m_vectorWallY).Normalize();

            if (m_bMirrored)
            {
                ptL = m_ptWallLocation + vecY2.Normalize() * dH;
                ptM = m_ptWallLocation - m_vectorWallY.Normalize() * dH2;
            }
            else
            {
                ptL = m_ptWallLocation + m_vectorWallY.Normalize() * dH;
                ptM = m_ptWallLocation + vecY2.Normalize() * dH2;
            }
        }

        /// <summary>
        /// 垂直段4为零时L形墙端点坐标计算
        /// </summary>
        private void GetZ2BWallPort(out XYZ ptTpL, out XYZ ptM, out XYZ ptR)
        {
            // Within this class this helper runs only when V4 is zero, so the half-V4 terms
            // vanish: ptTpL lies V2/2 + V3 back along vecY2, and both leg ends are measured from
            // ptTpL.
            double dHHH1 = TypeLRebarInfoManager.GetParam(m_element, m_sV2Name) * 0.5 + TypeLRebarInfoManager.GetParam(m_element, m_sV3Name)
                           + TypeLRebarInfoManager.GetParam(m_element, m_sV4Name) * 0.5;
            double dBBB2 = TypeLRebarInfoManager.GetParam(m_element, m_sH1Name) * 0.5 + TypeLRebarInfoManager.GetParam(m_element, m_sH2Name);
            double dBBB3 = TypeLRebarInfoManager.GetParam(m_element, m_sV2Name) + TypeLRebarInfoManager.GetParam(m_element, m_sV3Name)
                           + TypeLRebarInfoManager.GetParam(m_element, m_sV4Name) * 0.5;
            // Mirroring swaps the leg lengths, sending ptM back along vecY2 and ptR forward along
            // the direction vector.
            if (m_bMirrored)
            {
                double dcc = dBBB2;
                dBBB2 = dBBB3;
                dBBB3 = dcc;
            }

            XYZ vecY2 = Transform.CreateRotationAtPoint(XYZ.BasisZ, 4.71238898038469, m_ptWallLocation).OfVector(m_vectorWallY).Normalize();

            ptTpL = m_ptWallLocation - vecY2.Normalize() * dHHH1;

            if (m_bMirrored)
            {
                ptM = ptTpL - vecY2.Normalize() * dBBB2;
                ptR = ptTpL + m_vectorWallY.Normalize() * dBBB3;
            }
            else
            {
                ptM = ptTpL - m_vectorWallY.Normalize() * dBBB2;
                ptR = ptTpL - vecY2.Normalize() * dBBB3;
            }
        }
        #endregion

        #region 内部变量
        /// <summary>
        /// This static state is shared by every instance: the family path set by ChangeWallShape,
        /// and the two Z family names that SetWallDirParam compares against and CreatZWall places.
        /// </summary>
        private static string m_wallDesignPath = "";
        private static string m_sZMirrorFamilyName = "03G101-1(YS-Z1-2x)";
        private static string m_sZFamilyName = "03G101-1(YS-Z1-1x)";
        /// <summary>
        /// These parameter names are used by ChangeWallShape and the port helpers; the rebar
        /// methods spell the same names inline.
        /// </summary>
        private static string m_sH2Name = "水平段2长度";
        private static string m_sH1Name = "水平段1长度";
        private static string m_sV1Name = "垂直段1长度";
        private static string m_sV2Name = "垂直段2长度";
        private static string m_sV3Name = "垂直段3长度";
        private static string m_sV4Name = "垂直段4长度";

        /// <summary>
        /// Per-call state is written by ChangeWallShape, SetWallLocationPara and SetWallDirParam
        /// and read by the port helpers. The defaults are the origin, BasisX and not mirrored.
        /// </summary>
        private Element m_element;
        private XYZ m_ptWallLocation = XYZ.Zero;
        private XYZ m_vectorWallY = XYZ.BasisX;
        private bool m_bMirrored;
        #endregion
    }
}
