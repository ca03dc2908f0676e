using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

namespace CommonMethod
{
    /// <summary>Deleting elements without tripping over ones already gone.</summary>
    public static class ElementOperatorUtils
    {
        /// <summary>Deletes the elements still in the document (and what depends on them); true
        /// when any was deleted. Must run inside an open transaction.</summary>
        public static bool DeleteElements(Document doc, IList<ElementId> ids)
        {
            List<ElementId> alive = ids?.Where(id => id != null && doc.GetElement(id) != null).Distinct().ToList() ?? new List<ElementId>();
            if (alive.Count == 0)
                return false;
            doc.Delete(alive);
            return true;
        }

        /// <summary>Deletes the element when it is still in the document.</summary>
        public static bool DeleteElement(Document doc, ElementId id)
        {
            return DeleteElements(doc, new List<ElementId> { id });
        }
    }
}
