// Stand-in for Revit's view-specific annotation elements: detail lines with their line style
// (a GraphicsStyle element), dimensions with the references they measure, and revision clouds.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace Autodesk.Revit.DB
{
    /// <summary>A revision cloud drawn in a view; the add-in tags its own through the cloud's comments.</summary>
    public class RevisionCloud : Element
    {
        /// <summary>The cloud's revision description is its revision's.</summary>
        public override Parameter get_Parameter(BuiltInParameter parameterId) =>
            parameterId == BuiltInParameter.REVISION_CLOUD_REVISION_DESCRIPTION && Document.GetElement(GetId("revision")) is Revision revision
                ? new Parameter(revision, "REVISION_DESCRIPTION") : base.get_Parameter(parameterId);

        /// <summary>A cloud of the revision along the curves, in the view.</summary>
        public static RevisionCloud Create(Document document, View view, ElementId revisionId, IList<Curve> curves) =>
            (RevisionCloud)document.Add(new XElement("RevisionCloud", new XAttribute("view", view.Id), new XAttribute("revision", revisionId),
                curves.Select(c => c.ToX())));
    }

    /// <summary>A revision of the project, which clouds belong to.</summary>
    public class Revision : Element
    {
        public static Revision Create(Document document) => (Revision)document.Add(new XElement("Revision"));

        public string Description
        {
            get => new Parameter(this, "REVISION_DESCRIPTION").AsString();
            set => new Parameter(this, "REVISION_DESCRIPTION").Set(value);
        }
    }

    public class TextNoteType : ElementType { }

    public class TextNote : Element
    {
        public string Text => (string)X.Attribute("text") ?? "";

        /// <summary>A text note of the type at the point in the view.</summary>
        public static TextNote Create(Document document, ElementId viewId, XYZ position, string text, ElementId typeId) =>
            (TextNote)document.Add(new XElement("TextNote", new XAttribute("view", viewId), new XAttribute("type", typeId),
                new XAttribute("point", position.Format()), new XAttribute("text", text)));
    }

    /// <summary>A line style.</summary>
    public class GraphicsStyle : Element { }

    public class CurveElement : Element
    {
        public Curve GeometryCurve
        {
            get
            {
                var curve = Curve.FromX(X.Elements().First(x => x.Name == "Line" || x.Name == "Arc"));
                curve.Owner = this;
                return curve;
            }
        }

        public Element LineStyle => Document.GetElement(GetId("style"));
    }

    public class DetailCurve : CurveElement { }

    public class DetailLine : DetailCurve { }

    public class DimensionType : ElementType { }

    /// <summary>A dimension along a line (an arc for an angular one) between the references it measures.</summary>
    public class Dimension : Element
    {
        public DimensionType DimensionType
        {
            get => Document.GetElement(GetTypeId()) as DimensionType;
            set => Set("type", value.Id);
        }

        internal static Dimension Add(Document document, string kind, View view, Curve curve, IEnumerable<Reference> references, DimensionType type) =>
            (Dimension)document.Add(new XElement(kind, new XAttribute("view", view.Id), type == null ? null : new XAttribute("type", type.Id), curve.ToX(),
                references.Select(r => new XElement("Ref", new XAttribute("id", r.ElementId), r.EndIndex < 0 ? null : new XAttribute("end", r.EndIndex)))));
    }

    public class AngularDimension : Dimension
    {
        public static AngularDimension Create(Document document, View dbView, Arc arc, IList<Reference> references, DimensionType dimensionStyle) =>
            (AngularDimension)Add(document, "AngularDimension", dbView, arc, references, dimensionStyle);
    }

    public class ReferenceArray : IEnumerable
    {
        private readonly List<Reference> references = new List<Reference>();

        public void Append(Reference reference) => references.Add(reference);

        public IEnumerator GetEnumerator() => references.GetEnumerator();
    }
}

namespace Autodesk.Revit.Creation
{
    using Autodesk.Revit.DB;

    public partial class Document
    {
        /// <summary>A detail curve in the view: a DetailLine for a line.</summary>
        public DetailCurve NewDetailCurve(View view, Curve geometryCurve) =>
            (DetailCurve)document.Add(new XElement(geometryCurve is Line ? "DetailLine" : "DetailCurve",
                new XAttribute("view", view.Id), geometryCurve.ToX()));

        /// <summary>A linear dimension in the view along the line, measuring the references.</summary>
        public Dimension NewDimension(View view, Line line, ReferenceArray references) =>
            Dimension.Add(document, "Dimension", view, line, references.Cast<Reference>(), null);
    }
}
