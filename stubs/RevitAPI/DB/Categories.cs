// Stand-in for Revit's categories (Document.Settings.Categories): the built-in categories the add-in
// uses, and the line styles, subcategories of Lines. A line style is a GraphicsStyle element of the
// model (its name, and its color "r,g,b", weight and linePattern attributes), standing for both the
// subcategory and its projection style.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace Autodesk.Revit.DB
{
    public enum GraphicsStyleType { Projection, Cut }

    public class Category
    {
        private readonly Document document;
        /// <summary>For a line style: its GraphicsStyle element; null for a built-in category.</summary>
        private readonly GraphicsStyle style;
        private readonly string name;

        private Category(Document document, string name, GraphicsStyle style)
        {
            this.document = document;
            this.name = name;
            this.style = style;
        }

        /// <summary>The category an element's category attribute names: a built-in category by its
        /// OST_ name, else a category of that name.</summary>
        internal static Category Named(Document document, string name) => new Category(document, name, null);

        internal static Category Of(GraphicsStyle style) => new Category(style.Document, null, style);

        /// <summary>A built-in category's id is Revit's; a line style's its style's; other names have none.</summary>
        public ElementId Id => style != null ? style.Id
            : Enum.TryParse(name, out BuiltInCategory builtIn) ? new ElementId((int)builtIn) : ElementId.InvalidElementId;

        /// <summary>A line style's name; a built-in category's is its OST_ name without the prefix.</summary>
        public string Name => style?.Name ?? (name.StartsWith("OST_") ? name.Substring(4) : name);

        /// <summary>The line styles under Lines; other categories have no subcategories here.</summary>
        public CategoryNameMap SubCategories => new CategoryNameMap(name == BuiltInCategory.OST_Lines.ToString()
            ? document.Elements.OfType<GraphicsStyle>().Select(Of) : Enumerable.Empty<Category>());

        public Color LineColor
        {
            get => Color.Parse((string)style?.X.Attribute("color"));
            set => Style.Set("color", value.Format());
        }

        public void SetLineWeight(int lineWeight, GraphicsStyleType graphicsStyleType)
        {
            if (lineWeight < 1 || lineWeight > 16) throw new Exceptions.ArgumentException("The line weight must be between 1 and 16.");
            Style.Set("weight", lineWeight);
        }

        public void SetLinePatternId(ElementId linePatternId, GraphicsStyleType graphicsStyleType) => Style.Set("linePattern", linePatternId);

        /// <summary>A line style's graphics style is its own element; built-in categories have none here.</summary>
        public GraphicsStyle GetGraphicsStyle(GraphicsStyleType graphicsStyleType) => style;

        private GraphicsStyle Style => style ?? throw new Exceptions.InvalidOperationException("The stand-in keeps graphics for line styles only.");
    }

    /// <summary>Subcategories by name.</summary>
    public class CategoryNameMap : IEnumerable
    {
        private readonly List<Category> categories;

        internal CategoryNameMap(IEnumerable<Category> categories) { this.categories = categories.ToList(); }

        public bool Contains(string key) => categories.Any(c => c.Name == key);

        public Category get_Item(string key) => categories.FirstOrDefault(c => c.Name == key)
            ?? throw new Exceptions.ArgumentException("No subcategory " + key + ".");

        public IEnumerator GetEnumerator() => categories.GetEnumerator();
    }

    /// <summary>The document's categories.</summary>
    public class Categories : IEnumerable
    {
        private readonly Document document;

        internal Categories(Document document) { this.document = document; }

        public Category get_Item(BuiltInCategory categoryId) => Category.Named(document, categoryId.ToString());

        /// <summary>A new line style under Lines; Revit refuses a name already used.</summary>
        public Category NewSubcategory(Category parentCategory, string name)
        {
            if (parentCategory.Id.IntegerValue != (int)BuiltInCategory.OST_Lines)
                throw new Exceptions.ArgumentException("The stand-in makes subcategories of Lines only.");
            if (string.IsNullOrEmpty(name) || parentCategory.SubCategories.Contains(name))
                throw new Exceptions.ArgumentException("The name " + name + " is already in use.");
            return Category.Of((GraphicsStyle)document.Add(new XElement("GraphicsStyle", new XAttribute("name", name))));
        }

        public IEnumerator GetEnumerator() => ((BuiltInCategory[])Enum.GetValues(typeof(BuiltInCategory))).Select(get_Item).GetEnumerator();
    }

    /// <summary>The document's settings: its categories.</summary>
    public class Settings
    {
        internal Settings(Document document) { Categories = new Categories(document); }

        public Categories Categories { get; }
    }

    /// <summary>A line pattern; the model file gives its name.</summary>
    public class LinePatternElement : Element { }
}
