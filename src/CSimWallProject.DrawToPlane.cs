/*
 * Places one annotation family instance per qualifying wall member into each floor's plan view,
 * sized and turned to fit the junction of that member's two wall modules. For every floor and
 * every member with three edge nodes and two modules, the node loop finds the junction node. It
 * computes the insertion point, a rotation angle and six lengths in feet: H1–H3 and B1–B3. The
 * lengths are stored on the member and then written to the new instance inside a transaction for
 * that member. It reads shared class state: FloorNum, the 1-based Floor array, MyWinPro,
 * FamilySymId_P and each floor's view_Rev. These must be filled before the call.
 */
using Autodesk.Revit.DB;
using CommonMethod;
using System;
using System.Runtime.CompilerServices;

namespace WallDesign
{
    public partial class CSimWallProject : CommonProjectAssembly.ProjectAssembly
    {

        /*在各层平面视图中放置墙体配模族，并写入其尺寸参数*/
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void DrawToPlane(Document Doc)
        {
            // Floors are indexed 1 through FloorNum inclusive, and members are likewise indexed
            // from 1, so slot 0 of these arrays is not visited here.
            for (int flo = 1; flo <= FloorNum; flo++)
            {
                // Integer division gives the progress percent: with FloorNum 4, floor 1 reports 25
                // and floor 4 reports 100.
                MyWinPro.ProSet(100 * flo / FloorNum, true, "绘制第" + flo.ToString() + "层墙体配模");
                for (int k = 1; k <= Floor[flo].WallMemberNum; k++)
                {
                    if (Floor[flo].WallMember[k].TotalEdgeJd == 3 && Floor[flo].WallMember[k].TotalWallModule == 2)//只有3个节点，两种墙才可能是暗柱和墙的关系
                    {
                        double xx = 0, yy = 0, zz = 0, ang1 = 0, ang2 = 0, ang = 0;
                        double hh1 = 0, hh2 = 0, hh3 = 0, mbd1 = 0, mbd2 = 0, mbd3 = 0;
                        // Only a node where two edge walls meet sets the position, angle and
                        // sizes, so that node becomes the instance's insertion point.
                        for (int jd = 1; jd <= Floor[flo].WallMember[k].TotalEdgeJd; jd++)
                        {
                            if (Floor[flo].WallMember[k].EJd[jd].EdgeWallNum == 2)
                            {//找出判断暗柱在哪个位置
                                // Node coordinates are in millimetres; dividing by 1000 gives
                                // metres, which UnitUtils turns into internal feet, e.g. 3048 mm
                                // becomes 3.048 m, then 10 ft.
                                xx = UnitUtils.ConvertToInternalUnits(Floor[flo].WallMember[k].EJd[jd].x / 1000, DisplayUnitType.DUT_METERS);
                                yy = UnitUtils.ConvertToInternalUnits(Floor[flo].WallMember[k].EJd[jd].y / 1000, DisplayUnitType.DUT_METERS);
                                zz = UnitUtils.ConvertToInternalUnits(Floor[flo].WallMember[k].EJd[jd].z / 1000, DisplayUnitType.DUT_METERS);//Revit 长度参数都以内部英尺为单位

                                // Azimuths are treated as degrees, since they are compared with
                                // 180 and later multiplied by π/180.
                                ang1 = EleMath.GetAzimuth(Floor[flo].WallMember[k].EWallModule[1], Floor[flo].WallMember[k].EJd[jd].x, Floor[flo].WallMember[k].EJd[jd].y);
                                ang2 = EleMath.GetAzimuth(Floor[flo].WallMember[k].EWallModule[2], Floor[flo].WallMember[k].EJd[jd].x, Floor[flo].WallMember[k].EJd[jd].y); //各墙体模块的计算角度

                                if (Math.Abs(ang2 - ang1) <= 180)
                                {
                                    // This simplifies to π/4 plus the mean azimuth in radians.
                                    // Example: ang1 = 0 and ang2 = 90 give a mean of π/4, and ang
                                    // = 2π − (7π/4 − π/4) = π/2.
                                    ang = 2 * Math.PI - (7 * Math.PI / 4 - Math.PI * (ang1 + ang2) / 2 / 180);
                                }
                                else
                                {
                                    // When the azimuths differ by more than 180 degrees, the
                                    // instance is placed without rotation.
                                    ang = 0;
                                }

                                // This compares module 1's azimuth, in radians, against the
                                // rotation within a small tolerance. It decides which
                                // module supplies the H side and which supplies the B side.
                                if (Math.Abs(Math.PI * ang1 / 180 - ang) < 1e-9)
                                {
                                    // In this branch the H sizes come from module 2's half width
                                    // and the B sizes from module 1's half width; the else branch
                                    // swaps the two modules.
                                    hh1 = Floor[flo].WallMember[k].EWallModule[2].Width / 2;//参照的端头到墙体中心线的距离  以mm为单位
                                    hh1 = hh1 / 304.8;//转换为以英尺为单位
                                    Floor[flo].WallMember[k].H1 = hh1;                    //赋给当前墙体的成员变量
                                    hh2 = Floor[flo].WallMember[k].EWallModule[2].Width / 2;//参照的端头到墙体中心线的距离  以mm为单位
                                    hh2 = hh2 / 304.8;//转换为以英尺为单位
                                    Floor[flo].WallMember[k].H2 = hh2;                    //赋给当前墙体的成员变量
                                    // hh2 is turned back into millimetres before it is subtracted
                                    // from the module length. Example: module 2 is 200 mm wide and
                                    // module 1 is 1000 mm long. Then hh2 = 100/304.8 ≈ 0.328 ft
                                    // and hh3 = (1000 − 100)/304.8 ≈ 2.953 ft.
                                    hh3 = Floor[flo].WallMember[k].EWallModule[1].GetWallLong() - hh2 * 304.8;//参照的端头到墙体另一端头的距离  以mm为单位
                                    hh3 = hh3 / 304.8;//转换为以英尺为单位
                                    Floor[flo].WallMember[k].H3 = hh3;                             //赋给当前墙体的成员变量

                                    mbd1 = Floor[flo].WallMember[k].EWallModule[1].Width / 2;//墙厚的一半
                                    mbd1 = mbd1 / 304.8; //Revit模型文件以内部英尺为单位
                                    Floor[flo].WallMember[k].B1 = mbd1;               //赋给当前墙体的成员变量
                                    mbd2 = Floor[flo].WallMember[k].EWallModule[1].Width / 2;//墙厚的一半
                                    mbd2 = mbd2 / 304.8; //Revit模型文件以内部英尺为单位
                                    Floor[flo].WallMember[k].B2 = mbd2;               //赋给当前墙体的成员变量
                                    // B3 mirrors H3: the other module's length minus the half
                                    // width, so the two legs are measured from the same junction.
                                    mbd3 = Floor[flo].WallMember[k].EWallModule[2].GetWallLong() - mbd2 * 304.8;
                                    mbd3 = mbd3 / 304.8; //Revit模型文件以内部英尺为单位
                                    Floor[flo].WallMember[k].B3 = mbd3;               //赋给当前墙体的成员变量
                                }
                                else
                                {
                                    hh1 = Floor[flo].WallMember[k].EWallModule[1].Width / 2;//参照的端头到墙体中心线的距离  以mm为单位
                                    hh1 = hh1 / 304.8;//转换为以英尺为单位
                                    Floor[flo].WallMember[k].H1 = hh1;                    //赋给当前墙体的成员变量
                                    hh2 = Floor[flo].WallMember[k].EWallModule[1].Width / 2;//参照的端头到墙体中心线的距离  以mm为单位
                                    hh2 = hh2 / 304.8;//转换为以英尺为单位
                                    Floor[flo].WallMember[k].H2 = hh2;                    //赋给当前墙体的成员变量
                                    hh3 = Floor[flo].WallMember[k].EWallModule[2].GetWallLong() - hh2 * 304.8;//参照的端头到墙体另一端头的距离  以mm为单位
                                    hh3 = hh3 / 304.8;//转换为以英尺为单位
                                    Floor[flo].WallMember[k].H3 = hh3;                             //赋给当前墙体的成员变量

                                    mbd1 = Floor[flo].WallMember[k].EWallModule[2].Width / 2;//墙厚的一半
                                    mbd1 = mbd1 / 304.8; //Revit模型文件以内部英尺为单位
                                    Floor[flo].WallMember[k].B1 = mbd1;               //赋给当前墙体的成员变量
                                    mbd2 = Floor[flo].WallMember[k].EWallModule[2].Width / 2;//墙厚的一半
                                    mbd2 = mbd2 / 304.8; //Revit模型文件以内部英尺为单位
                                    Floor[flo].WallMember[k].B2 = mbd2;               //赋给当前墙体的成员变量
                                    mbd3 = Floor[flo].WallMember[k].EWallModule[1].GetWallLong() - mbd2 * 304.8;
                                    mbd3 = mbd3 / 304.8; //Revit模型文件以内部英尺为单位
                                    Floor[flo].WallMember[k].B3 = mbd3;               //赋给当前墙体的成员变量
                                }
                                // Setting jd past TotalEdgeJd (3) ends the loop, so a later node
                                // with two edge walls can't overwrite the values from the first
                                // one.
                                jd = 5;//获取长计算参数后由此退出墙体模块参数的获取
                            }

                        }
                        // Revit needs an open transaction to create elements and change
                        // parameters. If an exception escapes before Commit, disposing the
                        // transaction rolls back that member's instance.
                        using (Transaction t = new Transaction(Doc, "打印构件配件"))
                        {
                            t.Start();
                            XYZ pt1 = new XYZ(xx, yy, zz);//插入点
                            // Every instance uses the symbol at index 0 of FamilySymId_P; the `as`
                            // cast yields null if that element is not a FamilySymbol.
                            FamilySymbol x = Doc.GetElement(FamilySymId_P[0]) as FamilySymbol;//调入轮廓类型
                            // The overload that takes a View creates a view-specific instance,
                            // visible only in that floor's plan view.
                            FamilyInstance y = Doc.Create.NewFamilyInstance(pt1 /*插入点*/, x /*插入族类型*/, Floor[flo].view_Rev /*在项目中所在视图*/);

                            LocationPoint lp = y.Location as LocationPoint;//获得墙体族模块的位置变化类型参数
                            // The axis is a vertical 1-foot segment through the insertion point,
                            // so the rotation happens in plan about the point itself.
                            Line axis = Line.CreateBound(pt1, new XYZ(pt1.X, pt1.Y, pt1.Z + 1));//根据插入点位置创建绕z轴旋转的中心轴
                            lp.Rotate(axis, ang);//族模块绕已创建的中心轴旋转计算出的角度

                            //获取给定参数的族模块
                            foreach (Parameter Param in y.Parameters)
                            {
                                if (Param.Definition.Name == "B1")
                                {
                                    Param.Set(mbd1);
                                }
                                if (Param.Definition.Name == "B2")
                                {
                                    Param.Set(mbd2);
                                }
                                if (Param.Definition.Name == "B3")
                                {
                                    Param.Set(mbd3);
                                }
                                if (Param.Definition.Name == "H1")
                                {
                                    Param.Set(hh1);
                                }
                                if (Param.Definition.Name == "H2")
                                {
                                    Param.Set(hh2);
                                }
                                if (Param.Definition.Name == "H3")
                                {
                                    Param.Set(hh3);
                                }

                            }
                            // The commit keeps the instance, its rotation and its parameter values
                            // together as one undoable step per wall member.
                            t.Commit();
                        }


                    }

                }
            }
        }
    }
}
