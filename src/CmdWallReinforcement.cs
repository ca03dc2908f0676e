/*
 * Three Revit external commands live here. Two of them pass the active document, UI document and
 * command data to CommonMethod.Function helpers and always report success. FenDuanBz loads a
 * dimension annotation family once, then loops over pairs of picked points in the active view.
 * Each pair becomes one rotated, sized family instance in its own transaction. A transparent
 * overlay form is shown over the view between the two picks. The loop stops on the first exception
 * from any step, for example when a pick is cancelled.
 */
using System;
using System.Linq;
using Autodesk.Revit.UI;
using Autodesk.Revit.DB;
using CommonMethod;
using System.Windows.Forms;

namespace WallDesign
{
    /// <summary>
    /// 梁施工详图-吸管毛刷
    /// </summary>
    [Autodesk.Revit.Attributes.Transaction(Autodesk.Revit.Attributes.TransactionMode.Manual)]
    public class WallMember_DataBrush : IExternalCommand
    {
        /// <summary>
        /// All the work is done by Function.DataBrush; the result is Succeeded whatever that call
        /// does, unless it throws.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            UIDocument uidoc = commandData.Application.ActiveUIDocument;
            CommonMethod.Function.DataBrush(uidoc.Document, uidoc, commandData);
            return Result.Succeeded;
        }
    }

    /// <summary>
    /// 加强筋俯视图
    /// </summary>
    [Autodesk.Revit.Attributes.Transaction(Autodesk.Revit.Attributes.TransactionMode.Manual)]
    public class WallMember_DrFY : IExternalCommand
    {
        /// <summary>
        /// Function.CreatStirFY does the work, and the command reports Succeeded once it returns.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]

        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            UIDocument uidoc = commandData.Application.ActiveUIDocument;
            CommonMethod.Function.CreatStirFY(uidoc.Document, uidoc, commandData);
            return Result.Succeeded;
        }
    }
    /// <summary>
    /// 墙分段标注
    /// </summary>
    [Autodesk.Revit.Attributes.Transaction(Autodesk.Revit.Attributes.TransactionMode.Manual)]
    public class FenDuanBz : IExternalCommand
    {
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            LinkFtp.RegUserOperToFtp abc = new LinkFtp.RegUserOperToFtp(5007);
            UIApplication uiapp = commandData.Application;
            Document doc = uiapp.ActiveUIDocument.Document;//获取Document对象
            Autodesk.Revit.UI.UIDocument uidoc = uiapp.ActiveUIDocument;
            //找到当前视图
            UIView thisView = null;
            // The UIView of the active view is needed later for its window rectangle and zoom
            // corners, which map model points to screen pixels for the overlay.
            foreach (UIView uiview in uidoc.GetOpenUIViews())
            {
                if (uiview.ViewId.Equals(doc.ActiveView.Id))
                {
                    thisView = uiview;
                    break;
                }
            }
            if (thisView == null)
            {
                TaskDialog.Show("错误", "视图错误！");
                return Result.Cancelled;
            }
            IntPtr h = Autodesk.Windows.ComponentManager.ApplicationWindow;
            PlugIn.PlugInWindows.TransparentForm tf = new PlugIn.PlugInWindows.TransparentForm(thisView);

            string path = CommonBase.PubMathMethod.GetBIMIPath(commandData);
            FamilySymbol FamilySym = null;
            // The family symbol is loaded in a separate committed transaction, once before the
            // loop, so each placement reuses it.
            using (Transaction trans = new Transaction(doc, "创建标注类型"))
            {
                trans.Start();
                FamilySym = CommonBase.PubMathMethod.LoadFamilySym(doc, path + "\\二构构件\\Dimensions\\精装隔墙C_对齐标注2d带单位_device.rfa", "OPP墙面造型对齐标注", "OPP墙面造型对齐标注");
                trans.Commit();
            }
            //在墙面上连续绘制尺寸标注
            bool dimension = true;

            while (dimension)
            {
                try
                {
                    // The transaction is started before the picks. If a pick throws, disposing the
                    // uncommitted transaction rolls it back, so a half-finished dimension is never
                    // kept.
                    using (Transaction tran = new Transaction(doc, "创建标注类型"))
                    {
                        tran.Start();
                        XYZ p0 = uidoc.Selection.PickPoint("请拾取起始点");
                        // Z is forced to the view's level elevation, so both points and the
                        // insertion point share one plane.
                        p0 = new XYZ(p0.X, p0.Y, doc.ActiveView.GenLevel.Elevation);
                        tf.revitpoint0 = p0;
                        tf.rect = CommonBase.PubMathMethod.GetWindowRectangle(thisView);
                        tf.conerpList = thisView.GetZoomCorners();
                        // The first pick's screen position is computed from the view rectangle and
                        // its two zoom corners before the overlay is shown and stretched over the
                        // view.
                        tf.screenpoint0 = PlugIn.PlugInCommonTool.RevitPointToScreenPoint(tf.revitpoint0, tf.rect, tf.conerpList[0], tf.conerpList[1]);
                        System.Threading.Thread.Sleep(20);
                        tf.Show();
                        tf.Width = tf.rect.Right - tf.rect.Left;
                        tf.Height = tf.rect.Bottom - tf.rect.Top;
                        tf.Top = tf.rect.Top;
                        tf.Left = tf.rect.Left;
                        // Focus goes back to the Revit main window before the second pick.
                        PlugIn.PlugInMethod.SetActiveWindow(h);
                        XYZ p1 = uidoc.Selection.PickPoint("请拾取第二个点");
                        p1 = new XYZ(p1.X, p1.Y, doc.ActiveView.GenLevel.Elevation);
                        tf.Visible = false;
                        // Feet are converted to millimetres (1 ft = 304.8 mm), because the
                        // CommonBase geometry works in mm.
                        CommonBase.CMyPoint cp0 = new CommonBase.CMyPoint(p0.X * 304.8, p0.Y * 304.8, 0);
                        CommonBase.CMyPoint cp1 = new CommonBase.CMyPoint(p1.X * 304.8, p1.Y * 304.8, 0);
                        CommonBase.CMyLine cl = new CommonBase.CMyLine(cp0, cp1);
                        double ang = CommonBase.MathCal.GetAng(cl);
                        // Near-orthogonal picks are snapped, with a 2-degree tolerance. For
                        // example, an angle of 1.5 keeps cp1.x but reuses cp0.y, and the angle is
                        // set to 0, so the instance is not rotated.
                        if (CommonBase.MathCal.IsNumAlmostEqual(ang, 0, 2.0) || CommonBase.MathCal.IsNumAlmostEqual(ang, 180, 2.0))
                        {
                            cl = new CommonBase.CMyLine(cp0, new CommonBase.CMyPoint(cp1.x, cp0.y, 0));
                            ang = 0;
                        }
                        else if (CommonBase.MathCal.IsNumAlmostEqual(ang, 90, 2.0))
                        {
                            cl = new CommonBase.CMyLine(cp0, new CommonBase.CMyPoint(cp0.x, cp1.y, 0));
                            ang = 90;
                        }
                        double angtemp = ang;
                        // The distance argument grows with the view scale: 350 at scale 100 and
                        // 175 at scale 50.
                        CommonBase.CMyLine resultL = CommonBase.MathCal.GetTheLine(cl, cl.GetPoint(true), 350 * doc.ActiveView.Scale / 100, 1);
                        // The midpoint of the returned line is converted back to feet and becomes
                        // the insertion point.
                        XYZ normal = new XYZ((resultL.Stx + resultL.Endx) / 2 / 304.8, (resultL.Sty + resultL.Endy) / 2 / 304.8, p0.Z);
                        FamilyInstance BZ = doc.Create.NewFamilyInstance(normal, FamilySym, doc.ActiveView) as FamilyInstance;
                        LocationPoint lp = (BZ.Location as LocationPoint);
                        Line axis = Line.CreateBound(normal, normal + new XYZ(0, 0, 1));
                        // The instance is rotated about a vertical axis through its insertion
                        // point by the snapped or measured angle, converted to radians.
                        lp.Rotate(axis, Math.PI * angtemp / 180);
                        // The value is half the picked length in feet, divided by the view scale.
                        // For example, 3048 mm at scale 100 gives 10 / 100 / 2 = 0.05.
                        BZ.GetParameters("DIM_NODELENA").First().Set((cl.GetLineLong()) / 304.8 / doc.ActiveView.Scale / 2);
                        BZ.GetParameters("dimLineFontSize").First().Set((cl.GetLineLong()) / 304.8 / doc.ActiveView.Scale / 2);
                        Parameter paramString = BZ.GetParameters("文字向上偏移").First();
                        paramString.Set(0.00984251968503937);
                        BZ.GetParameters("单位后缀").First().Set("");
                        tran.Commit();
                    }
                }
                catch { dimension = false; }

            }
            // The overlay form lives across all iterations and is released only after the loop
            // ends.
            tf.Close();
            tf.Dispose();
            return Result.Succeeded;
        }
    }
}
