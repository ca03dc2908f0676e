/*
 * Reads reinforcement calculation results for the walls and structural columns shown in a Revit
 * view, and answers lookups by element UniqueId. The constructor first runs LoadData, which loads
 * model, grid, wall table and wall parameter data through the plane and wall assemblies and maps
 * the results with CSimWallProject.ReinMappedToRev, storing a horizontal spacing and an intensity
 * value. It then collects wall and column elements from the view, groups elements that
 * IsSamePlaceWith reports at the same place, and sorts each group tallest first. The groups, the
 * spacing, the intensity and the view they belong to are held in static fields, so every instance
 * shares them and a reload happens only for a different view or a forced update. GetWallCalValue
 * and GetColumnCalValue find the group that holds an element and have each member write into the
 * caller's lists.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using CommonBase;
using CommonBaseAssembly;
using CommonPackRevitObj;
using CommonPlaneAssembly;
using CommonWallAssembly;
using WelviVio.Controls;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

namespace WallDesign
{
    /// <summary>
    /// 配筋计算数据类
    /// </summary>
    public class WallCalculationData
    {

        /// <summary>
        /// 是否已提示
        /// </summary>
        private static bool bMsgTiped = false;
        /// <summary>
        /// 当前视图
        /// </summary>
        private static Autodesk.Revit.DB.View oView = null;

        /// <summary>
        /// 墙数据
        /// </summary>
        private List<WallData> listWall;

        /// <summary>
        /// 墙数据
        /// </summary>
        private static List<List<WallData>> wallDatas = null;

        /// <summary>
        /// 柱数据
        /// </summary>
        private List<ColumnData> listColumn;

        /// <summary>
        /// 柱数据
        /// </summary>
        private static List<List<ColumnData>> columnDatas = null;


        /// <summary>
        /// 文档
        /// </summary>
        private Autodesk.Revit.DB.Document doc;
        /// <summary>
        /// 命令集数据
        /// </summary>
        private ExternalCommandData revitData;
        /// <summary>
        /// 墙水平分布筋计算间距
        /// </summary>
        private static double dWallHoriSpace = 0;
        /// <summary>
        /// 墙水平分布筋计算间距
        /// </summary>
        public double WallHoriSpace
        {
            // Returns the static value copied from CSimWallProject.TotalInfo.SWH in LoadData; it
            // stays 0 until a load reaches that step and is shared by all instances.
            get
            {
                return dWallHoriSpace;
            }
        }
        /// <summary>
        /// 计算烈度
        /// </summary>
        private static int nIntensity = 0;
        /// <summary>
        /// 计算烈度
        /// </summary>
        public double Intensity
        {
            get
            {
                // The stored integer is scaled by 0.1: a swh of 7.6 from ReinMappedToRev is
                // rounded by Convert.ToInt32 to 8 and reported here as 0.8.
                return nIntensity*0.1;
            }
        }

        /// <summary>
        /// 视图
        /// </summary>
        private View view;

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="commandData"></param>
        /// <param name="doc"></param>
        /// <param name="view"></param>
        /// <param name="bForceUpdate"></param>
        public WallCalculationData(ExternalCommandData commandData, Autodesk.Revit.DB.Document doc, View view, bool bForceUpdate = false)
        {
            // The fields are set before the null check, so an instance built with a null view
            // keeps its document and command data but reads nothing and leaves the static cache as
            // it is.
            revitData = commandData;
            this.doc = doc;
            this.view = view;
            if (view == null)
            {
                return;
            }

            // The static cache is reused when it belongs to the same still-valid view, matched by
            // UniqueId; bForceUpdate makes the constructor reload anyway.
            if (oView != null && oView.IsValidObject && oView.UniqueId == view.UniqueId)
            {
                if (!bForceUpdate)
                    return;
            }
            // If LoadData returns false or throws, the constructor returns before the element
            // groups and oView are replaced, so the cache and the view it belongs to stay as the
            // last successful load left them.
            try
            {
                if (!LoadData())
                {
                    return;
                }
            }
            catch (Exception)
            {
                // bMsgTiped is static and is not reset here, so the warning for an exception
                // appears at most once across all instances.
                if (!bMsgTiped)
                {
                    HYMessageBox.Show("" + PubStringMethod.getCommStr("WarmingText,MsgLBL11") + "");
                    bMsgTiped = true;
                }
                return;
            }
            // oView is set last, after both group lists, so it names a view whose elements have
            // been collected.
            wallDatas = GetWallData();
            columnDatas = GetColumnData();
            oView = view;
        }

        /// <summary>
        /// 读取墙数据
        /// </summary>
        private List<List<WallData>> GetWallData()
        {
            // Elements whose WallData has a null UniqueId are dropped before grouping.
            listWall = new List<WallData>();
            foreach (Autodesk.Revit.DB.Element wall in getElementFromView(Autodesk.Revit.DB.BuiltInCategory.OST_Walls, view))
            {
                WallData item = new WallData(wall, doc);
                if (item.UniqueId != null)
                    listWall.Add(item);
            }
            List<List<WallData>> temp = new List<List<WallData>>();
            // Each wall is compared only with the first wall of every existing group, using a
            // tolerance of 0.015. The loop does not stop at the first match, so a wall that
            // matches the heads of two groups is added to both, and a wall that matches no head
            // starts a new group.
            foreach (WallData wdItem in listWall)
            {
                bool isFind = true;
                for (int i = 0; i < temp.Count; i++)
                {
                    if (temp[i][0].IsSamePlaceWith(wdItem, 0.015))
                    {
                        temp[i].Add(wdItem);
                        isFind = false;
                    }
                }
                if (isFind)
                {
                    List<WallData> wds = new List<WallData>();
                    wds.Add(wdItem);
                    temp.Add(wds);
                }
            }
            foreach (List<WallData> wds in temp)
            {
                // Comparing b with a sorts heights in descending order: walls of heights 3.0 and
                // 4.5 end up as 4.5, 3.0, so index 0 of each group is the tallest.
                wds.Sort(delegate (WallData a, WallData b)
                {
                    return b.Height.CompareTo(a.Height);
                });
            }
            return temp;
        }

        /// <summary>
        /// 读取柱数据
        /// </summary>
        private List<List<ColumnData>> GetColumnData()
        {
            // Same collection and grouping as GetWallData, but for structural columns and with the
            // tighter tolerance 0.001 passed to IsSamePlaceWith.
            listColumn = new List<ColumnData>();
            foreach (Autodesk.Revit.DB.Element wall in getElementFromView(Autodesk.Revit.DB.BuiltInCategory.OST_StructuralColumns, view))
            {
                ColumnData item = new ColumnData(wall, doc);
                if (item.UniqueId != null)
                    listColumn.Add(item);
            }
            List<List<ColumnData>> temp = new List<List<ColumnData>>();
            foreach (ColumnData cdItem in listColumn)
            {
                bool isFind = true;
                for (int i = 0; i < temp.Count; i++)
                {
                    if (temp[i][0].IsSamePlaceWith(cdItem, 0.001))
                    {
                        temp[i].Add(cdItem);
                        isFind = false;
                    }
                }
                if (isFind)
                {
                    List<ColumnData> cds = new List<ColumnData>();
                    cds.Add(cdItem);
                    temp.Add(cds);
                }
            }
            foreach (List<ColumnData> cds in temp)
            {
                // Tallest column first, as for walls.
                cds.Sort(delegate (ColumnData a,ColumnData b)
                {
                    return b.Height.CompareTo(a.Height);
                });
            }
            return temp;
        }

        /// <summary>
        /// 获取当前视图的指定类型图元
        /// </summary>
        /// <param name="type"></param>
        /// <param name="newView"></param>
        private List<Element> getElementFromView(BuiltInCategory type, View newView)
        {
            // A collector built with a view id returns only elements visible in that view; the
            // category filter then keeps the requested built-in category.
            FilteredElementCollector collector1 = new FilteredElementCollector(doc, newView.Id);
            ElementCategoryFilter slab001 = new ElementCategoryFilter(type);
            return collector1.WherePasses(slab001).ToList<Element>();
        }

        /// <summary>
        /// 读取Revit模型数据
        /// </summary>
        private bool LoadData()
        {
            // If GetRevitModelPath finds no path, loading is skipped rather than failing, and the
            // ModelRelate count check below decides whether to continue.
            CommonPlaneAssembly.PLANE001001 strMainModel = new CommonPlaneAssembly.PLANE001001();
            if (strMainModel.GetRevitModelPath(doc, revitData, false))
            {
                if (!strMainModel.LoadModelRelateData(false))
                {
                    return false;
                }
            }
            if (strMainModel.ModelRelate.Count == 0)
            {
                HYMessageBox.Show("" + PubStringMethod.getCommStr("WarmingText,MsgLBL01") + "");
                return false;
            }

            // Grid data follows the same rule: a missing path is tolerated, and only a failed load
            // aborts.
            CommonPlaneAssembly.PLANE002001 strGrid = new CommonPlaneAssembly.PLANE002001();
            if (strGrid.GetRevitModelPath(doc, revitData, false))
            {
                if (!strGrid.LoadData())
                {
                    return false;
                }
            }

            // Unlike the two steps above, a missing wall table path returns false, while a failed
            // load shows a warning and returns true. The constructor then still collects elements,
            // but ReinMappedToRev is skipped and the spacing and intensity keep their earlier
            // values.
            CommonWallAssembly.WALL001001 strWallTable = new CommonWallAssembly.WALL001001();
            if (strWallTable.GetRevitModelPath(doc, revitData, true))
            {
                if (!strWallTable.LoadData())
                {
                    MessageBox.Show("" + PubStringMethod.getCommStr("WarmingText,MsgLBL02") + "");
                    return true;
                }
            }
            else
            {
                return false;
            }

            // Same path and load rules as the wall table.
            CommonWallAssembly.WALL001002 strWallParameter = new CommonWallAssembly.WALL001002();
            if (strWallParameter.GetRevitModelPath(doc, revitData, true))
            {
                if (!strWallParameter.LoadData())
                {
                    MessageBox.Show("" + PubStringMethod.getCommStr("WarmingText,MsgLBL03") + "");
                    return true;
                }
            }
            else
            {
                return false;
            }

            CSimWallProject pp = new CSimWallProject(revitData);
            Autodesk.Revit.DB.Document doc1 = doc;
            Autodesk.Revit.UI.ExternalCommandData revitData1 = revitData;
            Rectangle_Structure rec = null;
            try
            {
                // A failure to get the window rectangle is caught and returns false before any
                // mapping is done.
                rec = PubMathMethod.GetWindowRectangle(revitData);
            }
            catch
            {
                MessageBox.Show("" + PubStringMethod.getCommStr("WarmingText,MsgLBL04") + "");
                return false;
            }
            pp.MyWinPro = new TheWindows(rec);
            double swh = 0;
            int modelNum = 0;
            // Picks the first ModelRelate entry whose IfActiv is set. If none is active, modelNum
            // stays 0, which is in range because the count was checked above to be non-zero.
            for (int i = 0; i < strMainModel.ModelRelate.Count; i++)
            {
                if (strMainModel.ModelRelate[i].IfActiv)
                {
                    modelNum = i;
                    break;
                }
            }
            // swh is passed by ref and read back as the intensity, while the spacing comes from
            // pp.TotalInfo after the call; both static values change only when this call returns
            // normally.
            pp.ReinMappedToRev(doc1, revitData1, strMainModel, strGrid, strMainModel.ModelRelate[modelNum], strWallParameter, ref swh);
            dWallHoriSpace = pp.TotalInfo.SWH;
            nIntensity = Convert.ToInt32(swh);
            return true;
        }

        /// <summary>
        /// 获取墙及其钢筋面积
        /// </summary>
        /// <param name="strWallGuid"></param>
        /// <returns></returns>
        public bool GetWallCalValue(string strWallGuid, ref List<double> As, ref List<double>  Ash, ref List<double> Nfw, ref List<double> Rcw, ref List<double> Uc, ref List<double> Fy, ref List<double> Fyv, ref List<double> Fyw, ref string errMessage)
        {
            errMessage = "";
            // A null or empty id is rejected before the cache is searched.
            if (strWallGuid == null || strWallGuid.Length == 0)
            {
                errMessage = "" + PubStringMethod.getCommStr("WarmingText,MsgLBL05") + "!";
                return false;
            }
            // This test also covers a static cache that no successful earlier load has filled.
            if (wallDatas == null || wallDatas.Count == 0)
            {
                errMessage = "" + PubStringMethod.getCommStr("WarmingText,MsgLBL06") + "!";
                return false;
            }
            // item starts empty so that an id found in no group leaves Count at 0 and gives the
            // not-found message. The inner break stops at the first match and isFind ends the
            // outer loop, so the first group holding the id is used.
            List<WallData> item = new List<WallData>();
            // The search runs over the static cache, which holds the view last loaded, not
            // necessarily this instance's view.
            foreach (List<WallData> items in wallDatas)
            {
                bool isFind = false;
                foreach (WallData data in items)
                {
                    if (data.UniqueId == strWallGuid)
                    {
                        item = items;
                        isFind = true;
                        break;
                    }
                }
                if (isFind)
                {
                    break;
                }
            }
            if (item.Count == 0)
            {
                errMessage = "" + PubStringMethod.getCommStr("WarmingText,MsgLBL07") + "!";
                return false;
            }
            // The caller's lists are replaced with new ones rather than added to, so any values
            // they held are discarded. Every wall of the group, tallest first, then writes into
            // the same eight lists through SetValue.
            As = new List<double>();
            Ash = new List<double>();
            Nfw = new List<double>();
            Rcw = new List<double>();
            Uc = new List<double>();
            Fy = new List<double>();
            Fyv = new List<double>();
            Fyw = new List<double>();
            foreach (WallData wallData in item)
            {
                wallData.SetValue(ref As, ref Ash, ref Nfw, ref Rcw, ref Uc, ref Fy, ref Fyv, ref Fyw);
            }
            return true;
        }


        /// <summary>
        /// 获取柱及其钢筋面积
        /// </summary>
        /// <param name="strColumnGuid"></param>
        /// <returns></returns>
        public bool GetColumnCalValue(string strColumnGuid, ref List<int> Asc, ref List<int> Asx, ref List<int> Asy, ref List<int> Asv, ref List<int> Asv0, ref List<int> Asvj, ref List<double> Rcc, ref List<double> Rotation, ref List<double> Uc, ref List<double> Fy, ref List<double> Fyv, ref List<double> Nfc, ref string errMessage)
        {
            // Follows the same steps as GetWallCalValue over the static column cache, with twelve
            // output lists, six of them integer lists.
            errMessage = "";
            if (strColumnGuid == null || strColumnGuid.Length == 0)
            {
                errMessage = "" + PubStringMethod.getCommStr("WarmingText,MsgLBL08") + "";
                return false;
            }
            if (columnDatas == null || columnDatas.Count == 0)
            {
                errMessage = "" + PubStringMethod.getCommStr("WarmingText,MsgLBL09") + "";
                return false;
            }
            List<ColumnData> item = new List<ColumnData>();
            foreach (List<ColumnData> items in columnDatas)
            {
                bool isFind = false;
                foreach (ColumnData data in items)
                {
                    if (data.UniqueId == strColumnGuid)
                    {
                        item = items;
                        isFind = true;
                        break;
                    }
                }
                if (isFind)
                {
                    break;
                }
            }
            if (item.Count == 0)
            {
                errMessage = "" + PubStringMethod.getCommStr("WarmingText,MsgLBL10") + "";
                return false;
            }
            // Fresh lists again; each column of the group, tallest first, writes into them through
            // SetValue.
            Asc = new List<int>();
            Asx = new List<int>();
            Asy = new List<int>();
            Asv = new List<int>();
            Asv0 = new List<int>();
            Asvj = new List<int>();
            Rcc = new List<double>();
            Rotation = new List<double>();
            Uc = new List<double>();
            Fy = new List<double>();
            Fyv = new List<double>();
            Nfc = new List<double>();
            foreach (ColumnData colData in item)
            {
                colData.SetValue(ref Asc, ref Asx, ref Asy, ref Asv, ref Asv0, ref Asvj, ref Rcc, ref Rotation, ref Uc, ref Fy, ref Fyv, ref Nfc);
            }
            return true;
        }
    }
}
