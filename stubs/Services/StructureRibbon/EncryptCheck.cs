// Stand-in for the maker's licence check (StructureRibbon.EncryptCheck), which asks a licence
// service that can't be had. It always refuses: a command it guards ends there when started.
using Autodesk.Revit.DB;

namespace StructureRibbon
{
    public static class EncryptCheck
    {
        public static bool IsValidSoft(Document doc)
        {
            return false;
        }
    }
}
