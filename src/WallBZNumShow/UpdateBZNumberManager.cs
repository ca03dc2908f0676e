/*
 * Builds the mark list for the active view. GetAllFamilyInstances keeps the family instances
 * visible there whose mark parameter holds a value starting with AZ- or Q-. GetLstBZShowData
 * groups them by exact mark text into ShowBZData rows, collecting and counting the instances of
 * each. It then sorts the rows with SortBZDataComparer.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using HongYe.Revit;
using System;
using System.Collections.Generic;
using System.Linq;

namespace WallDesign.WallBZNumShow
{
    public class UpdateBZNumberManager
    {
        /// <summary>
        /// The parameter looked up with this name on each family instance; its string value is the
        /// mark that groups instances.
        /// </summary>
        private const string paramBZNumber = "钢筋统计表标记";

        /// <summary>
        /// 获取排序后的数据
        /// </summary>
        /// <param name="doc"></param>
        /// <returns></returns>
        public static List<ShowBZData> GetLstBZShowData(Document doc)
        {
            List<ShowBZData> LstShowBZData = new List<ShowBZData>();
            List<FamilyInstance> allFIs = GetAllFamilyInstances(doc);
            foreach (var item in allFIs)
            {
                string fiBZNumber = item.GetParameter(paramBZNumber).AsString();
                bool isAdded = false;
                // A linear search over the groups found so far, so the work grows with instances
                // times distinct marks; string.Equals here is an ordinal, case-sensitive match.
                for (int i = 0; i < LstShowBZData.Count; i++)
                {
                    if (LstShowBZData[i].BZNumber.Equals(fiBZNumber))
                    {
                        isAdded = true;
                        LstShowBZData[i].LstElem.Add(item);
                        LstShowBZData[i].BZCnt++;
                        break;
                    }
                }
                if (!isAdded)
                {
                    // A new group starts with count 1 and its first instance, keeping BZCnt equal
                    // to LstElem.Count.
                    ShowBZData sbData = new ShowBZData() { BZCnt = 1, BZNumber = fiBZNumber, LstElem = new List<Element>() { item } };
                    LstShowBZData.Add(sbData);
                }
            }

            //排序
            SortBZDataComparer sortFunc = new SortBZDataComparer();
            LstShowBZData.Sort(sortFunc);
            return LstShowBZData;
        }

        private static List<FamilyInstance> GetAllFamilyInstances(Document doc)
        {
            List<FamilyInstance> lstShowBZNumber = new List<FamilyInstance>();
            // Passing the view id limits the collector to elements visible in the active view.
            var lstFis = new FilteredElementCollector(doc, doc.ActiveView.Id).
                       OfClass(typeof(FamilyInstance)).ToList();
            foreach (FamilyInstance item in lstFis)
            {
                FamilyInstance fi = item;
                if (fi != null)
                {

                    Parameter param = fi.GetParameter(paramBZNumber);
                    if (param != null)
                    {
                        string bzNumber = param.AsString();
                        // Null or empty marks and marks not starting with AZ- or Q- are dropped,
                        // so each returned instance has a non-empty mark.
                        if (!string.IsNullOrEmpty(bzNumber) && (bzNumber.StartsWith("AZ-") || bzNumber.StartsWith("Q-")))
                        {
                            lstShowBZNumber.Add(fi);
                        }
                    }
                }
            }
            return lstShowBZNumber;
        }
    }
}
