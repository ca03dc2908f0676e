/*
 * Shows one row per finding's text, in the list's order; the texts are copied into the box once,
 * so later changes to the list do not show.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Autodesk.Revit.DB;
using CommonBase;

namespace CommonBaseAssembly
{
    /// <summary>The list of a check's findings, shown beside the model.</summary>
    public class PubCheck001001_Wpf : Window
    {
        public PubCheck001001_Wpf(List<ErrorOrWarningInfo> infos, string title, Document doc)
        {
            Title = title;
            Width = 320;
            Icon = StruResource.WelviVioIconWPF;
            Content = new ListBox { ItemsSource = infos.Select(i => i.TheText).ToList() };
        }
    }
}
