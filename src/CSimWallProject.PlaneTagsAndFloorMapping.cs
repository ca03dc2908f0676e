/*
 * Groups the first floor's common walls into reinforcement types, numbers them and places a check
 * table of annotation family instances in a view; separately, it copies calculation results from
 * source-model columns and walls onto matched revised-model elements. SetWallNum builds the sorted
 * type list and writes a "墙_n" name back onto each wall. CreateComWallForm calls it and follows
 * the same list order, so the table rows, the names on the wall family instances and the WallName
 * values agree. WholeFloorMapp_Rev pairs floors by level and then elements with EleMath.IfCanMapp,
 * writing a comma-joined parameter string and reporting unmatched columns through MyWinPro2. Apart
 * from ThreadMethod, the methods read the shared 1-based Floor and Floor_Rev arrays, which must be
 * filled before they run.
 */
using CommonBase;
using CommonMethod;
using CommonPackRevitObj;
using CommonWallAssembly;
using CommonVersionConflict;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Form = System.Windows.Forms.Form;
using System;
using System.Collections.Generic;
using System.Linq;

namespace WallDesign
{
    public partial class CSimWallProject
    {
        /// <summary>
        /// Gathers every generic-annotation family instance in the document. For each wall member
        /// on each revised floor, it then scans those instances for tags named "垂直钢筋分布标注" and
        /// builds a PlatePoint from each one's insertion point.
        /// </summary>
        public void UpdatePlaneTag(Document Doc, Autodesk.Revit.UI.UIDocument Uidoc, Autodesk.Revit.UI.ExternalCommandData commandData, Rectangle_Structure Rec)
        {
            FilteredElementCollector collector = new FilteredElementCollector(Doc);
            ElementClassFilter elemental = new ElementClassFilter(typeof(FamilyInstance));
            ElementCategoryFilter elementFilter = new ElementCategoryFilter(BuiltInCategory.OST_GenericAnnotation);
            LogicalAndFilter lentity = new LogicalAndFilter(elemental, elementFilter);
            // The class filter plus the category filter keep only placed annotation instances, not
            // their family types; the list is gathered once and rescanned for every wall member.
            IList<Element> element_Ins = collector.WherePasses(lentity).ToElements();


            // Floors and their wall members are indexed from 1, so index 0 of Floor_Rev is never
            // visited.
            for (int Floorind = 1; Floorind <= FloorNum_Rev; Floorind++)
            {
                for (int wndid = 1; wndid <= Floor_Rev[Floorind].WallMemberNum_Rev; wndid++)
                {
                    for (int tagind = 0; tagind < element_Ins.Count; tagind++)
                    {
                        if (element_Ins[tagind].Name == "垂直钢筋分布标注")
                        {
                            // A matching tag must have a point location: the as-cast yields null
                            // for any other kind of location, and reading Point would then throw.
                            PlatePoint tagPoint = new PlatePoint(((element_Ins[tagind].Location as Autodesk.Revit.DB.LocationPoint).Point));
                        }
                    }
                }
            }


        }
        /// <summary>
        /// Blocks the calling thread for one second and then calls MouseFlag.SetOk; run on its own
        /// thread, it delays that call without stalling the caller.
        /// </summary>
        public void ThreadMethod()
        {
            System.Threading.Thread.Sleep(1000);
            MouseFlag.SetOk();
        }
        /// <summary>
        /// Places the common-wall check table in the given view: one header instance plus one row
        /// per wall type from SetWallNum. It also tags each grouped wall instance with its row
        /// name. When there are no common walls, nothing is created and no transaction is opened.
        /// </summary>
        public void CreateComWallForm(Autodesk.Revit.DB.Document Doc, Autodesk.Revit.DB.View view)
        {
            List<CSimComWallReinInfo> commWallInfo = SetWallNum(Doc, view);//获取墙的类型
            if (commWallInfo.Count > 0)
            {
                //前置条件准备好
                using (Transaction createfloorTrans = new Transaction(Doc, "插入公共墙校审表"))
                {
                    createfloorTrans.Start();
                    // Both symbols come from the same family file under SoftPath, and both types
                    // must exist in it, since .Id is read straight from each result.
                    ElementId phocornertag = PubMathMethod.LoadFamilySym(Doc, SoftPath + "\\SW_CHECK.rfa", "校审_墙_一排", "校审_墙_一排").Id;
                    ElementId phocornertag1 = PubMathMethod.LoadFamilySym(Doc, SoftPath + "\\SW_CHECK.rfa", "校审_墙_一排内容", "校审_墙_一排内容").Id;
                    FamilySymbol ph1 = Doc.GetElement(phocornertag) as FamilySymbol;

                    // The header sits 3000 mm right of floor 1's MaxX and 2500 mm below its
                    // vertical mid-line; dividing by 304.8 turns millimetres into Revit's internal
                    // feet. Its "墙柱编号" parameter receives the number of wall types, and First
                    // throws if the family lacks that parameter.
                    Autodesk.Revit.DB.Parameter NumSh = ((Element)Doc.Create.NewFamilyInstance(new XYZ((Floor_Rev[1].MaxX + 3000) / 304.8, ((Floor_Rev[1].MaxY + Floor_Rev[1].MinY) / 2 - 2500) / 304.8, 0), ph1, view)).GetParameters("墙柱编号").First();
                    NumSh.Set(commWallInfo.Count);//为校验表的表头赋值
                    FamilySymbol ph2 = Doc.GetElement(phocornertag1) as FamilySymbol;
                    for (int comInd = 0; comInd < commWallInfo.Count; comInd++)
                    {
                        // Each row goes 560 mm lower than the one before, and row 0 lands on the
                        // header's own point. For example, MinY 0 and MaxY 20000 put the header
                        // and row 0 at y = 7500 mm and row 2 at 6380 mm.
                        FamilyInstance ins_FloorBeamCheck_Tag = Doc.Create.NewFamilyInstance(new XYZ((Floor_Rev[1].MaxX + 3000) / 304.8, ((Floor_Rev[1].MaxY + Floor_Rev[1].MinY) / 2 - (comInd * 560) - 2500) / 304.8, 0), ph2, view);
                        ((Element)ins_FloorBeamCheck_Tag).GetParameters("编号").First().Set("墙_" + (comInd + 1).ToString());
                        ((Element)ins_FloorBeamCheck_Tag).GetParameters("层号").First().Set(commWallInfo[comInd].Level);
                        ((Element)ins_FloorBeamCheck_Tag).GetParameters("截面(宽*高)").First().Set(commWallInfo[comInd].Width);
                        ((Element)ins_FloorBeamCheck_Tag).GetParameters("水平分布筋").First().Set(commWallInfo[comInd].HorRein);
                        ((Element)ins_FloorBeamCheck_Tag).GetParameters("垂直分布筋").First().Set(commWallInfo[comInd].VerRein);
                        ((Element)ins_FloorBeamCheck_Tag).GetParameters("拉筋").First().Set(commWallInfo[comInd].LacRein);
                        // Each grouped wall instance gets the same "墙_n" as its row. This matches
                        // the WallName set by SetWallNum, since both use the position in the
                        // sorted list plus one; null entries are skipped.
                        for (int id2 = 0; id2 < commWallInfo[comInd].familyInsList.Count; id2++)
                        {
                            if (commWallInfo[comInd].familyInsList[id2] != null)
                            {
                                ((Element)commWallInfo[comInd].familyInsList[id2]).GetParameters("墙柱编号").First().Set("墙_" + (comInd + 1).ToString());
                            }
                        }
                    }
                    createfloorTrans.Commit();
                }
            }
        }

        /// <summary>
        /// Builds one CSimComWallReinInfo per distinct combination of level, width, horizontal and
        /// vertical rebar text and tie rebar among floor 1's common walls. It then sorts the list
        /// and writes each wall's "墙_n" name.
        /// </summary>
        public List<CSimComWallReinInfo> SetWallNum(Document Doc, View view)
        {
            List<CSimComWallReinInfo> commwallinfo = new List<CSimComWallReinInfo>();
            for (int ind_1 = 1; ind_1 <= Floor_Rev[1].CommonWallNum_Rev; ind_1++)
            {
                CSimComWallReinInfo wallinfo = new CSimComWallReinInfo();
                wallinfo.Level = Floor_Rev[1].CommonWall_Rev[ind_1].Level;
                wallinfo.Width = Floor_Rev[1].CommonWall_Rev[ind_1].Width + "";
                // Rebar text is "φ", the diameter, "@", the spacing, "@" and a count that depends
                // on width: 2 up to 400, 3 above 400 up to 700, and 4 above 700. For example,
                // width 500, diameter 12 and spacing 200 give "φ12@200@3".
                wallinfo.HorRein = "φ" + Floor_Rev[1].CommonWall_Rev[ind_1].HorDia + "@" + Floor_Rev[1].CommonWall_Rev[ind_1].HorDist + "@2";
                wallinfo.VerRein = "φ" + Floor_Rev[1].CommonWall_Rev[ind_1].VerDia + "@" + Floor_Rev[1].CommonWall_Rev[ind_1].VerDist + "@2";
                if (Floor_Rev[1].CommonWall_Rev[ind_1].Width > 400 && Floor_Rev[1].CommonWall_Rev[ind_1].Width <= 700)
                {
                    wallinfo.HorRein = "φ" + Floor_Rev[1].CommonWall_Rev[ind_1].HorDia + "@" + Floor_Rev[1].CommonWall_Rev[ind_1].HorDist + "@3";
                    wallinfo.VerRein = "φ" + Floor_Rev[1].CommonWall_Rev[ind_1].VerDia + "@" + Floor_Rev[1].CommonWall_Rev[ind_1].VerDist + "@3";
                }
                else if (Floor_Rev[1].CommonWall_Rev[ind_1].Width > 700)
                {
                    wallinfo.HorRein = "φ" + Floor_Rev[1].CommonWall_Rev[ind_1].HorDia + "@" + Floor_Rev[1].CommonWall_Rev[ind_1].HorDist + "@4";
                    wallinfo.VerRein = "φ" + Floor_Rev[1].CommonWall_Rev[ind_1].VerDia + "@" + Floor_Rev[1].CommonWall_Rev[ind_1].VerDist + "@4";
                }
                wallinfo.LacRein = Floor_Rev[1].CommonWall_Rev[ind_1].LacRein;
                // flag records whether the wall joined an existing group; a new group is appended
                // only when no earlier entry equals this wall on all five fields.
                int flag = 0;
                for (int ind_2 = 0; ind_2 < commwallinfo.Count; ind_2++)
                {
                    if ((wallinfo.Level == commwallinfo[ind_2].Level) && (wallinfo.Width == commwallinfo[ind_2].Width) && (wallinfo.HorRein == commwallinfo[ind_2].HorRein) && (wallinfo.VerRein == commwallinfo[ind_2].VerRein) && (wallinfo.LacRein == commwallinfo[ind_2].LacRein))
                    {
                        commwallinfo[ind_2].Num += 1;
                        commwallinfo[ind_2].familyInsList.Add(Floor_Rev[1].CommonWall_Rev[ind_1].familyIns);
                        flag = 1;
                        // Setting the index past Count ends the search at the first match, so a
                        // wall joins one group only.
                        ind_2 = commwallinfo.Count + 2;
                    }
                }
                if (flag == 0)
                {
                    // A new group starts with this wall's instance; equal later walls add theirs
                    // and raise Num in the branch above.
                    wallinfo.familyInsList.Add(Floor_Rev[1].CommonWall_Rev[ind_1].familyIns);

                    commwallinfo.Add(wallinfo);
                }
            }

            // Sorting fixes both the row order and the numbers; the keys are compared in turn,
            // with each later key only breaking ties.
            commwallinfo.Sort((a, b) =>
            {
                int comparison = a.Level.CompareTo(b.Level);
                if (comparison != 0)
                {
                    return comparison;
                }
                // Width is held as text, so it orders by characters rather than by size, e.g.
                // "1000" before "300".
                comparison = a.Width.CompareTo(b.Width);
                if (comparison != 0)
                {
                    return comparison;
                }
                comparison = a.HorRein.CompareTo(b.HorRein);
                if (comparison != 0)
                {
                    return comparison;
                }
                comparison = a.VerRein.CompareTo(b.VerRein);
                if (comparison != 0)
                {
                    return comparison;
                }
                comparison = a.LacRein.CompareTo(b.LacRein);
                return comparison;
            });


            // Numbers can be assigned only after sorting. This second pass therefore rebuilds each
            // wall's descriptor with the same width rules and looks up its position in the sorted
            // list.
            if (commwallinfo.Count > 0)
            {
                for (int j = 1; j <= Floor_Rev[1].CommonWallNum_Rev; j++)
                {
                    CSimComWallReinInfo wallinfo = new CSimComWallReinInfo();
                    wallinfo.Level = Floor_Rev[1].CommonWall_Rev[j].Level;
                    wallinfo.Width = Floor_Rev[1].CommonWall_Rev[j].Width + "";
                    wallinfo.HorRein = "φ" + Floor_Rev[1].CommonWall_Rev[j].HorDia + "@" + Floor_Rev[1].CommonWall_Rev[j].HorDist + "@2";
                    wallinfo.VerRein = "φ" + Floor_Rev[1].CommonWall_Rev[j].VerDia + "@" + Floor_Rev[1].CommonWall_Rev[j].VerDist + "@2";
                    if (Floor_Rev[1].CommonWall_Rev[j].Width > 400 && Floor_Rev[1].CommonWall_Rev[j].Width <= 700)
                    {
                        wallinfo.HorRein = "φ" + Floor_Rev[1].CommonWall_Rev[j].HorDia + "@" + Floor_Rev[1].CommonWall_Rev[j].HorDist + "@3";
                        wallinfo.VerRein = "φ" + Floor_Rev[1].CommonWall_Rev[j].VerDia + "@" + Floor_Rev[1].CommonWall_Rev[j].VerDist + "@3";
                    }
                    else if (Floor_Rev[1].CommonWall_Rev[j].Width > 700)
                    {
                        wallinfo.HorRein = "φ" + Floor_Rev[1].CommonWall_Rev[j].HorDia + "@" + Floor_Rev[1].CommonWall_Rev[j].HorDist + "@4";
                        wallinfo.VerRein = "φ" + Floor_Rev[1].CommonWall_Rev[j].VerDia + "@" + Floor_Rev[1].CommonWall_Rev[j].VerDist + "@4";
                    }
                    wallinfo.LacRein = Floor_Rev[1].CommonWall_Rev[j].LacRein;
                    for (int comInd = 0; comInd < commwallinfo.Count; comInd++)   //表格中墙类型
                    {
                        if ((wallinfo.Level == commwallinfo[comInd].Level) && (wallinfo.Width == commwallinfo[comInd].Width) && (wallinfo.HorRein == commwallinfo[comInd].HorRein) && (wallinfo.VerRein == commwallinfo[comInd].VerRein) && (wallinfo.LacRein == commwallinfo[comInd].LacRein))
                        {
                            // Each wall finds an entry here, because the list was built from the
                            // same walls with the same rules; the name is the entry's 1-based
                            // position.
                            Floor_Rev[1].CommonWall_Rev[j].WallName = "墙_" + (comInd + 1).ToString();
                            break;
                        }
                    }
                }
            }
            return commwallinfo;
        }

        /// <summary>
        /// For each source floor, finds the first revised floor within 500 of its level. It copies
        /// each matched column's and wall's results into the revised element's "抗震构件详图" parameter
        /// and reports source columns that found no match. Each source floor gets its own committed
        /// transaction.
        /// </summary>
        public void WholeFloorMapp_Rev(Autodesk.Revit.DB.Document Doc)
        {
            int Nn, i, j;
            int LeHt1 = 500;
            for (Nn = 1; Nn <= FloorNum; Nn++)
            {
                using (Transaction schudule_trans = new Transaction(Doc, "whole_mapping"))
                {
                    schudule_trans.Start();
                    // Progress uses integer division; for example, floor 1 of 3 shows 33.
                    MyWinPro.ProSet(100 * Nn / FloorNum, true, "正在映射第" + Nn + "个构件");
                    for (int t = 1; t <= FloorNum_Rev; t++)
                    {
                        // Levels count as the same floor when they differ by at most LeHt1,
                        // inclusive.
                        if (Math.Abs(Floor[Nn].FloorLev - Floor_Rev[t].FloorLev) <= LeHt1)
                        {
                            for (i = 1; i <= Floor[Nn].ColumnNum; i++)
                            {
                                for (j = 1; j <= Floor_Rev[t].ColumnNum_Rev; j++)
                                {
                                    // Revised columns are scanned in order, and the first one
                                    // IfCanMapp accepts is used; nothing stops a revised column
                                    // from matching several source columns.
                                    if (EleMath.IfCanMapp(Floor[Nn].Column[i], Floor_Rev[t].Column_Rev[j]))
                                    {
                                        Autodesk.Revit.DB.Parameter pd = null;
                                        {
                                            pd = Floor_Rev[t].Column_Rev[j].ColumnElement.GetParameters("抗震构件详图").FirstOrDefault();
                                            if (pd != null)
                                            {
                                                string inistr = null;
                                                {
                                                    // The value lists the fields in this fixed order,
                                                    // each followed by a comma, so the string always
                                                    // ends in one. If the parameter is absent, the match
                                                    // still counts but nothing is written.
                                                    inistr = Floor[Nn].Column[i].Nfc.ToString() + ","
                                                       + Floor[Nn].Column[i].ZuMaterial.ToString() + "," //材料类型转换之前存储为int值   
                                                       + Floor[Nn].Column[i].Fy.ToString() + ","
                                                       + Floor[Nn].Column[i].Fyv.ToString() + ","
                                                       + Floor[Nn].Column[i].Rcc.ToString() + ","
                                                       + Floor[Nn].Column[i].Uc.ToString() + ","
                                                       + Floor[Nn].Column[i].UcMax.ToString() + ","
                                                       + Floor[Nn].Column[i].Asc.ToString() + ","
                                                       + Floor[Nn].Column[i].Asx.ToString() + ","
                                                       + Floor[Nn].Column[i].Asy.ToString() + ","
                                                       + Floor[Nn].Column[i].Asv.ToString() + ","
                                                       + Floor[Nn].Column[i].Asv0.ToString() + ","
                                                       + Floor[Nn].Column[i].Asvj.ToString() + ","
                                                       + Floor[Nn].Column[i].ZuStrType.ToString() + ","
                                                       + Floor[Nn].Column[i].v.ToString() + ",";
                                                    pd.Set(inistr);
                                                }
                                            }
                                        }
                                        // Setting j to ColumnNum_Rev + 2 ends the loop, and the
                                        // increment then leaves j at ColumnNum_Rev + 3.
                                        j = Floor_Rev[t].ColumnNum_Rev + 2;
                                    }
                                }
                                // j equals ColumnNum_Rev + 1 only when the loop ran out without a
                                // match, which is the case reported here; when ColumnNum_Rev is 0,
                                // every column is reported.
                                if (j == Floor_Rev[t].ColumnNum_Rev + 1)
                                {
                                    CSimCheckRes TheRes = new CSimCheckRes();
                                    TheRes.CheckName = "第" + Nn + "层柱" + i + "与新模型没有成功映射";
                                    TheRes.CentPt = new XYZ(Floor[Nn].Column[i].Stx / 304.8, Floor[Nn].Column[i].Sty / 304.8, 0);
                                    // The cloud radius is half the larger section side in feet,
                                    // rounded by Convert.ToInt32 to the nearest integer with ties
                                    // to even. For example, B 600 and H 800 give 400 / 304.8 ≈
                                    // 1.31, so 1.
                                    TheRes.TheCloudDist = Convert.ToInt32(Math.Max(Floor[Nn].Column[i].B, Floor[Nn].Column[i].H) / 2 / 304.8);
                                    // The result points at the first view of the revised floor, so
                                    // views_Rev must hold at least one view.
                                    TheRes.TheFloorView = Floor_Rev[t].views_Rev[0];
                                    MyWinPro2.GetCheckRes(TheRes);
                                }
                            }
                            // Walls are matched the same way, but a wall with no match is not
                            // reported.
                            for (i = 1; i <= Floor[Nn].WallNum; i++)
                            {
                                for (j = 1; j <= Floor_Rev[t].WallNum_Rev; j++)
                                {
                                    if (EleMath.IfCanMapp(Floor[Nn].Wall[i], Floor_Rev[t].Wall_Rev[j]))
                                    {
                                        Autodesk.Revit.DB.Parameter pd = null;
                                        {
                                            pd = Floor_Rev[t].Wall_Rev[j].WallElement.GetParameters("抗震构件详图").FirstOrDefault();
                                            if (pd != null)
                                            {
                                                string inistr = null;
                                                {
                                                    inistr = Floor[Nn].Wall[i].Nfw.ToString() + ","//需要把材料枚举保存到图元里，否则子图元信息保存时会将这里饿材料类型变为string类型
                                                        + Floor[Nn].Wall[i].Rcw.ToString() + ","
                                                        + Floor[Nn].Wall[i].Fy.ToString() + ","
                                                        + Floor[Nn].Wall[i].Fyv.ToString() + ","
                                                        + Floor[Nn].Wall[i].Fyw.ToString() + ","
                                                        + Floor[Nn].Wall[i].Rsh.ToString() + ","
                                                        + Floor[Nn].Wall[i].Rwv.ToString() + ","
                                                        + Floor[Nn].Wall[i].aa.ToString() + ","
                                                        + Floor[Nn].Wall[i].Uc.ToString() + ","
                                                        + Floor[Nn].Wall[i].As.ToString() + ","
                                                        + Floor[Nn].Wall[i].Ash.ToString() + ",";
                                                    pd.Set(inistr);
                                                }
                                            }
                                        }
                                        j = Floor_Rev[t].WallNum_Rev + 2;
                                    }
                                }
                            }
                            // Only the first revised floor within the level tolerance is used;
                            // this assignment ends the floor search.
                            t = FloorNum_Rev + 2;
                        }
                    }
                    schudule_trans.Commit();
                    // DoEvents lets pending window messages, such as progress-bar repaints, run
                    // between floors.
                    System.Windows.Forms.Application.DoEvents();
                }
            }
        }
    }
}
