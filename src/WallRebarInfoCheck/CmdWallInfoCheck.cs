/*
 * Checks wall components on a drafting view whose alias marks it as a title view. After a license
 * check and the view check, old revision clouds are deleted. Wall data is then gathered from the
 * view, and ComponentInfoCheckManager checks the wall information, checks forces against rebar
 * area with the value 0.01, and shows the errors or warnings. Exceptions during checking are
 * swallowed, and the command returns Succeeded.
 */
namespace WallDesign.WallRebarInfoCheck
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Autodesk.Revit.Attributes;
    using Autodesk.Revit.DB;
    using Autodesk.Revit.UI;
    using WelviVio.Controls;
    using WelviVio.Revit;
    using StructureRibbon;

    /// <summary>
    /// 墙构件检查
    /// </summary>
    [Transaction(TransactionMode.Manual)]
    public class CmdWallInfoCheck : IExternalCommand
    {
        /// <summary>
        /// cal
        /// </summary>
        /// <param name="commandData"></param>
        /// <param name="message"></param>
        /// <param name="elements"></param>
        /// <returns></returns>
        public Autodesk.Revit.UI.Result Execute(ExternalCommandData commandData,
                                                ref string message,
                                                ElementSet elements)
        {
            UIDocument activeDoc = commandData.Application.ActiveUIDocument;
            // This license check is the only path that returns Failed.
            if (!EncryptCheck.IsValidSoft(commandData.Application.ActiveUIDocument.Document))
            {
                return Autodesk.Revit.UI.Result.Failed;
            }

            Document doc = commandData.Application.ActiveUIDocument.Document;

            if (!CheckTitleInfo(doc))
            {
                HYMessageBox.Show("请切换到\"题头\"视图进行检查！");
                return Result.Succeeded;
            }

            // 首先删除已有云线
            ComponentInfoCheckManager.DeleteRevisionCloud(doc);

            ComponentInfoPrepareManager componentInfoPrepareManager = new ComponentInfoPrepareManager(doc.ActiveView);

            // Data is gathered outside the try, so an exception here reaches Revit instead of
            // being swallowed.
            List<WallInfoCheckData> lstWallData = componentInfoPrepareManager.PreWallInfoCheckData();

            try
            {
                ComponentInfoCheckManager componentInfoCheckManager = new ComponentInfoCheckManager(commandData);
                // The three calls run in order on the same manager, so the display step sees what
                // both checks recorded.
                componentInfoCheckManager.WallInfoCheck(lstWallData);
                componentInfoCheckManager.ForcesRebarAreaCheck(lstWallData, 0.01);
                componentInfoCheckManager.ShowErrorOrWarningInfo();
            }
            catch (Exception)
            {
            }
            return Autodesk.Revit.UI.Result.Succeeded;
        }

        /// <summary>
        /// 检查绘图区域是否为题头
        /// </summary>
        /// <param name="doc"></param>
        /// <returns></returns>
        bool CheckTitleInfo(Document doc)
        {
            View activeView = doc.ActiveView;

            // Only drafting views can be title views.
            if (activeView.ViewType != ViewType.DraftingView)
            {
                return false;
            }

            Parameter aliasParameter = activeView.GetParameter("alias");

            // A view without an alias parameter is rejected.
            if (aliasParameter == null)
            {
                return false;
            }

            // An alias with no value is treated as not being a title view.
            string alias = aliasParameter.AsString();
            // The match is a substring test, so an alias such as "A-题头-1" passes.
            if (alias == null || !alias.Contains("题头"))
            {
                return false;
            }
            return true;
        }
    }
}
