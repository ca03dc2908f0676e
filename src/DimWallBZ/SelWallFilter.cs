/*
 * A selection filter that accepts walls, dimensions and revision clouds and places no restriction
 * on references.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI.Selection;

namespace WallDesign.DimWallBZ
{
    public class SelWallFilter : ISelectionFilter
    {
        public bool AllowElement(Element elem)
        {
            if (elem is Wall || elem is Dimension || elem is RevisionCloud)
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// Returns true for any reference, so the element type alone decides.
        /// </summary>
        public bool AllowReference(Reference reference, XYZ position)
        {
            return true;
        }
    }
}
