/*
 * Gathers elements from a Revit document and links them, using stored model data, into opening and
 * placement records. Execute may first load model data. It then runs four steps in a fixed order:
 * collect opening families and the annotation elements overlapping them, read the openings'
 * parameters, build wall groups, column groups and placement regions from a plan view found by
 * name, and link each region to the wall and column groups it touches. The steps share the
 * instance lists and flags, so CollectPlanElements must fill WallGroups, ColumnGroups, LevelWalls
 * and WallPlacements before AnalyzeWallPlacements reads them. Two static values written by
 * LoadModelData outlive the instance and decide whether later runs reload model data.
 */
using System;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using MessageBox = System.Windows.Forms.MessageBox;
using System.Text.RegularExpressions;
using CommonMethod.CurveUtils;
using CommonBase;
using CommonPackRevitObj;
using WelviVio.Controls;
using WelviVio.Revit;
using Revit.TagPlacement;
using SeismicWallModel;
using ShapeGeometry;
using RoomPlanning;
using HYCodeBase.Math;
using FilledRegionGeometry;
using WallSectionGeometry;
using RebarSchedule;
using StringTable;
using WallDesign;

namespace WallRebarMapping
{
	internal class ReinforcementMapper
	{
		public Document RevitDocument;
		public ExternalCommandData CommandData;
		/// <summary>
		/// Created and loaded in LoadModelData, then handed to ReinMappedToRev; it stays null on an
		/// instance where model data was not loaded.
		/// </summary>
		private CommonWallAssembly.WALL001002 wallReinforcementData;
		/// <summary>
		/// True when Execute received no element list; CollectOpenings then searches the active
		/// view by family name instead of filtering the given elements.
		/// </summary>
		private bool collectAll = false;
		private View targetView = null;
		/// <summary>
		/// Only CheckWallLevels writes it, and only to true, when the lowest wall base lies below
		/// the level from GetLimitLevel(true); nothing in this class clears it again.
		/// </summary>
		private bool hasUpperLimit = false;
		/// <summary>
		/// Set to true by CheckWallLevels using GetLimitLevel(false); it switches on the
		/// whole-document level-wall search in CollectPlanElements and the elevation raise in
		/// AnalyzeWallPlacements.
		/// </summary>
		private bool checkFloorLevel = false;
		private bool isProcessing = false;
		private double levelOffset = 0.0;
		private List<FilledRegionBoundary> wallPlacements;
		private List<List<SeismicWallComponent>> wallGroups;
		private List<SeismicWallComponent> levelWalls;
		private List<List<WallSection>> columnGroups;
		private List<RoomPlanBuilder> openingInfos;
		/// <summary>
		/// Filled by LoadModelData. Only the first entry is read, and its levels are divided by
		/// 0.3048, which turns meters into Revit's internal feet; null when model data was not
		/// loaded, in which case GetLimitLevel yields 0.
		/// </summary>
		private List<CommonPlaneAssembly.CSimTotalFloorHeight> floorHeights;
		/// <summary>
		/// Static, so every instance sees the last value stored by LoadModelData; it starts at 0,
		/// so NeedsModelData asks for a reload until a load stores at least 5.0.
		/// </summary>
		private static double totalWallHeight = 0.0;
		/// <summary>
		/// Static copy of the value ReinMappedToRev returns through its ref argument, rounded by
		/// Convert.ToInt32.
		/// </summary>
		private static int mappingValue = 0;
		/// <summary>
		/// The accessor pairs below only read or write their field; the analysis methods go through
		/// them, so a caller can preset a list or flag before Execute.
		/// </summary>
		public bool IsCollectAll()
		{
			return this.collectAll;
		}
		public void SetCollectAll(bool value)
		{
			this.collectAll = value;
		}
		public View TargetView()
		{
			return this.targetView;
		}
		public void SetTargetView(View value)
		{
			this.targetView = value;
		}
		public bool HasUpperLimit()
		{
			return this.hasUpperLimit;
		}
		public void SetHasUpperLimit(bool value)
		{
			this.hasUpperLimit = value;
		}
		public bool CheckFloorLevel()
		{
			return this.checkFloorLevel;
		}
		public void SetCheckFloorLevel(bool value)
		{
			this.checkFloorLevel = value;
		}
		public bool IsProcessing()
		{
			return this.isProcessing;
		}
		public void SetIsProcessing(bool value)
		{
			this.isProcessing = value;
		}
		public double LevelOffset()
		{
			return this.levelOffset;
		}
		public void SetLevelOffset(double value)
		{
			this.levelOffset = value;
		}
		public List<FilledRegionBoundary> WallPlacements()
		{
			return this.wallPlacements;
		}
		public void SetWallPlacements(List<FilledRegionBoundary> value)
		{
			this.wallPlacements = value;
		}
		public List<List<SeismicWallComponent>> WallGroups()
		{
			return this.wallGroups;
		}
		public void SetWallGroups(List<List<SeismicWallComponent>> value)
		{
			this.wallGroups = value;
		}
		public List<SeismicWallComponent> LevelWalls()
		{
			return this.levelWalls;
		}
		public void SetLevelWalls(List<SeismicWallComponent> value)
		{
			this.levelWalls = value;
		}
		public List<List<WallSection>> ColumnGroups()
		{
			return this.columnGroups;
		}
		public void SetColumnGroups(List<List<WallSection>> value)
		{
			this.columnGroups = value;
		}
		public List<RoomPlanBuilder> OpeningInfos()
		{
			return this.openingInfos;
		}
		public void SetOpeningInfos(List<RoomPlanBuilder> value)
		{
			this.openingInfos = value;
		}
		public static double TotalWallHeight()
		{
			return ReinforcementMapper.totalWallHeight;
		}
		public static void SetTotalWallHeight(double value)
		{
			ReinforcementMapper.totalWallHeight = value;
		}
		public static int MappingValue()
		{
			return ReinforcementMapper.mappingValue;
		}
		public static void SetMappingValue(int value)
		{
			ReinforcementMapper.mappingValue = value;
		}
		/// <summary>
		/// Only three lists are created here; LevelWalls and ColumnGroups stay null until
		/// CollectPlanElements reaches them, and floorHeights until LoadModelData runs.
		/// </summary>
		public ReinforcementMapper(Document document, ExternalCommandData commandData)
		{
			this.RevitDocument = document;
			this.CommandData = commandData;
			this.SetWallPlacements(new List<FilledRegionBoundary>());
			this.SetWallGroups(new List<List<SeismicWallComponent>>());
			this.SetOpeningInfos(new List<RoomPlanBuilder>());
		}
		/// <summary>
		/// Returns false only when loading model data fails or any of the four steps throws; the
		/// boolean results of the steps themselves are not checked, so an early false from
		/// CollectPlanElements still ends in true.
		/// </summary>
		public bool Execute(List<Element> elements = null)
		{
			bool needsModelData = false;
			bool result;
			// With no element list everything is collected from the view and model data is always
			// loaded; with a list, NeedsModelData decides from the static wall height and the
			// first wall's parameter.
			if (elements == null)
			{
				this.SetCollectAll(true);
				needsModelData = true;
			}
			else
			{
				this.SetCollectAll(false);
				needsModelData = this.NeedsModelData();
			}
			if (needsModelData)
			{
				try
				{
					if (!this.LoadModelData())
					{
						result = false;
						return result;
					}
				}
				catch (Exception ex)
				{
					HYMessageBox.Show(StringLookup.SWmYZkA9lr(8860));
					result = false;
					return result;
				}
			}
			// Order matters: openings must exist before their parameters are read, and
			// CollectPlanElements must fill the wall, column and placement lists that
			// AnalyzeWallPlacements consumes.
			try
			{
				this.CollectOpenings(elements);
				this.ReadOpeningParameters();
				this.CollectPlanElements();
				this.AnalyzeWallPlacements();
			}
			catch (Exception ex2)
			{
				result = false;
				return result;
			}
			result = true;
			return result;
		}
		/// <summary>
		/// Finds the target plan view, groups its walls and columns, and builds the placement
		/// regions with their attached detail items and tags. Returns false when no plan view
		/// matches or the view has no detail components; in both cases the remaining lists keep
		/// their previous contents.
		/// </summary>
		private bool CollectPlanElements()
		{
			this.SetIsProcessing(true);
			string text = this.RevitDocument.ActiveView.Name;
			// The target view's name is the active view's name with one fixed substring replaced;
			// the first ViewPlan whose name is exactly equal wins.
			text = text.Replace(StringLookup.SWmYZkA9lr(14864), StringLookup.SWmYZkA9lr(14880));
			foreach (Element element in new FilteredElementCollector(this.RevitDocument).OfCategory(BuiltInCategory.OST_Views).OfClass(typeof(ViewPlan)))
			{
				if (element.Name == text)
				{
					this.SetTargetView(element as View);
					break;
				}
			}
			bool result;
			if (this.TargetView() == null)
			{
				result = false;
			}
			else
			{
				// Each wall is compared only with the first member of every existing group using
				// MatchesLocation with a 0.03 tolerance. The loop does not stop at a match, so a
				// wall that matches several first members joins each of those groups, and a wall
				// that matches none starts a new group.
				this.SetWallGroups(new List<List<SeismicWallComponent>>());
				List<Element> walls = this.GetViewElements(BuiltInCategory.OST_Walls, this.TargetView());
				foreach (Element wallElement in walls)
				{
					SeismicWallComponent component = new SeismicWallComponent(wallElement, this.RevitDocument);
					bool isNewGroup = true;
					for (int i = 0; i < this.WallGroups().Count; i++)
					{
						if (this.WallGroups()[i][0].MatchesLocation(component, 0.03))
						{
							this.WallGroups()[i].Add(component);
							isNewGroup = false;
						}
					}
					if (isNewGroup)
					{
						List<SeismicWallComponent> group = new List<SeismicWallComponent>
						{
							component
						};
						this.WallGroups().Add(group);
					}
				}
				// One profile is looked up per group, from the first member's centerline, and
				// copied onto all members, so every member of a group shares that first member's
				// profile.
				ElementTagPlacer tagPlacer = new ElementTagPlacer(this.TargetView(), this.RevitDocument);
				foreach (List<SeismicWallComponent> group in this.WallGroups())
				{
					DuctSection profile = tagPlacer.FindNearestStyle(group[0].GetCenterline());
					foreach (SeismicWallComponent member in group)
					{
						member.SetComponentProfile(profile);
					}
				}
				// Columns are grouped like walls, by IsCodirectionalWith against each group's
				// first member. A column whose WallSection cannot be built is skipped without a
				// message.
				this.SetColumnGroups(new List<List<WallSection>>());
				foreach (Element columnElement in this.GetViewElements(BuiltInCategory.OST_StructuralColumns, this.TargetView()))
				{
					WallSection section = null;
					try
					{
						section = new WallSection(columnElement, this.RevitDocument);
					}
					catch (Exception ex)
					{
						continue;
					}
					bool isNewColumnGroup = true;
					for (int j = 0; j < this.ColumnGroups().Count; j++)
					{
						if (this.ColumnGroups()[j][0].IsCodirectionalWith(section))
						{
							this.ColumnGroups()[j].Add(section);
							isNewColumnGroup = false;
						}
					}
					if (isNewColumnGroup)
					{
						List<WallSection> columnGroup = new List<WallSection>
						{
							section
						};
						this.ColumnGroups().Add(columnGroup);
					}
				}
				// Must run after the wall groups exist, because it reads the first group's base
				// heights to set the two level flags tested just below and in
				// AnalyzeWallPlacements.
				this.CheckWallLevels();
				this.SetLevelWalls(new List<SeismicWallComponent>());
				if (this.CheckFloorLevel())
				{
					double fixedLevel = 0.0;
					if (this.floorHeights != null && this.floorHeights.Count != 0)
					{
						fixedLevel = Convert.ToDouble(this.floorHeights[0].FixedEndLevel);
					}
					// The fixed level is divided by 0.3048 to turn meters into feet. With no floor
					// data it stays 0, so walls on a level at elevation 0 (within 0.2) are
					// collected.
					fixedLevel /= 0.3048;
					foreach (Element wallElement in this.GetDocumentElements(BuiltInCategory.OST_Walls))
					{
						Level level = this.RevitDocument.GetElement(wallElement.LevelId) as Level;
						// This search covers the whole document, not just the target view. A wall
						// qualifies when its level's elevation is within 0.2 feet of the fixed
						// level.
						if (level != null && MathUtility.IsEqual(fixedLevel, level.Elevation, 0.2))
						{
							SeismicWallComponent levelWall = new SeismicWallComponent(wallElement, this.RevitDocument);
							this.LevelWalls().Add(levelWall);
						}
					}
				}
				List<Element> detailItems = this.GetViewElements(BuiltInCategory.OST_DetailComponents, this.TargetView());
				if (detailItems.Count == 0)
				{
					result = false;
				}
				else
				{
					this.SetWallPlacements(new List<FilledRegionBoundary>());
					// Items of the placement type become FilledRegionBoundary records and are
					// removed from detailItems; k is decremented so the element shifted into slot
					// k after RemoveAt is not skipped.
					for (int k = 0; k < detailItems.Count; k++)
					{
						if (this.RevitDocument.GetElement(detailItems[k].GetTypeId()).Name == StringLookup.SWmYZkA9lr(9604))
						{
							FilledRegionBoundary placement = new FilledRegionBoundary(detailItems[k]);
							this.WallPlacements().Add(placement);
							detailItems.RemoveAt(k);
							k--;
						}
					}
					// Only the remaining detail items of a second type name are attached, and only
					// where SharesEdgeWith holds; an item can attach to several placements.
					for (int l = 0; l < this.WallPlacements().Count; l++)
					{
						this.WallPlacements()[l].SetRegionElements(new List<Element>());
						foreach (Element detailItem in detailItems)
						{
							if (this.RevitDocument.GetElement(detailItem.GetTypeId()).Name == StringLookup.SWmYZkA9lr(14900) && this.WallPlacements()[l].SharesEdgeWith(detailItem))
							{
								this.WallPlacements()[l].AddRegion(detailItem);
							}
						}
					}
					List<Element> tags = this.GetFamilyInstances(StringLookup.SWmYZkA9lr(2968), this.TargetView(), true);
					for (int m = 0; m < this.WallPlacements().Count; m++)
					{
						// For each placement the first tag is taken that lies within 10 feet of
						// the centroid and on the boundary outline within 0.2, with the tag point
						// first moved to the centroid's height.
						double maxDistance = 10.0;
						Element matchedTag = null;
						for (int n = 0; n < tags.Count; n++)
						{
							XYZ tagPoint = this.GetTagPoint(tags[n]);
							tagPoint = CommonMethod.XYZUtils.SetPointZValue(tagPoint, this.WallPlacements()[m].GetCentroid().Z);
							if (this.WallPlacements()[m].GetCentroid().DistanceTo(tagPoint) <= maxDistance && ReinforcementMapper.IsPointOnOutline(tagPoint, this.WallPlacements()[m].CreateBoundaryLines(), 0.2))
							{
								matchedTag = tags[n];
								break;
							}
						}
						// Called with null when no tag matched. A matched tag is removed from the
						// pool so it can serve only one placement, which makes placement order
						// decide contested tags.
						this.WallPlacements()[m].UpdateFromFamilyInstance(matchedTag);
						if (matchedTag != null)
						{
							tags.Remove(matchedTag);
						}
					}
					result = true;
				}
			}
			return result;
		}
		/// <summary>
		/// Links each placement region to wall groups, boundary lines, elevation, grade, category
		/// and column groups in five passes over WallPlacements. Returns false, with placements
		/// untouched, when there are no wall groups.
		/// </summary>
		private bool AnalyzeWallPlacements()
		{
			bool result;
			if (this.WallGroups().Count == 0)
			{
				result = false;
			}
			else
			{
				for (int i = 0; i < this.WallPlacements().Count; i++)
				{
					// Pass 1: for every wall group whose first member's centerline meets any
					// outline edge, flags[j] records whether both centerline endpoints give
					// IsPointInCurves results other than -1. Groups that do not meet the outline
					// get no entry at all.
					this.WallPlacements()[i].SetFlagsById(new Dictionary<int, bool>());
					List<Curve> outline = new List<Curve>();
					foreach (Line line in this.WallPlacements()[i].CreateBoundaryLines())
					{
						outline.Add(line);
					}
					for (int j = 0; j < this.WallGroups().Count; j++)
					{
						bool intersects = false;
						foreach (Curve curve in outline)
						{
							List<XYZ> points = CurveIntersect.IntersectPoints(curve, this.WallGroups()[j][0].GetCenterline(), false, false);
							if (points != null && points.Count != 0)
							{
								intersects = true;
								break;
							}
						}
						if (intersects)
						{
							bool startInside = PointInCurves.IsPointInCurves(this.WallGroups()[j][0].GetCenterlinePoints()[0], outline, 0.0) != -1;
							bool endInside = PointInCurves.IsPointInCurves(this.WallGroups()[j][0].GetCenterlinePoints()[1], outline, 0.0) != -1;
							this.WallPlacements()[i].GetFlagsById().Add(j, startInside && endInside);
						}
					}
				}
				// Pass 2 rebuilds the boundary lines from scratch, using only groups flagged
				// false, that is walls that meet the outline without both ends passing the pass-1
				// test.
				for (int k = 0; k < this.WallPlacements().Count; k++)
				{
					this.WallPlacements()[k].SetBoundaryLines(new List<Line>());
					if (this.WallPlacements()[k].GetFlagsById() != null && this.WallPlacements()[k].GetFlagsById().Count != 0)
					{
						List<Line> boundaryLines = this.WallPlacements()[k].CreateBoundaryLines();
						List<Curve> outline = new List<Curve>();
						foreach (Line boundaryLine in boundaryLines)
						{
							outline.Add(boundaryLine);
						}
						foreach (KeyValuePair<int, bool> entry in this.WallPlacements()[k].GetFlagsById())
						{
							if (!entry.Value)
							{
								Line centerline = this.WallGroups()[entry.Key][0].GetCenterline();
								foreach (Line boundaryLine in boundaryLines)
								{
									List<XYZ> crossings = CurveIntersect.IntersectPointsWithoutEnd(centerline, boundaryLine);
									// A boundary line without an interior crossing is still used
									// when the wall ends on it: the joint must lie at a centerline
									// end within 0.01, and a probe point stepped from that end
									// into the wall must not test 1 against the outline.
									if (crossings == null || crossings.Count == 0)
									{
										XYZ joint = ReinforcementMapper.FindCurveJoint(centerline, boundaryLine, 0.001);
										if (joint == null || !PointInCurves.IsPointOnCurve2End(centerline, joint, 0.01))
										{
											continue;
										}
										XYZ probe = XYZ.Zero;
										XYZ direction = centerline.Direction;
										double offset = 0.19685039370078738;
										// The probe goes forward along Direction when the joint is
										// the centerline origin and backward otherwise, so it
										// always lands on the wall's own length. For example, a
										// centerline starting at the joint with Direction (1,0,0)
										// gives a probe at the joint plus (0.19685,0,0).
										if (centerline.Origin.DistanceTo(joint) < 0.01)
										{
											probe = joint + direction * offset;
										}
										else
										{
											probe = joint - direction * offset;
										}
										if (PointInCurves.IsPointInCurves(probe, outline, 0.0) == 1)
										{
											continue;
										}
									}
									// The wall's view edges that meet this boundary line and are
									// not parallel to it supply the hit points; after collinear
									// points are removed, fewer than two left means the full
									// boundary line is kept instead.
									Line edgeLine = boundaryLine;
									List<Line> wallEdges = this.WallGroups()[entry.Key][0].GetViewEdgeLines(this.TargetView());
									List<Line> hitEdges = new List<Line>();
									List<XYZ> hitPoints = new List<XYZ>();
									for (int l = 0; l < wallEdges.Count; l++)
									{
										XYZ edgeJoint = ReinforcementMapper.FindCurveJoint(boundaryLine, wallEdges[l], 0.001);
										if (edgeJoint != null && !this.IsParallel(boundaryLine, wallEdges[l]))
										{
											hitEdges.Add(wallEdges[l]);
											hitPoints.Add(edgeJoint);
										}
									}
									hitPoints = RoomPlanBuilder.RemoveCollinearPoints(hitPoints);
									if (hitPoints.Count < 2)
									{
										this.WallPlacements()[k].GetBoundaryLines().Add(edgeLine);
									}
									else
									{
										try
										{
											// The segment runs between the first two hit points. A
											// side point is placed at the midpoint, offset 0.1673
											// along the direction rotated by minus pi/2 radians;
											// when that point tests 1 against the outline, the
											// segment is reversed so its orientation depends on
											// which side the region lies.
											XYZ along = (hitPoints[1] - hitPoints[0]).Normalize();
											XYZ normal = CommonMethod.XYZUtils.RotateVect(-1.5707963267948966, along, null);
											XYZ sidePoint = (hitPoints[1] + hitPoints[0]) / 2.0 + normal * 0.16732283464566927;
											edgeLine = Line.CreateBound(hitPoints[0], hitPoints[1]);
											if (PointInCurves.IsPointInCurves(sidePoint, outline, 0.0) == 1)
											{
												edgeLine = Line.CreateBound(hitPoints[1], hitPoints[0]);
											}
											// Any exception while building the segment, such as
											// two hit points too close for Line.CreateBound, drops
											// this one segment silently. The same boundary line
											// can add segments for several wall groups.
											this.WallPlacements()[k].GetBoundaryLines().Add(edgeLine);
										}
										catch (Exception ex)
										{
										}
									}
								}
							}
						}
					}
				}
				// Pass 3: the elevation is the largest GetDamping over every member of every
				// flagged group, whether flagged true or false. Grade and category come from the
				// first member of the group named by the dictionary's first entry.
				for (int m = 0; m < this.WallPlacements().Count; m++)
				{
					if (this.WallPlacements()[m].GetFlagsById().Count != 0)
					{
						double maxDamping = 0.0;
						foreach (KeyValuePair<int, bool> entry in this.WallPlacements()[m].GetFlagsById())
						{
							foreach (SeismicWallComponent component in this.WallGroups()[entry.Key])
							{
								maxDamping = Math.Max(maxDamping, component.GetDamping());
							}
						}
						SeismicWallComponent firstComponent = this.WallGroups()[this.WallPlacements()[m].GetFlagsById().First<KeyValuePair<int, bool>>().Key].First<SeismicWallComponent>();
						this.WallPlacements()[m].SetElevation(maxDamping);
						this.WallPlacements()[m].SetIndex(firstComponent.GetSeismicGrade());
						this.WallPlacements()[m].SetSeismicComponent(firstComponent.GetComponentCategory());
					}
				}
				// Pass 4, only when the floor-level flag is set: an elevation is raised, never
				// lowered, to the largest damping among level walls whose centerline meets the
				// outline. This also applies to placements that have no flagged groups.
				if (this.CheckFloorLevel() && this.LevelWalls().Count > 0)
				{
					foreach (FilledRegionBoundary placement in this.WallPlacements())
					{
						List<Curve> outline = new List<Curve>();
						foreach (Line line in placement.CreateBoundaryLines())
						{
							outline.Add(line);
						}
						double maxLevelDamping = 0.0;
						foreach (SeismicWallComponent levelWall in this.LevelWalls())
						{
							bool touches = false;
							foreach (Curve curve in outline)
							{
								List<XYZ> points = CurveIntersect.IntersectPoints(curve, levelWall.GetCenterline(), false, false);
								if (points != null && points.Count != 0)
								{
									touches = true;
									break;
								}
							}
							if (touches && maxLevelDamping < levelWall.GetDamping())
							{
								maxLevelDamping = levelWall.GetDamping();
							}
						}
						if (placement.GetElevation() < maxLevelDamping)
						{
							placement.SetElevation(maxLevelDamping);
						}
					}
				}
				// Pass 5 stores indexes into ColumnGroups, not element ids, for each column group
				// whose first member's center point tests 1 against the outline.
				for (int p = 0; p < this.WallPlacements().Count; p++)
				{
					this.WallPlacements()[p].SetElementIds(new List<int>());
					if (this.ColumnGroups().Count != 0)
					{
						List<Curve> outline = new List<Curve>();
						foreach (Line line in this.WallPlacements()[p].CreateBoundaryLines())
						{
							outline.Add(line);
						}
						for (int c = 0; c < this.ColumnGroups().Count; c++)
						{
							if (PointInCurves.IsPointInCurves(this.ColumnGroups()[c][0].CenterPoint, outline, 0.0) == 1)
							{
								this.WallPlacements()[p].GetElementIds().Add(c);
							}
						}
					}
				}
				result = true;
			}
			return result;
		}
		/// <summary>
		/// Builds one OpeningInfos record per whole opening instance and two per split instance,
		/// then attaches to each record every detail line and annotation family whose view bounding
		/// box overlaps its bounds. Records are appended to the existing list, so a second call on
		/// the same instance keeps the earlier ones.
		/// </summary>
		private bool CollectOpenings(List<Element> elements)
		{
			List<Element> list = new List<Element>();
			View activeView = this.RevitDocument.ActiveView;
			if (this.IsCollectAll())
			{
				list = this.GetFamilyInstances(StringLookup.SWmYZkA9lr(2896), activeView, true);
			}
			else
			{
				// With an explicit list, only the given elements whose name equals the family name
				// are used, so the list may hold unrelated elements.
				list = new List<Element>(elements);
			}
			foreach (Element element in list)
			{
				if (element.Name == StringLookup.SWmYZkA9lr(2896))
				{
					RoomPlanBuilder opening = new RoomPlanBuilder();
					opening.SetSelectedFamily(element as FamilyInstance);
					opening.SetSequenceNumber(0);
					opening.SetBounds(element.get_BoundingBox(activeView));
					this.OpeningInfos().Add(opening);
				}
			}
			if (this.IsCollectAll())
			{
				list = this.GetFamilyInstances(StringLookup.SWmYZkA9lr(9488), activeView, true);
			}
			else
			{
				list = new List<Element>(elements);
			}
			foreach (Element element in list)
			{
				if (element.Name == StringLookup.SWmYZkA9lr(9488))
				{
					// A split opening becomes two records with sequence numbers -1 and 1 whose
					// boxes are the left and right halves in X. For example, Min (0,0,0) and Max
					// (10,4,3) give a left box X 0 to 5 and a right box X 5 to 10, both keeping
					// full Y and Z ranges.
					BoundingBoxXYZ boundingBox = element.get_BoundingBox(activeView);
					XYZ max = boundingBox.Max;
					XYZ min = boundingBox.Min;
					RoomPlanBuilder halfOpening = new RoomPlanBuilder();
					halfOpening.SetSelectedFamily(element as FamilyInstance);
					halfOpening.SetSequenceNumber(-1);
					XYZ middleMax = new XYZ((max.X + min.X) * 0.5, max.Y, max.Z);
					BoundingBoxXYZ leftBox = new BoundingBoxXYZ
					{
						Max = middleMax,
						Min = min
					};
					halfOpening.SetBounds(leftBox);
					this.OpeningInfos().Add(halfOpening);
					halfOpening = new RoomPlanBuilder();
					halfOpening.SetSelectedFamily(element as FamilyInstance);
					halfOpening.SetSequenceNumber(1);
					XYZ middleMin = new XYZ((max.X + min.X) * 0.5, min.Y, min.Z);
					BoundingBoxXYZ rightBox = new BoundingBoxXYZ
					{
						Max = max,
						Min = middleMin
					};
					halfOpening.SetBounds(rightBox);
					this.OpeningInfos().Add(halfOpening);
				}
			}
			// Only detail lines whose line style has one fixed name are kept as candidates for the
			// opening outlines.
			list = this.GetViewElements(BuiltInCategory.OST_Lines, activeView);
			List<Element> styledLines = new List<Element>();
			foreach (Element element in list)
			{
				if (element is DetailLine)
				{
					CurveElement curveElement = element as DetailLine;
					if (curveElement.LineStyle is GraphicsStyle && curveElement.LineStyle.Name == StringLookup.SWmYZkA9lr(9520))
					{
						styledLines.Add(element);
					}
				}
			}
			list = styledLines;
			// Every attached list is recreated per record and filled by bounding-box overlap
			// alone, so one element can be attached to several records, for instance to both
			// halves of a split opening.
			for (int i = 0; i < this.OpeningInfos().Count; i++)
			{
				this.OpeningInfos()[i].SetDetailLines(new List<DetailLine>());
				foreach (Element element in list)
				{
					if (this.OpeningInfos()[i].IsOverlappingBounds(element.get_BoundingBox(activeView)))
					{
						this.OpeningInfos()[i].GetDetailLines().Add(element as DetailLine);
					}
				}
			}
			list = this.GetFamilyInstances(StringLookup.SWmYZkA9lr(11516), activeView, true);
			for (int j = 0; j < this.OpeningInfos().Count; j++)
			{
				this.OpeningInfos()[j].SetFurniture(new List<FamilyInstance>());
				foreach (Element element in list)
				{
					if (this.OpeningInfos()[j].IsOverlappingBounds(element.get_BoundingBox(activeView)))
					{
						this.OpeningInfos()[j].GetFurniture().Add(element as FamilyInstance);
					}
				}
			}
			list = this.GetFamilyInstances(StringLookup.SWmYZkA9lr(9398), activeView, true);
			for (int k = 0; k < this.OpeningInfos().Count; k++)
			{
				this.OpeningInfos()[k].SetMarkers(new List<FamilyInstance>());
				foreach (Element element in list)
				{
					if (this.OpeningInfos()[k].IsOverlappingBounds(element.get_BoundingBox(activeView)))
					{
						this.OpeningInfos()[k].GetMarkers().Add(element as FamilyInstance);
					}
				}
			}
			list = this.GetFamilyInstances(StringLookup.SWmYZkA9lr(10076), activeView, true);
			list.AddRange(this.GetFamilyInstances(StringLookup.SWmYZkA9lr(11112), activeView, true));
			// This third family name is matched by substring rather than exact name, so every
			// symbol whose name contains it contributes instances.
			list.AddRange(this.GetFamilyInstances(StringLookup.SWmYZkA9lr(10248), activeView, false));
			for (int l = 0; l < this.OpeningInfos().Count; l++)
			{
				this.OpeningInfos()[l].SetRoomTags(new List<FamilyInstance>());
				foreach (Element element in list)
				{
					if (this.OpeningInfos()[l].IsOverlappingBounds(element.get_BoundingBox(activeView)))
					{
						this.OpeningInfos()[l].GetRoomTags().Add(element as FamilyInstance);
					}
				}
			}
			list = this.GetFamilyInstances(StringLookup.SWmYZkA9lr(11132), activeView, true);
			for (int m = 0; m < this.OpeningInfos().Count; m++)
			{
				this.OpeningInfos()[m].SetBoundaryMarkers(new List<FamilyInstance>());
				foreach (Element element in list)
				{
					try
					{
						// Boundary markers must also belong to a family with one fixed name; an
						// element that is not a FamilyInstance, or whose symbol or family cannot
						// be read, is skipped through the catch.
						if (((element as FamilyInstance).Symbol.Family as Element).Name != StringLookup.SWmYZkA9lr(11218))
						{
							continue;
						}
					}
					catch (Exception ex)
					{
						continue;
					}
					if (this.OpeningInfos()[m].IsOverlappingBounds(element.get_BoundingBox(activeView)))
					{
						this.OpeningInfos()[m].GetBoundaryMarkers().Add(element as FamilyInstance);
					}
				}
			}
			list = this.GetFamilyInstances(StringLookup.SWmYZkA9lr(14272), activeView, true);
			list.AddRange(this.GetFamilyInstances(StringLookup.SWmYZkA9lr(9466), activeView, true));
			for (int n = 0; n < this.OpeningInfos().Count; n++)
			{
				this.OpeningInfos()[n].SetPointMarkers(new List<FamilyInstance>());
				foreach (Element element in list)
				{
					if (this.OpeningInfos()[n].IsOverlappingBounds(element.get_BoundingBox(activeView)))
					{
						this.OpeningInfos()[n].GetPointMarkers().Add(element as FamilyInstance);
					}
				}
			}
			list = this.GetFamilyInstances(StringLookup.SWmYZkA9lr(9384), activeView, true);
			for (int p = 0; p < this.OpeningInfos().Count; p++)
			{
				this.OpeningInfos()[p].SetWallInstances(new List<FamilyInstance>());
				foreach (Element element in list)
				{
					if (this.OpeningInfos()[p].IsOverlappingBounds(element.get_BoundingBox(activeView)))
					{
						this.OpeningInfos()[p].GetWallInstances().Add(element as FamilyInstance);
					}
				}
			}
			return true;
		}
		/// <summary>
		/// Reads each record's parameters from its family instance and builds its derived geometry.
		/// Any exception here, for example from a missing parameter or unparsable text, propagates
		/// to Execute, which then returns false.
		/// </summary>
		private bool ReadOpeningParameters()
		{
			for (int i = 0; i < this.OpeningInfos().Count; i++)
			{
				string suffix = "";
				// The suffix is appended to the parameter names, so halves -1 and 1 of a split
				// opening read their own parameter set, while whole openings use the base names.
				switch (this.OpeningInfos()[i].GetSequenceNumber())
				{
				case 0:
					suffix = "";
					break;
				case -1:
					suffix = StringLookup.SWmYZkA9lr(14926);
					break;
				case 1:
					suffix = StringLookup.SWmYZkA9lr(14936);
					break;
				default:
					suffix = "";
					break;
				}
				this.OpeningInfos()[i].SetLabel(this.OpeningInfos()[i].GetSelectedFamily().UniqueId);
				Parameter parameter = this.OpeningInfos()[i].GetSelectedFamily().GetParameter(StringLookup.SWmYZkA9lr(3686));
				this.OpeningInfos()[i].SetDescription(parameter.AsString());
				// Sets the complete flag only when the description contains a fixed marker;
				// nothing here sets it back to false.
				if (this.OpeningInfos()[i].GetDescription().Contains(StringLookup.SWmYZkA9lr(11480)))
				{
					this.OpeningInfos()[i].SetComplete(true);
				}
				parameter = this.OpeningInfos()[i].GetSelectedFamily().GetParameter(StringLookup.SWmYZkA9lr(7000) + suffix);
				this.OpeningInfos()[i].SetWeights(this.ParseSizePair(parameter.AsString()));
				parameter = this.OpeningInfos()[i].GetSelectedFamily().GetParameter(StringLookup.SWmYZkA9lr(7012) + suffix);
				this.OpeningInfos()[i].SetZones(RebarBar.ParseList(parameter.AsString()));
				parameter = this.OpeningInfos()[i].GetSelectedFamily().GetParameter(StringLookup.SWmYZkA9lr(7028) + suffix);
				this.OpeningInfos()[i].SetAnchor(new DuctSection(parameter.AsString()));
				// These builders run last because they work on the detail lines, markers and tags
				// attached in CollectOpenings and on the values just read.
				this.OpeningInfos()[i].BuildOutlineFromDetailLines();
				this.OpeningInfos()[i].BuildZonesFromMarkers();
				this.OpeningInfos()[i].AssignRoomsToView(this.RevitDocument.ActiveView);
				this.OpeningInfos()[i].BuildWallLines();
			}
			return true;
		}
		/// <summary>
		/// Finds the lowest base height in the first wall group and compares it with two limit
		/// levels from the floor data. Returns false without touching the flags when there are no
		/// groups or the first group is empty.
		/// </summary>
		private bool CheckWallLevels()
		{
			bool result;
			if (this.WallGroups().Count < 1 || this.WallGroups().First<List<SeismicWallComponent>>().Count < 1)
			{
				result = false;
			}
			else
			{
				double lowestBase = this.WallGroups().First<List<SeismicWallComponent>>().First<SeismicWallComponent>().GetBaseHeight();
				foreach (SeismicWallComponent component in this.WallGroups().First<List<SeismicWallComponent>>())
				{
					if (lowestBase > component.GetBaseHeight())
					{
						lowestBase = component.GetBaseHeight();
					}
				}
				// When floor data is missing both limits are 0, so the flags are set only if the
				// lowest base is below 0.
				double limitLevel = this.GetLimitLevel(true);
				if (lowestBase < limitLevel)
				{
					this.SetHasUpperLimit(true);
				}
				limitLevel = this.GetLimitLevel(false);
				if (lowestBase < limitLevel)
				{
					this.SetCheckFloorLevel(true);
				}
				result = true;
			}
			return result;
		}
		/// <summary>
		/// Collects instances, visible in the given view, of every family symbol whose name equals
		/// the given name, or contains it when exactMatch is false. Returns an empty list when no
		/// symbol matches, and one collector pass is made per matching symbol.
		/// </summary>
		private List<Element> GetFamilyInstances(string familyName, View view, bool exactMatch = true)
		{
			List<Element> list = new List<Element>();
			FilteredElementCollector filteredElementCollector = new FilteredElementCollector(this.RevitDocument);
			filteredElementCollector = filteredElementCollector.OfClass(typeof(FamilySymbol));
			List<ElementId> symbolIds = new List<ElementId>();
			foreach (Element element in filteredElementCollector)
			{
				if (exactMatch)
				{
					if (element.Name == familyName)
					{
						symbolIds.Add(element.Id);
					}
				}
				else if (element.Name.Contains(familyName))
				{
					symbolIds.Add(element.Id);
				}
			}
			if (symbolIds.Count == 0)
			{
				return list;
			}
			foreach (ElementId id in symbolIds)
			{
				filteredElementCollector = new FilteredElementCollector(this.RevitDocument, view.Id);
				FamilyInstanceFilter filter = new FamilyInstanceFilter(this.RevitDocument, id);
				list.AddRange(filteredElementCollector.WherePasses(filter).ToList<Element>());
			}
			return list;
		}
		/// <summary>
		/// A collector built with the view id returns only elements visible in that view.
		/// </summary>
		private List<Element> GetViewElements(BuiltInCategory category, View view)
		{
			FilteredElementCollector filteredElementCollector = new FilteredElementCollector(this.RevitDocument, view.Id);
			ElementCategoryFilter filter = new ElementCategoryFilter(category);
			return filteredElementCollector.WherePasses(filter).ToList<Element>();
		}
		/// <summary>
		/// Same category filter over the whole document, regardless of view.
		/// </summary>
		private List<Element> GetDocumentElements(BuiltInCategory category)
		{
			FilteredElementCollector filteredElementCollector = new FilteredElementCollector(this.RevitDocument);
			ElementCategoryFilter filter = new ElementCategoryFilter(category);
			return filteredElementCollector.WherePasses(filter).ToList<Element>();
		}
		private double[] ParseSizePair(string text)
		{
			double first = 0.0;
			double second = 0.0;
			string[] source = Regex.Split(text, StringLookup.SWmYZkA9lr(3796));
			if (source.Count<string>() == 2)
			{
				source[0] = source[0].Replace(StringLookup.SWmYZkA9lr(782), "");
				source[1] = source[1].Replace(StringLookup.SWmYZkA9lr(782), "");
				first = Convert.ToDouble(source[0]) / 0.3048;
				second = Convert.ToDouble(source[1]) / 0.3048;
			}
			return new double[]
			{
				first,
				second
			};
		}
		/// <summary>
		/// Runs the data loaders in sequence, then calls ReinMappedToRev with the active model
		/// entry and stores floor heights and the two static values. For the first two loaders a
		/// missing model path is passed over and only a failed load returns false; for the two wall
		/// loaders a missing path returns false.
		/// </summary>
		private bool LoadModelData()
		{
			CommonPlaneAssembly.PLANE001001 plane = new CommonPlaneAssembly.PLANE001001();
			if (plane.GetRevitModelPath(this.RevitDocument, this.CommandData, false) && !plane.LoadModelRelateData(false))
			{
				return false;
			}
			if (plane.ModelRelate.Count == 0)
			{
				HYMessageBox.Show(StringLookup.SWmYZkA9lr(8890));
				return false;
			}
			CommonPlaneAssembly.PLANE002001 plan = new CommonPlaneAssembly.PLANE002001();
			if (plan.GetRevitModelPath(this.RevitDocument, this.CommandData, false) && !plan.LoadData())
			{
				return false;
			}
			CommonWallAssembly.WALL001001 wall = new CommonWallAssembly.WALL001001();
			if (wall.GetRevitModelPath(this.RevitDocument, this.CommandData, true))
			{
				if (!wall.LoadData())
				{
					MessageBox.Show(StringLookup.SWmYZkA9lr(8904));
					return true;
				}
			}
			else
			{
				bool result = false;
				return result;
			}
			this.wallReinforcementData = new CommonWallAssembly.WALL001002();
			if (this.wallReinforcementData.GetRevitModelPath(this.RevitDocument, this.CommandData, true))
			{
				if (!this.wallReinforcementData.LoadData())
				{
					MessageBox.Show(StringLookup.SWmYZkA9lr(8934));
					return true;
				}
			}
			else
			{
				bool result = false;
				return result;
			}
			// The window rectangle must be read before the project's window object can be built;
			// if reading it throws, a message is shown and loading stops with false.
			CSimWallProject csimWallProject = new CSimWallProject(this.CommandData);
			Rectangle_Structure rectangle_Structure = null;
			try
			{
				rectangle_Structure = PubMathMethod.GetWindowRectangle(this.CommandData);
			}
			catch
			{
				MessageBox.Show(StringLookup.SWmYZkA9lr(8966));
				bool result = false;
				return result;
			}
			csimWallProject.MyWinPro = new CommonBaseAssembly.TheWindows(rectangle_Structure);
			double mappedValue = 0.0;
			int activeIndex = 0;
			// The first entry marked active is used; if none is marked, index 0 is used, which the
			// earlier empty check makes valid.
			for (int i = 0; i < plane.ModelRelate.Count; i++)
			{
				if (plane.ModelRelate[i].IfActiv)
				{
					activeIndex = i;
					break;
				}
			}
			this.floorHeights = csimWallProject.ReinMappedToRev(this.RevitDocument, this.CommandData, plane, plan, plane.ModelRelate[activeIndex], this.wallReinforcementData, ref mappedValue);
			ReinforcementMapper.SetTotalWallHeight(csimWallProject.TotalInfo.SWH);
			// Convert.ToInt32 rounds to the nearest integer with halves going to even, so 3.7
			// becomes 4 and 2.5 becomes 2.
			ReinforcementMapper.SetMappingValue(Convert.ToInt32(mappedValue));
			return true;
		}
		/// <summary>
		/// Walks the first floor-height list until an entry satisfies
		/// Greaterthan_Or_Equal(fixedLevel, floorLevel, 1.0), then counts the following entries
		/// down from Num3 (upper) or Num2. For example, floor levels 0, 3, 6 and 9 m, fixed level 0
		/// and count 2: 0 starts the count, 3 leaves 1, and 6 returns 6 / 0.3048, about 19.685 ft.
		/// A count of 0 or less returns the first entry after the base; running out of entries
		/// returns 0.
		/// </summary>
		private double GetLimitLevel(bool upper)
		{
			double result;
			if (this.floorHeights == null || this.floorHeights.Count == 0)
			{
				result = 0.0;
			}
			else
			{
				double fixedLevel = Convert.ToDouble(this.floorHeights[0].FixedEndLevel) / 0.3048;
				int floorsAbove = 0;
				if (upper)
				{
					floorsAbove = this.floorHeights[0].Num3;
				}
				else
				{
					floorsAbove = this.floorHeights[0].Num2;
				}
				bool foundBase = false;
				foreach (CommonBaseAssembly.CSimFloorHeightInfo floorHeightInfo in this.floorHeights[0].FloorHeightList)
				{
					double floorLevel = Convert.ToDouble(floorHeightInfo.FloorLevel) / 0.3048;
					if (foundBase)
					{
						floorsAbove--;
						if (floorsAbove <= 0)
						{
							result = floorLevel;
							return result;
						}
					}
					else if (MathUtility.Greaterthan_Or_Equal(fixedLevel, floorLevel, 1.0))
					{
						foundBase = true;
					}
				}
				result = 0.0;
			}
			return result;
		}
		/// <summary>
		/// Builds a point in the instance's local coordinates, at X equal to the width parameter
		/// when the side parameter is 0 and X 0 otherwise, with a fixed Y, and maps it through the
		/// instance transform. Any failure returns XYZ.Zero.
		/// </summary>
		private XYZ GetTagPoint(Element element)
		{
			XYZ result = XYZ.Zero;
			try
			{
				FamilyInstance familyInstance = element as FamilyInstance;
				int side = familyInstance.GetParameter(StringLookup.SWmYZkA9lr(14946)).AsInteger();
				double width = familyInstance.GetParameter(StringLookup.SWmYZkA9lr(14954)).AsDouble();
				XYZ localPoint = XYZ.Zero;
				if (side == 0)
				{
					localPoint = new XYZ(width, 1.4763779527559056, 0.0);
				}
				else
				{
					localPoint = new XYZ(0.0, 1.4763779527559056, 0.0);
				}
				result = familyInstance.GetTransform().OfPoint(localPoint);
			}
			catch (Exception ex)
			{
			}
			return result;
		}
		/// <summary>
		/// Revit line directions are unit vectors, so their distance is 0 for the same direction
		/// and 2 for opposite ones. For example, (1,0,0) and (-1,0,0) are 2 apart, which still
		/// counts as parallel.
		/// </summary>
		private bool IsParallel(Line first, Line second)
		{
			XYZ firstDirection = first.Direction;
			XYZ secondDirection = second.Direction;
			double distance = firstDirection.DistanceTo(secondDirection);
			bool result;
			if (distance < 0.001)
			{
				result = true;
			}
			else
			{
				if (Math.Abs(distance - 2.0) < 0.001)
				{
					result = true;
				}
				else
				{
					result = false;
				}
			}
			return result;
		}
		/// <summary>
		/// Returns true when stored model data should be reloaded before a run with an explicit
		/// element list.
		/// </summary>
		private bool NeedsModelData()
		{
			bool result;
			// The static height starts at 0, so a reload is requested until a successful load has
			// stored a height of at least 5.0.
			if (ReinforcementMapper.TotalWallHeight() < 5.0)
			{
				result = true;
			}
			else
			{
				List<Element> walls = this.GetViewElements(BuiltInCategory.OST_Walls, this.RevitDocument.ActiveView);
				// With no walls in the active view no reload is requested, even though the
				// parameter check below cannot be made.
				if (walls == null || walls.Count == 0)
				{
					result = false;
				}
				else
				{
					// Only the first wall in the active view is checked; its parameter must hold
					// at least 11 '#'-separated fields, otherwise model data is reloaded.
					Parameter parameter = walls[0].GetParameter(ProjectGlobals.GetSysPubPara().ProductionTestPlaneRein);
					if (parameter == null)
					{
						result = true;
					}
					else
					{
						string text = parameter.AsString();
						if (text == null)
						{
							result = true;
						}
						else if (text.Length < 5)
						{
							result = true;
						}
						else if (text.Split(new char[]
						{
							'#'
						}).Count<string>() < 11)
						{
							result = true;
						}
						else
						{
							result = false;
						}
					}
				}
			}
			return result;
		}
		/// <summary>
		/// Returns a true intersection if CurveIntersect finds one. Otherwise it returns the first
		/// endpoint found lying on the other curve within tolerance, checking the second curve's
		/// endpoints against the first before the first curve's endpoints against the second, and
		/// null if none lies on it.
		/// </summary>
		public static XYZ FindCurveJoint(Curve first, Curve second, double tolerance = 0.001)
		{
			XYZ intersection = CurveIntersect.Intersect(first, second, false, false);
			XYZ result;
			if (intersection != null)
			{
				result = intersection;
			}
			else
			{
				if (PointInCurves.IsPointOnCurve2End(first, second.GetEndPoint(0), tolerance))
				{
					result = second.GetEndPoint(0);
				}
				else
				{
					if (PointInCurves.IsPointOnCurve2End(first, second.GetEndPoint(1), tolerance))
					{
						result = second.GetEndPoint(1);
					}
					else
					{
						if (PointInCurves.IsPointOnCurve2End(second, first.GetEndPoint(0), tolerance))
						{
							result = first.GetEndPoint(0);
						}
						else
						{
							if (PointInCurves.IsPointOnCurve2End(second, first.GetEndPoint(1), tolerance))
							{
								result = first.GetEndPoint(1);
							}
							else
							{
								result = null;
							}
						}
					}
				}
			}
			return result;
		}
		/// <summary>
		/// Returns false for a null or empty outline. The point's Z is first set to the first
		/// line's origin height, so only the plan position is compared with each line.
		/// </summary>
		public static bool IsPointOnOutline(XYZ point, List<Line> lines, double tolerance = 0.2)
		{
			bool result;
			if (lines == null || lines.Count < 1)
			{
				result = false;
			}
			else
			{
				point = CommonMethod.XYZUtils.SetPointZValue(point, lines[0].Origin.Z);
				foreach (Line line in lines)
				{
					if (PointInCurves.IsPointOnLine(line, point, false, tolerance))
					{
						result = true;
						return result;
					}
				}
				result = false;
			}
			return result;
		}
		/// <summary>
		/// Static counterpart of GetFamilyInstances that takes the document explicitly. In exact
		/// mode it stops at the first symbol whose name matches, so instances of other symbols with
		/// the same name are not returned.
		/// </summary>
		public static List<Element> FindFamilyInstances(string familyName, View view, Document document, bool exactMatch = true)
		{
			List<Element> list = new List<Element>();
			FilteredElementCollector filteredElementCollector = new FilteredElementCollector(document);
			filteredElementCollector = filteredElementCollector.OfClass(typeof(FamilySymbol));
			List<ElementId> symbolIds = new List<ElementId>();
			foreach (Element element in filteredElementCollector)
			{
				if (exactMatch)
				{
					if (!(element.Name == familyName))
					{
						continue;
					}
					symbolIds.Add(element.Id);
					break;
				}
				else
				{
					if (element.Name.Contains(familyName))
					{
						symbolIds.Add(element.Id);
					}
				}
			}
			if (symbolIds.Count == 0)
			{
				return list;
			}
			foreach (ElementId id in symbolIds)
			{
				filteredElementCollector = new FilteredElementCollector(document, view.Id);
				FamilyInstanceFilter filter = new FamilyInstanceFilter(document, id);
				list.AddRange(filteredElementCollector.WherePasses(filter).ToList<Element>());
			}
			return list;
		}
	}
}
