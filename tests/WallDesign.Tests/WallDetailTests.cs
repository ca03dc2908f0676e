/*
 * These tests run the wall-detail commands from their model check onward, on a model generated
 * from XML. Model writes that model and saves the bar-size rules beside it. Run opens it, passes
 * ExternalCommandData to a step function that repeats a command body, and saves the document
 * whatever the result. Detail reopens the saved file and counts what was drawn in one drafting
 * view. LoadCalculation sets WallCalculationData's private statics by reflection, so it has to run
 * after InitialCSimWallSet has filled s_lisVieWallDrw. Static data on RebarSet, CalDataManager and
 * the log is released in finally blocks, so the next test starts with it empty.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using CommonWallAssembly;
using WallDesign.WallBZ;
using Xunit;
using RevitApplication = Autodesk.Revit.ApplicationServices.Application;

namespace WallDesign.Tests
{
    /// <summary>
    /// WallDetail (Revit钢筋构件提取) and WallDetailManual behind their licence checks: what Execute
    /// runs after the check, on the example model saved as a .rvt with its calculation results and
    /// plot-floor table beside it, and a wall plan of the row's storey holding an edge-member detail
    /// region (墙详图) and its number label (遗留文字), as a user draws them.
    /// </summary>
    public class WallDetailTests
    {
        /// <summary>
        /// Millimetres per foot; Revit stores lengths in feet, so F(1600) gives 1600 / 304.8 ≈
        /// 5.2493, written as a round-trip invariant string, and P writes "x,y,0" in feet.
        /// </summary>
        private const double Mm = 304.8;

        private static string F(double mm) => (mm / Mm).ToString("R", CultureInfo.InvariantCulture);
        private static string P(double x, double y) => F(x) + "," + F(y) + ",0";

        /// <summary>The example folder with the model saved as MODEL.rvt, and the plan view, region and label.</summary>
        private static string Model(string planName, string pickedRegion = "")
        {
            // The L edge member at the corner of walls 7 and 10, 300 mm legs beyond the wall faces.
            double[][] outline = { new[] { 1000.0, -100 }, new[] { 1600.0, -100 }, new[] { 1600.0, 100 }, new[] { 1000.0, 100 } };
            // Each vertex i is joined to vertex (i + 1) % 4, so the last line closes back to the
            // first point, giving a 600 x 200 mm rectangle; its 120000 mm² area is written below
            // in square feet, divided by Mm twice.
            string loop = string.Concat(outline.Select((p, i) => $"<Line s=\"{P(p[0], p[1])}\" e=\"{P(outline[(i + 1) % outline.Length][0], outline[(i + 1) % outline.Length][1])}\" />"));
            string elements =
                $"<ViewPlan id=\"100\" name=\"{planName}\" level=\"1\" scale=\"100\" viewType=\"FloorPlan\" />" +
                "<FilledRegionType id=\"101\" name=\"墙详图\" foregroundPattern=\"12\" foregroundColor=\"0,0,0\" />" +
                $"<FilledRegion id=\"102\" name=\"造型操纵柄\" category=\"OST_DetailComponents\" type=\"101\" view=\"100\"><Loop>{loop}</Loop>" +
                $"<P n=\"面积\" t=\"Double\" v=\"{(120000 / Mm / Mm).ToString("R", CultureInfo.InvariantCulture)}\" /></FilledRegion>" +
                // The label: its leader crosses the region's bottom edge.
                $"<Family id=\"103\" name=\"遗留文字\" category=\"OST_DetailComponents\"><Line s=\"0,0,0\" e=\"{P(0, -400)}\" /></Family>" +
                "<FamilySymbol id=\"104\" name=\"遗留文字\" family=\"103\" />" +
                $"<FamilyInstance id=\"105\" symbol=\"104\" view=\"100\" point=\"{P(1300, 0)}\"><P n=\"族与类型\" t=\"String\" v=\"B1\" /></FamilyInstance>"
                + pickedRegion.Replace("LOOP", loop).Replace("AREA", (120000 / Mm / Mm).ToString("R", CultureInfo.InvariantCulture));
            // The generated file names view 3 as active; rewriting that to 100 makes the plan view
            // active, which the commands' IsViewPlan checks need.
            string model = CommandRun.NewModel(elements, "wall-model.rvt", settings: true, results: true);
            File.WriteAllText(model, File.ReadAllText(model).Replace("<RevitModel activeView=\"3\">", "<RevitModel activeView=\"100\">"));
            // The bar diameters and spacings WallParamSet's window saves beside the model.
            var rules = new WALL001001();
            // Both GetRevitModelPath and LoadData must succeed before the lists are filled; each
            // list is also set as a comma-joined string, and SaveData writes the list and string
            // forms beside the model.
            Assert.True(rules.GetRevitModelPath(new RevitApplication().OpenDocumentFile(model), null) && rules.LoadData());
            rules.list_Num0.AddRange(new[] { 12, 14, 16, 18, 20, 22, 25 });
            rules.list_Num1.AddRange(new[] { 8, 10, 12 });
            rules.list_Num2.AddRange(new[] { 100, 150, 200 });
            (rules.str_Num0, rules.str_Num1, rules.str_Num2) = ("12,14,16,18,20,22,25", "8,10,12", "100,150,200");
            rules.SaveData();
            return model;
        }

        /// <summary>WallDetail.Execute after its licence check (WallDetail.cs:24-152).</summary>
        private static Result WallDetailBehindCheck(ExternalCommandData commandData)
        {
            UIDocument uiDoc = commandData.Application.ActiveUIDocument;
            Document curDoc = uiDoc.Document;
            // An unsaved document or a non-plan active view ends with Failed before any static
            // data is loaded.
            if (!RevitFuc.IsDocSaved(curDoc, commandData, true) || !RevitFuc.IsViewPlan(curDoc.ActiveView))
                return Result.Failed;
            // A failed pre-check returns Succeeded, so the test asserts on the drawn elements as
            // well as on the result.
            if (!RebarSet.PreCheck(commandData, curDoc))
                return Result.Succeeded;
            var machine = new CSimWallViewData { SoftPath = CommonBase.PubMathMethod.GetBIMIPath(commandData) };
            LogHelper.strFilePath = curDoc.PathName;
            LogHelper.WriteLog("Revit钢筋构件提取开始", null, false);
            RebarSet.ReadCalInfo(curDoc, commandData);
            // If InitialCSimWallSet throws, the error is only logged, and the started transaction
            // is disposed without Commit, which rolls it back; the empty-list check that follows
            // then returns Failed.
            using (var t = new Transaction(curDoc, "reinforcement"))
            {
                try { t.Start(); machine.InitialCSimWallSet(curDoc); t.Commit(); }
                catch (Exception e) { LogHelper.WriteLog(e.Message + "\r\n" + e.StackTrace, null, false); }
            }
            if (CSimWallViewData.s_lisVieWallDrw.IsEmpty())
                return Result.Failed;
            // The calculation data is loaded for the first collected view, and LoadCalculation
            // sets it as WallCalculationData's view before grouping walls and columns.
            LoadCalculation(commandData, curDoc, CSimWallViewData.s_lisVieWallDrw[0].m_view);
            try
            {
                var plotNoRangeFloors = new List<string>();
                // Every view whose name contains a drawn floor's PlotFloorLevel is drawn for that
                // floor. A floor is listed as out of range only when the last view is reached with
                // no match; for example, a single view named "0~3（m）标高剪力墙平法施工图" matches at i = 0
                // for a level of "0~3（m）".
                foreach (WallPlotFloorInfo floor in CSimWallViewData.WallInfos.Where(f => f.ISDRAWFLOOR))
                {
                    bool found = false;
                    for (int i = 0; i < CSimWallViewData.s_lisVieWallDrw.Count; i++)
                    {
                        if (CSimWallViewData.s_lisVieWallDrw[i].m_strName.Contains(floor.PlotFloorLevel))
                        {
                            found = true;
                            new CSimWallView { IfYBZFloor = floor.YBZFloor }.InitialCSimWallView(commandData, uiDoc, curDoc, CSimWallViewData.s_lisVieWallDrw[i]);
                        }
                        else if (i == CSimWallViewData.s_lisVieWallDrw.Count - 1 && !found)
                            plotNoRangeFloors.Add(floor.PlotName);
                    }
                }
                // PromptNoRange's StringBuilder is logged only when one is returned; a null result
                // skips the log.
                if (CSimWallViewData.PromptNoRange(plotNoRangeFloors) is System.Text.StringBuilder error)
                    LogHelper.WriteLog(error.ToString(), null, false);
            }
            finally
            {
                // This runs even when drawing throws, so RebarSet's and CalDataManager's statics
                // (such as m_lisRebarDv) do not carry into the next test.
                RebarSet.DisposeStaticData();
                LogHelper.CloseLogFile();
                CalDataManager.DisposeStaticData();
            }
            return Result.Succeeded;
        }

        /// <summary>
        /// This sets a private static field by name; a name that does not match gives a null
        /// FieldInfo, and the SetValue call then throws.
        /// </summary>
        private static void SetStatic(string field, object value) =>
            typeof(WallCalculationData).GetField(field, BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, value);

        /// <summary>WallCalculationData's load for the plan view (its LoadData holds WPF message boxes for
        /// its failures, which Mono can't load): LoadData's steps, then the constructor's wall and
        /// column grouping, kept in its cache for the view as the constructor keeps it.</summary>
        private static void LoadCalculation(ExternalCommandData data, Document doc, View view)
        {
            var plane = new CommonPlaneAssembly.PLANE001001();
            // Each loader must find the model path and load, or the test fails here rather than
            // inside the drawing code.
            Assert.True(plane.GetRevitModelPath(doc, data, false) && plane.LoadModelRelateData(false));
            var grid = new CommonPlaneAssembly.PLANE002001();
            Assert.True(grid.GetRevitModelPath(doc, data, false) && grid.LoadData());
            var table = new WALL001002();
            Assert.True(table.GetRevitModelPath(doc, data, true) && table.LoadData());
            var project = new CSimWallProject(data) { MyWinPro = new CommonBaseAssembly.TheWindows(CommonBase.PubMathMethod.GetWindowRectangle(data)) };
            double swh = 0;
            // This uses the active model relation, or the first one when none is active; swh is
            // filled through the ref argument.
            project.ReinMappedToRev(doc, data, plane, grid, plane.ModelRelate.FirstOrDefault(m => m.IfActiv) ?? plane.ModelRelate[0], table, ref swh);
            SetStatic("dWallHoriSpace", project.TotalInfo.SWH);
            // Convert.ToInt32 rounds swh to the nearest integer, with halves going to the even
            // neighbour.
            SetStatic("nIntensity", Convert.ToInt32(swh));
            var calculation = new WallCalculationData(data, doc, null);
            // The private view field is set before GetWallData and GetColumnData are invoked, so
            // both group the elements of the view being drawn.
            typeof(WallCalculationData).GetField("view", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(calculation, view);
            object Group(string method) => typeof(WallCalculationData).GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(calculation, null);
            SetStatic("wallDatas", Group("GetWallData"));
            SetStatic("columnDatas", Group("GetColumnData"));
            SetStatic("oView", view);
            // The window object built for ReinMappedToRev is closed once the statics are set.
            project.MyWinPro.Close();
        }

        private static Result Run(string model, Func<ExternalCommandData, Result> steps)
        {
            var uiApp = new UIApplication(new RevitApplication());
            UIDocument uidoc = uiApp.OpenAndActivateDocument(model);
            Result result = steps(new ExternalCommandData(uiApp));
            // The document is saved whatever the result, so Detail and the log assertions can read
            // the file afterwards.
            uidoc.Document.Save();
            return result;
        }

        /// <summary>WallDetailManual.Execute after its licence check (WallDetailManual.cs:23-168), the
        /// user picking the given element.</summary>
        private static Result WallDetailManualBehindCheck(ExternalCommandData commandData, int pick)
        {
            UIDocument uiDoc = commandData.Application.ActiveUIDocument;
            Document curDoc = uiDoc.Document;
            // Only a plan view whose name contains "墙大样图" passes, which is why the manual test
            // names its plan with it.
            if (!RevitFuc.IsDocSaved(curDoc, commandData, true) || !RevitFuc.IsWantViewPlan2(curDoc.ActiveView, "墙大样图"))
                return Result.Failed;
            var machine = new CSimWallViewData { SoftPath = CommonBase.PubMathMethod.GetBIMIPath(commandData) };
            LogHelper.strFilePath = curDoc.PathName;
            LogHelper.WriteLog("Revit钢筋构件提取开始", null, false);
            RebarSet.ReadCalInfo(curDoc, commandData);
            using (var t = new Transaction(curDoc, "reinforcement"))
            {
                try { t.Start(); machine.InitialCSimWallSet(curDoc); t.Commit(); }
                catch (Exception e) { LogHelper.WriteLog(e.Message, null, false); }
            }
            // The host is the collected view whose id matches the active view; with no match the
            // command fails before asking for a pick.
            CSimInView host = CSimWallViewData.s_lisVieWallDrw.FirstOrDefault(v => v.m_view.Id == uiDoc.ActiveView.Id);
            if (host == null)
                return Result.Failed;
            // The queued id is what ClickChoice returns as the user's pick.
            HostInput.Picks.Enqueue(new ElementId(pick));
            Reference picked = RevitFuc.ClickChoice(commandData);
            // No pick, or a pick whose type is not the detail-region type m_RegionId, returns
            // Cancelled; DetailIndex uses type 101, the 墙详图 region type.
            if (picked == null || curDoc.GetElement(picked.ElementId).GetTypeId() != CSimInView.m_RegionId)
                return Result.Cancelled;
            LoadCalculation(commandData, curDoc, host.m_view);
            try
            {
                // The floor is the first whose PlotFloorLevel appears in the host view's name; a
                // missing floor, or one not set for drawing, returns Failed from inside try, so
                // the finally block still disposes the statics.
                WallPlotFloorInfo floor = CSimWallViewData.WallInfos.FirstOrDefault(f => host.m_strName.Contains(f.PlotFloorLevel));
                if (floor == null || !floor.ISDRAWFLOOR)
                    return Result.Failed;
                // The picked region is passed by its UniqueId, so only that detail index is drawn.
                new CSimWallView { IfYBZFloor = floor.YBZFloor }.InitialCSimWallViewManual(commandData, uiDoc, curDoc, host, curDoc.GetElement(picked.ElementId).UniqueId);
            }
            finally
            {
                RebarSet.DisposeStaticData();
                LogHelper.CloseLogFile();
                CalDataManager.DisposeStaticData();
            }
            return Result.Succeeded;
        }

        /// <summary>What the command drew in the drafting view: instances by family, and the box's texts.</summary>
        private static (Dictionary<string, int> Drawn, string[] Box, int Lines, int Dimensions) Detail(Document saved, string name)
        {
            // Single throws unless exactly one drafting view has the given name.
            ViewDrafting view = new FilteredElementCollector(saved).OfClass(typeof(ViewDrafting)).Cast<ViewDrafting>().Single(v => v.Name == name);
            Assert.Equal(25, view.Scale);
            List<Element> inView = new FilteredElementCollector(saved).WhereElementIsNotElementType().Where(e => e.OwnerViewId == view.Id).ToList();
            // The box is the single 构件连接线 instance with a non-empty 门窗编号; the other 构件连接线
            // instances have it empty.
            FamilyInstance box = inView.OfType<FamilyInstance>().Single(i => i.Symbol.Name == "构件连接线" && !string.IsNullOrEmpty(i.LookupParameter("门窗编号").AsString()));
            // Returns a count of instances for each symbol name, the box's four parameter strings
            // in the order listed, the number of detail lines with the 造型线 style, and the number
            // of dimensions.
            return (inView.OfType<FamilyInstance>().GroupBy(i => i.Symbol.Name).ToDictionary(g => g.Key, g => g.Count()),
                new[] { "门窗编号", "门窗里皮标高", "门窗下槛标注", "STIRRUP_GJ_STRING" }.Select(n => box.LookupParameter(n).AsString()).ToArray(),
                inView.OfType<DetailLine>().Count(l => l.LineStyle.Name == "造型线"), inView.OfType<Dimension>().Count());
        }

        [Fact]
        public void WallDetail_draws_the_plans_edge_member_in_a_1_25_drafting_view_and_logs_beside_the_model()
        {
            // The expected drafting view name is this plan's name with the 施工图 ending changed to
            // 编辑.
            string model = Model("0~3（m）标高剪力墙平法施工图");
            Result result = Result.Failed;
            // result starts as Failed, so it stays Failed if the lambda never runs; the lambda
            // returns the message-box texts shown during the run.
            List<string> shown = CommandRun.CaptureMessageBoxes(() => result = Run(model, WallDetailBehindCheck));
            Assert.Equal(Result.Succeeded, result);
            Document saved = new RevitApplication().OpenDocumentFile(model);

            var (drawn, box, lines, dimensions) = Detail(saved, "0~3（m）标高剪力墙平法编辑");
            Assert.Equal(4, lines);
            Assert.Equal(2, dimensions);
            Assert.Equal(new Dictionary<string, int> { ["边缘构件编号_列表注写"] = 8, ["构件连接线"] = 3, ["标注注写引线框"] = 1, ["边缘构件-GBJ1"] = 4 }, drawn);
            // The walls' 360 MPa bars give the box's stirrup its HRB400 mark (#).
            Assert.Equal(new[] { "B1", "0~3（m）", "6HRB335162HRB33512", "#8@150" }, box);
            Assert.DoesNotContain(shown, m => m.StartsWith("WarmingText"));
            // The log sits beside the model because LogHelper.strFilePath was set to the
            // document's path.
            string log = File.ReadAllText(Path.ChangeExtension(model, ".log"));
            Assert.Contains("Revit钢筋构件提取开始", log);
            Assert.Contains("B1详图绘制完成", log);
        }
    
        [Fact]
        public void GradeBarDTable_raises_a_graded_bar_missing_from_the_project_table_to_its_next_larger_bar()
        {
            // The project bar table is set directly on the static list, and the finally block
            // clears it again so other tests do not see it.
            RebarSet.m_lisRebarDv = new List<int> { 12, 16, 20 };
            try
            {
                // 12 one grade up is 14, which the project does not use.
                Assert.Equal(16, RebarSet.GradeBarDTable(12, 1));
            }
            finally
            {
                RebarSet.DisposeStaticData();
            }
        }

        /// <summary>The picked detail index: a detail-group element of the wall-detail region type, the
        /// one element RevitFuc.SelectionFilter lets the user pick.</summary>
        private const string DetailIndex = "<FilledRegion id=\"99\" name=\"钢筋视图辅助线\" category=\"详图组\" type=\"101\" view=\"100\"><Loop>LOOP</Loop><P n=\"面积\" t=\"Double\" v=\"AREA\" /></FilledRegion>";

        [Fact]
        public void WallDetailManual_draws_the_picked_detail_index_into_its_floors_drafting_view()
        {
            // The LOOP and AREA placeholders in DetailIndex are replaced with the same outline and
            // area as the existing region.
            string model = Model("0~3（m）标高墙大样图平法施工图", DetailIndex);
            Result result = Result.Failed;
            // Element 99 is the detail index queued as the user's pick.
            CommandRun.CaptureMessageBoxes(() => result = Run(model, data => WallDetailManualBehindCheck(data, 99)));
            Assert.Equal(Result.Succeeded, result);
            Document saved = new RevitApplication().OpenDocumentFile(model);

            var (drawn, box, lines, dimensions) = Detail(saved, "0~3（m）标高墙大样图平法编辑");
            Assert.Equal((4, 2), (lines, dimensions));
            Assert.Equal(new Dictionary<string, int> { ["边缘构件编号_列表注写"] = 8, ["构件连接线"] = 3, ["标注注写引线框"] = 1, ["边缘构件-GBJ1"] = 4 }, drawn);
            Assert.Equal(new[] { "B1", "0~3（m）", "6HRB335162HRB33512", "#8@150" }, box);
            Assert.Contains("B1详图绘制完成", File.ReadAllText(Path.ChangeExtension(model, ".log")));
        }
    }
}
