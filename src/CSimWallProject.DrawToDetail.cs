/*
 * Builds reinforcement detail tables in a drafting view for the exterior wall members of the first
 * floor. For each member in that floor's OutList, the method merges consecutive matching
 * reinforcement entries into one group. For each group flagged for display, it places a TK table
 * instance, one DB instance and one or two DF instances in a single transaction, and fills their
 * parameters from the member and its reinforcement data. A shared cursor lays the tables out left
 * to right and starts a new row when the next table would be too wide. The method writes the DB
 * instance id and base point back into the reinforcement entry and zooms the open view onto the
 * filled rows.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using Application = System.Windows.Forms.Application;
using CommonBase;
using CommonBaseAssembly;
using CommonMethod;
using CommonPackRevitObj;
using CommonProjectAssembly;
using UserFamilyAssembly;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using CommonDataInterface;
using HYRevitCode;


namespace WallDesign
{
    public partial class CSimWallProject : ProjectAssembly
    {
        /// <summary>
        /// Draws every instance into theView and uses uiDoc only to find the open view to zoom.
        /// theList is read only through its Count, which sets how many reinforcement entries are
        /// scanned per member. It also reads Floor_Rev, FloorNum_Rev, MyWinPro and the
        /// FamilySymId_* fields, so those must be filled before it runs.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void DrawToDetail_Rev(UIDocument uiDoc, Document Doc, ViewDrafting theView, List<ElementId> theList)
        {
            // Width limit of one row of tables, in millimetres, like the member dimensions it is
            // compared with. It is divided by 304.8 wherever it meets the cursor, which is in
            // Revit internal units (feet). The zoom rectangles also use it for their right edge,
            // with 300 added.
            int tableH = 20000;

            #region  界面函数区
            // Finds the UIView that shows the document's active view, because only a UIView can
            // zoom. If no open view has the active view's id, theUIView stays null, and the zoom
            // calls further down depend on it.
            IList<UIView> UIViewList = uiDoc.GetOpenUIViews();
            UIView theUIView = null;
            foreach (UIView v in UIViewList)
            {
                // Matches by ElementId, so a second open window of the same view is skipped once
                // the first match breaks the loop.
                if (v.ViewId == Doc.ActiveView.Id)
                {
                    theUIView = v;
                    break;
                }
            }
            #endregion
            // Top-left insertion point of the next table, in internal units. It starts at the
            // origin, moves right by each table's width, and on a wrap returns to x = 0 and moves
            // down. All members and groups share it, so tables never overlap as long as every
            // width and height is accurate.
            CMyPoint curXY = new CMyPoint(0, 0, 0);
            // Floor_Rev is indexed from 1 up to FloorNum_Rev inclusive, so the loop never reads
            // entry 0.
            for (int i = 1; i <= FloorNum_Rev; i++)
            {
                // Only floor 1 produces output. For every other floor the loop body does nothing,
                // so the outer loop visits the other floors without drawing.
                if (i == 1)//只有第一层有外墙立面
                {
                    // Counts row wraps. While it is 0, each committed group re-zooms the view onto
                    // the first row. Once a wrap occurs, the first-row zoom stops and only the
                    // zoom done at each wrap remains.
                    int j = 0;
                    // OutList holds indexes into WallMember_Rev, so v is a position in the list
                    // and OutList[v] is the member index. Progress and the wrap look-ahead both
                    // count by v.
                    for (int v = 0; v < Floor_Rev[i].OutList.Count; v++)
                    {
                        // Runs before anything in this member's transactions reads MemberName, so
                        // each table name parameter is filled after this call.
                        Floor_Rev[i].WallMember_Rev[Floor_Rev[i].OutList[v]].GetMemberName();
                        // Walks the reinforcement entries of this member. Each pass covers one run
                        // of matching entries, because k jumps to the end of the run at the bottom
                        // of the loop.
                        for (int k = 0; k < theList.Count; k++)
                        {
                            // m marks the last entry of the current run and starts at k, so a run
                            // of one entry gives a range from BotLevel[k] to TopLevel[k].
                            int m = k;
                            // Extends the run while later entries match entry k. Every entry is
                            // compared with entry k, not with its neighbour. For example, if
                            // entries 0 and 1 match and entry 2 differs, then with k = 0 the run
                            // ends at m = 1. The next pass then starts at 2.
                            for (int n = k + 1; n < theList.Count; n++)
                            {
                                if (Floor_Rev[i].WallMember_Rev[Floor_Rev[i].OutList[v]].MemRein[k].IsSame(Floor_Rev[i].WallMember_Rev[Floor_Rev[i].OutList[v]].MemRein[n]))
                                {
                                    m = n;
                                }
                                else
                                {
                                    // Stops at the first entry that does not match, so only
                                    // consecutive matches are merged. A later entry that matches
                                    // again starts its own group.
                                    break;
                                }
                            }

                            // Only entries with ShowOrNo == 1 are drawn. A hidden group still
                            // advances k past its run and still yields to the message loop, but it
                            // places nothing and does not move the cursor.
                            if (Floor_Rev[i].WallMember_Rev[Floor_Rev[i].OutList[v]].MemRein[k].ShowOrNo == 1)
                            {
                                // The percentage counts members, not groups, and uses integer
                                // division with a floor of 1. For example, with 5 members, v = 0
                                // gives 0, which is raised to 1, and v = 2 gives 40. The message
                                // shows the 1-based member number, so every group of one member
                                // shows the same text.
                                MyWinPro.ProSet(Math.Max(100 * v / Floor_Rev[i].OutList.Count, 1), true, "引洞模型生成中" + "(" + (v + 1).ToString() + "/" + Floor_Rev[i].OutList.Count.ToString() + ")，请稍候……");
                                // Fresh locals for each group. The DB and DF symbols are chosen
                                // from the member type below, and the instances are created inside
                                // the transaction.
                                FamilySymbol fs_TK = null;
                                FamilyInstance fi_TK = null;
                                FamilySymbol fs_DB = null;
                                FamilySymbol fs_DF = null;
                                FamilyInstance fi_DB = null;
                                FamilyInstance fi_DF = null;
                                // One transaction per drawn group. If an exception escapes before
                                // Commit, disposing a started transaction rolls it back, so only
                                // that group's instances are lost and earlier groups stay
                                // committed.
                                using (Transaction trans =
                                    new Transaction(Doc, "-引洞新族"))
                                {
                                    // 设置失败选项以忽略警告
                                    FailureHandlingOptions failOpt = trans.GetFailureHandlingOptions();
                                    // A custom failures preprocessor is attached, and the comment
                                    // above says it ignores warnings. Its behaviour is defined in
                                    // the MyFailuresPreProcessor class.
                                    MyFailuresPreProcessor myFailuresPreProcessor = new MyFailuresPreProcessor();
                                    failOpt.SetFailuresPreprocessor(myFailuresPreProcessor);
                                    // With this set, failure messages raised in a rolled-back
                                    // transaction are cleared instead of being shown afterwards.
                                    failOpt.SetClearAfterRollback(true);
                                    trans.SetFailureHandlingOptions(failOpt);
                                    // The failure options must be set before Start, because every
                                    // element created below belongs to this transaction.
                                    trans.Start();

                                    // The table symbol is the same for every member. Its instance
                                    // goes at the cursor, with z = 0, in the drafting view.
                                    fs_TK = Doc.GetElement(FamilySymId_TK) as FamilySymbol;
                                    fi_TK = Doc.Create.NewFamilyInstance(new XYZ(curXY.x, curXY.y, 0), fs_TK, theView);

                                    // Scans every parameter of the table instance and fills those
                                    // whose names match. The checks are separate ifs, not
                                    // else-ifs, but the names differ, so each parameter matches at
                                    // most one of them. Parameters with other names keep the
                                    // family's defaults.
                                    foreach (Parameter param in fi_TK.Parameters)
                                    {
                                        if (param.Definition.Name == "引洞名称")
                                        {
                                            // The table name comes from the member, not from the
                                            // reinforcement entry, so every group of a member
                                            // shows the same name.
                                            param.Set(Floor_Rev[i].WallMember_Rev[Floor_Rev[i].OutList[v]].MemberName);
                                        }
                                        if (param.Definition.Name == "墙身范围")
                                        {
                                            // Range text runs from the first entry's BotLevel to
                                            // the last run entry's TopLevel, each rounded to a
                                            // whole number by the "0" format. For example,
                                            // BotLevel 0 and TopLevel 12.4 give "0~12". This is
                                            // the only field that uses entry m. All other fields
                                            // read entry k.
                                            param.Set(Floor_Rev[i].WallMember_Rev[Floor_Rev[i].OutList[v]].MemRein[k].BotLevel.ToString("0") + "~" + Floor_Rev[i].WallMember_Rev[Floor_Rev[i].OutList[v]].MemRein[m].TopLevel.ToString("0"));
                                        }
                                        if (param.Definition.Name == "垂直筋")
                                        {
                                            param.Set(Floor_Rev[i].WallMember_Rev[Floor_Rev[i].OutList[v]].MemRein[k].VerReinStr);
                                        }
                                        if (param.Definition.Name == "水平筋")
                                        {
                                            // Builds the text as "A", then the grade string, the
                                            // diameter, "@" and the spacing. For example, StirDia
                                            // 8 and StirDist 200 give "A" + grade + "8@200".
                                            param.Set("A" + Floor_Rev[i].WallMember_Rev[Floor_Rev[i].OutList[v]].MemRein[k].StirGradeStr +
                                                Floor_Rev[i].WallMember_Rev[Floor_Rev[i].OutList[v]].MemRein[k].StirDia.ToString() + "@" +
                                                Floor_Rev[i].WallMember_Rev[Floor_Rev[i].OutList[v]].MemRein[k].StirDist.ToString());
                                        }
                                        if (param.Definition.Name == "表格宽度")
                                        {
                                            // Table width and height are stored in millimetres and
                                            // divided by 304.8 into internal units. The same
                                            // TableWidth later moves the cursor, so the drawn
                                            // table and the layout step agree.
                                            param.Set(Floor_Rev[i].WallMember_Rev[Floor_Rev[i].OutList[v]].TableWidth / 304.8);
                                        }
                                        if (param.Definition.Name == "表格高度")
                                        {
                                            param.Set(Floor_Rev[i].WallMember_Rev[Floor_Rev[i].OutList[v]].TableHeight / 304.8);
                                        }
                                    }

                                    // Picks the DB and DF symbols by member type name. GZ200 to
                                    // GZ500 map to slots 0 to 3. GAZ and DZ of the same size share
                                    // slots 4 to 6, and GAZ800 uses slot 7. Any other name leaves
                                    // both symbols null.
                                    if (Floor_Rev[i].WallMember_Rev[Floor_Rev[i].OutList[v]].WallMemberType.TypeName == "GZ200")
                                    {
                                        fs_DB = Doc.GetElement(FamilySymId_DB[0]) as FamilySymbol;
                                        fs_DF = Doc.GetElement(FamilySymId_DF[0]) as FamilySymbol;
                                    }
                                    else if (Floor_Rev[i].WallMember_Rev[Floor_Rev[i].OutList[v]].WallMemberType.TypeName == "GZ300")
                                    {
                                        fs_DB = Doc.GetElement(FamilySymId_DB[1]) as FamilySymbol;
                                        fs_DF = Doc.GetElement(FamilySymId_DF[1]) as FamilySymbol;
                                    }
                                    else if (Floor_Rev[i].WallMember_Rev[Floor_Rev[i].OutList[v]].WallMemberType.TypeName == "GZ400")
                                    {
                                        fs_DB = Doc.GetElement(FamilySymId_DB[2]) as FamilySymbol;
                                        fs_DF = Doc.GetElement(FamilySymId_DF[2]) as FamilySymbol;
                                    }
                                    else if (Floor_Rev[i].WallMember_Rev[Floor_Rev[i].OutList[v]].WallMemberType.TypeName == "GZ500")
                                    {
                                        fs_DB = Doc.GetElement(FamilySymId_DB[3]) as FamilySymbol;
                                        fs_DF = Doc.GetElement(FamilySymId_DF[3]) as FamilySymbol;
                                    }
                                    else if (Floor_Rev[i].WallMember_Rev[Floor_Rev[i].OutList[v]].WallMemberType.TypeName == "GAZ500" ||
                                        Floor_Rev[i].WallMember_Rev[Floor_Rev[i].OutList[v]].WallMemberType.TypeName == "DZ500")
                                    {
                                        // GAZ500 and DZ500 resolve to the same DB and DF symbols,
                                        // so both types are drawn with one pair of families.
                                        fs_DB = Doc.GetElement(FamilySymId_DB[4]) as FamilySymbol;
                                        fs_DF = Doc.GetElement(FamilySymId_DF[4]) as FamilySymbol;
                                    }
                                    else if (Floor_Rev[i].WallMember_Rev[Floor_Rev[i].OutList[v]].WallMemberType.TypeName == "GAZ600" ||
                                        Floor_Rev[i].WallMember_Rev[Floor_Rev[i].OutList[v]].WallMemberType.TypeName == "DZ600")
                                    {
                                        fs_DB = Doc.GetElement(FamilySymId_DB[5]) as FamilySymbol;
                                        fs_DF = Doc.GetElement(FamilySymId_DF[5]) as FamilySymbol;
                                    }
                                    else if (Floor_Rev[i].WallMember_Rev[Floor_Rev[i].OutList[v]].WallMemberType.TypeName == "GAZ700" ||
                                        Floor_Rev[i].WallMember_Rev[Floor_Rev[i].OutList[v]].WallMemberType.TypeName == "DZ700")
                                    {
                                        fs_DB = Doc.GetElement(FamilySymId_DB[6]) as FamilySymbol;
                                        fs_DF = Doc.GetElement(FamilySymId_DF[6]) as FamilySymbol;
                                    }
                                    else if (Floor_Rev[i].WallMember_Rev[Floor_Rev[i].OutList[v]].WallMemberType.TypeName == "GAZ800")
                                    {
                                        fs_DB = Doc.GetElement(FamilySymId_DB[7]) as FamilySymbol;
                                        fs_DF = Doc.GetElement(FamilySymId_DF[7]) as FamilySymbol;
                                    }
                                    // The DB offset Pt_DB is in millimetres relative to the
                                    // table's top-left. x is added and y is subtracted, so a
                                    // positive Pt_DB.y places the instance below the cursor.
                                    fi_DB = Doc.Create.NewFamilyInstance(new XYZ(curXY.x + Floor_Rev[i].WallMember_Rev[Floor_Rev[i].OutList[v]].Pt_DB.x / 304.8, curXY.y - Floor_Rev[i].WallMember_Rev[Floor_Rev[i].OutList[v]].Pt_DB.y / 304.8, 0), fs_DB, theView);
                                    // The id is stored only on entry k, the first entry of the
                                    // run. The merged entries k+1 to m get no id.
                                    Floor_Rev[i].WallMember_Rev[Floor_Rev[i].OutList[v]].MemRein[k].FamilyInsId_DB = fi_DB.Id;
                                    // Recomputes the same point used for placement just above, so
                                    // BasePt always matches where the DB instance was put.
                                    Floor_Rev[i].WallMember_Rev[Floor_Rev[i].OutList[v]].MemRein[k].BasePt = new XYZ(curXY.x + Floor_Rev[i].WallMember_Rev[Floor_Rev[i].OutList[v]].Pt_DB.x / 304.8, curXY.y - Floor_Rev[i].WallMember_Rev[Floor_Rev[i].OutList[v]].Pt_DB.y / 304.8, 0);
                                    // An else-if chain over parameter names. Each parameter takes
                                    // at most one value, and names not listed keep their family
                                    // defaults.
                                    foreach (Parameter param in fi_DB.Parameters)
                                    {
                                        if (param.Definition.Name == "构件长")
                                        {
                                            // Overall and flange dimensions come from the member
                                            // type, in millimetres, and are converted to internal
                                            // units. The ifLink flags and the bar counts and
                                            // diameters below are passed as they are, so the
                                            // Parameter.Set overload follows each property's type.
                                            param.Set(Floor_Rev[i].WallMember_Rev[Floor_Rev[i].OutList[v]].WallMemberType.B / 304.8);
                                        }
                                        else if (param.Definition.Name == "横向翼墙长1")
                                        {
                                            param.Set(Floor_Rev[i].WallMember_Rev[Floor_Rev[i].OutList[v]].WallMemberType.B1 / 304.8);
                                        }
                                        else if (param.Definition.Name == "横向翼墙长2")
                                        {
                                            param.Set(Floor_Rev[i].WallMember_Rev[Floor_Rev[i].OutList[v]].WallMemberType.B2 / 304.8);
                                        }
                                        else if (param.Definition.Name == "横向翼墙长3")
                                        {
                                            param.Set(Floor_Rev[i].WallMember_Rev[Floor_Rev[i].OutList[v]].WallMemberType.B3 / 304.8);
                                        }
                                        else if (param.Definition.Name == "横向翼墙长4")
                                        {
                                            param.Set(Floor_Rev[i].WallMember_Rev[Floor_Rev[i].OutList[v]].WallMemberType.B4 / 304.8);
                                        }
                                        else if (param.Definition.Name == "构件高")
                                        {
                                            param.Set(Floor_Rev[i].WallMember_Rev[Floor_Rev[i].OutList[v]].WallMemberType.H / 304.8);
                                        }
                                        else if (param.Definition.Name == "纵向翼墙H1")
                                        {
                                            param.Set(Floor_Rev[i].WallMember_Rev[Floor_Rev[i].OutList[v]].WallMemberType.H1 / 304.8);
                                        }
                                        else if (param.Definition.Name == "纵向翼墙H2")
                                        {
                                            param.Set(Floor_Rev[i].WallMember_Rev[Floor_Rev[i].OutList[v]].WallMemberType.H2 / 304.8);
                                        }
                                        else if (param.Definition.Name == "纵向翼墙H3")
                                        {
                                            param.Set(Floor_Rev[i].WallMember_Rev[Floor_Rev[i].OutList[v]].WallMemberType.H3 / 304.8);
                                        }
                                        else if (param.Definition.Name == "纵向翼墙H4")
                                        {
                                            param.Set(Floor_Rev[i].WallMember_Rev[Floor_Rev[i].OutList[v]].WallMemberType.H4 / 304.8);
                                        }
                                        else if (param.Definition.Name == "纵向翼墙H5")
                                        {
                                            param.Set(Floor_Rev[i].WallMember_Rev[Floor_Rev[i].OutList[v]].WallMemberType.H5 / 304.8);
                                        }
                                        else if (param.Definition.Name == "ifLink_L")
                                        {
                                            // The ifLink flags are copied straight from the member
                                            // type onto DB and onto the second DF instance. The
                                            // first DF instance does not receive them.
                                            param.Set(Floor_Rev[i].WallMember_Rev[Floor_Rev[i].OutList[v]].WallMemberType.ifLink_L);
                                        }
                                        else if (param.Definition.Name == "ifLink_R")
                                        {
                                            param.Set(Floor_Rev[i].WallMember_Rev[Floor_Rev[i].OutList[v]].WallMemberType.ifLink_R);
                                        }
                                        else if (param.Definition.Name == "ifLink_U")
                                        {
                                            param.Set(Floor_Rev[i].WallMember_Rev[Floor_Rev[i].OutList[v]].WallMemberType.ifLink_U);
                                        }
                                        else if (param.Definition.Name == "ifLink_D")
                                        {
                                            param.Set(Floor_Rev[i].WallMember_Rev[Floor_Rev[i].OutList[v]].WallMemberType.ifLink_D);
                                        }
                                        else if (param.Definition.Name == "ifLink_MU")
                                        {
                                            param.Set(Floor_Rev[i].WallMember_Rev[Floor_Rev[i].OutList[v]].WallMemberType.ifLink_MU);
                                        }
                                        else if (param.Definition.Name == "ifLink_MD")
                                        {
                                            param.Set(Floor_Rev[i].WallMember_Rev[Floor_Rev[i].OutList[v]].WallMemberType.ifLink_MD);
                                        }
                                        else if (param.Definition.Name == "ifLink_RD")
                                        {
                                            param.Set(Floor_Rev[i].WallMember_Rev[Floor_Rev[i].OutList[v]].WallMemberType.ifLink_RD);
                                        }

                                        //垂直筋
                                        else if (param.Definition.Name == "垂直筋1")
                                        {
                                            // Vertical bar diameters and row counts come from
                                            // entry k, not from the member type, so each group can
                                            // show different bars on the same outline.
                                            param.Set(Floor_Rev[i].WallMember_Rev[Floor_Rev[i].OutList[v]].MemRein[k].VerDia);
                                        }
                                        else if (param.Definition.Name == "垂直筋1上")
                                        {
                                            param.Set(Floor_Rev[i].WallMember_Rev[Floor_Rev[i].OutList[v]].MemRein[k].VerDia_U);
                                        }
                                        else if (param.Definition.Name == "垂直筋1上排数")
                                        {
                                            param.Set(Floor_Rev[i].WallMember_Rev[Floor_Rev[i].OutList[v]].MemRein[k].VerRow_U);
                                        }
                                        else if (param.Definition.Name == "垂直筋1下")
                                        {
                                            param.Set(Floor_Rev[i].WallMember_Rev[Floor_Rev[i].OutList[v]].MemRein[k].VerDia_D);
                                        }
                                        else if (param.Definition.Name == "垂直筋1下排数")
                                        {
                                            param.Set(Floor_Rev[i].WallMember_Rev[Floor_Rev[i].OutList[v]].MemRein[k].VerRow_D);
                                        }
                                        else if (param.Definition.Name == "垂直筋1左")
                                        {
                                            param.Set(Floor_Rev[i].WallMember_Rev[Floor_Rev[i].OutList[v]].MemRein[k].VerDia_L);
                                        }
                                        else if (param.Definition.Name == "垂直筋1左排数")
                                        {
                                            param.Set(Floor_Rev[i].WallMember_Rev[Floor_Rev[i].OutList[v]].MemRein[k].VerRow_L);
                                        }
                                        else if (param.Definition.Name == "垂直筋1右")
                                        {
                                            param.Set(Floor_Rev[i].WallMember_Rev[Floor_Rev[i].OutList[v]].MemRein[k].VerDia_R);
                                        }
                                        else if (param.Definition.Name == "垂直筋1右排数")
                                        {
                                            param.Set(Floor_Rev[i].WallMember_Rev[Floor_Rev[i].OutList[v]].MemRein[k].VerRow_R);
                                        }
                                        else if (param.Definition.Name == "垂直筋1上左")
                                        {
                                            param.Set(Floor_Rev[i].WallMember_Rev[Floor_Rev[i].OutList[v]].MemRein[k].VerDia_MU);
                                        }
                                        else if (param.Definition.Name == "垂直筋1上左排数")
                                        {
                                            param.Set(Floor_Rev[i].WallMember_Rev[Floor_Rev[i].OutList[v]].MemRein[k].VerRow_MU);
                                        }
                                        else if (param.Definition.Name == "垂直筋1下左")
                                        {
                                            param.Set(Floor_Rev[i].WallMember_Rev[Floor_Rev[i].OutList[v]].MemRein[k].VerDia_MD);
                                        }
                                        else if (param.Definition.Name == "垂直筋1下左排数")
                                        {
                                            param.Set(Floor_Rev[i].WallMember_Rev[Floor_Rev[i].OutList[v]].MemRein[k].VerRow_MD);
                                        }
                                        else if (param.Definition.Name == "垂直筋1右上")
                                        {
                                            param.Set(Floor_Rev[i].WallMember_Rev[Floor_Rev[i].OutList[v]].MemRein[k].VerDia_RD);
                                        }
                                        else if (param.Definition.Name == "垂直筋1右上排数")
                                        {
                                            param.Set(Floor_Rev[i].WallMember_Rev[Floor_Rev[i].OutList[v]].MemRein[k].VerRow_RD);
                                        }
                                        else if (param.Definition.Name == "垂直筋1中")
                                        {
                                            // The centre position has one diameter, VerDia_C, and
                                            // four row counts: CU, CD, CL and CR.
                                            param.Set(Floor_Rev[i].WallMember_Rev[Floor_Rev[i].OutList[v]].MemRein[k].VerDia_C);
                                        }
                                        else if (param.Definition.Name == "垂直筋1中上排数")
                                        {
                                            param.Set(Floor_Rev[i].WallMember_Rev[Floor_Rev[i].OutList[v]].MemRein[k].VerRow_CU);
                                        }
                                        else if (param.Definition.Name == "垂直筋1中下排数")
                                        {
                                            param.Set(Floor_Rev[i].WallMember_Rev[Floor_Rev[i].OutList[v]].MemRein[k].VerRow_CD);
                                        }
                                        else if (param.Definition.Name == "垂直筋1中左排数")
                                        {
                                            param.Set(Floor_Rev[i].WallMember_Rev[Floor_Rev[i].OutList[v]].MemRein[k].VerRow_CL);
                                        }
                                        else if (param.Definition.Name == "垂直筋1中右排数")
                                        {
                                            param.Set(Floor_Rev[i].WallMember_Rev[Floor_Rev[i].OutList[v]].MemRein[k].VerRow_CR);
                                        }
                                        else if (param.Definition.Name == "垂直筋2")
                                        {
                                            // The "垂直筋2" set reads the MC fields. Its four count
                                            // parameters map in this order: 上 to MCL, 左下 to MCR,
                                            // 右下 to MCU and 下下 to MCD.
                                            param.Set(Floor_Rev[i].WallMember_Rev[Floor_Rev[i].OutList[v]].MemRein[k].VerDia_MC);
                                        }
                                        else if (param.Definition.Name == "垂直筋2上排数")
                                        {
                                            param.Set(Floor_Rev[i].WallMember_Rev[Floor_Rev[i].OutList[v]].MemRein[k].VerRow_MCL);
                                        }
                                        else if (param.Definition.Name == "垂直筋2左下排数")
                                        {
                                            param.Set(Floor_Rev[i].WallMember_Rev[Floor_Rev[i].OutList[v]].MemRein[k].VerRow_MCR);
                                        }
                                        else if (param.Definition.Name == "垂直筋2右下排数")
                                        {
                                            param.Set(Floor_Rev[i].WallMember_Rev[Floor_Rev[i].OutList[v]].MemRein[k].VerRow_MCU);
                                        }
                                        else if (param.Definition.Name == "垂直筋2下下排数")
                                        {
                                            param.Set(Floor_Rev[i].WallMember_Rev[Floor_Rev[i].OutList[v]].MemRein[k].VerRow_MCD);
                                        }
                                        else if (param.Definition.Name == "暗梁垂直筋")
                                        {
                                            param.Set(Floor_Rev[i].WallMember_Rev[Floor_Rev[i].OutList[v]].MemRein[k].VerDia_UC);
                                        }
                                        else if (param.Definition.Name == "暗梁垂直筋上排数")
                                        {
                                            param.Set(Floor_Rev[i].WallMember_Rev[Floor_Rev[i].OutList[v]].MemRein[k].VerRow_UCD);
                                        }
                                        else if (param.Definition.Name == "暗梁垂直筋下排数")
                                        {
                                            param.Set(Floor_Rev[i].WallMember_Rev[Floor_Rev[i].OutList[v]].MemRein[k].VerRow_UCR);
                                        }
                                        else if (param.Definition.Name == "暗柱垂直筋")
                                        {
                                            param.Set(Floor_Rev[i].WallMember_Rev[Floor_Rev[i].OutList[v]].MemRein[k].VerDia_DC);
                                        }
                                        else if (param.Definition.Name == "暗柱垂直筋左排数")
                                        {
                                            param.Set(Floor_Rev[i].WallMember_Rev[Floor_Rev[i].OutList[v]].MemRein[k].VerRow_DCU);
                                        }
                                        else if (param.Definition.Name == "暗柱垂直筋右排数")
                                        {
                                            param.Set(Floor_Rev[i].WallMember_Rev[Floor_Rev[i].OutList[v]].MemRein[k].VerRow_DCL);
                                        }
                                        else if (param.Definition.Name == "通柱垂直筋")
                                        {
                                            param.Set(Floor_Rev[i].WallMember_Rev[Floor_Rev[i].OutList[v]].MemRein[k].VerDia_RC);
                                        }
                                        else if (param.Definition.Name == "通柱垂直筋左排数")
                                        {
                                            param.Set(Floor_Rev[i].WallMember_Rev[Floor_Rev[i].OutList[v]].MemRein[k].VerRow_RCD);
                                        }
                                        else if (param.Definition.Name == "通柱垂直筋右排数")
                                        {
                                            param.Set(Floor_Rev[i].WallMember_Rev[Floor_Rev[i].OutList[v]].MemRein[k].VerRow_RCL);
                                        }
                                        else if (param.Definition.Name == "暗柱左纵筋")
                                        {
                                            param.Set(Floor_Rev[i].WallMember_Rev[Floor_Rev[i].OutList[v]].MemRein[k].VerDia_ZU);
                                        }
                                        else if (param.Definition.Name == "Dist_BL")
                                        {
                                            // The Dist_* values are lengths in millimetres,
                                            // converted by 304.8. The same fourteen Dist fields
                                            // are also written to both DF instances, so all three
                                            // instances share the same spacings.
                                            param.Set(Floor_Rev[i].WallMember_Rev[Floor_Rev[i].OutList[v]].MemRein[k].Dist_BL / 304.8);
                                        }
                                        else if (param.Definition.Name == "Dist_BS")
                                        {
                                            param.Set(Floor_Rev[i].WallMember_Rev[Floor_Rev[i].OutList[v]].MemRein[k].Dist_BS / 304.8);
                                        }
                                        else if (param.Definition.Name == "Dist_B1L")
                                        {
                                            param.Set(Floor_Rev[i].WallMember_Rev[Floor_Rev[i].OutList[v]].MemRein[k].Dist_B1L / 304.8);
                                        }
                                        else if (param.Definition.Name == "Dist_B1S")
                                        {
                                            param.Set(Floor_Rev[i].WallMember_Rev[Floor_Rev[i].OutList[v]].MemRein[k].Dist_B1S / 304.8);
                                        }
                                        else if (param.Definition.Name == "Dist_B2L")
                                        {
                                            param.Set(Floor_Rev[i].WallMember_Rev[Floor_Rev[i].OutList[v]].MemRein[k].Dist_B2L / 304.8);
                                        }
                                        else if (param.Definition.Name == "Dist_B2S")
                                        {
                                            param.Set(Floor_Rev[i].WallMember_Rev[Floor_Rev[i].OutList[v]].MemRein[k].Dist_B2S / 304.8);
                                        }
                                        else if (param.Definition.Name == "Dist_HL")
                                        {
                                            param.Set(Floor_Rev[i].WallMember_Rev[Floor_Rev[i].OutList[v]].MemRein[k].Dist_HL / 304.8);
                                        }
                                        else if (param.Definition.Name == "Dist_HS")
                                        {
                                            param.Set(Floor_Rev[i].WallMember_Rev[Floor_Rev[i].OutList[v]].MemRein[k].Dist_HS / 304.8);
                                        }
                                        else if (param.Definition.Name == "Dist_H1L")
                                        {
                                            param.Set(Floor_Rev[i].WallMember_Rev[Floor_Rev[i].OutList[v]].MemRein[k].Dist_H1L / 304.8);
                                        }
                                        else if (param.Definition.Name == "Dist_H1S")
                                        {
                                            param.Set(Floor_Rev[i].WallMember_Rev[Floor_Rev[i].OutList[v]].MemRein[k].Dist_H1S / 304.8);
                                        }
                                        else if (param.Definition.Name == "Dist_H2L")
                                        {
                                            param.Set(Floor_Rev[i].WallMember_Rev[Floor_Rev[i].OutList[v]].MemRein[k].Dist_H2L / 304.8);
                                        }
                                        else if (param.Definition.Name == "Dist_H2S")
                                        {
                                            param.Set(Floor_Rev[i].WallMember_Rev[Floor_Rev[i].OutList[v]].MemRein[k].Dist_H2S / 304.8);
                                        }
                                        else if (param.Definition.Name == "Dist_B_ZU")
                                        {
                                            param.Set(Floor_Rev[i].WallMember_Rev[Floor_Rev[i].OutList[v]].MemRein[k].Dist_B_ZU / 304.8);
                                        }
                                        else if (param.Definition.Name == "Dist_H_ZU")
                                        {
                                            param.Set(Floor_Rev[i].WallMember_Rev[Floor_Rev[i].OutList[v]].MemRein[k].Dist_H_ZU / 304.8);
                                        }
                                        else if (param.Definition.Name == "WarnInfo")
                                        {
                                            // WarnInfo is passed to the family unchanged, with no
                                            // formatting.
                                            param.Set(Floor_Rev[i].WallMember_Rev[Floor_Rev[i].OutList[v]].MemRein[k].WarnInfo);
                                        }
                                    }

                                    // GetLoca(1) runs before the DF instance is placed and before
                                    // Loca1 to Loca4 are read into locaX, locaY, slocaX and
                                    // slocaY, so the call must stay ahead of both.
                                    Floor_Rev[i].WallMember_Rev[Floor_Rev[i].OutList[v]].WallMemberType.GetLoca(1);
                                    // The first DF instance goes at Pt_DF1, using the same offset
                                    // rule as DB: x is added and y is subtracted, both converted
                                    // from millimetres.
                                    fi_DF = Doc.Create.NewFamilyInstance(new XYZ(curXY.x + Floor_Rev[i].WallMember_Rev[Floor_Rev[i].OutList[v]].Pt_DF1.x / 304.8, curXY.y - Floor_Rev[i].WallMember_Rev[Floor_Rev[i].OutList[v]].Pt_DF1.y / 304.8, 0), fs_DF, theView);
                                    // DF receives the outline dimensions, the Loca-based
                                    // positions, the Dist spacings and the stirrup values. The
                                    // vertical bar fields set on DB are not written here.
                                    foreach (Parameter param in fi_DF.Parameters)
                                    {
                                        if (param.Definition.Name == "构件长")
                                        {
                                            param.Set(Floor_Rev[i].WallMember_Rev[Floor_Rev[i].OutList[v]].WallMemberType.B / 304.8);
                                        }
                                        else if (param.Definition.Name == "横向翼墙长1")
                                        {
                                            param.Set(Floor_Rev[i].WallMember_Rev[Floor_Rev[i].OutList[v]].WallMemberType.B1 / 304.8);
                                        }
                                        else if (param.Definition.Name == "横向翼墙长2")
                                        {
                                            param.Set(Floor_Rev[i].WallMember_Rev[Floor_Rev[i].OutList[v]].WallMemberType.B2 / 304.8);
                                        }
                                        else if (param.Definition.Name == "横向翼墙长3")
                                        {
                                            param.Set(Floor_Rev[i].WallMember_Rev[Floor_Rev[i].OutList[v]].WallMemberType.B3 / 304.8);
                                        }
                                        else if (param.Definition.Name == "横向翼墙长4")
                                        {
                                            param.Set(Floor_Rev[i].WallMember_Rev[Floor_Rev[i].OutList[v]].WallMemberType.B4 / 304.8);
                                        }
                                        else if (param.Definition.Name == "构件高")
                                        {
                                            param.Set(Floor_Rev[i].WallMember_Rev[Floor_Rev[i].OutList[v]].WallMemberType.H / 304.8);
                                        }
                                        else if (param.Definition.Name == "纵向翼墙H1")
                                        {
                                            param.Set(Floor_Rev[i].WallMember_Rev[Floor_Rev[i].OutList[v]].WallMemberType.H1 / 304.8);
                                        }
                                        else if (param.Definition.Name == "纵向翼墙H2")
                                        {
                                            param.Set(Floor_Rev[i].WallMember_Rev[Floor_Rev[i].OutList[v]].WallMemberType.H2 / 304.8);
                                        }
                                        else if (param.Definition.Name == "纵向翼墙H3")
                                        {
                                            param.Set(Floor_Rev[i].WallMember_Rev[Floor_Rev[i].OutList[v]].WallMemberType.H3 / 304.8);
                                        }
                                        else if (param.Definition.Name == "纵向翼墙H4")
                                        {
                                            param.Set(Floor_Rev[i].WallMember_Rev[Floor_Rev[i].OutList[v]].WallMemberType.H4 / 304.8);
                                        }
                                        else if (param.Definition.Name == "纵向翼墙H5")
                                        {
                                            param.Set(Floor_Rev[i].WallMember_Rev[Floor_Rev[i].OutList[v]].WallMemberType.H5 / 304.8);
                                        }
                                        else if (param.Definition.Name == "locaX")
                                        {
                                            // Loca1 to Loca4 are millimetre values, converted to
                                            // internal units like the other lengths.
                                            param.Set(Floor_Rev[i].WallMember_Rev[Floor_Rev[i].OutList[v]].WallMemberType.Loca1 / 304.8);
                                        }
                                        else if (param.Definition.Name == "locaY")
                                        {
                                            param.Set(Floor_Rev[i].WallMember_Rev[Floor_Rev[i].OutList[v]].WallMemberType.Loca2 / 304.8);
                                        }
                                        else if (param.Definition.Name == "slocaX")
                                        {
                                            param.Set(Floor_Rev[i].WallMember_Rev[Floor_Rev[i].OutList[v]].WallMemberType.Loca3 / 304.8);
                                        }
                                        else if (param.Definition.Name == "slocaY")
                                        {
                                            param.Set(Floor_Rev[i].WallMember_Rev[Floor_Rev[i].OutList[v]].WallMemberType.Loca4 / 304.8);
                                        }
                                        else if (param.Definition.Name == "Dist_BL")
                                        {
                                            param.Set(Floor_Rev[i].WallMember_Rev[Floor_Rev[i].OutList[v]].MemRein[k].Dist_BL / 304.8);
                                        }
                                        else if (param.Definition.Name == "Dist_BS")
                                        {
                                            param.Set(Floor_Rev[i].WallMember_Rev[Floor_Rev[i].OutList[v]].MemRein[k].Dist_BS / 304.8);
                                        }
                                        else if (param.Definition.Name == "Dist_B1L")
                                        {
                                            param.Set(Floor_Rev[i].WallMember_Rev[Floor_Rev[i].OutList[v]].MemRein[k].Dist_B1L / 304.8);
                                        }
                                        else if (param.Definition.Name == "Dist_B1S")
                                        {
                                            param.Set(Floor_Rev[i].WallMember_Rev[Floor_Rev[i].OutList[v]].MemRein[k].Dist_B1S / 304.8);
                                        }
                                        else if (param.Definition.Name == "Dist_B2L")
                                        {
                                            param.Set(Floor_Rev[i].WallMember_Rev[Floor_Rev[i].OutList[v]].MemRein[k].Dist_B2L / 304.8);
                                        }
                                        else if (param.Definition.Name == "Dist_B2S")
                                        {
                                            param.Set(Floor_Rev[i].WallMember_Rev[Floor_Rev[i].OutList[v]].MemRein[k].Dist_B2S / 304.8);
                                        }
                                        else if (param.Definition.Name == "Dist_HL")
                                        {
                                            param.Set(Floor_Rev[i].WallMember_Rev[Floor_Rev[i].OutList[v]].MemRein[k].Dist_HL / 304.8);
                                        }
                                        else if (param.Definition.Name == "Dist_HS")
                                        {
                                            param.Set(Floor_Rev[i].WallMember_Rev[Floor_Rev[i].OutList[v]].MemRein[k].Dist_HS / 304.8);
                                        }
                                        else if (param.Definition.Name == "Dist_H1L")
                                        {
                                            param.Set(Floor_Rev[i].WallMember_Rev[Floor_Rev[i].OutList[v]].MemRein[k].Dist_H1L / 304.8);
                                        }
                                        else if (param.Definition.Name == "Dist_H1S")
                                        {
                                            param.Set(Floor_Rev[i].WallMember_Rev[Floor_Rev[i].OutList[v]].MemRein[k].Dist_H1S / 304.8);
                                        }
                                        else if (param.Definition.Name == "Dist_H2L")
                                        {
                                            param.Set(Floor_Rev[i].WallMember_Rev[Floor_Rev[i].OutList[v]].MemRein[k].Dist_H2L / 304.8);
                                        }
                                        else if (param.Definition.Name == "Dist_H2S")
                                        {
                                            param.Set(Floor_Rev[i].WallMember_Rev[Floor_Rev[i].OutList[v]].MemRein[k].Dist_H2S / 304.8);
                                        }
                                        else if (param.Definition.Name == "Dist_B_ZU")
                                        {
                                            param.Set(Floor_Rev[i].WallMember_Rev[Floor_Rev[i].OutList[v]].MemRein[k].Dist_B_ZU / 304.8);
                                        }
                                        else if (param.Definition.Name == "Dist_H_ZU")
                                        {
                                            param.Set(Floor_Rev[i].WallMember_Rev[Floor_Rev[i].OutList[v]].MemRein[k].Dist_H_ZU / 304.8);
                                        }
                                        else if (param.Definition.Name == "箍筋直径")
                                        {
                                            // Stirrup diameter and spacing are passed without unit
                                            // conversion, unlike the Dist lengths.
                                            param.Set(Floor_Rev[i].WallMember_Rev[Floor_Rev[i].OutList[v]].MemRein[k].StirDia);
                                        }
                                        else if (param.Definition.Name == "箍筋间距")
                                        {
                                            param.Set(Floor_Rev[i].WallMember_Rev[Floor_Rev[i].OutList[v]].MemRein[k].StirDist);
                                        }
                                        else if (param.Definition.Name == "亇距1直径")
                                        {
                                            // The "亇距" names and the "暗梁" and "暗柱" names further
                                            // down read the same StirDia_B, StirDia_H and similar
                                            // fields. A DF family that uses either set of names
                                            // gets identical values.
                                            param.Set(Floor_Rev[i].WallMember_Rev[Floor_Rev[i].OutList[v]].MemRein[k].StirDia_B);
                                        }
                                        else if (param.Definition.Name == "亇距1间距")
                                        {
                                            param.Set(Floor_Rev[i].WallMember_Rev[Floor_Rev[i].OutList[v]].MemRein[k].StirDist_B);
                                        }
                                        else if (param.Definition.Name == "亇距1测距")
                                        {
                                            param.Set(Floor_Rev[i].WallMember_Rev[Floor_Rev[i].OutList[v]].MemRein[k].StirDia_B1);
                                        }
                                        else if (param.Definition.Name == "亇距1侧间距")
                                        {
                                            param.Set(Floor_Rev[i].WallMember_Rev[Floor_Rev[i].OutList[v]].MemRein[k].StirDist_B1);
                                        }
                                        else if (param.Definition.Name == "亇距2直径")
                                        {
                                            param.Set(Floor_Rev[i].WallMember_Rev[Floor_Rev[i].OutList[v]].MemRein[k].StirDia_B2);
                                        }
                                        else if (param.Definition.Name == "亇距2间距")
                                        {
                                            param.Set(Floor_Rev[i].WallMember_Rev[Floor_Rev[i].OutList[v]].MemRein[k].StirDist_B2);
                                        }
                                        else if (param.Definition.Name == "亇距3直径")
                                        {
                                            param.Set(Floor_Rev[i].WallMember_Rev[Floor_Rev[i].OutList[v]].MemRein[k].StirDia_H);
                                        }
                                        else if (param.Definition.Name == "亇距3间距")
                                        {
                                            param.Set(Floor_Rev[i].WallMember_Rev[Floor_Rev[i].OutList[v]].MemRein[k].StirDist_H);
                                        }
                                        else if (param.Definition.Name == "亇距3侧直径")
                                        {
                                            param.Set(Floor_Rev[i].WallMember_Rev[Floor_Rev[i].OutList[v]].MemRein[k].StirDia_H1);
                                        }
                                        else if (param.Definition.Name == "亇距3侧间距")
                                        {
                                            param.Set(Floor_Rev[i].WallMember_Rev[Floor_Rev[i].OutList[v]].MemRein[k].StirDist_H1);
                                        }
                                        else if (param.Definition.Name == "亇距4直径")
                                        {
                                            param.Set(Floor_Rev[i].WallMember_Rev[Floor_Rev[i].OutList[v]].MemRein[k].StirDia_H2);
                                        }
                                        else if (param.Definition.Name == "亇距4间距")
                                        {
                                            param.Set(Floor_Rev[i].WallMember_Rev[Floor_Rev[i].OutList[v]].MemRein[k].StirDist_H2);
                                        }

                                        else if (param.Definition.Name == "暗梁箍筋直径")
                                        {
                                            // This duplicates the "亇距1" values under a second
                                            // name, so DF symbols named either way are filled.
                                            param.Set(Floor_Rev[i].WallMember_Rev[Floor_Rev[i].OutList[v]].MemRein[k].StirDia_B);
                                        }
                                        else if (param.Definition.Name == "暗梁箍筋间距")
                                        {
                                            param.Set(Floor_Rev[i].WallMember_Rev[Floor_Rev[i].OutList[v]].MemRein[k].StirDist_B);
                                        }
                                        else if (param.Definition.Name == "暗梁亇距1直径")
                                        {
                                            param.Set(Floor_Rev[i].WallMember_Rev[Floor_Rev[i].OutList[v]].MemRein[k].StirDia_B1);
                                        }
                                        else if (param.Definition.Name == "暗梁亇距1间距")
                                        {
                                            param.Set(Floor_Rev[i].WallMember_Rev[Floor_Rev[i].OutList[v]].MemRein[k].StirDist_B1);
                                        }
                                        else if (param.Definition.Name == "暗梁亇距2直径")
                                        {
                                            param.Set(Floor_Rev[i].WallMember_Rev[Floor_Rev[i].OutList[v]].MemRein[k].StirDia_B2);
                                        }
                                        else if (param.Definition.Name == "暗梁亇距2间距")
                                        {
                                            param.Set(Floor_Rev[i].WallMember_Rev[Floor_Rev[i].OutList[v]].MemRein[k].StirDist_B2);
                                        }
                                        else if (param.Definition.Name == "暗柱箍筋直径")
                                        {
                                            param.Set(Floor_Rev[i].WallMember_Rev[Floor_Rev[i].OutList[v]].MemRein[k].StirDia_H);
                                        }
                                        else if (param.Definition.Name == "暗柱箍筋间距")
                                        {
                                            param.Set(Floor_Rev[i].WallMember_Rev[Floor_Rev[i].OutList[v]].MemRein[k].StirDist_H);
                                        }
                                        else if (param.Definition.Name == "暗柱亇距1直径")
                                        {
                                            param.Set(Floor_Rev[i].WallMember_Rev[Floor_Rev[i].OutList[v]].MemRein[k].StirDia_H1);
                                        }
                                        else if (param.Definition.Name == "暗柱亇距1间距")
                                        {
                                            param.Set(Floor_Rev[i].WallMember_Rev[Floor_Rev[i].OutList[v]].MemRein[k].StirDist_H1);
                                        }
                                        else if (param.Definition.Name == "暗柱亇距2直径")
                                        {
                                            param.Set(Floor_Rev[i].WallMember_Rev[Floor_Rev[i].OutList[v]].MemRein[k].StirDia_H2);
                                        }
                                        else if (param.Definition.Name == "暗柱亇距2间距")
                                        {
                                            param.Set(Floor_Rev[i].WallMember_Rev[Floor_Rev[i].OutList[v]].MemRein[k].StirDist_H2);
                                        }
                                    }

                                    // When YorG is 1, a second DF instance is placed at Pt_DF2
                                    // with the same symbol. fi_DF is reassigned, so only the
                                    // second instance is still referenced after this block.
                                    if (Floor_Rev[i].WallMember_Rev[Floor_Rev[i].OutList[v]].YorG == 1)
                                    {
                                        // Uses the same x-add and y-subtract rule as the first DF
                                        // instance, measured from the same cursor, so both DF
                                        // instances sit inside the same table.
                                        fi_DF = Doc.Create.NewFamilyInstance(new XYZ(curXY.x + Floor_Rev[i].WallMember_Rev[Floor_Rev[i].OutList[v]].Pt_DF2.x / 304.8, curXY.y - Floor_Rev[i].WallMember_Rev[Floor_Rev[i].OutList[v]].Pt_DF2.y / 304.8, 0), fs_DF, theView);
                                        // Same as the first DF list, plus the ifLink flags, so
                                        // this instance also carries the connection flags that DB
                                        // carries.
                                        foreach (Parameter param in fi_DF.Parameters)
                                        {
                                            if (param.Definition.Name == "构件长")
                                            {
                                                param.Set(Floor_Rev[i].WallMember_Rev[Floor_Rev[i].OutList[v]].WallMemberType.B / 304.8);
                                            }
                                            else if (param.Definition.Name == "横向翼墙长1")
                                            {
                                                param.Set(Floor_Rev[i].WallMember_Rev[Floor_Rev[i].OutList[v]].WallMemberType.B1 / 304.8);
                                            }
                                            else if (param.Definition.Name == "横向翼墙长2")
                                            {
                                                param.Set(Floor_Rev[i].WallMember_Rev[Floor_Rev[i].OutList[v]].WallMemberType.B2 / 304.8);
                                            }
                                            else if (param.Definition.Name == "横向翼墙长3")
                                            {
                                                param.Set(Floor_Rev[i].WallMember_Rev[Floor_Rev[i].OutList[v]].WallMemberType.B3 / 304.8);
                                            }
                                            else if (param.Definition.Name == "横向翼墙长4")
                                            {
                                                param.Set(Floor_Rev[i].WallMember_Rev[Floor_Rev[i].OutList[v]].WallMemberType.B4 / 304.8);
                                            }
                                            else if (param.Definition.Name == "构件高")
                                            {
                                                param.Set(Floor_Rev[i].WallMember_Rev[Floor_Rev[i].OutList[v]].WallMemberType.H / 304.8);
                                            }
                                            else if (param.Definition.Name == "纵向翼墙H1")
                                            {
                                                param.Set(Floor_Rev[i].WallMember_Rev[Floor_Rev[i].OutList[v]].WallMemberType.H1 / 304.8);
                                            }
                                            else if (param.Definition.Name == "纵向翼墙H2")
                                            {
                                                param.Set(Floor_Rev[i].WallMember_Rev[Floor_Rev[i].OutList[v]].WallMemberType.H2 / 304.8);
                                            }
                                            else if (param.Definition.Name == "纵向翼墙H3")
                                            {
                                                param.Set(Floor_Rev[i].WallMember_Rev[Floor_Rev[i].OutList[v]].WallMemberType.H3 / 304.8);
                                            }
                                            else if (param.Definition.Name == "纵向翼墙H4")
                                            {
                                                param.Set(Floor_Rev[i].WallMember_Rev[Floor_Rev[i].OutList[v]].WallMemberType.H4 / 304.8);
                                            }
                                            else if (param.Definition.Name == "纵向翼墙H5")
                                            {
                                                param.Set(Floor_Rev[i].WallMember_Rev[Floor_Rev[i].OutList[v]].WallMemberType.H5 / 304.8);
                                            }
                                            else if (param.Definition.Name == "locaX")
                                            {
                                                param.Set(Floor_Rev[i].WallMember_Rev[Floor_Rev[i].OutList[v]].WallMemberType.Loca1 / 304.8);
                                            }
                                            else if (param.Definition.Name == "locaY")
                                            {
                                                param.Set(Floor_Rev[i].WallMember_Rev[Floor_Rev[i].OutList[v]].WallMemberType.Loca2 / 304.8);
                                            }
                                            else if (param.Definition.Name == "slocaX")
                                            {
                                                param.Set(Floor_Rev[i].WallMember_Rev[Floor_Rev[i].OutList[v]].WallMemberType.Loca3 / 304.8);
                                            }
                                            else if (param.Definition.Name == "slocaY")
                                            {
                                                param.Set(Floor_Rev[i].WallMember_Rev[Floor_Rev[i].OutList[v]].WallMemberType.Loca4 / 304.8);
                                            }
                                            else if (param.Definition.Name == "ifLink_L")
                                            {
                                                param.Set(Floor_Rev[i].WallMember_Rev[Floor_Rev[i].OutList[v]].WallMemberType.ifLink_L);
                                            }
                                            else if (param.Definition.Name == "ifLink_R")
                                            {
                                                param.Set(Floor_Rev[i].WallMember_Rev[Floor_Rev[i].OutList[v]].WallMemberType.ifLink_R);
                                            }
                                            else if (param.Definition.Name == "ifLink_U")
                                            {
                                                param.Set(Floor_Rev[i].WallMember_Rev[Floor_Rev[i].OutList[v]].WallMemberType.ifLink_U);
                                            }
                                            else if (param.Definition.Name == "ifLink_D")
                                            {
                                                param.Set(Floor_Rev[i].WallMember_Rev[Floor_Rev[i].OutList[v]].WallMemberType.ifLink_D);
                                            }
                                            else if (param.Definition.Name == "ifLink_MU")
                                            {
                                                param.Set(Floor_Rev[i].WallMember_Rev[Floor_Rev[i].OutList[v]].WallMemberType.ifLink_MU);
                                            }
                                            else if (param.Definition.Name == "ifLink_MD")
                                            {
                                                param.Set(Floor_Rev[i].WallMember_Rev[Floor_Rev[i].OutList[v]].WallMemberType.ifLink_MD);
                                            }
                                            else if (param.Definition.Name == "ifLink_RD")
                                            {
                                                param.Set(Floor_Rev[i].WallMember_Rev[Floor_Rev[i].OutList[v]].WallMemberType.ifLink_RD);
                                            }
                                            else if (param.Definition.Name == "Dist_BL")
                                            {
                                                param.Set(Floor_Rev[i].WallMember_Rev[Floor_Rev[i].OutList[v]].MemRein[k].Dist_BL / 304.8);
                                            }
                                            else if (param.Definition.Name == "Dist_BS")
                                            {
                                                param.Set(Floor_Rev[i].WallMember_Rev[Floor_Rev[i].OutList[v]].MemRein[k].Dist_BS / 304.8);
                                            }
                                            else if (param.Definition.Name == "Dist_B1L")
                                            {
                                                param.Set(Floor_Rev[i].WallMember_Rev[Floor_Rev[i].OutList[v]].MemRein[k].Dist_B1L / 304.8);
                                            }
                                            else if (param.Definition.Name == "Dist_B1S")
                                            {
                                                param.Set(Floor_Rev[i].WallMember_Rev[Floor_Rev[i].OutList[v]].MemRein[k].Dist_B1S / 304.8);
                                            }
                                            else if (param.Definition.Name == "Dist_B2L")
                                            {
                                                param.Set(Floor_Rev[i].WallMember_Rev[Floor_Rev[i].OutList[v]].MemRein[k].Dist_B2L / 304.8);
                                            }
                                            else if (param.Definition.Name == "Dist_B2S")
                                            {
                                                param.Set(Floor_Rev[i].WallMember_Rev[Floor_Rev[i].OutList[v]].MemRein[k].Dist_B2S / 304.8);
                                            }
                                            else if (param.Definition.Name == "Dist_HL")
                                            {
                                                param.Set(Floor_Rev[i].WallMember_Rev[Floor_Rev[i].OutList[v]].MemRein[k].Dist_HL / 304.8);
                                            }
                                            else if (param.Definition.Name == "Dist_HS")
                                            {
                                                param.Set(Floor_Rev[i].WallMember_Rev[Floor_Rev[i].OutList[v]].MemRein[k].Dist_HS / 304.8);
                                            }
                                            else if (param.Definition.Name == "Dist_H1L")
                                            {
                                                param.Set(Floor_Rev[i].WallMember_Rev[Floor_Rev[i].OutList[v]].MemRein[k].Dist_H1L / 304.8);
                                            }
                                            else if (param.Definition.Name == "Dist_H1S")
                                            {
                                                param.Set(Floor_Rev[i].WallMember_Rev[Floor_Rev[i].OutList[v]].MemRein[k].Dist_H1S / 304.8);
                                            }
                                            else if (param.Definition.Name == "Dist_H2L")
                                            {
                                                param.Set(Floor_Rev[i].WallMember_Rev[Floor_Rev[i].OutList[v]].MemRein[k].Dist_H2L / 304.8);
                                            }
                                            else if (param.Definition.Name == "Dist_H2S")
                                            {
                                                param.Set(Floor_Rev[i].WallMember_Rev[Floor_Rev[i].OutList[v]].MemRein[k].Dist_H2S / 304.8);
                                            }
                                            else if (param.Definition.Name == "Dist_B_ZU")
                                            {
                                                param.Set(Floor_Rev[i].WallMember_Rev[Floor_Rev[i].OutList[v]].MemRein[k].Dist_B_ZU / 304.8);
                                            }
                                            else if (param.Definition.Name == "Dist_H_ZU")
                                            {
                                                param.Set(Floor_Rev[i].WallMember_Rev[Floor_Rev[i].OutList[v]].MemRein[k].Dist_H_ZU / 304.8);
                                            }
                                            else if (param.Definition.Name == "箍筋直径")
                                            {
                                                param.Set(Floor_Rev[i].WallMember_Rev[Floor_Rev[i].OutList[v]].MemRein[k].StirDia);
                                            }
                                            else if (param.Definition.Name == "箍筋间距")
                                            {
                                                param.Set(Floor_Rev[i].WallMember_Rev[Floor_Rev[i].OutList[v]].MemRein[k].StirDist);
                                            }
                                            else if (param.Definition.Name == "亇距1直径")
                                            {
                                                param.Set(Floor_Rev[i].WallMember_Rev[Floor_Rev[i].OutList[v]].MemRein[k].StirDia_B);
                                            }
                                            else if (param.Definition.Name == "亇距1间距")
                                            {
                                                param.Set(Floor_Rev[i].WallMember_Rev[Floor_Rev[i].OutList[v]].MemRein[k].StirDist_B);
                                            }
                                            else if (param.Definition.Name == "亇距1测距")
                                            {
                                                param.Set(Floor_Rev[i].WallMember_Rev[Floor_Rev[i].OutList[v]].MemRein[k].StirDia_B1);
                                            }
                                            else if (param.Definition.Name == "亇距1侧间距")
                                            {
                                                param.Set(Floor_Rev[i].WallMember_Rev[Floor_Rev[i].OutList[v]].MemRein[k].StirDist_B1);
                                            }
                                            else if (param.Definition.Name == "亇距2直径")
                                            {
                                                param.Set(Floor_Rev[i].WallMember_Rev[Floor_Rev[i].OutList[v]].MemRein[k].StirDia_B2);
                                            }
                                            else if (param.Definition.Name == "亇距2间距")
                                            {
                                                param.Set(Floor_Rev[i].WallMember_Rev[Floor_Rev[i].OutList[v]].MemRein[k].StirDist_B2);
                                            }
                                            else if (param.Definition.Name == "亇距3直径")
                                            {
                                                param.Set(Floor_Rev[i].WallMember_Rev[Floor_Rev[i].OutList[v]].MemRein[k].StirDia_H);
                                            }
                                            else if (param.Definition.Name == "亇距3间距")
                                            {
                                                param.Set(Floor_Rev[i].WallMember_Rev[Floor_Rev[i].OutList[v]].MemRein[k].StirDist_H);
                                            }
                                            else if (param.Definition.Name == "亇距3侧直径")
                                            {
                                                param.Set(Floor_Rev[i].WallMember_Rev[Floor_Rev[i].OutList[v]].MemRein[k].StirDia_H1);
                                            }
                                            else if (param.Definition.Name == "亇距3侧间距")
                                            {
                                                param.Set(Floor_Rev[i].WallMember_Rev[Floor_Rev[i].OutList[v]].MemRein[k].StirDist_H1);
                                            }
                                            else if (param.Definition.Name == "亇距4直径")
                                            {
                                                param.Set(Floor_Rev[i].WallMember_Rev[Floor_Rev[i].OutList[v]].MemRein[k].StirDia_H2);
                                            }
                                            else if (param.Definition.Name == "亇距4间距")
                                            {
                                                param.Set(Floor_Rev[i].WallMember_Rev[Floor_Rev[i].OutList[v]].MemRein[k].StirDist_H2);
                                            }

                                            else if (param.Definition.Name == "暗梁箍筋直径")
                                            {
                                                param.Set(Floor_Rev[i].WallMember_Rev[Floor_Rev[i].OutList[v]].MemRein[k].StirDia_B);
                                            }
                                            else if (param.Definition.Name == "暗梁箍筋间距")
                                            {
                                                param.Set(Floor_Rev[i].WallMember_Rev[Floor_Rev[i].OutList[v]].MemRein[k].StirDist_B);
                                            }
                                            else if (param.Definition.Name == "暗梁亇距1直径")
                                            {
                                                param.Set(Floor_Rev[i].WallMember_Rev[Floor_Rev[i].OutList[v]].MemRein[k].StirDia_B1);
                                            }
                                            else if (param.Definition.Name == "暗梁亇距1间距")
                                            {
                                                param.Set(Floor_Rev[i].WallMember_Rev[Floor_Rev[i].OutList[v]].MemRein[k].StirDist_B1);
                                            }
                                            else if (param.Definition.Name == "暗梁亇距2直径")
                                            {
                                                param.Set(Floor_Rev[i].WallMember_Rev[Floor_Rev[i].OutList[v]].MemRein[k].StirDia_B2);
                                            }
                                            else if (param.Definition.Name == "暗梁亇距2间距")
                                            {
                                                param.Set(Floor_Rev[i].WallMember_Rev[Floor_Rev[i].OutList[v]].MemRein[k].StirDist_B2);
                                            }
                                            else if (param.Definition.Name == "暗柱箍筋直径")
                                            {
                                                param.Set(Floor_Rev[i].WallMember_Rev[Floor_Rev[i].OutList[v]].MemRein[k].StirDia_H);
                                            }
                                            else if (param.Definition.Name == "暗柱箍筋间距")
                                            {
                                                param.Set(Floor_Rev[i].WallMember_Rev[Floor_Rev[i].OutList[v]].MemRein[k].StirDist_H);
                                            }
                                            else if (param.Definition.Name == "暗柱亇距1直径")
                                            {
                                                param.Set(Floor_Rev[i].WallMember_Rev[Floor_Rev[i].OutList[v]].MemRein[k].StirDia_H1);
                                            }
                                            else if (param.Definition.Name == "暗柱亇距1间距")
                                            {
                                                param.Set(Floor_Rev[i].WallMember_Rev[Floor_Rev[i].OutList[v]].MemRein[k].StirDist_H1);
                                            }
                                            else if (param.Definition.Name == "暗柱亇距2直径")
                                            {
                                                param.Set(Floor_Rev[i].WallMember_Rev[Floor_Rev[i].OutList[v]].MemRein[k].StirDia_H2);
                                            }
                                            else if (param.Definition.Name == "暗柱亇距2间距")
                                            {
                                                param.Set(Floor_Rev[i].WallMember_Rev[Floor_Rev[i].OutList[v]].MemRein[k].StirDist_H2);
                                            }
                                        }
                                    }

                                    // While no wrap has happened, every committed group re-fits
                                    // the view to the first row, using the current member's
                                    // TableHeight.
                                    if (j == 0)
                                    {
                                        // A fixed lower-left corner in internal units, identical
                                        // in both zoom calls. The rectangle is anchored there and
                                        // only the other corner changes.
                                        XYZ leftBottom = new XYZ(-0.98425196850393704, 1.64041994750656166, 0);
                                        // The y value in millimetres is -(TH + 1000) - TH - 600 -
                                        // 1500. For example, TableHeight 3000 gives -9100, which
                                        // is divided by 304.8. x is tableH + 300 = 20300 mm, also
                                        // converted.
                                        XYZ rightTop = new XYZ((tableH + 300) / 304.8, ((Floor_Rev[i].WallMember_Rev[Floor_Rev[i].OutList[v]].TableHeight + (800 + 200)) * (-1) - Floor_Rev[i].WallMember_Rev[Floor_Rev[i].OutList[v]].TableHeight - 600 - 1500) / 304.8, 0);
                                        // Zooming needs theUIView from the search at the top. This
                                        // zoom runs inside the open transaction, before Commit.
                                        theUIView.ZoomAndCenterRectangle(leftBottom, rightTop);
                                        theUIView.ZoomAndCenterRectangle(leftBottom, rightTop);
                                    }

                                    // The cursor advances for every drawn group. Several groups of
                                    // one member therefore take several slots in the row, each as
                                    // wide as that member's table.
                                    curXY.x = curXY.x + Floor_Rev[i].WallMember_Rev[Floor_Rev[i].OutList[v]].TableWidth / 304.8;
                                    // The last member never wraps, because there is no next member
                                    // width to test.
                                    if (v < Floor_Rev[i].OutList.Count - 1)
                                    {
                                        // Wraps when the next member's table would cross the row
                                        // limit. For example, with 6000 mm tables and tableH
                                        // 20000, three tables put x at 18000. Adding 6000 gives
                                        // 24000, which is over the limit, so the row wraps. The
                                        // test uses member v+1 even when the next drawn group
                                        // still belongs to member v.
                                        if (curXY.x + Floor_Rev[i].WallMember_Rev[Floor_Rev[i].OutList[v + 1]].TableWidth / 304.8 > tableH / 304.8)
                                        {
                                            // Returns to the left edge. The row drops by the
                                            // current member's TableHeight plus 1000 mm, so a
                                            // taller table later in the row is not taken into
                                            // account.
                                            curXY.x = 0;
                                            curXY.y = curXY.y - (Floor_Rev[i].WallMember_Rev[Floor_Rev[i].OutList[v]].TableHeight + (800 + 200)) / 304.8;

                                            // Re-fits the view so it reaches down past the new
                                            // row. rightTop.y is the cursor converted back to
                                            // millimetres, minus TableHeight, 600 and 1500, then
                                            // converted again.
                                            XYZ leftBottom = new XYZ(-0.98425196850393704, 1.64041994750656166, 0);
                                            XYZ rightTop = new XYZ((tableH + 300) / 304.8, (curXY.y * 304.8 - Floor_Rev[i].WallMember_Rev[Floor_Rev[i].OutList[v]].TableHeight - 600 - 1500) / 304.8, 0);
                                            theUIView.ZoomAndCenterRectangle(leftBottom, rightTop);
                                            // Increments the wrap count, which turns off the
                                            // first-row zoom at the j == 0 check for every later
                                            // group.
                                            j = j + 1;
                                        }
                                    }
                                    // Commits this group's instances and parameter values
                                    // together. The cursor and the write-backs into MemRein were
                                    // already changed in memory before this point.
                                    trans.Commit();
                                }
                            }
                            // Lets the Windows Forms message loop handle pending messages, such as
                            // progress window repaints, after every group, including hidden ones.
                            Application.DoEvents();
                            // Jumps k to the run's end. The loop's k++ then starts the next group
                            // at m + 1, so merged entries are never drawn twice.
                            k = m;
                        }
                    }
                }
            }
        }
    }
}
