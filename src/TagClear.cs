/*
 * Passes three fixed names in turn to PubMathMethod.DeleteColud on the active document and always
 * reports success.
 */
using Autodesk.Revit.UI;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using CommonBase;

namespace WallDesign
{
    /// <summary>
    /// 删除常用的云
    /// </summary>
    [Autodesk.Revit.Attributes.Transaction(Autodesk.Revit.Attributes.TransactionMode.Manual)]
    public class TagClear : IExternalCommand
    {
        public Autodesk.Revit.UI.Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            // No transaction is opened here despite the manual transaction mode, so any change the
            // helper makes must run inside a transaction it opens itself.
            Document doc = commandData.Application.ActiveUIDocument.Document;
            PubMathMethod.DeleteColud(doc, "通用图框");
            PubMathMethod.DeleteColud(doc, "通用剪断线");
            PubMathMethod.DeleteColud(doc, "通用剪断线——FLC");

            return Result.Succeeded;
        }
    }
}
