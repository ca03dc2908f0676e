/*
 * Runs the annotation commands through CommandRun on fresh copies of the example model with extra
 * elements appended, then checks the reopened saved model. No picks are given, so each command
 * works from the model's saved active view, which these tests take to be view 3.
 */
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Xunit;

namespace WallDesign.Tests
{
    /// <summary>Commands that tidy or switch the add-in's annotations: TagClear, CmdWallCheckInfoShow/Hide.</summary>
    public class AnnotationCommandTests
    {
        /// <summary>
        /// Each cloud carries its tag in the COMMENTS_ELEM string parameter, and TagClear matches
        /// on that value.
        /// </summary>
        private static string Cloud(int id, int view, string tag) =>
            $"<RevisionCloud id=\"{id}\" view=\"{view}\"><P n=\"COMMENTS_ELEM\" t=\"String\" v=\"{tag}\" /></RevisionCloud>";

        [Fact]
        public void TagClear_deletes_the_clouds_tagged_with_the_common_names_in_every_view()
        {
            string model = CommandRun.NewModel(Cloud(20, 3, "通用图框") + Cloud(21, 4, "通用剪断线——FLC") + Cloud(22, 3, "通用剪断线") + Cloud(23, 3, "CheckErrorMark"));
            var run = CommandRun.Start("TagClear", model: model);
            Assert.Equal(Result.Succeeded, run.Host.Result);
            // Clouds 20 to 22 are removed whether they sit in view 3 or view 4. Cloud 23's tag is
            // none of the three names, so it is the only one left.
            Assert.Equal(new[] { 23 }, run.All<RevisionCloud>().Select(c => c.Id.IntegerValue));
        }

        /// <summary>The two tie-bar annotation families, two instances in the 1F plan and one in the 2F plan.</summary>
        private const string TieBarNotes =
            "<Family id=\"30\" name=\"拉筋剖面及做法\" /><FamilySymbol id=\"31\" name=\"拉筋剖面及做法\" family=\"30\" />" +
            "<Family id=\"32\" name=\"拉通筋平面关系及做法\" /><FamilySymbol id=\"33\" name=\"拉通筋平面关系及做法\" family=\"32\" />" +
            "<FamilyInstance id=\"34\" symbol=\"31\" view=\"3\" point=\"0,0,0\" /><FamilyInstance id=\"35\" symbol=\"33\" view=\"3\" point=\"3,0,0\" />" +
            "<FamilyInstance id=\"36\" symbol=\"31\" view=\"4\" point=\"0,0,0\" />";

        /// <summary>
        /// Reads 墙长 from the two types and the three instances, in that order. A null marks a
        /// parameter with no value, which instance 36 in view 4 keeps.
        /// </summary>
        private static int?[] WallLength(CommandRun run) =>
            new[] { 31, 33, 34, 35, 36 }.Select(id => run.Saved.GetElement(new ElementId(id)).LookupParameter("墙长"))
                .Select(p => p.HasValue ? p.AsInteger() : (int?)null).ToArray();

        [Fact]
        public void CmdWallCheckInfoShow_sets_wall_length_1_on_the_tie_bar_notes_of_the_active_view_and_their_types()
        {
            var run = CommandRun.Start("CmdWallCheckInfoShow", model: CommandRun.NewModel(TieBarNotes));
            Assert.Equal(new int?[] { 1, 1, 1, 1, null }, WallLength(run));
        }

        [Fact]
        public void CmdWallCheckInfoHide_sets_them_back_to_0()
        {
            string model = CommandRun.NewModel(TieBarNotes);
            // Both runs use the same file, so Hide starts from what Show saved, and its 0s replace
            // Show's 1s.
            CommandRun.Start("CmdWallCheckInfoShow", model: model);
            var run = CommandRun.Start("CmdWallCheckInfoHide", model: model);
            Assert.Equal(new int?[] { 0, 0, 0, 0, null }, WallLength(run));
        }
    }
}
