/*
 * Holds the measurements of one numbered item: an angle list, an area, a perimeter, a count, a
 * sort number and the number text. Equals decides whether two items have the same shape. It
 * compares area, perimeter and the angle list, matching the angles in any order. BZCnt,
 * BZSortNumber and BZNum take no part in the comparison.
 */
using System.Collections.Generic;
using HYCodeBase.Math;

namespace WallDesign.WallBZ.BZNumber
{
    /// <summary>
    /// 编号相关的数据
    /// </summary>
    public class BZNumberData
    {
        private List<double> _DAngle;
        private double _dRangeArea;
        private double _dRangePerimeter;
        private int _nCnt;
        private int _nSortNumber;
        /// <summary>
        /// 编号
        /// </summary>
        private string _strBZNum;

        public List<double> LstDAngle { get => _DAngle;set => _DAngle = value; }
        public double RangeArea { get => _dRangeArea; set => _dRangeArea = value; }
        public double RangePerimeter { get => _dRangePerimeter; set => _dRangePerimeter = value; }
        public int BZCnt { get => _nCnt; set => _nCnt = value; }
        public int BZSortNumber { get => _nSortNumber; set => _nSortNumber = value; }
        public string BZNum { get => _strBZNum; set => _strBZNum = value; }

        public BZNumberData()
        {
           // The angle list starts empty so that Equals can read its Count without a null check on
           // a newly built object.
           LstDAngle = new List<double>();
        }

        public override bool Equals(object obj)
        {
            BZNumberData bZNumberData = obj as BZNumberData;
            if (bZNumberData == null)
            {
                return false;
            }
            // Area and perimeter go through MathUtility.IsEqual, not ==. A different angle count
            // rejects the pair before any angle is matched.
            if (!MathUtility.IsEqual(bZNumberData.RangeArea, RangeArea) || !MathUtility.IsEqual(bZNumberData.RangePerimeter, RangePerimeter) || bZNumberData.LstDAngle.Count != LstDAngle.Count)
            {
                return false;
            }
            // This works on a copy of the other object's angles, so removing matches never changes
            // that object.
            List<double> lstDAngle = new List<double>();
            lstDAngle.AddRange(bZNumberData.LstDAngle);
            for (int i = 0; i < LstDAngle.Count; i++)
            {
                bool IsExit = false;
                for (int j = 0; j < lstDAngle.Count; j++)
                {
                    if(MathUtility.IsEqual(LstDAngle[i], lstDAngle[j]))
                    {
                        // Each matched angle is removed so it can pair only once. For example,
                        // {90,90,180} against {90,180,180}: the first 90 takes the only 90, the
                        // second 90 finds none, and the result is false.
                        lstDAngle.RemoveAt(j);
                        IsExit = true;
                        break;
                    }
                }
                if (!IsExit)
                {
                    return false;
                }
            }
            return true;

        }
    }
}
