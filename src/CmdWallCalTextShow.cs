/*
 * Three Revit commands for the wall reinforcement text labels: one shows them, one removes them
 * and one opens their settings dialog. The show and close commands each build a fresh
 * WallReinforcementCommand on the active document and differ only in the method they call, so
 * nothing is kept between runs. The settings command does not touch the document. Each command
 * returns Succeeded whatever happens inside it.
 */
namespace WallDesign
{
    using Autodesk.Revit.Attributes;
    using Autodesk.Revit.DB;
    using Autodesk.Revit.UI;
    using WelviVio.Revit;
    using WallDesign.WallRebarInfoCheck;
    using System.Windows.Forms;
    using WallCalculationText;
    using WallReinforcementRevit;
    /// <summary>
    /// 构件配筋延长区文字标识
    /// </summary>
    [Transaction(TransactionMode.Manual)]
    public class CmdWallCalTextShow : IExternalCommand
    {
        /// <summary>
        /// 构件配筋延长区文字标识
        /// </summary>
        /// <param name="commandData">ExternalCommandData</param>
        /// <param name="message">message</param>
        /// <param name="elements">ElementSet 提示或者出错时可在出错栏显示的图元集合</param>
        /// <returns>Result</returns>
        public Result Execute(ExternalCommandData commandData,
                              ref string message,
                              ElementSet elements)
        {
            // Manual transaction mode means Revit opens no transaction for this command, so any
            // model change must happen inside transactions started by WallReinforcementCommand.
            WallReinforcementCommand c = new WallReinforcementCommand(commandData.Application.ActiveUIDocument.Document, commandData);
            c.Execute();
            return Result.Succeeded;
        }
    }

    [Transaction(TransactionMode.Manual)]
    public class CmdWallCalTextClose : IExternalCommand
    {
        /// <summary>
        /// 关闭构件配筋延长区文字标识
        /// </summary>
        /// <param name="commandData">ExternalCommandData</param>
        /// <param name="message">message</param>
        /// <param name="elements">ElementSet 提示或者出错时可在出错栏显示的图元集合</param>
        /// <returns>Result</returns>
        public Result Execute(ExternalCommandData commandData,
                              ref string message,
                              ElementSet elements)
        {
            WallReinforcementCommand c = new WallReinforcementCommand(commandData.Application.ActiveUIDocument.Document, commandData);
            // The close command uses the same helper type as the show command but calls only its
            // delete method, passing null.
            c.DeleteExistingElements(null);
            return Result.Succeeded;
        }
    }

    [Transaction(TransactionMode.Manual)]
    public class CmdWallCalTextSet : IExternalCommand
    {
        /// <summary>
        /// 构件配筋延长区文字标识设置
        /// </summary>
        /// <param name="commandData">ExternalCommandData</param>
        /// <param name="message">message</param>
        /// <param name="elements">ElementSet 提示或者出错时可在出错栏显示的图元集合</param>
        /// <returns>Result</returns>
        public Result Execute(ExternalCommandData commandData,
                              ref string message,
                              ElementSet elements)
        {
            WallCalTextSetForm calTextSetForm = new WallCalTextSetForm();
            // ShowDialog blocks until the form closes. Its result is not checked, so the command
            // reports success whether the user confirms or cancels.
            calTextSetForm.ShowDialog();
            return Result.Succeeded;
        }
    }
}
