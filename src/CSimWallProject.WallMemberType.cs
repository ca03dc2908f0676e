/*
 * Classifies every wall member on every floor into one of eleven numbered shapes and stores a
 * CSimWallMemberType_Rev record on it. The record holds an insertion point, a rotation, leg
 * dimensions, link flags and, for some shapes, mirror or column flags. For each member, a chain of
 * tests on node and module counts, column nodes and azimuths sets TypeCode; each later test runs
 * only while the code is still 0, so the first match wins. A second chain, keyed on that code,
 * measures the shape and appends fixed edge ids to the member's EWallModule lists, with
 * wall_001001.boo_Num3 choosing between two id sets.
 */
using Autodesk.Revit.DB;
using CommonBase;
using CommonMethod;
using System;
using System.Windows.Forms;
using static CommonBase.MathCal;

namespace WallDesign
{
    public partial class CSimWallProject : CommonProjectAssembly.ProjectAssembly
    {
        /// <summary>
        /// Revit获取墙肢类型
        /// </summary>		
        public void GetWallMemberType_Rev(Document Doc, CommonWallAssembly.WALL001001 wall_001001)
        {

            // Progress is reported once, with value 100, before any floor is scanned. The nested
            // loops below give no intermediate updates, so the progress window only gets another
            // chance to repaint at the Application.DoEvents call at the very end.
            MyWinPro.ProSet(100, true, $"进行楼层墙肢类型判断..." );

            // Floors, members, edge nodes and wall modules are all indexed from 1 up to their
            // count inclusive, while a node's EdgeWall list is read from index 0. Any new loop has
            // to keep both conventions, or it will skip the first entry or read past the last.
            for (int i = 1; i <= FloorNum_Rev; i++)
            {
                // Each member is classified on its own. Nothing computed for one member carries
                // over to the next, apart from the edge ids each member appends to its own wall
                // modules.
                for (int j = 1; j <= Floor_Rev[i].WallMemberNum_Rev; j++)
                {
                    // Shorthand for the member being classified; all reads go through it, while
                    // edge-list writes and the final record assignment go through
                    // Floor_Rev[i].WallMember_Rev[j], the same array slot.
                    CommonWallAssembly.CSimWallMember_Rev WallMember_temp = Floor_Rev[i].WallMember_Rev[j];

                    //创建WallMemberType_Rev对象
                    CommonWallAssembly.CSimWallMemberType_Rev WallType = new CommonWallAssembly.CSimWallMemberType_Rev();
                    // The new record gets a point of its own before the shape branches write
                    // LocPt.x and LocPt.y. Types 4 and 5 later replace it with a point returned by
                    // Calfoot.
                    WallType.LocPt = new CMyPoint();


                    //1.XJJ-LWK
                    if (WallMember_temp.TotalEdgeJd == 3 && WallMember_temp.TotalWallModule == 2)
                    {
                        // XJJ-LWK: three edge nodes and two modules make a two-leg shape. It is
                        // type 1 only when none of the three nodes carries a column (ZuJd 0 at all
                        // three). A column at any node leaves the code at 0 for test 7, which
                        // handles the column-at-corner case.
                        int countTemp = 0;
                        for (int k = 1; k <= WallMember_temp.TotalEdgeJd; k++)
                        {
                            // ZuJd of 0 is read throughout as "no column at this node"; a nonzero
                            // value is used elsewhere as the index into the member's Column array.
                            if (WallMember_temp.EJd[k].ZuJd == 0)
                                countTemp++;
                        }
                        if (countTemp == 3)
                        {
                            // Test 1 needs no TypeCode guard because it is the first test run on a
                            // fresh record.
                            WallType.TypeCode = 1;
                        }
                    }

                    //2.DMZ
                    if (WallMember_temp.TotalEdgeJd == 2 && WallMember_temp.TotalWallModule == 1)
                    {
                        // From here on every test is guarded by TypeCode == 0, which the code
                        // treats as "not yet classified". A member keeps the first code it
                        // matches, so the order of these blocks is a priority order and must be
                        // kept when a test is added or moved.
                        if (WallType.TypeCode == 0)
                        {
                            int countTemp1 = 0;
                            // DMZ: a single straight module with two edge nodes, neither at a
                            // column. If either node carries a column, the count falls below 2 and
                            // the member is left for tests 4 and 5.
                            for (int k = 1; k <= WallMember_temp.TotalEdgeJd; k++)
                            {
                                if (WallMember_temp.EJd[k].ZuJd == 0)
                                    countTemp1++;
                            }

                            if (countTemp1 == 2)
                            {
                                WallType.TypeCode = 2;
                            }
                        }
                    }

                    //3.LYZ
                    if (WallMember_temp.TotalEdgeJd == 4 && WallMember_temp.TotalWallModule == 3)
                    {
                        if (WallType.TypeCode == 0)
                        {
                            // countTempU counts nodes without a column, and all four must be free.
                            // countTempEj counts the pairs of modules meeting at the node that
                            // joins three modules whose azimuths from that node are opposite. A
                            // value above 0 means two of the three continue straight through the
                            // junction.
                            int countTempU = 0;
                            int countTempEj = 0;
                            for (int k = 1; k <= WallMember_temp.TotalEdgeJd; k++)
                            {
                                if (WallMember_temp.EJd[k].ZuJd == 0)
                                    countTempU++;
                                if (WallMember_temp.EJd[k].EdgeWallNum == 3)
                                {
                                    // The three pair tests compare EdgeWall 0 with 1, 0 with 2 and
                                    // 1 with 2, each as |(|a - b|) - 180| < 2. Example: azimuths
                                    // 10 and 189 give |179 - 180| = 1, under 2, so they count as
                                    // opposite; 10 and 100 give |90 - 180| = 90 and do not.
                                    double TheAng1 = CommonMethod.EleMath.GetAzimuth(WallMember_temp.EWallModule[WallMember_temp.EJd[k].EdgeWall[0]], WallMember_temp.EJd[k]);
                                    if (Math.Abs(Math.Abs(CommonMethod.EleMath.GetAzimuth(WallMember_temp.EWallModule[WallMember_temp.EJd[k].EdgeWall[1]], WallMember_temp.EJd[k]) - TheAng1) - 180) < 2)
                                    {
                                        countTempEj++;
                                    }
                                    TheAng1 = CommonMethod.EleMath.GetAzimuth(WallMember_temp.EWallModule[WallMember_temp.EJd[k].EdgeWall[0]], WallMember_temp.EJd[k]);
                                    if (Math.Abs(Math.Abs(CommonMethod.EleMath.GetAzimuth(WallMember_temp.EWallModule[WallMember_temp.EJd[k].EdgeWall[2]], WallMember_temp.EJd[k]) - TheAng1) - 180) < 2)
                                    {
                                        countTempEj++;
                                    }
                                    TheAng1 = CommonMethod.EleMath.GetAzimuth(WallMember_temp.EWallModule[WallMember_temp.EJd[k].EdgeWall[1]], WallMember_temp.EJd[k]);
                                    if (Math.Abs(Math.Abs(CommonMethod.EleMath.GetAzimuth(WallMember_temp.EWallModule[WallMember_temp.EJd[k].EdgeWall[2]], WallMember_temp.EJd[k]) - TheAng1) - 180) < 2)
                                    {
                                        countTempEj++;
                                    }
                                }
                            }
                            // Both conditions are needed: four free nodes and at least one
                            // straight-through pair. A three-module member that fails either stays
                            // at 0 for the later tests with the same counts.
                            if (countTempU == 4 && countTempEj > 0)
                            {
                                WallType.TypeCode = 3;
                            }
                        }
                    }

                    //4. YZ-DMZ  5. YZ-DMZ-U
                    if (WallMember_temp.TotalEdgeJd == 2 && WallMember_temp.TotalWallModule == 1)
                    {
                        // YZ-DMZ: a single module with exactly one end at a column, whose long
                        // face lies flush with a side of that column. Members with both ends free
                        // were already taken by test 2, so only column-ended walls reach this
                        // scan.
                        if (WallType.TypeCode == 0)
                        {
                            int countTempZu1 = 0;
                            int countTempZu2 = 0;
                            // Both nodes are scanned, but only the column node adds to the counts.
                            // countTempZu1 counts column nodes; countTempZu2 counts column sides
                            // found flush with a wall face.
                            for (int k = 1; k <= WallMember_temp.TotalEdgeJd; k++)
                            {
                                //当墙肢端点为柱端点时
                                if (WallMember_temp.EJd[k].ZuJd != 0)
                                {
                                    countTempZu1++;
                                    // The column's Line1 to Line4 are read only after GetOutline
                                    // has been called on it. Every block in this method that reads
                                    // those sides calls it first, and new code reading them should
                                    // do the same.
                                    WallMember_temp.Column[WallMember_temp.EJd[k].ZuJd].GetOutline();

                                    // line_temp copies module 1's axis end points into a CMyLine
                                    // so it can be passed to IfParallel and GetDist. Module 1 is
                                    // the only module for this member shape.
                                    CommonBase.CMyLine line_temp = new CommonBase.CMyLine();
                                    line_temp.Stx = WallMember_temp.EWallModule[1].Stx;
                                    line_temp.Sty = WallMember_temp.EWallModule[1].Sty;
                                    line_temp.Endx = WallMember_temp.EWallModule[1].Endx;
                                    line_temp.Endy = WallMember_temp.EWallModule[1].Endy;

                                    //判断当墙与直线一条边平行时：  
                                    if (IfParallel(WallMember_temp.Column[WallMember_temp.EJd[k].ZuJd].Line1, line_temp, 0.1))
                                    {
                                        // point1 is the column's Stx/Sty point. dist1 is its
                                        // distance to side Line1; dist2 is its distance to the
                                        // wall axis plus half the wall width, i.e. to one wall
                                        // face. Example: Line1 300 away, axis 200 away, width 200
                                        // gives dist2 = 300, a match.
                                        CommonBase.CMyPoint point1 = new CommonBase.CMyPoint();
                                        point1.x = WallMember_temp.Column[WallMember_temp.EJd[k].ZuJd].Stx;
                                        point1.y = WallMember_temp.Column[WallMember_temp.EJd[k].ZuJd].Sty;
                                        double dist1 = CommonBase.MathCal.GetDist(WallMember_temp.Column[WallMember_temp.EJd[k].ZuJd].Line1, point1);

                                        double dist2 = CommonBase.MathCal.GetDist(line_temp, point1) + WallMember_temp.EWallModule[1].Width / 2;
                                        // A difference of at most 5 counts the side as flush with
                                        // a wall face. Type 5 below runs the same measurement with
                                        // the opposite test (> 5), so the two types split the
                                        // column-ended single walls between them.
                                        if (Math.Abs(dist1 - dist2) <= 5)
                                        {
                                            countTempZu2++;
                                        }
                                    }

                                    //判断直线与墙的另一边平行时：  
                                    if (IfParallel(WallMember_temp.Column[WallMember_temp.EJd[k].ZuJd].Line2, line_temp, 0.1))
                                    {
                                        // Line2 gets the same flush test as Line1. If both sides
                                        // passed, countTempZu2 would reach 2 and the exact-one
                                        // check below would reject the member for type 4.
                                        CommonBase.CMyPoint point1 = new CommonBase.CMyPoint();
                                        point1.x = WallMember_temp.Column[WallMember_temp.EJd[k].ZuJd].Stx;
                                        point1.y = WallMember_temp.Column[WallMember_temp.EJd[k].ZuJd].Sty;
                                        double dist1 = CommonBase.MathCal.GetDist(WallMember_temp.Column[WallMember_temp.EJd[k].ZuJd].Line2, point1);

                                        double dist2 = CommonBase.MathCal.GetDist(line_temp, point1) + WallMember_temp.EWallModule[1].Width / 2;
                                        if (Math.Abs(dist1 - dist2) <= 5)
                                        {
                                            countTempZu2++;
                                        }
                                    }
                                }
                            }

                            // Both counts must be exactly 1: one column node and one flush side.
                            // Anything else leaves the code at 0 so test 5 can try.
                            if (countTempZu1 == 1 && countTempZu2 == 1)
                            {
                                WallType.TypeCode = 4;
                            }                            
                        }
                    }

                    //4. YZ-DMZ  5. YZ-DMZ-U
                    if (WallMember_temp.TotalEdgeJd == 2 && WallMember_temp.TotalWallModule == 1)
                    {
                        // YZ-DMZ-U: the same scan as type 4, but it counts parallel sides lying
                        // more than 5 from a wall face, so the wall meets the column away from its
                        // edge. It runs only when test 4 left the code at 0.
                        if (WallType.TypeCode == 0)
                        {
                            int countTempZu1 = 0;
                            int countTempZu2 = 0;
                            for (int k = 1; k <= WallMember_temp.TotalEdgeJd; k++)
                            {
                                //当墙肢端点为柱端点时
                                if (WallMember_temp.EJd[k].ZuJd != 0)
                                {
                                    // The count of column nodes must again come out at 1. A single
                                    // wall with columns at both ends fails here and stays
                                    // unclassified.
                                    countTempZu1++;
                                    WallMember_temp.Column[WallMember_temp.EJd[k].ZuJd].GetOutline();

                                    CommonBase.CMyLine line_temp = new CommonBase.CMyLine();
                                    line_temp.Stx = WallMember_temp.EWallModule[1].Stx;
                                    line_temp.Sty = WallMember_temp.EWallModule[1].Sty;
                                    line_temp.Endx = WallMember_temp.EWallModule[1].Endx;
                                    line_temp.Endy = WallMember_temp.EWallModule[1].Endy;

                                    //判断当墙与边平行，且不在边界时：  
                                    if (IfParallel(WallMember_temp.Column[WallMember_temp.EJd[k].ZuJd].Line1, line_temp, 0.1))
                                    {
                                        CommonBase.CMyPoint point1 = new CommonBase.CMyPoint();
                                        point1.x = WallMember_temp.Column[WallMember_temp.EJd[k].ZuJd].Stx;
                                        point1.y = WallMember_temp.Column[WallMember_temp.EJd[k].ZuJd].Sty;
                                        double dist1 = CommonBase.MathCal.GetDist(WallMember_temp.Column[WallMember_temp.EJd[k].ZuJd].Line1, point1);

                                        double dist2 = CommonBase.MathCal.GetDist(line_temp, point1) + WallMember_temp.EWallModule[1].Width / 2;
                                        // Example: dist1 400 and dist2 300 differ by 100, which is
                                        // more than 5, so this side counts here even though it
                                        // failed the flush test of type 4.
                                        if (Math.Abs(dist1 - dist2) > 5)
                                        {
                                            countTempZu2++;
                                        }
                                    }

                                    //判断当墙与边平行，且不在边界时：  
                                    if (IfParallel(WallMember_temp.Column[WallMember_temp.EJd[k].ZuJd].Line2, line_temp, 0.1))
                                    {
                                        CommonBase.CMyPoint point1 = new CommonBase.CMyPoint();
                                        point1.x = WallMember_temp.Column[WallMember_temp.EJd[k].ZuJd].Stx;
                                        point1.y = WallMember_temp.Column[WallMember_temp.EJd[k].ZuJd].Sty;
                                        double dist1 = CommonBase.MathCal.GetDist(WallMember_temp.Column[WallMember_temp.EJd[k].ZuJd].Line2, point1);

                                        double dist2 = CommonBase.MathCal.GetDist(line_temp, point1) + WallMember_temp.EWallModule[1].Width / 2;
                                        if (Math.Abs(dist1 - dist2) > 5)
                                        {
                                            countTempZu2++;
                                        }
                                    }
                                }
                            }

                            // Exactly one column node and exactly one off-edge parallel side give
                            // code 5.
                            if (countTempZu1 == 1 && countTempZu2 == 1)
                            {
                                WallType.TypeCode = 5;
                            }
                        }
                    }

                    //6. YZ-LYZ
                    if (WallMember_temp.TotalEdgeJd == 4 && WallMember_temp.TotalWallModule == 3)
                    {
                        if (WallType.TypeCode == 0)
                        {
                            // YZ-LYZ: four nodes and three modules with exactly one column node.
                            // That column node must be the junction of three modules and carry at
                            // least one opposite pair, using the same 180 within 2 test as LYZ.
                            int countTempZu1 = 0;
                            int countTempZu2 = 0;
                            for (int k = 1; k <= WallMember_temp.TotalEdgeJd; k++)
                            {
                                if (WallMember_temp.EJd[k].ZuJd != 0)
                                    countTempZu1++;
                                // The pair tests run only at a node that both joins three modules
                                // and carries a column. If the single column sits at a free end,
                                // countTempZu2 stays 0 and the member is not type 6.
                                if (WallMember_temp.EJd[k].EdgeWallNum == 3 && WallMember_temp.EJd[k].ZuJd != 0)
                                {
                                    double TheAng1 = CommonMethod.EleMath.GetAzimuth(WallMember_temp.EWallModule[WallMember_temp.EJd[k].EdgeWall[0]], WallMember_temp.EJd[k]);
                                    if (Math.Abs(Math.Abs(CommonMethod.EleMath.GetAzimuth(WallMember_temp.EWallModule[WallMember_temp.EJd[k].EdgeWall[1]], WallMember_temp.EJd[k]) - TheAng1) - 180) < 2)
                                    {
                                        countTempZu2++;
                                    }
                                    TheAng1 = CommonMethod.EleMath.GetAzimuth(WallMember_temp.EWallModule[WallMember_temp.EJd[k].EdgeWall[0]], WallMember_temp.EJd[k]);
                                    if (Math.Abs(Math.Abs(CommonMethod.EleMath.GetAzimuth(WallMember_temp.EWallModule[WallMember_temp.EJd[k].EdgeWall[2]], WallMember_temp.EJd[k]) - TheAng1) - 180) < 2)
                                    {
                                        countTempZu2++;
                                    }
                                    TheAng1 = CommonMethod.EleMath.GetAzimuth(WallMember_temp.EWallModule[WallMember_temp.EJd[k].EdgeWall[1]], WallMember_temp.EJd[k]);
                                    if (Math.Abs(Math.Abs(CommonMethod.EleMath.GetAzimuth(WallMember_temp.EWallModule[WallMember_temp.EJd[k].EdgeWall[2]], WallMember_temp.EJd[k]) - TheAng1) - 180) < 2)
                                    {
                                        countTempZu2++;
                                    }
                                }
                            }
                            // The column node count must be exactly 1 and at least one
                            // straight-through pair must exist at the column junction.
                            if (countTempZu1 == 1 && countTempZu2 > 0)
                            {
                                WallType.TypeCode = 6;
                            }
                        }
                    }

                    //7. XJJ-LWZ-YZ
                    if (WallMember_temp.TotalEdgeJd == 3 && WallMember_temp.TotalWallModule == 2)
                    {
                        if (WallType.TypeCode == 0)
                        {
                            // XJJ-LWZ-YZ: three nodes and two modules. countTempEj counts corner
                            // nodes (two modules) carrying a column; countTempU counts nodes
                            // without a column.
                            int countTempEj = 0;
                            int countTempU = 0;
                            for (int k = 1; k <= WallMember_temp.TotalEdgeJd; k++)
                            {
                                // A column at a free end would raise neither the corner count nor
                                // the free count, so such a member fails the 1-and-2 check and
                                // stays at 0.
                                if (WallMember_temp.EJd[k].EdgeWallNum == 2 && WallMember_temp.EJd[k].ZuJd != 0)
                                    countTempEj++;
                                //当节点为自由端点时
                                if (WallMember_temp.EJd[k].ZuJd == 0)
                                {
                                    countTempU++;
                                }
                            }

                            // One column corner and two free ends give code 7. Column-free two-leg
                            // shapes never reach here, because test 1 took them.
                            if (countTempEj == 1 && countTempU == 2)
                            {
                                WallType.TypeCode = 7;
                            }
                        }
                    }

                    //8.ZHT-SM
                    if (WallMember_temp.TotalEdgeJd == 5 && WallMember_temp.TotalWallModule == 4)
                    {
                        if (WallType.TypeCode == 0)
                        {
                            // ZHT-SM: five nodes and four modules, with four nodes each ending a
                            // single module and one node joining all four. That is four arms
                            // meeting at one centre node. Columns are not looked at in this test.
                            int countTempZu1 = 0;
                            int countTempEj3 = 0;
                            for (int k = 1; k <= WallMember_temp.TotalEdgeJd; k++)
                            {
                                if (WallMember_temp.EJd[k].EdgeWallNum == 1)
                                    countTempZu1++;
                                if (WallMember_temp.EJd[k].EdgeWallNum == 4)
                                    countTempEj3++;
                            }

                            // Exactly four single-module ends and one four-module node; any other
                            // mix of five nodes is left for tests 10 and 11.
                            if (countTempZu1 == 4 && countTempEj3 == 1)
                            {
                                WallType.TypeCode = 8;
                            }
                        }
                    }

                    //9.ZHT-LYZ
                    if (WallMember_temp.TotalEdgeJd == 4 && WallMember_temp.TotalWallModule == 3)
                    {
                        if (WallType.TypeCode == 0)
                        {
                            // ZHT-LYZ: four nodes and three modules forming a chain, with two
                            // single-module ends and two nodes each joining two modules. Columns
                            // are not looked at here either.
                            int countTempZu1 = 0;
                            int countTempEj2 = 0;
                            for (int k = 1; k <= WallMember_temp.TotalEdgeJd; k++)
                            {
                                if (WallMember_temp.EJd[k].EdgeWallNum == 1)
                                    countTempZu1++;
                                if (WallMember_temp.EJd[k].EdgeWallNum == 2)
                                    countTempEj2++;
                            }

                            // Two ends and two two-module nodes give code 9. A junction of three
                            // modules would already have failed this count.
                            if (countTempZu1 == 2 && countTempEj2 == 2)
                            {
                                WallType.TypeCode = 9;
                            }
                        }
                    }

                    ////10.ZHT-ZZ
                    if (WallMember_temp.TotalEdgeJd == 5 && WallMember_temp.TotalWallModule == 4)
                    {
                        if (WallType.TypeCode == 0)
                        {
                            // ZHT-ZZ: five-node, four-module members that were not a four-armed
                            // star. Every module k is tried as the link between a two-module node
                            // and a three-module node. Code 10 may be set by several k in turn; it
                            // is always the same value.
                            for (int k = 1; k <= WallMember_temp.TotalWallModule; k++)
                            {
                                //判断墙肢为长墙还是短墙
                                //当为长墙时
                                if (WallMember_temp.EJd[WallMember_temp.EWallModule[k].StJdNum].EdgeWallNum == 2 && WallMember_temp.EJd[WallMember_temp.EWallModule[k].EndJdNum].EdgeWallNum == 3)
                                {
                                    // TheAng1 is the angle between the two modules at the
                                    // two-module node. TheAng2 and TheAng3 are the angles from k
                                    // to the other two modules at the three-module node, filled in
                                    // that order; a TheAng2 of 0 marks it as not yet filled.
                                    double TheAng1 = 0;
                                    double TheAng2 = 0;
                                    double TheAng3 = 0;

                                    int MAXNum = 0;
                                    int MINNum = 0;

                                    // MAXNum becomes the module at the two-module node other than
                                    // k. It is whichever of EdgeWall 0 and 1 is not k.
                                    TheAng1 = CommonMethod.EleMath.GetAngle(WallMember_temp.EWallModule[WallMember_temp.EJd[WallMember_temp.EWallModule[k].StJdNum].EdgeWall[0]], WallMember_temp.EWallModule[WallMember_temp.EJd[WallMember_temp.EWallModule[k].StJdNum].EdgeWall[1]]);
                                    if (WallMember_temp.EJd[WallMember_temp.EWallModule[k].StJdNum].EdgeWall[0] != k)
                                    {
                                        MAXNum = WallMember_temp.EJd[WallMember_temp.EWallModule[k].StJdNum].EdgeWall[0];
                                    }
                                    else
                                    {
                                        MAXNum = WallMember_temp.EJd[WallMember_temp.EWallModule[k].StJdNum].EdgeWall[1];
                                    }

                                    // Loops over the modules at the three-module node, skipping k
                                    // itself. MINNum records whichever of the other two lies at
                                    // about 90 degrees to k.
                                    for (int m = 0; m < WallMember_temp.EJd[WallMember_temp.EWallModule[k].EndJdNum].EdgeWallNum; m++)
                                    {
                                        if (WallMember_temp.EJd[WallMember_temp.EWallModule[k].EndJdNum].EdgeWall[m] != k)
                                        {
                                            if (TheAng2 == 0)
                                            {
                                                TheAng2 = CommonMethod.EleMath.GetAngle(WallMember_temp.EWallModule[k], WallMember_temp.EWallModule[WallMember_temp.EJd[WallMember_temp.EWallModule[k].EndJdNum].EdgeWall[m]]);

                                                // IsNumAlmostEqual is called with tolerance 2 here
                                                // and throughout the angle checks below. An angle of
                                                // 89 to 91, for instance, is taken as the right
                                                // angle that identifies MINNum.
                                                if (IsNumAlmostEqual(TheAng2, 90, 2))
                                                {
                                                    MINNum = WallMember_temp.EJd[WallMember_temp.EWallModule[k].EndJdNum].EdgeWall[m];
                                                }
                                            }
                                            else
                                            {
                                                TheAng3 = CommonMethod.EleMath.GetAngle(WallMember_temp.EWallModule[k], WallMember_temp.EWallModule[WallMember_temp.EJd[WallMember_temp.EWallModule[k].EndJdNum].EdgeWall[m]]);
                                                if (IsNumAlmostEqual(TheAng3, 90, 2))
                                                {
                                                    MINNum = WallMember_temp.EJd[WallMember_temp.EWallModule[k].EndJdNum].EdgeWall[m];
                                                }
                                            }
                                        }
                                    }

                                    // Accepts a right angle at the two-module node and, at the
                                    // three-module node, one module at about 180 (continuing k)
                                    // and one at about 90, in either order. Example: TheAng1 91,
                                    // TheAng2 179, TheAng3 89 passes; TheAng2 135 fails.
                                    if (IsNumAlmostEqual(TheAng1, 90, 2) && (IsNumAlmostEqual(TheAng2, 180, 2) && IsNumAlmostEqual(TheAng3, 90, 2) || IsNumAlmostEqual(TheAng2, 90, 2) && IsNumAlmostEqual(TheAng3, 180, 2)))
                                    {
                                        // TheAng4 is the azimuth of MAXNum leaving the two-module
                                        // node, and TheAng5 that of MINNum leaving the
                                        // three-module node. Opposite directions within 5 (e.g. 90
                                        // and 272, |182 - 180| = 2) give code 10; same directions
                                        // are left for test 11.
                                        double TheAng4 = CommonMethod.EleMath.GetAzimuth(WallMember_temp.EWallModule[MAXNum], WallMember_temp.EJd[WallMember_temp.EWallModule[k].StJdNum]);
                                        double TheAng5 = CommonMethod.EleMath.GetAzimuth(WallMember_temp.EWallModule[MINNum], WallMember_temp.EJd[WallMember_temp.EWallModule[k].EndJdNum]);

                                        if (Math.Abs(Math.Abs(TheAng4 - TheAng5) - 180) < 5)
                                        {
                                            WallType.TypeCode = 10;
                                        }
                                    }
                                }
                                else if (WallMember_temp.EJd[WallMember_temp.EWallModule[k].StJdNum].EdgeWallNum == 3 && WallMember_temp.EJd[WallMember_temp.EWallModule[k].EndJdNum].EdgeWallNum == 2)
                                {
                                    double TheAng1 = 0;
                                    double TheAng2 = 0;
                                    double TheAng3 = 0;

                                    int MAXNum = 0;
                                    int MINNum = 0;

                                    // Mirror case: TheAng1 is read at the end node, which here
                                    // joins two modules. MAXNum is the other module there, and the
                                    // loop below scans the start node, which joins three.
                                    TheAng1 = CommonMethod.EleMath.GetAngle(WallMember_temp.EWallModule[WallMember_temp.EJd[WallMember_temp.EWallModule[k].EndJdNum].EdgeWall[0]], WallMember_temp.EWallModule[WallMember_temp.EJd[WallMember_temp.EWallModule[k].EndJdNum].EdgeWall[1]]);
                                    if (WallMember_temp.EJd[WallMember_temp.EWallModule[k].EndJdNum].EdgeWall[0] != k)
                                    {
                                        MAXNum = WallMember_temp.EJd[WallMember_temp.EWallModule[k].EndJdNum].EdgeWall[0];
                                    }
                                    else
                                    {
                                        MAXNum = WallMember_temp.EJd[WallMember_temp.EWallModule[k].EndJdNum].EdgeWall[1];
                                    }

                                    // Same collection as above, with TheAng2 filled first and
                                    // TheAng3 second from the modules at the start node, and
                                    // MINNum taken as the one at about 90.
                                    for (int m = 0; m < WallMember_temp.EJd[WallMember_temp.EWallModule[k].StJdNum].EdgeWallNum; m++)
                                    {
                                        if (WallMember_temp.EJd[WallMember_temp.EWallModule[k].StJdNum].EdgeWall[m] != k)
                                        {
                                            if (TheAng2 == 0)
                                            {
                                                TheAng2 = CommonMethod.EleMath.GetAngle(WallMember_temp.EWallModule[k], WallMember_temp.EWallModule[WallMember_temp.EJd[WallMember_temp.EWallModule[k].StJdNum].EdgeWall[m]]);

                                                if (IsNumAlmostEqual(TheAng2, 90, 2))
                                                {
                                                    MINNum = WallMember_temp.EJd[WallMember_temp.EWallModule[k].StJdNum].EdgeWall[m];
                                                }
                                            }
                                            else
                                            {
                                                TheAng3 = CommonMethod.EleMath.GetAngle(WallMember_temp.EWallModule[k], WallMember_temp.EWallModule[WallMember_temp.EJd[WallMember_temp.EWallModule[k].StJdNum].EdgeWall[m]]);
                                                if (IsNumAlmostEqual(TheAng3, 90, 2))
                                                {
                                                    MINNum = WallMember_temp.EJd[WallMember_temp.EWallModule[k].StJdNum].EdgeWall[m];
                                                }
                                            }
                                        }
                                    }

                                    // The same acceptance test as the first branch, written as
                                    // nested ifs; the combined condition matches either ordering
                                    // of the 180 and 90 angles.
                                    if (IsNumAlmostEqual(TheAng1, 90, 2))
                                    {
                                        if (IsNumAlmostEqual(TheAng2, 180, 2) && IsNumAlmostEqual(TheAng3, 90, 2) || IsNumAlmostEqual(TheAng2, 90, 2) && IsNumAlmostEqual(TheAng3, 180, 2))
                                        {
                                            // Azimuths are taken from the nodes the two side
                                            // modules leave. Opposite directions within 5 give
                                            // code 10, exactly as in the first branch.
                                            double TheAng4 = CommonMethod.EleMath.GetAzimuth(WallMember_temp.EWallModule[MAXNum], WallMember_temp.EJd[WallMember_temp.EWallModule[k].EndJdNum]);
                                            double TheAng5 = CommonMethod.EleMath.GetAzimuth(WallMember_temp.EWallModule[MINNum], WallMember_temp.EJd[WallMember_temp.EWallModule[k].StJdNum]);
                                            if (Math.Abs(Math.Abs(TheAng4 - TheAng5) - 180) < 5)
                                            {
                                                WallType.TypeCode = 10;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }

                    ////11.ZHT-TZ
                    if (WallMember_temp.TotalEdgeJd == 5 && WallMember_temp.TotalWallModule == 4)
                    {
                        if (WallType.TypeCode == 0)
                        {
                            // ZHT-TZ: the same search as type 10, repeated only while the code is
                            // still 0. The only difference is the final test, which asks TheAng4
                            // and TheAng5 to point the same way.
                            for (int k = 1; k <= WallMember_temp.TotalWallModule; k++)
                            {
                                //判断墙肢为长墙还是短墙
                                //当为长墙时
                                if (WallMember_temp.EJd[WallMember_temp.EWallModule[k].StJdNum].EdgeWallNum == 2 && WallMember_temp.EJd[WallMember_temp.EWallModule[k].EndJdNum].EdgeWallNum == 3)
                                {
                                    // TheAng1 to TheAng3, MAXNum and MINNum have the same meaning
                                    // as in the type 10 search. They are re-declared per module,
                                    // so nothing leaks from one k to the next.
                                    double TheAng1 = 0;
                                    double TheAng2 = 0;
                                    double TheAng3 = 0;

                                    int MAXNum = 0;
                                    int MINNum = 0;

                                    TheAng1 = CommonMethod.EleMath.GetAngle(WallMember_temp.EWallModule[WallMember_temp.EJd[WallMember_temp.EWallModule[k].StJdNum].EdgeWall[0]], WallMember_temp.EWallModule[WallMember_temp.EJd[WallMember_temp.EWallModule[k].StJdNum].EdgeWall[1]]);
                                    if (WallMember_temp.EJd[WallMember_temp.EWallModule[k].StJdNum].EdgeWall[0] != k)
                                    {
                                        MAXNum = WallMember_temp.EJd[WallMember_temp.EWallModule[k].StJdNum].EdgeWall[0];
                                    }
                                    else
                                    {
                                        MAXNum = WallMember_temp.EJd[WallMember_temp.EWallModule[k].StJdNum].EdgeWall[1];
                                    }

                                    for (int m = 0; m < WallMember_temp.EJd[WallMember_temp.EWallModule[k].EndJdNum].EdgeWallNum; m++)
                                    {
                                        if (WallMember_temp.EJd[WallMember_temp.EWallModule[k].EndJdNum].EdgeWall[m] != k)
                                        {
                                            if (TheAng2 == 0)
                                            {
                                                // TheAng2 is the first non-k angle at the
                                                // three-module node. If it comes out at about 90,
                                                // the module it was measured to becomes MINNum.
                                                TheAng2 = CommonMethod.EleMath.GetAngle(WallMember_temp.EWallModule[k], WallMember_temp.EWallModule[WallMember_temp.EJd[WallMember_temp.EWallModule[k].EndJdNum].EdgeWall[m]]);

                                                if (IsNumAlmostEqual(TheAng2, 90, 2))
                                                {
                                                    MINNum = WallMember_temp.EJd[WallMember_temp.EWallModule[k].EndJdNum].EdgeWall[m];
                                                }
                                            }
                                            else
                                            {
                                                TheAng3 = CommonMethod.EleMath.GetAngle(WallMember_temp.EWallModule[k], WallMember_temp.EWallModule[WallMember_temp.EJd[WallMember_temp.EWallModule[k].EndJdNum].EdgeWall[m]]);
                                                if (IsNumAlmostEqual(TheAng3, 90, 2))
                                                {
                                                    MINNum = WallMember_temp.EJd[WallMember_temp.EWallModule[k].EndJdNum].EdgeWall[m];
                                                }
                                            }
                                        }
                                    }

                                    // Identical angle gate to type 10: a right angle at the
                                    // two-module node and a straight-plus-right pair at the
                                    // three-module node.
                                    if (IsNumAlmostEqual(TheAng1, 90, 2) && (IsNumAlmostEqual(TheAng2, 180, 2) && IsNumAlmostEqual(TheAng3, 90, 2) || IsNumAlmostEqual(TheAng2, 90, 2) && IsNumAlmostEqual(TheAng3, 180, 2)))
                                    {
                                        double TheAng4 = CommonMethod.EleMath.GetAzimuth(WallMember_temp.EWallModule[MAXNum], WallMember_temp.EJd[WallMember_temp.EWallModule[k].StJdNum]);
                                        double TheAng5 = CommonMethod.EleMath.GetAzimuth(WallMember_temp.EWallModule[MINNum], WallMember_temp.EJd[WallMember_temp.EWallModule[k].EndJdNum]);

                                        // Same direction within 5, allowing for the wrap at 360.
                                        // Example: 3 and 358 differ by 355 and fail, while 2 and
                                        // 359 differ by 357 and pass.
                                        if (Math.Abs(TheAng4 - TheAng5) < 5 || Math.Abs(TheAng4 - TheAng5) > 355)
                                        {
                                            WallType.TypeCode = 11;
                                        }
                                    }
                                }
                                else if (WallMember_temp.EJd[WallMember_temp.EWallModule[k].StJdNum].EdgeWallNum == 3 && WallMember_temp.EJd[WallMember_temp.EWallModule[k].EndJdNum].EdgeWallNum == 2)
                                {
                                    // Mirror case of the branch above, with the start node joining
                                    // three modules and the end node two; the final test is the
                                    // same-direction one.
                                    double TheAng1 = 0;
                                    double TheAng2 = 0;
                                    double TheAng3 = 0;

                                    int MAXNum = 0;
                                    int MINNum = 0;

                                    TheAng1 = CommonMethod.EleMath.GetAngle(WallMember_temp.EWallModule[WallMember_temp.EJd[WallMember_temp.EWallModule[k].EndJdNum].EdgeWall[0]], WallMember_temp.EWallModule[WallMember_temp.EJd[WallMember_temp.EWallModule[k].EndJdNum].EdgeWall[1]]);
                                    if (WallMember_temp.EJd[WallMember_temp.EWallModule[k].EndJdNum].EdgeWall[0] != k)
                                    {
                                        MAXNum = WallMember_temp.EJd[WallMember_temp.EWallModule[k].EndJdNum].EdgeWall[0];
                                    }
                                    else
                                    {
                                        MAXNum = WallMember_temp.EJd[WallMember_temp.EWallModule[k].EndJdNum].EdgeWall[1];
                                    }

                                    for (int m = 0; m < WallMember_temp.EJd[WallMember_temp.EWallModule[k].StJdNum].EdgeWallNum; m++)
                                    {
                                        if (WallMember_temp.EJd[WallMember_temp.EWallModule[k].StJdNum].EdgeWall[m] != k)
                                        {
                                            if (TheAng2 == 0)
                                            {
                                                TheAng2 = CommonMethod.EleMath.GetAngle(WallMember_temp.EWallModule[k], WallMember_temp.EWallModule[WallMember_temp.EJd[WallMember_temp.EWallModule[k].StJdNum].EdgeWall[m]]);

                                                if (IsNumAlmostEqual(TheAng2, 90, 2))
                                                {
                                                    MINNum = WallMember_temp.EJd[WallMember_temp.EWallModule[k].StJdNum].EdgeWall[m];
                                                }
                                            }
                                            else
                                            {
                                                TheAng3 = CommonMethod.EleMath.GetAngle(WallMember_temp.EWallModule[k], WallMember_temp.EWallModule[WallMember_temp.EJd[WallMember_temp.EWallModule[k].StJdNum].EdgeWall[m]]);
                                                if (IsNumAlmostEqual(TheAng3, 90, 2))
                                                {
                                                    MINNum = WallMember_temp.EJd[WallMember_temp.EWallModule[k].StJdNum].EdgeWall[m];
                                                }
                                            }
                                        }
                                    }

                                    if (IsNumAlmostEqual(TheAng1, 90, 2))
                                    {
                                        if (IsNumAlmostEqual(TheAng2, 180, 2) && IsNumAlmostEqual(TheAng3, 90, 2) || IsNumAlmostEqual(TheAng2, 90, 2) && IsNumAlmostEqual(TheAng3, 180, 2))
                                        {
                                            double TheAng4 = CommonMethod.EleMath.GetAzimuth(WallMember_temp.EWallModule[MAXNum], WallMember_temp.EJd[WallMember_temp.EWallModule[k].EndJdNum]);
                                            double TheAng5 = CommonMethod.EleMath.GetAzimuth(WallMember_temp.EWallModule[MINNum], WallMember_temp.EJd[WallMember_temp.EWallModule[k].StJdNum]);
                                            // Same wrap-aware same-direction test as the first
                                            // branch; a pass gives code 11.
                                            if (Math.Abs(TheAng4 - TheAng5) < 5 || Math.Abs(TheAng4 - TheAng5) > 355)
                                            {
                                                WallType.TypeCode = 11;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }

                    //1.XJJ-LWK
                    if (WallType.TypeCode == 1)
                    {
                        // Layout is indexed by module number, with slots 1 and 2 used and slot 0
                        // idle. A slot holds 1 when the free end of that module has any
                        // CommonWallNum or ShadeMemberNum, else 0. The values become ifLink_R and
                        // ifLink_D below.
                        int[] Layout = new int[3];

                        for (int m = 1; m <= WallMember_temp.TotalEdgeJd; m++)
                        {
                            // Only single-module nodes (the free ends) are read. At such a node
                            // EdgeWall[0] is the one module ending there, so it serves as the
                            // Layout index.
                            if (WallMember_temp.EJd[m].EdgeWallNum == 1)
                            {
                                //判断端墙布置是否该方向有连板
                                if (WallMember_temp.EJd[m].CommonWallNum == 0 && WallMember_temp.EJd[m].ShadeMemberNum == 0)
                                {
                                    Layout[WallMember_temp.EJd[m].EdgeWall[0]] = 0;
                                }
                                else
                                {
                                    Layout[WallMember_temp.EJd[m].EdgeWall[0]] = 1;
                                }
                            }
                        }

                        // The node joining both modules is the corner. It becomes the insertion
                        // point, and every angle below is measured from it.
                        for (int m = 1; m <= WallMember_temp.TotalEdgeJd; m++)
                        {
                            if (WallMember_temp.EJd[m].EdgeWallNum == 2)
                            {
                                WallType.LocPt.x = WallMember_temp.EJd[m].x;
                                WallType.LocPt.y = WallMember_temp.EJd[m].y;

                                //计算边到边的距离
                                CommonBase.CMyPoint LocP3 = new CommonBase.CMyPoint();
                                CommonBase.CMyPoint LocP1 = new CommonBase.CMyPoint();
                                CommonBase.CMyPoint LocP2 = new CommonBase.CMyPoint();

                                // LocP1 and LocP2 are what GetPoint returns for each module at the
                                // corner with distance 50. Their midpoint LocP3 lies between the
                                // two legs, so the azimuth from the corner to LocP3 follows the
                                // corner's bisector.
                                LocP1 = CommonMethod.EleMath.GetPoint(WallMember_temp.EWallModule[1], WallMember_temp.EJd[m], 50);
                                LocP2 = CommonMethod.EleMath.GetPoint(WallMember_temp.EWallModule[2], WallMember_temp.EJd[m], 50);
                                LocP3.x = (LocP1.x + LocP2.x) / 2;
                                LocP3.y = (LocP1.y + LocP2.y) / 2;

                                // Azimuth of the corner-to-LocP3 line from the corner. Subtracting
                                // 315 gives the record's rotation. Example: a bisector at 45 gives
                                // TheAng = 45 - 315 = -270.
                                double Angle = CommonBase.MathCal.GetAzimuth(new CommonBase.CMyLine { Stx = WallType.LocPt.x,    Sty = WallType.LocPt.y,
                                                                                                      Endx = LocP3.x,           Endy = LocP3.y                  }, WallType.LocPt);

                                double TheAng = 315;

                                //计算偏转角度
                                WallType.TheAng = Angle - TheAng;

                                // Module 1's own azimuth from the corner is used to decide which
                                // leg maps to the H dimensions and which to the B dimensions.
                                Angle = CommonMethod.EleMath.GetAzimuth(WallMember_temp.EWallModule[1], WallMember_temp.EJd[m]);

                                //判断偏转角θ

                                if (WallType.TheAng >= -0.1)
                                {
                                    // Brings a negative rotation into the 0 to 360 range for the
                                    // comparison only; WallType.TheAng keeps its raw value.
                                    // Example: -270 becomes 90, while -0.05 is kept as is because
                                    // of the -0.1 margin.
                                    TheAng = WallType.TheAng;
                                }
                                else
                                {
                                    TheAng = 360 + WallType.TheAng;
                                }

                                // When module 1 runs along the normalised rotation (within 2),
                                // module 1 supplies the H leg and module 2 the B leg; otherwise
                                // the else branch swaps them. Example: rotation 90 with module 1
                                // at 91 takes this branch.
                                if (Math.Abs(Angle - TheAng) <= 2)
                                {
                                    WallType.H1 = WallMember_temp.EWallModule[2].Width;
                                    // H2 is module 1's length less half of module 2's width.
                                    // Example: length 1200 and width 200 give 1200 - 100 = 1100.
                                    // Convert.ToInt32 rounds the length to the nearest integer,
                                    // with halves going to the even neighbour.
                                    WallType.H2 = Convert.ToInt32(WallMember_temp.EWallModule[1].GetWallLong()) - WallMember_temp.EWallModule[2].Width / 2;

                                    // The link flags follow the legs: ifLink_R takes module 1's
                                    // free-end flag, and ifLink_D takes module 2's.
                                    WallType.ifLink_R = Layout[1];

                                    WallType.B1 = WallMember_temp.EWallModule[1].Width;
                                    // B2 is module 2's length less half of module 1's width,
                                    // mirroring H2 for the other leg.
                                    WallType.B2 = Convert.ToInt32(WallMember_temp.EWallModule[2].GetWallLong()) - WallMember_temp.EWallModule[1].Width / 2;

                                    WallType.ifLink_D = Layout[2];

                                    // boo_Num3 picks one of two fixed sets of edge ids. The ids
                                    // are appended with Add, so each list keeps whatever it
                                    // already held before this method ran.
                                    if (wall_001001.boo_Num3)
                                    {
                                        Floor_Rev[i].WallMember_Rev[j].EWallModule[2].EdgeList1.Add(17);
                                        Floor_Rev[i].WallMember_Rev[j].EWallModule[2].EdgeList1.Add(22);

                                        Floor_Rev[i].WallMember_Rev[j].EWallModule[2].EdgeList2.Add(19);

                                        Floor_Rev[i].WallMember_Rev[j].EWallModule[2].EdgeList3.Add(20);
                                        Floor_Rev[i].WallMember_Rev[j].EWallModule[2].EdgeList3.Add(21);

                                        Floor_Rev[i].WallMember_Rev[j].EWallModule[1].EdgeList1.Add(20);
                                        Floor_Rev[i].WallMember_Rev[j].EWallModule[1].EdgeList1.Add(18);

                                        Floor_Rev[i].WallMember_Rev[j].EWallModule[1].EdgeList2.Add(21);

                                        Floor_Rev[i].WallMember_Rev[j].EWallModule[1].EdgeList3.Add(17);
                                        Floor_Rev[i].WallMember_Rev[j].EWallModule[1].EdgeList3.Add(19);
                                    }
                                    else
                                    {
                                        Floor_Rev[i].WallMember_Rev[j].EWallModule[2].EdgeList1.Add(12);
                                        Floor_Rev[i].WallMember_Rev[j].EWallModule[2].EdgeList1.Add(16);

                                        Floor_Rev[i].WallMember_Rev[j].EWallModule[2].EdgeList2.Add(13);

                                        Floor_Rev[i].WallMember_Rev[j].EWallModule[2].EdgeList3.Add(10);
                                        Floor_Rev[i].WallMember_Rev[j].EWallModule[2].EdgeList3.Add(11);

                                        Floor_Rev[i].WallMember_Rev[j].EWallModule[1].EdgeList1.Add(10);
                                        Floor_Rev[i].WallMember_Rev[j].EWallModule[1].EdgeList1.Add(17);

                                        Floor_Rev[i].WallMember_Rev[j].EWallModule[1].EdgeList2.Add(11);

                                        Floor_Rev[i].WallMember_Rev[j].EWallModule[1].EdgeList3.Add(12);
                                        Floor_Rev[i].WallMember_Rev[j].EWallModule[1].EdgeList3.Add(13);
                                    }
                                }
                                else
                                {
                                    // Swapped roles: module 2 supplies the H leg and module 1 the
                                    // B leg. The link flags and edge id sets are exchanged between
                                    // the two modules to match.
                                    WallType.H1 = WallMember_temp.EWallModule[1].Width;
                                    WallType.H2 = Convert.ToInt32(WallMember_temp.EWallModule[2].GetWallLong()) - WallMember_temp.EWallModule[1].Width / 2;

                                    WallType.ifLink_R = Layout[2];

                                    WallType.B1 = WallMember_temp.EWallModule[2].Width;
                                    WallType.B2 = Convert.ToInt32(WallMember_temp.EWallModule[1].GetWallLong()) - WallMember_temp.EWallModule[2].Width / 2;

                                    WallType.ifLink_D = Layout[1];

                                    if (wall_001001.boo_Num3)
                                    {
                                        Floor_Rev[i].WallMember_Rev[j].EWallModule[1].EdgeList1.Add(17);
                                        Floor_Rev[i].WallMember_Rev[j].EWallModule[1].EdgeList1.Add(22);

                                        Floor_Rev[i].WallMember_Rev[j].EWallModule[1].EdgeList2.Add(19);

                                        Floor_Rev[i].WallMember_Rev[j].EWallModule[1].EdgeList3.Add(20);
                                        Floor_Rev[i].WallMember_Rev[j].EWallModule[1].EdgeList3.Add(21);

                                        Floor_Rev[i].WallMember_Rev[j].EWallModule[2].EdgeList1.Add(20);
                                        Floor_Rev[i].WallMember_Rev[j].EWallModule[2].EdgeList1.Add(18);

                                        Floor_Rev[i].WallMember_Rev[j].EWallModule[2].EdgeList2.Add(21);

                                        Floor_Rev[i].WallMember_Rev[j].EWallModule[2].EdgeList3.Add(17);
                                        Floor_Rev[i].WallMember_Rev[j].EWallModule[2].EdgeList3.Add(19);
                                    }
                                    else
                                    {
                                        Floor_Rev[i].WallMember_Rev[j].EWallModule[1].EdgeList1.Add(12);
                                        Floor_Rev[i].WallMember_Rev[j].EWallModule[1].EdgeList1.Add(16);

                                        Floor_Rev[i].WallMember_Rev[j].EWallModule[1].EdgeList2.Add(13);

                                        Floor_Rev[i].WallMember_Rev[j].EWallModule[1].EdgeList3.Add(10);
                                        Floor_Rev[i].WallMember_Rev[j].EWallModule[1].EdgeList3.Add(11);

                                        Floor_Rev[i].WallMember_Rev[j].EWallModule[2].EdgeList1.Add(10);
                                        Floor_Rev[i].WallMember_Rev[j].EWallModule[2].EdgeList1.Add(17);

                                        Floor_Rev[i].WallMember_Rev[j].EWallModule[2].EdgeList2.Add(11);

                                        Floor_Rev[i].WallMember_Rev[j].EWallModule[2].EdgeList3.Add(12);
                                        Floor_Rev[i].WallMember_Rev[j].EWallModule[2].EdgeList3.Add(13);
                                    }
                                }
                            }
                        }
                    }

                    //2.DMZ
                    if (WallType.TypeCode == 2)
                    {
                        // Rotation is module 1's azimuth measured from its start node, against a
                        // reference of 0. The start node is the insertion point; B is the module
                        // width and H its length rounded to an integer.
                        double Angle = CommonMethod.EleMath.GetAzimuth(WallMember_temp.EWallModule[1], WallMember_temp.EJd[WallMember_temp.EWallModule[1].StJdNum]);
                        double TheAng = 0;

                        WallType.TheAng = Angle - TheAng;
                        WallType.LocPt.x = WallMember_temp.EJd[WallMember_temp.EWallModule[1].StJdNum].x;
                        WallType.LocPt.y = WallMember_temp.EJd[WallMember_temp.EWallModule[1].StJdNum].y;

                        WallType.B = WallMember_temp.EWallModule[1].Width;
                        WallType.H = Convert.ToInt32(WallMember_temp.EWallModule[1].GetWallLong());

                        // The two id sets differ only in the EdgeList3 entries; EdgeList1 gets the
                        // same two ids either way.
                        if (wall_001001.boo_Num3)
                        {
                            Floor_Rev[i].WallMember_Rev[j].EWallModule[1].EdgeList1.Add(1);
                            Floor_Rev[i].WallMember_Rev[j].EWallModule[1].EdgeList1.Add(16);

                            Floor_Rev[i].WallMember_Rev[j].EWallModule[1].EdgeList3.Add(15);
                            Floor_Rev[i].WallMember_Rev[j].EWallModule[1].EdgeList3.Add(17);
                        }
                        else
                        {
                            Floor_Rev[i].WallMember_Rev[j].EWallModule[1].EdgeList1.Add(1);
                            Floor_Rev[i].WallMember_Rev[j].EWallModule[1].EdgeList1.Add(16);

                            Floor_Rev[i].WallMember_Rev[j].EWallModule[1].EdgeList3.Add(14);
                            Floor_Rev[i].WallMember_Rev[j].EWallModule[1].EdgeList3.Add(15);
                        }

                        // ifLink_L is 0 only when all four counts are 0, and 1 if either end node
                        // has a common wall or shade member. EJd 1 and 2 are read directly because
                        // this shape has exactly those two nodes.
                        if (WallMember_temp.EJd[1].CommonWallNum == 0 && WallMember_temp.EJd[1].ShadeMemberNum == 0 && WallMember_temp.EJd[2].CommonWallNum == 0 && WallMember_temp.EJd[2].ShadeMemberNum == 0)
                        {
                            WallType.ifLink_L = 0;
                        }
                        else
                        {
                            WallType.ifLink_L = 1;
                        }
                    }

                    //3.LYZ
                    if (WallType.TypeCode == 3)
                    {
                        // EjNum is the node joining three modules. MaxNum and MinNum are the two
                        // modules continuing straight through it, and MidNum2 is the stem (the
                        // module with no opposite partner). Layout has four slots so it can be
                        // indexed by module numbers 1 to 3.
                        int EjNum = 0;
                        int MaxNum = 0;
                        int MinNum = 0;

                        int MidNum2 = 0;

                        int[] Layout = new int[4];

                        double Angle;
                        double TheAng;

                        // Finds the first node joining three modules; test 3 guarantees there is
                        // one.
                        for (int m = 1; m <= WallMember_temp.TotalEdgeJd; m++)
                        {
                            if (WallMember_temp.EJd[m].EdgeWallNum == 3)
                            {
                                WallType.LocPt.x = WallMember_temp.EJd[m].x;
                                WallType.LocPt.y = WallMember_temp.EJd[m].y;
                                EjNum = m;
                                // Setting m beyond TotalEdgeJd ends the loop after the first
                                // match, so EjNum and LocPt come from the first three-module node.
                                m = WallMember_temp.TotalEdgeJd + 2;
                            }
                        }

                        // For each module m, counts how many other modules leave the junction at
                        // 180 within 2 degrees of it. The first module found with such a partner
                        // becomes MaxNum and the next becomes MinNum; a module with none is the
                        // stem.
                        for (int m = 1; m <= WallMember_temp.TotalWallModule; m++)
                        {
                            int count = 0;

                            for (int n = 1; n <= WallMember_temp.TotalWallModule; n++)
                            {
                                if (m != n)
                                {
                                    Angle = CommonMethod.EleMath.GetAzimuth(WallMember_temp.EWallModule[m], WallMember_temp.EJd[EjNum]);

                                    //判断墙肢端点角度是否相差180°
                                    if (Math.Abs(Math.Abs(CommonMethod.EleMath.GetAzimuth(WallMember_temp.EWallModule[n], WallMember_temp.EJd[EjNum]) - Angle) - 180) < 2)
                                    {
                                        if (MaxNum == 0)
                                        {
                                            // Layout[m] is 0 only when both end nodes of module m
                                            // have no common walls and no shade members; any one
                                            // of the four counts being nonzero makes it 1.
                                            MaxNum = m;

                                            //判断端墙布置是否该方向有连板
                                            if (WallMember_temp.EJd[WallMember_temp.EWallModule[m].StJdNum].CommonWallNum == 0 && WallMember_temp.EJd[WallMember_temp.EWallModule[m].StJdNum].ShadeMemberNum == 0 && WallMember_temp.EJd[WallMember_temp.EWallModule[m].EndJdNum].CommonWallNum == 0 && WallMember_temp.EJd[WallMember_temp.EWallModule[m].EndJdNum].ShadeMemberNum == 0)
                                            {
                                                Layout[m] = 0;
                                            }
                                            else
                                            {
                                                Layout[m] = 1;
                                            }
                                        }
                                        else
                                        {
                                            MinNum = m;

                                            //判断端墙布置是否该方向有连板
                                            if (WallMember_temp.EJd[WallMember_temp.EWallModule[m].StJdNum].CommonWallNum == 0 && WallMember_temp.EJd[WallMember_temp.EWallModule[m].StJdNum].ShadeMemberNum == 0 && WallMember_temp.EJd[WallMember_temp.EWallModule[m].EndJdNum].CommonWallNum == 0 && WallMember_temp.EJd[WallMember_temp.EWallModule[m].EndJdNum].ShadeMemberNum == 0)
                                            {
                                                Layout[m] = 0;
                                            }
                                            else
                                            {
                                                Layout[m] = 1;
                                            }
                                        }
                                        // count only tells whether m has an opposite partner; its
                                        // exact value matters only for the zero test below.
                                        count++;
                                    }
                                }
                            }
                            //判断为中间墙肢
                            if (count == 0)
                            {
                                // The module with no opposite partner is the stem. Its azimuth
                                // sets the rotation, and its width is H2.
                                MidNum2 = m;

                                //判断端墙布置是否该方向有连板
                                if (WallMember_temp.EJd[WallMember_temp.EWallModule[m].StJdNum].CommonWallNum == 0 && WallMember_temp.EJd[WallMember_temp.EWallModule[m].StJdNum].ShadeMemberNum == 0 && WallMember_temp.EJd[WallMember_temp.EWallModule[m].EndJdNum].CommonWallNum == 0 && WallMember_temp.EJd[WallMember_temp.EWallModule[m].EndJdNum].ShadeMemberNum == 0)
                                {
                                    Layout[m] = 0;
                                }
                                else
                                {
                                    Layout[m] = 1;
                                }
                            }
                        }

                        //计算偏转角度
                        Angle = CommonMethod.EleMath.GetAzimuth(WallMember_temp.EWallModule[MidNum2], WallMember_temp.EJd[EjNum]);

                        // Rotation is the stem's azimuth from the junction less 270. Example: a
                        // stem at 180 gives -90, which is normalised to 270 for the comparison
                        // below.
                        TheAng = 270;

                        WallType.TheAng = Angle - TheAng;

                        // H2 is the stem width, B2 the stem length less half of MaxNum's width,
                        // and B1 MaxNum's width. Example: a stem 900 long with MaxNum 200 wide
                        // gives B2 = 800.
                        WallType.H2 = WallMember_temp.EWallModule[MidNum2].Width;
                        WallType.B2 = Convert.ToInt32(WallMember_temp.EWallModule[MidNum2].GetWallLong() - WallMember_temp.EWallModule[MaxNum].Width / 2);
                        WallType.B1 = WallMember_temp.EWallModule[MaxNum].Width;

                        // ifLink_D carries the stem's link flag; the through modules' flags go to
                        // ifLink_R and ifLink_L below.
                        WallType.ifLink_D = Layout[MidNum2];

                        // Which through module is the right-hand leg is decided by comparing
                        // MaxNum's azimuth from the junction with the normalised rotation, within
                        // 2.
                        Angle = CommonMethod.EleMath.GetAzimuth(WallMember_temp.EWallModule[MaxNum], WallMember_temp.EJd[EjNum]);

                        if (WallType.TheAng >= -0.1)
                        {
                            TheAng = WallType.TheAng;
                        }
                        else
                        {
                            TheAng = 360 + WallType.TheAng;
                        }

                        if (Math.Abs(Angle - TheAng) <= 2)
                        {
                            // H3 and H1 are the two through-module lengths, each less half the
                            // stem width. The right-hand one (H3) is MaxNum here and MinNum in the
                            // else branch. Example: 1100 - 100 = 1000.
                            WallType.H3 = Convert.ToInt32(WallMember_temp.EWallModule[MaxNum].GetWallLong() - WallMember_temp.EWallModule[MidNum2].Width / 2);
                            WallType.H1 = Convert.ToInt32(WallMember_temp.EWallModule[MinNum].GetWallLong() - WallMember_temp.EWallModule[MidNum2].Width / 2);

                            WallType.ifLink_R = Layout[MaxNum];
                            WallType.ifLink_L = Layout[MinNum];

                            if (wall_001001.boo_Num3)
                            {
                                //判断端墙是否应绘制
                                if (WallType.H3 > 10)
                                {
                                    // A leg's EdgeList1 id is appended only when that leg is
                                    // longer than 10; the EdgeList2 ids are appended regardless of
                                    // length.
                                    Floor_Rev[i].WallMember_Rev[j].EWallModule[MaxNum].EdgeList1.Add(20);
                                }

                                Floor_Rev[i].WallMember_Rev[j].EWallModule[MaxNum].EdgeList2.Add(23);

                                //判断端墙是否应绘制
                                if (WallType.H1 > 10)
                                {
                                    Floor_Rev[i].WallMember_Rev[j].EWallModule[MinNum].EdgeList1.Add(25);
                                }

                                Floor_Rev[i].WallMember_Rev[j].EWallModule[MinNum].EdgeList2.Add(22);

                                // The stem always gets two EdgeList1 ids and one EdgeList2 id,
                                // whatever the leg lengths.
                                Floor_Rev[i].WallMember_Rev[j].EWallModule[MidNum2].EdgeList1.Add(19);
                                Floor_Rev[i].WallMember_Rev[j].EWallModule[MidNum2].EdgeList1.Add(24);

                                Floor_Rev[i].WallMember_Rev[j].EWallModule[MidNum2].EdgeList2.Add(21);
                            }
                            else
                            {
                                if (WallType.H3 > 10)
                                {
                                    Floor_Rev[i].WallMember_Rev[j].EWallModule[MaxNum].EdgeList1.Add(19);
                                }

                                Floor_Rev[i].WallMember_Rev[j].EWallModule[MaxNum].EdgeList2.Add(11);

                                if (WallType.H1 > 10)
                                {
                                    Floor_Rev[i].WallMember_Rev[j].EWallModule[MinNum].EdgeList1.Add(18);
                                }

                                Floor_Rev[i].WallMember_Rev[j].EWallModule[MinNum].EdgeList2.Add(10);

                                Floor_Rev[i].WallMember_Rev[j].EWallModule[MidNum2].EdgeList1.Add(12);
                                Floor_Rev[i].WallMember_Rev[j].EWallModule[MidNum2].EdgeList1.Add(17);

                                Floor_Rev[i].WallMember_Rev[j].EWallModule[MidNum2].EdgeList2.Add(13);
                            }
                        }
                        else
                        {
                            // Swapped orientation: MinNum is the right-hand leg and MaxNum the
                            // left, so lengths, link flags and ids move between them while the
                            // stem's ids stay the same.
                            WallType.H3 = Convert.ToInt32(WallMember_temp.EWallModule[MinNum].GetWallLong() - WallMember_temp.EWallModule[MidNum2].Width / 2);
                            WallType.H1 = Convert.ToInt32(WallMember_temp.EWallModule[MaxNum].GetWallLong() - WallMember_temp.EWallModule[MidNum2].Width / 2);

                            WallType.ifLink_R = Layout[MinNum];
                            WallType.ifLink_L = Layout[MaxNum];

                            if (wall_001001.boo_Num3)
                            {
                                //判断端墙是否应绘制
                                if (WallType.H3 > 10)
                                {
                                    Floor_Rev[i].WallMember_Rev[j].EWallModule[MinNum].EdgeList1.Add(20);
                                }

                                Floor_Rev[i].WallMember_Rev[j].EWallModule[MinNum].EdgeList2.Add(23);

                                //判断端墙是否应绘制
                                if (WallType.H1 > 10)
                                {
                                    Floor_Rev[i].WallMember_Rev[j].EWallModule[MaxNum].EdgeList1.Add(25);
                                }

                                Floor_Rev[i].WallMember_Rev[j].EWallModule[MaxNum].EdgeList2.Add(22);

                                Floor_Rev[i].WallMember_Rev[j].EWallModule[MidNum2].EdgeList1.Add(19);
                                Floor_Rev[i].WallMember_Rev[j].EWallModule[MidNum2].EdgeList1.Add(24);

                                Floor_Rev[i].WallMember_Rev[j].EWallModule[MidNum2].EdgeList2.Add(21);
                            }
                            else
                            {
                                if (WallType.H3 > 10)
                                {
                                    Floor_Rev[i].WallMember_Rev[j].EWallModule[MinNum].EdgeList1.Add(19);
                                }

                                Floor_Rev[i].WallMember_Rev[j].EWallModule[MinNum].EdgeList2.Add(11);

                                if (WallType.H1 > 10)
                                {
                                    Floor_Rev[i].WallMember_Rev[j].EWallModule[MaxNum].EdgeList1.Add(18);
                                }

                                Floor_Rev[i].WallMember_Rev[j].EWallModule[MaxNum].EdgeList2.Add(10);


                                Floor_Rev[i].WallMember_Rev[j].EWallModule[MidNum2].EdgeList1.Add(12);
                                Floor_Rev[i].WallMember_Rev[j].EWallModule[MidNum2].EdgeList1.Add(17);

                                Floor_Rev[i].WallMember_Rev[j].EWallModule[MidNum2].EdgeList2.Add(13);
                            }
                        }
                    }

                    //4.YZ_L
                    if (WallType.TypeCode == 4)
                    {
                        // Runs for each column node of the member. Test 4 allowed only one, so the
                        // body runs once and fills LocPt, rotation, sizes and edge ids.
                        for (int m = 1; m <= WallMember_temp.TotalEdgeJd; m++)
                        {
                            // temp2 and temp3 take the column's B and H, in an order set by which
                            // column side is parallel to the wall. temp4 holds the node's distance
                            // to the column side that the wall axis crosses.
                            int temp2 = 0;
                            int temp3 = 0;
                            int temp4 = 0;

                            //判断端点为ZuJd情况
                            if (WallMember_temp.EJd[m].ZuJd != 0)
                            {
                                // The node is only a starting point; LocPt is moved below onto the
                                // column's centre line by Calfoot.
                                WallType.LocPt.x = WallMember_temp.EJd[m].x;
                                WallType.LocPt.y = WallMember_temp.EJd[m].y;

                                WallMember_temp.Column[WallMember_temp.EJd[m].ZuJd].GetOutline();

                                // tempLine is the wall axis, later cut so one end sits at LocPt.
                                // tempLine1 starts as the line joining two side midpoints of the
                                // column and is then reused as a segment from LocPt toward the
                                // farther parallel side.
                                CommonBase.CMyLine tempLine = new CommonBase.CMyLine();
                                CommonBase.CMyLine tempLine1 = new CommonBase.CMyLine();

                                tempLine.Stx = WallMember_temp.EWallModule[1].Stx;
                                tempLine.Sty = WallMember_temp.EWallModule[1].Sty;
                                tempLine.Endx = WallMember_temp.EWallModule[1].Endx;
                                tempLine.Endy = WallMember_temp.EWallModule[1].Endy;

                                // When Line1 is parallel to the wall, the midpoints of Line1 and
                                // Line3 are joined, temp2/temp3 take B then H, and LocPt is moved
                                // onto that joining line with Calfoot (tolerance 0.001).
                                if (IfParallel(WallMember_temp.Column[WallMember_temp.EJd[m].ZuJd].Line1, tempLine, 0.1))
                                {
                                    tempLine1.Stx = (WallMember_temp.Column[WallMember_temp.EJd[m].ZuJd].Line1.Stx + WallMember_temp.Column[WallMember_temp.EJd[m].ZuJd].Line1.Endx) / 2;
                                    tempLine1.Sty = (WallMember_temp.Column[WallMember_temp.EJd[m].ZuJd].Line1.Sty + WallMember_temp.Column[WallMember_temp.EJd[m].ZuJd].Line1.Endy) / 2;
                                    tempLine1.Endx = (WallMember_temp.Column[WallMember_temp.EJd[m].ZuJd].Line3.Stx + WallMember_temp.Column[WallMember_temp.EJd[m].ZuJd].Line3.Endx) / 2;
                                    tempLine1.Endy = (WallMember_temp.Column[WallMember_temp.EJd[m].ZuJd].Line3.Sty + WallMember_temp.Column[WallMember_temp.EJd[m].ZuJd].Line3.Endy) / 2;

                                    temp2 = WallMember_temp.Column[WallMember_temp.EJd[m].ZuJd].B;
                                    temp3 = WallMember_temp.Column[WallMember_temp.EJd[m].ZuJd].H;

                                    WallType.LocPt = Calfoot(tempLine1, WallType.LocPt, 0.001);

                                    // The side the wall axis crosses, Line2 or Line4, gives temp4
                                    // as the node's rounded distance to it. Math.Max keeps the
                                    // larger value if both are crossed.
                                    if (IfCross(tempLine, WallMember_temp.Column[WallMember_temp.EJd[m].ZuJd].Line2))
                                    {
                                        CommonBase.CMyPoint tempPoint = new CommonBase.CMyPoint();

                                        tempPoint.x = WallMember_temp.EJd[m].x;
                                        tempPoint.y = WallMember_temp.EJd[m].y;

                                        temp4 = Math.Max(temp4, Convert.ToInt32(GetDist(WallMember_temp.Column[WallMember_temp.EJd[m].ZuJd].Line2, tempPoint)));
                                    }

                                    if (IfCross(tempLine, WallMember_temp.Column[WallMember_temp.EJd[m].ZuJd].Line4))
                                    {
                                        CommonBase.CMyPoint tempPoint = new CommonBase.CMyPoint();

                                        tempPoint.x = WallMember_temp.EJd[m].x;
                                        tempPoint.y = WallMember_temp.EJd[m].y;

                                        temp4 = Math.Max(temp4, Convert.ToInt32(GetDist(WallMember_temp.Column[WallMember_temp.EJd[m].ZuJd].Line4, tempPoint)));
                                    }

                                    CommonBase.CMyPoint LocP3 = new CommonBase.CMyPoint();
                                    LocP3.x = tempLine.Stx;
                                    LocP3.y = tempLine.Sty;

                                    CommonBase.CMyPoint LocP4 = new CommonBase.CMyPoint();
                                    LocP4.x = WallMember_temp.EJd[m].x;
                                    LocP4.y = WallMember_temp.EJd[m].y;

                                    // IfMatch tells which end of the axis is the column node. That
                                    // end is replaced by LocPt, so the axis now starts or ends at
                                    // the moved point.
                                    if (IfMatch(LocP3, LocP4))
                                    {
                                        tempLine.Stx = WallType.LocPt.x;
                                        tempLine.Sty = WallType.LocPt.y;
                                    }
                                    else
                                    {
                                        tempLine.Endx = WallType.LocPt.x;
                                        tempLine.Endy = WallType.LocPt.y;
                                    }

                                    // Whichever of Line1 and Line3 is farther from LocPt is used,
                                    // and tempLine1 becomes the segment from LocPt to the Calfoot
                                    // point on it. On a tie, Line1 is chosen.
                                    double dist1 = GetDist(WallMember_temp.Column[WallMember_temp.EJd[m].ZuJd].Line1, WallType.LocPt);
                                    double dist2 = GetDist(WallMember_temp.Column[WallMember_temp.EJd[m].ZuJd].Line3, WallType.LocPt);

                                    if (dist1 >= dist2)
                                    {
                                        CommonBase.CMyPoint LocP5 = Calfoot(WallMember_temp.Column[WallMember_temp.EJd[m].ZuJd].Line1, WallType.LocPt, 0.001);

                                        tempLine1.Stx = WallType.LocPt.x;
                                        tempLine1.Sty = WallType.LocPt.y;

                                        tempLine1.Endx = LocP5.x;
                                        tempLine1.Endy = LocP5.y;

                                    }
                                    else
                                    {
                                        CommonBase.CMyPoint LocP6 = Calfoot(WallMember_temp.Column[WallMember_temp.EJd[m].ZuJd].Line3, WallType.LocPt, 0.001);

                                        tempLine1.Stx = WallType.LocPt.x;
                                        tempLine1.Sty = WallType.LocPt.y;

                                        tempLine1.Endx = LocP6.x;
                                        tempLine1.Endy = LocP6.y;
                                    }
                                }

                                // Same construction when Line2 is parallel to the wall: the
                                // midpoints of Line2 and Line4, temp2/temp3 taking H then B, and
                                // the crossing test on Line1 and Line3.
                                if (IfParallel(WallMember_temp.Column[WallMember_temp.EJd[m].ZuJd].Line2, tempLine, 0.1))
                                {
                                    tempLine1.Stx = (WallMember_temp.Column[WallMember_temp.EJd[m].ZuJd].Line2.Stx + WallMember_temp.Column[WallMember_temp.EJd[m].ZuJd].Line2.Endx) / 2;
                                    tempLine1.Sty = (WallMember_temp.Column[WallMember_temp.EJd[m].ZuJd].Line2.Sty + WallMember_temp.Column[WallMember_temp.EJd[m].ZuJd].Line2.Endy) / 2;
                                    tempLine1.Endx = (WallMember_temp.Column[WallMember_temp.EJd[m].ZuJd].Line4.Stx + WallMember_temp.Column[WallMember_temp.EJd[m].ZuJd].Line4.Endx) / 2;
                                    tempLine1.Endy = (WallMember_temp.Column[WallMember_temp.EJd[m].ZuJd].Line4.Sty + WallMember_temp.Column[WallMember_temp.EJd[m].ZuJd].Line4.Endy) / 2;

                                    temp2 = WallMember_temp.Column[WallMember_temp.EJd[m].ZuJd].H;
                                    temp3 = WallMember_temp.Column[WallMember_temp.EJd[m].ZuJd].B;

                                    WallType.LocPt = Calfoot(tempLine1, WallType.LocPt, 0.001);


                                    if (IfCross(tempLine, WallMember_temp.Column[WallMember_temp.EJd[m].ZuJd].Line1))
                                    {
                                        CommonBase.CMyPoint tempPoint = new CommonBase.CMyPoint();

                                        tempPoint.x = WallMember_temp.EJd[m].x;
                                        tempPoint.y = WallMember_temp.EJd[m].y;

                                        temp4 = Math.Max(temp4, Convert.ToInt32(GetDist(WallMember_temp.Column[WallMember_temp.EJd[m].ZuJd].Line1, tempPoint)));
                                    }

                                    if (IfCross(tempLine, WallMember_temp.Column[WallMember_temp.EJd[m].ZuJd].Line3))
                                    {
                                        CommonBase.CMyPoint tempPoint = new CommonBase.CMyPoint();

                                        tempPoint.x = WallMember_temp.EJd[m].x;
                                        tempPoint.y = WallMember_temp.EJd[m].y;

                                        temp4 = Math.Max(temp4, Convert.ToInt32(GetDist(WallMember_temp.Column[WallMember_temp.EJd[m].ZuJd].Line3, tempPoint)));
                                    }

                                    CommonBase.CMyPoint LocP3 = new CommonBase.CMyPoint();
                                    LocP3.x = tempLine.Stx;
                                    LocP3.y = tempLine.Sty;

                                    CommonBase.CMyPoint LocP4 = new CommonBase.CMyPoint();
                                    LocP4.x = WallMember_temp.EJd[m].x;
                                    LocP4.y = WallMember_temp.EJd[m].y;

                                    if (IfMatch(LocP3, LocP4))
                                    {
                                        tempLine.Stx = WallType.LocPt.x;
                                        tempLine.Sty = WallType.LocPt.y;
                                    }
                                    else
                                    {
                                        tempLine.Endx = WallType.LocPt.x;
                                        tempLine.Endy = WallType.LocPt.y;
                                    }

                                    // Picks the farther of Line2 and Line4 from the moved LocPt,
                                    // as the Line1/Line3 branch does, to aim tempLine1 across the
                                    // column.
                                    double dist1 = GetDist(WallMember_temp.Column[WallMember_temp.EJd[m].ZuJd].Line2, WallType.LocPt);
                                    double dist2 = GetDist(WallMember_temp.Column[WallMember_temp.EJd[m].ZuJd].Line4, WallType.LocPt);

                                    if (dist1 >= dist2)
                                    {
                                        CommonBase.CMyPoint LocP5 = Calfoot(WallMember_temp.Column[WallMember_temp.EJd[m].ZuJd].Line2, WallType.LocPt, 0.001);

                                        tempLine1.Stx = WallType.LocPt.x;
                                        tempLine1.Sty = WallType.LocPt.y;

                                        tempLine1.Endx = LocP5.x;
                                        tempLine1.Endy = LocP5.y;

                                    }
                                    else
                                    {
                                        CommonBase.CMyPoint LocP6 = Calfoot(WallMember_temp.Column[WallMember_temp.EJd[m].ZuJd].Line4, WallType.LocPt, 0.001);

                                        tempLine1.Stx = WallType.LocPt.x;
                                        tempLine1.Sty = WallType.LocPt.y;

                                        tempLine1.Endx = LocP6.x;
                                        tempLine1.Endy = LocP6.y;
                                    }
                                }

                                // WallPoint and ColPoint are GetPoint results at distance 50 along
                                // the cut axis and the column segment from LocPt. Their midpoint
                                // Point4 gives a bisector whose azimuth, less 315, is the
                                // rotation, as in type 1.
                                CommonBase.CMyPoint WallPoint = GetPoint(tempLine, WallType.LocPt, 50);
                                CommonBase.CMyPoint ColPoint = GetPoint(tempLine1, WallType.LocPt, 50);

                                CommonBase.CMyPoint Point4 = new CommonBase.CMyPoint();

                                Point4.x = (WallPoint.x + ColPoint.x) / 2;
                                Point4.y = (WallPoint.y + ColPoint.y) / 2;

                                double Angle = CommonBase.MathCal.GetAzimuth(new CommonBase.CMyLine { Stx = WallType.LocPt.x,   Sty = WallType.LocPt.y,
                                                                                                      Endx = Point4.x,          Endy = Point4.y                 }, WallType.LocPt);

                                double TheAng = 315;

                                WallType.TheAng = Angle - TheAng;

                                // Module 1's azimuth from the column node is compared with the
                                // normalised rotation to choose between the IfZu2 and IfZu1
                                // layouts.
                                Angle = CommonMethod.EleMath.GetAzimuth(WallMember_temp.EWallModule[1], WallMember_temp.EJd[m]);

                                // Same normalisation as in type 1: a rotation at or above -0.1 is
                                // used as is, and anything lower has 360 added.
                                if (WallType.TheAng >= -0.1)
                                {
                                    TheAng = WallType.TheAng;
                                }
                                else
                                {
                                    TheAng = 360 + WallType.TheAng;
                                }

                                // Within 2: IfZu2 is set, H1 is the column's temp2, and H2 the
                                // wall run beyond the crossed side. Example: length 1500 and temp4
                                // 300 give H2 = 1200; column 500 with wall 200 gives B2 = 300.
                                if (Math.Abs(Angle - TheAng) <= 2)
                                {
                                    WallType.IfZu2 = 1;

                                    WallType.H1 = temp2;
                                    WallType.H2 = Convert.ToInt32(WallMember_temp.EWallModule[1].GetWallLong()) - temp4;

                                    WallType.B1 = WallMember_temp.EWallModule[1].Width;
                                    WallType.B2 = temp3 - WallMember_temp.EWallModule[1].Width;

                                    // ifLink_R is 1 if either end of the wall has common walls or
                                    // shade members. ifLink_D is 0 in both cases on this branch.
                                    if (WallMember_temp.EJd[WallMember_temp.EWallModule[1].StJdNum].CommonWallNum == 0 && WallMember_temp.EJd[WallMember_temp.EWallModule[1].StJdNum].ShadeMemberNum == 0 && WallMember_temp.EJd[WallMember_temp.EWallModule[1].EndJdNum].CommonWallNum == 0 && WallMember_temp.EJd[WallMember_temp.EWallModule[1].EndJdNum].ShadeMemberNum == 0)
                                    {
                                        WallType.ifLink_R = 0;
                                        WallType.ifLink_D = 0;
                                    }
                                    else
                                    {
                                        WallType.ifLink_R = 1;
                                        WallType.ifLink_D = 0;
                                    }

                                    // The leg ids are appended only when H2 or B2 is over 10. A
                                    // wall that barely leaves the column, or one nearly as wide as
                                    // it, drops that id.
                                    if (wall_001001.boo_Num3)
                                    {
                                        Floor_Rev[i].WallMember_Rev[j].EWallModule[1].EdgeList1.Add(20);

                                        //判断端墙是否应绘制
                                        if (WallType.H2 > 10)
                                        {
                                            Floor_Rev[i].WallMember_Rev[j].EWallModule[1].EdgeList1.Add(18);
                                        }

                                        Floor_Rev[i].WallMember_Rev[j].EWallModule[1].EdgeList2.Add(21);

                                        Floor_Rev[i].WallMember_Rev[j].EWallModule[1].EdgeList3.Add(17);
                                        //判断端墙是否应绘制

                                        if (WallType.B2 > 10)
                                        {
                                            Floor_Rev[i].WallMember_Rev[j].EWallModule[1].EdgeList3.Add(22);
                                        }

                                        Floor_Rev[i].WallMember_Rev[j].EWallModule[1].EdgeList4.Add(19);
                                    }
                                    else
                                    {
                                        Floor_Rev[i].WallMember_Rev[j].EWallModule[1].EdgeList1.Add(10);

                                        //判断端墙是否应绘制
                                        if (WallType.H2 > 10)
                                        {
                                            Floor_Rev[i].WallMember_Rev[j].EWallModule[1].EdgeList1.Add(14);
                                        }

                                        Floor_Rev[i].WallMember_Rev[j].EWallModule[1].EdgeList2.Add(11);

                                        Floor_Rev[i].WallMember_Rev[j].EWallModule[1].EdgeList3.Add(12);
                                        //判断端墙是否应绘制

                                        if (WallType.B2 > 10)
                                        {
                                            Floor_Rev[i].WallMember_Rev[j].EWallModule[1].EdgeList3.Add(16);
                                        }

                                        Floor_Rev[i].WallMember_Rev[j].EWallModule[1].EdgeList4.Add(13);
                                    }
                                }
                                else
                                {
                                    // Other orientation: IfZu1 is set and the H and B roles swap.
                                    // ifLink_D now carries the wall's link flag while ifLink_R
                                    // stays 0.
                                    WallType.IfZu1 = 1;

                                    WallType.H1 = WallMember_temp.EWallModule[1].Width;
                                    WallType.H2 = temp3 - WallMember_temp.EWallModule[1].Width;
                                    WallType.B1 = temp2;
                                    // B2 here is the wall run beyond the column side, and H2 the
                                    // column size left over after the wall width. Example: 1500 -
                                    // 300 = 1200 and 500 - 200 = 300.
                                    WallType.B2 = Convert.ToInt32(WallMember_temp.EWallModule[1].GetWallLong()) - temp4;

                                    if (WallMember_temp.EJd[WallMember_temp.EWallModule[1].StJdNum].CommonWallNum == 0 && WallMember_temp.EJd[WallMember_temp.EWallModule[1].StJdNum].ShadeMemberNum == 0 && WallMember_temp.EJd[WallMember_temp.EWallModule[1].EndJdNum].CommonWallNum == 0 && WallMember_temp.EJd[WallMember_temp.EWallModule[1].EndJdNum].ShadeMemberNum == 0)
                                    {
                                        WallType.ifLink_D = 0;
                                        WallType.ifLink_R = 0;
                                    }
                                    else
                                    {
                                        WallType.ifLink_D = 1;
                                        WallType.ifLink_R = 0;
                                    }

                                    // The same two conditional ids as above, now keyed on B2 and
                                    // H2 in the swapped roles.
                                    if (wall_001001.boo_Num3)
                                    {
                                        Floor_Rev[i].WallMember_Rev[j].EWallModule[1].EdgeList1.Add(17);

                                        //判断端墙是否应绘制
                                        if (WallType.B2 > 10)
                                        {
                                            Floor_Rev[i].WallMember_Rev[j].EWallModule[1].EdgeList1.Add(22);
                                        }

                                        Floor_Rev[i].WallMember_Rev[j].EWallModule[1].EdgeList2.Add(19);

                                        Floor_Rev[i].WallMember_Rev[j].EWallModule[1].EdgeList3.Add(20);
                                        //判断端墙是否应绘制

                                        if (WallType.H2 > 10)
                                        {
                                            Floor_Rev[i].WallMember_Rev[j].EWallModule[1].EdgeList3.Add(18);
                                        }

                                        Floor_Rev[i].WallMember_Rev[j].EWallModule[1].EdgeList4.Add(21);
                                    }
                                    else
                                    {
                                        Floor_Rev[i].WallMember_Rev[j].EWallModule[1].EdgeList1.Add(12);

                                        //判断端墙是否应绘制
                                        if (WallType.B2 > 10)
                                        {
                                            Floor_Rev[i].WallMember_Rev[j].EWallModule[1].EdgeList1.Add(16);
                                        }

                                        Floor_Rev[i].WallMember_Rev[j].EWallModule[1].EdgeList2.Add(13);

                                        Floor_Rev[i].WallMember_Rev[j].EWallModule[1].EdgeList3.Add(10);
                                        //判断端墙是否应绘制

                                        if (WallType.H2 > 10)
                                        {
                                            Floor_Rev[i].WallMember_Rev[j].EWallModule[1].EdgeList3.Add(14);
                                        }

                                        Floor_Rev[i].WallMember_Rev[j].EWallModule[1].EdgeList4.Add(11);
                                    }
                                }
                            }
                        }
                    }

                    //5. YZ-DMZ-L
                    if (WallType.TypeCode == 5)
                    {
                        // EjNum is the column node, and temp2/temp3 are the column's B and H in
                        // wall-relative order. temp4 is the distance from LocPt to the column side
                        // parallel to the wall, and temp5 the node's distance to the side the wall
                        // crosses.
                        int EjNum = 0;
                        int temp2 = 0;
                        int temp3 = 0;
                        int temp4 = 0;
                        int temp5 = 0;

                        // tempLine is declared outside the loop because it is set at the column
                        // node and read after the loop to decide which side of the wall the
                        // measured part of the column lies on.
                        CommonBase.CMyLine tempLine = new CommonBase.CMyLine();

                        double Angle;
                        double TheAng;

                        //识别两端墙节点
                        for (int m = 1; m <= WallMember_temp.TotalEdgeJd; m++)
                        {
                            // Only the column node is processed; the free node of this
                            // single-module member is skipped.
                            if (WallMember_temp.EJd[m].ZuJd != 0)
                            {
                                WallType.LocPt.x = WallMember_temp.EJd[m].x;
                                WallType.LocPt.y = WallMember_temp.EJd[m].y;

                                EjNum = m;

                                WallMember_temp.Column[WallMember_temp.EJd[m].ZuJd].GetOutline();

                                CommonBase.CMyLine tempLine1 = new CommonBase.CMyLine();
                                CommonBase.CMyLine tempLine2 = new CommonBase.CMyLine();

                                tempLine1.Stx = WallMember_temp.EWallModule[1].Stx;
                                tempLine1.Sty = WallMember_temp.EWallModule[1].Sty;
                                tempLine1.Endx = WallMember_temp.EWallModule[1].Endx;
                                tempLine1.Endy = WallMember_temp.EWallModule[1].Endy;

                                // Line1 parallel to the wall: LocPt is moved onto the line joining
                                // the midpoints of Line1 and Line3, and temp2/temp3 take B then H.
                                if (IfParallel(WallMember_temp.Column[WallMember_temp.EJd[m].ZuJd].Line1, tempLine1, 0.1))
                                {
                                    tempLine2.Stx = (WallMember_temp.Column[WallMember_temp.EJd[m].ZuJd].Line1.Stx + WallMember_temp.Column[WallMember_temp.EJd[m].ZuJd].Line1.Endx) / 2;
                                    tempLine2.Sty = (WallMember_temp.Column[WallMember_temp.EJd[m].ZuJd].Line1.Sty + WallMember_temp.Column[WallMember_temp.EJd[m].ZuJd].Line1.Endy) / 2;
                                    tempLine2.Endx = (WallMember_temp.Column[WallMember_temp.EJd[m].ZuJd].Line3.Stx + WallMember_temp.Column[WallMember_temp.EJd[m].ZuJd].Line3.Endx) / 2;
                                    tempLine2.Endy = (WallMember_temp.Column[WallMember_temp.EJd[m].ZuJd].Line3.Sty + WallMember_temp.Column[WallMember_temp.EJd[m].ZuJd].Line3.Endy) / 2;

                                    temp2 = WallMember_temp.Column[WallMember_temp.EJd[m].ZuJd].B;
                                    temp3 = WallMember_temp.Column[WallMember_temp.EJd[m].ZuJd].H;

                                    WallType.LocPt = Calfoot(tempLine2, WallType.LocPt, 0.001);

                                    // temp5 is the node's rounded distance to the crossed side,
                                    // Line2 or Line4. Math.Max keeps the larger value if the axis
                                    // crosses both.
                                    if (IfCross(tempLine1, WallMember_temp.Column[WallMember_temp.EJd[m].ZuJd].Line2))
                                    {
                                        CommonBase.CMyPoint tempPoint = new CommonBase.CMyPoint();

                                        tempPoint.x = WallMember_temp.EJd[m].x;
                                        tempPoint.y = WallMember_temp.EJd[m].y;

                                        temp5 = Math.Max(temp5, Convert.ToInt32(GetDist(WallMember_temp.Column[WallMember_temp.EJd[m].ZuJd].Line2, tempPoint)));

                                    }

                                    if (IfCross(tempLine1, WallMember_temp.Column[WallMember_temp.EJd[m].ZuJd].Line4))
                                    {
                                        CommonBase.CMyPoint tempPoint = new CommonBase.CMyPoint();

                                        tempPoint.x = WallMember_temp.EJd[m].x;
                                        tempPoint.y = WallMember_temp.EJd[m].y;

                                        temp5 = Math.Max(temp5, Convert.ToInt32(GetDist(WallMember_temp.Column[WallMember_temp.EJd[m].ZuJd].Line4, tempPoint)));
                                    }

                                    // Point1_2 is the Calfoot point of LocPt on Line1. temp4 is
                                    // the rounded distance to it, and tempLine the segment to it,
                                    // later used to tell which side of the wall Line1 lies on.
                                    CommonBase.CMyPoint Point1_2 = Calfoot(WallMember_temp.Column[WallMember_temp.EJd[m].ZuJd].Line1, WallType.LocPt, 0.001);

                                    temp4 = Convert.ToInt32(CalDist(Point1_2, WallType.LocPt));

                                    tempLine.Stx = WallType.LocPt.x;
                                    tempLine.Sty = WallType.LocPt.y;

                                    tempLine.Endx = Point1_2.x;
                                    tempLine.Endy = Point1_2.y;
                                }

                                // Same measurements when Line2 is parallel to the wall, with
                                // Line2/Line4 as the parallel pair and Line1/Line3 as the crossed
                                // candidates.
                                if (IfParallel(WallMember_temp.Column[WallMember_temp.EJd[m].ZuJd].Line2, tempLine1, 0.1))
                                {
                                    tempLine2.Stx = (WallMember_temp.Column[WallMember_temp.EJd[m].ZuJd].Line2.Stx + WallMember_temp.Column[WallMember_temp.EJd[m].ZuJd].Line2.Endx) / 2;
                                    tempLine2.Sty = (WallMember_temp.Column[WallMember_temp.EJd[m].ZuJd].Line2.Sty + WallMember_temp.Column[WallMember_temp.EJd[m].ZuJd].Line2.Endy) / 2;
                                    tempLine2.Endx = (WallMember_temp.Column[WallMember_temp.EJd[m].ZuJd].Line4.Stx + WallMember_temp.Column[WallMember_temp.EJd[m].ZuJd].Line4.Endx) / 2;
                                    tempLine2.Endy = (WallMember_temp.Column[WallMember_temp.EJd[m].ZuJd].Line4.Sty + WallMember_temp.Column[WallMember_temp.EJd[m].ZuJd].Line4.Endy) / 2;

                                    temp2 = WallMember_temp.Column[WallMember_temp.EJd[m].ZuJd].H;
                                    temp3 = WallMember_temp.Column[WallMember_temp.EJd[m].ZuJd].B;

                                    WallType.LocPt = Calfoot(tempLine2, WallType.LocPt, 0.001);

                                    if (IfCross(tempLine1, WallMember_temp.Column[WallMember_temp.EJd[m].ZuJd].Line1))
                                    {
                                        CommonBase.CMyPoint tempPoint = new CommonBase.CMyPoint();

                                        tempPoint.x = WallMember_temp.EJd[m].x;
                                        tempPoint.y = WallMember_temp.EJd[m].y;

                                        temp5 = Math.Max(temp5, Convert.ToInt32(GetDist(WallMember_temp.Column[WallMember_temp.EJd[m].ZuJd].Line1, tempPoint)));
                                    }

                                    if (IfCross(tempLine1, WallMember_temp.Column[WallMember_temp.EJd[m].ZuJd].Line3))
                                    {
                                        CommonBase.CMyPoint tempPoint = new CommonBase.CMyPoint();

                                        tempPoint.x = WallMember_temp.EJd[m].x;
                                        tempPoint.y = WallMember_temp.EJd[m].y;

                                        temp5 = Math.Max(temp5, Convert.ToInt32(GetDist(WallMember_temp.Column[WallMember_temp.EJd[m].ZuJd].Line3, tempPoint)));
                                    }

                                    CommonBase.CMyPoint Point1_2 = Calfoot(WallMember_temp.Column[WallMember_temp.EJd[m].ZuJd].Line2, WallType.LocPt, 0.001);
                                    temp4 = Convert.ToInt32(CalDist(Point1_2, WallType.LocPt));

                                    tempLine.Stx = WallType.LocPt.x;
                                    tempLine.Sty = WallType.LocPt.y;

                                    tempLine.Endx = Point1_2.x;
                                    tempLine.Endy = Point1_2.y;
                                }
                            }
                        }

                        Angle = CommonMethod.EleMath.GetAzimuth(WallMember_temp.EWallModule[1], WallMember_temp.EJd[EjNum]);

                        // Rotation is module 1's azimuth from the column node less 270.
                        TheAng = 270;

                        WallType.TheAng = Angle - TheAng;

                        // H2 is the wall width, B2 the wall length less temp5, and B1 the column
                        // size across the wall. Example: length 2000 with temp5 300 gives B2 =
                        // 1700.
                        WallType.H2 = WallMember_temp.EWallModule[1].Width;
                        WallType.B2 = Convert.ToInt32(WallMember_temp.EWallModule[1].GetWallLong() - temp5);
                        WallType.B1 = temp2;

                        // Only ifLink_D can be 1 for this type; ifLink_L and ifLink_R are 0 in
                        // both branches.
                        if (WallMember_temp.EJd[WallMember_temp.EWallModule[1].StJdNum].CommonWallNum == 0 && WallMember_temp.EJd[WallMember_temp.EWallModule[1].StJdNum].ShadeMemberNum == 0 && WallMember_temp.EJd[WallMember_temp.EWallModule[1].EndJdNum].CommonWallNum == 0 && WallMember_temp.EJd[WallMember_temp.EWallModule[1].EndJdNum].ShadeMemberNum == 0)
                        {
                            WallType.ifLink_D = 0;
                            WallType.ifLink_L = 0;
                            WallType.ifLink_R = 0;
                        }
                        else
                        {
                            WallType.ifLink_D = 1;
                            WallType.ifLink_L = 0;
                            WallType.ifLink_R = 0;
                        }

                        // Azimuth of the LocPt-to-side segment. Within 2 of the normalised
                        // rotation, the far part of the column goes to H1 and the near part to H3;
                        // otherwise the reverse. Example: temp3 600, temp4 250, width 200 give H1
                        // = 250, H3 = 150.
                        Angle = CommonBase.MathCal.GetAzimuth(tempLine, WallType.LocPt);

                        if (WallType.TheAng >= -0.1)
                        {
                            TheAng = WallType.TheAng;
                        }
                        else
                        {
                            TheAng = 360 + WallType.TheAng;
                        }

                        if (Math.Abs(Angle - TheAng) <= 2)
                        {
                            WallType.H1 = temp3 - temp4 - WallMember_temp.EWallModule[1].Width / 2;
                            WallType.H3 = temp4 - WallMember_temp.EWallModule[1].Width / 2;
                        }

                        else
                        {
                            WallType.H1 = temp4 - WallMember_temp.EWallModule[1].Width / 2;
                            WallType.H3 = temp3 - temp4 - WallMember_temp.EWallModule[1].Width / 2;
                        }

                        // Only the B2 id is conditional here; the ids tied to the column parts are
                        // appended whatever H1 and H3 come to.
                        if (wall_001001.boo_Num3)
                        {
                            Floor_Rev[i].WallMember_Rev[j].EWallModule[1].EdgeList1.Add(19);

                            //判断端墙是否应绘制
                            if (WallType.B2 > 10)
                            {
                                Floor_Rev[i].WallMember_Rev[j].EWallModule[1].EdgeList1.Add(24);
                            }

                            Floor_Rev[i].WallMember_Rev[j].EWallModule[1].EdgeList2.Add(21);

                            Floor_Rev[i].WallMember_Rev[j].EWallModule[1].EdgeList3.Add(20);

                            Floor_Rev[i].WallMember_Rev[j].EWallModule[1].EdgeList3.Add(25);

                            Floor_Rev[i].WallMember_Rev[j].EWallModule[1].EdgeList4.Add(22);

                            Floor_Rev[i].WallMember_Rev[j].EWallModule[1].EdgeList4.Add(23);
                        }
                        else
                        {
                            Floor_Rev[i].WallMember_Rev[j].EWallModule[1].EdgeList1.Add(12);

                            //判断端墙是否应绘制
                            if (WallType.B2 > 10)
                            {
                                Floor_Rev[i].WallMember_Rev[j].EWallModule[1].EdgeList1.Add(17);
                            }

                            Floor_Rev[i].WallMember_Rev[j].EWallModule[1].EdgeList2.Add(13);

                            Floor_Rev[i].WallMember_Rev[j].EWallModule[1].EdgeList3.Add(19);

                            Floor_Rev[i].WallMember_Rev[j].EWallModule[1].EdgeList3.Add(18);

                            Floor_Rev[i].WallMember_Rev[j].EWallModule[1].EdgeList4.Add(10);

                            Floor_Rev[i].WallMember_Rev[j].EWallModule[1].EdgeList4.Add(11);
                        }

                        // IfZu1 is set for every type 5 member, whichever orientation branch was
                        // taken above.
                        WallType.IfZu1 = 1;
                    }

                    //6.LYZ-YZ
                    if (WallType.TypeCode == 6)
                    {
                        // EjNum is the junction joining three modules, which test 6 requires to be
                        // the column node. MidNum1 and MidNum2 are the two through modules and
                        // MaxNum is the stem; these role names differ from type 3.
                        int EjNum = 0;
                        int MaxNum = 0;
                        int MidNum1 = 0;
                        int MidNum2 = 0;
                        int[] Layout = new int[4];

                        double Angle;
                        double TheAng;

                        CommonBase.CMyLine tempLine1;

                        // Finds the first node joining three modules and exits the loop early by
                        // pushing m past TotalEdgeJd.
                        for (int m = 1; m <= WallMember_temp.TotalEdgeJd; m++)
                        {
                            if (WallMember_temp.EJd[m].EdgeWallNum == 3)
                            {
                                WallType.LocPt.x = WallMember_temp.EJd[m].x;
                                WallType.LocPt.y = WallMember_temp.EJd[m].y;

                                EjNum = m;

                                m = WallMember_temp.TotalEdgeJd + 2;

                            }
                        }

                        // Same partner search as type 3 (180 within 2). The first module found
                        // with a partner becomes MidNum1, the second MidNum2, and the unpartnered
                        // one MaxNum.
                        for (int m = 1; m <= WallMember_temp.TotalWallModule; m++)
                        {
                            int count = 0;

                            for (int n = 1; n <= WallMember_temp.TotalWallModule; n++)
                            {
                                if (m != n)
                                {
                                    Angle = CommonMethod.EleMath.GetAzimuth(WallMember_temp.EWallModule[m], WallMember_temp.EJd[EjNum]);


                                    if (Math.Abs(Math.Abs(CommonMethod.EleMath.GetAzimuth(WallMember_temp.EWallModule[n], WallMember_temp.EJd[EjNum]) - Angle) - 180) < 2)
                                    {
                                        if (MidNum1 == 0)
                                        {
                                            MidNum1 = m;

                                            //判断端墙布置是否该方向有连板
                                            if (WallMember_temp.EJd[WallMember_temp.EWallModule[m].StJdNum].CommonWallNum == 0 && WallMember_temp.EJd[WallMember_temp.EWallModule[m].StJdNum].ShadeMemberNum == 0 && WallMember_temp.EJd[WallMember_temp.EWallModule[m].EndJdNum].CommonWallNum == 0 && WallMember_temp.EJd[WallMember_temp.EWallModule[m].EndJdNum].ShadeMemberNum == 0)
                                            {
                                                Layout[m] = 0;
                                            }
                                            else
                                            {
                                                Layout[m] = 1;
                                            }
                                        }
                                        else
                                        {
                                            MidNum2 = m;

                                            //判断端墙布置是否该方向有连板
                                            if (WallMember_temp.EJd[WallMember_temp.EWallModule[m].StJdNum].CommonWallNum == 0 && WallMember_temp.EJd[WallMember_temp.EWallModule[m].StJdNum].ShadeMemberNum == 0 && WallMember_temp.EJd[WallMember_temp.EWallModule[m].EndJdNum].CommonWallNum == 0 && WallMember_temp.EJd[WallMember_temp.EWallModule[m].EndJdNum].ShadeMemberNum == 0)
                                            {
                                                Layout[m] = 0;
                                            }
                                            else
                                            {
                                                Layout[m] = 1;
                                            }
                                        }
                                        count++;
                                    }
                                }
                            }

                            if (count == 0)
                            {
                                MaxNum = m;

                                //判断端墙布置是否该方向有连板
                                if (WallMember_temp.EJd[WallMember_temp.EWallModule[m].StJdNum].CommonWallNum == 0 && WallMember_temp.EJd[WallMember_temp.EWallModule[m].StJdNum].ShadeMemberNum == 0 && WallMember_temp.EJd[WallMember_temp.EWallModule[m].EndJdNum].CommonWallNum == 0 && WallMember_temp.EJd[WallMember_temp.EWallModule[m].EndJdNum].ShadeMemberNum == 0)
                                {
                                    Layout[m] = 0;
                                }
                                else
                                {
                                    Layout[m] = 1;
                                }
                            }
                        }

                        // Rotation is the stem's azimuth from the junction less 270, as in type 3.
                        Angle = CommonMethod.EleMath.GetAzimuth(WallMember_temp.EWallModule[MaxNum], WallMember_temp.EJd[EjNum]);

                        TheAng = 270;

                        WallType.TheAng = Angle - TheAng;

                        // The junction's column is outlined and the stem axis copied to tempLine1.
                        // These decide how the column sides map to the B and H offsets below.
                        WallMember_temp.Column[WallMember_temp.EJd[EjNum].ZuJd].GetOutline();
                        tempLine1 = new CommonBase.CMyLine();
                        tempLine1.Stx = WallMember_temp.EWallModule[MaxNum].Stx;
                        tempLine1.Sty = WallMember_temp.EWallModule[MaxNum].Sty;
                        tempLine1.Endx = WallMember_temp.EWallModule[MaxNum].Endx;
                        tempLine1.Endy = WallMember_temp.EWallModule[MaxNum].Endy;

                        // When Line2 is parallel to the stem, the stem crosses Line1 or Line3. The
                        // crossed side decides which of Line1/Line3 gives B1 and which B3, and
                        // likewise for H2/H4 from Line2/Line4.
                        if (IfParallel(WallMember_temp.Column[WallMember_temp.EJd[EjNum].ZuJd].Line2, tempLine1, 0.1))
                        {
                            if (IfCross(tempLine1, WallMember_temp.Column[WallMember_temp.EJd[EjNum].ZuJd].Line3))
                            {
                                CommonBase.CMyPoint tempPoint = new CommonBase.CMyPoint();

                                tempPoint.x = WallMember_temp.EJd[EjNum].x;
                                tempPoint.y = WallMember_temp.EJd[EjNum].y;

                                // Each offset is the node's rounded distance to a column side,
                                // less half the width of the wall along that axis, and at least 1.
                                // Example: 400 with width 200 gives 300; 80 would give -20, stored
                                // as 1.
                                int temp11 = Convert.ToInt32(GetDist(WallMember_temp.Column[WallMember_temp.EJd[EjNum].ZuJd].Line1, tempPoint));
                                WallType.B1 = temp11 - WallMember_temp.EWallModule[MidNum1].Width / 2;
                                WallType.B1 = Math.Max(1, WallType.B1);
                                temp11 = Convert.ToInt32(GetDist(WallMember_temp.Column[WallMember_temp.EJd[EjNum].ZuJd].Line3, tempPoint));
                                WallType.B3 = temp11 - WallMember_temp.EWallModule[MidNum1].Width / 2;
                                WallType.B3 = Math.Max(1, WallType.B3);

                                temp11 = Convert.ToInt32(GetDist(WallMember_temp.Column[WallMember_temp.EJd[EjNum].ZuJd].Line2, tempPoint));
                                WallType.H2 = temp11 - WallMember_temp.EWallModule[MaxNum].Width / 2;
                                WallType.H2 = Math.Max(1, WallType.H2);
                                temp11 = Convert.ToInt32(GetDist(WallMember_temp.Column[WallMember_temp.EJd[EjNum].ZuJd].Line4, tempPoint));
                                WallType.H4 = temp11 - WallMember_temp.EWallModule[MaxNum].Width / 2;
                                WallType.H4 = Math.Max(1, WallType.H4);
                            }

                            if (IfCross(tempLine1, WallMember_temp.Column[WallMember_temp.EJd[EjNum].ZuJd].Line1))
                            {
                                CommonBase.CMyPoint tempPoint = new CommonBase.CMyPoint();

                                tempPoint.x = WallMember_temp.EJd[EjNum].x;
                                tempPoint.y = WallMember_temp.EJd[EjNum].y;

                                int temp11 = Convert.ToInt32(GetDist(WallMember_temp.Column[WallMember_temp.EJd[EjNum].ZuJd].Line3, tempPoint));
                                WallType.B1 = temp11 - WallMember_temp.EWallModule[MidNum1].Width / 2;
                                WallType.B1 = Math.Max(1, WallType.B1);
                                temp11 = Convert.ToInt32(GetDist(WallMember_temp.Column[WallMember_temp.EJd[EjNum].ZuJd].Line1, tempPoint));
                                WallType.B3 = temp11 - WallMember_temp.EWallModule[MidNum1].Width / 2;
                                WallType.B3 = Math.Max(1, WallType.B3);

                                temp11 = Convert.ToInt32(GetDist(WallMember_temp.Column[WallMember_temp.EJd[EjNum].ZuJd].Line4, tempPoint));
                                WallType.H2 = temp11 - WallMember_temp.EWallModule[MaxNum].Width / 2;
                                WallType.H2 = Math.Max(1, WallType.H2);
                                temp11 = Convert.ToInt32(GetDist(WallMember_temp.Column[WallMember_temp.EJd[EjNum].ZuJd].Line2, tempPoint));
                                WallType.H4 = temp11 - WallMember_temp.EWallModule[MaxNum].Width / 2;
                                WallType.H4 = Math.Max(1, WallType.H4);
                            }

                        }

                        // Same four offsets when Line1 is parallel to the stem, with the side
                        // roles rotated.
                        if (IfParallel(WallMember_temp.Column[WallMember_temp.EJd[EjNum].ZuJd].Line1, tempLine1, 0.1))
                        {
                            if (IfCross(tempLine1, WallMember_temp.Column[WallMember_temp.EJd[EjNum].ZuJd].Line2))
                            {
                                CommonBase.CMyPoint tempPoint = new CommonBase.CMyPoint();

                                tempPoint.x = WallMember_temp.EJd[EjNum].x;
                                tempPoint.y = WallMember_temp.EJd[EjNum].y;

                                int temp11 = Convert.ToInt32(GetDist(WallMember_temp.Column[WallMember_temp.EJd[EjNum].ZuJd].Line4, tempPoint));
                                WallType.B1 = temp11 - WallMember_temp.EWallModule[MidNum1].Width / 2;
                                WallType.B1 = Math.Max(1, WallType.B1);
                                temp11 = Convert.ToInt32(GetDist(WallMember_temp.Column[WallMember_temp.EJd[EjNum].ZuJd].Line2, tempPoint));
                                WallType.B3 = temp11 - WallMember_temp.EWallModule[MidNum1].Width / 2;
                                WallType.B3 = Math.Max(1, WallType.B3);

                                temp11 = Convert.ToInt32(GetDist(WallMember_temp.Column[WallMember_temp.EJd[EjNum].ZuJd].Line1, tempPoint));
                                WallType.H2 = temp11 - WallMember_temp.EWallModule[MaxNum].Width / 2;
                                WallType.H2 = Math.Max(1, WallType.H2);
                                temp11 = Convert.ToInt32(GetDist(WallMember_temp.Column[WallMember_temp.EJd[EjNum].ZuJd].Line3, tempPoint));
                                WallType.H4 = temp11 - WallMember_temp.EWallModule[MaxNum].Width / 2;
                                WallType.H4 = Math.Max(1, WallType.H4);
                            }

                            if (IfCross(tempLine1, WallMember_temp.Column[WallMember_temp.EJd[EjNum].ZuJd].Line4))
                            {
                                CommonBase.CMyPoint tempPoint = new CommonBase.CMyPoint();

                                tempPoint.x = WallMember_temp.EJd[EjNum].x;
                                tempPoint.y = WallMember_temp.EJd[EjNum].y;

                                int temp11 = Convert.ToInt32(GetDist(WallMember_temp.Column[WallMember_temp.EJd[EjNum].ZuJd].Line2, tempPoint));
                                WallType.B1 = temp11 - WallMember_temp.EWallModule[MidNum1].Width / 2;
                                WallType.B1 = Math.Max(1, WallType.B1);
                                temp11 = Convert.ToInt32(GetDist(WallMember_temp.Column[WallMember_temp.EJd[EjNum].ZuJd].Line4, tempPoint));
                                WallType.B3 = temp11 - WallMember_temp.EWallModule[MidNum1].Width / 2;
                                WallType.B3 = Math.Max(1, WallType.B3);

                                temp11 = Convert.ToInt32(GetDist(WallMember_temp.Column[WallMember_temp.EJd[EjNum].ZuJd].Line3, tempPoint));
                                WallType.H2 = temp11 - WallMember_temp.EWallModule[MaxNum].Width / 2;
                                WallType.H2 = Math.Max(1, WallType.H2);
                                temp11 = Convert.ToInt32(GetDist(WallMember_temp.Column[WallMember_temp.EJd[EjNum].ZuJd].Line1, tempPoint));
                                WallType.H4 = temp11 - WallMember_temp.EWallModule[MaxNum].Width / 2;
                                WallType.H4 = Math.Max(1, WallType.H4);
                            }
                        }

                        // H3 is the stem width, B2 the through-wall width, and B4 the stem length
                        // less half the through-wall width and less B3. Example: 1500 - 100 - 300
                        // = 1100.
                        WallType.H3 = WallMember_temp.EWallModule[MaxNum].Width;
                        WallType.B4 = Convert.ToInt32(WallMember_temp.EWallModule[MaxNum].GetWallLong() - WallMember_temp.EWallModule[MidNum1].Width / 2) - WallType.B3;
                        WallType.B2 = WallMember_temp.EWallModule[MidNum1].Width;
                        WallType.ifLink_D = Layout[MaxNum];

                        // MidNum1's azimuth from the junction is compared with the normalised
                        // rotation to see whether MidNum1 is the right-hand leg.
                        Angle = CommonMethod.EleMath.GetAzimuth(WallMember_temp.EWallModule[MidNum1], WallMember_temp.EJd[EjNum]);

                        if (WallType.TheAng >= -0.1)
                        {
                            TheAng = WallType.TheAng;
                        }
                        else
                        {
                            TheAng = 360 + WallType.TheAng;
                        }

                        if (Math.Abs(Angle - TheAng) <= 2)
                        {
                            // H5 and H1 are each through-module length less the column offset on
                            // that side (H4 or H2) less half the stem width, and at least 1.
                            // Example: 1200 - 300 - 100 = 800.
                            WallType.H5 = Convert.ToInt32(WallMember_temp.EWallModule[MidNum1].GetWallLong()) - WallType.H4 - WallType.H3 / 2;
                            WallType.H5 = Math.Max(1, WallType.H5);
                            WallType.H1 = Convert.ToInt32(WallMember_temp.EWallModule[MidNum2].GetWallLong()) - WallType.H2 - WallType.H3 / 2;
                            WallType.H1 = Math.Max(1, WallType.H1);

                            WallType.ifLink_R = Layout[MidNum1];
                            WallType.ifLink_L = Layout[MidNum2];

                            // Most ids here depend on a dimension exceeding 10. The same ids go to
                            // the right-hand and left-hand modules whichever of MidNum1 and
                            // MidNum2 they are.
                            if (wall_001001.boo_Num3)
                            {
                                //判断端墙是否应绘制
                                if (WallType.H5 > 10)
                                {
                                    Floor_Rev[i].WallMember_Rev[j].EWallModule[MidNum1].EdgeList1.Add(28);
                                }

                                //判断端墙是否应绘制
                                if (WallType.H4 > 10)
                                {
                                    Floor_Rev[i].WallMember_Rev[j].EWallModule[MidNum1].EdgeList1.Add(33);
                                }

                                Floor_Rev[i].WallMember_Rev[j].EWallModule[MidNum2].EdgeList1.Add(31);

                                //判断端墙是否应绘制
                                if (WallType.H1 > 10)
                                {
                                    Floor_Rev[i].WallMember_Rev[j].EWallModule[MidNum2].EdgeList1.Add(37);
                                }

                                //判断端墙是否应绘制
                                if (WallType.H2 > 10)
                                {
                                    Floor_Rev[i].WallMember_Rev[j].EWallModule[MidNum2].EdgeList1.Add(34);
                                }

                                Floor_Rev[i].WallMember_Rev[j].EWallModule[MidNum1].EdgeList2.Add(30);

                                //判断端墙是否应绘制
                                if (WallType.B4 > 10)
                                {
                                    Floor_Rev[i].WallMember_Rev[j].EWallModule[MaxNum].EdgeList1.Add(32);
                                }

                                //判断端墙是否应绘制
                                if (WallType.B3 > 10)
                                {
                                    Floor_Rev[i].WallMember_Rev[j].EWallModule[MaxNum].EdgeList1.Add(35);
                                }

                                Floor_Rev[i].WallMember_Rev[j].EWallModule[MaxNum].EdgeList1.Add(29);

                                Floor_Rev[i].WallMember_Rev[j].EWallModule[MaxNum].EdgeList2.Add(27);

                                //判断端墙是否应绘制
                                if (WallType.B1 > 10)
                                {
                                    Floor_Rev[i].WallMember_Rev[j].EWallModule[MaxNum].EdgeList1.Add(36);
                                }
                            }
                            else
                            {
                                //判断端墙是否应绘制
                                if (WallType.H5 > 10)
                                {
                                    Floor_Rev[i].WallMember_Rev[j].EWallModule[MidNum1].EdgeList1.Add(55);
                                }

                                //判断端墙是否应绘制
                                if (WallType.H4 > 10)
                                {
                                    Floor_Rev[i].WallMember_Rev[j].EWallModule[MidNum1].EdgeList1.Add(27);
                                }

                                Floor_Rev[i].WallMember_Rev[j].EWallModule[MidNum2].EdgeList1.Add(20);

                                //判断端墙是否应绘制
                                if (WallType.H1 > 10)
                                {
                                    Floor_Rev[i].WallMember_Rev[j].EWallModule[MidNum2].EdgeList1.Add(54);
                                }

                                //判断端墙是否应绘制
                                if (WallType.H2 > 10)
                                {
                                    Floor_Rev[i].WallMember_Rev[j].EWallModule[MidNum2].EdgeList1.Add(26);
                                }

                                Floor_Rev[i].WallMember_Rev[j].EWallModule[MidNum1].EdgeList2.Add(19);

                                //判断端墙是否应绘制
                                if (WallType.B4 > 10)
                                {
                                    Floor_Rev[i].WallMember_Rev[j].EWallModule[MaxNum].EdgeList1.Add(56);
                                }

                                //判断端墙是否应绘制
                                if (WallType.B3 > 10)
                                {
                                    Floor_Rev[i].WallMember_Rev[j].EWallModule[MaxNum].EdgeList1.Add(29);
                                }

                                Floor_Rev[i].WallMember_Rev[j].EWallModule[MaxNum].EdgeList1.Add(22);

                                Floor_Rev[i].WallMember_Rev[j].EWallModule[MaxNum].EdgeList2.Add(21);

                                //判断端墙是否应绘制
                                if (WallType.B1 > 10)
                                {
                                    Floor_Rev[i].WallMember_Rev[j].EWallModule[MaxNum].EdgeList1.Add(28);
                                }
                            }

                        }
                        else
                        {
                            // Other orientation: MidNum2 is the right-hand leg, so lengths, flags
                            // and ids swap between MidNum1 and MidNum2 while MaxNum's ids stay the
                            // same.
                            WallType.H5 = Convert.ToInt32(WallMember_temp.EWallModule[MidNum2].GetWallLong()) - WallType.H4 - WallType.H3 / 2;
                            WallType.H5 = Math.Max(1, WallType.H5);
                            WallType.H1 = Convert.ToInt32(WallMember_temp.EWallModule[MidNum1].GetWallLong()) - WallType.H2 - WallType.H3 / 2;
                            WallType.H1 = Math.Max(1, WallType.H1);

                            WallType.ifLink_R = Layout[MidNum2];
                            WallType.ifLink_L = Layout[MidNum1];

                            if (wall_001001.boo_Num3)
                            {
                                //判断端墙是否应绘制
                                if (WallType.H5 > 10)
                                {
                                    Floor_Rev[i].WallMember_Rev[j].EWallModule[MidNum2].EdgeList1.Add(28);
                                }

                                //判断端墙是否应绘制
                                if (WallType.H4 > 10)
                                {
                                    Floor_Rev[i].WallMember_Rev[j].EWallModule[MidNum2].EdgeList1.Add(33);
                                }

                                Floor_Rev[i].WallMember_Rev[j].EWallModule[MidNum2].EdgeList1.Add(31);

                                //判断端墙是否应绘制
                                if (WallType.H1 > 10)
                                {
                                    Floor_Rev[i].WallMember_Rev[j].EWallModule[MidNum1].EdgeList1.Add(37);
                                }

                                //判断端墙是否应绘制
                                if (WallType.H2 > 10)
                                {
                                    Floor_Rev[i].WallMember_Rev[j].EWallModule[MidNum1].EdgeList1.Add(34);
                                }

                                Floor_Rev[i].WallMember_Rev[j].EWallModule[MidNum1].EdgeList2.Add(30);

                                //判断端墙是否应绘制
                                if (WallType.B4 > 10)
                                {
                                    Floor_Rev[i].WallMember_Rev[j].EWallModule[MaxNum].EdgeList1.Add(32);
                                }

                                //判断端墙是否应绘制
                                if (WallType.B3 > 10)
                                {
                                    Floor_Rev[i].WallMember_Rev[j].EWallModule[MaxNum].EdgeList1.Add(35);
                                }

                                Floor_Rev[i].WallMember_Rev[j].EWallModule[MaxNum].EdgeList1.Add(29);

                                Floor_Rev[i].WallMember_Rev[j].EWallModule[MaxNum].EdgeList2.Add(27);

                                //判断端墙是否应绘制
                                if (WallType.B1 > 10)
                                {
                                    Floor_Rev[i].WallMember_Rev[j].EWallModule[MaxNum].EdgeList1.Add(36);
                                }
                            }
                            else
                            {
                                //判断端墙是否应绘制
                                if (WallType.H5 > 10)
                                {
                                    Floor_Rev[i].WallMember_Rev[j].EWallModule[MidNum2].EdgeList1.Add(55);
                                }

                                //判断端墙是否应绘制
                                if (WallType.H4 > 10)
                                {
                                    Floor_Rev[i].WallMember_Rev[j].EWallModule[MidNum2].EdgeList1.Add(27);
                                }

                                Floor_Rev[i].WallMember_Rev[j].EWallModule[MidNum2].EdgeList1.Add(20);

                                //判断端墙是否应绘制
                                if (WallType.H1 > 10)
                                {
                                    Floor_Rev[i].WallMember_Rev[j].EWallModule[MidNum1].EdgeList1.Add(54);
                                }

                                //判断端墙是否应绘制
                                if (WallType.H2 > 10)
                                {
                                    Floor_Rev[i].WallMember_Rev[j].EWallModule[MidNum1].EdgeList1.Add(26);
                                }

                                Floor_Rev[i].WallMember_Rev[j].EWallModule[MidNum1].EdgeList2.Add(19);

                                //判断端墙是否应绘制
                                if (WallType.B4 > 10)
                                {
                                    Floor_Rev[i].WallMember_Rev[j].EWallModule[MaxNum].EdgeList1.Add(56);
                                }

                                //判断端墙是否应绘制
                                if (WallType.B3 > 10)
                                {
                                    Floor_Rev[i].WallMember_Rev[j].EWallModule[MaxNum].EdgeList1.Add(29);
                                }

                                Floor_Rev[i].WallMember_Rev[j].EWallModule[MaxNum].EdgeList1.Add(22);

                                Floor_Rev[i].WallMember_Rev[j].EWallModule[MaxNum].EdgeList2.Add(21);

                                //判断端墙是否应绘制
                                if (WallType.B1 > 10)
                                {
                                    Floor_Rev[i].WallMember_Rev[j].EWallModule[MaxNum].EdgeList1.Add(28);
                                }
                            }
                        }
                    }

                    //7.XJJ-LWZ-YZ
                    if (WallType.TypeCode == 7)
                    {
                        // EjNum becomes the corner node, which test 7 required to carry the
                        // column. Layout holds one link flag per module (slots 1 and 2) taken from
                        // their free ends.
                        int EjNum = 0;
                        double TheAng;

                        int[] Layout = new int[3];

                        for (int m = 1; m <= WallMember_temp.TotalEdgeJd; m++)
                        {
                            if (WallMember_temp.EJd[m].EdgeWallNum == 1)
                            {
                                //判断端墙布置是否该方向有连板
                                if (WallMember_temp.EJd[m].CommonWallNum == 0 && WallMember_temp.EJd[m].ShadeMemberNum == 0)
                                {
                                    Layout[WallMember_temp.EJd[m].EdgeWall[0]] = 0;
                                }
                                else
                                {
                                    Layout[WallMember_temp.EJd[m].EdgeWall[0]] = 1;
                                }
                            }
                        }

                        for (int m = 1; m <= WallMember_temp.TotalEdgeJd; m++)
                        {
                            // The corner gives the insertion point, and the rotation is built from
                            // the bisector of the two legs with reference 315, exactly as in type
                            // 1.
                            if (WallMember_temp.EJd[m].EdgeWallNum == 2)
                            {
                                EjNum = m;

                                WallType.LocPt.x = WallMember_temp.EJd[m].x;
                                WallType.LocPt.y = WallMember_temp.EJd[m].y;

                                CommonBase.CMyPoint LocP3 = new CommonBase.CMyPoint();
                                CommonBase.CMyPoint LocP1 = new CommonBase.CMyPoint();
                                CommonBase.CMyPoint LocP2 = new CommonBase.CMyPoint();

                                LocP1 = CommonMethod.EleMath.GetPoint(WallMember_temp.EWallModule[1], WallMember_temp.EJd[m], 50);
                                LocP2 = CommonMethod.EleMath.GetPoint(WallMember_temp.EWallModule[2], WallMember_temp.EJd[m], 50);
                                LocP3.x = (LocP1.x + LocP2.x) / 2;
                                LocP3.y = (LocP1.y + LocP2.y) / 2;

                                double Angle = CommonBase.MathCal.GetAzimuth(new CommonBase.CMyLine { Stx = WallType.LocPt.x,    Sty = WallType.LocPt.y,
                                                                                                      Endx = LocP3.x,           Endy = LocP3.y                  }, WallType.LocPt);

                                double TheAng1 = 315;

                                WallType.TheAng = Angle - TheAng1;

                                Angle = CommonMethod.EleMath.GetAzimuth(WallMember_temp.EWallModule[1], WallMember_temp.EJd[m]);

                                // Same normalisation as elsewhere, so -270 compares as 90.
                                if (WallType.TheAng >= -0.1)
                                {
                                    TheAng = WallType.TheAng;
                                }
                                else
                                {
                                    TheAng = 360 + WallType.TheAng;
                                }

                                // If module 1 runs along the normalised rotation within 2, module
                                // 1 is the H-side wall and module 2 the B-side wall; the else
                                // branch swaps them. H1 is fixed at 1 in both branches.
                                if (Math.Abs(Angle - TheAng) <= 2)
                                {
                                    WallType.H1 = 1;


                                    WallType.ifLink_L = 0;

                                    // The column at the corner is outlined and module 1's axis
                                    // copied, to find which column side is parallel to it.
                                    WallMember_temp.Column[WallMember_temp.EJd[EjNum].ZuJd].GetOutline();

                                    CommonBase.CMyLine line_temp = new CommonBase.CMyLine();
                                    line_temp.Stx = WallMember_temp.EWallModule[1].Stx;
                                    line_temp.Sty = WallMember_temp.EWallModule[1].Sty;
                                    line_temp.Endx = WallMember_temp.EWallModule[1].Endx;
                                    line_temp.Endy = WallMember_temp.EWallModule[1].Endy;

                                    // Line1 parallel to module 1: if module 1 crosses Line4, H2/H4
                                    // come from Line2/Line4, otherwise from Line4/Line2. B1/B3
                                    // likewise come from Line1/Line3 or the reverse, each less
                                    // half the other wall's width and at least 1.
                                    if (IfParallel(WallMember_temp.Column[WallMember_temp.EJd[EjNum].ZuJd].Line1, line_temp, 0.1))
                                    {
                                        if (IfCross(line_temp, WallMember_temp.Column[WallMember_temp.EJd[EjNum].ZuJd].Line4))
                                        {
                                            CommonBase.CMyPoint tempPoint = new CommonBase.CMyPoint();

                                            tempPoint.x = WallMember_temp.EJd[EjNum].x;
                                            tempPoint.y = WallMember_temp.EJd[EjNum].y;

                                            // Example: a distance of 350 to Line2 with module 2
                                            // 200 wide gives H2 = 350 - 100 = 250.
                                            int temp11 = Convert.ToInt32(GetDist(WallMember_temp.Column[WallMember_temp.EJd[EjNum].ZuJd].Line2, tempPoint));
                                            WallType.H2 = temp11 - WallMember_temp.EWallModule[2].Width / 2;
                                            WallType.H2 = Math.Max(WallType.H2, 1);
                                            temp11 = Convert.ToInt32(GetDist(WallMember_temp.Column[WallMember_temp.EJd[EjNum].ZuJd].Line4, tempPoint));
                                            WallType.H4 = temp11 - WallMember_temp.EWallModule[2].Width / 2;
                                            WallType.H4 = Math.Max(WallType.H4, 1);


                                            temp11 = Convert.ToInt32(GetDist(WallMember_temp.Column[WallMember_temp.EJd[EjNum].ZuJd].Line1, tempPoint));
                                            WallType.B1 = temp11 - WallMember_temp.EWallModule[1].Width / 2;
                                            WallType.B1 = Math.Max(WallType.B1, 1);
                                            temp11 = Convert.ToInt32(GetDist(WallMember_temp.Column[WallMember_temp.EJd[EjNum].ZuJd].Line3, tempPoint));
                                            WallType.B3 = temp11 - WallMember_temp.EWallModule[1].Width / 2;
                                            WallType.B3 = Math.Max(WallType.B3, 1);
                                        }
                                        else
                                        {
                                            CommonBase.CMyPoint tempPoint = new CommonBase.CMyPoint();

                                            tempPoint.x = WallMember_temp.EJd[EjNum].x;
                                            tempPoint.y = WallMember_temp.EJd[EjNum].y;

                                            int temp11 = Convert.ToInt32(GetDist(WallMember_temp.Column[WallMember_temp.EJd[EjNum].ZuJd].Line4, tempPoint));
                                            WallType.H2 = temp11 - WallMember_temp.EWallModule[2].Width / 2;
                                            WallType.H2 = Math.Max(WallType.H2, 1);
                                            temp11 = Convert.ToInt32(GetDist(WallMember_temp.Column[WallMember_temp.EJd[EjNum].ZuJd].Line2, tempPoint));
                                            WallType.H4 = temp11 - WallMember_temp.EWallModule[2].Width / 2;
                                            WallType.H4 = Math.Max(WallType.H4, 1);


                                            temp11 = Convert.ToInt32(GetDist(WallMember_temp.Column[WallMember_temp.EJd[EjNum].ZuJd].Line3, tempPoint));
                                            WallType.B1 = temp11 - WallMember_temp.EWallModule[1].Width / 2;
                                            WallType.B1 = Math.Max(WallType.B1, 1);
                                            temp11 = Convert.ToInt32(GetDist(WallMember_temp.Column[WallMember_temp.EJd[EjNum].ZuJd].Line1, tempPoint));
                                            WallType.B3 = temp11 - WallMember_temp.EWallModule[1].Width / 2;
                                            WallType.B3 = Math.Max(WallType.B3, 1);
                                        }
                                    }

                                    // Line2 parallel to module 1: the same four offsets with the
                                    // sides rotated, decided by whether module 1 crosses Line3.
                                    if (IfParallel(WallMember_temp.Column[WallMember_temp.EJd[EjNum].ZuJd].Line2, line_temp, 0.1))
                                    {
                                        if (IfCross(line_temp, WallMember_temp.Column[WallMember_temp.EJd[EjNum].ZuJd].Line3))
                                        {
                                            CommonBase.CMyPoint tempPoint = new CommonBase.CMyPoint();

                                            tempPoint.x = WallMember_temp.EJd[EjNum].x;
                                            tempPoint.y = WallMember_temp.EJd[EjNum].y;

                                            int temp11 = Convert.ToInt32(GetDist(WallMember_temp.Column[WallMember_temp.EJd[EjNum].ZuJd].Line1, tempPoint));
                                            WallType.H2 = temp11 - WallMember_temp.EWallModule[2].Width / 2;
                                            WallType.H2 = Math.Max(WallType.H2, 1);
                                            temp11 = Convert.ToInt32(GetDist(WallMember_temp.Column[WallMember_temp.EJd[EjNum].ZuJd].Line3, tempPoint));
                                            WallType.H4 = temp11 - WallMember_temp.EWallModule[2].Width / 2;
                                            WallType.H4 = Math.Max(WallType.H4, 1);


                                            temp11 = Convert.ToInt32(GetDist(WallMember_temp.Column[WallMember_temp.EJd[EjNum].ZuJd].Line4, tempPoint));
                                            WallType.B1 = temp11 - WallMember_temp.EWallModule[1].Width / 2;
                                            WallType.B1 = Math.Max(WallType.B1, 1);
                                            temp11 = Convert.ToInt32(GetDist(WallMember_temp.Column[WallMember_temp.EJd[EjNum].ZuJd].Line2, tempPoint));
                                            WallType.B3 = temp11 - WallMember_temp.EWallModule[1].Width / 2;
                                            WallType.B3 = Math.Max(WallType.B3, 1);
                                        }
                                        else
                                        {
                                            CommonBase.CMyPoint tempPoint = new CommonBase.CMyPoint();

                                            tempPoint.x = WallMember_temp.EJd[EjNum].x;
                                            tempPoint.y = WallMember_temp.EJd[EjNum].y;

                                            int temp11 = Convert.ToInt32(GetDist(WallMember_temp.Column[WallMember_temp.EJd[EjNum].ZuJd].Line3, tempPoint));
                                            WallType.H2 = temp11 - WallMember_temp.EWallModule[2].Width / 2;
                                            WallType.H2 = Math.Max(WallType.H2, 1);
                                            temp11 = Convert.ToInt32(GetDist(WallMember_temp.Column[WallMember_temp.EJd[EjNum].ZuJd].Line1, tempPoint));
                                            WallType.H4 = temp11 - WallMember_temp.EWallModule[2].Width / 2;
                                            WallType.H4 = Math.Max(WallType.H4, 1);


                                            temp11 = Convert.ToInt32(GetDist(WallMember_temp.Column[WallMember_temp.EJd[EjNum].ZuJd].Line2, tempPoint));
                                            WallType.B1 = temp11 - WallMember_temp.EWallModule[1].Width / 2;
                                            WallType.B1 = Math.Max(WallType.B1, 1);
                                            temp11 = Convert.ToInt32(GetDist(WallMember_temp.Column[WallMember_temp.EJd[EjNum].ZuJd].Line4, tempPoint));
                                            WallType.B3 = temp11 - WallMember_temp.EWallModule[1].Width / 2;
                                            WallType.B3 = Math.Max(WallType.B3, 1);
                                        }
                                    }

                                    // H3 is module 2's width, and H5 module 1's length less half
                                    // of module 2's width less H4, at least 1. B2 and B4 follow
                                    // the same pattern for module 2. Example: 1400 - 100 - 250 =
                                    // 1050.
                                    WallType.H3 = WallMember_temp.EWallModule[2].Width;
                                    WallType.H3 = Math.Max(WallType.H3, 1);
                                    WallType.H5 = Convert.ToInt32(WallMember_temp.EWallModule[1].GetWallLong()) - WallMember_temp.EWallModule[2].Width / 2 - WallType.H4;
                                    WallType.H5 = Math.Max(WallType.H5, 1);

                                    WallType.ifLink_R = Layout[1];

                                    WallType.B2 = WallMember_temp.EWallModule[1].Width;
                                    WallType.B2 = Math.Max(WallType.B2, 1);
                                    WallType.B4 = Convert.ToInt32(WallMember_temp.EWallModule[2].GetWallLong()) - WallMember_temp.EWallModule[1].Width / 2 - WallType.B3;
                                    WallType.B4 = Math.Max(WallType.B4, 1);

                                    WallType.ifLink_D = Layout[2];

                                    // For each wall one of two ids is appended depending on
                                    // whether a column offset exceeds 10, and an extra id is
                                    // appended when both offsets on that wall do.
                                    if (wall_001001.boo_Num3)
                                    {
                                        Floor_Rev[i].WallMember_Rev[j].EWallModule[1].EdgeList1.Add(28);

                                        if (WallType.H4 > 10)
                                        {
                                            Floor_Rev[i].WallMember_Rev[j].EWallModule[1].EdgeList1.Add(33);
                                        }
                                        else
                                        {
                                            Floor_Rev[i].WallMember_Rev[j].EWallModule[1].EdgeList1.Add(31);
                                        }

                                        if (WallType.H2 > 10)
                                        {
                                            Floor_Rev[i].WallMember_Rev[j].EWallModule[1].EdgeList1.Add(34);
                                        }
                                        else
                                        {
                                            Floor_Rev[i].WallMember_Rev[j].EWallModule[1].EdgeList1.Add(30);
                                        }

                                        if (WallType.H2 > 10 && WallType.H4 > 10)
                                        {
                                            Floor_Rev[i].WallMember_Rev[j].EWallModule[1].EdgeList1.Add(30);
                                        }

                                        Floor_Rev[i].WallMember_Rev[j].EWallModule[2].EdgeList1.Add(32);

                                        if (WallType.B3 > 10)
                                        {
                                            Floor_Rev[i].WallMember_Rev[j].EWallModule[2].EdgeList1.Add(35);
                                        }
                                        else
                                        {
                                            Floor_Rev[i].WallMember_Rev[j].EWallModule[2].EdgeList1.Add(29);
                                        }

                                        if (WallType.B1 > 10)
                                        {
                                            Floor_Rev[i].WallMember_Rev[j].EWallModule[2].EdgeList1.Add(36);
                                        }
                                        else
                                        {
                                            Floor_Rev[i].WallMember_Rev[j].EWallModule[2].EdgeList1.Add(27);
                                        }

                                        if (WallType.B1 > 10 && WallType.B3 > 10)
                                        {
                                            Floor_Rev[i].WallMember_Rev[j].EWallModule[2].EdgeList1.Add(27);
                                        }
                                    }
                                    else
                                    {
                                        Floor_Rev[i].WallMember_Rev[j].EWallModule[1].EdgeList1.Add(55);

                                        if (WallType.H4 > 10)
                                        {
                                            Floor_Rev[i].WallMember_Rev[j].EWallModule[1].EdgeList1.Add(27);
                                        }
                                        else
                                        {
                                            Floor_Rev[i].WallMember_Rev[j].EWallModule[1].EdgeList1.Add(20);
                                        }

                                        if (WallType.H2 > 10)
                                        {
                                            Floor_Rev[i].WallMember_Rev[j].EWallModule[1].EdgeList1.Add(26);
                                        }
                                        else
                                        {
                                            Floor_Rev[i].WallMember_Rev[j].EWallModule[1].EdgeList1.Add(19);
                                        }

                                        if (WallType.H2 > 10 && WallType.H4 > 10)
                                        {
                                            Floor_Rev[i].WallMember_Rev[j].EWallModule[1].EdgeList1.Add(19);
                                        }

                                        Floor_Rev[i].WallMember_Rev[j].EWallModule[2].EdgeList1.Add(56);

                                        if (WallType.B3 > 10)
                                        {
                                            Floor_Rev[i].WallMember_Rev[j].EWallModule[2].EdgeList1.Add(29);
                                        }
                                        else
                                        {
                                            Floor_Rev[i].WallMember_Rev[j].EWallModule[2].EdgeList1.Add(22);
                                        }

                                        if (WallType.B1 > 10)
                                        {
                                            Floor_Rev[i].WallMember_Rev[j].EWallModule[2].EdgeList1.Add(28);
                                        }
                                        else
                                        {
                                            Floor_Rev[i].WallMember_Rev[j].EWallModule[2].EdgeList1.Add(21);
                                        }

                                        if (WallType.B1 > 10 && WallType.B3 > 10)
                                        {
                                            Floor_Rev[i].WallMember_Rev[j].EWallModule[2].EdgeList1.Add(21);
                                        }

                                    }
                                }
                                else
                                {
                                    // Module 2 is the H-side wall here. Every measurement and id
                                    // assignment above is repeated with modules 1 and 2 exchanged.
                                    WallType.H1 = 1;
                                    WallMember_temp.Column[WallMember_temp.EJd[EjNum].ZuJd].GetOutline();

                                    CommonBase.CMyLine line_temp = new CommonBase.CMyLine();
                                    line_temp.Stx = WallMember_temp.EWallModule[2].Stx;
                                    line_temp.Sty = WallMember_temp.EWallModule[2].Sty;
                                    line_temp.Endx = WallMember_temp.EWallModule[2].Endx;
                                    line_temp.Endy = WallMember_temp.EWallModule[2].Endy;

                                    if (IfParallel(WallMember_temp.Column[WallMember_temp.EJd[EjNum].ZuJd].Line1, line_temp, 0.1))
                                    {
                                        if (IfCross(line_temp, WallMember_temp.Column[WallMember_temp.EJd[EjNum].ZuJd].Line4))
                                        {
                                            CommonBase.CMyPoint tempPoint = new CommonBase.CMyPoint();

                                            tempPoint.x = WallMember_temp.EJd[EjNum].x;
                                            tempPoint.y = WallMember_temp.EJd[EjNum].y;

                                            int temp11 = Convert.ToInt32(GetDist(WallMember_temp.Column[WallMember_temp.EJd[EjNum].ZuJd].Line2, tempPoint));
                                            WallType.H2 = temp11 - WallMember_temp.EWallModule[1].Width / 2;
                                            WallType.H2 = Math.Max(WallType.H2, 1);
                                            temp11 = Convert.ToInt32(GetDist(WallMember_temp.Column[WallMember_temp.EJd[EjNum].ZuJd].Line4, tempPoint));
                                            WallType.H4 = temp11 - WallMember_temp.EWallModule[1].Width / 2;
                                            WallType.H4 = Math.Max(WallType.H4, 1);


                                            temp11 = Convert.ToInt32(GetDist(WallMember_temp.Column[WallMember_temp.EJd[EjNum].ZuJd].Line1, tempPoint));
                                            WallType.B1 = temp11 - WallMember_temp.EWallModule[2].Width / 2;
                                            WallType.B1 = Math.Max(WallType.B1, 1);
                                            temp11 = Convert.ToInt32(GetDist(WallMember_temp.Column[WallMember_temp.EJd[EjNum].ZuJd].Line3, tempPoint));
                                            WallType.B3 = temp11 - WallMember_temp.EWallModule[2].Width / 2;
                                            WallType.B3 = Math.Max(WallType.B3, 1);
                                        }
                                        else
                                        {
                                            CommonBase.CMyPoint tempPoint = new CommonBase.CMyPoint();

                                            tempPoint.x = WallMember_temp.EJd[EjNum].x;
                                            tempPoint.y = WallMember_temp.EJd[EjNum].y;

                                            int temp11 = Convert.ToInt32(GetDist(WallMember_temp.Column[WallMember_temp.EJd[EjNum].ZuJd].Line4, tempPoint));
                                            WallType.H2 = temp11 - WallMember_temp.EWallModule[1].Width / 2;
                                            WallType.H2 = Math.Max(WallType.H2, 1);
                                            temp11 = Convert.ToInt32(GetDist(WallMember_temp.Column[WallMember_temp.EJd[EjNum].ZuJd].Line2, tempPoint));
                                            WallType.H4 = temp11 - WallMember_temp.EWallModule[1].Width / 2;
                                            WallType.H4 = Math.Max(WallType.H4, 1);


                                            temp11 = Convert.ToInt32(GetDist(WallMember_temp.Column[WallMember_temp.EJd[EjNum].ZuJd].Line3, tempPoint));
                                            WallType.B1 = temp11 - WallMember_temp.EWallModule[2].Width / 2;
                                            WallType.B1 = Math.Max(WallType.B1, 1);
                                            temp11 = Convert.ToInt32(GetDist(WallMember_temp.Column[WallMember_temp.EJd[EjNum].ZuJd].Line1, tempPoint));
                                            WallType.B3 = temp11 - WallMember_temp.EWallModule[2].Width / 2;
                                            WallType.B3 = Math.Max(WallType.B3, 1);
                                        }
                                    }

                                    if (IfParallel(WallMember_temp.Column[WallMember_temp.EJd[EjNum].ZuJd].Line2, line_temp, 0.1))
                                    {
                                        if (IfCross(line_temp, WallMember_temp.Column[WallMember_temp.EJd[EjNum].ZuJd].Line3))
                                        {
                                            CommonBase.CMyPoint tempPoint = new CommonBase.CMyPoint();

                                            tempPoint.x = WallMember_temp.EJd[EjNum].x;
                                            tempPoint.y = WallMember_temp.EJd[EjNum].y;

                                            int temp11 = Convert.ToInt32(GetDist(WallMember_temp.Column[WallMember_temp.EJd[EjNum].ZuJd].Line1, tempPoint));
                                            WallType.H2 = temp11 - WallMember_temp.EWallModule[1].Width / 2;
                                            WallType.H2 = Math.Max(WallType.H2, 1);
                                            temp11 = Convert.ToInt32(GetDist(WallMember_temp.Column[WallMember_temp.EJd[EjNum].ZuJd].Line3, tempPoint));
                                            WallType.H4 = temp11 - WallMember_temp.EWallModule[1].Width / 2;
                                            WallType.H4 = Math.Max(WallType.H4, 1);


                                            temp11 = Convert.ToInt32(GetDist(WallMember_temp.Column[WallMember_temp.EJd[EjNum].ZuJd].Line4, tempPoint));
                                            WallType.B1 = temp11 - WallMember_temp.EWallModule[2].Width / 2;
                                            WallType.B1 = Math.Max(WallType.B1, 1);
                                            temp11 = Convert.ToInt32(GetDist(WallMember_temp.Column[WallMember_temp.EJd[EjNum].ZuJd].Line2, tempPoint));
                                            WallType.B3 = temp11 - WallMember_temp.EWallModule[2].Width / 2;
                                            WallType.B3 = Math.Max(WallType.B3, 1);
                                        }
                                        else
                                        {
                                            CommonBase.CMyPoint tempPoint = new CommonBase.CMyPoint();

                                            tempPoint.x = WallMember_temp.EJd[EjNum].x;
                                            tempPoint.y = WallMember_temp.EJd[EjNum].y;

                                            int temp11 = Convert.ToInt32(GetDist(WallMember_temp.Column[WallMember_temp.EJd[EjNum].ZuJd].Line3, tempPoint));
                                            WallType.H2 = temp11 - WallMember_temp.EWallModule[1].Width / 2;
                                            WallType.H2 = Math.Max(WallType.H2, 1);
                                            temp11 = Convert.ToInt32(GetDist(WallMember_temp.Column[WallMember_temp.EJd[EjNum].ZuJd].Line1, tempPoint));
                                            WallType.H4 = temp11 - WallMember_temp.EWallModule[1].Width / 2;
                                            WallType.H4 = Math.Max(WallType.H4, 1);


                                            temp11 = Convert.ToInt32(GetDist(WallMember_temp.Column[WallMember_temp.EJd[EjNum].ZuJd].Line2, tempPoint));
                                            WallType.B1 = temp11 - WallMember_temp.EWallModule[2].Width / 2;
                                            WallType.B1 = Math.Max(WallType.B1, 1);
                                            temp11 = Convert.ToInt32(GetDist(WallMember_temp.Column[WallMember_temp.EJd[EjNum].ZuJd].Line4, tempPoint));
                                            WallType.B3 = temp11 - WallMember_temp.EWallModule[2].Width / 2;
                                            WallType.B3 = Math.Max(WallType.B3, 1);
                                        }
                                    }

                                    WallType.H3 = WallMember_temp.EWallModule[1].Width;
                                    WallType.H3 = Math.Max(WallType.H3, 1);
                                    WallType.H5 = Convert.ToInt32(WallMember_temp.EWallModule[2].GetWallLong()) - WallMember_temp.EWallModule[1].Width / 2 - WallType.H4;
                                    WallType.H5 = Math.Max(WallType.H5, 1);

                                    WallType.ifLink_R = Layout[2];

                                    WallType.B2 = WallMember_temp.EWallModule[2].Width;
                                    WallType.B2 = Math.Max(WallType.B2, 1);
                                    WallType.B4 = Convert.ToInt32(WallMember_temp.EWallModule[1].GetWallLong()) - WallMember_temp.EWallModule[2].Width / 2 - WallType.B3;
                                    WallType.B4 = Math.Max(WallType.B4, 1);
                                    WallType.ifLink_D = Layout[1];

                                    if (wall_001001.boo_Num3)
                                    {
                                        Floor_Rev[i].WallMember_Rev[j].EWallModule[2].EdgeList1.Add(28);

                                        if (WallType.H4 > 10)
                                        {
                                            Floor_Rev[i].WallMember_Rev[j].EWallModule[2].EdgeList1.Add(33);
                                        }
                                        else
                                        {
                                            Floor_Rev[i].WallMember_Rev[j].EWallModule[2].EdgeList1.Add(31);
                                        }

                                        if (WallType.H2 > 10)
                                        {
                                            Floor_Rev[i].WallMember_Rev[j].EWallModule[2].EdgeList1.Add(34);
                                        }
                                        else
                                        {
                                            Floor_Rev[i].WallMember_Rev[j].EWallModule[2].EdgeList1.Add(30);
                                        }

                                        if (WallType.H2 > 10 && WallType.H4 > 10)
                                        {
                                            Floor_Rev[i].WallMember_Rev[j].EWallModule[2].EdgeList1.Add(30);
                                        }

                                        Floor_Rev[i].WallMember_Rev[j].EWallModule[1].EdgeList1.Add(32);

                                        if (WallType.B3 > 10)
                                        {
                                            Floor_Rev[i].WallMember_Rev[j].EWallModule[1].EdgeList1.Add(35);
                                        }
                                        else
                                        {
                                            Floor_Rev[i].WallMember_Rev[j].EWallModule[1].EdgeList1.Add(29);
                                        }

                                        if (WallType.B1 > 10)
                                        {
                                            Floor_Rev[i].WallMember_Rev[j].EWallModule[1].EdgeList1.Add(36);
                                        }
                                        else
                                        {
                                            Floor_Rev[i].WallMember_Rev[j].EWallModule[1].EdgeList1.Add(27);
                                        }

                                        if (WallType.B1 > 10 && WallType.B3 > 10)
                                        {
                                            Floor_Rev[i].WallMember_Rev[j].EWallModule[1].EdgeList1.Add(27);
                                        }
                                    }
                                    else
                                    {
                                        Floor_Rev[i].WallMember_Rev[j].EWallModule[2].EdgeList1.Add(55);

                                        if (WallType.H4 > 10)
                                        {
                                            Floor_Rev[i].WallMember_Rev[j].EWallModule[2].EdgeList1.Add(27);
                                        }
                                        else
                                        {
                                            Floor_Rev[i].WallMember_Rev[j].EWallModule[2].EdgeList1.Add(20);
                                        }

                                        if (WallType.H2 > 10)
                                        {
                                            Floor_Rev[i].WallMember_Rev[j].EWallModule[2].EdgeList1.Add(26);
                                        }
                                        else
                                        {
                                            Floor_Rev[i].WallMember_Rev[j].EWallModule[2].EdgeList1.Add(19);
                                        }

                                        if (WallType.H2 > 10 && WallType.H4 > 10)
                                        {
                                            Floor_Rev[i].WallMember_Rev[j].EWallModule[2].EdgeList1.Add(19);
                                        }

                                        Floor_Rev[i].WallMember_Rev[j].EWallModule[1].EdgeList1.Add(56);

                                        if (WallType.B3 > 10)
                                        {
                                            Floor_Rev[i].WallMember_Rev[j].EWallModule[1].EdgeList1.Add(29);
                                        }
                                        else
                                        {
                                            Floor_Rev[i].WallMember_Rev[j].EWallModule[1].EdgeList1.Add(22);
                                        }

                                        if (WallType.B1 > 10)
                                        {
                                            Floor_Rev[i].WallMember_Rev[j].EWallModule[1].EdgeList1.Add(28);
                                        }
                                        else
                                        {
                                            Floor_Rev[i].WallMember_Rev[j].EWallModule[1].EdgeList1.Add(21);
                                        }

                                        if (WallType.B1 > 10 && WallType.B3 > 10)
                                        {
                                            Floor_Rev[i].WallMember_Rev[j].EWallModule[1].EdgeList1.Add(21);
                                        }
                                    }
                                }

                                // If the remaining lengths are all 10 or less, the legs add
                                // nothing beyond the column and the member is reclassified as code
                                // 2. H1 is always 1 at this point, so that part of the test always
                                // holds.
                                if (WallType.B1 <= 10 && WallType.B4 <= 10 && WallType.H1 <= 10 && WallType.H2 <= 10 && WallType.H5 <= 10)
                                {
                                    WallType.TypeCode = 2;

                                    Angle = CommonMethod.EleMath.GetAzimuth(WallMember_temp.EWallModule[1], WallMember_temp.EJd[WallMember_temp.EWallModule[1].StJdNum]);

                                    TheAng1 = 0;

                                    // The rotation comes from Column[1].ZuAngle, and LocPt is
                                    // moved half of B along x from the column's Stx, whatever the
                                    // rotation.
                                    WallType.TheAng = WallMember_temp.Column[1].ZuAngle;
                                    WallType.LocPt.x = WallMember_temp.Column[1].Stx - WallMember_temp.Column[1].B / 2;
                                    WallType.LocPt.y = WallMember_temp.Column[1].Sty;

                                    WallType.B = WallMember_temp.Column[1].B;
                                    WallType.H = WallMember_temp.Column[1].H;

                                    // All leg dimensions B1 to B4 and H1 to H4 are reset to 0; the
                                    // column's B and H now describe the shape, as for a plain type
                                    // 2.
                                    WallType.B1 = WallType.B2 = WallType.B3 = WallType.B4 = 0;
                                    WallType.H1 = WallType.H2 = WallType.H3 = WallType.H4 = 0;

                                    // The type 2 ids are appended to module 1 after the ids
                                    // already added above in this block.
                                    if (wall_001001.boo_Num3)
                                    {
                                        Floor_Rev[i].WallMember_Rev[j].EWallModule[1].EdgeList1.Add(1);
                                        Floor_Rev[i].WallMember_Rev[j].EWallModule[1].EdgeList1.Add(16);

                                        Floor_Rev[i].WallMember_Rev[j].EWallModule[1].EdgeList3.Add(15);
                                        Floor_Rev[i].WallMember_Rev[j].EWallModule[1].EdgeList3.Add(17);
                                    }
                                    else {
                                        Floor_Rev[i].WallMember_Rev[j].EWallModule[1].EdgeList1.Add(1);
                                        Floor_Rev[i].WallMember_Rev[j].EWallModule[1].EdgeList1.Add(16);

                                        Floor_Rev[i].WallMember_Rev[j].EWallModule[1].EdgeList3.Add(14);
                                        Floor_Rev[i].WallMember_Rev[j].EWallModule[1].EdgeList3.Add(15);
                                    }

                                    // Same ifLink_L rule as type 2, reading nodes 1 and 2.
                                    if (WallMember_temp.EJd[1].CommonWallNum == 0 && WallMember_temp.EJd[1].ShadeMemberNum == 0 && WallMember_temp.EJd[2].CommonWallNum == 0 && WallMember_temp.EJd[2].ShadeMemberNum == 0)
                                    {
                                        WallType.ifLink_L = 0;
                                    }
                                    else
                                    {
                                        WallType.ifLink_L = 1;
                                    }
                                }
                            }
                        }
                    }

                    //8.ZHT-SM
                    if (WallType.TypeCode == 8)
                    {
                        // temp1 is the centre node and temp2 the arm nearest azimuth 90 from it.
                        // temp3 is the arm opposite temp2, and temp4/temp5 are the two side arms.
                        // Layout has five slots so modules 1 to 4 can index it.
                        int temp1 = 0;
                        int temp2 = 1;
                        int temp3 = 0;
                        int temp4 = 0;
                        int temp5 = 0;

                        int[] Layout = new int[5];

                        double Angle;
                        double TheAng;
                        double TheAng1;

                        for (int m = 1; m <= WallMember_temp.TotalEdgeJd; m++)
                        {
                            if (WallMember_temp.EJd[m].EdgeWallNum == 1)
                            {
                                //判断端墙布置是否该方向有连板
                                if (WallMember_temp.EJd[m].CommonWallNum == 0 && WallMember_temp.EJd[m].ShadeMemberNum == 0)
                                {
                                    Layout[WallMember_temp.EJd[m].EdgeWall[0]] = 0;
                                }
                                else
                                {
                                    Layout[WallMember_temp.EJd[m].EdgeWall[0]] = 1;
                                }
                            }
                        }

                        // Finds the four-module node and exits early with the same
                        // push-past-the-bound trick.
                        for (int m = 1; m <= WallMember_temp.TotalEdgeJd; m++)
                        {
                            if (WallMember_temp.EJd[m].EdgeWallNum == 4)
                            {
                                WallType.LocPt.x = WallMember_temp.EJd[m].x;
                                WallType.LocPt.y = WallMember_temp.EJd[m].y;
                                temp1 = m;
                                m = WallMember_temp.TotalEdgeJd + 2;
                            }
                        }

                        // Starts with module 1 as the reference arm and keeps whichever arm's
                        // azimuth is nearest 90, comparing |azimuth - 90| directly. The rotation
                        // is that azimuth less 90. Example: arms at 5, 95, 185, 275 pick 95,
                        // giving rotation 5.
                        Angle = CommonMethod.EleMath.GetAzimuth(WallMember_temp.EWallModule[1], WallMember_temp.EJd[temp1]);
                        temp2 = 1;
                        TheAng = 90;
                        WallType.TheAng = Angle - TheAng;

                        TheAng1 = Math.Abs(Angle - TheAng);

                        for (int m = 2; m <= WallMember_temp.TotalWallModule; m++)
                        {
                            Angle = CommonMethod.EleMath.GetAzimuth(WallMember_temp.EWallModule[m], WallMember_temp.EJd[temp1]);
                            double TheAng2 = Math.Abs(Angle - TheAng);

                            if (TheAng2 < TheAng1)
                            {
                                temp2 = m;
                                TheAng1 = TheAng2;
                                WallType.TheAng = Angle - TheAng;
                            }
                        }

                        Angle = CommonMethod.EleMath.GetAzimuth(WallMember_temp.EWallModule[temp2], WallMember_temp.EJd[temp1]);

                        // An arm within 5 of opposite the reference goes to temp3. An arm in the
                        // quarter window after the reference (about +90, with 5 of margin) goes to
                        // temp4, and the rest to temp5. Example: reference 95 puts 275 in temp3,
                        // 185 in temp4, 5 in temp5.
                        for (int m = 1; m <= WallMember_temp.TotalWallModule; m++)
                        {
                            if (m != temp2)
                            {
                                TheAng = CommonMethod.EleMath.GetAzimuth(WallMember_temp.EWallModule[m], WallMember_temp.EJd[temp1]);

                                if (Math.Abs(Math.Abs(TheAng - Angle) - 180) < 5)
                                {
                                    temp3 = m;
                                }
                                else if (Angle >= 0 && Angle < 90 && TheAng < 185 && TheAng > 85 || Angle >= 90 && Angle < 180 && TheAng < 275 && TheAng > 175 || Angle >= 180 && Angle < 270 && (TheAng < 360 && TheAng > 260 || TheAng < 5) || Angle >= 270 && Angle < 360 && (TheAng < 95 && TheAng > 0 || TheAng > 355))
                                {
                                    temp4 = m;
                                }
                                else
                                {
                                    temp5 = m;
                                }
                            }
                        }

                        // Each arm length is measured from the centre less half the width of the
                        // crossing arm. Example: temp2 1000 long with temp4 200 wide gives B1 =
                        // 900.
                        WallType.B1 = Convert.ToInt32(WallMember_temp.EWallModule[temp2].GetWallLong() - WallMember_temp.EWallModule[temp4].Width / 2);
                        WallType.B2 = WallMember_temp.EWallModule[temp4].Width;
                        WallType.B3 = Convert.ToInt32(WallMember_temp.EWallModule[temp3].GetWallLong() - WallMember_temp.EWallModule[temp4].Width / 2);
                        WallType.H1 = Convert.ToInt32(WallMember_temp.EWallModule[temp4].GetWallLong() - WallMember_temp.EWallModule[temp2].Width / 2);
                        WallType.H2 = WallMember_temp.EWallModule[temp2].Width;
                        WallType.H3 = Convert.ToInt32(WallMember_temp.EWallModule[temp5].GetWallLong() - WallMember_temp.EWallModule[temp2].Width / 2);

                        // Each of the four link flags comes straight from that arm's free-end
                        // Layout value.
                        WallType.ifLink_U = Layout[temp2];
                        WallType.ifLink_D = Layout[temp3];
                        WallType.ifLink_L = Layout[temp4];
                        WallType.ifLink_R = Layout[temp5];

                        // Each arm gets one EdgeList1 id and one EdgeList2 id; none of them
                        // depends on a dimension.
                        if (wall_001001.boo_Num3)
                        {
                            Floor_Rev[i].WallMember_Rev[j].EWallModule[temp2].EdgeList1.Add(30);

                            Floor_Rev[i].WallMember_Rev[j].EWallModule[temp2].EdgeList2.Add(23);

                            Floor_Rev[i].WallMember_Rev[j].EWallModule[temp3].EdgeList1.Add(28);

                            Floor_Rev[i].WallMember_Rev[j].EWallModule[temp3].EdgeList2.Add(25);

                            Floor_Rev[i].WallMember_Rev[j].EWallModule[temp4].EdgeList1.Add(29);

                            Floor_Rev[i].WallMember_Rev[j].EWallModule[temp4].EdgeList2.Add(26);

                            Floor_Rev[i].WallMember_Rev[j].EWallModule[temp5].EdgeList1.Add(24);

                            Floor_Rev[i].WallMember_Rev[j].EWallModule[temp5].EdgeList2.Add(27);
                        }
                        else {
                            Floor_Rev[i].WallMember_Rev[j].EWallModule[temp2].EdgeList1.Add(18);

                            Floor_Rev[i].WallMember_Rev[j].EWallModule[temp2].EdgeList2.Add(12);

                            Floor_Rev[i].WallMember_Rev[j].EWallModule[temp3].EdgeList1.Add(19);

                            Floor_Rev[i].WallMember_Rev[j].EWallModule[temp3].EdgeList2.Add(13);

                            Floor_Rev[i].WallMember_Rev[j].EWallModule[temp4].EdgeList1.Add(20);

                            Floor_Rev[i].WallMember_Rev[j].EWallModule[temp4].EdgeList2.Add(10);

                            Floor_Rev[i].WallMember_Rev[j].EWallModule[temp5].EdgeList1.Add(21);

                            Floor_Rev[i].WallMember_Rev[j].EWallModule[temp5].EdgeList2.Add(11);
                        }
                    }
                    
                    //9.ZHT-LYZ
                    if (WallType.TypeCode == 9)
                    {
                        // temp2 is the middle module (both nodes join two modules), and temp1 the
                        // corner chosen as insertion point. temp4 is the module at that corner and
                        // temp3 the module at the other corner.
                        int temp1 = 0;
                        int temp2 = 0;
                        int temp3 = 0;
                        int temp4 = 0;

                        int[] Layout = new int[4];

                        double Angle;

                        for (int m = 1; m <= WallMember_temp.TotalEdgeJd; m++)
                        {
                            if (WallMember_temp.EJd[m].EdgeWallNum == 1)
                            {
                                //判断端墙布置是否该方向有连板
                                if (WallMember_temp.EJd[m].CommonWallNum == 0 && WallMember_temp.EJd[m].ShadeMemberNum == 0)
                                {
                                    Layout[WallMember_temp.EJd[m].EdgeWall[0]] = 0;
                                }
                                else
                                {
                                    Layout[WallMember_temp.EJd[m].EdgeWall[0]] = 1;
                                }
                            }
                        }

                        // Only the middle module of the chain has two-module nodes at both ends,
                        // so this branch runs for one module.
                        for (int m = 1; m <= WallMember_temp.TotalWallModule; m++)
                        {
                            if (WallMember_temp.EJd[WallMember_temp.EWallModule[m].StJdNum].EdgeWallNum == 2 && WallMember_temp.EJd[WallMember_temp.EWallModule[m].EndJdNum].EdgeWallNum == 2)
                            {
                                temp2 = m;

                                double Angle2 = CommonMethod.EleMath.GetAzimuth(WallMember_temp.EWallModule[m], WallMember_temp.EJd[WallMember_temp.EWallModule[m].StJdNum]);
                                double Angle3 = CommonMethod.EleMath.GetAzimuth(WallMember_temp.EWallModule[m], WallMember_temp.EJd[WallMember_temp.EWallModule[m].EndJdNum]);

                                // The chosen corner is the end from which the middle module's
                                // azimuth is nearer 270. It becomes LocPt, and the rotation is
                                // that azimuth less 270. Example: azimuths 268 and 88 choose the
                                // first, giving rotation -2.
                                if (Math.Abs(Angle2 - 270) < Math.Abs(Angle3 - 270))
                                {
                                    WallType.LocPt.x = WallMember_temp.EJd[WallMember_temp.EWallModule[m].StJdNum].x;
                                    WallType.LocPt.y = WallMember_temp.EJd[WallMember_temp.EWallModule[m].StJdNum].y;

                                    temp1 = WallMember_temp.EWallModule[m].StJdNum;

                                    WallType.TheAng = Angle2 - 270;

                                    if (WallMember_temp.EJd[WallMember_temp.EWallModule[m].StJdNum].EdgeWall[0] != m)
                                    {
                                        temp4 = WallMember_temp.EJd[WallMember_temp.EWallModule[m].StJdNum].EdgeWall[0];
                                    }
                                    else
                                    {
                                        temp4 = WallMember_temp.EJd[WallMember_temp.EWallModule[m].StJdNum].EdgeWall[1];
                                    }

                                    if (WallMember_temp.EJd[WallMember_temp.EWallModule[m].EndJdNum].EdgeWall[0] != m)
                                    {
                                        temp3 = WallMember_temp.EJd[WallMember_temp.EWallModule[m].EndJdNum].EdgeWall[0];
                                    }
                                    else
                                    {
                                        temp3 = WallMember_temp.EJd[WallMember_temp.EWallModule[m].EndJdNum].EdgeWall[1];
                                    }

                                }
                                else
                                {
                                    WallType.LocPt.x = WallMember_temp.EJd[WallMember_temp.EWallModule[m].EndJdNum].x;
                                    WallType.LocPt.y = WallMember_temp.EJd[WallMember_temp.EWallModule[m].EndJdNum].y;

                                    temp1 = WallMember_temp.EWallModule[m].EndJdNum;

                                    WallType.TheAng = Angle3 - 270;

                                    if (WallMember_temp.EJd[WallMember_temp.EWallModule[m].EndJdNum].EdgeWall[0] != m)
                                    {
                                        temp4 = WallMember_temp.EJd[WallMember_temp.EWallModule[m].EndJdNum].EdgeWall[0];
                                    }
                                    else
                                    {
                                        temp4 = WallMember_temp.EJd[WallMember_temp.EWallModule[m].EndJdNum].EdgeWall[1];
                                    }

                                    if (WallMember_temp.EJd[WallMember_temp.EWallModule[m].StJdNum].EdgeWall[0] != m)
                                    {
                                        temp3 = WallMember_temp.EJd[WallMember_temp.EWallModule[m].StJdNum].EdgeWall[0];
                                    }
                                    else
                                    {
                                        temp3 = WallMember_temp.EJd[WallMember_temp.EWallModule[m].StJdNum].EdgeWall[1];
                                    }
                                }
                            }
                        }

                        // IfMirror is false when temp4 leaves the corner at the raw rotation
                        // within 5, also allowing a full 360 offset. Example: rotation -2 with
                        // temp4 at 358 gives |360 - 360| = 0, not mirrored.
                        Angle = CommonMethod.EleMath.GetAzimuth(WallMember_temp.EWallModule[temp4], WallMember_temp.EJd[temp1]);

                        if (Math.Abs(Angle - WallType.TheAng) < 5 || Math.Abs(Math.Abs(Angle - WallType.TheAng) - 360) < 5)
                        {
                            WallType.IfMirror = false;

                        }
                        else
                        {
                            WallType.IfMirror = true;
                        }

                        // B2 is the middle length less half of each end module's width. H1 and H3
                        // are the end modules' lengths less half the middle width. Example: 2000 -
                        // 100 - 100 = 1800.
                        WallType.B1 = WallMember_temp.EWallModule[temp4].Width;
                        WallType.B2 = Convert.ToInt32(WallMember_temp.EWallModule[temp2].GetWallLong() - (WallMember_temp.EWallModule[temp3].Width / 2) - WallMember_temp.EWallModule[temp4].Width / 2);
                        WallType.B3 = WallMember_temp.EWallModule[temp3].Width;

                        WallType.H1 = Convert.ToInt32(WallMember_temp.EWallModule[temp3].GetWallLong() - WallMember_temp.EWallModule[temp2].Width / 2);
                        WallType.H2 = WallMember_temp.EWallModule[temp2].Width;
                        WallType.H3 = Convert.ToInt32(WallMember_temp.EWallModule[temp4].GetWallLong() - WallMember_temp.EWallModule[temp2].Width / 2);

                        WallType.ifLink_L = Layout[temp3];
                        WallType.ifLink_R = Layout[temp4];

                        // The middle module's ids are the same either way; mirroring only swaps
                        // which id pairs go to temp3 and temp4.
                        if (WallType.IfMirror)
                        {
                            if (wall_001001.boo_Num3)
                            {
                                Floor_Rev[i].WallMember_Rev[j].EWallModule[temp2].EdgeList1.Add(24);
                                Floor_Rev[i].WallMember_Rev[j].EWallModule[temp2].EdgeList1.Add(19);

                                Floor_Rev[i].WallMember_Rev[j].EWallModule[temp2].EdgeList2.Add(26);
                                Floor_Rev[i].WallMember_Rev[j].EWallModule[temp2].EdgeList2.Add(21);

                                Floor_Rev[i].WallMember_Rev[j].EWallModule[temp3].EdgeList1.Add(22);
                                Floor_Rev[i].WallMember_Rev[j].EWallModule[temp3].EdgeList1.Add(20);

                                Floor_Rev[i].WallMember_Rev[j].EWallModule[temp3].EdgeList2.Add(23);

                                Floor_Rev[i].WallMember_Rev[j].EWallModule[temp4].EdgeList1.Add(25);
                                Floor_Rev[i].WallMember_Rev[j].EWallModule[temp4].EdgeList1.Add(23);

                                Floor_Rev[i].WallMember_Rev[j].EWallModule[temp4].EdgeList2.Add(22);
                            }
                            else
                            {
                                Floor_Rev[i].WallMember_Rev[j].EWallModule[temp2].EdgeList1.Add(14);
                                Floor_Rev[i].WallMember_Rev[j].EWallModule[temp2].EdgeList1.Add(12);

                                Floor_Rev[i].WallMember_Rev[j].EWallModule[temp2].EdgeList2.Add(17);
                                Floor_Rev[i].WallMember_Rev[j].EWallModule[temp2].EdgeList2.Add(13);

                                Floor_Rev[i].WallMember_Rev[j].EWallModule[temp3].EdgeList1.Add(10);
                                Floor_Rev[i].WallMember_Rev[j].EWallModule[temp3].EdgeList1.Add(16);

                                Floor_Rev[i].WallMember_Rev[j].EWallModule[temp3].EdgeList2.Add(11);

                                Floor_Rev[i].WallMember_Rev[j].EWallModule[temp4].EdgeList1.Add(15);
                                Floor_Rev[i].WallMember_Rev[j].EWallModule[temp4].EdgeList1.Add(11);

                                Floor_Rev[i].WallMember_Rev[j].EWallModule[temp4].EdgeList2.Add(10);
                            }
                        }
                        else
                        {
                            if (wall_001001.boo_Num3)
                            {
                                Floor_Rev[i].WallMember_Rev[j].EWallModule[temp2].EdgeList1.Add(24);
                                Floor_Rev[i].WallMember_Rev[j].EWallModule[temp2].EdgeList1.Add(19);

                                Floor_Rev[i].WallMember_Rev[j].EWallModule[temp2].EdgeList2.Add(26);
                                Floor_Rev[i].WallMember_Rev[j].EWallModule[temp2].EdgeList2.Add(21);

                                Floor_Rev[i].WallMember_Rev[j].EWallModule[temp3].EdgeList1.Add(25);
                                Floor_Rev[i].WallMember_Rev[j].EWallModule[temp3].EdgeList1.Add(23);

                                Floor_Rev[i].WallMember_Rev[j].EWallModule[temp3].EdgeList2.Add(22);

                                Floor_Rev[i].WallMember_Rev[j].EWallModule[temp4].EdgeList1.Add(22);
                                Floor_Rev[i].WallMember_Rev[j].EWallModule[temp4].EdgeList1.Add(20);

                                Floor_Rev[i].WallMember_Rev[j].EWallModule[temp4].EdgeList2.Add(23);
                            }
                            else
                            {
                                Floor_Rev[i].WallMember_Rev[j].EWallModule[temp2].EdgeList1.Add(14);
                                Floor_Rev[i].WallMember_Rev[j].EWallModule[temp2].EdgeList1.Add(12);

                                Floor_Rev[i].WallMember_Rev[j].EWallModule[temp2].EdgeList2.Add(17);
                                Floor_Rev[i].WallMember_Rev[j].EWallModule[temp2].EdgeList2.Add(13);

                                Floor_Rev[i].WallMember_Rev[j].EWallModule[temp3].EdgeList1.Add(15);
                                Floor_Rev[i].WallMember_Rev[j].EWallModule[temp3].EdgeList1.Add(11);

                                Floor_Rev[i].WallMember_Rev[j].EWallModule[temp3].EdgeList2.Add(10);

                                Floor_Rev[i].WallMember_Rev[j].EWallModule[temp4].EdgeList1.Add(10);
                                Floor_Rev[i].WallMember_Rev[j].EWallModule[temp4].EdgeList1.Add(16);

                                Floor_Rev[i].WallMember_Rev[j].EWallModule[temp4].EdgeList2.Add(11);
                            }
                        }
                    }

                    //10.ZHT-ZZ
                    if (WallType.TypeCode == 10)
                    {
                        // temp6 is the link module between the three-module node (temp2) and the
                        // two-module node (temp1). temp3 continues temp6 through temp2, temp4 is
                        // the side arm at temp2, and temp5 is the side arm at temp1.
                        int temp1 = 0;
                        int temp2 = 0;
                        int temp3 = 0;
                        int temp4 = 0;
                        int temp5 = 0;
                        int temp6 = 0;

                        int[] Layout = new int[5];

                        double Angle;

                        for (int m = 1; m <= WallMember_temp.TotalEdgeJd; m++)
                        {
                            if (WallMember_temp.EJd[m].EdgeWallNum == 1)
                            {
                                //判断端墙布置是否该方向有连板
                                if (WallMember_temp.EJd[m].CommonWallNum == 0 && WallMember_temp.EJd[m].ShadeMemberNum == 0)
                                {
                                    Layout[WallMember_temp.EJd[m].EdgeWall[0]] = 0;
                                }
                                else
                                {
                                    Layout[WallMember_temp.EJd[m].EdgeWall[0]] = 1;
                                }
                            }
                        }



                        for (int m = 1; m <= WallMember_temp.TotalWallModule; m++)
                        {
                            // The link module is the one whose start joins three modules and end
                            // two, or the reverse in the else branch. LocPt is set to its
                            // three-module node, and the last module matching wins.
                            if (WallMember_temp.EJd[WallMember_temp.EWallModule[m].StJdNum].EdgeWallNum == 3 && WallMember_temp.EJd[WallMember_temp.EWallModule[m].EndJdNum].EdgeWallNum == 2)
                            {
                                temp6 = m;
                                temp1 = WallMember_temp.EWallModule[m].EndJdNum;
                                temp2 = WallMember_temp.EWallModule[m].StJdNum;
                                WallType.LocPt.x = WallMember_temp.EJd[WallMember_temp.EWallModule[m].StJdNum].x;
                                WallType.LocPt.y = WallMember_temp.EJd[WallMember_temp.EWallModule[m].StJdNum].y;
                                // Rotation is the link module's azimuth from the two-module node
                                // less 180. Example: 270 gives 90.
                                double Angle2 = CommonMethod.EleMath.GetAzimuth(WallMember_temp.EWallModule[m], WallMember_temp.EJd[WallMember_temp.EWallModule[m].EndJdNum]);
                                WallType.TheAng = Angle2 - 180;

                                if (WallMember_temp.EJd[WallMember_temp.EWallModule[m].EndJdNum].EdgeWall[0] != m)
                                {
                                    temp5 = WallMember_temp.EJd[WallMember_temp.EWallModule[m].EndJdNum].EdgeWall[0];
                                }
                                else
                                {
                                    temp5 = WallMember_temp.EJd[WallMember_temp.EWallModule[m].EndJdNum].EdgeWall[1];
                                }

                                // At the three-module node, the other module lying opposite temp6
                                // within 5 becomes temp3, and the remaining one temp4.
                                for (int k = 0; k < WallMember_temp.EJd[WallMember_temp.EWallModule[m].StJdNum].EdgeWallNum; k++)
                                {
                                    if (WallMember_temp.EJd[WallMember_temp.EWallModule[m].StJdNum].EdgeWall[k] != m)
                                    {
                                        int tempWallNum = WallMember_temp.EJd[WallMember_temp.EWallModule[m].StJdNum].EdgeWall[k];
                                        Angle = CommonMethod.EleMath.GetAzimuth(WallMember_temp.EWallModule[m], WallMember_temp.EJd[temp2]);
                                        if (Math.Abs(Math.Abs(CommonMethod.EleMath.GetAzimuth(WallMember_temp.EWallModule[tempWallNum], WallMember_temp.EJd[temp2]) - Angle) - 180) < 5)
                                        { temp3 = tempWallNum; }
                                        else { temp4 = tempWallNum; }
                                    }
                                }
                            }
                            else if (WallMember_temp.EJd[WallMember_temp.EWallModule[m].StJdNum].EdgeWallNum == 2 && WallMember_temp.EJd[WallMember_temp.EWallModule[m].EndJdNum].EdgeWallNum == 3)
                            {
                                temp6 = m;
                                temp1 = WallMember_temp.EWallModule[m].StJdNum;
                                temp2 = WallMember_temp.EWallModule[m].EndJdNum;
                                WallType.LocPt.x = WallMember_temp.EJd[WallMember_temp.EWallModule[m].EndJdNum].x;
                                WallType.LocPt.y = WallMember_temp.EJd[WallMember_temp.EWallModule[m].EndJdNum].y;

                                double Angle1 = CommonMethod.EleMath.GetAzimuth(WallMember_temp.EWallModule[m], WallMember_temp.EJd[WallMember_temp.EWallModule[m].StJdNum]);
                                WallType.TheAng = Angle1 - 180;

                                if (WallMember_temp.EJd[WallMember_temp.EWallModule[m].StJdNum].EdgeWall[0] != m)
                                {
                                    temp5 = WallMember_temp.EJd[WallMember_temp.EWallModule[m].StJdNum].EdgeWall[0];
                                }
                                else
                                {
                                    temp5 = WallMember_temp.EJd[WallMember_temp.EWallModule[m].StJdNum].EdgeWall[1];
                                }

                                for (int k = 0; k < WallMember_temp.EJd[WallMember_temp.EWallModule[m].EndJdNum].EdgeWallNum; k++)
                                {
                                    if (WallMember_temp.EJd[WallMember_temp.EWallModule[m].EndJdNum].EdgeWall[k] != m)
                                    {
                                        int tempWallNum = WallMember_temp.EJd[WallMember_temp.EWallModule[m].EndJdNum].EdgeWall[k];
                                        Angle = CommonMethod.EleMath.GetAzimuth(WallMember_temp.EWallModule[m], WallMember_temp.EJd[temp2]);
                                        if (Math.Abs(Math.Abs(CommonMethod.EleMath.GetAzimuth(WallMember_temp.EWallModule[tempWallNum], WallMember_temp.EJd[temp2]) - Angle) - 180) < 5)
                                        { temp3 = tempWallNum; }
                                        else { temp4 = tempWallNum; }
                                    }
                                }
                            }
                        }

                        // IfMirror is false when temp5, seen from temp1, is 90 below the raw
                        // rotation within 5, or 270 apart across the wrap. Example: rotation 90
                        // with temp5 at 0 gives |0 - 90 + 90| = 0, not mirrored.
                        Angle = CommonMethod.EleMath.GetAzimuth(WallMember_temp.EWallModule[temp5], WallMember_temp.EJd[temp1]);

                        if (Math.Abs(Angle - WallType.TheAng + 90) < 5 || Math.Abs(Math.Abs(Angle - WallType.TheAng) - 270) < 5)
                        {
                            WallType.IfMirror = false;
                        }
                        else
                        {
                            WallType.IfMirror = true;
                        }

                        // H3 is the link length less half of each side arm's width, e.g. 1500 -
                        // 100 - 100 = 1300. The other dimensions are arm lengths less half a
                        // crossing width, or plain widths.
                        WallType.B1 = Convert.ToInt32(WallMember_temp.EWallModule[temp4].GetWallLong() - WallMember_temp.EWallModule[temp3].Width / 2);
                        WallType.B2 = WallMember_temp.EWallModule[temp3].Width;
                        WallType.B3 = Convert.ToInt32(WallMember_temp.EWallModule[temp5].GetWallLong() - WallMember_temp.EWallModule[temp3].Width / 2);

                        WallType.H1 = Convert.ToInt32(WallMember_temp.EWallModule[temp3].GetWallLong() - WallMember_temp.EWallModule[temp4].Width / 2);
                        WallType.H2 = WallMember_temp.EWallModule[temp4].Width;
                        WallType.H3 = Convert.ToInt32(WallMember_temp.EWallModule[temp6].GetWallLong() - WallMember_temp.EWallModule[temp4].Width / 2 - WallMember_temp.EWallModule[temp5].Width / 2);
                        WallType.H4 = WallMember_temp.EWallModule[temp5].Width;

                        // Type 10 sets ifLink_MU from temp4; type 11 sets ifLink_MD instead.
                        WallType.ifLink_L = Layout[temp3];
                        WallType.ifLink_MU = Layout[temp4];
                        WallType.ifLink_RD = Layout[temp5];

                        // In the boo_Num3 set, temp3 and temp6 get the same ids whether mirrored
                        // or not; mirroring changes only those for temp4 and temp5.
                        if (WallType.IfMirror)
                        {
                            if (wall_001001.boo_Num3)
                            {
                                Floor_Rev[i].WallMember_Rev[j].EWallModule[temp3].EdgeList1.Add(21);
                                Floor_Rev[i].WallMember_Rev[j].EWallModule[temp3].EdgeList1.Add(22);

                                Floor_Rev[i].WallMember_Rev[j].EWallModule[temp6].EdgeList1.Add(25);

                                Floor_Rev[i].WallMember_Rev[j].EWallModule[temp6].EdgeList2.Add(23);
                                Floor_Rev[i].WallMember_Rev[j].EWallModule[temp6].EdgeList2.Add(24);

                                Floor_Rev[i].WallMember_Rev[j].EWallModule[temp4].EdgeList1.Add(29);
                                Floor_Rev[i].WallMember_Rev[j].EWallModule[temp4].EdgeList1.Add(27);

                                Floor_Rev[i].WallMember_Rev[j].EWallModule[temp4].EdgeList2.Add(28);

                                Floor_Rev[i].WallMember_Rev[j].EWallModule[temp5].EdgeList1.Add(28);
                                Floor_Rev[i].WallMember_Rev[j].EWallModule[temp5].EdgeList1.Add(26);

                                Floor_Rev[i].WallMember_Rev[j].EWallModule[temp5].EdgeList2.Add(27);
                            }
                            else
                            {
                                Floor_Rev[i].WallMember_Rev[j].EWallModule[temp3].EdgeList1.Add(19);
                                Floor_Rev[i].WallMember_Rev[j].EWallModule[temp3].EdgeList1.Add(10);

                                Floor_Rev[i].WallMember_Rev[j].EWallModule[temp6].EdgeList1.Add(16);

                                Floor_Rev[i].WallMember_Rev[j].EWallModule[temp6].EdgeList2.Add(11);
                                Floor_Rev[i].WallMember_Rev[j].EWallModule[temp6].EdgeList2.Add(17);

                                Floor_Rev[i].WallMember_Rev[j].EWallModule[temp4].EdgeList1.Add(14);
                                Floor_Rev[i].WallMember_Rev[j].EWallModule[temp4].EdgeList1.Add(12);

                                Floor_Rev[i].WallMember_Rev[j].EWallModule[temp4].EdgeList2.Add(13);

                                Floor_Rev[i].WallMember_Rev[j].EWallModule[temp5].EdgeList1.Add(13);
                                Floor_Rev[i].WallMember_Rev[j].EWallModule[temp5].EdgeList1.Add(18);

                                Floor_Rev[i].WallMember_Rev[j].EWallModule[temp5].EdgeList2.Add(12);
                            }
                        }
                        else
                        {
                            if (wall_001001.boo_Num3)
                            {
                                Floor_Rev[i].WallMember_Rev[j].EWallModule[temp3].EdgeList1.Add(21);
                                Floor_Rev[i].WallMember_Rev[j].EWallModule[temp3].EdgeList1.Add(22);

                                Floor_Rev[i].WallMember_Rev[j].EWallModule[temp6].EdgeList1.Add(25);

                                Floor_Rev[i].WallMember_Rev[j].EWallModule[temp6].EdgeList2.Add(23);
                                Floor_Rev[i].WallMember_Rev[j].EWallModule[temp6].EdgeList2.Add(24);

                                Floor_Rev[i].WallMember_Rev[j].EWallModule[temp4].EdgeList1.Add(26);
                                Floor_Rev[i].WallMember_Rev[j].EWallModule[temp4].EdgeList1.Add(28);

                                Floor_Rev[i].WallMember_Rev[j].EWallModule[temp4].EdgeList2.Add(27);

                                Floor_Rev[i].WallMember_Rev[j].EWallModule[temp5].EdgeList1.Add(29);
                                Floor_Rev[i].WallMember_Rev[j].EWallModule[temp5].EdgeList1.Add(27);

                                Floor_Rev[i].WallMember_Rev[j].EWallModule[temp5].EdgeList2.Add(28);
                            }
                            else
                            {
                                Floor_Rev[i].WallMember_Rev[j].EWallModule[temp3].EdgeList1.Add(20);
                                Floor_Rev[i].WallMember_Rev[j].EWallModule[temp3].EdgeList1.Add(10);

                                Floor_Rev[i].WallMember_Rev[j].EWallModule[temp6].EdgeList1.Add(16);

                                Floor_Rev[i].WallMember_Rev[j].EWallModule[temp6].EdgeList2.Add(11);
                                Floor_Rev[i].WallMember_Rev[j].EWallModule[temp6].EdgeList2.Add(18);

                                Floor_Rev[i].WallMember_Rev[j].EWallModule[temp4].EdgeList1.Add(19);
                                Floor_Rev[i].WallMember_Rev[j].EWallModule[temp4].EdgeList1.Add(13);

                                Floor_Rev[i].WallMember_Rev[j].EWallModule[temp4].EdgeList2.Add(12);

                                Floor_Rev[i].WallMember_Rev[j].EWallModule[temp5].EdgeList1.Add(14);
                                Floor_Rev[i].WallMember_Rev[j].EWallModule[temp5].EdgeList1.Add(12);

                                Floor_Rev[i].WallMember_Rev[j].EWallModule[temp5].EdgeList2.Add(13);
                            }

                        }

                    }

                    //11.ZHT-TZ
                    if (WallType.TypeCode == 11)
                    {
                        // Same role search as type 10; only the dimension formulas, the ifLink_MD
                        // flag and the ids differ.
                        int temp1 = 0;
                        int temp2 = 0;
                        int temp3 = 0;
                        int temp4 = 0;
                        int temp5 = 0;
                        int temp6 = 0;

                        int[] Layout = new int[5];

                        double Angle;

                        for (int m = 1; m <= WallMember_temp.TotalEdgeJd; m++)
                        {
                            if (WallMember_temp.EJd[m].EdgeWallNum == 1)
                            {
                                //判断端墙布置是否该方向有连板
                                if (WallMember_temp.EJd[m].CommonWallNum == 0 && WallMember_temp.EJd[m].ShadeMemberNum == 0)
                                {
                                    Layout[WallMember_temp.EJd[m].EdgeWall[0]] = 0;
                                }
                                else
                                {
                                    Layout[WallMember_temp.EJd[m].EdgeWall[0]] = 1;
                                }
                            }
                        }

                        // Identical search to type 10: link module temp6, its two-module end
                        // temp1, and its three-module end temp2 with LocPt placed there.
                        for (int m = 1; m <= WallMember_temp.TotalWallModule; m++)
                        {
                            if (WallMember_temp.EJd[WallMember_temp.EWallModule[m].StJdNum].EdgeWallNum == 3 && WallMember_temp.EJd[WallMember_temp.EWallModule[m].EndJdNum].EdgeWallNum == 2)
                            {
                                temp6 = m;
                                temp1 = WallMember_temp.EWallModule[m].EndJdNum;
                                temp2 = WallMember_temp.EWallModule[m].StJdNum;
                                WallType.LocPt.x = WallMember_temp.EJd[WallMember_temp.EWallModule[m].StJdNum].x;
                                WallType.LocPt.y = WallMember_temp.EJd[WallMember_temp.EWallModule[m].StJdNum].y;

                                double Angle2 = CommonMethod.EleMath.GetAzimuth(WallMember_temp.EWallModule[m], WallMember_temp.EJd[WallMember_temp.EWallModule[m].EndJdNum]);
                                WallType.TheAng = Angle2 - 180;

                                if (WallMember_temp.EJd[WallMember_temp.EWallModule[m].EndJdNum].EdgeWall[0] != m)
                                {
                                    temp5 = WallMember_temp.EJd[WallMember_temp.EWallModule[m].EndJdNum].EdgeWall[0];
                                }
                                else
                                {
                                    temp5 = WallMember_temp.EJd[WallMember_temp.EWallModule[m].EndJdNum].EdgeWall[1];
                                }

                                for (int k = 0; k < WallMember_temp.EJd[WallMember_temp.EWallModule[m].StJdNum].EdgeWallNum; k++)
                                {
                                    if (WallMember_temp.EJd[WallMember_temp.EWallModule[m].StJdNum].EdgeWall[k] != m)
                                    {
                                        int tempWallNum = WallMember_temp.EJd[WallMember_temp.EWallModule[m].StJdNum].EdgeWall[k];
                                        Angle = CommonMethod.EleMath.GetAzimuth(WallMember_temp.EWallModule[m], WallMember_temp.EJd[temp2]);
                                        if (Math.Abs(Math.Abs(CommonMethod.EleMath.GetAzimuth(WallMember_temp.EWallModule[tempWallNum], WallMember_temp.EJd[temp2]) - Angle) - 180) < 5)
                                        { temp3 = tempWallNum; }
                                        else { temp4 = tempWallNum; }
                                    }
                                }

                            }
                            else if (WallMember_temp.EJd[WallMember_temp.EWallModule[m].StJdNum].EdgeWallNum == 2 && WallMember_temp.EJd[WallMember_temp.EWallModule[m].EndJdNum].EdgeWallNum == 3)
                            {
                                temp6 = m;
                                temp1 = WallMember_temp.EWallModule[m].StJdNum;
                                temp2 = WallMember_temp.EWallModule[m].EndJdNum;
                                WallType.LocPt.x = WallMember_temp.EJd[WallMember_temp.EWallModule[m].EndJdNum].x;
                                WallType.LocPt.y = WallMember_temp.EJd[WallMember_temp.EWallModule[m].EndJdNum].y;

                                double Angle1 = CommonMethod.EleMath.GetAzimuth(WallMember_temp.EWallModule[m], WallMember_temp.EJd[WallMember_temp.EWallModule[m].StJdNum]);
                                WallType.TheAng = Angle1 - 180;

                                if (WallMember_temp.EJd[WallMember_temp.EWallModule[m].StJdNum].EdgeWall[0] != m)
                                {
                                    temp5 = WallMember_temp.EJd[WallMember_temp.EWallModule[m].StJdNum].EdgeWall[0];
                                }
                                else
                                {
                                    temp5 = WallMember_temp.EJd[WallMember_temp.EWallModule[m].StJdNum].EdgeWall[1];
                                }

                                for (int k = 0; k < WallMember_temp.EJd[WallMember_temp.EWallModule[m].EndJdNum].EdgeWallNum; k++)
                                {
                                    if (WallMember_temp.EJd[WallMember_temp.EWallModule[m].EndJdNum].EdgeWall[k] != m)
                                    {
                                        int tempWallNum = WallMember_temp.EJd[WallMember_temp.EWallModule[m].EndJdNum].EdgeWall[k];
                                        Angle = CommonMethod.EleMath.GetAzimuth(WallMember_temp.EWallModule[m], WallMember_temp.EJd[temp2]);
                                        if (Math.Abs(Math.Abs(CommonMethod.EleMath.GetAzimuth(WallMember_temp.EWallModule[tempWallNum], WallMember_temp.EJd[temp2]) - Angle) - 180) < 5)
                                        { temp3 = tempWallNum; }
                                        else { temp4 = tempWallNum; }
                                    }
                                }


                            }
                        }

                        Angle = CommonMethod.EleMath.GetAzimuth(WallMember_temp.EWallModule[temp5], WallMember_temp.EJd[temp1]);

                        // Same mirror test as type 10: 90 below the raw rotation within 5, or 270
                        // apart.
                        if (Math.Abs(Angle - WallType.TheAng + 90) < 5 || Math.Abs(Math.Abs(Angle - WallType.TheAng) - 270) < 5)
                        {
                            WallType.IfMirror = false;

                        }
                        else
                        {
                            WallType.IfMirror = true;
                        }

                        // B1 is temp3's width, while B2 and B3 are the side-arm lengths less half
                        // of temp3's width. H1 to H4 are built as in type 10.
                        WallType.B1 = WallMember_temp.EWallModule[temp3].Width;
                        WallType.B2 = Convert.ToInt32(WallMember_temp.EWallModule[temp4].GetWallLong() - WallMember_temp.EWallModule[temp3].Width / 2);
                        WallType.B3 = Convert.ToInt32(WallMember_temp.EWallModule[temp5].GetWallLong() - WallMember_temp.EWallModule[temp3].Width / 2);

                        WallType.H1 = Convert.ToInt32(WallMember_temp.EWallModule[temp3].GetWallLong() - WallMember_temp.EWallModule[temp4].Width / 2);
                        WallType.H2 = WallMember_temp.EWallModule[temp4].Width;
                        WallType.H3 = Convert.ToInt32(WallMember_temp.EWallModule[temp6].GetWallLong() - WallMember_temp.EWallModule[temp4].Width / 2 - WallMember_temp.EWallModule[temp5].Width / 2);
                        WallType.H4 = WallMember_temp.EWallModule[temp5].Width;

                        WallType.ifLink_L = Layout[temp3];
                        WallType.ifLink_MD = Layout[temp4];
                        WallType.ifLink_RD = Layout[temp5];

                        if (WallType.IfMirror)
                        {
                            // Only the temp3 leg id depends on H1 exceeding 10; the remaining ids
                            // are appended unconditionally.
                            if (wall_001001.boo_Num3)
                            {
                                if (WallType.H1 > 10)
                                {
                                    Floor_Rev[i].WallMember_Rev[j].EWallModule[temp3].EdgeList1.Add(25);
                                }
                                Floor_Rev[i].WallMember_Rev[j].EWallModule[temp3].EdgeList2.Add(26);

                                Floor_Rev[i].WallMember_Rev[j].EWallModule[temp6].EdgeList1.Add(29);

                                Floor_Rev[i].WallMember_Rev[j].EWallModule[temp6].EdgeList2.Add(27);
                                Floor_Rev[i].WallMember_Rev[j].EWallModule[temp6].EdgeList2.Add(28);

                                Floor_Rev[i].WallMember_Rev[j].EWallModule[temp4].EdgeList1.Add(22);
                                Floor_Rev[i].WallMember_Rev[j].EWallModule[temp4].EdgeList1.Add(23);

                                Floor_Rev[i].WallMember_Rev[j].EWallModule[temp4].EdgeList2.Add(21);

                                Floor_Rev[i].WallMember_Rev[j].EWallModule[temp5].EdgeList1.Add(24);
                                Floor_Rev[i].WallMember_Rev[j].EWallModule[temp5].EdgeList1.Add(22);

                                Floor_Rev[i].WallMember_Rev[j].EWallModule[temp5].EdgeList2.Add(21);
                            }
                            else
                            {
                                if (WallType.H1 > 10)
                                {
                                    Floor_Rev[i].WallMember_Rev[j].EWallModule[temp3].EdgeList1.Add(19);
                                }
                                Floor_Rev[i].WallMember_Rev[j].EWallModule[temp3].EdgeList2.Add(10);

                                Floor_Rev[i].WallMember_Rev[j].EWallModule[temp6].EdgeList1.Add(16);

                                Floor_Rev[i].WallMember_Rev[j].EWallModule[temp6].EdgeList2.Add(11);
                                Floor_Rev[i].WallMember_Rev[j].EWallModule[temp6].EdgeList2.Add(18);

                                Floor_Rev[i].WallMember_Rev[j].EWallModule[temp4].EdgeList1.Add(13);
                                Floor_Rev[i].WallMember_Rev[j].EWallModule[temp4].EdgeList1.Add(14);

                                Floor_Rev[i].WallMember_Rev[j].EWallModule[temp4].EdgeList2.Add(12);

                                Floor_Rev[i].WallMember_Rev[j].EWallModule[temp5].EdgeList1.Add(17);
                                Floor_Rev[i].WallMember_Rev[j].EWallModule[temp5].EdgeList1.Add(13);

                                Floor_Rev[i].WallMember_Rev[j].EWallModule[temp5].EdgeList2.Add(12);
                            }
                        }
                        else
                        {
                            if (wall_001001.boo_Num3)
                            {
                                if (WallType.H1 > 10)
                                {
                                    Floor_Rev[i].WallMember_Rev[j].EWallModule[temp3].EdgeList1.Add(25);
                                }
                                Floor_Rev[i].WallMember_Rev[j].EWallModule[temp3].EdgeList2.Add(26);

                                Floor_Rev[i].WallMember_Rev[j].EWallModule[temp6].EdgeList1.Add(29);

                                Floor_Rev[i].WallMember_Rev[j].EWallModule[temp6].EdgeList2.Add(27);
                                Floor_Rev[i].WallMember_Rev[j].EWallModule[temp6].EdgeList2.Add(28);

                                Floor_Rev[i].WallMember_Rev[j].EWallModule[temp4].EdgeList1.Add(23);
                                Floor_Rev[i].WallMember_Rev[j].EWallModule[temp4].EdgeList1.Add(21);

                                Floor_Rev[i].WallMember_Rev[j].EWallModule[temp4].EdgeList2.Add(22);

                                Floor_Rev[i].WallMember_Rev[j].EWallModule[temp5].EdgeList1.Add(24);
                                Floor_Rev[i].WallMember_Rev[j].EWallModule[temp5].EdgeList1.Add(21);

                                Floor_Rev[i].WallMember_Rev[j].EWallModule[temp5].EdgeList2.Add(22);
                            }
                            else
                            {
                                if (WallType.H1 > 10)
                                {
                                    Floor_Rev[i].WallMember_Rev[j].EWallModule[temp3].EdgeList1.Add(19);
                                }
                                Floor_Rev[i].WallMember_Rev[j].EWallModule[temp3].EdgeList2.Add(10);

                                Floor_Rev[i].WallMember_Rev[j].EWallModule[temp6].EdgeList1.Add(16);

                                Floor_Rev[i].WallMember_Rev[j].EWallModule[temp6].EdgeList2.Add(11);
                                Floor_Rev[i].WallMember_Rev[j].EWallModule[temp6].EdgeList2.Add(18);

                                Floor_Rev[i].WallMember_Rev[j].EWallModule[temp4].EdgeList1.Add(14);
                                Floor_Rev[i].WallMember_Rev[j].EWallModule[temp4].EdgeList1.Add(12);

                                Floor_Rev[i].WallMember_Rev[j].EWallModule[temp4].EdgeList2.Add(13);

                                Floor_Rev[i].WallMember_Rev[j].EWallModule[temp5].EdgeList1.Add(17);
                                Floor_Rev[i].WallMember_Rev[j].EWallModule[temp5].EdgeList1.Add(12);

                                Floor_Rev[i].WallMember_Rev[j].EWallModule[temp5].EdgeList2.Add(13);
                            }
                        }
                    }

                    //为每一个墙肢构件添加墙肢类型
                    Floor_Rev[i].WallMember_Rev[j].WallMemberType = WallType;
                }
            }

            // Lets the Windows Forms message loop run once after all floors are done, so the
            // progress window can repaint; nothing inside the loops above yields to it.
            Application.DoEvents();
        }
    }
}
