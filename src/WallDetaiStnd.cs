/*
 * Derives minimum reinforcement and stirrup detailing for shear-wall sides and their edge members
 * from a seismic grade code, an intensity, an axial-compression ratio and material strengths. Some
 * static lookups map those inputs to fixed table values. Others read parallel per-member lists on
 * a WallSide and write result lists back onto the same object, indexed in step with rccValue or
 * rcwValue. GetShadowReinStruc runs one pass over every side of a CSimWallDetail, runs the stirrup
 * detailing on each and folds them into governing values. It then writes those values to the
 * shared wallDetail and computes dRatio from them.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace WallDesign
{
    /// <summary>
    /// The methods are static and exchange data only through the WallSide and CSimWallDetail
    /// objects passed in; the private fields are not read by them.
    /// </summary>
    public class WallDetaiStnd
    {
        private int _iPlanNumber;

        private double _dNfwValue;

        private double _dRccValue;

        private double _dDSDIntensity;


        /// <summary>
        /// 计算最小体积配筋率（按短边）
        /// </summary>
        /// <param name="smcGrd"></param>
        /// <param name="dSDIntensity"></param>
        /// <param name="acr"></param>
        /// <returns></returns>
        public static double GetEgnvl(int smcGrd, double dSDIntensity, double acr)
        {
            // The result is 0.12 or 0.2, chosen by an acr threshold that depends on smcGrd and
            // intensity, then scaled for code 0.
            double rtn = 0;
            // Codes 0 and 1 use the intensity-dependent threshold (0.2 at intensity 9 or more,
            // else 0.3); every other code, including negatives above 1, uses 0.4.
            if (smcGrd <= 1)
            {
                if (dSDIntensity >= 9)
                {
                    if (acr <= 0.2)
                    {
                        rtn = 0.12;
                    }
                    else
                    {
                        rtn = 0.2;
                    }
                }
                else
                {
                    if (acr <= 0.3)
                    {
                        rtn = 0.12;
                    }
                    else
                    {
                        rtn = 0.2;
                    }
                }
            }
            else
            {
                if (acr <= 0.4)
                {
                    rtn = 0.12;
                }
                else
                {
                    rtn = 0.2;
                }
            }

            // Only code 0 is scaled, so it can return up to 0.24: smcGrd 0, intensity 9, acr 0.25
            // gives 0.2 × 1.2 = 0.24, while smcGrd 2, acr 0.35 gives 0.12.
            if (smcGrd == 0)
            {
                rtn *= 1.2;
            }

            return rtn;
        }

        public static void GetMinRnfrcmntRqrmnt(bool ifCnstrnt, bool baseEnhance, int smcGrd, out double minRnfrVRate,
            out int count,
            out int rebarD, out int hoopD, out double hoopSpace)
        {
            // The first flag takes precedence, so baseEnhance is ignored when ifCnstrnt is true.
            // Each table has its default equal to case 4, so codes above 4 or below 0 get the
            // lightest row of that table.
            if (ifCnstrnt)
            {
                // 构造配筋
                switch (smcGrd)
                {
                    // Only this table's code 0 gives 1.4%; in the other two tables code 0 gives
                    // 1.2%.
                    case 0: minRnfrVRate = 0.014; count = 8; rebarD = 16; hoopD = 8; hoopSpace = 100; return;
                    case 1: minRnfrVRate = 1.2 / 100; count = 8; rebarD = 16; hoopD = 8; hoopSpace = 100; return;
                    case 2: minRnfrVRate = 1.0 / 100; count = 6; rebarD = 16; hoopD = 8; hoopSpace = 150; return;
                    case 3: minRnfrVRate = 1.0 / 100; count = 6; rebarD = 14; hoopD = 8; hoopSpace = 150; return;
                    case 4: minRnfrVRate = 1.0 / 100; count = 6; rebarD = 14; hoopD = 8; hoopSpace = 150; return;
                    default: minRnfrVRate = 1.0 / 100; count = 6; rebarD = 14; hoopD = 8; hoopSpace = 150; return;
                }
            }
            else
            {
                if (baseEnhance)
                {
                    // 基础加强配筋
                    switch (smcGrd)
                    {
                        case 0: minRnfrVRate = 1.2 / 100; count = 6; rebarD = 16; hoopD = 8; hoopSpace = 100; return;
                        case 1: minRnfrVRate = 1.0 / 100; count = 6; rebarD = 16; hoopD = 8; hoopSpace = 100; return;
                        case 2: minRnfrVRate = 0.8 / 100; count = 6; rebarD = 14; hoopD = 8; hoopSpace = 150; return;
                        case 3: minRnfrVRate = 0.6 / 100; count = 6; rebarD = 12; hoopD = 6; hoopSpace = 150; return;
                        case 4: minRnfrVRate = 0.5 / 100; count = 4; rebarD = 12; hoopD = 6; hoopSpace = 200; return;
                        default: minRnfrVRate = 0.5 / 100; count = 4; rebarD = 12; hoopD = 6; hoopSpace = 200; return;
                    }
                }
                else
                {
                    // 普通配筋
                    switch (smcGrd)
                    {
                        case 0: minRnfrVRate = 1.2 / 100; count = 6; rebarD = 14; hoopD = 8; hoopSpace = 150; return;
                        case 1: minRnfrVRate = 0.8 / 100; count = 6; rebarD = 14; hoopD = 8; hoopSpace = 150; return;
                        case 2: minRnfrVRate = 0.6 / 100; count = 6; rebarD = 12; hoopD = 8; hoopSpace = 200; return;
                        case 3: minRnfrVRate = 0.5 / 100; count = 4; rebarD = 12; hoopD = 6; hoopSpace = 200; return;
                        case 4: minRnfrVRate = 0.4 / 100; count = 4; rebarD = 12; hoopD = 6; hoopSpace = 250; return;
                        default: minRnfrVRate = 0.4 / 100; count = 4; rebarD = 12; hoopD = 6; hoopSpace = 250; return;
                    }
                }
            }
        }

        /// <summary>
        /// 构件墙身纵筋、边缘构件箍筋构造要求
        /// 4.2.2，4.2.3
        /// </summary>
        /// <param name="wallSide">输入信息</param>
        public static void GetColStriReinStru(ref WallSide wallSide)
        {
            // Sides belonging to a wall are skipped entirely, so their ColLongDiaMin and stirrup
            // lists keep whatever they held before.
            if (wallSide.m_bBelongWall) return;
            //4.2.2  墙身的纵筋
            for (int i = 0; i < wallSide.rccValue.Count; i++)
            {
                // Vertical and L-shaped rebar points are merged so the edge-member bar diameter is
                // the largest over both. lisReberPoints[0] is read directly, so at least one point
                // must exist whenever rccValue is non-empty.
                List<RebarPiont> lisReberPoints = new List<RebarPiont>();
                if (wallSide.m_bBelongWall == false)
                {
                    if (!wallSide.lisRebarVPionts.IsEmpty())
                    {
                        lisReberPoints.AddRange(wallSide.lisRebarVPionts);
                    }
                    if (!wallSide.lisRebarLPionts.IsEmpty())
                    {
                        lisReberPoints.AddRange(wallSide.lisRebarLPionts);
                    }
                    //边缘构件纵筋直径取纵筋直径最大值
                    wallSide.ColLongDiaMin = new List<double>();
                    wallSide.ColLongDiaMin.Add(lisReberPoints[0].barD);
                    for (int j = 0; j < lisReberPoints.Count; j++)
                    {
                        if (wallSide.ColLongDiaMin[0] < lisReberPoints[j].barD)
                        {
                            wallSide.ColLongDiaMin[0] = lisReberPoints[j].barD;
                        }
                    }
                }
            }

            //箍筋直径及间距计算
            wallSide.ColStriDiaMin = new List<int>();
            wallSide.ColStriEncrySpacingMax = new List<double>();
            wallSide.ColStriSpacingMax = new List<double>();
            for (int i = 0; i < wallSide.rccValue.Count; i++)//边缘构件箍筋的构造要求
            {
                wallSide.ColStriDiaMin.Add(6);
                wallSide.ColStriEncrySpacingMax.Add(300);//初始加密区间距
                wallSide.ColStriSpacingMax.Add(300);
                {
                    // When nfwValue is empty the defaults stay. Otherwise nfwValue must hold at
                    // least as many entries as rccValue.
                    if (!wallSide.nfwValue.IsEmpty())
                    {
                        // Spacing is the multiple of the bar diameter rounded down to a multiple
                        // of 50, capped at 100. With a 16 mm bar, 6 × 16 = 96 gives floor(96 / 50)
                        // × 50 = 50; with a 20 mm bar, 120 exceeds the cap and gives 100.
                        if (wallSide.nfwValue[i] == 0)//构件抗震等级为一级
                        {
                            wallSide.ColStriDiaMin[i] = 10;
                            if (6 * wallSide.ColLongDiaMin[0] <= 100)
                            {
                                wallSide.ColStriEncrySpacingMax[i] = Math.Floor(6 * wallSide.ColLongDiaMin[0] / 50) * 50;
                            }
                            else
                            {
                                wallSide.ColStriEncrySpacingMax[i] = 100;
                            }
                        }
                        else if (wallSide.nfwValue[i] == 1)//构件抗震等级为二级
                        {
                            wallSide.ColStriDiaMin[i] = 10;
                            if (6 * wallSide.ColLongDiaMin[0] <= 100)
                            {
                                wallSide.ColStriEncrySpacingMax[i] = Math.Floor(6 * wallSide.ColLongDiaMin[0] / 50) * 50;
                            }
                            else
                            {
                                wallSide.ColStriEncrySpacingMax[i] = 100;
                            }
                        }
                        else if (wallSide.nfwValue[i] == 2)//构件抗震等级为三级
                        {
                            wallSide.ColStriDiaMin[i] = 8;
                            if (8 * wallSide.ColLongDiaMin[0] <= 100)
                            {
                                wallSide.ColStriEncrySpacingMax[i] = Math.Floor(8 * wallSide.ColLongDiaMin[0] / 50) * 50;
                            }
                            else
                            {
                                wallSide.ColStriEncrySpacingMax[i] = 100;
                            }
                        }
                        else if (wallSide.nfwValue[i] == 3)//构件抗震等级为四级
                        {
                            wallSide.ColStriDiaMin[i] = 8;
                            if (8 * wallSide.ColLongDiaMin[0] <= 150)
                            {
                                wallSide.ColStriEncrySpacingMax[i] = Math.Floor(8 * wallSide.ColLongDiaMin[0] / 50) * 50;
                            }
                            else
                            {
                                wallSide.ColStriEncrySpacingMax[i] = 150;
                            }
                        }
                        else//无抗震设计
                        {
                            wallSide.ColStriDiaMin[i] = 6;
                            if (8 * wallSide.ColLongDiaMin[0] <= 150)
                            {
                                wallSide.ColStriEncrySpacingMax[i] = Math.Floor(8 * wallSide.ColLongDiaMin[0] / 50) * 50;
                            }
                            else
                            {
                                wallSide.ColStriEncrySpacingMax[i] = 150;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 构件纵筋最小配筋率构造要求
        /// 7.4.3
        /// </summary>
        /// <param name="wallSide">输入信息</param>
        public static void GetColLongReinStru(ref WallSide wallSide)
        {
            //纵筋最小配筋率计算
            for (int i = 0; i < wallSide.rccValue.Count; i++)
            {
                // Writes into existing slots, so ColLongRatioMin, nfwValue and ColType must each
                // already hold at least rccValue.Count entries. Corner types (up_corner or
                // down_corner) always get 0.2 more than the other types of the same code.
                if (wallSide.nfwValue[i] == 0)//构件抗震等级为一级
                {
                    if (wallSide.ColType[i] == nameof(EWlCorStyle.up_corner) || wallSide.ColType[i] == nameof(EWlCorStyle.down_corner))
                    {
                        wallSide.ColLongRatioMin[i] = 1.6;
                    }
                    else
                    {
                        wallSide.ColLongRatioMin[i] = 1.4;
                    }
                }
                else if (wallSide.nfwValue[i] == 1)//构件抗震等级为二级
                {
                    if (wallSide.ColType[i] == nameof(EWlCorStyle.up_corner) || wallSide.ColType[i] == nameof(EWlCorStyle.down_corner))
                    {
                        wallSide.ColLongRatioMin[i] = 1.15;
                    }
                    else
                    {
                        wallSide.ColLongRatioMin[i] = 0.95;
                    }
                }
                else if (wallSide.nfwValue[i] == 2)//构件抗震等级为三级
                {
                    if (wallSide.ColType[i] == nameof(EWlCorStyle.up_corner) || wallSide.ColType[i] == nameof(EWlCorStyle.down_corner))
                    {
                        wallSide.ColLongRatioMin[i] = 0.95;
                    }
                    else
                    {
                        wallSide.ColLongRatioMin[i] = 0.75;
                    }
                }
                else if (wallSide.nfwValue[i] == 3)//构件抗震等级为四级
                {
                    if (wallSide.ColType[i] == nameof(EWlCorStyle.up_corner) || wallSide.ColType[i] == nameof(EWlCorStyle.down_corner))
                    {
                        wallSide.ColLongRatioMin[i] = 0.85;
                    }
                    else
                    {
                        wallSide.ColLongRatioMin[i] = 0.65;
                    }
                }
                else//无抗震设计
                {
                    if (wallSide.ColType[i] == nameof(EWlCorStyle.up_corner) || wallSide.ColType[i] == nameof(EWlCorStyle.down_corner))
                    {
                        wallSide.ColLongRatioMin[i] = 0.75;
                    }
                    else
                    {
                        wallSide.ColLongRatioMin[i] = 0.55;
                    }
                }
            }
        }

        /// <summary>
        /// 计算最小体积配箍率（加密区范围），按7.4.3表格数据进行计算
        /// </summary>
        /// <param name="wallSide"></param>
        public static void GetColStirRatioMin(ref WallSide wallSide)
        {
            // The loop runs over rcwValue but indexes ColZYB, nfwValue, rccValue, GjStren and
            // ColStriRatio, so all of them need at least that many entries.
            for (int i = 0; i < wallSide.rcwValue.Count; i++)
            {
                // Maps the ratio to a table column in steps of 0.1 starting at 0.3. For example
                // 0.45 gives ceil(4.5) − 3 = 2 and 0.3 gives 0. Ratios below 0.3 clamp to column
                // 0. There is no upper clamp, so the ratio must not exceed 1.1 (column 8).
                int index = Convert.ToInt32(Math.Ceiling(wallSide.ColZYB[i] * 10)) - 3;
                if (index < 0)
                {
                    index = 0;
                }
                double dCoe = 0.01;
                // Row 0 is read for the first grade and row 1 for the second. In row 0, the last
                // two cells hold 1.
                double[,] arr = new double[3, 9]
                        {
                            {0.10, 0.11, 0.13, 0.15, 0.17, 0.20, 0.23, 1, 1},
                            {0.08, 0.09, 0.11, 0.13, 0.15, 0.17, 0.19, 0.22, 0.24},
                            {0.06, 0.07, 0.09, 0.11, 0.13, 0.15, 0.17, 0.20, 0.22}
                        };
                // Only codes 1 and 2 are handled; any other code leaves ColStriRatio[i] unchanged.
                // The result is floored at 0.8 or 0.6. For example, column 2 gives 0.13, and 0.13
                // × 30 / 270 ≈ 0.014, so the 0.8 floor wins.
                if (wallSide.nfwValue[i] == 1) //构件抗震等级为一级
                {
                    dCoe = Math.Max(arr[0, index], 0.12);
                    wallSide.ColStriRatio[i] = Math.Max(dCoe * wallSide.rccValue[i] / wallSide.GjStren[i], 0.8);
                }
                else if (wallSide.nfwValue[i] == 2) //构件抗震等级为二级
                {
                    // Row 1 never drops below 0.08, so the 0.01 lower bound here never changes
                    // dCoe.
                    dCoe = Math.Max(arr[1, index], 0.01);
                    wallSide.ColStriRatio[i] = Math.Max(dCoe * wallSide.rccValue[i] / wallSide.GjStren[i], 0.6);
                }
            }
        }

        /// <summary>
        /// 遍历所有墙支和构件，根据计算出的配箍率指标找出最大的一个，并把其他的设置为一样
        /// </summary>
        /// <param name="cSimWallDetail"></param>
        public static void GetShadowReinStruc(ref CSimWallDetail cSimWallDetail)
        {
            // One entry per side is gathered into each list, and each list is later reduced to its
            // maximum. The intensity list is the exception: only its first entry is used.
            List<double> lisColVi = new List<double>();
            List<double> lisDSDIntensity = new List<double>();
            List<int> lisGjStren = new List<int>();
            List<int> lisRcc = new List<int>();


            for (int i = 0; i < cSimWallDetail.litWallSide.Count; i++)
            {
                // Each side goes through the stirrup detailing first, so the spacing and diameter
                // lists read below are current for non-wall sides.
                WallSide wallSide = cSimWallDetail.litWallSide[i];

                WallDetaiStnd.GetColStriReinStru(ref wallSide);
                // Wall sides contribute their wall-level axial ratio, strength and concrete value;
                // other sides contribute their column-level ones. An empty list contributes 0, so
                // it never raises the maximum above other sides' values.
                if (wallSide.m_bBelongWall == true)
                {
                    lisColVi.Add(wallSide.zhouYabi.IsEmpty() ? 0 : wallSide.zhouYabi[0]);
                    lisGjStren.Add(wallSide.HjStren.IsEmpty() ? 0 : Convert.ToInt32(wallSide.HjStren[0]));
                    lisRcc.Add(wallSide.rcwValue.IsEmpty() ? 0 : Convert.ToInt32(wallSide.rcwValue[0]));
                }
                else
                {
                    lisColVi.Add(wallSide.ColZYB.IsEmpty() ? 0 : wallSide.ColZYB[0]);
                    lisRcc.Add(wallSide.rccValue.IsEmpty() ? 0 : Convert.ToInt32(wallSide.rccValue[0]));
                    lisGjStren.Add(wallSide.GjStren.IsEmpty() ? 0 : Convert.ToInt32(wallSide.GjStren[0]));
                }

                lisDSDIntensity.Add(wallSide.dSDIntensity);

                // Spacing is folded by minimum and diameter by maximum. The existing wallDetail
                // values act as the starting bounds, so they are only ever tightened.
                if (wallSide.ColStriEncrySpacingMax != null && wallSide.ColStriEncrySpacingMax.Count > 0)
                {
                    if (wallSide.ColStriEncrySpacingMax[0] < cSimWallDetail.wallDetail.m_DhoopSpace)
                    {
                        cSimWallDetail.wallDetail.m_DhoopSpace = Convert.ToInt32(wallSide.ColStriEncrySpacingMax[0]);
                    }

                    if (wallSide.ColStriDiaMin[0] > cSimWallDetail.wallDetail.m_iHoopD)
                    {
                        cSimWallDetail.wallDetail.m_iHoopD = Convert.ToInt32(wallSide.ColStriDiaMin[0]);
                    }
                }
            }
            // Max throws on an empty list, so litWallSide must contain at least one side; after
            // this line each list holds exactly one value.
            lisColVi = new List<double> { lisColVi.Max() };
            lisGjStren = new List<int> { lisGjStren.Max() };
            lisRcc = new List<int> { lisRcc.Max() };
            // The intensity comes from the first side, not from the largest value.
            if (!lisDSDIntensity.IsEmpty())
            {
                cSimWallDetail.wallDetail.dSDIntensity = lisDSDIntensity[0];
            }


            double minRnfrVRate = 0;
            if (!lisColVi.IsEmpty())
            {
                // The minimum volumetric ratio uses the detail-level grade code nfwValueShdw with
                // the governing (largest) axial ratio, so the most demanding side sets it.
                minRnfrVRate = GetEgnvl(cSimWallDetail.wallDetail.nfwValueShdw,
                            cSimWallDetail.wallDetail
                                .dSDIntensity, lisColVi[0]);
            }
            if (!lisRcc.IsEmpty())
            {
                cSimWallDetail.wallDetail.rcc =
                                RebarSchedule.RebarBar.GetLapLengthFactor(lisRcc[0]);
            }


            if (!lisGjStren.IsEmpty())
            {
                // The strength is floored at 270. A maximum of 0, from sides with empty strength
                // lists, also becomes 270, which keeps the division below from dividing by zero.
                cSimWallDetail.wallDetail.HjStren = lisGjStren[0];
                if (cSimWallDetail.wallDetail.HjStren < 270)
                {
                    cSimWallDetail.wallDetail.HjStren = 270;
                }
            }
            // Combines the three governing values. For example, 0.2 × 19.1 / 360 ≈ 0.0106 if rcc
            // comes out as 19.1 and strength is 360.
            cSimWallDetail.wallDetail.dRatio = minRnfrVRate * cSimWallDetail.wallDetail.rcc / cSimWallDetail.wallDetail.HjStren;
        }
    }
}
