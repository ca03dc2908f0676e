/*
 * Creates the Revit levels and floor-plan views for every floor, zooms the active view onto a
 * point, and places each wall's dimension line on one side of the wall. CreateFloor_Rev uses two
 * transactions. The first builds one level and three plan views per floor index. The second
 * assigns a view found by name to a parameter of each of those views. GetDimLine_Rev works on
 * Floor_Rev walls: it computes two candidate offset dimension lines per wall in DimLine[0] and
 * DimLine[1], and a default choice in DimLineIndex. DodgeDim_Rev then flips DimLineIndex values so
 * that the rectangles returned by GetDimRec overlap less, so it only has input after
 * GetDimLine_Rev has run for the same floor.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;
using System.Xml.Serialization;
using System.Windows;
using CommonBase;
using CommonMethod;
using CommonProjectAssembly;
using CommonVersionConflict;
using StructureRibbon;
using UserFamilyAssembly;
using WinForm = System.Windows.Forms;
using A = Autodesk.Revit.DB;
using AA = Autodesk.Revit.DB.Architecture;
using AUI = Autodesk.Revit.UI;


namespace WallDesign
{
    public partial class CSimWallProject : ProjectAssembly
    {

        #region 函数-生成平面_新
        /// <summary>
        /// 函数-生成Revit平面_新
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void CreateFloor_Rev(A.Document Doc)
        {
            A.FilteredElementCollector floorPlanCollector = new A.FilteredElementCollector(Doc);
            List<A.Element> viewFamilyTypeList = new List<A.Element>();
            A.ElementId floorPlanTypeId = null;
            // Every ViewPlan in the document is collected so that one can be picked by its name.
            IList<A.Element> viewlist = floorPlanCollector.OfClass(typeof(A.ViewPlan)).ToElements();

            // Only the first plan whose name equals the localized assembling-view template name is
            // kept. If none matches, floorPlanTypeId stays null and is still written to the views
            // in the second transaction.
            string templeteViewName = ViewTempleteBean.Instance().ViewTempleteName(EnumViewTempleteType.AssemblingView);
            foreach (A.Element element in viewlist)
            {
                if (element.Name == templeteViewName)
                {
                    floorPlanTypeId = element.Id;
                    break;
                }
            }
            try
            {
                // The progress window is updated and DoEvents lets the form repaint before the
                // long document edit blocks the UI thread.
                MyWinPro.ProSet(100, true, FrameBase.SmartFraming.Language.StringTable.GetString("CreateFloorPlanRevit_生成Revit平面_0"));
                System.Windows.Forms.Application.DoEvents();

                // Levels and views are created inside this transaction. An exception before Commit
                // leaves it uncommitted, and the using block's dispose rolls it back.
                using (A.Transaction t = new A.Transaction(Doc, FrameBase.SmartFraming.Language.StringTable.GetString("CreateFloorPlanRevit_生成Revit平面_1")))
                {
                    t.Start();

                    //获取建筑平面ViewFamilyType
                    A.FilteredElementCollector oCollector = new A.FilteredElementCollector(Doc);
                    // The first ViewFamilyType whose family is FloorPlan becomes the type of every
                    // new plan view. If the document has none, oBuildingPlan stays null, the first
                    // ViewPlan.Create call throws, and the catch below handles it.
                    A.ElementClassFilter oFilter = new A.ElementClassFilter(typeof(A.ViewFamilyType));
                    oCollector.WherePasses(oFilter);
                    A.ViewFamilyType oBuildingPlan = null;
                    foreach (A.ViewFamilyType oViewFamilyType in oCollector)
                    {
                        if (oViewFamilyType.ViewFamily == A.ViewFamily.FloorPlan)
                        {
                            oBuildingPlan = oViewFamilyType;
                            break;
                        }
                    }
                    //获取项目基点
                    A.XYZ oProPosition = TotalInfo.MBASE;

                    //创建所有标高
                    double dElevation = 0;
                    string strName = "";
                    int modelLineId = 1;
                    // Floor is read at index i but the results are written at index i - 1, so
                    // index i - 1 gets the level at the bottom of floor i. Indexes 0 to FloorNum -
                    // 1 are filled here and the top is handled after the loop.
                    for (int i = 1; i <= FloorNum; i++)
                    {
                        // The floor values are taken as millimetres, divided by 1000 to give
                        // metres, and converted to Revit internal feet. For example, FloorLev 6000
                        // and FloorHigh 3000 give 3 m, which is about 9.8425 ft.
                        dElevation = A.UnitUtils.ConvertToInternalUnits(Convert.ToDouble(Floor[i].FloorLev - Floor[i].FloorHigh) / 1000, A.DisplayUnitType.DUT_METERS);
                        // Multiplying by about 0.3048 turns the feet back into metres for the
                        // level name. 9.8425 ft gives roughly 3.0, which is then formatted with a
                        // localized format string.
                        double dValue = dElevation * 0.3047999995367;
                        strName = dValue.ToString(FrameBase.CommonDefine.Language.StringTable.GetString("FloorLineDeal_Uncertain"));
                        modelLineId = ModelId_Rev;

                        // The name stored for the floor is read back from the returned level
                        // rather than taken from strName.
                        A.Level level = CommonMethod.WriteRevit.CreateOrGetLevel(Doc, dElevation, strName, modelLineId);
                        Floor[i - 1].FloorName_Rev = level.Name;
                        // The level is switched to the element type with the fixed id 120711 in
                        // this document.
                        level.ChangeTypeId(new A.ElementId(120711));
                        Floor[i - 1].levelId_Rev = level.Id;
                        // Three plan views share this level and view type. Their positions 0, 1
                        // and 2 in views_Rev carry fixed roles for the naming and parameter steps
                        // below and for the second transaction. Because views_Rev is appended to,
                        // those roles belong to the first three entries.
                        Floor[i - 1].views_Rev.Add(A.ViewPlan.Create(Doc, oBuildingPlan.Id, Floor[i - 1].levelId_Rev));
                        Floor[i - 1].views_Rev.Add(A.ViewPlan.Create(Doc, oBuildingPlan.Id, Floor[i - 1].levelId_Rev));
                        Floor[i - 1].views_Rev.Add(A.ViewPlan.Create(Doc, oBuildingPlan.Id, Floor[i - 1].levelId_Rev));
                        Floor[i - 1].views_Rev[0].Name = FrameBase.SmartFraming.Language.StringTable.GetString("WallArrange_布墙面板_1587") + Floor[i - 1].FloorName_Rev;
                        Floor[i - 1].views_Rev[1].Name = FrameBase.SmartFraming.Language.StringTable.GetString("WallArrange_布墙面板排版_1557") + Floor[i - 1].FloorName_Rev;
                        Floor[i - 1].views_Rev[2].Name = FrameBase.SmartFraming.Language.StringTable.GetString("FloorLineDeal_Pop_4051") + Floor[i - 1].FloorName_Rev;
                        // For each of the three views, the parameter with the localized name is
                        // searched for. Only its first match gets the role-specific text, and the
                        // break stops the scan.
                        for (int j = 0; j < 3; j++)
                        {
                            foreach (A.Parameter oParameter in Floor[i - 1].views_Rev[j].Parameters)
                            {
                                if (oParameter.Definition.Name == FrameBase.CommonDefine.Language.StringTable.GetString("DistribuTrestleWallFace_Pack_1444"))
                                {
                                    if (j == 0)
                                    {
                                        oParameter.Set(FrameBase.SmartFraming.Language.StringTable.GetString("WallArrange_ConfirmArr_WallDraw_5409"));
                                    }
                                    if (j == 1)
                                    {
                                        oParameter.Set(FrameBase.SmartFraming.Language.StringTable.GetString("FloorLineDeal_ShowSetPlane"));
                                    }
                                    if (j == 2)
                                    {
                                        oParameter.Set(FrameBase.SmartFraming.Language.StringTable.GetString("FloorLineDeal_ShowTop"));
                                    }

                                    break;
                                }
                            }
                        }
                    }


                    // The top level uses the last floor's FloorLev without subtracting FloorHigh
                    // and is stored at index FloorNum. Together with the loop, this gives FloorNum
                    // + 1 levels at indexes 0 to FloorNum, each with three views.
                    dElevation = A.UnitUtils.ConvertToInternalUnits(Convert.ToDouble(Floor[FloorNum].FloorLev) / 1000, A.DisplayUnitType.DUT_METERS);
                    double dValue1 = dElevation * 0.3047999995367;
                    strName = dValue1.ToString(FrameBase.CommonDefine.Language.StringTable.GetString("FloorLineDeal_Uncertain"));
                    modelLineId = ModelId_Rev;

                    A.Level level1 = CommonMethod.WriteRevit.CreateOrGetLevel(Doc, dElevation, strName, modelLineId);
                    Floor[FloorNum].FloorName_Rev = level1.Name;
                    level1.ChangeTypeId(new A.ElementId(120711));
                    Floor[FloorNum].levelId_Rev = level1.Id;
                    Floor[FloorNum].views_Rev.Add(A.ViewPlan.Create(Doc, oBuildingPlan.Id, Floor[FloorNum].levelId_Rev));
                    Floor[FloorNum].views_Rev.Add(A.ViewPlan.Create(Doc, oBuildingPlan.Id, Floor[FloorNum].levelId_Rev));
                    Floor[FloorNum].views_Rev.Add(A.ViewPlan.Create(Doc, oBuildingPlan.Id, Floor[FloorNum].levelId_Rev));
                    Floor[FloorNum].views_Rev[0].Name = FrameBase.SmartFraming.Language.StringTable.GetString("WallArrange_布墙面板_1587") + Floor[FloorNum].FloorName_Rev;
                    Floor[FloorNum].views_Rev[1].Name = FrameBase.SmartFraming.Language.StringTable.GetString("WallArrange_布墙面板排版_1557") + Floor[FloorNum].FloorName_Rev;
                    Floor[FloorNum].views_Rev[2].Name = FrameBase.SmartFraming.Language.StringTable.GetString("FloorLineDeal_Pop_4051") + Floor[FloorNum].FloorName_Rev;
                    for (int j = 0; j < 3; j++)
                    {
                        foreach (A.Parameter oParameter in Floor[FloorNum].views_Rev[j].Parameters)
                        {
                            if (oParameter.Definition.Name == FrameBase.CommonDefine.Language.StringTable.GetString("DistribuTrestleWallFace_Pack_1444"))
                            {
                                if (j == 0)
                                {
                                    oParameter.Set(FrameBase.SmartFraming.Language.StringTable.GetString("WallArrange_ConfirmArr_WallDraw_5409"));
                                }
                                if (j == 1)
                                {
                                    oParameter.Set(FrameBase.SmartFraming.Language.StringTable.GetString("FloorLineDeal_ShowSetPlane"));
                                }
                                if (j == 2)
                                {
                                    oParameter.Set(FrameBase.SmartFraming.Language.StringTable.GetString("FloorLineDeal_ShowTop"));
                                }

                                break;
                            }
                        }
                    }
                    // Levels and views are committed here. A failure in the next transaction
                    // therefore does not undo them.
                    t.Commit();
                }

                //设置房间视图
                using (A.Transaction t = new A.Transaction(Doc, FrameBase.SmartFraming.Language.StringTable.GetString("FloorLineDeal_PopFrm2_2312")))
                {
                    t.Start();

                    // This walks the same indexes 0 to FloorNum as the creation step and expects
                    // three views in each. All three branches write the same floorPlanTypeId, the
                    // plan found by name at the start, into the matching parameter.
                    for (int i = 0; i <= FloorNum; i++)
                    {
                        for (int j = 0; j < 3; j++)
                        {
                            foreach (A.Parameter oParameter in Floor[i].views_Rev[j].Parameters)
                            {
                                if (oParameter.Definition.Name == FrameBase.SmartFraming.Language.StringTable.GetString("FloorLineDeal_SerfacePlane"))
                                {
                                    if (j == 0)
                                    {
                                        oParameter.Set(floorPlanTypeId);
                                    }
                                    if (j == 1)
                                    {
                                        oParameter.Set(floorPlanTypeId);
                                    }
                                    if (j == 2)
                                    {
                                        oParameter.Set(floorPlanTypeId);
                                    }
                                    break;
                                }
                            }

                        }
                    }
                    t.Commit();
                }

            }
            catch (Exception ex)
            {
                // The exception text is dropped. The user only sees a fixed localized message,
                // nothing is rethrown, and work committed in the first transaction remains.
                ex.ToString();
                System.Windows.Forms.MessageBox.Show(FrameBase.SmartFraming.Language.StringTable.GetString("FloorLineDeal_GeneratingFloor_3105"));
            }

        }
        #endregion

        #region 函数-镜头缩放至某一点处
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void ViewZoom_Rev(A.Document Doc, AUI.UIDocument Uidoc, A.XYZ CentPt)
        {
            // The zoom rectangle is a 20 by 20 square in internal feet around the point, at Z 0.
            // For example, a centre of (100, 50) gives corners (90, 40) and (110, 60).
            A.XYZ centPt = CentPt;
            A.XYZ pt1 = new A.XYZ(centPt.X - 10.0, centPt.Y - 10.0, 0);
            A.XYZ pt2 = new A.XYZ(centPt.X + 10.0, centPt.Y + 10.0, 0);

            // ZoomAndCenterRectangle is a UIView method, so the open UI view whose id equals the
            // active view's id is looked up. If the active view is not among the open views,
            // nothing is zoomed.
            IList<AUI.UIView> views = Uidoc.GetOpenUIViews();
            AUI.UIView curView = null;
            foreach (AUI.UIView uiview in views)
            {
                if (uiview.ViewId == Doc.ActiveView.Id)
                {
                    curView = uiview;
                    break;
                }
            }
            if (curView != null)
            {
                curView.ZoomAndCenterRectangle(pt1, pt2);
            }
        }
        #endregion

        #region 函数-在原图上确定尺寸线的位置Rev
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void GetDimLine_Rev(int FloorNum)
        {
            // The FloorNum parameter hides the class member of the same name used by
            // CreateFloor_Rev and selects the Floor_Rev entry. Walls are stored 1-based from 1 to
            // WallNum_Rev.
            for (int i = 1; i <= Floor_Rev[FloorNum].WallNum_Rev; i++)
            {
                double mailLineLen = 0;
                double otherLineLen = 0;
                int intersectLines_Mail = 0;
                int intersectLines_Other = 0;
                // The gap between the furthest obstacle and the dimension line scales with the
                // view scale using integer arithmetic. Scale 50 gives 650 * 50 / 100 = 325, and
                // scale 100 gives 650.
                int len = 650 * Floor_Rev[FloorNum].view_Rev.Scale / 100;
                // corelineH is the wall line processed by GetTheLine with 10 and side 0. A point
                // nearer to it than to the wall line itself is counted on side 0, the mail side
                // that feeds DimLine[0]. Any other point counts on side 1, which feeds DimLine[1].
                var corelineH = MathCal.GetTheLine(Floor_Rev[FloorNum].Wall_Rev[i].GetLine(), Floor_Rev[FloorNum].Wall_Rev[i].GetPt(true), 10, 0);
                var corelineV = MathCal.GetTheLine(Floor_Rev[FloorNum].Wall_Rev[i].GetLine(), Floor_Rev[FloorNum].Wall_Rev[i].GetPt(true), 10, 1);
                for (int j = 1; j <= Floor_Rev[FloorNum].WallNum_Rev; j++)
                {
                    // Each other wall j that crosses wall i may stick out to either side, so both
                    // of its end points are checked below.
                    if (j != i)
                        if (EleMath.IfCross(Floor_Rev[FloorNum].Wall_Rev[i], Floor_Rev[FloorNum].Wall_Rev[j]))
                        {
                            // crossPt is where the two wall lines meet, within a tolerance of
                            // 0.01. Each protruding end of wall j is measured from here.
                            CMyPoint crossPt = MathCal.GetLineCross(Floor_Rev[FloorNum].Wall_Rev[i].GetLine(), Floor_Rev[FloorNum].Wall_Rev[j].GetLine(), 0.01);
                            CMyPoint ptBend = Floor_Rev[FloorNum].Wall_Rev[j].GetPt(true);
                            // End points within 10 units of wall i's line are ignored and add
                            // nothing to either side.
                            double distTmp1 = MathCal.CalDist(Floor_Rev[FloorNum].Wall_Rev[i].GetLine(), ptBend, 0.001);
                            if (distTmp1 > 10)
                            {
                                // A third wall k crossing the segment from the crossing to the end
                                // point marks that end as blocked. On a hit k is set to
                                // WallNum_Rev + 2 and then incremented, so the loop ends. Only an
                                // unblocked scan leaves k at WallNum_Rev + 1. For example, with 5
                                // walls a clean scan ends at 6, while a hit at k = 3 ends at 8.
                                CMyLine testLine = new CMyLine(crossPt, ptBend);
                                int k = 1;
                                for (; k <= Floor_Rev[FloorNum].WallNum_Rev; k++)
                                {
                                    if (k != i && k != j)
                                        if (MathCal.IfCross(Floor_Rev[FloorNum].Wall_Rev[k].GetLine(), testLine))
                                        {
                                            k = Floor_Rev[FloorNum].WallNum_Rev + 2;
                                        }
                                }
                                // An unblocked end raises the furthest extent on its side. A
                                // blocked end only adds to that side's count of blocked crossings,
                                // which later decides the default side.
                                if (MathCal.CalDist(corelineH, ptBend, 0.001) < distTmp1)
                                {
                                    if (k == Floor_Rev[FloorNum].WallNum_Rev + 1)
                                    {
                                        mailLineLen = Math.Max(mailLineLen, distTmp1);
                                    }
                                    else
                                    {
                                        intersectLines_Mail++;
                                    }
                                }
                                else
                                {
                                    if (k == Floor_Rev[FloorNum].WallNum_Rev + 1)
                                    {
                                        otherLineLen = Math.Max(otherLineLen, distTmp1);
                                    }
                                    else
                                    {
                                        intersectLines_Other++;
                                    }
                                }
                            }
                            // The tail end of wall j goes through the same distance threshold,
                            // blocking test and side classification as its start point.
                            var ptTail = Floor_Rev[FloorNum].Wall_Rev[j].GetPt(false);
                            double distTmp2 = MathCal.CalDist(Floor_Rev[FloorNum].Wall_Rev[i].GetLine(), ptTail, 0.001);
                            if (distTmp2 > 10)
                            {
                                CMyLine testLine = new CMyLine(crossPt, ptTail);
                                int k = 1;
                                for (; k <= Floor_Rev[FloorNum].WallNum_Rev; k++)
                                {
                                    if (k != i && k != j)
                                        if (MathCal.IfCross(Floor_Rev[FloorNum].Wall_Rev[k].GetLine(), testLine))
                                        {
                                            k = Floor_Rev[FloorNum].WallNum_Rev + 2;
                                        }
                                }
                                if (MathCal.CalDist(corelineH, ptTail, 0.001) < distTmp2)
                                {
                                    if (k == Floor_Rev[FloorNum].WallNum_Rev + 1)
                                    {
                                        mailLineLen = Math.Max(mailLineLen, distTmp2);
                                    }
                                    else
                                    {
                                        intersectLines_Mail++;
                                    }
                                }
                                else
                                {
                                    if (k == Floor_Rev[FloorNum].WallNum_Rev + 1)
                                    {
                                        otherLineLen = Math.Max(otherLineLen, distTmp2);
                                    }
                                    else
                                    {
                                        intersectLines_Other++;
                                    }
                                }
                            }
                        }
                }
                //五个柱取两个相对点距离最长的一组
                if (Node_Rev[Floor_Rev[FloorNum].Wall_Rev[i].StJdNum].ZuJd > 0)
                {
                    // When the wall's start node carries a column, the column's outline is built
                    // first because the midpoints of Line1 to Line4 are read next. side1 joins the
                    // midpoints of Line1 and Line3, and side2 joins those of Line2 and Line4.
                    Floor_Rev[FloorNum].Column_Rev[Node_Rev[Floor_Rev[FloorNum].Wall_Rev[i].StJdNum].ZuJd].GetOutline();
                    CMyLine side1 = new CMyLine(Floor_Rev[FloorNum].Column_Rev[Node_Rev[Floor_Rev[FloorNum].Wall_Rev[i].StJdNum].ZuJd].Line1.GetMidPt(), Floor_Rev[FloorNum].Column_Rev[Node_Rev[Floor_Rev[FloorNum].Wall_Rev[i].StJdNum].ZuJd].Line3.GetMidPt());
                    CMyLine side2 = new CMyLine(Floor_Rev[FloorNum].Column_Rev[Node_Rev[Floor_Rev[FloorNum].Wall_Rev[i].StJdNum].ZuJd].Line2.GetMidPt(), Floor_Rev[FloorNum].Column_Rev[Node_Rev[Floor_Rev[FloorNum].Wall_Rev[i].StJdNum].ZuJd].Line4.GetMidPt());
                    CMyPoint side1Pt1 = new CMyPoint();
                    CMyPoint side1Pt2 = new CMyPoint();
                    // The midline parallel to the wall, within a tolerance of 0.1, is replaced by
                    // the other one, so the two points used run across the wall. Only the side
                    // maximum is raised for column points, and no blocking test is applied.
                    if (MathCal.IfParallel(side1, Floor_Rev[FloorNum].Wall_Rev[i].GetLine(), 0.1))
                    {
                        side1Pt1 = side2.GetPoint(true);
                        side1Pt2 = side2.GetPoint(false);
                    }
                    else
                    {
                        side1Pt1 = side1.GetPoint(true);
                        side1Pt2 = side1.GetPoint(false);
                    }
                    // Each of the two column points beyond 10 units raises the maximum on the side
                    // chosen by the same corelineH comparison as the crossing walls.
                    double distTmp = MathCal.CalDist(Floor_Rev[FloorNum].Wall_Rev[i].GetLine(), side1Pt1, 0.001);
                    if (distTmp > 10)
                    {
                        if (MathCal.CalDist(corelineH, side1Pt1, 0.001) < distTmp)
                        {
                            mailLineLen = Math.Max(mailLineLen, distTmp);
                        }
                        else
                        {
                            otherLineLen = Math.Max(otherLineLen, distTmp);
                        }
                    }
                    distTmp = MathCal.CalDist(Floor_Rev[FloorNum].Wall_Rev[i].GetLine(), side1Pt2, 0.001);
                    if (distTmp > 10)
                    {
                        if (MathCal.CalDist(corelineH, side1Pt2, 0.001) < distTmp)
                        {
                            mailLineLen = Math.Max(mailLineLen, distTmp);
                        }
                        else
                        {
                            otherLineLen = Math.Max(otherLineLen, distTmp);
                        }
                    }
                }
                if (Node_Rev[Floor_Rev[FloorNum].Wall_Rev[i].EndJdNum].ZuJd > 0)
                {
                    // The column at the wall's end node is measured exactly like the one at the
                    // start node.
                    Floor_Rev[FloorNum].Column_Rev[Node_Rev[Floor_Rev[FloorNum].Wall_Rev[i].EndJdNum].ZuJd].GetOutline();
                    CMyLine side1 = new CMyLine(Floor_Rev[FloorNum].Column_Rev[Node_Rev[Floor_Rev[FloorNum].Wall_Rev[i].EndJdNum].ZuJd].Line1.GetMidPt(), Floor_Rev[FloorNum].Column_Rev[Node_Rev[Floor_Rev[FloorNum].Wall_Rev[i].EndJdNum].ZuJd].Line3.GetMidPt());
                    CMyLine side2 = new CMyLine(Floor_Rev[FloorNum].Column_Rev[Node_Rev[Floor_Rev[FloorNum].Wall_Rev[i].EndJdNum].ZuJd].Line2.GetMidPt(), Floor_Rev[FloorNum].Column_Rev[Node_Rev[Floor_Rev[FloorNum].Wall_Rev[i].EndJdNum].ZuJd].Line4.GetMidPt());
                    CMyPoint side1Pt1 = new CMyPoint();
                    CMyPoint side1Pt2 = new CMyPoint();
                    if (MathCal.IfParallel(side1, Floor_Rev[FloorNum].Wall_Rev[i].GetLine(), 0.1))
                    {
                        side1Pt1 = side2.GetPoint(true);
                        side1Pt2 = side2.GetPoint(false);
                    }
                    else
                    {
                        side1Pt1 = side1.GetPoint(true);
                        side1Pt2 = side1.GetPoint(false);
                    }
                    double distTmp = MathCal.CalDist(Floor_Rev[FloorNum].Wall_Rev[i].GetLine(), side1Pt1, 0.001);
                    if (distTmp > 10)
                    {
                        if (MathCal.CalDist(corelineH, side1Pt1, 0.001) < distTmp)
                        {
                            mailLineLen = Math.Max(mailLineLen, distTmp);
                        }
                        else
                        {
                            otherLineLen = Math.Max(otherLineLen, distTmp);
                        }
                    }
                    distTmp = MathCal.CalDist(Floor_Rev[FloorNum].Wall_Rev[i].GetLine(), side1Pt2, 0.001);
                    if (distTmp > 10)
                    {
                        if (MathCal.CalDist(corelineH, side1Pt2, 0.001) < distTmp)
                        {
                            mailLineLen = Math.Max(mailLineLen, distTmp);
                        }
                        else
                        {
                            otherLineLen = Math.Max(otherLineLen, distTmp);
                        }
                    }
                }
                // The side-1 line is offset by the furthest extent on that side plus the scale
                // gap. When nothing reaches past half the wall thickness B minus 10, half of B is
                // added as well. For example, B 200, extent 0 and gap 325 give 0 < 90, so the
                // offset is 0 + 325 + 100 = 425. An extent of 1200 gives 1200 + 325 = 1525.
                if (otherLineLen < Convert.ToInt32(Floor_Rev[FloorNum].Wall_Rev[i].B / 2.0 - 10))
                {
                    Floor_Rev[FloorNum].Wall_Rev[i].DimLine[1] = MathCal.GetTheLine(Floor_Rev[FloorNum].Wall_Rev[i].GetLine(), Floor_Rev[FloorNum].Wall_Rev[i].GetPt(true), (int)otherLineLen + len + Convert.ToInt32(Floor_Rev[FloorNum].Wall_Rev[i].B / 2.0), 1);
                }
                else
                {
                    Floor_Rev[FloorNum].Wall_Rev[i].DimLine[1] = MathCal.GetTheLine(Floor_Rev[FloorNum].Wall_Rev[i].GetLine(), Floor_Rev[FloorNum].Wall_Rev[i].GetPt(true), (int)otherLineLen + len, 1);
                }
                // The side-0 line follows the same rule with the mail-side extent. Convert.ToInt32
                // rounds half of B, and the cast truncates the extent.
                if (mailLineLen < Convert.ToInt32(Floor_Rev[FloorNum].Wall_Rev[i].B / 2.0 - 10))
                {
                    Floor_Rev[FloorNum].Wall_Rev[i].DimLine[0] = MathCal.GetTheLine(Floor_Rev[FloorNum].Wall_Rev[i].GetLine(), Floor_Rev[FloorNum].Wall_Rev[i].GetPt(true), (int)mailLineLen + len + Convert.ToInt32(Floor_Rev[FloorNum].Wall_Rev[i].B / 2.0), 0);
                }
                else
                {
                    Floor_Rev[FloorNum].Wall_Rev[i].DimLine[0] = MathCal.GetTheLine(Floor_Rev[FloorNum].Wall_Rev[i].GetLine(), Floor_Rev[FloorNum].Wall_Rev[i].GetPt(true), (int)mailLineLen + len, 0);
                }

                #region 默认的标注位置：较长的那种
                // When both sides have the same number of blocked crossings, index 1 is chosen if
                // the side-0 extent is larger, and otherwise index 0, so ties in extent go to 0.
                // Otherwise the side with fewer blocked crossings wins: more on side 0 gives index
                // 1.
                if (intersectLines_Mail == intersectLines_Other)
                {
                    if (mailLineLen > otherLineLen)
                    {
                        Floor_Rev[FloorNum].Wall_Rev[i].DimLineIndex = 1;
                    }
                    else
                    {
                        Floor_Rev[FloorNum].Wall_Rev[i].DimLineIndex = 0;
                    }
                }
                else if (intersectLines_Mail > intersectLines_Other)
                {
                    Floor_Rev[FloorNum].Wall_Rev[i].DimLineIndex = 1;
                }
                else
                {
                    Floor_Rev[FloorNum].Wall_Rev[i].DimLineIndex = 0;
                }
                #endregion
            }
        }
        #endregion

        #region 函数-尺寸标注避让_Rev
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void DodgeDim_Rev(int FloorNum, A.Document Doc, int Scale)
        {
            // Walls are visited once each in index order 1 to WallNum_Rev. Every flip changes
            // DimLineIndex at once, so walls visited later see the rectangles of walls already
            // moved.
            for (int i = 1; i <= Floor_Rev[FloorNum].WallNum_Rev; i++)
            {
                // GetDimRec is called again after every DimLineIndex flip, because each comparison
                // below uses the rectangle for the current index.
                var rect = Floor_Rev[FloorNum].Wall_Rev[i].GetDimRec(Scale);

                for (int j = 1; j <= Floor_Rev[FloorNum].WallNum_Rev; j++)
                {
                    if (j == i) continue;

                    int iType = 0;
                    int iOther = 0;

                    var rect2 = Floor_Rev[FloorNum].Wall_Rev[j].GetDimRec(Scale);
                    // On the first overlap with another wall j, wall i is moved to its other side,
                    // and its new rectangle is tested against every other wall.
                    if (MathCal.IfCross(rect, rect2))
                    {
                        if (Floor_Rev[FloorNum].Wall_Rev[i].DimLineIndex == 1) Floor_Rev[FloorNum].Wall_Rev[i].DimLineIndex = 0;
                        else Floor_Rev[FloorNum].Wall_Rev[i].DimLineIndex = 1;
                        rect = Floor_Rev[FloorNum].Wall_Rev[i].GetDimRec(Scale);
                        iType = 1;
                        // If the new side also overlaps some wall k, wall i is flipped back to its
                        // original side. iType 2 then hands the conflict to wall j, recorded in
                        // iOther.
                        for (int k = 1; k <= Floor_Rev[FloorNum].WallNum_Rev; k++)
                        {
                            if (k == i) continue;

                            var rect3 = Floor_Rev[FloorNum].Wall_Rev[k].GetDimRec(Scale);
                            if (MathCal.IfCross(rect, rect3))
                            {
                                if (Floor_Rev[FloorNum].Wall_Rev[i].DimLineIndex == 1) Floor_Rev[FloorNum].Wall_Rev[i].DimLineIndex = 0;
                                else Floor_Rev[FloorNum].Wall_Rev[i].DimLineIndex = 1;
                                iType = 2;
                                iOther = j;
                                // Setting k past the bound ends this scan.
                                k = Floor_Rev[FloorNum].WallNum_Rev + 2;
                            }
                        }
                        // Setting j past the bound means only the first overlapping j is handled
                        // for wall i. The iType check below still runs once for this j before the
                        // loop exits.
                        j = Floor_Rev[FloorNum].WallNum_Rev + 2;
                    }
                    // Wall i stays on its original side, and a chain of flips is tried starting at
                    // wall j. judge holds the walls already queued, and change holds the walls
                    // already flipped so they can be undone.
                    if (iType == 2)
                    {
                        List<int> judge = new List<int>();
                        List<int> change = new List<int>();
                        CDataContainer oToCheck = new CDataContainer();
                        bool ifcontinue = true;
                        oToCheck.Add(iOther);
                        judge.Add(iOther);
                        int iIndex = 0;
                        // iIndex is never advanced from 0, so the loop continues while Content is
                        // above zero. It ends when Content reaches zero or when the else branch
                        // breaks after ifcontinue has turned false.
                        while (iIndex < oToCheck.Content)
                        {
                            int iValue = oToCheck.Get();
                            if (ifcontinue)
                            {
                                // The queued wall is flipped, and its new rectangle is compared
                                // with every other wall, wall i included.
                                if (Floor_Rev[FloorNum].Wall_Rev[iValue].DimLineIndex == 1) Floor_Rev[FloorNum].Wall_Rev[iValue].DimLineIndex = 0;
                                else Floor_Rev[FloorNum].Wall_Rev[iValue].DimLineIndex = 1;
                                var rectValue = Floor_Rev[FloorNum].Wall_Rev[iValue].GetDimRec(Scale);
                                change.Add(iValue);
                                int iSame = 0;
                                for (int k = 1; k <= Floor_Rev[FloorNum].WallNum_Rev; k++)
                                {
                                    if (iValue == k) continue;

                                    var rect3 = Floor_Rev[FloorNum].Wall_Rev[k].GetDimRec(Scale);
                                    if (MathCal.IfCross(rectValue, rect3))
                                    {
                                        iSame = iSame + 1;
                                        // A second overlap from the same flipped wall aborts the
                                        // chain.
                                        if (iSame >= 2)
                                        {
                                            ifcontinue = false;
                                            break;
                                        }
                                        else
                                        {
                                            // With a single overlap, a wall already queued also
                                            // aborts, since the chain has come back on itself.
                                            // Otherwise that wall is queued to be flipped next.
                                            foreach (int value in judge)
                                            {
                                                if (value == k)
                                                {
                                                    ifcontinue = false;
                                                    break;
                                                }
                                            }
                                            if (ifcontinue)
                                            {
                                                oToCheck.Add(k);
                                                judge.Add(k);
                                            }
                                        }
                                    }
                                }
                            }
                            else
                            {
                                break;
                            }
                        }
                        // After an abort, every flip recorded in change is reversed, so the walls
                        // in the chain keep their earlier sides. A chain that ends cleanly keeps
                        // all its flips.
                        if (!ifcontinue)
                        {
                            for (int jj = 0; jj < change.Count; jj++)
                            {
                                if (Floor_Rev[FloorNum].Wall_Rev[change[jj]].DimLineIndex == 1) Floor_Rev[FloorNum].Wall_Rev[change[jj]].DimLineIndex = 0;
                                else Floor_Rev[FloorNum].Wall_Rev[change[jj]].DimLineIndex = 1;
                            }
                        }
                    }
                }
            }
        }
        #endregion
    }
}
