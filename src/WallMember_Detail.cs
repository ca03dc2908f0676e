/*
 * Command that draws wall member details for the active plan view after a chain of guard steps. It
 * fails on the IsValidSoft check, cancels unless the active view is a ViewPlan, and asks for
 * confirmation when the view lacks either of two named parameters. It then loads PLANE001001,
 * PLANE002001, WALL001001 and WALL001002 in that order, and a failed model-relate, wall or floor
 * load ends it with Succeeded rather than Failed. Finally it makes sure the active view is an open
 * view, picks the active ModelRelate entry and hands the loaded objects to CSimWallProject, first
 * to map and then to draw.
 */
using System.Collections.Generic;

using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using System.Windows;
using WinFormApplication = System.Windows.Forms.Application;

namespace WallDesign
{
    [Transaction(TransactionMode.Manual)]
    public class WallMember_Detail : IExternalCommand
    {
        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            // Checked before any other step; this is the only path in the command that returns
            // Failed.
            if (!StructureRibbon.EncryptCheck.IsValidSoft(commandData.Application.ActiveUIDocument.Document))
            {
                return Result.Failed;
            }

            #region 与服务器交互，上传安家码为3004的用户信息
            //与服务器交互，上传安家码为3004的用户信息
            LinkFtp.RegUserOperToFtp RegUserOperToFtp_Instance = new LinkFtp.RegUserOperToFtp(3004);
            #endregion 

            UIDocument uidoc = commandData.Application.ActiveUIDocument;
            Document doc = uidoc.Document;

            #region  首先判断是否进入背景平面视图，否则软件无法运行;
            // The active view must be a ViewPlan; otherwise the user is told to switch to a plan
            // view and the command returns Cancelled.
            if (!(doc.ActiveView is ViewPlan))
            {
                MessageBox.Show("请切换到平面视图,按照平面视图-墙构件配筋图依次操作");
                return Result.Cancelled;
            }
            #endregion

            #region 首先判断当前视图是否为平面施工视图
            // GetParameters by name returns an empty list when the view has no parameter of that
            // name, so missing either one raises the question. Only the first link continues;
            // choosing no or closing the dialog (Cancel) returns Cancelled.
            if (doc.ActiveView.GetParameters("视图样板").Count == 0 || doc.ActiveView.GetParameters("平法配置规则").Count == 0)
            {
                TaskDialog mainDialo_Plan1 = new TaskDialog("广联达软件股份有限公司-H.BIM");
                mainDialo_Plan1.TitleAutoPrefix = false;
                mainDialo_Plan1.MainContent = "提示：此视图不是平面施工视图，是否用此视图生成构件？";
                mainDialo_Plan1.AddCommandLink(TaskDialogCommandLinkId.CommandLink1, "是，生成构件");
                mainDialo_Plan1.AddCommandLink(TaskDialogCommandLinkId.CommandLink2, "否");
                TaskDialogResult tResult = mainDialo_Plan1.Show();
                if (TaskDialogResult.CommandLink2 == tResult || TaskDialogResult.Cancel == tResult)
                    return Result.Cancelled;
            }
            #endregion

            #region  获取平法布置单元信息
            // GetInfo becomes true only when GetRevitModelPath and then LoadModelRelateData both
            // succeed; the load is not attempted when the path step fails.
            bool GetInfo = false;
            CommonPlaneAssembly.PLANE001001 PLANE001001_Instance = new CommonPlaneAssembly.PLANE001001();
            if (PLANE001001_Instance.GetRevitModelPath(doc, commandData, false))
            {
                if (PLANE001001_Instance.LoadModelRelateData(false))
                {
                    GetInfo = true;
                }
                else
                {
                    GetInfo = false;
                }
            }
            else
            {
                GetInfo = false;
            }
            #endregion

            // A failed model-relate load ends the command quietly, with Succeeded and no message.
            if (!GetInfo)
            {
                return Result.Succeeded;
            }

            #region 获取种子文件中的平法规则配置信息
            //获取种子文件中的平法规则配置信息
            CommonPlaneAssembly.PLANE002001 PLANE002001_Instance = new CommonPlaneAssembly.PLANE002001();
            if (PLANE002001_Instance.GetRevitModelPath(doc, commandData, false))
            {
                if (PLANE002001_Instance.LoadData())
                {
                    // GetInfo is overwritten by each load in turn, so only the wall rule load
                    // decides the check below; a failure of this rule load is not kept.
                    GetInfo = true;
                }
                else
                {
                    GetInfo = false;
                }
            }
            else
            {
                GetInfo = false;
            }
            #endregion
            
            #region 获取墙构件平法规则配置信息
            //获取墙构件平法规则配置信息
            CommonWallAssembly.WALL001001 WALL001001_Instance = new CommonWallAssembly.WALL001001();
            // Unlike the two plane loads, both wall loads pass true to GetRevitModelPath.
            if (WALL001001_Instance.GetRevitModelPath(doc, commandData, true))
            {
                if (WALL001001_Instance.LoadData())
                {
                    GetInfo = true;
                }
                else
                {
                    GetInfo = false;
                }
            }
            else
            {
                GetInfo = false;
            }

            if (!GetInfo)
            {
                System.Windows.MessageBox.Show("墙构件配置信息读取失败，请检查T1001模块！");
                return Result.Succeeded;
            }
            #endregion

            #region 获取楼板构件平法规则配置信息
            //获取楼板构件平法规则配置信息
            CommonWallAssembly.WALL001002 WALL001002_Instance = new CommonWallAssembly.WALL001002();
            if (WALL001002_Instance.GetRevitModelPath(doc, commandData, true))
            {
                if (WALL001002_Instance.LoadData())
                {
                    GetInfo = true;
                }
                else
                {
                    GetInfo = false;
                }
            }
            else
            {
                GetInfo = false;
            }
            // A failed WALL001002 load also ends the command quietly with Succeeded.
            if (!GetInfo)
            {
                return Result.Succeeded;
            }
            #endregion
            
            // GetInfo is always true here, since every false case returned above.
            if (GetInfo)
            {
                #region 进入到相同轴网条件下的视图;
                IList<UIView> viewCollector = uidoc.GetOpenUIViews();
                bool IfViewTrue = false;
                foreach (UIView v in viewCollector)
                {
                    if (v.ViewId == doc.ActiveView.Id)
                    {
                        IfViewTrue = true;
                        break;
                    }
                }
                // If the active view is not among the open UI views, the first open view is
                // activated instead; with no open views the active view is left unchanged.
                if (!IfViewTrue && viewCollector.Count > 0)
                    uidoc.ActiveView = doc.GetElement(viewCollector[0].ViewId) as Autodesk.Revit.DB.View;
                #endregion

                #region 将Revit图元对象识别为墙构件配筋信息类
                // Starts at zero and is passed by reference so that ReinMappedToRev can write a
                // value back.
                double liujiu = 0.0;

                CSimWallProject csimWallProject = new CSimWallProject(commandData);

                //Revit对象初转为系统对象
                int m = 0;
                // Picks the first ModelRelate entry with IfActiv set; if none is set, m stays 0
                // and the first entry is used, so ModelRelate must hold at least one entry.
                // Example: flags false, true, true give m = 1.
                for (int i = 0; i < PLANE001001_Instance.ModelRelate.Count; i++)
                {
                    if (PLANE001001_Instance.ModelRelate[i].IfActiv == true)
                    {
                        m = i;
                        break;
                    }
                }

                List<CommonPlaneAssembly.CSimTotalFloorHeight> hymm = csimWallProject.ReinMappedToRev(doc, commandData, PLANE001001_Instance, PLANE002001_Instance, PLANE001001_Instance.ModelRelate[m], WALL001002_Instance, ref liujiu);


                // Drawing uses the wall, floor and seed-rule objects loaded above together with
                // the floor-height list just returned by ReinMappedToRev.
                csimWallProject.ReinMappedToMemAndDraw(doc, uidoc, commandData, WALL001001_Instance, WALL001002_Instance, PLANE002001_Instance, hymm);
                #endregion
            }
            return Result.Succeeded;
        }


    }
}
