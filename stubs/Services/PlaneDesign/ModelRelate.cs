// Stand-in for the model-relation command (PlaneDesign.ModelRelate) of a sibling add-in, which
// WallFloorSet starts when the model is related to no calculation model yet. That add-in can't be
// had: this replacement relates the saved model to the calculation models whose result files
// (MODEL<id>.sim, as the add-in reads them) lie beside it, and saves that through PLANE001001.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using CommonPlaneAssembly;

namespace PlaneDesign
{
    public class ModelRelate : IExternalCommand
    {
        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            var plane = new PLANE001001();
            if (!plane.GetRevitModelPath(commandData.Application.ActiveUIDocument.Document, commandData, true))
                return Result.Cancelled;
            plane.ModelRelate = ResultFiles(plane).OrderBy(r => r.ModelId).ToList();
            if (plane.ModelRelate.Count == 0)
            {
                message = "No calculation result (" + plane.RevitProName + "<id>.sim) beside the model.";
                return Result.Failed;
            }
            plane.SaveData();
            return Result.Succeeded;
        }

        /// <summary>A relation, chosen, to each calculation model whose results MODEL&lt;id&gt;.sim lie beside the model.</summary>
        internal static IEnumerable<CSimModelRelateInfo> ResultFiles(PLANE001001 plane) =>
            Directory.GetFiles(plane.RevitModelPath, plane.RevitProName + "*.sim")
                .Select(file => (file, id: Path.GetFileNameWithoutExtension(file).Substring(plane.RevitProName.Length)))
                .Where(f => f.id.Length > 0 && f.id.All(char.IsDigit))
                .Select(f => new CSimModelRelateInfo { ModelId = int.Parse(f.id), ModelPath = f.file, IfChoice = true });
    }
}
