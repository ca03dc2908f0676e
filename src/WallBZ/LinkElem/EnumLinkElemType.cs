using System;
using Autodesk.Revit.DB;

namespace WallDesign.WallBZ.LinkElem
{
    /// <summary>
    /// 关联对象的类型类型枚举
    /// </summary>
    [Serializable]
    public enum EnumLinkElemType
    {
        /// <summary>
        /// 普通的墙段
        /// </summary>
        ELinkWall,
        /// <summary>
        /// 结构柱
        /// </summary>
        ELinkColumn,
        /// <summary>
        /// 梁
        /// </summary>
        ELinkBeam,
        /// <summary>
        /// 开洞信息
        /// </summary>
        ELinkOpening
    }
}
