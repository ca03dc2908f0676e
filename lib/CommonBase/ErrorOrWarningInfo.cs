using Autodesk.Revit.DB;

namespace CommonBase
{
    /// <summary>
    /// One finding of a check: its kind, its text, where it is (a point in a view), the half-width
    /// in feet of the cloud that marks it, and the id of the element it concerns.
    /// </summary>
    public class ErrorOrWarningInfo
    {
        public string TheType;
        public string TheText;
        public XYZ CenterP;
        public View TheEleView;
        public double TheSize;
        public string TheEleId;

        public ErrorOrWarningInfo(string type, string text, XYZ centerP, View view, double size, string eleId)
        {
            TheType = type;
            TheText = text;
            CenterP = centerP;
            TheEleView = view;
            TheSize = size;
            TheEleId = eleId;
        }

        /// <summary>A finding that concerns no one element.</summary>
        public ErrorOrWarningInfo(View view, string type, string text, XYZ centerP, double size)
            : this(type, text, centerP, view, size, null)
        {
        }
    }
}
