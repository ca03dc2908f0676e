/*
 * Selection filter that lets the user pick only detail lines whose line style is named 局部加强区标志线 or
 * 全部加强区标志线.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI.Selection;

namespace WallDesign.WallDetailDim
{
    public class WallDetailDimSelection : ISelectionFilter
    {
        #region ISelectionFilter 成员

        public bool AllowElement(Element elem)
        {
            DetailLine detailLine = elem as DetailLine;

            if (detailLine == null)
            {
                return false;
            }

            Element elementStyle = detailLine.LineStyle;

            //局部加强区标志线/全部加强区标志线
            if (elementStyle != null && (elementStyle.Name.Equals("局部加强区标志线")
                || elementStyle.Name.Equals("全部加强区标志线")))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Every reference passes, so only element picking is restricted.
        /// </summary>
        public bool AllowReference(Reference reference, XYZ position)
        {
            return true;
        }

        #endregion
    }
}
