using System;
using System.Linq;
using Autodesk.Revit.DB;

namespace CommonMethod
{
    /// <summary>Writing the calculation model's storeys into the Revit model.</summary>
    public static class WriteRevit
    {
        /// <summary>
        /// The level at <paramref name="elevation"/> (feet), made and named <paramref name="name"/>
        /// when the document has none there. Its text parameter CodeVer lists the calculation
        /// models whose storeys it stands for (WALL001002sub001 chooses levels by it): the model
        /// <paramref name="modelId"/> is added to it. Must run inside an open transaction.
        /// </summary>
        public static Level CreateOrGetLevel(Document doc, double elevation, string name, int modelId)
        {
            Level level = new FilteredElementCollector(doc).OfClass(typeof(Level)).Cast<Level>()
                .FirstOrDefault(l => Math.Abs(l.Elevation - elevation) < 1e-6);
            if (level == null)
            {
                level = Level.Create(doc, elevation);
                level.Name = name;
            }
            Parameter codeVer = level.LookupParameter("CodeVer");
            string ids = codeVer?.AsString() ?? "";
            if (codeVer != null && !ids.Split(',').Contains(modelId.ToString()))
                codeVer.Set(ids.Length == 0 ? modelId.ToString() : ids + "," + modelId);
            return level;
        }
    }
}
