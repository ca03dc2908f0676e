// Stand-in for Revit's views: the model file gives each its name, level, scale and view type.
using System;

namespace Autodesk.Revit.DB
{
    public enum ViewType { FloorPlan, DraftingView }

    /// <summary>A view; the model file gives its view type, and directions other than plan ones.</summary>
    public class View : Element
    {
        public ViewType ViewType => (ViewType)Enum.Parse(typeof(ViewType), (string)X.Attribute("viewType"));

        public XYZ RightDirection => Direction("right", XYZ.BasisX);
        public XYZ UpDirection => Direction("up", XYZ.BasisY);
        public XYZ ViewDirection => Direction("viewDirection", XYZ.BasisZ);

        private XYZ Direction(string attribute, XYZ plan) => X.Attribute(attribute) == null ? plan : GetPoint(attribute);

        /// <summary>The level a plan view is generated from; null for other views.</summary>
        public Level GenLevel => Document.GetElement(GetId("level")) as Level;

        public int Scale => (int?)X.Attribute("scale") ?? 100;
    }

    public class ViewPlan : View { }

    public class ViewDrafting : View { }
}
