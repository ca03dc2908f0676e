// Stand-in for Revit's views: the model file gives each its name, level, scale and view type.
namespace Autodesk.Revit.DB
{
    public class View : Element { }

    public class ViewPlan : View { }

    public class ViewDrafting : View { }
}
