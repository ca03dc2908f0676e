/*
 * Reads the wall members and common walls placed in the view of `Floor_Rev[1]` from a Revit
 * document into that floor's 1-based arrays. Each qualifying family instance is appended by
 * incrementing a counter and resizing the array to counter + 1, so slot 0 is never filled. Lengths
 * and coordinates are converted from Revit's internal feet to millimetres with the factor 304.8.
 * `GetWallMemberInfor_Rev` and the first `GetCommonWallInfor_Rev` only append, while the overload
 * taking a bool first empties the common-wall array and then, for each common wall, merges values
 * from parallel, overlapping walls already held in `Floor_Rev[1].Wall_Rev`.
 * `Floor_Rev[1].view_Rev` must be set before any of them runs, and `Wall_Rev` must be filled
 * before the bool overload runs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using CommonBase;
using CommonBaseAssembly;
using CommonDataInterface;
using CommonMethod;
using CommonProjectAssembly;
using CommonWallAssembly;
using Line = Autodesk.Revit.DB.Line;

namespace WallDesign
{
    public partial class CSimWallProject : ProjectAssembly
    {
        /// <summary>
        /// Appends one `CSimWallMember_Rev` to `Floor_Rev[1].WallMember_Rev` for every family
        /// instance owned by `Floor_Rev[1].view_Rev` whose name equals one of eleven lookup
        /// strings. It copies that instance's dimensions, integer flags, name, position and
        /// rotation into the member. Each dimension that rounds to 0 mm adds a warning to
        /// `ErrorList`. The counter is never reset here, so a second call appends the same
        /// instances again after the existing ones.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]

        public void GetWallMemberInfor_Rev(Document Doc, List<ErrorOrWarningInfo> ErrorList)
        {
            // The collector spans the whole document; narrowing to one view happens per element
            // below through `OwnerViewId`.
            FilteredElementCollector filteredElementCollector = new FilteredElementCollector(Doc);
            filteredElementCollector.WherePasses(new ElementClassFilter(typeof(FamilyInstance)));
            foreach (Element element in filteredElementCollector.ToElements())
            {
                FamilyInstance familyInstance = element as FamilyInstance;
                // Only view-specific instances drawn in this floor's view pass. Model instances
                // carry an invalid owner view id and never match.
                if (familyInstance.OwnerViewId == Floor_Rev[1].view_Rev.Id)
                {
                    // The comparison is exact and case-sensitive on the instance name. The same
                    // eleven entries decide which instances count as wall members.
                    if (familyInstance.Name == StringTable.StringLookup.SWmYZkA9lr(2286) || familyInstance.Name == StringTable.StringLookup.SWmYZkA9lr(2350) || familyInstance.Name == StringTable.StringLookup.SWmYZkA9lr(2414) || familyInstance.Name == StringTable.StringLookup.SWmYZkA9lr(2478) || familyInstance.Name == StringTable.StringLookup.SWmYZkA9lr(2560) || familyInstance.Name == StringTable.StringLookup.SWmYZkA9lr(2656) || familyInstance.Name == StringTable.StringLookup.SWmYZkA9lr(2744) || familyInstance.Name == StringTable.StringLookup.SWmYZkA9lr(2832) || familyInstance.Name == StringTable.StringLookup.SWmYZkA9lr(2578) || familyInstance.Name == StringTable.StringLookup.SWmYZkA9lr(2672) || familyInstance.Name == StringTable.StringLookup.SWmYZkA9lr(2760))
                    {
                        // `WallMemberNum_Rev` is both the count and the index of the newest
                        // member. With 3 members stored, the array has length 4 (slots 1–3 in
                        // use). The fourth match raises the count to 4, resizes to length 5 and
                        // fills slot 4.
                        Floor_Rev[1].WallMemberNum_Rev++;
                        Array.Resize<CSimWallMember_Rev>(ref Floor_Rev[1].WallMember_Rev, Floor_Rev[1].WallMemberNum_Rev + 1);
                        Floor_Rev[1].WallMember_Rev[Floor_Rev[1].WallMemberNum_Rev] = new CSimWallMember_Rev();
                        Floor_Rev[1].WallMember_Rev[Floor_Rev[1].WallMemberNum_Rev].MemberNum = Floor_Rev[1].WallMemberNum_Rev;
                        Floor_Rev[1].WallMember_Rev[Floor_Rev[1].WallMemberNum_Rev].WallMemberType.TypeName = familyInstance.Name;
                        // The member keeps a reference to the Revit instance itself, so later code
                        // can reach the element through it.
                        Floor_Rev[1].WallMember_Rev[Floor_Rev[1].WallMemberNum_Rev].WallMemberType.familyIns = familyInstance;
                        // Every parameter is tested against every name independently. If two
                        // parameters share a name, the one visited last in Revit's iteration order
                        // wins.
                        foreach (object obj in familyInstance.Parameters)
                        {
                            Parameter parameter = (Parameter)obj;
                            if (parameter.Definition.Name == StringTable.StringLookup.SWmYZkA9lr(5368))
                            {
                                // Feet become whole millimetres. `Convert.ToInt32` rounds half to
                                // even, so 0.25 ft gives 76.2 → 76, and 0.0016 ft gives 0.49 → 0,
                                // which triggers the warning below.
                                int num = Convert.ToInt32(parameter.AsDouble() * 304.8);
                                bool flag = num == 0;
                                if (flag)
                                {
                                    // The warning uses the instance's location point and passes
                                    // 3.2808398950131235, which is 1000 mm in feet. Every zero
                                    // dimension adds its own entry, so one instance can produce
                                    // several warnings.
                                    ErrorOrWarningInfo item = new ErrorOrWarningInfo(Floor_Rev[1].view_Rev, StringTable.StringLookup.SWmYZkA9lr(5374), StringTable.StringLookup.SWmYZkA9lr(5388), (familyInstance.Location as LocationPoint).Point, 3.2808398950131235);
                                    ErrorList.Add(item);
                                }
                                // The value is stored even when it is zero; the warning does not
                                // stop the member from being kept.
                                Floor_Rev[1].WallMember_Rev[Floor_Rev[1].WallMemberNum_Rev].WallMemberType.B = Convert.ToInt32(parameter.AsDouble() * 304.8);
                            }
                            if (parameter.Definition.Name == StringTable.StringLookup.SWmYZkA9lr(5418))
                            {
                                int num2 = Convert.ToInt32(parameter.AsDouble() * 304.8);
                                bool flag2 = num2 == 0;
                                if (flag2)
                                {
                                    ErrorOrWarningInfo item2 = new ErrorOrWarningInfo(Floor_Rev[1].view_Rev, StringTable.StringLookup.SWmYZkA9lr(5374), StringTable.StringLookup.SWmYZkA9lr(5388), (familyInstance.Location as LocationPoint).Point, 3.2808398950131235);
                                    ErrorList.Add(item2);
                                }
                                Floor_Rev[1].WallMember_Rev[Floor_Rev[1].WallMemberNum_Rev].WallMemberType.B1 = Convert.ToInt32(parameter.AsDouble() * 304.8);
                            }
                            if (parameter.Definition.Name == StringTable.StringLookup.SWmYZkA9lr(5426))
                            {
                                int num3 = Convert.ToInt32(parameter.AsDouble() * 304.8);
                                bool flag3 = num3 == 0;
                                if (flag3)
                                {
                                    ErrorOrWarningInfo item3 = new ErrorOrWarningInfo(Floor_Rev[1].view_Rev, StringTable.StringLookup.SWmYZkA9lr(5374), StringTable.StringLookup.SWmYZkA9lr(5388), (familyInstance.Location as LocationPoint).Point, 3.2808398950131235);
                                    ErrorList.Add(item3);
                                }
                                Floor_Rev[1].WallMember_Rev[Floor_Rev[1].WallMemberNum_Rev].WallMemberType.B2 = Convert.ToInt32(parameter.AsDouble() * 304.8);
                            }
                            if (parameter.Definition.Name == StringTable.StringLookup.SWmYZkA9lr(5434))
                            {
                                int num4 = Convert.ToInt32(parameter.AsDouble() * 304.8);
                                bool flag4 = num4 == 0;
                                if (flag4)
                                {
                                    ErrorOrWarningInfo item4 = new ErrorOrWarningInfo(Floor_Rev[1].view_Rev, StringTable.StringLookup.SWmYZkA9lr(5374), StringTable.StringLookup.SWmYZkA9lr(5388), (familyInstance.Location as LocationPoint).Point, 3.2808398950131235);
                                    ErrorList.Add(item4);
                                }
                                Floor_Rev[1].WallMember_Rev[Floor_Rev[1].WallMemberNum_Rev].WallMemberType.B3 = Convert.ToInt32(parameter.AsDouble() * 304.8);
                            }
                            if (parameter.Definition.Name == StringTable.StringLookup.SWmYZkA9lr(5442))
                            {
                                int num5 = Convert.ToInt32(parameter.AsDouble() * 304.8);
                                bool flag5 = num5 == 0;
                                if (flag5)
                                {
                                    ErrorOrWarningInfo item5 = new ErrorOrWarningInfo(Floor_Rev[1].view_Rev, StringTable.StringLookup.SWmYZkA9lr(5374), StringTable.StringLookup.SWmYZkA9lr(5388), (familyInstance.Location as LocationPoint).Point, 3.2808398950131235);
                                    ErrorList.Add(item5);
                                }
                                Floor_Rev[1].WallMember_Rev[Floor_Rev[1].WallMemberNum_Rev].WallMemberType.B4 = Convert.ToInt32(parameter.AsDouble() * 304.8);
                            }
                            if (parameter.Definition.Name == StringTable.StringLookup.SWmYZkA9lr(5450))
                            {
                                int num6 = Convert.ToInt32(parameter.AsDouble() * 304.8);
                                bool flag6 = num6 == 0;
                                if (flag6)
                                {
                                    ErrorOrWarningInfo item6 = new ErrorOrWarningInfo(Floor_Rev[1].view_Rev, StringTable.StringLookup.SWmYZkA9lr(5374), StringTable.StringLookup.SWmYZkA9lr(5388), (familyInstance.Location as LocationPoint).Point, 3.2808398950131235);
                                    ErrorList.Add(item6);
                                }
                                Floor_Rev[1].WallMember_Rev[Floor_Rev[1].WallMemberNum_Rev].WallMemberType.H = Convert.ToInt32(parameter.AsDouble() * 304.8);
                            }
                            if (parameter.Definition.Name == StringTable.StringLookup.SWmYZkA9lr(5456))
                            {
                                int num7 = Convert.ToInt32(parameter.AsDouble() * 304.8);
                                bool flag7 = num7 == 0;
                                if (flag7)
                                {
                                    ErrorOrWarningInfo item7 = new ErrorOrWarningInfo(Floor_Rev[1].view_Rev, StringTable.StringLookup.SWmYZkA9lr(5374), StringTable.StringLookup.SWmYZkA9lr(5388), (familyInstance.Location as LocationPoint).Point, 3.2808398950131235);
                                    ErrorList.Add(item7);
                                }
                                Floor_Rev[1].WallMember_Rev[Floor_Rev[1].WallMemberNum_Rev].WallMemberType.H1 = Convert.ToInt32(parameter.AsDouble() * 304.8);
                            }
                            if (parameter.Definition.Name == StringTable.StringLookup.SWmYZkA9lr(5464))
                            {
                                int num8 = Convert.ToInt32(parameter.AsDouble() * 304.8);
                                bool flag8 = num8 == 0;
                                if (flag8)
                                {
                                    ErrorOrWarningInfo item8 = new ErrorOrWarningInfo(Floor_Rev[1].view_Rev, StringTable.StringLookup.SWmYZkA9lr(5374), StringTable.StringLookup.SWmYZkA9lr(5388), (familyInstance.Location as LocationPoint).Point, 3.2808398950131235);
                                    ErrorList.Add(item8);
                                }
                                Floor_Rev[1].WallMember_Rev[Floor_Rev[1].WallMemberNum_Rev].WallMemberType.H2 = Convert.ToInt32(parameter.AsDouble() * 304.8);
                            }
                            if (parameter.Definition.Name == StringTable.StringLookup.SWmYZkA9lr(5472))
                            {
                                int num9 = Convert.ToInt32(parameter.AsDouble() * 304.8);
                                bool flag9 = num9 == 0;
                                if (flag9)
                                {
                                    ErrorOrWarningInfo item9 = new ErrorOrWarningInfo(Floor_Rev[1].view_Rev, StringTable.StringLookup.SWmYZkA9lr(5374), StringTable.StringLookup.SWmYZkA9lr(5388), (familyInstance.Location as LocationPoint).Point, 3.2808398950131235);
                                    ErrorList.Add(item9);
                                }
                                Floor_Rev[1].WallMember_Rev[Floor_Rev[1].WallMemberNum_Rev].WallMemberType.H3 = Convert.ToInt32(parameter.AsDouble() * 304.8);
                            }
                            if (parameter.Definition.Name == StringTable.StringLookup.SWmYZkA9lr(5480))
                            {
                                int num10 = Convert.ToInt32(parameter.AsDouble() * 304.8);
                                bool flag10 = num10 == 0;
                                if (flag10)
                                {
                                    ErrorOrWarningInfo item10 = new ErrorOrWarningInfo(Floor_Rev[1].view_Rev, StringTable.StringLookup.SWmYZkA9lr(5374), StringTable.StringLookup.SWmYZkA9lr(5388), (familyInstance.Location as LocationPoint).Point, 3.2808398950131235);
                                    ErrorList.Add(item10);
                                }
                                Floor_Rev[1].WallMember_Rev[Floor_Rev[1].WallMemberNum_Rev].WallMemberType.H4 = Convert.ToInt32(parameter.AsDouble() * 304.8);
                            }
                            if (parameter.Definition.Name == StringTable.StringLookup.SWmYZkA9lr(5488))
                            {
                                int num11 = Convert.ToInt32(parameter.AsDouble() * 304.8);
                                bool flag11 = num11 == 0;
                                if (flag11)
                                {
                                    ErrorOrWarningInfo item11 = new ErrorOrWarningInfo(Floor_Rev[1].view_Rev, StringTable.StringLookup.SWmYZkA9lr(5374), StringTable.StringLookup.SWmYZkA9lr(5388), (familyInstance.Location as LocationPoint).Point, 3.2808398950131235);
                                    ErrorList.Add(item11);
                                }
                                Floor_Rev[1].WallMember_Rev[Floor_Rev[1].WallMemberNum_Rev].WallMemberType.H5 = Convert.ToInt32(parameter.AsDouble() * 304.8);
                            }
                            if (parameter.Definition.Name == StringTable.StringLookup.SWmYZkA9lr(5496))
                            {
                                // The link flags and the two `IfZu` values are copied as raw
                                // integers from `AsInteger`, with no range check and no warning on
                                // zero.
                                Floor_Rev[1].WallMember_Rev[Floor_Rev[1].WallMemberNum_Rev].WallMemberType.ifLink_L = parameter.AsInteger();
                            }
                            if (parameter.Definition.Name == StringTable.StringLookup.SWmYZkA9lr(5514))
                            {
                                Floor_Rev[1].WallMember_Rev[Floor_Rev[1].WallMemberNum_Rev].WallMemberType.ifLink_R = parameter.AsInteger();
                            }
                            if (parameter.Definition.Name == StringTable.StringLookup.SWmYZkA9lr(5532))
                            {
                                Floor_Rev[1].WallMember_Rev[Floor_Rev[1].WallMemberNum_Rev].WallMemberType.ifLink_U = parameter.AsInteger();
                            }
                            if (parameter.Definition.Name == StringTable.StringLookup.SWmYZkA9lr(5550))
                            {
                                Floor_Rev[1].WallMember_Rev[Floor_Rev[1].WallMemberNum_Rev].WallMemberType.ifLink_D = parameter.AsInteger();
                            }
                            if (parameter.Definition.Name == StringTable.StringLookup.SWmYZkA9lr(5568))
                            {
                                Floor_Rev[1].WallMember_Rev[Floor_Rev[1].WallMemberNum_Rev].WallMemberType.ifLink_MU = parameter.AsInteger();
                            }
                            if (parameter.Definition.Name == StringTable.StringLookup.SWmYZkA9lr(5588))
                            {
                                Floor_Rev[1].WallMember_Rev[Floor_Rev[1].WallMemberNum_Rev].WallMemberType.ifLink_MD = parameter.AsInteger();
                            }
                            if (parameter.Definition.Name == StringTable.StringLookup.SWmYZkA9lr(5608))
                            {
                                Floor_Rev[1].WallMember_Rev[Floor_Rev[1].WallMemberNum_Rev].WallMemberType.ifLink_RD = parameter.AsInteger();
                            }
                            if (parameter.Definition.Name == StringTable.StringLookup.SWmYZkA9lr(5628))
                            {
                                Floor_Rev[1].WallMember_Rev[Floor_Rev[1].WallMemberNum_Rev].WallMemberType.IfZu1 = parameter.AsInteger();
                            }
                            if (parameter.Definition.Name == StringTable.StringLookup.SWmYZkA9lr(5642))
                            {
                                Floor_Rev[1].WallMember_Rev[Floor_Rev[1].WallMemberNum_Rev].WallMemberType.IfZu2 = parameter.AsInteger();
                            }
                            // `MemberName` comes from a string parameter, and the `YorG` choice
                            // below depends on it.
                            if (parameter.Definition.Name == StringTable.StringLookup.SWmYZkA9lr(3686))
                            {
                                Floor_Rev[1].WallMember_Rev[Floor_Rev[1].WallMemberNum_Rev].MemberName = parameter.AsString();
                            }
                        }
                        // Position and angle are read after the parameter loop from the instance's
                        // `LocationPoint`, so these members require point-based families.
                        LocationPoint locationPoint = familyInstance.Location as LocationPoint;
                        // For example, a point at X = 10 ft is stored as x = 3048 mm. Z is not
                        // kept.
                        Floor_Rev[1].WallMember_Rev[Floor_Rev[1].WallMemberNum_Rev].WallMemberType.LocPt.x = locationPoint.Point.X * 304.8;
                        Floor_Rev[1].WallMember_Rev[Floor_Rev[1].WallMemberNum_Rev].WallMemberType.LocPt.y = locationPoint.Point.Y * 304.8;
                        // `LocationPoint.Rotation` is in radians about the Z axis and is stored
                        // unconverted.
                        Floor_Rev[1].WallMember_Rev[Floor_Rev[1].WallMemberNum_Rev].WallMemberType.TheAng = locationPoint.Rotation;
                        // `YorG` becomes 1 when the member name contains the looked-up substring,
                        // and 0 otherwise.
                        bool flag12 = Floor_Rev[1].WallMember_Rev[Floor_Rev[1].WallMemberNum_Rev].MemberName.Contains(StringTable.StringLookup.SWmYZkA9lr(5656));
                        if (flag12)
                        {
                            Floor_Rev[1].WallMember_Rev[Floor_Rev[1].WallMemberNum_Rev].YorG = 1;
                        }
                        else
                        {
                            Floor_Rev[1].WallMember_Rev[Floor_Rev[1].WallMemberNum_Rev].YorG = 0;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Appends one `CSimCommonMember_Rev` to `Floor_Rev[1].CommonWall_Rev` for every line-based
        /// instance in this floor's view whose name equals the looked-up common-wall name. It
        /// records the width and both endpoints in millimetres. It does not clear earlier entries.
        /// A call passing only the document binds here rather than to the overload below, because
        /// C# prefers a candidate that needs no default argument.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void GetCommonWallInfor_Rev(Document Doc)
        {
            FilteredElementCollector filteredElementCollector = new FilteredElementCollector(Doc);
            filteredElementCollector.WherePasses(new ElementClassFilter(typeof(FamilyInstance)));
            foreach (Element element in filteredElementCollector.ToElements())
            {
                FamilyInstance familyInstance = element as FamilyInstance;
                // The same view-ownership test as in `GetWallMemberInfor_Rev` keeps instances from
                // other views out.
                bool flag = familyInstance.OwnerViewId == Floor_Rev[1].view_Rev.Id;
                if (flag)
                {
                    bool flag2 = familyInstance.Name == StringTable.StringLookup.SWmYZkA9lr(2928);
                    if (flag2)
                    {
                        // Arc or other non-straight curves are skipped before the counter moves,
                        // so the count always matches the filled slots.
                        Line line = (familyInstance.Location as LocationCurve).Curve as Line;
                        if (line == null)
                        {
                            continue;
                        }
                        // This uses the same count-as-last-index growth as the wall members, with
                        // slot 0 left empty.
                        Floor_Rev[1].CommonWallNum_Rev++;
                        Array.Resize<CSimCommonMember_Rev>(ref Floor_Rev[1].CommonWall_Rev, Floor_Rev[1].CommonWallNum_Rev + 1);
                        Floor_Rev[1].CommonWall_Rev[Floor_Rev[1].CommonWallNum_Rev] = new CSimCommonMember_Rev();
                        Floor_Rev[1].CommonWall_Rev[Floor_Rev[1].CommonWallNum_Rev].familyIns = familyInstance;
                        // The width is read from the first parameter carrying the looked-up name.
                        // `First()` throws if the instance has none.
                        Floor_Rev[1].CommonWall_Rev[Floor_Rev[1].CommonWallNum_Rev].Width = Convert.ToInt32(familyInstance.GetParameters(StringTable.StringLookup.SWmYZkA9lr(5666)).First().AsDouble() * 304.8);
                        // Endpoint 0 becomes (`Stx`, `Sty`) and endpoint 1 becomes (`Endx`,
                        // `Endy`), all in millimetres. For example, (2 ft, 5 ft) is stored as
                        // (609.6, 1524).
                        Floor_Rev[1].CommonWall_Rev[Floor_Rev[1].CommonWallNum_Rev].Stx = line.GetEndPoint(0).X * 304.8;
                        Floor_Rev[1].CommonWall_Rev[Floor_Rev[1].CommonWallNum_Rev].Sty = line.GetEndPoint(0).Y * 304.8;
                        Floor_Rev[1].CommonWall_Rev[Floor_Rev[1].CommonWallNum_Rev].Endx = line.GetEndPoint(1).X * 304.8;
                        Floor_Rev[1].CommonWall_Rev[Floor_Rev[1].CommonWallNum_Rev].Endy = line.GetEndPoint(1).Y * 304.8;
                    }
                }
            }
        }

        /// <summary>
        /// Rebuilds `Floor_Rev[1].CommonWall_Rev` from scratch using the same selection, width and
        /// endpoints as the other overload. It then compares each common wall with every `Wall` in
        /// `Floor_Rev[1].Wall_Rev`. For each wall that is parallel and overlaps enough, it raises
        /// `Ash` and lowers `CommonWallNfw` from fields of that wall's '#'-separated parameter
        /// string. It must be called with a bool argument to be chosen over the other overload.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void GetCommonWallInfor_Rev(Document Doc, bool b = true)
        {
            // Any exception ends the whole scan silently. Entries appended before it stay, with
            // the count matching them, but the remaining instances are not read.
            try
            {
                FilteredElementCollector filteredElementCollector = new FilteredElementCollector(Doc);
                filteredElementCollector.WherePasses(new ElementClassFilter(typeof(FamilyInstance)));
                IList<Element> elements = filteredElementCollector.ToElements();
                // `Array.Clear` sets every slot to null but keeps the length. The first `Resize`
                // in the loop then trims or grows the array to count + 1. If the array is null,
                // `Clear` throws and the catch leaves everything unchanged.
                Array.Clear(Floor_Rev[1].CommonWall_Rev, 0, Floor_Rev[1].CommonWall_Rev.Length);
                Floor_Rev[1].CommonWallNum_Rev = 0;
                foreach (Element element in elements)
                {
                    FamilyInstance familyInstance = element as FamilyInstance;
                    bool flag = familyInstance.OwnerViewId == Floor_Rev[1].view_Rev.Id && familyInstance.Name == StringTable.StringLookup.SWmYZkA9lr(2928);
                    if (flag)
                    {
                        // A non-straight curve is skipped before the count changes, as in the
                        // other overload.
                        Line line = (familyInstance.Location as LocationCurve).Curve as Line;
                        if (line == null)
                        {
                            continue;
                        }
                        // A `PlateLine` is built from the common wall's line for the geometric
                        // comparisons in the inner loop.
                        PlateLine plateLine = new PlateLine(line);
                        Floor_Rev[1].CommonWallNum_Rev++;
                        Array.Resize<CSimCommonMember_Rev>(ref Floor_Rev[1].CommonWall_Rev, Floor_Rev[1].CommonWallNum_Rev + 1);
                        Floor_Rev[1].CommonWall_Rev[Floor_Rev[1].CommonWallNum_Rev] = new CSimCommonMember_Rev();
                        Floor_Rev[1].CommonWall_Rev[Floor_Rev[1].CommonWallNum_Rev].familyIns = familyInstance;
                        Floor_Rev[1].CommonWall_Rev[Floor_Rev[1].CommonWallNum_Rev].Width = Convert.ToInt32(familyInstance.GetParameters(StringTable.StringLookup.SWmYZkA9lr(5666)).First().AsDouble() * 304.8);
                        Floor_Rev[1].CommonWall_Rev[Floor_Rev[1].CommonWallNum_Rev].Stx = line.GetEndPoint(0).X * 304.8;
                        Floor_Rev[1].CommonWall_Rev[Floor_Rev[1].CommonWallNum_Rev].Sty = line.GetEndPoint(0).Y * 304.8;
                        Floor_Rev[1].CommonWall_Rev[Floor_Rev[1].CommonWallNum_Rev].Endx = line.GetEndPoint(1).X * 304.8;
                        Floor_Rev[1].CommonWall_Rev[Floor_Rev[1].CommonWallNum_Rev].Endy = line.GetEndPoint(1).Y * 304.8;
                        // The loop starts at 1 to match the 1-based `Wall_Rev` array. Entries
                        // whose element is not a Revit `Wall`, or whose location curve is not a
                        // line, are passed over.
                        for (int i = 1; i < Floor_Rev[1].Wall_Rev.Length; i++)
                        {
                            Wall wall = Floor_Rev[1].Wall_Rev[i].WallElement as Wall;
                            bool flag2 = wall != null;
                            if (flag2)
                            {
                                Line line2 = (wall.Location as LocationCurve).Curve as Line;
                                bool flag3 = line2 == null;
                                if (!flag3)
                                {
                                    PlateLine plateLine2 = new PlateLine(line2);
                                    // A wall matches only if it is parallel to the common wall and
                                    // the overlap segment exists. The overlap must also be longer
                                    // than the smaller of 0.9842519685039369 ft (300 mm) and the
                                    // common wall's own length. The 1.1482939632545932 passed to
                                    // `GetOverLapLine` is 350 mm in feet. For a common wall 2 ft
                                    // long, the required overlap is just over 0.984 ft.
                                    bool flag4 = PlateLine.IsParallel(plateLine, plateLine2, 0.99) && PlateLine.GetOverLapLine(plateLine, plateLine2, 0.05, 1.1482939632545932, 0.999) != null && PlateLine.GetOverLapLine(plateLine, plateLine2, 0.05, 1.1482939632545932, 0.999).Length > Math.Min(0.9842519685039369, plateLine.Length);
                                    if (flag4)
                                    {
                                        // The string parameter is named by
                                        // `ProductionTestPlaneRein` in the project's global
                                        // settings. `First` throws when the wall lacks it, which
                                        // ends the scan through the catch. A null string skips the
                                        // wall.
                                        string text = wall.GetParameters(ProjectGlobals.GetSysPubPara().ProductionTestPlaneRein).First<Parameter>().AsString();
                                        bool flag5 = text != null;
                                        if (flag5)
                                        {
                                            // Empty fields are dropped, so positions shift.
                                            // "4#a##b" splits into three items, not four. A string
                                            // with fewer than 11 remaining items makes the index
                                            // 10 below throw, which ends the scan.
                                            string[] array = text.Split(new char[]
                                            {
                                                '#'
                                            }, StringSplitOptions.RemoveEmptyEntries);
                                            Floor_Rev[1].CommonWall_Rev[Floor_Rev[1].CommonWallNum_Rev].Ash = Math.Max(Floor_Rev[1].CommonWall_Rev[Floor_Rev[1].CommonWallNum_Rev].Ash, Convert.ToDouble(array[10]));
                                            // `CommonWallNfw` keeps the smallest field-0 value
                                            // over all matching walls. A field that is not an
                                            // integer throws and ends the scan.
                                            Floor_Rev[1].CommonWall_Rev[Floor_Rev[1].CommonWallNum_Rev].CommonWallNfw = Math.Min(Floor_Rev[1].CommonWall_Rev[Floor_Rev[1].CommonWallNum_Rev].CommonWallNfw, Convert.ToInt32(array[0]));
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
        }
    }
}
