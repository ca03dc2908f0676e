using Autodesk.Revit.DB;

namespace WelviVio.Revit
{
    /// <summary>Element helpers the add-in calls as extension methods.</summary>
    public static class RevitElementExtension
    {
        /// <summary>The element's parameter of that name, or null when it has none.</summary>
        public static Parameter GetParameter(this Element elem, string name)
        {
            return elem.LookupParameter(name);
        }

        public static Parameter GetParameter(this Element elem, BuiltInParameter parameterId)
        {
            return elem.get_Parameter(parameterId);
        }
    }
}
