// Stand-in for Revit's FilteredElementCollector and element filters: selects from the document's
// elements, or from those a view shows (the elements it owns and the model elements on its level).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    /// <summary>The categories the add-in uses, with Revit's ids; the model file gives an element's (or a
    /// family's) category by name. Walls, views, detail lines and dimensions have theirs without it.</summary>
    public enum BuiltInCategory
    {
        OST_DetailComponents = -2002000, OST_GenericAnnotation = -2000150, OST_StructuralColumns = -2001330,
        OST_StructuralFraming = -2001320, OST_Walls = -2000011, OST_Lines = -2000051, OST_Views = -2000279, OST_Dimensions = -2000260
    }

    public class FilteredElementCollector : IEnumerable<Element>
    {
        private IEnumerable<Element> selection;

        public FilteredElementCollector(Document document) { selection = document.Elements; }

        public FilteredElementCollector(Document document, ElementId viewId)
        {
            var view = document.GetElement(viewId);
            string level = (string)view.X.Attribute("level");
            selection = document.Elements.Where(e => e.OwnerViewId == viewId
                || (level != null && !(e is View) && !(e is ElementType) && (string)e.X.Attribute("level") == level));
        }

        /// <summary>Elements of the class or a class derived from it.</summary>
        public FilteredElementCollector OfClass(Type type) => Where(type.IsInstanceOfType);

        public FilteredElementCollector OfCategory(BuiltInCategory category) => Where(e => e.CategoryName == category.ToString());

        public FilteredElementCollector WhereElementIsNotElementType() => Where(e => !(e is ElementType));

        public FilteredElementCollector WherePasses(ElementFilter filter) => Where(filter.Passes);

        private FilteredElementCollector Where(Func<Element, bool> test)
        {
            selection = selection.Where(test);
            return this;
        }

        public IList<Element> ToElements() => selection.ToList();

        public ElementId FirstElementId() => selection.FirstOrDefault()?.Id ?? ElementId.InvalidElementId;

        public ICollection<ElementId> ToElementIds() => selection.Select(e => e.Id).ToList();

        public IEnumerator<Element> GetEnumerator() => selection.ToList().GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public abstract class ElementFilter
    {
        internal abstract bool Passes(Element element);
    }

    public class FamilyInstanceFilter : ElementFilter
    {
        private readonly ElementId symbolId;

        public FamilyInstanceFilter(Document document, ElementId familySymbolId) { symbolId = familySymbolId; }

        internal override bool Passes(Element element) => element is FamilyInstance i && i.GetId("symbol") == symbolId;
    }

    /// <summary>Elements of the class or a class derived from it.</summary>
    public class ElementClassFilter : ElementFilter
    {
        private readonly Type type;

        public ElementClassFilter(Type type) { this.type = type; }

        internal override bool Passes(Element element) => type.IsInstanceOfType(element);
    }

    public class ElementCategoryFilter : ElementFilter
    {
        private readonly BuiltInCategory category;

        public ElementCategoryFilter(BuiltInCategory category) { this.category = category; }

        internal override bool Passes(Element element) => element.CategoryName == category.ToString();
    }

    /// <summary>The view-specific elements the view owns.</summary>
    public class ElementOwnerViewFilter : ElementFilter
    {
        private readonly ElementId viewId;

        public ElementOwnerViewFilter(ElementId viewId) { this.viewId = viewId; }

        internal override bool Passes(Element element) => element.OwnerViewId == viewId;
    }

    /// <summary>Elements on the level.</summary>
    public class ElementLevelFilter : ElementFilter
    {
        private readonly ElementId levelId;

        public ElementLevelFilter(ElementId levelId) { this.levelId = levelId; }

        internal override bool Passes(Element element) => element.LevelId == levelId;
    }

    /// <summary>Elements whose bounding box meets the outline.</summary>
    public class BoundingBoxIntersectsFilter : ElementFilter
    {
        private readonly Outline outline;

        public BoundingBoxIntersectsFilter(Outline outline) { this.outline = outline; }

        internal override bool Passes(Element element) =>
            element.get_BoundingBox(null) is BoundingBoxXYZ box && outline.Intersects(new Outline(box.Min, box.Max), 0);
    }

    /// <summary>Other model elements whose solid geometry meets the element's: the stand-in's solids are
    /// the elements' boxes, so their bounding boxes meeting. As in Revit, view-specific elements (a
    /// filled region's sheet) take no part; an instance's box (box="min;max") stands for its family's solid.</summary>
    public class ElementIntersectsElementFilter : ElementFilter
    {
        private readonly Element element;

        public ElementIntersectsElementFilter(Element element) { this.element = element; }

        internal override bool Passes(Element other) =>
            other.Id != element.Id && other.OwnerViewId == ElementId.InvalidElementId
            && (other.get_Geometry(new Options())?.OfType<Solid>().Any() == true || (other is FamilyInstance && other.X.Attribute("box") != null))
            && element.get_BoundingBox(null) is BoundingBoxXYZ a && other.get_BoundingBox(null) is BoundingBoxXYZ b
            && new Outline(a.Min, a.Max).Intersects(new Outline(b.Min, b.Max), 0);
    }

    public class LogicalAndFilter : ElementFilter
    {
        private readonly ElementFilter first, second;

        public LogicalAndFilter(ElementFilter filter1, ElementFilter filter2)
        {
            first = filter1;
            second = filter2;
        }

        internal override bool Passes(Element element) => first.Passes(element) && second.Passes(element);
    }
}
