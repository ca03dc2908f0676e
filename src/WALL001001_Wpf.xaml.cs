/*
 * A WPF window for editing a shared WALL001001 settings object inside Revit. The constructor
 * resolves the model path, loads stored data only if that succeeds, binds the object as the
 * DataContext, then pins three radio-button option pairs and disables those buttons. The buttons
 * open sub-dialogs that receive the same object together with a numeric mode. Closing the window,
 * including via Escape, saves the data again once the model path resolves.
 */
using System.Windows;
using System.Windows.Input;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using CommonBase;
using CommonWallAssembly;

namespace WallDesign
{
    /// <summary>
    /// WALL001001_Wpf.xaml 的交互逻辑
    /// </summary>
    public partial class WALL001001_Wpf : Window
    {
        public Document doc;
        public ExternalCommandData commandData;
        public WALL001001 wall_001001 = new WALL001001();

        /// <summary>
        /// Holds the result of the first GetRevitModelPath call; when it is false, LoadData is
        /// skipped and the object keeps its constructed defaults.
        /// </summary>
        public bool IsDataCorrect;

        public WALL001001_Wpf(Document Doc, ExternalCommandData CommandData)
        {
            InitializeComponent();
            this.Icon = StruResource.WelviVioIconWPF;
            doc = Doc;
            commandData = CommandData;
            IsDataCorrect = wall_001001.GetRevitModelPath(doc,commandData, true);
            if (IsDataCorrect)
            {
                wall_001001.LoadData();
            }
            // Set after LoadData, so the bindings show the loaded values rather than the defaults.
            this.DataContext = this.wall_001001;
            // Each checked button forces its flag pair to true/false, and the button is then
            // disabled so the pair cannot change from this window.
            if (radioButton10.IsChecked == true)
            {
                wall_001001.boo_Num10 = true;
                wall_001001.boo_Num11 = false;
            }
            radioButton10.IsEnabled = false;
            if (radioButton1.IsChecked == true)
            {
                wall_001001.boo_Num3 = true;
                wall_001001.boo_Num4 = false;
            }
            radioButton1.IsEnabled = false;
            if (radioButton3.IsChecked == true)
            {
                wall_001001.boo_Num5 = true;
                wall_001001.boo_Num6 = false;
            }
            radioButton3.IsEnabled = false;
            // textBox10 is editable only while boo_Num5 is false; Click2 and Click3 keep this in
            // step at runtime.
            if (wall_001001.boo_Num5)
                textBox10.IsEnabled = false;
            else
                textBox10.IsEnabled = true;

        }
        /// <summary>
        /// Cancel is never set, so the window always closes; SaveData runs only when the model path
        /// resolves at that moment.
        /// </summary>
        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (wall_001001.GetRevitModelPath(doc,commandData, false))
            {
                    wall_001001.SaveData();
            }
        }

        private void button_Click(object sender, RoutedEventArgs e)
        {
            // Show is modeless, so the sub-dialog and this window stay usable together. Both edit
            // the same wall_001001 object, using mode 1 here.
            WALL001001sub001_Wpf dlg = new WALL001001sub001_Wpf(doc, commandData, 1, ref wall_001001);
            dlg.Show();
        }

        private void button1_Click(object sender, RoutedEventArgs e)
        {
            WALL001001sub001_Wpf dlg = new WALL001001sub001_Wpf(doc, commandData, 2, ref wall_001001);
            dlg.Show();
        }
        private void button2_Click(object sender, RoutedEventArgs e)
        {
            WALL001001sub002_Wpf dlg = new WALL001001sub002_Wpf(doc, commandData, 1, ref wall_001001);
            dlg.Show();
        }

        private void button3_Click(object sender, RoutedEventArgs e)
        {
            WALL001001sub001_Wpf dlg = new WALL001001sub001_Wpf(doc, commandData, 3, ref wall_001001);
            dlg.Show();
        }
        private void button4_Click(object sender, RoutedEventArgs e)
        {
            WALL001001sub002_Wpf dlg = new WALL001001sub002_Wpf(doc, commandData, 2, ref wall_001001);
            dlg.Show();
        }
        private void button5_Click(object sender, RoutedEventArgs e)
        {
            WALL001001sub001_Wpf dlg = new WALL001001sub001_Wpf(doc, commandData, 4, ref wall_001001);
            dlg.Show();
        }

        private void button6_Click(object sender, RoutedEventArgs e)
        {
            WALL001001sub002_Wpf dlg = new WALL001001sub002_Wpf(doc, commandData, 3, ref wall_001001);
            dlg.Show();
        }

        private void Click2(object sender, RoutedEventArgs e)
        {
            textBox10.IsEnabled = false;
        }

        private void Click3(object sender, RoutedEventArgs e)
        {
            textBox10.IsEnabled = true;
        }

        /// <summary>
        /// Escape goes through Close, so Window_Closing still runs its save.
        /// </summary>
        private void Window_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
            {
                this.Close();
            }
        }
    }


}
