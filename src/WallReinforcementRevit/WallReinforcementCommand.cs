/*
 * Reads wall reinforcement results for the active view and places one annotation family instance
 * per group of stacked walls, after deleting the annotations drawn by earlier runs. Execute drives
 * the whole flow in a fixed order: it loads the analysis data, deletes old instances in their own
 * transaction, reads the user settings, groups the walls by plan position, builds the placers, and
 * only then opens the drawing transaction. The settings object and the grouped wall list are
 * stored in fields because the string builders and GetPlacers read them, so both must be set
 * before GetPlacers runs.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using CommonBase;
using CommonBaseAssembly;
using CommonMethod;
using CommonPackRevitObj;
using CommonPlaneAssembly;
using CommonWallAssembly;
using FamilyPlacement;
using WelviVio.Controls;
using WelviVio.Revit;
using System;
using System.Collections.Generic;
using System.Linq;
using WallDesign;
using WallDesign.WallCalculationText;
using MessageBox = System.Windows.MessageBox;

namespace WallReinforcementRevit
{
    class WallReinforcementCommand
    {
        #region field and property

        //外部命令数据
        ExternalCommandData commandData;
        //当前文档
        Document doc;
        //活动视图
        View view;
        //使用者设置信息
        UserSetInfo userSetInfo;

        //按位置分组的墙配筋数据
        List<List<WallData>> PWriteNew { get; set; }

        //待放置的标注
        List<FamilyPlacer> Placers { get; set; }

        #endregion


        #region 构造函数
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="d">外部命令数据</param>
        /// <param name="b">当前文档</param>
        public WallReinforcementCommand(Document b, ExternalCommandData d)
        {
            doc = b;
            // The view is captured once here, so every later step works on whichever view was
            // active when the command object was built.
            view = doc.ActiveView;
            commandData = d;
        }
        #endregion

        #region 函数
        /// <summary>
        /// 增加标注的主类
        /// </summary>
        public void Execute()
        {
            try
            {
                // The bool result is not checked, and an exception only shows a message, so
                // execution continues with deletion and placement either way.
                LoadReinforcementData();
            }
            catch (Exception)
            {
                HYMessageBox.Show(StringTable.StringLookup.SWmYZkA9lr(8860));
            }

            // Runs and commits its own transaction before the drawing transaction opens, so the
            // old annotations stay deleted even if placement later rolls back.
            DeleteExistingElements(view);//每次运行前删除之前画好的标注

            WallCalTextSetForm WallCalTextSetForm = new WallCalTextSetForm();
            // userSetInfo must be assigned before GetPlacers, because every AlgorithmString and
            // algorithmHeightInfo overload reads its digit, limit, merge and height flags.
            userSetInfo = WallCalTextSetForm.UserSetInfo;

            // 将配筋信息转换为可用的公用变量
            PWriteNew = GetSameWallFirst();
            Placers = GetPlacers();

            using (Transaction trans = new Transaction(doc, "标注墙配筋"))
            {
                try
                {
                    //开启事务
                    if (TransactionStatus.Started == trans.Start())
                    {
                        // Symbol activation and instance placement both happen inside this
                        // transaction. Any exception thrown in them rolls back every instance
                        // placed so far.
                        DrawFamilyInstance();
                        trans.Commit();
                    }
                }
                catch (Exception)
                {
                    if (trans != null && trans.HasStarted())
                    {
                        trans.RollBack();
                    }
                }
            }
        }

        public void DeleteExistingElements(View v_p = null)
        {
            List<Element> elements = new List<Element>();

            // A null view searches the whole document. Execute always passes the active view, so
            // only instances collected in that view are removed.
            if (v_p == null)
            {
                elements = GetFamilyInstances(StringTable.StringLookup.SWmYZkA9lr(16278), true);
            }
            else
            {
                elements = GetFamilyInstances(StringTable.StringLookup.SWmYZkA9lr(16278), v_p, true);
            }

            // Returning early avoids opening an empty transaction when nothing matches.
            if (elements.Count == 0)
            {
                return;
            }

            using (Transaction trans = new Transaction(doc, "删除之前绘制图纸"))
            {
                try
                {
                    //开启事务
                    if (TransactionStatus.Started == trans.Start())
                    {
                        List<ElementId> Efids = new List<ElementId>();
                        foreach (Element item in elements)
                        {
                            Efids.Add(item.Id);
                        }

                        doc.Delete(Efids);
                        trans.Commit();
                    }
                }
                catch (Exception)
                {
                    if (trans != null && trans.HasStarted())
                    {
                        trans.RollBack();
                    }
                }
            }
        }

        /// <summary>
        /// 获取视图中的墙配筋数据，并按位置分组，每组按高度从大到小排序
        /// </summary>
        /// <returns>墙配筋信息分组</returns>
        List<List<WallData>> GetSameWallFirst()
        {
            List<WallData> walls = new List<WallData>();
            foreach (Element element in GetElementsByCategory(BuiltInCategory.OST_Walls, view))
            {
                WallData wallData = new WallData(element, doc);
                // Walls whose WallData has no UniqueId are dropped and never reach a group.
                if (wallData.UniqueId != null)
                {
                    walls.Add(wallData);
                }
            }

            List<List<WallData>> groups = new List<List<WallData>>();
            foreach (WallData wall in walls)
            {
                bool isNewGroup = true;
                for (int i = 0; i < groups.Count; i++)
                {
                    // Each wall is compared only with the first wall of each existing group, using
                    // the 0.015 tolerance. The loop does not stop at the first match, so a wall
                    // that matches several groups is added to each of them.
                    if (groups[i][0].IsSamePlaceWith(wall, 0.015))
                    {
                        groups[i].Add(wall);
                        isNewGroup = false;
                    }
                }
                if (isNewGroup)
                {
                    groups.Add(new List<WallData> { wall });
                }
            }

            foreach (List<WallData> group in groups)
            {
                // Sorts each group by Height in descending order, so index 0 is the tallest wall.
                // GetPlacers uses that wall for position and rotation, and algorithmHeightInfo
                // reads its Top for the upper end of the range.
                group.Sort((x, y) => y.Height.CompareTo(x.Height));
            }
            return groups;
        }

        /// <summary>
        /// 根据配筋信息生成标注集合
        /// </summary>
        /// <returns>标注集合</returns>
        List<FamilyPlacer> GetPlacers()
        {
            List<FamilyPlacer> rebarDetails = new List<FamilyPlacer>();
            foreach (var item in PWriteNew)
            {
                // Skipping empty groups also protects the item[0] accesses below and the
                // First/Last calls in algorithmHeightInfo.
                if (item == null || item.Count == 0)
                {
                    continue;
                }

                FamilyPlacer rebarDetail = new FamilyPlacer();
                //标注点位
                rebarDetail.Origin = (item[0].Points[0] + item[0].Points[1]) / 2;//（基于首个元素进行计算）

                // The anchor is the plan midpoint of the first wall's two points, lifted to that
                // wall's Height. After sorting, this is the tallest wall in the group.
                rebarDetail.Origin = XYZUtils.SetPointZValue(rebarDetail.Origin, item[0].Height);

                //根据墙的方向计算注的放置角度
                XYZ VectorwithV = item[0].Points[1] - item[0].Points[0];
                double Angle = XYZUtils.GetRotateAngle(XYZ.BasisX, VectorwithV);
                // For example, a wall running along −X gives an angle of about π, and NormAngle
                // turns it to 0 so the text is not upside down.
                rebarDetail.Rotation = NormAngle(Angle);

                // In merged mode each group gets one vertical and one horizontal string from the
                // group maxima. Otherwise it gets one pair per wall, ordered from tallest to
                // lowest. Depth takes the maximum ConcreteStrength in both modes.
                if (userSetInfo.IsMerged)
                {
                    rebarDetail.EndAllCalResult.Add(AlgorithmString(item));
                    rebarDetail.SecondaryItems.Add(AlgorithmString2(item));
                    rebarDetail.Depth = maxUc(item);
                }
                else
                {
                    foreach (var iL in item)
                    {
                        rebarDetail.EndAllCalResult.Add(AlgorithmString(iL));
                        rebarDetail.SecondaryItems.Add(AlgorithmString2(iL));
                    }
                    rebarDetail.Depth = maxUc(item);
                }

                rebarDetails.Add(rebarDetail);
            }

            return rebarDetails;
        }

        /// <summary>
        /// 放置标注族实例
        /// </summary>
        void DrawFamilyInstance()
        {
            // GetFamilySymbol may load the family from the install path. That load runs inside
            // Execute's open transaction, and a null result stops placement after the message is
            // shown.
            FamilySymbol symbol = GetFamilySymbol(StringTable.StringLookup.SWmYZkA9lr(16278), doc);
            if (symbol == null)
            {
                HYMessageBox.Show(StringTable.StringLookup.SWmYZkA9lr(16310));
                return;
            }

            // Revit requires a family symbol to be active before instances of it can be created,
            // so an inactive symbol is activated here inside the transaction.
            if (!symbol.IsActive)
            {
                symbol.Activate();
            }

            foreach (FamilyPlacer placer in Placers)
            {
                placer.PlaceFamilyInstance(doc, view, symbol);
            }
        }

        /// <summary>
        /// 配筋字符串的算法（取最大顺筋）
        /// </summary>
        /// <param name="wList"></param>
        /// <returns></returns>
        string AlgorithmString(List<WallData> wList)
        {
            string format = StringTable.StringLookup.SWmYZkA9lr(15412) + userSetInfo.DigitAs.ToString();
            // The rounding offset depends on the digit count and the limit. With DigitAs = 1 and
            // Limit = 0, lim = 10^-2 × 5 = 0.05, so a SteelArea of 123 becomes 1.23 + 0.05 = 1.28
            // before formatting. A Limit of 5 makes the offset zero.
            double lim = Math.Pow(10, (-userSetInfo.DigitAs - 1)) * (5 - userSetInfo.Limit);
            double da = 0;
            foreach (WallData wall in wList)
            {
                // Takes the largest SteelArea in the group, starting from 0, so a group whose
                // areas are all non-positive yields 0 plus the offset.
                da = Math.Max(da, wall.SteelArea);
            }
            da = da / 100.0 + lim;

            return $"{algorithmHeightInfo(wList)}{da.ToString(format)}";
        }

        /// <summary>
        /// 单个墙的顺筋字符串
        /// </summary>
        /// <param name="wList"></param>
        /// <returns></returns>
        string AlgorithmString(WallData wList)
        {
            string format = StringTable.StringLookup.SWmYZkA9lr(15412) + userSetInfo.DigitAs.ToString();
            double lim = Math.Pow(10, (-userSetInfo.DigitAs - 1)) * (5 - userSetInfo.Limit);
            // Uses the same scaling and offset as the list overload, but only for one wall's
            // SteelArea.
            double da = wList.SteelArea / 100.0 + lim;
            return $"{algorithmHeightInfo(wList)}{da.ToString(format)}";
        }

        /// <summary>
        /// 横筋字符串的算法（取最大横筋）
        /// </summary>
        /// <param name="wList"></param>
        /// <returns></returns>
        string AlgorithmString2(List<WallData> wList)
        {
            string format = StringTable.StringLookup.SWmYZkA9lr(15412) + userSetInfo.DigitAsh.ToString();
            // Uses DigitAsh for both the offset and the format. Horizontal and vertical strings
            // can therefore show different numbers of decimals.
            double lim = Math.Pow(10, (-userSetInfo.DigitAsh - 1)) * (5 - userSetInfo.Limit);
            double da = 0;
            foreach (WallData wall in wList)
            {
                // Takes the largest ShearSteelArea in the group. It may come from a different wall
                // than the one that gave the largest SteelArea.
                da = Math.Max(da, wall.ShearSteelArea);
            }
            da = da / 100.0 + lim;

            return $"{algorithmHeightInfo(wList)}{da.ToString(format)}";
        }

        /// <summary>
        /// 单个墙的横筋字符串
        /// </summary>
        /// <param name="wList"></param>
        /// <returns></returns>
        string AlgorithmString2(WallData wList)
        {
            string format = StringTable.StringLookup.SWmYZkA9lr(15412) + userSetInfo.DigitAsh.ToString();
            double lim = Math.Pow(10, (-userSetInfo.DigitAsh - 1)) * (5 - userSetInfo.Limit);
            // Single-wall form of the horizontal string: ShearSteelArea / 100 plus the
            // DigitAsh-based offset.
            double da = wList.ShearSteelArea / 100.0 + lim;
            return $"{algorithmHeightInfo(wList)}{da.ToString(format)}";
        }

        double maxUc(List<WallData> wList)
        {
            // Starts at 0, so an empty list, or one whose strengths are all ≤ 0, gives a Depth of
            // 0.
            double result = 0;
            foreach (var item in wList)
            {
                result = Math.Max(result, item.ConcreteStrength);
            }
            return result;
        }

        string algorithmHeightInfo(List<WallData> data)
        {
            if (!userSetInfo.IsShowHeight)
            {
                return "";
            }

            // Relies on the descending height sort done in GetSameWallFirst. The last (lowest)
            // wall supplies Bottom and the first (tallest) supplies Top. For example, a Bottom of
            // 1 and a Top of 5 give "1层~5层 ", with a trailing space before the number.
            return $"{data.Last().Bottom}层~{data.First().Top}层 ";
        }

        string algorithmHeightInfo(WallData data)
        {
            if (!userSetInfo.IsShowHeight)
            {
                return "";
            }

            return $"{data.Bottom}层~{data.Top}层 ";
        }

        /// <summary>
        /// 获取视图中指定类别的元素
        /// </summary>
        List<Element> GetElementsByCategory(BuiltInCategory category, View v)
        {
            // Passing the view id limits the collector to elements visible in that view.
            FilteredElementCollector collector = new FilteredElementCollector(doc, v.Id);
            ElementCategoryFilter filter = new ElementCategoryFilter(category);
            return collector.WherePasses(filter).ToList();
        }

        /// <summary>
        /// 按族类型名称获取文档中的族实例
        /// </summary>
        List<Element> GetFamilyInstances(string name, bool exactMatch = true)
        {
            List<Element> result = new List<Element>();
            FilteredElementCollector collector = new FilteredElementCollector(doc);
            // Matching runs in two passes. The first finds the FamilySymbol ids whose type name
            // equals the name, or contains it when exactMatch is false. The second collects the
            // instances of each of those symbols.
            collector = collector.OfClass(typeof(FamilySymbol));
            List<ElementId> symbolIds = new List<ElementId>();
            foreach (Element element in collector)
            {
                if (exactMatch)
                {
                    if (element.Name == name)
                    {
                        symbolIds.Add(element.Id);
                    }
                }
                else if (element.Name.Contains(name))
                {
                    symbolIds.Add(element.Id);
                }
            }

            // Returns an empty list when no type matches, so callers can check Count instead of
            // null.
            if (symbolIds.Count == 0)
            {
                return result;
            }

            foreach (ElementId symbolId in symbolIds)
            {
                collector = new FilteredElementCollector(doc);
                FamilyInstanceFilter filter = new FamilyInstanceFilter(doc, symbolId);
                result.AddRange(collector.WherePasses(filter).ToList());
            }
            return result;
        }

        /// <summary>
        /// 按族类型名称获取视图中的族实例
        /// </summary>
        List<Element> GetFamilyInstances(string name, View v, bool exactMatch = true)
        {
            List<Element> result = new List<Element>();
            FilteredElementCollector collector = new FilteredElementCollector(doc);
            collector = collector.OfClass(typeof(FamilySymbol));
            List<ElementId> symbolIds = new List<ElementId>();
            foreach (Element element in collector)
            {
                if (exactMatch)
                {
                    if (element.Name == name)
                    {
                        symbolIds.Add(element.Id);
                    }
                }
                else if (element.Name.Contains(name))
                {
                    symbolIds.Add(element.Id);
                }
            }

            if (symbolIds.Count == 0)
            {
                return result;
            }

            foreach (ElementId symbolId in symbolIds)
            {
                // Only the instance search is limited to the view. Types are always searched
                // across the whole document.
                collector = new FilteredElementCollector(doc, v.Id);
                FamilyInstanceFilter filter = new FamilyInstanceFilter(doc, symbolId);
                result.AddRange(collector.WherePasses(filter).ToList());
            }
            return result;
        }

        /// <summary>
        /// 获取族类型，文档中没有时从安装目录载入
        /// </summary>
        static FamilySymbol GetFamilySymbol(string name, Document document)
        {
            // Returns the first document type whose Name equals the name exactly. A family is
            // loaded from disk only when no type matches.
            foreach (Element element in new FilteredElementCollector(document).OfClass(typeof(FamilySymbol)).ToList())
            {
                if (element.Name.Equals(name))
                {
                    return element as FamilySymbol;
                }
            }

            string familyPath = InstallInfo.GetFamilyInstallPath(document, FamilyInstallTypeEnum.Structure, "");
            string message = string.Empty;
            // The message filled by the loader is discarded, so the caller sees only a null symbol
            // on failure.
            return HYRevitTools.GetFamilySymbolByName(familyPath, name, document, ref message);
        }

        /// <summary>
        /// 将角度规整为便于阅读的文字方向
        /// </summary>
        double NormAngle(double angle)
        {
            // The tolerance is π/10. It widens the flip zone upward to (0.6π, 1.6π), so
            // near-vertical text at exactly π/2 keeps its direction.
            double tolerance = Math.PI / 10;
            while (angle < 0)
            {
                // Negative angles are shifted by π, not by 2π. This reverses the direction, which
                // does not change the reading line. For example, −π/2 becomes π/2.
                angle += Math.PI;
            }

            double result = angle % (2 * Math.PI);
            if (result > Math.PI / 2 + tolerance && result < 3 * Math.PI / 2 + tolerance)
            {
                // For example, 1.55π falls inside the flip zone and becomes 0.55π, and π becomes
                // 0.
                result -= Math.PI;
            }

            if (result > Math.PI)
            {
                // Angles between 1.6π and 2π are moved to a negative value. For example, 1.65π
                // becomes −0.35π, so results stay within about (−0.4π, 0.6π].
                result -= 2 * Math.PI;
            }
            return result;
        }

        /// <summary>
        /// 读取模型及墙配筋数据并映射到Revit
        /// </summary>
        bool LoadReinforcementData()
        {
            PLANE001001 planeModel = new PLANE001001();
            // This returns false only when a path is found and the load then fails. When no path
            // is found, the short-circuit skips loading and execution moves on to the ModelRelate
            // check.
            if (planeModel.GetRevitModelPath(doc, commandData, false) && !planeModel.LoadModelRelateData(false))
            {
                return false;
            }

            // ModelRelate[0] is passed to ReinMappedToRev at the end, so an empty list has to stop
            // the load here.
            if (planeModel.ModelRelate.Count == 0)
            {
                HYMessageBox.Show(StringTable.StringLookup.SWmYZkA9lr(8890));
                return false;
            }

            PLANE002001 planeData = new PLANE002001();
            if (planeData.GetRevitModelPath(doc, commandData, false) && !planeData.LoadData())
            {
                return false;
            }

            WALL001001 wallModel = new WALL001001();
            // The true argument differs from the plane steps. A missing wall path returns false,
            // while a found path whose load fails shows a message and returns true.
            if (wallModel.GetRevitModelPath(doc, commandData, true))
            {
                if (!wallModel.LoadData())
                {
                    MessageBox.Show(StringTable.StringLookup.SWmYZkA9lr(8904));
                    return true;
                }
            }
            else
            {
                return false;
            }

            WALL001002 wallData = new WALL001002();
            if (wallData.GetRevitModelPath(doc, commandData, true))
            {
                if (!wallData.LoadData())
                {
                    MessageBox.Show(StringTable.StringLookup.SWmYZkA9lr(8934));
                    return true;
                }
            }
            else
            {
                return false;
            }

            CSimWallProject project = new CSimWallProject(commandData);
            Rectangle_Structure rectangle = null;
            try
            {
                // Any exception while reading the window rectangle shows a message and aborts
                // before the project is set up.
                rectangle = PubMathMethod.GetWindowRectangle(commandData);
            }
            catch
            {
                MessageBox.Show(StringTable.StringLookup.SWmYZkA9lr(8966));
                return false;
            }

            project.MyWinPro = new TheWindows(rectangle);
            double value = 0;
            // Maps the reinforcement results from the loaded plane and wall data into the
            // document, using the first model relation entry. The ref value is not read
            // afterwards.
            project.ReinMappedToRev(doc, commandData, planeModel, planeData, planeModel.ModelRelate[0], wallData, ref value);
            return true;
        }
        #endregion
    }
}
