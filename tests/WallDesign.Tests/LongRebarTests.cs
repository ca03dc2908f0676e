using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using CommonBase;
using CommonMethod;
using WallDesign.WallModify;
using Xunit;
using Document = Autodesk.Revit.DB.Document;
using RevitApplication = Autodesk.Revit.ApplicationServices.Application;

namespace WallDesign.Tests
{
    /// <summary>
    /// CmdWallLongRebarModify (墙钢筋重新布置). Its Execute holds the WPF window ModifyRebar001, which
    /// Mono refuses, so the steps before and after the window run here as Execute runs them, in its
    /// order, on a model holding a row of 长线条筋实体 instances.
    /// </summary>
    public class LongRebarTests
    {
        private const double Mm = 304.8;

        private static XYZ P(double x, double y) => new XYZ(x / Mm, y / Mm, 0);

        private static string Pt(double x, double y) => $"{x / Mm},{y / Mm},0";

        private static string Box(double x0, double y0, double x1, double y1) => $"{Pt(x0, y0)};{Pt(x1, y1)}";

        private static string Family(int id, string name, string parameters = "") =>
            $"<Family id=\"{id}\" name=\"{name}\">{parameters}</Family><FamilySymbol id=\"{id + 1}\" name=\"{name}\" family=\"{id}\" />";

        /// <summary>
        /// Six 长线条筋实体 in a row at y 300 mm (x 300, 600, 900, 1200, 2400, 2700), the family
        /// declaring the parameters its file defines; an opening-annotation table (洞口标注_标注文字,
        /// recorded "2#20+4#22") spanning 0..1500 x -600..1200 mm, holding a dimension label
        /// (普通洞口尺寸标注线 "4#25", 1200 x 1000 mm from (100, 1000)) over four markers at the
        /// bars, and two markers below it no label holds.
        /// </summary>
        private static string Model(bool withTable = true)
        {
            string xml = Family(40, "长线条筋实体", "<Param n=\"宽度\" t=\"Double\" /><Param n=\"高度\" t=\"Double\" /><Param n=\"文本的距离\" t=\"Double\" />" +
                "<Param n=\"文本\" t=\"String\" /><Param n=\"文本的摆放方式\" t=\"Integer\" />");
            double[] row = { 300, 600, 900, 1200, 2400, 2700 };
            for (int i = 0; i < row.Length; i++)
                xml += $"<FamilyInstance id=\"{50 + i}\" symbol=\"41\" view=\"3\" point=\"{Pt(row[i], 300)}\" />";
            if (!withTable)
                return CommandRun.NewModel(xml);
            xml += Family(60, "洞口标注_标注文字") + Family(62, "AC_预留洞口标注") + Family(64, "普通洞口尺寸标注线");
            xml += $"<FamilyInstance id=\"70\" symbol=\"61\" view=\"3\" point=\"{Pt(0, 1200)}\" box=\"{Box(0, -600, 1500, 1200)}\"><P n=\"标注内容\" t=\"String\" v=\"2#20+4#22\" /></FamilyInstance>";
            xml += $"<FamilyInstance id=\"71\" symbol=\"65\" view=\"3\" point=\"{Pt(100, 1000)}\" box=\"{Box(100, 0, 1300, 1000)}\">" +
                $"<P n=\"图元宽度\" t=\"Double\" v=\"{1200 / Mm}\" /><P n=\"图元高度\" t=\"Double\" v=\"{1000 / Mm}\" /><P n=\"内容\" t=\"String\" v=\"4#25\" /></FamilyInstance>";
            var markers = new[] { (300, 300), (600, 300), (900, 300), (1200, 300), (300, -300), (600, -300) };
            for (int i = 0; i < markers.Length; i++)
                xml += $"<FamilyInstance id=\"{80 + i}\" symbol=\"63\" view=\"3\" point=\"{Pt(markers[i].Item1, markers[i].Item2)}\" />";
            return CommandRun.NewModel(xml);
        }

        /// <summary>
        /// One pass of Execute's loop from the three picks: the family load, the instances kept, the
        /// padded rectangle, then (the window answering with the count found and the diameter) the new
        /// instance and the table refresh at the box's centre. Returns the message boxes shown.
        /// </summary>
        private static List<string> Relayout(string model, XYZ ptSt, XYZ ptEd, XYZ ptAxis, int diameter,
            out WallLongRebarChange first, out List<FamilyInstance> kept)
        {
            var uiApp = new UIApplication(new RevitApplication());
            Document doc = uiApp.OpenAndActivateDocument(model).Document;
            FamilySymbol fs;
            using (var transView = new Transaction(doc, "加载族模板"))
            {
                transView.Start();
                fs = PubMathMethod.LoadFamilySym(doc, PubMathMethod.GetBIMIPath(new ExternalCommandData(uiApp)) + @"构件\05-结构构件-长线条布钢筋.rfa", "长线条筋实体", "长线条筋实体");
                transView.Commit();
            }
            Assert.True(fs != null && fs.IsActive);

            List<Element> lstEle = Function.GetFiltIdList(doc, "长线条筋实体");
            var location = new List<PlatePoint> { new PlatePoint(ptSt), new PlatePoint(ptEd), new PlatePoint(ptAxis) };
            first = new WallLongRebarChange(location);
            kept = new List<FamilyInstance>();
            double maxX = -9999999.0, maxY = -9999999.0, minX = 9999999.0, minY = 9999999.0;
            foreach (FamilyInstance fiRebar in lstEle)
            {
                var pt = new PlatePoint((fiRebar.Location as LocationPoint).Point);
                if (PlateLine.IsPointInPolygon(first.EdgeArr, pt))
                {
                    kept.Add(fiRebar);
                    maxX = Math.Max(maxX, pt.x); maxY = Math.Max(maxY, pt.y);
                    minX = Math.Min(minX, pt.x); minY = Math.Min(minY, pt.y);
                }
            }
            double dOffset = 50.0 / 304.8;
            maxX += dOffset; maxY += dOffset; minX -= dOffset; minY -= dOffset;
            location[0] = new PlatePoint(minX, maxY, 0);
            location[1] = new PlatePoint(maxX, minY, 0);
            var change = new WallLongRebarChange(location);

            var p = new RebarStr { Num = kept.Count, Diam = diameter };
            change.RebarText = p.Num + "Φ" + p.Diam;
            using (var trans = new Transaction(doc, "创建定位钢筋"))
            {
                FailureHandlingOptions failOpt = trans.GetFailureHandlingOptions();
                failOpt.SetFailuresPreprocessor(new MyFailuresPreProcessor());
                failOpt.SetClearAfterRollback(true);
                trans.SetFailureHandlingOptions(failOpt);
                trans.Start();
                change.CreateLocLongRebarRec(doc, fs);
                trans.Commit();
            }
            var ptMid = new XYZ((maxX + minX) / 2, (maxY + minY) / 2, 0);
            Type locator = typeof(CmdWallLongRebarModify).Assembly.GetType("RebarLayout.RebarLocator");
            object upDataTable = Activator.CreateInstance(locator, doc, doc.ActiveView);
            var messages = CommandRun.CaptureMessageBoxes(() => locator.GetMethod("UpdataTable").Invoke(upDataTable, new object[] { ptMid }));
            doc.Save();
            return messages;
        }

        [Fact]
        public void Three_picks_box_four_bars_and_place_a_4Φ25_rectangle_then_refresh_the_table_at_its_centre()
        {
            string model = Model();
            var messages = Relayout(model, P(200, 400), P(1300, 200), P(1800, -300), 25, out var first, out var kept);

            Assert.Equal(new[] { "(200,400)", "(1300,400)", "(1300,200)", "(200,200)" },
                first.EdgeArr.Select(e => $"({Math.Round(e.x * Mm)},{Math.Round(e.y * Mm)})"));
            Assert.Equal(3, first.PosiType); // the third pick lies to the lower right: the text goes bottom right
            Assert.Equal(new[] { 50, 51, 52, 53 }, kept.Select(f => f.Id.IntegerValue));
            Assert.Empty(messages);

            var saved = new RevitApplication().OpenDocumentFile(model);
            var rebars = Function.GetFiltIdList(saved, "长线条筋实体").Cast<FamilyInstance>().ToList();
            Assert.Equal(7, rebars.Count);
            var made = rebars.Single(f => f.Id.IntegerValue > 85);
            Assert.Equal(3, made.OwnerViewId.IntegerValue);
            Assert.True(P(250, 350).DistanceTo((made.Location as LocationPoint).Point) < 1e-9); // padded top-left corner
            Assert.Equal(1000, made.LookupParameter("宽度").AsDouble() * Mm, 6);
            Assert.Equal(100, made.LookupParameter("高度").AsDouble() * Mm, 6);
            Assert.Equal("4Φ25", made.LookupParameter("文本").AsString());
            Assert.Equal(3, made.LookupParameter("文本的摆放方式").AsInteger());
            Assert.Equal(15, made.LookupParameter("文本的距离").AsDouble() * Mm, 6);
            // The four marked bars now read 4#25; the two unlabelled markers keep the recorded 2#20.
            Assert.Equal("2#20+4#25", saved.GetElement(new ElementId(70)).LookupParameter("标注内容").AsString());
        }

        [Fact]
        public void Without_a_table_at_the_centre_the_refresh_only_says_so()
        {
            string model = Model(withTable: false);
            var messages = Relayout(model, P(1300, 200), P(200, 400), P(750, 800), 20, out var first, out var kept);

            Assert.Equal(0, first.PosiType); // above the box: the text goes on top
            Assert.Equal(4, kept.Count);
            Assert.Equal(new[] { "前墙所点击位置不存在洞口标注明细表格，请重新选择已标注门洞大样！" }, messages);
            var made = Function.GetFiltIdList(new RevitApplication().OpenDocumentFile(model), "长线条筋实体").Last();
            Assert.Equal("4Φ20", made.LookupParameter("文本").AsString());
        }
    }
}
