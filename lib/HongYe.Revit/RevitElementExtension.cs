using Autodesk.Revit.DB;

namespace HongYe.Revit
{
    /// <summary>Element helpers the add-in calls as extension methods (the same as WelviVio.Revit's).</summary>
    public static class RevitElementExtension
    {
        public static Parameter GetParameter(this Element elem, string name)
        {
            return WelviVio.Revit.RevitElementExtension.GetParameter(elem, name);
        }

        public static Parameter GetParameter(this Element elem, BuiltInParameter parameterId)
        {
            return WelviVio.Revit.RevitElementExtension.GetParameter(elem, parameterId);
        }
    }
}
