/*
 * Orders ShowBZData rows for the grid. Marks containing LW- come first, and AZ- marks come before
 * Q- marks. Among the rest, the text after the first dash is read as an integer and compared
 * numerically, so AZ-2 precedes AZ-10.
 */
using System;
using System.Collections.Generic;

namespace WallDesign.WallBZNumShow
{
    public class SortBZDataComparer : IComparer<ShowBZData>
    {
        public int Compare(ShowBZData x, ShowBZData y)
        {
            try
            {
                #region 特殊索引排序，暗柱，墙身
                if (x.BZNumber.Contains("AZ-") && y.BZNumber.Contains("Q-"))
                {
                    return -1;
                }
                if (x.BZNumber.Contains("Q-") && y.BZNumber.Contains("AZ-"))
                {
                    return 1;
                }
                if (x.BZNumber.Contains("LW-") && !y.BZNumber.Contains("LW-"))
                {
                    return -1;
                }
                if (!x.BZNumber.Contains("LW-") && y.BZNumber.Contains("LW-"))
                {
                    return 1;
                }
                // Two LW- marks count as equal, leaving their relative order to the sort.
                if (x.BZNumber.Contains("LW-") && y.BZNumber.Contains("LW-"))
                {
                    return 0;
                }
                #endregion

                #region 暗柱，墙身过滤，根据数字大小排序

                // IndexOf('-') + 1 starts just past the first dash, so AZ-12 yields 12; a tail
                // that is not a whole number makes Convert throw, and the catch then reports the
                // pair as equal.
                int ptxMemIndex = Convert.ToInt32(x.BZNumber.Substring(x.BZNumber.IndexOf('-') + 1));
                int mptyIndex = Convert.ToInt32(y.BZNumber.Substring(y.BZNumber.IndexOf('-') + 1));

                if (ptxMemIndex > mptyIndex)
                {
                    return 1;
                }
                else if (ptxMemIndex < mptyIndex)
                {
                    return -1;
                }
                else
                {
                    return 0;
                }
                #endregion
            }
            catch (Exception ex ) 
            {
                return 0;
            }
        }
    }
}
