/*
 * Dimension helpers for Revit views that forward each call unchanged to
 * CommonMethod.DimensionManager and return its result. ResetDimension is the one instance method,
 * so it needs a MergeDimManager object; the rest are static.
 */
using Autodesk.Revit.DB;
using CommonMethod;
using HYCodeBase.Math;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace WallDesign.WallBZ.DimBZ
{
    //关于标注
    public class MergeDimManager
    {
        #region 平行的多个标注合成一个标注
        /// <summary>
        /// 平行的标注合并成一个，保留外包标注（被其他标注包含的标注）
        /// </summary>

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void MergeLstDimension(View view, List<Dimension> lstDim, int nCnt=1)
        {
            // nCnt defaults to 1 and is passed on as given.
            CommonMethod.DimensionManager.MergeLstDimension(view,lstDim,nCnt);
        }

        /// <summary>
        /// 再标注上方生成短线
        /// </summary>

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void ResetDimension(List<Dimension> lstDim, View view)
        {
            // The argument order is swapped, with the list first and then the view, to match the
            // DimensionManager signature.
            CommonMethod.DimensionManager.ResetDimension(lstDim,view);
        }

        #region 对齐平行的标注
        /// <summary>
        /// 同方向的标注对齐（不知道什么方向的设置null）
        /// </summary>

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void AlignParallelDims(Document doc, List<Dimension> lstDim, XYZ ve)
        {
            // A null ve is passed straight through when the direction is unknown.
            CommonMethod.DimensionManager.AlignParallelDims(doc, lstDim, ve);
        }
        /// <summary>
        /// 将平行的标注，按位置排
        /// </summary>

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static List<Dimension> SortParallelDimensions(List<Dimension> lstDim, XYZ ve)
        {
            // The list comes straight back from DimensionManager with no extra filtering here.
            return CommonMethod.DimensionManager.SortParallelDimensions(lstDim,ve);
        }
        #endregion
        #endregion
    }
}
