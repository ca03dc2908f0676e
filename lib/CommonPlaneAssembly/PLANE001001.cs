using System.IO;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace CommonPlaneAssembly
{
    /// <summary>The model relations ("平法布置单元") kept beside the saved model.</summary>
    public class PLANE001001
    {
        /// <summary>The folder of the saved model.</summary>
        public string RevitModelPath { get; set; }

        /// <summary>The saved model's name.</summary>
        public string RevitProName { get; set; }

        /// <summary>
        /// Finds the saved model's folder and name; false, with a notice when
        /// <paramref name="showMessage"/>, when the model has not been saved.
        /// </summary>
        public bool GetRevitModelPath(Document doc, ExternalCommandData commandData, bool showMessage)
        {
            if (string.IsNullOrEmpty(doc.PathName))
            {
                if (showMessage)
                    TaskDialog.Show("系统提示", "您当前文件未保存，请先保存");
                return false;
            }
            RevitModelPath = Path.GetDirectoryName(doc.PathName);
            RevitProName = doc.Title;
            return true;
        }
    }
}
