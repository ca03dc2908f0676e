// Stand-in for Revit's application object (Autodesk.Revit.ApplicationServices): opens model files.
using Autodesk.Revit.DB;

namespace Autodesk.Revit.ApplicationServices
{
    public class Application
    {
        /// <summary>The Revit version the stand-in answers as; the host or a test may set another.</summary>
        public string VersionNumber { get; set; } = "2020";

        public Document OpenDocumentFile(string modelPath) => new Document(modelPath, this);
    }
}
