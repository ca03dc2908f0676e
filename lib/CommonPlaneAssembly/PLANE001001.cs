using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.UI;
using CommonBase;

namespace CommonPlaneAssembly
{
    /// <summary>The model relations ("平法布置单元"): the calculation models this Revit model takes.</summary>
    public class PLANE001001 : ModelSettings
    {
        public List<CSimModelRelateInfo> ModelRelate { get; set; } = new List<CSimModelRelateInfo>();

        /// <summary>Reads the relations; false, with a notice when <paramref name="showMessage"/>,
        /// when the model has none.</summary>
        public bool LoadModelRelateData(bool showMessage)
        {
            bool related = RevitModelPath != null && LoadData() && ModelRelate.Count > 0;
            if (!related && showMessage)
                TaskDialog.Show("系统提示", "您未配置平法布置单元");
            return related;
        }

        /// <summary>The path of the related calculation model with the id; null when none has it.</summary>
        public string GetModelRelate(int modelId)
        {
            return ModelRelate.FirstOrDefault(r => r.ModelId == modelId)?.ModelPath;
        }
    }

    /// <summary>
    /// One related calculation model: its id and path, whether it is chosen, whether it is the
    /// active one, and where it sits in the project: its coordinates are moved by (Off_X, Off_Y,
    /// Off_Z), in millimetres, to give project coordinates.
    /// </summary>
    public class CSimModelRelateInfo : NotifyData
    {
        private bool ifChoice;

        public int ModelId { get; set; }
        public string ModelPath { get; set; }
        public bool IfChoice { get => ifChoice; set => Set(ref ifChoice, value); }
        public bool IfActiv { get; set; }
        public double Off_X { get; set; }
        public double Off_Y { get; set; }
        public double Off_Z { get; set; }

        /// <summary>
        /// The calculation-model point <paramref name="p"/> in project coordinates; with
        /// <paramref name="inverse"/>, the project point <paramref name="p"/> in model coordinates.
        /// </summary>
        public PlatePoint getNewP(PlatePoint p, bool inverse)
        {
            var offset = new PlatePoint(Off_X, Off_Y, Off_Z);
            return inverse ? p - offset : p + offset;
        }
    }
}
