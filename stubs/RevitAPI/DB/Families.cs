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

    public class FamilyInstance : Element
    {
        public FamilySymbol Symbol => Document.GetElement(GetId("symbol")) as FamilySymbol;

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

        public XYZ Point => element.GetPoint("point");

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
        /// <summary>Rotates an element placed by a point about a vertical axis.</summary>
        public static void RotateElement(Document document, ElementId elementId, Line axis, double angle) =>
            ((LocationPoint)document.GetElement(elementId).Location).Rotate(axis, angle);
    }
}

namespace Autodesk.Revit.Creation
{
    using Autodesk.Revit.DB;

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
