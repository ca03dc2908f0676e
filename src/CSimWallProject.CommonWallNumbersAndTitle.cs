/*
 * Places annotation family instances into Revit views. One method tags every shared wall on every
 * floor with its name, offsets the tag to one side of the wall and turns it to read along the
 * wall. The other puts a title below the first floor's extents and a north arrow to its right.
 * Each method opens one transaction, sends its failures to MyFailuresPreProcessor, loads family
 * symbols from SoftPath + Setup_Path and commits once at the end. Floor_Rev and the per-floor wall
 * arrays are read from index 1, and millimetre values are divided by 304.8 to get Revit feet.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using System;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using CommonBase;
using CommonPlaneAssembly;
using CommonProjectAssembly;
using CommonWallAssembly;

namespace WallDesign
{
    public partial class CSimWallProject : ProjectAssembly
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void CreatComNum_Rev(Document Doc, WALL001001 wall_001001)
        {
            using (Transaction transaction = new Transaction(Doc, "号码标註创建"))
            {
                //可处理错误
                FailureHandlingOptions failOpt = transaction.GetFailureHandlingOptions();
                // Failures raised while tags are created go to MyFailuresPreProcessor, and
                // SetClearAfterRollback(true) drops the failure messages if the transaction rolls
                // back.
                MyFailuresPreProcessor failProcessor = new MyFailuresPreProcessor();
                failOpt.SetFailuresPreprocessor(failProcessor);
                failOpt.SetClearAfterRollback(true);
                transaction.SetFailureHandlingOptions(failOpt);
                transaction.Start();
                // The tag symbol id is kept in a field, so the family is loaded only on the first
                // call, or again after the field is reset to null.
                if (FamilySymId_COMWALLTAG == null)
                {
                    FamilySymId_COMWALLTAG = PubMathMethod.LoadFamilySym(Doc, SoftPath + Setup_Path, "COMWALLTAG", "COMWALLTAG").Id;
                }

                // Both loops run from 1 to the count inclusive, matching the 1-based Floor_Rev and
                // CommonWall_Rev indexing.
                for (int i = 1; i <= FloorNum_Rev; i++)
                {
                    for (int j = 1; j <= Floor_Rev[i].CommonWallNum_Rev; j++)
                    {
                        // Any exception for one wall, including First() on a missing parameter, is
                        // swallowed: that wall gets no tag and the other walls still commit.
                        try
                        {
                            double ang;//字体旋转角度
                            bool IsPipe = false;
                            double TheWallAng = MathCal.GetAng(Floor_Rev[i].CommonWall_Rev[j].GetLine());
                            // GetAng gives degrees. Walls in [0,45] or [135,180) count as
                            // horizontal, and 135 and up is shifted by -180 so the text stays
                            // upright; for example 150° becomes -30°, which is -0.524 rad.
                            if (TheWallAng >= 0 && TheWallAng <= 45)
                            {
                                ang = TheWallAng * Math.PI / 180;
                            }
                            else if (TheWallAng >= 135 && TheWallAng < 180)
                            {
                                ang = (TheWallAng - 180) * Math.PI / 180;
                            }
                            else
                            {
                                // Every other angle is treated as vertical and turned by angle-90;
                                // for example 100° becomes 10°, or 0.175 rad, and IsPipe marks
                                // this case.
                                ang = (TheWallAng - 90) * Math.PI / 180;
                                IsPipe = true;
                            }
                            CMyPoint myPoint = new CMyPoint();
                            // _Index picks which offset side GetTheLine uses, based on the
                            // original wall: a null wall gives 1. A long wall (1400 or more here)
                            // gives the opposite of DimLineIndex==1 (0 when it is 1, otherwise 1).
                            // A short wall gives 1 only when DimLineIndex is 1.
                            int _Index = 0;
                            if (IsPipe == true)
                            {
                                if (Floor_Rev[i].Wall_Rev[Floor_Rev[i].CommonWall_Rev[j].OldWallNum] == null)
                                {
                                    _Index = 1;
                                }
                                else if (Floor_Rev[i].Wall_Rev[Floor_Rev[i].CommonWall_Rev[j].OldWallNum].GetWallLong() >= 1400)
                                {
                                    if (Floor_Rev[i].Wall_Rev[Floor_Rev[i].CommonWall_Rev[j].OldWallNum].DimLineIndex == 1)
                                    {
                                        _Index = 0;
                                    }
                                    else
                                    {
                                        _Index = 1;
                                    }
                                }
                                else if (Floor_Rev[i].Wall_Rev[Floor_Rev[i].CommonWall_Rev[j].OldWallNum].DimLineIndex == 1)
                                {
                                    _Index = 1;
                                }
                                else
                                {
                                    _Index = 0;
                                }
                            }
                            else
                            {

                                if (Floor_Rev[i].Wall_Rev[Floor_Rev[i].CommonWall_Rev[j].OldWallNum] == null)
                                {
                                    _Index = 1;
                                }
                                else if (Floor_Rev[i].Wall_Rev[Floor_Rev[i].CommonWall_Rev[j].OldWallNum].GetWallLong() >= 2600)
                                {
                                    if (Floor_Rev[i].Wall_Rev[Floor_Rev[i].CommonWall_Rev[j].OldWallNum].DimLineIndex == 1)
                                    {
                                        _Index = 0;
                                    }
                                    else
                                    {
                                        _Index = 1;
                                    }
                                }
                                else if (Floor_Rev[i].Wall_Rev[Floor_Rev[i].CommonWall_Rev[j].OldWallNum].DimLineIndex == 1)
                                {
                                    _Index = 1;
                                }
                                else
                                {
                                    _Index = 0;
                                }
                            }

                            // First candidate position: the midpoint of the wall line shifted by
                            // half the wall width to the side chosen by _Index.
                            myPoint = MathCal.GetTheLine(Floor_Rev[i].CommonWall_Rev[j].GetLine(), Floor_Rev[i].CommonWall_Rev[j].GetPt(true), Floor_Rev[i].CommonWall_Rev[j].Width / 2, _Index).GetMidPt();
                            CMyPoint _ThePoint1 = Floor_Rev[i].CommonWall_Rev[j].GetLine().GetMidPt();
                            if (IsPipe == false)
                            {
                                // If the candidate falls at or below the wall's midpoint, it is
                                // moved out further by 400*int_Num9/100 beyond half the width; for
                                // example, int_Num9 = 50 adds 200.
                                if (myPoint.y <= _ThePoint1.y)
                                {
                                    myPoint = MathCal.GetTheLine(Floor_Rev[i].CommonWall_Rev[j].GetLine(), Floor_Rev[i].CommonWall_Rev[j].GetPt(true), Floor_Rev[i].CommonWall_Rev[j].Width / 2 + 400 * wall_001001.int_Num9 / 100, _Index).GetMidPt();
                                }
                            }
                            else
                            {
                                // Vertical walls use the same push-out test, but along x: a
                                // candidate at or left of the wall midpoint is moved out further.
                                if (myPoint.x <= _ThePoint1.x)
                                {
                                    myPoint = MathCal.GetTheLine(Floor_Rev[i].CommonWall_Rev[j].GetLine(), Floor_Rev[i].CommonWall_Rev[j].GetPt(true), Floor_Rev[i].CommonWall_Rev[j].Width / 2 + 400 * wall_001001.int_Num9 / 100, _Index).GetMidPt();
                                }
                            }


                            FamilySymbol _Txt = Doc.GetElement(FamilySymId_COMWALLTAG) as FamilySymbol;
                            FamilyInstance NewWallTag1 = Doc.Create.NewFamilyInstance(myPoint.ToXYZ(true), _Txt, Floor_Rev[i].view_Rev);
                            LocationPoint _WallTag_LocationPoint = NewWallTag1.Location as LocationPoint;
                            // A vertical unit axis through the insertion point, so Rotate turns
                            // the tag in plan by ang radians.
                            Line _LocationLine = Line.CreateBound(myPoint.ToXYZ(true), myPoint.ToXYZ(true) + new XYZ(0, 0, 1));
                            _WallTag_LocationPoint.Rotate(_LocationLine, ang);
                            // The same radian angle is also written to the family's 角度 parameter.
                            NewWallTag1.GetParameters("角度").First().Set(ang);
                            NewWallTag1.GetParameters("WallNum").First().Set(Floor_Rev[i].CommonWall_Rev[j].WallName);
                            if (IsPipe == true)
                            {
                                // Type is 1 for tags on vertical walls and 0 for horizontal ones.
                                NewWallTag1.GetParameters("Type").First().Set(1);
                            }
                            else
                            {
                                NewWallTag1.GetParameters("Type").First().Set(0);
                            }
                        }
                        catch
                        { }
                    }
                }

                // One commit for all floors, so every tag that was placed appears as a single undo
                // step.
                transaction.Commit();
            }
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void CreatTitle_Rev(Document Doc, View view, string TheTitle, string TheOther)
        {
            using (Transaction transaction = new Transaction(Doc, "图纸标题车创建"))
            {
                //可处理错误
                FailureHandlingOptions failOpt = transaction.GetFailureHandlingOptions();
                // Same failure handling as the wall-tag transaction.
                MyFailuresPreProcessor failProcessor = new MyFailuresPreProcessor();
                failOpt.SetFailuresPreprocessor(failProcessor);
                failOpt.SetClearAfterRollback(true);
                transaction.SetFailureHandlingOptions(failOpt);
                transaction.Start();
                // Unlike the wall tag, the title family is loaded from its .rfa file on every call
                // and its id is not cached.
                ElementId _ElementId = PubMathMethod.LoadFamilySym(Doc, SoftPath + Setup_Path + "\\标题车.rfa", "标题车", "标题车").Id;
                FamilySymbol _Title = Doc.GetElement(_ElementId) as FamilySymbol;

                // The title's drop below the floor grows with view scale; for example, scale 100
                // gives 800. With MinY = 0 the title then sits at y = -800 - 1500 = -2300 mm,
                // which is -7.546 ft, centred on floor 1's x range at the view level's elevation.
                int _TheDim = 800 * view.Scale / 100;
                FamilyInstance DimTitle = Doc.Create.NewFamilyInstance(new XYZ((Floor_Rev[1].MinX + Floor_Rev[1].MaxX) / 2 / 304.8, (Floor_Rev[1].MinY - _TheDim * 1 - 1500) / 304.8, view.GenLevel.Elevation), _Title, view);
                // Forward slashes in the title are turned into backslashes before the text is
                // stored.
                DimTitle.GetParameters("标题车").First().Set(TheTitle.Replace("/", "\\"));
                DimTitle.GetParameters("另一行字").First().Set(TheOther);
                DimTitle.GetParameters("字的大小").First().Set(0.37401574803149606);

                //处理指北针
                ElementId _NorthId = PubMathMethod.LoadFamilySym(Doc, SoftPath + Setup_Path, "指北针", "指北针").Id;
                FamilySymbol _North = Doc.GetElement(_NorthId) as FamilySymbol;
                // The north arrow sits 3500 mm right of floor 1's MaxX and 8000 mm below its
                // vertical centre, at z = 0 instead of the level elevation.
                FamilyInstance _NorthPoint = Doc.Create.NewFamilyInstance(new XYZ((Floor_Rev[1].MaxX + 3500) / 304.8, ((Floor_Rev[1].MaxY + Floor_Rev[1].MinY) / 2 - 8000) / 304.8, 0), _North, view);
                transaction.Commit();
            }
        }
    }
}
