/*
 * Lets the user pick faces of wall and shade members, records parts of each pick's stable
 * reference on the matching member, then places linear dimensions floor by floor and wall by wall.
 * For each wall it gathers grid references from nearby axes, plus edge references rebuilt from the
 * recorded ids, and creates one dimension along the wall's stored dimension line when at least two
 * references exist. Where a wall end sits on a column and meets no other wall, a further dimension
 * is built for that end and placed beside the column. Each dimension gets its own transaction, so
 * a failure rolls back only that dimension. The module flags IfSec2 and IfSec4 are cleared during
 * the run and decide which edge lists are dimensioned.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Threading;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using CommonBase;
using CommonBaseAssembly;
using CommonMethod;
using CommonPackRevitObj;
using CommonProjectAssembly;
using CommonWallAssembly;

namespace WallDesign;

public partial class CSimWallProject : ProjectAssembly
{
	/// <summary>
	/// Reads and writes the shared Floor_Rev, Node_Rev and Axis_Rev tables. If anything in the pick
	/// stage throws, including the user cancelling PickObjects, it returns before reading dimension
	/// types or opening any transaction.
	/// </summary>
	[MethodImpl(MethodImplOptions.NoInlining)]
	public void CreateDim_Rev(Document Doc, UIDocument Uidoc, ExternalCommandData commandData, WALL001001 wall_001001, Rectangle_Structure Rec)
	{
		// i, j and n are declared outside the loops because n's value after an axis loop is
		// tested. The loops exit early by setting n to AxisNum_Rev + 2, so n == AxisNum_Rev + 1
		// afterwards means the loop ran to its end.
		int i = 0;
		int j = 0;
		int n = 0;
		try
		{
			// Called with the given rectangle inset by 20 on the left, top and right and by 60 at
			// the bottom, before the pick prompt opens.
			MouseFlag.MouseLeftBoxSel(new Rectangle_Structure(Rec.Left + 20, Rec.Top + 20, Rec.Right - 20, Rec.Bottom - 60), 0u);
			// ThreadMethod runs on a separate named thread, started just before PickObjects blocks
			// this one.
			new Thread(new ThreadStart(ThreadMethod))
			{
				Name = StringTable.StringLookup.Get(3850)
			}.Start();
			// Face picks pass through MyWallMemPlanSelectionFilter; the prompt text comes from the
			// string table.
			IList<Reference> picked = Uidoc.Selection.PickObjects(ObjectType.Face, new MyWallMemPlanSelectionFilter(Doc), StringTable.StringLookup.Get(3860));
			for (i = 0; i < picked.Count; i++)
			{
				// The stable representation is split on colons with empty entries dropped. The
				// first and fourth tokens are kept as instance and geometry ids and are later
				// joined with edge indices to rebuild edge references. A string with fewer than
				// four tokens throws here and ends the method through the catch.
				string[] parts = picked[i].ConvertToStableRepresentation(Doc).Split(new char[1] { ':' }, StringSplitOptions.RemoveEmptyEntries);
				string instanceId = parts[0];
				string geometryId = parts[3];
				// Matches by ElementId against the members of Floor_Rev[1]. Setting j past the
				// count stops at the first match, so a later member with the same FamilyInsId_P
				// keeps its previous ids.
				for (j = 1; j <= Floor_Rev[1].WallMemberNum_Rev; j++)
				{
					if (picked[i].ElementId == Floor_Rev[1].WallMember_Rev[j].FamilyInsId_P)
					{
						Floor_Rev[1].WallMember_Rev[j].UniqueIdStrIns = instanceId;
						Floor_Rev[1].WallMember_Rev[j].UniqueIdStrGeo = geometryId;
						j = Floor_Rev[1].WallMemberNum_Rev + 2;
					}
				}
				// The same matching runs for shade members; one pick can set ids on both a wall
				// member and a shade member that share the instance id.
				for (j = 1; j <= Floor_Rev[1].ShadeMemberNum_Rev; j++)
				{
					if (picked[i].ElementId == Floor_Rev[1].ShadeMember_Rev[j].FamilyInsId_P)
					{
						Floor_Rev[1].ShadeMember_Rev[j].UniqueIdStrIns = instanceId;
						Floor_Rev[1].ShadeMember_Rev[j].UniqueIdStrGeo = geometryId;
						j = Floor_Rev[1].ShadeMemberNum_Rev + 2;
					}
				}
			}
		}
		catch
		{
			return;
		}
		// Looks for a dimension type whose name equals a string-table entry. With several matches
		// the last one wins; with none, dimType stays null and the created dimension keeps the
		// type NewDimension assigns.
		IList<Element> dimensionTypes = new FilteredElementCollector(Doc).OfClass(typeof(DimensionType)).ToElements();
		DimensionType dimType = null;
		foreach (Element element in dimensionTypes)
		{
			DimensionType candidate = element as DimensionType;
			if (candidate.Name == StringTable.StringLookup.Get(3886))
			{
				dimType = candidate;
			}
		}
		// Floors and walls are numbered from 1. GetDimLine_Rev and DodgeDim_Rev run once per
		// floor, before any wall of that floor reads its DimLine and DimLineIndex.
		for (i = 1; i <= FloorNum_Rev; i++)
		{
			GetDimLine_Rev(i);
			DodgeDim_Rev(i, Doc, wall_001001.int_Num9);
			for (j = 1; j <= Floor_Rev[i].WallNum_Rev; j++)
			{
				// references collects grids and edges for the dimension along the wall. The four
				// end searches below (start neighbor, end neighbor, start column, end column) each
				// run only while it is still empty, so the first one that adds a grid blocks the
				// rest. The crossing-wall loop runs regardless.
				ReferenceArray references = new ReferenceArray();
				// startNeighbor and endNeighbor stay 0 when the node holds a single wall. The
				// crossing-wall loop excludes them, so a neighbor is not measured twice.
				int startNeighbor = 0;
				int endNeighbor = 0;
				int startNode = Floor_Rev[i].Wall_Rev[j].StJdNum;
				int endNode = Floor_Rev[i].Wall_Rev[j].EndJdNum;
				if (Node_Rev[startNode].WallNum > 1 && references.Size == 0)
				{
					// Takes whichever of the node's first two walls is not j.
					int neighbor = (Node_Rev[startNode].Wall[0] != j) ? Node_Rev[startNode].Wall[0] : Node_Rev[startNode].Wall[1];
					startNeighbor = neighbor;
					CMyLine neighborLine = Floor_Rev[i].Wall_Rev[neighbor].GetLine();
					double minDist = 9999999999999.0;
					bool found = false;
					ElementId nearestAxisId = null;
					int onAxis = 0;
					for (n = 1; n <= AxisNum_Rev; n++)
					{
						// Only axes parallel to the neighbor within 0.1 count. A distance under B
						// / 2 + 5 ends the search: for B = 200 the limit is 105. A distance of 98
						// is within 5 of 100, so no grid is added. A distance of 30 adds the grid
						// and records onAxis. A distance of 105 or more only competes as the
						// nearest candidate.
						if (MathCal.IfParallel(neighborLine, Axis_Rev[n].Axis, 0.1))
						{
							double dist = MathCal.CalDist(neighborLine, Axis_Rev[n].Axis, 0.001);
							if (dist < Floor_Rev[i].Wall_Rev[neighbor].B / 2.0 + 5.0)
							{
								if (MathCal.IsNumAlmostEqual(dist, Floor_Rev[i].Wall_Rev[neighbor].B / 2.0, 5.0))
								{
									onAxis = 0;
								}
								else
								{
									Grid grid = Doc.GetElement(Axis_Rev[n].AxisId) as Grid;
									if (grid != null)
									{
										references.Append(new Reference(grid));
										onAxis = n;
									}
								}
								found = true;
								// Setting n to AxisNum_Rev + 2 leaves the loop, so the
								// nearest-axis fallback below is skipped.
								n = AxisNum_Rev + 2;
							}
							else if (dist <= minDist && n <= AxisNum_Rev)
							{
								// n <= AxisNum_Rev always holds inside the loop, so this branch
								// keeps the closest parallel axis seen so far; ties go to the
								// later axis because of <=.
								minDist = dist;
								nearestAxisId = Axis_Rev[n].AxisId;
								found = true;
							}
						}
					}
					// The nearest parallel axis is used only when no axis fell within the close
					// range. found is then true only if at least one parallel axis existed.
					if (n == AxisNum_Rev + 1 && found)
					{
						Grid nearestGrid = Doc.GetElement(nearestAxisId) as Grid;
						if (nearestGrid != null)
						{
							references.Append(new Reference(nearestGrid));
						}
					}
					// After a close grid was added, modules of this wall that touch the neighbor
					// are marked. A module parallel to the wall, with its midpoint within 1 of the
					// wall line and an end within 1 of the neighbor line, gets IfSec2 = false, so
					// its EdgeList2 edges are left out later.
					if (onAxis != 0)
					{
						for (n = 0; n < Floor_Rev[i].Wall_Rev[j].WallMemberNum; n++)
						{
							int member = Floor_Rev[i].Wall_Rev[j].WallMember[n];
							for (int k = 1; k <= Floor_Rev[i].WallMember_Rev[member].TotalWallModule; k++)
							{
								CMyLine wallLine = Floor_Rev[i].Wall_Rev[j].GetLine();
								CMyLine moduleLine = Floor_Rev[i].WallMember_Rev[member].EWallModule[k].GetLine();
								if (MathCal.IfParallel(wallLine, moduleLine, 0.1) && MathCal.IfOnLine(wallLine, moduleLine.GetMidPt(), 1.0) && (MathCal.IfOnLine(neighborLine, moduleLine.GetPoint(true), 1.0) || MathCal.IfOnLine(neighborLine, moduleLine.GetPoint(false), 1.0)))
								{
									Floor_Rev[i].WallMember_Rev[member].EWallModule[k].IfSec2 = false;
									// Only the first matching module of each member is changed.
									k = Floor_Rev[i].WallMember_Rev[member].TotalWallModule + 2;
								}
							}
						}
					}
				}
				// Runs only if the start-node search added nothing, and mirrors it for the other
				// wall at the end node.
				if (Node_Rev[endNode].WallNum > 1 && references.Size == 0)
				{
					int neighbor = (Node_Rev[endNode].Wall[0] != j) ? Node_Rev[endNode].Wall[0] : Node_Rev[endNode].Wall[1];
					endNeighbor = neighbor;
					CMyLine neighborLine = Floor_Rev[i].Wall_Rev[neighbor].GetLine();
					double minDist = 9999999999999.0;
					bool found = false;
					ElementId nearestAxisId = null;
					int onAxis = 0;
					for (n = 1; n <= AxisNum_Rev; n++)
					{
						if (MathCal.IfParallel(neighborLine, Axis_Rev[n].Axis, 0.1))
						{
							double dist = MathCal.CalDist(neighborLine, Axis_Rev[n].Axis, 0.001);
							if (dist < Floor_Rev[i].Wall_Rev[neighbor].B / 2.0 + 5.0)
							{
								if (MathCal.IsNumAlmostEqual(dist, Floor_Rev[i].Wall_Rev[neighbor].B / 2.0, 5.0))
								{
									onAxis = 0;
								}
								else
								{
									Grid grid = Doc.GetElement(Axis_Rev[n].AxisId) as Grid;
									references.Append(new Reference(grid));
									onAxis = n;
								}
								found = true;
								n = AxisNum_Rev + 2;
							}
							else if (dist <= minDist && n <= AxisNum_Rev)
							{
								minDist = dist;
								nearestAxisId = Axis_Rev[n].AxisId;
								found = true;
							}
						}
					}
					if (n == AxisNum_Rev + 1 && found)
					{
						Grid nearestGrid = Doc.GetElement(nearestAxisId) as Grid;
						if (nearestGrid != null)
						{
							references.Append(new Reference(nearestGrid));
						}
					}
					if (onAxis != 0)
					{
						for (n = 0; n < Floor_Rev[i].Wall_Rev[j].WallMemberNum; n++)
						{
							int member = Floor_Rev[i].Wall_Rev[j].WallMember[n];
							for (int k = 1; k <= Floor_Rev[i].WallMember_Rev[member].TotalWallModule; k++)
							{
								CMyLine wallLine = Floor_Rev[i].Wall_Rev[j].GetLine();
								CMyLine moduleLine = Floor_Rev[i].WallMember_Rev[member].EWallModule[k].GetLine();
								if (MathCal.IfParallel(wallLine, moduleLine, 0.1) && MathCal.IfOnLine(wallLine, moduleLine.GetMidPt(), 1.0) && (MathCal.IfOnLine(neighborLine, moduleLine.GetPoint(true), 1.0) || MathCal.IfOnLine(neighborLine, moduleLine.GetPoint(false), 1.0)))
								{
									Floor_Rev[i].WallMember_Rev[member].EWallModule[k].IfSec2 = false;
									k = Floor_Rev[i].WallMember_Rev[member].TotalWallModule + 2;
								}
							}
						}
					}
				}
				// Walls that cross wall j, other than its recorded neighbors, add the grid closest
				// to their own line.
				for (int m = 1; m <= Floor_Rev[i].WallNum_Rev; m++)
				{
					if (m == j || m == startNeighbor || m == endNeighbor || !EleMath.IfCross(Floor_Rev[i].Wall_Rev[j], Floor_Rev[i].Wall_Rev[m]))
					{
						continue;
					}
					// column takes the ZuJd of whichever endpoint the crossing point matches, and
					// an endpoint of wall j overrides one of wall m. For a crossing away from
					// every endpoint it stays 0.
					int column = 0;
					CMyPoint cross = MathCal.GetLineCross(Floor_Rev[i].Wall_Rev[j].GetLine(), Floor_Rev[i].Wall_Rev[m].GetLine(), 0.01);
					if (MathCal.IfMatch(cross, Floor_Rev[i].Wall_Rev[m].GetPt(true)))
					{
						column = Node_Rev[Floor_Rev[i].Wall_Rev[m].StJdNum].ZuJd;
					}
					else if (MathCal.IfMatch(cross, Floor_Rev[i].Wall_Rev[m].GetPt(false)))
					{
						column = Node_Rev[Floor_Rev[i].Wall_Rev[m].EndJdNum].ZuJd;
					}
					if (MathCal.IfMatch(cross, Floor_Rev[i].Wall_Rev[j].GetPt(true)))
					{
						column = Node_Rev[startNode].ZuJd;
					}
					else if (MathCal.IfMatch(cross, Floor_Rev[i].Wall_Rev[j].GetPt(false)))
					{
						column = Node_Rev[endNode].ZuJd;
					}
					CMyLine crossLine = Floor_Rev[i].Wall_Rev[m].GetLine();
					double minDist = 9999999999999.0;
					bool found = false;
					ElementId nearestAxisId = null;
					int onAxis = 0;
					int nearestIndex = 0;
					for (n = 1; n <= AxisNum_Rev; n++)
					{
						if (MathCal.IfParallel(crossLine, Axis_Rev[n].Axis, 0.1))
						{
							double dist = MathCal.CalDist(crossLine, Axis_Rev[n].Axis, 0.001);
							if (dist < Floor_Rev[i].Wall_Rev[m].B / 2.0 + 5.0)
							{
								if (MathCal.IsNumAlmostEqual(dist, Floor_Rev[i].Wall_Rev[m].B / 2.0, 5.0))
								{
									onAxis = 0;
								}
								else
								{
									Grid grid = Doc.GetElement(Axis_Rev[n].AxisId) as Grid;
									if (grid != null)
									{
										references.Append(new Reference(grid));
									}
									onAxis = n;
								}
								found = true;
								n = AxisNum_Rev + 2;
							}
							else if (dist <= minDist && n <= AxisNum_Rev && MathCal.IfCross(Floor_Rev[i].Wall_Rev[j].GetLine(), Axis_Rev[n].Axis))
							{
								// Unlike the end searches, a nearest candidate here must also have
								// its axis cross wall j's line, and its index is kept for the
								// column test below.
								minDist = dist;
								nearestAxisId = Axis_Rev[n].AxisId;
								nearestIndex = n;
								found = true;
							}
						}
					}
					if (n == AxisNum_Rev + 1 && found)
					{
						// At a column, the nearest grid is dropped if it lies within 5 of any
						// outline side parallel to the crossing wall. With a side 3 from the axis,
						// columnDist is 3 and nothing is added. With no parallel side, columnDist
						// keeps its sentinel and the grid is added.
						if (column > 0)
						{
							// GetOutline runs before Line1 to Line4 are read, as it does
							// everywhere the column sides are used in this method.
							Floor_Rev[i].Column_Rev[column].GetOutline();
							double columnDist = 9999999999999.0;
							if (MathCal.IfParallel(crossLine, Floor_Rev[i].Column_Rev[column].Line1, 0.1))
							{
								columnDist = Math.Min(columnDist, MathCal.CalDist(Floor_Rev[i].Column_Rev[column].Line1, Axis_Rev[nearestIndex].Axis, 0.001));
							}
							if (MathCal.IfParallel(crossLine, Floor_Rev[i].Column_Rev[column].Line2, 0.1))
							{
								columnDist = Math.Min(columnDist, MathCal.CalDist(Floor_Rev[i].Column_Rev[column].Line2, Axis_Rev[nearestIndex].Axis, 0.001));
							}
							if (MathCal.IfParallel(crossLine, Floor_Rev[i].Column_Rev[column].Line3, 0.1))
							{
								columnDist = Math.Min(columnDist, MathCal.CalDist(Floor_Rev[i].Column_Rev[column].Line3, Axis_Rev[nearestIndex].Axis, 0.001));
							}
							if (MathCal.IfParallel(crossLine, Floor_Rev[i].Column_Rev[column].Line4, 0.1))
							{
								columnDist = Math.Min(columnDist, MathCal.CalDist(Floor_Rev[i].Column_Rev[column].Line4, Axis_Rev[nearestIndex].Axis, 0.001));
							}
							if (columnDist >= 5.0)
							{
								Grid nearestGrid = Doc.GetElement(nearestAxisId) as Grid;
								if (nearestGrid != null)
								{
									references.Append(new Reference(nearestGrid));
								}
							}
						}
						else
						{
							Grid nearestGrid = Doc.GetElement(nearestAxisId) as Grid;
							if (nearestGrid != null)
							{
								references.Append(new Reference(nearestGrid));
							}
						}
					}
					// Same IfSec2 marking as for neighbors, tested against the crossing wall's
					// line.
					if (onAxis != 0)
					{
						for (n = 0; n < Floor_Rev[i].Wall_Rev[j].WallMemberNum; n++)
						{
							int member = Floor_Rev[i].Wall_Rev[j].WallMember[n];
							for (int k = 1; k <= Floor_Rev[i].WallMember_Rev[member].TotalWallModule; k++)
							{
								CMyLine wallLine = Floor_Rev[i].Wall_Rev[j].GetLine();
								CMyLine moduleLine = Floor_Rev[i].WallMember_Rev[member].EWallModule[k].GetLine();
								if (MathCal.IfParallel(wallLine, moduleLine, 0.1) && MathCal.IfOnLine(wallLine, moduleLine.GetMidPt(), 1.0) && (MathCal.IfOnLine(crossLine, moduleLine.GetPoint(true), 1.0) || MathCal.IfOnLine(crossLine, moduleLine.GetPoint(false), 1.0)))
								{
									Floor_Rev[i].WallMember_Rev[member].EWallModule[k].IfSec2 = false;
									k = Floor_Rev[i].WallMember_Rev[member].TotalWallModule + 2;
								}
							}
						}
					}
				}
				// Applies when the start node has a column, holds only this wall, and nothing has
				// been found yet. The search uses the column's centre line across the wall instead
				// of a wall line.
				if (Node_Rev[startNode].ZuJd > 0 && Node_Rev[startNode].WallNum == 1 && references.Size == 0)
				{
					int column = Node_Rev[startNode].ZuJd;
					Floor_Rev[i].Column_Rev[column].GetOutline();
					// middle13 joins the midpoints of sides 1 and 3, and middle24 those of sides 2
					// and 4. If the wall is parallel to middle13, middle24 becomes the cross line
					// and width is middle13's length, and the other way round. If neither is
					// parallel, crossMiddle stays a default CMyLine and width stays 0.
					CMyLine middle13 = new CMyLine(Floor_Rev[i].Column_Rev[column].Line1.GetMidPt(), Floor_Rev[i].Column_Rev[column].Line3.GetMidPt());
					CMyLine middle24 = new CMyLine(Floor_Rev[i].Column_Rev[column].Line2.GetMidPt(), Floor_Rev[i].Column_Rev[column].Line4.GetMidPt());
					CMyLine crossMiddle = new CMyLine();
					double width = 0.0;
					if (MathCal.IfParallel(Floor_Rev[i].Wall_Rev[j].GetLine(), middle13, 0.1))
					{
						crossMiddle = middle24;
						width = middle13.GetLineLong();
					}
					else if (MathCal.IfParallel(Floor_Rev[i].Wall_Rev[j].GetLine(), middle24, 0.1))
					{
						crossMiddle = middle13;
						width = middle24.GetLineLong();
					}
					double minDist = 9999999999999.0;
					bool found = false;
					ElementId nearestAxisId = null;
					for (n = 1; n <= AxisNum_Rev; n++)
					{
						if (MathCal.IfParallel(crossMiddle, Axis_Rev[n].Axis, 0.1))
						{
							double dist = MathCal.CalDist(crossMiddle, Axis_Rev[n].Axis, 0.001);
							// Same rule as the wall searches, with width in place of B: for width
							// 400 the limit is 205, and a distance within 5 of 200 adds nothing.
							// onAxis is not tracked here, so no module flags change.
							if (dist < width / 2.0 + 5.0)
							{
								if (!MathCal.IsNumAlmostEqual(dist, width / 2.0, 5.0))
								{
									Grid grid = Doc.GetElement(Axis_Rev[n].AxisId) as Grid;
									if (grid != null)
									{
										references.Append(new Reference(grid));
									}
								}
								found = true;
								n = AxisNum_Rev + 2;
							}
							else if (dist <= minDist && n <= AxisNum_Rev)
							{
								minDist = dist;
								nearestAxisId = Axis_Rev[n].AxisId;
								found = true;
							}
						}
					}
					if (n == AxisNum_Rev + 1 && found)
					{
						Grid nearestGrid = Doc.GetElement(nearestAxisId) as Grid;
						if (nearestGrid != null)
						{
							references.Append(new Reference(nearestGrid));
						}
					}
				}
				// Mirror of the start-column search for the end node, reached only if nothing has
				// been added yet.
				if (Node_Rev[endNode].ZuJd > 0 && Node_Rev[endNode].WallNum == 1 && references.Size == 0)
				{
					int column = Node_Rev[endNode].ZuJd;
					Floor_Rev[i].Column_Rev[column].GetOutline();
					CMyLine middle13 = new CMyLine(Floor_Rev[i].Column_Rev[column].Line1.GetMidPt(), Floor_Rev[i].Column_Rev[column].Line3.GetMidPt());
					CMyLine middle24 = new CMyLine(Floor_Rev[i].Column_Rev[column].Line2.GetMidPt(), Floor_Rev[i].Column_Rev[column].Line4.GetMidPt());
					CMyLine crossMiddle = new CMyLine();
					double width = 0.0;
					if (MathCal.IfParallel(Floor_Rev[i].Wall_Rev[j].GetLine(), middle13, 0.1))
					{
						crossMiddle = middle24;
						width = middle13.GetLineLong();
					}
					else if (MathCal.IfParallel(Floor_Rev[i].Wall_Rev[j].GetLine(), middle24, 0.1))
					{
						crossMiddle = middle13;
						width = middle24.GetLineLong();
					}
					double minDist = 9999999999999.0;
					bool found = false;
					ElementId nearestAxisId = null;
					for (n = 1; n <= AxisNum_Rev; n++)
					{
						if (MathCal.IfParallel(crossMiddle, Axis_Rev[n].Axis, 0.1))
						{
							double dist = MathCal.CalDist(crossMiddle, Axis_Rev[n].Axis, 0.001);
							if (dist < width / 2.0 + 5.0)
							{
								if (!MathCal.IsNumAlmostEqual(dist, width / 2.0, 5.0))
								{
									Grid grid = Doc.GetElement(Axis_Rev[n].AxisId) as Grid;
									if (grid != null)
									{
										references.Append(new Reference(grid));
									}
								}
								found = true;
								n = AxisNum_Rev + 2;
							}
							else if (dist <= minDist && n <= AxisNum_Rev)
							{
								minDist = dist;
								nearestAxisId = Axis_Rev[n].AxisId;
								found = true;
							}
						}
					}
					if (n == AxisNum_Rev + 1 && found)
					{
						Grid nearestGrid = Doc.GetElement(nearestAxisId) as Grid;
						references.Append(new Reference(nearestGrid));
					}
				}
				// edgeSuffix follows the edge index in every wall-member reference string built
				// below.
				string edgeSuffix = null;
				if (wall_001001.boo_Num3)
				{
					edgeSuffix = StringTable.StringLookup.Get(3904);
				}
				else
				{
					edgeSuffix = StringTable.StringLookup.Get(3904);
				}
				// For every member of the wall, each module lying on the wall line (parallel
				// within 0.1, midpoint within 1) turns each EdgeList1 index into an edge
				// reference. Each EdgeList2 index is added too, unless IfSec2 was cleared above.
				for (n = 0; n < Floor_Rev[i].Wall_Rev[j].WallMemberNum; n++)
				{
					int member = Floor_Rev[i].Wall_Rev[j].WallMember[n];
					for (int k = 1; k <= Floor_Rev[i].WallMember_Rev[member].TotalWallModule; k++)
					{
						// The lines are built from the raw Stx to Endy coordinates rather than
						// through GetLine.
						CMyLine wallLine = new CMyLine();
						CMyLine moduleLine = new CMyLine();
						wallLine.Stx = Floor_Rev[i].Wall_Rev[j].Stx;
						wallLine.Sty = Floor_Rev[i].Wall_Rev[j].Sty;
						wallLine.Endx = Floor_Rev[i].Wall_Rev[j].Endx;
						wallLine.Endy = Floor_Rev[i].Wall_Rev[j].Endy;
						moduleLine.Stx = Floor_Rev[i].WallMember_Rev[member].EWallModule[k].Stx;
						moduleLine.Sty = Floor_Rev[i].WallMember_Rev[member].EWallModule[k].Sty;
						moduleLine.Endx = Floor_Rev[i].WallMember_Rev[member].EWallModule[k].Endx;
						moduleLine.Endy = Floor_Rev[i].WallMember_Rev[member].EWallModule[k].Endy;
						if (!MathCal.IfParallel(wallLine, moduleLine, 0.1) || !MathCal.IfOnLine(wallLine, moduleLine.GetMidPt(), 1.0))
						{
							continue;
						}
						string stable = null;
						for (int e = 0; e < Floor_Rev[i].WallMember_Rev[member].EWallModule[k].EdgeList1.Count; e++)
						{
							// The string is the instance id, a table separator, the geometry id,
							// another table string, the edge index and the suffix. It is rebuilt
							// in full for each edge.
							stable = Floor_Rev[i].WallMember_Rev[member].UniqueIdStrIns + StringTable.StringLookup.Get(3924) + Floor_Rev[i].WallMember_Rev[member].UniqueIdStrGeo + StringTable.StringLookup.Get(3952);
							stable = stable + Floor_Rev[i].WallMember_Rev[member].EWallModule[k].EdgeList1[e].ToString() + edgeSuffix;
							try
							{
								// A string that does not parse throws, and the empty catch simply
								// leaves that edge out.
								Reference edgeRef = Reference.ParseFromStableRepresentation(Doc, stable);
								int same = 0;
								// Duplicates are found by comparing stable representations against
								// every reference so far, so an edge already added is not appended
								// again. The cost grows with the square of the reference count.
								for (int r = 0; r < references.Size; r++)
								{
									if (edgeRef.ConvertToStableRepresentation(Doc) == references[r].ConvertToStableRepresentation(Doc))
									{
										same++;
									}
								}
								if (same == 0)
								{
									references.Append(edgeRef);
								}
							}
							catch
							{
							}
						}
						if (!Floor_Rev[i].WallMember_Rev[member].EWallModule[k].IfSec2)
						{
							continue;
						}
						for (int e = 0; e < Floor_Rev[i].WallMember_Rev[member].EWallModule[k].EdgeList2.Count; e++)
						{
							stable = Floor_Rev[i].WallMember_Rev[member].UniqueIdStrIns + StringTable.StringLookup.Get(3924) + Floor_Rev[i].WallMember_Rev[member].UniqueIdStrGeo + StringTable.StringLookup.Get(3952);
							stable = stable + Floor_Rev[i].WallMember_Rev[member].EWallModule[k].EdgeList2[e].ToString() + edgeSuffix;
							try
							{
								Reference edgeRef = Reference.ParseFromStableRepresentation(Doc, stable);
								int same = 0;
								for (int r = 0; r < references.Size; r++)
								{
									if (edgeRef.ConvertToStableRepresentation(Doc) == references[r].ConvertToStableRepresentation(Doc))
									{
										same++;
									}
								}
								if (same == 0)
								{
									references.Append(edgeRef);
								}
							}
							catch
							{
							}
						}
					}
				}
				// Shade members lying on the wall line add their start edge unless IfSt is set and
				// their end edge unless IfEnd is set. They follow the same parse and duplicate
				// rules, with the suffix read from the table directly.
				for (n = 1; n <= Floor_Rev[i].ShadeMemberNum_Rev; n++)
				{
					CMyLine wallLine = new CMyLine();
					CMyLine shadeLine = new CMyLine();
					wallLine.Stx = Floor_Rev[i].Wall_Rev[j].Stx;
					wallLine.Sty = Floor_Rev[i].Wall_Rev[j].Sty;
					wallLine.Endx = Floor_Rev[i].Wall_Rev[j].Endx;
					wallLine.Endy = Floor_Rev[i].Wall_Rev[j].Endy;
					shadeLine.Stx = Floor_Rev[i].ShadeMember_Rev[n].Stx;
					shadeLine.Sty = Floor_Rev[i].ShadeMember_Rev[n].Sty;
					shadeLine.Endx = Floor_Rev[i].ShadeMember_Rev[n].Endx;
					shadeLine.Endy = Floor_Rev[i].ShadeMember_Rev[n].Endy;
					if (!MathCal.IfParallel(wallLine, shadeLine, 0.1) || !MathCal.IfOnLine(wallLine, shadeLine.GetMidPt(), 1.0))
					{
						continue;
					}
					string stable = null;
					if (!Floor_Rev[i].ShadeMember_Rev[n].IfSt)
					{
						stable = Floor_Rev[i].ShadeMember_Rev[n].UniqueIdStrIns + StringTable.StringLookup.Get(3924) + Floor_Rev[i].ShadeMember_Rev[n].UniqueIdStrGeo + StringTable.StringLookup.Get(3952);
						stable = stable + Floor_Rev[i].ShadeMember_Rev[n].StEdge.ToString() + StringTable.StringLookup.Get(3904);
						try
						{
							Reference edgeRef = Reference.ParseFromStableRepresentation(Doc, stable);
							int same = 0;
							for (int r = 0; r < references.Size; r++)
							{
								if (edgeRef.ConvertToStableRepresentation(Doc) == references[r].ConvertToStableRepresentation(Doc))
								{
									same++;
								}
							}
							if (same == 0)
							{
								references.Append(edgeRef);
							}
						}
						catch
						{
						}
					}
					if (!Floor_Rev[i].ShadeMember_Rev[n].IfEnd)
					{
						stable = Floor_Rev[i].ShadeMember_Rev[n].UniqueIdStrIns + StringTable.StringLookup.Get(3924) + Floor_Rev[i].ShadeMember_Rev[n].UniqueIdStrGeo + StringTable.StringLookup.Get(3952);
						stable = stable + Floor_Rev[i].ShadeMember_Rev[n].EndEdge.ToString() + StringTable.StringLookup.Get(3904);
						try
						{
							Reference edgeRef = Reference.ParseFromStableRepresentation(Doc, stable);
							int same = 0;
							for (int r = 0; r < references.Size; r++)
							{
								if (edgeRef.ConvertToStableRepresentation(Doc) == references[r].ConvertToStableRepresentation(Doc))
								{
									same++;
								}
							}
							if (same == 0)
							{
								references.Append(edgeRef);
							}
						}
						catch
						{
						}
					}
				}
				Line dimLine = null;
				// A dimension needs at least two references. With fewer, nothing is made along
				// this wall, and the column-end dimensions below still run.
				if (references.Size >= 2)
				{
					// DimLineIndex selects which of the wall's stored DimLine entries carries the
					// dimension.
					int lineIndex = Floor_Rev[i].Wall_Rev[j].DimLineIndex;
					try
					{
						// Coordinates are divided by 304.8 to turn millimetres into Revit's
						// internal feet, with z set to 0. If CreateBound throws, for example for a
						// line too short for Revit, the error is swallowed and dimLine stays null.
						dimLine = Line.CreateBound(new XYZ(Floor_Rev[i].Wall_Rev[j].DimLine[lineIndex].Stx / 304.8, Floor_Rev[i].Wall_Rev[j].DimLine[lineIndex].Sty / 304.8, 0.0), new XYZ(Floor_Rev[i].Wall_Rev[j].DimLine[lineIndex].Endx / 304.8, Floor_Rev[i].Wall_Rev[j].DimLine[lineIndex].Endy / 304.8, 0.0));
					}
					catch
					{
					}
					// The transaction gets MyFailuresPreProcessor and clears failures after
					// rollback. An exception from NewDimension or Commit rolls back only this
					// dimension. Errors from adjustDimension are ignored, and the dimension is
					// still committed.
					Autodesk.Revit.DB.Transaction transaction = new Autodesk.Revit.DB.Transaction(Doc, StringTable.StringLookup.Get(3958));
					FailureHandlingOptions failureHandlingOptions = transaction.GetFailureHandlingOptions();
					MyFailuresPreProcessor myFailuresPreProcessor = new MyFailuresPreProcessor();
					failureHandlingOptions.SetFailuresPreprocessor(myFailuresPreProcessor);
					failureHandlingOptions.SetClearAfterRollback(true);
					transaction.SetFailureHandlingOptions(failureHandlingOptions);
					transaction.Start();
					try
					{
						// The dimension goes into Doc.ActiveView; the floor's view_Rev is only
						// passed to adjustDimension.
						Dimension dimension = Doc.Create.NewDimension(Doc.ActiveView, dimLine, references);
						// dimType is applied only to this dimension along the wall.
						if (dimType != null)
						{
							dimension.DimensionType = dimType;
						}
						try
						{
							MathCal.adjustDimension(Doc, dimension, Floor_Rev[i].view_Rev);
						}
						catch
						{
						}
						transaction.Commit();
					}
					catch
					{
						transaction.RollBack();
					}
				}
				// Uses integer arithmetic: view scale 100 gives 650, scale 50 gives 325, and scale
				// 75 gives 487 after truncation.
				int offset = 650 * Floor_Rev[i].view_Rev.Scale / 100;
				dimLine = null;
				// Fresh references, so the start-column dimension reuses nothing gathered for the
				// wall dimension.
				references = new ReferenceArray();
				// Second dimension, built only where the start node has a column and no other
				// wall. It is placed beside that column.
				if (Node_Rev[startNode].ZuJd > 0 && Node_Rev[startNode].WallNum == 1)
				{
					int column = Node_Rev[startNode].ZuJd;
					double minDist = 9999999999999.0;
					bool found = false;
					ElementId nearestAxisId = null;
					int onAxis = 0;
					int nearestIndex = 0;
					// The axis search now uses wall j's own line and B, with the same close-range
					// and nearest rules and the same column-side test on the nearest axis.
					CMyLine wallLine = Floor_Rev[i].Wall_Rev[j].GetLine();
					for (n = 1; n <= AxisNum_Rev; n++)
					{
						if (MathCal.IfParallel(wallLine, Axis_Rev[n].Axis, 0.1))
						{
							double dist = MathCal.CalDist(wallLine, Axis_Rev[n].Axis, 0.001);
							if (dist < Floor_Rev[i].Wall_Rev[j].B / 2.0 + 5.0)
							{
								if (MathCal.IsNumAlmostEqual(dist, Floor_Rev[i].Wall_Rev[j].B / 2.0, 5.0))
								{
									onAxis = 0;
								}
								else
								{
									Grid grid = Doc.GetElement(Axis_Rev[n].AxisId) as Grid;
									if (grid != null)
									{
										references.Append(new Reference(grid));
									}
									onAxis = n;
								}
								found = true;
								n = AxisNum_Rev + 2;
							}
							else if (dist <= minDist && n <= AxisNum_Rev)
							{
								minDist = dist;
								nearestAxisId = Axis_Rev[n].AxisId;
								nearestIndex = n;
								found = true;
							}
						}
					}
					if (n == AxisNum_Rev + 1 && found)
					{
						Floor_Rev[i].Column_Rev[column].GetOutline();
						double columnDist = 9999999999999.0;
						if (MathCal.IfParallel(wallLine, Floor_Rev[i].Column_Rev[column].Line1, 0.1))
						{
							columnDist = Math.Min(columnDist, MathCal.CalDist(Floor_Rev[i].Column_Rev[column].Line1, Axis_Rev[nearestIndex].Axis, 0.001));
						}
						if (MathCal.IfParallel(wallLine, Floor_Rev[i].Column_Rev[column].Line2, 0.1))
						{
							columnDist = Math.Min(columnDist, MathCal.CalDist(Floor_Rev[i].Column_Rev[column].Line2, Axis_Rev[nearestIndex].Axis, 0.001));
						}
						if (MathCal.IfParallel(wallLine, Floor_Rev[i].Column_Rev[column].Line3, 0.1))
						{
							columnDist = Math.Min(columnDist, MathCal.CalDist(Floor_Rev[i].Column_Rev[column].Line3, Axis_Rev[nearestIndex].Axis, 0.001));
						}
						if (MathCal.IfParallel(wallLine, Floor_Rev[i].Column_Rev[column].Line4, 0.1))
						{
							columnDist = Math.Min(columnDist, MathCal.CalDist(Floor_Rev[i].Column_Rev[column].Line4, Axis_Rev[nearestIndex].Axis, 0.001));
						}
						if (columnDist >= 5.0)
						{
							Grid nearestGrid = Doc.GetElement(nearestAxisId) as Grid;
							if (nearestGrid != null)
							{
								references.Append(new Reference(nearestGrid));
							}
						}
					}
					// When a close grid was added, IfSec4 is cleared on the first module of each
					// member that has an edge node with ZuJd > 0 at the start node's point. Its
					// EdgeList4 edges are then skipped below.
					if (onAxis != 0)
					{
						for (int w = 0; w < Floor_Rev[i].Wall_Rev[j].WallMemberNum; w++)
						{
							int member = Floor_Rev[i].Wall_Rev[j].WallMember[w];
							for (int k = 1; k <= Floor_Rev[i].WallMember_Rev[member].TotalEdgeJd; k++)
							{
								if (Floor_Rev[i].WallMember_Rev[member].EJd[k].ZuJd > 0 && MathCal.IfMatch(Node_Rev[startNode].GetPoint(), Floor_Rev[i].WallMember_Rev[member].EJd[k].GetPoint()))
								{
									Floor_Rev[i].WallMember_Rev[member].EWallModule[1].IfSec4 = false;
									k = Floor_Rev[i].WallMember_Rev[member].TotalEdgeJd + 2;
								}
							}
						}
					}
					// For members with such an edge node, the first module's EdgeList3 indices
					// become references, plus its EdgeList4 indices unless IfSec4 is cleared. This
					// method never resets a cleared flag.
					for (int w = 0; w < Floor_Rev[i].Wall_Rev[j].WallMemberNum; w++)
					{
						int member = Floor_Rev[i].Wall_Rev[j].WallMember[w];
						for (int k = 1; k <= Floor_Rev[i].WallMember_Rev[member].TotalEdgeJd; k++)
						{
							if (Floor_Rev[i].WallMember_Rev[member].EJd[k].ZuJd <= 0 || !MathCal.IfMatch(Node_Rev[startNode].GetPoint(), Floor_Rev[i].WallMember_Rev[member].EJd[k].GetPoint()))
							{
								continue;
							}
							string stable = null;
							for (int e = 0; e < Floor_Rev[i].WallMember_Rev[member].EWallModule[1].EdgeList3.Count; e++)
							{
								stable = Floor_Rev[i].WallMember_Rev[member].UniqueIdStrIns + StringTable.StringLookup.Get(3924) + Floor_Rev[i].WallMember_Rev[member].UniqueIdStrGeo + StringTable.StringLookup.Get(3952);
								stable = stable + Floor_Rev[i].WallMember_Rev[member].EWallModule[1].EdgeList3[e].ToString() + edgeSuffix;
								try
								{
									Reference edgeRef = Reference.ParseFromStableRepresentation(Doc, stable);
									int same = 0;
									for (int r = 0; r < references.Size; r++)
									{
										if (edgeRef.ConvertToStableRepresentation(Doc) == references[r].ConvertToStableRepresentation(Doc))
										{
											same++;
										}
									}
									if (same == 0)
									{
										references.Append(edgeRef);
									}
								}
								catch
								{
								}
							}
							if (!Floor_Rev[i].WallMember_Rev[member].EWallModule[1].IfSec4)
							{
								continue;
							}
							for (int e = 0; e < Floor_Rev[i].WallMember_Rev[member].EWallModule[1].EdgeList4.Count; e++)
							{
								stable = Floor_Rev[i].WallMember_Rev[member].UniqueIdStrIns + StringTable.StringLookup.Get(3924) + Floor_Rev[i].WallMember_Rev[member].UniqueIdStrGeo + StringTable.StringLookup.Get(3952);
								stable = stable + Floor_Rev[i].WallMember_Rev[member].EWallModule[1].EdgeList4[e].ToString() + edgeSuffix;
								try
								{
									Reference edgeRef = Reference.ParseFromStableRepresentation(Doc, stable);
									int same = 0;
									for (int r = 0; r < references.Size; r++)
									{
										if (edgeRef.ConvertToStableRepresentation(Doc) == references[r].ConvertToStableRepresentation(Doc))
										{
											same++;
										}
									}
									if (same == 0)
									{
										references.Append(edgeRef);
									}
								}
								catch
								{
								}
							}
						}
					}
					// If middle24 is parallel to the wall, the line is built from middle13's start
					// point at offset plus half of Line1's length. The side is 1 when Line2 is
					// farther than Line4 from the wall's other node, otherwise 0. At scale 100
					// with Line1 500 long this gives 650 + 250 = 900.
					Floor_Rev[i].Column_Rev[column].GetOutline();
					CMyLine middle24 = new CMyLine(Floor_Rev[i].Column_Rev[column].Line2.GetMidPt(), Floor_Rev[i].Column_Rev[column].Line4.GetMidPt());
					double length2 = Floor_Rev[i].Column_Rev[column].Line2.GetLineLong();
					CMyLine middle13 = new CMyLine(Floor_Rev[i].Column_Rev[column].Line1.GetMidPt(), Floor_Rev[i].Column_Rev[column].Line3.GetMidPt());
					double length1 = Floor_Rev[i].Column_Rev[column].Line1.GetLineLong();
					if (MathCal.IfParallel(middle24, Floor_Rev[i].Wall_Rev[j].GetLine(), 0.1))
					{
						int side = 0;
						double dist2 = MathCal.CalDist(Floor_Rev[i].Column_Rev[column].Line2, Node_Rev[endNode].GetPoint(), 0.001);
						double dist4 = MathCal.CalDist(Floor_Rev[i].Column_Rev[column].Line4, Node_Rev[endNode].GetPoint(), 0.001);
						if (dist2 > dist4)
						{
							side = 1;
						}
						else
						{
							side = 0;
						}
						CMyLine placeLine = MathCal.GetTheLine(middle13, middle13.GetPoint(true), offset + Convert.ToInt32(length1 / 2.0), side);
						try
						{
							dimLine = Line.CreateBound(new XYZ(placeLine.Stx / 304.8, placeLine.Sty / 304.8, 0.0), new XYZ(placeLine.Endx / 304.8, placeLine.Endy / 304.8, 0.0));
						}
						catch
						{
						}
					}
					else
					{
						// Otherwise middle24 is used with half of Line2's length, and side is 0
						// when Line1 is farther than Line3 from the other node. Convert.ToInt32
						// rounds halves to even, so a length of 333 gives 166 and 335 gives 168.
						int side = 0;
						double dist1 = MathCal.CalDist(Floor_Rev[i].Column_Rev[column].Line1, Node_Rev[endNode].GetPoint(), 0.001);
						double dist3 = MathCal.CalDist(Floor_Rev[i].Column_Rev[column].Line3, Node_Rev[endNode].GetPoint(), 0.001);
						if (dist1 > dist3)
						{
							side = 0;
						}
						else
						{
							side = 1;
						}
						CMyLine placeLine = MathCal.GetTheLine(middle24, middle24.GetPoint(true), offset + Convert.ToInt32(length2 / 2.0), side);
						try
						{
							dimLine = Line.CreateBound(new XYZ(placeLine.Stx / 304.8, placeLine.Sty / 304.8, 0.0), new XYZ(placeLine.Endx / 304.8, placeLine.Endy / 304.8, 0.0));
						}
						catch
						{
						}
					}
					// Same two-reference rule and per-dimension transaction as the wall dimension;
					// no dimension type is set here.
					if (references.Size >= 2)
					{
						Autodesk.Revit.DB.Transaction transaction = new Autodesk.Revit.DB.Transaction(Doc, StringTable.StringLookup.Get(3958));
						FailureHandlingOptions failureHandlingOptions = transaction.GetFailureHandlingOptions();
						MyFailuresPreProcessor myFailuresPreProcessor = new MyFailuresPreProcessor();
						failureHandlingOptions.SetFailuresPreprocessor(myFailuresPreProcessor);
						failureHandlingOptions.SetClearAfterRollback(true);
						transaction.SetFailureHandlingOptions(failureHandlingOptions);
						transaction.Start();
						try
						{
							Dimension dimension = Doc.Create.NewDimension(Doc.ActiveView, dimLine, references);
							try
							{
								MathCal.adjustDimension(Doc, dimension, Floor_Rev[i].view_Rev);
							}
							catch
							{
							}
							transaction.Commit();
						}
						catch
						{
							transaction.RollBack();
						}
					}
				}
				// Third dimension, for the end node, following the start-column steps with start
				// and end swapped. continue skips it when the end node has no column or holds more
				// than one wall.
				dimLine = null;
				references = new ReferenceArray();
				if (Node_Rev[endNode].ZuJd <= 0 || Node_Rev[endNode].WallNum != 1)
				{
					continue;
				}
				int endColumn = Node_Rev[endNode].ZuJd;
				double endMinDist = 9999999999999.0;
				bool endFound = false;
				ElementId endNearestAxisId = null;
				int endOnAxis = 0;
				// The search again uses wall j's own line and B, keeping the nearest index for the
				// column-side test.
				CMyLine endWallLine = Floor_Rev[i].Wall_Rev[j].GetLine();
				int endNearestIndex = 0;
				for (n = 1; n <= AxisNum_Rev; n++)
				{
					if (MathCal.IfParallel(endWallLine, Axis_Rev[n].Axis, 0.1))
					{
						double dist = MathCal.CalDist(endWallLine, Axis_Rev[n].Axis, 0.001);
						if (dist < Floor_Rev[i].Wall_Rev[j].B / 2.0 + 5.0)
						{
							if (MathCal.IsNumAlmostEqual(dist, Floor_Rev[i].Wall_Rev[j].B / 2.0, 5.0))
							{
								endOnAxis = 0;
							}
							else
							{
								Grid grid = Doc.GetElement(Axis_Rev[n].AxisId) as Grid;
								references.Append(new Reference(grid));
								endOnAxis = n;
							}
							endFound = true;
							n = AxisNum_Rev + 2;
						}
						else if (dist <= endMinDist && n <= AxisNum_Rev)
						{
							endMinDist = dist;
							endNearestAxisId = Axis_Rev[n].AxisId;
							endNearestIndex = n;
							endFound = true;
						}
					}
				}
				// The nearest axis is kept only if it is at least 5 from every column side
				// parallel to the wall.
				if (n == AxisNum_Rev + 1 && endFound)
				{
					Floor_Rev[i].Column_Rev[endColumn].GetOutline();
					double columnDist = 9999999999999.0;
					if (MathCal.IfParallel(endWallLine, Floor_Rev[i].Column_Rev[endColumn].Line1, 0.1))
					{
						columnDist = Math.Min(columnDist, MathCal.CalDist(Floor_Rev[i].Column_Rev[endColumn].Line1, Axis_Rev[endNearestIndex].Axis, 0.001));
					}
					if (MathCal.IfParallel(endWallLine, Floor_Rev[i].Column_Rev[endColumn].Line2, 0.1))
					{
						columnDist = Math.Min(columnDist, MathCal.CalDist(Floor_Rev[i].Column_Rev[endColumn].Line2, Axis_Rev[endNearestIndex].Axis, 0.001));
					}
					if (MathCal.IfParallel(endWallLine, Floor_Rev[i].Column_Rev[endColumn].Line3, 0.1))
					{
						columnDist = Math.Min(columnDist, MathCal.CalDist(Floor_Rev[i].Column_Rev[endColumn].Line3, Axis_Rev[endNearestIndex].Axis, 0.001));
					}
					if (MathCal.IfParallel(endWallLine, Floor_Rev[i].Column_Rev[endColumn].Line4, 0.1))
					{
						columnDist = Math.Min(columnDist, MathCal.CalDist(Floor_Rev[i].Column_Rev[endColumn].Line4, Axis_Rev[endNearestIndex].Axis, 0.001));
					}
					if (columnDist >= 5.0)
					{
						Grid nearestGrid = Doc.GetElement(endNearestAxisId) as Grid;
						references.Append(new Reference(nearestGrid));
					}
				}
				// IfSec4 is cleared for modules whose edge node lies at the end node's point, only
				// after a close grid was added.
				if (endOnAxis != 0)
				{
					for (int w = 0; w < Floor_Rev[i].Wall_Rev[j].WallMemberNum; w++)
					{
						int member = Floor_Rev[i].Wall_Rev[j].WallMember[w];
						for (int k = 1; k <= Floor_Rev[i].WallMember_Rev[member].TotalEdgeJd; k++)
						{
							if (Floor_Rev[i].WallMember_Rev[member].EJd[k].ZuJd > 0 && MathCal.IfMatch(Node_Rev[endNode].GetPoint(), Floor_Rev[i].WallMember_Rev[member].EJd[k].GetPoint()))
							{
								Floor_Rev[i].WallMember_Rev[member].EWallModule[1].IfSec4 = false;
								k = Floor_Rev[i].WallMember_Rev[member].TotalEdgeJd + 2;
							}
						}
					}
				}
				// EdgeList3 and, unless IfSec4 is cleared, EdgeList4 of the first module become
				// references, as at the start column.
				for (int w = 0; w < Floor_Rev[i].Wall_Rev[j].WallMemberNum; w++)
				{
					int member = Floor_Rev[i].Wall_Rev[j].WallMember[w];
					for (int k = 1; k <= Floor_Rev[i].WallMember_Rev[member].TotalEdgeJd; k++)
					{
						if (Floor_Rev[i].WallMember_Rev[member].EJd[k].ZuJd <= 0 || !MathCal.IfMatch(Node_Rev[endNode].GetPoint(), Floor_Rev[i].WallMember_Rev[member].EJd[k].GetPoint()))
						{
							continue;
						}
						string stable = null;
						for (int e = 0; e < Floor_Rev[i].WallMember_Rev[member].EWallModule[1].EdgeList3.Count; e++)
						{
							stable = Floor_Rev[i].WallMember_Rev[member].UniqueIdStrIns + StringTable.StringLookup.Get(3924) + Floor_Rev[i].WallMember_Rev[member].UniqueIdStrGeo + StringTable.StringLookup.Get(3952);
							stable = stable + Floor_Rev[i].WallMember_Rev[member].EWallModule[1].EdgeList3[e].ToString() + edgeSuffix;
							try
							{
								Reference edgeRef = Reference.ParseFromStableRepresentation(Doc, stable);
								int same = 0;
								for (int r = 0; r < references.Size; r++)
								{
									if (edgeRef.ConvertToStableRepresentation(Doc) == references[r].ConvertToStableRepresentation(Doc))
									{
										same++;
									}
								}
								if (same == 0)
								{
									references.Append(edgeRef);
								}
							}
							catch
							{
							}
						}
						if (!Floor_Rev[i].WallMember_Rev[member].EWallModule[1].IfSec4)
						{
							continue;
						}
						for (int e = 0; e < Floor_Rev[i].WallMember_Rev[member].EWallModule[1].EdgeList4.Count; e++)
						{
							stable = Floor_Rev[i].WallMember_Rev[member].UniqueIdStrIns + StringTable.StringLookup.Get(3924) + Floor_Rev[i].WallMember_Rev[member].UniqueIdStrGeo + StringTable.StringLookup.Get(3952);
							stable = stable + Floor_Rev[i].WallMember_Rev[member].EWallModule[1].EdgeList4[e].ToString() + edgeSuffix;
							try
							{
								Reference edgeRef = Reference.ParseFromStableRepresentation(Doc, stable);
								int same = 0;
								for (int r = 0; r < references.Size; r++)
								{
									if (edgeRef.ConvertToStableRepresentation(Doc) == references[r].ConvertToStableRepresentation(Doc))
									{
										same++;
									}
								}
								if (same == 0)
								{
									references.Append(edgeRef);
								}
							}
							catch
							{
							}
						}
					}
				}
				Floor_Rev[i].Column_Rev[endColumn].GetOutline();
				CMyLine endMiddle24 = new CMyLine(Floor_Rev[i].Column_Rev[endColumn].Line2.GetMidPt(), Floor_Rev[i].Column_Rev[endColumn].Line4.GetMidPt());
				double endLength2 = Floor_Rev[i].Column_Rev[endColumn].Line2.GetLineLong();
				CMyLine endMiddle13 = new CMyLine(Floor_Rev[i].Column_Rev[endColumn].Line1.GetMidPt(), Floor_Rev[i].Column_Rev[endColumn].Line3.GetMidPt());
				double endLength1 = Floor_Rev[i].Column_Rev[endColumn].Line1.GetLineLong();
				// The side is measured from the start node, the wall's far end, using the same
				// offset and half-length rule.
				if (MathCal.IfParallel(endMiddle24, Floor_Rev[i].Wall_Rev[j].GetLine(), 0.1))
				{
					int side = 0;
					double dist2 = MathCal.CalDist(Floor_Rev[i].Column_Rev[endColumn].Line2, Node_Rev[startNode].GetPoint(), 0.001);
					double dist4 = MathCal.CalDist(Floor_Rev[i].Column_Rev[endColumn].Line4, Node_Rev[startNode].GetPoint(), 0.001);
					if (dist2 > dist4)
					{
						side = 1;
					}
					else
					{
						side = 0;
					}
					CMyLine placeLine = MathCal.GetTheLine(endMiddle13, endMiddle13.GetPoint(true), offset + Convert.ToInt32(endLength1 / 2.0), side);
					try
					{
						dimLine = Line.CreateBound(new XYZ(placeLine.Stx / 304.8, placeLine.Sty / 304.8, 0.0), new XYZ(placeLine.Endx / 304.8, placeLine.Endy / 304.8, 0.0));
					}
					catch
					{
					}
				}
				else
				{
					int side = 0;
					double dist1 = MathCal.CalDist(Floor_Rev[i].Column_Rev[endColumn].Line1, Node_Rev[startNode].GetPoint(), 0.001);
					double dist3 = MathCal.CalDist(Floor_Rev[i].Column_Rev[endColumn].Line3, Node_Rev[startNode].GetPoint(), 0.001);
					if (dist1 > dist3)
					{
						side = 0;
					}
					else
					{
						side = 1;
					}
					CMyLine placeLine = MathCal.GetTheLine(endMiddle24, endMiddle24.GetPoint(true), offset + Convert.ToInt32(endLength2 / 2.0), side);
					try
					{
						dimLine = Line.CreateBound(new XYZ(placeLine.Stx / 304.8, placeLine.Sty / 304.8, 0.0), new XYZ(placeLine.Endx / 304.8, placeLine.Endy / 304.8, 0.0));
					}
					catch
					{
					}
				}
				// With fewer than two references this wall is finished; otherwise the end-column
				// dimension is created in its own transaction.
				if (references.Size < 2)
				{
					continue;
				}
				Autodesk.Revit.DB.Transaction endTransaction = new Autodesk.Revit.DB.Transaction(Doc, StringTable.StringLookup.Get(3958));
				FailureHandlingOptions endFailureHandlingOptions = endTransaction.GetFailureHandlingOptions();
				MyFailuresPreProcessor endFailuresPreProcessor = new MyFailuresPreProcessor();
				endFailureHandlingOptions.SetFailuresPreprocessor(endFailuresPreProcessor);
				endFailureHandlingOptions.SetClearAfterRollback(true);
				endTransaction.SetFailureHandlingOptions(endFailureHandlingOptions);
				endTransaction.Start();
				try
				{
					Dimension dimension = Doc.Create.NewDimension(Doc.ActiveView, dimLine, references);
					try
					{
						// Errors from adjustDimension are ignored; only a failure in creation or
						// Commit rolls this dimension back.
						MathCal.adjustDimension(Doc, dimension, Floor_Rev[i].view_Rev);
					}
					catch
					{
					}
					endTransaction.Commit();
				}
				catch
				{
					endTransaction.RollBack();
				}
			}
		}
	}
}
