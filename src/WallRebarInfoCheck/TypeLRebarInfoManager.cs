/*
 * Works out rebar data for an L-shaped wall family instance and can replace such an instance with
 * a straight-wall instance when one of its legs has zero size. The rebar methods read the PA, PB,
 * PC and PE lengths plus integer and double family parameters. They combine helper bar counts with
 * the base-class GetRebarCnt and GetVolume to produce diameter/count lists, volumes and a core
 * area. For the shape change, ChangeWallShape first stores the wall and its placement in instance
 * fields, then GetStartEndPoint reads those fields to size a straight wall. The static creation
 * helpers then place the new instance in the old wall's owner view, set its parameters and rotate
 * it.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using WelviVio.Revit;
using HYRGeometry;
using System;
using System.Collections.Generic;
using System.IO;

namespace WallDesign.WallRebarInfoCheck
{
    public class TypeLRebarInfoManager : TypesRebarBaseInfo
    {
        /// <summary>
        /// Static, so it is shared by every instance; in this class it is assigned only by
        /// ChangeWallShape, and FindAndLoadFamily returns null while it is still empty or
        /// whitespace.
        /// </summary>
        private static string mstrFilePath = "";
        private static string mstrWallFamilyNameL = StringTable.StringLookup.SWmYZkA9lr(2286);
        private static string mstrWallFamilyNameYiZi = StringTable.StringLookup.SWmYZkA9lr(2350);

        /// <summary>
        /// Parameter names for the L-shape lengths, read through GetParaDValue/GetParam and written
        /// through SetFamilyParam; A and B are the names written on the straight-wall family
        /// instead.
        /// </summary>
        private static string PC = StringTable.StringLookup.SWmYZkA9lr(5464);
        private static string PE = StringTable.StringLookup.SWmYZkA9lr(5426);
        private static string PA = StringTable.StringLookup.SWmYZkA9lr(5456);
        private static string PB = StringTable.StringLookup.SWmYZkA9lr(5418);
        private static string B = StringTable.StringLookup.SWmYZkA9lr(5368);
        private static string A = StringTable.StringLookup.SWmYZkA9lr(5450);


        /// <summary>
        /// Per-call state for the shape change: ChangeWallShape sets mElemWall and CalWallLocInfo
        /// sets the point and facing vector, and GetStartEndPoint reads all three, so they must be
        /// filled in that order.
        /// </summary>
        private Element mElemWall = null;
        private XYZ mptFace = new XYZ();
        private XYZ mvecFace = XYZ.BasisX;

        /// <summary>
        /// 获得构件涉及钢筋的信息
        /// </summary>
        /// <param name="fiIns"></param>
        /// <returns></returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override List<Dictionary<double, int>> GetTypesForceRebarDia_Cnt(FamilyInstance fiIns)
        {
            // Builds one single-entry dictionary per bar group, keyed by diameter (an integer
            // parameter widened to double) with its count. Each group's count is taken off a
            // running total, and whatever remains is given to the diameter read at the end.
            List<Dictionary<double, int>> ls = new List<Dictionary<double, int>>();
            int iCntL = GetLTypeE_L_Cnt(fiIns, -0.01);
            int iCntW1 = GetWEPRebarCnt_W(fiIns);
            int iCntWE = 2 + 2 * iCntL + iCntW1;
            int iCntD = GetLTypeE_D_Cnt(fiIns);
            int iCntW2 = GetLTypeE_W_Cnt(fiIns, -0.1);
            int iCntWW = 2 + 2 * iCntD + iCntW2;
            int iAngleRebarCnt = 4 + iCntW1 + iCntW2;
            // For example, with iCntL=3, iCntW1=2, iCntD=4 and iCntW2=3: iCntWE=2+6+2=10,
            // iCntWW=2+8+3=13, iAngleRebarCnt=4+2+3=9, and the total is 32.
            int iTotalRebarCnt = iAngleRebarCnt + iCntWE + iCntWW;

            string s = StringTable.StringLookup.SWmYZkA9lr(6126);
            string s1 = StringTable.StringLookup.SWmYZkA9lr(6174);
            string s2 = StringTable.StringLookup.SWmYZkA9lr(6082);

            int iAngleCntE = WelviVio.Revit.RevitElementExtension.GetParameter(fiIns, s).AsInteger();
            int iAngleCntW = WelviVio.Revit.RevitElementExtension.GetParameter(fiIns, s1).AsInteger();
            int iAngleWEPRebar_Dia = WelviVio.Revit.RevitElementExtension.GetParameter(fiIns, s2).AsInteger();

            // A diameter of zero or less skips this group entirely, so its bars stay in the total
            // and end up in the final remainder entry.
            if (iAngleWEPRebar_Dia > 0)
            {
                Dictionary<double, int> valuePairs = new Dictionary<double, int>();

                valuePairs.Add(iAngleWEPRebar_Dia, iAngleRebarCnt);
                if (iAngleCntE > 0)
                {
                    // Once iAngleCntE exceeds iCntL, the iCntW1 bars are added as well; for
                    // example, 4 against 3 adds 4*2+2=10, while 3 against 3 adds only 6. The W
                    // side uses the same rule with iCntD and iCntW2.
                    if (iAngleCntE > iCntL)
                    {
                        valuePairs[iAngleWEPRebar_Dia] += iAngleCntE * 2 + iCntW1;
                    }
                    else
                    {
                        valuePairs[iAngleWEPRebar_Dia] += iAngleCntE * 2;
                    }
                }

                if (iAngleCntW > 0)
                {
                    if (iAngleCntW <= iCntD)
                    {
                        valuePairs[iAngleWEPRebar_Dia] += iAngleCntW * 2;
                    }
                    else
                    {
                        valuePairs[iAngleWEPRebar_Dia] += iAngleCntW * 2 + iCntW2;
                    }
                }
                // The whole angle entry is subtracted, including its starting iAngleRebarCnt, so
                // with the example above and iAngleCntE=4 the total drops from 32 by 9+10=19.
                iTotalRebarCnt -= valuePairs[iAngleWEPRebar_Dia];
                ls.Add(valuePairs);
            }


            int iCntWE1 = WelviVio.Revit.RevitElementExtension.GetParameter(fiIns, StringTable.StringLookup.SWmYZkA9lr(5850)).AsInteger();
            int iCntOverlap1 = WelviVio.Revit.RevitElementExtension.GetParameter(fiIns, StringTable.StringLookup.SWmYZkA9lr(5830)).AsInteger();

            // Both parameters must be positive. The second value becomes the dictionary key, and
            // the count is twice the first plus iCntW1.
            if (iCntWE1 > 0 && iCntOverlap1 > 0)
            {
                Dictionary<double, int> valuePairs = new Dictionary<double, int>();
                int iDengjiaCnt = iCntWE1 * 2 + iCntW1;
                valuePairs.Add(iCntOverlap1, iDengjiaCnt);
                iTotalRebarCnt -= iDengjiaCnt;
                ls.Add(valuePairs);
            }

            int iCntWW1 = WelviVio.Revit.RevitElementExtension.GetParameter(fiIns, StringTable.StringLookup.SWmYZkA9lr(5930)).AsInteger();
            int iCntOverlap2 = WelviVio.Revit.RevitElementExtension.GetParameter(fiIns, StringTable.StringLookup.SWmYZkA9lr(5910)).AsInteger();

            if (iCntWW1 > 0 && iCntOverlap2 > 0)
            {
                Dictionary<double, int> valuePairs = new Dictionary<double, int>();
                int iDengjiaCnt = iCntWW1 * 2 + iCntW2;
                valuePairs.Add(iCntOverlap2, iDengjiaCnt);

                iTotalRebarCnt -= iDengjiaCnt;
                ls.Add(valuePairs);
            }

            // If the earlier groups used up the total, or went past it, no entry is added for the
            // remaining diameter, and the list may end up empty.
            if (iTotalRebarCnt > 0)
            {
                Dictionary<double, int> valuePairs = new Dictionary<double, int>();

                int iVercalRebarDia = WelviVio.Revit.RevitElementExtension.GetParameter(fiIns, StringTable.StringLookup.SWmYZkA9lr(5772)).AsInteger();
                valuePairs.Add(iVercalRebarDia, iTotalRebarCnt);
                ls.Add(valuePairs);
            }

            return ls;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override double GetFirViewLayoutTypeV(FamilyInstance fiIns, double dStirrupDis2Edge = 20)
        {
            // Adds up GetVolume over three groups of bars. Each bar length is built from the PA,
            // PB, PC and PE values with dStirrupDis2Edge taken off both ends, and each group is
            // multiplied by a helper count or by 1.
            double dWidthA = GetParaDValue(fiIns, PA);
            double dWidthC = GetParaDValue(fiIns, PC);
            double dWidthB = GetParaDValue(fiIns, PB);
            double dWidthE = GetParaDValue(fiIns, PE);


            int iCntW1 = WelviVio.Revit.RevitElementExtension.GetParameter(fiIns, StringTable.StringLookup.SWmYZkA9lr(7122)).AsInteger();
            int iDia_W1 = WelviVio.Revit.RevitElementExtension.GetParameter(fiIns, StringTable.StringLookup.SWmYZkA9lr(7286)).AsInteger();

            // For example, with PA=300, PE=500 and the default edge of 20, the length is
            // 300+2*500-40=1260.
            double dRebarLength_W1 = dWidthA + dWidthE * 2 - 2 * dStirrupDis2Edge;
            double dVolume_W1 = GetVolume(iDia_W1, dRebarLength_W1, 1);

            int iCntW = GetWEPRebarCnt_W(fiIns, dStirrupDis2Edge);
            double dRebarLength_W = dWidthB + dWidthE - 2 * dStirrupDis2Edge;
            double dVolume_W = GetVolume(iCntW1, dRebarLength_W, iCntW);

            int iCntL = GetLTypeE_L_Cnt(fiIns, dStirrupDis2Edge);
            double dRebarLength_L = dWidthA - 2 * dStirrupDis2Edge;
            double dVolume_L = GetVolume(iCntW1, dRebarLength_L, iCntL);

            double dCengVolume1 = dVolume_W1 + dVolume_W + dVolume_L;



            int iCntW3 = WelviVio.Revit.RevitElementExtension.GetParameter(fiIns, StringTable.StringLookup.SWmYZkA9lr(7158)).AsInteger();

            double dRebarLength_L2 = dWidthC * 2 + dWidthB - 2 * dStirrupDis2Edge;
            double dVolume_W3 = GetVolume(iCntW3, dRebarLength_L2, 1);

            int iCntW4 = GetLTypeE_W_Cnt(fiIns, dStirrupDis2Edge);
            double dRebarLength_W4 = dWidthA + dWidthC - 2 * dStirrupDis2Edge;
            double dVolume_W4 = GetVolume(iCntW1, dRebarLength_W4, iCntW4);

            int iCntD = GetLTypeE_D_Cnt(fiIns);

            double dRebarLength_L3 = dWidthB - 2 * dStirrupDis2Edge;
            double dVolume_L3 = GetVolume(iCntW1, dRebarLength_L3, iCntD);
            double dCengVolume2 = dVolume_W3 + dVolume_W4 + dVolume_L3;

            // In this third group, the last two lengths are plain PA and PB with no edge allowance
            // taken off.
            double dLength_W5 = dWidthB + dWidthA - 2 * dStirrupDis2Edge;
            double dVolume_W5 = GetVolume(iCntW1, dLength_W5, 1);
            double dVolume_W6 = GetVolume(iCntW3, dWidthA, 1);
            double dVolume_W7 = GetVolume(iDia_W1, dWidthB, 1);
            double dCengVolume3 = dVolume_W5 + dVolume_W6 + dVolume_W7;

            return dCengVolume1 + dCengVolume2 + dCengVolume3;
        }


        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override double GetSecViewLayoutTypeV(FamilyInstance fiIns, double dWallRebarDia, double dStirrupDis2Edge = 20)
        {
            double dWidthA = GetParaDValue(fiIns, PA);
            double dWidthC = GetParaDValue(fiIns, PC);
            double dWidthB = GetParaDValue(fiIns, PB);
            double dWidthE = GetParaDValue(fiIns, PE);

            int iCntW1 = WelviVio.Revit.RevitElementExtension.GetParameter(fiIns, StringTable.StringLookup.SWmYZkA9lr(7122)).AsInteger();

            bool flag1 =
            (WelviVio.Revit.RevitElementExtension.GetParameter(fiIns, StringTable.StringLookup.SWmYZkA9lr(5514)).AsInteger() == 1);
            // When the integer parameter equals 1, the bar of diameter dWallRebarDia goes into
            // m_dV3 instead of the returned value, and the D count gets one extra bar. Any other
            // value uses the same formula as the second group of GetFirViewLayoutTypeV, except
            // that dStirrupDis2Edge is not taken off the first bar's length.
            double dCng1Volume = 0;
            if (flag1)
            {
                double dRebarLength_W2 = 2 * dWidthC + dWidthA - 2 * dStirrupDis2Edge;
                double dVolume_W2 = GetVolume(dWallRebarDia, dRebarLength_W2, 1);
                int iCntD = GetLTypeE_D_Cnt(fiIns) + 1;
                double dFjVolume_D = GetVolume(iCntW1, dWidthB, iCntD);

                int iCntW = GetLTypeE_W_Cnt(fiIns, dStirrupDis2Edge);
                double dFjVolume_W = GetVolume(iCntW1, dWidthA + dWidthC, iCntW);

                dCng1Volume = dFjVolume_D + dFjVolume_W;
                // This method only adds to m_dV3, so repeated calls keep adding to it.
                m_dV3 += dVolume_W2;
            }
            else
            {
                int iCntW3 = WelviVio.Revit.RevitElementExtension.GetParameter(fiIns, StringTable.StringLookup.SWmYZkA9lr(7158)).AsInteger();

                double dRebarLength_W3 = dWidthC * 2 + dWidthB;
                double dVolume_W31 = GetVolume(iCntW3, dRebarLength_W3, 1);
                int iCntW = GetLTypeE_W_Cnt(fiIns, dStirrupDis2Edge);
                double dFjVolume_W4 = GetVolume(iCntW1, dWidthA + dWidthC, iCntW);

                int iCntD = GetLTypeE_D_Cnt(fiIns);
                double dFjVolume_D = GetVolume(iCntW1, dWidthB, iCntD);
                dCng1Volume = dVolume_W31 + dFjVolume_W4 + dFjVolume_D;
            }

            bool flag2 =
            (WelviVio.Revit.RevitElementExtension.GetParameter(fiIns, StringTable.StringLookup.SWmYZkA9lr(5550)).AsInteger() == 1);
            double dCng2Volume = 0;
            if (flag2)
            {
                double dRebarLength_L3 = 2 * dWidthE + dWidthB - 2 * dStirrupDis2Edge;
                double dVolume_L3 = GetVolume(dWallRebarDia, dRebarLength_L3, 1);
                int iCntL = GetLTypeE_L_Cnt(fiIns, dStirrupDis2Edge) + 1;
                double dFjVolume_L3 = GetVolume(iCntW1, dWidthA, iCntL);

                int iCntW = GetWEPRebarCnt_W(fiIns, dStirrupDis2Edge);
                double dFjVolume_W3 = GetVolume(iCntW1, dWidthB + dWidthE, iCntW);
                dCng2Volume = dFjVolume_L3 + dFjVolume_W3;
                m_dV3 = m_dV3 + dVolume_L3;
            }
            else
            {
                int iCntW2 = WelviVio.Revit.RevitElementExtension.GetParameter(fiIns, StringTable.StringLookup.SWmYZkA9lr(7158)).AsInteger();

                double dRebarLength_W1 = dWidthC * 2 + dWidthB;
                double dVolume_W1 = GetVolume(iCntW2, dRebarLength_W1, 1);
                int iCntW = GetLTypeE_W_Cnt(fiIns, dStirrupDis2Edge);
                double dFjVolume_W2 = GetVolume(iCntW1, dWidthA + dWidthC, iCntW);

                int iCntD = GetLTypeE_D_Cnt(fiIns);
                double dFjVolume_D3 = GetVolume(iCntW1, dWidthB, iCntD);
                dCng2Volume = dVolume_W1 + dFjVolume_W2 + dFjVolume_D3;
            }

            // A bar of length PA+PB at dWallRebarDia is always added to m_dV3, whatever the two
            // flags were; it is not part of the returned value.
            double dWallRebarLength = dWidthA + dWidthB;
            double dWallRebarVolume = GetVolume(dWallRebarDia, dWallRebarLength, 1);
            m_dV3 = m_dV3 + dWallRebarVolume;

            return dCng2Volume + dCng1Volume;
        }


        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override double GetCoreRangeArea(FamilyInstance fiInsViewLayout, double dStirrupDis2Edge = 20)
        {
            double dWidthA = GetParaDValue(fiInsViewLayout, PA);
            double dWidthC = GetParaDValue(fiInsViewLayout, PC);
            double dWidthB = GetParaDValue(fiInsViewLayout, PB);
            double dWidthE = GetParaDValue(fiInsViewLayout, PE);

            // For example, with A=200, C=400, B=200, E=400 and an edge of 20:
            // (560)*(160)+(160)*(400)=89600+64000=153600.
            return (dWidthA + dWidthC - 2 * dStirrupDis2Edge) * (dWidthB - 2 * dStirrupDis2Edge) + (dWidthA - 2 * dStirrupDis2Edge) * dWidthE;
        }

        /// <summary>
        /// 获取L型墙的钢筋根数
        /// </summary>
        /// <param name="fiIns">族实例</param>
        /// <param name="dDist2Edge"></param>
        /// <returns></returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        int GetWEPRebarCnt_W(FamilyInstance fiIns, double dDist2Edge = -0.1)
        {
            // A negative dDist2Edge, such as the default -0.1, means "not given", and the distance
            // is then read from a double parameter. The count is taken over PA less twice that
            // distance.
            if (Geometry.LessThan(dDist2Edge, 0))
            {
                dDist2Edge = WelviVio.Revit.RevitElementExtension.GetParameter(fiIns, StringTable.StringLookup.SWmYZkA9lr(13804)).AsDouble();
            }

            double Interval = 1.00;
            double dDist1 = GetParaDValue(fiIns, PA);
            // The second parameter value has 1.00 taken off before it goes to GetRebarCnt; the
            // other three count helpers do the same.
            double dDist = GetParaDValue(fiIns, StringTable.StringLookup.SWmYZkA9lr(6590)) - Interval;
            return GetRebarCnt(dDist1 - 2 * dDist2Edge, dDist);
        }

        /// <summary>
        /// 获取L型墙的钢筋根数
        /// </summary>
        /// <param name="fiIns">族实例</param>
        /// <param name="dDist2Edge"></param>
        /// <returns></returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        int GetLTypeE_L_Cnt(FamilyInstance fiIns, double dDist2Edge = -0.01)
        {
            // The count is taken over the full PE value; dDist2Edge is not used in this body.
            double Interval = 1.00;

            double dDist1 = GetParaDValue(fiIns, PE);
            double dDist = GetParaDValue(fiIns, StringTable.StringLookup.SWmYZkA9lr(6566)) - Interval;

            return GetRebarCnt(dDist1, dDist);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        int GetLTypeE_D_Cnt(FamilyInstance fiIns)
        {
            double Interval = 1.00;
            // The count is taken over the full PC value, with no edge allowance.
            double dDist1 = GetParaDValue(fiIns, PC);
            double dDist = GetParaDValue(fiIns, StringTable.StringLookup.SWmYZkA9lr(6718)) - Interval;

            return GetRebarCnt(dDist1, dDist);
        }

        /// <summary>
        /// 获取L型墙的钢筋根数
        /// </summary>
        /// <param name="fiIns">族实例</param>
        /// <param name="dDist2Edge"></param>
        /// <returns></returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        int GetLTypeE_W_Cnt(FamilyInstance fiIns, double dDist2Edge = -0.1)
        {
            // Same as GetWEPRebarCnt_W, but over PB, and the fallback distance is read through
            // GetParaDValue.
            if (Geometry.LessThan(dDist2Edge, 0))
            {
                dDist2Edge = GetParaDValue(fiIns, StringTable.StringLookup.SWmYZkA9lr(13804));
            }
            double Interval = 1.00;
            double dDist1 = GetParaDValue(fiIns, PB);
            double dDist = GetParaDValue(fiIns, StringTable.StringLookup.SWmYZkA9lr(6742)) - Interval;
            return GetRebarCnt(dDist1 - 2 * dDist2Edge, dDist);
        }


        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override bool ChangeWallShape(Element elem)
        {
            // Returns false only for a null element or one with no document. Every other path
            // returns true, whether or not the wall was replaced.
            if (elem == null || elem.Document == null)
            {
                return false;
            }

            mElemWall = elem;
            mstrFilePath = CommonBase.PubMathMethod.GetBIMFamily_RevPath(elem.Document);
            double dWidthC = GetParam(mElemWall, PC);
            double dWidthE = GetParam(mElemWall, PE);
            // GetParam returns 0 for a missing or non-double parameter, so a missing PC or PE
            // counts as a zero leg here. Only when both are nonzero is the wall left as it is.
            bool flag = Geometry.IsEqual(dWidthC, 0);
            bool flag1 = Geometry.IsEqual(dWidthE, 0);
            if (!flag && !flag1)
            {
                return true;
            }


            // The placement point and facing direction must be set before GetStartEndPoint, which
            // reads them. A member whose location is not a point is kept.
            if (!CalWallLocInfo(mElemWall))
            {
                return true;
            }

            XYZ ptStart = XYZ.Zero;
            XYZ ptEnd = XYZ.Zero;
            double lDist = 0;
            // If PC is zero, the straight wall runs along the PE leg with thickness PA; otherwise
            // PE is zero and it runs along the PC leg with thickness PB.
            if (flag)
            {
                GetStartEndPoint(false, ref ptStart, ref ptEnd);
                lDist = GetParam(mElemWall, PA);
            }
            else
            {
                GetStartEndPoint(true, ref ptStart, ref ptEnd);
                lDist = GetParam(mElemWall, PB);
            }

            Element elem1 = CreatYiZiWall(mElemWall, ptStart, ptEnd, lDist);
            if (elem1 == null)
            {
                return true;
            }

            // The new element is mapped to the old element's id before the old wall is deleted,
            // because the id can no longer be read from a deleted element. A duplicate key here
            // would make Add throw.
            m_dicNewTypeWall_OldWallId.Add(elem1, mElemWall.Id.IntegerValue);
            mElemWall.Document.Delete(mElemWall.Id);
            return true;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static Element CreatLWall(Element oldWall, XYZ ptLocation, XYZ ptH2, double dH1, XYZ ptB2, double dB1)
        {
            // Places the L family at ptLocation in the old wall's owner view. It returns null if
            // there is no such view or no family symbol, and only then rotates the instance toward
            // ptH2.
            View wallView = GetWallView(oldWall);
            if (wallView == null)
            {
                return null;
            }

            FamilyInstance fiIns = CreateInstance(mstrWallFamilyNameL, ptLocation, wallView);
            if (fiIns == null)
            {
                return null;
            }

            // PC and PE both get the distance to ptH2 less half of dH1. For example, a distance of
            // 1000 with dH1=200 sets both to 900.
            double dHeight = ptH2.DistanceTo(ptLocation) - (dH1 * 0.5);
            SetFamilyParam(fiIns, PA, dH1);
            SetFamilyParam(fiIns, PC, dHeight);

            SetFamilyParam(fiIns, PB, dB1);
            SetFamilyParam(fiIns, PE, dHeight);

            XYZ dirIns = (ptH2 - ptLocation).Normalize();
            RotateElement(dirIns, ptLocation, wallView, fiIns.Id);
            return fiIns;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static Element CreatLWall(Element oldWall, XYZ ptLocation, double dH1, double dH2, double dB1, double dB2, double dAngle)
        {
            View wallView = GetWallView(oldWall);
            if (wallView == null)
            {
                return null;
            }

            FamilyInstance fiIns = CreateInstance(mstrWallFamilyNameL, ptLocation, wallView);
            if (fiIns == null)
            {
                return null;
            }

            SetFamilyParam(fiIns, PA, dH1);
            SetFamilyParam(fiIns, PC, dH2);

            SetFamilyParam(fiIns, PB, dB1);
            SetFamilyParam(fiIns, PE, dB2);

            // Unlike the first overload, this one sets the four lengths directly and rotates by
            // the given angle. The sign is flipped when the view name contains the looked-up text,
            // which matches RotateElement.
            if (wallView.Name.Contains(StringTable.StringLookup.SWmYZkA9lr(10326)) == true)
            {
                dAngle = dAngle * -1;
            }

            XYZ vecDir = wallView.ViewDirection.Normalize();


            // The 20-unit line only defines a rotation axis through ptLocation along the view
            // direction; its length does not change the angle.
            Line line = Line.CreateBound(ptLocation, ptLocation + vecDir * 20);
            ElementTransformUtils.RotateElement(wallView.Document, fiIns.Id, line, dAngle);

            return fiIns;
        }

        /// <summary>
        /// 创建一字墙
        /// </summary>
        /// <param name="oldWall"></param>
        /// <param name="ptLocation"></param>
        /// <param name="ptFar"></param>
        /// <param name="dBDist"></param>
        /// <returns></returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static Element CreatYiZiWall(Element oldWall, XYZ ptLocation, XYZ ptFar, double dBDist)
        {
            View wallView = GetWallView(oldWall);
            if (wallView == null)
            {
                return null;
            }

            FamilyInstance fiIns = CreateInstance(mstrWallFamilyNameYiZi, ptLocation, wallView);
            if (fiIns == null)
            {
                return null;
            }

            // Parameter A gets the full distance from ptLocation to ptFar, and B gets dBDist. For
            // example, the 1000-long segment from GetStartEndPoint would give A=1000.
            XYZ vecDir = (ptFar - ptLocation).Normalize();
            double dWidthA = ptFar.DistanceTo(ptLocation);

            SetFamilyParam(fiIns, A, dWidthA);
            SetFamilyParam(fiIns, B, dBDist);
            RotateElement(vecDir, ptLocation, wallView, fiIns.Id);
            return fiIns;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        void GetStartEndPoint(bool flag, ref XYZ ptStart, ref XYZ ptEnd)
        {
            // flag true uses PA as thickness and PC as leg along mvecFace. flag false uses PB and
            // PE along vt.
            string strParamH = flag ? PA : PB;
            string strParamW = flag ? PC : PE;
            double dDist = GetParam(mElemWall, strParamH) * 0.5;
            double dDist1 = GetParam(mElemWall, strParamW) + GetParam(mElemWall, strParamH) * 0.5;
            // vt is mvecFace turned 270 degrees about Z through mptFace, which is the same as
            // turning it 90 degrees clockwise.
            XYZ vt = Transform.CreateRotationAtPoint(XYZ.BasisZ, 270 / 180.0 * Math.PI, mptFace).OfVector(mvecFace).Normalize();
            XYZ vecDir = flag ? mvecFace : vt;
            // The segment starts half a thickness behind the placement point and ends a leg plus
            // half a thickness in front. For example, thickness 200 and leg 800 give -100 and
            // +900, a length of 1000.
            ptStart = mptFace - vecDir.Normalize() * dDist;
            ptEnd = mptFace + vecDir.Normalize() * dDist1;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        bool CalWallLocInfo(Element elemWall)
        {
            Location location = elemWall.Location;
            if (location == null)
            {
                return false;
            }

            LocationPoint lp = location as LocationPoint;
            if (lp == null)
            {
                return false;
            }

            // The facing vector is the X axis turned about Z by the point location's rotation. Any
            // location that is missing or is not a point returns false and leaves the fields
            // unchanged.
            mptFace = lp.Point;
            mvecFace = XYZ.BasisX;
            double dRotationAngle = lp.Rotation;
            Transform tran = Transform.CreateRotationAtPoint(XYZ.BasisZ, dRotationAngle, mptFace);
            mvecFace = tran.OfVector(mvecFace).Normalize();
            return true;
        }

        /// <summary>
        /// 获取WallTool类型的族的相关参数信息
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static double GetParam(Element elemWall, string strParam)
        {
            // A missing parameter, or one not stored as a double, gives 0 rather than an error.
            // ChangeWallShape relies on this when it tests for zero legs.
            Parameter param = elemWall.GetParameter(strParam);
            if (param == null || param.StorageType != StorageType.Double)
            {
                return 0;
            }

            return param.AsDouble();
        }

        /// <summary>
        /// 设置FamilyInstance的族参数的值
        /// </summary>
        /// <param name="elemWall"></param>
        /// <param name="strParam"></param>
        /// <param name="dValue"></param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static void SetFamilyParam(Element elemWall, string strParam, double dValue)
        {
            // A missing parameter, or one not stored as a double, is skipped without any signal,
            // so the instance keeps that value.
            Parameter param = elemWall.GetParameter(strParam);
            if (param == null || param.StorageType != StorageType.Double)
            {
                return;
            }

            param.Set(dValue);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static void RotateElement(XYZ vecDir, XYZ ptLoc, View wallView, ElementId idNewWall)
        {
            XYZ vecView = wallView.ViewDirection.Normalize();
            XYZ vecRight = wallView.RightDirection.Normalize();
            // AngleOnPlaneTo measures the turn from the view's right direction to vecDir about the
            // view direction, giving a value from 0 to 2π. The instance is then rotated by that
            // angle about an axis through ptLoc.
            double dAngle = vecRight.AngleOnPlaneTo(vecDir, vecView);
            if (wallView.Name.Contains(StringTable.StringLookup.SWmYZkA9lr(10326)) == true)
            {
                dAngle = dAngle * -1;
            }
            Line line = Line.CreateBound(ptLoc, ptLoc + vecView * 20);
            ElementTransformUtils.RotateElement(wallView.Document, idNewWall, line, dAngle);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static View GetWallView(Element oldWall)
        {
            if (oldWall == null)
            {
                return null;
            }

            ElementId idOwner = oldWall.OwnerViewId;
            // The owner view id is invalid for elements that are not view-specific, and ids below
            // 1 are rejected, so such elements give null. Every creation helper then stops.
            if (null == idOwner || idOwner.IntegerValue < 1)
            {
                return null;
            }

            return oldWall.Document.GetElement(idOwner) as View;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static Family FindAndLoadFamily(string strFamilyName, Document doc)
        {
            // A family already in the document with exactly this name is returned first. Only if
            // none is found is a file loaded from mstrFilePath, using the family name plus a
            // looked-up suffix.
            if (string.IsNullOrWhiteSpace(strFamilyName) || string.IsNullOrWhiteSpace(mstrFilePath))
            {
                return null;
            }

            foreach (Element item in new FilteredElementCollector(doc).OfClass(typeof(Family)).ToElements())
            {
                if (item == null)
                {
                    continue;
                }

                if (item.Name.Equals(strFamilyName) == false)
                {
                    continue;
                }

                return item as Family;
            }

            string strTempPath = Path.Combine(mstrFilePath, strFamilyName + StringTable.StringLookup.SWmYZkA9lr(10264));
            if (doc.LoadFamily(strTempPath, out Family fm) == false)
            {
                return null;
            }

            return fm;
        }

        /// <summary>
        /// 创建一个族实例
        /// </summary>
        /// <param name="strFamilyName"></param>
        /// <param name="ptLocation"></param>
        /// <param name="wallView"></param>
        /// <returns></returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static FamilyInstance CreateInstance(string strFamilyName, XYZ ptLocation, View wallView)
        {
            FamilySymbol fmSymbol = GetDefaultFiSymbol(strFamilyName, wallView.Document);
            if (fmSymbol == null)
            {
                return null;
            }

            // The symbol is activated before placing the instance, because Revit requires an
            // active symbol. This overload of NewFamilyInstance places a view-specific instance in
            // wallView.
            fmSymbol.Activate();
            return wallView.Document.Create.NewFamilyInstance(ptLocation, fmSymbol, wallView);
        }
    }
}
