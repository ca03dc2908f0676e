/*
 * Runs the wall check with a null element list, where CmdWallCheckPart passes a rectangle-picked
 * selection, and always reports Succeeded.
 */
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;

namespace WallDesign
{
    [TransactionAttribute(TransactionMode.Manual)]
    public class CmdWallCheck : IExternalCommand
    {


        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            var m = new SeismicWallCommands.DraftingViewCommand(commandData.Application.ActiveUIDocument.Document, commandData);
            m.Run(null);

            return Result.Succeeded;
        }
    }
}
