using System.IO;
using System.Linq;
using Autodesk.Revit.DB;
using CommonBase;

namespace WelviVio.Revit.Structure
{
    /// <summary>The rebar drawing families.</summary>
    public static class BarFamilyUnit
    {
        /// <summary>
        /// The (first) symbol of the family <paramref name="familyName"/>: the document's own, else
        /// loaded from &lt;familyFolder&gt;\&lt;familyName&gt;.rfa, in a transaction of its own when
        /// none is open. Null when neither has it.
        /// </summary>
        public static FamilySymbol GetFamilySymbol(Document doc, string familyFolder, string familyName)
        {
            FamilySymbol symbol = new FilteredElementCollector(doc).OfClass(typeof(FamilySymbol)).Cast<FamilySymbol>()
                .FirstOrDefault(s => s.FamilyName == familyName);
            if (symbol != null)
                return symbol;
            string file = Path.Combine(familyFolder ?? "", familyName + ".rfa");
            if (!File.Exists(file.Replace('\\', Path.DirectorySeparatorChar)))
                return null;
            if (doc.IsModifiable)
                return PubMathMethod.LoadFamilySym(doc, file, familyName, "");
            using (Transaction tran = new Transaction(doc, "载入族"))
            {
                tran.Start();
                symbol = PubMathMethod.LoadFamilySym(doc, file, familyName, "");
                tran.Commit();
            }
            return symbol;
        }
    }

    /// <summary>Line-style helpers.</summary>
    public static class StructureEX
    {
        /// <summary>Gives the category (a line style) the line pattern for that kind of line;
        /// nothing changes when there is no pattern.</summary>
        public static void SetLinePattern(ref Category category, LinePatternElement pattern, GraphicsStyleType styleType)
        {
            if (category == null || pattern == null)
                return;
            category.SetLinePatternId(pattern.Id, styleType);
        }
    }
}
