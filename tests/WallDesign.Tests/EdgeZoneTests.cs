/*
 * Replays the edge-zone commands on a copied example model and checks what they leave in the saved
 * file. Divide runs CmdWallBZDivide's steps in order, reaching private members through Call and
 * reflection. That run shares static state in CalDataManager: ReadCalInfo fills it, and
 * DisposeStaticData clears it before and after. One transaction held by TransactionUtil spans the
 * drawing. HandelShuang runs CmdWallCreateRebar's steps, and CmdDimWallBZ runs whole through
 * CommandRun. Each test then reopens the saved document and counts the regions, labels, dimensions
 * and files written for the plot view.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using CommonWallAssembly;
using WallDesign.DimWallBZ;
using WallDesign.WallBZ;
using WallDesign.WallBZ.BZNumber;
using WallDesign.WallBZ.DimBZ;
using WallDesign.WallBZ.IntersectElem;
using WallDesign.WallBZ.LinkElem;
using WallDesign.WallBZ.TypesBZ;
using WallDesign.WallCreateRebar;
using Xunit;
using RevitApplication = Autodesk.Revit.ApplicationServices.Application;

namespace WallDesign.Tests
{
    /// <summary>
    /// The edge-zone commands: CmdWallBZDivide and CmdWallCreateRebar hold WPF message boxes in
    /// Execute (Mono refuses the whole method), so their steps run here in Execute's order;
    /// CmdDimWallBZ runs from the manifest.
    /// </summary>
    public class EdgeZoneTests
    {
        /// <summary>
        /// Millimetres per foot: a length in mm divides by this to give model feet, and a foot
        /// value times this gives mm.
        /// </summary>
        private const double Mm = 304.8;
        /// <summary>
        /// Turns a point in mm into the comma-separated feet triple of the model XML; for example,
        /// 3000 mm gives about 9.8425 ft.
        /// </summary>
        private static string P(double x, double y, double z = 0) => (x / Mm).ToString("R") + "," + (y / Mm).ToString("R") + "," + (z / Mm).ToString("R");

        /// <summary>
        /// A wall between two mm points on level 1, 9.8425 ft (3000 mm) high, of type 6 and bearing
        /// unless told otherwise; the P children set three of its parameters.
        /// </summary>
        private static string Wall(int id, double x0, double y0, double x1, double y1, int type = 6, string usage = "Bearing") =>
            "<Wall id=\"" + id + "\" type=\"" + type + "\" structuralUsage=\"" + usage + "\" level=\"1\" height=\"9.84251968503937\" s=\"" + P(x0, y0) + "\" e=\"" + P(x1, y1) + "\">"
            + "<P n=\"WALL_HEIGHT_TYPE\" t=\"ElementId\" v=\"2\" /><P n=\"模型编号\" t=\"Integer\" v=\"1\" /><P n=\"RCD_Vals\" t=\"String\" v=\"\" /></Wall>";

        /// <summary>The example's bay (bearing walls), a 1500 stub wall off the right wall, a 400 x 400
        /// column at the corner (0,4000), the common-wall tag and the common-wall family, and a
        /// structural plan type.</summary>
        private static readonly string Extra = Wall(40, 6000, 2000, 7500, 2000) +
            "<ViewFamilyType id=\"30\" name=\"结构平面\" viewFamily=\"StructuralPlan\" />"
            + "<Family id=\"32\" name=\"COLUimn_Family_Name\" category=\"OST_StructuralColumns\" />"
            + "<FamilySymbol id=\"33\" name=\"400x400\" family=\"32\"><P n=\"LK_L\" t=\"Double\" v=\"1.3123359580052494\" /><P n=\"LK_B\" t=\"Double\" v=\"1.3123359580052494\" /></FamilySymbol>"
            + "<Family id=\"35\" name=\"COMWALLTAG\" category=\"OST_GenericAnnotation\" /><FamilySymbol id=\"36\" name=\"COMWALLTAG\" family=\"35\" />"
            + "<FamilyInstance id=\"34\" symbol=\"33\" level=\"1\" point=\"0,13.1233595800525,0\" box=\"-0.6561679790026247,12.467191601049876,0;0.6561679790026247,13.779527559055119,9.84251968503937\" />"
            + "<Family id=\"37\" name=\"STR_2928\" /><FamilySymbol id=\"38\" name=\"STR_2928\" family=\"37\" />";

        /// <summary>A copy of the example's folder (model, settings, results) with the walls bearing, the
        /// extra elements and, when asked, a middle wall making a T at each long side.</summary>
        private static string ExampleModel(string extra = null, bool middleWall = true)
        {
            // The wall from (3000,0) to (3000,4000) meets both long sides, which gives the two T
            // junctions the first test counts.
            string wall = middleWall ? Wall(31, 3000, 0, 3000, 4000) : "";
            // A null extra means the default Extra, while any other string replaces it; a test
            // that still wants the stub wall and column must pass Extra itself.
            string model = CommandRun.NewModel(wall + (extra ?? Extra), "wall-model.xml", settings: true, results: true);
            // The example's own walls bear too (the added ones say so already).
            File.WriteAllText(model, File.ReadAllText(model).Replace(" type=\"6\" level=\"1\"", " type=\"6\" structuralUsage=\"Bearing\" level=\"1\""));
            // Returns the model's path; the settings and result files are found beside it in the
            // same folder.
            return model;
        }

        /// <summary>
        /// Calls a non-public instance method by name; an exception thrown inside it arrives
        /// wrapped in TargetInvocationException.
        /// </summary>
        private static object Call(object target, string method, params object[] args) =>
            target.GetType().GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(target, args);

        /// <summary>CalDataManager.ReadCalInfo's steps (it holds WPF message boxes for its failures).</summary>
        private static void ReadCalInfo(Document doc, ExternalCommandData data)
        {
            // The plane settings load first because their ModelRelate list chooses the calculation
            // model passed below.
            var plane = Loaded<CommonPlaneAssembly.PLANE001001>(doc, data);
            Assert.True(plane.LoadModelRelateData(false));
            var seed = new CommonPlaneAssembly.PLANE002001();
            // The seed data are optional: when no path is found, LoadData is skipped and the seed
            // still goes to ReinMappedToRev.
            if (seed.GetRevitModelPath(doc, data, false))
                Assert.True(seed.LoadData());
            // These static fields are what the divide's managers read later in Divide.
            CalDataManager.SWall001001 = Loaded<WALL001001>(doc, data);
            CalDataManager.SWall001002 = Loaded<WALL001002>(doc, data);
            CalDataManager.SWallProject = new CSimWallProject(data) { MyWinPro = new CommonBaseAssembly.TheWindows(CommonBase.PubMathMethod.GetWindowRectangle(data)) };
            // This is the first active relation, or 0 when none is active, since FindIndex gives
            // -1 and Math.Max lifts it to 0.
            int n = Math.Max(0, plane.ModelRelate.FindIndex(r => r.IfActiv));
            // The call fills SDIntensity through ref and returns the floor heights.
            CalDataManager.SFloorHeightList = CalDataManager.SWallProject.ReinMappedToRev(doc, data, plane, seed, plane.ModelRelate[n], CalDataManager.SWall001002, ref CalDataManager.SDIntensity);
            // The division by ten must follow the call, because the value is written inside
            // ReinMappedToRev.
            CalDataManager.SDIntensity = CalDataManager.SDIntensity / 10;
            // With no TotalInfo, WholeModelHoopSpace keeps its earlier value.
            if (CalDataManager.SWallProject.TotalInfo != null)
                CalDataManager.WholeModelHoopSpace = CalDataManager.SWallProject.TotalInfo.SWH;
        }

        /// <summary>
        /// Loads settings of type T from the file beside the model and fails the test if either
        /// step fails; because of &amp;&amp;, LoadData does not run when no path is found.
        /// </summary>
        private static T Loaded<T>(Document doc, ExternalCommandData data) where T : CommonBase.ModelSettings, new()
        {
            var settings = new T();
            Assert.True(settings.GetRevitModelPath(doc, data, true) && settings.LoadData());
            return settings;
        }

        /// <summary>CmdWallBZDivide.Execute's steps, in its order (its private steps by reflection).</summary>
        private static void Divide(string model)
        {
            // The document is opened and activated so that managers built from ExternalCommandData
            // see it as the active document.
            var uiApp = new UIApplication(new RevitApplication());
            UIDocument uidoc = uiApp.OpenAndActivateDocument(model);
            Document doc = uidoc.Document;
            var data = new ExternalCommandData(uiApp);
            var command = new CmdWallBZDivide();
            Assert.True((bool)Call(command, "CheckLinkModel", data, doc));
            // Clears any static data a previous run left before reading again.
            CalDataManager.DisposeStaticData();
            ReadCalInfo(doc, data);
            CommonMethod.TransactionUtil.StartTransaction(doc, null);
            // CreateView reports through these refs whether it made a view and whether it found
            // the table.
            bool isCreat = false, isGet = true;
            Dictionary<View, ElementId> dicViews = new LayoutViewManager(data).CreateView(ref isCreat, ref isGet);
            Assert.NotEmpty(dicViews);
            // This view is made active again once the drawing is done.
            View oldView = dicViews.Keys.Last();
            // Gathers the linked wall data for each view; IntersectManager turns it into edge-zone
            // types, and MergeBZ merges them.
            List<LinkElemsData_BZByView> preList = new PreBZDataManager(doc).PreData(dicViews);
            Dictionary<View, List<TypesBaseBZ>> dicTypes = new IntersectManager(data, doc).GetTypesBZData(preList);
            var mergeBZ = new MergeBZManager();
            dicTypes = mergeBZ.MergeBZ(dicTypes);
            var lstTypes = new List<List<TypesBaseBZ>>();
            var lstTypesShow = new List<List<TypesBaseBZ>>();
            // GetTypeOfFilledRegion returns its out parameters in the args array: slot 1 holds the
            // shaded type and slot 2 the unshaded type.
            var types = new object[] { doc, null, null };
            typeof(CmdWallBZDivide).GetMethod("GetTypeOfFilledRegion", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(command, types);
            var black = (FilledRegionType)types[1];
            var white = (FilledRegionType)types[2];
            var shaded = new Dictionary<View, List<FilledRegion>>();
            var unshaded = new Dictionary<View, List<FilledRegion>>();
            Assert.NotNull(black);
            Assert.NotNull(white);
            // For each view, every zone is recalculated and drawn both shaded and unshaded, and
            // only zones that kept a shaded region go on to numbering.
            foreach (var item in dicTypes)
            {
                // Every zone goes to the XData list, even one with no shaded region.
                lstTypesShow.Add(item.Value);
                var shown = new List<TypesBaseBZ>();
                var regions = new List<FilledRegion>();
                var others = new List<FilledRegion>();
                foreach (var zone in item.Value)
                {
                    zone.ReCalTypesBZ();
                    // A zone that draws no FilledRegion adds nothing to regions.
                    if (zone.DrawShadeRegion(black.Id) is FilledRegion region)
                        regions.Add(region);
                    others.AddRange(zone.DrawNoShadeRegion(white.Id).Cast<FilledRegion>());
                    // A blank unique id means no shaded region was drawn, so the zone gets no
                    // number.
                    if (!string.IsNullOrWhiteSpace(zone.StrShadeRegionUniqueId))
                        shown.Add(zone);
                }
                // Commits the drawn regions and opens a new transaction before they are merged.
                CommonMethod.TransactionUtil.CommitAndStartTransaction(doc);
                // MergeShadeRegion can replace both lists through ref, so the lists stored next
                // are the merged ones.
                mergeBZ.MergeShadeRegion(doc, black.Id, ref regions, ref shown);
                shaded.Add(item.Key, regions);
                unshaded.Add(item.Key, others);
                lstTypes.Add(shown);
            }
            // Places the number labels whose MARK values the first test counts.
            new BZNumberManager(data, doc).MakeBZNumber(lstTypes);
            TypesBZXDataManager.WriteXData(doc, lstTypesShow);
            var wallRegion = new CreateWallRegion();
            var drawn = new Dictionary<View, List<Element>>();
            // Wall regions are drawn only for views with shaded regions, and once per view.
            foreach (var item in dicViews)
                if (shaded.ContainsKey(item.Key) && !drawn.ContainsKey(item.Key))
                    drawn.Add(item.Key, wallRegion.CreateRegion(item.Key, item.Value, shaded[item.Key]));
            // Writes the drawn elements per view; the RecordWallData.xml that the test searches
            // for the plan's UniqueId comes from here.
            RecordWallDataManager.WriteXData(drawn, doc);
            // RebarSet reads its settings from a static field, so that field is set from the
            // loaded settings.
            RebarSet.SWall001001 = CalDataManager.SWall001001;
            doc.Regenerate();
            // An int_DimType of 0 dimensions the walls of each view; any other value dimensions
            // the zone regions from the shaded and unshaded lists.
            if (CalDataManager.SWall001001.int_DimType == 0)
                foreach (var item in dicViews)
                    new DimWallManager(data, item.Key, true).DimWall();
            else
                Call(command, "DimBZData", data, doc, shaded, unshaded);
            // Ends the shared transaction before the wall data are written.
            CommonMethod.TransactionUtil.CommitTransaction(true);
            Call(command, "WriteWallDataNew", dicViews.Keys.ToList(), doc, CalDataManager.SWall001001, CalDataManager.SWall001002, CalDataManager.SWallProject);
            Call(command, "BZradioButtonJudgement", dicViews.Keys.ToList(), doc, CalDataManager.SWall001001, CalDataManager.SWall001002, CalDataManager.SWallProject);
            uidoc.ActiveView = oldView;
            CommonMethod.TransactionUtil.SetTransactionNull();
            CalDataManager.DisposeStaticData();
            // Saves so the tests can reopen the file with a fresh application.
            doc.Save();
        }

        /// <summary>
        /// Returns the elements of class T owned by the view; model elements have no owner view and
        /// drop out.
        /// </summary>
        private static List<T> In<T>(Document doc, View view) where T : Element =>
            new FilteredElementCollector(doc).OfClass(typeof(T)).Cast<T>().Where(e => e.OwnerViewId == view.Id).ToList();

        /// <summary>
        /// Finds the plot view by its name; Single throws if that view is missing or appears twice.
        /// </summary>
        private static ViewPlan Plot(Document doc) =>
            new FilteredElementCollector(doc).OfClass(typeof(ViewPlan)).Cast<ViewPlan>().Single(v => v.Name == "0~3（m）标高墙");

        private static double[] Box(FilledRegion region)
        {
            // Closed loops repeat each corner as a start point, so the start points are enough to
            // find the extent.
            var points = region.GetBoundaries().SelectMany(l => l).Select(c => c.GetEndPoint(0)).ToList();
            // Gives min x, min y, max x and max y in whole mm; for example, the loop from
            // 5600,-100 to 6100,400 gives {5600, -100, 6100, 400}.
            return new[] { points.Min(q => q.X), points.Min(q => q.Y), points.Max(q => q.X), points.Max(q => q.Y) }.Select(v => Math.Round(v * Mm)).ToArray();
        }

        [Fact]
        public void CmdWallBZDivide_draws_numbers_and_dimensions_the_edge_zones_of_the_plot_floor()
        {
            string model = ExampleModel();
            Divide(model);
            Document saved = new RevitApplication().OpenDocumentFile(model);
            ViewPlan plan = Plot(saved);
            // The divide makes a structural plan on level 2F for the floor marked to draw.
            Assert.Equal(ViewType.EngineeringPlan, plan.ViewType);
            Assert.Equal("2F", plan.GenLevel.Name);

            // One shaded zone at each junction: 3 L corners, the column corner, the 2 T's of the
            // middle wall, the T of the stub wall and the stub's free end, each numbered:
            // constrained (CSB) where the walls of the calculation model 1 meet, the stub (in no
            // calculation) QTB.
            var regions = In<FilledRegion>(saved, plan);
            // Shaded and unshaded regions differ only by type, so the shaded ones are picked by
            // their type name.
            var shaded = regions.Where(r => saved.GetElement(r.GetTypeId()).Name == "墙体钢筋平法标注_阴影").ToList();
            Assert.Equal(8, shaded.Count);
            Assert.Contains(new double[] { 5600, -100, 6100, 400 }, shaded.Select(Box));   // the L at (6000,0): 500 x 500 over the walls' faces
            Assert.Contains(new double[] { 2600, -100, 3400, 400 }, shaded.Select(Box));   // the T at (3000,0)
            // The unshaded regions are drawn in the same view, so there are more regions than
            // shaded zones.
            Assert.True(regions.Count > shaded.Count);
            var numbers = In<FamilyInstance>(saved, plan).Where(i => i.Name == "标签").ToList();
            Assert.Equal(8, numbers.Count);
            // Seven CSB and one QTB make up the eight numbers.
            Assert.Equal(7, numbers.Count(n => n.LookupParameter("MARK").AsString() == "CSB"));
            Assert.Equal(1, numbers.Count(n => n.LookupParameter("MARK").AsString() == "QTB"));
            // The strengthening strips over the walls between the zones, and the stub wall's free
            // end dimensioned to grid 2.
            Assert.NotEmpty(In<FamilyInstance>(saved, plan).Where(i => i.Name == "标小说明图"));
            Assert.NotEmpty(In<Dimension>(saved, plan));
            string folder = Path.GetDirectoryName(model);
            // The zone XData file goes into the folder named after the model with the _DrabeNix
            // suffix.
            Assert.True(File.Exists(Path.Combine(folder, "wall-model_DrabeNix", "TypesBZData.xml")));
            Assert.Contains(plan.UniqueId, File.ReadAllText(Path.Combine(folder, "wall-model_Files", "RecordWallData.xml")));
        }

        /// <summary>
        /// A width of 0.656 ft is 200 mm.
        /// </summary>
        private static string WallType(int id, string name) => "<WallType id=\"" + id + "\" name=\"" + name + "\" width=\"0.656167979002625\" />";

        /// <summary>The divide reads a bearing wall by its name, its type's: 专用 and PH walls are left out,
        /// 自用 walls too unless they are 外墙.</summary>
        [Fact]
        public void CmdWallBZDivide_leaves_out_the_walls_whose_type_is_named_for_special_or_own_use()
        {
            // Walls 60, 61 and 62 use the left-out type names, while 63 is an 自用外墙 and stays;
            // Extra is replaced here, so stub wall 40 is absent.
            string model = ExampleModel(WallType(50, "剪力墙 专用") + WallType(51, "PH 200") + WallType(52, "自用墙") + WallType(53, "自用外墙")
                + Wall(60, 6000, 1000, 7000, 1000, 50) + Wall(61, 6000, 2000, 7000, 2000, 51) + Wall(62, 6000, 3000, 7000, 3000, 52) + Wall(63, 0, 1000, -1000, 1000, 53), middleWall: false);
            Document doc = new RevitApplication().OpenDocumentFile(model);
            // Calls PreData for one view directly, without running the command.
            var data = new PreBZDataManager(doc).PreData(doc.ActiveView, new ElementId(1));
            // Only the example's four walls (7 to 10) and wall 63 remain.
            Assert.Equal(new[] { 7, 8, 9, 10, 63 }, data.LstLinkWallData_BZ.Select(w => w.CurElem.Id.IntegerValue).OrderBy(i => i));
        }

        [Fact]
        public void CmdWallBZDivide_draws_nothing_when_no_plot_floor_is_marked_to_draw()
        {
            string model = ExampleModel();
            string table = Path.Combine(Path.GetDirectoryName(model), "wall-model.WALL001002.xml");
            // Replace turns off every floor marked to draw in the table.
            File.WriteAllText(table, File.ReadAllText(table).Replace("<ISDRAWFLOOR>true", "<ISDRAWFLOOR>false"));
            var uiApp = new UIApplication(new RevitApplication());
            Document doc = uiApp.OpenAndActivateDocument(model).Document;
            bool isCreat = false, isGet = true;
            CommonMethod.TransactionUtil.StartTransaction(doc, null);
            // With no floor to draw, CreateView returns an empty dictionary.
            Assert.Empty(new LayoutViewManager(new ExternalCommandData(uiApp)).CreateView(ref isCreat, ref isGet));
            // No message either (it shows only for a view made or a table missing); Execute rolls back.
            Assert.False(isCreat || !isGet);
            // Rolls back as Execute does, so nothing made in the transaction stays.
            CommonMethod.TransactionUtil.RollBackTransaction();
            Assert.Empty(new FilteredElementCollector(doc).OfClass(typeof(ViewPlan)).Cast<ViewPlan>().Where(v => v.ViewType == ViewType.EngineeringPlan));
        }

        /// <summary>The diagonal wall does not bear but its type is named _打断, so it is dimensioned (here
        /// clouded); another non-bearing diagonal wall is left alone.</summary>
        [Fact]
        public void CmdDimWallBZ_dimensions_the_picked_walls_to_the_grids_and_clouds_a_wall_with_none()
        {
            // Extra is passed again to keep stub wall 40 and the grids it is measured to; walls 41
            // and 42 run diagonally and do not bear.
            string model = ExampleModel(Extra + WallType(50, "剪力墙_打断") + Wall(41, 9000, 5000, 10000, 6000, 50, "NonBearing")
                + Wall(42, 9000, 8000, 10000, 9000, 6, "NonBearing"), middleWall: false);
            // The picks are one example wall, the stub wall and both diagonal walls.
            var run = CommandRun.Start("CmdDimWallBZ", activeView: "2F 平面", model: model, picks: new[] { 7, 40, 41, 42 });
            View view = run.Saved.ActiveView;
            // The stub's free end to grid 2 (6000); the walls on grid lines at both ends need none.
            Dimension dim = In<Dimension>(run.Saved, view).Single();
            // The reference at 7500 is the stub's free end and the one at 6000 is grid 2, in the
            // dimension's order.
            Assert.Equal(new[] { 7500.0, 6000 }, run.Xml(dim).Elements("Ref").Select(r => run.Saved.GetElement(new ElementId((int)r.Attribute("id"))))
                .Select(e => e is Grid g ? Math.Round(g.Curve.GetEndPoint(0).X * Mm) : Math.Round(((DetailCurve)e).GeometryCurve.GetEndPoint(0).X * Mm)));
            // The diagonal wall meets no grid square to it: a cloud at its middle.
            RevisionCloud cloud = In<RevisionCloud>(run.Saved, view).Single();
            // Wall 41 runs from x 9000 to 10000, so the cloud's line starts average to its middle,
            // 9500.
            Assert.Equal(9500, Math.Round(run.Xml(cloud).Elements("Line").Average(l => double.Parse(((string)l.Attribute("s")).Split(',')[0])) * Mm));
            // The cloud carries this comment text.
            Assert.Equal("标注构件数量少于3个!", cloud.get_Parameter(BuiltInParameter.ALL_MODEL_INSTANCE_COMMENTS).AsString());
        }

        [Fact]
        public void CmdDimWallBZ_with_dimension_type_1_dimensions_the_picked_edge_zone_regions()
        {
            // A closed rectangle of four lines at a height of 3000 mm; line i runs from corner i
            // to corner i+1, and the arrays list the end corners (x1,y0), (x1,y1), (x0,y1) and
            // back to (x0,y0).
            string Loop(double x0, double y0, double x1, double y1) => "<Loop>" + string.Concat(new[] { (x0, y0), (x1, y0), (x1, y1), (x0, y1) }
                .Select((q, i) => "<Line s=\"" + P(q.Item1, q.Item2, 3000) + "\" e=\"" + P(new[] { x1, x1, x0, x0 }[i], new[] { y0, y1, y1, y0 }[i], 3000) + "\" />")) + "</Loop>";
            // Region 32 covers the L zone at (6000,0), and region 33 is a 500 x 200 strip beside
            // it to the left.
            string model = ExampleModel("<FilledRegionType id=\"30\" name=\"STR_9604\" foregroundPattern=\"12\" /><FilledRegionType id=\"31\" name=\"STR_14900\" foregroundPattern=\"12\" />"
                + "<FilledRegion id=\"32\" type=\"30\" view=\"4\">" + Loop(5600, -100, 6100, 400) + "</FilledRegion>"
                + "<FilledRegion id=\"33\" type=\"31\" view=\"4\">" + Loop(5100, -100, 5600, 100) + "</FilledRegion>", middleWall: false);
            // ChangeExtension turns wall-model.xml into wall-model.WALL001001.xml, whose
            // int_DimType of 1 makes the command dimension picked regions.
            File.WriteAllText(Path.ChangeExtension(model, "WALL001001.xml"), "<WALL001001><int_DimType>1</int_DimType></WALL001001>");
            var run = CommandRun.Start("CmdDimWallBZ", activeView: "2F 平面", model: model, picks: new[] { 32, 33 });
            // The shaded zone across and along to grids 2 and A, the unshaded one along its length.
            var dims = In<Dimension>(run.Saved, run.Saved.ActiveView);
            // The shaded region gets two dimensions (across and along) and the unshaded one gets
            // one.
            Assert.Equal(3, dims.Count);
            // Keeping only ids below 20 drops the picked regions and the elements created, which
            // leaves the grid references 16 and 17.
            Assert.Equal(new[] { 16, 17 }, dims.SelectMany(d => run.Xml(d).Elements("Ref")).Select(r => (int)r.Attribute("id")).Where(id => id < 20).OrderBy(i => i));
        }

        [Fact]
        public void CmdWallCreateRebar_builds_the_common_wall_table_and_numbers_in_the_plot_view()
        {
            string model = ExampleModel();
            // The divide makes the plot view and writes the records that this command reads.
            Divide(model);
            // A common wall drawn in the plot view over the middle wall (the family the plan's
            // common walls are found by, STR_2928).
            var app = new RevitApplication();
            Document doc = app.OpenDocumentFile(model);
            using (var t = new Transaction(doc, "公共墙"))
            {
                t.Start();
                var symbol = PubSymbol(doc, "STR_2928");
                // A line-based common wall from (3000,0) to (3000,4000) mm, over the middle wall
                // in the plot view.
                var wall = doc.Create.NewFamilyInstance(Line.CreateBound(new XYZ(3000 / Mm, 0, 0), new XYZ(3000 / Mm, 4000 / Mm, 0)), symbol, Plot(doc));
                // The 200 mm set here comes back as the "200" in the table's section cell.
                wall.LookupParameter("STR_5666").Set(200 / Mm);
                t.Commit();
            }
            doc.Save();

            // Execute's steps behind its WPF message boxes.
            var uiApp = new UIApplication(new RevitApplication());
            doc = uiApp.OpenAndActivateDocument(model).Document;
            var data = new ExternalCommandData(uiApp);
            var rules = Loaded<WALL001001>(doc, data);
            var table = Loaded<WALL001002>(doc, data);
            // HandelShuang pairs views[i] with PlotFloorList[i], so these views must come in the
            // table's floor order.
            var views = new LayoutViewManager(data).GetViews();
            using (var t = new Transaction(doc, "标小区域区域"))
            {
                t.Start();
                // Writes the view record with no drawn elements for each view.
                RecordWallDataManager.WriteXData(views.ToDictionary(v => v, v => (List<Element>)null), doc);
                t.Commit();
            }
            HandelShuang(views, data, rules, table);
            doc.Save();

            Document saved = new RevitApplication().OpenDocumentFile(model);
            var inPlan = In<FamilyInstance>(saved, Plot(saved));
            Assert.Equal(1, inPlan.Single(i => i.Name == "校审_墙_一排").LookupParameter("墙柱编号").AsInteger());
            FamilyInstance row = inPlan.Single(i => i.Name == "校审_墙_一排内容");
            Assert.Equal("墙_1", row.LookupParameter("编号").AsString());
            Assert.Equal("200", row.LookupParameter("截面(宽*高)").AsString());
            Assert.Equal("墙_1", inPlan.Single(i => i.Name == "STR_2928").LookupParameter("墙柱编号").AsString());
            Assert.Single(inPlan.Where(i => i.Name == "COMWALLTAG"));
        }

        /// <summary>CmdWallCreateRebar.HandelShuang's steps (it holds a WPF message box for a failure).</summary>
        private static void HandelShuang(List<View> views, ExternalCommandData data, WALL001001 rules, WALL001002 table)
        {
            // This is the document activated before the call.
            Document doc = data.Application.ActiveUIDocument.Document;
            var project = new CSimWallProject(data) { MyWinPro = new CommonBaseAssembly.TheWindows(CommonBase.PubMathMethod.GetWindowRectangle(data)) };
            // For each plot view this reads the floor, its walls, the analysis and then the common
            // walls, in that order; a view with no matching table entry would throw at the index.
            for (int i = 0; i < views.Count; i++)
            {
                // The as cast passes null for a view that is not a plan.
                project.GetTheFloorInfo_Rev(views[i] as ViewPlan, "");
                project.GetWallInfo_Rev(doc, table.PlotFloorList[i].ModeIdList, 1, true, "");
                project.AnalyseRevit_Rev(doc, rules, table.PlotFloorList[i], table.PlotFloorList[i].YBZFloor, rules.boo_Num13, table.PlotFloorList[i].YBZPtList, 0.0);
                project.GetCommonWallInfor_Rev(doc, true);
            }
            for (int k = 0; k < table.PlotFloorList.Count; k++)
            {
                // Common walls are numbered from 1 to CommonWallNum_Rev inclusive, and
                // Floor_Rev[1] is read for every table entry.
                for (int j = 1; j <= project.Floor_Rev[1].CommonWallNum_Rev; j++)
                    project.Floor_Rev[1].CommonWall_Rev[j].GetCommonWallRein(rules, table.PlotFloorList[k], project.GetWallSWH());
                project.CreateComWallForm(doc, project.Floor_Rev[1].view_Rev);
            }
            // The walls are numbered once, after every table form is made.
            project.CreatComNum_Rev(doc, rules);
        }

        /// <summary>
        /// Single throws if no symbol or several symbols have the name.
        /// </summary>
        private static FamilySymbol PubSymbol(Document doc, string name) =>
            new FilteredElementCollector(doc).OfClass(typeof(FamilySymbol)).Cast<FamilySymbol>().Single(s => s.Name == name);
    }
}
