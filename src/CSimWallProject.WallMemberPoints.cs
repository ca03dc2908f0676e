/*
 * Places the points of one DB item and two DF items (Pt_DB, Pt_DF1, Pt_DF2) inside a table of size
 * TableWidth by TableHeight, for every wall member on every floor. One method walks floors and
 * their members and chooses a branch by comparing the member type's TypeName with strings from
 * StringTable.StringLookup. Inside a branch it first enlarges TableWidth and/or TableHeight when
 * the DB and DF sizes from the member type exceed them. It then splits the remaining space into
 * gaps and builds each point from a gap, fixed offsets and fractions of the type's H and B values.
 * The table size is written back on the member before the gap arithmetic reads it, so the
 * enlargement must come first.
 */
using System;
using System.Linq;
using System.Runtime.CompilerServices;
using CommonBase;
using CommonDataInterface;
using CommonMethod;
using CommonPackRevitObj;
using CommonPlaneAssembly;
using CommonProjectAssembly;
using CommonVersionConflict;

namespace WallDesign
{
    /// <summary>
    /// 模拟墙项目
    /// </summary>
    public partial class CSimWallProject : CommonProjectAssembly.ProjectAssembly
    {
        /// <summary>
        /// Writes its results back into each member's TableWidth, TableHeight and points, and
        /// returns nothing. NoInlining stops the JIT from inlining this method into its callers.
        /// Each member is handled on its own, and no value carries over from one member to the
        /// next.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void GetWallMemberPt_Rev()
        {
            // Both loops start at 1 and include the count, so Floor_Rev and WallMember_Rev must
            // have an element at every index from 1 to the count; slot 0 is never read, and a
            // count of zero skips the body.
            for (int i = 1; i <= this.FloorNum_Rev; i++)
            {
                for (int j = 1; j <= this.Floor_Rev[i].WallMemberNum_Rev; j++)
                {
                    // The TypeName checks form one else-if chain, so at most one layout runs per
                    // member. A TypeName that matches none of the looked-up strings leaves that
                    // member's table size and points unchanged. String == compares ordinally and
                    // is case-sensitive.
                    if (this.Floor_Rev[i].WallMember_Rev[j].WallMemberType.TypeName == StringTable.StringLookup.SWmYZkA9lr(2286))
                    {
                        // The four sizes are read from the member type for each member, before any
                        // branch changes the table size, and every later step in this branch uses
                        // these values.
                        int memberWidth_DB = this.Floor_Rev[i].WallMember_Rev[j].WallMemberType.GetMemberWidth_DB();
                        int memberHeight_DB = this.Floor_Rev[i].WallMember_Rev[j].WallMemberType.GetMemberHeight_DB();
                        int memberWidth_DF = this.Floor_Rev[i].WallMember_Rev[j].WallMemberType.GetMemberWidth_DF();
                        int memberHeight_DF = this.Floor_Rev[i].WallMember_Rev[j].WallMemberType.GetMemberHeight_DF();
                        // Three layouts are tried in order: DB and DF stacked in y when their
                        // heights fit together, side by side in x when their widths fit together,
                        // and otherwise a layout built from fixed offsets. Example: TableHeight
                        // 1000, DB height 500 and DF height 400 give 900 ≤ 1000, so the stacked
                        // layout is used.
                        if (memberHeight_DB + memberHeight_DF <= this.Floor_Rev[i].WallMember_Rev[j].TableHeight)
                        {
                            // Here the width must hold the wider of DB and two DF items placed
                            // side by side. Example: DF width 300, DB width 500 and TableWidth 500
                            // give Math.Max(600, 500) = 600 > 500, so the width is enlarged.
                            // Height is not enlarged, because the branch condition already
                            // guarantees that it fits.
                            if (Math.Max(memberWidth_DF * 2, memberWidth_DB) > this.Floor_Rev[i].WallMember_Rev[j].TableWidth)
                            {
                                // The new width is whatever MathCal.GetModule returns for the
                                // required size, with 100 as the second argument. Every
                                // enlargement in this method uses this same call.
                                this.Floor_Rev[i].WallMember_Rev[j].TableWidth = MathCal.GetModule(Math.Max(memberWidth_DF * 2, memberWidth_DB), 100);
                            }
                            // num1 is half the horizontal slack, which centres DB. Example:
                            // TableWidth 1200 and DB width 500 give num1 = 350, so Pt_DB.x = 350 +
                            // 270 + H1/2. Dividing by 2.0d keeps the fraction, so an odd slack
                            // yields .5.
                            double num1 = (this.Floor_Rev[i].WallMember_Rev[j].TableWidth - memberWidth_DB) / 2.0d;
                            this.Floor_Rev[i].WallMember_Rev[j].Pt_DB.x = num1 + 270.0d + this.Floor_Rev[i].WallMember_Rev[j].WallMemberType.H1 / 2;

                            // num2 splits the width left after two DF widths into three equal
                            // gaps: before DF1, between the two, and after DF2. Example:
                            // TableWidth 1200 and DF width 300 give num2 = 200, so Pt_DF1.x = 200
                            // + H1/4 and Pt_DF2.x = 200 + 300 + 200 + H1/4 = 700 + H1/4.
                            double num2 = (this.Floor_Rev[i].WallMember_Rev[j].TableWidth - memberWidth_DF * 2) / 3.0d;
                            this.Floor_Rev[i].WallMember_Rev[j].Pt_DF1.x = num2 + this.Floor_Rev[i].WallMember_Rev[j].WallMemberType.H1 / 4;
                            this.Floor_Rev[i].WallMember_Rev[j].Pt_DF2.x = num2 + memberWidth_DF + num2 + this.Floor_Rev[i].WallMember_Rev[j].WallMemberType.H1 / 4;
                            // num3 splits the vertical slack after the DB and DF heights into
                            // three gaps. Both DF points sit on the first gap, and DB comes after
                            // one DF height and a second gap. Example: TableHeight 1000, DB 500
                            // and DF 200 give num3 = 100, DF y = 250 + B1/4 and DB y = 100 + 200 +
                            // 100 + 200 + B1/2 = 600 + B1/2. The branch condition keeps num3 from
                            // going below zero.
                            double num3 = (this.Floor_Rev[i].WallMember_Rev[j].TableHeight - memberHeight_DB - memberHeight_DF) / 3.0d;
                            // "+ +150" is a unary plus, so this only adds 150. Both DF items share
                            // one y.
                            this.Floor_Rev[i].WallMember_Rev[j].Pt_DF1.y = num3 + this.Floor_Rev[i].WallMember_Rev[j].WallMemberType.B1 / 4 + +150;
                            this.Floor_Rev[i].WallMember_Rev[j].Pt_DF2.y = num3 + this.Floor_Rev[i].WallMember_Rev[j].WallMemberType.B1 / 4 + +150;
                            this.Floor_Rev[i].WallMember_Rev[j].Pt_DB.y = num3 + memberHeight_DF + num3 + 200 + this.Floor_Rev[i].WallMember_Rev[j].WallMemberType.B1 / 2;
                        }
                        else if (memberWidth_DB + memberWidth_DF <= this.Floor_Rev[i].WallMember_Rev[j].TableWidth)
                        {
                            // Reached only when DB and DF heights do not fit together but their
                            // widths do. The height must now hold the taller of DB and two DF
                            // items stacked in y. Width is left alone, because the branch
                            // condition guarantees it fits.
                            if (Math.Max(memberHeight_DF * 2, memberHeight_DB) > this.Floor_Rev[i].WallMember_Rev[j].TableHeight)
                            {
                                this.Floor_Rev[i].WallMember_Rev[j].TableHeight = MathCal.GetModule(Math.Max(memberHeight_DF * 2, memberHeight_DB), 100);
                            }
                            // num1 centres DB vertically. Example: TableHeight 1000 and DB height
                            // 600 give num1 = 200, so Pt_DB.y = 400 + B1/2.
                            double num1 = (this.Floor_Rev[i].WallMember_Rev[j].TableHeight - memberHeight_DB) / 2.0d;
                            this.Floor_Rev[i].WallMember_Rev[j].Pt_DB.y = num1 + 200 + this.Floor_Rev[i].WallMember_Rev[j].WallMemberType.B1 / 2;

                            // This is the three-gap split of the first layout, turned to y.
                            // Example: TableHeight 1000 and DF height 300 give num2 ≈ 133.33, so
                            // Pt_DF1.y ≈ 283.33 + B1/4 and Pt_DF2.y ≈ 716.67 + B1/4.
                            double num2 = (this.Floor_Rev[i].WallMember_Rev[j].TableHeight - memberHeight_DF * 2.0d) / 3.0d;
                            this.Floor_Rev[i].WallMember_Rev[j].Pt_DF1.y = num2 + this.Floor_Rev[i].WallMember_Rev[j].WallMemberType.B1 / 4 + +150;
                            this.Floor_Rev[i].WallMember_Rev[j].Pt_DF2.y = num2 + memberHeight_DF + num2 + this.Floor_Rev[i].WallMember_Rev[j].WallMemberType.B1 / 4 + +150;

                            // num3 spreads the horizontal slack after the DB and DF widths over
                            // three gaps. Both DF x values come after the first gap, the DB width
                            // and a second gap, so DF1 and DF2 share one x and differ only in y.
                            // Example: TableWidth 1200, DB 500 and DF 400 give num3 = 100 and DF x
                            // = 700 + H1/4.
                            double num3 = (this.Floor_Rev[i].WallMember_Rev[j].TableWidth - memberWidth_DB - memberWidth_DF) / 3.0d;
                            this.Floor_Rev[i].WallMember_Rev[j].Pt_DF1.x = num3 + memberWidth_DB + num3 + (this.Floor_Rev[i].WallMember_Rev[j].WallMemberType.H1 / 4);
                            this.Floor_Rev[i].WallMember_Rev[j].Pt_DF2.x = num3 + memberWidth_DB + num3 + (this.Floor_Rev[i].WallMember_Rev[j].WallMemberType.H1 / 4);
                            // Pt_DB.x starts from the first gap num3 plus 270. With num3 = 100 it
                            // is 370 + H1/2.
                            this.Floor_Rev[i].WallMember_Rev[j].Pt_DB.x = num3 + 270 + this.Floor_Rev[i].WallMember_Rev[j].WallMemberType.H1 / 2;
                        }
                        else
                        {
                            // Used when neither the heights nor the widths fit together. Only the
                            // DB size decides the table size here, and each dimension grows on its
                            // own when DB alone exceeds it. The DF sizes are not used for the
                            // table or for any point in this layout.
                            if (memberHeight_DB > this.Floor_Rev[i].WallMember_Rev[j].TableHeight)
                            {
                                this.Floor_Rev[i].WallMember_Rev[j].TableHeight = MathCal.GetModule(memberHeight_DB, 100);
                            }

                            if (memberWidth_DB > this.Floor_Rev[i].WallMember_Rev[j].TableWidth)
                            {
                                this.Floor_Rev[i].WallMember_Rev[j].TableWidth = MathCal.GetModule(memberWidth_DB, 100);
                            }

                            // num1 and num2 are int, so the halving truncates. TableWidth 1001 and
                            // DB width 400 give num1 = 300, not 300.5, unlike the double
                            // arithmetic in the other layouts.
                            int num1 = (this.Floor_Rev[i].WallMember_Rev[j].TableWidth - memberWidth_DB) / 2;
                            this.Floor_Rev[i].WallMember_Rev[j].Pt_DB.x = (num1 + 270) + this.Floor_Rev[i].WallMember_Rev[j].WallMemberType.H1 / 2;
                            // The DF x values are chained from DB's base num1 + 270 by fixed
                            // offsets, not by slack. DF1 adds H1 + 150 + H1/4, and DF2 adds a
                            // further H1/2 + 40 + 150. Example with num1 = 300 and H1 = 200:
                            // Pt_DB.x = 670, Pt_DF1.x = 970 and Pt_DF2.x = 1260.
                            this.Floor_Rev[i].WallMember_Rev[j].Pt_DF1.x = (num1 + 270) + this.Floor_Rev[i].WallMember_Rev[j].WallMemberType.H1 + 150 + this.Floor_Rev[i].WallMember_Rev[j].WallMemberType.H1 / 4;
                            this.Floor_Rev[i].WallMember_Rev[j].Pt_DF2.x = (num1 + 270) + this.Floor_Rev[i].WallMember_Rev[j].WallMemberType.H1 + 150 + this.Floor_Rev[i].WallMember_Rev[j].WallMemberType.H1 / 2 + 40 + 150 + this.Floor_Rev[i].WallMember_Rev[j].WallMemberType.H1 / 4;


                            int num2 = (this.Floor_Rev[i].WallMember_Rev[j].TableHeight - memberHeight_DB) / 2;
                            // The y values are chained the same way from num2 + 200. DF1 adds B1 +
                            // 50 + 150 + B1/4, and DF2 adds a further B1/2 + 40 + 50 + 150.
                            // Example with num2 = 100 and B1 = 400: Pt_DB.y = 500, Pt_DF1.y = 1000
                            // and Pt_DF2.y = 1440.
                            this.Floor_Rev[i].WallMember_Rev[j].Pt_DB.y = (num2 + 200) + this.Floor_Rev[i].WallMember_Rev[j].WallMemberType.B1 / 2;
                            this.Floor_Rev[i].WallMember_Rev[j].Pt_DF1.y = (num2 + 200) + this.Floor_Rev[i].WallMember_Rev[j].WallMemberType.B1 + 50 + 150 + this.Floor_Rev[i].WallMember_Rev[j].WallMemberType.B1 / 4;
                            this.Floor_Rev[i].WallMember_Rev[j].Pt_DF2.y = (num2 + 200) + this.Floor_Rev[i].WallMember_Rev[j].WallMemberType.B1 + 50 + 150 + this.Floor_Rev[i].WallMember_Rev[j].WallMemberType.B1 / 2 + 40 + 50 + 150 + this.Floor_Rev[i].WallMember_Rev[j].WallMemberType.B1 / 4;
                        }

                    }
                    else if(this.Floor_Rev[i].WallMember_Rev[j].WallMemberType.TypeName == StringTable.StringLookup.SWmYZkA9lr(2414))
                    {
                        // This type has two layouts, which add H2 to the x offsets and honour
                        // ifLink_L. There is no fixed-offset layout like the previous type's.
                        int memberWidth_DB = this.Floor_Rev[i].WallMember_Rev[j].WallMemberType.GetMemberWidth_DB();
                        int memberHeight_DB = this.Floor_Rev[i].WallMember_Rev[j].WallMemberType.GetMemberHeight_DB();
                        int memberWidth_DF = this.Floor_Rev[i].WallMember_Rev[j].WallMemberType.GetMemberWidth_DF();
                        int memberHeight_DF = this.Floor_Rev[i].WallMember_Rev[j].WallMemberType.GetMemberHeight_DF();
                        // The stacked layout is chosen when the heights fit, or when the height
                        // slack is at least the width slack. Example: TableHeight 800 with heights
                        // 900 (slack -100) and TableWidth 1000 with widths 1200 (slack -200):
                        // since -100 ≥ -200, this branch runs although the heights do not fit.
                        // With widths 700 (slack 300) control goes to the else branch.
                        if (memberHeight_DB + memberHeight_DF <= this.Floor_Rev[i].WallMember_Rev[j].TableHeight || this.Floor_Rev[i].WallMember_Rev[j].TableHeight - (memberHeight_DB + memberHeight_DF) >= (this.Floor_Rev[i].WallMember_Rev[j].TableWidth - (memberWidth_DB + memberWidth_DF)))
                        {
                            if (Math.Max(memberWidth_DF * 2, memberWidth_DB) > this.Floor_Rev[i].WallMember_Rev[j].TableWidth)
                            {
                                this.Floor_Rev[i].WallMember_Rev[j].TableWidth = MathCal.GetModule(Math.Max(memberWidth_DF * 2, memberWidth_DB), 100);
                            }
                            // The second clause can admit a table that is too short, so height is
                            // enlarged here as well. Without this step, num3 below could be
                            // negative.
                            if (memberHeight_DB + memberHeight_DF > this.Floor_Rev[i].WallMember_Rev[j].TableHeight)
                            {
                                this.Floor_Rev[i].WallMember_Rev[j].TableHeight = MathCal.GetModule(memberHeight_DB + memberHeight_DF, 100);
                            }



                            double num1 = (this.Floor_Rev[i].WallMember_Rev[j].TableWidth - memberWidth_DB) / 2.0d;
                            // When ifLink_L is 1, DB moves right by an extra 150; any other value
                            // leaves it out. Example: num1 = 350, H1 = 200 and H2 = 300 give 350 +
                            // 270 + 150 + 200 + 150 = 1120, or 970 without the link.
                            if (this.Floor_Rev[i].WallMember_Rev[j].WallMemberType.ifLink_L == 1)
                            {
                                this.Floor_Rev[i].WallMember_Rev[j].Pt_DB.x = num1 + 270.0d + 150.0d + this.Floor_Rev[i].WallMember_Rev[j].WallMemberType.H1 + this.Floor_Rev[i].WallMember_Rev[j].WallMemberType.H2 / 2;
                            }
                            else
                            {
                                this.Floor_Rev[i].WallMember_Rev[j].Pt_DB.x = num1 + 270.0d + this.Floor_Rev[i].WallMember_Rev[j].WallMemberType.H1 + this.Floor_Rev[i].WallMember_Rev[j].WallMemberType.H2 / 2;
                            }
                            // The DF points use the same three-gap split as the previous type,
                            // offset by H1/2 + H2/4 instead of H1/4.
                            double num2 = (this.Floor_Rev[i].WallMember_Rev[j].TableWidth - memberWidth_DF * 2) / 3.0d;
                            this.Floor_Rev[i].WallMember_Rev[j].Pt_DF1.x = num2 + this.Floor_Rev[i].WallMember_Rev[j].WallMemberType.H1 / 2 + this.Floor_Rev[i].WallMember_Rev[j].WallMemberType.H2 / 4;
                            this.Floor_Rev[i].WallMember_Rev[j].Pt_DF2.x = num2 + memberWidth_DF + num2 + this.Floor_Rev[i].WallMember_Rev[j].WallMemberType.H1 / 2 + this.Floor_Rev[i].WallMember_Rev[j].WallMemberType.H2 / 4;
                            // Vertical placement matches the previous type's stacked layout. DF
                            // sits on the first gap plus B1/4 + 150, and DB follows the DF height
                            // and a second gap, plus 200 + B1/2.
                            double num3 = (this.Floor_Rev[i].WallMember_Rev[j].TableHeight - memberHeight_DB - memberHeight_DF) / 3.0d;
                            this.Floor_Rev[i].WallMember_Rev[j].Pt_DF1.y = num3 + this.Floor_Rev[i].WallMember_Rev[j].WallMemberType.B1 / 4 + +150;
                            this.Floor_Rev[i].WallMember_Rev[j].Pt_DF2.y = num3 + this.Floor_Rev[i].WallMember_Rev[j].WallMemberType.B1 / 4 + +150;
                            this.Floor_Rev[i].WallMember_Rev[j].Pt_DB.y = num3 + memberHeight_DF + num3 + 200 + this.Floor_Rev[i].WallMember_Rev[j].WallMemberType.B1 / 2;
                        }
                        else
                        {
                            // Reached when the heights do not fit and the height slack is smaller
                            // than the width slack. Neither dimension is guaranteed here, so the
                            // width is checked against DB plus DF width, and the height against
                            // the taller of DB and two DF items stacked in y.
                            if (memberWidth_DF + memberWidth_DB > this.Floor_Rev[i].WallMember_Rev[j].TableWidth)
                            {
                                this.Floor_Rev[i].WallMember_Rev[j].TableWidth = MathCal.GetModule(memberWidth_DF + memberWidth_DB, 100);
                            }

                            if (Math.Max(memberHeight_DF * 2, memberHeight_DB) > this.Floor_Rev[i].WallMember_Rev[j].TableHeight)
                            {
                                this.Floor_Rev[i].WallMember_Rev[j].TableHeight = MathCal.GetModule(Math.Max(memberHeight_DF * 2, memberHeight_DB), 100);
                            }
                            // DB is centred in y by num1, and the two DF items get three equal
                            // gaps over two DF heights. This is the y handling of the previous
                            // type's side-by-side layout.
                            double num1 = (this.Floor_Rev[i].WallMember_Rev[j].TableHeight - memberHeight_DB) / 2.0d;
                            this.Floor_Rev[i].WallMember_Rev[j].Pt_DB.y = num1 + 200 + this.Floor_Rev[i].WallMember_Rev[j].WallMemberType.B1 / 2;
                            double num2 = (this.Floor_Rev[i].WallMember_Rev[j].TableHeight - memberHeight_DF * 2) / 3.0d;
                            this.Floor_Rev[i].WallMember_Rev[j].Pt_DF1.y = num2 + this.Floor_Rev[i].WallMember_Rev[j].WallMemberType.B1 / 4 + 150;
                            this.Floor_Rev[i].WallMember_Rev[j].Pt_DF2.y = num2 + memberHeight_DF + num2 + this.Floor_Rev[i].WallMember_Rev[j].WallMemberType.B1 / 4 + 150;
                            // DF1 and DF2 share one x: the first gap, the DB width and the second
                            // gap, plus H1/2 + H2/4. Pt_DB.x below also starts from num3, with the
                            // same optional 150 for ifLink_L.
                            double num3 = (this.Floor_Rev[i].WallMember_Rev[j].TableWidth - memberWidth_DB - memberWidth_DF) / 3.0d;
                            this.Floor_Rev[i].WallMember_Rev[j].Pt_DF1.x = num3 + memberWidth_DB + num3 + this.Floor_Rev[i].WallMember_Rev[j].WallMemberType.H1 / 2 + this.Floor_Rev[i].WallMember_Rev[j].WallMemberType.H2 / 4;
                            this.Floor_Rev[i].WallMember_Rev[j].Pt_DF2.x = num3 + memberWidth_DB + num3 + this.Floor_Rev[i].WallMember_Rev[j].WallMemberType.H1 / 2 + this.Floor_Rev[i].WallMember_Rev[j].WallMemberType.H2 / 4;
                            if (this.Floor_Rev[i].WallMember_Rev[j].WallMemberType.ifLink_L == 1)
                            {
                                this.Floor_Rev[i].WallMember_Rev[j].Pt_DB.x = num3 + 270.0d + 150.0d + this.Floor_Rev[i].WallMember_Rev[j].WallMemberType.H1 + this.Floor_Rev[i].WallMember_Rev[j].WallMemberType.H2 / 2;
                            }
                            else
                            {
                                this.Floor_Rev[i].WallMember_Rev[j].Pt_DB.x = num3 + 270.0d + this.Floor_Rev[i].WallMember_Rev[j].WallMemberType.H1 + this.Floor_Rev[i].WallMember_Rev[j].WallMemberType.H2 / 2;
                            }
                        }
                    }
                    else if (this.Floor_Rev[i].WallMember_Rev[j].WallMemberType.TypeName == StringTable.StringLookup.SWmYZkA9lr(2744) || this.Floor_Rev[i].WallMember_Rev[j].WallMemberType.TypeName == StringTable.StringLookup.SWmYZkA9lr(2760))
                    {
                        // Both TypeNames checked here share one layout with no alternative: two DF
                        // items across the width, and DB after them in y. Both table dimensions
                        // are enlarged, when needed, before the gaps are taken.
                        int memberWidth_DB = this.Floor_Rev[i].WallMember_Rev[j].WallMemberType.GetMemberWidth_DB();
                        int memberHeight_DB = this.Floor_Rev[i].WallMember_Rev[j].WallMemberType.GetMemberHeight_DB();
                        int memberWidth_DF = this.Floor_Rev[i].WallMember_Rev[j].WallMemberType.GetMemberWidth_DF();
                        int memberHeight_DF = this.Floor_Rev[i].WallMember_Rev[j].WallMemberType.GetMemberHeight_DF();
                        // Width must hold the wider of DB and two DF items. Height must hold DB
                        // plus DF stacked in y. Example: DF width 250, DB width 400 and TableWidth
                        // 600 give Math.Max(500, 400) = 500, which fits, so the width is
                        // unchanged.
                        if (Math.Max(memberWidth_DF * 2, memberWidth_DB) > this.Floor_Rev[i].WallMember_Rev[j].TableWidth)
                        {
                            this.Floor_Rev[i].WallMember_Rev[j].TableWidth = MathCal.GetModule(Math.Max(memberWidth_DF * 2, memberWidth_DB), 100);
                        }
                        if (memberHeight_DF + memberHeight_DB > this.Floor_Rev[i].WallMember_Rev[j].TableHeight)
                        {
                            this.Floor_Rev[i].WallMember_Rev[j].TableHeight = MathCal.GetModule(memberHeight_DF + memberHeight_DB, 100);
                        }



                        // num1 centres DB in x. Example: TableWidth 1000 and DB width 400 give
                        // 300.
                        double num1 = (this.Floor_Rev[i].WallMember_Rev[j].TableWidth - memberWidth_DB) / 2.0d;
                        // numLinkL1 is 150 when ifLink_L is 1 and 0 otherwise. It is added to
                        // Pt_DB.x in place of the if/else used by the previous type.
                        int numLinkL1 = 0;
                        if (this.Floor_Rev[i].WallMember_Rev[j].WallMemberType.ifLink_L == 1)
                        {
                            numLinkL1 = 150;
                        }
                        this.Floor_Rev[i].WallMember_Rev[j].Pt_DB.x = num1 + 270.0d + numLinkL1 + this.Floor_Rev[i].WallMember_Rev[j].WallMemberType.H1 + this.Floor_Rev[i].WallMember_Rev[j].WallMemberType.H2 / 2;

                        // Three equal gaps over two DF widths, as before. Both DF x values also
                        // get a fixed extra 100 on top of H1/2 + H2/4.
                        double num2 = (this.Floor_Rev[i].WallMember_Rev[j].TableWidth - memberWidth_DF * 2) / 3.0d;
                        this.Floor_Rev[i].WallMember_Rev[j].Pt_DF1.x = num2 + 100 + this.Floor_Rev[i].WallMember_Rev[j].WallMemberType.H1 / 2 + this.Floor_Rev[i].WallMember_Rev[j].WallMemberType.H2 / 4;
                        this.Floor_Rev[i].WallMember_Rev[j].Pt_DF2.x = num2 + memberWidth_DF + num2 + 100 + this.Floor_Rev[i].WallMember_Rev[j].WallMemberType.H1 / 2 + this.Floor_Rev[i].WallMember_Rev[j].WallMemberType.H2 / 4;
                        // DF sits on the first vertical gap plus 150 + B1/4. DB follows the DF
                        // height and a second gap, plus 200 + B1/2, as in the previous type's
                        // stacked layout.
                        double num3 = (this.Floor_Rev[i].WallMember_Rev[j].TableHeight - memberHeight_DB - memberHeight_DF) / 3.0d;
                        this.Floor_Rev[i].WallMember_Rev[j].Pt_DF1.y = num3 + 150 + this.Floor_Rev[i].WallMember_Rev[j].WallMemberType.B1 / 4;
                        this.Floor_Rev[i].WallMember_Rev[j].Pt_DF2.y = num3 + 150 + this.Floor_Rev[i].WallMember_Rev[j].WallMemberType.B1 / 4;
                        this.Floor_Rev[i].WallMember_Rev[j].Pt_DB.y = num3 + memberHeight_DF + num3 + 200 + this.Floor_Rev[i].WallMember_Rev[j].WallMemberType.B1 / 2;
                    }
                    else if (this.Floor_Rev[i].WallMember_Rev[j].WallMemberType.TypeName == StringTable.StringLookup.SWmYZkA9lr(2560) || this.Floor_Rev[i].WallMember_Rev[j].WallMemberType.TypeName == StringTable.StringLookup.SWmYZkA9lr(2578))
                    {

                        // These two TypeNames share one layout. The table enlargement and DB x are
                        // the same as the previous branch, while the DF shifts depend on B2 and H2
                        // and DB's y offset depends on ifLink_MU.
                        int memberWidth_DB = this.Floor_Rev[i].WallMember_Rev[j].WallMemberType.GetMemberWidth_DB();
                        int memberHeight_DB = this.Floor_Rev[i].WallMember_Rev[j].WallMemberType.GetMemberHeight_DB();
                        int memberWidth_DF = this.Floor_Rev[i].WallMember_Rev[j].WallMemberType.GetMemberWidth_DF();
                        int memberHeight_DF = this.Floor_Rev[i].WallMember_Rev[j].WallMemberType.GetMemberHeight_DF();
                        if (Math.Max(memberWidth_DF * 2, memberWidth_DB) > this.Floor_Rev[i].WallMember_Rev[j].TableWidth)
                        {
                            this.Floor_Rev[i].WallMember_Rev[j].TableWidth = MathCal.GetModule(Math.Max(memberWidth_DF * 2, memberWidth_DB), 100);
                        }
                        if (memberHeight_DF + memberHeight_DB > this.Floor_Rev[i].WallMember_Rev[j].TableHeight)
                        {
                            this.Floor_Rev[i].WallMember_Rev[j].TableHeight = MathCal.GetModule(memberHeight_DF + memberHeight_DB, 100);
                        }



                        // num1 centres DB in x, and numLinkL1 adds 150 when ifLink_L is 1.
                        double num1 = (this.Floor_Rev[i].WallMember_Rev[j].TableWidth - memberWidth_DB) / 2.0d;
                        int numLinkL1 = 0;
                        if (this.Floor_Rev[i].WallMember_Rev[j].WallMemberType.ifLink_L == 1)
                        {
                            numLinkL1 = 150;
                        }
                        this.Floor_Rev[i].WallMember_Rev[j].Pt_DB.x = num1 + 270.0d + numLinkL1 + this.Floor_Rev[i].WallMember_Rev[j].WallMemberType.H1 + this.Floor_Rev[i].WallMember_Rev[j].WallMemberType.H2 / 2;

                        double num2 = (this.Floor_Rev[i].WallMember_Rev[j].TableWidth - memberWidth_DF * 2) / 3.0d;
                        int numLinkB1 = 0;
                        // numLinkB1 adds 100 to both DF x values only when B2 is 300 or more; at
                        // 299 it is 0. Example: num2 = 200, H1 = 200, H2 = 400 and B2 = 300 give
                        // Pt_DF1.x = 200 + 100 + 100 + 100 = 500.
                        if (this.Floor_Rev[i].WallMember_Rev[j].WallMemberType.B2 >= 300)
                        {
                            numLinkB1 = 100;
                        }
                        this.Floor_Rev[i].WallMember_Rev[j].Pt_DF1.x = num2 + numLinkB1 + this.Floor_Rev[i].WallMember_Rev[j].WallMemberType.H1 / 2 + this.Floor_Rev[i].WallMember_Rev[j].WallMemberType.H2 / 4;
                        this.Floor_Rev[i].WallMember_Rev[j].Pt_DF2.x = num2 + memberWidth_DF + num2 + numLinkB1 + this.Floor_Rev[i].WallMember_Rev[j].WallMemberType.H1 / 2 + this.Floor_Rev[i].WallMember_Rev[j].WallMemberType.H2 / 4;
                        double num3 = (this.Floor_Rev[i].WallMember_Rev[j].TableHeight - memberHeight_DB - memberHeight_DF) / 3.0d;
                        // numLinkH1 adds 100 to both DF y values only when H2 is 300 or more.
                        int numLinkH1 = 0;
                        if (this.Floor_Rev[i].WallMember_Rev[j].WallMemberType.H2 >= 300)
                        {
                            numLinkH1 = 100;
                        }
                        // The + 50 and the - 50 in the bracket cancel, so DF y = num3 + numLinkH1
                        // + B2/4 + B1/2 + B2/2. Example: num3 = 100, H2 = 400, B1 = 200 and B2 =
                        // 400 give 100 + 100 + 100 + 100 + 200 = 600.
                        this.Floor_Rev[i].WallMember_Rev[j].Pt_DF1.y = num3 + numLinkH1 + 50 + (this.Floor_Rev[i].WallMember_Rev[j].WallMemberType.B2 / 4 - 50) + this.Floor_Rev[i].WallMember_Rev[j].WallMemberType.B1 / 2 + this.Floor_Rev[i].WallMember_Rev[j].WallMemberType.B2 / 2;
                        this.Floor_Rev[i].WallMember_Rev[j].Pt_DF2.y = num3 + numLinkH1 + 50 + +(this.Floor_Rev[i].WallMember_Rev[j].WallMemberType.B2 / 4 - 50) + this.Floor_Rev[i].WallMember_Rev[j].WallMemberType.B1 / 2 + this.Floor_Rev[i].WallMember_Rev[j].WallMemberType.B2 / 2;
                        // linkB2 is the fixed gap added before DB in y: 70 by default and 150 when
                        // ifLink_MU is 1. Pt_DB.y then adds the whole of B1 and half of B2.
                        int linkB2 = 70;

                        if (this.Floor_Rev[i].WallMember_Rev[j].WallMemberType.ifLink_MU == 1)
                        {
                            linkB2 = 150;
                        }
                        this.Floor_Rev[i].WallMember_Rev[j].Pt_DB.y = num3 + memberHeight_DF + num3 + linkB2 + this.Floor_Rev[i].WallMember_Rev[j].WallMemberType.B1 + this.Floor_Rev[i].WallMember_Rev[j].WallMemberType.B2 / 2;
                    }
                    else if (this.Floor_Rev[i].WallMember_Rev[j].WallMemberType.TypeName == StringTable.StringLookup.SWmYZkA9lr(2656) || this.Floor_Rev[i].WallMember_Rev[j].WallMemberType.TypeName == StringTable.StringLookup.SWmYZkA9lr(2672))
                    {
                        // Table enlargement, DB x and all y values match the branch that uses
                        // numLinkL1 with a fixed 100 on the DF x values.
                        int memberWidth_DB = this.Floor_Rev[i].WallMember_Rev[j].WallMemberType.GetMemberWidth_DB();
                        int memberHeight_DB = this.Floor_Rev[i].WallMember_Rev[j].WallMemberType.GetMemberHeight_DB();
                        int memberWidth_DF = this.Floor_Rev[i].WallMember_Rev[j].WallMemberType.GetMemberWidth_DF();
                        int memberHeight_DF = this.Floor_Rev[i].WallMember_Rev[j].WallMemberType.GetMemberHeight_DF();
                        if (Math.Max(memberWidth_DF * 2, memberWidth_DB) > this.Floor_Rev[i].WallMember_Rev[j].TableWidth)
                        {
                            this.Floor_Rev[i].WallMember_Rev[j].TableWidth = MathCal.GetModule(Math.Max(memberWidth_DF * 2, memberWidth_DB), 100);
                        }
                        if (memberHeight_DF + memberHeight_DB > this.Floor_Rev[i].WallMember_Rev[j].TableHeight)
                        {
                            this.Floor_Rev[i].WallMember_Rev[j].TableHeight = MathCal.GetModule(memberHeight_DF + memberHeight_DB, 100);
                        }



                        double num1 = (this.Floor_Rev[i].WallMember_Rev[j].TableWidth - memberWidth_DB) / 2.0d;
                        int numLinkL1 = 0;
                        if (this.Floor_Rev[i].WallMember_Rev[j].WallMemberType.ifLink_L == 1)
                        {
                            numLinkL1 = 150;
                        }
                        this.Floor_Rev[i].WallMember_Rev[j].Pt_DB.x = num1 + 270.0d + numLinkL1 + this.Floor_Rev[i].WallMember_Rev[j].WallMemberType.H1 + this.Floor_Rev[i].WallMember_Rev[j].WallMemberType.H2 / 2;

                        double num2 = (this.Floor_Rev[i].WallMember_Rev[j].TableWidth - memberWidth_DF * 2) / 3.0d;
                        // Pt_DF1.x includes a fixed 100. Pt_DF2.x is the first gap, the DF width
                        // and the second gap, plus the same H1/2 + H2/4 terms.
                        this.Floor_Rev[i].WallMember_Rev[j].Pt_DF1.x = num2 + 100 + this.Floor_Rev[i].WallMember_Rev[j].WallMemberType.H1 / 2 + this.Floor_Rev[i].WallMember_Rev[j].WallMemberType.H2 / 4;
                        this.Floor_Rev[i].WallMember_Rev[j].Pt_DF2.x = num2 + memberWidth_DF + num2 + this.Floor_Rev[i].WallMember_Rev[j].WallMemberType.H1 / 2 + this.Floor_Rev[i].WallMember_Rev[j].WallMemberType.H2 / 4;
                        double num3 = (this.Floor_Rev[i].WallMember_Rev[j].TableHeight - memberHeight_DB - memberHeight_DF) / 3.0d;
                        this.Floor_Rev[i].WallMember_Rev[j].Pt_DF1.y = num3 + 150 + this.Floor_Rev[i].WallMember_Rev[j].WallMemberType.B1 / 4;
                        this.Floor_Rev[i].WallMember_Rev[j].Pt_DF2.y = num3 + 150 + this.Floor_Rev[i].WallMember_Rev[j].WallMemberType.B1 / 4;
                        this.Floor_Rev[i].WallMember_Rev[j].Pt_DB.y = num3 + memberHeight_DF + num3 + 200 + this.Floor_Rev[i].WallMember_Rev[j].WallMemberType.B1 / 2;
                    }
                    else if (this.Floor_Rev[i].WallMember_Rev[j].WallMemberType.TypeName == StringTable.StringLookup.SWmYZkA9lr(2832))
                    {
                        // This type places DB x like the preceding branches. It uses B2 in y but
                        // has no numLinkB1 or numLinkH1 shifts, and its DB gap depends on
                        // ifLink_U.
                        int memberWidth_DB = this.Floor_Rev[i].WallMember_Rev[j].WallMemberType.GetMemberWidth_DB();
                        int memberHeight_DB = this.Floor_Rev[i].WallMember_Rev[j].WallMemberType.GetMemberHeight_DB();
                        int memberWidth_DF = this.Floor_Rev[i].WallMember_Rev[j].WallMemberType.GetMemberWidth_DF();
                        int memberHeight_DF = this.Floor_Rev[i].WallMember_Rev[j].WallMemberType.GetMemberHeight_DF();
                        if (Math.Max(memberWidth_DF * 2, memberWidth_DB) > this.Floor_Rev[i].WallMember_Rev[j].TableWidth)
                        {
                            this.Floor_Rev[i].WallMember_Rev[j].TableWidth = MathCal.GetModule(Math.Max(memberWidth_DF * 2, memberWidth_DB), 100);
                        }
                        if (memberHeight_DF + memberHeight_DB > this.Floor_Rev[i].WallMember_Rev[j].TableHeight)
                        {
                            this.Floor_Rev[i].WallMember_Rev[j].TableHeight = MathCal.GetModule(memberHeight_DF + memberHeight_DB, 100);
                        }



                        double num1 = (this.Floor_Rev[i].WallMember_Rev[j].TableWidth - memberWidth_DB) / 2.0d;
                        int numLinkL1 = 0;
                        if (this.Floor_Rev[i].WallMember_Rev[j].WallMemberType.ifLink_L == 1)
                        {
                            numLinkL1 = 150;
                        }
                        // DB x = num1 + 270 + numLinkL1 + H1 + H2/2.
                        this.Floor_Rev[i].WallMember_Rev[j].Pt_DB.x = num1 + 270.0d + numLinkL1 + this.Floor_Rev[i].WallMember_Rev[j].WallMemberType.H1 + this.Floor_Rev[i].WallMember_Rev[j].WallMemberType.H2 / 2;

                        // The DF x values have no fixed extra offset here, only the three-gap
                        // split plus H1/2 + H2/4.
                        double num2 = (this.Floor_Rev[i].WallMember_Rev[j].TableWidth - memberWidth_DF * 2) / 3.0d;
                        this.Floor_Rev[i].WallMember_Rev[j].Pt_DF1.x = num2 + this.Floor_Rev[i].WallMember_Rev[j].WallMemberType.H1 / 2 + this.Floor_Rev[i].WallMember_Rev[j].WallMemberType.H2 / 4;
                        this.Floor_Rev[i].WallMember_Rev[j].Pt_DF2.x = num2 + memberWidth_DF + num2 + this.Floor_Rev[i].WallMember_Rev[j].WallMemberType.H1 / 2 + this.Floor_Rev[i].WallMember_Rev[j].WallMemberType.H2 / 4;
                        double num3 = (this.Floor_Rev[i].WallMember_Rev[j].TableHeight - memberHeight_DB - memberHeight_DF) / 3.0d;
                        // DF y is num3 + B1/2 + B2/4, with no fixed offset.
                        this.Floor_Rev[i].WallMember_Rev[j].Pt_DF1.y = num3 + this.Floor_Rev[i].WallMember_Rev[j].WallMemberType.B1 / 2 + this.Floor_Rev[i].WallMember_Rev[j].WallMemberType.B2 / 4;
                        this.Floor_Rev[i].WallMember_Rev[j].Pt_DF2.y = num3 + this.Floor_Rev[i].WallMember_Rev[j].WallMemberType.B1 / 2 + this.Floor_Rev[i].WallMember_Rev[j].WallMemberType.B2 / 4;
                        // linkB2 is 70, or 150 when ifLink_U is 1. Pt_DB.y = num3 + DF height +
                        // num3 + linkB2 + B1 + B2/2. Example: num3 = 100, DF height 300, B1 = 200,
                        // B2 = 400 and no link give 970.
                        int linkB2 = 70;
                        if (this.Floor_Rev[i].WallMember_Rev[j].WallMemberType.ifLink_U == 1)
                        {
                            linkB2 = 150;
                        }
                        this.Floor_Rev[i].WallMember_Rev[j].Pt_DB.y = num3 + memberHeight_DF + num3 + linkB2 + this.Floor_Rev[i].WallMember_Rev[j].WallMemberType.B1 + this.Floor_Rev[i].WallMember_Rev[j].WallMemberType.B2 / 2;
                    }
                    else if (this.Floor_Rev[i].WallMember_Rev[j].WallMemberType.TypeName == StringTable.StringLookup.SWmYZkA9lr(2478))
                    {
                        // This type also uses H3. DB x sums H1, H2 and half of H3, and the DF x
                        // values use half of H1 and H2 plus a quarter of H3.
                        int memberWidth_DB = this.Floor_Rev[i].WallMember_Rev[j].WallMemberType.GetMemberWidth_DB();
                        int memberHeight_DB = this.Floor_Rev[i].WallMember_Rev[j].WallMemberType.GetMemberHeight_DB();
                        int memberWidth_DF = this.Floor_Rev[i].WallMember_Rev[j].WallMemberType.GetMemberWidth_DF();
                        int memberHeight_DF = this.Floor_Rev[i].WallMember_Rev[j].WallMemberType.GetMemberHeight_DF();
                        if (Math.Max(memberWidth_DF * 2, memberWidth_DB) > this.Floor_Rev[i].WallMember_Rev[j].TableWidth)
                        {
                            this.Floor_Rev[i].WallMember_Rev[j].TableWidth = MathCal.GetModule(Math.Max(memberWidth_DF * 2, memberWidth_DB), 100);
                        }
                        if (memberHeight_DF + memberHeight_DB > this.Floor_Rev[i].WallMember_Rev[j].TableHeight)
                        {
                            this.Floor_Rev[i].WallMember_Rev[j].TableHeight = MathCal.GetModule(memberHeight_DF + memberHeight_DB, 100);
                        }



                        double num1 = (this.Floor_Rev[i].WallMember_Rev[j].TableWidth - memberWidth_DB) / 2.0d;
                        int numLinkL1 = 0;
                        if (this.Floor_Rev[i].WallMember_Rev[j].WallMemberType.ifLink_L == 1)
                        {
                            numLinkL1 = 150;
                        }
                        // Example: num1 = 300, ifLink_L not 1, H1 = 100, H2 = 200 and H3 = 400
                        // give 300 + 270 + 100 + 200 + 200 = 1070.
                        this.Floor_Rev[i].WallMember_Rev[j].Pt_DB.x = num1 + 270.0d + numLinkL1 + this.Floor_Rev[i].WallMember_Rev[j].WallMemberType.H1 + this.Floor_Rev[i].WallMember_Rev[j].WallMemberType.H2 + this.Floor_Rev[i].WallMember_Rev[j].WallMemberType.H3 / 2;
                        // Three equal gaps over two DF widths, then a fixed 100 and the H terms on
                        // both DF x values.
                        double num2 = (this.Floor_Rev[i].WallMember_Rev[j].TableWidth - memberWidth_DF * 2) / 3.0d;
                        this.Floor_Rev[i].WallMember_Rev[j].Pt_DF1.x = num2 + 100 + this.Floor_Rev[i].WallMember_Rev[j].WallMemberType.H1 / 2 + this.Floor_Rev[i].WallMember_Rev[j].WallMemberType.H2 / 2 + this.Floor_Rev[i].WallMember_Rev[j].WallMemberType.H3 / 4;
                        this.Floor_Rev[i].WallMember_Rev[j].Pt_DF2.x = num2 + memberWidth_DF + num2 + 100 + this.Floor_Rev[i].WallMember_Rev[j].WallMemberType.H1 / 2 + this.Floor_Rev[i].WallMember_Rev[j].WallMemberType.H2 / 2 + this.Floor_Rev[i].WallMember_Rev[j].WallMemberType.H3 / 4;
                        double num3 = (this.Floor_Rev[i].WallMember_Rev[j].TableHeight - memberHeight_DB - memberHeight_DF) / 3.0d;
                        // Math.Max keeps the B1 term at 60 or more: B1 = 80 gives 40, which is
                        // raised to 60, while B1 = 200 gives 100. DF y = num3 + 200 + that term +
                        // B2/4.
                        this.Floor_Rev[i].WallMember_Rev[j].Pt_DF1.y = num3 + 200 + Math.Max(this.Floor_Rev[i].WallMember_Rev[j].WallMemberType.B1 / 2, 60) + this.Floor_Rev[i].WallMember_Rev[j].WallMemberType.B2 / 4;
                        this.Floor_Rev[i].WallMember_Rev[j].Pt_DF2.y = num3 + 200 + Math.Max(this.Floor_Rev[i].WallMember_Rev[j].WallMemberType.B1 / 2, 60) + this.Floor_Rev[i].WallMember_Rev[j].WallMemberType.B2 / 4;
                        // DB y follows the DF height and a second gap, plus 200, the whole of B1
                        // and half of B2.
                        this.Floor_Rev[i].WallMember_Rev[j].Pt_DB.y = num3 + memberHeight_DF + num3 + 200 + this.Floor_Rev[i].WallMember_Rev[j].WallMemberType.B1 + this.Floor_Rev[i].WallMember_Rev[j].WallMemberType.B2 / 2;
                    }
                    else if (this.Floor_Rev[i].WallMember_Rev[j].WallMemberType.TypeName == StringTable.StringLookup.SWmYZkA9lr(2350))
                    {
                        // This type's points use only the slack gaps and fixed offsets, and read
                        // no H or B values. The table is enlarged as in the other single-layout
                        // branches.
                        int memberWidth_DB = this.Floor_Rev[i].WallMember_Rev[j].WallMemberType.GetMemberWidth_DB();
                        int memberHeight_DB = this.Floor_Rev[i].WallMember_Rev[j].WallMemberType.GetMemberHeight_DB();
                        int memberWidth_DF = this.Floor_Rev[i].WallMember_Rev[j].WallMemberType.GetMemberWidth_DF();
                        int memberHeight_DF = this.Floor_Rev[i].WallMember_Rev[j].WallMemberType.GetMemberHeight_DF();
                        if (Math.Max(memberWidth_DF * 2, memberWidth_DB) > this.Floor_Rev[i].WallMember_Rev[j].TableWidth)
                        {
                            this.Floor_Rev[i].WallMember_Rev[j].TableWidth = MathCal.GetModule(Math.Max(memberWidth_DF * 2, memberWidth_DB), 100);
                        }
                        if (memberHeight_DF + memberHeight_DB > this.Floor_Rev[i].WallMember_Rev[j].TableHeight)
                        {
                            this.Floor_Rev[i].WallMember_Rev[j].TableHeight = MathCal.GetModule(memberHeight_DF + memberHeight_DB, 100);
                        }



                        double num1 = (this.Floor_Rev[i].WallMember_Rev[j].TableWidth - memberWidth_DB) / 2.0d;
                        int numLinkL1 = 0;
                        if (this.Floor_Rev[i].WallMember_Rev[j].WallMemberType.ifLink_L == 1)
                        {
                            numLinkL1 = 150;
                        }
                        // Example: TableWidth 1000, DB width 400 and ifLink_L 1 give num1 = 300
                        // and Pt_DB.x = 300 + 270 + 150 = 720.
                        this.Floor_Rev[i].WallMember_Rev[j].Pt_DB.x = num1 + 270.0d + numLinkL1;

                        double num2 = (this.Floor_Rev[i].WallMember_Rev[j].TableWidth - memberWidth_DF * 2) / 3.0d;
                        // Example: TableWidth 1000 and DF width 300 give num2 ≈ 133.33, so
                        // Pt_DF1.x ≈ 233.33 and Pt_DF2.x ≈ 666.67.
                        this.Floor_Rev[i].WallMember_Rev[j].Pt_DF1.x = num2 + 100;
                        this.Floor_Rev[i].WallMember_Rev[j].Pt_DF2.x = num2 + memberWidth_DF + num2 + 100;
                        // Example: TableHeight 900, DB height 400 and DF height 200 give num3 =
                        // 100, so both DF y values are 250 and Pt_DB.y = 100 + 200 + 100 + 200 =
                        // 600.
                        double num3 = (this.Floor_Rev[i].WallMember_Rev[j].TableHeight - memberHeight_DB - memberHeight_DF) / 3.0d;
                        this.Floor_Rev[i].WallMember_Rev[j].Pt_DF1.y = num3 + 150;
                        this.Floor_Rev[i].WallMember_Rev[j].Pt_DF2.y = num3 + 150;
                        this.Floor_Rev[i].WallMember_Rev[j].Pt_DB.y = num3 + memberHeight_DF + num3 + 200;
                    }
                }
            }
        }
    }
}
