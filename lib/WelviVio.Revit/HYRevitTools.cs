using System.IO;
using System.Linq;
using Autodesk.Revit.DB;
using CommonBase;

namespace WelviVio.Revit
{
    /// <summary>Family helpers of the maker's Revit toolkit.</summary>
    public static class HYRevitTools
    {
        /// <summary>
        /// The symbol named <paramref name="symbolName"/>: the document's own when it holds one,
        /// else loaded (activated) from the family file of that name found under
        /// <paramref name="familyFolder"/> or its sub-folders. <paramref name="message"/> gets the
        /// file loaded, or why nothing was. Null when neither has it. Loads in a transaction of its
        /// own when none is open.
        /// </summary>
        public static FamilySymbol GetFamilySymbolByName(string familyFolder, string symbolName, Document doc, ref string message)
        {
            FamilySymbol symbol = new FilteredElementCollector(doc).OfClass(typeof(FamilySymbol)).Cast<FamilySymbol>()
                .FirstOrDefault(s => s.Name == symbolName);
            if (symbol != null)
                return symbol;
            string folder = familyFolder?.Replace('\\', Path.DirectorySeparatorChar);
            string file = folder != null && Directory.Exists(folder)
                ? Directory.GetFiles(folder, symbolName + ".rfa", SearchOption.AllDirectories).FirstOrDefault()
                : null;
            if (file == null)
            {
                message = "族文件不存在：" + Path.Combine(familyFolder ?? "", symbolName + ".rfa");
                return null;
            }
            message = file;
            if (doc.IsModifiable)
                return PubMathMethod.LoadFamilySym(doc, file, "", symbolName);
            using (Transaction tran = new Transaction(doc, "载入族"))
            {
                tran.Start();
                symbol = PubMathMethod.LoadFamilySym(doc, file, "", symbolName);
                tran.Commit();
            }
            return symbol;
        }
    }
}
