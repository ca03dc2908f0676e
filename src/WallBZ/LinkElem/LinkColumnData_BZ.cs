/*
 * Builds and queries the plan footprint of a column instance. InitBZData reads the instance's
 * location point, rotation and family-type parameters, and from them derives width, depth, two
 * edge directions and four corner points. Each XYZ value is mirrored by a string property so XML
 * serialization can store it. GetElemLstSection turns the corners into a closed loop of four
 * edges. The intersection methods lift a query line to the column's elevation and intersect it
 * with those edges, while GetCutLines walks the edges corner to corner between two boundary
 * points. The geometry methods need ColumnLoc and LstVertexPt to be set first, either by
 * InitBZData or by deserialization.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using CommonBase.ReflectionUtils;
using CommonMethod;
using CommonMethod.CurveUtils;
using HongYe.Revit;
using HYCodeBase.ConstDefine;
using HYCodeBase.Math;
using HYRevitCode.XYZUtility;
using System;
using System.Collections.Generic;
using System.Linq;
using UserFamilyAssembly;
using WallDesign.WallBZ.TypesBZ;

namespace WallDesign.WallBZ.LinkElem
{
    /// <summary>
    /// 保存柱子族信息的类
    /// </summary>
    [Serializable]
    public class LinkColumnData_BZ : LinkElemData_BZ
    {
        /// <summary>
        /// Resolved family names from the user family manager, filled in InitBZData; the first one
        /// contained in the instance's family name decides which parameters become Width and Depth.
        /// </summary>
        private string ColumnFamilyName = "";
        private string L13_ColumnName = "";
        private string ZJ_ColumnName = "";
        private string YB_ColumnName = "";
        private string LiXing_ColumnName = "";
        private string T_Zhuang_ColumnName = "";
        private string MaHuang_ColumnName = "";
        /// <summary>
        /// Stays null if InitBZData returns early because the location is not a point; the corner
        /// math and every elevation lift use it.
        /// </summary>
        private XYZ m_ColumnLoc = null;
        /// <summary>
        /// 柱子的中点位置
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public XYZ ColumnLoc
        {
            set { m_ColumnLoc = value; }
            get { return m_ColumnLoc; }
        }
        /// <summary>
        /// 柱子的中点位置，用于序列化
        /// </summary>
        [System.Xml.Serialization.XmlElement("ColumnLoc")]
        public String ColumnLoc_Packer
        {
            // XmlSerializer cannot store XYZ directly, so the string form goes through XmlXYZ and
            // ColumnLoc itself is marked XmlIgnore.
            set { ColumnLoc = XmlXYZ.TransformStrToPt(value); }
            get { return XmlXYZ.TransformPtToStr(ColumnLoc); }
        }
        private double m_RotateAngle = 0;
        /// <summary>
        /// 柱子的旋转角度RotateAngle
        /// </summary>
        public double RotateAngle
        {
            set { m_RotateAngle = value; }
            get { return m_RotateAngle; }
        }
        private double m_DB = 0;
        /// <summary>
        /// 柱子的DB尺寸
        /// </summary>
        public double Width
        {
            set { m_DB = value; }
            get { return m_DB; }
        }
        private XYZ m_VeB = null;
        /// <summary>
        /// 柱子的B边的向量
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public XYZ DepthDirection
        {
            set { m_VeB = value; }
            get { return m_VeB; }
        }
        /// <summary>
        /// 柱子的B边的向量
        /// </summary>
        [System.Xml.Serialization.XmlElement("VeB")]
        public String VeB_Packer
        {
            set { DepthDirection = XmlXYZ.TransformStrToPt(value); }
            get { return XmlXYZ.TransformPtToStr(DepthDirection); }
        }

        private double m_DH = 0;
        /// <summary>
        /// 柱子的DH尺寸
        /// </summary>
        public double Depth
        {
            set { m_DH = value; }
            get { return m_DH; }
        }

        private XYZ m_VeH = null;
        /// <summary>
        /// 柱子的H边的向量
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public XYZ WidthDirection
        {
            set { m_VeH = value; }
            get { return m_VeH; }
        }
        /// <summary>
        /// 柱子的H边的向量
        /// </summary>
        [System.Xml.Serialization.XmlElement("VeH")]
        public String VeH_Packer
        {
            set { WidthDirection = XmlXYZ.TransformStrToPt(value); }
            get { return XmlXYZ.TransformPtToStr(WidthDirection); }
        }

        /// <summary>
        /// Holds the corners in loop order, all at ColumnLoc's elevation; the private setter lets
        /// only this class and the XML packer assign it.
        /// </summary>
        private List<XYZ> m_LstVertexPt = null;
        /// <summary>
        /// 保存柱子的四个顶点位置
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public List<XYZ> LstVertexPt
        {
            get { return m_LstVertexPt; }
            private set { m_LstVertexPt = value; }
        }
        /// <summary>
        /// 保存柱子的四个顶点位置,用于序列化
        /// </summary>
        [System.Xml.Serialization.XmlElement("LstVertexPt")]
        public String LstVertexPt_Packer
        {
            // Restores the corner list on deserialization, so the section methods work without
            // InitBZData having run.
            set { LstVertexPt = XmlXYZ.TransformStrToLstPt(value); }
            get { return XmlXYZ.TransformLstPtToStr(LstVertexPt); }
        }

        public LinkColumnData_BZ(Element linkElem)
            : base(linkElem)
        {
        }
        public LinkColumnData_BZ()
            : base()
        {

        }
        /// <summary>
        /// 初始化柱子相关的数据信息
        /// </summary>
        protected override void InitBZData()
        {

            //柱子的中心位置为当前elem元素的位置
            if (!((CurElem as FamilyInstance).Location is LocationPoint))
            {
                // Returns before any field is set, so LstVertexPt stays null unless deserialized,
                // and GetElemLstSection then returns an empty list.
                return;
            }
            ColumnLoc = ((CurElem as FamilyInstance).Location as LocationPoint).Point;
            //读取柱子的旋转角度
            RotateAngle = ((CurElem as FamilyInstance).Location as LocationPoint).Rotation;

            // The branches below are tested in this order with Contains, and the first family name
            // that matches wins.
            UserFamilyManager manager = CommonFamilyBean.Instance(m_doc);
            ColumnFamilyName = manager.GetUserFamilyName(ConstString.COLUimn_Family_Name);
            L13_ColumnName = manager.GetUserFamilyName(ConstString.COLL3_Family_Name);
            ZJ_ColumnName = manager.GetUserFamilyName(ConstString.COLZJ_Family_Name);
            YB_ColumnName = manager.GetUserFamilyName(ConstString.COLYB_Family_Name);
            LiXing_ColumnName = manager.GetUserFamilyName(ConstString.COLLiXing_Family_Name);
            T_Zhuang_ColumnName = manager.GetUserFamilyName(ConstString.COLTZhuang_Family_Name);
            MaHuang_ColumnName = manager.GetUserFamilyName(ConstString.COLMAHUANG_Family_Name);

            FamilyInstance fm = CurElem as FamilyInstance;
            if (fm.Symbol.FamilyName.Contains(ColumnFamilyName))
            {
                //方形柱子
                Width = GetParamValue(fm.Symbol, ColumnFamilyName, ConstString.LK_L);
                Depth = GetParamValue(fm.Symbol, ColumnFamilyName, ConstString.LK_B);
            }
            else if (fm.Symbol.FamilyName.Contains(ZJ_ColumnName))
            {
                Width = GetParamValue(fm.Symbol, ZJ_ColumnName, ConstString.LKZuanJin_d);
                Depth = GetParamValue(fm.Symbol, ZJ_ColumnName, ConstString.LKZuanJin_Db);
            }
            else if (fm.Symbol.FamilyName.Contains(L13_ColumnName))
            {
                //L形柱子
                Width = GetParamValue(fm.Symbol, L13_ColumnName, ConstString.LK_L0);
                Depth = GetParamValue(fm.Symbol, L13_ColumnName, ConstString.LK_B);
            }
            else if (fm.Symbol.FamilyName.Contains(YB_ColumnName))
            {
                // This family gives a single size, so the footprint is a square of side Width.
                Width = GetParamValue(fm.Symbol, YB_ColumnName, ConstString.LKYuanbanH);
                Depth = Width;
            }
            else if (fm.Symbol.FamilyName.Contains(LiXing_ColumnName))
            {
                Width = GetParamValue(fm.Symbol, LiXing_ColumnName, ConstString.LKLixingCZH);
                Depth = GetParamValue(fm.Symbol, LiXing_ColumnName, ConstString.LKZuanJin_d);
            }
            else if (fm.Symbol.FamilyName.Contains(T_Zhuang_ColumnName))
            {
                Width = GetParamValue(fm.Symbol, T_Zhuang_ColumnName, ConstString.LK_L0);
                Depth = GetParamValue(fm.Symbol, T_Zhuang_ColumnName, ConstString.LK_B);
            }
            else if (fm.Symbol.FamilyName.Contains(MaHuang_ColumnName))
            {
                Width = GetParamValue(fm.Symbol, MaHuang_ColumnName, ConstString.LKYuanbanH);
                Depth = Width;
            }
            // Rotates BasisX about Z by the instance rotation, which aligns the width edge with
            // the placed family's local X axis.
            WidthDirection = XYZUtils.RotateVect(RotateAngle, XYZ.BasisX, XYZ.BasisZ);
            //确定柱子B边的方向
            DepthDirection = WidthDirection.CrossProduct(XYZ.BasisZ);
            //计算柱子四个角点的位置
            XYZ ptRightTop = ColumnLoc + WidthDirection.Negate() * Width / 2 + DepthDirection.Negate() * Depth / 2;
            XYZ ptLeftTop = ptRightTop + DepthDirection * Depth;
            XYZ ptLeftBtm = ptRightTop + DepthDirection * Depth + WidthDirection * Width;
            XYZ ptRightBtm = ptRightTop + WidthDirection * Width;

            // The order matters: GetElemLstSection joins neighbours in this sequence, so each edge
            // ends where the next begins.
            LstVertexPt = new List<XYZ> { ptRightTop, ptLeftTop, ptLeftBtm, ptRightBtm };

        }

        /// <summary>
        /// 获取linkelem元素的截面,截面为四边形的四个边，与墙体主体不同的是，四条线是连续的
        /// 顺序为顺时针
        /// </summary>
        /// <returns></returns>
        protected override List<Curve> GetElemLstSection()
        {

            // A null corner list, or a side too short for Line.CreateBound, throws an exception
            // that is caught here and turned into an empty list.
            try
            {
                Autodesk.Revit.DB.Line lineRoomTop = Line.CreateBound(LstVertexPt[0], LstVertexPt[1]);
                Autodesk.Revit.DB.Line lineRoomLeft = Line.CreateBound(LstVertexPt[1], LstVertexPt[2]);
                Autodesk.Revit.DB.Line lineRoomBtm = Line.CreateBound(LstVertexPt[2], LstVertexPt[3]);
                Autodesk.Revit.DB.Line lineRoomRight = Line.CreateBound(LstVertexPt[3], LstVertexPt[0]);

                return new List<Curve> { lineRoomTop, lineRoomLeft, lineRoomBtm, lineRoomRight };
            }
            catch (Exception e)
            {
                return new List<Curve>();
            }
        }
        /// <summary>
        ///  获取指定参数的值
        /// </summary>
        /// <param name="typeElem"></param>
        /// <param name="commonFamilyName"></param>
        /// <param name="paramName"></param>
        /// <returns></returns>
        private double GetParamValue(FamilySymbol typeElem, string commonFamilyName, string paramName)
        {
            // Maps the common parameter name to this family's own parameter name, then reads the
            // type parameter as a double in Revit internal units.
            UserFamilyManager manager = CommonFamilyBean.Instance(m_doc);
            return typeElem.GetParameter(manager.GetUserParamName(commonFamilyName, paramName)).AsDouble();
        }
        /// <summary>
        /// 检查点是否在构件内
        /// </summary>
        /// <param name="pt"></param>
        /// <returns></returns>
        public override bool IsPtInElem(XYZ pt)
        {
            // Adds no column-specific test and defers entirely to the base class.
            return base.IsPtInElem(pt);
        }
        /// <summary>
        /// 获取与中心线交点
        /// </summary>
        /// <param name="zhiChangData"></param>
        /// <param name="veRotate"></param>
        /// <returns></returns>
        public XYZ GetIntersectPt(BZZhiChangData zhiChangData, XYZ veRotate)
        {
            // Shifts the wall path vertically by the gap between ColumnLoc.Z and the path's start,
            // so it lies in the plane of the footprint edges.
            Autodesk.Revit.DB.Line lineZhiChang = zhiChangData.CurWallData.WallPath as Line;
            Curve curveZhiChangChange = OffsetCurve.TransformCv(lineZhiChang,
                        ColumnLoc.Z - lineZhiChang.GetEndPoint(0).Z,
                                XYZ.BasisZ);

            List<Autodesk.Revit.DB.Curve> lstCurveElem = GetElemLstSection();
            XYZ pt = null;
            Line line = null;
            // Only the first intersection on each edge is used. The first hit is kept, and a later
            // hit replaces it when GetPtAtOtherPtLoc returns 2 against the wall direction
            // VeZhiChang.
            foreach (Line curveElem in lstCurveElem)
            {
                IntersectionResultArray arr = null;
                curveElem.Intersect(curveZhiChangChange, out arr);
                if (arr != null && arr.Size != 0)
                {
                    if (pt == null && line == null)
                    {
                        pt = arr[0].XYZPoint;
                        line = curveElem;
                        continue;
                    }

                    if (XYZUtils.GetPtAtOtherPtLoc(pt, arr[0].XYZPoint, zhiChangData.VeZhiChang, 0.001) == 2)
                    {
                        pt = arr[0].XYZPoint;
                        line = curveElem;
                    }

                }
            }
            if (pt != null && line != null)
            {
                //判断交点的位置
                double dAngleRotate = veRotate.AngleOnPlaneTo(line.Direction, XYZ.BasisZ);
                // Half the wall thickness is stretched along the edge by 1/|cos|. For thickness
                // 0.6, an angle of 0 gives 0.3 and an angle of π/3 gives 0.6. Near π/2 the offset
                // grows very large, the point leaves the edge, and the fallback below is used.
                double dOffset = zhiChangData.CurWallData.Thick / 2 / Math.Abs(Math.Cos(dAngleRotate));
                // For angles from π/2 to 3π/2 inclusive the edge points away from veRotate, so the
                // shift goes against the edge direction.
                if (MathUtility.Lessthan_Or_Equal(Math.PI / 2, dAngleRotate)
                    && MathUtility.Lessthan_Or_Equal(dAngleRotate, 1.5 * Math.PI))
                {
                    pt += line.Direction.Negate() * dOffset;
                }
                else
                {
                    pt += line.Direction * dOffset;
                }
                // The shifted point is kept only if it still lies on the bounded edge within
                // 0.001.
                if (XYZUtils.GetPtLocAtLine(pt, line, true, 0.001))
                {
                    return pt;
                }
            }
            // Fallback: project the wall line along veRotate and intersect the result with the
            // footprint through the Line overload.
            lineZhiChang = zhiChangData.ProjectLine(veRotate, false);
            return GetIntersectPt(lineZhiChang);
        }
        /// <summary>
        /// 获取与目标线的相交位置
        /// 相交后，递归去掉端点，再计算1次
        /// </summary>
        /// <param name="l"></param>
        /// <returns></returns>
        public XYZ GetIntersectPt(Line l, int nCnt = 1)
        {

            // The bounded copy is used for the real intersection and for the distances. The
            // unbounded copy below only tests whether the infinite line meets the footprint at
            // all.
            Curve curve = OffsetCurve.TransformCv(l,
                        ColumnLoc.Z - l.GetEndPoint(0).Z,
                                XYZ.BasisZ);

            Line lineZhiChangOffset = OffsetCurve.TransformCv(l,
                        ColumnLoc.Z - l.GetEndPoint(0).Z,
                        XYZ.BasisZ) as Line;
            lineZhiChangOffset.MakeUnbound();

            List<Autodesk.Revit.DB.Curve> lstCurveElem = GetElemLstSection();


            //  先判断是否存在重合的情况
            bool bSame = false;
            // Any hit of the infinite line on a bounded edge means the line crosses the footprint,
            // so the collinear check is skipped.
            foreach (Line curveElem in lstCurveElem)
            {
                IntersectionResultArray arr = null;
                curveElem.Intersect(lineZhiChangOffset, out arr);
                if (arr != null && arr.Size != 0)
                {
                    bSame = true;
                    break;
                }
            }
            //  如果不存在重合的情况，则判断是否与某条边共线
            if (!bSame)
            {
                // With no crossing, a line parallel to an edge and within 0.001 of it is taken as
                // lying along that edge. Intersecting it would give no single point, so the edge
                // midpoint is returned.
                foreach (Line curveElem in lstCurveElem)
                {
                    //  如果是平行的，则选择一条边上的中点
                    if (XYZUtilityMethod.IsParallel(curveElem.Direction, lineZhiChangOffset.Direction, 0.001))
                    {
                        if (MathUtility.Lessthan_Or_Equal(CurveUtils.GetMinDis(curveElem, lineZhiChangOffset), 0.001))
                        {
                            return (curveElem.GetEndPoint(0) + curveElem.GetEndPoint(1)) / 2;
                        }
                    }
                }
            }

            // These distances decide which end of the line is extended if the bounded line misses
            // every edge.
            double dis0 = curve.GetEndPoint(0).DistanceTo(ColumnLoc);
            double dis1 = curve.GetEndPoint(1).DistanceTo(ColumnLoc);

            // Returns the first hit in edge order, using the bounded line at column elevation.
            foreach (Line curveElem in lstCurveElem)
            {
                IntersectionResultArray arr = null;
                curveElem.Intersect(curve, out arr);
                if (arr != null && arr.Size != 0)
                {
                    return arr[0].XYZPoint;
                }
            }

            // Extends the line by one internal unit beyond its start. If end 1 is nearer the
            // column, the line is instead extended by one unit beyond its end, so the growth goes
            // toward the column.
            l = Line.CreateBound(curve.GetEndPoint(0) + l.Direction.Negate(), curve.GetEndPoint(1));
            if (MathUtility.LessThan(dis1, dis0))
            {
                l = Line.CreateBound(curve.GetEndPoint(0), curve.GetEndPoint(1) + l.Direction);
            }
            // nCnt starts at 1, so calls run with counts 1 to 9 and the tenth increment returns
            // null: at most nine attempts and eight extensions.
            nCnt += 1;
            if (nCnt >= 10)
            {
                return null;
            }
            return GetIntersectPt(l, nCnt);
        }
        /// <summary>
        /// 偏移直线，并求交点
        /// </summary>
        /// <param name="sourceLine">初始直线</param>
        /// <param name="veOffset">偏移方向，看到的优先方向</param>
        /// <param name="dDisOffset">看到的偏移距离</param>
        /// <returns></returns>
        public XYZ GetIntersectPt(Line sourceLine, XYZ veOffset, double dDisOffset)
        {
            // Offsets the source line with Revit's CreateOffset, using veOffset as the reference
            // vector.
            Line l = sourceLine.CreateOffset(dDisOffset, veOffset) as Line;
            OffsetCurve.TransformCv(l,
                        ColumnLoc.Z - l.GetEndPoint(0).Z,
                                XYZ.BasisZ);

            // The offset line is lifted to column elevation and made unbounded only to test
            // whether it can meet the footprint at all.
            Line lineZhiChangOffset = OffsetCurve.TransformCv(l,
                        ColumnLoc.Z - l.GetEndPoint(0).Z,
                                XYZ.BasisZ) as Line;
            lineZhiChangOffset.MakeUnbound();

            List<Autodesk.Revit.DB.Curve> lstCurveElem = GetElemLstSection();


            //  先判断是否存在重合的情况
            bool bSame = false;
            foreach (Line curveElem in lstCurveElem)
            {
                IntersectionResultArray arr = null;
                curveElem.Intersect(lineZhiChangOffset, out arr);
                if (arr != null && arr.Size != 0)
                {
                    bSame = true;
                    break;
                }
            }
            // An offset line whose infinite extension misses every edge gives null without any
            // retries.
            if (!bSame)
            {
                return null;
            }
            // Passes the offset line before it is lifted; the Line overload does its own lifting,
            // collinear check and stepwise extension.
            return GetIntersectPt(l);
        }

        /// <summary>
        /// 线与截面的求交点,不考虑插值后的结果，
        /// 直接求交点
        /// </summary>
        /// <param name="l"></param>
        /// <returns></returns>
        public List<XYZ> GetIntersctPts(Line l)
        {
            try
            {
                // The line is lifted and made unbounded, so hits anywhere along its infinite
                // extension count. There is no extension retry and no collinear handling.
                Curve curve = OffsetCurve.TransformCv(l,
                                   ColumnLoc.Z - l.GetEndPoint(0).Z,
                                           XYZ.BasisZ);

                curve.MakeUnbound();

                List<Autodesk.Revit.DB.Curve> lstCurveElem = GetElemLstSection();

                List<XYZ> lstPt = new List<XYZ>();
                //  先判断是否存在重合的情况
                foreach (Line curveElem in lstCurveElem)
                {
                    IntersectionResultArray arr = null;
                    curveElem.Intersect(curve, out arr);
                    if (arr != null && arr.Size != 0)
                    {
                        // Adds the first hit per edge in edge order, so a line through a corner
                        // can add the same point twice, once for each edge meeting there.
                        lstPt.Add(arr[0].XYZPoint);
                    }
                }
                return lstPt;
            }
            catch (Exception e)
            {
                // A failure gives null here, not the empty list that GetElemLstSection uses.
                return null;
            }
        }
        /// <summary>
        /// 得到二次相交的线剪去的部分的线, 线是按照上下方向的，下侧为LiuJiang_Length方向
        /// </summary>
        /// <param name="ptDes">暖井直角点位置</param>
        /// <param name="ptSource">管线端点位置</param>
        /// <param name="veDesRotate">暖井方向</param>
        /// <param name="veSourceRotate">管线方向</param>
        /// <returns></returns>
        public List<Curve> GetCutLines(XYZ ptDes, XYZ ptSource, XYZ veDesRotate, XYZ veSourceRotate, bool bSameZhiChang = true)
        {
            Line lineDes = null;
            Line lineSource = null;

            // Each edge is lifted to ptDes's elevation before matching. If several edges match a
            // point, the last one in edge order wins.
            foreach (Curve curveElem in GetElemLstSection())
            {
                Line line = curveElem as Line;
                line = OffsetCurve.TransformCv(line, ptDes.Z - line.GetEndPoint(0).Z,
                                            XYZ.BasisZ) as Line;
                if (IsPtAtCurveLocation(line, ptDes, veDesRotate))
                {
                    lineDes = line;
                }
                if (IsPtAtCurveLocation(line, ptSource, veSourceRotate))
                {
                    lineSource = line;
                }
            }

            List<Curve> lstCurve = new List<Curve>();

            // When both points fall on the same edge, bSameZhiChang is false, and they are more
            // than 0.01 apart, the cut is just the straight segment between them.
            if (CurveUtils.IsSameLines(lineDes, lineSource, true) && !bSameZhiChang && ptDes.DistanceTo(ptSource) > 0.01)
            {
                lstCurve.Add(Line.CreateBound(ptDes, ptSource));
                return lstCurve;
            }

            // Picks the corner of lineDes to walk toward. Results 1 and −1 fix the end outright; 0
            // picks end 1 when veDesRotate is within 90° of the edge direction, otherwise end 0.
            int nPtAtLine = CommonMethod.XYZUtils.IsPtInCurve(lineDes, ptDes);
            XYZ ptEnd = null;
            if (nPtAtLine == 1)
            {
                ptEnd = lineDes.GetEndPoint(0);
            }
            else if (nPtAtLine == -1)
            {
                ptEnd = lineDes.GetEndPoint(1);
            }
            else if (nPtAtLine == 0)
            {
                if (MathUtility.Lessthan_Or_Equal(veDesRotate.AngleTo(lineDes.Direction), Math.PI / 2))
                {
                    ptEnd = lineDes.GetEndPoint(1);
                }
                else
                {
                    ptEnd = lineDes.GetEndPoint(0);
                }
            }
            //  两点不等
            if (!XYZUtilityMethod.IsEqual(ptDes, ptEnd))
            {
                // A segment too short for CreateBound is silently dropped, but the walk still
                // starts from ptEnd.
                try
                {
                    Line l = Line.CreateBound(ptDes, ptEnd);
                    lstCurve.Add(l);
                }
                catch (Exception e)
                {
                }
            }

            // Adds the corner-to-corner segments and the closing segment to ptSource onto
            // lstCurve.
            GetCutLine(ptEnd, lineDes, ptSource, lineSource, ref lstCurve);

            return lstCurve;
        }
        /// <summary>
        /// 递归剪出剪出来的范围
        /// </summary>
        /// <param name="ptDesStart">前面的结果段的末端点,新线的起始点</param>
        /// <param name="lineDes">此点所在的线</param>
        /// <param name="ptSourceEnd">source点</param>
        /// <param name="lineSource">对应线</param>
        /// <param name="refLstLines">结果</param>
        private void GetCutLine(XYZ ptDesStart, Line lineDes, XYZ ptSourceEnd, Line lineSource, ref List<Curve> refLstLines)
        {
            // At a rectangle corner the other edge is lineDes itself, which is parallel and
            // excluded, so this gives the perpendicular edge that shares the corner.
            Line linePassLine = GetNeighbourLine(lineDes, ptDesStart);

            // The recursion ends only when the next edge is lineSource. The closing segment to the
            // source point is added unless the two points are within 0.01.
            if (CurveUtils.IsSameLines(linePassLine, lineSource, true))
            {
                if (!XYZUtilityMethod.IsEqual(ptDesStart, ptSourceEnd, 0.01))
                {
                    refLstLines.Add(Line.CreateBound(ptDesStart, ptSourceEnd));
                }
                return;
            }

            XYZ ptNextEnd = null;
            // Both ends are moved to the source point's elevation, so every segment added from
            // here on lies at that height.
            XYZ ptNewDesStart = XYZUtils.SetPointZValue(linePassLine.GetEndPoint(0), ptSourceEnd.Z);

            XYZ ptNewDesEnd = XYZUtils.SetPointZValue(linePassLine.GetEndPoint(1), ptSourceEnd.Z);

            // Continues to whichever end of the next edge is not the current point. Example:
            // starting on edge AB toward corner B with lineSource CD, this adds B→C, then at C
            // finds CD and adds C→ptSource.
            if (XYZUtilityMethod.IsEqual(ptDesStart, ptNewDesStart))
            {
                ptNextEnd = ptNewDesEnd;
            }
            else
            {
                ptNextEnd = ptNewDesStart;
            }
            ptNextEnd = XYZUtils.SetPointZValue(ptNextEnd, ptSourceEnd.Z);

            if (!XYZUtilityMethod.IsEqual(ptDesStart, ptNextEnd))
            {
                refLstLines.Add(Line.CreateBound(ptDesStart, ptNextEnd));
            }
            GetCutLine(ptNextEnd, linePassLine, ptSourceEnd, lineSource, ref refLstLines);

        }
        /// <summary>
        /// 点位置判断
        /// </summary>
        /// <param name="lineDes"></param>
        /// <param name="ptDes"></param>
        /// <param name="veRotate"></param>
        /// <returns></returns>
        private bool IsPtAtCurveLocation(Line lineDes, XYZ ptDes, XYZ veRotate)
        {
            // Result 0 always matches. For −1 and 1, the rotate vector must lie within 90°
            // (tolerance 0.001) of the edge direction or of its reverse.
            if (XYZUtils.IsPtInCurve(lineDes, ptDes) == 0)
            {
                return true;
            }
            if (XYZUtils.IsPtInCurve(lineDes, ptDes) == -1)
            {
                if (MathUtility.Lessthan_Or_Equal(veRotate.AngleTo(lineDes.Direction), Math.PI / 2, 0.001))
                {
                    return true;
                }
            }
            else if (XYZUtils.IsPtInCurve(lineDes, ptDes) == 1)
            {
                if (MathUtility.Lessthan_Or_Equal(veRotate.AngleTo(lineDes.Direction.Negate()), Math.PI / 2, 0.001))
                {
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// 获取与lineDes相邻的 ,且不与lineDes平行的线
        /// </summary>
        /// <param name="lineDes"></param>
        /// <param name="ptEnd"></param>
        /// <returns></returns>
        private Line GetNeighbourLine(Line lineDes, XYZ ptEnd)
        {
            // Uses fresh edges at column elevation and compares in plan by moving ptEnd to each
            // edge's own Z, so the elevation lifts in the callers do not break the match.
            foreach (Curve curveElem in GetElemLstSection())
            {
                Line line = curveElem as Line;

                XYZ ptNewEnd0 = XYZUtils.SetPointZValue(ptEnd, line.Origin.Z);

                if (XYZUtilityMethod.IsEqual(ptNewEnd0, line.GetEndPoint(0)) ||
                       XYZUtilityMethod.IsEqual(ptNewEnd0, line.GetEndPoint(1)))
                {
                    if (!XYZUtilityMethod.IsParallel(lineDes.Direction, line.Direction))
                    {
                        return line;
                    }
                }
            }
            // Returned when no non-parallel edge has an end at ptEnd.
            return null;
        }
    }
}
