// Stand-in for Revit's UI (Autodesk.Revit.UI): commands, the application and its documents,
// posted commands (recorded, not run) and the input a user would give (queued by the host).
using System;
using System.Collections.Generic;
using System.Linq;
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

        private Selection.Selection selection;

        public Selection.Selection Selection => selection ?? (selection = new Selection.Selection(Document));

        public View ActiveView
        {
            get => Document.ActiveView;
            set => Document.ActiveView = value;
        }

        /// <summary>The view windows open in the UI: the stand-in shows the active view only.</summary>
        public IList<UIView> GetOpenUIViews() => new List<UIView> { new UIView(ActiveView) };
    }

    /// <summary>The window of an open view. The stand-in's view window fills the screen rectangle
    /// (0,0)-(1280,800); the model area it shows is kept on the view, (-20,-10)-(60,40) ft until zoomed.</summary>
    public class UIView
    {
        private readonly View view;

        internal UIView(View view) { this.view = view; }

        public ElementId ViewId => view.Id;

        public Rectangle GetWindowRectangle() => new Rectangle(0, 0, 1280, 800);

        public IList<XYZ> GetZoomCorners() =>
            ((string)view.X.Attribute("zoom") ?? "-20,-10,0;60,40,0").Split(';').Select(XYZ.Parse).ToList();

        /// <summary>Shows the model area between the corners (kept on the view: it is not a model change).</summary>
        public void ZoomAndCenterRectangle(XYZ viewCorner1, XYZ viewCorner2) =>
            view.X.SetAttributeValue("zoom", viewCorner1.Format() + ";" + viewCorner2.Format());

        /// <summary>Shows everything the view owns: the box around its elements (unchanged when it owns none).</summary>
        public void ZoomToFit()
        {
            var boxes = view.Document.Elements.Where(e => e.OwnerViewId == view.Id).Select(e => e.get_BoundingBox(view)).Where(b => b != null).ToList();
            if (boxes.Count > 0)
                ZoomAndCenterRectangle(new XYZ(boxes.Min(b => b.Min.X), boxes.Min(b => b.Min.Y), 0), new XYZ(boxes.Max(b => b.Max.X), boxes.Max(b => b.Max.Y), 0));
        }
    }

    public enum TaskDialogResult { None, Ok, Cancel, Retry, Yes, No, Close, CommandLink1, CommandLink2, CommandLink3, CommandLink4 }

    public enum TaskDialogCommandLinkId { CommandLink1, CommandLink2, CommandLink3, CommandLink4 }

    /// <summary>Revit's task dialog: the stand-in records what it shows and answers with the next queued
    /// answer, else Close.</summary>
    public class TaskDialog
    {
        private readonly string title;
        private readonly List<string> links = new List<string>();

        public TaskDialog(string title) { this.title = title; }

        public bool TitleAutoPrefix { get; set; } = true;

        public string MainContent { get; set; }

        public void AddCommandLink(TaskDialogCommandLinkId id, string mainContent) => links.Add(id + " " + mainContent);

        public TaskDialogResult Show() => Answer(title + ": " + MainContent + (links.Count > 0 ? " [" + string.Join(" | ", links) + "]" : ""));

        public static TaskDialogResult Show(string title, string mainInstruction) => Answer(title + ": " + mainInstruction);

        private static TaskDialogResult Answer(string shown)
        {
            HostInput.Dialogs.Add(shown);
            return HostInput.Answers.Count == 0 ? TaskDialogResult.Close
                : (TaskDialogResult)Enum.Parse(typeof(TaskDialogResult), HostInput.Answers.Dequeue());
        }
    }

    public enum PostableCommand { FilledRegion, SaveAs }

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
        /// <summary>The task dialogs shown, as "title: text".</summary>
        public static List<string> Dialogs { get; } = new List<string>();

        public static void Clear()
        {
            Points.Clear();
            Picks.Clear();
            Answers.Clear();
            Dialogs.Clear();
        }
    }
}

namespace Autodesk.Revit.UI.Selection
{
    using Autodesk.Revit.DB;

    public enum ObjectType { Element, Face, PointOnElement }

    public enum ObjectSnapTypes { Centers }

    public interface ISelectionFilter
    {
        bool AllowElement(Element elem);
        bool AllowReference(Reference reference, XYZ position);
    }

    /// <summary>Picks take the host's queued input; with nothing queued the pick is cancelled (Esc).</summary>
    public class Selection
    {
        private readonly Document document;

        internal Selection(Document document) { this.document = document; }

        /// <summary>Selects the elements in the UI; the stand-in has no UI to show the selection in.</summary>
        public void SetElementIds(ICollection<ElementId> elementIds) { }

        public XYZ PickPoint(ObjectSnapTypes snapSettings, string statusPrompt) => PickPoint(statusPrompt);

        public XYZ PickPoint(string statusPrompt)
        {
            if (HostInput.Points.Count == 0) throw new Exceptions.OperationCanceledException(statusPrompt);
            return HostInput.Points.Dequeue();
        }

        /// <summary>The next queued pick; a point on an element is picked where the element stands.</summary>
        public Reference PickObject(ObjectType objectType, string statusPrompt)
        {
            if (HostInput.Picks.Count == 0) throw new Exceptions.OperationCanceledException(statusPrompt);
            var id = HostInput.Picks.Dequeue();
            var element = document.GetElement(id) ?? throw new Exceptions.ArgumentException("No element " + id + " to pick.");
            return objectType == ObjectType.Face ? Reference.FaceOf(element)
                : new Reference(element) { GlobalPoint = objectType == ObjectType.PointOnElement ? StandingPoint(element) : null };
        }

        /// <summary>The next queued pick the filter allows; those it refuses can't be picked and are skipped.</summary>
        public Reference PickObject(ObjectType objectType, ISelectionFilter selectionFilter, string statusPrompt)
        {
            while (true)
            {
                var reference = PickObject(objectType, statusPrompt);
                var element = document.GetElement(reference.ElementId);
                if (selectionFilter.AllowElement(element) && (objectType == ObjectType.Element || selectionFilter.AllowReference(reference, reference.GlobalPoint ?? StandingPoint(element))))
                    return reference;
            }
        }

        /// <summary>The elements of a rectangle the user drags: every queued pick the filter allows.</summary>
        public IList<Element> PickElementsByRectangle(ISelectionFilter filter, string statusPrompt)
        {
            if (HostInput.Picks.Count == 0) throw new Exceptions.OperationCanceledException(statusPrompt);
            var picked = new List<Element>();
            while (HostInput.Picks.Count > 0)
                if (document.GetElement(HostInput.Picks.Dequeue()) is Element element && (filter == null || filter.AllowElement(element)))
                    picked.Add(element);
            return picked;
        }

        /// <summary>Takes every queued pick; those the filter refuses can't be picked and are skipped.
        /// A face pick picks the element's face (see Reference), which the filter must allow too, at
        /// the point the element stands at.</summary>
        public IList<Reference> PickObjects(ObjectType objectType, ISelectionFilter selectionFilter, string statusPrompt)
        {
            if (HostInput.Picks.Count == 0) throw new Exceptions.OperationCanceledException(statusPrompt);
            var picked = new List<Reference>();
            while (HostInput.Picks.Count > 0)
            {
                var element = document.GetElement(HostInput.Picks.Dequeue());
                if (element == null || !selectionFilter.AllowElement(element)) continue;
                if (objectType == ObjectType.Element) picked.Add(new Reference(element));
                else if (Reference.FaceOf(element) is Reference face && selectionFilter.AllowReference(face, StandingPoint(element))) picked.Add(face);
            }
            return picked;
        }

        private static XYZ StandingPoint(Element element) =>
            element.Location is LocationPoint p ? p.Point
            : element.Location is LocationCurve c ? (c.Curve.GetEndPoint(0) + c.Curve.GetEndPoint(1)) / 2 : XYZ.Zero;
    }
}

namespace Autodesk.Revit.UI.Events
{
    /// <summary>Revit's UI events namespace, which the add-in imports; it uses none of its members.</summary>
    public class DialogBoxShowingEventArgs { }
}

namespace Autodesk.Windows
{
    /// <summary>Revit's ribbon and window manager (AdWindows).</summary>
    public static class ComponentManager
    {
        /// <summary>Revit's main window: the stand-in has none.</summary>
        public static System.IntPtr ApplicationWindow => System.IntPtr.Zero;
    }
}
