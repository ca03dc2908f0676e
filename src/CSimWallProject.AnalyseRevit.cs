/*
 * Turns the per-floor wall and column arrays of CSimWallProject into a shared node graph, and then
 * into the edge-member pieces of each wall, all inside AnalyseRevit_Rev. The method runs as a
 * fixed chain of stages. It merges wall end points into Node_Rev entries and links them to
 * columns. It extends each WallLong for touching walls and columns, then reads coupling-beam walls
 * from the Revit document to adjust first-floor walls. It groups crossing walls to set YorG and
 * splits walls at mid crossings into M_SplitWall_Rev. Finally it cuts each split piece into
 * EdgeWall_Rev, ShadeMember_Rev and CommonWall_Rev entries. Each stage reads what the earlier ones
 * wrote, so the order cannot change; Node_Rev and NodeNum_Rev are shared by all floors and only
 * grow, the model arrays are indexed from 1 with slot 0 unused, and Revit lengths are turned from
 * feet into millimetres with 304.8.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Runtime.CompilerServices;
using CommonMethod;
using CommonDataInterface;
using PlaneDesign;
using CommonVersionConflict;
using UserFamilyAssembly;
using CommonBase;
using CommonProjectAssembly;


using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Windows;

using CommonBaseAssembly;
using CommonWallAssembly;



namespace WallDesign
{
    public partial class CSimWallProject : ProjectAssembly
    {
        #region Rev

        /// <summary>
        /// 主程序(Rev)
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void AnalyseRevit_Rev(Document Doc, WALL001001 wall_001001, WallPlotFloorInfo plotFloor, bool IfYBZ, bool IfFloor, List<XYZ> YBZPtList, double Intensity)
        {
            //划分节点和杆件
            MyWinPro.ProSet(100, true, "组装构件...");
            // i, j and k are loop counters shared by every stage below rather than scoped per
            // loop; the coupling-beam stage also relies on the value k is left with after its
            // level loop, using it as a found flag.
            int i;
            int j;
            int k;
            // Stage one, per floor: each wall adds two provisional nodes to NewNode, positions
            // that IfMatch pairs are merged into global Node_Rev entries, and then column outlines
            // are tested against those nodes. NodeNum_Rev is not reset between floors, so node
            // numbers on floor 2 continue after the last node made for floor 1, and every wall's
            // StJdNum and EndJdNum index the one shared Node_Rev array.
            for (i = 1; i <= FloorNum_Rev; i++)
            {
                //新建节点和转换柱并给墙体赋予起点和终点节点号
                CSimNode_Rev[] NewNode = new CSimNode_Rev[2 * Floor_Rev[i].WallNum_Rev + 1];
                // TotalNodeNum numbers NewNode from 1, so wall j gets slots 2j-1 (start) and 2j
                // (end); that is why NewNode is sized 2*WallNum_Rev+1. Example: wall 3 uses slots
                // 5 and 6.
                int TotalNodeNum = 0;
                for (j = 1; j <= Floor_Rev[i].WallNum_Rev; j++)
                {
                    //起点
                    NewNode[++TotalNodeNum] = new CSimNode_Rev();
                    // Only x and y are copied into the provisional node, so the merge and the
                    // column test below compare positions in plan.
                    NewNode[TotalNodeNum].x = Floor_Rev[i].Wall_Rev[j].Stx;
                    NewNode[TotalNodeNum].y = Floor_Rev[i].Wall_Rev[j].Sty;
                    // Wall[0] keeps the wall index and Wall[1] records which end the slot came
                    // from, 0 for the start and 1 for the end; the merge below reads Wall[1] to
                    // decide whether StJdNum or EndJdNum of that wall is rewritten.
                    NewNode[TotalNodeNum].Wall[0] = j;
                    NewNode[TotalNodeNum].Wall[1] = 0;
                    // For now StJdNum and EndJdNum hold a NewNode slot number; the merge loop
                    // overwrites them with the Node_Rev number of every slot it takes out of
                    // conBox.
                    Floor_Rev[i].Wall_Rev[j].StJdNum = TotalNodeNum;
                    //终点
                    NewNode[++TotalNodeNum] = new CSimNode_Rev();
                    NewNode[TotalNodeNum].x = Floor_Rev[i].Wall_Rev[j].Endx;
                    NewNode[TotalNodeNum].y = Floor_Rev[i].Wall_Rev[j].Endy;
                    NewNode[TotalNodeNum].Wall[0] = j;
                    NewNode[TotalNodeNum].Wall[1] = 1;
                    Floor_Rev[i].Wall_Rev[j].EndJdNum = TotalNodeNum;
                }
                //归类点
                CDataContainer conBox = new CDataContainer();
                // conBox is loaded with the slot numbers 1 to 2*WallNum_Rev. Each pass of the
                // while loop takes one slot with Get as the seed of a new global node, and the
                // loop runs until the container reports a Content of 0.
                conBox.SetContainer(1, 2 * Floor_Rev[i].WallNum_Rev);
                while (conBox.Content > 0)
                {
                    int effect = conBox.Get();
                    // Each seed becomes a new global node. Node_Rev is kept at length
                    // NodeNum_Rev+1 because slot 0 is never used. When NodeNum_Rev reaches 1 the
                    // array is created fresh with two slots, which drops anything Node_Rev
                    // referred to before. Later nodes extend it with Array.Resize, which keeps the
                    // existing entries.
                    NodeNum_Rev=NodeNum_Rev+1;
                    if (NodeNum_Rev == 1)
                    {
                        Node_Rev = new CSimNode_Rev[2];
                    }
                    else
                    {
                        Array.Resize(ref Node_Rev, NodeNum_Rev + 1);
                    }
                    Node_Rev[NodeNum_Rev] = new CSimNode_Rev();
                    Node_Rev[NodeNum_Rev].x = NewNode[effect].x;
                    Node_Rev[NodeNum_Rev].y = NewNode[effect].y;
                    // The node's Wall list is written at index WallNum and WallNum then increases,
                    // so after merging WallNum counts the wall ends that meet at this point; the
                    // Wall array has to have room for every end that IfMatch gathers here.
                    Node_Rev[NodeNum_Rev].Wall[Node_Rev[NodeNum_Rev].WallNum] = NewNode[effect].Wall[0];
                    Node_Rev[NodeNum_Rev].WallNum++;
                    // Wall[1] of the seed tells which end of its wall it was, and that field of
                    // the wall is redirected from the NewNode slot to the new Node_Rev number.
                    if (NewNode[effect].Wall[1] == 0)
                    {
                        Floor_Rev[i].Wall_Rev[NewNode[effect].Wall[0]].StJdNum = NodeNum_Rev;
                    }
                    if (NewNode[effect].Wall[1] == 1)
                    {
                        Floor_Rev[i].Wall_Rev[NewNode[effect].Wall[0]].EndJdNum = NodeNum_Rev;
                    }
                    //归并
                    for (k = 1; k <= conBox.Content; k++)
                    {
                        int e = conBox.ShowData();
                        // The comparison is between the seed and the slot ShowData returns, not
                        // between two arbitrary remaining slots, so a slot joins a node only when
                        // it pairs with that node's seed.
                        if (EleMath.IfMatch(NewNode[effect], NewNode[e]))
                        {
                            conBox.DataDecrease(e);
                            Node_Rev[NodeNum_Rev].Wall[Node_Rev[NodeNum_Rev].WallNum] = NewNode[e].Wall[0];
                            Node_Rev[NodeNum_Rev].WallNum++;
                            if (NewNode[e].Wall[1] == 0)
                            {
                                Floor_Rev[i].Wall_Rev[NewNode[e].Wall[0]].StJdNum = NodeNum_Rev;
                            }
                            if (NewNode[e].Wall[1] == 1)
                            {
                                Floor_Rev[i].Wall_Rev[NewNode[e].Wall[0]].EndJdNum = NodeNum_Rev;
                            }
                        }
                    }
                }
                //连接点与柱
                for (j = 1; j <= Floor_Rev[i].ColumnNum_Rev; j++)
                {
                    for (k = 1; k <= Floor_Rev[i].WallNum_Rev; k++)
                    {
                        //起点
                        CMyPoint TestPt = new CMyPoint();
                        // TestPt is reused for both ends of the wall and only its x and y are set,
                        // so the column test is made in plan.
                        TestPt.x = Node_Rev[Floor_Rev[i].Wall_Rev[k].StJdNum].x;
                        TestPt.y = Node_Rev[Floor_Rev[i].Wall_Rev[k].StJdNum].y;
                        if (EleMath.IfIn(Floor_Rev[i].Column_Rev[j], TestPt))
                        {
                            Node_Rev[Floor_Rev[i].Wall_Rev[k].StJdNum].ZuJd = j;
                            Floor_Rev[i].Column_Rev[j].StJdNum = Floor_Rev[i].Wall_Rev[k].StJdNum;
                            break;
                        }
                        // The end node of a wall is only reached when its start node was not
                        // inside the column, since a hit on the start breaks out of the wall loop.
                        TestPt.x = Node_Rev[Floor_Rev[i].Wall_Rev[k].EndJdNum].x;
                        TestPt.y = Node_Rev[Floor_Rev[i].Wall_Rev[k].EndJdNum].y;
                        if (EleMath.IfIn(Floor_Rev[i].Column_Rev[j], TestPt))
                        {
                            Node_Rev[Floor_Rev[i].Wall_Rev[k].EndJdNum].ZuJd = j;
                            Floor_Rev[i].Column_Rev[j].StJdNum = Floor_Rev[i].Wall_Rev[k].EndJdNum;
                            break;
                        }
                    }
                }
            }

            // Application.DoEvents lets Windows Forms handle pending window messages, such as
            // repainting after the MyWinPro.ProSet text update, before the next long loop starts.
            System.Windows.Forms.Application.DoEvents();
            //划分墙体
            MyWinPro.ProSet(100, true, "划分杆件...");
            // Stage two sets WallLong for each floor wall. It starts from Lwc plus half of the
            // widest B values of walls that touch this wall's ends. It may then replace that with
            // H plus the length the wall gains by running into the columns at its ends, whichever
            // is larger.
            for (i = 1; i <= FloorNum_Rev; i++)
            {
                for (j = 1; j <= Floor_Rev[i].WallNum_Rev; j++)
                {
                    // SrExp gathers the allowance at the wall's start and ExExp the one at its
                    // end; both are ints, so the halving below is integer division.
                    int SrExp = 0;
                    int ExExp = 0;
                    //检查交叉
                    for (k = 1; k <= Floor_Rev[i].WallNum_Rev; k++)
                    {
                        if (EleMath.IfCross(Floor_Rev[i].Wall_Rev[j], Floor_Rev[i].Wall_Rev[k]))
                        {
                            int CrossPointStyle = 0;
                            // GetCross with 40 as the third argument classifies the meeting
                            // through PointStyle. The first group of codes, 11, 12 and 31 and
                            // their three-digit forms, are the ones stage five treats as touching
                            // wall j's start. The second group, 21, 22 and 32 and their forms,
                            // touch its end. Any other code, such as the mid-crossing codes 33, 34
                            // or 4, adds nothing here.
                            CrossPointStyle = EleMath.GetCross(Floor_Rev[i].Wall_Rev[j], Floor_Rev[i].Wall_Rev[k], 40).PointStyle;
                            if (CrossPointStyle == 11 || CrossPointStyle == 12 || CrossPointStyle == 31
                                || CrossPointStyle == 111 || CrossPointStyle == 112 || CrossPointStyle == 331)
                            {
                                // Only the widest touching wall counts on each side: Math.Max
                                // keeps the largest B, converted to int, over all touching walls.
                                SrExp = Math.Max(Convert.ToInt32(Floor_Rev[i].Wall_Rev[k].B), SrExp);
                            }
                            if (CrossPointStyle == 21 || CrossPointStyle == 22 || CrossPointStyle == 32
                                || CrossPointStyle == 221 || CrossPointStyle == 222 || CrossPointStyle == 332)
                            {
                                ExExp = Math.Max(Convert.ToInt32(Floor_Rev[i].Wall_Rev[k].B), ExExp);
                            }
                        }
                    }
                    // Worked example: Lwc 3000 with a wall of B 200 at the start and one of B 250
                    // at the end gives (200+250)/2 = 225 and WallLong 3225. With 200 and 199 the
                    // integer division drops the half and adds 199.
                    Floor_Rev[i].Wall_Rev[j].WallLong = Floor_Rev[i].Wall_Rev[j].Lwc + (SrExp + ExExp) / 2;
                    // The two allowances are reset and reused for the column case, measured along
                    // TestLine, which is the plain wall axis from start to end.
                    CMyLine TestLine = new CMyLine();
                    CMyPoint TestPt = new CMyPoint();
                    SrExp = 0;
                    ExExp = 0;
                    TestLine.Stx = Floor_Rev[i].Wall_Rev[j].Stx;
                    TestLine.Sty = Floor_Rev[i].Wall_Rev[j].Sty;
                    TestLine.Endx = Floor_Rev[i].Wall_Rev[j].Endx;
                    TestLine.Endy = Floor_Rev[i].Wall_Rev[j].Endy;
                    int JdNum;
                    //起点
                    JdNum = Floor_Rev[i].Wall_Rev[j].StJdNum;
                    // When the start node sits in a column, GetOutline builds the column's outline
                    // and GetCross with true intersects the wall axis with it, measured from the
                    // wall's far end. SrExp is that distance minus the axis length, the length the
                    // crossing lies past the start point. Example: a 3000 axis with the crossing
                    // 3400 from the end point gives 400. Convert.ToInt32 rounds to the nearest
                    // integer, with halves going to the even one.
                    if (Node_Rev[JdNum].ZuJd != 0)
                    {
                        Floor_Rev[i].Column_Rev[Node_Rev[JdNum].ZuJd].GetOutline();
                        TestPt.x = Floor_Rev[i].Wall_Rev[j].Endx;
                        TestPt.y = Floor_Rev[i].Wall_Rev[j].Endy;
                        SrExp = Convert.ToInt32(MathCal.CalDist(EleMath.GetCross(TestLine, Floor_Rev[i].Column_Rev[Node_Rev[JdNum].ZuJd], TestPt, true), TestPt) - TestLine.GetLineLong());
                    }
                    //终点
                    JdNum = Floor_Rev[i].Wall_Rev[j].EndJdNum;
                    // The end node is handled the same way, measured from the start point, and the
                    // result goes into ExExp.
                    if (Node_Rev[JdNum].ZuJd != 0)
                    {
                        Floor_Rev[i].Column_Rev[Node_Rev[JdNum].ZuJd].GetOutline();
                        TestPt.x = Floor_Rev[i].Wall_Rev[j].Stx;
                        TestPt.y = Floor_Rev[i].Wall_Rev[j].Sty;
                        ExExp = Convert.ToInt32(MathCal.CalDist(EleMath.GetCross(TestLine, Floor_Rev[i].Column_Rev[Node_Rev[JdNum].ZuJd], TestPt, true), TestPt) - TestLine.GetLineLong());
                    }
                    // HalfH is H plus both column allowances, and it can only raise WallLong,
                    // never lower it. Example: H 2800 with SrExp 400 and ExExp 0 gives 3200, so a
                    // WallLong of 3000 becomes 3200 while one of 3225 stays.
                    double HalfH = Floor_Rev[i].Wall_Rev[j].H + SrExp + ExExp;
                    if(HalfH > Floor_Rev[i].Wall_Rev[j].WallLong)
                    {
                        Floor_Rev[i].Wall_Rev[j].WallLong = HalfH;
                    }
                }
            }

            System.Windows.Forms.Application.DoEvents();

            //确定是否有上下层共享的墙体
            MyWinPro.ProSet(100, true, "确定连梁...");
            // Stage three runs only with more than two levels, because the first and last entries
            // of LevelList are left out below and at least one interior level is needed. It
            // changes only walls of Floor_Rev[1]. For each one it looks for Revit walls with the
            // same 模型编号 value, a name containing 连梁-, a base on an interior level and a location
            // line overlapping the wall, and folds values read from them into OverUc and OverNfw.
            if (plotFloor.LevelList.Count > 2)
            {
                //收集所有墙体
                IList<Element> wallList = (new FilteredElementCollector(Doc)).OfClass(typeof(Wall)).ToElements();
               
                for (j = 1; j <= Floor_Rev[1].WallNum_Rev; j++)
                {
                    // HalfMatchExp counts the overlapping coupling-beam walls found on interior
                    // levels for this floor-1 wall; it is compared with LevelList.Count - 2, the
                    // number of interior levels.
                    int HalfMatchExp = 0;
                    // GetParameters("模型编号").First() runs for every wall in Doc, and a wall without
                    // that parameter makes First throw InvalidOperationException. AsInteger is
                    // compared with the floor wall's ModelId, and only elements whose name also
                    // contains 连梁- go on to the level check.
                    foreach (Element eachWall in wallList)
                    {

                        //模型编号是否一致
                        if (eachWall.GetParameters("模型编号").First<Parameter>().AsInteger() == Floor_Rev[1].Wall_Rev[j].ModelId && eachWall.Name.Contains("连梁-"))
                        {
                            // The level is read through WALL_BASE_CONSTRAINT as an element id. The
                            // result of GetElement is then checked with "as Level", and anything
                            // that is not a level is skipped.
                            Parameter LevelIndex = eachWall.get_Parameter(BuiltInParameter.WALL_BASE_CONSTRAINT);
                            Level BaseLevel = Doc.GetElement(LevelIndex.AsElementId()) as Level;
                            // The completion test that ends the scan sits inside this block, so it
                            // is only evaluated right after a wall that passed the id, name and
                            // level reads.
                            if (BaseLevel != null)
                            {
                                //确定连梁是否位于首末层，选出位于中间层的连梁
                                for (k = 1; k < plotFloor.LevelList.Count - 1; k++)
                                {
                                    // Level.Elevation is in feet and becomes millimetres through
                                    // 304.8, while LevelList entries are multiplied by 1000, so
                                    // they are compared as metres; 300 is IsNumAlmostEqual's third
                                    // argument. Only indices 1 to Count-2 are tried. On a match k
                                    // is set to Count+2 and the loop's own k++ makes it Count+3,
                                    // which ends the loop; without a match k ends at Count-1.
                                    // Example: five levels and a match at index 2 give k 7, then
                                    // 8, which the test below reads as 5+3.
                                    if (MathCal.IsNumAlmostEqual(BaseLevel.Elevation * 304.8, plotFloor.LevelList[k] * 1000, 300))
                                    {
                                        k = plotFloor.LevelList.Count + 2;
                                    }
                                }

                                // k equal to Count+3 therefore means the coupling-beam wall's base
                                // lies on an interior level.
                                if (k == plotFloor.LevelList.Count + 3)
                                {
                                    //判定是否满足互相覆盖
                                    Wall tmpWall = eachWall as Wall;
                                    // The Revit wall's location curve end points are converted to
                                    // millimetres in plan with z dropped, and IfOverlap above 0
                                    // with the floor-1 wall's line counts as a match.
                                    LocationCurve tmpLocationCurve = tmpWall.Location as LocationCurve;
                                    CMyLine tmpCMyLine = new CMyLine() { Stx = tmpLocationCurve.Curve.GetEndPoint(0).X * 304.8, Sty = tmpLocationCurve.Curve.GetEndPoint(0).Y * 304.8, Endx = tmpLocationCurve.Curve.GetEndPoint(1).X * 304.8, Endy = tmpLocationCurve.Curve.GetEndPoint(1).Y * 304.8 };
                                    if (MathCal.IfOverlap(tmpCMyLine, Floor_Rev[1].Wall_Rev[j].GetLine()) > 0)
                                    {
                                        HalfMatchExp++;
                                        //纵筋
                                        string spcBH = tmpWall.GetParameters(ProjectGlobals.GetSysPubPara().ProductionTestPlaneRein).First<Parameter>().AsString();
                                        if (spcBH != null)
                                        {
                                            //Uc
                                            string[] sdfz = spcBH.Split(new char[] { '#' }, StringSplitOptions.RemoveEmptyEntries);
                                            Floor_Rev[1].Wall_Rev[j].OverUc = Math.Max(Floor_Rev[1].Wall_Rev[j].OverUc, Convert.ToDouble(sdfz[7]));
                                            Floor_Rev[1].Wall_Rev[j].OverNfw = Math.Min(Floor_Rev[1].Wall_Rev[j].OverNfw, Convert.ToInt32(sdfz[0]));
                                        }
                                    }
                                }

                                // Once the matches equal the number of interior levels, the wall's
                                // own Uc and Nfw are folded in and break stops scanning Revit
                                // walls for this floor-1 wall. Example: six levels give four
                                // interior levels, so four overlapping coupling-beam walls are
                                // needed. With fewer matches OverUc and OverNfw keep only the
                                // values read from the matches, and the wall's own Uc and Nfw are
                                // not folded in here.
                                if (HalfMatchExp == plotFloor.LevelList.Count - 2)
                                {
                                    Floor_Rev[1].Wall_Rev[j].OverUc = Math.Max(Floor_Rev[1].Wall_Rev[j].OverUc, Floor_Rev[1].Wall_Rev[j].Uc);
                                    Floor_Rev[1].Wall_Rev[j].OverNfw = Math.Min(Floor_Rev[1].Wall_Rev[j].OverNfw, Floor_Rev[1].Wall_Rev[j].Nfw);
                                    break;
                                }
                            }
                        }
                    }
                }
            }

            
            //设置约束边缘构件
            if (IfYBZ & IfFloor)//剪力墙
            {
                // Stage four with both IfYBZ and IfFloor set: the walls of a floor are gathered
                // into groups linked through IfCross. Every wall in a group then gets the group's
                // largest OverUc as ToUc, its smallest OverNfw as ToNfw and one shared YorG. The
                // single & evaluates both bools, which for bool operands gives the same result as
                // &&.
                for (i = 1; i <= FloorNum_Rev; i++)
                {
                    // conWall starts with wall numbers 1 to WallNum_Rev. Both for loops below have
                    // no increment and run until their container's Content is 0, so they depend on
                    // Get and DataDecrease shrinking Content.
                    CommonBase.CDataContainer conWall = new CommonBase.CDataContainer(1, Floor_Rev[i].WallNum_Rev);
                    for (j = 0; j < conWall.Content; )
                    {
                        List<CSimWall_Rev> ListWall = new List<CSimWall_Rev>();
                        CommonBase.CDataContainer conInWall = new CommonBase.CDataContainer();
                        // conInWall is a worklist seeded with one wall taken from conWall. Each
                        // wall taken from it is tested against every wall still in conWall, and
                        // crossing walls move from conWall into the worklist, so the group grows
                        // until no remaining wall crosses any member.
                        conInWall.Add(conWall.Get());
                        for (k = 0; k < conInWall.Content; )
                        {
                            int e = conInWall.Get();
                            ListWall.Add(Floor_Rev[i].Wall_Rev[e]);//添加构件
                            // LastWall fixes the scan length before matches are removed, so
                            // ShowData is called that many times even though conWall shrinks
                            // during the scan.
                            int LastWall = conWall.Content;//此次开始添加构件
                            for (int g = 0; g < LastWall; g++)
                            {
                                int m = conWall.ShowData();
                                if (EleMath.IfCross(Floor_Rev[i].Wall_Rev[e], Floor_Rev[i].Wall_Rev[m]))
                                {
                                    conWall.DataDecrease(m);
                                    conInWall.Add(m);
                                    // A crossing wall is added to ListWall here and again when it
                                    // is later taken from conInWall, so a wall can appear twice;
                                    // the maximum and minimum taken below are not changed by that.
                                    ListWall.Add(Floor_Rev[i].Wall_Rev[m]);//添加构件
                                }
                            }
                        }
                        // MaxUc starts at 0 and MinWallStyle at 10, so the group's values replace
                        // them unless every OverNfw is 10 or more. YorG starts at 1 and is cleared
                        // to 0 only in three low-ratio cases: MinWallStyle 1 with Intensity 9 and
                        // MaxUc below 0.1, MinWallStyle 1 with Intensity 6, 7, 7.5, 8 or 8.5 and
                        // MaxUc below 0.2, or MinWallStyle 2 or 3 with MaxUc below 0.3. Intensity
                        // is tested for exact equality, so a value such as 7.4 keeps YorG 1 when
                        // MinWallStyle is 1.
                        double MaxUc = 0;
                        int MinWallStyle = 10;
                        int IfYorG = 1;
                        foreach (CSimWall_Rev DatWall1 in ListWall)
                        {
                            MaxUc = Math.Max(MaxUc, DatWall1.OverUc);//最大轴压比
                            MinWallStyle = Math.Min(MinWallStyle, DatWall1.OverNfw);//最低抗震等级
                        }
                        // Example: a group with OverUc 0.15 and 0.25 and OverNfw 2 and 3 gives
                        // MaxUc 0.25 and MinWallStyle 2. Since 0.25 is below 0.3, every wall in
                        // the group gets YorG 0 and ToUc 0.25.
                        if (MinWallStyle == 1 && Intensity == 9 && MaxUc < 0.1)
                        {
                            IfYorG = 0;
                        }
                        else if (MinWallStyle == 1 && (Intensity == 6 || Intensity == 7 || Intensity == 7.5 || Intensity == 8 || Intensity == 8.5) && MaxUc < 0.2)
                        {
                            IfYorG = 0;
                        }
                        else if ((MinWallStyle == 2 || MinWallStyle == 3) && MaxUc < 0.3)
                        {
                            IfYorG = 0;
                        }
                        // The group values are written straight into the CSimWall_Rev objects held
                        // in Floor_Rev[i].Wall_Rev, because ListWall holds references to those
                        // same instances.
                        foreach (CSimWall_Rev DatWall2 in ListWall)
                        {
                            DatWall2.ToUc = MaxUc;//施加轴压比
                            DatWall2.ToNfw = MinWallStyle;//施加抗震等级
                            DatWall2.YorG = IfYorG;
                        }
                    }
                }
            }
            else if (IfYBZ && !IfFloor)//仅异形柱
            {
                // With IfYBZ set but not IfFloor, every wall gets YorG 1 and ToUc and ToNfw are
                // not set by this stage; stage seven therefore reads Nfw instead of ToNfw in this
                // mode.
                for (i = 1; i <= FloorNum_Rev; i++)
                {
                    for (j = 1; j <= Floor_Rev[i].WallNum_Rev; j++)
                    {
                        Floor_Rev[i].Wall_Rev[j].YorG = 1;
                    }
                }
            }
            else if (!IfYBZ)
            {
                // Without IfYBZ every wall gets YorG 0; together the three branches cover every
                // combination of the two flags.
                for (i = 1; i <= FloorNum_Rev; i++)
                {
                    for (j = 1; j <= Floor_Rev[i].WallNum_Rev; j++)
                    {
                        Floor_Rev[i].Wall_Rev[j].YorG = 0;
                    }
                }
            }

            System.Windows.Forms.Application.DoEvents();
            //创建构模板
            MyWinPro.ProSet(100, true, "绘制剖面图...");
            // Stage five records how walls meet and splits walls at mid crossings. For wall j and
            // every other wall k that IfCross reports, the PointStyle from GetCross picks a node
            // style (JdStyle) for the touched end, or makes a new mid node. It also copies half of
            // the other wall's B into StWidth, EndWidth or MidWidth. Each three-digit code acts
            // like its two-digit partner but gives styles 6, 8 and 7 where that one gives 2, 4 and
            // 3.
            for (i = 1; i <= FloorNum_Rev; i++)
            {
                int m;
                //分离构件
                int SplitWallNum = 1;//创建分离构件开始计数
                for (j = 1; j <= Floor_Rev[i].WallNum_Rev; j++)
                {
                    // m is the next free index in the wall's AddJdNum list of mid nodes, which
                    // starts at 0 and moves together with TotalAddJd.
                    m = 0;
                    for (k = 1; k <= Floor_Rev[i].WallNum_Rev; k++)//分离点
                    {
                        if (EleMath.IfCross(Floor_Rev[i].Wall_Rev[j], Floor_Rev[i].Wall_Rev[k]) && k != j)
                        {
                            // CrossWallNum counts every other wall IfCross reports, whatever code
                            // GetCross then returns; a count of 0 makes both ends free ends with
                            // style 1 further down.
                            Floor_Rev[i].Wall_Rev[j].CrossWallNum++;
                            int SplitWallWallStyle = EleMath.GetCross(Floor_Rev[i].Wall_Rev[j], Floor_Rev[i].Wall_Rev[k], 40).PointStyle;
                            // Codes 31 and 331, and 32 and 332, mark only wall j's start or end
                            // node with style 4 or 8 and store half of wall k's B on that end of
                            // j; wall k itself is not changed.
                            if (SplitWallWallStyle == 31)
                            {
                                Node_Rev[Floor_Rev[i].Wall_Rev[j].StJdNum].JdStyle = 4;
                                Floor_Rev[i].Wall_Rev[j].StWidth = Convert.ToInt32(Floor_Rev[i].Wall_Rev[k].B / 2);
                            }
                            else if (SplitWallWallStyle == 331)
                            {
                                Node_Rev[Floor_Rev[i].Wall_Rev[j].StJdNum].JdStyle = 8;
                                Floor_Rev[i].Wall_Rev[j].StWidth = Convert.ToInt32(Floor_Rev[i].Wall_Rev[k].B / 2);
                            }
                            else if (SplitWallWallStyle == 32)
                            {
                                Node_Rev[Floor_Rev[i].Wall_Rev[j].EndJdNum].JdStyle = 4;
                                Floor_Rev[i].Wall_Rev[j].EndWidth = Convert.ToInt32(Floor_Rev[i].Wall_Rev[k].B / 2);
                            }
                            else if (SplitWallWallStyle == 332)
                            {
                                Node_Rev[Floor_Rev[i].Wall_Rev[j].EndJdNum].JdStyle = 8;
                                Floor_Rev[i].Wall_Rev[j].EndWidth = Convert.ToInt32(Floor_Rev[i].Wall_Rev[k].B / 2);
                            }
                            else if (SplitWallWallStyle == 33)
                            {
                                // Codes 33 and 333 mean wall k's start lies on wall j's body. A
                                // new Node_Rev entry is made at the crossing point, which GetCross
                                // is called again to obtain. It takes the column link of k's start
                                // node and is added to j's AddJdNum. k's start node and k's Stx,
                                // Sty and Stz then move onto that point, so later tests on k see
                                // the moved start; a wall k numbered below j has already been
                                // split with its earlier start.
                                NodeNum_Rev++;
                                Array.Resize(ref Node_Rev, NodeNum_Rev + 1);
                                Node_Rev[NodeNum_Rev] = new CSimNode_Rev();
                                CrossPoint CPoint= EleMath.GetCross(Floor_Rev[i].Wall_Rev[j], Floor_Rev[i].Wall_Rev[k], 40);
                                Node_Rev[NodeNum_Rev].x = CPoint.x;
                                Node_Rev[NodeNum_Rev].y = CPoint.y;
                                Node_Rev[NodeNum_Rev].z = CPoint.z;
                                Node_Rev[NodeNum_Rev].ZuJd = Node_Rev[Floor_Rev[i].Wall_Rev[k].StJdNum].ZuJd;
                                //构造中部节点
                                Node_Rev[NodeNum_Rev].JdStyle = 3;
                                // The mid node stores half of k's B as MidWidth, while k's start
                                // node gets style 4 and k stores half of j's B as StWidth. Any
                                // other wall that shares k's merged start node also sees the
                                // node's position move, though its own coordinate fields stay as
                                // they were.
                                Node_Rev[NodeNum_Rev].MidWidth = Convert.ToInt32(Floor_Rev[i].Wall_Rev[k].B / 2);
                                Node_Rev[Floor_Rev[i].Wall_Rev[k].StJdNum].JdStyle = 4;
                                Floor_Rev[i].Wall_Rev[k].StWidth = Convert.ToInt32(Floor_Rev[i].Wall_Rev[j].B / 2);
                                Floor_Rev[i].Wall_Rev[j].TotalAddJd++;
                                // AddJdNum is indexed from 0 with m, so it must have room for
                                // every mid crossing on wall j.
                                Floor_Rev[i].Wall_Rev[j].AddJdNum[m] = NodeNum_Rev;
                                m++;
                                Node_Rev[Floor_Rev[i].Wall_Rev[k].StJdNum].x = CPoint.x;
                                Node_Rev[Floor_Rev[i].Wall_Rev[k].StJdNum].y = CPoint.y;
                                Node_Rev[Floor_Rev[i].Wall_Rev[k].StJdNum].z = CPoint.z;
                                Floor_Rev[i].Wall_Rev[k].Stx = CPoint.x;
                                Floor_Rev[i].Wall_Rev[k].Sty = CPoint.y;
                                Floor_Rev[i].Wall_Rev[k].Stz = CPoint.z;
                            }
                            else if (SplitWallWallStyle == 333)
                            {
                                // Code 333 repeats the 33 case with the mid node styled 7 and k's
                                // start node styled 8.
                                NodeNum_Rev++;
                                Array.Resize(ref Node_Rev, NodeNum_Rev + 1);
                                Node_Rev[NodeNum_Rev] = new CSimNode_Rev();
                                CrossPoint CPoint = EleMath.GetCross(Floor_Rev[i].Wall_Rev[j], Floor_Rev[i].Wall_Rev[k], 40);
                                Node_Rev[NodeNum_Rev].x = CPoint.x;
                                Node_Rev[NodeNum_Rev].y = CPoint.y;
                                Node_Rev[NodeNum_Rev].z = CPoint.z;
                                Node_Rev[NodeNum_Rev].ZuJd = Node_Rev[Floor_Rev[i].Wall_Rev[k].StJdNum].ZuJd;
                                //构造中部节点
                                Node_Rev[NodeNum_Rev].JdStyle = 7;
                                Node_Rev[NodeNum_Rev].MidWidth = Convert.ToInt32(Floor_Rev[i].Wall_Rev[k].B / 2);
                                Node_Rev[Floor_Rev[i].Wall_Rev[k].StJdNum].JdStyle = 8;
                                Floor_Rev[i].Wall_Rev[k].StWidth = Convert.ToInt32(Floor_Rev[i].Wall_Rev[j].B / 2);
                                Floor_Rev[i].Wall_Rev[j].TotalAddJd++;
                                Floor_Rev[i].Wall_Rev[j].AddJdNum[m] = NodeNum_Rev;
                                m++;
                                Node_Rev[Floor_Rev[i].Wall_Rev[k].StJdNum].x = CPoint.x;
                                Node_Rev[Floor_Rev[i].Wall_Rev[k].StJdNum].y = CPoint.y;
                                Node_Rev[Floor_Rev[i].Wall_Rev[k].StJdNum].z = CPoint.z;
                                Floor_Rev[i].Wall_Rev[k].Stx = CPoint.x;
                                Floor_Rev[i].Wall_Rev[k].Sty = CPoint.y;
                                Floor_Rev[i].Wall_Rev[k].Stz = CPoint.z;
                            }
                            else if (SplitWallWallStyle == 34)
                            {
                                // Codes 34 and 334 mirror 33 and 333 for wall k's end: the column
                                // link comes from k's end node, and k's end node together with
                                // Endx, Endy and Endz moves onto the crossing point.
                                NodeNum_Rev++;
                                Array.Resize(ref Node_Rev, NodeNum_Rev + 1);
                                Node_Rev[NodeNum_Rev] = new CSimNode_Rev();
                                CrossPoint CPoint = EleMath.GetCross(Floor_Rev[i].Wall_Rev[j], Floor_Rev[i].Wall_Rev[k], 40);
                                Node_Rev[NodeNum_Rev].x = CPoint.x;
                                Node_Rev[NodeNum_Rev].y = CPoint.y;
                                Node_Rev[NodeNum_Rev].z = CPoint.z;
                                Node_Rev[NodeNum_Rev].ZuJd = Node_Rev[Floor_Rev[i].Wall_Rev[k].EndJdNum].ZuJd;
                                //构造中部节点
                                Node_Rev[NodeNum_Rev].JdStyle = 3;
                                Node_Rev[NodeNum_Rev].MidWidth = Convert.ToInt32(Floor_Rev[i].Wall_Rev[k].B / 2);
                                Node_Rev[Floor_Rev[i].Wall_Rev[k].EndJdNum].JdStyle = 4;
                                Floor_Rev[i].Wall_Rev[k].EndWidth = Convert.ToInt32(Floor_Rev[i].Wall_Rev[j].B / 2);
                                Floor_Rev[i].Wall_Rev[j].TotalAddJd++;
                                Floor_Rev[i].Wall_Rev[j].AddJdNum[m] = NodeNum_Rev;
                                m++;
                                Node_Rev[Floor_Rev[i].Wall_Rev[k].EndJdNum].x = CPoint.x;
                                Node_Rev[Floor_Rev[i].Wall_Rev[k].EndJdNum].y = CPoint.y;
                                Node_Rev[Floor_Rev[i].Wall_Rev[k].EndJdNum].z = CPoint.z;
                                Floor_Rev[i].Wall_Rev[k].Endx = CPoint.x;
                                Floor_Rev[i].Wall_Rev[k].Endy = CPoint.y;
                                Floor_Rev[i].Wall_Rev[k].Endz = CPoint.z;
                            }
                            else if (SplitWallWallStyle == 334)
                            {
                                NodeNum_Rev++;
                                Array.Resize(ref Node_Rev, NodeNum_Rev + 1);
                                Node_Rev[NodeNum_Rev] = new CSimNode_Rev();
                                CrossPoint CPoint = EleMath.GetCross(Floor_Rev[i].Wall_Rev[j], Floor_Rev[i].Wall_Rev[k], 40);
                                Node_Rev[NodeNum_Rev].x = CPoint.x;
                                Node_Rev[NodeNum_Rev].y = CPoint.y;
                                Node_Rev[NodeNum_Rev].z = CPoint.z;
                                Node_Rev[NodeNum_Rev].ZuJd = Node_Rev[Floor_Rev[i].Wall_Rev[k].EndJdNum].ZuJd;
                                //构造中部节点
                                Node_Rev[NodeNum_Rev].JdStyle = 7;
                                Node_Rev[NodeNum_Rev].MidWidth = Convert.ToInt32(Floor_Rev[i].Wall_Rev[k].B / 2);
                                Node_Rev[Floor_Rev[i].Wall_Rev[k].EndJdNum].JdStyle = 8;
                                Floor_Rev[i].Wall_Rev[k].EndWidth = Convert.ToInt32(Floor_Rev[i].Wall_Rev[j].B / 2);
                                Floor_Rev[i].Wall_Rev[j].TotalAddJd++;
                                Floor_Rev[i].Wall_Rev[j].AddJdNum[m] = NodeNum_Rev;
                                m++;
                                Node_Rev[Floor_Rev[i].Wall_Rev[k].EndJdNum].x = CPoint.x;
                                Node_Rev[Floor_Rev[i].Wall_Rev[k].EndJdNum].y = CPoint.y;
                                Node_Rev[Floor_Rev[i].Wall_Rev[k].EndJdNum].z = CPoint.z;
                                Floor_Rev[i].Wall_Rev[k].Endx = CPoint.x;
                                Floor_Rev[i].Wall_Rev[k].Endy = CPoint.y;
                                Floor_Rev[i].Wall_Rev[k].Endz = CPoint.z;
                            }

                            else if (SplitWallWallStyle == 4)
                            {
                                // Code 4 is a crossing through the middle of both walls. Here only
                                // wall j gets a mid node, styled 5 with half of k's B as MidWidth.
                                // No column link is copied and neither wall is moved.
                                NodeNum_Rev++;
                                Array.Resize(ref Node_Rev, NodeNum_Rev + 1);
                                Node_Rev[NodeNum_Rev] = new CSimNode_Rev();
                                CrossPoint CPoint = EleMath.GetCross(Floor_Rev[i].Wall_Rev[j], Floor_Rev[i].Wall_Rev[k], 40);
                                //构造中部节点
                                Node_Rev[NodeNum_Rev].x = CPoint.x;
                                Node_Rev[NodeNum_Rev].y = CPoint.y;
                                Node_Rev[NodeNum_Rev].z = CPoint.z;
                                Node_Rev[NodeNum_Rev].JdStyle = 5;
                                Node_Rev[NodeNum_Rev].MidWidth = Convert.ToInt32(Floor_Rev[i].Wall_Rev[k].B / 2);
                                Floor_Rev[i].Wall_Rev[j].TotalAddJd++;
                                Floor_Rev[i].Wall_Rev[j].AddJdNum[m] = NodeNum_Rev;
                                m++;
                            }
                            else if (SplitWallWallStyle == 11)
                            {
                                // Codes 11, 12, 21 and 22 join an end of j to an end of k: the
                                // first digit picks j's start (1) or end (2), the last digit picks
                                // k's start (1) or end (2). Both nodes get style 2, and each wall
                                // stores half of the other's B on that end. Example: code 12
                                // styles j's start and k's end. The forms 111, 112, 221 and 222 do
                                // the same with style 6.
                                Node_Rev[Floor_Rev[i].Wall_Rev[j].StJdNum].JdStyle = 2;
                                Floor_Rev[i].Wall_Rev[j].StWidth = Convert.ToInt32(Floor_Rev[i].Wall_Rev[k].B / 2);
                                Node_Rev[Floor_Rev[i].Wall_Rev[k].StJdNum].JdStyle = 2;
                                Floor_Rev[i].Wall_Rev[k].StWidth = Convert.ToInt32(Floor_Rev[i].Wall_Rev[j].B / 2);
                            }
                            else if (SplitWallWallStyle == 111)
                            {
                                Node_Rev[Floor_Rev[i].Wall_Rev[j].StJdNum].JdStyle = 6;
                                Floor_Rev[i].Wall_Rev[j].StWidth = Convert.ToInt32(Floor_Rev[i].Wall_Rev[k].B / 2);
                                Node_Rev[Floor_Rev[i].Wall_Rev[k].StJdNum].JdStyle = 6;
                                Floor_Rev[i].Wall_Rev[k].StWidth = Convert.ToInt32(Floor_Rev[i].Wall_Rev[j].B / 2);
                            }
                            else if (SplitWallWallStyle == 12)
                            {
                                Node_Rev[Floor_Rev[i].Wall_Rev[j].StJdNum].JdStyle = 2;
                                Floor_Rev[i].Wall_Rev[j].StWidth = Convert.ToInt32(Floor_Rev[i].Wall_Rev[k].B / 2);
                                Node_Rev[Floor_Rev[i].Wall_Rev[k].EndJdNum].JdStyle = 2;
                                Floor_Rev[i].Wall_Rev[k].EndWidth = Convert.ToInt32(Floor_Rev[i].Wall_Rev[j].B / 2);
                            }
                            else if (SplitWallWallStyle == 112)
                            {
                                Node_Rev[Floor_Rev[i].Wall_Rev[j].StJdNum].JdStyle = 6;
                                Floor_Rev[i].Wall_Rev[j].StWidth = Convert.ToInt32(Floor_Rev[i].Wall_Rev[k].B / 2);
                                Node_Rev[Floor_Rev[i].Wall_Rev[k].EndJdNum].JdStyle = 6;
                                Floor_Rev[i].Wall_Rev[k].EndWidth = Convert.ToInt32(Floor_Rev[i].Wall_Rev[j].B / 2);

                            }
                            else if (SplitWallWallStyle == 21)
                            {
                                Node_Rev[Floor_Rev[i].Wall_Rev[j].EndJdNum].JdStyle = 2;
                                Floor_Rev[i].Wall_Rev[j].EndWidth = Convert.ToInt32(Floor_Rev[i].Wall_Rev[k].B / 2);
                                Node_Rev[Floor_Rev[i].Wall_Rev[k].StJdNum].JdStyle = 2;
                                Floor_Rev[i].Wall_Rev[k].StWidth = Convert.ToInt32(Floor_Rev[i].Wall_Rev[j].B / 2);
                            }
                            else if (SplitWallWallStyle == 221)
                            {
                                Node_Rev[Floor_Rev[i].Wall_Rev[j].EndJdNum].JdStyle = 6;
                                Floor_Rev[i].Wall_Rev[j].EndWidth = Convert.ToInt32(Floor_Rev[i].Wall_Rev[k].B / 2);
                                Node_Rev[Floor_Rev[i].Wall_Rev[k].StJdNum].JdStyle = 6;
                                Floor_Rev[i].Wall_Rev[k].StWidth = Convert.ToInt32(Floor_Rev[i].Wall_Rev[j].B / 2);
                            }
                            else if (SplitWallWallStyle == 22)
                            {
                                Node_Rev[Floor_Rev[i].Wall_Rev[j].EndJdNum].JdStyle = 2;
                                Floor_Rev[i].Wall_Rev[j].EndWidth = Convert.ToInt32(Floor_Rev[i].Wall_Rev[k].B / 2);
                                Node_Rev[Floor_Rev[i].Wall_Rev[k].EndJdNum].JdStyle = 2;
                                Floor_Rev[i].Wall_Rev[k].EndWidth = Convert.ToInt32(Floor_Rev[i].Wall_Rev[j].B / 2);
                            }
                            else if (SplitWallWallStyle == 222)
                            {
                                Node_Rev[Floor_Rev[i].Wall_Rev[j].EndJdNum].JdStyle = 6;
                                Floor_Rev[i].Wall_Rev[j].EndWidth = Convert.ToInt32(Floor_Rev[i].Wall_Rev[k].B / 2);
                                Node_Rev[Floor_Rev[i].Wall_Rev[k].EndJdNum].JdStyle = 6;
                                Floor_Rev[i].Wall_Rev[k].EndWidth = Convert.ToInt32(Floor_Rev[i].Wall_Rev[j].B / 2);
                            }
                        }
                    }
                    // A wall that crosses nothing gets style 1 at both ends. Ends of crossing
                    // walls keep whatever style the codes above gave them, or their initial value
                    // if no code touched them; stage seven sends styles outside 1 to 7 to its last
                    // branch.
                    if (Floor_Rev[i].Wall_Rev[j].CrossWallNum == 0)
                    {
                        Node_Rev[Floor_Rev[i].Wall_Rev[j].StJdNum].JdStyle = 1;//阳角阴角纯墙端点
                        Node_Rev[Floor_Rev[i].Wall_Rev[j].EndJdNum].JdStyle = 1;//阳角阴角纯墙端点
                    }
                    //细分构件
                    if (Floor_Rev[i].Wall_Rev[j].TotalAddJd == 0)
                    {
                        Floor_Rev[i].M_SplitWallNum_Rev++;
                        // Growing the array by exactly one here matches the single piece written
                        // at SplitWallNum.
                        Array.Resize(ref Floor_Rev[i].M_SplitWall_Rev, Floor_Rev[i].M_SplitWallNum_Rev + 1);
                        Floor_Rev[i].M_SplitWall_Rev[SplitWallNum] = new CSimWall_Rev();
                        Floor_Rev[i].M_SplitWall_Rev[SplitWallNum].Stx = Floor_Rev[i].Wall_Rev[j].Stx;
                        Floor_Rev[i].M_SplitWall_Rev[SplitWallNum].Sty = Floor_Rev[i].Wall_Rev[j].Sty;
                        Floor_Rev[i].M_SplitWall_Rev[SplitWallNum].Stz = Floor_Rev[i].Wall_Rev[j].Stz;
                        Floor_Rev[i].M_SplitWall_Rev[SplitWallNum].Endx = Floor_Rev[i].Wall_Rev[j].Endx;
                        Floor_Rev[i].M_SplitWall_Rev[SplitWallNum].Endy = Floor_Rev[i].Wall_Rev[j].Endy;
                        Floor_Rev[i].M_SplitWall_Rev[SplitWallNum].Endz = Floor_Rev[i].Wall_Rev[j].Endz;
                        Floor_Rev[i].M_SplitWall_Rev[SplitWallNum].StJdNum = Floor_Rev[i].Wall_Rev[j].StJdNum;
                        Floor_Rev[i].M_SplitWall_Rev[SplitWallNum].EndJdNum = Floor_Rev[i].Wall_Rev[j].EndJdNum;
                        Floor_Rev[i].M_SplitWall_Rev[SplitWallNum].WallLong = Floor_Rev[i].Wall_Rev[j].WallLong;
                        Floor_Rev[i].M_SplitWall_Rev[SplitWallNum].StWidth = Floor_Rev[i].Wall_Rev[j].StWidth;
                        Floor_Rev[i].M_SplitWall_Rev[SplitWallNum].EndWidth = Floor_Rev[i].Wall_Rev[j].EndWidth;
                        Floor_Rev[i].M_SplitWall_Rev[SplitWallNum].StAs = Floor_Rev[i].Wall_Rev[j].StAs;
                        Floor_Rev[i].M_SplitWall_Rev[SplitWallNum].EndAs = Floor_Rev[i].Wall_Rev[j].EndAs;
                        Floor_Rev[i].M_SplitWall_Rev[SplitWallNum].Ash = Floor_Rev[i].Wall_Rev[j].Ash;
                        Floor_Rev[i].M_SplitWall_Rev[SplitWallNum].OldWallNum = j;
                        Floor_Rev[i].M_SplitWall_Rev[SplitWallNum].B = Floor_Rev[i].Wall_Rev[j].B;
                        Floor_Rev[i].M_SplitWall_Rev[SplitWallNum].Uc = Floor_Rev[i].Wall_Rev[j].Uc;
                        Floor_Rev[i].M_SplitWall_Rev[SplitWallNum].Nfw = Floor_Rev[i].Wall_Rev[j].Nfw;
                        Floor_Rev[i].M_SplitWall_Rev[SplitWallNum].ToUc = Floor_Rev[i].Wall_Rev[j].ToUc;
                        Floor_Rev[i].M_SplitWall_Rev[SplitWallNum].ToNfw = Floor_Rev[i].Wall_Rev[j].ToNfw;
                        Floor_Rev[i].M_SplitWall_Rev[SplitWallNum].YorG = Floor_Rev[i].Wall_Rev[j].YorG;
                        Floor_Rev[i].M_SplitWall_Rev[SplitWallNum].Rcw = Floor_Rev[i].Wall_Rev[j].Rcw;
                        Floor_Rev[i].M_SplitWall_Rev[SplitWallNum].Fy = Floor_Rev[i].Wall_Rev[j].Fy;
                        Floor_Rev[i].M_SplitWall_Rev[SplitWallNum].Fyv = Floor_Rev[i].Wall_Rev[j].Fyv;
                        Floor_Rev[i].M_SplitWall_Rev[SplitWallNum].Fyw = Floor_Rev[i].Wall_Rev[j].Fyw;
                        Floor_Rev[i].M_SplitWall_Rev[SplitWallNum].WallLong = Floor_Rev[i].Wall_Rev[j].WallLong;
                        SplitWallNum++;
                    }
                    else
                    {
                        // EdgeDist has one entry for each mid node on the wall.
                        double[] EdgeDist = new double[Floor_Rev[i].Wall_Rev[j].TotalAddJd];
                        int SplitTotalNum = Floor_Rev[i].Wall_Rev[j].TotalAddJd;
                        // The distance from the wall's start node to each mid node is measured.
                        // The two loops then sort EdgeDist from near to far and swap AddJdNum in
                        // step, so the mid nodes end up ordered along the wall. Pass t swaps in
                        // any later entry smaller than the current one, leaving the smallest of
                        // the rest at t. Example: mid nodes 2500 and 900 from the start become 900
                        // then 2500.
                        for (int t = 0; t < SplitTotalNum; t++)
                        {
                            EdgeDist[t] = EleMath.CalDist(Node_Rev[Floor_Rev[i].Wall_Rev[j].StJdNum], Node_Rev[Floor_Rev[i].Wall_Rev[j].AddJdNum[t]]);
                        }
                        for (int t = 0; t < SplitTotalNum; t++)
                        {
                            double tempjl = EdgeDist[t];
                            for (int r = t + 1; r < SplitTotalNum; r++)
                            {
                                if (EdgeDist[r] < tempjl)
                                {
                                    tempjl = EdgeDist[r];
                                    double exchange = EdgeDist[t];
                                    EdgeDist[t] = EdgeDist[r];
                                    EdgeDist[r] = exchange;
                                    int exchange2 = Floor_Rev[i].Wall_Rev[j].AddJdNum[t];
                                    Floor_Rev[i].Wall_Rev[j].AddJdNum[t] = Floor_Rev[i].Wall_Rev[j].AddJdNum[r];
                                    Floor_Rev[i].Wall_Rev[j].AddJdNum[r] = exchange2;
                                }
                            }
                        }
                        // A wall with n mid nodes becomes n+1 pieces. The first runs from the
                        // start node to the first mid node, the middle ones from each mid node to
                        // the next, and the last from the last mid node to the end node. In the
                        // example the pieces are start to 900, 900 to 2500 and 2500 to end. The
                        // array grows once for all pieces before they are written from
                        // SplitWallNum on.
                        Floor_Rev[i].M_SplitWallNum_Rev = Floor_Rev[i].M_SplitWallNum_Rev + Floor_Rev[i].Wall_Rev[j].TotalAddJd + 1;
                        Array.Resize(ref Floor_Rev[i].M_SplitWall_Rev, Floor_Rev[i].M_SplitWallNum_Rev + 1);
                        // Only the first piece takes StWidth and StAs and only the last takes
                        // EndWidth and EndAs; middle pieces leave them at their initial values.
                        // Every piece copies the whole wall's WallLong rather than its own length,
                        // so the lambda times WallLong sizes in stage seven use the full wall.
                        Floor_Rev[i].M_SplitWall_Rev[SplitWallNum] = new CSimWall_Rev();
                        Floor_Rev[i].M_SplitWall_Rev[SplitWallNum].Stx = Floor_Rev[i].Wall_Rev[j].Stx;
                        Floor_Rev[i].M_SplitWall_Rev[SplitWallNum].Sty = Floor_Rev[i].Wall_Rev[j].Sty;
                        Floor_Rev[i].M_SplitWall_Rev[SplitWallNum].Stz = Floor_Rev[i].Wall_Rev[j].Stz;
                        Floor_Rev[i].M_SplitWall_Rev[SplitWallNum].Endx = Node_Rev[Floor_Rev[i].Wall_Rev[j].AddJdNum[0]].x;
                        Floor_Rev[i].M_SplitWall_Rev[SplitWallNum].Endy = Node_Rev[Floor_Rev[i].Wall_Rev[j].AddJdNum[0]].y;
                        Floor_Rev[i].M_SplitWall_Rev[SplitWallNum].Endz = Node_Rev[Floor_Rev[i].Wall_Rev[j].AddJdNum[0]].z;
                        Floor_Rev[i].M_SplitWall_Rev[SplitWallNum].StJdNum = Floor_Rev[i].Wall_Rev[j].StJdNum;
                        Floor_Rev[i].M_SplitWall_Rev[SplitWallNum].EndJdNum = Floor_Rev[i].Wall_Rev[j].AddJdNum[0];
                        Floor_Rev[i].M_SplitWall_Rev[SplitWallNum].WallLong = Floor_Rev[i].Wall_Rev[j].WallLong;
                        Floor_Rev[i].M_SplitWall_Rev[SplitWallNum].StWidth = Floor_Rev[i].Wall_Rev[j].StWidth;
                        Floor_Rev[i].M_SplitWall_Rev[SplitWallNum].StAs = Floor_Rev[i].Wall_Rev[j].StAs;
                        Floor_Rev[i].M_SplitWall_Rev[SplitWallNum].Ash = Floor_Rev[i].Wall_Rev[j].Ash;
                        Floor_Rev[i].M_SplitWall_Rev[SplitWallNum].OldWallNum = j;
                        Floor_Rev[i].M_SplitWall_Rev[SplitWallNum].B = Floor_Rev[i].Wall_Rev[j].B;
                        Floor_Rev[i].M_SplitWall_Rev[SplitWallNum].Uc = Floor_Rev[i].Wall_Rev[j].Uc;
                        Floor_Rev[i].M_SplitWall_Rev[SplitWallNum].Nfw = Floor_Rev[i].Wall_Rev[j].Nfw;
                        Floor_Rev[i].M_SplitWall_Rev[SplitWallNum].ToUc = Floor_Rev[i].Wall_Rev[j].ToUc;
                        Floor_Rev[i].M_SplitWall_Rev[SplitWallNum].ToNfw = Floor_Rev[i].Wall_Rev[j].ToNfw;
                        Floor_Rev[i].M_SplitWall_Rev[SplitWallNum].YorG = Floor_Rev[i].Wall_Rev[j].YorG;
                        Floor_Rev[i].M_SplitWall_Rev[SplitWallNum].Rcw = Floor_Rev[i].Wall_Rev[j].Rcw;
                        Floor_Rev[i].M_SplitWall_Rev[SplitWallNum].Fy = Floor_Rev[i].Wall_Rev[j].Fy;
                        Floor_Rev[i].M_SplitWall_Rev[SplitWallNum].Fyv = Floor_Rev[i].Wall_Rev[j].Fyv;
                        Floor_Rev[i].M_SplitWall_Rev[SplitWallNum].Fyw = Floor_Rev[i].Wall_Rev[j].Fyw;
                        Floor_Rev[i].M_SplitWall_Rev[SplitWallNum].WallLong = Floor_Rev[i].Wall_Rev[j].WallLong;
                        SplitWallNum++;

                        // Middle pieces run between consecutive sorted mid nodes; with a single
                        // mid node this loop does not run and the wall becomes only a first and a
                        // last piece.
                        for (int t = 1; t < SplitTotalNum; t++)
                        {
                            Floor_Rev[i].M_SplitWall_Rev[SplitWallNum] = new CSimWall_Rev();
                            Floor_Rev[i].M_SplitWall_Rev[SplitWallNum].Stx = Node_Rev[Floor_Rev[i].Wall_Rev[j].AddJdNum[t - 1]].x;
                            Floor_Rev[i].M_SplitWall_Rev[SplitWallNum].Sty = Node_Rev[Floor_Rev[i].Wall_Rev[j].AddJdNum[t - 1]].y;
                            Floor_Rev[i].M_SplitWall_Rev[SplitWallNum].Stz = Node_Rev[Floor_Rev[i].Wall_Rev[j].AddJdNum[t - 1]].z;
                            Floor_Rev[i].M_SplitWall_Rev[SplitWallNum].Endx = Node_Rev[Floor_Rev[i].Wall_Rev[j].AddJdNum[t]].x;
                            Floor_Rev[i].M_SplitWall_Rev[SplitWallNum].Endy = Node_Rev[Floor_Rev[i].Wall_Rev[j].AddJdNum[t]].y;
                            Floor_Rev[i].M_SplitWall_Rev[SplitWallNum].Endz = Node_Rev[Floor_Rev[i].Wall_Rev[j].AddJdNum[t]].z;
                            Floor_Rev[i].M_SplitWall_Rev[SplitWallNum].StJdNum = Floor_Rev[i].Wall_Rev[j].AddJdNum[t-1];
                            Floor_Rev[i].M_SplitWall_Rev[SplitWallNum].EndJdNum = Floor_Rev[i].Wall_Rev[j].AddJdNum[t] ;
                            Floor_Rev[i].M_SplitWall_Rev[SplitWallNum].WallLong = Floor_Rev[i].Wall_Rev[j].WallLong;
                            Floor_Rev[i].M_SplitWall_Rev[SplitWallNum].Ash = Floor_Rev[i].Wall_Rev[j].Ash;
                            Floor_Rev[i].M_SplitWall_Rev[SplitWallNum].OldWallNum = j;
                            Floor_Rev[i].M_SplitWall_Rev[SplitWallNum].B = Floor_Rev[i].Wall_Rev[j].B;
                            Floor_Rev[i].M_SplitWall_Rev[SplitWallNum].Uc = Floor_Rev[i].Wall_Rev[j].Uc;
                            Floor_Rev[i].M_SplitWall_Rev[SplitWallNum].Nfw = Floor_Rev[i].Wall_Rev[j].Nfw;
                            Floor_Rev[i].M_SplitWall_Rev[SplitWallNum].ToUc = Floor_Rev[i].Wall_Rev[j].ToUc;
                            Floor_Rev[i].M_SplitWall_Rev[SplitWallNum].ToNfw = Floor_Rev[i].Wall_Rev[j].ToNfw;
                            Floor_Rev[i].M_SplitWall_Rev[SplitWallNum].YorG = Floor_Rev[i].Wall_Rev[j].YorG;
                            Floor_Rev[i].M_SplitWall_Rev[SplitWallNum].Rcw = Floor_Rev[i].Wall_Rev[j].Rcw;
                            Floor_Rev[i].M_SplitWall_Rev[SplitWallNum].Fy = Floor_Rev[i].Wall_Rev[j].Fy;
                            Floor_Rev[i].M_SplitWall_Rev[SplitWallNum].Fyv = Floor_Rev[i].Wall_Rev[j].Fyv;
                            Floor_Rev[i].M_SplitWall_Rev[SplitWallNum].Fyw = Floor_Rev[i].Wall_Rev[j].Fyw;
                            Floor_Rev[i].M_SplitWall_Rev[SplitWallNum].WallLong = Floor_Rev[i].Wall_Rev[j].WallLong;
                            SplitWallNum++;
                        }

                        // The last piece starts at the farthest mid node and keeps the wall's end
                        // node, EndWidth and EndAs.
                        Floor_Rev[i].M_SplitWall_Rev[SplitWallNum] = new CSimWall_Rev();
                        Floor_Rev[i].M_SplitWall_Rev[SplitWallNum].Stx = Node_Rev[Floor_Rev[i].Wall_Rev[j].AddJdNum[SplitTotalNum - 1]].x;
                        Floor_Rev[i].M_SplitWall_Rev[SplitWallNum].Sty = Node_Rev[Floor_Rev[i].Wall_Rev[j].AddJdNum[SplitTotalNum - 1]].y;
                        Floor_Rev[i].M_SplitWall_Rev[SplitWallNum].Stz = Node_Rev[Floor_Rev[i].Wall_Rev[j].AddJdNum[SplitTotalNum - 1]].z;
                        Floor_Rev[i].M_SplitWall_Rev[SplitWallNum].Endx = Floor_Rev[i].Wall_Rev[j].Endx;
                        Floor_Rev[i].M_SplitWall_Rev[SplitWallNum].Endy = Floor_Rev[i].Wall_Rev[j].Endy;
                        Floor_Rev[i].M_SplitWall_Rev[SplitWallNum].Endz = Floor_Rev[i].Wall_Rev[j].Endz;
                        Floor_Rev[i].M_SplitWall_Rev[SplitWallNum].StJdNum = Floor_Rev[i].Wall_Rev[j].AddJdNum[SplitTotalNum - 1];
                        Floor_Rev[i].M_SplitWall_Rev[SplitWallNum].EndJdNum = Floor_Rev[i].Wall_Rev[j].EndJdNum;
                        Floor_Rev[i].M_SplitWall_Rev[SplitWallNum].WallLong = Floor_Rev[i].Wall_Rev[j].WallLong;
                        Floor_Rev[i].M_SplitWall_Rev[SplitWallNum].EndWidth = Floor_Rev[i].Wall_Rev[j].EndWidth;
                        Floor_Rev[i].M_SplitWall_Rev[SplitWallNum].EndAs = Floor_Rev[i].Wall_Rev[j].EndAs;
                        Floor_Rev[i].M_SplitWall_Rev[SplitWallNum].Ash = Floor_Rev[i].Wall_Rev[j].Ash;
                        Floor_Rev[i].M_SplitWall_Rev[SplitWallNum].OldWallNum = j;
                        Floor_Rev[i].M_SplitWall_Rev[SplitWallNum].B = Floor_Rev[i].Wall_Rev[j].B;
                        Floor_Rev[i].M_SplitWall_Rev[SplitWallNum].Uc = Floor_Rev[i].Wall_Rev[j].Uc;
                        Floor_Rev[i].M_SplitWall_Rev[SplitWallNum].Nfw = Floor_Rev[i].Wall_Rev[j].Nfw;
                        Floor_Rev[i].M_SplitWall_Rev[SplitWallNum].ToUc = Floor_Rev[i].Wall_Rev[j].ToUc;
                        Floor_Rev[i].M_SplitWall_Rev[SplitWallNum].ToNfw = Floor_Rev[i].Wall_Rev[j].ToNfw;
                        Floor_Rev[i].M_SplitWall_Rev[SplitWallNum].YorG = Floor_Rev[i].Wall_Rev[j].YorG;
                        Floor_Rev[i].M_SplitWall_Rev[SplitWallNum].Rcw = Floor_Rev[i].Wall_Rev[j].Rcw;
                        Floor_Rev[i].M_SplitWall_Rev[SplitWallNum].Fy = Floor_Rev[i].Wall_Rev[j].Fy;
                        Floor_Rev[i].M_SplitWall_Rev[SplitWallNum].Fyv = Floor_Rev[i].Wall_Rev[j].Fyv;
                        Floor_Rev[i].M_SplitWall_Rev[SplitWallNum].Fyw = Floor_Rev[i].Wall_Rev[j].Fyw;
                        Floor_Rev[i].M_SplitWall_Rev[SplitWallNum].WallLong = Floor_Rev[i].Wall_Rev[j].WallLong;
                        SplitWallNum++;
                    }
                }
            }
            System.Windows.Forms.Application.DoEvents();


            // Stage six flags piece ends near the points in YBZPtList. Each point is converted
            // from feet to millimetres with z 0. A point within OutDist (400) of GetPt(true) sets
            // StYorG, and one within 400 of GetPt(false) sets EndYorG. The flags are only ever set
            // to 1 here, and stage seven treats a set flag like a YorG of 1 for that end alone.
            double OutDist = 400;
            for (i = 1; i <= FloorNum_Rev; i++)
            {
                for (j = 1; j <= Floor_Rev[i].M_SplitWallNum_Rev; j++)
                {
                    foreach(XYZ eachYBZPt in YBZPtList)
                    {
                        CMyPoint yPt = new CMyPoint(eachYBZPt.X * 304.8, eachYBZPt.Y * 304.8, 0);
                        if (MathCal.CalDist(yPt, Floor_Rev[i].M_SplitWall_Rev[j].GetPt(true))<=OutDist)
                        {
                            Floor_Rev[i].M_SplitWall_Rev[j].StYorG =1;
                        }
                        if (MathCal.CalDist(yPt, Floor_Rev[i].M_SplitWall_Rev[j].GetPt(false)) <= OutDist)
                        {
                            Floor_Rev[i].M_SplitWall_Rev[j].EndYorG = 1;
                        }
                    }
                }
            }



            MyWinPro.ProSet(100, true, "绘制约束边缘构件...");

            //挖取边缘构件部分
            for (i = 1; i <= FloorNum_Rev; i++)
            {
                // Stage seven, per floor. TotalInfo is replaced by a new CSimTotalInfo_Rev on each
                // floor, so afterwards it holds the one made for the last floor. edgemqnum1,
                // edgemqnum2 and edgemqnum3 are the next slots in EdgeWall_Rev, CommonWall_Rev and
                // ShadeMember_Rev. Like SplitWallNum, they line up with those arrays' counts only
                // when the counts start at 0 for the floor.
                TotalInfo = new CSimTotalInfo_Rev();
                int edgemqnum1 = 1;
                int edgemqnum2 = 1;
                int edgemqnum3 = 1;
                // For each split piece, SpaceLeft and SpaceRight size its start end and
                // SpaceLeftEnd and SpaceRightEnd its far end. The Right value is the length kept
                // as an edge wall. When Left exceeds it by at least int_Num2, the stretch between
                // them becomes a shade member. The piece is then cut according to how these
                // lengths fit between its two nodes.
                for (j = 1; j <= Floor_Rev[i].M_SplitWallNum_Rev; j++)
                {
                    //提取墙体约束边缘构件属性
                 
                    int SpaceLeft;
                    int SpaceRight;
                    int SpaceLeftEnd;
                    int SpaceRightEnd;
                    // lambda2 and lambda3 start at 0.2 and 0.15 and change only when IfYBZ is set;
                    // lambda1 is then set to one of them by each sizing branch.
                    double lambda1 = 0.2;
                    double lambda2 = 0.2;
                    double lambda3 = 0.15;
                    // SideN and SideF become 1 when the start or end edge is sized only by a mid
                    // node's width or by a column face. They are copied into YorNYz of the edge
                    // wall on that side when the piece is cut into two or three parts.
                    int SideF = 0;
                    int SideN = 0;

                    //根据轴压比查找lambda1 lambda2
                    if (IfYBZ & IfFloor)
                    { 
                        //计算lambda1 lambda2
                        //对于轴压比较小的剪力墙，可只按构造配置约束边缘构件
                        if (Floor_Rev[i].M_SplitWall_Rev[j].ToNfw == 0)
                        {
                            // In the combined mode the grade comes from ToNfw, set by stage four.
                            // ToNfw 0 gives 0.35 and 0.3, ToNfw 1 with Intensity 9 gives 0.25 and
                            // 0.2, and every other case gives 0.2 and 0.15.
                            lambda2 = 0.35;
                            lambda3 = 0.3;
                        }
                        else if (Floor_Rev[i].M_SplitWall_Rev[j].ToNfw == 1 && Intensity == 9)
                        {
                            lambda2 = 0.25;
                            lambda3 = 0.2;
                        }
                        else if (Floor_Rev[i].M_SplitWall_Rev[j].ToNfw == 1 && (Intensity == 6 || Intensity == 7 || Intensity == 7.5 || Intensity == 8 || Intensity == 8.5))
                        {
                            lambda2 = 0.2;
                            lambda3 = 0.15;
                        }
                        else
                        {
                            lambda2 = 0.2;
                            lambda3 = 0.15;
                        }
                    }
                    else if (IfYBZ && !IfFloor)
                    {
                        //计算lambda1 lambda2
                        //对于轴压比较小的剪力墙，可只按构造配置约束边缘构件
                        if (Floor_Rev[i].M_SplitWall_Rev[j].Nfw == 0)
                        {
                            // The same table is read from Nfw when only IfYBZ is set, since stage
                            // four fills ToNfw only in the combined mode.
                            lambda2 = 0.35;
                            lambda3 = 0.3;
                        }
                        else if (Floor_Rev[i].M_SplitWall_Rev[j].Nfw == 1 && Intensity == 9)
                        {
                            lambda2 = 0.25;
                            lambda3 = 0.2;
                        }
                        else if (Floor_Rev[i].M_SplitWall_Rev[j].Nfw == 1 && (Intensity == 6 || Intensity == 7 || Intensity == 7.5 || Intensity == 8 || Intensity == 8.5))
                        {
                            lambda2 = 0.2;
                            lambda3 = 0.15;
                        }
                        else
                        {
                            lambda2 = 0.2;
                            lambda3 = 0.15;
                        }
                    }
                    //找端点
                    if (Floor_Rev[i].M_SplitWall_Rev[j].YorG == 1 || Floor_Rev[i].M_SplitWall_Rev[j].StYorG == 1)
                    {
                        //构造边缘构件
                        int SplitWallWallStyle = Node_Rev[Floor_Rev[i].M_SplitWall_Rev[j].StJdNum].JdStyle;
                        // Full sizing for the start end, used when the piece has YorG 1 or stage
                        // six flagged its start; the branch follows the start node's JdStyle.
                        // Style 1, a free end: SpaceLeft is the largest of 400, lambda1 times
                        // WallLong and B. SpaceRight uses half of lambda1 times WallLong, and both
                        // go through GetModule with int_Num3. Example: WallLong 5000, lambda 0.2
                        // and B 200 give 1000 and 500 before GetModule.
                        if (SplitWallWallStyle == 1)
                        {
                            //左侧构造
                            lambda1 = lambda2;
                            SpaceLeft = Math.Max(400, Convert.ToInt32(lambda1 * Floor_Rev[i].M_SplitWall_Rev[j].WallLong));
                            SpaceLeft = Math.Max(Convert.ToInt32(Floor_Rev[i].M_SplitWall_Rev[j].B), SpaceLeft);
                            SpaceLeft = MathCal.GetModule((double)SpaceLeft, wall_001001.int_Num3);
                            //右侧构造
                            SpaceRight = Math.Max(400, Convert.ToInt32(lambda1 * Floor_Rev[i].M_SplitWall_Rev[j].WallLong / 2));
                            SpaceRight = Math.Max(Convert.ToInt32(Floor_Rev[i].M_SplitWall_Rev[j].B), SpaceRight);
                            SpaceRight = MathCal.GetModule((double)SpaceRight, wall_001001.int_Num3);
                        }
                        else if (SplitWallWallStyle == 2)
                        {
                            //左侧构造
                            lambda1 = lambda3;
                            // Style 2, an end joined to another wall's end: lambda1 times WallLong
                            // minus twice StWidth goes through GetModule with int_Num4 and StWidth
                            // is added back, with floors of StWidth+300 and B+StWidth. SpaceRight
                            // is the larger of B+StWidth and 300+StWidth. Example: WallLong 5000,
                            // lambda 0.15, StWidth 100, B 200 send 750-200 = 550 to GetModule, add
                            // 100, and compare with 400 and 300; SpaceRight is 400 before
                            // GetModule.
                            SpaceLeft = Math.Max(Floor_Rev[i].M_SplitWall_Rev[j].StWidth + 300, MathCal.GetModule(lambda1 * Floor_Rev[i].M_SplitWall_Rev[j].WallLong - 2 * Floor_Rev[i].M_SplitWall_Rev[j].StWidth, wall_001001.int_Num4) + Floor_Rev[i].M_SplitWall_Rev[j].StWidth);
                            SpaceLeft = Math.Max(SpaceLeft, Convert.ToInt32(Floor_Rev[i].M_SplitWall_Rev[j].B + Floor_Rev[i].M_SplitWall_Rev[j].StWidth));
                            //右侧构造
                            SpaceRight = Math.Max(Convert.ToInt32(Floor_Rev[i].M_SplitWall_Rev[j].B) + Floor_Rev[i].M_SplitWall_Rev[j].StWidth, 300 + Floor_Rev[i].M_SplitWall_Rev[j].StWidth);
                            SpaceRight = MathCal.GetModule((double)SpaceRight, wall_001001.int_Num4);
                        }
                        else if (SplitWallWallStyle == 3)
                        {
                            //左侧构造
                            lambda1 = lambda3;
                            // Styles 3 and 5 are mid nodes, so the sizes use the node's MidWidth
                            // instead of the piece's end width. SpaceLeft is the larger of
                            // MidWidth+300 and MidWidth+2B, SpaceRight the larger of MidWidth+B
                            // and MidWidth+300, and neither goes through GetModule.
                            SpaceLeft = Math.Max(Node_Rev[Floor_Rev[i].M_SplitWall_Rev[j].StJdNum].MidWidth + 300, Node_Rev[Floor_Rev[i].M_SplitWall_Rev[j].StJdNum].MidWidth + Convert.ToInt32(2 * Floor_Rev[i].M_SplitWall_Rev[j].B));
                            SpaceRight = Math.Max(Convert.ToInt32(Floor_Rev[i].M_SplitWall_Rev[j].B) + Node_Rev[Floor_Rev[i].M_SplitWall_Rev[j].StJdNum].MidWidth, 300 + Node_Rev[Floor_Rev[i].M_SplitWall_Rev[j].StJdNum].MidWidth);
                        }
                        else if (SplitWallWallStyle == 4)
                        {
                            //左侧构造
                            lambda1 = lambda3;
                            // Style 4, an end lying on another wall's body, uses the same formulas
                            // as style 2.
                            SpaceLeft = Math.Max(Floor_Rev[i].M_SplitWall_Rev[j].StWidth + 300, MathCal.GetModule(lambda1 * Floor_Rev[i].M_SplitWall_Rev[j].WallLong - 2 * Floor_Rev[i].M_SplitWall_Rev[j].StWidth, wall_001001.int_Num4) + Floor_Rev[i].M_SplitWall_Rev[j].StWidth);
                            SpaceLeft = Math.Max(SpaceLeft, Convert.ToInt32(Floor_Rev[i].M_SplitWall_Rev[j].StWidth + Floor_Rev[i].M_SplitWall_Rev[j].B));
                            //右侧构造
                            SpaceRight = Math.Max(Convert.ToInt32(Floor_Rev[i].M_SplitWall_Rev[j].B) + Floor_Rev[i].M_SplitWall_Rev[j].StWidth, 300 + Floor_Rev[i].M_SplitWall_Rev[j].StWidth);
                            SpaceRight = MathCal.GetModule((double)SpaceRight, wall_001001.int_Num4);

                        }
                        else if (SplitWallWallStyle == 5)
                        {
                            //左侧构造
                            lambda1 = lambda3;
                            SpaceLeft = Math.Max(Node_Rev[Floor_Rev[i].M_SplitWall_Rev[j].StJdNum].MidWidth + 300, Node_Rev[Floor_Rev[i].M_SplitWall_Rev[j].StJdNum].MidWidth + Convert.ToInt32(2 * Floor_Rev[i].M_SplitWall_Rev[j].B));
                            SpaceRight = Math.Max(Convert.ToInt32(Floor_Rev[i].M_SplitWall_Rev[j].B) + Node_Rev[Floor_Rev[i].M_SplitWall_Rev[j].StJdNum].MidWidth, 300 + Node_Rev[Floor_Rev[i].M_SplitWall_Rev[j].StJdNum].MidWidth);
                        }
                        else if (SplitWallWallStyle == 6)
                        {
                            // Style 6 with boo_Num8 switches to lambda2 and int_Num3. Each
                            // candidate first has twice StWidth subtracted, goes through GetModule
                            // and gets StWidth added back, so only the length beyond the joined
                            // width passes through GetModule. 400 and B act as floors, and
                            // SpaceRight uses half of lambda2 times WallLong. Without boo_Num8 the
                            // style 2 rule applies.
                            if (wall_001001.boo_Num8)
                            {
                                //左侧构造
                                lambda1 = lambda2;
                                SpaceLeft = Math.Max(MathCal.GetModule((double)(400 - 2 * Floor_Rev[i].M_SplitWall_Rev[j].StWidth), wall_001001.int_Num3) + Floor_Rev[i].M_SplitWall_Rev[j].StWidth, MathCal.GetModule(lambda1 * Floor_Rev[i].M_SplitWall_Rev[j].WallLong - 2 * Floor_Rev[i].M_SplitWall_Rev[j].StWidth, wall_001001.int_Num3) + Floor_Rev[i].M_SplitWall_Rev[j].StWidth);
                                SpaceLeft = Math.Max(MathCal.GetModule(Floor_Rev[i].M_SplitWall_Rev[j].B - 2 * Floor_Rev[i].M_SplitWall_Rev[j].StWidth, wall_001001.int_Num3) + Floor_Rev[i].M_SplitWall_Rev[j].StWidth, SpaceLeft);
                                //右侧构造
                                SpaceRight = Math.Max(MathCal.GetModule((double)(400 - 2 * Floor_Rev[i].M_SplitWall_Rev[j].StWidth), wall_001001.int_Num3) + Floor_Rev[i].M_SplitWall_Rev[j].StWidth, MathCal.GetModule(lambda1 * Floor_Rev[i].M_SplitWall_Rev[j].WallLong / 2 - 2 * Floor_Rev[i].M_SplitWall_Rev[j].StWidth, wall_001001.int_Num3) + Floor_Rev[i].M_SplitWall_Rev[j].StWidth);
                                SpaceRight = Math.Max(MathCal.GetModule(Floor_Rev[i].M_SplitWall_Rev[j].B - 2 * Floor_Rev[i].M_SplitWall_Rev[j].StWidth, wall_001001.int_Num3) + Floor_Rev[i].M_SplitWall_Rev[j].StWidth, SpaceRight);
                                SpaceRight = MathCal.GetModule((double)SpaceRight, wall_001001.int_Num3);
                            }
                            else
                            {
                                //左侧构造
                                lambda1 = lambda3;
                                SpaceLeft = Math.Max(Floor_Rev[i].M_SplitWall_Rev[j].StWidth + 300, MathCal.GetModule(lambda1 * Floor_Rev[i].M_SplitWall_Rev[j].WallLong - 2 * Floor_Rev[i].M_SplitWall_Rev[j].StWidth, wall_001001.int_Num4) + Floor_Rev[i].M_SplitWall_Rev[j].StWidth);
                                SpaceLeft = Math.Max(SpaceLeft, Convert.ToInt32(Floor_Rev[i].M_SplitWall_Rev[j].B + Floor_Rev[i].M_SplitWall_Rev[j].StWidth));
                                //右侧构造
                                SpaceRight = Math.Max(Convert.ToInt32(Floor_Rev[i].M_SplitWall_Rev[j].B) + Floor_Rev[i].M_SplitWall_Rev[j].StWidth, 300 + Floor_Rev[i].M_SplitWall_Rev[j].StWidth);
                                SpaceRight = MathCal.GetModule((double)SpaceRight, wall_001001.int_Num4);
                            }
                        }
                        else if (SplitWallWallStyle == 7)
                        {
                            //左侧构造
                            lambda1 = lambda3;
                            // Style 7 depends on the option flags. boo_Num0 gives MidWidth+B for
                            // both values, boo_Num1 gives MidWidth alone and sets SideN, and
                            // otherwise the style 3 rule applies.
                            if (wall_001001.boo_Num0)
                            {
                                SpaceLeft = Node_Rev[Floor_Rev[i].M_SplitWall_Rev[j].StJdNum].MidWidth + Convert.ToInt32(Floor_Rev[i].M_SplitWall_Rev[j].B);
                                SpaceRight = SpaceLeft;
                            }
                            else if (wall_001001.boo_Num1)
                            {
                                SideN = 1;
                                SpaceLeft = Node_Rev[Floor_Rev[i].M_SplitWall_Rev[j].StJdNum].MidWidth;
                                SpaceRight = SpaceLeft;
                            }
                            else
                            {
                                SpaceLeft = Math.Max(Node_Rev[Floor_Rev[i].M_SplitWall_Rev[j].StJdNum].MidWidth + 300, Node_Rev[Floor_Rev[i].M_SplitWall_Rev[j].StJdNum].MidWidth + Convert.ToInt32(2 * Floor_Rev[i].M_SplitWall_Rev[j].B));
                                SpaceRight = Math.Max(Convert.ToInt32(Floor_Rev[i].M_SplitWall_Rev[j].B) + Node_Rev[Floor_Rev[i].M_SplitWall_Rev[j].StJdNum].MidWidth, 300 + Node_Rev[Floor_Rev[i].M_SplitWall_Rev[j].StJdNum].MidWidth);
                            }
                        }
                        else
                        {
                            // Every other style, including 8 and any end whose style was never set
                            // in stage five, takes the style 6 rule.
                            if (wall_001001.boo_Num8)
                            {
                                //左侧构造
                                lambda1 = lambda2;
                                SpaceLeft = Math.Max(MathCal.GetModule((double)(400 - 2 * Floor_Rev[i].M_SplitWall_Rev[j].StWidth), wall_001001.int_Num3) + Floor_Rev[i].M_SplitWall_Rev[j].StWidth, MathCal.GetModule(lambda1 * Floor_Rev[i].M_SplitWall_Rev[j].WallLong - 2 * Floor_Rev[i].M_SplitWall_Rev[j].StWidth, wall_001001.int_Num3) + Floor_Rev[i].M_SplitWall_Rev[j].StWidth);
                                SpaceLeft = Math.Max(MathCal.GetModule(Floor_Rev[i].M_SplitWall_Rev[j].B - 2 * Floor_Rev[i].M_SplitWall_Rev[j].StWidth, wall_001001.int_Num3) + Floor_Rev[i].M_SplitWall_Rev[j].StWidth, SpaceLeft);
                                //右侧构造
                                SpaceRight = Math.Max(MathCal.GetModule((double)(400 - 2 * Floor_Rev[i].M_SplitWall_Rev[j].StWidth), wall_001001.int_Num3) + Floor_Rev[i].M_SplitWall_Rev[j].StWidth, MathCal.GetModule(lambda1 * Floor_Rev[i].M_SplitWall_Rev[j].WallLong / 2 - 2 * Floor_Rev[i].M_SplitWall_Rev[j].StWidth, wall_001001.int_Num3) + Floor_Rev[i].M_SplitWall_Rev[j].StWidth);
                                SpaceRight = Math.Max(MathCal.GetModule(Floor_Rev[i].M_SplitWall_Rev[j].B - 2 * Floor_Rev[i].M_SplitWall_Rev[j].StWidth, wall_001001.int_Num3) + Floor_Rev[i].M_SplitWall_Rev[j].StWidth, SpaceRight);
                                SpaceRight = MathCal.GetModule((double)SpaceRight, wall_001001.int_Num3);
                            }
                            else
                            {
                                //左侧构造
                                lambda1 = lambda3;
                                SpaceLeft = Math.Max(Floor_Rev[i].M_SplitWall_Rev[j].StWidth + 300, MathCal.GetModule(lambda1 * Floor_Rev[i].M_SplitWall_Rev[j].WallLong - 2 * Floor_Rev[i].M_SplitWall_Rev[j].StWidth, wall_001001.int_Num4) + Floor_Rev[i].M_SplitWall_Rev[j].StWidth);
                                SpaceLeft = Math.Max(SpaceLeft, Convert.ToInt32(Floor_Rev[i].M_SplitWall_Rev[j].B + Floor_Rev[i].M_SplitWall_Rev[j].StWidth));
                                //右侧构造
                                SpaceRight = Math.Max(Convert.ToInt32(Floor_Rev[i].M_SplitWall_Rev[j].B) + Floor_Rev[i].M_SplitWall_Rev[j].StWidth, 300 + Floor_Rev[i].M_SplitWall_Rev[j].StWidth);
                                SpaceRight = MathCal.GetModule((double)SpaceRight, wall_001001.int_Num4);
                            }
                        }
                        //左侧构造边缘构件
                        CMyLine TestLine = new CMyLine();
                        CMyPoint JiaoPt = new CMyPoint();
                        CMyPoint JiaoPt2 = new CMyPoint();
                        CMyPoint TestPt = new CMyPoint();
                        TestLine.Stx = Floor_Rev[i].M_SplitWall_Rev[j].Stx;
                        TestLine.Sty = Floor_Rev[i].M_SplitWall_Rev[j].Sty;
                        TestLine.Endx = Floor_Rev[i].M_SplitWall_Rev[j].Endx;
                        TestLine.Endy = Floor_Rev[i].M_SplitWall_Rev[j].Endy;
                        TestPt.x = Node_Rev[Floor_Rev[i].M_SplitWall_Rev[j].EndJdNum].x;
                        TestPt.y = Node_Rev[Floor_Rev[i].M_SplitWall_Rev[j].EndJdNum].y;
                        int JdNum;
                        //起点
                        JdNum = Floor_Rev[i].M_SplitWall_Rev[j].StJdNum;
                        // When the start node is linked to a column, the values chosen above are
                        // replaced. JiaoPt and JiaoPt2 are GetCross of the piece axis with that
                        // column, with false and with true, measured from the end node as TestPt.
                        // VLong2 is the distance between them. The start edge then reaches from
                        // the start point to JiaoPt plus an extra length taken from lambda times
                        // WallLong less VLong2, and SpaceRight is set equal, so this side gets no
                        // shade member.
                        if (Node_Rev[JdNum].ZuJd != 0)
                        {
                            // A column whose smaller side, the lesser of its B and H, is under
                            // twice the piece's B uses lambda2 and int_Num3 when boo_Num8 is set.
                            // If VLong2 already reaches LW, only the distance to JiaoPt is kept;
                            // otherwise GetModule of LW-VLong2 is added. Other columns use lambda3
                            // and int_Num4 with a 300 floor on the extra length. Example for the
                            // latter: WallLong 6000 gives LW 900, and VLong2 400 leaves 500 to
                            // add, while VLong2 700 fails 900 > 1000 and adds 300.
                            if (Math.Min(Floor_Rev[i].Column_Rev[Node_Rev[JdNum].ZuJd].B, Floor_Rev[i].Column_Rev[Node_Rev[JdNum].ZuJd].H) < 2 * Floor_Rev[i].M_SplitWall_Rev[j].B && wall_001001.boo_Num8)//柱边小于墙厚的细柱
                            {
                                lambda1 = lambda2;
                                JiaoPt = EleMath.GetCross(TestLine, Floor_Rev[i].Column_Rev[Node_Rev[JdNum].ZuJd], TestPt, false);
                                JiaoPt2 = EleMath.GetCross(TestLine, Floor_Rev[i].Column_Rev[Node_Rev[JdNum].ZuJd], TestPt, true);
                                double VLong2=MathCal.CalDist(JiaoPt, JiaoPt2);
                                double LW= Floor_Rev[i].M_SplitWall_Rev[j].WallLong*lambda1;
                                if(VLong2>= LW)
                                {
                                    SpaceLeft = Convert.ToInt32(MathCal.CalDist(Floor_Rev[i].M_SplitWall_Rev[j].Stx, Floor_Rev[i].M_SplitWall_Rev[j].Sty, 0, JiaoPt.x, JiaoPt.y, 0));
                                }
                                else
                                {
                                    SpaceLeft = Convert.ToInt32(MathCal.CalDist(Floor_Rev[i].M_SplitWall_Rev[j].Stx, Floor_Rev[i].M_SplitWall_Rev[j].Sty, 0, JiaoPt.x, JiaoPt.y, 0) + MathCal.GetModule(LW - VLong2, wall_001001.int_Num3));
                                }
                                SpaceLeft = MathCal.GetModule((double)SpaceLeft, wall_001001.int_Num3);
                                SpaceRight = SpaceLeft;
                            }
                            else
                            {
                                lambda1 = lambda3;
                                JiaoPt = EleMath.GetCross(TestLine, Floor_Rev[i].Column_Rev[Node_Rev[JdNum].ZuJd], TestPt, false);
                                JiaoPt2 = EleMath.GetCross(TestLine, Floor_Rev[i].Column_Rev[Node_Rev[JdNum].ZuJd], TestPt, true);
                                double VLong2 = MathCal.CalDist(JiaoPt, JiaoPt2);
                                double LW = Floor_Rev[i].M_SplitWall_Rev[j].WallLong * lambda1;
                                if (LW > VLong2 + 300)
                                {
                                    SpaceLeft = Convert.ToInt32(LW - VLong2);
                                    SpaceLeft = MathCal.GetModule((double)SpaceLeft, wall_001001.int_Num4);
                                    SpaceLeft = SpaceLeft + Convert.ToInt32(MathCal.CalDist(Floor_Rev[i].M_SplitWall_Rev[j].Stx, Floor_Rev[i].M_SplitWall_Rev[j].Sty, 0, JiaoPt.x, JiaoPt.y, 0));
                                }
                                else
                                {
                                    SpaceLeft = 300 + Convert.ToInt32(MathCal.CalDist(Floor_Rev[i].M_SplitWall_Rev[j].Stx, Floor_Rev[i].M_SplitWall_Rev[j].Sty, 0, JiaoPt.x, JiaoPt.y, 0));
                                }
                                SpaceLeft = MathCal.GetModule((double)SpaceLeft, wall_001001.int_Num4);
                                SpaceRight = SpaceLeft;
                            }

                        }
                    }
                    else
                    {
                        // Reduced sizing for a start end that is neither YorG 1 nor flagged. Every
                        // branch sets SpaceRight equal to SpaceLeft, so this end never gets a
                        // shade member while int_Num2 is above 0. Style 1 takes the larger of 400
                        // and B through GetModule with int_Num3. Styles 2 and 4 take StWidth+300,
                        // and style 5 takes MidWidth+300.
                        int SplitWallWallStyle = Node_Rev[Floor_Rev[i].M_SplitWall_Rev[j].StJdNum].JdStyle;
                        if (SplitWallWallStyle == 1)
                        {
                            //左侧构造
                            SpaceLeft = Math.Max(400, Convert.ToInt32(Floor_Rev[i].M_SplitWall_Rev[j].B));
                            SpaceLeft = MathCal.GetModule((double)SpaceLeft, wall_001001.int_Num3);
                            SpaceRight = SpaceLeft;
                        }
                        else if (SplitWallWallStyle == 2)
                        {
                            //左侧构造
                            SpaceLeft = Floor_Rev[i].M_SplitWall_Rev[j].StWidth + 300;
                            SpaceRight = SpaceLeft;
                        }
                        else if (SplitWallWallStyle == 3)
                        {
                            //左侧构造
                            SideN = 1;
                            // Style 3, and style 7 unless boo_Num0 is set, keep only MidWidth and
                            // set SideN, so the edge wall on this side is marked through YorNYz
                            // when the piece is cut.
                            SpaceLeft = Node_Rev[Floor_Rev[i].M_SplitWall_Rev[j].StJdNum].MidWidth;
                            SpaceRight = SpaceLeft;
                        }
                        else if (SplitWallWallStyle == 4)
                        {
                            //左侧构造
                            SpaceLeft = Floor_Rev[i].M_SplitWall_Rev[j].StWidth + 300;
                            SpaceRight = SpaceLeft;
                        }
                        else if (SplitWallWallStyle == 5)
                        {
                            //左侧构造
                            SpaceLeft = Node_Rev[Floor_Rev[i].M_SplitWall_Rev[j].StJdNum].MidWidth + 300;
                            SpaceRight = SpaceLeft;
                        }
                        else if (SplitWallWallStyle == 6)
                        {
                            // Style 6 and the final fallback take, with boo_Num8, the larger of
                            // GetModule of 400 less twice StWidth and GetModule of B less twice
                            // StWidth, each with StWidth added back; without boo_Num8 they take
                            // StWidth+300.
                            if (wall_001001.boo_Num8)
                            {
                                //左侧构造
                                SpaceLeft = MathCal.GetModule((double)(400 - 2 * Floor_Rev[i].M_SplitWall_Rev[j].StWidth), wall_001001.int_Num3) + Floor_Rev[i].M_SplitWall_Rev[j].StWidth;
                                SpaceLeft = Math.Max(SpaceLeft, MathCal.GetModule(Floor_Rev[i].M_SplitWall_Rev[j].B - 2 * Floor_Rev[i].M_SplitWall_Rev[j].StWidth, wall_001001.int_Num3) + Floor_Rev[i].M_SplitWall_Rev[j].StWidth);
                                SpaceRight = SpaceLeft;
                            }
                            else
                            {
                                //左侧构造
                                SpaceLeft = Floor_Rev[i].M_SplitWall_Rev[j].StWidth + 300;
                                SpaceRight = SpaceLeft;
                            }
                        }
                        else if (SplitWallWallStyle == 7)
                        {
                            //左侧构造
                            if (wall_001001.boo_Num0)
                            {
                                SpaceLeft = Node_Rev[Floor_Rev[i].M_SplitWall_Rev[j].StJdNum].MidWidth + Convert.ToInt32(Floor_Rev[i].M_SplitWall_Rev[j].B);
                                SpaceRight = SpaceLeft;
                            }
                            else if (wall_001001.boo_Num1)
                            {
                                SideN = 1;
                                SpaceLeft = Node_Rev[Floor_Rev[i].M_SplitWall_Rev[j].StJdNum].MidWidth;
                                SpaceRight = SpaceLeft;
                            }
                            else
                            {
                                SideN = 1;
                                SpaceLeft = Node_Rev[Floor_Rev[i].M_SplitWall_Rev[j].StJdNum].MidWidth;
                                SpaceRight = SpaceLeft;
                            }
                        }
                        else
                        {
                            if (wall_001001.boo_Num8)
                            {
                                //左侧构造
                                SpaceLeft = MathCal.GetModule((double)(400 - 2 * Floor_Rev[i].M_SplitWall_Rev[j].StWidth), wall_001001.int_Num3) + Floor_Rev[i].M_SplitWall_Rev[j].StWidth;
                                SpaceLeft = Math.Max(SpaceLeft, MathCal.GetModule(Floor_Rev[i].M_SplitWall_Rev[j].B - 2 * Floor_Rev[i].M_SplitWall_Rev[j].StWidth, wall_001001.int_Num3) + Floor_Rev[i].M_SplitWall_Rev[j].StWidth);
                                SpaceRight = SpaceLeft;
                            }
                            else
                            {
                                //左侧构造
                                SpaceLeft = Floor_Rev[i].M_SplitWall_Rev[j].StWidth + 300;
                                SpaceRight = SpaceLeft;
                            }
                        }
                        //左侧构造边缘构件
                        CMyLine TestLine = new CMyLine();
                        CMyPoint JiaoPt = new CMyPoint();
                        CMyPoint TestPt = new CMyPoint();
                        TestLine.Stx = Floor_Rev[i].M_SplitWall_Rev[j].Stx;
                        TestLine.Sty = Floor_Rev[i].M_SplitWall_Rev[j].Sty;
                        TestLine.Endx = Floor_Rev[i].M_SplitWall_Rev[j].Endx;
                        TestLine.Endy = Floor_Rev[i].M_SplitWall_Rev[j].Endy;
                        TestPt.x = Node_Rev[Floor_Rev[i].M_SplitWall_Rev[j].EndJdNum].x;
                        TestPt.y = Node_Rev[Floor_Rev[i].M_SplitWall_Rev[j].EndJdNum].y;
                        int JdNum;
                        //起点
                        JdNum = Floor_Rev[i].M_SplitWall_Rev[j].StJdNum;
                        // A column at the start replaces this too: the edge stops at JiaoPt, the
                        // GetCross result with false, with no extra length added, and SideN is
                        // set.
                        if (Node_Rev[JdNum].ZuJd != 0)
                        {
                            JiaoPt = EleMath.GetCross(TestLine, Floor_Rev[i].Column_Rev[Node_Rev[JdNum].ZuJd], TestPt, false);
                            SpaceLeft = Convert.ToInt32(MathCal.CalDist(JiaoPt.x, JiaoPt.y, 0, Floor_Rev[i].M_SplitWall_Rev[j].Stx, Floor_Rev[i].M_SplitWall_Rev[j].Sty, 0));
                            SideN = 1;
                            SpaceRight = SpaceLeft;
                        }
                    }

                    // The far end is sized by the same rules as the start. EndJdNum, EndWidth,
                    // EndYorG and SideF take the place of their start counterparts, and lengths
                    // are measured from Endx and Endy.
                    if (Floor_Rev[i].M_SplitWall_Rev[j].YorG == 1 || Floor_Rev[i].M_SplitWall_Rev[j].EndYorG == 1)
                    {
                        int SplitWallWallStyle = Node_Rev[Floor_Rev[i].M_SplitWall_Rev[j].EndJdNum].JdStyle;
                        // Example for a free far end with YorG 1: WallLong 5000 and lambda 0.2
                        // give SpaceLeftEnd 1000 and SpaceRightEnd 500 before GetModule, the same
                        // as at the start.
                        if (SplitWallWallStyle == 1)
                        {
                            //左侧构造
                            lambda1 = lambda2;
                            SpaceLeftEnd = Math.Max(400, Convert.ToInt32(lambda1 * Floor_Rev[i].M_SplitWall_Rev[j].WallLong));
                            SpaceLeftEnd = Math.Max(Convert.ToInt32(Floor_Rev[i].M_SplitWall_Rev[j].B), SpaceLeftEnd);
                            SpaceLeftEnd = MathCal.GetModule((double)SpaceLeftEnd, wall_001001.int_Num3);
                            //右侧构造
                            SpaceRightEnd = Math.Max(400, Convert.ToInt32(lambda1 * Floor_Rev[i].M_SplitWall_Rev[j].WallLong / 2));
                            SpaceRightEnd = Math.Max(Convert.ToInt32(Floor_Rev[i].M_SplitWall_Rev[j].B), SpaceRightEnd);
                            SpaceRightEnd = MathCal.GetModule((double)SpaceRightEnd, wall_001001.int_Num3);
                        }
                        else if (SplitWallWallStyle == 2)
                        {
                            //左侧构造
                            lambda1 = lambda3;
                            SpaceLeftEnd = Math.Max(Floor_Rev[i].M_SplitWall_Rev[j].EndWidth + 300, MathCal.GetModule(lambda1 * Floor_Rev[i].M_SplitWall_Rev[j].WallLong - 2 * Floor_Rev[i].M_SplitWall_Rev[j].EndWidth, wall_001001.int_Num4) + Floor_Rev[i].M_SplitWall_Rev[j].EndWidth);
                            SpaceLeftEnd = Math.Max(SpaceLeftEnd, Convert.ToInt32(Floor_Rev[i].M_SplitWall_Rev[j].B + Floor_Rev[i].M_SplitWall_Rev[j].EndWidth));
                            //右侧构造
                            SpaceRightEnd = Math.Max(Convert.ToInt32(Floor_Rev[i].M_SplitWall_Rev[j].B) + Floor_Rev[i].M_SplitWall_Rev[j].EndWidth, 300 + Floor_Rev[i].M_SplitWall_Rev[j].EndWidth);
                            SpaceRightEnd = MathCal.GetModule((double)SpaceRightEnd, wall_001001.int_Num4);
                        }
                        else if (SplitWallWallStyle == 3)
                        {
                            //左侧构造
                            lambda1 = lambda3;
                            SpaceLeftEnd = Math.Max(Node_Rev[Floor_Rev[i].M_SplitWall_Rev[j].EndJdNum].MidWidth + 300, Node_Rev[Floor_Rev[i].M_SplitWall_Rev[j].EndJdNum].MidWidth + Convert.ToInt32(2 * Floor_Rev[i].M_SplitWall_Rev[j].B));
                            SpaceRightEnd = Math.Max(Convert.ToInt32(Floor_Rev[i].M_SplitWall_Rev[j].B) + Node_Rev[Floor_Rev[i].M_SplitWall_Rev[j].EndJdNum].MidWidth, 300 + Node_Rev[Floor_Rev[i].M_SplitWall_Rev[j].EndJdNum].MidWidth);
                        }
                        else if (SplitWallWallStyle == 4)
                        {
                            //左侧构造
                            lambda1 = lambda3;
                            SpaceLeftEnd = Math.Max(Floor_Rev[i].M_SplitWall_Rev[j].EndWidth + 300, MathCal.GetModule(lambda1 * Floor_Rev[i].M_SplitWall_Rev[j].WallLong - 2 * Floor_Rev[i].M_SplitWall_Rev[j].EndWidth, wall_001001.int_Num4) + Floor_Rev[i].M_SplitWall_Rev[j].EndWidth);
                            SpaceLeftEnd = Math.Max(SpaceLeftEnd, Convert.ToInt32(Floor_Rev[i].M_SplitWall_Rev[j].EndWidth + Floor_Rev[i].M_SplitWall_Rev[j].B));
                            //右侧构造
                            SpaceRightEnd = Math.Max(Convert.ToInt32(Floor_Rev[i].M_SplitWall_Rev[j].B) + Floor_Rev[i].M_SplitWall_Rev[j].EndWidth, 300 + Floor_Rev[i].M_SplitWall_Rev[j].EndWidth);
                            SpaceRightEnd = MathCal.GetModule((double)SpaceRightEnd, wall_001001.int_Num4);
                        }
                        else if (SplitWallWallStyle == 5)
                        {
                            //左侧构造
                            lambda1 = lambda3;
                            SpaceLeftEnd = Math.Max(Node_Rev[Floor_Rev[i].M_SplitWall_Rev[j].EndJdNum].MidWidth + 300, Node_Rev[Floor_Rev[i].M_SplitWall_Rev[j].EndJdNum].MidWidth + Convert.ToInt32(2 * Floor_Rev[i].M_SplitWall_Rev[j].B));
                            SpaceRightEnd = Math.Max(Convert.ToInt32(Floor_Rev[i].M_SplitWall_Rev[j].B) + Node_Rev[Floor_Rev[i].M_SplitWall_Rev[j].EndJdNum].MidWidth, 300 + Node_Rev[Floor_Rev[i].M_SplitWall_Rev[j].EndJdNum].MidWidth);
                        }
                        else if (SplitWallWallStyle == 6)
                        {
                            if (wall_001001.boo_Num8)
                            {
                                //左侧构造
                                lambda1 = lambda2;
                                SpaceLeftEnd = Math.Max(MathCal.GetModule((double)(400 - 2 * Floor_Rev[i].M_SplitWall_Rev[j].EndWidth), wall_001001.int_Num3) + Floor_Rev[i].M_SplitWall_Rev[j].EndWidth, MathCal.GetModule(lambda1 * Floor_Rev[i].M_SplitWall_Rev[j].WallLong - 2 * Floor_Rev[i].M_SplitWall_Rev[j].EndWidth, wall_001001.int_Num3) + Floor_Rev[i].M_SplitWall_Rev[j].EndWidth);
                                SpaceLeftEnd = Math.Max(MathCal.GetModule(Floor_Rev[i].M_SplitWall_Rev[j].B - 2 * Floor_Rev[i].M_SplitWall_Rev[j].EndWidth, wall_001001.int_Num3) + Floor_Rev[i].M_SplitWall_Rev[j].EndWidth, SpaceLeftEnd);
                                //右侧构造
                                SpaceRightEnd = Math.Max(MathCal.GetModule((double)(400 - 2 * Floor_Rev[i].M_SplitWall_Rev[j].EndWidth), wall_001001.int_Num3) + Floor_Rev[i].M_SplitWall_Rev[j].EndWidth, MathCal.GetModule(lambda1 * Floor_Rev[i].M_SplitWall_Rev[j].WallLong / 2 - 2 * Floor_Rev[i].M_SplitWall_Rev[j].EndWidth, wall_001001.int_Num3) + Floor_Rev[i].M_SplitWall_Rev[j].EndWidth);
                                SpaceRightEnd = Math.Max(MathCal.GetModule(Floor_Rev[i].M_SplitWall_Rev[j].B - 2 * Floor_Rev[i].M_SplitWall_Rev[j].EndWidth, wall_001001.int_Num3) + Floor_Rev[i].M_SplitWall_Rev[j].EndWidth, SpaceRightEnd);
                                SpaceRightEnd = MathCal.GetModule((double)SpaceRightEnd, wall_001001.int_Num3);
                            }
                            else
                            {
                                //左侧构造
                                lambda1 = lambda3;
                                SpaceLeftEnd = Math.Max(Floor_Rev[i].M_SplitWall_Rev[j].EndWidth + 300, MathCal.GetModule(lambda1 * Floor_Rev[i].M_SplitWall_Rev[j].WallLong - 2 * Floor_Rev[i].M_SplitWall_Rev[j].EndWidth, wall_001001.int_Num4) + Floor_Rev[i].M_SplitWall_Rev[j].EndWidth);
                                SpaceLeftEnd = Math.Max(SpaceLeftEnd, Convert.ToInt32(Floor_Rev[i].M_SplitWall_Rev[j].B + Floor_Rev[i].M_SplitWall_Rev[j].EndWidth));
                                //右侧构造
                                SpaceRightEnd = Math.Max(Convert.ToInt32(Floor_Rev[i].M_SplitWall_Rev[j].B) + Floor_Rev[i].M_SplitWall_Rev[j].EndWidth, 300 + Floor_Rev[i].M_SplitWall_Rev[j].EndWidth);
                                SpaceRightEnd = MathCal.GetModule((double)SpaceRightEnd, wall_001001.int_Num4);
                            }
                        }
                        else if (SplitWallWallStyle == 7)
                        {
                            //左侧构造
                            lambda1 = lambda3;
                            if (wall_001001.boo_Num0)
                            {
                                SpaceLeftEnd = Node_Rev[Floor_Rev[i].M_SplitWall_Rev[j].EndJdNum].MidWidth + Convert.ToInt32(Floor_Rev[i].M_SplitWall_Rev[j].B);
                                SpaceRightEnd = SpaceLeftEnd;
                            }
                            else if (wall_001001.boo_Num1)
                            {
                                SideF = 1;
                                SpaceLeftEnd = Node_Rev[Floor_Rev[i].M_SplitWall_Rev[j].EndJdNum].MidWidth;
                                SpaceRightEnd = SpaceLeftEnd;
                            }
                            else
                            {
                                SpaceLeftEnd = Math.Max(Node_Rev[Floor_Rev[i].M_SplitWall_Rev[j].EndJdNum].MidWidth + 300, Node_Rev[Floor_Rev[i].M_SplitWall_Rev[j].EndJdNum].MidWidth + Convert.ToInt32(2 * Floor_Rev[i].M_SplitWall_Rev[j].B));
                                SpaceRightEnd = Math.Max(Convert.ToInt32(Floor_Rev[i].M_SplitWall_Rev[j].B) + Node_Rev[Floor_Rev[i].M_SplitWall_Rev[j].EndJdNum].MidWidth, 300 + Node_Rev[Floor_Rev[i].M_SplitWall_Rev[j].EndJdNum].MidWidth);
                            }
                        }
                        else
                        {
                            if (wall_001001.boo_Num8)
                            {
                                //左侧构造
                                lambda1 = lambda2;
                                SpaceLeftEnd = Math.Max(MathCal.GetModule((double)(400 - 2 * Floor_Rev[i].M_SplitWall_Rev[j].EndWidth), wall_001001.int_Num3) + Floor_Rev[i].M_SplitWall_Rev[j].EndWidth, MathCal.GetModule(lambda1 * Floor_Rev[i].M_SplitWall_Rev[j].WallLong - 2 * Floor_Rev[i].M_SplitWall_Rev[j].EndWidth, wall_001001.int_Num3) + Floor_Rev[i].M_SplitWall_Rev[j].EndWidth);
                                SpaceLeftEnd = Math.Max(MathCal.GetModule(Floor_Rev[i].M_SplitWall_Rev[j].B - 2 * Floor_Rev[i].M_SplitWall_Rev[j].EndWidth, wall_001001.int_Num3) + Floor_Rev[i].M_SplitWall_Rev[j].EndWidth, SpaceLeftEnd);
                                //右侧构造
                                SpaceRightEnd = Math.Max(MathCal.GetModule((double)(400 - 2 * Floor_Rev[i].M_SplitWall_Rev[j].EndWidth), wall_001001.int_Num3) + Floor_Rev[i].M_SplitWall_Rev[j].EndWidth, MathCal.GetModule(lambda1 * Floor_Rev[i].M_SplitWall_Rev[j].WallLong / 2 - 2 * Floor_Rev[i].M_SplitWall_Rev[j].EndWidth, wall_001001.int_Num3) + Floor_Rev[i].M_SplitWall_Rev[j].EndWidth);
                                SpaceRightEnd = Math.Max(MathCal.GetModule(Floor_Rev[i].M_SplitWall_Rev[j].B - 2 * Floor_Rev[i].M_SplitWall_Rev[j].EndWidth, wall_001001.int_Num3) + Floor_Rev[i].M_SplitWall_Rev[j].EndWidth, SpaceRightEnd);
                                SpaceRightEnd = MathCal.GetModule((double)SpaceRightEnd, wall_001001.int_Num3);
                            }
                            else
                            {
                                //左侧构造
                                lambda1 = lambda3;
                                SpaceLeftEnd = Math.Max(Floor_Rev[i].M_SplitWall_Rev[j].EndWidth + 300, MathCal.GetModule(lambda1 * Floor_Rev[i].M_SplitWall_Rev[j].WallLong - 2 * Floor_Rev[i].M_SplitWall_Rev[j].EndWidth, wall_001001.int_Num4) + Floor_Rev[i].M_SplitWall_Rev[j].EndWidth);
                                SpaceLeftEnd = Math.Max(SpaceLeftEnd, Convert.ToInt32(Floor_Rev[i].M_SplitWall_Rev[j].EndWidth + Floor_Rev[i].M_SplitWall_Rev[j].B));
                                //右侧构造
                                SpaceRightEnd = Math.Max(Convert.ToInt32(Floor_Rev[i].M_SplitWall_Rev[j].B) + Floor_Rev[i].M_SplitWall_Rev[j].EndWidth, 300 + Floor_Rev[i].M_SplitWall_Rev[j].EndWidth);
                                SpaceRightEnd = MathCal.GetModule((double)SpaceRightEnd, wall_001001.int_Num4);
                            }
                        }

                        //右侧构造边缘构件
                        CMyLine TestLine = new CMyLine();
                        CMyPoint JiaoPt = new CMyPoint();
                        CMyPoint JiaoPt2 = new CMyPoint();
                        CMyPoint TestPt = new CMyPoint();
                        // lambda1 is reset to lambda3 before the column test. The non-slender
                        // column case below therefore uses lambda3 whatever the style branch
                        // chose, matching the start side, which sets lambda3 inside that case.
                        lambda1 = lambda3;
                        TestLine.Stx = Floor_Rev[i].M_SplitWall_Rev[j].Stx;
                        TestLine.Sty = Floor_Rev[i].M_SplitWall_Rev[j].Sty;
                        TestLine.Endx = Floor_Rev[i].M_SplitWall_Rev[j].Endx;
                        TestLine.Endy = Floor_Rev[i].M_SplitWall_Rev[j].Endy;
                        TestPt.x = Node_Rev[Floor_Rev[i].M_SplitWall_Rev[j].StJdNum].x;
                        TestPt.y = Node_Rev[Floor_Rev[i].M_SplitWall_Rev[j].StJdNum].y;
                        int JdNum;
                        //终点
                        JdNum = Floor_Rev[i].M_SplitWall_Rev[j].EndJdNum;
                        // As at the start, a linked column replaces the far-end sizes. TestPt is
                        // now the start node, and distances run from Endx and Endy to JiaoPt.
                        if (Node_Rev[JdNum].ZuJd != 0)
                        {
                            if (Math.Min(Floor_Rev[i].Column_Rev[Node_Rev[JdNum].ZuJd].B, Floor_Rev[i].Column_Rev[Node_Rev[JdNum].ZuJd].H) < 2 * Floor_Rev[i].M_SplitWall_Rev[j].B && wall_001001.boo_Num8)//柱边小于墙厚的细柱
                            {
                                lambda1 = lambda2;
                                JiaoPt = EleMath.GetCross(TestLine, Floor_Rev[i].Column_Rev[Node_Rev[JdNum].ZuJd], TestPt, false);
                                JiaoPt2 = EleMath.GetCross(TestLine, Floor_Rev[i].Column_Rev[Node_Rev[JdNum].ZuJd], TestPt, true);
                                double VLong2 = MathCal.CalDist(JiaoPt, JiaoPt2);
                                double LW = Floor_Rev[i].M_SplitWall_Rev[j].WallLong * lambda1;
                                if (VLong2 >= LW)
                                {
                                    SpaceLeftEnd = Convert.ToInt32(MathCal.CalDist(Floor_Rev[i].M_SplitWall_Rev[j].Endx, Floor_Rev[i].M_SplitWall_Rev[j].Endy, 0, JiaoPt.x, JiaoPt.y, 0));
                                }
                                else
                                {
                                    SpaceLeftEnd = Convert.ToInt32(MathCal.CalDist(Floor_Rev[i].M_SplitWall_Rev[j].Endx, Floor_Rev[i].M_SplitWall_Rev[j].Endy, 0, JiaoPt.x, JiaoPt.y, 0) + MathCal.GetModule(LW - VLong2, wall_001001.int_Num3));
                                }
                                SpaceLeftEnd = MathCal.GetModule((double)SpaceLeftEnd, wall_001001.int_Num3);
                                SpaceRightEnd = SpaceLeftEnd;
                            }
                            else
                            {
                                JiaoPt = EleMath.GetCross(TestLine, Floor_Rev[i].Column_Rev[Node_Rev[JdNum].ZuJd], TestPt, false);
                                JiaoPt2 = EleMath.GetCross(TestLine, Floor_Rev[i].Column_Rev[Node_Rev[JdNum].ZuJd], TestPt, true);
                                double VLong2 = MathCal.CalDist(JiaoPt, JiaoPt2);
                                double LW = Floor_Rev[i].M_SplitWall_Rev[j].WallLong * lambda1;
                                if (LW > VLong2 + 300)
                                {
                                    SpaceLeftEnd = Convert.ToInt32(LW - VLong2);
                                    SpaceLeftEnd = MathCal.GetModule((double)SpaceLeftEnd, wall_001001.int_Num4);
                                    SpaceLeftEnd = SpaceLeftEnd + Convert.ToInt32(MathCal.CalDist(Floor_Rev[i].M_SplitWall_Rev[j].Endx, Floor_Rev[i].M_SplitWall_Rev[j].Endy, 0, JiaoPt.x, JiaoPt.y, 0));
                                }
                                else
                                {
                                    SpaceLeftEnd = Convert.ToInt32(300 + MathCal.CalDist(Floor_Rev[i].M_SplitWall_Rev[j].Endx, Floor_Rev[i].M_SplitWall_Rev[j].Endy, 0, JiaoPt.x, JiaoPt.y, 0));
                                }
                                SpaceLeftEnd = MathCal.GetModule((double)SpaceLeftEnd, wall_001001.int_Num4);
                                SpaceRightEnd = SpaceLeftEnd;
                            }
                        }
                    }
                    else
                    {
                        // Reduced far-end sizing mirrors the reduced start sizing; SideF is set
                        // for style 3, for style 7 without boo_Num0, and for a column end.
                        int SplitWallWallStyle = Node_Rev[Floor_Rev[i].M_SplitWall_Rev[j].EndJdNum].JdStyle;
                        if (SplitWallWallStyle == 1)
                        {
                            //左侧构造
                            SpaceLeftEnd = Math.Max(400, Convert.ToInt32(Floor_Rev[i].M_SplitWall_Rev[j].B));
                            SpaceLeftEnd = MathCal.GetModule((double)SpaceLeftEnd, wall_001001.int_Num3);
                            SpaceRightEnd = SpaceLeftEnd;
                        }
                        else if (SplitWallWallStyle == 2)
                        {
                            //左侧构造
                            SpaceLeftEnd = Floor_Rev[i].M_SplitWall_Rev[j].EndWidth + 300;
                            SpaceRightEnd = SpaceLeftEnd;
                        }
                        else if (SplitWallWallStyle == 3)
                        {
                            //左侧构造
                            SideF = 1;
                            SpaceLeftEnd = Node_Rev[Floor_Rev[i].M_SplitWall_Rev[j].EndJdNum].MidWidth;
                            SpaceRightEnd = SpaceLeftEnd;
                        }
                        else if (SplitWallWallStyle == 4)
                        {
                            //左侧构造
                            SpaceLeftEnd = Floor_Rev[i].M_SplitWall_Rev[j].EndWidth + 300;
                            SpaceRightEnd = SpaceLeftEnd;
                        }
                        else if (SplitWallWallStyle == 5)
                        {
                            //左侧构造
                            SpaceLeftEnd = Node_Rev[Floor_Rev[i].M_SplitWall_Rev[j].EndJdNum].MidWidth + 300;
                            SpaceRightEnd = SpaceLeftEnd;
                        }
                        else if (SplitWallWallStyle == 6)
                        {
                            if (wall_001001.boo_Num8)
                            {
                                //左侧构造
                                SpaceLeftEnd = MathCal.GetModule((double)(400 - 2 * Floor_Rev[i].M_SplitWall_Rev[j].EndWidth), wall_001001.int_Num3) + Floor_Rev[i].M_SplitWall_Rev[j].EndWidth;
                                SpaceLeftEnd = Math.Max(SpaceLeftEnd, MathCal.GetModule(Floor_Rev[i].M_SplitWall_Rev[j].B - 2 * Floor_Rev[i].M_SplitWall_Rev[j].EndWidth, wall_001001.int_Num3) + Floor_Rev[i].M_SplitWall_Rev[j].EndWidth);
                                SpaceRightEnd = SpaceLeftEnd;
                            }
                            else
                            {
                                //左侧构造
                                SpaceLeftEnd = Floor_Rev[i].M_SplitWall_Rev[j].EndWidth + 300;
                                SpaceRightEnd = SpaceLeftEnd;
                            }
                        }
                        else if (SplitWallWallStyle == 7)
                        {
                            //左侧构造
                            if (wall_001001.boo_Num0)
                            {
                                SpaceLeftEnd = Node_Rev[Floor_Rev[i].M_SplitWall_Rev[j].EndJdNum].MidWidth + Convert.ToInt32(Floor_Rev[i].M_SplitWall_Rev[j].B);
                                SpaceRightEnd = SpaceLeftEnd;
                            }
                            else if (wall_001001.boo_Num1)
                            {
                                SideF = 1;
                                SpaceLeftEnd = Node_Rev[Floor_Rev[i].M_SplitWall_Rev[j].EndJdNum].MidWidth;
                                SpaceRightEnd = SpaceLeftEnd;
                            }
                            else
                            {
                                SideF = 1;
                                SpaceLeftEnd = Node_Rev[Floor_Rev[i].M_SplitWall_Rev[j].EndJdNum].MidWidth;
                                SpaceRightEnd = SpaceLeftEnd;
                            }
                        }
                        else
                        {
                            if (wall_001001.boo_Num8)
                            {
                                //左侧构造
                                SpaceLeftEnd = MathCal.GetModule((double)(400 - 2 * Floor_Rev[i].M_SplitWall_Rev[j].EndWidth), wall_001001.int_Num3) + Floor_Rev[i].M_SplitWall_Rev[j].EndWidth;
                                SpaceLeftEnd = Math.Max(SpaceLeftEnd, MathCal.GetModule(Floor_Rev[i].M_SplitWall_Rev[j].B - 2 * Floor_Rev[i].M_SplitWall_Rev[j].EndWidth, wall_001001.int_Num3) + Floor_Rev[i].M_SplitWall_Rev[j].EndWidth);
                                SpaceRightEnd = SpaceLeftEnd;
                            }
                            else
                            {
                                //左侧构造
                                SpaceLeftEnd = Floor_Rev[i].M_SplitWall_Rev[j].EndWidth + 300;
                                SpaceRightEnd = SpaceLeftEnd;
                            }
                        }

                        //右侧构造边缘构件
                        CMyLine TestLine = new CMyLine();
                        CMyPoint JiaoPt = new CMyPoint();
                        CMyPoint TestPt = new CMyPoint();
                        TestLine.Stx = Floor_Rev[i].M_SplitWall_Rev[j].Stx;
                        TestLine.Sty = Floor_Rev[i].M_SplitWall_Rev[j].Sty;
                        TestLine.Endx = Floor_Rev[i].M_SplitWall_Rev[j].Endx;
                        TestLine.Endy = Floor_Rev[i].M_SplitWall_Rev[j].Endy;
                        TestPt.x = Node_Rev[Floor_Rev[i].M_SplitWall_Rev[j].StJdNum].x;
                        TestPt.y = Node_Rev[Floor_Rev[i].M_SplitWall_Rev[j].StJdNum].y;
                        int JdNum;
                        //终点
                        JdNum = Floor_Rev[i].M_SplitWall_Rev[j].EndJdNum;
                        if (Node_Rev[JdNum].ZuJd != 0)
                        {
                            JiaoPt = EleMath.GetCross(TestLine, Floor_Rev[i].Column_Rev[Node_Rev[JdNum].ZuJd], TestPt, false);
                            SpaceLeftEnd = Convert.ToInt32(MathCal.CalDist(JiaoPt.x, JiaoPt.y, 0, Floor_Rev[i].M_SplitWall_Rev[j].Endx, Floor_Rev[i].M_SplitWall_Rev[j].Endy, 0));
                            SideF = 1;
                            SpaceRightEnd = SpaceLeftEnd;
                        }
                    }
                    int tempAllWidth;
                    //创建境界墙
                    tempAllWidth = SpaceRight + SpaceRightEnd + wall_001001.int_Num0;
                    int tempDis;
                    // tempDis is measured in plan between the Node_Rev positions of the piece's
                    // two nodes. Stage five may have moved those nodes, so the result can differ
                    // from the length between the piece's own Stx and Endx fields.
                    tempDis = Convert.ToInt32(MathCal.CalDist(Node_Rev[Floor_Rev[i].M_SplitWall_Rev[j].StJdNum].x, Node_Rev[Floor_Rev[i].M_SplitWall_Rev[j].StJdNum].y, 0
                        , Node_Rev[Floor_Rev[i].M_SplitWall_Rev[j].EndJdNum].x, Node_Rev[Floor_Rev[i].M_SplitWall_Rev[j].EndJdNum].y, 0));
                    // Too short for two edges: the whole piece becomes one edge wall with both end
                    // nodes, both As values and ShortOrN. YorNYz is not set in this case, and no
                    // node, shade member or common wall is added.
                    if (tempDis < tempAllWidth)
                    {
                        Floor_Rev[i].EdgeWallNum_Rev++;
                        Array.Resize(ref Floor_Rev[i].EdgeWall_Rev, Floor_Rev[i].EdgeWallNum_Rev + 1);
                        // edgemqnum1 is advanced after each edge wall is written, and the array is
                        // grown by one just before, so slot and count move together.
                        Floor_Rev[i].EdgeWall_Rev[edgemqnum1] = new CSimWall_Rev();
                        Floor_Rev[i].EdgeWall_Rev[edgemqnum1].StJdNum = Floor_Rev[i].M_SplitWall_Rev[j].StJdNum;
                        Floor_Rev[i].EdgeWall_Rev[edgemqnum1].EndJdNum = Floor_Rev[i].M_SplitWall_Rev[j].EndJdNum;
                        Floor_Rev[i].EdgeWall_Rev[edgemqnum1].Stx = Floor_Rev[i].M_SplitWall_Rev[j].Stx;
                        Floor_Rev[i].EdgeWall_Rev[edgemqnum1].Sty = Floor_Rev[i].M_SplitWall_Rev[j].Sty;
                        Floor_Rev[i].EdgeWall_Rev[edgemqnum1].Stz = Floor_Rev[i].M_SplitWall_Rev[j].Stz;
                        Floor_Rev[i].EdgeWall_Rev[edgemqnum1].Endx = Floor_Rev[i].M_SplitWall_Rev[j].Endx;
                        Floor_Rev[i].EdgeWall_Rev[edgemqnum1].Endy = Floor_Rev[i].M_SplitWall_Rev[j].Endy;
                        Floor_Rev[i].EdgeWall_Rev[edgemqnum1].Endz = Floor_Rev[i].M_SplitWall_Rev[j].Endz;
                        Floor_Rev[i].EdgeWall_Rev[edgemqnum1].StAs = Floor_Rev[i].M_SplitWall_Rev[j].StAs;
                        Floor_Rev[i].EdgeWall_Rev[edgemqnum1].EndAs = Floor_Rev[i].M_SplitWall_Rev[j].EndAs;
                        Floor_Rev[i].EdgeWall_Rev[edgemqnum1].Ash = Floor_Rev[i].M_SplitWall_Rev[j].Ash;
                        Floor_Rev[i].EdgeWall_Rev[edgemqnum1].ShortOrN = Floor_Rev[i].M_SplitWall_Rev[j].ShortOrN;
                        Floor_Rev[i].EdgeWall_Rev[edgemqnum1].B = Floor_Rev[i].M_SplitWall_Rev[j].B;
                        Floor_Rev[i].EdgeWall_Rev[edgemqnum1].Uc = Floor_Rev[i].M_SplitWall_Rev[j].Uc;
                        Floor_Rev[i].EdgeWall_Rev[edgemqnum1].Nfw = Floor_Rev[i].M_SplitWall_Rev[j].Nfw;
                        Floor_Rev[i].EdgeWall_Rev[edgemqnum1].ToUc = Floor_Rev[i].M_SplitWall_Rev[j].ToUc;
                        Floor_Rev[i].EdgeWall_Rev[edgemqnum1].ToNfw = Floor_Rev[i].M_SplitWall_Rev[j].ToNfw;
                        Floor_Rev[i].EdgeWall_Rev[edgemqnum1].YorG = Floor_Rev[i].M_SplitWall_Rev[j].YorG;
                        Floor_Rev[i].EdgeWall_Rev[edgemqnum1].Rcw = Floor_Rev[i].M_SplitWall_Rev[j].Rcw;
                        Floor_Rev[i].EdgeWall_Rev[edgemqnum1].Fy = Floor_Rev[i].M_SplitWall_Rev[j].Fy;
                        Floor_Rev[i].EdgeWall_Rev[edgemqnum1].Fyv = Floor_Rev[i].M_SplitWall_Rev[j].Fyv;
                        Floor_Rev[i].EdgeWall_Rev[edgemqnum1].Fyw = Floor_Rev[i].M_SplitWall_Rev[j].Fyw;
                        Floor_Rev[i].EdgeWall_Rev[edgemqnum1].WallLong = Floor_Rev[i].M_SplitWall_Rev[j].WallLong;
                        Floor_Rev[i].EdgeWall_Rev[edgemqnum1].OldWallNum = Floor_Rev[i].M_SplitWall_Rev[j].OldWallNum;
                        edgemqnum1++;
                    }
                    else
                    {
                        CrossPoint JCrossPt;
                        CrossPoint EndCrossPt;
                        CrossPoint ACrossPt;
                        // Room for both kept edges but not for both full lengths plus int_Num1.
                        // Two edge walls are made: one from the start node to a new node
                        // SpaceRight along, and one from a new node SpaceRightEnd back from the
                        // end node to the end node. The gap between the two new nodes becomes one
                        // shade member, and both nodes store that member's slot in ShadeMemberNum.
                        if (tempDis < SpaceLeft + SpaceLeftEnd + wall_001001.int_Num1)
                        {
                            Floor_Rev[i].EdgeWallNum_Rev++;
                            Array.Resize(ref Floor_Rev[i].EdgeWall_Rev, Floor_Rev[i].EdgeWallNum_Rev + 1);
                            Floor_Rev[i].EdgeWall_Rev[edgemqnum1] = new CSimWall_Rev();
                            // ACrossPt comes from GetPoint with the piece, its start node and
                            // SpaceRight. JCrossPt keeps it because ACrossPt is reassigned for the
                            // end side before the shade member is built.
                            ACrossPt = EleMath.GetPoint(Floor_Rev[i].M_SplitWall_Rev[j], Node_Rev[Floor_Rev[i].M_SplitWall_Rev[j].StJdNum], SpaceRight);
                            //添加节点
                            JCrossPt = ACrossPt;
                            NodeNum_Rev++;
                            Array.Resize(ref Node_Rev, NodeNum_Rev + 1);
                            Node_Rev[NodeNum_Rev] = new CSimNode_Rev();
                            Node_Rev[NodeNum_Rev].x = ACrossPt.x;
                            Node_Rev[NodeNum_Rev].y = ACrossPt.y;
                            // Both new nodes take the piece's Stz as z.
                            Node_Rev[NodeNum_Rev].z=Floor_Rev[i].M_SplitWall_Rev[j].Stz;
                            Node_Rev[NodeNum_Rev].ShadeMemberNum = edgemqnum3;
                            Floor_Rev[i].EdgeWall_Rev[edgemqnum1].StJdNum = Floor_Rev[i].M_SplitWall_Rev[j].StJdNum;
                            Floor_Rev[i].EdgeWall_Rev[edgemqnum1].EndJdNum = NodeNum_Rev;
                            Floor_Rev[i].EdgeWall_Rev[edgemqnum1].Stx = Floor_Rev[i].M_SplitWall_Rev[j].Stx;
                            Floor_Rev[i].EdgeWall_Rev[edgemqnum1].Sty = Floor_Rev[i].M_SplitWall_Rev[j].Sty;
                            Floor_Rev[i].EdgeWall_Rev[edgemqnum1].Stz = Floor_Rev[i].M_SplitWall_Rev[j].Stz;
                            Floor_Rev[i].EdgeWall_Rev[edgemqnum1].StAs = Floor_Rev[i].M_SplitWall_Rev[j].StAs;
                            Floor_Rev[i].EdgeWall_Rev[edgemqnum1].Ash = Floor_Rev[i].M_SplitWall_Rev[j].Ash;
                            Floor_Rev[i].EdgeWall_Rev[edgemqnum1].ShortOrN = Floor_Rev[i].M_SplitWall_Rev[j].ShortOrN;
                            Floor_Rev[i].EdgeWall_Rev[edgemqnum1].B = Floor_Rev[i].M_SplitWall_Rev[j].B;
                            Floor_Rev[i].EdgeWall_Rev[edgemqnum1].Uc = Floor_Rev[i].M_SplitWall_Rev[j].Uc;
                            Floor_Rev[i].EdgeWall_Rev[edgemqnum1].Nfw = Floor_Rev[i].M_SplitWall_Rev[j].Nfw;
                            Floor_Rev[i].EdgeWall_Rev[edgemqnum1].ToUc = Floor_Rev[i].M_SplitWall_Rev[j].ToUc;
                            Floor_Rev[i].EdgeWall_Rev[edgemqnum1].ToNfw = Floor_Rev[i].M_SplitWall_Rev[j].ToNfw;
                            Floor_Rev[i].EdgeWall_Rev[edgemqnum1].YorG = Floor_Rev[i].M_SplitWall_Rev[j].YorG;
                            Floor_Rev[i].EdgeWall_Rev[edgemqnum1].Rcw = Floor_Rev[i].M_SplitWall_Rev[j].Rcw;
                            Floor_Rev[i].EdgeWall_Rev[edgemqnum1].Fy = Floor_Rev[i].M_SplitWall_Rev[j].Fy;
                            Floor_Rev[i].EdgeWall_Rev[edgemqnum1].Fyv = Floor_Rev[i].M_SplitWall_Rev[j].Fyv;
                            Floor_Rev[i].EdgeWall_Rev[edgemqnum1].Fyw = Floor_Rev[i].M_SplitWall_Rev[j].Fyw;
                            Floor_Rev[i].EdgeWall_Rev[edgemqnum1].WallLong = Floor_Rev[i].M_SplitWall_Rev[j].WallLong;
                            Floor_Rev[i].EdgeWall_Rev[edgemqnum1].OldWallNum = Floor_Rev[i].M_SplitWall_Rev[j].OldWallNum;
                            // YorNYz marks the start edge wall when SideN was set while the start
                            // was sized.
                            if (SideN == 1)
                            {
                                Floor_Rev[i].EdgeWall_Rev[edgemqnum1].YorNYz = 1;
                            }
                            Floor_Rev[i].EdgeWall_Rev[edgemqnum1].Endx = Node_Rev[NodeNum_Rev].x;
                            Floor_Rev[i].EdgeWall_Rev[edgemqnum1].Endy = Node_Rev[NodeNum_Rev].y;
                            Floor_Rev[i].EdgeWall_Rev[edgemqnum1].Endz = Node_Rev[NodeNum_Rev].z;
                            edgemqnum1++;
                            Floor_Rev[i].EdgeWallNum_Rev++;
                            Array.Resize(ref Floor_Rev[i].EdgeWall_Rev, Floor_Rev[i].EdgeWallNum_Rev + 1);
                            Floor_Rev[i].EdgeWall_Rev[edgemqnum1] = new CSimWall_Rev();
                            //添加节点
                            ACrossPt = EleMath.GetPoint(Floor_Rev[i].M_SplitWall_Rev[j], Node_Rev[Floor_Rev[i].M_SplitWall_Rev[j].EndJdNum], SpaceRightEnd);
                            // BCrossPt holds the end-side point from GetPoint with the end node
                            // and SpaceRightEnd; it becomes the far end of the shade member.
                            CrossPoint BCrossPt = ACrossPt;
                            NodeNum_Rev++;
                            Array.Resize(ref Node_Rev, NodeNum_Rev + 1);
                            Node_Rev[NodeNum_Rev] = new CSimNode_Rev();
                            Node_Rev[NodeNum_Rev].x = ACrossPt.x;
                            Node_Rev[NodeNum_Rev].y = ACrossPt.y;
                            Node_Rev[NodeNum_Rev].z = Floor_Rev[i].M_SplitWall_Rev[j].Stz;
                            Node_Rev[NodeNum_Rev].ShadeMemberNum = edgemqnum3;
                            Floor_Rev[i].EdgeWall_Rev[edgemqnum1].StJdNum = NodeNum_Rev;
                            Floor_Rev[i].EdgeWall_Rev[edgemqnum1].EndJdNum = Floor_Rev[i].M_SplitWall_Rev[j].EndJdNum;
                            Floor_Rev[i].EdgeWall_Rev[edgemqnum1].Stx = Node_Rev[NodeNum_Rev].x;
                            Floor_Rev[i].EdgeWall_Rev[edgemqnum1].Sty = Node_Rev[NodeNum_Rev].y;
                            Floor_Rev[i].EdgeWall_Rev[edgemqnum1].Stz = Node_Rev[NodeNum_Rev].z;
                            Floor_Rev[i].EdgeWall_Rev[edgemqnum1].Endx = Floor_Rev[i].M_SplitWall_Rev[j].Endx;
                            Floor_Rev[i].EdgeWall_Rev[edgemqnum1].Endy = Floor_Rev[i].M_SplitWall_Rev[j].Endy;
                            Floor_Rev[i].EdgeWall_Rev[edgemqnum1].Endz = Floor_Rev[i].M_SplitWall_Rev[j].Endz;
                            Floor_Rev[i].EdgeWall_Rev[edgemqnum1].EndAs = Floor_Rev[i].M_SplitWall_Rev[j].EndAs;
                            Floor_Rev[i].EdgeWall_Rev[edgemqnum1].Ash = Floor_Rev[i].M_SplitWall_Rev[j].Ash;
                            Floor_Rev[i].EdgeWall_Rev[edgemqnum1].ShortOrN = Floor_Rev[i].M_SplitWall_Rev[j].ShortOrN;
                            Floor_Rev[i].EdgeWall_Rev[edgemqnum1].B = Floor_Rev[i].M_SplitWall_Rev[j].B;
                            Floor_Rev[i].EdgeWall_Rev[edgemqnum1].Uc = Floor_Rev[i].M_SplitWall_Rev[j].Uc;
                            Floor_Rev[i].EdgeWall_Rev[edgemqnum1].Nfw = Floor_Rev[i].M_SplitWall_Rev[j].Nfw;
                            Floor_Rev[i].EdgeWall_Rev[edgemqnum1].ToUc = Floor_Rev[i].M_SplitWall_Rev[j].ToUc;
                            Floor_Rev[i].EdgeWall_Rev[edgemqnum1].ToNfw = Floor_Rev[i].M_SplitWall_Rev[j].ToNfw;
                            Floor_Rev[i].EdgeWall_Rev[edgemqnum1].YorG = Floor_Rev[i].M_SplitWall_Rev[j].YorG;
                            Floor_Rev[i].EdgeWall_Rev[edgemqnum1].Rcw = Floor_Rev[i].M_SplitWall_Rev[j].Rcw;
                            Floor_Rev[i].EdgeWall_Rev[edgemqnum1].Fy = Floor_Rev[i].M_SplitWall_Rev[j].Fy;
                            Floor_Rev[i].EdgeWall_Rev[edgemqnum1].Fyv = Floor_Rev[i].M_SplitWall_Rev[j].Fyv;
                            Floor_Rev[i].EdgeWall_Rev[edgemqnum1].Fyw = Floor_Rev[i].M_SplitWall_Rev[j].Fyw;
                            Floor_Rev[i].EdgeWall_Rev[edgemqnum1].WallLong = Floor_Rev[i].M_SplitWall_Rev[j].WallLong;
                            Floor_Rev[i].EdgeWall_Rev[edgemqnum1].OldWallNum = Floor_Rev[i].M_SplitWall_Rev[j].OldWallNum;
                            // YorNYz marks the end edge wall when SideF was set while the far end
                            // was sized.
                            if (SideF == 1)
                            {
                                Floor_Rev[i].EdgeWall_Rev[edgemqnum1].YorNYz = 1;
                            }
                            edgemqnum1++;
                            //创建矩形墙
                            Floor_Rev[i].ShadeMemberNum_Rev++;
                            Array.Resize(ref Floor_Rev[i].ShadeMember_Rev, Floor_Rev[i].ShadeMemberNum_Rev + 1);
                            Floor_Rev[i].ShadeMember_Rev[edgemqnum3] = new CSimShadeMember_Rev();
                            Floor_Rev[i].ShadeMember_Rev[edgemqnum3].Stx = JCrossPt.x;
                            Floor_Rev[i].ShadeMember_Rev[edgemqnum3].Sty=JCrossPt.y;
                            Floor_Rev[i].ShadeMember_Rev[edgemqnum3].Stz = Node_Rev[NodeNum_Rev-1].z;
                            Floor_Rev[i].ShadeMember_Rev[edgemqnum3].IfSt = true;
                            Floor_Rev[i].ShadeMember_Rev[edgemqnum3].Endx = BCrossPt.x;
                            Floor_Rev[i].ShadeMember_Rev[edgemqnum3].Endy = BCrossPt.y;
                            Floor_Rev[i].ShadeMember_Rev[edgemqnum3].Endz = Node_Rev[NodeNum_Rev].z;
                            Floor_Rev[i].ShadeMember_Rev[edgemqnum3].IfEnd = true;
                            Floor_Rev[i].ShadeMember_Rev[edgemqnum3].Width = Convert.ToInt32(Floor_Rev[i].M_SplitWall_Rev[j].B);
                            edgemqnum3++;
                        }
                        else
                        {
                            // Full cut for a long piece: a start edge wall, an optional start
                            // shade member, a common wall, an optional end shade member and an end
                            // edge wall.
                            Floor_Rev[i].EdgeWallNum_Rev++;
                            Array.Resize(ref Floor_Rev[i].EdgeWall_Rev, Floor_Rev[i].EdgeWallNum_Rev + 1);
                            Floor_Rev[i].EdgeWall_Rev[edgemqnum1] = new CSimWall_Rev();
                            // When SpaceLeft exceeds SpaceRight by at least int_Num2, the edge
                            // wall ends at SpaceRight (ACrossPt) and the common wall starts at
                            // SpaceLeft (JCrossPt). The gap becomes a shade member with IfSt true
                            // and IfEnd false, and EndShade on the edge wall records it. Otherwise
                            // both points sit at SpaceLeft. Example: SpaceLeft 1000, SpaceRight
                            // 500 and int_Num2 200 give a 500-long shade member between 500 and
                            // 1000 along the piece.
                            if (SpaceLeft - SpaceRight >= wall_001001.int_Num2)
                            {
                                ACrossPt = EleMath.GetPoint(Floor_Rev[i].M_SplitWall_Rev[j], Node_Rev[Floor_Rev[i].M_SplitWall_Rev[j].StJdNum], SpaceRight);
                                JCrossPt = EleMath.GetPoint(Floor_Rev[i].M_SplitWall_Rev[j], Node_Rev[Floor_Rev[i].M_SplitWall_Rev[j].StJdNum], SpaceLeft);
                                Floor_Rev[i].EdgeWall_Rev[edgemqnum1].EndShade = SpaceLeft - SpaceRight;
                                //创建矩形墙
                                Floor_Rev[i].ShadeMemberNum_Rev++;
                                Array.Resize(ref Floor_Rev[i].ShadeMember_Rev, Floor_Rev[i].ShadeMemberNum_Rev + 1);
                                Floor_Rev[i].ShadeMember_Rev[edgemqnum3] = new CSimShadeMember_Rev();
                                Floor_Rev[i].ShadeMember_Rev[edgemqnum3].Stx = ACrossPt.x;
                                Floor_Rev[i].ShadeMember_Rev[edgemqnum3].Sty = ACrossPt.y;
                                Floor_Rev[i].ShadeMember_Rev[edgemqnum3].Stz = Node_Rev[Floor_Rev[i].M_SplitWall_Rev[j].StJdNum].z;
                                Floor_Rev[i].ShadeMember_Rev[edgemqnum3].IfSt = true;
                                Floor_Rev[i].ShadeMember_Rev[edgemqnum3].Endx = JCrossPt.x;
                                Floor_Rev[i].ShadeMember_Rev[edgemqnum3].Endy = JCrossPt.y;
                                Floor_Rev[i].ShadeMember_Rev[edgemqnum3].Endz = Node_Rev[Floor_Rev[i].M_SplitWall_Rev[j].StJdNum].z;
                                Floor_Rev[i].ShadeMember_Rev[edgemqnum3].IfEnd = false;
                                Floor_Rev[i].ShadeMember_Rev[edgemqnum3].Width = Convert.ToInt32(Floor_Rev[i].M_SplitWall_Rev[j].B);
                                edgemqnum3++;
                            }
                            else
                            {
                                ACrossPt = EleMath.GetPoint(Floor_Rev[i].M_SplitWall_Rev[j], Node_Rev[Floor_Rev[i].M_SplitWall_Rev[j].StJdNum], SpaceLeft);
                                JCrossPt = EleMath.GetPoint(Floor_Rev[i].M_SplitWall_Rev[j], Node_Rev[Floor_Rev[i].M_SplitWall_Rev[j].StJdNum], SpaceLeft);
                            }
                            //添加节点
                            NodeNum_Rev++;
                            // The new node at ACrossPt stores in CommonWallNum the slot of the
                            // common wall this piece creates further down, since edgemqnum2 is
                            // only advanced after that wall is written.
                            Array.Resize(ref Node_Rev, NodeNum_Rev + 1);
                            Node_Rev[NodeNum_Rev] = new CSimNode_Rev();
                            Node_Rev[NodeNum_Rev].x = ACrossPt.x;
                            Node_Rev[NodeNum_Rev].y = ACrossPt.y;
                            Node_Rev[NodeNum_Rev].z = Floor_Rev[i].M_SplitWall_Rev[j].Stz;
                            Node_Rev[NodeNum_Rev].CommonWallNum = edgemqnum2;
                            Floor_Rev[i].EdgeWall_Rev[edgemqnum1].StJdNum = Floor_Rev[i].M_SplitWall_Rev[j].StJdNum;
                            Floor_Rev[i].EdgeWall_Rev[edgemqnum1].EndJdNum = NodeNum_Rev;
                            Floor_Rev[i].EdgeWall_Rev[edgemqnum1].Stx = Floor_Rev[i].M_SplitWall_Rev[j].Stx;
                            Floor_Rev[i].EdgeWall_Rev[edgemqnum1].Sty = Floor_Rev[i].M_SplitWall_Rev[j].Sty;
                            Floor_Rev[i].EdgeWall_Rev[edgemqnum1].Stz = Floor_Rev[i].M_SplitWall_Rev[j].Stz;
                            Floor_Rev[i].EdgeWall_Rev[edgemqnum1].StAs = Floor_Rev[i].M_SplitWall_Rev[j].StAs;
                            Floor_Rev[i].EdgeWall_Rev[edgemqnum1].Ash = Floor_Rev[i].M_SplitWall_Rev[j].Ash;
                            Floor_Rev[i].EdgeWall_Rev[edgemqnum1].ShortOrN = Floor_Rev[i].M_SplitWall_Rev[j].ShortOrN;
                            Floor_Rev[i].EdgeWall_Rev[edgemqnum1].B = Floor_Rev[i].M_SplitWall_Rev[j].B;
                            Floor_Rev[i].EdgeWall_Rev[edgemqnum1].Uc = Floor_Rev[i].M_SplitWall_Rev[j].Uc;
                            Floor_Rev[i].EdgeWall_Rev[edgemqnum1].Nfw = Floor_Rev[i].M_SplitWall_Rev[j].Nfw;
                            Floor_Rev[i].EdgeWall_Rev[edgemqnum1].ToUc = Floor_Rev[i].M_SplitWall_Rev[j].ToUc;
                            Floor_Rev[i].EdgeWall_Rev[edgemqnum1].ToNfw = Floor_Rev[i].M_SplitWall_Rev[j].ToNfw;
                            Floor_Rev[i].EdgeWall_Rev[edgemqnum1].YorG = Floor_Rev[i].M_SplitWall_Rev[j].YorG;
                            Floor_Rev[i].EdgeWall_Rev[edgemqnum1].Rcw = Floor_Rev[i].M_SplitWall_Rev[j].Rcw;
                            Floor_Rev[i].EdgeWall_Rev[edgemqnum1].Fy = Floor_Rev[i].M_SplitWall_Rev[j].Fy;
                            Floor_Rev[i].EdgeWall_Rev[edgemqnum1].Fyv = Floor_Rev[i].M_SplitWall_Rev[j].Fyv;
                            Floor_Rev[i].EdgeWall_Rev[edgemqnum1].Fyw = Floor_Rev[i].M_SplitWall_Rev[j].Fyw;
                            Floor_Rev[i].EdgeWall_Rev[edgemqnum1].WallLong = Floor_Rev[i].M_SplitWall_Rev[j].WallLong;
                            Floor_Rev[i].EdgeWall_Rev[edgemqnum1].OldWallNum = Floor_Rev[i].M_SplitWall_Rev[j].OldWallNum;
                            if (SideN == 1)
                            {
                                Floor_Rev[i].EdgeWall_Rev[edgemqnum1].YorNYz = 1;
                            }
                            Floor_Rev[i].EdgeWall_Rev[edgemqnum1].Endx = Node_Rev[NodeNum_Rev].x;
                            Floor_Rev[i].EdgeWall_Rev[edgemqnum1].Endy = Node_Rev[NodeNum_Rev].y;
                            Floor_Rev[i].EdgeWall_Rev[edgemqnum1].Endz = Node_Rev[NodeNum_Rev].z;
                            edgemqnum1++;
                            Floor_Rev[i].EdgeWallNum_Rev++;
                            Array.Resize(ref Floor_Rev[i].EdgeWall_Rev, Floor_Rev[i].EdgeWallNum_Rev + 1);
                            Floor_Rev[i].EdgeWall_Rev[edgemqnum1] = new CSimWall_Rev();
                            // The far side mirrors this. The shade member runs from EndCrossPt at
                            // SpaceLeftEnd to ACrossPt at SpaceRightEnd, with IfSt false and IfEnd
                            // true, and the end edge wall records the gap as StShade. Without the
                            // gap both points sit at SpaceLeftEnd.
                            if (SpaceLeftEnd - SpaceRightEnd >= wall_001001.int_Num2)
                            {
                                ACrossPt = EleMath.GetPoint(Floor_Rev[i].M_SplitWall_Rev[j], Node_Rev[Floor_Rev[i].M_SplitWall_Rev[j].EndJdNum], SpaceRightEnd);
                                EndCrossPt = EleMath.GetPoint(Floor_Rev[i].M_SplitWall_Rev[j], Node_Rev[Floor_Rev[i].M_SplitWall_Rev[j].EndJdNum], SpaceLeftEnd);
                                Floor_Rev[i].EdgeWall_Rev[edgemqnum1].StShade= SpaceLeftEnd - SpaceRightEnd;
                                //创建矩形墙
                                Floor_Rev[i].ShadeMemberNum_Rev++;
                                Array.Resize(ref Floor_Rev[i].ShadeMember_Rev, Floor_Rev[i].ShadeMemberNum_Rev + 1);
                                Floor_Rev[i].ShadeMember_Rev[edgemqnum3] = new CSimShadeMember_Rev();
                                Floor_Rev[i].ShadeMember_Rev[edgemqnum3].Stx = EndCrossPt.x;
                                Floor_Rev[i].ShadeMember_Rev[edgemqnum3].Sty = EndCrossPt.y;
                                Floor_Rev[i].ShadeMember_Rev[edgemqnum3].Stz = Node_Rev[Floor_Rev[i].M_SplitWall_Rev[j].EndJdNum].z;
                                Floor_Rev[i].ShadeMember_Rev[edgemqnum3].IfSt = false;
                                Floor_Rev[i].ShadeMember_Rev[edgemqnum3].Endx = ACrossPt.x;
                                Floor_Rev[i].ShadeMember_Rev[edgemqnum3].Endy = ACrossPt.y;
                                Floor_Rev[i].ShadeMember_Rev[edgemqnum3].Endz = Node_Rev[Floor_Rev[i].M_SplitWall_Rev[j].EndJdNum].z;
                                Floor_Rev[i].ShadeMember_Rev[edgemqnum3].IfEnd = true;
                                Floor_Rev[i].ShadeMember_Rev[edgemqnum3].Width = Convert.ToInt32(Floor_Rev[i].M_SplitWall_Rev[j].B);
                                edgemqnum3++;
                            }
                            else
                            {
                                ACrossPt =  EleMath.GetPoint(Floor_Rev[i].M_SplitWall_Rev[j], Node_Rev[Floor_Rev[i].M_SplitWall_Rev[j].EndJdNum],SpaceLeftEnd);
                                EndCrossPt = EleMath.GetPoint(Floor_Rev[i].M_SplitWall_Rev[j], Node_Rev[Floor_Rev[i].M_SplitWall_Rev[j].EndJdNum], SpaceLeftEnd);
                            }
                            //添加节点
                            NodeNum_Rev++;
                            Array.Resize(ref Node_Rev, NodeNum_Rev + 1);
                            Node_Rev[NodeNum_Rev] = new CSimNode_Rev();
                            Node_Rev[NodeNum_Rev].x = ACrossPt.x;
                            Node_Rev[NodeNum_Rev].y = ACrossPt.y;
                            Node_Rev[NodeNum_Rev].z = Floor_Rev[i].M_SplitWall_Rev[j].Stz;
                            Node_Rev[NodeNum_Rev].CommonWallNum = edgemqnum2;
                            Floor_Rev[i].EdgeWall_Rev[edgemqnum1].StJdNum = NodeNum_Rev;
                            Floor_Rev[i].EdgeWall_Rev[edgemqnum1].EndJdNum = Floor_Rev[i].M_SplitWall_Rev[j].EndJdNum;
                            Floor_Rev[i].EdgeWall_Rev[edgemqnum1].Stx = Node_Rev[NodeNum_Rev].x;
                            Floor_Rev[i].EdgeWall_Rev[edgemqnum1].Sty = Node_Rev[NodeNum_Rev].y;
                            Floor_Rev[i].EdgeWall_Rev[edgemqnum1].Stz = Node_Rev[NodeNum_Rev].z;
                            Floor_Rev[i].EdgeWall_Rev[edgemqnum1].Endx = Floor_Rev[i].M_SplitWall_Rev[j].Endx;
                            Floor_Rev[i].EdgeWall_Rev[edgemqnum1].Endy = Floor_Rev[i].M_SplitWall_Rev[j].Endy;
                            Floor_Rev[i].EdgeWall_Rev[edgemqnum1].Endz = Floor_Rev[i].M_SplitWall_Rev[j].Endz;
                            Floor_Rev[i].EdgeWall_Rev[edgemqnum1].EndAs = Floor_Rev[i].M_SplitWall_Rev[j].EndAs;
                            Floor_Rev[i].EdgeWall_Rev[edgemqnum1].Ash = Floor_Rev[i].M_SplitWall_Rev[j].Ash;
                            Floor_Rev[i].EdgeWall_Rev[edgemqnum1].ShortOrN = Floor_Rev[i].M_SplitWall_Rev[j].ShortOrN;
                            Floor_Rev[i].EdgeWall_Rev[edgemqnum1].B = Floor_Rev[i].M_SplitWall_Rev[j].B;
                            Floor_Rev[i].EdgeWall_Rev[edgemqnum1].Uc = Floor_Rev[i].M_SplitWall_Rev[j].Uc;
                            Floor_Rev[i].EdgeWall_Rev[edgemqnum1].Nfw = Floor_Rev[i].M_SplitWall_Rev[j].Nfw;
                            Floor_Rev[i].EdgeWall_Rev[edgemqnum1].ToUc = Floor_Rev[i].M_SplitWall_Rev[j].ToUc;
                            Floor_Rev[i].EdgeWall_Rev[edgemqnum1].ToNfw = Floor_Rev[i].M_SplitWall_Rev[j].ToNfw;
                            Floor_Rev[i].EdgeWall_Rev[edgemqnum1].YorG = Floor_Rev[i].M_SplitWall_Rev[j].YorG;
                            Floor_Rev[i].EdgeWall_Rev[edgemqnum1].Rcw = Floor_Rev[i].M_SplitWall_Rev[j].Rcw;
                            Floor_Rev[i].EdgeWall_Rev[edgemqnum1].Fy = Floor_Rev[i].M_SplitWall_Rev[j].Fy;
                            Floor_Rev[i].EdgeWall_Rev[edgemqnum1].Fyv = Floor_Rev[i].M_SplitWall_Rev[j].Fyv;
                            Floor_Rev[i].EdgeWall_Rev[edgemqnum1].Fyw = Floor_Rev[i].M_SplitWall_Rev[j].Fyw;
                            Floor_Rev[i].EdgeWall_Rev[edgemqnum1].WallLong = Floor_Rev[i].M_SplitWall_Rev[j].WallLong;
                            Floor_Rev[i].EdgeWall_Rev[edgemqnum1].OldWallNum = Floor_Rev[i].M_SplitWall_Rev[j].OldWallNum;
                            if (SideF == 1)
                            {
                                Floor_Rev[i].EdgeWall_Rev[edgemqnum1].YorNYz = 1;
                            }
                            edgemqnum1++;
                            //创建矩形墙
                            Floor_Rev[i].CommonWallNum_Rev++;
                            // The common wall spans JCrossPt to EndCrossPt, the inner limits of
                            // the two sides. It keeps Ash, Fyv, Fyw and OldWallNum, the floor
                            // number i as FloorNum and its own slot as MemberNum. Stz and Endz
                            // come from the start-side and end-side nodes made for this piece.
                            Array.Resize(ref Floor_Rev[i].CommonWall_Rev, Floor_Rev[i].CommonWallNum_Rev + 1);
                            Floor_Rev[i].CommonWall_Rev[edgemqnum2] = new CSimCommonMember_Rev();
                            Floor_Rev[i].CommonWall_Rev[edgemqnum2].Stx = JCrossPt.x;
                            Floor_Rev[i].CommonWall_Rev[edgemqnum2].Sty = JCrossPt.y;
                            Floor_Rev[i].CommonWall_Rev[edgemqnum2].Stz = Node_Rev[NodeNum_Rev-1].z;
                            Floor_Rev[i].CommonWall_Rev[edgemqnum2].Endx = EndCrossPt.x;
                            Floor_Rev[i].CommonWall_Rev[edgemqnum2].Endy = EndCrossPt.y;
                            Floor_Rev[i].CommonWall_Rev[edgemqnum2].Endz = Node_Rev[NodeNum_Rev].z;
                            Floor_Rev[i].CommonWall_Rev[edgemqnum2].Ash = Floor_Rev[i].M_SplitWall_Rev[j].Ash;
                            Floor_Rev[i].CommonWall_Rev[edgemqnum2].Width = Convert.ToInt32(Floor_Rev[i].M_SplitWall_Rev[j].B);
                            Floor_Rev[i].CommonWall_Rev[edgemqnum2].OldWallNum = Floor_Rev[i].M_SplitWall_Rev[j].OldWallNum;
                            Floor_Rev[i].CommonWall_Rev[edgemqnum2].Fyv = Floor_Rev[i].M_SplitWall_Rev[j].Fyv;
                            Floor_Rev[i].CommonWall_Rev[edgemqnum2].Fyw = Floor_Rev[i].M_SplitWall_Rev[j].Fyw;
                            Floor_Rev[i].CommonWall_Rev[edgemqnum2].FloorNum = i;
                            Floor_Rev[i].CommonWall_Rev[edgemqnum2].MemberNum = edgemqnum2;
                            edgemqnum2++;
                        }
                    }
                }
            }
            // A last DoEvents handles pending window messages before returning. The results stay
            // in Floor_Rev, Node_Rev and NodeNum_Rev, where later code reads them.
            System.Windows.Forms.Application.DoEvents();

        }
        #endregion
    }

}
