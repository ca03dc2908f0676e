using Autodesk.Revit.DB;
using Autodesk.Revit.UI.Selection;

namespace WallDesign
{
    /// <summary>
    /// Lets the faces of the wall members drawn in the active view be picked: the view-specific
    /// family instances that DrawToPlane_Rev placed in the plan.
    /// </summary>
    public class MyWallMemPlanSelectionFilter : ISelectionFilter
    {
        private readonly Document doc;

        public MyWallMemPlanSelectionFilter(Document doc)
        {
            this.doc = doc;
        }

        public bool AllowElement(Element elem)
        {
            return elem is FamilyInstance && elem.OwnerViewId == doc.ActiveView.Id;
        }

        /// <summary>Every face of an allowed member passes.</summary>
        public bool AllowReference(Reference reference, XYZ position)
        {
            return true;
        }
    }

    /// <summary>The same for the member details DrawToDetail_Rev placed in the drafting view.</summary>
    public class MyWallMemDetailSelectionFilter : MyWallMemPlanSelectionFilter
    {
        public MyWallMemDetailSelectionFilter(Document doc) : base(doc)
        {
        }
    }
}
