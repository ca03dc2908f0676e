using System;
using System.Linq;
using Autodesk.Revit.DB;

namespace CommonMethod
{
    /// <summary>
    /// Basic parameters of the annotation families, by the names the add-in's own literals give
    /// them (宽度, 高度, 角度 on its boxes and tags); the mark, which no file names, is its own name.
    /// </summary>
    public static class BasicBuiltinParameterName
    {
        public const string MARK = "MARK";
        public const string WIDTH = "宽度";
        public const string HEIGHT = "高度";
        public const string ROTATION = "角度";
    }

    public static class ParameterUtil
    {
        /// <summary>
        /// The name under which the element holds the parameter <paramref name="name"/>: its
        /// parameter of that name, matched without regard to case or surrounding blanks; the name
        /// itself when it has none.
        /// </summary>
        public static string GetParameterByName(Element element, string name)
        {
            Parameter found = element.Parameters.Cast<Parameter>()
                .FirstOrDefault(p => p.Definition != null && string.Equals(p.Definition.Name.Trim(), name.Trim(), StringComparison.OrdinalIgnoreCase));
            return found?.Definition.Name ?? name;
        }
    }
}
