/*
 * Draws reinforcement range strips along walls in a plan view, based on reinforcement data stored
 * in the document. CreateRegion first deletes the strips already in the view. It then takes the
 * view's walls on one level and the stored data group for that view, and gathers, for each wall,
 * the records that apply to it. GetRegionPt walks from the wall start to its end along the wall
 * direction, jumping from one group's extent to the next and skipping points that fall inside
 * columns. CreateRegionLine turns the resulting points into strips two at a time, except for walls
 * whose points all fall inside a filled region that was passed in.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using CommonBase;
using CommonMethod;
using CurveUtils = CommonMethod.CurveUtils;
using WelviVio.Revit;
using HYCodeBase.Math;
using HYRevitCode.XYZUtility;
using WallDesign.WallBZ;
using WallDesign.WallBZ.LinkElem;
using WallDesign.WallBZ.TypesBZ;

namespace WallDesign.WallCreateRebar
{
    /// <summary>
    /// 创建当前视图中遮挡条件
    /// </summary>
    public class CreateWallRegion
    {
        /// <summary>
        /// Strip family symbol, loaded when the first strip is created and reused for later walls
        /// and views handled by the same instance.
        /// </summary>
        private FamilySymbol FSym_Tiao;

        /// <summary>
        /// 创建指定视图的遮挡区域
        /// </summary>
        /// <param name="view">指定视图</param>
        /// <param name="levelId">标高ID</param>
        /// <param name="lstFilledRegion">已创建的遮挡区域</param>
        /// <returns></returns>
        public List<Element> CreateRegion(View view, ElementId levelId, List<FilledRegion> lstFilledRegion)
        {
            // Deleting first means a second call for the same view replaces its strips instead of
            // duplicating them.
            RemoveAllRegionLine(view);

            List<Wall> walls = GetAllWallsInCurView(view, levelId);     //获取当前视图中指定标高的墙

            List<TypesBaseBZ> lstBaseTypes = GetExistBZData(view);      //获取当前视图符合指定墙标高的部分配筋数据

            List<Element> createElements = new List<Element>();

            foreach (Wall wall in walls)
            {
                Dictionary<TypesBaseBZ, List<BZZhiChangData>> fenQi = IsFengQi(wall, lstBaseTypes);     //获取墙与已存在的配筋图之间的遮挡关系

                List<XYZ> lstPt = GetRegionPt(wall, fenQi);
                // A null point list means the wall could not be walked. An empty list means no
                // records apply; it yields no strip even when IsExistRegion returns false.
                if (lstPt != null && !IsExistRegion(lstPt, lstFilledRegion))
                {
                    List<Element> createElement = CreateRegionLine(lstPt, wall, view);
                    if (createElement != null && createElement.Count != 0)
                    {
                        createElements.AddRange(createElement);
                    }
                }
            }

            return createElements;
        }

        /// <summary>
        /// 判断指定范围内是否已存在遮挡区域
        /// </summary>
        /// <returns></returns>
        private bool IsExistRegion(List<XYZ> lstPt, List<FilledRegion> lstFilledRegion)
        {
            // A point counts as outside when PointInPloygon returns -1, and one loop that holds
            // every point is enough. With an empty point list, any valid region with a boundary
            // loop makes this true.
            foreach (FilledRegion filledRegion in lstFilledRegion)
            {
                if (filledRegion != null && filledRegion.IsValidObject)
                {
                    List<CurveLoop> lstCurveLoop = filledRegion.GetBoundaries().ToList();

                    List<List<Curve>> lstCurve = new List<List<Curve>>();

                    foreach (CurveLoop curveLoop in lstCurveLoop)
                    {
                        List<Curve> _curve = CurveUtils.CurveListExchange.LoopToList(curveLoop);
                        lstCurve.Add(_curve);
                    }

                    foreach (List<Curve> curves in lstCurve)
                    {
                        bool flag = true;

                        foreach (XYZ xyz in lstPt)
                        {
                            if (XYZUtilityMethod.PointInPloygon(curves, xyz) == -1)
                            {
                                flag = false;
                                break;
                            }
                        }

                        if (flag) return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// 冲突删除当前视图遮挡线
        /// </summary>
        /// <param name="view"></param>
        private void RemoveAllRegionLine(View view)
        {
            // Only detail component instances of the 标小说明图 family in this view are deleted; all
            // other detail components stay.
            List<Element> tiao = new FilteredElementCollector(view.Document, view.Id).OfClass(typeof(FamilyInstance)).OfCategory(BuiltInCategory.OST_DetailComponents).ToList();
            List<ElementId> lst_tiao_id = new List<ElementId>();
            foreach (Element item in tiao)
            {
                FamilyInstance fIns = item as FamilyInstance;
                if (fIns != null && fIns.Symbol.FamilyName.Equals("标小说明图"))
                {
                    lst_tiao_id.Add(item.Id);
                }
            }
            ElementOperatorUtils.DeleteElements(view.Document, lst_tiao_id);
        }

        /// <summary>
        /// 获取当前视图中指定标高的墙
        /// </summary>
        /// <returns></returns>
        private List<Wall> GetAllWallsInCurView(View view, ElementId levelId)
        {
            PreBZDataManager manager = new PreBZDataManager(view.Document);

            return manager.PreWallByCurView(levelId);
        }

        /// <summary>
        /// 读取储存在指定视图中的配筋数据
        /// </summary>
        private List<TypesBaseBZ> GetExistBZData(View view)
        {
            List<List<TypesBaseBZ>> lstBaseBzData = null;

            // A group is matched to the view through the view guid of its first entry. The first
            // match is returned, and null when nothing is stored or no group belongs to this view.
            TypesBZXDataManager.ReadXData(view.Document, ref lstBaseBzData);

            if (lstBaseBzData == null || lstBaseBzData.Count == 0) return null;

            foreach (List<TypesBaseBZ> _list in lstBaseBzData)
            {
                if (_list != null && _list.Count != 0 && GetViewGuid(_list[0]).Equals(view.UniqueId))
                {
                    return _list;
                }
            }

            return null;
        }

        /// <summary>
        /// Follows the first child at each level down to a leaf and returns that leaf's view guid,
        /// so a nested group is identified by its deepest first entry.
        /// </summary>
        private string GetViewGuid(TypesBaseBZ baseBZ)
        {
            if (baseBZ.LstTypesBZData != null && baseBZ.LstTypesBZData.Count != 0)
            {
                return GetViewGuid(baseBZ.LstTypesBZData[0]);
            }
            return baseBZ.StrViewGuid;
        }

        /// <summary>
        /// 获取遮挡ResultList
        /// </summary>
        /// <returns></returns>
        private Dictionary<TypesBaseBZ, List<BZZhiChangData>> IsFengQi(Wall wall, List<TypesBaseBZ> lstBaseTypes)
        {
            Dictionary<TypesBaseBZ, List<BZZhiChangData>> resultList = new Dictionary<TypesBaseBZ, List<BZZhiChangData>>();

            // With no stored data for the view the map stays empty, so GetRegionPt finds no
            // extents and the wall gets no strip.
            if (lstBaseTypes == null) return resultList;

            foreach (TypesBaseBZ item in lstBaseTypes)
            {
                List<BZZhiChangData> zhiChanglist = new List<BZZhiChangData>();

                GetAllZhiChangList(wall, item, ref zhiChanglist);

                if (zhiChanglist != null && zhiChanglist.Count != 0)
                {
                    // Only types with at least one matching record become keys, so every list in
                    // the map is non-empty.
                    resultList.Add(item, zhiChanglist);
                }
            }
            return resultList;
        }

        /// <summary>
        /// 凸块内部设置遮挡有
        /// </summary>
        private void GetAllZhiChangList(Wall wall, TypesBaseBZ baseBZ, ref List<BZZhiChangData> zhiChanglist)
        {
            // Children are searched before the type's own records, depth first, and all matches go
            // into the one list, so a nested type's records count under the top-level key.
            if (baseBZ != null && baseBZ.LstTypesBZData != null && baseBZ.LstTypesBZData.Count != 0)
            {
                foreach (TypesBaseBZ _type in baseBZ.LstTypesBZData)
                {
                    GetAllZhiChangList(wall, _type, ref zhiChanglist);
                }

            }
            if (baseBZ.LstShadeRegionBZZhiChangData == null || baseBZ.LstShadeRegionBZZhiChangData.Count == 0) return;
            
            foreach (BZZhiChangData _data in baseBZ.LstShadeRegionBZZhiChangData)
            {
                // A record applies when it belongs to this wall by UniqueId, its relation is
                // neither IsInclude nor IsInclude_Intersect, and its length exceeds 0.1 in Revit
                // internal units (feet).
                if (wall.UniqueId.Equals(_data.CurWallData.StrCurElem_Guid) &&
                    _data.ZhiChangRelation != EnumZhiChangRelation.IsInclude &&
                    _data.ZhiChangRelation != EnumZhiChangRelation.IsInclude_Intersect &&
                    _data.LengthZhiChang > 0.1)
                {
                    zhiChanglist.Add(_data);
                }
            }

        }

        /// <summary>
        /// 计算当前遮挡范围
        /// </summary>
        /// <returns></returns>
        private List<XYZ> GetRegionPt(Wall wall, Dictionary<TypesBaseBZ, List<BZZhiChangData>> Dic)
        {
            try
            {
                // If the wall's location is not a straight line, the cast yields null and the next
                // line throws. The catch then returns null, and the wall is skipped.
                Curve modelCurve = (wall.Location as LocationCurve).Curve;
                XYZ v = (modelCurve as Line).Direction;

                XYZ _start = modelCurve.GetEndPoint(0);
                XYZ _end = modelCurve.GetEndPoint(1);

                List<XYZ> _pt = new List<XYZ>();

                // Case one: the wall start already lies on a group's extent, so the walk starts
                // from that extent's far end. Case two: otherwise the nearest group ahead of the
                // start is taken, and the start and that group's near end are recorded unless
                // either lies in a column.
                List<BZZhiChangData> _liTemp = GetBZZhiChangDataByReferXYZ(_start, v, Dic);

                Line _line_Return = null;

                if (_liTemp == null)
                {
                    _liTemp = GetBZZhiChangData(Dic, _start, v);
                    _line_Return = CreateLine(_liTemp, v);

                    if (_line_Return != null)
                    {
                        if (!IsExistComumn(_start, Dic)) _pt.Add(_start);
                        if (!IsExistComumn(_line_Return.GetEndPoint(0), Dic)) _pt.Add(_line_Return.GetEndPoint(0));
                    }
                }
                else
                {
                    _line_Return = CreateLine(_liTemp, v);
                    _pt.Add(_line_Return.GetEndPoint(1));
                }

                // Each pass moves from the current extent's far end to the nearest group beyond
                // it. The collected points are later read as consecutive pairs by
                // CreateRegionLine.
                while (_line_Return != null)
                {
                    List<BZZhiChangData> _lstBZZhiChangData = GetBZZhiChangData(Dic, _line_Return.GetEndPoint(1), v);

                    if (_lstBZZhiChangData == null)
                    {
                        // When no group lies further on, the walk closes at the wall end. If the
                        // last point already equals the end, that point is removed instead of the
                        // end being added a second time.
                        if (_pt != null && _pt.Count > 0 && XYZUtilityMethod.IsEqual(_pt[_pt.Count - 1], _end))
                        {
                            _pt.RemoveAt(_pt.Count - 1);
                        }
                        else
                        {
                            _pt.Add(_end);
                        }
                        break;
                    }

                    _line_Return = CreateLine(_lstBZZhiChangData, v);

                    // If the wall end falls within the next group's extent, only that extent's
                    // near end is added and the walk stops.
                    if (IsExist(_end, _lstBZZhiChangData, v) && !IsExistComumn(_line_Return.GetEndPoint(0), Dic))
                    {
                        _pt.Add(_line_Return.GetEndPoint(0));
                        break;
                    }

                    if (!IsExistComumn(_line_Return.GetEndPoint(0), Dic)) _pt.Add(_line_Return.GetEndPoint(0));
                    if (!IsExistComumn(_line_Return.GetEndPoint(1), Dic)) _pt.Add(_line_Return.GetEndPoint(1));
                }

                return _pt;
            }
            catch (System.Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// 是否存在墙垛
        /// </summary>
        /// <param name="xyz"></param>
        /// <returns></returns>
        private bool IsExistComumn(XYZ xyz, Dictionary<TypesBaseBZ, List<BZZhiChangData>> Dic)
        {
            // Only column-type keys are checked. A point counts as inside a column when any column
            // element they hold contains it, and such points are not recorded.
            foreach (KeyValuePair<TypesBaseBZ, List<BZZhiChangData>> _pair in Dic)
            {
                if (_pair.Key is TypeColumnBZ && WhenExistNext(_pair.Key as TypeColumnBZ, xyz))
                {
                    return true;
                }
            }
            return false;
        }

        private bool WhenExistNext(TypeColumnBZ typeColumnBZ, XYZ xyz)
        {
            // A column type without its own element data is treated as a container, and its
            // column-type children are searched recursively.
            if (typeColumnBZ.LstElemData == null || typeColumnBZ.LstElemData.Count == 0)
            {
                foreach (TypesBaseBZ _next in typeColumnBZ.LstTypesBZData)
                {
                    if (_next is TypeColumnBZ && WhenExistNext(_next as TypeColumnBZ, xyz))
                    {
                        return true;
                    }
                }
            }

            if (typeColumnBZ.LstElemData == null) return false;

            foreach (LinkElemData_BZ _element in typeColumnBZ.LstElemData)
            {
                if (_element is LinkColumnData_BZ && (_element as LinkColumnData_BZ).IsPtInElem(xyz))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// 得到该点过后最近的配筋遮挡范围
        /// </summary>
        /// <param name="xyz">基点</param>
        /// <param name="direction">方向</param>
        /// <param name="Dic"></param>
        /// <returns></returns>
        private List<BZZhiChangData> GetBZZhiChangData(Dictionary<TypesBaseBZ, List<BZZhiChangData>> Dic, XYZ xyz, XYZ direction)
        {
            List<BZZhiChangData> lst = null;
            double MinDis = double.MaxValue;

            foreach (KeyValuePair<TypesBaseBZ, List<BZZhiChangData>> item in Dic)
            {
                double dis = double.MaxValue;

                foreach (BZZhiChangData _data in item.Value)
                {
                    // Each record spans from BZPoint along VeZhiChang for a distance of
                    // LengthZhiChang.
                    XYZ ptEnd = _data.BZPoint + (_data.VeZhiChang * _data.LengthZhiChang);

                    int flag1 = CommonMethod.XYZUtils.GetPtAtOtherPtLoc(_data.BZPoint, xyz, direction, 0.001);
                    int flag2 = CommonMethod.XYZUtils.GetPtAtOtherPtLoc(ptEnd, xyz, direction, 0.001);

                    // A record counts when either of its ends gets flag 1 from GetPtAtOtherPtLoc
                    // relative to the point and direction. Its distance is the smaller projected
                    // distance of its two ends, and the group with the smallest such distance
                    // wins; null is returned when no record in any group counts.
                    if (flag1 == 1 || flag2 == 1)
                    {
                        double one = CommonMethod.XYZUtils.GetProjectDis(_data.BZPoint, xyz, direction);
                        double two = CommonMethod.XYZUtils.GetProjectDis(ptEnd, xyz, direction);

                        if (MathUtility.LessThan(one, dis))
                        {
                            dis = one;
                        }

                        if (MathUtility.LessThan(two, dis))
                        {
                            dis = two;
                        }
                    }
                }

                if (MathUtility.LessThan(dis, MinDis))
                {
                    MinDis = dis;
                    lst = item.Value;
                }
            }

            return lst;
        }

        /// <summary>
        /// 通过查找该点是否已经在上一遮挡区域中
        /// </summary>
        /// <param name="xyz"></param>
        /// <returns></returns>
        private List<BZZhiChangData> GetBZZhiChangDataByReferXYZ(XYZ xyz, XYZ v, Dictionary<TypesBaseBZ, List<BZZhiChangData>> Dic)
        {
            foreach (KeyValuePair<TypesBaseBZ, List<BZZhiChangData>> _pair in Dic)
            {
                // Returns the first group, in dictionary order, whose overall extent contains the
                // point within a tolerance of 0.001.
                Line _line = CreateLine(_pair.Value, v);

                if (CommonMethod.XYZUtils.GetPtLocAtLine(xyz, _line, true, 0.001))
                {
                    return _pair.Value;
                }
            }

            return null;
        }

        /// <summary>
        /// 通过筛选的遮挡有，利用XYZ排序法组合一条线
        /// </summary>
        /// <param name="Lst"></param>
        /// <param name="v"></param>
        /// <returns></returns>
        private Line CreateLine(List<BZZhiChangData> Lst, XYZ v)
        {
            if (Lst == null || Lst.Count == 0) return null;

            List<XYZ> xyzList = new List<XYZ>();

            foreach (BZZhiChangData data in Lst)
            {
                xyzList.Add(data.BZPoint);
                xyzList.Add(data.BZPoint + (data.VeZhiChang * data.LengthZhiChang));
            }

            // Example: records running from x=2 to x=4 and from x=3 to x=6 along v give a line
            // from 2 to 6, the whole extent of the group. If the extreme points coincide,
            // Line.CreateBound throws.
            xyzList = CommonMethod.XYZUtils.SortPointsWithVector(xyzList, v);

            return Line.CreateBound(xyzList[0], xyzList[xyzList.Count - 1]);
        }

        /// <summary>
        /// 判断该点是否已经包含在配筋遮挡区域中
        /// </summary>
        /// <param name="xyz"></param>
        /// <param name="Lst"></param>
        /// <param name="v"></param>
        /// <returns></returns>
        private bool IsExist(XYZ xyz, List<BZZhiChangData> Lst, XYZ v)
        {
            Line line = CreateLine(Lst, v);
            return CommonMethod.XYZUtils.GetPtLocAtLine(xyz, line, true, 0.001);
        }

        /// <summary>
        /// 根据计算后的区间点创建遮挡区域
        /// </summary>
        private List<Element> CreateRegionLine(List<XYZ> lstPt, Wall wall, View view)
        {
            List<Element> createLineRegion = new List<Element>();
            try
            {
                if (lstPt == null) return null;

                if (FSym_Tiao == null)
                {
                    string BIMIPath = PubMathMethod.GetBIMIPath();
                    FSym_Tiao = PubMathMethod.LoadFamilySym(view.Document, BIMIPath + PubMathConstant.Family_TiaoBXSMT, "标小说明图", "标小说明图");
                }

                // The wall type's width is written into the strip's text parameter below.
                double width = wall.WallType.GetParameter(BuiltInParameter.WALL_ATTR_WIDTH_PARAM).AsDouble();

                // Points are used in pairs (0,1), (2,3) and so on, and a trailing unpaired point
                // is ignored.
                for (int i = 0; i < lstPt.Count - 1; i += 2)
                {
                    // Both ends are projected onto the view before the line-based detail instance
                    // is placed there.
                    XYZ start = CommonMethod.XYZUtils.GetProjectPt2View(lstPt[i], view);
                    XYZ end = CommonMethod.XYZUtils.GetProjectPt2View(lstPt[i + 1], view);

                    FamilyInstance fIns = view.Document.Create.NewFamilyInstance(Line.CreateBound(start, end), FSym_Tiao, view);
                    // Assumes both parameters exist on the strip family; First throws otherwise,
                    // and the catch below then returns the strips already made for this wall.
                    fIns.GetParameters("视图可见性状态").First().Set("局部加强范围");
                    fIns.GetParameters("文字说明").First().Set(width);

                    createLineRegion.Add(fIns);
                }

                return createLineRegion;
            }
            catch (System.Exception)
            {
                return createLineRegion;
            }
        }
    }
}
