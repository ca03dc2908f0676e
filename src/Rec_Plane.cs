/*
 * Draws a fixed-size rectangular filled region in the active floor plan, extending left and down
 * from a point the user picks. It looks up a filled region type by a fixed name, creating one
 * through NewFilledRegionType when the lookup yields null. It then builds a four-edge closed loop
 * and creates the region in the active view. Everything runs in one manual transaction, and all of
 * its failures end in the same message box.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection.Emit;
using System.Windows.Forms;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.DB.Structure;
using CommonBase;
using Assist;

namespace WallDesign
{
    [Autodesk.Revit.Attributes.Transaction(Autodesk.Revit.Attributes.TransactionMode.Manual)]
    public class Rec_Plane : IExternalCommand
    {
        public Autodesk.Revit.UI.Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            UIDocument ui = commandData.Application.ActiveUIDocument;
            Document doc = ui.Document;
            using (Transaction trans = new Transaction(doc, "插入矩形填充区域"))
            {
                try
                {
                    trans.Start();
                    // Non-plan views exit before any change is made; the started transaction is
                    // disposed uncommitted and so rolled back.
                    if (!(doc.ActiveView is ViewPlan))
                    {
                        MessageBox.Show("仅在楼层平面视图下才能执行该命令！");
                        return Result.Succeeded;
                    }
                    string FilledRegionName = "电杆防护区";
                    FilledRegionType filledRegionType = new FilteredElementCollector(doc).OfClass(typeof(FilledRegionType))
                                                        .Cast<FilledRegionType>().ToList()
                                                        .Cast<FilledRegionType>()
                                                        .Where(e => e.Name.Equals(FilledRegionName))
                                                        .FirstOrNull();
                    if (filledRegionType == null)
                    {
                        // New types get grey (128,128,128) solid fill, but an existing type with
                        // this name is reused as it is, whatever its pattern or colour.
                        filledRegionType = NewFilledRegionType(doc, FilledRegionName, new Color(128, 128, 128));
                    }
                    ElementId filledRegionId = filledRegionType.Id;

                    XYZ point = ui.Selection.PickPoint("请选取放置点！");

                    // With w = 0.6561679790026247 and h = 1.3123359580052494 = 2w, P = (0,0) gives
                    // the corners (0,0), (-w,0), (-w,-h) and (0,-h). The region is twice as tall
                    // in Y as it is wide in X, and every corner keeps the picked point's Z.
                    XYZ point2 = new XYZ(point.X - 0.6561679790026247, point.Y, point.Z);
                    XYZ point3 = new XYZ(point.X - 0.6561679790026247, point.Y - 1.3123359580052494, point.Z);
                    XYZ point4 = new XYZ(point.X, point.Y - 1.3123359580052494, point.Z);

                    Curve line1 = Line.CreateBound(point, point2);
                    Curve line2 = Line.CreateBound(point2, point3);
                    Curve line3 = Line.CreateBound(point3, point4);
                    // Closes the loop back at the picked point, so the four lines form the
                    // contiguous closed CurveLoop that FilledRegion.Create accepts.
                    Curve line4 = Line.CreateBound(point4, point);
                    CurveLoop profile = CurveLoop.Create(new List<Curve> { line1, line2, line3, line4 });
                    IList<CurveLoop> profileList = new List<CurveLoop> { profile };

                    FilledRegion.Create(doc, filledRegionId, doc.ActiveView.Id, profileList);


                    trans.Commit();
                }
                catch
                {
                    MessageBox.Show("插入失败！");
                }
            }

            return Result.Succeeded;
        }
        /// <summary>
        /// 创建填充区域类型
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="name">填充区域类型名称</param>
        /// <param name="color"></param>
        /// <returns></returns>
        private FilledRegionType NewFilledRegionType(Document doc, string name, Color color)
        {
            ICollection<Element> FilledRegions = new FilteredElementCollector(doc)
                                                        .OfClass(typeof(FilledRegionType))
                                                        .ToList();

            // Stops at the first copyable type: it duplicates that type under the given name, then
            // assigns the fill pattern and colour. The final return null is reached only when no
            // type can be copied.
            foreach (FilledRegionType FilledRegion in FilledRegions)
            {
                if (FilledRegion.CanBeCopied == true)
                {
                    FilledRegionType filledRegionType = FilledRegion.Duplicate(name) as FilledRegionType;

                    FilteredElementCollector filtered = new FilteredElementCollector(doc);
                    filtered.OfClass(typeof(FillPatternElement));
                    // First throws InvalidOperationException when the document holds no solid fill
                    // pattern, and that exception reaches the caller's catch.
                    FillPatternElement fillPatternElement = filtered.First(e => (e as FillPatternElement).GetFillPattern().IsSolidFill) as FillPatternElement;

                    RevitVersionFuncs.FillPattern(ref filledRegionType, fillPatternElement);
                    RevitVersionFuncs.SetFillRegionColor(ref filledRegionType, color);
                    return filledRegionType;
                }
            }
            return null;
        }
    }
}
