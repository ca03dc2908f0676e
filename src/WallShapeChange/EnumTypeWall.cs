using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace WallDesign.WallShapeChange
{
    /// <summary>
    /// Values are implicit from 0, so EnumOneTypeWall is 0 and EnumKnown is 7. Adding a member
    /// before EnumKnown renumbers it and every member after the insertion point.
    /// </summary>
    public enum EnumTypeWall
    {
        /// <summary>
        /// 一字型墙
        /// </summary>
        EnumOneTypeWall,
        /// <summary>
        /// L形墙
        /// </summary>
        EnumLTypeWall,

        /// <summary>
        /// T形墙
        /// </summary>
        EnumTTypeWall,

        /// <summary>
        /// 十字型墙
        /// </summary>
        EnumTenTypeWall,

        /// <summary>
        /// F形墙
        /// </summary>
        EnumFTypeWall,

        EnumSFTypeWall,

        EnumZTypeWall,

        EnumRaftShearWall,

        /// <summary>
        /// 未知墙类型
        /// </summary>
        EnumKnown
    }
}
