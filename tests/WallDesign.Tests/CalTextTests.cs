using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using CommonBase;
using CommonBaseAssembly;
using CommonMethod.FormUtils;
using CommonPlaneAssembly;
using CommonWallAssembly;
using WallDesign.WallCalculationText;
using Xunit;
using RevitApplication = Autodesk.Revit.ApplicationServices.Application;

namespace WallDesign.Tests
{
    /// <summary>
    /// The result labels on the walls. CmdWallCalTextShow's WallReinforcementCommand.Execute builds
    /// WallCalTextSetForm (WPF) to read its settings and LoadReinforcementData holds WPF message
    /// boxes, so Mono refuses both methods: their steps run here in their order, with the settings
    /// read from the store "setcaltext" as the form's Init reads them. CmdWallCalTextClose runs from the manifest.
    /// </summary>
    public class CalTextTests : IDisposable
    {
        private const double Mm = 304.8;

        /// <summary>The per-user store of the settings window, kept aside while a test runs.</summary>
        private static readonly string Store = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "HongYe", "FormUserSetting", "setcaltext.xml");
        private readonly string kept;

        public CalTextTests()
        {
            kept = File.Exists(Store) ? File.ReadAllText(Store) : null;
            if (kept != null) File.Delete(Store);
        }

        public void Dispose()
        {
            if (kept != null) File.WriteAllText(Store, kept);
            else if (File.Exists(Store)) File.Delete(Store);
        }

        /// <summary>The label family (its type is named by the hidden string 16278) with the
        /// parameters its file defines: the rows ETA_i / ETB_i, the Uc text ET_1 and the row switches ET_2..ET_5.</summary>
        private static readonly string LabelFamily =
            "<Family id=\"90\" name=\"STR_16278\" category=\"OST_GenericAnnotation\">"
            + string.Concat(Enumerable.Range(0, 20).Select(i => $"<Param n=\"ETA_{i}\" t=\"String\" /><Param n=\"ETB_{i}\" t=\"String\" />"))
            + "<Param n=\"ET_1\" t=\"String\" />" + string.Concat(Enumerable.Range(2, 4).Select(i => $"<Param n=\"ET_{i}\" t=\"Integer\" />"))
            + "</Family><FamilySymbol id=\"91\" name=\"STR_16278\" family=\"90\" />";

        /// <summary>A copy of the example model's folder (model, settings, and its .sim when asked), with the label family.</summary>
        private static string ExampleModel(bool withResults = true, string extra = "") =>
            CommandRun.NewModel(LabelFamily + extra, "wall-model.xml", settings: true, results: withResults);

        /// <summary>WallReinforcementCommand.Execute's steps on the model; the message boxes it showed.</summary>
        private static List<string> Show(string model)
        {
            var uiApp = new UIApplication(new RevitApplication());
            UIDocument uidoc = uiApp.OpenAndActivateDocument(model);
            var data = new ExternalCommandData(uiApp);
            Type type = typeof(CmdWallCalTextShow).Assembly.GetType("WallReinforcementRevit.WallReinforcementCommand");
            object command = Activator.CreateInstance(type, uidoc.Document, data);
            object Call(string name, params object[] args) =>
                type.GetMethod(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).Invoke(command, args);
            void SetProperty(string name, object value) => type.GetProperty(name, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(command, value);

            List<string> messages = CommandRun.CaptureMessageBoxes(() =>
            {
                LoadReinforcementData(uidoc.Document, data);
                Call("DeleteExistingElements", uidoc.ActiveView);
                type.GetField("userSetInfo", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(command, Settings());
                SetProperty("PWriteNew", Call("GetSameWallFirst"));
                SetProperty("Placers", Call("GetPlacers"));
                using (var transaction = new Transaction(uidoc.Document, "标注墙配筋"))
                {
                    transaction.Start();
                    Call("DrawFamilyInstance");
                    transaction.Commit();
                }
            });
            uidoc.Document.Save();
            return messages;
        }

        /// <summary>LoadReinforcementData's steps (the method holds WPF message boxes, which Mono
        /// refuses): the four settings beside the model, then the results mapped onto the walls.</summary>
        private static void LoadReinforcementData(Document doc, ExternalCommandData data)
        {
            var plane = new PLANE001001();
            Assert.True(plane.GetRevitModelPath(doc, data, false) && plane.LoadModelRelateData(false) && plane.ModelRelate.Count > 0);
            var seed = new PLANE002001();
            Assert.True(seed.GetRevitModelPath(doc, data, false) && seed.LoadData());
            var rules = new WALL001001();
            Assert.True(rules.GetRevitModelPath(doc, data, true) && rules.LoadData());
            var table = new WALL001002();
            Assert.True(table.GetRevitModelPath(doc, data, true) && table.LoadData());
            var project = new CSimWallProject(data) { MyWinPro = new TheWindows(PubMathMethod.GetWindowRectangle(data)) };
            double intensity = 0;
            project.ReinMappedToRev(doc, data, plane, seed, plane.ModelRelate[0], table, ref intensity);
        }

        /// <summary>What WallCalTextSetForm's Init reads from the store, with its defaults.</summary>
        private static UserSetInfo Settings()
        {
            var store = new FormUserSetting("setcaltext", "");
            return new UserSetInfo
            {
                IsMerged = store.ReadValueBool(nameof(UserSetInfo.IsMerged), true),
                IsShowHeight = store.ReadValueBool(nameof(UserSetInfo.IsShowHeight), false),
                DigitAs = store.ReadValueInt(nameof(UserSetInfo.DigitAs), 0),
                DigitAsh = store.ReadValueInt(nameof(UserSetInfo.DigitAsh), 1),
                Limit = store.ReadValueInt(nameof(UserSetInfo.Limit), 1),
            };
        }

        private static List<FamilyInstance> Labels(Document doc) =>
            new FilteredElementCollector(doc).OfClass(typeof(FamilyInstance)).Cast<FamilyInstance>().Where(i => i.Symbol.Name == "STR_16278").ToList();

        private static string Text(Element label, string parameter) => label.LookupParameter(parameter).AsString();

        [Fact]
        public void Show_labels_each_wall_place_of_the_active_plan_with_its_calculation_results_and_a_second_show_replaces_them()
        {
            string model = ExampleModel();
            // No message; at most the mapping's progress window is seen.
            Assert.Empty(Show(model).Where(m => m != "正在处理..."));
            Document saved = new RevitApplication().OpenDocumentFile(model);
            Assert.Equal("2#35#360#360#360#0.25#0.25#0.42#0.50#1200#0.90", saved.GetElement(new ElementId(8)).LookupParameter("RCD_Vals").AsString());

            // One label per wall, in the active plan (1F) at the wall's middle, turned along it to read upright.
            List<FamilyInstance> labels = Labels(saved);
            Assert.All(labels, l => Assert.Equal(3, l.OwnerViewId.IntegerValue));
            Assert.Equal(new[] { "3000,0", "6000,2000", "3000,4000", "0,2000" },
                labels.Select(l => Math.Round(((LocationPoint)l.Location).Point.X * Mm) + "," + Math.Round(((LocationPoint)l.Location).Point.Y * Mm)));
            Assert.Equal(new[] { 0.0, 90, 0, 90 }, labels.Select(l => Math.Round(((LocationPoint)l.Location).Rotation * 180 / Math.PI)));
            // Wall 8 (As 1200, Ash 0.9, Uc 0.42): As/100 = 12 with no decimals after the hidden format
            // STR_15412, which with DigitAs 0 ends in the digit placeholder "0"; Ash with DigitAsh 1
            // makes the format "STR_154121", which holds no placeholder; Uc as written.
            FamilyInstance wall8 = labels[1];
            Assert.Equal(("STR_1541212", "STR_154121", "0.42"), (Text(wall8, "ETA_0"), Text(wall8, "ETB_0"), Text(wall8, "ET_1")));
            Assert.Equal(new[] { "STR_154128", "STR_1541212", "STR_154126", "STR_154124" }, labels.Select(l => Text(l, "ETA_0")));
            Assert.Equal(new[] { "0.35", "0.42", "0.30", "0.25" }, labels.Select(l => Text(l, "ET_1")));
            Assert.All(labels, l => Assert.Equal(new[] { 0, 0, 0, 0 }, new[] { "ET_2", "ET_3", "ET_4", "ET_5" }.Select(n => l.LookupParameter(n).AsInteger())));

            Show(model);
            Document again = new RevitApplication().OpenDocumentFile(model);
            Assert.Equal(4, Labels(again).Count);
            Assert.DoesNotContain(Labels(again), l => labels.Any(old => old.Id == l.Id));
        }

        /// <summary>The calculation program answers 404: the user is asked for the design first and,
        /// the walls carrying no results, no label is placed (the old ones in the plan are still removed).</summary>
        [Fact]
        public void Show_without_calculation_results_asks_for_the_design_first_and_places_nothing()
        {
            string model = ExampleModel(withResults: false,
                extra: "<AnnotationSymbol id=\"95\" symbol=\"91\" view=\"3\" point=\"1,1,0\" /><AnnotationSymbol id=\"96\" symbol=\"91\" view=\"4\" point=\"1,1,0\" />");
            Assert.Equal(new[] { "请先进性配筋设计" }, Show(model));
            Assert.Equal(new[] { 96 }, Labels(new RevitApplication().OpenDocumentFile(model)).Select(l => l.Id.IntegerValue));
        }

        [Fact]
        public void Close_removes_the_labels_of_every_view()
        {
            string model = ExampleModel();
            Show(model);
            File.WriteAllText(model, File.ReadAllText(model).Replace("</RevitModel>", "<AnnotationSymbol id=\"96\" symbol=\"91\" view=\"4\" point=\"1,1,0\" /></RevitModel>"));
            Assert.Equal(5, Labels(new RevitApplication().OpenDocumentFile(model)).Count);

            var host = RevitHost.Host.Run(model, RevitHost.Host.FindCommand("CmdWallCalTextClose", out _), new int[0], new XYZ[0], new string[0]);
            Assert.Equal(Result.Succeeded, host.Result);
            Document saved = new RevitApplication().OpenDocumentFile(model);
            Assert.Empty(Labels(saved));
            Assert.Equal(91, new FilteredElementCollector(saved).OfClass(typeof(FamilySymbol)).Single(s => s.Name == "STR_16278").Id.IntegerValue);
        }

        /// <summary>CmdWallCalTextShow with the settings CmdWallCalTextSet's window stores on OK (rows not
        /// merged, heights shown, no decimals, limit 0), written into its store: one row per stacked wall, with the floor range.</summary>
        [Fact]
        public void Show_with_rows_unmerged_and_heights_shown_gives_one_row_per_stacked_wall_with_the_floor_range()
        {
            var store = new FormUserSetting("setcaltext", "");
            store.WriteValue(nameof(UserSetInfo.IsMerged), false);
            store.WriteValue(nameof(UserSetInfo.IsShowHeight), true);
            store.WriteValue(nameof(UserSetInfo.DigitAs), 0);
            store.WriteValue(nameof(UserSetInfo.DigitAsh), 0);
            store.WriteValue(nameof(UserSetInfo.Limit), 0);

            // A second wall on wall 8's line (drawn the other way) in the same plan: one place, two rows.
            string model = ExampleModel(extra: "<Wall id=\"97\" type=\"6\" level=\"1\" height=\"9.84251968503937\" s=\"19.6850393700787,13.1233595800525,0\" e=\"19.6850393700787,0,0\">"
                + "<P n=\"WALL_HEIGHT_TYPE\" t=\"ElementId\" v=\"2\" /><P n=\"模型编号\" t=\"Integer\" v=\"1\" /><P n=\"RCD_Vals\" t=\"String\" v=\"\" /></Wall>");
            Show(model);
            List<FamilyInstance> labels = Labels(new RevitApplication().OpenDocumentFile(model));
            Assert.Equal(4, labels.Count);
            FamilyInstance place = labels.Single(l => Text(l, "ETA_1") != "");
            // Limit 0 rounds half up: As 1200 -> 12.5 -> 13. Nothing in the add-in writes the floor
            // range the prefix reads ("Structural Material", "RCD_Top"), so it stays empty.
            Assert.Equal(("层~层 STR_1541213", "层~层 STR_1541213"), (Text(place, "ETA_0"), Text(place, "ETA_1")));
            Assert.Equal(("层~层 STR_154121", "层~层 STR_154121"), (Text(place, "ETB_0"), Text(place, "ETB_1")));
            Assert.Equal(1, place.LookupParameter("ET_2").AsInteger());
        }
    }
}
