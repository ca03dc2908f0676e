/*
 * Three Revit external commands put a gray filled region into the active plan view, each reusing a
 * filled region type named 未分类 or creating one by duplicating an existing type. T_Plane and
 * F_Plane ask for one point and build a fixed closed outline of straight lines stepped off from
 * it. auto_Plane only prepares the type, makes it the document default and hands the drawing over
 * to Revit's own Filled Region command. All three open a manual transaction and check that the
 * active view is a ViewPlan, and they show a message instead of failing when anything inside the
 * transaction throws.
 */
using System;
using System.Linq;
using System.Windows.Forms;

using Autodesk.Revit.Attributes;
using Autodesk.Revit.UI.Selection;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.DB.Structure;
using System.Collections.Generic;
using Assist;

namespace WallDesign
{
    /// <summary>
    /// T补面
    /// </summary>
    [TransactionAttribute(Autodesk.Revit.Attributes.TransactionMode.Manual)]
    public class T_Plane : IExternalCommand
    {
        #region IExternalCommand 成员

        /// <summary>
        /// The whole T command runs inside one transaction, in this order: type lookup or creation,
        /// point pick, outline, region creation, commit. It returns Succeeded on every path, errors
        /// included.
        /// </summary>
        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            UIDocument uiDoc = commandData.Application.ActiveUIDocument;
            Document doc = uiDoc.Document;
            using (Transaction tran = new Transaction(doc, "补面"))
            {
                try
                {
                    tran.Start();
                    // Returning here leaves the using block with the transaction started but not
                    // committed, so disposal discards it and nothing is kept.
                    if (!(doc.ActiveView is ViewPlan))
                    {
                        MessageBox.Show("请在平面图中操作");
                        return Result.Succeeded;
                    }
                    string name = "未分类";
                    // The name match is exact and case-sensitive through string.Equals, and a null
                    // result sends the code on to create the type.
                    var fregionType = new FilteredElementCollector(doc).OfClass(typeof(FilledRegionType)).Cast<FilledRegionType>().ToList().Where(b => b.Name.Equals(name)).FirstOrNull();
                    if (fregionType == null)
                    {
                        // This must come after tran.Start because duplicating a type changes the
                        // document. If no type can be copied it yields null, and the .Id read
                        // below then throws into the catch.
                        fregionType = CreateGrayFRegionType(doc, name, new Color(128, 128, 128));
                    }
                    ElementId fregiontype = fregionType.Id;

                    // Cancelling this pick with Escape throws, and the catch below handles that
                    // like any other error.
                    XYZ point10 = uiDoc.Selection.PickPoint("请选择要素的几何中心");

                    // Every vertex offsets the picked point by multiples of one step d
                    // (0.6561679790026247) and keeps its Z. Traced with the pick at (0,0): (0,-d),
                    // (-d,-d), (-d,-2d), (-2d,-2d), (-2d,-d), (-3d,-d), (-3d,0). The result is a
                    // bar 3d wide and d tall whose upper-right corner is the picked point, plus a
                    // d-by-d stem under its middle third, 4d² in area.
                    XYZ cengp1 = new XYZ(point10.X, point10.Y - 0.6561679790026247, point10.Z);
                    XYZ cengp2 = new XYZ(point10.X - 0.6561679790026247, point10.Y - 0.6561679790026247, point10.Z);
                    XYZ cengp3 = new XYZ(point10.X - 0.6561679790026247, point10.Y - 0.6561679790026247 * 2, point10.Z);
                    XYZ cengp4 = new XYZ(point10.X - 0.6561679790026247 * 2, point10.Y - 0.6561679790026247 * 2, point10.Z);
                    XYZ cengp5 = new XYZ(point10.X - 0.6561679790026247 * 2, point10.Y - 0.6561679790026247, point10.Z);
                    XYZ cengp6 = new XYZ(point10.X - 0.6561679790026247 * 3, point10.Y - 0.6561679790026247, point10.Z);
                    XYZ cengp7 = new XYZ(point10.X - 0.6561679790026247 * 3, point10.Y, point10.Z);

                    // Each line starts where the previous one ends, and c8 returns to the pick.
                    // CurveLoop.Create needs this closed, contiguous chain, so any moved vertex
                    // must keep both of its neighbouring lines meeting there.
                    Curve c1 = Line.CreateBound(point10, cengp1);
                    Curve c2 = Line.CreateBound(cengp1, cengp2);
                    Curve c3 = Line.CreateBound(cengp2, cengp3);
                    Curve c4 = Line.CreateBound(cengp3, cengp4);
                    Curve c5 = Line.CreateBound(cengp4, cengp5);
                    Curve c6 = Line.CreateBound(cengp5, cengp6);
                    Curve c7 = Line.CreateBound(cengp6, cengp7);
                    Curve c8 = Line.CreateBound(cengp7, point10);

                    CurveLoop curveLoop = CurveLoop.Create(new List<Curve> { c1, c2, c3, c4, c5, c6, c7, c8 });
                    // FilledRegion.Create takes a list of loops, and this single loop is the outer
                    // boundary with no holes.
                    IList<CurveLoop> curveLoopList = new List<CurveLoop> { curveLoop };

                    // 创建填充区域
                    FilledRegion.Create(doc, fregiontype, doc.ActiveView.Id, curveLoopList);

                    // The commit is reached only when every step before it succeeded; after an
                    // exception the transaction is disposed uncommitted and rolled back.
                    tran.Commit();
                }
                catch
                {
                    // A cancelled pick, a missing solid fill pattern or a null type all end here
                    // with one generic message.
                    MessageBox.Show("操作过程中有问题");
                }
            }

            return Result.Succeeded;
        }


        /// <summary>
        /// The helper duplicates, under the given name, the first FilledRegionType in collector
        /// order whose CanBeCopied is true. It then passes the copy to RevitVersionFuncs with the
        /// document's first solid fill pattern and the color. First throws when no solid pattern
        /// exists, after the duplicate is already made, and that exception reaches the caller's
        /// catch. The caller's transaction must already be open.
        /// </summary>
        private FilledRegionType CreateGrayFRegionType(Document doc, string name, Autodesk.Revit.DB.Color grayColor)
        {
            foreach (var v1 in new FilteredElementCollector(doc).OfClass(typeof(FilledRegionType)).Cast<FilledRegionType>().ToList())
            {
                if (v1.CanBeCopied)
                {
                    // Duplicate rejects a name that is already taken, so the caller's lookup
                    // finding no such name is what lets this succeed.
                    FilledRegionType newType = v1.Duplicate(name) as FilledRegionType;
                    //实心填充物图案
                    //尤其要注意：我们指定的图案必须是实心的，否则看不到修改过的颜色
                    FillPatternElement fillpatternelement = new FilteredElementCollector(doc).OfClass(typeof(FillPatternElement)).First(x => (x as FillPatternElement).GetFillPattern().IsSolidFill) as FillPatternElement;
                    RevitVersionFuncs.FillPattern(ref newType, fillpatternelement);
                    RevitVersionFuncs.SetFillRegionColor(ref newType, grayColor);
                    return newType;
                }
            }
            // This is reached only when no existing type is copyable, including when the document
            // has none.
            return null;
        }
        #endregion
    }

    /// <summary>
    /// F_Plane has the same flow as T_Plane, with a different outline.
    /// </summary>
    [TransactionAttribute(Autodesk.Revit.Attributes.TransactionMode.Manual)]
    public class F_Plane : IExternalCommand
    {
        #region IExternalCommand 成员

        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            UIDocument uiDoc = commandData.Application.ActiveUIDocument;
            Document doc = uiDoc.Document;
            using (Transaction tran = new Transaction(doc, "补面"))
            {
                try
                {
                    tran.Start();
                    if (!(doc.ActiveView is ViewPlan))
                    {
                        MessageBox.Show("请在平面图中操作");
                        return Result.Succeeded;
                    }
                    string name = "未分类";
                    var fregionType = new FilteredElementCollector(doc).OfClass(typeof(FilledRegionType)).Cast<FilledRegionType>().ToList().Where(b => b.Name.Equals(name)).FirstOrNull();
                    if (fregionType == null)
                    {
                        fregionType = CreateGrayFRegionType(doc, name, new Color(128, 128, 128));
                    }
                    ElementId fregiontype = fregionType.Id;

                    XYZ point10 = uiDoc.Selection.PickPoint("请选择要素的几何中心");

                    // Traced with the pick at (0,0) and step d: (0,-4d), (-d,-4d), (-d,-3d),
                    // (-2d,-3d), (-2d,-2d), (-d,-2d), (-d,-d), (-2d,-d), (-2d,0). The result is a
                    // column d wide and 4d tall below the picked point, which is its upper-right
                    // corner. Two d-by-d squares sit on its left, one at the top and one from -3d
                    // to -2d, with a gap between them; 6d² in all.
                    XYZ cengp1 = new XYZ(point10.X, point10.Y - 0.6561679790026247 * 4, point10.Z);
                    XYZ cengp2 = new XYZ(point10.X - 0.6561679790026247, point10.Y - 0.6561679790026247 * 4, point10.Z);
                    XYZ cengp3 = new XYZ(point10.X - 0.6561679790026247, point10.Y - 0.6561679790026247 * 3, point10.Z);
                    XYZ cengp4 = new XYZ(point10.X - 0.6561679790026247 * 2, point10.Y - 0.6561679790026247 * 3, point10.Z);
                    XYZ cengp5 = new XYZ(point10.X - 0.6561679790026247 * 2, point10.Y - 0.6561679790026247 * 2, point10.Z);

                    XYZ cengp6 = new XYZ(point10.X - 0.6561679790026247, point10.Y - 0.6561679790026247 * 2, point10.Z);
                    XYZ cengp7 = new XYZ(point10.X - 0.6561679790026247, point10.Y - 0.6561679790026247, point10.Z);
                    XYZ cengp8 = new XYZ(point10.X - 0.6561679790026247 * 2, point10.Y - 0.6561679790026247 , point10.Z);
                    XYZ cengp9 = new XYZ(point10.X - 0.6561679790026247 * 2, point10.Y, point10.Z);




                    // c10 heads the list, so the chain still starts and ends at the picked point,
                    // and the ten lines connect end to start in exactly this order.
                    Curve c10 = Line.CreateBound(point10, cengp1);
                    Curve c1 = Line.CreateBound(cengp1, cengp2);
                    Curve c2 = Line.CreateBound(cengp2, cengp3);
                    Curve c3 = Line.CreateBound(cengp3, cengp4);
                    Curve c4 = Line.CreateBound(cengp4, cengp5);
                    Curve c5 = Line.CreateBound(cengp5, cengp6);
                    Curve c6 = Line.CreateBound(cengp6, cengp7);
                    Curve c7 = Line.CreateBound(cengp7, cengp8);
                    Curve c8 = Line.CreateBound(cengp8, cengp9);
                    Curve c9 = Line.CreateBound(cengp9, point10);

                    CurveLoop curveLoop = CurveLoop.Create(new List<Curve> { c10,c1, c2, c3, c4, c5, c6, c7, c8, c9 });
                    IList<CurveLoop> curveLoopList = new List<CurveLoop> { curveLoop };

                    // 创建填充区域
                    FilledRegion.Create(doc, fregiontype, doc.ActiveView.Id, curveLoopList);

                    tran.Commit();
                } catch
                {
                    MessageBox.Show("操作过程中有问题");
                    // Returning here gives the same result as falling through to the final return.
                    return Result.Succeeded;
                }
            }

            return Result.Succeeded;
        }

        
        private FilledRegionType CreateGrayFRegionType(Document doc, string name, Autodesk.Revit.DB.Color grayColor)
        {
            foreach (var v1 in new FilteredElementCollector(doc).OfClass(typeof(FilledRegionType)).Cast<FilledRegionType>().ToList())
            {
                if (v1.CanBeCopied)
                {
                    FilledRegionType newType = v1.Duplicate(name) as FilledRegionType;
                    //实心填充物图案
                    //尤其要注意：我们指定的图案必须是实心的，否则看不到修改过的颜色
                    FillPatternElement fillpatternelement = new FilteredElementCollector(doc).OfClass(typeof(FillPatternElement)).First(x => (x as FillPatternElement).GetFillPattern().IsSolidFill) as FillPatternElement;
                    RevitVersionFuncs.FillPattern(ref newType, fillpatternelement);
                    RevitVersionFuncs.SetFillRegionColor(ref newType, grayColor);
                    return newType;
                }
            }
            return null;
        }
        #endregion
    }


    /// <summary>
    /// auto_Plane sets up the same gray type but draws nothing itself; the user sketches the region
    /// with the built-in command afterward.
    /// </summary>
    [TransactionAttribute(Autodesk.Revit.Attributes.TransactionMode.Manual)]
    public class auto_Plane : IExternalCommand
    {
        #region IExternalCommand 成员

        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            UIDocument uiDoc = commandData.Application.ActiveUIDocument;
            UIApplication uiApp = commandData.Application;
            Document doc = uiDoc.Document;

            // The version string is compared exactly, so only release 2017 is turned away, before
            // any transaction is opened.
            if (uiDoc.Application.Application.VersionNumber == "2017")
            {
                HongYe.Controls.HYMessageBox.Show("请设定为非2017版本");
                return Result.Cancelled;
            }
            using (Transaction tran = new Transaction(doc, "补面"))
            {
                try
                {
                    tran.Start();
                    if (!(doc.ActiveView is ViewPlan))
                    {
                        HongYe.Controls.HYMessageBox.Show("请在平面图中操作");
                        return Result.Succeeded;
                    }
                    string name = "未分类";
                    var fregionType = new FilteredElementCollector(doc).OfClass(typeof(FilledRegionType)).Cast<FilledRegionType>().ToList().Where(b => b.Name.Equals(name)).FirstOrNull();
                    if (fregionType == null)
                    {
                        fregionType = CreateGrayFRegionType(doc, name, new Color(128, 128, 128));
                    }
                    ElementId fregiontype = fregionType.Id;
                    // Making the type the document default for filled regions means the built-in
                    // command posted next starts with it selected.
                    doc.SetDefaultElementTypeId(ElementTypeGroup.FilledRegionType, fregiontype);
                    RevitCommandId lookfor = RevitCommandId.LookupPostableCommandId(PostableCommand.FilledRegion);
                    // When CanPostCommand is false nothing is posted, and the command still
                    // commits and succeeds without a message.
                    if (uiApp.CanPostCommand(lookfor))
                    {
                        // PostCommand only queues the command, which runs after this Execute
                        // returns. The commit below is therefore what makes the new type and the
                        // default available to it.
                        uiApp.PostCommand(lookfor);
                    }
                    tran.Commit();
                }
                catch
                {
                    HongYe.Controls.HYMessageBox.Show("操作过程中有问题");
                }
            }

            return Result.Succeeded;
        }


        /// <summary>
        /// This is an identical copy of T_Plane's helper, so a change to one copy does not reach
        /// the others.
        /// </summary>
        private FilledRegionType CreateGrayFRegionType(Document doc, string name, Autodesk.Revit.DB.Color grayColor)
        {
            foreach (var v1 in new FilteredElementCollector(doc).OfClass(typeof(FilledRegionType)).Cast<FilledRegionType>().ToList())
            {
                if (v1.CanBeCopied)
                {
                    FilledRegionType newType = v1.Duplicate(name) as FilledRegionType;
                    //实心填充物图案
                    //尤其要注意：我们指定的图案必须是实心的，否则看不到修改过的颜色
                    FillPatternElement fillpatternelement = new FilteredElementCollector(doc).OfClass(typeof(FillPatternElement)).First(x => (x as FillPatternElement).GetFillPattern().IsSolidFill) as FillPatternElement;
                    RevitVersionFuncs.FillPattern(ref newType, fillpatternelement);
                    RevitVersionFuncs.SetFillRegionColor(ref newType, grayColor);
                    return newType;
                }
            }
            return null;
        }
        #endregion
    }

}
