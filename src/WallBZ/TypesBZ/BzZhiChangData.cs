/*
 * Describes one segment lying along a wall: a base point, a direction and a length, plus the wall
 * data that supplies the thickness and an element id string. The XYZ values reach XML as strings
 * through the packer properties, while the raw XYZ properties and MergeData are left out of XML.
 * HasOneShadeRegionInTwoZhiChangData builds a span from this segment and a source segment, then
 * tests it against other segments on the same wall, using ZhiChangInZhiChangDatas for containment.
 * GetZhiChangRangeCvs and ProjectLine build geometry offset by half the wall thickness.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

using Autodesk.Revit.DB;

using HYCodeBase.Math;

using CommonBase.ReflectionUtils;


using CommonMethod;

using HYRevitCode.XYZUtility;
using WallDesign.WallBZ.LinkElem;

namespace WallDesign.WallBZ.TypesBZ
{
    [Serializable()]
    public class BZZhiChangData
    {
        /// <summary>
        /// Every method takes the end point as BZPoint + VeZhiChang * LengthZhiChang, so base
        /// (0,0,0), direction (1,0,0) and length 5 end at (5,0,0).
        /// </summary>
        private XYZ _ptBZPoint;
        private XYZ _vePointingPosition;
        private double _dLengthPointingPosition;
        private EnumZhiChangRelation _PointingPositionRelationship;
        /// <summary>
        /// Set from outside; HasOneShadeRegionInTwoZhiChangData compares it with Equals, which
        /// checks point, length and direction, not identity.
        /// </summary>
        private BZZhiChangData _mergedZCData;
        private bool _isConstraint;
        private LinkWallData_BZ _curWallData;
        private bool _bIsCutByOpening_WallEnd;
        private bool _isShadeRegion;

        /// <summary>
        /// XmlSerializer skips the XYZ itself; BZPoint_Packer below carries the same value as a
        /// string.
        /// </summary>
        [XmlIgnore]
        public XYZ BZPoint { get { return _ptBZPoint; } set { _ptBZPoint = value; } }
        
        [XmlElement("BZPoint")]
        public string BZPoint_Packer { get { return XmlXYZ.TransformPtToStr(BZPoint); } set { BZPoint = XmlXYZ.TransformStrToPt(value); } }

        [XmlIgnore]
        public XYZ VeZhiChang { get { return _vePointingPosition; } set { _vePointingPosition = value; } }

        [XmlElement("VeZhiChang")]
        public string VeZhiChang_Packer { get { return XmlXYZ.TransformPtToStr(VeZhiChang); } set { VeZhiChang = XmlXYZ.TransformStrToPt(value); } }

        public double LengthZhiChang { get { return _dLengthPointingPosition; } set { _dLengthPointingPosition = value; } }

        public EnumZhiChangRelation ZhiChangRelation { get { return _PointingPositionRelationship; } set { _PointingPositionRelationship = value; } }

        [XmlIgnore]
        public BZZhiChangData MergeData { get { return _mergedZCData; } set { _mergedZCData = value; } }

        public bool IsConstraint { get { return _isConstraint; } set { _isConstraint = value; } }

        /// <summary>
        /// The geometry and overlap methods read Thick and StrCurElem_Guid from this, so it must be
        /// set before they run.
        /// </summary>
        public LinkWallData_BZ CurWallData { get { return _curWallData; } set { _curWallData = value; } }

        public bool IsCutByOpening_WallEnd { get { return _bIsCutByOpening_WallEnd; } set { _bIsCutByOpening_WallEnd = value; } }

        public bool IsShadeRegion { get { return _isShadeRegion; } set { _isShadeRegion = value; } }

        /// <summary>
        /// 检查两段指针数据是否有交叠
        /// </summary>
        public bool HasOneShadeRegionInTwoZhiChangData(BZZhiChangData sourceZhiChangData, List<BZZhiChangData> lstZhiChangData, ref bool bIntersect)
        {
            XYZ ptEnd = this.BZPoint + this.VeZhiChang * this.LengthZhiChang;
            XYZ ptEnd2 = sourceZhiChangData.BZPoint + sourceZhiChangData.VeZhiChang * sourceZhiChangData.LengthZhiChang;

            Line lineThisZhiChang = null;
            Line lineSourceZhiChang = null;
            // Line.CreateBound throws when the two points are too close, for example at zero
            // length; a segment that cannot form a line gives false.
            try
            {
                lineThisZhiChang = Line.CreateBound(this.BZPoint, ptEnd);
                lineSourceZhiChang = Line.CreateBound(sourceZhiChangData.BZPoint, ptEnd2);
            }
            catch (Exception)
            {
                return false;
            }

            // The integer code picks which seed points start the span; the codes -1 and 1 are
            // handled as the overlap case.
            int lineLoc = CommonMethod.XYZUtils.GetLinesLoc(lineThisZhiChang, lineSourceZhiChang);

            //交部分指针
            List<XYZ> lstMeasurePT = new List<XYZ>();

            if (lineLoc == -3 || lineLoc == -2)
                lstMeasurePT.Add(this.BZPoint);
            else if (lineLoc == -1 || lineLoc == 1)
            {//重叠
                lstMeasurePT.Add(this.BZPoint);
                // If both segments point the same way, the source's far end bounds the span;
                // otherwise its base point does.
                if (XYZUtilityMethod.IsSameDirection(this.VeZhiChang, sourceZhiChangData.VeZhiChang))
                {
                    lstMeasurePT.Add(ptEnd2);
                }
                else
                {
                    lstMeasurePT.Add(sourceZhiChangData.BZPoint);
                }
            }
            else if (lineLoc == 2 || lineLoc == 3)
            {//相交,但是不一定包含
                lstMeasurePT.Add(this.BZPoint);
            }
            else
            {
                // Any code not listed above seeds the span with both ends of this segment.
                lstMeasurePT.Add(this.BZPoint);
                lstMeasurePT.Add(ptEnd);
            }

            // Tolerance 0.001, measured along this segment's direction; a result of 2 adds the
            // matching source point to the span.
            int locationPtBZ = CommonMethod.XYZUtils.GetPtAtOtherPtLoc(this.BZPoint,sourceZhiChangData.BZPoint, VeZhiChang, 0.001);

            int locationPtEnd = CommonMethod.XYZUtils.GetPtAtOtherPtLoc(this.BZPoint, ptEnd2, VeZhiChang, 0.001);

            if (locationPtBZ == 2)
                lstMeasurePT.Add(sourceZhiChangData.BZPoint);
            if (locationPtEnd == 2)
                lstMeasurePT.Add(ptEnd2);

            if (lstMeasurePT != null && lstMeasurePT.Count > 1)
            {
                // Sorting along VeZhiChang makes the first and last points the two extremes of the
                // span.
                lstMeasurePT = CommonMethod.XYZUtils.SortPointsWithVector(lstMeasurePT, this.VeZhiChang);
            }
            else
                return false;

            // A span shorter than 0.01 counts as no overlap.
            if (lstMeasurePT.Count < 2 || lstMeasurePT[lstMeasurePT.Count - 1].DistanceTo(lstMeasurePT[0]) < 0.01)
                return false;

            Line lineMeasure = null;
       
            lineMeasure = Line.CreateBound(lstMeasurePT[0], lstMeasurePT[lstMeasurePT.Count - 1]);
            foreach (BZZhiChangData curZhiChangData in lstZhiChangData)
            {
                // Only entries on the same wall element are tested; entries on other walls are
                // skipped.
                if (curZhiChangData.CurWallData.StrCurElem_Guid.Equals(this.CurWallData.StrCurElem_Guid))
                {
                    // Entries matching this or the source, by the same tests Equals uses, are
                    // skipped so a segment is never tested against itself.
                    if (XYZUtilityMethod.IsEqual(curZhiChangData.BZPoint, this.BZPoint)
                        && MathUtility.IsEqual(curZhiChangData.LengthZhiChang, this.LengthZhiChang)
                        && XYZUtilityMethod.IsSameDirection(curZhiChangData.VeZhiChang, this.VeZhiChang))
                        continue;
                    if (XYZUtilityMethod.IsEqual(curZhiChangData.BZPoint, sourceZhiChangData.BZPoint)
                        && MathUtility.IsEqual(curZhiChangData.LengthZhiChang, sourceZhiChangData.LengthZhiChang)
                        && XYZUtilityMethod.IsSameDirection(curZhiChangData.VeZhiChang, sourceZhiChangData.VeZhiChang))
                        continue;

                    XYZ ptEndHasExsited = curZhiChangData.BZPoint + curZhiChangData.VeZhiChang * curZhiChangData.LengthZhiChang;

                    Line lineHasExisted = null;
                    try
                    {
                        lineHasExisted = Line.CreateBound(curZhiChangData.BZPoint, ptEndHasExsited);
                    }
                    catch (Exception)
                    {
                        // One entry that cannot form a line stops the whole check with false
                        // rather than being skipped.
                        return false;
                    }

                    int lineLoc2 = CommonMethod.XYZUtils.GetLinesLoc(lineMeasure, lineHasExisted);
                    if (lineLoc2 == 2 || lineLoc2 == 3)
                        return true;
                    // For codes 1 and 4 the result is true only when all three MergeData values
                    // are set and the entry shares its merged data with this segment or the
                    // source.
                    if (lineLoc2 == 1 || lineLoc2 == 4)
                    {
                        if (curZhiChangData.MergeData != null && this.MergeData != null && sourceZhiChangData.MergeData != null)
                        {
                            if (curZhiChangData.MergeData.Equals(this.MergeData) || curZhiChangData.MergeData.Equals(sourceZhiChangData.MergeData))
                                return true;
                        }
                    }

                    // Each direction is checked: this segment against the span of source and
                    // entry, then the source against the span of this and the entry. If neither
                    // call returns true, the entry counts as a hit.
                    if (!ZhiChangInZhiChangDatas(sourceZhiChangData, curZhiChangData) &&
                        !sourceZhiChangData.ZhiChangInZhiChangDatas(this, curZhiChangData))
                        return true;
                }
            }
            // Reached only when no same-wall entry returned true.
            return false;
        }


        /// <summary>
        /// Relation, flags, wall data and MergeData play no part; two instances are equal when base
        /// point, length and direction match within tolerance.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj == null || GetType() != obj.GetType())
                return false;
            BZZhiChangData zcData = obj as BZZhiChangData;
            if (!XYZUtilityMethod.IsEqual(BZPoint, zcData.BZPoint) || !MathUtility.IsEqual(LengthZhiChang, zcData.LengthZhiChang) || !XYZUtilityMethod.IsSameDirection(VeZhiChang, zcData.VeZhiChang))
                return false;
            return true;

        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        /// <summary>
        /// Returns a closed rectangle of four lines around the segment, or null on failure. For
        /// direction (1,0,0), base (0,0,0), length 5 and Thick 0.4, the cross vector is (0,-1,0),
        /// and the loop runs (0,-0.2), (0,0.2), (5,0.2), (5,-0.2) and back.
        /// </summary>
        public List<Curve> GetZhiChangRangeCvs()
        {
            try
            {
                // A vertical direction gives a zero cross vector, so the corners collapse,
                // CreateBound throws and the method returns null.
                XYZ veCrossZ = this.VeZhiChang.CrossProduct(XYZ.BasisZ);
                double dThick = this.CurWallData.Thick / 2;

                XYZ ptPosStartPos = this.BZPoint + veCrossZ * dThick;
                XYZ ptPosStartNeg = this.BZPoint + veCrossZ.Negate() * dThick;

                XYZ ptPosEndPos = this.BZPoint + this.VeZhiChang * this.LengthZhiChang + veCrossZ * dThick;
                XYZ ptPosEndNeg = this.BZPoint + this.VeZhiChang * this.LengthZhiChang + veCrossZ.Negate() * dThick;

                return new List<Curve>()
            {
                Line.CreateBound(ptPosStartPos,ptPosStartNeg),
                Line.CreateBound(ptPosStartNeg,ptPosEndNeg),
                Line.CreateBound(ptPosEndNeg,ptPosEndPos),
                Line.CreateBound(ptPosEndPos,ptPosStartPos)
            };
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Builds a span from the destination's base and end plus whichever source end is nearer
        /// the destination's base. On a tie the source's far end is used. Example: destination
        /// (0,0,0)→(2,0,0) and source (5,0,0)→(8,0,0) give distances 5 and 8, so (5,0,0) is added
        /// and the span runs 0 to 5.
        /// </summary>
        public bool ZhiChangInZhiChangDatas(BZZhiChangData desZhiChangData, BZZhiChangData sourceZhiChangData)
        {
            try
            {
                XYZ ptEnd = desZhiChangData.BZPoint + desZhiChangData.VeZhiChang * desZhiChangData.LengthZhiChang;
                XYZ ptEnd2 = sourceZhiChangData.BZPoint + sourceZhiChangData.VeZhiChang * sourceZhiChangData.LengthZhiChang;

                double distance = desZhiChangData.BZPoint.DistanceTo(sourceZhiChangData.BZPoint);
                double distance2 = desZhiChangData.BZPoint.DistanceTo(ptEnd2);

                //交部分指针
                List<XYZ> lstMeasurePT = new List<XYZ>() { ptEnd, desZhiChangData.BZPoint };

                if (MathUtility.LessThan(distance, distance2))
                    lstMeasurePT.Add(sourceZhiChangData.BZPoint);
                else
                    lstMeasurePT.Add(ptEnd2);

                // The points are sorted along this instance's direction, not the destination's.
                lstMeasurePT = XYZUtils.SortPointsWithVector(lstMeasurePT, this.VeZhiChang);
                Line lineMeasure = Line.CreateBound(lstMeasurePT[0], lstMeasurePT[lstMeasurePT.Count - 1]);

                XYZ ptEndAllZhiChangData = this.BZPoint + this.VeZhiChang * this.LengthZhiChang;

                // This segment's base or end is tested against the span with tolerance 0.001;
                // either one is enough for true.
                if (XYZUtils.GetPtLocAtLine(this.BZPoint, lineMeasure, false, 0.001) || XYZUtils.GetPtLocAtLine(ptEndAllZhiChangData, lineMeasure, false, 0.001))
                    return true;
                return false;
            }
            catch (Exception)
            {
                // Any exception, such as a degenerate span line, gives false.
                return false;
            }
        }

        /// <summary>
        /// New instances start with relation Alone and no opening cut at the wall end.
        /// </summary>
        public BZZhiChangData()
        {
            this.ZhiChangRelation = EnumZhiChangRelation.Alone;
            this.IsCutByOpening_WallEnd = false;
        }

        /// <summary>
        /// 将指针线垂直于平移方向，平移墙厚度的一半，变成类似钢筋放置的方式
        /// </summary>
        public Line ProjectLine(XYZ veOffset, bool bSetUnbound)
        {
            // Builds the axis line, offsets it by half the wall thickness along veOffset, and can
            // make it unbound; any failure, including a non-Line result from TransformCv, yields
            // null.
            try
            {
                //轴线，没有平移条件下的等效钢筋线
                Line crossLine;
                crossLine = Line.CreateBound(this.BZPoint, this.BZPoint + this.VeZhiChang * this.LengthZhiChang);
                
                crossLine = CommonMethod.CurveUtils.OffsetCurve.TransformCv(crossLine, this.CurWallData.Thick / 2, veOffset) as Line;
                if (bSetUnbound)
                    crossLine.MakeUnbound();
                return crossLine;
            }
            catch (Exception)
            {
                return null;
            }
        }
    }
}
