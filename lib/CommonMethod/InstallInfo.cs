using System.IO;
using Autodesk.Revit.DB;
using CommonBase;

namespace CommonMethod
{
    /// <summary>The family folders the add-in ships, one per kind, under Family in its install folder.</summary>
    public enum FamilyInstallTypeEnum { FamilyCompany }

    public static class InstallInfo
    {
        public static string GetFamilyInstallPath(Document doc, FamilyInstallTypeEnum installType, string subFolder)
        {
            return Path.Combine(PubMathMethod.GetBIMIPath(null), "Family", installType.ToString(), subFolder);
        }
    }

    public static class XYZUtils
    {
        /// <summary>The vector turned by the angle about the Z axis.</summary>
        public static XYZ RotateVect(double angle, XYZ vect)
        {
            return Transform.CreateRotationAtPoint(XYZ.BasisZ, angle, XYZ.Zero).OfVector(vect);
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
