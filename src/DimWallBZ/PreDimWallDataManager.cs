/*
 * Gathers, per view and level, the bearing walls, structural columns and structural framing of the
 * document, and wraps each element in a data object. PreData builds one LinkElemsData_BZByView per
 * view by running the wall, column and beam collectors against the view's level. The wall
 * collector then attaches wall-hosted openings to the matching wall data. A list of levels sorted
 * by elevation is built once in the constructor and used to find the next level up.
 * PreWallByCurView is a separate query that returns bearing walls by level association.
 */
using WelviVio.Revit;
using CommonMethod;
using WallDesign.WallBZ.LinkElem;
using HYCodeBase.Math;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using System;
using System.Collections.Generic;
using System.Linq;

namespace WallDesign.DimWallBZ
{
    public class PreDimWallDataManager
    {
        Document doc;
        /// <summary>
        /// Every level in the document, in ascending order of elevation; it is filled once, so
        /// levels added afterwards are not seen.
        /// </summary>
        List<Level> dicLevels = null;


        public PreDimWallDataManager(Document doc)
        {
            // doc must be assigned first because GetLevelList collects from this.doc.
            this.doc = doc;
            this.dicLevels = GetLevelList();
        }


        /// <summary>
        /// The wall, column and beam lists are each filtered against curLevel; if levelId is not a
        /// level, curLevel is null and all three lists come back empty.
        /// </summary>
        public LinkElemsData_BZByView PreData(View view, ElementId levelId)
        {
            Level curLevel = this.doc.GetElement(levelId) as Level;
            var upLevel = GetLevel(curLevel);
            return new LinkElemsData_BZByView
            {
                LstLinkWallData_BZ = PreLinkWallData_BZ(curLevel),
                LstLinkColumnData_BZ = PreLinkColumnData_BZ(curLevel),
                LstLinkBeamData_BZ = PreLinkBeamData_BZ(curLevel),
                CurView = view
            };
        }

        public List<Wall> PreWallByCurView(ElementId levelId)
        {
            List<Wall> lstRes = new List<Wall>();
            // A null, -1 or invalid level id yields an empty list instead of a collector query.
            if (levelId == null || levelId.IntegerValue == -1 || ElementId.InvalidElementId == levelId)
            {
                return lstRes ;
            }
            // This matches on the wall's level association, not on its top constraint as
            // PreLinkWallData_BZ does.
            var level_Filter = new ElementLevelFilter(levelId);
            var lstAllWalls = new FilteredElementCollector(this.doc).OfClass(typeof(Wall)).WherePasses(level_Filter).WhereElementIsNotElementType().ToList();
            if (lstAllWalls == null || lstAllWalls.Count == 0)
            {
                return lstRes;
            }
            foreach (var item in lstAllWalls)
            {
                Wall curWall = item as Wall;
                if (curWall != null && curWall.StructuralUsage == StructuralWallUsage.Bearing) 
                {
                    lstRes.Add(curWall);
                }
            }
            return lstRes;
        }

        /// <summary>
        /// Produces one result per dictionary entry, in the dictionary's enumeration order.
        /// </summary>
        public List<LinkElemsData_BZByView> PreData(Dictionary<View, ElementId> dicView_levelId)
        {
            List<LinkElemsData_BZByView> lstRes = new List<LinkElemsData_BZByView>();
            foreach (var item in dicView_levelId)
            {
                var arrBZ = PreData(item.Key, item.Value);
                if (arrBZ != null)
                {
                    lstRes.Add(arrBZ);
                }
            }
            return lstRes;
        }

     

        private List<LinkWallData_BZ> PreLinkWallData_BZ(Level b)
        {
            var result = new List<LinkWallData_BZ>();
            if (b == null)
            {
                return result;
            }

            // All walls are scanned and kept when their top constraint parameter
            // (WALL_HEIGHT_TYPE) is the given level, so this collects walls that end at the level
            // rather than walls that start on it.
            var lstAllLinkWalls = new FilteredElementCollector(this.doc).OfClass(typeof(Wall)).WhereElementIsNotElementType().ToList();
            List<Element> lstRes = new List<Element>();
            foreach (var item in lstAllLinkWalls)
            {
                if (item.GetParameter(BuiltInParameter.WALL_HEIGHT_TYPE).AsElementId().IntegerValue == b.Id.IntegerValue)
                {                 
                    lstRes.Add(item);
                }
            }
            foreach (var item in lstRes)
            {
                Wall curWall = item as Wall;
                if (curWall != null)
                {
                    // Non-bearing walls are still taken when their name contains the marker text;
                    // walls with an arc path are dropped after the data object is built.
                    if (curWall.StructuralUsage == StructuralWallUsage.Bearing || curWall.Name.Contains("_打断"))
                    {
                        LinkWallData_BZ curWallData = new LinkWallData_BZ(item);
                        if (curWallData.WallPath is Arc)
                        {
                            continue;
                        }
                        result.Add(curWallData);
                    }
                }
            }
            // This must run after result is complete, because openings are matched only to walls
            // already in the list.
            PreLinkOpeningData_BZ(ref result);
            return result;
        }

        private List<LinkColumnData_BZ> PreLinkColumnData_BZ(Level b)
        {
            var result = new List<LinkColumnData_BZ>();
            if (b == null)
            {
                return result;
            }
            ElementLevelFilter level_Filter = new ElementLevelFilter(b.Id);
            var lstAllLinkColumns = new FilteredElementCollector(this.doc).OfCategory(BuiltInCategory.OST_StructuralColumns).WhereElementIsNotElementType().ToList();
            foreach (var item in lstAllLinkColumns)
            {
                // A column is kept when this level parameter's id equals b, and only if both its
                // width and its depth differ from zero by more than 0.0001.
                if (item.GetParameter((BuiltInParameter)(-1001351)).AsElementId().IntegerValue == b.Id.IntegerValue)
                {
                    LinkColumnData_BZ curLinkColumnData_BZ = new LinkColumnData_BZ(item);
                    if (!MathUtility.IsEqual(curLinkColumnData_BZ.Width, 0, 0.0001) && !MathUtility.IsEqual(curLinkColumnData_BZ.Depth, 0, 0.0001))
                    {
                        result.Add(curLinkColumnData_BZ);
                    }


                }
            }

            return result;
        }

        private List<LinkBeamData_BZ> PreLinkBeamData_BZ(Level b)
        {
            var result = new List<LinkBeamData_BZ>();
            if (b == null)
            {
                return result;
            }
            var lstAllLinkBeams = new FilteredElementCollector(this.doc).OfCategory(BuiltInCategory.OST_StructuralFraming).WhereElementIsNotElementType().ToList();
            foreach (var item in lstAllLinkBeams)
            {
                // Every beam matched on this level parameter is kept, with no size check.
                ElementId curBaseLevelId = item.GetParameter((BuiltInParameter)(-1001383)).AsElementId();
                if (b.Id.IntegerValue == curBaseLevelId.IntegerValue)
                {
                    LinkBeamData_BZ curLinkColumnData_BZ = new LinkBeamData_BZ(item);
                    result.Add(curLinkColumnData_BZ);
                }

            }
            return result;
        }


        /// <summary>
        /// For each opening hosted by a wall, finds the wall data whose StrCurElem_Guid equals the
        /// host's UniqueId; openings on walls that are not in the list are skipped.
        /// </summary>
        private List<LinkOpeningData_BZ> PreLinkOpeningData_BZ(ref List<LinkWallData_BZ> lstLinkWallData_BZ)
        {
            List<LinkOpeningData_BZ> result = new List<LinkOpeningData_BZ>();
            var lstAllLinkOpenings = new FilteredElementCollector(this.doc).OfClass(typeof(Opening)).WhereElementIsNotElementType().ToList();
            foreach (var item in lstAllLinkOpenings)
            {
                var curOpening = item as Opening;
                if (curOpening != null && curOpening.Host != null && curOpening.Host is Wall)
                {
                    double openingWidth = 0;
                    double openingHeight = 0;
                    RevitUtils.GetWallOpeingSize(ref openingWidth, ref openingHeight, curOpening);
                    var curwallData = lstLinkWallData_BZ.Cast<LinkWallData_BZ>().Where(b => b.StrCurElem_Guid.Equals(curOpening.Host.UniqueId)).FirstOrNull();
                    if (curwallData != null)
                    {
                        LinkOpeningData_BZ curOpeningData_BZ = new LinkOpeningData_BZ(item);
                        // Every matched opening goes into lstAllOpeningData, but only openings at
                        // least 800 mm wide also go into LstLinkOpeningData_BZ. For example, a 900
                        // mm opening lands in both lists and a 600 mm opening only in the first.
                        curwallData.lstAllOpeningData.Add(curOpeningData_BZ);
                        if (MathUtility.Lessthan_Or_Equal(UnitUtility.MMToFeet(800), openingWidth))
                        {
                            curwallData.LstLinkOpeningData_BZ.Add(curOpeningData_BZ);
                        }
                        result.Add(curOpeningData_BZ);
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Returns the level that follows the one with the same name in the elevation-sorted list,
        /// which is the next level up. For the highest level, the index i + 1 runs past the end,
        /// the exception is swallowed and null is returned. Null is also returned when no name
        /// matches or when b is null.
        /// </summary>
        private Level GetLevel(Level b)
        {
            try
            {
                for (int i = 0; i < dicLevels.Count; i++)
                {
                    if (b.Name.Equals(dicLevels[i].Name))
                    {

                        return dicLevels[i + 1];
                    }
                }
            }
            catch (Exception)
            {
            }
            return null;
        }

        private List<Level> GetLevelList()
        {

            // An insertion sort by elevation: each level goes before the first entry it is
            // strictly lower than, or else at the end. Elevations 0, 10, -2 in that order give
            // [0], then [0, 10], then [-2, 0, 10]; equal elevations keep collector order.
            List<Level> dicLinkTemp = new FilteredElementCollector(this.doc).OfClass(typeof(Level)).WhereElementIsNotElementType().Cast<Level>().ToList();
            List<Level> result = new List<Level>();
            foreach (var item in dicLinkTemp)
            {
                bool mark = false;
                for (int i = 0; i < result.Count; i++)
                {

                    if (MathUtility.LessThan(item.Elevation, result[i].Elevation))
                    {
                        result.Insert(i, item);
                        mark = true;
                        break;
                    }
                }
                if (!mark)
                {
                    result.Add(item);
                }
            }
            return result;
        }
    }
}
