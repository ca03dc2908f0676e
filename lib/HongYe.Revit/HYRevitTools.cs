using Autodesk.Revit.DB;

namespace HongYe.Revit
{
    /// <summary>Family helpers (the same as WelviVio.Revit's).</summary>
    public static class HYRevitTools
    {
        /// <summary>
        /// Forwards the call; message is passed by ref, so the inner call's message reaches the
        /// caller.
        /// </summary>
        public static FamilySymbol GetFamilySymbolByName(string familyFolder, string symbolName, Document doc, ref string message)
        {
            return WelviVio.Revit.HYRevitTools.GetFamilySymbolByName(familyFolder, symbolName, doc, ref message);
        }
    }
}
