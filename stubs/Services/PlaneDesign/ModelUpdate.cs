// Stand-in for the model-update command (PlaneDesign.ModelUpdate) of a sibling add-in, which
// RebarSet.PreCheck and CmdWallBZDivide start when a related calculation model is gone. That
// add-in can't be had: this replacement brings the saved model's relations up to date with the
// calculation models whose result files (MODEL<id>.sim) lie beside it: a relation whose file is
// gone is dropped, one whose file is there stays as it was, a new file is related, and the list is
// saved through PLANE001001.
using System.IO;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using CommonPlaneAssembly;

namespace PlaneDesign
{
    public class ModelUpdate : IExternalCommand
    {
        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            var plane = new PLANE001001();
            if (!plane.GetRevitModelPath(commandData.Application.ActiveUIDocument.Document, commandData, true) || !plane.LoadData())
                return Result.Cancelled;
            var kept = plane.ModelRelate.Where(r => r.ModelPath != null && File.Exists(Path.Combine(plane.RevitModelPath, r.ModelPath))).ToList();
            var found = ModelRelate.ResultFiles(plane).Where(f => kept.All(r => r.ModelId != f.ModelId));
            plane.ModelRelate = kept.Concat(found).OrderBy(r => r.ModelId).ToList();
            plane.SaveData();
            return Result.Succeeded;
        }
    }
}
