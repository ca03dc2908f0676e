/*
 * Resolves the Revit family symbols used to draw wall edge members, and runs the wall check for
 * one floor, as a partial CSimWallProject class. CheckWall maps the active model relation into
 * Revit. It then reads floor, wall and column data for floor i, and analyses, packages and types
 * the wall members in a fixed order. FamilyLoading_Rev fills the shared FamilySymId_* slots by
 * matching the names of family symbols already in the document. FamilyLoaing_Member_Plane loads
 * from JianShear.rfa, inside one transaction, only the symbols that the typed members of Floor_Rev
 * need. Both methods write the same slot fields, indexed 0 to 7, which other parts of the class
 * read.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Autodesk.Revit;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using CommonBase;
using CommonWallAssembly;
using CommonProjectAssembly;
using CommonMethod;
using CommonPlaneAssembly;
using System.Windows.Forms;
using Autodesk.Revit.DB.Architecture;
using CommonBaseAssembly;
using System.Windows.Threading;

namespace WallDesign
{
    public partial class CSimWallProject : CommonProjectAssembly.ProjectAssembly
    {
        /// <summary>
        /// Runs the check for one plotted floor. i indexes wall_001002.PlotFloorList, and the wall,
        /// column, analysis and packaging steps all read that same entry, so i must be a valid
        /// index there. Intensity is passed by ref, so whatever value ReinMappedToRev leaves in it
        /// is the value AnalyseRevit_Rev receives.
        /// </summary>
        public void CheckWall(Document doc, ExternalCommandData commandData, PLANE001001 plane_001001, 
            PLANE002001 plane_002001, CSimModelRelateInfo ModelRelate, WALL001001 wall_001001,
            WALL001002 wall_001002, ViewPlan theView, int i, ref double Intensity)
        {           
            // Index of the first model relation flagged IfActiv. It stays 0 when no relation is
            // flagged, so the first relation in the list is used by default.
            int choose = 0;
            for (int j = 0; j < plane_001001.ModelRelate.Count; j++)
            {
                if (plane_001001.ModelRelate[j].IfActiv == true)
                {
                    choose = j;
                    break;
                }
            }
            // Uses the relation chosen above from plane_001001.ModelRelate. Because Intensity is
            // passed by ref, this call can update it before the analysis below reads it.
            ReinMappedToRev(doc, commandData, plane_001001,
                plane_002001, plane_001001.ModelRelate[choose],
                wall_001002, ref Intensity);
       
                // Floor info comes from the given view. The wall and column reads that follow take
                // the element ids listed for floor i instead.
                GetTheFloorInfo_Rev(theView, "");
            
            GetWallInfo_Rev(doc, wall_001002.PlotFloorList[i].ModeIdList, 1, true, "");
            
            GetColumnInfo_Rev(doc, wall_001002.PlotFloorList[i].ModeIdList, "");
            
            // The analysis combines the floor's YBZFloor and YBZPtList with the boo_Num13 option
            // from wall_001001 and the Intensity value produced by the mapping step.
            AnalyseRevit_Rev(doc, wall_001001, wall_001002.PlotFloorList[i],
                wall_001002.PlotFloorList[i].YBZFloor, wall_001001.boo_Num13,
                wall_001002.PlotFloorList[i].YBZPtList, Intensity);
            // Packaging runs after the analysis, on the same YBZPtList list that the analysis was
            // given.
            PackageRevitData_Rev(wall_001002.PlotFloorList[i].YBZPtList);
            GetWallMemberType_Rev(doc, wall_001001);
        }

        public CSimWallProject()
        {
        }

        /// <summary>
        /// Passes the command data to the ProjectAssembly base constructor; this class adds no
        /// state of its own here.
        /// </summary>
        public CSimWallProject(ExternalCommandData commandData)
            : base(commandData)
        {

        }

        /// <summary>
        /// 手动计算读取配筋人家族
        /// </summary>
        /// <param name="Doc"></param>
        public void FamilyLoading_Rev(Document Doc)
        {
            // Reports progress before the scan. The DoEvents call at the end lets the window
            // process pending messages, so the update can show.
            MyWinPro.ProSet(100, true, "正在读取族资源文件...");
            // Collects every FamilySymbol in the document. Only symbols whose Name exactly equals
            // one of the listed family names are used.
            FilteredElementCollector f = new FilteredElementCollector(Doc);
            List<Autodesk.Revit.DB.Element> list = f.OfClass(typeof(FamilySymbol)).ToList();

            // Each name check is independent, so a symbol fills only the slot its name matches.
            // Slots with no matching symbol keep whatever Id they held before. If two symbols
            // share a name, the later one in collector order wins.
            foreach (Autodesk.Revit.DB.Element elem in list)
            {
                // The slot index follows the number in the name: 01A goes to 0, 01B to 1, and 02A
                // through 07A to 2 through 7. The P, DB and DF variants fill parallel arrays at
                // the same index.
                if (elem.Name == "剪力墙构造边缘暗柱验算P-01A")
                {
                    FamilySymId_P[0] = elem.Id;
                }
                if (elem.Name == "剪力墙构造边缘暗柱验算DB-01A")
                {
                    FamilySymId_DB[0] = elem.Id;
                }
                if (elem.Name == "剪力墙构造边缘暗柱验算DF-01A")
                {
                    FamilySymId_DF[0] = elem.Id;
                }

                if (elem.Name == "剪力墙构造边缘暗柱验算P-01B")
                {
                    FamilySymId_P[1] = elem.Id;
                }
                if (elem.Name == "剪力墙构造边缘暗柱验算DB-01B")
                {
                    FamilySymId_DB[1] = elem.Id;
                }
                if (elem.Name == "剪力墙构造边缘暗柱验算DF-01B")
                {
                    FamilySymId_DF[1] = elem.Id;
                }

                if (elem.Name == "剪力墙构造边缘暗柱验算P-02A")
                {
                    FamilySymId_P[2] = elem.Id;
                }
                if (elem.Name == "剪力墙构造边缘暗柱验算DB-02A")
                {
                    FamilySymId_DB[2] = elem.Id;
                }
                if (elem.Name == "剪力墙构造边缘暗柱验算DF-02A")
                {
                    FamilySymId_DF[2] = elem.Id;
                }

                if (elem.Name == "剪力墙构造边缘暗柱验算P-03A")
                {
                    FamilySymId_P[3] = elem.Id;
                }
                if (elem.Name == "剪力墙构造边缘暗柱验算DB-03A")
                {
                    FamilySymId_DB[3] = elem.Id;
                }
                if (elem.Name == "剪力墙构造边缘暗柱验算DF-03A")
                {
                    FamilySymId_DF[3] = elem.Id;
                }

                if (elem.Name == "剪力墙构造边缘暗柱验算P-04A")
                {
                    FamilySymId_P[4] = elem.Id;
                }
                // Names ending in M fill FamilySymId_P_Mi. Only slots 4, 5 and 6 of that array are
                // set here.
                if (elem.Name == "剪力墙构造边缘暗柱验算P-04AM")
                {
                    FamilySymId_P_Mi[4] = elem.Id;
                }
                if (elem.Name == "剪力墙构造边缘暗柱验算DB-04A")
                {
                    FamilySymId_DB[4] = elem.Id;
                }
                if (elem.Name == "剪力墙构造边缘暗柱验算DF-04A")
                {
                    FamilySymId_DF[4] = elem.Id;
                }

                if (elem.Name == "剪力墙构造边缘暗柱验算P-05A")
                {
                    FamilySymId_P[5] = elem.Id;
                }
                if (elem.Name == "剪力墙构造边缘暗柱验算P-05AM")
                {
                    FamilySymId_P_Mi[5] = elem.Id;
                }
                if (elem.Name == "剪力墙构造边缘暗柱验算DB-05A")
                {
                    FamilySymId_DB[5] = elem.Id;
                }
                if (elem.Name == "剪力墙构造边缘暗柱验算DF-05A")
                {
                    FamilySymId_DF[5] = elem.Id;
                }

                if (elem.Name == "剪力墙构造边缘暗柱验算P-06A")
                {
                    FamilySymId_P[6] = elem.Id;
                }
                if (elem.Name == "剪力墙构造边缘暗柱验算P-06AM")
                {
                    FamilySymId_P_Mi[6] = elem.Id;
                }
                if (elem.Name == "剪力墙构造边缘暗柱验算DB-06A")
                {
                    FamilySymId_DB[6] = elem.Id;
                }
                if (elem.Name == "剪力墙构造边缘暗柱验算DF-06A")
                {
                    FamilySymId_DF[6] = elem.Id;
                }

                if (elem.Name == "剪力墙构造边缘暗柱验算P-07A")
                {
                    FamilySymId_P[7] = elem.Id;
                }
                if (elem.Name == "剪力墙构造边缘暗柱验算DB-07A")
                {
                    FamilySymId_DB[7] = elem.Id;
                }
                if (elem.Name == "剪力墙构造边缘暗柱验算DF-07A")
                {
                    FamilySymId_DF[7] = elem.Id;
                }

                // The remaining families are single symbols, so each one has its own field rather
                // than an array slot.
                if (elem.Name == "剪力墙构造边缘暗柱验算TK-01A")
                {
                    FamilySymId_TK = elem.Id;
                }

                if (elem.Name == "剪力墙构造边缘暗柱验算阴影")
                {
                    FamilySymId_SHADE = elem.Id;
                }
                if (elem.Name == "剪力墙构造边缘暗柱验算组合墙")
                {
                    FamilySymId_COMWALL = elem.Id;
                }
                if (elem.Name == "剪力墙构造边缘暗柱验算组合墙标注")
                {
                    FamilySymId_COMWALLTAG = elem.Id;
                }
                if (elem.Name == "剪力墙构造边缘暗柱验算构件标注")
                {
                    FamilySymId_MEMBERTAG = elem.Id;
                }
            }
            // Pumps the Windows Forms message queue once before returning.
            System.Windows.Forms.Application.DoEvents();
        }

        /// <summary>
        /// 手动计算读取集中标注构件族
        /// </summary>
        /// <param name="Doc"></param>
        public void FamilyLoaing_Member_Plane(Document Doc, WALL001001 wall_001001)
        {

            // Every load happens inside this one transaction. It is committed only after both the
            // member families and the fixed families have loaded.
            using (Transaction trans = new Transaction(Doc, "Load Family Symbol"))
            {
                // Failures raised while loading are routed to MyFailuresPreProcessor. If the
                // transaction is rolled back, those failures are cleared.
                FailureHandlingOptions failOpt = trans.GetFailureHandlingOptions();

                MyFailuresPreProcessor preproccessor = new MyFailuresPreProcessor();
                failOpt.SetFailuresPreprocessor(preproccessor);
                failOpt.SetClearAfterRollback(true);

                trans.SetFailureHandlingOptions(failOpt);
                trans.Start();

                #region
                // boo_Num3 picks the name series: P names when it is set, DB names otherwise. The
                // type-to-slot mapping is the same in both branches.
                if (wall_001001.boo_Num3)//选择了集中标注构件
                {
                    // famil1 holds the names already loaded in this call, so each family is loaded
                    // at most once, however many members use it.
                    List<string> famil1 = new List<string>();
                    // Floors and members are 1-based: floor j runs from 1 to FloorNum_Rev, and
                    // member k runs from 1 to that floor's WallMemberNum_Rev.
                    for (int j = 1; j <= FloorNum_Rev; j++)
                    {
                        for (int k = 1; k <= Floor_Rev[j].WallMemberNum_Rev; k++)
                        {
                            int a = 0;
                            bool boo = false;
                            string str1 = null;
                            // TypeCode picks the family and the slot. Code 1 or 4 gives 01A in
                            // slot 0, 2 gives 01B in slot 1, 3 or 5 gives 02A in slot 2, 6 or 7
                            // gives 03A in slot 3, and 8 gives 07A in slot 7. Any other code
                            // leaves str1 null, so nothing is loaded for that member.
                            if (Floor_Rev[j].WallMember_Rev[k].WallMemberType.TypeCode == 1 ||
                                Floor_Rev[j].WallMember_Rev[k].WallMemberType.TypeCode == 4)
                            {
                                str1 = "剪力墙构造边缘暗柱验算P-01A";
                                a = 0; boo = false;
                            }
                            else if (Floor_Rev[j].WallMember_Rev[k].WallMemberType.TypeCode == 2)
                            {
                                str1 = "剪力墙构造边缘暗柱验算P-01B";
                                a = 1; boo = false;
                            }
                            else if (Floor_Rev[j].WallMember_Rev[k].WallMemberType.TypeCode == 3 ||
                                Floor_Rev[j].WallMember_Rev[k].WallMemberType.TypeCode == 5)
                            {
                                str1 = "剪力墙构造边缘暗柱验算P-02A";
                                a = 2; boo = false;
                            }
                            else if (Floor_Rev[j].WallMember_Rev[k].WallMemberType.TypeCode == 6 ||
                                Floor_Rev[j].WallMember_Rev[k].WallMemberType.TypeCode == 7)
                            {
                                str1 = "剪力墙构造边缘暗柱验算P-03A";
                                a = 3; boo = false;
                            }
                            else if (Floor_Rev[j].WallMember_Rev[k].WallMemberType.TypeCode == 8)
                            {
                                str1 = "剪力墙构造边缘暗柱验算P-07A";
                                a = 7; boo = false;
                            }
                            else if (Floor_Rev[j].WallMember_Rev[k].WallMemberType.TypeCode == 9)
                            {
                                // Codes 9, 10 and 11 also check IfMirror. A mirrored member takes
                                // the M-suffixed name and sets boo, so its Id goes to the mirrored
                                // array, in slots 6, 4 and 5 respectively.
                                if (Floor_Rev[j].WallMember_Rev[k].WallMemberType.IfMirror == true)
                                {
                                    str1 = "剪力墙构造边缘暗柱验算P-06AM";
                                    a = 6; boo = true;
                                }
                                else
                                {
                                    str1 = "剪力墙构造边缘暗柱验算P-06A";
                                    a = 6; boo = false;
                                }
                            }
                            else if (Floor_Rev[j].WallMember_Rev[k].WallMemberType.TypeCode == 10)
                            {
                                if (Floor_Rev[j].WallMember_Rev[k].WallMemberType.IfMirror == true)
                                {
                                    str1 = "剪力墙构造边缘暗柱验算P-04AM";
                                    a = 4; boo = true;
                                }
                                else
                                {
                                    str1 = "剪力墙构造边缘暗柱验算P-04A";
                                    a = 4; boo = false;
                                }
                            }
                            else if (Floor_Rev[j].WallMember_Rev[k].WallMemberType.TypeCode == 11)
                            {
                                if (Floor_Rev[j].WallMember_Rev[k].WallMemberType.IfMirror == true)
                                {
                                    str1 = "剪力墙构造边缘暗柱验算P-05AM";
                                    a = 5; boo = true;
                                }
                                else
                                {
                                    str1 = "剪力墙构造边缘暗柱验算P-05A";
                                    a = 5; boo = false;
                                }
                            }
                            // num becomes 1 if str1 is already in famil1. Setting i past Count
                            // ends the search at the first match.
                            int num = 0;
                            for (int i = 0; i < famil1.Count; i++)
                            {
                                if (famil1[i] == str1)
                                {
                                    num++;
                                    i = famil1.Count + 2;
                                }
                            }
                            //--2--   
                            if (num == 0 && str1 != null)
                            {
                                // Example: members with codes 1, 4 and mirrored 10 give two loads.
                                // Code 1 loads P-01A into FamilySymId_P[0]. Code 4 is skipped
                                // because its name is already in famil1. Mirrored 10 loads P-04AM
                                // into FamilySymId_P_Mi[4].
                                if (boo)
                                {
                                    // The Id of the symbol returned from JianShear.rfa under
                                    // SoftPath replaces whatever the slot held, including an Id
                                    // set earlier by FamilyLoading_Rev.
                                    FamilySymId_P_Mi[a] = PubMathMethod.LoadFamilySym(Doc, SoftPath + "\\JianShear.rfa", str1, str1).Id;
                                }
                                else
                                {
                                    FamilySymId_P[a] = PubMathMethod.LoadFamilySym(Doc, SoftPath + "\\JianShear.rfa", str1, str1).Id;
                                }
                                famil1.Add(str1);
                            }
                        }
                    }
                    #region-2-

                    //--1--载入非构件标注族

                    FamilySymId_SHADE = PubMathMethod.LoadFamilySym(Doc, SoftPath + "\\JianShear.rfa", "剪力墙构造边缘暗柱验算阴影", "剪力墙构造边缘暗柱验算阴影").Id;
                    // Together with the shade family just above, these fixed families load
                    // whatever member types exist. Their fields are therefore set even when no
                    // member family was loaded.
                    FamilySymId_COMWALL = PubMathMethod.LoadFamilySym(Doc, SoftPath + "\\JianShear.rfa", "剪力墙构造边缘暗柱验算组合墙", "剪力墙构造边缘暗柱验算组合墙").Id;
                    FamilySymId_MEMBERTAG = PubMathMethod.LoadFamilySym(Doc, SoftPath + "\\JianShear.rfa", "剪力墙构造边缘暗柱验算构件标注", "剪力墙构造边缘暗柱验算构件标注").Id;
                    FamilySymId_COMWALLTAG = PubMathMethod.LoadFamilySym(Doc, SoftPath + "\\JianShear.rfa", "剪力墙构造边缘暗柱验算组合墙标注", "剪力墙构造边缘暗柱验算组合墙标注").Id;

                    //--1--载入非构件标注族     


                    #endregion-2-
                }
                else//没有选择集中标注构件族
                {
                    // Same walk over floors and members, and the same deduplication through
                    // famil1, as the branch above, but with DB names.
                    List<string> famil1 = new List<string>();
                    for (int j = 1; j <= FloorNum_Rev; j++)
                    {
                        for (int k = 1; k <= Floor_Rev[j].WallMemberNum_Rev; k++)
                        {
                            int a = 0;
                            bool boo = false;
                            string str1 = null;
                            if (Floor_Rev[j].WallMember_Rev[k].WallMemberType.TypeCode == 1 ||
                                Floor_Rev[j].WallMember_Rev[k].WallMemberType.TypeCode == 4)
                            {
                                str1 = "剪力墙构造边缘暗柱验算DB-01A";
                                a = 0; boo = false;
                            }
                            else if (Floor_Rev[j].WallMember_Rev[k].WallMemberType.TypeCode == 2)
                            {
                                str1 = "剪力墙构造边缘暗柱验算DB-01B";
                                a = 1; boo = false;
                            }
                            else if (Floor_Rev[j].WallMember_Rev[k].WallMemberType.TypeCode == 3 ||
                                Floor_Rev[j].WallMember_Rev[k].WallMemberType.TypeCode == 5)
                            {
                                str1 = "剪力墙构造边缘暗柱验算DB-02A";
                                a = 2; boo = false;
                            }
                            else if (Floor_Rev[j].WallMember_Rev[k].WallMemberType.TypeCode == 6 ||
                                Floor_Rev[j].WallMember_Rev[k].WallMemberType.TypeCode == 7)
                            {
                                str1 = "剪力墙构造边缘暗柱验算DB-03A";
                                a = 3; boo = false;
                            }
                            else if (Floor_Rev[j].WallMember_Rev[k].WallMemberType.TypeCode == 8)
                            {
                                str1 = "剪力墙构造边缘暗柱验算DB-07A";
                                a = 7; boo = false;
                            }
                            else if (Floor_Rev[j].WallMember_Rev[k].WallMemberType.TypeCode == 9)
                            {
                                if (Floor_Rev[j].WallMember_Rev[k].WallMemberType.IfMirror == true)
                                {
                                    // Mirrored DB names use the same codes and slots as the
                                    // mirrored P names: 9 gives slot 6, 10 gives slot 4, and 11
                                    // gives slot 5.
                                    str1 = "剪力墙构造边缘暗柱验算DB-06AM";
                                    a = 6; boo = true;
                                }
                                else
                                {
                                    str1 = "剪力墙构造边缘暗柱验算DB-06A";
                                    a = 6; boo = false;
                                }
                            }
                            else if (Floor_Rev[j].WallMember_Rev[k].WallMemberType.TypeCode == 10)
                            {
                                if (Floor_Rev[j].WallMember_Rev[k].WallMemberType.IfMirror == true)
                                {
                                    str1 = "剪力墙构造边缘暗柱验算DB-04AM";
                                    a = 4; boo = true;
                                }
                                else
                                {
                                    str1 = "剪力墙构造边缘暗柱验算DB-04A";
                                    a = 4; boo = false;
                                }
                            }
                            else if (Floor_Rev[j].WallMember_Rev[k].WallMemberType.TypeCode == 11)
                            {
                                if (Floor_Rev[j].WallMember_Rev[k].WallMemberType.IfMirror == true)
                                {
                                    str1 = "剪力墙构造边缘暗柱验算DB-05AM";
                                    a = 5; boo = true;
                                }
                                else
                                {
                                    str1 = "剪力墙构造边缘暗柱验算DB-05A";
                                    a = 5; boo = false;
                                }
                            }
                            int num = 0;
                            for (int i = 0; i < famil1.Count; i++)
                            {
                                if (famil1[i] == str1)
                                {
                                    num++;
                                    i = famil1.Count + 2;
                                }
                            }
                            //--2--   
                            if (num == 0 && str1 != null)
                            {
                                // By boo, the Ids go to FamilySymId_P_Mi or FamilySymId_P, the
                                // same fields the P branch fills. FamilySymId_DB is left unchanged
                                // here.
                                if (boo)
                                {
                                    FamilySymId_P_Mi[a] = PubMathMethod.LoadFamilySym(Doc, SoftPath + "\\JianShear.rfa", str1, str1).Id;
                                }
                                else
                                {
                                    FamilySymId_P[a] = PubMathMethod.LoadFamilySym(Doc, SoftPath + "\\JianShear.rfa", str1, str1).Id;
                                }
                                famil1.Add(str1);
                            }
                        }
                    }
                    #region-2-

                    //--1--载入非构件标注族
                    FamilySymId_SHADE = PubMathMethod.LoadFamilySym(Doc, SoftPath + "\\JianShear.rfa", "剪力墙构造边缘暗柱验算阴影", "剪力墙构造边缘暗柱验算阴影").Id;
                    // The same four fixed families as in the P branch, each written to the same
                    // single field.
                    FamilySymId_COMWALL = PubMathMethod.LoadFamilySym(Doc, SoftPath + "\\JianShear.rfa", "剪力墙构造边缘暗柱验算组合墙", "剪力墙构造边缘暗柱验算组合墙").Id;
                    FamilySymId_MEMBERTAG = PubMathMethod.LoadFamilySym(Doc, SoftPath + "\\JianShear.rfa", "剪力墙构造边缘暗柱验算构件标注", "剪力墙构造边缘暗柱验算构件标注").Id;
                    FamilySymId_COMWALLTAG = PubMathMethod.LoadFamilySym(Doc, SoftPath + "\\JianShear.rfa", "剪力墙构造边缘暗柱验算组合墙标注", "剪力墙构造边缘暗柱验算组合墙标注").Id;

                    //--1--载入非构件标注族
                    #endregion-2-
                }
                #endregion
                // Commit keeps every load. If an exception leaves the using block before this
                // point, disposing the started transaction rolls back everything loaded in it.
                trans.Commit();
            }
        }

    }
}
