/*
 * Runs the batch wall detail command in a plan view. It first checks the document, makes sure the
 * document is saved, runs the pre-check, and makes sure the active view is one of the open views.
 * It then loads the calculation data and initialises the shared wall drawing data inside a
 * transaction. After that, it draws a detail for each drawing view whose name contains the floor
 * level of a floor row marked for drawing. Floors that match no drawing view are collected and
 * reported. Static data and the log are released in the finally block of the drawing stage.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using WallDesign.WallBZ;
using CommonWallAssembly;
using WelviVio.Controls;
using StructureRibbon;

namespace WallDesign
{
    [TransactionAttribute(TransactionMode.Manual)]
    public class WallDetail : IExternalCommand
    {
        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            // If the software check on the active document fails, the command ends at once with
            // Failed.
            if (EncryptCheck.IsValidSoft(commandData.Application.ActiveUIDocument.Document) == false) return Result.Failed;

            var pubRegUserOper = new LinkFtp.RegUserOperToFtp(5050);
            UIDocument uiDoc = commandData.Application.ActiveUIDocument;
            Document curDoc = uiDoc.Document;
            if (curDoc == null)
                return Result.Failed;
            if (!RevitFuc.IsDocSaved(curDoc, commandData, true))
                return Result.Failed;
            if (!RevitFuc.IsViewPlan(curDoc.ActiveView))
            {
                HYMessageBox.Show("当前视图不是工程平面视图");
                return Result.Failed;
            }
            // When the pre-check fails, the command ends quietly with Succeeded rather than
            // Failed.
            if (RebarSet.PreCheck(commandData, curDoc) == false)
            {              
                return Result.Succeeded;
            }

            var uiViews = uiDoc.GetOpenUIViews();
            var find = false;
            foreach (UIView uiView in uiViews)
            {
                if (uiView.ViewId == curDoc.ActiveView.Id)
                {
                    find = true;
                    break;
                }
            }
            // If the active view is not among the open UI views, the first open view becomes
            // active, because later steps depend on uiDoc.ActiveView.
            if (!find && uiViews.Count > 0)
            {
                uiDoc.ActiveView = curDoc.GetElement(uiViews[0].ViewId) as View;
            }

            var strSoftPath = CommonBase.PubMathMethod.GetBIMIPath(commandData);
            CSimWallViewData machine = new CSimWallViewData
            {
                SoftPath = strSoftPath
            };
            LogHelper.strFilePath = curDoc.PathName;
            LogHelper.WriteLog("Revit钢筋构件提取开始", null, false);
            RebarSet.ReadCalInfo(curDoc, commandData);
            // If InitialCSimWallSet throws, the error and stack trace are logged and the
            // transaction is disposed without commit, which rolls back its changes; the command
            // still goes on to the empty-list check.
            using (Transaction t = new Transaction(curDoc, "reinforcement"))
            {
                try
                {
                    t.Start();
                    machine.InitialCSimWallSet(curDoc);
                    t.Commit();
                }
                catch (Exception e) { LogHelper.WriteLog(e.Message + "\r\n" + e.StackTrace, null, false); }
            }

            // No drawing views were collected during initialisation, so there is nothing to draw
            // into.
            if (CSimWallViewData.s_lisVieWallDrw.IsEmpty())
            {
                HYMessageBox.Show(@"图纸上先放置一张图才可以!");
                return Result.Failed;
            }

            try
            {
                LogHelper.WriteLog("WallInfos: " + CSimWallViewData.WallInfos.Count + @"钢筋绘制********", null, false);

                List<string> plotNoRangeFloors = new List<string>();
                if (!CSimWallViewData.WallInfos.IsEmpty())
                {
                    foreach (WallPlotFloorInfo wallPlotFloorInfo in CSimWallViewData.WallInfos)
                    {
                        if (wallPlotFloorInfo.ISDRAWFLOOR)
                        {
                            bool bExitRange = false;
                            // Every drawing view whose name contains the level text is drawn, so
                            // one floor can produce several details. A floor is recorded as
                            // unmatched only when the last view is reached with no match; for
                            // example, with views "1F" and "2F" and level "3F", the floor is added
                            // at i = 1.
                            for (int i = 0; i < CSimWallViewData.s_lisVieWallDrw.Count; i++)
                            {
                                if (CSimWallViewData.s_lisVieWallDrw[i].m_strName.Contains(wallPlotFloorInfo.PlotFloorLevel))
                                {
                                    bExitRange = true;
                                    // Each matching view gets a new CSimWallView, carrying that
                                    // floor's YBZFloor flag.
                                    CSimWallView largeSection = new CSimWallView();
                                    largeSection.IfYBZFloor = wallPlotFloorInfo.YBZFloor;
                                    largeSection.InitialCSimWallView(commandData, uiDoc, curDoc, CSimWallViewData.s_lisVieWallDrw[i]);
                                }
                                else if (i == CSimWallViewData.s_lisVieWallDrw.Count - 1 && !bExitRange)
                                {
                                    plotNoRangeFloors.Add(wallPlotFloorInfo.PlotName);
                                }
                            }
                        }
                        else
                        {
                            LogHelper.WriteLog(wallPlotFloorInfo + "-------不在绘制列表中", null, false);
                        }
                    }
                }

                // A non-null result lists the floors that had no matching drawing; it is both
                // logged and shown to the user.
                var errmssg = CSimWallViewData.PromptNoRange(plotNoRangeFloors);
                if (errmssg != null)
                {
                    // 提示错误信息                
                    LogHelper.WriteLog(errmssg.ToString(), null, false);

                    HYMessageBox.Show(errmssg.ToString());
                }
            }
            catch (Exception e)
            {
                LogHelper.WriteLog(e.Message, null, false);
                return Result.Failed;
            }
            finally
            {
                //释放静态数据
                RebarSet.DisposeStaticData();
                // The log file is closed only after every write above, and the static data is
                // cleared so that the next run starts fresh.
                LogHelper.CloseLogFile();
                CalDataManager.DisposeStaticData();
            }

            return Result.Succeeded;
        }
    }
}
