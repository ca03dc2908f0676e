/*
 * Backs a WPF window that edits a wall model's table of plot floors and lets the user mark point
 * locations on Revit plan views. The constructor loads saved data into wallModel when a model path
 * is found, binds the window to that model and the grid to its PlotFloorList, and the Closing
 * handler saves it back under the same kind of path check. Button handlers read the grid's
 * selected row and pass wallModel by reference, with that row index, to two child windows that
 * edit the row. The picking handler hides this window, draws revision clouds around stored points,
 * and toggles points in a loop until a pick throws, such as on cancel.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Shapes;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Architecture;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using CommonWallAssembly;
using CommonPlaneAssembly;
using CommonBaseAssembly;
using DataGrid = System.Windows.Controls.DataGrid;
using System.Collections.ObjectModel;
using CommonBase;
using Application = Autodesk.Revit.ApplicationServices.Application;

namespace WallDesign
{
    /// <summary>
    /// WALL001002_Wpf.xaml 的交互逻辑
    /// </summary>
    public partial class WALL001002_Wpf : Window
    {
        /// <summary>
        /// Revit document used for collectors, transactions and the model path lookup; set once in
        /// the constructor.
        /// </summary>
        public Document doc;
        /// <summary>
        /// Supplies the active UI document for view switching and point picking.
        /// </summary>
        public ExternalCommandData commandData;
        /// <summary>
        /// Starts as an empty instance and is filled by LoadData in the constructor; child windows
        /// receive this field by ref, so they can reassign the field itself, not only change its
        /// contents.
        /// </summary>
        public WALL001002 wallModel = new WALL001002();

        //全局计算书配筋信息
        public PLANE001001 cur_plane001 = new PLANE001001();
        /// <summary>
        /// The plane passed in decides, through its ModelRelate count, how a new floor row is set
        /// up in dataGridAdd_Click.
        /// </summary>
        public WALL001002_Wpf(Document Doc, ExternalCommandData CommandData, PLANE001001 Cur_plane001)
        {
            this.cur_plane001=Cur_plane001;
            InitializeComponent();

            this.Icon = StruResource.WelviVioIconWPF;

            //initial variables
            this.doc = Doc;
            this.commandData = CommandData;

            // Data is loaded only when a model path can be resolved; otherwise the empty wallModel
            // is what gets bound below.
            if (wallModel.GetRevitModelPath(this.doc, this.commandData))
            {
                wallModel.LoadData();
            }

            //绑定数据
            this.DataContext = wallModel;
            // Handlers below use the grid's SelectedIndex directly as an index into PlotFloorList.
            this.dataGrid.DataContext = wallModel.PlotFloorList;
        }

        //选择计算模型楼层
        private void ModelFloor_Choose_Click(object sender, RoutedEventArgs e)
        {
            // SelectedIndex is -1 when no row is selected; only the first branch tests for that.
            int focusIdx = this.dataGrid.SelectedIndex;

            // A ModelIds of "1" is the default given to new rows when no single model could be
            // chosen, and leads to the row-detail window instead.
            if (focusIdx >= 0 && this.wallModel.PlotFloorList[focusIdx].ModelIds == "1")
            {
                TaskDialog taskDialog = new TaskDialog("STR_1102");
                taskDialog.TitleAutoPrefix = false;
                taskDialog.MainContent = "STR_1114";
                taskDialog.AddCommandLink(TaskDialogCommandLinkId.CommandLink1, "STR_1202");
                taskDialog.AddCommandLink(TaskDialogCommandLinkId.CommandLink2, "STR_1236");

                // The focusIdx test repeats the one above and always holds here.
                if (taskDialog.Show() == TaskDialogResult.CommandLink1 && focusIdx >= 0)
                {
                    WALL001002sub002_Wpf win = new WALL001002sub002_Wpf(this.doc, this.commandData, ref this.wallModel, focusIdx);
                    win.Owner = this;
                    win.ShowDialog();
                    return;
                }
            }
            else
            {
                try
                {
                    // Opens the other child window on the first entry of the row's ModeIdList; any
                    // exception raised while building or showing it ends in the message of the
                    // catch below.
                    WALL001002sub001_Wpf win = new WALL001002sub001_Wpf(this.doc, this.commandData, this.wallModel.PlotFloorList[focusIdx].ModeIdList[0], ref this.wallModel, focusIdx);
                    win.Owner = this;

                    ObservableCollection<ChoiceFloorInfo> floorInfos = win.DataGridFloor.DataContext as ObservableCollection<ChoiceFloorInfo>;
                    // Fewer than two floor entries in the child window's grid is routed to the
                    // same message by throwing.
                    if (floorInfos.Count < 2)
                    {
                        throw new Exception();
                    }

                    win.ShowDialog();
                    // Runs only after the modal dialog has closed, with the same row index.
                    win.ShowUsedCell(this.wallModel, focusIdx);
                }
                catch
                {
                    System.Windows.MessageBox.Show("STR_1248");
                }
            }
        }

        //在平面上点选约束边缘构件位置
        private void YBZ_Pick_Click(object sender, RoutedEventArgs e)
        {
            int focusIdx = this.dataGrid.SelectedIndex;

            if (focusIdx >= 0)
            {
                // Edits to YBZPtList below change the list held by this row, so they are saved
                // with wallModel on close.
                WallPlotFloorInfo floorInfo = this.wallModel.PlotFloorList[focusIdx];

                // With no levels on the row there is no elevation to find a plan view for, so the
                // user is offered a child window to edit the row instead; ModelIds decides which
                // one.
                if (floorInfo.LevelList.Count == 0)
                {
                    if (floorInfo.ModelIds == "1")
                    {
                        TaskDialog taskDialog = new TaskDialog("STR_1102");
                        taskDialog.TitleAutoPrefix = false;
                        taskDialog.MainContent = "STR_1282";
                        taskDialog.AddCommandLink(TaskDialogCommandLinkId.CommandLink1, "STR_1202");
                        taskDialog.AddCommandLink(TaskDialogCommandLinkId.CommandLink2, "STR_1236");

                        if (taskDialog.Show() == TaskDialogResult.CommandLink1 && focusIdx >= 0)
                        {
                            WALL001002sub002_Wpf win = new WALL001002sub002_Wpf(this.doc, this.commandData, ref this.wallModel, focusIdx);
                            win.Owner = this;
                            win.ShowDialog();
                            return;
                        }
                    }
                    else
                    {
                        TaskDialog taskDialog = new TaskDialog("STR_1102");
                        taskDialog.TitleAutoPrefix = false;
                        taskDialog.MainContent = "STR_1380";
                        taskDialog.AddCommandLink(TaskDialogCommandLinkId.CommandLink1, "STR_1430");
                        taskDialog.AddCommandLink(TaskDialogCommandLinkId.CommandLink2, "STR_1236");

                        if (taskDialog.Show() == TaskDialogResult.CommandLink1 && focusIdx >= 0)
                        {
                            WALL001002sub001_Wpf win = new WALL001002sub001_Wpf(this.doc, this.commandData, floorInfo.ModeIdList[0], ref this.wallModel, focusIdx);
                            win.Owner = this;
                            win.ShowDialog();
                            return;
                        }
                    }
                }
                else
                {
                    UIDocument uiDoc = this.commandData.Application.ActiveUIDocument;
                    IList<Element> viewPlans = new FilteredElementCollector(this.doc).OfClass(typeof(ViewPlan)).ToElements();
                    // Only the row's first level is used to pick the view.
                    double floorLevel = floorInfo.LevelList.First();

                    //切换到对应标高的平面视图
                    int foundCount = 0;
                    // First pass looks only at views whose parameter matches the given name and
                    // value; the break leaves the parameter loop only, so each matching view is
                    // activated in turn, the last one stays active, and foundCount counts them.
                    foreach (View view in viewPlans)
                    {
                        foreach (Parameter param in view.Parameters)
                        {
                            if (param.Definition.Name == "STR_1454" && param.AsString() == "STR_1464")
                            {
                                // Elevation is in feet; times 304.8 divided by 1000 gives metres,
                                // e.g. 10 ft becomes 3.048, which is compared with floorLevel.
                                if (view.GenLevel != null && MathCal.IsNumAlmostEqual(view.GenLevel.Elevation * 304.8 / 1000, floorLevel, 1))
                                {
                                    uiDoc.ActiveView = view;
                                    foundCount++;
                                    break;
                                }
                            }
                        }
                    }

                    // Fallback when no view passed the parameter filter: the first plan view whose
                    // level elevation matches.
                    if (foundCount == 0)
                    {
                        foreach (View view in viewPlans)
                        {
                            if (view != null && view.GenLevel != null)
                            {
                                if (MathCal.IsNumAlmostEqual(view.GenLevel.Elevation * 304.8 / 1000, floorLevel, 1))
                                {
                                    uiDoc.ActiveView = view;
                                    foundCount++;
                                    break;
                                }
                            }
                        }
                    }

                    //云线框半边长（150mm，英尺）
                    List<RevisionCloud> clouds = new List<RevisionCloud>();
                    // 150 mm divided by 304.8 mm per foot gives 0.49212598 ft, so each cloud is a
                    // square 300 mm across centred on its point.
                    double halfSize = 0.49212598425196846;

                    // One Revision is shared by all clouds of this session and deleted with them on exit.
                    Revision revision = null;
                    // Clouds are drawn in whatever view is active now, which the loops above may
                    // have switched.
                    using (Transaction trans = new Transaction(this.doc, "STR_1484"))
                    {
                        trans.Start();
                        revision = Revision.Create(this.doc);
                        // Clouds are added in the same order as YBZPtList, so clouds[k] belongs to
                        // YBZPtList[k]; the removal code below relies on that pairing.
                        foreach (XYZ point in floorInfo.YBZPtList)
                        {
                            List<Curve> curves = new List<Curve>
                            {
                                Autodesk.Revit.DB.Line.CreateBound(point + new XYZ(-halfSize, halfSize, 0), point + new XYZ(halfSize, halfSize, 0)),
                                Autodesk.Revit.DB.Line.CreateBound(point + new XYZ(halfSize, halfSize, 0), point + new XYZ(halfSize, -halfSize, 0)),
                                Autodesk.Revit.DB.Line.CreateBound(point + new XYZ(halfSize, -halfSize, 0), point + new XYZ(-halfSize, -halfSize, 0)),
                                Autodesk.Revit.DB.Line.CreateBound(point + new XYZ(-halfSize, -halfSize, 0), point + new XYZ(-halfSize, halfSize, 0))
                            };
                            clouds.Add(RevisionCloud.Create(this.doc, this.doc.ActiveView, revision.Id, curves));
                        }
                        trans.Commit();
                    }

                    // Hidden so the user can pick in the Revit view; it is shown again in the
                    // catch.
                    this.Visibility = System.Windows.Visibility.Hidden;

                    //循环点选：点中已有位置则删除，否则新增
                    while (true)
                    {
                        try
                        {
                            // Cancelling the pick throws, and every exception in this block ends
                            // the loop through the catch.
                            XYZ pickPoint = uiDoc.Selection.PickPoint("STR_1496");
                            bool removed = false;

                            for (int k = 0; k < floorInfo.YBZPtList.Count; k++)
                            {
                                // A pick whose CalDist to a stored point is at most halfSize
                                // removes that point; only the first such point in list order is
                                // removed per pick.
                                if (MathCal.CalDist(pickPoint, floorInfo.YBZPtList[k], true) <= halfSize)
                                {
                                    floorInfo.YBZPtList.RemoveAt(k);
                                    using (Transaction trans = new Transaction(this.doc, "STR_1554"))
                                    {
                                        trans.Start();
                                        this.doc.Delete(clouds[k].Id);
                                        trans.Commit();
                                    }
                                    // Removed at the same index as the point to keep the two lists
                                    // paired.
                                    clouds.RemoveAt(k);
                                    removed = true;
                                    break;
                                }
                            }

                            // Otherwise the pick becomes a new point with its own cloud, appended
                            // at the end of both lists.
                            if (!removed)
                            {
                                floorInfo.YBZPtList.Add(pickPoint);
                                using (Transaction trans = new Transaction(this.doc, "STR_1484"))
                                {
                                    trans.Start();
                                    List<Curve> curves = new List<Curve>
                                    {
                                        Autodesk.Revit.DB.Line.CreateBound(pickPoint + new XYZ(-halfSize, halfSize, 0), pickPoint + new XYZ(halfSize, halfSize, 0)),
                                        Autodesk.Revit.DB.Line.CreateBound(pickPoint + new XYZ(halfSize, halfSize, 0), pickPoint + new XYZ(halfSize, -halfSize, 0)),
                                        Autodesk.Revit.DB.Line.CreateBound(pickPoint + new XYZ(halfSize, -halfSize, 0), pickPoint + new XYZ(-halfSize, -halfSize, 0)),
                                        Autodesk.Revit.DB.Line.CreateBound(pickPoint + new XYZ(-halfSize, -halfSize, 0), pickPoint + new XYZ(-halfSize, halfSize, 0))
                                    };
                                    clouds.Add(RevisionCloud.Create(this.doc, this.doc.ActiveView, revision.Id, curves));
                                    trans.Commit();
                                }
                            }
                        }
                        catch
                        {
                            // On exit every cloud of this session and the shared revision are
                            // deleted, so only the points in YBZPtList remain, not the markings.
                            using (Transaction trans = new Transaction(this.doc, "STR_1554"))
                            {
                                trans.Start();
                                foreach (RevisionCloud cloud in clouds)
                                {
                                    this.doc.Delete(cloud.Id);
                                }
                                this.doc.Delete(revision.Id);
                                trans.Commit();
                            }
                            // Shows this window again, modally.
                            this.ShowDialog();
                            break;
                        }
                    }
                }
            }
        }

        //新建层高表
        private void dataGridAdd_Click(object sender, RoutedEventArgs e)
        {
            // The row is built before the checks and dropped if no model is related to the plane.
            WallPlotFloorInfo wall_plotfloorinfo = new WallPlotFloorInfo();

            // Index is 1-based: with three rows the new one gets 4.
            wall_plotfloorinfo.Index = this.wallModel.PlotFloorList.Count + 1;
            wall_plotfloorinfo.ISDRAWFLOOR = true;
            wall_plotfloorinfo.PlotFloorLevel = "1";
            wall_plotfloorinfo.ModelIds = "1";
            wall_plotfloorinfo.YBZFloor = true;

            // With no related model nothing is added and the user is told to choose a model first.
            if(this.cur_plane001.ModelRelate.Count==0)
            {
                System.Windows.MessageBox.Show("该楼层平面没有选择结构计算模型，请先从设计计算书中的模型中选择对应的计算模型");
                return;
            }

            //如果该楼层平面只有一个计算模型，直接选取该模型参加计算
            if(this.cur_plane001.ModelRelate.Count==1)
            {
                // Replaces the default ModelIds of "1", so this row no longer takes the "1"
                // branches in the click handlers above; id 1 and the single model's path are
                // recorded. With two or more related models the row keeps "1".
                wall_plotfloorinfo.ModelIds = "整楼";
                wall_plotfloorinfo.ModeIdList.Add(1);
                wall_plotfloorinfo.ModePathList.Add(cur_plane001.ModelRelate[0].ModelPath);
            }

            this.wallModel.PlotFloorList.Add(wall_plotfloorinfo);
        }

        //剔除层高表
        private void dataGridRemove_Click(object sender, RoutedEventArgs e)
        {
            int focusIdx = this.dataGrid.SelectedIndex;

            if (focusIdx >= 0)
            {
                // Selecting the previous row keeps focus near the deleted one; removing row 0
                // gives -1, which leaves no row selected.
                this.wallModel.PlotFloorList.RemoveAt(focusIdx);
                this.dataGrid.SelectedIndex = focusIdx - 1;
                this.dataGrid.Focus();
            }
            else
            {
                System.Windows.Forms.MessageBox.Show(@"请选择需删除的行");
            }
        }

        private void CopyLevel_Expand_Click(object sender, RoutedEventArgs e)
        {
            
        }

        private void Expand_Default(object sender, RoutedEventArgs e)
        {
            
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
         
        }

        //展开行细分
        private void Details_Row_Details_Click(object sender, RoutedEventArgs e)
        {
            int focusIdx = this.dataGrid.SelectedIndex;

            if (focusIdx >= 0)
            {
                // Opens the same row-detail window used by the other handlers; nothing happens
                // without a selection.
                WALL001002sub002_Wpf win = new WALL001002sub002_Wpf(this.doc, this.commandData, ref this.wallModel, focusIdx);
                win.Owner = this;
                win.ShowDialog();
            }
        }

        private void KeyEvent_ESCClose(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
            {
                // Closing through Escape also runs Wall001002_Window_Closing, so the data is
                // saved.
                this.Close();
            }
        }

        private void Wall001002_Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Saving uses the same path lookup as loading but passes false; nothing is saved when
            // it returns false.
            if (wallModel.GetRevitModelPath(this.doc, this.commandData, false))
            {
                wallModel.SaveData();
            }
        }
    }
}
