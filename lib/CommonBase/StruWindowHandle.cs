using System.Windows;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace CommonBase
{
    /// <summary>Makes the add-in's WPF windows children of Revit's main window.</summary>
    public static class StruWindowHandle
    {
        public static void SetWPFWindowParent(Window window)
        {
            new WindowInteropHelper(window).Owner = Autodesk.Windows.ComponentManager.ApplicationWindow;
        }
    }

    /// <summary>The images the windows show.</summary>
    public static class StruResource
    {
        /// <summary>The windows' icon: a blank placeholder.</summary>
        public static ImageSource HongYeIconWPF => BitmapSource.Create(16, 16, 96, 96, PixelFormats.Bgra32, null, new byte[16 * 16 * 4], 16 * 4);

        /// <summary>The settings windows' icon: the same blank placeholder.</summary>
        public static ImageSource WelviVioIconWPF => HongYeIconWPF;
    }
}
