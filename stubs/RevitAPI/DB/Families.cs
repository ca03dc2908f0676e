// Stand-in for Revit's families: a loaded family holds one symbol of its own name; instances
// keep their symbol, owner view and location point (or line). A Family element of the model file
// may declare the parameters its family file defines, <Param n="name" t="StorageType" v="default"/>
// (v optional), and its category (category="OST_GenericAnnotation", ...).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace Autodesk.Revit.DB
{
    public class Family : Element
    {
        /// <summary>The declared parameters as a new instance holds them: typed, with their default
        /// value (else 0, "" or the invalid id).</summary>
        internal IEnumerable<XElement> NewInstanceParameters() => X.Elements("Param").Select(p => new XElement("P", p.Attribute("n"), p.Attribute("t"),
            new XAttribute("v", (string)p.Attribute("v") ?? ((string)p.Attribute("t") == "String" ? "" : (string)p.Attribute("t") == "ElementId" ? "-1" : "0"))));
    }

    public class FamilySymbol : ElementType
    {
        public Family Family => Document.GetElement(GetId("family")) as Family;

        public bool IsActive => (bool?)X.Attribute("active") ?? false;

        public void Activate() => Set("active", true);

        internal override bool AnswersEveryParameter => true;
    }

    /// <summary>An element placed by a transform: where it stands and which way it turns.</summary>
    public abstract class Instance : Element
    {
        /// <summary>The placement: origin at the location point (or the line's start), X turned by the
        /// rotation (or along the line), Z up.</summary>
        public Transform GetTransform()
        {
            if (Location is LocationPoint point)
            {
                var turn = Transform.CreateRotation(XYZ.BasisZ, point.Rotation);
                turn.Origin = point.Point;
                return turn;
            }
            if (Location is LocationCurve curve && curve.Curve is Line line)
            {
                var x = line.Direction;
                return new Transform(Transform.Identity) { BasisX = x, BasisY = XYZ.BasisZ.CrossProduct(x).Normalize(), BasisZ = XYZ.BasisZ, Origin = line.GetEndPoint(0) };
            }
            return Transform.Identity;
        }

        /// <summary>The placement including the family's own offset, which the stand-in does not model.</summary>
        public Transform GetTotalTransform() => GetTransform();
    }

    public class FamilyInstance : Instance
    {
        public FamilySymbol Symbol => Document.GetElement(GetId("symbol")) as FamilySymbol;

        /// <summary>The structuralType attribute, else what the category makes it: a column, a beam, or nothing structural.</summary>
        public Structure.StructuralType StructuralType =>
            X.Attribute("structuralType") is XAttribute type ? (Structure.StructuralType)Enum.Parse(typeof(Structure.StructuralType), (string)type)
            : CategoryName == BuiltInCategory.OST_StructuralColumns.ToString() ? Structure.StructuralType.Column
            : CategoryName == BuiltInCategory.OST_StructuralFraming.ToString() ? Structure.StructuralType.Beam : Structure.StructuralType.NonStructural;

        /// <summary>An instance of its symbol's geometry, placed by the instance's transform: the
        /// stand-in models no family geometry, so the symbol's is the lines its Family element of the
        /// model file declares (<Line s="" e=""/>, standing for the family file's), else empty.</summary>
        public override GeometryElement get_Geometry(Options options) =>
            new GeometryElement(new[] { new GeometryInstance(new GeometryElement(Symbol?.Family?.X.Elements("Line").Select(Curve.FromX).Cast<GeometryObject>()
                ?? Enumerable.Empty<GeometryObject>()), GetTransform()) });

        /// <summary>The instance's level parameter is its level.</summary>
        public override Parameter get_Parameter(BuiltInParameter parameterId) =>
            parameterId == BuiltInParameter.FAMILY_LEVEL_PARAM ? new Parameter(this, parameterId.ToString(), "level", StorageType.ElementId) : base.get_Parameter(parameterId);

        /// <summary>An instance goes by its symbol's name.</summary>
        public override string Name
        {
            get => Symbol?.Name ?? "";
            set => throw new Exceptions.InvalidOperationException("An instance is named by its symbol.");
        }

        internal override bool AnswersEveryParameter => true;

        internal override string CategoryName => base.CategoryName ?? Symbol?.Family?.CategoryName;

        /// <summary>The state of a new instance of the symbol placed in the view: an AnnotationSymbol for
        /// a generic annotation family, with the parameters its family declares.</summary>
        internal static XElement New(FamilySymbol symbol, View view, object placement) =>
            new XElement(symbol.Family?.CategoryName == BuiltInCategory.OST_GenericAnnotation.ToString() ? "AnnotationSymbol" : "FamilyInstance",
                new XAttribute("symbol", symbol.Id), new XAttribute("view", view.Id), placement, symbol.Family?.NewInstanceParameters());
    }

    /// <summary>An instance of a generic annotation family, with the leaders drawn from it.</summary>
    public class AnnotationSymbol : FamilyInstance
    {
        /// <summary>Adds a leader: the stand-in starts its end at the symbol's insertion point.</summary>
        public void addLeader()
        {
            Document.CheckModifiable();
            X.Add(new XElement("Leader", new XAttribute("end", GetPoint("point").Format())));
        }

        public IList<Leader> GetLeaders() => X.Elements("Leader").Select(x => new Leader(this, x)).ToList();
    }

    /// <summary>A leader of an annotation symbol: a Leader child of the symbol's state.</summary>
    public class Leader
    {
        private readonly Element owner;
        private readonly XElement x;

        internal Leader(Element owner, XElement x)
        {
            this.owner = owner;
            this.x = x;
        }

        public XYZ End
        {
            get => XYZ.Parse((string)x.Attribute("end"));
            set
            {
                owner.Document.CheckModifiable();
                x.SetAttributeValue("end", value.Format());
            }
        }
    }

    public class Location
    {
        /// <summary>Turns the element about the axis: the stand-in turns elements placed by a point.</summary>
        public virtual bool Rotate(Line axis, double angle) =>
            throw new Exceptions.InvalidOperationException("The stand-in rotates elements placed by a point only.");
    }

    public class LocationCurve : Location
    {
        internal LocationCurve(Curve curve) { Curve = curve; }

        public Curve Curve { get; }
    }

    /// <summary>An element's insertion point and its rotation about the Z axis, in radians.</summary>
    public class LocationPoint : Location
    {
        private readonly Element element;

        internal LocationPoint(Element element) { this.element = element; }

        /// <summary>The insertion point; setting it moves the element there.</summary>
        public XYZ Point
        {
            get => element.GetPoint("point");
            set => element.Set("point", value);
        }

        public double Rotation => (double?)element.X.Attribute("rotation") ?? 0;

        /// <summary>Rotates the element about a vertical axis: the point turns about the axis and the
        /// rotation grows by the angle (counter-clockwise seen from above for an axis pointing up).</summary>
        public override bool Rotate(Line axis, double angle)
        {
            XYZ origin = axis.GetEndPoint(0), end = axis.GetEndPoint(1);
            if (Math.Abs(origin.X - end.X) > Curve.VertexTolerance || Math.Abs(origin.Y - end.Y) > Curve.VertexTolerance)
                throw new Exceptions.ArgumentException("The stand-in rotates about vertical axes only.");
            if (end.Z < origin.Z) angle = -angle;
            XYZ turned = Transform.CreateRotationAtPoint(XYZ.BasisZ, angle, origin).OfVector(Point - origin);
            element.Set("point", new XYZ(origin.X + turned.X, origin.Y + turned.Y, Point.Z));
            element.Set("rotation", Rotation + angle);
            return true;
        }
    }
}

namespace Autodesk.Revit.DB
{
    public static class ElementTransformUtils
    {
        /// <summary>Moves the element by the vector: every point of its state (its point, its curves'
        /// ends and middles, its leaders' ends, its moved texts, its box).</summary>
        public static void MoveElement(Document document, ElementId elementId, XYZ translation)
        {
            var element = document.GetElement(elementId) ?? throw new Exceptions.ArgumentException("No element " + elementId + ".");
            document.CheckModifiable();
            foreach (var x in element.X.DescendantsAndSelf())
                foreach (var a in x.Attributes().Where(a => Points.Contains(a.Name.LocalName)).ToList())
                    a.Value = string.Join(";", a.Value.Split(';').Select(p => (XYZ.Parse(p) + translation).Format()));
        }

        private static readonly string[] Points = { "point", "s", "e", "m", "end", "box", "min", "max" };

        public static void MoveElements(Document document, ICollection<ElementId> elementsToMove, XYZ translation)
        {
            foreach (var id in elementsToMove) MoveElement(document, id, translation);
        }

        /// <summary>Rotates an element placed by a point about a vertical axis.</summary>
        public static void RotateElement(Document document, ElementId elementId, Line axis, double angle) =>
            ((LocationPoint)document.GetElement(elementId).Location).Rotate(axis, angle);
    }
}

namespace Autodesk.Revit.DB
{
    public enum ParameterType { Length, Number, Integer, Text, YesNo, Angle }

    public enum BuiltInParameterGroup { PG_GENERAL }

    /// <summary>A parameter a family document defines (kept in memory: the stand-in edits no family files).</summary>
    public class FamilyParameter
    {
        internal FamilyParameter(string name, ParameterType type, bool isInstance)
        {
            Definition = new Definition(name);
            Type = type;
            IsInstance = isInstance;
        }

        public Definition Definition { get; }
        internal bool IsInstance { get; }
        internal ParameterType Type { get; }
        public StorageType StorageType => Type == ParameterType.Text ? StorageType.String
            : Type == ParameterType.Integer || Type == ParameterType.YesNo ? StorageType.Integer : StorageType.Double;
    }

    /// <summary>The parameters of a family document.</summary>
    public class FamilyManager
    {
        private readonly Document document;
        private readonly List<FamilyParameter> parameters = new List<FamilyParameter>();

        internal FamilyManager(Document document) { this.document = document; }

        public FamilyParameter get_Parameter(string name) => parameters.FirstOrDefault(p => p.Definition.Name == name);

        /// <summary>A new parameter; Revit refuses a name already used.</summary>
        public FamilyParameter AddParameter(string parameterName, BuiltInParameterGroup parameterGroup, ParameterType parameterType, bool isInstance)
        {
            document.CheckModifiable();
            if (string.IsNullOrEmpty(parameterName) || get_Parameter(parameterName) != null)
                throw new Exceptions.ArgumentException("The parameter name " + parameterName + " is already in use.");
            var parameter = new FamilyParameter(parameterName, parameterType, isInstance);
            parameters.Add(parameter);
            return parameter;
        }
    }
}

namespace Autodesk.Revit.Creation
{
    using Autodesk.Revit.DB;

    /// <summary>The creation calls of a family document (Document.FamilyCreate): those of any document.</summary>
    public class FamilyItemFactory : Document
    {
        internal FamilyItemFactory(DB.Document document) : base(document) { }
    }

    /// <summary>Stand-in for Revit's creation document (Document.Create).</summary>
    public partial class Document
    {
        private readonly DB.Document document;

        internal Document(DB.Document document) { this.document = document; }

        /// <summary>A view-specific instance of the symbol at the point, owned by the view.</summary>
        public FamilyInstance NewFamilyInstance(XYZ origin, FamilySymbol symbol, View specView) =>
            (FamilyInstance)document.Add(FamilyInstance.New(symbol, specView, new XAttribute("point", origin.Format())));

        /// <summary>A view-specific instance of a line-based (detail) symbol along the line, owned by the view.</summary>
        public FamilyInstance NewFamilyInstance(Line line, FamilySymbol symbol, View specView) =>
            (FamilyInstance)document.Add(FamilyInstance.New(symbol, specView, line.ToX()));
    }
}
