/*
 * Holds shared Revit helpers for the wall detailing commands. They classify the active view, check
 * that the document has been saved, and look up views, view family types and family symbols by
 * name. They also pull a horizontal face and its straight edges from a wall's view geometry, reuse
 * or create line styles, and run a single-element pick. Every method is static and keeps no state.
 * The picking helper relies on the SelectionFilter class, so the user can only pick elements that
 * match one fixed category name, element name and type id.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using CommonMethod;
using CommonWallAssembly;
using WelviVio.Controls;
using CommonBase;
using WallDesign.WallBZ;
using Autodesk.Revit.UI.Selection;

namespace WallDesign
{
    public class RevitFuc
    {
        /// <summary>
        /// 判断是平面视图
        /// </summary>
        /// <param name="curView"></param>
        /// <returns></returns>
        public static bool IsViewPlan(View curView)
        {

            if (curView != null)
            {
                // Only engineering, floor and ceiling plans count as plan views, and a view
                // template of any of these types is still rejected.
                if (curView.ViewType == ViewType.EngineeringPlan
                    || curView.ViewType == ViewType.FloorPlan
                    || curView.ViewType == ViewType.CeilingPlan)
                {
                    return !curView.IsTemplate;
                }
            }
            return false;
        }
        public static bool IsWantViewPlan1(View curView,string definitionName)
        {

            if (curView != null)
            {
                if (curView.ViewType == ViewType.EngineeringPlan
                    || curView.ViewType == ViewType.FloorPlan
                    || curView.ViewType == ViewType.CeilingPlan)
                {
                    if (!curView.IsTemplate)
                    {
                        // The value stays null if the view has no parameter with this name, so
                        // such a view only matches when definitionName is null as well.
                        string strViewParamValue = null;
                        foreach (Parameter param in curView.Parameters)
                        {
                            if (param != null && param.Definition != null && param.Definition.Name == ParamConsts.VIEWPARAMETER)
                            {
                                strViewParamValue = param.AsString();
                                break;
                            }
                        }
                        // Matching is an exact, case-sensitive string comparison against the first
                        // parameter found with the configured name.
                        if (strViewParamValue == definitionName)
                            return true;
                        else
                            return false;
                    }
                }
            }
            return false;
        }
        public static bool IsWantViewPlan2(View curView,string definitionName)
        {

            if (curView != null)
            {
                if (curView.ViewType == ViewType.EngineeringPlan
                    || curView.ViewType == ViewType.FloorPlan
                    || curView.ViewType == ViewType.CeilingPlan)
                {
                    if (!curView.IsTemplate)
                    {
                        // This is a case-sensitive substring test on the view name, so "A" matches
                        // a view named "xAy" but not one named "xay".
                        if (curView.Name.Contains(definitionName))
                            return true;
                        else
                            return false;
                    }
                }
            }
            return false;
        }
        /// <summary>
        /// 判断是绘图视图
        /// </summary>
        /// <param name="curView"></param>
        /// <returns></returns>

        public static bool IsDraftingView(View curView)
        {
            return curView != null && curView.ViewType == ViewType.DraftingView && !curView.IsTemplate;
        }

        public static bool IsEngineeringPlan(View curView)
        {
            return curView != null && curView.ViewType == ViewType.EngineeringPlan && !curView.IsTemplate;
        }

        /// <summary>
        /// 判断文档是否保存
        /// </summary>
        /// <param name="curDoc"></param>
        /// <returns></returns>
        public static bool IsDocSaved(Document curDoc, ExternalCommandData commandData, bool bShowDialog)
        {
            // A document counts as unsaved when it has no path or its path does not contain
            // ".rvt", for example a new project or a file saved in another format.
            if (string.IsNullOrEmpty(curDoc.PathName) || !curDoc.PathName.Contains(".rvt"))
            {
                if (bShowDialog)
                {
                    TaskDialog dialog = new TaskDialog(@"系统提示")
                    {
                        TitleAutoPrefix = false,
                        MainContent = @"您当前文件未保存，请先保存"
                    };
                      dialog.AddCommandLink(TaskDialogCommandLinkId.CommandLink1, @"另存为");
                    dialog.AddCommandLink(TaskDialogCommandLinkId.CommandLink2, @"退出");

                    // The Save As command is only posted, so Revit runs it after the current
                    // command ends; the method still returns false and the caller stops.
                    if(dialog.Show() == TaskDialogResult.CommandLink1)
                    {
                        RevitCommandId id = RevitCommandId.LookupPostableCommandId(PostableCommand.SaveAs);
                        commandData.Application.PostCommand(id);
                    }
                }

                return false;
            }

            return true;
        }
        public static View ExistView(Document doc, string strViewName)
        {
            // This collects every view that is not an element type; the next query keeps only
            // views whose name equals strViewName exactly, case included.
            var plans = from view in new FilteredElementCollector(doc).OfClass(typeof(View)).WhereElementIsNotElementType().ToList()
                        select view;
            var existView = from view in plans.ToList().Cast<Element>()
                            where view.Name.Equals(strViewName)
                            select view;
            // The query result is never null, so the empty check is what decides; when names are
            // duplicated, the first view in collector order is returned.
            if (existView == null || existView.Count() == 0)
            {
                return null;
            }
            return existView.ElementAt(0) as View;
        }

        public static ViewFamilyType GetViewFamilyType(Document doc)
        {
            FilteredElementCollector viewTypeCollector = new FilteredElementCollector(doc);
            ElementClassFilter viewTypeFilter = new ElementClassFilter(typeof(ViewFamilyType));

            viewTypeCollector.WherePasses(viewTypeFilter);
            ViewFamilyType viewType = null;

            // Returns the first structural plan family type in collector order, or null when the
            // document has none.
            foreach (ViewFamilyType v in viewTypeCollector)
            {
                if (v.ViewFamily == ViewFamily.StructuralPlan)
                {
                    viewType = v as ViewFamilyType;
                    break;
                }
            }

            return viewType;
        }

        /// <summary>
        /// 有大量的模型消耗时间，需要先过滤
        /// </summary>
        public static FilteredElementCollector GetElements(Document doc, BuiltInCategory category, View view)
        {
            // Passing the view id limits the collector to elements visible in that view, which
            // avoids scanning the whole model; the view must not be null.
            FilteredElementCollector elements = new FilteredElementCollector(doc, view.Id);
            ElementCategoryFilter filter = new ElementCategoryFilter(category);
            return elements.WherePasses(filter);
        }

        public static Options GetGeoOption(View view)
        {
            Options opt = new Options();
            opt.View = view;
            opt.ComputeReferences = true;
            opt.ComputeReferences = true;
            return opt;
        }

        public static Face GetWallShdwFace(Wall wall, View view)
        {
            // Geometry is taken with the view's options, so the faces are those of the wall as
            // shown in that view.
            GeometryElement geoElement = wall.get_Geometry(RevitFuc.GetGeoOption(view));
            Face face = null;

            var b = false;
            foreach (GeometryObject geoObj in geoElement)
            {
                if (b)
                {
                    break;
                }
                if (geoObj is Solid)
                {
                    Solid solid = geoObj as Solid;
                    foreach (Face curFace in solid.Faces)
                    {
                        PlanarFace pFace = curFace as PlanarFace;
                        // Any planar face whose normal has a nonzero Z component is accepted, so
                        // sloped faces qualify as well as top and bottom faces.
                        if (pFace != null && pFace.FaceNormal.Z != 0)
                        {
                            face = pFace;
                            // The flag stops the outer loop, so the result is the first qualifying
                            // face of the first solid that has one, or null if none is found.
                            b = true;
                            break;
                        }
                    }
                }
            }

            return face;
        }
        /// <summary>
        /// 获取面边界上的直线
        /// </summary>
        /// <param name="face"></param>
        /// <returns></returns>
        public static List<Line> GetFaceLine(Face face)
        {
            var loops = face.GetEdgesAsCurveLoops().ToList();
            List<Line> faceLines = new List<Line>();
            foreach (var curveLoop in loops)
            {
                // Walks every loop, both outer and inner. Arcs and other non-line curves are
                // skipped, so a face bounded by four lines and one arc yields four lines.
                Autodesk.Revit.DB.CurveLoopIterator curveloopIterator = curveLoop.GetCurveLoopIterator();
                while (curveloopIterator.MoveNext())
                {
                    Line line = curveloopIterator.Current as Line;
                    if (line == null)
                    {
                        continue;
                    }
                    faceLines.Add(line);
                }
            }
            return faceLines;
        }

        public static FamilySymbol GetFamilySymbol(Document doc, string strFiSymbolName, CommonMethod.FamilyInstallTypeEnum familyInstallType)
        {
            // Loaded symbols are searched first by exact name, and the first match in collector
            // order wins.
            IEnumerable<Element> fis = from e in new FilteredElementCollector(doc).OfClass(typeof(FamilySymbol)).ToList()
                                       select e;
            foreach (var e in fis.ToList())
            {
                if (e.Name.Equals(strFiSymbolName))
                {
                    return e as FamilySymbol;
                }
            }
            // base path
            string strPath = InstallInfo.GetFamilyInstallPath(doc, familyInstallType, "");
            // When the symbol is not loaded, it is looked up by name under the family install path
            // for the given install type.
            string logger = string.Empty;
            return WelviVio.Revit.HYRevitTools.GetFamilySymbolByName(strPath, strFiSymbolName, doc, ref logger);
        }

        public static GraphicsStyle CreateGraphicsStyle(Document doc, Autodesk.Revit.DB.Color color, string styleName)
        {
            Category lineCategory = doc.Settings.Categories.get_Item(BuiltInCategory.OST_Lines);
            // An existing subcategory with the same name is reused as it is, and its line colour
            // is not changed to the requested colour.
            foreach (Category category in lineCategory.SubCategories)
            {
                if (category.Name == styleName)
                {
                    return category.GetGraphicsStyle(GraphicsStyleType.Projection);
                }
            }
            // Creating a subcategory changes the document, so the caller needs an open transaction
            // for this branch.
            Category newCategory = doc.Settings.Categories.NewSubcategory(lineCategory, styleName);
            newCategory.LineColor = new Autodesk.Revit.DB.Color(color.Red, color.Green, color.Blue);
            return newCategory.GetGraphicsStyle(GraphicsStyleType.Projection);
        }
        /// <summary>
        /// 选择对象
        /// </summary>
        /// <param name="commandData"></param>
        /// <returns></returns>
        public static Reference ClickChoice(ExternalCommandData commandData)
        {
            Reference tmp = null;
            try
            {
                Selection sel = commandData.Application.ActiveUIDocument.Selection;
                ISelectionFilter selFilter = new SelectionFilter();
                // The pick shows the prompt and accepts only what SelectionFilter allows.
                tmp = sel.PickObject(ObjectType.Element, selFilter, "点击制图区域");
            }
            catch (Exception e)
            {
#pragma warning disable CS0219 // 变量"strMessege"已被赋值，但从未使用过它的值
                // PickObject throws when the user cancels, for example with Esc. The exception is
                // caught here, so the method returns null and callers treat null as a cancelled
                // pick.
                string strMessege = e.Message;
#pragma warning restore CS0219 // 变量"strMessege"已被赋值，但从未使用过它的值

            }
            return tmp;
        }

    }
    public class SelectionFilter : Autodesk.Revit.UI.Selection.ISelectionFilter
    {
        public bool AllowElement(Element element)
        {
            // An element is pickable only when its category name, element name and type id all
            // match. The type id is compared with the shared region id that the manual command
            // checks again after picking.
            if (element.Category.Name == "详图组" && element.Name == "钢筋视图辅助线" && element.GetTypeId() == CSimInView.m_RegionId)
            {
                return true;
            }
            else
                return false;
        }
        public bool AllowReference(Reference refer, XYZ point)
        {
            // Returning false rejects sub-element references, so only whole elements can be
            // picked.
            return false;
        }
    }
}
