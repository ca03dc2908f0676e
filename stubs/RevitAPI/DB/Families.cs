// Stand-in for Revit's families: a loaded family holds one symbol of its own name; instances
// keep their symbol, owner view and location point.
using System.Linq;
using System.Xml.Linq;

namespace Autodesk.Revit.DB
{
    public class Family : Element { }

    public class FamilySymbol : ElementType
    {
        public Family Family => Document.GetElement(GetId("family")) as Family;

        public string FamilyName => Family?.Name ?? "";

        public bool IsActive => (bool?)X.Attribute("active") ?? false;

        public void Activate() => Set("active", true);

        internal override bool AnswersEveryParameter => true;
    }

    public class FamilyInstance : Element
    {
        public FamilySymbol Symbol => Document.GetElement(GetId("symbol")) as FamilySymbol;

        internal override bool AnswersEveryParameter => true;
    }

    public class Location { }

    public class LocationPoint : Location
    {
        internal LocationPoint(XYZ point) { Point = point; }
        public XYZ Point { get; }
    }
}

namespace Autodesk.Revit.Creation
{
    using Autodesk.Revit.DB;

    /// <summary>Stand-in for Revit's creation document (Document.Create).</summary>
    public class Document
    {
        private readonly DB.Document document;

        internal Document(DB.Document document) { this.document = document; }

        /// <summary>A view-specific instance of the symbol at the point, owned by the view.</summary>
        public FamilyInstance NewFamilyInstance(XYZ origin, FamilySymbol symbol, View specView) =>
            (FamilyInstance)document.Add(new XElement("FamilyInstance", new XAttribute("name", symbol.Name),
                new XAttribute("symbol", symbol.Id), new XAttribute("view", specView.Id), new XAttribute("point", origin.Format())));
    }
}
