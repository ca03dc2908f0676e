/*
 * Reads the dimension, spacing, count and diameter parameters of a Revit FamilyInstance and
 * derives three results for the base class: stirrup counts grouped by diameter, stirrup volumes
 * for two layout views, and the core area. The private count helpers turn each dimension and its
 * spacing into a bar count through the inherited GetRebarCnt, and the volume methods pair those
 * counts with the inherited GetVolume. ChangeWallShape is a separate path that stores the element,
 * its placement point, its direction and a T-family flag in instance fields. The point helpers
 * then build straight, L or T replacement walls from those fields, and the original element is
 * deleted. The point helpers read only those fields, so their results mean something only after
 * ChangeWallShape has set them.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using CommonBase;
using CommonBase.PubConstVal.B_BimFamily.WallRebarFamily;
using CommonBase.PubConstVal.B_BimFamily.WallRebarFamily.RebarNames;
using static CommonBase.PubConstVal.B_BimFamily.WallRebarFamily.RebarNames.YuJinDian;
using CommonProjectAssembly;
using WelviVio.Revit;
using HYCodeBase.Math;
using HYRGeometry;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;

namespace WallDesign.WallRebarInfoCheck
{
    /// <summary>F型：转角</summary>
    public class TypeFRebarInfoManager : TypesRebarBaseInfo
    {
        #region override TypesRebarBaseInfo的成员

        /// <summary>获取钢筋种类:直径和根数</summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override List<Dictionary<double, int>> GetTypesForceRebarDia_Cnt(
            FamilyInstance fiIns)
        {
            // Any exception inside makes the method return null instead of a partial list, so
            // callers have to handle a null result.
            try
            {
                fiIns.GetParameter(B_Param.PublicFirViewStirrupLineEdgeDis).AsDouble();

                // No edge distance is passed here, so each length helper falls back to the
                // PublicFirViewStirrupLineEdgeDis parameter value.
                int iLengthCnt = this.GetLengthRebarCnt(fiIns);
                int iSideLenCnt = this.GetSideLenRebarCnt(fiIns);
                int iLeftWidthCnt = this.GetLeftWidthRebarCnt(fiIns);
                // Worked example with length 3, side 2, left 1, top 2, middle 4, bottom 1, right
                // 2: the six column totals are 9, 2, 10, 8, 6 and 9, so the running total starts
                // at 44.
                int collumn1_Ng筋数HoopTopline = 2 + 2 * iSideLenCnt + iLengthCnt;

                //单肢箍
                int collumn2_Ng筋数HoopLMSingle = 2 * iLeftWidthCnt;
                //双肢箍
                int iTopWidthCnt = this.GetTopWidthRebarCnt(fiIns);
                int iMiddleLenCnt = this.GetMiddleLenRebarCnt(fiIns);
                int collumn3_Ng筋数HoopDbI = 2 + 2 * iTopWidthCnt + iMiddleLenCnt;
                int collumn4_Ng筋数HoopDb = 4 + iMiddleLenCnt;
                int iBotWidthCnt = this.GetBotWidthRebarCnt(fiIns);
                int iRightWidthCnt = this.GetRightWidthRebarCnt(fiIns);
                int collumn5_Ng筋数HoopDbExtra = 2 + 2 * iBotWidthCnt + iRightWidthCnt;
                int collumn6_Ng筋数HoopSingleExtra = 4 + iRightWidthCnt + iLengthCnt;

                // Each entry is a one-key dictionary from diameter to count. Each category gets
                // its own dictionary, so the same diameter can appear in several entries without a
                // key clash.
                List<Dictionary<double, int>> tmp箍3 = new List<Dictionary<double, int>>();

                // 每个属性存放两个信息：钢筋的直径和跟数
                int totalRebarCnt = collumn1_Ng筋数HoopTopline + collumn2_Ng筋数HoopLMSingle + collumn3_Ng筋数HoopDbI +
                                    collumn4_Ng筋数HoopDb
                                    + collumn5_Ng筋数HoopDbExtra + collumn6_Ng筋数HoopSingleExtra;

                // 1.焊接震裂筋
                int i焊接震裂筋数 = fiIns.GetParameter(B_Param.PublicHoopStressRebarCnt).AsInteger();
                // Each category below follows the same pattern: it is skipped when its gate is
                // zero or negative, otherwise its count is listed and subtracted from the running
                // total. Whatever is left is assigned to the default diameter at the end.
                int i焊接震裂筋直径 = fiIns.GetParameter(B_Param.PublicHoopStressRebarDia).AsInteger();
                if (i焊接震裂筋数 > 0 && i焊接震裂筋直径 > 0) // 数量属性或直径属性为0，则认为该属性信息无效，不添加
                {
                    // Two bars per declared count plus one per length-direction position; for
                    // example, 3 declared with a length count of 3 gives 9.
                    int iCount = i焊接震裂筋数 * 2 + iLengthCnt;
                    Dictionary<double, int> temp = new Dictionary<double, int>();
                    temp.Add(i焊接震裂筋直径, iCount);
                    tmp箍3.Add(temp);
                    totalRebarCnt = totalRebarCnt - iCount;
                }
                // When the family name contains fenGe, the FB_ variants of the count and diameter
                // parameter names are read instead.
                string tempName = B_Param.PublicHoopDiaCountName;
                string tempName2 = B_Param.PublicBoundaryVerticalDiaCount;
                if (((ElementType)fiIns.Symbol).FamilyName.Contains(fenGe))
                {
                    tempName = B_Param.FB_PublicHoopDiaCountName;
                    tempName2 = B_Param.FB_PublicBoundaryVerticalDiaCount;
                }

                // 2.顶层箍筋  
                int i顶层箍筋根数 = fiIns.GetParameter(tempName).AsInteger();
                int i顶层箍筋直径 = fiIns.GetParameter(tempName2).AsInteger();
                if (i顶层箍筋根数 > 0 && i顶层箍筋直径 > 0)
                {
                    Dictionary<double, int> temp = new Dictionary<double, int>();
                    // Twice the declared count plus the middle-length count; for example, 2
                    // declared with a middle count of 4 gives 8.
                    int iCount = 2 * i顶层箍筋根数 + iMiddleLenCnt;
                    temp.Add(i顶层箍筋直径, iCount);
                    tmp箍3.Add(temp);
                    totalRebarCnt = totalRebarCnt - iCount;
                }
                // 3.底层箍筋
                int i底边箍筋根数 = fiIns.GetParameter(B_Param.PublicHoopBotDiaCountName2).AsInteger();
                int i底边箍筋直径 = fiIns.GetParameter(B_Param.PublicHoopBotDiaCountName1).AsInteger();
                if (i底边箍筋根数 > 0 && i底边箍筋直径 > 0)
                {
                    Dictionary<double, int> temp = new Dictionary<double, int>();
                    // Twice the declared count plus the right-width count.
                    int iCount = 2 * i底边箍筋根数 + iRightWidthCnt;
                    temp.Add(i底边箍筋直径, iCount);
                    tmp箍3.Add(temp);
                    totalRebarCnt = totalRebarCnt - iCount;
                }
                // 4.顶层边缘构件拉结筋
                string tempName1 = B_Param.PublicHoopDia6ReinforcingBars;
                // The third tie count has its own parameter name, which is also switched on fenGe.
                if (((ElementType)fiIns.Symbol).FamilyName.Contains(fenGe))
                {
                    tempName1 = B_Param.FB_PublicBoundaryCrossBarDia;
                }

                int i顶层边缘构件拉结筋根数1 = fiIns.GetParameter(B_Param.PublicHoopTieCountName1).AsInteger();
                int i顶层边缘构件拉结筋根数2 = fiIns.GetParameter(B_Param.PublicHoopTieCountName2).AsInteger();
                int i顶层边缘构件拉结筋根数3 = fiIns.GetParameter(tempName1).AsInteger();
                int i顶层边缘构件拉结筋直径 = fiIns.GetParameter(B_Param.PublicHoopTieDiaName).AsInteger();
                // Only the diameter gates this category. When it is positive, the count starts
                // from the fourth column total even if all three declared counts are zero.
                if (i顶层边缘构件拉结筋直径 > 0)
                {
                    int iCount = collumn4_Ng筋数HoopDb;
                    if (i顶层边缘构件拉结筋根数1 > 0)
                    {
                        iCount += 2 * i顶层边缘构件拉结筋根数1;
                        // The length count is added only once the first count reaches the
                        // side-length count plus one; for example, side 2 needs at least 3.
                        if (i顶层边缘构件拉结筋根数1 >= iSideLenCnt + 1)
                            iCount += iLengthCnt;
                    }
                    if (i顶层边缘构件拉结筋根数2 > 0)
                    {
                        // The left, right and length counts fill the three zone-size arguments of
                        // GetTopTieRebarCnt, and the second declared count sets how many steps it
                        // walks.
                        iCount += GetTopTieRebarCnt(iLeftWidthCnt, iRightWidthCnt, iLengthCnt, i顶层边缘构件拉结筋根数2);
                    }
                    if (i顶层边缘构件拉结筋根数3 > 0)
                    {
                        iCount += 2 * i顶层边缘构件拉结筋根数3;
                        // This mirrors the first count, using the top-width threshold and adding
                        // the middle-length count.
                        if (i顶层边缘构件拉结筋根数3 >= iTopWidthCnt + 1)
                            iCount += iMiddleLenCnt;
                    }

                    Dictionary<double, int> temp = new Dictionary<double, int>();
                    temp.Add(i顶层边缘构件拉结筋直径, iCount);
                    tmp箍3.Add(temp);
                    totalRebarCnt = totalRebarCnt - iCount;
                }
                // 5.底层边缘构件拉结筋
                int i底层边缘构件拉结筋根数2 = fiIns.GetParameter(B_Param.PublicBoundaryDiaCountName3).AsInteger();
                int i底层边缘构件拉结筋根数 = fiIns.GetParameter(B_Param.PublicBoundaryDiaCountName2).AsInteger();
                int i底层边缘构件拉结筋直径 = fiIns.GetParameter(B_Param.PublicBoundaryDiaCountName1).AsInteger();
                if (i底层边缘构件拉结筋直径 > 0)
                {
                    // As on the top side, only the diameter gates this category, and the count
                    // starts from the sixth column total.
                    int iCount2 = collumn6_Ng筋数HoopSingleExtra;
                    if (i底层边缘构件拉结筋根数 > 0)
                    {
                        iCount2 += 2 * i底层边缘构件拉结筋根数;
                        if (i底层边缘构件拉结筋根数 >= iBotWidthCnt + 1)
                            iCount2 += iRightWidthCnt;
                    }
                    if (i底层边缘构件拉结筋根数2 > 0)
                    {
                        // Side, middle, left and length counts fill the first four arguments in
                        // that order. The length count is the value added when the last zone is
                        // reached.
                        iCount2 += GetBottomTieRebarCnt(iSideLenCnt, iMiddleLenCnt, iLeftWidthCnt, iLengthCnt,
                            i底层边缘构件拉结筋根数2);
                    }

                    Dictionary<double, int> temp = new Dictionary<double, int>();
                    temp.Add(i底层边缘构件拉结筋直径, iCount2);
                    tmp箍3.Add(temp);
                    totalRebarCnt = totalRebarCnt - iCount2;
                }
                // 剩余的箍：非暗柱暗梁的箍主筋直径 
                if (totalRebarCnt > 0)
                {
                    Dictionary<double, int> temp = new Dictionary<double, int>();
                    // This entry is added only while the running total is still positive. Once
                    // subtractions reach or pass zero, no remainder entry is listed, and a
                    // negative total is silently dropped.
                    int iZDiameter = fiIns.GetParameter(B_Param.PublicHekeDiaCountName).AsInteger();
                    temp.Add(iZDiameter, totalRebarCnt);
                    tmp箍3.Add(temp);
                }
                return tmp箍3;
            }
            catch (Exception)
            {
                // Null rather than an empty list marks a failure.
                return null;
            }
        }

        /// <summary>计算第一视图中箍筋的体积   dStirrupDis2Edge：箍筋中心线到暗柱边缘的距离</summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override double GetFirViewLayoutTypeV(FamilyInstance fiIns,
            double dStirrupDis2Edge = 20d)
        {
            // These three counts, together with the per-leg count just below, drive the GetVolume
            // calls.
            int iCrossBarBoundaryType = fiIns.GetParameter(B_Param.PublicHoopCrossBarBorderType).AsInteger();
            int iHoopCountX = fiIns.GetParameter(B_Param.PublicHoopDiaCountName2).AsInteger();
            int iHookCountY = fiIns.GetParameter(B_Param.PublicHoopDiaElemCount).AsInteger();
            int iHoopCountM = fiIns.GetParameter(B_Param.PublicHoopDiaCountName1).AsInteger();

            double dLength = GetParaDValue(fiIns, B_Param.PublicHoopLength);
            double dTopW = GetParaDValue(fiIns, B_Param.PublicHoopTdWidth);
            GetParaDValue(fiIns, B_Param.PublicHoopBdWidth);
            double dViewSideLen = GetParaDValue(fiIns, B_Param.PublicHoopViewSideLen);
            double dMiddleLen = GetParaDValue(fiIns, B_Param.PublicHoopViewMiddleLen);
            double dHoopLeftWidth = GetParaDValue(fiIns, B_Param.PublicHoopLeftWidth);
            double dHoopRightWidth = GetParaDValue(fiIns, B_Param.PublicHoopRightWidth);

            //尺寸:上下
            int hoopCountUp = (iCrossBarBoundaryType > iHookCountY) ? iCrossBarBoundaryType : iHookCountY;
            // The upper group uses the larger of the cross-bar border value and the Y count, and
            // the lower group does the same with the X count.
            double dHoopUp = GetVolume(hoopCountUp, dMiddleLen, 1);
            int hoopCountDown = (iHoopCountX > iHookCountY) ? iHoopCountX : iHookCountY;
            double dHoopDown = GetVolume(hoopCountDown, dHoopRightWidth, 1);

            //左侧
            double tmpLen = dLength * 2 + (dViewSideLen + dMiddleLen + dHoopLeftWidth + dHoopRightWidth) * 2 - dMiddleLen - dHoopRightWidth - dLength;
            // The expression reduces to length + 2·side + middle + 2·left + right; for example,
            // 200, 300, 400, 100 and 150 give 1550.
            double dHoopLeft = GetVolume(iHookCountY, tmpLen, 1);

            // dStirrupDis2Edge is passed through, so the parameter fallback applies only when a
            // caller passes a negative distance.
            int yangfJHookCount = GetLengthRebarCnt(fiIns, dStirrupDis2Edge);
            double dHoopInner = GetVolume(iHoopCountM, dViewSideLen + dMiddleLen + dHoopLeftWidth + dHoopRightWidth, yangfJHookCount);

            GetSideLenRebarCnt(fiIns);
            double dOuterjJWidth = GetVolume(iHoopCountM, dLength, yangfJHookCount);
            int leftCount = GetLeftWidthRebarCnt(fiIns, dStirrupDis2Edge);
            double dHoopLeftOuter = GetVolume(iHoopCountM, dLength, leftCount);
            double dLeftTotal = dHoopLeft + dHoopInner + dOuterjJWidth + dHoopLeftOuter;

            //上侧
            double tmpTopLen = dMiddleLen + 2 * (dLength + dTopW);
            // The top run is middle + 2·(length + top width); for example, 400 + 2·(200 + 150)
            // gives 1100.
            double dHoopTop = GetVolume(iCrossBarBoundaryType, tmpTopLen, 1);
            int middleCount = GetMiddleLenRebarCnt(fiIns, dStirrupDis2Edge);
            double dHoopTopInner = GetVolume(iHoopCountM, dLength + dTopW, middleCount);
            // The top and bottom width counts take no edge distance and always divide the raw
            // width by its spacing.
            int topCount = GetTopWidthRebarCnt(fiIns);
            double dHoopTopOuter = GetVolume(iHoopCountM, dMiddleLen, topCount);
            double dTopTotal = dHoopTop + dHoopTopInner + dHoopTopOuter;

            //右侧
            double tmpRightLen = dHoopRightWidth + 2 * dTopW + dLength;
            // The right run is right width + 2·top width + length.
            double dHoopRight = GetVolume(iHoopCountX, tmpRightLen, 1);
            int rightCount = GetRightWidthRebarCnt(fiIns, dStirrupDis2Edge);
            double dHoopRightInner = GetVolume(iHoopCountM, dLength + dTopW, rightCount);
            int botCount = GetBotWidthRebarCnt(fiIns);
            double dHoopRightOuter = GetVolume(iHoopCountM, dHoopRightWidth, botCount);
            double dRightTotal = dHoopRight + dHoopRightInner + dHoopRightOuter;

            // Despite its name, this is the sum of the GetVolume results from the upper, lower,
            // left, top and right groups.
            double areaTotal = dHoopUp + dHoopDown + dLeftTotal + dTopTotal + dRightTotal;
            return areaTotal;
        }

        /// <summary>2、计算视图中横纵箍筋(含小箍筋)体积   dStirrupDis2Edge：箍筋中心线到暗柱边缘的距离</summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override double GetSecViewLayoutTypeV(FamilyInstance fiIns,
            double dWallRebarDia, double dStirrupDis2Edge = 20d)
        {
            fiIns.GetParameter(B_Param.PublicHoopCrossBarBorderType).AsInteger();
            fiIns.GetParameter(B_Param.PublicHoopDiaCountName2).AsInteger();
            fiIns.GetParameter(B_Param.PublicHoopDiaElemCount).AsInteger();
            // Only the M count is used below; each of the other legs is counted from geometry.
            int iHoopCountM = fiIns.GetParameter(B_Param.PublicHoopDiaCountName1).AsInteger();

            double dLength = GetParaDValue(fiIns, B_Param.PublicHoopLength);
            double dTopW = GetParaDValue(fiIns, B_Param.PublicHoopTdWidth);
            double dBotW = GetParaDValue(fiIns, B_Param.PublicHoopBdWidth);
            double dViewSideLen = GetParaDValue(fiIns, B_Param.PublicHoopViewSideLen);
            double dMiddleLen = GetParaDValue(fiIns, B_Param.PublicHoopViewMiddleLen);
            double dHoopLeftWidth = GetParaDValue(fiIns, B_Param.PublicHoopLeftWidth);
            double dHoopRightWidth = GetParaDValue(fiIns, B_Param.PublicHoopRightWidth);
            // A value of exactly 1 selects the single layout. Any other value, including 0, adds a
            // length to the outer run and removes one leg.
            bool isSingleLen = fiIns.GetParameter(B_Param.PublicBoundaryHorizontalDblOrSingle).AsInteger() == 1;
            double areaTotal = 0;

            #region  Step1  左边缘构件箍筋计算
           
            // The run reduces to 2·side + middle + 2·left + right, plus one length when the layout
            // is not single.
            double tmpLen = 2 * (dLength + dViewSideLen + dMiddleLen + dHoopLeftWidth + dHoopRightWidth) - dMiddleLen - dHoopRightWidth - dLength - dLength;
            if (!isSingleLen)
            {
                tmpLen += dLength;
            }
            double dHoopLeft = GetVolume(dWallRebarDia, tmpLen, 1);
            // This bar uses the wall rebar diameter and is added to the inherited m_dV3 rather
            // than to the return value. This method never resets m_dV3, so repeated calls keep
            // adding to it.
            m_dV3 += dHoopLeft;

            int yangfJHookCount = GetLengthRebarCnt(fiIns, dStirrupDis2Edge);
            // Every leg in this view is shortened by the edge distance at both ends, which differs
            // from the first view.
            double dHoopInner = GetVolume(iHoopCountM,
                                  dViewSideLen + dMiddleLen + dHoopLeftWidth + dHoopRightWidth - 2 * dStirrupDis2Edge, yangfJHookCount);

            // The side-length count plus one gives the legs across the length. The line below
            // removes that extra leg when the layout is not single.
            int fJHookCount = GetSideLenRebarCnt(fiIns) + 1;

            //当为内部相接，要将方向的总根数-1
            if (!isSingleLen)
            {
                fJHookCount--;
            }

            double dOuterjJWidth = GetVolume(iHoopCountM, dLength - 2 * dStirrupDis2Edge, fJHookCount);
            int leftCount = GetLeftWidthRebarCnt(fiIns, dStirrupDis2Edge);
            double dHoopLeftOuter = GetVolume(iHoopCountM, dLength - 2 * dStirrupDis2Edge, leftCount);
            areaTotal = dHoopInner + dOuterjJWidth + dHoopLeftOuter;
            #endregion

            #region  Step2  上边缘构件的箍筋布置计算
            string tmpTypeName = B_Param.PublicHoopLZHidM;
            if (((ElementType) fiIns.Symbol).FamilyName.Contains(fenGe))
            {
                tmpTypeName = B_Param.FB_PublicHoopLZHidM;
            }

            // The flag parameter name switches on fenGe in the same way as in the count method,
            // and only a value of 1 counts as set.
            bool groupOfIMIIType = fiIns.GetParameter(tmpTypeName).AsInteger() == 1;
            // The run reduces to 2·length + 2·top width − 4·edge; for example, 200, 150 and 20
            // give 620. It grows by the middle length, to 1020 with a middle of 400, when the flag
            // is not 1.
            double tmpCrossBarBoundary = 2 * (dLength + dTopW + dMiddleLen - 2 * dStirrupDis2Edge) - dMiddleLen * 2;
            if (!groupOfIMIIType)
            {
                tmpCrossBarBoundary += dMiddleLen;
            }

            double dHoopTopInner = GetVolume(dWallRebarDia, tmpCrossBarBoundary, 1);
            // This bar also goes only into m_dV3.
            m_dV3 += dHoopTopInner;

            //计算内部面积
            int dShgInner = GetMiddleLenRebarCnt(fiIns, dStirrupDis2Edge);
            double dHoopShgInner = GetVolume(iHoopCountM,
                dLength + dTopW - dStirrupDis2Edge * 2, dShgInner);

            //计算外层长度方向根数
            int dShgOuter = GetTopWidthRebarCnt(fiIns) + 1;
            // The top width count plus one gives the outer legs when the flag is 1; otherwise the
            // plain count is used.
            if (!groupOfIMIIType)
            {
                dShgOuter--;
            }

            double dHoopShgOuter = GetVolume(iHoopCountM,
                dMiddleLen - 2 * dStirrupDis2Edge, dShgOuter);

            double dHooplshgLength = dHoopShgInner + dHoopShgOuter;
            #endregion

            #region  Step3  右边缘构件的箍筋布置计算
            bool groupOfIMIIType2 = fiIns.GetParameter(B_Param.PublicHoopFHidM).AsInteger() == 1;
            // The run reduces to length + 2·bottom width − 5·edge, plus the right width when the
            // second flag is not 1.
            double tmpF = 2 * (dHoopRightWidth + dLength + dBotW) - dLength - dHoopRightWidth * 2 - 5 * dStirrupDis2Edge;
            if (!groupOfIMIIType2)
            {
                tmpF += dHoopRightWidth;
            }

            double dHoopXHook = GetVolume(dWallRebarDia, tmpF, 1);
            m_dV3 += dHoopXHook;

            int dShgInner_ = GetBotWidthRebarCnt(fiIns) + 1;
            // As on the top side, the leg count drops when the flag is not 1.
            if (!groupOfIMIIType2)
                dShgInner_--;

            double dHoopSXHookInner = GetVolume(iHoopCountM,
                dHoopRightWidth - 2 * dStirrupDis2Edge, dShgInner_);

            int dShgOuter_ = GetRightWidthRebarCnt(fiIns, dStirrupDis2Edge);

            double dHoopShgOuter_ = GetVolume(iHoopCountM,
                dLength + dBotW - 2 * dStirrupDis2Edge, dShgOuter_);
            double dHoopShgLength = dHoopSXHookInner + dHoopShgOuter_;

            // A further full-diameter bar over middle + right + length is also sent only to m_dV3.
            double dHoopXHooklength = dMiddleLen + dHoopRightWidth + dLength;
            double dHoopXHook_ = GetVolume(dWallRebarDia, dHoopXHooklength, 1);
            m_dV3 += dHoopXHook_;
            #endregion

            // The result covers the per-leg volumes of the three steps; the four wall-diameter
            // bars live only in m_dV3.
            return dHooplshgLength + dHoopShgLength + areaTotal;
        }

        /// <summary>获取核心区范围的总面积</summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override double GetCoreRangeArea(FamilyInstance fiInsViewLayout,
            double dStirrupDis2Edge = 20d)
        {
            double dLength = GetParaDValue(fiInsViewLayout, B_Param.PublicHoopLength);
            double dTopW = GetParaDValue(fiInsViewLayout, B_Param.PublicHoopTdWidth);
            double dBotW = GetParaDValue(fiInsViewLayout, B_Param.PublicHoopBdWidth);
            double dViewSideLen = GetParaDValue(fiInsViewLayout, B_Param.PublicHoopViewSideLen);
            double dMiddleLen = GetParaDValue(fiInsViewLayout, B_Param.PublicHoopViewMiddleLen);
            double dHoopLeftWidth = GetParaDValue(fiInsViewLayout, B_Param.PublicHoopLeftWidth);
            double dHoopRightWidth = GetParaDValue(fiInsViewLayout, B_Param.PublicHoopRightWidth);

            // No clamping is applied, so a dimension shorter than twice the edge distance makes
            // its term negative.
            double dHoopInsideHeight = (dLength - 2 * dStirrupDis2Edge) *
                                       (dViewSideLen + dMiddleLen + dHoopLeftWidth + dHoopRightWidth - 2 * dStirrupDis2Edge);
            //Ⅰ
            double dIBArea = (dMiddleLen - 2 * dStirrupDis2Edge) * dTopW;
            //II IV
            double dIIIWidth = (dHoopRightWidth - 2 * dStirrupDis2Edge) * dBotW;

            // Worked example with length 200, side 300, middle 400, left 100, right 150, top 150,
            // bottom 120 and edge 20: 160·910 + 360·150 + 110·120 = 145600 + 54000 + 13200 =
            // 212800.
            double totalArea = dHoopInsideHeight + dIBArea + dIIIWidth;
            return totalArea;
        }

        #endregion

        #region 辅助功能函数

        ///<summary>计算顶层边缘构件拉结筋根数</summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private int GetTopTieRebarCnt(int i纵向筋根数, int i纵横分界线处的根数, int i两侧间距分界线筋的根数, int i已知根数总计)
        {
            // The flag records whether the walk reached the last zone, which adds the third
            // argument once.
            bool isWithFenge = false;
            int dRebarCnt = 0;
            // The loop runs from 1 to the known total minus one, so a total of 1 or less gives 0.
            // With zones 1 and 2, extra 3 and total 6, steps 1–2 add 2 each, 3–4 add 1 each and
            // step 5 adds 2 and sets the flag, so the result is 8 + 3 = 11.
            for (int i = 1; i < i已知根数总计; i++)
                if (i <= i纵向筋根数 + 1)
                    dRebarCnt += 2;
                else if (i <= i纵向筋根数 + 1 + i纵横分界线处的根数)
                    dRebarCnt += 1;
                else
                {
                    isWithFenge = true;
                    dRebarCnt += 2;
                }

            // The third argument is added once at most, however many steps fall into the last
            // zone.
            if (isWithFenge)
                dRebarCnt += i两侧间距分界线筋的根数;
            return dRebarCnt;
        }

        /// <summary>计算底层边缘构件拉结筋根数</summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private int GetBottomTieRebarCnt(int i纵向筋根数, int i纵横分界线处的根数,
            int i两侧间距分界线筋的根数, int i横向筋直径, int i已知根数总计)
        {
            int tmpCnt = 0;
            bool isWithFenge = false;
            // Unlike the top version, this loop includes the known total itself.
            for (int i = 1; i <= i已知根数总计; i++)
                if (i <= i两侧间距分界线筋的根数 + 1)
                {
                    tmpCnt += 2;
                }
                else
                {
                    // The first zone is the third argument plus one; the next zone, of the second
                    // argument's size, adds one bar per step, and every later step adds two.
                    if (i > i两侧间距分界线筋的根数 + 1 && i <= i两侧间距分界线筋的根数 + 1 + i纵横分界线处的根数)
                        tmpCnt += 1;
                    if (i > i两侧间距分界线筋的根数 + 1 + i纵横分界线处的根数) tmpCnt += 2;
                    // With third 1, second 2, first 1, extra 3 and total 7, the threshold is
                    // 1+1+2+1+1+1 = 7. Steps give 2+2+1+1+2+2+2 = 12, step 7 sets the flag, and
                    // the result is 15.
                    if (i >= i两侧间距分界线筋的根数 + 1 + i纵横分界线处的根数 + 1 + i纵向筋根数 + 1) isWithFenge = true;
                }

            // The fourth argument is added as a count, once, when the flag is set.
            if (isWithFenge) tmpCnt += i横向筋直径;
            return tmpCnt;
        }

        /// <summary>侧边长度方向根数 = 长度/箍筋间距</summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private int GetSideLenRebarCnt(FamilyInstance fi)
        {
            // The side length is divided by the stirrup spacing with no edge deduction.
            double h = GetParaDValue(fi, B_Param.PublicHoopViewSideLen);
            double hs间距 = GetParaDValue(fi, B_Param.PublicHoopHoopSpacing);
            return GetRebarCnt(h, hs间距);
        }

        /// <summary>中间长度方向根数 = (长度-2倍边距)/竖向间距</summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private int GetMiddleLenRebarCnt(FamilyInstance fi, double i钢筋轴线到边的距离 = -0.1)
        {
            // Any negative argument, including the -0.1 default, is a sentinel that reads the
            // distance from the family, while an explicit 0 is used as given.
            if (Geometry.LessThan(i钢筋轴线到边的距离, 0))
                i钢筋轴线到边的距离 = GetParaDValue(fi, B_Param.PublicFirViewStirrupLineEdgeDis);
            var d2 = GetParaDValue(fi, B_Param.PublicHoopViewMiddleLen);
            var YSItervalTrue = GetParaDValue(fi, B_Param.PublicBoundaryVerticalSpacing);
            return GetRebarCnt(d2 - 2 * i钢筋轴线到边的距离, YSItervalTrue);
        }

        /// <summary>左侧宽度方向根数 = (宽度+2倍边距)/箍筋间距</summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private int GetLeftWidthRebarCnt(FamilyInstance fi, double i钢筋轴线到边的距离 = -0.1)
        {
            if (Geometry.LessThan(i钢筋轴线到边的距离, 0))
                i钢筋轴线到边的距离 = GetParaDValue(fi, B_Param.PublicFirViewStirrupLineEdgeDis);
            var YSItervalTrue = GetParaDValue(fi, B_Param.PublicHoopHoopSpacing);
            var d4 = GetParaDValue(fi, B_Param.PublicHoopLeftWidth);
            // For this width, the edge distance is added twice rather than subtracted.
            return GetRebarCnt(d4 + 2 * i钢筋轴线到边的距离, YSItervalTrue);
        }

        /// <summary>右侧宽度方向根数 = (宽度-2倍边距)/间距</summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private int GetRightWidthRebarCnt(FamilyInstance fi, double i钢筋轴线到边的距离 = -0.1)
        {
            if (Geometry.LessThan(i钢筋轴线到边的距离, 0))
                i钢筋轴线到边的距离 = GetParaDValue(fi, B_Param.PublicFirViewStirrupLineEdgeDis);
            var d5 = GetParaDValue(fi, B_Param.PublicHoopRightWidth);
            var YSItervalTrue = GetParaDValue(fi, B_Param.PublicBoundaryVerticalFJXDis);
            // The right width, less two edge distances, is divided by its own spacing parameter.
            return GetRebarCnt(d5 - 2 * i钢筋轴线到边的距离, YSItervalTrue);
        }

        /// <summary>计算箍筋根数 水平筋 = (长度-2倍边距)/水平间距</summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private int GetLengthRebarCnt(FamilyInstance fi, double i钢筋轴线到边的距离 = -0.1)
        {
            if (Geometry.LessThan(i钢筋轴线到边的距离, 0))
                i钢筋轴线到边的距离 = GetParaDValue(fi, B_Param.PublicFirViewStirrupLineEdgeDis);
            var d1 = GetParaDValue(fi, B_Param.PublicHoopLength);
            var XBerval = GetParaDValue(fi, B_Param.PublicBoundaryHorizontalSingleSpace);
            // Length less two edge distances, divided by the horizontal single spacing; for
            // example, 200 − 40 over a spacing of 50 is handed to GetRebarCnt.
            return GetRebarCnt(d1 - 2 * i钢筋轴线到边的距离, XBerval);
        }

        /// <summary>顶层宽度方向根数 = 宽度/间距</summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private int GetTopWidthRebarCnt(FamilyInstance fi)
        {
            // No edge deduction; the top width is divided by its spacing parameter.
            var d1 = GetParaDValue(fi, B_Param.PublicHoopTdWidth);
            var FJItervalTrue = GetParaDValue(fi, B_Param.PublicBoundaryVerticalFJX);
            return GetRebarCnt(d1, FJItervalTrue);
        }

        /// <summary>底层宽度方向根数 = 宽度/间距</summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private int GetBotWidthRebarCnt(FamilyInstance fi)
        {
            // Same as the top width, but using the bottom width and its spacing parameter.
            var d1 = GetParaDValue(fi, B_Param.PublicHoopBdWidth);
            var FJItervalTrue = GetParaDValue(fi, B_Param.PublicBoundaryVerticalFJX0);
            return GetRebarCnt(d1, FJItervalTrue);
        }

        #endregion

        #region 墙图元转换

        /// <summary>将构件类型为F型（转角）的墙图元替换为新的墙图元</summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override bool ChangeWallShape(Element elem)
        {
            // False is returned only here; every later exit returns true, whether or not a
            // replacement was made.
            if (elem == null || elem.Document == null)
                return false;
            _elem = elem;
            // The path is stored in a static field and so is shared by all instances.
            s_bimFamilyPath = PubMathMethod.GetBIMFamily_RevPath(elem.Document);

            bool isZeroSideLen = IsZero(s_viewSideLenName);
            bool isZeroTopW = IsZero(s_topWidthName);
            bool isZeroBotW = IsZero(s_botWidthName);

            // When both the top and bottom widths are non-zero, the member is kept as it is.
            if (!isZeroTopW && !isZeroBotW)
                return true;

            // These steps must run before any point calculation, because they set _locPoint,
            // _locDir and _isTypeT. A member whose location is not a point is kept unchanged.
            if (!GetLocationAndDirection(_elem))
                return true;
            JudgeEdgeType(_elem);

            Element newElem = null;
            // With both widths zero, a single straight wall replaces the member, with the length
            // parameter as its thickness.
            if (isZeroTopW && isZeroBotW)
            {
                XYZ sloc = XYZ.Zero;
                XYZ eloc = XYZ.Zero;
                GetYiZiWallPoints(ref sloc, ref eloc);
                double thickness = TypeLRebarInfoManager.GetParam(_elem, s_lengthName);
                newElem = TypeLRebarInfoManager.CreatYiZiWall(_elem, sloc, eloc, thickness);
            }
            else if (isZeroTopW && !isZeroBotW)
            {
                // With the top width zero and the bottom non-zero, an L wall is built, with the
                // right width as the second thickness.
                XYZ mloc = XYZ.Zero;
                XYZ eloc = XYZ.Zero;
                XYZ sloc = XYZ.Zero;
                GetLWallPoints(ref sloc, ref mloc, ref eloc);
                double width = TypeLRebarInfoManager.GetParam(_elem, s_rightWidthName);
                double thickness = TypeLRebarInfoManager.GetParam(_elem, s_lengthName);
                newElem = TypeLRebarInfoManager.CreatLWall(_elem, sloc, mloc, thickness, eloc, width);
            }
            else if (isZeroBotW && isZeroSideLen)
            {
                // The bottom width and side length are both zero here, and the top width is
                // non-zero because of the earlier branches. The corner of the L sits at the
                // placement point.
                XYZ sloc = XYZ.Zero;
                XYZ eloc = XYZ.Zero;
                GetCornerLWallPoints(ref sloc, ref eloc);
                // For the T family the two thickness parameters are used in the opposite order,
                // matching the swapped arms in GetCornerLWallPoints.
                string firstName = _isTypeT ? s_lengthName : s_middleLenName;
                string secondName = _isTypeT ? s_middleLenName : s_lengthName;
                double firstThickness = TypeLRebarInfoManager.GetParam(_elem, firstName);
                double secondThickness = TypeLRebarInfoManager.GetParam(_elem, secondName);
                newElem = TypeLRebarInfoManager.CreatLWall(_elem, _locPoint, sloc, firstThickness, eloc, secondThickness);
            }
            else
            {
                XYZ sloc = XYZ.Zero;
                XYZ eloc = XYZ.Zero;
                XYZ mloc = XYZ.Zero;
                // The remaining case, with the bottom width zero and the top width and side length
                // non-zero, builds a T element with its junction at the placement point.
                GetTWallPoints(ref sloc, ref eloc, ref mloc);
                double thickness = TypeLRebarInfoManager.GetParam(_elem, s_lengthName);
                double thickness2 = TypeLRebarInfoManager.GetParam(_elem, s_middleLenName);
                newElem = TypeTRebarInfoManager.CreateTTypeElem(_elem, _locPoint, sloc, mloc, eloc, thickness, thickness2);
            }

            // If creation gives nothing, the original is kept and nothing is recorded.
            if (newElem == null)
                return true;

            // Each new element is mapped to the integer id of the element it replaces.
            m_dicNewTypeWall_OldWallId.Add(newElem, _elem.Id.IntegerValue);
            // Deleting changes the document, which Revit allows only inside an open transaction
            // that the caller must provide.
            _elem.Document.Delete(_elem.Id);

            return true;
        }

        /// <summary>判断参数是否为0</summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool IsZero(string paramName)
        {
            // This reads from _elem, so it depends on _elem having been set first.
            double value = TypeLRebarInfoManager.GetParam(_elem, paramName);
            return Geometry.IsEqual(value, 0);
        }

        /// <summary>获取墙的放置点和墙的朝向</summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool GetLocationAndDirection(Element elem)
        {
            Location loc = elem.Location;
            if (loc == null)
                return false;
            LocationPoint lp = loc as LocationPoint;
            if (lp == null)
                return false;

            // The point is taken as the base location, and the direction starts as the X axis.
            _locPoint = lp.Point;
            _locDir = XYZ.BasisX;
            double Angle = lp.Rotation;
            // The X axis is turned about Z by the element's rotation; for example, a rotation of
            // π/2 gives (0,1,0).
            Transform T1 = Transform.CreateRotationAtPoint(XYZ.BasisZ, Angle, _locPoint);
            _locDir = T1.OfVector(_locDir).Normalize();

            return true;
        }

        /// <summary>根据族名判断边缘构件是否为T型</summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void JudgeEdgeType(Element elem)
        {
            // The flag is cleared before each check, so a failed cast or a blank name leaves it
            // false.
            _isTypeT = false;
            FamilyInstance fi = elem as FamilyInstance;
            if (fi == null)
                return;
            string typeName = ((ElementType)fi.Symbol).FamilyName;
            if (string.IsNullOrWhiteSpace(typeName))
                return;

            // Only an exact family-name match sets the flag, which is cleared at the start of
            // each check.
            if (typeName.Equals(s_typeTName))
                _isTypeT = true;
        }

        /// <summary>一字墙的起终点</summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void GetYiZiWallPoints(ref XYZ sloc, ref XYZ eloc)
        {
            // The end lies beyond the placement point by half the middle length plus both widths,
            // and the start lies behind it by half the middle length plus the side length. With
            // 400, 100, 150 and 300, that is 450 ahead and 500 behind, 950 in total.
            double distance = TypeLRebarInfoManager.GetParam(_elem, s_middleLenName) * 0.5 +
                              TypeLRebarInfoManager.GetParam(_elem, s_rightWidthName) +
                              TypeLRebarInfoManager.GetParam(_elem, s_leftWidthName);
            double distance1 = TypeLRebarInfoManager.GetParam(_elem, s_middleLenName) * 0.5 +
                               TypeLRebarInfoManager.GetParam(_elem, s_viewSideLenName);
            sloc = _locPoint - _locDir.Normalize() * distance1;
            eloc = _locPoint + _locDir.Normalize() * distance;
        }

        /// <summary>以放置点为转角点的L型墙的两端点</summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void GetCornerLWallPoints(ref XYZ sloc, ref XYZ eloc)
        {
            double distance = TypeLRebarInfoManager.GetParam(_elem, s_middleLenName) * 0.5 +
                              TypeLRebarInfoManager.GetParam(_elem, s_leftWidthName) +
                              TypeLRebarInfoManager.GetParam(_elem, s_rightWidthName);
            double distance1 = TypeLRebarInfoManager.GetParam(_elem, s_lengthName) * 0.5 +
                               TypeLRebarInfoManager.GetParam(_elem, s_topWidthName);
            // For the T family, the two arm lengths are swapped.
            if (_isTypeT)
            {
                double dis = distance;
                distance = distance1;
                distance1 = dis;
            }

            // Turning the direction by 1.5π about Z gives its clockwise normal; for example,
            // (1,0,0) becomes (0,-1,0).
            XYZ refDirNormal = Transform.CreateRotationAtPoint(XYZ.BasisZ,
                Math.PI * 1.5, _locPoint).OfVector(_locDir).Normalize();
            // In the T case, the normal arm is mirrored to the opposite side and the start and end
            // are exchanged relative to the other case.
            if (_isTypeT)
            {
                sloc = _locPoint - refDirNormal.Normalize() * distance;
                eloc = _locPoint + _locDir.Normalize() * distance1;
            }
            else
            {
                sloc = _locPoint + _locDir.Normalize() * distance;
                eloc = _locPoint + refDirNormal.Normalize() * distance1;
            }
        }

        /// <summary>L型墙的转角点和两端点</summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void GetLWallPoints(ref XYZ sloc, ref XYZ mloc, ref XYZ eloc)
        {
            // Both arm lengths are measured from the start point, which lies ahead of the
            // placement point by half the middle length, the left width and half the right width.
            double distance = TypeLRebarInfoManager.GetParam(_elem, s_middleLenName) * 0.5 +
                              TypeLRebarInfoManager.GetParam(_elem, s_leftWidthName) +
                              TypeLRebarInfoManager.GetParam(_elem, s_rightWidthName) * 0.5;
            double distance1 = TypeLRebarInfoManager.GetParam(_elem, s_lengthName) * 0.5 +
                               TypeLRebarInfoManager.GetParam(_elem, s_botWidthName);
            double distance2 = TypeLRebarInfoManager.GetParam(_elem, s_viewSideLenName) +
                               TypeLRebarInfoManager.GetParam(_elem, s_middleLenName) +
                               TypeLRebarInfoManager.GetParam(_elem, s_leftWidthName) +
                               TypeLRebarInfoManager.GetParam(_elem, s_rightWidthName) * 0.5;
            // The T case swaps the two arm lengths, so the length-direction arm and the
            // normal-direction arm exchange which point they produce.
            if (_isTypeT)
            {
                double dis = distance1;
                distance1 = distance2;
                distance2 = dis;
            }

            XYZ refDirNormal = Transform.CreateRotationAtPoint(XYZ.BasisZ,
                Math.PI * 1.5, _locPoint).OfVector(_locDir).Normalize();
            // Example with direction (1,0,0) at the origin and middle 400, left 100, right 150,
            // length 200, bottom 120, side 300: the start is (375,0), the corner is (375,-220) and
            // the end is (-500,0).
            sloc = _locPoint + _locDir.Normalize() * distance;
            if (_isTypeT)
            {
                mloc = sloc - _locDir.Normalize() * distance1;
                eloc = sloc - refDirNormal.Normalize() * distance2;
            }
            else
            {
                mloc = sloc + refDirNormal.Normalize() * distance1;
                eloc = sloc - _locDir.Normalize() * distance2;
            }
        }

        /// <summary>T型墙的三个端点</summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void GetTWallPoints(ref XYZ sloc, ref XYZ eloc, ref XYZ mloc)
        {
            // The three arm lengths are: behind, half the middle length plus the side length;
            // ahead, half the middle length plus both widths; and across, half the length plus the
            // top width.
            double distance = TypeLRebarInfoManager.GetParam(_elem, s_middleLenName) * 0.5 +
                              TypeLRebarInfoManager.GetParam(_elem, s_viewSideLenName);
            double distance1 = TypeLRebarInfoManager.GetParam(_elem, s_middleLenName) * 0.5 +
                               TypeLRebarInfoManager.GetParam(_elem, s_leftWidthName) +
                               TypeLRebarInfoManager.GetParam(_elem, s_rightWidthName);
            double distance2 = TypeLRebarInfoManager.GetParam(_elem, s_lengthName) * 0.5 +
                               TypeLRebarInfoManager.GetParam(_elem, s_topWidthName);
            if (_isTypeT)
            {
                double dis = distance;
                distance = distance1;
                distance1 = dis;
            }

            XYZ refDir = _locDir;
            XYZ refDirNormal = Transform.CreateRotationAtPoint(XYZ.BasisZ,
                Math.PI * 1.5, _locPoint).OfVector(refDir).Normalize();
            // In the T case, start and end change places along the axis, and the branch point
            // moves to the other side of the axis.
            if (_isTypeT)
            {
                sloc = _locPoint + refDir.Normalize() * distance;
                eloc = _locPoint - _locDir.Normalize() * distance1;
                mloc = _locPoint - refDirNormal.Normalize() * distance2;
            }
            else
            {
                sloc = _locPoint - refDir.Normalize() * distance;
                eloc = _locPoint + _locDir.Normalize() * distance1;
                mloc = _locPoint + refDirNormal.Normalize() * distance2;
            }
        }

        /// <summary>
        /// The defaults give the point helpers a valid origin and X direction until
        /// GetLocationAndDirection replaces them.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public TypeFRebarInfoManager()
        {
            _locPoint = XYZ.Zero;
            _locDir = XYZ.BasisX;
        }
        #endregion

        #region 字段、属性和嵌套类
        /// <summary>
        /// This holds the element being converted and is set at the start of each ChangeWallShape
        /// call.
        /// </summary>
        private Element _elem = null;
        /// <summary>
        /// This is static, so the last ChangeWallShape call on any instance decides its value.
        /// </summary>
        private static string s_bimFamilyPath = "";

        /// <summary>
        /// These names are copied from B_Param once, when the class is first used.
        /// </summary>
        private static string s_typeTName = B_Param.PublicHoopTypeT;
        private static string s_viewSideLenName = B_Param.PublicHoopViewSideLen;
        private static string s_middleLenName = B_Param.PublicHoopViewMiddleLen;
        private static string s_leftWidthName = B_Param.PublicHoopLeftWidth;
        private static string s_rightWidthName = B_Param.PublicHoopRightWidth;
        private static string s_lengthName = B_Param.PublicHoopLength;
        private static string s_topWidthName = B_Param.PublicHoopTdWidth;
        private static string s_botWidthName = B_Param.PublicHoopBdWidth;
        /// <summary>
        /// The placement point and unit direction are shared by all point helpers.
        /// </summary>
        private XYZ _locPoint;
        private XYZ _locDir;
        /// <summary>
        /// This is true only when the family name exactly matches the T type name; it chooses
        /// between mirrored point layouts and swapped thicknesses.
        /// </summary>
        private bool _isTypeT = false;
        #endregion
    }
}
