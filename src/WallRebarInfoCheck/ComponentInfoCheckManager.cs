/*
 * Checks prepared wall layout records against the current model and reports each mismatch as a
 * revision cloud plus a result window. WallInfoCheck and ForcesRebarAreaCheck each walk a list of
 * WallInfoCheckData and append ErrorOrWarningInfo entries to one list held by the instance. This
 * lets several checks run on the same manager before ShowErrorOrWarningInfo displays everything
 * collected. Clouds are created with a fixed comment marker, and the static DeleteRevisionCloud
 * removes clouds in the active view that carry that same marker.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using CommonBase;
using CommonMethod;
using CommonProjectAssembly;
using CommonWallAssembly;
using WelviVio.Revit;
using System;
using System.Collections.Generic;
using System.Linq;

namespace WallDesign.WallRebarInfoCheck
{
    /// <summary>
    /// 墙构件布置信息校验管理类
    /// <para>墙构件布局图布置信息</para>
    /// <para>墙详图混凝土模型布置信息</para>
    /// <para>墙详图加强筋布置信息</para>
    /// </summary>
    public class ComponentInfoCheckManager
    {
        /// <summary>
        /// Kept for cloud creation in ShowErrorOrWarningInfo; the document is taken from its active
        /// UI document once, in the constructor.
        /// </summary>
        private ExternalCommandData m_commandData = null;
        private Document m_Document = null;
        /// <summary>
        /// Accumulates findings from every check call on this instance; nothing clears it, so
        /// repeated calls add to earlier results.
        /// </summary>
        private List<ErrorOrWarningInfo> m_lsteErrorOrWarningInfo = null;

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="commandData"></param>
        public ComponentInfoCheckManager(ExternalCommandData commandData)
        {
            m_commandData = commandData;
            m_Document = m_commandData.Application.ActiveUIDocument.Document;
            m_lsteErrorOrWarningInfo = new List<ErrorOrWarningInfo>();
        }

        /// <summary>
        /// 墙混凝土、加强筋布置信息校验
        /// </summary>
        /// <param name="lstWallInfoCheckData">墙布置信息数据实体</param>
        /// <returns></returns>
        public bool WallInfoCheck(List<WallInfoCheckData> lstWallInfoCheckData)
        {
            // Returns false only for a null or empty list; a record whose DoCheck fails is skipped
            // silently and the method still returns true.
            if (null == lstWallInfoCheckData || 0 == lstWallInfoCheckData.Count)
                return false;

            foreach (WallInfoCheckData wallInfoCheckData in lstWallInfoCheckData)
            {
                DoCheck(wallInfoCheckData);
            }
            return true;
        }

        /// <summary>
        /// 力筋面积校验
        /// </summary>
        /// <param name="lstWallInfoCheckData">墙布置信息数据实体</param>
        /// <param name="dPs"></param>
        /// <returns></returns>
        public bool ForcesRebarAreaCheck(List<WallInfoCheckData> lstWallInfoCheckData, double dPs = 0.01)
        {
            if (null == lstWallInfoCheckData || 0 == lstWallInfoCheckData.Count)
                return false;

            foreach (WallInfoCheckData wallInfoCheckData in lstWallInfoCheckData)
            {
                // Only the first non-null record tagged EDetailViewInfo is used; on the prepare
                // side this is the component-type instance found inside the frame. Records without
                // one, or with a blank UniqueId, are skipped.
                ComponentViewLayoutInfo viewLayoutInfo = wallInfoCheckData.LstWallInfoCheckData.Where(data => null != data && data.EViewInfoType == EnumViewInfoType.EDetailViewInfo).FirstOrDefault() as ComponentViewLayoutInfo;
                if (viewLayoutInfo is null || string.IsNullOrWhiteSpace(viewLayoutInfo.DetailViewGuid))
                    continue;

                // GetElement with a string looks the element up by UniqueId; an element that no
                // longer exists or is not a FamilyInstance produces no entry.
                if (m_Document.GetElement(viewLayoutInfo.DetailViewGuid) is FamilyInstance ins)
                {
                    // dPs is passed through unchanged and defaults to 0.01; a false result adds
                    // one error at the component-type instance's location.
                    if (TypesRebarBaseInfo.GetTypeRebarBaseInfo(ins).IsForceRebarAreaEnough(ins, dPs) is false)
                    {
                        ErrorOrWarningInfo errorInfo = new ErrorOrWarningInfo(
                            "",
                            "力筋面积不满足要求！",
                            viewLayoutInfo.Location,
                            m_Document.ActiveView,
                            1,
                            "");
                        m_lsteErrorOrWarningInfo.Add(errorInfo);
                    }
                }
            }
            return true;
        }

        private bool DoCheck(WallInfoCheckData wallInfoCheckData)
        {
            if (null == wallInfoCheckData)
                return false;

            //获取墙构件布置信息
            ComponentViewFrameInfo viewFrameInfo = null;
            ComponentViewLayoutInfo viewLayoutInfo = null;
            List<ComponentViewLayoutInfo> LstViewDetailInfo = new List<ComponentViewLayoutInfo>();
            // Records missing a frame entry or a component-type entry stop here with no findings.
            bool bRes = GetComponentInfos(wallInfoCheckData, ref viewFrameInfo, ref viewLayoutInfo, ref LstViewDetailInfo);
            if (false == bRes)
                return false;


            //构件布局图-墙模型
            foreach (ComponentViewLayoutInfo item in LstViewDetailInfo)
            {
                // Each detail record is proofread against the component-type record; a failed
                // comparison is reported at the detail's location.
                if (!viewLayoutInfo.Proofreading(m_Document, item))
                {
                    ErrorOrWarningInfo errorInfo = new ErrorOrWarningInfo(
                        "",
                        "构件布局图-墙模型-布置信息有变化",
                        item.Location,
                        m_Document.ActiveView,
                        1,
                        "");
                    m_lsteErrorOrWarningInfo.Add(errorInfo);
                }
            }

            //构件布局图-轮廓框
            if (!viewFrameInfo.Proofreading(m_Document, viewLayoutInfo))
            {
                // The frame comparison is reported at the component-type instance's location.
                ErrorOrWarningInfo errorInfo = new ErrorOrWarningInfo(
                    "",
                    "构件布局图-轮廓框-布置信息有变化",
                    viewLayoutInfo.Location,
                    m_Document.ActiveView,
                    1,
                    "");
                m_lsteErrorOrWarningInfo.Add(errorInfo);
            }

            //构件布局图-轮廓框-详图
            foreach (ComponentViewLayoutInfo item in LstViewDetailInfo)
            {
                // The frame is then compared with every detail record, so one changed detail can
                // raise both a model message and a frame message.
                if (!viewFrameInfo.Proofreading(m_Document, item))
                {
                    ErrorOrWarningInfo errorInfo = new ErrorOrWarningInfo(
                        "",
                        "构件布局图-轮廓框-详图布置信息有变化",
                        item.Location,
                        m_Document.ActiveView,
                        1,
                        "");
                    m_lsteErrorOrWarningInfo.Add(errorInfo);
                }
            }
            return true;
        }

        private bool GetComponentInfos(WallInfoCheckData wallInfoCheckData,
            ref ComponentViewFrameInfo viewFrameInfo,
            ref ComponentViewLayoutInfo viewLayoutInfo,
            ref List<ComponentViewLayoutInfo> LstViewDetailInfo)
        {
            try
            {
                // When several records share a single-valued tag, the last one wins, while all
                // EViewLayoutInfo records are collected. A null record throws inside the loop, and
                // the catch turns that into a false result.
                foreach (WallComponentInfoCheckBaseData data in wallInfoCheckData.LstWallInfoCheckData)
                {
                    if (EnumViewInfoType.EDetailViewInfo == data.EViewInfoType)
                        viewLayoutInfo = data as ComponentViewLayoutInfo;
                    if (EnumViewInfoType.EViewFrameInfo == data.EViewInfoType)
                        viewFrameInfo = data as ComponentViewFrameInfo;
                    if (EnumViewInfoType.EViewLayoutInfo == data.EViewInfoType)
                        LstViewDetailInfo.Add(data as ComponentViewLayoutInfo);
                }
                // The list comes from the caller already created, so an empty detail list still
                // counts as success.
                if (null == viewFrameInfo || null == viewLayoutInfo || null == LstViewDetailInfo)
                    return false;
                else
                    return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// 显示错误信息
        /// </summary>
        public void ShowErrorOrWarningInfo()
        {
            // Nothing is shown and no clouds are created when no check recorded a finding.
            if (null == m_lsteErrorOrWarningInfo || 0 == m_lsteErrorOrWarningInfo.Count)
                return;

            // 导出校验错误信息
            ProjectAssembly pp = new ProjectAssembly();
            pp.ImportErrorInfo = m_lsteErrorOrWarningInfo;

            // Every cloud gets s_strCloudFlag so that DeleteRevisionCloud can later find and
            // remove exactly these clouds.
            CommonVersionConflict.PubMathMethod2.CreateCheckErrorCloud(m_lsteErrorOrWarningInfo, m_commandData, m_Document, s_strCloudFlag);
            System.Windows.Window errorWindow2 = new CommonBaseAssembly.PubCheck001001_Wpf(m_lsteErrorOrWarningInfo, "墙体布置校验结果", m_Document);
            StruWindowHandle.SetWPFWindowParent(errorWindow2);
            // Show opens the window without blocking, so this method returns immediately.
            errorWindow2.Show();
        }

        /// <summary>
        /// 删除云线
        /// </summary>
        /// <param name="doc"></param>
        public static void DeleteRevisionCloud(Document doc)
        {
            Transaction ts = new Transaction(doc, "删除云线 - WallDesign");
            try
            {
                ts.Start();
                // Only revision clouds owned by the active view are considered.
                FilteredElementCollector collector = new FilteredElementCollector(doc, doc.ActiveView.Id);
                collector.OfClass(typeof(RevisionCloud)).WhereElementIsNotElementType();

                // The collector is copied with ToList before deleting, so deletions do not disturb
                // the iteration. Clouds whose Comments value differs from the marker, including
                // user-drawn clouds, are kept.
                foreach (Element eles in collector.ToList())
                {
                    var cs = eles.GetParameter(BuiltInParameter.COMMENTS_ELEM);
                    if (cs != null && string.Equals(cs.AsString(), s_strCloudFlag))
                    {
                        doc.Delete(eles.Id);
                    }
                }
                ts.Commit();
            }
            catch (Exception)
            {
                // Any failure rolls back every deletion made so far, and the exception is
                // swallowed, so callers get no signal.
                if (null != ts && ts.HasStarted())
                {
                    ts.RollBack();
                }
            }
        }

        #region 成员变量
        /// <summary>
        /// Marker written to a cloud's Comments parameter at creation and matched exactly when
        /// deleting; changing it leaves clouds made with the old value undeletable by this class.
        /// </summary>
        private static string s_strCloudFlag = "CheckErrorMark";
        #endregion
    }
}
