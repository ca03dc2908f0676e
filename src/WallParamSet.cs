/*
 * Command that builds the WALL001001_Wpf window for the active document and shows it modally,
 * parented through StruWindowHandle, only when its IsDataCorrect flag is true. Succeeded is
 * returned either way.
 */
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace WallDesign
{
    [Transaction(TransactionMode.Manual)]
    public class WallParamSet : IExternalCommand
    {
        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            LinkFtp.RegUserOperToFtp RegUserOperToFtp_Instance = new LinkFtp.RegUserOperToFtp(3001);

            WALL001001_Wpf WALL001001_Wpf_Instance = new WALL001001_Wpf(commandData.Application.ActiveUIDocument.Document, commandData);
            if (WALL001001_Wpf_Instance.IsDataCorrect)
            {
                CommonBase.StruWindowHandle.SetWPFWindowParent(WALL001001_Wpf_Instance);
                WALL001001_Wpf_Instance.ShowDialog();
            }
            return Result.Succeeded;
        }
    }
}
