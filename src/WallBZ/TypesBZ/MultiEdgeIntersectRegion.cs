/*
 * Works out where straight walls meeting at one junction point overlap in a view's plane. It
 * offsets each wall's centerline by half its thickness to get its two faces, then intersects those
 * faces. Walls are ordered by the counterclockwise angle of their direction leading away from the
 * junction, measured from the view's right direction about its view direction; SortZhiChangData
 * and GetNextZhiChangData apply the same ordering to BZZhiChangData items to step to a neighbour.
 * GetIntersectPt and the projection helpers turn a pair of faces, or a point and one face, into
 * one corner point, returning null where no point is found. The static view vectors are written by
 * IntersectRange and SortWallData, and GetFourInteract reads m_ZFront, so one of those must run
 * first for the same view.
 */
using Autodesk.Revit.DB;
using System;
using System.Collections.Generic;
using System.Linq;
using HYRevitCode.XYZUtility;
using CommonMethod;
using CurveUtils = CommonMethod.CurveUtils;
using WallDesign.WallBZ.LinkElem;
using HYCodeBase.Math;

namespace WallDesign.WallBZ.TypesBZ
{
    public class MultiEdgeIntersectRegion
    {
        /// <summary>
        /// Shared by the static methods: the view's right direction, view direction and the view
        /// itself, overwritten by the last call that takes a view, so switching views between calls
        /// changes what later calls read.
        /// </summary>
        static XYZ m_XRight;
        static XYZ m_ZFront;
        static View m_CurView;

        /// <summary>
        /// 相交部位
        /// 先找到同一边的墙的交点 
        /// 然后  找到另一墙边对应的交点
        /// </summary>
        /// <param name="view"></param>
        /// <param name="lstIntersectWallData"></param>
        /// <param name="ptIntersect"></param>
        public static void IntersectRange(View view, List<LinkWallData_BZ> lstIntersectWallData, XYZ ptIntersect)
        {
            // Null or empty input does nothing and leaves the cached view vectors unchanged.
            if (lstIntersectWallData == null || lstIntersectWallData.Count == 0)
            {
                return;
            }
            m_CurView = view;
            m_XRight = view.RightDirection;
            m_ZFront = view.ViewDirection;

            // SortWallData also caches the view vectors; the grouping below walks the input list
            // in its given order.
            var lst = SortWallData(view, lstIntersectWallData, ptIntersect);

            List<LinkWallData_BZ> listWall1 = new List<LinkWallData_BZ>();
            List<LinkWallData_BZ> listWall2 = new List<LinkWallData_BZ>();

            // A wall whose start or end lies within 0.0001 of the junction ends there and goes to
            // listWall1; any other wall, for example one the junction lies along, goes to
            // listWall2.
            foreach (var wall in lstIntersectWallData)
            {
                var pt1 = wall.WallPath.GetEndPoint(0);
                var pt2 = wall.WallPath.GetEndPoint(1);

                if (XYZUtilityMethod.IsEqual(pt1, ptIntersect, 0.0001) ||
                    XYZUtilityMethod.IsEqual(pt2, ptIntersect, 0.0001))
                {
                    listWall1.Add(wall);
                }
                else
                {
                    listWall2.Add(wall);
                }
            }

            // Walls that do not end at the junction come first, then those that do, each group
            // keeping input order.
            var lstFinal = new List<LinkWallData_BZ>();
            lstFinal.AddRange(listWall2);
            lstFinal.AddRange(listWall1);

            // Each ordered pair of distinct walls is visited, so every unordered pair is processed
            // twice, once in each role; walls are matched by StrCurElem_Guid, not by reference.
            for (int i = 0; i < lstFinal.Count; i++)
            {
                var wall1 = lstFinal[i];

                var listIntersectOne = listWall1.Where(x => x.StrCurElem_Guid.Equals(wall1.StrCurElem_Guid)).FirstOrNull();
                // Direction crossed with the view direction is perpendicular to the wall in the
                // view plane, and offsetting the centerline by half the thickness both ways gives
                // its two faces, e.g. a thickness of 200 puts each face 100 from the centerline.
                // WallPath must be a Line, since the cast result is dereferenced.
                var wall1Vector = (wall1.WallPath as Line).Direction.CrossProduct(m_CurView.ViewDirection);

                var thickHalfWall1 = CurveUtils.OffsetCurve.TransformCv(wall1.WallPath, wall1.Thick / 2, wall1Vector);
                var thickHalfNegativeWall1 = CurveUtils.OffsetCurve.TransformCv(wall1.WallPath, wall1.Thick / 2, wall1Vector.Negate());

                for (int j = 0; j < lstFinal.Count; j++)
                {
                    var wall2 = lstFinal[j];
                    if (wall1.StrCurElem_Guid.Equals(wall2.StrCurElem_Guid))
                    {
                        continue;
                    }
                    var wall2Vector = (wall2.WallPath as Line).Direction.CrossProduct(m_CurView.ViewDirection);
                    var thickHalfWall2 = CurveUtils.OffsetCurve.TransformCv(wall2.WallPath, wall2.Thick / 2, wall2Vector);
                    var thickHalfNegativeWall2 = CurveUtils.OffsetCurve.TransformCv(wall2.WallPath, wall2.Thick / 2, wall2Vector.Negate());

                    // Each face of wall1 is tested against both faces of wall2, so one pair yields
                    // up to four face-to-face intersection sets; the faces stay bounded, so only
                    // crossings inside both segments count.
                    GetCurveIntersectPoint(thickHalfWall1, thickHalfWall2, thickHalfNegativeWall2);
                    GetCurveIntersectPoint(thickHalfNegativeWall1, thickHalfWall2, thickHalfNegativeWall2);
                }
            }
        }

        /// <summary>
        /// 获得交点
        /// </summary>
        /// <returns></returns>
        static List<XYZ> GetCurveIntersectPoint(Curve crv1, Curve crv2, Curve crv3)
        {
            // Curve.Intersect leaves the out array null when the curves do not cross, which is why
            // each array is checked before reading.
            crv1.Intersect(crv2, out IntersectionResultArray ir1);
            List<XYZ> lstAllIntersect = new List<XYZ>();
            if (ir1 != null)
            {
                foreach (IntersectionResult item in ir1)
                {
                    lstAllIntersect.Add(item.XYZPoint);
                }

            }
            crv1.Intersect(crv3, out IntersectionResultArray ir2);
            if (ir2 != null)
            {
                foreach (IntersectionResult item in ir2)
                {
                    lstAllIntersect.Add(item.XYZPoint);
                }
            }
            // Points found against crv2 come before those against crv3; duplicates are kept and an
            // empty list means no crossing.
            return lstAllIntersect;
        }

        /// <summary>
        /// 获得相交部分
        /// </summary>
        /// <param name="desWallData"></param>
        /// <param name="desVeOffset"></param>
        /// <param name="sourceWallData"></param>
        /// <param name="sourceVeOffset"></param>
        /// <returns></returns>
        public static XYZ GetIntersectPt(LinkWallData_BZ desWallData, XYZ desVeOffset, LinkWallData_BZ sourceWallData, XYZ sourceVeOffset)
        {
            // Half the thickness along the given offset direction puts each curve on one wall
            // face; the caller picks the face through the sign of the direction.
            var curveDes = CurveUtils.OffsetCurve.TransformCv(desWallData.WallPath, desWallData.Thick / 2, desVeOffset);
            var curveSource = CurveUtils.OffsetCurve.TransformCv(sourceWallData.WallPath, sourceWallData.Thick / 2, sourceVeOffset);

            // Unbinding turns the faces into infinite lines, so faces that meet beyond the ends of
            // the wall segments, as at a corner, still give a point.
            curveDes.MakeUnbound();
            curveSource.MakeUnbound();

            IntersectionResultArray ira = null;
            curveDes.Intersect(curveSource, out ira);
            // Parallel or non-crossing faces give null; otherwise only the first result is used.
            if (ira == null || ira.Size == 0)
                return null;
            return ira[0].XYZPoint;
        }

        /// <summary>
        /// 获得相交部分
        /// </summary>
        /// <param name="desZhiChangData"></param>
        /// <param name="desVeOffset"></param>
        /// <param name="sourceZhiChangData"></param>
        /// <param name="sourceVeOffset"></param>
        /// <returns></returns>
        public static XYZ GetIntersectPt(BZZhiChangData desZhiChangData, XYZ desVeOffset, BZZhiChangData sourceZhiChangData, XYZ sourceVeOffset)
        {
            try
            {
                // Each item is rebuilt as a segment from BZPoint running LengthZhiChang along
                // VeZhiChang, then offset by half the thickness of its CurWallData.
                var linedes= Line.CreateBound(desZhiChangData.BZPoint, desZhiChangData.BZPoint + desZhiChangData.VeZhiChang * desZhiChangData.LengthZhiChang);
                var linesource= Line.CreateBound(sourceZhiChangData.BZPoint, sourceZhiChangData.BZPoint + sourceZhiChangData.VeZhiChang * sourceZhiChangData.LengthZhiChang);
                var curveDes = CurveUtils.OffsetCurve.TransformCv(linedes, desZhiChangData.CurWallData.Thick / 2, desVeOffset);
                var curveSource = CurveUtils.OffsetCurve.TransformCv(linesource, sourceZhiChangData.CurWallData.Thick / 2, sourceVeOffset);

                curveDes.MakeUnbound();
                curveSource.MakeUnbound();

                IntersectionResultArray ira = null;
                curveDes.Intersect(curveSource, out ira);
                if (ira == null || ira.Size == 0)
                    return null;
                return ira[0].XYZPoint;
            }
            catch (Exception)
            {
                // Any exception, for instance Line.CreateBound rejecting a segment too short for
                // Revit, is reported as no intersection.
                return null;
            }
        }

        /// <summary>
        /// 获得交点
        /// </summary>
        /// <param name="wallData"></param>
        /// <param name="pt"></param>
        /// <param name="veOffset"></param>
        /// <returns></returns>
        public static XYZ GetProject2WallEdgePt(LinkWallData_BZ wallData, XYZ pt, XYZ veOffset)
        {
            // Project returns the closest point on the bounded face, so a point lying beyond the
            // face's ends maps to the nearer end of that face.
            var curveMainBorder = CurveUtils.OffsetCurve.TransformCv(wallData.WallPath, wallData.Thick / 2, veOffset);
            IntersectionResult ir = curveMainBorder.Project(pt);
            return ir.XYZPoint;
        }

        /// <summary>
        /// 获得交点
        /// </summary>
        /// <param name="zhiChangData"></param>
        /// <param name="pt"></param>
        /// <param name="veOffset"></param>
        /// <returns></returns>
        public static XYZ GetProject2ZhiChangEdge(BZZhiChangData zhiChangData, XYZ pt, XYZ veOffset)
        {
            try
            {
                // Same as GetProject2WallEdgePt, but on the face of the segment built from
                // BZPoint, VeZhiChang and LengthZhiChang; a missing projection or any exception
                // gives null.
                var line = Line.CreateBound(zhiChangData.BZPoint, zhiChangData.BZPoint + zhiChangData.VeZhiChang * zhiChangData.LengthZhiChang);
                var curveMainBorder = CurveUtils.OffsetCurve.TransformCv(line, zhiChangData.CurWallData.Thick / 2, veOffset);
                IntersectionResult ir = curveMainBorder.Project(pt);
                if (ir != null)
                {
                    return ir.XYZPoint;
                }
                return null;
            }
            catch (Exception)
            {
                return null;
            }

        }

        /// <summary>
        /// 按墙体方向角度排序
        /// </summary>
        /// <param name="view"></param>
        /// <param name="lstWallData"></param>
        /// <param name="pt"></param>
        /// <returns></returns>
        public static List<LinkWallData_BZ> SortWallData(View view, List<LinkWallData_BZ> lstWallData, XYZ pt)
        {
            // Caches the view vectors for later calls, including GetFourInteract.
            m_CurView = view;
            m_XRight = view.RightDirection; m_ZFront = view.ViewDirection;

            List<LinkWallData_BZ> lstRetWallData = new List<LinkWallData_BZ>();

            // Insertion sort by the counterclockwise angle, in [0, 2π), from the view's right
            // direction to the wall's direction away from pt, about the view direction. A wall
            // goes before the first placed wall with a larger angle, so equal angles keep input
            // order. Example: angles 90°, 0°, 270° build [90°], then [0°, 90°], then [0°, 90°,
            // 270°].
            foreach (var wallData in lstWallData)
            {
                bool IsIn = false;

                var veWall = GetVeWallToNePt(wallData, pt);
                var fAngle = m_XRight.AngleOnPlaneTo(veWall, m_ZFront);
                for (int i = 0; i < lstRetWallData.Count; i++)
                {
                    var veWall2 = GetVeWallToNePt(lstRetWallData[i], pt);
                    var fAngle2 = m_XRight.AngleOnPlaneTo(veWall2, m_ZFront);
                    if (fAngle.LessThan(fAngle2))
                    {
                        IsIn = true;
                        lstRetWallData.Insert(i, wallData);
                        break;
                    }
                }
                if (!IsIn)
                {
                    lstRetWallData.Add(wallData);
                }
            }


            return lstRetWallData;
        }

        /// <summary>
        /// 按方向角度排序
        /// </summary>
        /// <param name="view"></param>
        /// <param name="lstZhiChangData"></param>
        /// <param name="veSortStart"></param>
        /// <param name="veAxis"></param>
        /// <returns></returns>
        public static List<BZZhiChangData> SortZhiChangData(View view, List<BZZhiChangData> lstZhiChangData, XYZ veSortStart = null, XYZ veAxis = null)
        {
            // Unlike SortWallData, only m_CurView is cached; the start and axis vectors stay
            // local, and null arguments default to the view's right direction and view direction.
            m_CurView = view;
            if (veSortStart == null)
            {
                veSortStart = view.RightDirection;
            }
            if (veAxis == null)
            {
                veAxis = view.ViewDirection;
            }

            List<BZZhiChangData> lstRetZhiChangData = new List<BZZhiChangData>();


            // Same insertion sort as SortWallData, but on each item's own VeZhiChang rather than a
            // direction derived from a point.
            foreach (var desZhiChangData in lstZhiChangData)
            {
                bool IsIn = false;
                var veDesZhiChang = desZhiChangData.VeZhiChang;
                var fAngle = veSortStart.AngleOnPlaneTo(veDesZhiChang, veAxis);
                for (int i = 0; i < lstRetZhiChangData.Count; i++)
                {
                    var veDesZhiChang2 = lstRetZhiChangData[i].VeZhiChang;
                    var fAngle2 = veSortStart.AngleOnPlaneTo(veDesZhiChang2, veAxis);
                    if (fAngle.LessThan(fAngle2))
                    {
                        IsIn = true;
                        lstRetZhiChangData.Insert(i, desZhiChangData);
                        break;
                    }
                }
                if (!IsIn)
                {
                    lstRetZhiChangData.Add(desZhiChangData);
                }

            }

            return lstRetZhiChangData;
        }


        /// <summary>
        /// 获得旋转方向上的下一个
        /// </summary>
        /// <param name="view"></param>
        /// <param name="lstZhiChangData"></param>
        /// <param name="curZhiChangData"></param>
        /// <param name="veZhiChangRotate"></param>
        /// <returns></returns>
        public static BZZhiChangData GetNextZhiChangData(View view, List<BZZhiChangData> lstZhiChangData, BZZhiChangData curZhiChangData, XYZ veZhiChangRotate)
        {
            // Sorted with the default view vectors, so index order is counterclockwise from the
            // view's right direction; curZhiChangData is expected to be in the list.
            var lstOrder = SortZhiChangData(view, lstZhiChangData);

            int nCurSel = lstOrder.IndexOf(curZhiChangData);

            //逆时针， 按照 LCR 的顺序旋转
            if (MathUtility.IsEqual(curZhiChangData.VeZhiChang.AngleOnPlaneTo(veZhiChangRotate, view.ViewDirection), Math.PI / 2, 0.001))
            {
                // When veZhiChangRotate is a quarter turn counterclockwise from the current
                // direction, within 0.001 radians, the index steps forward and the last wraps to
                // 0; with three items, index 2 becomes 0.
                if (nCurSel == (lstZhiChangData.Count - 1))
                {
                    nCurSel = 0;
                }
                else
                {
                    nCurSel++;
                }
            }
            else
            {
                // Any other rotation steps backward and 0 wraps to the last index; with three
                // items, index 0 becomes 2.
                if (nCurSel == 0)
                {
                    nCurSel = (lstZhiChangData.Count - 1);
                }
                else
                {
                    nCurSel--;
                }
            }

            return lstOrder[nCurSel];
        }


        /// <summary>
        /// Returns -1 when either wall is null; otherwise the unsigned angle in [0, π] between the
        /// two walls' directions leading away from pt, so it does not tell on which side one wall
        /// lies.
        /// </summary>
        public static double GetAngle(View view, LinkWallData_BZ desWallData, LinkWallData_BZ sourceWallData, XYZ pt)
        {
            if (sourceWallData == null || desWallData == null)
            {
                return -1;
            }

            var vSourceVe = GetVeWallToNePt(sourceWallData, pt);
            var vDesVe = GetVeWallToNePt(desWallData, pt);

            return vSourceVe.AngleTo(vDesVe);
        }

        /// <summary>
        /// Gives the wall's unit direction pointing away from whichever end is nearer pt: if the
        /// start is nearer, the line direction already points away, otherwise it is negated. Equal
        /// distances take the negated direction, and WallPath must be a Line.
        /// </summary>
        public static XYZ GetVeWallToNePt(LinkWallData_BZ wallData, XYZ pt)
        {
            var p1 = wallData.WallPath.GetEndPoint(0);
            var p2 = wallData.WallPath.GetEndPoint(1);
            var fDis1 = pt.DistanceTo(p1);
            var fDis2 = pt.DistanceTo(p2);
            var vWall = (wallData.WallPath as Line).Direction;
            if (fDis1.LessThan(fDis2))
            {
                return vWall;
            }
            return vWall.Negate();
        }


        /// <summary>
        /// 根据墙找相交区域
        /// </summary>
        /// <param name="lstWallData"></param>
        /// <param name="pt"></param>
        /// <returns></returns>
        private static List<XYZ> GetFourInteract(List<LinkWallData_BZ> lstWallData, XYZ pt)
        {
            // Expects a non-empty lstWallData, ordered as by SortWallData, and reads m_ZFront
            // cached by an earlier call.
            List<XYZ> lstGetIntersectPt = new List<XYZ>();

            List<LinkWallData_BZ> lstNewWall = new List<LinkWallData_BZ>();
            lstNewWall.AddRange(lstWallData);
            // Repeating the first wall at the end pairs every wall with its successor and the last
            // wall with the first, so N walls give N pairs.
            lstNewWall.Add(lstWallData[0]);

            List<XYZ> lstLastPt = new List<XYZ>();

            for (int i = 0; i < lstNewWall.Count - 1; i++)
            {

                var curWallData = lstNewWall[i];
                var veWallCur = GetVeWallToNePt(curWallData, pt);

                // Crossing the outward direction with the view direction turns it a quarter
                // clockwise about that direction; negating it picks the face on the
                // counterclockwise side.
                var vecor = veWallCur.CrossProduct(m_ZFront);


                var wall1LeftBorder = CurveUtils.OffsetCurve.TransformCv(curWallData.WallPath, curWallData.Thick / 2, vecor.Negate());
                var wall1RightBorder = CurveUtils.OffsetCurve.TransformCv(curWallData.WallPath, curWallData.Thick / 2, vecor);


                var wall2Data = lstNewWall[i + 1];
                var veWall2Cur = GetVeWallToNePt(wall2Data, pt);

                // With the negated axis and the negation below, the next wall is offset toward its
                // own clockwise side, the face turned back toward the current wall's
                // counterclockwise face when walls run counterclockwise, so the two faces bound
                // the gap between them.
                var vecor2 = veWall2Cur.CrossProduct(m_ZFront.Negate());


                var wall2LeftBorder = CurveUtils.OffsetCurve.TransformCv(wall2Data.WallPath, wall2Data.Thick / 2, vecor2.Negate());
                // Moves the next wall's face vertically to the current face's start height, so the
                // unbound lines lie at one elevation and can meet.
                wall2LeftBorder = CurveUtils.OffsetCurve.TransformCv(wall2LeftBorder, wall1LeftBorder.GetEndPoint(0).Z - wall2LeftBorder.GetEndPoint(0).Z, XYZ.BasisZ);

                wall2LeftBorder.MakeUnbound();

                wall1LeftBorder.MakeUnbound();

                IntersectionResultArray ira = null;
                wall1LeftBorder.Intersect(wall2LeftBorder, out ira);
                if (ira != null && ira.Size != 0)
                {
                    lstGetIntersectPt.Add(ira[0].XYZPoint);
                }

                // With exactly two walls, the current wall's other face is also tested against the
                // next wall's face; the pairs (A, B) and (B, A) then give up to four points in
                // all.
                if(lstWallData.Count == 2)
                {
                    wall1RightBorder.MakeUnbound();

                    ira = null;
                    wall1RightBorder.Intersect(wall2LeftBorder, out ira);
                    if (ira != null && ira.Size != 0)
                    {
                        lstGetIntersectPt.Add(ira[0].XYZPoint);
                    }
                }
            }

            return lstGetIntersectPt;
        }
    }
}
