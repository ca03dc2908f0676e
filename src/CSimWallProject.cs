/*
 * Loads a building model from a delimited text file into 1-based arrays, reads one value from a
 * related .s2k file, and loads Revit family symbols for the wall member types it finds.
 * LoadingWallInfo_Rev reads its file strictly in line order. It fills TotalInfo, Node and Floor,
 * and passes every coordinate through ModelRelate.getNewP. FamilyLoaing_Member_Detail walks the
 * separate Floor_Rev member structure and stores loaded symbol ids by slot in FamilySymId_DB and
 * FamilySymId_DF, plus three fixed symbols. Progress is reported through MyWinPro, and
 * Application.DoEvents lets pending window messages run between steps.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using CommonBase;
using CommonBaseAssembly;
using CommonPackRevitObj;
using CommonPlaneAssembly;
using CommonProjectAssembly;
using CommonWallAssembly;
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.IO;
using System.Text;
using System.Runtime.CompilerServices;
using Application = System.Windows.Forms.Application;
using WallDesign;

namespace WallDesign
{
    public partial class CSimWallProject : ProjectAssembly
    {
       /// <summary>
       /// Loads, inside one transaction, the detail family symbols for each distinct member type
       /// found on floors 1..FloorNum_Rev, then three fixed symbols. Each recognised TypeName maps
       /// to two symbol names in BANKSHEAR.rfa and to a slot iiik, so FamilySymId_DB and
       /// FamilySymId_DF need at least eight entries for slots 0 to 7.
       /// </summary>
       [MethodImpl(MethodImplOptions.NoInlining)]
        public void FamilyLoaing_Member_Detail(Document Doc)
        {
            // All loads share this one transaction; if a load throws before Commit, the
            // transaction is disposed without being committed.
            using (Transaction trans = new Transaction(Doc, "族加载"))
            {
                trans.Start();

                // Holds the extend names already loaded, so each symbol pair is loaded once per
                // call even when many members share a type.
                List<string> LoadMEMBERTYPE = new List<string>();

                // Floors and members are indexed from 1, so Floor_Rev and each WallMember_Rev must
                // hold an entry at every index up to their counts.
                for (int i = 1; i <= FloorNum_Rev; i++)
                {
                    for (int j = 1; j <= Floor_Rev[i].WallMemberNum_Rev; j++)
                    {
                        // iiik is the slot index; extend names the symbol whose id goes to
                        // FamilySymId_DB and familyName the one whose id goes to FamilySymId_DF.
                        int iiik = 0;
                        string extend = null;
                        string familyName = null;//构件族名
                        if (Floor_Rev[i].WallMember_Rev[j].WallMemberType.TypeName == "JYZ")
                        {
                            extend = "HHJ";
                            familyName = "HHJD";
                            iiik = 0;
                        }
                        else if (Floor_Rev[i].WallMember_Rev[j].WallMemberType.TypeName == "YBZ")
                        {
                            extend = "HBZ";
                            familyName = "HBZD";
                            iiik = 1;
                        }
                        else if (Floor_Rev[i].WallMember_Rev[j].WallMemberType.TypeName == "GZ")
                        {
                            extend = "BBZ";
                            familyName = "BBZD";
                            iiik = 2;
                        }
                        else if (Floor_Rev[i].WallMember_Rev[j].WallMemberType.TypeName == "BNYBZ")
                        {
                            extend = "BHBZ";
                            familyName = "BHBZD";
                            iiik = 3;
                        }
                        else if (Floor_Rev[i].WallMember_Rev[j].WallMemberType.TypeName == "AGL")
                        {
                            extend = "HNKZ";
                            familyName = "HNKZD";
                            // Slots do not follow branch order: AGL takes slot 7, after the
                            // two-name branches below take 6, 4 and 5.
                            iiik = 7;
                        }
                        else if (Floor_Rev[i].WallMember_Rev[j].WallMemberType.TypeName == "YBZ2" ||
                            Floor_Rev[i].WallMember_Rev[j].WallMemberType.TypeName == "YBZ3")
                        {
                            // YBZ2 and YBZ3 both land here and share slot 6 and one symbol pair;
                            // WZ2/WZ3 share slot 4 and WBZ2/WBZ3 share slot 5 in the same way.
                            extend = "HBZ2";
                            familyName = "HBZD2";
                            iiik = 6;
                        }
                        else if (Floor_Rev[i].WallMember_Rev[j].WallMemberType.TypeName == "WZ2"
                            || Floor_Rev[i].WallMember_Rev[j].WallMemberType.TypeName == "WZ3"
                            )
                        {
                            extend = "LZ2";
                            familyName = "LZD2";
                            iiik = 4;

                        }
                        else if (Floor_Rev[i].WallMember_Rev[j].WallMemberType.TypeName == "WBZ2"
                            || Floor_Rev[i].WallMember_Rev[j].WallMemberType.TypeName == "WBZ3")
                        {
                            extend = "WLZ2";
                            familyName = "WLZD2";
                            iiik = 5;
                        }
                        // If TypeName matches none of the branches, extend stays null and iiik
                        // stays 0. Such a member is skipped, and nothing is loaded for it.
                        if (extend == null)
                            continue;
                        // Linear search of LoadMEMBERTYPE: iii becomes 1 on a match, and setting
                        // j1 past Count ends the loop at once.
                        int iii = 0;
                        for (int j1 = 0; j1 < LoadMEMBERTYPE.Count; j1++)
                        {
                            if (LoadMEMBERTYPE[j1] == extend)
                            {
                                iii++;
                                j1 = LoadMEMBERTYPE.Count + 2;
                            }
                        }
                        // Only a type not seen before triggers a load; a repeated type changes
                        // neither the slots nor the progress bar.
                        if (iii == 0)
                        {
                            // Progress is this member's position within its floor, using integer
                            // division: j = 3 of 400 members gives 300/400 = 0, which Math.Max
                            // raises to 1. The value restarts on each floor.
                            MyWinPro.ProSet(Math.Max(100 * j / Floor_Rev[i].WallMemberNum_Rev, 1), true, "族加载");
                            // Each extend maps to exactly one slot, and the duplicate check on
                            // extend means each slot is written at most once per call.
                            FamilySymId_DB[iiik] = CommonBase.PubMathMethod.LoadFamilySym(Doc, SoftPath + "\\DATA\\BANKSHEAR.rfa", extend, extend).Id;
                            FamilySymId_DF[iiik] = CommonBase.PubMathMethod.LoadFamilySym(Doc, SoftPath + "\\DATA\\BANKSHEAR.rfa", familyName, familyName).Id;

                            // The type is recorded only after both loads return, so a load that
                            // throws leaves the type unmarked.
                            LoadMEMBERTYPE.Add(extend);
                            Application.DoEvents();
                        }
                    }
                }

                // These three symbols are loaded whether or not any member was recognised, and
                // their ids go to single fields rather than slots.
                FamilySymId_TK = CommonBase.PubMathMethod.LoadFamilySym(Doc, SoftPath + "\\DATA\\BANKSHEAR.rfa", "桁条", "桁条").Id;
                FamilySymId_FZ = CommonBase.PubMathMethod.LoadFamilySym(Doc, SoftPath + "\\DATA\\BANKSHEAR.rfa", "防重线", "防重线").Id;
                FamilySymId_TEXT = CommonBase.PubMathMethod.LoadFamilySym(Doc, SoftPath + "\\DATA\\BANKSHEAR.rfa", "模型材料标注符", "模型材料标注符").Id;
                trans.Commit();
            }
        }
        /// <summary>
        /// Returns the number at token 4 of the second line of the model's .s2k file, or 200 when
        /// any step of the lookup, read or parse throws.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public double GetWallSWH()
        {
            try
            {
                PLANE001001 PlaneData = new PLANE001001();
                // Related data is loaded only when a model path is found, but the path fields are
                // used below either way.
                if (PlaneData.GetRevitModelPath(CommandData.Application.ActiveUIDocument.Document, CommandData, false))
                {
                    PlaneData.LoadModelRelateData(false);
                }
                // For example, folder D and project name P give D\P.s2k.
                string ModelPath = PlaneData.RevitModelPath + "\\" + PlaneData.RevitProName + ".s2k";
                using (StreamReader InputFile_DWG = new StreamReader(ModelPath, Encoding.Default))
                {
                    string LineBuf;
                    // The first line is skipped because the values are on the second.
                    LineBuf = InputFile_DWG.ReadLine();
                    char[] charSeparators = new char[] { '#', ',', '(', ')' };
                    LineBuf = InputFile_DWG.ReadLine();
                    // Splitting on '#', ',', '(' and ')' with empty entries dropped turns
                    // A#B(1),S,300,I,7 into A, B, 1, S, 300, I, 7, so index 4 is 300 and index 6
                    // is 7.
                    string[] SplitBuf = LineBuf.Split(charSeparators, StringSplitOptions.RemoveEmptyEntries);
                    double SWH =Convert.ToDouble( SplitBuf[4]);
                    // Index 6 is parsed before the return, so the line needs at least seven
                    // tokens. A shorter line throws and falls back to 200.
                    double intensity =Convert.ToDouble( SplitBuf[6]);
                    return SWH;
                }
            }
            catch (Exception ex)
            {
                return 200;
            }

        }
        /// <summary>
        /// Reads the model file at ModelPath in strict line order into TotalInfo, Node and Floor,
        /// including each floor's Column and Wall arrays. Any extra or missing line shifts every
        /// later read, because sections are found only by counting skipped lines.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void LoadingWallInfo_Rev(string ModelPath, CSimModelRelateInfo ModelRelate)
        {

            // A second progress window is created and titled here, while the progress values below
            // go through MyWinPro.
            MyWinPro2 = new CommonBaseAssembly.TheWindows2();
            MyWinPro2.Text = "加载数据文件...";
            StreamReader InputFile = new StreamReader(ModelPath, System.Text.Encoding.Default);

            string LineBuf = InputFile.ReadLine();
            char[] charSeparators = new char[] { '#', ',', '(', ')' };
            string[] SplitBuf;
            // Second line: tokens 2, 4 and 6 give MBASE as an integer, then SWH and Intensity,
            // using the same split as GetWallSWH.
            LineBuf = InputFile.ReadLine();
            SplitBuf = LineBuf.Split(charSeparators, StringSplitOptions.RemoveEmptyEntries);
            TotalInfo = new CSimTotalInfo_Rev();
            TotalInfo.MBASE = Convert.ToInt32(SplitBuf[2]);
            TotalInfo.SWH = Convert.ToDouble(SplitBuf[4]);
            TotalInfo.Intensity = Convert.ToDouble(SplitBuf[6]);

            MyWinPro.ProSet(25, true, "节点数据加载成功...");
            Application.DoEvents();

            //读取节点数据
            LineBuf = InputFile.ReadLine(); LineBuf = InputFile.ReadLine();
            // After two skipped lines comes a count line of the form label:N; the token after the
            // first ':' is the node count.
            LineBuf = InputFile.ReadLine();
            SplitBuf = LineBuf.Split(new char[] { ':' }, StringSplitOptions.RemoveEmptyEntries);
            NodeNum = System.Convert.ToInt32(SplitBuf[1]);
            // Arrays are sized count+1 and filled from index 1, so Node[0] stays null.
            Node = new CSimNode_Rev[NodeNum + 1];
            for (int i = 1; i <= NodeNum; i++)
            {
                LineBuf = InputFile.ReadLine();
                SplitBuf = LineBuf.Split(charSeparators, StringSplitOptions.RemoveEmptyEntries);
                Node[i] = new CSimNode_Rev();
                // Node records start their coordinates at token 2; tokens 0 and 1 are not read.
                int j = 2;
                Node[i].x = Convert.ToDouble(SplitBuf[j]); j++;
                Node[i].y = Convert.ToDouble(SplitBuf[j]); j++;
                Node[i].z = Convert.ToDouble(SplitBuf[j]); j++;
                PlatePoint POld = new PlatePoint();
                POld.x = Node[i].x;
                POld.y = Node[i].y;
                POld.z = Node[i].z;
                // Coordinates are transformed before storing, so Node holds getNewP's output
                // rather than the file's values.
                POld = ModelRelate.getNewP((POld), false);
                Node[i].x = POld.x;
                Node[i].y = POld.y;
                Node[i].z = POld.z;
            }
            MyWinPro.ProSet(50, true, "地震内力加载成功...");
            //读取楼层数据//（编号从1~FloorNum
            Application.DoEvents();
            // Same layout as the node section: two skipped lines, then a label:N count line giving
            // FloorNum.
            LineBuf = InputFile.ReadLine(); LineBuf = InputFile.ReadLine();
            LineBuf = InputFile.ReadLine();
            SplitBuf = LineBuf.Split(new char[] { ':' }, StringSplitOptions.RemoveEmptyEntries);
            FloorNum = int.Parse(SplitBuf[1]);
            Floor = new CSimFloor_Rev[FloorNum + 1];
            for (int i = 1; i <= FloorNum; i++)
            {
                LineBuf = InputFile.ReadLine();
                SplitBuf = LineBuf.Split(charSeparators, StringSplitOptions.RemoveEmptyEntries);
                Floor[i] = new CSimFloor_Rev();
                int j = 2;
                // The counts read here size the per-floor Column and Wall arrays, which the later
                // sections then fill record by record.
                Floor[i].ColumnNum = System.Convert.ToInt32(SplitBuf[j]); j++;
                Floor[i].WallNum = System.Convert.ToInt32(SplitBuf[j]); j++;
                // FloorHigh and FloorLev go through Convert.ToInt32 on a string, so the file must
                // hold whole numbers here; text like 3.5 throws.
                Floor[i].FloorHigh = System.Convert.ToInt32(SplitBuf[j]); j++;
                // Off_Z is converted to an integer and added to every floor level.
                Floor[i].FloorLev = System.Convert.ToInt32(SplitBuf[j]) + System.Convert.ToInt32(ModelRelate.Off_Z); j++;
                Floor[i].Column = new CSimColumn_Rev[Floor[i].ColumnNum + 1];
                Floor[i].Wall = new CSimWall_Rev[Floor[i].WallNum + 1];
            }
            // Floor[0] is a synthetic floor below the first. Its level is the first floor's level
            // minus its height, so level 3000 and height 3000 give 0. This needs FloorNum of at
            // least 1, or Floor[1] is out of range.
            Floor[0] = new CSimFloor_Rev();
            Floor[0].FloorLev = Floor[1].FloorLev - Floor[1].FloorHigh;
            // Three lines are skipped here and two more after the progress update, before the
            // first column record.
            LineBuf = InputFile.ReadLine(); LineBuf = InputFile.ReadLine();
            LineBuf = InputFile.ReadLine();
            MyWinPro.ProSet(75, true, "地震内力加载成功...");
            Application.DoEvents();

            LineBuf = InputFile.ReadLine(); LineBuf = InputFile.ReadLine();
            // Column records are read floor by floor, each floor supplying exactly ColumnNum
            // records in index order.
            for (int i = 1; i <= FloorNum; i++)
            {
                for (int j = 1; j <= Floor[i].ColumnNum; j++)
                {
                    LineBuf = InputFile.ReadLine();
                    SplitBuf = LineBuf.Split(charSeparators, StringSplitOptions.RemoveEmptyEntries);

                    Floor[i].Column[j] = new CSimColumn_Rev();
                    // Column fields start at token 3: node numbers, section, angle and brace flag,
                    // then the start and end points, then Nfc and ZuMaterial.
                    int k = 3;
                    Floor[i].Column[j].StJdNum = System.Convert.ToInt32(SplitBuf[k]); k++;
                    Floor[i].Column[j].EndJdNum = System.Convert.ToInt32(SplitBuf[k]); k++;
                    Floor[i].Column[j].ZuSec = System.Convert.ToInt32(SplitBuf[k]); k++;
                    Floor[i].Column[j].Angle = System.Convert.ToDouble(SplitBuf[k]); k++;
                    Floor[i].Column[j].IfBrace = System.Convert.ToInt32(SplitBuf[k]); k++;
                    PlatePoint PStOld = new PlatePoint();
                    PlatePoint PEndOld = new PlatePoint();
                    PStOld.x = System.Convert.ToDouble(SplitBuf[k]); k++;
                    PStOld.y = System.Convert.ToDouble(SplitBuf[k]); k++;
                    PStOld.z = System.Convert.ToDouble(SplitBuf[k]); k++;
                    PEndOld.x = System.Convert.ToDouble(SplitBuf[k]); k++;
                    PEndOld.y = System.Convert.ToDouble(SplitBuf[k]); k++;
                    PEndOld.z = System.Convert.ToDouble(SplitBuf[k]); k++;
                    PStOld = ModelRelate.getNewP((PStOld), false);
                    PEndOld = ModelRelate.getNewP((PEndOld), false);
                    Floor[i].Column[j].Stx = PStOld.x;
                    Floor[i].Column[j].Sty = PStOld.y;
                    Floor[i].Column[j].Stz = PStOld.z;

                    Floor[i].Column[j].Endx = PEndOld.x;
                    Floor[i].Column[j].Endy = PEndOld.y;
                    Floor[i].Column[j].Endz = PEndOld.z;

                    Floor[i].Column[j].Nfc = System.Convert.ToInt32(SplitBuf[k]); k++;
                    Floor[i].Column[j].ZuMaterial = System.Convert.ToInt32(SplitBuf[k]); k++;
                    // Only a column with ZuMaterial 1 has an extra line; for any other value the
                    // next line is already the next record.
                    if (Floor[i].Column[j].ZuMaterial == 1)
                    {
                        LineBuf = InputFile.ReadLine();
                        // This extra line is split without '#', and its fields start at token 1.
                        SplitBuf = LineBuf.Split(new char[] { ',', '(', ')' }, StringSplitOptions.RemoveEmptyEntries);
                        k = 1;
                        Floor[i].Column[j].ZuStrType = System.Convert.ToInt32(SplitBuf[k]); k++;
                        Floor[i].Column[j].Fy = System.Convert.ToInt32(SplitBuf[k]); k++;
                        Floor[i].Column[j].Fyv = System.Convert.ToInt32(SplitBuf[k]); k++;
                        Floor[i].Column[j].Rcc = System.Convert.ToInt32(SplitBuf[k]); k++;
                        Floor[i].Column[j].Uc = System.Convert.ToDouble(SplitBuf[k]); k++;
                        Floor[i].Column[j].UcMax = System.Convert.ToDouble(SplitBuf[k]); k++;
                        Floor[i].Column[j].Asc = System.Convert.ToInt32(SplitBuf[k]); k++;
                        Floor[i].Column[j].Asx = System.Convert.ToInt32(SplitBuf[k]); k++;
                        Floor[i].Column[j].Asy = System.Convert.ToInt32(SplitBuf[k]); k++;
                        Floor[i].Column[j].Rs = System.Convert.ToDouble(SplitBuf[k]); k++;
                        Floor[i].Column[j].Asv = System.Convert.ToInt32(SplitBuf[k]); k++;
                        Floor[i].Column[j].Asv0 = System.Convert.ToInt32(SplitBuf[k]); k++;
                        Floor[i].Column[j].Asvj = System.Convert.ToInt32(SplitBuf[k]); k++;
                        Floor[i].Column[j].v = System.Convert.ToDouble(SplitBuf[k]); k++;
                        Floor[i].Column[j].ColumnFloorType = System.Convert.ToInt32(SplitBuf[k]); k++;
                    }
                    // StJdNum indexes the shared Node array, so it must lie in 1..NodeNum. When
                    // several columns start at one node, ColumnNum counts them all and ZuJd keeps
                    // the last column's j, which is its index within floor i, not across floors.
                    Node[Floor[i].Column[j].StJdNum].ZuJd = j;
                    Node[Floor[i].Column[j].StJdNum].ColumnNum++;
                }
            }
            MyWinPro.ProSet(100, true, "");
            Application.DoEvents();

            //读取墙段数据
            LineBuf = InputFile.ReadLine(); LineBuf = InputFile.ReadLine();
            // The wall section follows two skipped lines and holds each floor's WallNum records in
            // floor order.
            for (int i = 1; i <= FloorNum; i++)
            {
                for (int j = 1; j <= Floor[i].WallNum; j++)
                {
                    LineBuf = InputFile.ReadLine();
                    SplitBuf = LineBuf.Split(charSeparators, StringSplitOptions.RemoveEmptyEntries);

                    Floor[i].Wall[j] = new CSimWall_Rev();
                    // Wall fields also start at token 3, with H and Lwc before the two points and
                    // the material and reinforcement values after them.
                    int k = 3;
                    Floor[i].Wall[j].StJdNum = System.Convert.ToInt32(SplitBuf[k]); k++;
                    Floor[i].Wall[j].EndJdNum = System.Convert.ToInt32(SplitBuf[k]); k++;
                    Floor[i].Wall[j].WallSec = System.Convert.ToInt32(SplitBuf[k]); k++;
                    Floor[i].Wall[j].H = System.Convert.ToDouble(SplitBuf[k]); k++;
                    Floor[i].Wall[j].Lwc = System.Convert.ToDouble(SplitBuf[k]); k++;
                    PlatePoint PStOld = new PlatePoint();
                    PlatePoint PEndOld = new PlatePoint();
                    PStOld.x = System.Convert.ToDouble(SplitBuf[k]); k++;
                    PStOld.y = System.Convert.ToDouble(SplitBuf[k]); k++;
                    PStOld.z = System.Convert.ToDouble(SplitBuf[k]); k++;
                    PEndOld.x = System.Convert.ToDouble(SplitBuf[k]); k++;
                    PEndOld.y = System.Convert.ToDouble(SplitBuf[k]); k++;
                    PEndOld.z = System.Convert.ToDouble(SplitBuf[k]); k++;
                    PStOld = ModelRelate.getNewP((PStOld), false);
                    PEndOld = ModelRelate.getNewP((PEndOld), false);
                    Floor[i].Wall[j].Stx = PStOld.x;
                    Floor[i].Wall[j].Sty = PStOld.y;
                    Floor[i].Wall[j].Stz = PStOld.z;

                    Floor[i].Wall[j].Endx = PEndOld.x;
                    Floor[i].Wall[j].Endy = PEndOld.y;
                    Floor[i].Wall[j].Endz = PEndOld.z;

                    Floor[i].Wall[j].Nfw = System.Convert.ToInt32(SplitBuf[k]); k++;
                    Floor[i].Wall[j].Rcw = System.Convert.ToInt32(SplitBuf[k]); k++;
                    Floor[i].Wall[j].Fy = System.Convert.ToInt32(SplitBuf[k]); k++;
                    Floor[i].Wall[j].Fyv = System.Convert.ToInt32(SplitBuf[k]); k++;
                    Floor[i].Wall[j].Fyw = System.Convert.ToInt32(SplitBuf[k]); k++;
                    Floor[i].Wall[j].Rsh = System.Convert.ToDouble(SplitBuf[k]); k++;
                    Floor[i].Wall[j].Rwv = System.Convert.ToDouble(SplitBuf[k]); k++;
                    Floor[i].Wall[j].Uc = System.Convert.ToDouble(SplitBuf[k]); k++;
                    Floor[i].Wall[j].UcMax = System.Convert.ToDouble(SplitBuf[k]); k++;
                    // As is parsed as an integer and Ash as a double, so the file must match those
                    // types field by field.
                    Floor[i].Wall[j].As = System.Convert.ToInt32(SplitBuf[k]); k++;
                    Floor[i].Wall[j].Ash = System.Convert.ToDouble(SplitBuf[k]); k++;
                }
            }
            InputFile.Close();

        }

    }
}
