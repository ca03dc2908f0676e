/*
 * A WPF dialog opened at the mouse cursor that shows the bar count read-only and lets the user
 * edit the diameter of a RebarStr. On closing it checks the entered diameter against a fixed list
 * of sizes and writes an accepted value back, keeping the window open on a rejected one.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Collections.Generic;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace WallDesign.WallModify
{
    /// <summary>
    /// ModifyRebar001.xaml 的交互逻辑
    /// </summary>
    public partial class ModifyRebar001 : Window
    {
        /// <summary>
        /// Callers read the accepted diameter from here and from RebarDiam once the window has
        /// closed.
        /// </summary>
        public RebarStr myRebarStr;

        public int RebarDiam;
        public bool IFcontinue = false;

        public ModifyRebar001(Document Doc, ExternalCommandData CommandData,ref RebarStr rebarStr)
        {
            this.Icon = CommonBase.StruResource.WelviVioIconWPF;

            CommonBase.StruWindowHandle.SetWPFWindowParent(this);

            // Places the window's top-left corner at the cursor position before the content is
            // built.
            int x = System.Windows.Forms.Cursor.Position.X;
            int y = System.Windows.Forms.Cursor.Position.Y;
            this.Top = y;
            this.Left = x;
            myRebarStr = rebarStr;
            RebarDiam = myRebarStr.Diam;
            InitializeComponent();
            this.TextBox_Num.Text = myRebarStr.Num.ToString();
            this.TextBox_Num.IsEnabled = false;
            TextBox_Diam.Text = myRebarStr.Diam.ToString();
        }



        private void TextBox_Diam_LostFocus(object Sender, RoutedEventArgs e)
        {
        }

        private void ModifyRebar001_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Only these sizes are accepted; any other integer cancels the close so the user can
            // correct it.
            List<int> diamList = new List<int>() { 6, 8, 10, 12, 14, 16, 18, 20, 22, 25, 28, 32, 36, 40 };

            try
            {
                // Non-numeric text throws, so the catch sets IFcontinue false and the window
                // closes with Diam unchanged. IFcontinue is set true whenever parsing succeeds,
                // even for a rejected size: for "15", RebarDiam becomes 15, Diam stays as it was
                // and the window stays open.
                RebarDiam = Convert.ToInt32(TextBox_Diam.Text);
                if (diamList.Contains(RebarDiam))
                {
                    myRebarStr.Diam = RebarDiam;
                }
                else
                {
                    WelviVio.Controls.HYMessageBox.Show("钢筋直径不规范！");
                    e.Cancel = true;
                }
                IFcontinue = true;

            }
            catch (System.Exception ex)
            {
                string error = ex.Message;
                IFcontinue = false;
            }

        }
    }
}
