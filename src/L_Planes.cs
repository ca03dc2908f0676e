/*
 * Draws a fixed-size L-shaped filled region in the active floor plan, with one corner at a point
 * the user picks. The filled region type is looked up by a fixed name and, when the lookup yields
 * null, NewFilledRegionType builds it by copying the first copyable type and giving the copy solid
 * fill and a grey colour. Type creation, the point pick and region creation share one manual
 * transaction, and any exception in them ends in the same failure message box.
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
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.UI.Events;
using Assist;

namespace WallDesign
{
    [Autodesk.Revit.Attributes.Transaction(Autodesk.Revit.Attributes.TransactionMode.Manual)]
    public class L_Planes : IExternalCommand
    {
        public Autodesk.Revit.UI.Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            UIDocument ui = commandData.Application.ActiveUIDocument;
            Document doc = ui.Document;
            using (Transaction trans = new Transaction(doc, "插入L类状填充区域"))
            {
                try
                {
                    trans.Start();
                    // Returning here leaves the started transaction uncommitted, so disposing it
                    // at the end of the using block rolls it back, while the command still reports
                    // success.
                    if (!(doc.ActiveView is ViewPlan))
                    {
                        MessageBox.Show("仅在楼层平面视图下才能执行该命令！");
                        return Result.Succeeded;
                    }
                    string FilledRegionName = "露台阳台板边防护区";
                    // Names are matched exactly and case-sensitively through string.Equals, and
                    // the null check below decides whether a new type has to be made.
                    FilledRegionType filledRegionType = new FilteredElementCollector(doc).OfClass(typeof(FilledRegionType))
                                                        .Cast<FilledRegionType>().ToList()
                                                        .Cast<FilledRegionType>()
                                                        .Where(e => e.Name.Equals(FilledRegionName))
                                                        .FirstOrNull();
                    if (filledRegionType == null)
                    {
                        filledRegionType = NewFilledRegionType(doc, FilledRegionName, new Color(128, 128, 128));
                    }
                    ElementId filledRegionId = filledRegionType.Id;

                    XYZ point = ui.Selection.PickPoint("请选取放置点！");

                    // Offsets use two lengths taken left and down from the picked point P: a =
                    // 1.3123359580052494 and b = 0.6561679790026247, which is a/2. For P = (0,0)
                    // the vertices run (0,0), (0,-a), (-a,-a), (-a,-b), (-b,-b), (-b,0). This
                    // gives an a by a square with its top-left b by b corner cut away, so the area
                    // is a² − b².
                    XYZ point1 = new XYZ(point.X, point.Y - 1.3123359580052494, point.Z);
                    XYZ point2 = new XYZ(point.X - 1.3123359580052494, point.Y - 1.3123359580052494, point.Z);
                    XYZ point3 = new XYZ(point.X - 1.3123359580052494, point.Y - 0.6561679790026247, point.Z);
                    XYZ point4 = new XYZ(point.X - 0.6561679790026247, point.Y - 0.6561679790026247, point.Z);
                    XYZ point5 = new XYZ(point.X - 0.6561679790026247, point.Y, point.Z);

                    // Each line ends where the next one starts and line6 returns to the picked
                    // point, which CurveLoop.Create needs to form a closed, contiguous loop.
                    Curve line1 = Line.CreateBound(point, point1);
                    Curve line2 = Line.CreateBound(point1, point2);
                    Curve line3 = Line.CreateBound(point2, point3);
                    Curve line4 = Line.CreateBound(point3, point4);
                    Curve line5 = Line.CreateBound(point4, point5);
                    Curve line6 = Line.CreateBound(point5, point);
                    CurveLoop profile = CurveLoop.Create(new List<Curve> { line1, line2, line3, line4, line5, line6 });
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
        /// Duplicates only the first copyable FilledRegionType found, then gives the copy the first
        /// solid fill pattern and the passed colour through RevitVersionFuncs. It returns null when
        /// no type can be copied, and the caller's Id access then throws into its failure catch.
        /// First throws when the document has no solid fill pattern.
        /// </summary>
        private FilledRegionType NewFilledRegionType(Document doc, string name, Color color)
        {
            ICollection<Element> FilledRegions = new FilteredElementCollector(doc)
                                                        .OfClass(typeof(FilledRegionType))
                                                        .ToList();

            foreach (FilledRegionType FilledRegion in FilledRegions)
            {
                if (FilledRegion.CanBeCopied == true)
                {
                    FilledRegionType filledRegionType = FilledRegion.Duplicate(name) as FilledRegionType;

                    FilteredElementCollector filtered = new FilteredElementCollector(doc);
                    filtered.OfClass(typeof(FillPatternElement));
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
