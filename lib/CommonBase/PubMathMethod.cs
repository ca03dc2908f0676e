using System.IO;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using CommonPackRevitObj;

namespace CommonBase
{
    public static class PubMathMethod
    {
        /// <summary>
        /// The folder the add-in is installed in, ending with a separator; the family folders it
        /// ships lie under it.
        /// </summary>
        public static string GetBIMIPath(ExternalCommandData commandData = null)
        {
            return Path.GetDirectoryName(typeof(PubMathMethod).Assembly.Location) + Path.DirectorySeparatorChar;
        }

        /// <summary>The distance between the two points measured along the direction (always positive).</summary>
        public static double GetProjectDis(XYZ a, XYZ b, XYZ direction)
        {
            return CommonMethod.XYZUtils.GetProjectDis(a, b, direction);
        }

        /// <summary>The BIM family folder the add-in ships.</summary>
        public static string GetBIMFamily_RevPath(Document doc)
        {
            return Path.Combine(GetBIMIPath(null), "BIMI", "Family");
        }

        /// <summary>The screen rectangle of the active view's window, where the user picks.</summary>
        public static Rectangle_Structure GetWindowRectangle(ExternalCommandData commandData)
        {
            UIDocument uidoc = commandData.Application.ActiveUIDocument;
            return GetWindowRectangle(uidoc.GetOpenUIViews().First(v => v.ViewId == uidoc.ActiveView.Id));
        }

        /// <summary>The screen rectangle of a view's window.</summary>
        public static Rectangle_Structure GetWindowRectangle(UIView view)
        {
            Rectangle rect = view.GetWindowRectangle();
            return new Rectangle_Structure { Left = rect.Left, Top = rect.Top, Right = rect.Right, Bottom = rect.Bottom };
        }

        /// <summary>
        /// Deletes, in a transaction of its own, the revision clouds the add-in tagged with
        /// <paramref name="cloudName"/> (CommonVersionConflict.PubMathMethod2.CreateCheckErrorCloud's
        /// flag, kept in COMMENTS_ELEM), in every view.
        /// </summary>
        public static void DeleteColud(Document doc, string cloudName)
        {
            using (Transaction tran = new Transaction(doc, "删除云线"))
            {
                tran.Start();
                foreach (Element cloud in new FilteredElementCollector(doc).OfClass(typeof(RevisionCloud)).ToList())
                {
                    if (cloud.get_Parameter(BuiltInParameter.COMMENTS_ELEM).AsString() == cloudName)
                        doc.Delete(cloud.Id);
                }
                tran.Commit();
            }
        }

        /// <summary>
        /// Whether the document has a drafting or plan view named <paramref name="viewName"/>;
        /// the one found is handed back in <paramref name="viewDrafting"/> or <paramref name="viewPlan"/>.
        /// </summary>
        public static bool IsExistView(Document doc, string viewName, ref ViewDrafting viewDrafting, ref ViewPlan viewPlan)
        {
            foreach (View view in new FilteredElementCollector(doc).OfClass(typeof(View)).Cast<View>())
            {
                if (view.Name != viewName)
                    continue;
                if (view is ViewDrafting drafting)
                    viewDrafting = drafting;
                else if (view is ViewPlan plan)
                    viewPlan = plan;
                else
                    continue;
                return true;
            }
            return false;
        }

        /// <summary>
        /// The symbol <paramref name="symbolName"/> of the family <paramref name="familyName"/>
        /// (or of the family the file <paramref name="familyPath"/> holds), loading it from the
        /// file when the document does not hold it yet, activated for placing. An empty family
        /// name means the family the file holds; an empty symbol name, its first symbol. Null
        /// when neither the document nor the file has it. Must run inside an open transaction.
        /// </summary>
        public static FamilySymbol LoadFamilySym(Document doc, string familyPath, string familyName, string symbolName)
        {
            string fileFamily = Path.GetFileNameWithoutExtension(familyPath.Replace('\\', '/'));
            if (string.IsNullOrEmpty(familyName))
                familyName = fileFamily;
            FamilySymbol symbol = new FilteredElementCollector(doc).OfClass(typeof(FamilySymbol)).Cast<FamilySymbol>()
                .FirstOrDefault(s => (s.FamilyName == familyName || s.FamilyName == fileFamily) && (string.IsNullOrEmpty(symbolName) || s.Name == symbolName));
            if (symbol == null && string.IsNullOrEmpty(symbolName) && doc.LoadFamily(familyPath, out Family family))
                symbol = new FilteredElementCollector(doc).OfClass(typeof(FamilySymbol)).Cast<FamilySymbol>().First(s => s.Family.Id == family.Id);
            else if (symbol == null && !string.IsNullOrEmpty(symbolName))
                doc.LoadFamilySymbol(familyPath, symbolName, out symbol);
            if (symbol != null && !symbol.IsActive)
                symbol.Activate();
            return symbol;
        }
    }
}
