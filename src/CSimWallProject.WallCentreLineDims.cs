/*
 * Places linear dimensions in the active view on wall-member family instances the user picks. The
 * user first picks faces. Each pick whose element id equals an id stored on a reinforcement entry
 * of Floor_Rev[1]'s wall members gets two dimensions if its member type name matches a branch
 * below. One dimension measures along X and one along Y. Their references are rebuilt from tokens
 * of the pick's stable representation plus fixed face indices chosen per type. Each dimension line
 * is offset from the entry's BasePt by a distance built from the type's size fields, plus an extra
 * step when a link flag is 1. All of this runs in one transaction that is committed only when no
 * step throws.
 */
using System;
using System.Linq;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using CommonBase;
using CommonBaseAssembly;
using CommonMethod;
using System.Collections.Generic;
using System.Security.Cryptography;
using CommonVersionConflict;
using CommonDataInterface;
using CommonPackRevitObj;
using CommonProjectAssembly;
using Autodesk.Windows;
using System.Runtime.CompilerServices;
using System.Threading;
using PlaneDesign;
using HYRevitCode;
using System.Dynamic;
using Autodesk.Revit.Exceptions;

namespace WallDesign
{
    public partial class CSimWallProject : ProjectAssembly
    {
    #region 整墙中心线标注
    /// <summary>
    /// NoInlining keeps the JIT from folding this method into its callers, so it always runs as its
    /// own stack frame.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public void CreateWallMemDim_Rev(Document Doc, UIDocument Uidoc, ExternalCommandData commandData, Rectangle_Structure Rec)
    {
        // The counters live at method scope because k is overwritten inside the innermost loop to
        // end it early. i indexes Floor_Rev[1]'s wall members and j indexes each member's MemRein
        // entries.
        int i = 0, j = 0, k = 0;
        // The transaction is declared before the try and stays null until it is constructed, so
        // the finally block can dispose it whichever earlier step threw.
        Transaction transaction = null;
        try
        {
            // MouseFlag.MouseLeftBoxSel receives Rec shrunk by 20 on the left, top and right and
            // by 60 at the bottom. With Rec = (0, 0, 800, 600) that is (20, 20, 780, 540). This
            // call happens before the transaction exists and before the pick prompt appears.
            MouseFlag.MouseLeftBoxSel(new Rectangle_Structure(Rec.Left + 20, Rec.Top + 20, Rec.Right - 20, Rec.Bottom - 60), 0u);
            // ThreadMethod runs on a new thread named "a1" while the pick prompt below is open.
            // IsBackground is not set, so it is a foreground thread, and this method never joins
            // it.
            Thread backupThread = new Thread(ThreadMethod)
            {
                Name = "a1"
            };
            backupThread.Start();
            // Every dimension from one run goes into this single transaction, so either all of
            // them are kept or none are.
            transaction = new Transaction(Doc, "doorWindowInsertion");
            // Failure handling is configured before Start. MyFailuresPreProcessor receives the
            // failures Revit posts for this transaction, and SetClearAfterRollback(true) discards
            // posted failures if the transaction ends in a rollback.
            FailureHandlingOptions Options = transaction.GetFailureHandlingOptions();
            MyFailuresPreProcessor MyPro = new MyFailuresPreProcessor();
            Options.SetFailuresPreprocessor(MyPro);
            Options.SetClearAfterRollback(true);
            transaction.SetFailureHandlingOptions(Options);
            // Start must come before the pick and every NewDimension call, because Revit accepts
            // document changes only inside a started transaction.
            transaction.Start();
            // PickObjects blocks until the user finishes a multi-select of faces, and
            // MyWallMemDetailSelectionFilter decides which faces may be picked. If the user
            // cancels, Revit throws an OperationCanceledException. The empty catch absorbs it, so
            // nothing is committed.
            IList<Reference> Refers = Uidoc.Selection.PickObjects(ObjectType.Face, new MyWallMemDetailSelectionFilter(Doc), "选择墙段");
            // All DimensionType elements in the document are collected here. The loop below
            // chooses one of them by name for every dimension this run creates.
            IList<Element> elementDim = new FilteredElementCollector(Doc).OfClass(typeof(DimensionType)).ToElements();
            DimensionType dimtypein = null;
            // The name test is an exact, case-sensitive comparison. If several types share the
            // name, the last one enumerated wins. If none matches, dimtypein stays null, and null
            // is what gets assigned to each new dimension.
            foreach (Element ee in elementDim)
            {
                // OfClass(typeof(DimensionType)) guarantees that every element casts, so dt is
                // never null here.
                DimensionType dt = ee as DimensionType;
                if (dt.Name == "线性标注")
                {
                    dimtypein = dt;
                }
            }
            // Only Floor_Rev[1] is walked, with members indexed from 1 through WallMemberNum_Rev
            // inclusive. Index 0 of WallMember_Rev is never visited.
            for (i = 1; i <= Floor_Rev[1].WallMemberNum_Rev; i++)
            {
                // Each MemRein entry carries the instance id to match against, the BasePt that
                // every dimension line below is offset from, and the two fields that receive the
                // parsed tokens.
                for (j = 0; j < Floor_Rev[1].WallMember_Rev[i].MemRein.Count; j++)
                {
                    // An entry with no recorded instance id can never match a pick, so it is
                    // skipped before the pick scan.
                    if (Floor_Rev[1].WallMember_Rev[i].MemRein[j].FamilyInsId_DB != null)
                    {
                        // Picks are scanned linearly for every entry, so the work grows as members
                        // × entries × picks. A pick that matches no entry produces nothing.
                        for (k = 0; k < Refers.Count; k++)
                        {
                            // Only the element id is compared, so which face of the instance was
                            // clicked does not matter. The dimension references below are rebuilt
                            // from fixed face indices rather than taken from the pick itself.
                            if (Refers[k].ElementId == Floor_Rev[1].WallMember_Rev[i].MemRein[j].FamilyInsId_DB)
                            {
                                // Splitting on ':' with empty entries removed yields the tokens of
                                // the pick's stable representation. Only token 0 and token 3 are
                                // used, and they become the instance part and the geometry part of
                                // every rebuilt reference.
                                string[] RefRep = Refers[k].ConvertToStableRepresentation(Doc).Split(new char[] { ':' }, StringSplitOptions.RemoveEmptyEntries);
                                string IdInsStr = RefRep[0];
                                // If fewer than four non-empty tokens exist, RefRep[3] throws
                                // IndexOutOfRangeException. The catch swallows it, and the run
                                // ends without a commit.
                                string IdGeoStr = RefRep[3];
                                // Both tokens are stored on the entry before any dimension is
                                // attempted. These are in-memory fields, so they stay set even
                                // when a later failure keeps the transaction from committing.
                                Floor_Rev[1].WallMember_Rev[i].MemRein[j].UniqueIdStrIns = IdInsStr;
                                Floor_Rev[1].WallMember_Rev[i].MemRein[j].UniqueIdStrGeo = IdGeoStr;
                                //矩形墙
                                if (Floor_Rev[1].WallMember_Rev[i].WallMemberType.TypeName == "矩形")
                                {
                                    // m1 is an extra distance, in the same units as BasePt, added
                                    // to the first dimension line's offset. It stays 0 unless
                                    // ifLink_D is exactly 1.
                                    double m1 = 0;
                                    if (Floor_Rev[1].WallMember_Rev[i].WallMemberType.ifLink_D == 1)
                                    {
                                        // 0.49212598425196846 equals 150 / 304.8. A set flag
                                        // therefore moves the line as far as adding 150 to the
                                        // bracketed sum before it is divided by 304.8.
                                        m1 = 0.49212598425196846;
                                    }
                                    // Each reference is built as instance token + ":SOLID:" +
                                    // geometry token + ":FACE:" + a fixed index, so the
                                    // dimensioned faces depend only on the member type. If an
                                    // index does not resolve for that instance, the resulting
                                    // exception aborts the whole run through the catch.
                                    ReferenceArray RefArray2 = new ReferenceArray();
                                    RefArray2.Append(Reference.ParseFromStableRepresentation(Doc, IdInsStr + ":SOLID:" + IdGeoStr + ":FACE:2164"));
                                    RefArray2.Append(Reference.ParseFromStableRepresentation(Doc, IdInsStr + ":SOLID:" + IdGeoStr + ":FACE:4631"));
                                    // The third face is appended only when H2 exceeds 10. With H2
                                    // = 10 or less, this dimension has just its two fixed faces.
                                    if (Floor_Rev[1].WallMember_Rev[i].WallMemberType.H2 > 10)
                                    {
                                        RefArray2.Append(Reference.ParseFromStableRepresentation(Doc, IdInsStr + ":SOLID:" + IdGeoStr + ":FACE:12190"));
                                    }
                                    Line line2 = null;
                                    // The first line runs from BasePt to one unit further along +X
                                    // at a fixed Y below BasePt, so it measures along X. It sits
                                    // (170 + B1/2 + B2) / 304.8 + m1 below BasePt.Y. With B1 =
                                    // 200, B2 = 100 and ifLink_D = 1, that is 370 / 304.8 ≈ 1.214
                                    // plus 0.492, about 1.706. Dividing by 304.8 scales these
                                    // millimetre sums into Revit's internal feet.
                                    line2 = Line.CreateBound(new XYZ(Floor_Rev[1].WallMember_Rev[i].MemRein[j].BasePt.X, Floor_Rev[1].WallMember_Rev[i].MemRein[j].BasePt.Y - (170 + Floor_Rev[1].WallMember_Rev[i].WallMemberType.B1 / 2 + Floor_Rev[1].WallMember_Rev[i].WallMemberType.B2) / 304.8 - m1, Floor_Rev[1].WallMember_Rev[i].MemRein[j].BasePt.Z), new XYZ(Floor_Rev[1].WallMember_Rev[i].MemRein[j].BasePt.X + 1, Floor_Rev[1].WallMember_Rev[i].MemRein[j].BasePt.Y - (170 + Floor_Rev[1].WallMember_Rev[i].WallMemberType.B1 / 2 + Floor_Rev[1].WallMember_Rev[i].WallMemberType.B2) / 304.8 - m1, Floor_Rev[1].WallMember_Rev[i].MemRein[j].BasePt.Z));
                                    // If Revit rejects the line or the reference set, this call
                                    // throws, and the catch leaves every dimension from the run
                                    // uncommitted.
                                    Dimension dimension2 = Doc.Create.NewDimension(Doc.ActiveView, line2, RefArray2);
                                    dimension2.DimensionType = dimtypein;
                                    // Each dimension reaches MathCal.adjustDimension only after
                                    // its DimensionType has been set, in the active view where it
                                    // was created.
                                    MathCal.adjustDimension(Doc, dimension2, Doc.ActiveView);
                                    // m1 is reset because the two lines follow different flags:
                                    // ifLink_D for the X-measuring line and ifLink_L for the
                                    // Y-measuring line.
                                    m1 = 0;
                                    if (Floor_Rev[1].WallMember_Rev[i].WallMemberType.ifLink_L == 1)
                                    {
                                        m1 = 0.49212598425196846;
                                    }
                                    // The second dimension needs a fresh ReferenceArray. Appending
                                    // to the first one would carry its faces into this dimension.
                                    RefArray2 = new ReferenceArray();
                                    RefArray2.Append(Reference.ParseFromStableRepresentation(Doc, IdInsStr + ":SOLID:" + IdGeoStr + ":FACE:12234"));
                                    RefArray2.Append(Reference.ParseFromStableRepresentation(Doc, IdInsStr + ":SOLID:" + IdGeoStr + ":FACE:3370"));
                                    // Here the optional third face depends on B2, which also feeds
                                    // the first line's offset, rather than on H2.
                                    if (Floor_Rev[1].WallMember_Rev[i].WallMemberType.B2 > 10)
                                    {
                                        RefArray2.Append(Reference.ParseFromStableRepresentation(Doc, IdInsStr + ":SOLID:" + IdGeoStr + ":FACE:2132"));
                                    }
                                    // The second line runs from BasePt.Y down one unit at a fixed
                                    // X left of BasePt, so it measures along Y. Its distance left
                                    // is (170 + H1/2) / 304.8 + m1. For example, H1 = 200 gives
                                    // 270 / 304.8 ≈ 0.886.
                                    line2 = Line.CreateBound(new XYZ(Floor_Rev[1].WallMember_Rev[i].MemRein[j].BasePt.X - (170 + Floor_Rev[1].WallMember_Rev[i].WallMemberType.H1 / 2) / 304.8 - m1, Floor_Rev[1].WallMember_Rev[i].MemRein[j].BasePt.Y, Floor_Rev[1].WallMember_Rev[i].MemRein[j].BasePt.Z), new XYZ(Floor_Rev[1].WallMember_Rev[i].MemRein[j].BasePt.X - (170 + Floor_Rev[1].WallMember_Rev[i].WallMemberType.H1 / 2) / 304.8 - m1, Floor_Rev[1].WallMember_Rev[i].MemRein[j].BasePt.Y - 1, Floor_Rev[1].WallMember_Rev[i].MemRein[j].BasePt.Z));
                                    dimension2 = Doc.Create.NewDimension(Doc.ActiveView, line2, RefArray2);
                                    dimension2.DimensionType = dimtypein;
                                    MathCal.adjustDimension(Doc, dimension2, Doc.ActiveView);
                                }
                                //Z形墙
                                else if (Floor_Rev[1].WallMember_Rev[i].WallMemberType.TypeName == "Z形")
                                {
                                    // Z-shaped members reuse the rectangle's ifLink_D rule and
                                    // first-line offset. Their X-measuring dimension can carry up
                                    // to four faces.
                                    double m1 = 0;
                                    if (Floor_Rev[1].WallMember_Rev[i].WallMemberType.ifLink_D == 1)
                                    {
                                        m1 = 0.49212598425196846;
                                    }
                                    ReferenceArray RefArray2 = new ReferenceArray();
                                    // The faces tied to H1 and H3 are each added only when that
                                    // length exceeds 10. If both are 10 or less, only the two
                                    // fixed faces remain.
                                    if (Floor_Rev[1].WallMember_Rev[i].WallMemberType.H1 > 10)
                                    {
                                        RefArray2.Append(Reference.ParseFromStableRepresentation(Doc, IdInsStr + ":SOLID:" + IdGeoStr + ":FACE:4061"));
                                    }
                                    RefArray2.Append(Reference.ParseFromStableRepresentation(Doc, IdInsStr + ":SOLID:" + IdGeoStr + ":FACE:2164"));
                                    RefArray2.Append(Reference.ParseFromStableRepresentation(Doc, IdInsStr + ":SOLID:" + IdGeoStr + ":FACE:4631"));
                                    if (Floor_Rev[1].WallMember_Rev[i].WallMemberType.H3 > 10)
                                    {
                                        RefArray2.Append(Reference.ParseFromStableRepresentation(Doc, IdInsStr + ":SOLID:" + IdGeoStr + ":FACE:4469"));
                                    }
                                    Line line2 = null;
                                    // This uses the same offset as the rectangular case, (170 +
                                    // B1/2 + B2) / 304.8 + m1.
                                    line2 = Line.CreateBound(new XYZ(Floor_Rev[1].WallMember_Rev[i].MemRein[j].BasePt.X, Floor_Rev[1].WallMember_Rev[i].MemRein[j].BasePt.Y - (170 + Floor_Rev[1].WallMember_Rev[i].WallMemberType.B1 / 2 + Floor_Rev[1].WallMember_Rev[i].WallMemberType.B2) / 304.8 - m1, Floor_Rev[1].WallMember_Rev[i].MemRein[j].BasePt.Z), new XYZ(Floor_Rev[1].WallMember_Rev[i].MemRein[j].BasePt.X + 1, Floor_Rev[1].WallMember_Rev[i].MemRein[j].BasePt.Y - (170 + Floor_Rev[1].WallMember_Rev[i].WallMemberType.B1 / 2 + Floor_Rev[1].WallMember_Rev[i].WallMemberType.B2) / 304.8 - m1, Floor_Rev[1].WallMember_Rev[i].MemRein[j].BasePt.Z));
                                    Dimension dimension2 = Doc.Create.NewDimension(Doc.ActiveView, line2, RefArray2);
                                    dimension2.DimensionType = dimtypein;
                                    MathCal.adjustDimension(Doc, dimension2, Doc.ActiveView);
                                    m1 = 0;
                                    if (Floor_Rev[1].WallMember_Rev[i].WallMemberType.ifLink_L == 1)
                                    {
                                        m1 = 0.49212598425196846;
                                    }
                                    // The Z member's Y-measuring dimension matches the rectangle's
                                    // two fixed faces. Its B2-gated third face uses a different
                                    // index.
                                    RefArray2 = new ReferenceArray();
                                    RefArray2.Append(Reference.ParseFromStableRepresentation(Doc, IdInsStr + ":SOLID:" + IdGeoStr + ":FACE:12234"));
                                    RefArray2.Append(Reference.ParseFromStableRepresentation(Doc, IdInsStr + ":SOLID:" + IdGeoStr + ":FACE:3370"));
                                    if (Floor_Rev[1].WallMember_Rev[i].WallMemberType.B2 > 10)
                                    {
                                        RefArray2.Append(Reference.ParseFromStableRepresentation(Doc, IdInsStr + ":SOLID:" + IdGeoStr + ":FACE:12190"));
                                    }
                                    // This line sits further left than the rectangle's, at (170 +
                                    // H2/2 + H1) / 304.8 + m1. For example, H2 = 200 and H1 = 300
                                    // give 570 / 304.8 ≈ 1.870.
                                    line2 = Line.CreateBound(new XYZ(Floor_Rev[1].WallMember_Rev[i].MemRein[j].BasePt.X - (170 + Floor_Rev[1].WallMember_Rev[i].WallMemberType.H2 / 2 + Floor_Rev[1].WallMember_Rev[i].WallMemberType.H1) / 304.8 - m1, Floor_Rev[1].WallMember_Rev[i].MemRein[j].BasePt.Y, Floor_Rev[1].WallMember_Rev[i].MemRein[j].BasePt.Z), new XYZ(Floor_Rev[1].WallMember_Rev[i].MemRein[j].BasePt.X - (170 + Floor_Rev[1].WallMember_Rev[i].WallMemberType.H2 / 2 + Floor_Rev[1].WallMember_Rev[i].WallMemberType.H1) / 304.8 - m1, Floor_Rev[1].WallMember_Rev[i].MemRein[j].BasePt.Y - 1, Floor_Rev[1].WallMember_Rev[i].MemRein[j].BasePt.Z));
                                    dimension2 = Doc.Create.NewDimension(Doc.ActiveView, line2, RefArray2);
                                    dimension2.DimensionType = dimtypein;
                                    MathCal.adjustDimension(Doc, dimension2, Doc.ActiveView);
                                }
                                //T型墙
                                else if (Floor_Rev[1].WallMember_Rev[i].WallMemberType.TypeName == "T" || Floor_Rev[1].WallMember_Rev[i].WallMemberType.TypeName == "T-b")
                                {
                                    // T and T-b members share this branch. Their first line never
                                    // consults a link flag, so m1 stays 0 and the offset is (170 +
                                    // B1/2 + B2 + B3) / 304.8.
                                    double m1 = 0;
                                    // Both T dimensions always get exactly four faces, with no
                                    // length checks.
                                    ReferenceArray RefArray2 = new ReferenceArray();
                                    RefArray2.Append(Reference.ParseFromStableRepresentation(Doc, IdInsStr + ":SOLID:" + IdGeoStr + ":FACE:5634"));
                                    RefArray2.Append(Reference.ParseFromStableRepresentation(Doc, IdInsStr + ":SOLID:" + IdGeoStr + ":FACE:2164"));
                                    RefArray2.Append(Reference.ParseFromStableRepresentation(Doc, IdInsStr + ":SOLID:" + IdGeoStr + ":FACE:4631"));
                                    RefArray2.Append(Reference.ParseFromStableRepresentation(Doc, IdInsStr + ":SOLID:" + IdGeoStr + ":FACE:2132"));
                                    Line line2 = null;
                                    line2 = Line.CreateBound(new XYZ(Floor_Rev[1].WallMember_Rev[i].MemRein[j].BasePt.X, Floor_Rev[1].WallMember_Rev[i].MemRein[j].BasePt.Y - (170 + Floor_Rev[1].WallMember_Rev[i].WallMemberType.B1 / 2 + Floor_Rev[1].WallMember_Rev[i].WallMemberType.B2 + Floor_Rev[1].WallMember_Rev[i].WallMemberType.B3) / 304.8 - m1, Floor_Rev[1].WallMember_Rev[i].MemRein[j].BasePt.Z), new XYZ(Floor_Rev[1].WallMember_Rev[i].MemRein[j].BasePt.X + 1, Floor_Rev[1].WallMember_Rev[i].MemRein[j].BasePt.Y - (170 + Floor_Rev[1].WallMember_Rev[i].WallMemberType.B1 / 2 + Floor_Rev[1].WallMember_Rev[i].WallMemberType.B2 + Floor_Rev[1].WallMember_Rev[i].WallMemberType.B3) / 304.8 - m1, Floor_Rev[1].WallMember_Rev[i].MemRein[j].BasePt.Z));
                                    Dimension dimension2 = Doc.Create.NewDimension(Doc.ActiveView, line2, RefArray2);
                                    dimension2.DimensionType = dimtypein;
                                    MathCal.adjustDimension(Doc, dimension2, Doc.ActiveView);
                                    m1 = 0;
                                    // Only the Y-measuring line of a T member reacts to a link
                                    // flag, ifLink_L.
                                    if (Floor_Rev[1].WallMember_Rev[i].WallMemberType.ifLink_L == 1)
                                    {
                                        m1 = 0.49212598425196846;
                                    }
                                    RefArray2 = new ReferenceArray();
                                    RefArray2.Append(Reference.ParseFromStableRepresentation(Doc, IdInsStr + ":SOLID:" + IdGeoStr + ":FACE:12234"));
                                    RefArray2.Append(Reference.ParseFromStableRepresentation(Doc, IdInsStr + ":SOLID:" + IdGeoStr + ":FACE:3370"));
                                    RefArray2.Append(Reference.ParseFromStableRepresentation(Doc, IdInsStr + ":SOLID:" + IdGeoStr + ":FACE:12190"));
                                    RefArray2.Append(Reference.ParseFromStableRepresentation(Doc, IdInsStr + ":SOLID:" + IdGeoStr + ":FACE:12146"));
                                    // This uses the same H2/2 + H1 offset as the Z branch.
                                    line2 = Line.CreateBound(new XYZ(Floor_Rev[1].WallMember_Rev[i].MemRein[j].BasePt.X - (170 + Floor_Rev[1].WallMember_Rev[i].WallMemberType.H2 / 2 + Floor_Rev[1].WallMember_Rev[i].WallMemberType.H1) / 304.8 - m1, Floor_Rev[1].WallMember_Rev[i].MemRein[j].BasePt.Y, Floor_Rev[1].WallMember_Rev[i].MemRein[j].BasePt.Z), new XYZ(Floor_Rev[1].WallMember_Rev[i].MemRein[j].BasePt.X - (170 + Floor_Rev[1].WallMember_Rev[i].WallMemberType.H2 / 2 + Floor_Rev[1].WallMember_Rev[i].WallMemberType.H1) / 304.8 - m1, Floor_Rev[1].WallMember_Rev[i].MemRein[j].BasePt.Y - 1, Floor_Rev[1].WallMember_Rev[i].MemRein[j].BasePt.Z));
                                    dimension2 = Doc.Create.NewDimension(Doc.ActiveView, line2, RefArray2);
                                    dimension2.DimensionType = dimtypein;
                                    MathCal.adjustDimension(Doc, dimension2, Doc.ActiveView);
                                }
                                //L型墙
                                else if (Floor_Rev[1].WallMember_Rev[i].WallMemberType.TypeName == "L" || Floor_Rev[1].WallMember_Rev[i].WallMemberType.TypeName == "L-b")
                                {
                                    double m1 = 0;
                                    // L and L-b members take the first line's extra offset from
                                    // ifLink_RD instead of ifLink_D.
                                    if (Floor_Rev[1].WallMember_Rev[i].WallMemberType.ifLink_RD == 1)
                                    {
                                        m1 = 0.49212598425196846;
                                    }
                                    ReferenceArray RefArray2 = new ReferenceArray();
                                    // Only the H1-gated face is optional. The other four are
                                    // always appended, so this dimension has four or five
                                    // references.
                                    if (Floor_Rev[1].WallMember_Rev[i].WallMemberType.H1 > 10)
                                    {
                                        RefArray2.Append(Reference.ParseFromStableRepresentation(Doc, IdInsStr + ":SOLID:" + IdGeoStr + ":FACE:4295"));
                                    }
                                    RefArray2.Append(Reference.ParseFromStableRepresentation(Doc, IdInsStr + ":SOLID:" + IdGeoStr + ":FACE:2164"));
                                    RefArray2.Append(Reference.ParseFromStableRepresentation(Doc, IdInsStr + ":SOLID:" + IdGeoStr + ":FACE:4631"));
                                    RefArray2.Append(Reference.ParseFromStableRepresentation(Doc, IdInsStr + ":SOLID:" + IdGeoStr + ":FACE:4061"));
                                    RefArray2.Append(Reference.ParseFromStableRepresentation(Doc, IdInsStr + ":SOLID:" + IdGeoStr + ":FACE:2132"));
                                    Line line2 = null;
                                    // This offset uses B2/2 + B3 instead of B1/2 + B2. With B2 =
                                    // 200, B3 = 300 and no flag, it is 570 / 304.8 ≈ 1.870.
                                    line2 = Line.CreateBound(new XYZ(Floor_Rev[1].WallMember_Rev[i].MemRein[j].BasePt.X, Floor_Rev[1].WallMember_Rev[i].MemRein[j].BasePt.Y - (170 + Floor_Rev[1].WallMember_Rev[i].WallMemberType.B2 / 2 + Floor_Rev[1].WallMember_Rev[i].WallMemberType.B3) / 304.8 - m1, Floor_Rev[1].WallMember_Rev[i].MemRein[j].BasePt.Z), new XYZ(Floor_Rev[1].WallMember_Rev[i].MemRein[j].BasePt.X + 1, Floor_Rev[1].WallMember_Rev[i].MemRein[j].BasePt.Y - (170 + Floor_Rev[1].WallMember_Rev[i].WallMemberType.B2 / 2 + Floor_Rev[1].WallMember_Rev[i].WallMemberType.B3) / 304.8 - m1, Floor_Rev[1].WallMember_Rev[i].MemRein[j].BasePt.Z));
                                    Dimension dimension2 = Doc.Create.NewDimension(Doc.ActiveView, line2, RefArray2);
                                    dimension2.DimensionType = dimtypein;
                                    MathCal.adjustDimension(Doc, dimension2, Doc.ActiveView);
                                    m1 = 0;
                                    if (Floor_Rev[1].WallMember_Rev[i].WallMemberType.ifLink_L == 1)
                                    {
                                        m1 = 0.49212598425196846;
                                    }
                                    RefArray2 = new ReferenceArray();
                                    // The second L dimension always has four faces and uses the
                                    // same Y-line offset formula as the Z and T branches.
                                    RefArray2.Append(Reference.ParseFromStableRepresentation(Doc, IdInsStr + ":SOLID:" + IdGeoStr + ":FACE:4469"));
                                    RefArray2.Append(Reference.ParseFromStableRepresentation(Doc, IdInsStr + ":SOLID:" + IdGeoStr + ":FACE:12234"));
                                    RefArray2.Append(Reference.ParseFromStableRepresentation(Doc, IdInsStr + ":SOLID:" + IdGeoStr + ":FACE:3370"));
                                    RefArray2.Append(Reference.ParseFromStableRepresentation(Doc, IdInsStr + ":SOLID:" + IdGeoStr + ":FACE:12146"));
                                    line2 = Line.CreateBound(new XYZ(Floor_Rev[1].WallMember_Rev[i].MemRein[j].BasePt.X - (170 + Floor_Rev[1].WallMember_Rev[i].WallMemberType.H2 / 2 + Floor_Rev[1].WallMember_Rev[i].WallMemberType.H1) / 304.8 - m1, Floor_Rev[1].WallMember_Rev[i].MemRein[j].BasePt.Y, Floor_Rev[1].WallMember_Rev[i].MemRein[j].BasePt.Z), new XYZ(Floor_Rev[1].WallMember_Rev[i].MemRein[j].BasePt.X - (170 + Floor_Rev[1].WallMember_Rev[i].WallMemberType.H2 / 2 + Floor_Rev[1].WallMember_Rev[i].WallMemberType.H1) / 304.8 - m1, Floor_Rev[1].WallMember_Rev[i].MemRein[j].BasePt.Y - 1, Floor_Rev[1].WallMember_Rev[i].MemRein[j].BasePt.Z));
                                    dimension2 = Doc.Create.NewDimension(Doc.ActiveView, line2, RefArray2);
                                    dimension2.DimensionType = dimtypein;
                                    MathCal.adjustDimension(Doc, dimension2, Doc.ActiveView);
                                }
                                //U型墙
                                else if (Floor_Rev[1].WallMember_Rev[i].WallMemberType.TypeName == "U" || Floor_Rev[1].WallMember_Rev[i].WallMemberType.TypeName == "U-b")
                                {
                                    double m1 = 0;
                                    // For U and U-b members, the flag consulted depends on which
                                    // of B2 and B3 is larger: ifLink_MD when B2 >= B3, otherwise
                                    // ifLink_RD. On a tie the MD test runs first. If that flag
                                    // isn't 1, the else-if still checks ifLink_RD, because B3 >=
                                    // B2 also holds.
                                    if (Floor_Rev[1].WallMember_Rev[i].WallMemberType.B2 >= Floor_Rev[1].WallMember_Rev[i].WallMemberType.B3 && Floor_Rev[1].WallMember_Rev[i].WallMemberType.ifLink_MD == 1)
                                    {
                                        m1 = 0.49212598425196846;
                                    }
                                    else if (Floor_Rev[1].WallMember_Rev[i].WallMemberType.B3 >= Floor_Rev[1].WallMember_Rev[i].WallMemberType.B2 && Floor_Rev[1].WallMember_Rev[i].WallMemberType.ifLink_RD == 1)
                                    {
                                        m1 = 0.49212598425196846;
                                    }
                                    ReferenceArray RefArray2 = new ReferenceArray();
                                    // As in the L branch, only the H1-gated face is optional,
                                    // though it uses a different face index here.
                                    if (Floor_Rev[1].WallMember_Rev[i].WallMemberType.H1 > 10)
                                    {
                                        RefArray2.Append(Reference.ParseFromStableRepresentation(Doc, IdInsStr + ":SOLID:" + IdGeoStr + ":FACE:4469"));
                                    }
                                    RefArray2.Append(Reference.ParseFromStableRepresentation(Doc, IdInsStr + ":SOLID:" + IdGeoStr + ":FACE:2164"));
                                    RefArray2.Append(Reference.ParseFromStableRepresentation(Doc, IdInsStr + ":SOLID:" + IdGeoStr + ":FACE:4631"));
                                    RefArray2.Append(Reference.ParseFromStableRepresentation(Doc, IdInsStr + ":SOLID:" + IdGeoStr + ":FACE:4061"));
                                    RefArray2.Append(Reference.ParseFromStableRepresentation(Doc, IdInsStr + ":SOLID:" + IdGeoStr + ":FACE:2132"));
                                    Line line2 = null;
                                    // Math.Max(B2, B3) mirrors the flag choice above, so the
                                    // offset uses the larger of the two. With B1 = 200, B2 = 300
                                    // and B3 = 500, it is (170 + 100 + 500) / 304.8 = 770 / 304.8
                                    // ≈ 2.526.
                                    line2 = Line.CreateBound(new XYZ(Floor_Rev[1].WallMember_Rev[i].MemRein[j].BasePt.X, Floor_Rev[1].WallMember_Rev[i].MemRein[j].BasePt.Y - (170 + Floor_Rev[1].WallMember_Rev[i].WallMemberType.B1 / 2 + Math.Max(Floor_Rev[1].WallMember_Rev[i].WallMemberType.B2, Floor_Rev[1].WallMember_Rev[i].WallMemberType.B3)) / 304.8 - m1, Floor_Rev[1].WallMember_Rev[i].MemRein[j].BasePt.Z), new XYZ(Floor_Rev[1].WallMember_Rev[i].MemRein[j].BasePt.X + 1, Floor_Rev[1].WallMember_Rev[i].MemRein[j].BasePt.Y - (170 + Floor_Rev[1].WallMember_Rev[i].WallMemberType.B1 / 2 + Math.Max(Floor_Rev[1].WallMember_Rev[i].WallMemberType.B2, Floor_Rev[1].WallMember_Rev[i].WallMemberType.B3)) / 304.8 - m1, Floor_Rev[1].WallMember_Rev[i].MemRein[j].BasePt.Z));
                                    Dimension dimension2 = Doc.Create.NewDimension(Doc.ActiveView, line2, RefArray2);
                                    dimension2.DimensionType = dimtypein;
                                    MathCal.adjustDimension(Doc, dimension2, Doc.ActiveView);
                                    m1 = 0;
                                    if (Floor_Rev[1].WallMember_Rev[i].WallMemberType.ifLink_L == 1)
                                    {
                                        m1 = 0.49212598425196846;
                                    }
                                    RefArray2 = new ReferenceArray();
                                    RefArray2.Append(Reference.ParseFromStableRepresentation(Doc, IdInsStr + ":SOLID:" + IdGeoStr + ":FACE:12234"));
                                    RefArray2.Append(Reference.ParseFromStableRepresentation(Doc, IdInsStr + ":SOLID:" + IdGeoStr + ":FACE:3370"));
                                    RefArray2.Append(Reference.ParseFromStableRepresentation(Doc, IdInsStr + ":SOLID:" + IdGeoStr + ":FACE:12146"));
                                    RefArray2.Append(Reference.ParseFromStableRepresentation(Doc, IdInsStr + ":SOLID:" + IdGeoStr + ":FACE:12190"));
                                    // The Y-measuring line uses the shared (170 + H2/2 + H1) /
                                    // 304.8 + m1 offset, with four fixed faces.
                                    line2 = Line.CreateBound(new XYZ(Floor_Rev[1].WallMember_Rev[i].MemRein[j].BasePt.X - (170 + Floor_Rev[1].WallMember_Rev[i].WallMemberType.H2 / 2 + Floor_Rev[1].WallMember_Rev[i].WallMemberType.H1) / 304.8 - m1, Floor_Rev[1].WallMember_Rev[i].MemRein[j].BasePt.Y, Floor_Rev[1].WallMember_Rev[i].MemRein[j].BasePt.Z), new XYZ(Floor_Rev[1].WallMember_Rev[i].MemRein[j].BasePt.X - (170 + Floor_Rev[1].WallMember_Rev[i].WallMemberType.H2 / 2 + Floor_Rev[1].WallMember_Rev[i].WallMemberType.H1) / 304.8 - m1, Floor_Rev[1].WallMember_Rev[i].MemRein[j].BasePt.Y - 1, Floor_Rev[1].WallMember_Rev[i].MemRein[j].BasePt.Z));
                                    dimension2 = Doc.Create.NewDimension(Doc.ActiveView, line2, RefArray2);
                                    dimension2.DimensionType = dimtypein;
                                    MathCal.adjustDimension(Doc, dimension2, Doc.ActiveView);
                                }
                                //十字形墙
                                else if (Floor_Rev[1].WallMember_Rev[i].WallMemberType.TypeName == "十字")
                                {
                                    // Cross-shaped members use ifLink_D for the first line and put
                                    // four fixed faces on each dimension, with no length checks.
                                    double m1 = 0;
                                    if (Floor_Rev[1].WallMember_Rev[i].WallMemberType.ifLink_D == 1)
                                    {
                                        m1 = 0.49212598425196846;
                                    }
                                    ReferenceArray RefArray2 = new ReferenceArray();
                                    RefArray2.Append(Reference.ParseFromStableRepresentation(Doc, IdInsStr + ":SOLID:" + IdGeoStr + ":FACE:4295"));
                                    RefArray2.Append(Reference.ParseFromStableRepresentation(Doc, IdInsStr + ":SOLID:" + IdGeoStr + ":FACE:2164"));
                                    RefArray2.Append(Reference.ParseFromStableRepresentation(Doc, IdInsStr + ":SOLID:" + IdGeoStr + ":FACE:4631"));
                                    RefArray2.Append(Reference.ParseFromStableRepresentation(Doc, IdInsStr + ":SOLID:" + IdGeoStr + ":FACE:4215"));
                                    Line line2 = null;
                                    // This uses the same B2/2 + B3 offset as the L branch.
                                    line2 = Line.CreateBound(new XYZ(Floor_Rev[1].WallMember_Rev[i].MemRein[j].BasePt.X, Floor_Rev[1].WallMember_Rev[i].MemRein[j].BasePt.Y - (170 + Floor_Rev[1].WallMember_Rev[i].WallMemberType.B2 / 2 + Floor_Rev[1].WallMember_Rev[i].WallMemberType.B3) / 304.8 - m1, Floor_Rev[1].WallMember_Rev[i].MemRein[j].BasePt.Z), new XYZ(Floor_Rev[1].WallMember_Rev[i].MemRein[j].BasePt.X + 1, Floor_Rev[1].WallMember_Rev[i].MemRein[j].BasePt.Y - (170 + Floor_Rev[1].WallMember_Rev[i].WallMemberType.B2 / 2 + Floor_Rev[1].WallMember_Rev[i].WallMemberType.B3) / 304.8 - m1, Floor_Rev[1].WallMember_Rev[i].MemRein[j].BasePt.Z));
                                    Dimension dimension2 = Doc.Create.NewDimension(Doc.ActiveView, line2, RefArray2);
                                    dimension2.DimensionType = dimtypein;
                                    MathCal.adjustDimension(Doc, dimension2, Doc.ActiveView);
                                    m1 = 0;
                                    if (Floor_Rev[1].WallMember_Rev[i].WallMemberType.ifLink_L == 1)
                                    {
                                        m1 = 0.49212598425196846;
                                    }
                                    RefArray2 = new ReferenceArray();
                                    RefArray2.Append(Reference.ParseFromStableRepresentation(Doc, IdInsStr + ":SOLID:" + IdGeoStr + ":FACE:4061"));
                                    RefArray2.Append(Reference.ParseFromStableRepresentation(Doc, IdInsStr + ":SOLID:" + IdGeoStr + ":FACE:12234"));
                                    RefArray2.Append(Reference.ParseFromStableRepresentation(Doc, IdInsStr + ":SOLID:" + IdGeoStr + ":FACE:3370"));
                                    RefArray2.Append(Reference.ParseFromStableRepresentation(Doc, IdInsStr + ":SOLID:" + IdGeoStr + ":FACE:4469"));
                                    // This uses the same H2/2 + H1 offset as the Z, T, L and U
                                    // branches.
                                    line2 = Line.CreateBound(new XYZ(Floor_Rev[1].WallMember_Rev[i].MemRein[j].BasePt.X - (170 + Floor_Rev[1].WallMember_Rev[i].WallMemberType.H2 / 2 + Floor_Rev[1].WallMember_Rev[i].WallMemberType.H1) / 304.8 - m1, Floor_Rev[1].WallMember_Rev[i].MemRein[j].BasePt.Y, Floor_Rev[1].WallMember_Rev[i].MemRein[j].BasePt.Z), new XYZ(Floor_Rev[1].WallMember_Rev[i].MemRein[j].BasePt.X - (170 + Floor_Rev[1].WallMember_Rev[i].WallMemberType.H2 / 2 + Floor_Rev[1].WallMember_Rev[i].WallMemberType.H1) / 304.8 - m1, Floor_Rev[1].WallMember_Rev[i].MemRein[j].BasePt.Y - 1, Floor_Rev[1].WallMember_Rev[i].MemRein[j].BasePt.Z));
                                    dimension2 = Doc.Create.NewDimension(Doc.ActiveView, line2, RefArray2);
                                    dimension2.DimensionType = dimtypein;
                                    MathCal.adjustDimension(Doc, dimension2, Doc.ActiveView);
                                }
                                //一字形墙V2
                                else if (Floor_Rev[1].WallMember_Rev[i].WallMemberType.TypeName == "一字V2")
                                {
                                    // 一字V2 members have the most optional faces. On the
                                    // X-measuring dimension, the faces tied to H2, H1, H4 and H5
                                    // are each added only when that length exceeds 10, so it
                                    // carries two to six references.
                                    double m1 = 0;
                                    if (Floor_Rev[1].WallMember_Rev[i].WallMemberType.ifLink_D == 1)
                                    {
                                        m1 = 0.49212598425196846;
                                    }
                                    ReferenceArray RefArray2 = new ReferenceArray();
                                    if (Floor_Rev[1].WallMember_Rev[i].WallMemberType.H2 > 10)
                                    {
                                        RefArray2.Append(Reference.ParseFromStableRepresentation(Doc, IdInsStr + ":SOLID:" + IdGeoStr + ":FACE:4791"));
                                    }
                                    if (Floor_Rev[1].WallMember_Rev[i].WallMemberType.H1 > 10)
                                    {
                                        RefArray2.Append(Reference.ParseFromStableRepresentation(Doc, IdInsStr + ":SOLID:" + IdGeoStr + ":FACE:4833"));
                                    }
                                    RefArray2.Append(Reference.ParseFromStableRepresentation(Doc, IdInsStr + ":SOLID:" + IdGeoStr + ":FACE:4469"));
                                    RefArray2.Append(Reference.ParseFromStableRepresentation(Doc, IdInsStr + ":SOLID:" + IdGeoStr + ":FACE:4295"));
                                    if (Floor_Rev[1].WallMember_Rev[i].WallMemberType.H4 > 10)
                                    {
                                        RefArray2.Append(Reference.ParseFromStableRepresentation(Doc, IdInsStr + ":SOLID:" + IdGeoStr + ":FACE:4859"));
                                    }
                                    if (Floor_Rev[1].WallMember_Rev[i].WallMemberType.H5 > 10)
                                    {
                                        RefArray2.Append(Reference.ParseFromStableRepresentation(Doc, IdInsStr + ":SOLID:" + IdGeoStr + ":FACE:4885"));
                                    }
                                    Line line2 = null;
                                    // The offset here is (170 + B2/2 + B3 + B4) / 304.8 + m1. For
                                    // example, B2 = 200, B3 = 100 and B4 = 100 give 400 / 304.8 ≈
                                    // 1.312.
                                    line2 = Line.CreateBound(new XYZ(Floor_Rev[1].WallMember_Rev[i].MemRein[j].BasePt.X, Floor_Rev[1].WallMember_Rev[i].MemRein[j].BasePt.Y - (170 + Floor_Rev[1].WallMember_Rev[i].WallMemberType.B2 / 2 + Floor_Rev[1].WallMember_Rev[i].WallMemberType.B3 + Floor_Rev[1].WallMember_Rev[i].WallMemberType.B4) / 304.8 - m1, Floor_Rev[1].WallMember_Rev[i].MemRein[j].BasePt.Z), new XYZ(Floor_Rev[1].WallMember_Rev[i].MemRein[j].BasePt.X + 1, Floor_Rev[1].WallMember_Rev[i].MemRein[j].BasePt.Y - (170 + Floor_Rev[1].WallMember_Rev[i].WallMemberType.B2 / 2 + Floor_Rev[1].WallMember_Rev[i].WallMemberType.B3 + Floor_Rev[1].WallMember_Rev[i].WallMemberType.B4) / 304.8 - m1, Floor_Rev[1].WallMember_Rev[i].MemRein[j].BasePt.Z));
                                    Dimension dimension2 = Doc.Create.NewDimension(Doc.ActiveView, line2, RefArray2);
                                    dimension2.DimensionType = dimtypein;
                                    MathCal.adjustDimension(Doc, dimension2, Doc.ActiveView);
                                    m1 = 0;
                                    if (Floor_Rev[1].WallMember_Rev[i].WallMemberType.ifLink_L == 1)
                                    {
                                        m1 = 0.49212598425196846;
                                    }
                                    RefArray2 = new ReferenceArray();
                                    // The Y-measuring dimension always has faces 5836 and 5862. It
                                    // adds the B1-, B3- and B4-gated faces when those lengths
                                    // exceed 10, giving two to five references.
                                    RefArray2.Append(Reference.ParseFromStableRepresentation(Doc, IdInsStr + ":SOLID:" + IdGeoStr + ":FACE:5836"));
                                    if (Floor_Rev[1].WallMember_Rev[i].WallMemberType.B1 > 10)
                                    {
                                        RefArray2.Append(Reference.ParseFromStableRepresentation(Doc, IdInsStr + ":SOLID:" + IdGeoStr + ":FACE:4215"));
                                    }
                                    RefArray2.Append(Reference.ParseFromStableRepresentation(Doc, IdInsStr + ":SOLID:" + IdGeoStr + ":FACE:5862"));
                                    if (Floor_Rev[1].WallMember_Rev[i].WallMemberType.B3 > 10)
                                    {
                                        RefArray2.Append(Reference.ParseFromStableRepresentation(Doc, IdInsStr + ":SOLID:" + IdGeoStr + ":FACE:5888"));
                                    }
                                    if (Floor_Rev[1].WallMember_Rev[i].WallMemberType.B4 > 10)
                                    {
                                        RefArray2.Append(Reference.ParseFromStableRepresentation(Doc, IdInsStr + ":SOLID:" + IdGeoStr + ":FACE:5914"));
                                    }
                                    // This offset has three size terms, (170 + H3/2 + H1 + H2) /
                                    // 304.8 + m1, so the line sits further left than in the
                                    // two-term branches.
                                    line2 = Line.CreateBound(new XYZ(Floor_Rev[1].WallMember_Rev[i].MemRein[j].BasePt.X - (170 + Floor_Rev[1].WallMember_Rev[i].WallMemberType.H3 / 2 + Floor_Rev[1].WallMember_Rev[i].WallMemberType.H1 + Floor_Rev[1].WallMember_Rev[i].WallMemberType.H2) / 304.8 - m1, Floor_Rev[1].WallMember_Rev[i].MemRein[j].BasePt.Y, Floor_Rev[1].WallMember_Rev[i].MemRein[j].BasePt.Z), new XYZ(Floor_Rev[1].WallMember_Rev[i].MemRein[j].BasePt.X - (170 + Floor_Rev[1].WallMember_Rev[i].WallMemberType.H3 / 2 + Floor_Rev[1].WallMember_Rev[i].WallMemberType.H1 + Floor_Rev[1].WallMember_Rev[i].WallMemberType.H2) / 304.8 - m1, Floor_Rev[1].WallMember_Rev[i].MemRein[j].BasePt.Y - 1, Floor_Rev[1].WallMember_Rev[i].MemRein[j].BasePt.Z));
                                    dimension2 = Doc.Create.NewDimension(Doc.ActiveView, line2, RefArray2);
                                    dimension2.DimensionType = dimtypein;
                                    MathCal.adjustDimension(Doc, dimension2, Doc.ActiveView);
                                }
                                //一字柱垛
                                else if (Floor_Rev[1].WallMember_Rev[i].WallMemberType.TypeName == "一字柱垛")
                                {
                                    // 一字柱垛 members get two dimensions of two faces each. The first
                                    // never consults a link flag, so m1 is 0 and the offset is
                                    // (170 + B/2) / 304.8, using the single size field B.
                                    double m1 = 0;
                                    ReferenceArray RefArray2 = new ReferenceArray();
                                    RefArray2.Append(Reference.ParseFromStableRepresentation(Doc, IdInsStr + ":SOLID:" + IdGeoStr + ":FACE:3214"));
                                    RefArray2.Append(Reference.ParseFromStableRepresentation(Doc, IdInsStr + ":SOLID:" + IdGeoStr + ":FACE:3240"));
                                    Line line2 = null;
                                    line2 = Line.CreateBound(new XYZ(Floor_Rev[1].WallMember_Rev[i].MemRein[j].BasePt.X, Floor_Rev[1].WallMember_Rev[i].MemRein[j].BasePt.Y - (170 + Floor_Rev[1].WallMember_Rev[i].WallMemberType.B / 2) / 304.8 - m1, Floor_Rev[1].WallMember_Rev[i].MemRein[j].BasePt.Z), new XYZ(Floor_Rev[1].WallMember_Rev[i].MemRein[j].BasePt.X + 1, Floor_Rev[1].WallMember_Rev[i].MemRein[j].BasePt.Y - (170 + Floor_Rev[1].WallMember_Rev[i].WallMemberType.B / 2) / 304.8 - m1, Floor_Rev[1].WallMember_Rev[i].MemRein[j].BasePt.Z));
                                    Dimension dimension2 = Doc.Create.NewDimension(Doc.ActiveView, line2, RefArray2);
                                    dimension2.DimensionType = dimtypein;
                                    MathCal.adjustDimension(Doc, dimension2, Doc.ActiveView);
                                    // m1 is not reset here, but it is still 0 from above, so only
                                    // ifLink_L can change it.
                                    if (Floor_Rev[1].WallMember_Rev[i].WallMemberType.ifLink_L == 1)
                                    {
                                        m1 = 0.49212598425196846;
                                    }
                                    RefArray2 = new ReferenceArray();
                                    RefArray2.Append(Reference.ParseFromStableRepresentation(Doc, IdInsStr + ":SOLID:" + IdGeoStr + ":FACE:3266"));
                                    RefArray2.Append(Reference.ParseFromStableRepresentation(Doc, IdInsStr + ":SOLID:" + IdGeoStr + ":FACE:3292"));
                                    // 0.5577427821522309 equals 170 / 304.8. This line therefore
                                    // sits at the base 170 offset with no size term, plus m1 when
                                    // ifLink_L is 1.
                                    line2 = Line.CreateBound(new XYZ(Floor_Rev[1].WallMember_Rev[i].MemRein[j].BasePt.X - 0.5577427821522309 - m1, Floor_Rev[1].WallMember_Rev[i].MemRein[j].BasePt.Y, Floor_Rev[1].WallMember_Rev[i].MemRein[j].BasePt.Z), new XYZ(Floor_Rev[1].WallMember_Rev[i].MemRein[j].BasePt.X - 0.5577427821522309 - m1, Floor_Rev[1].WallMember_Rev[i].MemRein[j].BasePt.Y - 1, Floor_Rev[1].WallMember_Rev[i].MemRein[j].BasePt.Z));
                                    dimension2 = Doc.Create.NewDimension(Doc.ActiveView, line2, RefArray2);
                                    dimension2.DimensionType = dimtypein;
                                    MathCal.adjustDimension(Doc, dimension2, Doc.ActiveView);
                                }
                                // Setting k past Refers.Count ends the pick scan for this entry at
                                // the first matching pick. Repeated picks of one instance
                                // therefore yield one set of dimensions per entry. A type name
                                // that matches no branch still ends the scan but adds nothing.
                                k = Refers.Count + 2;
                            }
                        }
                    }
                }
            }
            // Commit is reached only when every pick, parse and dimension above succeeded. Any
            // exception skips it, so the dimensions never persist, while the tokens already
            // written to MemRein entries remain in memory.
            transaction.Commit();
        }
        catch
        {
        }
        finally
        {
            // Disposing a transaction that was started and not committed rolls it back.
            transaction?.Dispose();
        }
    }
    #endregion
    }
}
