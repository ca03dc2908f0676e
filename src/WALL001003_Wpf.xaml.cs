using Autodesk.Revit.UI.Events;
using System;
using System.Windows.Controls;

namespace WallDesign
{
    public class WALL001001sub001_Wpf : System.Windows.Window, System.Windows.Markup.IComponentConnector
    {
        //拷贝自CommonWallAssembly
        private CommonWallAssembly.WALL001001 ConclusionItem = new CommonWallAssembly.WALL001001();
        //用int值代表选择的是边带还是跨中，1代表边带筋，2代表边带筋分布，3代表跨中筋，4代表跨中筋分布
        private int DiaType = -1;
        private System.Collections.ObjectModel.ObservableCollection<CommonBaseAssembly.ChoiceDiaInfo> _ObservableCollection = new System.Collections.ObjectModel.ObservableCollection<CommonBaseAssembly.ChoiceDiaInfo>();

        #region wpf
        internal System.Windows.Controls.Grid MainGrid;
        internal System.Windows.Controls.DataGrid DataGridDiam;
        internal System.Windows.Controls.Button ButtonSelectAll;
        internal System.Windows.Controls.Button ButtonSelectNon;
        internal System.Windows.Controls.Button ButtonConfirm;
        private bool _contentLoaded;
        #endregion


        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public WALL001001sub001_Wpf(Autodesk.Revit.DB.Document Doc, Autodesk.Revit.UI.ExternalCommandData CommandData, int DiaType, ref CommonWallAssembly.WALL001001 wall001001)
        {
            this.InitializeComponent();
            this.ConclusionItem = wall001001;
            this.DiaType = DiaType;
            //面板初始化赋值
            if (DiaType == 1)
            {
                //对数据集合赋初值
                _ObservableCollection.Add(new CommonBaseAssembly.ChoiceDiaInfo(12));
                _ObservableCollection.Add(new CommonBaseAssembly.ChoiceDiaInfo(14));
                _ObservableCollection.Add(new CommonBaseAssembly.ChoiceDiaInfo(16));
                _ObservableCollection.Add(new CommonBaseAssembly.ChoiceDiaInfo(18));
                _ObservableCollection.Add(new CommonBaseAssembly.ChoiceDiaInfo(20));
                _ObservableCollection.Add(new CommonBaseAssembly.ChoiceDiaInfo(22));
                _ObservableCollection.Add(new CommonBaseAssembly.ChoiceDiaInfo(25));
                _ObservableCollection.Add(new CommonBaseAssembly.ChoiceDiaInfo(28));
                _ObservableCollection.Add(new CommonBaseAssembly.ChoiceDiaInfo(32));
                //前期选择直径筛选
                for (int i = 0; i < ConclusionItem.list_Num0.Count; i++)
                {
                    for (int j = 0; j < _ObservableCollection.Count; j++)
                    {
                        if (_ObservableCollection[j].TheDia == ConclusionItem.list_Num0[i])
                        {
                            _ObservableCollection[j].IfChoice = true;
                        }
                    }
                }
            }
            else if (DiaType == 2)
            {
                //对数据集合赋初值
                _ObservableCollection.Add(new CommonBaseAssembly.ChoiceDiaInfo(6));
                _ObservableCollection.Add(new CommonBaseAssembly.ChoiceDiaInfo(8));
                _ObservableCollection.Add(new CommonBaseAssembly.ChoiceDiaInfo(10));
                _ObservableCollection.Add(new CommonBaseAssembly.ChoiceDiaInfo(12));
                _ObservableCollection.Add(new CommonBaseAssembly.ChoiceDiaInfo(14));
                _ObservableCollection.Add(new CommonBaseAssembly.ChoiceDiaInfo(16));
                _ObservableCollection.Add(new CommonBaseAssembly.ChoiceDiaInfo(18));
                _ObservableCollection.Add(new CommonBaseAssembly.ChoiceDiaInfo(20));
                _ObservableCollection.Add(new CommonBaseAssembly.ChoiceDiaInfo(22));
                //前期选择直径筛选
                for (int i = 0; i < ConclusionItem.list_Num1.Count; i++)
                {
                    for (int j = 0; j < _ObservableCollection.Count; j++)
                    {
                        if (_ObservableCollection[j].TheDia == ConclusionItem.list_Num1[i])
                        {
                            _ObservableCollection[j].IfChoice = true;
                        }
                    }
                }
            }
            else if (DiaType == 3)
            {
                //对数据集合赋初值
                _ObservableCollection.Add(new CommonBaseAssembly.ChoiceDiaInfo(8));
                _ObservableCollection.Add(new CommonBaseAssembly.ChoiceDiaInfo(10));
                _ObservableCollection.Add(new CommonBaseAssembly.ChoiceDiaInfo(12));
                _ObservableCollection.Add(new CommonBaseAssembly.ChoiceDiaInfo(14));
                _ObservableCollection.Add(new CommonBaseAssembly.ChoiceDiaInfo(16));
                _ObservableCollection.Add(new CommonBaseAssembly.ChoiceDiaInfo(18));
                _ObservableCollection.Add(new CommonBaseAssembly.ChoiceDiaInfo(20));
                _ObservableCollection.Add(new CommonBaseAssembly.ChoiceDiaInfo(22));
                _ObservableCollection.Add(new CommonBaseAssembly.ChoiceDiaInfo(28));
                //前期选择直径筛选
                for (int i = 0; i < ConclusionItem.list_Num3.Count; i++)
                {
                    for (int j = 0; j < _ObservableCollection.Count; j++)
                    {
                        if (_ObservableCollection[j].TheDia == ConclusionItem.list_Num3[i])
                        {
                            _ObservableCollection[j].IfChoice = true;
                        }
                    }
                }
            }
            else if (DiaType == 4)
            {
                //对数据集合赋初值
                _ObservableCollection.Add(new CommonBaseAssembly.ChoiceDiaInfo(8));
                _ObservableCollection.Add(new CommonBaseAssembly.ChoiceDiaInfo(10));
                _ObservableCollection.Add(new CommonBaseAssembly.ChoiceDiaInfo(12));
                _ObservableCollection.Add(new CommonBaseAssembly.ChoiceDiaInfo(14));
                _ObservableCollection.Add(new CommonBaseAssembly.ChoiceDiaInfo(16));
                _ObservableCollection.Add(new CommonBaseAssembly.ChoiceDiaInfo(18));
                _ObservableCollection.Add(new CommonBaseAssembly.ChoiceDiaInfo(20));
                _ObservableCollection.Add(new CommonBaseAssembly.ChoiceDiaInfo(22));
                _ObservableCollection.Add(new CommonBaseAssembly.ChoiceDiaInfo(28));
                //前期选择直径筛选
                for (int i = 0; i < ConclusionItem.list_Num5.Count; i++)
                {
                    for (int j = 0; j < _ObservableCollection.Count; j++)
                    {
                        if (_ObservableCollection[j].TheDia == ConclusionItem.list_Num5[i])
                        {
                            _ObservableCollection[j].IfChoice = true;
                        }
                    }
                }
            }
            //DataGrid数据源赋值
            DataGridDiam.DataContext = this._ObservableCollection;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void ButtonSelectAll_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            for (int i = 0; i < _ObservableCollection.Count; i++)
            {
                _ObservableCollection[i].IfChoice = true;
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void ButtonSelectNon_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            for (int i = 0; i < _ObservableCollection.Count; i++)
            {
                _ObservableCollection[i].IfChoice = false;
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void ButtonConfirm_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            this.Close();
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (DiaType == 1)
            {
                ConclusionItem.list_Num0.Clear();
                ConclusionItem.str_Num0 = null;
                for (int i = 0; i < _ObservableCollection.Count; i++)
                {
                    if (_ObservableCollection[i].IfChoice == true)
                    {
                        ConclusionItem.list_Num0.Add(_ObservableCollection[i].TheDia);
                        if (ConclusionItem.str_Num0 == null)
                            ConclusionItem.str_Num0 += _ObservableCollection[i].TheDia.ToString();
                        else
                            ConclusionItem.str_Num0 = ConclusionItem.str_Num0 + "," + _ObservableCollection[i].TheDia.ToString();
                    }
                }
            }
            else if (DiaType == 2)
            {
                ConclusionItem.list_Num1.Clear();
                ConclusionItem.str_Num1 = null;
                for (int i = 0; i < _ObservableCollection.Count; i++)
                {
                    if (_ObservableCollection[i].IfChoice == true)
                    {
                        ConclusionItem.list_Num1.Add(_ObservableCollection[i].TheDia);
                        if (ConclusionItem.str_Num1 == null)
                            ConclusionItem.str_Num1 += _ObservableCollection[i].TheDia.ToString();
                        else
                            ConclusionItem.str_Num1 = ConclusionItem.str_Num1 + "," + _ObservableCollection[i].TheDia.ToString();
                    }
                }
            }
            else if (DiaType == 3)
            {
                ConclusionItem.list_Num3.Clear();
                ConclusionItem.str_Num3 = null;
                for (int i = 0; i < _ObservableCollection.Count; i++)
                {
                    if (_ObservableCollection[i].IfChoice == true)
                    {
                        ConclusionItem.list_Num3.Add(_ObservableCollection[i].TheDia);
                        if (ConclusionItem.str_Num3 == null)
                            ConclusionItem.str_Num3 += _ObservableCollection[i].TheDia.ToString();
                        else
                            ConclusionItem.str_Num3 = ConclusionItem.str_Num3 + "," + _ObservableCollection[i].TheDia.ToString();
                    }
                }
            }
            else if (DiaType == 4)
            {
                ConclusionItem.list_Num5.Clear();
                ConclusionItem.str_Num5 = null;
                for (int i = 0; i < _ObservableCollection.Count; i++)
                {
                    if (_ObservableCollection[i].IfChoice == true)
                    {
                        ConclusionItem.list_Num5.Add(_ObservableCollection[i].TheDia);
                        if (ConclusionItem.str_Num5 == null)
                            ConclusionItem.str_Num5 += _ObservableCollection[i].TheDia.ToString();
                        else
                            ConclusionItem.str_Num5 = ConclusionItem.str_Num5 + "," + _ObservableCollection[i].TheDia.ToString();
                    }
                }
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void Window_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (e.Key == System.Windows.Input.Key.Escape)
            {
                this.Close();
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        [System.Diagnostics.DebuggerNonUserCode()]
        [System.CodeDom.Compiler.GeneratedCode("PresentationBuildTasks", "4.0.0.0")]
        public void InitializeComponent()
        {
            if (this._contentLoaded)
            {
                return;
            }
            this._contentLoaded = true;
            System.Uri resourceLocater = new System.Uri("/WallDesign;component/wall001003/wall001003sub001_wpf.xaml", System.UriKind.Relative);

#line 1 "..\..\WALL001003\WALL001003sub001_Wpf.xaml"
            System.Windows.Application.LoadComponent(this, resourceLocater);

#line default
#line hidden
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        [System.CodeDom.Compiler.GeneratedCode("PresentationBuildTasks", "4.0.0.0")]
        [System.Diagnostics.DebuggerNonUserCode()]
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        void System.Windows.Markup.IComponentConnector.Connect(int connectionId, object target)
        {
            switch (connectionId)
            {
                case 1:

#line 8 "..\..\WALL001003\WALL001003sub001_Wpf.xaml"
                    ((WALL001001sub001_Wpf)(target)).Closing += new System.ComponentModel.CancelEventHandler(this.Window_Closing);

#line default
#line hidden

#line 8 "..\..\WALL001003\WALL001003sub001_Wpf.xaml"
                    ((WALL001001sub001_Wpf)(target)).KeyDown += new System.Windows.Input.KeyEventHandler(this.Window_KeyDown);

#line default
#line hidden
                    return;
                case 2:
                    this.MainGrid = ((System.Windows.Controls.Grid)(target));
                    return;
                case 3:

#line 47 "..\..\WALL001003\WALL001003sub001_Wpf.xaml"
                    this.DataGridDiam = ((System.Windows.Controls.DataGrid)(target));

#line default
#line hidden
                    return;
                case 4:
                    this.ButtonSelectAll = ((System.Windows.Controls.Button)(target));

#line 78 "..\..\WALL001003\WALL001003sub001_Wpf.xaml"
                    this.ButtonSelectAll.Click += new System.Windows.RoutedEventHandler(this.ButtonSelectAll_Click);

#line default
#line hidden
                    return;
                case 5:
                    this.ButtonSelectNon = ((System.Windows.Controls.Button)(target));

#line 83 "..\..\WALL001003\WALL001003sub001_Wpf.xaml"
                    this.ButtonSelectNon.Click += new System.Windows.RoutedEventHandler(this.ButtonSelectNon_Click);

#line default
#line hidden
                    return;
                case 6:
                    this.ButtonConfirm = ((System.Windows.Controls.Button)(target));

#line 88 "..\..\WALL001003\WALL001003sub001_Wpf.xaml"
                    this.ButtonConfirm.Click += new System.Windows.RoutedEventHandler(this.ButtonConfirm_Click);

#line default
#line hidden
                    return;
                default:
                    this._contentLoaded = true;
                    return;
            }
        }
    }

}
