/*
 * Revit command that loads two reinforcement data sets, stores data for the active layout views,
 * and then builds wall reinforcement tables floor by floor. Execute first loads the core-zone data
 * (WALL001001) and then the non-core data (WALL001002); each load needs its model path lookup to
 * succeed first. Inside one transaction it writes a view-to-element map for every view returned by
 * LayoutViewManager and commits. It then passes the views and both data sets to HandelShuang,
 * which analyses each view's floor and walls, creates the common-wall tables and numbers them.
 */
using CommonBase;
using CommonMethod;
using CommonPackRevitObj;
using WelviVio.Revit;
using WelviVio.Revit.Structure;
using System;
using System.Collections.Generic;
using System.Windows;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using CommonBaseAssembly;
using CommonWallAssembly;
using WallDesign.WallBZ; 

namespace WallDesign.WallCreateRebar
{
    [Transaction(TransactionMode.Manual)]
    public class CmdWallCreateRebar : IExternalCommand
    {
        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            Document doc = commandData.Application.ActiveUIDocument.Document;
            
            #region 获取钢筋数据
            // 读取结构核心区钢筋表单
            WALL001001 Stru21_RebarData = new WALL001001();
            // If the path lookup returns false, the command ends without a message; only a failed
            // LoadData shows one. Every early exit still returns Succeeded, so Revit sees neither
            // an error nor a cancellation.
            if (Stru21_RebarData.GetRevitModelPath(doc, commandData, true))
            {
                if (!Stru21_RebarData.LoadData())
                {
                    MessageBox.Show("读取结构核心区钢筋数据失败！");
                    return Result.Succeeded;
                }
            }
            else
            {
                return Result.Succeeded;
            }

            // 读取结构非核心区钢筋表单
            WALL001002 Stru22_RebarData = new WALL001002();
            if (Stru22_RebarData.GetRevitModelPath(doc, commandData, true))
            {
                if (!Stru22_RebarData.LoadData())
                {
                    MessageBox.Show("获取结构夜核心区钢筋数据失败！");
                    return Result.Succeeded;
                }
            }
            else
            {
                return Result.Succeeded;
            }
            #endregion

            // 启用事务
            Transaction t = new Transaction(doc, "标小区域区域");

            try
            {
                t.Start();

                LayoutViewManager manager = new LayoutViewManager(commandData);

                List<View> allChildViews = manager.GetViews();

                CreateWallRegion createFilledRegion = new CreateWallRegion();
                // Each view is entered with a null element list, and the ContainsKey check skips
                // duplicate views.
                Dictionary<View, List<Element>> dicFilledRegionElment = new Dictionary<View, List<Element>>();

                foreach (View item in allChildViews)
                {
                    List<Element> _filledRegions = null;
                    if (!dicFilledRegionElment.ContainsKey(item))
                    {
                        dicFilledRegionElment.Add(item, _filledRegions);
                    }
                }

                RecordWallDataManager.WriteXData(dicFilledRegionElment, doc);

                // The commit comes before HandelShuang, so the reinforcement work below runs
                // outside this transaction.
                t.Commit();

                HandelShuang(allChildViews, commandData, Stru21_RebarData, Stru22_RebarData);
            }
            catch (Exception)
            {
                // On any exception, a transaction that is still open is committed rather than
                // rolled back, so whatever was written before the failure is kept. The exception
                // is not reported, and the command still returns Succeeded.
                if (t != null && t.HasStarted() && !t.HasEnded())
                {
                    t.Commit();
                }
            }

            return Result.Succeeded;
        }

        /// <summary>
        /// 生成墙配筋
        /// </summary>
        /// <param name="allChildViews"></param>
        /// <param name="Stru21_RebarData"></param>
        /// <param name="Stru22_RebarData"></param>
        private void HandelShuang(List<View> allChildViews, ExternalCommandData commandData, WALL001001 Stru21_RebarData, WALL001002 Stru22_RebarData)
        {
            Document doc = commandData.Application.ActiveUIDocument.Document;

            CSimWallProject simProject = new CSimWallProject(commandData);
             
            Rectangle_Structure theWindow = null;

            try
            {
                // If the window rectangle cannot be obtained, a message is shown and no
                // reinforcement is generated.
                theWindow = PubMathMethod.GetWindowRectangle(commandData);
            }
            catch
            {
                MessageBox.Show("获取窗体数据失败！");
                return;
            }

            simProject.MyWinPro = new TheWindows(theWindow);
            
            // PlotFloorList is indexed with the same index as allChildViews, so it must hold at
            // least one entry per view; all results accumulate on the single simProject.
            for (int i = 0; i < allChildViews.Count; i++)
            {
                View curView = allChildViews[i] as View;

                // Always zero here, so AnalyseRevit_Rev runs with no height offset.
                double DY_H = 0.00;

                simProject.GetTheFloorInfo_Rev(curView as ViewPlan, "");

                simProject.GetWallInfo_Rev(doc, Stru22_RebarData.PlotFloorList[i].ModeIdList,
                    1, true, "");

                simProject.AnalyseRevit_Rev(
                    doc,
                    Stru21_RebarData,
                    Stru22_RebarData.PlotFloorList[i],

                    Stru22_RebarData.PlotFloorList[i].YBZFloor,
                    Stru21_RebarData.boo_Num13,
                    Stru22_RebarData.PlotFloorList[i].YBZPtList,
                    DY_H);

                simProject.GetCommonWallInfor_Rev(doc, true);     //获取楼层公共墙信息  
            }

            // Every pass reads Floor_Rev[1]. CommonWall_Rev is walked from 1 to CommonWallNum_Rev
            // inclusive, so it is indexed from 1.
            for (int k = 0; k < Stru22_RebarData.PlotFloorList.Count; k++)
            {
                for (int j = 1; j <= simProject.Floor_Rev[1].CommonWallNum_Rev; j++)
                {
                    simProject.Floor_Rev[1].CommonWall_Rev[j].GetCommonWallRein(
                         Stru21_RebarData,
                         Stru22_RebarData.PlotFloorList[k],
                         simProject.GetWallSWH());                                 //对齐添加钢筋
                }

                simProject.CreateComWallForm(doc, simProject.Floor_Rev[1].view_Rev);//公共墙大样表
            }

            // Numbering runs once, after all floors have been processed.
            simProject.CreatComNum_Rev(doc, Stru21_RebarData);
        }
    }
}
