// Stand-in for Revit's views: the model file gives each its name, level, scale, view type and
// view family type (a ViewFamilyType element, whose viewFamily says FloorPlan or Drafting).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;

namespace Autodesk.Revit.DB
{
    public enum ViewType { FloorPlan, DraftingView, CeilingPlan, EngineeringPlan, Section, ThreeD }

    /// <summary>Revit's numbering where the add-in casts one: StructuralPlan is 120.</summary>
    public enum ViewFamily { FloorPlan, Drafting, StructuralPlan = 120, CeilingPlan }

    /// <summary>A type of view; new views are made of one.</summary>
    public class ViewFamilyType : ElementType
    {
        public ViewFamily ViewFamily => (ViewFamily)Enum.Parse(typeof(ViewFamily), (string)X.Attribute("viewFamily"));
    }

    /// <summary>A view; the model file gives its view type, and directions other than plan ones.</summary>
    public class View : Element
    {
        public ViewType ViewType => (ViewType)Enum.Parse(typeof(ViewType), (string)X.Attribute("viewType"));

        public XYZ RightDirection => Direction("right", XYZ.BasisX);
        public XYZ UpDirection => Direction("up", XYZ.BasisY);
        public XYZ ViewDirection => Direction("viewDirection", XYZ.BasisZ);

        private XYZ Direction(string attribute, XYZ plan) => X.Attribute(attribute) == null ? plan : GetPoint(attribute);

        /// <summary>The origin the model file gives the view; else a plan's is on its level, at (0,0).</summary>
        public XYZ Origin => X.Attribute("origin") != null ? GetPoint("origin") : new XYZ(0, 0, GenLevel?.Elevation ?? 0);

        /// <summary>A view template is a view the model file marks template="true".</summary>
        public bool IsTemplate => (bool?)X.Attribute("template") ?? false;

        internal override string CategoryName => base.CategoryName ?? BuiltInCategory.OST_Views.ToString();

        /// <summary>A plan's level parameter is its level's name (Revit computes it).</summary>
        public override Parameter get_Parameter(BuiltInParameter parameterId) =>
            parameterId == BuiltInParameter.PLAN_VIEW_LEVEL ? new Parameter(this, parameterId.ToString(), StorageType.String, () => GenLevel?.Name)
            : base.get_Parameter(parameterId);

        /// <summary>The level a plan view is generated from; null for other views.</summary>
        public Level GenLevel => Document.GetElement(GetId("level")) as Level;

        /// <summary>The view's scale, 1:Scale; Revit takes 1 to 24000.</summary>
        public int Scale
        {
            get => (int?)X.Attribute("scale") ?? 100;
            set
            {
                if (value < 1 || value > 24000) throw new Exceptions.ArgumentException("The scale must be between 1 and 24000.");
                Set("scale", value);
            }
        }

        /// <summary>A new view of the type, named as Revit does: the first name nthName(0, 1, ...) gives
        /// that no view has (nthName gives null for a number it does not use).</summary>
        internal static View Add(Document document, string tag, Func<int, string> nthName, ViewFamilyType type, params XAttribute[] more)
        {
            var used = new HashSet<string>(document.Elements.OfType<View>().Select(v => v.Name));
            string name = Enumerable.Range(0, used.Count + 2).Select(nthName).First(n => n != null && !used.Contains(n));
            return (View)document.Add(new XElement(tag, new XAttribute("name", name), new XAttribute("type", type.Id), more));
        }

        internal static ViewFamilyType TypeOf(Document document, ElementId typeId, params ViewFamily[] families) =>
            document.GetElement(typeId) is ViewFamilyType type && families.Contains(type.ViewFamily) ? type
                : throw new Exceptions.ArgumentException("The id is not a " + string.Join(" or ", families) + " view family type.");
    }

    /// <summary>The planes of a plan view's range.</summary>
    public enum PlanViewPlane { TopClipPlane, CutPlane, BottomClipPlane, UnderlayBottom, ViewDepthPlane }

    /// <summary>A plan view's range: each plane's offset above the view's level, in feet.</summary>
    public class PlanViewRange
    {
        internal readonly Dictionary<PlanViewPlane, double> Offsets;

        internal PlanViewRange(Dictionary<PlanViewPlane, double> offsets) { Offsets = offsets; }

        public void SetOffset(PlanViewPlane plane, double offset) => Offsets[plane] = offset;
    }

    public class ViewPlan : View
    {
        /// <summary>A plan of the level, of a floor, structural or ceiling plan view family type, named after the level.</summary>
        public static ViewPlan Create(Document document, ElementId viewFamilyTypeId, ElementId levelId)
        {
            var type = TypeOf(document, viewFamilyTypeId, ViewFamily.FloorPlan, ViewFamily.StructuralPlan, ViewFamily.CeilingPlan);
            if (!(document.GetElement(levelId) is Level level)) throw new Exceptions.ArgumentException("levelId is not a level.");
            var viewType = type.ViewFamily == ViewFamily.StructuralPlan ? ViewType.EngineeringPlan : type.ViewFamily == ViewFamily.CeilingPlan ? ViewType.CeilingPlan : ViewType.FloorPlan;
            return (ViewPlan)Add(document, "ViewPlan", n => n == 0 ? level.Name : level.Name + "(" + n + ")", type, new XAttribute("viewType", viewType), new XAttribute("level", levelId));
        }

        /// <summary>The view's range as the model file keeps it (a ViewRange child with one attribute a
        /// plane); else Revit's default: top 7.5 ft, cut plane 4 ft, bottom, view depth and underlay 0.</summary>
        public PlanViewRange GetViewRange()
        {
            var kept = X.Element("ViewRange");
            return new PlanViewRange(((PlanViewPlane[])Enum.GetValues(typeof(PlanViewPlane))).ToDictionary(p => p, p =>
                (double?)kept?.Attribute(p.ToString()) ?? (p == PlanViewPlane.TopClipPlane ? 7.5 : p == PlanViewPlane.CutPlane ? 4 : 0)));
        }

        /// <summary>Sets the range; as in Revit, refused unless top ≥ cut plane ≥ bottom ≥ view depth.</summary>
        public void SetViewRange(PlanViewRange newViewRange)
        {
            var o = newViewRange.Offsets;
            if (o[PlanViewPlane.TopClipPlane] < o[PlanViewPlane.CutPlane] || o[PlanViewPlane.CutPlane] < o[PlanViewPlane.BottomClipPlane]
                || o[PlanViewPlane.BottomClipPlane] < o[PlanViewPlane.ViewDepthPlane])
                throw new Exceptions.ArgumentException("The view range is invalid: its planes are out of order.");
            Document.CheckModifiable();
            X.Elements("ViewRange").Remove();
            X.Add(new XElement("ViewRange", o.Select(p => new XAttribute(p.Key.ToString(), p.Value.ToString("R", CultureInfo.InvariantCulture)))));
        }
    }

    public class ViewDrafting : View
    {
        /// <summary>A drafting view of a Drafting view family type, named after the type.</summary>
        public static ViewDrafting Create(Document document, ElementId viewFamilyTypeId)
        {
            var type = TypeOf(document, viewFamilyTypeId, ViewFamily.Drafting);
            return (ViewDrafting)Add(document, "ViewDrafting", n => n == 0 ? null : type.Name + " " + n, type, new XAttribute("viewType", ViewType.DraftingView));
        }
    }
}
