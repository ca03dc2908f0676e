/*
 * This window shows the grouped marks in a DataGrid and steps through the instances of the
 * selected row. For each step it zooms the UIView onto one instance and selects every instance of
 * that row in Revit. currentIndex is the position inside the selected row's LstElem, and
 * SelectionChanged resets it to -1. Up, Down and double click each move it with UpdateCurrIndex
 * before MoveToCurrentElem reads it, so the two calls must stay in that order. Refresh queries the
 * document again and rebinds the grid.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.UI;
using HongYe.Revit;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;

namespace WallDesign.WallBZNumShow
{
    /// <summary>
    /// FormWallBZNumShow.xaml 的交互逻辑
    /// </summary>
    public partial class FormWallBZNumShow : Window
    {
        List<ShowBZData> Global_lstBZData = null;

        UIView Global_uiView = null;

        UIDocument Global_uiDoc = null; 

        /// <summary>
        /// -1 means no instance of the row visited yet: the first Up step lands on 0, the first
        /// Down step on the last instance.
        /// </summary>
        int currentIndex = -1;

        public FormWallBZNumShow(UIDocument uiDoc, UIView uiView, List<ShowBZData> lstShowData)
        {
            InitializeComponent();
            this.Icon = CommonBase.StruResource.HongYeIconWPF;
            CommonBase.StruWindowHandle.SetWPFWindowParent(this);
            Global_uiDoc = uiDoc;
            Global_uiView = uiView;
            Global_lstBZData = lstShowData;
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            this.dataGrid.ItemsSource = Global_lstBZData;
        }

        private void UpBtn_Click(object sender, RoutedEventArgs e)
        {
            UpdateCurrIndex(true);
            MoveToCurrentElem();
        }

        private void MoveToCurrentElem()
        {
            // Nothing happens without a selected row; the grid's SelectedIndex is used as the
            // index into Global_lstBZData.
            var index = this.dataGrid.SelectedIndex;
            if (index == -1)
            {
                return;
            }
            var theData = Global_lstBZData[index];

            XYZ pt = theData.GetTxtLoc(currentIndex);
            //矩形缩放方式
            XYZ ptMin = pt + ((-XYZ.BasisX) + (-XYZ.BasisY)) * 5;
            XYZ ptMax = pt + (XYZ.BasisX + XYZ.BasisY) * 5;
            Global_uiView.ZoomAndCenterRectangle(ptMin, ptMax);

            List<ElementId> lstEid = new List<ElementId>();
            // The selection holds every instance of the row, not only the one zoomed to.
            foreach (var item in theData.LstElem)
            {
                lstEid.Add(item.Id);
            }

            Global_uiDoc.Selection.SetElementIds(lstEid);
        }

        private void DownBtn_Click(object sender, RoutedEventArgs e)
        {
            UpdateCurrIndex(false);
            MoveToCurrentElem();
        }

        /// <summary>
        /// 更新当前索引
        /// </summary>
        private void UpdateCurrIndex(bool isUp)
        {
            var index = this.dataGrid.SelectedIndex;
            if (index == -1)
            {
                return;
            }
            var theData = Global_lstBZData[index];
            // Down walks backwards and wraps from 0 or below to the last index; with 3 instances,
            // steps from -1 give 2, 1, 0, 2.
            if (isUp == false)
            {
                if (currentIndex <= 0)
                {
                    currentIndex = theData.LstElem.Count - 1;
                }
                else
                {
                    --currentIndex;
                }
            }
            else
            {
                // Up walks forwards and wraps from the last index to 0; with 3 instances, steps
                // from -1 give 0, 1, 2, 0.
                if (currentIndex == theData.LstElem.Count - 1)
                {
                    currentIndex = 0;
                }
                else
                {
                    ++currentIndex;
                }
            }
        }

        private void BtnRefresh_Click(object sender, RoutedEventArgs e)
        {
            // The fresh list replaces the old one as the grid's source; currentIndex is not reset
            // in this method.
            Global_lstBZData = UpdateBZNumberManager.GetLstBZShowData(Global_uiDoc.Document);
            this.dataGrid.ItemsSource = Global_lstBZData;
        }

        private void dataGrid_SelectedCellsChanged(object sender, RoutedEventArgs e)
        {

        }

        private void dataGrid_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Each newly chosen row starts its walk over, since -1 makes the next step land on the
            // first or last instance.
            currentIndex = -1;
        }

        private void dataGrid_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // A double click steps forward the same way as the Up button.
            UpdateCurrIndex(true);
            MoveToCurrentElem();
        }
    }
}
