/*
 * Runs the single wall detail command in the wall detail view that is active. It repeats the batch
 * command's document checks and initialisation, then requires the active view to be one of the
 * collected drawing views. The user then picks one detail index element, whose unique id is passed
 * on with the view for a single manual drawing. The drawing is driven by the first floor row whose
 * level appears in the view name.
 */
using System;
using System.Linq;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using WallDesign.WallBZ;
using WelviVio.Controls;
using CommonWallAssembly;
using StructureRibbon;

namespace WallDesign 
{
    [TransactionAttribute(TransactionMode.Manual)]
    public class WallDetailManual : IExternalCommand
    {
        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            if (EncryptCheck.IsValidSoft(commandData.Application.ActiveUIDocument.Document) == false) return Result.Failed;

            var pubRegUserOper = new LinkFtp.RegUserOperToFtp(5051);
            UIDocument uiDoc = commandData.Application.ActiveUIDocument;
            Document curDoc = uiDoc.Document;
            if (curDoc == null)
                return Result.Failed;
            if (!RevitFuc.IsDocSaved(curDoc, commandData, true))
                return Result.Failed;
            // The active view must be a non-template plan view whose name contains the wall detail
            // view label; unlike the batch command, no pre-check is run.
            if (!RevitFuc.IsWantViewPlan2(curDoc.ActiveView, "墙大样图"))
            {
                HYMessageBox.Show("当前视图不是墙大样视图");
                return Result.Failed;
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
            // An initialisation error is logged and the transaction is rolled back when it is
            // disposed; the command continues with whatever drawing views were collected.
            using (Transaction t = new Transaction(curDoc, "reinforcement"))
            {
                try
                {
                    t.Start();
                    machine.InitialCSimWallSet(curDoc);
                    t.Commit();
                }
                catch (Exception e) { LogHelper.WriteLog(e.Message, null, false); }
            }

            var bExit = false;
            int nIndex = 0;
            // This finds the position of the active view in the collected drawing views, and the
            // command fails when the last entry is reached without a match.
            for (int i = 0; i < CSimWallViewData.s_lisVieWallDrw.Count; i++)
            {
                if (uiDoc.ActiveView.Id == CSimWallViewData.s_lisVieWallDrw[i].m_view.Id)
                {
                    nIndex = i;
                    bExit = true;
                    break;
                }
                else if (i == CSimWallViewData.s_lisVieWallDrw.Count - 1 && !bExit)
                {
                    return Result.Failed;
                }
            }

            // A null reference means the user cancelled the pick, so the command ends with
            // Cancelled.
            Reference tmp = RevitFuc.ClickChoice(commandData);
            if (tmp == null)
            {
                return Result.Cancelled;
            }
            ElementId idGet = tmp.ElementId;

            ElementId idRE = curDoc.GetElement(idGet).GetTypeId();
            // The element's unique id is what later identifies the picked detail index to the
            // manual drawing routine.
            var strSelectELe = curDoc.GetElement(idGet).UniqueId;
            // The selection filter already enforces this type id; the check here catches a pick
            // that does not match it.
            if (idRE != CSimInView.m_RegionId)
            {
                HYMessageBox.Show("请重新选择要绘制的详图索引");
                return Result.Cancelled;
            }
            else
            {
                CSimWallView largeSection = new CSimWallView();
                int nJ = 0;

                try
                {
                    if (CSimWallViewData.WallInfos.IsEmpty())
                    {
                        HYMessageBox.Show("未添加墙体分段");
                    }
                    else
                    {
                            foreach (var wallPlotFloorInfo in CSimWallViewData.WallInfos)
                            {
                                // nJ counts the rows visited, so the message below fires only
                                // after the last row has been checked without a match. A match on
                                // the last row breaks out before this check runs; for example,
                                // with three rows and a match at row three, no message is shown.
                                nJ++;
                                // The plan is matched by its floor level, as in the batch command:
                                // the table's PlotName (level + "标高墙") can't end in 平法施工图.
                                if (CSimWallViewData.s_lisVieWallDrw[nIndex].m_strName.Contains(wallPlotFloorInfo.PlotFloorLevel))
                                {
                                    // The first row whose level matches decides the outcome: it
                                    // draws if the row is marked for drawing and reports
                                    // otherwise, and later rows are never examined.
                                    if (wallPlotFloorInfo.ISDRAWFLOOR)
                                    {
                                        largeSection.IfYBZFloor = wallPlotFloorInfo.YBZFloor;
                                        largeSection.InitialCSimWallViewManual(commandData, uiDoc, curDoc, CSimWallViewData.s_lisVieWallDrw[nIndex], strSelectELe);
                                        break;
                                    }
                                    else
                                    {
                                        HYMessageBox.Show("当前视图不在绘制列表中");
                                        break;
                                    }
                                }

                                if (nJ == CSimWallViewData.WallInfos.Count)
                                {
                                    HYMessageBox.Show("表格中没有该图名，请检查平面装配表");
                                }
                        }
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
                    LogHelper.CloseLogFile();
                    CalDataManager.DisposeStaticData();
                }

                return Result.Succeeded;
            }
        }
    }
}
