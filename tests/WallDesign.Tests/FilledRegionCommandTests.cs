/*
 * Runs each region command through CommandRun, usually with one pick, and checks the saved model.
 * A drawing command should leave exactly one filled region in the plan view, with the named type,
 * a solid grey fill and the expected outline corners around the pick. OnlyRegion holds the checks
 * every drawing test shares, and Outline turns the boundary into millimetre strings relative to
 * the pick. The remaining cases cover the default-type command that posts the FilledRegion tool,
 * the L frame family placement, a non-plan view, a cancelled pick, type and family reuse across
 * two runs on one model file, and the version guard.
 */
using System;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Xunit;
using RevitApplication = Autodesk.Revit.ApplicationServices.Application;

namespace WallDesign.Tests
{
    /// <summary>The shaped grey filled regions (T_Plane.cs, L_Planes.cs, Rec_Plane.cs) and the L frame (L_Plane.cs).</summary>
    public class FilledRegionCommandTests
    {
        /// <summary>
        /// Element id of the plan view the commands run in; region and instance owner views are
        /// compared with it.
        /// </summary>
        private const int PlanView = 3;
        /// <summary>
        /// Given in millimetres: model points are converted from feet with 304.8 before comparison,
        /// so a corner 200 mm left of the pick reads "-200,0".
        /// </summary>
        private static readonly XYZ Pick = new XYZ(1000, 2000, 0);

        /// <summary>The outline's corners in millimetres relative to the pick, in the order drawn.</summary>
        private static string[] Outline(FilledRegion region) =>
            region.GetBoundaries().Single().Select(c => c.GetEndPoint(0))
                .Select(p => $"{Math.Round(p.X * 304.8 - Pick.X)},{Math.Round(p.Y * 304.8 - Pick.Y)}").ToArray();

        /// <summary>
        /// Assert.Single fails on zero or several regions, so any stray or missing region fails
        /// here before the outline is compared.
        /// </summary>
        private static FilledRegion OnlyRegion(CommandRun run, string typeName)
        {
            Assert.Equal(Result.Succeeded, run.Host.Result);
            Assert.Empty(run.Messages);
            var region = Assert.Single(run.All<FilledRegion>());
            Assert.Equal(PlanView, region.OwnerViewId.IntegerValue);
            // The type is read from the saved document by the region's type id and cast, so a
            // wrong element kind throws rather than passing.
            var type = (FilledRegionType)run.Saved.GetElement(region.GetTypeId());
            Assert.Equal(typeName, type.Name);
            var color = type.ForegroundPatternColor;
            Assert.Equal((128, 128, 128), (color.Red, color.Green, color.Blue));
            // Only a solid fill passes; the grey colour alone is not enough.
            Assert.True(((FillPatternElement)run.Saved.GetElement(type.ForegroundPatternId)).GetFillPattern().IsSolidFill);
            return region;
        }

        [Fact]
        public void T_Plane_draws_a_600_by_400_T_whose_top_right_corner_is_the_pick()
        {
            // Traced from the pick at 0,0: down 200, left to -200, down to -400, left to -400, up
            // to -200, left to -600, back up to 0, so the pick is the top-right corner and the
            // stem spans x -400..-200.
            var region = OnlyRegion(CommandRun.Start("T_Plane", new[] { Pick }), "未分类");
            Assert.Equal(new[] { "0,0", "0,-200", "-200,-200", "-200,-400", "-400,-400", "-400,-200", "-600,-200", "-600,0" }, Outline(region));
        }

        [Fact]
        public void F_Plane_draws_a_mirrored_F_400_wide_and_800_tall()
        {
            var region = OnlyRegion(CommandRun.Start("F_Plane", new[] { Pick }), "未分类");
            // The spine is x -200..0 over the full 800 height, with arms out to x -400 at y
            // -200..0 and y -600..-400.
            Assert.Equal(new[] { "0,0", "0,-800", "-200,-800", "-200,-600", "-400,-600", "-400,-400", "-200,-400", "-200,-200", "-400,-200", "-400,0" }, Outline(region));
        }

        [Fact]
        public void L_Planes_draws_a_400_square_L_as_a_balcony_edge_zone()
        {
            var region = OnlyRegion(CommandRun.Start("L_Planes", new[] { Pick }), "露台阳台板边防护区");
            // The missing 200 square is the top-left one (x -400..-200, y -200..0), leaving a
            // right arm and a bottom arm.
            Assert.Equal(new[] { "0,0", "0,-400", "-400,-400", "-400,-200", "-200,-200", "-200,0" }, Outline(region));
        }

        [Fact]
        public void Rec_Plane_draws_a_200_by_400_pole_zone()
        {
            var region = OnlyRegion(CommandRun.Start("Rec_Plane", new[] { Pick }), "电杆防护区");
            // Same top-right anchor as the others, traced left, down and back right.
            Assert.Equal(new[] { "0,0", "-200,0", "-200,-400", "0,-400" }, Outline(region));
        }

        [Fact]
        public void Auto_Plane_makes_the_grey_type_the_default_and_posts_the_filled_region_tool()
        {
            // Run without picks: this command sets the default type and posts a tool rather than
            // drawing, so no region is expected.
            var run = CommandRun.Start("auto_Plane");
            Assert.Equal(Result.Succeeded, run.Host.Result);
            var type = run.All<FilledRegionType>().Single(t => t.Name == "未分类");
            Assert.Equal(type.Id, run.Saved.GetDefaultElementTypeId(ElementTypeGroup.FilledRegionType));
            // PostedCommands records what the command posted; exactly one is allowed.
            Assert.Equal("FilledRegion", Assert.Single(run.Host.UIApplication.PostedCommands).Name);
            Assert.Empty(run.All<FilledRegion>());
        }

        [Fact]
        public void L_Plane_places_the_L_frame_family_at_the_pick_in_the_active_view()
        {
            var run = CommandRun.Start("L_Plane", new[] { Pick });
            Assert.Equal(Result.Succeeded, run.Host.Result);
            Assert.Empty(run.Messages);
            var instance = Assert.Single(run.All<FamilyInstance>());
            Assert.Equal("L类状边框", instance.Symbol.FamilyName);
            Assert.Equal(PlanView, instance.OwnerViewId.IntegerValue);
            var point = ((LocationPoint)instance.Location).Point;
            Assert.Equal((1000.0, 2000.0), (Math.Round(point.X * 304.8, 6), Math.Round(point.Y * 304.8, 6)));
        }

        [Theory]
        [InlineData("T_Plane", "请在平面图中操作")]
        [InlineData("auto_Plane", "请在平面图中操作")]
        [InlineData("Rec_Plane", "仅在楼层平面视图下才能执行该命令！")]
        public void Outside_a_plan_view_the_commands_say_so_and_change_nothing(string command, string message)
        {
            // "详图 1" is not a plan view, and the commands word their refusal differently, hence
            // the per-case message. The element count and the unset default type id (-1) show that
            // nothing was written.
            var run = CommandRun.Start(command, new[] { Pick }, activeView: "详图 1");
            Assert.Equal(new[] { message }, run.Messages);
            Assert.Equal(CommandRun.ExampleElementCount, run.All<Element>().Count);
            Assert.Equal(-1, run.Saved.GetDefaultElementTypeId(ElementTypeGroup.FilledRegionType).IntegerValue);
        }

        [Fact]
        public void A_cancelled_pick_reports_a_problem_and_rolls_back_the_new_type()
        {
            // No picks means the pick is cancelled; the unchanged element count shows that the
            // type created earlier in the command did not survive.
            var run = CommandRun.Start("T_Plane");
            Assert.Equal(new[] { "操作过程中有问题" }, run.Messages);
            Assert.Equal(CommandRun.ExampleElementCount, run.All<Element>().Count);
        }

        [Fact]
        public void A_second_region_reuses_the_type_made_by_the_first()
        {
            // Both runs share one model file, so the second run starts from what the first saved.
            string model = CommandRun.NewModel();
            CommandRun.Start("L_Planes", new[] { Pick }, model: model);
            var run = CommandRun.Start("L_Planes", new[] { new XYZ(3000, 2000, 0) }, model: model);
            Assert.Equal(2, run.All<FilledRegion>().Count);
            Assert.Single(run.All<FilledRegionType>(), t => t.Name == "露台阳台板边防护区");
        }

        [Fact]
        public void A_second_L_frame_reuses_the_loaded_family()
        {
            string model = CommandRun.NewModel();
            CommandRun.Start("L_Plane", new[] { Pick }, model: model);
            var run = CommandRun.Start("L_Plane", new[] { new XYZ(3000, 2000, 0) }, model: model);
            Assert.Equal(2, run.All<FamilyInstance>().Count);
            Assert.Single(run.All<Family>(), f => f.Name == "L类状边框");
        }

        [Fact]
        public void Auto_Plane_refuses_Revit_2017_before_touching_the_model()
        {
            // The version is set on the application before the run; Cancelled, no posted command
            // and an unchanged count show the check comes first.
            var run = CommandRun.Start("auto_Plane", application: new RevitApplication { VersionNumber = "2017" });
            Assert.Equal(Result.Cancelled, run.Host.Result);
            Assert.Equal(new[] { "请设定为非2017版本" }, run.Messages);
            Assert.Empty(run.Host.UIApplication.PostedCommands);
            Assert.Equal(CommandRun.ExampleElementCount, run.All<Element>().Count);
        }
    }
}
