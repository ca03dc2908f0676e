/*
 * Groups wall detail records whose constraint text, side count and geometry match under some set
 * of Revit transforms, and merges each group's per-side results into its first member. GuiBing is
 * the entry point: it either returns each record alone or, inside a transaction, calls
 * GuiBingWallDr, which stores the document in the static doc field that the outline and parameter
 * helpers read. Merging keeps the minimum of nfwValue and the maximum of the other value lists.
 * Each group then gets a running number, which is written to its members' label elements.
 */
using Autodesk.Revit.DB;
using WelviVio.Revit;
using WelviVio.Controls;
using System;
using System.Collections.Generic;
using System.Linq;

namespace WallDesign
{
    public class WallGuiBing
    {
        /// <summary>
        /// Set by GuiBingWallDr on every run; GetRegionOutLinePts and SetCnsNumber read it, so they
        /// only work after that assignment.
        /// </summary>
        private static Autodesk.Revit.DB.Document doc;

        /// <summary>
        /// Returns a one-element list holding the larger of the two maxima, with a null or empty
        /// list counting as 0.0: [2.5, 4.1] with [3.0] gives [4.1], while [-1.0] with null gives
        /// [0.0].
        /// </summary>
        private static List<double> UnionDoubleValue(List<double> list1, List<double> list2)
        {
            List<double> list = new List<double>();
            double num = 0.0;
            if (list1 != null && list1.Count != 0)
            {
                num = list1.Max();
            }

            double num2 = 0.0;
            if (list2 != null && list2.Count != 0)
            {
                num2 = list2.Max();
            }

            double num3 = Math.Max(num, num2);
            list.Add(num3);
            return list;
        }

        /// <summary>
        /// Integer twin of UnionDoubleValue: [2, 7] with [5] gives [7], and two empty lists give
        /// [0].
        /// </summary>
        private static List<int> UnionIntValue(List<int> list1, List<int> list2)
        {
            List<int> list = new List<int>();
            int num = 0;
            if (list1 != null && list1.Count != 0)
            {
                num = list1.Max();
            }

            int num2 = 0;
            if (list2 != null && list2.Count != 0)
            {
                num2 = list2.Max();
            }

            int num3 = Math.Max(num, num2);
            list.Add(num3);
            return list;
        }

        /// <summary>
        /// Returns a one-element list holding the smaller of the two minima; [3, 5] with [2] gives
        /// [2], but [3, 5] with an empty list gives [0.0], since the empty side counts as zero.
        /// </summary>
        private static List<double> UnionMinDoubleValue(List<double> list1, List<double> list2)
        {
            List<double> list = new List<double>();
            double num = 0.0;
            if (list1 != null && list1.Count != 0)
            {
                num = list1.Min();
            }

            double num2 = 0.0;
            if (list2 != null && list2.Count != 0)
            {
                num2 = list2.Min();
            }

            double num3 = Math.Min(num, num2);
            list.Add(num3);
            return list;
        }

        /// <summary>
        /// True when both point lists are non-empty, equally long and pair up one-to-one within a
        /// distance of 0.01. Matching is greedy: each point of ptsa takes the first still-unmatched
        /// point of ptsb that is close enough.
        /// </summary>
        private static bool BroundPointSim(List<XYZ> ptsa, List<XYZ> ptsb)
        {
            if (ptsa == null || ptsa.Count == 0 || ptsb == null || ptsb.Count == 0)
            {
                return false;
            }

            if (ptsa.Count != ptsb.Count)
            {
                return false;
            }

            // Working copy, so ptsb is left untouched and each of its points can be consumed only
            // once.
            List<XYZ> list = new List<XYZ>(ptsb);
            foreach (XYZ pt in ptsa)
            {
                for (int i = 0; i < list.Count; i++)
                {
                    if (pt.DistanceTo(list[i]) < 0.01)
                    {
                        list.RemoveAt(i);
                        break;
                    }
                }
            }

            // The counts are equal, so any leftover point means some point of ptsa found no
            // partner.
            if (list.Count > 0)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Compares two sides by the origins of their wall lines' CSimLine, after moving sideb's
        /// origins with the transforms found for the whole wall.
        /// </summary>
        private static bool IfIfSideSim(WallSide sidea, WallSide sideb, List<Transform> trs)
        {
            List<XYZ> list = new List<XYZ>();
            List<XYZ> list2 = new List<XYZ>();
            foreach (WallLine item in sidea.lisWallLineSide)
            {
                list.Add(item.CSimLine.Origin);
            }

            foreach (WallLine item2 in sideb.lisWallLineSide)
            {
                list2.Add(item2.CSimLine.Origin);
            }

            List<XYZ> pts = SeismicCheck.SeismicChecker.ApplyTransformsToPoints(trs, list2);
            return BroundPointSim(list, pts);
        }

        /// <summary>
        /// Folds sidb's values into sida when both sides have IfSheet set: nfwValue keeps the
        /// overall minimum, every other list keeps the overall maximum. Each list ends up with
        /// exactly one element.
        /// </summary>
        private static void GuiBingSheShiV(ref WallSide wallSida, WallSide wallSidb)
        {
            if (!wallSida.IfSheet || !wallSidb.IfSheet)
            {
                return;
            }

            wallSida.nfwValue = UnionMinDoubleValue(wallSida.nfwValue, wallSidb.nfwValue);
            wallSida.asValue = UnionDoubleValue(wallSida.asValue, wallSidb.asValue);
            wallSida.ashValue = UnionDoubleValue(wallSida.ashValue, wallSidb.ashValue);
            wallSida.rcwValue = UnionDoubleValue(wallSida.rcwValue, wallSidb.rcwValue);
            wallSida.ascValue = UnionIntValue(wallSida.ascValue, wallSidb.ascValue);
            wallSida.asxValue = UnionIntValue(wallSida.asxValue, wallSidb.asxValue);
            wallSida.asyValue = UnionIntValue(wallSida.asyValue, wallSidb.asyValue);
            wallSida.asvValue = UnionIntValue(wallSida.asvValue, wallSidb.asvValue);
            wallSida.asv0Value = UnionIntValue(wallSida.asv0Value, wallSidb.asv0Value);
            wallSida.asvjValue = UnionIntValue(wallSida.asvjValue, wallSidb.asvjValue);
            wallSida.rccValue = UnionDoubleValue(wallSida.rccValue, wallSidb.rccValue);
            wallSida.zhouYabi = UnionDoubleValue(wallSida.zhouYabi, wallSidb.zhouYabi);
            wallSida.ColZYB = UnionDoubleValue(wallSida.ColZYB, wallSidb.ColZYB);
        }

        /// <summary>
        /// Collapses a side's own lists to single values when IfSheet is set: nfwValue to its
        /// minimum, then either the wall-side lists or the other set, depending on m_bBelongWall.
        /// These lists must be non-null and non-empty here, since Min and Max throw on an empty
        /// sequence.
        /// </summary>
        private static void GuiBingSelfShiV(ref WallSide wallSida)
        {
            if (!wallSida.IfSheet)
            {
                return;
            }

            wallSida.nfwValue = new List<double> { wallSida.nfwValue.Min() };
            if (wallSida.m_bBelongWall)
            {
                wallSida.asValue = new List<double> { wallSida.asValue.Max() };
                wallSida.ashValue = new List<double> { wallSida.ashValue.Max() };
                wallSida.rcwValue = new List<double> { wallSida.rcwValue.Max() };
                wallSida.zhouYabi = new List<double> { wallSida.zhouYabi.Max() };
            }
            else
            {
                wallSida.ascValue = new List<int> { wallSida.ascValue.Max() };
                wallSida.asxValue = new List<int> { wallSida.asxValue.Max() };
                wallSida.asyValue = new List<int> { wallSida.asyValue.Max() };
                wallSida.asvValue = new List<int> { wallSida.asvValue.Max() };
                wallSida.asv0Value = new List<int> { wallSida.asv0Value.Max() };
                wallSida.asvjValue = new List<int> { wallSida.asvjValue.Max() };
                wallSida.rccValue = new List<double> { wallSida.rccValue.Max() };
                wallSida.ColZYB = new List<double> { wallSida.ColZYB.Max() };
            }
        }

        /// <summary>
        /// Reads the corner points of the filled region that the detail refers to; a missing region
        /// or any exception yields whatever was collected so far, possibly nothing.
        /// </summary>
        private static List<XYZ> GetRegionOutLinePts(CSimWallDetail curCSimWallDetail)
        {
            List<XYZ> list = new List<XYZ>();
            try
            {
                FilledRegion filledRegion = doc.GetElement(curCSimWallDetail.wallDetail.m_uniquIdRegion) as FilledRegion;
                if (filledRegion == null)
                {
                    return list;
                }

                // Only the first boundary loop is used, and only each curve's start point is
                // taken.
                foreach (Curve item in filledRegion.GetBoundaries().First())
                {
                    list.Add(item.GetEndPoint(0));
                }
            }
            catch (Exception)
            {
            }

            // Collinear points are dropped so that outlines with extra vertices along a straight
            // edge still compare equal.
            list = RoomPlanning.RoomPlanBuilder.RemoveCollinearPoints(list);
            return list;
        }

        /// <summary>
        /// Writes newVal into the label element's parameter named by lookup 3686; a missing element
        /// or parameter is silently ignored.
        /// </summary>
        private static void SetCnsNumber(string oldUniqId, string newVal)
        {
            try
            {
                Element element = doc.GetElement(oldUniqId);
                element.GetParameter(StringTable.StringLookup.GetString(3686)).Set(newVal);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Collects both endpoints of every segment of every wall line, so a point shared by two
        /// segments appears twice; IfSimWallDetail only compares these lists as equal-sized point
        /// sets.
        /// </summary>
        private static List<XYZ> calPointMove(CSimWallDetail cSimWallDetail)
        {
            List<XYZ> list = new List<XYZ>();
            List<Autodesk.Revit.DB.Line> list2 = new List<Autodesk.Revit.DB.Line>();
            foreach (WallLine m_lisWallLin in cSimWallDetail.wallDetail.m_lisWallLins)
            {
                list2.AddRange(m_lisWallLin.Segments);
            }

            foreach (Autodesk.Revit.DB.Line item in list2)
            {
                list.Add(item.GetEndPoint(0));
                list.Add(item.GetEndPoint(1));
            }

            return list;
        }

        /// <summary>
        /// For each side of A, finds the first side of B that matches under trs, merges it into A's
        /// side and stops searching. A side of B may be merged into more than one side of A.
        /// </summary>
        private static void GuiBingSide(ref CSimWallDetail cSimWallA, CSimWallDetail cSimWallB, List<Transform> trs)
        {
            for (int i = 0; i < cSimWallA.litWallSide.Count; i++)
            {
                for (int j = 0; j < cSimWallB.litWallSide.Count; j++)
                {
                    if (!IfIfSideSim(cSimWallA.litWallSide[i], cSimWallB.litWallSide[j], trs))
                    {
                        continue;
                    }

                    WallSide wallSida = cSimWallA.litWallSide[i];
                    GuiBingSheShiV(ref wallSida, cSimWallB.litWallSide[j]);
                    break;
                }
            }
        }

        /// <summary>
        /// Used for groups of one record, where there is no partner to merge with.
        /// </summary>
        public static void GuiBingSelfV(ref CSimWallDetail cSimWallA)
        {
            foreach (WallSide litWallSide in cSimWallA.litWallSide)
            {
                WallSide wallSida = litWallSide;
                GuiBingSelfShiV(ref wallSida);
            }
        }

        /// <summary>
        /// Two details are similar when they have the same side count and constraint text, their
        /// region outlines can be mapped by at least one candidate transform list, and B's segment
        /// endpoints land on A's under that candidate. On success trs holds the chosen list, which
        /// maps B's points into A's frame.
        /// </summary>
        private static bool IfSimWallDetail(CSimWallDetail cSimWallA, CSimWallDetail cSimWallB, ref List<Transform> trs)
        {
            if (cSimWallA.litWallSide.Count != cSimWallB.litWallSide.Count)
            {
                return false;
            }

            if (cSimWallA.wallDetail.strCnstrnt != cSimWallB.wallDetail.strCnstrnt)
            {
                return false;
            }

            List<XYZ> regionOutLinePts = GetRegionOutLinePts(cSimWallA);
            List<XYZ> regionOutLinePts2 = GetRegionOutLinePts(cSimWallB);
            List<List<Transform>> trs2 = new List<List<Transform>>();
            // Candidates are applied to B's points and compared with A's, so the argument order
            // must stay B then A.
            if (!SeismicCheck.SeismicChecker.TryFindTransforms(regionOutLinePts2, regionOutLinePts, ref trs2))
            {
                return false;
            }

            List<XYZ> list = calPointMove(cSimWallA);
            List<XYZ> list2 = calPointMove(cSimWallB);
            if (list.Count != list2.Count)
            {
                return false;
            }

            // With no segments there is nothing to narrow the choice, so the first candidate is
            // taken as is.
            if (list.Count == 0)
            {
                trs = trs2[0];
                return true;
            }

            // Drops every candidate that does not carry B's endpoints onto A's; the index steps
            // back after a removal so the next candidate is not skipped.
            for (int i = 0; i < trs2.Count; i++)
            {
                List<XYZ> pts = SeismicCheck.SeismicChecker.ApplyTransformsToPoints(trs2[i], list2);
                if (!BroundPointSim(list, pts))
                {
                    trs2.RemoveAt(i);
                    i--;
                }
            }

            if (trs2.Count == 0)
            {
                return false;
            }

            trs = SeismicCheck.SeismicChecker.PickBestTransforms(trs2);
            return true;
        }

        /// <summary>
        /// Builds groups of similar details, merges each group into its first member and returns
        /// one single-member list per group. Groups with the constraint marker of lookup 11068 are
        /// moved to the end.
        /// </summary>
        private static List<List<CSimWallDetail>> GuiBingWallDr(List<CSimWallDetail> lstcSimDetail, Autodesk.Revit.DB.Document doc_)
        {
            List<List<CSimWallDetail>> list = new List<List<CSimWallDetail>>();
            if (lstcSimDetail == null || lstcSimDetail.Count == 0)
            {
                return list;
            }

            doc = doc_;
            List<List<int>> list2 = new List<List<int>>();
            Dictionary<int, List<Transform>> dictionary = new Dictionary<int, List<Transform>>();
            // Greedy grouping: each index not yet claimed starts a group and claims every later
            // unclaimed index similar to it. Similarity is checked only against the group's first
            // member. The dictionary stores each member's transforms into that first member's
            // frame, and an empty list for the first member itself.
            for (int i = 0; i < lstcSimDetail.Count; i++)
            {
                if (dictionary.ContainsKey(i))
                {
                    continue;
                }

                list2.Add(new List<int>());
                list2.Last().Add(i);
                dictionary.Add(i, new List<Transform>());
                for (int j = i + 1; j < lstcSimDetail.Count; j++)
                {
                    List<Transform> trs = new List<Transform>();
                    if (IfSimWallDetail(lstcSimDetail[i], lstcSimDetail[j], ref trs) && !dictionary.ContainsKey(j))
                    {
                        list2.Last().Add(j);
                        dictionary.Add(j, trs);
                    }
                }
            }

            // The result list is built in the same order as list2, so index l refers to the same
            // group in both lists below.
            foreach (List<int> item in list2)
            {
                CSimWallDetail cSimWallA = lstcSimDetail[item[0]];
                if (item.Count > 1)
                {
                    for (int k = 1; k < item.Count; k++)
                    {
                        GuiBingSide(ref cSimWallA, lstcSimDetail[item[k]], dictionary[item[k]]);
                    }
                }
                else
                {
                    GuiBingSelfV(ref cSimWallA);
                }

                list.Add(new List<CSimWallDetail>());
                list.Last().Add(cSimWallA);
            }

            // Two separate counters: marked groups are numbered 1, 2, … apart from the others. A
            // marked text "X" on the second marked group becomes "X2".
            int num = 0;
            int num2 = 0;
            for (int l = 0; l < list.Count; l++)
            {
                string text = list[l][0].wallDetail.strCnstrnt;
                bool flag = text.Contains(StringTable.StringLookup.GetString(11068));
                string newVal = "";
                if (flag)
                {
                    num2++;
                    newVal = text + num2;
                    foreach (CSimWallDetail item2 in list[l])
                    {
                        item2.wallDetail.m_IShdwNumber = num2;
                    }
                }
                else
                {
                    num++;
                    newVal = text + num;
                    foreach (CSimWallDetail item3 in list[l])
                    {
                        item3.wallDetail.m_IShdwNumber = num;
                    }
                }

                // Every original member of the group, not only the kept first one, gets the new
                // label value.
                foreach (int item4 in list2[l])
                {
                    SetCnsNumber(lstcSimDetail[item4].wallDetail.m_uniquIdLabel, newVal);
                }
            }

            // Moves marked groups to the end while keeping the relative order within both parts; m
            // steps back after each removal so no group is skipped.
            List<List<CSimWallDetail>> list3 = new List<List<CSimWallDetail>>();
            for (int m = 0; m < list.Count; m++)
            {
                if (!list[m][0].wallDetail.strCnstrnt.Contains(StringTable.StringLookup.GetString(11068)))
                {
                    continue;
                }

                list3.Add(list[m]);
                list.RemoveAt(m);
                m--;
            }

            list.AddRange(list3);
            return list;
        }

        /// <summary>
        /// Returns groups of details; each inner list holds the single representative of one group.
        /// </summary>
        public static List<List<CSimWallDetail>> GuiBing(List<CSimWallDetail> lstcSimDetail, Autodesk.Revit.DB.Document doc)
        {
            List<List<CSimWallDetail>> list = new List<List<CSimWallDetail>>();
            // When this setting is zero, no grouping is done and each detail is returned alone
            // without opening a transaction.
            if (RebarSet.SWall001001.int_Num11 == 0)
            {
                foreach (CSimWallDetail item in lstcSimDetail)
                {
                    List<CSimWallDetail> list2 = new List<CSimWallDetail>();
                    list2.Add(item);
                    list.Add(list2);
                }

                return list;
            }

            // The transaction is needed because SetCnsNumber changes parameters in the document.
            using (Autodesk.Revit.DB.Transaction transaction = new Autodesk.Revit.DB.Transaction(doc, StringTable.StringLookup.GetString(11074)))
            {
                try
                {
                    if (TransactionStatus.Started == transaction.Start())
                    {
                        list = GuiBingWallDr(lstcSimDetail, doc);
                        transaction.Commit();
                    }
                }
                catch (Exception ex)
                {
                    // On failure the document changes are rolled back and each detail is appended
                    // as its own group. Since the exception stops the assignment from
                    // GuiBingWallDr, the list is still empty at this point.
                    if (transaction != null && transaction.HasStarted())
                    {
                        transaction.RollBack();
                    }

                    foreach (CSimWallDetail item2 in lstcSimDetail)
                    {
                        List<CSimWallDetail> list3 = new List<CSimWallDetail>();
                        list3.Add(item2);
                        list.Add(list3);
                    }

                    HYMessageBox.Show(StringTable.StringLookup.GetString(11090) + ex.Message);
                }
            }

            return list;
        }
    }
}
