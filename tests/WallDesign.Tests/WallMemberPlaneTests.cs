using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using CommonBase;
using CommonBaseAssembly;
using CommonPlaneAssembly;
using CommonWallAssembly;
using Xunit;
using RevitApplication = Autodesk.Revit.ApplicationServices.Application;

namespace WallDesign.Tests
{
    /// <summary>
    /// WallMember_Plane behind its licence check (its Execute also holds WPF calls, which Mono
    /// refuses): the steps Execute runs for one plot-floor row, in its order, on the example model
    /// with its calculation results (wall-model1.sim) and settings beside it.
    /// </summary>
    public class WallMemberPlaneTests
    {
        private const double Mm = 304.8;

        /// <summary>A copy of the example model's folder: the model, its settings and, when asked, its .sim.</summary>
        private static string ExampleModel(bool withResults = true) =>
            CommandRun.NewModel(name: "wall-model.xml", settings: true, results: withResults);

        /// <summary>The model opened in the host, with the four settings the member commands load.</summary>
        private class Session
        {
            public readonly UIDocument UIDoc;
            public readonly Document Doc;
            public readonly ExternalCommandData Data;
            public readonly PLANE001001 Plane;
            public readonly PLANE002001 Seed;
            public readonly WALL001001 Rules;
            public readonly WALL001002 Table;

            public Session(string model)
            {
                var uiApp = new UIApplication(new RevitApplication());
                UIDoc = uiApp.OpenAndActivateDocument(model);
                Doc = UIDoc.Document;
                Data = new ExternalCommandData(uiApp);
                Plane = Loaded<PLANE001001>();
                Assert.True(Plane.LoadModelRelateData(false));
                Seed = Loaded<PLANE002001>();
                Rules = Loaded<WALL001001>();
                Table = Loaded<WALL001002>();
            }

            private T Loaded<T>() where T : ModelSettings, new()
            {
                var settings = new T();
                Assert.True(settings.GetRevitModelPath(Doc, Data, false) && settings.LoadData());
                return settings;
            }
        }

        /// <summary>WallMember_Plane's steps for the first plot-floor row; returns the saved model.</summary>
        private static Document DrawFirstRow(string model)
        {
            var session = new Session(model);
            Document doc = session.Doc;
            UIDocument uidoc = session.UIDoc;
            ExternalCommandData data = session.Data;
            PLANE001001 plane = session.Plane;
            WALL001001 rules = session.Rules;
            WALL001002 table = session.Table;
            WallPlotFloorInfo row = table.PlotFloorList[0];

            ViewFamilyType viewType = new FilteredElementCollector(doc).OfClass(typeof(ViewFamilyType)).Cast<ViewFamilyType>().First(t => t.ViewFamily == ViewFamily.FloorPlan);
            Level level = new FilteredElementCollector(doc).OfClass(typeof(Level)).Cast<Level>().First(l => MathCal.IsNumAlmostEqual(l.Elevation * Mm / 1000, row.LevelList.Last(), 1));
            string templateName = UserFamilyAssembly.ViewTempleteBean.Instance().ViewTempleteName(UserFamilyAssembly.EnumViewTempleteType.PlaneView);
            ElementId template = new FilteredElementCollector(doc).OfClass(typeof(ViewPlan)).FirstOrDefault(v => v.Name == templateName)?.Id;
            CSimSeedRegulationInfo seedRule = session.Seed.SeedRegulationList[7];
            string seedRep = seedRule.SeedRegulation_F + seedRule.SeedRegulation + seedRule.SeedRegulation_B;
            ViewPlan view;
            using (var transaction = new Transaction(doc, "创建楼层平面图"))
            {
                transaction.Start();
                view = ViewPlan.Create(doc, viewType.Id, level.Id);
                view.Name = row.PlotName;
                view.Scale = rules.int_Num9;
                PlanViewRange range = view.GetViewRange();
                range.SetOffset(PlanViewPlane.CutPlane, 600 / Mm);
                range.SetOffset(PlanViewPlane.TopClipPlane, 300 / Mm);
                range.SetOffset(PlanViewPlane.BottomClipPlane, -800 / Mm);
                range.SetOffset(PlanViewPlane.ViewDepthPlane, -800 / Mm);
                range.SetOffset(PlanViewPlane.UnderlayBottom, -1200 / Mm);
                try { view.SetViewRange(range); } catch (Exception) { } // refused: the view keeps its range, as in Execute
                transaction.Commit();
            }
            using (var transaction = new Transaction(doc, "生成视图属性"))
            {
                transaction.Start();
                view.GetParameters("平法配置规则").FirstOrDefault()?.Set(seedRep);
                if (template != null)
                    view.GetParameters("视图样板").FirstOrDefault()?.Set(template);
                transaction.Commit();
            }

            var rect = PubMathMethod.GetWindowRectangle(data);
            var project = new CSimWallProject(data) { MyWinPro = new TheWindows(rect) };
            double intensity = 0;
            List<CSimTotalFloorHeight> heights = project.ReinMappedToRev(doc, data, plane, session.Seed, plane.ModelRelate[0], table, ref intensity);
            project.GetTheFloorInfo_Rev(view, "");
            project.GetWallInfo_Rev(doc, row.ModeIdList, 1, true, "");
            project.GetColumnInfo_Rev(doc, row.ModeIdList, "");
            project.AnalyseRevit_Rev(doc, rules, row, row.YBZFloor, rules.boo_Num13, row.YBZPtList, intensity);
            project.PackageRevitData_Rev(row.YBZPtList);
            project.GetWallMemberType_Rev(doc, rules);
            project.FamilyLoaing_Member_Plane(doc, rules);
            project.DrawToPlane_Rev(doc, rules);
            uidoc.ActiveView = view;
            project.GetAxisInfo_Rev(doc);
            // The box drawn over the plan selects the members drawn in it.
            for (int j = 1; j <= project.Floor_Rev[1].WallMemberNum_Rev; j++)
                HostInput.Picks.Enqueue(project.Floor_Rev[1].WallMember_Rev[j].FamilyInsId_P);
            project.CreateDim_Rev(doc, uidoc, data, rules, rect);
            project.CreatMemberNum_Rev(doc, rules);
            project.CreatComNum_Rev(doc, rules);
            project.CreatTitle_Rev(doc, doc.ActiveView, row.PlotName, null);
            heights.FirstOrDefault(h => row.ModeIdList.Contains(h.ModeId))?.CreateFloorTable(doc, project.Floor_Rev[1].view_Rev, project.SoftPath,
                project.Floor_Rev[1].MaxX, project.Floor_Rev[1].MaxY, project.Floor_Rev[1].MinY, row, rules.int_Num9, null);
            project.MyWinPro.Close();
            doc.Save();
            return new RevitApplication().OpenDocumentFile(model);
        }

        [Fact]
        public void WallMember_Plane_draws_the_row_plan_from_the_calculation_results()
        {
            // The member family's step distances are lengths; the file gives them 100 mm.
            string model = ExampleModel();
            File.WriteAllText(model, File.ReadAllText(model).Replace("<Param n=\"右连下\" t=\"Integer\" />",
                "<Param n=\"右连下\" t=\"Integer\" /><Param n=\"每步距离\" t=\"Double\" v=\"" + (100 / Mm).ToString("R", CultureInfo.InvariantCulture) + "\" /><Param n=\"每步距离35\" t=\"Double\" />"));
            Document saved = DrawFirstRow(model);

            ViewPlan plan = new FilteredElementCollector(saved).OfClass(typeof(ViewPlan)).Cast<ViewPlan>().Single(v => v.Name == "0~3（m）标高墙");
            Assert.Equal("2F", plan.GenLevel.Name);
            Assert.Equal(100, plan.Scale);

            // Each wall holds the results of the calculation wall on its line, '#'-joined.
            string Results(int wall) => saved.GetElement(new ElementId(wall)).LookupParameter("RCD_Vals").AsString();
            Assert.Equal("2#35#360#360#360#0.25#0.25#0.35#0.50#800#0.70", Results(7));
            Assert.Equal("2#35#360#360#360#0.25#0.25#0.42#0.50#1200#0.90", Results(8));
            Assert.Equal("2#35#360#360#360#0.30#0.25#0.30#0.50#600#0.70", Results(9));
            Assert.Equal("2#35#360#360#360#0.25#0.30#0.25#0.50#400#0.60", Results(10));

            // An L member at each corner of the bay, its legs as thick as the walls and 300 long.
            List<FamilyInstance> inPlan = new FilteredElementCollector(saved).OfClass(typeof(FamilyInstance)).Cast<FamilyInstance>().Where(i => i.OwnerViewId == plan.Id).ToList();
            List<FamilyInstance> members = inPlan.Where(i => i.Symbol.Name == "剪力墙构造边缘暗柱验算DB-01A").ToList();
            Assert.Equal(new[] { "0,0", "6000,0", "6000,4000", "0,4000" }, members.Select(m => Math.Round(((LocationPoint)m.Location).Point.X * Mm) + "," + Math.Round(((LocationPoint)m.Location).Point.Y * Mm)));
            Assert.All(members, m => Assert.Equal(new[] { 200.0, 300, 200, 300 }, new[] { "B1", "B2", "H1", "H2" }.Select(n => Math.Round(m.LookupParameter(n).AsDouble() * Mm))));
            // Step distances 0 to 34 are cleared and 35 to 48 set to 200 mm.
            Assert.All(members, m => Assert.Equal(new[] { 0.0, 200 }, new[] { "每步距离", "每步距离35" }.Select(n => Math.Round(m.LookupParameter(n).AsDouble() * Mm))));
            Assert.Equal(new[] { "墙", "墙", "墙", "墙" }, inPlan.Where(i => i.Symbol.Name == "剪力墙构造边缘暗柱验算构件标注").Select(t => t.LookupParameter("Member Name").AsString()));
            Assert.Equal("0~3（m）标高墙", inPlan.Single(i => i.Symbol.Name == "标题车").LookupParameter("标题车").AsString());
            // The grids dimensioned on every side of the bay.
            Assert.Equal(4, new FilteredElementCollector(saved).OfClass(typeof(Dimension)).Cast<Dimension>()
                .Count(d => d.OwnerViewId == plan.Id && d.DimensionType.Name == "STR_3886"));
        }

        /// <summary>Mirrored members of types 9, 10 and 11 drawn without the P series (the example's rules): each
        /// gets the mirrored DB symbol of its own series in its slot, as the P series does.</summary>
        [Fact]
        public void WallMember_Plane_loads_the_mirrored_DB_symbol_of_each_members_own_series()
        {
            var session = new Session(ExampleModel());
            Assert.False(session.Rules.boo_Num3);
            var project = new CSimWallProject(session.Data);
            project.GetTheFloorInfo_Rev(new FilteredElementCollector(session.Doc).OfClass(typeof(ViewPlan)).Cast<ViewPlan>().First(v => v.Name == "2F 平面"), "");
            project.Floor_Rev[1].WallMember_Rev = new[] { 0, 9, 10, 11 }.Select(code => new CSimWallMember_Rev { WallMemberType = { TypeCode = code, IfMirror = true } }).ToArray();
            project.Floor_Rev[1].WallMemberNum_Rev = 3;
            project.FamilyLoaing_Member_Plane(session.Doc, session.Rules);
            Assert.Equal(new[] { "剪力墙构造边缘暗柱验算DB-06AM", "剪力墙构造边缘暗柱验算DB-04AM", "剪力墙构造边缘暗柱验算DB-05AM" },
                new[] { 6, 4, 5 }.Select(slot => session.Doc.GetElement(project.FamilySymId_P_Mi[slot]).Name));
        }

        /// <summary>The calculation program answers 404: the user is asked for the design first and no
        /// results are mapped (the command itself goes on drawing from the walls, as its code does).</summary>
        [Fact]
        public void WallMember_Plane_without_calculation_results_asks_for_the_design_first()
        {
            Document saved = null;
            List<string> messages = CommandRun.CaptureMessageBoxes(() => saved = DrawFirstRow(ExampleModel(withResults: false)));
            Assert.Equal(new[] { "请先进性配筋设计" }, messages);
            Assert.All(new FilteredElementCollector(saved).OfClass(typeof(Wall)), w => Assert.Equal("", w.LookupParameter("RCD_Vals").AsString()));
        }

        /// <summary>WallMember_Detail behind its licence check, in the plan WallMember_Plane drew: checks that
        /// the row's 1:25 drafting view is made (it reads the members by hidden type names,
        /// CSimWallProject.WallMemberInfo.cs, which the members drawn under their family's names never bear).
        /// The walls, their type named with WallDesignLanguage_19, are read for the storey by their 模型编号.</summary>
        [Fact]
        public void WallMember_Detail_makes_the_rows_1_to_25_drafting_view()
        {
            string model = ExampleModel();
            File.WriteAllText(model, File.ReadAllText(model).Replace("name=\"剪力墙 200\"", "name=\"" + CTestMethod.WallDesignLanguage_19 + " 200\""));
            DrawFirstRow(model);
            var session = new Session(model);
            double intensity = 0;
            var project = new CSimWallProject(session.Data);
            List<CSimTotalFloorHeight> heights = project.ReinMappedToRev(session.Doc, session.Data, session.Plane, session.Seed, session.Plane.ModelRelate[0], session.Table, ref intensity);
            // The box drawn over the drafting view covers every element in it; the filter keeps the details.
            foreach (int id in Enumerable.Range(1, 1000))
                HostInput.Picks.Enqueue(new ElementId(id));
            project.ReinMappedToMemAndDraw(session.Doc, session.UIDoc, session.Data, session.Rules, session.Table, session.Seed, heights);
            session.Doc.Save();
            Document saved = new RevitApplication().OpenDocumentFile(model);

            ViewDrafting detail = new FilteredElementCollector(saved).OfClass(typeof(ViewDrafting)).Cast<ViewDrafting>().Single(v => v.Name == "0~3（m）" + CTestMethod.WallDesignLanguage_35);
            Assert.Equal(25, detail.Scale);
        }
    }
}
