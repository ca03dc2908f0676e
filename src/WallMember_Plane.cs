/*
 * Command that creates or reuses one floor-plan view for each entry of WALL001002's PlotFloorList
 * and draws wall members into it. After the IsValidSoft check it loads PLANE001001, PLANE002001,
 * WALL001001 and WALL001002, then gathers shared inputs once: the template view id, the first
 * floor-plan view type, the levels sorted by elevation and the Revit window rectangle. For each
 * plot floor it settles a same-named view, creates a new one with range, scale and parameters in
 * two transactions, then runs a fixed sequence of CSimWallProject calls. That sequence reads the
 * floor's elements, draws members, zooms, and adds axes, dimensions, numbers, a title and a floor
 * table.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;

using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using View = Autodesk.Revit.DB.View;
using System.Windows.Forms;

namespace WallDesign
{
    [Transaction(TransactionMode.Manual)]
    public class WallMember_Plane : IExternalCommand
    {
        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            // Failed is returned only here and when the window rectangle cannot be read; every
            // other exit returns Succeeded.
            if (!StructureRibbon.EncryptCheck.IsValidSoft(commandData.Application.ActiveUIDocument.Document))
            {
                return Result.Failed;
            }

            #region 与服务器交互，上传安家码为3003的用户信息
            //与服务器交互，上传安家码为3003的用户信息
            LinkFtp.RegUserOperToFtp RegUserOperToFtp_Instance = new LinkFtp.RegUserOperToFtp(3003);
            #endregion

            #region Revit属性定义
            UIDocument uidoc = commandData.Application.ActiveUIDocument;
            Document doc = uidoc.Document;
            #endregion

            #region 获取平法布置单元信息
            //获取平法布置单元信息
            bool IfSuccessModelRelate = false;
            CommonPlaneAssembly.PLANE001001 PLANE001001_Instance = new CommonPlaneAssembly.PLANE001001();
            // A failed LoadModelRelateData ends the command, but a failed GetRevitModelPath only
            // leaves IfSuccessModelRelate false, and the command goes on until the exit check
            // before the drawing loop.
            if (PLANE001001_Instance.GetRevitModelPath(doc, commandData, false))
            {
                if (PLANE001001_Instance.LoadModelRelateData(false))
                {
                    IfSuccessModelRelate = true;
                }
                else
                {
                    IfSuccessModelRelate = false;
                    return Result.Succeeded;
                }
            }
            else
            {
                IfSuccessModelRelate = false;
            }
            #endregion


            #region 获取种子文件中的平法规则配置信息
            //获取种子文件中的平法规则配置信息
            bool IfSetSeedupdate = false;
            CommonPlaneAssembly.PLANE002001 PLANE002001_Instance = new CommonPlaneAssembly.PLANE002001();
            // Same pattern: only a failed LoadData returns, while a failed path step carries on
            // without calling LoadData.
            if (PLANE002001_Instance.GetRevitModelPath(doc, commandData, false))
            {
                if (PLANE002001_Instance.LoadData())
                {
                    IfSetSeedupdate = true;
                }
                else
                {
                    IfSetSeedupdate = false;
                    return Result.Succeeded;
                }
            }
            else
            {
                IfSetSeedupdate = false;
            }
            #endregion

            #region 获取墙构件平法规则配置信息
            //获取墙构件平法规则配置信息
            bool IfSetSeedupdate_Wall_T1001 = false;
            CommonWallAssembly.WALL001001 WALL001001_Instance = new CommonWallAssembly.WALL001001();
            // For both wall loads any failure returns Succeeded; a message naming the module
            // appears only when LoadData itself fails.
            if (WALL001001_Instance.GetRevitModelPath(doc, commandData, true))
            {
                if (WALL001001_Instance.LoadData())
                {
                    IfSetSeedupdate_Wall_T1001 = true;
                }
                else
                {
                    IfSetSeedupdate_Wall_T1001 = false;
                    System.Windows.MessageBox.Show("墙构件配置信息读取失败，请检查T1001模块！");
                    return Result.Succeeded;
                }
            }
            else
            {
                IfSetSeedupdate_Wall_T1001 = false;
                return Result.Succeeded;
            }
            #endregion

            #region 获取楼板构件平法规则配置信息
            //获取楼板构件平法规则配置信息
            bool IfSetSeedupdate_Wall_T2001 = false;
            CommonWallAssembly.WALL001002 WALL001002_Instance = new CommonWallAssembly.WALL001002();
            if (WALL001002_Instance.GetRevitModelPath(doc, commandData, true))
            {
                if (WALL001002_Instance.LoadData())
                {
                    IfSetSeedupdate_Wall_T2001 = true;
                }
                else
                {
                    IfSetSeedupdate_Wall_T2001 = false;
                    System.Windows.MessageBox.Show("墙构件配置信息读取失败，请检查T2001模块！");
                    return Result.Succeeded;
                }
            }
            else
            {
                IfSetSeedupdate_Wall_T2001 = false;
                return Result.Succeeded;
            }
            #endregion

            // Always true here, because every failing path of the WALL001002 load returned above.
            if (IfSetSeedupdate_Wall_T2001)
            {
                #region 判断平面类型视图是否存在
                FilteredElementCollector viewCollector = new FilteredElementCollector(doc);
                List<Element> listDimension = new List<Element>();

                ElementId LabelViewId = null;
                IList<Element> viewCollector1 = viewCollector.OfClass(typeof(ViewPlan)).ToElements();
                // The name comes from ViewTempleteBean for the PlaneView kind. The first ViewPlan
                // with exactly that name supplies LabelViewId, which stays null when none matches
                // and is later written to the new view's 视图样板 parameter.
                string sName_PlanView = UserFamilyAssembly.ViewTempleteBean.Instance().ViewTempleteName(UserFamilyAssembly.EnumViewTempleteType.PlaneView);

                foreach (Element e in viewCollector1)
                {
                    if (e.Name == sName_PlanView)
                    {
                        LabelViewId = e.Id;
                        break;
                    }
                }

                #region 获取墙构件平面视图图框类型
                FilteredElementCollector viewTypeCollector = new FilteredElementCollector(doc);
                ElementClassFilter viewTypeFamilyFilter = new ElementClassFilter(typeof(ViewFamilyType));
                viewTypeCollector.WherePasses(viewTypeFamilyFilter);
                ViewFamilyType viewTypeC = null;
                // The first ViewFamilyType of the FloorPlan family serves every view created
                // below, and ViewPlan.Create reads its Id, so the model must contain at least one
                // such type.
                foreach (ViewFamilyType vt in viewTypeCollector)
                {
                    if (vt.ViewFamily == ViewFamily.FloorPlan)
                    {
                        viewTypeC = vt;
                        break;
                    }
                }
                #endregion

                #region 获取楼层标高并按标高排序
                List<Level> levelList = new List<Level>();
                FilteredElementCollector levelCollector1 = new FilteredElementCollector(doc);
                IList<Element> elementsLevel = levelCollector1.OfClass(typeof(Level)).ToElements();
                foreach (Element le in elementsLevel)
                {
                    levelList.Add(le as Level);
                }
                // Levels are sorted by ascending Elevation, which Revit reports in feet, so the
                // level match below takes the lowest level that fits.
                levelList.Sort((a, b) => a.Elevation.CompareTo(b.Elevation));
                #endregion

                #region 进入到相同轴网条件下的视图;
                IList<UIView> viewCollector2 = uidoc.GetOpenUIViews();
                bool IfViewTrue = false;
                foreach (UIView v in viewCollector2)
                {
                    if (v.ViewId == doc.ActiveView.Id)
                    {
                        IfViewTrue = true;
                        break;
                    }
                }
                // If the active view is not among the open UI views, the first open view is
                // activated; with no open views nothing changes.
                if (!IfViewTrue && viewCollector2.Count > 0)
                    uidoc.ActiveView = doc.GetElement(viewCollector2[0].ViewId) as Autodesk.Revit.DB.View;

                #endregion

                #region 获取Revit窗口坐标及四高层函数——GetWindow用于调整图框出图视野范围
                CommonPackRevitObj.Rectangle_Structure rect_Window = null;
                try
                {
                    // Any exception here shows a message asking to maximize the Revit view and
                    // returns Failed. The rectangle is reused for every floor by TheWindows, the
                    // mouse step and CreateDim_Rev.
                    rect_Window = CommonBase.PubMathMethod.GetWindowRectangle(commandData);
                }
                catch
                {
                    System.Windows.MessageBox.Show("需要将Revit视图最大化，点击缩放框中的矩形区域");
                    return Result.Failed;
                }


                #endregion

                #region 若出图信息为空，则提示用户生成出图信息
                // The prompt appears when PlotFloorList is null or empty. Choosing to generate
                // loads a fresh PLANE001001 and opens WALL001002_Wpf with it, but this command
                // reads no new list afterwards, so the check below still sees the list loaded at
                // the start.
                if (WALL001002_Instance == null || WALL001002_Instance.PlotFloorList == null || WALL001002_Instance.PlotFloorList.Count == 0)
                {
                    TaskDialog mainDialog_Plan = new TaskDialog("广联达软件股份有限公司-H.BIM");
                    mainDialog_Plan.TitleAutoPrefix = false;
                    mainDialog_Plan.MainContent = "提示：您还未设置出图信息，是否生成出图信息？";
                    mainDialog_Plan.AddCommandLink(TaskDialogCommandLinkId.CommandLink1, "生成出图信息！");
                    mainDialog_Plan.AddCommandLink(TaskDialogCommandLinkId.CommandLink2, "不生成出图信息！");
                    TaskDialogResult tResult = mainDialog_Plan.Show();
                    if (TaskDialogResult.CommandLink1 == tResult)
                    {
                        CommonPlaneAssembly.PLANE001001 PLANE001001_Instance1 = new CommonPlaneAssembly.PLANE001001();
                        PLANE001001_Instance1.GetRevitModelPath(doc, commandData, false);
                        // If the fresh load fails, the same offer to run PlaneDesign.ModelRelate
                        // is shown as in WallFloorSet.
                        if (PLANE001001_Instance1.LoadModelRelateData(false))
                        {

                            WALL001002_Wpf WALL001002_Wpf_Instance = new WALL001002_Wpf(doc, commandData, PLANE001001_Instance1);
                            CommonBase.StruWindowHandle.SetWPFWindowParent(WALL001002_Wpf_Instance);
                            WALL001002_Wpf_Instance.ShowDialog();
                        }
                        else
                        {
                            TaskDialog mainDialog = new TaskDialog("广联达软件股份有限公司-H.BIM");
                            mainDialog.TitleAutoPrefix = false;
                            mainDialog.MainContent = "提示：您未配置平法布置单元，点击YES进入平法布置单元!";
                            mainDialog.AddCommandLink(TaskDialogCommandLinkId.CommandLink1, "是");
                            mainDialog.AddCommandLink(TaskDialogCommandLinkId.CommandLink2, "否");
                            TaskDialogResult tResult1 = mainDialog.Show();
                            if (TaskDialogResult.CommandLink1 == tResult1)
                            {
                                PlaneDesign.ModelRelate ModelRelate = new PlaneDesign.ModelRelate();
                                ModelRelate.Execute(commandData, ref message, elements);
                            }
                        }

                    }
                }
                #endregion

                // Exits when the plot list is null, the model-relate load did not succeed or
                // ModelRelate is empty; an empty but non-null plot list passes, and the loop then
                // runs zero times.
                if (WALL001002_Instance.PlotFloorList == null || !IfSuccessModelRelate || PLANE001001_Instance.ModelRelate == null || PLANE001001_Instance.ModelRelate.Count == 0)
                    return Result.Succeeded;

                #region 生成平面视图并绘制墙构件平面图
                // Each plot floor gets its own view decision, view, CSimWallProject and drawing
                // pass; a floor that cannot be settled is skipped, and the loop goes on to the
                // next one.
                for (int i = 0; i < WALL001002_Instance.PlotFloorList.Count; i++)
                {
                    ViewPlan createdViewPlan = null;
                    bool IfCreatNewViewPlan = false;
                    bool IfViewExit = false;
                    #region 判断当前视图中是否具有此出图视图，若有则提供删除选项
                    FilteredElementCollector viewPlanCollector = new FilteredElementCollector(doc);

                    IList<Element> viewPlanCollector1 = viewPlanCollector.OfClass(typeof(ViewPlan)).ToElements();
                    // Views are matched by exact name against PlotName, and the breaks mean only
                    // the first match is handled.
                    foreach (Element vn in viewPlanCollector1)
                    {
                        ViewPlan vp = vn as ViewPlan;
                        if (vp.Name == WALL001002_Instance.PlotFloorList[i].PlotName)
                        {
                            // The active view is never offered for deletion; after the notice the
                            // floor is marked as existing and skipped.
                            if (vp.Id == doc.ActiveView.Id)
                            {
                                TaskDialog mainDialog_List = new TaskDialog("广联达软件股份有限公司-H.BIM");
                                mainDialog_List.TitleAutoPrefix = false;
                                mainDialog_List.MainContent = "正在操作的视图为视图：" + WALL001002_Instance.PlotFloorList[i].PlotName + "请切换视图重新绘制构件图元";
                                mainDialog_List.Show();
                                IfViewExit = true;
                                break;
                            }
                            else
                            {
                                TaskDialog mainDialog_List = new TaskDialog("广联达软件股份有限公司-H.BIM");
                                mainDialog_List.TitleAutoPrefix = false;
                                mainDialog_List.MainContent = "视图：" + WALL001002_Instance.PlotFloorList[i].PlotName + "已存在绘图区内，是否删除后重新生成?";
                                mainDialog_List.AddCommandLink(TaskDialogCommandLinkId.CommandLink1, "删除旧视图");
                                mainDialog_List.AddCommandLink(TaskDialogCommandLinkId.CommandLink2, "在旧视图上重新生成构件详图");
                                TaskDialogResult tResult = mainDialog_List.Show();
                                if (TaskDialogResult.CommandLink1 == tResult)
                                {
                                    // Deletion runs in its own committed transaction, and the loop
                                    // breaks right after it, so the deleted view is not read
                                    // again.
                                    using (Transaction tran_Plan = new Transaction(doc, "删除旧视图"))
                                    {
                                        tran_Plan.Start();
                                        doc.Delete(vp.Id);
                                        IfViewExit = false;
                                        tran_Plan.Commit();
                                    }
                                }
                                // Only the delete choice leads on to a new view. The regenerate
                                // choice marks the floor as existing and draws it again on the old
                                // view; closing the dialog marks it as existing and skips it.
                                if (TaskDialogResult.CommandLink2 == tResult)
                                    createdViewPlan = vp;
                                if (tResult != TaskDialogResult.CommandLink2 && tResult != TaskDialogResult.Cancel)
                                    break;
                                else
                                {
                                    IfViewExit = true;
                                    break;
                                }
                            }
                        }
                    }
                    // When no view had this name, or the matching one was deleted, IfViewExit is
                    // still false and a new view is requested; createdViewPlan stays null until
                    // ViewPlan.Create.
                    if (!IfViewExit)
                        IfCreatNewViewPlan = true;
                    #endregion
                    // Runs for a new view or for an old view chosen for regeneration; an existing
                    // view that was active, or whose dialog was closed, has neither and is
                    // skipped.
                    if (IfCreatNewViewPlan || createdViewPlan != null)
                    {
                        #region 创建平面视图，设置与视图名称相应的视图范围、视图比例等
                        // Built from SeedRegulationList entry 7 as the _F, main and _B parts in
                        // that order, skipping null parts. C# treats null as empty in
                        // concatenation, so parts "A", null, "C" give "AC", and all-null parts
                        // leave seedRep null.
                        string seedRep = null;
                        // The using block below is the body of this if, so no transaction is
                        // opened when an old view is reused.
                        if (IfCreatNewViewPlan)
                        using (Transaction tran_WallMember = new Transaction(doc, "创建楼层平面图"))
                        {
                            tran_WallMember.Start();

                            #region 基本属性赋值和视图；视图与楼层标高相对应；
                            ElementId levelId = null;
                            for (int j = 0; j < levelList.Count; j++)
                            {

                                // Elevation in feet times 304.8 gives millimetres, and dividing by
                                // 1000 gives metres; this is compared with the last value of the
                                // floor's LevelList, with 1 passed as the third argument. Example:
                                // 9.84252 ft × 304.8 / 1000 = 3.0, which matches a LevelList
                                // ending in 3.0.
                                if (CommonBase.MathCal.IsNumAlmostEqual(levelList[j].Elevation * 304.8 / 1000, WALL001002_Instance.PlotFloorList[i].LevelList.Last(), 1))
                                {
                                    levelId = levelList[j].Id;
                                    // Setting j past the end stops the loop at the first match; if
                                    // nothing matches, levelId stays null and the floor is skipped.
                                    j = levelList.Count + 2;
                                }
                            }
                            if (levelId == null)
                            {
                                // Nothing has been created yet in this transaction; rolling back
                                // closes it before continue moves on to the next floor.
                                tran_WallMember.RollBack();
                                continue;
                            }
                            // At this point the first same-named view was either deleted or never
                            // existed, so the new view can take PlotName as its name.
                            createdViewPlan = ViewPlan.Create(doc, viewTypeC.Id, levelId);
                            createdViewPlan.Name = WALL001002_Instance.PlotFloorList[i].PlotName;

                            if (PLANE002001_Instance.SeedRegulationList[7].SeedRegulation_F != null)
                            {
                                seedRep = PLANE002001_Instance.SeedRegulationList[7].SeedRegulation_F;
                            }
                            if (PLANE002001_Instance.SeedRegulationList[7].SeedRegulation != null)
                            {
                                seedRep = seedRep + PLANE002001_Instance.SeedRegulationList[7].SeedRegulation;
                            }
                            if (PLANE002001_Instance.SeedRegulationList[7].SeedRegulation_B != null)
                            {
                                seedRep = seedRep + PLANE002001_Instance.SeedRegulationList[7].SeedRegulation_B;
                            }

                            // The scale comes from WALL001001's int_Num9, the same value later
                            // passed to CreateFloorTable.
                            createdViewPlan.Scale = WALL001001_Instance.int_Num9;
                            #endregion

                            #region 视图范围设置
                            PlanViewRange planViewRange = createdViewPlan.GetViewRange();
                            // Offsets are in feet: 1.9685 ft is 600 mm for the cut plane, 0.9843
                            // ft is 300 mm for the top, −2.6247 ft is −800 mm for bottom and view
                            // depth, and −3.9370 ft is −1200 mm for the underlay bottom.
                            planViewRange.SetOffset(PlanViewPlane.CutPlane, 1.9685039370078738);
                            planViewRange.SetOffset(PlanViewPlane.TopClipPlane, 0.9842519685039369);
                            planViewRange.SetOffset(PlanViewPlane.BottomClipPlane, -2.6246719160104988);
                            planViewRange.SetOffset(PlanViewPlane.ViewDepthPlane, -2.6246719160104988);
                            planViewRange.SetOffset(PlanViewPlane.UnderlayBottom, -3.9370078740157477);

                            try
                            {
                                // Any exception from SetViewRange is swallowed, so the view keeps
                                // the range it was created with and the transaction still commits.
                                createdViewPlan.SetViewRange(planViewRange);
                            }
                            catch (Exception)
                            { }
                            #endregion

                            tran_WallMember.Commit();
                        }

                        #region 属性设置
                        // Parameters are set in a second transaction after the view has been
                        // committed; if it fails it is rolled back while the created view remains.
                        // An old view drawn again keeps its range, scale and properties.
                        if (IfCreatNewViewPlan)
                        using (Transaction tran_WallMember_ViewParm = new Transaction(doc, "生成视图属性"))
                        {
                            try
                            {
                                tran_WallMember_ViewParm.Start();
                                // Each parameter is written only if the view has one by that name.
                                // A failing Set of the rule text is ignored, while any other
                                // exception rolls back this whole transaction, undoing both
                                // writes.
                                if (createdViewPlan.GetParameters("平法配置规则").Count != 0)
                                {
                                    try
                                    {
                                        createdViewPlan.GetParameters("平法配置规则").First().Set(seedRep);
                                    }
                                    catch
                                    { }
                                }
                                // The template id is written only when a view with the template
                                // name was found before the loop.
                                if (createdViewPlan.GetParameters("视图样板").Count != 0 && LabelViewId != null)
                                {
                                    createdViewPlan.GetParameters("视图样板").First().Set(LabelViewId);
                                }

                                tran_WallMember_ViewParm.Commit();
                            }
                            catch
                            {
                                tran_WallMember_ViewParm.RollBack();
                            }
                        }
                        #endregion
                        #endregion

                        #region 二维图识别层构件信息
                        // A fresh CSimWallProject is made for each floor, and the active
                        // ModelRelate lookup and ReinMappedToRev are repeated inside the loop, so
                        // hymm and liujiu are recomputed for every floor.
                        CSimWallProject csimWallProject = new CSimWallProject(commandData);
                        // MyWinPro wraps the window rectangle read before the loop, and it is
                        // closed as a Form at the end of each floor's pass.
                        csimWallProject.MyWinPro = new CommonBaseAssembly.TheWindows(rect_Window);
                        double liujiu = 0.0;
                        int m = 0;
                        // Finds the first ModelRelate entry with IfActiv set, else uses index 0;
                        // the exit check before the loop ensures the list is not empty.
                        for (int n = 0; n < PLANE001001_Instance.ModelRelate.Count; n++)
                        {
                            if (PLANE001001_Instance.ModelRelate[n].IfActiv == true)
                            {
                                m = n;
                                break;
                            }
                        }
                        List<CommonPlaneAssembly.CSimTotalFloorHeight> hymm = csimWallProject.ReinMappedToRev(doc, commandData, PLANE001001_Instance, PLANE002001_Instance, PLANE001001_Instance.ModelRelate[m], WALL001002_Instance, ref liujiu);
                        csimWallProject.GetTheFloorInfo_Rev(createdViewPlan, "");
                        // These calls run in this order on the same csimWallProject: floor data
                        // from the view, walls and columns of the floor's ModeIdList, analysis
                        // with the floor's YBZ data and liujiu, packaging, member types, family
                        // loading and drawing.
                        csimWallProject.GetWallInfo_Rev(doc, WALL001002_Instance.PlotFloorList[i].ModeIdList, 1, true, "");
                        csimWallProject.GetColumnInfo_Rev(doc, WALL001002_Instance.PlotFloorList[i].ModeIdList, "");
                        csimWallProject.AnalyseRevit_Rev(doc, WALL001001_Instance, WALL001002_Instance.PlotFloorList[i], WALL001002_Instance.PlotFloorList[i].YBZFloor, WALL001001_Instance.boo_Num13, WALL001002_Instance.PlotFloorList[i].YBZPtList, liujiu);
                        csimWallProject.PackageRevitData_Rev(WALL001002_Instance.PlotFloorList[i].YBZPtList);
                        csimWallProject.GetWallMemberType_Rev(doc, WALL001001_Instance);
                        csimWallProject.FamilyLoaing_Member_Plane(doc, WALL001001_Instance);
                        csimWallProject.DrawToPlane_Rev(doc, WALL001001_Instance);
                        // The new view must be active here, because the zoom lookup and
                        // CreatTitle_Rev below both use doc.ActiveView.
                        uidoc.ActiveView = createdViewPlan;

                        // Floor_Rev[1] extents are divided by 304.8, so they are taken as
                        // millimetres, padded by 7000 mm on every side; m1 is the upper-left
                        // corner and m2 the lower-right. Example: MinX 0 and MaxY 20000 give m1 =
                        // (−22.97, 88.58) ft.
                        XYZ m1 = new XYZ((csimWallProject.Floor_Rev[1].MinX - 7000) / 304.8, (csimWallProject.Floor_Rev[1].MaxY + 7000) / 304.8, 0);
                        XYZ m2 = new XYZ((csimWallProject.Floor_Rev[1].MaxX + 7000) / 304.8, (csimWallProject.Floor_Rev[1].MinY - 7000) / 304.8, 0);
                        IList<UIView> viewCollector3 = uidoc.GetOpenUIViews();

                        UIView revitView = null;
                        try
                        {

                            // If no open UI view shows the active view, revitView stays null and
                            // the resulting exception is swallowed, leaving the view unzoomed.
                            foreach (UIView v in viewCollector3)
                            {
                                if (v.ViewId == doc.ActiveView.Id)
                                {
                                    revitView = v;
                                    break;
                                }
                            }
                            revitView.ZoomAndCenterRectangle(m1, m2);
                            revitView.ZoomAndCenterRectangle(m1, m2);
                        }
                        catch
                        { }

                        #region 显示自适应当前视图
                        // Passes the same window rectangle and 0 to MouseMidDoubleClick as part of
                        // fitting the display to the current view.
                        CommonBase.MouseFlag.MouseMidDoubleClick(rect_Window, 0);
                        #endregion

                        #region 生成轴网、尺寸标注、编号及图名
                        // Axes, dimensions, the two numbering calls and then a title named after
                        // PlotName are added to the active view, in this order.
                        csimWallProject.GetAxisInfo_Rev(doc);
                        csimWallProject.CreateDim_Rev(doc, uidoc, commandData, WALL001001_Instance, rect_Window);
                        csimWallProject.CreatMemberNum_Rev(doc, WALL001001_Instance);
                        csimWallProject.CreatComNum_Rev(doc, WALL001001_Instance);
                        csimWallProject.CreatTitle_Rev(doc, doc.ActiveView, WALL001002_Instance.PlotFloorList[i].PlotName, null);
                        #endregion

                        #region 层表识别及生成
                        for (int k = 0; k < hymm.Count; k++)
                        {
                            // Only the first hymm entry whose ModeId belongs to this floor's
                            // ModeIdList produces a table, and setting k past the end stops the
                            // loop. The table is placed using Floor_Rev[1]'s view together with
                            // its MaxX, MaxY and MinY.
                            if (WALL001002_Instance.PlotFloorList[i].ModeIdList.Contains(hymm[k].ModeId))
                            {
                                hymm[k].CreateFloorTable(doc, csimWallProject.Floor_Rev[1].view_Rev, csimWallProject.SoftPath, csimWallProject.Floor_Rev[1].MaxX,
                                                            csimWallProject.Floor_Rev[1].MaxY, csimWallProject.Floor_Rev[1].MinY, WALL001002_Instance.PlotFloorList[i], WALL001001_Instance.int_Num9, null);
                                k = hymm.Count + 2;
                            }
                        }
                        #endregion

                        //清理窗体句柄
                        (csimWallProject.MyWinPro as Form).Close();
                        #endregion
                    }


                }
                #endregion
                #endregion
            }
            // Reached after all plot floors are handled, with Succeeded however many floors were
            // skipped.
            return Result.Succeeded;
        }
    }
}
