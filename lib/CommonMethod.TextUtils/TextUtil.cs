using System;
using System.Linq;
using Autodesk.Revit.DB;

namespace CommonMethod.TextUtils
{
    /// <summary>How a text sits on its point: across (left, centre, right) and up (top, middle, bottom).</summary>
    [Flags]
    public enum TextAlignFlags
    {
        TEF_ALIGN_LEFT = 0x1,
        TEF_ALIGN_CENTER = 0x2,
        TEF_ALIGN_RIGHT = 0x4,
        TEF_ALIGN_TOP = 0x8,
        TEF_ALIGN_MIDDLE = 0x10,
        TEF_ALIGN_BOTTOM = 0x20
    }

    public static class TextUtil
    {
        /// <summary>
        /// A text note in the view at <paramref name="position"/>, of the document's first text
        /// type; the width factor, size (feet on paper), angle and alignment asked for are not set
        /// on the note: it shows as its type does. Null when the document has no text type. Must
        /// run inside an open transaction.
        /// </summary>
        public static TextNote CreateText(string text, XYZ position, Document doc, double widthScale, double textSize, double angle, TextAlignFlags align, View view)
        {
            Element type = new FilteredElementCollector(doc).OfClass(typeof(TextNoteType)).FirstOrDefault();
            return type == null ? null : TextNote.Create(doc, view.Id, position, text, type.Id);
        }
    }
}
