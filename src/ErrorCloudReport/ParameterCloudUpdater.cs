/*
 * Rewrites rebar text parameters from room-plan builders inside one Revit transaction, then marks
 * the passed warnings with revision clouds and reports a count to the user. TryUpdate fixes the
 * order: it deletes earlier clouds under a label, runs SetPaBiJianValue in a transaction, and then
 * calls CreateError. _errornum is shared between the two steps. SetPaBiJianValue adds bookmark
 * counts to it, CreateError adds the warning count, and the dialog shows the sum. If the
 * transaction started and anything throws, all parameter writes are rolled back, TryUpdate returns
 * false, and no clouds or dialog appear.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Windows.Interop;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.UI;
using CommonBase;
using CommonBaseAssembly;
using CommonPackRevitObj;
using CommonVersionConflict;
using WelviVio.Revit;
using ListRegistry;
using RoomPlanning;
using Process = System.Diagnostics.Process;

namespace ErrorCloudReport
{
    class ParameterCloudUpdater
    {
        /// <summary>
        /// Finds a top-level window by title; CloseWindow passes null as the class name so only the
        /// title is matched.
        /// </summary>
        [DllImport("user32.dll", EntryPoint = "FindWindow")]
        internal extern static IntPtr FindWindow(string p0, string p1);

        private Document _document;
        private ExternalCommandData _commandData;
        private View _view;
        /// <summary>
        /// Count shown in the summary dialog: the bookmark totals of every builder plus the number
        /// of warnings, reset to 0 by the constructor.
        /// </summary>
        private int _errornum;
        private List<RoomPlanBuilder> _listpc;
        private List<ErrorOrWarningInfo> _list;

        public ParameterCloudUpdater(List<RoomPlanBuilder> pcs, List<ErrorOrWarningInfo> list, View v, Document doc,
            ExternalCommandData cmd)
        {
            _listpc = pcs;
            _list = list;
            _view = v;
            _document = doc;
            _commandData = cmd;
            _errornum = 0;
        }

        public bool TryUpdate()
        {
            // Uses the same label string that CreateError later passes to CreateCheckErrorCloud.
            PubMathMethod.DeleteColud(_document, "业务层平法剖墙柱自动生成");

            using (Transaction tran = new Transaction(_document, "剖平面构件平法配筋"))
            {
                try
                {
                    // Parameter writes need an open transaction, so the writes and the commit only
                    // happen if Start reports Started.
                    if (tran.Start() == TransactionStatus.Started)
                    {
                        SetPaBiJianValue();
                        tran.Commit();
                    }
                }
                catch (Exception)
                {
                    // Rolling back undoes every parameter set so far, and returning false skips
                    // CreateError, so no clouds or dialog follow a failed update.
                    if (tran != null && tran.HasStarted())
                    {
                        tran.RollBack();
                        return false;
                    }
                }
            }

            // Runs after the transaction block has been disposed, so cloud creation is outside the
            // committed parameter transaction.
            CreateError();
            return true;
        }

        private void SetPaBiJianValue()
        {
            // With no builders the method returns before the family-symbol pass, so nothing in the
            // document is changed.
            if (_listpc == null || _listpc.Count == 0)
            {
                return;
            }

            // Sets the "是否平法" flag to 1 on every family symbol with either of the two names,
            // skipping symbols that lack the parameter.
            foreach (var elem in new FilteredElementCollector(_document).OfClass(typeof(FamilySymbol)))
            {
                if (elem.Name == "区域钢筋" || elem.Name == "剖平面区域钢筋")
                {
                    Parameter p1 = elem.GetParameter("是否平法");
                    if (p1 != null)
                    {
                        p1.Set(1);
                    }
                }
            }

            foreach (var type in _listpc)
            {
                string tag = "";
                // The sequence number picks a parameter-name suffix: -1 and 1 each get their own
                // suffix, while 0 and any other value, such as 2, use the unsuffixed names.
                switch (type.GetSequenceNumber())
                {
                    case 0:
                        tag = "";
                        break;
                    case -1:
                        tag = "暗柱_";
                        break;
                    case 1:
                        tag = "端柱_";
                        break;
                    default:
                        tag = "";
                        break;
                }

                ListRegistry2 s = type.GetSettings();
                // Neither el nor the looked-up parameters are null-checked, so a missing element
                // or parameter throws and TryUpdate rolls back the whole transaction.
                Element el = _document.GetElement(type.GetLabel());

                Parameter p = el.GetParameter("与外侧纵筋相同区域水平向纵筋" + tag);
                string str = "";
                // Joins the entries with a trailing separator, for example ["A","B"] gives "A|B|",
                // and an empty list writes "".
                foreach (var VARIABLE in s.GetHeaderTexts())
                {
                    str = str + VARIABLE + "|";
                }

                p.Set(str);

                // Each bookmark counts toward the dialog total; these are the same entries written
                // to the next parameter.
                _errornum += s.GetBookmarks().Count;

                p = el.GetParameter("与外侧纵筋相同区域垂直向外侧纵筋" + tag);
                str = "";
                foreach (var VARIABLE in s.GetBookmarks())
                {
                    str = str + VARIABLE + "|";
                }

                p.Set(str);

                p = el.GetParameter("与外侧纵筋相同区域垂直向内侧纵筋" + tag);
                str = "";
                foreach (var VARIABLE in s.GetReinforcementTexts())
                {
                    str = str + VARIABLE + "|";
                }

                p.Set(str);

                p = el.GetParameter("与内侧纵筋相同区域垂直向内侧纵筋" + tag);
                str = "";
                foreach (var VARIABLE in s.GetStirrupTexts())
                {
                    str = str + VARIABLE + "|";
                }

                p.Set(str);

                p = el.GetParameter("起点边缘构件纵筋" + tag);
                str = "";
                // Reads entries 0 and 1 of the recipient list, and later of the ignored-user list;
                // a list shorter than two throws and triggers the rollback.
                str = s.GetRecipients()[0];
                p.Set(str);

                p = el.GetParameter("终点边缘构件纵筋" + tag);
                str = "";
                str = s.GetRecipients()[1];
                p.Set(str);

                p = el.GetParameter("方向起边缘起点侧纵筋" + tag);
                str = "";
                str = s.GetIgnoredUsers()[0];
                p.Set(str);

                p = el.GetParameter("方向起边缘终点侧纵筋" + tag);
                str = "";
                str = s.GetIgnoredUsers()[1];
                p.Set(str);
                p = el.GetParameter("是否平法");
                if (p != null)
                {
                    p.Set(1);
                }
            }
        }

        /// <summary>
        /// Example: two builders with 3 and 2 bookmarks plus 4 warnings show 9 in the dialog; the
        /// dialog appears even when the total is 0.
        /// </summary>
        private void CreateError()
        {
            // Closes a window left open under this title before a new list window may be opened
            // with the same string.
            CloseWindow("调整布筋");
            if (_list == null)
            {
                _list = new List<ErrorOrWarningInfo>();
            }

            _errornum += _list.Count;

            for (int i = 0; i < _list.Count; i++)
            {
                // Every entry gets the current view before the clouds are created from the list.
                _list[i].TheEleView = _view;
            }

            PubMathMethod2.CreateCheckErrorCloud(_list, _commandData, _document, "业务层平法剖墙柱自动生成");

            // The list window is opened only when there is at least one warning.
            if (_list.Count > 0)
            {
                ShowCheckList();
            }

            TaskDialog task = new TaskDialog("调整布筋")
            {
                TitleAutoPrefix = false,
                MainContent =
                    "根据本次需求，已实现剖墙剖平面截取图形区域有平法设置的构造配筋边缘构造配筋的自动生成和整体插入，生成插入构件信息" + _errornum + "个。"
            };
            task.AddCommandLink(TaskDialogCommandLinkId.CommandLink1, "继续使用");
            task.Show();
        }

        /// <summary>
        /// Opens the modeless list of this run's problems (a WPF window, kept out of CreateError so the
        /// clouds and the summary do not depend on WPF loading).
        /// </summary>
        private void ShowCheckList()
        {
            PubCheck001001_Wpf wpf = new PubCheck001001_Wpf(_list, "调整布筋", _document);
            // When a rectangle is returned, the window takes its position and its exact height,
            // because min and max height are pinned to it.
            Rectangle_Structure m_ExtWindow = CommonBase.PubMathMethod.GetWindowRectangle(_commandData);
            if (m_ExtWindow != null)
            {
                wpf.Left = m_ExtWindow.Left;
                wpf.Top = m_ExtWindow.Top;
                wpf.Height = (m_ExtWindow.Bottom - m_ExtWindow.Top);
                wpf.MinHeight = (m_ExtWindow.Bottom - m_ExtWindow.Top);
                wpf.MaxHeight = m_ExtWindow.Bottom - m_ExtWindow.Top;
            }

            var hwmain = Process.GetCurrentProcess().MainWindowHandle;
            WindowInteropHelper helper = new WindowInteropHelper(wpf);
            // Owning the window by the host process's main window keeps the modeless window tied
            // to that window in z-order and minimizing.
            helper.Owner = hwmain;
            wpf.Show();
        }

        /// <summary>
        /// 关闭已打开的同名窗口。
        /// </summary>
        /// <param name="title"></param>
        private void CloseWindow(string title)
        {
            IntPtr ptr1 = FindWindow(null, title);
            if (ptr1 != IntPtr.Zero) //不等于0，说明找到同名窗口
            {
                int WM_CLOSE = 0x10;
                // SendMessage is synchronous, so the old window has handled WM_CLOSE before the
                // caller goes on.
                SendMessage(ptr1, WM_CLOSE, 0, 0);
            }
        }

        [DllImport("user32.dll", EntryPoint = "SendMessage")]
        private static extern int SendMessage(IntPtr hWnd, int msg, int wParam, int lParam);
    }
}
