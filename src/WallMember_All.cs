/*
 * Manual-transaction external command whose Execute does no work and reports Succeeded at once, so
 * running it never changes the model.
 */
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using System.Windows;

namespace WallDesign
{
    [Transaction(TransactionMode.Manual)]
    public class WallMember_All : IExternalCommand
    {
        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            return Result.Succeeded;
        }

    }
}
