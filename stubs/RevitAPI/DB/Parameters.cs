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
    /// a wall's WALL_USER_HEIGHT_PARAM is its height attribute.</summary>
    public enum BuiltInParameter
    {
        ALL_MODEL_INSTANCE_COMMENTS, ALL_MODEL_MARK, COMMENTS_ELEM, REVISION_CLOUD_REVISION_DESCRIPTION,
        FAMILY_TOP_LEVEL_PARAM, SLANTED_COLUMN_TYPE_PARAM, WALL_BASE_OFFSET, WALL_HEIGHT_TYPE, WALL_TOP_OFFSET, WALL_USER_HEIGHT_PARAM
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
        /// wall's height): that attribute, holding a Double. Else null: the parameter is a P child.</summary>
        private readonly string attribute;

        internal Parameter(Element element, string name, string attribute = null)
        {
            this.element = element;
            this.name = name;
            this.attribute = attribute;
        }

        private XElement Stored => element.X.Elements("P").FirstOrDefault(p => (string)p.Attribute("n") == name);

        private string Value => attribute != null ? (string)element.X.Attribute(attribute) : (string)Stored?.Attribute("v");

        public Definition Definition => new Definition(name);

        public StorageType StorageType => attribute != null ? (Value == null ? StorageType.None : StorageType.Double)
            : Stored == null ? StorageType.None : (StorageType)Enum.Parse(typeof(StorageType), (string)Stored.Attribute("t"));

        public bool HasValue => StorageType != StorageType.None;

        public double AsDouble() => StorageType == StorageType.Double || StorageType == StorageType.Integer ? double.Parse(Value, CultureInfo.InvariantCulture) : 0;

        public int AsInteger() => StorageType == StorageType.Integer ? int.Parse(Value, CultureInfo.InvariantCulture) : 0;

        public string AsString() => StorageType == StorageType.String ? Value : null;

        public ElementId AsElementId() => StorageType == StorageType.ElementId ? new ElementId(int.Parse(Value, CultureInfo.InvariantCulture)) : ElementId.InvalidElementId;

        public bool Set(int value) => Store(StorageType.Integer, value.ToString(CultureInfo.InvariantCulture));

        public bool Set(double value) => Store(StorageType.Double, value.ToString("R", CultureInfo.InvariantCulture));

        public bool Set(string value) => Store(StorageType.String, value ?? "");

        public bool Set(ElementId value) => Store(StorageType.ElementId, value.ToString());

        /// <summary>False, as in Revit, when the value's type is not the parameter's storage type.</summary>
        private bool Store(StorageType type, string value)
        {
            if (attribute != null ? type != StorageType.Double : HasValue && StorageType != type) return false;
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
