/*
 * Computes rebar counts, rebar volumes and core area for one shape of layout family instance,
 * whose outline is set by the B1, B2, B3, Length, WallInsideHoleB and WallInsideHoleD parameters.
 * It can also replace that instance with a simpler element when some of those dimensions are zero.
 * Every method reads its dimensions and diameters from instance parameters. The private
 * Get…RebarCnt helpers turn a span and a spacing parameter into a bar count through the inherited
 * GetRebarCnt, and those counts feed the per-diameter breakdown and both plan-view volume sums.
 * The second-view sum and ChangeWallShape also write to inherited fields, m_dV3 and
 * m_dicNewTypeWall_OldWallId.
 */
using CommonMethod;
using HongYe.Revit;
using System;
using System.Collections.Generic;

namespace WallDesign.WallRebarInfoCheck
{
    public class TypeTenRebarInfoManager : TypesRebarBaseInfo
    {
        /// <summary>
        /// Parameter names are resolved once per type and are read only by ChangeWallShape; the
        /// other methods call GetText() each time.
        /// </summary>
        private static string s_strHoleB = EDivisionInfo.WallInsideHoleB.GetText();
        private static string s_strLength = EDivisionInfo.Length.GetText();
        private static string s_strHoleD = EDivisionInfo.WallInsideHoleD.GetText();
        private static string s_strB1 = EDivisionInfo.B1.GetText();
        private static string s_strB2 = EDivisionInfo.B2.GetText();
        private static string s_strB3 = EDivisionInfo.B3.GetText();

        /// <summary>
        /// 墙身注释中计算暗柱箍筋的算法
        /// </summary>
        /// <param name="fiIns"></param>
        /// <returns></returns>
        public override List<Dictionary<double, int>> GetTypesForceRebarDia_Cnt(Autodesk.Revit.DB.FamilyInstance fiIns)
        {
            try
            {
                if (fiIns == null)
                    return null;
                // The remaining counts come from the helpers with their default edge distance, so
                // Length and B2 spans are reduced by the DistanceWallInsideEdgeToStirrupEdge
                // parameter. The plan-view methods instead reduce them by their dStirrupDis2Edge
                // argument.
                var dOneStirrup2Edge = GetParaDValue(fiIns, EDivisionInfo.DistanceWallInsideEdgeToStirrupEdge.GetText());
                var xDirectionLeftEdgeRebarCnt = GetB1RebarCnt(fiIns);
                var xDirectionRightEdgeRebarCnt = GetB3RebarCnt(fiIns);
                var xDirectionCenterRebarCnt = GetLengthRebarCnt(fiIns);
                // Each direction counts two end bars plus both edge groups plus the centre group.
                // For example, a B1 count of 3 and a Length count of 4 give 2 + 6 + 4 = 12. The Y
                // total uses the B3 count in place of the B1 count.
                var totalXDirectionRebarCnt = 2 + xDirectionLeftEdgeRebarCnt * 2 + xDirectionCenterRebarCnt;
                var totalYDirectionRebarCnt = 2 + xDirectionRightEdgeRebarCnt * 2 + xDirectionCenterRebarCnt;
                var yDirectionUpCenterRebarCnt = GetHoleBRebarCnt(fiIns);
                var yDirectionDownCenterRebarCnt = GetHoleDRebarCnt(fiIns);
                var yDirectionCenterRebarCnt = GetB2RebarCnt(fiIns);
                // The fixed 4 matches the four vertical edge bars that are given the S5 diameter
                // further down.
                var yDirectionUpOwnRebarCnt = 4;

                var yDirectionCenter2EdgeRebarCnt = 2 + 2 * yDirectionUpCenterRebarCnt + yDirectionCenterRebarCnt;
                var yDirectionDown2EdgeTotalCnt = 2 + 2 * yDirectionDownCenterRebarCnt + yDirectionCenterRebarCnt;
                // This grand total is spent group by group below. Whatever is left after every
                // group with a diameter has been subtracted goes to the S3 diameter at the end.
                var totalRebarCnt = totalXDirectionRebarCnt + totalYDirectionRebarCnt + yDirectionCenter2EdgeRebarCnt + yDirectionDown2EdgeTotalCnt + yDirectionUpOwnRebarCnt;

                // Each group becomes its own one-entry dictionary, so the same diameter can appear
                // in several list items. A caller that wants one total per diameter must add them
                // up itself.
                var resList = new List<Dictionary<double, int>>();
                //横向左侧
                var xDiaV = fiIns.GetParameter(EDivisionInfo.S1_LeftRebarDia.GetText()).AsInteger();
                var xCnt = fiIns.GetParameter(EDivisionInfo.S1_LeftRebarCount.GetText()).AsInteger();
                // A group is only emitted, and only subtracted from the total, when both its
                // diameter and its count are positive. A zero or unset parameter leaves those bars
                // in the remainder.
                if (xDiaV > 0 && xCnt > 0)
                {
                    var dicTemp = new Dictionary<double, int>();
                    var totalCntX = xCnt * 2 + xDirectionCenterRebarCnt;
                    dicTemp.Add(xDiaV, totalCntX);
                    resList.Add(dicTemp);
                    totalRebarCnt -= totalCntX;
                }
                var xDia2_v = fiIns.GetParameter(EDivisionInfo.S1_RightRebarDia.GetText()).AsInteger();
                var xCnt2 = fiIns.GetParameter(EDivisionInfo.S1_RightRebarCount.GetText()).AsInteger();
                if (xDia2_v > 0 && xCnt2 > 0)
                {
                    var dicTemp = new Dictionary<double, int>();
                    var totalCntX = xCnt2 * 2 + xDirectionCenterRebarCnt;
                    dicTemp.Add(xDia2_v, totalCntX);
                    resList.Add(dicTemp);
                    totalRebarCnt -= totalCntX;
                }
                var yDia = fiIns.GetParameter(EDivisionInfo.S2_LeftRebarDia.GetText()).AsInteger();
                var yCnt = fiIns.GetParameter(EDivisionInfo.S2_LeftRebarCount.GetText()).AsInteger();
                if (yDia > 0 && yCnt > 0)
                {
                    var dicTemp = new Dictionary<double, int>();
                    var totalCnt = yCnt * 2 + yDirectionCenterRebarCnt;
                    dicTemp.Add(yDia, totalCnt);
                    resList.Add(dicTemp);
                    totalRebarCnt -= totalCnt;
                }
                var yDia1 = fiIns.GetParameter(EDivisionInfo.S2_RightRebarDia.GetText()).AsInteger();
                var yCnt1 = fiIns.GetParameter(EDivisionInfo.S2_RightRebarCount.GetText()).AsInteger();
                if (yDia1 > 0 && yCnt1 > 0)
                {
                    var dicTemp = new Dictionary<double, int>();
                    var totalCnt = yCnt1 * 2 + yDirectionCenterRebarCnt;
                    dicTemp.Add(yDia1, totalCnt);
                    resList.Add(dicTemp);
                    totalRebarCnt -= totalCnt;
                }
                var xCnt3 = fiIns.GetParameter(EDivisionInfo.S3_Up2DownRebarCount.GetText()).AsInteger();
                var xCnt4 = fiIns.GetParameter(EDivisionInfo.S4_Up2DownRebarCount.GetText()).AsInteger();
                var xCnt5 = fiIns.GetParameter(EDivisionInfo.S5_Up2DownRebarCount.GetText()).AsInteger();
                var xCnt6 = fiIns.GetParameter(EDivisionInfo.H_RightRebarCount.GetText()).AsInteger();

                // The S5 diameter is used for all four up-to-down groups and for the vertical edge
                // bars. The S3 diameter is used only for the remainder.
                var dia = fiIns.GetParameter(EDivisionInfo.S5_Up2DownRebarDia.GetText()).AsInteger();

                if (xCnt3 > 0 && dia > 0)
                {
                    var itemS2 = new Dictionary<double, int>();
                    var totalCnt = 2 * xCnt3 + xDirectionCenterRebarCnt;
                    // When the requested count fits inside the edge group, the centre bars are not
                    // added. With a left-edge count of 3, a request of 2 gives 4 bars, while a
                    // request of 5 gives 10 plus the centre count.
                    if (xCnt3 <= xDirectionLeftEdgeRebarCnt)
                    {
                        totalCnt = 2 * xCnt3;
                    }
                    itemS2.Add(dia, totalCnt);
                    resList.Add(itemS2);
                    totalRebarCnt -= totalCnt;
                }
                if (xCnt4 > 0 && dia > 0)
                {
                    var itemS3 = new Dictionary<double, int>();
                    var totalCnt = 2 * xCnt4 + xDirectionCenterRebarCnt;
                    if (xCnt4 <= xDirectionRightEdgeRebarCnt)
                    {
                        totalCnt = 2 * xCnt4;
                    }
                    itemS3.Add(dia, totalCnt);
                    resList.Add(itemS3);
                    totalRebarCnt -= totalCnt;
                }
                if (xCnt5 > 0 && dia > 0)
                {
                    var itemS4 = new Dictionary<double, int>();
                    var totalCnt = 2 * xCnt5 + yDirectionCenterRebarCnt;
                    if (xCnt5 <= yDirectionUpCenterRebarCnt)
                    {
                        totalCnt = 2 * xCnt5;
                    }
                    itemS4.Add(dia, totalCnt);
                    resList.Add(itemS4);
                    totalRebarCnt -= totalCnt;
                }
                if (xCnt6 > 0 && dia > 0)
                {
                    var itemS5 = new Dictionary<double, int>();
                    var totalCnt = 2 * xCnt6 + yDirectionCenterRebarCnt;
                    if (xCnt6 <= yDirectionDownCenterRebarCnt)
                    {
                        totalCnt = 2 * xCnt6;
                    }
                    itemS5.Add(dia, totalCnt);
                    resList.Add(itemS5);
                    totalRebarCnt -= totalCnt;
                }
                //竖向边缘箍筋 dia cnt
                if (dia > 0)
                {
                    var itemS6 = new Dictionary<double, int>();
                    var totalCnt = 4;
                    itemS6.Add(dia, totalCnt);
                    resList.Add(itemS6);
                    totalRebarCnt -= totalCnt;
                }

                // The remainder can go to zero or below when the groups cover more than the
                // computed total. In that case no remainder entry is added.
                if (totalRebarCnt > 0)
                {
                    var itemS7 = new Dictionary<double, int>();
                    var sdia = fiIns.GetParameter(EDivisionInfo.S3_Up2DownRebarDia.GetText()).AsInteger();
                    itemS7.Add(sdia, totalRebarCnt);
                    resList.Add(itemS7);
                }
                return resList;
            }
            catch (Exception ex)
            {
                // Any exception raised while reading parameters, as with a null instance, makes
                // the result null rather than a partial list.
                return null;
            }
        }
        /// <summary>
        /// 获取暗柱第一层平面布置的钢筋（垂直视图方向） 单位mm
        /// </summary>
        /// <param name="fiIns">布置类实例</param>
        /// <param name="dStirrupDis2Edge">箍筋到端部的距离</param>
        /// <returns></returns>
        public override double GetFirViewLayoutTypeV(Autodesk.Revit.DB.FamilyInstance fiIns, double dStirrupDis2Edge = 20)
        {
            var dWallHoleB = GetParaDValue(fiIns, EDivisionInfo.WallInsideHoleB.GetText());
            var dLeangth = GetParaDValue(fiIns, EDivisionInfo.Length.GetText());
            var dHeight = GetParaDValue(fiIns, EDivisionInfo.WallInsideHoleD.GetText());
            var dB1 = GetParaDValue(fiIns, EDivisionInfo.B1.GetText());
            var dB2 = GetParaDValue(fiIns, EDivisionInfo.B2.GetText());
            var dB3 = GetParaDValue(fiIns, EDivisionInfo.B3.GetText());

            var dStirrup_dia = fiIns.GetParameter(EDivisionInfo.EndStirrupsRebarDia.GetText()).AsInteger();

            var x_dia = fiIns.GetParameter(EDivisionInfo.H_LeftRebarDia.GetText()).AsInteger();
            var y_dia = fiIns.GetParameter(EDivisionInfo.V_LeftRebarDia.GetText()).AsInteger();

            // This count uses the B1 span with no edge deduction.
            var vertical_cntOfMain = GetB1RebarCnt(fiIns);
            //周边箍筋的长度和
            double stirrup_long_m = 2 * (dB1 + dB2 + dB3) + 2 * dLeangth;
            // Each term is the bar cross-section π·d²/4 times a total bar length. The result is a
            // volume in the same length units as the parameters, read here as millimetres. For
            // example, a 10 mm stirrup over a 2000 mm perimeter gives about 157080.
            double stirrup_len_m = Math.PI * dStirrup_dia * dStirrup_dia / 4 * stirrup_long_m;//mm
            //竖向边缘主筋
            double vertical_edge_len_m = Math.PI * y_dia * y_dia / 4 * dLeangth * vertical_cntOfMain;

            // Only the Length and B2 counts are reduced by dStirrupDis2Edge at both ends.
            int x_cnt = GetLengthRebarCnt(fiIns, dStirrupDis2Edge);

            double x_wallThickLess2Ls_m = dB1 + dB2 + dB3;
            double x_len_m = Math.PI * y_dia * y_dia / 4 * x_wallThickLess2Ls_m * x_cnt;

            int z_cnt = GetB3RebarCnt(fiIns);
            double z_len_m = Math.PI * y_dia * y_dia / 4 * dLeangth * z_cnt;

            double stirrup_other_len_m = stirrup_len_m + vertical_edge_len_m + x_len_m + z_len_m;
            //横孔边缘箍筋
            double stirrup_long_n = 2 * (dWallHoleB + dLeangth + dHeight + dB2);
            // The second stirrup loop uses the H_LeftRebarDia diameter, while the first loop uses
            // EndStirrupsRebarDia. Both loops are included in the returned sum.
            double stirrup_len_n = Math.PI * x_dia * x_dia / 4 * stirrup_long_n;
            //横孔详图边缘
            int holeBRebarCnt = GetHoleBRebarCnt(fiIns);
            double length_vertical_tabu_m = Math.PI * y_dia * y_dia / 4 * dB2 * holeBRebarCnt;
            //第一列
            int b2RebarCnt = GetB2RebarCnt(fiIns, dStirrupDis2Edge);
            double len4 = dWallHoleB + dLeangth + dHeight;
            double length_vertical_tee_m = Math.PI * y_dia * y_dia / 4 * len4 * b2RebarCnt;
            int holeDRebarCnt = GetHoleDRebarCnt(fiIns);
            double length_Vertical_cross_siphon_m = Math.PI * y_dia * y_dia / 4 * dB2 * holeDRebarCnt;
            //横孔其他
            double length_Horizontal_hole_other_m = length_vertical_tabu_m + length_Vertical_cross_siphon_m + length_vertical_tee_m + stirrup_len_n;

            // Unlike GetSecViewLayoutTypeV, this method neither changes m_dV3 nor uses GetVolume.
            double length_firViewLayout_m = stirrup_other_len_m + length_Horizontal_hole_other_m;
            return length_firViewLayout_m;
        }

        /// <summary>
        /// 获取暗柱第二层平面布置的钢筋（垂直视图方向） 单位mm
        /// </summary>
        /// <param name="fiIns">布置类实例</param>
        /// <param name="dWallRebarDia">暗柱水平和竖向钢筋直径</param>
        /// <param name="dStirrupDis2Edge">箍筋到端部的距离</param>
        /// <returns></returns>
        public override double GetSecViewLayoutTypeV(Autodesk.Revit.DB.FamilyInstance fiIns, double dWallRebarDia, double dStirrupDis2Edge = 20)
        {
            var dWallHoleB = GetParaDValue(fiIns, EDivisionInfo.WallInsideHoleB.GetText());
            var dLeangth = GetParaDValue(fiIns, EDivisionInfo.Length.GetText());
            var dHeight = GetParaDValue(fiIns, EDivisionInfo.WallInsideHoleD.GetText());
            var dB1 = GetParaDValue(fiIns, EDivisionInfo.B1.GetText());
            var dB2 = GetParaDValue(fiIns, EDivisionInfo.B2.GetText());
            var dB3 = GetParaDValue(fiIns, EDivisionInfo.B3.GetText());

            var dStirrup_dia = fiIns.GetParameter(EDivisionInfo.EndStirrupsRebarDia.GetText()).AsInteger();
            var x_dia = fiIns.GetParameter(EDivisionInfo.H_LeftRebarDia.GetText()).AsInteger();
            var y_dia = fiIns.GetParameter(EDivisionInfo.V_LeftRebarDia.GetText()).AsInteger();

            //判断墙竖向是否有多余的钢筋
            bool flag1 = fiIns.GetParameter(EDivisionInfo.OverX_S1ToLeft.GetText()).AsInteger() == 1;

            bool flag2 = fiIns.GetParameter(EDivisionInfo.OverX_S1ToRight.GetText()).AsInteger() == 1;
            //周长和
            double D14 = 2 * (dB1 + dB2 + dB3 - 2 * dStirrupDis2Edge);
            if (!flag1)
            {
                D14 += dLeangth;
            }
            if (!flag2)
            {
                D14 += dLeangth;
            }
            //周边箍筋体积和
            double v1 = GetVolume(dWallRebarDia, D14, 1);
            // Stirrup volumes go only into the inherited m_dV3 field and are left out of the
            // returned value. Because the field is added to and never reset here, each call raises
            // it again.
            m_dV3 += v1;
            //平行于放置筋的墙体片段竖向钢筋  每个根数
            int b1RebarCnt = GetB1RebarCnt(fiIns) + 1;
            if (!flag1)
            {
                b1RebarCnt--;
            }
            // GetVolume comes from the base class. It is called with a diameter, one bar length
            // and a bar count.
            double v2 = GetVolume(y_dia, dLeangth - 2 * dStirrupDis2Edge, b1RebarCnt);
            int b3RebarCnt = GetB3RebarCnt(fiIns) + 1;
            if (!flag2)
            {
                b3RebarCnt--;
            }
            double v3 = GetVolume(y_dia, dLeangth - 2 * dStirrupDis2Edge, b3RebarCnt);
            //垂直于方向筋的钢筋体积
            int lengthRebarCnt = GetLengthRebarCnt(fiIns, dStirrupDis2Edge) + 1;
            double v4 = GetVolume(y_dia, dB1 + dB2 + dB3 - 2 * dStirrupDis2Edge, lengthRebarCnt);

            double vVolumeFirstRow = v2 + v3 + v4;
            //暗孔第二行
            //暗孔箍筋体积
            bool flag3 = fiIns.GetParameter(EDivisionInfo.OverY_S3ToUp.GetText()).AsInteger() == 1;

            bool flag4 = fiIns.GetParameter(EDivisionInfo.OverY_S3ToDown.GetText()).AsInteger() == 1;
            //周长
            double D19 = 2 * (dWallHoleB + dLeangth + dHeight - 2 * dStirrupDis2Edge);
            if (!flag3)
            {
                D19 += dB2;
            }
            if (!flag4)
            {
                D19 += dB2;
            }
            double v5 = GetVolume(dWallRebarDia, D19, 1);
            m_dV3 += v5;
            //平行于方向的钢筋
            int holeBRebarCnt = GetHoleBRebarCnt(fiIns) + 1;
            if (!flag3)
            {
                holeBRebarCnt--;
            }
            double v6 = GetVolume(y_dia, dB2 - 2 * dStirrupDis2Edge, holeBRebarCnt);
            int holeDRebarCnt = GetHoleDRebarCnt(fiIns) + 1;
            if (!flag4)
            {
                holeDRebarCnt--;
            }
            double v7 = GetVolume(y_dia, dB2 - 2 * dStirrupDis2Edge, holeDRebarCnt);
            //垂直于方向的钢筋
            int b2RebarCnt = GetB2RebarCnt(fiIns, dStirrupDis2Edge);
            double v8 = GetVolume(y_dia, dWallHoleB + dLeangth + dHeight - 2 * dStirrupDis2Edge, b2RebarCnt);

            double vVolumeSecondRow = v6 + v7 + v8;

            // The result is the sum of the six longitudinal bar volumes over both rows, without
            // the two stirrup volumes.
            double res = vVolumeFirstRow + vVolumeSecondRow;

            return res;
        }

        /// <summary>
        /// 计算暗柱平面布置图上核心的面积
        /// </summary>
        /// <param name="fiInsViewLayout">布置类实例</param>
        /// <param name="dStirrupDis2Edge">箍筋到端部的距离</param>
        /// <returns></returns>
        public override double GetCoreRangeArea(Autodesk.Revit.DB.FamilyInstance fiInsViewLayout, double dStirrupDis2Edge = 20)
        {
            var dWallHoleB = GetParaDValue(fiInsViewLayout, EDivisionInfo.WallInsideHoleB.GetText());
            var dLeangth = GetParaDValue(fiInsViewLayout, EDivisionInfo.Length.GetText());
            var dHeight = GetParaDValue(fiInsViewLayout, EDivisionInfo.WallInsideHoleD.GetText());
            var dB1 = GetParaDValue(fiInsViewLayout, EDivisionInfo.B1.GetText());
            var dB2 = GetParaDValue(fiInsViewLayout, EDivisionInfo.B2.GetText());
            var dB3 = GetParaDValue(fiInsViewLayout, EDivisionInfo.B3.GetText());
            // The core is two overlapping rectangles shrunk by the stirrup distance. The
            // Length-by-(B1+B2+B3) strip and the B2-by-(HoleB+Length+HoleD) strip share a
            // Length-by-B2 block, and that block is subtracted once. For example, Length=400,
            // B1=200, B2=300, B3=200, HoleB=HoleD=300 and d=20 give 237600 + 249600 − 93600 =
            // 393600.
            double v1 = (dLeangth - 2 * dStirrupDis2Edge) * (dB1 + dB2 + dB3 - 2 * dStirrupDis2Edge);
            double v2 = (dB2 - 2 * dStirrupDis2Edge) * (dWallHoleB + dLeangth + dHeight - 2 * dStirrupDis2Edge);
            double v3 = (dLeangth - 2 * dStirrupDis2Edge) * (dB2 - 2 * dStirrupDis2Edge);
            double res = v1 + v2 - v3;
            return res;
        }

        /// <summary>
        /// Passes the full HoleB span, with no edge deduction, and the H_Up2DownRebarCount value to
        /// GetRebarCnt.
        /// </summary>
        private int GetHoleBRebarCnt(Autodesk.Revit.DB.FamilyInstance b)
        {
            var holeB = GetParaDValue(b, EDivisionInfo.WallInsideHoleB.GetText());
            var value = GetParaDValue(b, EDivisionInfo.H_Up2DownRebarCount.GetText());
            var value2 = GetRebarCnt(holeB, value);
            return value2;
        }
        /// <summary>
        /// Any negative d, including the default −0.1, means "read
        /// DistanceWallInsideEdgeToStirrupEdge from the instance". A non-negative d is used as
        /// given. The span passed on is Length minus d at both ends.
        /// </summary>
        private int GetLengthRebarCnt(Autodesk.Revit.DB.FamilyInstance b, double d = -0.1)
        {
            if (HYRGeometry.Geometry.LessThan(d, 0))
            {
                d = GetParaDValue(b, EDivisionInfo.DistanceWallInsideEdgeToStirrupEdge.GetText());
            }
            var length = GetParaDValue(b, EDivisionInfo.Length.GetText());
            var space = GetParaDValue(b, EDivisionInfo.V_LeftRebarCount.GetText());
            int result = GetRebarCnt((length - 2 * d), space);
            return result;
        }


        /// <summary>
        /// This mirrors GetHoleBRebarCnt for the HoleD span and uses the same spacing parameter.
        /// </summary>
        private int GetHoleDRebarCnt(Autodesk.Revit.DB.FamilyInstance b)
        {
            var space = GetParaDValue(b, EDivisionInfo.H_Up2DownRebarCount.GetText());
            var value = GetParaDValue(b, EDivisionInfo.WallInsideHoleD.GetText());
            var cntres = GetRebarCnt(value, space);
            return cntres;
        }

        /// <summary>
        /// B1 and B3 share the V_Up2DownRebarCount value, and neither span is reduced at the edges.
        /// </summary>
        private int GetB1RebarCnt(Autodesk.Revit.DB.FamilyInstance b)
        {
            var value1 = GetParaDValue(b, EDivisionInfo.B1.GetText());
            var value2 = GetParaDValue(b, EDivisionInfo.V_Up2DownRebarCount.GetText());
            var cntValue = GetRebarCnt(value1, value2);
            return cntValue;
        }
        /// <summary>
        /// This follows the same negative-sentinel rule as GetLengthRebarCnt. The span passed on is
        /// B2 minus d at both ends, with the H_LeftRebarCount value.
        /// </summary>
        private int GetB2RebarCnt(Autodesk.Revit.DB.FamilyInstance b, double d = -0.1)
        {
            if (HYRGeometry.Geometry.LessThan(d, 0))
            {
                d = GetParaDValue(b, EDivisionInfo.DistanceWallInsideEdgeToStirrupEdge.GetText());
            }
            var b2 = GetParaDValue(b, EDivisionInfo.B2.GetText());
            var space = GetParaDValue(b, EDivisionInfo.H_LeftRebarCount.GetText());
            return GetRebarCnt(b2 - 2 * d, space);
        }

        private int GetB3RebarCnt(Autodesk.Revit.DB.FamilyInstance b)
        {
            var space = GetParaDValue(b, EDivisionInfo.V_Up2DownRebarCount.GetText());
            var b3 = GetParaDValue(b, EDivisionInfo.B3.GetText());
            return GetRebarCnt(b3, space);
        }

        /// <summary>
        /// 方向不使用wall1234 使用docc方向判断 方便左右调整
        /// </summary>
        /// <param name="elem"></param>
        /// <returns></returns>
        public override bool ChangeWallShape(Autodesk.Revit.DB.Element elem)
        {
            // The element must be view-owned, because its owner view gives the right and view
            // directions that the offsets are measured along.
            var curView = elem.Document.GetElement(elem.OwnerViewId) as Autodesk.Revit.DB.View;
            Autodesk.Revit.DB.XYZ locPoint = Autodesk.Revit.DB.XYZ.Zero;
            double locAngle = 0;
            GetInsertLoc(elem, ref locPoint, ref locAngle);

            // wall1Dir is the view's right direction turned by the insertion angle, and wall2Dir
            // is perpendicular to it within the view plane. Both are unit directions for shifting
            // the new element's insertion point.
            var wall1Dir = CommonMethod.XYZUtils.RotateVect(locAngle, curView.RightDirection);
            var wall2Dir = wall1Dir.CrossProduct(curView.ViewDirection);

            // Dimensions are read in millimetres and converted to feet before being used as Revit
            // offsets. CreateTypeOneElem receives its sizes still in millimetres, while CreatLWall
            // and CreateTTypeElem receive them in feet.
            var xLeftD = GetParaDValue(elem as Autodesk.Revit.DB.FamilyInstance, s_strHoleB);
            var xRightD = GetParaDValue(elem as Autodesk.Revit.DB.FamilyInstance, s_strLength);
            var yUpD = GetParaDValue(elem as Autodesk.Revit.DB.FamilyInstance, s_strHoleD);
            var yDownD = GetParaDValue(elem as Autodesk.Revit.DB.FamilyInstance, s_strB1);
            var yBaseLineD = GetParaDValue(elem as Autodesk.Revit.DB.FamilyInstance, s_strB2);
            var yBottomD = GetParaDValue(elem as Autodesk.Revit.DB.FamilyInstance, s_strB3);

            var newCenterLoc = locPoint;
            var newAngle = locAngle;

            Autodesk.Revit.DB.Element newTypeWall = null;
            // The branches test which of HoleB, HoleD, B1 and B3 are zero. Length and B2 are
            // always kept. The zero pattern decides whether a straight, L or T element replaces
            // this one, and by how much it is shifted and rotated.
            if (HYCodeBase.Math.MathUtility.IsEqual(xLeftD, 0))
            {
                if (HYCodeBase.Math.MathUtility.IsEqual(yUpD, 0))
                {
                    if (HYCodeBase.Math.MathUtility.IsEqual(yDownD, 0))
                    {
                        if (HYCodeBase.Math.MathUtility.IsEqual(yBottomD, 0))
                        {
                            // With all four zero, only the Length-by-B2 block remains. A straight
                            // element of thickness B2 is placed half of B2 back along wall1Dir.
                            // For example, B2=300 shifts it 150 mm, about 0.49 ft.
                            newCenterLoc += wall1Dir.Negate() * HYCodeBase.Math.UnitUtility.MMToFeet(yBaseLineD) / 2;
                            newTypeWall = TypeOneRebarInfoManager.CreateTypeOneElem(curView, newCenterLoc, xRightD, yBaseLineD, newAngle);
                        }
                        else
                        {
                            newCenterLoc += wall1Dir.Negate() * HYCodeBase.Math.UnitUtility.MMToFeet(yBaseLineD) / 2;
                            // Only B3 is present, so the straight element becomes B2+B3 thick,
                            // with the same shift as the all-zero case.
                            newTypeWall = TypeOneRebarInfoManager.CreateTypeOneElem(curView, newCenterLoc, xRightD, yBaseLineD + yBottomD, newAngle);
                        }
                    }
                    else
                    {
                        if (HYCodeBase.Math.MathUtility.IsEqual(yBottomD, 0))
                        {
                            // Only B1 is present. The shift goes forward along wall1Dir and the
                            // element is turned by π, so its thickness of B1+B2 grows on the other
                            // side.
                            newCenterLoc += wall1Dir * HYCodeBase.Math.UnitUtility.MMToFeet(yBaseLineD) / 2;
                            newAngle += Math.PI;
                            newTypeWall = TypeOneRebarInfoManager.CreateTypeOneElem(curView, newCenterLoc, xRightD, yDownD + yBaseLineD, newAngle);
                        }
                        else
                        {
                            // B1 and B3 are both present. The straight element spans B1+B2+B3 and
                            // is shifted back by half of B2 plus B1.
                            newCenterLoc += wall1Dir.Negate() * HYCodeBase.Math.UnitUtility.MMToFeet(yBaseLineD / 2 + yDownD);
                            newTypeWall = TypeOneRebarInfoManager.CreateTypeOneElem(curView, newCenterLoc, xRightD, yDownD + yBaseLineD + yBottomD, newAngle);
                        }
                    }

                }
                else
                {
                    if (HYCodeBase.Math.MathUtility.IsEqual(yDownD, 0))
                    {
                        if (HYCodeBase.Math.MathUtility.IsEqual(yBottomD, 0))
                        {
                            // Only HoleD is present. The element runs across, with thickness B2
                            // and length Length+HoleD; it is shifted half a Length along −wall2Dir
                            // and turned by 3π/2.
                            newCenterLoc += wall2Dir.Negate() * HYCodeBase.Math.UnitUtility.MMToFeet(xRightD / 2);
                            newAngle += Math.PI * 3 / 2;
                            newTypeWall = TypeOneRebarInfoManager.CreateTypeOneElem(curView, newCenterLoc, yBaseLineD, xRightD + yUpD, newAngle);
                        }
                        else
                        {
                            // HoleD and B3 give an L element with no extra shift or rotation.
                            newTypeWall = TypeLRebarInfoManager.CreatLWall(elem, newCenterLoc, HYCodeBase.Math.UnitUtility.MMToFeet(yBaseLineD), HYCodeBase.Math.UnitUtility.MMToFeet(yBottomD), HYCodeBase.Math.UnitUtility.MMToFeet(xRightD), HYCodeBase.Math.UnitUtility.MMToFeet(yUpD), newAngle);
                        }
                    }
                    else
                    {
                        if (HYCodeBase.Math.MathUtility.IsEqual(yBottomD, 0))
                        {
                            newAngle += Math.PI * 3 / 2;
                            // HoleD and B1 give an L element turned by 3π/2, with the arm sizes
                            // passed in a different order from the previous case.
                            newTypeWall = TypeLRebarInfoManager.CreatLWall(elem, newCenterLoc, HYCodeBase.Math.UnitUtility.MMToFeet(xRightD), HYCodeBase.Math.UnitUtility.MMToFeet(yUpD), HYCodeBase.Math.UnitUtility.MMToFeet(yBaseLineD), HYCodeBase.Math.UnitUtility.MMToFeet(yDownD), newAngle);
                        }
                        else
                        {
                            // HoleD, B1 and B3 together give a T element at the original point and
                            // angle.
                            newTypeWall = TypeTRebarInfoManager.CreateTTypeElem(curView, newCenterLoc, newAngle, HYCodeBase.Math.UnitUtility.MMToFeet(xRightD), HYCodeBase.Math.UnitUtility.MMToFeet(yUpD), HYCodeBase.Math.UnitUtility.MMToFeet(yDownD), HYCodeBase.Math.UnitUtility.MMToFeet(yBaseLineD), HYCodeBase.Math.UnitUtility.MMToFeet(yBottomD));
                        }
                    }
                }

            }
            else
            {
                if (HYCodeBase.Math.MathUtility.IsEqual(yUpD, 0))
                {
                    if (HYCodeBase.Math.MathUtility.IsEqual(yDownD, 0))
                    {
                        if (HYCodeBase.Math.MathUtility.IsEqual(yBottomD, 0))
                        {
                            // Only HoleB is present. This is the mirror of the HoleD-only case:
                            // the element is shifted half a Length along +wall2Dir and turned by
                            // π/2.
                            newCenterLoc += wall2Dir * HYCodeBase.Math.UnitUtility.MMToFeet(xRightD / 2);
                            newAngle += Math.PI / 2;
                            newTypeWall = TypeOneRebarInfoManager.CreateTypeOneElem(curView, newCenterLoc, yBaseLineD, xRightD + xLeftD, newAngle);
                        }
                        else
                        {
                            newAngle += Math.PI / 2;
                            // HoleB and B3 give an L element turned by π/2.
                            newTypeWall = TypeLRebarInfoManager.CreatLWall(elem, newCenterLoc, HYCodeBase.Math.UnitUtility.MMToFeet(xRightD), HYCodeBase.Math.UnitUtility.MMToFeet(xLeftD), HYCodeBase.Math.UnitUtility.MMToFeet(yBaseLineD), HYCodeBase.Math.UnitUtility.MMToFeet(yBottomD), newAngle);
                        }
                    }
                    else
                    {
                        if (HYCodeBase.Math.MathUtility.IsEqual(yBottomD, 0))
                        {
                            newAngle += Math.PI;
                            // HoleB and B1 give an L element turned by π.
                            newTypeWall = TypeLRebarInfoManager.CreatLWall(elem, newCenterLoc, HYCodeBase.Math.UnitUtility.MMToFeet(yBaseLineD), HYCodeBase.Math.UnitUtility.MMToFeet(yDownD), HYCodeBase.Math.UnitUtility.MMToFeet(xRightD), HYCodeBase.Math.UnitUtility.MMToFeet(xLeftD), newAngle);
                        }
                        else
                        {
                            newAngle += Math.PI;
                            // HoleB, B1 and B3 give a T element turned by π.
                            newTypeWall = TypeTRebarInfoManager.CreateTTypeElem(curView, newCenterLoc, newAngle, HYCodeBase.Math.UnitUtility.MMToFeet(xRightD), HYCodeBase.Math.UnitUtility.MMToFeet(xLeftD), HYCodeBase.Math.UnitUtility.MMToFeet(yBottomD), HYCodeBase.Math.UnitUtility.MMToFeet(yBaseLineD), HYCodeBase.Math.UnitUtility.MMToFeet(yDownD));
                        }
                    }
                }
                else
                {
                    if (HYCodeBase.Math.MathUtility.IsEqual(yDownD, 0))
                    {
                        if (HYCodeBase.Math.MathUtility.IsEqual(yBottomD, 0))
                        {
                            // HoleB and HoleD with neither B1 nor B3 give one straight element
                            // across the whole HoleB+Length+HoleD span. It is shifted by HoleB
                            // plus half a Length along −wall2Dir.
                            newCenterLoc += wall2Dir.Negate() * HYCodeBase.Math.UnitUtility.MMToFeet(xLeftD + xRightD / 2);
                            newAngle += Math.PI * 3 / 2;
                            newTypeWall = TypeOneRebarInfoManager.CreateTypeOneElem(curView, newCenterLoc, yBaseLineD, xLeftD + xRightD + yUpD, newAngle);
                        }
                        else
                        {
                            newAngle += Math.PI / 2;
                            // HoleB, HoleD and B3 give a T element turned by π/2.
                            newTypeWall = TypeTRebarInfoManager.CreateTTypeElem(curView, newCenterLoc, newAngle, HYCodeBase.Math.UnitUtility.MMToFeet(yBaseLineD), HYCodeBase.Math.UnitUtility.MMToFeet(yBottomD), HYCodeBase.Math.UnitUtility.MMToFeet(yUpD), HYCodeBase.Math.UnitUtility.MMToFeet(xRightD), HYCodeBase.Math.UnitUtility.MMToFeet(xLeftD));
                        }
                    }
                    else
                    {
                        if (HYCodeBase.Math.MathUtility.IsEqual(yBottomD, 0))
                        {
                            newAngle += Math.PI * 3 / 2;
                            // HoleB, HoleD and B1 give a T element turned by 3π/2.
                            newTypeWall = TypeTRebarInfoManager.CreateTTypeElem(curView, newCenterLoc, newAngle, HYCodeBase.Math.UnitUtility.MMToFeet(yBaseLineD), HYCodeBase.Math.UnitUtility.MMToFeet(yDownD), HYCodeBase.Math.UnitUtility.MMToFeet(xLeftD), HYCodeBase.Math.UnitUtility.MMToFeet(xRightD), HYCodeBase.Math.UnitUtility.MMToFeet(yUpD));
                        }
                        else
                        {
                            // When all four dimensions are non-zero, the shape already needs every
                            // part, so the element is kept unchanged.
                            return true;
                        }
                    }
                }
            }

            // Only a created replacement is recorded, mapped to the old element's id, before that
            // element is deleted. Document.Delete requires an open transaction.
            if (newTypeWall != null)
            {
                m_dicNewTypeWall_OldWallId.Add(newTypeWall, elem.Id.IntegerValue);
                elem.Document.Delete(elem.Id);
            }
            return true;
        }
    }
}
