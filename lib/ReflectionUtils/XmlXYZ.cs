using Autodesk.Revit.DB;

namespace ReflectionUtils
{
    /// <summary>
    /// The point texts of CommonBase.ReflectionUtils.XmlXYZ, for the callers that name it
    /// ReflectionUtils.XmlXYZ while importing only CommonBase (a using does not bring in the
    /// namespaces nested in the one it names).
    /// </summary>
    public static class XmlXYZ
    {
        public static string TransformPtToStr(XYZ pt) => CommonBase.ReflectionUtils.XmlXYZ.TransformPtToStr(pt);

        public static XYZ TransformStrToPt(string str) => CommonBase.ReflectionUtils.XmlXYZ.TransformStrToPt(str);
    }
}
