using System;
using System.IO;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Xunit;

namespace WallDesign.Tests
{
    /// <summary>
    /// The drafting aids run from the host: DrawWallSection (批量添加断面轮廓) puts the family
    /// LC墙断面 (Family/Common) along each picked wall; CmdGuJinFangYang (构件框放样) redraws the
    /// stirrups of a rectangle-picked edge-member frame half-size at the picked point.
    /// </summary>
    public class DrawingAidTests
    {
        private const double Mm = 1 / 304.8;

        private static string F(double feet) => feet.ToString("R", System.Globalization.CultureInfo.InvariantCulture);

        private static FamilyInstance[] Instances(CommandRun run, string symbol) =>
            run.All<FamilyInstance>().Where(i => i.Symbol.Name == symbol).OrderBy(i => i.Id.IntegerValue).ToArray();

        private static XYZ Point(FamilyInstance i) => ((LocationPoint)i.Location).Point;

        private static double Rotation(FamilyInstance i) => ((LocationPoint)i.Location).Rotation;

        private static double Param(Element e, string name) => e.LookupParameter(name).AsDouble();

        private static void Near(XYZ expected, XYZ actual) => Assert.True(expected.DistanceTo(actual) < 1e-6, expected + " <> " + actual);

        [Fact]
        public void DrawWallSection_lays_the_section_along_each_picked_wall_away_from_the_wall_it_meets()
        {
            var run = CommandRun.Start("DrawWallSection", picks: new[] { 7, 8 });
            Assert.Equal(Result.Succeeded, run.Host.Result);
            var sections = Instances(run, "LC墙断面");
            Assert.Equal(2, sections.Length);
            Assert.All(sections, s => Assert.Equal(3, s.OwnerViewId.IntegerValue));
            // 墙长 is each wall's length; the probe 50 mm beside the start lands on the wall met
            // there, so each is turned half round about the wall's middle to the wall's other end.
            Assert.Equal(6000 * Mm, Param(sections[0], "墙长"), 9);
            Assert.Equal(4000 * Mm, Param(sections[1], "墙长"), 9);
            Near(new XYZ(6000 * Mm, 0, 0), Point(sections[0]));
            Assert.Equal(1.5 * Math.PI, Rotation(sections[0]), 9);
            Near(new XYZ(6000 * Mm, 4000 * Mm, 0), Point(sections[1]));
            Assert.Equal(2 * Math.PI, Rotation(sections[1]), 9);
        }

        [Fact]
        public void DrawWallSection_keeps_the_section_at_the_start_of_a_wall_that_meets_none()
        {
            string wall = $"<Wall id=\"30\" type=\"6\" level=\"1\" height=\"9.84251968503937\" s=\"{F(10000 * Mm)},0,0\" e=\"{F(10000 * Mm)},{F(3000 * Mm)},0\" />";
            var section = Instances(CommandRun.Start("DrawWallSection", model: CommandRun.NewModel(wall), picks: new[] { 30 }), "LC墙断面").Single();
            Near(new XYZ(10000 * Mm, 0, 0), Point(section));
            Assert.Equal(Math.PI, Rotation(section), 9);
        }

        [Fact]
        public void DrawWallSection_cancelled_at_the_first_pick_changes_nothing()
        {
            var run = CommandRun.Start("DrawWallSection");
            Assert.Equal(Result.Succeeded, run.Host.Result);
            Assert.Equal(CommandRun.ExampleElementCount, run.All<Element>().Count);
        }

        /// <summary>In the drafting view (5): the frame (32) of a constrained edge member and, inside
        /// it, a 600 x 200 stirrup (35), a 200 x 200 one at its left end (36) and a tie at 400 mm (39).</summary>
        private static readonly string Frame =
            "<Family id=\"30\" name=\"构件框-约束边缘构件\" /><FamilySymbol id=\"31\" name=\"构件框-约束边缘构件\" family=\"30\" />" +
            $"<FamilyInstance id=\"32\" symbol=\"31\" view=\"5\" point=\"{F(-100 * Mm)},{F(100 * Mm)},0\" />";

        private static readonly string Stirrups =
            "<Family id=\"33\" name=\"边缘构件-GBJ1\"><Param n=\"XDim\" t=\"Double\" v=\"1\" /><Param n=\"TTBHX\" t=\"Double\" /><Param n=\"TTBHY\" t=\"Double\" /></Family>" +
            "<FamilySymbol id=\"34\" name=\"边缘构件-GBJ1\" family=\"33\" />" +
            $"<FamilyInstance id=\"35\" symbol=\"34\" view=\"5\" point=\"0,0,0\"><P n=\"TTBHX\" t=\"Double\" v=\"{F(600 * Mm)}\" /><P n=\"TTBHY\" t=\"Double\" v=\"{F(200 * Mm)}\" /></FamilyInstance>" +
            $"<FamilyInstance id=\"36\" symbol=\"34\" view=\"5\" point=\"0,0,0\"><P n=\"TTBHX\" t=\"Double\" v=\"{F(200 * Mm)}\" /><P n=\"TTBHY\" t=\"Double\" v=\"{F(200 * Mm)}\" /></FamilyInstance>" +
            "<Family id=\"37\" name=\"边缘构件-GBJ2\"><Param n=\"XDim\" t=\"Double\" v=\"1\" /><Param n=\"AcX\" t=\"Double\" /></Family>" +
            "<FamilySymbol id=\"38\" name=\"边缘构件-GBJ2\" family=\"37\" />" +
            $"<FamilyInstance id=\"39\" symbol=\"38\" view=\"5\" point=\"{F(400 * Mm)},0,0\" rotation=\"{F(-Math.PI / 2)}\"><P n=\"AcX\" t=\"Double\" v=\"{F(200 * Mm)}\" /></FamilyInstance>";

        /// <summary>The constrained member (YBZ1) round the stirrups and the link beam met at the
        /// stirrup's right side, 80 mm longer than it, as the wall-link substitution finds them.</summary>
        private static readonly string WallLink =
            "<Family id=\"50\" name=\"DARK_COL_COMPOSE_WALL\" /><FamilySymbol id=\"51\" name=\"DARK_COL_COMPOSE_WALL\" family=\"50\" />" +
            $"<FamilyInstance id=\"52\" symbol=\"51\" view=\"5\" point=\"0,0,0\" box=\"{F(-150 * Mm)},{F(-350 * Mm)},0;{F(750 * Mm)},{F(150 * Mm)},0\"><P n=\"TT_Label_SourceID\" t=\"String\" v=\"YBZ1\" /></FamilyInstance>" +
            "<Family id=\"53\" name=\"GJBCollection\" /><FamilySymbol id=\"54\" name=\"GJBCollection\" family=\"53\" />" +
            $"<FamilyInstance id=\"55\" symbol=\"54\" view=\"5\" point=\"{F(600 * Mm)},{F(40 * Mm)},0\"><P n=\"STR_10950\" t=\"Double\" v=\"{F(280 * Mm)}\" /></FamilyInstance>";

        private static CommandRun SetOut(string elements, bool wallLink, int[] picks, params XYZ[] points)
        {
            string model = CommandRun.NewModel(elements);
            if (wallLink)
                File.WriteAllText(Path.Combine(Path.GetDirectoryName(model), "model.WALL001001.xml"), "<WALL001001><boo_Num7>true</boo_Num7></WALL001001>");
            return CommandRun.Start("CmdGuJinFangYang", points, "详图 1", model: model, picks: picks);
        }

        [Fact]
        public void CmdGuJinFangYang_draws_the_frames_stirrups_half_size_at_the_point_and_the_wall_linked_set_with_its_label()
        {
            var run = SetOut(Frame + Stirrups + WallLink, true, new[] { 32, 35, 36, 39 }, new XYZ(3000, 0, 0), new XYZ(3000, -1000, 0));
            Assert.Equal(Result.Succeeded, run.Host.Result);
            var stirrups = Instances(run, "边缘构件-GBJ1").Where(i => i.Id.IntegerValue > 55).ToArray();
            var ties = Instances(run, "边缘构件-GBJ2").Where(i => i.Id.IntegerValue > 55).ToArray();
            Assert.All(stirrups.Concat(ties), i => { Assert.Equal(5, i.OwnerViewId.IntegerValue); Assert.Equal(0.5, Param(i, "XDim")); });
            // First point: the three bars halved round the middle of their box, which lands on the
            // point; the smaller ones stand 75 mm (37.5 drawn) off the larger bar's sides they touch.
            Near(new XYZ(2850 * Mm, 50 * Mm, 0), Point(stirrups[0]));
            Assert.Equal(300 * Mm, Param(stirrups[0], "TTBHX"), 9);
            Assert.Equal(100 * Mm, Param(stirrups[0], "TTBHY"), 9);
            Near(new XYZ(2887.5 * Mm, 87.5 * Mm, 0), Point(stirrups[1]));
            Assert.Equal(100 * Mm, Param(stirrups[1], "TTBHX"), 9);
            Near(new XYZ(3050 * Mm, 87.5 * Mm, 0), Point(ties[0]));
            Assert.Equal(100 * Mm, Param(ties[0], "AcX"), 9);
            // Second point: the big stirrup open at the beam becomes the wall-opening family, with
            // its opening tie, and gets the label; the small stirrup and the tie are drawn again.
            var opening = Instances(run, "Family_NaiJiao_WallOp").Single();
            Assert.True(Point(opening).Y < -2.5);
            Assert.Equal(3, stirrups.Length);
            Assert.Equal(3, ties.Length);
            var label = Instances(run, "FAMILY_TextLabel").Single();
            Assert.Equal("$", label.LookupParameter("ReinGrade").AsString());
            Assert.Equal(1, label.LookupParameter("Family_NaiJiao_WallOp").AsInteger());
        }

        [Fact]
        public void CmdGuJinFangYang_on_a_frame_with_no_stirrups_draws_nothing()
        {
            var run = SetOut(Frame, false, new[] { 32 }, new XYZ(3000, 0, 0));
            Assert.Equal(Result.Succeeded, run.Host.Result);
            Assert.Equal(CommandRun.ExampleElementCount + 3, run.All<Element>().Count);
        }
    }
}
