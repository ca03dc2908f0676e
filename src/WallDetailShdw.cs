/*
 * Builds the geometry for one wall edge-zone detail from a Revit filled region. The boundary
 * becomes an ordered loop of WallLine edges, and from it the code derives the area, perimeter, a
 * bounding box with margins, the label number, and the walls and columns that touch or sit inside
 * the region. Initialized sets the order of work. InitRegion chains and merges the boundary,
 * GetWalls and GetColumns test against that loop, and CheckConvex marks reflex corners. For
 * non-convex shapes, GetCrossLines then extends the marked edges across the region so
 * CreateClosedRegions can cut it into closed loops, which become the stirrup base lines.
 * GetStandSteel later reads the minimum reinforcement, and DrawWallDetail places translated copies
 * of the boundary as detail curves. The methods pass data through shared instance fields
 * (m_lisWallLins, boundaryLines, m_CurveArray, crossLines, mainLines), so each one must run after
 * the method that fills the fields it reads.
 */
using Autodesk.Revit.DB;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using CommonMethod.CurveUtils;
using CommonBase;
using System.Runtime.CompilerServices;
using WallDesign.WallBZ.BZNumber;
using CommonWallAssembly;
using HYCodeBase.Math;
namespace WallDesign
{
    //墙上详图线段
    public class WallDetailShdw
    {
        private int id;

        /// <summary>
        /// Number that ReadLabelNumber parses from the matched label's type name. It is separate
        /// from m_IShdwNumber, which has its own backing field.
        /// </summary>
        public int m_IShdwNumberO;

        private int shdwNumber;

        /// <summary>
        /// CalcMinReinforcement fills this field through out parameters of
        /// WallDetaiStnd.GetMinRnfrcmntRqrmnt. The same call fills m_iAreaStanD, m_iHoopD,
        /// m_dMinRnfrVRate and m_DhoopSpace.
        /// </summary>
        public int m_iAreaStanNum;//面积钢筋数量

        /// <summary>
        /// CalcAreaRebar uses this as the diameter d in the single-bar area pi*d*d/4.
        /// </summary>
        public int m_iAreaStanD;//面积钢筋直径

        public int m_iHoopD;//拉筋直径

        /// <summary>
        /// Input to GetMinRnfrcmntRqrmnt. It must be set through nfwValueShdw before GetStandSteel
        /// is called.
        /// </summary>
        private int nfwValue;

        /// <summary>
        /// Full type-name text of the label that ReadLabelNumber matched; stays null if no label
        /// crosses the boundary.
        /// </summary>
        private string strNumber;

        /// <summary>
        /// Letters left after ReadLabelNumber strips the digits from strNumber. They decide
        /// IsConstraint.
        /// </summary>
        private string cnstrntCode;

        /// <summary>
        /// Unique id of the filled region. InitRegion uses it to fetch the element again.
        /// </summary>
        private string uniquIdRegion;

        private string uniquIdLabel;

        /// <summary>
        /// Offset most recently passed to CreateOffsetCurves, stored by SetOffset and used to build
        /// VecOffsetDir.
        /// </summary>
        private XYZ offset;

        /// <summary>
        /// Centre of the margin-shifted bounding box from CalcBounds. CreateOffsetCurves moves this
        /// point onto the placement point.
        /// </summary>
        public XYZ ptCentre;

        /// <summary>
        /// Translation applied to every boundary line when the detail is drawn.
        /// </summary>
        private XYZ vecOffsetDir;

        /// <summary>
        /// Receives the intersection point from the tests inside IsClosedRegion.
        /// </summary>
        private CMyPoint intersectPoint;

        /// <summary>
        /// View that owns the filled region. ReadLabelNumber accepts only labels whose owner view
        /// matches it.
        /// </summary>
        private ElementId ownerViewId;

        public VertiMergeBZData vertiMergeBZData;

        public WallCalculationData wllCalculationData;

        public int Id
        {
            get
            {
                return id;
            }
            set
            {
                id = value;
            }
        }

        //编辑过后的表格序号
        public int m_IShdwNumber
        {
            get
            {
                return shdwNumber;
            }
            set
            {
                shdwNumber = value;
            }
        }

        public int nfwValueShdw
        {
            get
            {
                return nfwValue;
            }
            set
            {
                nfwValue = value;
            }
        }

        //编号
        public string m_strNumber
        {
            get
            {
                return strNumber;
            }
            set
            {
                strNumber = value;
            }
        }

        //编号中的约束边缘
        public string strCnstrnt
        {
            get
            {
                return cnstrntCode;
            }
            set
            {
                cnstrntCode = value;
            }
        }

        //外部边界唯一标识
        public string m_uniquIdRegion
        {
            get
            {
                return uniquIdRegion;
            }
            set
            {
                uniquIdRegion = value;
            }
        }

        //详图标注唯一码
        public string m_uniquIdLabel
        {
            get
            {
                return uniquIdLabel;
            }
            set
            {
                uniquIdLabel = value;
            }
        }

        //绘制详图的偏移定位方向
        public XYZ VecOffsetDir
        {
            get
            {
                return vecOffsetDir;
            }
            set
            {
                vecOffsetDir = value;
            }
        }

        /// <summary>
        /// 面积
        /// </summary>
        public double Area
        {
            get
            {
                return area;
            }
            set
            {
                area = value;
            }
        }

        /// <summary>
        /// 计算面积最小配筋
        /// </summary>
        public double AreaRebarStan
        {
            get
            {
                return areaRebarStan;
            }
            set
            {
                areaRebarStan = value;
            }
        }

        /// <summary>
        /// 外边缘线长
        /// </summary>
        public double Perimeter
        {
            get
            {
                return perimeter;
            }
            set
            {
                perimeter = value;
            }
        }

        /// <summary>
        /// 宽度
        /// </summary>
        public double Wide
        {
            get
            {
                return wide;
            }
            set
            {
                wide = value;
            }
        }
        /// <summary>
        /// 高度
        /// </summary>
        public double High
        {
            get
            {
                return high;
            }
            set
            {
                high = value;
            }
        }

        /// <summary>
        /// The boundary lines in loop order. GetColumns, GetCrossLines and ExtendCrossLine use it
        /// as the polygon for PointInCurves.IsPointInCurves.
        /// </summary>
        public CurveArray m_CurveArray;

        //详图主要区域边缘线列表
        public List<WallLine> m_lisWallLins;

        //详图末端墙
        public List<CSimWall> m_lisWall;

        /// <summary>
        /// Columns whose location GetColumns found inside the boundary.
        /// </summary>
        public List<CSimColumn> m_lisColumn;

        /// <summary>
        /// Horizontal margin that CalcBounds adds when the shape counts as horizontal, in the same
        /// units as the boundary coordinates.
        /// </summary>
        public const double dOffsetX = 1.6404199475065617;

        /// <summary>
        /// Vertical margin that CalcBounds adds in the other case.
        /// </summary>
        public const double dOffsetY = 1.3123359580052494;

        /// <summary>
        /// Boundary loop after chaining by CreatSeparLins and merging by IntegratLins; CalcBounds
        /// reads it.
        /// </summary>
        private List<Line> boundaryLines;

        /// <summary>
        /// Edges at reflex corners, extended across the region by GetCrossLines, with repeated ones
        /// removed.
        /// </summary>
        private List<WallLine> crossLines;

        /// <summary>
        /// Boundary lines whose Typ is 2, collected by GetMainLines.
        /// </summary>
        private List<WallLine> mainLines;

        //C情况线段组
        public List<List<WallLine>> m_lisWallLinC;

        //D情况线段组
        public List<List<WallLine>> m_lisWallLinD;

        //D反向情况线段组
        public List<List<WallLine>> m_lisWallLinDRvrs;

        //E情况线段组
        public List<List<WallLine>> m_lisWallLinE;

        //F情况线段组
        public List<List<WallLine>> m_lisWallLinF;

        //X情况线段组（合并情况A）
        public List<List<WallLine>> m_lisWallLinX;

        //面积
        private double area;

        //面积最小配筋
        public double m_dAreaRebarStansingle;

        //面积最小配筋最小值
        private double areaRebarStan;

        //外边缘线长
        private double perimeter;

        //宽度
        private double wide;

        //高度
        private double high;

        /// <summary>
        /// Set to true only by CheckConvex when every corner turns by less than 180 degrees; false
        /// by default.
        /// </summary>
        private bool isConvex;

        private bool isHorizontal;

        /// <summary>
        /// Starts true in the constructor. ReadLabelNumber sets it to false only for the letter
        /// code "T".
        /// </summary>
        private bool isConstraint;

        public bool hasCurvedSide;

        /// <summary>
        /// Detail curve elements created by DrawWallDetail, stored in the order of the array's
        /// reverse iterator.
        /// </summary>
        public List<Element> m_litDtails;


        /// <summary>
        /// Maps each drawn detail element to whether its matching boundary line carries wall
        /// segments; built by MapDetailSegments.
        /// </summary>
        public Dictionary<Element, bool> m_dicDtails;

        /// <summary>
        /// Groups of lines that serve as stirrup base loops, produced by GetSortlines.
        /// </summary>
        public List<List<WallLine>> HoopBaseLine;

        /// <summary>
        /// Minimum reinforcement rate from the standard; CalcAreaRebar multiplies it by Area.
        /// </summary>
        public double m_dMinRnfrVRate;

        public double m_DhoopSpace;
        public double dRatio;

        public double HjStren;
        public double rcc;//concrete factor of the volumetric ratio (WallDetaiStnd)


        public double ReinforcementCover;

        public double dSDIntensity;
        public double hoopSpacing;

        //是否为凸多边形
        private bool IsConvex
        {
            get
            {
                return isConvex;
            }
            set
            {
                isConvex = value;
            }
        }

        public bool IsHorizontal
        {
            get
            {
                return isHorizontal;
            }
            set
            {
                isHorizontal = value;
            }
        }

        //是否为约束边缘
        public bool IsConstraint
        {
            get
            {
                return isConstraint;
            }
            set
            {
                isConstraint = value;
            }
        }

        /// <summary>
        /// A new instance starts as a constraint zone until ReadLabelNumber finds a label whose
        /// letter code is "T".
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public WallDetailShdw()
        {
            isConstraint = true;
        }

        /// <summary>
        /// Builds the X groups from the D, C, E and F groups, then removes any group that contains
        /// every line of an earlier group.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void CreatAllSetX()
        {
            // The list is created anew here because CreatSetX only appends to it.
            m_lisWallLinX = new List<List<WallLine>>();
            // m_lisWallLinD, C, E and F must already be built, since CreatSetX iterates them. E
            // itself comes from D in CreateSetE.
            CreatSetX(m_lisWallLinD);
            CreatSetX(m_lisWallLinC);
            CreatSetX(m_lisWallLinE);
            CreatSetX(m_lisWallLinF);
            // For each pair i < j, num counts how many lines of group i have a GUID match in group
            // j. With i = {a,b,c} and j = {a,b,c,d}, num reaches 3 and group j is dropped.
            int num = 0;
            for (int i = 0; i < m_lisWallLinX.Count; i++)
            {
                for (int j = 0; j < m_lisWallLinX.Count; j++)
                {
                    num = 0;
                    if (i < j)
                    {
                        for (int k = 0; k < m_lisWallLinX[i].Count; k++)
                        {
                            for (int l = 0; l < m_lisWallLinX[j].Count; l++)
                            {
                                if (m_lisWallLinX[i][k].GUID.Equals(m_lisWallLinX[j][l].GUID))
                                {
                                    num++;
                                    break;
                                }
                            }
                            // The check runs only after the last line of group i. A full match
                            // means group j holds all of group i.
                            if (k == m_lisWallLinX[i].Count - 1 && num == m_lisWallLinX[i].Count)
                            {
                                // Stepping j back keeps the next group, which shifted into slot j,
                                // from being skipped.
                                m_lisWallLinX.RemoveAt(j);
                                j--;
                                break;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Draws the boundary as detail curves in the given view. Revit allows this only inside an
        /// open transaction, and CalcBounds must already have set ptCentre.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void DrawWallDetail(Document Doc, Autodesk.Revit.DB.View view, XYZ bxDtlSetPnt, XYZ offset)
        {
            m_litDtails = new List<Element>();
            // The lines are translated so that the box centre lands on bxDtlSetPnt plus the
            // offset.
            CurveArray curveArray = CreateOffsetCurves(m_lisWallLins, bxDtlSetPnt, offset.X, offset.Y);
            DetailCurveArray detailCurveArray2 = Doc.Create.NewDetailCurveArray(view, curveArray);
            // The reverse iterator fills m_litDtails in the opposite order to the curve array.
            DetailCurveArrayIterator detailCurveArrayIterator = detailCurveArray2.ReverseIterator();
            detailCurveArrayIterator.Reset();
            while (detailCurveArrayIterator.MoveNext())
            {
                m_litDtails.Add((detailCurveArrayIterator.Current as Element));
            }
            // Every new curve gets the shared line style held in CSimWallViewData.styleShdwLine.
            foreach (DetailCurve item in detailCurveArray2)
            {
                ((CurveElement)item).LineStyle = CSimWallViewData.styleShdwLine;
            }
        }

        /// <summary>
        /// 线段组与大梁线段合并为X情况封闭区域
        /// </summary>
        /// <param name="lisWallLine"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void CreatSetX(List<List<WallLine>> lisWallLine)
        {
            // Combines each group with all mainLines and keeps the combination only if it forms a
            // closed region. mainLines and m_lisWallLinX must be set first.
            List<WallLine> list = null;
            for (int i = 0; i < lisWallLine.Count; i++)
            {
                list = new List<WallLine>();
                if (!lisWallLine[i].IsEmpty())
                {
                    for (int j = 0; j < lisWallLine[i].Count; j++)
                    {
                        // ID is written onto the shared WallLine objects, so a line that appears
                        // in several groups keeps the index of the last group processed.
                        lisWallLine[i][j].ID = i;
                        list.Add(lisWallLine[i][j]);
                    }
                }
                // All main lines are added to every candidate group, so each group is closed
                // against the same main lines.
                for (int k = 0; k < mainLines.Count; k++)
                {
                    mainLines[k].ID = i;
                    list.Add(mainLines[k]);
                }
                // IsClosedRegion removes, in place, lines that meet fewer than two others. Kept
                // groups therefore hold only the lines that close the loop.
                if (IsClosedRegion(list))
                {
                    m_lisWallLinX.Add(list);
                }
            }
        }

        //详图线与边缘线分段状态对应
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void MapDetailSegments()
        {
            // Pairs each detail element from DrawWallDetail with the boundary line
            // CurveUtils.IsSameLines matches. The value is true when GetWalls added wall segments
            // to that line.
            Line line =null;
            Line line2 = null;
            m_dicDtails = new Dictionary<Element,bool>();
            foreach (Element litDtail in m_litDtails)
            {
                if( !m_dicDtails.ContainsKey(litDtail))
                {
                    line = ((litDtail as CurveElement).GeometryCurve as Line);
                    foreach(WallLine item in m_lisWallLins)
                    {
                        line2 = item.CSimLine;
                        if (CurveUtils.IsSameLines(line, line2, false))
                        {
                            if(item.Segments.Count>0)
                            { m_dicDtails.Add(litDtail,true); }
                            else
                            { m_dicDtails.Add(litDtail, false); }
                            
                        }
                    }
                }
            }
        }

        //移除与其他线段相交少于两处的线段
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void RemoveOpenLines(List<WallLine> lines)
        {
            // Removes, in place, every line that crosses or touches fewer than two others. Lines
            // checked earlier are not recounted after a later removal.
            CMyPoint myPoint = null;
            for (int i = 0; i < lines.Count; i++)
            {
                int num = 0;
                for (int j = 0; j < lines.Count; j++)
                {
                    // Passing false lets shared endpoints count as intersections, so
                    // corner-to-corner joins are kept.
                    if (i != j && IntersectSegment(lines[i].cMyLine, lines[j].cMyLine, false, out myPoint))
                    {
                        num++;
                    }
                }
                // i steps back so the line that moved into slot i is examined next.
                if (num < 2)
                {
                    lines.RemoveAt(i);
                    i--;
                }
            }
        }

        /// <summary>
        /// 去重后拆分并排序生成箍筋线段组
        /// </summary>
        /// <param name="lisWallLine"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public List<List<WallLine>> CreatWallHoop(List<List<WallLine>> lisWallLine)
        {
            // Drops duplicate groups, then for each group splits lines at interior crossings and
            // rebuilds the pieces as one ordered loop.
            List<List<WallLine>> list = RemoveDuplicateGroups(lisWallLine);
            List<List<WallLine>> list2 = new List<List<WallLine>>();
            for (int i = 0; i < list.Count; i++)
            {
                // SplitCrossingLines runs first so that SortLines sees crossing points as
                // vertices.
                list2.Add(SortLines(SplitCrossingLines(list[i])));
            }
            return list2;
        }

        /// <summary>
        /// 获取墙
        /// </summary>
        /// <param name="walls"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public List<CSimWall> GetWalls(List<CSimWall> walls)
        {
            // Collects the walls whose base line crosses the boundary, and records on each crossed
            // boundary line the piece the wall covers. m_lisWallLins must already be built.
            m_lisWall = new List<CSimWall>();
            CMyPoint myPoint = null;
            CMyPoint myPoint2 = null;
            CMyPoint myPoint3 = null;
            Autodesk.Revit.DB.Line line = null;
            for(int i=0; i<walls.Count;i++)
            {
                bool flag = false;
                for (int j = 0; j < m_lisWallLins.Count; j++)
                {
                    myPoint = new CMyPoint();
                    line = null;
                    // Passing true rejects hits within 0.005 of any endpoint, so a wall that only
                    // touches a corner does not link.
                    if (IntersectSegment(walls[i].baseWallCMyLine, m_lisWallLins[j].cMyLine, true, out myPoint))
                    {
                        flag = true;
                        m_lisWallLins[j].IfLink = true;
                        // A wall narrower than the edge covers a width-long piece centred on the
                        // hit. Example: width 0.6 crossing at (1,0) on an edge along (1,0) gives
                        // (0.7,0)-(1.3,0).
                        if (walls[i].WallWidth != 0.0 && walls[i].WallWidth < m_lisWallLins[j].cMyLine.GetLineLong())
                        {
                            XYZ direction2 = m_lisWallLins[j].CSimLine.Direction;
                            XYZ center = new XYZ(myPoint.x, myPoint.y, 0.0);
                            XYZ pnt = center + direction2 * walls[i].WallWidth / 2.0;
                            line = Autodesk.Revit.DB.Line.CreateBound(center - direction2 * walls[i].WallWidth / 2.0, pnt);
                        }
                        else if (walls[i].WallWidth != 0.0 && Math.Abs(walls[i].WallWidth - m_lisWallLins[j].cMyLine.GetLineLong()) < 0.001)
                        {
                            // A wall whose width equals the edge length within 0.001 covers the
                            // whole edge, taken from its two endpoints.
                            myPoint2 = m_lisWallLins[j].cMyLine.GetPoint(true);
                            myPoint3 = m_lisWallLins[j].cMyLine.GetPoint(false);
                            line = Autodesk.Revit.DB.Line.CreateBound(new XYZ(myPoint2.x, myPoint2.y, 0.0), new XYZ(myPoint3.x, myPoint3.y, 0.0));
                        }
                        if (line != null)
                        {
                            m_lisWallLins[j].Segments.Add(line);
                            m_lisWallLins[j].CreatSectionLine(line);
                        }
                    }
                    // The wall is added once, after the last boundary line, if any line was
                    // crossed. With no boundary lines, no wall is added.
                    if (j == m_lisWallLins.Count - 1 && flag)
                    {
                        m_lisWall.Add(walls[i]);
                    }
                }
            }
            return m_lisWall;
        }

        /// <summary>
        /// 获取柱
        /// </summary>
        /// <param name="columns"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public List<CSimColumn> GetColumns(List<CSimColumn> columns)
        {
            // Keeps the columns whose location point PointInCurves reports with an odd count
            // against the boundary, with a 1E-3 tolerance.
            m_lisColumn = new List<CSimColumn>();
            foreach (CSimColumn item in columns)
            {
                if (PointInCurves.IsPointInCurves(item.m_xyzLocation, m_CurveArray, 1E-3) % 2 != 0)
                {
                    m_lisColumn.Add(item);
                }
            }
            return m_lisColumn;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override bool Equals(object obj)
        {
            // Two details are equal when they have the same number of lines and every line of obj
            // has a GUID found among this detail's lines. Line order does not matter.
            WallDetailShdw wallDetailShdw = obj as WallDetailShdw;
            int num = 0;
            bool result = false;
            int count = wallDetailShdw.m_lisWallLins.Count;
            if (count == m_lisWallLins.Count)
            {
                for (int i = 0; i < count; i++)
                {
                    for (int j = 0; j < count; j++)
                    {
                        // The inner loop stops at the first match, so each line of obj adds at
                        // most one to num.
                        if (m_lisWallLins[j].GUID == wallDetailShdw.m_lisWallLins[i].GUID)
                        {
                            num++;
                            break;
                        }
                    }
                }
            }
            if (num == count)
            {
                result = true;
            }
            return result;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
        //初始化
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Initialized(Document doc, string uniquId, List<CSimWall> walls, List<CSimColumn> columns)
        {
            // Builds the whole region model in the order its steps depend on. For a convex region,
            // list stays null and GetSortlines uses the boundary itself.
            List<List<WallLine>> list = null;
            // Fills m_lisWallLins, boundaryLines, m_CurveArray, Area, Perimeter and the label
            // data, all of which the later steps read.
            InitRegion(doc, uniquId);
            GetWalls(walls);
            GetColumns(columns);
            // Must follow InitRegion, because it relies on the loop order of m_lisWallLins and
            // sets Typ 3 at reflex corners.
            CheckConvex();
            if (!IsConvex)
            {
                // Reads the Typ 3 marks, so it only makes sense after CheckConvex.
                GetCrossLines();
                GetMainLines();
                // Needs both crossLines and mainLines filled by the two calls above.
                list = CreateClosedRegions();
            }
            GetSortlines(list, IsConvex);
            // Runs last. It reads boundaryLines and sets Wide, High and ptCentre for drawing.
            CalcBounds();

        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void GetStandSteel(bool IfYBZFloor)
        {
            //计算最小配筋率
            CalcMinReinforcement(IfYBZFloor);
            // Call this after nfwValueShdw and IsConstraint are settled and Area has been read,
            // since CalcAreaRebar uses all of them.
            CalcAreaRebar();
        }

        //初始化详图边框各个属性值
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void InitRegion(Document doc, string uniqueId)
        {
            // Reads the filled region given by uniqueId and turns its first boundary loop into
            // ordered, merged WallLine edges. Nothing after the owner-view lookup runs if the
            // element is not a FilledRegion.
            ElementId id = doc.GetElement(uniqueId).Id;
            List<Autodesk.Revit.DB.Line> list = new List<Autodesk.Revit.DB.Line>();
            m_lisWallLins = new List<WallLine>();
            m_uniquIdRegion = uniqueId;
            ownerViewId = doc.GetElement(uniqueId).OwnerViewId;
            Autodesk.Revit.DB.FilledRegion filledRegion = (doc.GetElement(m_uniquIdRegion) as Autodesk.Revit.DB.FilledRegion);
            if (filledRegion != null)
            {
                // Revit reports area in square feet. Multiplying by 3048*3048/100, which is 304.8
                // squared, converts it to square millimetres: 1 ft² gives 92903.04.
                Area = filledRegion.GetParameters("面积").First().AsDouble() * 3048.0 * 3048.0 / 100d;
                // Only the first boundary loop of the region is used; any further loops are
                // ignored.
                CurveLoop curveLoop = (from c in filledRegion.GetBoundaries()
                                       select c).FirstOrDefault();
                if (curveLoop != null && curveLoop.IsValidObject)
                {
                    CurveLoopIterator curveLoopIterator = curveLoop.GetCurveLoopIterator();
                    while (curveLoopIterator.MoveNext())
                    {
                        Curve curve = curveLoopIterator.Current;
                        Autodesk.Revit.DB.Line boundLine = curve as Autodesk.Revit.DB.Line;
                        // A curve that is not a straight line is replaced by the chord between its
                        // two endpoints.
                        if (boundLine == null && curve != null)
                        {
                            boundLine = Autodesk.Revit.DB.Line.CreateBound(curve.GetEndPoint(0), curve.GetEndPoint(1));
                        }
                        if (boundLine != null)
                        {
                            list.Add(boundLine);
                        }
                    }
                }
                boundaryLines = new List<Autodesk.Revit.DB.Line>();
                // Chains the raw lines end to start from a chosen corner, so the later steps can
                // walk consecutive edges.
                boundaryLines = CreatSeparLins(list);
                //合并方向相同的相邻线段
                boundaryLines = IntegratLins(boundaryLines);
                // m_CurveArray and m_lisWallLins are filled in the same loop order, so their
                // indexes match.
                m_CurveArray = new CurveArray();
                Perimeter = 0.0;
                for (int i = 0; i < boundaryLines.Count; i++)
                {
                    WallLine wallLine = new WallLine();
                    wallLine.CSimLine = boundaryLines[i];
                    // Each init issues fresh GUIDs. Equals, the group pruning and the group
                    // de-duplication compare lines by these values.
                    wallLine.GUID = Guid.NewGuid().ToString();
                    m_CurveArray.Append(wallLine.CSimLine);
                    wallLine.ToCMyLine(wallLine.CSimLine);
                    m_lisWallLins.Add(wallLine);
                    Perimeter += boundaryLines[i].Length;
                }
                // Length is summed in feet and converted once at the end.
                Perimeter = UnitUtility.FeetToMM(Perimeter);
                // Needs m_lisWallLins and ownerViewId, which are both set above.
                ReadLabelNumber();
            }
        }

        /// <summary>
        /// 合并方向相同的相邻线段
        /// </summary>
        /// <param name="lines"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private List<Autodesk.Revit.DB.Line> IntegratLins(List<Autodesk.Revit.DB.Line> lines)
        {
            // Merges each line with the next when their unit directions differ by less than 0.005,
            // including the last line with the first. Example: (0,0)-(1,0) followed by (1,0)-(2,0)
            // becomes (0,0)-(2,0).
            for (int i = 0; i < lines.Count; i++)
            {
                if (i == lines.Count - 1)
                {
                    // At the last index the neighbour is the first line. The merged line stays in
                    // the last slot and slot 0 is removed.
                    if (lines[i].Direction.DistanceTo(lines[0].Direction) < 0.005)
                    {
                        lines[i] = Autodesk.Revit.DB.Line.CreateBound(lines[i].Tessellate().First(), lines[0].Tessellate().Last());
                        lines.RemoveAt(0);
                    }
                }
                else if (lines[i].Direction.DistanceTo(lines[i + 1].Direction) < 0.005)
                {
                    // Tessellate on a Line gives its two endpoints, so First and Last are the
                    // start of this line and the end of the next.
                    lines[i] = Autodesk.Revit.DB.Line.CreateBound(lines[i].Tessellate().First(), lines[i + 1].Tessellate().Last());
                    lines.RemoveAt(i + 1);
                    // i steps back so the merged line is tested against its new neighbour.
                    i--;
                }
            }
            return lines;
        }

        /// <summary>
        /// 从角点开始将边界线首尾相连排序
        /// </summary>
        /// <param name="lines"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private List<Autodesk.Revit.DB.Line> CreatSeparLins(List<Autodesk.Revit.DB.Line> lines)
        {
            // Returns the lines as one chained loop, starting at the corner with the smallest X
            // (the largest Y among ties) and flipping lines so each starts where the previous one
            // ends.
            List<Autodesk.Revit.DB.Line> list = new List<Autodesk.Revit.DB.Line>();
            Dictionary<string, XYZ> dictionary = new Dictionary<string, XYZ>();

            XYZ startPoint = null;
            XYZ endPoint = null;
            foreach (Autodesk.Revit.DB.Line item in lines)
            {
                startPoint = item.Tessellate().First();
                endPoint = item.Tessellate().Last();
                // Endpoints are keyed by their ToString text, so only points that print the same
                // collapse into one.
                if (!dictionary.ContainsKey(startPoint.ToString()))
                {
                    dictionary.Add(startPoint.ToString(), startPoint);
                }
                if (!dictionary.ContainsKey(endPoint.ToString()))
                {
                    dictionary.Add(endPoint.ToString(), endPoint);
                }
            }
            List<XYZ> list2 = null;
            if (!dictionary.IsEmpty())
            {
                list2 = new List<XYZ>();
                foreach (XYZ value in dictionary.Values)
                {
                    list2.Add(value);
                }
                // The sort is by X ascending, then Y descending. For a unit square, (0,1) comes
                // first.
                list2 = (from p in list2
                         orderby p.X, p.Y
                         descending
                         select p).ToList();
            }
            // With no lines the corner falls back to the origin, and the result will be empty.
            XYZ xyz = list2 == null ? XYZ.Zero : list2.First();
            int num = 0;
            Autodesk.Revit.DB.Line line = null;
            Autodesk.Revit.DB.Line line2 = null;
            double num2 = 0.0;
            double num3 = 0.0;
            for (int i = 0; i < lines.Count; i++)
            {
                // Finds the first two lines touching the corner within 0.005 and records the Y of
                // each one's far end.
                if (lines[i].Tessellate().First().DistanceTo(xyz) < 0.005 || lines[i].Tessellate().Last().DistanceTo(xyz) < 0.005)
                {
                    num++;
                    if (num == 1)
                    {
                        line = lines[i];
                        startPoint = (line.Tessellate().First().DistanceTo(xyz) < 0.005) ? line.Tessellate().Last() : line.Tessellate().First();
                        num2 = startPoint.Y;
                    }
                    else
                    {
                        line2 = lines[i];
                        endPoint = ((line2.Tessellate().First().DistanceTo(xyz) < 0.005) ? line2.Tessellate().Last() : line2.Tessellate().First());
                        num3 = endPoint.Y;
                        break;
                    }
                }
            }
            Autodesk.Revit.DB.Line item2 = null;
            if (line != null && line2 != null)
            {
                // The first edge goes from the corner to the lower of the two far ends. For the
                // unit square this is (0,1)-(0,0), which gives a counter-clockwise loop.
                if (num2 < num3)
                {
                    item2 = Autodesk.Revit.DB.Line.CreateBound(xyz, startPoint);
                    lines.Remove(line);
                }
                else
                {
                    item2 = Autodesk.Revit.DB.Line.CreateBound(xyz, endPoint);
                    lines.Remove(line2);
                }
                list.Add(item2);
            }
            // If fewer than two lines touch the corner, the list stays empty and no chain is
            // built.
            if (!list.IsEmpty())
            {
                Autodesk.Revit.DB.Line line3 = null;
                for (int j = 0; j < lines.Count; j++)
                {
                    if (list.Last().Tessellate().Last().DistanceTo(lines[j].Tessellate().First()) < 0.005)
                    {
                        line3 = Autodesk.Revit.DB.Line.CreateBound(list.Last().Tessellate().Last(), lines[j].Tessellate().Last());
                    }
                    else
                    {
                        if (!(list.Last().Tessellate().Last().DistanceTo(lines[j].Tessellate().Last()) < 0.005))
                        {
                            continue;
                        }
                        line3 = Autodesk.Revit.DB.Line.CreateBound(list.Last().Tessellate().Last(), lines[j].Tessellate().First());
                    }
                    // After each link the used line is removed and the scan restarts from index 0.
                    // Lines that never connect are left out of the result.
                    lines.Remove(lines[j]);
                    j = -1;
                    list.Add(line3);
                }
            }
            return list;
        }

        /// <summary>
        /// 标记凹角处线段并判断是否为凸多边形
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void CheckConvex()
        {
            // Walks consecutive edge pairs, including last-to-first. The counter-clockwise angle
            // from one direction to the next is below 180 degrees at a convex corner: east then
            // north gives 90, while east then south gives 270 and is a reflex corner.
            int num = 0;
            for (int i = 0; i < m_lisWallLins.Count; i++)
            {
                if (i == m_lisWallLins.Count - 1)
                {
                    XYZ direction = m_lisWallLins[i].CSimLine.Direction;
                    XYZ direction2 = m_lisWallLins[0].CSimLine.Direction;
                    if (direction.AngleOnPlaneTo(direction2, XYZ.BasisZ) * 180.0 / Math.PI < 180.0)
                    {
                        num++;
                    }
                    else
                    {
                        // Both edges meeting at a reflex corner get Typ 3, which GetCrossLines
                        // later uses to pick them.
                        m_lisWallLins[i].Typ = 3;
                        m_lisWallLins[0].Typ = 3;
                    }
                }
                else
                {
                    XYZ direction3 = m_lisWallLins[i].CSimLine.Direction;
                    XYZ direction4 = m_lisWallLins[i + 1].CSimLine.Direction;
                    if (direction3.AngleOnPlaneTo(direction4, XYZ.BasisZ) * 180.0 / Math.PI < 180.0)
                    {
                        num++;
                    }
                    else
                    {
                        m_lisWallLins[i].Typ = 3;
                        m_lisWallLins[i + 1].Typ = 3;
                    }
                }
            }
            // Convex only when every corner, one per edge, was counted.
            if (num == m_lisWallLins.Count)
            {
                IsConvex = true;
            }
        }

        /// <summary>
        /// 获取横梁
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void GetCrossLines()
        {
            // Extends every Typ 3 edge through the region until it meets the boundary again, then
            // keeps one copy of each resulting cut line.
            List<WallLine> list = new List<WallLine>();
            crossLines = new List<WallLine>();
            foreach (WallLine item in m_lisWallLins)
            {
                if (item.Typ == 3)
                {
                    list.Add(item);
                }
            }
            if (list.Count > 0)
            {
                for (int i = 0; i < list.Count; i++)
                {
                    WallLine result = null;
                    WallLine wallLine = list[i];
                    // The probe point from MathCal.GetPointOutLine at 0.01 past this end decides
                    // whether the edge may be extended on that side.
                    CMyPoint pointOutLine = MathCal.GetPointOutLine(list[i].cMyLine, true, 0.01);
                    if (PointInCurves.IsPointInCurves(new XYZ(pointOutLine.x, pointOutLine.y, 0.0), m_CurveArray, 0.0) != -1)
                    {
                        // wallLine is passed by ref, so a second extension on the other side
                        // starts from the already extended line.
                        result = ExtendCrossLine(ref wallLine, true, m_lisWallLins);
                    }
                    CMyPoint pointOutLine2 = MathCal.GetPointOutLine(list[i].cMyLine, false, 0.01);
                    if (PointInCurves.IsPointInCurves(new XYZ(pointOutLine2.x, pointOutLine2.y, 0.0), m_CurveArray, 0.0) != -1)
                    {
                        result = ExtendCrossLine(ref wallLine, false, m_lisWallLins);
                    }
                    if (result != null)
                    {
                        crossLines.Add(result);
                    }
                }
            }
            // A later line is removed when it is parallel to an earlier one, lies within 0.001 of
            // it and matches its length within 0.001.
            for (int j = 0; j < crossLines.Count; j++)
            {
                for (int k = 0; k < crossLines.Count; k++)
                {
                    if (j < k && MathCal.IfParallel(crossLines[j].cMyLine, crossLines[k].cMyLine, 0.01) && MathCal.CalDist(crossLines[j].cMyLine, crossLines[k].cMyLine, 0.01) < 0.001 && Math.Abs(crossLines[j].cMyLine.GetLineLong() - crossLines[k].cMyLine.GetLineLong()) < 0.001)
                    {
                        crossLines.RemoveAt(k);
                        k--;
                    }
                }
            }
            if (!crossLines.IsEmpty())
            {
                foreach (WallLine item in crossLines)
                {
                    // Each remaining cut line gets its Revit line through ToLine.
                    item.ToLine(item.cMyLine, 0.0);
                }
            }
        }


        [MethodImpl(MethodImplOptions.NoInlining)]
        private WallLine ExtendCrossLine(ref WallLine line, bool fromStart, List<WallLine> lines)
        {
            // myPoint is the end chosen by fromStart and stays fixed as the point to pass through;
            // cMyPoint is the other end and is kept.
            CMyPoint cMyPoint = fromStart ? line.cMyLine.GetPoint(false) : line.cMyLine.GetPoint(true);
            CMyPoint myPoint = fromStart ? line.cMyLine.GetPoint(true) : line.cMyLine.GetPoint(false);
            CMyPoint myPoint2 = null;
            List<CMyPoint> list = new List<CMyPoint>();
            foreach (WallLine item in lines)
            {
                // Collects the points where the infinite line meets a non-parallel boundary edge,
                // excluding the line's own two ends.
                if (!MathCal.IfParallel(line.cMyLine, item.cMyLine, 0.1) && IntersectLine(line.cMyLine, item.cMyLine, out myPoint2) && !myPoint2.IfSamePoint(cMyPoint) && !myPoint2.IfSamePoint(myPoint))
                {
                    list.Add(myPoint2);
                }
            }
            CMyLine cMyLine = null;
            List<CMyLine> list2 = new List<CMyLine>();
            foreach (CMyPoint item2 in list)
            {
                // A candidate runs from the hit point to the kept end, and it is accepted only if
                // it passes through myPoint. This keeps only extensions beyond the chosen end.
                cMyLine = (fromStart ? new CMyLine(item2, cMyPoint) : new CMyLine(cMyPoint, item2));
                if (MathCal.IfOnLine(cMyLine, myPoint, 0.005))
                {
                    list2.Add(cMyLine);
                }
            }
            if (list2.Count > 1)
            {
                // The shortest candidate is tried first, so the nearest valid boundary hit wins.
                list2.Sort((CMyLine first, CMyLine second) => first.GetLineLong().CompareTo(second.GetLineLong()));
            }
            CMyPoint myPoint3 = null;
            CMyPoint myPoint4 = null;
            CMyPoint myPonit = null;
            for (int j = 0; j < list2.Count; j++)
            {
                myPoint3 = MathCal.GetPointOutLine(list2[j], true, 0.05);
                myPoint4 = MathCal.GetPointOutLine(list2[j], false, 0.05);
                myPonit = (fromStart ? myPoint3 : myPoint4);
                // A candidate is taken when the probe 0.05 past its extended end returns -1 from
                // IsPointInCurves. If none qualifies, line is returned unchanged.
                if (PointInCurves.IsPointInCurves(new XYZ(myPonit.x, myPonit.y, 0.0), m_CurveArray, 0.001) == -1)
                {
                    line = new WallLine();
                    line.cMyLine = list2[j];
                    break;
                }
            }
            return line;
        }

        /// <summary>
        /// 获取大梁
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void GetMainLines()
        {
            // Main lines are the boundary lines whose Typ is 2; this method does not assign Typ
            // values itself.
            mainLines = new List<WallLine>();
            foreach (WallLine item in m_lisWallLins)
            {
                if (item.Typ == 2)
                {
                    mainLines.Add(item);
                }
            }
        }

    //C/D情况封闭区域
        [MethodImpl(MethodImplOptions.NoInlining)]
        private List<List<WallLine>> CreateClosedRegions()
        {
            // For every cut line, finds the two lines touching its ends and closes a loop with a
            // third line. It then prunes, de-duplicates, trims each loop to its corners and sorts
            // its lines by angle.
            List<List<WallLine>> list = new List<List<WallLine>>();
            List<WallLine> list2 = new List<WallLine>();
            // Cut lines and main lines together form the pool searched for loop sides.
            list2.AddRange(crossLines);
            list2.AddRange(mainLines);
            List<WallLine> list3 = null;
            List<WallLine> list4 = null;
            WallLine firstLine = null;
            WallLine secondLine = null;
            CMyPoint cMyPoint = null;
            CMyPoint cMyPoint2 = null;
            CMyPoint cMyPoint3 = null;
            List<WallLine> list5 = null;
            int num = 0;
            bool flag = false;
            foreach (WallLine item in crossLines)
            {
                num = 0;
                flag = false;
                list3 = new List<WallLine>();
                list4 = new List<WallLine>();
                list3.Add(item);
                foreach (WallLine item2 in list2)
                {
                    if (item2.GUID == item.GUID)
                    {
                        continue;
                    }

                    // A pool line counts only when one end of the cut line lies on it within
                    // 0.005.
                    if (!MathCal.IfOnLine(item2.cMyLine, item.cMyLine.GetPoint(true), 0.005) && !MathCal.IfOnLine(item2.cMyLine, item.cMyLine.GetPoint(false), 0.005))
                    {
                        continue;
                    }

                    num++;
                    list3.Add(item2);
                    // The first touching line becomes firstLine and the second secondLine. Lines
                    // found later still go into list3, and list3 may already sit in the result.
                    if (num == 1)
                    {
                        firstLine = item2;
                        continue;
                    }
                    if (num == 2)
                    {
                        secondLine = item2;
                        foreach (WallLine item3 in list2)
                        {
                            // A closing candidate must cross both neighbours as segments within
                            // 0.005 and be a different line from all three.
                            if (item3.GUID == firstLine.GUID || item3.GUID == secondLine.GUID || item3.GUID == item.GUID || !IntersectSegment(firstLine.cMyLine, item3.cMyLine, false, out cMyPoint, 0.005) || !IntersectSegment(secondLine.cMyLine, item3.cMyLine, false, out cMyPoint2, 0.005))
                            {
                                continue;
                            }

                            // The closing is exact when the two crossing points are the
                            // candidate's own endpoints, in either order.
                            bool flag2 = cMyPoint.IfSamePoint(item3.cMyLine.GetPoint(true)) && cMyPoint2.IfSamePoint(item3.cMyLine.GetPoint(false));
                            bool flag3 = cMyPoint.IfSamePoint(item3.cMyLine.GetPoint(false)) && cMyPoint2.IfSamePoint(item3.cMyLine.GetPoint(true));
                            if (flag2 || flag3)
                            {
                                flag = true;
                                list3.Add(item3);
                                list.Add(list3);
                            }
                            else
                            {
                                list4.Add(item3);
                            }
                        }
                        // When no exact closing line exists, one near candidate is picked. Its
                        // distance to the cross line is compared with the nearest distance so
                        // far.
                        if (!flag && !list4.IsEmpty())
                        {
                            double num2 = 0.0;
                            int index = 0;
                            double num3 = 0.0;
                            for (int i = 0; i < list4.Count; i++)
                            {
                                num3 = MathCal.CalDist(item.cMyLine, list4[i].cMyLine, 0.001);
                                if (i == 0)
                                {
                                    num2 = num3;
                                    index = 0;
                                }
                                else if (num3 < num2)
                                {
                                    num2 = num3;
                                    index = i;
                                }
                            }
                            list3.Add(list4[index]);
                            list.Add(list3);
                            flag = true;
                        }
                        if (flag)
                        {
                            continue;
                        }
                        // Used only when no candidate line crossed both neighbours. The loop is
                        // closed through a line that crosses the cut line, plus a line ending on
                        // it and on a neighbour.
                        WallLine closeLine = null;
                        list5 = new List<WallLine>();
                        foreach (WallLine item4 in list2)
                        {
                            // Passing true excludes endpoint hits, so only pool lines crossing the
                            // cut line's interior are collected.
                            if (IntersectSegment(item.cMyLine, item4.cMyLine, true, out cMyPoint3))
                            {
                                list5.Add(item4);
                            }
                        }
                        for (int j = 0; j < list5.Count; j++)
                        {
                            for (int k = 0; k < list2.Count; k++)
                            {
                                // list2[k] must meet list5[j] exactly at one of list2[k]'s
                                // endpoints.
                                if (list5[j].GUID == list2[k].GUID || !IntersectSegment(list5[j].cMyLine, list2[k].cMyLine, false, out cMyPoint3) || !cMyPoint3.IfSamePoint(list2[k].cMyLine.GetPoint(true)) && !cMyPoint3.IfSamePoint(list2[k].cMyLine.GetPoint(false)))
                                {
                                    continue;
                                }

                                // When list2[k] also ends on firstLine, the new side runs along
                                // the cut line between its hits with list5[j] and with firstLine.
                                if (IntersectSegment(firstLine.cMyLine, list2[k].cMyLine, false, out cMyPoint) && (cMyPoint.IfSamePoint(list2[k].cMyLine.GetPoint(true)) || cMyPoint.IfSamePoint(list2[k].cMyLine.GetPoint(false))))
                                {
                                    list3 = new List<WallLine>();
                                    if (IntersectSegment(item.cMyLine, list5[j].cMyLine, false, out cMyPoint) && IntersectSegment(item.cMyLine, firstLine.cMyLine, false, out cMyPoint2))
                                    {
                                        closeLine = new WallLine();
                                        // The side's direction depends on whether firstLine starts
                                        // at the hit point.
                                        closeLine.cMyLine = (firstLine.cMyLine.GetPoint(true).IfSamePoint(cMyPoint2) ? new CMyLine(cMyPoint, cMyPoint2) : new CMyLine(cMyPoint2, cMyPoint));
                                        list3.Add(closeLine);
                                        list3.Add(firstLine);
                                        list3.Add(list5[j]);
                                        list3.Add(list2[k]);
                                        list.Add(list3);
                                    }
                                }
                                else if (IntersectSegment(secondLine.cMyLine, list2[k].cMyLine, false, out cMyPoint2) && (cMyPoint2.IfSamePoint(list2[k].cMyLine.GetPoint(true)) || cMyPoint2.IfSamePoint(list2[k].cMyLine.GetPoint(false))))
                                {
                                    list3 = new List<WallLine>();
                                    if (IntersectSegment(item.cMyLine, list5[j].cMyLine, false, out cMyPoint) && IntersectSegment(item.cMyLine, secondLine.cMyLine, false, out cMyPoint2))
                                    {
                                        closeLine = new WallLine();
                                        closeLine.cMyLine = (secondLine.cMyLine.GetPoint(true).IfSamePoint(cMyPoint2) ? new CMyLine(cMyPoint, cMyPoint2) : new CMyLine(cMyPoint2, cMyPoint));
                                        list3.Add(closeLine);
                                        list3.Add(secondLine);
                                        list3.Add(list5[j]);
                                        list3.Add(list2[k]);
                                        list.Add(list3);
                                    }
                                }
                            }
                        }
                        continue;
                    }
                }
            }
            // Drops groups that fail IsClosedRegion, which also trims their open lines in place.
            flag = false;
            for (int l = 0; l < list.Count; l++)
            {
                if (!IsClosedRegion(list[l]))
                {
                    list.RemoveAt(l);
                    l--;
                    continue;
                }
                flag = false;
                for (int m = 0; m < list.Count; m++)
                {
                    num = 0;
                    if (l >= m || list[l].Count != list[m].Count)
                    {
                        continue;
                    }

                    for (int n = 0; n < list[l].Count; n++)
                    {
                        for (int num4 = 0; num4 < list[m].Count; num4++)
                        {
                            if (list[l][n].GUID == list[m][num4].GUID)
                            {
                                num++;
                                break;
                            }
                        }
                        // Among groups of equal size after l, a group matching all but at most one
                        // line of group l by GUID is removed.
                        if (list[l].Count - 1 == n && (num == list[l].Count - 1 || num == list[l].Count))
                        {
                            list.RemoveAt(m);
                            m--;
                            break;
                        }
                    }
                }
            }
            // Walks each loop from the start of its first line. Each line is replaced by the
            // segment from the last vertex to its crossing with another line, turning overlapping
            // lines into corner-to-corner sides.
            CMyPoint myPoint = null;
            WallLine wallLine = null;
            foreach (List<WallLine> item5 in list)
            {
                flag = false;
                List<CMyPoint> list6 = new List<CMyPoint>();
                for (int num5 = 0; num5 < item5.Count; num5++)
                {
                    if (flag)
                    {
                        break;
                    }

                    if (num5 == 0)
                    {
                        cMyPoint2 = item5[0].cMyLine.GetPoint(true);
                        list6.Add(cMyPoint2);
                    }
                    for (int num6 = 0; num6 < item5.Count; num6++)
                    {
                        if (num5 != num6 && IntersectLine(item5[num5].cMyLine, item5[num6].cMyLine, out myPoint) && !myPoint.IfSamePoint(list6.Last()))
                        {
                            if (num6 == 0)
                            {
                                wallLine = new WallLine();
                                wallLine.cMyLine = new CMyLine(list6.Last(), myPoint);
                                item5[num5] = wallLine;
                                flag = true;
                                break;
                            }
                            wallLine = new WallLine();
                            wallLine.cMyLine = new CMyLine(list6.Last(), myPoint);
                            item5[num5] = wallLine;
                            list6.Add(myPoint);
                            // The walk continues from the line just met; the loop's ++ brings num5
                            // to num6.
                            num5 = num6 - 1;
                            break;
                        }
                    }
                }
            }
            // Lines in each loop are ordered by their angle to the X axis, as computed by
            // GetAngleToX.
            foreach (List<WallLine> item6 in list)
            {
                foreach (WallLine item7 in item6)
                {
                    item7.GetAngleToX();
                }
                item6.Sort((WallLine b, WallLine d) => b.AngleToX.CompareTo(d.AngleToX));
            }
            return list;
        }

        //C/D情况封闭区域
        [MethodImpl(MethodImplOptions.NoInlining)]
        private List<List<WallLine>> CreateWallRegions()
        {
            // Follows the same search, pruning and corner trimming as CreateClosedRegions over the
            // same pool of cut and main lines.
            List<List<WallLine>> list = new List<List<WallLine>>();
            List<WallLine> list2 = new List<WallLine>();
            list2.AddRange(crossLines);
            list2.AddRange(mainLines);
            List<WallLine> list3 = null;
            List<WallLine> list4 = null;

            // For each linked wall, gathers pool lines parallel to its base line at a distance
            // equal to its width.
            foreach (CSimWall item in m_lisWall)
            {
                list3 = new List<WallLine>();
                list4 = new List<WallLine>();
                foreach (WallLine item2 in list2)
                {
                    if (MathCal.IfParallel(item.baseWallCMyLine, item2.cMyLine, 0.001) && Math.Abs(MathCal.CalDist(item.baseWallCMyLine, item2.cMyLine, 0.001) - item.WallWidth) < 0.01)
                    {
                        list4.Add(item2);
                    }
                }
            }
            WallLine firstLine = null;
            WallLine secondLine = null;
            CMyPoint cMyPoint = null;
            CMyPoint cMyPoint2 = null;
            CMyPoint cMyPoint3 = null;
            List<WallLine> list5 = null;
            int num = 0;
            bool flag = false;
            // Same per-cut-line loop search as CreateClosedRegions.
            foreach (WallLine item in crossLines)
            {
                num = 0;
                flag = false;
                list3 = new List<WallLine>();
                list4 = new List<WallLine>();
                list3.Add(item);
                foreach (WallLine item2 in list2)
                {
                    if (item2.GUID == item.GUID)
                    {
                        continue;
                    }

                    if (!MathCal.IfOnLine(item2.cMyLine, item.cMyLine.GetPoint(true), 0.005) && !MathCal.IfOnLine(item2.cMyLine, item.cMyLine.GetPoint(false), 0.005))
                    {
                        continue;
                    }

                    num++;
                    list3.Add(item2);
                    if (num == 1)
                    {
                        firstLine = item2;
                        continue;
                    }
                    if (num == 2)
                    {
                        secondLine = item2;
                        foreach (WallLine item3 in list2)
                        {
                            if (item3.GUID == firstLine.GUID || item3.GUID == secondLine.GUID || item3.GUID == item.GUID || !IntersectSegment(firstLine.cMyLine, item3.cMyLine, false, out cMyPoint, 0.005) || !IntersectSegment(secondLine.cMyLine, item3.cMyLine, false, out cMyPoint2, 0.005))
                            {
                                continue;
                            }

                            bool flag2 = cMyPoint.IfSamePoint(item3.cMyLine.GetPoint(true)) && cMyPoint2.IfSamePoint(item3.cMyLine.GetPoint(false));
                            bool flag3 = cMyPoint.IfSamePoint(item3.cMyLine.GetPoint(false)) && cMyPoint2.IfSamePoint(item3.cMyLine.GetPoint(true));
                            if (flag2 || flag3)
                            {
                                flag = true;
                                list3.Add(item3);
                                list.Add(list3);
                            }
                            else
                            {
                                list4.Add(item3);
                            }
                        }
                        if (!flag && !list4.IsEmpty())
                        {
                            double num2 = 0.0;
                            int index = 0;
                            double num3 = 0.0;
                            for (int i = 0; i < list4.Count; i++)
                            {
                                num3 = MathCal.CalDist(item.cMyLine, list4[i].cMyLine, 0.001);
                                if (i == 0)
                                {
                                    num2 = num3;
                                    index = 0;
                                }
                                else if (num2 < num3)
                                {
                                    index = i;
                                }
                            }
                            list3.Add(list4[index]);
                            list.Add(list3);
                            flag = true;
                        }
                        if (flag)
                        {
                            continue;
                        }
                        WallLine closeLine = null;
                        list5 = new List<WallLine>();
                        foreach (WallLine item4 in list2)
                        {
                            if (IntersectSegment(item.cMyLine, item4.cMyLine, true, out cMyPoint3))
                            {
                                list5.Add(item4);
                            }
                        }
                        for (int j = 0; j < list5.Count; j++)
                        {
                            for (int k = 0; k < list2.Count; k++)
                            {
                                if (list5[j].GUID == list2[k].GUID || !IntersectSegment(list5[j].cMyLine, list2[k].cMyLine, false, out cMyPoint3) || !cMyPoint3.IfSamePoint(list2[k].cMyLine.GetPoint(true)) && !cMyPoint3.IfSamePoint(list2[k].cMyLine.GetPoint(false)))
                                {
                                    continue;
                                }

                                if (IntersectSegment(firstLine.cMyLine, list2[k].cMyLine, false, out cMyPoint) && (cMyPoint.IfSamePoint(list2[k].cMyLine.GetPoint(true)) || cMyPoint.IfSamePoint(list2[k].cMyLine.GetPoint(false))))
                                {
                                    list3 = new List<WallLine>();
                                    if (IntersectSegment(item.cMyLine, list5[j].cMyLine, false, out cMyPoint) && IntersectSegment(item.cMyLine, firstLine.cMyLine, false, out cMyPoint2))
                                    {
                                        closeLine = new WallLine();
                                        closeLine.cMyLine = (firstLine.cMyLine.GetPoint(true).IfSamePoint(cMyPoint2) ? new CMyLine(cMyPoint, cMyPoint2) : new CMyLine(cMyPoint2, cMyPoint));
                                    }
                                    list3.Add(closeLine);
                                    list3.Add(firstLine);
                                    list3.Add(list5[j]);
                                    list3.Add(list2[k]);
                                    list.Add(list3);
                                }
                                else if (IntersectSegment(secondLine.cMyLine, list2[k].cMyLine, false, out cMyPoint2) && (cMyPoint2.IfSamePoint(list2[k].cMyLine.GetPoint(true)) || cMyPoint2.IfSamePoint(list2[k].cMyLine.GetPoint(false))))
                                {
                                    list3 = new List<WallLine>();
                                    if (IntersectSegment(item.cMyLine, list5[j].cMyLine, false, out cMyPoint) && IntersectSegment(item.cMyLine, secondLine.cMyLine, false, out cMyPoint2))
                                    {
                                        closeLine = new WallLine();
                                        closeLine.cMyLine = (secondLine.cMyLine.GetPoint(true).IfSamePoint(cMyPoint2) ? new CMyLine(cMyPoint, cMyPoint2) : new CMyLine(cMyPoint2, cMyPoint));
                                    }
                                    list3.Add(closeLine);
                                    list3.Add(secondLine);
                                    list3.Add(list5[j]);
                                    list3.Add(list2[k]);
                                    list.Add(list3);
                                }
                            }
                        }
                        continue;
                    }
                }
            }
            // Drops groups that are not closed, and among equal-sized groups removes those
            // matching group l on every GUID.
            flag = false;
            for (int l = 0; l < list.Count; l++)
            {
                if (!IsClosedRegion(list[l]))
                {
                    list.RemoveAt(l);
                    l--;
                    continue;
                }
                flag = false;
                for (int m = 0; m < list.Count; m++)
                {
                    num = 0;
                    if (l >= m || list[l].Count != list[m].Count)
                    {
                        continue;
                    }

                    for (int n = 0; n < list[l].Count; n++)
                    {
                        for (int num4 = 0; num4 < list[m].Count; num4++)
                        {
                            if (list[l][n].GUID == list[m][num4].GUID)
                            {
                                num++;
                                break;
                            }
                        }
                        if (list[l].Count - 1 == n && num == list[l].Count)
                        {
                             list.RemoveAt(m);
                             m--;
                        }
                    }
                }
            }
            CMyPoint myPoint = null;
            WallLine wallLine = null;
            // Trims each loop to corner-to-corner sides by the same walk as in
            // CreateClosedRegions.
            foreach (List<WallLine> item5 in list)
            {
                flag = false;
                List<CMyPoint> list6 = new List<CMyPoint>();
                for (int num5 = 0; num5 < item5.Count; num5++)
                {
                    if (flag)
                    {
                        break;
                    }

                    if (num5 == 0)
                    {
                        cMyPoint2 = item5[0].cMyLine.GetPoint(true);
                        list6.Add(cMyPoint2);
                    }
                    for (int num6 = 0; num6 < item5.Count; num6++)
                    {
                        if (num5 != num6 && IntersectLine(item5[num5].cMyLine, item5[num6].cMyLine, out myPoint) && !myPoint.IfSamePoint(list6.Last()))
                        {
                            if (num6 == 0)
                            {
                                wallLine = new WallLine();
                                wallLine.cMyLine = new CMyLine(list6.Last(), myPoint);
                                item5[num5] = wallLine;
                                flag = true;
                                break;
                            }
                            wallLine = new WallLine();
                            wallLine.cMyLine = new CMyLine(list6.Last(), myPoint);
                            item5[num5] = wallLine;
                            list6.Add(myPoint);
                            num5 = num6 - 1;
                            break;
                        }
                    }
                }
            }
            foreach (List<WallLine> item6 in list)
            {
                foreach (WallLine item7 in item6)
                {
                    item7.GetAngleToX();
                }
                item6.Sort((WallLine b, WallLine d) => b.AngleToX.CompareTo(d.AngleToX));
            }
            return list;
        }
        /// <summary>
        /// D情况封闭区域(和E情况冲突)
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void CreateSetD()
        {
            // For each main line, splits the cut lines into those sharing an endpoint with it
            // (group D) and the rest (reverse group). Empty groups are skipped.
            List<WallLine> list = null;
            List<WallLine> list2 = null;
            m_lisWallLinD = new List<List<WallLine>>();
            m_lisWallLinDRvrs = new List<List<WallLine>>();
            int count = crossLines.Count;
            int count2 = mainLines.Count;
            if (count > 0 && count2 > 0)
            {
                for (int i = 0; i < count2; i++)
                {
                    list = new List<WallLine>();
                    list2 = new List<WallLine>();
                    CMyPoint myPoint = mainLines[i].cMyLine.GetPoint(true);
                    CMyPoint myPoint2 = mainLines[i].cMyLine.GetPoint(false);
                    for (int j = 0; j < count; j++)
                    {
                        CMyPoint myPoint3 = crossLines[j].cMyLine.GetPoint(true);
                        CMyPoint myPoint4 = crossLines[j].cMyLine.GetPoint(false);
                        // Endpoints are compared with IsSamePoint, coordinate by coordinate, using
                        // MathUtility.IsEqual.
                        if (IsSamePoint(myPoint3, myPoint) || IsSamePoint(myPoint4, myPoint) || IsSamePoint(myPoint3, myPoint2) || IsSamePoint(myPoint4, myPoint2))
                        {
                            list.Add(crossLines[j]);
                        }
                        else
                        {
                            list2.Add(crossLines[j]);
                        }
                    }
                    if (list.Count != 0)
                    {
                        m_lisWallLinD.Add(list);
                    }
                    if (list2.Count != 0)
                    {
                        m_lisWallLinDRvrs.Add(list2);
                    }
                }
            }
            // ToLine is applied only to the D groups, not to the reverse groups.
            foreach (List<WallLine> item in m_lisWallLinD)
            {
                foreach (WallLine item2 in item)
                {
                    item2.ToLine(item2.cMyLine, 0.0);
                }
            }
        }

        /// <summary>
        /// 多个横梁相交类型（C）
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void CreateSetC()
        {
            // For each cut line i, groups it with every other cut line that ends on i's infinite
            // line; only groups with at least one partner are kept.
            m_lisWallLinC = new List<List<WallLine>>();
            List<WallLine> list = null;
            CMyPoint myPoint = null;
            int count = crossLines.Count;
            if (count > 0)
            {
                for (int i = 0; i < count; i++)
                {
                    list = new List<WallLine>();
                    list.Add(crossLines[i]);
                    for (int j = 0; j < count; j++)
                    {
                        // IntersectLine checks that the hit lies on line j, and the endpoint test
                        // requires that j ends there.
                        if (i != j && IntersectLine(crossLines[i].cMyLine, crossLines[j].cMyLine, out myPoint) && (myPoint.IfSamePoint(crossLines[j].cMyLine.GetPoint(false)) || myPoint.IfSamePoint(crossLines[j].cMyLine.GetPoint(true))))
                        {
                            list.Add(crossLines[j]);
                        }
                    }
                    if (list.Count > 1)
                    {
                        m_lisWallLinC.Add(list);
                    }
                }
            }
            foreach (List<WallLine> item in m_lisWallLinC)
            {
                foreach (WallLine item2 in item)
                {
                    item2.ToLine(item2.cMyLine, 0.0);
                }
            }
        }

        /// <summary>
        /// 多个横梁与大梁相交类型（E）
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void CreateSetE()
        {
            // For each D group, adds the first other cut line found whose intersection with a
            // group line falls on that line's endpoint.
            m_lisWallLinE = new List<List<WallLine>>();
            List<WallLine> list = null;
            CMyPoint myPoint = null;
            bool flag = false;
            int count = crossLines.Count;
            int count2 = m_lisWallLinD.Count;
            if (count2 > 0)
            {
                for (int i = 0; i < count2; i++)
                {
                    flag = false;
                    list = new List<WallLine>();
                    for (int j = 0; j < m_lisWallLinD[i].Count; j++)
                    {
                        list.Add(m_lisWallLinD[i][j]);
                    }
                    for (int k = 0; k < m_lisWallLinD[i].Count; k++)
                    {
                        for (int l = 0; l < count; l++)
                        {
                            // Lines already in the group by GUID are skipped, and the hit must sit
                            // on an endpoint of the group line.
                            if (crossLines[l].GUID == m_lisWallLinD[i][k].GUID || !IntersectLine(crossLines[l].cMyLine, m_lisWallLinD[i][k].cMyLine, out myPoint) || !myPoint.IfSamePoint(m_lisWallLinD[i][k].cMyLine.GetPoint(true)) && !myPoint.IfSamePoint(m_lisWallLinD[i][k].cMyLine.GetPoint(false)))
                            {
                                continue;
                            }

                            list.Add(crossLines[l]);
                            flag = true;
                            break;
                        }
                        if (flag)
                        {
                            break;
                        }
                    }
                    // A group goes into E only if a line was added, which makes it longer than its
                    // D group.
                    if (list.Count != m_lisWallLinD[i].Count)
                    {
                        m_lisWallLinE.Add(list);
                    }
                }
            }
            for (int m = 0; m < m_lisWallLinE.Count; m++)
            {
                for (int n = 0; n < m_lisWallLinE[m].Count; n++)
                {
                    m_lisWallLinE[m][n].ToLine(m_lisWallLinE[m][n].cMyLine, 0.0);
                }
            }
        }

        /// <summary>
        /// 互不相交的横梁组（F）
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void CreateSetF()
        {
            // For each cut line i, gathers later cut lines that do not meet it as segments; groups
            // with at least two lines are kept.
            m_lisWallLinF = new List<List<WallLine>>();
            List<WallLine> list = null;
            CMyPoint myPoint = null;
            for (int i = 0; i < crossLines.Count; i++)
            {
                list = new List<WallLine>();
                list.Add(crossLines[i]);
                for (int j = 0; j < crossLines.Count; j++)
                {
                    if (i < j && !IntersectSegment(crossLines[i].cMyLine, crossLines[j].cMyLine, false, out myPoint))
                    {
                        list.Add(crossLines[j]);
                    }
                }
                if (list.Count > 1)
                {
                    m_lisWallLinF.Add(list);
                }
            }
        }

        //绝对相交
        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool IntersectLine(CMyLine first, CMyLine second, out CMyPoint crossPoint, double vertexPre = 0.001)
        {
            // Intersects the infinite line through first with second, and returns true only if the
            // point lies on second within 0.01. Example: (0,0)-(2,2) with (0,2)-(2,0) gives (1,1)
            // and true.
            double typx = first.Stx;
            double y = first.Sty;
            double endx = first.Endx;
            double num4 = first.Endy;
            double x = second.Stx;
            double num6 = second.Sty;
            double num7 = second.Endx;
            double endy = second.Endy;
            double num9 = 0.0;
            double num10 = 0.0;
            crossPoint = new CMyPoint(0.0, 0.0, 0.0);
            try
            {
                // A vertical second line fixes x to its x-value, and y comes from first's slope.
                // Two vertical lines are treated as parallel.
                if (Math.Abs(num7 - x) < vertexPre)
                {
                    if (Math.Abs(endx - typx) < vertexPre)
                    {
                        return false;
                    }
                    num9 = x;
                    num10 = y + (num9 - typx) * ((num4 - y) / (endx - typx));
                }
                else if (Math.Abs(endx - typx) < vertexPre)
                {
                    if (Math.Abs(num7 - x) < vertexPre)
                    {
                        return false;
                    }
                    num9 = typx;
                    num10 = num6 + (num9 - x) * ((endy - num6) / (num7 - x));
                }
                else
                {
                    // Slopes closer than vertexPre count as parallel and yield no point.
                    if (Math.Abs((num4 - y) / (endx - typx) - (endy - num6) / (num7 - x)) < vertexPre)
                    {
                        return false;
                    }
                    // Solves y1 + k1(x - x1) = y2 + k2(x - x2) for x, where k1 and k2 are the two
                    // slopes.
                    num9 = (num6 - y - x * ((endy - num6) / (num7 - x)) + typx * ((num4 - y) / (endx - typx))) / ((num4 - y) / (endx - typx) - (endy - num6) / (num7 - x));
                    num10 = y + (num9 - typx) * ((num4 - y) / (endx - typx));
                }
                CMyPoint cMyPoint = crossPoint;
                CMyLine cMyLine = new CMyLine();
                cMyPoint.x = num9;
                cMyPoint.y = num10;
                crossPoint.x = num9;
                crossPoint.y = num10;
                cMyLine.Stx = x;
                cMyLine.Sty = num6;
                cMyLine.Endx = num7;
                cMyLine.Endy = endy;
                // Only second is tested for containment, so the point may lie outside first's
                // span.
                if (MathCal.IfOnLine(cMyLine, cMyPoint, 0.01))
                {
                    return true;
                }
                return false;
            }
            catch (Exception ex)
            {
                // Any exception is logged and reported as no intersection.
                LogHelper.WriteLog(ex.Message, null, false);
                return false;
            }
        }

        ///<summary>
        ///相交(排除断点)
        ///</summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool IntersectSegment(CMyLine first, CMyLine second, bool ifclsdBoundary, out CMyPoint crossPoint, double vertexPre = 0.001)
        {
            // Same intersection as IntersectLine, but the point must lie on both segments within
            // vertexPre. With ifclsdBoundary, a hit within 0.005 of any endpoint returns false.
            crossPoint = new CMyPoint();
            crossPoint.x = 0.0;
            crossPoint.y = 0.0;
            double typx = first.Stx;
            double y = first.Sty;
            double endx = first.Endx;
            double num4 = first.Endy;
            double x = second.Stx;
            double num6 = second.Sty;
            double num7 = second.Endx;
            double endy = second.Endy;
            try
            {
                double num9;
                double num10;
                if (Math.Abs(num7 - x) < vertexPre)
                {
                    if (Math.Abs(endx - typx) < vertexPre)
                    {
                        return false;
                    }
                    num9 = x;
                    num10 = y + (num9 - typx) * ((num4 - y) / (endx - typx));
                }
                else if (Math.Abs(endx - typx) < vertexPre)
                {
                    if (Math.Abs(num7 - x) < vertexPre)
                    {
                        return false;
                    }
                    num9 = typx;
                    num10 = num6 + (num9 - x) * ((endy - num6) / (num7 - x));
                }
                else
                {
                    if (Math.Abs((num4 - y) / (endx - typx) - (endy - num6) / (num7 - x)) < vertexPre)
                    {
                        return false;
                    }
                    num9 = (num6 - y - x * ((endy - num6) / (num7 - x)) + typx * ((num4 - y) / (endx - typx))) / ((num4 - y) / (endx - typx) - (endy - num6) / (num7 - x));
                    num10 = y + (num9 - typx) * ((num4 - y) / (endx - typx));
                }
                CMyLine cMyLine = new CMyLine();
                CMyLine cMyLine2 = new CMyLine();
                crossPoint.x = num9;
                crossPoint.y = num10;
                cMyLine.Stx = typx;
                cMyLine.Sty = y;
                cMyLine.Endx = endx;
                cMyLine.Endy = num4;
                cMyLine2.Stx = x;
                cMyLine2.Sty = num6;
                cMyLine2.Endx = num7;
                cMyLine2.Endy = endy;
                // Example: two edges sharing a corner return false when ifclsdBoundary is true and
                // true when it is false.
                if (ifclsdBoundary && (Math.Abs(crossPoint.x - cMyLine.Stx) < 0.005 && Math.Abs(crossPoint.y - cMyLine.Sty) < 0.005 || Math.Abs(crossPoint.x - cMyLine2.Stx) < 0.005 && Math.Abs(crossPoint.y - cMyLine2.Sty) < 0.005 || Math.Abs(crossPoint.x - cMyLine.Endx) < 0.005 && Math.Abs(crossPoint.y - cMyLine.Endy) < 0.005 || Math.Abs(crossPoint.x - cMyLine2.Endx) < 0.005 && Math.Abs(crossPoint.y - cMyLine2.Endy) < 0.005))
                {
                    return false;
                }
                if (MathCal.IfOnLine(cMyLine, crossPoint, vertexPre) && MathCal.IfOnLine(cMyLine2, crossPoint, vertexPre))
                {
                    return true;
                }
                return false;
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex.Message, null, false);
                return false;
            }
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool IsSamePoint(CMyPoint first, CMyPoint second)
        {
            // All three coordinates must agree under MathUtility.IsEqual, including z.
            if (MathUtility.IsEqual(first.x, second.x) && MathUtility.IsEqual(first.y, second.y) && MathUtility.IsEqual(first.z, second.z))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// 判断上一条要与下一条相交
        /// </summary>
        /// <param name="lines"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool IsClosedRegion(List<WallLine> lines)
        {
            // Removes, in place, each line meeting fewer than two others as segments within 0.005.
            // The list counts as closed if more than two lines remain. A triangle passes, and a
            // dangling fourth line is removed.
            if (!lines.IsEmpty())
            {
                int num;
                for (int i = 0; i < lines.Count; i++)
                {
                    num = 0;
                    for (int j = 0; j < lines.Count; j++)
                    {
                        if (i != j && IntersectSegment(lines[i].cMyLine, lines[j].cMyLine, false, out intersectPoint, 0.005))
                        {
                            num++;
                        }
                    }
                    if (num < 2)
                    {
                        lines.RemoveAt(i);
                        // Stops early once a single line is left, since no loop is possible.
                        if (lines.Count == 1)
                        {
                            return false;
                        }
                        i--;
                    }
                }
                if (lines.Count > 2)
                {
                    return true;
                }
                return false;
            }
            return false;
        }

        /// <summary>
        /// 在交点处拆分线段并移除不闭合的线段
        /// </summary>
        /// <param name="lines"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private List<WallLine> SplitCrossingLines(List<WallLine> lines)
        {
            // Splits any line that another crosses in its interior into two halves, then drops
            // lines that touch other lines at their endpoints fewer than two times.
            List<WallLine> list = new List<WallLine>();
            list.AddRange(lines);
            WallLine wallLine = null;
            WallLine wallLine2 = null;
            bool flag;
            int num2 = 0;
            for (int num3 = 0; num3 < list.Count; num3++)
            {
                num2++;
                flag = true;
                for (int num4 = 0; num4 < list.Count; num4++)
                {
                    // Two halves made by a split, both Typ 9, are not tested against each other.
                    if (num3 == num4 || list[num3].Typ == 9 && list[num4].Typ == 9)
                    {
                        continue;
                    }

                    CMyPoint myPoint;
                    if (IntersectLine(list[num3].cMyLine, list[num4].cMyLine, out myPoint))
                    {
                        // A hit at this line's own endpoint adds to CrossPoint on the WallLine
                        // object itself, so the counts stay on the caller's lines too.
                        if (myPoint.IfSamePoint(list[num3].cMyLine.GetPoint(true)) || myPoint.IfSamePoint(list[num3].cMyLine.GetPoint(false)))
                        {
                            list[num3].CrossPoint++;
                        }
                        else if (MathCal.IfOnLine(list[num3].cMyLine, myPoint, 0.001))
                        {
                            // Both halves keep the original GUID and ID, so duplicate checks still
                            // treat them as the same source line. Example: (0,0)-(4,0) crossed at
                            // (2,0) gives (0,0)-(2,0) and (2,0)-(4,0).
                            wallLine = new WallLine();
                            wallLine2 = new WallLine();
                            wallLine.GUID = list[num3].GUID;
                            wallLine.ID = list[num3].ID;
                            wallLine2.GUID = list[num3].GUID;
                            wallLine2.ID = list[num3].ID;
                            wallLine.cMyLine.Stx = list[num3].cMyLine.Stx;
                            wallLine.cMyLine.Endx = myPoint.x;
                            wallLine.cMyLine.Sty = list[num3].cMyLine.Sty;
                            wallLine.cMyLine.Endy = myPoint.y;
                            wallLine2.cMyLine.Endx = list[num3].cMyLine.Endx;
                            wallLine2.cMyLine.Stx = myPoint.x;
                            wallLine2.cMyLine.Endy = list[num3].cMyLine.Endy;
                            wallLine2.cMyLine.Sty = myPoint.y;
                            wallLine.Typ = 9;
                            wallLine2.Typ = 9;
                            // The halves go to the end of the list, and num3 steps back so the
                            // line that moved into this slot is examined next.
                            list = list.Append(wallLine).ToList();
                            list = list.Append(wallLine2).ToList();
                            list.RemoveAt(num3);
                            num3--;
                            flag = false;
                            break;
                        }
                    }
                }
                // Lines left unsplit that meet others at fewer than two endpoints are removed as
                // open ends.
                if (flag && list[num3].CrossPoint < 2)
                {
                    list.RemoveAt(num3);
                    num3--;
                }
                // The outer pass count is capped at 100 to stop repeated splitting.
                if (num2 > 100)
                {
                    break;
                }
            }
            return list;
        }

        /// <summary>
        /// 获取详图边缘线各个边边缘值
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void CalcBounds()
        {
            // Takes the min and max of each boundary line's Origin to get the box, then widens it
            // for layout. Example: x from 0 to 2 and y from 0 to 4 gives Wide 2, High 4 and centre
            // (1,2).
            XYZ xyz = null;
            double num = -10000000000.0;
            double num2 = -10000000000.0;
            double num3 = 10000000000.0;
            double num4 = 10000000000.0;
            double num5 = 0.0;
            double num6 = 0.0;
            foreach (Autodesk.Revit.DB.Line item in boundaryLines)
            {
                xyz = new XYZ();
                xyz = item.Origin;
                num = Math.Max(num, xyz.X);
                num2 = Math.Max(num2, xyz.Y);
                num3 = Math.Min(num3, xyz.X);
                num4 = Math.Min(num4, xyz.Y);
            }
            num5 = (num + num3) / 2.0;
            num6 = (num2 + num4) / 2.0;
            Wide = num - num3;
            High = num2 - num4;
            // In that example 4/2 = 2, so the horizontal branch runs: the centre x becomes 1 +
            // 0.8202 + 0.5 = 2.3202, and Wide becomes 2 + 1.6404 + 1 + 0.3281 = 4.9685.
            if (CheckHorizontal(Wide, High))
            {
                num5 += dOffsetX / 2.0 + Wide / 4.0;
                Wide += dOffsetX + Wide / 2.0 + 0.32808398950131235;
            }
            else
            {
                // Otherwise the centre moves up by half dOffsetY plus a quarter of the height, and
                // High grows by dOffsetY plus half of itself.
                num6 += dOffsetY / 2.0 + High / 4.0;
                High = High + dOffsetY + High / 2.0;
                Wide += dOffsetY;
            }
            ptCentre = new XYZ(num5, num6, 0.0);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool CheckHorizontal(double width, double height)
        {
            // A zero width is replaced by 1 to avoid dividing by zero.
            if (width == 0.0)
            {
                width = 1.0;
            }
            // The result is true when the height is at least 1.2 times the width, for example 3
            // over 2 = 1.5.
            if (height / width < 1.2)
            {
                IsHorizontal = false;
            }
            else
            {
                IsHorizontal = true;
            }
            return IsHorizontal;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private CurveArray CreateOffsetCurves(List<WallLine> lines, XYZ setPoint, double offsetX, double offsetY)
        {
            // Example: ptCentre (2,3), setPoint (10,0) and offset (1,1) give a translation of
            // (9,-2), which moves the centre to (11,1).
            SetOffset(offsetX, offsetY);
            VecOffsetDir = XYZ.Zero + offset - ptCentre + setPoint;
            Transform transform = Transform.CreateTranslation(VecOffsetDir);
            List<Autodesk.Revit.DB.Line> list = new List<Autodesk.Revit.DB.Line>();
            foreach (WallLine item in lines)
            {
                list.Add(item.CSimLine.CreateTransformed(transform) as Autodesk.Revit.DB.Line);
            }
            CurveArray curveArray = new CurveArray();
            foreach (Autodesk.Revit.DB.Line item2 in list)
            {
                curveArray.Append(item2);
            }
            return curveArray;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private XYZ SetOffset(double offsetX = 0.0, double offsetY = 0.0)
        {
            // Stores the offset for CreateOffsetCurves and returns it.
            offset = new XYZ(offsetX, offsetY, 0.0);
            return offset;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ReadLabelNumber()
        {
            // Finds the first label, in the region's own view, whose lines cross any boundary
            // edge, and takes its id, number and letter code. The flag stops all loops at the
            // first match.
            bool flag = false;
            CMyPoint crossPoint = null;
            for (int i = 0; i < m_lisWallLins.Count; i++)
            {
                if (flag)
                {
                    break;
                }
                foreach (CSimInView item in CSimWallViewData.s_lisVieWallDrw)
                {
                    if (flag)
                    {
                        break;
                    }
                    // Only view entries whose first label belongs to the region's owner view are
                    // searched.
                    if (item.m_lisCSimLabel != null && !item.m_lisCSimLabel.IsEmpty() && item.m_lisCSimLabel.First().OwnerViewId == ownerViewId)
                    {
                        foreach (CSimLabel item2 in item.m_lisCSimLabel)
                        {
                            if (flag)
                            {
                                break;
                            }
                            for (int j = 0; j < item2.lisLines.Count; j++)
                            {
                                if (IntersectSegment(m_lisWallLins[i].cMyLine, item2.lisLines[j], false, out crossPoint, 0.01))
                                {
                                    m_uniquIdLabel = item2.m_strUniqueId;
                                    m_strNumber = item2.familyInstance.GetParameters("族与类型").First().AsString();
                                    // Example: the type name "B5" gives the letters "B" and, after
                                    // removing them, the number 5.
                                    strCnstrnt = Regex.Replace(m_strNumber, "[0-9]", "", RegexOptions.IgnoreCase);
                                    int.TryParse(Regex.Replace(m_strNumber, strCnstrnt, "", RegexOptions.IgnoreCase), out m_IShdwNumberO);
                                    // Only "B" and "T" change IsConstraint; any other code keeps
                                    // the current value.
                                    if (strCnstrnt == "B")
                                    {
                                        IsConstraint = true;
                                    }
                                    else if (strCnstrnt == "T")
                                    {
                                        IsConstraint = false;
                                    }
                                    flag = true;
                                    break;
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 线段排序
        /// </summary>
        /// <param name="lines"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public List<WallLine> SortLines(List<WallLine> lines)
        {
            // Rebuilds the lines as one closed loop through their unique endpoints, ordered by
            // angle around the points' centroid. Each line gets ID equal to its position and a
            // Revit line.
            List<WallLine> list = new List<WallLine>();
            List<WallLine> list2 = new List<WallLine>();
            List<CMyPoint> list3 = new List<CMyPoint>();
            WallLine result = null;
            CMyPoint cMyPoint = null;
            CMyPoint cMyPoint2 = null;
            list.AddRange(lines);
            if (!list.IsEmpty())
            {
                foreach (WallLine item in list)
                {
                    cMyPoint2 = item.cMyLine.GetPoint(true);
                    cMyPoint = item.cMyLine.GetPoint(false);
                    list3.Add(cMyPoint2);
                    list3.Add(cMyPoint);
                }
            }
            for (int i = 0; i < list3.Count; i++)
            {
                for (int j = 0; j < list3.Count; j++)
                {
                    // Later points equal to an earlier one are removed, so shared corners count
                    // once.
                    if (i < j && list3[i].IfSamePoint(list3[j]))
                    {
                        list3.RemoveAt(j);
                        j--;
                    }
                }
            }
            double num = 0.0;
            double num2 = 0.0;
            foreach (CMyPoint item2 in list3)
            {
                num += item2.x;
                num2 += item2.y;
            }
            if (list3.Count != 0)
            {
                num /= (double)list3.Count;
                num2 /= (double)list3.Count;
            }
            // The centroid is the average of the unique points; for an empty input it stays at the
            // origin.
            CMyPoint centPoint = new CMyPoint(num, num2, 0.0);
            CMyLine centLine = null;
            for (int k = 0; k < list3.Count; k++)
            {
                centLine = new CMyLine(centPoint, list3[k]);
                // Each point's sort key is MathCal.GetAng818 of the line from the centroid to that
                // point.
                list3[k].Angle = MathCal.GetAng818(centLine);
            }
            list3.Sort((CMyPoint b, CMyPoint d) => b.Angle.CompareTo(d.Angle));
            for (int l = 0; l < list3.Count; l++)
            {
                result = new WallLine();
                // The last point links back to the first, so n unique points yield n sides.
                if (l == list3.Count - 1)
                {
                    result.cMyLine = new CMyLine(list3[l], list3[0]);
                }
                else
                {
                    result.cMyLine = new CMyLine(list3[l], list3[l + 1]);
                }
                list2.Add(result);
            }
            for (int m = 0; m < list2.Count; m++)
            {
                list2[m].ID = m;
                list2[m].CSimLine = list2[m].ToLine(list2[m].cMyLine, 0.0);
            }
            return list2;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public List<Autodesk.Revit.DB.Line> GetCurve(List<List<WallLine>> wallLines)
        {
            // Flattens all groups into one list of Revit lines, created through ToLine.
            List<Autodesk.Revit.DB.Line> list = new List<Autodesk.Revit.DB.Line>();
            foreach (List<WallLine> item in wallLines)
            {
                foreach (WallLine item2 in item)
                {
                    list.Add(item2.ToLine(item2.cMyLine, 0.0));
                }
            }
            return list;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private List<List<WallLine>> RemoveDuplicateGroups(List<List<WallLine>> groups)
        {
            // Removes a group when another group of the same size has all of its GUIDs. Example:
            // {a,b,c} and {c,a,b} leave only the first.
            List<List<WallLine>> list = new List<List<WallLine>>();
            list.AddRange(groups);
            int num = 0;
            if (!groups.IsEmpty())
            {
                for (int i = 0; i < list.Count; i++)
                {
                    for (int j = 0; j < list.Count; j++)
                    {
                        if (j != i && list[i].Count == list[j].Count)
                        {
                            num = 0;
                            for (int k = 0; k < list[i].Count; k++)
                            {
                                for (int l = 0; l < list[j].Count; l++)
                                {
                                    if (list[i][k].GUID == list[j][l].GUID)
                                    {
                                        num++;
                                    }
                                }
                            }
                            // num counts every GUID pair that matches, so it equals the size only
                            // when the two groups hold the same set.
                            if (num == list[j].Count)
                            {
                                list.RemoveAt(j);
                                j--;
                            }
                        }
                    }
                }
            }
            return list;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public List<List<WallLine>> GetSortlines(List<List<WallLine>> lisWallLine, bool ifCnvx)
        {
            // For a convex region the single base loop is the whole boundary; otherwise each
            // closed sub-region becomes a base loop.
            HoopBaseLine = new List<List<WallLine>>();
            List<WallLine> list = new List<WallLine>();
            if (ifCnvx)
            {
                for (int i = 0; i < m_lisWallLins.Count; i++)
                {
                    list.Add(m_lisWallLins[i]);
                }
                HoopBaseLine.Add(list);
            }
            else
            {
                for (int i = 0; i < lisWallLine.Count; i++)
                {
                    HoopBaseLine.Add(lisWallLine[i]);
                }
            }
            return HoopBaseLine;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void CalcMinReinforcement(bool IfYBZFloor)
        {
            try
            {
                // If the lookup throws, the error is only logged, and CalcAreaRebar then runs with
                // whatever values the fields hold.
                WallDetaiStnd.GetMinRnfrcmntRqrmnt(IsConstraint, IfYBZFloor, nfwValueShdw, out m_dMinRnfrVRate, out m_iAreaStanNum, out m_iAreaStanD, out m_iHoopD, out m_DhoopSpace);
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex.Message, null, false);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void CalcAreaRebar()
        {
            // Minimum steel area is the rate times the region area in square millimetres. The
            // single-bar area is pi*d*d/4, so d = 12 gives about 113.1.
            AreaRebarStan = m_dMinRnfrVRate * Area;
            m_dAreaRebarStansingle = Math.PI * (double)m_iAreaStanD * (double)m_iAreaStanD / 4.0;
        }
    }
}
