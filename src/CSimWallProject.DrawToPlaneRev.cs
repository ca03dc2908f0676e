/*
 * Places the plan layout of a multi-floor wall scheme into a Revit document as view-specific
 * family instances, one floor at a time. Floors are taken from Floor_Rev by 1-based index up to
 * FloorNum_Rev, and each floor gets three transactions in a row. The first places a point-based
 * family for every wall member, choosing the family symbol from the member's type code, then
 * rotates it and fills its parameters. The second draws each shade member as a line-based
 * instance, and the third draws each common wall the same way. Every created element's id is
 * written back onto its source member, and all model lengths arrive in millimetres and are divided
 * by 304.8 to give Revit's internal feet.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;
// Revit类
using Autodesk.Revit.UI;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.Attributes;
using CommonBase;
using CommonProjectAssembly;
using CommonWallAssembly;

namespace WallDesign
{
    /// <summary>
    /// 方案
    /// </summary>
    public partial class CSimWallProject : ProjectAssembly
    {
        /// <summary>
        /// 绘制Revit族
        /// </summary>
        /// <param name="Doc">Revit中的Doc程序集</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void DrawToPlane_Rev(Autodesk.Revit.DB.Document Doc, WALL001001 wall_001001)
        {
            // Floors are indexed from 1 through FloorNum_Rev inclusive, so Floor_Rev needs at
            // least FloorNum_Rev + 1 entries; a FloorNum_Rev of 0 draws nothing. Each floor's
            // three transactions commit before the next floor starts. An exception on floor 3
            // therefore leaves floors 1 and 2 in the model, and only the transaction still open is
            // rolled back when its using block disposes it.
            for (int i = 1; i <= this.FloorNum_Rev; i++)
            {
                // The same arguments are passed on every floor pass; nothing in this call varies
                // with i.
                MyWinPro.ProSet(100, true, "正在创建CAD布置图…………");

                // Wall members get their own transaction, the first of three per floor, and all
                // three carry the same name. Revit requires an open transaction around
                // NewFamilyInstance and parameter changes, so Start must come before the inner
                // loop and Commit after it.
                using (Transaction tempTrans = new Transaction(Doc, "创建布置图构件"))
                {
                    FailureHandlingOptions options = tempTrans.GetFailureHandlingOptions();
                    // A fresh preprocessor is built for each transaction; how it treats warnings
                    // and errors raised at commit is defined in MyFailuresPreProcessor, not here.
                    MyFailuresPreProcessor failuresProcessor = new MyFailuresPreProcessor();

                    options.SetFailuresPreprocessor(failuresProcessor);
                    // Tells Revit to discard this transaction's failure messages if it ends in a
                    // rollback, rather than keeping them.
                    options.SetClearAfterRollback(true);
                    // Writes the edited options back to the transaction so that they govern its
                    // commit.
                    tempTrans.SetFailureHandlingOptions(options);
                    tempTrans.Start();
                    // Wall members are also 1-based, running from 1 to the current floor's
                    // WallMemberNum_Rev.
                    for (int j = 1; j <= this.Floor_Rev[i].WallMemberNum_Rev; j++)
                    {
                        // fs stays null for any TypeCode outside 1 to 11. Such a member is
                        // skipped: no instance is made and its FamilyInsId_P is left as it was.
                        FamilySymbol fs = null;
                        // Type codes map to slots of FamilySymId_P as follows: 1 and 4 to slot 0,
                        // 2 to 1, 3 and 5 to 2, 6 and 7 to 3, 8 to 7, 10 to 4, 11 to 5 and 9 to 6.
                        // Only codes 9, 10 and 11 look at IfMirror, which switches to the same
                        // slot of FamilySymId_P_Mi; for every other code IfMirror has no effect.
                        if (this.Floor_Rev[i].WallMember_Rev[j].WallMemberType.TypeCode == 1 || this.Floor_Rev[i].WallMember_Rev[j].WallMemberType.TypeCode == 4)
                        {
                            // The as cast yields null when the id does not resolve to a
                            // FamilySymbol, which sends the member to the skip path below instead
                            // of throwing.
                            fs = Doc.GetElement(FamilySymId_P[0]) as FamilySymbol;
                        }
                        else if (this.Floor_Rev[i].WallMember_Rev[j].WallMemberType.TypeCode == 2)
                        {
                            fs = Doc.GetElement(FamilySymId_P[1]) as FamilySymbol;
                        }
                        else if (this.Floor_Rev[i].WallMember_Rev[j].WallMemberType.TypeCode == 3 || this.Floor_Rev[i].WallMember_Rev[j].WallMemberType.TypeCode == 5)
                        {
                            fs = Doc.GetElement(FamilySymId_P[2]) as FamilySymbol;
                        }
                        else if (this.Floor_Rev[i].WallMember_Rev[j].WallMemberType.TypeCode == 6 || this.Floor_Rev[i].WallMember_Rev[j].WallMemberType.TypeCode == 7)
                        {
                            fs = Doc.GetElement(FamilySymId_P[3]) as FamilySymbol;
                        }
                        else if (this.Floor_Rev[i].WallMember_Rev[j].WallMemberType.TypeCode == 8)
                        {
                            // Code 8 takes slot 7, out of sequence, because slots 4, 5 and 6 are
                            // used by the mirror-capable codes 10, 11 and 9.
                            fs = Doc.GetElement(FamilySymId_P[7]) as FamilySymbol;
                        }
                        else if (this.Floor_Rev[i].WallMember_Rev[j].WallMemberType.TypeCode == 9)
                        {
                            // Mirrored variants come from a parallel id array, so FamilySymId_P_Mi
                            // must hold resolvable ids at slots 4, 5 and 6 whenever a mirrored
                            // member of code 9, 10 or 11 appears.
                            if (this.Floor_Rev[i].WallMember_Rev[j].WallMemberType.IfMirror)
                            {
                                fs = Doc.GetElement(FamilySymId_P_Mi[6]) as FamilySymbol;
                            }
                            else
                            {
                                fs = Doc.GetElement(FamilySymId_P[6]) as FamilySymbol;
                            }
                        }
                        else if (this.Floor_Rev[i].WallMember_Rev[j].WallMemberType.TypeCode == 10)
                        {
                            if (this.Floor_Rev[i].WallMember_Rev[j].WallMemberType.IfMirror)
                            {
                                fs = Doc.GetElement(FamilySymId_P_Mi[4]) as FamilySymbol;
                            }
                            else
                            {
                                fs = Doc.GetElement(FamilySymId_P[4]) as FamilySymbol;
                            }
                        }
                        else if (this.Floor_Rev[i].WallMember_Rev[j].WallMemberType.TypeCode == 11)
                        {
                            if (this.Floor_Rev[i].WallMember_Rev[j].WallMemberType.IfMirror)
                            {
                                fs = Doc.GetElement(FamilySymId_P_Mi[5]) as FamilySymbol;
                            }
                            else
                            {
                                fs = Doc.GetElement(FamilySymId_P[5]) as FamilySymbol;
                            }
                        }

                        // Everything below needs a resolved symbol; an unmatched code or an
                        // unresolved id produces no element for this member.
                        if (fs != null)
                        {
                            // Coordinates are converted from millimetres to feet by dividing by
                            // 304.8, so a point at (3048, 1524) becomes (10, 5). Z is fixed at 0
                            // here, while the shade and common wall lines below use the level
                            // elevation.
                            XYZ LocPt = new XYZ(this.Floor_Rev[i].WallMember_Rev[j].WallMemberType.LocPt.x / 304.8, this.Floor_Rev[i].WallMember_Rev[j].WallMemberType.LocPt.y / 304.8, 0);

                            // This overload places the symbol as a view-specific instance in the
                            // floor's view, so the element belongs to that view alone.
                            FamilyInstance famIns = Doc.Create.NewFamilyInstance(LocPt, fs, this.Floor_Rev[i].view_Rev);

                            // Storing the id ties the new Revit element back to the member object
                            // that produced it.
                            this.Floor_Rev[i].WallMember_Rev[j].FamilyInsId_P = famIns.Id;

                            // The instance is turned afterwards through its location point rather
                            // than being created at an angle.
                            LocationPoint locPt = famIns.Location as LocationPoint;
                            // The rotation axis is a vertical line one foot long through the
                            // placement point. Only its position and direction matter, so any
                            // length works as long as the two ends differ.
                            Autodesk.Revit.DB.Line line = Autodesk.Revit.DB.Line.CreateBound(LocPt, new XYZ(LocPt.X, LocPt.Y, LocPt.Z + 1));
                            // TheAng is in degrees and is turned into radians: 90 gives π/2 and
                            // 180 gives π. About an upward axis, a positive angle turns the
                            // instance counterclockwise in plan.
                            locPt.Rotate(line, Math.PI * this.Floor_Rev[i].WallMember_Rev[j].WallMemberType.TheAng / 180);
                            // boo_Num3 chooses between two parameter sets. When it is true, the
                            // connection flags and the IFZU1/IFZU2 values are copied from the
                            // member type. When it is false, the connection flags are forced to 0,
                            // IFZU1 and IFZU2 keep the family's values, the step distances are
                            // reset and 比例 is written from int_Num9.
                            if (wall_001001.boo_Num3)
                            {
                                // Every parameter of the instance is visited and compared by
                                // exact, case-sensitive name. A parameter the family lacks is
                                // simply never matched, and if two parameters share a name, both
                                // receive the value.
                                foreach (Parameter para in famIns.Parameters)
                                {
                                    if (para.Definition.Name == "编号")
                                    {
                                        // Set picks its overload from the argument type, so
                                        // MemberName goes in through the string overload.
                                        para.Set(this.Floor_Rev[i].WallMember_Rev[j].MemberName);
                                    }

                                    if (para.Definition.Name == "B")
                                    {
                                        // Every dimension from B to B4 and H to H5 is divided by
                                        // 304.8 to turn millimetres into feet; a width of 600
                                        // becomes about 1.9685.
                                        para.Set(this.Floor_Rev[i].WallMember_Rev[j].WallMemberType.B / 304.8);
                                    }
                                    if (para.Definition.Name == "B1")
                                    {
                                        para.Set(this.Floor_Rev[i].WallMember_Rev[j].WallMemberType.B1 / 304.8);
                                    }
                                    if (para.Definition.Name == "B2")
                                    {
                                        para.Set(this.Floor_Rev[i].WallMember_Rev[j].WallMemberType.B2 / 304.8);
                                    }
                                    if (para.Definition.Name == "B3")
                                    {
                                        para.Set(this.Floor_Rev[i].WallMember_Rev[j].WallMemberType.B3 / 304.8);
                                    }
                                    if (para.Definition.Name == "B4")
                                    {
                                        para.Set(this.Floor_Rev[i].WallMember_Rev[j].WallMemberType.B4 / 304.8);
                                    }
                                    if (para.Definition.Name == "H")
                                    {
                                        para.Set(this.Floor_Rev[i].WallMember_Rev[j].WallMemberType.H / 304.8);
                                    }
                                    if (para.Definition.Name == "H1")
                                    {
                                        para.Set(this.Floor_Rev[i].WallMember_Rev[j].WallMemberType.H1 / 304.8);
                                    }
                                    if (para.Definition.Name == "H2")
                                    {
                                        para.Set(this.Floor_Rev[i].WallMember_Rev[j].WallMemberType.H2 / 304.8);
                                    }
                                    if (para.Definition.Name == "H3")
                                    {
                                        para.Set(this.Floor_Rev[i].WallMember_Rev[j].WallMemberType.H3 / 304.8);
                                    }
                                    if (para.Definition.Name == "H4")
                                    {
                                        para.Set(this.Floor_Rev[i].WallMember_Rev[j].WallMemberType.H4 / 304.8);
                                    }
                                    if (para.Definition.Name == "H5")
                                    {
                                        para.Set(this.Floor_Rev[i].WallMember_Rev[j].WallMemberType.H5 / 304.8);
                                    }
                                    if (para.Definition.Name == "左连")
                                    {
                                        // The ifLink values are passed through without unit
                                        // conversion, and the Set overload used follows their
                                        // declared type.
                                        para.Set(this.Floor_Rev[i].WallMember_Rev[j].WallMemberType.ifLink_L);
                                    }
                                    if (para.Definition.Name == "右连")
                                    {
                                        para.Set(this.Floor_Rev[i].WallMember_Rev[j].WallMemberType.ifLink_R);
                                    }
                                    if (para.Definition.Name == "上连")
                                    {
                                        para.Set(this.Floor_Rev[i].WallMember_Rev[j].WallMemberType.ifLink_U);
                                    }
                                    if (para.Definition.Name == "下连")
                                    {
                                        para.Set(this.Floor_Rev[i].WallMember_Rev[j].WallMemberType.ifLink_D);
                                    }
                                    if (para.Definition.Name == "中连上")
                                    {
                                        para.Set(this.Floor_Rev[i].WallMember_Rev[j].WallMemberType.ifLink_MU);
                                    }
                                    if (para.Definition.Name == "中连下")
                                    {
                                        para.Set(this.Floor_Rev[i].WallMember_Rev[j].WallMemberType.ifLink_MD);
                                    }
                                    if (para.Definition.Name == "右连下")
                                    {
                                        para.Set(this.Floor_Rev[i].WallMember_Rev[j].WallMemberType.ifLink_RD);
                                    }
                                    if (para.Definition.Name == "IFZU1")
                                    {
                                        // IFZU1 and IFZU2 are written only in this branch.
                                        para.Set(this.Floor_Rev[i].WallMember_Rev[j].WallMemberType.IfZu1);
                                    }
                                    if (para.Definition.Name == "IFZU2")
                                    {
                                        para.Set(this.Floor_Rev[i].WallMember_Rev[j].WallMemberType.IfZu2);
                                    }
                                }
                            }
                            else
                            {

                                // Name matching works as in the branch above, and the member name
                                // and dimensions are written the same way, so the two branches
                                // differ only from the connection flags onward.
                                foreach (Parameter para in famIns.Parameters)
                                {
                                    if (para.Definition.Name == "编号")
                                    {
                                        para.Set(this.Floor_Rev[i].WallMember_Rev[j].MemberName);
                                    }

                                    if (para.Definition.Name == "B")
                                    {
                                        para.Set(this.Floor_Rev[i].WallMember_Rev[j].WallMemberType.B / 304.8);
                                    }
                                    if (para.Definition.Name == "B1")
                                    {
                                        para.Set(this.Floor_Rev[i].WallMember_Rev[j].WallMemberType.B1 / 304.8);
                                    }
                                    if (para.Definition.Name == "B2")
                                    {
                                        para.Set(this.Floor_Rev[i].WallMember_Rev[j].WallMemberType.B2 / 304.8);
                                    }
                                    if (para.Definition.Name == "B3")
                                    {
                                        para.Set(this.Floor_Rev[i].WallMember_Rev[j].WallMemberType.B3 / 304.8);
                                    }
                                    if (para.Definition.Name == "B4")
                                    {
                                        para.Set(this.Floor_Rev[i].WallMember_Rev[j].WallMemberType.B4 / 304.8);
                                    }
                                    if (para.Definition.Name == "H")
                                    {
                                        para.Set(this.Floor_Rev[i].WallMember_Rev[j].WallMemberType.H / 304.8);
                                    }
                                    if (para.Definition.Name == "H1")
                                    {
                                        para.Set(this.Floor_Rev[i].WallMember_Rev[j].WallMemberType.H1 / 304.8);
                                    }
                                    if (para.Definition.Name == "H2")
                                    {
                                        para.Set(this.Floor_Rev[i].WallMember_Rev[j].WallMemberType.H2 / 304.8);
                                    }
                                    if (para.Definition.Name == "H3")
                                    {
                                        para.Set(this.Floor_Rev[i].WallMember_Rev[j].WallMemberType.H3 / 304.8);
                                    }
                                    if (para.Definition.Name == "H4")
                                    {
                                        para.Set(this.Floor_Rev[i].WallMember_Rev[j].WallMemberType.H4 / 304.8);
                                    }
                                    if (para.Definition.Name == "H5")
                                    {
                                        para.Set(this.Floor_Rev[i].WallMember_Rev[j].WallMemberType.H5 / 304.8);
                                    }
                                    if (para.Definition.Name == "左连")
                                    {
                                        // Integer 0 selects the int overload of Set, unlike the
                                        // double 0d used for the step distances below.
                                        para.Set(0);
                                    }
                                    if (para.Definition.Name == "右连")
                                    {
                                        para.Set(0);
                                    }
                                    if (para.Definition.Name == "上连")
                                    {
                                        para.Set(0);
                                    }
                                    if (para.Definition.Name == "下连")
                                    {
                                        para.Set(0);
                                    }
                                    if (para.Definition.Name == "中连上")
                                    {
                                        para.Set(0);
                                    }
                                    if (para.Definition.Name == "中连下")
                                    {
                                        para.Set(0);
                                    }
                                    if (para.Definition.Name == "右连下")
                                    {
                                        para.Set(0);
                                    }
                                    // Step distances 每步距离 to 每步距离34 are set to 0. The 0 is
                                    // written as a double so it applies to the family's length
                                    // parameters.
                                    if (para.Definition.Name == "每步距离")
                                    {
                                        para.Set(0d);
                                    }
                                    if (para.Definition.Name == "每步距离1")
                                    {
                                        para.Set(0d);
                                    }
                                    if (para.Definition.Name == "每步距离2")
                                    {
                                        para.Set(0d);
                                    }
                                    if (para.Definition.Name == "每步距离3")
                                    {
                                        para.Set(0d);
                                    }
                                    if (para.Definition.Name == "每步距离4")
                                    {
                                        para.Set(0d);
                                    }
                                    if (para.Definition.Name == "每步距离5")
                                    {
                                        para.Set(0d);
                                    }
                                    if (para.Definition.Name == "每步距离6")
                                    {
                                        para.Set(0d);
                                    }
                                    if (para.Definition.Name == "每步距离7")
                                    {
                                        para.Set(0d);
                                    }
                                    if (para.Definition.Name == "每步距离8")
                                    {
                                        para.Set(0d);
                                    }
                                    if (para.Definition.Name == "每步距离9")
                                    {
                                        para.Set(0d);
                                    }
                                    if (para.Definition.Name == "每步距离10")
                                    {
                                        para.Set(0d);
                                    }
                                    if (para.Definition.Name == "每步距离11")
                                    {
                                        para.Set(0d);
                                    }
                                    if (para.Definition.Name == "每步距离12")
                                    {
                                        para.Set(0d);
                                    }
                                    if (para.Definition.Name == "每步距离13")
                                    {
                                        para.Set(0d);
                                    }
                                    if (para.Definition.Name == "每步距离14")
                                    {
                                        para.Set(0d);
                                    }
                                    if (para.Definition.Name == "每步距离15")
                                    {
                                        para.Set(0d);
                                    }
                                    if (para.Definition.Name == "每步距离16")
                                    {
                                        para.Set(0d);
                                    }
                                    if (para.Definition.Name == "每步距离17")
                                    {
                                        para.Set(0d);
                                    }
                                    if (para.Definition.Name == "每步距离18")
                                    {
                                        para.Set(0d);
                                    }
                                    if (para.Definition.Name == "每步距离19")
                                    {
                                        para.Set(0d);
                                    }
                                    if (para.Definition.Name == "每步距离20")
                                    {
                                        para.Set(0d);
                                    }
                                    if (para.Definition.Name == "每步距离21")
                                    {
                                        para.Set(0d);
                                    }
                                    if (para.Definition.Name == "每步距离22")
                                    {
                                        para.Set(0d);
                                    }
                                    if (para.Definition.Name == "每步距离23")
                                    {
                                        para.Set(0d);
                                    }
                                    if (para.Definition.Name == "每步距离24")
                                    {
                                        para.Set(0d);
                                    }
                                    if (para.Definition.Name == "每步距离25")
                                    {
                                        para.Set(0d);
                                    }
                                    if (para.Definition.Name == "每步距离26")
                                    {
                                        para.Set(0d);
                                    }
                                    if (para.Definition.Name == "每步距离27")
                                    {
                                        para.Set(0d);
                                    }
                                    if (para.Definition.Name == "每步距离28")
                                    {
                                        para.Set(0d);
                                    }
                                    if (para.Definition.Name == "每步距离29")
                                    {
                                        para.Set(0d);
                                    }
                                    if (para.Definition.Name == "每步距离30")
                                    {
                                        para.Set(0d);
                                    }
                                    if (para.Definition.Name == "每步距离31")
                                    {
                                        para.Set(0d);
                                    }
                                    if (para.Definition.Name == "每步距离32")
                                    {
                                        para.Set(0d);
                                    }
                                    if (para.Definition.Name == "每步距离33")
                                    {
                                        para.Set(0d);
                                    }
                                    if (para.Definition.Name == "每步距离34")
                                    {
                                        para.Set(0d);
                                    }
                                    // Steps 每步距离35 through 每步距离48 are each set to 200 mm, which is
                                    // 200 / 304.8 ≈ 0.6562 feet in internal units. Together with
                                    // the zeros above, steps 0 to 34 collapse to nothing and the
                                    // last fourteen keep a fixed spacing.
                                    if (para.Definition.Name == "每步距离35")
                                    {
                                        para.Set(200d / 304.8d);
                                    }
                                    if (para.Definition.Name == "每步距离36")
                                    {
                                        para.Set(200d / 304.8d);
                                    }
                                    if (para.Definition.Name == "每步距离37")
                                    {
                                        para.Set(200d / 304.8d);
                                    }
                                    if (para.Definition.Name == "每步距离38")
                                    {
                                        para.Set(200d / 304.8d);
                                    }
                                    if (para.Definition.Name == "每步距离39")
                                    {
                                        para.Set(200d / 304.8d);
                                    }
                                    if (para.Definition.Name == "每步距离40")
                                    {
                                        para.Set(200d / 304.8d);
                                    }
                                    if (para.Definition.Name == "每步距离41")
                                    {
                                        para.Set(200d / 304.8d);
                                    }
                                    if (para.Definition.Name == "每步距离42")
                                    {
                                        para.Set(200d / 304.8d);
                                    }
                                    if (para.Definition.Name == "每步距离43")
                                    {
                                        para.Set(200d / 304.8d);
                                    }
                                    if (para.Definition.Name == "每步距离44")
                                    {
                                        para.Set(200d / 304.8d);
                                    }
                                    if (para.Definition.Name == "每步距离45")
                                    {
                                        para.Set(200d / 304.8d);
                                    }
                                    if (para.Definition.Name == "每步距离46")
                                    {
                                        para.Set(200d / 304.8d);
                                    }
                                    if (para.Definition.Name == "每步距离47")
                                    {
                                        para.Set(200d / 304.8d);
                                    }
                                    if (para.Definition.Name == "每步距离48")
                                    {
                                        para.Set(200d / 304.8d);
                                    }
                                    if (para.Definition.Name == "比例")
                                    {
                                        // The 100d makes this a floating-point division, so an
                                        // int_Num9 of 8 gives 12.5 rather than 12, and an int_Num9
                                        // of 0 gives infinity instead of an exception.
                                        para.Set(100d / wall_001001.int_Num9);
                                    }
                                }
                            }
                        }
                    }

                    // Committing here runs the failure preprocessor over anything raised while the
                    // wall members were created, before any shade is drawn.
                    tempTrans.Commit();
                }

                // Shade members get a separate transaction, so a failed shade commit does not undo
                // the wall members already committed for this floor.
                using (Transaction tempTrans = new Transaction(Doc, "创建布置图构件"))
                {
                    FailureHandlingOptions options = tempTrans.GetFailureHandlingOptions();
                    MyFailuresPreProcessor failuresProcessor = new MyFailuresPreProcessor();

                    options.SetFailuresPreprocessor(failuresProcessor);
                    options.SetClearAfterRollback(true);
                    tempTrans.SetFailureHandlingOptions(options);
                    tempTrans.Start();
                    // Shade members are 1-based, running from 1 through ShadeMemberNum_Rev.
                    for (int k = 1; k <= this.Floor_Rev[i].ShadeMemberNum_Rev; k++)
                    {
                        // The same symbol id is looked up on every pass, and the result goes
                        // straight to NewFamilyInstance, so FamilySymId_SHADE must resolve to a
                        // FamilySymbol.
                        FamilySymbol shade_FS = Doc.GetElement(FamilySymId_SHADE) as FamilySymbol;
                        // Both ends sit at the elevation of the view's generating level, so the
                        // line is horizontal in that level's plane, and the coordinates are
                        // millimetres divided by 304.8. A shade from (0, 0) to (6096, 0) gives a
                        // 20-foot line along X. Equal start and end points make a line too short
                        // for CreateBound, which then throws.
                        Autodesk.Revit.DB.Line shadeline = Autodesk.Revit.DB.Line.CreateBound(
                            new XYZ(this.Floor_Rev[i].ShadeMember_Rev[k].Stx / 304.8, this.Floor_Rev[i].ShadeMember_Rev[k].Sty / 304.8, this.Floor_Rev[i].view_Rev.GenLevel.Elevation),
                            new XYZ(this.Floor_Rev[i].ShadeMember_Rev[k].Endx / 304.8, this.Floor_Rev[i].ShadeMember_Rev[k].Endy / 304.8, this.Floor_Rev[i].view_Rev.GenLevel.Elevation));
                        // The line overload places a line-based instance in the floor view, and
                        // its length follows the line.
                        FamilyInstance shade_DX = Doc.Create.NewFamilyInstance(shadeline, shade_FS, this.Floor_Rev[i].view_Rev);
                        this.Floor_Rev[i].ShadeMember_Rev[k].FamilyInsId_P = shade_DX.Id;

                        // First throws if the instance has no parameter with this name, so the
                        // shade family must define it. Width is converted from millimetres to
                        // feet.
                        shade_DX.GetParameters("上层柱墙宽度").First().Set(this.Floor_Rev[i].ShadeMember_Rev[k].Width / 304.8);
                    }
                    tempTrans.Commit();
                }
                // This is the floor's third transaction, for common walls, and it is set up the
                // same way as the shade transaction.
                using (Transaction tempTrans = new Transaction(Doc, "创建布置图构件"))
                {
                    FailureHandlingOptions options = tempTrans.GetFailureHandlingOptions();
                    MyFailuresPreProcessor failuresProcessor = new MyFailuresPreProcessor();

                    options.SetFailuresPreprocessor(failuresProcessor);
                    options.SetClearAfterRollback(true);
                    tempTrans.SetFailureHandlingOptions(options);
                    // Start again comes before the loop, because every NewFamilyInstance call
                    // needs an open transaction.
                    tempTrans.Start();

                    // Common walls are 1-based, running from 1 through CommonWallNum_Rev.
                    for (int k = 1; k <= this.Floor_Rev[i].CommonWallNum_Rev; k++)
                    {
                        FamilySymbol commonwall_FS = Doc.GetElement(FamilySymId_COMWALL) as FamilySymbol;
                        // The endpoints are built exactly as for shades: millimetres divided by
                        // 304.8, with Z at the view level's elevation.
                        Autodesk.Revit.DB.Line line = Autodesk.Revit.DB.Line.CreateBound(
                            new XYZ(this.Floor_Rev[i].CommonWall_Rev[k].Stx / 304.8, this.Floor_Rev[i].CommonWall_Rev[k].Sty / 304.8, this.Floor_Rev[i].view_Rev.GenLevel.Elevation),
                            new XYZ(this.Floor_Rev[i].CommonWall_Rev[k].Endx / 304.8, this.Floor_Rev[i].CommonWall_Rev[k].Endy / 304.8, this.Floor_Rev[i].view_Rev.GenLevel.Elevation));
                        FamilyInstance commonwall_DX = Doc.Create.NewFamilyInstance(line, commonwall_FS, this.Floor_Rev[i].view_Rev);
                        this.Floor_Rev[i].CommonWall_Rev[k].FamilyInsId_P = commonwall_DX.Id;

                        // 名称 and 上层柱墙宽度 are both fetched with First, so the common wall family
                        // must carry both names. WallName goes through the string overload of Set.
                        commonwall_DX.GetParameters("名称").First().Set(this.Floor_Rev[i].CommonWall_Rev[k].WallName);
                        commonwall_DX.GetParameters("上层柱墙宽度").First().Set(this.Floor_Rev[i].CommonWall_Rev[k].Width / 304.8);
                    }
                    // Commits the common walls, after which all three kinds of element for this
                    // floor are in the model.
                    tempTrans.Commit();
                }
                // Lets the Windows Forms message queue run once per floor, so the window can
                // repaint and respond while the long loop continues.
                System.Windows.Forms.Application.DoEvents();
            }

        }
    }
}
