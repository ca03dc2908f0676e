/*
 * Checks a copied rebar detail record against another layout record in stages. Proofreading
 * accepts only a layout-type ComponentViewLayoutInfo. It then needs GetTypeName to match the two
 * detail-view type names and IsIndexNum_Parameter to match a fixed series of named parameters read
 * from both detail-view elements of the Revit document. Each stage returns false at its first
 * mismatch. Only IsEqualParameterValue catches exceptions, so a null type name or an id GetElement
 * cannot resolve makes an exception leave Proofreading.
 */
using Autodesk.Revit.DB;
using System;
using System.Collections.Generic;
using System.Linq;

namespace WallDesign.WallRebarInfoCheck
{
    /// <summary>
    /// Layout record of one rebar detail view: its element's unique id, its type name, main-bar
    /// {diameter: count} entries, a special-bar dictionary and a location.
    /// </summary>
    public class ComponentViewLayoutInfo : WallComponentInfoCheckBaseData
    {
        /// <summary>
        /// Passed to Document.GetElement(string), which looks an element up by unique id and
        /// returns null when none matches.
        /// </summary>
        private string _detailViewGuid;
        private string _detailViewTypeName;
        private List<Dictionary<double, int>> _lst_RebarDia_Cnt;
        /// <summary>
        /// ComponentViewFrameInfo compares only the first entry of this dictionary, key and value
        /// both as doubles, against its stirrup text.
        /// </summary>
        private Dictionary<double, double> _dicSpecialRebarDia_Cnt;
        private XYZ _location;
        public string DetailViewGuid { get => _detailViewGuid; set => _detailViewGuid = value; }
        public string DetailViewTypeName { get => _detailViewTypeName; set => _detailViewTypeName = value; }
        public List<Dictionary<double, int>> Lst_RebarDia_Cnt { get => _lst_RebarDia_Cnt; set => _lst_RebarDia_Cnt = value; }
        public Dictionary<double, double> DicNSpecialRebarDia_Cnt { get => _dicSpecialRebarDia_Cnt; set => _dicSpecialRebarDia_Cnt = value; }
        public XYZ Location { get => _location; set => _location = value; }

        public override bool Proofreading(Document doc, WallComponentInfoCheckBaseData componentInfoCheckBaseData)
        {
            // Any other view-info type fails before the cast, and a record of the right type that
            // is not a ComponentViewLayoutInfo fails at the null check.
            if (componentInfoCheckBaseData.EViewInfoType != EnumViewInfoType.EViewLayoutInfo)
            {
                return false;
            }

            ComponentViewLayoutInfo comViewLayoutInfo = componentInfoCheckBaseData as ComponentViewLayoutInfo;
            if (comViewLayoutInfo == null)
            {
                return false;
            }

            // A type-name mismatch returns before either detail element is loaded from the
            // document.
            if (!GetTypeName(comViewLayoutInfo))
            {
                return false;
            }

            if (!IsIndexNum_Parameter(doc, comViewLayoutInfo))
            {
                return false;
            }

            return true;
        }
        /// <summary>
        /// 钢筋类型的构件信息是否一致
        /// </summary>
        /// <param name="comViewLayoutInfo"></param>
        /// <returns></returns>
        private bool GetTypeName(ComponentViewLayoutInfo comViewLayoutInfo)
        {
            // Replace strips the text anywhere in the name. Both sides drop "结施-钢筋布置详图 ", but this
            // record drops "DYX_墙构件类型" and the other drops "DYX_墙详图". Names that differ only in
            // those markers compare equal; the rest must match exactly, case and spaces included.
            string strOrignalTypeName = this.DetailViewTypeName.Replace(@"结施-钢筋布置详图 ", "").Replace("DYX_墙构件类型", "");
            string strCopyTypeName = comViewLayoutInfo.DetailViewTypeName.Replace(@"结施-钢筋布置详图 ", "").Replace("DYX_墙详图", "");

            if (!strOrignalTypeName.Equals(strCopyTypeName))
            {
                return false;
            }
            return true;
        }
        /// <summary>
        /// 构件布筋信息是否一致
        /// </summary>
        /// <param name="doc"></param>
        /// <returns></returns>
        private bool IsIndexNum_Parameter(Document doc, ComponentViewLayoutInfo comViewLayoutInfo)
        {
            // GetElement gives null for an unresolved id, and the GetOrderedParameters call below
            // then throws; nothing in this method catches it.
            Element origDetailView = doc.GetElement(this.DetailViewGuid);//原钢筋详图
            Element copyDetailView = doc.GetElement(comViewLayoutInfo.DetailViewGuid);//复制钢筋详图
            IList<Parameter> lstOrignalParam = origDetailView.GetOrderedParameters();
            // The checks below run in a fixed order and stop at the first differing value. A name
            // missing on either element counts as a match, so parameters that one element lacks
            // are skipped.
            IList<Parameter> lstCopyParam = copyDetailView.GetOrderedParameters();

            //视图序号
            if (!IsEqualParameterValue(lstOrignalParam, lstCopyParam, "视图序号", "视图序号"))
            {
                return false;
            }
            //排序编号
            if (!IsEqualParameterValue(lstOrignalParam, lstCopyParam, "排序编号", "排序编号"))
            {
                return false;
            }
            //详图编号
            if (!IsEqualParameterValue(lstOrignalParam, lstCopyParam, "详图编号", "详图编号"))
            {
                return false;
            }
            //构件类型
            if (!IsEqualParameterValue(lstOrignalParam, lstCopyParam, "构件类型", "构件类型"))
            {
                return false;
            }
            //构件编号
            if (!IsEqualParameterValue(lstOrignalParam, lstCopyParam, "构件编号", "构件编号"))
            {
                return false;
            }
            //构件位置
            if (!IsEqualParameterValue(lstOrignalParam, lstCopyParam, "构件位置", "构件位置"))
            {
                return false;
            }
            //图纸裁剪宽度
            if (!IsEqualParameterValue(lstOrignalParam, lstCopyParam, "图纸裁剪宽度", "图纸裁剪宽度"))
            {
                return false;
            }
            //图纸裁剪深度
            if (!IsEqualParameterValue(lstOrignalParam, lstCopyParam, "图纸裁剪深度", "图纸裁剪深度"))
            {
                return false;
            }
            //构件高度 
            if (!IsEqualParameterValue(lstOrignalParam, lstCopyParam, "构件高度", "构件高度"))
            {
                return false;
            }

            // Only this record's type name decides here. When it contains "暗柱", the other
            // element's two lengths are both read from "构件长度", while this element keeps "剪力墙构件长度"
            // and "剪力墙长度值", so one copy parameter is checked against two original ones.
            string strComponentLengthName = "剪力墙构件长度";
            string strWallLengthName = "剪力墙长度值";
            if (this.DetailViewTypeName.Contains("暗柱"))
            {
                strComponentLengthName = "构件长度";
                strWallLengthName = "构件长度";
            }
            //构件长度 
            if (!IsEqualParameterValue(lstOrignalParam, lstCopyParam, "剪力墙构件长度", strComponentLengthName))
            {
                return false;
            }
            //剪力墙长度 
            if (!IsEqualParameterValue(lstOrignalParam, lstCopyParam, "剪力墙长度值", strWallLengthName))
            {
                return false;
            }
            //暗柱角度 
            if (!IsEqualParameterValue(lstOrignalParam, lstCopyParam, "暗柱角度", "暗柱角度"))
            {
                return false;
            }
            if (!IsEqualParameterValue(lstOrignalParam, lstCopyParam, "角度", "角度"))
            {
                return false;
            }
            // If these flip flags are Yes/No parameters, Revit stores them as integers, and they
            // go through the exact integer comparison.
            if (!IsEqualParameterValue(lstOrignalParam, lstCopyParam, "是否翻转纵筋X方向", "是否翻转纵筋X方向"))
            {
                return false;
            }
            if (!IsEqualParameterValue(lstOrignalParam, lstCopyParam, "是否翻转纵筋Y方向", "是否翻转纵筋Y方向"))
            {
                return false;
            }
            if (!IsEqualParameterValue(lstOrignalParam, lstCopyParam, "是否翻转拉筋X方向", "是否翻转拉筋X方向"))
            {
                return false;
            }
            if (!IsEqualParameterValue(lstOrignalParam, lstCopyParam, "是否翻转拉筋Y方向", "是否翻转拉筋Y方向"))
            {
                return false;
            }
            if (!IsEqualParameterValue(lstOrignalParam, lstCopyParam, "是否翻转横筋", "是否翻转横筋"))
            {
                return false;
            }
            //水平筋
            if (!IsEqualParameterValue(lstOrignalParam, lstCopyParam, "水平筋排数", "水平筋排数"))
            {
                return false;
            }
            if (!IsEqualParameterValue(lstOrignalParam, lstCopyParam, "水平筋数据", "水平筋数据"))
            {
                return false;
            }
            //拉筋
            if (!IsEqualParameterValue(lstOrignalParam, lstCopyParam, "拉筋数据", "拉筋数据"))
            {
                return false;
            }
            //是否相图
            if (!IsEqualParameterValue(lstOrignalParam, lstCopyParam, "是否相图", "是否相图"))
            {
                return false;
            }
            //墙肢体积
            if (!IsEqualParameterValue(lstOrignalParam, lstCopyParam, "墙肢体积", "墙肢体积"))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// 根据名称，判断参数信息是否相等
        /// </summary>
        /// <param name="lstParamOld"></param>
        /// <param name="lstParamNew"></param>
        /// <param name="strParamOldName"></param>
        /// <param name="strParamNewName"></param>
        /// <returns></returns>
        private bool IsEqualParameterValue(IList<Parameter> lstParamOld, IList<Parameter> lstParamNew, string strParamOldName, string strParamNewName)
        {
            try
            {
                // Takes the first parameter whose definition name equals the given name exactly;
                // if several share a name, only the first in the ordered list is compared.
                Parameter paramRebarTyIndexNum = lstParamOld.Cast<Parameter>().Where(i => i.Definition.Name.Equals(strParamOldName)).FirstOrNull();
                Parameter paramCopyRebarTyIndexNum = lstParamNew.Cast<Parameter>().Where(i => i.Definition.Name.Equals(strParamNewName)).FirstOrNull();

                //如果一个是空值，表示没有参数，即不进行验证
                if (paramRebarTyIndexNum is null || paramCopyRebarTyIndexNum is null) //如果一个都没有值，则不进行验证，表示满足要求
                {
                    return true;
                }

                // Both sides must share a storage type. Integers compare exactly; doubles go to
                // HYRGeometry.Geometry.IsEqual with 0.0001, in Revit internal units, which are
                // feet for lengths.
                if (paramRebarTyIndexNum.StorageType == StorageType.Integer && paramCopyRebarTyIndexNum.StorageType == StorageType.Integer)
                {
                    if (paramRebarTyIndexNum.AsInteger() != paramCopyRebarTyIndexNum.AsInteger())
                    {
                        return false;
                    }
                }
                else if (paramRebarTyIndexNum.StorageType == StorageType.Double && paramCopyRebarTyIndexNum.StorageType == StorageType.Double)
                {
                    if (!HYRGeometry.Geometry.IsEqual(paramRebarTyIndexNum.AsDouble(), paramCopyRebarTyIndexNum.AsDouble(), 0.0001))
                    {
                        return false;
                    }
                }
                else if (paramRebarTyIndexNum.StorageType == StorageType.String && paramCopyRebarTyIndexNum.StorageType == StorageType.String)
                {
                    // String comparison is exact; a text left unset on both sides (null) is equal.
                    if (!string.Equals(paramRebarTyIndexNum.AsString(), paramCopyRebarTyIndexNum.AsString()))
                    {
                        return false;
                    }
                }
                else
                {
                    // Mixed storage types, and ElementId or None storage on both sides, count as a
                    // mismatch.
                    return false;
                }
                return true;
            }
            catch (Exception ex)
            {
                // Any exception while reading the parameters counts as a mismatch instead of
                // leaving the method.
                return false;
            }
        }
    }
}
