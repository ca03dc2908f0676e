/*
 * Turns the walls and columns of one reinforcement region in a Revit view into a drawn
 * reinforcement detail with an annotation box. InitializeCSimWallDetail must run first, creating
 * wallDetail, the WallSide list and boxDetail. GetAsForSides then loads design parameters into
 * every side, and RebarCalculate builds lstRebarPionts, which DrawWallDetail and RtCsimWallDetail
 * both walk. Position groups hold the same RebarPiont objects as the sides' point lists, so
 * setting barD through either changes both. DetailShouldRotate yields an angle that
 * RtCsimWallDetail applies about the region centre.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using CommonMethod.CurveUtils;
using Couples;
using Doubles;
using Pairs;
using Singles;
using Triples;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace WallDesign
{
    public  class CSimWallDetail
    {
        /// <summary>
        /// Written by SumRebarArea each time UnifyBarDiameters runs, as the sum over position
        /// groups of the first point's area.
        /// </summary>
        public  double AreaRebarCrt
        {
            get
            {
                return areaRebarCrt;
            }

            set
            {
                areaRebarCrt = value;
            }
        }//墙/柱中钢筋面积
        /// <summary>
        /// Starts at -1; ComputeCrtPoints sets it to 1 and never back, so once set it stays 1 for
        /// later calls on the same instance.
        /// </summary>
        public int ecptnlCase
        {
            get
            {
                return int_ecptnl_case;
            }

            set
            {
                int_ecptnl_case = value;
            }//属于特殊情况剪力墙
        }
        /// <summary>
        /// True from the constructor; GetAsForSides sets it false when a side's reinforcement
        /// lookup fails or the design parameters cannot be read.
        /// </summary>
        public bool IfValid;
        private int int_ecptnl_case = -1;
        public  WallDetailShdw wallDetail;//墙柱、暗柱配筋对象
        public  CSimRebarPiont rebarPiont;//墙、地下室外墙 ppt对象
        /// <summary>
        /// One WallSide per entry of wallDetail.HoopBaseLine, in that order; rebuilt by both
        /// GetHoopBaseLine and InitializeCSimWallDetail.
        /// </summary>
        public List<WallSide> litWallSide;
        public double Area = 3.255;//绘制的区域
        private double areaRebarCrt;
        
        public bool IsGJSubstitute=false;
        public List<WallGuJin> lstGJSettingOut; //构件的箍筋设定
        public List<WallGuJin> lstGJSettingOutSub; //构件的箍筋设定
        public BoxDetail boxDetail;
        /// <summary>
        /// Each inner list holds the RebarPiont objects sharing one ToString key, i.e. one bar
        /// position seen from several sides; sorted by barD ascending when built, and drawing and
        /// area sums read only the first element.
        /// </summary>
        public List<List<RebarPiont>> lstRebarPionts;
        public CSimWallDetail()
        {
            IfValid = true;
            Area = 3.255;
        }
        /// <summary>
        /// 获取核心筒墙内外皮轮廓线
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="view"></param>
        /// <param name="uniquId"></param>
        /// <returns></returns>
        public List<WallSide> GetHoopBaseLine(Document doc, View view, string uniquId)
        {
            // Runs before the loop over the static CSimWallViewData.s_lisVieWallDrw.
            CSimWallViewData viewData = new CSimWallViewData();
            viewData.GetAllWallDrwInstnc(doc);
            
            List<WallSide> lit_res = new List<WallSide>();
            foreach (CSimInView csil in CSimWallViewData.s_lisVieWallDrw)
            {

                // Every entry for the same view rebuilds wallDetail and litWallSide, so after
                // several matches the fields hold the last match while the returned list holds the
                // sides of all of them; with no match the fields keep earlier values and the
                // result is empty.
                if (csil.m_view.Id == view.Id)
                {
                    wallDetail = new WallDetailShdw();
                    wallDetail.Initialized(doc, uniquId, csil.m_lisWalls, csil.m_lisColumns);
                    litWallSide = CreateWallSides(wallDetail);
                    AssignWallsToSides(csil);
                    lit_res.AddRange(litWallSide);
                }
            }
            return lit_res;
        }
        /// <summary>
        /// 初始化
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="uniquId"></param>
        /// <param name="viewHost">当前视图</param>
        public void InitializeCSimWallDetail(ExternalCommandData commandData,Document doc, string uniquId, CSimInView viewHost)
        {
            // Sides must exist before AssignWallsToSides, and wallDetail's Wide and High before
            // CreatboxDetail.
            wallDetail = new WallDetailShdw();
            wallDetail.Initialized(doc, uniquId, viewHost.m_lisWalls, viewHost.m_lisColumns);
            litWallSide = CreateWallSides(wallDetail);
            AssignWallsToSides(viewHost);

            // boxDetail has to exist before RebarCalculate, because ComputeCrtPoints and
            // EnlargeRebarsForArea set its IfCloudLineNtngh flag.
            CreatboxDetail();


        }
        /// <param name="IfYBZFloor">是否为剪力墙结构</param>
        public void RebarCalculate(bool IfYBZFloor)
        {
            // The minimum nfw value feeds the special-case test in ComputeCrtPoints; GetStandSteel
            // runs before the count and area checks, which read m_iAreaStanD, m_iAreaStanNum and
            // AreaRebarStan from wallDetail.
            ComputeMinNfwValue();

            ComputeCrtPoints();//图形测算请结果

            CollectRebarPoints();//杆件标注，构造默认标箍筋
            wallDetail.GetStandSteel(IfYBZFloor);
            CheckStandardRebarCount(ref lstRebarPionts);
            UnifyBarDiameters();
            //计算区域墙柱配筋，默认原则进行深化计算
        }
        public BoxDetail CreatboxDetail()
        {
            boxDetail = new BoxDetail();
            // Wide and High are Revit lengths in feet; multiplying by 304.8 gives millimetres,
            // e.g. 1.5 ft becomes 457.2.
            boxDetail.SetBoxDetailGmtrc(wallDetail.Wide * 304.8, wallDetail.High * 304.8);
            boxDetail.StrNumber = wallDetail.m_strNumber;
            return boxDetail;
        }
        public void DrawWallDetail(Document doc, View view,Dictionary<XYZ,Element> dicBoxDtailsCrt, XYZ setpoint, CSimInView viewHost,out int ShdwNumber)
        {
            // GetOverlapRangeBoxes changes barD values through SortRebarPiont after the point
            // symbols below are drawn, and GetRebarTypeString then reads the changed values.
            wallDetail.DrawWallDetail(doc, view,boxDetail.PtDrawCntr,setpoint);
            foreach (List<RebarPiont> lis_r in lstRebarPionts) 
            {
                // Only the first point of each position group is drawn, so a position shared by
                // several sides gets a single symbol.
                lis_r.First().Draw(doc,view, wallDetail.VecOffsetDir);
            }
            foreach (WallLine item in wallDetail.m_lisWallLins)
            {
                if (item.SectionLine != null)
                {
                    item.SectionLine.DrawSectionLine(doc, view, wallDetail.VecOffsetDir);
                }
                
            }
            boxDetail.DrawBoxDetail(doc, setpoint, view);
            //绘制程序直接绘制只剩下的构造范围包含只绘制一次的
            List<IndRngBox> lswrong = GetOverlapRangeBoxes(lstRebarPionts);
            DrawRangeBoxes(doc, view, lswrong);
            string rebarType = GetRebarTypeString(lstRebarPionts);
            // When a dictionary of existing details is passed, the stored m_IShdwNumberO replaces
            // m_IShdwNumber before it is returned and written to the box.
            if (dicBoxDtailsCrt != null)
            {
                wallDetail.m_IShdwNumber = wallDetail.m_IShdwNumberO;
            }
            ShdwNumber = wallDetail.m_IShdwNumber;
            // The box was already drawn above; its parameters are written only now, after the type
            // string is known.
            boxDetail.SetBoxDetailPrmtrs(wallDetail.strCnstrnt, ShdwNumber, viewHost.m_strElRange, rebarType);
            if (dicBoxDtailsCrt != null)
            {
                foreach (KeyValuePair<XYZ, Element> tmpV in dicBoxDtailsCrt)
                {
                    // Each element in the dictionary must carry the WallReinforcementGroup
                    // parameter, since First() throws on an empty result; a match on StrNumber
                    // sets IfCloudLineRe and ends the scan.
                    string uniqu = tmpV.Value.GetParameters(LabelUtils.WallReinforcementGroup).First().AsString();
                    if (boxDetail.StrNumber == uniqu)
                    {
                        boxDetail.IfCloudLineRe = true;
                        break;
                    }

                }
            }
            LogHelper.WriteLog(boxDetail.StrNumber + "详图绘制完成", null, false);
        }
        public void RtCsimWallDetail(double radian)
        {
            // Rotation about the vertical axis through wallDetail.ptCentre; a positive radian
            // turns counter-clockwise in plan.
            Transform transform = Transform.CreateRotationAtPoint(XYZ.BasisZ, radian, wallDetail.ptCentre);
            foreach (WallLine item in wallDetail.m_lisWallLins)
            {
                item.CSimLine = item.CSimLine.CreateTransformed(transform) as Line;
                if (item.SectionLine != null)
                {
                    item.SectionLine.m_LineBase = item.SectionLine.m_LineBase.CreateTransformed(transform) as Line;
                    // The section line is rebuilt from its rotated base line so whatever the
                    // WallSectionLine constructor derives from that line follows the rotation.
                    item.SectionLine = new WallSectionLine(item.SectionLine.m_LineBase);
                }
            }
            XYZ xYZ = null;
            foreach (List<RebarPiont> lis in lstRebarPionts)
            {
                foreach (RebarPiont rebarPiont in lis)
                {
                    // Only x and y are rewritten; the point's z stays as it was.
                    xYZ = rebarPiont.point.ToXYZ(false);
                    xYZ = transform.OfPoint(xYZ);
                    rebarPiont.point.x = xYZ.X;
                    rebarPiont.point.y = xYZ.Y;
                }
            }
            foreach (WallSide litSe in litWallSide) {
                foreach (RebarPiontLine lis in litSe.lisPiontLine) 
                {
                    // Point lines are stored as plain 2D coordinates, so they are lifted to z = 0,
                    // rotated as a Revit Line and written back as a new CMyLine; Line.CreateBound
                    // throws for a line shorter than Revit's tolerance.
                    XYZ xYZ1 = new XYZ(lis.Line.Stx, lis.Line.Sty, 0);
                    XYZ xYZ2 = new XYZ(lis.Line.Endx, lis.Line.Endy, 0);
                    Line line = Line.CreateBound(xYZ1, xYZ2);
                    line = line.CreateTransformed(transform) as Line;
                    lis.Line = new CommonBase.CMyLine() { Stx = line.GetEndPoint(0).X, Sty = line.GetEndPoint(0).Y, Endx = line.GetEndPoint(1).X, Endy = line.GetEndPoint(1).Y };
                }
                
            }

        }
        /// <summary>
        /// 加水平重叠筋范围区域
        /// </summary>
        /// <param name="lisR"></param>
        private List<IndRngBox> GetOverlapRangeBoxes(List<List<RebarPiont>> lisR)
        {
            // SortRebarPiont first evens out diameters across groups and within each group, so the
            // grouping below sees the adjusted values.
            SortRebarPiont(lisR);

            List<IndRngBox> lis_bxLeft = new List<IndRngBox>();
            List<RebarPiont> lis_tmp = null;
            IndRngBox ivRng = null;
            List<List<RebarPiont>> liss = null;
            bool IfBarDSame = true;
            try
            {
                // Pairs each diameter, taken from each group's first point, with the number of
                // groups using it; with a single diameter nothing is boxed and the method returns
                // an empty list.
                List<Pair<double, int>> lisR_qzg = lisR.GroupBy(b => b.First().barD).Select(b => new Pair<double, int>(b.Key, b.Count())).ToList();
                if (lisR_qzg.Count > 1)
                {
                    // The target diameter is the one used by the fewest groups, ties going to the
                    // larger; e.g. 10 groups at 16 and 4 at 20 give 20, and 4 at 16 with 4 at 20
                    // also give 20.
                    double bardMxValue = lisR_qzg.OrderBy(b => b.Second()).ThenByDescending(b => b.First()).ToList().First().First();//取得数量最少 筋径最大的那根钢筋Dia
                    foreach (WallSide litWl in litWallSide)
                    {
                        //配筋路线每一根配筋线的区间拆解
                        //判断这每一根配筋线是否是卡筋直线
                        liss = new List<List<RebarPiont>>();
                        if (litWl.m_bBelongWall)
                        {
                            // Whole-layout sides take candidates list by list from
                            // lisRebarWholePionts; index 3 is read, so such a side needs at least
                            // four lists. IfBarDSame turns false when list 3 is empty or starts
                            // with another diameter than list 0, and it is not reset for later
                            // sides.
                            if (litWl.m_bIfWhole == true && !litWl.lisRebarWholePionts.First().IsEmpty())
                            {
                                if (litWl.lisRebarWholePionts[3].IsEmpty() || litWl.lisRebarWholePionts[3].First().barD != litWl.lisRebarWholePionts[0].First().barD)
                                    IfBarDSame = false;
                                foreach (List<RebarPiont> his_tmp in litWl.lisRebarWholePionts)
                                {
                                    lis_tmp = new List<RebarPiont>();
                                    foreach (RebarPiont rptWlLs in his_tmp)
                                    {
                                        if (bardMxValue == rptWlLs.barD)
                                            lis_tmp.Add(rptWlLs);
                                    }
                                    if (!lis_tmp.IsEmpty())
                                        liss.Add(lis_tmp);
                                }
                                //加入处理合并方式 count相等 横向配筋和横向配筋相等就合并
                                //目前将三个列表（汤圆筋 两个左右边缘构件箍筋）最大按照左边配筋连续合并
                                //目前不处理角部配筋出水平配筋异常情况

                                if (liss.Count > 1)
                                {
                                    // When IfBarDSame holds, each later non-empty list whose first
                                    // diameter equals an earlier list's is appended to it and
                                    // emptied; as every list here holds only the target diameter,
                                    // they collapse into the first. kHj-- with continue revisits
                                    // the emptied slot, which is then skipped.
                                    for (int kh = 0; kh < liss.Count; kh++)
                                    {
                                        for (int kHj = 0; kHj < liss.Count; kHj++)
                                        {
                                            if (kh < kHj && !liss[kHj].IsEmpty())
                                            {
                                                if (IfBarDSame && liss[kh].First().barD == liss[kHj].First().barD)
                                                {
                                                    liss[kh].AddRange(liss[kHj]);
                                                    liss[kHj].Clear();
                                                    kHj--;
                                                    continue;
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                            else
                            {
                                // Split-layout wall sides, and column sides below, pool
                                // lisRebarLPionts and lisRebarVPionts into one candidate list.
                                lis_tmp = new List<RebarPiont>();
                                foreach (RebarPiont rptWlLs in litWl.lisRebarLPionts)
                                {
                                    if (bardMxValue == rptWlLs.barD)
                                        lis_tmp.Add(rptWlLs);
                                }
                                foreach (RebarPiont rptWlLs in litWl.lisRebarVPionts)
                                {
                                    if (bardMxValue == rptWlLs.barD)
                                        lis_tmp.Add(rptWlLs);
                                }
                                if (!lis_tmp.IsEmpty())
                                    liss.Add(lis_tmp);
                            }
                        }
                        else
                        {
                            lis_tmp = new List<RebarPiont>();
                            foreach (RebarPiont rptWlLs in litWl.lisRebarLPionts)
                            {
                                if (bardMxValue == rptWlLs.barD)
                                    lis_tmp.Add(rptWlLs);
                            }
                            foreach (RebarPiont rptWlLs in litWl.lisRebarVPionts)
                            {
                                if (bardMxValue == rptWlLs.barD)
                                    lis_tmp.Add(rptWlLs);
                            }
                            // A column side's list is kept only if it is neither empty nor as long
                            // as the total number of groups.
                            if (lis_tmp.Count != 0 && lis_tmp.Count != lisR.Count)
                            {
                                liss.Add(lis_tmp);
                            }
                        }
                        //配筋墙的每组墙肢主筋 取一部分 进行绘制可以进行内部的调整 水平对应关系
                        foreach(List<RebarPiont> fsnm in liss)
                        {
                            lis_tmp = new List<RebarPiont>();
                            // The same count rule applies to every candidate list: empty lists and
                            // lists as long as the number of groups get no box.
                            if (fsnm.Count != 0 && fsnm.Count != lisR.Count)
                            {
                                // The box is built around the candidates, and each group whose
                                // first point IsPointInCurves reports as inside (result 1) is
                                // gathered.
                                ivRng = new IndRngBox(fsnm);
                                //如果配筋看墙身配筋的数量是否一样不一样进行处理
                                foreach (List<RebarPiont> ls_rs_m in lisR)
                                {
                                    if (CommonMethod.CurveUtils.PointInCurves.IsPointInCurves(new XYZ(ls_rs_m.First().point.x,ls_rs_m.First().point.y,0), ivRng.Array, 0) == 1)
                                    {
                                        lis_tmp.Add(ls_rs_m.First());
                                    }
                                }
                                // All gathered points take the largest diameter among them; these
                                // are first points of groups, so the change lands in
                                // lstRebarPionts even when the box is later dropped.
                                lis_tmp.Sort((b, d) => (b.barD.CompareTo(d.barD)));
                                foreach (RebarPiont rpt in lis_tmp)
                                {
                                    rpt.barD = lis_tmp.Last().barD;
                                }
                                // If the box encloses more positions than the candidates, it is
                                // rebuilt around all of them when their common diameter equals the
                                // target within 0.001, otherwise dropped; e.g. target 20 with an
                                // enclosed 16 keeps the box at 20, while an enclosed 25 turns all
                                // to 25 and drops it.
                                if (lis_tmp.Count > fsnm.Count)
                                {
                                    if (Math.Abs(lis_tmp.Last().barD - bardMxValue) < 0.001)
                                    {
                                        ivRng = new IndRngBox(lis_tmp);
                                    }
                                    else
                                    {
                                        ivRng = null;
                                    }
                                }
                                if (ivRng != null)
                                    lis_bxLeft.Add(ivRng);
                            }
                            
                        }
                    }
                }
                //剔除完全相同的矩形对象
                List<RebarPiont> lisCmp = null;
                // Pairs jaj < dz are compared point by point within 0.001: a box whose points are
                // all found in the other is removed, and on partial overlap the shared points are
                // taken out of one box, which is rebuilt from the rest.
                for (int jaj = 0; jaj < lis_bxLeft.Count; jaj++)
                {
                    Boolean If_Break = false;
                    for (int dz = 0; dz < lis_bxLeft.Count; dz++)
                    {
                        lisCmp = new List<RebarPiont>();
                        Boolean If_add = false;

                        if (If_Break)
                        {
                            break;
                        }
                        if (jaj < dz && !lis_bxLeft[jaj].lisPionts.IsEmpty() && !lis_bxLeft[dz].lisPionts.IsEmpty())
                        {
                            foreach (RebarPiont lis_jj in lis_bxLeft[jaj].lisPionts)
                            {
                                if (If_Break || If_add)
                                {
                                    break;
                                }
                                foreach (RebarPiont lis_dz in lis_bxLeft[dz].lisPionts)
                                {
                                    if (lis_jj.IfSamePoint(lis_dz, 0.001))
                                    {

                                        lisCmp.Add(lis_dz);
                                        break;
                                    }

                                }
                                // dz is removed as soon as all its points have matched points of
                                // jaj; dz-- keeps the index on the box that moved into its slot.
                                if (lisCmp.Count == lis_bxLeft[dz].lisPionts.Count)
                                {
                                    lis_bxLeft.RemoveAt(dz--);
                                    If_add = true;
                                    break;
                                }
                            }
                            // If every point of jaj was matched, jaj is removed instead; jaj--
                            // with the break makes the outer loop revisit the same index.
                            if (!If_add && lisCmp.Count == lis_bxLeft[jaj].lisPionts.Count)
                            {
                                lis_bxLeft.RemoveAt(jaj--);
                                If_Break = true;
                                break;
                            }
                            // Shared points are removed by ToString key from dz when jaj has at
                            // least as many points, otherwise from jaj; the break ends the inner
                            // loop, so each jaj trims at most one overlap per pass.
                            if (!If_add && lisCmp.Count != 0)
                            {
                                List<RebarPiont> tmpCmp = null;
                                if (lis_bxLeft[jaj].lisPionts.Count >= lis_bxLeft[dz].lisPionts.Count)
                                {
                                    tmpCmp = lis_bxLeft[dz].lisPionts;
                                    foreach (RebarPiont tmpRPT in lisCmp)
                                    {
                                        for (int csx = 0; csx < tmpCmp.Count; csx++)
                                        {
                                            if (tmpRPT.ToString() == tmpCmp[csx].ToString())
                                            {
                                                tmpCmp.RemoveAt(csx);
                                                csx--;
                                            }
                                        }
                                    }
                                    lis_bxLeft[dz] = new IndRngBox(tmpCmp);
                                }
                                else
                                {
                                    tmpCmp = lis_bxLeft[jaj].lisPionts;
                                    foreach (RebarPiont tmpRPT in lisCmp)
                                    {
                                        for (int csx = 0; csx < tmpCmp.Count; csx++)
                                        {
                                            if (tmpRPT.ToString() == tmpCmp[csx].ToString())
                                            {
                                                tmpCmp.RemoveAt(csx);
                                                csx--;
                                            }
                                        }
                                    }
                                    lis_bxLeft[jaj] = new IndRngBox(tmpCmp);
                                }
                                If_Break = true;
                                break;
                            }

                        }

                    }
                }
            }
            catch (Exception et)
            {
                // Any exception ends the pass, and the boxes collected so far are returned.
                LogHelper.WriteLog(et.Message, null, false);
            }
            return lis_bxLeft;
        }
        private void DrawRangeBoxes(Document doc, View view, List<IndRngBox> li)
        {
            // Boxes whose m_SetPoint lies within 0.001 of an earlier box's are removed from the
            // caller's list in place before drawing; i_r_m-- keeps the index valid after each
            // removal.
            for (int i_r = 0; i_r < li.Count; i_r++)
            {
                for (int i_r_m = 0; i_r_m < li.Count; i_r_m++)
                {
                    if (i_r < i_r_m && li[i_r].m_SetPoint.DistanceTo(li[i_r_m].m_SetPoint) < 0.001)
                    {
                        li.RemoveAt(i_r_m--);
                    }
                }
            }

            foreach (IndRngBox lmSt in li)
            {
                lmSt.DrawIndRngBox(doc, view, wallDetail.VecOffsetDir);
            }
        }
        /// <summary>
        /// Builds a fresh wallDetail from explicit wall and column lists without creating sides or
        /// the box.
        /// </summary>
        private void InitWallDetail(Autodesk.Revit.DB.Document doc, List<CSimWall> lstWlall, List<CSimColumn> lstClumn, string uniquId)
        {
            wallDetail = new WallDetailShdw();
            wallDetail.Initialized(doc, uniquId, lstWlall, lstClumn);
        }
        private List<WallSide> CreateWallSides(WallDetailShdw walldetail)
        {
            WallSide wll = null;
            List<WallSide> lsl = new List<WallSide>();
            // Each side is initialized with the whole HoopBaseLine list plus its own index; an
            // empty list gives no sides.
            for (int i = 0; i < walldetail.HoopBaseLine.Count; i++)
            {
                wll = new WallSide();
                wll.initialize(walldetail.HoopBaseLine, i);
                lsl.Add(wll);
            }
            return lsl;
        }
        private void AssignWallsToSides(CSimInView vieHost)
        {
            // A side with a column skips GetWallForSide; if any side finds a column, IncludClmn is
            // set on every side, not only that one.
            bool IfIncldeClmns = false;
            for (int a = 0; a < litWallSide.Count; a++)
            {
                litWallSide[a].GetWallsInSide(vieHost.m_lisWalls);
                if (litWallSide[a].GetColumnInSide(vieHost.m_lisColumns) != null)
                {
                    IfIncldeClmns = true;
                }
                else
                {
                    litWallSide[a].GetWallForSide(litWallSide[a].lisWall);

                }
            }
            if (IfIncldeClmns)
            {
                foreach (WallSide s in litWallSide)
                {
                    s.IncludClmn = true;
                }
            }
        }
        public void GetAsForSides(ExternalCommandData commandData,Document doc, View view)
        {
            List<string> lst_uid = new List<string>();
            // Sides without a HostUId are logged with the region id.
            foreach (WallSide wallSiTmp in litWallSide)
            {
                if (wallSiTmp.HostUId != null)
                    lst_uid.Add(wallSiTmp.HostUId);
                else
                {
                    LogHelper.WriteLog("墙体集合未取得"+  wallDetail.m_uniquIdRegion + "名称集合未初始化", null, false);
                }
            }
            View tmp_view = view;
            wallDetail.vertiMergeBZData = new WallDesign.WallBZ.BZNumber.VertiMergeBZData();
            // Intensity is reset to 0 first, so a failed parameter load leaves 0 in every side;
            // hoopSpacing is not reset and keeps its previous value in that case.
            wallDetail.dSDIntensity = 0;
            try
            {
                wallDetail.wllCalculationData = new WallCalculationData(commandData, doc, tmp_view, false);
                wallDetail.dSDIntensity = wallDetail.wllCalculationData.Intensity;
                wallDetail.hoopSpacing = wallDetail.wllCalculationData.WallHoriSpace;
            }
            catch (Exception et)
            {
                IfValid = false;
                LogHelper.WriteLog("获取当前工程设计参数失败请检测工程基础设定", et, false);
            }
            // Every side receives the region's intensity and hoop spacing before GetAsForSide runs
            // on any of them.
            foreach (WallSide fonta in litWallSide)
            {
                fonta.dSDIntensity = wallDetail.dSDIntensity;
                fonta.hoopSpacing = wallDetail.hoopSpacing;
            }
            // Sides run in order and the first failing side sets IfValid false and returns, so
            // later sides are not computed; if all succeed IfValid ends true, even when the
            // parameter load above had set it false.
            for (int j = 0; j < litWallSide.Count; j++)
            {
                if (litWallSide[j].GetAsForSide(commandData, doc, wallDetail.wllCalculationData))
                {
                    IfValid = true;
                }
                else
                {
                    IfValid = false;
                    return;
                }
            }


        }
        private void ComputeCrtPoints()
        {
            for (int xd = 0; xd < litWallSide.Count; xd++)
            {
                // The special case needs exactly one side, a minimum nfw value below 2 and a base
                // line from 395 to 605 mm long, divided by 304.8 because lengths are in feet; e.g.
                // a single 500 mm side is 1.64 ft, inside 1.296 to 1.985.
                if (litWallSide.Count == 1 && wallDetail.nfwValueShdw < 2 && litWallSide.First().m_dBaseLinelong >= 395.0 / 304.8
                    && litWallSide.First().m_dBaseLinelong <= 605.0 / 304.8)
                {
                    ecptnlCase = 1;
                }
                litWallSide[xd].GetCrtPintL(wallDetail, ecptnlCase, wallDetail.IsConstraint);
            }
            // A curved side, or any side with m_bIFJtpstn set, turns on the box's IfCloudLineNtngh
            // flag.
            if (wallDetail.hasCurvedSide)
            {
                boxDetail.IfCloudLineNtngh = true;
            }
            else
            {
                foreach (WallSide ws in litWallSide)
                {
                    if (ws.m_bIFJtpstn)
                    {
                        boxDetail.IfCloudLineNtngh = true;
                        break;
                    }
                }
            }

        }

        private void CollectRebarPoints()
        {
            // Rebuilds lstRebarPionts from scratch out of every side's L and V point lists; null
            // lists are skipped.
            lstRebarPionts = new List<List<RebarPiont>>();
            List<RebarPiont> lisRebar = new List<RebarPiont>();
            List<RebarPiont> rebarPiontsTmp = null;
            foreach (WallSide wlsite in litWallSide)
            {
                if (wlsite.lisRebarLPionts != null)
                {
                    foreach (RebarPiont rebarPiont in wlsite.lisRebarLPionts)
                    {
                        lisRebar.Add(rebarPiont);
                    }
                }
                if (wlsite.lisRebarVPionts != null)
                {
                    foreach (RebarPiont rebarPiont in wlsite.lisRebarVPionts)
                    {
                        lisRebar.Add(rebarPiont);
                    }
                }
            }
            // Points are grouped by their ToString key; for each key, the points matching
            // ohj.A3CuacSpN() are collected again, sorted ascending by barD and stored as one
            // position group.
            List<Couple<string, int>> groupedv = lisRebar.GroupBy(b => b.ToString()).Select(b => new Couple<string, int>(b.Key, b.Count())).ToList();
            foreach (Couple<string, int> ohj in groupedv)
            {
                rebarPiontsTmp = new List<RebarPiont>();
                foreach (RebarPiont rebarPiont in lisRebar)
                {
                    if (rebarPiont.ToString() == ohj.A3CuacSpN())
                    {
                        rebarPiontsTmp.Add(rebarPiont);
                    }
                }
                if (!rebarPiontsTmp.IsEmpty())
                {
                    rebarPiontsTmp.Sort((b, d) => (b.barD.CompareTo(d.barD)));
                    lstRebarPionts.Add(rebarPiontsTmp);
                }

            }
            // Every point's Mark is cleared, which the pair stage of RaiseRebarsToStandard reads.
            // Each pair of points coinciding within 0.001 is flagged IsSharePoint and given a
            // common role: core if either is core, else corner if either is corner, else cross if
            // either is cross; all n·(n−1)/2 pairs are checked.
            for (int i = 0; i < lisRebar.Count; i++)
            {
                lisRebar[i].Mark = false;//做受拉受压，其他排布规则
                for (int k = 0; k < lisRebar.Count; k++)
                {
                    if (i < k && lisRebar[i].IfSamePoint(lisRebar[k], 0.001))
                    {
                        lisRebar[i].IsSharePoint = true;
                        lisRebar[k].IsSharePoint = true;
                        if (lisRebar[i].IfCore || lisRebar[k].IfCore)
                        {
                            lisRebar[i].IfCore = true;
                            lisRebar[k].IfCore = true;
                        }
                        else if (lisRebar[i].IfCorner || lisRebar[k].IfCorner)
                        {
                            lisRebar[i].IfCorner = true;
                            lisRebar[k].IfCorner = true;
                        }
                        else if (lisRebar[i].IsCross || lisRebar[k].IsCross)
                        {
                            lisRebar[i].IsCross = true;
                            lisRebar[k].IsCross = true;
                        }
                    }
                }
            }
        }
        private double SumRebarArea(List<List<RebarPiont>> lt)
        {
            AreaRebarCrt = 0;
            foreach (List<RebarPiont> fo in lt)
            {
                AreaRebarCrt += fo.First().GetArea();
            }
            return AreaRebarCrt;
        }
        private void CheckStandardRebarCount(ref List<List<RebarPiont>> linL)
        {
            // Counts positions whose first bar already reaches the standard diameter; e.g. a
            // standard count of 8 with 5 such positions leaves 3 for RaiseRebarsToStandard to add.
            int dRebarNumStand = 0;
            foreach (List<RebarPiont> fo in linL)
            {
                if (fo.First().barD >= wallDetail.m_iAreaStanD)
                {
                    dRebarNumStand++;
                }
            }
            if (dRebarNumStand >= wallDetail.m_iAreaStanNum)
            {
                return;
            }
            //找到点信息

            RaiseRebarsToStandard(dRebarNumStand, litWallSide);

        }
        private void UnifyBarDiameters()
        {
            // Every group with more than one point takes its largest diameter, so all sides
            // sharing a position agree.
            foreach (List<RebarPiont> sf in lstRebarPionts)
            {
                if (sf.Count > 1)
                {
                    double aaTmp = 0;
                    foreach (RebarPiont rpt in sf)
                    {
                        aaTmp = Math.Max(aaTmp, rpt.barD);
                    }
                    foreach (RebarPiont rpt in sf)
                    {
                        rpt.barD = aaTmp;
                    }

                }
            }
            // If the summed area is below AreaRebarStan, the full standard area, not the
            // shortfall, is passed to EnlargeRebarsForArea.
            if (SumRebarArea(lstRebarPionts) - wallDetail.AreaRebarStan < 0)
            {
                EnlargeRebarsForArea(wallDetail.AreaRebarStan);

            }
        }
        private void SortRebarPiont(List<List<RebarPiont>> lis)
        {
            // Diameters come from each group's first point and are ordered largest first.
            List<Pair<double, int>> rebarCountGroup = lis.GroupBy(b => b.First().barD).Select(b => new Pair<double, int>(b.Key, b.Count())).OrderByDescending(
                b => b.First()).ToList();//筋径，数量 目前只考虑第一根筋判定整体多数

            if (rebarCountGroup.Count > 1)
            {
                // The floor is the larger of the second-largest diameter and what GradeBarDTable
                // gives for the largest with offset -2; groups below it are raised. E.g. diameters
                // 25, 20 and 16 with a table value of at most 20 give a floor of 20, so the 16
                // groups become 20.
                double rlDmCcry = rebarCountGroup[1].First();
                double rlDmWlry= RebarSet.GradeBarDTable((int)rebarCountGroup[0].First(), -2);
                rlDmCcry = Math.Max(rlDmCcry, rlDmWlry);
                for (int j = 0; j < lis.Count; j++)
                {
                    if (rlDmCcry > lis[j].First().barD)
                    {
                        foreach (RebarPiont tmr in lis[j])
                        {
                            tmr.barD = rlDmCcry;
                        }
                    }
                }
            }
            // Then every later point of a group copies the first point's diameter.
            foreach (List<RebarPiont> lir in lis)
            {
                if (lir.Count >= 2)
                {
                    for (int im = 0; im < lir.Count; im++)
                    {
                        if (im != 0)
                            lir[im].barD = lir.First().barD;
                    }
                }
            }
            

        }
        private string GetRebarTypeString(List<List<RebarPiont>> rebarPiontsTmp)
        {
            // Groups positions by first diameter, largest first, recording the grades of their
            // first points and the number of positions.
            List<Triple<double, List<Single<int>>, int>> tmp = rebarPiontsTmp.GroupBy(b => b.First().barD).Select(b => new Triple<double, List<Single<int>>, int>(b.Key, b.GroupBy(g => g.First().barG).Select(g => new Single<int>(g.Key)).ToList(), b.Count())).OrderByDescending(b => b.First()).ToList();
            StringBuilder stTmp = new StringBuilder();
            string putS = "";
            for (int k = 0; k < tmp.Count; k++)
            {
                if (k == tmp.Count - 1)
                {
                    putS = "";
                }
                // Each diameter adds count, grade text and diameter with no separator; the grade
                // index is grade minus 1, or 2 when the grade is 0 or less, and only the first
                // grade per diameter is used. E.g. 4 positions at 25 and 8 at 16, all grade 3,
                // give "4" + SteelGrade[2] + "25" + "8" + SteelGrade[2] + "16".
                stTmp.Append(tmp[k].Third() + RebarSet.SteelGrade[tmp[k].Second().First().Item() - 1 < 0 ? 2 : tmp[k].Second().First().Item() - 1]
                    + tmp[k].First() + putS);
            }
            putS = stTmp.ToString();
            return putS;
        }
        /// <summary>
        /// 按照对应墙体的钢筋级别如果保有运算根数不够进行调整
        /// </summary>
        /// <param name="dRebarNumStand">已满足要求的数量</param>
        /// <param name="lid"></param>
        private void RaiseRebarsToStandard(int dRebarNumStand, List<WallSide> lid)
        {
            // The out flag of this lookup is written into wallDetail.hasCurvedSide; when it comes
            // back true, or no positions are missing, nothing is changed.
            RebarSet.GetBarDTable(wallDetail.m_iAreaStanD, 0, out wallDetail.hasCurvedSide);

            if (wallDetail.m_iAreaStanNum - dRebarNumStand <= 0 || wallDetail.hasCurvedSide)
            {
                return;
            }
            Boolean If_Stop;
            Boolean If_BreakFi = false;
            Boolean If_BreakSc = false;
            List<string> Stp = new List<string>();
            // Stage one walks whole-layout wall sides, every list but the last and then the last,
            // raising each bar below the standard diameter; Stp holds the ToString keys already
            // raised, so a position shared by sides is counted once.
            foreach (WallSide tmp_w_lis in lid)
            {
                If_Stop = false;
                if (tmp_w_lis.m_bBelongWall && tmp_w_lis.m_bIfWhole)
                {
                    for (int a = 0; a < tmp_w_lis.lisRebarWholePionts.Count - 1; a++)
                    {
                        foreach (RebarPiont rpt_tmp in tmp_w_lis.lisRebarWholePionts[a])
                        {
                            Boolean if_tmp = false;
                            if (rpt_tmp.barD < wallDetail.m_iAreaStanD)
                            {


                                foreach (string tm in Stp)
                                {
                                    if (rpt_tmp.ToString() == tm)
                                    {
                                        if_tmp = true;
                                        break;
                                    }
                                }
                                if (!if_tmp)
                                {
                                    Stp.Add(rpt_tmp.ToString());
                                    rpt_tmp.barD = wallDetail.m_iAreaStanD;
                                    dRebarNumStand++;
                                    If_Stop = true;
                                }
                            }
                        }
                        // The count is checked after each list, not each bar, so a list can raise
                        // more bars than needed; If_BreakFi is not reset per side, so once set,
                        // later sides skip their last list.
                        if (dRebarNumStand >= wallDetail.m_iAreaStanNum)
                        {
                            If_BreakFi = true;
                            break;
                        }
                    }
                    if (!If_BreakFi)
                    {
                        foreach (RebarPiont rpt_tmp in tmp_w_lis.lisRebarWholePionts.Last())
                        {
                            Boolean if_tmp = false;
                            if (rpt_tmp.barD < wallDetail.m_iAreaStanD)
                            {
                                foreach (string tm in Stp)
                                {
                                    if (rpt_tmp.ToString() == tm)
                                    {
                                        if_tmp = true;
                                        break;
                                    }
                                }
                                if (!if_tmp)
                                {
                                    Stp.Add(rpt_tmp.ToString());
                                    rpt_tmp.barD = wallDetail.m_iAreaStanD;
                                    dRebarNumStand++;
                                    If_Stop = true;
                                }
                            }
                        }
                    }
                    // When the side raised anything, its barDLry comes from the standard
                    // diameter's grade stepped down two places (not below 0) through
                    // HoopBarDTableStad and GetBarDTable, and its last list's bars are raised to
                    // at least that.
                    if (If_Stop)
                    {
                        int zzCc = RebarSet.GetGrade(wallDetail.m_iAreaStanD).First();
                        if (zzCc - 2 < 0)
                        { zzCc = 0; }
                        else
                        { zzCc = zzCc - 2; }
                        int ddj = RebarSet.HoopBarDTableStad[zzCc];
                        Boolean If_Border = false;
                        tmp_w_lis.barDLry = RebarSet.GetBarDTable(ddj, 0, out If_Border);
                        foreach (RebarPiont rptTmp in tmp_w_lis.lisRebarWholePionts.Last())
                        {
                            rptTmp.barD = Math.Max(tmp_w_lis.barDLry, rptTmp.barD);
                        }
                    }
                }
            }
            if (wallDetail.m_iAreaStanNum - dRebarNumStand <= 0)
            {
                return;
            }
            //非整体布置按汤圆筋最小直径配筋开始动手换
            If_BreakSc = false;
            // Stage two: split-layout wall sides raise every shared point not yet in Stp to the
            // standard diameter and count it, whatever its current diameter; the loop stops once
            // the count is met, and stage three then returns at once.
            foreach (WallSide tmp_w_lis in lid)
            {
                if (If_BreakSc)
                {
                    break;
                }
                if (tmp_w_lis.m_bBelongWall && !tmp_w_lis.m_bIfWhole)
                {
                    If_Stop = false;
                    foreach (RebarPiont rpt_tmp in tmp_w_lis.lisRebarLPionts)
                    {
                        Boolean if_tmp = false;
                        if (rpt_tmp.IsSharePoint)
                        {
                            foreach (string tm in Stp)
                            {
                                if (rpt_tmp.ToString() == tm)
                                {
                                    if_tmp = true;
                                    break;
                                }
                            }
                            if (!if_tmp)
                            {
                                Stp.Add(rpt_tmp.ToString());
                                rpt_tmp.barD = wallDetail.m_iAreaStanD;
                                dRebarNumStand++;
                                If_Stop = true;
                            }
                        }
                    }
                    foreach (RebarPiont rpt_tmp in tmp_w_lis.lisRebarVPionts)
                    {
                        Boolean if_tmp = false;
                        if (rpt_tmp.IsSharePoint)
                        {
                            foreach (string tm in Stp)
                            {
                                if (rpt_tmp.ToString() == tm)
                                {
                                    if_tmp = true;
                                    break;
                                }
                            }
                            if (!if_tmp)
                            {
                                Stp.Add(rpt_tmp.ToString());
                                rpt_tmp.barD = wallDetail.m_iAreaStanD;
                                dRebarNumStand++;
                                If_Stop = true;
                            }
                        }
                    }
                }
                if (dRebarNumStand >= wallDetail.m_iAreaStanNum)
                {
                    If_BreakSc = true;
                    break;
                }
            }
            //还不行替换非整体布置卡筋钢筋从哪开始替换
            foreach (WallSide tmp_w_lis in lid)
            {
                if (If_BreakSc)
                {
                    return;
                }
                if (tmp_w_lis.m_bBelongWall && !tmp_w_lis.m_bIfWhole && tmp_w_lis.lisPiontPair != null && !tmp_w_lis.lisPiontPair.IsEmpty())
                {
                    foreach (RebarPiont[,] rebars in tmp_w_lis.lisPiontPair)
                    {
                        if (If_BreakSc)
                        {
                            break;
                        }
                        for (int ih = rebars.GetLength(1) - 1; ih >= 0; ih--)
                        {
                            // Only row 0's Mark and IsSharePoint are tested; row 1 is raised and
                            // marked along with it.
                            if (!rebars[0, ih].Mark)
                            {
                                if (!rebars[0, ih].IsSharePoint)
                                {
                                    rebars[0, ih].barD = wallDetail.m_iAreaStanD;
                                    rebars[1, ih].barD = wallDetail.m_iAreaStanD;
                                    dRebarNumStand += 2;
                                    rebars[0, ih].Mark = true;
                                    rebars[1, ih].Mark = true;
                                    If_Stop = true;
                                    if (dRebarNumStand >= wallDetail.m_iAreaStanNum)
                                    {
                                        If_BreakSc = true;
                                        break;
                                    }
                                }
                            }

                        }
                    }
                }

                // Once stage three meets the count, every split-layout wall side gets barDLry
                // computed as in stage one and its L points raised to at least that; the next loop
                // pass then returns.
                if (If_BreakSc)
                {
                    //加了核内单独墙体的就不加了
                    foreach (WallSide wallSide in lid)
                    {
                        if (wallSide.m_bBelongWall && !wallSide.m_bIfWhole)
                        {
                            int zzCc = RebarSet.GetGrade(wallDetail.m_iAreaStanD).First();
                            if (zzCc - 2 < 0)
                            { zzCc = 0; }
                            else
                            { zzCc = zzCc - 2; }
                            int ddj = RebarSet.HoopBarDTableStad[zzCc];
                            Boolean If_Border = false;
                            wallSide.barDLry = RebarSet.GetBarDTable(ddj, 0, out If_Border);
                            foreach (RebarPiont rptTmp in wallSide.lisRebarLPionts)
                            {
                                rptTmp.barD = Math.Max(wallSide.barDLry, rptTmp.barD);
                            }
                        }
                    }
                }
            }
        }
        private void EnlargeRebarsForArea(double RebarAreaDiffer)
        {
            // The parameter is the total target area; the per-position diameter is
            // ceil(sqrt(4A/(πn))) for n groups, e.g. A = 1600 and n = 8 give sqrt(254.6) ≈ 15.96,
            // rounded up to 16 before GetBarDTable maps it.
            double rbrDiffer = RebarAreaDiffer;
            var lisRpStCCry = lstRebarPionts.GroupBy(b => b.First().barD).Select(b => new Duo<double, List<List<RebarPiont>>>(b.Key, b.ToList())).ToList();
            double rss = Math.Ceiling(Math.Sqrt(4 * rbrDiffer / (Math.PI * lstRebarPionts.Count)));
            Boolean if_rs = false;
            rss = RebarSet.GetBarDTable(rss, 0, out if_rs);
            // Groups whose first bar is smaller get every point set to rss; a true if_rs from the
            // lookup turns on the box's cloud-line flag.
            foreach (List<RebarPiont> lisRwpt in lstRebarPionts)
            {
                if (lisRwpt.First().barD < rss)
                {
                    foreach (RebarPiont rpt in lisRwpt)
                    {
                        rpt.barD = rss;
                    }
                }
            }
            if (if_rs)
            {
                boxDetail.IfCloudLineNtngh = true;
            }


        }
        private double ComputeMinNfwValue()
        {
            // Minimum over all sides' nfwValue entries, truncated to int and capped at 5; e.g. 3.7
            // and 1.2 give 1, and no values at all give 5.
            int xq = 5;
            foreach (WallSide w in litWallSide)
            {
                foreach (double fg in w.nfwValue)
                {
                    xq = Math.Min(xq, (int)fg);
                }
            }
            wallDetail.nfwValueShdw = xq;
            return wallDetail.nfwValueShdw;
        }

       
        private void BuildRebarPoints(List<List<WallLine>> listRebarSimLine)
        {
            // Builds points from the line groups, adds crossing points from vertical lines,
            // removes repeats, sorts them onto the vertical lines and fits bound lines against
            // wallDetail.m_lisWallLins; each step takes the list the previous one returned.
            rebarPiont = new CSimRebarPiont();
            List<List<RebarPiont>> lisGetRpts = rebarPiont.GetRebarPionts(listRebarSimLine);
            lisGetRpts = rebarPiont.GetRebarPiontsCross(rebarPiont.GetVrtLine(lisGetRpts));
            lisGetRpts = rebarPiont.RemoveRptnPoint(lisGetRpts);
            rebarPiont.SortRebarPiontToLine(rebarPiont.PointRebarsVrtLines, lisGetRpts);
            rebarPiont.GetBoundLines(wallDetail.m_lisWallLins, lisGetRpts);
            
        }
        public double DetailShouldRotate()
        {
            double tolerance = Math.PI / 20; // 容差为9度
            List<double> lisAnglCls = new List<double>();
            foreach (WallSide wallA in litWallSide)
            {
                // Wall sides use their base line angle, which GetLineAng gives in degrees and is
                // converted to radians here; other sides use their first angleValue, or 0 when
                // there is none.
                double liAng = 0.0;
                if (wallA.m_bBelongWall)
                {
                    liAng = wallA.m_oBaseLine.GetLineAng();
                    liAng = Math.PI * liAng / 180;
                }
                else
                {
                    if (wallA.angleValue != null && wallA.angleValue.Count != 0)
                    {
                        liAng = wallA.angleValue.First();
                    }
                }
                liAng = NormalizeAngle(liAng);//修改后的角度转换
                lisAnglCls.Add(liAng);
            }

            //按容差对角度进行聚类
            Dictionary<double, int> angleDictionary = new Dictionary<double, int>();

            // Each angle joins the first key within tolerance, else starts a new key; keys stay at
            // the first angle of each cluster and are not averaged.
            foreach (double number in lisAnglCls)
            {
                bool matchFound = false;
                foreach (var kvp in angleDictionary)
                {
                    if (Math.Abs(kvp.Key - number) < tolerance)
                    {
                        angleDictionary[kvp.Key]++;
                        matchFound = true;
                        break;
                    }
                }
                if (!matchFound)
                {
                    angleDictionary.Add(number, 1);
                }
            }

            // 找到出现次数最多的角度
            int maxCount = 0;
            double mostFrequentAngle = 0;

            // The highest count wins; on a tie, a key within tolerance of 0 or π/2 replaces the
            // current choice.
            foreach (var kvp in angleDictionary)
            {
                if (kvp.Value > maxCount)
                {
                    mostFrequentAngle = kvp.Key;
                    maxCount = kvp.Value;
                }
                else if (kvp.Value == maxCount)
                {
                    // 优先选择0或90度
                    if (kvp.Key < tolerance || kvp.Key > Math.PI / 2 - tolerance)
                    {
                        mostFrequentAngle = kvp.Key;
                    }
                }
            }
            
            // A dominant angle near 0 or π/2 needs no rotation; otherwise the result turns it to
            // π/2. E.g. sides at 30°, 30° and 120° all normalise to π/6, giving π/2 − π/6 = π/3,
            // which RtCsimWallDetail turns counter-clockwise so those lines become vertical.
            if (Math.Abs(mostFrequentAngle - 0) < tolerance || Math.Abs(mostFrequentAngle - Math.PI / 2) < tolerance)
            {
                return 0;
            }
            else
            {
                return Math.PI / 2 - mostFrequentAngle;

            }
        }
        private double NormalizeAngle(double angle)
        {
            double tolerance = Math.PI / 20; // 容差为9度
            // 将角度标准化到 [0, π/2) 范围，接近90度的按0度处理
            while (angle < 0) angle += Math.PI;

            double oddAngle = angle % (Math.PI / 2);
            if (oddAngle > Math.PI / 2 - tolerance)
            {
                oddAngle = 0;
            }
            return oddAngle;
        }
    }
}
