/*
 * Decides whether a frame record's bar data agrees with another component record. Proofreading
 * picks the check from the other record's view-info type. For a frame record, both force-bar texts
 * are parsed by ForceRebarNumAndDia into lists of one-entry {diameter: count} dictionaries, the
 * other list is merged by ExchangeLstRebarDiaCntData, and EqualRebarOfNumAndDia pairs the two
 * lists off. For a layout record, the first two numbers of this frame's stirrup text are checked
 * against the layout's special-bar entry. All helpers run inside Proofreading's try, so any
 * exception ends as false.
 */
using Autodesk.Revit.DB;
using System;
using System.Collections.Generic;
using System.Linq;

namespace WallDesign.WallRebarInfoCheck
{
    /// <summary>
    /// Frame record holding a force-bar text read as count*diameter|count*diameter, a stirrup text
    /// read as runs of digits, and two corner points.
    /// </summary>
    public class ComponentViewFrameInfo : WallComponentInfoCheckBaseData
    {
        private string _forceRebarDimData;
        private string _stirrupRebarDimData;
        private XYZ _ptLDFrame;
        private XYZ _ptRUFrame;
        /// <summary>
        /// 主筋信息
        /// </summary>
        public string ForceRebarDimData { get => _forceRebarDimData; set => _forceRebarDimData = value; }
        /// <summary>
        /// 箍筋信息
        /// </summary>
        public string StirrupRebarDimData { get => _stirrupRebarDimData; set => _stirrupRebarDimData = value; }
        /// <summary>
        /// 构件左下点
        /// </summary>
        public XYZ PtLDFrame { get => _ptLDFrame; set => _ptLDFrame = value; }
        /// <summary>
        /// 构件右上点
        /// </summary>
        public XYZ PtRUFrame { get => _ptRUFrame; set => _ptRUFrame = value; }

        public override bool Proofreading(Document doc, WallComponentInfoCheckBaseData componentInfoCheckBaseData)
        {
            try
            {
                // For a frame-type entry, longitudinal bars are compared: the other frame's
                // force-bar text is read the same way as this frame's.
                if (componentInfoCheckBaseData.EViewInfoType == EnumViewInfoType.EViewFrameInfo)
                {
                    // If the other record is not a ComponentViewFrameInfo, this cast gives null,
                    // the call on it below throws, and the catch returns false.
                    var objFrameInfoOld = componentInfoCheckBaseData as ComponentViewFrameInfo; //轮廓框主筋属性
                    var lstPrimaryRebarNumAndDia = ForceRebarNumAndDia(); //主筋-数量与直径
                    // Only the other side is merged, summing entries equal in both diameter and
                    // count; this frame's list is matched as parsed.
                    var lstPrimaryRebarNumAndDiaOld = ExchangeLstRebarDiaCntData(objFrameInfoOld.ForceRebarNumAndDia());
                    return EqualRebarOfNumAndDia(lstPrimaryRebarNumAndDiaOld, lstPrimaryRebarNumAndDia);
                }
                else if (componentInfoCheckBaseData.EViewInfoType == EnumViewInfoType.EViewLayoutInfo) //布筋图
                {
                    // A failed cast gives null here, so reading DicNSpecialRebarDia_Cnt throws and
                    // the catch returns false.
                    var objLayoutInfoOld = componentInfoCheckBaseData as ComponentViewLayoutInfo; //布筋图属性

                    //箍筋直径与数量
                    var objStirrupRebarDiaAndCountOld = StirrupRebarDiaAndCount();
                    //加强筋直径与数量
                    var objSpecialRebarDiaAndCountOld = objLayoutInfoOld.DicNSpecialRebarDia_Cnt;
                    // objStirrupRebarDiaAndCountOld holds this frame's own stirrup parse; this
                    // guard fails empty dictionaries on either side.
                    if (objStirrupRebarDiaAndCountOld == null || objStirrupRebarDiaAndCountOld.Count == 0 || objSpecialRebarDiaAndCountOld == null || objSpecialRebarDiaAndCountOld.Count == 0)
                    {
                        return false;
                    }

                    // Only each dictionary's first entry is compared, key with key and value with
                    // value, as doubles through MathUtility.IsEqual. Example: stirrup text "8@100"
                    // parses to {8: 100} and passes only against {8: 100}.
                    if (!HYCodeBase.Math.MathUtility.IsEqual(objStirrupRebarDiaAndCountOld.First().Key, objSpecialRebarDiaAndCountOld.First().Key) ||
                        !HYCodeBase.Math.MathUtility.IsEqual(objStirrupRebarDiaAndCountOld.First().Value, objSpecialRebarDiaAndCountOld.First().Value))
                    {
                        return false;
                    }
                }
                // Reached after a passing layout check, and for any view-info type other than
                // frame or layout, which gets no check at all.
                return true;
            }
            catch (Exception ex)
            {
                return false;
            }
        }

        /// <summary>
        /// 钢筋-直径与数量(数量相同，直径相同，则相等)
        /// </summary>
        /// <param name="lstPrimaryRebarNumAndDiaOld"></param>
        /// <param name="lstPrimaryRebarNumAndDiaNew"></param>
        /// <returns></returns>
        private bool EqualRebarOfNumAndDia(List<Dictionary<double, int>> lstPrimaryRebarNumAndDiaOld, List<Dictionary<double, int>> lstPrimaryRebarNumAndDiaNew)
        {
            try
            {
                // Matches the lists as multisets, so order does not matter; a null or empty list,
                // which is what a failed parse gives, yields false.
                if (lstPrimaryRebarNumAndDiaOld == null || lstPrimaryRebarNumAndDiaOld.Count == 0 ||
                    lstPrimaryRebarNumAndDiaNew == null || lstPrimaryRebarNumAndDiaNew.Count == 0)
                {
                    return false;
                }

                // Entries left over in the new list after all old entries are matched make the
                // result false.
                foreach (var dicPrimaryRebarItemOld in lstPrimaryRebarNumAndDiaOld)
                {
                    var isEqual = false;
                    for (int i = 0; i < lstPrimaryRebarNumAndDiaNew.Count; i++)
                    {
                        var dicPrimaryRebarItem = lstPrimaryRebarNumAndDiaNew[i];
                        if (EqualRebarOfNumAndDia(dicPrimaryRebarItemOld, dicPrimaryRebarItem))
                        {
                            isEqual = true;
                            // Removing the match stops one new entry from pairing with two old
                            // ones; it changes the caller's list, which in Proofreading is a fresh
                            // parse.
                            lstPrimaryRebarNumAndDiaNew.RemoveAt(i);
                            break;
                        }
                    }

                    if (!isEqual)
                    {
                        return false;
                    }
                }
                // Example: old [{20: 4}, {16: 2}] and new [{16: 2}, {20: 4}]: {20: 4} takes
                // new[1], {16: 2} takes new[0], the new list ends empty and the result is true.
                return lstPrimaryRebarNumAndDiaNew.Count == 0;
            }
            catch (Exception ex)
            {
                return false;
            }
        }

        /// <summary>
        /// 钢筋-直径与数量(数量相同，直径相同，则相等)
        /// </summary>
        /// <param name="dicPrimaryRebarItemOld"></param>
        /// <param name="dicPrimaryRebarItemNew"></param>
        /// <returns></returns>
        private bool EqualRebarOfNumAndDia(Dictionary<double, int> dicPrimaryRebarItemOld, Dictionary<double, int> dicPrimaryRebarItemNew)
        {
            try
            {
                // Reads only each dictionary's first entry, the single one every parsed item
                // holds; counts must be exactly equal.
                if (dicPrimaryRebarItemOld == null || dicPrimaryRebarItemOld.Count == 0 ||
                    dicPrimaryRebarItemNew == null || dicPrimaryRebarItemNew.Count == 0)
                {
                    return false;
                }

                if (!HYCodeBase.Math.MathUtility.IsEqual(dicPrimaryRebarItemOld.First().Key, dicPrimaryRebarItemNew.First().Key) ||
                    dicPrimaryRebarItemOld.First().Value != dicPrimaryRebarItemNew.First().Value)
                {
                    return false;
                }

                return true;
            }
            catch (Exception ex)
            {
                return false;
            }
        }

        /// <summary>
        /// 主筋直径数据信息-【直径1|数量1,直径2|数量2】=> 保存信息 【{直径1，数量},{直径2，数量}】
        /// </summary>
        /// <returns></returns>
        private List<Dictionary<double, int>> ForceRebarNumAndDia()
        {
            try
            {
                if (string.IsNullOrWhiteSpace(this.ForceRebarDimData))
                {
                    return null;
                }

                var lstForceRebarNumAndDia = new List<Dictionary<double, int>>();

                //截取数据
                var strCount = "";
                var dDia = default(double);
                var nCount = default(int);
                // Collects characters into strCount: a count mark turns them into nCount, and "|"
                // turns them into a diameter stored as {diameter: nCount}. Example: "4*20|2*16"
                // sets nCount 4, stores {20: 4}, sets nCount 2, and the tail "16" becomes {16: 2}
                // after the loop.
                foreach (var itemTxt in this.ForceRebarDimData)
                {
                    var strItemTxt = itemTxt.ToString();

                    if (strItemTxt.Equals(",") || strItemTxt.Equals("，") || strItemTxt.Equals("*") || strItemTxt.Equals("×"))
                    {
                        nCount = int.Parse(strCount);
                        strCount = string.Empty;
                        continue;
                    }

                    if (strItemTxt.Equals("|"))
                    {
                        // nCount is not cleared, so an item without a count mark reuses the last
                        // count: "4*20|16" gives [{20: 4}, {16: 4}].
                        dDia = double.Parse(strCount);
                        strCount = string.Empty;

                        var dicRebarNumAndDia = new Dictionary<double, int>();
                        dicRebarNumAndDia.Add(dDia, nCount);
                        lstForceRebarNumAndDia.Add(dicRebarNumAndDia);
                        continue;
                    }

                    // Letters and other marks are appended too, so the later Parse throws and the
                    // whole text gives null.
                    strCount += strItemTxt;
                }

                // Text ending in "|" leaves strCount empty here, so double.Parse throws and null
                // is returned.
                dDia = double.Parse(strCount);
                var dicForceRebarNumAndDia = new Dictionary<double, int>();
                dicForceRebarNumAndDia.Add(dDia, nCount);
                lstForceRebarNumAndDia.Add(dicForceRebarNumAndDia);

                return lstForceRebarNumAndDia;
            }
            catch (Exception ex)
            {
                return null;
            }
        }

        /// <summary>
        /// 箍筋-直径数量
        /// </summary>
        /// <returns></returns>
        private Dictionary<double, double> StirrupRebarDiaAndCount()
        {
            //截取数据
            var lstStirrupRebarDiaAndCount = new List<double>();
            var strCount = "";
            var hasCommon = false;
            // A character that parses as an integer extends the current digit run; any other
            // character closes a non-empty run as a number. Example: "8@100" gives {8: 100}, while
            // "8.5@100" splits at the point and gives {8: 5}. Null text throws here, and this
            // method has no catch.
            foreach (var itemTxt in this.StirrupRebarDimData)
            {
                var strItemTxt = itemTxt.ToString();
                var nNum = 0;
                if (int.TryParse(strItemTxt, out nNum)) //只要为整数
                {
                    strCount += strItemTxt;
                    hasCommon = true;
                }
                else
                {
                    if (string.IsNullOrWhiteSpace(strCount))
                    {
                        continue;
                    }

                    //保存
                    lstStirrupRebarDiaAndCount.Add(double.Parse(strCount));
                    if (hasCommon)
                    {
                        strCount = string.Empty;
                    }
                }
            }

            // Flushes the number that ends the text, if any. Fewer than two numbers in total throws when
            // indexing [1].
            if (!string.IsNullOrWhiteSpace(strCount))
                lstStirrupRebarDiaAndCount.Add(double.Parse(strCount));
            // Only the first two numbers are used; any later runs are dropped.
            return new Dictionary<double, double>() { { lstStirrupRebarDiaAndCount[0], lstStirrupRebarDiaAndCount[1] } };
        }

        /// <summary>
        /// 将 Lst_RebarDia_Cnt 直径与数据让相同值互加到一起，【格式集合相同格式】
        /// 直径与数量相同
        /// </summary>
        /// <param name="lst_RebarDia_CntOld"></param>
        /// <returns></returns>
        private List<Dictionary<double, int>> ExchangeLstRebarDiaCntData(List<Dictionary<double, int>> lst_RebarDia_CntOld)
        {
            // Null or empty input gives null, which EqualRebarOfNumAndDia treats as a mismatch.
            if (lst_RebarDia_CntOld == null || lst_RebarDia_CntOld.Count == 0)
            {
                return null;
            }

            var lstDicRebarDiaCntData = new List<Dictionary<double, int>>();
            foreach (var dic_RebarDia_CntData in lst_RebarDia_CntOld)
            {
                var bIsHas = false;
                // Each entry is tried against the merged entries built so far. A match is folded
                // in by summing counts; otherwise the same dictionary object is appended. So [{20:
                // 4}, {20: 4}, {16: 2}] becomes [{20: 8}, {16: 2}], and the input dictionaries
                // stay unmodified.
                for (int i = 0; i < lstDicRebarDiaCntData.Count; i++)
                {
                    //必须是直径与数量都相同
                    if (IsEqualRebar(dic_RebarDia_CntData, lstDicRebarDiaCntData[i]))
                    {
                        bIsHas = true;
                        lstDicRebarDiaCntData[i] = AddSameRebarValueToData(lstDicRebarDiaCntData[i], dic_RebarDia_CntData);
                        break;
                    }
                }

                if (!bIsHas)
                {
                    lstDicRebarDiaCntData.Add(dic_RebarDia_CntData);
                }
            }
            return lstDicRebarDiaCntData;
        }

        /// <summary>
        /// 钢筋相等
        /// </summary>
        /// <param name="dicRebarDiaAndCntOld"></param>
        /// <param name="dicRebarDiaNew"></param>
        /// <returns></returns>
        private bool IsEqualRebar(Dictionary<double, int> dicRebarDiaAndCntOld, Dictionary<double, int> dicRebarDiaNew)
        {
            try
            {
                // Same first-entry test as the dictionary overload of EqualRebarOfNumAndDia.
                if (dicRebarDiaAndCntOld == null || dicRebarDiaAndCntOld.Count == 0 || dicRebarDiaNew == null || dicRebarDiaNew.Count == 0)
                {
                    return false;
                }

                //必须是直径与数量都相同
                if (!HYCodeBase.Math.MathUtility.IsEqual(dicRebarDiaAndCntOld.First().Key, dicRebarDiaNew.First().Key) ||
                    dicRebarDiaAndCntOld.First().Value != dicRebarDiaNew.First().Value)
                {
                    return false;
                }
                return true;
            }
            catch (Exception ex)
            {
                return false;
            }
        }

        /// <summary>
        /// 将相同的钢筋【直径与数量】加到一起
        /// </summary>
        /// <param name="dicRebarDiaAndCntOld"></param>
        /// <param name="dicRebarDiaNew"></param>
        /// <returns></returns>
        private Dictionary<double, int> AddSameRebarValueToData(Dictionary<double, int> dicRebarDiaAndCntOld, Dictionary<double, int> dicRebarDiaNew)
        {
            if (dicRebarDiaAndCntOld == null || dicRebarDiaAndCntOld.Count == 0 || dicRebarDiaNew == null || dicRebarDiaNew.Count == 0)
            {
                return null;
            }

            // Keeps the first diameter and sums both counts: {20: 4} with {20: 4} gives {20: 8}.
            // Its only caller runs it after IsEqualRebar has passed, so the null return is not
            // reached from there.
            var dicRebarDiaAndCnt = new Dictionary<double, int>();
            dicRebarDiaAndCnt.Add(dicRebarDiaAndCntOld.First().Key, dicRebarDiaAndCntOld.First().Value + dicRebarDiaNew.First().Value);
            return dicRebarDiaAndCnt;
        }
    }
}
