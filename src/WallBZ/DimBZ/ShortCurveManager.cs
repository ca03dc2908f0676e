/*
 * Draws short detail lines in a view using one named line style. GetLineStyle looks for a
 * GraphicsStyle with that name. If none exists, CreateLineStyle makes or reuses a Lines
 * subcategory, sets it to green at weight 1 and returns its projection style. CreateShortCurve
 * draws nothing and returns null when no style can be had. Both creating the style and creating
 * the curve change the document, so callers need an open Revit transaction.
 */
using Autodesk.Revit.DB;
using CommonMethod;
using HYCodeBase.Math;
using System.Collections.Generic;
using System;
using System.Linq;
using System.Runtime.CompilerServices;

namespace WallDesign.WallBZ.DimBZ
{
    /// <summary>
    /// 关于绘制短线
    /// </summary>
    public class ShortCurveManager
    {
        /// <summary>
        /// This one name is shared by the GraphicsStyle lookup and the subcategory lookup or
        /// creation, so both find the same style.
        /// </summary>
        static string _sShortLineStyleName = "绿色短线_1";
        /// <summary>
        /// The default line length is 1 mm, converted through UnitUtility.MMToFeet into Revit's
        /// internal feet.
        /// </summary>
        static double _sLength = UnitUtility.MMToFeet(1);
        
        /// <summary>
        /// 绘制长度为1mm的绿色短线，起点为pt
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static DetailCurve CreateShortCurve(View view, XYZ pt, XYZ ve,double dLength = 0)
        {
            // A null style stops the method here, before any geometry is made.
            GraphicsStyle graphicsStyle = GetLineStyle(view.Document);
            if (graphicsStyle == null)
            {
                return null;
            }

            // A dLength of 0, within MathUtility tolerance, means use the 1 mm default. A negative
            // value draws the line backwards along ve.
            if (MathUtility.IsEqual(dLength, 0))
            {
                dLength = _sLength;
            }
            // The start point is first projected onto the view, so the detail curve lies in the
            // view's plane.
            XYZ ptProject = XYZUtils.GetProjectPt2View(pt, view);
            // ve is not normalized here, so the drawn length is dLength times the length of ve. A
            // unit ve gives exactly 1 mm by default.
            XYZ ptEnd = ptProject + ve * dLength;
            Line curveOfStyle = Line.CreateBound(ptProject, ptEnd);
            DetailCurve detCurve = view.Document.Create.NewDetailCurve(view, curveOfStyle);
            detCurve.LineStyle = graphicsStyle;
            return detCurve;
        }

        /// <summary>
        /// 创建绿色短线_1样式的线样式
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static GraphicsStyle GetLineStyle(Document doc)
        {
            // Only the first GraphicsStyle whose name matches exactly is used.
            List<Element> lstLine = new FilteredElementCollector(doc).OfClass(typeof(GraphicsStyle)).Where(x => x.Name.Equals(_sShortLineStyleName)).ToList();
            if (lstLine != null && lstLine.Count != 0)
            {
                return lstLine[0] as GraphicsStyle;
            }
            else
            {
                // The colour is RGB (0, 255, 0), which is pure green.
                Color color = new Color(byte.MinValue, byte.MaxValue, byte.MinValue);
                return CreateLineStyle(doc, color);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static GraphicsStyle CreateLineStyle(Document doc, Color color, int nWeight = 1)
        {
            GraphicsStyle graphicsStyle = null;
            try
            {
                Category newLineStyleCat = null;
                Category lineCat = doc.Settings.Categories.get_Item(BuiltInCategory.OST_Lines);
                // An existing subcategory with this name is reused rather than created again.
                if (lineCat.SubCategories.Contains(_sShortLineStyleName))
                {
                    newLineStyleCat = lineCat.SubCategories.get_Item(_sShortLineStyleName);
                }
                else
                {
                    newLineStyleCat = doc.Settings.Categories.NewSubcategory(lineCat, _sShortLineStyleName);
                }
                newLineStyleCat.LineColor = color;
                // The colour and line weight are overwritten whether the subcategory was just made
                // or already existed.
                newLineStyleCat.SetLineWeight(nWeight, GraphicsStyleType.Projection);
                graphicsStyle = newLineStyleCat.GetGraphicsStyle(GraphicsStyleType.Projection);
            }
            catch
            {           
                // Any exception, such as having no open transaction, gives null. CreateShortCurve
                // then returns null without drawing.
                graphicsStyle = null;
            }
            return graphicsStyle;
        }
    }
}
