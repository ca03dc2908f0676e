/*
 * Numbers lists of TypesBaseBZ items and attaches to each item vertical reinforcement data built
 * from wall and column calculation records held by CalDataManager. MakeBZNumber handles one list
 * at a time. It finds the view through the first item's deepest first child, runs SetNumberData to
 * build a VertiMergeBZData for each item, and then CessNumberFont sorts the items by position and
 * places a tag family symbol for each one with a running number. SetNumberData and the public
 * GroupBZVertical follow the same steps. They collect leaf walls and columns, look up a
 * calculation record at each level, pick the wall or column with the highest average As, split the
 * levels into at most two runs with GetValidHLevels, and keep the maximum of each quantity per
 * run. Between calls the manager keeps only the document and command data given to the
 * constructor; all other results are written into the TypesBaseBZ objects or returned through ref
 * arguments.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using CommonMethod;
using CommonMethod.TextUtils;
using HongYe.Revit;
using HYCodeBase.Math;
using HYRevitCode.XYZUtility;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using WallDesign.WallBZ.LinkElem;
using WallDesign.WallBZ.TypesBZ;

namespace WallDesign.WallBZ.BZNumber
{
    /// <summary>
    /// 钢筋种类编号管理类
    /// </summary>
    public class BZNumberManager
    {
        /// <summary>
        /// 文档
        /// </summary>
        private Document doc;

        /// <summary>
        /// Command data is used only by CalDataManager.ReadCalInfo in GroupBZVertical; every other
        /// method works through doc alone.
        /// </summary>
        private ExternalCommandData cmdData;

        /// <summary>
        /// 
        /// </summary>
        /// <param name="commandData"></param>
        /// <param name="doc"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public BZNumberManager(ExternalCommandData commandData, Document doc)
        {
            // Both references are stored as given and read only by later calls.
            this.cmdData = commandData;
            this.doc = doc;
        }


        /// <summary>
        /// 
        /// </summary>
        /// <param name="lstLstBZ"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void MakeBZNumber(List<List<TypesBaseBZ>> lstLstBZ)
        {
            // Each inner list is processed on its own, so numbering restarts at 1 for every list
            // and calculation records are rebuilt for each list rather than shared.
            foreach (List<TypesBaseBZ> shadeLstBZ in lstLstBZ)
            {
                // The view comes from the first item only, following its first child down to a
                // leaf; the views of the other items are not consulted, and an empty inner list
                // throws on index 0 here.
                View curView = getViewByBZ(shadeLstBZ[0]);

                //N1.得到同色的所有兄弟，进行组合
                List<List<TypesBaseBZ>> lstShadeLstBZ = new List<List<TypesBaseBZ>>() { shadeLstBZ };

                //N5.设置编号属性(1.长度，2.数量, 3.半径)
                SetNumberData(lstShadeLstBZ, curView);

                //N6.绘制编号&范围框/云线等
                CessNumberFont(shadeLstBZ);
            }
        }

        /// <summary>
        /// 编号度量
        /// </summary>
        /// <param name="lstBZ"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void CessNumberFont(List<TypesBaseBZ> lstBZ)
        {
            // Items are insertion-sorted into drawLst. Each one goes in front of the first placed
            // item that isLargerBaseBZ ranks it ahead of, otherwise at the end, so ties keep their
            // input order and the sort numbers given later follow this order.
            List<TypesBaseBZ> drawLst = new List<TypesBaseBZ>();

            //N0.排序
            foreach (TypesBaseBZ bzBaseData in lstBZ)
            {
                bool isAdd = false;
                for (int i = 0; i < drawLst.Count; i++)
                {
                    // For example, with input A then B where isLargerBaseBZ(B, A) is true, B is
                    // inserted at index 0 and drawLst becomes B, A.
                    if (isLargerBaseBZ(bzBaseData, drawLst[i]))
                    {
                        drawLst.Insert(i, bzBaseData);
                        isAdd = true;
                        break;
                    }
                }
                if (!isAdd)
                {
                    drawLst.Add(bzBaseData);
                }
            }
            //N1.绘制
            #region "单个构件"
            Autodesk.Revit.DB.FamilySymbol fs = GetNumberFamilySymbol();
            // Without the tag family symbol nothing is numbered or drawn, and the items keep
            // whatever bzNumberData they already had.
            if (fs == null)
            {
                return;
            }
            // 450 mm becomes about 1.476 ft in Revit's internal units. It is written to the
            // symbol's label-height parameter before any tag is placed, and the same value is
            // passed to every DrawBZNumber call; because it is set on the type, it applies to all
            // placed instances of that symbol.
            double length_mm = UnitUtility.MMToFeet(450);
            fs.GetParameter("型号-标签高度").Set(length_mm);
            //N2.进行绘制
            int sortNumber = 1;
            // Walks the sorted list so BZSortNumber runs 1, 2, 3 in drawing order.
            foreach (TypesBaseBZ bzBaseData in drawLst)
            {
                //1.制作单数对数据
                if (bzBaseData.bzNumberData == null)
                {
                    // A missing bzNumberData is created first so the assignments below never meet
                    // null.
                    bzBaseData.bzNumberData = new BZNumberData();
                }
                // Each item is counted once here; BZCnt is reset to 1 even if an earlier pass
                // stored another count.
                bzBaseData.bzNumberData.BZCnt = 1;
                bzBaseData.bzNumberData.BZSortNumber = sortNumber;
                // The prefix is chosen per item from JudgeIsConstraint, called with the item
                // itself as its argument: true gives "CSB" and false gives "QTB". The sort number
                // is stored separately in BZSortNumber.
                if (bzBaseData.JudgeIsConstraint(bzBaseData))
                {
                    bzBaseData.bzNumberData.BZNum = "CSB";
                }
                else
                {
                    bzBaseData.bzNumberData.BZNum = "QTB";
                }

                // Drawing happens inside the loop, so an exception partway leaves earlier items
                // numbered and drawn and later ones untouched.
                bzBaseData.DrawBZNumber(fs, length_mm);
                sortNumber += 1;
            }
            #endregion 
        }

        /// <summary>
        /// 标签族数据
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private Autodesk.Revit.DB.FamilySymbol GetNumberFamilySymbol()
        {
            // The tag type is found by element name alone; the first FamilySymbol whose Name
            // equals this string is used, whatever its family or category.
            string dataNameStr = "标签";
            // Gathers every FamilySymbol in the document, so the scan grows with the number of
            // loaded types.
            List<Autodesk.Revit.DB.Element> lstEle = new FilteredElementCollector(this.doc).OfClass(typeof(Autodesk.Revit.DB.FamilySymbol)).ToList<Autodesk.Revit.DB.Element>();
            Autodesk.Revit.DB.FamilySymbol fs = null;
            foreach (Autodesk.Revit.DB.Element e in lstEle)
            {
                if (!e.Name.Equals(dataNameStr))
                {
                    continue;
                }
                fs = e as Autodesk.Revit.DB.FamilySymbol;
                break;
            }

            // Only when no loaded symbol matches is the family loaded from the wall-reinforcement
            // install folder through HYRevitTools.GetFamilySymbolByName.
            if (fs == null)
            {
                string append = CommonMethod.InstallInfo.GetFamilyInstallPath(doc, CommonMethod.FamilyInstallTypeEnum.WallReinforcement, "");
                string filePath = string.Empty;
                fs = HYRevitTools.GetFamilySymbolByName(append, dataNameStr, doc, ref filePath);
            }

            // A symbol must be active before instances of it can be placed. Activate and the
            // parameter change in CessNumberFont both modify the document, so the caller needs an
            // open transaction.
            if (fs != null && !fs.IsActive)
            {
                fs.Activate();
            }
            return fs;
        }



        /// <summary>
        /// 
        /// </summary>
        /// <param name="self"></param>
        /// <param name="other"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool isLargerBaseBZ(TypesBaseBZ self, TypesBaseBZ other)
        {
            // Returns true when self should be placed ahead of other. Positions are compared along
            // Y with a 0.001 tolerance through GetPtAtOtherPtLoc, and only a Y result of 0 falls
            // back to the same comparison along X.
            XYZ p0 = self.GetTypesBZLoc(self);
            XYZ p1 = other.GetTypesBZLoc(other);
            // On the Y comparison, a code of 1 puts self first, and any code other than 0 or 1
            // keeps it behind.
            int code = XYZUtils.GetPtAtOtherPtLoc(p0, p1, XYZ.BasisY, 1.0 / 1000);

            if (code == 0)
            {
                // Here the rule is reversed: on X a code of 0 or 1 keeps self behind and any other
                // code puts self first, so a Y result of 0 followed by an X code outside 0 and 1
                // returns true.
                code = XYZUtils.GetPtAtOtherPtLoc(p0, p1, XYZ.BasisX, 1.0 / 1000);
                if (code == 0)
                {
                    return false;
                }
                else if (code == 1)
                {
                    return false;
                }
                return true;
            }
            else if (code == 1)
            {
                return true;
            }
            //
            return false;
        }

        /// <summary>
        /// N5.设置编号属性(1.长度，2.数量, 3.半径)
        /// </summary>
        /// <param name="lstLstBZ"></param>
        /// <param name="curView"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void SetNumberData(List<List<TypesBaseBZ>> lstLstBZ, View curView)
        {
            #region 棣
            //N0.标高
            List<double> lstLevel = CalDataManager.GetSortLevelElevation(curView, CalDataManager.SWall001002);

            //N1.根据JTArea 和 Shape和JH得到组合分析类型 (单边墙，双边墙，单边柱，单双墙，单双柱，墙柱，单双墙柱）
            Dictionary<TypesBaseBZ, List<LinkElemData_BZ>> resultDic = getAllTypesBaseBZElems(lstLstBZ);

            //N2.得到墙最大钢筋率的墙数据(底部)
            List<WallCalData> lstWallCal = CalWallCalData(lstLevel, resultDic);
            //N3.得到柱最大钢筋率的墙数据(底部)
            List<ColumnCalData> lstColumnCal = CalColumnCalData(lstLevel, resultDic);


            //N5.根据墙基准墙柱唯一确定依据，然后根据应该执行的体积配筋率得到不同标高的数据
            List<VertiMergeBZData> resultLstResult = new List<VertiMergeBZData>();

            #region "棣"
            // Each item is solved on its own. A reference member is chosen from its leaf walls and
            // columns, its levels are grouped into runs, and the maxima for each run go into a
            // fresh VertiMergeBZData. The calculation lists are shared by all items in the call.
            foreach (KeyValuePair<TypesBaseBZ, List<LinkElemData_BZ>> kvp in resultDic)
            {
                VertiMergeBZData vertiMergeBZData = new VertiMergeBZData();
                List<List<double>> lstHLevel = null;

                // Columns drive the grouping only when no wall record exists for any item in this
                // call and at least one column record does. Otherwise a wall is tried first and
                // columns serve as the fallback.
                if ((lstWallCal == null || lstWallCal.Count == 0) && lstColumnCal != null && lstColumnCal.Count > 0)
                {
                    double maxColAsSum = 0;
                    // GetMaxColumnByAsSum writes maxColAsSum, which then scales the threshold used
                    // to split the levels into runs.
                    LinkColumnData_BZ curColumn = GetMaxColumnByAsSum(kvp.Value, lstLevel, lstColumnCal, ref maxColAsSum);
                    lstHLevel = GetValidHLevels(lstLevel, curColumn, lstColumnCal, maxColAsSum, CalDataManager.SWall001001.dou_Num3);
                }
                else
                {
                    double maxWallAsSum = 0;
                    // Picks the linked wall with the highest average As over all levels; the
                    // result is null when the item has no walls.
                    LinkWallData_BZ curWall = GetMaxWallByAsSum(kvp.Value, lstLevel, lstWallCal, ref maxWallAsSum);
                    if (curWall != null)
                    {
                        lstHLevel = GetValidHLevels(lstLevel, curWall, lstWallCal, maxWallAsSum, CalDataManager.SWall001001.dou_Num3);
                    }
                    else
                    {
                        double maxColAsSum = 0;
                        LinkColumnData_BZ curColumn = GetMaxColumnByAsSum(kvp.Value, lstLevel, lstColumnCal, ref maxColAsSum);
                        // With neither a wall nor a column to refer to, the item gets an empty
                        // grouping, so the calls below see no runs.
                        lstHLevel = curColumn != null ? GetValidHLevels(lstLevel, curColumn, lstColumnCal, maxColAsSum, CalDataManager.SWall001001.dou_Num3) : new List<List<double>>();
                    }
                }

                //N10.得到墙
                vertiMergeBZData.SetView(lstHLevel);
                //N11.墙钢筋简单数据
                SetWallVertiMergeBZData(kvp.Value, lstHLevel, lstWallCal, ref vertiMergeBZData);
                //N12.柱钢筋简单数据
                SetColumnVertiMergeBZData(kvp.Value, lstHLevel, lstColumnCal, ref vertiMergeBZData);

                // The item's MergeBZData is replaced with this call's result; this is the method's
                // only visible output.
                kvp.Key.MergeBZData = vertiMergeBZData;
                resultLstResult.Add(vertiMergeBZData);
            }

            #endregion "棣"
            #endregion
        }

        /// <summary>
        /// 分组合并阻止
        /// </summary>
        /// <param name="lstElemGuid"></param>
        /// <param name="view"></param>
        /// <param name="vertiMergeBZData"></param>
        /// <param name="dSDIntensity"></param>
        /// <param name="spacing"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void GroupBZVertical(List<string> lstElemGuid, View view, ref VertiMergeBZData vertiMergeBZData, ref double dSDIntensity, ref double spacing)
        {
            // When the calculation info cannot be read, the method returns at once and all three
            // ref arguments keep their incoming values.
            if (!CalDataManager.ReadCalInfo(doc, cmdData))
            {
                return;
            }
            //N0.得到组成构件
            //1.标高
            List<double> lstLevel = CalDataManager.GetSortLevelElevation(view, CalDataManager.SWall001002);
            //2.计算数据
            List<LinkElemData_BZ> lstLink = new List<LinkElemData_BZ>();
            // Columns are kept in their own list so that GetMaxColumnByAsSum and
            // SetColumnVertiMergeBZData see only columns.
            List<LinkElemData_BZ> lstLinkCol = new List<LinkElemData_BZ>();

            List<Wall> lstWall = new List<Wall>();
            List<FamilyInstance> lstColumn = new List<FamilyInstance>();
            foreach (string strElemGuid in lstElemGuid)
            {
                // The strings are looked up as element unique ids through
                // Document.GetElement(string); anything that is not a Wall is treated as a column.
                Element element = doc.GetElement(strElemGuid);
                if ((element as Wall) != null)
                {
                    LinkWallData_BZ linkWallData = new LinkWallData_BZ(element);
                    lstLink.Add(linkWallData);
                    lstWall.Add(element as Wall);
                }
                else
                {
                    LinkColumnData_BZ linkColumn = new LinkColumnData_BZ(element);
                    // Elements whose width or depth is zero within 0.0001 are left out of both
                    // column lists, so they get no calculation data and no entry in the result.
                    if (!MathUtility.IsEqual(linkColumn.Width, 0, 0.0001) && !MathUtility.IsEqual(linkColumn.Depth, 0, 0.0001))
                    {

                        lstLinkCol.Add(linkColumn);
                        lstColumn.Add(element as FamilyInstance);
                    }
                }
            }

            //N1.得到计算该构件的对应值(墙)
            List<WallCalData> lstWallCal = CalDataManager.CalWallValues(lstLevel, lstWall, CalDataManager.SWallProject);
            // Unlike SetNumberData, the records here come from CalDataManager computing them
            // directly from the element lists, not from point lookups at each level.
            List<ColumnCalData> lstColumnCal = CalDataManager.CalColumnValues(lstLevel, lstColumn, CalDataManager.SWallProject);

            // vertiMergeBZData is replaced with a new object, so anything the caller passed in is
            // discarded.
            vertiMergeBZData = new VertiMergeBZData();
            List<List<double>> lstHLevel = new List<List<double>>();
            #region "棣"

            // Columns drive the grouping only if the selection contains no walls at all. If walls
            // are present but none is chosen, lstHLevel stays empty and no column fallback is
            // tried.
            if ((lstWall == null || lstWall.Count == 0) && lstColumn != null && lstColumn.Count > 0)
            {
                double maxColAsSum = 0;
                LinkColumnData_BZ curColumn = GetMaxColumnByAsSum(lstLinkCol, lstLevel, lstColumnCal, ref maxColAsSum);
                lstHLevel = GetValidHLevels(lstLevel, curColumn, lstColumnCal, maxColAsSum, CalDataManager.SWall001001.dou_Num3);
            }
            else
            {
                double maxWallAsSum = 0;
                LinkWallData_BZ curWall = GetMaxWallByAsSum(lstLink, lstLevel, lstWallCal, ref maxWallAsSum);
                if (curWall != null)
                {
                    lstHLevel = GetValidHLevels(lstLevel, curWall, lstWallCal, maxWallAsSum, CalDataManager.SWall001001.dou_Num3);
                }
            }

            //N4.墙钢筋简单数据
            vertiMergeBZData.SetView(lstHLevel);
            // Walls and columns are filled against the same level grouping, so every value list in
            // the result lines up with lstHLevel run by run.
            SetWallVertiMergeBZData(lstLink, lstHLevel, lstWallCal, ref vertiMergeBZData);
            //N5.柱钢筋简单数据
            SetColumnVertiMergeBZData(lstLinkCol, lstHLevel, lstColumnCal, ref vertiMergeBZData);


            #endregion 棣
            //N6.补充数据
            dSDIntensity = CalDataManager.SDIntensity;
            // The two remaining outputs come from CalDataManager's static state, not from the
            // selected elements.
            spacing = CalDataManager.WholeModelHoopSpace;
        }



        /// <summary>
        /// N1.根据JTArea 和 Shape和JH得到构件类型 
        /// </summary>
        /// <param name="lstLstBZ"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private Dictionary<TypesBaseBZ, List<LinkElemData_BZ>> getAllTypesBaseBZElems(List<List<TypesBaseBZ>> lstLstBZ)
        {
            //1.得到相关的构件
            Dictionary<TypesBaseBZ, List<LinkElemData_BZ>> resultDic = new Dictionary<TypesBaseBZ, List<LinkElemData_BZ>>();
            // Flattens the nested lists into one dictionary keyed by item. Each value holds the
            // distinct walls and columns found at that item's leaves, and empty input gives an
            // empty dictionary.
            foreach (List<TypesBaseBZ> lstBZ in lstLstBZ)
            {
                foreach (TypesBaseBZ bz in lstBZ)
                {
                    //N1.得到墙柱等构件
                    List<LinkElemData_BZ> lstLink = new List<LinkElemData_BZ>();
                    // The leaf walk runs before the duplicate check, so an item listed twice is
                    // walked twice but only its first list is kept.
                    getClumnWallFromTypesBaseBZ(bz, ref lstLink);

                    if (resultDic.ContainsKey(bz))
                    {
                        continue;
                    }
                    resultDic.Add(bz, lstLink);
                }


            }
            return resultDic;
        }

        /// <summary>
        /// N3.根据提供的柱数据得到柱验算对应的数据
        /// </summary>
        /// <param name="lstLevel"></param>
        /// <param name="resultDic"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private List<ColumnCalData> CalColumnCalData(List<double> lstLevel, Dictionary<TypesBaseBZ, List<LinkElemData_BZ>> resultDic)
        {
            // Builds one record per column per level, with two duplicate checks: a column that
            // already has a record is skipped entirely, and any level point that already has a
            // record is skipped.
            List<ColumnCalData> lstColumnCal = new List<ColumnCalData>();
            //根据resultDic得到lstColumnCal
            foreach (KeyValuePair<TypesBaseBZ, List<LinkElemData_BZ>> kvp in resultDic)
            {
                foreach (LinkElemData_BZ linkElemData in kvp.Value)
                {
                    // A column that got a record while an earlier item was processed is not
                    // evaluated again.
                    if (linkElemData is LinkColumnData_BZ && !CalDataManager.ExistColumnData(lstColumnCal, linkElemData.CurElem as FamilyInstance))
                    {
                        LinkColumnData_BZ columData = linkElemData as LinkColumnData_BZ;
                        foreach (double level in lstLevel)
                        {
                            // The column location is moved to each level's elevation;
                            // GetColumnCalDataByPt later uses that same point as the key.
                            XYZ colLoc = XYZUtils.SetPointZValue(columData.ColumnLoc, level);
                            //N0.看之前是否已经计算过了
                            if (CalDataManager.ExistColumnData(lstColumnCal, colLoc))
                            {
                                continue;
                            }

                            // A null result means no calculation data matched this column at this
                            // level. That level is then absent, and later lookups return null for
                            // it.
                            ColumnCalData columnCal = CalDataManager.MatchJiSuanShuData(colLoc, level, CalDataManager.SWallProject);
                            if (columnCal != null)
                            {
                                lstColumnCal.Add(columnCal);
                            }

                        }
                    }
                }
            }
            return lstColumnCal;
        }

        /// <summary>
        /// N2.根据提供的墙数据得到墙验算对应的数据
        /// </summary>
        /// <param name="lstLevel"></param>
        /// <param name="resultDic"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private List<WallCalData> CalWallCalData(List<double> lstLevel, Dictionary<TypesBaseBZ, List<LinkElemData_BZ>> resultDic)
        {
            // Same scheme as CalColumnCalData, but keyed by the wall's location-curve end points
            // lifted to each level.
            List<WallCalData> lstWallCal = new List<WallCalData>();
            //根据resultDic得到lstWallCal
            foreach (KeyValuePair<TypesBaseBZ, List<LinkElemData_BZ>> kvp in resultDic)
            {
                foreach (LinkElemData_BZ linkElemData in kvp.Value)
                {
                    if (linkElemData is LinkWallData_BZ && !CalDataManager.ExistWallData(lstWallCal, linkElemData.CurElem as Wall))
                    {
                        Wall wall = linkElemData.CurElem as Wall;
                        // Links whose element is not a Wall are skipped.
                        if (wall == null)
                        {
                            continue;
                        }
                        // The wall must have a LocationCurve. Only its two end points and its
                        // length are passed on, so a curved wall is matched by the end points of
                        // its chord.
                        Curve curve = (wall.Location as LocationCurve).Curve;
                        XYZ ptS = curve.GetEndPoint(0);
                        XYZ ptE = curve.GetEndPoint(1);

                        foreach (double level in lstLevel)
                        {
                            ptS = CommonMethod.XYZUtils.SetPointZValue(ptS, level);
                            ptE = CommonMethod.XYZUtils.SetPointZValue(ptE, level);

                            //N0.看之前是否已经计算过了
                            if (CalDataManager.ExistWallData(lstWallCal, ptS, ptE))
                            {
                                continue;
                            }

                            // curve.Length is the length of the wall as placed, not a length
                            // measured at the given level.
                            WallCalData wallCal = CalDataManager.MatchJiSuanShuData(ptS, ptE, level, curve.Length, CalDataManager.SWallProject);
                            if (wallCal != null)
                            {
                                lstWallCal.Add(wallCal);
                            }
                        }
                    }
                }
            }
            return lstWallCal;
        }


        /// <summary>
        /// 得到最大的As墙数据
        /// </summary>
        /// <param name="lstLink"></param>
        /// <param name="lstLevel"></param>
        /// <param name="lstWallCal"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private LinkWallData_BZ GetMaxWallByAsSum(List<LinkElemData_BZ> lstLink, List<double> lstLevel, List<WallCalData> lstWallCal, ref double maxWallAsSum)
        {
            //N0.获取最大体积率墙数据
            maxWallAsSum = double.MinValue;
            LinkWallData_BZ resultWall = null;
            foreach (LinkElemData_BZ item in lstLink)
            {
                //1.不计算柱子
                if (item is LinkColumnData_BZ)
                {
                    continue;
                }
                //2.计算As
                double wallAsSum = CalWallAs(item, lstLevel, lstWallCal);
                // Starting from double.MinValue lets the first wall take the lead. A later wall
                // replaces it only when LessThan reports the current maximum below that wall's
                // average, so an equal average keeps the earlier wall. With no walls, null is
                // returned and maxWallAsSum stays at double.MinValue.
                if (maxWallAsSum.LessThan(wallAsSum))
                {
                    maxWallAsSum = wallAsSum;
                    resultWall = item as LinkWallData_BZ;
                }
            }
            return resultWall;
        }

        /// <summary>
        /// 得到最大的柱数据
        /// </summary>
        /// <param name="lstLink"></param>
        /// <param name="lstLevel"></param>
        /// <param name="lstColumnCal"></param>
        /// <param name="maxColAsSum"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private LinkColumnData_BZ GetMaxColumnByAsSum(List<LinkElemData_BZ> lstLink, List<double> lstLevel, List<ColumnCalData> lstColumnCal, ref double maxColAsSum)
        {
            //N0.获取最大体积率柱数据
            maxColAsSum = double.MinValue;
            LinkColumnData_BZ resultCol = null;
            foreach (LinkElemData_BZ item in lstLink)
            {
                //1.不计算墙
                if (item is LinkWallData_BZ)
                {
                    continue;
                }
                //2.计算As
                double wallAsSum = calColAs(item, lstLevel, lstColumnCal);
                // Same selection as GetMaxWallByAsSum, but for columns ranked by the average of
                // GetCalValue. With no columns it returns null and leaves maxColAsSum at
                // double.MinValue.
                if (maxColAsSum.LessThan(wallAsSum))
                {
                    maxColAsSum = wallAsSum;
                    resultCol = item as LinkColumnData_BZ;
                }
            }
            return resultCol;
        }

        /// <summary>
        /// 根据钢厚率的大小进行不同标高的归类。并且一整段钢厚率相同。
        /// 1.必有两个及其以上
        /// </summary>
        /// <param name="lstLevels"></param>
        /// <param name="linkWall"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private List<List<double>> GetValidHLevels(List<double> lstLevels, LinkWallData_BZ linkWall, List<WallCalData> lstWallCal, double maxWallAsSum, double calRate)
        {
            //N0
            //1.转为体积配筋率
            bool isFirst = true;
            // Splits the levels, in list order, into runs. A run starts at a level with a record
            // and sets a threshold of that level's As plus calRate times maxWallAsSum; following
            // levels join while their As stays within it. Levels without a record are skipped and
            // do not break a run.
            List<List<double>> resultLstHLevels = new List<List<double>>();
            double calHLAsSum = 0;
            for (int i = 0; i < lstLevels.Count; i++)
            {
                XYZ wallPtS = XYZUtils.SetPointZValue(linkWall.WallPathPtS, lstLevels[i]);
                XYZ wallPtE = XYZUtils.SetPointZValue(linkWall.WallPathPtE, lstLevels[i]);
                WallCalData wallCalData = GetWallCalDataByPt(lstWallCal, wallPtS, wallPtE);

                if (wallCalData != null)
                {
                    double thisAs = wallCalData.As;
                    if (isFirst)
                    {
                        //N1.1 记录--需要初始化当前数据
                        resultLstHLevels.Add(new List<double>() { lstLevels[i] });
                        // The threshold is set once, from the run's first level. It does not move
                        // as levels are added, so a slow rise stays in one run until it passes the
                        // starting As by the margin.
                        calHLAsSum = thisAs + calRate * maxWallAsSum;
                        isFirst = false;
                    }
                    else
                    {
                        //N1.2 连续相同。如果存在超过高度，则新建
                        if (calHLAsSum.LessThan(thisAs))
                        {
                            // Stepping i back and setting isFirst makes the loop visit this same
                            // level again, where it opens the next run with its own threshold.
                            i -= 1;
                            isFirst = true;
                            continue;
                        }
                        else
                        {
                            resultLstHLevels[resultLstHLevels.Count - 1].Add(lstLevels[i]);
                        }
                    }
                }
            }

            //N3.返回
            if (resultLstHLevels.Count > 2)
            {
                // More than two runs triggers a retry with calRate doubled, which widens every
                // threshold. For example, As values 10, 12, 20 with maxWallAsSum 14 and calRate
                // 0.1 give thresholds 11.4 and then 13.4, which make three runs. With 0.2 the
                // threshold 12.8 keeps 12 in the first run, and 20 starts a second run, giving
                // [[L0, L1], [L2]].
                return GetValidHLevels(lstLevels, linkWall, lstWallCal, maxWallAsSum, calRate * 2);
            }
            return resultLstHLevels;
        }

        /// <summary>
        /// 根据钢厚率的大小进行不同标高的归类。并且一整段钢厚率相同。
        /// 1.必有两个及其以上
        /// </summary>
        /// <param name="lstLevels"></param>
        /// <param name="linkCol"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private List<List<double>> GetValidHLevels(List<double> lstLevels, LinkColumnData_BZ linkCol, List<ColumnCalData> lstColumnCal, double maxColAsSum, double calRate)
        {
            //N0
            //1.转为体积配筋率
            bool isFirst = true;
            // Same run splitting as the wall overload, keyed by the column location at each level
            // and using GetCalValue in place of As.
            List<List<double>> resultLstHLevels = new List<List<double>>();
            double calHLAsSum = 0;
            for (int i = 0; i < lstLevels.Count; i++)
            {
                XYZ colLoc = XYZUtils.SetPointZValue(linkCol.ColumnLoc, lstLevels[i]);
                ColumnCalData columnCalData = GetColumnCalDataByPt(lstColumnCal, colLoc);

                if (columnCalData != null)
                {
                    double thisAs = columnCalData.GetCalValue;
                    if (isFirst)
                    {
                        //N1.1 记录--需要初始化当前数据
                        resultLstHLevels.Add(new List<double>() { lstLevels[i] });
                        // As in the wall version, the threshold is set once per run from its first
                        // level.
                        calHLAsSum = thisAs + calRate * maxColAsSum;
                        isFirst = false;
                    }
                    else
                    {
                        //N1.2 连续相同。如果存在超过高度，则新建
                        if (calHLAsSum.LessThan(thisAs))
                        {
                            // Revisits this level so it opens the next run.
                            i -= 1;
                            isFirst = true;
                            continue;
                        }
                        else
                        {
                            resultLstHLevels[resultLstHLevels.Count - 1].Add(lstLevels[i]);
                        }
                    }
                }
            }

            //N3.返回
            if (resultLstHLevels.Count > 2)
            {
                // Doubling calRate here likewise repeats until the column levels form at most two
                // runs.
                return GetValidHLevels(lstLevels, linkCol, lstColumnCal, maxColAsSum, calRate * 2);
            }
            return resultLstHLevels;
        }

        /// <summary>
        /// N12.柱简单钢筋数据
        /// </summary>
        /// <param name="lstLink"></param>
        /// <param name="resultLstHLevels"></param>
        /// <param name="lstColumnCal"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void SetColumnVertiMergeBZData(List<LinkElemData_BZ> lstLink, List<List<double>> resultLstHLevels, List<ColumnCalData> lstColumnCal, ref VertiMergeBZData vertiMergeBZData)
        {
            // For every column among the links, each run of levels is reduced to one value per
            // quantity by taking the maximum over the levels in that run. All output lists
            // therefore have one entry per run, in run order.
            foreach (LinkElemData_BZ linkElemData in lstLink)
            {
                //1.得到柱
                LinkColumnData_BZ linkCol = linkElemData as LinkColumnData_BZ;
                if (linkCol == null)
                {
                    continue;
                }

                //2.得到柱的高度和其对应的真实数据
                List<int> lstAsc = new List<int>();
                List<int> lstAsx = new List<int>();
                List<int> lstAsy = new List<int>();
                List<int> lstAsv = new List<int>();
                List<int> lstAsv0 = new List<int>();
                List<int> lstAsvj = new List<int>();
                List<double> lstArg = new List<double>();
                List<double> lstAngle = new List<double>();
                List<double> lstZhouYaBi = new List<double>();
                List<double> lstColZjStren = new List<double>();
                List<double> lstColGjStren = new List<double>();
                List<double> lstNfc = new List<double>();
                foreach (List<double> lstLevel in resultLstHLevels)
                {
                    // The MinValue starting values are what remains for a run in which no level
                    // has a record for this column, and they are passed on unchanged.
                    int valAsc = int.MinValue;
                    int valAsx = int.MinValue;
                    int valAsy = int.MinValue;
                    int valAsv = int.MinValue;
                    int valAsv0 = int.MinValue;
                    int valAsvj = int.MinValue;
                    double valArg = double.MinValue;
                    double valAngle = double.MinValue;
                    double valzhouyaBi = double.MinValue;
                    double valZjsteelStren = double.MinValue;
                    double valGjsteelStren = double.MinValue;
                    double valNfc = double.MinValue;
                    foreach (double level in lstLevel)
                    {
                        XYZ colLoc = XYZUtils.SetPointZValue(linkCol.ColumnLoc, level);

                        ColumnCalData columnCalData = GetColumnCalDataByPt(lstColumnCal, colLoc);
                        if (columnCalData != null)
                        {
                            // Integer fields are compared through MathUtility.LessThan and double
                            // fields through the LessThan extension. Each field keeps its own
                            // maximum, so the values for one run may come from different levels.
                            valAsc = MathUtility.LessThan(valAsc, columnCalData.CornerBarArea) ? columnCalData.CornerBarArea : valAsc;
                            valAsx = MathUtility.LessThan(valAsx, columnCalData.BarAreaX) ? columnCalData.BarAreaX : valAsx;
                            valAsy = MathUtility.LessThan(valAsy, columnCalData.BarAreaY) ? columnCalData.BarAreaY : valAsy;
                            valAsv = MathUtility.LessThan(valAsv, columnCalData.StirrupArea) ? columnCalData.StirrupArea : valAsv;
                            valAsv0 = MathUtility.LessThan(valAsv0, columnCalData.StirrupAreaBase) ? columnCalData.StirrupAreaBase : valAsv0;
                            valAsvj = MathUtility.LessThan(valAsvj, columnCalData.StirrupAreaJoint) ? columnCalData.StirrupAreaJoint : valAsvj;
                            valArg = valArg.LessThan(columnCalData.Angle) ? columnCalData.Angle : valArg;
                            valAngle = valAngle.LessThan(columnCalData.ConcreteStrength) ? columnCalData.ConcreteStrength : valAngle;
                            valzhouyaBi = valzhouyaBi.LessThan(columnCalData.AxialCompressionRatio) ? columnCalData.AxialCompressionRatio : valzhouyaBi;
                            valZjsteelStren = valZjsteelStren.LessThan(columnCalData.ColZjStren) ? columnCalData.ColZjStren : valZjsteelStren;
                            valGjsteelStren = valGjsteelStren.LessThan(columnCalData.ColGjStren) ? columnCalData.ColGjStren : valGjsteelStren;
                            valNfc = valNfc.LessThan(columnCalData.AxialForce) ? columnCalData.AxialForce : valNfc;
                        }
                    }
                    // Appended after the inner loop, so index k in every list belongs to run k of
                    // resultLstHLevels.
                    lstAsc.Add(valAsc);
                    lstAsx.Add(valAsx);
                    lstAsy.Add(valAsy);
                    lstAsv.Add(valAsv);
                    lstAsv0.Add(valAsv0);
                    lstAsvj.Add(valAsvj);
                    lstArg.Add(valAngle);
                    lstAngle.Add(valArg);
                    lstZhouYaBi.Add(valzhouyaBi);
                    lstColZjStren.Add(valZjsteelStren);
                    lstColGjStren.Add(valGjsteelStren);
                    lstNfc.Add(valNfc);
                }


                //3.添加入数据
                vertiMergeBZData.AddColumnCalValue(linkCol, lstAsc, lstAsx, lstAsy, lstAsv, lstAsv0, lstAsvj, lstArg, lstAngle, lstZhouYaBi, lstColZjStren, lstColGjStren, lstNfc);
            }
        }

        /// <summary>
        /// N11.墙简单钢筋数据连续墙简单钢筋数据
        /// </summary>
        /// <param name="lstLink"></param>
        /// <param name="resultLstHLevels"></param>
        /// <param name="lstWallCal"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void SetWallVertiMergeBZData(List<LinkElemData_BZ> lstLink, List<List<double>> resultLstHLevels, List<WallCalData> lstWallCal, ref VertiMergeBZData vertiMergeBZData)
        {
            // Same per-run maximum for walls, matching records by the wall path end points lifted
            // to each level.
            foreach (LinkElemData_BZ linkElemData in lstLink)
            {
                //1.得到墙
                LinkWallData_BZ linkWall = linkElemData as LinkWallData_BZ;
                if (linkWall == null)
                {
                    continue;
                }

                //2.得到墙的高度和其对应的真实数据
                List<double> lstAs = new List<double>();
                List<double> lstVol = new List<double>();
                List<double> lstMjSteelStren = new List<double>();
                List<double> lstHjSteelStren = new List<double>();
                List<double> lstVjSteelStren = new List<double>();
                List<double> lstNfw = new List<double>();
                List<double> lstRcw = new List<double>();
                List<double> lstZhouYaBi = new List<double>();
                foreach (List<double> lstLevel in resultLstHLevels)
                {
                    // double.MinValue stays in a list when no level of the run has a record for
                    // this wall.
                    double valAs = double.MinValue;
                    double vol = double.MinValue;
                    double nfw = double.MinValue;
                    double rcw = double.MinValue;
                    double mj = double.MinValue;
                    double hj = double.MinValue;
                    double vj = double.MinValue;
                    double zyb = double.MinValue;
                    foreach (double level in lstLevel)
                    {
                        XYZ wallPtS = XYZUtils.SetPointZValue(linkWall.WallPathPtS, level);
                        XYZ wallPtE = XYZUtils.SetPointZValue(linkWall.WallPathPtE, level);

                        WallCalData wallCalData = GetWallCalDataByPt(lstWallCal, wallPtS, wallPtE);
                        if (wallCalData != null)
                        {
                            // Each quantity is maximised on its own, so As from one level and Ash
                            // (stored as vol) from another can end up in the same run entry.
                            if (valAs.LessThan(wallCalData.As))
                            {
                                valAs = wallCalData.As;
                            }
                            if (vol.LessThan(wallCalData.Ash))
                            {
                                vol = wallCalData.Ash;
                            }
                            if (nfw.LessThan(wallCalData.Nfw))
                            {
                                nfw = wallCalData.Nfw;
                            }
                            if (rcw.LessThan(wallCalData.Rcw))
                            {
                                rcw = wallCalData.Rcw;
                            }
                            if (zyb.LessThan(wallCalData.ZhouYaBi))
                            {
                                zyb = wallCalData.ZhouYaBi;
                            }
                            if (mj.LessThan(wallCalData.MjSteelStren))
                            {
                                mj = wallCalData.MjSteelStren;
                            }
                            if (hj.LessThan(wallCalData.HjSteelStren))
                            {
                                hj = wallCalData.HjSteelStren;
                            }
                            if (vj.LessThan(wallCalData.VjSteelStren))
                            {
                                vj = wallCalData.VjSteelStren;
                            }
                        }
                    }
                    // One value per run is appended to each list, keeping all of them aligned with
                    // resultLstHLevels.
                    lstAs.Add(valAs);
                    lstVol.Add(vol);
                    lstNfw.Add(nfw);
                    lstRcw.Add(rcw);
                    lstZhouYaBi.Add(zyb);
                    lstMjSteelStren.Add(mj);
                    lstHjSteelStren.Add(hj);
                    lstVjSteelStren.Add(vj);
                }

                //3.添加入数据
                vertiMergeBZData.AddWallCalValue(linkWall, lstAs, lstVol, lstNfw, lstRcw, lstZhouYaBi, lstMjSteelStren, lstHjSteelStren, lstVjSteelStren);
            }
        }


        /// <summary>
        /// 根据墙得到钢厚率的和
        /// </summary>
        /// <param name="wallElemData"></param>
        /// <param name="lstLevel"></param>
        /// <param name="lstWallCal"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private double CalWallAs(LinkElemData_BZ wallElemData, List<double> lstLevel, List<WallCalData> lstWallCal)
        {
            // Links that are not walls score 0.
            LinkWallData_BZ wallLink = wallElemData as LinkWallData_BZ;
            if (wallLink == null)
            {
                return 0;
            }
            // Averages As over every level, counting levels without a record as 0. For example,
            // three levels with records of 6 and 9 on two of them give (6 + 9) / 3 = 5.
            double sum = 0;
            foreach (double level in lstLevel)
            {
                XYZ wallPtS = XYZUtils.SetPointZValue(wallLink.WallPathPtS, level);
                XYZ wallPtE = XYZUtils.SetPointZValue(wallLink.WallPathPtE, level);
                WallCalData wallCalData = GetWallCalDataByPt(lstWallCal, wallPtS, wallPtE);
                if (wallCalData != null)
                {
                    sum += wallCalData.As;
                }
            }

            // An empty level list makes this 0 divided by 0, which is NaN in double arithmetic.
            return sum / lstLevel.Count;
        }

        /// <summary>
        /// 根据柱得到钢厚率的和
        /// </summary>
        /// <param name="colElemData"></param>
        /// <param name="lstLevel"></param>
        /// <param name="lstColumnCal"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private double calColAs(LinkElemData_BZ colElemData, List<double> lstLevel, List<ColumnCalData> lstColumnCal)
        {
            // Links that are not columns score 0.
            LinkColumnData_BZ columnLink = colElemData as LinkColumnData_BZ;
            if (columnLink == null)
            {
                return 0;
            }
            // Column version of CalWallAs: it averages GetCalValue over all levels, and levels
            // without a record count as 0.
            double sum = 0;
            foreach (double level in lstLevel)
            {
                XYZ colLoc = XYZUtils.SetPointZValue(columnLink.ColumnLoc, level);
                ColumnCalData columnCalData = GetColumnCalDataByPt(lstColumnCal, colLoc);
                if (columnCalData != null)
                {
                    sum += columnCalData.GetCalValue;
                }
            }

            return sum / lstLevel.Count;
        }



        /// <summary>
        /// 根据墙端点得到墙计算数据
        /// </summary>
        /// <param name="wallPtS"></param>
        /// <param name="wallPtE"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private WallCalData GetWallCalDataByPt(List<WallCalData> lstWallCal, XYZ wallPtS, XYZ wallPtE)
        {
            //1.得到之前的墙计算数据
            foreach (WallCalData wallCal in lstWallCal)
            {
                // An exact end-point match is tried first in both directions, so a wall drawn from
                // end to start still finds its record.
                if (wallCal.PtS.IsEqual(wallPtS) && wallCal.PtE.IsEqual(wallPtE))
                {
                    return wallCal;
                }
                else if (wallCal.PtS.IsEqual(wallPtE) && wallCal.PtE.IsEqual(wallPtS))
                {
                    return wallCal;
                }
            }

            // Line.CreateBound throws when the two points are closer than Revit's short-curve
            // tolerance, so a degenerate wall path stops here.
            Line line = Line.CreateBound(wallPtS, wallPtE);
            //2.不同高程比较
            foreach (WallCalData wallCal in lstWallCal)
            {
                // The second pass accepts a record whose end points are both collinear with the
                // queried wall within 0.0001 and both lie on the queried segment within 0.001 by
                // GetPtLocAtLine. A record that covers only part of the wall can therefore be
                // returned.
                if (!CommonMethod.XYZUtils.IsSameLine(wallCal.PtS, wallPtS, wallPtE, 0.0001))
                {
                    continue;
                }
                if (!CommonMethod.XYZUtils.IsSameLine(wallCal.PtE, wallPtS, wallPtE, 0.0001))
                {
                    continue;
                }

                //2.1墙起始点必须在基准线上
                if (CommonMethod.XYZUtils.GetPtLocAtLine(wallCal.PtS, line, true, 1.0 / 1000))
                {
                    if (CommonMethod.XYZUtils.GetPtLocAtLine(wallCal.PtE, line, true, 1.0 / 1000))
                    {
                        return wallCal;
                    }
                }
            }

            // Null when neither pass finds a record; callers treat that level as having no data.
            return null;
        }

        /// <summary>
        /// 根据柱位置得到柱计算数据
        /// </summary>
        /// <param name="lstColumnCal"></param>
        /// <param name="colPt"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private ColumnCalData GetColumnCalDataByPt(List<ColumnCalData> lstColumnCal, XYZ colPt)
        {
            //1.得到之前的柱计算数据
            foreach (ColumnCalData columnCal in lstColumnCal)
            {
                // Only a location match under IsEqual counts. The first matching record in list
                // order is returned, and null means there is no data at that point.
                if (colPt.IsEqual(columnCal.ColumnLoc))
                {
                    return columnCal;
                }
            }


            return null;
        }

        #region 被分组合并阻止的构件拆解
        /// <summary>
        /// 递归依次获取底层构件
        /// </summary>
        /// <param name="bzData"></param>
        /// <param name="lstLink"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void getClumnWallFromTypesBaseBZ(TypesBaseBZ bzData, ref List<LinkElemData_BZ> lstLink)
        {
            // Items with children act only as containers: the recursion descends into every child,
            // and only leaves contribute elements.
            if (bzData.LstTypesBZData != null && bzData.LstTypesBZData.Count > 0)
            {
                foreach (TypesBaseBZ childBZData in bzData.LstTypesBZData)
                {
                    getClumnWallFromTypesBaseBZ(childBZData, ref lstLink);
                }
            }
            else
            {
                // The ref parameter lets a null list be replaced with a new one that the caller
                // then sees.
                if (lstLink == null)
                {
                    lstLink = new List<LinkElemData_BZ>();
                }
                foreach (LinkElemData_BZ linkElemData in bzData.LstElemData)
                {
                    // Only wall and column links are collected; other links are ignored.
                    if ((linkElemData is LinkWallData_BZ) || (linkElemData is LinkColumnData_BZ))
                    {
                        bool isExist = false;
                        foreach (LinkElemData_BZ link in lstLink)
                        {
                            // Duplicates are found by StrCurElem_Guid, so an element reachable
                            // from several leaves appears once, at the position of its first
                            // occurrence.
                            if (linkElemData.StrCurElem_Guid.Equals(link.StrCurElem_Guid))
                            {
                                isExist = true;
                                break;
                            }
                        }
                        if (!isExist)
                        {
                            lstLink.Add(linkElemData);
                        }
                    }
                }
            }
        }
        #endregion



        #region 文本标注需要的
        /// <summary>
        /// N6.添加视图标注
        /// </summary>
        /// <param name="lstLstBZ"></param>
        /// <param name="v"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void drawShadeViewText(List<List<TypesBaseBZ>> lstLstBZ, Autodesk.Revit.DB.View v)
        {
            // Every item in the same inner list gets the same number text, and the number starts
            // at 1 and rises by one per inner list.
            int shadeNumber = 1;
            foreach (List<TypesBaseBZ> lstBZData in lstLstBZ)
            {
                for (int i = 0; i < lstBZData.Count; i++)
                {
                    TypesBaseBZ bzData = lstBZData[i];
                    // The text is placed at the location of the item's first leaf, projected into
                    // the view by GetProjectPt2View.
                    XYZ textPt = getPt(bzData);
                    textPt = XYZUtils.GetProjectPt2View(textPt, v);
                    TextUtil.CreateText(shadeNumber.ToString(), textPt, doc, 1, 0.015, 0, TextAlignFlags.TEF_ALIGN_CENTER | TextAlignFlags.TEF_ALIGN_MIDDLE, v);
                }
                shadeNumber += 1;
            }
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="bzData"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private XYZ getPt(TypesBaseBZ bzData)
        {
            //1.到达最底层
            if (bzData.LstTypesBZData == null || bzData.LstTypesBZData.Count == 0)
            {
                // A leaf returns its own BZPtLoc.
                return bzData.BZPtLoc;
            }
            // Only the first child is followed at each level, so a container's point is the point
            // of its first leaf.
            return getPt(bzData.LstTypesBZData[0]);
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="bzData"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private Autodesk.Revit.DB.View getViewByBZ(TypesBaseBZ bzData)
        {
            //1.到达最底层
            if (bzData.LstTypesBZData == null || bzData.LstTypesBZData.Count == 0)
            {
                // The view id is read from the leaf's StrViewGuid; an id that resolves to nothing,
                // or to something other than a View, gives null here.
                return doc.GetElement(bzData.StrViewGuid) as Autodesk.Revit.DB.View;
            }
            // As in getPt, only the first child is followed, so a container's view is the view of
            // its first leaf.
            return getViewByBZ(bzData.LstTypesBZData[0]);
        }
        #endregion 追加标注


        /// <summary>
        /// N2.根据JTArea 和 Shape分析，得到同一个类型的构件进行合并
        /// 1.根据颜色分组，
        /// 2.不同类型，但必须是相邻的构件没有其他构件相连。
        /// </summary>
        /// <param name="lstBZ"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private List<List<TypesBaseBZ>> AnalyseTypesBaseBZ(List<TypesBaseBZ> lstBZ)
        {
            #region "棣"
            //N0.计算边缘范围线
            for (int i = 0; i < lstBZ.Count; i++)
            {
                // Every item with a FilledRegion first gets a new bzNumberData holding its area,
                // perimeter and corner angles; other items keep their previous bzNumberData.
                GetRangeByDim(lstBZ[i]);
            }

            //N4.组合按照颜色分组的
            List<List<TypesBaseBZ>> resultLstLstTypes = new List<List<TypesBaseBZ>>();
            for (int i = 0; i < lstBZ.Count - 1; i++)
            {
                // Items without a shade region are left out of every group.
                if (lstBZ[i].ShadeRegion == null)
                {
                    continue;
                }

                bool isExist = false;
                for (int j = 0; j < resultLstLstTypes.Count; j++)
                {
                    // An item joins the first group whose first member's bzNumberData compares
                    // equal, and otherwise starts a new group, so the grouping depends on how
                    // BZNumberData.Equals is defined.
                    if (lstBZ[i].bzNumberData.Equals(resultLstLstTypes[j][0].bzNumberData))
                    {
                        isExist = true;
                        resultLstLstTypes[j].Add(lstBZ[i]);
                        break;
                    }
                }
                if (!isExist)
                {
                    resultLstLstTypes.Add(new List<TypesBaseBZ>() { lstBZ[i] });
                }
            }
            // Groups come back in the order in which their first members were met.
            return resultLstLstTypes;
            #endregion
        }

        /// <summary>
        /// Abstract--得到基本Shade 数据
        /// </summary>
        /// <param name="typesBZData"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void GetRangeByDim(TypesBaseBZ typesBZData)
        {
            #region 棣
            // Only a shade region that is a FilledRegion is measured.
            FilledRegion region = typesBZData.ShadeRegion as FilledRegion;
            if (region == null)
            {
                return;
            }
            //N1.得到范围线长度,有范围线时采用范围线数据
            BZNumberData curNumberData = new BZNumberData();
            // HOST_AREA_COMPUTED gives the region's area in Revit internal units, square feet.
            curNumberData.RangeArea = region.GetParameter(BuiltInParameter.HOST_AREA_COMPUTED).AsDouble();
            // The perimeter is summed from the ShadeRegionCL curves, in feet, rather than read
            // from the region element.
            foreach (Curve curve in typesBZData.ShadeRegionCL)
            {
                curNumberData.RangePerimeter += curve.Length;
            }

            //N2.闭合区域夹角计算
            List<Curve> lstCurve = ConvertCurveLoopToListCurve(typesBZData.ShadeRegionCL);
            // Appending the first curve again closes the loop, so the corner between the last and
            // the first edge is measured too; n edges give n angles.
            lstCurve.Add(lstCurve[0]);
            //2.1 得到夹角
            for (int i = 0; i < lstCurve.Count - 1; i++)
            {
                // Each corner angle is measured counterclockwise about Z, from the reversed
                // incoming edge to the outgoing edge, in the range 0 to 2π. For a square traced
                // counterclockwise, −X to +Y gives 3π/2 at every corner.
                XYZ dirFirst = (lstCurve[i] as Line).Direction.Negate();
                XYZ dirLast = (lstCurve[i + 1] as Line).Direction;
                double curAngle = dirFirst.AngleOnPlaneTo(dirLast, XYZ.BasisZ);
                curNumberData.LstDAngle.Add(curAngle);
            }

            // The new data replaces any earlier bzNumberData, including a sort number or prefix
            // set before.
            typesBZData.bzNumberData = curNumberData;
            #endregion
        }
        /// <summary>
        /// 
        /// </summary>
        /// <param name="curveloop"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private List<Curve> ConvertCurveLoopToListCurve(CurveLoop curveloop)
        {
            // A null loop gives null.
            if (curveloop == null)
            {
                return null;
            }
            // Copies the loop's curves in iteration order into a new list, which the caller can
            // extend without changing the loop.
            List<Curve> lstCurve = new List<Curve>();
            foreach (Curve line in curveloop)
            {
                lstCurve.Add(line);
            }
            return lstCurve;
        }
    }
}
