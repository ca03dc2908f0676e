/*
 * This Revit command, run in a plan view, lists the marked instances of the active view with their
 * counts in a modeless WPF window. It first checks the view name, then closes any top-level window
 * with the exact title given, using Win32 FindWindow and SendMessage. Next it gathers the sorted
 * data through UpdateBZNumberManager and finds the UIView of the active view. It hands both to
 * FormWallBZNumShow. Show returns at once, so the command ends while the window stays open.
 */
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using CommonBase;
using HongYe.Controls;
using HongYe.Revit;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;

namespace WallDesign.WallBZNumShow
{
    [TransactionAttribute(TransactionMode.Manual)]
    public class CmdWallBZShow : IExternalCommand
    {
        [DllImport("user32.dll", EntryPoint = "FindWindow")]
        internal static extern IntPtr FindWindow(string lpClassName, string lpWindowName);

        [DllImport("user32.dll", EntryPoint = "SendMessage")]
        private static extern int SendMessage(IntPtr hWnd, int wMsg, int wParam, int lParam);

        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            UIDocument uidoc = commandData.Application.ActiveUIDocument;
            Document doc = uidoc.Document;
            // The test is on the view's name containing the plan text, not on its view type; when
            // it fails the user is told and the command still returns Succeeded.
            if (!doc.ActiveView.Name.Contains("平面"))
            {
                HYMessageBox.Show("请在平面视图下使用此功能!");
                return Result.Succeeded;
            }
            //关闭窗口
            IntPtr ptrWnd = FindWindow(null, "Walls - Autodesk Revit 2016");  // FindWindow第一个参数自选Windows默认的类名，第二个参数是Windows句柄名
            // FindWindow gives IntPtr.Zero when no window has that exact title, and then nothing
            // is closed.
            if (ptrWnd != IntPtr.Zero)
            {
                int WM_CLOSE = 0x0010;
                SendMessage(ptrWnd, WM_CLOSE, 0, 0);  //关闭窗口
            }
            //获取型号 数量
            List<ShowBZData> lstShowData = UpdateBZNumberManager.GetLstBZShowData(doc);

            //显示窗体
            UIView uiview = null;
            foreach (UIView item in uidoc.GetOpenUIViews().ToList())
            {
                // Views are matched by element id; if no open UIView matches, uiview stays null
                // and goes to the form as null.
                if (item.ViewId.IntegerValue == doc.ActiveView.Id.IntegerValue)
                {
                    uiview = item; break;
                }
            }
            FormWallBZNumShow wpfForm = new FormWallBZNumShow(uidoc, uiview, lstShowData);
            wpfForm.Show();

            return Result.Succeeded;
        }

        /// <summary>
        /// Collects the text notes visible in the view whose text contains the marker prefix and
        /// deletes them in one call, skipping blank texts before the Contains test; Document.Delete
        /// needs a transaction opened by the caller.
        /// </summary>
        private void DeleteOlderTxt(View activeView)
        {

            List<TextNote> lstTxt = new FilteredElementCollector(activeView.Document, activeView.Id)
                .OfClass(typeof(TextNote)).Cast<TextNote>().ToList();

            List<ElementId> lstEid = new List<ElementId>();

            foreach (TextNote item in lstTxt)
            {
                if (String.IsNullOrWhiteSpace(item.Text))
                {
                    continue;
                }
                if (item.Text.Contains("标注_"))
                {
                    lstEid.Add(item.Id);
                }
            }
            activeView.Document.Delete(lstEid);
        }
    }
}
