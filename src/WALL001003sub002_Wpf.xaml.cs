using Autodesk.Revit.UI.Events;
using System;
using System.Windows.Controls;

namespace WallDesign
{
    /// <summary>
    /// WALL001001sub002_Wpf.xaml 的交互逻辑
    /// </summary>
    public class WALL001001sub002_Wpf : System.Windows.Window, System.Windows.Markup.IComponentConnector
    {
        //拷贝自CommonWallAssembly
        private CommonWallAssembly.WALL001001 ConclusionItem = new CommonWallAssembly.WALL001001();
        //用int值代表选择的间距类型，1、2、3分别对应list_Num2、list_Num4、list_Num6
        private int DistType = -1;
        //强类型的数据集合
        System.Collections.ObjectModel.ObservableCollection<CommonBaseAssembly.ChoiceDistInfo> _ObservableCollection = new System.Collections.ObjectModel.ObservableCollection<CommonBaseAssembly.ChoiceDistInfo>();
        
        #region wpf
        internal System.Windows.Controls.Grid MainGrid;
        internal System.Windows.Controls.DataGrid DataGridSpace;
        internal System.Windows.Controls.Button ButtonSelectAll;
        internal System.Windows.Controls.Button ButtonSelectNon;
        internal System.Windows.Controls.Button ButtonConfirm;
        private bool _contentLoaded;
        #endregion

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public WALL001001sub002_Wpf(Autodesk.Revit.DB.Document Doc, Autodesk.Revit.UI.ExternalCommandData CommandData, int DistType, ref CommonWallAssembly.WALL001001 wall001001)
        {
            this.InitializeComponent();
            this.ConclusionItem = wall001001;
            this.DistType = DistType;

            //对数据集合赋初值
            _ObservableCollection.Add(new CommonBaseAssembly.ChoiceDistInfo(80));
            _ObservableCollection.Add(new CommonBaseAssembly.ChoiceDistInfo(90));
            _ObservableCollection.Add(new CommonBaseAssembly.ChoiceDistInfo(100));
            _ObservableCollection.Add(new CommonBaseAssembly.ChoiceDistInfo(110));
            _ObservableCollection.Add(new CommonBaseAssembly.ChoiceDistInfo(120));
            _ObservableCollection.Add(new CommonBaseAssembly.ChoiceDistInfo(125));
            _ObservableCollection.Add(new CommonBaseAssembly.ChoiceDistInfo(130));
            _ObservableCollection.Add(new CommonBaseAssembly.ChoiceDistInfo(140));
            _ObservableCollection.Add(new CommonBaseAssembly.ChoiceDistInfo(150));
            _ObservableCollection.Add(new CommonBaseAssembly.ChoiceDistInfo(160));
            _ObservableCollection.Add(new CommonBaseAssembly.ChoiceDistInfo(170));
            _ObservableCollection.Add(new CommonBaseAssembly.ChoiceDistInfo(180));
            _ObservableCollection.Add(new CommonBaseAssembly.ChoiceDistInfo(190));
            _ObservableCollection.Add(new CommonBaseAssembly.ChoiceDistInfo(200));
            _ObservableCollection.Add(new CommonBaseAssembly.ChoiceDistInfo(210));
            _ObservableCollection.Add(new CommonBaseAssembly.ChoiceDistInfo(220));
            _ObservableCollection.Add(new CommonBaseAssembly.ChoiceDistInfo(230));
            _ObservableCollection.Add(new CommonBaseAssembly.ChoiceDistInfo(240));
            _ObservableCollection.Add(new CommonBaseAssembly.ChoiceDistInfo(250));
            //面板初始化赋值
            if (DistType == 1)
            {
                //前期选择间距筛选
                for (int i = 0; i < ConclusionItem.list_Num2.Count; i++)
                {
                    for (int j = 0; j < _ObservableCollection.Count; j++)
                    {
                        if (_ObservableCollection[j].TheDist == ConclusionItem.list_Num2[i])
                        {
                            _ObservableCollection[j].IfChoice = true;
                        }
                    }
                }
            }
            else if (DistType == 2)
            {
                //前期选择间距筛选
                for (int i = 0; i < ConclusionItem.list_Num4.Count; i++)
                {
                    for (int j = 0; j < _ObservableCollection.Count; j++)
                    {
                        if (_ObservableCollection[j].TheDist == ConclusionItem.list_Num4[i])
                        {
                            _ObservableCollection[j].IfChoice = true;
                        }
                    }
                }
            }
            else if (DistType == 3)
            {
                //前期选择间距筛选
                for (int i = 0; i < ConclusionItem.list_Num6.Count; i++)
                {
                    for (int j = 0; j < _ObservableCollection.Count; j++)
                    {
                        if (_ObservableCollection[j].TheDist == ConclusionItem.list_Num6[i])
                        {
                            _ObservableCollection[j].IfChoice = true;
                        }
                    }
                }
            }
            //DataGrid数据源赋值
            DataGridSpace.DataContext = this._ObservableCollection;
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
            if (DistType == 1)
            {
                ConclusionItem.list_Num2.Clear();
                ConclusionItem.str_Num2 = null;
                for (int i = 0; i < _ObservableCollection.Count; i++)
                {
                    if (_ObservableCollection[i].IfChoice == true)
                    {
                        ConclusionItem.list_Num2.Add(_ObservableCollection[i].TheDist);
                        if (ConclusionItem.str_Num2 == null)
                            ConclusionItem.str_Num2 += _ObservableCollection[i].TheDist.ToString();
                        else
                            ConclusionItem.str_Num2 = ConclusionItem.str_Num2 + "," + _ObservableCollection[i].TheDist.ToString();
                    }
                }
            }
            else if (DistType == 2)
            {
                ConclusionItem.list_Num4.Clear();
                ConclusionItem.str_Num4 = null;
                for (int i = 0; i < _ObservableCollection.Count; i++)
                {
                    if (_ObservableCollection[i].IfChoice == true)
                    {
                        ConclusionItem.list_Num4.Add(_ObservableCollection[i].TheDist);
                        if (ConclusionItem.str_Num4 == null)
                            ConclusionItem.str_Num4 += _ObservableCollection[i].TheDist.ToString();
                        else
                            ConclusionItem.str_Num4 = ConclusionItem.str_Num4 + "," + _ObservableCollection[i].TheDist.ToString();
                    }
                }
            }
            else if (DistType == 3)
            {
                ConclusionItem.list_Num6.Clear();
                ConclusionItem.str_Num6 = null;
                for (int i = 0; i < _ObservableCollection.Count; i++)
                {
                    if (_ObservableCollection[i].IfChoice == true)
                    {
                        ConclusionItem.list_Num6.Add(_ObservableCollection[i].TheDist);
                        if (ConclusionItem.str_Num6 == null)
                            ConclusionItem.str_Num6 += _ObservableCollection[i].TheDist.ToString();
                        else
                            ConclusionItem.str_Num6 = ConclusionItem.str_Num6 + "," + _ObservableCollection[i].TheDist.ToString();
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
            System.Uri resourceLocater = new System.Uri("/WallDesign;component/wall001003/wall001003sub002_wpf.xaml", System.UriKind.Relative);

#line 1 "..\..\WALL001003\WALL001003sub002_Wpf.xaml"
            System.Windows.Application.LoadComponent(this, resourceLocater);

#line default
#line hidden
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        [System.Diagnostics.DebuggerNonUserCode()]
        [System.CodeDom.Compiler.GeneratedCode("PresentationBuildTasks", "4.0.0.0")]
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        void System.Windows.Markup.IComponentConnector.Connect(int connectionId, object target)
        {
            switch (connectionId)
            {
                case 1:

#line 8 "..\..\WALL001003\WALL001003sub002_Wpf.xaml"
                    ((WALL001001sub002_Wpf)(target)).Closing += new System.ComponentModel.CancelEventHandler(this.Window_Closing);

#line default
#line hidden

#line 8 "..\..\WALL001003\WALL001003sub002_Wpf.xaml"
                    ((WALL001001sub002_Wpf)(target)).KeyDown += new System.Windows.Input.KeyEventHandler(this.Window_KeyDown);

#line default
#line hidden
                    return;
                case 2:
                    this.MainGrid = ((System.Windows.Controls.Grid)(target));
                    return;
                case 3:

#line 47 "..\..\WALL001003\WALL001003sub002_Wpf.xaml"
                    this.DataGridSpace = ((System.Windows.Controls.DataGrid)(target));

#line default
#line hidden
                    return;
                case 4:
                    this.ButtonSelectAll = ((System.Windows.Controls.Button)(target));

#line 78 "..\..\WALL001003\WALL001003sub002_Wpf.xaml"
                    this.ButtonSelectAll.Click += new System.Windows.RoutedEventHandler(this.ButtonSelectAll_Click);

#line default
#line hidden
                    return;
                case 5:
                    this.ButtonSelectNon = ((System.Windows.Controls.Button)(target));

#line 83 "..\..\WALL001003\WALL001003sub002_Wpf.xaml"
                    this.ButtonSelectNon.Click += new System.Windows.RoutedEventHandler(this.ButtonSelectNon_Click);

#line default
#line hidden
                    return;
                case 6:
                    this.ButtonConfirm = ((System.Windows.Controls.Button)(target));

#line 88 "..\..\WALL001003\WALL001003sub002_Wpf.xaml"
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
