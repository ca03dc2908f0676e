/*
 * Transfers reinforcement design results from calculation files onto elements in the open Revit
 * document, and builds a summary of floor heights and concrete grades for each model.
 * ReinMappedToRev takes each model id gathered from the wall plot floors and checks its .sim
 * result file through DATAInterface. It then passes the file to LoadingWallInfo_Rev and summarizes
 * each floor from the Floor and FloorNum members. Next it reads the Revit-side floors, walls and
 * columns, pairs the floors of the two models by elevation, and inside one transaction writes a
 * '#'-joined text of design values into a parameter of each matched Revit wall or column. The
 * partial class shares Floor, FloorNum, Floor_Rev, FloorNum_Rev, TotalInfo and MyWinPro across
 * these steps, so the load and read calls must run before the loops that index those members.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using CommonBase;
using CommonBaseAssembly;
using CommonDataInterface;
using CommonMethod;
using CommonPackRevitObj;
using CommonPlaneAssembly;
using CommonProjectAssembly;
using CommonWallAssembly;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Diagnostics.Eventing.Reader;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Security.AccessControl;
using System.Security.Principal;
using System.Windows;
using System.Windows.Forms;
using Arc = Autodesk.Revit.DB.Arc;
using Exception = System.Exception;
using Form = System.Windows.Forms.Form;
using Line = Autodesk.Revit.DB.Line;
using MessageBox = System.Windows.Forms.MessageBox;
using Transaction = Autodesk.Revit.DB.Transaction;
using Window = System.Windows.Window;

namespace WallDesign
{
    public partial class CSimWallProject: ProjectAssembly
    {
        /// <summary>
        /// Returns one CSimTotalFloorHeight per model id processed. When GetWallInfo rejects an id,
        /// the method stops there and returns the entries built so far. Intensity is overwritten
        /// for every processed id, so the caller gets the value from the last one. The attribute
        /// keeps the JIT from inlining this method.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public List<CSimTotalFloorHeight> ReinMappedToRev(Document doc, ExternalCommandData commandData,PLANE001001 plane_001001, PLANE002001 plane_002001, CSimModelRelateInfo ModelRelate,WALL001002 wall_001002,ref double Intensity)
        {
            // Accumulates results across ids; every early return hands back this partial list,
            // never null.
            List<CSimTotalFloorHeight> WallDesign_Rev = new List<CSimTotalFloorHeight>();
            // Collects the ModeId of every plot floor entry; the loop below runs Content times and
            // takes one id per pass from ShowData.
            CDataContainer PlaneAdjustInfo = new CDataContainer();
            for (int i = 0; i < wall_001002.PlotFloorList.Count; i++)
            {
                for (int j = 0; j < wall_001002.PlotFloorList[i].ModeIdList.Count; j++)
                {
                    PlaneAdjustInfo.Add(wall_001002.PlotFloorList[i].ModeIdList[j]);
                }
            }

            for (int i = 0; i < PlaneAdjustInfo.Content; i++)
            {
                int ModeId = PlaneAdjustInfo.ShowData();
                string ModelPath = plane_001001.GetModelRelate(ModeId);
                // The result path is the Revit model folder, a backslash, the project name and the
                // id, then ".sim". LoadingWallInfo_Rev below builds the same path, so the two
                // expressions must stay in step.
                int state = DATAInterface.GetWallInfo(ModelPath, plane_001001.RevitModelPath + "\\" + plane_001001.RevitProName + ModeId + ".sim", PubMathMethod.GetBIMIPath(commandData));
                // A zero or negative state returns silently with the entries already built, while
                // 404 and values above 10000 show a message first. Any other positive state falls
                // through to loading.
                if (state <= 0)
                {
                    return WallDesign_Rev;
                }
                else if (state == 404)
                {
                    MessageBox.Show("请先进性配筋设计");
                    return WallDesign_Rev;
                }
                else if (state > 10000)
                {
                    Info_Wpf info = new Info_Wpf("信息提示：", "配筋文件版本过低，请重新进行配筋设计。");
                    info.ShowDialog();
                    return WallDesign_Rev;
                }

                // A progress window sized from the Revit window rectangle is shown, owned by the
                // current process's main window, and stays open until this id's transaction
                // commits.
                Rectangle_Structure Rect= PubMathMethod.GetWindowRectangle(commandData);
                MyWinPro = new TheWindows(Rect);
                WindowWrapper MainWindow = new WindowWrapper(Process.GetCurrentProcess().MainWindowHandle);
                MyWinPro.Show(MainWindow);
                // Floor, FloorNum and TotalInfo are read only after this call for the same file,
                // so it must come before the summary loop.
                LoadingWallInfo_Rev(plane_001001.RevitModelPath + "\\" + plane_001001.RevitProName + ModeId + ".sim", ModelRelate);
                Intensity = TotalInfo.Intensity;
                CSimTotalFloorHeight TotalFloorHeight = new CSimTotalFloorHeight();
                TotalFloorHeight.ModeId =ModeId;
                // Builds FloorNum+1 rows. Rows 1 to FloorNum describe loaded floors, and the extra
                // last row carries only a top elevation.
                for (int j = 1; j <= FloorNum+1; j++)
                {
                    CSimFloorHeightInfo FloorHeightInfo = new CSimFloorHeightInfo();
                    if (j <= FloorNum)
                    {
                        //下标1对应基础层
                        FloorHeightInfo.FloorIndex = j==1?"0":(j-1).ToString();//层号
                        // The level comes from the floor below (Floor[j-1]) divided by 1000, while
                        // the height is Floor[j]'s own. For j=2 the label is "1", the level comes
                        // from Floor[1] and the height from Floor[2].
                        FloorHeightInfo.FloorLevel = (Floor[j - 1].FloorLev / 1000).ToString(FormatSet.LenUnit_Iput);//层顶标高
                        FloorHeightInfo.FloorHeigh = Floor[j].FloorHigh.ToString() ;//层高
                        //统计各层墙柱混凝土等级
                        List<int> ConcGradeList_Wall = new List<int>();//存储混凝土强度等级
                        List<int> ConcGradeNum_Wall = new List<int>();//存储与强度对应的构件数量
                        // Counts how many walls, indexed 1 to WallNum, use each Rcw value.
                        // ConcGradeList_Wall holds the distinct grades in first-seen order, and
                        // ConcGradeNum_Wall holds their counts at the same positions.
                        for (int k = 1; k <= Floor[j].WallNum; k++)
                        {
                            int Index = -1;
                            for (int l = 0; l < ConcGradeList_Wall.Count; l++)
                            {
                                if (Floor[j].Wall[k].Rcw == ConcGradeList_Wall[l])
                                {
                                    Index = l;
                                    // Setting l past Count ends the search at the first match.
                                    l= ConcGradeList_Wall.Count + 2;
                                }
                            }
                            if (Index >= 0)
                            {
                                // The pre-increment adds one to the stored count, and the
                                // assignment writes back that same value.
                                ConcGradeNum_Wall[Index] =++ConcGradeNum_Wall[Index];
                            }
                            else
                            {
                                ConcGradeList_Wall.Add(Floor[j].Wall[k].Rcw);
                                ConcGradeNum_Wall.Add(1);
                            }
                        }
                        int MaxDatNum_Wall = 0;//存储当前比例强度等级对应的墙构件的数量
                        int LabelGrade_Wall = 0;//默认存储设置的混凝土强度等级的第一个索引
                        // Picks the most frequent grade, and the strict > keeps the earliest-seen
                        // grade on a tie. For example, walls with Rcw 30, 35, 30, 35 give counts
                        // [2,2], so C30 is chosen.
                        for (int k = 0; k < ConcGradeNum_Wall.Count; k++)
                        {
                            if (ConcGradeNum_Wall[k] > MaxDatNum_Wall)
                            {
                                MaxDatNum_Wall = ConcGradeNum_Wall[k];
                                LabelGrade_Wall = k;
                            }
                        }
                        // With no walls on the floor the lists are empty and index 0 would be out
                        // of range, so the placeholder text is written instead.
                        if(ConcGradeList_Wall.Count>0) FloorHeightInfo.WallConcGrade = "C" + ConcGradeList_Wall[LabelGrade_Wall].ToString();//墙混凝土强度
                        else FloorHeightInfo.WallConcGrade = "未录入";//墙混凝土强度

                        // Same majority count as for walls, using the Rcc values of columns 1 to
                        // ColumnNum.
                        List<int> ConcGradeList_Column = new List<int>();//存储混凝土强度等级
                        List<int> ConcGradeNum_Column = new List<int>();//存储与强度对应的构件数量
                        for (int k = 1; k <= Floor[j].ColumnNum; k++)
                        {
                            int Index = -1;
                            for (int l = 0; l < ConcGradeList_Column.Count; l++)
                            {
                                if (Floor[j].Column[k].Rcc == ConcGradeList_Column[l])
                                {
                                    Index = l;
                                    l= ConcGradeList_Column.Count + 2;
                                }
                            }
                            if (Index >= 0)
                            {
                                ConcGradeNum_Column[Index] =++ConcGradeNum_Column[Index];
                            }
                            else
                            {
                                ConcGradeList_Column.Add(Floor[j].Column[k].Rcc);
                                ConcGradeNum_Column.Add(1);
                            }
                        }
                        int MaxDatNum_Column = 0;//存储当前比例强度等级对应的柱构件的数量
                        int LabelGrade_Column = 0;//默认存储设置的混凝土强度等级的第一个索引
                        for (int k = 0; k < ConcGradeNum_Column.Count; k++)
                        {
                            if (ConcGradeNum_Column[k] > MaxDatNum_Column)
                            {
                                MaxDatNum_Column = ConcGradeNum_Column[k];
                                LabelGrade_Column = k;
                            }
                        }
                        if(ConcGradeList_Column.Count>0) FloorHeightInfo.ColumnConcGrade = "C" + ConcGradeList_Column[LabelGrade_Column].ToString();//柱混凝土强度
                        else FloorHeightInfo.ColumnConcGrade = "未录入";//柱混凝土强度
                    }
                    else
                    {
                        FloorHeightInfo.FloorIndex =j.ToString();//层号
                        // The extra top row takes j as its label. Its level is the top floor's
                        // level plus its height: FloorLev 9000 with FloorHigh 3000 gives
                        // 12000/1000 formatted. Its other fields get the placeholder text.
                        FloorHeightInfo.FloorLevel = ((Floor[j-1].FloorLev+Floor[j-1].FloorHigh) / 1000).ToString(FormatSet.LenUnit_Iput);//层顶标高
                        FloorHeightInfo.FloorHeigh = "未录入";//层高
                        FloorHeightInfo.WallConcGrade = "未录入";//墙混凝土强度
                        FloorHeightInfo.ColumnConcGrade = "未录入";//柱混凝土强度
                    }
                    TotalFloorHeight.FloorHeightList.Add(FloorHeightInfo);
                    //添加信息当前模型是否配墙柱
                    TotalFloorHeight.IfWall = 1;
                    TotalFloorHeight.IfColumn = 1;
                }
                WallDesign_Rev.Add(TotalFloorHeight);
                //读取转配筋模型信息
                GetFloorInfo_Rev(doc,1);
                List<int> ViewId=new List<int>();
                ViewId.Add(ModeId);//添加视图实体编号
                GetWallInfo_Rev(doc, ViewId, 1, true);
                GetColumnInfo_Rev(doc, ViewId);
                //映射2个模型层对应关系
                int[] Rev_MapTo_Plane_Floor = new int[FloorNum + 1];
                for (int j = 0; j <= FloorNum; j++)
                {
                    for (int k = 0; k <= FloorNum_Rev; k++)
                    {
                        if (Floor[j].FloorLev == Floor_Rev[k].FloorLev)
                        {
                            Rev_MapTo_Plane_Floor[j] = k;
                            // Jumping k past FloorNum_Rev stops at the first equal level.
                            k = FloorNum_Rev + 2;
                        }
                    }
                }

                // The reverse map uses a tolerance: a Revit floor matches any plane floor whose
                // level differs by less than 500, and with no break the last match wins. For
                // example, Revit level 3000 against plane levels 0, 2800 and 3200 matches indices
                // 1 and 2 and stores 2. A Revit floor with no match keeps 0.
                int[] Plane_MapTo_Rev_Floor = new int[FloorNum_Rev+1];
                for (int k = 0; k <= FloorNum_Rev; k++)
                {
                    for (int j = 0; j <= FloorNum; j++)
                    {
                        if (Math.Abs(Floor[j].FloorLev - Floor_Rev[k].FloorLev) < 500)
                        {
                            Plane_MapTo_Rev_Floor[k] = j;
                        }
                    }
                }

                //添加配筋结果
                using (Transaction trans = new Transaction(doc, "添加墙柱配筋结果"))
                {
                    // Failures raised in this transaction go to MyFailuresPreProcessor, and
                    // SetClearAfterRollback(true) has Revit discard failure messages if the
                    // transaction rolls back.
                    FailureHandlingOptions options = trans.GetFailureHandlingOptions();
                    MyFailuresPreProcessor preproccessor = new MyFailuresPreProcessor();
                    options.SetFailuresPreprocessor(preproccessor);
                    options.SetClearAfterRollback(true);
                    trans.SetFailureHandlingOptions(options);
                    trans.Start();
                    //遍历转配筋模型
                    //墙
                    for (int j = 0; j <= FloorNum_Rev; j++)
                    {
                        for (int k = 1; k <= Floor_Rev[j].WallNum_Rev; k++)
                        {
                            //创建一个列表，存储满足的构件索引索引
                            List<int> FloorNum_Rev_Index = new List<int>();
                            // Holds the distance for the candidate at the same position in
                            // FloorNum_Rev_Index.
                            List<double> Dist_Rev_Index = new List<double>();
                            //遍历其他楼层找到是否可以映射的构件
                            for (int l = 1; l <= Floor[Plane_MapTo_Rev_Floor[j]].WallNum; l++)
                            {
                                //找到可以映射的构件
                                if (EleMath.IfCanMapp(Floor[Plane_MapTo_Rev_Floor[j]].Wall[l], Floor_Rev[j].Wall_Rev[k],true))
                                {
                                    FloorNum_Rev_Index.Add(l);
                                    // Measures from the Revit wall's line to the midpoint of the
                                    // candidate plane wall's line.
                                    Dist_Rev_Index.Add(MathCal.CalDist(Floor_Rev[j].Wall_Rev[k].GetLine(), Floor[Plane_MapTo_Rev_Floor[j]].Wall[l].GetLine().GetMidPt()));
                                }
                            }
                            //根据轴线坐标最近映射构件
                            int RevFoor_Loc = Plane_MapTo_Rev_Floor[j];//存储对应楼层索引
                            if (FloorNum_Rev_Index.Count == 1)
                            {
                                // Joins 11 fields with '#' in a fixed order. Rsh and Rwv are
                                // multiplied by 100 before formatting, and Uc, UcMax and Ash use
                                // the Steel_Ratio format. Field order is the value's only
                                // structure, so the three wall branches must build identical
                                // layouts.
                                string ConcText = Floor[RevFoor_Loc].Wall[FloorNum_Rev_Index[0]].Nfw + "#" + Floor[RevFoor_Loc].Wall[FloorNum_Rev_Index[0]].Rcw +
                                      "#" + Floor[RevFoor_Loc].Wall[FloorNum_Rev_Index[0]].Fy
                                     + "#" + Floor[RevFoor_Loc].Wall[FloorNum_Rev_Index[0]].Fyv + "#" + Floor[RevFoor_Loc].Wall[FloorNum_Rev_Index[0]].Fyw
                                     + "#" + (Floor[RevFoor_Loc].Wall[FloorNum_Rev_Index[0]].Rsh * 100).ToString(FormatSet.Steel_Ratio) + "#" + (Floor[RevFoor_Loc].Wall[FloorNum_Rev_Index[0]].Rwv * 100).ToString(FormatSet.Steel_Ratio)
                                     + "#" + Floor[RevFoor_Loc].Wall[FloorNum_Rev_Index[0]].Uc.ToString(FormatSet.Steel_Ratio) + "#" + Floor[RevFoor_Loc].Wall[FloorNum_Rev_Index[0]].UcMax.ToString(FormatSet.Steel_Ratio)
                                     + "#" + Floor[RevFoor_Loc].Wall[FloorNum_Rev_Index[0]].As + "#" + Floor[RevFoor_Loc].Wall[FloorNum_Rev_Index[0]].Ash.ToString(FormatSet.Steel_Ratio);
                                // First() throws if the element has no parameter with the
                                // ProductionTestPlaneRein name, which ends the method while the
                                // transaction is open.
                                Floor_Rev[j].Wall_Rev[k].WallElement.GetParameters(ProjectGlobals.GetSysPubPara().ProductionTestPlaneRein).First().Set(ConcText);
                            }
                            else if (FloorNum_Rev_Index.Count > 1)
                            {
                                // With several candidates the nearest wins, and the strict < keeps
                                // the earlier candidate on an equal distance. LabelGrade here
                                // holds the plane wall index itself, not a position in the
                                // candidate list.
                                int LabelGrade = FloorNum_Rev_Index[0];
                                double MinDist = Dist_Rev_Index[0];
                                for (int l = 1; l < FloorNum_Rev_Index.Count; l++)
                                {
                                    if (Dist_Rev_Index[l] < MinDist)
                                    {
                                        MinDist = Dist_Rev_Index[l];
                                        LabelGrade = FloorNum_Rev_Index[l];
                                    }
                                }
                                string ConcText = Floor[RevFoor_Loc].Wall[LabelGrade].Nfw + "#" + Floor[RevFoor_Loc].Wall[LabelGrade].Rcw +
                                       "#" + Floor[RevFoor_Loc].Wall[LabelGrade].Fy
                                      + "#" + Floor[RevFoor_Loc].Wall[LabelGrade].Fyv + "#" + Floor[RevFoor_Loc].Wall[LabelGrade].Fyw
                                      + "#" + (Floor[RevFoor_Loc].Wall[LabelGrade].Rsh * 100).ToString(FormatSet.Steel_Ratio) + "#" + (Floor[RevFoor_Loc].Wall[LabelGrade].Rwv * 100).ToString(FormatSet.Steel_Ratio)
                                      + "#" + Floor[RevFoor_Loc].Wall[LabelGrade].Uc.ToString(FormatSet.Steel_Ratio) + "#" + Floor[RevFoor_Loc].Wall[LabelGrade].UcMax.ToString(FormatSet.Steel_Ratio)
                                      + "#" + Floor[RevFoor_Loc].Wall[LabelGrade].As + "#" + Floor[RevFoor_Loc].Wall[LabelGrade].Ash.ToString(FormatSet.Steel_Ratio);
                                Floor_Rev[j].Wall_Rev[k].WallElement.GetParameters(ProjectGlobals.GetSysPubPara().ProductionTestPlaneRein).First().Set(ConcText);
                            }
                            else
                            {
                                // When no plane wall matches, the Revit wall still receives the
                                // values of wall 1 on plane floor 1, so this branch needs that
                                // floor to have at least one wall.
                                string ConcText = Floor[1].Wall[1].Nfw + "#" + Floor[1].Wall[1].Rcw +
                                      "#" + Floor[1].Wall[1].Fy
                                     + "#" + Floor[1].Wall[1].Fyv + "#" + Floor[1].Wall[1].Fyw
                                     + "#" + (Floor[1].Wall[1].Rsh * 100).ToString(FormatSet.Steel_Ratio) + "#" + (Floor[1].Wall[1].Rwv * 100).ToString(FormatSet.Steel_Ratio)
                                     + "#" + Floor[1].Wall[1].Uc.ToString(FormatSet.Steel_Ratio) + "#" + Floor[1].Wall[1].UcMax.ToString(FormatSet.Steel_Ratio)
                                     + "#" + Floor[1].Wall[1].As + "#" + Floor[1].Wall[1].Ash.ToString(FormatSet.Steel_Ratio);
                                Floor_Rev[j].Wall_Rev[k].WallElement.GetParameters(ProjectGlobals.GetSysPubPara().ProductionTestPlaneRein).First().Set(ConcText);
                            }
                        }
                    }
                    //柱
                    for (int j = 1; j <= FloorNum; j++)
                    {
                        for (int k = 1; k <= Floor[j].ColumnNum; k++)
                        {
                            // Columns run the other way: each plane column on floors 1 to FloorNum
                            // searches the Revit floor Rev_MapTo_Plane_Floor[j] and sends its own
                            // values to the nearest match. A plane column with no candidate writes
                            // nothing.
                            List<int> FloorNum_Rev_Index = new List<int>();
                            List<double> Dist_Rev_Index = new List<double>();
                            //遍历其他楼层找到是否可以映射的构件
                            for (int l = 1; l <= Floor_Rev[Rev_MapTo_Plane_Floor[j]].ColumnNum_Rev; l++)
                            {
                                //找到可以映射的构件
                                if (EleMath.IfCanMapp( Floor[j].Column[k], Floor_Rev[Rev_MapTo_Plane_Floor[j]].Column_Rev[l],true))
                                {
                                    FloorNum_Rev_Index.Add(l);
                                    // Measures between the two columns' points.
                                    Dist_Rev_Index.Add(MathCal.CalDist(Floor_Rev[Rev_MapTo_Plane_Floor[j]].Column_Rev[l].GetPt(), Floor[j].Column[k].GetPt()));
                                }
                            }
                            //根据轴线坐标最近映射构件
                            if (FloorNum_Rev_Index.Count == 1)
                            {
                                // The column text has 14 '#'-joined fields. Only Rsv is multiplied
                                // by 100, and Uc and UcMax use the Steel_Ratio format.
                                string ConcText = Floor[j].Column[k].Nfc + "#" + Floor[j].Column[k].Rcc + "#" + Floor[j].Column[k].Fy
                                     + "#" + Floor[j].Column[k].Fyv + "#" + Floor[j].Column[k].Rs + "#" + (Floor[j].Column[k].Rsv * 100).ToString(FormatSet.Steel_Ratio) + "#" + Floor[j].Column[k].Asc + "#" + Floor[j].Column[k].Uc.ToString(FormatSet.Steel_Ratio) + "#" + Floor[j].Column[k].UcMax.ToString(FormatSet.Steel_Ratio)
                                     + "#" + Floor[j].Column[k].Asx + "#" + Floor[j].Column[k].Asy + "#" + Floor[j].Column[k].Asv + "#" + Floor[j].Column[k].Asv0 + "#" + Floor[j].Column[k].Asvj;
                                Floor_Rev[Rev_MapTo_Plane_Floor[j]].Column_Rev[FloorNum_Rev_Index[0]].ColumnElement.GetParameters(ProjectGlobals.GetSysPubPara().ProductionTestPlaneRein).First().Set(ConcText);
                            }
                            else if (FloorNum_Rev_Index.Count > 1)
                            {
                                // Unlike the wall branch, LabelGrade is a position in the
                                // candidate lists, so the target is looked up through
                                // FloorNum_Rev_Index[LabelGrade].
                                int LabelGrade = 0;
                                double MinDist = Dist_Rev_Index[0];
                                for (int l = 1; l < FloorNum_Rev_Index.Count; l++)
                                {
                                    if (Dist_Rev_Index[l] < MinDist)
                                    {
                                        MinDist = Dist_Rev_Index[l];
                                        LabelGrade = l;
                                    }
                                }
                                string ConcText = Floor[j].Column[k].Nfc + "#" + Floor[j].Column[k].Rcc + "#" + Floor[j].Column[k].Fy
                                    + "#" + Floor[j].Column[k].Fyv + "#" + Floor[j].Column[k].Rs + "#" + (Floor[j].Column[k].Rsv * 100).ToString(FormatSet.Steel_Ratio) + "#" + Floor[j].Column[k].Asc + "#" + Floor[j].Column[k].Uc.ToString(FormatSet.Steel_Ratio) + "#" + Floor[j].Column[k].UcMax.ToString(FormatSet.Steel_Ratio)
                                    + "#" + Floor[j].Column[k].Asx + "#" + Floor[j].Column[k].Asy + "#" + Floor[j].Column[k].Asv + "#" + Floor[j].Column[k].Asv0 + "#" + Floor[j].Column[k].Asvj;
                                // Several plane columns can pick the same Revit column, and each
                                // Set replaces the earlier text, so the last plane column
                                // processed keeps its values.
                                Floor_Rev[Rev_MapTo_Plane_Floor[j]].Column_Rev[FloorNum_Rev_Index[LabelGrade]].ColumnElement.GetParameters(ProjectGlobals.GetSysPubPara().ProductionTestPlaneRein).First().Set(ConcText);
                            }
                        }
                    }
                    // All parameter writes for this id are committed together.
                    trans.Commit();
                }
                // Closed after the commit, before the next id creates a new window in MyWinPro.
                MyWinPro.Close();
            }
            // Reached only after every id has passed the state check.
            return WallDesign_Rev;
        }
    }
}
