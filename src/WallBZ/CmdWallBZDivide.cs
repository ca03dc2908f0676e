/*
 * Revit external command that builds wall boundary-zone markup across a set of plan views within
 * transactions it manages itself. It checks the linked model relations and reloads calculation
 * settings into CalDataManager's static state, then gets the views from LayoutViewManager and
 * gathers linked element data for each view. Zone types are intersected and merged, drawn as
 * shaded and unshaded filled regions, then numbered and stored as extended data. Wall regions and
 * dimensions are drawn before the commit. Afterwards floor and overlapping-wall data are written
 * through SWallProject and the remembered view is made active again.
 */
using System;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using System.Linq;
using System.Collections.Generic;
using CommonMethod;
using WallDesign.WallBZ.LinkElem;
using WallDesign.WallBZ.IntersectElem;
using WallDesign.WallBZ.TypesBZ;
using WallDesign.WallBZ.DimBZ;
using WallDesign.WallCreateRebar;
using CommonWallAssembly;
using WallDesign.DimWallBZ;
using WallDesign.WallBZ.BZNumber;
using CommonPlaneAssembly;
using PlaneDesign;

namespace WallDesign.WallBZ
{
    /// <summary>
    /// Manual mode means Revit opens no transaction for this command; the calls to
    /// CommonMethod.TransactionUtil below start, commit and roll back the work.
    /// </summary>
    [Transaction(TransactionMode.Manual)]
    public class CmdWallBZDivide : IExternalCommand
    {
        /// <summary>
        /// Every exit returns Succeeded, including the paths where the user declines or the views
        /// are missing, so Revit never receives a failure or cancel result from this command.
        /// </summary>
        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            //准备
            Document doc = commandData.Application.ActiveUIDocument.Document;
            View oldView = null;

            // No transaction is open yet, so a failed link check can return directly without a
            // rollback.
            if (!CheckLinkModel(commandData, doc))
            {
                return Result.Succeeded;
            }

            // Clearing first keeps static data from an earlier run out of this one; it is cleared
            // again just before the normal return.
            CalDataManager.DisposeStaticData();
            if (!CalDataManager.ReadCalInfo(doc, commandData))
            {
                return Result.Succeeded;
            }
            // Everything from here to the final commit runs in this transaction, apart from the
            // intermediate commits made inside the region-drawing loop.
            CommonMethod.TransactionUtil.StartTransaction(doc, null);

            LayoutViewManager createView = new LayoutViewManager(commandData);
            bool isCreat = false;
            bool isGet = true;
            // CreateView sets both flags by ref; they are only consulted when no views come back,
            // to decide whether the level-view warning is shown.
            Dictionary<View, ElementId> dicViews = createView.CreateView(ref isCreat, ref isGet);
            
            if (dicViews == null || dicViews.Count == 0)
            {
                // The warning appears only when isCreat is true or isGet is false; otherwise an
                // empty result ends the command silently. The transaction is rolled back in both
                // cases.
                if(isCreat || !isGet)
                {
                    System.Windows.MessageBox.Show("标高视图未进行设置，" +
                    "请检查墙体钢筋平法模型的相关标高视图是否设置正确！");
                }
                CommonMethod.TransactionUtil.RollBackTransaction();
                return Result.Succeeded;
            }

            // The last key in the dictionary's enumeration order is kept so it can be reactivated
            // after the work is committed.
            oldView = dicViews.Keys.Last();
            //准备完成

            //获取数据
            PreBZDataManager preData = new PreBZDataManager(doc);
            List<LinkElemsData_BZByView> preList = preData.PreData(dicViews);
            //获取数据完成

            //计算
            IntersectManager intersect = new IntersectManager(commandData, doc);
            // Each view is mapped to its zone list; MergeBZ then returns a new dictionary that
            // replaces this one.
            Dictionary<View, List<TypesBaseBZ>> dicTypes = intersect.GetTypesBZData(preList);
            MergeBZManager mergeBZ = new MergeBZManager();
            dicTypes = mergeBZ.MergeBZ(dicTypes);

            var lstTypes = new List<List<TypesBaseBZ>>();
            var lstTypesShow = new List<List<TypesBaseBZ>>();
            FilledRegionType fdrTypeBlack = null;
            FilledRegionType fdrTypeWhite = null;
            // Both filled region types are found by name, or created when absent; either may still
            // be null if creation fails.
            GetTypeOfFilledRegion(doc, out fdrTypeBlack, out fdrTypeWhite);
            Dictionary<View, List<FilledRegion>> dicViewFiledList 
                 = new Dictionary<View, List<FilledRegion>>();
            Dictionary<View, List<FilledRegion>> dicViewFiledListNoShade 
                 = new Dictionary<View, List<FilledRegion>>();

            // If either type is missing the whole loop is skipped. The region dictionaries then
            // stay empty, so no wall regions are drawn and DimBZData adds no dimensions, although
            // numbering and extended data still run on empty lists.
            if (fdrTypeBlack != null && fdrTypeWhite != null)
            {
                foreach (var item in dicTypes)
                {
                    // lstTypesShow receives every zone of the view, while lstTypesBZShow receives
                    // only zones that ended up with a shade region id. XData uses the first list
                    // and numbering uses the second.
                    lstTypesShow.Add(item.Value);

                    var lstTypesBZShow = new List<TypesBaseBZ>();

                    int num = 0;
                    List<FilledRegion> lstFiledRegion = new List<FilledRegion>();
                    List<FilledRegion> lstFdrNoShade = new List<FilledRegion>();
                    foreach (var i in item.Value)
                    {
                        num = num + 1;
                        // ReCalTypesBZ runs before either region is drawn from the zone.
                        i.ReCalTypesBZ();
                        var sdfdr = i.DrawShadeRegion(fdrTypeBlack.Id);
                        // Only FilledRegion results are kept for merging and dimensioning.
                        if (sdfdr != null && sdfdr is FilledRegion filedRegion)
                        {
                            lstFiledRegion.Add(filedRegion);
                        }

                        List<FilledRegion> fdrNoShade = i.DrawNoShadeRegion(fdrTypeWhite.Id)
                        .Cast<FilledRegion>().ToList();
                        if (fdrNoShade != null && fdrNoShade.Count != 0)
                        {
                            lstFdrNoShade.AddRange(fdrNoShade);
                        }
                        // A zone counts as shown only when its shade region unique id is not
                        // blank.
                        if (!string.IsNullOrWhiteSpace(i.StrShadeRegionUniqueId))
                        {
                            lstTypesBZShow.Add(i);
                        }
                    }

                    // The regions drawn for this view are committed and a new transaction is
                    // started before MergeShadeRegion works on them.
                    CommonMethod.TransactionUtil.CommitAndStartTransaction(doc);
                    // The merge receives both lists by ref, and the lists that come back are the
                    // ones stored for drawing, dimensioning and numbering.
                    mergeBZ.MergeShadeRegion(doc, fdrTypeBlack.Id, ref lstFiledRegion, ref lstTypesBZShow);
                    dicViewFiledList.Add(item.Key, lstFiledRegion);
                    dicViewFiledListNoShade.Add(item.Key, lstFdrNoShade);
                    lstTypes.Add(lstTypesBZShow);

                }
            }

            // Numbering gets one list per view, each holding only the zones that have a shade
            // region.
            BZNumberManager bZNumber = new BZNumberManager(commandData, doc);
            bZNumber.MakeBZNumber(lstTypes);

            TypesBZXDataManager.WriteXData(doc, lstTypesShow);

            //计算完成

            //绘制

            CreateWallRegion wallRegion = new CreateWallRegion();
            // Only views that received region lists get wall regions; views skipped by the loop
            // above get none.
            Dictionary<View, List<Element>> dicDrawRebars = new Dictionary<View, List<Element>>();
            foreach (var item in dicViews)
            {
                if (dicViewFiledList.ContainsKey(item.Key))
                {
                    var lstRebar = wallRegion.CreateRegion
                       (item.Key, item.Value, dicViewFiledList[item.Key]);
                    if (!dicDrawRebars.ContainsKey(item.Key))
                    {
                        dicDrawRebars.Add(item.Key, lstRebar);
                    }
                }
            }

            // The elements created for each view are recorded as extended data.
            RecordWallDataManager.WriteXData(dicDrawRebars, doc);

            //绘制完成


            //标注
            RebarSet.SWall001001 = CalDataManager.SWall001001;

            // The document is regenerated so the newly created regions are up to date before the
            // dimensions are built from them.
            doc.Regenerate();

            // A dimension type of 0 dimensions each view through DimWallManager; any other value
            // dimensions the filled regions through DimBZData.
            if (CalDataManager.SWall001001.int_DimType == 0)
            {
                foreach (var item in dicViews)
                {
                    DimWallManager dimWall = new DimWallManager
                        (commandData, item.Key, true);
                    dimWall.DimWall();
                }
            }
            else
            {
                DimBZData(commandData, doc, dicViewFiledList, dicViewFiledListNoShade);
            }

            // The floor and overlapping-wall writes and the view switch that follow all happen
            // after this commit.
            CommonMethod.TransactionUtil.CommitTransaction(true);
            //标注完成

            List<View> listView = dicViews.Keys.ToList();
            // WriteWallDataNew pairs the k-th view with the k-th floor marked for drawing in
            // PlotFloorList.
            WriteWallDataNew(listView, doc, CalDataManager.SWall001001, CalDataManager.SWall001002, CalDataManager.SWallProject);

            BZradioButtonJudgement(dicViews.Keys.ToList(), doc, CalDataManager.SWall001001, CalDataManager.SWall001002, CalDataManager.SWallProject);

            if (oldView != null)
            {
                // The active view is changed only after all drawing has been committed.
                commandData.Application.ActiveUIDocument.ActiveView = oldView;
            }

            // The transaction reference is cleared first, and then the static calculation data is
            // disposed.
            CommonMethod.TransactionUtil.SetTransactionNull();

            CalDataManager.DisposeStaticData();

            return Result.Succeeded;
        }

        /// <summary>
        /// 检查墙体标注平法模型是否链接
        /// </summary>
        /// <param name="commandData"></param>
        /// <param name="doc"></param>
        /// <returns></returns>
        private bool CheckLinkModel(ExternalCommandData commandData, Document doc)
        {
            // Returns false when the model path cannot be obtained. If relations exist, it checks
            // only the active ones, and the first missing model triggers a prompt. If there are no
            // relations, it prompts for linking. Returns true when every active model exists, or
            // after the user runs the update or link command; the result is not checked again
            // after that command runs.
            PLANE001001 pLANE001001 = new PLANE001001();
            if (!pLANE001001.GetRevitModelPath(doc, commandData, false))
            {
                return false;
            }

            pLANE001001.LoadModelRelateData(false);

            if (pLANE001001.ModelRelate != null && pLANE001001.ModelRelate.Count != 0)
            {
                for (int i = 0; i < pLANE001001.ModelRelate.Count; i++)
                {
                    if (pLANE001001.ModelRelate[i].IfActiv)
                    {
                        if (!Function.IfModelExist(doc, pLANE001001.ModelRelate[i].ModelId))
                        {
                            TaskDialog taskDialog = new TaskDialog("提示")
                            {
                                TitleAutoPrefix = false,
                                MainContent = "该项目为多模型组合，而且部分模型发生了删除，请先更新模型",
                            };
                            taskDialog.AddCommandLink(TaskDialogCommandLinkId.CommandLink1, "更新模型");
                            taskDialog.AddCommandLink(TaskDialogCommandLinkId.CommandLink2, "关闭");
                            // CommandLink1 runs ModelUpdate and continues. Any other choice,
                            // including closing the dialog, ends the command.
                            TaskDialogResult result = taskDialog.Show();

                            if (result == TaskDialogResult.CommandLink1)
                            {
                                ModelUpdate modelUpdate = new ModelUpdate();
                                string str = string.Empty;
                                ElementSet elements = null;
                                modelUpdate.Execute(commandData, ref str, elements);
                                return true;
                            }
                            else
                            {
                                return false;
                            }
                        }
                    }
                }
            }
            else
            {

                TaskDialog taskDialog = new TaskDialog("提示")
                {
                    TitleAutoPrefix = false,
                    MainContent = "该项目未链接平法模型，请先进行模型链接",
                };
                taskDialog.AddCommandLink(TaskDialogCommandLinkId.CommandLink1, "链接墙体标注模型");
                taskDialog.AddCommandLink(TaskDialogCommandLinkId.CommandLink2, "关闭");
                // CommandLink1 runs ModelRelate and continues; any other choice stops the command.
                TaskDialogResult result = taskDialog.Show();

                if (result == TaskDialogResult.CommandLink1)
                {
                    ModelRelate modelRelate = new ModelRelate();
                    string str = string.Empty;
                    ElementSet elements = null;
                    modelRelate.Execute(commandData, ref str, elements);
                    return true;
                }
                else
                {
                    return false;
                }

            }

            return true;
        }

        /// <summary>
        /// For each view, dimensions from the shaded regions and dimensions from the unshaded wall
        /// boundaries are collected into one list and merged.
        /// </summary>
        private void DimBZData(ExternalCommandData commandData, Document doc
            , Dictionary<View, List<FilledRegion>> dicViewFiledList
            , Dictionary<View, List<FilledRegion>> dicViewFiledListNoShade)
        {
            DimBZManager dimBZ = new DimBZManager(commandData, doc);
            foreach (var item in dicViewFiledList)
            {
                var lstDim = new List<Dimension>();
                var lstDimSD = dimBZ.CreateDimensionsForRegions(item.Value, item.Key);

                if (lstDimSD != null && lstDimSD.Count != 0)
                {
                    lstDim.AddRange(lstDimSD);
                }

                // The key always exists because both dictionaries are filled together for each
                // view.
                var lstDimNSD = dimBZ.CreateDimensionsFromWallBoundaries(dicViewFiledListNoShade[item.Key], item.Key);

                if (lstDimNSD != null && lstDimNSD.Count != 0)
                {
                    lstDim.AddRange(lstDimNSD);
                }

                MergeDimManager.MergeLstDimension(item.Key, lstDim, 1);
            }
        }

        /// <summary>
        /// 写入楼层表及墙身编号和重叠墙编号
        /// </summary>
        /// <param name="listView"></param>
        /// <param name="doc"></param>
        /// <param name="SWall001001"></param>
        /// <param name="SWall001002"></param>
        /// <param name="SWallProject"></param>
		private void WriteWallDataNew(List<View> listView, Document doc, WALL001001 SWall001001,
            WALL001002 SWall001002, CSimWallProject SWallProject)
        {
            // 1、写墙身数据
            int modelNumTemp = 0;
            // First pass: for each view, floor information, wall information, analysis and
            // common-wall information are loaded into SWallProject. num12 is passed as 0.
            for (int i = 0; i < listView.Count; i++)
            {
                View view = listView[i];
                double num12 = 0;
                SWallProject.GetTheFloorInfo_Rev(view as ViewPlan, "");

                // modelNumTemp is set to the PlotFloorList index of this view's floor. If no floor
                // matches, GetModelId returns null and modelNumTemp keeps its previous value.
                List<int> modelIds = GetModelId(i, SWall001002, ref modelNumTemp);

                SWallProject.GetWallInfo_Rev(doc, modelIds, 1, true, "");
                SWallProject.AnalyseRevit_Rev(doc, SWall001001, SWall001002.PlotFloorList[modelNumTemp],
                    SWall001002.PlotFloorList[modelNumTemp].YBZFloor,
                    SWall001001.boo_Num13, SWall001002.PlotFloorList[modelNumTemp].YBZPtList, num12);

                SWallProject.GetCommonWallInfor_Rev(doc, true);
            }

            // 2、写重叠墙编号信息  
            modelNumTemp = 0;
            // Second pass: modelNumTemp is reset and counts only the drawn floors, so every floor
            // marked for drawing needs its own view in listView.
            for (int i = 0; i < SWall001002.PlotFloorList.Count; i++)
            {
                if (SWall001002.PlotFloorList[i].ISDRAWFLOOR)
                {
                    // The common wall collection is read from index 1 up to CommonWallNum_Rev
                    // inclusive, and always from Floor_Rev[1].
                    for (int j = 1; j <= SWallProject.Floor_Rev[1].CommonWallNum_Rev; j++)
                    {
                        SWallProject.Floor_Rev[1].CommonWall_Rev[j].GetCommonWallRein(SWall001001, SWall001002.PlotFloorList[i], SWallProject.GetWallSWH());
                    }

                    SWallProject.CreateComWallForm(doc, listView[modelNumTemp]);
                    modelNumTemp++;
                }
            }
        }

        /// <summary>
        /// Maps a view index to the index of the i-th drawn floor by adding one to i for each
        /// skipped floor. Example: flags [false, true, true] with i=0 give j=0 skipped (i becomes
        /// 1), then j=1 matches, so floorInfo=1; with i=1, i becomes 2 and j=2 matches.
        /// </summary>
        private List<int> GetModelId(int i, WALL001002 SWall001002, ref int floorInfo)
        {
            for (int j = 0; j < SWall001002.PlotFloorList.Count; j++)
            {
                if (SWall001002.PlotFloorList[j].ISDRAWFLOOR)
                {
                    if (j == i)
                    {
                        floorInfo = j;
                        return SWall001002.PlotFloorList[j].ModeIdList;
                    }
                }
                else
                {
                    i++;
                }
            }
            // floorInfo is left unchanged when no drawn floor matches.
            return null;
        }

        /// <summary>
        /// 获取两种分区填充的类型
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="black"></param>
        /// <param name="white"></param>
        private void GetTypeOfFilledRegion
            (Document doc, out FilledRegionType black, out FilledRegionType white)
        {
            // These type names are how existing types are found again on later runs; changing them
            // causes new types to be created.
            const string strBlack = "墙体钢筋平法标注_阴影";
            const string strWhite = "墙体钢筋平法标注_无阴影";
            var lstTypes = new FilteredElementCollector(doc)
                .OfClass(typeof(FilledRegionType)).Cast<FilledRegionType>().ToList();

            black = lstTypes
                .Where(b => b.Name.Equals(strBlack)).FirstOrNull();
            white = lstTypes
                .Where(b => b.Name.Equals(strWhite)).FirstOrNull();

            // A missing type is created with a grey fill for the shaded zones and a white fill for
            // the unshaded zones.
            if (black == null)
            {
                black = CreateType(doc, strBlack, new Color(128, 128, 128));
            }
            if (white == null)
            {
                white = CreateType(doc, strWhite, new Color(255, 255, 255));
            }
        }

        /// <summary>
        /// 创建分区类型
        /// </summary>
        /// <param name="doc"></param>
        /// <returns></returns>
        private FilledRegionType CreateType(Document doc, string name, Color fillColor)
        {
            // Duplicates the first copyable FilledRegionType under the new name and gives it the
            // solid fill pattern and the colour. Returns null if no type can be copied. First
            // throws if the document has no solid fill pattern.
            foreach (var item in new FilteredElementCollector(doc)
                .OfClass(typeof(FilledRegionType)).Cast<FilledRegionType>().ToList())
            {
                if (item.CanBeCopied)
                {
                    FilledRegionType type = item.Duplicate(name) as FilledRegionType;
                    var fillPattern = new FilteredElementCollector(doc).OfClass(typeof(FillPatternElement))
                        .First((Element e) => (e as FillPatternElement).GetFillPattern().IsSolidFill) as FillPatternElement;
                    Assist.RevitVersionFuncs.FillPattern(ref type, fillPattern);
                    Assist.RevitVersionFuncs.SetFillRegionColor(ref type, fillColor);
                    return type;
                }
            }
            return null;
        }

        private void BZradioButtonJudgement(List<View> TemViewList, Document doc, WALL001001 SWall001001, WALL001002 SWall001002, CSimWallProject SWallProject)
        {
            // Only SWallProject, doc and SWall001001 are used here, to create the common-wall
            // numbers.
            SWallProject.CreatComNum_Rev(doc, SWall001001);
        }
    }



}
