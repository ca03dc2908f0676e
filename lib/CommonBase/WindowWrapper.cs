using System;
using System.Windows.Forms;

namespace CommonBase
{
    /// <summary>A window handle (Revit's main window) as the owner of a Windows Forms window.</summary>
    public class WindowWrapper : IWin32Window
    {
        public WindowWrapper(IntPtr handle)
        {
            Handle = handle;
        }

        public IntPtr Handle { get; }
    }
}
