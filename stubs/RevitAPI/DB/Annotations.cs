// Stand-in for Revit's view-specific annotation elements: detail lines with their line style
// (a GraphicsStyle element), dimensions with the references they measure, and revision clouds.
using System;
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

    /// <summary>A line style (see Categories.cs).</summary>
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

        public Element LineStyle
        {
            get => Document.GetElement(GetId("style"));
            set => Set("style", value is GraphicsStyle ? value.Id : throw new Exceptions.ArgumentException("A line style is a GraphicsStyle."));
        }

        internal override string CategoryName => base.CategoryName ?? BuiltInCategory.OST_Lines.ToString();

        public override GeometryElement get_Geometry(Options options) => new GeometryElement(new[] { GeometryCurve });
    }

    public class DetailCurve : CurveElement { }

    public class DetailLine : DetailCurve { }

    /// <summary>Detail curves made together.</summary>
    public class DetailCurveArray : IEnumerable
    {
        private readonly List<DetailCurve> curves;

        internal DetailCurveArray(List<DetailCurve> curves) { this.curves = curves; }

        public int Size => curves.Count;

        public DetailCurve get_Item(int index) => curves[index];

        public DetailCurveArrayIterator ReverseIterator() => new DetailCurveArrayIterator(curves.AsEnumerable().Reverse().ToList());

        public IEnumerator GetEnumerator() => curves.GetEnumerator();
    }

    public class DetailCurveArrayIterator : ListIterator<DetailCurve>
    {
        internal DetailCurveArrayIterator(IList<DetailCurve> curves) : base(curves) { }
    }

    public class DimensionType : ElementType { }

    /// <summary>A dimension along a line (an arc for an angular one) between the references it measures.</summary>
    public class Dimension : Element
    {
        internal override string CategoryName => base.CategoryName ?? BuiltInCategory.OST_Dimensions.ToString();

        /// <summary>A dimension of one segment: the length it measures along its line (the
        /// distance between its outermost references); null for one of several segments or an angle.</summary>
        public double? Value
        {
            get
            {
                if (!(X.Element("Line") is XElement x) || X.Elements("Ref").Count() != 2) return null;
                var line = (Line)Curve.FromX(x);
                var along = X.Elements("Ref").Select(r => Along(line, r)).ToList();
                return Math.Abs(along[1] - along[0]);
            }
        }

        /// <summary>The middle of a linear dimension's line between its outermost references; null for an angle.</summary>
        public XYZ Origin
        {
            get
            {
                if (!(X.Element("Line") is XElement x) || !X.Elements("Ref").Any()) return null;
                var line = (Line)Curve.FromX(x);
                var along = X.Elements("Ref").Select(r => Along(line, r)).ToList();
                return line.GetEndPoint(0) + line.Direction * ((along.Min() + along.Max()) / 2);
            }
        }

        public DimensionType DimensionType
        {
            get => Document.GetElement(GetTypeId()) as DimensionType;
            set => Set("type", value.Id);
        }

        /// <summary>The dimension's line (unbound, as Revit gives it) or arc.</summary>
        public Curve Curve
        {
            get
            {
                var curve = Curve.FromX(X.Elements().First(x => x.Name == "Line" || x.Name == "Arc"));
                return curve is Line line ? Line.CreateUnbound(line.GetEndPoint(0), line.Direction) : curve;
            }
        }

        /// <summary>The segments between neighbouring references along a linear dimension's line, in
        /// order along it; empty, as in Revit, for a dimension of one segment.</summary>
        public DimensionSegmentArray Segments
        {
            get
            {
                var segments = new List<DimensionSegment>();
                if (X.Element("Line") is XElement x)
                {
                    var line = (Line)Curve.FromX(x);
                    var along = X.Elements("Ref").Select(r => Along(line, r)).OrderBy(d => d).ToList();
                    for (int k = 0; along.Count > 2 && k + 1 < along.Count; k++)
                        segments.Add(new DimensionSegment(this, k, along[k + 1] - along[k], line.GetEndPoint(0) + line.Direction * ((along[k] + along[k + 1]) / 2)));
                }
                return new DimensionSegmentArray(segments);
            }
        }

        /// <summary>How far along the line a reference lies: a curve's end, the point its element stands
        /// at, or where its grid, wall, curve or edge crosses the line. The stand-in models no family
        /// geometry: a face of an instance lies at the instance's point.</summary>
        private double Along(Line line, XElement reference)
        {
            var element = Document.GetElement(new ElementId((int)reference.Attribute("id")));
            var edge = reference.Elements().FirstOrDefault(x => x.Name == "Line" || x.Name == "Arc");
            if (edge != null)
            {
                var e = Curve.FromX(edge);
                return (Crossing(line, e.GetEndPoint(0), e.GetEndPoint(1)) - line.GetEndPoint(0)).DotProduct(line.Direction);
            }
            var curve = element is Grid grid ? grid.Curve : (element?.Location as LocationCurve)?.Curve;
            XYZ at = element?.Location is LocationPoint point ? point.Point
                : curve == null ? line.GetEndPoint(0)
                : reference.Attribute("end") != null ? curve.GetEndPoint((int)reference.Attribute("end"))
                : Crossing(line, curve.GetEndPoint(0), curve.GetEndPoint(1));
            return (at - line.GetEndPoint(0)).DotProduct(line.Direction);
        }

        /// <summary>Where the line through a and b crosses the dimension's line in plan; a when they are parallel.</summary>
        private static XYZ Crossing(Line line, XYZ a, XYZ b)
        {
            XYZ o = line.GetEndPoint(0), u = line.Direction, d = b - a;
            double cross = d.X * u.Y - d.Y * u.X;
            return Math.Abs(cross) < 1e-9 ? a : a + d * (((o.X - a.X) * u.Y - (o.Y - a.Y) * u.X) / cross);
        }

        internal static Dimension Add(Document document, string kind, View view, Curve curve, IEnumerable<Reference> references, DimensionType type) =>
            (Dimension)document.Add(new XElement(kind, new XAttribute("view", view.Id), type == null ? null : new XAttribute("type", type.Id), curve.ToX(),
                references.Select(r => new XElement("Ref", new XAttribute("id", r.ElementId), r.EndIndex < 0 ? null : new XAttribute("end", r.EndIndex),
                    r.Face == null ? null : new XAttribute("face", r.Face), r.Geometry?.ToX()))));
    }

    /// <summary>One segment of a dimension: its value and where its text stands (at its middle on the
    /// line until moved; a moved text is kept as a Text child of the dimension).</summary>
    public class DimensionSegment
    {
        private readonly Dimension dimension;
        private readonly int index;
        private readonly XYZ middle;

        internal DimensionSegment(Dimension dimension, int index, double value, XYZ middle)
        {
            this.dimension = dimension;
            this.index = index;
            this.middle = middle;
            Value = value;
        }

        public double? Value { get; }

        /// <summary>The segment's middle on the dimension's line.</summary>
        public XYZ Origin => middle;

        private XElement Moved => dimension.X.Elements("Text").FirstOrDefault(t => (int)t.Attribute("segment") == index);

        public XYZ TextPosition
        {
            get => Moved is XElement moved ? XYZ.Parse((string)moved.Attribute("point")) : middle;
            set
            {
                dimension.Document.CheckModifiable();
                Moved?.Remove();
                dimension.X.Add(new XElement("Text", new XAttribute("segment", index), new XAttribute("point", value.Format())));
            }
        }
    }

    public class DimensionSegmentArray : IEnumerable
    {
        private readonly List<DimensionSegment> segments;

        internal DimensionSegmentArray(List<DimensionSegment> segments) { this.segments = segments; }

        public int Size => segments.Count;

        public IEnumerator GetEnumerator() => segments.GetEnumerator();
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

        public int Size => references.Count;

        public Reference this[int index] => references[index];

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

        /// <summary>A linear dimension of the type.</summary>
        public Dimension NewDimension(View view, Line line, ReferenceArray references, DimensionType dimensionType) =>
            Dimension.Add(document, "Dimension", view, line, references.Cast<Reference>(), dimensionType);

        /// <summary>A detail curve in the view for each curve, in order.</summary>
        public DetailCurveArray NewDetailCurveArray(View view, CurveArray geometryCurveArray) =>
            new DetailCurveArray(geometryCurveArray.List.Select(c => NewDetailCurve(view, c)).ToList());
    }
}
