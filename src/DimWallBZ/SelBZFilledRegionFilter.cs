/*
 * A selection filter that lets the user pick only filled regions and places no restriction on
 * references.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI.Selection;

namespace WallDesign.DimWallBZ
{
    public class SelBZFilledRegionFilter : ISelectionFilter
    {
        public bool AllowElement(Element elem)
        {
            if (elem is FilledRegion)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Every reference passes, so only AllowElement narrows the pick.
        /// </summary>
        public bool AllowReference(Reference reference, XYZ position)
        {
            return true;
        }
    }
}
