/*
 * Defines a column partition that can hold child partitions and rebuilds its shade outline by
 * walking their straight-length items. GetTypeColumnBZ creates a computing instance from the
 * elements and wraps it as the only child of a parent built from it. ReCalTypesBZ on the parent
 * finds a column child with usable shade items, sorts them and starts CalChildShadeRegion. That
 * recursive method appends outline curves to m_shadeRegion until it gets back to startPoint or
 * reaches its call limit. Afterwards, the no-shade loops are rebuilt from every child's stored
 * items.
 */
using Autodesk.Revit.DB;
using CommonMethod;
using HYRevitCode.XYZUtility;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using WallDesign.WallBZ.LinkElem;

namespace WallDesign.WallBZ.TypesBZ
{
    [Serializable]
    public partial class TypeColumnBZ : TypeOtherBZ
    {
        /// <summary>
        /// Marks the first outline point found in the recursive trace; reaching it again closes the
        /// loop. ReCalTypesBZ resets it before each trace.
        /// </summary>
        [XmlIgnore]
        private XYZ startPoint = null;

        /// <summary>
        /// BZPtLoc is taken from the location of the first column among the elements.
        /// </summary>
        public TypeColumnBZ(View view, List<LinkElemData_BZ> lstElemData):base(view, lstElemData)
        {
            LinkColumnData_BZ stBasicData = lstElemData.Cast<LinkElemData_BZ>()
                                            .Where(b => b is LinkColumnData_BZ)
                                            .Select(b => b as LinkColumnData_BZ).FirstOrNull();
            BZPtLoc = stBasicData.ColumnLoc;
        }

        public TypeColumnBZ(TypeOtherBZ bzData) : base(bzData)
        {
        }

        public TypeColumnBZ(TypesBaseBZ bzData) : base(bzData)
        {
            LstTypesBZData = new List<TypesBaseBZ>();
        }

        /// <summary>
        /// The parent copied from the computing instance holds that instance in LstTypesBZData,
        /// which is where ReCalTypesBZ looks for data.
        /// </summary>
        public static TypeColumnBZ GetTypeColumnBZ(View view, List<LinkElemData_BZ> lstElemData)
        {
            TypeColumnBZ typeColumnBZ = new TypeColumnBZ(view, lstElemData);
            // The cast selects the TypeOtherBZ constructor overload.
            TypeColumnBZ typeColumnBZSelf = new TypeColumnBZ((TypeOtherBZ)typeColumnBZ);
            typeColumnBZSelf.LstTypesBZData = new List<TypesBaseBZ> { typeColumnBZ };
            return typeColumnBZSelf;
        }

        public TypeColumnBZ() : base()
        {

        }

        /// <summary>
        /// 重新计算TypeColumnBZ的分区数据
        /// </summary>
        public override void ReCalTypesBZ()
        {
            //从子项中找到真正有遮挡信息的子项
            TypesBaseBZ TypesBaseBZ_0 = null;
            // The child that gets traced is the first TypeColumnBZ child with at least one shade
            // item that is not IsInclude. The inner break only leaves the item loop, so the outer
            // check is what ends the search.
            foreach (var item in LstTypesBZData)
            {
                if (item is TypeColumnBZ)
                {
                    foreach (var item2 in item.LstShadeRegionBZZhiChangData)
                    {
                        if (item2.ZhiChangRelation != EnumZhiChangRelation.IsInclude)
                        {
                            TypesBaseBZ_0 = item;
                            break;
                        }
                    }
                    if (TypesBaseBZ_0 != null)
                    {
                        break;
                    }
                }
            }
            // Without such a child, the first non-null ShadeRegionCL of a column child is copied;
            // if there is none, m_shadeRegion stays as it was.
            if (TypesBaseBZ_0 == null)
            {
                //没有有效子项时，直接取子项已有的遮挡区域
                foreach (var item in LstTypesBZData)
                {
                    if (item is TypeColumnBZ && item.ShadeRegionCL != null)
                    {
                        m_shadeRegion = item.ShadeRegionCL;
                        break;
                    }
                }
            }
            else
            {
                // Items are sorted so the recursion starts from the first item in that order.
                var lstSortZhiChangData = MultiEdgeIntersectRegion.SortZhiChangData(m_view, TypesBaseBZ_0.LstShadeRegionBZZhiChangData, null, null);
                //遍历子项求解区域
                XYZ firstBoffsetV = lstSortZhiChangData[0].VeZhiChang.CrossProduct(m_view.ViewDirection.Negate());
                // startPoint is cleared before each trace, because a point left from an earlier
                // trace would close this loop at the wrong place.
                startPoint = null;
                CalChildShadeRegion(TypesBaseBZ_0, lstSortZhiChangData[0], firstBoffsetV, null, true, 1);
            }
            // No-shade loops are rebuilt from the stored items of every child, of whatever type.
            m_lstNoShadeRegion = new List<CurveLoop>();
            //生成不遮挡区域
            foreach (var item in LstTypesBZData)
            {
                foreach (var item2 in item.LstNoShadeRegionBZZhiChangData)
                {
                    m_lstNoShadeRegion.Add(CreateCvLoop(item2));
                }
            }
        }


        /// <summary>
        /// 递归计算子项遮挡区域
        /// </summary>
        /// <param name="typesBaseBZ"> 当前分区，用来求交的 </param>
        /// <param name="stZhiChangData"> 当前子项</param>
        /// <param name="mainOffsetV"> 当前偏置方向</param>
        /// <param name="lastPt"> 上一个交点</param>
        private void CalChildShadeRegion(TypesBaseBZ typesBaseBZ, BZZhiChangData stZhiChangData, XYZ mainOffsetV, XYZ lastPt, bool isWall = true, int count = 1)
        {
            //计算距离最近的子项
            TypesBaseBZ childTypesBaseBZ = null;
            // GetMinstDisZhiChangData supplies the next item, its partition and a first-item flag.
            // Each call adds the outline between the current item and that next item, then
            // recurses with the next item, the negated offset and the last outline point.
            BZZhiChangData childZhiChangData = null;
            //nextOffsetV偏置方向，参与下一个子项的计算
            bool isFirst = GetMinstDisZhiChangData(stZhiChangData, typesBaseBZ, isWall, mainOffsetV, ref childTypesBaseBZ, ref childZhiChangData);
            // The default next offset is the next item's direction crossed with the view
            // direction. When isFirst is set it is replaced by the current offset and no curves
            // are added.
            XYZ nextOffsetV = childZhiChangData.VeZhiChang.CrossProduct(m_view.ViewDirection);
            if (childTypesBaseBZ is TypeColumnBZ)
            {
                if (isFirst)
                {
                    nextOffsetV = mainOffsetV;
                }
                else
                {
                    //最近点是列柱分区，则利用柱子边界的交点来求
                    var stZhuBZData = ((childTypesBaseBZ as TypeColumnBZ).LstElemData).Cast<LinkElemData_BZ>()
                                                      .Where(b => b is LinkColumnData_BZ)
                                                      .Select(b => b as LinkColumnData_BZ).FirstOrNull();
                    // Around a column, the piece starts at the current item's crossing on its
                    // negated side and is joined from lastPt. Meeting startPoint again closes the
                    // loop and ends the recursion.
                    BZZhiChangData preZhiChangData = stZhiChangData;
                    XYZ preOffsetV = preZhiChangData.VeZhiChang.CrossProduct(m_view.ViewDirection);
                    preZhiChangData.ProjectLine(preOffsetV.Negate(), false);
                    XYZ intersect2Bef = stZhuBZData.GetIntersectPt(preZhiChangData, preOffsetV.Negate());
                    if (intersect2Bef == null)
                        return;
                    intersect2Bef = CommonMethod.XYZUtils.SetPointZValue(intersect2Bef, m_view.Origin.Z);

                    if (lastPt != null)
                        AddLineToRegion(ref m_shadeRegion, lastPt, intersect2Bef);
                    if (startPoint != null && HYRevitCode.XYZUtility.XYZUtilityMethod.IsEqual(startPoint, intersect2Bef))
                    {
                        return;
                    }
                    if (startPoint == null)
                    {
                        startPoint = intersect2Bef;
                    }

                    BZZhiChangData nextZhiChangData = childZhiChangData;
                    XYZ childOffsetV = nextZhiChangData.VeZhiChang.CrossProduct(m_view.ViewDirection);
                    nextZhiChangData.ProjectLine(childOffsetV, false);
                    XYZ intersect2Aft = stZhuBZData.GetIntersectPt(nextZhiChangData, childOffsetV);
                    if (intersect2Aft == null)
                        return;
                    intersect2Aft = CommonMethod.XYZUtils.SetPointZValue(intersect2Aft, m_view.Origin.Z);
                    bool isSameWall = preZhiChangData.Equals(nextZhiChangData);
                    var cutLines = stZhuBZData.GetCutLines(intersect2Bef, intersect2Aft, preOffsetV.Negate(), childOffsetV.Negate(), isSameWall);
                    AddToRegion(ref m_shadeRegion, cutLines);

                    // For Intersect, the outline continues from the next item's crossing. For
                    // IsIncludeByColumn, column edges run across to the item's other side without
                    // moving lastPt. Otherwise, the next item's end cap is added and the outline
                    // continues from its far side.
                    if (nextZhiChangData.ZhiChangRelation == EnumZhiChangRelation.Intersect)
                    {
                        lastPt = intersect2Aft;
                    }
                    else if (nextZhiChangData.ZhiChangRelation == EnumZhiChangRelation.IsIncludeByColumn)
                    {
                        XYZ intersect2Aft_2 = stZhuBZData.GetIntersectPt(nextZhiChangData, childOffsetV.Negate());
                        if (intersect2Aft_2 == null)
                            return;
                        intersect2Aft_2 = CommonMethod.XYZUtils.SetPointZValue(intersect2Aft_2, m_view.Origin.Z);
                        var cutLines_1 = stZhuBZData.GetCutLines(intersect2Aft, intersect2Aft_2, childOffsetV.Negate(), childOffsetV, false);
                        AddToRegion(ref m_shadeRegion, cutLines_1);
                    }
                    else
                    {
                        //直长端点向两侧投影到子项边界
                        var intersect2pt_1 = nextZhiChangData.BZPoint + nextZhiChangData.VeZhiChang * nextZhiChangData.LengthZhiChang;
                        XYZ intersect2Bef_1 = MultiEdgeIntersectRegion.GetProject2ZhiChangEdge(nextZhiChangData, intersect2pt_1, childOffsetV.Negate());
                        XYZ intersect2Aft_1 = MultiEdgeIntersectRegion.GetProject2ZhiChangEdge(nextZhiChangData, intersect2pt_1, childOffsetV);
                        intersect2Aft_1 = CommonMethod.XYZUtils.SetPointZValue(intersect2Aft_1, m_view.Origin.Z);
                        intersect2Bef_1 = CommonMethod.XYZUtils.SetPointZValue(intersect2Bef_1, m_view.Origin.Z);

                        AddLineToRegion(ref m_shadeRegion, intersect2Aft, intersect2Aft_1);
                        AddLineToRegion(ref m_shadeRegion, intersect2Aft_1, intersect2Bef_1);

                        lastPt = intersect2Bef_1;
                    }
                }
            }
            else if (isFirst)
            {
                nextOffsetV = mainOffsetV;
            }
            else
            {
                //计算交点
                XYZ intersect_1 = MultiEdgeIntersectRegion.GetIntersectPt(stZhiChangData, mainOffsetV, childZhiChangData, nextOffsetV);
                //如果为空执行正交投影
                if (intersect_1 == null)
                {
                    intersect_1 = MultiEdgeIntersectRegion.GetProject2ZhiChangEdge(stZhiChangData, stZhiChangData.BZPoint, mainOffsetV);
                }
                intersect_1 = CommonMethod.XYZUtils.GetProjectPt2View(intersect_1, m_view);
                if (startPoint == null)
                {
                    startPoint = intersect_1;
                }
                if (lastPt != null)
                    AddLineToRegion(ref m_shadeRegion, lastPt, intersect_1);

                // The loop ends when a later point comes back to startPoint, and the lastPt check
                // stops the very first point from ending it at once.
                if (lastPt != null && HYRevitCode.XYZUtility.XYZUtilityMethod.IsEqual(intersect_1, startPoint))
                {
                    return;
                }

                // Intersecting relations continue from this point. Other relations get an end cap
                // built from the child partition's BZPtLoc along the child's length.
                if (childZhiChangData.ZhiChangRelation == EnumZhiChangRelation.Intersect || childZhiChangData.ZhiChangRelation == EnumZhiChangRelation.IsInclude_Intersect)
                {
                    lastPt = intersect_1;
                }
                else
                {
                    //计算子项最远点位置
                    XYZ intersect2pt = childTypesBaseBZ.BZPtLoc + childZhiChangData.VeZhiChang * childZhiChangData.LengthZhiChang;
                    intersect2pt = CommonMethod.XYZUtils.GetProjectPt2View(intersect2pt, m_view);
                    XYZ intersect2Aft = MultiEdgeIntersectRegion.GetProject2ZhiChangEdge(childZhiChangData, intersect2pt, nextOffsetV);
                    XYZ intersect2Bef = MultiEdgeIntersectRegion.GetProject2ZhiChangEdge(childZhiChangData, intersect2pt, nextOffsetV.Negate());
                    intersect2Aft = CommonMethod.XYZUtils.GetProjectPt2View(intersect2Aft, m_view);
                    intersect2Bef = CommonMethod.XYZUtils.GetProjectPt2View(intersect2Bef, m_view);

                    AddLineToRegion(ref m_shadeRegion, intersect_1, intersect2Aft);
                    AddLineToRegion(ref m_shadeRegion, intersect2Aft, intersect2Bef);
                    lastPt = intersect2Bef;

                    // The next search runs in the current partition instead of the child's.
                    childTypesBaseBZ = typesBaseBZ;
                }
            }

            //无论哪种情况都做相同迭代
            if (count > 10)
            {
                return;
            }
            count++;
            CalChildShadeRegion(childTypesBaseBZ, childZhiChangData, nextOffsetV.Negate(), lastPt, !isFirst, count);
        }

        /// <summary>
        /// Crosses the two walls' unbounded lines, and parallel lines give false. Otherwise
        /// lineIntersectPt receives the crossing, and the result tells whether that crossing lies
        /// inside the column.
        /// </summary>
        private bool IsCrossParalToCor(LinkWallData_BZ item, LinkWallData_BZ otherItem, LinkColumnData_BZ linkColumnData_BZ, ref XYZ lineIntersectPt)
        {
            XYZ startPt = item.WallPath.GetEndPoint(0);

            Line line1 = Line.CreateUnbound(startPt, (item.WallPath as Line).Direction);
            Line line2 = Line.CreateUnbound(otherItem.WallPath.GetEndPoint(0), (otherItem.WallPath as Line).Direction);
            IntersectionResultArray resultArray = null;
            line1.Intersect(line2, out resultArray);
            if (resultArray == null || resultArray.Size == 0)
            {
                return false;
            }
            lineIntersectPt = resultArray[0].XYZPoint;

            return linkColumnData_BZ.IsPtInElem(lineIntersectPt);
        }

    }
}
