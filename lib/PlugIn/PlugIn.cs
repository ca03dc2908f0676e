using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using CommonPackRevitObj;

namespace PlugIn
{
    /// <summary>Conversions between a view window's screen pixels and the model area it shows.</summary>
    public static class PlugInCommonTool
    {
        /// <summary>
        /// The screen point showing a model point, for a window <paramref name="rect"/> that shows
        /// the model area from <paramref name="corner0"/> (lower left) to <paramref name="corner1"/>
        /// (upper right). Screen Y grows downwards.
        /// </summary>
        public static System.Drawing.Point RevitPointToScreenPoint(XYZ point, Rectangle_Structure rect, XYZ corner0, XYZ corner1)
        {
            double x = rect.Left + (point.X - corner0.X) / (corner1.X - corner0.X) * (rect.Right - rect.Left);
            double y = rect.Bottom - (point.Y - corner0.Y) / (corner1.Y - corner0.Y) * (rect.Bottom - rect.Top);
            return new System.Drawing.Point((int)Math.Round(x), (int)Math.Round(y));
        }

        /// <summary>The model point a screen point shows: the inverse of RevitPointToScreenPoint.</summary>
        public static XYZ ScreenPointToRevitPoint(int x, int y, Rectangle_Structure rect, XYZ corner0, XYZ corner1)
        {
            return new XYZ(corner0.X + (double)(x - rect.Left) / (rect.Right - rect.Left) * (corner1.X - corner0.X),
                corner0.Y + (double)(rect.Bottom - y) / (rect.Bottom - rect.Top) * (corner1.Y - corner0.Y), corner0.Z);
        }
    }

    public static class PlugInMethod
    {
        /// <summary>Activates the window of that handle, when it is a form of this process.</summary>
        public static void SetActiveWindow(IntPtr handle)
        {
            (Control.FromHandle(handle) as Form)?.Activate();
        }
    }

    public static class PlugInWindows
    {
        /// <summary>
        /// A borderless, see-through overlay over a view window that draws a rubber-band line from
        /// the first picked point to the cursor while the second point is picked.
        /// </summary>
        public class TransparentForm : Form
        {
            public XYZ revitpoint0;
            public System.Drawing.Point screenpoint0;
            public Rectangle_Structure rect;
            public IList<XYZ> conerpList;

            private readonly Timer follow = new Timer { Interval = 30 };

            public TransparentForm(UIView view)
            {
                FormBorderStyle = FormBorderStyle.None;
                ShowInTaskbar = false;
                TopMost = true;
                StartPosition = FormStartPosition.Manual;
                BackColor = System.Drawing.Color.Magenta;
                TransparencyKey = System.Drawing.Color.Magenta;
                DoubleBuffered = true;
                follow.Tick += (s, e) => Invalidate();
                VisibleChanged += (s, e) => follow.Enabled = Visible;
            }

            protected override void OnPaint(PaintEventArgs e)
            {
                base.OnPaint(e);
                using (var pen = new Pen(System.Drawing.Color.Red, 1))
                    e.Graphics.DrawLine(pen, PointToClient(screenpoint0), PointToClient(Cursor.Position));
            }

            protected override void Dispose(bool disposing)
            {
                if (disposing) follow.Dispose();
                base.Dispose(disposing);
            }
        }
    }
}
