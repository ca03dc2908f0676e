/*
 * Groups each floor's wall members and merges their reinforcement in two passes that share the
 * per-floor `Floor_Rev` data, with floors and members indexed from 1. The horizontal pass totals
 * each member's reinforcement, groups members of the same type, and assigns each member a group
 * number in `Num_Fir` and a merge-set number in `Num_Sec`. The vertical pass works inside one
 * member. It folds consecutive reinforcement segments into the first segment while the merged
 * amount stays within `dou_Num3` times each part's own amount. Folded segments are hidden through
 * `ShowOrNo`.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Runtime.CompilerServices;
using CommonProjectAssembly;
using CommonWallAssembly;
using CommonPlaneAssembly;
using CommonMethod;
using CommonBase;
using CommonBaseAssembly;
using UserFamilyAssembly;


namespace WallDesign
{
    public partial class CSimWallProject : ProjectAssembly
    {
        #region  墙构件归并 - 横向归并

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void WallMemberHorMerge_Rev(WALL001001 wall_001001, CSimTotalInfo_Rev totalInfo)
        {
            MyWinPro.ProSet(100, true, "墙构件横向归并");
            for (int i = 1; i <= FloorNum_Rev; i++)
            {
                #region  改写楼层平面布置原始数据，判断相同类型墙构件、箍筋的单筋长度
                for (int j = 1; j <= Floor_Rev[i].WallMemberNum_Rev; j++)
                {
                    for (int k = 0; k < Floor_Rev[i].WallMember_Rev[j].MemRein.Count; k++)
                    {
                        //计算【钢筋差】
                        Floor_Rev[i].WallMember_Rev[j].MemRein[k].GetMemStCont(Floor_Rev[i].WallMember_Rev[j].WallMemberType);

                        // Sums the per-segment amounts into the member total. The sort below uses
                        // this total to order same-type members.
                        Floor_Rev[i].WallMember_Rev[j].MemToStCont += Floor_Rev[i].WallMember_Rev[j].MemRein[k].MemStCont;
                    }

                    //获取该墙构件起止标高
                    Floor_Rev[i].WallMember_Rev[j].BotLevel = Floor_Rev[i].WallMember_Rev[j].MemRein.First().BotLevel;
                    // `First()` and `Last()` throw on an empty list, so every member needs at
                    // least one `MemRein` entry. The member spans from the bottom of its first
                    // segment to the top of its last.
                    Floor_Rev[i].WallMember_Rev[j].TopLevel = Floor_Rev[i].WallMember_Rev[j].MemRein.Last().TopLevel;
                }
                #endregion

                #region  给墙构件分类
                CDataContainer data = new CDataContainer(1, Floor_Rev[i].WallMemberNum_Rev);
                int num = 0;
                // This loop has no increment. It ends only once `data.Content` falls to zero or
                // below, so it relies on `Get` and `DataDecrease` shrinking the container.
                for (int j = 0; j < data.Content; )
                {
                    List<CSimWallMember_Rev> sameEleFram = new List<CSimWallMember_Rev>();
                    num++;
                    int inte = data.Get();
                    sameEleFram.Add(Floor_Rev[i].WallMember_Rev[inte]);
                    Floor_Rev[i].WallMember_Rev[inte].Num_Fir = num;
                    // Takes the count once before scanning, because `DataDecrease` changes
                    // `Content` during the scan.
                    int count = data.Content;
                    for (int l = 0; l < count; l++)
                    {
                        int inte0 = data.ShowData();
                        // Every member of the same type as the seed member `inte` gets the same
                        // `Num_Fir` group number and is taken out of the container. That way it
                        // never seeds a group of its own.
                        if (EleMath.IfTheSame(Floor_Rev[i].WallMember_Rev[inte].WallMemberType, Floor_Rev[i].WallMember_Rev[inte0].WallMemberType))
                        {
                            Floor_Rev[i].WallMember_Rev[inte0].Num_Fir = num;
                            sameEleFram.Add(Floor_Rev[i].WallMember_Rev[inte0]);
                            data.DataDecrease(inte0);
                        }
                    }
                    // Sorting by ascending total makes the lightest remaining member the
                    // representative of each merge set.
                    sameEleFram.Sort((a, b) => a.MemToStCont.CompareTo(b.MemToStCont));
                    #region  给墙构件归并
                    int num1 = 0;
                    for (int l = 0; l < sameEleFram.Count; l++)
                    {
                        // `l` is always 0 here, because of the `l--` at the end. So the
                        // representative is the first remaining element, and `RemoveAt(l)` removes
                        // that same element.
                        CSimWallMember_Rev beam1 = sameEleFram.First();

                        //设置归并次序编号
                        beam1.Num_Sec = num1;
                        // Only representatives go into `OutList`. Members merged into them are
                        // recorded only through the shared `Num_Sec`.
                        Floor_Rev[i].OutList.Add(beam1.MemberNum);

                        List<int> same = new List<int> { };
                        same.Add(beam1.MemberNum);
                        //去掉比较完的编号
                        sameEleFram.RemoveAt(l);

                        if (sameEleFram.Count > 0)
                        {
                            for (int m = 0; m < sameEleFram.Count; m++)
                            {
                                var ele = sameEleFram[m];
                                // Members the merge check accepts join the representative's set.
                                // Rejected ones stay in the list for a later representative.
                                bool blL = EleMath.MemReinMerge(ref beam1, ref ele, wall_001001, totalInfo);
                                if (blL)
                                {
                                    ele.Num_Sec = num1;
                                    same.Add(sameEleFram[m].MemberNum);
                                    sameEleFram.RemoveAt(m);
                                    // Steps back after the removal, so the element that moved into
                                    // slot `m` is still checked.
                                    m--;
                                }
                            }
                        }


                        // Example: sorted [A,B,C,D], where A accepts B and D. A, B and D get
                        // `Num_Sec` 0, and then C is alone with 1. The loop stops when the list is
                        // empty.
                        l--;
                        num1++;
                    }

                    #endregion
                }
                #endregion
            }
            // Processes pending window messages so the progress display can update after the long
            // loop.
            Application.DoEvents();
        }
        #endregion

        #region  墙构件归并 - 竖向归并

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void WallMemberVerMerge_Rev(WALL001001 wall_001001, CSimTotalInfo_Rev totalInfo)
        {
            MyWinPro.ProSet(100, true, "墙构件横向归并");

            for (int i = 1; i <= FloorNum_Rev; i++)
            {
                for (int j = 1; j <= Floor_Rev[i].WallMemberNum_Rev; j++)
                {
                    // Only visible members and segments are processed. Segments hidden by an
                    // earlier merge are skipped, so they never become a merge base.
                    if (Floor_Rev[i].WallMember_Rev[j].ShowOrNo == 1)
                    {
                        for (int k = 0; k < Floor_Rev[i].WallMember_Rev[j].MemRein.Count; k++)
                        {
                            if (Floor_Rev[i].WallMember_Rev[j].MemRein[k].ShowOrNo == 1)
                            {
                                //计算两个墙构件原始配筋量之和
                                double contFir = Floor_Rev[i].WallMember_Rev[j].MemRein[k].GetMemStCont(
                                    Floor_Rev[i].WallMember_Rev[j].WallMemberType, 3000);
                                // Tries to absorb the segments above `k` one after another.
                                // `contFir` stays the base's amount from before any merge in this
                                // run.
                                for (int m = k + 1; m < Floor_Rev[i].WallMember_Rev[j].MemRein.Count; m++)
                                {
                                    double contSec = Floor_Rev[i].WallMember_Rev[j].MemRein[m].GetMemStCont(
                                        Floor_Rev[i].WallMember_Rev[j].WallMemberType, 3000);

                                    //计算合并后配筋量
                                    double amouAfter = EleMath.MemReinMerge(
                                        Floor_Rev[i].WallMember_Rev[j].MemRein[k], Floor_Rev[i].WallMember_Rev[j].MemRein[m],
                                        Floor_Rev[i].WallMember_Rev[j].WallMemberType, Floor_Rev[i].WallMember_Rev[j].WallMemberType,
                                        wall_001001, totalInfo).GetMemStCont(Floor_Rev[i].WallMember_Rev[j].WallMemberType, 3000);

                                    // Both amounts must pass. Example: contFir 10, contSec 12,
                                    // dou_Num3 1.1 give limits 11 and 13.2, so `amouAfter` must be
                                    // at most 11.
                                    if (amouAfter <= contFir * wall_001001.dou_Num3 &&
                                        amouAfter <= contSec * wall_001001.dou_Num3)
                                    {
                                        CSimMemRein member_Rev = Floor_Rev[i].WallMember_Rev[j].MemRein[k];
                                        EleMath.MemReinTrans(ref member_Rev, Floor_Rev[i].WallMember_Rev[j].MemRein[m],
                                            Floor_Rev[i].WallMember_Rev[j].WallMemberType, Floor_Rev[i].WallMember_Rev[j].WallMemberType);
                                        // Marks the absorbed segment as merged. The outer `k` loop
                                        // then skips it.
                                        Floor_Rev[i].WallMember_Rev[j].MemRein[m].ShowOrNo = 0;   //构件归并后，就不用显示了

                                        //设置该墙构件结束标高
                                        if (m == Floor_Rev[i].WallMember_Rev[j].MemRein.Count - 1)
                                        {
                                            // The top level is copied only when the last segment
                                            // is absorbed. A merge that stops earlier sets it in
                                            // the `else` branch instead.
                                            Floor_Rev[i].WallMember_Rev[j].MemRein[k].TopLevel =
                                                Floor_Rev[i].WallMember_Rev[j].MemRein[m].TopLevel;
                                        }

                                        // Recomputes the base segment's bars and then its
                                        // stirrups, now that it covers the merged segments.
                                        Floor_Rev[i].WallMember_Rev[j].MemRein[k].GetMemRein(
                                            Floor_Rev[i].WallMember_Rev[j].WallMemberType, wall_001001);
                                        Floor_Rev[i].WallMember_Rev[j].MemRein[k].GetMemStirrup(
                                            Floor_Rev[i].WallMember_Rev[j].WallMemberType, wall_001001, totalInfo);
                                    }
                                    else//无法合并
                                    {
                                        // If at least one segment was absorbed, the base now
                                        // reaches the top of the last absorbed segment, `m - 1`.
                                        if (m > k + 1)
                                        {
                                            Floor_Rev[i].WallMember_Rev[j].MemRein[k].TopLevel =
                                                Floor_Rev[i].WallMember_Rev[j].MemRein[m - 1].TopLevel;
                                        }
                                        // Pushes `m` past the end to stop scanning, so only an
                                        // unbroken run of segments is merged into `k`.
                                        m = Floor_Rev[i].WallMember_Rev[j].MemRein.Count + 2;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            // Lets pending window messages run before returning.
            Application.DoEvents();
        }
        #endregion
    }
}
