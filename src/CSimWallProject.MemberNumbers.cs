/*
 * Places a member-name tag beside every wall member of every floor, inside one Revit transaction
 * that is committed once at the end. CreatMemberNum_Rev walks the class's Floor_Rev data and
 * branches on each member's WallMemberType.TypeCode. For each handled type it picks an anchor
 * point on the wall, which becomes the leader end, and a placement point pushed away from the
 * wall. It then creates an instance of the symbol FamilySymId_MEMBERTAG in the floor's view, turns
 * it to follow the wall, and writes its Rotation and Member Name parameters. Offsets come from the
 * wall_001001 fields boo_Num3 and int_Num9. FloorNum_Rev, Floor_Rev and FamilySymId_MEMBERTAG must
 * be filled before the call.
 */
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using CommonBase;
using CommonMethod;
using CommonPackRevitObj;
using CommonProjectAssembly;
using CommonWallAssembly;

namespace WallDesign
{
	public partial class CSimWallProject : ProjectAssembly
	{
		/// <summary>
		/// Entry point. wall_001001.boo_Num3 chooses between two tables of offset constants, and
		/// wall_001001.int_Num9 scales those constants as a percentage. Every tag is created in a
		/// single transaction, so in Revit the whole run becomes one undo step. NoInlining keeps
		/// the method from being inlined by the JIT.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public void CreatMemberNum_Rev(Document Doc, WALL001001 wall_001001)
		{
			using Transaction transaction = new Transaction(Doc, "文字标注");
			// The failure options are set before Start so that they apply to this transaction.
			// Warnings and errors raised while tags are created go to MyFailuresPreProcessor, and
			// SetClearAfterRollback(true) drops the failure messages if the transaction ends up
			// rolled back.
			FailureHandlingOptions failureHandlingOptions = transaction.GetFailureHandlingOptions();
			MyFailuresPreProcessor failuresPreprocessor = new MyFailuresPreProcessor();
			failureHandlingOptions.SetFailuresPreprocessor(failuresPreprocessor);
			failureHandlingOptions.SetClearAfterRollback(true);
			transaction.SetFailureHandlingOptions(failureHandlingOptions);
			transaction.Start();
			// Floors are numbered from 1, and FloorNum_Rev is an inclusive upper bound, so slot 0
			// of Floor_Rev is never visited.
			for (int i = 1; i <= FloorNum_Rev; i++)
			{
				// Members are indexed the same way: from 1 up to and including WallMemberNum_Rev.
				for (int j = 1; j <= Floor_Rev[i].WallMemberNum_Rev; j++)
				{
					// Each member has its own try. Any exception, such as a bad index, a missing
					// parameter or a failed geometry call, abandons only that member, and the loop
					// moves on to the next one. Elements already created for that member before
					// the throw stay in the transaction and are committed with the rest.
					try
					{
						new CMyPoint();
						// The type checks below are separate if statements on distinct codes, so a
						// member gets at most one tag. Codes not listed get no tag. TypeCode 2
						// uses only module 1 and tags it next to one of its two end nodes.
						if (Floor_Rev[i].WallMember_Rev[j].WallMemberType.TypeCode == 2)
						{
							// flag records whether the wall angle fell into the steep range; it
							// later decides which offset is applied across the wall and which
							// along it.
							int num = 0;
							bool flag = false;
							// The end node is used when module 1's start node touches a common
							// wall or a shade member (either count nonzero). Otherwise the start
							// node is used. The tag therefore goes at the end that touches
							// neither.
							if (Floor_Rev[i].WallMember_Rev[j].EJd[Floor_Rev[i].WallMember_Rev[j].EWallModule[1].StJdNum].CommonWallNum != 0 || Floor_Rev[i].WallMember_Rev[j].EJd[Floor_Rev[i].WallMember_Rev[j].EWallModule[1].StJdNum].ShadeMemberNum != 0)
							{
								num = Floor_Rev[i].WallMember_Rev[j].EWallModule[1].EndJdNum;
							}
							else
							{
								num = Floor_Rev[i].WallMember_Rev[j].EWallModule[1].StJdNum;
							}
							int num2 = 0;
							// The node is mapped back to its original wall through OldJdNum. At
							// the original wall's start node, num2 takes the wall's DimLineIndex.
							// Elsewhere it takes the flipped value: 1 when DimLineIndex is 0, and
							// 0 for anything else. Example: DimLineIndex 1 gives num2 = 1 at the
							// start and 0 at the other end.
							if (Floor_Rev[i].WallMember_Rev[j].EJd[num].OldJdNum == Floor_Rev[i].Wall_Rev[Floor_Rev[i].WallMember_Rev[j].EWallModule[1].OldWallNum].StJdNum)
							{
								num2 = Floor_Rev[i].Wall_Rev[Floor_Rev[i].WallMember_Rev[j].EWallModule[1].OldWallNum].DimLineIndex;
							}
							else
							{
								num2 = ((Floor_Rev[i].Wall_Rev[Floor_Rev[i].WallMember_Rev[j].EWallModule[1].OldWallNum].DimLineIndex == 0) ? 1 : 0);
							}
							int num3 = 0;
							// num3 is the side opposite num2 (1 when num2 is 0, otherwise 0). It
							// is the side index passed to the offset helpers below.
							num3 = ((num2 == 0) ? 1 : 0);
							// myPoint, the leader end, is produced by GetPtOutLine from the chosen
							// node, half the module width off the axis on side num3.
							CMyPoint myPoint = MathCal.GetPtOutLine(Floor_Rev[i].WallMember_Rev[j].EWallModule[1].GetLine(), Floor_Rev[i].WallMember_Rev[j].EJd[num].GetPoint(), (double)Floor_Rev[i].WallMember_Rev[j].EWallModule[1].Width / 2.0, num3);
							double num4 = 0.0;
							// GetAng is read in degrees and folded so the rotation stays within
							// ±45°. Angles from 0 to 45 are kept, angles from 135 up to 180 are
							// shifted by −180, and everything else, including anything outside
							// 0–180, is shifted by −90 and sets flag. Examples: 30° gives 0.524
							// rad; 150° gives −30°, which is −0.524 rad; 100° gives 10°, which is
							// 0.175 rad, with flag true.
							double ang = MathCal.GetAng(Floor_Rev[i].WallMember_Rev[j].EWallModule[1].GetLine());
							if (ang >= 0.0 && ang <= 45.0)
							{
								num4 = ang * System.Math.PI / 180.0;
							}
							else if (ang >= 135.0 && ang < 180.0)
							{
								num4 = (ang - 180.0) * System.Math.PI / 180.0;
							}
							else
							{
								num4 = (ang - 90.0) * System.Math.PI / 180.0;
								flag = true;
							}
							// Base constants are scaled by int_Num9/100 using integer arithmetic,
							// which truncates. With boo_Num3 true and int_Num9 = 100, num5 = 260
							// and num6 = 475; with int_Num9 = 50 they become 130 and 237. When
							// flag is set the two values trade places. num5 widens the offset of
							// theLine, and num6 is the distance handed to GetPtOutLine.
							int num5 = 0;
							int num6 = 0;
							if (wall_001001.boo_Num3)
							{
								if (!flag)
								{
									num5 = 260 * wall_001001.int_Num9 / 100;
									num6 = 475 * wall_001001.int_Num9 / 100;
								}
								else
								{
									num5 = 475 * wall_001001.int_Num9 / 100;
									num6 = 260 * wall_001001.int_Num9 / 100;
								}
							}
							else if (!flag)
							{
								num5 = 250 * wall_001001.int_Num9 / 100;
								num6 = 570 * wall_001001.int_Num9 / 100;
							}
							else
							{
								num5 = 570 * wall_001001.int_Num9 / 100;
								num6 = 250 * wall_001001.int_Num9 / 100;
							}
							// theLine is module 1's axis moved to side num3 through the node
							// point, by half the width plus num5.
							CMyLine theLine = MathCal.GetTheLine(lineA: Floor_Rev[i].WallMember_Rev[j].EWallModule[1].GetLine(), pt: Floor_Rev[i].WallMember_Rev[j].EJd[num].GetPoint(), dist: Floor_Rev[i].WallMember_Rev[j].EWallModule[1].Width / 2 + num5, index: num3);
							// ptOutLine comes from the GetPtOutLine overload that takes a distance
							// (num6) and whether the chosen node is the module's start. lineAB
							// joins it to the point Calfoot returns on theLine, and the crossing
							// of lineAB and theLine is where the tag is placed.
							CMyPoint ptOutLine = MathCal.GetPtOutLine(Floor_Rev[i].WallMember_Rev[j].EWallModule[1].GetLine(), num6, Floor_Rev[i].WallMember_Rev[j].EWallModule[1].StJdNum == num);
							CMyLine lineAB = new CMyLine(ptOutLine, MathCal.Calfoot(theLine, ptOutLine));
							CMyPoint lineCross = MathCal.GetLineCross(theLine, lineAB);
							// The symbol is looked up by FamilySymId_MEMBERTAG, and the instance
							// is created in this floor's view_Rev at the computed point. The same
							// sequence is repeated in every type branch below.
							FamilySymbol familySymbol = (object)Doc.GetElement(FamilySymId_MEMBERTAG) as FamilySymbol;
							FamilyInstance familyInstance = Doc.Create.NewFamilyInstance(lineCross.ToXYZ(), familySymbol, Floor_Rev[i].view_Rev);
							LocationPoint locationPoint = (object)((Element)familyInstance).Location as LocationPoint;
							// The axis is a vertical unit segment through the placement point, so
							// Rotate turns the tag in plan by num4 radians. The same radian value
							// is then written to the "Rotation" parameter, and MemberName to
							// "Member Name". First() throws if the family lacks either parameter;
							// the outer catch then ends this member, but the placed instance
							// remains.
							Line axis = Line.CreateBound(lineCross.ToXYZ(), lineCross.ToXYZ() + new XYZ(0.0, 0.0, 1.0));
							((Location)locationPoint).Rotate(axis, num4);
							((Element)familyInstance).GetParameters("Rotation").First().Set(num4);
							((Element)familyInstance).GetParameters("Member Name").First().Set(Floor_Rev[i].WallMember_Rev[j].MemberName);
							// A leader is added only when the anchor converted to XYZ lies less
							// than 10000 from the origin, measured as vector length. Any failure
							// in addLeader or in setting End is ignored, so the tag stays without
							// a leader. If the cast gives null, the call throws inside the same
							// try and is absorbed.
							AnnotationSymbol annotationSymbol = (object)familyInstance as AnnotationSymbol;
							if (myPoint.ToXYZ().GetLength() < 10000.0)
							{
								try
								{
									annotationSymbol.addLeader();
									annotationSymbol.GetLeaders().First().End = myPoint.ToXYZ();
								}
								catch
								{
								}
							}
						}
						// TypeCode 1 and 7 members have a corner where module 1 and module 2 meet.
						// The corner path runs when both ifLink_D and ifLink_R equal 1, or when
						// either module's GetWallLong exceeds 400. Otherwise the else branch tags
						// the member like a single wall.
						if (Floor_Rev[i].WallMember_Rev[j].WallMemberType.TypeCode == 1 || Floor_Rev[i].WallMember_Rev[j].WallMemberType.TypeCode == 7)
						{
							if ((Floor_Rev[i].WallMember_Rev[j].WallMemberType.ifLink_D == 1 && Floor_Rev[i].WallMember_Rev[j].WallMemberType.ifLink_R == 1) || Floor_Rev[i].WallMember_Rev[j].EWallModule[1].GetWallLong() > 400.0 || Floor_Rev[i].WallMember_Rev[j].EWallModule[2].GetWallLong() > 400.0)
							{
								// list collects the end nodes, and pt and index hold the corner
								// node found by the scan.
								List<CMyPoint> list = new List<CMyPoint>();
								CMyPoint pt = new CMyPoint();
								int index = 0;
								// Nodes with EdgeWallNum 1 are added to list as ends. Any other
								// node is treated as the corner, and if several qualify the last
								// one scanned wins. list[0] and list[1] are read next, so a member
								// with fewer than two end nodes throws into the outer catch.
								for (int k = 1; k <= Floor_Rev[i].WallMember_Rev[j].TotalEdgeJd; k++)
								{
									if (Floor_Rev[i].WallMember_Rev[j].EJd[k].EdgeWallNum == 1)
									{
										list.Add(Floor_Rev[i].WallMember_Rev[j].EJd[k].GetPoint());
										continue;
									}
									pt = Floor_Rev[i].WallMember_Rev[j].EJd[k].GetPoint();
									index = k;
								}
								// midPt, halfway between the two ends, is the reference used to
								// pick one of the two corner crossings below.
								CMyPoint midPt = new CMyLine(list[0], list[1]).GetMidPt();
								int num7 = 0;
								int num8 = 0;
								// First candidate: module 1's face on side 0 crossed with module
								// 2's face on side 1, each line offset by half its own width
								// through the corner node.
								CMyLine theLine4 = MathCal.GetTheLine(Floor_Rev[i].WallMember_Rev[j].EWallModule[1].GetLine(), pt, Floor_Rev[i].WallMember_Rev[j].EWallModule[1].Width / 2, 0);
								CMyLine theLine5 = MathCal.GetTheLine(Floor_Rev[i].WallMember_Rev[j].EWallModule[2].GetLine(), pt, Floor_Rev[i].WallMember_Rev[j].EWallModule[2].Width / 2, 1);
								CMyPoint lineCross2 = MathCal.GetLineCross(theLine4, theLine5);
								// Second candidate: the opposite side pair, module 1 on side 1 and
								// module 2 on side 0.
								CMyLine theLine6 = MathCal.GetTheLine(Floor_Rev[i].WallMember_Rev[j].EWallModule[1].GetLine(), pt, Floor_Rev[i].WallMember_Rev[j].EWallModule[1].Width / 2, 1);
								CMyLine theLine7 = MathCal.GetTheLine(Floor_Rev[i].WallMember_Rev[j].EWallModule[2].GetLine(), pt, Floor_Rev[i].WallMember_Rev[j].EWallModule[2].Width / 2, 0);
								CMyPoint lineCross3 = MathCal.GetLineCross(theLine6, theLine7);
								CMyPoint myPoint2 = new CMyPoint();
								// The candidate nearer midPt wins. myPoint2 becomes the leader
								// end, and num7/num8 keep that candidate's side pair for the tag
								// lines. On a tie, lineCross2 wins.
								if (MathCal.CalDist(midPt, lineCross2) > MathCal.CalDist(midPt, lineCross3))
								{
									myPoint2 = lineCross3;
									num7 = 1;
									num8 = 0;
								}
								else
								{
									myPoint2 = lineCross2;
									num7 = 0;
									num8 = 1;
								}
								// A TypeCode 7 member has a Column indexed by the corner node's
								// ZuJd. GetOutline is called before Line1 and Line3 are read. Each
								// of the four endpoints replaces myPoint2 when it is nearer to
								// midPt than the running minimum num9, so the leader can end on a
								// column corner.
								if (Floor_Rev[i].WallMember_Rev[j].WallMemberType.TypeCode == 7)
								{
									Floor_Rev[i].WallMember_Rev[j].Column[Floor_Rev[i].WallMember_Rev[j].EJd[index].ZuJd].GetOutline();
									CMyPoint point = Floor_Rev[i].WallMember_Rev[j].Column[Floor_Rev[i].WallMember_Rev[j].EJd[index].ZuJd].Line1.GetPoint(st: true);
									CMyPoint point2 = Floor_Rev[i].WallMember_Rev[j].Column[Floor_Rev[i].WallMember_Rev[j].EJd[index].ZuJd].Line1.GetPoint(st: false);
									CMyPoint point3 = Floor_Rev[i].WallMember_Rev[j].Column[Floor_Rev[i].WallMember_Rev[j].EJd[index].ZuJd].Line3.GetPoint(st: true);
									CMyPoint point4 = Floor_Rev[i].WallMember_Rev[j].Column[Floor_Rev[i].WallMember_Rev[j].EJd[index].ZuJd].Line3.GetPoint(st: false);
									double num9 = MathCal.CalDist(midPt, myPoint2);
									if (MathCal.CalDist(midPt, point) < num9)
									{
										myPoint2 = point;
										num9 = MathCal.CalDist(midPt, point);
									}
									if (MathCal.CalDist(midPt, point2) < num9)
									{
										myPoint2 = point2;
										num9 = MathCal.CalDist(midPt, point2);
									}
									if (MathCal.CalDist(midPt, point3) < num9)
									{
										myPoint2 = point3;
										num9 = MathCal.CalDist(midPt, point3);
									}
									if (MathCal.CalDist(midPt, point4) < num9)
									{
										myPoint2 = point4;
										num9 = MathCal.CalDist(midPt, point4);
									}
								}
								int num10 = 0;
								int num11 = 0;
								double num12 = 0.0;
								// Module 1's angle sets both the rotation num12 and which offset
								// goes to which module. With boo_Num3 true the values are 346 for
								// module 1 and 525 for module 2; with it false they are 650 and
								// 800. The pair swaps in the steep range. Example: boo_Num3 false,
								// int_Num9 = 80, angle 20° gives num10 = 520, num11 = 640 and
								// num12 = 0.349 rad.
								double ang2 = MathCal.GetAng(Floor_Rev[i].WallMember_Rev[j].EWallModule[1].GetLine());
								if (wall_001001.boo_Num3)
								{
									if (ang2 >= 0.0 && ang2 <= 45.0)
									{
										num12 = ang2 * System.Math.PI / 180.0;
										num10 = 346 * wall_001001.int_Num9 / 100;
										num11 = 525 * wall_001001.int_Num9 / 100;
									}
									else if (ang2 >= 135.0 && ang2 < 180.0)
									{
										num12 = (ang2 - 180.0) * System.Math.PI / 180.0;
										num10 = 346 * wall_001001.int_Num9 / 100;
										num11 = 525 * wall_001001.int_Num9 / 100;
									}
									else
									{
										num12 = (ang2 - 90.0) * System.Math.PI / 180.0;
										num10 = 525 * wall_001001.int_Num9 / 100;
										num11 = 346 * wall_001001.int_Num9 / 100;
									}
								}
								else if (ang2 >= 0.0 && ang2 <= 45.0)
								{
									num12 = ang2 * System.Math.PI / 180.0;
									num10 = 650 * wall_001001.int_Num9 / 100;
									num11 = 800 * wall_001001.int_Num9 / 100;
								}
								else if (ang2 >= 135.0 && ang2 < 180.0)
								{
									num12 = (ang2 - 180.0) * System.Math.PI / 180.0;
									num10 = 650 * wall_001001.int_Num9 / 100;
									num11 = 800 * wall_001001.int_Num9 / 100;
								}
								else
								{
									num12 = (ang2 - 90.0) * System.Math.PI / 180.0;
									num10 = 800 * wall_001001.int_Num9 / 100;
									num11 = 650 * wall_001001.int_Num9 / 100;
								}
								CMyPoint cMyPoint = null;
								CMyLine cMyLine = null;
								CMyLine cMyLine2 = null;
								// For TypeCode 7, each module line is pushed out by its distance
								// to myPoint2 (computed with tolerance 0.001 and truncated to int)
								// plus num10 or num11. The offset is therefore measured from
								// wherever the leader end landed, including a column corner. Other
								// codes use half the module width plus the offset.
								if (Floor_Rev[i].WallMember_Rev[j].WallMemberType.TypeCode == 7)
								{
									cMyLine = MathCal.GetTheLine(Floor_Rev[i].WallMember_Rev[j].EWallModule[1].GetLine(), pt, (int)MathCal.CalDist(Floor_Rev[i].WallMember_Rev[j].EWallModule[1].GetLine(), myPoint2, 0.001) + num10, num7);
									cMyLine2 = MathCal.GetTheLine(Floor_Rev[i].WallMember_Rev[j].EWallModule[2].GetLine(), pt, (int)MathCal.CalDist(Floor_Rev[i].WallMember_Rev[j].EWallModule[2].GetLine(), myPoint2, 0.001) + num11, num8);
								}
								else
								{
									cMyLine = MathCal.GetTheLine(Floor_Rev[i].WallMember_Rev[j].EWallModule[1].GetLine(), pt, Floor_Rev[i].WallMember_Rev[j].EWallModule[1].Width / 2 + num10, num7);
									cMyLine2 = MathCal.GetTheLine(Floor_Rev[i].WallMember_Rev[j].EWallModule[2].GetLine(), pt, Floor_Rev[i].WallMember_Rev[j].EWallModule[2].Width / 2 + num11, num8);
								}
								// The tag is placed where the two pushed-out lines cross, on the
								// side pair num7/num8.
								cMyPoint = MathCal.GetLineCross(cMyLine, cMyLine2);
								FamilySymbol familySymbol2 = (object)Doc.GetElement(FamilySymId_MEMBERTAG) as FamilySymbol;
								FamilyInstance familyInstance2 = Doc.Create.NewFamilyInstance(cMyPoint.ToXYZ(), familySymbol2, Floor_Rev[i].view_Rev);
								LocationPoint locationPoint2 = (object)((Element)familyInstance2).Location as LocationPoint;
								Line axis2 = Line.CreateBound(cMyPoint.ToXYZ(), cMyPoint.ToXYZ() + new XYZ(0.0, 0.0, 1.0));
								((Location)locationPoint2).Rotate(axis2, num12);
								((Element)familyInstance2).GetParameters("Rotation").First().Set(num12);
								((Element)familyInstance2).GetParameters("Member Name").First().Set(Floor_Rev[i].WallMember_Rev[j].MemberName);
								AnnotationSymbol annotationSymbol2 = (object)familyInstance2 as AnnotationSymbol;
								// Same leader rule as above, ending at myPoint2.
								if (myPoint2.ToXYZ().GetLength() < 10000.0)
								{
									try
									{
										annotationSymbol2.addLeader();
										annotationSymbol2.GetLeaders().First().End = myPoint2.ToXYZ();
									}
									catch
									{
									}
								}
							}
							else
							{
								// Fallback for a member that is not linked on both sides and has
								// both modules at 400 or less. It looks for the first module whose
								// start and end nodes have no common walls and no shade members.
								// Setting k past TotalWallModule stops the search, and num13 stays
								// 0 if no module qualifies.
								int num13 = 0;
								for (int k = 1; k <= Floor_Rev[i].WallMember_Rev[j].TotalWallModule; k++)
								{
									if (Floor_Rev[i].WallMember_Rev[j].EJd[Floor_Rev[i].WallMember_Rev[j].EWallModule[k].StJdNum].CommonWallNum == 0 && Floor_Rev[i].WallMember_Rev[j].EJd[Floor_Rev[i].WallMember_Rev[j].EWallModule[k].EndJdNum].CommonWallNum == 0 && Floor_Rev[i].WallMember_Rev[j].EJd[Floor_Rev[i].WallMember_Rev[j].EWallModule[k].StJdNum].ShadeMemberNum == 0 && Floor_Rev[i].WallMember_Rev[j].EJd[Floor_Rev[i].WallMember_Rev[j].EWallModule[k].EndJdNum].ShadeMemberNum == 0)
									{
										num13 = k;
										k = Floor_Rev[i].WallMember_Rev[j].TotalWallModule + 2;
									}
								}
								int num14 = 0;
								bool flag2 = false;
								// num14 is the module's start node when that node's EdgeWallNum is
								// 1, and its end node otherwise.
								num14 = ((Floor_Rev[i].WallMember_Rev[j].EJd[Floor_Rev[i].WallMember_Rev[j].EWallModule[num13].StJdNum].EdgeWallNum != 1) ? Floor_Rev[i].WallMember_Rev[j].EWallModule[num13].EndJdNum : Floor_Rev[i].WallMember_Rev[j].EWallModule[num13].StJdNum);
								int num15 = 0;
								// The side is chosen as in TypeCode 2, but against the original
								// wall of module num13.
								if (Floor_Rev[i].WallMember_Rev[j].EJd[num14].OldJdNum == Floor_Rev[i].Wall_Rev[Floor_Rev[i].WallMember_Rev[j].EWallModule[num13].OldWallNum].StJdNum)
								{
									num15 = Floor_Rev[i].Wall_Rev[Floor_Rev[i].WallMember_Rev[j].EWallModule[num13].OldWallNum].DimLineIndex;
								}
								else
								{
									num15 = ((Floor_Rev[i].Wall_Rev[Floor_Rev[i].WallMember_Rev[j].EWallModule[num13].OldWallNum].DimLineIndex == 0) ? 1 : 0);
								}
								int num16 = 0;
								num16 = ((num15 == 0) ? 1 : 0);
								// The leader end lies on the wall face, half module num13's width
								// from its axis on side num16.
								CMyPoint ptOutLine2 = MathCal.GetPtOutLine(Floor_Rev[i].WallMember_Rev[j].EWallModule[num13].GetLine(), Floor_Rev[i].WallMember_Rev[j].EJd[num14].GetPoint(), (double)Floor_Rev[i].WallMember_Rev[j].EWallModule[num13].Width / 2.0, num16);
								double num17 = 0.0;
								// Same angle folding as in TypeCode 2; flag2 marks the steep
								// range.
								double ang3 = MathCal.GetAng(Floor_Rev[i].WallMember_Rev[j].EWallModule[num13].GetLine());
								if (ang3 >= 0.0 && ang3 <= 45.0)
								{
									num17 = ang3 * System.Math.PI / 180.0;
								}
								else if (ang3 >= 135.0 && ang3 < 180.0)
								{
									num17 = (ang3 - 180.0) * System.Math.PI / 180.0;
								}
								else
								{
									num17 = (ang3 - 90.0) * System.Math.PI / 180.0;
									flag2 = true;
								}
								// With boo_Num3 true the offsets are 260 and 475, as in TypeCode
								// 2. With it false this branch uses 650 and 800 rather than 250
								// and 570. They swap when flag2 is set.
								int num18 = 0;
								int num19 = 0;
								if (wall_001001.boo_Num3)
								{
									if (!flag2)
									{
										num18 = 260 * wall_001001.int_Num9 / 100;
										num19 = 475 * wall_001001.int_Num9 / 100;
									}
									else
									{
										num18 = 475 * wall_001001.int_Num9 / 100;
										num19 = 260 * wall_001001.int_Num9 / 100;
									}
								}
								else if (!flag2)
								{
									num18 = 650 * wall_001001.int_Num9 / 100;
									num19 = 800 * wall_001001.int_Num9 / 100;
								}
								else
								{
									num18 = 800 * wall_001001.int_Num9 / 100;
									num19 = 650 * wall_001001.int_Num9 / 100;
								}
								// The placement point is built as in TypeCode 2: the offset line
								// theLine8, the point from GetPtOutLine at distance num19, and the
								// crossing with the segment to Calfoot's point.
								CMyLine theLine8 = MathCal.GetTheLine(lineA: Floor_Rev[i].WallMember_Rev[j].EWallModule[num13].GetLine(), pt: Floor_Rev[i].WallMember_Rev[j].EJd[num14].GetPoint(), dist: Floor_Rev[i].WallMember_Rev[j].EWallModule[num13].Width / 2 + num18, index: num16);
								CMyPoint ptOutLine3 = MathCal.GetPtOutLine(Floor_Rev[i].WallMember_Rev[j].EWallModule[num13].GetLine(), num19, Floor_Rev[i].WallMember_Rev[j].EWallModule[num13].StJdNum == num14);
								CMyLine lineAB2 = new CMyLine(ptOutLine3, MathCal.Calfoot(theLine8, ptOutLine3));
								CMyPoint lineCross4 = MathCal.GetLineCross(theLine8, lineAB2);
								// Tag creation, rotation by num17 and parameter writes, following
								// the same sequence as above.
								FamilySymbol familySymbol3 = (object)Doc.GetElement(FamilySymId_MEMBERTAG) as FamilySymbol;
								FamilyInstance familyInstance3 = Doc.Create.NewFamilyInstance(lineCross4.ToXYZ(), familySymbol3, Floor_Rev[i].view_Rev);
								LocationPoint locationPoint3 = (object)((Element)familyInstance3).Location as LocationPoint;
								Line axis3 = Line.CreateBound(lineCross4.ToXYZ(), lineCross4.ToXYZ() + new XYZ(0.0, 0.0, 1.0));
								((Location)locationPoint3).Rotate(axis3, num17);
								((Element)familyInstance3).GetParameters("Rotation").First().Set(num17);
								((Element)familyInstance3).GetParameters("Member Name").First().Set(Floor_Rev[i].WallMember_Rev[j].MemberName);
								AnnotationSymbol annotationSymbol3 = (object)familyInstance3 as AnnotationSymbol;
								// The leader end is ptOutLine2, subject to the same 10000 limit.
								if (ptOutLine2.ToXYZ().GetLength() < 10000.0)
								{
									try
									{
										annotationSymbol3.addLeader();
										annotationSymbol3.GetLeaders().First().End = ptOutLine2.ToXYZ();
									}
									catch
									{
									}
								}
							}
						}
						// TypeCode 4 and 5 members use module 1 only. num20 is the end node chosen
						// by the same common-wall/shade test as TypeCode 2, and num21 is the other
						// end of module 1.
						if (Floor_Rev[i].WallMember_Rev[j].WallMemberType.TypeCode == 4 || Floor_Rev[i].WallMember_Rev[j].WallMemberType.TypeCode == 5)
						{
							int num20 = 0;
							int num21 = 0;
							bool flag3 = false;
							if (Floor_Rev[i].WallMember_Rev[j].EJd[Floor_Rev[i].WallMember_Rev[j].EWallModule[1].StJdNum].CommonWallNum != 0 || Floor_Rev[i].WallMember_Rev[j].EJd[Floor_Rev[i].WallMember_Rev[j].EWallModule[1].StJdNum].ShadeMemberNum != 0)
							{
								num20 = Floor_Rev[i].WallMember_Rev[j].EWallModule[1].EndJdNum;
								num21 = Floor_Rev[i].WallMember_Rev[j].EWallModule[1].StJdNum;
							}
							else
							{
								num20 = Floor_Rev[i].WallMember_Rev[j].EWallModule[1].StJdNum;
								num21 = Floor_Rev[i].WallMember_Rev[j].EWallModule[1].EndJdNum;
							}
							int num22 = 0;
							// The side num22 comes from DimLineIndex and OldJdNum as before; num23
							// is its opposite.
							if (Floor_Rev[i].WallMember_Rev[j].EJd[num20].OldJdNum == Floor_Rev[i].Wall_Rev[Floor_Rev[i].WallMember_Rev[j].EWallModule[1].OldWallNum].StJdNum)
							{
								num22 = Floor_Rev[i].Wall_Rev[Floor_Rev[i].WallMember_Rev[j].EWallModule[1].OldWallNum].DimLineIndex;
							}
							else
							{
								num22 = ((Floor_Rev[i].Wall_Rev[Floor_Rev[i].WallMember_Rev[j].EWallModule[1].OldWallNum].DimLineIndex == 0) ? 1 : 0);
							}
							int num23 = 0;
							num23 = ((num22 == 0) ? 1 : 0);
							// ptOutLine4 starts as the face point beside num20. num24 stays 0
							// unless a column is present.
							CMyPoint ptOutLine4 = MathCal.GetPtOutLine(Floor_Rev[i].WallMember_Rev[j].EWallModule[1].GetLine(), Floor_Rev[i].WallMember_Rev[j].EJd[num20].GetPoint(), (double)Floor_Rev[i].WallMember_Rev[j].EWallModule[1].Width / 2.0, num23);
							double num24 = 0.0;
							// When the chosen node has a column (ZuJd nonzero), its four outline
							// corners compete for the leader end. A corner counts only if it is
							// more than 1 unit from ptOutLine4 and the segment from it to
							// ptOutLine4 does not cross module 1's extended line.
							if (Floor_Rev[i].WallMember_Rev[j].EJd[num20].ZuJd != 0)
							{
								Floor_Rev[i].WallMember_Rev[j].Column[Floor_Rev[i].WallMember_Rev[j].EJd[num20].ZuJd].GetOutline();
								CMyPoint point5 = Floor_Rev[i].WallMember_Rev[j].Column[Floor_Rev[i].WallMember_Rev[j].EJd[num20].ZuJd].Line1.GetPoint(st: true);
								CMyPoint point6 = Floor_Rev[i].WallMember_Rev[j].Column[Floor_Rev[i].WallMember_Rev[j].EJd[num20].ZuJd].Line1.GetPoint(st: false);
								CMyPoint point7 = Floor_Rev[i].WallMember_Rev[j].Column[Floor_Rev[i].WallMember_Rev[j].EJd[num20].ZuJd].Line3.GetPoint(st: true);
								CMyPoint point8 = Floor_Rev[i].WallMember_Rev[j].Column[Floor_Rev[i].WallMember_Rev[j].EJd[num20].ZuJd].Line3.GetPoint(st: false);
								List<CMyPoint> list2 = new List<CMyPoint>();
								if (MathCal.CalDist(point5, ptOutLine4) > 1.0)
								{
									CMyLine lineCD = new CMyLine(point5, ptOutLine4);
									if (!MathCal.IfCross(Floor_Rev[i].WallMember_Rev[j].EWallModule[1].GetLine(), lineCD, isExtend: true))
									{
										list2.Add(point5);
									}
								}
								if (MathCal.CalDist(point6, ptOutLine4) > 1.0)
								{
									CMyLine lineCD2 = new CMyLine(point6, ptOutLine4);
									if (!MathCal.IfCross(Floor_Rev[i].WallMember_Rev[j].EWallModule[1].GetLine(), lineCD2, isExtend: true))
									{
										list2.Add(point6);
									}
								}
								if (MathCal.CalDist(point7, ptOutLine4) > 1.0)
								{
									CMyLine lineCD3 = new CMyLine(point7, ptOutLine4);
									if (!MathCal.IfCross(Floor_Rev[i].WallMember_Rev[j].EWallModule[1].GetLine(), lineCD3, isExtend: true))
									{
										list2.Add(point7);
									}
								}
								if (MathCal.CalDist(point8, ptOutLine4) > 1.0)
								{
									CMyLine lineCD4 = new CMyLine(point8, ptOutLine4);
									if (!MathCal.IfCross(Floor_Rev[i].WallMember_Rev[j].EWallModule[1].GetLine(), lineCD4, isExtend: true))
									{
										list2.Add(point8);
									}
								}
								// The leader end moves only when exactly two corners qualify: it
								// goes to whichever is farther from num21's point. With zero, one,
								// three or four qualifying corners, ptOutLine4 is left as it was.
								if (list2.Count == 2)
								{
									CMyPoint point9 = Floor_Rev[i].WallMember_Rev[j].EJd[num21].GetPoint();
									if (MathCal.CalDist(point9, list2[0]) > MathCal.CalDist(point9, list2[1]))
									{
										ptOutLine4 = list2[0];
									}
									else
									{
										ptOutLine4 = list2[1];
									}
								}
								// num24 is the distance from node num20 to the point
								// EleMath.GetCross returns for module 1's line, the column and
								// num21's point, with isStirrup true. Truncated to int, it
								// lengthens the along-wall offset num27 below.
								num24 = MathCal.CalDist(EleMath.GetCross(Floor_Rev[i].WallMember_Rev[j].EWallModule[1].GetLine(), Floor_Rev[i].WallMember_Rev[j].Column[Floor_Rev[i].WallMember_Rev[j].EJd[num20].ZuJd], Floor_Rev[i].WallMember_Rev[j].EJd[num21].GetPoint(), isStirrup: true), Floor_Rev[i].WallMember_Rev[j].EJd[num20].GetPoint());
							}
							double num25 = 0.0;
							// Same angle folding as before; flag3 marks the steep range.
							double ang4 = MathCal.GetAng(Floor_Rev[i].WallMember_Rev[j].EWallModule[1].GetLine());
							if (ang4 >= 0.0 && ang4 <= 45.0)
							{
								num25 = ang4 * System.Math.PI / 180.0;
							}
							else if (ang4 >= 135.0 && ang4 < 180.0)
							{
								num25 = (ang4 - 180.0) * System.Math.PI / 180.0;
							}
							else
							{
								num25 = (ang4 - 90.0) * System.Math.PI / 180.0;
								flag3 = true;
							}
							// With boo_Num3 true the offsets are 355 and 525; with it false, 250
							// and 570. num27 also gets (int)num24 added. Example: int_Num9 = 100,
							// not steep, num24 = 312.7 gives num26 = 355 and num27 = 525 + 312 =
							// 837.
							int num26 = 0;
							int num27 = 0;
							if (wall_001001.boo_Num3)
							{
								if (!flag3)
								{
									num26 = 355 * wall_001001.int_Num9 / 100;
									num27 = 525 * wall_001001.int_Num9 / 100 + (int)num24;
								}
								else
								{
									num26 = 525 * wall_001001.int_Num9 / 100;
									num27 = 355 * wall_001001.int_Num9 / 100 + (int)num24;
								}
							}
							else if (!flag3)
							{
								num26 = 250 * wall_001001.int_Num9 / 100;
								num27 = 570 * wall_001001.int_Num9 / 100 + (int)num24;
							}
							else
							{
								num26 = 570 * wall_001001.int_Num9 / 100;
								num27 = 250 * wall_001001.int_Num9 / 100 + (int)num24;
							}
							// theLine9's offset is the truncated distance from module 1's line to
							// ptOutLine4 plus num26, so it is measured from the leader end whether
							// that is a face point or a column corner. ptOutLine5 and the Calfoot
							// crossing then give the placement point, as in TypeCode 2.
							CMyLine theLine9 = MathCal.GetTheLine(Floor_Rev[i].WallMember_Rev[j].EWallModule[1].GetLine(), Floor_Rev[i].WallMember_Rev[j].EJd[num20].GetPoint(), (int)MathCal.CalDist(Floor_Rev[i].WallMember_Rev[j].EWallModule[1].GetLine(), ptOutLine4, 0.001) + num26, num23);
							CMyPoint ptOutLine5 = MathCal.GetPtOutLine(Floor_Rev[i].WallMember_Rev[j].EWallModule[1].GetLine(), num27, Floor_Rev[i].WallMember_Rev[j].EWallModule[1].StJdNum == num20);
							CMyLine lineAB3 = new CMyLine(ptOutLine5, MathCal.Calfoot(theLine9, ptOutLine5));
							CMyPoint lineCross5 = MathCal.GetLineCross(theLine9, lineAB3);
							// Tag creation, rotation by num25 and parameter writes, as above.
							FamilySymbol familySymbol4 = (object)Doc.GetElement(FamilySymId_MEMBERTAG) as FamilySymbol;
							FamilyInstance familyInstance4 = Doc.Create.NewFamilyInstance(lineCross5.ToXYZ(), familySymbol4, Floor_Rev[i].view_Rev);
							LocationPoint locationPoint4 = (object)((Element)familyInstance4).Location as LocationPoint;
							Line axis4 = Line.CreateBound(lineCross5.ToXYZ(), lineCross5.ToXYZ() + new XYZ(0.0, 0.0, 1.0));
							((Location)locationPoint4).Rotate(axis4, num25);
							((Element)familyInstance4).GetParameters("Rotation").First().Set(num25);
							((Element)familyInstance4).GetParameters("Member Name").First().Set(Floor_Rev[i].WallMember_Rev[j].MemberName);
							AnnotationSymbol annotationSymbol4 = (object)familyInstance4 as AnnotationSymbol;
							// The leader end is ptOutLine4, which may have been moved to a column
							// corner.
							if (ptOutLine4.ToXYZ().GetLength() < 10000.0)
							{
								try
								{
									annotationSymbol4.addLeader();
									annotationSymbol4.GetLeaders().First().End = ptOutLine4.ToXYZ();
								}
								catch
								{
								}
							}
						}
						// For TypeCode 3, pt2 and num28 hold the last edge node whose EdgeWallNum
						// is not 1.
						if (Floor_Rev[i].WallMember_Rev[j].WallMemberType.TypeCode == 3)
						{
							List<CMyPoint> list3 = new List<CMyPoint>();
							CMyPoint pt2 = new CMyPoint();
							int num28 = 0;
							for (int k = 1; k <= Floor_Rev[i].WallMember_Rev[j].TotalEdgeJd; k++)
							{
								if (Floor_Rev[i].WallMember_Rev[j].EJd[k].EdgeWallNum != 1)
								{
									pt2 = Floor_Rev[i].WallMember_Rev[j].EJd[k].GetPoint();
									num28 = k;
								}
							}
							int num29 = 0;
							int num30 = 0;
							// num29 is the first module that lies within 5° of 90° to exactly two
							// other modules, counting each other module once. Setting k past the
							// end stops the search, and num29 stays 0 if no module matches.
							for (int k = 1; k <= Floor_Rev[i].WallMember_Rev[j].TotalWallModule; k++)
							{
								int num31 = 0;
								for (int l = 1; l <= Floor_Rev[i].WallMember_Rev[j].TotalWallModule; l++)
								{
									if (l != k && MathCal.IsNumAlmostEqual(EleMath.GetAngle(Floor_Rev[i].WallMember_Rev[j].EWallModule[k], Floor_Rev[i].WallMember_Rev[j].EWallModule[l]), 90.0, 5.0))
									{
										num31++;
									}
								}
								if (num31 == 2)
								{
									num29 = k;
									k = Floor_Rev[i].WallMember_Rev[j].TotalWallModule + 2;
								}
							}
							// theLine10 is num29's original wall line moved 10 units to its
							// DimLineIndex side through the wall's GetPt(). num30 ends up as the
							// last module, other than num29, whose line does not cross theLine10
							// even when extended; it stays 0 if none does.
							CMyLine theLine10 = MathCal.GetTheLine(Floor_Rev[i].Wall_Rev[Floor_Rev[i].WallMember_Rev[j].EWallModule[num29].OldWallNum].GetLine(), Floor_Rev[i].Wall_Rev[Floor_Rev[i].WallMember_Rev[j].EWallModule[num29].OldWallNum].GetPt(), 10, Floor_Rev[i].Wall_Rev[Floor_Rev[i].WallMember_Rev[j].EWallModule[num29].OldWallNum].DimLineIndex);
							for (int k = 1; k <= Floor_Rev[i].WallMember_Rev[j].TotalWallModule; k++)
							{
								if (!MathCal.IfCross(theLine10, Floor_Rev[i].WallMember_Rev[j].EWallModule[k].GetLine(), isExtend: true) && k != num29)
								{
									num30 = k;
								}
							}
							// For each of the two modules, list3 receives the endpoint away from
							// node num28: the start point when StJdNum differs from num28, and the
							// end point otherwise.
							if (Floor_Rev[i].WallMember_Rev[j].EWallModule[num29].StJdNum != num28)
							{
								list3.Add(Floor_Rev[i].WallMember_Rev[j].EWallModule[num29].GetPt(st: true));
							}
							else
							{
								list3.Add(Floor_Rev[i].WallMember_Rev[j].EWallModule[num29].GetPt(st: false));
							}
							if (Floor_Rev[i].WallMember_Rev[j].EWallModule[num30].StJdNum != num28)
							{
								list3.Add(Floor_Rev[i].WallMember_Rev[j].EWallModule[num30].GetPt(st: true));
							}
							else
							{
								list3.Add(Floor_Rev[i].WallMember_Rev[j].EWallModule[num30].GetPt(st: false));
							}
							// midPt2, the midpoint of those two far ends, is the reference for
							// choosing the corner crossing, as in TypeCode 1 and 7.
							CMyPoint midPt2 = new CMyLine(list3[0], list3[1]).GetMidPt();
							int num32 = 0;
							int num33 = 0;
							// Two side-pair crossings of the half-width face lines of modules
							// num29 and num30 through pt2.
							CMyLine theLine11 = MathCal.GetTheLine(Floor_Rev[i].WallMember_Rev[j].EWallModule[num29].GetLine(), pt2, Floor_Rev[i].WallMember_Rev[j].EWallModule[num29].Width / 2, 0);
							CMyLine theLine12 = MathCal.GetTheLine(Floor_Rev[i].WallMember_Rev[j].EWallModule[num30].GetLine(), pt2, Floor_Rev[i].WallMember_Rev[j].EWallModule[num30].Width / 2, 1);
							CMyPoint lineCross6 = MathCal.GetLineCross(theLine11, theLine12);
							CMyLine theLine13 = MathCal.GetTheLine(Floor_Rev[i].WallMember_Rev[j].EWallModule[num29].GetLine(), pt2, Floor_Rev[i].WallMember_Rev[j].EWallModule[num29].Width / 2, 1);
							CMyLine theLine14 = MathCal.GetTheLine(Floor_Rev[i].WallMember_Rev[j].EWallModule[num30].GetLine(), pt2, Floor_Rev[i].WallMember_Rev[j].EWallModule[num30].Width / 2, 0);
							CMyPoint lineCross7 = MathCal.GetLineCross(theLine13, theLine14);
							CMyPoint myPoint3 = new CMyPoint();
							// The crossing nearer midPt2 becomes the leader end myPoint3, and
							// num32/num33 keep its sides. On a tie, lineCross6 wins.
							if (MathCal.CalDist(midPt2, lineCross6) > MathCal.CalDist(midPt2, lineCross7))
							{
								myPoint3 = lineCross7;
								num32 = 1;
								num33 = 0;
							}
							else
							{
								myPoint3 = lineCross6;
								num32 = 0;
								num33 = 1;
							}
							int num34 = 0;
							int num35 = 0;
							double num36 = 0.0;
							// num29's angle drives the rotation and the offset table: 346 and 525
							// when boo_Num3 is true, 650 and 800 otherwise, swapped in the steep
							// range.
							double ang5 = MathCal.GetAng(Floor_Rev[i].WallMember_Rev[j].EWallModule[num29].GetLine());
							if (wall_001001.boo_Num3)
							{
								if (ang5 >= 0.0 && ang5 <= 45.0)
								{
									num36 = ang5 * System.Math.PI / 180.0;
									num34 = 346 * wall_001001.int_Num9 / 100;
									num35 = 525 * wall_001001.int_Num9 / 100;
								}
								else if (ang5 >= 135.0 && ang5 < 180.0)
								{
									num36 = (ang5 - 180.0) * System.Math.PI / 180.0;
									num34 = 346 * wall_001001.int_Num9 / 100;
									num35 = 525 * wall_001001.int_Num9 / 100;
								}
								else
								{
									num36 = (ang5 - 90.0) * System.Math.PI / 180.0;
									num34 = 525 * wall_001001.int_Num9 / 100;
									num35 = 346 * wall_001001.int_Num9 / 100;
								}
							}
							else if (ang5 >= 0.0 && ang5 <= 45.0)
							{
								num36 = ang5 * System.Math.PI / 180.0;
								num34 = 650 * wall_001001.int_Num9 / 100;
								num35 = 800 * wall_001001.int_Num9 / 100;
							}
							else if (ang5 >= 135.0 && ang5 < 180.0)
							{
								num36 = (ang5 - 180.0) * System.Math.PI / 180.0;
								num34 = 650 * wall_001001.int_Num9 / 100;
								num35 = 800 * wall_001001.int_Num9 / 100;
							}
							else
							{
								num36 = (ang5 - 90.0) * System.Math.PI / 180.0;
								num34 = 800 * wall_001001.int_Num9 / 100;
								num35 = 650 * wall_001001.int_Num9 / 100;
							}
							// The tag point is the crossing of the two face lines pushed out by
							// num34 and num35 on the chosen sides.
							CMyLine theLine15 = MathCal.GetTheLine(Floor_Rev[i].WallMember_Rev[j].EWallModule[num29].GetLine(), pt2, Floor_Rev[i].WallMember_Rev[j].EWallModule[num29].Width / 2 + num34, num32);
							CMyLine theLine16 = MathCal.GetTheLine(Floor_Rev[i].WallMember_Rev[j].EWallModule[num30].GetLine(), pt2, Floor_Rev[i].WallMember_Rev[j].EWallModule[num30].Width / 2 + num35, num33);
							CMyPoint lineCross8 = MathCal.GetLineCross(theLine15, theLine16);
							// Tag creation, rotation by num36 and parameter writes, as above.
							FamilySymbol familySymbol5 = (object)Doc.GetElement(FamilySymId_MEMBERTAG) as FamilySymbol;
							FamilyInstance familyInstance5 = Doc.Create.NewFamilyInstance(lineCross8.ToXYZ(), familySymbol5, Floor_Rev[i].view_Rev);
							LocationPoint locationPoint5 = (object)((Element)familyInstance5).Location as LocationPoint;
							Line axis5 = Line.CreateBound(lineCross8.ToXYZ(), lineCross8.ToXYZ() + new XYZ(0.0, 0.0, 1.0));
							((Location)locationPoint5).Rotate(axis5, num36);
							((Element)familyInstance5).GetParameters("Rotation").First().Set(num36);
							((Element)familyInstance5).GetParameters("Member Name").First().Set(Floor_Rev[i].WallMember_Rev[j].MemberName);
							AnnotationSymbol annotationSymbol5 = (object)familyInstance5 as AnnotationSymbol;
							// The leader end is myPoint3.
							if (myPoint3.ToXYZ().GetLength() < 10000.0)
							{
								try
								{
									annotationSymbol5.addLeader();
									annotationSymbol5.GetLeaders().First().End = myPoint3.ToXYZ();
								}
								catch
								{
								}
							}
						}
						// TypeCode 6 selects its corner node and modules num38/num39 exactly as
						// TypeCode 3 does, then also considers the column at node num37.
						if (Floor_Rev[i].WallMember_Rev[j].WallMemberType.TypeCode == 6)
						{
							List<CMyPoint> list4 = new List<CMyPoint>();
							CMyPoint pt3 = new CMyPoint();
							int num37 = 0;
							for (int k = 1; k <= Floor_Rev[i].WallMember_Rev[j].TotalEdgeJd; k++)
							{
								if (Floor_Rev[i].WallMember_Rev[j].EJd[k].EdgeWallNum != 1)
								{
									pt3 = Floor_Rev[i].WallMember_Rev[j].EJd[k].GetPoint();
									num37 = k;
								}
							}
							int num38 = 0;
							int num39 = 0;
							for (int k = 1; k <= Floor_Rev[i].WallMember_Rev[j].TotalWallModule; k++)
							{
								int num40 = 0;
								for (int l = 1; l <= Floor_Rev[i].WallMember_Rev[j].TotalWallModule; l++)
								{
									if (l != k && MathCal.IsNumAlmostEqual(EleMath.GetAngle(Floor_Rev[i].WallMember_Rev[j].EWallModule[k], Floor_Rev[i].WallMember_Rev[j].EWallModule[l]), 90.0, 5.0))
									{
										num40++;
									}
								}
								if (num40 == 2)
								{
									num38 = k;
									k = Floor_Rev[i].WallMember_Rev[j].TotalWallModule + 2;
								}
							}
							CMyLine theLine17 = MathCal.GetTheLine(Floor_Rev[i].Wall_Rev[Floor_Rev[i].WallMember_Rev[j].EWallModule[num38].OldWallNum].GetLine(), Floor_Rev[i].Wall_Rev[Floor_Rev[i].WallMember_Rev[j].EWallModule[num38].OldWallNum].GetPt(), 10, Floor_Rev[i].Wall_Rev[Floor_Rev[i].WallMember_Rev[j].EWallModule[num38].OldWallNum].DimLineIndex);
							for (int k = 1; k <= Floor_Rev[i].WallMember_Rev[j].TotalWallModule; k++)
							{
								if (!MathCal.IfCross(theLine17, Floor_Rev[i].WallMember_Rev[j].EWallModule[k].GetLine(), isExtend: true) && k != num38)
								{
									num39 = k;
								}
							}
							if (Floor_Rev[i].WallMember_Rev[j].EWallModule[num38].StJdNum != num37)
							{
								list4.Add(Floor_Rev[i].WallMember_Rev[j].EWallModule[num38].GetPt(st: true));
							}
							else
							{
								list4.Add(Floor_Rev[i].WallMember_Rev[j].EWallModule[num38].GetPt(st: false));
							}
							if (Floor_Rev[i].WallMember_Rev[j].EWallModule[num39].StJdNum != num37)
							{
								list4.Add(Floor_Rev[i].WallMember_Rev[j].EWallModule[num39].GetPt(st: true));
							}
							else
							{
								list4.Add(Floor_Rev[i].WallMember_Rev[j].EWallModule[num39].GetPt(st: false));
							}
							CMyPoint midPt3 = new CMyLine(list4[0], list4[1]).GetMidPt();
							int num41 = 0;
							int num42 = 0;
							CMyLine theLine18 = MathCal.GetTheLine(Floor_Rev[i].WallMember_Rev[j].EWallModule[num38].GetLine(), pt3, Floor_Rev[i].WallMember_Rev[j].EWallModule[num38].Width / 2, 0);
							CMyLine theLine19 = MathCal.GetTheLine(Floor_Rev[i].WallMember_Rev[j].EWallModule[num39].GetLine(), pt3, Floor_Rev[i].WallMember_Rev[j].EWallModule[num39].Width / 2, 1);
							CMyPoint lineCross9 = MathCal.GetLineCross(theLine18, theLine19);
							CMyLine theLine20 = MathCal.GetTheLine(Floor_Rev[i].WallMember_Rev[j].EWallModule[num38].GetLine(), pt3, Floor_Rev[i].WallMember_Rev[j].EWallModule[num38].Width / 2, 1);
							CMyLine theLine21 = MathCal.GetTheLine(Floor_Rev[i].WallMember_Rev[j].EWallModule[num39].GetLine(), pt3, Floor_Rev[i].WallMember_Rev[j].EWallModule[num39].Width / 2, 0);
							CMyPoint lineCross10 = MathCal.GetLineCross(theLine20, theLine21);
							// num41/num42 are set from the two face crossings alone, before any
							// column corner is looked at.
							if (MathCal.CalDist(midPt3, lineCross9) > MathCal.CalDist(midPt3, lineCross10))
							{
								num41 = 1;
								num42 = 0;
							}
							else
							{
								num41 = 0;
								num42 = 1;
							}
							// The Column is read at num37's ZuJd, so a missing column throws into
							// the outer catch. myPoint4 starts at lineCross9 and then takes
							// whichever of lineCross10 and the four outline corners is nearer
							// midPt3, compared against the running minimum num43.
							Floor_Rev[i].WallMember_Rev[j].Column[Floor_Rev[i].WallMember_Rev[j].EJd[num37].ZuJd].GetOutline();
							CMyPoint point10 = Floor_Rev[i].WallMember_Rev[j].Column[Floor_Rev[i].WallMember_Rev[j].EJd[num37].ZuJd].Line1.GetPoint(st: true);
							CMyPoint point11 = Floor_Rev[i].WallMember_Rev[j].Column[Floor_Rev[i].WallMember_Rev[j].EJd[num37].ZuJd].Line1.GetPoint(st: false);
							CMyPoint point12 = Floor_Rev[i].WallMember_Rev[j].Column[Floor_Rev[i].WallMember_Rev[j].EJd[num37].ZuJd].Line3.GetPoint(st: true);
							CMyPoint point13 = Floor_Rev[i].WallMember_Rev[j].Column[Floor_Rev[i].WallMember_Rev[j].EJd[num37].ZuJd].Line3.GetPoint(st: false);
							CMyPoint myPoint4 = lineCross9;
							double num43 = MathCal.CalDist(midPt3, lineCross9);
							if (MathCal.CalDist(midPt3, lineCross10) < num43)
							{
								myPoint4 = lineCross10;
								num43 = MathCal.CalDist(midPt3, lineCross10);
							}
							if (MathCal.CalDist(midPt3, point10) < num43)
							{
								myPoint4 = point10;
								num43 = MathCal.CalDist(midPt3, point10);
							}
							if (MathCal.CalDist(midPt3, point11) < num43)
							{
								myPoint4 = point11;
								num43 = MathCal.CalDist(midPt3, point11);
							}
							if (MathCal.CalDist(midPt3, point12) < num43)
							{
								myPoint4 = point12;
								num43 = MathCal.CalDist(midPt3, point12);
							}
							if (MathCal.CalDist(midPt3, point13) < num43)
							{
								myPoint4 = point13;
								num43 = MathCal.CalDist(midPt3, point13);
							}
							int num44 = 0;
							int num45 = 0;
							double num46 = 0.0;
							// num38's angle sets the rotation and the offsets: 346 and 525, or 650
							// and 800, swapped in the steep range.
							double ang6 = MathCal.GetAng(Floor_Rev[i].WallMember_Rev[j].EWallModule[num38].GetLine());
							if (wall_001001.boo_Num3)
							{
								if (ang6 >= 0.0 && ang6 <= 45.0)
								{
									num46 = ang6 * System.Math.PI / 180.0;
									num44 = 346 * wall_001001.int_Num9 / 100;
									num45 = 525 * wall_001001.int_Num9 / 100;
								}
								else if (ang6 >= 135.0 && ang6 < 180.0)
								{
									num46 = (ang6 - 180.0) * System.Math.PI / 180.0;
									num44 = 346 * wall_001001.int_Num9 / 100;
									num45 = 525 * wall_001001.int_Num9 / 100;
								}
								else
								{
									num46 = (ang6 - 90.0) * System.Math.PI / 180.0;
									num44 = 525 * wall_001001.int_Num9 / 100;
									num45 = 346 * wall_001001.int_Num9 / 100;
								}
							}
							else if (ang6 >= 0.0 && ang6 <= 45.0)
							{
								num46 = ang6 * System.Math.PI / 180.0;
								num44 = 650 * wall_001001.int_Num9 / 100;
								num45 = 800 * wall_001001.int_Num9 / 100;
							}
							else if (ang6 >= 135.0 && ang6 < 180.0)
							{
								num46 = (ang6 - 180.0) * System.Math.PI / 180.0;
								num44 = 650 * wall_001001.int_Num9 / 100;
								num45 = 800 * wall_001001.int_Num9 / 100;
							}
							else
							{
								num46 = (ang6 - 90.0) * System.Math.PI / 180.0;
								num44 = 800 * wall_001001.int_Num9 / 100;
								num45 = 650 * wall_001001.int_Num9 / 100;
							}
							// Each module line is pushed out by its truncated distance to myPoint4
							// plus num44 or num45, as for TypeCode 7.
							CMyLine theLine22 = MathCal.GetTheLine(Floor_Rev[i].WallMember_Rev[j].EWallModule[num38].GetLine(), pt3, (int)MathCal.CalDist(Floor_Rev[i].WallMember_Rev[j].EWallModule[num38].GetLine(), myPoint4, 0.001) + num44, num41);
							CMyLine theLine23 = MathCal.GetTheLine(Floor_Rev[i].WallMember_Rev[j].EWallModule[num39].GetLine(), pt3, (int)MathCal.CalDist(Floor_Rev[i].WallMember_Rev[j].EWallModule[num39].GetLine(), myPoint4, 0.001) + num45, num42);
							CMyPoint lineCross11 = MathCal.GetLineCross(theLine22, theLine23);
							// Tag creation, rotation by num46 and parameter writes, as above.
							FamilySymbol familySymbol6 = (object)Doc.GetElement(FamilySymId_MEMBERTAG) as FamilySymbol;
							FamilyInstance familyInstance6 = Doc.Create.NewFamilyInstance(lineCross11.ToXYZ(), familySymbol6, Floor_Rev[i].view_Rev);
							LocationPoint locationPoint6 = (object)((Element)familyInstance6).Location as LocationPoint;
							Line axis6 = Line.CreateBound(lineCross11.ToXYZ(), lineCross11.ToXYZ() + new XYZ(0.0, 0.0, 1.0));
							((Location)locationPoint6).Rotate(axis6, num46);
							((Element)familyInstance6).GetParameters("Rotation").First().Set(num46);
							((Element)familyInstance6).GetParameters("Member Name").First().Set(Floor_Rev[i].WallMember_Rev[j].MemberName);
							AnnotationSymbol annotationSymbol6 = (object)familyInstance6 as AnnotationSymbol;
							// The leader end is myPoint4.
							if (myPoint4.ToXYZ().GetLength() < 10000.0)
							{
								try
								{
									annotationSymbol6.addLeader();
									annotationSymbol6.GetLeaders().First().End = myPoint4.ToXYZ();
								}
								catch
								{
								}
							}
						}
						// TypeCode 8 works from the floor's original walls (Wall_Rev) and their B
						// values instead of module widths.
						if (Floor_Rev[i].WallMember_Rev[j].WallMemberType.TypeCode == 8)
						{
							List<CMyPoint> list5 = new List<CMyPoint>();
							new CMyPoint();
							for (int k = 1; k <= Floor_Rev[i].WallMember_Rev[j].TotalEdgeJd; k++)
							{
								if (Floor_Rev[i].WallMember_Rev[j].EJd[k].EdgeWallNum != 1)
								{
									Floor_Rev[i].WallMember_Rev[j].EJd[k].GetPoint();
								}
							}
							int num47 = 0;
							int num48 = 0;
							// num47 becomes the first module's OldWallNum, and num48 the first
							// later OldWallNum that differs from it. A zero OldWallNum counts as
							// unset, and num48 stays 0 if every module shares one original wall.
							for (int k = 1; k <= Floor_Rev[i].WallMember_Rev[j].TotalWallModule; k++)
							{
								if (num47 == 0)
								{
									num47 = Floor_Rev[i].WallMember_Rev[j].EWallModule[k].OldWallNum;
								}
								else if (num48 == 0 && Floor_Rev[i].WallMember_Rev[j].EWallModule[k].OldWallNum != num47)
								{
									num48 = Floor_Rev[i].WallMember_Rev[j].EWallModule[k].OldWallNum;
								}
							}
							int num49 = 0;
							int num50 = 0;
							// Each wall's side is the opposite of its DimLineIndex: 1 when it is
							// 0, otherwise 0.
							num49 = ((Floor_Rev[i].Wall_Rev[num47].DimLineIndex == 0) ? 1 : 0);
							num50 = ((Floor_Rev[i].Wall_Rev[num48].DimLineIndex == 0) ? 1 : 0);
							// Each offset is B cut to int, halved and truncated again; for example
							// B = 205 gives 102. lineCross12, the crossing of the two half-B
							// lines, is the leader end.
							CMyLine theLine24 = MathCal.GetTheLine(Floor_Rev[i].Wall_Rev[num47].GetLine(), Floor_Rev[i].Wall_Rev[num47].GetPt(), (int)((double)(int)Floor_Rev[i].Wall_Rev[num47].B / 2.0), num49);
							CMyLine theLine25 = MathCal.GetTheLine(Floor_Rev[i].Wall_Rev[num48].GetLine(), Floor_Rev[i].Wall_Rev[num48].GetPt(), (int)((double)(int)Floor_Rev[i].Wall_Rev[num48].B / 2.0), num50);
							CMyPoint lineCross12 = MathCal.GetLineCross(theLine24, theLine25);
							int num51 = 0;
							int num52 = 0;
							double num53 = 0.0;
							// Wall num47's angle drives the rotation and the offset table: 346 and
							// 525, or 650 and 800, swapped in the steep range.
							double ang7 = MathCal.GetAng(Floor_Rev[i].Wall_Rev[num47].GetLine());
							if (wall_001001.boo_Num3)
							{
								if (ang7 >= 0.0 && ang7 <= 45.0)
								{
									num53 = ang7 * System.Math.PI / 180.0;
									num51 = 346 * wall_001001.int_Num9 / 100;
									num52 = 525 * wall_001001.int_Num9 / 100;
								}
								else if (ang7 >= 135.0 && ang7 < 180.0)
								{
									num53 = (ang7 - 180.0) * System.Math.PI / 180.0;
									num51 = 346 * wall_001001.int_Num9 / 100;
									num52 = 525 * wall_001001.int_Num9 / 100;
								}
								else
								{
									num53 = (ang7 - 90.0) * System.Math.PI / 180.0;
									num51 = 525 * wall_001001.int_Num9 / 100;
									num52 = 346 * wall_001001.int_Num9 / 100;
								}
							}
							else if (ang7 >= 0.0 && ang7 <= 45.0)
							{
								num53 = ang7 * System.Math.PI / 180.0;
								num51 = 650 * wall_001001.int_Num9 / 100;
								num52 = 800 * wall_001001.int_Num9 / 100;
							}
							else if (ang7 >= 135.0 && ang7 < 180.0)
							{
								num53 = (ang7 - 180.0) * System.Math.PI / 180.0;
								num51 = 650 * wall_001001.int_Num9 / 100;
								num52 = 800 * wall_001001.int_Num9 / 100;
							}
							else
							{
								num53 = (ang7 - 90.0) * System.Math.PI / 180.0;
								num51 = 800 * wall_001001.int_Num9 / 100;
								num52 = 650 * wall_001001.int_Num9 / 100;
							}
							// The tag point is the crossing of the lines offset by half B plus
							// num51 and num52.
							CMyLine theLine26 = MathCal.GetTheLine(Floor_Rev[i].Wall_Rev[num47].GetLine(), Floor_Rev[i].Wall_Rev[num47].GetPt(), (int)((double)(int)Floor_Rev[i].Wall_Rev[num47].B / 2.0) + num51, num49);
							CMyLine theLine27 = MathCal.GetTheLine(Floor_Rev[i].Wall_Rev[num48].GetLine(), Floor_Rev[i].Wall_Rev[num48].GetPt(), (int)((double)(int)Floor_Rev[i].Wall_Rev[num48].B / 2.0) + num52, num50);
							CMyPoint lineCross13 = MathCal.GetLineCross(theLine26, theLine27);
							// Tag creation, rotation by num53 and parameter writes, as above.
							FamilySymbol familySymbol7 = (object)Doc.GetElement(FamilySymId_MEMBERTAG) as FamilySymbol;
							FamilyInstance familyInstance7 = Doc.Create.NewFamilyInstance(lineCross13.ToXYZ(), familySymbol7, Floor_Rev[i].view_Rev);
							LocationPoint locationPoint7 = (object)((Element)familyInstance7).Location as LocationPoint;
							Line axis7 = Line.CreateBound(lineCross13.ToXYZ(), lineCross13.ToXYZ() + new XYZ(0.0, 0.0, 1.0));
							((Location)locationPoint7).Rotate(axis7, num53);
							((Element)familyInstance7).GetParameters("Rotation").First().Set(num53);
							((Element)familyInstance7).GetParameters("Member Name").First().Set(Floor_Rev[i].WallMember_Rev[j].MemberName);
							AnnotationSymbol annotationSymbol7 = (object)familyInstance7 as AnnotationSymbol;
							// The leader end is lineCross12.
							if (lineCross12.ToXYZ().GetLength() < 10000.0)
							{
								try
								{
									annotationSymbol7.addLeader();
									annotationSymbol7.GetLeaders().First().End = lineCross12.ToXYZ();
								}
								catch
								{
								}
							}
						}
						// For TypeCode 9, the first edge node whose EdgeWallNum is 2 becomes
						// pt4/num54, and pushing k past TotalEdgeJd ends the scan. num54 stays 0
						// if no such node exists.
						if (Floor_Rev[i].WallMember_Rev[j].WallMemberType.TypeCode == 9)
						{
							List<CMyPoint> list6 = new List<CMyPoint>();
							CMyPoint pt4 = new CMyPoint();
							int num54 = 0;
							for (int k = 1; k <= Floor_Rev[i].WallMember_Rev[j].TotalEdgeJd; k++)
							{
								if (Floor_Rev[i].WallMember_Rev[j].EJd[k].EdgeWallNum == 2)
								{
									pt4 = Floor_Rev[i].WallMember_Rev[j].EJd[k].GetPoint();
									num54 = k;
									k = Floor_Rev[i].WallMember_Rev[j].TotalEdgeJd + 2;
								}
							}
							// EdgeWall[0] and EdgeWall[1] give the two module numbers meeting at
							// that node. list6 receives each module's endpoint away from num54.
							int num55 = Floor_Rev[i].WallMember_Rev[j].EJd[num54].EdgeWall[0];
							int num56 = Floor_Rev[i].WallMember_Rev[j].EJd[num54].EdgeWall[1];
							if (Floor_Rev[i].WallMember_Rev[j].EWallModule[num55].StJdNum != num54)
							{
								list6.Add(Floor_Rev[i].WallMember_Rev[j].EWallModule[num55].GetPt(st: true));
							}
							else
							{
								list6.Add(Floor_Rev[i].WallMember_Rev[j].EWallModule[num55].GetPt(st: false));
							}
							if (Floor_Rev[i].WallMember_Rev[j].EWallModule[num56].StJdNum != num54)
							{
								list6.Add(Floor_Rev[i].WallMember_Rev[j].EWallModule[num56].GetPt(st: true));
							}
							else
							{
								list6.Add(Floor_Rev[i].WallMember_Rev[j].EWallModule[num56].GetPt(st: false));
							}
							CMyPoint midPt4 = new CMyLine(list6[0], list6[1]).GetMidPt();
							int num57 = 0;
							int num58 = 0;
							// Two side-pair crossings of half-width face lines through pt4. The
							// nearer one to midPt4 becomes the leader end myPoint5, and
							// num57/num58 hold its sides.
							CMyLine theLine28 = MathCal.GetTheLine(Floor_Rev[i].WallMember_Rev[j].EWallModule[num55].GetLine(), pt4, Floor_Rev[i].WallMember_Rev[j].EWallModule[num55].Width / 2, 0);
							CMyLine theLine29 = MathCal.GetTheLine(Floor_Rev[i].WallMember_Rev[j].EWallModule[num56].GetLine(), pt4, Floor_Rev[i].WallMember_Rev[j].EWallModule[num56].Width / 2, 1);
							CMyPoint lineCross14 = MathCal.GetLineCross(theLine28, theLine29);
							CMyLine theLine30 = MathCal.GetTheLine(Floor_Rev[i].WallMember_Rev[j].EWallModule[num55].GetLine(), pt4, Floor_Rev[i].WallMember_Rev[j].EWallModule[num55].Width / 2, 1);
							CMyLine theLine31 = MathCal.GetTheLine(Floor_Rev[i].WallMember_Rev[j].EWallModule[num56].GetLine(), pt4, Floor_Rev[i].WallMember_Rev[j].EWallModule[num56].Width / 2, 0);
							CMyPoint lineCross15 = MathCal.GetLineCross(theLine30, theLine31);
							CMyPoint myPoint5 = new CMyPoint();
							if (MathCal.CalDist(midPt4, lineCross14) > MathCal.CalDist(midPt4, lineCross15))
							{
								myPoint5 = lineCross15;
								num57 = 1;
								num58 = 0;
							}
							else
							{
								myPoint5 = lineCross14;
								num57 = 0;
								num58 = 1;
							}
							int num59 = 0;
							int num60 = 0;
							double num61 = 0.0;
							// num55's angle sets the rotation num61 and the offsets num59/num60:
							// 346 and 525, or 650 and 800, swapped in the steep range.
							double ang8 = MathCal.GetAng(Floor_Rev[i].WallMember_Rev[j].EWallModule[num55].GetLine());
							if (wall_001001.boo_Num3)
							{
								if (ang8 >= 0.0 && ang8 <= 45.0)
								{
									num61 = ang8 * System.Math.PI / 180.0;
									num59 = 346 * wall_001001.int_Num9 / 100;
									num60 = 525 * wall_001001.int_Num9 / 100;
								}
								else if (ang8 >= 135.0 && ang8 < 180.0)
								{
									num61 = (ang8 - 180.0) * System.Math.PI / 180.0;
									num59 = 346 * wall_001001.int_Num9 / 100;
									num60 = 525 * wall_001001.int_Num9 / 100;
								}
								else
								{
									num61 = (ang8 - 90.0) * System.Math.PI / 180.0;
									num59 = 525 * wall_001001.int_Num9 / 100;
									num60 = 346 * wall_001001.int_Num9 / 100;
								}
							}
							else if (ang8 >= 0.0 && ang8 <= 45.0)
							{
								num61 = ang8 * System.Math.PI / 180.0;
								num59 = 650 * wall_001001.int_Num9 / 100;
								num60 = 800 * wall_001001.int_Num9 / 100;
							}
							else if (ang8 >= 135.0 && ang8 < 180.0)
							{
								num61 = (ang8 - 180.0) * System.Math.PI / 180.0;
								num59 = 650 * wall_001001.int_Num9 / 100;
								num60 = 800 * wall_001001.int_Num9 / 100;
							}
							else
							{
								num61 = (ang8 - 90.0) * System.Math.PI / 180.0;
								num59 = 800 * wall_001001.int_Num9 / 100;
								num60 = 650 * wall_001001.int_Num9 / 100;
							}
							// The tag point is the crossing of the face lines pushed out by num59
							// and num60 on the chosen sides.
							CMyLine theLine32 = MathCal.GetTheLine(Floor_Rev[i].WallMember_Rev[j].EWallModule[num55].GetLine(), pt4, Floor_Rev[i].WallMember_Rev[j].EWallModule[num55].Width / 2 + num59, num57);
							CMyLine theLine33 = MathCal.GetTheLine(Floor_Rev[i].WallMember_Rev[j].EWallModule[num56].GetLine(), pt4, Floor_Rev[i].WallMember_Rev[j].EWallModule[num56].Width / 2 + num60, num58);
							CMyPoint lineCross16 = MathCal.GetLineCross(theLine32, theLine33);
							// Tag creation, rotation by num61 and parameter writes, as above.
							FamilySymbol familySymbol8 = (object)Doc.GetElement(FamilySymId_MEMBERTAG) as FamilySymbol;
							FamilyInstance familyInstance8 = Doc.Create.NewFamilyInstance(lineCross16.ToXYZ(), familySymbol8, Floor_Rev[i].view_Rev);
							LocationPoint locationPoint8 = (object)((Element)familyInstance8).Location as LocationPoint;
							Line axis8 = Line.CreateBound(lineCross16.ToXYZ(), lineCross16.ToXYZ() + new XYZ(0.0, 0.0, 1.0));
							((Location)locationPoint8).Rotate(axis8, num61);
							((Element)familyInstance8).GetParameters("Rotation").First().Set(num61);
							((Element)familyInstance8).GetParameters("Member Name").First().Set(Floor_Rev[i].WallMember_Rev[j].MemberName);
							AnnotationSymbol annotationSymbol8 = (object)familyInstance8 as AnnotationSymbol;
							// The leader end is myPoint5.
							if (myPoint5.ToXYZ().GetLength() < 10000.0)
							{
								try
								{
									annotationSymbol8.addLeader();
									annotationSymbol8.GetLeaders().First().End = myPoint5.ToXYZ();
								}
								catch
								{
								}
							}
						}
						// For TypeCode 10 and 11, the first edge node whose EdgeWallNum is 3 is
						// located, and num62 holds its index.
						if (Floor_Rev[i].WallMember_Rev[j].WallMemberType.TypeCode == 10 || Floor_Rev[i].WallMember_Rev[j].WallMemberType.TypeCode == 11)
						{
							new List<CMyPoint>();
							new CMyPoint();
							int num62 = 0;
							for (int k = 1; k <= Floor_Rev[i].WallMember_Rev[j].TotalEdgeJd; k++)
							{
								if (Floor_Rev[i].WallMember_Rev[j].EJd[k].EdgeWallNum == 3)
								{
									Floor_Rev[i].WallMember_Rev[j].EJd[k].GetPoint();
									num62 = k;
									k = Floor_Rev[i].WallMember_Rev[j].TotalEdgeJd + 2;
								}
							}
							int num63 = 0;
							int num64 = 0;
							// Across that node's EdgeWall entries, num63 and num64 become the
							// first two distinct original wall numbers, with 0 counting as unset.
							for (int k = 0; k < Floor_Rev[i].WallMember_Rev[j].EJd[num62].EdgeWallNum; k++)
							{
								if (num63 == 0)
								{
									num63 = Floor_Rev[i].WallMember_Rev[j].EWallModule[Floor_Rev[i].WallMember_Rev[j].EJd[num62].EdgeWall[k]].OldWallNum;
								}
								else if (num64 == 0 && Floor_Rev[i].WallMember_Rev[j].EWallModule[Floor_Rev[i].WallMember_Rev[j].EJd[num62].EdgeWall[k]].OldWallNum != num63)
								{
									num64 = Floor_Rev[i].WallMember_Rev[j].EWallModule[Floor_Rev[i].WallMember_Rev[j].EJd[num62].EdgeWall[k]].OldWallNum;
								}
							}
							int num65 = 0;
							int num66 = 0;
							// Sides are flipped from each wall's DimLineIndex. lineCross17, the
							// crossing of the half-B lines, is the leader end, as in TypeCode 8.
							num65 = ((Floor_Rev[i].Wall_Rev[num63].DimLineIndex == 0) ? 1 : 0);
							num66 = ((Floor_Rev[i].Wall_Rev[num64].DimLineIndex == 0) ? 1 : 0);
							CMyLine theLine34 = MathCal.GetTheLine(Floor_Rev[i].Wall_Rev[num63].GetLine(), Floor_Rev[i].Wall_Rev[num63].GetPt(), (int)((double)(int)Floor_Rev[i].Wall_Rev[num63].B / 2.0), num65);
							CMyLine theLine35 = MathCal.GetTheLine(Floor_Rev[i].Wall_Rev[num64].GetLine(), Floor_Rev[i].Wall_Rev[num64].GetPt(), (int)((double)(int)Floor_Rev[i].Wall_Rev[num64].B / 2.0), num66);
							CMyPoint lineCross17 = MathCal.GetLineCross(theLine34, theLine35);
							int num67 = 0;
							int num68 = 0;
							double num69 = 0.0;
							// Wall num63's angle drives the rotation num69 and the offsets
							// num67/num68, using the same table as TypeCode 8.
							double ang9 = MathCal.GetAng(Floor_Rev[i].Wall_Rev[num63].GetLine());
							if (wall_001001.boo_Num3)
							{
								if (ang9 >= 0.0 && ang9 <= 45.0)
								{
									num69 = ang9 * System.Math.PI / 180.0;
									num67 = 346 * wall_001001.int_Num9 / 100;
									num68 = 525 * wall_001001.int_Num9 / 100;
								}
								else if (ang9 >= 135.0 && ang9 < 180.0)
								{
									num69 = (ang9 - 180.0) * System.Math.PI / 180.0;
									num67 = 346 * wall_001001.int_Num9 / 100;
									num68 = 525 * wall_001001.int_Num9 / 100;
								}
								else
								{
									num69 = (ang9 - 90.0) * System.Math.PI / 180.0;
									num67 = 525 * wall_001001.int_Num9 / 100;
									num68 = 346 * wall_001001.int_Num9 / 100;
								}
							}
							else if (ang9 >= 0.0 && ang9 <= 45.0)
							{
								num69 = ang9 * System.Math.PI / 180.0;
								num67 = 650 * wall_001001.int_Num9 / 100;
								num68 = 800 * wall_001001.int_Num9 / 100;
							}
							else if (ang9 >= 135.0 && ang9 < 180.0)
							{
								num69 = (ang9 - 180.0) * System.Math.PI / 180.0;
								num67 = 650 * wall_001001.int_Num9 / 100;
								num68 = 800 * wall_001001.int_Num9 / 100;
							}
							else
							{
								num69 = (ang9 - 90.0) * System.Math.PI / 180.0;
								num67 = 800 * wall_001001.int_Num9 / 100;
								num68 = 650 * wall_001001.int_Num9 / 100;
							}
							// The tag point is the crossing of the lines offset by half B plus
							// num67 and num68.
							CMyLine theLine36 = MathCal.GetTheLine(Floor_Rev[i].Wall_Rev[num63].GetLine(), Floor_Rev[i].Wall_Rev[num63].GetPt(), (int)((double)(int)Floor_Rev[i].Wall_Rev[num63].B / 2.0) + num67, num65);
							CMyLine theLine37 = MathCal.GetTheLine(Floor_Rev[i].Wall_Rev[num64].GetLine(), Floor_Rev[i].Wall_Rev[num64].GetPt(), (int)((double)(int)Floor_Rev[i].Wall_Rev[num64].B / 2.0) + num68, num66);
							CMyPoint lineCross18 = MathCal.GetLineCross(theLine36, theLine37);
							// Tag creation, rotation by num69 and parameter writes, as above.
							FamilySymbol familySymbol9 = (object)Doc.GetElement(FamilySymId_MEMBERTAG) as FamilySymbol;
							FamilyInstance familyInstance9 = Doc.Create.NewFamilyInstance(lineCross18.ToXYZ(), familySymbol9, Floor_Rev[i].view_Rev);
							LocationPoint locationPoint9 = (object)((Element)familyInstance9).Location as LocationPoint;
							Line axis9 = Line.CreateBound(lineCross18.ToXYZ(), lineCross18.ToXYZ() + new XYZ(0.0, 0.0, 1.0));
							((Location)locationPoint9).Rotate(axis9, num69);
							((Element)familyInstance9).GetParameters("Rotation").First().Set(num69);
							((Element)familyInstance9).GetParameters("Member Name").First().Set(Floor_Rev[i].WallMember_Rev[j].MemberName);
							AnnotationSymbol annotationSymbol9 = (object)familyInstance9 as AnnotationSymbol;
							// The leader end is lineCross17.
							if (lineCross17.ToXYZ().GetLength() < 10000.0)
							{
								try
								{
									annotationSymbol9.addLeader();
									annotationSymbol9.GetLeaders().First().End = lineCross17.ToXYZ();
								}
								catch
								{
								}
							}
						}
					}
					catch
					{
					}
				}
			}
			// One commit covers every tag on every floor, and the failure preprocessor runs here.
			// Per-member exceptions were absorbed above, so this line is reached unless something
			// outside those tries throws. In that case, disposing the still-started transaction at
			// the end of the using rolls it back.
			transaction.Commit();
		}
	}
}
