/*
 * Loads a family symbol from a folder under the path returned by PubMathMethod.GetBIMIPath, lets
 * the user pick one point and places an instance of that symbol there in the active view, all
 * inside a single manually managed transaction.
 */
using System.Reflection.Emit;
using System.Windows.Forms;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.DB.Structure;
using CommonBase;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.UI.Events;
using Assist;

namespace WallDesign
{
    [Autodesk.Revit.Attributes.Transaction(Autodesk.Revit.Attributes.TransactionMode.Manual)]
    public class L_Plane : IExternalCommand
    {
        public Autodesk.Revit.UI.Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            UIDocument ui = commandData.Application.ActiveUIDocument;
            Document doc = ui.Document;
            using (Transaction trans = new Transaction(doc, "插入L类状边框"))
            {
                try
                {
                    trans.Start();
                    string path = PubMathMethod.GetBIMIPath(commandData);
                    ElementId symbolId = ((Element)PubMathMethod.LoadFamilySym(doc, path + @"\BIMI\Family\常规-填充区域\L类状边框.rfa", "", "")).Id;
                    FamilySymbol fs = doc.GetElement(symbolId) as FamilySymbol;
                    try
                    {
                        // If the pick is cancelled or fails, the exception is swallowed here, so
                        // the commit below still runs and keeps the loaded family without placing
                        // an instance.
                        XYZ point = ui.Selection.PickPoint("请选取放置点！");

                        doc.Create.NewFamilyInstance(point, fs, doc.ActiveView);
                    }
                    catch
                    {

                    }
                    trans.Commit();
                }
                catch
                {
                    MessageBox.Show("插入失败！");
                }
            }

            // Every path returns Succeeded, including the one that showed the failure message.
            return Result.Succeeded;
        }
    }
}
