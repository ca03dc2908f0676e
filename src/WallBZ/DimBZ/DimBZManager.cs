/*
 * Creates Revit dimensions for filled regions in a plan view by measuring each region's solid
 * edges against wall outlines, column outlines and grid lines. CreateDimensionsForRegions gathers
 * the walls and columns whose bounding boxes meet a region. It sorts the region's edges into wall
 * edges, keyed by wall id, and column edges. It then dimensions each wall's edges through
 * CEdgeDim, or, when column edges exist, dimensions those against grids and the wall edges through
 * WallLineDim. Most paths end in DimTwoLines, which sorts perpendicular grids by where they fall
 * relative to the outermost edges and ties edges to a grid. CreateDimensionsFromWallBoundaries is
 * a second entry point that dimensions a region lying inside one wall outline. Both entry points
 * set m_view before any helper reads it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using WelviVio.Revit;
using HYRGeometry;
using HYRevitCode.XYZUtility;
using CommonMethod;
using CommonMethod.CurveUtils;
using WallDesign.DimWallBZ;
using WallDesign.WallBZ.LinkElem;

namespace WallDesign.WallBZ.DimBZ
{
    /// <summary>
    /// Builds dimensions for filled regions; the view, offset distances, dimension type and grid
    /// map it uses live in base-class fields set by the constructor.
    /// </summary>
    public class DimBZManager : DimBaseManager
    {
        // filledRegion - 边界
        private Dictionary<ElementId, List<Curve>> dic_FR_Boundary;

        // 构造函数
        [MethodImpl(MethodImplOptions.NoInlining)]
        public DimBZManager(ExternalCommandData commandData, Document doc) : base(commandData, doc)
        {
            dic_FR_Boundary = new Dictionary<ElementId, List<Curve>>();
            m_commandData = commandData;
            m_doc = doc;
            m_dic_veGrid_lstGrid = new Dictionary<XYZ, List<Grid>>();
            // 800 mm converted to feet; GetDimLineOffSet pushes the dimension line this far past
            // the outermost edge endpoint.
            m_dDisOffset = HYCodeBase.Math.UnitUtility.MMToFeet(800);
            // 5000 mm converted to feet; FindGridFromEdge rejects the nearest grid when it lies
            // farther than this from the edge.
            m_dMinLimitDis = HYCodeBase.Math.UnitUtility.MMToFeet(5000);
            // May be null, in which case CreateDimension falls back to the document's default
            // dimension type.
            m_DimType = GetDimType();
        }

        /// <summary>
        /// 墙体设计标注sd(填充区域-墙体)
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public List<Dimension> CreateDimensionsForRegions(List<FilledRegion> lstFilledRegion, View view)
        {
            List<Dimension> lstDim = new List<Dimension>();
            // When ExistAxis fails, the caller gets an empty list rather than null, and no region
            // is processed.
            if (!ExistAxis())
            {
                return lstDim;
            }
            // Stored first because every helper reads the view direction, origin or plan level
            // from m_view.
            m_view = view;
            foreach (FilledRegion filledRegion in lstFilledRegion)
            {
                // Collects only this region's dimensions, so the alignment at the end of the loop
                // never mixes dimensions from different regions.
                List<Dimension> lstTmpDims = new List<Dimension>();
                Dictionary<ElementId, List<Edge>> dicLst_Edges = new Dictionary<ElementId, List<Edge>>();
                List<Edge> lst_Edges_NotW = new List<Edge>();
                // Replaces both containers: dicLst_Edges gets the region edges lying on each wall
                // outline, keyed by wall id, and lst_Edges_NotW gets the edges lying on column
                // outlines.
                DimInConstant(filledRegion, ref dicLst_Edges, ref lst_Edges_NotW);
                // All edges of the region's solid; CEdgeDim searches them when a wall has too few
                // edges of its own to form a dimension.
                List<Edge> lst_Edges_EntireW = GetFrEdgeMatchEntireWallDis(filledRegion);
                // With no column edges, every wall is dimensioned by CEdgeDim. Otherwise, the
                // column edges are dimensioned against grids first, and each wall goes through
                // WallLineDim, which can borrow a column edge as a partner.
                if (lst_Edges_NotW == null || lst_Edges_NotW.Count == 0)
                {
                    foreach (var ele in dicLst_Edges)
                    {
                        var lstDimTmp = CEdgeDim(ele.Key, ele.Value, lst_Edges_EntireW);
                        if (lstDimTmp != null && lstDimTmp.Count != 0)
                        {
                            lstDim.AddRange(lstDimTmp);
                            lstTmpDims.AddRange(lstDimTmp);
                        }
                    }
                }
                else
                {
                    //阳台区域的标注
                    var lstDimTmp = DimParallerGrids(lst_Edges_NotW);
                    if (lstDimTmp != null && lstDimTmp.Count != 0)
                    {
                        lstDim.AddRange(lstDimTmp);
                        lstTmpDims.AddRange(lstDimTmp);
                    }
                    foreach (var ele in dicLst_Edges)
                    {
                        var lstTmp = WallLineDim(ele.Key, ele.Value, lst_Edges_NotW);
                        if (lstTmp != null && lstTmp.Count != 0)
                        {
                            lstDim.AddRange(lstTmp);
                            lstTmpDims.AddRange(lstTmp);
                        }
                    }
                }
                // Groups this region's dimensions by direction and aligns each group.
                AlignParallelDimensions(lstTmpDims);
            }
            return lstDim;
        }

        /// <summary>
        /// 找平行的标注进行重新排列
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void AlignParallelDimensions(List<Dimension> lstTmpDims)
        {
            // Direction groups are matched by a parallel test in AddParallelDimensions, not by key
            // lookup, so nearly equal directions share one group.
            Dictionary<XYZ, List<Dimension>> dicLst_Dims = new Dictionary<XYZ, List<Dimension>>();
            double tol = 0.0001;
            foreach (Dimension dim in lstTmpDims)
            {
                if (dim != null)
                {
                    Line line = dim.Curve as Line;
                    // The default group direction is the dimension line turned a quarter within
                    // the view plane. Lines along the Y axis are forced to group under -X, and
                    // lines along the X axis under +Y, so axis-aligned dimensions always use fixed
                    // group keys.
                    XYZ dirDim = line.Direction.CrossProduct(m_view.ViewDirection);
                    if (XYZUtilityMethod.IsParallel(line.Direction, XYZ.BasisY, tol))
                    {
                        dirDim = XYZ.BasisX.Negate();
                    }
                    if (XYZUtilityMethod.IsParallel(line.Direction, XYZ.BasisX, tol))
                    {
                        dirDim = XYZ.BasisY;
                    }
                    // Null dimensions, which the creation helpers return on failure, are skipped
                    // above and never grouped.
                    AddParallelDimensions(ref dicLst_Dims, dirDim, dim);
                }
            }
            foreach (var kvp1 in dicLst_Dims)
            {
                // Each direction group is passed to MergeDimManager.AlignParallelDims together
                // with its group direction.
                MergeDimManager.AlignParallelDims(m_doc, kvp1.Value, kvp1.Key);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void AddParallelDimensions(ref Dictionary<XYZ, List<Dimension>> dicLst_Dims, XYZ dir, Dimension dim)
        {
            // Linear scan: the dimension joins the first group whose key is parallel within 0.001,
            // so each group key is the direction of the first dimension that opened it.
            foreach (var kvp1 in dicLst_Dims)
            {
                if (XYZUtilityMethod.IsParallel(kvp1.Key, dir, 0.001))
                {
                    kvp1.Value.Add(dim);
                    return;
                }
            }
            // No parallel group exists yet, so this direction starts a new one.
            dicLst_Dims.Add(dir, new List<Dimension>() { dim });
        }

        /// <summary>
        /// 墙体线的标注
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private List<Dimension> WallLineDim(ElementId idWall, List<Edge> lstEdge, List<Edge> lstEdgeHasDim)
        {
            // Any exception on this path yields null, which callers treat as nothing to add.
            try
            {
                if (lstEdge == null || lstEdge.Count == 0) { return null; }
                Wall thWall = m_doc.GetElement(idWall) as Wall;
                Line wallLine = ((thWall as Wall).Location as LocationCurve).Curve as Line;
                // Keeps only the wall's edges that XYZUtilityMethod.IsVertical accepts against the
                // wall direction, with tolerance 0.002; these are the edges that are sorted and
                // measured along the wall.
                lstEdge = EdgesOnDirectionAcquire(lstEdge, wallLine.Direction);
                // A single edge cannot span a dimension. The nearest parallel column edge is
                // borrowed as its partner; if none exists, the edge is tied to a grid intersection
                // marker instead.
                if (lstEdge.Count == 1)   //找到周边已有标注的边，扩充
                {
                    Edge cvThis = FindTemplateEdge(lstEdge[0], lstEdgeHasDim);
                    if (cvThis != null)
                    {
                        lstEdge.Add(cvThis);
                    }
                    else
                    {
                        XYZ dirDim = wallLine.Direction.CrossProduct(m_view.ViewDirection);
                        // Builds a two-reference dimension from a short detail curve placed at the
                        // nearest grid intersection to the lone edge.
                        Dimension dimOne = CreateDimensionByDirect(lstEdge, wallLine.Direction);
                        if (dimOne != null)
                        {
                            return new List<Dimension>() { dimOne };
                        }
                        else
                        {
                            return null;
                        }
                    }
                }
                // Edges are ordered along the wall so DimTwoLines can take the first and last as
                // the outermost pair.
                lstEdge = SortEdgesByDirection(lstEdge, wallLine.Direction);
                // Grids returned by MatchGrid for the wall direction are the candidates that
                // DimTwoLines classifies against the edges.
                List<Grid> lstGridPerpend = MatchGrid(wallLine.Direction);
                return DimTwoLines(lstEdge, lstGridPerpend, wallLine.Direction);
            }
            catch (Exception ex)
            {
                // Failure is silent: the wall simply gets no dimension.
                return null;
            }
        }

        /// <summary>
        /// Link内构件边(柱 和 墙)的标注
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private List<Dimension> CEdgeDim(ElementId idLink, List<Edge> lstEdge, List<Edge> lstEdgeHasDim)
        {
            try
            {
                // The Location cast below assumes a straight wall; anything else raises an
                // exception that the catch turns into null.
                if (lstEdge == null || lstEdge.Count == 0) { return null; }
                Wall thWall = m_doc.GetElement(idLink) as Wall;
                Line wallLine = ((thWall as Wall).Location as LocationCurve).Curve as Line;
                // Same perpendicular filter as in WallLineDim, with tolerance 0.002 against the
                // wall direction.
                lstEdge = EdgesOnDirectionAcquire(lstEdge, wallLine.Direction);
                // With zero or one edge, the list is replaced outright, and any existing single
                // edge is discarded. The replacement is the two region edges found nearest the
                // wall's two ends.
                if (lstEdge.Count <= 1)   //找到周边已有标注的边，扩充
                {
                    lstEdge = CEdgeDimSupplementary(idLink, wallLine, lstEdgeHasDim);   //补充对应这条线的外墙标注
                }
                // Fewer than two edges after the supplement means no dimension can be formed for
                // this wall.
                if (lstEdge == null || lstEdge.Count < 2) { return null; }
                // Sorting along the wall direction puts the outermost edges at both ends of the
                // list, which DimTwoLines relies on.
                lstEdge = SortEdgesByDirection(lstEdge, wallLine.Direction);
                List<Grid> lstGridPerpend = MatchGrid(wallLine.Direction);
                return DimTwoLines(lstEdge, lstGridPerpend, wallLine.Direction);
            }
            catch (Exception ex)
            {
                return null;
            }
        }

        /// <summary>
        /// 补充对应这条线的标注
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private List<Edge> CEdgeDimSupplementary(ElementId idLink, Line wallLine, List<Edge> lstEdgeHasDim)
        {
            // Both end searches must succeed; a single found edge is not enough and the result is
            // null.
            Wall wallLink = m_doc.GetElement(idLink) as Wall;
            List<Curve> curves = GetLinkElementLstCurve(wallLink);
            XYZ pt1 = (wallLine as Line).GetEndPoint(0);
            XYZ pt2 = (wallLine as Line).GetEndPoint(1);
            // The search from the start point runs against the wall direction, and the search from
            // the end point runs with it, so each looks outward from its own end first.
            Edge edge1 = GetTempEdgeFromPoint(idLink, pt1, wallLine.Direction.Negate(), lstEdgeHasDim);
            Edge edge2 = GetTempEdgeFromPoint(idLink, pt2, wallLine.Direction, lstEdgeHasDim);
            if (edge1 == null || edge2 == null)
            {
                return null;
            }
            else
            {
                // The two edges are returned in start-end order; CEdgeDim re-sorts them along the
                // wall afterwards.
                return new List<Edge>() { edge1, edge2 };
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private Edge GetTempEdgeFromPoint(ElementId idLink, XYZ pt1, XYZ dir, List<Edge> lstEdgeHasDim, bool bFinal = true)
        {
            // Candidates are edges that IsVertical accepts against the search direction, ordered
            // along that direction so the first accepted edge is the nearest in order.
            List<Edge> lstEdgeSameDir = EdgesOnDirectionAcquire(lstEdgeHasDim, dir);
            List<Edge> lstEdge = SortEdgesByDirection(lstEdgeSameDir, dir);
            Wall thWall = m_doc.GetElement(idLink) as Wall;
            List<Curve> curves = GetLinkElementLstCurve(thWall);
            // The wall's centre line and rectangular outline decide whether an edge belongs to
            // this wall at all.
            Line wallLine = ((thWall as Wall).Location as LocationCurve).Curve as Line;
            foreach (var e in lstEdge)
            {
                // The edge must cross the wall's centre line or enough of its outline, as
                // IsEdgeAtLine decides.
                if (IsEdgeAtLine(e, curves, wallLine))
                {
                    Line lineT = e.AsCurve() as Line;
                    if (XYZUtilityMethod.IsVertical(lineT.Direction, dir, 0.002))
                    {
                        XYZ pt2 = (lineT as Line).GetEndPoint(0);
                        // GetPtAtOtherPtLoc compares the edge's start point with pt1 along dir;
                        // only location codes 0 and 2 accept the edge.
                        int locTemp = XYZUtils.GetPtAtOtherPtLoc(pt1, pt2, dir, 0.001);
                        if (locTemp == 0 || locTemp == 2)   // 线上与pt1点是同向位置
                        {
                            return e;
                        }
                    }
                }
            }
            //反方向再找一次
            if (bFinal)
            {
                return GetTempEdgeFromPoint(idLink, pt1, dir.Negate(), lstEdgeHasDim, false);
            }
            return null;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool IsEdgeAtLine(Edge edge, List<Curve> curves, Line wallLine)
        {
            Line lineT = edge.AsCurve() as Line;  //柱或墙体上的边
            // The edge's height is used so the wall line and the edge are intersected at the same
            // Z.
            double dZ = (lineT).GetEndPoint(0).Z;
            Curve curveOffset = OffsetCurve.SetCvZ(wallLine, dZ);
            // Unbounding the moved wall line makes any edge crossing the centre line's extension
            // count, not only edges crossing the stored segment.
            curveOffset.MakeUnbound();
            IntersectionResultArray intersectionsWall = null;
            lineT.Intersect(curveOffset, out intersectionsWall);
            // A non-empty intersection result means the edge crosses the extended centre line.
            if (intersectionsWall != null && intersectionsWall.Size != 0)   //判断是否相交
            {
                return true;
            }
            else
            {
                //墙中线没进去，墙外轮廓线先进去的情况
                int  nNum = 0;  //记录判断相交的线的个数
                // Only outline lines that are not parallel to the edge are tested. Each is
                // extended without bound at the edge's height and counted when the bounded edge
                // crosses it.
                foreach (Line lineCurveItem in curves)
                {
                    if (lineCurveItem == null) { continue; }
                    //与边方向不同的线
                    if (!XYZUtilityMethod.IsParallel(lineCurveItem.Direction, lineT.Direction, 0.0001))
                    {
                        //将墙体上其中一条线直接连线
                        Line line0 = Line.CreateUnbound(
                            XYZUtils.SetPointZValue(lineCurveItem.GetEndPoint(0), dZ),
                            lineCurveItem.Direction);
                        intersectionsWall = null;
                        lineT.Intersect(line0, out intersectionsWall);
                        if (intersectionsWall != null && intersectionsWall.Size != 0)   //判断是否相交
                        {
                            nNum++;
                        }
                    }
                }
                // Two crossings are required. For a rectangular outline, an edge parallel to the
                // long sides that reaches across both end lines' extensions counts 2 and is
                // accepted.
                if (nNum >= 2)
                {
                    return true;
                }
                return false;
            }
        }
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        private List<Edge> EdgesOnDirectionAcquire(List<Edge> lstEdge, XYZ dir)
        {
            // Returns a new list; the input is not modified, and an empty input gives an empty
            // result.
            List<Edge> lstEdge_Dir = new List<Edge>();
            foreach (Edge edge in lstEdge)
            {
                Line lineT = edge.AsCurve() as Line;
                if (XYZUtilityMethod.IsVertical(dir, lineT.Direction, 0.002))
                {
                    lstEdge_Dir.Add(edge);
                }
            }
            return lstEdge_Dir;
        }

        /// <summary>
        /// 平行轴网的标注
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private List<Dimension> DimParallerGrids(List<Edge> lstEdge)
        {
            // Groups the column edges by direction, each group keyed by the direction of its first
            // edge.
            Dictionary<XYZ, List<Edge>> dicLst_Edges = new Dictionary<XYZ, List<Edge>>();
            foreach (Edge edgeTmp in lstEdge)
            {
                AddDicLstEdges(ref dicLst_Edges, edgeTmp);
            }
            List<Dimension> lstDim = new List<Dimension>();
            foreach (var kvp in dicLst_Edges)
            {
                // dirDim lies in the view plane, turned a quarter from the group direction, so
                // edges are sorted and dimensioned across their own direction.
                XYZ dirDim = kvp.Key.CrossProduct(m_view.ViewDirection);
                // Groups are formed with a 0.001 parallel tolerance but checked here with the
                // stricter 0.0001, so a group with any slightly skewed member is skipped entirely.
                if (IsAllParallel(kvp.Value, kvp.Key))
                {
                    List<Edge> lstTmpEdge = SortEdgesByDirection(kvp.Value, dirDim);
                    // Grids are taken for the dimension direction rather than the edge direction,
                    // unlike the wall paths, which pass the wall direction.
                    List<Grid> lstGridPerpend = MatchGrid(dirDim);
                    var lstDimTmp = DimTwoLines(lstTmpEdge, lstGridPerpend, dirDim);
                    if (lstDimTmp != null && lstDimTmp.Count != 0)
                    {
                        lstDim.AddRange(lstDimTmp);
                    }
                }
            }
            return lstDim;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool IsAllParallel(List<Edge> lstEdge, XYZ dir)
        {
            foreach (Edge edge in lstEdge)
            {
                Line lineT = edge.AsCurve() as Line;
                if (!XYZUtilityMethod.IsParallel(lineT.Direction, dir, 0.0001))
                {
                    return false;
                }
            }
            return true;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void AddDicLstEdges(ref Dictionary<XYZ, List<Edge>> dic, Edge edgeTmp)
        {
            Line lineSource = edgeTmp.AsCurve() as Line;
            // Non-linear edges, such as arcs, are ignored and join no group.
            if (lineSource == null) { return; }
            XYZ dirLine = lineSource.Direction;
            foreach (var kvp in dic)
            {
                // First parallel key wins, within 0.001; the edge joins that group.
                if (XYZUtilityMethod.IsParallel(kvp.Key, dirLine, 0.001))
                {
                    kvp.Value.Add(edgeTmp);
                    return;
                }
            }
            dic.Add(dirLine, new List<Edge>() { edgeTmp });
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public List<Dimension> CreateDimensionsFromWallBoundaries(List<FilledRegion> lstFilledRegion, View view)
        {
            m_view = view;
            List<Dimension> lstDim = new List<Dimension>();
            // The view must expose a plan level parameter; otherwise no region is processed and an
            // empty list is returned.
            Parameter p_Level = RevitElementExtension.GetParameter(m_view, BuiltInParameter.PLAN_VIEW_LEVEL);
            if (p_Level == null)
            {
                return lstDim;
            }
            foreach (var fr in lstFilledRegion)
            {
                List<Wall> lstWall = new List<Wall>();
                List<FamilyInstance> lstColumn = new List<FamilyInstance>();
                GetFrMatchComponents(fr, ref lstWall, ref lstColumn);
                // lstWall is never null after GetFrMatchComponents, so this check always passes;
                // an empty list just leaves dir null.
                if (lstWall != null)
                {
                    XYZ dir = null;
                    foreach (var wall in lstWall)
                    {
                        // The first wall whose outline contains every vertex of the region
                        // supplies the measuring direction; later walls are not tried.
                        if (JudgeFrOnTheWall(fr, wall))
                        {
                            dir = ((wall.Location as LocationCurve).Curve as Line).Direction;
                            break;
                        }
                    }
                    if (dir != null)
                    {
                        // Unlike CreateDimensionsForRegions, this path needs no ExistAxis check
                        // and ties the edges to no grid.
                        List<Edge> lstEdge = GetFrEdgeMatchEntireWallDis(fr);
                        // Keeps only region edges parallel to the wall's perpendicular in the view
                        // plane. These are the edges that cross the wall, and they are measured
                        // along it.
                        lstEdge = GetEdgeAmtDirection(dir.CrossProduct(m_view.ViewDirection), lstEdge);
                        // At least two crossing edges are needed for a dimension with two or more
                        // references.
                        if (lstEdge != null && lstEdge.Count >= 2)
                        {
                            // No grid is passed, so the dimension line spans only the edges,
                            // offset past them by m_dDisOffset.
                            Line line = GetDimLineOffSet(lstEdge, null, dir);
                            ReferenceArray arr = GetLstReference(lstEdge, null);
                            Dimension dim = CreateDimension(arr, line);
                            if (dim != null)
                            {
                                lstDim.Add(dim);
                            }
                        }
                    }
                }
            }
            return lstDim;
        }
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool JudgeFrOnTheWall(FilledRegion fr, Wall wall)
        {
            // A wall whose location is not a straight line yields no outline and is rejected at
            // once.
            List<Curve> curves = GetLinkElementLstCurve(wall);
            if (curves.Count == 0) { return false; }
            List<CurveLoop> lstCurveLoop = fr.GetBoundaries().ToList();
            List<XYZ> lstPt = new List<XYZ>();
            foreach (var cvs in lstCurveLoop)
            {
                foreach (var cv in cvs)
                {
                    lstPt.Add(cv.GetEndPoint(0));
                    lstPt.Add(cv.GetEndPoint(1));
                }
            }
            // Shared corners appear twice, once as an end and once as a start, so duplicates are
            // removed with XYZComparer before testing.
            lstPt = lstPt.Distinct(new XYZComparer()).ToList();
            foreach (var pt in lstPt)
            {
                // Any vertex for which PointInPloygon returns -1 rejects the wall; all other
                // results let the test continue.
                int locPol = XYZUtilityMethod.PointInPloygon(curves, pt);
                if (locPol == -1)
                {
                    return false;
                }
            }
            return true;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void DimInConstant(FilledRegion fr, ref Dictionary<ElementId, List<Edge>> dic_Edges, ref List<Edge> lstEdge_NoPer)
        {
            List<Wall> lstWall = new List<Wall>();
            List<FamilyInstance> lstColumn = new List<FamilyInstance>();
            GetFrMatchComponents(fr, ref lstWall, ref lstColumn);
            // The ref containers are replaced, so anything the caller passed in is discarded
            // before GetDic fills them.
            dic_Edges = new Dictionary<ElementId, List<Edge>>();
            lstEdge_NoPer = new List<Edge>();
            GetDic(fr, lstWall, lstColumn, ref dic_Edges, ref lstEdge_NoPer);
        }
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void GetFrMatchComponents(FilledRegion fr, ref List<Wall> lstWall, ref List<FamilyInstance> lstColumn)
        {
            if (fr == null || !fr.IsValidObject) { return; }
            // An invalid or null region leaves both lists as passed in.
            BoundingBoxXYZ bb = fr.get_BoundingBox(m_view);
            // The search box keeps the region's view extents but drops its bottom to 10 feet
            // (internal units) below the view origin's Z. This lets elements below the region's
            // own height be found.
            Outline outline = new Outline(XYZUtils.SetPointZValue(bb.Min, m_view.Origin.Z -10), bb.Max);
            FilteredElementCollector cltor = new FilteredElementCollector(m_doc);
            BoundingBoxIntersectsFilter bbFilter = new BoundingBoxIntersectsFilter(outline);
            // Every element type is collected; the loop below keeps only walls and structural
            // columns.
            List<Element> lstAll = cltor.WherePasses(bbFilter).ToList();
            lstWall = new List<Wall>();
            lstColumn = new List<FamilyInstance>();
            // Without a plan level parameter the lists stay empty, so GetDic finds no owner for
            // any edge.
            Parameter p_Level = RevitElementExtension.GetParameter(m_view, BuiltInParameter.PLAN_VIEW_LEVEL);
            if (p_Level == null)
            {
                return;
            }
            // The view's level name is compared with each wall's top constraint by name, not by
            // id.
            string strName = RevitElementExtension.GetParameter(m_view, BuiltInParameter.PLAN_VIEW_LEVEL).AsString();   //获取视图标高名
            foreach (var ele in lstAll)
            {
                if (ele is Wall)
                {
                    // WALL_HEIGHT_TYPE holds the wall's top constraint level. Walls whose top is
                    // not a Level named like the view's level are skipped, and so are unconnected
                    // walls whose id resolves to no Level.
                    ElementId idLevel = RevitElementExtension.GetParameter(ele, BuiltInParameter.WALL_HEIGHT_TYPE).AsElementId();
                    Level level = m_view.Document.GetElement(idLevel) as Level;   //获取顶部约束标高
                    if (level != null && level.Name.Equals(strName))
                    {
                        lstWall.Add(ele as Wall);
                    }
                }
                else   //柱
                {
                    // Any other element counts only when it is a family instance with the
                    // structural Column type.
                    FamilyInstance fi = ele as FamilyInstance;
                    if (fi != null && fi.StructuralType == Autodesk.Revit.DB.Structure.StructuralType.Column)
                    {
                        lstColumn.Add(fi);
                    }
                }
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void GetDic(FilledRegion fr, List<Wall> lstWall, List<FamilyInstance> lstColumn, 
            ref Dictionary<ElementId, List<Edge>> dic_WEdges, ref List<Edge> lstEdge_NoPer)
        {
            if (fr == null || !fr.IsValidObject) { return; }
            // All solid edges of the region are tested; edges on neither a column nor a wall
            // outline are dropped.
            List<Edge> lstEdge = GetFrEdgeMatchEntireWallDis(fr);
            List<CurveLoop> lstCvLoop = fr.GetBoundaries().ToList();
            foreach (Edge edge in lstEdge)
            {
                //是否在柱内
                Element cvElement = GetColumnWithEdge(lstColumn, edge.AsCurve());
                if (cvElement != null)
                {
                    lstEdge_NoPer.Add(edge);
                }
                else
                {
                    //是否在墙外轮廓线内
                    Element ele = GetWallWithEdge(lstWall, edge.AsCurve());
                    if (ele != null)
                    {
                        // Edges are grouped under their wall's id, so each wall is later
                        // dimensioned from its own edge list.
                        if (dic_WEdges.ContainsKey(ele.Id))
                        {
                            dic_WEdges[ele.Id].Add(edge);
                        }
                        else
                        {
                            dic_WEdges.Add(ele.Id, new List<Edge>() { edge });
                        }
                    }
                }
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private FamilyInstance GetColumnWithEdge(List<FamilyInstance> lstColumn, Curve curveFr)
        {
            if (lstColumn == null || lstColumn.Count == 0) { return null; }
            foreach (var ele in lstColumn)
            {
                // Columns with zero width or depth give an empty outline and can never match.
                List<Curve> curves = GetLinkElementLstCurve(ele);
                // The first column that matches wins.
                if (IsCurveAtLine(curveFr, curves))
                {
                    return ele;
                }
            }
            return null;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private Wall GetWallWithEdge(List<Wall> lstWall, Curve curveFr)
        {
            if (lstWall == null) { return null; }
            foreach (var wall in lstWall)
            {
                List<Curve> curves = GetLinkElementLstCurve(wall);
                // The first matching wall wins; walls later in the list are not tested for this
                // edge.
                if (IsCurveAtWallLine(curves, curveFr))
                {
                    return wall;
                }
            }
            return null;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool IsCurveAtWallLine(List<Curve> curves, Curve curveFr)
        {
            XYZ pt1 = curveFr.GetEndPoint(0);
            XYZ pt2 = curveFr.GetEndPoint(1);
            List<Curve> lstCtemp = new List<Curve>();
            foreach (Curve curve in curves)
            {
                // Any outline line that GetLinsLoc relates to the edge with a code other than -4
                // matches the edge immediately.
                if (CurveUtils.GetLinsLoc(curveFr as Line, curve as Line) != (-4))   //墙中线方向一致
                {
                    return true;
                }
                // Otherwise, outline lines that GetPtLocInnerLine accepts for either endpoint are
                // collected. The else-if adds each line at most once.
                if (XYZUtils.GetPtLocInnerLine(pt1, curve as Line, true))
                {
                    lstCtemp.Add(curve);
                }
                else if (XYZUtils.GetPtLocInnerLine(pt2, curve as Line, true))
                {
                    lstCtemp.Add(curve);
                }
            }
            // Exactly two collected lines are required, and they must be parallel; a count of one
            // or three fails.
            if (lstCtemp == null || lstCtemp.Count != 2) { return false; }  //相交的线不是两条
            return XYZUtilityMethod.IsParallel((lstCtemp[0] as Line).Direction, (lstCtemp[1] as Line).Direction);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool IsCurveAtLine(Curve curve1, List<Curve> curves)
        {
            foreach (var curve in curves)
            {
                // Only GetLinsLoc codes -3, -2 and 3 count as the edge lying on this column
                // outline line.
                int num = CurveUtils.GetLinsLoc(curve1 as Line, curve as Line);   // 线之间关系
                if (num == -3 || num == -2 || num == 3)
                {
                    return true;
                }
            }
            return false;
        }
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        private List<Curve> GetLinkElementLstCurve(Element link)
        {
            if (link is Wall)
            {
                Wall wall = link as Wall;
                Line wallLine = ((wall as Wall).Location as LocationCurve).Curve as Line;
                if (wallLine == null) { return new List<Curve>(); }
                // The wall line is moved to the view origin's height so the outline shares Z with
                // other view-plane geometry.
                Transform t = Transform.CreateTranslation(XYZ.BasisZ * (m_view.Origin.Z - wallLine.GetEndPoint(0).Z));
                wallLine = wallLine.CreateTransformed(t) as Line;
                // Full wall thickness from the wall type; half is applied on each side of the
                // centre line.
                double dWidth = RevitElementExtension.GetParameter(wall.WallType, BuiltInParameter.WALL_ATTR_WIDTH_PARAM).AsDouble();
                // In-plane perpendicular of the wall, used to step to the two long faces.
                XYZ dirWall = wallLine.Direction.CrossProduct(m_view.ViewDirection);
                XYZ pt1 = wallLine.GetEndPoint(0);
                XYZ pt2 = wallLine.GetEndPoint(1);
                // Corners lie half the width either side of each end. For a width of 0.8 ft, each
                // corner sits 0.4 ft from the centre line.
                XYZ pt11 = pt1 + dirWall * dWidth / 2;
                XYZ pt1M = pt1 + dirWall.Negate() * dWidth / 2;
                XYZ pt22 = pt2 + dirWall * dWidth / 2;
                XYZ pt2M = pt2 + dirWall.Negate() * dWidth / 2;
                // Closed rectangle in order: start end, one long side, far end, the other long
                // side.
                return new List<Curve>
                {
                    Line.CreateBound(pt11, pt1M),
                    Line.CreateBound(pt1M, pt2M),
                    Line.CreateBound(pt2M, pt22),
                    Line.CreateBound(pt22, pt11),
                };
            }
            else   //柱
            {
                LinkColumnData_BZ column = new LinkColumnData_BZ(link);
                // A zero width or depth yields an empty outline, so such a column never matches
                // any edge.
                if (!HYCodeBase.Math.MathUtility.IsEqual(column.Width, 0, 0.0001) && !HYCodeBase.Math.MathUtility.IsEqual(column.Depth, 0, 0.0001))
                {
                    // The first four vertices are projected onto the view plane and joined in
                    // reverse order, 1-4-3-2, back to 1.
                    XYZ pt1 = XYZUtils.GetProjectPt2View(column.LstVertexPt[0], m_view);
                    XYZ pt2 = XYZUtils.GetProjectPt2View(column.LstVertexPt[1], m_view);
                    XYZ pt3 = XYZUtils.GetProjectPt2View(column.LstVertexPt[2], m_view);
                    XYZ pt4 = XYZUtils.GetProjectPt2View(column.LstVertexPt[3], m_view);
                    return new List<Curve>
                    {
                        Line.CreateBound(pt1, pt4),Line.CreateBound(pt4, pt3),
                        Line.CreateBound(pt3, pt2),Line.CreateBound(pt2, pt1)
                    };
                }
                return new List<Curve>();
            }
        }
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        private List<Dimension> DimFrTypeLines(FilledRegion fr, List<WallLine> lstWallLine, List<WallLine> lstExtWallLine, bool bLeft = true)
        {
            // Edges come from the region's solid. The source edge is the first region edge
            // matching a wall line on the side opposite bLeft.
            List<Edge> lstEdge = GetFrEdgeMatchEntireWallDis(fr);
            Edge edgeSource = null;
            for (int i = 0; i < lstWallLine.Count; i++)
            {
                WallLine wallLine = lstWallLine[i];
                // Only wall lines whose IfLSide differs from bLeft are searched; the first line
                // with a matching edge stops the loop.
                if (wallLine.IfLSide != bLeft)  //不同侧，因为两侧都可以添加
                {
                    edgeSource = FindEdgeAtWallLine(lstEdge, wallLine);
                    if (edgeSource != null) { break; }
                }
            }
            if (edgeSource == null)
            {
                return null;
            }
            // All region edges parallel to the source edge, including the source edge itself when
            // it is in the list.
            List<Edge> lstEdgeParallel = EdgesAwayFromEdgeDir(edgeSource, lstEdge);
            if (lstEdgeParallel == null || lstEdgeParallel.Count < 2)
            {
                if (lstEdgeParallel != null && lstEdgeParallel.Count == 1)
                {
                    // A single parallel edge is dimensioned across its own direction to a grid
                    // intersection marker.
                    XYZ dir = ((lstEdgeParallel[0].AsCurve() as Line).Direction.CrossProduct(m_view.ViewDirection));
                    Dimension dimOne = CreateDimensionByDirect(lstEdgeParallel, dir);
                    if (dimOne != null)
                    {
                        return new List<Dimension>() { dimOne };
                    }
                }
                return null;
            }
            else
            {
                // The measuring direction runs from the first to the last parallel edge, as
                // GetVeSToEParallelLines gives it, and is then used to sort and pick grids.
                XYZ dirParll = XYZUtils.GetVeSToEParallelLines(lstEdgeParallel[0].AsCurve() as Line, lstEdgeParallel[lstEdgeParallel.Count - 1].AsCurve() as Line);
                lstEdgeParallel = SortEdgesByDirection(lstEdgeParallel, dirParll);
                List<Grid> lstGridPerpend = MatchGrid(dirParll);
                return DimTwoLines(lstEdgeParallel, lstGridPerpend, dirParll);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private Dimension CreateDimensionByDirect(List<Edge> lstTmpEdge, XYZ dirParll)
        {
            // With no grid perpendicular to the measuring direction there is no intersection to
            // anchor to, so the result is null.
            List<Grid> lstGridPerpendTmp = MatchGrid(dirParll.CrossProduct(m_view.ViewDirection));
            if (lstGridPerpendTmp == null || lstGridPerpendTmp.Count == 0) { return null; }
            Line lineNew = lstTmpEdge[0].AsCurve() as Line;
            if (lineNew == null) { return null; }
            // The nearest grid intersection is judged from the midpoint of the first edge; other
            // edges in the list are not used for the anchor.
            XYZ midPoint = (lineNew.GetEndPoint(0) + lineNew.GetEndPoint(1)) / 2;
            double dMinDis = double.MaxValue;
            XYZ ptNearest = null;
            // Every stored grid group not parallel to the measuring direction is crossed with each
            // perpendicular grid, and the intersection closest to the midpoint is kept.
            foreach (var kvp in m_dic_veGrid_lstGrid)
            {
                if (!XYZUtilityMethod.IsParallel(kvp.Key, dirParll))
                {
                    foreach (Grid grid1 in kvp.Value)
                    {
                        foreach (Grid grid2 in lstGridPerpendTmp)
                        {
                            XYZ ptTmp = GetIntersec(grid1, grid2);
                            if (ptTmp != null && HYCodeBase.Math.MathUtility.LessThan(ptTmp.DistanceTo(midPoint), dMinDis))
                            {
                                dMinDis = ptTmp.DistanceTo(midPoint);
                                ptNearest = ptTmp;
                            }
                        }
                    }
                }
            }
            // A short detail curve is placed at the chosen intersection, across the measuring
            // direction, to provide a reference for the dimension.
            DetailCurve dCurve = ShortCurveManager.CreateShortCurve(m_view, ptNearest, dirParll.CrossProduct(m_view.ViewDirection), 0);
            if (dCurve == null) { return null; }
            Reference reference = new Reference(dCurve);
            ReferenceArray array = new ReferenceArray();
            // The dimension has exactly two references: the detail curve and the first edge.
            array.Append(new Reference(dCurve));
            array.Append(lstTmpEdge[0].Reference);
            // The line is offset from the edges only; the grid is not included in its span.
            Line lineSource = GetDimLineOffSet(lstTmpEdge, null, dirParll);
            return CreateDimension(array, lineSource);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private XYZ GetIntersec(Grid grid1, Grid grid2)
        {
            IntersectionResultArray arrRes = null;
            // Only the first intersection point is used; curves that do not meet give null.
            grid1.Curve.Intersect(grid2.Curve, out arrRes);
            if (arrRes == null || arrRes.Size == 0)
            {
                return null;
            }
            return arrRes[0].XYZPoint;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void RemoveEdgesFromWallSide(ref List<Edge> lstEdgeSource, List<WallLine> lstWalls)
        {
            List<Edge> lstEdgeRemoveSameSide = new List<Edge>();
            // Edges are removed in place. The index is stepped back after RemoveAt so the element
            // shifted into slot i is still tested.
            for (int i = 0; i < lstEdgeSource.Count; i++)
            {
                Line line1 = lstEdgeSource[i].AsCurve() as Line;
                if (line1 == null) { continue; }
                bool bExist = false;
                foreach (WallLine wallLine in lstWalls)
                {
                    // An edge is removed only when it is parallel to a wall line within 0.0001,
                    // GetParallelLinesLoc returns 0, and GetLinesLoc returns -3 or -2.
                    if (XYZUtilityMethod.IsParallel(line1.Direction, wallLine.CSimLine.Direction, 0.0001))
                    {
                        XYZ dirPerpend = line1.Direction.CrossProduct(m_view.ViewDirection);
                        if (CurveUtils.GetParallelLinesLoc(line1, wallLine.CSimLine, dirPerpend) == 0)   //平行线
                        {
                            int loc = XYZUtils.GetLinesLoc(line1, wallLine.CSimLine);
                            if (loc == (-3) || loc == (-2))
                            {
                                bExist = true;
                                break;
                            }
                        }
                    }
                }
                if (bExist)
                {
                    lstEdgeRemoveSameSide.Add(lstEdgeSource[i]);
                    lstEdgeSource.RemoveAt(i);
                    i--;
                }
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool IsOnlyTypeA(ref List<List<WallLine>> lstSideWallLine, ref List<WallLine> lstExtWallLine, List<List<WallLine>> lstSideLines, List<CSimWall> lstWall, List<CSimColumn> lstColumn)
        {
            bool bFindColumn = false;
            // Each side is tested for a column first. When several sides hold columns, the last
            // one becomes lstExtWallLine.
            for (int i = 0; i < lstSideLines.Count; i++)
            {
                WallSide wallSide = new WallSide();
                wallSide.initialize(lstSideLines, i);
                if (wallSide.GetColumnInSide(lstColumn) != null)
                {
                    //柱子在这一侧说明需要外移
                    lstExtWallLine = lstSideLines[i];
                    bFindColumn = true;
                }
                else
                {
                    // Sides without a column are appended to lstSideWallLine only when they
                    // contain at least one wall.
                    List<CSimWall> lstCWallln = wallSide.GetWallsInSide(lstWall);
                    if (lstCWallln != null && lstCWallln.Count != 0)
                    {
                        lstSideWallLine.Add(lstSideLines[i]);
                    }
                }
            }
            // True when at least one side held a column.
            return bFindColumn;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private List<Dimension> DimTypeFrLines(FilledRegion fr, List<WallLine> lstWallLine, bool bLeft = true)
        {
            // Follows the same steps as DimFrTypeLines, without the external wall line list.
            List<Edge> lstEdge = GetFrEdgeMatchEntireWallDis(fr);
            Edge edgeSource = null;
            for (int i = 0; i < lstWallLine.Count; i++)
            {
                WallLine wallLine = lstWallLine[i];
                if (wallLine.IfLSide != bLeft)  //不同侧，因为两侧都可以添加
                {
                    edgeSource = FindEdgeAtWallLine(lstEdge, wallLine);
                    if (edgeSource != null) { break; }
                }
            }
            if (edgeSource == null)
            {
                return null;
            }
            List<Edge> lstEdgeParallel = EdgesAwayFromEdgeDir(edgeSource, lstEdge);
            if (lstEdgeParallel == null || lstEdgeParallel.Count < 2)
            {
                if (lstEdgeParallel != null && lstEdgeParallel.Count == 1)
                {
                    XYZ dir = ((lstEdgeParallel[0].AsCurve() as Line).Direction.CrossProduct(m_view.ViewDirection));
                    Dimension dimOne = CreateDimensionByDirect(lstEdgeParallel, dir);
                    if (dimOne != null)
                    {
                        return new List<Dimension>() { dimOne };
                    }
                }
                return null;
            }
            else
            {
                XYZ dirParll = XYZUtils.GetVeSToEParallelLines(lstEdgeParallel[0].AsCurve() as Line, lstEdgeParallel[lstEdgeParallel.Count - 1].AsCurve() as Line);
                lstEdgeParallel = SortEdgesByDirection(lstEdgeParallel, dirParll);
                List<Grid> lstGridPerpend = MatchGrid(dirParll);
                return DimTwoLines(lstEdgeParallel, lstGridPerpend, dirParll);
            }
        }
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        private List<Dimension> DimTwoLines(List<Edge> lstEdge, List<Grid> lstGrid, XYZ dirDim)
        {
            if (lstEdge == null || lstEdge.Count == 0) { return null; }
            List<Grid> lstMid = new List<Grid>();
            List<Grid> lstLeftRight = new List<Grid>();
            List<Grid> lstLeft = new List<Grid>();
            List<Grid> lstRigh = new List<Grid>();
            List<Grid> lstOut = new List<Grid>();
            // Each grid is bucketed by GetGridAndEdges against the first and last edge. Code -2
            // goes to left, -1 to mid, 0 to between, 1 to right and 2 to out.
            if (!GetGridLoc(lstEdge, lstGrid, dirDim, ref lstMid, ref lstLeftRight, ref lstLeft, ref lstRigh, ref lstOut)) { return null; }
            List<Dimension> dims = new List<Dimension>();
            // Grids in both mid and right give an empty list, not null, so callers add nothing.
            if (lstMid != null && lstMid.Count != 0 && lstRigh != null && lstRigh.Count != 0)
            {
                return dims;
            }
            // Only the two outermost edges are dimensioned; inner edges in the sorted list are
            // ignored from here on.
            List<Edge> lstEdge_Cnt = new List<Edge>() { lstEdge[0], lstEdge[lstEdge.Count - 1] };
            // Mid grids with no right grids: the last edge is tied to its nearest between grid.
            // Without a between grid, it is tied to the nearest out grid.
            if (lstMid != null && lstMid.Count != 0)
            {
                if (lstRigh == null || lstRigh.Count == 0)
                {
                    if (lstLeftRight != null && lstLeftRight.Count != 0)
                    {
                        // CreateTempDimension returns null when no grid lies within
                        // m_dMinLimitDis, so the returned list can hold a null entry.
                        dims.Add(CreateTempDimension(lstEdge_Cnt[lstEdge_Cnt.Count - 1], lstLeftRight, dirDim));
                        return dims;
                    }
                    else
                    {
                        dims.Add(CreateTempDimension(lstEdge_Cnt[lstEdge_Cnt.Count - 1], lstOut, dirDim));
                        return dims;
                    }
                }
            }
            // Right grids with no mid grids: the first edge is tied to its nearest between grid,
            // or to its nearest left grid when there is none.
            if (lstMid == null || lstMid.Count == 0)
            {
                if (lstRigh != null && lstRigh.Count != 0)
                {
                    if (lstLeftRight != null && lstLeftRight.Count != 0)
                    {
                        dims.Add(CreateTempDimension(lstEdge_Cnt[0], lstLeftRight, dirDim));
                        return dims;
                    }
                    else
                    {
                        dims.Add(CreateTempDimension(lstEdge_Cnt[0], lstLeft, dirDim));
                        return dims;
                    }
                }
            }
            if (lstLeftRight != null && lstLeftRight.Count != 0)
            {
                // One between grid gives a single dimension covering both outer edges and that
                // grid.
                if (lstLeftRight.Count == 1)
                {
                    dims.Add(CreateDimenFromSameLines(lstEdge_Cnt, lstLeftRight[0], dirDim));
                    return dims;
                }
                // Several between grids give two dimensions, each outer edge to its own nearest
                // between grid.
                dims.Add(CreateTempDimension(lstEdge_Cnt[0], lstLeftRight, dirDim));
                dims.Add(CreateTempDimension(lstEdge_Cnt[lstEdge_Cnt.Count - 1], lstLeftRight, dirDim));
                return dims;
            }
            // No other case applied, so the grid nearest either outer edge, across all grids,
            // anchors one dimension of both edges.
            dims.Add(CreateTempDimFromGrid(lstEdge_Cnt, lstGrid, dirDim));
            return dims;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private Dimension CreateTempDimFromGrid(List<Edge> lstEdge, List<Grid> lstGrid, XYZ dirDim)
        {
            Grid gridSource = null;
            double dmindis = double.MaxValue;
            // For each edge, the nearest grid within range is found, and the pair with the smaller
            // distance wins. If no edge has a grid in range, gridSource stays null and the result
            // is null.
            foreach (var edge in lstEdge)
            {
                Grid gridTmp = FindGridFromEdge(edge, lstGrid);
                if (gridTmp != null)
                {
                    double dis = CurveUtils.GetMinDis(edge.AsCurve() as Line, gridTmp.Curve as Line);
                    if (HYCodeBase.Math.MathUtility.LessThan(dis, dmindis))
                    {
                        dmindis = dis;
                        gridSource = gridTmp;
                    }
                }
            }
            return CreateDimenFromSameLines(lstEdge, gridSource, dirDim);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private Dimension CreateDimensionFromEdges(List<Edge> lstEdge, XYZ dirDim)
        {
            Line line = GetDimLineOffSet(lstEdge, null, dirDim);
            ReferenceArray arr = GetLstReference(lstEdge, null);
            return CreateDimension(arr, line);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private Dimension CreateTempDimension(Edge edge, List<Grid> lstGrid, XYZ dirDim)
        {
            // No grid within m_dMinLimitDis of the edge gives null.
            Grid grid = FindGridFromEdge(edge, lstGrid);
            if (grid == null)
            {
                return null;
            }
            List<Edge> lstEdge = new List<Edge>() { edge };
            return CreateDimenFromSameLines(lstEdge, grid, dirDim);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private Dimension CreateDimenFromSameLines(List<Edge> lstEdge, Grid grid, XYZ dirDim)
        {
            if (lstEdge == null || lstEdge.Count == 0 || grid == null)
            {
                return null;
            }
            // The grid is included in the span of the offset line, so the dimension reaches from
            // the edges to the grid.
            Line line = GetDimLineOffSet(lstEdge, grid, dirDim);
            // The reference array holds the grid and the edges, built by GetLstReference.
            ReferenceArray arr = GetLstReference(lstEdge, grid);
            return CreateDimension(arr, line);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private Grid FindGridFromEdge(Edge edge, List<Grid> lstGrid)
        {
            double dmindis = double.MaxValue;
            Grid gridSource = null;
            foreach (Grid gridTmp in lstGrid)
            {
                // Each grid curve is shifted to the edge's height so the distance measures plan
                // separation, not a difference in level.
                double dtemp = edge.AsCurve().GetEndPoint(0).Z - gridTmp.Curve.GetEndPoint(0).Z;
                Transform t = Transform.CreateTranslation(XYZ.BasisZ * dtemp);
                Curve gridCurve = gridTmp.Curve.CreateTransformed(t);
                double dis = CurveUtils.GetMinDis(edge.AsCurve() as Line, gridCurve as Line);
                if (HYCodeBase.Math.MathUtility.LessThan(dis, dmindis))
                {
                    dmindis = dis;
                    gridSource = gridTmp;
                }
            }
            // The nearest grid is rejected when it lies beyond 5000 mm. An empty grid list leaves
            // dmindis at MaxValue and also returns null.
            if (HYCodeBase.Math.MathUtility.LessThan(m_dMinLimitDis, dmindis))
            {
                return null;
            }
            return gridSource;
        }
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool GetGridLoc(List<Edge> lstEdge, List<Grid> lstGrid, XYZ dirDim, ref List<Grid> lstMid, ref List<Grid> lstLeftRight, ref List<Grid> lstLeft, ref List<Grid> lstRigh, ref List<Grid> lstOut)
        {
            if (lstEdge == null || lstEdge.Count == 0 || lstGrid == null) { return false; }
            foreach (Grid grid in lstGrid)
            {
                int iLocTmp = GetGridAndEdges(grid, lstEdge, dirDim);
                if (iLocTmp == (-2))
                {
                    lstLeft.Add(grid);
                }
                else if (iLocTmp == (-1))
                {
                    lstMid.Add(grid);
                }
                else if (iLocTmp == 0)
                {
                    lstLeftRight.Add(grid);
                }
                else if (iLocTmp == 1)
                {
                    lstRigh.Add(grid);
                }
                else if (iLocTmp == 2)
                {
                    lstOut.Add(grid);
                }
            }
            return true;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private int GetGridAndEdges(Grid grid, List<Edge> lstEdge, XYZ dirDim)
        {
            XYZ start = (grid.Curve as Line).Origin;
            XYZ end0 = (lstEdge[0].AsCurve() as Line).Origin;
            XYZ end1 = (lstEdge[lstEdge.Count - 1].AsCurve() as Line).Origin;
            int iLocation0 = XYZUtils.GetPtAtOtherPtLoc(end0, start, dirDim, 0.001);
            int iLocation1 = XYZUtils.GetPtAtOtherPtLoc(end1, start, dirDim, 0.001);
            if (iLocation0 == 1)
            {
                return (-2);
            }
            if (iLocation0 == 0)
            {
                return (-1);
            }
            else if (iLocation1 == 1 && iLocation0 == 2)
            {
                return 0;
            }
            if (iLocation1 == 0)
            {
                return 1;
            }
            return 2;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private Edge FindEdgeAtWallLine(List<Edge> lstEdge, WallLine wallLine)
        {
            // Returns the first edge matching the wall line, or null when none does.
            foreach (Edge edge in lstEdge)
            {
                if (IsWallLineMatchEdge(wallLine, edge))
                {
                    return edge;
                }
            }
            return null;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private List<Edge> EdgesAwayFromEdgeDir(Edge edge, List<Edge> lstEdge)
        {
            Line edgeAsLine = edge.AsCurve() as Line;
            if (edgeAsLine == null) { return null; }
            // A non-linear source edge gives null, which callers treat as no parallel edges.
            return GetEdgeAmtDirection(edgeAsLine.Direction, lstEdge);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private Edge FindTemplateEdge(Edge edge, List<Edge> lstEdge)
        {
            // Candidates are the edges parallel to the given edge within 0.001. The nearest by
            // parallel-line distance is returned, or null when there are no candidates.
            List<Edge> lstEdgeTmp = EdgesAwayFromEdgeDir(edge, lstEdge);
            Edge edgeSource = null;
            double dMinDis = Double.MaxValue;
            Line srcLine = edge.AsCurve() as Line;
            foreach (var tmpEdge in lstEdgeTmp)
            {
                Line tmpLine = tmpEdge.AsCurve() as Line;
                double dTmpDis = CurveUtils.GetMindisByParallerLine(srcLine, tmpLine);
                if (HYCodeBase.Math.MathUtility.LessThan(dTmpDis, dMinDis))
                {
                    dMinDis = dTmpDis;
                    edgeSource = tmpEdge;
                }
            }
            return edgeSource;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private List<Edge> GetEdgeAmtDirection(XYZ dir, List<Edge> lstEdge)
        {
            List<Edge> lstEdgeParallel = new List<Edge>();
            foreach (Edge edge in lstEdge)
            {
                Line edgeAsLine = edge.AsCurve() as Line;
                // The parallel test uses tolerance 0.001; the result keeps the input order.
                if (XYZUtilityMethod.IsParallel(edgeAsLine.Direction, dir, 0.001))
                {

                    lstEdgeParallel.Add(edge);
                }
            }
            return lstEdgeParallel;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool IsWallLineMatchEdge(WallLine wallLine, Edge edge)
        {
            Line line = edge.AsCurve() as Line;
            // Delegates to CurveUtils.IsSameLines with its flag set to true, comparing the wall
            // line with the edge as a line.
            if (CurveUtils.IsSameLines(wallLine.CSimLine, line, true))
            {
                return true;
            }
            return false;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private List<Edge> GetFrEdgeMatchEntireWallDis(FilledRegion fr)
        {
            List<Edge> lstEdge = new List<Edge>();
            if (fr == null || !fr.IsValidObject) { return lstEdge; }
            Options opt = new Options();    
            // References must be computed; otherwise Edge.Reference is null and cannot be used to
            // build a dimension.
            opt.ComputeReferences = true;
            opt.DetailLevel = ViewDetailLevel.Fine;
            foreach (var eleGeometry in fr.get_Geometry(opt))
            {
                if (eleGeometry == null) { continue; }
                // Only solid geometry contributes, and each solid's edges are added in the order
                // the solid lists them.
                if (eleGeometry is Solid)
                {
                    Solid solid = eleGeometry as Solid;
                    foreach (Edge item in solid.Edges)
                    {
                        lstEdge.Add(item);
                    }
                }
            }
            return lstEdge;
        }

        /// <summary>
        /// 按方向对平行边排序
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private List<Edge> SortEdgesByDirection(List<Edge> lstEdge, XYZ dir)
        {
            // Insertion sort: each edge goes before the first placed edge for which
            // GetParallelLinesLoc(placed, edge, dir) returns 1, and otherwise at the end. Edges
            // tied in position keep their input order.
            List<Edge> lstSorted = new List<Edge>();
            foreach (Edge edge in lstEdge)
            {
                bool bInserted = false;
                for (int i = 0; i < lstSorted.Count; i++)
                {
                    if (CurveUtils.GetParallelLinesLoc(lstSorted[i].AsCurve() as Line, edge.AsCurve() as Line, dir) == 1)
                    {
                        lstSorted.Insert(i, edge);
                        bInserted = true;
                        break;
                    }
                }
                if (!bInserted)
                {
                    lstSorted.Add(edge);
                }
            }
            return lstSorted;
        }

        /// <summary>
        /// 标注线(偏移后)
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private Line GetDimLineOffSet(List<Edge> lstEdge, Grid grid, XYZ dirDim)
        {
            // The default offset is the measuring direction turned a quarter in the view plane.
            // Along the view's right direction the line is pushed toward the view's up direction,
            // and along up it is pushed toward the left.
            XYZ dirOffset = dirDim.CrossProduct(m_view.ViewDirection);
            if (XYZUtilityMethod.IsParallel(dirDim, m_view.RightDirection, 0.002))
            {
                dirOffset = m_view.UpDirection;
            }
            if (XYZUtilityMethod.IsParallel(dirDim, m_view.UpDirection, 0.002))
            {
                dirOffset = m_view.RightDirection.Negate();
            }
            List<XYZ> lstPt = new List<XYZ>();
            foreach (Edge edge in lstEdge)
            {
                lstPt.Add(edge.AsCurve().GetEndPoint(0));
                lstPt.Add(edge.AsCurve().GetEndPoint(1));
            }
            // Endpoints are sorted along the offset direction. The farthest one, moved a further
            // m_dDisOffset (800 mm, about 2.62 ft), fixes where the line passes.
            lstPt = XYZUtils.SortPointsWithVector(lstPt, dirOffset);
            XYZ ptOffset = lstPt[lstPt.Count - 1] + dirOffset * m_dDisOffset;
            List<XYZ> lstProjectPt = new List<XYZ>();
            if (grid != null)
            {
                // The grid is projected onto the line first, so the span covers it as well as the
                // edges.
                lstProjectPt.Add(XYZUtils.GetProjectPt2UnBoundLine(grid.Curve as Line, ptOffset));
            }
            foreach (Edge edge in lstEdge)
            {
                XYZ ptProject = XYZUtils.GetProjectPt2UnBoundLine(edge.AsCurve() as Line, ptOffset);
                lstProjectPt.Add(ptProject);
            }
            // The projections are sorted along the measuring direction, and the line extends 5000
            // mm (about 16.4 ft) past the first and last of them.
            lstProjectPt = XYZUtils.SortPointsWithVector(lstProjectPt, dirDim);
            double dExtend = HYCodeBase.Math.UnitUtility.MMToFeet(5000);
            XYZ ptStart = lstProjectPt[0] + dirDim.Negate() * dExtend;
            XYZ ptEnd = lstProjectPt[lstProjectPt.Count - 1] + dirDim * dExtend;
            // Both ends are projected onto the view plane, so the dimension line lies in the view
            // it is created in.
            ptStart = XYZUtils.GetProjectPt2View(ptStart, m_view);
            ptEnd = XYZUtils.GetProjectPt2View(ptEnd, m_view);
            return Line.CreateBound(ptStart, ptEnd);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private Dimension CreateDimension(ReferenceArray arr, Line line)
        {
            try
            {
                // The stored dimension type is used when available; otherwise the document default
                // applies. The call changes the document, so the caller must have an open
                // transaction.
                if (m_DimType != null)
                {
                    return m_doc.Create.NewDimension(m_view, line, arr, m_DimType);
                }
                return m_doc.Create.NewDimension(m_view, line, arr);
            }
            catch (Exception)
            {
                // Any failure in NewDimension is reported as null, which every caller checks
                // before using the result.
                return null;
            }
        }
    }
}
