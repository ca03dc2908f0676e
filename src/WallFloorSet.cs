/*
 * Command that opens the WALL001002_Wpf window for the active Revit document once PLANE001001 has
 * loaded its model-relate data. If that load fails, a two-link task dialog offers to run
 * PlaneDesign.ModelRelate in place instead.
 */
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace WallDesign
{
    [Transaction(TransactionMode.Manual)]
    public class WallFloorSet : IExternalCommand
    {
        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            LinkFtp.RegUserOperToFtp RegUserOperToFtp_Instance = new LinkFtp.RegUserOperToFtp(3002);

            Document doc = commandData.Application.ActiveUIDocument.Document;

            #region 获取平法布置单元信息
            CommonPlaneAssembly.PLANE001001 PLANE001001_Instance = new CommonPlaneAssembly.PLANE001001();
            // The bool result of GetRevitModelPath is not checked here; only LoadModelRelateData
            // decides which branch runs.
            PLANE001001_Instance.GetRevitModelPath(doc, commandData, false);
            if (PLANE001001_Instance.LoadModelRelateData(false))
            {
                WALL001002_Wpf WALL001002_Wpf_Instance = new WALL001002_Wpf(doc, commandData, PLANE001001_Instance);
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
                TaskDialogResult tResult = mainDialog.Show();
                if (TaskDialogResult.CommandLink1 == tResult)
                {
                    PlaneDesign.ModelRelate ModelRelate = new PlaneDesign.ModelRelate();
                    // The nested command receives the same commandData, message and elements, and
                    // its Result is discarded.
                    ModelRelate.Execute(commandData, ref message, elements);
                }
            }
            #endregion

            // Succeeded is returned on every path, including when the user declines or closes the
            // dialog.
            return Result.Succeeded;
        }
    }
}
