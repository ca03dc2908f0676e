using System;

namespace WallDesign.WallBZ.TypesBZ
{
    /// <summary>
    /// 边缘构件类型枚举类
    /// </summary>
    [Serializable]
    public enum EnumBZType
    {
        /// <summary>
        /// 一字形
        /// </summary>
        EBZOneType=1,
        /// <summary>
        /// L形
        /// </summary>
        EBZLType=2,
        /// <summary>
        /// T形
        /// </summary>
        EBZTType=3,

        /// <summary>
        /// 十字形
        /// </summary>
        EBZTenType = 4,

        /// <summary>
        /// 锤子形
        /// </summary>
        EBZHammerType =5,
        /// <summary>
        /// 弓形
        /// </summary>
        EBZBiShouType =6,

        /// <summary>
        /// 存在锤形的L形
        /// </summary>
        EBZLHammerType = 7,

        /// <summary>
        /// 存在锤形的T形
        /// </summary>
        EBZTHammerType = 8,

        /// <summary>
        /// 弓形存在锤子
        /// </summary>
        EBZBiShouHammerType = 9,

        /// <summary>
        /// 开洞外类型
        /// </summary>
        EBZOther = 10,


        /// <summary>
        /// 稍后后补的类型
        /// </summary>
        EUnKnown = 11
    }

    /// <summary>
    /// 边缘构件单一异常情况类型枚举类
    /// </summary>
    [Serializable]
    public enum EnumOneTypeBZ
    {
        /// <summary>
        /// 开洞情况导致的生成异常
        /// </summary>
        EBZOpening = 1,

        /// <summary>
        /// 洞口是否为一字形墙段的端点
        /// </summary>
        EBZWallEnd=2,

        /// <summary>
        /// 当前墙段的找到的连接对方墙均是梁
        /// </summary>
        EBZConnectBeam=3
    }
    /// <summary>
    /// 边缘构件锤子是否为值班出图情况的关系
    /// </summary>
    [Serializable]
    public enum EnumZhiChangRelation
    {
        /// <summary>
        /// 包含关系
        /// </summary>
        IsInclude = 1,
        /// <summary>
        /// 相交关系
        /// </summary>
        Intersect = 2,

        /// <summary>
        /// 包含相交
        /// </summary>
        IsInclude_Intersect = 4,
        /// <summary>
        /// 单独
        /// </summary>
        Alone = 8 ,

        /// <summary>
        /// 当前墙是要被包含的锤子类型
        /// </summary>
        IsIncludeByColumn=16,


        /// <summary>
        /// 沿着
        /// </summary>
        Along_Intersect=32,
    }

}
