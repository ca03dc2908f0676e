/*
 * Lets the user box-select instances of two named family types and runs DraftingViewCommand on
 * just those elements, unlike CmdWallCheck, which passes no list. A cancelled or failed pick, or
 * an empty selection, ends the command with Failed before DraftingViewCommand is built.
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
    public class CmdWallCheckPart : IExternalCommand
    {
        /// <summary>
        /// Only exact type-name matches pass this filter; unlike the filter in CmdGuJinFangYang,
        /// there is no substring check.
        /// </summary>
        class WallCheckSelectionFilter : Autodesk.Revit.UI.Selection.ISelectionFilter
        {
            static List<string> nameStr = new List<string> { "拉通筋平面关系及做法", "拉筋剖面及做法" };
            public bool AllowElement(Element elem)
            {
                //只允许拾取构件
                FamilyInstance familyinstance = elem as FamilyInstance;

                if (familyinstance == null) return false;
                if (nameStr.Contains(familyinstance.Symbol.Name))
                {
                    return true;
                }
                return false;
            }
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
            IList<Element> ele = null;

            // Pressing Esc during the rectangle pick throws, and that exception is turned into
            // Failed here.
            try
            {
                ele = uidoc.Selection.PickElementsByRectangle(new WallCheckSelectionFilter(), "选择构件");

            }
            catch (Exception e)
            {
                return Result.Failed;
            }
            if (ele == null || ele.Count == 0)
            {
                return Result.Failed;
            }
            var m = new SeismicWallCommands.DraftingViewCommand(doc, commandData);
            m.Run(ele.ToList());
            return Result.Succeeded;
        }
    }
}
