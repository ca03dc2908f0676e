/*
 * Builds the shade and no-shade regions of a column partition from the walls that meet the column.
 * CalTypesBZ handles each wall as one that leaves the column. CalCurrWallVe gives the wall's
 * outward direction and far end, and GetDical groups the other walls that cross it inside the
 * column. CalVePt and CalMaximumPt find candidate start points and lengths from the column's width
 * and depth axes. Candidates are gathered in point-to-length dictionaries, merged by AddMaxLength
 * and resolved by GetNearVePtInfo into one shade item per wall and, under constraint, an optional
 * no-shade item. After all walls, the shade items are sorted and UDTLengthProfileZhiChangData
 * traces them together with the column outline into m_shadeRegion.
 */
using Autodesk.Revit.DB;
using HYCodeBase.Math;
using System;
using System.Collections.Generic;
using System.Linq;
using WallDesign.WallBZ.LinkElem;

namespace WallDesign.WallBZ.TypesBZ
{
    public partial class TypeColumnBZ
    {
        /// <summary>
        /// Per wall, the far end vePt and the outward direction veWall are found first, because
        /// every later length is laid along veWall and every candidate is scored by how far short
        /// of vePt it stops.
        /// </summary>
        public override void CalTypesBZ(BZCalParaBaseData paraData)
        {
            IsConstraint = paraData.IsConstraint;

            // Walls and the first column are picked out by runtime type; elements of any other
            // type take no part.
            List<LinkWallData_BZ> lstWallData = LstElemData.Cast<LinkElemData_BZ>()
                                                           .Where(b => b is LinkWallData_BZ)
                                                           .Select(b => b as LinkWallData_BZ).ToList();

            LinkColumnData_BZ linkColumnData_BZ = LstElemData.Cast<LinkElemData_BZ>()
                                                       .Where(b => b is LinkColumnData_BZ)
                                                       .Select(b => b as LinkColumnData_BZ).FirstOrNull();

            foreach (var item in lstWallData)
            {
                XYZ vePt = null;
                // vePt comes back as the wall end away from the column, and veWall is the unit
                // vector pointing toward it.
                var veWall = CalCurrWallVe(item,linkColumnData_BZ,ref vePt);
                var dicUnitVeWall2Value = GetDical(item,linkColumnData_BZ);
                Dictionary<XYZ,double> dicVePt2ModuleLength = new Dictionary<XYZ, double> { };
                Dictionary<XYZ,double> dicVePt2ModuleLength_NoShade = new Dictionary<XYZ, double> { };
                if (paraData.IsConstraint)
                {
                    foreach (var veWallPair in dicUnitVeWall2Value)
                    {
                        // Under constraint only, each crossing point inside the column gets one
                        // shade length and one no-shade length, keyed by that point. An infinite
                        // shade length ends the whole method, so the remaining walls, the sort and
                        // the region build are all skipped.
                        double value = GetBZShadeRegionLength(paraData, item, veWall, veWallPair.Value.Cast<LinkElemData_BZ>().ToList());
                        if (double.IsInfinity(value))
                        {
                            return;
                        }
                        dicVePt2ModuleLength.Add(veWallPair.Key,value);
                        var value_noShade = GetBZNoShadeRegionLength(paraData, item, veWall, true, veWallPair.Value.Cast<LinkElemData_BZ>().ToList());
                        dicVePt2ModuleLength_NoShade.Add(veWallPair.Key,value_noShade);
                    }
                }
                XYZ shareMaxVePt = null;
                double dicMaxLength = 0;
                // The axis-offset candidate is added in every mode; with IsConstraint false the
                // dictionary is otherwise empty, so this candidate alone decides the shade item.
                // vePt is passed as maxPo, the far end that candidates are scored against.
                CalVePt(item, linkColumnData_BZ, paraData, veWall, vePt, ref shareMaxVePt, ref dicMaxLength, true, true);
                AddMaxLength(dicVePt2ModuleLength, shareMaxVePt, dicMaxLength);
                XYZ nearVePt = null;
                double nearLength = 0;
                // Chooses the candidate whose end comes closest to the far end; GetNearVePtInfo
                // gives the scoring.
                GetNearVePtInfo(dicVePt2ModuleLength, vePt,ref nearVePt, ref nearLength);
                // This is the end of the straight length; for example, nearVePt at the origin,
                // veWall along X and nearLength 2 give (2,0,0).
                XYZ zhiChangBZPt = nearVePt + veWall * nearLength;

                //判断直长端点是否被列柱截断
                bool isCutByColumn = false;
                // When unconstrained, or when the constrained end falls inside the column, the
                // length is cut back to where a probe line of length 100 from nearVePt along
                // veWall crosses the column, and the item is marked IsIncludeByColumn. If there is
                // no crossing, the whole method ends.
                if (!paraData.IsConstraint || linkColumnData_BZ.IsPtInElem(zhiChangBZPt))
                {
                    Line lineZhiChang = Line.CreateBound(nearVePt, nearVePt + veWall * 100);
                    XYZ intersectPt = linkColumnData_BZ.GetIntersectPt(lineZhiChang, 1);
                    if (intersectPt == null)
                    {
                        return;
                    }
                    // The new length is that crossing's projected distance from nearVePt, measured
                    // along veWall.
                    nearLength = CommonMethod.XYZUtils.GetProjectDis(intersectPt, nearVePt, veWall);
                    isCutByColumn = true;
                }
                //创建遮挡子项
                BZZhiChangData zhiChangData_BZ = new BZZhiChangData
                {
                    BZPoint = nearVePt,
                    CurWallData = item,
                    IsShadeRegion = true,
                    LengthZhiChang = nearLength,
                    VeZhiChang = veWall,
                    IsConstraint = paraData.IsConstraint,
                    IsCutByOpening_WallEnd = false,
                    ZhiChangRelation = isCutByColumn ? EnumZhiChangRelation.IsIncludeByColumn : EnumZhiChangRelation.Alone
                };
                // Each wall that gets this far adds exactly one shade item.
                LstShadeRegionBZZhiChangData.Add(zhiChangData_BZ);
                //计算不遮挡区域
                if (paraData.IsConstraint)
                {
                    XYZ maxVePt = null;
                    double maxLength = 0;
                    // The no-shade candidate comes from CalMaximumPt, which is based on the module
                    // length rather than on the offset rules. It is merged into the no-shade
                    // dictionary in the same way as the shade candidate above.
                    CalMaximumPt(item, linkColumnData_BZ, paraData, vePt, ref maxVePt, ref maxLength);
                    AddMaxLength(dicVePt2ModuleLength_NoShade, maxVePt, maxLength);
                    XYZ ppPassingNoShadePt = null;
                    double ppPassingNoShadeSize = 0;
                    // The no-shade end is looked up in dicVePt2ModuleLength_NoShade, which was
                    // filled above.
                    GetNearVePtInfo(dicVePt2ModuleLength_NoShade, vePt, ref ppPassingNoShadePt, ref ppPassingNoShadeSize);
                    // Both values are the gap left between a region's end and the far end vePt. A
                    // no-shade item is made only when the shade gap is larger, and it spans from
                    // the shade end to the no-shade end. For example, collinear gaps of 5 and 2
                    // give a no-shade item of length 3.
                    var zhiChangDis = nearVePt.DistanceTo(vePt) - nearLength;
                    var zhiChangDisNoShade = ppPassingNoShadePt.DistanceTo(vePt) - ppPassingNoShadeSize;

                    if (!HYCodeBase.Math.MathUtility.Lessthan_Or_Equal(zhiChangDis, zhiChangDisNoShade))
                    {
                        XYZ noShadeEndPt = ppPassingNoShadePt + veWall * ppPassingNoShadeSize;
                        XYZ noShadeStartPt = nearVePt + veWall * nearLength;
                        BZZhiChangData zhiChangData2_BZ = new BZZhiChangData
                        {
                            BZPoint = noShadeStartPt,
                            CurWallData = item,
                            IsConstraint = paraData.IsConstraint,
                            IsShadeRegion = false,
                            LengthZhiChang = noShadeStartPt.DistanceTo(noShadeEndPt),
                            VeZhiChang = veWall
                        };
                        LstNoShadeRegionBZZhiChangData.Add(zhiChangData2_BZ);
                        // The loop is built right away, and ReCalTypesBZ later rebuilds
                        // m_lstNoShadeRegion from the stored no-shade items.
                        m_lstNoShadeRegion.Add(CreateCvLoop(zhiChangData2_BZ));
                    }
                }
            }
            //对遮挡子项排序
            LstShadeRegionBZZhiChangData = MultiEdgeIntersectRegion.SortZhiChangData(m_view, LstShadeRegionBZZhiChangData, null, null);
            //生成遮挡区域
            UDTLengthProfileZhiChangData(LstShadeRegionBZZhiChangData, linkColumnData_BZ);
        }

        /// <summary>
        /// 获取与当前墙体交点位于柱内的其他墙体，按交点分组
        /// </summary>
        /// <param name="item"></param>
        /// <param name="linkColumnData_BZ"></param>
        /// <returns></returns>
        private Dictionary<XYZ, List<LinkWallData_BZ>> GetDical(LinkWallData_BZ item, LinkColumnData_BZ linkColumnData_BZ)
        {
            // Keyed by XYZ; equal points from separate intersection results share one key.
            Dictionary<XYZ,List<LinkWallData_BZ>> dicApartPt2VeWall = new Dictionary<XYZ, List<LinkWallData_BZ>> { };
            // The result maps each crossing point inside the column to the other walls that pass
            // through it; the current wall itself never appears.
            List < LinkWallData_BZ> lstParalWall = new List<LinkWallData_BZ>();
            foreach (var wallDataItem in LstElemData)
            {
                if (wallDataItem is null)
                {
                    continue;
                }
                // A wall is recognised as the current one by a matching StrCurElem_Guid and is
                // skipped.
                if (wallDataItem is LinkWallData_BZ && !wallDataItem.StrCurElem_Guid.Equals(item.StrCurElem_Guid))
                {
                    var wallDataItem_1 = wallDataItem as LinkWallData_BZ;
                    IntersectionResultArray resultArray = null;
                    wallDataItem_1.WallPath.Intersect(item.WallPath,out resultArray);
                    // Bounded wall paths that do not meet, whether parallel or too short, get no
                    // entry in the dictionary.
                    if (resultArray == null || resultArray.Size==0)
                    {
                        lstParalWall.Add(wallDataItem_1);
                        continue;
                    }
                    XYZ apartPt = resultArray[0].XYZPoint;
                    // An existing key within Revit's tolerance is reused, so walls crossing at
                    // nearly the same point share one list instead of splitting over tiny
                    // coordinate differences.
                    apartPt = dicApartPt2VeWall.Keys.FirstOrDefault(k => k.IsAlmostEqualTo(apartPt)) ?? apartPt;
                    // Crossings outside the column are dropped.
                    if (linkColumnData_BZ.IsPtInElem(apartPt))
                    {
                        if (dicApartPt2VeWall.ContainsKey(apartPt))
                        {
                            dicApartPt2VeWall[apartPt].Add(wallDataItem_1);
                        }
                        else
                        {
                            dicApartPt2VeWall.Add(apartPt, new List<LinkWallData_BZ> { wallDataItem_1 });
                        }
                    }
                }
            }
            return dicApartPt2VeWall;
        }

        /// <summary>
        /// 计算当前墙体的方向
        /// </summary>
        /// <param name="item"></param>
        /// <param name="linkColumnData_BZ"></param>
        /// <param name="apartPo"></param>
        /// <returns></returns>
        private XYZ CalCurrWallVe(LinkWallData_BZ item, LinkColumnData_BZ linkColumnData_BZ, ref XYZ apartPo)
        {
            // The result is a unit vector from the near end to the far end, and apartPo receives
            // the far end. An end inside the column decides which end is near, and the start end
            // is tested first.
            XYZ curWallStartPt = item.WallPath.GetEndPoint(0);
            XYZ curWallEndPt = item.WallPath.GetEndPoint(1);

            //如果起点或者终点在列柱内部，则另一端点为远端点，方向背离列柱
            if (linkColumnData_BZ.IsPtInElem(curWallStartPt))
            {
                apartPo = curWallEndPt;
                return (curWallEndPt-curWallStartPt).Normalize();
            }
            else if (linkColumnData_BZ.IsPtInElem(curWallEndPt))
            {
                apartPo = curWallStartPt;
                return (curWallStartPt - curWallEndPt).Normalize();
            }
            else
            {
                // When neither end is inside, the end closer to ColumnLoc counts as the near one.
                // On a tie LessThan is false, so the start is near and the direction runs from
                // start to end.
                if (HYCodeBase.Math.MathUtility.LessThan(linkColumnData_BZ.ColumnLoc.DistanceTo(curWallEndPt), linkColumnData_BZ.ColumnLoc.DistanceTo(curWallStartPt)))
                {
                    apartPo = curWallStartPt;
                    return (curWallStartPt - curWallEndPt).Normalize();
                }
                else
                {
                    apartPo = curWallEndPt;
                    return (curWallEndPt - curWallStartPt).Normalize();
                }
            }
        }

        /// <summary>
        /// Returns false when either the column width or the column depth is less than twice the
        /// wall thickness. For example, width 2, depth 1.5 and thickness 0.8 give 1.5 &lt; 1.6, so
        /// the result is false. CalVePt and CalMaximumPt use this result to choose their length
        /// rules.
        /// </summary>
        private bool TrueOrFalse(LinkWallData_BZ item, LinkColumnData_BZ linkColumnData_BZ)
        {
            //柱截面的宽度和深度均不小于两倍墙厚时返回true
            if (HYCodeBase.Math.MathUtility.LessThan(linkColumnData_BZ.Width, item.Thick * 2) || HYCodeBase.Math.MathUtility.LessThan(linkColumnData_BZ.Depth, item.Thick * 2))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Crosses the wall line with the column's two axis lines through ColumnLoc. The
        /// depth-direction axis is sized by Width and the width-direction axis by Depth. With
        /// isFirst true the method works out bTwo itself, while the recursive call passes false and
        /// true to force the regular rules.
        /// </summary>
        private void CalVePt(LinkWallData_BZ item, LinkColumnData_BZ linkColumnData_BZ, BZCalParaBaseData paraData, XYZ veWall, XYZ maxPo, ref XYZ vePt, ref double zhiChangLength, bool isFirst = true, bool bTwo = true)
        {
            if (isFirst)
            {
                bTwo = TrueOrFalse(item, linkColumnData_BZ);
            }
            //向量B的起点
            var vectorB = linkColumnData_BZ.DepthDirection;
            var lineB = Line.CreateUnbound(linkColumnData_BZ.ColumnLoc, vectorB);
            //向量H的起点
            var vectorH = linkColumnData_BZ.WidthDirection;
            var lineH = Line.CreateUnbound(linkColumnData_BZ.ColumnLoc, vectorH);
            double lengthBProjDir = 0;
            XYZ pointB = null;
            double distanceB = 0;

            double lengthHProjDir = 0;
            double distanceH = 0;
            XYZ pointH = null;
            //柱截面尺寸充足时按常规方式偏移
            if (bTwo)
            {
                //B偏移后的点
                pointB = CalCrossPointOffset(lineB, linkColumnData_BZ.Width, item, paraData, out lengthBProjDir);
                //H偏移后的点
                pointH = CalCrossPointOffset(lineH, linkColumnData_BZ.Depth, item, paraData, out lengthHProjDir);
            }
            else
            {
                //B偏移后的点
                pointB = CalCrossPointOffsetMode1(lineB, linkColumnData_BZ.Width, item, paraData, out lengthBProjDir);
                //H偏移后的点
                pointH = CalCrossPointOffsetMode1(lineH, linkColumnData_BZ.Depth, item, paraData, out lengthHProjDir);
            }

            // If one axis gives no crossing, the other is used without comparison; if both are
            // missing, vePt is set to null.
            if (pointB == null)
            {
                vePt = pointH;
                zhiChangLength = lengthHProjDir;
            }
            else if (pointH == null)
            {
                vePt = pointB;
                zhiChangLength = lengthBProjDir;
            }
            else
            {
                // Each score is the distance to maxPo minus the straight length, that is, how far
                // short of the far end the candidate stops. The smaller score wins and a tie goes
                // to H. For example, B at 6 with length 2 scores 4 and H at 5 with length 0.5
                // scores 4.5, so B is chosen.
                distanceB = pointB.DistanceTo(maxPo);
                distanceH = pointH.DistanceTo(maxPo) - lengthHProjDir;

                if (HYCodeBase.Math.MathUtility.LessThan(distanceB - lengthBProjDir, distanceH))
                {
                    vePt = pointB;
                    zhiChangLength = lengthBProjDir;
                }
                else
                {
                    vePt = pointH;
                    zhiChangLength = lengthHProjDir;
                }
            }

            //截面尺寸不足且偏移后的点不在柱内时，按常规方式重新计算
            if (!bTwo)
            {
                // In small-column mode, a chosen end that lies outside the column causes one
                // recomputation with the regular rules. That call has bTwo true, so it does not
                // recurse again.
                var OffSetPointWH = vePt + veWall * zhiChangLength;
                if (!linkColumnData_BZ.IsPtInElem(OffSetPointWH))
                {
                    CalVePt(item, linkColumnData_BZ, paraData, veWall, maxPo, ref vePt, ref zhiChangLength, false, true);
                }
            }
        }

        private void CalMaximumPt(LinkWallData_BZ item, LinkColumnData_BZ linkColumnData_BZ, BZCalParaBaseData paraData, XYZ maxPo, ref XYZ vePt, ref double zhiChangLength)
        {
            // The module length depends on whether the column is at least twice the wall
            // thickness: the last argument is true in that case and false otherwise.
            double calculateLength = CalModuleLcLengthByContranint(paraData, item.CalLength, false);
            if (TrueOrFalse(item, linkColumnData_BZ))
            {
                calculateLength = CalModuleLcLengthByContranint(paraData, item.CalLength, true);
            }
            Line line = item.WallPath as Line;
            line = Line.CreateUnbound(line.GetEndPoint(0), line.Direction);
            //向量B的起点
            var vectorB = linkColumnData_BZ.DepthDirection;
            var lineB = Line.CreateUnbound(linkColumnData_BZ.ColumnLoc, vectorB);
            // Axis lines are moved in Z to the wall's elevation, because unbounded lines at
            // different heights never meet.
            lineB = CommonMethod.CurveUtils.OffsetCurve.TransformCv(lineB, line.Origin.Z - lineB.Origin.Z, XYZ.BasisZ) as Line;
            //向量H的起点
            var vectorH = linkColumnData_BZ.WidthDirection;
            var lineH = Line.CreateUnbound(linkColumnData_BZ.ColumnLoc, vectorH);
            lineH = CommonMethod.CurveUtils.OffsetCurve.TransformCv(lineH, line.Origin.Z - lineH.Origin.Z, XYZ.BasisZ) as Line;

            double distanceB = double.MaxValue;
            double distanceH = double.MaxValue;

            double lengthBProjDir = 0;
            double lengthHProjDir = 0;
            XYZ pointB = null;
            XYZ pointH = null;
            // A parallel axis is skipped, and its score stays at double.MaxValue so it loses the
            // comparison below.
            if (!HYRevitCode.XYZUtility.XYZUtilityMethod.IsParallel(lineB.Direction, line.Direction))
            {
                IntersectionResultArray resultArray = null;
                lineB.Intersect(line, out resultArray);

                if (!(resultArray is null) && resultArray.Size != 0)
                {
                    pointB = resultArray[0].XYZPoint;
                    var angle = linkColumnData_BZ.DepthDirection.AngleTo(line.Direction);
                    // Half the column size divided by sin(angle) is that half-size measured along
                    // the wall. For example, a module length of 3, width 2 and a right angle give
                    // 3 - 1 = 2, while at 30 degrees the term becomes 2 and leaves 1.
                    lengthBProjDir = calculateLength - linkColumnData_BZ.Width / (2 * Math.Sin(angle));
                    distanceB = pointB.DistanceTo(maxPo) - lengthBProjDir;
                }
            }

            if (!HYRevitCode.XYZUtility.XYZUtilityMethod.IsParallel(lineH.Direction, line.Direction))
            {
                IntersectionResultArray resultArray = null;
                lineH.Intersect(line, out resultArray);

                if (!(resultArray is null) && resultArray.Size != 0)
                {
                    pointH = resultArray[0].XYZPoint;
                    var angle = linkColumnData_BZ.WidthDirection.AngleTo(line.Direction);
                    lengthHProjDir = calculateLength - linkColumnData_BZ.Depth / (2 * Math.Sin(angle));
                    distanceH = pointH.DistanceTo(maxPo) - lengthHProjDir;
                }
            }

            //取距离较小的一侧
            if (HYCodeBase.Math.MathUtility.LessThan(distanceB, distanceH))
            {
                vePt = pointB;
                zhiChangLength = lengthBProjDir;
            }
            else
            {
                vePt = pointH;
                zhiChangLength = lengthHProjDir;
            }
        }

        /// <summary>
        /// Small-column rule: the length is the largest of three values, each reduced by half the
        /// column size measured along the wall. For example, thickness 0.8, size 1.2 and a right
        /// angle (thickness/(2·tan) about 0) give 0.8 - 0.6 = 0.2. This is raised to 400 mm (about
        /// 1.312 ft) - 0.6 = 0.712, and raised again if module length / 2 - 0.6 is larger.
        /// </summary>
        private XYZ CalCrossPointOffsetMode1(Line line, double column_D_BH, LinkWallData_BZ item, BZCalParaBaseData paraData, out double lengthProDir)
        {
            Line lineFront = Line.CreateUnbound(item.WallPath.GetEndPoint(0), (item.WallPath as Line).Direction);
            // The axis line is moved to the height of the wall line so the two unbounded lines can
            // meet.
            Transform trans = Transform.CreateTranslation(XYZ.BasisZ * (lineFront.Origin.Z - line.Origin.Z));
            line = Line.CreateUnbound(CommonMethod.XYZUtils.TransformPoint(line.Origin, trans), line.Direction);
            IntersectionResultArray resultArray = null;
            lineFront.Intersect(line, out resultArray);
            // No crossing returns null with a length of 0, which CalVePt treats as a missing side.
            if (resultArray == null || resultArray.Size == 0)
            {
                lengthProDir = 0;
                return null;
            }
            XYZ point = resultArray[0].XYZPoint;
            var angle = lineFront.Direction.AngleTo(line.Direction);
            var offsetLength = item.Thick - column_D_BH / (2 * Math.Sin(angle)) - item.Thick / (2 * Math.Tan(angle));
            var offsetLength_Min = HYCodeBase.Math.UnitUtility.MMToFeet(400) - column_D_BH / (2 * Math.Sin(angle)) - item.Thick / (2 * Math.Tan(angle));
            var offsetLength_Min_1 = CalModuleLcLengthByContranint(paraData, item.CalLength, false) / 2 - column_D_BH / (2 * Math.Sin(angle));
            lengthProDir = offsetLength;
            if (HYCodeBase.Math.MathUtility.LessThan(lengthProDir, offsetLength_Min))
            {
                lengthProDir = offsetLength_Min;
            }
            if (HYCodeBase.Math.MathUtility.LessThan(lengthProDir, offsetLength_Min_1))
            {
                lengthProDir = offsetLength_Min_1;
            }

            return point;
        }
        /// <summary>
        /// Regular rule: the length is half the column size along the wall, plus thickness/(2·tan),
        /// plus 300 mm. It is never less than the same sum with the wall thickness in place of 300
        /// mm. For example, size 2, thickness 0.8 and a right angle give 1 + 0.984 = 1.984, which
        /// beats 1 + 0.8 = 1.8.
        /// </summary>
        private XYZ CalCrossPointOffset(Line line, double column_D_BH, LinkWallData_BZ item, BZCalParaBaseData paraData, out double lengthProDir)
        {
            Line lineFront = Line.CreateUnbound(item.WallPath.GetEndPoint(0), (item.WallPath as Line).Direction);
            Transform trans = Transform.CreateTranslation(XYZ.BasisZ * (lineFront.Origin.Z - line.Origin.Z));
            line = Line.CreateUnbound(CommonMethod.XYZUtils.TransformPoint(line.Origin, trans), line.Direction);
            IntersectionResultArray resultArray = null;
            lineFront.Intersect(line, out resultArray);
            if (resultArray == null || resultArray.Size == 0)
            {
                lengthProDir = 0;
                return null;
            }
            XYZ point = resultArray[0].XYZPoint;
            var angle = lineFront.Direction.AngleTo(line.Direction);
            var offsetLength = column_D_BH / (2 * Math.Sin(angle)) + item.Thick / (2 * Math.Tan(angle)) + HYCodeBase.Math.UnitUtility.MMToFeet(300);
            var offsetLength_Min = column_D_BH / (2 * Math.Sin(angle)) + item.Thick / (2 * Math.Tan(angle)) + item.Thick;
            lengthProDir = offsetLength;
            if (HYCodeBase.Math.MathUtility.LessThan(lengthProDir, offsetLength_Min))
            {
                lengthProDir = offsetLength_Min;
            }
            return point;
        }

        /// <summary>
        /// Chooses the entry with the smallest value of distance-to-sharePt minus length. For
        /// example, (10, 3) scores 7 and (8, 2) scores 6, so the second entry wins. Ties keep the
        /// earlier entry, and an empty dictionary leaves both refs as they were passed in.
        /// </summary>
        private void GetNearVePtInfo(Dictionary<XYZ, double> dicVePt2ModuleLength, XYZ sharePt,ref XYZ nearVePt,ref double nearLength)
        {
            double minValue = double.MaxValue;
            foreach (var pair in dicVePt2ModuleLength)
            {
                var apartDis = pair.Key.DistanceTo(sharePt) - pair.Value;
                if (HYCodeBase.Math.MathUtility.LessThan(apartDis, minValue))
                {
                    nearVePt = pair.Key;
                    nearLength = pair.Value;
                    minValue = apartDis;
                }
            }
        }

        /// <summary>
        /// Keeps the larger length for a point; for example, an existing 1.5 and a new 2.0 leave
        /// 2.0.
        /// </summary>
        private void AddMaxLength(Dictionary<XYZ, double> dicVePt2ModuleLength,XYZ vePt,double value)
        {
            if (dicVePt2ModuleLength.ContainsKey(vePt))
            {
                dicVePt2ModuleLength[vePt] = HYCodeBase.Math.MathUtility.LessThan(dicVePt2ModuleLength[vePt], value) ? value : dicVePt2ModuleLength[vePt];
            }
            else
            {
                dicVePt2ModuleLength.Add(vePt, value);
            }
        }

        /// <summary>
        /// 根据遮挡子项生成遮挡区域
        /// </summary>
        /// <param name="lstShadeRegion"></param>
        /// <param name="stZhuBZData"></param>
        private void UDTLengthProfileZhiChangData(List<BZZhiChangData> lstShadeRegion, LinkColumnData_BZ stZhuBZData)
        {
            // Items marked IsInclude take no part in the outline.
            List<BZZhiChangData> lstNormal = new List<BZZhiChangData>();
            foreach (var item in lstShadeRegion)
            {
                if (item.ZhiChangRelation != EnumZhiChangRelation.IsInclude)
                {
                    lstNormal.Add(item);
                }
            }
            // With nothing left, the region is the column polygon itself, closed by repeating its
            // first vertex.
            if (lstNormal.Count == 0)
            {
                List<XYZ> lstZhuPolygon = new List<XYZ>();
                lstZhuPolygon.AddRange(stZhuBZData.LstVertexPt);
                lstZhuPolygon.Add(lstZhuPolygon[0]);
                for (int i = 0; i < lstZhuPolygon.Count - 1; i++)
                {
                    AddLineToRegion(ref m_shadeRegion, lstZhuPolygon[i], lstZhuPolygon[i + 1]);
                }
            }
            else
            {
                // The first item is appended again so the last pair wraps round to the first. With
                // a single item, the only pair is that item with itself, which GetCutLines
                // receives as isSameWall.
                lstNormal.Add(lstNormal[0]);
                XYZ lastPoint = null;
                for (int i = 0; i < lstNormal.Count - 1; i++)
                {
                    BZZhiChangData preZhiChangData = lstNormal[i];
                    // Side directions are each item's direction crossed with the view direction,
                    // so they lie in the view plane. The previous item is met on its negated side,
                    // and the next item on both of its sides.
                    XYZ vMain_1 = preZhiChangData.VeZhiChang.CrossProduct(m_view.ViewDirection);
                    preZhiChangData.ProjectLine(vMain_1.Negate(), false);
                    XYZ intersect1Pt = stZhuBZData.GetIntersectPt(preZhiChangData, vMain_1.Negate());
                    // A missing column crossing ends the trace at that point, and the curves
                    // already added stay in the region.
                    if (intersect1Pt == null)
                        return;
                    // Every point is set to the view origin's Z so that the loop stays planar.
                    intersect1Pt = CommonMethod.XYZUtils.SetPointZValue(intersect1Pt, m_view.Origin.Z);
                    if (lastPoint is null)
                    {
                        lastPoint = intersect1Pt;
                    }
                    BZZhiChangData nextZhiChangData = lstNormal[i + 1];
                    XYZ vMain_2 = nextZhiChangData.VeZhiChang.CrossProduct(m_view.ViewDirection);
                    nextZhiChangData.ProjectLine(vMain_2, false);
                    XYZ intersect2Pt = stZhuBZData.GetIntersectPt(nextZhiChangData, vMain_2);
                    if (intersect2Pt == null)
                        return;
                    intersect2Pt = CommonMethod.XYZUtils.SetPointZValue(intersect2Pt, m_view.Origin.Z);
                    nextZhiChangData.ProjectLine(vMain_2.Negate(), false);
                    XYZ intersect1Pt_1 = stZhuBZData.GetIntersectPt(nextZhiChangData, vMain_2.Negate());
                    if (intersect1Pt_1 == null)
                        return;
                    intersect1Pt_1 = CommonMethod.XYZUtils.SetPointZValue(intersect1Pt_1, m_view.Origin.Z);

                    // This is the end of the next item's straight length, and projecting it onto
                    // both side edges gives the end cap.
                    XYZ intersectZhu = nextZhiChangData.BZPoint + nextZhiChangData.VeZhiChang * nextZhiChangData.LengthZhiChang;

                    //直长端点向两侧投影到子项边界
                    XYZ projectptBf = MultiEdgeIntersectRegion.GetProject2ZhiChangEdge(nextZhiChangData, intersectZhu, vMain_2.Negate());
                    XYZ intersect2Aft_1 = MultiEdgeIntersectRegion.GetProject2ZhiChangEdge(nextZhiChangData, intersectZhu, vMain_2);
                    projectptBf = CommonMethod.XYZUtils.GetProjectPt2View(projectptBf, m_view);
                    intersect2Aft_1 = CommonMethod.XYZUtils.GetProjectPt2View(intersect2Aft_1, m_view);
                    bool isSameWall = preZhiChangData.Equals(nextZhiChangData);
                    // These are column-edge segments from the previous item's crossing to the next
                    // item's crossing, which are then moved to view Z.
                    var cutR = stZhuBZData.GetCutLines(intersect1Pt, intersect2Pt, vMain_1.Negate(), vMain_2.Negate(), isSameWall);

                    for (int j = 0; j < cutR.Count; j++)
                    {
                        cutR[j] = CommonMethod.CurveUtils.OffsetCurve.TransformCv(cutR[j], m_view.Origin.Z - cutR[j].GetEndPoint(0).Z, XYZ.BasisZ);
                    }
                    // The order is: column edges, then out along the next item's one side, across
                    // its end, and back along the other side to its column crossing. This keeps
                    // the curves head to tail for CurveLoop.
                    AddToRegion(ref m_shadeRegion, cutR);
                    AddLineToRegion(ref m_shadeRegion, intersect2Pt, intersect2Aft_1);
                    AddLineToRegion(ref m_shadeRegion, intersect2Aft_1, projectptBf);
                    AddLineToRegion(ref m_shadeRegion, projectptBf, intersect1Pt_1);
                    // The trace stops once it returns to the first crossing recorded in lastPoint.
                    if (HYRevitCode.XYZUtility.XYZUtilityMethod.IsEqual(lastPoint, intersect1Pt_1))
                    {
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// If Append throws, for example on a curve that does not join the loop's end, the
        /// exception is swallowed and the rest of the list is not appended.
        /// </summary>
        private void AddToRegion(ref CurveLoop curveLoop, List<Curve> lstCurve)
        {
            try
            {
                foreach (var curve in lstCurve)
                {
                    curveLoop.Append(curve);
                }
            }
            catch (Exception)
            {
            }
        }
    }
}
