/*
 * Checks the mark list behind CmdWallBZShow's window by calling
 * UpdateBZNumberManager.GetLstBZShowData on an opened model, without running the command.
 */
using System.Linq;
using WallDesign.WallBZNumShow;
using Xunit;
using RevitApplication = Autodesk.Revit.ApplicationServices.Application;

namespace WallDesign.Tests
{
    /// <summary>CmdWallBZShow: the list of edge-zone marks its window shows (the window itself is WPF).</summary>
    public class BZNumberListTests
    {
        /// <summary>
        /// Each mark is placed at x equal to its id.
        /// </summary>
        private static string Mark(int id, int view, string mark) =>
            $"<FamilyInstance id=\"{id}\" symbol=\"31\" view=\"{view}\" point=\"{id},0,0\"><P n=\"钢筋统计表标记\" t=\"String\" v=\"{mark}\" /></FamilyInstance>";

        [Fact]
        public void Lists_the_AZ_and_Q_marks_of_the_active_plan_view_counted_and_in_number_order()
        {
            // Of the six marks, LL-1 and view 4's AZ-1 drop out. The rest group by text, AZ before
            // Q, with numbers compared as numbers, so AZ-2 (instances 42 and 43) comes before
            // AZ-10.
            string model = CommandRun.NewModel("<Family id=\"30\" name=\"边缘构件编号\" /><FamilySymbol id=\"31\" name=\"边缘构件编号\" family=\"30\" />"
                + Mark(40, 3, "Q-1") + Mark(41, 3, "AZ-10") + Mark(42, 3, "AZ-2") + Mark(43, 3, "AZ-2") + Mark(44, 3, "LL-1") + Mark(45, 4, "AZ-1"));
            var doc = new RevitApplication().OpenDocumentFile(model);
            var list = UpdateBZNumberManager.GetLstBZShowData(doc);
            Assert.Equal(new[] { "AZ-2:2", "AZ-10:1", "Q-1:1" }, list.Select(d => d.BZNumber + ":" + d.BZCnt));
            Assert.Equal(new[] { 42, 43 }, list[0].LstElem.Select(e => e.Id.IntegerValue));
        }
    }
}
