/*
 * Generates Revit dimensions that tie walls in a plan view to nearby grid lines. DimWall finds the
 * plan level and builds per-view wall data. For each wall it gathers joined, intersecting and
 * adjacent walls, columns and beams into its connection lists. In rectangle-pick mode it limits
 * work to the picked walls; otherwise it clears earlier clouds first. Each wall with a usable grid
 * then gets up to two dimensions: DimFace measures along the wall from its ends or connected walls
 * to grids, and DimEdges measures across an unconnected wall from a side edge to the nearest
 * parallel grid. Walls without a usable grid get an error cloud instead.
 */
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using CommonBase;
using CommonMethod;
using CommonMethod.GeoPublic;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using WallDesign.WallBZ;
using WallDesign.WallBZ.LinkElem;
using CommonVersionConflict;
using CommonMethod.CurveUtils;
using Autodesk.Revit.DB.ExtensibleStorage;
using HYRevitCode.XYZUtility;
using HYCodeBase.Math;
using HYRevitCode.ElemUtility;
using CommonMethod.DimPublic;
using WelviVio.Revit;

namespace WallDesign.DimWallBZ
{
    /// <summary>
    /// Works on one view; every geometric helper below reads m_view and its ViewDirection,
    /// UpDirection and RightDirection, so results are relative to that view's plane.
    /// </summary>
    public class DimWallManager : DimBaseManager
    {
        /// <summary>
        /// 墙体标注
        /// </summary>
        /// <param name="commandData"></param>
        /// <param name="view"></param>
        /// <param name="bIsDivideBZCommand"></param>
        public DimWallManager(ExternalCommandData commandData, Autodesk.Revit.DB.View view, bool bIsDivideBZCommand = true)
        {
            m_view = view;
            m_doc = view.Document;
            m_commandData = commandData;
            m_dic_veGrid_lstGrid = new Dictionary<XYZ, List<Grid>>();
            // 100 mm gap, converted to feet, added between the outermost geometry and the
            // dimension line on top of the dimension type's snap distance.
            m_dDisOffset = UnitUtility.MMToFeet(100);
            // 5000 mm expressed in feet, the internal unit every distance below uses.
            m_dMinLimitDis = UnitUtility.MMToFeet(5000);
            m_DimType = GetDimType();
            // True runs over every wall and clears earlier clouds; false makes DimWall ask the
            // user for a pick rectangle and dimension only walls inside it.
            m_bIsDivideBZCommand = bIsDivideBZCommand;
        }
        /// <summary>
        /// 墙体标注方法
        /// </summary>
        /// <returns></returns>
        public List<Autodesk.Revit.DB.Dimension> DimWall()
        {
            // Returns an empty list when the view has no grids but null when the view's level
            // can't be resolved, so callers must handle both.
            List<Autodesk.Revit.DB.Dimension> lstDim = new List<Autodesk.Revit.DB.Dimension>();
            //判断当前视图中有没有轴网
            if (!ExistAxis())
            {
                return lstDim;
            }
            //获取楼层
            Level level = GetLevel();
            if (level == null)
            {
                return null;
            }
            //获取图元信息
            Dictionary<View, ElementId> dicViewLvlId = new Dictionary<Autodesk.Revit.DB.View, ElementId>();
            // PreData takes a view-to-level map; here it holds exactly one entry, the current view
            // and its level.
            dicViewLvlId.Add(m_view, level.Id);
            PreDimWallDataManager preDimWallDataManager = new PreDimWallDataManager(m_doc);
            List<LinkElemsData_BZByView> lstData = preDimWallDataManager.PreData(dicViewLvlId);

            //找连接图元
            foreach (LinkElemsData_BZByView linkElemsData in lstData)
            {
                //处理墙
                for (int i = 0; i < linkElemsData.LstLinkWallData_BZ.Count; i++)
                {
                    // Connections are built for every wall in the data before any selection
                    // filter, and neighbours are looked up in the full wall list, so a selected
                    // wall still sees unselected walls it touches.
                    LinkWallData_BZ linkWallData_BZ = linkElemsData.LstLinkWallData_BZ[i];
                    List<ElementId> lstJoinId = GetJoinElemIdByCurId(linkWallData_BZ.CurElem);
                    DealConnectData(ref linkWallData_BZ, lstJoinId, linkElemsData);//处理墙关联数据
                }
            }

            //获取选择范围
            IList<Element> lstSelElem = new List<Element>();
            List<ElementId> lstSelTempId = new List<ElementId>();
            if (!m_bIsDivideBZCommand)
            {
                // Blocks until the user drags a rectangle; SelWallFilter decides which elements
                // can be picked.
                lstSelElem = m_commandData.Application.ActiveUIDocument.Selection.PickElementsByRectangle(new SelWallFilter(), "选择标注范围内的墙体");
                // Picked elements that are not walls are collected and deleted once all walls are
                // dimensioned. In the other mode this list stays empty and that delete removes
                // nothing.
                lstSelTempId = lstSelElem.Where(c => !(c is Wall)).Select(c => c.Id).ToList();
            }
            else
            {
                DelDim_Cloud();
            }

            //循环标注
            foreach (var linkData in lstData)
            {
                foreach (LinkWallData_BZ linkWallData_BZ in linkData.LstLinkWallData_BZ)
                {
                    if (!m_bIsDivideBZCommand)
                    {
                        // Matches by integer id, so a wall is processed only when the rectangle
                        // pick included that exact element.
                        if (lstSelElem.Where(c => c.Id.IntegerValue == linkWallData_BZ.CurElem.Id.IntegerValue).FirstOrNull() == null)
                        {
                            continue;
                        }
                    }

                    // A wall whose path is not a straight line, or whose direction has no matching
                    // grids, gets an error cloud at its midpoint and no dimension.
                    if (!HasValidGrid(linkWallData_BZ))
                    {
                        //提示用户附近没有轴网
                        CreateCheckErrorCloud(linkWallData_BZ);

                        continue;
                    }

                    // Both dimensions are attempted independently; either may be null and is then
                    // left out of the result.
                    Dimension dimDown = DimFace(linkWallData_BZ);//墙上侧标注
                    if (dimDown != null)
                    {
                        lstDim.Add(dimDown);
                    }

                    Dimension dimUp = DimEdges(linkWallData_BZ);//墙下侧标注
                    if (dimUp != null)
                    {
                        lstDim.Add(dimUp);
                    }
                }
            }

            //删除临时构件
            ElementOperatorUtils.DeleteElements(m_doc, lstSelTempId);
            return lstDim;
        }

        /// <summary>
        /// Places a warning cloud at the wall path midpoint projected into the view. For a path
        /// from (0,0) to (10,0) the cloud sits at (5,0).
        /// </summary>
        private void CreateCheckErrorCloud(LinkWallData_BZ linkWallData_BZ)
        {
            XYZ ptCenter = XYZUtils.GetProjectPt2View((linkWallData_BZ.WallPathPtS + linkWallData_BZ.WallPathPtE) / 2, m_view);
            PubMathMethod2.CreateCheckErrorCloudWithotTrans(new List<ErrorOrWarningInfo>()
            {new ErrorOrWarningInfo("标注构件数量少于3个!","",ptCenter,m_view,5,"")},m_commandData, m_doc, PlaneMethod.CommonUtilsInProject.BaseClassConstants.WallCategoryName);
        }

        /// <summary>
        /// Builds the dimension that runs along the wall. When no grid's start point falls inside
        /// the wall's extended range, it uses the edge-only overload at both ends plus the nearest
        /// grid outside the range. Otherwise it uses the edge-or-grid overload at each end.
        /// </summary>
        private Dimension DimFace(LinkWallData_BZ linkWallData_BZ)
        {
            Grid gridFrom = CrtCnDimWithGrid(linkWallData_BZ, true);
            List<Edge> lstEdge = new List<Edge>();
            List<Grid> lstGrid = new List<Grid>();
            if (gridFrom == null)
            {
                // Edge-only overload: an end contributes an edge, or nothing when it meets a
                // perpendicular wall that lies on a grid.
                Edge edgeFrom = CrtDimAndDrecord(linkWallData_BZ, true);
                if (edgeFrom != null)
                {
                    lstEdge.Add(edgeFrom);
                }
                Edge edgeTo = CrtDimAndDrecord(linkWallData_BZ, false);
                if (edgeTo != null)
                {
                    lstEdge.Add(edgeTo);
                }
                // isFrom=false asks for the nearest grid whose start point lies outside the range,
                // so the chain ends on a grid beyond the wall.
                gridFrom = CrtCnDimWithGrid(linkWallData_BZ, false);
                if (gridFrom != null)
                {
                    lstGrid.Add(gridFrom);
                }
            }
            else
            {
                Edge edgeFrom = null;
                Grid gridFinFrom = null;
                // Each end yields either an edge or a grid (or neither); both refs start null
                // because the overload only writes them on some paths.
                CrtDimAndDrecord(linkWallData_BZ, true, ref edgeFrom, ref gridFinFrom);
                if (edgeFrom != null)
                {
                    lstEdge.Add(edgeFrom);
                }
                if (gridFinFrom != null)
                {
                    lstGrid.Add(gridFinFrom);
                }

                Edge edgeTo = null;
                Grid gridFinTo = null;
                CrtDimAndDrecord(linkWallData_BZ, false, ref edgeTo, ref gridFinTo);
                if (edgeTo != null)
                {
                    lstEdge.Add(edgeTo);
                }
                if (gridFinTo != null)
                {
                    lstGrid.Add(gridFinTo);
                }

                // When neither end produced a grid, the grid found inside the range is used so the
                // chain still has a grid reference. When an end did produce one, the in-range grid
                // is not added.
                if (lstGrid == null || lstGrid.Count == 0)
                {
                    lstGrid = new List<Grid>() { gridFrom };
                }
            }
            ReferenceArray referenceArray = GetDimRefAr(lstEdge, lstGrid);
            // Returns null when the first and last reference points project to within 0.01 ft of
            // each other, and no dimension is created then.
            Line lineDim = GetDimLineDown(linkWallData_BZ, lstEdge, lstGrid);
            if (lineDim == null)
            {
                return null;
            }
            // NewDimension needs a view-plane line and at least two references from
            // referenceArray.
            Dimension dim = m_view.Document.Create.NewDimension(m_view, lineDim, referenceArray, m_DimType);

            return dim;
        }

        /// <summary>
        /// Builds the dimension across the wall, from one long side face to the nearest parallel
        /// grid. It is only tried for walls with no connected walls and with no grid aligned to the
        /// wall's own line.
        /// </summary>
        private Dimension DimEdges(LinkWallData_BZ linkWallData_BZ)
        {
            if (linkWallData_BZ.LstConnectWallData != null && linkWallData_BZ.LstConnectWallData.Count > 0)
            {
                return null;
            }
            if (GetGridByDir(linkWallData_BZ) != null)
            {
                return null;
            }
            // dirNor lies in the view plane, perpendicular to the wall. The two edges whose lines
            // are perpendicular to dirNor and to its negation are the two long sides.
            XYZ dirFrom = GetDirection(linkWallData_BZ, true);
            XYZ dirNor = dirFrom.CrossProduct(m_view.ViewDirection);
            Edge edgeFrom = GetEdge(linkWallData_BZ, dirNor);
            Edge edgeTo = GetEdge(linkWallData_BZ, dirNor.Negate());
            Edge edgeFin = null;
            Grid gridFin = null;
            double dMinDis = double.MaxValue;
            // If no parallel grid exists, edgeFin and gridFin stay null and no dimension is
            // created.
            var repeatedGrids = MatchParallelGrid(dirFrom);
            // Every parallel grid is measured against both sides, and the closest side-grid pair
            // wins. If edgeFrom is 1.2 ft from grid A and edgeTo is 0.4 ft from it, edgeTo and A
            // are kept unless another grid comes closer.
            foreach (var grid in repeatedGrids)
            {
                double dFormDis = CurveUtils.GetMinDis(edgeFrom.AsCurve() as Line, grid.Curve as Line);
                // The edgeFin == null test makes the first comparison always succeed, so dMinDis
                // starts from a real distance.
                if (edgeFin == null || dFormDis.LessThan(dMinDis))
                {
                    edgeFin = edgeFrom;
                    gridFin = grid;
                    dMinDis = dFormDis;
                }
                double dToDis = CurveUtils.GetMinDis(edgeTo.AsCurve() as Line, grid.Curve as Line);
                if (edgeFin == null || dToDis.LessThan(dMinDis))
                {
                    edgeFin = edgeTo;
                    gridFin = grid;
                    dMinDis = dToDis;
                }
            }
            if (edgeFin == null || gridFin == null)
            {
                return null;
            }
            List<Edge> lstEdge = new List<Edge>() { edgeFin };
            List<Grid> lstGrid = new List<Grid>() { gridFin };
            ReferenceArray referenceArray = GetDimRefAr(lstEdge, lstGrid);
            // The offset line is placed beyond the wall's start side and spans the side edge and
            // the grid.
            Line lineDim = CrtDimLineUp(linkWallData_BZ, lstEdge, lstGrid);
            return m_view.Document.Create.NewDimension(m_view, lineDim, referenceArray, m_DimType);
        }
        /// <summary>
        /// Reads the plan view's level name and returns the first level with that name after
        /// sorting by elevation. With duplicate names the lowest one wins, and null comes back when
        /// none matches.
        /// </summary>
        private Level GetLevel()
        {
            string strLvlName = m_view.GetParameter(BuiltInParameter.PLAN_VIEW_LEVEL).AsString();
            Level levelSel = (from ele in (from ele in new FilteredElementCollector(m_doc).OfClass(typeof(Level)).WhereElementIsNotElementType().Cast<Level>().ToList()
                                 orderby ele.Elevation
                                 select ele).ToList().OfType<Level>().ToList()
                              where ele.Name.Equals(strLvlName)
                              select ele).FirstOrNull();

            if (levelSel == null)
            {
                return null;
            }
            return levelSel;
        }
        /// <summary>
        /// Valid means the wall path is a Line and MatchGrid returns at least one grid for its
        /// direction; arcs always fail.
        /// </summary>
        private bool HasValidGrid( LinkWallData_BZ b)
        {
            Line locCurve = b.WallPath as Line;
            if (locCurve == null)
                return false;
            var LstGrid = MatchGrid(locCurve.Direction);
            if ( LstGrid == null || LstGrid.Count == 0)
            {
                return false;
            }

            return true;
        }
        /// <summary>
        /// 判断延长墙距离内是否有垂直关系的
        /// </summary>
        /// <param name="b"></param>
        /// <param name="dir"></param>
        /// <param name="lstLinkData"></param>
        /// <returns></returns>
        private bool HasConnectWall(LinkWallData_BZ b, Autodesk.Revit.DB.XYZ dir, ref List<LinkWallData_BZ> lstLinkData)
        {
            // dir is a point here, the wall start or end. The result is true when any connected
            // wall's path passes within 0.1 ft of it. lstLinkData then keeps only straight
            // connected walls whose direction is a key and is perpendicular to this wall within
            // 0.001. True can therefore come back with an empty list, and callers test both.
            lstLinkData = new List<LinkWallData_BZ>();
            XYZ dirCur = (b.WallPath as Line).Direction;
            Autodesk.Revit.DB.XYZ dirBx = dirCur;
            double limitAngle = 0.001;
            var hasConnectWall = false;
            foreach (var linkData in b.LstConnectWallData)
            {
                if (linkData.WallPath.Distance(dir).Lessthan_Or_Equal(0.1))
                {
                    hasConnectWall = true;
                    Line linkLine = linkData.WallPath as Line;
                    if (linkLine == null)
                    {
                        continue;
                    }
                    Autodesk.Revit.DB.XYZ dirLink = linkLine.Direction;
                    if (DicContainsKey(dirLink) && dirBx.IsVertical(dirLink, limitAngle))
                    {
                        lstLinkData.Add(linkData);
                    }
                }
            }
            return hasConnectWall;
        }
        private Grid GetGridByDir(LinkWallData_BZ b)
        {
            var dir = (b.WallPath as Line).Direction;
            if (!DicContainsKey(dir))
            {
                return null;
            }
            // dirAxis is perpendicular to the wall in the view plane; a grid whose start point is
            // 0.001 ft or less from the wall start measured along dirAxis lies on the wall's line,
            // and the first such grid is returned.
            XYZ dirAxis = dir.CrossProduct(m_view.ViewDirection);
            var repeatedGrids = MatchParallelGrid(dir);
            foreach (var grid in repeatedGrids)
            {
                if (XYZUtils.GetProjectDis((grid.Curve as Line).GetEndPoint(0), b.WallPathPtS, dirAxis).Lessthan_Or_Equal(0.001, 0.01))
                {
                    return grid;
                }
            }
            return null;

        }
        /// <summary>
        /// 标注某一个方向的碰撞图元
        /// </summary>
        /// <param name="b"></param>
        /// <param name="isFrom"></param>
        /// <returns></returns>
        private Grid CrtCnDimWithGrid(LinkWallData_BZ b, bool isFrom)
        {
            // Finds the grid nearest the wall's ends, measured along the wall, among grids from
            // MatchGrid(dir). With isFrom true only grids whose start point lies on the range
            // segment count; with false only those off it.
            var dir = (b.WallPath as Line).Direction;
            XYZ dirAxis = dir.CrossProduct(m_view.ViewDirection);

            // Requires the perpendicular direction to be a key of the grid lookup; otherwise no
            // grid is considered.
            if (!DicContainsKey(dirAxis))
            {
                return null;
            }
            // Each end is pushed outward past any perpendicular wall meeting it, so the range
            // covers the wall plus the connected walls' thickness.
            XYZ ptFrom = GetNorPoint(b, GetDirection(b, true), true);
            XYZ ptTo = GetNorPoint(b, GetDirection(b, false), false);
            // ptTo is reprojected against ptFrom with dirAxis before the range segment is built.
            // Line.CreateBound throws if the two points end up closer than Revit's short-curve
            // tolerance.
            ptTo = XYZUtils.GetProjectPt2Pt(ptTo, ptFrom, dirAxis);
            Line lineRange = Line.CreateBound(ptFrom, ptTo);

            Grid gridMin = null;
            double dMinDis = double.MaxValue;
            
            foreach (var grid in MatchGrid(dir))
            {
                XYZ ptGrid = grid.Curve.GetEndPoint(0);
                bool isInRange = XYZUtils.GetPtLocAtLine(ptGrid, lineRange, true, 0.001);
                if ((isFrom && isInRange) || (!isFrom && !isInRange))
                {
                    // Distance is measured along the wall to both range ends, and the smaller one
                    // drives the choice. A grid 2 ft past ptTo beats one 3 ft before ptFrom.
                    double dGridFromDis = XYZUtils.GetProjectDis(ptGrid, ptFrom, dir);
                    if (dGridFromDis.LessThan(dMinDis))
                    {
                        dMinDis = dGridFromDis;
                        gridMin = grid;
                    }
                    double dGridToDis = XYZUtils.GetProjectDis(ptGrid, ptTo, dir);
                    if (dGridToDis.LessThan(dMinDis))
                    {
                        dMinDis = dGridToDis;
                        gridMin = grid;
                    }
                }
            }
            return gridMin;
        }
        /// <summary>
        /// The "from" direction points backward from end to start, so the start end is treated as
        /// facing outward.
        /// </summary>
        private XYZ GetDirection(LinkWallData_BZ b, bool isFrom)
        {
            var locCurve = (b.WallPath as Line);
            var direction = locCurve.Direction;
            if (isFrom)
                return direction.Negate();
            else
                return direction;
        }
        /// <summary>
        /// Returns the outermost point at one wall end along dir. It starts from the projected path
        /// end and adds the start point of the facing edge of each perpendicular wall that meets
        /// that end. For a wall ending at x=10 along +X, with a crossing wall face at x=10.5, the
        /// result is the x=10.5 point.
        /// </summary>
        private XYZ GetNorPoint(LinkWallData_BZ b, XYZ dir, bool isFrom)
        {
            List<XYZ> lstPt = new List<XYZ>();
            XYZ ptPath = b.WallPathPtE;
            if (isFrom)
            {
                ptPath = b.WallPathPtS;
            }
            lstPt.Add(XYZUtils.GetProjectPt2View(ptPath, m_view));
            List<LinkWallData_BZ> lstLinkData = null;
            bool hasConnect = HasConnectWall(b, ptPath, ref lstLinkData);

            if (hasConnect && lstLinkData != null && lstLinkData.Count != 0)
            {
                foreach (var linkData in lstLinkData)
                {
                    Edge edCn = GetEdge(linkData, dir);
                    if (edCn != null)
                    {
                        Autodesk.Revit.DB.XYZ ptCn = XYZUtils.GetProjectPt2View(edCn.AsCurve().GetEndPoint(0), m_view);
                        lstPt.Add(ptCn);
                    }
                }
            }
            // The points are sorted along dir, and the last one is the farthest out.
            lstPt = XYZUtils.SortPointsWithVector(lstPt, dir);
            return lstPt[lstPt.Count - 1];
        }
        /// <summary>
        /// Same as GetEdge with the wall direction, negated when isFrom is true.
        /// </summary>
        private Edge GetEdgeByDir(LinkWallData_BZ b, bool isFrom)
        {
            var locCurve = (b.WallPath as Line);
            var direction = locCurve.Direction;
            if (isFrom)
                direction = direction.Negate();
            return GetEdge(b, direction);
        }
        /// <summary>
        /// 获取某面上某垂直方向上的边
        /// </summary>
        /// <param name="b"></param>
        /// <param name="dir"></param>
        /// <returns></returns>
        private Edge GetEdge(LinkWallData_BZ b, XYZ dir)
        {
            // Looks only at the upward-facing face of the element's solid and returns null when
            // there is none.
            var face = ElementSolidManager.GetUpNormalFace(b.CurElem);
            if (face == null || face.EdgeLoops == null)
            {
                return null;
            }
            double dAngleLimit = 0.01;
            Edge edgeMin = null;
            foreach (EdgeArray curArr in face.EdgeLoops)
            {
                foreach (Edge cur in curArr)
                {
                    Line line = cur.AsCurve() as Line;
                    // Keeps edges perpendicular to dir within 0.01. A later edge replaces the kept
                    // one when GetPtAtOtherPtLoc returns 2 for their start points along dir, so
                    // one edge survives per call.
                    if (line.Direction.IsVertical(dir, dAngleLimit))
                    {
                        if (edgeMin == null)
                        {
                            edgeMin = cur;
                        }
                        else if (XYZUtils.GetPtAtOtherPtLoc(edgeMin.AsCurve().GetEndPoint(0), line.GetEndPoint(0), dir, 0.001) == 2)
                        {
                            edgeMin = cur;
                        }
                    }
                }
            }
            return edgeMin;
        }
        /// <summary>
        /// 创造一个标注图元
        /// </summary>
        /// <param name="b"></param>
        /// <param name="isFrom"></param>
        private Edge CrtDimAndDrecord(LinkWallData_BZ b, bool isFrom)
        {
            // Picks the reference at one wall end. With no connections, or no connected wall near
            // that end, it is this wall's own end edge. When the first perpendicular wall there is
            // not on a grid, it is that wall's edge.
            var dir = (b.WallPath as Line).Direction;
            XYZ ptStrt = b.WallPathPtS;
            if (!isFrom)
            {
                ptStrt = b.WallPathPtE;
            }
            if (isFrom)
            {
                dir = dir.Negate();
            }
            if (b.LstConnectWallData == null || b.LstConnectWallData.Count == 0)
            {
                return GetEdge(b, dir);
            }
            List<LinkWallData_BZ> lstLinkData = null;
            if (!HasConnectWall(b, ptStrt, ref lstLinkData))
            {
                return GetEdge(b, dir);
            }
            if (lstLinkData != null && lstLinkData.Count != 0)
            {
                LinkWallData_BZ linkData = lstLinkData[0];
                Grid gridCn = GetGridByDir(linkData);
                if (gridCn == null)
                {
                    return GetEdge(linkData, dir);
                }
            }
            // Returns null when the first perpendicular connected wall lies on a grid, or when
            // walls meet the end but none is perpendicular.
            return null;
        }
        /// <summary>
        /// Like the edge-only overload, but when the first perpendicular connected wall lies on a
        /// grid, that grid goes to grid instead of an edge.
        /// </summary>
        private void CrtDimAndDrecord(LinkWallData_BZ b, bool isFrom, ref Edge edge, ref Grid grid)
        {
            var dir = (b.WallPath as Line).Direction;
            XYZ ptStrt = b.WallPathPtS;
            if (!isFrom)
            {
                ptStrt = b.WallPathPtE;
            }
            if (isFrom)
            {
                dir = dir.Negate();
            }
            if (b.LstConnectWallData == null || b.LstConnectWallData.Count == 0)
            {
                edge = GetEdge(b, dir);
            }
            else
            {
                List<LinkWallData_BZ> lstLinkData = null;
                if (!HasConnectWall(b, ptStrt, ref lstLinkData))
                {
                    edge = GetEdge(b, dir);
                }
                else if (lstLinkData != null && lstLinkData.Count != 0)
                {
                    LinkWallData_BZ linkData = lstLinkData[0];
                    Grid gridCn = GetGridByDir(linkData);
                    if (gridCn == null)
                    {
                        edge = GetEdge(linkData, dir);
                    }
                    else
                    {
                        grid = gridCn;
                    }
                }
            }
            // An edge that lies exactly on a parallel grid line is replaced by that grid, so the
            // dimension references the grid rather than the wall face.
            if (edge != null)
            {
                Grid findGridCn = FindCollienationWall(edge);
                if (findGridCn != null)
                {
                    edge = null;
                    grid = findGridCn;
                }
            }
        }

        /// <summary>
        /// 获取链接关系墙边缘与轴网的的交点
        /// </summary>
        /// <param name="edge"></param>
        /// <returns></returns>
        private Grid FindCollienationWall(Edge edge)
        {
            // Returns the first parallel grid whose start point is within 0.0001 ft of the edge's
            // line, measured across it, or null when the edge direction is not a lookup key.
            Line line = edge.AsCurve() as Line;
            var dir = line.Direction;
            if (!DicContainsKey(dir))
            {
                return null;
            }
            var dirAxis = m_view.ViewDirection.CrossProduct(dir);
            foreach (var grid in MatchParallelGrid(dir))
            {
                if (XYZUtils.GetProjectDis(line.GetEndPoint(0), grid.Curve.GetEndPoint(0), dirAxis).IsEqual(0, 0.0001))
                {
                    return grid;
                }
            }
            return null;
        }
        /// <summary>
        /// 获取标注距离
        /// </summary>
        /// <returns></returns>
        private double GetDimDisOffset()
        {
            // The snap distance is stored at paper size, so multiplying by the view scale gives
            // model distance. For example, 0.03 ft at scale 100 gives 3 ft.
            double handleDis = m_DimType.GetParameter(BuiltInParameter.DIM_STYLE_DIM_LINE_SNAP_DIST).AsDouble();
            return handleDis * m_view.Scale;
        }
        /// <summary>
        /// 得到直接连接关系的标注位置，线的方向与参考面点击处的方向得到
        /// </summary>
        /// <param name="b"></param>
        /// <param name="lstEdge"></param>
        /// <param name="lstGrid"></param>
        /// <returns></returns>
        private Line CrtDimLineUp(LinkWallData_BZ b, List<Edge> lstEdge, List<Grid> lstGrid)
        {
            // Places the cross-wall dimension line. For a wall running along -X, dirFrom is +X,
            // which matches the view's right direction, so the line is shifted along -X, past the
            // wall's start.
            XYZ dirFrom = GetDirection(b, true);
            XYZ dirLine = dirFrom;//默认线的方向，从与墙平行线的方向偏移，所以这个这里为墙的终点
            double limitAngle = 0.001;//两线可以认为平分的角度的余弦值
            if (dirFrom.IsParallel(m_view.UpDirection, limitAngle))
            {
                dirLine = m_view.UpDirection.Negate();
            }
            else if (dirFrom.IsParallel(m_view.RightDirection, limitAngle))
            {
                dirLine = m_view.RightDirection.Negate();
            }

            List<XYZ> lstPt = new List<XYZ>();
            List<XYZ> lstErfacePt = new List<XYZ>();

            foreach (Edge edge in lstEdge)
            {
                Curve curve = edge.AsCurve();
                lstErfacePt.Add(curve.GetEndPoint(0));
                lstErfacePt.Add(curve.GetEndPoint(1));
                lstPt.Add(curve.GetEndPoint(0));
            }
            // The edge endpoint farthest along dirLine, plus the 100 mm gap and the snap distance,
            // sets where the line sits.
            lstErfacePt = XYZUtils.SortPointsWithVector(lstErfacePt, dirLine);
            XYZ ptErfaceCenter = lstErfacePt[lstErfacePt.Count - 1] + dirLine * (m_dDisOffset + GetDimDisOffset());
            for (int i = 0; i < lstPt.Count; i++)
            {
                // Edge and grid start points are projected against that offset point so they all
                // lie on the dimension line's track.
                lstPt[i] = XYZUtils.GetProjectPt2Pt(lstPt[i], ptErfaceCenter, dirLine);
            }

            foreach (Grid gridPick in lstGrid)
            {
                lstPt.Add(XYZUtils.GetProjectPt2Pt(gridPick.Curve.GetEndPoint(0), ptErfaceCenter, dirLine));
            }
            // Sorting perpendicular to dirLine in the view plane makes the first and last points
            // the line's two ends, spanning every reference.
            lstPt = XYZUtils.SortPointsWithVector(lstPt, dirLine.CrossProduct(m_view.ViewDirection));
            XYZ ptFrom = XYZUtils.GetProjectPt2View(lstPt[0], m_view);
            XYZ ptTo = XYZUtils.GetProjectPt2View(lstPt[lstPt.Count - 1], m_view);
            return Line.CreateBound(ptFrom, ptTo);
        }
        /// <summary>
        /// 获取标注线
        /// </summary>
        /// <param name="b"></param>
        /// <param name="lstEdge"></param>
        /// <param name="lstGrid"></param>
        /// <returns></returns>
        private Line GetDimLineDown(LinkWallData_BZ b, List<Edge> lstEdge, List<Grid> lstGrid)
        {
            // Builds the along-wall dimension line on the side chosen by GetSwallowDimDir. The
            // offset is half the wall thickness plus 100 mm plus the snap distance, so it clears
            // the wall face.
            List<XYZ> lstPt = new List<XYZ>();
            XYZ dir = GetDirection(b, true);
            XYZ dirLine = GetSwallowDimDir(b);

            foreach (Edge edge in lstEdge)
            {
                lstPt.Add(edge.AsCurve().GetEndPoint(0));
            }
            foreach (Grid gridPick in lstGrid)
            {
                lstPt.Add(gridPick.Curve.GetEndPoint(0));
            }
            // The reference points are sorted along the wall's backward direction, and the
            // extremes bound the line.
            lstPt = XYZUtils.SortPointsWithVector(lstPt, dir);

            double dCoverOffset = (b.Thick / 2 + m_dDisOffset + GetDimDisOffset());
            XYZ ptEnd = b.WallPathPtS + dirLine * dCoverOffset;

            XYZ ptFrom = XYZUtils.GetProjectPt2Pt(lstPt[0], ptEnd, dirLine);
            XYZ ptTo = XYZUtils.GetProjectPt2Pt(lstPt[lstPt.Count - 1], ptEnd, dirLine);
            ptFrom = XYZUtils.GetProjectPt2View(ptFrom, m_view);
            ptTo = XYZUtils.GetProjectPt2View(ptTo, m_view);
            // A span under 0.01 ft can't form a valid bound line, so null is returned.
            if (ptFrom.DistanceTo(ptTo) < 0.01)
            {
                return null;
            }
            return Line.CreateBound(ptFrom, ptTo);
        }
        /// <summary>
        /// 获取墙下侧标注线的方向
        /// </summary>
        /// <param name="b"></param>
        /// <returns></returns>
        private XYZ GetSwallowDimDir(LinkWallData_BZ b)
        {
            // Picks the side of the wall for the along-wall dimension. It starts from a fixed side
            // (view down for horizontal walls, view left for vertical ones, otherwise the cross
            // product) and flips it for each connected-wall direction that is more than 90° away.
            List<XYZ> lstConDir = new List<XYZ>() { };
            foreach (LinkWallData_BZ conLink in b.LstConnectWallData)
            {
                XYZ dirLink = GetParallelSameDir(conLink.WallPath as Line, b.WallPath as Line);
                if (dirLink != null)
                {
                    lstConDir.Add(dirLink);
                }
            }

            var dir = GetDirection(b, true);
            XYZ dirBdX = dir.CrossProduct(m_view.ViewDirection);//水平为x方向，往下
            double angleLimit = 0.001;
            if (dir.IsParallel(m_view.UpDirection, angleLimit))
            {
                dirBdX = m_view.RightDirection.Negate();
            }
            else if (dir.IsParallel(m_view.RightDirection, angleLimit))
            {
                dirBdX = m_view.UpDirection.Negate();
            }
            // Every conflicting direction toggles the side again, so the result depends on how
            // many connected directions disagree and in what order they come.
            foreach (XYZ conDir in lstConDir)
            {
                var dAngle = conDir.AngleTo(dirBdX);
                if (MathUtility.LessThan(Math.PI / 2, dAngle))
                {
                    dirBdX = dirBdX.Negate();
                }
            }

            return dirBdX.Normalize();
        }
        /// <summary>
        /// 获取两线的同向平行向量
        /// </summary>
        /// <param name="line0"></param>
        /// <param name="line1"></param>
        /// <returns></returns>
        private XYZ GetParallelSameDir(Line line0, Line line1)
        {
            // Works on both lines flattened to z=0. Collinear lines, lines that don't intersect,
            // an intersection at neither line's endpoints, and a perpendicular T where line1 ends
            // on line0 all return null.
            Line line0Flat = OffsetCurve.SetCvZ(line0, 0) as Line;
            Line line1Flat = OffsetCurve.SetCvZ(line1, 0) as Line;

            if (CurveUtils.IsCollineationLines(line0Flat, line1Flat))
            {
                return null;
            }

            XYZ pt00 = line0Flat.GetEndPoint(0);
            XYZ pt01 = line0Flat.GetEndPoint(1);
            XYZ pt10 = line1Flat.GetEndPoint(0);
            XYZ pt11 = line1Flat.GetEndPoint(1);
            IntersectionResultArray intersectionResultArray = null;
            line0Flat.Intersect(line1Flat, out intersectionResultArray);

            if (intersectionResultArray == null || intersectionResultArray.Size == 0)
            {
                return null;
            }
            XYZ ptInterSect = intersectionResultArray.get_Item(0).XYZPoint;
            double limit = 0.001;
            bool pt00Eq = ptInterSect.IsEqual(pt00, limit);
            bool pt01Eq = ptInterSect.IsEqual(pt01, limit);
            // When line0 ends at the intersection, the result runs from its far end toward the
            // intersection. For a connected wall ending on the current wall, this points into the
            // current wall.
            if (pt00Eq || pt01Eq)
            {
                if (pt00Eq)
                {
                    return pt00 - pt01;
                }
                else
                {
                    return pt01 - pt00;
                }
            }
            bool pt10Eq = ptInterSect.IsEqual(pt10, limit);
            bool pt11Eq = ptInterSect.IsEqual(pt11, limit);
            if (pt10Eq || pt11Eq)
            {
                // When line1 ends on line0 partway along, the half of line0 with the larger angle
                // to line1's body is returned; a perpendicular meeting gives equal halves and
                // returns null first.
                if (line0Flat.Direction.IsVertical(line1Flat.Direction))
                {
                    return null;
                }
                XYZ vec00 = pt00 - ptInterSect;
                XYZ vec01 = pt01 - ptInterSect;
                // vec10 starts as the vector to line1's far end when pt10 is the shared point, and
                // is swapped to pt10 when pt11 is the shared one.
                XYZ vec10 = pt11 - ptInterSect;
                if (!pt10Eq)
                {
                    vec10 = pt10 - ptInterSect;
                }
                double angle0 = vec00.AngleTo(vec10);
                double angle1 = vec01.AngleTo(vec10);
                if (MathUtility.LessThan(angle0, angle1))
                {
                    return vec01;
                }
                else
                {
                    return vec00;
                }
            }
            return null;
        }
        /// <summary>
        /// 处理墙关联数据
        /// </summary>
        /// <param name="linkWallData_BZ"></param>
        /// <param name="lstJoinId"></param>
        /// <param name="linkElemsData"></param>
        private void DealConnectData(ref LinkWallData_BZ linkWallData_BZ, List<ElementId> lstJoinId, LinkElemsData_BZByView linkElemsData)
        {
            // Sorts each joined id into the wall, column or beam lists by element type or
            // category. Every match is also added to LstConnectElemData. Ids missing from the
            // prepared data are ignored, and a wall never links to itself by UniqueId.
            foreach (ElementId joinId in lstJoinId)
            {
                Element elem = m_doc.GetElement(joinId);
                if (elem is Wall)
                {
                    LinkWallData_BZ linkWall = linkElemsData.LstLinkWallData_BZ.Where(c => c.CurElem.Id.IntegerValue == joinId.IntegerValue).FirstOrNull();
                    if (linkWall != null && !linkWallData_BZ.StrCurElem_Guid.Equals(elem.UniqueId))
                    {
                        linkWallData_BZ.LstConnectWallData.Add(linkWall);
                        linkWallData_BZ.LstConnectElemData.Add(linkWall);
                    }
                }
                else if (elem.Category.Id.IntegerValue == (int)BuiltInCategory.OST_StructuralColumns)
                {
                    // Columns and beams are matched by category id, so only structural columns and
                    // structural framing are linked.
                    LinkColumnData_BZ linkColumn = linkElemsData.LstLinkColumnData_BZ.Where(c => c.CurElem.Id.IntegerValue == joinId.IntegerValue).FirstOrNull();
                    if (linkColumn != null)
                    {
                        linkWallData_BZ.LstConnectColumnData.Add(linkColumn);
                        linkWallData_BZ.LstConnectElemData.Add(linkColumn);
                    }
                }
                else if (elem.Category.Id.IntegerValue == (int)BuiltInCategory.OST_StructuralFraming)
                {
                    LinkBeamData_BZ linkBeam = linkElemsData.LstLinkBeamData_BZ.Where(c => c.CurElem.Id.IntegerValue == joinId.IntegerValue).FirstOrNull();
                    if (linkBeam != null)
                    {
                        linkWallData_BZ.LstConnectBeamData.Add(linkBeam);
                        linkWallData_BZ.LstConnectElemData.Add(linkBeam);
                    }
                }
            }
        }
        /// <summary>
        /// 获取与当前图元相交、连接及相邻的图元
        /// </summary>
        /// <param name="elem"></param>
        /// <returns></returns>
        private List<ElementId> GetJoinElemIdByCurId(Element elem)
        {
            // Combines three sources of neighbours: elements whose solids intersect this one,
            // geometry-joined elements, and, for walls, nearby walls that merely touch.
            FilteredElementCollector collector = new FilteredElementCollector(m_doc);
            ElementIntersectsElementFilter intersectsFilter = new ElementIntersectsElementFilter(elem);
            List<ElementId> lstId = collector.WherePasses(intersectsFilter).ToElementIds().ToList();
            List<ElementId> lstJoinId = JoinGeometryUtils.GetJoinedElements(m_doc, elem).ToList();
            lstId.AddRange(lstJoinId);
            if (elem is Wall)
            {
                ElementSolidManager.GetUpNormalSection(elem, 0);
                // Candidates are walls whose bounding box overlaps this wall's box in the current
                // view; the box is taken as an Outline of its min and max corners.
                BoundingBoxXYZ box = elem.get_BoundingBox(m_view);
                BoundingBoxIntersectsFilter boxFilter = new BoundingBoxIntersectsFilter(new Outline(box.Min, box.Max));
                List<Element> lstWall = new FilteredElementCollector(m_doc).OfClass(typeof(Wall)).WherePasses(boxFilter).ToList();
                ElementId levelId = elem.GetParameter(BuiltInParameter.WALL_BASE_CONSTRAINT).AsElementId();
                foreach (Wall wall in lstWall)
                {
                    // Skips ids already listed and the wall itself, so this loop adds no repeats.
                    if (!lstId.Contains(wall.Id) && wall.Id.IntegerValue != elem.Id.IntegerValue)
                    {
                        ElementId wallLevelId = wall.GetParameter(BuiltInParameter.WALL_BASE_CONSTRAINT).AsElementId();
                        // Only walls on the same base level count, and they must also pass
                        // IsAdjacentWall.
                        if (levelId.IntegerValue == wallLevelId.IntegerValue && IsAdjacentWall(wall, elem as Wall))
                        {
                            lstId.Add(wall.Id);
                        }
                    }
                }
            }
            return lstId;
        }
        /// <summary>
        /// 判断两墙是否相交或紧邻
        /// </summary>
        /// <param name="wall"></param>
        /// <param name="wallCur"></param>
        /// <returns></returns>
        private bool IsAdjacentWall(Wall wall, Wall wallCur)
        {
            // Two walls are adjacent when their location curves intersect, or when their straight
            // paths come closer than half the sum of their type widths.
            Curve curve = (wall.Location as LocationCurve).Curve;
            Curve curveCur = (wallCur.Location as LocationCurve).Curve;
            IntersectionResultArray intersectionResultArray = null;
            curve.Intersect(curveCur, out intersectionResultArray);
            if (intersectionResultArray != null && intersectionResultArray.Size != 0)
            {
                return true;
            }
            double dWidth = wall.WallType.GetParameter(BuiltInParameter.WALL_ATTR_WIDTH_PARAM).AsDouble();
            double dWidthCur = wallCur.WallType.GetParameter(BuiltInParameter.WALL_ATTR_WIDTH_PARAM).AsDouble();
            // With widths of 200 mm and 300 mm the threshold is 250 mm, so parallel walls whose
            // centrelines are 240 mm apart count as adjacent.
            if (CurveUtils.GetMinDis(curveCur as Line, curve as Line).LessThan((dWidth + dWidthCur) / 2))
            {
                return true;
            }
            return false;
        }

    }
}
