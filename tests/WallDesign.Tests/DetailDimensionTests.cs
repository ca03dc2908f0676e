/*
 * Draws closed outlines as detail lines in view 3 and runs CmdWallDetailDimension with those lines
 * as picks. It then checks the saved dimensions, their types and the lines they reference, read
 * back from the saved XML.
 */
using System;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Xunit;

namespace WallDesign.Tests
{
    /// <summary>CmdWallDetailDimension: dimensions the closed outlines drawn in the strengthened-zone line styles.</summary>
    public class DetailDimensionTests
    {
        private const string Styles = "<GraphicsStyle id=\"20\" name=\"局部加强区标志线\" /><GraphicsStyle id=\"21\" name=\"细线\" />" +
            "<DimensionType id=\"22\" name=\"1.5mm/200\" /><DimensionType id=\"23\" name=\"1.5mm/150\" />";

        /// <summary>
        /// Joins each corner to the next and the last back to the first. So n corners give n lines,
        /// with ids firstId to firstId+n-1, forming one closed loop.
        /// </summary>
        private static string Outline(int firstId, int style, params string[] corners) =>
            string.Concat(corners.Select((c, i) => $"<DetailLine id=\"{firstId + i}\" view=\"3\" style=\"{style}\"><Line s=\"{c}\" e=\"{corners[(i + 1) % corners.Length]}\" /></DetailLine>"));

        /// <summary>A 6 ft band with a strip 0.5 ft wide leaning up from it at atan(5/2).</summary>
        private static readonly string BandAndStrip = Styles + Outline(40, 20, "0,0,0", "6,0,0", "6,0.5,0", "2.7,0.5,0", "4.7,5.5,0", "4.2,5.5,0", "2.2,0.5,0", "0,0.5,0");

        /// <summary>
        /// Gives the reference ids in the order the file keeps them, and the assertions compare
        /// that order exactly.
        /// </summary>
        private static int[] Refs(CommandRun run, Element dimension) => run.Xml(dimension).Elements("Ref").Select(r => (int)r.Attribute("id")).ToArray();

        private static XYZ Point(System.Xml.Linq.XElement curve, string end)
        {
            var v = ((string)curve.Attribute(end)).Split(',').Select(t => double.Parse(t, System.Globalization.CultureInfo.InvariantCulture)).ToArray();
            return new XYZ(v[0], v[1], v[2]);
        }

        [Fact]
        public void Dimensions_the_strip_width_its_outer_corner_angle_and_the_overall_sizes()
        {
            var run = CommandRun.Start("CmdWallDetailDimension", model: CommandRun.NewModel(BandAndStrip), picks: Enumerable.Range(40, 8).ToArray());
            Assert.Equal(Result.Succeeded, run.Host.Result);
            var linear = run.All<Dimension>().Where(d => !(d is AngularDimension)).ToList();
            Assert.All(linear, d => Assert.Equal("1.5mm/200", d.DimensionType.Name));
            var width = linear.Single(d => Refs(run, d).SequenceEqual(new[] { 45, 43 }));
            var across = run.Xml(width).Element("Line");
            Assert.Equal(0.5 * 5 / Math.Sqrt(29), Point(across, "s").DistanceTo(Point(across, "e")), 9);
            Assert.Equal(3, linear.Count);

            var angle = Assert.Single(run.All<AngularDimension>());
            Assert.Equal("1.5mm/150", angle.DimensionType.Name);
            Assert.Equal(new[] { 43, 42 }, Refs(run, angle));
            var arcStart = Point(run.Xml(angle).Element("Arc"), "s");
            // The angle sits at corner (2.7, 0.5), between strip edge 43 and band edge 42. Its arc
            // starts 150 mm (150/304.8 ft) along 42 from that corner.
            Assert.Equal((Math.Round(2.7 + 150 / 304.8, 9), 0.5), (Math.Round(arcStart.X, 9), Math.Round(arcStart.Y, 9)));
        }

        [Fact]
        public void Lines_that_close_no_loop_fail_and_draw_nothing()
        {
            string model = CommandRun.NewModel(Styles + Outline(40, 20, "0,0,0", "6,0,0", "6,0.5,0") + Outline(43, 21, "0,5,0", "6,5,0", "6,6,0"));
            var run = CommandRun.Start("CmdWallDetailDimension", model: model, picks: new[] { 40, 41, 43, 44, 45 });
            Assert.Equal(Result.Failed, run.Host.Result);
            Assert.Empty(run.All<Dimension>());
        }
    }
}
