/*
 * A dialog that edits the settings for calculation text. It loads stored preferences under the
 * name setcaltext into UserSetInfo and the controls. On OK it parses the controls back into
 * UserSetInfo and writes them to the same preferences. Cancel and Escape close the window without
 * writing, which leaves UserSetInfo with the values loaded at open. Callers read UserSetInfo after
 * the window closes.
 */
using CommonBase;
using CommonBase.Method;
using HongYe.Controls;
using HongYe.Revit;
using System;
using System.Windows;
using System.Windows.Input;

namespace WallDesign.WallCalculationText {
    /// <summary>
    /// WallCalTextSetForm.xaml 的交互逻辑
    /// </summary>
    public partial class WallCalTextSetForm : Window {
        private string MyPath;

        /// <summary>
        /// Init replaces this with a new object, and afterwards only PreserveData changes it.
        /// </summary>
        public UserSetInfo UserSetInfo { get; private set; }

        private CommonMethod.FormUtils.FormUserSetting userFormSetting;//用户窗口的配置

        #region 构造函数及初始化定义
        public WallCalTextSetForm() {
            this.InitializeComponent();
            StruWindowHandle.SetWPFWindowParent(this);
            this.Icon = StruResource.HongYeIconWPF;
            this.MyPath = CommonMethod.InstallInfo.WorkingLocation;

            // Init fills the controls, so it has to run after InitializeComponent has created
            // them.
            this.Init();
        }

        private void Init() {
            this.UserSetInfo = new UserSetInfo();

            #region 初始化 用户配置 信息
            this.userFormSetting = new CommonMethod.FormUtils.FormUserSetting("setcaltext", "");//用户配置存储名称

            // The second argument is the value used when nothing is stored yet: merged on, heights
            // off, DigitAs 0, DigitAsh 1, Limit 1.
            this.UserSetInfo.IsMerged = this.userFormSetting.ReadValueBool(nameof(UserSetInfo.IsMerged), true);
            this.UserSetInfo.IsShowHeight = this.userFormSetting.ReadValueBool(nameof(UserSetInfo.IsShowHeight), false);
            this.UserSetInfo.DigitAs = this.userFormSetting.ReadValueInt(nameof(UserSetInfo.DigitAs), 0);
            this.UserSetInfo.DigitAsh = this.userFormSetting.ReadValueInt(nameof(UserSetInfo.DigitAsh), 1);
            this.UserSetInfo.Limit = this.userFormSetting.ReadValueInt(nameof(UserSetInfo.Limit), 1);

            this.chkMerged.IsChecked = this.UserSetInfo.IsMerged;
            this.chkShowHeight.IsChecked = this.UserSetInfo.IsShowHeight;

            this.txtDigitAs.Text = this.UserSetInfo.DigitAs.ToString();
            this.txtDigitAsh.Text = this.UserSetInfo.DigitAsh.ToString();
            this.txtLimit.Text = this.UserSetInfo.Limit.ToString();
            #endregion
        }
        #endregion

        #region 点击相关事件处理

        /// <summary>
        /// 用户输入的参数保存
        /// </summary>
        /// <returns>false when an entry is not an integer and nothing was saved</returns>
        private bool PreserveData() {
            try {

                #region 数据写入      
                // A non-integer entry makes Convert.ToInt32 throw, and the message box is shown.
                // No property is changed and nothing is written to the preferences, because every
                // assignment and write comes after all three parses.
                int digitAs = Convert.ToInt32(this.txtDigitAs.Text);
                int digitAsh = Convert.ToInt32(this.txtDigitAsh.Text);
                int limit = Convert.ToInt32(this.txtLimit.Text);

                // IsChecked is a nullable bool, so an indeterminate checkbox makes Value throw and
                // lands in the same catch.
                this.UserSetInfo.IsMerged = this.chkMerged.IsChecked.Value;
                this.UserSetInfo.IsShowHeight = this.chkShowHeight.IsChecked.Value;

                this.UserSetInfo.DigitAs = digitAs;
                this.UserSetInfo.DigitAsh = digitAsh;
                this.UserSetInfo.Limit = limit;


                // Preferences are written only after every property is set. They are keyed by the
                // UserSetInfo property names, so Init reads them back under the same keys.
                this.userFormSetting.WriteValue(nameof(UserSetInfo.IsMerged), this.UserSetInfo.IsMerged);
                this.userFormSetting.WriteValue(nameof(UserSetInfo.IsShowHeight), this.UserSetInfo.IsShowHeight);

                this.userFormSetting.WriteValue(nameof(UserSetInfo.DigitAs), this.UserSetInfo.DigitAs);
                this.userFormSetting.WriteValue(nameof(UserSetInfo.DigitAsh), this.UserSetInfo.DigitAsh);
                this.userFormSetting.WriteValue(nameof(UserSetInfo.Limit), this.UserSetInfo.Limit);
                return true;
                #endregion
            }
            catch (Exception) {
                // Reached on any exception in the block, including a text such as 1.5 or an empty
                // box.
                HYMessageBox.Show("数据格式输入错误");
                return false;
            }
        }

        private void btnOK_Click(object sender, RoutedEventArgs e) {
            // On false the window stays open so the entry can be corrected.
            if (this.PreserveData()) {
                this.Close();
            }
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e) {
            this.Close();
        }

        private void Window_KeyDown(object sender, KeyEventArgs e) {
            // Escape behaves like Cancel: there is no parsing and no preference is written.
            if (e.Key == Key.Escape) {
                this.Close();
            }
        }
        #endregion
    }
}
