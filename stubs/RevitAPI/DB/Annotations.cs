// Stand-in for Revit's view-specific annotation elements: detail lines with their line style
// (a GraphicsStyle element) and revision clouds.
using System.Linq;
using System.Xml.Linq;

namespace Autodesk.Revit.DB
{
    /// <summary>A revision cloud drawn in a view; the add-in tags its own through the cloud's comments.</summary>
    public class RevisionCloud : Element { }

    /// <summary>A line style.</summary>
    public class GraphicsStyle : Element { }

    public class CurveElement : Element
    {
        public Curve GeometryCurve
        {
            get
            {
                var curve = Curve.FromX(X.Elements().First(x => x.Name != "P"));
                curve.Owner = this;
                return curve;
            }
        }

        public Element LineStyle => Document.GetElement(GetId("style"));
    }

    public class DetailCurve : CurveElement { }

    public class DetailLine : DetailCurve { }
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
    }
}
