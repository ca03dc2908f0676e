// Stand-in for Revit's UI (Autodesk.Revit.UI): commands, the application and its documents,
// posted commands (recorded, not run) and the input a user would give (queued by the host).
using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace Autodesk.Revit.UI
{
    public enum Result { Failed = -1, Succeeded = 0, Cancelled = 1 }

    public interface IExternalCommand
    {
        Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements);
    }

    public class ExternalCommandData
    {
        /// <summary>What Revit hands a command it starts.</summary>
        public ExternalCommandData(UIApplication application) { Application = application; }

        public UIApplication Application { get; }
    }

    public class UIApplication
    {
        public UIApplication(ApplicationServices.Application application) { Application = application; }

        public ApplicationServices.Application Application { get; }

        public UIDocument ActiveUIDocument { get; private set; }

        /// <summary>Commands posted to run after the current one; the stand-in only records them.</summary>
        public List<RevitCommandId> PostedCommands { get; } = new List<RevitCommandId>();

        public UIDocument OpenAndActivateDocument(string fileName) =>
            ActiveUIDocument = new UIDocument(Application.OpenDocumentFile(fileName), this);

        public bool CanPostCommand(RevitCommandId commandId) => commandId != null;

        public void PostCommand(RevitCommandId commandId) => PostedCommands.Add(commandId);
    }

    public class UIDocument
    {
        internal UIDocument(Document document, UIApplication application)
        {
            Document = document;
            Application = application;
        }

        public Document Document { get; }

        public UIApplication Application { get; }

        public Selection.Selection Selection { get; } = new Selection.Selection();

        public View ActiveView
        {
            get => Document.ActiveView;
            set => Document.ActiveView = value;
        }
    }

    public enum PostableCommand { FilledRegion }

    public class RevitCommandId
    {
        private RevitCommandId(string name) { Name = name; }

        public string Name { get; }

        public static RevitCommandId LookupPostableCommandId(PostableCommand command) => new RevitCommandId(command.ToString());
    }

    /// <summary>The stand-in's input queues: what the user would pick or answer, given by the host.
    /// A pick with nothing queued is cancelled, as when the user presses Esc.</summary>
    public static class HostInput
    {
        public static Queue<XYZ> Points { get; } = new Queue<XYZ>();
        public static Queue<ElementId> Picks { get; } = new Queue<ElementId>();
        public static Queue<string> Answers { get; } = new Queue<string>();

        public static void Clear()
        {
            Points.Clear();
            Picks.Clear();
            Answers.Clear();
        }
    }
}

namespace Autodesk.Revit.UI.Selection
{
    using Autodesk.Revit.DB;

    public class Selection
    {
        internal Selection() { }

        public XYZ PickPoint(string statusPrompt)
        {
            if (HostInput.Points.Count == 0) throw new Exceptions.OperationCanceledException(statusPrompt);
            return HostInput.Points.Dequeue();
        }
    }
}

namespace Autodesk.Revit.UI.Events
{
    /// <summary>Revit's UI events namespace, which the add-in imports; it uses none of its members.</summary>
    public class DialogBoxShowingEventArgs { }
}
