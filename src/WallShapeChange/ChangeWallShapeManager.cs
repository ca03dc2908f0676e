/*
 * Reshapes wall detail instances in a view and marks the results with revision clouds. Walls are
 * grouped by EnumTypeWall, skipping EnumKnown and raft shear walls. Each group's
 * TypesRebarBaseInfo handler changes every wall, then reports a map from new element to old
 * element id; these maps are merged, keeping the first entry for any key.
 * DrawChangeWallShapeClound takes that map after the change. Where a cloud already refers to an
 * old id, its mark is rewritten to the new id. Otherwise an entry is queued, and clouds are
 * created for all queued entries.
 */
namespace WallDesign.WallShapeChange
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Autodesk.Revit.DB;
    using CommonBase;
    using CommonVersionConflict;
    using WallDesign.WallRebarInfoCheck;
    using Autodesk.Revit.UI;
    using WelviVio.Revit;

    /// <summary>
    /// Only the document is used. Each method builds its own collectors and handlers, so calls
    /// share no other state.
    /// </summary>
    public class ChangeWallShapeManager
    {
        /// <summary>
        /// 文档
        /// </summary>
        Document doc;

        /// <summary>
        /// 外部命令数据
        /// </summary>
        ExternalCommandData ExComm;

        public ChangeWallShapeManager(Document doc)
        {
            this.doc = doc;
        }

        /// <summary>
        /// 改墙 运行
        /// </summary>
        /// <param name="view"></param>
        /// <returns>返回 新实例和旧实例的对照</returns>
        public Dictionary<Element, int> ChangeWallShape(View view)
        {
            Dictionary<EnumTypeWall, List<Element>> lstDicWallByType = getWallsByType(view);
            Dictionary<Element, int> dicNewElem_OldElemId = new Dictionary<Element, int>();

            foreach (KeyValuePair<EnumTypeWall, List<Element>> kp in lstDicWallByType)
            {
                // One handler serves the whole group, and its map is read only after every wall in
                // the group has been changed.
                TypesRebarBaseInfo typeRebarInfo = TypesRebarBaseInfo.GetTypeRebarBaseInfo(kp.Key);

                foreach (Element fi in kp.Value)
                {
                    typeRebarInfo.ChangeWallShape(fi);
                }

                foreach (KeyValuePair<Element, int> kpInside in typeRebarInfo.GetNewTypeWalls_OldWalls)
                {
                    // If a new element already appears from an earlier group, the first old id is
                    // kept.
                    if (!dicNewElem_OldElemId.ContainsKey(kpInside.Key))
                    {
                        dicNewElem_OldElemId.Add(kpInside.Key, kpInside.Value);
                    }
                }
            }

            return dicNewElem_OldElemId;
        }

        /// <summary>
        /// 改墙形状
        /// </summary>
        /// <param name="elem"></param>
        public Dictionary<Element, int> ChangeWallShape(Element elem)
        {
            // The map returned is the handler's own; no copy is made here.
            TypesRebarBaseInfo typeRebarInfo = TypesRebarBaseInfo.GetTypeRebarBaseInfo(elem as FamilyInstance);
            typeRebarInfo.ChangeWallShape(elem);

            return typeRebarInfo.GetNewTypeWalls_OldWalls;
        }

        /// <summary>
        /// 云线批注墙修改前后的墙实例
        /// </summary>
        /// <param name="dicNewElem_OldElemId">墙实例新旧</param>
        /// <param name="command"></param>
        /// <param name="view"></param>
        public void DrawChangeWallShapeClound(Dictionary<Element, int> dicNewElem_OldElemId, ExternalCommandData command, View view)
        {
            var lstErrorInfo = new List<ErrorOrWarningInfo>();
            // 获取当前文档所有云线对应的构件ID对象
            Dictionary<long, Element> allLine = getInfoOfModelText(view);
            using (Transaction trans = new Transaction(doc, "调整墙钢筋"))
            {
                try
                {
                    trans.Start();
                    foreach (var kp in dicNewElem_OldElemId)
                    {
                        //当前文档改墙之前有批注
                        if (allLine.ContainsKey(kp.Value))
                        {
                            // The cloud's Mark is rewritten to the new element id as text, so
                            // later runs match it to the new instance. For example, a cloud marked
                            // 1201 becomes 1350 when wall 1201 is replaced by 1350.
                            allLine[kp.Value].GetParameter(BuiltInParameter.ALL_MODEL_MARK).Set(kp.Key.Id.IntegerValue.ToString());
                        }
                        else //当前文档改墙之前没有批注
                        {
                            // The entry records the new instance's insertion point and id as text,
                            // with the same two labels that getInfoOfModelText matches on.
                            ErrorOrWarningInfo errorInfo = new ErrorOrWarningInfo("题头", "调整墙", (kp.Key.Location as LocationPoint).Point, view, 1, kp.Key.Id.IntegerValue.ToString());
                            lstErrorInfo.Add(errorInfo);
                        }
                    }
                    trans.Commit();
                }
                catch (Exception)
                {
                    // After a rollback, clouds are still created below for the queued entries.
                    if (trans != null && trans.HasStarted())
                    {
                        trans.RollBack();
                    }
                }
            }
            // Clouds are created outside the transaction above, using the labels "题头" for both the
            // entry and the call.
            PubMathMethod2.CreateCheckErrorCloud(lstErrorInfo, command, doc, "题头");
        }

        /// <summary>
        /// 获取当前文档所有云线对应的构件ID对象
        /// </summary>
        /// <param name="view">当前视图</param>
        private Dictionary<long, Element> getInfoOfModelText(View view)
        {
            // Only revision clouds in the given view are considered.
            List<Element> lstModelText = new FilteredElementCollector(this.doc, view.Id).OfClass(typeof(RevisionCloud)).ToList<Element>();
            Dictionary<long, Element> retDic = new Dictionary<long, Element>();
            if (lstModelText == null || lstModelText.Count == 0)
            {
                return retDic;
            }
            foreach (Element item in lstModelText)
            {
                Parameter pTypeName_ParBuiltInCode = item.GetParameter(BuiltInParameter.REVISION_CLOUD_REVISION_DESCRIPTION);
                // A cloud is kept only if its description contains "题头", its comments contain
                // "调整墙", and its mark is a string.
                if (pTypeName_ParBuiltInCode != null && !(pTypeName_ParBuiltInCode.StorageType != StorageType.String) && pTypeName_ParBuiltInCode.AsString().Contains("题头"))
                {
                    Parameter lc_ParBuiltInCode = item.GetParameter(BuiltInParameter.ALL_MODEL_INSTANCE_COMMENTS);
                    if (lc_ParBuiltInCode != null && lc_ParBuiltInCode.StorageType == StorageType.String && lc_ParBuiltInCode.AsString().Contains("调整墙"))
                    {
                        Parameter pElemID = item.GetParameter(BuiltInParameter.ALL_MODEL_MARK);
                        if (pElemID != null && pElemID.StorageType == StorageType.String)
                        {
                            // Convert.ToInt64 returns 0 for a null mark and throws on non-numeric
                            // text. Add throws if two clouds share a mark. Either exception
                            // escapes to the caller.
                            retDic.Add(Convert.ToInt64(pElemID.AsString()), item);
                        }
                    }
                }
            }

            return retDic;
        }

        /// <summary>
        /// 将墙按类型分类
        /// </summary>
        /// <param name="view"></param>
        /// <returns></returns>
        private Dictionary<EnumTypeWall, List<Element>> getWallsByType(View view)
        {
            // The candidates are every family instance in the detail components category visible
            // to the view.
            IList<Element> allWall = new FilteredElementCollector(this.doc, view.Id).OfCategory(BuiltInCategory.OST_DetailComponents).OfClass(typeof(FamilyInstance)).ToList();
            Dictionary<EnumTypeWall, List<Element>> retDic = new Dictionary<EnumTypeWall, List<Element>>();


            foreach (Element item in allWall)
            {
                FamilyInstance fi = item as FamilyInstance;

                if (fi != null)
                {
                    EnumTypeWall typeWall = TypesRebarBaseInfo.GetTypeWallInfo(fi);

                    // Walls of type EnumKnown and raft shear walls are left out, so they are never
                    // reshaped.
                    if (!(typeWall == EnumTypeWall.EnumKnown || typeWall == EnumTypeWall.EnumRaftShearWall))
                    {
                        if (retDic.ContainsKey(typeWall))
                        {
                            retDic[typeWall].Add(item);
                        }
                        else
                        {
                            retDic.Add(typeWall, new List<Element> { item });
                        }
                    }
                }
            }

            return retDic;
        }
    }
}
