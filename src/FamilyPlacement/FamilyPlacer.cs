/*
 * Creates one view-specific family instance for a reinforcement label, turns it about a vertical
 * axis through its insertion point, and fills its parameters from the object's state. Callers set
 * Depth, Origin, Rotation and the two string lists, then call PlaceFamilyInstance inside an open
 * transaction, because the method edits the document. The end list fills the ETA_ parameters in
 * reverse order and the secondary list fills the ETB_ parameters in order. The list lengths drive
 * four show/hide flags through the Exceeds properties.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CommonBase;
using Autodesk.Revit.UI;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using HongYe.Revit;
using CommonBase.Method;

namespace FamilyPlacement
{
    /// <summary>
    /// 配筋的标注的族实例
    /// </summary>
    internal class FamilyPlacer
    {
        /// <summary>
        /// 写入标注的数值
        /// </summary>
        private double depth;
        /// <summary>
        /// 端部计算书：
        /// 组合的端部计算书配筋
        /// </summary>
        private List<string> endAllCalResult;
        /// <summary>
        /// 端部计算书：
        /// 水平分布筋的计算结果
        /// </summary>
        private List<string> secondaryItems;
        /// <summary>
        /// 插入点
        /// </summary>
        private XYZ origin;
        /// <summary>
        /// 旋转角度
        /// </summary>
        private double rotation;

        #region 属性赋值
        public double Depth
        {
            get { return depth; }
            set { depth = value; }
        }

        public List<string> EndAllCalResult
        {
            get { return endAllCalResult; }
            set
            {
                endAllCalResult = value;
            }
        }

        public List<string> SecondaryItems
        {
            get { return secondaryItems; }
            set { secondaryItems = value; }
        }

        public bool ExceedsOneItem
        {
            // Counts from both lists are compared, and either one over the limit is enough: 1 end
            // entry and 2 secondary entries give true. These four properties need both lists to be
            // non-null; the constructor supplies empty ones.
            get { return EndAllCalResult.Count > 1 || SecondaryItems.Count > 1; }
        }

        public bool ExceedsFiveItems
        {
            get { return EndAllCalResult.Count > 5 || SecondaryItems.Count > 5; }
        }

        public bool ExceedsTenItems
        {
            get { return EndAllCalResult.Count > 10 || SecondaryItems.Count > 10; }
        }

        public bool ExceedsFifteenItems
        {
            get { return EndAllCalResult.Count > 15 || SecondaryItems.Count > 15; }
        }

        public XYZ Origin
        {
            get { return origin; }
            set { origin = value; }
        }

        public double Rotation
        {
            get { return rotation; }
            set { rotation = value; }
        }
        #endregion

        /// <summary>
        /// 配筋类初始化
        /// </summary>
        public FamilyPlacer()
        {
            // With empty lists every Exceeds flag is false and no ETA_ or ETB_ parameter gets
            // written.
            this.Depth = 0;
            this.EndAllCalResult = new List<string>();
            this.SecondaryItems = new List<string>();
        }
        /// <summary>
        ///  创建点筋的实例
        /// </summary>
        public void PlaceFamilyInstance(Document doc, View view, FamilySymbol symbol)
        {
            try
            {
                // The overload taking a View creates an instance owned by that view, placed at
                // Origin.
                FamilyInstance instance = doc.Create.NewFamilyInstance(Origin, symbol, view);
                LocationPoint lp = instance.Location as LocationPoint;
                // A unit Z axis through Origin makes the instance turn in place; the Revit API
                // takes Rotation in radians.
                Line line = Line.CreateBound(Origin, Origin + XYZ.BasisZ);
                lp.Rotate(line, Rotation);

                //组合的配筋内容，端部计算书
                List<string> endAllCalResultList = new List<string>(this.EndAllCalResult);
                // A copy is reversed so the stored list keeps its order: entries a, b, c end up as
                // ETA_0 = c, ETA_1 = b, ETA_2 = a.
                endAllCalResultList.Reverse();//反序写入

                // The end list alone bounds the loop, so secondary entries past its length are
                // never written; ETB_i takes SecondaryItems[i] without reversing.
                for (int i = 0; i < endAllCalResultList.Count; i++)
                {
                    string parameterNameA = "ETA_" + i.ToString();
                    RevitElementExtension.GetParameter(instance, parameterNameA).Set(endAllCalResultList[i]);

                    string parameterNameU = "ETB_" + i.ToString();
                    if (i < this.SecondaryItems.Count)
                        RevitElementExtension.GetParameter(instance, parameterNameU)
                            .Set(this.SecondaryItems[i]);
                }

                //根据计算结果添加标注信息
                RevitElementExtension.GetParameter(instance, "ET_1")
                    .Set(this.Depth.ToString(BMathematics.DigitFormat2));

                //1为 显示，0为 隐藏
                RevitElementExtension.GetParameter(instance, "ET_2")
                    .Set(this.ExceedsOneItem ? 1 : 0);

                // The thresholds are 1, 5, 10 and 15. Seven entries in either list give ET_2 = 1,
                // ET_3 = 1, ET_4 = 0, ET_5 = 0.
                RevitElementExtension.GetParameter(instance, "ET_3")
                    .Set(this.ExceedsFiveItems ? 1 : 0);

                RevitElementExtension.GetParameter(instance, "ET_4")
                    .Set(this.ExceedsTenItems ? 1 : 0);

                RevitElementExtension.GetParameter(instance, "ET_5")
                   .Set(this.ExceedsFifteenItems ? 1 : 0);
            }
            catch (Exception)
            {
                // The caller learns of the failure and rolls back its transaction, so no label is
                // left partly filled.
                throw;
            }
        }
    }
}
