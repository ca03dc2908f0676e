/*
 * Runs wall detail dimensioning once the active document and selection are confirmed.
 * PLANE001001.GetRevitModelPath must first return true, and then WallDetailDimManager selects
 * elements and dimensions them, in that order. A missing document or selection, or a false path
 * check, ends quietly with Succeeded. A failed selection, a failed dimensioning step or any
 * exception gives Failed.
 */
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using CommonPlaneAssembly;


namespace WallDesign
{
    [TransactionAttribute(TransactionMode.Manual)]
    public class CmdWallDetailDimension : IExternalCommand
    {
        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            #region 基础参数
            UIDocument uiDoc = commandData.Application.ActiveUIDocument;
            // With no active document there is nothing to work on, so the command returns
            // Succeeded rather than reporting an error.
            if (uiDoc is null)
            {
                return Result.Succeeded;
            }

            Document doc = uiDoc.Document;
            if (doc is null)
            {
                return Result.Succeeded;
            }
            Selection selection = uiDoc.Selection;
            if (selection is null)
            {
                return Result.Succeeded;
            }
            #endregion


            try
            {
                if (!new PLANE001001().GetRevitModelPath(doc, commandData, true))
                {
                    return Result.Succeeded;
                }
                // The same manager instance runs the selection step and then the dimensioning
                // step; dimensioning is attempted only after selection returned true.
                WallDetailDim.WallDetailDimManager wallDetailDimManager = new WallDetailDim.WallDetailDimManager(doc);
                //选择构件内埋件
                if (!wallDetailDimManager.TrySelectBYGJ(selection))
                {
                    return Result.Failed;
                }
                //墙体详图标注过程
                if (!wallDetailDimManager.TryDimenstionBYGJ())
                {
                    return Result.Failed;
                }
                return Result.Succeeded;
            }
            catch
            {
                return Result.Failed;
            }
        }
    }
}
