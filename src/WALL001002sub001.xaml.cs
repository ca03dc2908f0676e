/*
 * Shows a checklist of the project's levels for one entry of PlotFloorList, so the user can pick
 * which levels that entry spans and edit the IfBottStren flag for each level. The constructor
 * builds LevelInfo from Revit Level elements sorted by elevation and pre-ticks the levels already
 * stored for the entry. ShowUsedCell enables only the rows between the neighbouring non-empty
 * entries. Window_Closing checks that the ticked rows form one unbroken run of at least two, then
 * writes the metre values back into the shared WALL001002 object. Both the Confirm button and the
 * Escape key close the window through Window_Closing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;

using System.Collections.ObjectModel;
using System.Windows.Controls.Primitives;

using Autodesk.Revit.DB;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.UI;

using CommonBase;
using CommonWallAssembly;
using CommonBaseAssembly;

namespace WallDesign
{
    /// <summary>
    /// WALL001002sub001_Wpf.xaml 的交互逻辑
    /// </summary>
    public partial class WALL001002sub001_Wpf : Window
    {
        /// <summary>
        /// Replaced by the constructor argument; Window_Closing writes its results into the object
        /// held here.
        /// </summary>
        WALL001002 _WALL001002 = new WALL001002();

        /// <summary>
        /// Position of the edited entry in PlotFloorList, which the constructor and Window_Closing
        /// both use.
        /// </summary>
        int Index = -1;
        /// <summary>
        /// One row per level, sorted by ascending elevation; FloorLevel holds millimetres, while
        /// PlotFloorList holds metres.
        /// </summary>
        ObservableCollection<ChoiceFloorInfo> LevelInfo = new ObservableCollection<ChoiceFloorInfo>();
        public WALL001002sub001_Wpf(Document Doc, ExternalCommandData CommandData, int ModelId, ref WALL001002 wall001002,int PlotIndex)
        {
            this.InitializeComponent();
            _WALL001002 = wall001002;
            Index = PlotIndex;

            List<Level> FloorLevelList = new List<Level>();
            // Each Level is kept if one of its parameters named "CodeVer" has a string value that
            // contains the text of ModelId.
            IList<Element> LevelElementList = new FilteredElementCollector(Doc).OfClass(typeof(Level)).ToElements();
            foreach (Element ele in LevelElementList)
            {
                foreach (Parameter para in (ele as Level).Parameters)
                {
                    if (para.Definition.Name == "CodeVer" && para.AsString() != null && para.AsString().Contains(ModelId.ToString()))
                    {
                        FloorLevelList.Add(ele as Level);
                    }
                }
            }
            // When at most one level is tagged for this model, every level in the document is used
            // instead.
            if (FloorLevelList.Count <= 1)
            {
                foreach (Element ele in LevelElementList)
                {
                    FloorLevelList.Add(ele as Level);
                }
            }


            // Ascending order makes row 0 the lowest level, and it lets Window_Closing treat
            // adjacent rows as consecutive floors.
            FloorLevelList.Sort((a, b) => a.Elevation.CompareTo(b.Elevation));


            for (int F = 0; F < FloorLevelList.Count; F++)
            {
                bool IfChoice = false;
                // Revit elevations are in feet, so 304.8 gives millimetres and /1000 gives metres;
                // for example 9.84252 ft becomes 3.000 m. The row is pre-ticked if this entry
                // already stores a level with that value, and setting the index past Count ends
                // the search at the first match.
                for (int PlotIndex1 = 0; PlotIndex1 < _WALL001002.PlotFloorList[Index].LevelList.Count; PlotIndex1++)
                {
                    if (MathCal.IsNumAlmostEqual(FloorLevelList[F].Elevation * 304.8 / 1000, _WALL001002.PlotFloorList[Index].LevelList[PlotIndex1], 1))
                    {
                        IfChoice = true;
                        PlotIndex1 = _WALL001002.PlotFloorList[Index].LevelList.Count + 2;
                    }
                }

                // The lowest level gets its own label; the other rows are labelled with their
                // index F.
                if (F == 0)
                {
                    ChoiceFloorInfo ChoiceFloorInfo = new CommonBaseAssembly.ChoiceFloorInfo
                    {
                        IfChoice = IfChoice,
                        FloorIndex = "顶板",
                        FloorLevel = FloorLevelList[F].Elevation * 304.8,
                        FloorLevelStr = "板顶标高：" + (FloorLevelList[F].Elevation * 304.8 / 1000).ToString("0.000") + "（m）"
                    };
                    LevelInfo.Add(ChoiceFloorInfo);
                }
                else
                {
                    ChoiceFloorInfo ChoiceFloorInfo = new CommonBaseAssembly.ChoiceFloorInfo
                    {
                        IfChoice = IfChoice,
                        FloorIndex = "第 " + F.ToString() + " 层",
                        FloorLevel = FloorLevelList[F].Elevation * 304.8,
                        FloorLevelStr = "板顶标高：" + (FloorLevelList[F].Elevation * 304.8 / 1000).ToString("0.000") + "（m）"
                    };
                    LevelInfo.Add(ChoiceFloorInfo);
                }
            }

            // Every entry is searched, not just the edited one, so IfBottStren also shows for
            // levels owned by other entries. The outer pl loop does not stop, so a later entry
            // that shares a level overwrites the value from an earlier one.
            for (int fl = 0; fl < LevelInfo.Count; fl++)
            {
                for (int pl = 0; pl < _WALL001002.PlotFloorList.Count; pl++)
                {
                    for (int pll = 0; pll < _WALL001002.PlotFloorList[pl].LevelList.Count; pll++)
                    {
                        if (MathCal.IsNumAlmostEqual(LevelInfo[fl].FloorLevel, _WALL001002.PlotFloorList[pl].LevelList[pll] * 1000, 10))
                        {
                            LevelInfo[fl].IfBottStren = _WALL001002.PlotFloorList[pl].IfBottStrenList[pll];

                            pll = _WALL001002.PlotFloorList[pl].LevelList.Count + 2;
                        }
                    }
                }
            }

            DataGridFloor.DataContext = LevelInfo;
            Icon = StruResource.WelviVioIconWPF;
        }
        /// <summary>
        /// Call this only after the grid has generated its row containers, because
        /// ContainerFromIndex returns null for rows that are not yet realised. It first disables
        /// the first three cells of every row, then re-enables them only within the range the
        /// neighbouring entries allow.
        /// </summary>
        public void ShowUsedCell(WALL001002 wall001002, int PlotIndex)
        {  
            for (int i = 0; i < LevelInfo.Count; i++)
            {
                DataGridRow row = (System.Windows.Controls.DataGridRow)DataGridFloor.ItemContainerGenerator.ContainerFromIndex(i);

                DataGridCellsPresenter presenter = GetVisualChild<DataGridCellsPresenter>(row);

                DataGridCell cell0 = (DataGridCell)presenter.ItemContainerGenerator.ContainerFromIndex(0);
                cell0.IsEnabled = false;

                DataGridCell cell1 = (DataGridCell)presenter.ItemContainerGenerator.ContainerFromIndex(1);
                cell1.IsEnabled = false;

                DataGridCell cell2 = (DataGridCell)presenter.ItemContainerGenerator.ContainerFromIndex(2);
                cell2.IsEnabled = false;
            }

            // With no neighbouring entries, the allowed range covers every row.
            int first = 0;
            int last = LevelInfo.Count - 1;

            if (PlotIndex > 0)
            {
                // Walks backwards to the nearest earlier entry that has levels, and starts the
                // range at the row that matches that entry's highest level, so the two entries
                // share that boundary row.
                for (int i = PlotIndex - 1; i >= 0; i--)
                {
                    if (wall001002.PlotFloorList[i].LevelList.Count > 0)
                    {
                        for (int fl = 0; fl < LevelInfo.Count; fl++)
                        {
                            if (MathCal.IsNumAlmostEqual(LevelInfo[fl].FloorLevel, wall001002.PlotFloorList[i].LevelList.Last() * 1000, 10))
                            {
                                first = fl;

                                fl = LevelInfo.Count + 2;
                            }
                        }

                        i = -1;
                    }
                }
            }

            if (PlotIndex < (LevelInfo.Count - 1))
            {
                // Walks forward to the nearest later entry that has levels, and ends the range at
                // that entry's lowest level. For example, with 6 rows, a previous top at row 2 and
                // a next bottom at row 4, rows 2 to 4 are enabled.
                for (int i = PlotIndex + 1; i < wall001002.PlotFloorList.Count; i++)
                {
                    if (wall001002.PlotFloorList[i].LevelList.Count > 0)
                    {
                        for (int fl = 0; fl < LevelInfo.Count; fl++)
                        {
                            if (MathCal.IsNumAlmostEqual(LevelInfo[fl].FloorLevel, wall001002.PlotFloorList[i].LevelList.First() * 1000, 10))
                            {
                                last = fl;

                                fl = LevelInfo.Count + 2;
                            }
                        }

                        i = wall001002.PlotFloorList.Count + 2;
                    }
                }
            }
            
            // If the bounds meet or cross, no row is re-enabled.
            if (last > first)
            {
                
                for (int i = first; i <= last; i++)
                {
                    DataGridRow row = (System.Windows.Controls.DataGridRow)DataGridFloor.ItemContainerGenerator.ContainerFromIndex(i);

                    DataGridCellsPresenter presenter = GetVisualChild<DataGridCellsPresenter>(row);

                    DataGridCell cell0 = (DataGridCell)presenter.ItemContainerGenerator.ContainerFromIndex(0);
                    cell0.IsEnabled = true;

                    DataGridCell cell1 = (DataGridCell)presenter.ItemContainerGenerator.ContainerFromIndex(1);
                    cell1.IsEnabled = true;

                    DataGridCell cell2 = (DataGridCell)presenter.ItemContainerGenerator.ContainerFromIndex(2);
                    cell2.IsEnabled = true;
                }
            }

            // The fourth cell stays editable only on rows whose first cell is enabled.
            for (int i = 0; i < LevelInfo.Count; i++)
            {
                DataGridRow row = (System.Windows.Controls.DataGridRow)DataGridFloor.ItemContainerGenerator.ContainerFromIndex(i);

                DataGridCellsPresenter presenter = GetVisualChild<DataGridCellsPresenter>(row);

                DataGridCell cell0 = (DataGridCell)presenter.ItemContainerGenerator.ContainerFromIndex(0);
                if (!cell0.IsEnabled)
                {
                    DataGridCell cell3 = (DataGridCell)presenter.ItemContainerGenerator.ContainerFromIndex(3);
                    cell3.IsEnabled = false;
                }
            }
        }
       


        /// <summary>
        /// Depth-first search of the visual tree that returns the first descendant of type T, or
        /// null if there is none. The row's cells presenter is found this way.
        /// </summary>
        public static T GetVisualChild<T>(System.Windows.Media.Visual parent) where T : System.Windows.Media.Visual
        {
            T child = default(T);
            int numVisuals = VisualTreeHelper.GetChildrenCount(parent);

            for (int i = 0; i < numVisuals; i++)
            {
                System.Windows.Media.Visual v = (System.Windows.Media.Visual)VisualTreeHelper.GetChild(parent, i);
                child = v as T;
                if (child == null)
                {
                    child = GetVisualChild<T>(v);
                }
                if (child != null)
                {
                    break;
                }
            }
            return child;
        }
        private void ButtonSelectAll_Click(object sender, RoutedEventArgs e)
        {
            // Ticks only the rows that ShowUsedCell left enabled, judged by their first cell.
            for (int i=0;i<LevelInfo.Count;i++)
            {
                DataGridRow row = (System.Windows.Controls.DataGridRow)DataGridFloor.ItemContainerGenerator.ContainerFromIndex(i);

                DataGridCellsPresenter presenter = GetVisualChild<DataGridCellsPresenter>(row);

                DataGridCell cell = (DataGridCell)presenter.ItemContainerGenerator.ContainerFromIndex(0);

                if(cell.IsEnabled)
                {
                    LevelInfo[i].IfChoice = true;
                }

            }
        }


        private void ButtonSelectNon_Click(object sender, RoutedEventArgs e)
        {
            // Clears every row, including rows that are disabled.
            for (int i = 0; i < LevelInfo.Count; i++)
            {
                LevelInfo[i].IfChoice = false;
            }
        }

        private void ButtonConfirm_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Runs for the Confirm button, the Escape key and the title-bar close alike, so every way
        /// of closing goes through this validation and write-back.
        /// </summary>
        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // The entry's two parallel lists are cleared before validation and rebuilt afterwards.
            _WALL001002.PlotFloorList[Index].LevelList.Clear();
            _WALL001002.PlotFloorList[Index].IfBottStrenList.Clear();

            int sum = 0;
            int LastFirst = 0;
            int LastSecond = 0;
            // sum counts the ticked rows. LastFirst is set when an unticked row follows a ticked
            // one, and LastSecond when a ticked row follows that gap. For example, ticks T,F,T
            // give sum 2 with both flags set, and the close is rejected; T,T,F is accepted.
            for (int i =0;i<LevelInfo.Count;i++)
            {
                if (LevelInfo[i].IfChoice)
                {
                    sum++;
                }

                if (sum > 0 && LevelInfo[i].IfChoice == false)
                {
                    LastFirst = 1;
                }

                if (LastFirst == 1 && LevelInfo[i].IfChoice == true)
                {
                    LastSecond = 1;
                }
            }

            // Rejects a single ticked level or a broken run. Zero ticked levels is allowed and
            // empties the entry.
            if (sum == 1 || (LastFirst == 1 && LastSecond == 1))
            {
                System.Windows.Forms.MessageBox.Show("请正确选择层及层板顶标高!");
                e.Cancel = true;
                return;
            }


            // Because rows are sorted, LevelList is rebuilt in ascending metres, and
            // IfBottStrenList stays index-aligned with it.
            for (int i = 0; i < LevelInfo.Count; i++)
            {
                if (LevelInfo[i].IfChoice)
                {
                    _WALL001002.PlotFloorList[Index].LevelList.Add(LevelInfo[i].FloorLevel / 1000);
                    _WALL001002.PlotFloorList[Index].IfBottStrenList.Add(LevelInfo[i].IfBottStren);
                }
            }

            if(_WALL001002.PlotFloorList[Index].LevelList.Count>0)
            {
                // The label is built from the lowest and highest levels, for example
                // "3.000~12.000（m）".
                _WALL001002.PlotFloorList[Index].PlotFloorLevel = _WALL001002.PlotFloorList[Index].LevelList.First().ToString("0.000") + "~" + _WALL001002.PlotFloorList[Index].LevelList.Last().ToString("0.000") + "（m）";
                _WALL001002.PlotFloorList[Index].PlotName = _WALL001002.PlotFloorList[Index].PlotFloorLevel + "标高墙";
            }
            else
            {
                _WALL001002.PlotFloorList[Index].PlotFloorLevel = "";
                _WALL001002.PlotFloorList[Index].PlotName = "";
            }

            // Copies each row's IfBottStren into every entry that holds the same level, so a
            // boundary level shared by two entries keeps one value.
            for (int fl = 0; fl < LevelInfo.Count; fl++)
            {
                for (int pl = 0; pl < _WALL001002.PlotFloorList.Count; pl++)
                {
                    for (int pll = 0; pll < _WALL001002.PlotFloorList[pl].LevelList.Count; pll++)
                    {
                        if (MathCal.IsNumAlmostEqual(LevelInfo[fl].FloorLevel, _WALL001002.PlotFloorList[pl].LevelList[pll] * 1000, 10))
                        {
                            _WALL001002.PlotFloorList[pl].IfBottStrenList[pll] = LevelInfo[fl].IfBottStren;

                            pll = _WALL001002.PlotFloorList[pl].LevelList.Count + 2;
                        }
                    }
                }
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
