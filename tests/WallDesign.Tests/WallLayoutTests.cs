/*
 * These tests build small models from XML fragments using P, Family and Instance, then inspect the
 * saved document after each command. CheckSheet repeats CmdWallInfoCheck's work after the licence
 * check, in order: delete old clouds, collect the active sheet's data, run the consistency and
 * force-bar checks, read the findings by reflection, and draw one cloud for each finding. The
 * other tests run commands through CommandRun.Start with queued points and picks, and look at the
 * text notes, revision clouds and replaced instances in the reopened model.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using CommonBase;
using WallDesign.WallRebarInfoCheck;
using Xunit;
using RevitApplication = Autodesk.Revit.ApplicationServices.Application;

namespace WallDesign.Tests
{
    /// <summary>The wall-component layout sheets: CmdWallInfoCheck, CmdCalStirrupVolumn, CmdWallShapeChange.</summary>
    public class WallLayoutTests
    {
        /// <summary>
        /// The parameter's storage type follows the value's CLR type: string is String, int is
        /// Integer, and anything else, such as a double, is Double.
        /// </summary>
        private static string P(string name, object value) =>
            $"<P n=\"{name}\" t=\"{(value is string ? "String" : value is int ? "Integer" : "Double")}\" v=\"{value}\" />";

        /// <summary>
        /// The symbol id is always the family id plus one, so Family(30, ...) pairs with instances
        /// that use symbol 31.
        /// </summary>
        private static string Family(int id, string name) =>
            $"<Family id=\"{id}\" name=\"{name}\" category=\"OST_DetailComponents\" /><FamilySymbol id=\"{id + 1}\" name=\"{name}\" family=\"{id}\" />";

        private static string Instance(int id, int symbol, int view, string point, params string[] parameters) =>
            $"<FamilyInstance id=\"{id}\" symbol=\"{symbol}\" view=\"{view}\" point=\"{point}\">{string.Concat(parameters)}</FamilyInstance>";

        /// <summary>
        /// Millimetres to feet, e.g. Ft(200) = 200 / 304.8 ≈ 0.6562.
        /// </summary>
        private static double Ft(double mm) => mm / 304.8;

        /// <summary>
        /// A "题头" drafting view holding one layout frame (0,0)-(20,10) with a 一字 (STR_13718) type
        /// annotation and one detail inside it. The type's force bars are 4 of the given diameter
        /// against a 200 x 400 mm core; the detail repeats the type's data unless told otherwise. The
        /// frame check parses the frame's block number as the details' sketch count and bars, so it
        /// holds "2,8". Parameters given as "both" go on the type annotation and on the detail.
        /// </summary>
        private static string Sheet(int forceBarDia = 16, string detailMark = "GBZ1", string both = "") =>
            "<ViewDrafting id=\"20\" name=\"墙柱布置\" scale=\"50\" viewType=\"DraftingView\">" + P("alias", "题头-墙柱") + "</ViewDrafting>"
            + Family(30, "DYX_墙构件布局14-01-10A") + Family(32, "DYX_墙构件类型 STR_13718") + Family(34, "DYX_墙详图 STR_13718")
            + Instance(40, 31, 20, "0,10,0", P("DYX_墙块编号", "2,8"), P("DYX_墙块视图长度", 20.0), P("DYX_墙块视图高度", 10.0))
            + Instance(41, 33, 20, "5,5,0", P("墙身根数计算宽度B", Ft(200)), P("墙身根数计算高度H", Ft(400)), P("墙身竖向分布筋根数", 2),
                P("暗柱宽度受力钢筋直径(mm)", forceBarDia), P("构件编号", "GBZ1"), P("水平筋数据", "C10@200"), both)
            + Instance(42, 35, 20, "15,5,0", P("构件编号", detailMark), P("水平筋数据", "C10@200"), P("拉筋排数", 2),
                P("DYX_墙详图草图数量", 2), P("DYX_草图布置根数", 8), both);

        /// <summary>CmdWallInfoCheck after its licence check, as its Execute goes on; the findings window
        /// is WPF, so the clouds it draws before opening it are drawn here the same way.</summary>
        private static CommandRun CheckSheet(string sheet)
        {
            string model = CommandRun.NewModel(sheet);
            // The sheet's drafting view, id 20, is made active so PreWallInfoCheckData collects
            // its frame, type and detail.
            System.IO.File.WriteAllText(model, System.IO.File.ReadAllText(model).Replace("activeView=\"3\"", "activeView=\"20\""));
            var uiApp = new UIApplication(new RevitApplication());
            var doc = uiApp.OpenAndActivateDocument(model).Document;
            var commandData = new ExternalCommandData(uiApp);
            // Existing clouds are removed first, so the saved model holds only clouds for this
            // run's findings.
            ComponentInfoCheckManager.DeleteRevisionCloud(doc);
            var data = new ComponentInfoPrepareManager(doc.ActiveView).PreWallInfoCheckData();
            var manager = new ComponentInfoCheckManager(commandData);
            manager.WallInfoCheck(data);
            // With a 0.01 ratio, the default four d16 bars give 4 × π × 16² / 4 ≈ 804.2 mm²
            // against 1% of 200 × 400 = 800 mm², which passes; four d14 bars give ≈ 615.8 mm²,
            // which fails.
            manager.ForcesRebarAreaCheck(data, 0.01);
            // The findings list is private; the two checks above append to it.
            var findings = (List<ErrorOrWarningInfo>)typeof(ComponentInfoCheckManager)
                .GetField("m_lsteErrorOrWarningInfo", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(manager);
            // Each finding becomes a cloud with the "CheckErrorMark" comment, in the view that
            // holds the flagged element.
            CommonVersionConflict.PubMathMethod2.CreateCheckErrorCloud(findings, commandData, doc, "CheckErrorMark");
            doc.Save();
            // The saved file is reopened so assertions read what was written, not the live
            // document.
            return new CommandRun { Saved = new RevitApplication().OpenDocumentFile(model) };
        }

        private static string[] CloudTexts(CommandRun run) =>
            run.All<RevisionCloud>().Select(c => c.get_Parameter(BuiltInParameter.ALL_MODEL_INSTANCE_COMMENTS).AsString()).ToArray();

        /// <summary>
        /// The defaults agree across frame, type and detail, and four d16 bars clear 1% of the
        /// core, so no cloud is drawn.
        /// </summary>
        [Fact]
        public void CmdWallInfoCheck_leaves_a_consistent_sheet_clean()
        {
            Assert.Empty(CheckSheet(Sheet()).All<RevisionCloud>());
        }

        [Fact]
        public void CmdWallInfoCheck_clouds_a_detail_that_differs_from_its_type()
        {
            // Only the detail's 构件编号 differs from the type's GBZ1, giving exactly one cloud.
            var run = CheckSheet(Sheet(detailMark: "GBZ2"));
            var cloud = Assert.Single(run.All<RevisionCloud>());
            Assert.Equal("构件布局图-墙模型-布置信息有变化", CloudTexts(run).Single());
            Assert.Equal(("CheckErrorMark", 20), (cloud.get_Parameter(BuiltInParameter.COMMENTS_ELEM).AsString(), cloud.OwnerViewId.IntegerValue));
        }

        [Fact]
        public void CmdWallInfoCheck_takes_a_text_left_unset_on_type_and_detail_alike_as_equal()
        {
            // The parameter is added to both type and detail with no value, and the two unset
            // values compare as equal.
            Assert.Empty(CheckSheet(Sheet(both: "<P n=\"构件位置\" t=\"String\" />")).All<RevisionCloud>());
        }

        [Fact]
        public void CmdWallInfoCheck_compares_a_frame_s_force_bars_with_another_frame_s()
        {
            ComponentViewFrameInfo frame(string bars) => new ComponentViewFrameInfo { EViewInfoType = EnumViewInfoType.EViewFrameInfo, ForceRebarDimData = bars };
            // Frames are compared on ForceRebarDimData; the strings differ only in the last bar
            // size, 16 against 18.
            Assert.True(frame("4,20|2,16").Proofreading(null, frame("4,20|2,16")));
            Assert.False(frame("4,20|2,16").Proofreading(null, frame("4,20|2,18")));
        }

        [Fact]
        public void CmdWallInfoCheck_clouds_force_bars_under_1_percent_of_the_core()
        {
            Assert.Equal(new[] { "力筋面积不满足要求！" }, CloudTexts(CheckSheet(Sheet(forceBarDia: 14))));
        }

        [Fact]
        public void CmdWallInfoCheck_only_checks_the_title_drafting_view()
        {
            var uiApp = new UIApplication(new RevitApplication());
            var doc = uiApp.OpenAndActivateDocument(CommandRun.NewModel(Sheet())).Document;
            var checkTitleInfo = typeof(CmdWallInfoCheck).GetMethod("CheckTitleInfo", BindingFlags.NonPublic | BindingFlags.Instance);
            // In the model as generated, the active view is not the titled sheet, so the check
            // returns false; once view 20, whose alias begins with 题头, is active, it returns true.
            Assert.False((bool)checkTitleInfo.Invoke(new CmdWallInfoCheck(), new object[] { doc }));
            uiApp.ActiveUIDocument.ActiveView = (View)doc.GetElement(new ElementId(20));
            Assert.True((bool)checkTitleInfo.Invoke(new CmdWallInfoCheck(), new object[] { doc }));
        }

        [Fact]
        public void CmdWallInfoCheck_from_the_start_ends_at_the_licence_check()
        {
            // Run from Execute, the command stops at the licence check with Failed, so the
            // mismatched GBZ2 detail draws no cloud.
            var run = CommandRun.Start("CmdWallInfoCheck", model: CommandRun.NewModel(Sheet(detailMark: "GBZ2")));
            Assert.Equal(Result.Failed, run.Host.Result);
            Assert.Empty(run.All<RevisionCloud>());
        }

        /// <summary>Two 一字 layout instances 400 x 200 mm, bars 8/10 mm at 200 mm, 500 mm per storey
        /// (STR_7140) unless told otherwise; the second uses the standard end construction.</summary>
        private static string Layouts(int storeyMm = 500) =>
            "<TextNoteType id=\"29\" name=\"3.5mm\" />" + Family(30, "墙柱-STR_13718")
            + string.Concat(new[] { 0, 1 }.Select(i => Instance(40 + i, 31, 3, $"{10 * i},0,0", P("墙身根数计算宽度B", Ft(400)), P("墙身根数计算高度H", Ft(200)),
                P("墙身水平分布筋设计间距S1", Ft(200)), P("墙身竖向分布筋设计间距S2", Ft(200)), P("墙身水平分布筋规格(mm)", 8), P("墙身竖向分布筋规格(mm)", 10),
                P("墙身端头构造是否采用标准构造?", i), P("STR_7140", storeyMm))));

        [Fact]
        public void CmdCalStirrupVolumn_writes_the_volumetric_stirrup_ratio_at_the_picked_point()
        {
            // The point goes into the text note's position, and the two picks select the layout
            // instances 40 and 41.
            var run = CommandRun.Start("CmdCalStirrupVolumn", new[] { new XYZ(3000, 3000, 0) }, model: CommandRun.NewModel(Layouts()), picks: new[] { 40, 41 });
            Assert.Empty(run.Messages);
            var note = Assert.Single(run.All<TextNote>());
            var lines = note.Text.Split('\n');
            // By hand: bottom 2*(400+200-40)=1120 mm of d8 plus one 200 mm d10 = 72005.3036 mm3; top two
            // 200 mm d10 = 31415.9265; the standard end's 960 mm of d8 (48254.9) is capped at 3/7 of
            // their sum, 44323.3844; core (400-40)*(200-40) = 57600 mm2, times 2*500 mm.
            Assert.Equal(new[] { "墙柱-STR_13718", "底层区: 72005.3036", "顶层区: 31415.9265", "允许区: 44323.3844", "核心区面积: 57600.0000", "核心区体积: 57600000.0000" }, lines.Take(6));
            // (72005.3036 + 31415.9265 + 44323.3844) / 57600000 = 147744.6145 / 57600000 ≈
            // 0.0025650.
            Assert.Equal(0.0025650106685559523, double.Parse(lines[6].Substring("实际体积比: ".Length)), 12);
            // The command divides the given X of 3000 by 304.8 to place the note.
            Assert.Equal(3000 / 304.8, ((LocationPoint)note.Location).Point.X, 9);
        }

        [Fact]
        public void CmdCalStirrupVolumn_says_when_the_ratio_is_under_0_002()
        {
            // Doubling the storey height doubles the core volume to 115200000 mm³ while the bar
            // volumes stay the same, so the ratio falls to about 0.00128, below 0.002; the message
            // is shown and the note is still written.
            var run = CommandRun.Start("CmdCalStirrupVolumn", new[] { new XYZ(3000, 3000, 0) }, model: CommandRun.NewModel(Layouts(storeyMm: 1000)), picks: new[] { 40, 41 });
            Assert.Equal(new[] { "STR_13978" }, run.Messages);
            Assert.Single(run.All<TextNote>());
        }

        /// <summary>A 转角 (STR_13998) member 200 mm long with a 300 mm right width, 8 mm hoops, every
        /// spacing 100 mm, and the given right-side joint flag.</summary>
        private static string Corner(int rightJoint) => Family(30, "墙柱-STR_13998") + Instance(40, 31, 3, "0,0,0", P("PublicHoopLength", Ft(200)),
            P("PublicHoopRightWidth", Ft(300)), P("PublicHoopDiaCountName1", 8), P("PublicHoopFHidM", rightJoint), string.Concat(new[] { "PublicBoundaryHorizontalSingleSpace",
                "PublicHoopHoopSpacing", "PublicBoundaryVerticalSpacing", "PublicBoundaryVerticalFJX", "PublicBoundaryVerticalFJX0", "PublicBoundaryVerticalFJXDis" }.Select(n => P(n, Ft(100)))));

        [Fact]
        public void CmdCalStirrupVolumn_drops_a_right_side_leg_of_a_corner_member_whose_joint_flag_is_not_1()
        {
            // The same instance is picked twice, and the 顶层区 value is read from the note's third
            // line.
            double topZone(int rightJoint) => double.Parse(Assert.Single(CommandRun.Start("CmdCalStirrupVolumn", new[] { new XYZ(3000, 3000, 0) },
                model: CommandRun.NewModel(Corner(rightJoint)), picks: new[] { 40, 40 }).All<TextNote>()).Text.Split('\n')[2].Substring("顶层区: ".Length));
            // As on the top side: one leg of d8 across the right width less both 20 mm edges, 260 mm.
            Assert.Equal(Math.PI * 8 * 8 / 4 * 260, topZone(1) - topZone(0), 3);
        }

        [Fact]
        public void CmdWallShapeChange_replaces_an_L_member_with_a_zero_leg_by_a_straight_one_and_clouds_it()
        {
            string lMember(int id, string point, double legC) => Instance(id, 31, 3, point, P("STR_5464", legC), P("STR_5426", 2.0), P("STR_5456", 0.5), P("STR_5418", 0.6));
            // Instance 40 has a zero STR_5464 leg and is replaced; instance 41, with a 1.0 leg, is
            // kept.
            var run = CommandRun.Start("CmdWallShapeChange", model: CommandRun.NewModel(Family(30, "Wall-STR_14020") + lMember(40, "10,10,0", 0.0) + lMember(41, "30,10,0", 1.0)));
            Assert.Equal(Result.Succeeded, run.Host.Result);
            Assert.Null(run.Saved.GetElement(new ElementId(40)));
            Assert.NotNull(run.Saved.GetElement(new ElementId(41)));
            var straight = run.All<FamilyInstance>().Single(i => i.Symbol.FamilyName.StartsWith("STR_2350"));
            var location = (LocationPoint)straight.Location;
            Assert.Equal((10.0, 10.3, 1.5), (Math.Round(location.Point.X, 9), Math.Round(location.Point.Y, 9), Math.Round(location.Rotation / Math.PI, 9)));
            var cloud = Assert.Single(run.All<RevisionCloud>());
            // The cloud's mark holds the new straight member's id, which ties the cloud to the
            // replacement.
            Assert.Equal(("题头", "题头 调整墙", straight.Id.ToString()), (cloud.get_Parameter(BuiltInParameter.REVISION_CLOUD_REVISION_DESCRIPTION).AsString(),
                cloud.get_Parameter(BuiltInParameter.ALL_MODEL_INSTANCE_COMMENTS).AsString(), cloud.get_Parameter(BuiltInParameter.ALL_MODEL_MARK).AsString()));
        }

        [Fact]
        public void CmdWallShapeChange_gives_the_L_left_by_a_Z_member_with_no_fourth_segment_the_flange_thickness()
        {
            // The L family declares the four dimension parameters, so the replacement instance has
            // them available to set.
            string lFamily = "<Family id=\"50\" name=\"STR_2286\" category=\"OST_DetailComponents\">"
                + string.Concat(new[] { "STR_5464", "STR_5426", "STR_5456", "STR_5418" }.Select(n => $"<Param n=\"{n}\" t=\"Double\" />")) + "</Family><FamilySymbol id=\"51\" name=\"STR_2286\" family=\"50\" />";
            var run = CommandRun.Start("CmdWallShapeChange", model: CommandRun.NewModel(lFamily + Family(30, "Wall-STR_14050") + Instance(40, 31, 3, "10,10,0",
                P("水平段1长度", 0.6), P("水平段2长度", 1.0), P("垂直段1长度", 1.2), P("垂直段2长度", 0.5), P("垂直段3长度", 2.0), P("垂直段4长度", 0.0))));
            Assert.Null(run.Saved.GetElement(new ElementId(40)));
            var l = run.All<FamilyInstance>().Single(i => i.Symbol.FamilyName == "STR_2286");
            // PA (STR_5456) the web's H1, PB (STR_5418) the flange's V2 rather than the zero V4.
            Assert.Equal((0.6, 0.5), (l.LookupParameter("STR_5456").AsDouble(), l.LookupParameter("STR_5418").AsDouble()));
        }

        [Theory]
        [InlineData("Wall-STR_14008")]
        [InlineData("Wall-STR_14050")]
        [InlineData("Wall-STR_13998")]
        [InlineData("Wall-STR_14020")]
        public void CmdWallShapeChange_keeps_a_member_placed_by_a_line(string family)
        {
            // Unset legs and spacing read as zero, so a member of these types placed by a point would be rebuilt.
            var run = CommandRun.Start("CmdWallShapeChange", model: CommandRun.NewModel(Family(30, family)
                + "<FamilyInstance id=\"40\" symbol=\"31\" view=\"3\"><Line s=\"10,10,0\" e=\"12,10,0\" /></FamilyInstance>"));
            // A line-placed instance survives unchanged: it is still the only family instance, and
            // its id is still 40.
            Assert.Equal(40, Assert.Single(run.All<FamilyInstance>()).Id.IntegerValue);
        }
    }
}
