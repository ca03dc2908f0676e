// Does Revit's part for one command of the add-in:
//   mono RevitHost.exe MODEL.xml COMMAND [--pick ID]... [--point X,Y,Z]... [--answer NAME]...
// reads the manifest beside this program, opens the model, queues the user's picks (element ids,
// points in millimetres) and TaskDialog answers, runs the command, saves the model and prints the
// result and the elements the model now holds by class.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace RevitHost
{
    public class Host
    {
        public const double MillimetresPerFoot = 304.8;

        public Result Result { get; private set; }
        public string Message { get; private set; } = "";
        public UIApplication UIApplication { get; private set; }

        /// <summary>The command the manifest names (by Name or class name), or null.</summary>
        public static Type FindCommand(string command, out string fullClassName)
        {
            string manifest = Directory.GetFiles(AppDomain.CurrentDomain.BaseDirectory, "*.addin").Single();
            var addIn = XElement.Load(manifest).Elements("AddIn").FirstOrDefault(a => (string)a.Element("Name") == command
                || (string)a.Element("FullClassName") == command);
            fullClassName = (string)addIn?.Element("FullClassName");
            if (addIn == null) return null;
            var assembly = Assembly.LoadFrom(Path.Combine(Path.GetDirectoryName(manifest), (string)addIn.Element("Assembly")));
            return assembly.GetType(fullClassName);
        }

        /// <summary>Opens the model, queues the input, runs the command like Revit does, and saves the model.</summary>
        public static Host Run(string model, Type command, IEnumerable<int> picks, IEnumerable<XYZ> pointsInMillimetres,
            IEnumerable<string> answers, Application application = null)
        {
            HostInput.Clear();
            foreach (int id in picks) HostInput.Picks.Enqueue(new ElementId(id));
            foreach (var p in pointsInMillimetres)
                HostInput.Points.Enqueue(new XYZ(p.X / MillimetresPerFoot, p.Y / MillimetresPerFoot, p.Z / MillimetresPerFoot));
            foreach (string a in answers) HostInput.Answers.Enqueue(a);

            var host = new Host { UIApplication = new UIApplication(application ?? new Application()) };
            var uiDoc = host.UIApplication.OpenAndActivateDocument(Path.GetFullPath(model));
            string message = "";
            try
            {
                var instance = (IExternalCommand)Activator.CreateInstance(command);
                host.Result = instance.Execute(new ExternalCommandData(host.UIApplication), ref message, new ElementSet());
            }
            catch (Exception e)
            {
                host.Result = Result.Failed;
                message = e.GetType().Name + ": " + e.Message;
            }
            host.Message = message;
            uiDoc.Document.Save();
            return host;
        }

        public static int Main(string[] args)
        {
            if (args.Length < 2)
            {
                Console.Error.WriteLine("usage: RevitHost.exe MODEL.xml COMMAND [--pick ID]... [--point X,Y,Z]... [--answer NAME]...");
                return 2;
            }
            var picks = new List<int>();
            var points = new List<XYZ>();
            var answers = new List<string>();
            for (int i = 2; i + 1 < args.Length; i += 2)
            {
                switch (args[i])
                {
                    case "--pick": picks.Add(int.Parse(args[i + 1], CultureInfo.InvariantCulture)); break;
                    case "--point":
                        var v = args[i + 1].Split(',').Select(s => double.Parse(s, CultureInfo.InvariantCulture)).ToArray();
                        points.Add(new XYZ(v[0], v[1], v[2]));
                        break;
                    case "--answer": answers.Add(args[i + 1]); break;
                    default: Console.Error.WriteLine("unknown option " + args[i]); return 2;
                }
            }
            var type = FindCommand(args[1], out string fullClassName);
            if (type == null)
            {
                Console.Error.WriteLine(fullClassName == null ? args[1] + ": no such command in the manifest"
                    : args[1] + ": " + fullClassName + " is not in this build");
                return 2;
            }

            var host = Run(args[0], type, picks, points, answers);
            Console.WriteLine("Result: " + host.Result);
            if (host.Message.Length > 0) Console.WriteLine("Message: " + host.Message);
            foreach (var shown in HostInput.Dialogs) Console.WriteLine("TaskDialog: " + shown);
            foreach (var posted in host.UIApplication.PostedCommands) Console.WriteLine("Posted: " + posted.Name);
            var document = host.UIApplication.ActiveUIDocument.Document;
            Console.WriteLine("Saved: " + document.PathName);
            foreach (var group in new FilteredElementCollector(document).OfClass(typeof(Element)).GroupBy(e => e.GetType().Name))
                Console.WriteLine("  " + group.Key + ": " + string.Join(", ", group.Select(e => e.Id + (e.Name.Length > 0 ? " " + e.Name : ""))));
            return host.Result == Result.Failed ? 1 : 0;
        }
    }
}
