/*
 * Works on Revit drafting and engineering views: it collects the views tagged with a fixed project
 * value, rebuilds a suffixed drafting view for each one, loads the needed families, and shifts
 * dimensions that cross "内墙" detail components. Collection (GetWallDtail, GetViewDrafting) stores
 * the active document and appends to list fields, so results build up across calls on one
 * instance. CreatDetailDraw and BreakCrash each open their own transaction. CreateViewDrafting
 * only works inside an open transaction. BreakCrash reaches IsOverlap through GetLine and
 * GetDependentDimElements, then moves every flagged dimension by one shared vector.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.UI;
using CommonBase;
using CommonMethod;
using CommonProjectAssembly;
using WelviVio.Controls;
using SmallToolAssembly;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using WallDesign.WallBZ.TypesBZ;

namespace WallDesign
{
    /// <summary>
    /// Stateful helper: the view lists, current view, document and structure fields are reused and
    /// overwritten by the methods below, so one instance should serve one document.
    /// </summary>
    public class WallDetaiFuc
    {
        private View m_ViewCrr;
        /// <summary>
        /// Engineering plans found by GetWallDtail; never cleared, so calling it twice returns
        /// duplicates.
        /// </summary>
        private List<View> lstEngView = new List<View>();
        private List<ViewDrafting> lstPlaneDesigns = new List<ViewDrafting>();

        /// <summary>
        /// Appended to each source drafting view name to form the detail view name; CreatDetailDraw
        /// matches existing views by this exact name.
        /// </summary>
        private string sufix = "-裂缝分布大样";
        private ProjectAssembly m_ProjectAssembly = new ProjectAssembly();
        private CreateTieBarManager m_TieBarManager;
        private CreateStirrupBarManager m_StirrupBarManager;
        private ViewDrafting m_Dwview;

        private UIDocument m_UIDoc;
        private Document m_Doc;
        private TypesBaseBZ m_BzStrucutre = null;
        private List<string> m_lststrUidBZ = null;


        /// <summary>
        /// 将与内墙详图线重叠的标注平移错开。
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void BreakCrash(Document doc, View view)
        {
            using (Transaction tran = new Transaction(doc, "MoveXYZ"))
            {
                tran.Start();
                // Move distance per axis in Revit internal units (feet); the final vector uses it
                // on both X and Y.
                double moveLength = 0.5249343832020997;
                XYZ basisXpoint = null;
                XYZ basisYpoint = null;
                // Rotating BasisY by +90° about Z gives (-1,0,0), and rotating BasisX by -90°
                // gives (0,-1,0); with moveLength ≈ 0.525 the summed vector is about (-0.525,
                // -0.525, 0), a diagonal shift down-left in plan.
                Transform transformY_1800 = Transform.CreateRotation(XYZ.BasisZ, Math.PI / 2);
                Transform transformX1800 = Transform.CreateRotation(XYZ.BasisZ, -Math.PI / 2);
                XYZ basisYpoint_1800 = transformY_1800.OfPoint(XYZ.BasisY) * moveLength;//平移的向量
                basisXpoint = transformX1800.OfPoint(XYZ.BasisX) * moveLength;
                basisYpoint = basisYpoint_1800 + basisXpoint;

                // Any failure is logged and the transaction is still committed; because the move
                // is the last step, a failure while scanning moves no dimension.
                try
                {
                    List<Element> lstEleDim = GetDimElements(doc, view);
                    Dimension curveEleDim = null;
                    Autodesk.Revit.DB.Line lineDim = null;
                    List<ElementId> lstIdResult = new List<ElementId>();
                    foreach (Element ele in lstEleDim)
                    {
                        curveEleDim = ele as Dimension;
                        // GetLine returns null for dimensions whose curve is not a Line; those are
                        // skipped rather than tested.
                        lineDim = GetLine(curveEleDim);

                        if (lineDim != null && GetDependentDimElements(doc, view, lineDim))
                        {
                            lstIdResult.Add(ele.Id);
                        }
                    }

                    // All flagged dimensions are moved in one call by the same vector, so
                    // overlapping dimensions keep their relative positions.
                    if (lstIdResult.Count > 0)
                    {
                        ElementTransformUtils.MoveElements(doc, lstIdResult, basisYpoint);
                    }
                }
                catch (Exception ex)
                {
                    LogHelper.WriteLog("标注打断出错", ex, false);
                }


                tran.Commit();
            }

        }

        /// <summary>
        /// 得到所有标注对应的填充区域UniqueId
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public List<string> GetUnipueIds(ref List<List<TypesBaseBZ>> lstLstBZ)
        {
            // A new list is made on every call, so earlier results are not affected.
            m_lststrUidBZ = new List<string>();
                if (lstLstBZ.Count > 0)
                {
                    for (int u = 0; u < lstLstBZ.Count; ++u)
                    {
                        if (lstLstBZ[u].Count > 0)
                        {
                            for (int j = 0; j < lstLstBZ[u].Count; ++j)
                            {
                                m_BzStrucutre = new TypesBaseBZ();
                                m_BzStrucutre = lstLstBZ[u][j];
                                m_lststrUidBZ.Add(m_BzStrucutre.StrShadeRegionUniqueId);
                            }
                        }
                    }
                }
            // Entries appear in outer-then-inner list order; empty inner lists add nothing, and
            // null UniqueIds are kept as they are.
            return m_lststrUidBZ;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void FamilyLoaing_Member_Detail(Document Doc)
        {
            // All three symbols are loaded from the same family file (SoftPath + Struc_Member),
            // each under its own name; the resulting ids are stored on m_ProjectAssembly for later
            // placement.
            using(Transaction trans = new Transaction(Doc,"构建表构件装载"))
            {
                trans.Start();
                m_ProjectAssembly.FamilySymId_TK = CommonBase.PubMathMethod.LoadFamilySym(Doc, m_ProjectAssembly.SoftPath + ProjectAssembly.Struc_Member, "钢筋排数", "钢筋排数").Id;
                m_ProjectAssembly.FamilySymId_FZ = CommonBase.PubMathMethod.LoadFamilySym(Doc, m_ProjectAssembly.SoftPath + ProjectAssembly.Struc_Member, "钢筋方形间距", "钢筋方形间距").Id;
                m_ProjectAssembly.FamilySymId_TEXT = CommonBase.PubMathMethod.LoadFamilySym(Doc, m_ProjectAssembly.SoftPath + ProjectAssembly.Struc_Member, "文本标注", "文本标注").Id;
                trans.Commit();
            }
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public List<View> GetWallDtail(ExternalCommandData commandData)
        {
            m_UIDoc = commandData.Application.ActiveUIDocument;
            m_Doc = m_UIDoc.Document;
            FilteredElementCollector collector = new FilteredElementCollector(m_Doc);
            // Collects every View in the document; the RevitFuc check below narrows them to
            // engineering plans.
            List<Element> eles = collector.OfClass(typeof(View)).ToList(); ;
            foreach (Element eleitem in eles)
            {
                m_ViewCrr = eleitem as View;
                if (RevitFuc.IsEngineeringPlan(m_ViewCrr))
                {
                    // A view is added once for each "所属项目" parameter that holds the fixed tag, so
                    // a view with two such parameters appears twice.
                    foreach (Parameter varpara in eleitem.Parameters)
                    {
                        // The tag must match the parameter value exactly, and a view whose name is
                        // the tag itself is excluded.
                        if (varpara != null && varpara.Definition != null &&
                        varpara.Definition.Name == "所属项目" &&
                        "WdathwjiZF7Ged2mwZ7vrHCiPZOEpOAi" == varpara.AsString() &&
                        "WdathwjiZF7Ged2mwZ7vrHCiPZOEpOAi" != m_ViewCrr.Name)
                        {
                            lstEngView.Add(m_ViewCrr);
                        }
                    }
                }
            }

            return lstEngView;
        }
        /// <summary>
        /// Same filtering as GetWallDtail, but over ViewDrafting elements and into lstPlaneDesigns;
        /// m_Dwview is left pointing at the last view checked.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public List<ViewDrafting> GetViewDrafting(ExternalCommandData commandData)
        {
            m_UIDoc = commandData.Application.ActiveUIDocument;
            m_Doc = m_UIDoc.Document;
            FilteredElementCollector collector = new FilteredElementCollector(m_Doc);
            List<Element> eles = collector.OfClass(typeof(ViewDrafting)).ToList(); ;
            foreach (Element eleitem in eles)
            {
                m_Dwview = eleitem as ViewDrafting;
                if (RevitFuc.IsDraftingView(m_Dwview))
                {
                    foreach (Parameter varpara in eleitem.Parameters)
                    {
                        if (varpara != null && varpara.Definition != null &&
                        varpara.Definition.Name == "所属项目" &&
                        "WdathwjiZF7Ged2mwZ7vrHCiPZOEpOAi" == varpara.AsString() &&
                        "WdathwjiZF7Ged2mwZ7vrHCiPZOEpOAi" != m_Dwview.Name)
                        {
                            lstPlaneDesigns.Add(m_Dwview);
                        }
                    }
                }
            }

            return lstPlaneDesigns;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void CreatDetailDraw(ExternalCommandData commandData, List<ViewDrafting> views)
        {
            Document doc = commandData.Application.ActiveUIDocument.Document;
            ViewFamilyType vft = RevitFuc.GetViewFamilyType(doc);

            using (Transaction tran = new Transaction(doc, "创建详图"))
            {
                try
                {
                    if (TransactionStatus.Started == tran.Start())
                    {
                        // Each input view gives one detail view named "<source name>" + sufix, so
                        // running this again replaces the earlier detail views instead of stacking
                        // copies.
                        for (int i = 0; i < views.Count; ++i)
                        {
                            string name = views[i].Name + sufix;
                            View view = RevitFuc.ExistView(doc, name);
                            if (view == null)
                            {
                                CreateViewDrafting(doc, vft, name, "WdathwjiZF7Ged2mwZ7vrHCiPZOEpOAi");
                            }
                            else
                            {
                                //存在视图，删除，创建新的视图
                                doc.Delete(view.Id);
                                CreateViewDrafting(doc, vft, name, "WdathwjiZF7Ged2mwZ7vrHCiPZOEpOAi");

                            }
                        }
                    }
                    // The success message is shown only after the commit, so the user sees it only
                    // when the changes are saved.
                    tran.Commit();
                    HYMessageBox.Show("创建裂缝分布大样成功!");
                    return;
                }
                catch
                {
                    // Any exception rolls back every view deleted or created so far, so the
                    // document is either fully rebuilt or left unchanged.
                    if (tran != null && tran.HasStarted())
                    {
                        tran.RollBack();
                        HYMessageBox.Show("创建失败,参数不合法！");
                    }
                    return;

                }
            }
        }

        /// <summary>
        /// Must run inside an open transaction, since ViewDrafting.Create and setting Name and
        /// Scale change the document; the caller provides it.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private ViewDrafting CreateViewDrafting(Document doc, ViewFamilyType vft, string name, string paraname)
        {
            m_Doc = doc;
            m_Dwview = ViewDrafting.Create(doc, vft.Id);
            m_Dwview.Name = name;
            // Scale 25 means 1:25.
            m_Dwview.Scale = 25;
            Element parameterOwner = m_Dwview;
            try
            {
                // If the view has no "所属项目" parameter, First() throws; the empty catch swallows it
                // and the view is returned untagged, so GetViewDrafting will not pick it up later.
                IList<Parameter> pList = parameterOwner.GetParameters("所属项目");
                pList.First().Set(paraname);
            }
            catch
            {

            }
            return m_Dwview;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void LoadDetailCommFamilyInSys(ExternalCommandData b)
        {
            m_UIDoc = b.Application.ActiveUIDocument;
            m_Doc = m_UIDoc.Document;
            m_TieBarManager = new CreateTieBarManager(m_Doc);
            m_StirrupBarManager = new CreateStirrupBarManager(m_Doc);
            // The stirrup symbol lookup runs before the transaction starts; only the tie-bar
            // lookup is inside it and decides commit or rollback.
            m_StirrupBarManager.GetFamilySymbol();
            using (Transaction tran = new Transaction(m_Doc, "CreateDetailCommonFamily"))
            {
                try
                {
                    if (TransactionStatus.Started == tran.Start())
                    {
                        // A false result is turned into an exception so the catch block rolls back
                        // whatever the tie-bar lookup changed.
                        if (m_TieBarManager.GetFamilySymbol())
                        {
                            tran.Commit();
                        }
                        else { throw new Exception(); }
                    }
                }
                catch
                {
                    if (tran != null && tran.HasStarted())
                    {
                        tran.RollBack();
                        return;

                    }
                    return;

                }
            }
        }

        /// <summary>
        /// 将指定视图的所有标注元素找到
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private List<Element> GetDimElements(Document doc, View view)
        {


            // The collector filters by class and category; the owner-view test runs afterwards in
            // LINQ, over every dimension in the document.
            return new FilteredElementCollector(doc)
              .OfClass(typeof(Dimension))
              .OfCategory(BuiltInCategory.OST_Dimensions)
              .Where(e => e.OwnerViewId == view.Id).ToList();

        }

        /// <summary>
        /// 将指定视图的内墙详图构件找到
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private List<Element> GetDependentInternalWallDimElements(Document doc, View view)
        {

            // The name match is exact and case-sensitive, so detail components with any other name
            // are ignored.
            return new FilteredElementCollector(doc)
              .OfCategory(BuiltInCategory.OST_DetailComponents)
              .Where(e => e.Name.Equals("内墙"))
              .Where(e => e.OwnerViewId == view.Id).ToList();
        }
        /// <summary>
        /// 判断标注线是否与指定视图的内墙详图线重叠
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool GetDependentDimElements(Document doc, View view, Autodesk.Revit.DB.Line line)
        {
            // The wall components are collected again for every dimension tested, because
            // BreakCrash calls this once per dimension.
            List<Element> lstWall = GetDependentInternalWallDimElements(doc, view);//内墙
            Autodesk.Revit.DB.Line WallLine = null;
            Options opt = RevitFuc.GetGeoOption(view);
            GeometryInstance geoInstance = null;
            foreach (Element vareleWall in lstWall)
            {
                // Only lines nested in GeometryInstance objects are checked; curves sitting
                // directly in the element geometry are not.
                foreach (GeometryObject vargeoObj in vareleWall.get_Geometry(opt))
                {
                    if (vargeoObj is GeometryInstance)
                    {
                        geoInstance = vargeoObj as GeometryInstance;
                        if (null != geoInstance)
                        {
                            foreach (GeometryObject varegerChild in geoInstance.GetInstanceGeometry())
                            {
                                if (varegerChild is Autodesk.Revit.DB.Line)
                                {
                                    WallLine = varegerChild as Autodesk.Revit.DB.Line;
                                    // Tolerance 0.1 and excludeEndPoint false: touching a wall
                                    // line at its end counts as overlap.
                                    if (IsOverlap(line, WallLine,false, 0.1))
                                    {
                                        // Returns on the first crossing found; the number of walls
                                        // hit does not matter.
                                        return true;
                                    }
                                }
                            }

                        }
                    }
                }


            }
            return false;

        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private Autodesk.Revit.DB.Line GetLine(Dimension curveEleDim)
        {
            DimensionSegmentArray dims = curveEleDim.Segments;
            // The test segment starts 200 mm along the dimension direction from Origin, so the
            // part near the dimension origin never counts as a crossing.
            double xBreakDis = 0.6561679790026247;//200毫米，换算为英尺
            double sum = xBreakDis;
            if (curveEleDim.Value != null)
            {
                // A single-segment dimension has a Value; a multi-segment one reports null here,
                // so its segment values are summed instead.
                sum += (double)curveEleDim.Value;
            }
            else
            {
                foreach (DimensionSegment dim in dims)
                {
                    if (dim.Value != null)
                    {
                        sum += (double)dim.Value;
                    }
                }
            }

            //获得线,还是原来的标注线
            Autodesk.Revit.DB.Line l = curveEleDim.Curve as Autodesk.Revit.DB.Line;
            Autodesk.Revit.DB.Line resultline = null;
            if (l != null)
            {
                // The segment runs from Origin + 0.656·dir to Origin + sum·dir, so its length
                // equals the measured value; e.g. Value 3.0 gives a segment from 0.656 to 3.656 ft
                // along dir.
                XYZ end = l.Origin + sum  * l.Direction;
                // If the total value is zero or near zero, both points coincide and CreateBound
                // throws; the exception reaches BreakCrash, which logs it and stops the scan.
                resultline = Autodesk.Revit.DB.Line.CreateBound(l.Origin + xBreakDis * l.Direction, end);
            }

            return resultline;
        }
        /// <summary>
        /// 判断两条线在平面上是否相交
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool IsOverlap(Autodesk.Revit.DB.Line firstLine, Autodesk.Revit.DB.Line secondLine, bool excludeEndPoint, double tolerance = 0.001)
        {
            CMyPoint crossPoint = new CMyPoint();
            crossPoint.x = 0d;
            crossPoint.y = 0d;
            double firstStartX = firstLine.GetEndPoint(0).X;
            double firstStartY = firstLine.GetEndPoint(0).Y;
            double firstEndX = firstLine.GetEndPoint(1).X;
            double firstEndY = firstLine.GetEndPoint(1).Y;
            double secondStartX = secondLine.GetEndPoint(0).X;
            double secondStartY = secondLine.GetEndPoint(0).Y;
            double secondEndX = secondLine.GetEndPoint(1).X;
            double secondEndY = secondLine.GetEndPoint(1).Y;
            try
            {
                double crossX, crossY;
                // A line counts as vertical when its X span is below the tolerance, so the slope
                // division is never done for it.
                bool firstVertical = Math.Abs(firstEndX - firstStartX) < tolerance;
                bool secondVertical = Math.Abs(secondEndX - secondStartX) < tolerance;
                if (secondVertical)
                {
                    // Two vertical lines are treated as parallel and return false, even when they
                    // lie on top of each other.
                    if (firstVertical)
                    {
                        return false;
                    }
                    crossX = secondStartX;
                    crossY = firstStartY + (crossX - firstStartX) * ((firstEndY - firstStartY) / (firstEndX - firstStartX));
                }
                else if (firstVertical)
                {
                    crossX = firstStartX;
                    crossY = secondStartY + (crossX - secondStartX) * ((secondEndY - secondStartY) / (secondEndX - secondStartX));
                }
                else
                {
                    double firstSlope = (firstEndY - firstStartY) / (firstEndX - firstStartX);
                    double secondSlope = (secondEndY - secondStartY) / (secondEndX - secondStartX);
                    // Parallel or collinear non-vertical lines also return false, so collinear
                    // overlap is never reported.
                    if (Math.Abs(firstSlope - secondSlope) < tolerance)
                    {
                        return false;
                    }
                    // Solves y1 + m1(x - x1) = y2 + m2(x - x2) for x; e.g. (0,0)-(2,2) against
                    // (0,2)-(2,0) gives m1 = 1, m2 = -1, x = (2 - 0 + 0 + 0)/2 = 1, y = 1.
                    crossX = (secondStartY - firstStartY - secondStartX * secondSlope + firstStartX * firstSlope) / (firstSlope - secondSlope);
                    crossY = firstStartY + (crossX - firstStartX) * firstSlope;
                }

                CMyLine firstMyLine = new CMyLine();
                CMyLine secondMyLine = new CMyLine();
                crossPoint.x = crossX;
                crossPoint.y = crossY;
                firstMyLine.Stx = firstStartX;
                firstMyLine.Sty = firstStartY;
                firstMyLine.Endx = firstEndX;
                firstMyLine.Endy = firstEndY;
                secondMyLine.Stx = secondStartX;
                secondMyLine.Sty = secondStartY;
                secondMyLine.Endx = secondEndX;
                secondMyLine.Endy = secondEndY;

                //交点落在端点上时不算重叠
                if (excludeEndPoint)
                {
                    if (IsNearPoint(crossPoint, firstMyLine.Stx, firstMyLine.Sty) ||
                        IsNearPoint(crossPoint, secondMyLine.Stx, secondMyLine.Sty) ||
                        IsNearPoint(crossPoint, firstMyLine.Endx, firstMyLine.Endy) ||
                        IsNearPoint(crossPoint, secondMyLine.Endx, secondMyLine.Endy))
                    {
                        return false;
                    }
                }

                // The crossing point is on both infinite lines; this keeps it only if it also lies
                // within both segments, up to the given tolerance.
                return MathCal.IfOnLine(firstMyLine, crossPoint, tolerance) && MathCal.IfOnLine(secondMyLine, crossPoint, tolerance);
            }
            catch (Exception ex)
            {
                // Errors are logged with an empty message and treated as no overlap.
                LogHelper.WriteLog("", ex, false);
                return false;
            }
        }

        /// <summary>
        /// A box test, not a distance test: each axis difference must be under 0.005 on its own.
        /// </summary>
        private static bool IsNearPoint(CMyPoint point, double x, double y)
        {
            return Math.Abs(point.x - x) < 0.005 && Math.Abs(point.y - y) < 0.005;
        }
    }
}
