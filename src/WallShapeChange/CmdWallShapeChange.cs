/*
 * Reshapes every eligible wall in the active view in one transaction, then marks the changes with
 * revision clouds. Clouds are drawn only after the reshape commits, because
 * DrawChangeWallShapeClound opens its own transaction on the same document and Revit allows only
 * one at a time. An exception rolls back the reshape if it is still open, and the command returns
 * Succeeded.
 */
namespace WallDesign.WallShapeChange
{
    using System;
    using Autodesk.Revit.Attributes;
    using Autodesk.Revit.DB;
    using Autodesk.Revit.UI;

    /// <summary>
    /// 改墙
    /// </summary>
    [Transaction(TransactionMode.Manual)]
    public class CmdWallShapeChange : IExternalCommand
    {
        /// <summary>
        /// 改墙
        /// </summary>
        /// <param name="commandData">ExternalCommandData</param>
        /// <param name="message">message</param>
        /// <param name="elements">ElementSet 提示或者出错时可在出错栏显示的图元集合</param>
        /// <returns>Result</returns>
        public Result Execute(
          ExternalCommandData commandData,
          ref string message,
          ElementSet elements)
        {
            UIDocument activeDoc = commandData.Application.ActiveUIDocument;
            using (Transaction trans = new Transaction(activeDoc.Document, "改墙"))
            {
                try
                {
                    trans.Start();
                    ChangeWallShapeManager cWallShapeManager = new ChangeWallShapeManager(activeDoc.Document);
                    // The returned map pairs each new wall element with the id of the wall it
                    // replaced. The cloud step uses it to find the matching clouds.
                    var dicNewElem_OldElemId = cWallShapeManager.ChangeWallShape(activeDoc.ActiveView);
                    trans.Commit();

                    cWallShapeManager.DrawChangeWallShapeClound(dicNewElem_OldElemId, commandData, activeDoc.ActiveView);
                }
                catch (Exception)
                {
                    if (trans.HasStarted())
                    {
                        trans.RollBack();
                    }
                }
            }
            return Result.Succeeded;
        }
    }
}
