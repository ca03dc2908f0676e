// Stand-in for Revit's view-specific annotation elements.
namespace Autodesk.Revit.DB
{
    /// <summary>A revision cloud drawn in a view; the add-in tags its own through the cloud's comments.</summary>
    public class RevisionCloud : Element { }
}
