using System.Collections.Generic;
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
    }

    /// <summary>One related calculation model: its id and path, and whether it is chosen.</summary>
    public class CSimModelRelateInfo : NotifyData
    {
        private bool ifChoice;

        public int ModelId { get; set; }
        public string ModelPath { get; set; }
        public bool IfChoice { get => ifChoice; set => Set(ref ifChoice, value); }
    }
}
