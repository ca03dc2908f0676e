/*
 * Finds closed loops among selected straight detail lines in a plan view and annotates them with
 * dimensions. Selected lines are chained end to end into loops, and each loop's lines are grouped
 * by direction. Every slanted group of parallel lines gets spacing dimensions for close pairs and
 * angle dimensions at their corners, and the whole loop gets one X and one Y dimension chain. The
 * view, the selected elements and two dimension types found by name are shared state, set by the
 * constructors or by TrySelectBYGJ. A caller constructs the manager, optionally selects, then
 * calls TryDimenstionBYGJ, which makes all edits in one transaction; lengths are converted from
 * millimetres to feet, the document's internal unit.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI.Selection;
using HYRevitCode.XYZUtility;
using HYRGeometry;
using HYCodeBase.Math;

namespace WallDesign.WallDetailDim
{
    /// <summary>
    /// 墙大样标尺寸管理类
    /// </summary>
    public class WallDetailDimManager
    {
        /// <summary>
        /// 平面视图
        /// </summary>
        View ViewPlan = null;

        /// <summary>
        /// 自选标注图元集合
        /// </summary>
        List<Element> LstSelectedElems = null;

        /// <summary>
        /// 对齐标注类型
        /// </summary>
        DimensionType AlignmentDimType = null;

        /// <summary>
        /// 角度标注类型
        /// </summary>
        DimensionType AngleDimType = null;

        /// <summary>
        /// 角度标注圆弧到角点的距离
        /// </summary>
        static double DimenstionOffSet = UnitUtility.MMToFeet(150.0);

        /// <summary>
        /// 对齐标注的偏移量
        /// </summary>
        static double AlignementDimOffSet = UnitUtility.MMToFeet(200.0);

        /// <summary>
        /// 需要标注的平行线的最大间距
        /// </summary>
        static double DimensionBetweenWallDistance = UnitUtility.MMToFeet(450.0);

        /// <summary>
        /// 容差
        /// </summary>
        static double Tolerance = UnitUtility.MMToFeet(1.0);

        /// <summary>
        /// 构造方法
        /// </summary>
        /// <param name="curDoc"></param>
        public WallDetailDimManager(Document curDoc)
        {
            // The list is created before the null checks, so even a manager built without a usable
            // view has an empty, non-null selection.
            LstSelectedElems = new List<Element>();
            // Without an active view the manager keeps ViewPlan and both dimension types null, and
            // TrySelectBYGJ then returns false.
            if (null == curDoc || null == curDoc.ActiveView)
            {
                return;
            }
            ViewPlan = curDoc.ActiveView;
            // Both types are looked up by exact name in the view's document; a missing name leaves
            // the field null, and alignment dimensions then keep the type they were created with.
            AlignmentDimType = GetDimensionType("1.5mm/200");
            // AngleDimType is passed straight into AngularDimension.Create later, unlike the
            // alignment type, which is applied only when non-null.
            AngleDimType = GetDimensionType("1.5mm/150");
        }

        /// <summary>
        /// 构造方法
        /// </summary>
        /// <param name="viewPlan"></param>
        /// <param name="lstElems"></param>
        public WallDetailDimManager(View viewPlan, List<Element> lstElems)
        {
            // Same initialisation as the document constructor, but the elements come from the
            // caller instead of an interactive pick.
            LstSelectedElems = new List<Element>();
            // A null or empty list leaves the view and both dimension types unset, as with a
            // missing active view.
            if (null == viewPlan || null == lstElems || lstElems.Count < 1)
            {
                return;
            }
            ViewPlan = viewPlan;
            // The caller's elements are copied into the manager's own list; no type filtering
            // happens here, unlike TrySelectBYGJ, which keeps only detail lines.
            LstSelectedElems.AddRange(lstElems);
            AlignmentDimType = GetDimensionType("1.5mm/200");
            AngleDimType = GetDimensionType("1.5mm/150");
        }

        /// <summary>
        /// 选择边框
        /// </summary>
        /// <param name="userSel"></param>
        /// <returns></returns>
        public bool TrySelectBYGJ(Selection userSel)
        {
            // Picking needs the view's document to resolve the picked references, so a manager
            // without a view cannot select.
            if (null == userSel || null == ViewPlan)
            {
                return false;
            }
            IList<Reference> lstSelRefs = null;
            // PickObjects throws when the user cancels; the empty catch turns that into a null
            // result, which the next check reports as false while keeping the previous selection.
            try
            {
                lstSelRefs = userSel.PickObjects(ObjectType.Element, new WallDetailDimSelection(), "选择不易固结的结构层的外边线");
            }
            catch { }
            if (null == lstSelRefs || lstSelRefs.Count < 1)
            {
                return false;
            }
            // The old selection is cleared only after a non-empty pick, and only DetailLine
            // elements from it are kept.
            LstSelectedElems.Clear();
            foreach (var item in lstSelRefs)
            {
                DetailLine line = ViewPlan.Document.GetElement(item) as DetailLine;
                if (null != line)
                {
                    LstSelectedElems.Add(line);
                }
            }
            return true;
        }

        /// <summary>
        /// 标注边框
        /// </summary>
        /// <returns></returns>
        public bool TryDimenstionBYGJ()
        {
            // Only a null list is rejected here; an empty selection simply yields no loops below.
            if (null == LstSelectedElems)
            {
                return false;
            }
            // Loops are keyed 1, 2, 3 and so on, in the order GetCurveLoop closes them.
            Dictionary<int, WallBYGJCurveLoopData> dicAllLoops = new Dictionary<int, WallBYGJCurveLoopData>();
            GetCurveLoop(ref dicAllLoops);
            // Without a closed loop no transaction is opened and nothing is drawn.
            if (null == dicAllLoops || dicAllLoops.Count < 1)
            {
                return false;
            }
            // Dimensions and any helper detail curves for every loop are created inside this one
            // transaction, so an exception anywhere rolls back the whole batch.
            using (Transaction ts = new Transaction(ViewPlan.Document, "标注边框"))
            {
                try
                {
                    if (TransactionStatus.Started == ts.Start())
                    {
                        foreach (int iTemp in dicAllLoops.Keys)
                        {
                            List<Element> lstCurrentLoopElm = dicAllLoops[iTemp].CvLoopElems;
                            // Loops with fewer than three lines or points are skipped here as
                            // well, although GetCurveLoop already stores only larger ones.
                            if (null == lstCurrentLoopElm || lstCurrentLoopElm.Count < 3)
                            {
                                continue;
                            }
                            List<XYZ> lstCurrenLoPts = dicAllLoops[iTemp].CvLoopPts;
                            if (null == lstCurrenLoPts || lstCurrenLoPts.Count < 3)
                            {
                                continue;
                            }
                            DimensionLoop(lstCurrentLoopElm, lstCurrenLoPts);
                        }
                        ts.Commit();
                    }
                }
                catch (Exception)
                {
                    // Any exception rolls the transaction back; the method still returns true
                    // below, so the return value only says that loops were found.
                    if (null != ts && ts.HasStarted())
                    {
                        ts.RollBack();
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// 归类细节，获取所有曲线环
        /// </summary>
        private void GetCurveLoop(ref Dictionary<int, WallBYGJCurveLoopData> dicAllLoops)
        {
            // Works on a copy so that consuming elements while chaining loops leaves
            // LstSelectedElems unchanged.
            List<Element> lstElemsTemp = new List<Element>();
            lstElemsTemp.AddRange(LstSelectedElems);
            // 遍历图元
            for (int i = 0; i < lstElemsTemp.Count; i++)
            {
                // Each pass takes the element at i as the seed of a new loop.
                Element ele = lstElemsTemp.ElementAt(i);
                // 如果曲线未处理
                if (null != ele)
                {
                    // Removing the seed and stepping i back makes the next pass look at the same
                    // index, which then holds the next unconsumed element; lines absorbed into a
                    // loop by GetBorderFirstPt are removed from this same list and never seed
                    // again.
                    lstElemsTemp.RemoveAt(i);
                    i--;
                    XYZ ptStart = null;
                    XYZ ptEnd = null;
                    // Curves that are not straight lines are dropped without forming a loop.
                    if (!TryGetElePoints(ele, ref ptStart, ref ptEnd)
                        || null == ptEnd || null == ptStart)
                    {
                        continue;
                    }
                    // The seed's endpoints are ordered by GetMaxMinPoints; the walk starts at
                    // loopFirstPt and the loop counts as closed when it reaches loopEndPt, the
                    // seed's other end.
                    XYZ loopFirstPt = null;
                    XYZ loopEndPt = null;
                    // 初始化
                    GetMaxMinPoints(ptStart, ptEnd, ref loopFirstPt, ref loopEndPt);
                    List<Element> lstLoopElms = new List<Element>();
                    lstLoopElms.Add(ele);
                    List<XYZ> lstLoopPts = new List<XYZ>();
                    // The point list starts with the walk's start vertex and gains one vertex for
                    // each line joined.
                    lstLoopPts.Add(loopFirstPt);
                    bool bCurveLoopClosed = false;
                    // 找闭合线段
                    while (true)
                    {
                        // Each step moves an unused line touching the current vertex into
                        // lstLoopElms and returns its far end; null means the chain is open at
                        // this vertex.
                        XYZ borderFirstPoint = GetBorderFirstPt(loopFirstPt, ref lstElemsTemp, ref lstLoopElms);
                        if (null == borderFirstPoint)
                        {
                            bCurveLoopClosed = false;
                            break;
                        }
                        else
                        {
                            lstLoopPts.Add(borderFirstPoint);
                        }
                        // Example: for a square with sides A (the seed, p0 to p1), B, C and D, the
                        // walk from p0 passes D, C and B and stops at p1, giving points p0, p3,
                        // p2, p1 and elements A, D, C, B.
                        if (Geometry.IsEqual(borderFirstPoint, loopEndPt))
                        {
                            bCurveLoopClosed = true;
                            break;
                        }
                        loopFirstPt = borderFirstPoint;
                    }
                    // A three-line loop yields only three points and is discarded here, so only
                    // loops of four or more lines are stored; lines of an open chain are discarded
                    // too and stay consumed, so they cannot join a later loop.
                    if (lstLoopElms.Count <= 2 || lstLoopPts.Count <= 3 || !bCurveLoopClosed)
                    {
                        continue;
                    }
                    // The stored lists keep walk order, so neighbouring indices in CvLoopElems are
                    // adjacent sides and the last element touches the first; IsDimExist and
                    // GetAngleDimAssistData rely on that wrap-around.
                    WallBYGJCurveLoopData cvLoop = new WallBYGJCurveLoopData();
                    cvLoop.CvLoopPts = new List<XYZ>();
                    cvLoop.CvLoopPts.AddRange(lstLoopPts);
                    cvLoop.CvLoopElems = new List<Element>();
                    cvLoop.CvLoopElems.AddRange(lstLoopElms);
                    dicAllLoops.Add(dicAllLoops.Count + 1, cvLoop);
                }
            }
        }

        /// <summary>
        /// 找边界开始点
        /// </summary>
        /// <param name="ptLoopSP"></param>
        /// <param name="lstElemsLeft">待删除的</param>
        /// <param name="lstLoopElms"></param>
        /// <returns></returns>
        private XYZ GetBorderFirstPt(XYZ ptLoopSP, ref List<Element> lstElemsLeft, ref List<Element> lstLoopElms)
        {
            if (null == ptLoopSP || null == lstElemsLeft || null == lstLoopElms)
            {
                return null;
            }
            // Linear scan: the first remaining line with an endpoint equal to the vertex within
            // Geometry.IsEqual's tolerance wins, so where several lines meet, list order decides
            // which one joins.
            for (int i = 0; i < lstElemsLeft.Count; i++)
            {
                Element ele = lstElemsLeft.ElementAt(i);
                if (ele == null)
                {
                    continue;
                }
                XYZ ptStart = null;
                XYZ ptEnd = null;
                if (TryGetElePoints(ele, ref ptStart, ref ptEnd)
                    && null != ptEnd && null != ptStart)
                {
                    //连接点
                    if (Geometry.IsEqual(ptLoopSP, ptStart))
                    {
                        // The far endpoint is returned (ptEnd when the match is at the start) so
                        // the caller continues the walk from there.
                        lstElemsLeft.RemoveAt(i);
                        lstLoopElms.Add(ele);
                        return ptEnd;
                    }
                    else if (Geometry.IsEqual(ptLoopSP, ptEnd))
                    {
                        // Mirror case: the line touches the vertex with its end, so its start is
                        // the next vertex.
                        lstLoopElms.Add(ele);
                        lstElemsLeft.RemoveAt(i);
                        return ptStart;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// 标注环
        /// </summary>
        /// <param name="lstLoopElms"></param>
        /// <param name="lstLoopPts"></param>
        private void DimensionLoop(List<Element> lstLoopElms, List<XYZ> lstLoopPts)
        {
            if (null == lstLoopElms || lstLoopElms.Count < 3)
            {
                return;
            }
            //线的方向
            Dictionary<XYZ, List<Element>> dicDirCurveLists = GetDirCurveLists(lstLoopElms);
            // Null or empty grouping means no line of the loop had readable straight-line points.
            if (null == dicDirCurveLists || dicDirCurveLists.Count < 1)
            {
                return;
            }
            // Shared across all direction groups of this loop, so a corner already given an angle
            // dimension by one group is not dimensioned again by another.
            Dictionary<XYZ, XYZ> dicSingleDimPoints = new Dictionary<XYZ, XYZ>();
            foreach (XYZ ptTemp in dicDirCurveLists.Keys)
            {
                List<Element> lstEleByDir = dicDirCurveLists[ptTemp];
                // A direction with a single line has no parallel partner to measure against.
                if (null == lstEleByDir || lstEleByDir.Count < 2)
                {
                    continue;
                }
                // Lines parallel to the X or Y axis are covered by the axis chains at the end, so
                // only slanted groups get spacing and angle dimensions.
                if (XYZUtilityMethod.IsParallel(ptTemp, XYZ.BasisX, Tolerance) ||
                     XYZUtilityMethod.IsParallel(ptTemp, XYZ.BasisY, Tolerance))
                {
                    continue;
                }
                // AlignmentDimLoop sorts lstEleByDir in place and AngleDimensionLoop sorts the
                // same list again, so the incoming order does not matter.
                AlignmentDimLoop(ptTemp, lstEleByDir);
                AngleDimensionLoop(ptTemp, lstEleByDir, lstLoopElms, lstLoopPts, ref dicSingleDimPoints);
            }
            // Every stored loop gets the overall X and Y dimension chains, including loops with no
            // slanted group.
            AlignmentDimLoop(lstLoopElms);
        }

        /// <summary>
        /// 获取环上方向相同的线集合
        /// </summary>
        /// <param name="lstLoopElms"></param>
        /// <returns></returns>
        private Dictionary<XYZ, List<Element>> GetDirCurveLists(List<Element> lstLoopElms)
        {
            if (null == lstLoopElms || lstLoopElms.Count < 3)
            {
                return null;
            }
            // Keys are the normalised direction of the first line found in each group; later lines
            // join a group when parallel to its key within Tolerance.
            Dictionary<XYZ, List<Element>> dicReuslt = new Dictionary<XYZ, List<Element>>();
            foreach (Element elem in lstLoopElms)
            {
                XYZ ptS = null;
                XYZ ptE = null;
                // Lines whose straight-line points cannot be read are left out of every group.
                if (TryGetElePoints(elem, ref ptS, ref ptE) && null != ptE && null != ptS)
                {
                    XYZ currentDir = (ptE - ptS).Normalize();
                    bool bParall = false;
                    // Only the first matching key receives the line, so each line belongs to
                    // exactly one group.
                    foreach (XYZ dir in dicReuslt.Keys)
                    {
                        if (XYZUtilityMethod.IsParallel(currentDir, dir, Tolerance))
                        {
                            dicReuslt[dir].Add(elem);
                            bParall = true;
                            break;
                        }
                    }
                    if (!bParall)
                    {
                        List<Element> lstTemp = new List<Element>();
                        lstTemp.Add(elem);
                        dicReuslt.Add(currentDir, lstTemp);
                    }
                }
            }
            return dicReuslt;
        }

        /// <summary>
        /// 沿X、Y轴标注对齐标注
        /// </summary>
        /// <param name="lstLoopElms"></param>
        private void AlignmentDimLoop(List<Element> lstLoopElms)
        {
            if (null == lstLoopElms || lstLoopElms.Count < 3)
            {
                return;
            }
            // One reference array per axis; each becomes one dimension chain.
            ReferenceArray refXArr = new ReferenceArray();
            ReferenceArray refYArr = new ReferenceArray();
            double dZValue = 0.0;
            List<double> lstXValues = new List<double>();
            List<double> lstYValues = new List<double>();
            // GetDirEles seeds each array with a pair of references and records their coordinates
            // before the per-line references below are added.
            GetDirEles(lstLoopElms, true, ref refXArr, ref lstXValues);
            GetDirEles(lstLoopElms, false, ref refYArr, ref lstYValues);
            // Each line's start-point reference joins the X chain when its X coordinate is more
            // than about 1 mm from every X already recorded, and likewise for Y, so lines sharing
            // a coordinate contribute one reference.
            foreach (Element ele in lstLoopElms)
            {
                DetailLine line = ele as DetailLine;
                if (null == line)
                {
                    continue;
                }
                Reference lineRef = line.GeometryCurve.GetEndPointReference(0);
                if (null == lineRef)
                {
                    continue;
                }
                XYZ ptS = null;
                XYZ ptE = null;
                TryGetElePoints(line, ref ptS, ref ptE);
                if (!UniquePts(ptS.X, ref lstXValues))
                {
                    refXArr.Append(lineRef);
                }
                if (!UniquePts(ptS.Y, ref lstYValues))
                {
                    refYArr.Append(lineRef);
                }
                // The dimension lines are placed at the Z of the last line visited.
                dZValue = ptS.Z;
            }
            // Large starting values so that the first recorded coordinate replaces them.
            double minX = 10000000000.0;
            double minY = 10000000000.0;
            foreach (double value in lstXValues)
            {
                if (Geometry.LessThan(value, minX))
                {
                    minX = value;
                }
            }
            foreach (double value in lstYValues)
            {
                if (Geometry.LessThan(value, minY))
                {
                    minY = value;
                }
            }
            //对齐标注
            XYZ startPt = new XYZ(minX - AlignementDimOffSet, minY - AlignementDimOffSet, dZValue);
            // These short lines fix only the position and direction of each chain: the X chain
            // runs horizontally below the loop and the Y chain vertically to its left.
            XYZ xEndPt = startPt + XYZ.BasisX * AlignementDimOffSet;
            XYZ yEndPt = startPt + XYZ.BasisY * AlignementDimOffSet;
            Dimension xdim = ViewPlan.Document.Create.NewDimension(ViewPlan, Line.CreateBound(startPt, xEndPt), refXArr);
            if (null != xdim && null != AlignmentDimType)
            {
                xdim.DimensionType = AlignmentDimType;
            }
            //对齐标注
            Dimension ydim = ViewPlan.Document.Create.NewDimension(ViewPlan, Line.CreateBound(startPt, yEndPt), refYArr);
            if (null != ydim && null != AlignmentDimType)
            {
                ydim.DimensionType = AlignmentDimType;
            }
        }

        /// <summary>
        /// 获取某一轴向标注的起始参照
        /// </summary>
        /// <param name="lstLoopElms"></param>
        /// <param name="bX"></param>
        /// <param name="refXArr"></param>
        /// <param name="lstXvalues"></param>
        private void GetDirEles(List<Element> lstLoopElms, bool bX, ref ReferenceArray refXArr, ref List<double> lstXvalues)
        {
            // bX selects which axis the chain measures and which coordinate is recorded.
            XYZ dirTemp = bX ? XYZ.BasisX : XYZ.BasisY;
            // First choice: a line parallel to the requested axis, whose two endpoint references
            // already differ along that axis.
            foreach (Element ele in lstLoopElms)
            {
                DetailLine line = ele as DetailLine;
                if (null == line)
                {
                    continue;
                }
                XYZ ptS = null;
                XYZ ptE = null;
                TryGetElePoints(line, ref ptS, ref ptE);
                if (XYZUtilityMethod.IsParallel((ptE - ptS).Normalize(), dirTemp, Tolerance))
                {
                    Reference refS = line.GeometryCurve.GetEndPointReference(0);
                    Reference refE = line.GeometryCurve.GetEndPointReference(1);
                    if (null != refS && null != refE)
                    {
                        refXArr.Append(refS);
                        refXArr.Append(refE);
                        // Both coordinates along the axis are recorded, so AlignmentDimLoop does
                        // not add another start point at either coordinate.
                        double value1 = bX ? ptS.X : ptS.Y;
                        double value2 = bX ? ptE.X : ptE.Y;
                        UniquePts(value1, ref lstXvalues);
                        UniquePts(value2, ref lstXvalues);
                        // Only one pair of starting references is taken.
                        return;
                    }
                }
            }
            // Fallback when no line is parallel to the axis: the first DetailLine's start
            // reference is paired with a new 2 mm helper detail curve drawn from its end.
            foreach (Element ele in lstLoopElms)
            {
                DetailLine line = ele as DetailLine;
                if (null == line)
                {
                    continue;
                }
                Reference refS = line.GeometryCurve.GetEndPointReference(0);
                Reference refE = null;
                if (null != refS)
                {
                    XYZ ptS = null;
                    XYZ ptE = null;
                    TryGetElePoints(line, ref ptS, ref ptE);
                    // The helper runs across the measured axis, along +Y for the X chain and along
                    // -X for the Y chain, so its reference stands for the line's end coordinate on
                    // that axis.
                    XYZ newDir = bX ? XYZ.BasisY : -XYZ.BasisX;
                    XYZ newPTS = ptE;
                    XYZ newPTE = newPTS + newDir * UnitUtility.MMToFeet(2.0);
                    // This adds an element to the document, so it must run inside the caller's
                    // open transaction.
                    DetailCurve newline = ViewPlan.Document.Create.NewDetailCurve(ViewPlan, Autodesk.Revit.DB.Line.CreateBound(newPTS, newPTE));
                    if (null != newline)
                    {
                        refE = new Reference(newline);
                        refXArr.Append(refS);
                        refXArr.Append(refE);
                        double value1 = bX ? ptS.X : ptS.Y;
                        double value2 = bX ? ptE.X : ptE.Y;
                        UniquePts(value1, ref lstXvalues);
                        UniquePts(value2, ref lstXvalues);
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// 判断是否重复坐标的线
        /// </summary>
        /// <param name="dValue"></param>
        /// <param name="lstValues"></param>
        private bool UniquePts(double dValue, ref List<double> lstValues)
        {
            // The threshold is 1 mm in feet plus 1e-5 slack; example: with 0.0 recorded, 0.002 ft
            // (about 0.6 mm) counts as present and is not added, while 0.01 ft (about 3 mm) is
            // added and the call returns false.
            double OffSet = UnitUtility.MMToFeet(1.0);
            // A true result means some recorded value lies within the threshold; a false result
            // means the value was new and has just been recorded.
            foreach (double db in lstValues)
            {
                if (Geometry.IsEqual(db, dValue))
                {
                    return true;
                }
                else if (Math.Abs(db - dValue) < OffSet + 1e-5)
                {
                    return true;
                }
            }
            // Recording here is a side effect that every caller relies on to build the coordinate
            // lists.
            lstValues.Add(dValue);
            return false;
        }

        /// <summary>
        /// 沿垂直方向标注一组平行线
        /// </summary>
        /// <param name="normal"></param>
        /// <param name="lstEles"></param>
        private void AlignmentDimByNormal(XYZ normal, List<Element> lstEles)
        {
            if (null == normal || null == lstEles || lstEles.Count < 2)
            {
                return;
            }
            XYZ ptMin = null;
            XYZ ptMax = null;
            // ptMin and ptMax are the extreme projections of all endpoints onto an axis through
            // the first line's start along normal.
            GetMaxMinPoints(normal, lstEles, ref ptMin, ref ptMax);
            if (null == ptMin || null == ptMax)
            {
                return;
            }
            // A quarter turn about Z; only OfVector is used, so the rotation centre has no effect
            // and dimDir is normal turned 90 degrees counterclockwise.
            Transform trans = Transform.CreateRotationAtPoint(XYZ.BasisZ, Math.PI / 2, ptMin);
            XYZ lineDir = (ptMax - ptMin).Normalize();
            XYZ dimDir = trans.OfVector(normal).Normalize();
            // ptMin is overwritten first, so both ends of the dimension line are measured from the
            // original ptMax: 200 mm further along the group and 200 mm across it.
            ptMin = ptMax + lineDir * AlignementDimOffSet;
            ptMax += dimDir * AlignementDimOffSet;
            // References are ordered by position along dimDir, and DimReferenceComparer removes
            // those it treats as equal.
            ReferenceArray reArr = GetMaxMinPoints(dimDir, lstEles);
            Dimension newDim = ViewPlan.Document.Create.NewDimension(ViewPlan, Line.CreateBound(ptMin, ptMax), reArr);
            if (null != newDim && null != AlignmentDimType)
            {
                newDim.DimensionType = AlignmentDimType;
            }
        }

        /// <summary>
        /// 标注对齐标注
        /// </summary>
        /// <param name="normal"></param>
        /// <param name="lstEles"></param>
        private void AlignmentDimLoop(XYZ normal, List<Element> lstEles)
        {
            if (null == normal || null == lstEles || lstEles.Count < 2)
            {
                return;
            }
            // Groups within 0.01 ft of a unit axis vector are skipped; this distance test assumes
            // normal has unit length, as the normalised keys from GetDirCurveLists do.
            if (normal.DistanceTo(XYZ.BasisX) < 0.01
                || normal.DistanceTo(XYZ.BasisY) < 0.01
                || normal.DistanceTo(-XYZ.BasisX) < 0.01
                || normal.DistanceTo(-XYZ.BasisY) < 0.01)
            {
                return;
            }
            XYZ ptMin = null;
            XYZ ptMax = null;
            GetMaxMinPoints(normal, lstEles, ref ptMin, ref ptMax);
            if (null == ptMin || null == ptMax)
            {
                return;
            }
            // lineDir runs along the lines; SortLinesByNormal turns it a quarter turn to order the
            // lines across the group.
            XYZ lineDir = (ptMax - ptMin).Normalize();
            SortLinesByNormal(lineDir, ref lstEles);
            // Lines are taken in sorted pairs (0,1), (2,3) and so on; a trailing odd line gets no
            // partner.
            for (int i = 0; i < lstEles.Count - 1; i += 2)
            {
                List<Element> lstTemp = new List<Element>();
                lstTemp.Add(lstEles.ElementAt(i));
                lstTemp.Add(lstEles.ElementAt(i + 1));
                XYZ currrentMinPt = null;
                XYZ currentMaxPt = null;
                // The pair's overall extent along the lines gives a midpoint, and projecting it
                // onto each line's infinite extension yields two points on a common perpendicular.
                GetMaxMinPoints(lineDir, lstTemp, ref currrentMinPt, ref currentMaxPt);
                if (null == currrentMinPt || null == currentMaxPt)
                {
                    continue;
                }
                XYZ ptMiddle = Geometry.CalculatMidPoint(currrentMinPt, currentMaxPt);
                if (null == ptMiddle)
                {
                    continue;
                }
                DetailLine line1 = lstEles.ElementAt(i) as DetailLine;
                DetailLine line2 = lstEles.ElementAt(i + 1) as DetailLine;
                if (null == line1 || null == line2)
                {
                    continue;
                }
                XYZ projectPt4Line1 = GetProjectlinePt(line1, ptMiddle);
                XYZ projectPt4Line2 = GetProjectlinePt(line2, ptMiddle);
                if (null == projectPt4Line1 || null == projectPt4Line2)
                {
                    continue;
                }
                double value = projectPt4Line1.DistanceTo(projectPt4Line2);
                if (Geometry.Greaterthan_Or_Equal(value, DimensionBetweenWallDistance))
                {
                    continue;
                }
                // Zero spacing means the two lines are collinear; i-- together with the loop's i
                // += 2 shifts the pairing by one, so the second line is next paired with the line
                // after it.
                if (Geometry.IsEqual(value, 0.0))
                {
                    i--;
                    continue;
                }
                // References to the whole lines, not to endpoints, so the dimension measures the
                // distance between the two lines.
                ReferenceArray reArr = new ReferenceArray();
                reArr.Append(new Reference(line1));
                reArr.Append(new Reference(line2));
                // The dimension line lies on the common perpendicular between the two projected
                // points.
                Dimension newDim = ViewPlan.Document.Create.NewDimension(ViewPlan, Line.CreateBound(projectPt4Line1, projectPt4Line2), reArr);
                if (null != newDim && null != AlignmentDimType)
                {
                    newDim.DimensionType = AlignmentDimType;
                }
            }
        }

        /// <summary>
        /// 按投影排序并去重后获取线的参照
        /// </summary>
        private ReferenceArray GetMaxMinPoints(XYZ normal, List<Element> lstEles)
        {
            //方便投影
            Autodesk.Revit.DB.Line lineDirection = null;
            //存储投影结果和参照
            List<DimReferenceData> lstResults = new List<DimReferenceData>();
            // Each DetailLine is projected by its start point only, onto an axis through the first
            // line's start along normal; other elements are skipped.
            foreach (Element elem in lstEles)
            {
                DetailLine line = elem as DetailLine;
                if (null == line)
                {
                    continue;
                }
                XYZ ptS = null;
                XYZ ptE = null;
                TryGetElePoints(line, ref ptS, ref ptE);
                if (null == lineDirection)
                {
                    lineDirection = Autodesk.Revit.DB.Line.CreateUnbound(ptS, normal);
                }
                DimReferenceData newProjectInfo = new DimReferenceData();
                newProjectInfo.DimElem = line;
                newProjectInfo.LineReference = new Reference(line);
                newProjectInfo.ProjectResult = lineDirection.Project(ptS);
                lstResults.Add(newProjectInfo);
            }
            // Ordering by projection parameter lays the references out in position order along
            // normal, and Distinct with DimReferenceComparer then drops entries that comparer
            // treats as equal.
            lstResults = lstResults.OrderBy(c => c.ProjectResult.Parameter).Distinct(new DimReferenceComparer()).ToList();
            ReferenceArray reArr = new ReferenceArray();
            foreach (DimReferenceData temp in lstResults)
            {
                if (null != temp)
                {
                    reArr.Append(temp.LineReference);
                }
            }
            return reArr;
        }

        /// <summary>
        /// 角度标注（按已有标注判断）
        /// </summary>
        /// <param name="lstLoopElms"></param>
        /// <param name="normal"></param>
        /// <param name="lstEles"></param>
        /// <param name="lstLoopPts"></param>
        private void AngleDimensionLoopByExist(List<Element> lstLoopElms, XYZ normal, List<Element> lstEles, List<XYZ> lstLoopPts)
        {
            if (null == normal || null == lstEles || lstEles.Count < 2)
            {
                return;
            }
            // Axis-aligned groups are not angle-dimensioned here.
            if ((XYZUtilityMethod.IsParallel(normal, XYZ.BasisX, Tolerance))
                ||
                (XYZUtilityMethod.IsParallel(normal, XYZ.BasisY, Tolerance))
                )
            {
                return;
            }
            XYZ ptMin = null;
            XYZ ptMax = null;
            GetMaxMinPoints(normal, lstEles, ref ptMin, ref ptMax);
            if (null == ptMin || null == ptMax)
            {
                return;
            }
            XYZ lineDir = (ptMax - ptMin).Normalize();
            SortLinesByNormal(lineDir, ref lstEles);
            // Each sorted pair gets at most one angle dimension: acute corners (false) of line1
            // then line2 are tried first, then corners other than right angles (true) of line1
            // then line2; the first success ends the attempt for that pair.
            for (int i = 0; i < lstEles.Count - 1; i += 2)
            {
                DetailLine line1 = lstEles.ElementAt(i) as DetailLine;
                DetailLine line2 = lstEles.ElementAt(i + 1) as DetailLine;

                if (null == line1 || null == line2)
                {
                    continue;
                }
                if (IsDimExist(line1, lstLoopElms, lstLoopPts, false))
                {
                    continue;
                }
                if (IsDimExist(line2, lstLoopElms, lstLoopPts, false))
                {
                    continue;
                }
                if (IsDimExist(line1, lstLoopElms, lstLoopPts, true))
                {
                    continue;
                }
                // The last result is not needed because the pair is finished either way.
                IsDimExist(line2, lstLoopElms, lstLoopPts, true);
            }
        }

        /// <summary>
        /// 标注是否已经存在
        /// </summary>
        /// <param name="line1"></param>
        /// <param name="lstLoopElms"></param>
        /// <param name="lstLoopPts"></param>
        /// <param name="bCN80"></param>
        /// <returns></returns>
        private bool IsDimExist(DetailLine line1, List<Element> lstLoopElms, List<XYZ> lstLoopPts, bool bCN80)
        {
            if (null == line1 || null == lstLoopElms || lstLoopElms.Count < 1)
            {
                return false;
            }
            // Lines are matched by element Id, and loop order gives the neighbours: index 0's
            // previous is the last element, and the last element's next is index 0.
            for (int i = 0; i < lstLoopElms.Count; i++)
            {
                DetailLine line2 = lstLoopElms.ElementAt(i) as DetailLine;
                if (null != line2 && line2.Id.Equals(line1.Id))
                {
                    int iPreIndex = (i == 0) ? lstLoopElms.Count - 1 : (i - 1);
                    int iNextIndex = (i == lstLoopElms.Count - 1) ? 0 : (i + 1);
                    DetailLine linePre = lstLoopElms.ElementAt(iPreIndex) as DetailLine;
                    DetailLine lineNext = lstLoopElms.ElementAt(iNextIndex) as DetailLine;
                    if (null == linePre || null == lineNext)
                    {
                        return false;
                    }
                    XYZ arcPointStart = null;
                    XYZ arcPointEnd = null;
                    XYZ arcCenter = null;
                    // The corner with the previous line is tried before the corner with the next
                    // line, and at most one angular dimension is created per call.
                    if (IsShowAngleDimension(line1, linePre, bCN80, lstLoopPts, ref arcPointStart, ref arcPointEnd, ref arcCenter))
                    {
                        List<Reference> lstReferenceArray = new List<Reference>();
                        lstReferenceArray.Add(new Reference(line1));
                        lstReferenceArray.Add(new Reference(linePre));
                        // The arc's start and end lie on the two sides and arcCenter is a point on
                        // the arc between them, all at DimenstionOffSet from the corner.
                        Arc arc = Arc.Create(arcPointStart, arcPointEnd, arcCenter);
                        AngularDimension.Create(ViewPlan.Document, ViewPlan, arc, lstReferenceArray, AngleDimType);
                        return true;
                    }
                    else if (IsShowAngleDimension(line1, lineNext, bCN80, lstLoopPts, ref arcPointStart, ref arcPointEnd, ref arcCenter))
                    {
                        List<Reference> lstReferenceArray = new List<Reference>();
                        lstReferenceArray.Add(new Reference(line1));
                        lstReferenceArray.Add(new Reference(lineNext));
                        Arc arc = Arc.Create(arcPointStart, arcPointEnd, arcCenter);
                        AngularDimension.Create(ViewPlan.Document, ViewPlan, arc, lstReferenceArray, AngleDimType);
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// 获取两条线段上满足标注条件的点
        /// </summary>
        /// <param name="line1"></param>
        /// <param name="line2"></param>
        /// <param name="bCN80"></param>
        /// <param name="lstLoopPts"></param>
        /// <param name="arcPointStart"></param>
        /// <param name="arcPointEnd"></param>
        /// <param name="arcCenter">圆弧上的点</param>
        private bool IsShowAngleDimension(DetailLine line1, DetailLine line2, bool bCN80, List<XYZ> lstLoopPts, ref XYZ arcPointStart, ref XYZ arcPointEnd, ref XYZ arcCenter)
        {
            XYZ ltStart = null;
            XYZ ltEnd = null;
            TryGetElePoints(line1, ref ltStart, ref ltEnd);

            XYZ lnStart = null;
            XYZ lnEnd = null;
            TryGetElePoints(line2, ref lnStart, ref lnEnd);

            XYZ newArcCenter = null;
            XYZ arcDir1 = null;
            XYZ arcDir2 = null;
            // The shared corner is found by comparing endpoints; the final else assumes the two
            // ends meet. Each direction points from the corner along its own line.
            if (Geometry.IsEqual(ltStart, lnStart))
            {
                newArcCenter = ltStart;
                arcDir1 = (ltEnd - ltStart).Normalize();
                arcDir2 = (lnEnd - lnStart).Normalize();
            }
            else if (Geometry.IsEqual(ltStart, lnEnd))
            {
                newArcCenter = ltStart;
                arcDir1 = (ltEnd - ltStart).Normalize();
                arcDir2 = (lnStart - lnEnd).Normalize();
            }
            else if (Geometry.IsEqual(ltEnd, lnStart))
            {
                newArcCenter = ltEnd;
                arcDir1 = (ltStart - ltEnd).Normalize();
                arcDir2 = (lnEnd - lnStart).Normalize();
            }
            else
            {
                newArcCenter = ltEnd;
                arcDir1 = (ltStart - ltEnd).Normalize();
                arcDir2 = (lnStart - lnEnd).Normalize();
            }
            // AngleTo gives the unsigned angle between the sides, from 0 to π; with bCN80 false
            // only acute corners pass the next test, and with bCN80 true every corner except a
            // right angle passes.
            double angle = arcDir1.AngleTo(arcDir2);
            //夹角条件判断
            if (bCN80 ? Geometry.IsEqualAngles(angle, Math.PI / 2) : Geometry.Greaterthan_Or_Equal(angle, Math.PI / 2))
            {
                return false;
            }

            // AngleOnPlaneTo measures counterclockwise about Z from 0 to 2π, so it equals angle
            // only when arcDir2 lies counterclockwise from arcDir1; example: arcDir1 (1,0,0) and
            // arcDir2 (0.6,0.8,0) give about 53.13 degrees both ways, so bClockWise is true and
            // the bisector is at about 26.57 degrees.
            double angleOnPlaneTo = arcDir1.AngleOnPlaneTo(arcDir2, XYZ.BasisZ);
            bool bClockWise = Geometry.IsEqualAngles(angle, angleOnPlaneTo);
            double dAngle = (bClockWise) ? angle : -angle;

            //判断是否在多边环内部
            Transform trans = Transform.CreateRotationAtPoint(XYZ.BasisZ, dAngle * 0.5, newArcCenter);
            // Rotating arcDir1 by half the signed angle gives the corner's bisector; a probe point
            // 2 mm along it is passed to PointInPloygon with the loop points, and a result of 1
            // rejects the corner.
            XYZ tempPT = trans.OfVector(arcDir1);
            arcCenter = newArcCenter + tempPT * UnitUtility.MMToFeet(2.0);
            if (1 == XYZUtilityMethod.PointInPloygon(lstLoopPts, arcCenter))
            {
                return false;
            }
            //计算起始点
            arcCenter = newArcCenter + tempPT * DimenstionOffSet;
            // The arc's middle point sits 150 mm along the bisector, and start and end are ordered
            // so that the side from which the other side is reached counterclockwise comes first.
            if (bClockWise)
            {
                arcPointStart = newArcCenter + arcDir1 * DimenstionOffSet;
                arcPointEnd = newArcCenter + arcDir2 * DimenstionOffSet;
            }
            else
            {
                arcPointEnd = newArcCenter + arcDir1 * DimenstionOffSet;
                arcPointStart = newArcCenter + arcDir2 * DimenstionOffSet;
            }
            return true;
        }

        /// <summary>
        /// 角度标注
        /// </summary>
        /// <param name="normal"></param>
        /// <param name="lstEles"></param>
        /// <param name="lstLoopElms"></param>
        /// <param name="lstLoopPts"></param>
        /// <param name="dicSingleDimPoint">已标注的角点和圆弧点</param>
        private void AngleDimensionLoop(XYZ normal, List<Element> lstEles, List<Element> lstLoopElms, List<XYZ> lstLoopPts, ref Dictionary<XYZ, XYZ> dicSingleDimPoint)
        {
            if (null == normal || null == lstEles || lstEles.Count < 2)
            {
                return;
            }
            XYZ ptMin = null;
            XYZ ptMax = null;
            GetMaxMinPoints(normal, lstEles, ref ptMin, ref ptMax);
            if (null == ptMin || null == ptMax)
            {
                return;
            }
            XYZ lineDir = (ptMax - ptMin).Normalize();
            // Same pairing as AlignmentDimLoop: lines sorted across the group, then taken two at a
            // time.
            SortLinesByNormal(lineDir, ref lstEles);
            for (int i = 0; i < lstEles.Count - 1; i += 2)
            {
                DetailLine line1 = lstEles.ElementAt(i) as DetailLine;
                DetailLine line2 = lstEles.ElementAt(i + 1) as DetailLine;
                if (null == line1 || null == line2)
                {
                    continue;
                }
                // Each line of the pair gets corner data for both of its neighbours, which
                // FilterAngleDims thins before anything is created.
                WallDetailAngleDimAssistData assistData1 = null;
                WallDetailAngleDimAssistData assistData2 = null;
                GetAngleDimAssistData(line1, ref assistData1, lstLoopElms, lstLoopPts);
                GetAngleDimAssistData(line2, ref assistData2, lstLoopElms, lstLoopPts);
                FilterAngleDims(ref assistData1, ref assistData2);
                // When the application's version number equals this exact string, the method
                // returns before creating any angle dimension for this pair or for later pairs.
                if (ViewPlan.Document.Application.VersionNumber.Equals("UNREADABLE_VERSION"))
                {
                    return;
                }
                // The shared dictionary stops a second dimension at a corner that another pair or
                // direction group has already dimensioned.
                CreateAngleDims(assistData1, ref dicSingleDimPoint);
                CreateAngleDims(assistData2, ref dicSingleDimPoint);
            }
        }

        /// <summary>
        /// 获取线与前后相邻线的角度标注数据
        /// </summary>
        /// <param name="line"></param>
        /// <param name="assistData"></param>
        /// <param name="lstLoopElms"></param>
        /// <param name="lstLoopPts"></param>
        private void GetAngleDimAssistData(DetailLine line, ref WallDetailAngleDimAssistData assistData, List<Element> lstLoopElms, List<XYZ> lstLoopPts)
        {
            if (null == line || null == lstLoopElms || lstLoopElms.Count < 1)
            {
                return;
            }
            // The line is located in the loop by Id; if it is absent, assistData stays null.
            for (int i = 0; i < lstLoopElms.Count; i++)
            {
                DetailLine lineTemp = lstLoopElms.ElementAt(i) as DetailLine;
                if (null != lineTemp && lineTemp.Id.Equals(line.Id))
                {
                    int iPreIndex = (i == 0) ? lstLoopElms.Count - 1 : (i - 1);
                    int iNextIndex = (i == lstLoopElms.Count - 1) ? 0 : (i + 1);
                    DetailLine linePre = lstLoopElms.ElementAt(iPreIndex) as DetailLine;
                    DetailLine lineNext = lstLoopElms.ElementAt(iNextIndex) as DetailLine;
                    if (null == linePre || null == lineNext)
                    {
                        return;
                    }
                    // CalAngle is called once per side with the loop points, and its results are
                    // read back below through Angle and AngleOk on PreLine and NextLine.
                    assistData = new WallDetailAngleDimAssistData();
                    assistData.CurrentLine = line;
                    assistData.PreLine = new BYGJAngleDimAssistData();
                    assistData.PreLine.Element = linePre;
                    assistData.CalAngle(true, lstLoopPts);
                    assistData.NextLine = new BYGJAngleDimAssistData();
                    assistData.NextLine.Element = lineNext;
                    assistData.CalAngle(false, lstLoopPts);
                    // An accepted acute previous corner drops the next corner when
                    // IsPre2NextParalleOrVertical holds; an accepted obtuse previous corner is
                    // itself dropped when that check holds and the next corner is accepted; a
                    // previous angle of exactly 90 degrees matches neither branch.
                    if (assistData.PreLine.AngleOk && Geometry.LessThan(assistData.PreLine.Angle, Math.PI / 2))
                    {
                        if (assistData.IsPre2NextParalleOrVertical())
                        {
                            assistData.NextLine.AngleOk = false;
                            return;
                        }
                    }
                    else if (assistData.PreLine.AngleOk && Geometry.GreaterThan(assistData.PreLine.Angle, Math.PI / 2)
                        && assistData.IsPre2NextParalleOrVertical() && assistData.NextLine.AngleOk)
                    {
                        assistData.PreLine.AngleOk = false;
                    }
                    return;
                }
            }
        }

        /// <summary>
        /// 有锐角标注时过滤钝角及平行、垂直的重复角度标注
        /// </summary>
        /// <param name="assistData1"></param>
        /// <param name="assistData2"></param>
        private void FilterAngleDims(ref WallDetailAngleDimAssistData assistData1, ref WallDetailAngleDimAssistData assistData2)
        {
            // Filtering applies only when at least one of the two lines already has an acute angle
            // accepted, per HasDimedAcuteAngle.
            if (!assistData1.HasDimedAcuteAngle() && !assistData2.HasDimedAcuteAngle())
            {
                return;
            }
            // All obtuse corners on both lines are dropped; angles of exactly 90 degrees are
            // neither greater nor less and are left as they are.
            if (Geometry.GreaterThan(assistData1.PreLine.Angle, Math.PI / 2) && assistData1.PreLine.AngleOk)
            {
                assistData1.PreLine.AngleOk = false;
            }
            if (Geometry.GreaterThan(assistData1.NextLine.Angle, Math.PI / 2) && assistData1.NextLine.AngleOk)
            {
                assistData1.NextLine.AngleOk = false;
            }
            if (Geometry.GreaterThan(assistData2.PreLine.Angle, Math.PI / 2) && assistData2.PreLine.AngleOk)
            {
                assistData2.PreLine.AngleOk = false;
            }
            if (Geometry.GreaterThan(assistData2.NextLine.Angle, Math.PI / 2) && assistData2.NextLine.AngleOk)
            {
                assistData2.NextLine.AngleOk = false;
            }
            // An accepted acute corner on line1 suppresses any acute corner on line2 whose side
            // direction is parallel or perpendicular to it within Tolerance, so line1's corners
            // always take precedence over line2's.
            if (Geometry.LessThan(assistData1.PreLine.Angle, Math.PI / 2) && assistData1.PreLine.AngleOk)
            {
                if (Geometry.LessThan(assistData2.PreLine.Angle, Math.PI / 2) && assistData2.PreLine.AngleOk)
                {
                    if (XYZUtilityMethod.IsParallel(assistData1.PreLine.Direction, assistData2.PreLine.Direction, Tolerance)
                        || XYZUtilityMethod.IsVertical(assistData1.PreLine.Direction, assistData2.PreLine.Direction, Tolerance))
                    {
                        assistData2.PreLine.AngleOk = false;
                    }
                }
                if (Geometry.LessThan(assistData2.NextLine.Angle, Math.PI / 2) && assistData2.NextLine.AngleOk)
                {
                    if (XYZUtilityMethod.IsParallel(assistData1.PreLine.Direction, assistData2.NextLine.Direction, Tolerance)
                        || XYZUtilityMethod.IsVertical(assistData1.PreLine.Direction, assistData2.NextLine.Direction, Tolerance))
                    {
                        assistData2.NextLine.AngleOk = false;
                    }
                }
            }
            if (Geometry.LessThan(assistData1.NextLine.Angle, Math.PI / 2) && assistData1.NextLine.AngleOk)
            {
                if (Geometry.LessThan(assistData2.PreLine.Angle, Math.PI / 2) && assistData2.PreLine.AngleOk)
                {
                    if (XYZUtilityMethod.IsParallel(assistData1.NextLine.Direction, assistData2.PreLine.Direction, Tolerance)
                        || XYZUtilityMethod.IsVertical(assistData1.NextLine.Direction, assistData2.PreLine.Direction, Tolerance))
                    {
                        assistData2.PreLine.AngleOk = false;
                    }
                }
                if (Geometry.LessThan(assistData2.NextLine.Angle, Math.PI / 2) && assistData2.NextLine.AngleOk)
                {
                    if (XYZUtilityMethod.IsParallel(assistData1.NextLine.Direction, assistData2.NextLine.Direction, Tolerance)
                        || XYZUtilityMethod.IsVertical(assistData1.NextLine.Direction, assistData2.NextLine.Direction, Tolerance))
                    {
                        assistData2.NextLine.AngleOk = false;
                    }
                }
            }
        }

        /// <summary>
        /// 创建角度标注
        /// </summary>
        /// <param name="assistData"></param>
        /// <param name="dicSingleDimPoint"></param>
        private void CreateAngleDims(WallDetailAngleDimAssistData assistData, ref Dictionary<XYZ, XYZ> dicSingleDimPoint)
        {
            // A corner is created only when it is still accepted and not already recorded with the
            // same corner point and arc point.
            if (assistData.PreLine.AngleOk && !IsAngleDimExist(assistData.PreLine.AngleCenter, assistData.PreLine.PointOnArc, dicSingleDimPoint))
            {
                List<Reference> lstReferenceArray = new List<Reference>();
                lstReferenceArray.Add(new Reference(assistData.CurrentLine));
                lstReferenceArray.Add(new Reference(assistData.PreLine.Element));
                // Three-point arc through ArcStart and ArcEnd with PointOnArc between them.
                Arc arc = Arc.Create(assistData.PreLine.ArcStart, assistData.PreLine.ArcEnd, assistData.PreLine.PointOnArc);
                AngularDimension.Create(ViewPlan.Document, ViewPlan, arc, lstReferenceArray, AngleDimType);
                // Recording after creation lets later pairs and groups skip this corner through
                // IsAngleDimExist.
                dicSingleDimPoint.Add(assistData.PreLine.AngleCenter, assistData.PreLine.PointOnArc);
            }
            // The next-side corner goes through the same check and recording as the previous side.
            if (assistData.NextLine.AngleOk && !IsAngleDimExist(assistData.NextLine.AngleCenter, assistData.NextLine.PointOnArc, dicSingleDimPoint))
            {
                List<Reference> lstReferenceArray = new List<Reference>();
                lstReferenceArray.Add(new Reference(assistData.CurrentLine));
                lstReferenceArray.Add(new Reference(assistData.NextLine.Element));
                Arc arc = Arc.Create(assistData.NextLine.ArcStart, assistData.NextLine.ArcEnd, assistData.NextLine.PointOnArc);
                AngularDimension.Create(ViewPlan.Document, ViewPlan, arc, lstReferenceArray, AngleDimType);
                dicSingleDimPoint.Add(assistData.NextLine.AngleCenter, assistData.NextLine.PointOnArc);
            }
        }

        /// <summary>
        /// 判断角度标注是否已经存在
        /// </summary>
        /// <param name="ptCenter"></param>
        /// <param name="ptOnArc"></param>
        /// <param name="dicSingleDimPoint"></param>
        /// <returns></returns>
        private bool IsAngleDimExist(XYZ ptCenter, XYZ ptOnArc, Dictionary<XYZ, XYZ> dicSingleDimPoint)
        {
            // Linear scan with Geometry.IsEqual on both the corner and the arc point, so points
            // computed separately but nearly equal still match.
            foreach (XYZ pt in dicSingleDimPoint.Keys)
            {
                if (Geometry.IsEqual(pt, ptCenter) && Geometry.IsEqual(dicSingleDimPoint[pt], ptOnArc))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// 字符串类型转换为dimension
        /// </summary>
        /// <param name="strName"></param>
        /// <returns></returns>
        private DimensionType GetDimensionType(string strName)
        {
            // Collects every DimensionType in the document and returns the first whose name
            // matches exactly, case-sensitive; null when none matches.
            List<DimensionType> lstAllTypes = new FilteredElementCollector(ViewPlan.Document).OfClass(typeof(DimensionType)).Cast<DimensionType>().ToList();
            foreach (DimensionType dimtype in lstAllTypes)
            {
                if (null == dimtype)
                {
                    continue;
                }
                if (string.IsNullOrWhiteSpace(dimtype.Name))
                {
                    continue;
                }
                if (dimtype.Name.Equals(strName))
                {
                    return dimtype;
                }
            }
            return null;
        }

        /// <summary>
        /// 尝试获取起始点和终止点
        /// </summary>
        /// <param name="ele"></param>
        /// <param name="ptStart"></param>
        /// <param name="ptEnd"></param>
        /// <returns></returns>
        private bool TryGetElePoints(Element ele, ref XYZ ptStart, ref XYZ ptEnd)
        {
            // Only elements located by a straight Line give points; arcs and point-located
            // elements return false and leave the ref arguments unchanged.
            if (null == ele)
            {
                return false;
            }
            //和线关联的locationcurve
            LocationCurve lc = ele.Location as LocationCurve;
            if (null == lc)
            {
                return false;
            }
            //线
            Autodesk.Revit.DB.Line line = lc.Curve as Autodesk.Revit.DB.Line;
            if (null == line)
            {
                return false;
            }
            // Endpoint 0 is the start and endpoint 1 the end throughout this class.
            ptStart = line.GetEndPoint(0);
            ptEnd = line.GetEndPoint(1);
            return true;
        }

        /// <summary>
        /// 计算点在线所在直线上的投影点
        /// </summary>
        /// <param name="element_line"></param>
        /// <param name="xyz_intersectpoint"></param>
        /// <returns></returns>
        private XYZ GetProjectlinePt(Element element_line, XYZ xyz_intersectpoint)
        {
            if (null == element_line)
            {
                return null;
            }
            //和线关联的locationcurve
            LocationCurve lc = element_line.Location as LocationCurve;
            if (null == lc)
            {
                return null;
            }
            //线
            Autodesk.Revit.DB.Line line = lc.Curve as Autodesk.Revit.DB.Line;
            if (null == line)
            {
                return null;
            }
            // Projecting onto an unbound line through the line's start means the result may lie
            // beyond the segment's ends.
            IntersectionResult Intersection = Autodesk.Revit.DB.Line.CreateUnbound(line.GetEndPoint(0), line.Direction).Project(xyz_intersectpoint);
            return Intersection.XYZPoint;
        }

        /// <summary>
        /// 按方向确定两点中的最小点和最大点
        /// </summary>
        /// <param name="pt1"></param>
        /// <param name="pt2"></param>
        /// <param name="minPoint"></param>
        /// <param name="maxPoint"></param>
        private void GetMaxMinPoints(XYZ pt1, XYZ pt2, ref XYZ minPoint, ref XYZ maxPoint)
        {
            // The returned order makes the direction from minPoint to maxPoint lie between 0 and
            // 90 degrees, or above 270 degrees, counterclockwise from +X; example: from (0,0) to
            // (-1,1) is 135 degrees, so the points are swapped and min is (-1,1); exactly 90
            // degrees keeps the order, exactly 270 degrees swaps it.
            XYZ dirTemp = (pt2 - pt1).Normalize();
            double angle = XYZ.BasisX.AngleOnPlaneTo(dirTemp, XYZ.BasisZ);
            if ((Geometry.Greaterthan_Or_Equal(angle, 0.0) && Geometry.Lessthan_Or_Equal(angle, Math.PI / 2))
                || (Geometry.GreaterThan(angle, 3 * Math.PI / 2) && Geometry.Lessthan_Or_Equal(angle, Math.PI * 2)))
            {
                minPoint = pt1;
                maxPoint = pt2;
            }
            else
            {
                minPoint = pt2;
                maxPoint = pt1;
            }
        }

        /// <summary>
        /// 获取一条轴上的最大最小的投影点
        /// </summary>
        /// <param name="normal"></param>
        /// <param name="lstEles"></param>
        /// <param name="minPoint"></param>
        /// <param name="maxPoint"></param>
        private void GetMaxMinPoints(XYZ normal, List<Element> lstEles, ref XYZ minPoint, ref XYZ maxPoint)
        {
            //方便投影
            Autodesk.Revit.DB.Line lineDirection = null;
            //存储投影结果
            List<IntersectionResult> lstResults = new List<IntersectionResult>();
            // Both endpoints of every DetailLine are projected onto an axis through the first
            // line's start along normal.
            foreach (Element elem in lstEles)
            {
                DetailLine line = elem as DetailLine;
                if (null == line)
                {
                    continue;
                }
                XYZ ptS = null;
                XYZ ptE = null;
                TryGetElePoints(line, ref ptS, ref ptE);
                if (null == lineDirection)
                {
                    lineDirection = Autodesk.Revit.DB.Line.CreateUnbound(ptS, normal);
                }
                lstResults.Add(lineDirection.Project(ptS));
                lstResults.Add(lineDirection.Project(ptE));
            }
            // After sorting by parameter the first and last projections are the extremes; First
            // and Last need at least one DetailLine in the list, and the two-point overload then
            // orders the pair.
            lstResults = lstResults.OrderBy(c => c.Parameter).ToList();
            GetMaxMinPoints(lstResults.First().XYZPoint, lstResults.Last().XYZPoint, ref minPoint, ref maxPoint);
        }

        /// <summary>
        /// 排序某个方向的线
        /// </summary>
        /// <param name="pDir"></param>
        /// <param name="lstEles"></param>
        private void SortLinesByNormal(XYZ pDir, ref List<Element> lstEles)
        {
            // pDir turned 90 degrees clockwise about Z gives the axis across the lines.
            XYZ normalDir = Transform.CreateRotationAtPoint(XYZ.BasisZ, -Math.PI / 2, XYZ.Zero).OfVector(pDir).Normalize();
            Autodesk.Revit.DB.Line lineDirection = null;
            List<DimReferenceData> lstResults = new List<DimReferenceData>();
            foreach (Element elem in lstEles)
            {
                DetailLine line = elem as DetailLine;
                if (null == line)
                {
                    continue;
                }
                XYZ ptS = null;
                XYZ ptE = null;
                TryGetElePoints(line, ref ptS, ref ptE);
                if (null == lineDirection)
                {
                    lineDirection = Autodesk.Revit.DB.Line.CreateUnbound(ptS, normalDir);
                }
                DimReferenceData newProjectInfo = new DimReferenceData();
                newProjectInfo.DimElem = line;
                // Each line is ranked by where its start point projects on that axis, so parallel
                // lines end up ordered by their offset from one side.
                newProjectInfo.ProjectResult = lineDirection.Project(ptS);
                lstResults.Add(newProjectInfo);
            }
            lstResults = lstResults.OrderBy(c => c.ProjectResult.Parameter).ToList();
            // The caller's list is rewritten in place, and elements that are not DetailLines are
            // dropped from it.
            lstEles.Clear();
            foreach (DimReferenceData info in lstResults)
            {
                lstEles.Add(info.DimElem);
            }
        }
    }
}
