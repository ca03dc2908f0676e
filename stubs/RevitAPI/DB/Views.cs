// Stand-in for Revit's views: the model file gives each its name, level, scale and view type.
namespace Autodesk.Revit.DB
{
    public class View : Element
    {
        /// <summary>The level a plan view is generated from; null for other views.</summary>
        public Level GenLevel => Document.GetElement(GetId("level")) as Level;

        public int Scale => (int?)X.Attribute("scale") ?? 100;
    }

    public class ViewPlan : View { }

    public class ViewDrafting : View { }
}
