// Stand-in for Revit's FilteredElementCollector: selects from the document's elements.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    public class FilteredElementCollector : IEnumerable<Element>
    {
        private IEnumerable<Element> selection;

        public FilteredElementCollector(Document document) { selection = document.Elements; }

        /// <summary>Elements of the class or a class derived from it.</summary>
        public FilteredElementCollector OfClass(Type type)
        {
            selection = selection.Where(type.IsInstanceOfType);
            return this;
        }

        public IEnumerator<Element> GetEnumerator() => selection.ToList().GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
