/*
 * Builds lists of BZ member objects (TypesBaseBZ) for each view from that view's linked wall,
 * column and beam data. For every wall it collects the Revit elements that touch it and records
 * them as wall, column and beam connections. It then drops some columns and creates members at
 * opening edges, at columns, at wall-to-wall intersections, at free wall ends and at qualifying
 * beam joints. GetTypesBZData drives all of this and sets per-view fields (view, sorted level
 * elevations, floor info) that the helpers read. Each member receives a BZCalParaBaseData whose
 * wall values come from GetBoundaryWallData and whose IsConstraint flag comes from
 * JudgeIsConstraint. All members of a view go into one shared list, and the ExistBZ and
 * PtNearByInBZ checks read that list so later steps skip points that earlier steps have already
 * covered.
 */
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.UI;
using CommonMethod.CurveUtils;
using CommonMethod.GeoPublic;
using CommonWallAssembly;
using WelviVio.Revit;
using HYCodeBase.Math;
using HYRevitCode.XYZUtility;
using HYRGeometry;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using WallDesign.WallBZ.BZNumber;
using WallDesign.WallBZ.LinkElem;
using WallDesign.WallBZ.TypesBZ;

namespace WallDesign.WallBZ.IntersectElem
{
    /// <summary>
    /// Holds per-view state that only GetTypesBZData assigns. The private helpers read _curView,
    /// _levelElevations and _wallPlotFloorInfo, so they give meaningful results only while that
    /// method's loop is running.
    /// </summary>
    public class IntersectManager
    {
        #region Params
        /// <summary>
        /// 绑定文档
        /// </summary>
        private Document _doc = null;

        /// <summary>
        /// 视图类
        /// </summary>
        private View _curView = null;

        /// <summary>
        /// Revit命令包
        /// </summary>
        private ExternalCommandData _commandData = null;

        /// <summary>
        /// 楼层信息
        /// </summary>
        private List<double> _levelElevations = null;

        /// <summary>
        /// 构造房间信息
        /// </summary>
        private WallPlotFloorInfo _wallPlotFloorInfo = null;
        #endregion
        #region Construction
        /// <summary>
        /// Only the document, the command data and an empty elevation list are set here. _curView
        /// and _wallPlotFloorInfo stay null until GetTypesBZData assigns them. JudgeIsConstraint
        /// dereferences _wallPlotFloorInfo, so calling a helper before then fails.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public IntersectManager(ExternalCommandData commandData, Document doc)
        {
            _doc = doc;
            _commandData = commandData;
            _levelElevations = new List<double>();
        }
        #endregion
        #region MainMethods

        /// <summary>
        /// 获得构件类型
        /// </summary>
        /// <param name="lstElemDatas"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public Dictionary<View, List<TypesBaseBZ>> GetTypesBZData(List<LinkElemsData_BZByView> lstElemDatas)
        {
            // Processes each view in ordered passes: link every wall to its touching elements,
            // rebuild the wall data, prune columns, then build members wall by wall. The link data
            // passed in is changed in place: connections are added and columns are removed.
            Dictionary<View, List<TypesBaseBZ>> dicViewTypesBZ = new Dictionary<View, List<TypesBaseBZ>>();

            foreach (LinkElemsData_BZByView linkData in lstElemDatas)
            {
                // These three fields are overwritten for every view. Every later helper call in
                // this iteration reads them, so they must be set before the first pass.
                _curView = linkData.CurView;
                _levelElevations = CalDataManager.GetSortLevelElevation(_curView, CalDataManager.SWall001002);
                _wallPlotFloorInfo = CalDataManager.GetWallPlotFloorInfo(_curView, CalDataManager.SWall001002);
                // This first pass must finish for every wall before any member is built.
                // GetRelatedWallData and the connection lists it fills are read across the whole
                // wall list of the view.
                for (int i = 0; i < linkData.LstLinkWallData_BZ.Count; i++)
                {
                    LinkWallData_BZ curWallData = linkData.LstLinkWallData_BZ[i];
                    //获取碰撞构件
                    List<ElementId> lstIntersect = GetIntersectElems(curWallData.CurElem);
                    //获取剪切墙对象
                    GetLinkWallData_BZ(ref curWallData, lstIntersect, linkData);
                    //计算墙长
                    curWallData.CalWallLength();
                }

                #region 重构墙体数据
                // Runs only after all connections are recorded, because each wall's rebuild can
                // depend on the connection lists of the other walls.
                for (int i = 0; i < linkData.LstLinkWallData_BZ.Count; i++)
                {
                    linkData.LstLinkWallData_BZ[i].ReConstructIntersectWalls();
                }
                #endregion

                #region 清理异常值
                // Keeps only the columns for which IsSmallColumn returns true, meaning no
                // intersecting wall is wider than the column's Width or Depth. This runs after
                // connections were recorded, so it shrinks only the view's column list. Walls keep
                // the column entries gathered in the first pass.
                for (int i = 0; i < linkData.LstLinkColumnData_BZ.Count; i++)
                {
                    LinkColumnData_BZ columnData = linkData.LstLinkColumnData_BZ[i];
                    if (!IsSmallColumn(linkData.LstLinkColumnData_BZ[i]))
                    {
                        linkData.LstLinkColumnData_BZ.RemoveAt(i);
                        // Stepping the index back after RemoveAt makes sure the item that slid
                        // into position i is still checked.
                        i--;
                    }
                }
                #endregion

                List<TypesBaseBZ> lstTypesBaseBZ = new List<TypesBaseBZ>();
                // Wall data flagged IsColumnData gets no members at all. For every other wall,
                // members are appended to a single list that all the ExistBZ checks share.
                for (int i = 0; i < linkData.LstLinkWallData_BZ.Count; i++)
                {
                    if (!(linkData.LstLinkWallData_BZ[i].IsColumnData))
                    {
                        #region 墙与洞口连接
                        //墙与洞口连接
                        if (linkData.LstLinkWallData_BZ[i].LstLinkOpeningData_BZ.Count != 0)
                        {
                            // Opening members are added before the connection members of the same
                            // wall. Later ExistBZ checks therefore see them and skip end or
                            // intersection points that lie within tolerance of an opening edge.
                            List<TypesBaseBZ> lstWString = GetTypesBZData_Wall(linkData.LstLinkWallData_BZ[i]);
                            if (lstWString != null && lstWString.Count != 0)
                                lstTypesBaseBZ.AddRange(lstWString);
                        }
                        #endregion

                        #region 墙与构件连接
                        // A wall with any connected wall, column or beam goes through the full
                        // connection pass, which itself ends with the free-end pass. A wall with
                        // no connections only gets members at its two path ends.
                        if (linkData.LstLinkWallData_BZ[i].LstConnectElemData.Count != 0)
                        {
                            GetTypesBZData_WallAndElems(linkData.LstLinkWallData_BZ[i], linkData.LstLinkWallData_BZ, ref lstTypesBaseBZ);
                        }
                        else
                        {
                            GetTypesBZData_WallAndWall(linkData.LstLinkWallData_BZ[i], ref lstTypesBaseBZ);
                        }
                        #endregion
                    }
                }
                // Views that produce no members are left out of the result. If the same view
                // appears twice, the first non-empty list is kept and later ones are discarded.
                if (lstTypesBaseBZ != null && lstTypesBaseBZ.Count != 0)
                {
                    if (!dicViewTypesBZ.ContainsKey(linkData.CurView))
                        dicViewTypesBZ.Add(linkData.CurView, lstTypesBaseBZ);
                }
            }
            return dicViewTypesBZ;
        }
        #endregion
        #region SubMethods
        /// <summary>
        /// 如果是洞口，不取构件，直接取
        /// </summary>
        /// <param name="wallData"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private List<TypesBaseBZ> GetTypesBZData_Wall(LinkWallData_BZ wallData)
        {
            // Creates two members for every opening, one at PtMin and one at PtMax. Wall data
            // flagged IsColumnData returns an empty list.
            List<TypesBaseBZ> lstTypesBaseBZ = new List<TypesBaseBZ>();
            if (wallData.IsColumnData)
            {
                return lstTypesBaseBZ;
            }

            // The wall values are computed once from this single wall and shared by every opening
            // member. Only the constraint flag is judged again at each point.
            List<Wall> wallList = new List<Wall>() { wallData.CurElem as Wall };
            WallCalData boundaryWallData = GetBoundaryWallData(wallList, CalDataManager.SWallProject);

            foreach (LinkOpeningData_BZ curOpening in wallData.LstLinkOpeningData_BZ)
            {
                TypeOneBZ typeOneBZ = TypeOneBZ.GetTypeOneBZ(_curView,
                    new List<LinkElemData_BZ>() { wallData }, 1);

                BZCalParaBaseData calParaBaseData = 
                    new BZCalParaBaseData()
                {
                    DistributionSteelSpace = CalDataManager.SWall001001.int_Num3,
                    ShadeRegionMergeDis = CalDataManager.SWall001001.int_Num3,
                    BZDataBase = boundaryWallData,
                    PtBZ = curOpening.PtMin,
                    IsConstraint = JudgeIsConstraint(curOpening.PtMin, _levelElevations,
                        wallList, CalDataManager.SWallProject),
                    LstOpeningData = wallData.lstAllOpeningData
                };

                // CalTypesBZ always runs on the first sub-entry, so GetTypeOneBZ must return at
                // least one entry in LstTypesBZData.
                typeOneBZ.LstTypesBZData[0].CalTypesBZ(calParaBaseData);

                TypeOneBZ typeOneBZ1 =
                    TypeOneBZ.GetTypeOneBZ(_curView, new List<LinkElemData_BZ>() { wallData }, 1);

                BZCalParaBaseData calParaBaseData1 = 
                    new BZCalParaBaseData()
                {
                    DistributionSteelSpace = CalDataManager.SWall001001.int_Num3,
                    ShadeRegionMergeDis = CalDataManager.SWall001001.int_Num3,
                    BZDataBase = boundaryWallData,
                    PtBZ = curOpening.PtMax,
                    IsConstraint = JudgeIsConstraint(curOpening.PtMax, _levelElevations,
                        wallList, CalDataManager.SWallProject),
                    LstOpeningData = wallData.lstAllOpeningData
                };

                typeOneBZ1.LstTypesBZData[0].CalTypesBZ(calParaBaseData1);
                // These members are appended without any ExistBZ check. Two openings whose edges
                // coincide therefore each contribute a member at that point.
                lstTypesBaseBZ.Add(typeOneBZ);
                lstTypesBaseBZ.Add(typeOneBZ1);
            }
            return lstTypesBaseBZ;
        }

        /// <summary>
        /// 获取构造边缘构件类型
        /// 墙柱（TypeColumnBZ）、墙梁（TypeOneBZConnectBeam）、
        /// 端墙（TypeOneBZ）与 连接墙体表效类型
        /// 连梁、洞口类型另有单独计算方法
        /// </summary>
        /// <param name="wallData"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void GetTypesBZData_WallAndElems(LinkWallData_BZ wallData, List<LinkWallData_BZ> lstWallData, 
            ref List<TypesBaseBZ> lstTypesBaseBZ)
        {
            // The steps run in a fixed order: columns, wall intersections, free wall ends, then
            // beams. Each later step's ExistBZ and PtNearByInBZ checks see what the earlier steps
            // added. For example, a wall end that coincides with an intersection member already in
            // the list is skipped.
            foreach (LinkColumnData_BZ column in wallData.LstConnectColumnData)
            {
                // A column shared by several walls is built only once. The column branch of
                // ExistBZ finds any TypeColumnBZ whose element data already holds this column.
                if (ExistBZ(lstTypesBaseBZ, wallData, column)) continue;

                // Collects every wall in the view whose column connections include this column.
                // This relies on the first pass having filled LstConnectColumnData for all walls.
                List<LinkWallData_BZ> relatedWallDatas = GetRelatedWallData(column, lstWallData);
                List<LinkElemData_BZ> elemDatas = new List<LinkElemData_BZ>() { column };
                elemDatas.AddRange(relatedWallDatas);
                List<Wall> curWallList = GetWalls(relatedWallDatas);

                TypeColumnBZ typesBZ = TypeColumnBZ.GetTypeColumnBZ(_curView, elemDatas);

                // Wall values combine all related walls, taking the lowest Nfw and the highest
                // ZhouYaBi. Constraint is judged at the column location. PtBZ stays null for
                // column members.
                BZCalParaBaseData calParaBaseData =
                    new BZCalParaBaseData()
                {
                    DistributionSteelSpace = CalDataManager.SWall001001.int_Num3,
                    ShadeRegionMergeDis = CalDataManager.SWall001001.int_Num3,
                    BZDataBase = GetBoundaryWallData(curWallList, CalDataManager.SWallProject),
                    IsConstraint = JudgeIsConstraint(column.ColumnLoc, _levelElevations,
                        curWallList, CalDataManager.SWallProject),
                    PtBZ = null,
                    LstOpeningData = wallData.lstAllOpeningData
                };

                typesBZ.LstTypesBZData[0].CalTypesBZ(calParaBaseData);

                if (typesBZ != null)
                {
                    lstTypesBaseBZ.Add(typesBZ);
                }
            }

            foreach (LinkWallData_BZ curWallData in wallData.LstConnectWallData)
            {
                if (ExistBZ(lstTypesBaseBZ, wallData, curWallData))
                {
                    continue;
                }
                else
                {
                    // When NeedCalKeyPoints is false, this wall gets no intersection members.
                    // Connected entries flagged IsColumnData are skipped as well.
                    if (NeedCalKeyPoints(wallData) && !curWallData.IsColumnData)
                    {
                        //计算交点处 边缘构件
                        TypesBaseBZ typesBase = CalIntersectionBZ(wallData,
                            curWallData);
                        if (typesBase != null)
                            lstTypesBaseBZ.Add(typesBase);
                    }
                }
            }

            // Free-end members come after the intersection members, so an end already covered by a
            // column or by an intersection member within tolerance is not built twice.
            GetTypesBZData_WallAndWall(wallData, ref lstTypesBaseBZ);

            // Beams are handled last. The beam branch of ExistBZ can call PtNearByInBZ, which may
            // lengthen an existing member's LengthZhiChang instead of creating a new member.
            foreach (LinkBeamData_BZ beamData in wallData.LstConnectBeamData)
            {
                if (IsBridgeBeam(beamData, wallData)&&
                    !ExistBZ(lstTypesBaseBZ, wallData, beamData))
                {
                    XYZ intersectPt = GetXYZ(wallData, beamData);

                    List<LinkBeamData_BZ> linkBeams = 
                        new List<LinkBeamData_BZ>() { beamData };

                    // All other beams on this wall whose joint point equals this beam's joint
                    // point go into the same member. This inner scan does not apply the
                    // IsBridgeBeam test to them.
                    foreach (LinkBeamData_BZ curBeam in wallData.LstConnectBeamData)
                    {
                        if (beamData.CurElem.Id.IntegerValue
                            == (curBeam as LinkBeamData_BZ).CurElem.Id.IntegerValue)
                            continue;

                        XYZ curPt = GetXYZ(wallData, curBeam);
                        if (XYZUtilityMethod.IsEqual(intersectPt, curPt))
                        {
                            linkBeams.Add(curBeam);
                        }
                    }

                    List<LinkElemData_BZ> elemDatas = new List<LinkElemData_BZ>() {
                        wallData
                    };
                    elemDatas.AddRange(linkBeams);
                    List<Wall> curWallList = new List<Wall>()
                    {
                        wallData.CurElem as Wall
                    };

                    // The element list puts the wall first and the grouped beams after it. Wall
                    // values come from this wall alone.
                    TypeOneBZ typesBZ = TypeOne_ConnectBeam.GetTypeOne_ConnectBeam(_curView, elemDatas);
                    BZCalParaBaseData calParaBaseData =
                    new BZCalParaBaseData()
                    {
                        DistributionSteelSpace = CalDataManager.SWall001001.int_Num3,
                        ShadeRegionMergeDis = CalDataManager.SWall001001.int_Num3,
                        BZDataBase = GetBoundaryWallData(curWallList, CalDataManager.SWallProject),
                        IsConstraint = JudgeIsConstraint(intersectPt, _levelElevations,
                            curWallList, CalDataManager.SWallProject),
                        PtBZ = intersectPt,
                        LstOpeningData = wallData.lstAllOpeningData
                    };

                    typesBZ.LstTypesBZData[0].CalTypesBZ(calParaBaseData);

                    if (typesBZ != null)
                    {
                        lstTypesBaseBZ.Add(typesBZ);
                    }
                }
            }
        }


        /// <summary>
        /// Returns false only when the wall has exactly one connected wall, that wall is parallel
        /// to it, and both thicknesses match within 1e-4. In every other case, including zero or
        /// two or more connections, it returns true.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool NeedCalKeyPoints(LinkWallData_BZ curWallData)
        {
            
            if (curWallData.LstConnectWallData.Count != 1)
            {
                return true;
            }
            LinkWallData_BZ connectWallData = curWallData.LstConnectWallData[0];
            if (!(curWallData.IsParallel(connectWallData, 1e-4)))
            {
                return true;
            }
            if (!(MathUtility.IsEqual(connectWallData.Thick , curWallData.Thick, 1e-4)))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// 不需要计算边缘构件的点
        /// </summary>
        /// <param name="curWallData"></param>
        /// <param name="pt"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool AllowCalPoints(LinkWallData_BZ curWallData, XYZ pt)
        {
            
            // A point is allowed when NeedCalKeyPoints is true. Otherwise it is rejected only if
            // it coincides with the start or end of the single connected wall's path.
            if (NeedCalKeyPoints(curWallData))
                return true;
            // Index 0 is valid here because NeedCalKeyPoints returning false guarantees exactly
            // one connected wall.
            if (!(XYZUtilityMethod.IsEqual(curWallData.LstConnectWallData[0].WallPathPtS, pt))
                && !(XYZUtilityMethod.IsEqual(curWallData.LstConnectWallData[0].WallPathPtE, pt)))
                return true;
            return false;
        }

        /// <summary>
        /// 计算交点处边缘构件
        /// </summary>
        /// <param name="wallData"></param>
        /// <param name="curWallData"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private TypesBaseBZ CalIntersectionBZ(LinkWallData_BZ wallData, LinkWallData_BZ curWallData)
        {
            // Returns null when the two wall paths give no intersection point, or when no member
            // type can be constructed for the case found.
            XYZ intersectPt = CalIntersectionPt(wallData, curWallData);
            if (intersectPt == null) return null;
            int referOutIndex = 0;
            List<LinkElemData_BZ> lstXString = new List<LinkElemData_BZ>();
            // GetEnumTypBZ picks the member type and fills lstXString with the elements involved.
            // The current wall is appended after that. referOutIndex is not read afterwards.
            EnumBZType TypBZ = wallData.GetEnumTypBZ(curWallData, intersectPt, ref referOutIndex, ref lstXString);
            lstXString.Add(wallData);

            // Cast throws an InvalidCastException during ToList if any entry that GetEnumTypBZ
            // added is not a LinkWallData_BZ.
            List<Wall> wallList = GetWalls(lstXString.Cast<LinkWallData_BZ>().ToList());

            TypesBaseBZ typesBZ = TypesBZ.TypesBaseBZ.
                ConstructTypeBaseBZData(_curView, lstXString, TypBZ);
            if (typesBZ == null) return null;

            BZCalParaBaseData calParaBaseData =
                 new BZCalParaBaseData()
                 {
                     DistributionSteelSpace = CalDataManager.SWall001001.int_Num3,
                     ShadeRegionMergeDis = CalDataManager.SWall001001.int_Num3,
                     BZDataBase = GetBoundaryWallData(wallList, CalDataManager.SWallProject),
                     IsConstraint = JudgeIsConstraint(intersectPt, _levelElevations,
                         wallList, CalDataManager.SWallProject),
                     PtBZ = intersectPt,
                     LstOpeningData = wallData.lstAllOpeningData
                 };

            typesBZ.LstTypesBZData[0].CalTypesBZ(calParaBaseData);
            return typesBZ;
        }

        /// <summary>
        /// 计算交点
        /// </summary>
        /// <param name="wallData"></param>
        /// <param name="curWallData"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private XYZ CalIntersectionPt(LinkWallData_BZ wallData, LinkWallData_BZ curWallData)
        {
            // Delegates entirely to the wall data's own intersection routine, so null comes back
            // whenever that routine finds no point.
            return wallData.GetIntersect(curWallData);
        }

        /// <summary>
        /// 墙与墙边缘构件
        /// </summary>
        /// <param name="wallData"></param>
        /// <param name="lstTypesBaseBZ"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void GetTypesBZData_WallAndWall(LinkWallData_BZ wallData, ref List<TypesBaseBZ> lstTypesBaseBZ)
        {
            // Handles the two ends of the wall path. Each end gets a member only if no existing
            // member covers it and AllowCalPoints accepts it.
            XYZ ptMin = wallData.WallPath.GetEndPoint(0);
            XYZ ptMax = wallData.WallPath.GetEndPoint(1);

            List<Wall> wallList = new List<Wall>() { wallData.CurElem as Wall };
            // Computed once and reused for both ends. The constraint flag is still judged
            // separately at each end point.
            WallCalData boundaryWallData = GetBoundaryWallData(wallList, CalDataManager.SWallProject);

            if (!ExistBZ(wallData, lstTypesBaseBZ, ptMin)
                && AllowCalPoints(wallData, ptMin))
            {
                //获取端点部分构造边缘构件

                TypesBaseBZ typeOneBZ = TypeOneBZ.GetTypeOneBZ(_curView, 
                    new List<LinkElemData_BZ>() { wallData },2);

                BZCalParaBaseData calParaBaseData =
                    new BZCalParaBaseData()
                {
                    DistributionSteelSpace = CalDataManager.SWall001001.int_Num3,
                    ShadeRegionMergeDis = CalDataManager.SWall001001.int_Num3,
                    BZDataBase = boundaryWallData,
                    IsConstraint = JudgeIsConstraint(ptMin, _levelElevations,
                        wallList, CalDataManager.SWallProject),
                    PtBZ = ptMin,
                    LstOpeningData = wallData.lstAllOpeningData
                };

                typeOneBZ.LstTypesBZData[0].CalTypesBZ(calParaBaseData);
                lstTypesBaseBZ.Add(typeOneBZ);
            }

            if (!ExistBZ(wallData, lstTypesBaseBZ, ptMax)
                && AllowCalPoints(wallData, ptMax))
            {
                //获取端点部分构造边缘构件
                TypesBaseBZ typeOneBZ1 =
                    TypeOneBZ.GetTypeOneBZ(_curView, new List<LinkElemData_BZ>() { wallData }, 2);

                BZCalParaBaseData calParaBaseData1 =
                    new BZCalParaBaseData()
                {
                    DistributionSteelSpace = CalDataManager.SWall001001.int_Num3,
                    ShadeRegionMergeDis = CalDataManager.SWall001001.int_Num3,
                    BZDataBase = boundaryWallData,
                    IsConstraint = JudgeIsConstraint(ptMax, _levelElevations,
                        wallList, CalDataManager.SWallProject),
                    PtBZ = ptMax,
                    LstOpeningData = wallData.lstAllOpeningData
                };

                typeOneBZ1.LstTypesBZData[0].CalTypesBZ(calParaBaseData1);
                lstTypesBaseBZ.Add(typeOneBZ1);
            }

        }
        #endregion
        #region Helper
        /// <summary>
        /// 获取墙体计算数据（最小抗震等级、最大轴压比）
        /// </summary>
        /// <param name="walls"></param>
        /// <param name="project"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private WallCalData GetBoundaryWallData(List<Wall> walls, CSimWallProject project)
        {
            // Combines the per-wall values that CalDataManager returns for the given walls.
            List<WallCalData> wallDatas = CalDataManager.CalWallValues(_levelElevations, walls, project);
            // Starting at Nfw 10 and ZhouYaBi 0 means an empty result returns exactly these
            // values.
            WallCalData boundaryWallData = new WallCalData() { Nfw = 10d, ZhouYaBi = 0d };
            foreach (WallCalData item in wallDatas)
            {
                // Keeps the smallest Nfw and the largest ZhouYaBi. For example, walls with Nfw 2
                // and 3 and ZhouYaBi 0.2 and 0.35 give Nfw 2 and ZhouYaBi 0.35.
                boundaryWallData.Nfw = MathUtility.LessThan(boundaryWallData.Nfw, item.Nfw)
                    ? boundaryWallData.Nfw : item.Nfw;
                boundaryWallData.ZhouYaBi = MathUtility.LessThan(boundaryWallData.ZhouYaBi, item.ZhouYaBi)
                    ? item.ZhouYaBi : boundaryWallData.ZhouYaBi;
            }
            return boundaryWallData;
        }

        /// <summary>
        /// 判断交点是否在约束范围内
        /// </summary>
        /// <param name="pt"></param>
        /// <param name="levelElevations"></param>
        /// <param name="walls"></param>
        /// <param name="project"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool JudgeIsConstraint(XYZ pt, List<double> levelElevations,
            List<Wall> walls, CSimWallProject project)
        {
            // Checks run in order and stop at the first decision. First, a point within 500 mm (in
            // view projection) of any YBZPtList point is constrained. Next, a floor without
            // YBZFloor is not. Then the boo_Num12 flag forces true. Finally, the per-wall values
            // at the lowest level are tested.
            XYZ pt1 = CommonMethod.XYZUtils.GetProjectPt2View(pt, _curView);

            // Revit measures length in feet internally, so 500 mm is converted before it is
            // compared with DistanceTo.
            double threshold = UnitUtility.MMToFeet(500);
            foreach (var item in _wallPlotFloorInfo.YBZPtList)
            {
                XYZ pt2 = CommonMethod.XYZUtils.GetProjectPt2View(item, _curView);
                if (MathUtility.Lessthan_Or_Equal(pt2.DistanceTo(pt1), threshold))
                {
                    return true;
                }
            }
            if (!_wallPlotFloorInfo.YBZFloor)
            {
                return false;
            }
            if (CalDataManager.SWall001001.boo_Num12)
            {
                return true;
            }

            // Min throws an InvalidOperationException if the elevation list is empty.
            double easrlyLevelElevation = levelElevations.Min();
            
            BZNumberManager bZNumberManager = new BZNumberManager(_commandData, _doc);
            List<WallCalData> wallDatas = 
                CalDataManager.CalWallValuesByDefineLevel(easrlyLevelElevation,
                walls, project);
            
            // The first wall that meets its rule makes the result true. For example, Nfw 1 with
            // SDIntensity 8 and ZhouYaBi 0.25 passes because 0.2 <= 0.25, while 0.15 does not.
            // With Nfw 1 and any other intensity, the wall is never accepted.
            foreach (var item in wallDatas)
            {
                if (item.Nfw == 1)
                {
                    if (CalDataManager.SDIntensity == 9)
                    {
                        if (MathUtility.Lessthan_Or_Equal(0.1, item.ZhouYaBi))
                            return true;
                    }
                    else if (CalDataManager.SDIntensity == 6
                        || CalDataManager.SDIntensity == 7
                        || CalDataManager.SDIntensity == 8
                        )
                    {
                        if (MathUtility.Lessthan_Or_Equal(0.2, item.ZhouYaBi))
                            return true;
                    }
                }
                else
                {

                    // Any Nfw other than 1 uses the 0.3 threshold, whatever the intensity.
                    if (MathUtility.Lessthan_Or_Equal(0.3, item.ZhouYaBi))
                        return true;
                }
            }
            return false;
        }

        /// <summary>
        /// 判断是否剪切柱是小柱子
        /// </summary>
        /// <param name="columnData"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool IsSmallColumn(LinkColumnData_BZ columnData)
        {
            // Returns false as soon as an intersecting wall's type width exceeds the column's
            // Width or Depth. A column that meets no walls returns true.
            List<ElementId> lstIntersect = GetIntersectElems(columnData.CurElem);
            foreach (ElementId elemId in lstIntersect)
            {
                Element element = _doc.GetElement(elemId);
                if (element is Wall)
                {
                    // For example, a 150 x 600 column meeting a 200-thick wall returns false,
                    // while a 300 x 600 column passes that wall.
                    double wallWidth = (element as Wall).WallType.
                        GetParameter(BuiltInParameter.WALL_ATTR_WIDTH_PARAM).AsDouble();
                    //判断是否小柱子
                    if (MathUtility.LessThan(columnData.Width, wallWidth)
                        || MathUtility.LessThan(columnData.Depth, wallWidth))
                        return false;
                }
            }
            return true;
        }

        /// <summary>
        /// 获取剪切碰撞元素
        /// </summary>
        /// <param name="elem"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private List<ElementId> GetIntersectElems(Element elem)
        {
            //剪切构件
            FilteredElementCollector otherCollector = new FilteredElementCollector(_doc);
            // Collects elements whose solids intersect this one, then adds the elements joined to
            // it. The two sources are concatenated without removing repeats, so an id can appear
            // twice.
            ElementIntersectsElementFilter ptInsFilter = new ElementIntersectsElementFilter(elem);
            List<ElementId> lstIntersectId =
                otherCollector.WherePasses(ptInsFilter).ToElementIds().ToList();
            //联接部分
            List<ElementId> lstIdsF =
                JoinGeometryUtils.GetJoinedElements(_doc, elem).ToList();
            lstIntersectId.AddRange(lstIdsF);

            // For walls, other walls whose bounding box overlaps this wall's box in the current
            // view are added too. They must share the base constraint and pass ExistWallData. This
            // picks up stacked or adjacent walls that are not joined in Revit.
            if (elem is Wall)
            {
                #region 首先找墙的上下分区
                ElementSolidManager.GetUpNormalSection(elem, 0);
                BoundingBoxXYZ bbox = elem.get_BoundingBox(_curView);
                BoundingBoxIntersectsFilter femaleFilter =
                    new BoundingBoxIntersectsFilter(new Outline(bbox.Min, bbox.Max));
                List<Element> siblingElmes =
                    new FilteredElementCollector(_doc)
                    .OfClass(typeof(Wall))
                    .WherePasses(femaleFilter)
                    .ToList();
                // Holds the element id of the wall's base constraint. Candidate walls must have
                // the same id.
                ElementId wallTypeGuidId = elem
                    .GetParameter(BuiltInParameter.WALL_BASE_CONSTRAINT).AsElementId();
                foreach (Element item in siblingElmes)
                {
                    // The Contains check stops a sibling that was already found by the solid or
                    // join search from being added again. The id check skips the wall itself.
                    if (!lstIntersectId.Contains(item.Id)
                        && item.Id.IntegerValue != elem.Id.IntegerValue)
                    {
                        ElementId coordinContact2 = (item as Wall)
                        .GetParameter(BuiltInParameter.WALL_BASE_CONSTRAINT).
                        AsElementId();
                        if (!wallTypeGuidId.IntegerValue.
                            Equals(coordinContact2.IntegerValue))
                            continue;
                        //判断是否共线
                        if (ExistWallData(item as Wall, elem as Wall))
                            lstIntersectId.Add(item.Id);
                    }
                }
                #endregion
            }
            return lstIntersectId;
        }

        /// <summary>
        /// 判断墙体是否有交集碰撞
        /// </summary>
        /// <param name="firstWall"></param>
        /// <param name="secondWall"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool ExistWallData(Wall firstWall, Wall secondWall)
        {
            // Two walls count as touching if their location curves intersect. Otherwise they count
            // as touching if the distance between the lines is below half the sum of their type
            // widths.
            Curve curve_1 = (firstWall.Location as LocationCurve).Curve;
            Curve curve_2 = (secondWall.Location as LocationCurve).Curve;
            IntersectionResultArray dicPoint = null;
            curve_1.Intersect(curve_2, out dicPoint);
            if (dicPoint != null && dicPoint.Size != 0)
                return true;
            else
            {
                double widthFirst = firstWall.WallType.GetParameter(BuiltInParameter.
                    WALL_ATTR_WIDTH_PARAM).AsDouble();
                double widthSecond = secondWall.WallType.GetParameter(BuiltInParameter.
                    WALL_ATTR_WIDTH_PARAM).AsDouble();
                if (MathUtility.LessThan(CurveUtils.GetMinDis(curve_2 as Line, curve_1 as Line), (widthFirst + widthSecond) / 2))
                    return true;
                else
                    return false;
            }
        }

        /// <summary>
        /// 判断曲线集合是否交集
        /// </summary>
        /// <param name="lstFirst"></param>
        /// <param name="lstSecond"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool ExistCurve(List<Curve> lstFirst, List<Curve> lstSecond)
        {
            // Returns true on the first pair of curves whose Intersect result holds at least one
            // entry. Empty lists return false.
            foreach (Curve curve in lstFirst)
            {
                foreach (Curve secondCurve in lstSecond)
                {
                    IntersectionResultArray dicPoint = null;
                    curve.Intersect(secondCurve, out dicPoint);
                    if (dicPoint != null && dicPoint.Size != 0)
                        return true;
                }
            }
            return false;
        }

        /// <summary>
        /// 是否是短柱
        /// </summary>
        /// <param name="wallData"></param>
        /// <param name="lstIntersectId"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool IsShortColumn(LinkWallData_BZ wallData, List<ElementId> lstIntersectId)
        {
            // True when the wall is at least 400 mm thick and no longer than four times its
            // thickness. For example, 400 thick and 1500 long passes because 1500 <= 1600.
            if (MathUtility.Lessthan_Or_Equal(UnitUtility.MMToFeet(400), wallData.Thick, 1e-4)
                && MathUtility.Lessthan_Or_Equal(wallData.CalLength, wallData.Thick * 4, 1e-4))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// 获取墙的相连构件（墙、柱、梁）
        /// </summary>
        /// <param name="wallData"></param>
        /// <param name="lstIntersect"></param>
        /// <param name="linkData"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void GetLinkWallData_BZ(ref LinkWallData_BZ wallData, List<ElementId> lstIntersect,
            LinkElemsData_BZByView linkData)
        {
            // Only elements that are also in this view's wall, column or beam lists are linked.
            // Each match goes into its typed list and into LstConnectElemData, and that combined
            // list decides which branch GetTypesBZData takes. Columns are recognised by the
            // structural column category and beams by the structural framing category.
            foreach (ElementId elemId in lstIntersect)
            {
                Element element = _doc.GetElement(elemId);
                if (element is Wall)
                {
                    LinkWallData_BZ linkWall = linkData.LstLinkWallData_BZ.Cast<LinkWallData_BZ>()
                        .Where(x => x.CurElem.Id.IntegerValue == elemId.IntegerValue).FirstOrNull();
                    // The wall's own element is excluded by comparing UniqueId, because the
                    // intersection search can return the wall itself.
                    if (linkWall != null && !wallData.StrCurElem_Guid.Equals(element.UniqueId))
                    {
                        wallData.LstConnectWallData.Add(linkWall);
                        wallData.LstConnectElemData.Add(linkWall);
                    }
                }
                else if (element.Category.Id.IntegerValue == (int)BuiltInCategory.OST_StructuralColumns)
                {
                    LinkColumnData_BZ linkColumn = linkData.LstLinkColumnData_BZ.Cast<LinkColumnData_BZ>()
                        .Where(x => x.CurElem.Id.IntegerValue == elemId.IntegerValue).FirstOrNull();
                    if (linkColumn != null)
                    {
                        wallData.LstConnectColumnData.Add(linkColumn);
                        wallData.LstConnectElemData.Add(linkColumn);
                    }
                }
                else if (element.Category.Id.IntegerValue == (int)BuiltInCategory.OST_StructuralFraming)
                {
                    LinkBeamData_BZ linkBeam = linkData.LstLinkBeamData_BZ.Cast<LinkBeamData_BZ>()
                        .Where(x => x.CurElem.Id.IntegerValue == elemId.IntegerValue).FirstOrNull();
                    if (linkBeam != null)
                    {
                        wallData.LstConnectBeamData.Add(linkBeam);
                        wallData.LstConnectElemData.Add(linkBeam);
                    }
                }
            }
        }

        /// <summary>
        /// 获取与柱相连的墙
        /// </summary>
        /// <param name="columnDataLinkage"></param>
        /// <param name="findGMLinkWalls"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private List<LinkWallData_BZ> GetRelatedWallData(LinkColumnData_BZ columnDataLinkage,
            List<LinkWallData_BZ> findGMLinkWalls)
        {
            // Scans every wall in the view and keeps those whose connected columns include this
            // column's element id.
            List<LinkWallData_BZ> lstRelateWallDatas = new List<LinkWallData_BZ>();
            foreach (var item in findGMLinkWalls)
            {
                if ((item.LstConnectColumnData.Cast<LinkColumnData_BZ>().Where(x => x.CurElem.Id.IntegerValue ==
                    columnDataLinkage.CurElem.Id.IntegerValue)).FirstOrNull() != null)
                    lstRelateWallDatas.Add(item);
            }

            return lstRelateWallDatas;
        }

        /// <summary>
        /// 获取墙对应数据
        /// </summary>
        /// <param name="linkWallDatas"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private List<Wall> GetWalls(List<LinkWallData_BZ> linkWallDatas)
        {
            // A null input returns null, while an empty input returns an empty list.
            if (linkWallDatas == null) return null;
            List<Wall> walls = new List<Wall>();
            foreach (LinkWallData_BZ item in linkWallDatas)
            {
                walls.Add(item.CurElem as Wall);
            }
            return walls;
        }

        /// <summary>
        /// 判断边缘构件是否已存在
        /// </summary>
        /// <param name="lstBZBases"></param>
        /// <param name="wallData"></param>
        /// <param name="curWallData"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool ExistBZ(List<TypesBaseBZ> lstBZBases,
            LinkWallData_BZ wallData, LinkElemData_BZ curWallData)
        {
            // The test depends on the kind of element. For a wall, the point where the two paths
            // cross is checked. For a beam, the joint point is checked, along with nearby
            // coverage. For a column, existing column members are checked. Any other kind returns
            // false.
            if (curWallData is LinkWallData_BZ)
            {
                LinkWallData_BZ curWall = curWallData as LinkWallData_BZ;
                IntersectionResultArray dicPoint = null;
                wallData.WallPath.Intersect(curWall.WallPath, out dicPoint);
                if (dicPoint != null && dicPoint.Size != 0)
                {
                    // Only the first intersection point is tested. Paths that do not cross fall
                    // through to false.
                    if (ExistBZ(wallData, lstBZBases, dicPoint[0].XYZPoint))
                        return true;
                }
            }
            else if (curWallData is LinkBeamData_BZ)
            {
                XYZ pt = GetXYZ(wallData, curWallData as LinkBeamData_BZ);
                if (pt == null) return false;
                if (ExistBZ(wallData, lstBZBases, pt))
                    return true;
                double width = (curWallData as LinkBeamData_BZ).Width;

                // If no member sits exactly at the beam point, the beam width is used to see
                // whether a nearby member already reaches over the point or can be stretched to
                // cover it.
                if (PtNearByInBZ(wallData, lstBZBases, pt, width))
                    return true;
            }
            else if (curWallData is LinkColumnData_BZ)
            {
                // Only TypeColumnBZ entries are searched. A match on the column's element id in
                // any sub-entry's element data means the column was already built.
                foreach (TypesBaseBZ lstBZBase in lstBZBases)
                {
                    foreach (TypesBaseBZ tYBase in lstBZBase.LstTypesBZData)
                    {
                        if (lstBZBase is TypeColumnBZ)
                        {
                            if ((tYBase.LstElemData.Cast<LinkElemData_BZ>().Where(x => x.CurElem.Id.IntegerValue ==
                                curWallData.CurElem.Id.IntegerValue)).FirstOrNull() != null)
                            {
                                return true;
                            }
                        }
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// A point inside one of the wall's columns counts as covered. Otherwise any non-column
        /// sub-entry whose BZPtLoc lies within 0.17 internal units (feet) of the point counts as
        /// covered.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool ExistBZ(LinkWallData_BZ wallData,
            List<TypesBaseBZ> lstBZ, XYZ pt)
        {
            if (wallData.IsPtInColumn(pt)) return true;
            foreach (TypesBaseBZ lstBZBase in lstBZ)
            {
                foreach (TypesBaseBZ bZBase in lstBZBase.LstTypesBZData)
                {
                    if (!(bZBase is TypeColumnBZ))
                    {
                        if (MathUtility.IsEqual(bZBase.BZPtLoc.DistanceTo(pt), 0, 0.17))
                        {
                            return true;
                        }
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// 如果邻近点附近已经有构造边缘构件，判断不需要
        /// </summary>
        /// <param name="wallData"></param>
        /// <param name="lstBZ"></param>
        /// <param name="pt"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool PtNearByInBZ(LinkWallData_BZ wallData,
            List<TypesBaseBZ> lstBZ,
            XYZ pt, double dW)
        {
            // Looks at non-column members on the same wall that have a shade-region leg pointing
            // toward the point. A leg long enough to reach half a beam width past the point covers
            // it. A leg that falls short by no more than one width is lengthened in place,
            // provided the new end stays on the wall path. So this check can change existing
            // member data.
            if (wallData.IsPtInColumn(pt)) return true;
            foreach (TypesBaseBZ lstBZBase in lstBZ)
            {
                foreach (TypesBaseBZ bZBase in lstBZBase.LstTypesBZData)
                {
                    if (!(bZBase is TypeColumnBZ))
                    {
                        foreach (var item in bZBase.LstElemData)
                        {
                            // Members are matched to the wall by GUID, so legs that belong to
                            // other walls are ignored.
                            if (item.StrCurElem_Guid != wallData.StrCurElem_Guid)
                                continue;
                            XYZ vDir = (pt - bZBase.BZPtLoc).Normalize();
                            double workingDis = bZBase.BZPtLoc.DistanceTo(pt);
                            foreach (var item1 in bZBase.LstShadeRegionBZZhiChangData)
                            {
                                // A leg counts only when its unit direction is within 0.01 of the
                                // direction from the member location to the point.
                                if (vDir.DistanceTo(item1.VeZhiChang) < 0.01)
                                {
                                    Double offWidth = item1.LengthZhiChang - workingDis;
                                    // For example, LengthZhiChang 1.0, distance 1.2 and dW 0.8
                                    // give offWidth -0.2. That is below 0.4 but not below -0.8, so
                                    // the target 1.2 + 0.4 = 1.6 is tested on the wall path.
                                    if (MathUtility.Greaterthan_Or_Equal(offWidth, 0.5 * dW, 0.05))
                                    {
                                        return true;
                                    }
                                    else if (!(offWidth < -(dW)))
                                    {
                                        XYZ centerPt = bZBase.BZPtLoc + vDir * (workingDis + 0.5 * dW);
                                        if (CommonMethod.CurveUtils.PointInCurves.IsPointOnCurve(wallData.WallPath, centerPt, 0.05))
                                        {
                                            // The existing leg is extended to end half a beam
                                            // width past the point, and that counts as coverage.
                                            item1.LengthZhiChang = workingDis + 0.5d * dW;
                                            return true;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// 是否连梁
        /// </summary>
        /// <param name="curBeam"></param>
        /// <param name="wallData"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool IsBridgeBeam(LinkBeamData_BZ curBeam, LinkWallData_BZ wallData)
        {
            // A beam is rejected if its height or width in millimetres is below the configured
            // limits int_Num4 and int_BeamWidth. Both comparisons use a 1e-2 tolerance.
            if (MathUtility.LessThan(UnitUtility.FeetToMM(curBeam.Height), CalDataManager.SWall001001.int_Num4, 1e-2)
                || MathUtility.LessThan(UnitUtility.FeetToMM(curBeam.Width), CalDataManager.SWall001001.int_BeamWidth, 1e-2))
                return false;
            XYZ pt = GetXYZ(wallData, curBeam);
            if (pt == null) return false;
            //判断开洞是否在暗梁经过的位置
            XYZ ptMin = pt + (wallData.WallPath as Line).Direction * curBeam.Width / 2;
            XYZ ptMax = pt + (wallData.WallPath as Line).Direction.Negate() * curBeam.Width / 2;
            foreach (var item in wallData.LstLinkOpeningData_BZ)
            {
                int ln0 = CommonMethod.XYZUtils.GetPtAtOtherPtLoc(item.PtMin,
                    ptMin, (wallData.WallPath as Line).Direction, 0.001);
                int ln1 = CommonMethod.XYZUtils.GetPtAtOtherPtLoc(item.PtMax,
                    ptMin, (wallData.WallPath as Line).Direction, 0.001);
                // For every opening, GetPtAtOtherPtLoc must give both opening ends the same
                // non-zero result relative to ptMin, and likewise relative to ptMax. Otherwise the
                // beam is rejected.
                if (ln0 == 0 || ln1 == 0 || ln1 != ln0)
                    return false;
                int ln2 = CommonMethod.XYZUtils.GetPtAtOtherPtLoc(item.PtMin,
                    ptMax, (wallData.WallPath as Line).Direction, 0.001);
                int ln3 = CommonMethod.XYZUtils.GetPtAtOtherPtLoc(item.PtMax,
                    ptMax, (wallData.WallPath as Line).Direction, 0.001);
                if (ln2 == 0 || ln3 == 0 || ln2 != ln3)
                    return false;
            }
            // A wall with no openings accepts any beam that passes the size checks.
            return true;
        }

        /// <summary>
        /// 墙梁交线
        /// </summary>
        /// <param name="curBeam"></param>
        /// <param name="wallData"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private XYZ GetXYZ(LinkWallData_BZ wallData, LinkBeamData_BZ curBeam)
        {
            // The beam path is moved vertically so that its start matches the wall path start
            // height, and then it is intersected with the wall path in that shared plane. The
            // first intersection point is returned.
            Curve curLinkWallDataProject = CommonMethod.CurveUtils.OffsetCurve.
                TransformCv(curBeam.BeamPath,
                wallData.WallPath.GetEndPoint(0).Z
                - curBeam.BeamPath.GetEndPoint(0).Z, XYZ.BasisZ);
            IntersectionResultArray dicPt = null;
            curLinkWallDataProject.Intersect(wallData.WallPath, out dicPt);

            // When the paths do not meet, the wall end nearest to either beam end is returned
            // instead. The fallback distances use the beam's original, unshifted ends, so any
            // height difference adds to each distance.
            if (dicPt == null || dicPt.Size == 0)
            {
                XYZ wallPtmin = wallData.WallPath.GetEndPoint(0);
                XYZ wallPtmax = wallData.WallPath.GetEndPoint(1);
                XYZ curPtmin = curBeam.BeamPath.GetEndPoint(0);
                XYZ curPtmax = curBeam.BeamPath.GetEndPoint(1);
                double len1 = wallPtmin.DistanceTo(curPtmin);
                double len2 = wallPtmin.DistanceTo(curPtmax);
                double minWallLen = (MathUtility.LessThan(len2, len1) ? len2 : len1);
                double len3 = wallPtmax.DistanceTo(curPtmin);
                double len4 = wallPtmax.DistanceTo(curPtmax);
                double minWallLen1 = (MathUtility.LessThan(len3, len4) ? len3 : len4);
                // A tie goes to the wall end point. For example, for a wall from (0,0) to (10,0)
                // and a beam from (9,3) to (9,8), the start is about 9.49 away and the end about
                // 3.16 away, so the end is returned.
                if (MathUtility.LessThan(minWallLen, minWallLen1))
                {
                    return wallPtmin;
                }
                return wallPtmax;
            }
            return dicPt[0].XYZPoint;
        }
        #endregion
    }
}
