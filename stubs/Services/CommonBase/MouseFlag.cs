// Stand-in for the maker's mouse driver (CommonBase.MouseFlag), which moves and clicks the real
// mouse over Revit's window to fit the view and to drag a selection box. The mouse is a device:
// here it does nothing, and the host's queued picks stand for what the box would select.
using CommonPackRevitObj;

namespace CommonBase
{
    public static class MouseFlag
    {
        /// <summary>Would double-click the middle button inside the window to fit the view.</summary>
        public static void MouseMidDoubleClick(Rectangle_Structure rect, int delay)
        {
        }

        /// <summary>Would drag a left-button box over the rectangle once <see cref="SetOk"/> is called.</summary>
        public static void MouseLeftBoxSel(Rectangle_Structure rect, uint flags)
        {
        }

        /// <summary>Would release the box drag started by <see cref="MouseLeftBoxSel"/>.</summary>
        public static void SetOk()
        {
        }
    }
}
