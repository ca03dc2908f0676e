/*
 * Collects, for each wall layout drawing placed in the active view, the records that
 * ComponentInfoCheckManager later compares. PreWallInfoCheckData finds each layout detail
 * component and derives its frame rectangle from its placement point and size parameters. It then
 * scans every family instance in the document for one wall component-type instance and any wall
 * detail instances whose points fall inside that rectangle. Each drawing yields one
 * WallInfoCheckData holding the frame record, then the component-type record, then the detail
 * records. These are tagged with the EnumViewInfoType values the checker sorts on.
 */
using Autodesk.Revit.DB;
using WelviVio.Revit;
using System;
using System.Collections.Generic;
using System.Linq;

namespace WallDesign.WallRebarInfoCheck
{
    /// <summary>
    /// 墙构件布置信息获取管理类
    /// <para>墙构件布局图布置信息</para>
    /// <para>墙详图混凝土模型布置信息</para>
    /// <para>墙详图加强筋布置信息</para>
    /// </summary>
    public class ComponentInfoPrepareManager
    {
        /// <summary>
        /// Supplies the document that is searched and the right and up directions used to build
        /// frame rectangles.
        /// </summary>
        private View m_View = null;

        public ComponentInfoPrepareManager(View view)
        {
            m_View = view;
        }

        /// <summary>
        /// 获取墙混凝土、加强筋布置信息
        /// </summary>
        /// <returns></returns>
        public List<WallInfoCheckData> PreWallInfoCheckData()
        {
            // One WallInfoCheckData per layout drawing; the result is an empty list when the
            // active view holds none.
            List<WallInfoCheckData> lstWallCheckData = new List<WallInfoCheckData>();

            //获取构件布局图
            foreach (var item in GetViewDrawComponents(m_View.Document))
            {
                //获取构件布局图-轮廓线
                ComponentViewFrameInfo viewFrameInfo = GetComponentViewFrame(item);
                //获取构件布局图-构件布置类型
                ComponentViewLayoutInfo viewLayoutInfo = GetComponentViewLayoutInfo(viewFrameInfo);
                //获取构件布局图-详图布置类型
                List<ComponentViewLayoutInfo> viewDetailInfos = GetViewLayoutInfo(viewFrameInfo);

                WallInfoCheckData wallCheckData = new WallInfoCheckData();
                wallCheckData.LstWallInfoCheckData.Add(viewFrameInfo);
                // This record is null when no component-type instance lies inside the frame, yet
                // it is still added. DoCheck then rejects the whole record, while
                // ForcesRebarAreaCheck filters nulls out.
                wallCheckData.LstWallInfoCheckData.Add(viewLayoutInfo);
                wallCheckData.LstWallInfoCheckData.AddRange(viewDetailInfos);

                lstWallCheckData.Add(wallCheckData);
            }
            return lstWallCheckData;
        }

        /// <summary>
        /// 获取构件配筋信息实体
        /// </summary>
        /// <param name="fiIns"></param>
        /// <returns></returns>
        public static TypesRebarBaseInfo GetTypesRebarBaseInfoManager(FamilyInstance fiIns)
        {
            return TypesRebarBaseInfo.GetTypeRebarBaseInfo(fiIns);
        }

        /// <summary>
        /// 获取构件布局图
        /// <para>DYX_墙构件布局14-01-10A</para>
        /// </summary>
        /// <param name="doc"></param>
        /// <returns></returns>
        private List<Element> GetViewDrawComponents(Document doc)
        {
            try
            {
                List<Element> lstRes = new List<Element>();

                // Owner filtering uses the document's active view rather than m_View.
                View view = doc.ActiveView;
                foreach (FamilyInstance fi in new FilteredElementCollector(doc)
                    .OfCategory(BuiltInCategory.OST_DetailComponents)
                    .OfClass(typeof(FamilyInstance))
                    .WhereElementIsNotElementType().ToList())
                {
                    if (null != fi)
                    {
                        ElementId idOwnerView = fi.OwnerViewId;
                        // Elements owned by another view are skipped. Model elements report an
                        // invalid owner id that also differs from the view id, so only detail
                        // components drawn in the active view pass.
                        if (null != idOwnerView && view.Id.IntegerValue != idOwnerView.IntegerValue)
                            continue;
                        // The family name must match exactly, unlike the substring tests used for
                        // the other families.
                        if (fi.Symbol.FamilyName.Equals("DYX_墙构件布局14-01-10A"))
                            lstRes.Add(fi);
                    }
                }
                return lstRes;
            }
            catch (Exception)
            {
                // Any exception discards partial results and returns null.
                return null;
            }
        }

        /// <summary>
        /// 获取构件布局图-轮廓框信息
        /// </summary>
        /// <param name="ele"></param>
        /// <returns></returns>
        private ComponentViewFrameInfo GetComponentViewFrame(Element ele)
        {
            //获取构件布局图-墙块编号
            string forceRebarDimData = ele.GetParameter("DYX_墙块编号").AsString();
            //获取构件布局图-墙块编号
            string stirrupRebarDimData = ele.GetParameter("DYX_墙块编号").AsString();

            //获取构件布局图-外轮廓线坐标
            XYZ ptLDFrame = XYZ.Zero;
            XYZ ptRUFrame = XYZ.Zero;
            // If the size lookup fails, both corners stay at XYZ.Zero, giving a zero-size frame
            // that can only contain the origin.
            GetViewRange(ele, out ptLDFrame, out ptRUFrame);

            // The force and stirrup dimension fields both receive the block-number string read
            // above.
            ComponentViewFrameInfo data = new ComponentViewFrameInfo()
            {
                EViewInfoType = EnumViewInfoType.EViewFrameInfo,
                PtLDFrame = ptLDFrame,
                PtRUFrame = ptRUFrame,
                ForceRebarDimData = forceRebarDimData,
                StirrupRebarDimData = stirrupRebarDimData
            };
            return data;
        }

        /// <summary>
        /// 获取视图范围
        /// </summary>
        /// <param name="ele"></param>
        /// <param name="ptLDFrame"></param>
        /// <param name="ptRUFrame"></param>
        private void GetViewRange(Element ele, out XYZ ptLDFrame, out XYZ ptRUFrame)
        {
            ptLDFrame = XYZ.Zero;
            ptRUFrame = XYZ.Zero;
            try
            {
                FamilyInstance fi = ele as FamilyInstance;
                if (null == fi) return;
                // The placement point is treated as the frame's top-left corner.
                XYZ ptO = (fi.Location as LocationPoint).Point;
                XYZ dirX = m_View.RightDirection;
                XYZ dirY = m_View.UpDirection;

                double dLen = fi.GetParameter("DYX_墙块视图长度").AsDouble();
                double dHei = fi.GetParameter("DYX_墙块视图高度").AsDouble();
                // Example: origin (0,0,0), up (0,1,0), right (1,0,0), height 4 and length 10 give
                // lower-left (0,-4,0) and upper-right (10,0,0). Lengths are in the document's
                // internal units.
                ptLDFrame = ptO + dirY.Negate() * dHei;//左下角
                ptRUFrame = ptO + dirX * dLen;//右上角
            }
            catch (Exception)
            {
            }

        }

        /// <summary>
        /// 获取墙混凝土、加强筋布置信息
        /// </summary>
        /// <param name="viewFrameInfo">构件布局图-轮廓框信息</param>
        /// <returns></returns>
        private ComponentViewLayoutInfo GetComponentViewLayoutInfo(ComponentViewFrameInfo viewFrameInfo)
        {
            // The collector is not limited to a view, so instances anywhere in the document are
            // tested, by position only, against the frame.
            FilteredElementCollector collElesViewDetail = new FilteredElementCollector(m_View.Document);
            collElesViewDetail.OfClass(typeof(FamilyInstance)).WhereElementIsNotElementType();

            ComponentViewLayoutInfo viewDetailInfo = new ComponentViewLayoutInfo();

            foreach (FamilyInstance fi in collElesViewDetail)
            {
                if (null == fi)
                    continue;

                string typeName = fi.Symbol.FamilyName;
                // This is a substring match, so any family whose name contains this text
                // qualifies.
                if (typeName.Contains("DYX_墙构件类型"))
                {
                    if (false == IsContainViewDraw(viewFrameInfo, fi))
                        continue;

                    // Only the first qualifying instance in collector order is recorded; later
                    // ones inside the same frame are ignored. Its UniqueId is what the checker
                    // later resolves with GetElement.
                    viewDetailInfo.DetailViewGuid = fi.UniqueId;
                    viewDetailInfo.EViewInfoType = EnumViewInfoType.EDetailViewInfo;
                    viewDetailInfo.DetailViewTypeName = typeName;
                    viewDetailInfo.Location = (fi.Location as LocationPoint).Point;

                    viewDetailInfo.Lst_RebarDia_Cnt = GetTypesForceRebarDia_Cnt(fi);
                    return viewDetailInfo;
                }
            }
            // Null when no component-type instance lies within the frame.
            return null;
        }

        /// <summary>
        /// 判断构件是否位于构件布局图轮廓框内
        /// </summary>
        /// <param name="viewFrameInfo"></param>
        /// <param name="fi"></param>
        /// <returns></returns>
        private bool IsContainViewDraw(ComponentViewFrameInfo viewFrameInfo, FamilyInstance fi)
        {
            try
            {
                XYZ pt = (fi.Location as LocationPoint).Point;
                // The lower-left corner serves as the outline's minimum and the upper-right as its
                // maximum, and all three coordinates of the point must lie between them. With the
                // earlier example, (5,-2,0) is inside and (11,-2,0) is not.
                Outline outline = new Outline(viewFrameInfo.PtLDFrame, viewFrameInfo.PtRUFrame);
                if (outline.Contains(pt, 0))
                    return true;
                else
                    return false;
            }
            catch (Exception)
            {
                // A non-point location, or any other exception, counts as outside.
                return false;
            }
        }

        /// <summary>
        /// 获取构件布置参数数据
        /// </summary>
        /// <param name="fi"></param>
        /// <returns></returns>
        private List<Dictionary<double, int>> GetTypesForceRebarDia_Cnt(FamilyInstance fi)
        {
            return TypesRebarBaseInfo.GetTypeRebarBaseInfo(fi).GetTypesForceRebarDia_Cnt(fi);
        }

        /// <summary>
        /// 获取构件布局图-详图布置信息
        /// </summary>
        /// <param name="viewFrameInfo">构件布局图-轮廓框布置信息</param>
        /// <returns></returns>
        public List<ComponentViewLayoutInfo> GetViewLayoutInfo(ComponentViewFrameInfo viewFrameInfo)
        {
            FilteredElementCollector collElesViewDetail = new FilteredElementCollector(m_View.Document);
            collElesViewDetail.OfClass(typeof(FamilyInstance)).WhereElementIsNotElementType();

            List<ComponentViewLayoutInfo> lstViewDetailInfo = new List<ComponentViewLayoutInfo>();

            foreach (FamilyInstance fi in collElesViewDetail)
            {
                if (null == fi)
                    continue;

                string typeName = fi.Symbol.FamilyName;
                // Every detail family inside the frame is collected, not just the first.
                if (typeName.Contains("DYX_墙详图"))
                {
                    if (false == IsContainViewDraw(viewFrameInfo, fi))
                        continue;

                    ComponentViewLayoutInfo viewDetailInfo = new ComponentViewLayoutInfo();

                    viewDetailInfo.DetailViewGuid = fi.UniqueId;
                    // Detail instances are tagged EViewLayoutInfo while the component-type
                    // instance gets EDetailViewInfo; GetComponentInfos and ForcesRebarAreaCheck
                    // rely on this pairing.
                    viewDetailInfo.EViewInfoType = EnumViewInfoType.EViewLayoutInfo;
                    viewDetailInfo.DetailViewTypeName = typeName;

                    viewDetailInfo.DicNSpecialRebarDia_Cnt = GetSpecialRebarDia_Cnt(fi);
                    viewDetailInfo.Location = (fi.Location as LocationPoint).Point;

                    lstViewDetailInfo.Add(viewDetailInfo);
                }
            }
            return lstViewDetailInfo;
        }

        /// <summary>
        /// 获取基础加强筋布置信息
        /// </summary>
        /// <param name="fi"></param>
        /// <returns>[草图数量，草图布置根数]</returns>
        private Dictionary<double, double> GetSpecialRebarDia_Cnt(FamilyInstance fi)
        {
            if (null == fi)
                return null;

            // A missing or non-integer parameter leaves its count at 0.
            int nWallDetailSketchCount = 0;
            Parameter para = fi.GetParameter("DYX_墙详图草图数量");
            if (null != para && para.StorageType == StorageType.Integer)
            {
                nWallDetailSketchCount = para.AsInteger();
            }

            int nSketchRebarCnt = 0;
            para = fi.GetParameter("DYX_草图布置根数");
            if (null != para && para.StorageType == StorageType.Integer)
            {
                nSketchRebarCnt = para.AsInteger();
            }
            // One entry keyed by sketch count, with the per-sketch rebar count as its value. For
            // example, 3 sketches with 5 bars gives {3: 5}, and two missing parameters give {0:
            // 0}.
            return new Dictionary<double, double>()
                {
                    { nWallDetailSketchCount, nSketchRebarCnt }
                };
        }
    }
}
