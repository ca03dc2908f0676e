/*
 * Computes a shaded region, and under the constraint flag extra no-shade strips, around the point
 * PtBZ for the linked walls in LstElemData, as seen in the view. CalTypesBZ runs the base
 * calculation first. It then takes the two-wall corner path when exactly two elements meet at
 * their ends, and otherwise takes an angular sweep that steps from wall to wall. Each strip length
 * comes from GetBZShadeRegionLength and is adjusted by CheckZhiChangData. It is recorded in
 * LstShadeRegionBZZhiChangData, and its edges are appended to m_shadeRegion. Extra strips go to
 * LstNoShadeRegionBZZhiChangData and m_lstNoShadeRegion, and the draw overrides hand both regions
 * to the base class.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using HYCodeBase.Math;
using Line = Autodesk.Revit.DB.Line;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using WallDesign.WallBZ.LinkElem;
namespace WallDesign.WallBZ.TypesBZ
{
    /// <summary>
    /// 其它布置原则 
    /// 包括(图层家族实例、模型线)
    /// </summary>
    [Serializable]
    [XmlInclude(typeof(TypeOtherBZ))]
    public class TypeOtherBZ : TypesBaseBZ
    {
        public TypeOtherBZ(Autodesk.Revit.DB.View view, List<LinkElemData_BZ> lstElemData)
            : base(view, lstElemData)
        {
        }

        public TypeOtherBZ(TypeOtherBZ bzData)
            : base(bzData)
        {
        }
        public TypeOtherBZ(TypesBaseBZ bzData) :base(bzData)
        {
            // This runs after the base copy constructor, so any LstTypesBZData that the base
            // constructor set is replaced by an empty list.
            List<TypesBaseBZ>lstBaseData = new List<TypesBaseBZ>();
            this.LstTypesBZData = lstBaseData;
        }

        /// <summary>
        /// XmlSerializer needs a public parameterless constructor to rebuild this type, which is
        /// also listed in XmlInclude.
        /// </summary>
        public TypeOtherBZ()
        {
        }

        public override void CalTypesBZ(BZCalParaBaseData paraData)
        {
            // The flag is stored on the instance before anything else, so it matches paraData
            // during the base call and in the strip records created below.
            this.IsConstraint = paraData.IsConstraint;
            //1.计算阴影区域
            base.CalTypesBZ(paraData);
            //2.计算不遮挡区域
            if (LstElemData.Count == 2)
            {
                // The corner path is used only for exactly two elements that IsEndIntersectBZ
                // accepts. Any other count, including one or three walls, goes through the sweep.
                if (IsEndIntersectBZ(paraData))
                {
                    CalEndIntersectPlaceWallType(paraData);
                }
                else
                {
                    CalMiddleIntersectPlaceWallType(paraData);
                }
            }
            else
            {
                CalMiddleIntersectPlaceWallType(paraData);
            }
            
        }

  
   
        /// <summary>
        /// 交点位置->模型线
        /// </summary>
        /// <param name="paraData"></param>
        private void CalMiddleIntersectPlaceWallType(BZCalParaBaseData paraData)
        {
            //一.计算与墙面相垂直的线条阴影区域

            LinkWallData_BZ curWallData = LstElemData[0] as LinkWallData_BZ;
            // Holds the sum of the plane angles turned so far. The sweep stops once this sum
            // reaches a full turn of 2π radians.
            double dAngle = 0;
            // This is null only on the first pass. After that it carries the direction of the wall
            // found last, so each step turns onward from there.
            XYZ ve = null;
            while (true)
            {
                if (null == ve)
                {
                    // The starting direction comes from the first element, paired with the local
                    // wall variable.
                    ve = MultiEdgeIntersectRegion.GetVeWallToNePt(curWallData, paraData.PtBZ);
                }
                
                // Crossing with the view direction gives the in-plane perpendicular to ve, which
                // runs along the current wall's face.
                XYZ veLineW = ve.CrossProduct(m_view.ViewDirection);
                //1.寻找最近的墙线
                XYZ veIntersectWall = null;
                double dAngleMin = 0d;
                // Returns the wall with the smallest nonzero turn from ve and writes that angle
                // and the wall's direction through the ref arguments. If no wall is found, the
                // sweep returns and keeps the edges already added.
                LinkWallData_BZ minDistanceWallData =
                    GetMinstDisWallData(curWallData, paraData, ve, ref dAngleMin, ref veIntersectWall);
                if (null == minDistanceWallData || null == veIntersectWall) return;
                XYZ veW2 = veIntersectWall.CrossProduct(m_view.ViewDirection);
                ve = veIntersectWall;
                //2.计算指长
                double dHeightZhiChang = GetBZShadeRegionLength(paraData, minDistanceWallData, veIntersectWall);
                // An infinite length ends the whole sweep, not just this step.
                if (double.IsInfinity(dHeightZhiChang)) return;
                BZZhiChangData bzZhiChang = new BZZhiChangData()
                {
                    BZPoint = paraData.PtBZ,
                    LengthZhiChang = dHeightZhiChang,
                    VeZhiChang = veIntersectWall,
                    CurWallData = minDistanceWallData,
                    IsConstraint =  paraData.IsConstraint,
                    IsShadeRegion = true
                };
                // Only the length adjusted through ref is used here. The bool result is ignored,
                // so the shade record is kept whether or not the check passes.
                CheckZhiChangData(ref bzZhiChang, paraData);
                dHeightZhiChang = bzZhiChang.LengthZhiChang;
                this.LstShadeRegionBZZhiChangData.Add(bzZhiChang);
                //查找交点
                XYZ xyBegin = MultiEdgeIntersectRegion.GetIntersectPt(curWallData, veLineW.Negate(), minDistanceWallData, veW2);
                // If the two wall edges give no intersection, the begin corner falls back to
                // projecting PtBZ onto the current wall's edge.
                if (null == xyBegin) xyBegin = MultiEdgeIntersectRegion.GetProject2WallEdgePt(curWallData, paraData.PtBZ, veLineW.Negate());
                //3.计算另一个面上的
                XYZ veIntersectWallNext =null;
                double dAngleNext = 0;
                // A second lookup, started from the wall just found, gives the following wall so
                // the far corner of this step can be located.
                LinkWallData_BZ nextMinDistanceWallData = GetMinstDisWallData(minDistanceWallData, paraData, veIntersectWall, ref dAngleNext, ref veIntersectWallNext);
                XYZ veintersectWallNextW = veIntersectWallNext.CrossProduct(m_view.ViewDirection);
                XYZ xyEnd = MultiEdgeIntersectRegion.GetIntersectPt(minDistanceWallData, veW2.Negate(),
                    nextMinDistanceWallData, veintersectWallNextW);
                if (null == xyEnd) xyEnd = MultiEdgeIntersectRegion.GetProject2WallEdgePt(minDistanceWallData, paraData.PtBZ, veintersectWallNextW);
                // This is the tip of the strip. For example, with PtBZ (0,0,0), direction (1,0,0)
                // and length 2, xyMid is (2,0,0); it is then projected onto both edges of the wall
                // to get the two ends of the strip's far side.
                XYZ xyMid = paraData.PtBZ + veIntersectWall * dHeightZhiChang;
                XYZ xyMid1 = MultiEdgeIntersectRegion.GetProject2WallEdgePt(minDistanceWallData, xyMid, veW2);
                XYZ xyMid2 = MultiEdgeIntersectRegion.GetProject2WallEdgePt(minDistanceWallData, xyMid, veW2.Negate());
                //绘制阴影区域
                AddLineToRegion(ref m_shadeRegion, xyBegin, xyMid1);
                AddLineToRegion(ref m_shadeRegion, xyMid1, xyMid2);
                AddLineToRegion(ref m_shadeRegion, xyMid2, xyEnd);
                // Advances the sweep so the next step searches from this wall.
                curWallData = minDistanceWallData;
                //计算不需遮挡的线条
                if (paraData.IsConstraint)
                {
                    // The last argument is false in the sweep, while the corner path passes the
                    // negated JudgeWindWall result.
                    double dHeightZhiChangNoShadeRegion = GetBZNoShadeRegionLength(paraData, minDistanceWallData,
                        veIntersectWall, false);
                    //无阴影区域
                    if (dHeightZhiChangNoShadeRegion.Lessthan_Or_Equal(dHeightZhiChang))
                    {
                        dAngle += dAngleMin;
                        if (6.283185307179586.Lessthan_Or_Equal(dAngle)) break;
                        continue;
                    }

                    // The extra strip covers only the excess. For example, a no-shade length of 5
                    // and a shade length of 3 give 2, measured from the midpoint of the shaded
                    // strip's far side.
                    double dHeightZhiChangNew = dHeightZhiChangNoShadeRegion - dHeightZhiChang;
                    BZZhiChangData bzZhiChangNew = new BZZhiChangData()
                    {
                        BZPoint = (xyMid1 + xyMid2) / 2,
                        LengthZhiChang = dHeightZhiChangNew,
                        VeZhiChang = veIntersectWall,
                        CurWallData = minDistanceWallData,
                        IsConstraint = paraData.IsConstraint,
                        IsShadeRegion = false
                    };

                    // Here a failed check drops the extra strip. Before moving on, the sweep stops
                    // only if dAngle equals 2π within the IsEqual tolerance.
                    if (!CheckZhiChangData(ref bzZhiChangNew, paraData))
                    {
                        dAngle += dAngleMin;
                        if (6.283185307179586.IsEqual(dAngle)) break;
                        continue;
                    }
                    dHeightZhiChangNew = bzZhiChangNew.LengthZhiChang;
                    this.LstNoShadeRegionBZZhiChangData.Add(bzZhiChangNew);
                    m_lstNoShadeRegion.Add(CreateCvLoop(bzZhiChangNew));


                }
                // Each step adds its turn once. For four walls at right angles, every step adds
                // π/2, and after four steps the sum equals 2π and the loop ends.
                dAngle += dAngleMin;
                if (6.283185307179586.IsEqual(dAngle))break;
               
            }

        }

        /// <summary>
        /// 计算阴影区域和不要区域(两个面相交)
        /// 计算阴影边界 不要阴影边界
        /// 注意IsConstraint 主要为外部修饰
        /// 使用规则：有IsConstraint就没有没有修饰 没有IsConstraint才有修饰 
        /// </summary>
        /// <param name="paraData"></param>
        private void CalEndIntersectPlaceWallType(BZCalParaBaseData paraData)
        {
            //一.计算与墙面相垂直的线条阴影区域
            LinkWallData_BZ wData_Begin = LstElemData[0] as LinkWallData_BZ;
            // In this path the first two elements are the walls that meet.
            LinkWallData_BZ wData_End = LstElemData[1] as LinkWallData_BZ;

            XYZ veBegin = MultiEdgeIntersectRegion.GetVeWallToNePt(wData_Begin, paraData.PtBZ);
            // This is the in-plane line direction of the first wall, used to project onto its
            // edges and to intersect them with the second wall's edges.
            XYZ veLineW = veBegin.CrossProduct(m_view.ViewDirection);

            //2.计算指长
            double dHeightZhiChang = GetBZShadeRegionLength(paraData, wData_Begin, veBegin);
            if (double.IsInfinity(dHeightZhiChang)) return;
            BZZhiChangData bzZhiChang = new BZZhiChangData()
            {
                BZPoint = paraData.PtBZ,
                LengthZhiChang = dHeightZhiChang,
                VeZhiChang = veBegin,
                CurWallData = wData_Begin,
                IsConstraint =  paraData.IsConstraint,
                IsShadeRegion = true
            };

            CheckZhiChangData(ref bzZhiChang, paraData);
            dHeightZhiChang = bzZhiChang.LengthZhiChang;
            this.LstShadeRegionBZZhiChangData.Add(bzZhiChang);
            // The far side of the first wall's strip lies at the adjusted length from PtBZ,
            // projected onto both of that wall's edges.
            XYZ ptMid = paraData.PtBZ + veBegin * dHeightZhiChang;
            XYZ ptMid1 = MultiEdgeIntersectRegion.GetProject2WallEdgePt(wData_Begin, ptMid, veLineW);
            XYZ ptMid2 = MultiEdgeIntersectRegion.GetProject2WallEdgePt(wData_Begin, ptMid, veLineW.Negate());
            XYZ veEnd = MultiEdgeIntersectRegion.GetVeWallToNePt(wData_End, paraData.PtBZ);
            double dHeightZhiChangNext = GetBZShadeRegionLength(paraData, wData_End, veEnd);
            // Returning here keeps the first wall's shade record, but no boundary edges have been
            // added yet.
            if (double.IsInfinity(dHeightZhiChangNext)) return;
            BZZhiChangData bzZhiChangNext = new BZZhiChangData()
            {
                BZPoint = paraData.PtBZ,
                LengthZhiChang = dHeightZhiChangNext,
                VeZhiChang = veEnd,
                CurWallData = wData_End,
                IsConstraint = paraData.IsConstraint,
                IsShadeRegion = true
            };

            CheckZhiChangData(ref bzZhiChangNext, paraData);
            dHeightZhiChangNext = bzZhiChangNext.LengthZhiChang;
            this.LstShadeRegionBZZhiChangData.Add(bzZhiChangNext);
            XYZ veEndW = veEnd.CrossProduct(m_view.ViewDirection);
            XYZ ptMid1_Next = paraData.PtBZ + veEnd * dHeightZhiChangNext;
            XYZ ptMid2_Next = MultiEdgeIntersectRegion.GetProject2WallEdgePt(wData_End, ptMid1_Next, veEndW);
            XYZ ptMid3_Next = MultiEdgeIntersectRegion.GetProject2WallEdgePt(wData_End, ptMid1_Next, veEndW.Negate());

            //获取交点
            XYZ ptBegin = MultiEdgeIntersectRegion.GetIntersectPt(wData_Begin, veLineW, wData_End, veEndW.Negate());
            XYZ ptEnd = MultiEdgeIntersectRegion.GetIntersectPt(wData_Begin, veLineW.Negate(), wData_End, veEndW);
            // The six edges form one closed loop: begin corner, the first wall's far side, end
            // corner, the second wall's far side, and back to the begin corner.
            AddLineToRegion(ref m_shadeRegion, ptBegin, ptMid1);
            AddLineToRegion(ref m_shadeRegion, ptMid1, ptMid2);
            AddLineToRegion(ref m_shadeRegion, ptMid2, ptEnd);
            AddLineToRegion(ref m_shadeRegion, ptEnd, ptMid2_Next);
            AddLineToRegion(ref m_shadeRegion, ptMid2_Next, ptMid3_Next);
            AddLineToRegion(ref m_shadeRegion, ptMid3_Next, ptBegin);

            //不显示修饰
            if (paraData.IsConstraint)
            {
                bool isExist = false;
                // JudgeWindWall is called once per wall with the other wall second, and its
                // negated result selects the mode of GetBZNoShadeRegionLength for that wall.
                bool isWindWall = JudgeWindWall(wData_Begin, wData_End, ref isExist);
                double dHeightZhiChangBeginNew = GetBZNoShadeRegionLength(paraData, wData_Begin, veBegin, !isWindWall);
                // An extra strip is made only when the no-shade length is strictly longer. For
                // example, 4.5 against 3 gives a 1.5 strip starting at the midpoint of the far
                // side.
                if (dHeightZhiChang.LessThan(dHeightZhiChangBeginNew))
                {
                    double dDiffValue = dHeightZhiChangBeginNew - dHeightZhiChang;
                    XYZ BeginMid = (ptMid1 + ptMid2) / 2;
                    BZZhiChangData bzZhiChangBeginNew = new BZZhiChangData()
                    {
                        BZPoint = BeginMid,
                        LengthZhiChang = dDiffValue,
                        VeZhiChang = veBegin,
                        CurWallData = wData_Begin,
                        IsConstraint =   paraData.IsConstraint,
                        IsShadeRegion = false
                    };

                    // The extra strip is recorded and turned into a curve loop only if the check
                    // accepts it, using the length it may have adjusted.
                    if (CheckZhiChangData(ref bzZhiChangBeginNew, paraData))
                    {
                        dDiffValue = bzZhiChangBeginNew.LengthZhiChang;
                        this.LstNoShadeRegionBZZhiChangData.Add(bzZhiChangBeginNew);
                        m_lstNoShadeRegion.Add(CreateCvLoop(bzZhiChangBeginNew));
                    }
                }
                isWindWall = JudgeWindWall(wData_End, wData_Begin, ref isExist);
                double dHeightZhiChangEnd = GetBZNoShadeRegionLength(paraData, wData_End, veEnd, !isWindWall);
                if (dHeightZhiChangNext.LessThan(dHeightZhiChangEnd))
                {
                    double dDiffValue = dHeightZhiChangEnd - dHeightZhiChangNext;
                    XYZ EndMid = (ptMid2_Next + ptMid3_Next) / 2;
                    BZZhiChangData bzZhiChangEndNew = new BZZhiChangData()
                    {
                        BZPoint = EndMid,
                        LengthZhiChang = dDiffValue,
                        VeZhiChang = veEnd,
                        CurWallData = wData_End,
                        IsConstraint =   paraData.IsConstraint,
                        IsShadeRegion = false
                    };
                    if (CheckZhiChangData(ref bzZhiChangEndNew, paraData))
                    {
                        dDiffValue = bzZhiChangEndNew.LengthZhiChang;
                        this.LstNoShadeRegionBZZhiChangData.Add(bzZhiChangEndNew);
                        m_lstNoShadeRegion.Add(CreateCvLoop(bzZhiChangEndNew));
                    }
                }

            }

        }


        /// <summary>
        /// 获取距离最近的墙面数据
        /// </summary>
        /// <param name="wallData"></param>
        /// <param name="paraData"></param>
        /// <param name="ve"></param>
        /// <param name="dAngle"></param>
        /// <param name="lstIntersectElemData"></param>
        /// <returns></returns>
        protected LinkWallData_BZ GetMinstDisWallData(LinkWallData_BZ wallData, BZCalParaBaseData paraData, XYZ ve,     ref double dAngle,ref XYZ veIntersectWallData,List<LinkElemData_BZ> lstIntersectElemData = null)
        {
            LinkWallData_BZ nextWallData = null;
            // The search is by angle, not distance: the value kept is the smallest turn from ve
            // about the view direction. AngleOnPlaneTo gives this turn in the range 0 to below 2π.
            double dDiataceLength = double.MaxValue;
            foreach (LinkWallData_BZ VARIABLE in LstElemData)
            {
                // When wallData is null, no candidate is considered and null is returned.
                if (null != wallData)//最开始的墙面需要特殊剔除掉
                {
                    //1.判断墙面的两个端点处与墙相交
                    if (IsEndPtInBZ(VARIABLE, paraData.PtBZ))
                    {
                        XYZ temp = MultiEdgeIntersectRegion.GetVeWallToNePt(VARIABLE, paraData.PtBZ);
                        double dLengthTemp = ve.AngleOnPlaneTo(temp, m_view.ViewDirection);
                        if(dLengthTemp.IsEqual(0)) continue;
                        // Strict less-than keeps the first wall found when two turns are equal.
                        if (dLengthTemp.LessThan(dDiataceLength))
                        {
                            nextWallData = VARIABLE;
                            veIntersectWallData = temp;
                            dAngle = dLengthTemp;
                            dDiataceLength = dLengthTemp;
                        }
                    }
                    else
                    {
                        // For a wall that passes through the point, both opposite directions are
                        // tried, so either half of the wall can be the next step.
                        XYZ temp = MultiEdgeIntersectRegion.GetVeWallToNePt(VARIABLE, paraData.PtBZ);
                        double dLengthTemp = ve.AngleOnPlaneTo(temp, m_view.ViewDirection);
                        if (!dLengthTemp.IsEqual(0)&&dLengthTemp.LessThan(dDiataceLength))
                        {
                            nextWallData = VARIABLE;
                            veIntersectWallData = temp;
                            dAngle = dLengthTemp;
                            dDiataceLength = dLengthTemp;
                        }
                        temp = temp.Negate();
                        dLengthTemp = ve.AngleOnPlaneTo(temp, m_view.ViewDirection);
                        if (!dLengthTemp.IsEqual(0)&&dLengthTemp.LessThan(dDiataceLength))
                        {
                            nextWallData = VARIABLE;
                            veIntersectWallData = temp;
                            dAngle = dLengthTemp;
                            dDiataceLength = dLengthTemp;
                            
                        }
                    }
                }
            }
            // When this is null, the ref outputs keep the values the caller passed in.
            return nextWallData;
        }

        /// <summary>
        /// Drawing adds nothing here; it uses the region built by CalTypesBZ through the base
        /// implementation.
        /// </summary>
        public override Autodesk.Revit.DB.Element DrawShadeRegion(Autodesk.Revit.DB.ElementId filledRegionTypeId)
        {
            return base.DrawShadeRegion(filledRegionTypeId);
        }

        public override List<Autodesk.Revit.DB.Element> DrawNoShadeRegion(Autodesk.Revit.DB.ElementId filledRegionTypeId)
        {
            return base.DrawNoShadeRegion(filledRegionTypeId);
        }
    }
}
