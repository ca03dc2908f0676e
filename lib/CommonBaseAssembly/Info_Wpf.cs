/*
 * Builds a new modal window on each ShowDialog call from the title and message kept at
 * construction. The message wraps above an OK button, and the window sizes itself to fit both.
 */
using System.Windows;
using System.Windows.Controls;
using CommonBase;

namespace CommonBaseAssembly
{
    /// <summary>A notice with a title and a message, shown as a WPF dialog with an OK button.</summary>
    public class Info_Wpf
    {
        private readonly string title;
        private readonly string message;

        public Info_Wpf(string title, string message)
        {
            this.title = title;
            this.message = message;
        }

        public bool? ShowDialog()
        {
            var ok = new Button { Content = "确定", Width = 80, Margin = new Thickness(8), IsDefault = true };
            var panel = new StackPanel();
            panel.Children.Add(new TextBlock { Text = message, Margin = new Thickness(12), TextWrapping = TextWrapping.Wrap });
            panel.Children.Add(ok);
            var window = new Window { Title = title, Content = panel, SizeToContent = SizeToContent.WidthAndHeight, Icon = StruResource.WelviVioIconWPF };
            // Setting DialogResult closes the modal window, so ShowDialog returns true after OK or
            // Enter (IsDefault), and false when the window is closed any other way.
            ok.Click += (s, e) => window.DialogResult = true;
            return window.ShowDialog();
        }
    }
}
