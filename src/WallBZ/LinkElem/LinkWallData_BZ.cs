/*
 * Holds the geometry of one Revit wall and its links to neighbouring walls, columns, beams and
 * openings, and uses them to compute an extended wall length and to classify the junction at a
 * point. The Element constructor reads thickness, length and path from the wall through InitBZData
 * and creates empty connection lists. Other code fills those lists before CalWallLength,
 * GetEnumTypeBZ or GetEnumTypBZ run. The endpoints go to XML as strings, and WallPath is rebuilt
 * from them when no curve is held. Methods that read Direction cast WallPath to Line, so they need
 * a straight wall.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using Autodesk.Revit.DB;
using CommonBase.ReflectionUtils;
using HYCodeBase.Math;
using HYRevitCode.XYZUtility;
using WallDesign.WallBZ.TypesBZ;
using WelviVio.Revit;

namespace WallDesign.WallBZ.LinkElem
{
    [Serializable]
    public class LinkWallData_BZ : LinkElemData_BZ
    {
        //墙路径
        private Curve m_WallPath = null;
        /// <summary>
        /// XmlIgnore keeps the curve itself out of XML. When m_WallPath is null, as after
        /// deserialization, the getter builds a bound line from the two endpoints once and caches
        /// it. Both endpoints must therefore be set before the first read.
        /// </summary>
        [XmlIgnore]
        public Curve WallPath
        {
            get
            {
                if (m_WallPath == null)
                {
                    m_WallPath = Autodesk.Revit.DB.Line.CreateBound(WallPathPtS,WallPathPtE);
                }
                return m_WallPath;
            }
        }

        //墙路径点起点
        private XYZ m_WallPathPtS = null;
        [XmlIgnore]
        public XYZ WallPathPtS
        {
            get { return m_WallPathPtS; }
            set { m_WallPathPtS = value; }
        }
        /// <summary>
        /// XmlSerializer reads and writes the point through this string, and the setter feeds
        /// WallPathPtS. The curve cache is not cleared here, so it is rebuilt only while m_WallPath
        /// is still null.
        /// </summary>
        [XmlElement("WallPathPtS")]
        public string WallPathPtS_Packer
        {
            get { return XmlXYZ.TransformPtToStr(WallPathPtS); }
            set { WallPathPtS = XmlXYZ.TransformStrToPt(value); }
        }
        //墙路径点终点
        private XYZ m_WallPathPtE = null;
        [XmlIgnore]
        public XYZ WallPathPtE
        {
            get { return m_WallPathPtE; }
            set { m_WallPathPtE = value; }
        }
        [XmlElement("WallPathPtE")]
        public string WallPathPtE_Packer
        {
            get { return XmlXYZ.TransformPtToStr(WallPathPtE); }
            set { WallPathPtE = XmlXYZ.TransformStrToPt(value); }
        }
       
        //墙厚度
        private double m_Thick;

        public double Thick
        {
            get { return m_Thick; }
            set { m_Thick = value; }
        }
        
        //墙长度
        private double m_Length;

        public double Length
        {
            get { return m_Length; }
            set {
                m_Length = value;
            }
        }
        
        //墙CAL长度
        private double m_CalLength;

        /// <summary>
        /// This is Length extended at each end by the overlap of connecting walls or columns,
        /// filled only by CalWallLength.
        /// </summary>
        public double CalLength
        {
            get { return m_CalLength; }
            set { m_CalLength = value; }
        }
       
        //是否为柱生成的墙数据
        private bool m_IsColumnData = false;

        /// <summary>
        /// The Element constructor sets this to false, and no copy carries it over. Any other value
        /// comes from outside this class.
        /// </summary>
        public bool IsColumnData
        {
            get { return m_IsColumnData; }
            set { m_IsColumnData = value; }
        }
        
        /// <summary>
        /// The connection lists are created before InitBZData so that every list is non-null once
        /// construction ends. The wall's own values are read from CurElem.
        /// </summary>
        public LinkWallData_BZ(Element linkElem) : base(linkElem)
        {
            LstLinkOpeningData_BZ = new List<LinkOpeningData_BZ>();
            lstAllOpeningData = new List<LinkOpeningData_BZ>();
            LstConnectElemData = new List<LinkElemData_BZ>();
            LstConnectWallData = new List<LinkWallData_BZ>();
            LstConnectColumnData = new List<LinkColumnData_BZ>();
            LstConnectBeamData = new List<LinkBeamData_BZ>();
            InitBZData();
            IsColumnData = false;
        }

        /// <summary>
        /// XmlSerializer needs a public parameterless constructor. With this one, every list stays
        /// null until it is assigned.
        /// </summary>
        public LinkWallData_BZ()
        {
        }

        /// <summary>
        /// 复制造构造（重新创建，断开关联类）
        /// Shallow copy
        /// </summary>
        /// <param name="linkWallData_BZ"></param>
        public LinkWallData_BZ(LinkWallData_BZ linkWallData_BZ)
        {
            // The cached curve and both opening lists are shared by reference with the source. The
            // connection lists are not copied and stay null in the copy.
            m_WallPath = linkWallData_BZ.m_WallPath;
            WallPathPtS = linkWallData_BZ.WallPathPtS;
            WallPathPtE = linkWallData_BZ.WallPathPtE;
            Thick = linkWallData_BZ.Thick;
            Length = linkWallData_BZ.Length;
            CalLength = linkWallData_BZ.CalLength;
            StrCurElem_Guid = linkWallData_BZ.StrCurElem_Guid;
            m_curElem = linkWallData_BZ.m_curElem;
            m_doc = linkWallData_BZ.m_doc;
            this.lstAllOpeningData = linkWallData_BZ.lstAllOpeningData;
            this.LstLinkOpeningData_BZ = linkWallData_BZ.LstLinkOpeningData_BZ;
        }

        //墙内门窗
        private List<LinkOpeningData_BZ> m_LstLinkOpeningData_BZ;

        public List<LinkOpeningData_BZ> LstLinkOpeningData_BZ
        {
            get { return m_LstLinkOpeningData_BZ; }
            set { m_LstLinkOpeningData_BZ = value; }
        }

        /// <summary>
        /// This is a second opening list, kept apart from LstLinkOpeningData_BZ. It is created
        /// empty and shared, not cloned, by the copy constructor.
        /// </summary>
        List<LinkOpeningData_BZ> m_lstAllOpeningData;

        public List<LinkOpeningData_BZ> lstAllOpeningData
        {
            get { return m_lstAllOpeningData; }
            set { m_lstAllOpeningData = value; }
        }
        
        //连接的构件
        private List<LinkElemData_BZ> m_LstConnectElemData;

        public List<LinkElemData_BZ> LstConnectElemData
        {
            get { return m_LstConnectElemData; }
            set { m_LstConnectElemData = value; }
        }

        //连接的墙
        private List<LinkWallData_BZ> m_LstConnectWallData;

        public List<LinkWallData_BZ> LstConnectWallData
        {
            get { return m_LstConnectWallData; }
            set { m_LstConnectWallData = value; }
        }
                
        //连接的柱子
        private List<LinkColumnData_BZ> m_LstConnectColumnData;

        public List<LinkColumnData_BZ> LstConnectColumnData
        {
            get { return m_LstConnectColumnData; }
            set { m_LstConnectColumnData = value; }
        }
        
        //连接的横梁
        private List<LinkBeamData_BZ> m_LstConnectBeamData;
        
        public List<LinkBeamData_BZ> LstConnectBeamData
        {
            get { return m_LstConnectBeamData; }
            set { m_LstConnectBeamData = value; }
        }

        /// <summary>
        /// CurElem must be a Wall with a LocationCurve. Thickness comes from the wall type's width
        /// parameter in Revit internal feet, and Length is the location curve's length.
        /// </summary>
        protected override void InitBZData()
        {
            Wall wall = this.CurElem as Wall;

            //墙厚                
            Thick = wall.WallType.GetParameter(BuiltInParameter.WALL_ATTR_WIDTH_PARAM).AsDouble();

            //墙长度
            Length = (wall.Location as LocationCurve).Curve.Length;

            // The location curve is stored as it is, so an arc wall keeps an arc here. The
            // endpoints are then taken from it, so the serialized points match the path.
            m_WallPath = (wall.Location as LocationCurve).Curve;

            WallPathPtS = WallPath.GetEndPoint(0);
            WallPathPtE = WallPath.GetEndPoint(1);

        }
        
        /// <summary>
        /// The section curves come from the element's solid at level 0, passed through from
        /// ElementSolidManager.
        /// </summary>
        protected override List<Curve> GetElemLstSection()
        {
            return CommonMethod.GeoPublic.ElementSolidManager.GetUpNormalSection(CurElem, 0);
        }
        
        /// <summary>
        /// Sets CalLength to Length plus an extra length at each end. That extra is the larger of
        /// the widest wall-joint overlap and the farthest column overhang at that end.
        /// </summary>
        public void CalWallLength()
        {
            Curve wallPath = WallPath;
            XYZ endPoint = wallPath.GetEndPoint(0);
            XYZ endPoint2 = wallPath.GetEndPoint(1);
            List<LinkWallData_BZ> list = new List<LinkWallData_BZ>();
            List<LinkWallData_BZ> list2 = new List<LinkWallData_BZ>();
            // A connected wall is sorted by where the two paths meet. It goes to list for the
            // start point or to list2 for the end point. Walls that meet mid-path, or not at an
            // endpoint, count for neither end.
            foreach (LinkWallData_BZ item in LstConnectWallData)
            {
                XYZ xYZ = GetIntersect(item);
                if ((xYZ != null) && xYZ.IsEqual(endPoint))
                {
                    list.Add(item);
                }
                else if ((xYZ!=null) && xYZ.IsEqual(endPoint2))
                {
                    list2.Add(item);
                }
            }
            double num = 0d;
            double num2 = 0d;
            // num and num2 hold the column overhang past the start and end. They start at 0, so
            // columns inside the wall add nothing.
            foreach (var item in LstConnectColumnData)
            {
                List<XYZ> intersctPts = item.GetIntersctPts(WallPath as Autodesk.Revit.DB.Line);
                if (intersctPts != null)
                {
                    double num3 = item.ColumnLoc.DistanceTo(endPoint);
                    double num4 = item.ColumnLoc.DistanceTo(endPoint2);
                    XYZ xYZ2 = (WallPath as Autodesk.Revit.DB.Line).Direction;
                    XYZ xYZ3 = endPoint2;
                    // The column goes to its nearer end, with a tie counted for the end point.
                    // xYZ2 becomes the outward direction there: the path direction negated at the
                    // start, or kept at the end.
                    if (HYCodeBase.Math.MathUtility.LessThan(num3, num4))
                    {
                        xYZ3 = endPoint;
                        xYZ2 = xYZ2.Negate();
                    }
                    else
                    {
                        xYZ3 = endPoint2;
                    }
                    foreach (var item2 in intersctPts)
                    {
                        // A hit is kept only if the flattened vector from the chosen end points
                        // outward. This means the column reaches beyond the wall end rather than
                        // lying along the wall.
                        if (!(CommonMethod.XYZUtils.SetPointZValue(item2 - xYZ3, 0).IsSameDirection(xYZ2)))
                            continue;
                        {
                            if (HYCodeBase.Math.MathUtility.LessThan(num3, num4))
                            {
                                // The overhang is the hit's distance from the end along the
                                // outward direction. Only the largest over all columns at that end
                                // is kept.
                                double projectDis = CommonMethod.XYZUtils.GetProjectDis(item2, endPoint, xYZ2);
                                if (HYCodeBase.Math.MathUtility.LessThan(num, projectDis))
                                {
                                    num = projectDis;
                                }
                            }
                            else
                            {
                                double projectDis2 = CommonMethod.XYZUtils.GetProjectDis(item2, endPoint2, xYZ2);
                                if (HYCodeBase.Math.MathUtility.LessThan(num2, projectDis2))
                                {
                                    num2 = projectDis2;
                                }
                            }
                        }
                    }
                }
            }

            // A wall meeting at angle θ with thickness t reaches t/(2·sin θ) along this path. For
            // example, 200 mm at 90° gives 100 mm, and at 30° gives 200/(2·0.5) = 200 mm.
            XYZ direction = (WallPath as Autodesk.Revit.DB.Line).Direction;
            double num5 = 0d;
            foreach (LinkWallData_BZ item3 in list)
            {
                XYZ direction2 = (item3.WallPath as Autodesk.Revit.DB.Line).Direction;
                double num6 = direction.AngleTo(direction2);
                // Walls parallel or antiparallel to this one are skipped, since sin θ would be
                // zero there.
                if (!MathUtility.IsEqual(num6, 0) && !MathUtility.IsEqual(num6, Math.PI))
                {
                    double num7 = item3.Thick / (2 * Math.Sin(num6));
                    if (HYCodeBase.Math.MathUtility.LessThan(num5, num7))
                    {
                        num5 = num7;
                    }
                }
            }
            double num8 = 0d;
            foreach (LinkWallData_BZ item4 in list2)
            {
                XYZ direction3 = (item4.WallPath as Autodesk.Revit.DB.Line).Direction;
                // The angle here is taken from the reversed direction. sin(π−θ) equals sin θ, so
                // the extension is the same as measuring from the forward direction.
                double num9 = direction.Negate().AngleTo(direction3);
                if (!MathUtility.IsEqual(num9, 0) && !MathUtility.IsEqual(num9, Math.PI))
                {
                    double num10 = item4.Thick / (2 * Math.Sin(num9));
                    if (HYCodeBase.Math.MathUtility.LessThan(num8, num10))
                    {
                        num8 = num10;
                    }
                }
            }
            // At each end the wall extension and the column overhang are not added together; only
            // the larger is used. For example, a 100 mm wall joint and a 150 mm column overhang
            // give 150 mm.
            num5 = (HYCodeBase.Math.MathUtility.LessThan(num5, num) ? num : num5);
            num8 = (HYCodeBase.Math.MathUtility.LessThan(num8, num2) ? num2 : num8);
            CalLength = Length + num5 + num8;
        }
        
        /// <summary>
        /// Returns the first intersection of the two paths, but only if it lies on an endpoint of
        /// either wall. An L or T meeting returns the point, while a crossing inside both walls
        /// returns null.
        /// </summary>
        public XYZ GetIntersect(LinkWallData_BZ intersectWallData)
        {
            IntersectionResultArray resultArray = null;
            WallPath.Intersect(intersectWallData.WallPath, out resultArray);
            // A null array or an empty result means the paths do not meet.
            if (resultArray == null || resultArray.Size == 0) return null;
            XYZ xyz = resultArray[0].XYZPoint;
            if (this.WallPath.GetEndPoint(0).IsEqual(xyz) ||
                this.WallPath.GetEndPoint(1).IsEqual(xyz) ||
                intersectWallData.WallPath.GetEndPoint(0).IsEqual(xyz) ||
                intersectWallData.WallPath.GetEndPoint(1).IsEqual(xyz))
            {
                return xyz;
            }
            return null;
        }

        /// <summary>
        /// Tests whether a point lies within half the thickness of the path. Curve.Project finds
        /// the nearest point on the bounded curve, so points past an end are measured to that
        /// endpoint.
        /// </summary>
        public bool PtInWallRange(XYZ pt)
        {
            // The point is flattened to z = 0 but the path is not, so any height of the path adds
            // into the distance.
            XYZ xyz = CommonMethod.XYZUtils.SetPointZValue(pt, 0d);
            return MathUtility.Lessthan_Or_Equal(WallPath.Project(xyz).XYZPoint.DistanceTo(xyz), Thick / 2d);
        }

        /// <summary>
        /// With no column, a point at a free end with no other wall band over it is One. A single
        /// wall over it gives L if an endpoint of that wall lies inside this wall, or T if not.
        /// Anything else is BiShou. A column turns each result into its Hammer form.
        /// </summary>
        public EnumBZType GetEnumTypeBZ(LinkElemData_BZ intersectColumnData, XYZ pt, ref int nEnumIndex)
        {
            double num = pt.DistanceTo(WallPath.GetEndPoint(0));
            double num2 = pt.DistanceTo(WallPath.GetEndPoint(1));
            List<LinkElemData_BZ> ptIntersecElems = this.GetPtIntersecElems(pt, EnumLinkElemType.ELinkWall);
            // GetPtIntersecElems always returns a list, so the null checks below never matter.
            if (intersectColumnData == null)
            {
                if ((ptIntersecElems == null || ptIntersecElems.Count == 0) && (MathUtility.IsEqual(num, 0) || MathUtility.IsEqual(num2, 0)))
                {
                    return EnumBZType.EBZOneType;
                }
                if (ptIntersecElems.Count == 1)
                {
                    LinkWallData_BZ linkWallData_BZ = ptIntersecElems[0] as LinkWallData_BZ;
                    if (this.IsPtInElem(linkWallData_BZ.WallPath.GetEndPoint(0)) || this.IsPtInElem(linkWallData_BZ.WallPath.GetEndPoint(1)))
                    {
                        return EnumBZType.EBZLType;
                    }
                    return EnumBZType.EBZTType;
                }
                // Two or more walls over the point, or none at a point away from both ends, fall
                // through to here.
                return EnumBZType.EBZBiShouType;
            }
            else
            {
                if ((ptIntersecElems == null || ptIntersecElems.Count == 0) && (MathUtility.IsEqual(num, 0) || MathUtility.IsEqual(num2, 0)))
                {
                    return EnumBZType.EBZHammerType;
                }
                if (ptIntersecElems.Count == 1)
                {
                    LinkWallData_BZ linkWallData_BZ = ptIntersecElems[0] as LinkWallData_BZ;
                    if (this.IsPtInElem(linkWallData_BZ.WallPath.GetEndPoint(0)) || this.IsPtInElem(linkWallData_BZ.WallPath.GetEndPoint(1)))
                    {
                        return EnumBZType.EBZLHammerType;
                    }
                    return EnumBZType.EBZTHammerType;
                }
                return EnumBZType.EBZBiShouHammerType;
            }
            
        }

        /// <summary>
        /// First gathers into lstWallData the connected walls that are the given wall or lie
        /// against it near pt, and returns Other or BiShouHammer if any are found. Otherwise the
        /// type comes from whether pt is an endpoint of this wall, of the given wall, or both. A
        /// column at pt gives the Hammer form.
        /// </summary>
        public EnumBZType GetEnumTypBZ(LinkWallData_BZ intersectWallData, XYZ pt, ref int nEnumIndex, ref List<LinkElemData_BZ> lstWallData)
        {
            XYZ endPoint = WallPath.GetEndPoint(0);
            XYZ endPoint2 = WallPath.GetEndPoint(1);
            XYZ endPoint3 = intersectWallData.WallPath.GetEndPoint(0);
            XYZ endPoint4 = intersectWallData.WallPath.GetEndPoint(1);
            bool flag = false;
            foreach (LinkWallData_BZ item in LstConnectWallData)
            {
                // The match is by element GUID, not by object reference, so a copy made by
                // ReConstructIntersectWalls still matches.
                if (intersectWallData.StrCurElem_Guid.Equals(item.StrCurElem_Guid))
                {
                    lstWallData.Add(item);
                    flag = true;
                    continue;
                }
                IntersectionResultArray resultArray = null;
                intersectWallData.WallPath.Intersect(item.WallPath, out resultArray);
                if (resultArray != null && resultArray.Size != 0)
                {
                    // A wall counts if it crosses the given wall within half that wall's thickness
                    // of pt.
                    if (MathUtility.Lessthan_Or_Equal(resultArray[0].XYZPoint.DistanceTo(pt), intersectWallData.Thick / 2d))
                    {
                        flag = true;
                        lstWallData.Add(item);
                    }
                }
                else
                {
                    Autodesk.Revit.DB.Line line = intersectWallData.WallPath as Autodesk.Revit.DB.Line;
                    Autodesk.Revit.DB.Line line2 = item.WallPath as Autodesk.Revit.DB.Line;
                    // A wall that does not cross is kept only if it runs parallel within 0.001 and
                    // the lines are closer than half the sum of the two thicknesses. In other
                    // words, the two wall bands touch or overlap side by side.
                    if (!line.Direction.IsParallel(line2.Direction, 0.001) || !MathUtility.Lessthan_Or_Equal(CommonMethod.XYZUtils.GetProjectDis(line.GetEndPoint(0), line2.GetEndPoint(0), line.Direction.CrossProduct(XYZ.BasisZ)), (item.Thick + intersectWallData.Thick) / 2d, 0.001))
                    {
                        continue;
                    }
                    // For this position case, the four endpoints are sorted along the direction,
                    // and the gap between the 2nd and 3rd is measured. For example, spans 0–3000
                    // and 3150–6000 mm give a 150 mm gap, so the wall is kept.
                    if (CommonMethod.XYZUtils.GetLinesLoc(line, line2) == 4)
                    {
                        List<XYZ> list = new List<XYZ>();
                        list.Add(line.GetEndPoint(0));
                        list.Add(line.GetEndPoint(1));
                        list.Add(line2.GetEndPoint(0));
                        list.Add(line2.GetEndPoint(1));
                        list = CommonMethod.XYZUtils.SortPointsWithVector(list, line.Direction);
                        if (MathUtility.Lessthan_Or_Equal(CommonMethod.XYZUtils.GetProjectDis(list[1], list[2], line.Direction), UnitUtility.MMToFeet(200)))
                        {
                            lstWallData.Add(item);
                            flag = true;
                        }
                        continue;
                    }
                    // Parallel touching walls in any other position case are kept without the gap
                    // test.
                    lstWallData.Add(item);
                    flag = true;
                }
            }
            // Only connected columns whose shape contains pt count here.
            List<LinkElemData_BZ> ptIntersecElems = this.GetPtIntersecElems(pt, EnumLinkElemType.ELinkColumn);
            if (flag)
            {
                if (ptIntersecElems == null || ptIntersecElems.Count == 0)
                {
                    return EnumBZType.EBZOther;
                }
                return EnumBZType.EBZBiShouHammerType;
            }
            // The four branches below are keyed on two facts: whether pt is an endpoint of this
            // wall, and whether it is an endpoint of the given wall. Both true gives L, exactly
            // one gives T, and neither gives Ten.
            if (ptIntersecElems == null || ptIntersecElems.Count == 0)
            {
                if (pt.IsEqual(endPoint) || pt.IsEqual(endPoint2))
                {
                    if (pt.IsEqual(endPoint3) || pt.IsEqual(endPoint4))
                    {
                        return EnumBZType.EBZLType;
                    }
                }
                if (pt.IsEqual(endPoint) || pt.IsEqual(endPoint2))
                {
                    if (!pt.IsEqual(endPoint3) && !pt.IsEqual(endPoint4))
                    {
                        return EnumBZType.EBZTType;
                    }
                }
                if (!pt.IsEqual(endPoint) && !pt.IsEqual(endPoint2))
                {
                    if (pt.IsEqual(endPoint3) || pt.IsEqual(endPoint4))
                    {
                        return EnumBZType.EBZTType;
                    }
                }
                if (!pt.IsEqual(endPoint) && !pt.IsEqual(endPoint2) && !pt.IsEqual(endPoint3) && !pt.IsEqual(endPoint4))
                {
                    return EnumBZType.EBZTenType;
                }
            }
            else
            {
                // This mirrors the branch above with a column present, giving the Hammer form of L
                // and T. Ten is returned as it is.
                if (pt.IsEqual(endPoint) || pt.IsEqual(endPoint2))
                {
                    if (pt.IsEqual(endPoint3) || pt.IsEqual(endPoint4))
                    {
                        return EnumBZType.EBZLHammerType;
                    }
                }
                if (pt.IsEqual(endPoint) || pt.IsEqual(endPoint2))
                {
                    if (!pt.IsEqual(endPoint3) && !pt.IsEqual(endPoint4))
                    {
                        return EnumBZType.EBZTHammerType;
                    }
                }
                if (!pt.IsEqual(endPoint) && !pt.IsEqual(endPoint2))
                {
                    if (pt.IsEqual(endPoint3) || pt.IsEqual(endPoint4))
                    {
                        return EnumBZType.EBZTHammerType;
                    }
                }
                if (!pt.IsEqual(endPoint) && !pt.IsEqual(endPoint2) && !pt.IsEqual(endPoint3) && !pt.IsEqual(endPoint4))
                {
                    return EnumBZType.EBZTenType;
                }
            }
            return EnumBZType.EUnKnown;
        }

        /// <summary>
        /// Replaces each connected wall with a shallow copy in both LstConnectWallData and
        /// LstConnectElemData. The copies are appended at the end, so the order in
        /// LstConnectElemData changes. The copies share opening lists with the originals but have
        /// null connection lists.
        /// </summary>
        public void ReConstructIntersectWalls()
        {
            List<LinkWallData_BZ> list = new List<LinkWallData_BZ>();
            foreach (LinkWallData_BZ item in LstConnectWallData)
            {
                LinkWallData_BZ item2 = new LinkWallData_BZ(item);
                list.Add(item2);
                LstConnectElemData.Remove(item);
            }
            LstConnectElemData.AddRange(list);
            LstConnectWallData = list;
        }

        /// <summary>
        /// Filters LstConnectElemData by the requested kind. Walls are tested with PtInWallRange,
        /// while columns and beams use their own IsPtInElem. The result is a new list, empty when
        /// nothing matches.
        /// </summary>
        private List<LinkElemData_BZ> GetPtIntersecElems(XYZ pt, EnumLinkElemType enumElemType)
        {
            List<LinkElemData_BZ> list = new List<LinkElemData_BZ>();
            foreach (LinkElemData_BZ item in LstConnectElemData)
            {
                if (enumElemType == EnumLinkElemType.ELinkWall && item is LinkWallData_BZ)
                {
                    LinkWallData_BZ linkWallData_BZ = item as LinkWallData_BZ;
                    if (linkWallData_BZ.PtInWallRange(pt))
                    {
                        list.Add(linkWallData_BZ);
                    }
                }
                if (enumElemType == EnumLinkElemType.ELinkColumn && item is LinkColumnData_BZ)
                {
                    LinkColumnData_BZ linkColumnData_BZ = item as LinkColumnData_BZ;
                    if (linkColumnData_BZ.IsPtInElem(pt))
                    {
                        list.Add(linkColumnData_BZ);
                    }
                }
                if (enumElemType == EnumLinkElemType.ELinkBeam && item is LinkBeamData_BZ)
                {
                    LinkBeamData_BZ linkBeamData_BZ = item as LinkBeamData_BZ;
                    if (linkBeamData_BZ.IsPtInElem(pt))
                    {
                        list.Add(linkBeamData_BZ);
                    }
                }
            }
            return list;
        }

        /// <summary>
        /// Returns true as soon as any connected column contains the point, and false for an empty
        /// list.
        /// </summary>
        public bool IsPtInColumn(XYZ pt)
        {
            foreach (LinkColumnData_BZ item in LstConnectColumnData)
            {
                if (item.IsPtInElem(pt))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Both paths must be lines. dEps is passed to IsParallel as the tolerance and is 0 by
        /// default.
        /// </summary>
        public bool IsParallel(LinkWallData_BZ sourceWallData, double dEps = 0)
        {
            XYZ direction = (WallPath as Autodesk.Revit.DB.Line).Direction;
            XYZ direction2 = (sourceWallData.WallPath as Autodesk.Revit.DB.Line).Direction;
            return direction.IsParallel(direction2, dEps);
        }
    }
}
