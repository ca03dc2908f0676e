/*
 * Lets the user box-select edge-member family instances and hands them to WallGuJin.GJSettingOut.
 * For each group it returns, the user picks a placement point, every item in the group is moved
 * there, and the group is drawn and labelled. All of it runs in one transaction group: on success
 * the work becomes a single undo step, and on any exception it is rolled back.
 */
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using System;
using System.Collections.Generic;
using System.Linq;

namespace WallDesign
{
    [TransactionAttribute(TransactionMode.Manual)]
    public class CmdGuJinFangYang : IExternalCommand
    {
        /// <summary>
        /// Accepts only family instances whose type name is one of the names in nameStr or contains
        /// nameStrOther; non-family elements are rejected before the name is read.
        /// </summary>
        class WallGuJinSelectionFilter : Autodesk.Revit.UI.Selection.ISelectionFilter
        {
            static List<string> nameStr = new List<string> { "构件框-约束边缘构件", "构件框-构造边缘构件" };
            static string nameStrOther = "边缘构件";
            public bool AllowElement(Element elem)
            {
                //只允许拾取构件
                FamilyInstance familyinstance = elem as FamilyInstance;

                if (familyinstance == null) return false;
                if (nameStr.Contains(familyinstance.Symbol.Name))
                {
                    return true;
                }
                if (familyinstance.Symbol.Name.Contains(nameStrOther))
                {
                    return true;
                }
                return false;
            }
            /// <summary>
            /// Returning false keeps the rectangle pick to whole elements, never to faces or points
            /// on them.
            /// </summary>
            public bool AllowReference(Reference refer, XYZ loc)
            {
                return false;
            }
        }
        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            UIDocument uidoc = commandData.Application.ActiveUIDocument;
            Document doc = uidoc.Document;
            View activeView = doc.ActiveView;
            using (TransactionGroup tg = new TransactionGroup(doc, "构件框放样"))
            {
                try
                {
                    if (TransactionStatus.Started == tg.Start())
                    {
                        var sele = uidoc.Selection.PickElementsByRectangle(new WallGuJinSelectionFilter(), "选择构件内埋件");
                        var GJList = WallGuJin.GJSettingOut(sele.ToList(), activeView, doc, commandData);
                        // One point is picked per group, so the user is prompted as many times as
                        // GJSettingOut returned groups.
                        foreach (var GJ in GJList)
                        {
                            XYZ endPoint = uidoc.Selection.PickPoint("选择配筋区域位置");


                            foreach (var item in GJ)
                            {
                                item.Move(endPoint);
                            }

                            WallGuJin.Draw(GJ, 0.5, doc, activeView);
                            WallGuJin.DrawLable(GJ, doc, activeView);
                        }

                        // Assimilate merges every transaction committed inside the group into one
                        // undo entry.
                        tg.Assimilate();

                    }
                }
                catch (Exception ex)
                {
                    
                    // Cancelling a pick throws, so this path also undoes groups already placed,
                    // yet the command still returns Succeeded.
                    if (null != tg && tg.HasStarted())
                    {
                        tg.RollBack();
                    }
                }
            }
            return Result.Succeeded;
        }
    }
}
