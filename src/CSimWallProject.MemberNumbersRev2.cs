/*
 * Places a numbered tag with a leader for every wall member on every floor, all inside one Revit
 * transaction. The method walks Floor_Rev and each floor's WallMember_Rev and branches on
 * WallMemberType.TypeCode. For each member it uses the member's modules (EWallModule), joints
 * (EJd), the floor's original walls (Wall_Rev) and, for some codes, a column outline to find two
 * points: the leader end on a wall or column face, and the tag point set out from it. Offsets are
 * base numbers scaled by wall_001001.int_Num9 as a percentage, and wall_001001.boo_Num3 chooses
 * between two base sets. Every branch ends the same way: it creates a FamilySymId_MEMBERTAG
 * instance in the floor's view_Rev, rotates it to follow the wall, writes the rotation and
 * MemberName into two parameters and attaches the leader.
 */
using Autodesk.Revit.DB;
using CommonBase;
using CommonMethod;
using CommonPackRevitObj;
using CommonPlaneAssembly;
using CommonProjectAssembly;
using CommonWallAssembly;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;

namespace WallDesign
{
	public partial class CSimWallProject : ProjectAssembly
	{
		/// <summary>
		/// Expects Floor_Rev and its walls, members, modules and joints, FloorNum_Rev,
		/// WallMemberNum_Rev and FamilySymId_MEMBERTAG to be filled in beforehand. Every array here
		/// is read from index 1, except EJd[..].EdgeWall, which is read from index 0. All placement
		/// happens in one Transaction, so Doc must not have another transaction open. If any step
		/// throws, Commit is never reached and disposing the started transaction rolls back every
		/// tag placed so far.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public void CreatMemberNum_Rev2(Document Doc, WALL001001 wall_001001)
		{
			// The transaction name is fetched from StringTable.StringLookup rather than written
			// inline. It becomes the label of the single undo step that covers all tags created
			// below.
			using (Transaction transaction = new Transaction(Doc, StringTable.StringLookup.SWmYZkA9lr(3654)))
			{
				// Failure handling has to be set up before Start. The options are read, given a
				// MyFailuresPreProcessor and the clear-after-rollback flag, and then applied with
				// SetFailureHandlingOptions.
				FailureHandlingOptions failureHandlingOptions = transaction.GetFailureHandlingOptions();
				MyFailuresPreProcessor failuresPreprocessor = new MyFailuresPreProcessor();
				failureHandlingOptions.SetFailuresPreprocessor(failuresPreprocessor);
				// With this flag on, failures posted during the transaction are discarded if the
				// transaction rolls back, rather than being kept afterwards.
				failureHandlingOptions.SetClearAfterRollback(true);
				transaction.SetFailureHandlingOptions(failureHandlingOptions);
				transaction.Start();
				// Floors are indexed from 1 to FloorNum_Rev. If FloorNum_Rev is 0 or less, the
				// body never runs and an empty transaction is committed.
				for (int i = 1; i <= FloorNum_Rev; i++)
				{
					// The bound reduces to WallMemberNum_Rev, because the TypeCode term is
					// multiplied by 0. Every TypeCode test below compares the same value, so at
					// most one branch places a tag for a member, and a code outside 1 to 11 places
					// none.
					for (int j = 1; j <= Floor_Rev[i].WallMember_Rev[j].WallMemberType.TypeCode * 0 + Floor_Rev[i].WallMemberNum_Rev; j++)
					{
						// Type 2 is labelled from module 1 alone. The label joint is whichever end
						// of that module is free: if the start joint has a nonzero CommonWallNum
						// or ShadeMemberNum, the end joint is used; otherwise the start joint is
						// used.
						if (Floor_Rev[i].WallMember_Rev[j].WallMemberType.TypeCode == 2)
						{
							int labelJd = 0;
							bool isSteep = false;
							if (Floor_Rev[i].WallMember_Rev[j].EJd[Floor_Rev[i].WallMember_Rev[j].EWallModule[1].StJdNum].CommonWallNum != 0 || Floor_Rev[i].WallMember_Rev[j].EJd[Floor_Rev[i].WallMember_Rev[j].EWallModule[1].StJdNum].ShadeMemberNum != 0)
							{
								labelJd = Floor_Rev[i].WallMember_Rev[j].EWallModule[1].EndJdNum;
							}
							else
							{
								labelJd = Floor_Rev[i].WallMember_Rev[j].EWallModule[1].StJdNum;
							}
							// Chooses the dimension side from the original wall (OldWallNum). If
							// the label joint's OldJdNum is that wall's StJdNum, the wall's
							// DimLineIndex is used as it is; otherwise it is flipped, so 0 becomes
							// 1 and any other value becomes 0. Example: DimLineIndex 0 with the
							// label at the wall start gives dimSide 0; with the label elsewhere it
							// gives dimSide 1.
							int dimSide = ((Floor_Rev[i].WallMember_Rev[j].EJd[labelJd].OldJdNum != Floor_Rev[i].Wall_Rev[Floor_Rev[i].WallMember_Rev[j].EWallModule[1].OldWallNum].StJdNum) ? ((Floor_Rev[i].Wall_Rev[Floor_Rev[i].WallMember_Rev[j].EWallModule[1].OldWallNum].DimLineIndex == 0) ? 1 : 0) : Floor_Rev[i].Wall_Rev[Floor_Rev[i].WallMember_Rev[j].EWallModule[1].OldWallNum].DimLineIndex);
							int offsetSide = 0;
							// The tag goes on the side opposite dimSide. Continuing the example,
							// dimSide 0 gives offsetSide 1, and dimSide 1 gives offsetSide 0.
							offsetSide = ((dimSide == 0) ? 1 : 0);
							// The leader end is set out from the label joint by half the module
							// width on offsetSide. Width is cast to double before halving, so an
							// odd width keeps the half: Width 185 gives 92.5.
							CMyPoint leaderEnd = MathCal.GetPtOutLine(Floor_Rev[i].WallMember_Rev[j].EWallModule[1].GetLine(), Floor_Rev[i].WallMember_Rev[j].EJd[labelJd].GetPoint(), (double)Floor_Rev[i].WallMember_Rev[j].EWallModule[1].Width / 2.0, offsetSide);
							double rotation = 0.0;
							// The wall angle falls into one of three bands. At 0 to 45 degrees the
							// tag follows the wall. At 135 up to 180 degrees it is turned back by
							// 180 degrees, so the text does not read upside down. Every other
							// angle is treated as steep and measured from 90 degrees. Examples: 30
							// gives 0.5236 rad, 150 gives -0.5236 rad, and 100 gives 0.1745 rad
							// with isSteep set.
							double angle = MathCal.GetAng(Floor_Rev[i].WallMember_Rev[j].EWallModule[1].GetLine());
							if (angle >= 0.0 && angle <= 45.0)
							{
								rotation = angle * Math.PI / 180.0;
							}
							else if (angle >= 135.0 && angle < 180.0)
							{
								rotation = (angle - 180.0) * Math.PI / 180.0;
							}
							else
							{
								rotation = (angle - 90.0) * Math.PI / 180.0;
								isSteep = true;
							}
							// Both offsets are a base value times int_Num9 / 100 in integer
							// arithmetic, so the result truncates. For a non-steep wall with
							// boo_Num3 true: int_Num9 100 gives 260 and 475, and int_Num9 33 gives
							// 85 and 156. A steep wall swaps the two values, so the larger one
							// stays along the screen's horizontal.
							int sideOffset = 0;
							int alongOffset = 0;
							// boo_Num3 chooses the smaller base pair 260/475. When it is false,
							// this branch uses 250/570.
							if (wall_001001.boo_Num3)
							{
								if (!isSteep)
								{
									sideOffset = 260 * wall_001001.int_Num9 / 100;
									alongOffset = 475 * wall_001001.int_Num9 / 100;
								}
								else
								{
									sideOffset = 475 * wall_001001.int_Num9 / 100;
									alongOffset = 260 * wall_001001.int_Num9 / 100;
								}
							}
							else if (!isSteep)
							{
								sideOffset = 250 * wall_001001.int_Num9 / 100;
								alongOffset = 570 * wall_001001.int_Num9 / 100;
							}
							else
							{
								sideOffset = 570 * wall_001001.int_Num9 / 100;
								alongOffset = 250 * wall_001001.int_Num9 / 100;
							}
							// A line set out from the module line through the label joint, at half
							// the width plus sideOffset, on offsetSide. The tag will sit on it.
							CMyLine offsetLine = MathCal.GetTheLine(Floor_Rev[i].WallMember_Rev[j].EWallModule[1].GetLine(), Floor_Rev[i].WallMember_Rev[j].EJd[labelJd].GetPoint(), Floor_Rev[i].WallMember_Rev[j].EWallModule[1].Width / 2 + sideOffset, offsetSide);
							// A point along module 1 at distance alongOffset. The flag tells
							// GetPtOutLine whether the label joint is the module's start joint,
							// which decides which end the distance is measured from.
							CMyPoint alongPoint = MathCal.GetPtOutLine(Floor_Rev[i].WallMember_Rev[j].EWallModule[1].GetLine(), alongOffset, Floor_Rev[i].WallMember_Rev[j].EWallModule[1].StJdNum == labelJd);
							// Drops a perpendicular from alongPoint to offsetLine. Crossing that
							// foot line with offsetLine gives a tag point that is alongOffset
							// along the wall and sideOffset beyond its face.
							CMyLine footLine = new CMyLine(alongPoint, MathCal.Calfoot(offsetLine, alongPoint, 0.001));
							CMyPoint tagPoint = MathCal.GetLineCross(offsetLine, footLine, 0.01);
							// Every branch ends with this placement sequence. The tag symbol is
							// resolved from FamilySymId_MEMBERTAG and placed in the floor's
							// view_Rev, so each tag belongs to that view. needNE: true is passed
							// on every ToXYZ call in the sequence.
							FamilySymbol tagSymbol = Doc.GetElement(FamilySymId_MEMBERTAG) as FamilySymbol;
							FamilyInstance tagInstance = Doc.Create.NewFamilyInstance(tagPoint.ToXYZ(needNE: true), tagSymbol, Floor_Rev[i].view_Rev);
							LocationPoint tagLocation = tagInstance.Location as LocationPoint;
							// The rotation axis is a vertical unit segment through the tag point.
							// The added (0,0,1) guarantees the two end points differ, which
							// Line.CreateBound needs.
							Line axis = Line.CreateBound(tagPoint.ToXYZ(needNE: true), tagPoint.ToXYZ(needNE: true) + new XYZ(0.0, 0.0, 1.0));
							// Rotate takes radians, which is why each branch converts the degree
							// value from GetAng.
							tagLocation.Rotate(axis, rotation);
							// The two parameter names come from StringTable.StringLookup. One
							// parameter receives the same rotation and the other the member's
							// MemberName. First() throws if the family lacks either parameter, and
							// the whole transaction is then abandoned.
							tagInstance.GetParameters(StringTable.StringLookup.SWmYZkA9lr(3678)).First().Set(rotation);
							tagInstance.GetParameters(StringTable.StringLookup.SWmYZkA9lr(3686)).First().Set(Floor_Rev[i].WallMember_Rev[j].MemberName);
							// The leader is added only after rotation and parameter values are
							// set. Its first leader's End is moved to the leader end computed
							// above, so the leader ends at the wall face.
							AnnotationSymbol tagAnnotation = tagInstance as AnnotationSymbol;
							tagAnnotation.addLeader();
							tagAnnotation.GetLeaders().First().End = leaderEnd.ToXYZ(needNE: true);
						}
						// Codes 1 and 7 share this branch. A member joined at a corner is labelled
						// at the corner between two modules; otherwise a free straight module is
						// labelled like type 2.
						if (Floor_Rev[i].WallMember_Rev[j].WallMemberType.TypeCode == 1 || Floor_Rev[i].WallMember_Rev[j].WallMemberType.TypeCode == 7)
						{
							// && binds tighter than ||. The corner path runs when both ifLink_D
							// and ifLink_R are 1, or when either module 1 or module 2 is longer
							// than 400. Example: ifLink_D 1, ifLink_R 0 and lengths 350 and 420
							// still take the corner path.
							if (Floor_Rev[i].WallMember_Rev[j].WallMemberType.ifLink_D == 1 && Floor_Rev[i].WallMember_Rev[j].WallMemberType.ifLink_R == 1 || (Floor_Rev[i].WallMember_Rev[j].EWallModule[1].GetWallLong() > 400.0 || Floor_Rev[i].WallMember_Rev[j].EWallModule[2].GetWallLong() > 400.0))
							{
								// Sorts the edge joints: those with EdgeWallNum 1 are free ends
								// and are collected in order. Any other joint is taken as the
								// corner, and if there are several, the last one wins.
								List<CMyPoint> edgePoints = new List<CMyPoint>();
								CMyPoint cornerPoint = new CMyPoint();
								int cornerJd = 0;
								for (int k = 1; k <= Floor_Rev[i].WallMember_Rev[j].TotalEdgeJd; k++)
								{
									if (Floor_Rev[i].WallMember_Rev[j].EJd[k].EdgeWallNum == 1)
									{
										edgePoints.Add(Floor_Rev[i].WallMember_Rev[j].EJd[k].GetPoint());
										continue;
									}
									cornerPoint = Floor_Rev[i].WallMember_Rev[j].EJd[k].GetPoint();
									cornerJd = k;
								}
								// midPoint lies between the first two free ends, so the corner
								// path needs at least two joints with EdgeWallNum 1.
								CMyPoint midPoint = new CMyLine(edgePoints[0], edgePoints[1]).GetMidPt();
								int sideA = 0;
								int sideB = 0;
								// Two candidate corners are formed. crossA is where module 1's
								// half-width line on side 0 meets module 2's on side 1; crossB
								// uses the opposite sides. The two results lie on opposite faces
								// of the corner.
								CMyLine lineA1 = MathCal.GetTheLine(Floor_Rev[i].WallMember_Rev[j].EWallModule[1].GetLine(), cornerPoint, Floor_Rev[i].WallMember_Rev[j].EWallModule[1].Width / 2, 0);
								CMyLine lineA2 = MathCal.GetTheLine(Floor_Rev[i].WallMember_Rev[j].EWallModule[2].GetLine(), cornerPoint, Floor_Rev[i].WallMember_Rev[j].EWallModule[2].Width / 2, 1);
								CMyPoint crossA = MathCal.GetLineCross(lineA1, lineA2, 0.01);
								CMyLine lineB1 = MathCal.GetTheLine(Floor_Rev[i].WallMember_Rev[j].EWallModule[1].GetLine(), cornerPoint, Floor_Rev[i].WallMember_Rev[j].EWallModule[1].Width / 2, 1);
								CMyLine lineB2 = MathCal.GetTheLine(Floor_Rev[i].WallMember_Rev[j].EWallModule[2].GetLine(), cornerPoint, Floor_Rev[i].WallMember_Rev[j].EWallModule[2].Width / 2, 0);
								CMyPoint crossB = MathCal.GetLineCross(lineB1, lineB2, 0.01);
								CMyPoint leaderEnd = new CMyPoint();
								// The candidate nearer midPoint becomes the leader end, and its
								// side pair is kept for the tag lines. Example: distances 300 to
								// crossA and 120 to crossB pick crossB with sideA 1 and sideB 0.
								// Equal distances keep crossA.
								if (MathCal.CalDist(midPoint, crossA) > MathCal.CalDist(midPoint, crossB))
								{
									leaderEnd = crossB;
									sideA = 1;
									sideB = 0;
								}
								else
								{
									leaderEnd = crossA;
									sideA = 0;
									sideB = 1;
								}
								// Type 7 also compares the column at the corner joint's ZuJd.
								// GetOutline is called before Line1 and Line3 are read, and the
								// four end points of those lines become candidates.
								if (Floor_Rev[i].WallMember_Rev[j].WallMemberType.TypeCode == 7)
								{
									Floor_Rev[i].WallMember_Rev[j].Column[Floor_Rev[i].WallMember_Rev[j].EJd[cornerJd].ZuJd].GetOutline();
									CMyPoint columnPoint1 = Floor_Rev[i].WallMember_Rev[j].Column[Floor_Rev[i].WallMember_Rev[j].EJd[cornerJd].ZuJd].Line1.GetPoint(ifUp: true);
									CMyPoint columnPoint2 = Floor_Rev[i].WallMember_Rev[j].Column[Floor_Rev[i].WallMember_Rev[j].EJd[cornerJd].ZuJd].Line1.GetPoint(ifUp: false);
									CMyPoint columnPoint3 = Floor_Rev[i].WallMember_Rev[j].Column[Floor_Rev[i].WallMember_Rev[j].EJd[cornerJd].ZuJd].Line3.GetPoint(ifUp: true);
									CMyPoint columnPoint4 = Floor_Rev[i].WallMember_Rev[j].Column[Floor_Rev[i].WallMember_Rev[j].EJd[cornerJd].ZuJd].Line3.GetPoint(ifUp: false);
									// The nearest point to midPoint wins, starting from the chosen
									// cross point. The test is strict, so on a tie the point
									// checked earlier is kept.
									double minDist = MathCal.CalDist(midPoint, leaderEnd);
									if (MathCal.CalDist(midPoint, columnPoint1) < minDist)
									{
										leaderEnd = columnPoint1;
										minDist = MathCal.CalDist(midPoint, columnPoint1);
									}
									if (MathCal.CalDist(midPoint, columnPoint2) < minDist)
									{
										leaderEnd = columnPoint2;
										minDist = MathCal.CalDist(midPoint, columnPoint2);
									}
									if (MathCal.CalDist(midPoint, columnPoint3) < minDist)
									{
										leaderEnd = columnPoint3;
										minDist = MathCal.CalDist(midPoint, columnPoint3);
									}
									if (MathCal.CalDist(midPoint, columnPoint4) < minDist)
									{
										leaderEnd = columnPoint4;
										minDist = MathCal.CalDist(midPoint, columnPoint4);
									}
								}
								// Uses the same angle bands as type 2. Here boo_Num3 picks base
								// pair 346/525 instead of 650/800, and a steep wall swaps which
								// module gets the larger offset. Example: int_Num9 80 gives 276
								// and 420, or 520 and 640.
								int offsetA = 0;
								int offsetB = 0;
								double rotation = 0.0;
								double angle = MathCal.GetAng(Floor_Rev[i].WallMember_Rev[j].EWallModule[1].GetLine());
								if (wall_001001.boo_Num3)
								{
									if (angle >= 0.0 && angle <= 45.0)
									{
										rotation = angle * Math.PI / 180.0;
										offsetA = 346 * wall_001001.int_Num9 / 100;
										offsetB = 525 * wall_001001.int_Num9 / 100;
									}
									else if (angle >= 135.0 && angle < 180.0)
									{
										rotation = (angle - 180.0) * Math.PI / 180.0;
										offsetA = 346 * wall_001001.int_Num9 / 100;
										offsetB = 525 * wall_001001.int_Num9 / 100;
									}
									else
									{
										rotation = (angle - 90.0) * Math.PI / 180.0;
										offsetA = 525 * wall_001001.int_Num9 / 100;
										offsetB = 346 * wall_001001.int_Num9 / 100;
									}
								}
								else if (angle >= 0.0 && angle <= 45.0)
								{
									rotation = angle * Math.PI / 180.0;
									offsetA = 650 * wall_001001.int_Num9 / 100;
									offsetB = 800 * wall_001001.int_Num9 / 100;
								}
								else if (angle >= 135.0 && angle < 180.0)
								{
									rotation = (angle - 180.0) * Math.PI / 180.0;
									offsetA = 650 * wall_001001.int_Num9 / 100;
									offsetB = 800 * wall_001001.int_Num9 / 100;
								}
								else
								{
									rotation = (angle - 90.0) * Math.PI / 180.0;
									offsetA = 800 * wall_001001.int_Num9 / 100;
									offsetB = 650 * wall_001001.int_Num9 / 100;
								}
								// Each tag line is set out from its module line through the corner
								// on the side kept above. The tag sits where the two lines cross,
								// so it falls on the same faces as the leader end but farther out.
								CMyPoint tagPoint = null;
								CMyLine tagLine1 = null;
								CMyLine tagLine2 = null;
								if (Floor_Rev[i].WallMember_Rev[j].WallMemberType.TypeCode == 7)
								{
									// For type 7 the leader end may be a column corner. Each
									// distance is therefore taken from the leader end's own
									// distance to the module line, truncated to an integer, rather
									// than from half the width.
									tagLine1 = MathCal.GetTheLine(Floor_Rev[i].WallMember_Rev[j].EWallModule[1].GetLine(), cornerPoint, (int)MathCal.CalDist(Floor_Rev[i].WallMember_Rev[j].EWallModule[1].GetLine(), leaderEnd, 0.001) + offsetA, sideA);
									tagLine2 = MathCal.GetTheLine(Floor_Rev[i].WallMember_Rev[j].EWallModule[2].GetLine(), cornerPoint, (int)MathCal.CalDist(Floor_Rev[i].WallMember_Rev[j].EWallModule[2].GetLine(), leaderEnd, 0.001) + offsetB, sideB);
								}
								else
								{
									tagLine1 = MathCal.GetTheLine(Floor_Rev[i].WallMember_Rev[j].EWallModule[1].GetLine(), cornerPoint, Floor_Rev[i].WallMember_Rev[j].EWallModule[1].Width / 2 + offsetA, sideA);
									tagLine2 = MathCal.GetTheLine(Floor_Rev[i].WallMember_Rev[j].EWallModule[2].GetLine(), cornerPoint, Floor_Rev[i].WallMember_Rev[j].EWallModule[2].Width / 2 + offsetB, sideB);
								}
								// The tag point is where the two tag lines cross, using tolerance
								// 0.01. It is placed with the same steps as in the type 2 branch.
								tagPoint = MathCal.GetLineCross(tagLine1, tagLine2, 0.01);
								FamilySymbol tagSymbol = Doc.GetElement(FamilySymId_MEMBERTAG) as FamilySymbol;
								FamilyInstance tagInstance = Doc.Create.NewFamilyInstance(tagPoint.ToXYZ(needNE: true), tagSymbol, Floor_Rev[i].view_Rev);
								LocationPoint tagLocation = tagInstance.Location as LocationPoint;
								Line axis = Line.CreateBound(tagPoint.ToXYZ(needNE: true), tagPoint.ToXYZ(needNE: true) + new XYZ(0.0, 0.0, 1.0));
								tagLocation.Rotate(axis, rotation);
								tagInstance.GetParameters(StringTable.StringLookup.SWmYZkA9lr(3678)).First().Set(rotation);
								tagInstance.GetParameters(StringTable.StringLookup.SWmYZkA9lr(3686)).First().Set(Floor_Rev[i].WallMember_Rev[j].MemberName);
								AnnotationSymbol tagAnnotation = tagInstance as AnnotationSymbol;
								tagAnnotation.addLeader();
								tagAnnotation.GetLeaders().First().End = leaderEnd.ToXYZ(needNE: true);
							}
							else
							{
								// Straight path: this looks for the first module whose start and
								// end joints both have zero CommonWallNum and zero ShadeMemberNum.
								// If every module touches one of these, freeModule stays 0 and the
								// rest of the branch reads EWallModule[0].
								int freeModule = 0;
								int moduleCount = Floor_Rev[i].WallMember_Rev[j].TotalWallModule;
								int l = 1;
								while (l <= moduleCount)
								{
									if (Floor_Rev[i].WallMember_Rev[j].EJd[Floor_Rev[i].WallMember_Rev[j].EWallModule[l].StJdNum].CommonWallNum != 0 || Floor_Rev[i].WallMember_Rev[j].EJd[Floor_Rev[i].WallMember_Rev[j].EWallModule[l].EndJdNum].CommonWallNum != 0 || Floor_Rev[i].WallMember_Rev[j].EJd[Floor_Rev[i].WallMember_Rev[j].EWallModule[l].StJdNum].ShadeMemberNum != 0 || Floor_Rev[i].WallMember_Rev[j].EJd[Floor_Rev[i].WallMember_Rev[j].EWallModule[l].EndJdNum].ShadeMemberNum != 0)
									{
										l++;
										continue;
									}
									freeModule = l;
									// Setting l past TotalWallModule ends the while loop. This
									// keeps the first match instead of a later one.
									l = Floor_Rev[i].WallMember_Rev[j].TotalWallModule + 2;
								}
								int labelJd = 0;
								bool isSteep = false;
								// The label joint is the free module's start joint if that joint
								// has EdgeWallNum 1; otherwise it is the end joint.
								if (Floor_Rev[i].WallMember_Rev[j].EJd[Floor_Rev[i].WallMember_Rev[j].EWallModule[freeModule].StJdNum].EdgeWallNum == 1)
								{
									labelJd = Floor_Rev[i].WallMember_Rev[j].EWallModule[freeModule].StJdNum;
								}
								else
								{
									labelJd = Floor_Rev[i].WallMember_Rev[j].EWallModule[freeModule].EndJdNum;
								}
								// Works out the dimension side and the leader end for freeModule,
								// using the same rule as the type 2 branch.
								int dimSide = ((Floor_Rev[i].WallMember_Rev[j].EJd[labelJd].OldJdNum != Floor_Rev[i].Wall_Rev[Floor_Rev[i].WallMember_Rev[j].EWallModule[freeModule].OldWallNum].StJdNum) ? ((Floor_Rev[i].Wall_Rev[Floor_Rev[i].WallMember_Rev[j].EWallModule[freeModule].OldWallNum].DimLineIndex == 0) ? 1 : 0) : Floor_Rev[i].Wall_Rev[Floor_Rev[i].WallMember_Rev[j].EWallModule[freeModule].OldWallNum].DimLineIndex);
								int offsetSide = 0;
								offsetSide = ((dimSide == 0) ? 1 : 0);
								CMyPoint leaderEnd = MathCal.GetPtOutLine(Floor_Rev[i].WallMember_Rev[j].EWallModule[freeModule].GetLine(), Floor_Rev[i].WallMember_Rev[j].EJd[labelJd].GetPoint(), (double)Floor_Rev[i].WallMember_Rev[j].EWallModule[freeModule].Width / 2.0, offsetSide);
								double rotation = 0.0;
								double angle = MathCal.GetAng(Floor_Rev[i].WallMember_Rev[j].EWallModule[freeModule].GetLine());
								if (angle >= 0.0 && angle <= 45.0)
								{
									rotation = angle * Math.PI / 180.0;
								}
								else if (angle >= 135.0 && angle < 180.0)
								{
									rotation = (angle - 180.0) * Math.PI / 180.0;
								}
								else
								{
									rotation = (angle - 90.0) * Math.PI / 180.0;
									isSteep = true;
								}
								int sideOffset = 0;
								int alongOffset = 0;
								// Here the non-boo_Num3 base pair is 650/800, not the 250/570 used
								// for type 2. The boo_Num3 pair 260/475 matches type 2.
								if (wall_001001.boo_Num3)
								{
									if (!isSteep)
									{
										sideOffset = 260 * wall_001001.int_Num9 / 100;
										alongOffset = 475 * wall_001001.int_Num9 / 100;
									}
									else
									{
										sideOffset = 475 * wall_001001.int_Num9 / 100;
										alongOffset = 260 * wall_001001.int_Num9 / 100;
									}
								}
								else if (!isSteep)
								{
									sideOffset = 650 * wall_001001.int_Num9 / 100;
									alongOffset = 800 * wall_001001.int_Num9 / 100;
								}
								else
								{
									sideOffset = 800 * wall_001001.int_Num9 / 100;
									alongOffset = 650 * wall_001001.int_Num9 / 100;
								}
								// The tag point is found as in type 2, by offsetting, moving along
								// and dropping a foot, using freeModule instead of module 1.
								CMyLine offsetLine = MathCal.GetTheLine(Floor_Rev[i].WallMember_Rev[j].EWallModule[freeModule].GetLine(), Floor_Rev[i].WallMember_Rev[j].EJd[labelJd].GetPoint(), Floor_Rev[i].WallMember_Rev[j].EWallModule[freeModule].Width / 2 + sideOffset, offsetSide);
								CMyPoint alongPoint = MathCal.GetPtOutLine(Floor_Rev[i].WallMember_Rev[j].EWallModule[freeModule].GetLine(), alongOffset, Floor_Rev[i].WallMember_Rev[j].EWallModule[freeModule].StJdNum == labelJd);
								CMyLine footLine = new CMyLine(alongPoint, MathCal.Calfoot(offsetLine, alongPoint, 0.001));
								CMyPoint tagPoint = MathCal.GetLineCross(offsetLine, footLine, 0.01);
								FamilySymbol tagSymbol = Doc.GetElement(FamilySymId_MEMBERTAG) as FamilySymbol;
								FamilyInstance tagInstance = Doc.Create.NewFamilyInstance(tagPoint.ToXYZ(needNE: true), tagSymbol, Floor_Rev[i].view_Rev);
								LocationPoint tagLocation = tagInstance.Location as LocationPoint;
								Line axis = Line.CreateBound(tagPoint.ToXYZ(needNE: true), tagPoint.ToXYZ(needNE: true) + new XYZ(0.0, 0.0, 1.0));
								tagLocation.Rotate(axis, rotation);
								tagInstance.GetParameters(StringTable.StringLookup.SWmYZkA9lr(3678)).First().Set(rotation);
								tagInstance.GetParameters(StringTable.StringLookup.SWmYZkA9lr(3686)).First().Set(Floor_Rev[i].WallMember_Rev[j].MemberName);
								AnnotationSymbol tagAnnotation = tagInstance as AnnotationSymbol;
								tagAnnotation.addLeader();
								tagAnnotation.GetLeaders().First().End = leaderEnd.ToXYZ(needNE: true);
							}
						}
						// Codes 4 and 5 are labelled at the free end of module 1. This branch also
						// tracks the opposite end, farJd, and lets a column at the label joint
						// move both the leader and the tag.
						if (Floor_Rev[i].WallMember_Rev[j].WallMemberType.TypeCode == 4 || Floor_Rev[i].WallMember_Rev[j].WallMemberType.TypeCode == 5)
						{
							int labelJd = 0;
							int farJd = 0;
							bool isSteep = false;
							// The label joint and farJd are always the two opposite ends of module
							// 1. The free end becomes the label joint, as in type 2.
							if (Floor_Rev[i].WallMember_Rev[j].EJd[Floor_Rev[i].WallMember_Rev[j].EWallModule[1].StJdNum].CommonWallNum != 0 || Floor_Rev[i].WallMember_Rev[j].EJd[Floor_Rev[i].WallMember_Rev[j].EWallModule[1].StJdNum].ShadeMemberNum != 0)
							{
								labelJd = Floor_Rev[i].WallMember_Rev[j].EWallModule[1].EndJdNum;
								farJd = Floor_Rev[i].WallMember_Rev[j].EWallModule[1].StJdNum;
							}
							else
							{
								labelJd = Floor_Rev[i].WallMember_Rev[j].EWallModule[1].StJdNum;
								farJd = Floor_Rev[i].WallMember_Rev[j].EWallModule[1].EndJdNum;
							}
							int dimSide = ((Floor_Rev[i].WallMember_Rev[j].EJd[labelJd].OldJdNum != Floor_Rev[i].Wall_Rev[Floor_Rev[i].WallMember_Rev[j].EWallModule[1].OldWallNum].StJdNum) ? ((Floor_Rev[i].Wall_Rev[Floor_Rev[i].WallMember_Rev[j].EWallModule[1].OldWallNum].DimLineIndex == 0) ? 1 : 0) : Floor_Rev[i].Wall_Rev[Floor_Rev[i].WallMember_Rev[j].EWallModule[1].OldWallNum].DimLineIndex);
							int offsetSide = 0;
							offsetSide = ((dimSide == 0) ? 1 : 0);
							CMyPoint leaderEnd = MathCal.GetPtOutLine(Floor_Rev[i].WallMember_Rev[j].EWallModule[1].GetLine(), Floor_Rev[i].WallMember_Rev[j].EJd[labelJd].GetPoint(), (double)Floor_Rev[i].WallMember_Rev[j].EWallModule[1].Width / 2.0, offsetSide);
							double columnDepth = 0.0;
							// A nonzero ZuJd at the label joint selects a column. Its outline
							// corners may replace the leader end, and its extent along the wall
							// becomes columnDepth.
							if (Floor_Rev[i].WallMember_Rev[j].EJd[labelJd].ZuJd != 0)
							{
								Floor_Rev[i].WallMember_Rev[j].Column[Floor_Rev[i].WallMember_Rev[j].EJd[labelJd].ZuJd].GetOutline();
								CMyPoint columnPoint1 = Floor_Rev[i].WallMember_Rev[j].Column[Floor_Rev[i].WallMember_Rev[j].EJd[labelJd].ZuJd].Line1.GetPoint(ifUp: true);
								CMyPoint columnPoint2 = Floor_Rev[i].WallMember_Rev[j].Column[Floor_Rev[i].WallMember_Rev[j].EJd[labelJd].ZuJd].Line1.GetPoint(ifUp: false);
								CMyPoint columnPoint3 = Floor_Rev[i].WallMember_Rev[j].Column[Floor_Rev[i].WallMember_Rev[j].EJd[labelJd].ZuJd].Line3.GetPoint(ifUp: true);
								CMyPoint columnPoint4 = Floor_Rev[i].WallMember_Rev[j].Column[Floor_Rev[i].WallMember_Rev[j].EJd[labelJd].ZuJd].Line3.GetPoint(ifUp: false);
								List<CMyPoint> candidates = new List<CMyPoint>();
								// A corner becomes a candidate only if it lies more than 1 from
								// the current leader end and the segment from it to the leader end
								// does not cross module 1's line.
								if (MathCal.CalDist(columnPoint1, leaderEnd) > 1.0)
								{
									CMyLine testLine1 = new CMyLine(columnPoint1, leaderEnd);
									if (!MathCal.IfCross(Floor_Rev[i].WallMember_Rev[j].EWallModule[1].GetLine(), testLine1, ifShowErr: true))
									{
										candidates.Add(columnPoint1);
									}
								}
								if (MathCal.CalDist(columnPoint2, leaderEnd) > 1.0)
								{
									CMyLine testLine2 = new CMyLine(columnPoint2, leaderEnd);
									if (!MathCal.IfCross(Floor_Rev[i].WallMember_Rev[j].EWallModule[1].GetLine(), testLine2, ifShowErr: true))
									{
										candidates.Add(columnPoint2);
									}
								}
								if (MathCal.CalDist(columnPoint3, leaderEnd) > 1.0)
								{
									CMyLine testLine3 = new CMyLine(columnPoint3, leaderEnd);
									if (!MathCal.IfCross(Floor_Rev[i].WallMember_Rev[j].EWallModule[1].GetLine(), testLine3, ifShowErr: true))
									{
										candidates.Add(columnPoint3);
									}
								}
								if (MathCal.CalDist(columnPoint4, leaderEnd) > 1.0)
								{
									CMyLine testLine4 = new CMyLine(columnPoint4, leaderEnd);
									if (!MathCal.IfCross(Floor_Rev[i].WallMember_Rev[j].EWallModule[1].GetLine(), testLine4, ifShowErr: true))
									{
										candidates.Add(columnPoint4);
									}
								}
								// Only with exactly two candidates does the leader end move, to
								// the candidate farther from the far joint. Example: distances 900
								// and 1100 from farJd pick the 1100 one. With any other count the
								// face point is kept.
								if (candidates.Count == 2)
								{
									CMyPoint farPoint = Floor_Rev[i].WallMember_Rev[j].EJd[farJd].GetPoint();
									if (MathCal.CalDist(farPoint, candidates[0]) > MathCal.CalDist(farPoint, candidates[1]))
									{
										leaderEnd = candidates[0];
									}
									else
									{
										leaderEnd = candidates[1];
									}
								}
								// columnDepth is the distance from the label joint to the point
								// EleMath.GetCross returns for module 1's line, the column and the
								// far joint. It is added below, so the tag clears the column.
								columnDepth = MathCal.CalDist(EleMath.GetCross(Floor_Rev[i].WallMember_Rev[j].EWallModule[1].GetLine(), Floor_Rev[i].WallMember_Rev[j].Column[Floor_Rev[i].WallMember_Rev[j].EJd[labelJd].ZuJd], Floor_Rev[i].WallMember_Rev[j].EJd[farJd].GetPoint(), true), Floor_Rev[i].WallMember_Rev[j].EJd[labelJd].GetPoint());
							}
							double rotation = 0.0;
							double angle = MathCal.GetAng(Floor_Rev[i].WallMember_Rev[j].EWallModule[1].GetLine());
							if (angle >= 0.0 && angle <= 45.0)
							{
								rotation = angle * Math.PI / 180.0;
							}
							else if (angle >= 135.0 && angle < 180.0)
							{
								rotation = (angle - 180.0) * Math.PI / 180.0;
							}
							else
							{
								rotation = (angle - 90.0) * Math.PI / 180.0;
								isSteep = true;
							}
							// Base pairs are 355/525 with boo_Num3 and 250/570 without.
							// columnDepth is truncated and added to the along offset only.
							// Example: not steep, boo_Num3 false, int_Num9 100 and columnDepth
							// 120.7 give alongOffset 690.
							int sideOffset = 0;
							int alongOffset = 0;
							if (wall_001001.boo_Num3)
							{
								if (!isSteep)
								{
									sideOffset = 355 * wall_001001.int_Num9 / 100;
									alongOffset = 525 * wall_001001.int_Num9 / 100 + (int)columnDepth;
								}
								else
								{
									sideOffset = 525 * wall_001001.int_Num9 / 100;
									alongOffset = 355 * wall_001001.int_Num9 / 100 + (int)columnDepth;
								}
							}
							else if (!isSteep)
							{
								sideOffset = 250 * wall_001001.int_Num9 / 100;
								alongOffset = 570 * wall_001001.int_Num9 / 100 + (int)columnDepth;
							}
							else
							{
								sideOffset = 570 * wall_001001.int_Num9 / 100;
								alongOffset = 250 * wall_001001.int_Num9 / 100 + (int)columnDepth;
							}
							// The side distance is the leader end's distance from module 1's line,
							// truncated, plus sideOffset. With no column this is about half the
							// width, for example 92 for Width 185.
							CMyLine offsetLine = MathCal.GetTheLine(Floor_Rev[i].WallMember_Rev[j].EWallModule[1].GetLine(), Floor_Rev[i].WallMember_Rev[j].EJd[labelJd].GetPoint(), (int)MathCal.CalDist(Floor_Rev[i].WallMember_Rev[j].EWallModule[1].GetLine(), leaderEnd, 0.001) + sideOffset, offsetSide);
							CMyPoint alongPoint = MathCal.GetPtOutLine(Floor_Rev[i].WallMember_Rev[j].EWallModule[1].GetLine(), alongOffset, Floor_Rev[i].WallMember_Rev[j].EWallModule[1].StJdNum == labelJd);
							CMyLine footLine = new CMyLine(alongPoint, MathCal.Calfoot(offsetLine, alongPoint, 0.001));
							CMyPoint tagPoint = MathCal.GetLineCross(offsetLine, footLine, 0.01);
							FamilySymbol tagSymbol = Doc.GetElement(FamilySymId_MEMBERTAG) as FamilySymbol;
							FamilyInstance tagInstance = Doc.Create.NewFamilyInstance(tagPoint.ToXYZ(needNE: true), tagSymbol, Floor_Rev[i].view_Rev);
							LocationPoint tagLocation = tagInstance.Location as LocationPoint;
							Line axis = Line.CreateBound(tagPoint.ToXYZ(needNE: true), tagPoint.ToXYZ(needNE: true) + new XYZ(0.0, 0.0, 1.0));
							tagLocation.Rotate(axis, rotation);
							tagInstance.GetParameters(StringTable.StringLookup.SWmYZkA9lr(3678)).First().Set(rotation);
							tagInstance.GetParameters(StringTable.StringLookup.SWmYZkA9lr(3686)).First().Set(Floor_Rev[i].WallMember_Rev[j].MemberName);
							AnnotationSymbol tagAnnotation = tagInstance as AnnotationSymbol;
							tagAnnotation.addLeader();
							tagAnnotation.GetLeaders().First().End = leaderEnd.ToXYZ(needNE: true);
						}
						// Type 3 has a corner joint and several modules. Two modules meeting at
						// the corner are chosen, and the tag is placed in their angle the same way
						// as on the type 1/7 corner path.
						if (Floor_Rev[i].WallMember_Rev[j].WallMemberType.TypeCode == 3)
						{
							List<CMyPoint> endPoints = new List<CMyPoint>();
							CMyPoint cornerPoint = new CMyPoint();
							int cornerJd = 0;
							int edgeCount = Floor_Rev[i].WallMember_Rev[j].TotalEdgeJd;
							// The corner is the last edge joint whose EdgeWallNum is not 1.
							// cornerJd stays 0 if there is none.
							for (int k = 1; k <= edgeCount; k++)
							{
								if (Floor_Rev[i].WallMember_Rev[j].EJd[k].EdgeWallNum != 1)
								{
									cornerPoint = Floor_Rev[i].WallMember_Rev[j].EJd[k].GetPoint();
									cornerJd = k;
								}
							}
							int mainModule = 0;
							int otherModule = 0;
							int moduleCount = Floor_Rev[i].WallMember_Rev[j].TotalWallModule;
							// mainModule is the first module that is within 5 degrees of 90 from
							// exactly two other modules. Module indices start at 1, and if none
							// qualifies mainModule stays 0.
							for (int m = 1; m <= moduleCount; m++)
							{
								int perpendicularCount = 0;
								int innerCount = Floor_Rev[i].WallMember_Rev[j].TotalWallModule;
								for (int n = 1; n <= innerCount; n++)
								{
									if (n != m && MathCal.IsNumAlmostEqual(EleMath.GetAngle(Floor_Rev[i].WallMember_Rev[j].EWallModule[m], Floor_Rev[i].WallMember_Rev[j].EWallModule[n]), 90.0, 5.0))
									{
										perpendicularCount++;
									}
								}
								if (perpendicularCount == 2)
								{
									mainModule = m;
									// Pushing m past TotalWallModule ends the outer loop at the
									// first match.
									m = Floor_Rev[i].WallMember_Rev[j].TotalWallModule + 2;
								}
							}
							// A probe line is built 10 units from the main module's original wall,
							// through its start, on that wall's DimLineIndex side. otherModule is
							// then the last module other than mainModule whose line the probe does
							// not cross.
							CMyLine probeLine = MathCal.GetTheLine(Floor_Rev[i].Wall_Rev[Floor_Rev[i].WallMember_Rev[j].EWallModule[mainModule].OldWallNum].GetLine(), Floor_Rev[i].Wall_Rev[Floor_Rev[i].WallMember_Rev[j].EWallModule[mainModule].OldWallNum].GetPt(ifStart: true), 10, Floor_Rev[i].Wall_Rev[Floor_Rev[i].WallMember_Rev[j].EWallModule[mainModule].OldWallNum].DimLineIndex);
							int probeCount = Floor_Rev[i].WallMember_Rev[j].TotalWallModule;
							for (int k = 1; k <= probeCount; k++)
							{
								if (!MathCal.IfCross(probeLine, Floor_Rev[i].WallMember_Rev[j].EWallModule[k].GetLine(), ifShowErr: true) && k != mainModule)
								{
									otherModule = k;
								}
							}
							// From each of the two modules, the end away from the corner is kept.
							// The start point is used unless the start joint is the corner.
							// Example: a module running from joint 3 to joint 1 with corner 1
							// contributes its start point.
							if (Floor_Rev[i].WallMember_Rev[j].EWallModule[mainModule].StJdNum != cornerJd)
							{
								endPoints.Add(Floor_Rev[i].WallMember_Rev[j].EWallModule[mainModule].GetPt(ifStart: true));
							}
							else
							{
								endPoints.Add(Floor_Rev[i].WallMember_Rev[j].EWallModule[mainModule].GetPt(ifStart: false));
							}
							if (Floor_Rev[i].WallMember_Rev[j].EWallModule[otherModule].StJdNum != cornerJd)
							{
								endPoints.Add(Floor_Rev[i].WallMember_Rev[j].EWallModule[otherModule].GetPt(ifStart: true));
							}
							else
							{
								endPoints.Add(Floor_Rev[i].WallMember_Rev[j].EWallModule[otherModule].GetPt(ifStart: false));
							}
							// midPoint lies between the two far ends. The cross point nearer to it
							// is taken as the leader end, with sides chosen as on the type 1/7
							// corner path.
							CMyPoint midPoint = new CMyLine(endPoints[0], endPoints[1]).GetMidPt();
							int sideA = 0;
							int sideB = 0;
							// This is the same two-candidate corner test as on the type 1/7 path,
							// with mainModule in the first role and otherModule in the second.
							CMyLine lineA1 = MathCal.GetTheLine(Floor_Rev[i].WallMember_Rev[j].EWallModule[mainModule].GetLine(), cornerPoint, Floor_Rev[i].WallMember_Rev[j].EWallModule[mainModule].Width / 2, 0);
							CMyLine lineA2 = MathCal.GetTheLine(Floor_Rev[i].WallMember_Rev[j].EWallModule[otherModule].GetLine(), cornerPoint, Floor_Rev[i].WallMember_Rev[j].EWallModule[otherModule].Width / 2, 1);
							CMyPoint crossA = MathCal.GetLineCross(lineA1, lineA2, 0.01);
							CMyLine lineB1 = MathCal.GetTheLine(Floor_Rev[i].WallMember_Rev[j].EWallModule[mainModule].GetLine(), cornerPoint, Floor_Rev[i].WallMember_Rev[j].EWallModule[mainModule].Width / 2, 1);
							CMyLine lineB2 = MathCal.GetTheLine(Floor_Rev[i].WallMember_Rev[j].EWallModule[otherModule].GetLine(), cornerPoint, Floor_Rev[i].WallMember_Rev[j].EWallModule[otherModule].Width / 2, 0);
							CMyPoint crossB = MathCal.GetLineCross(lineB1, lineB2, 0.01);
							CMyPoint leaderEnd = new CMyPoint();
							if (MathCal.CalDist(midPoint, crossA) > MathCal.CalDist(midPoint, crossB))
							{
								leaderEnd = crossB;
								sideA = 1;
								sideB = 0;
							}
							else
							{
								leaderEnd = crossA;
								sideA = 0;
								sideB = 1;
							}
							int offsetA = 0;
							int offsetB = 0;
							double rotation = 0.0;
							// Rotation follows the main module's line. The offsets are the 346/525
							// and 650/800 pairs, swapped for steep walls.
							double angle = MathCal.GetAng(Floor_Rev[i].WallMember_Rev[j].EWallModule[mainModule].GetLine());
							if (wall_001001.boo_Num3)
							{
								if (angle >= 0.0 && angle <= 45.0)
								{
									rotation = angle * Math.PI / 180.0;
									offsetA = 346 * wall_001001.int_Num9 / 100;
									offsetB = 525 * wall_001001.int_Num9 / 100;
								}
								else if (angle >= 135.0 && angle < 180.0)
								{
									rotation = (angle - 180.0) * Math.PI / 180.0;
									offsetA = 346 * wall_001001.int_Num9 / 100;
									offsetB = 525 * wall_001001.int_Num9 / 100;
								}
								else
								{
									rotation = (angle - 90.0) * Math.PI / 180.0;
									offsetA = 525 * wall_001001.int_Num9 / 100;
									offsetB = 346 * wall_001001.int_Num9 / 100;
								}
							}
							else if (angle >= 0.0 && angle <= 45.0)
							{
								rotation = angle * Math.PI / 180.0;
								offsetA = 650 * wall_001001.int_Num9 / 100;
								offsetB = 800 * wall_001001.int_Num9 / 100;
							}
							else if (angle >= 135.0 && angle < 180.0)
							{
								rotation = (angle - 180.0) * Math.PI / 180.0;
								offsetA = 650 * wall_001001.int_Num9 / 100;
								offsetB = 800 * wall_001001.int_Num9 / 100;
							}
							else
							{
								rotation = (angle - 90.0) * Math.PI / 180.0;
								offsetA = 800 * wall_001001.int_Num9 / 100;
								offsetB = 650 * wall_001001.int_Num9 / 100;
							}
							// Half-width plus offset lines through the corner on the kept sides
							// cross at the tag point.
							CMyLine tagLine1 = MathCal.GetTheLine(Floor_Rev[i].WallMember_Rev[j].EWallModule[mainModule].GetLine(), cornerPoint, Floor_Rev[i].WallMember_Rev[j].EWallModule[mainModule].Width / 2 + offsetA, sideA);
							CMyLine tagLine2 = MathCal.GetTheLine(Floor_Rev[i].WallMember_Rev[j].EWallModule[otherModule].GetLine(), cornerPoint, Floor_Rev[i].WallMember_Rev[j].EWallModule[otherModule].Width / 2 + offsetB, sideB);
							CMyPoint tagPoint = MathCal.GetLineCross(tagLine1, tagLine2, 0.01);
							FamilySymbol tagSymbol = Doc.GetElement(FamilySymId_MEMBERTAG) as FamilySymbol;
							FamilyInstance tagInstance = Doc.Create.NewFamilyInstance(tagPoint.ToXYZ(needNE: true), tagSymbol, Floor_Rev[i].view_Rev);
							LocationPoint tagLocation = tagInstance.Location as LocationPoint;
							Line axis = Line.CreateBound(tagPoint.ToXYZ(needNE: true), tagPoint.ToXYZ(needNE: true) + new XYZ(0.0, 0.0, 1.0));
							tagLocation.Rotate(axis, rotation);
							tagInstance.GetParameters(StringTable.StringLookup.SWmYZkA9lr(3678)).First().Set(rotation);
							tagInstance.GetParameters(StringTable.StringLookup.SWmYZkA9lr(3686)).First().Set(Floor_Rev[i].WallMember_Rev[j].MemberName);
							AnnotationSymbol tagAnnotation = tagInstance as AnnotationSymbol;
							tagAnnotation.addLeader();
							tagAnnotation.GetLeaders().First().End = leaderEnd.ToXYZ(needNE: true);
						}
						// Type 6 repeats the type 3 choice of corner, modules and far ends, and
						// adds the column at the corner joint as a leader-end candidate.
						if (Floor_Rev[i].WallMember_Rev[j].WallMemberType.TypeCode == 6)
						{
							List<CMyPoint> endPoints = new List<CMyPoint>();
							CMyPoint cornerPoint = new CMyPoint();
							int cornerJd = 0;
							int edgeCount = Floor_Rev[i].WallMember_Rev[j].TotalEdgeJd;
							for (int k = 1; k <= edgeCount; k++)
							{
								if (Floor_Rev[i].WallMember_Rev[j].EJd[k].EdgeWallNum != 1)
								{
									cornerPoint = Floor_Rev[i].WallMember_Rev[j].EJd[k].GetPoint();
									cornerJd = k;
								}
							}
							int mainModule = 0;
							int otherModule = 0;
							int moduleCount = Floor_Rev[i].WallMember_Rev[j].TotalWallModule;
							for (int m = 1; m <= moduleCount; m++)
							{
								int perpendicularCount = 0;
								int innerCount = Floor_Rev[i].WallMember_Rev[j].TotalWallModule;
								for (int n = 1; n <= innerCount; n++)
								{
									if (n != m && MathCal.IsNumAlmostEqual(EleMath.GetAngle(Floor_Rev[i].WallMember_Rev[j].EWallModule[m], Floor_Rev[i].WallMember_Rev[j].EWallModule[n]), 90.0, 5.0))
									{
										perpendicularCount++;
									}
								}
								if (perpendicularCount == 2)
								{
									mainModule = m;
									m = Floor_Rev[i].WallMember_Rev[j].TotalWallModule + 2;
								}
							}
							CMyLine probeLine = MathCal.GetTheLine(Floor_Rev[i].Wall_Rev[Floor_Rev[i].WallMember_Rev[j].EWallModule[mainModule].OldWallNum].GetLine(), Floor_Rev[i].Wall_Rev[Floor_Rev[i].WallMember_Rev[j].EWallModule[mainModule].OldWallNum].GetPt(ifStart: true), 10, Floor_Rev[i].Wall_Rev[Floor_Rev[i].WallMember_Rev[j].EWallModule[mainModule].OldWallNum].DimLineIndex);
							int probeCount = Floor_Rev[i].WallMember_Rev[j].TotalWallModule;
							for (int k = 1; k <= probeCount; k++)
							{
								if (!MathCal.IfCross(probeLine, Floor_Rev[i].WallMember_Rev[j].EWallModule[k].GetLine(), ifShowErr: true) && k != mainModule)
								{
									otherModule = k;
								}
							}
							if (Floor_Rev[i].WallMember_Rev[j].EWallModule[mainModule].StJdNum != cornerJd)
							{
								endPoints.Add(Floor_Rev[i].WallMember_Rev[j].EWallModule[mainModule].GetPt(ifStart: true));
							}
							else
							{
								endPoints.Add(Floor_Rev[i].WallMember_Rev[j].EWallModule[mainModule].GetPt(ifStart: false));
							}
							if (Floor_Rev[i].WallMember_Rev[j].EWallModule[otherModule].StJdNum != cornerJd)
							{
								endPoints.Add(Floor_Rev[i].WallMember_Rev[j].EWallModule[otherModule].GetPt(ifStart: true));
							}
							else
							{
								endPoints.Add(Floor_Rev[i].WallMember_Rev[j].EWallModule[otherModule].GetPt(ifStart: false));
							}
							CMyPoint midPoint = new CMyLine(endPoints[0], endPoints[1]).GetMidPt();
							int sideA = 0;
							int sideB = 0;
							CMyLine lineA1 = MathCal.GetTheLine(Floor_Rev[i].WallMember_Rev[j].EWallModule[mainModule].GetLine(), cornerPoint, Floor_Rev[i].WallMember_Rev[j].EWallModule[mainModule].Width / 2, 0);
							CMyLine lineA2 = MathCal.GetTheLine(Floor_Rev[i].WallMember_Rev[j].EWallModule[otherModule].GetLine(), cornerPoint, Floor_Rev[i].WallMember_Rev[j].EWallModule[otherModule].Width / 2, 1);
							CMyPoint crossA = MathCal.GetLineCross(lineA1, lineA2, 0.01);
							CMyLine lineB1 = MathCal.GetTheLine(Floor_Rev[i].WallMember_Rev[j].EWallModule[mainModule].GetLine(), cornerPoint, Floor_Rev[i].WallMember_Rev[j].EWallModule[mainModule].Width / 2, 1);
							CMyLine lineB2 = MathCal.GetTheLine(Floor_Rev[i].WallMember_Rev[j].EWallModule[otherModule].GetLine(), cornerPoint, Floor_Rev[i].WallMember_Rev[j].EWallModule[otherModule].Width / 2, 0);
							CMyPoint crossB = MathCal.GetLineCross(lineB1, lineB2, 0.01);
							// Here the comparison of the two cross points only fixes sideA and
							// sideB. The leader end is decided after the column corners are
							// compared.
							if (MathCal.CalDist(midPoint, crossA) > MathCal.CalDist(midPoint, crossB))
							{
								sideA = 1;
								sideB = 0;
							}
							else
							{
								sideA = 0;
								sideB = 1;
							}
							// The column at the corner's ZuJd must produce its outline before its
							// Line1 and Line3 end points are read. The code has no guard for a
							// zero ZuJd here.
							Floor_Rev[i].WallMember_Rev[j].Column[Floor_Rev[i].WallMember_Rev[j].EJd[cornerJd].ZuJd].GetOutline();
							CMyPoint columnPoint1 = Floor_Rev[i].WallMember_Rev[j].Column[Floor_Rev[i].WallMember_Rev[j].EJd[cornerJd].ZuJd].Line1.GetPoint(ifUp: true);
							CMyPoint columnPoint2 = Floor_Rev[i].WallMember_Rev[j].Column[Floor_Rev[i].WallMember_Rev[j].EJd[cornerJd].ZuJd].Line1.GetPoint(ifUp: false);
							CMyPoint columnPoint3 = Floor_Rev[i].WallMember_Rev[j].Column[Floor_Rev[i].WallMember_Rev[j].EJd[cornerJd].ZuJd].Line3.GetPoint(ifUp: true);
							CMyPoint columnPoint4 = Floor_Rev[i].WallMember_Rev[j].Column[Floor_Rev[i].WallMember_Rev[j].EJd[cornerJd].ZuJd].Line3.GetPoint(ifUp: false);
							// The leader end starts at crossA and moves to whichever of crossB and
							// the four column corners is strictly nearest to midPoint.
							CMyPoint leaderEnd = crossA;
							double minDist = MathCal.CalDist(midPoint, crossA);
							if (MathCal.CalDist(midPoint, crossB) < minDist)
							{
								leaderEnd = crossB;
								minDist = MathCal.CalDist(midPoint, crossB);
							}
							if (MathCal.CalDist(midPoint, columnPoint1) < minDist)
							{
								leaderEnd = columnPoint1;
								minDist = MathCal.CalDist(midPoint, columnPoint1);
							}
							if (MathCal.CalDist(midPoint, columnPoint2) < minDist)
							{
								leaderEnd = columnPoint2;
								minDist = MathCal.CalDist(midPoint, columnPoint2);
							}
							if (MathCal.CalDist(midPoint, columnPoint3) < minDist)
							{
								leaderEnd = columnPoint3;
								minDist = MathCal.CalDist(midPoint, columnPoint3);
							}
							if (MathCal.CalDist(midPoint, columnPoint4) < minDist)
							{
								leaderEnd = columnPoint4;
								minDist = MathCal.CalDist(midPoint, columnPoint4);
							}
							int offsetA = 0;
							int offsetB = 0;
							double rotation = 0.0;
							// Rotation follows the main module. Offsets use the same pairs as type
							// 3.
							double angle = MathCal.GetAng(Floor_Rev[i].WallMember_Rev[j].EWallModule[mainModule].GetLine());
							if (wall_001001.boo_Num3)
							{
								if (angle >= 0.0 && angle <= 45.0)
								{
									rotation = angle * Math.PI / 180.0;
									offsetA = 346 * wall_001001.int_Num9 / 100;
									offsetB = 525 * wall_001001.int_Num9 / 100;
								}
								else if (angle >= 135.0 && angle < 180.0)
								{
									rotation = (angle - 180.0) * Math.PI / 180.0;
									offsetA = 346 * wall_001001.int_Num9 / 100;
									offsetB = 525 * wall_001001.int_Num9 / 100;
								}
								else
								{
									rotation = (angle - 90.0) * Math.PI / 180.0;
									offsetA = 525 * wall_001001.int_Num9 / 100;
									offsetB = 346 * wall_001001.int_Num9 / 100;
								}
							}
							else if (angle >= 0.0 && angle <= 45.0)
							{
								rotation = angle * Math.PI / 180.0;
								offsetA = 650 * wall_001001.int_Num9 / 100;
								offsetB = 800 * wall_001001.int_Num9 / 100;
							}
							else if (angle >= 135.0 && angle < 180.0)
							{
								rotation = (angle - 180.0) * Math.PI / 180.0;
								offsetA = 650 * wall_001001.int_Num9 / 100;
								offsetB = 800 * wall_001001.int_Num9 / 100;
							}
							else
							{
								rotation = (angle - 90.0) * Math.PI / 180.0;
								offsetA = 800 * wall_001001.int_Num9 / 100;
								offsetB = 650 * wall_001001.int_Num9 / 100;
							}
							// As with type 7, each tag line is set out by the leader end's
							// truncated distance from the module line plus the offset, so a column
							// corner is cleared.
							CMyLine tagLine1 = MathCal.GetTheLine(Floor_Rev[i].WallMember_Rev[j].EWallModule[mainModule].GetLine(), cornerPoint, (int)MathCal.CalDist(Floor_Rev[i].WallMember_Rev[j].EWallModule[mainModule].GetLine(), leaderEnd, 0.001) + offsetA, sideA);
							CMyLine tagLine2 = MathCal.GetTheLine(Floor_Rev[i].WallMember_Rev[j].EWallModule[otherModule].GetLine(), cornerPoint, (int)MathCal.CalDist(Floor_Rev[i].WallMember_Rev[j].EWallModule[otherModule].GetLine(), leaderEnd, 0.001) + offsetB, sideB);
							CMyPoint tagPoint = MathCal.GetLineCross(tagLine1, tagLine2, 0.01);
							FamilySymbol tagSymbol = Doc.GetElement(FamilySymId_MEMBERTAG) as FamilySymbol;
							FamilyInstance tagInstance = Doc.Create.NewFamilyInstance(tagPoint.ToXYZ(needNE: true), tagSymbol, Floor_Rev[i].view_Rev);
							LocationPoint tagLocation = tagInstance.Location as LocationPoint;
							Line axis = Line.CreateBound(tagPoint.ToXYZ(needNE: true), tagPoint.ToXYZ(needNE: true) + new XYZ(0.0, 0.0, 1.0));
							tagLocation.Rotate(axis, rotation);
							tagInstance.GetParameters(StringTable.StringLookup.SWmYZkA9lr(3678)).First().Set(rotation);
							tagInstance.GetParameters(StringTable.StringLookup.SWmYZkA9lr(3686)).First().Set(Floor_Rev[i].WallMember_Rev[j].MemberName);
							AnnotationSymbol tagAnnotation = tagInstance as AnnotationSymbol;
							tagAnnotation.addLeader();
							tagAnnotation.GetLeaders().First().End = leaderEnd.ToXYZ(needNE: true);
						}
						// Type 8 is labelled at the crossing of two different original walls,
						// using Wall_Rev lines and their B values instead of module geometry.
						if (Floor_Rev[i].WallMember_Rev[j].WallMemberType.TypeCode == 8)
						{
							int firstWall = 0;
							int secondWall = 0;
							int moduleCount = Floor_Rev[i].WallMember_Rev[j].TotalWallModule;
							// firstWall is the first nonzero OldWallNum among the modules, and
							// secondWall the first later one that differs from it. If all modules
							// share one wall, secondWall stays 0.
							for (int k = 1; k <= moduleCount; k++)
							{
								if (firstWall == 0)
								{
									firstWall = Floor_Rev[i].WallMember_Rev[j].EWallModule[k].OldWallNum;
								}
								else if (secondWall == 0 && Floor_Rev[i].WallMember_Rev[j].EWallModule[k].OldWallNum != firstWall)
								{
									secondWall = Floor_Rev[i].WallMember_Rev[j].EWallModule[k].OldWallNum;
								}
							}
							int sideA = 0;
							int sideB = 0;
							// Each side is the opposite of its wall's DimLineIndex: 0 gives 1, and
							// any other value gives 0.
							sideA = ((Floor_Rev[i].Wall_Rev[firstWall].DimLineIndex == 0) ? 1 : 0);
							sideB = ((Floor_Rev[i].Wall_Rev[secondWall].DimLineIndex == 0) ? 1 : 0);
							// Each edge line runs through its wall's start point at half of B,
							// truncated: B 185 gives 92. The leader end is where the two edge
							// lines cross.
							CMyLine edgeLine1 = MathCal.GetTheLine(Floor_Rev[i].Wall_Rev[firstWall].GetLine(), Floor_Rev[i].Wall_Rev[firstWall].GetPt(ifStart: true), (int)(Floor_Rev[i].Wall_Rev[firstWall].B / 2.0), sideA);
							CMyLine edgeLine2 = MathCal.GetTheLine(Floor_Rev[i].Wall_Rev[secondWall].GetLine(), Floor_Rev[i].Wall_Rev[secondWall].GetPt(ifStart: true), (int)(Floor_Rev[i].Wall_Rev[secondWall].B / 2.0), sideB);
							CMyPoint leaderEnd = MathCal.GetLineCross(edgeLine1, edgeLine2, 0.01);
							int offsetA = 0;
							int offsetB = 0;
							double rotation = 0.0;
							// Rotation follows the first wall's angle. The offset pairs are the
							// same as on the corner paths.
							double angle = MathCal.GetAng(Floor_Rev[i].Wall_Rev[firstWall].GetLine());
							if (wall_001001.boo_Num3)
							{
								if (angle >= 0.0 && angle <= 45.0)
								{
									rotation = angle * Math.PI / 180.0;
									offsetA = 346 * wall_001001.int_Num9 / 100;
									offsetB = 525 * wall_001001.int_Num9 / 100;
								}
								else if (angle >= 135.0 && angle < 180.0)
								{
									rotation = (angle - 180.0) * Math.PI / 180.0;
									offsetA = 346 * wall_001001.int_Num9 / 100;
									offsetB = 525 * wall_001001.int_Num9 / 100;
								}
								else
								{
									rotation = (angle - 90.0) * Math.PI / 180.0;
									offsetA = 525 * wall_001001.int_Num9 / 100;
									offsetB = 346 * wall_001001.int_Num9 / 100;
								}
							}
							else if (angle >= 0.0 && angle <= 45.0)
							{
								rotation = angle * Math.PI / 180.0;
								offsetA = 650 * wall_001001.int_Num9 / 100;
								offsetB = 800 * wall_001001.int_Num9 / 100;
							}
							else if (angle >= 135.0 && angle < 180.0)
							{
								rotation = (angle - 180.0) * Math.PI / 180.0;
								offsetA = 650 * wall_001001.int_Num9 / 100;
								offsetB = 800 * wall_001001.int_Num9 / 100;
							}
							else
							{
								rotation = (angle - 90.0) * Math.PI / 180.0;
								offsetA = 800 * wall_001001.int_Num9 / 100;
								offsetB = 650 * wall_001001.int_Num9 / 100;
							}
							// The tag lines reuse the edge-line sides with B/2 plus offset, so the
							// tag falls beyond the leader end on the same faces.
							CMyLine tagLine1 = MathCal.GetTheLine(Floor_Rev[i].Wall_Rev[firstWall].GetLine(), Floor_Rev[i].Wall_Rev[firstWall].GetPt(ifStart: true), (int)(Floor_Rev[i].Wall_Rev[firstWall].B / 2.0) + offsetA, sideA);
							CMyLine tagLine2 = MathCal.GetTheLine(Floor_Rev[i].Wall_Rev[secondWall].GetLine(), Floor_Rev[i].Wall_Rev[secondWall].GetPt(ifStart: true), (int)(Floor_Rev[i].Wall_Rev[secondWall].B / 2.0) + offsetB, sideB);
							CMyPoint tagPoint = MathCal.GetLineCross(tagLine1, tagLine2, 0.01);
							FamilySymbol tagSymbol = Doc.GetElement(FamilySymId_MEMBERTAG) as FamilySymbol;
							FamilyInstance tagInstance = Doc.Create.NewFamilyInstance(tagPoint.ToXYZ(needNE: true), tagSymbol, Floor_Rev[i].view_Rev);
							LocationPoint tagLocation = tagInstance.Location as LocationPoint;
							Line axis = Line.CreateBound(tagPoint.ToXYZ(needNE: true), tagPoint.ToXYZ(needNE: true) + new XYZ(0.0, 0.0, 1.0));
							tagLocation.Rotate(axis, rotation);
							tagInstance.GetParameters(StringTable.StringLookup.SWmYZkA9lr(3678)).First().Set(rotation);
							tagInstance.GetParameters(StringTable.StringLookup.SWmYZkA9lr(3686)).First().Set(Floor_Rev[i].WallMember_Rev[j].MemberName);
							AnnotationSymbol tagAnnotation = tagInstance as AnnotationSymbol;
							tagAnnotation.addLeader();
							tagAnnotation.GetLeaders().First().End = leaderEnd.ToXYZ(needNE: true);
						}
						// Type 9 uses the joint that has exactly two edge walls as the corner. The
						// two modules listed at that joint take part.
						if (Floor_Rev[i].WallMember_Rev[j].WallMemberType.TypeCode == 9)
						{
							List<CMyPoint> endPoints = new List<CMyPoint>();
							CMyPoint cornerPoint = new CMyPoint();
							int cornerJd = 0;
							// This finds the first joint with EdgeWallNum 2. Setting k past
							// TotalEdgeJd stops the search; with no match cornerJd stays 0.
							for (int k = 1; k <= Floor_Rev[i].WallMember_Rev[j].TotalEdgeJd; k++)
							{
								if (Floor_Rev[i].WallMember_Rev[j].EJd[k].EdgeWallNum == 2)
								{
									cornerPoint = Floor_Rev[i].WallMember_Rev[j].EJd[k].GetPoint();
									cornerJd = k;
									k = Floor_Rev[i].WallMember_Rev[j].TotalEdgeJd + 2;
								}
							}
							// The corner joint's EdgeWall entries 0 and 1 hold the module indices
							// of the two modules that meet there.
							int firstModule = Floor_Rev[i].WallMember_Rev[j].EJd[cornerJd].EdgeWall[0];
							int secondModule = Floor_Rev[i].WallMember_Rev[j].EJd[cornerJd].EdgeWall[1];
							if (Floor_Rev[i].WallMember_Rev[j].EWallModule[firstModule].StJdNum != cornerJd)
							{
								endPoints.Add(Floor_Rev[i].WallMember_Rev[j].EWallModule[firstModule].GetPt(ifStart: true));
							}
							else
							{
								endPoints.Add(Floor_Rev[i].WallMember_Rev[j].EWallModule[firstModule].GetPt(ifStart: false));
							}
							if (Floor_Rev[i].WallMember_Rev[j].EWallModule[secondModule].StJdNum != cornerJd)
							{
								endPoints.Add(Floor_Rev[i].WallMember_Rev[j].EWallModule[secondModule].GetPt(ifStart: true));
							}
							else
							{
								endPoints.Add(Floor_Rev[i].WallMember_Rev[j].EWallModule[secondModule].GetPt(ifStart: false));
							}
							// The far ends of the two modules give midPoint. The nearer of the two
							// cross points becomes the leader end, and its side pair is kept.
							CMyPoint midPoint = new CMyLine(endPoints[0], endPoints[1]).GetMidPt();
							int sideA = 0;
							int sideB = 0;
							CMyLine lineA1 = MathCal.GetTheLine(Floor_Rev[i].WallMember_Rev[j].EWallModule[firstModule].GetLine(), cornerPoint, Floor_Rev[i].WallMember_Rev[j].EWallModule[firstModule].Width / 2, 0);
							CMyLine lineA2 = MathCal.GetTheLine(Floor_Rev[i].WallMember_Rev[j].EWallModule[secondModule].GetLine(), cornerPoint, Floor_Rev[i].WallMember_Rev[j].EWallModule[secondModule].Width / 2, 1);
							CMyPoint crossA = MathCal.GetLineCross(lineA1, lineA2, 0.01);
							CMyLine lineB1 = MathCal.GetTheLine(Floor_Rev[i].WallMember_Rev[j].EWallModule[firstModule].GetLine(), cornerPoint, Floor_Rev[i].WallMember_Rev[j].EWallModule[firstModule].Width / 2, 1);
							CMyLine lineB2 = MathCal.GetTheLine(Floor_Rev[i].WallMember_Rev[j].EWallModule[secondModule].GetLine(), cornerPoint, Floor_Rev[i].WallMember_Rev[j].EWallModule[secondModule].Width / 2, 0);
							CMyPoint crossB = MathCal.GetLineCross(lineB1, lineB2, 0.01);
							CMyPoint leaderEnd = new CMyPoint();
							if (MathCal.CalDist(midPoint, crossA) > MathCal.CalDist(midPoint, crossB))
							{
								leaderEnd = crossB;
								sideA = 1;
								sideB = 0;
							}
							else
							{
								leaderEnd = crossA;
								sideA = 0;
								sideB = 1;
							}
							int offsetA = 0;
							int offsetB = 0;
							double rotation = 0.0;
							// Rotation follows the first module. Offsets use the 346/525 and
							// 650/800 pairs, swapped for steep walls.
							double angle = MathCal.GetAng(Floor_Rev[i].WallMember_Rev[j].EWallModule[firstModule].GetLine());
							if (wall_001001.boo_Num3)
							{
								if (angle >= 0.0 && angle <= 45.0)
								{
									rotation = angle * Math.PI / 180.0;
									offsetA = 346 * wall_001001.int_Num9 / 100;
									offsetB = 525 * wall_001001.int_Num9 / 100;
								}
								else if (angle >= 135.0 && angle < 180.0)
								{
									rotation = (angle - 180.0) * Math.PI / 180.0;
									offsetA = 346 * wall_001001.int_Num9 / 100;
									offsetB = 525 * wall_001001.int_Num9 / 100;
								}
								else
								{
									rotation = (angle - 90.0) * Math.PI / 180.0;
									offsetA = 525 * wall_001001.int_Num9 / 100;
									offsetB = 346 * wall_001001.int_Num9 / 100;
								}
							}
							else if (angle >= 0.0 && angle <= 45.0)
							{
								rotation = angle * Math.PI / 180.0;
								offsetA = 650 * wall_001001.int_Num9 / 100;
								offsetB = 800 * wall_001001.int_Num9 / 100;
							}
							else if (angle >= 135.0 && angle < 180.0)
							{
								rotation = (angle - 180.0) * Math.PI / 180.0;
								offsetA = 650 * wall_001001.int_Num9 / 100;
								offsetB = 800 * wall_001001.int_Num9 / 100;
							}
							else
							{
								rotation = (angle - 90.0) * Math.PI / 180.0;
								offsetA = 800 * wall_001001.int_Num9 / 100;
								offsetB = 650 * wall_001001.int_Num9 / 100;
							}
							// Half-width plus offset lines from both modules cross at the tag
							// point, on the faces of the chosen leader end.
							CMyLine tagLine1 = MathCal.GetTheLine(Floor_Rev[i].WallMember_Rev[j].EWallModule[firstModule].GetLine(), cornerPoint, Floor_Rev[i].WallMember_Rev[j].EWallModule[firstModule].Width / 2 + offsetA, sideA);
							CMyLine tagLine2 = MathCal.GetTheLine(Floor_Rev[i].WallMember_Rev[j].EWallModule[secondModule].GetLine(), cornerPoint, Floor_Rev[i].WallMember_Rev[j].EWallModule[secondModule].Width / 2 + offsetB, sideB);
							CMyPoint tagPoint = MathCal.GetLineCross(tagLine1, tagLine2, 0.01);
							FamilySymbol tagSymbol = Doc.GetElement(FamilySymId_MEMBERTAG) as FamilySymbol;
							FamilyInstance tagInstance = Doc.Create.NewFamilyInstance(tagPoint.ToXYZ(needNE: true), tagSymbol, Floor_Rev[i].view_Rev);
							LocationPoint tagLocation = tagInstance.Location as LocationPoint;
							Line axis = Line.CreateBound(tagPoint.ToXYZ(needNE: true), tagPoint.ToXYZ(needNE: true) + new XYZ(0.0, 0.0, 1.0));
							tagLocation.Rotate(axis, rotation);
							tagInstance.GetParameters(StringTable.StringLookup.SWmYZkA9lr(3678)).First().Set(rotation);
							tagInstance.GetParameters(StringTable.StringLookup.SWmYZkA9lr(3686)).First().Set(Floor_Rev[i].WallMember_Rev[j].MemberName);
							AnnotationSymbol tagAnnotation = tagInstance as AnnotationSymbol;
							tagAnnotation.addLeader();
							tagAnnotation.GetLeaders().First().End = leaderEnd.ToXYZ(needNE: true);
						}
						// Codes 10 and 11 are labelled at a joint where three edge walls meet. Two
						// distinct original walls found there are handled as in type 8.
						if (Floor_Rev[i].WallMember_Rev[j].WallMemberType.TypeCode == 10 || Floor_Rev[i].WallMember_Rev[j].WallMemberType.TypeCode == 11)
						{
							int junctionJd = 0;
							// The first joint with EdgeWallNum 3 is taken. With no match
							// junctionJd stays 0.
							for (int k = 1; k <= Floor_Rev[i].WallMember_Rev[j].TotalEdgeJd; k++)
							{
								if (Floor_Rev[i].WallMember_Rev[j].EJd[k].EdgeWallNum == 3)
								{
									junctionJd = k;
									k = Floor_Rev[i].WallMember_Rev[j].TotalEdgeJd + 2;
								}
							}
							int firstWall = 0;
							int secondWall = 0;
							// This walks the junction's EdgeWall entries from index 0 and maps
							// each module to its OldWallNum. It keeps the first value, then the
							// first different value.
							for (int k = 0; k < Floor_Rev[i].WallMember_Rev[j].EJd[junctionJd].EdgeWallNum; k++)
							{
								if (firstWall == 0)
								{
									firstWall = Floor_Rev[i].WallMember_Rev[j].EWallModule[Floor_Rev[i].WallMember_Rev[j].EJd[junctionJd].EdgeWall[k]].OldWallNum;
								}
								else if (secondWall == 0 && Floor_Rev[i].WallMember_Rev[j].EWallModule[Floor_Rev[i].WallMember_Rev[j].EJd[junctionJd].EdgeWall[k]].OldWallNum != firstWall)
								{
									secondWall = Floor_Rev[i].WallMember_Rev[j].EWallModule[Floor_Rev[i].WallMember_Rev[j].EJd[junctionJd].EdgeWall[k]].OldWallNum;
								}
							}
							int sideA = 0;
							int sideB = 0;
							// Sides, edge lines and leader end are built exactly as for type 8,
							// from the two walls found at the junction.
							sideA = ((Floor_Rev[i].Wall_Rev[firstWall].DimLineIndex == 0) ? 1 : 0);
							sideB = ((Floor_Rev[i].Wall_Rev[secondWall].DimLineIndex == 0) ? 1 : 0);
							CMyLine edgeLine1 = MathCal.GetTheLine(Floor_Rev[i].Wall_Rev[firstWall].GetLine(), Floor_Rev[i].Wall_Rev[firstWall].GetPt(ifStart: true), (int)(Floor_Rev[i].Wall_Rev[firstWall].B / 2.0), sideA);
							CMyLine edgeLine2 = MathCal.GetTheLine(Floor_Rev[i].Wall_Rev[secondWall].GetLine(), Floor_Rev[i].Wall_Rev[secondWall].GetPt(ifStart: true), (int)(Floor_Rev[i].Wall_Rev[secondWall].B / 2.0), sideB);
							CMyPoint leaderEnd = MathCal.GetLineCross(edgeLine1, edgeLine2, 0.01);
							int offsetA = 0;
							int offsetB = 0;
							double rotation = 0.0;
							double angle = MathCal.GetAng(Floor_Rev[i].Wall_Rev[firstWall].GetLine());
							if (wall_001001.boo_Num3)
							{
								if (angle >= 0.0 && angle <= 45.0)
								{
									rotation = angle * Math.PI / 180.0;
									offsetA = 346 * wall_001001.int_Num9 / 100;
									offsetB = 525 * wall_001001.int_Num9 / 100;
								}
								else if (angle >= 135.0 && angle < 180.0)
								{
									rotation = (angle - 180.0) * Math.PI / 180.0;
									offsetA = 346 * wall_001001.int_Num9 / 100;
									offsetB = 525 * wall_001001.int_Num9 / 100;
								}
								else
								{
									rotation = (angle - 90.0) * Math.PI / 180.0;
									offsetA = 525 * wall_001001.int_Num9 / 100;
									offsetB = 346 * wall_001001.int_Num9 / 100;
								}
							}
							else if (angle >= 0.0 && angle <= 45.0)
							{
								rotation = angle * Math.PI / 180.0;
								offsetA = 650 * wall_001001.int_Num9 / 100;
								offsetB = 800 * wall_001001.int_Num9 / 100;
							}
							else if (angle >= 135.0 && angle < 180.0)
							{
								rotation = (angle - 180.0) * Math.PI / 180.0;
								offsetA = 650 * wall_001001.int_Num9 / 100;
								offsetB = 800 * wall_001001.int_Num9 / 100;
							}
							else
							{
								rotation = (angle - 90.0) * Math.PI / 180.0;
								offsetA = 800 * wall_001001.int_Num9 / 100;
								offsetB = 650 * wall_001001.int_Num9 / 100;
							}
							// The tag point is the crossing of the B/2 plus offset lines.
							// Placement follows the shared sequence.
							CMyLine tagLine1 = MathCal.GetTheLine(Floor_Rev[i].Wall_Rev[firstWall].GetLine(), Floor_Rev[i].Wall_Rev[firstWall].GetPt(ifStart: true), (int)(Floor_Rev[i].Wall_Rev[firstWall].B / 2.0) + offsetA, sideA);
							CMyLine tagLine2 = MathCal.GetTheLine(Floor_Rev[i].Wall_Rev[secondWall].GetLine(), Floor_Rev[i].Wall_Rev[secondWall].GetPt(ifStart: true), (int)(Floor_Rev[i].Wall_Rev[secondWall].B / 2.0) + offsetB, sideB);
							CMyPoint tagPoint = MathCal.GetLineCross(tagLine1, tagLine2, 0.01);
							FamilySymbol tagSymbol = Doc.GetElement(FamilySymId_MEMBERTAG) as FamilySymbol;
							FamilyInstance tagInstance = Doc.Create.NewFamilyInstance(tagPoint.ToXYZ(needNE: true), tagSymbol, Floor_Rev[i].view_Rev);
							LocationPoint tagLocation = tagInstance.Location as LocationPoint;
							Line axis = Line.CreateBound(tagPoint.ToXYZ(needNE: true), tagPoint.ToXYZ(needNE: true) + new XYZ(0.0, 0.0, 1.0));
							tagLocation.Rotate(axis, rotation);
							tagInstance.GetParameters(StringTable.StringLookup.SWmYZkA9lr(3678)).First().Set(rotation);
							tagInstance.GetParameters(StringTable.StringLookup.SWmYZkA9lr(3686)).First().Set(Floor_Rev[i].WallMember_Rev[j].MemberName);
							AnnotationSymbol tagAnnotation = tagInstance as AnnotationSymbol;
							tagAnnotation.addLeader();
							tagAnnotation.GetLeaders().First().End = leaderEnd.ToXYZ(needNE: true);
						}
					}
				}
				// A single Commit keeps every tag from every floor. The preprocessor installed
				// above is in effect for any failures posted while committing.
				transaction.Commit();
			}
		}
	}
}
