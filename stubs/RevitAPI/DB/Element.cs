// Stand-in for Revit's element model (Autodesk.Revit.DB): ids, elements and element types.
// An element's whole state is one XML element of the model file (tag = class name), so saving,
// loading and a transaction's rollback all work on the same data.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;

namespace Autodesk.Revit.DB
{
    public class ElementId : IEquatable<ElementId>, IComparable<ElementId>
    {
        public static readonly ElementId InvalidElementId = new ElementId(-1);

        public ElementId(int id) { IntegerValue = id; }

        public int IntegerValue { get; }

        public bool Equals(ElementId other) => !(other is null) && other.IntegerValue == IntegerValue;
        public override bool Equals(object obj) => Equals(obj as ElementId);
        public override int GetHashCode() => IntegerValue;
        public int CompareTo(ElementId other) => IntegerValue.CompareTo(other.IntegerValue);
        public override string ToString() => IntegerValue.ToString(CultureInfo.InvariantCulture);
        public static bool operator ==(ElementId a, ElementId b) => a is null ? b is null : a.Equals(b);
        public static bool operator !=(ElementId a, ElementId b) => !(a == b);
    }

    public class Element
    {
        /// <summary>The element's state: what the model file holds for it.</summary>
        internal XElement X;

        public Document Document { get; internal set; }

        public ElementId Id => new ElementId((int)X.Attribute("id"));

        public virtual string Name
        {
            get => (string)X.Attribute("name") ?? "";
            set => Set("name", value);
        }

        public ElementId OwnerViewId => GetId("view");

        /// <summary>The level the element stands on (its base level); invalid for elements on none.</summary>
        public ElementId LevelId => GetId("level");

        /// <summary>The element's type; a family instance's is its symbol.</summary>
        public ElementId GetTypeId() => GetId(this is FamilyInstance && X.Attribute("type") == null ? "symbol" : "type");

        /// <summary>Where the element stands: a point; or a curve: a curve element's, a wall's (its
        /// ends s and e), a line-based instance's.</summary>
        public Location Location => X.Attribute("point") != null ? new LocationPoint(this)
            : this is CurveElement c ? new LocationCurve(c.GeometryCurve)
            : this is Wall ? new LocationCurve(Line.CreateBound(GetPoint("s"), GetPoint("e")))
            : this is FamilyInstance && X.Element("Line") is XElement line ? new LocationCurve(Curve.FromX(line)) : null;

        /// <summary>Gives the element another type: an element type of the document, of the same
        /// class as the type it has (if any).</summary>
        public ElementId ChangeTypeId(ElementId typeId)
        {
            var type = Document.GetElement(typeId) as ElementType;
            var current = Document.GetElement(GetTypeId());
            if (type == null || (current != null && current.GetType() != type.GetType()))
                throw new Exceptions.ArgumentException("typeId " + typeId + " is not a valid type for this element.");
            Set("type", typeId);
            return Id;
        }

        /// <summary>Family instances and symbols answer every parameter name; other elements those they hold.</summary>
        internal virtual bool AnswersEveryParameter => false;

        public Parameter LookupParameter(string name) =>
            AnswersEveryParameter || X.Elements("P").Any(p => (string)p.Attribute("n") == name) ? new Parameter(this, name) : null;

        public IList<Parameter> GetParameters(string name) =>
            LookupParameter(name) is Parameter p ? new List<Parameter> { p } : new List<Parameter>();

        /// <summary>The parameters the element holds.</summary>
        public ParameterSet Parameters => new ParameterSet(X.Elements("P").Select(p => new Parameter(this, (string)p.Attribute("n"))));

        /// <summary>The parameters in the order they were given.</summary>
        public IList<Parameter> GetOrderedParameters() => Parameters.Cast<Parameter>().ToList();

        /// <summary>The built-in parameters the add-in uses are answered by every element.</summary>
        public virtual Parameter get_Parameter(BuiltInParameter parameterId) => new Parameter(this, parameterId.ToString());

        /// <summary>A stable name of the element: "uid-" and its id.</summary>
        public string UniqueId => "uid-" + Id;

        /// <summary>The element's category: its own, or for an instance its family's.</summary>
        internal virtual string CategoryName => (string)X.Attribute("category");

        public Category Category => CategoryName == null ? null : Category.Named(Document, CategoryName);

        /// <summary>False once the element has left its document (deleted, or undone by a rollback).</summary>
        public bool IsValidObject => Document?.GetElement(Id) == this;

        /// <summary>The element's geometry; null for an element with none (see Solids.cs).</summary>
        public virtual GeometryElement get_Geometry(Options options) => null;

        /// <summary>The box around the element (see Extent); null for an element with no extent, or
        /// for a view-specific element asked about another view.</summary>
        public BoundingBoxXYZ get_BoundingBox(View view) =>
            view != null && OwnerViewId != ElementId.InvalidElementId && OwnerViewId != view.Id ? null : BoundingBoxXYZ.Around(Extent());

        /// <summary>The points the element spans: a box the model file gives it (box="min;max", standing
        /// for family geometry the stand-in does not model), else its location's point or curve.</summary>
        internal virtual IEnumerable<XYZ> Extent() =>
            X.Attribute("box") is XAttribute box ? ((string)box).Split(';').Select(XYZ.Parse)
            : Location is LocationPoint p ? new[] { p.Point }
            : Location is LocationCurve c ? c.Curve.Tessellate() : Enumerable.Empty<XYZ>();

        internal ElementId GetId(string attribute)
        {
            var a = X.Attribute(attribute);
            return a == null ? ElementId.InvalidElementId : new ElementId((int)a);
        }

        /// <summary>Changes the element's state; like Revit, only inside an open transaction.</summary>
        internal void Set(string attribute, object value)
        {
            Document?.CheckModifiable();
            X.SetAttributeValue(attribute, value is XYZ p ? p.Format() : value is ElementId id ? id.ToString() : value);
        }

        internal XYZ GetPoint(string attribute) => XYZ.Parse((string)X.Attribute(attribute));
    }

    public class ElementType : Element
    {
        public string FamilyName => this is FamilySymbol symbol ? symbol.Family?.Name ?? "" : (string)X.Attribute("familyName") ?? "";

        public bool CanBeCopied => (bool?)X.Attribute("canBeCopied") ?? true;

        /// <summary>A copy of this type under a new name; Revit refuses a name already used by a type of the same class.</summary>
        public ElementType Duplicate(string name)
        {
            if (string.IsNullOrEmpty(name) || Document.Elements.Any(e => e.GetType() == GetType() && e.Name == name))
                throw new Exceptions.ArgumentException("The name " + name + " is already in use.");
            var copy = new XElement(X);
            copy.SetAttributeValue("name", name);
            copy.SetAttributeValue("canBeCopied", null);
            return (ElementType)Document.Add(copy);
        }
    }

    /// <summary>A reference to an element, to one end of an element's curve, or to a face of an element.</summary>
    public class Reference
    {
        internal readonly int EndIndex;
        /// <summary>A face: the stable representation's part after the element's UniqueId; else null.</summary>
        internal readonly string Face;

        public Reference(Element element) : this(element.Id, -1) { }

        internal Reference(ElementId id, int endIndex, string face = null, Curve geometry = null)
        {
            ElementId = id;
            EndIndex = endIndex;
            Face = face;
            Geometry = geometry;
        }

        /// <summary>For a reference to an edge, the edge's curve: where a dimension measures it.</summary>
        internal readonly Curve Geometry;

        public ElementId ElementId { get; }

        /// <summary>The point picked on the element, for a pick of a point on an element; else null.</summary>
        public XYZ GlobalPoint { get; internal set; }

        /// <summary>A face of the element, as a face pick gives it. The stand-in's elements carry no
        /// solid geometry: a picked face stands for the element's first face (0), for an instance
        /// within its symbol's geometry, as Revit writes it: "ins:0:INSTANCE:sym:0:SURFACE".</summary>
        internal static Reference FaceOf(Element element) =>
            new Reference(element.Id, -1, element is FamilyInstance i && i.Symbol != null ? "0:INSTANCE:" + i.Symbol.UniqueId + ":0:SURFACE" : "0:SURFACE");

        /// <summary>The element's UniqueId, followed for a curve end by ":end:LINEAR" and for a face by
        /// ":" and the face's path; ParseFromStableRepresentation reads it back.</summary>
        public string ConvertToStableRepresentation(Document document) =>
            (document.GetElement(ElementId) ?? throw new Exceptions.ArgumentException("The reference's element is not in the document.")).UniqueId
            + (EndIndex >= 0 ? ":" + EndIndex + ":LINEAR" : Face == null ? "" : ":" + Face);

        /// <summary>The reference a stable representation names; throws when its first field is not
        /// the UniqueId of an element of the document.</summary>
        public static Reference ParseFromStableRepresentation(Document document, string representation)
        {
            var fields = (representation ?? "").Split(new[] { ':' }, 2);
            var element = document.GetElement(fields[0]);
            if (element == null || (fields.Length == 2 && fields[1] == ""))
                throw new Exceptions.ArgumentException("Invalid stable representation: " + representation);
            if (fields.Length == 1) return new Reference(element);
            return fields[1] == "0:LINEAR" || fields[1] == "1:LINEAR" ? new Reference(element.Id, fields[1][0] - '0') : new Reference(element.Id, -1, fields[1]);
        }
    }

    public class ElementSet : IEnumerable
    {
        private readonly List<Element> items = new List<Element>();
        public IEnumerator GetEnumerator() => items.GetEnumerator();
    }

    public class Level : Element
    {
        public double Elevation => (double?)X.Attribute("elevation") ?? 0;

        /// <summary>A new level at the elevation (feet), named as Revit does: "Level n", the first n free.</summary>
        public static Level Create(Document document, double elevation)
        {
            var used = new HashSet<string>(document.Elements.OfType<Level>().Select(l => l.Name));
            string name = Enumerable.Range(1, used.Count + 1).Select(n => "Level " + n).First(n => !used.Contains(n));
            return (Level)document.Add(new XElement("Level", new XAttribute("name", name),
                new XAttribute("elevation", elevation.ToString("R", CultureInfo.InvariantCulture))));
        }
    }

    /// <summary>A wall type; the model file gives its width.</summary>
    public class WallType : ElementType
    {
        public double Width => (double?)X.Attribute("width") ?? 0;

        /// <summary>The type's width parameter is its width attribute.</summary>
        public override Parameter get_Parameter(BuiltInParameter parameterId) =>
            parameterId == BuiltInParameter.WALL_ATTR_WIDTH_PARAM ? new Parameter(this, parameterId.ToString(), "width") : base.get_Parameter(parameterId);
    }

    /// <summary>A wall from its start s to its end e on its level, as high as its height; its type
    /// gives its width. Its structural usage is its structuralUsage attribute (Revit's default NonBearing).</summary>
    public class Wall : Element
    {
        public double Width => WallType?.Width ?? 0;

        public WallType WallType => Document.GetElement(GetTypeId()) as WallType;

        /// <summary>As in Revit, a wall's name is its wall type's.</summary>
        public override string Name => WallType?.Name ?? base.Name;

        public Structure.StructuralWallUsage StructuralUsage =>
            X.Attribute("structuralUsage") is XAttribute usage ? (Structure.StructuralWallUsage)Enum.Parse(typeof(Structure.StructuralWallUsage), (string)usage) : Structure.StructuralWallUsage.NonBearing;

        internal override string CategoryName => base.CategoryName ?? BuiltInCategory.OST_Walls.ToString();

        /// <summary>The wall's unconnected height is its height attribute; its base constraint its level.</summary>
        public override Parameter get_Parameter(BuiltInParameter parameterId) =>
            parameterId == BuiltInParameter.WALL_USER_HEIGHT_PARAM ? new Parameter(this, parameterId.ToString(), "height")
            : parameterId == BuiltInParameter.WALL_BASE_CONSTRAINT ? new Parameter(this, parameterId.ToString(), "level", StorageType.ElementId)
            : base.get_Parameter(parameterId);

        /// <summary>A box on the wall's line, as wide as the wall and as high as its height (a flat
        /// footprint for a wall of no height); null for a wall too short or of no width.</summary>
        public override GeometryElement get_Geometry(Options options) => Solid() is Solid solid ? new GeometryElement(new[] { solid }) : null;

        internal override IEnumerable<XYZ> Extent() => Solid() is Solid solid
            ? solid.Edges.Cast<Edge>().SelectMany(e => e.AsCurve().Tessellate()) : base.Extent();

        private Solid Solid()
        {
            XYZ s = GetPoint("s"), e = GetPoint("e");
            double height = (double?)X.Attribute("height") ?? 0;
            if (Width < Curve.ShortCurveTolerance || s.DistanceTo(e) < Curve.ShortCurveTolerance) return null;
            var side = XYZ.BasisZ.CrossProduct(e - s).Normalize() * (Width / 2);
            var footprint = new[] { s - side, e - side, e + side, s + side };
            return height < Curve.ShortCurveTolerance
                ? DB.Solid.Sheet(this, new[] { CurveLoop.Create(Enumerable.Range(0, 4).Select(i => (Curve)Line.CreateBound(footprint[i], footprint[(i + 1) % 4])).ToList()) }, XYZ.BasisZ)
                : DB.Solid.Box(this, footprint, height);
        }
    }

    /// <summary>An opening cut in its host (a wall); the model file gives its host and its
    /// rectangle's corners min and max.</summary>
    public class Opening : Element
    {
        public Element Host => Document.GetElement(GetId("host"));

        /// <summary>The rectangle's two opposite corners; none for an opening the model gives no rectangle.</summary>
        public IList<XYZ> BoundaryRect => X.Attribute("min") != null && X.Attribute("max") != null ? new List<XYZ> { GetPoint("min"), GetPoint("max") } : new List<XYZ>();

        internal override IEnumerable<XYZ> Extent() => BoundaryRect.Count > 0 ? BoundaryRect : base.Extent();
    }

    /// <summary>A grid line; the model file gives its name and its ends s and e.</summary>
    public class Grid : Element
    {
        public Curve Curve => Line.CreateBound(GetPoint("s"), GetPoint("e"));

        internal override IEnumerable<XYZ> Extent() => Curve.Tessellate();
    }
}
