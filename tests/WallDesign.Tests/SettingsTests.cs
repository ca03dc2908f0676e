/*
 * Checks that settings classes derived from ModelSettings persist in files beside the model. Open
 * wraps a freshly activated model in ExternalCommandData, and Loaded resolves the model folder and
 * then loads the data, asserting that both steps succeed. Each round-trip test edits and saves one
 * instance, then reopens the model by its path and loads a fresh one to compare. The other cases
 * cover the model-relation command finding .sim files beside the model, and an unsaved model, for
 * which path resolution fails and nothing is written.
 */
using System.IO;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using CommonPlaneAssembly;
using CommonWallAssembly;
using Xunit;
using RevitApplication = Autodesk.Revit.ApplicationServices.Application;

namespace WallDesign.Tests
{
    /// <summary>
    /// The settings files WallParamSet (WALL001001) and WallFloorSet (WALL001002, PLANE001001) edit:
    /// their round trip beside the model, through the store their windows (WPF) load and save.
    /// </summary>
    public class SettingsTests
    {
        /// <summary>
        /// A new UIApplication per call, so a reopen starts without state from the earlier load.
        /// </summary>
        private static ExternalCommandData Open(string model)
        {
            var uiApp = new UIApplication(new RevitApplication());
            uiApp.OpenAndActivateDocument(model);
            return new ExternalCommandData(uiApp);
        }

        /// <summary>
        /// GetRevitModelPath must succeed before LoadData, since loading reads from the folder it
        /// resolves.
        /// </summary>
        private static T Loaded<T>(ExternalCommandData data) where T : CommonBase.ModelSettings, new()
        {
            var settings = new T();
            Assert.True(settings.GetRevitModelPath(data.Application.ActiveUIDocument.Document, data, true));
            Assert.True(settings.LoadData());
            return settings;
        }

        [Fact]
        public void WALL001001_rules_saved_are_read_back_from_beside_the_model()
        {
            // A fresh model starts with no saved rules, so the list is empty.
            var data = Open(CommandRun.NewModel());
            var rules = Loaded<WALL001001>(data);
            Assert.Empty(rules.list_Num0);
            rules.list_Num0.AddRange(new[] { 12, 16 });
            rules.str_Num0 = "12,16";
            rules.list_Num6.Add(150);
            rules.boo_Num5 = true;
            rules.boo_Num10 = true;
            // Writes model.WALL001001.xml beside the model, as the last assertion checks.
            rules.SaveData();

            // Opening by the document's PathName makes the second instance read from disk rather
            // than from memory.
            var again = Loaded<WALL001001>(Open(data.Application.ActiveUIDocument.Document.PathName));
            Assert.Equal(new[] { 12, 16 }, again.list_Num0);
            Assert.Equal(new[] { 150 }, again.list_Num6);
            // boo_Num6 was never set and must read back false.
            Assert.Equal(("12,16", true, true, false), (again.str_Num0, again.boo_Num5, again.boo_Num10, again.boo_Num6));
            Assert.True(File.Exists(Path.Combine(Path.GetDirectoryName(data.Application.ActiveUIDocument.Document.PathName), "model.WALL001001.xml")));
        }

        [Fact]
        public void WALL001002_floor_table_saved_is_read_back_with_its_levels_models_and_YBZ_points()
        {
            var data = Open(CommandRun.NewModel());
            var table = Loaded<WALL001002>(data);
            // One row with every list filled, so the round trip covers integers, doubles, booleans
            // and an XYZ point.
            var row = new WallPlotFloorInfo { Index = 1, ISDRAWFLOOR = true, ModelIds = "1-2", PlotFloorLevel = "0.000~3.000（m）", PlotName = "0.000~3.000（m）标高墙", YBZFloor = true };
            row.ModeIdList.AddRange(new[] { 1, 2 });
            row.LevelList.AddRange(new[] { 0.0, 3.0 });
            row.IfBottStrenList.AddRange(new[] { true, false });
            row.YBZPtList.Add(new XYZ(1.5, -2.25, 0));
            table.PlotFloorList.Add(row);
            table.SaveData();

            var saved = Assert.Single(Loaded<WALL001002>(Open(data.Application.ActiveUIDocument.Document.PathName)).PlotFloorList);
            Assert.Equal((1, true, "1-2", "0.000~3.000（m）标高墙"), (saved.Index, saved.ISDRAWFLOOR, saved.ModelIds, saved.PlotName));
            Assert.Equal(new[] { 1, 2 }, saved.ModeIdList);
            Assert.Equal(new[] { 0.0, 3.0 }, saved.LevelList);
            Assert.Equal(new[] { true, false }, saved.IfBottStrenList);
            // The point is compared through its string form.
            Assert.Equal("(1.5,-2.25,0)", saved.YBZPtList.Single().ToString());
        }

        [Fact]
        public void The_model_relation_command_relates_the_calculation_results_beside_the_model()
        {
            string model = CommandRun.NewModel();
            var data = Open(model);
            // With no .sim files yet and no resolved path, loading the relation data fails.
            Assert.False(new PLANE001001().LoadModelRelateData(false));
            // The two files are written in descending order, yet ModelId comes back as 1, 2.
            File.WriteAllText(Path.Combine(Path.GetDirectoryName(model), "model2.sim"), "");
            File.WriteAllText(Path.Combine(Path.GetDirectoryName(model), "model1.sim"), "");

            // Runs the ModelRelate command through RevitHost with no picks, points or inputs.
            var host = RevitHost.Host.Run(model, typeof(PlaneDesign.ModelRelate), new int[0], new XYZ[0], new string[0]);
            Assert.Equal(Result.Succeeded, host.Result);
            var plane = new PLANE001001();
            plane.GetRevitModelPath(data.Application.ActiveUIDocument.Document, data, false);
            Assert.True(plane.LoadModelRelateData(false));
            Assert.Equal(new[] { 1, 2 }, plane.ModelRelate.Select(r => r.ModelId));
        }

        [Fact]
        public void A_model_never_saved_has_no_folder_and_nothing_is_written()
        {
            string model = CommandRun.NewModel();
            // Adds the unsaved flag to the root element, so the document reports it has never been
            // saved.
            File.WriteAllText(model, File.ReadAllText(model).Replace("<RevitModel ", "<RevitModel unsaved=\"true\" "));
            var data = Open(model);
            var rules = new WALL001001();
            // Resolution fails, the one dialog appears, and the folder still holds only the model
            // file.
            Assert.False(rules.GetRevitModelPath(data.Application.ActiveUIDocument.Document, data, true));
            Assert.Equal(new[] { "系统提示: 您当前文件未保存，请先保存" }, HostInput.Dialogs);
            Assert.Equal(new[] { model }, Directory.GetFiles(Path.GetDirectoryName(model)));
        }
    }
}
