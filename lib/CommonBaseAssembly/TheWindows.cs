using System;
using System.Drawing;
using System.Windows.Forms;
using CommonPackRevitObj;

namespace CommonBaseAssembly
{
    /// <summary>The progress window of a long job: a bar and the step it is at, centred on Revit's view window.</summary>
    public class TheWindows : Form
    {
        private readonly ProgressBar bar = new ProgressBar { Dock = DockStyle.Top, Minimum = 0, Maximum = 100 };
        private readonly Label step = new Label { Dock = DockStyle.Fill, TextAlign = ContentAlignment.MiddleCenter };

        public TheWindows(Rectangle_Structure rect)
        {
            Text = "正在处理...";
            FormBorderStyle = FormBorderStyle.FixedToolWindow;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.Manual;
            ClientSize = new Size(360, 60);
            Location = new Point((rect.Left + rect.Right - Width) / 2, (rect.Top + rect.Bottom - Height) / 2);
            Controls.Add(step);
            Controls.Add(bar);
        }

        /// <summary>Shows the window over <paramref name="owner"/>: over its form when it is one of
        /// this process's, else (Revit's main window) on its own.</summary>
        public new void Show(IWin32Window owner)
        {
            if (Control.FromHandle(owner.Handle) is Control control)
                base.Show(control);
            else
                base.Show();
        }

        /// <summary>Moves the bar to <paramref name="percent"/> with the step's text, and repaints
        /// at once when <paramref name="refresh"/>.</summary>
        public void ProSet(int percent, bool refresh, string text)
        {
            if (IsDisposed)
                return;
            bar.Value = Math.Max(bar.Minimum, Math.Min(bar.Maximum, percent));
            step.Text = text;
            if (refresh)
                Refresh();
        }
    }

    /// <summary>The window that loads a calculation file and lists the check results found in it.</summary>
    public class TheWindows2 : Form
    {
        private readonly ListBox results = new ListBox { Dock = DockStyle.Fill };

        public TheWindows2()
        {
            ClientSize = new Size(360, 240);
            Controls.Add(results);
        }

        /// <summary>Adds a check result to the list.</summary>
        public void GetCheckRes(CommonWallAssembly.CSimCheckRes res)
        {
            results.Items.Add(res.CheckName);
        }
    }
}
