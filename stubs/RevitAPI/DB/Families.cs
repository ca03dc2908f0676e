// Stand-in for Revit's families: a loaded family holds one symbol of its own name; instances
// keep their symbol, owner view and location point.
using System;
using System.Linq;
using System.Xml.Linq;

namespace Autodesk.Revit.DB
{
    public class Family : Element { }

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
    }

    public class Location { }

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
        public bool Rotate(Line axis, double angle)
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
            (FamilyInstance)document.Add(new XElement("FamilyInstance",
                new XAttribute("symbol", symbol.Id), new XAttribute("view", specView.Id), new XAttribute("point", origin.Format())));
    }
}
