/*
 * Lets the user tick which related models belong to one PlotFloorList entry. The list comes from
 * PLANE001001.ModelRelate, with rows pre-ticked when their ModelId is already in the entry's
 * ModeIdList. On closing, the entry's ModeIdList is rebuilt from the ticked rows, and ModelIds is
 * set to their ids joined by "-".
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

using System.Windows.Forms;
using System.Windows.Controls.Primitives;

using Autodesk.Revit.DB;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.UI;

using CommonBase;
using CommonWallAssembly;
using CommonBaseAssembly;
using CommonPlaneAssembly;

namespace WallDesign
{
    /// <summary>
    /// WALL001002sub002_Wpf.xaml 的交互逻辑
    /// </summary>
    public partial class WALL001002sub002_Wpf : Window
    {
        /// <summary>
        /// Loads the model list that the grid shows; IfChoice on each row is the user's tick.
        /// </summary>
        PLANE001001 _PLANE001001 = new PLANE001001();
        /// <summary>
        /// Replaced by the constructor argument; Window_Closing writes the selection into the entry
        /// held here.
        /// </summary>
        WALL001002 _WALL001002 = new WALL001002();

        int Index = -1;
        
        public WALL001002sub002_Wpf(Document Doc, ExternalCommandData CommandData,  ref WALL001002 wall001002, int PlotIndex)
        {
            this.InitializeComponent();
            Icon = StruResource.WelviVioIconWPF;

            _WALL001002 = wall001002;
            Index = PlotIndex;

            // ModelRelate is read only after these two calls have run.
            _PLANE001001.GetRevitModelPath(Doc, CommandData, false);
            _PLANE001001.LoadModelRelateData(false);

            for (int i = 0; i < _PLANE001001.ModelRelate.Count; i++)
            {
                // Stops at the first matching id, so each model is ticked at most once.
                for (int j = 0; j < wall001002.PlotFloorList[PlotIndex].ModeIdList.Count; j++)
                {
                    if (wall001002.PlotFloorList[PlotIndex].ModeIdList[j] == _PLANE001001.ModelRelate[i].ModelId)
                    {
                        _PLANE001001.ModelRelate[i].IfChoice = true;

                        j = wall001002.PlotFloorList[PlotIndex].ModeIdList.Count + 2;
                    }
                }
            }

            this.DataContext = _PLANE001001;
            DataGridFloor.DataContext = _PLANE001001.ModelRelate;
            Icon = StruResource.WelviVioIconWPF;
        }
        
        private void ButtonSelectAll_Click(object sender, RoutedEventArgs e)
        {
            for (int i = 0; i < _PLANE001001.ModelRelate.Count; i++)
            {
                _PLANE001001.ModelRelate[i].IfChoice = true;
            }
        }


        private void ButtonSelectNon_Click(object sender, RoutedEventArgs e)
        {
            for (int i = 0; i < _PLANE001001.ModelRelate.Count; i++)
            {
                _PLANE001001.ModelRelate[i].IfChoice = false;
            }
        }

        private void ButtonConfirm_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Runs for Confirm, Escape and title-bar close, and it has no validation; an empty
        /// selection clears the entry.
        /// </summary>
        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            _WALL001002.PlotFloorList[Index].ModeIdList.Clear();

            // str stays null until the first ticked model, so the string never begins with a
            // hyphen. For example, ticked ids 3, 5 and 8 give "3-5-8".
            string str = null;
            for (int i = 0; i < _PLANE001001.ModelRelate.Count; i++)
            {
                if (str == null)
                {
                    if (_PLANE001001.ModelRelate[i].IfChoice)
                    {
                        str = str + _PLANE001001.ModelRelate[i].ModelId.ToString();
                    }
                }
                else
                {
                    if (_PLANE001001.ModelRelate[i].IfChoice)
                    {
                        str = str + "-" + _PLANE001001.ModelRelate[i].ModelId.ToString();
                    }
                }

                if (_PLANE001001.ModelRelate[i].IfChoice)
                {
                    _WALL001002.PlotFloorList[Index].ModeIdList.Add(_PLANE001001.ModelRelate[i].ModelId);
                }
            }

            // With nothing ticked, ModelIds becomes an empty string instead of null.
            if (str != null)
            {
                _WALL001002.PlotFloorList[Index].ModelIds =str;
            }
            else
            {
                _WALL001002.PlotFloorList[Index].ModelIds = "";
            }
        }

        private void Window_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
            {
                Close();
            }
        }
    }
}
