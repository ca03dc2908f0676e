/*
 * Places an "LC墙断面" family instance on each wall the user picks, using one transaction per wall,
 * sets its "墙长" parameter to the wall's length and turns it to follow the wall line. After
 * placement, two offset points in the instance's own coordinates are carried into model space with
 * its total transform. If either point lies on any wall line in the active view, the instance is
 * turned half a turn about the wall's midpoint. The loop ends only when a call throws, which
 * leaves that pass's transaction uncommitted. GetWallSection finds the symbol in the document or
 * loads it by name.
 */
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Shapes;
using Line = Autodesk.Revit.DB.Line;
using CommonMethod;
using CurveUtils = CommonMethod.CurveUtils;
using WelviVio.Revit;
namespace WallDesign
{
    [Transaction(TransactionMode.Manual)]
    public class DrawWallSection : IExternalCommand
    {
        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            UIDocument uidoc = commandData.Application.ActiveUIDocument;
            Document doc = uidoc.Document;
            using (Transaction ts = new Transaction(doc, "批量添加断面轮廓"))
            {
                try
                {
                    // Each pass starts and commits the same transaction object, so every placed
                    // section is its own undo step; the only way out is an exception, such as a
                    // cancelled pick.
                    while (true)
                    {

                        ts.Start();
                        Reference selected = uidoc.Selection.PickObject(ObjectType.PointOnElement, "选择墙");
                        Line curve = (((doc.GetElement(selected).Location) as LocationCurve).Curve) as Line;
                        double wall_length = curve.Length;
                        XYZ start_pt = curve.GetEndPoint(0);
                        XYZ end_pt = curve.GetEndPoint(1);
                        // Adding π/2 turns the instance a quarter turn beyond the angle
                        // GetRotateAngle gives for the wall direction.
                        double angle = XYZUtils.GetRotateAngle(XYZ.BasisX, curve.Direction) + Math.PI / 2;
                        XYZ solid_pt = new XYZ(start_pt.X + end_pt.X, start_pt.Y + end_pt.Y, start_pt.Z);
                        FamilySymbol wallSectionFamilySymbol = GetWallSection(doc);
                        // A symbol must be active before NewFamilyInstance can place it in the
                        // view.
                        wallSectionFamilySymbol.Activate();
                        FamilyInstance wallSectionVIew = doc.Create.NewFamilyInstance(solid_pt, wallSectionFamilySymbol, uidoc.ActiveView);
                        wallSectionVIew.GetParameter("墙长").Set(wall_length);
                        LocationPoint location = (wallSectionVIew.Location) as LocationPoint;
                        // The rotation axis passes through the model origin, so the point moves as
                        // well; it is then reset to curve.Origin, the line's origin.
                        location.Rotate(Line.CreateBound(XYZ.Zero, XYZ.BasisZ), angle);
                        location.Point = curve.Origin;
                        // Xo1 and Xo2 share the same x offset, one at y 0 and one at y minus the
                        // wall length, so they span the section's length along its local negative
                        // Y axis.
                        XYZ Xo1 = new XYZ(MyUnitUtils.ConvertToInternalUnits(50), 0, 0);
                        XYZ Xo2 = new XYZ(MyUnitUtils.ConvertToInternalUnits(50), -wall_length, 0);
                        // Regenerate is needed so that GetTotalTransform reflects the rotation and
                        // move made earlier in this transaction.
                        doc.Regenerate();
                        //计算总的变换
                        Autodesk.Revit.DB.Transform totalTransform = (wallSectionVIew as FamilyInstance).GetTotalTransform();
                        //计算一个族实例上的角点的当前位置
                        XYZ rotated_Xo1 = totalTransform.OfPoint(Xo1);
                        XYZ rotated_Xo2 = totalTransform.OfPoint(Xo2);
                        FilteredElementCollector filteredElementCollector = new FilteredElementCollector(doc, uidoc.ActiveView.Id);

                        // Only walls in the active view are tested, and a wall whose location
                        // curve is not a Line is skipped.
                        List<Element> wallElements = new FilteredElementCollector(doc, uidoc.ActiveView.Id).OfCategory(BuiltInCategory.OST_Walls).ToList();
                        for (int i = 0; i < wallElements.Count; i++)
                        {
                            Line WallLine = (((wallElements[i]).Location) as LocationCurve).Curve as Line;
                            if (WallLine == null) continue;
                            // A hit by either transformed point is enough to flip the section once
                            // and stop scanning the remaining walls.
                            if (CurveUtils.PointInCurves.IsPointOnLine(WallLine, rotated_Xo1, false, 0.016404199475065617) || CurveUtils.PointInCurves.IsPointOnLine(WallLine, rotated_Xo2, false, 0.016404199475065617))
                            {
                                // Evaluate with normalized parameter 0.5 gives the midpoint of the
                                // picked wall's line, so the half turn keeps the section centred
                                // on that wall.
                                XYZ ptop1 = (curve as Curve).Evaluate(0.5, true);
                                location.Rotate(Line.CreateBound(ptop1, ptop1 + XYZ.BasisZ), Math.PI);
                                break;
                            }
                        }
                        ts.Commit();
                    }
                }
                catch (Exception ex)
                {

                }

            }
            return Result.Succeeded;
        }
        /// <summary>
        /// Returns the first FamilySymbol named "LC墙断面" already in the document. Only when none
        /// exists does it fall back to HYRevitTools.GetFamilySymbolByName with the common family
        /// install path; the error text written to err is not read here.
        /// </summary>
        public static FamilySymbol GetWallSection(Document doc)
        {
            string filename = "LC墙断面";
            List<Element> Symbols = new FilteredElementCollector(doc).OfClass(typeof(FamilySymbol)).ToList();
            foreach (Element item in Symbols)
            {
                if (item.Name.Equals(filename))
                {
                    return item as FamilySymbol;
                }
            }
            string proPath = CommonMethod.InstallInfo.GetFamilyInstallPath(doc, FamilyInstallTypeEnum.Common, "");
            string err = string.Empty;
            return WelviVio.Revit.HYRevitTools.GetFamilySymbolByName(proPath, filename, doc, ref err);
        }
    }
}
