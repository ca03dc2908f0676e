/*
 * Builds plan-view reference points for family instances in a view and picks a DuctSection for a
 * given line from them. The constructor runs ReinforcementMapper.FindFamilyInstances three times.
 * The first set fills a map from type name to DuctSection and sets a default section, and the
 * second set may replace that default. Each instance of the third set becomes a TagItem with a
 * flattened origin, a direction and a section. FindNearestStyle reads the Items the constructor
 * filled and returns the section of the closest parallel item within a distance threshold, or a
 * fixed section.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Autodesk.Revit.DB;

using CommonMethod;
using CurveUtils = CommonMethod.CurveUtils;
using HongYe.Revit;

using ShapeGeometry;
using StringTable;
using WallRebarMapping;

namespace Revit.TagPlacement
{
    /// <summary>
    /// 门窗洞收集器，收集视图中的墙体类型与族实例
    /// </summary>
    internal class ElementTagPlacer
    {

        /// <summary>
        /// Filled only in the constructor, and FindNearestStyle scans every entry.
        /// </summary>
        private List<TagItem> Items { get; set; }

        /// <summary>
        /// 门窗洞类包装器
        /// </summary>
        private class TagItem
        {
            /// <summary>
            /// 族类型名
            /// </summary>
            public string TypeMark { get; set; }

            /// <summary>
            /// 门窗洞的位置
            /// </summary>
            public XYZ Origin { get; set; }

            /// <summary>
            /// 门窗洞族方向
            /// </summary>
            public XYZ Direction { get; set; }

            /// <summary>
            /// 门窗洞尺寸
            /// </summary>
            public DuctSection Style { get; set; }

            /// <summary>
            /// 构造函数
            /// </summary>
            /// <param name="e">门窗洞</param>
            public TagItem(Element e)
            {
                // An exception at any step leaves the later properties null, so an element that is
                // not an Instance keeps TypeMark but has null Origin and Direction.
                try
                {
                    TypeMark = e.GetParameter("族与类型名称").AsString();

                    // The local offset (2,2,0) is divided by 304.8, which gives about (0.00656,
                    // 0.00656, 0) in the instance's own coordinates.
                    var vec = new XYZ(2, 2, 0);
                    vec /= 304.8;

                    //instance的变换矩阵(线偏移、方向)
                    var translate = (e as Instance).GetTransform();
                    // OfPoint moves the offset into model coordinates, and Z is then set to 0 so
                    // that distances are compared in plan.
                    Origin = translate.OfPoint(vec);
                    Origin = XYZUtils.SetPointZValue(Origin, 0);

                    //族实例的指向方向
                    //根据族实例朝向修正实例方向
                    int FacingFlipped = e.GetParameter("族与工作平面").AsInteger();
                    // A value of 1 picks the local Y axis and any other value picks local X.
                    // OfVector then rotates that axis without translating it.
                    Direction = FacingFlipped == 1 ? XYZ.BasisY : XYZ.BasisX;
                    Direction = translate.OfVector(Direction);
                }
                catch (Exception)
                {

                }
            }

        }


        /// <summary>
        /// 构造函数
        /// </summary>
        public ElementTagPlacer(View view, Document doc)
        {
            Items = new List<TagItem>();

            //收集视图中的墙体对象
            var walls = ReinforcementMapper.FindFamilyInstances(StringLookup.SWmYZkA9lr(4640), view, doc, true);

            //收集视图中的门窗对象
            var instances = ReinforcementMapper.FindFamilyInstances(StringLookup.SWmYZkA9lr(4620), view, doc, true);


            // Keyed by type name, only the first wall of each type is parsed and later walls of
            // the same type are skipped.
            Dictionary<string, DuctSection> styles = new Dictionary<string, DuctSection>();
            foreach (var item in walls)
            {
                // A wall that throws while its parameters are read or its section is built is left
                // out of the map.
                try
                {
                    var typeName = item.GetParameter("族与类型名称").AsString();
                    if (styles.ContainsKey(typeName)) { continue; }
                    DuctSection wallType = new DuctSection(item.GetParameter("族与类型宽高").AsString());
                    styles.Add(typeName, wallType);
                }
                catch (Exception)
                {
                }
            }

            // With no parsed wall type, the fixed DuctSection(3, 8, 200) becomes the default.
            DuctSection defaultStyle = null;
            if (styles.Count > 0)
            {
                defaultStyle = styles.First().Value;
            }
            else
            {
                defaultStyle = new DuctSection(3, 8, 200);
            }

            // The default is replaced by the section of the first instance here whose type name is
            // in the map, and the loop stops at that match.
            foreach (var instance in instances)
            {
                string typeName =
                    instance.GetParameter("族与类型名称").AsString();
                if (typeName != null && styles.ContainsKey(typeName) && styles[typeName] != null)
                {
                    defaultStyle = styles[typeName];
                    break;
                }

            }

            //遍历每个族实例，统一添加偏移后的点
            foreach (var item in ReinforcementMapper.FindFamilyInstances(StringLookup.SWmYZkA9lr(2946), view, doc, true))
            {
                TagItem s = new TagItem(item);
                // An item whose TypeMark matches a wall type name gets that section, and every
                // other item gets the default chosen above.
                if (s.TypeMark != null && styles.ContainsKey(s.TypeMark))
                {
                    s.Style = styles[s.TypeMark];
                }
                else
                {
                    s.Style = defaultStyle;
                }


                Items.Add(s);
            }
        }


        /// <summary>
        /// 获取离墙体最近的门窗洞的墙体信息
        /// </summary>
        /// <param name="l">待查找的墙体</param>
        public DuctSection FindNearestStyle(Line l)
        {
            // Only items closer than this count. Each hit lowers the threshold, so a later item
            // must be strictly closer to replace it.
            double minDistance = 1.9685039370078738;

            //l.Direction 获取会出现问题，只取线方向
            var pt1 = XYZUtils.SetPointZValue(l.GetEndPoint(0), 0);
            var pt2 = XYZUtils.SetPointZValue(l.GetEndPoint(1), 0);
            // Rebuilding the line from flattened endpoints keeps its Direction and the closest
            // points in plan.
            l = Line.CreateBound(pt1, pt2);

            TagItem nearest = null;
            foreach (var item in Items)
            {
                // Only items whose direction is parallel to the line within tolerance 0.1 are
                // measured.
                if (XYZUtils.IsParallel(item.Direction, l.Direction, 0.1))
                {
                    XYZ pt = CurveUtils.PointInCurves.GetCloestPointOnCurve(item.Origin, l, false);
                    var temDistance = item.Origin.DistanceTo(pt);
                    if (temDistance < minDistance)
                    {
                        minDistance = temDistance;
                        nearest = item;
                    }
                }
            }

            // With no candidate, the result is a new DuctSection(3, 0, 200), which is not the
            // constructor's default.
            if (nearest != null) { return nearest.Style; }
                else { return new DuctSection(3, 0, 200); }
        }

    }
}
