/*
 * Gathers the current document's bearing walls, structural columns and structural framing for a
 * plan view and bundles them per view into LinkElemsData_BZByView for later processing. The
 * constructor collects all levels and sorts them by elevation once. PreData then reads walls and
 * columns on the chosen level, and beams on the next level up, which it finds through that sorted
 * list. Wall data is built first and then enriched in place with wall-hosted openings whose hosts
 * match by UniqueId. The batch overload repeats the single-view path for each view and level pair.
 */
using Autodesk.Revit.DB;
using CommonBase.ReflectionUtils;
using WelviVio.Revit;
using HYCodeBase.Math;
using HYRevitCode.RevitObjectSerializeUtility;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using WallDesign.WallBZ.LinkElem;

namespace WallDesign.WallBZ
{
    /// <summary>
    /// 数据预处理 用于将外部链接的数据预处理
    /// </summary>
    public class PreBZDataManager
    {
        /// <summary>
        /// Document that every collector in this class queries.
        /// </summary>
        Document m_Doc;
        /// <summary>
        /// All levels in ascending elevation order, built once at construction; GetUpLevel walks
        /// this list to find the level above.
        /// </summary>
        List<Level> m_Levels;

        public PreBZDataManager(Document doc)
        {
            m_Doc = doc;
            // Sorting must finish before any PreData call, since GetUpLevel indexes this list.
            m_Levels = GetSortLevels();
        }

        /// <summary>
        /// 根据当前视图获取外建所有实体
        /// </summary>
        /// <param name="view"></param>
        public LinkElemsData_BZByView PreData(View view, ElementId levelId)
        {
            // The cast yields null for an id that is not a level, and each PreDataLink method then
            // returns an empty list.
            Level curLevel = m_Doc.GetElement(levelId) as Level;

            // Beams are filtered by the level above rather than the current one; on the top level
            // upLevel is null and the beam list comes back empty.
            Level upLevel = GetUpLevel(curLevel);

            LinkElemsData_BZByView datas = new LinkElemsData_BZByView();
            datas.LstLinkWallData_BZ = PreDataLinkWallData_BZ(curLevel);
            datas.LstLinkColumnData_BZ = PreDataLinkColDataBZ(curLevel);
            datas.LstLinkBeamData_BZ = PreDataLinkBeamData_BZ(upLevel);
            datas.CurView = view;

            return datas;
        }
        /// <summary>
        /// 获取式意向视图中的墙
        /// </summary>
        /// <param name="levelId"></param>
        /// <returns></returns>
        public List<Wall> PreWallByCurView(ElementId levelId)
        {
            List<Wall> walls = new List<Wall>();
            // Null, -1 and InvalidElementId all mean no level, so an empty list is returned
            // instead of building a level filter.
            if (levelId == null || levelId.IntegerValue == -1 || ElementId.InvalidElementId == levelId)
            {
                return walls;
            }

            ElementLevelFilter levelFilter = new ElementLevelFilter(levelId);
            List<Element> elements = new FilteredElementCollector(m_Doc)
                .OfClass(typeof(Wall)).WherePasses(levelFilter).WhereElementIsNotElementType().ToList();
            if (elements == null || elements.Count == 0)
            {
                return walls;
            }
            foreach (var item in elements)
            {
                if (item is Wall wall)
                {
                    // Only walls flagged as bearing are kept; other walls on the level are
                    // ignored.
                    if (wall.StructuralUsage == Autodesk.Revit.DB.Structure.StructuralWallUsage.Bearing)
                    {
                        walls.Add(wall);
                    }
                }
            }
            return walls;
        }

        /// <summary>
        /// 批量预处理数据 按视图以及标高进行预处理
        /// </summary>
        /// <param name="dicView_levelId"></param>
        public List<LinkElemsData_BZByView> PreData(Dictionary<View, ElementId> dicView_levelId)
        {
            List<LinkElemsData_BZByView> datas = new List<LinkElemsData_BZByView>();

            foreach (var item in dicView_levelId)
            {
                View view = item.Key;
                ElementId levelId = item.Value;

                // The single-view overload always returns an object, so a view whose level does
                // not resolve still contributes an entry with empty lists.
                LinkElemsData_BZByView data = PreData(view, levelId);
                if (data != null)
                {
                    datas.Add(data);
                }
            }
            return datas;
        }
        /// <summary>
        /// 预处理链接文件中的墙数据
        /// </summary>
        private List<LinkWallData_BZ> PreDataLinkWallData_BZ(Level curLevel)
        {
            List<LinkWallData_BZ> datas = new List<LinkWallData_BZ>();

            if (curLevel == null)
            {
                return datas;
            }
            // ElementLevelFilter matches on the element's level, so only walls of the level chosen
            // for the view are taken.
            ElementLevelFilter topLevelFilter = new ElementLevelFilter(curLevel.Id);
            List<Element> elements = new FilteredElementCollector(m_Doc)
                .OfClass(typeof(Wall)).WherePasses(topLevelFilter).WhereElementIsNotElementType().ToList();
            if (elements == null || elements.Count == 0)
            {
                return datas;
            }

            foreach (var item in elements)
            {
                if (item is Wall wall)
                {
                    // Keeps bearing walls whose name contains neither "专用" nor "PH", and excludes
                    // names containing "自用" unless they also contain "外墙"; for example, a name
                    // with both "自用" and "外墙" passes, while one with only "自用" does not.
                    if (wall.StructuralUsage == Autodesk.Revit.DB.Structure.StructuralWallUsage.Bearing &&
                        !wall.Name.Contains("专用") && !wall.Name.Contains("PH") && (!wall.Name.Contains("自用") || wall.Name.Contains("外墙")))
                    {
                        // The data object must be built before the arc test, because that test
                        // reads its WallPath.
                        LinkWallData_BZ wallData = new LinkWallData_BZ(item);

                        //剔除用于生成共用体系的弧墙
                        if (!(wallData.WallPath is Arc))
                        {
                            datas.Add(wallData);
                        }
                    }
                }
            }

            // Openings can only be attached once the filtered wall list is complete, because they
            // are matched against its entries by UniqueId; walls dropped above receive no
            // openings.
            PreDataLinkOpeningDataBZ(ref datas);
            return datas;
        }

        /// <summary>
        /// 预处理外链文件中的柱子数据
        /// </summary>
        private List<LinkColumnData_BZ> PreDataLinkColDataBZ(Level curLevel)
        {
            List<LinkColumnData_BZ> datas = new List<LinkColumnData_BZ>();

            if (curLevel == null)
            {
                return datas;
            }

            ElementLevelFilter topLevelFilter = new ElementLevelFilter(curLevel.Id);
            List<Element> elements = new FilteredElementCollector(m_Doc)
                .OfCategory(BuiltInCategory.OST_StructuralColumns).WherePasses(topLevelFilter).WhereElementIsNotElementType().ToList();
            foreach (var item in elements)
            {
                // Every column is converted before filtering, since Width and Depth come from the
                // data object; a column whose Width or Depth equals zero within tolerance is
                // skipped.
                LinkColumnData_BZ data = new LinkColumnData_BZ(item);

                //过滤掉斜柱
                if (!MathUtility.IsEqual(data.Width, 0) && !MathUtility.IsEqual(data.Depth, 0))
                {
                    datas.Add(data);
                }
            }
            return datas;
        }

        /// <summary>
        /// 预处理链接文件中所有梁数据
        /// </summary>
        /// <param name="curLevel"></param>
        private List<LinkBeamData_BZ> PreDataLinkBeamData_BZ(Level curLevel)
        {
            List<LinkBeamData_BZ> datas = new List<LinkBeamData_BZ>();

            if (curLevel == null)
            {
                return datas;
            }


            // Framing has no level filter in the collector; instead, each beam is matched below by
            // its FAMILY_LEVEL_PARAM reference level.
            List<Element> elements = new FilteredElementCollector(m_Doc)
                .OfCategory(BuiltInCategory.OST_StructuralFraming).WhereElementIsNotElementType().ToList();
            foreach (var item in elements)
            {
                ElementId levelID = item.GetParameter(BuiltInParameter.FAMILY_LEVEL_PARAM).AsElementId();
                // Level ids are compared by their integer values.
                if (curLevel.Id.IntegerValue == levelID.IntegerValue)
                {
                    LinkBeamData_BZ data = new LinkBeamData_BZ(item);
                    datas.Add(data);
                }
            }
            return datas;
        }


        /// <summary>
        /// 预处理链接文件中所有洞数据
        /// </summary>
        /// <param name="wallDatas"></param>
        private List<LinkOpeningData_BZ> PreDataLinkOpeningDataBZ(ref List<LinkWallData_BZ> wallDatas)
        {
            List<LinkOpeningData_BZ> datas = new List<LinkOpeningData_BZ>();

            // Every opening in the document is scanned, not only those on the current level;
            // openings hosted on walls absent from wallDatas are skipped by the UniqueId match.
            List<Element> elements = new FilteredElementCollector(m_Doc)
                .OfClass(typeof(Opening)).WhereElementIsNotElementType().ToList();

            foreach (var element in elements)
            {
                if (element is Opening element_op)
                {
                    if (element_op != null && element_op.Host != null && element_op.Host is Wall curWall_op)
                    {
                        //获取洞口的宽和高
                        double openingWidth = 0;
                        double openingHeight = 0;
                        CommonMethod.RevitUtils.GetWallOpeingSize(ref openingWidth, ref openingHeight, element_op);
                        //给洞口对应的墙添加洞口数据
                        var wallData = wallDatas.Cast<LinkWallData_BZ>().Where(data => data.StrCurElem_Guid.Equals(curWall_op.UniqueId)).FirstOrNull();
                        if (wallData != null)
                        {
                            LinkOpeningData_BZ data = new LinkOpeningData_BZ(element);
                            // Every matched opening is recorded in lstAllOpeningData, whatever its
                            // width.
                            wallData.lstAllOpeningData.Add(data);
                            //过滤 用于构洞的判断
                            if (MathUtility.Lessthan_Or_Equal(UnitUtility.MMToFeet(800), openingWidth))
                            {
                                wallData.LstLinkOpeningData_BZ.Add(data);
                            }
                            datas.Add(data);
                        }
                    }
                }
            }
            return datas;
        }
        /// <summary>
        /// 获取上一标高
        /// </summary>
        /// <returns></returns>
        private Level GetUpLevel(Level curLevel)
        {

            try
            {
                // Levels are matched by name, so with sorted levels L1, L2, L3 a current L2
                // returns L3; for L3, index i + 1 throws, and the catch turns that, or a null
                // curLevel, into a null result.
                for (int i = 0; i < m_Levels.Count; i++)
                {
                    if (curLevel.Name.Equals(m_Levels[i].Name))
                    {
                        return m_Levels[i + 1];
                    }
                }
            }
            catch (Exception)
            {
            }

            return null;
        }
        /// <summary>
        /// Finds the first sorted level whose elevation equals the view's generating level within
        /// tolerance and hands it back through upLevel.
        /// </summary>
        private void GetDownLevel(View curView, ref Level upLevel)
        {
            int curLevelIndex = 0;
            for (; curLevelIndex < m_Levels.Count; curLevelIndex++)
            {
                if (MathUtility.IsEqual(m_Levels[curLevelIndex].Elevation, curView.GenLevel.Elevation))
                {
                    break;
                }
            }

            if (curLevelIndex == 0)
            {
                upLevel = m_Levels[0];
            }
            else
            {
                upLevel = m_Levels[curLevelIndex];
            }
        }
        /// <summary>
        /// 可能层高不一样 但是一定是按照从小到大的顺序一次建在文档中 暂时不知到怎么排序 按照从小到大的顺序重新排序一遍 否则可能导致前处理查找标高出错
        /// </summary>
        /// <returns></returns>
        private List<Level> GetSortLevels()
        {
            // Insertion sort by elevation: each level goes before the first entry that is strictly
            // higher, so equal elevations keep collection order; for example, elevations 3, 0, 6
            // build [3], then [0, 3], then [0, 3, 6].
            List<Level> allLevels = new FilteredElementCollector(m_Doc)
            .OfClass(typeof(Level)).WhereElementIsNotElementType().Cast<Level>().ToList();

            List<Level> sortList = new List<Level>();
            foreach (var level in allLevels)
            {
                bool bo = false;
                for (int i = 0; i < sortList.Count; i++)
                {
                    if (MathUtility.LessThan(level.Elevation, sortList[i].Elevation))
                    {
                        sortList.Insert(i, level);
                        bo = true;
                        break;
                    }
                }
                if (!bo)
                {
                    sortList.Add(level);
                }
            }

            return sortList;
        }
    }
}
