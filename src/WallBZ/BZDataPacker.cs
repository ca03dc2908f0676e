/*
 * Holds two serializable data sets for edge-member design. The first holds the axial compression
 * ratio, the seismic parameters, the distribution bar spacing and the merge distance. The second
 * holds the calculation data, spacing, merge distance, member point, a constraint flag and opening
 * data. Plain auto-properties carry everything except the member point, which is kept inside a
 * NoneSerizeElementPacker field and reached through PtBZ.
 */
using System;
using System.Collections.Generic;

using HongYe.Revit;

using Autodesk.Revit;
using Autodesk.Revit.UI;
using Autodesk.Revit.DB;
using ApplicationServices = Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB.ExtensibleStorage;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.DB.Mechanical;

using CommonBase;
using CommonMethod;
using CommonBase.Method;
using HongYe.Controls;
using HYCodeBase.ObjectPersistentSuit;

namespace WallDesign.WallBZ
{
    /// <summary>
    /// 边缘构件的族实体序列化实体
    /// </summary>
    [Serializable]
    public class BZDataBaseData
    {
        #region 参数部分
        /// <summary>
        /// 轴压比
        /// </summary>
        public double AxialCompressionRatio { set; get; }

        /// <summary>
        /// 地震计算部分参数中的构件地震计算参数
        /// </summary>
        public ComponentCalSeismic ComponentCalSeismicData { set; get; }

        /// <summary>
        /// 地震计算部分参数中的区域地震计算参数
        /// </summary>
        public RegionSeismic RegionSeismicData { set; get; }

        /// <summary>
        /// 设计插入分布筋间距
        /// </summary>
        public double DistributionSteelSpace { set; get; }

        /// <summary>
        /// 可合并墩柱最大距离
        /// </summary>
        public double ShadeRegionMergeDis { set; get; }
        #endregion

    }

    /// <summary>
    /// 边缘构件设计计算数据集
    /// </summary>
    [Serializable]
    public class BZCalParaBaseData
    {
        #region 参数部分
        /// <summary>
        /// 边缘构件计算数据
        /// </summary>
        public BZNumber.WallCalData BZDataBase { get; set; }

        /// <summary>
        /// 设计插入分布筋间距
        /// </summary>
        public double DistributionSteelSpace { get; set; }

        /// <summary>
        /// 可合并墩柱最大距离
        /// </summary>
        public double ShadeRegionMergeDis { get; set; }

        /// <summary>
        /// 边缘构件点
        /// </summary>
        public XYZ PtBZ
        {
            // Every assignment replaces the wrapper with a new one built around the value.
            set { this.NptBZ = new NoneSerizeElementPacker<XYZ>(value); }
            // Reading goes through the wrapper's ThisValue; the field starts null, so PtBZ must be
            // set before it is read.
            get { return this.NptBZ.ThisValue; }
        }
        /// <summary>
        /// Only PtBZ reads or writes this field, so the stored point comes and goes through that
        /// property alone.
        /// </summary>
        private NoneSerizeElementPacker<XYZ> NptBZ;

        /// <summary>
        /// 勾选构造边缘构件是否是计算出来的 true就不是计算出来的
        /// </summary>
        public bool IsConstraint { set; get; }

        /// <summary>
        /// 支模孔数据列表
        /// </summary>
        public List<LinkElem.LinkOpeningData_BZ> LstOpeningData { set; get; }
        #endregion

    }
}
