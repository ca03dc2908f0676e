/*
 * Holds, as static fields, the ductility settings, simulated wall project, seismic intensity and
 * floor height list that ReadCalInfo loads, and matches Revit columns and walls against that
 * project's calculation results. ReadCalInfo must run first. Later calls return at once while the
 * statics stay set, until DisposeStaticData clears them. GetSortLevelElevation turns a view's plot
 * floor levels into descending elevations in feet and caches them per view. CalColumnValues and
 * CalWallValues move each element to each elevation and skip locations already collected. The
 * MatchJiSuanShuData overloads then find the floor at that elevation and the first calculated
 * member within tolerance.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using HYRevitCode.XYZUtility;
using System.Windows;
using CommonPlaneAssembly;
using CommonWallAssembly;
using CommonPackRevitObj;
using WallDesign.WallBZ.BZNumber;
using CommonMethod;
using HYCodeBase.Math;

namespace WallDesign.WallBZ
{
    /// <summary>
    /// 计算数据管理类
    /// </summary>
    public class CalDataManager
    {
        /// <summary>
        /// 全局增强延性构造措施数据
        /// </summary>
        public static WALL001001 SWall001001;
        /// <summary>
        /// 局部增强延性构造措施数据
        /// </summary>
        public static WALL001002 SWall001002;
        /// <summary>
        /// 计算全局的Project
        /// </summary>
        public static CSimWallProject SWallProject;
        /// <summary>
        /// 全局地震烈度
        /// </summary>
        public static double SDIntensity;
        /// <summary>
        /// 视图和相应的绘图标高字典，为2021新增需求
        /// </summary>
        public static Dictionary<View, List<double>> SDic_View_LstEle;

        /// <summary>
        /// 上楼层分界线
        /// </summary>
        public static List<CSimTotalFloorHeight> SFloorHeightList;

        /// <summary>
        /// 整体模型箍筋最大间距，在配筋图中会用到,在配筋图计算时赋值
        /// </summary>
        public static double WholeModelHoopSpace;
        
        #region 成员方法
        /// <summary>
        /// 释放静态数据
        /// </summary>
        public static void DisposeStaticData()
        {
            // Nulling these fields makes the next ReadCalInfo call reload everything. Clearing
            // SDic_View_LstEle also drops the per-view elevation cache, so it is rebuilt on the
            // next request.
            SWall001001     = null;
            SWall001002 = null;
            SWallProject = null;
            SDic_View_LstEle = null;
            // -1 is the sentinel ReadCalInfo checks to decide whether intensity has been loaded.
            SDIntensity = -1;
            SFloorHeightList = null;
        }

        /// <summary>
        /// 获取相应的绘图楼层信息
        /// </summary>
        public static WallPlotFloorInfo GetWallPlotFloorInfo(View view, WALL001002 wall_001002)
        {
            // Views without a generating level, such as some non-plan views, get no plot floor.
            if (view.GenLevel == null)
            {
                return null;
            }

            double dViewElevation = view.GenLevel.Elevation;//映射的标高

            // The first plot floor whose PlotFloorLevel text appears in the view name wins. Only
            // floors with at least two levels qualify, which GetSortLevelElevation relies on so
            // that a level is left after it drops one.
            foreach (WallPlotFloorInfo plotFloor in wall_001002.PlotFloorList)
            {
                if (plotFloor.LevelList != null && plotFloor.LevelList.Count >= 2 && view.Name.Contains(plotFloor.PlotFloorLevel))
                {
                    return plotFloor;
                }
            }

            return null;
        }


        /// <summary>
        /// 降序排列标高
        /// </summary>
        public static List<double> GetSortLevelElevation(View view, WALL001002 wall_001002)
        {
            // The view must have a generating level, which GetWallPlotFloorInfo also requires.
            if (view.GenLevel == null)
            {
                return null;
            }

            //对于同一个View的绘图范围分割来说，计算标高肯定是同一个范围，本方法会被绘制柱、剪力墙的PlanAction调用多次，在此做一次缓存
            if (SDic_View_LstEle != null && SDic_View_LstEle.ContainsKey(view))
            {
                // The cached list is returned by reference, so a caller that changes it also
                // changes what later calls for the same view receive.
                return SDic_View_LstEle[view];
            }

            WallPlotFloorInfo plotFloorInfo = GetWallPlotFloorInfo(view, wall_001002);
            if (plotFloorInfo == null)
            {
                return null;
            }
            List<double> lstLevel = plotFloorInfo.LevelList;

            // Works on a copy so that the LevelList held by the plot floor keeps its order and its
            // metre values.
            List<double> lstLevelCopy = new List<double>();
            lstLevelCopy.AddRange(lstLevel);
            lstLevelCopy.Sort();
            lstLevelCopy.Reverse();
            for (int i = 0; i < lstLevelCopy.Count; i++ )
            {
                // Levels are stored in metres and converted to feet here. For example, levels 0,
                // 3.0 and 6.0 sort to 6.0, 3.0, 0, and become about 19.685, 9.843 and 0 feet.
                lstLevelCopy[i] = UnitUtility.MMToFeet(lstLevelCopy[i] * 1000.0);
            }

            //移除最后一个元素
            lstLevelCopy.RemoveAt(lstLevelCopy.Count - 1);

            if (SDic_View_LstEle == null)
            {
                SDic_View_LstEle = new Dictionary<View, List<double>>();
            }

            // Cannot hit a duplicate key because the ContainsKey check above has already returned
            // for a cached view.
            SDic_View_LstEle.Add(view, lstLevelCopy);

            return lstLevelCopy;
        }

        /// <summary>
        /// 读取计算信息  自动读加密构造柱、剪力墙两张表   智能填充墙不再读SpecialInfo.xml
        /// </summary>
        public static bool ReadCalInfo(Document doc, ExternalCommandData commandData)
        {
            // All four statics must already be set for the loaded data to be reused. If an earlier
            // call failed partway, everything is read again.
            if (SWall001001 != null && SWall001002 != null && SWallProject != null && SDIntensity != -1.0)
            {
                return true;
            }

            //读取建模相关信息
            //获取PLANE001001-RevitModelRelate替换内容
            PLANE001001 plane001001 = new PLANE001001();
            // The plane data is optional here: when no model path is found, loading is skipped and
            // reading continues. Only a found path that then fails to load stops the method.
            if (plane001001.GetRevitModelPath(doc, commandData, false))
            {
                if (!plane001001.LoadModelRelateData(false))
                {
                    return false;
                }
            }

            //获取PLANE002001-SpecialCheckData特殊校验信息
            PLANE002001 plane002001 = new PLANE002001();
            if (plane002001.GetRevitModelPath(doc, commandData, false))
            {
                if (!plane002001.LoadData())
                {
                    return false;
                }
            }

            //全局增强延性构造措施
            SWall001001 = new WALL001001();
            // Unlike the plane data, both ductility records are required, so a missing model path
            // returns false at once.
            if (SWall001001.GetRevitModelPath(doc, commandData, true))
            {
                if (!SWall001001.LoadData())
                {
                    MessageBox.Show("请先录入“全局增强延性构造措施”参数信息！");
                    return false;
                }
            }
            else
            {
                return false;
            }


            //局部增强延性构造措施
            SWall001002 = new WALL001002();
            if (SWall001002.GetRevitModelPath(doc, commandData, true))
            {
                if (!SWall001002.LoadData())
                {
                    MessageBox.Show("请先录入“局部增强延性构造措施”参数信息！");
                    return false;
                }
            }
            else
            {
                return false;
            }

            // A new project is created on each full read. Its window rectangle must be set before
            // ReinMappedToRev maps the model.
            SWallProject = new CSimWallProject(commandData);

            Rectangle_Structure rect = null;
            try
            {
                // Any exception while reading the model extent aborts the read with a message.
                // SWallProject stays set but incomplete, and the intensity stays unset, so the
                // next call reads everything again.
                rect = CommonBase.PubMathMethod.GetWindowRectangle(commandData);
            }
            catch
            {
                MessageBox.Show("获取当前模型的长、宽值失败，Revit中模型可能位于原点！");
                return false;
            }
            SWallProject.MyWinPro = new CommonBaseAssembly.TheWindows(rect);

            // Uses the first active model relation; if none is active, index 0 is used, and an
            // empty ModelRelate returns false.
            if (plane001001.ModelRelate.Count == 0)
            {
                return false;
            }
            int n = 0;
            for (int i = 0; i < plane001001.ModelRelate.Count; i++)
            {
                if (plane001001.ModelRelate[i].IfActiv)
                {
                    n = i;
                    break;
                }
            }

            //建模平面格式映射
            SFloorHeightList = SWallProject.ReinMappedToRev(doc, commandData, plane001001, plane002001,
                                                            plane001001.ModelRelate[n], SWall001002, ref SDIntensity);
            // ReinMappedToRev returns the intensity scaled by ten through the ref argument. A
            // returned 80, for example, is stored as 8.
            SDIntensity = SDIntensity / 10;

            // Without total info the read still counts as successful, and WholeModelHoopSpace
            // keeps its previous value.
            if (SWallProject.TotalInfo == null)
            {
                return true;
            }

            WholeModelHoopSpace = SWallProject.TotalInfo.SWH;

            return true;
        }

        /// <summary>
        /// 计算柱的基础数据
        /// </summary>
        public static List<ColumnCalData> CalColumnValues(List<double> lstLevel, List<FamilyInstance> lstColumn, CSimWallProject wallProject)
        {
            // Each result is tied to one elevated location. Duplicates at the same point are
            // prevented by the ExistColumnData checks before matching.
            List<ColumnCalData> lstColumnCalData = new List<ColumnCalData>();
            foreach (FamilyInstance column in lstColumn)
            {
                if (column == null)
                {
                    continue;
                }

                // Checks the column's own inserted point, at its model Z, against the points
                // already collected. Only a result whose stored location equals that point causes
                // a skip.
                if (ExistColumnData(lstColumnCalData, column))
                {
                    continue;
                }

                // Assumes a point-based column. For any other location type the cast yields null
                // and the Point access throws.
                XYZ xyzCenter = (column.Location as LocationPoint).Point;

                foreach (double dLevelValue in lstLevel)
                {
                    // Only Z changes on each pass, so reusing the variable keeps the column's plan
                    // position for every level.
                    xyzCenter = xyzCenter.SetPointZValue(dLevelValue);

                    // Two columns at the same plan position produce the same elevated points, so
                    // only the first is matched at each level.
                    if (ExistColumnData(lstColumnCalData, xyzCenter))
                    {
                        continue;
                    }

                    // Returns null when no calculation floor sits at this elevation or no
                    // calculated column lies within tolerance. Such levels are simply left out.
                    ColumnCalData columnCalData = MatchJiSuanShuData(xyzCenter, dLevelValue, wallProject);
                    if (columnCalData != null)
                    {
                        lstColumnCalData.Add(columnCalData);
                    }
                }
            }

            return lstColumnCalData;
        }

        /// <summary>
        /// 计算墙的基础数据
        /// </summary>
        public static List<WallCalData> CalWallValues(List<double> lstLevel, List<Wall> lstWall, CSimWallProject wallProject)
        {
            List<WallCalData> lstWallCalData = new List<WallCalData>();
            foreach (Wall wall in lstWall)
            {
                if (wall == null)
                {
                    continue;
                }

                // Compares the wall's original end points, at model Z, in either direction against
                // the collected results.
                if (ExistWallData(lstWallCalData, wall))
                {
                    continue;
                }

                // Assumes a curve-based wall. Other location types make the cast null and the
                // Curve access throw.
                Curve curveWall = (wall.Location as LocationCurve).Curve;

                XYZ ptS = curveWall.GetEndPoint(0);
                XYZ ptE = curveWall.GetEndPoint(1);

                foreach (double dLevelValue in lstLevel)
                {
                    // Both end points are moved to each level while their plan positions are kept.
                    // The model curve length is passed on unchanged to choose the matching
                    // tolerance.
                    ptS = ptS.SetPointZValue(dLevelValue);
                    ptE = ptE.SetPointZValue(dLevelValue);

                    if (ExistWallData(lstWallCalData, ptS, ptE))
                    {
                        continue;
                    }

                    // A null result only happens when no calculation floor matches the level.
                    // Otherwise the overload returns a matched or default record.
                    WallCalData wallCalData = MatchJiSuanShuData(ptS, ptE, dLevelValue, curveWall.Length, wallProject);
                    if (wallCalData != null)
                    {
                        lstWallCalData.Add(wallCalData);
                    }
                }
            }

            return lstWallCalData;
        }

        /// <summary>
        /// 计算墙的基础数据 根据定义的截断值计算
        /// </summary>
        public static List<WallCalData> CalWallValuesByDefineLevel(double dLevel, List<Wall> lstWall, CSimWallProject wallProject)
        {
            List<WallCalData> lstWallCalData = new List<WallCalData>();
            foreach (Wall wall in lstWall)
            {
                if (wall == null)
                {
                    continue;
                }

                if (ExistWallData(lstWallCalData, wall))
                {
                    continue;
                }

                Curve curveWall = (wall.Location as LocationCurve).Curve;

                XYZ ptS = curveWall.GetEndPoint(0);
                XYZ ptE = curveWall.GetEndPoint(1);

                // Same flow as CalWallValues, but only the single given elevation is tried for
                // each wall.
                ptS = ptS.SetPointZValue(dLevel);
                ptE = ptE.SetPointZValue(dLevel);

                if (ExistWallData(lstWallCalData, ptS, ptE))
                {
                    continue;
                }

                WallCalData wallCalData = MatchJiSuanShuData(ptS, ptE, dLevel, curveWall.Length, wallProject);
                if (wallCalData != null)
                {
                    lstWallCalData.Add(wallCalData);
                }

            }

            return lstWallCalData;
        }

        /// <summary>
        /// 获得截开楼层的标高值
        /// </summary>
        public static bool GetDefineLevel(List<double> lstLevel, ref double dLevelEle)
        {
            try
            {
                // Takes the first floor height entry's fixed end level, finds it in lstLevel by
                // exact double equality, and returns the following entry. With descending levels
                // 19.0 and 9.0 and a fixed end of 19.0, the result is 9.0. If the fixed end is the
                // last entry, the index is out of range. A null or empty SFloorHeightList also
                // throws. In all these cases the method returns false. If the value is absent,
                // IndexOf gives -1 and the first level is taken.
                double dEle = Convert.ToDouble(SFloorHeightList[0].FixedEndLevel);
                int n = lstLevel.IndexOf(dEle);
                dLevelEle = lstLevel[n + 1];

                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// 是否混齐过集合中的某一墙数据
        /// </summary>
        public static bool ExistWallData(List<WallCalData> lstWallCalData, Wall wall)
        {
            // Delegates with the wall's unmodified end points, so Z is the model Z, not a level
            // elevation.
            Curve curveWall = (wall.Location as LocationCurve).Curve;

            return ExistWallData(lstWallCalData, curveWall.GetEndPoint(0), curveWall.GetEndPoint(1));
        }

        /// <summary>
        /// 是否混齐过集合中的某一柱数据
        /// </summary>
        public static bool ExistColumnData(List<ColumnCalData> lstColumnCalData, XYZ pt)
        {
            foreach (ColumnCalData columnCalData in lstColumnCalData)
            {
                // Matching is left to ColumnCalData.Equals with the point as argument.
                if (columnCalData.Equals(pt))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// 是否混齐过集合中的某一柱数据
        /// </summary>
        public static bool ExistColumnData(List<ColumnCalData> lstColumnCalData, FamilyInstance column)
        {
            // Same point-based location assumption as in CalColumnValues.
            XYZ xyzPosition = (column.Location as LocationPoint).Point;

            return ExistColumnData(lstColumnCalData, xyzPosition);
        }

        /// <summary>
        /// 是否混齐过集合中的某一墙数据
        /// </summary>
        public static bool ExistWallData(List<WallCalData> lstWallCalData, XYZ ptS, XYZ ptE)
        {
            foreach (WallCalData wallCalData in lstWallCalData)
            {
                // Walls are treated as undirected. The same end points in reversed order also
                // count as already present.
                if (XYZUtilityMethod.IsEqual(ptS, wallCalData.PtS) && XYZUtilityMethod.IsEqual(ptE, wallCalData.PtE))
                {
                    return true;
                }
                if (XYZUtilityMethod.IsEqual(ptS, wallCalData.PtE) && XYZUtilityMethod.IsEqual(ptE, wallCalData.PtS))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// 某个楼层的构件数据 匹配计算数据
        /// </summary>
        public static ColumnCalData MatchJiSuanShuData(XYZ pt, double dLevelValue, CSimWallProject wallProject)
        {
            CSimFloor_Rev curFloor = null;
            // FloorLev is in millimetres and is converted to feet before the tolerance comparison
            // with the level. The first floor that matches is used.
            foreach (CSimFloor_Rev hyFloor in wallProject.Floor)
            {
                if (UnitUtility.MMToFeet(hyFloor.FloorLev).IsEqual(dLevelValue))
                {
                    curFloor = hyFloor;
                    break;
                }
            }
            if (curFloor == null)
            {
                return null;
            }

            // Fixed plan tolerance, in feet, between the elevated column point and the calculation
            // column's start point.
            double dOffset = 1.0;

            foreach (var column in curFloor.Column)
            {
                if (column == null)
                {
                    continue;
                }

                // The calculation coordinates are in millimetres. Only the first column within
                // tolerance is used, and the result keeps the Revit point pt rather than the
                // calculation point.
                XYZ xyzCenter = new XYZ(UnitUtility.MMToFeet(column.Stx), UnitUtility.MMToFeet(column.Sty), UnitUtility.MMToFeet(column.Stz));

                if (!XYZUtilityMethod.IsEqual(pt, xyzCenter, dOffset))
                {
                    continue;
                }

                return new ColumnCalData
                {
                    ColumnLoc = pt,

                    CornerBarArea = column.Asc,
                    StirrupArea = column.Asv,
                    StirrupAreaBase = column.Asv0,
                    StirrupAreaJoint = column.Asvj,
                    BarAreaX = column.Asx,
                    BarAreaY = column.Asy,
                    AxialCompressionRatio = column.Uc,
                    AxialForce = column.Nfc,
                    ConcreteStrength = column.Rcc,

                    Angle = column.Angle,

                    ColZjStren = column.Fy,
                    ColGjStren = column.Fyv
                };
            }

            return null;
        }

        /// <summary>
        /// 某个楼层的构件数据 匹配计算数据 & 构件长度
        /// </summary>
        public static WallCalData MatchJiSuanShuData(XYZ ptS, XYZ ptE, double dLevelValue, double dWallLength, CSimWallProject wallProject)
        {
            // Floor selection works as in the column overload: the first floor whose level in feet
            // equals the given elevation.
            CSimFloor_Rev curFloor = null;
            foreach (CSimFloor_Rev hyFloor in wallProject.Floor)
            {
                if (UnitUtility.MMToFeet(hyFloor.FloorLev).IsEqual(dLevelValue))
                {
                    curFloor = hyFloor;
                    break;
                }
            }
            if (curFloor == null)
            {
                return null;
            }

            List<WallCalData> lstWallCal = new List<WallCalData>();
            // CreateBound throws if the two points are closer than Revit's short curve tolerance,
            // so ptS and ptE must be distinct.
            Line lineRevit = Line.CreateBound(ptS, ptE);

            double dOffset = 1.0;
            // Walls longer than 6.0 feet get a 2.0 foot end point tolerance instead of 1.0.
            if (6.0.LessThan(dWallLength))
            {
                dOffset = 2.0;
            }

            foreach (var wall in curFloor.Wall)
            {
                if (wall == null)
                {
                    continue;
                }

                // Calculation wall end points are converted from millimetres to feet to build a
                // comparable line.
                XYZ xyzBMPoint = new XYZ(UnitUtility.MMToFeet(wall.Stx), UnitUtility.MMToFeet(wall.Sty), UnitUtility.MMToFeet(wall.Stz));
                XYZ xyzEPoint = new XYZ(UnitUtility.MMToFeet(wall.Endx), UnitUtility.MMToFeet(wall.Endy), UnitUtility.MMToFeet(wall.Endz));

                Line lineWall = Line.CreateBound(xyzBMPoint, xyzEPoint);

                if (!XYZUtils.IsPointsOnSameLine(new List<XYZ> { ptS, ptE, xyzBMPoint, xyzEPoint }, lineRevit.Direction, 0.1))//判断方向都相同
                {
                    continue;
                }

                // An exact end-to-end match within tolerance, in either direction, returns this
                // calculation wall's data.
                if ((XYZUtilityMethod.IsEqual(ptS, xyzBMPoint, dOffset) && XYZUtilityMethod.IsEqual(ptE, xyzEPoint, dOffset)) ||
                     (XYZUtilityMethod.IsEqual(ptS, xyzEPoint, dOffset) && XYZUtilityMethod.IsEqual(ptE, xyzBMPoint, dOffset)))
                {
                    return new WallCalData
                    {
                        PtS = ptS,
                        PtE = ptE,

                        As = wall.As,
                        Ash = wall.Ash,
                        ZhouYaBi = wall.Uc,
                        Nfw = wall.Nfw,
                        Rcw = wall.Rcw,
                        MjSteelStren = wall.Fy,
                        HjSteelStren = wall.Fyv,
                        VjSteelStren = wall.Fyw
                    };
                }

                // For collinear walls whose ends do not match, any relation other than NoRelation
                // or Intersect, such as partial overlap, still returns this wall's data. So the
                // first overlapping calculation wall supplies the values.
                XYZUtils.LinesLocEnum lineRelation = XYZUtils.GetLinesLoc(lineRevit, lineWall);
                if (lineRelation == XYZUtils.LinesLocEnum.NoRelation || lineRelation == XYZUtils.LinesLocEnum.Intersect)
                {
                    continue;//没有关系，不可能相交
                }

                return new WallCalData
                {
                    PtS = ptS,
                    PtE = ptE,

                    As = wall.As,
                    Ash = wall.Ash,
                    ZhouYaBi = wall.Uc,
                    Nfw = wall.Nfw,
                    Rcw = wall.Rcw,
                    MjSteelStren = wall.Fy,
                    HjSteelStren = wall.Fyv,
                    VjSteelStren = wall.Fyw
                };
            }

            //检查墙 取最保守值处理
            WallCalData wallCalDataRes = new WallCalData();
            // If no calculation wall matches, a default record with these fixed values is returned
            // instead of null. Callers therefore always get data for a level that has a floor.
            wallCalDataRes.PtS = ptS;
            wallCalDataRes.PtE = ptE;

            wallCalDataRes.As = 0.0;
            wallCalDataRes.Ash = 0.0;
            wallCalDataRes.ZhouYaBi = 0.0;
            wallCalDataRes.Nfw = 4.0;
            wallCalDataRes.Rcw = 30.0;
            wallCalDataRes.MjSteelStren = 360.0;
            wallCalDataRes.HjSteelStren = 360.0;
            wallCalDataRes.VjSteelStren = 360.0;
            foreach (WallCalData wallCalData in lstWallCal)
            {
                wallCalDataRes.As = wallCalDataRes.As.LessThan(wallCalData.As) ? wallCalData.As : wallCalDataRes.As;
                wallCalDataRes.Ash = wallCalDataRes.Ash.LessThan(wallCalData.Ash) ? wallCalData.Ash : wallCalDataRes.Ash;
                wallCalDataRes.ZhouYaBi = wallCalDataRes.ZhouYaBi.LessThan(wallCalData.ZhouYaBi) ? wallCalData.ZhouYaBi : wallCalDataRes.ZhouYaBi;
                wallCalDataRes.Nfw = wallCalDataRes.Nfw.LessThan(wallCalData.Nfw) ? wallCalDataRes.Nfw : wallCalData.Nfw;
                wallCalDataRes.Rcw = wallCalDataRes.Rcw.LessThan(wallCalData.Rcw) ? wallCalData.Rcw : wallCalDataRes.Rcw;
                wallCalDataRes.MjSteelStren = wallCalDataRes.MjSteelStren.LessThan(wallCalData.MjSteelStren) ? wallCalData.MjSteelStren : wallCalDataRes.MjSteelStren;
                wallCalDataRes.HjSteelStren = wallCalDataRes.HjSteelStren.LessThan(wallCalData.HjSteelStren) ? wallCalData.HjSteelStren : wallCalDataRes.HjSteelStren;
                wallCalDataRes.VjSteelStren = wallCalDataRes.VjSteelStren.LessThan(wallCalData.VjSteelStren) ? wallCalData.VjSteelStren : wallCalDataRes.VjSteelStren;
            }

            return wallCalDataRes;
        }
        
        #endregion
    }
}
