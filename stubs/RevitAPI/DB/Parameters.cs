// Stand-in for Revit's parameters: each is a <P n="name" t="StorageType" v="value"/> child of its
// element's state. Family instances and symbols answer every name asked for: the parameter is
// created on first use and typed by the first value set. Built-in parameters are stored under
// their enum name.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;

namespace Autodesk.Revit.DB
{
    public enum StorageType { None, Integer, Double, String, ElementId }

    /// <summary>The model file gives an element's built-in parameters as P children under these names
    /// (a wall's top level WALL_HEIGHT_TYPE, a column's FAMILY_TOP_LEVEL_PARAM as ElementId, ...);
    /// a wall's WALL_USER_HEIGHT_PARAM is its height attribute, WALL_BASE_CONSTRAINT its level; a wall type's
    /// WALL_ATTR_WIDTH_PARAM its width; an instance's FAMILY_LEVEL_PARAM its level. A plan view's
    /// PLAN_VIEW_LEVEL (its level's name) and a filled region's HOST_AREA_COMPUTED Revit computes.</summary>
    public enum BuiltInParameter
    {
        ALL_MODEL_INSTANCE_COMMENTS, ALL_MODEL_MARK, COMMENTS_ELEM, REVISION_CLOUD_REVISION_DESCRIPTION,
        FAMILY_TOP_LEVEL_PARAM, SLANTED_COLUMN_TYPE_PARAM, WALL_BASE_OFFSET, WALL_HEIGHT_TYPE, WALL_TOP_OFFSET, WALL_USER_HEIGHT_PARAM,
        DIM_STYLE_DIM_LINE_SNAP_DIST, FAMILY_LEVEL_PARAM, HOST_AREA_COMPUTED, PLAN_VIEW_LEVEL, WALL_ATTR_WIDTH_PARAM, WALL_BASE_CONSTRAINT
    }

    public class ParameterSet : IEnumerable
    {
        private readonly List<Parameter> parameters;

        internal ParameterSet(IEnumerable<Parameter> parameters) { this.parameters = parameters.ToList(); }

        public IEnumerator GetEnumerator() => parameters.GetEnumerator();
    }

    public class Definition
    {
        internal Definition(string name) { Name = name; }
        public string Name { get; }
    }

    public class Parameter
    {
        private readonly Element element;
        private readonly string name;
        /// <summary>For a built-in parameter the model file gives as an attribute of the element (a
        /// wall's height, its level): that attribute, holding a value of attributeType. Else null: the
        /// parameter is a P child.</summary>
        private readonly string attribute;
        private readonly StorageType attributeType;
        /// <summary>For a read-only parameter Revit computes (a view's level name, a region's area): its value.</summary>
        private readonly Func<string> computed;

        internal Parameter(Element element, string name, string attribute = null, StorageType attributeType = StorageType.Double)
        {
            this.element = element;
            this.name = name;
            this.attribute = attribute;
            this.attributeType = attributeType;
        }

        internal Parameter(Element element, string name, StorageType type, Func<string> computed) : this(element, name, null, type)
        {
            this.computed = computed;
        }

        private XElement Stored => element.X.Elements("P").FirstOrDefault(p => (string)p.Attribute("n") == name);

        private string Value => computed != null ? computed() : attribute != null ? (string)element.X.Attribute(attribute) : (string)Stored?.Attribute("v");

        public Definition Definition => new Definition(name);

        public StorageType StorageType => attribute != null || computed != null ? (Value == null ? StorageType.None : attributeType)
            : Stored == null ? StorageType.None : (StorageType)Enum.Parse(typeof(StorageType), (string)Stored.Attribute("t"));

        public bool HasValue => StorageType != StorageType.None;

        /// <summary>Revit computes some parameters; the user sets the others.</summary>
        public bool IsReadOnly => computed != null;

        public double AsDouble() => StorageType == StorageType.Double || StorageType == StorageType.Integer ? double.Parse(Value, CultureInfo.InvariantCulture) : 0;

        public int AsInteger() => StorageType == StorageType.Integer ? int.Parse(Value, CultureInfo.InvariantCulture) : 0;

        public string AsString() => StorageType == StorageType.String ? Value : null;

        public ElementId AsElementId() => StorageType == StorageType.ElementId ? new ElementId(int.Parse(Value, CultureInfo.InvariantCulture)) : ElementId.InvalidElementId;

        /// <summary>The value as shown: an element's name for an id, the number (in internal units) or
        /// text otherwise; null for a parameter with no value.</summary>
        public string AsValueString() =>
            StorageType == StorageType.ElementId ? element.Document.GetElement(AsElementId())?.Name
            : StorageType == StorageType.None ? null : Value;

        public bool Set(int value) => Store(StorageType.Integer, value.ToString(CultureInfo.InvariantCulture));

        public bool Set(double value) => Store(StorageType.Double, value.ToString("R", CultureInfo.InvariantCulture));

        public bool Set(string value) => Store(StorageType.String, value ?? "");

        public bool Set(ElementId value) => Store(StorageType.ElementId, value.ToString());

        /// <summary>False, as in Revit, when the value's type is not the parameter's storage type; a
        /// computed parameter can't be set.</summary>
        private bool Store(StorageType type, string value)
        {
            if (computed != null) throw new Exceptions.InvalidOperationException("The parameter " + name + " is read-only.");
            if (attribute != null ? type != attributeType : HasValue && StorageType != type) return false;
            element.Document.CheckModifiable();
            if (attribute != null)
                element.X.SetAttributeValue(attribute, value);
            else
            {
                if (Stored == null) element.X.Add(new XElement("P", new XAttribute("n", name), new XAttribute("t", type)));
                Stored.SetAttributeValue("v", value);
            }
            return true;
        }
    }
}
