/*
 * Turns each floor's edge walls and nodes into wall members, each with its own modules, joints and
 * columns. It then fixes module direction, links members to shared walls, and names each member.
 * For every floor, stage one groups edge walls that share endpoints into members: two containers
 * hold the walls still to place and the walls waiting to join the current member. Each wall is
 * copied as a module, and joints are reused when positions match. The later stages depend on that
 * joint data and must run in this order, because stage two rewrites each joint's ZuJd from a floor
 * column number into a member-local column number. Members, modules, joints and columns all sit in
 * arrays indexed from 1.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Forms;


using CommonBase;
using CommonMethod;
using CommonPackRevitObj;
using CommonBaseAssembly;
using CommonProjectAssembly;
using CommonPlaneAssembly;
using CommonWallAssembly;
using UserFamilyAssembly;

namespace WallDesign
{
    public partial class CSimWallProject : ProjectAssembly
    {
        /// <summary>
        /// NoInlining stops the JIT from inlining this method, so it keeps its own frame in stack
        /// traces and profiles.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void PackageRevitData_Rev(List<Autodesk.Revit.DB.XYZ> YBZPtList)
        {
            // i only serves as the start value for the while conditions and the later for loops;
            // the real looping is done by the containers and the stage counters.
            int i, j;
            int k;
            int x, y;
            // IntegerInt holds this floor's edge walls that are not yet in a member. TagInt holds
            // the walls waiting to be added to the member being built.
            CDataContainer IntegerInt, TagInt;

            // Progress stage 1.0 ("build initial model data"): each floor's edge walls are grouped
            // into connected members.
            MyWinPro.ProSet(100, true, "1.0 建立模型初始数据");
            // Floors are numbered from 1 to FloorNum_Rev, so slot 0 of Floor_Rev is never read
            // here.
            for (j = 1; j <= FloorNum_Rev; j++)
            {
                // Both containers are created fresh for each floor, so walls are grouped only with
                // walls on the same floor.
                IntegerInt = new CDataContainer();
                TagInt = new CDataContainer();
                // k is the index of the member being built. It starts at 1 and rises by one per
                // member, so it matches WallMemberNum_Rev only when the floor had no members
                // before this call.
                k = 1;

                // IntegerInt is filled from EdgeWallNum_Rev, so it covers this floor's edge walls.
                // The outer loop opens one new member for each wall still left in it.
                IntegerInt.SetContainer(1, Floor_Rev[j].EdgeWallNum_Rev);
                TagInt.SetContainer(0);

                i = 0;
                while (i < IntegerInt.Content)
                {
                    // The first wall left in IntegerInt starts a new member. Adding it to TagInt
                    // makes sure the inner loop turns it into the member's first module.
                    x = IntegerInt.Get();

                    TagInt.Add(x);

                    // iNum is the next free joint slot and iModuleNum is the next module slot of
                    // this member. Both are 1-based and reset for every new member, so joint and
                    // module numbers are local to the member.
                    int iNum, iModuleNum;
                    iNum = 1;
                    iModuleNum = 1;

                    // The member count is raised before the resize, and the array gets length
                    // count + 1 to keep 1-based indexing. For example, a count going from 0 to 1
                    // gives an array of length 2 with the new member in slot 1.
                    Floor_Rev[j].WallMemberNum_Rev++;
                    Array.Resize(ref Floor_Rev[j].WallMember_Rev, Floor_Rev[j].WallMemberNum_Rev + 1);
                    Floor_Rev[j].WallMember_Rev[Floor_Rev[j].WallMemberNum_Rev] = new CSimWallMember_Rev();
                    Floor_Rev[j].WallMember_Rev[Floor_Rev[j].WallMemberNum_Rev].FloorNum = j;
                    Floor_Rev[j].WallMember_Rev[Floor_Rev[j].WallMemberNum_Rev].MemberNum = Floor_Rev[j].WallMemberNum_Rev;

                    // The inner loop keeps taking walls from TagInt while it has entries. Walls
                    // found to touch the current wall are pushed into TagInt below, so the member
                    // grows through shared endpoints until nothing connected is left.
                    i = 0;
                    while (i < TagInt.Content)
                    {
                        x = TagInt.Get();
                        // Each wall taken from TagInt becomes one new module at slot
                        // TotalWallModule of member k, again in an array sized count + 1.
                        Floor_Rev[j].WallMember_Rev[k].TotalWallModule = Floor_Rev[j].WallMember_Rev[k].TotalWallModule + 1;
                        Array.Resize(ref Floor_Rev[j].WallMember_Rev[k].EWallModule, Floor_Rev[j].WallMember_Rev[k].TotalWallModule + 1);
                        Floor_Rev[j].WallMember_Rev[k].EWallModule[Floor_Rev[j].WallMember_Rev[k].TotalWallModule] = new CEdgeWallModule();

                        // The module's end coordinates come from the global Node_Rev table via the
                        // edge wall's StJdNum and EndJdNum. Those node numbers are reused below to
                        // build the member's joints.
                        Floor_Rev[j].WallMember_Rev[k].EWallModule[Floor_Rev[j].WallMember_Rev[k].TotalWallModule].Stx = Node_Rev[Floor_Rev[j].EdgeWall_Rev[x].StJdNum].x;
                        Floor_Rev[j].WallMember_Rev[k].EWallModule[Floor_Rev[j].WallMember_Rev[k].TotalWallModule].Sty = Node_Rev[Floor_Rev[j].EdgeWall_Rev[x].StJdNum].y;
                        Floor_Rev[j].WallMember_Rev[k].EWallModule[Floor_Rev[j].WallMember_Rev[k].TotalWallModule].Stz = Node_Rev[Floor_Rev[j].EdgeWall_Rev[x].StJdNum].z;
                        Floor_Rev[j].WallMember_Rev[k].EWallModule[Floor_Rev[j].WallMember_Rev[k].TotalWallModule].Endx = Node_Rev[Floor_Rev[j].EdgeWall_Rev[x].EndJdNum].x;
                        Floor_Rev[j].WallMember_Rev[k].EWallModule[Floor_Rev[j].WallMember_Rev[k].TotalWallModule].Endy = Node_Rev[Floor_Rev[j].EdgeWall_Rev[x].EndJdNum].y;
                        Floor_Rev[j].WallMember_Rev[k].EWallModule[Floor_Rev[j].WallMember_Rev[k].TotalWallModule].Endz = Node_Rev[Floor_Rev[j].EdgeWall_Rev[x].EndJdNum].z;

                        Floor_Rev[j].WallMember_Rev[k].EWallModule[Floor_Rev[j].WallMember_Rev[k].TotalWallModule].StAs = Floor_Rev[j].EdgeWall_Rev[x].StAs;
                        Floor_Rev[j].WallMember_Rev[k].EWallModule[Floor_Rev[j].WallMember_Rev[k].TotalWallModule].EndAs = Floor_Rev[j].EdgeWall_Rev[x].EndAs;
                        Floor_Rev[j].WallMember_Rev[k].EWallModule[Floor_Rev[j].WallMember_Rev[k].TotalWallModule].StShade = Floor_Rev[j].EdgeWall_Rev[x].StShade;
                        Floor_Rev[j].WallMember_Rev[k].EWallModule[Floor_Rev[j].WallMember_Rev[k].TotalWallModule].EndShade = Floor_Rev[j].EdgeWall_Rev[x].EndShade;
                        Floor_Rev[j].WallMember_Rev[k].EWallModule[Floor_Rev[j].WallMember_Rev[k].TotalWallModule].Ash = Floor_Rev[j].EdgeWall_Rev[x].Ash;

                        // For a double B, Convert.ToInt32 rounds to the nearest integer with ties
                        // to even rather than truncating: 240.5 gives 240 and 241.5 gives 242.
                        Floor_Rev[j].WallMember_Rev[k].EWallModule[Floor_Rev[j].WallMember_Rev[k].TotalWallModule].Width = Convert.ToInt32(Floor_Rev[j].EdgeWall_Rev[x].B);
                        Floor_Rev[j].WallMember_Rev[k].EWallModule[Floor_Rev[j].WallMember_Rev[k].TotalWallModule].ShortOrN = Floor_Rev[j].EdgeWall_Rev[x].ShortOrN;
                        Floor_Rev[j].WallMember_Rev[k].EWallModule[Floor_Rev[j].WallMember_Rev[k].TotalWallModule].WallLong = Floor_Rev[j].EdgeWall_Rev[x].WallLong;
                        Floor_Rev[j].WallMember_Rev[k].EWallModule[Floor_Rev[j].WallMember_Rev[k].TotalWallModule].Uc = Floor_Rev[j].EdgeWall_Rev[x].Uc;
                        Floor_Rev[j].WallMember_Rev[k].EWallModule[Floor_Rev[j].WallMember_Rev[k].TotalWallModule].Nfw = Floor_Rev[j].EdgeWall_Rev[x].Nfw;
                        Floor_Rev[j].WallMember_Rev[k].EWallModule[Floor_Rev[j].WallMember_Rev[k].TotalWallModule].ToUc = Floor_Rev[j].EdgeWall_Rev[x].ToUc;
                        Floor_Rev[j].WallMember_Rev[k].EWallModule[Floor_Rev[j].WallMember_Rev[k].TotalWallModule].ToNfw = Floor_Rev[j].EdgeWall_Rev[x].ToNfw;
                        Floor_Rev[j].WallMember_Rev[k].EWallModule[Floor_Rev[j].WallMember_Rev[k].TotalWallModule].YOrG = Floor_Rev[j].EdgeWall_Rev[x].YorG;
                        Floor_Rev[j].WallMember_Rev[k].EWallModule[Floor_Rev[j].WallMember_Rev[k].TotalWallModule].Rcw = Floor_Rev[j].EdgeWall_Rev[x].Rcw;
                        Floor_Rev[j].WallMember_Rev[k].EWallModule[Floor_Rev[j].WallMember_Rev[k].TotalWallModule].Fy = Floor_Rev[j].EdgeWall_Rev[x].Fy;
                        Floor_Rev[j].WallMember_Rev[k].EWallModule[Floor_Rev[j].WallMember_Rev[k].TotalWallModule].Fyv = Floor_Rev[j].EdgeWall_Rev[x].Fyv;
                        Floor_Rev[j].WallMember_Rev[k].EWallModule[Floor_Rev[j].WallMember_Rev[k].TotalWallModule].Fyw = Floor_Rev[j].EdgeWall_Rev[x].Fyw;
                        Floor_Rev[j].WallMember_Rev[k].EWallModule[Floor_Rev[j].WallMember_Rev[k].TotalWallModule].WallLong = Floor_Rev[j].EdgeWall_Rev[x].WallLong;
                        Floor_Rev[j].WallMember_Rev[k].EWallModule[Floor_Rev[j].WallMember_Rev[k].TotalWallModule].YorNYz = Floor_Rev[j].EdgeWall_Rev[x].YorNYz;
                        Floor_Rev[j].WallMember_Rev[k].EWallModule[Floor_Rev[j].WallMember_Rev[k].TotalWallModule].OldWallNum = Floor_Rev[j].EdgeWall_Rev[x].OldWallNum;

                        // Records member k on the source wall, so a wall split over several
                        // members can find all of them. This list is written at its count and then
                        // the count is raised, so it is 0-based, unlike the member arrays.
                        Floor_Rev[j].Wall_Rev[Floor_Rev[j].EdgeWall_Rev[x].OldWallNum].WallMember[Floor_Rev[j].Wall_Rev[Floor_Rev[j].EdgeWall_Rev[x].OldWallNum].WallMemberNum] = k;
                        Floor_Rev[j].Wall_Rev[Floor_Rev[j].EdgeWall_Rev[x].OldWallNum].WallMemberNum++;

                        // For the first module of a member no joints exist yet, so both ends
                        // become new joints 1 and 2. Later modules go through the matching branch
                        // so that shared endpoints reuse one joint.
                        if (Floor_Rev[j].WallMember_Rev[k].TotalEdgeJd == 0)
                        {
                            // The joint count jumps by 2 at once because this branch always
                            // creates both the start and the end joint.
                            Floor_Rev[j].WallMember_Rev[k].TotalEdgeJd = Floor_Rev[j].WallMember_Rev[k].TotalEdgeJd + 2;
                            Array.Resize(ref Floor_Rev[j].WallMember_Rev[k].EJd, Floor_Rev[j].WallMember_Rev[k].TotalEdgeJd + 1);
                            Floor_Rev[j].WallMember_Rev[k].EJd[iNum] = new CEdgeJd();
                            Floor_Rev[j].WallMember_Rev[k].EJd[iNum].x = Node_Rev[Floor_Rev[j].EdgeWall_Rev[x].StJdNum].x;
                            Floor_Rev[j].WallMember_Rev[k].EJd[iNum].y = Node_Rev[Floor_Rev[j].EdgeWall_Rev[x].StJdNum].y;
                            Floor_Rev[j].WallMember_Rev[k].EJd[iNum].z = Node_Rev[Floor_Rev[j].EdgeWall_Rev[x].StJdNum].z;
                            Floor_Rev[j].WallMember_Rev[k].EJd[iNum].IfNewJd = Node_Rev[Floor_Rev[j].EdgeWall_Rev[x].StJdNum].IfNewJd;
                            // OldJdNum keeps the global node number, so the member-local joint can
                            // be traced back to Node_Rev.
                            Floor_Rev[j].WallMember_Rev[k].EJd[iNum].OldJdNum = Floor_Rev[j].EdgeWall_Rev[x].StJdNum;
                            Floor_Rev[j].WallMember_Rev[k].EJd[iNum].ZuJd = Node_Rev[Floor_Rev[j].EdgeWall_Rev[x].StJdNum].ZuJd;
                            Floor_Rev[j].WallMember_Rev[k].EJd[iNum].CommonWallNum = Node_Rev[Floor_Rev[j].EdgeWall_Rev[x].StJdNum].CommonWallNum;
                            Floor_Rev[j].WallMember_Rev[k].EJd[iNum].ShadeMemberNum = Node_Rev[Floor_Rev[j].EdgeWall_Rev[x].StJdNum].ShadeMemberNum;
                            // The module stores joint slot numbers within the member, not global
                            // node numbers. Stage 3 reads these to find the module's start joint.
                            Floor_Rev[j].WallMember_Rev[k].EWallModule[iModuleNum].StJdNum = iNum;
                            Floor_Rev[j].WallMember_Rev[k].EJd[iNum].EdgeWallNum = Floor_Rev[j].WallMember_Rev[k].EJd[iNum].EdgeWallNum + 1;
                            // Each joint lists the modules that touch it. EdgeWallNum is raised
                            // first and the module index is written at EdgeWallNum - 1, so this
                            // list is 0-based.
                            Floor_Rev[j].WallMember_Rev[k].EJd[iNum].EdgeWall[Floor_Rev[j].WallMember_Rev[k].EJd[iNum].EdgeWallNum - 1] = iModuleNum;
                            iNum = iNum + 1;

                            Floor_Rev[j].WallMember_Rev[k].EJd[iNum] = new CEdgeJd();
                            Floor_Rev[j].WallMember_Rev[k].EJd[iNum].x = Node_Rev[Floor_Rev[j].EdgeWall_Rev[x].EndJdNum].x;
                            Floor_Rev[j].WallMember_Rev[k].EJd[iNum].y = Node_Rev[Floor_Rev[j].EdgeWall_Rev[x].EndJdNum].y;
                            Floor_Rev[j].WallMember_Rev[k].EJd[iNum].z = Node_Rev[Floor_Rev[j].EdgeWall_Rev[x].EndJdNum].z;
                            Floor_Rev[j].WallMember_Rev[k].EJd[iNum].IfNewJd = Node_Rev[Floor_Rev[j].EdgeWall_Rev[x].EndJdNum].IfNewJd;
                            Floor_Rev[j].WallMember_Rev[k].EJd[iNum].OldJdNum = Floor_Rev[j].EdgeWall_Rev[x].EndJdNum;
                            Floor_Rev[j].WallMember_Rev[k].EJd[iNum].ZuJd = Node_Rev[Floor_Rev[j].EdgeWall_Rev[x].EndJdNum].ZuJd;
                            Floor_Rev[j].WallMember_Rev[k].EJd[iNum].CommonWallNum = Node_Rev[Floor_Rev[j].EdgeWall_Rev[x].EndJdNum].CommonWallNum;
                            Floor_Rev[j].WallMember_Rev[k].EJd[iNum].ShadeMemberNum = Node_Rev[Floor_Rev[j].EdgeWall_Rev[x].EndJdNum].ShadeMemberNum;
                            Floor_Rev[j].WallMember_Rev[k].EWallModule[iModuleNum].EndJdNum = iNum;
                            Floor_Rev[j].WallMember_Rev[k].EJd[iNum].EdgeWallNum = Floor_Rev[j].WallMember_Rev[k].EJd[iNum].EdgeWallNum + 1;
                            Floor_Rev[j].WallMember_Rev[k].EJd[iNum].EdgeWall[Floor_Rev[j].WallMember_Rev[k].EJd[iNum].EdgeWallNum - 1] = iModuleNum;
                            iNum = iNum + 1;

                            // On this first-module path iNum ends at 3 and iModuleNum at 2, which
                            // are the next free joint and module slots.
                            iModuleNum = iModuleNum + 1;
                        }
                        else
                        {
                            // Match1 and Match2 store the index of the existing joint that matches
                            // the new wall's start or end node. MatchFirst and MatchSecond store
                            // whether any joint matched at all.
                            int Match1, ii, Match2, MatchFirst, MatchSecond;
                            Match1 = 0;
                            Match2 = 0;
                            MatchFirst = 0;
                            MatchSecond = 0;
                            // Every existing joint is checked against both ends of the new wall.
                            // If several joints match, the last one found wins.
                            for (ii = 1; ii <= Floor_Rev[j].WallMember_Rev[k].TotalEdgeJd; ii++)
                            {
                                bool IfMatch1 = EleMath.IfMatch(Floor_Rev[j].WallMember_Rev[k].EJd[ii], Node_Rev[Floor_Rev[j].EdgeWall_Rev[x].StJdNum]);
                                bool IfMatch2 = EleMath.IfMatch(Floor_Rev[j].WallMember_Rev[k].EJd[ii], Node_Rev[Floor_Rev[j].EdgeWall_Rev[x].EndJdNum]);

                                if (IfMatch1)
                                {
                                    MatchFirst = 1;
                                    Match1 = ii;
                                    // A reused joint that has no column yet (ZuJd 0) takes the
                                    // column of the new wall's node. A column already set on the
                                    // joint is kept.
                                    if (Floor_Rev[j].WallMember_Rev[k].EJd[ii].ZuJd == 0)
                                    {
                                        Floor_Rev[j].WallMember_Rev[k].EJd[ii].ZuJd = Node_Rev[Floor_Rev[j].EdgeWall_Rev[x].StJdNum].ZuJd;
                                    }
                                }
                                if (IfMatch2)
                                {
                                    MatchSecond = 1;
                                    Match2 = ii;
                                    if (Floor_Rev[j].WallMember_Rev[k].EJd[ii].ZuJd == 0)
                                    {
                                        Floor_Rev[j].WallMember_Rev[k].EJd[ii].ZuJd = Node_Rev[Floor_Rev[j].EdgeWall_Rev[x].EndJdNum].ZuJd;
                                    }
                                }
                            }

                            // A wall with at least one end on an existing joint links to it. The
                            // branches below only create joints for ends that have no match.
                            if (MatchFirst != 0 || MatchSecond != 0)
                            {
                                // Start matched but end did not: a new joint is made for the end
                                // node in slot iNum, and the module's start points at the existing
                                // joint Match1.
                                if (MatchFirst == 1 && MatchSecond == 0)
                                {
                                    Floor_Rev[j].WallMember_Rev[k].TotalEdgeJd = Floor_Rev[j].WallMember_Rev[k].TotalEdgeJd + 1;
                                    Array.Resize(ref Floor_Rev[j].WallMember_Rev[k].EJd, Floor_Rev[j].WallMember_Rev[k].TotalEdgeJd + 1);
                                    Floor_Rev[j].WallMember_Rev[k].EJd[iNum] = new CEdgeJd();
                                    Floor_Rev[j].WallMember_Rev[k].EJd[iNum].x = Node_Rev[Floor_Rev[j].EdgeWall_Rev[x].EndJdNum].x;
                                    Floor_Rev[j].WallMember_Rev[k].EJd[iNum].y = Node_Rev[Floor_Rev[j].EdgeWall_Rev[x].EndJdNum].y;
                                    Floor_Rev[j].WallMember_Rev[k].EJd[iNum].z = Node_Rev[Floor_Rev[j].EdgeWall_Rev[x].EndJdNum].z;
                                    Floor_Rev[j].WallMember_Rev[k].EJd[iNum].IfNewJd = Node_Rev[Floor_Rev[j].EdgeWall_Rev[x].EndJdNum].IfNewJd;
                                    Floor_Rev[j].WallMember_Rev[k].EJd[iNum].OldJdNum = Floor_Rev[j].EdgeWall_Rev[x].EndJdNum;
                                    Floor_Rev[j].WallMember_Rev[k].EJd[iNum].ZuJd = Node_Rev[Floor_Rev[j].EdgeWall_Rev[x].EndJdNum].ZuJd;
                                    Floor_Rev[j].WallMember_Rev[k].EJd[iNum].CommonWallNum = Node_Rev[Floor_Rev[j].EdgeWall_Rev[x].EndJdNum].CommonWallNum;
                                    Floor_Rev[j].WallMember_Rev[k].EJd[iNum].ShadeMemberNum = Node_Rev[Floor_Rev[j].EdgeWall_Rev[x].EndJdNum].ShadeMemberNum;

                                    Floor_Rev[j].WallMember_Rev[k].EWallModule[iModuleNum].EndJdNum = iNum;
                                    Floor_Rev[j].WallMember_Rev[k].EJd[iNum].EdgeWallNum = Floor_Rev[j].WallMember_Rev[k].EJd[iNum].EdgeWallNum + 1;
                                    Floor_Rev[j].WallMember_Rev[k].EJd[iNum].EdgeWall[Floor_Rev[j].WallMember_Rev[k].EJd[iNum].EdgeWallNum - 1] = iModuleNum;
                                    iNum = iNum + 1;

                                    // The existing joint also gets this module in its EdgeWall
                                    // list, so it now names every module that meets there.
                                    Floor_Rev[j].WallMember_Rev[k].EWallModule[iModuleNum].StJdNum = Match1;
                                    Floor_Rev[j].WallMember_Rev[k].EJd[Match1].EdgeWallNum = Floor_Rev[j].WallMember_Rev[k].EJd[Match1].EdgeWallNum + 1;
                                    Floor_Rev[j].WallMember_Rev[k].EJd[Match1].EdgeWall[Floor_Rev[j].WallMember_Rev[k].EJd[Match1].EdgeWallNum - 1] = iModuleNum;
                                    iModuleNum = iModuleNum + 1;
                                }
                                else if (MatchFirst == 0 && MatchSecond == 1)
                                {
                                    // End matched but start did not: this mirrors the branch
                                    // above, with a new joint for the start node and the module's
                                    // end on the existing joint Match2.
                                    Floor_Rev[j].WallMember_Rev[k].TotalEdgeJd = Floor_Rev[j].WallMember_Rev[k].TotalEdgeJd + 1;
                                    Array.Resize(ref Floor_Rev[j].WallMember_Rev[k].EJd, Floor_Rev[j].WallMember_Rev[k].TotalEdgeJd + 1);
                                    Floor_Rev[j].WallMember_Rev[k].EJd[iNum] = new CEdgeJd();
                                    Floor_Rev[j].WallMember_Rev[k].EJd[iNum].x = Node_Rev[Floor_Rev[j].EdgeWall_Rev[x].StJdNum].x;
                                    Floor_Rev[j].WallMember_Rev[k].EJd[iNum].y = Node_Rev[Floor_Rev[j].EdgeWall_Rev[x].StJdNum].y;
                                    Floor_Rev[j].WallMember_Rev[k].EJd[iNum].z = Node_Rev[Floor_Rev[j].EdgeWall_Rev[x].StJdNum].z;
                                    Floor_Rev[j].WallMember_Rev[k].EJd[iNum].IfNewJd = Node_Rev[Floor_Rev[j].EdgeWall_Rev[x].StJdNum].IfNewJd;
                                    Floor_Rev[j].WallMember_Rev[k].EJd[iNum].OldJdNum = Floor_Rev[j].EdgeWall_Rev[x].StJdNum;
                                    Floor_Rev[j].WallMember_Rev[k].EJd[iNum].ZuJd = Node_Rev[Floor_Rev[j].EdgeWall_Rev[x].StJdNum].ZuJd;
                                    Floor_Rev[j].WallMember_Rev[k].EJd[iNum].CommonWallNum = Node_Rev[Floor_Rev[j].EdgeWall_Rev[x].StJdNum].CommonWallNum;
                                    Floor_Rev[j].WallMember_Rev[k].EJd[iNum].ShadeMemberNum = Node_Rev[Floor_Rev[j].EdgeWall_Rev[x].StJdNum].ShadeMemberNum;

                                    Floor_Rev[j].WallMember_Rev[k].EWallModule[iModuleNum].StJdNum = iNum;
                                    Floor_Rev[j].WallMember_Rev[k].EJd[iNum].EdgeWallNum = Floor_Rev[j].WallMember_Rev[k].EJd[iNum].EdgeWallNum + 1;
                                    Floor_Rev[j].WallMember_Rev[k].EJd[iNum].EdgeWall[Floor_Rev[j].WallMember_Rev[k].EJd[iNum].EdgeWallNum - 1] = iModuleNum;
                                    iNum = iNum + 1;

                                    Floor_Rev[j].WallMember_Rev[k].EWallModule[iModuleNum].EndJdNum = Match2;
                                    Floor_Rev[j].WallMember_Rev[k].EJd[Match2].EdgeWallNum = Floor_Rev[j].WallMember_Rev[k].EJd[Match2].EdgeWallNum + 1;
                                    Floor_Rev[j].WallMember_Rev[k].EJd[Match2].EdgeWall[Floor_Rev[j].WallMember_Rev[k].EJd[Match2].EdgeWallNum - 1] = iModuleNum;
                                    iModuleNum = iModuleNum + 1;
                                }
                                else
                                {
                                    // Both ends matched, so no joint is created. The module simply
                                    // connects joints Match1 and Match2, and both joints gain this
                                    // module in their lists.
                                    Floor_Rev[j].WallMember_Rev[k].EWallModule[iModuleNum].StJdNum = Match1;
                                    Floor_Rev[j].WallMember_Rev[k].EJd[Match1].EdgeWallNum = Floor_Rev[j].WallMember_Rev[k].EJd[Match1].EdgeWallNum + 1;
                                    Floor_Rev[j].WallMember_Rev[k].EJd[Match1].EdgeWall[Floor_Rev[j].WallMember_Rev[k].EJd[Match1].EdgeWallNum - 1] = iModuleNum;

                                    Floor_Rev[j].WallMember_Rev[k].EWallModule[iModuleNum].EndJdNum = Match2;
                                    Floor_Rev[j].WallMember_Rev[k].EJd[Match2].EdgeWallNum = Floor_Rev[j].WallMember_Rev[k].EJd[Match2].EdgeWallNum + 1;
                                    Floor_Rev[j].WallMember_Rev[k].EJd[Match2].EdgeWall[Floor_Rev[j].WallMember_Rev[k].EJd[Match2].EdgeWallNum - 1] = iModuleNum;
                                    iModuleNum = iModuleNum + 1;
                                }
                            }
                        }

                        // Content is read once before the loop, so the scan covers the walls still
                        // unplaced at this moment, even as DataDecrease removes some of them.
                        y = IntegerInt.Content;

                        // Each unplaced wall n is compared with the current wall x on all four
                        // start/end pairings. Any pairing that shares a position pulls n out of
                        // IntegerInt and queues it in TagInt, so it joins member k.
                        for (int m = 0; m < y; m++)
                        {
                            int n = IntegerInt.ShowData();

                            // For example, if x ends where n starts, only the third test passes. n
                            // moves to TagInt once and becomes a later module of this same member.
                            if (EleMath.IfMatch(Node_Rev[Floor_Rev[j].EdgeWall_Rev[x].StJdNum], Node_Rev[Floor_Rev[j].EdgeWall_Rev[n].StJdNum]))
                            {
                                IntegerInt.DataDecrease(n);
                                TagInt.Add(n);
                            }
                            if (EleMath.IfMatch(Node_Rev[Floor_Rev[j].EdgeWall_Rev[x].StJdNum], Node_Rev[Floor_Rev[j].EdgeWall_Rev[n].EndJdNum]))
                            {
                                IntegerInt.DataDecrease(n);
                                TagInt.Add(n);
                            }
                            if (EleMath.IfMatch(Node_Rev[Floor_Rev[j].EdgeWall_Rev[x].EndJdNum], Node_Rev[Floor_Rev[j].EdgeWall_Rev[n].StJdNum]))
                            {
                                IntegerInt.DataDecrease(n);
                                TagInt.Add(n);
                            }
                            if (EleMath.IfMatch(Node_Rev[Floor_Rev[j].EdgeWall_Rev[x].EndJdNum], Node_Rev[Floor_Rev[j].EdgeWall_Rev[n].EndJdNum]))
                            {
                                IntegerInt.DataDecrease(n);
                                TagInt.Add(n);
                            }
                        }

                    }

                    // All walls connected to the seed are now in member k, so the next pass of the
                    // outer loop starts a new member from whatever wall IntegerInt yields next.
                    k = k + 1;
                }
            }

            // DoEvents lets the Windows Forms message loop run, so the progress display can
            // repaint between stages.
            System.Windows.Forms.Application.DoEvents();

            // Progress stage 2.0 ("link walls and columns"): floor columns referenced by joints
            // are copied into each member.
            MyWinPro.ProSet(100, true, "2.0 建立上下墙柱关联");
            for (j = 1; j <= FloorNum_Rev; j++)
            {
                k = 1;
                for (k = 1; k <= Floor_Rev[j].WallMemberNum_Rev; k++)
                {
                    i = 1;
                    for (i = 1; i <= Floor_Rev[j].WallMember_Rev[k].TotalEdgeJd; i++)
                    {
                        // Here a nonzero ZuJd is an index into the floor's Column_Rev. After this
                        // block it becomes an index into the member's own Column array.
                        if (Floor_Rev[j].WallMember_Rev[k].EJd[i].ZuJd != 0)
                        {
                            // WallZuOrNo is set to 0 on the floor column to mark that a wall
                            // member has taken it.
                            Floor_Rev[j].Column_Rev[Floor_Rev[j].WallMember_Rev[k].EJd[i].ZuJd].WallZuOrNo = 0;
                            Floor_Rev[j].WallMember_Rev[k].TotalColumn = Floor_Rev[j].WallMember_Rev[k].TotalColumn + 1;
                            // Every joint with a column adds its own copy. If two joints refer to
                            // the same floor column, the member holds two copies.
                            Array.Resize(ref Floor_Rev[j].WallMember_Rev[k].Column, Floor_Rev[j].WallMember_Rev[k].TotalColumn + 1);
                            Floor_Rev[j].WallMember_Rev[k].Column[Floor_Rev[j].WallMember_Rev[k].TotalColumn] = new CSimColumn_Rev();
                            Floor_Rev[j].WallMember_Rev[k].Column[Floor_Rev[j].WallMember_Rev[k].TotalColumn].Stx = Floor_Rev[j].Column_Rev[Floor_Rev[j].WallMember_Rev[k].EJd[i].ZuJd].Stx;
                            Floor_Rev[j].WallMember_Rev[k].Column[Floor_Rev[j].WallMember_Rev[k].TotalColumn].Sty = Floor_Rev[j].Column_Rev[Floor_Rev[j].WallMember_Rev[k].EJd[i].ZuJd].Sty;
                            Floor_Rev[j].WallMember_Rev[k].Column[Floor_Rev[j].WallMember_Rev[k].TotalColumn].Stz = Floor_Rev[j].Column_Rev[Floor_Rev[j].WallMember_Rev[k].EJd[i].ZuJd].Stz;
                            Floor_Rev[j].WallMember_Rev[k].Column[Floor_Rev[j].WallMember_Rev[k].TotalColumn].B = Floor_Rev[j].Column_Rev[Floor_Rev[j].WallMember_Rev[k].EJd[i].ZuJd].B;
                            Floor_Rev[j].WallMember_Rev[k].Column[Floor_Rev[j].WallMember_Rev[k].TotalColumn].H = Floor_Rev[j].Column_Rev[Floor_Rev[j].WallMember_Rev[k].EJd[i].ZuJd].H;
                            Floor_Rev[j].WallMember_Rev[k].Column[Floor_Rev[j].WallMember_Rev[k].TotalColumn].Nfc = Floor_Rev[j].Column_Rev[Floor_Rev[j].WallMember_Rev[k].EJd[i].ZuJd].Nfc;
                            Floor_Rev[j].WallMember_Rev[k].Column[Floor_Rev[j].WallMember_Rev[k].TotalColumn].Rcc = Floor_Rev[j].Column_Rev[Floor_Rev[j].WallMember_Rev[k].EJd[i].ZuJd].Rcc;
                            Floor_Rev[j].WallMember_Rev[k].Column[Floor_Rev[j].WallMember_Rev[k].TotalColumn].Fy = Floor_Rev[j].Column_Rev[Floor_Rev[j].WallMember_Rev[k].EJd[i].ZuJd].Fy;
                            Floor_Rev[j].WallMember_Rev[k].Column[Floor_Rev[j].WallMember_Rev[k].TotalColumn].Fyv = Floor_Rev[j].Column_Rev[Floor_Rev[j].WallMember_Rev[k].EJd[i].ZuJd].Fyv;
                            Floor_Rev[j].WallMember_Rev[k].Column[Floor_Rev[j].WallMember_Rev[k].TotalColumn].Uc = Floor_Rev[j].Column_Rev[Floor_Rev[j].WallMember_Rev[k].EJd[i].ZuJd].Uc;
                            Floor_Rev[j].WallMember_Rev[k].Column[Floor_Rev[j].WallMember_Rev[k].TotalColumn].Rs = Floor_Rev[j].Column_Rev[Floor_Rev[j].WallMember_Rev[k].EJd[i].ZuJd].Rs;
                            Floor_Rev[j].WallMember_Rev[k].Column[Floor_Rev[j].WallMember_Rev[k].TotalColumn].Rsv = Floor_Rev[j].Column_Rev[Floor_Rev[j].WallMember_Rev[k].EJd[i].ZuJd].Rsv;
                            Floor_Rev[j].WallMember_Rev[k].Column[Floor_Rev[j].WallMember_Rev[k].TotalColumn].Asc = Floor_Rev[j].Column_Rev[Floor_Rev[j].WallMember_Rev[k].EJd[i].ZuJd].Asc;
                            Floor_Rev[j].WallMember_Rev[k].Column[Floor_Rev[j].WallMember_Rev[k].TotalColumn].Asx = Floor_Rev[j].Column_Rev[Floor_Rev[j].WallMember_Rev[k].EJd[i].ZuJd].Asx;
                            Floor_Rev[j].WallMember_Rev[k].Column[Floor_Rev[j].WallMember_Rev[k].TotalColumn].Asy = Floor_Rev[j].Column_Rev[Floor_Rev[j].WallMember_Rev[k].EJd[i].ZuJd].Asy;
                            Floor_Rev[j].WallMember_Rev[k].Column[Floor_Rev[j].WallMember_Rev[k].TotalColumn].ex = Floor_Rev[j].Column_Rev[Floor_Rev[j].WallMember_Rev[k].EJd[i].ZuJd].ex;
                            Floor_Rev[j].WallMember_Rev[k].Column[Floor_Rev[j].WallMember_Rev[k].TotalColumn].ey = Floor_Rev[j].Column_Rev[Floor_Rev[j].WallMember_Rev[k].EJd[i].ZuJd].ey;
                            Floor_Rev[j].WallMember_Rev[k].Column[Floor_Rev[j].WallMember_Rev[k].TotalColumn].Angle = Floor_Rev[j].Column_Rev[Floor_Rev[j].WallMember_Rev[k].EJd[i].ZuJd].Angle;
                            Floor_Rev[j].WallMember_Rev[k].Column[Floor_Rev[j].WallMember_Rev[k].TotalColumn].ZuAngle = Floor_Rev[j].Column_Rev[Floor_Rev[j].WallMember_Rev[k].EJd[i].ZuJd].ZuAngle;
                            // The joint is repointed to the member-local column slot. Running this
                            // stage a second time would read that local index as a floor column
                            // number.
                            Floor_Rev[j].WallMember_Rev[k].EJd[i].ZuJd = Floor_Rev[j].WallMember_Rev[k].TotalColumn;
                        }
                    }
                }
            }

            System.Windows.Forms.Application.DoEvents();
            // Progress stage 3.0 ("fix joint order and basic data"): modules are turned to a
            // consistent direction.
            MyWinPro.ProSet(100, true, "3.0 修正单元墙节点顺序及基本信息");
            for (j = 1; j <= FloorNum_Rev; j++)
            {
                k = 1;
                for (k = 1; k <= Floor_Rev[j].WallMemberNum_Rev; k++)
                {
                    i = 1;
                    for (i = 1; i <= Floor_Rev[j].WallMember_Rev[k].TotalWallModule; i++)
                    {
                        double Angle1;
                        int Temp1;
                        // The azimuth is computed from the module together with its start joint,
                        // which is found through the StJdNum set in stage 1.
                        Angle1 = EleMath.GetAzimuth(Floor_Rev[j].WallMember_Rev[k].EWallModule[i], Floor_Rev[j].WallMember_Rev[k].EJd[Floor_Rev[j].WallMember_Rev[k].EWallModule[i].StJdNum]);
                        // A module is reversed when its azimuth is over 180 or within 0.1 of 180.
                        // For example, 270 and 179.95 are reversed, while 179.8 is kept.
                        if (Angle1 > 180 || System.Math.Abs(Angle1 - 180) < 0.1)
                        {
                            // Joint indices, coordinates, StAs/EndAs and StShade/EndShade are
                            // swapped together so the start and end data stay on the same
                            // physical end.
                            Temp1 = Floor_Rev[j].WallMember_Rev[k].EWallModule[i].StJdNum;
                            Floor_Rev[j].WallMember_Rev[k].EWallModule[i].StJdNum = Floor_Rev[j].WallMember_Rev[k].EWallModule[i].EndJdNum;
                            Floor_Rev[j].WallMember_Rev[k].EWallModule[i].EndJdNum = Temp1;

                            double fTemp;
                            fTemp = Floor_Rev[j].WallMember_Rev[k].EWallModule[i].Stx;
                            Floor_Rev[j].WallMember_Rev[k].EWallModule[i].Stx = Floor_Rev[j].WallMember_Rev[k].EWallModule[i].Endx;
                            Floor_Rev[j].WallMember_Rev[k].EWallModule[i].Endx = fTemp;

                            fTemp = Floor_Rev[j].WallMember_Rev[k].EWallModule[i].Sty;
                            Floor_Rev[j].WallMember_Rev[k].EWallModule[i].Sty = Floor_Rev[j].WallMember_Rev[k].EWallModule[i].Endy;
                            Floor_Rev[j].WallMember_Rev[k].EWallModule[i].Endy = fTemp;

                            fTemp = Floor_Rev[j].WallMember_Rev[k].EWallModule[i].Stz;
                            Floor_Rev[j].WallMember_Rev[k].EWallModule[i].Stz = Floor_Rev[j].WallMember_Rev[k].EWallModule[i].Endz;
                            Floor_Rev[j].WallMember_Rev[k].EWallModule[i].Endz = fTemp;

                            int Tem = Floor_Rev[j].WallMember_Rev[k].EWallModule[i].StAs;
                            Floor_Rev[j].WallMember_Rev[k].EWallModule[i].StAs = Floor_Rev[j].WallMember_Rev[k].EWallModule[i].EndAs;
                            Floor_Rev[j].WallMember_Rev[k].EWallModule[i].EndAs = Tem;

                            var TemShade = Floor_Rev[j].WallMember_Rev[k].EWallModule[i].StShade;
                            Floor_Rev[j].WallMember_Rev[k].EWallModule[i].StShade = Floor_Rev[j].WallMember_Rev[k].EWallModule[i].EndShade;
                            Floor_Rev[j].WallMember_Rev[k].EWallModule[i].EndShade = TemShade;
                        }
                    }
                }
            }

            System.Windows.Forms.Application.DoEvents();
            // Progress stage 4.0 ("link unit walls between layers"): the ends of each common wall
            // are tied to the member that touches them.
            MyWinPro.ProSet(100, true, "4.0 建立单元墙层间关联");
            for (j = 1; j <= FloorNum_Rev; j++)
            {
                k = 1;
                for (k = 1; k <= Floor_Rev[j].WallMemberNum_Rev; k++)
                {
                    i = 1;
                    for (i = 1; i <= Floor_Rev[j].WallMember_Rev[k].TotalWallModule; i++)
                    {
                        // CommonWallNum on the module's start joint gives the common wall meeting
                        // there. A value of 0 means none.
                        int ii = Floor_Rev[j].WallMember_Rev[k].EJd[Floor_Rev[j].WallMember_Rev[k].EWallModule[i].StJdNum].CommonWallNum;
                        if (ii != 0)
                        {
                            CMyPoint p1 = new CMyPoint();
                            CMyPoint p2 = new CMyPoint();
                            p1.x = Floor_Rev[j].CommonWall_Rev[ii].Stx;
                            p1.y = Floor_Rev[j].CommonWall_Rev[ii].Sty;
                            p2.x = Floor_Rev[j].CommonWall_Rev[ii].Endx;
                            p2.y = Floor_Rev[j].CommonWall_Rev[ii].Endy;

                            // Only the common wall's start point is compared. A joint that does
                            // not match it is taken to be the end, and the member number is stored
                            // on that side. A later module touching the same common wall
                            // overwrites the value.
                            if (EleMath.IfMatch(Floor_Rev[j].WallMember_Rev[k].EJd[Floor_Rev[j].WallMember_Rev[k].EWallModule[i].StJdNum], p1))
                            {
                                Floor_Rev[j].CommonWall_Rev[ii].StEdgeMemberNum = k;
                            }
                            else
                            {
                                Floor_Rev[j].CommonWall_Rev[ii].EndEdgeMemberNum = k;
                            }
                        }



                        // The module's end joint gets the same treatment, so a module whose two
                        // ends lie on common walls updates both of them.
                        ii = Floor_Rev[j].WallMember_Rev[k].EJd[Floor_Rev[j].WallMember_Rev[k].EWallModule[i].EndJdNum].CommonWallNum;
                        if (ii != 0)
                        {
                            CMyPoint p1 = new CMyPoint();
                            CMyPoint p2 = new CMyPoint();
                            p1.x = Floor_Rev[j].CommonWall_Rev[ii].Stx;
                            p1.y = Floor_Rev[j].CommonWall_Rev[ii].Sty;
                            p2.x = Floor_Rev[j].CommonWall_Rev[ii].Endx;
                            p2.y = Floor_Rev[j].CommonWall_Rev[ii].Endy;

                            if (EleMath.IfMatch(Floor_Rev[j].WallMember_Rev[k].EJd[Floor_Rev[j].WallMember_Rev[k].EWallModule[i].EndJdNum], p1))
                            {
                                Floor_Rev[j].CommonWall_Rev[ii].StEdgeMemberNum = k;
                            }
                            else
                            {
                                Floor_Rev[j].CommonWall_Rev[ii].EndEdgeMemberNum = k;
                            }
                        }
                    }
                }
            }

            System.Windows.Forms.Application.DoEvents();
            // Progress stage 4.5 ("short or long wall data"): a member is flagged short if any of
            // its modules is short.
            MyWinPro.ProSet(100, true, "4.5 建立单元墙短墙或长墙信息");

            for (j = 1; j <= FloorNum_Rev; j++)
            {
                k = 1;

                for (k = 1; k <= Floor_Rev[j].WallMemberNum_Rev; k++)
                {
                    i = 1;
                    for (i = 1; i <= Floor_Rev[j].WallMember_Rev[k].TotalWallModule; i++)
                    {
                        // The first module with ShortOrN 1 marks the whole member. A member with
                        // no such module keeps its ShortOrN value unchanged.
                        if (Floor_Rev[j].WallMember_Rev[k].EWallModule[i].ShortOrN == 1)
                        {
                            Floor_Rev[j].WallMember_Rev[k].ShortOrN = 1;
                            // Setting i past TotalWallModule ends the for loop early once the flag
                            // is set.
                            i = Floor_Rev[j].WallMember_Rev[k].TotalWallModule + 1;
                        }
                    }
                }
            }

            System.Windows.Forms.Application.DoEvents();
            // Naming pass: member 1 and up on each floor are named either as a plain wall or as a
            // bay-window wall.
            for (j = 1; j <= FloorNum_Rev; j++)
            {
                // iDis is the distance limit used with the millimetre values below. A reference
                // point within 300 of any joint turns a generated member back into a plain wall.
                int iDis = 300;
                k = 1;

                for (k = 1; k <= Floor_Rev[j].WallMemberNum_Rev; k++)
                {
                    // The member's type is decided only by its first module, the wall that started
                    // the member in stage 1.
                    if (Floor_Rev[j].WallMember_Rev[k].EWallModule[1].YOrG == 1)//原始数据
                    {
                        Floor_Rev[j].WallMember_Rev[k].MemberName = "墙";
                    }
                    else//新生成的数据
                    {
                        Floor_Rev[j].WallMember_Rev[k].MemberName = "飘窗墙";

                        // A generated member is named a bay-window wall unless one of its joints
                        // lies close to a point in YBZPtList.
                        for (i = 1; i <= Floor_Rev[j].WallMember_Rev[k].TotalEdgeJd; i++)
                        {
                            // Once an earlier joint has renamed the member, i is pushed past
                            // TotalEdgeJd, which ends the joint loop.
                            if (Floor_Rev[j].WallMember_Rev[k].MemberName == "墙")
                            {
                                i = (Floor_Rev[j].WallMember_Rev[k].TotalEdgeJd + 2);
                            }
                            else
                            {
                                // Every point in the list is checked against the current joint.
                                // The scan does not stop after the first hit, but later hits only
                                // write the same name again.
                                foreach(Autodesk.Revit.DB.XYZ temp1 in YBZPtList)
                                {
                                    // The XYZ values are in feet and are multiplied by 304.8 to
                                    // get millimetres, with z set to 0. For example, X = 10 gives
                                    // 3048. A joint at (3200, 100, 0) is then about 182 away,
                                    // which is within 300, so the member is named "墙".
                                    if(MathCal.CalDist(new CMyPoint( temp1.X*304.8,temp1.Y*304.8,0) ,Floor_Rev[j].WallMember_Rev[k].EJd[i].GetPoint()) <= iDis)
                                    {
                                        Floor_Rev[j].WallMember_Rev[k].MemberName = "墙";
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
    }
}
