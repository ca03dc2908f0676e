/*
 * Drives three member tools through CommandRun and calls two screen-mapping helpers directly.
 * FenDuanBz turns each completed pair of picked points into an annotation family instance placed
 * 350 mm off the segment, with its length parameter scaled for 1:100. DataBrush copies rebar data
 * from the first picked member onto later picks of the same family only, and DrFY draws a stirrup
 * outline of detail lines inside each picked member. The last test opens a model by hand, maps
 * pixel positions into model millimetres, and tests them against a rectangle worked out for a
 * sample member.
 */
using System;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Xunit;

namespace WallDesign.Tests
{
    /// <summary>The tools of CmdWallReinforcement.cs: FenDuanBz, WallMember_DataBrush, WallMember_DrFY.</summary>
    public class MemberToolTests
    {
        /// <summary>
        /// Rounds to six decimals so that floating residue from the feet-millimetre conversion does
        /// not break tuple equality.
        /// </summary>
        private static double Mm(double feet) => Math.Round(feet * 304.8, 6);

        [Fact]
        public void FenDuanBz_places_a_length_note_350_mm_off_each_picked_segment_at_1_to_100()
        {
            // The vertical segment (1000,1000)-(1000,3000) has its midpoint at (1000,2000). The
            // note sits 350 mm to the left at (650,2000), rotated π/2, and DIM_NODELENA is half
            // the 2000 mm length at 1:100, in feet.
            var run = CommandRun.Start("FenDuanBz", new[] { new XYZ(1000, 1000, 0), new XYZ(1000, 3000, 0) });
            Assert.Equal(Result.Succeeded, run.Host.Result);
            var note = Assert.Single(run.All<FamilyInstance>());
            Assert.Equal("OPP墙面造型对齐标注", note.Name);
            var location = (LocationPoint)note.Location;
            Assert.Equal((650.0, 2000.0), (Mm(location.Point.X), Mm(location.Point.Y)));
            Assert.Equal(Math.PI / 2, location.Rotation, 9);
            Assert.Equal(2000 / 304.8 / 100 / 2, note.LookupParameter("DIM_NODELENA").AsDouble(), 12);
            Assert.Equal(3 / 304.8, note.LookupParameter("文字向上偏移").AsDouble(), 12);
        }

        [Fact]
        public void FenDuanBz_snaps_a_nearly_level_segment_and_drops_the_pair_left_unfinished_by_Esc()
        {
            // The 50 mm rise over 3000 mm is snapped level, which puts the note at x 2500 and y
            // 1000+350 with rotation 0. The third pick has no partner and produces nothing.
            var run = CommandRun.Start("FenDuanBz", new[] { new XYZ(1000, 1000, 0), new XYZ(4000, 1050, 0), new XYZ(6000, 6000, 0) });
            var note = Assert.Single(run.All<FamilyInstance>());
            var location = (LocationPoint)note.Location;
            Assert.Equal((2500.0, 1350.0, 0.0), (Mm(location.Point.X), Mm(location.Point.Y), location.Rotation));
            Assert.Equal(3000 / 304.8 / 100 / 2, note.LookupParameter("DIM_NODELENA").AsDouble(), 12);
        }

        /// <summary>
        /// Every member sits at (10,10,0) feet in view 3, so the DrFY corners below are offsets
        /// from 10.
        /// </summary>
        private static string Member(int id, int symbol, string parameters) =>
            $"<FamilyInstance id=\"{id}\" symbol=\"{symbol}\" view=\"3\" point=\"10,10,0\">{parameters}</FamilyInstance>";

        /// <summary>
        /// One typed parameter element as the model XML reads it.
        /// </summary>
        private static string P(string name, string type, object value) => $"<P n=\"{name}\" t=\"{type}\" v=\"{value}\" />";

        /// <summary>Two 暗柱 members of one family, one of another family, and a 连梁.</summary>
        private static readonly string Members =
            "<Family id=\"30\" name=\"约束边缘暗柱\" /><FamilySymbol id=\"31\" name=\"YBZ-暗柱\" family=\"30\" />" +
            "<Family id=\"32\" name=\"构造边缘暗柱\" /><FamilySymbol id=\"33\" name=\"GBZ-暗柱\" family=\"32\" />" +
            Member(40, 31, P("宽度", "Double", 2) + P("高度", "Double", 1) + P("外侧纵筋至边缘的距离", "Double", 0.1) + P("纵筋根数", "Integer", 12) + P("纵筋等级", "String", "HRB400")) +
            Member(41, 31, P("宽度", "Double", 3) + P("高度", "Double", 1.5) + P("纵筋根数", "Integer", 6)) +
            Member(42, 33, P("纵筋根数", "Integer", 4));

        [Fact]
        public void DataBrush_copies_the_first_members_rebar_data_onto_members_of_its_family_picked_after_it()
        {
            // Member 40 is the source, 41 shares its family and 42 does not.
            var run = CommandRun.Start("WallMember_DataBrush", model: CommandRun.NewModel(Members), picks: new[] { 40, 41, 42 });
            Assert.Equal(Result.Succeeded, run.Host.Result);
            // Reads from the saved document, so only committed changes count.
            Parameter Of(int id, string name) => run.Saved.GetElement(new ElementId(id)).LookupParameter(name);
            Assert.Equal((12, "HRB400", 0.1), (Of(41, "纵筋根数").AsInteger(), Of(41, "纵筋等级").AsString(), Of(41, "外侧纵筋至边缘的距离").AsDouble()));
            // Width and height of 41 keep their own values: the brush copies only the rebar data.
            Assert.Equal((3.0, 1.5), (Of(41, "宽度").AsDouble(), Of(41, "高度").AsDouble()));
            // Member 42 is of another family, so its bar count stays 4.
            Assert.Equal(4, Of(42, "纵筋根数").AsInteger());
        }

        [Fact]
        public void DrFY_draws_each_picked_members_stirrup_inside_its_outer_bars()
        {
            // Four corners are expected, all from member 40. With width 2, height 1 and edge
            // distance 0.1 about (10,10), they fall at 10±(1-0.1) in x and 10±(0.5-0.1) in y.
            var run = CommandRun.Start("WallMember_DrFY", model: CommandRun.NewModel(Members), picks: new[] { 40, 5 });
            var corners = run.All<DetailLine>().Select(l => l.GeometryCurve.GetEndPoint(0)).Select(p => $"{p.X:0.###},{p.Y:0.###}");
            Assert.Equal(new[] { "9.1,9.6", "10.9,9.6", "10.9,10.4", "9.1,10.4" }, corners);
            // Every drawn line must belong to the plan view.
            Assert.All(run.All<DetailLine>(), l => Assert.Equal(3, l.OwnerViewId.IntegerValue));
        }

        /// <summary>
        /// The helpers WallMemberReinChange (WPF, so it does not run here) maps its click with:
        /// ScreenPointToRevitPoint takes the screen point into the model through the view window and
        /// IfIn tests it against a rebar zone, here the strip X 700..1300, Y 1700..1800 mm worked out
        /// by hand for a member at (1000, 2000) mm, H 400, BarSpc 100, Bar4Y 600.
        /// </summary>
        [Fact]
        public void ScreenPointToRevitPoint_and_IfIn_find_a_click_in_a_zone_strip()
        {
            // Bypasses CommandRun so the helpers can be called on an active document.
            var uiApp = new UIApplication(new Autodesk.Revit.ApplicationServices.Application());
            uiApp.OpenAndActivateDocument(CommandRun.NewModel());
            var commandData = new ExternalCommandData(uiApp);
            // The view window rectangle and the zoom corners of the first open view define the
            // pixel-to-model mapping used below.
            var window = CommonBase.PubMathMethod.GetWindowRectangle(commandData);
            var corners = uiApp.ActiveUIDocument.GetOpenUIViews()[0].GetZoomCorners();
            var strip = new CommonBase.CMyRectangle(new CommonBase.CMyPoint(700, 1700, 0), new CommonBase.CMyPoint(1300, 1700, 0),
                new CommonBase.CMyPoint(700, 1800, 0), new CommonBase.CMyPoint(1300, 1800, 0));
            // Maps a pixel into model feet, converts it to millimetres, and tests it against the
            // strip using the tolerance exactly as passed.
            bool InStrip(int x, int y)
            {
                var p = PlugIn.PlugInCommonTool.ScreenPointToRevitPoint(x, y, window, corners[0], corners[1]);
                return CommonBase.MathCal.IfIn(strip, new CommonBase.CMyPoint(p.X * 304.8, p.Y * 304.8, 0), 0.16404199475065617);
            }
            // The point at (372,548) falls in the strip. Moving 18 pixels up or 28 pixels right
            // leaves it.
            Assert.True(InStrip(372, 548));
            Assert.False(InStrip(372, 530));
            Assert.False(InStrip(400, 548));
        }
    }
}
