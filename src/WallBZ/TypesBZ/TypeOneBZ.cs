/*
 * Computes the shaded and unshaded regions for first-type BZ markers placed on a wall in a Revit
 * view. CalTypesBZ takes the marker point and the constraint flag from the parameter data, then
 * picks the opening calculation or the wall-end calculation from OneTypeBZ. Each calculation
 * builds BZZhiChangData records (start point, direction, length): one for the shaded region and,
 * when constrained, one for the unshaded region after it. It turns these records into CurveLoops
 * in m_shadeRegion and m_lstNoShadeRegion. ReCalTypesBZ later rebuilds those loops from the
 * records of the instances in LstTypesBZData. TypeOne_ConnectBeam instead splits the wall at its
 * openings and clips a rectangle, sized from the widest beam and the wall thickness, to the wall
 * piece that holds the point.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using CommonBase;
using CommonMethod;
using CommonPlaneAssembly;
using HYCodeBase.Math;
using HYRevitCode.XYZUtility;
using WallDesign.WallBZ.LinkElem;

namespace WallDesign.WallBZ.TypesBZ
{
    /// <summary>
    /// 第一类遮罩区域
    /// </summary>
    [Serializable]
    public class TypeOneBZ : TypesBaseBZ
    {
        /// <summary>
        /// 用于判断是哪种类型的遮罩区域(比如开口或墙端等一类)
        /// </summary>
        public EnumOneTypeBZ OneTypeBZ { get; set; }
        

        public TypeOneBZ(View view, List<LinkElemData_BZ> lstElemData, int nEnumIndex = 1) : base(view, lstElemData)
        {
            // Starts with an empty child list; the static factory replaces it on the wrapper it
            // returns.
            LstTypesBZData = new List<TypesBaseBZ>();
            // Any int is accepted by the cast; a value matching neither case in CalTypesBZ makes
            // that method store only the point and the flag, and compute no region.
            OneTypeBZ = (EnumOneTypeBZ)nEnumIndex;
        }

        public static TypeOneBZ GetTypeOneBZ(View view, List<LinkElemData_BZ> lstElemData, int nEnumIndex = 0)
        {
            // The first instance is copied into the returned wrapper, and that first instance
            // becomes the only entry of the wrapper's LstTypesBZData, so ReCalTypesBZ on the
            // wrapper reads the records held by that entry.
            var typeOneBz = new TypeOneBZ(view, lstElemData, nEnumIndex);
            return new TypeOneBZ(typeOneBz)
            {
                LstTypesBZData = new List<TypesBaseBZ> { typeOneBz }
            };
        }

        /// <summary>
        /// 复制构造函数
        /// </summary>
        /// <param name="oneBZ"></param>
        public TypeOneBZ(TypeOneBZ oneBZ) : base(oneBZ)
        {
            OneTypeBZ = oneBZ.OneTypeBZ;
        }

        public TypeOneBZ()
        {
        }

        #region 重写计算遮罩区域数据相关

        /// <summary>
        /// 重写计算遮罩区域数据相关(因客户提的影响范围改变)
        /// </summary>
        /// <param name="paraData"></param>
        public override void CalTypesBZ(BZCalParaBaseData paraData)
        {
            // These two values are stored before dispatching, so they are set even when no case
            // matches.
            IsConstraint = paraData.IsConstraint;
            BZPtLoc = paraData.PtBZ;
            switch (OneTypeBZ)
            {
                case EnumOneTypeBZ.EBZOpening:
                    CalBZOpeningData(m_view, paraData);
                    break;
                case EnumOneTypeBZ.EBZWallEnd:
                    CalBZWallEndData(m_view, paraData);
                    break;
            }
        }

        /// <summary>
        /// 给界面使用 重新计算遮罩区域相关数据
        /// </summary>
        public override void ReCalTypesBZ()
        {
            // With no child data there is nothing to rebuild, and the existing loops are left as
            // they are.
            if (LstTypesBZData == null || LstTypesBZData.Count == 0)
            {
                return;
            }
            foreach (TypesBaseBZ bzData in LstTypesBZData)
            {
                // Entries whose relation is IsInclude are skipped; every other entry produces a
                // loop again.
                foreach (BZZhiChangData zhiChangData in bzData.LstShadeRegionBZZhiChangData)
                {
                    //重新创建应该显示出来的遮罩区域
                    if (zhiChangData.ZhiChangRelation != EnumZhiChangRelation.IsInclude)
                    {
                        CurveLoop noShadeRegion = CreateCvLoop(zhiChangData);
                        // Each non-null loop replaces the previous one, so after the loops
                        // m_shadeRegion holds the loop of the last qualifying shade record.
                        if (noShadeRegion != null) m_shadeRegion = noShadeRegion;
                    }
                }

                foreach (BZZhiChangData noShadeRegionBzZhiChangData in bzData.LstNoShadeRegionBZZhiChangData)
                {
                    //重新创建应该显示出来的无遮罩区域
                    if (noShadeRegionBzZhiChangData.ZhiChangRelation != EnumZhiChangRelation.IsInclude)
                    {
                        CurveLoop noShadeRegion = CreateCvLoop(noShadeRegionBzZhiChangData);
                        // New loops are added to whatever m_lstNoShadeRegion already contains.
                        if (noShadeRegion != null) m_lstNoShadeRegion.Add(noShadeRegion);
                    }
                }
            }
        }

        #region 遮罩区域的具体计算方法

        /// <summary>
        /// 开口构件的遮罩区域计算(2019-12-5修改)
        /// </summary>
        /// <param name="view"></param>
        /// <param name="paraData"></param>
        private void CalBZOpeningData(View view, BZCalParaBaseData paraData)
        {
            // The first element is read as the wall whose openings are searched.
            LinkWallData_BZ p2v_Wall = (LstElemData[0]) as LinkWallData_BZ;
            XYZ ve = XYZ.Zero;
            // The direction is taken from the first opening whose min or max edge has zero
            // projected distance from the marker point along VeFoot; if no opening matches, ve
            // stays XYZ.Zero.
            foreach (LinkOpeningData_BZ openingData in p2v_Wall.LstLinkOpeningData_BZ)
            {
                if (PubMathMethod.GetProjectDis(openingData.PtMin, paraData.PtBZ, openingData.VeFoot)
                    .IsEqual(0)) //垂线点在最小边上
                {
                    // A point on the min edge gives the negated foot vector, and a point on the
                    // max edge gives the foot vector itself, so the two edges point in opposite
                    // directions.
                    ve = openingData.VeFoot.Negate();
                    break;
                }

                if (PubMathMethod.GetProjectDis(openingData.PtMax, paraData.PtBZ, openingData.VeFoot)
                    .IsEqual(0)) //垂线点在最大边上
                {
                    ve = openingData.VeFoot;
                    break;
                }
            }

            //遮罩区域的构件CurWallData和LstShadeRegionBZZhiChangData与CurCalData中的构件CurCalData和LstShadeRegionBZZhiChangData是绑定的
            var lengthZhiChang = GetBZShadeRegionLength(paraData, p2v_Wall, true); //得到补正的遮罩值
            var shadeZhiChangData = new BZZhiChangData
            {
                BZPoint = paraData.PtBZ,
                LengthZhiChang = lengthZhiChang,
                VeZhiChang = ve,
                CurWallData = p2v_Wall,
                IsConstraint = paraData.IsConstraint,
                IsShadeRegion = true
            };

            // CheckZhiChangData can change the length through ref, and its result is not checked
            // here, so the shade record is added even when the check fails; the adjusted length is
            // read back for the steps below.
            CheckZhiChangData(ref shadeZhiChangData, paraData);
            lengthZhiChang = shadeZhiChangData.LengthZhiChang;
            LstShadeRegionBZZhiChangData.Add(shadeZhiChangData);
            m_shadeRegion = CreateCvLoop(shadeZhiChangData);

            //下面在计算无遮罩区域(无遮罩区域及轮廓线在下面画)
            var wallVe = view.ViewDirection.CrossProduct(ve);
            var p3 = paraData.PtBZ + wallVe * p2v_Wall.Thick / 2;
            var p4 = paraData.PtBZ + wallVe.Negate() * p2v_Wall.Thick / 2;
            // p5 and p6 are the far corners of the shade rectangle, so their midpoint is PtBZ + ve
            // * lengthZhiChang, where the unshaded region starts.
            var p5 = p3 + ve * lengthZhiChang;
            var p6 = p4 + ve * lengthZhiChang;
            //无遮罩区域
            var noShadeRegionLength = GetBZNoShadeRegionLength(paraData, p2v_Wall, true);
            // The unshaded region is only the part beyond the shade; for example, a no-shade
            // length of 1000 with a shade of 300 leaves 700, starting 300 along ve, while a
            // no-shade length of 300 or less gives nothing.
            if (paraData.IsConstraint == false || noShadeRegionLength.Lessthan_Or_Equal(lengthZhiChang))
                return; //无关联和计算出来的无遮罩区域小于遮罩区域就不再计算无遮罩区域

            var lengthZhiChangNoShade = noShadeRegionLength - lengthZhiChang;
            var noShadeZhiChangData = new BZZhiChangData
            {
                BZPoint = (p5 + p6) / 2d,
                LengthZhiChang = lengthZhiChangNoShade,
                VeZhiChang = ve,
                CurWallData = p2v_Wall,
                IsConstraint = paraData.IsConstraint,
                IsShadeRegion = false
            };

            // Unlike the shade record, a failed check drops the unshaded record completely.
            if (!CheckZhiChangData(ref noShadeZhiChangData, paraData))
                return;
            lengthZhiChangNoShade = noShadeZhiChangData.LengthZhiChang;
            LstNoShadeRegionBZZhiChangData.Add(noShadeZhiChangData);
            m_lstNoShadeRegion.Add(CreateCvLoop(noShadeZhiChangData));
        }

        /// <summary>
        /// 墙端的遮罩区域计算(2019-12-5修改)
        /// </summary>
        /// <param name="nowView"></param>
        /// <param name="paraData"></param>
        private void CalBZWallEndData(View nowView, BZCalParaBaseData paraData)
        {
            // Wall ends use the same first-element wall, and WallPath is read as a Line for its
            // direction.
            LinkWallData_BZ p2v_Wall = (LstElemData[0]) as LinkWallData_BZ;
            XYZ ve = XYZ.Zero;
            // At the start point, ve follows the line direction into the wall; at any other point,
            // it is reversed, pointing back from the end point.
            if (paraData.PtBZ.IsEqual(p2v_Wall.WallPath.GetEndPoint(0)))
            {
                ve = ((p2v_Wall.WallPath as Line).Direction);
                //垂线方向和墙线方向是同向的
            }
            else
            {
                ve = ((p2v_Wall.WallPath as Line).Direction.Negate());
                //与墙线方向相反
            }

            var lengthZhiChang = GetBZShadeRegionLength(paraData, p2v_Wall, true); //得到补正的遮罩值
            var shadeZhiChangData = new BZZhiChangData
            {
                BZPoint = paraData.PtBZ,
                LengthZhiChang = lengthZhiChang,
                VeZhiChang = ve,
                CurWallData = p2v_Wall,
                IsConstraint = paraData.IsConstraint,
                IsShadeRegion = true
            };
            CheckZhiChangData(ref shadeZhiChangData, paraData); //补遮罩区域正条件判断
            LstShadeRegionBZZhiChangData.Add(shadeZhiChangData);
            lengthZhiChang = shadeZhiChangData.LengthZhiChang;

            //下面在计算遮罩区域
            var wallVe = nowView.ViewDirection.CrossProduct(ve);
            var p1 = paraData.PtBZ + wallVe * p2v_Wall.Thick / 2;
            var p2 = paraData.PtBZ + wallVe.Negate() * p2v_Wall.Thick / 2;
            var p3 = p1 + ve * lengthZhiChang;
            var p4 = p2 + ve * lengthZhiChang;
            // The four edges are added in the order p1, p3, p4, p2 and back to p1, so each edge
            // starts where the previous one ended and the loop closes.
            AddLineToRegion(ref m_shadeRegion, p1, p3);
            AddLineToRegion(ref m_shadeRegion, p3, p4);
            AddLineToRegion(ref m_shadeRegion, p4, p2);
            AddLineToRegion(ref m_shadeRegion, p2, p1);
            //无遮罩区域
            var noShadeRegionLength = GetBZNoShadeRegionLength(paraData, p2v_Wall, true);
            if (paraData.IsConstraint == false || noShadeRegionLength.Lessthan_Or_Equal(lengthZhiChang))
                return; //无关联和计算出来的无遮罩区域小于遮罩区域就不再计算无遮罩区域
            var lengthZhiChangNoShade = noShadeRegionLength - lengthZhiChang;
            //有关联才有无遮罩区域
            var noShadeZhiChangData = new BZZhiChangData
            {
                BZPoint = (p3 + p4) / 2d,
                LengthZhiChang = lengthZhiChangNoShade,
                VeZhiChang = ve,
                CurWallData = p2v_Wall,
                IsConstraint = paraData.IsConstraint,
                IsShadeRegion = false
            };

            if (!CheckZhiChangData(ref noShadeZhiChangData, paraData))
                return; //补无遮罩区域正条件判断
            LstNoShadeRegionBZZhiChangData.Add(noShadeZhiChangData);
            m_lstNoShadeRegion.Add(CreateCvLoop(noShadeZhiChangData));
        }

        #endregion

        #region 给界面显示相关

        /// <summary>
        /// Both drawing overrides pass straight to the base implementation.
        /// </summary>
        public override List<Element> DrawNoShadeRegion(ElementId filledRegionTypeId)
        {
            return base.DrawNoShadeRegion(filledRegionTypeId);
        }

        public override Element DrawShadeRegion(ElementId filledRegionTypeId)
        {
            return base.DrawShadeRegion(filledRegionTypeId);
        }

        #endregion

        #endregion
    }

    /// <summary>
    /// 连梁构件
    /// </summary>
    [Serializable]
    public class TypeOne_ConnectBeam : TypeOneBZ
    {
        /// <summary>
        /// The base constructor's default index is used, so OneTypeBZ is set from 1, which
        /// CalTypesBZ here does not read.
        /// </summary>
        public TypeOne_ConnectBeam(View view, List<LinkElemData_BZ> lstElemData) : base(view, lstElemData)
        {
        }

        public static TypeOne_ConnectBeam GetTypeOne_ConnectBeam(View view, List<LinkElemData_BZ> lstElemData)
        {
            var typeOne_ConnectBeamBZ = new TypeOne_ConnectBeam(view, lstElemData);
            // Same wrapper pattern as GetTypeOneBZ: the returned copy lists the first instance as
            // its only child.
            return new TypeOne_ConnectBeam(typeOne_ConnectBeamBZ)
            {
                LstTypesBZData = new List<TypesBaseBZ> { typeOne_ConnectBeamBZ }
            };
        }

        /// <summary>
        /// 复制构造函数
        /// </summary>
        /// <param name="oneBZ_ConnectBeamBZ"></param>
        public TypeOne_ConnectBeam(TypeOne_ConnectBeam oneBZ_ConnectBeamBZ) : base(oneBZ_ConnectBeamBZ)
        {
        }

        public TypeOne_ConnectBeam()
        {
        }

        #region 重写计算遮罩区域数据相关

        /// <summary>
        /// 重写计算遮罩区域数据相关(因客户提的影响范围改变)
        /// </summary>
        /// <param name="paraData"></param>
        public override void CalTypesBZ(BZCalParaBaseData paraData)
        {
            // Any exception in the calculation is caught below, and the shade data is reset to
            // empty.
            try
            {
                IsConstraint = paraData.IsConstraint;
                BZPtLoc = paraData.PtBZ;

                //取得需要用到的构件
                var curWall = LstElemData.Cast<LinkElemData_BZ>().Where(b =>
                    b is LinkWallData_BZ).FirstOrNull(); //取墙构件数据
                // Without a wall element, nothing is computed and the existing shade data is kept.
                if (curWall == null) return;

                var curWallLinData = curWall as LinkWallData_BZ;
                var lstLinkBeamData = LstElemData.Cast<LinkElemData_BZ>()
                    .Where(b => b is LinkBeamData_BZ).ToList(); //取梁构件数据
                if (lstLinkBeamData == null || lstLinkBeamData.Count == 0)
                {
                    return;
                }

                //得到梁的宽度
                double maxWidth = 0;
                // Only the widest beam sets the rectangle size.
                foreach (LinkBeamData_BZ lowBeam in lstLinkBeamData)
                {
                    if (lowBeam != null && maxWidth.LessThan(lowBeam.Width))
                    {
                        maxWidth = lowBeam.Width;
                    }
                }

                //得到摆放区域长度
                var length = (maxWidth / 2 + curWallLinData.Thick) * 2;
                var vecNom = (curWallLinData.WallPath as Line).Direction; //墙线方向
                //要求根据洞口将墙分为几份，各自为单独摆放区域
                var lstPts = new List<XYZ>
                    { curWallLinData.WallPath.GetEndPoint(0), curWallLinData.WallPath.GetEndPoint(1) };
                // The list always holds an even number of points (two wall ends plus two per
                // opening), so the pairing loop below never reads past the end.
                foreach (var openingData in paraData.LstOpeningData) //将墙上的洞口的端点，也加入集合
                {
                    lstPts.Add(openingData.PtMin);
                    lstPts.Add(openingData.PtMax);
                }

                lstPts = lstPts.SortPointsWithVector(vecNom);
                var lstLstPts = new List<List<XYZ>>();
                // After sorting, consecutive pairs are the solid wall pieces between openings; for
                // example, wall 0..10 with an opening at 3..5 sorts to 0, 3, 5, 10 and pairs to
                // [0, 3] and [5, 10].
                for (int i = 0; i < lstPts.Count; i += 2)
                {
                    List<XYZ> lstMaxMinPt = new List<XYZ> { lstPts[i], lstPts[i + 1] };
                    lstLstPts.Add(lstMaxMinPt);
                }

                //找到点所在的摆放区域
                var pt = paraData.PtBZ;
                List<XYZ> lstPtMaxMin = null;
                foreach (var lstPt in lstLstPts)
                {
                    var line = Line.CreateBound(lstPt[0], lstPt[1]);
                    if (pt.GetPtLocAtLine(line, true, 0.001))
                    {
                        lstPtMaxMin = lstPt;
                        break;
                    }
                }

                // A point outside every solid piece, for example inside an opening, gives no
                // shade.
                if (lstPtMaxMin == null)
                {
                    return;
                }

                var zfLine = Line.CreateBound(lstPtMaxMin[0], lstPtMaxMin[1]); //墙分段后得到的线
                // pt1 and pt2 are the ends of the full rectangle, centred on the point along the
                // wall direction.
                var pt1 = pt + vecNom.Negate() * length / 2;
                var pt2 = pt + vecNom * length / 2; //摆放矩形是在线段上的
                var line1 = Line.CreateBound(pt1, pt2); //摆放区域矩形长度边
                //摆放区域可能有部分在墙外，此处保证摆放区域只能在墙内，将摆放区域裁剪到墙内得到的 和墙线垂直的线
                XYZ pt0 = null;
                var dic = 0d;
                // This branch is taken when the left rectangle end lies inside the wall segment;
                // the inner check on pt2 decides between the full length and a clipped length.
                if (pt1.GetPtLocAtLine(zfLine, true, 0.001)) //摆放区域在墙内
                {
                    if (pt2.GetPtLocAtLine(zfLine, true, 0.001))
                    {
                        pt0 = pt1;
                        dic = length;
                    }
                    else
                    {
                        pt0 = pt1; //摆放区域画在左边 
                        if (lstPtMaxMin[0].GetPtLocAtLine(line1, true, 0.001))
                        {
                            // Only the right end is outside, so the shade runs from pt1 to the
                            // piece end inside line1; for example, piece [5, 10], point 9 and
                            // length 4 give pt1 = 7, and 10 is used, so the length is 3.
                            dic = pt1.GetProjectDis(lstPtMaxMin[0], vecNom);
                        }
                        else //lstPtMaxMin[1]计入遮罩区
                        {
                            dic = pt1.GetProjectDis(lstPtMaxMin[1], vecNom);
                        }
                    }
                }
                else
                {
                    // Only the left end is outside, so the shade starts at the piece end inside
                    // line1 and runs to pt2; for example, piece [5, 10], point 6 and length 4 give
                    // the start 5 and length 3 up to 8.
                    if (pt2.GetPtLocAtLine(zfLine, true, 0.001)) //右边是墙，应该在左边摆放
                    {
                        if (lstPtMaxMin[0].GetPtLocAtLine(line1, true, 0.001))
                        {
                            pt0 = lstPtMaxMin[0];
                        }
                        else
                        {
                            pt0 = lstPtMaxMin[1];
                        }

                        dic = pt0.GetProjectDis(pt2, vecNom);
                    }
                    else //左右都无墙，摆放区域完全与墙相交
                    {
                        // Both ends are outside, so the rectangle covers the whole piece; for
                        // example, piece [0, 3] with a rectangle of 6 around 1.5 gives start 0 and
                        // length 3.
                        pt0 = lstPtMaxMin[0];
                        dic = lstPtMaxMin[0].GetProjectDis(lstPtMaxMin[1], vecNom);
                    }
                }

                var shadeZhiChangData = new BZZhiChangData()
                {
                    BZPoint = pt0,
                    CurWallData = curWallLinData,
                    IsConstraint = paraData.IsConstraint,
                    IsShadeRegion = true,
                    LengthZhiChang = dic, //摆放开口区域的长度
                    VeZhiChang = vecNom,
                };

                // A failed check leaves the shade list and region unchanged; no unshaded region is
                // computed for connection beams.
                if (!CheckZhiChangData(ref shadeZhiChangData, paraData)) return;

                LstShadeRegionBZZhiChangData.Add(shadeZhiChangData);
                m_shadeRegion = CreateCvLoop(shadeZhiChangData);
            }
            catch (Exception)
            {
                // On failure the shade list is replaced by a new empty list and the region by an
                // empty CurveLoop, so callers never see a half-built result.
                LstShadeRegionBZZhiChangData = new List<BZZhiChangData>();
                m_shadeRegion = new CurveLoop();
            }
        }

        #endregion
    }
}
