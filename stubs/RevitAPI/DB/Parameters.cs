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

    public enum BuiltInParameter { ALL_MODEL_INSTANCE_COMMENTS, ALL_MODEL_MARK, COMMENTS_ELEM, REVISION_CLOUD_REVISION_DESCRIPTION }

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

        internal Parameter(Element element, string name)
        {
            this.element = element;
            this.name = name;
        }

        private XElement Stored => element.X.Elements("P").FirstOrDefault(p => (string)p.Attribute("n") == name);

        private string Value => (string)Stored?.Attribute("v");

        public Definition Definition => new Definition(name);

        public StorageType StorageType => Stored == null ? StorageType.None : (StorageType)Enum.Parse(typeof(StorageType), (string)Stored.Attribute("t"));

        public bool HasValue => Stored != null;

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
            if (HasValue && StorageType != type) return false;
            element.Document.CheckModifiable();
            if (Stored == null) element.X.Add(new XElement("P", new XAttribute("n", name), new XAttribute("t", type)));
            Stored.SetAttributeValue("v", value);
            return true;
        }
    }
}
