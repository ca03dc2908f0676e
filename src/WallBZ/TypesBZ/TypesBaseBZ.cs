/*
 * Builds, keeps and draws the filled regions that mark one BZ at a wall junction in a Revit view,
 * and computes the lengths that size them. A root made by ConstructTypeBaseBZData holds child
 * instances in LstTypesBZData. Once each child's shaded and unshaded ZhiChang lists are filled,
 * ReCalTypesBZ walks the children's shaded entries recursively into one outline in m_shadeRegion
 * and turns every unshaded entry into its own rectangle. DrawShadeRegion, DrawNoShadeRegion and
 * DrawBZNumber then create FilledRegion and family instance elements from that geometry, which
 * changes the document and needs an open transaction. For XML storage the view, curve loops and
 * Revit elements are skipped and kept only as unique ids, so ReConstructData must run on a loaded
 * tree before the view is used. The length helpers combine wall thicknesses, junction angles and a
 * fraction of the wall's CalLength chosen from Nfw, SDIntensity and ZhouYaBi, rounded up to a
 * millimetre module.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using CommonMethod;
using CommonMethod.CurveUtils;
using HYCodeBase.Math;
using HYRevitCode.XYZUtility;
using HYRGeometry;
using HongYe.Revit;
using System;
using System.Collections.Generic;
using System.Linq;
using WallDesign.WallBZ.BZNumber;
using WallDesign.WallBZ.LinkElem;

namespace WallDesign.WallBZ.TypesBZ
{
    /// <summary>
    /// XmlInclude registers the four derived types so XmlSerializer can write and read them
    /// wherever a TypesBaseBZ is expected, including inside LstTypesBZData; XmlSerializer throws
    /// for a derived type that is not registered here when it meets one through a base reference.
    /// </summary>
    [Serializable]
    [System.Xml.Serialization.XmlInclude(typeof(TypeOneBZ))]
    [System.Xml.Serialization.XmlInclude(typeof(TypeColumnBZ))]
    [System.Xml.Serialization.XmlInclude(typeof(TypeOne_ConnectBeam))]
    [System.Xml.Serialization.XmlInclude(typeof(TypeOtherBZ))]
    public class TypesBaseBZ
    {
        #region 数据

        /// <summary>
        /// Backing field for bzNumberData; DrawBZNumber reads its BZNum, so it must be assigned
        /// before a number is drawn.
        /// </summary>
        private BZNumberData m_bzNumData = null;
        private VertiMergeBZData m_MergeBZData = null;
        /// <summary>
        ///  当前视图
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        protected View m_view = null;
        /// <summary>
        /// 当前视图uniqueId
        /// </summary>
        private string m_strViewGuid = null;
        /// <summary>
        /// 本约束边缘构件阴影区域的轮廓线集（已填充）
        /// </summary>
       [System.Xml.Serialization.XmlIgnore]
        public List<Element> LstNoShadeRegion = null;

        /// <summary>
        /// 本约束边缘构件阴影区域(已填充)
        /// </summary>
       [System.Xml.Serialization.XmlIgnore]
        public Element ShadeRegion = null;

        /// <summary>
        /// 本约束边缘阴影区域Uniqueid
        /// </summary>
        public string StrShadeRegionUniqueId = null;

        /// <summary>
        /// 参数上下文信息
        /// </summary>
        public List<LinkElemData_BZ> LstElemData = null;

        #region 变量

        /// <summary>
        /// 本约束边缘构件的阴影区域
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        protected CurveLoop m_shadeRegion = null;

        /// <summary>
        /// 获得非约束边缘构件的阴影区域
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        protected List<CurveLoop> m_lstNoShadeRegion = null;

        /// <summary>
        /// 阴影区域的原点
        /// </summary>
        private XYZ m_ptBZ = null;

        /// <summary>
        /// 是否是约束边缘
        /// </summary>
        private bool m_bIsConstraint = false;

        /// <summary>
        /// 息墙最小长度
        /// </summary>
        private double m_dMinWindWalllenth = 0;

        /// <summary>
        /// 原始指长数据
        /// </summary>
        private List<BZZhiChangData> m_lstShadeRegionBZZhiChangData = null;

        /// <summary>
        /// 构件内子构件集合
        /// </summary>
        private List<TypesBaseBZ> m_lstTypesBZData = null;

        /// <summary>
        /// 判断是否合并边缘构件
        /// </summary>
        private bool m_bIsMerge = false;

        //最后处理的非阴影区域指长数据
        private List<BZZhiChangData> m_lstNoShadeRegionBZZhiChangData = null;

        /// <summary>
        /// 阴影区域轮廓的起始点
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        private XYZ m_PtBZ = null;
        #endregion

        /// <summary>
        /// Public read-write, so XmlSerializer stores the number data together with the rest of the
        /// object.
        /// </summary>
        public BZNumberData bzNumberData
        {
            get
            {
                return m_bzNumData;
            }
            set
            {
                m_bzNumData = value;
            }
        }

        public VertiMergeBZData MergeBZData
        {
            get
            {
                return m_MergeBZData;
            }
            set
            {
                m_MergeBZData = value;
            }
        }

        /// <summary>
        /// 当前视图GUID
        /// </summary>
        public string StrViewGuid { get { return m_strViewGuid; } set { m_strViewGuid = value; } }
        /// <summary>
        /// 本约束边缘构件的阴影区域
        /// </summary>
      [System.Xml.Serialization.XmlIgnore]
        public CurveLoop ShadeRegionCL { get { return m_shadeRegion; } set { m_shadeRegion = value; } }

        /// <summary>
        /// 阴影区域的原点
        /// </summary>
      [System.Xml.Serialization.XmlIgnore]
        public XYZ BZPtLoc { get { return m_ptBZ; } set { m_ptBZ = value; } }

        /// <summary>
        /// 是否是约束边缘
        /// </summary>
        public bool IsConstraint { get { return m_bIsConstraint; } set { m_bIsConstraint = value; } }

        /// <summary>
        /// 判断构件或其子构件中是否包含约束边缘构件
        /// </summary>
        /// <returns></returns>
        public bool JudgeIsConstraint(TypesBaseBZ bz)
        {
            // A node with a null or empty child list is a leaf and answers with its own flag; a
            // node with children ignores its own IsConstraint and answers only from its
            // descendants. Only the bz argument is read, never this instance.
            if (bz.LstTypesBZData == null || bz.LstTypesBZData.Count == 0)
            {
                return bz.IsConstraint;
            }
            bool bIsConstraint = false;
            // ORs the result of every child without short-circuiting, so one constraint leaf
            // anywhere below makes the whole tree report true; e.g. children false, true, false
            // give true.
            foreach (TypesBaseBZ bzData in bz.LstTypesBZData)
            {
                bIsConstraint |= JudgeIsConstraint(bzData);
            }
            return bIsConstraint;
        }

        /// <summary>
        /// 阴影区域原点的序列化值
        /// </summary>
        [System.Xml.Serialization.XmlElement("BZPtLoc")]
        public string BZPtLoc_Packer
        {
            get {
                // BZPtLoc itself is XmlIgnore because XYZ does not serialize; this string is
                // written under the element name BZPtLoc instead, and setting it during
                // deserialization rebuilds the point through XmlXYZ.
                return CommonBase.ReflectionUtils.XmlXYZ.TransformPtToStr(BZPtLoc);
            }
            set
            {
                BZPtLoc = CommonBase.ReflectionUtils.XmlXYZ.TransformStrToPt(value);
            }
        }

        /// <summary>
        /// 原始指长数据
        /// </summary>
        public List<BZZhiChangData> LstShadeRegionBZZhiChangData { get { return m_lstShadeRegionBZZhiChangData; } set { m_lstShadeRegionBZZhiChangData = value; } }

        /// <summary>
        /// 构件内子构件集合
        /// </summary>
        public List<TypesBaseBZ> LstTypesBZData { get { return m_lstTypesBZData; } set { m_lstTypesBZData = value; } }

        /// <summary>
        /// 判断是否合并边缘构件
        /// </summary>
        public bool IsMerge { get { return m_bIsMerge; } set { m_bIsMerge = value; } }

        //最后处理的非阴影区域指长数据
        public List<BZZhiChangData> LstNoShadeRegionBZZhiChangData { get { return m_lstNoShadeRegionBZZhiChangData; } set { m_lstNoShadeRegionBZZhiChangData = value; } }

        #endregion

        #region 方法

        /// <summary>
        /// Parameterless form used by XmlSerializer; it leaves the view, element data, curve loops
        /// and ZhiChang lists null, so a loaded instance needs ReConstructData for the view and a
        /// recalculation of its loops before anything is drawn.
        /// </summary>
        public TypesBaseBZ()
        {
            LstNoShadeRegion = new List<Element>();
            // 400 mm in Revit's internal feet (about 1.312 ft); it is the lower bound applied by
            // the GetBZShadeRegionLength and GetBZNoShadeRegionLength overloads that take no
            // direction.
            m_dMinWindWalllenth = HYCodeBase.Math.UnitUtility.MMToFeet(400);
        }

        /// <summary>
        /// Builds an empty leaf bound to a view: the view must not be null because its UniqueId is
        /// read at once and kept in StrViewGuid for serialization, and lstElemData is kept by
        /// reference, not copied.
        /// </summary>
        public TypesBaseBZ(View view, List<LinkElemData_BZ> lstElemData)
        {
            LstNoShadeRegion = new List<Element>();
            m_dMinWindWalllenth = HYCodeBase.Math.UnitUtility.MMToFeet(400);
            m_view = view;
            m_strViewGuid = view.UniqueId;
            LstElemData = lstElemData;
            m_shadeRegion = new CurveLoop();
            m_lstNoShadeRegion = new List<CurveLoop>();
            LstShadeRegionBZZhiChangData = new List<BZZhiChangData>();
            LstNoShadeRegionBZZhiChangData = new List<BZZhiChangData>();
            // A null child list marks a leaf for JudgeIsConstraint and GetLstShadeRegion;
            // ConstructTypeBaseBZData replaces it on the root it returns.
            LstTypesBZData = null;
            IsMerge = false;
            LstNoShadeRegion = new List<Element>();
        }

        /// <summary>
        /// 根据文档恢复视图和构件数据
        /// </summary>
        /// <param name="doc"></param>
        public void ReConstructData(Document doc)
        {
            // Resolves the stored view unique id back to a View; the as-cast leaves m_view null
            // when the element is missing or is not a view. Children are restored recursively
            // before this node's element data, so one call on the root restores the whole tree.
            m_view = doc.GetElement(StrViewGuid) as View;

            if (LstTypesBZData != null && LstTypesBZData.Count != 0)
            {
                foreach (TypesBaseBZ bztype in LstTypesBZData)
                {
                    bztype.ReConstructData(doc);
                }
            }

            if (LstElemData != null && LstElemData.Count != 0)
            {
                foreach (var elemData in LstElemData)
                {
                    // Each element data rebinds its own document references from the same
                    // document.
                    elemData.ReConstructrData(doc);
                }
            }

        }

        /// <summary>
        /// 拷贝构造函数
        /// </summary>
        /// <param name="bz"></param>
        public TypesBaseBZ(TypesBaseBZ bz)
        {
            // The copy keeps only the source's view reference; element data, ZhiChang lists and
            // curve loops start empty, the child list is null, and BZPtLoc, IsConstraint,
            // StrViewGuid, number data and merge data are not copied.
            LstNoShadeRegion = new List<Element>();
            m_dMinWindWalllenth = HYCodeBase.Math.UnitUtility.MMToFeet(400);
            m_view = bz.m_view;
            LstElemData = new List<LinkElemData_BZ>();
            m_shadeRegion = new CurveLoop();
            m_lstNoShadeRegion = new List<CurveLoop>();
            LstShadeRegionBZZhiChangData = new List<BZZhiChangData>();
            LstNoShadeRegionBZZhiChangData = new List<BZZhiChangData>();
            LstTypesBZData = null;
            IsMerge = false;
        }

        /// <summary>
        /// 创建边缘构件基础数据
        /// </summary>
        /// <param name="BZType"></param>
        /// <returns></returns>
        public static TypesBaseBZ ConstructTypeBaseBZData(View view, List<LinkElemData_BZ> lstElemData, EnumBZType bzType)
        {
            // Creates two separate instances of the same subtype from the same view and element
            // list: bz becomes the only child of total_bz, and total_bz is returned as the root
            // container. EUnKnown gives null.
            TypesBaseBZ bz = null;
            TypesBaseBZ total_bz = null;
            switch (bzType)
            {
                case EnumBZType.EBZOneType:
                    bz = new TypeOneBZ(view, lstElemData, 1);
                    total_bz = new TypeOneBZ(view, lstElemData, 1);
                    break;
                case EnumBZType.EBZOther:
                    bz = new TypeOtherBZ(view, lstElemData);
                    total_bz = new TypeOtherBZ(view, lstElemData);
                    break;
                case EnumBZType.EUnKnown:
                    return null;
            }
            // The root's own ZhiChang lists stay empty; ReCalTypesBZ and GetLstShadeRegion take
            // the geometry from this one child.
            List<TypesBaseBZ> lstBZ = new List<TypesBaseBZ>() { bz };
            total_bz.LstTypesBZData = lstBZ;
            return total_bz;
        }

        /// <summary>
        /// 创建边缘构件基础数据
        /// </summary>
        /// <param name="BZType"></param>
        /// <returns></returns>
        public static TypesBaseBZ ConstructTypeBaseBZData(TypesBaseBZ bzData)
        {
            // Starts as a TypeOtherBZ copy and is replaced by a TypeOneBZ copy when the source is
            // a TypeOneBZ or derives from it, so every other source type comes back as
            // TypeOtherBZ. The copy gets an empty child list rather than null; the recursive
            // helpers treat a count of zero like null.
            TypesBaseBZ bz = new TypeOtherBZ(bzData);
            if (bzData is TypeOneBZ)
            {
                bz = new TypeOneBZ(bzData as TypeOneBZ);
            }
            List<TypesBaseBZ> lstTypesBZ = new List<TypesBaseBZ>();
            bz.LstTypesBZData = lstTypesBZ;
            return bz;
        }

        /// <summary>
        /// 计算各种边界值
        /// </summary>
        /// <param name="view"></param>
        /// <param name="paraData"></param>
        public virtual void CalTypesBZ(BZCalParaBaseData paraData)
        {
            // The point and constraint flag come from paraData before the intersection pass; the
            // Cast requires every entry in LstElemData to be a LinkWallData_BZ, or LINQ throws
            // InvalidCastException.
            BZPtLoc = paraData.PtBZ;
            IsConstraint = paraData.IsConstraint;
            //1、计算阴影区域对应的指长数据
            MultiEdgeIntersectRegion.IntersectRange(m_view, LstElemData.Cast<LinkWallData_BZ>().ToList(), paraData.PtBZ);
        }

        /// <summary>
        /// 绘制阴影区域
        /// </summary>
        /// <param name="view"></param>
        /// <param name="filledRegionTypeId"></param>
        /// <returns></returns>
        public virtual Element DrawShadeRegion(ElementId filledRegionTypeId)
        {
            // An empty outline draws nothing. On success the element and its UniqueId are kept;
            // the id string is serialized while the element reference is not. FilledRegion.Create
            // changes the document, so the call must sit inside an open transaction.
            if (m_shadeRegion.IsEmpty())
            {
                return null;
            }
            ShadeRegion = DrawRegion(new List<CurveLoop>() { m_shadeRegion }, filledRegionTypeId);
            if (ShadeRegion == null)
            {
                return null;
            }
            StrShadeRegionUniqueId = ShadeRegion.UniqueId;
            return ShadeRegion;
        }

        /// <summary>
        /// 绘制编号
        /// </summary>
        /// <param name="view"></param>
        /// <param name="filledRegionTypeId"></param>
        /// <returns></returns>
        public Element DrawBZNumber(FamilySymbol fiSymbol, double dOffset)
        {
            // Places the number family instance at the point GetTypesBZLoc picks from this
            // instance's shade outline, so m_shadeRegion must be non-empty, m_view set and
            // bzNumberData assigned. MARK receives BZNum, WIDTH and HEIGHT 180 mm each, and
            // ROTATION zero.
            Element element = this.m_view.Document.Create.NewFamilyInstance(GetTypesBZLoc(this), fiSymbol, m_view);
            element.GetParameter(ParameterUtil.GetParameterByName(element, BasicBuiltinParameterName.MARK)).Set(bzNumberData.BZNum);
            element.GetParameter(ParameterUtil.GetParameterByName(element, BasicBuiltinParameterName.WIDTH)).Set(HYCodeBase.Math.UnitUtility.MMToFeet(180));
            element.GetParameter(ParameterUtil.GetParameterByName(element, BasicBuiltinParameterName.HEIGHT)).Set(HYCodeBase.Math.UnitUtility.MMToFeet(180));
            element.GetParameter(ParameterUtil.GetParameterByName(element, BasicBuiltinParameterName.ROTATION)).Set(0);
            // Moves the tag against the view's up direction by dOffset feet; e.g. UpDirection
            // (0,1,0) and dOffset 0.5 shift it by (0,-0.5,0), below the chosen corner.
            ElementTransformUtils.MoveElement(this.m_view.Document, element.Id, m_view.UpDirection.Negate() * dOffset);
            return element;
        }

        /// <summary>
        /// 绘制非阴影区域
        /// </summary>
        /// <param name="view"></param>
        /// <param name="LstFilledRegionTypeId"></param>
        /// <returns></returns>
        public virtual List<Element> DrawNoShadeRegion(ElementId filledRegionTypeId)
        {
            // Each non-empty loop becomes its own FilledRegion, and loops that DrawRegion rejects
            // are skipped without error. New elements are appended to LstNoShadeRegion without
            // clearing it, and the returned list is that field, so a second call adds a second
            // set.
            foreach (CurveLoop cl in m_lstNoShadeRegion)
            {
                if (cl.IsEmpty())
                {
                    continue;
                }
                Element noShadeRegion = DrawRegion(new List<CurveLoop>() { cl }, filledRegionTypeId);
                if (noShadeRegion != null)
                {
                    LstNoShadeRegion.Add(noShadeRegion);
                }
            }
            return LstNoShadeRegion;
        }

        /// <summary>
        /// 重新计算阴影区域和非阴影区域
        /// </summary>
        public virtual void ReCalTypesBZ()
        {
            //1、获取阴影区域轮廓线
            m_shadeRegion = new CurveLoop();
            // Finds the seed child: the first child, in list order, that has any shaded entry
            // whose relation is not IsInclude. A child whose entries are all IsInclude cannot
            // start the outline. LstTypesBZData must be non-null here.
            TypesBaseBZ smallOffsetBZ = null;
            foreach (TypesBaseBZ typesBaseBZ in LstTypesBZData)
            {
                foreach (BZZhiChangData zhiChangData in typesBaseBZ.LstShadeRegionBZZhiChangData)
                {
                    if (zhiChangData.ZhiChangRelation != EnumZhiChangRelation.IsInclude)
                    {
                        smallOffsetBZ = typesBaseBZ;
                        break;
                    }
                }
                if (smallOffsetBZ != null)
                {
                    break;
                }
            }
            // Orders the seed child's shaded entries with SortZhiChangData; the walk starts from
            // the first one.
            List<BZZhiChangData> lstZhiChangData = MultiEdgeIntersectRegion.SortZhiChangData(m_view, smallOffsetBZ.LstShadeRegionBZZhiChangData);
            // The rotation direction is the entry direction crossed with the reversed view
            // direction; in a plan view with ViewDirection (0,0,1) and VeZhiChang (1,0,0) this
            // gives (1,0,0)×(0,0,-1) = (0,1,0).
            XYZ lastRotateDir = lstZhiChangData[0].VeZhiChang.CrossProduct(m_view.ViewDirection.Negate());
            // Starts with no previous point and with merge search on; the walk appends to
            // m_shadeRegion, which was reset to an empty loop just above.
            CreateShadeRegionByZhiChang(smallOffsetBZ, lstZhiChangData[0], lastRotateDir, null, true);
            //合并非阴影区域
            m_lstNoShadeRegion = new List<CurveLoop>();
            // Every unshaded entry of every child becomes a separate rectangle; entries are merged
            // neither with each other nor with the shaded outline.
            foreach (TypesBaseBZ bz in LstTypesBZData)
            {
                foreach (BZZhiChangData zhiChanData in bz.LstNoShadeRegionBZZhiChangData)
                {
                    m_lstNoShadeRegion.Add(CreateCvLoop(zhiChanData));
                }
            }
        }

        /// <summary>
        /// 根据基础信息创建阴影区域信息
        /// </summary>
        /// <param name="zhiChangData"></param>
        /// <param name="LstZhiChangData"></param>
        /// <param name="paraData"></param>
        /// <param name="strName"></param>
        /// <param name="cl"></param>
        /// <returns></returns>
        protected bool CheckZhiChangData(ref BZZhiChangData zhiChangData, BZCalParaBaseData paraData)
        {
            // Validates and trims one entry in place through ref, against openings in its own wall
            // and against that wall's ends; false means the entry should be dropped. Lengths of 1
            // mm or less are rejected first.
            if (MathUtility.Lessthan_Or_Equal(zhiChangData.LengthZhiChang, UnitUtility.MMToFeet(1)))
            {
                return false;
            }
            // ptCurLine runs from BZPoint along VeZhiChang for the full length, and ptPathEnd is
            // its far end; both use the length before any trimming.
            Line ptCurLine = Line.CreateBound(zhiChangData.BZPoint, zhiChangData.BZPoint + zhiChangData.VeZhiChang * zhiChangData.LengthZhiChang);
            XYZ ptPathEnd = zhiChangData.BZPoint + zhiChangData.VeZhiChang * zhiChangData.LengthZhiChang;

            double dlength = zhiChangData.LengthZhiChang;
            bool bCutByOpening = false;
            // Only openings whose host has the same unique id as the entry's wall are considered;
            // each CurElem is taken as an Opening.
            foreach (LinkOpeningData_BZ item in paraData.LstOpeningData)
            {
                if ((item.CurElem as Opening).Host.UniqueId.Equals(zhiChangData.CurWallData.StrCurElem_Guid))
                {
                    //判断该块是否和开洞口相交
                    Line pathLine = Line.CreateBound(item.PtMin, item.PtMax);
                    // An entry whose start lies on the segment from PtMin to PtMax of such an
                    // opening is rejected outright.
                    if (XYZUtils.GetPtLocAtLine(zhiChangData.BZPoint, pathLine))
                    {
                        return false;
                    }
                    // When the entry's end is inside the opening or its path crosses it, a start
                    // inside the opening rejects the entry; otherwise the length is cut to the
                    // nearer of the projections of PtMin and PtMax along VeZhiChang. E.g. length
                    // 2.0 with projections 1.2 and 1.8 gives 1.2. dlength carries over between
                    // openings, so the smallest cut of all of them wins.
                    if (item.IsPtInElem(ptPathEnd) || item.IsInLine(ptCurLine))
                    {
                        if (item.IsPtInElem(zhiChangData.BZPoint))
                        {
                            return false;
                        }
                        bCutByOpening = true;
                        double dlength1 = XYZUtils.GetProjectDis(zhiChangData.BZPoint, item.PtMin, zhiChangData.VeZhiChang);
                        double dlength2 = XYZUtils.GetProjectDis(zhiChangData.BZPoint, item.PtMax, zhiChangData.VeZhiChang);

                        if (MathUtility.LessThan(dlength1, dlength))
                        {
                            dlength = dlength1;
                        }
                        if (MathUtility.LessThan(dlength2, dlength))
                        {
                            dlength = dlength2;
                        }

                    }
                }

            }
            // A cut that leaves zero length, within 0.001 ft, rejects the entry.
            if (MathUtility.IsEqual(dlength, 0, 0.001))
            {
                return false;
            }
            // An opening cut ends the check: the flag and the trimmed length are written back, and
            // the wall-end clamping and the isChangJinWindWall test below are skipped.
            if (bCutByOpening)
            {
                zhiChangData.IsCutByOpening_WallEnd = true;
                zhiChangData.LengthZhiChang = dlength;
                return true;
            }

            // The entry's wall must be a Wall with a LocationCurve; the clamping below runs only
            // when that curve is a Line.
            Curve cv = ((zhiChangData.CurWallData.CurElem as Wall).Location as LocationCurve).Curve;
            XYZ ptS = cv.GetEndPoint(0);
            XYZ ptE = cv.GetEndPoint(1);
            if (cv is Line)
            {
                Line lineCv = cv as Line;

                // End beyond the wall line: the length becomes the projected distance from BZPoint
                // to the wall end VeZhiChang points toward, ptE when it matches the wall direction
                // and ptS otherwise. E.g. wall (0,0)–(3,0), BZPoint (1,0), direction (1,0) and
                // length 4 end at (5,0), so the length becomes 2. The same flag as for openings is
                // set.
                if (!(XYZUtils.GetPtLocAtLine(ptPathEnd, lineCv, true)))
                {
                    if (zhiChangData.VeZhiChang.IsSameDirection(lineCv.Direction))
                    {
                        zhiChangData.LengthZhiChang = XYZUtils.GetProjectDis(zhiChangData.BZPoint, ptE, lineCv.Direction);
                    }
                    else
                    {
                        zhiChangData.LengthZhiChang = XYZUtils.GetProjectDis(zhiChangData.BZPoint, ptS, lineCv.Direction);
                    }
                    zhiChangData.IsCutByOpening_WallEnd = true;
                }
                // Start beyond the wall line: BZPoint moves to the wall end behind it and the
                // length shrinks by the projected distance moved. This runs after the end clamp,
                // which measured from the original BZPoint.
                if (!(XYZUtils.GetPtLocAtLine(zhiChangData.BZPoint, lineCv, true)))
                {
                    if (zhiChangData.VeZhiChang.IsSameDirection(lineCv.Direction))
                    {
                        double dis = XYZUtils.GetProjectDis(zhiChangData.BZPoint, ptS, zhiChangData.VeZhiChang);
                        zhiChangData.BZPoint = ptS;
                        zhiChangData.LengthZhiChang = zhiChangData.LengthZhiChang - dis;
                    }
                    else
                    {
                        double dis = XYZUtils.GetProjectDis(zhiChangData.BZPoint, ptE, zhiChangData.VeZhiChang);
                        zhiChangData.BZPoint = ptE;
                        zhiChangData.LengthZhiChang = zhiChangData.LengthZhiChang - dis;
                    }
                }
            }

            // The trimmed entry passes only when its length is non-zero and isChangJinWindWall
            // accepts its relation to the wall line.
            if (MathUtility.IsEqual(zhiChangData.LengthZhiChang, 0, 0.001) || !isChangJinWindWall(zhiChangData, cv as Line))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// 根据参数创建循环线
        /// </summary>
        /// <param name="zhiChangData"></param>
        /// <returns></returns>
        protected CurveLoop CreateCvLoop(BZZhiChangData zhiChangData)
        {
            // The width direction is ViewDirection × VeZhiChang, which lies in the view plane and
            // is perpendicular to the entry; e.g. (0,0,1)×(1,0,0) = (0,1,0). BZPoint is projected
            // onto the entry's edges on both sides to get the near corners.
            XYZ veDir = m_view.ViewDirection.CrossProduct(zhiChangData.VeZhiChang);

            XYZ ptDir = MultiEdgeIntersectRegion.GetProject2ZhiChangEdge(zhiChangData, zhiChangData.BZPoint, veDir);
            XYZ ptDir1 = MultiEdgeIntersectRegion.GetProject2ZhiChangEdge(zhiChangData, zhiChangData.BZPoint, veDir.Negate());
            // Shifting both near corners by the entry length gives the far corners; the four lines
            // are appended head to tail, so the loop closes on ptDir. Line.CreateBound throws when
            // two corners coincide, e.g. for zero length or zero width.
            XYZ ptLenDir = ptDir + zhiChangData.VeZhiChang * zhiChangData.LengthZhiChang;
            XYZ ptLenDir1 = ptDir1 + zhiChangData.VeZhiChang * zhiChangData.LengthZhiChang;

            CurveLoop shadeRegion = new CurveLoop();
            shadeRegion.Append(Line.CreateBound(ptDir, ptDir1));
            shadeRegion.Append(Line.CreateBound(ptDir1, ptLenDir1));
            shadeRegion.Append(Line.CreateBound(ptLenDir1, ptLenDir));
            shadeRegion.Append(Line.CreateBound(ptLenDir, ptDir));
            return shadeRegion;
        }

        /// <summary>
        /// 判断是否在约束边缘构件和墙的中心线上
        /// </summary>
        /// <param name="zhiChangData"></param>
        /// <param name="lineCv"></param>
        /// <returns></returns>
        private bool isChangJinWindWall(BZZhiChangData zhiChangData, Line lineCv)
        {
            XYZ ptEnd = zhiChangData.BZPoint + zhiChangData.VeZhiChang * zhiChangData.LengthZhiChang;
            // Builds the entry's segment and classifies it against the wall line with GetLinesLoc;
            // only the codes -1, -2 and -3 pass, and every other code fails the entry.
            int i = (Line.CreateBound(zhiChangData.BZPoint, ptEnd)).GetLinesLoc(lineCv);
            switch (i)
            {
                case -3:
                case -2:
                case -1:
                    {
                        return true;
                    }
                default:
                    return false;
            }
        }

        /// <summary>
        /// Recursive outline walk: each call takes the current entry, finds the next one, computes
        /// the corner between them, appends segments to m_shadeRegion and recurses with the
        /// rotation reversed and the last point carried in ptLast. It stops when no corner can be
        /// built, when the walk gets back to m_PtBZ, or when nCount reaches 20; m_PtBZ keeps the
        /// first point and is what closes the loop.
        /// </summary>
        private void CreateShadeRegionByZhiChang(TypesBaseBZ typesBZData, BZZhiChangData zhiChangData, XYZ veZhiChangRotate, XYZ ptLast = null, bool bFindMerge = true, int nCount = 1)
        {
            //1、计算两条指长之间交线的交点	
            TypesBaseBZ nextBZ = null;
            BZZhiChangData nextZhiChangData = null;
            // True means the next entry is a merge partner: no segment is added for this step, the
            // rotation direction is kept, and the recursive call turns merge search off so the
            // walk does not jump straight back to the partner.
            bool bIsFindMerge = GetMinstDisZhiChangData(zhiChangData, typesBZData, bFindMerge, veZhiChangRotate, ref nextBZ, ref nextZhiChangData);
            // The default rotation for the next step is its direction crossed with the view
            // direction, negated at the recursive call; e.g. next direction (0,1,0) in plan gives
            // (1,0,0), and the next call turns toward (-1,0,0).
            XYZ lastRotateDir = nextZhiChangData.VeZhiChang.CrossProduct(m_view.ViewDirection);
            if (bIsFindMerge)
            {
                lastRotateDir = veZhiChangRotate;
            }
            else
            {
                XYZ ptNext = MultiEdgeIntersectRegion.GetIntersectPt(zhiChangData, veZhiChangRotate,
                    nextZhiChangData, lastRotateDir);//此时获取的交点是在阴影构件的最内侧的
                #region 特殊处理
                //此时最内侧位置为null的的情况下需要判断是不是平行线 或者是不是构件端部的关系
                bool bIsOpeningCutResult = false;
                // No corner from the edge intersection: if projecting BZPoint onto both entries'
                // edges gives the same point, the entries are parallel and that point is the
                // corner; otherwise GetPtOfBetweenWall looks for a shared edge line, and if none
                // is found the walk ends here with the outline still open.
                if (ptNext == null)
                {
                    XYZ ptProjectCurve = MultiEdgeIntersectRegion.GetProject2ZhiChangEdge(zhiChangData, zhiChangData.BZPoint,
                        veZhiChangRotate);
                    XYZ ptProject = MultiEdgeIntersectRegion.GetProject2ZhiChangEdge(nextZhiChangData, zhiChangData.BZPoint,
                        veZhiChangRotate);
                    //是两个指长数据为平行关系
                    if (ptProjectCurve != null && ptProject != null && ptProjectCurve.IsEqual(ptProject))
                    {
                        ptNext = ptProjectCurve;
                    }
                    else
                    {
                        XYZ ptStart = null;
                        //不是平行关系表示为 端部关系
                        GetPtOfBetweenWall(zhiChangData, nextZhiChangData, veZhiChangRotate, out ptStart, out ptNext);
                        if (ptStart == null || ptNext == null)
                        {
                            return;
                        }
                        //增加特殊处理 针对开洞口最后截断的数据进行重新构造阴影区域
                        ptStart = ptStart.GetProjectPt2View(m_view);
                        ptNext = ptNext.GetProjectPt2View(m_view);
                        // With a previous point, the gap from ptLast to the shared edge's start is
                        // bridged here, and bIsOpeningCutResult stops the same bridge being added
                        // again below.
                        if (ptLast != null)
                        {
                            bIsOpeningCutResult = true;
                            AddLineToRegion(ref m_shadeRegion, ptLast, ptStart);
                        }
                        // Reaching the recorded first point closes the outline, so the walk stops.
                        if (this.m_PtBZ != null && ptStart != null && m_PtBZ.IsEqual(ptStart))
                        {
                            return;
                        }
                        // The first point ever reached is recorded as the closing target.
                        if (this.m_PtBZ == null)
                        {
                            this.m_PtBZ = ptStart;
                        }
                        AddLineToRegion(ref m_shadeRegion, ptStart, ptNext);

                    }

                }
                ptNext = ptNext.GetProjectPt2View(m_view);
                // On the plain path the first corner becomes the closing target.
                if (this.m_PtBZ == null)
                {
                    this.m_PtBZ = ptNext;
                }

                //增加特殊处理 针对开洞口最后截断的数据进行重新构造阴影区域
                if (!bIsOpeningCutResult && ptLast != null && !ptLast.IsEqual(ptNext))
                {
                    AddLineToRegion(ref m_shadeRegion, ptLast, ptNext);
                }
                // Returning to the first corner after at least one step closes the outline; ptLast
                // is null only on the first call, so the walk cannot stop before it has started.
                if (ptLast != null && ptNext.IsEqual(this.m_PtBZ))
                {
                    return;
                }
                #endregion 特殊处理

                //指长数据绘制
                if (nextZhiChangData.ZhiChangRelation == EnumZhiChangRelation.Intersect ||
                    nextZhiChangData.ZhiChangRelation == EnumZhiChangRelation.IsInclude_Intersect)
                {
                    //最后一个点即上一个为阴影过渡区域点
                    ptLast = ptNext;
                }
                else if (IsConstraintBZ(nextBZ, nextZhiChangData))
                {
                    // Entries related as Intersect or IsInclude_Intersect just pass the corner on
                    // as ptLast. When IsConstraintBZ holds, the outline caps the next entry along
                    // an edge of the other wall's entry in nextBZ: that edge, on the side facing
                    // the next entry's direction, is intersected with the next entry's two side
                    // edges, giving ptSide and ptOppositeSide at the view origin's height.
                    BZZhiChangData otherZhiChangData = GetZhiChangDataByWallData(nextBZ, nextZhiChangData);
                    XYZ veOpposite = GetOppositeZhiChangDir(otherZhiChangData, nextZhiChangData.VeZhiChang);
                    Line lineOther = otherZhiChangData.ProjectLine(veOpposite, true);
                    Line lineSide = nextZhiChangData.ProjectLine(lastRotateDir, true);
                    Line lineOppositeSide = nextZhiChangData.ProjectLine(lastRotateDir.Negate(), true);
                    IntersectionResultArray resultSide = null;
                    lineOther.Intersect(lineSide, out resultSide);
                    XYZ ptSide = XYZUtils.SetPointZValue(resultSide.get_Item(0).XYZPoint, m_view.Origin.Z);
                    IntersectionResultArray resultOppositeSide = null;
                    lineOther.Intersect(lineOppositeSide, out resultOppositeSide);
                    XYZ ptOppositeSide = XYZUtils.SetPointZValue(resultOppositeSide.get_Item(0).XYZPoint, m_view.Origin.Z);
                    // The outline goes corner → ptSide → ptOppositeSide, and the walk continues
                    // from the opposite side.
                    AddLineToRegion(ref m_shadeRegion, ptNext, ptSide);
                    AddLineToRegion(ref m_shadeRegion, ptSide, ptOppositeSide);
                    ptLast = ptOppositeSide;
                }
                else
                {
                    // Plain case: the far end of the next entry, nextBZ.BZPtLoc plus its direction
                    // times its length, is projected onto both side edges, and the outline goes
                    // corner → one side → other side. E.g. BZPtLoc (0,0,0), direction (1,0,0) and
                    // length 2 put that end at (2,0,0). veDir holds a point here.
                    XYZ ptProject = nextBZ.BZPtLoc + nextZhiChangData.VeZhiChang * nextZhiChangData.LengthZhiChang;
                    ptProject = ptProject.GetProjectPt2View(m_view);
                    XYZ veDir = MultiEdgeIntersectRegion.GetProject2ZhiChangEdge(nextZhiChangData, ptProject, lastRotateDir);
                    XYZ ptOpposite = MultiEdgeIntersectRegion.GetProject2ZhiChangEdge(nextZhiChangData, ptProject, lastRotateDir.Negate());
                    veDir = veDir.GetProjectPt2View(m_view);
                    ptOpposite = ptOpposite.GetProjectPt2View(m_view);

                    AddLineToRegion(ref m_shadeRegion, ptNext, veDir);
                    AddLineToRegion(ref m_shadeRegion, veDir, ptOpposite);
                    ptLast = ptOpposite;
                    // The walk continues within the current child rather than nextBZ.
                    nextBZ = typesBZData;
                }
            }
            // With nCount starting at 1, at most 20 calls run, so an outline that never meets
            // m_PtBZ is left open and DrawRegion refuses it later.
            if (nCount == 20)
            {
                return;
            }
            // nCount += 1 passes the incremented count on; the reversed rotation keeps each turn
            // on the same side of the walk, and merge search is on only when this step made no
            // merge jump.
            CreateShadeRegionByZhiChang(nextBZ, nextZhiChangData, lastRotateDir.Negate(), ptLast, !bIsFindMerge, nCount += 1);
        }

        /// <summary>
        /// 获取相反指长方向
        /// </summary>
        /// <param name="typesBZ"></param>
        /// <param name="nextZhiChangData"></param>
        /// <returns></returns>
        private XYZ GetOppositeZhiChangDir(BZZhiChangData nextZhiChangData, XYZ veZhiChangRotate)
        {
            // Picks whichever of the entry's perpendicular, direction × view direction, or its
            // negation lies within 90 degrees of the given vector. E.g. perpendicular (1,0,0)
            // against (-1,0.2,0) makes an angle above 90 degrees, so (-1,0,0) is returned. At its
            // one call the given vector is the next entry's direction.
            XYZ veZhiChangDir = nextZhiChangData.VeZhiChang.CrossProduct(this.m_view.ViewDirection);
            if (MathUtility.Lessthan_Or_Equal(veZhiChangDir.AngleTo(veZhiChangRotate), Math.PI / 2))
            {
                return veZhiChangDir;
            }
            else
            {
                return veZhiChangDir.Negate();
            }
        }

        /// <summary>
        /// 获取相同构件指长数据
        /// </summary>
        /// <param name="typesBZData"></param>
        /// <param name="zhiChangData"></param>
        /// <returns></returns>
        private BZZhiChangData GetZhiChangDataByWallData(TypesBaseBZ typesBZData, BZZhiChangData zhiChangData)
        {
            // Returns the first shaded entry of typesBZData whose wall differs, by unique id, from
            // the given entry's wall; with more than two walls, list order decides, and null comes
            // back when every entry shares the wall.
            foreach (BZZhiChangData tempZhiChangData in typesBZData.LstShadeRegionBZZhiChangData)
            {
                if (!tempZhiChangData.CurWallData.StrCurElem_Guid.Equals(zhiChangData.CurWallData.StrCurElem_Guid))
                {
                    return tempZhiChangData;
                }
            }
            return null;
        }

        /// <summary>
        /// 判断是不是约束边缘构件
        /// </summary>
        /// <param name="typesBZData"></param>
        /// <param name="zhiChangData"></param>
        /// <returns></returns>
        private bool IsConstraintBZ(TypesBaseBZ typesBZData, BZZhiChangData zhiChangData)
        {
            // True only when all of these hold: the child's IsConstraint is false, the entry is
            // not Along_Intersect, the child has exactly two element data, the entry's wall has no
            // end at the child's point, and the other wall's direction is more than 5 degrees off
            // perpendicular to the entry. E.g. 60 degrees gives true and 88 degrees gives false.
            if (typesBZData.IsConstraint)
            {
                return false;
            }
            if (zhiChangData.ZhiChangRelation == EnumZhiChangRelation.Along_Intersect)
            {
                return false;
            }
            if (typesBZData.LstElemData.Count != 2)
            {
                return false;
            }
            //判断起点是否为连接点
            if (IsEndPtInBZ(zhiChangData.CurWallData, typesBZData.BZPtLoc))
            {
                return false;
            }

            double dAngleTemp = 5 * Math.PI / 180;
            foreach (LinkElemData_BZ elemData in typesBZData.LstElemData)
            {
                if (elemData is LinkWallData_BZ && !elemData.StrCurElem_Guid.Equals(zhiChangData.CurWallData.StrCurElem_Guid))
                {
                    double dAngle = ((elemData as LinkWallData_BZ).WallPath as Line).Direction.AngleTo(zhiChangData.VeZhiChang);
                    if (!MathUtility.IsEqual(dAngle, Math.PI / 2, dAngleTemp)
                   && !MathUtility.IsEqual(dAngle, Math.PI / 2 * 3, dAngleTemp))
                    {
                        return true;
                    }
                }
            }
            return false;
        }


        /// <summary>
        /// 获取边缘构件相交的一段线
        /// </summary>
        /// <param name="zhiChangData"></param>
        /// <param name="nextZhiChangData"></param>
        /// <param name="veZhiChangRotate"></param>
        /// <param name="ptStartRe"></param>
        /// <param name="ptEndRe"></param>
        private void GetPtOfBetweenWall(BZZhiChangData zhiChangData, BZZhiChangData nextZhiChangData,
            XYZ veZhiChangRotate, out XYZ ptStartRe, out XYZ ptEndRe)
        {
            // The outputs stay null unless a shared edge is found; any exception on the way is
            // caught below and also leaves them null.
            ptStartRe = null;
            ptEndRe = null;
            try
            {
                List<Curve> lstCurveOne = zhiChangData.GetZhiChangRangeCvs();
                List<Curve> lstCurveTwo = nextZhiChangData.GetZhiChangRangeCvs();
                if (lstCurveOne == null || lstCurveTwo == null)
                {
                    return;
                }
                // Collinear pieces of each range outline are merged, so that whole edges are
                // compared.
                CurveUtils.MergeLstCv(ref lstCurveOne);
                CurveUtils.MergeLstCv(ref lstCurveTwo);
                Line lineOne = null;
                Line lineTwo = null;
                foreach (Curve curve in lstCurveOne)
                {
                    Line cvLine = curve as Line;
                    if (cvLine == null)
                    {
                        continue;
                    }
                    // Looks for a line of the current entry parallel to the rotation direction and
                    // a parallel line of the next entry on the same infinite line (tolerance
                    // 0.0001) that is not classified SAMEOF; the first such pair is used.
                    if (cvLine.Direction.IsParallel(veZhiChangRotate))//确保两个构件平行的情况下进行处理
                    {
                        foreach (Curve nextCurve in lstCurveTwo)
                        {
                            Line nextCvLine = nextCurve as Line;//在指长方向上的墙体
                            if (cvLine.Direction.IsParallel(nextCvLine.Direction))
                            {
                                //判断是否有相同的边
                                if (XYZUtils.IsSameLine(cvLine.GetEndPoint(0), cvLine.GetEndPoint(1),
                                    nextCvLine.GetEndPoint(0), 0.0001)
                                    && XYZUtils.GetLinesLoc(nextCvLine, cvLine) != (int)LinesLocEnum.SAMEOF)
                                {
                                    lineOne = nextCvLine;
                                    lineTwo = cvLine;
                                    break;
                                }
                            }
                        }
                        if (lineOne != null && lineTwo != null)
                        {
                            break;
                        }
                    }
                }

                if (lineOne == null || lineTwo == null)
                {
                    return;
                }
                List<XYZ> lstPt = new List<XYZ>();
                lstPt.Add(lineOne.GetEndPoint(0));
                lstPt.Add(lineOne.GetEndPoint(1));
                lstPt.Add(lineTwo.GetEndPoint(0));
                lstPt.Add(lineTwo.GetEndPoint(1));
                // The four endpoints are sorted along the reversed rotation; ptEnd becomes the
                // first later point that differs from ptStart, so coincident endpoints at the
                // junction do not yield a zero-length result.
                lstPt = lstPt.SortPointsWithVector(veZhiChangRotate.Negate());
                XYZ ptStart = lstPt[0];
                XYZ ptEnd = lstPt[1];
                for (int i = 2; i < lstPt.Count; i++)
                {
                    if (ptStart.IsEqual(ptEnd))
                    {
                        ptEnd = lstPt[i];
                    }
                }
                // The returned segment starts at ptStart when that point is an end of the current
                // entry's line, and is reversed otherwise.
                if (ptStart.IsEqual(lineTwo.GetEndPoint(0)) || ptStart.IsEqual(lineTwo.GetEndPoint(1)))
                {
                    ptStartRe = ptStart;
                    ptEndRe = ptEnd;
                }
                else
                {
                    ptStartRe = ptEnd;
                    ptEndRe = ptStart;
                }
                return;
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// 增加线段到轮廓
        /// </summary>
        /// <param name="cl"></param>
        /// <param name="ptS"></param>
        /// <param name="ptE"></param>
        protected void AddLineToRegion(ref CurveLoop cl, XYZ ptS, XYZ ptE)
        {
            // Appends a line from ptS to ptE and silently drops it when CreateBound rejects the
            // points, when it is shorter than 0.8 mm (about 0.0026 ft), or when CurveLoop.Append
            // throws, as it does for a line that does not start where the loop's last curve ends.
            // A dropped segment leaves a gap, and the outline then fails the open-loop check in
            // DrawRegion.
            try
            {
                //1、生成非阴影区域轮廓线			
                Line line = null;
                try
                {
                    line = Line.CreateBound(ptS, ptE);
                }
                catch (Exception)
                {
                    return;
                }
                if (line == null)
                {
                    return;
                }
                double tol = HYCodeBase.Math.UnitUtility.MMToFeet(0.8);
                if (MathUtility.LessThan(ptS.DistanceTo(ptE), tol))
                {
                    return;
                }
                cl.Append(line);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// 获取下一个指长信息
        /// </summary>
        /// <param name="zhiChangData"></param>
        /// <param name="bz"></param>
        /// <param name="bFindMerge"></param>
        /// <param name="veZhiChangRotate"></param>
        /// <param name="newBZ"></param>
        /// <param name="nextZhiChangData"></param>
        /// <returns></returns>
        protected bool GetMinstDisZhiChangData(BZZhiChangData zhiChangData, TypesBaseBZ bz, bool bFindMerge, XYZ veZhiChangRotate,
            ref TypesBaseBZ newBZ, ref BZZhiChangData nextZhiChangData)
        {

            //2、优先找合并构件的指长区域
            if (bFindMerge && zhiChangData.ZhiChangRelation != EnumZhiChangRelation.Alone)
            {
                // With merge search on and an entry that is not Alone, every child of this
                // instance, not just bz, is scanned in order; the first child holding an entry
                // equal to zhiChangData.MergeData is returned with that entry and true.
                foreach (TypesBaseBZ mergeBz in LstTypesBZData)
                {
                    bool bHasMergeData = false;
                    foreach (var zhichangDatatemp in mergeBz.LstShadeRegionBZZhiChangData)
                    {
                        if (zhichangDatatemp.Equals(zhiChangData.MergeData))
                        {
                            bHasMergeData = true;
                            nextZhiChangData = zhichangDatatemp;
                            newBZ = mergeBz;
                            return true;
                        }
                    }
                    if (bHasMergeData && !bz.Equals(mergeBz))
                    {
                        //是否有一个指长数据和合并右墙体相交
                        foreach (BZZhiChangData zhiChangItem in mergeBz.LstShadeRegionBZZhiChangData)
                        {
                            //不是合并指长数据-----去掉单一匹配的指长数据
                            if (zhiChangItem.ZhiChangRelation != EnumZhiChangRelation.Alone)
                            {
                                bool bIsWindWall = true;
                                //此边缘构件和下一次的指长数据 被同一墙相交
                                if (zhiChangItem.CurWallData.StrCurElem_Guid.Equals(zhiChangData.CurWallData.StrCurElem_Guid))
                                {
                                    if (!zhiChangItem.HasOneShadeRegionInTwoZhiChangData(zhiChangData, mergeBz.LstShadeRegionBZZhiChangData
                                        , ref bIsWindWall) && !zhiChangItem.HasOneShadeRegionInTwoZhiChangData(zhiChangData,
                                        bz.LstShadeRegionBZZhiChangData, ref bIsWindWall))
                                    {
                                        nextZhiChangData = zhiChangItem;
                                        newBZ = mergeBz;
                                        return true;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            // Otherwise the next entry comes from bz's own shaded list through GetNextZhiChangData
            // in the rotation direction, bz stays the current child, and false tells the walk that
            // no merge jump happened.
            nextZhiChangData = MultiEdgeIntersectRegion.GetNextZhiChangData(m_view, bz.LstShadeRegionBZZhiChangData,
                zhiChangData, veZhiChangRotate);

            newBZ = bz;
            return false;
        }



        /// <summary>
        /// Two column types are equal when the first LinkColumnData_BZ in each element list has the
        /// same unique id, and a column type never equals a non-column type. Any other pair is
        /// compared by BZPtLoc within IsEqual's tolerance, so two distinct children at the same
        /// point are equal.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (this is TypeColumnBZ)
            {
                if (obj is TypeColumnBZ)
                {
                    LinkColumnData_BZ columnData =
                      (from m in LstElemData
                       where m is LinkColumnData_BZ
                       select m as LinkColumnData_BZ).FirstOrNull();

                    LinkColumnData_BZ objColumnData =
                    (from m in (obj as TypeColumnBZ).LstElemData
                     where m is LinkColumnData_BZ
                     select m as LinkColumnData_BZ).FirstOrNull();
                    return columnData.StrCurElem_Guid.Equals(objColumnData.StrCurElem_Guid);
                }
                return false;
            }
            else if (obj is TypeColumnBZ)
            {
                return false;
            }
            return this.BZPtLoc.IsEqual((obj as TypesBaseBZ).BZPtLoc);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        /// <summary>
        ///  计算阴影区域长度值
        /// </summary>
        /// <param name="paraData"></param>
        /// <param name="wallData"></param>
        public double GetBZShadeRegionLength(BZCalParaBaseData paraData, LinkWallData_BZ wallData, bool bOneType = true)
        {
            // For a constraint BZ the length is half the module-rounded Lc, raised to at least the
            // wall thickness and then to at least 400 mm; otherwise it is the thickness, raised to
            // 400 mm. E.g. CalLength 4000 mm, Nfw not 1, ZhouYaBi 0.3 and a ShadeRegionMergeDis of
            // 50 give Lc 600, half 300; a 200 mm thickness keeps 300, and the 400 mm floor returns
            // 400 mm.
            double dHw = wallData.CalLength;
            //墙厚
            double dThick = wallData.Thick;

            if (paraData.IsConstraint)
            {
                double dReMainLength = CalModuleLcLengthByContranint(paraData, dHw, bOneType) / 2.0;
                if (MathUtility.LessThan(dReMainLength, dThick))
                {
                    dReMainLength = dThick;
                }

                if (MathUtility.LessThan(dReMainLength, m_dMinWindWalllenth))
                {
                    dReMainLength = m_dMinWindWalllenth;
                }

                return dReMainLength;
            }

            else
            {
                // E.g. a thickness of 300 mm returns 400 mm, while 500 mm returns 500 mm.
                if (MathUtility.LessThan(dThick, m_dMinWindWalllenth))
                {
                    return m_dMinWindWalllenth;
                }
                return dThick;
            }
        }
        /// <summary>
        ///  计算非阴影区域长度值(v3废弃)
        /// </summary>
        /// <param name="paraData"></param>
        /// <param name="wallData"></param>
        public double GetBZNoShadeRegionLength(BZCalParaBaseData paraData, LinkWallData_BZ wallData, bool bOneType = true)
        {
            // Same clamping as above but with the full, not halved, Lc, so the 4000 mm example
            // gives 600 mm. A non-constraint BZ gets -1, so callers must treat a negative value as
            // no length.
            double dHw = wallData.CalLength;
            //墙厚
            double dThick = wallData.Thick;

            if (paraData.IsConstraint)
            {
                double dReMainLength = CalModuleLcLengthByContranint(paraData, dHw, bOneType);
                if (MathUtility.LessThan(dReMainLength, dThick))
                {
                    dReMainLength = dThick;
                }

                if (MathUtility.LessThan(dReMainLength, m_dMinWindWalllenth))
                {
                    dReMainLength = m_dMinWindWalllenth;
                }

                return dReMainLength;
            }
            return -1;
        }


        /// <summary>
        /// 墙暗柱和墙相交, 暗柱娃的厚度是墙厚，利用墙厚墙厚计算
        /// </summary>
        /// <param name="paraData"></param>
        /// <param name="wallData"></param>
        public double GetBZShadeRegionLengthByNeWindWall(BZCalParaBaseData paraData, LinkWallData_BZ wallData
            , XYZ veWallData, LinkWallData_BZ intersectWallData)
        {
            // No BZ point gives 0. The angle is taken between the intersecting wall's direction
            // toward the point and the current ZhiChang direction; 0 or π also gives 0, since the
            // sine and tangent terms below would divide by zero.
            if (paraData.PtBZ == null)
            {
                return 0;
            }
            double dAngle = MultiEdgeIntersectRegion.GetVeWallToNePt(intersectWallData, paraData.PtBZ).AngleTo(veWallData);
            if (MathUtility.IsEqual(dAngle, 0) || MathUtility.IsEqual(dAngle, Math.PI))
            {
                return 0;
            }

            // Five candidates are compared: the wall thickness and 400 mm, each less the two
            // overlap terms; half the Lc less the intersecting wall's overlap; and the overlap
            // terms plus the thickness or plus 300 mm. At 90 degrees, where the tangent term is
            // practically zero, with both walls 200 mm and Lc 600 mm they are 100, 300, 200, 300
            // and 400, so 400 mm is chosen.
            double dLenType_5 = wallData.Thick - intersectWallData.Thick / (2 * Math.Sin(dAngle))
                - wallData.Thick / (2 * Math.Tan(dAngle));

            double dLenType_4 = HYCodeBase.Math.UnitUtility.MMToFeet(400) - intersectWallData.Thick / (2 * Math.Sin(dAngle))
                - wallData.Thick / (2 * Math.Tan(dAngle));
            //因为剪力墙的指长数据需要区分Type1和Type2区分
            double dLcLen = CalModuleLcLengthByContranint(paraData, wallData.CalLength, true) / 2 - intersectWallData.Thick / (2 * Math.Sin(dAngle));

            double dLen1 = wallData.Thick / (2 * Math.Tan(dAngle))
               + intersectWallData.Thick / (2 * Math.Sin(dAngle)) + wallData.Thick;

            double dLen2 = wallData.Thick / (2 * Math.Tan(dAngle))
                + intersectWallData.Thick / (2 * Math.Sin(dAngle)) + HYCodeBase.Math.UnitUtility.MMToFeet(300);
            double dResult = new double[] { dLenType_5, dLenType_4, dLcLen, dLen1, dLen2 }.Max();
            //交点的连线位置
            XYZ ptCross = GetWallCrossPt(wallData, veWallData, intersectWallData);
            if (ptCross == null)
            {
                return 0;
            }
            double dValue = XYZUtils.GetProjectDis(ptCross, paraData.PtBZ, veWallData);
            if (MathUtility.LessThan(dResult, dValue))
            {
                dResult = dValue;
            }
            
            return dResult;
        }

        private XYZ GetWallCrossPt(LinkWallData_BZ curWallData, XYZ curWallVeZhiChang, LinkWallData_BZ intersectWallData)
        {
            // Offsets both wall paths by half their thickness to each side in plan (BasisZ ×
            // direction), moving the second path to the first one's height, and intersects the
            // four face pairs as bounded lines. The hits are sorted along curWallVeZhiChang and
            // the last one is returned; null when the faces do not meet within their extents.
            Line lineOne = ((curWallData.WallPath) as Line);
            XYZ dirOne = lineOne.Direction;
            XYZ dir1 = XYZ.BasisZ.CrossProduct(dirOne);
            Line line1 = (CommonMethod.CurveUtils.OffsetCurve.TransformCv(lineOne, curWallData.Thick / 2, dir1)) as Line;
            Line line2 = (CommonMethod.CurveUtils.OffsetCurve.TransformCv(lineOne, curWallData.Thick / 2, dir1.Negate())) as Line;
            List<Line> lstLineOne = new List<Line>();
            lstLineOne.Add(line1);
            lstLineOne.Add(line2);

            Line lineTwo = (intersectWallData.WallPath as Line).SetCvZ(curWallData.WallPathPtS.Z) as Line;
            XYZ dirTwo = lineTwo.Direction;
            XYZ dir2 = XYZ.BasisZ.CrossProduct(dirTwo);
            Line line3 = (CommonMethod.CurveUtils.OffsetCurve.TransformCv(lineTwo, intersectWallData.Thick / 2, dir2)) as Line;
            Line line4 = (CommonMethod.CurveUtils.OffsetCurve.TransformCv(lineTwo, intersectWallData.Thick / 2, dir2.Negate())) as Line;
            List<Line> lstLineTwo = new List<Line>() { line3, line4 };
            List<XYZ> lstCrossPt = new List<XYZ>();
            foreach (Line item in lstLineOne)
            {
                foreach (Line item1 in lstLineTwo)
                {
                    IntersectionResultArray resultArray = null;
                    item.Intersect(item1, out resultArray);
                    if (resultArray != null && resultArray.Size != 0)
                    {
                        foreach (IntersectionResult reuslt in resultArray)
                        {
                            lstCrossPt.Add(reuslt.XYZPoint);
                        }
                    }
                }
            }
            if (lstCrossPt == null || lstCrossPt.Count == 0)
            {
                return null;
            }
            lstCrossPt = lstCrossPt.SortPointsWithVector(curWallVeZhiChang);
            return lstCrossPt[lstCrossPt.Count - 1];
        }

        /// <summary>
        /// 绘制阴影区域
        /// </summary>
        /// <param name="view"></param>
        /// <param name="LstFilledRegionTypeId"></param>
        /// <returns></returns>
        protected Element DrawRegion(List<CurveLoop> lstCl, ElementId filledRegionTypeId)
        {
            // All loops go into one FilledRegion; null is returned when the list is null or empty,
            // when any loop is null, empty or open, or when Revit throws during creation.
            try
            {
                if (lstCl == null || lstCl.Count == 0)
                {
                    return null;
                }

                foreach (CurveLoop cl in lstCl)
                {
                    //闭合没有轮廓线
                    if (cl == null || cl.IsEmpty() || cl.IsOpen())
                    {
                        return null;
                    }
                }

                if (!lstCl.IsEmpty())
                {
                    return FilledRegion.Create(m_view.Document, filledRegionTypeId, m_view.Id, (IList<CurveLoop>)lstCl);
                }
                return null;
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// 边缘构件偏移点
        /// </summary>
        /// <param name="bz"></param>
        /// <returns></returns>
        public XYZ GetTypesBZLoc(TypesBaseBZ bz)
        {
            //1、找到所有最顶点
            List<XYZ> lstpt = new List<XYZ>();
            // Uses this instance's shade outline, not the bz argument, and needs it non-empty,
            // since the first point is read directly. Endpoints are de-duplicated with
            // XYZComparer; then the point with the largest X wins, and ties in X go to the smaller
            // Y, e.g. (0,0), (2,1) and (2,-1) give (2,-1).
            foreach (Curve cv in m_shadeRegion)
            {
                lstpt.Add(cv.GetEndPoint(0));
                lstpt.Add(cv.GetEndPoint(1));
            }
            XYZComparer rxComparer = new XYZComparer();
            lstpt = lstpt.Distinct(rxComparer).ToList();
            XYZ ptLocation = lstpt[0];
            for (int i = 1; i < lstpt.Count; i++)
            {
                if (!MathUtility.LessThan(lstpt[i].X, ptLocation.X)
                    && (!MathUtility.IsEqual(lstpt[i].X, ptLocation.X) || !MathUtility.LessThan(ptLocation.Y, lstpt[i].Y)))
                {
                    ptLocation = lstpt[i];
                }
            }
            return ptLocation;
        }

        /// <summary>
        /// 计算长度简单修正处理（偏开角度要计算新增量）
        /// </summary>
        /// <param name="paraData"></param>
        /// <param name="wallData"></param>
        /// <param name="veWallPath">当前边缘构件cl指长方向</param>
        /// <returns></returns>
        protected double GetBZNoShadeRegionLength(BZCalParaBaseData paraData, LinkWallData_BZ wallData, XYZ veWallData, bool bOneType, List<LinkElemData_BZ> lstWallData = null)
        {
            // Falls back to LstElemData, and the foreach casts every entry to LinkWallData_BZ.
            // Each other wall contributes Lc less its overlap term thickness/(2·sin angle), with
            // the smaller coefficient when JudgeWindWall returns true; walls within 20 degrees of
            // parallel contribute the plain GetBZShadeRegionLength instead. E.g. Lc 600 mm and a
            // 200 mm wall at 30 degrees give 600 − 200 = 400 mm.
            List<double> lstShadeRegion = new List<double>();
            List<double> lstNoShadeRegion = new List<double>();
            if (lstWallData == null)
            {
                lstWallData = LstElemData;
            }
            double dAngleTemp = 20 * Math.PI / 180;
            foreach (LinkWallData_BZ intersectWallData in lstWallData)
            {
                if (!intersectWallData.StrCurElem_Guid.Equals(wallData.StrCurElem_Guid))
                {
                    bool bDesAtWallEnd = false;
                    bool bWindWall = JudgeWindWall(wallData, intersectWallData, ref bDesAtWallEnd);
                    double dLength = CalModuleLcLengthByContranint(paraData, wallData.CalLength, !bWindWall);
                    double dAngle = (intersectWallData.WallPath as Line).Direction.AngleTo(veWallData);
                    if (MathUtility.IsEqual(dAngle, 0, dAngleTemp) || MathUtility.IsEqual(dAngle, Math.PI, dAngleTemp))
                    {
                        //与T墙平行的当前墙
                        lstNoShadeRegion.Add(GetBZShadeRegionLength(paraData, wallData));
                        continue;
                    }
                    double dResultLength = dLength - intersectWallData.Thick / (2 * Math.Sin(dAngle));
                    lstNoShadeRegion.Add(dResultLength);
                }
            }
            double dMaxValue = 0;
            if (lstShadeRegion != null && lstShadeRegion.Count != 0)
            {
                dMaxValue = lstShadeRegion.Max();
            }
            else
            {
                // The result is the largest per-wall value; LINQ Max throws
                // InvalidOperationException when no other wall was listed.
                dMaxValue = lstNoShadeRegion.Max();
            }
            return dMaxValue;
        }

        /// <summary>
        /// 计算简单长度修正(偏移值要考虑不同的墙角的夹角）
        /// </summary>
        /// <param name="paraData"></param>
        /// <param name="wallData"></param>
        /// <param name="veWallData"></param>
        public double GetBZShadeRegionLength(BZCalParaBaseData paraData, LinkWallData_BZ wallData, XYZ veWallData, List<LinkElemData_BZ> lstIntersectWallData = null)
        {
            // Defaults to LstElemData. The constraint formula is also used for a non-constraint BZ
            // when more than two elements meet, the BZ point is not an end of every wall, and
            // another wall meets the ZhiChang direction at an angle other than 0, 90 or 180
            // degrees.
            if (lstIntersectWallData == null)
            {
                lstIntersectWallData = LstElemData;
            }

            //暗柱之间的墙 统一采用约束边缘构件进行选择
            bool bIsConstraint = paraData.IsConstraint;
            if (lstIntersectWallData.Count > 2 && !this.IsEndIntersectBZ(paraData) && has60OrEightAngle(wallData, veWallData, lstIntersectWallData))
            {
                bIsConstraint = true;
            }

            if (bIsConstraint)
            {
                //满足6章的判断条件 采用约束边缘构件的计算方式
                return GetBZShadeRegionLength_Constraint(paraData, wallData, veWallData, lstIntersectWallData);
            }
            //不满足6章的判断条件 仍采用原来的算法
            return GetBZShadeRegionLength_NeConstraint(paraData, wallData, veWallData, lstIntersectWallData);
        }

        /// <summary>
        /// 是否存在60or90墙角连接的构件(不包含当前墙体)
        /// </summary>
        /// <param name="curWallData"></param>
        /// <param name="veWallPath"></param>
        /// <param name="lstWallData"></param>
        /// <param name="bz"></param>
        /// <returns></returns>
        private bool has60OrEightAngle(LinkWallData_BZ wallData, XYZ veWallData, List<LinkElemData_BZ> lstWallData)
        {
            // Returns true at the first other wall whose path direction is not 0, 90 or 180
            // degrees from the ZhiChang direction, within MathUtility's default tolerance, so 45
            // degrees qualifies as well as 60; each entry is cast to LinkWallData_BZ with a Line
            // path.
            foreach (LinkElemData_BZ intersectWallData in lstWallData)
            {
                if (!intersectWallData.StrCurElem_Guid.Equals(wallData.StrCurElem_Guid))
                {
                    XYZ curWallPathDir = ((intersectWallData as LinkWallData_BZ).WallPath as Line).Direction;
                    double angle = veWallData.AngleTo(curWallPathDir);
                    if (MathUtility.IsEqual(angle, 0)
                        || MathUtility.IsEqual(angle, Math.PI / 2)
                        || MathUtility.IsEqual(angle, Math.PI)
                        )
                    {
                        continue;
                    }
                    else
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// 判断是否是边缘构件是否是 3W墙
        /// </summary>
        /// <param name="paraData"></param>
        /// <returns></returns>
        protected bool IsEndIntersectBZ(BZCalParaBaseData paraData)
        {
            // True only when the BZ point is an end of every element's wall path; the first
            // element that passes through it mid-length returns false, and an empty list returns
            // true.
            foreach (LinkElemData_BZ elemData in LstElemData)
            {
                LinkWallData_BZ wallData = elemData as LinkWallData_BZ;
                //是否在端点上
                if (!IsEndPtInBZ(wallData, paraData.PtBZ))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// 判断墙体和BZ相关性
        /// </summary>
        /// <param name="wallData"></param>
        /// <param name="ptBZ"></param>
        /// <returns></returns>
        protected bool IsEndPtInBZ(LinkWallData_BZ wallData, XYZ ptBZ)
        {
            // Compares the point with both path ends using XYZ IsEqual, so a point near an end
            // within that tolerance counts as the end.
            XYZ ptStart = wallData.WallPath.GetEndPoint(0);
            XYZ ptEnd = wallData.WallPath.GetEndPoint(1);
            if (!ptStart.IsEqual(ptBZ) && !ptEnd.IsEqual(ptBZ))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// 计算长度简单修正处理（偏开角度要计算新增量）
        /// </summary>
        /// <param name="paraData"></param>
        /// <param name="wallData"></param>
        /// <param name="veWallPath">当前边缘构件cl指长方向</param>
        /// <returns></returns>
        public double GetBZShadeRegionLength_Constraint(BZCalParaBaseData paraData, LinkWallData_BZ wallData, XYZ veWallData,
            List<LinkElemData_BZ> lstIntersectWallData = null)
        {
            // dValue is a running maximum starting at double.MinValue; shaded lengths come only
            // from oblique walls, while near-parallel walls and the end joints handled by
            // GetBZShadeRegionLengthByNeWindWall go to the unshaded list.
            double dValue = double.MinValue;
            List<double> lstShadeRegion = new List<double>();//阴影区域
            List<double> lstNoShadeRegion = new List<double>();//非阴影区域
            if (lstIntersectWallData == null)
            {
                lstIntersectWallData = LstElemData;
            }
            double dAngleTemp = 20 * Math.PI / 180;
            foreach (LinkWallData_BZ intersectWallData in lstIntersectWallData)
            {
                if (intersectWallData == null || intersectWallData.StrCurElem_Guid.Equals(wallData.StrCurElem_Guid))
                {
                    continue;
                }
                double dAngle = (intersectWallData.WallPath as Line).Direction.AngleTo(veWallData);
                if (paraData.PtBZ != null)
                {
                    // With a BZ point, the angle uses the intersecting wall's direction toward
                    // that point. When the point lies more than 0.5 ft from both ends of that
                    // wall, so that it meets the wall mid-length, an obtuse angle is folded to its
                    // supplement, e.g. 120 degrees becomes 60.
                    dAngle = MultiEdgeIntersectRegion.GetVeWallToNePt(intersectWallData, paraData.PtBZ).AngleTo(veWallData);
                    if (paraData.PtBZ.DistanceTo(intersectWallData.WallPath.GetEndPoint(0)) > 0.5 && paraData.PtBZ.DistanceTo(intersectWallData.WallPath.GetEndPoint(1)) > 0.5
                        && dAngle > Math.PI / 2 && dAngle < Math.PI / 2 * 3 && dAngle > Math.PI / 2)
                    {
                        dAngle = Math.PI - dAngle;
                    }
                }
                // Walls within 20 degrees of parallel contribute only the plain
                // GetBZShadeRegionLength.
                if (MathUtility.IsEqual(dAngle, 0, dAngleTemp) || MathUtility.IsEqual(dAngle, Math.PI, dAngleTemp))
                {
                    //与T墙平行的当前墙
                    lstNoShadeRegion.Add(GetBZShadeRegionLength(paraData, wallData));
                    continue;
                }
                //是否需要考虑门窗
                else
                {
                    bool bDesAtWallEnd = false;
                    // A wall for which JudgeWindWall returns false while the joint is at the
                    // current wall's end takes the GetBZShadeRegionLengthByNeWindWall length.
                    bool bWindWall = JudgeWindWall(wallData, intersectWallData, ref bDesAtWallEnd);
                    if (!bWindWall && bDesAtWallEnd)
                    {
                        double dResultLength = GetBZShadeRegionLengthByNeWindWall(paraData, wallData, veWallData, intersectWallData);
                        lstNoShadeRegion.Add(dResultLength);
                        continue;
                    }
                    if (MathUtility.IsEqual(dAngle, 0) || MathUtility.IsEqual(dAngle, Math.PI))
                    {
                        continue;
                    }
                    //T墙偏移角度两边的墙厚
                    double dLength1 = wallData.Thick / (2 * Math.Tan(dAngle))
                        + intersectWallData.Thick / (2 * Math.Sin(dAngle)) + wallData.Thick;
                    // The leg length is the longer of the two overlap sums plus the wall thickness
                    // or plus 300 mm. At 90 degrees with 200 mm walls these are 300 and 400 mm; at
                    // 60 degrees they are about 57.7 + 115.5 + 200 = 373.2 and 473.2 mm.
                    double dLength2 = wallData.Thick / (2 * Math.Tan(dAngle))
                        + intersectWallData.Thick / (2 * Math.Sin(dAngle)) + HYCodeBase.Math.UnitUtility.MMToFeet(300);
                    //需要比较的长度创建阴影区域
                    double dLength = dLength1 > dLength2 ? dLength1 : dLength2;
                    if (MathUtility.LessThan(dValue, dLength))
                    {
                        dValue = dLength;
                    }
                    // Each oblique wall appends the running maximum, so the list's maximum equals
                    // the largest leg length seen.
                    lstShadeRegion.Add(dValue);
                }
            }
            double dMaxValue = 0;
            // Shaded values take priority over unshaded ones; with neither list filled, positive
            // infinity is returned, so callers must treat it as no length found.
            if (lstShadeRegion == null || lstShadeRegion.Count == 0)
            {
                if (lstNoShadeRegion == null || lstNoShadeRegion.Count == 0)
                {
                    return double.PositiveInfinity;
                }
                dMaxValue = lstNoShadeRegion.Max();
            }
            else
            {
                dMaxValue = lstShadeRegion.Max();
            }
            return dMaxValue;
        }

        /// <summary>
        /// 计算非约束边缘构件的长度修正
        /// </summary>
        /// <param name="paraData"></param>
        /// <param name="wallData"></param>
        /// <param name="veWallData"></param>
        /// <param name="lstIntersectWallData"></param>
        /// <returns></returns>
        public double GetBZShadeRegionLength_NeConstraint(BZCalParaBaseData paraData, LinkWallData_BZ wallData, XYZ veWallData,
            List<LinkElemData_BZ> lstIntersectWallData = null)
        {
            // Unlike the constraint path there is no shaded list: every other wall adds one
            // candidate and the largest is returned, or positive infinity when none was added.
            List<double> lstNoShadeRegion = new List<double>();//非阴影区域
            if (lstIntersectWallData == null)
            {
                lstIntersectWallData = LstElemData;
            }
            double dAngleTemp = 20 * Math.PI / 180;
            foreach (LinkWallData_BZ intersectWallData in lstIntersectWallData)
            {
                if (intersectWallData == null || intersectWallData.StrCurElem_Guid.Equals(wallData.StrCurElem_Guid))
                {
                    continue;
                }
                double dAngle = (intersectWallData.WallPath as Line).Direction.AngleTo(veWallData);
                if (paraData.PtBZ != null)
                {
                    // Same angle rule as the constraint path: the direction toward the BZ point,
                    // with mid-wall obtuse angles folded to their supplement.
                    dAngle = MultiEdgeIntersectRegion.GetVeWallToNePt(intersectWallData, paraData.PtBZ).AngleTo(veWallData);
                    if (paraData.PtBZ.DistanceTo(intersectWallData.WallPath.GetEndPoint(0)) > 0.5 && paraData.PtBZ.DistanceTo(intersectWallData.WallPath.GetEndPoint(1)) > 0.5
                        && dAngle > Math.PI / 2 && dAngle < Math.PI / 2 * 3 && dAngle > Math.PI / 2)
                    {
                        dAngle = Math.PI - dAngle;
                    }
                }
                // As in the constraint path, a near-parallel wall adds only the plain length and
                // skips the sine formula.
                if (MathUtility.IsEqual(dAngle, 0, dAngleTemp) || MathUtility.IsEqual(dAngle, Math.PI, dAngleTemp))
                {
                    //与T墙平行的当前墙
                    lstNoShadeRegion.Add(GetBZShadeRegionLength(paraData, wallData));
                    continue;
                }
                //是否需要考虑门窗
                bool bDesAtWallEnd = false;
                // Only the bDesAtWallEnd output of JudgeWindWall decides the case here.
                JudgeWindWall(wallData, intersectWallData, ref bDesAtWallEnd);
                if (bDesAtWallEnd)
                {
                    // A joint at the current wall's end adds the overlap terms plus 300 mm; e.g.
                    // 90 degrees and a 200 mm intersecting wall give about 0 + 100 + 300 = 400 mm.
                    double dLength = wallData.Thick / (2 * Math.Tan(dAngle))
                        + intersectWallData.Thick / (2 * Math.Sin(dAngle)) + HYCodeBase.Math.UnitUtility.MMToFeet(300);
                    lstNoShadeRegion.Add(dLength);
                    continue;
                }
                // A mid-wall joint adds only half the intersecting thickness over the sine: 200 mm
                // gives 100 mm at 90 degrees and 200 mm at 30 degrees.
                double dLengthRe = intersectWallData.Thick / 2 / Math.Sin(dAngle);
                lstNoShadeRegion.Add(dLengthRe);
            }

            double dValue = 0;
            if (lstNoShadeRegion == null || lstNoShadeRegion.Count == 0)
            {
                return double.PositiveInfinity;
            }
            dValue = lstNoShadeRegion.Max();
            return dValue;
        }

        /// <summary>
        /// 获得指长数据
        /// </summary>
        /// <param name="bz"></param>
        /// <returns></returns>
        public List<BZZhiChangData> GetLstShadeRegion(TypesBaseBZ bz)
        {
            // A leaf returns its own list object, which may be null; parents gather the leaf
            // entries depth-first into a new list, skipping null or empty ones.
            if (bz.LstTypesBZData == null || bz.LstTypesBZData.Count == 0)
            {
                return bz.LstShadeRegionBZZhiChangData;
            }
            List<BZZhiChangData> lstZhiChang = new List<BZZhiChangData>();
            foreach (TypesBaseBZ bzData in bz.LstTypesBZData)
            {
                List<BZZhiChangData> lstZhiChangData = GetLstShadeRegion(bzData);
                if (lstZhiChangData != null && lstZhiChangData.Count != 0)
                {
                    lstZhiChang.AddRange(lstZhiChangData);
                }
            }
            return lstZhiChang;
        }

        /// <summary>
        /// 根据约束条件计算lc长度
        /// </summary>
        /// <returns></returns>
        protected double CalModuleLcLengthByContranint(BZCalParaBaseData paraData, double dHw,
            bool bOneType = true)
        {
            // Lc from the coefficient table, rounded up to the ShadeRegionMergeDis module in
            // millimetres.
            double dResult = CalLcLengthByContranint(paraData, dHw, bOneType);
            return GetMoreModule(dResult, paraData.ShadeRegionMergeDis);
        }

        /// <summary>
        /// 根据约束条件计算lc长度
        /// </summary>
        /// <returns></returns>
        protected double CalLcLengthByContranint(BZCalParaBaseData paraData, double dHw,
            bool bOneType = true)
        {
            // Returns a fraction of dHw: with Nfw 1 and SDIntensity 9 the ZhouYaBi split is at 0.2
            // (0.20 or 0.25), with Nfw 1 otherwise at 0.3 (0.15 or 0.20), and with any other Nfw
            // at 0.4 (0.15 or 0.20). bOneType false lowers each fraction by 0.05. Each threshold
            // comparison passes -0.005 as tolerance.
            if (paraData.BZDataBase.Nfw == 1)
            {
                // SDIntensity is read from the static CalDataManager rather than from paraData, so
                // the result depends on that shared state.
                if (CalDataManager.SDIntensity == 9)
                {
                    if (MathUtility.Lessthan_Or_Equal(paraData.BZDataBase.ZhouYaBi, 0.2, -0.005))
                    {
                        //剪力墙的边缘构件需要区分Type1和Type2进行处理
                        if (bOneType)
                        {
                            return 0.2 * dHw;
                        }
                        else
                        {
                            return 0.15 * dHw;
                        }
                    }
                    else
                    {
                        if (bOneType)
                        {
                            return 0.25 * dHw;
                        }
                        else
                        {
                            return 0.2 * dHw;
                        }
                    }
                }
                else
                {
                    if (MathUtility.Lessthan_Or_Equal(paraData.BZDataBase.ZhouYaBi, 0.3, -0.005))
                    {
                        if (bOneType)
                        {
                            return 0.15 * dHw;
                        }
                        else
                        {
                            return 0.1 * dHw;
                        }
                    }
                    else
                    {
                        if (bOneType)
                        {
                            // E.g. Nfw 1, SDIntensity 8, ZhouYaBi 0.35 and a 5000 mm wall with
                            // bOneType true end here at 0.2 × 5000 = 1000 mm.
                            return 0.2 * dHw;
                        }
                        else
                        {
                            return 0.15 * dHw;
                        }
                    }
                }
            }
            else
            {
                //第二个剪力墙因为存在底部加强区的原因 直接拿九的计算公式进行计算
                if (MathUtility.Lessthan_Or_Equal(paraData.BZDataBase.ZhouYaBi, 0.4, -0.005))
                {
                    if (bOneType)
                    {
                        return 0.15 * dHw;
                    }
                    else
                    {
                        return 0.1 * dHw;
                    }
                }
                else
                {
                    if (bOneType)
                    {
                        return 0.2 * dHw;
                    }
                    else
                    {
                        return 0.15 * dHw;
                    }
                }
            }
        }

        /// <summary>
        /// 获取制定模数的长度
        /// </summary>
        /// <param name="dValue"></param>
        /// <returns></returns>
        protected double GetMoreModule(double dValue, double dModule = 50)
        {
            // Works in whole millimetres: the feet value is converted and truncated, and any
            // remainder rounds up to the next multiple. E.g. 623.4 mm with module 50 gives 650 mm,
            // while 600.7 mm keeps its fraction, because only the truncated 600 is tested. The
            // module is truncated to int and must be at least 1.
            dValue = HYCodeBase.Math.UnitUtility.FeetToMM(dValue);
            int nIndex = (int)(dValue);
            int nModule = (int)dModule;
            if (nIndex % nModule != 0)
            {
                dValue = (nIndex / nModule + 1) * nModule;
            }
            return HYCodeBase.Math.UnitUtility.MMToFeet(dValue);
        }

        /// <summary>
        /// 1、判断本墙体是否是息墙,并窗洞口最小长度
        /// 2、本墙体是不是门窗墙体   sourceWall
        /// </summary>
        /// <param name="desWallData">要判断的墙体</param>
        /// <param name="sourceWallData">数据来源</param>
        /// <returns>bAtWallEnd del墙体是否和source墙体在端点相交，false表示在墙体中部相交</returns>
        protected bool JudgeWindWall(LinkWallData_BZ desWallData, LinkWallData_BZ sourceWallData, ref bool bDesAtWallEnd)
        {
            // Both walls need Line paths; unbounded lines through each are intersected, so the
            // joint is found even beyond the wall extents.
            XYZ ptStart = desWallData.WallPath.GetEndPoint(0);
            XYZ ptEnd = desWallData.WallPath.GetEndPoint(1);

            //当前墙线计算一端点和方向的直线；
            Line lineFirW = Line.CreateUnbound(ptStart, (desWallData.WallPath as Line).Direction);
            //当前墙线和方向相交的墙线计算一端点和方向的直线；

            Line lineSecW = Line.CreateUnbound(sourceWallData.WallPath.GetEndPoint(0), (sourceWallData.WallPath as Line).Direction);
            IntersectionResultArray IntersectionsArr = null;

            lineFirW.Intersect(lineSecW, out IntersectionsArr);

            double dTemp = 0.001;
            bDesAtWallEnd = false;
            //两条墙线不共线
            if (!CommonMethod.CurveUtils.CurveUtils.IsCollineationLines(lineFirW, lineSecW))
            {
                if (IntersectionsArr == null || IntersectionsArr.Size == 0)
                {
                    return false;
                }

                XYZ ptInterSect = IntersectionsArr.get_Item(0).XYZPoint;
                if (ptInterSect.IsEqual(ptStart) || ptInterSect.IsEqual(ptEnd))
                {
                    bDesAtWallEnd = true;
                    // E.g. a 200 mm thickness gives 600 mm, so a 1500 mm source wall returns true
                    // and a 500 mm one false; 0.001 is the comparison tolerance.
                    if (MathUtility.Lessthan_Or_Equal(desWallData.Thick * 3, sourceWallData.CalLength, dTemp))
                    {
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                }
                else
                {
                    return false;
                }
            }
            //在相同直线上，需要判断指向是不是一致
            else
            {
                // Collinear walls in this branch count as meeting at an end and use the same
                // three-thickness test.
                bDesAtWallEnd = true;
                if (MathUtility.Lessthan_Or_Equal(desWallData.Thick * 3, sourceWallData.CalLength, dTemp))
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
        }
        #endregion
    }
}
