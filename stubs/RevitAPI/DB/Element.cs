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

        public ElementId GetTypeId() => GetId("type");

        /// <summary>Where the element stands: a point, or the curve of a curve element.</summary>
        public Location Location => X.Attribute("point") != null ? new LocationPoint(this)
            : this is CurveElement c ? new LocationCurve(c.GeometryCurve) : null;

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

    /// <summary>A reference to an element, or to one end of an element's curve.</summary>
    public class Reference
    {
        internal readonly int EndIndex;

        public Reference(Element element) : this(element.Id, -1) { }

        internal Reference(ElementId id, int endIndex)
        {
            ElementId = id;
            EndIndex = endIndex;
        }

        public ElementId ElementId { get; }
    }

    public class ElementSet : IEnumerable
    {
        private readonly List<Element> items = new List<Element>();
        public IEnumerator GetEnumerator() => items.GetEnumerator();
    }

    public class Level : Element
    {
        public double Elevation => (double?)X.Attribute("elevation") ?? 0;
    }

    public class WallType : ElementType { }

    public class Wall : Element { }
}
