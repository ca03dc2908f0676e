/*
 * Models a straight or polygonal section outline as an ordered list of XYZ points together with
 * four integer dimensions: tag number, diameter, span and rating. Perimeter, areas and volumes are
 * derived from these values. A section is built from explicit numbers, from a feature string read
 * as diameter@span or diameter@rating/span, or from a Revit family instance. For a family
 * instance, the outline is chosen by type name or recovered by chaining intersecting symbol lines,
 * then moved to model space by the instance transform. More than two points are read as a closed
 * polygon and two points as one segment. The static helpers split outlines into cloned two-point
 * segments and then trim or drop collinear overlapping ones, so the input sections themselves are
 * not modified.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using CommonWallAssembly.WallAction;
using HongYe.Revit;
using RebarSchedule;
using RoomPlanning;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ShapeGeometry
{
    /// <summary>
    /// 构件截面轮廓
    /// </summary>
    class DuctSection
    {
        /// <summary>
        /// Set from the feature string's separator type, otherwise 0; within this class it is only
        /// read back, copied and cloned.
        /// </summary>
        private int tagNumber;
        /// <summary>
        /// Squared in both area formulas; 0 by default.
        /// </summary>
        private int diameter;
        /// <summary>
        /// Divisor in GetCrossSectionArea, defaulting to 1000; 0 makes that area infinite, or NaN
        /// when the diameter is also 0.
        /// </summary>
        private int span;
        /// <summary>
        /// Used by GetEffectiveArea only when strictly between 5 and 900, so the default 1000 means
        /// the cross-section area is used.
        /// </summary>
        private int rating;
        /// <summary>
        /// Outline vertices; a family-instance section stores them in model coordinates. More than
        /// two vertices form a closed polygon, two form a single segment.
        /// </summary>
        private List<XYZ> points;
        /// <summary>
        /// 1 or 2 for the sample-wall family, straight or L shape, and 0 in every other case.
        /// </summary>
        private int shapeKind;

        /// <summary>
        /// 构件类型
        /// </summary>
        public int GetTagNumber()
        {
            return tagNumber;
        }

        public void SetTagNumber(int value)
        {
            tagNumber = value;
        }

        public int GetDiameter()
        {
            return diameter;
        }

        public void SetDiameter(int value)
        {
            diameter = value;
        }

        public int GetSpan()
        {
            return span;
        }

        public void SetSpan(int value)
        {
            span = value;
        }

        public int GetRating()
        {
            return rating;
        }

        public void SetRating(int value)
        {
            rating = value;
        }

        /// <summary>
        /// 墙点
        /// </summary>
        public List<XYZ> GetPoints()
        {
            // Returns the stored list itself, so a caller that changes it changes this section.
            return points;
        }

        public void SetPoints(List<XYZ> value)
        {
            // Stores the caller's list as given, without copying; Clone passes a fresh list so the
            // clone does not share it.
            points = value;
        }

        /// <summary>
        /// 构件子类型
        /// </summary>
        public int GetShapeKind()
        {
            return shapeKind;
        }

        public void SetShapeKind(int value)
        {
            shapeKind = value;
        }

        #region 扩展属性
        /// <summary>
        /// 几何中心点
        /// </summary>
        public XYZ Center
        {
            get
            {
                // Arithmetic mean of the vertices, not an area centroid; e.g. (0,0), (2,0), (2,2),
                // (0,2) give (1,1,0). An empty list returns XYZ.Zero instead of dividing by zero.
                XYZ centerXYZ = XYZ.Zero;
                if (GetPoints().Count == 0)
                {
                    return centerXYZ;
                }
                foreach (var item in GetPoints())
                {
                    centerXYZ += item;
                }
                centerXYZ /= GetPoints().Count;
                return centerXYZ;
            }
        }

        /// <summary>
        /// 方向
        /// </summary>
        public XYZ GetDirection()
        {
            // Unit vector from the first to the second point, so a two-point segment points from
            // its start to its end; with fewer than two points XYZ.Zero is returned.
            if (GetPoints().Count > 1)
            {
                return (GetPoints()[1] - GetPoints()[0]).Normalize();
            }
            return XYZ.Zero;
        }

        /// <summary>
        /// 外周长
        /// </summary>
        public double GetTotalLength()
        {
            // Sums every edge from GetLines, including the closing edge when there are more than
            // two points. E.g. a 2 by 3 rectangle gives 10, a two-point section gives its length,
            // and fewer points give 0.
            double perimeter = 0;
            foreach (var item in GetLines())
            {
                perimeter += item.Length;
            }
            return perimeter;
        }

        public double GetTotalVolume()
        {
            // Multiplies the perimeter by the cross-section area and divides by 304.8 squared;
            // GetEffectiveVolume below does the same with the effective area.
            return GetTotalLength() * GetCrossSectionArea() / (304.8 * 304.8);
        }

        public double GetEffectiveVolume()
        {
            return GetTotalLength() * GetEffectiveArea() / (304.8 * 304.8);
        }

        public double GetCrossSectionArea()
        {
            // Computes diameter² × π × 1000 / (4 × span); e.g. diameter 12 and span 200 give 144 ×
            // π × 1000 / 800 ≈ 565.5. The Math.PI factor promotes the integer product to double,
            // so the division is not truncated.
            return GetDiameter() * GetDiameter() * Math.PI * 1000 / (4 * GetSpan());
        }

        public double GetEffectiveArea()
        {
            // Uses the rating in place of the span only when 5 < rating < 900. E.g. diameter 12
            // and rating 150 give 144 × π × 1000 / 600 ≈ 754.0. The default 1000, or any rating at
            // or below 5, falls back to GetCrossSectionArea.
            if (GetRating() > 5 && GetRating() < 900)
            {
                return GetDiameter() * GetDiameter() * Math.PI * 1000 / (4 * GetRating());
            }
            else
            {
                return GetCrossSectionArea();
            }
        }

        /// <summary>
        /// 墙线
        /// </summary>
        public List<Line> GetLines()
        {
            // Builds one bound line per consecutive pair of points, plus the closing edge for
            // three or more points. Two points give one line; zero or one point give an empty
            // list.
            List<Line> lines = new List<Line>();
            if (GetPoints().Count > 1)
            {
                for (int i = 1; i < GetPoints().Count; i++)
                {
                    lines.Add(Line.CreateBound(GetPoints()[i - 1], GetPoints()[i]));
                }
                if (GetPoints().Count > 2)
                {
                    // 首尾相连
                    lines.Add(Line.CreateBound(GetPoints().Last(), GetPoints().First()));
                }
                return lines;
            }
            else
            {
                return lines;
            }
        }
        #endregion

        #region 构造函数

        /// <summary>
        /// 构造函数
        /// </summary>
        public DuctSection()
        {
            // Span and rating of 1000 make GetEffectiveArea fall back to the cross-section area.
            // The empty point list makes Center, GetDirection, GetLines and GetTotalLength return
            // zero or empty results.
            SetTagNumber(0);
            SetDiameter(0);
            SetSpan(1000);
            SetRating(1000);
            SetShapeKind(0);
            SetPoints(new List<XYZ>());
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        public DuctSection(int type, int diameter, int span)
        {
            // Rating stays at 1000, so the effective area equals the cross-section area until
            // SetRating changes it.
            SetTagNumber(type);
            SetDiameter(diameter);
            SetSpan(span);
            SetRating(1000);
            SetShapeKind(0);
            SetPoints(new List<XYZ>());
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        public DuctSection(int type, int diameter, int span, int rating)
        {
            // An explicit rating only takes effect in GetEffectiveArea when it lies strictly
            // between 5 and 900.
            SetTagNumber(type);
            SetDiameter(diameter);
            SetSpan(span);
            SetRating(rating);
            SetShapeKind(0);
            SetPoints(new List<XYZ>());
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="featureString">特征字符串</param>
        public DuctSection(string featureString)
        {
            // The tag number comes from RebarBar.GetSeparatorType applied to the whole string. The
            // dimensions come only from the text after the last '#', '&', '$' or apostrophe.
            SetTagNumber(RebarBar.GetSeparatorType(featureString));

            // That remainder is split on '@': the first part is the diameter, the second is either
            // "span" or "rating/span". E.g. "12@200" gives diameter 12, span 200, rating 1000, and
            // "12@150/200" gives rating 150, span 200. A remainder without '@' makes strArr[1]
            // throw IndexOutOfRangeException.
            string[] strArr = featureString.Split(new char[] { '#', '&', '$', '\'' }).Last().Split(new char[] { '@' });
            SetDiameter(ParseNumber(strArr[0]));
            string[] strArr2 = strArr[1].Split(new char[] { '/' });
            // Three or more '/'-separated parts match neither branch, so span and rating keep
            // their field default of 0.
            if (strArr2.Count() == 1)
            {
                SetSpan(ParseNumber(strArr2[0]));
                SetRating(1000);
            }
            else if (strArr2.Count() == 2)
            {
                SetRating(ParseNumber(strArr2[0]));
                SetSpan(ParseNumber(strArr2[1]));
            }

            SetShapeKind(0);

            SetPoints(new List<XYZ>());
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="familyInstance">族实例</param>
        public DuctSection(FamilyInstance familyInstance, View view)
        {
            // Outline points are built in the family's local coordinates, chosen by the instance's
            // type name, and moved to model space only after the switch.
            string FamilyTypeName = familyInstance.Name;
            List<XYZ> PointLocationList = new List<XYZ>();
            switch (FamilyTypeName)
            {
                // Rectangle with x from -Width to HOut + Width and y from -WOut - Width to Width,
                // listed around its edge. DWID is multiplied by 20 and divided by 304.8
                // (millimetres per foot) to give Width.
                case FamilyNameManager.C_CURTAIN:
                    {
                        Parameter DWIDParameter = familyInstance.GetParameter(ParameterNameManager.WALL_DWID);
                        double Width = DWIDParameter.AsDouble() * 20 / 304.8;

                        Parameter CLHParameter = familyInstance.GetParameter(ParameterNameManager.CURTAIN_OUTER_H);
                        double HOut = CLHParameter.AsDouble();

                        Parameter CLWParameter = familyInstance.GetParameter(ParameterNameManager.CURTAIN_OUTER_W);
                        double WOut = CLWParameter.AsDouble();

                        PointLocationList.Add(new XYZ(-Width, Width, 0));
                        PointLocationList.Add(new XYZ(-Width, -WOut - Width, 0));
                        PointLocationList.Add(new XYZ(HOut + Width, -WOut - Width, 0));
                        PointLocationList.Add(new XYZ(HOut + Width, Width, 0));
                        break;
                    }
                // Only two points, a segment along local X from -Width to Length + Width at y =
                // -Width, so GetLines yields one line and no closing edge.
                case FamilyNameManager.CURTAIN:
                    {
                        Parameter DWIDParameter = familyInstance.GetParameter(ParameterNameManager.WALL_DWID);
                        double Width = DWIDParameter.AsDouble() * 20 / 304.8;

                        Parameter LengthParameter = familyInstance.GetParameter(ParameterNameManager.CURTAIN_LENGTH);
                        double Length = LengthParameter.AsDouble();

                        PointLocationList.Add(new XYZ(-Width, -Width, 0));
                        PointLocationList.Add(new XYZ(Length + Width, -Width, 0));
                        break;
                    }
                case FamilyNameManager.SAMPLE_WALL2:  //普通墙
                    {
                        // A type parameter of 1 selects shape kind 1; any other value selects 2,
                        // and the existing comment names these straight and L-shaped.
                        Parameter TypeParameter = familyInstance.GetParameter(ParameterNameManager.SAMPLE_WALL2_TYPE);
                        SetShapeKind(TypeParameter.AsInteger() == 1 ? 1 : 2);  //一字型和L型

                        // 100 mm expressed in feet. It is subtracted from both leg lengths, and in
                        // the L shape it also shifts the inner corner.
                        double StubString = 100.0 / 304.8;
                        Parameter LengthParameterA = familyInstance.GetParameter(ParameterNameManager.SAMPLE_WALL2_LA);
                        double LengthA = LengthParameterA.AsDouble() - StubString;
                        Parameter LengthParameterB = familyInstance.GetParameter(ParameterNameManager.SAMPLE_WALL2_LB);
                        double LengthB = LengthParameterB.AsDouble() - StubString;

                        Parameter ThickParameter = familyInstance.GetParameter(ParameterNameManager.SAMPLE_WALL2_THICK);
                        double Thick = ThickParameter.AsDouble();
                        // Both shapes are four-point closed polygons between y = 0 and y = Thick,
                        // starting at x = -LengthB; they differ only in the two right-hand x
                        // values. E.g. straight with LengthA 2 and LengthB 1 (after subtraction)
                        // gives (-1,Thick), (0,Thick), (1,0), (-1,0).
                        if (GetShapeKind() == 1)
                        {
                            // 一字型
                            PointLocationList.Add(new XYZ(-LengthB, Thick, 0));            // 顺时针修改
                            PointLocationList.Add(new XYZ(0, Thick, 0));
                            PointLocationList.Add(new XYZ(LengthA - LengthB, 0, 0));
                            PointLocationList.Add(new XYZ(-LengthB, 0, 0));
                        }
                        else
                        {
                            // L型
                            PointLocationList.Add(new XYZ(-LengthB, Thick, 0));
                            PointLocationList.Add(new XYZ(-StubString, Thick, 0));
                            PointLocationList.Add(new XYZ(LengthA - LengthB - StubString, 0, 0));
                            PointLocationList.Add(new XYZ(-LengthB, 0, 0));
                        }
                        break;
                    }
                default:
                    {
                        // Any other type name takes the outline from the instance's own line
                        // geometry, and that list may be empty.
                        PointLocationList = GetBeamFormworkOutlinePoints(familyInstance, view);
                        break;
                    }
            }

            // The instance transform is applied to the points from every branch, so all stored
            // points end up in model coordinates.
            Transform mInstanceToTransform = familyInstance.GetTransform();

            for (int i = 0; i < PointLocationList.Count; i++)
            {
                PointLocationList[i] = mInstanceToTransform.OfPoint(PointLocationList[i]);    //顺时针
            }

            SetPoints(PointLocationList);

            // Resets the dimensions to the parameterless defaults. Shape kind is set only in the
            // sample-wall branch and otherwise stays at its field default of 0.
            SetTagNumber(0);
            SetDiameter(0);
            SetSpan(1000);
            SetRating(1000);
        }

        /// <summary>
        /// 由族实例的线几何求外轮廓点
        /// </summary>
        /// <param name="familyInstance"></param>
        /// <param name="view"></param>
        List<XYZ> GetBeamFormworkOutlinePoints(FamilyInstance familyInstance, View view)
        {
            // Geometry is read as shown in the given view, with references computed.
            List<XYZ> list = new List<XYZ>();
            Options opt = new Options();
            opt.ComputeReferences = true;
            opt.View = view;
            GeometryElement geometryElement = familyInstance.get_Geometry(opt);
            List<Line> lines = new List<Line>();

            // Symbol geometry is in the family's local coordinates, which is why the constructor
            // applies the instance transform to the result.
            foreach (GeometryObject geoOb in geometryElement) //族实例几何体
            {
                // Only top-level GeometryInstance objects are read. Any other kind of object is
                // skipped.
                if (!(geoOb is GeometryInstance geoInstance))
                {
                    continue;
                }
                foreach (GeometryObject geob in geoInstance.GetSymbolGeometry())
                {
                    // Only Line objects longer than 0.14 are collected; arcs and other curve types
                    // are ignored.
                    if (geob is Line line && line.Length > 0.14)
                    {
                        lines.Add(line);
                    }
                }
            }

            // With no usable lines the outline is empty.
            if (lines.Count < 1)
            {
                return list;
            }
            // Each line is lengthened by 0.1 at both ends so that lines meeting end to end still
            // yield an intersection point.
            for (int i = 0; i < lines.Count; i++)
            {
                lines[i] = ExtendLine(lines[i], 0.1);
            }

            // Chains the lines, starting from the first one. Each pass searches the remaining
            // lines for one that intersects the current last line; on a match it records the
            // intersection point, makes that line current and removes it. The loop ends when a
            // pass finds no match, and lines never reached are left out.
            Line line1 = lines[0];
            Line lineLast = line1;
            lines.RemoveAt(0);
            bool flag = true;
            while (flag)
            {
                flag = false;
                for (int i = 0; i < lines.Count; i++)
                {
                    XYZ pt = CommonMethod.CurveUtils.CurveIntersect.Intersect(lineLast, lines[i]);
                    if (pt != null)
                    {
                        list.Add(pt);
                        lineLast = lines[i];
                        lines.RemoveAt(i);
                        flag = true;
                        break;
                    }
                }
            }
            // Closing corner between the last chained line and the first one; without it the
            // corner at the chain's start would be missing.
            XYZ ptLast = CommonMethod.CurveUtils.CurveIntersect.Intersect(lineLast, line1);
            if (ptLast != null)
            {
                list.Add(ptLast);
            }
            // After collinear points are removed, fewer than three points counts as no closed
            // outline. In that case the first line's extended endpoints are returned as a
            // two-point segment.
            list = RoomPlanBuilder.RemoveCollinearPoints(list);
            if (list.Count < 3)
            {
                list = new List<XYZ>();
                list.Add(line1.GetEndPoint(0));
                list.Add(line1.GetEndPoint(1));
            }
            return list;
        }
        #endregion

        #region 方法
        /// <summary>
        /// 判断墙体是否相同
        /// </summary>
        /// <param name="wall"></param>
        /// <param name="pt"></param>
        /// <param name="tolerance">一定要大于最后的误差</param>
        /// <returns></returns>
        public bool IsSimilarTo(DuctSection wall, XYZ pt = null, double tolerance = 0.4)
        {
            // Sections with different point counts are never similar.
            if (GetPoints().Count != wall.GetPoints().Count)
            {
                return false;
            }

            // With pt given, the midpoint of this center and pt must lie within tolerance of the
            // other section's center. E.g. this center (0,0) and pt (2,0) give midpoint (1,0),
            // which matches a center at (1,0) with distance 0.
            if (pt != null && ((Center + pt) * 0.5).DistanceTo(wall.Center) > tolerance)
            {
                return false;
            }

            // Edge vectors of both outlines, including the last-to-first edge, so a two-point
            // section yields the segment and its reverse.
            List<XYZ> wallDirection = new List<XYZ>();
            List<XYZ> wallDirection2 = new List<XYZ>();
            wallDirection.Add(GetPoints().First() - GetPoints().Last());
            for (int i = 1; i < GetPoints().Count; i++)
            {
                wallDirection.Add(GetPoints()[i] - GetPoints()[i - 1]);
            }
            wallDirection2.Add(wall.GetPoints().First() - wall.GetPoints().Last());
            for (int i = 1; i < wall.GetPoints().Count; i++)
            {
                wallDirection2.Add(wall.GetPoints()[i] - wall.GetPoints()[i - 1]);
            }
            // Each edge of this section is halved and matched against the other section's
            // remaining edges, in either direction, within 0.02; a match removes that edge so it
            // counts once. E.g. edge (2,0,0) halves to (1,0,0) and matches (1,0,0) or (-1,0,0).
            // The result is true only when every edge of the other section was matched.
            for (int i = 0; i < wallDirection.Count; i++)
            {
                for (int j = 0; j < wallDirection2.Count; j++)
                {
                    if (HYRevitCode.XYZUtility.XYZUtilityMethod.IsEqual((wallDirection[i] / 2), wallDirection2[j], 0.02) 
                        || HYRevitCode.XYZUtility.XYZUtilityMethod.IsEqual((wallDirection[i] / 2), -wallDirection2[j], 0.02))
                    {
                        wallDirection2.RemoveAt(j);
                        j--;
                        break;
                    }
                }
            }

            if (wallDirection2.Count == 0)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// 判断墙体是否相交
        /// </summary>
        /// <param name="wall"></param>
        /// <returns></returns>
        public bool IntersectsWith(DuctSection wall)
        {
            // Every edge of both outlines is lengthened by 0.03 at each end, so edges that just
            // meet or fall slightly short still count. The first intersecting pair returns true;
            // an outline with fewer than two points gives no lines and therefore false.
            foreach (var line in GetLines())
            {
                Line curveA = ExtendLine(line, 0.03);

                foreach (var line2 in wall.GetLines())
                {
                    Line curveB = ExtendLine(line2, 0.03);

                    if (CommonMethod.CurveUtils.CurveIntersect.IntersectPoints(curveA, curveB).Count > 0)
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// 判断几何中心点是否在给定轮廓内
        /// </summary>
        /// <param name="outline"></param>
        /// <returns></returns>
        public bool ContainsCenter(List<XYZ> outline)
        {
            // Fewer than three vertices cannot enclose a point, so the result is false.
            if (outline.Count < 3)
            {
                return false;
            }
            // Copies the outline and appends its first point so the last edge closes the polygon;
            // the caller's list is not changed.
            List<XYZ> ptList = new List<XYZ>(outline);
            ptList.Add(ptList.First());
            List<Curve> curves = new List<Curve>();
            for (int i = 1; i < ptList.Count; i++)
            {
                curves.Add(Line.CreateBound(ptList[i - 1], ptList[i]));
            }
            // Only a result of 1 from IsPointInCurves counts as inside; every other value returns
            // false.
            if (CommonMethod.CurveUtils.PointInCurves.IsPointInCurves(Center, curves) == 1)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// 在孔洞区域内判断
        /// </summary>
        /// <param name="tap"></param>
        /// <returns></returns>
        public bool IsConnectorAligned(FamilyInstance tap)
        {
            try
            {
                // Builds the tap point in local coordinates. X is OutW, negated when the trim flag
                // is 1. Y is HighH, negated when the direction flag is 0 and dropped when the
                // select flag is 0. E.g. OutW 2, HighH 1, trim 0, direction 1, select 1 give
                // (2,1,0) before the transform.
                XYZ TapCenterPoint = XYZ.Zero;
                double HighH = tap.GetParameter(ParameterNameManager.C_TAP_H).AsDouble();           //高方向
                double OutW = tap.GetParameter(ParameterNameManager.C_TAP_W).AsDouble();            //长方向
                int Select_H = tap.GetParameter(ParameterNameManager.C_TAP_SELECT_H).AsInteger();   //高方向偏移开关
                int TRim = tap.GetParameter(ParameterNameManager.C_TAP_TRIM).AsInteger();           //反转判断
                int DirectionH = tap.GetParameter(ParameterNameManager.C_TAP_DIR).AsInteger();      //高方向旋转
                XYZ WOffset = new XYZ(OutW, 0, 0);
                if (TRim == 1)
                {
                    WOffset = -WOffset;
                }
                XYZ HOffset = new XYZ(0, HighH, 0);
                if (DirectionH == 0)
                {
                    HOffset = -HOffset;
                }
                if (Select_H == 0)
                {
                    HOffset = XYZ.Zero;
                }

                TapCenterPoint = WOffset + HOffset;
                TapCenterPoint = tap.GetTransform().OfPoint(TapCenterPoint);   //顺时针

                // The tap counts as aligned when its transformed point lies within 0.01 of any
                // outline edge.
                if (GetDistanceToOutline(TapCenterPoint) < 0.01)
                {
                    return true;
                }
                return false;
            }
            catch
            {
                // Any exception while reading parameters or transforming gives false instead of
                // propagating.
                return false;
            }
        }

        /// <summary>
        /// 计算自身与空间点最近的距离
        /// </summary>
        /// <param name="xyz"></param>
        /// <returns></returns>
        public double GetDistanceToOutline(XYZ xyz)
        {
            // 1000 is returned as the distance when the list is null or has fewer than two points.
            double distance = 1000;
            if (GetPoints() == null || GetPoints().Count < 2)
                return distance;

            // The query point is passed through SetPointZValue with the first outline point's Z
            // before any distance is measured.
            xyz = CommonMethod.XYZUtils.SetPointZValue(xyz, GetPoints()[0].Z);

            // Keeps the smallest distance to the nearest point on each edge, closing edge
            // included.
            foreach (var curve in GetLines())
            {
                XYZ pointOnCurve = CommonMethod.CurveUtils.PointInCurves.GetCloestPointOnCurve(xyz, curve);
                double d = xyz.DistanceTo(pointOnCurve);
                if (d < distance)
                {
                    distance = d;
                }
            }
            return distance;
        }

        /// <summary>
        /// 判断墙点是否相同
        /// </summary>
        /// <param name="wall"></param>
        /// <returns></returns>
        public bool HasSamePoints(DuctSection wall)
        {
            // Works on a copy so removals do not touch this section's points. Each point of the
            // other section removes at most one own point within 0.001. The result is true when
            // every own point was matched, so extra points in the other section do not matter;
            // e.g. own {A,B} against {B,A,C} gives true.
            List<XYZ> ptList1 = new List<XYZ>(GetPoints());
            foreach (var item in wall.GetPoints())
            {
                for (int i = 0; i < ptList1.Count; i++)
                {
                    if (HYRevitCode.XYZUtility.XYZUtilityMethod.IsEqual(item, ptList1[i], 0.001))
                    {
                        ptList1.RemoveAt(i);
                        break;
                    }
                }
            }
            if (ptList1.Count == 0)
            {
                return true;
            }
            return false;
        }
        #endregion


        /// <summary>
        /// 设置构件属性
        /// </summary>
        /// <param name="wall"></param>
        public void CopyDimensionsFrom(DuctSection wall)
        {
            // Copies the four numbers only; points and shape kind stay as they are.
            SetTagNumber(wall.GetTagNumber());
            SetDiameter(wall.GetDiameter());
            SetSpan(wall.GetSpan());
            SetRating(wall.GetRating());
        }
        public static DuctSection Clone(DuctSection wall)
        {
            // The clone gets a new list holding the same XYZ objects. Shape kind is not copied and
            // stays 0 from the parameterless constructor.
            DuctSection WIn = new DuctSection();
            WIn.SetTagNumber(wall.GetTagNumber());
            WIn.SetDiameter(wall.GetDiameter());
            WIn.SetSpan(wall.GetSpan());
            WIn.SetRating(wall.GetRating());
            WIn.SetPoints(new List<XYZ>(wall.GetPoints()));
            return WIn;
        }
        #region 墙计算
        /// <summary>
        /// 计算面积
        /// </summary>
        /// <param name="InWall"></param>
        /// <returns></returns>
        public static double SumAreas(List<DuctSection> InWall, bool newMethod = false)
        {
            // newMethod selects GetEffectiveArea instead of GetCrossSectionArea for every section;
            // an empty list sums to 0.
            double OutValue = 0;
            foreach (var wall in InWall)
            {
                if (newMethod)
                {
                    OutValue += wall.GetEffectiveArea();
                }
                else
                {
                    OutValue += wall.GetCrossSectionArea();
                }
            }
            return OutValue;
        }

        /// <summary>
        /// 拆分长墙
        /// </summary>
        /// <param name="InWall"></param>
        /// <returns></returns>
        public static List<DuctSection> SplitIntoSegments(List<DuctSection> InWall)
        {
            // Each consecutive pair of points becomes a cloned two-point section, plus the closing
            // pair when there are more than two points. E.g. a four-point outline gives four
            // segments, a two-point one gives one, and fewer points give none.
            List<DuctSection> OutValue = new List<DuctSection>();
            foreach (var wall in InWall)
            {
                DuctSection ws;
                for (int i = 1; i < wall.GetPoints().Count; i++)
                {
                    List<XYZ> theXYZ = new List<XYZ>();
                    theXYZ.Add(wall.GetPoints()[i - 1]);
                    theXYZ.Add(wall.GetPoints()[i]);
                    ws = DuctSection.Clone(wall);
                    ws.SetPoints(theXYZ);
                    OutValue.Add(ws);
                }
                if (wall.GetPoints().Count > 2)
                {
                    // 首尾相连
                    List<XYZ> theXYZ = new List<XYZ>();
                    theXYZ.Add(wall.GetPoints().Last());
                    theXYZ.Add(wall.GetPoints().First());
                    ws = DuctSection.Clone(wall);
                    ws.SetPoints(theXYZ);
                    OutValue.Add(ws);
                }
            }
            return OutValue;
        }

        /// <summary>
        /// 删除重复墙
        /// </summary>
        /// <param name="InWall"></param>
        /// <returns></returns>
        public static List<DuctSection> MergeOverlapping(List<DuctSection> InWall)
        {
            // OutWall starts with the same segment objects as InvertionWall and also receives new
            // trimmed segments, so each segment is compared with every other, including ones
            // created during the loop.
            List<DuctSection> InvertionWall = SplitIntoSegments(InWall);            // 拆分墙体，保证一根墙只有两个点
            List<DuctSection> OutWall = new List<DuctSection>(InvertionWall);
            for (int i = 0; i < InvertionWall.Count; i++)
            {
                // 剔除同一方向平行重复
                XYZ Direction = InvertionWall[i].GetDirection();
                // The normal is the direction turned 90° about Z. Projections onto the direction
                // give each segment an interval along the line, and projection onto the normal
                // gives its offset across it. For this segment DirectionDot < DirectionDot2, since
                // the direction runs from its first point to its second.
                XYZ DirectionNormal = Autodesk.Revit.DB.Transform.CreateRotation(XYZ.BasisZ, Math.PI * 0.5).OfVector(Direction);
                double DirectionDot = InvertionWall[i].GetPoints()[0].DotProduct(Direction);
                double DirectionDot2 = InvertionWall[i].GetPoints()[1].DotProduct(Direction);
                double DirectionLD = InvertionWall[i].GetPoints()[0].DotProduct(DirectionNormal);
                for (int i2 = 0; i2 < OutWall.Count; i2++)
                {
                    // A segment is skipped against itself through HasSamePoints, and non-parallel
                    // segments are skipped too.
                    if (CommonMethod.XYZUtils.IsParallel(Direction, OutWall[i2].GetDirection(), 0.001) && !InvertionWall[i].HasSamePoints(OutWall[i2]))
                    {
                        // Interval of the other segment on the same axis, reordered so
                        // DirectionDot3 ≤ DirectionDot4; BSwap records that its first point is the
                        // far end.
                        double DirectionDot3 = OutWall[i2].GetPoints()[0].DotProduct(Direction);
                        double DirectionDot4 = OutWall[i2].GetPoints()[1].DotProduct(Direction);
                        double DirectionLD2 = OutWall[i2].GetPoints()[0].DotProduct(DirectionNormal);
                        bool BSwap = false;
                        if (DirectionDot3 > DirectionDot4)
                        {
                            double SwapValue = DirectionDot4;
                            DirectionDot4 = DirectionDot3;
                            DirectionDot3 = SwapValue;
                            BSwap = true;
                        }
                        // Requires near-equal offsets, meaning the segments are collinear within
                        // 0.05, and overlapping intervals under the same tolerance. The next test
                        // then leaves out the case where the other segment lies inside this one.
                        if (HYCodeBase.Math.MathUtility.IsEqual(DirectionLD2, DirectionLD, 0.05)  //方向线相距近
                            && !HYCodeBase.Math.MathUtility.Lessthan_Or_Equal(DirectionDot4, DirectionDot, 0.05)     //不构成重叠情况
                            && !HYCodeBase.Math.MathUtility.Greaterthan_Or_Equal(DirectionDot3, DirectionDot2, 0.05))   //不构成重叠情况
                        {
                            //判断重叠区间
                            //另一个墙体不在本墙体范围内
                            if (!HYCodeBase.Math.MathUtility.Greaterthan_Or_Equal(DirectionDot3, DirectionDot, 0.05) ||
                            !HYCodeBase.Math.MathUtility.Lessthan_Or_Equal(DirectionDot4, DirectionDot2, 0.05)
                            )
                            {
                                //本墙体被另一个墙体覆盖
                                if (HYCodeBase.Math.MathUtility.Lessthan_Or_Equal(DirectionDot3, DirectionDot, 0.05) &&
                                HYCodeBase.Math.MathUtility.Greaterthan_Or_Equal(DirectionDot4, DirectionDot2, 0.05)
                                )
                                {
                                    // This segment is fully covered, so it is dropped from both
                                    // lists. The i-- and break make the loop continue at the same
                                    // index, which now holds the next segment.
                                    OutWall.Remove(InvertionWall[i]);
                                    InvertionWall.RemoveAt(i);
                                    i--;
                                    break;
                                }
                                // This segment is trimmed only when its diameter is at least the
                                // other's; otherwise it stays unchanged here.
                                if (InvertionWall[i].GetDiameter() >= OutWall[i2].GetDiameter())
                                {
                                    // The other segment starts before this one, so the kept part
                                    // runs from the other's far end to this segment's second
                                    // point. E.g. this on 0..10 and the other on -2..4 give a new
                                    // segment on 4..10.
                                    if (HYCodeBase.Math.MathUtility.LessThan(DirectionDot3, DirectionDot, 0.05))
                                    {
                                        List<XYZ> TempXYZ = new List<XYZ>();
                                        TempXYZ.Add(OutWall[i2].GetPoints()[BSwap ? 0 : 1]);
                                        TempXYZ.Add(InvertionWall[i].GetPoints()[1]);
                                        DuctSection ws = DuctSection.Clone(InvertionWall[i]);
                                        ws.SetPoints(TempXYZ);
                                        // The trimmed copy is appended to both lists, so it is
                                        // compared again later in the loop.
                                        InvertionWall.Add(ws);
                                        OutWall.Add(ws);
                                        OutWall.Remove(InvertionWall[i]);
                                        InvertionWall.RemoveAt(i);
                                        i--;
                                        break;
                                    }
                                    else
                                    {
                                        // The other segment ends past this one, so the kept part
                                        // runs from this segment's first point to the other's near
                                        // end; e.g. this on 0..10 and the other on 6..12 give
                                        // 0..6.
                                        List<XYZ> TempXYZ = new List<XYZ>();
                                        TempXYZ.Add(InvertionWall[i].GetPoints()[0]);
                                        TempXYZ.Add(OutWall[i2].GetPoints()[BSwap ? 1 : 0]);
                                        DuctSection ws = DuctSection.Clone(InvertionWall[i]);
                                        ws.SetPoints(TempXYZ);
                                        InvertionWall.Add(ws);
                                        OutWall.Add(ws);
                                        OutWall.Remove(InvertionWall[i]);
                                        InvertionWall.RemoveAt(i);
                                        i--;
                                        break;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            // The result holds trimmed and untouched two-point segments.
            return InvertionWall;
        }

        /// <summary>
        /// 删除多余墙
        /// </summary>
        /// <param name="InWall"></param>
        /// <param name="OtherWall"></param>
        /// <returns></returns>
        public static List<DuctSection> MergeAcross(List<DuctSection> InWall, List<DuctSection> OtherWall)
        {
            // Uses the same interval test as MergeOverlapping, but each segment from InWall is
            // compared only with the split segments of OtherWall.
            List<DuctSection> InvertionWall = SplitIntoSegments(InWall);            // 拆分墙体，保证一根墙只有两个点
            List<DuctSection> InvertionWall2 = SplitIntoSegments(OtherWall);

            for (int i = 0; i < InvertionWall.Count; i++)
            {
                // 剔除同一方向平行重复
                XYZ Direction = InvertionWall[i].GetDirection();
                XYZ DirectionNormal = Autodesk.Revit.DB.Transform.CreateRotation(XYZ.BasisZ, Math.PI * 0.5).OfVector(Direction);
                double DirectionDot = InvertionWall[i].GetPoints()[0].DotProduct(Direction);
                double DirectionDot2 = InvertionWall[i].GetPoints()[1].DotProduct(Direction);
                double DirectionLD = InvertionWall[i].GetPoints()[0].DotProduct(DirectionNormal);
                for (int i2 = 0; i2 < InvertionWall2.Count; i2++)
                {
                    if (CommonMethod.XYZUtils.IsParallel(Direction, InvertionWall2[i2].GetDirection(), 0.001) && !InvertionWall[i].HasSamePoints(InvertionWall2[i2]))
                    {
                        double DirectionDot3 = InvertionWall2[i2].GetPoints()[0].DotProduct(Direction);
                        double DirectionDot4 = InvertionWall2[i2].GetPoints()[1].DotProduct(Direction);
                        double DirectionLD2 = InvertionWall2[i2].GetPoints()[0].DotProduct(DirectionNormal);
                        bool BSwap = false;
                        if (DirectionDot3 > DirectionDot4)
                        {
                            double SwapValue = DirectionDot4;
                            DirectionDot4 = DirectionDot3;
                            DirectionDot3 = SwapValue;
                            BSwap = true;
                        }
                        if (HYCodeBase.Math.MathUtility.IsEqual(DirectionLD2, DirectionLD, 0.05)  //方向线相距近
                            && !HYCodeBase.Math.MathUtility.Lessthan_Or_Equal(DirectionDot4, DirectionDot, 0.05)     //不构成重叠情况
                            && !HYCodeBase.Math.MathUtility.Greaterthan_Or_Equal(DirectionDot3, DirectionDot2, 0.05))   //不构成重叠情况
                        {
                            //判断重叠区间
                            //另一个墙体不在本墙体范围内
                            if (!HYCodeBase.Math.MathUtility.Greaterthan_Or_Equal(DirectionDot3, DirectionDot, 0.05) ||
                            !HYCodeBase.Math.MathUtility.Lessthan_Or_Equal(DirectionDot4, DirectionDot2, 0.05)
                            )
                            {
                                //本墙体被另一个墙体覆盖
                                if (HYCodeBase.Math.MathUtility.Lessthan_Or_Equal(DirectionDot3, DirectionDot, 0.05) &&
                                HYCodeBase.Math.MathUtility.Greaterthan_Or_Equal(DirectionDot4, DirectionDot2, 0.05)
                                )
                                {
                                    // A fully covered segment is left out of the returned list,
                                    // and i-- with break continues at the same index.
                                    InvertionWall2.Remove(InvertionWall[i]);
                                    InvertionWall.RemoveAt(i);
                                    i--;
                                    break;
                                }
                                // Same diameter rule as MergeOverlapping, compared against the
                                // OtherWall segment.
                                if (InvertionWall[i].GetDiameter() >= InvertionWall2[i2].GetDiameter())
                                {
                                    if (HYCodeBase.Math.MathUtility.LessThan(DirectionDot3, DirectionDot, 0.05))
                                    {
                                        List<XYZ> TempXYZ = new List<XYZ>();
                                        TempXYZ.Add(InvertionWall2[i2].GetPoints()[BSwap ? 0 : 1]);
                                        TempXYZ.Add(InvertionWall[i].GetPoints()[1]);
                                        DuctSection ws = DuctSection.Clone(InvertionWall[i]);
                                        ws.SetPoints(TempXYZ);
                                        // The trimmed copy is appended only to InvertionWall, so
                                        // it is later compared with OtherWall's segments again.
                                        InvertionWall.Add(ws);
                                        InvertionWall.RemoveAt(i);
                                        i--;
                                        break;
                                    }
                                    else
                                    {
                                        List<XYZ> TempXYZ = new List<XYZ>();
                                        TempXYZ.Add(InvertionWall[i].GetPoints()[0]);
                                        TempXYZ.Add(InvertionWall2[i2].GetPoints()[BSwap ? 1 : 0]);
                                        DuctSection ws = DuctSection.Clone(InvertionWall[i]);
                                        ws.SetPoints(TempXYZ);
                                        InvertionWall.Add(ws);
                                        InvertionWall.RemoveAt(i);
                                        i--;
                                        break;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            // Only segments derived from InWall are returned.
            return InvertionWall;
        }

        /// <summary>
        /// 延长线的两头距离
        /// </summary>
        /// <param name="line"></param>
        /// <param name="length"></param>
        /// <returns></returns>
        public static Line ExtendLine(Line line, double length)
        {
            // Moves the start back and the end forward by length along the unit direction, so the
            // line grows by twice that length; e.g. a line of 1 extended by 0.1 becomes 1.2.
            XYZ Direction = line.Direction;
            XYZ PointShart = line.GetEndPoint(0) - length * Direction;
            XYZ PointEnd = line.GetEndPoint(1) + length * Direction;
            return Line.CreateBound(PointShart, PointEnd);
        }

        /// <summary>
        /// 判断套管是否在墙体
        /// </summary>
        /// <param name="WallD"></param>
        /// <param name="Pipe"></param>
        /// <returns></returns>
        public static bool IsCompatibleWith(DuctSection WallD, DuctSection Pipe)
        {
            // False when WallD's diameter is smaller than Pipe's, or its span is larger than
            // Pipe's.
            if (WallD.GetDiameter() < Pipe.GetDiameter() || WallD.GetSpan() > Pipe.GetSpan())
            {
                return false;
            }
            // False when the smaller of WallD's span and rating exceeds Pipe's rating.
            if (Math.Min(WallD.GetSpan(), WallD.GetRating()) > Pipe.GetRating())
            {
                return false;
            }
            // False when WallD's span is more than twice its rating; e.g. span 300 with rating 100
            // fails.
            if (WallD.GetSpan() > WallD.GetRating() * 2)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// 获取物件中心
        /// </summary>
        /// <param name="InWall"></param>
        /// <returns></returns>
        public static XYZ GetBoundsCenter(List<DuctSection> InWall)
        {
            // Returns XYZ.Zero when the list, the first section's points or its first point are
            // missing.
            XYZ OutValue = XYZ.Zero;
            if (InWall == null || InWall.Count == 0 || InWall[0].GetPoints() == null || InWall[0].GetPoints().Count == 0 || InWall[0].GetPoints()[0] == null)
            {
                return OutValue;
            }
            // The bounds start at the first point and grow over every non-null point of every
            // section; sections with a null list are skipped.
            double MinX = InWall[0].GetPoints()[0].X;
            double MaxX = InWall[0].GetPoints()[0].X;
            double MinY = InWall[0].GetPoints()[0].Y;
            double MaxY = InWall[0].GetPoints()[0].Y;
            foreach (var item in InWall)
            {
                if (item.GetPoints() != null)
                {
                    foreach (var point in item.GetPoints())
                    {
                        if (point != null)
                        {
                            if (MaxX < point.X) MaxX = point.X;
                            if (MinX > point.X) MinX = point.X;
                            if (MaxY < point.Y) MaxY = point.Y;
                            if (MinY > point.Y) MinY = point.Y;
                        }
                    }

                }
            }
            // Center of the XY bounding box, with Z fixed at 0; e.g. points (0,0,5) and (4,2,7)
            // give (2,1,0).
            OutValue = new XYZ((MaxX + MinX) * 0.5, (MaxY + MinY) * 0.5, 0);
            return OutValue;
        }

        /// <summary>
        /// 字串转int
        /// </summary>
        /// <param name="InValue"></param>
        /// <returns></returns>
        public int ParseNumber(string InValue)
        {
            // A null string gives 0.
            if (InValue == null)
                return 0;
            // Strips every character except digits, '-', '+' and '.', then converts; e.g. "Φ12"
            // gives 12. A result that is empty or contains '.' makes Convert.ToInt32 throw
            // FormatException.
            return Convert.ToInt32(
                System.Text.RegularExpressions.Regex.Replace(InValue, @"[^-+\d.]", "")
                );
        }



        #endregion
    }
}
