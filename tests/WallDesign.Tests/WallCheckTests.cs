using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Xunit;

using RevitApplication = Autodesk.Revit.ApplicationServices.Application;

namespace WallDesign.Tests
{
    /// <summary>
    /// The seismic detailing check (CmdWallCheck, CmdWallCheckPart) on a layout drafting view
    /// 1F装配式墙排版STR_14864 and its plan 1F装配式墙排版STR_14880 (the hidden view-name keys 14864 -> 14880),
    /// with the example's calculation results beside the model.
    /// </summary>
    public class WallCheckTests
    {
        private const double Mm = 304.8;
        private static string P(double x, double y) => (x / Mm).ToString("R") + "," + (y / Mm).ToString("R") + ",0";
        private static string Rect(double x, double y, double w, double h) =>
            $"<Loop><Line s=\"{P(x, y)}\" e=\"{P(x + w, y)}\"/><Line s=\"{P(x + w, y)}\" e=\"{P(x + w, y + h)}\"/><Line s=\"{P(x + w, y + h)}\" e=\"{P(x, y + h)}\"/><Line s=\"{P(x, y + h)}\" e=\"{P(x, y)}\"/></Loop>";
        private static string S(string n, string v) => $"<P n=\"{n}\" t=\"String\" v=\"{v}\"/>";

        /// <summary>The drafting view of the layout, its plan, one section annotation (GBZ1, 600 x 200 with
        /// four bars) and two plan regions: GBZ1, drawn as the section (its lower side at regionY), and GBZ2,
        /// with no section; and the extra elements given.</summary>
        public static string Model(bool withMissing = true, double regionWidth = 600, string bars = "4#12", double regionY = 1500, string extra = "")
        {
            var x = new System.Text.StringBuilder();
            x.Append("<ViewDrafting id=\"50\" name=\"1F装配式墙排版STR_14864\" scale=\"25\" viewType=\"DraftingView\"/>");
            x.Append("<ViewPlan id=\"51\" name=\"1F装配式墙排版STR_14880\" level=\"1\" scale=\"100\" viewType=\"FloorPlan\"/>");
            x.Append("<GraphicsStyle id=\"52\" name=\"STR_9520\"/>");
            x.Append("<Family id=\"53\" name=\"STR_2896\" category=\"OST_DetailComponents\"/><FamilySymbol id=\"54\" name=\"STR_2896\" family=\"53\"/>");
            x.Append("<Family id=\"55\" name=\"STR_14272\" category=\"OST_DetailComponents\"/><FamilySymbol id=\"56\" name=\"STR_14272\" family=\"55\"/>");
            x.Append("<Family id=\"57\" name=\"STR_2968\" category=\"OST_DetailComponents\"/><FamilySymbol id=\"58\" name=\"STR_2968\" family=\"57\"/>");
            x.Append("<FilledRegionType id=\"59\" name=\"STR_9604\" foregroundPattern=\"12\" foregroundColor=\"0,0,0\"/>");
            // The section: its annotation and outline in the drafting view.
            x.Append($"<FamilyInstance id=\"60\" symbol=\"54\" view=\"50\" point=\"{P(0, 0)}\" box=\"{P(-100, -100)};{P(700, 300)}\">"
                + S("STR_3686", "GBZ1") + S("STR_7000", "0STR_37963") + S("STR_7012", bars) + S("STR_7028", "#8@100") + "</FamilyInstance>");
            double[][] corners = { new[] { 0.0, 0 }, new[] { 600.0, 0 }, new[] { 600.0, 200 }, new[] { 0.0, 200 } };
            for (int i = 0; i < 4; i++)
            {
                var a = corners[i]; var b = corners[(i + 1) % 4];
                x.Append($"<DetailLine id=\"{61 + i}\" view=\"50\" style=\"52\"><Line s=\"{P(a[0], a[1])}\" e=\"{P(b[0], b[1])}\"/></DetailLine>");
                x.Append($"<FamilyInstance id=\"{65 + i}\" symbol=\"56\" view=\"50\" point=\"{P(a[0] == 0 ? 50 : 550, a[1] == 0 ? 50 : 150)}\"/>");
            }
            // The plan: region GBZ1 as drawn in the section, region GBZ2 whose section is missing, each with its tag on a corner.
            x.Append($"<FilledRegion id=\"70\" type=\"59\" view=\"51\" category=\"OST_DetailComponents\">{Rect(1500, regionY, regionWidth, 200)}</FilledRegion>");
            if (withMissing)
                x.Append($"<FilledRegion id=\"71\" type=\"59\" view=\"51\" category=\"OST_DetailComponents\">{Rect(3500, 1500, 600, 200)}</FilledRegion>");
            x.Append($"<FamilyInstance id=\"72\" symbol=\"58\" view=\"51\" point=\"{P(1500, regionY - 450)}\">" + S("类型", "GBZ1") + "<P n=\"STR_14946\" t=\"Integer\" v=\"1\"/></FamilyInstance>");
            x.Append($"<FamilyInstance id=\"73\" symbol=\"58\" view=\"51\" point=\"{P(3500, 1050)}\">" + S("类型", "GBZ2") + "<P n=\"STR_14946\" t=\"Integer\" v=\"1\"/></FamilyInstance>");
            // A tie-bar annotation under one of the literal names CmdWallCheckPart's filter takes.
            x.Append("<Family id=\"78\" name=\"拉筋剖面及做法\" category=\"OST_DetailComponents\"/><FamilySymbol id=\"79\" name=\"拉筋剖面及做法\" family=\"78\"/>");
            x.Append($"<FamilyInstance id=\"80\" symbol=\"79\" view=\"50\" point=\"{P(1000, 0)}\"/>");
            return CommandRun.NewModel(x.ToString() + extra, settings: true, results: true);
        }

        /// <summary>A structural column of the plan, b x h (mm) centred on (x, y), with a result text that
        /// asks for no bar or stirrup area; its family and type take the ids after its own.</summary>
        private static string Column(int id, double x, double y, double b, double h) =>
            $"<Family id=\"{id + 1}\" name=\"COL{id}\" category=\"OST_StructuralColumns\"/><FamilySymbol id=\"{id + 2}\" name=\"COL{id}\" family=\"{id + 1}\">"
            + $"<P n=\"IWR_B\" t=\"Double\" v=\"{(b / Mm).ToString("R")}\"/><P n=\"IWR_H\" t=\"Double\" v=\"{(h / Mm).ToString("R")}\"/></FamilySymbol>"
            + $"<FamilyInstance id=\"{id}\" symbol=\"{id + 2}\" level=\"1\" point=\"{P(x, y)}\">" + S("RCD_Vals", "2#35#360#360#1#0.5#0#0.3#0.5#0#0#0#0#0") + "</FamilyInstance>";

        /// <summary>Bar annotations (STR_14272) of the section at the given section points (mm).</summary>
        private static string Bars(int id, params double[] xy) => string.Concat(Enumerable.Range(0, xy.Length / 2)
            .Select(i => $"<FamilyInstance id=\"{id + i}\" symbol=\"56\" view=\"50\" point=\"{P(xy[2 * i], xy[2 * i + 1])}\"/>"));

        /// <summary>The section's stirrups (STR_10076 annotations, each family one line drawn from the
        /// instance's point): a hoop of legs at x = 20, 300 and 580 between ties at y = 20 and 180, and
        /// apart from it the half-size copies the check pairs them with (a drawn line counts 0.1 ft, 30.48
        /// mm, longer at each end, so a half copy of a 160 mm leg is drawn 49.52 mm long).</summary>
        private static string Stirrups()
        {
            var x = new System.Text.StringBuilder();
            int id = 100;
            void Line(double x0, double y0, double dx, double dy)
            {
                x.Append($"<Family id=\"{id}\" name=\"STIRRUP{id}\" category=\"OST_DetailComponents\"><Line s=\"0,0,0\" e=\"{P(dx, dy)}\"/></Family>");
                x.Append($"<FamilySymbol id=\"{id + 1}\" name=\"STR_10076\" family=\"{id}\"/><FamilyInstance id=\"{id + 2}\" symbol=\"{id + 1}\" view=\"50\" point=\"{P(x0, y0)}\"/>");
                id += 3;
            }
            foreach (double legX in new[] { 20.0, 300, 580 }) Line(legX, 20, 0, 160);
            foreach (double tieY in new[] { 20.0, 180 }) Line(20, tieY, 560, 0);
            foreach (double legX in new[] { 100.0, 200, 400 }) Line(legX, 75.24, 0, 49.52);
            foreach (double tieY in new[] { -50.0, -80 }) Line(150, tieY, 249.52, 0);
            return x.ToString();
        }

        private const string Drafting = "1F装配式墙排版STR_14864";

        /// <summary>The sections' notation parameters as the check wrote them.</summary>
        private static string Notation(CommandRun run, string name) => run.Saved.GetElement(new ElementId(60)).LookupParameter(name)?.AsString();

        /// <summary>The clouds in the plan: their texts and centres (mm).</summary>
        private static List<string> Clouds(CommandRun run) => run.All<RevisionCloud>().Select(c =>
        {
            var ends = run.Xml(c).Descendants("Line").Select(l => ((string)l.Attribute("s")).Split(',').Select(double.Parse).ToArray()).Select(v => new XYZ(v[0], v[1], v[2])).ToList();
            XYZ centre = ends.Aggregate(XYZ.Zero, (a, b) => a + b) / ends.Count;
            return c.OwnerViewId.IntegerValue + ":" + c.LookupParameter("ALL_MODEL_INSTANCE_COMMENTS")?.AsString() + "@" + Math.Round(centre.X * Mm) + "," + Math.Round(centre.Y * Mm);
        }).ToList();

        /// <summary>CmdWallCheck in the layout view: the results mapped onto the walls, the notation
        /// written into the section, and the one region without a section clouded in the plan; the
        /// region drawn as its section is not. The run then stops at the list window (WPF, which Mono
        /// can't load), after the clouds.</summary>
        [Fact]
        public void CmdWallCheck_writes_the_notation_and_clouds_the_region_whose_section_is_missing()
        {
            var run = CommandRun.Start("CmdWallCheck", activeView: Drafting, model: Model());

            Assert.Equal("2#35#360#360#360#0.25#0.25#0.35#0.50#800#0.70", run.Saved.GetElement(new ElementId(7)).LookupParameter("RCD_Vals").AsString());
            Assert.StartsWith("STR_15276|", Notation(run, "与外侧纵筋相同区域水平向纵筋"));
            Assert.Equal("STR_15430|", Notation(run, "与外侧纵筋相同区域垂直向外侧纵筋"));
            Assert.Equal(1, run.Saved.GetElement(new ElementId(60)).LookupParameter("是否平法").AsInteger());
            Assert.Equal(new[] { "51:STR_11548 STR_15722@3800,1600" }, Clouds(run));
            Assert.Contains("PresentationFramework", run.Host.Message);
        }

        /// <summary>With every region matched by its section there is no problem to cloud or list:
        /// the run ends with the summary, counting the section's one message.</summary>
        [Fact]
        public void A_layout_without_problems_ends_with_the_summary_and_no_cloud()
        {
            var run = CommandRun.Start("CmdWallCheck", activeView: Drafting, model: Model(withMissing: false));

            Assert.Equal(Result.Succeeded, run.Host.Result);
            Assert.Empty(Clouds(run));
            Assert.Equal("STR_15430|", Notation(run, "与外侧纵筋相同区域垂直向外侧纵筋"));
            string summary = HostInput.Dialogs.Single();
            Assert.StartsWith("调整布筋: ", summary);
            Assert.Contains("生成插入构件信息1个。", summary);
            Assert.EndsWith("继续使用]", summary);
        }

        /// <summary>A plan region whose outline is not its section's (800 wide, the section 600) is
        /// clouded at its centre as not matching.</summary>
        [Fact]
        public void A_region_drawn_otherwise_than_its_section_is_clouded()
        {
            var run = CommandRun.Start("CmdWallCheck", activeView: Drafting, model: Model(withMissing: false, regionWidth: 800));

            Assert.Equal(new[] { "51:STR_11548 STR_15762@1900,1600" }, Clouds(run));
        }

        /// <summary>A bar list that disagrees with the bars drawn (5 listed, 4 drawn) is reported in the
        /// section and leaves its bar notation at the defaults.</summary>
        [Fact]
        public void A_bar_list_that_disagrees_with_the_drawn_bars_is_reported_in_the_section()
        {
            var run = CommandRun.Start("CmdWallCheck", activeView: Drafting, model: Model(withMissing: false, bars: "5#12"));

            Assert.Equal("STR_15256|STR_15430|", Notation(run, "与外侧纵筋相同区域垂直向外侧纵筋"));
            Assert.Equal("oldCHModeling|FeedBack|", Notation(run, "与外侧纵筋相同区域水平向纵筋"));
        }

        /// <summary>Started in another view, the check says so and changes nothing.</summary>
        [Fact]
        public void In_another_view_the_check_refuses_and_changes_nothing()
        {
            string model = Model();
            string before = File.ReadAllText(model);
            var run = CommandRun.Start("CmdWallCheck", activeView: "1F 平面", model: model);

            Assert.Equal(new[] { "当前视图不是装配式墙排版视图，本功能只能在装配式墙排版视图中使用。" }, run.Messages);
            Assert.Empty(Clouds(run));
            Assert.Null(Notation(run, "是否平法"));
            Assert.Equal("", run.Saved.GetElement(new ElementId(7)).LookupParameter("RCD_Vals").AsString());
        }

        /// <summary>CmdWallCheckPart: the rectangle filter takes the two literal annotation names while
        /// the mapper keeps sections named by the hidden keys STR_2896/STR_9488. A box over the section
        /// (STR_2896) is refused by the filter: nothing picked, Failed, nothing changed. A box over an
        /// annotation named 拉筋剖面及做法 passes the filter but makes no section: only the plan regions are
        /// checked, with no missing-section cloud (that is reported only for the whole view), and the
        /// summary counts 0.</summary>
        [Fact]
        public void CmdWallCheckPart_checks_what_the_rectangle_picks()
        {
            var refused = CommandRun.Start("CmdWallCheckPart", activeView: Drafting, model: Model(), picks: new[] { 60 });
            Assert.Equal(Result.Failed, refused.Host.Result);
            Assert.Null(Notation(refused, "是否平法"));

            // After a whole-view check of the same model (its walls then hold the results, which the
            // part check, reading the model's data kept from an earlier load, does not reload).
            string model = Model();
            CommandRun.Start("CmdWallCheck", activeView: Drafting, model: model);
            var run = CommandRun.Start("CmdWallCheckPart", model: model, picks: new[] { 80 });
            Assert.Equal(Result.Succeeded, run.Host.Result);
            List<string> dialogs = HostInput.Dialogs.ToList();
            Assert.Empty(Clouds(run));
            Assert.StartsWith("调整布筋: ", dialogs.Single());
            Assert.Contains("生成插入构件信息0个。", dialogs.Single());
        }

        /// <summary>A column inside a region whose section has no stirrups: the section reports that it has
        /// none, the column's bars are checked and clouded (too little bar area along a side, bars 500 mm
        /// apart), and the run goes on to the list window.</summary>
        [Fact]
        public void A_column_in_a_region_whose_section_has_no_stirrups_is_checked_for_its_bars()
        {
            var run = CommandRun.Start("CmdWallCheck", activeView: Drafting, model: Model(withMissing: false, extra: Column(90, 1800, 1600, 600, 200)));

            Assert.Equal("STR_15430|", Notation(run, "与外侧纵筋相同区域垂直向外侧纵筋"));
            Assert.Equal(new[] { "51:STR_11548 STR_15924@1800,1600", "51:STR_11548 STR_16002@1800,1600" }, Clouds(run));
            Assert.Contains("PresentationFramework", run.Host.Message);
        }

        /// <summary>A section with stirrups whose legs stand 280 mm apart: along its long edges a leg with
        /// no bar within 60 mm of it (the middle one, with the bars at x = 50, 100, 200 and 550), and more
        /// than one bar between two legs (100 and 200 between 20 and 300), are reported in the section;
        /// with a bar beside every leg and none between them neither is.</summary>
        [Fact]
        public void A_stirrup_leg_without_a_bar_and_bars_between_legs_are_reported_in_the_section()
        {
            var run = CommandRun.Start("CmdWallCheck", activeView: Drafting, model: Model(withMissing: false, bars: "8#12", extra: Stirrups() + Bars(90, 100, 50, 200, 50, 100, 150, 200, 150)));
            string messages = Notation(run, "与外侧纵筋相同区域垂直向外侧纵筋");
            Assert.Contains("STR_15504|", messages);
            Assert.Contains("STR_15526|", messages);

            run = CommandRun.Start("CmdWallCheck", activeView: Drafting, model: Model(withMissing: false, bars: "6#12", extra: Stirrups() + Bars(90, 300, 50, 300, 150)));
            messages = Notation(run, "与外侧纵筋相同区域垂直向外侧纵筋");
            Assert.DoesNotContain("STR_15504|", messages);
            Assert.DoesNotContain("STR_15526|", messages);
        }

        /// <summary>The stirrup legs of a column stand 280 mm apart, more than 30 times its smallest bar
        /// (8 mm, 240 mm) though less than 300 mm: clouded at the column.</summary>
        [Fact]
        public void Stirrups_farther_apart_than_the_bar_diameter_allows_are_clouded_at_the_column()
        {
            var run = CommandRun.Start("CmdWallCheck", activeView: Drafting, model: Model(withMissing: false, bars: "4#8", extra: Stirrups() + Column(90, 1800, 1600, 600, 200)));

            Assert.Contains("51:STR_11548 STR_16156@1800,1600", Clouds(run));
        }

        /// <summary>In a region of grade II (it lies across the wall on y = 0, whose sides the section draws
        /// as STR_9384 wall marks) a column larger than 400 mm takes the 200 mm bar spacing limit even
        /// after a smaller column (300 mm limit) of the same region: its bars, 250 mm apart, are clouded,
        /// the small column's are not.</summary>
        [Fact]
        public void A_large_column_after_a_small_one_keeps_the_grades_bar_spacing_limit()
        {
            string walls = "<Family id=\"110\" name=\"STR_9384\" category=\"OST_DetailComponents\"/><FamilySymbol id=\"111\" name=\"STR_9384\" family=\"110\"/>"
                + $"<FamilyInstance id=\"112\" symbol=\"111\" view=\"50\" point=\"{P(0, 0)}\" rotation=\"{Math.PI.ToString("R")}\"><P n=\"STR_10950\" t=\"Double\" v=\"{(200 / Mm).ToString("R")}\"/></FamilyInstance>"
                + $"<FamilyInstance id=\"113\" symbol=\"111\" view=\"50\" point=\"{P(600, 200)}\"><P n=\"STR_10950\" t=\"Double\" v=\"{(200 / Mm).ToString("R")}\"/></FamilyInstance>";
            string columns = walls + Column(90, 1650, 5, 300, 200) + Column(93, 1800, -5, 600, 200);
            var run = CommandRun.Start("CmdWallCheck", activeView: Drafting, model: Model(withMissing: false, bars: "6#12", regionY: -100, extra: columns + Bars(96, 300, 50, 300, 150)));

            List<string> clouds = Clouds(run);
            Assert.Contains("51:STR_11548 STR_16002@1800,-5", clouds);
            Assert.DoesNotContain("51:STR_11548 STR_16002@1650,5", clouds);
        }
    }
}
