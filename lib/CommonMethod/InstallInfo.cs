using System.IO;
using Autodesk.Revit.DB;
using CommonBase;

namespace CommonMethod
{
    /// <summary>The family folders the add-in ships, one per kind, under Family in its install folder.</summary>
    public enum FamilyInstallTypeEnum { FamilyCompany, OnceInto, Common, Coincide, GroundLocked, User, Structure, WallReinforcement }

    public static class InstallInfo
    {
        /// <summary>The folder the add-in runs from (its install folder), ending with a separator.</summary>
        public static string WorkingLocation => PubMathMethod.GetBIMIPath(null);

        /// <summary>The folder of that kind's families, and the sub-folder under it when one is given.</summary>
        public static string GetFamilyInstallPath(Document doc, FamilyInstallTypeEnum installType, string subFolder)
        {
            return Path.Combine(PubMathMethod.GetBIMIPath(null), "Family", installType.ToString(), subFolder);
        }
    }
}

namespace CommonMethod.FamilyManage
{
    public static class FamilyManageTools
    {
        /// <summary>
        /// The default (first) symbol of the family, loaded from the file when the document does
        /// not hold it yet. The callers pass false for <paramref name="showMessage"/>; nothing is shown.
        /// </summary>
        public static FamilySymbol GetFamilyDefaultSymbolType(string familyName, string familyPath, Document doc, bool showMessage)
        {
            return PubMathMethod.LoadFamilySym(doc, familyPath, familyName, "");
        }
    }
}
