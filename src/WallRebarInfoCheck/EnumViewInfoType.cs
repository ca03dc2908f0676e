using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;

namespace WallDesign.WallRebarInfoCheck
{
    /// <summary>
    /// Members take implicit values 0, 1, 2 in declaration order, so inserting or reordering them
    /// changes any stored number.
    /// </summary>
    public enum EnumViewInfoType
    {
        /// <summary>
        /// 剖面图
        /// </summary>
        EDetailViewInfo,
        /// <summary>
        /// 墙立面的图纸信息
        /// </summary>
        EViewLayoutInfo,
        /// <summary>
        /// 墙立面的图框信息
        /// </summary>
        EViewFrameInfo
    }
}
