using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Autodesk.Revit.DB;

namespace CommonBase.ReflectionUtils
{
    /// <summary>
    /// Points as text, so that classes kept by XmlSerializer can hold them: "x,y,z" in feet
    /// (round-trip, invariant culture), a list joined by ';'. Null stands for null both ways.
    /// </summary>
    public static class XmlXYZ
    {
        public static string TransformPtToStr(XYZ pt)
        {
            if (pt == null)
                return null;
            return string.Join(",", new[] { pt.X, pt.Y, pt.Z }.Select(v => v.ToString("R", CultureInfo.InvariantCulture)));
        }

        public static XYZ TransformStrToPt(string str)
        {
            if (string.IsNullOrWhiteSpace(str))
                return null;
            double[] v = str.Split(',').Select(s => double.Parse(s, CultureInfo.InvariantCulture)).ToArray();
            return new XYZ(v[0], v[1], v[2]);
        }

        public static string TransformLstPtToStr(List<XYZ> pts)
        {
            return pts == null ? null : string.Join(";", pts.Select(TransformPtToStr));
        }

        public static List<XYZ> TransformStrToLstPt(string str)
        {
            if (str == null)
                return null;
            return str.Split(new[] { ';' }, System.StringSplitOptions.RemoveEmptyEntries).Select(TransformStrToPt).ToList();
        }
    }
}
