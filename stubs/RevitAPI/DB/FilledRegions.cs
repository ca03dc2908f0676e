// Stand-in for Revit's filled regions, their types, fill patterns and colours.
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace Autodesk.Revit.DB
{
    /// <summary>
    /// Filled regions are stored as elements that hold their type id, view id and boundary loops in
    /// their state. Their geometry, extent and computed area are all worked out from the loops that
    /// GetBoundaries reads back. Colours are kept as "red,green,blue" text. A fill pattern records
    /// only whether it is solid, and a missing solid attribute counts as not solid.
    /// </summary>
    public class Color
    {
        public Color(byte red, byte green, byte blue) { Red = red; Green = green; Blue = blue; }

        public byte Red { get; }
        public byte Green { get; }
        public byte Blue { get; }

        internal string Format() => Red + "," + Green + "," + Blue;

        internal static Color Parse(string text)
        {
            if (text == null) return null;
            var v = text.Split(',').Select(byte.Parse).ToArray();
            return new Color(v[0], v[1], v[2]);
        }
    }

    public class FillPattern
    {
        internal FillPattern(bool solid) { IsSolidFill = solid; }
        public bool IsSolidFill { get; }
    }

    public class FillPatternElement : Element
    {
        public FillPattern GetFillPattern() => new FillPattern((bool?)X.Attribute("solid") ?? false);
    }

    public class FilledRegionType : ElementType
    {
        public ElementId ForegroundPatternId
        {
            get => GetId("foregroundPattern");
            set => Set("foregroundPattern", value);
        }

        public Color ForegroundPatternColor
        {
            get => Color.Parse((string)X.Attribute("foregroundColor"));
            set => Set("foregroundColor", value.Format());
        }
    }

    public class FilledRegion : Element
    {
        /// <summary>A filled region of the given type in a view, bounded by closed loops.</summary>
        public static FilledRegion Create(Document document, ElementId typeId, ElementId viewId, IList<CurveLoop> boundaries)
        {
            if (!(document.GetElement(typeId) is FilledRegionType)) throw new Exceptions.ArgumentException("typeId is not a filled region type.");
            if (!(document.GetElement(viewId) is View)) throw new Exceptions.ArgumentException("viewId is not a view.");
            if (boundaries.Count == 0 || boundaries.Any(b => b.IsOpen())) throw new Exceptions.ArgumentException("The boundaries are not closed loops.");
            return (FilledRegion)document.Add(new XElement("FilledRegion", new XAttribute("type", typeId), new XAttribute("view", viewId),
                boundaries.Select(b => b.ToX())));
        }

        public IList<CurveLoop> GetBoundaries() => X.Elements("Loop").Select(CurveLoop.FromX).ToList();

        /// <summary>A flat solid in the view's plane: one face bounded by the region's loops.</summary>
        public override GeometryElement get_Geometry(Options options) =>
            new GeometryElement(new[] { Solid.Sheet(this, GetBoundaries(), (Document.GetElement(OwnerViewId) as View)?.ViewDirection ?? XYZ.BasisZ) });

        internal override IEnumerable<XYZ> Extent() => GetBoundaries().SelectMany(loop => loop.SelectMany(c => c.Tessellate()));

        /// <summary>The region's area (Revit computes it): inside its first loop less inside the others.</summary>
        public override Parameter get_Parameter(BuiltInParameter parameterId) =>
            parameterId == BuiltInParameter.HOST_AREA_COMPUTED
                ? new Parameter(this, parameterId.ToString(), StorageType.Double, () => ((PlanarFace)((Solid)get_Geometry(null).First()).Faces.get_Item(0)).Area.ToString("R", System.Globalization.CultureInfo.InvariantCulture))
                : base.get_Parameter(parameterId);
    }
}
