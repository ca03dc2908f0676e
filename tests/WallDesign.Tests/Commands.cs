using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using RevitHost;
using RevitApplication = Autodesk.Revit.ApplicationServices.Application;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace WallDesign.Tests
{
    /// <summary>Runs a command on a copy of the example model the way RevitHost does, and reopens what it saved.</summary>
    public class CommandRun
    {
        public Host Host;
        public Document Saved;
        /// <summary>The texts of the message boxes the command showed, each closed as it opened.</summary>
        public List<string> Messages = new List<string>();

        public static CommandRun Start(string command, XYZ[] pointsInMillimetres = null, string activeView = null,
            RevitApplication application = null, string model = null, int[] picks = null)
        {
            model = model ?? NewModel();
            if (activeView != null)
            {
                var uiDoc = new UIApplication(new RevitApplication()).OpenAndActivateDocument(model);
                uiDoc.ActiveView = new FilteredElementCollector(uiDoc.Document).OfClass(typeof(View)).Cast<View>().Single(v => v.Name == activeView);
                uiDoc.Document.Save();
            }
            var type = Host.FindCommand(command, out _);
            var run = new CommandRun();
            run.Messages = CaptureMessageBoxes(() => run.Host = Host.Run(model, type, picks ?? new int[0], pointsInMillimetres ?? new XYZ[0], new string[0], application));
            run.Saved = new RevitApplication().OpenDocumentFile(model);
            return run;
        }

        /// <summary>A copy of the example model, named <paramref name="name"/>, in a folder of its own,
        /// with the given elements (the stand-in's model-file XML) added; with <paramref name="settings"/>,
        /// the example's model relation and plot-floor table beside it, and with <paramref name="results"/>
        /// its calculation results, each named after the model as the add-in looks for them.</summary>
        public static string NewModel(string elements = "", string name = "model.xml", bool settings = false, bool results = false)
        {
            string folder = Path.Combine(Path.GetTempPath(), "walldesign-tests", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            string model = Path.Combine(folder, name);
            string example = AppDomain.CurrentDomain.BaseDirectory, title = Path.GetFileNameWithoutExtension(name);
            string text = File.ReadAllText(Path.Combine(example, "wall-model.xml"));
            File.WriteAllText(model, text.Replace("</RevitModel>", elements + "</RevitModel>"));
            foreach (string suffix in new[] { ".WALL001002.xml", ".PLANE001001.xml", "1.sim" })
            {
                if (suffix.EndsWith(".sim") ? results : settings)
                    File.Copy(Path.Combine(example, "wall-model" + suffix), Path.Combine(folder, title + suffix));
            }
            return model;
        }

        /// <summary>How many elements the example model holds.</summary>
        public static int ExampleElementCount => new CommandRun { Saved = new RevitApplication().OpenDocumentFile(NewModel()) }.All<Element>().Count;

        /// <summary>What the saved model file holds for the element.</summary>
        public XElement Xml(Element element) =>
            XElement.Load(Saved.PathName).Elements().Single(x => (int)x.Attribute("id") == element.Id.IntegerValue);

        public List<T> All<T>() where T : Element => new FilteredElementCollector(Saved).OfClass(typeof(T)).Cast<T>().ToList();

        /// <summary>Runs the action, closing each modal message box it opens and keeping its text.</summary>
        public static List<string> CaptureMessageBoxes(Action action)
        {
            var texts = new List<string>();
            using (var timer = new System.Windows.Forms.Timer { Interval = 50 })
            {
                timer.Tick += (s, e) =>
                {
                    foreach (var form in System.Windows.Forms.Application.OpenForms.Cast<System.Windows.Forms.Form>().ToList())
                    {
                        var field = form.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
                        texts.Add(field?.GetValue(form) as string ?? form.Text);
                        form.Close();
                    }
                };
                timer.Start();
                action();
            }
            return texts;
        }
    }
}
