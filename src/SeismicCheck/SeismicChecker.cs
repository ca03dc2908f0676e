/*
 * Checks boundary-element reinforcement against seismic detailing limits. Results are written back
 * onto the RoomPlanBuilder entries and into a list of ErrorOrWarningInfo issues. The constructor
 * pulls every input from a ReinforcementMapper. RunChecks then calls CheckBoundaryElements before
 * CheckWallRegions, and the second pass relies on the hidden, processed, closed, offset, quantity
 * and component state the first pass leaves on each entry. Entries are tied to
 * FilledRegionBoundary regions by equal description and parameter text. Their geometry is carried
 * into each region's frame by rigid transforms from TryFindTransforms, and static helpers supply
 * polygon area, perimeter and transform application.
 */
using Assist;
using Autodesk.Revit.DB;
using CommonBase;
using CommonMethod;
using CommonMethod.CurveUtils;
using FilledRegionGeometry;
using HYCodeBase.Math;
using RebarSchedule;
using RoomPlanning;
using SeismicWallModel;
using ShapeGeometry;
using System;
using System.Collections.Generic;
using System.Linq;
using WallRebarMapping;
using WallSectionGeometry;
using static StringTable.StringLookup;

namespace SeismicCheck
{
    /// <summary>
    /// Holds one checking run: the fields are filled once from the mapper, and issues is never
    /// cleared, so each call to RunChecks appends to the same list and changes the same entries
    /// again.
    /// </summary>
    internal class SeismicChecker
    {
        private Autodesk.Revit.DB.Document document;

        /// <summary>
        /// When true, CheckWallRegions reports a region that has no visible entry with its
        /// parameter text; the constructor sets it from IsCollectAll.
        /// </summary>
        private bool reportMissingBeams;

        /// <summary>
        /// View attached to every issue raised by CheckWallRegions.
        /// </summary>
        private Autodesk.Revit.DB.View targetView;

        /// <summary>
        /// Value from the static ReinforcementMapper.MappingValue. CheckBoundaryElements compares
        /// it to 90 for equality and CheckWallRegions with &gt;= to pick the stricter limits.
        /// </summary>
        private int seismicIntensity;

        /// <summary>
        /// Enables the elevation-limit issue in CheckWallRegions, which applies only to unflagged
        /// regions.
        /// </summary>
        private bool checkFloorLevel;

        /// <summary>
        /// Chooses the second of the two threshold tables for entries that are not complete, and
        /// the larger end ratio for component V in CheckWallRegions.
        /// </summary>
        private bool hasUpperLimit;

        private bool isProcessing;

        /// <summary>
        /// Divisor for the required end-stirrup area: the largest stiffness times 1000 is divided
        /// by twice this height.
        /// </summary>
        private double totalWallHeight;

        private double levelOffset;

        /// <summary>
        /// Wall regions. CheckBoundaryElements reads their elevation, index and component for each
        /// entry, and CheckWallRegions checks them one region at a time.
        /// </summary>
        private List<FilledRegionBoundary> wallPlacements;

        /// <summary>
        /// Component groups indexed by the keys of a region's GetFlagsById. Item 0 of a group
        /// supplies the centreline, profile and direction, and every item is scanned for a base
        /// height in range.
        /// </summary>
        private List<List<SeismicWallComponent>> wallGroups;

        /// <summary>
        /// Section groups indexed by a region's GetElementIds. Item 0 is the section whose edges
        /// and outline are tested, and every item whose BottomElevation lies in range supplies
        /// required areas.
        /// </summary>
        private List<List<WallSection>> columnGroups;

        /// <summary>
        /// Entries checked by both passes and returned by GetBeams; each pass changes their flags,
        /// texts and messages in place.
        /// </summary>
        private List<RoomPlanBuilder> openingInfos;

        /// <summary>
        /// Issues gathered by CheckWallRegions, each placed at a region centroid, an anchor point
        /// or a section insert point.
        /// </summary>
        private List<ErrorOrWarningInfo> issues;

        public bool GetReportMissingBeams()
        {
            return this.reportMissingBeams;
        }

        public void SetReportMissingBeams(bool value)
        {
            this.reportMissingBeams = value;
        }

        /// <summary>
        /// Returns the field's list itself, so the flags, messages and texts written during
        /// RunChecks can be read through it.
        /// </summary>
        public List<RoomPlanBuilder> GetBeams()
        {
            return this.openingInfos;
        }

        /// <summary>
        /// Returns the live issue list that CheckWallRegions appends to.
        /// </summary>
        public List<ErrorOrWarningInfo> GetIssues()
        {
            return this.issues;
        }

        /// <summary>
        /// Reads every input from the mapper once, so later changes to the mapper's settings are
        /// not seen here. The intensity and the total wall height come from static
        /// ReinforcementMapper members, not from the instance.
        /// </summary>
        public SeismicChecker(ReinforcementMapper mapper)
        {
            this.document = mapper.RevitDocument;
            this.seismicIntensity = ReinforcementMapper.MappingValue();
            this.hasUpperLimit = mapper.HasUpperLimit();
            this.checkFloorLevel = mapper.CheckFloorLevel();
            this.isProcessing = mapper.IsProcessing();
            this.totalWallHeight = ReinforcementMapper.TotalWallHeight();
            this.levelOffset = mapper.LevelOffset();
            this.wallPlacements = mapper.WallPlacements();
            this.wallGroups = mapper.WallGroups();
            this.columnGroups = mapper.ColumnGroups();
            this.openingInfos = mapper.OpeningInfos();
            this.targetView = mapper.TargetView();
            this.SetReportMissingBeams(mapper.IsCollectAll());
            this.issues = new List<ErrorOrWarningInfo>();
        }

        /// <summary>
        /// Combines the two passes with the non-short-circuit &amp;, so CheckWallRegions runs
        /// whatever the first result is. The order matters: CheckWallRegions filters entries by
        /// IsHidden, IsProcessed and IsClosed and reads GetQuantity and GetPerimeterRooms, all of
        /// which CheckBoundaryElements sets or fills first. Both passes return true on every path.
        /// The findings live in the entries' messages and in GetIssues.
        /// </summary>
        public bool RunChecks()
        {
            bool boundaryOk = this.CheckBoundaryElements();
            bool regionsOk = this.CheckWallRegions();
            return boundaryOk & regionsOk;
        }

        /// <summary>
        /// Works in three loops over openingInfos: hide duplicates, attach each entry to its wall
        /// regions, then check each visible entry. The third loop first picks limits by
        /// completeness and component, then checks longitudinal bars (zone reconciliation, minimum
        /// layout, ratio) and then stirrups (section matching, per-edge bar and stirrup spacing,
        /// span, characteristic value). Failures are recorded with AddMessage on the entry's
        /// settings. Structural problems also set processed or closed, which keeps the entry out of
        /// parts of CheckWallRegions. Returns true.
        /// </summary>
        private bool CheckBoundaryElements()
        {
            // 20 mm end margin in feet. It is deducted at both ends of an edge in the spacing
            // checks and passed to CalculateOffsetMetric for the core area.
            double endMargin = UnitUtility.MMToFeet(20.0);
            // Pairwise pass over i < j: an entry duplicates an earlier one when the descriptions
            // match and the weight ranges overlap. Only the later entry j is messaged and hidden,
            // so of three overlapping copies the first stays visible and the other two are hidden.
            // Hidden entries are skipped by the third loop and by CheckWallRegions.
            for (int i = 0; i < this.openingInfos.Count; i++)
            {
                for (int j = i + 1; j < this.openingInfos.Count; j++)
                {
                    bool overlaps = this.openingInfos[i].GetDescription() == this.openingInfos[j].GetDescription() && RangesOverlap(this.openingInfos[i].GetWeights(), this.openingInfos[j].GetWeights());
                    if (overlaps)
                    {
                        this.openingInfos[j].GetSettings().AddMessage(GetString(15200));
                        this.openingInfos[j].SetHidden(true);
                    }
                }
            }
            // Links each entry to the regions that share its description. Offset becomes the
            // highest elevation among them, starting from 0, so all-negative elevations give 0.
            // Quantity and component come from the last matching region in wallPlacements order.
            // Example: matching regions at elevations 0.25 and 0.4 give an offset of 0.4.
            for (int k = 0; k < this.openingInfos.Count; k++)
            {
                double maxElevation = 0.0;
                FilledRegionBoundary matchedRegion = null;
                foreach (FilledRegionBoundary region in this.wallPlacements)
                {
                    bool sameName = this.openingInfos[k].GetDescription() == region.GetParameterText();
                    if (sameName)
                    {
                        matchedRegion = region;
                        maxElevation = Math.Max(maxElevation, region.GetElevation());
                    }
                }
                // With no matching region a message is added and fixed defaults are used (offset
                // 0, quantity 30, component III), so the threshold selection below still has
                // inputs.
                if (matchedRegion == null)
                {
                    this.openingInfos[k].GetSettings().AddMessage(GetString(15212));
                    this.openingInfos[k].SetOffset(0.0);
                    this.openingInfos[k].SetQuantity(30);
                    this.openingInfos[k].SetComponent(ComponentCalSeismic.III);
                }
                else
                {
                    this.openingInfos[k].SetOffset(maxElevation);
                    this.openingInfos[k].SetQuantity(matchedRegion.GetIndex());
                    this.openingInfos[k].SetComponent(matchedRegion.GetSeismicComponent());
                }
            }
            // Only visible entries are checked; hidden duplicates keep whatever state they already
            // had.
            for (int l = 0; l < this.openingInfos.Count; l++)
            {
                bool isVisible = !this.openingInfos[l].IsHidden();
                if (isVisible)
                {
                    // Both spacing limits are 300 mm in feet. maxBarSpacing is also the minimum
                    // edge length that gets a spacing check.
                    double maxStirrupSpacing = UnitUtility.MMToFeet(300.0);
                    double maxBarSpacing = UnitUtility.MMToFeet(300.0);
                    // Defaults for a component that matches no case: span 300, bar size 6, zero
                    // characteristic, layout RebarBar(3, 0, 0) and ratio 0.001. Complete entries
                    // always keep bar size 6, because their table never sets it.
                    int maxStirrupSpan = 300;
                    int minBarSize = 6;
                    double minCharacteristic = 0.0;
                    double requiredStirrupRatio = 0.0;
                    RebarBar minBarLayout = new RebarBar(3, 0, 0);
                    double minReinforcementRatio = 0.001;
                    // Complete entries use the first table, which also sets minCharacteristic from
                    // the offset. Other entries take one of two tables chosen by hasUpperLimit and
                    // keep minCharacteristic at 0, so their characteristic test below never fails
                    // for non-negative values.
                    bool isConstrained = this.openingInfos[l].IsComplete();
                    if (isConstrained)
                    {
                        ComponentCalSeismic componentCalSeismic = this.openingInfos[l].GetComponent();
                        switch (componentCalSeismic)
                        {
                            case ComponentCalSeismic.I:
                                {
                                    minReinforcementRatio = 0.012;
                                    minBarLayout = new RebarBar(3, 8, 16);
                                    maxStirrupSpan = 100;
                                    bool isIntensityNine = this.seismicIntensity == 90;
                                    if (isIntensityNine)
                                    {
                                        minCharacteristic = ((this.openingInfos[l].GetOffset() < 0.2) ? 0.12 : 0.2);
                                    }
                                    else
                                    {
                                        minCharacteristic = ((this.openingInfos[l].GetOffset() < 0.3) ? 0.12 : 0.2);
                                    }
                                    break;
                                }
                            case ComponentCalSeismic.II:
                                {
                                    minReinforcementRatio = 0.01;
                                    minBarLayout = new RebarBar(3, 6, 16);
                                    maxStirrupSpan = 150;
                                    // II, III and IV share one rule: an offset below 0.4 gives
                                    // 0.12, and 0.4 or more gives 0.2.
                                    minCharacteristic = ((!(this.openingInfos[l].GetOffset() < 0.4)) ? 0.2 : 0.12);
                                    break;
                                }
                            case ComponentCalSeismic.III:
                                {
                                    minReinforcementRatio = 0.01;
                                    minBarLayout = new RebarBar(3, 6, 14);
                                    maxStirrupSpan = 150;
                                    minCharacteristic = ((!(this.openingInfos[l].GetOffset() < 0.4)) ? 0.2 : 0.12);
                                    break;
                                }
                            case ComponentCalSeismic.IV:
                                {
                                    minReinforcementRatio = 0.01;
                                    minBarLayout = new RebarBar(3, 6, 14);
                                    maxStirrupSpan = 150;
                                    minCharacteristic = ((!(this.openingInfos[l].GetOffset() < 0.4)) ? 0.2 : 0.12);
                                    break;
                                }
                            case ComponentCalSeismic.V:
                                {
                                    minReinforcementRatio = 0.014;
                                    minBarLayout = new RebarBar(3, 8, 16);
                                    maxStirrupSpan = 100;
                                    bool isIntensityNine = this.seismicIntensity == 90;
                                    if (isIntensityNine)
                                    {
                                        minCharacteristic = ((this.openingInfos[l].GetOffset() < 0.2) ? 0.12 : 0.2);
                                    }
                                    else
                                    {
                                        minCharacteristic = ((this.openingInfos[l].GetOffset() < 0.3) ? 0.12 : 0.2);
                                    }
                                    minCharacteristic *= 1.2;
                                    break;
                                }
                        }
                    }
                    else
                    {
                        // Second table, used when hasUpperLimit is set. For each component its
                        // ratio is equal or higher and its stirrup span shorter than in the third
                        // table below, while the bar sizes are the same in both.
                        bool upperLimit = this.hasUpperLimit;
                        if (upperLimit)
                        {
                            ComponentCalSeismic componentCalSeismic = this.openingInfos[l].GetComponent();
                            switch (componentCalSeismic)
                            {
                                case ComponentCalSeismic.I:
                                    {
                                        minReinforcementRatio = 0.01;
                                        minBarLayout = new RebarBar(3, 6, 16);
                                        maxStirrupSpan = 100;
                                        minBarSize = 8;
                                        break;
                                    }
                                case ComponentCalSeismic.II:
                                    {
                                        minReinforcementRatio = 0.008;
                                        minBarLayout = new RebarBar(3, 6, 14);
                                        maxStirrupSpan = 150;
                                        minBarSize = 8;
                                        break;
                                    }
                                case ComponentCalSeismic.III:
                                    {
                                        minReinforcementRatio = 0.006;
                                        minBarLayout = new RebarBar(3, 6, 12);
                                        maxStirrupSpan = 150;
                                        minBarSize = 6;
                                        break;
                                    }
                                case ComponentCalSeismic.IV:
                                    {
                                        minReinforcementRatio = 0.005;
                                        minBarLayout = new RebarBar(3, 4, 12);
                                        maxStirrupSpan = 200;
                                        minBarSize = 6;
                                        break;
                                    }
                                case ComponentCalSeismic.V:
                                    {
                                        minReinforcementRatio = 0.012;
                                        minBarLayout = new RebarBar(3, 6, 16);
                                        maxStirrupSpan = 100;
                                        minBarSize = 8;
                                        break;
                                    }
                            }
                        }
                        else
                        {
                            ComponentCalSeismic componentCalSeismic = this.openingInfos[l].GetComponent();
                            switch (componentCalSeismic)
                            {
                                case ComponentCalSeismic.I:
                                    {
                                        minReinforcementRatio = 0.008;
                                        minBarLayout = new RebarBar(3, 6, 14);
                                        maxStirrupSpan = 150;
                                        minBarSize = 8;
                                        break;
                                    }
                                case ComponentCalSeismic.II:
                                    {
                                        minReinforcementRatio = 0.006;
                                        minBarLayout = new RebarBar(3, 6, 12);
                                        maxStirrupSpan = 200;
                                        minBarSize = 8;
                                        break;
                                    }
                                case ComponentCalSeismic.III:
                                    {
                                        minReinforcementRatio = 0.005;
                                        minBarLayout = new RebarBar(3, 4, 12);
                                        maxStirrupSpan = 200;
                                        minBarSize = 6;
                                        break;
                                    }
                                case ComponentCalSeismic.IV:
                                    {
                                        minReinforcementRatio = 0.004;
                                        minBarLayout = new RebarBar(3, 4, 12);
                                        maxStirrupSpan = 250;
                                        minBarSize = 6;
                                        break;
                                    }
                                case ComponentCalSeismic.V:
                                    {
                                        minReinforcementRatio = 0.012;
                                        minBarLayout = new RebarBar(3, 6, 14);
                                        maxStirrupSpan = 150;
                                        minBarSize = 8;
                                        break;
                                    }
                            }
                        }
                    }
                    // Each zone group must hold as many positions as its Count. The first group
                    // that does not stops the longitudinal checks for this entry, marks it
                    // processed and resets its reinforcement; the stirrup checks further down
                    // still run. Processed entries are skipped by the bar-area passes of
                    // CheckWallRegions.
                    bool countMismatch = false;
                    foreach (RebarBar groupBar in this.openingInfos[l].GetZoneGroups())
                    {
                        bool countDiffers = groupBar.Count != groupBar.Positions.Count;
                        if (countDiffers)
                        {
                            this.openingInfos[l].GetSettings().AddMessage(GetString(15228));
                            this.openingInfos[l].SetProcessed(true);
                            this.openingInfos[l].ResetReinforcement();
                            countMismatch = true;
                            break;
                        }
                    }
                    if (!countMismatch)
                    {
                        // Works on clones, so the matching below can lower counts and remove items
                        // without touching the entry's own zones and groups.
                        List<RebarBar> zoneBars = new List<RebarBar>();
                        List<RebarBar> groupBars = new List<RebarBar>();
                        foreach (RebarBar zoneBar in this.openingInfos[l].GetZones())
                        {
                            zoneBars.Add(RebarBar.CloneBar(zoneBar));
                        }
                        foreach (RebarBar sourceGroupBar in this.openingInfos[l].GetZoneGroups())
                        {
                            groupBars.Add(RebarBar.CloneBar(sourceGroupBar));
                        }
                        // Reconciles groups with zones by diameter. Equal counts remove both. A
                        // larger zone count is reduced by the group count and the group is
                        // removed. A larger group count moves on to the next zone. Example: zones
                        // {16×6} and groups {16×4, 16×2}: the first group leaves zone 16×2, then
                        // both go on the second, leaving nothing. The g-- before break makes the
                        // outer loop revisit the index that now holds the next group.
                        for (int g = 0; g < groupBars.Count; g++)
                        {
                            for (int z = 0; z < zoneBars.Count; z++)
                            {
                                bool sameDiameter = zoneBars[z].Diameter == groupBars[g].Diameter;
                                if (sameDiameter)
                                {
                                    bool sameCount = zoneBars[z].Count == groupBars[g].Count;
                                    if (sameCount)
                                    {
                                        groupBars.RemoveAt(g);
                                        g--;
                                        zoneBars.RemoveAt(z);
                                        z--;
                                        break;
                                    }
                                    else
                                    {
                                        bool moreInZone = zoneBars[z].Count > groupBars[g].Count;
                                        if (moreInZone)
                                        {
                                            zoneBars[z].Count = zoneBars[z].Count - groupBars[g].Count;
                                            groupBars.RemoveAt(g);
                                            g--;
                                            break;
                                        }
                                    }
                                }
                            }
                        }
                        // After matching, the leftovers must pair one to one. Unequal list sizes,
                        // more than one zone left, or one pair with different counts each add the
                        // same message, mark the entry processed and reset its reinforcement.
                        bool countsDiffer = groupBars.Count != zoneBars.Count;
                        if (countsDiffer)
                        {
                            this.openingInfos[l].GetSettings().AddMessage(GetString(15256));
                            this.openingInfos[l].SetProcessed(true);
                            this.openingInfos[l].ResetReinforcement();
                        }
                        else
                        {
                            bool manyLeft = zoneBars.Count > 1;
                            if (manyLeft)
                            {
                                this.openingInfos[l].GetSettings().AddMessage(GetString(15256));
                                this.openingInfos[l].SetProcessed(true);
                                this.openingInfos[l].ResetReinforcement();
                            }
                            else
                            {
                                // With no zone left the count comparison is skipped; groupBars is
                                // then empty too, because both sizes are already known to be
                                // equal.
                                bool firstDiffers = zoneBars.Count != 0 && groupBars.First().Count != zoneBars.First().Count;
                                if (firstDiffers)
                                {
                                    this.openingInfos[l].GetSettings().AddMessage(GetString(15256));
                                    this.openingInfos[l].SetProcessed(true);
                                    this.openingInfos[l].ResetReinforcement();
                                }
                                else
                                {
                                    // One leftover pair with equal counts can only differ in
                                    // diameter, since equal diameters and counts were removed
                                    // above. It is handled as a substitution: groups matching the
                                    // leftover group are removed, and the zone bar is added with
                                    // that group's positions. Example: zones {16×4, 14×2} and
                                    // groups {16×4, 12×2} end with 12×2 replaced by 14×2 at the
                                    // same positions.
                                    bool oneLeft = zoneBars.Count == 1;
                                    if (oneLeft)
                                    {
                                        this.openingInfos[l].SetZoneGroups(RebarBar.RemoveMatches(this.openingInfos[l].GetZoneGroups(), groupBars[0]));
                                        zoneBars.First().Positions = groupBars.First().Positions;
                                        this.openingInfos[l].GetZoneGroups().Add(zoneBars.First());
                                    }
                                    // Header texts are written only after reconciliation has
                                    // passed; slot 1 lists the zone names from JoinZoneNames.
                                    this.openingInfos[l].GetSettings().GetHeaderTexts()[0] = GetString(15276);
                                    this.openingInfos[l].GetSettings().GetHeaderTexts()[1] = this.openingInfos[l].JoinZoneNames();
                                    // The layout test runs on the reconciled zone groups, so a
                                    // substituted bar counts here.
                                    bool layoutTooSmall = !RebarBar.IsSatisfiedBy(this.openingInfos[l].GetZoneGroups(), minBarLayout);
                                    if (layoutTooSmall)
                                    {
                                        this.openingInfos[l].GetSettings().AddMessage(GetString(15302));
                                    }
                                    // SumArea is divided by 92903.04, which is 304.8 squared,
                                    // turning square millimetres into square feet to match
                                    // CalculatePolygonArea. Example: 2,000 mm² of bars over 1.0
                                    // ft² gives about 0.0215 ft² and a ratio of 0.0215, above
                                    // every minReinforcementRatio in the tables.
                                    double area = this.openingInfos[l].CalculatePolygonArea();
                                    double barArea = RebarBar.SumArea(this.openingInfos[l].GetZoneGroups()) / 92903.04000000001;
                                    double ratio = barArea / area;
                                    bool ratioTooLow = ratio < minReinforcementRatio;
                                    if (ratioTooLow)
                                    {
                                        this.openingInfos[l].GetSettings().AddMessage(GetString(15324));
                                    }
                                    // Both areas go back to square millimetres only for the
                                    // display texts.
                                    double areaMm = area * 304.8 * 304.8;
                                    double barAreaMm = barArea * 304.8 * 304.8;
                                    this.openingInfos[l].GetSettings().GetReinforcementTexts()[0] = GetString(15350) + areaMm.ToString(GetString(1746)) + GetString(15364);
                                    this.openingInfos[l].GetSettings().GetReinforcementTexts()[1] = GetString(15376) + barAreaMm.ToString(GetString(1746)) + GetString(15364);
                                    this.openingInfos[l].GetSettings().GetReinforcementTexts()[2] = GetString(15392) + ratio.ToString(GetString(15406));
                                    // Margin in percentage points. A ratio of 0.015 against a
                                    // 0.012 minimum gives 0.3, which is printed with the
                                    // GetString(9940) prefix; zero and negative margins are
                                    // printed without it.
                                    double ratioMargin = (ratio - minReinforcementRatio) * 100.0;
                                    string ratioMarginText;
                                    bool ratioAbove = ratioMargin > 0.0;
                                    if (ratioAbove)
                                    {
                                        ratioMarginText = GetString(9940) + ratioMargin.ToString(GetString(15412));
                                    }
                                    else
                                    {
                                        ratioMarginText = ratioMargin.ToString(GetString(15412));
                                    }
                                    // Recipient slot 0 holds the required value, the margin text
                                    // and the fixed suffixes; slot 1 holds the actual ratio.
                                    this.openingInfos[l].GetSettings().GetRecipients()[0] = minReinforcementRatio.ToString(GetString(15406)) + GetString(15418) + ratioMarginText + GetString(15424);
                                    this.openingInfos[l].GetSettings().GetRecipients()[1] = ratio.ToString(GetString(15406));
                                }
                            }
                        }
                    }
                    // Without a perimeter section, stirrup checks cannot run. The later calls to
                    // First() on the perimeter list depend on this guard, so the element is also
                    // marked closed, which excludes it from the wall-region stirrup checks.
                    bool noPerimeter = this.openingInfos[l].GetPerimeterRooms().Count == 0;
                    if (noPerimeter)
                    {
                        this.openingInfos[l].GetSettings().AddMessage(GetString(15430));
                        this.openingInfos[l].SetClosed(true);
                    }
                    else
                    {
                        // Perimeter, inner and adjacent sections with a zero diameter take their
                        // dimensions from GetAnchor before any area or similarity work is done.
                        for (int p = 0; p < this.openingInfos[l].GetPerimeterRooms().Count; p++)
                        {
                            bool noDiameter = this.openingInfos[l].GetPerimeterRooms()[p].GetDiameter() == 0;
                            if (noDiameter)
                            {
                                this.openingInfos[l].GetPerimeterRooms()[p].CopyDimensionsFrom(this.openingInfos[l].GetAnchor());
                            }
                        }
                        for (int q = 0; q < this.openingInfos[l].GetInnerRooms().Count; q++)
                        {
                            bool noDiameter = this.openingInfos[l].GetInnerRooms()[q].GetDiameter() == 0;
                            if (noDiameter)
                            {
                                this.openingInfos[l].GetInnerRooms()[q].CopyDimensionsFrom(this.openingInfos[l].GetAnchor());
                            }
                        }
                        for (int m = 0; m < this.openingInfos[l].GetAdjacentRooms().Count; m++)
                        {
                            bool noDiameter = this.openingInfos[l].GetAdjacentRooms()[m].GetDiameter() == 0;
                            if (noDiameter)
                            {
                                this.openingInfos[l].GetAdjacentRooms()[m].CopyDimensionsFrom(this.openingInfos[l].GetAnchor());
                            }
                        }
                        // The reference point compares the perimeter sections with the adjacent
                        // plus candidate sections (see GetReferencePoint). It is passed to the
                        // IsSimilarTo calls below that take one.
                        List<DuctSection> outerSections = new List<DuctSection>();
                        outerSections.AddRange(this.openingInfos[l].GetAdjacentRooms());
                        outerSections.AddRange(this.openingInfos[l].GetCandidateRooms());
                        XYZ referencePoint = this.GetReferencePoint(this.openingInfos[l].GetPerimeterRooms(), outerSections);
                        // Candidate sections may be enlarged to a wall component's profile. Only
                        // regions that carry the entry's description and whose boundary is
                        // congruent to the entry's boundary (TryFindTransforms) take part, each
                        // with its preferred transform list.
                        bool hasCandidates = this.openingInfos[l].GetCandidateRooms().Count > 0;
                        if (hasCandidates)
                        {
                            List<FilledRegionBoundary> matchedRegions = new List<FilledRegionBoundary>();
                            List<List<Transform>> regionTransforms = new List<List<Transform>>();
                            foreach (FilledRegionBoundary region in this.wallPlacements)
                            {
                                bool otherRegion = region.GetParameterText() != this.openingInfos[l].GetDescription();
                                if (!otherRegion)
                                {
                                    List<List<Transform>> transforms = new List<List<Transform>>();
                                    bool found = TryFindTransforms(this.openingInfos[l].GetBoundaryPoints(), region.GetBoundaryPoints(), ref transforms);
                                    if (found)
                                    {
                                        matchedRegions.Add(region);
                                        regionTransforms.Add(PickBestTransforms(transforms));
                                    }
                                }
                            }
                            bool anyMatched = matchedRegions.Count > 0;
                            if (anyMatched)
                            {
                                for (int n = 0; n < this.openingInfos[l].GetCandidateRooms().Count; n++)
                                {
                                    // Works on a clone. The clone is first snapped to the points
                                    // of the first similar perimeter section (tolerance 0.4), so
                                    // containment is tested with those points. It is copied back
                                    // onto the entry's candidate through CopyDimensionsFrom at the
                                    // end.
                                    DuctSection candidate = DuctSection.Clone(this.openingInfos[l].GetCandidateRooms()[n]);
                                    foreach (DuctSection perimeter in this.openingInfos[l].GetPerimeterRooms())
                                    {
                                        bool similar = perimeter.IsSimilarTo(candidate, referencePoint, 0.4);
                                        if (similar)
                                        {
                                            candidate.SetPoints(perimeter.GetPoints());
                                            break;
                                        }
                                    }
                                    for (int r = 0; r < matchedRegions.Count; r++)
                                    {
                                        // Only unflagged components are considered. A component's
                                        // dimensions replace the candidate's when the transformed
                                        // candidate lies within half the wall thickness of the
                                        // component's centreline and the component's profile area
                                        // is larger.
                                        foreach (KeyValuePair<int, bool> flagEntry in matchedRegions[r].GetFlagsById())
                                        {
                                            bool isFlagged = flagEntry.Value;
                                            if (!isFlagged)
                                            {
                                                SeismicWallComponent component = this.wallGroups[flagEntry.Key][0];
                                                bool larger = this.IsSectionWithinComponent(component, candidate, regionTransforms[r]) && component.GetComponentProfile().GetCrossSectionArea() > candidate.GetCrossSectionArea();
                                                if (larger)
                                                {
                                                    candidate.CopyDimensionsFrom(component.GetComponentProfile());
                                                }
                                            }
                                        }
                                    }
                                    this.openingInfos[l].GetCandidateRooms()[n].CopyDimensionsFrom(candidate);
                                }
                            }
                        }
                        // Candidates still without a diameter after the component step fall back
                        // to the anchor's dimensions.
                        for (int c = 0; c < this.openingInfos[l].GetCandidateRooms().Count; c++)
                        {
                            bool noDiameter = this.openingInfos[l].GetCandidateRooms()[c].GetDiameter() == 0;
                            if (noDiameter)
                            {
                                this.openingInfos[l].GetCandidateRooms()[c].CopyDimensionsFrom(this.openingInfos[l].GetAnchor());
                            }
                        }
                        // With neither inner nor adjacent sections there is nothing to assess as
                        // stirrups. The entry is messaged and closed, and its stirrup checks and
                        // texts are skipped.
                        bool noStirrups = this.openingInfos[l].GetInnerRooms().Count == 0 && this.openingInfos[l].GetAdjacentRooms().Count == 0;
                        if (noStirrups)
                        {
                            this.openingInfos[l].GetSettings().AddMessage(GetString(15448));
                            this.openingInfos[l].SetClosed(true);
                        }
                        else
                        {
                            List<DuctSection> perimeterSections = new List<DuctSection>(this.openingInfos[l].GetPerimeterRooms());
                            List<DuctSection> innerSections = new List<DuctSection>(this.openingInfos[l].GetInnerRooms());
                            // Inner sections must pair one to one with perimeter sections. Each
                            // inner section is snapped to the first similar perimeter section,
                            // which is then removed so it cannot be reused. A count difference or
                            // a leftover perimeter section closes the entry, and continue skips
                            // the rest of its checks, including the span and characteristic tests
                            // below.
                            bool hasInner = this.openingInfos[l].GetInnerRooms().Count != 0;
                            if (hasInner)
                            {
                                bool innerCountDiffers = this.openingInfos[l].GetPerimeterRooms().Count != this.openingInfos[l].GetInnerRooms().Count;
                                if (innerCountDiffers)
                                {
                                    this.openingInfos[l].GetSettings().AddMessage(GetString(15448));
                                    this.openingInfos[l].SetClosed(true);
                                    continue;
                                }
                                for (int s = 0; s < innerSections.Count; s++)
                                {
                                    for (int t = 0; t < perimeterSections.Count; t++)
                                    {
                                        bool similar = perimeterSections[t].IsSimilarTo(innerSections[s], null, 0.4);
                                        if (similar)
                                        {
                                            innerSections[s].SetPoints(perimeterSections[t].GetPoints());
                                            perimeterSections.RemoveAt(t);
                                            break;
                                        }
                                    }
                                }
                                bool perimeterLeft = perimeterSections.Count > 0;
                                if (perimeterLeft)
                                {
                                    this.openingInfos[l].GetSettings().AddMessage(GetString(15448));
                                    this.openingInfos[l].SetClosed(true);
                                    continue;
                                }
                                // Only a full pairing replaces the entry's inner list with the
                                // snapped sections.
                                this.openingInfos[l].SetInnerRooms(innerSections);
                            }
                            bool hasAdjacentRooms = this.openingInfos[l].GetAdjacentRooms().Count > 0;
                            // Adjacent sections are matched against clones of the perimeter
                            // sections, so snapping and removal leave the entry's perimeter list
                            // as it was. The entry's adjacent list is rebuilt from matches only.
                            if (hasAdjacentRooms)
                            {
                                perimeterSections = new List<DuctSection>();
                                foreach (DuctSection perimeter in this.openingInfos[l].GetPerimeterRooms())
                                {
                                    perimeterSections.Add(DuctSection.Clone(perimeter));
                                }
                                {
                                    List<DuctSection> adjacentSections = new List<DuctSection>(this.openingInfos[l].GetAdjacentRooms());
                                    this.openingInfos[l].SetAdjacentRooms(new List<DuctSection>());
                                    // First pass matches whole sections. After a removal, a--
                                    // makes the outer loop revisit the index that now holds the
                                    // next perimeter section.
                                    for (int a = 0; a < perimeterSections.Count; a++)
                                    {
                                        for (int b = 0; b < adjacentSections.Count; b++)
                                        {
                                            bool similar = perimeterSections[a].IsSimilarTo(adjacentSections[b], referencePoint, 0.4);
                                            if (similar)
                                            {
                                                adjacentSections[b].SetPoints(perimeterSections[a].GetPoints());
                                                this.openingInfos[l].GetAdjacentRooms().Add(adjacentSections[b]);
                                                adjacentSections.RemoveAt(b);
                                                b--;
                                                perimeterSections.RemoveAt(a);
                                                a--;
                                                break;
                                            }
                                        }
                                    }
                                    // Whatever did not match whole is split with SplitIntoSegments
                                    // on both sides and matched again piece by piece.
                                    perimeterSections = DuctSection.SplitIntoSegments(perimeterSections);
                                    adjacentSections = DuctSection.SplitIntoSegments(adjacentSections);
                                    for (int a = 0; a < perimeterSections.Count; a++)
                                    {
                                        for (int b = 0; b < adjacentSections.Count; b++)
                                        {
                                            bool similar = perimeterSections[a].IsSimilarTo(adjacentSections[b], referencePoint, 0.4);
                                            if (similar)
                                            {
                                                adjacentSections[b].SetPoints(perimeterSections[a].GetPoints());
                                                this.openingInfos[l].GetAdjacentRooms().Add(adjacentSections[b]);
                                                adjacentSections.RemoveAt(b);
                                                b--;
                                                perimeterSections.RemoveAt(a);
                                                a--;
                                                break;
                                            }
                                        }
                                    }
                                    // Candidate segments are matched against the perimeter
                                    // segments still left; unmatched candidate segments are
                                    // dropped from the list.
                                    List<DuctSection> candidateSegments = DuctSection.SplitIntoSegments(this.openingInfos[l].GetCandidateRooms());
                                    for (int s = 0; s < candidateSegments.Count; s++)
                                    {
                                        bool matchedSegment = false;
                                        for (int t = 0; t < perimeterSections.Count; t++)
                                        {
                                            bool similar = perimeterSections[t].IsSimilarTo(candidateSegments[s], referencePoint, 0.4);
                                            if (similar)
                                            {
                                                candidateSegments[s].SetPoints(perimeterSections[t].GetPoints());
                                                perimeterSections.RemoveAt(t);
                                                t--;
                                                matchedSegment = true;
                                                break;
                                            }
                                        }
                                        bool unmatched = !matchedSegment;
                                        if (unmatched)
                                        {
                                            candidateSegments.RemoveAt(s);
                                            s--;
                                        }
                                    }
                                    // The expected count sums the points minus GetShapeKind over
                                    // the entry's candidates; a candidate with 4 points and shape
                                    // kind 1 adds 3. The layout is accepted only when every
                                    // perimeter and adjacent segment was used and the kept
                                    // candidate segments reach this count. Otherwise the entry is
                                    // closed and skipped.
                                    int expectedSegmentCount = 0;
                                    foreach (DuctSection candidate in this.openingInfos[l].GetCandidateRooms())
                                    {
                                        expectedSegmentCount = expectedSegmentCount + candidate.GetPoints().Count - candidate.GetShapeKind();
                                    }
                                    bool layoutMismatch = perimeterSections.Count != 0 || adjacentSections.Count != 0 || candidateSegments.Count != expectedSegmentCount;
                                    if (layoutMismatch)
                                    {
                                        this.openingInfos[l].GetSettings().AddMessage(GetString(15448));
                                        this.openingInfos[l].SetClosed(true);
                                        continue;
                                    }
                                    // The accepted segments replace the entry's candidate list.
                                    this.openingInfos[l].SetCandidateRooms(candidateSegments);
                                }
                            }
                            // 70 mm in feet: bars and stirrup ends within this distance of an edge
                            // belong to that edge.
                            double nearDistance = UnitUtility.MMToFeet(70.0);
                            // Starting from the last boundary point makes the first edge the
                            // closing one from the last point to the first, so every side of the
                            // closed boundary is visited once.
                            XYZ previousPoint = this.openingInfos[l].GetBoundaryPoints().Last();
                            for (int e = 0; e < this.openingInfos[l].GetBoundaryPoints().Count; e++)
                            {
                                // The second argument assigns previousPoint, and C# evaluates
                                // arguments left to right, so each line runs from the old point to
                                // the new one.
                                Autodesk.Revit.DB.Line line = Autodesk.Revit.DB.Line.CreateBound(previousPoint, previousPoint = this.openingInfos[l].GetBoundaryPoints()[e]);
                                List<XYZ> barPoints = new List<XYZ>();
                                List<Autodesk.Revit.DB.Line> stirrupLines = new List<Autodesk.Revit.DB.Line>();
                                // Edges shorter than 300 mm get no bar or stirrup checks.
                                bool longEnough = line.Length >= maxBarSpacing;
                                if (longEnough)
                                {
                                    foreach (XYZ barPoint in this.openingInfos[l].GetBarPoints())
                                    {
                                        XYZ closestPoint = PointInCurves.GetCloestPointOnCurve(barPoint, line, false);
                                        bool near = barPoint.DistanceTo(closestPoint) < nearDistance;
                                        if (near)
                                        {
                                            barPoints.Add(barPoint);
                                        }
                                    }
                                    // endFactor scales the end deductions in both spacing
                                    // formulas. It drops to 0 once a stirrup line is found that
                                    // reaches one of the edge's own ends, so no margins are
                                    // removed for that edge.
                                    double endFactor = 1.0;
                                    foreach (Autodesk.Revit.DB.Line boundaryLine in this.openingInfos[l].BuildBoundaryLines())
                                    {
                                        // Only boundary lines not parallel to the edge (tolerance
                                        // 0.4) can be stirrups. A line qualifies when one of its
                                        // ends is within 70 mm of the edge, or else when one of
                                        // the edge's ends is within 70 mm of the line.
                                        bool crossing = !XYZUtils.IsParallel(line.Direction, boundaryLine.Direction, 0.4);
                                        if (crossing)
                                        {
                                            XYZ closestPoint = PointInCurves.GetCloestPointOnCurve(boundaryLine.GetEndPoint(0), line, false);
                                            double startDistance = boundaryLine.GetEndPoint(0).DistanceTo(closestPoint);
                                            closestPoint = PointInCurves.GetCloestPointOnCurve(boundaryLine.GetEndPoint(1), line, false);
                                            double endDistance = boundaryLine.GetEndPoint(1).DistanceTo(closestPoint);
                                            bool endsNear = Math.Min(startDistance, endDistance) < nearDistance;
                                            if (endsNear)
                                            {
                                                stirrupLines.Add(boundaryLine);
                                            }
                                            else
                                            {
                                                closestPoint = PointInCurves.GetCloestPointOnCurve(line.GetEndPoint(0), boundaryLine, false);
                                                double lineStartDistance = line.GetEndPoint(0).DistanceTo(closestPoint);
                                                closestPoint = PointInCurves.GetCloestPointOnCurve(line.GetEndPoint(1), boundaryLine, false);
                                                endDistance = line.GetEndPoint(1).DistanceTo(closestPoint);
                                                bool lineEndsNear = Math.Min(lineStartDistance, endDistance) < nearDistance;
                                                if (lineEndsNear)
                                                {
                                                    stirrupLines.Add(boundaryLine);
                                                    endFactor = 0.0;
                                                }
                                            }
                                        }
                                    }
                                    // Bars and stirrup lines are ordered by their projection on
                                    // the edge direction; the duplicate pruning and the count of
                                    // bars between stirrups rely on this order.
                                    barPoints.Sort(delegate (XYZ first, XYZ second)
                                    {
                                        XYZ direction = line.Direction;
                                        return direction.DotProduct(first).CompareTo(direction.DotProduct(second));
                                    });
                                    stirrupLines.Sort(delegate (Autodesk.Revit.DB.Line first, Autodesk.Revit.DB.Line second)
                                    {
                                        XYZ direction = line.Direction;
                                        return direction.DotProduct(first.Origin).CompareTo(direction.DotProduct(second.Origin));
                                    });
                                    // Bars closer than 40 mm to the next one count as one. The
                                    // earlier bar is removed and x steps back so the new neighbour
                                    // is compared. Positions at 0, 0.1 and 0.5 ft become 0.1 and
                                    // 0.5.
                                    for (int x = 0; x < barPoints.Count - 1; x++)
                                    {
                                        bool tooClose = barPoints[x].DistanceTo(barPoints[x + 1]) < 0.13123359580052493;
                                        if (tooClose)
                                        {
                                            barPoints.RemoveAt(x);
                                            x--;
                                        }
                                    }
                                    // Fewer than two bars give no spacing at all and are reported
                                    // with the same message as an excessive spacing.
                                    bool tooFewBars = barPoints.Count < 2;
                                    if (tooFewBars)
                                    {
                                        this.openingInfos[l].GetSettings().AddMessage(GetString(15464));
                                    }
                                    else
                                    {
                                        // Spacing = (edge length - (2 × 20 mm + 2 × bar diameter)
                                        // × endFactor) / (bars - 1), compared to 300 mm with a
                                        // 0.01 tolerance. The diameter, in millimetres, comes from
                                        // the first perimeter section. Example: a 1.0 ft edge, a
                                        // 10 mm diameter and three bars give (1.0 - 0.197) / 2 ≈
                                        // 0.40 ft, under the 0.984 ft limit.
                                        double diameter = UnitUtility.MMToFeet(this.openingInfos[l].GetPerimeterRooms().First().GetDiameter());
                                        bool barSpacingTooLarge = MathUtility.GreaterThan((line.Length - (endMargin * 2.0 + diameter * 2.0) * endFactor) / (double)(barPoints.Count - 1), maxBarSpacing, 0.01);
                                        if (barSpacingTooLarge)
                                        {
                                            this.openingInfos[l].GetSettings().AddMessage(GetString(15464));
                                        }
                                    }
                                    // Fewer than two stirrup lines fail the stirrup spacing check
                                    // outright.
                                    bool tooFewStirrups = stirrupLines.Count < 2;
                                    if (tooFewStirrups)
                                    {
                                        this.openingInfos[l].GetSettings().AddMessage(GetString(15484));
                                    }
                                    else
                                    {
                                        // Stops at the first stirrup without a nearby bar, so this
                                        // message is added at most once per edge.
                                        foreach (Autodesk.Revit.DB.Line stirrupLine in stirrupLines)
                                        {
                                            bool hasBar = false;
                                            // Each stirrup needs a bar of the edge within 0.1969 ft
                                            // (60 mm) of the stirrup line.
                                            foreach (XYZ barPoint in barPoints)
                                            {
                                                XYZ closestPoint = PointInCurves.GetCloestPointOnCurve(barPoint, stirrupLine, true);
                                                bool onEdge = barPoint.DistanceTo(closestPoint) < 0.19685039370078738;
                                                if (onEdge)
                                                {
                                                    hasBar = true;
                                                    break;
                                                }
                                            }
                                            bool noBar = !hasBar;
                                            if (noBar)
                                            {
                                                this.openingInfos[l].GetSettings().AddMessage(GetString(15504));
                                                break;
                                            }
                                        }
                                        // Stirrup spacing deducts only the two 20 mm end margins,
                                        // again scaled by endFactor. A 1.0 ft edge with four
                                        // stirrups gives (1.0 - 0.131) / 3 ≈ 0.29 ft against the
                                        // 0.984 ft limit.
                                        bool stirrupSpacingTooLarge = MathUtility.GreaterThan((line.Length - endMargin * 2.0 * endFactor) / (double)(stirrupLines.Count - 1), maxStirrupSpacing, 0.01);
                                        if (stirrupSpacingTooLarge)
                                        {
                                            this.openingInfos[l].GetSettings().AddMessage(GetString(15484));
                                        }
                                        else
                                        {
                                            // Runs only when the spacing passed. For each pair of
                                            // consecutive stirrups, bars strictly inside the
                                            // projected interval (tolerance 0.1 at both ends) are
                                            // counted. Every bar beyond the first adds the
                                            // message, so three bars in one gap add it twice.
                                            XYZ startOrigin = stirrupLines.First().Origin;
                                            for (int s = 1; s < stirrupLines.Count; s++)
                                            {
                                                XYZ endOrigin = stirrupLines[s].Origin;
                                                double start = startOrigin.DotProduct(line.Direction);
                                                double end = endOrigin.DotProduct(line.Direction);
                                                int barsBetween = 0;
                                                for (int t = 0; t < barPoints.Count; t++)
                                                {
                                                    bool between = !MathUtility.Lessthan_Or_Equal(barPoints[t].DotProduct(line.Direction), start, 0.1) && !MathUtility.Greaterthan_Or_Equal(barPoints[t].DotProduct(line.Direction), end, 0.1);
                                                    if (between)
                                                    {
                                                        barsBetween++;
                                                        bool tooMany = barsBetween > 1;
                                                        if (tooMany)
                                                        {
                                                            this.openingInfos[l].GetSettings().AddMessage(GetString(15526));
                                                        }
                                                    }
                                                }
                                                startOrigin = endOrigin;
                                            }
                                        }
                                    }
                                }
                            }
                            // These closing checks run for every entry that reached the stirrup
                            // stage: GetMinElevation is compared with the table's minBarSize, and
                            // AreAllSameLevel must hold.
                            bool barTooThin = this.openingInfos[l].GetMinElevation() < minBarSize;
                            if (barTooThin)
                            {
                                this.openingInfos[l].GetSettings().AddMessage(GetString(15558));
                            }
                            bool notSameLevel = !this.openingInfos[l].AreAllSameLevel();
                            if (notSameLevel)
                            {
                                this.openingInfos[l].GetSettings().AddMessage(GetString(15582));
                            }
                            // The span comes from the first perimeter section and is halved by
                            // integer division when adjacent sections exist; 250 becomes 125,
                            // which passes a limit of 150.
                            int span = this.openingInfos[l].GetPerimeterRooms().First().GetSpan();
                            bool hasAdjacent = this.openingInfos[l].GetAdjacentRooms().Count > 0;
                            if (hasAdjacent)
                            {
                                span /= 2;
                            }
                            bool spanTooLarge = span > maxStirrupSpan;
                            if (spanTooLarge)
                            {
                                this.openingInfos[l].GetSettings().AddMessage(GetString(15604));
                            }
                            // The volume ratio divides the stirrup perimeter by coreArea × 1000 /
                            // 304.8, where coreArea comes from CalculateOffsetMetric with the 20
                            // mm margin.
                            double coreArea;
                            double volumeRatio;
                            bool noAdjacent = this.openingInfos[l].GetAdjacentRooms().Count == 0;
                            if (noAdjacent)
                            {
                                coreArea = this.openingInfos[l].CalculateOffsetMetric(endMargin);
                                volumeRatio = this.openingInfos[l].GetInnerRoomsPerimeter() / (coreArea * 1000.0 / 304.8);
                                // The concrete value comes from GetLapLengthFactor of the quantity
                                // and is floored at 16.7. characteristic = volumeRatio × tensile /
                                // concrete, and the required ratio inverts it: minCharacteristic
                                // 0.2, concrete 16.7 and tensile 360 give 0.2 × 16.7 / 360 ≈
                                // 0.0093.
                                double concreteStrength = RebarBar.GetLapLengthFactor(this.openingInfos[l].GetQuantity());
                                concreteStrength = ((concreteStrength < 16.7) ? 16.7 : concreteStrength);
                                double tensileStrength = RebarBar.GetTensileStrength(this.openingInfos[l].GetPerimeterRooms().First().GetTagNumber());
                                double characteristic = volumeRatio * tensileStrength / concreteStrength;
                                requiredStirrupRatio = minCharacteristic * concreteStrength / tensileStrength;
                                bool characteristicTooLow = characteristic < minCharacteristic;
                                if (characteristicTooLow)
                                {
                                    this.openingInfos[l].GetSettings().AddMessage(GetString(15632));
                                }
                            }
                            else
                            {
                                // With adjacent sections the base ratio adds the inner and
                                // adjacent perimeters. The overlap share is capped at base / 0.7 ×
                                // 0.3, so it is at most 30 % of the total. Example: base 0.007
                                // caps the extra at 0.003, for a total of at most 0.010.
                                coreArea = this.openingInfos[l].CalculateOffsetMetric(endMargin);
                                double innerPerimeter = this.openingInfos[l].GetInnerRoomsPerimeter();
                                double adjacentPerimeter = this.openingInfos[l].GetAdjacentPerimeter();
                                double overlapPerimeter = this.openingInfos[l].GetOverlapPerimeter();
                                double baseRatio = (innerPerimeter + adjacentPerimeter) / (coreArea * 1000.0 / 304.8);
                                double extraRatio = Math.Min(overlapPerimeter / (coreArea * 1000.0 / 304.8), baseRatio / 0.7 * 0.3);
                                volumeRatio = baseRatio + extraRatio;
                                double concreteStrength = RebarBar.GetLapLengthFactor(this.openingInfos[l].GetQuantity());
                                concreteStrength = ((concreteStrength < 16.7) ? 16.7 : concreteStrength);
                                double tensileStrength = RebarBar.GetTensileStrength(this.openingInfos[l].GetPerimeterRooms().First().GetTagNumber());
                                double characteristic = volumeRatio * tensileStrength / concreteStrength;
                                requiredStirrupRatio = minCharacteristic * concreteStrength / tensileStrength;
                                bool characteristicTooLow = characteristic < minCharacteristic;
                                if (characteristicTooLow)
                                {
                                    this.openingInfos[l].GetSettings().AddMessage(GetString(15632));
                                }
                            }
                            // Display values: the core area goes from square feet to square
                            // millimetres, while the inner-room area is multiplied by 304.8 once.
                            double coreAreaMm = coreArea * 304.8 * 304.8;
                            double innerAreaMm = this.openingInfos[l].GetInnerRoomsArea() * 304.8;
                            this.openingInfos[l].GetSettings().GetStirrupTexts()[0] = GetString(15654) + coreAreaMm.ToString(GetString(1746)) + GetString(15364);
                            this.openingInfos[l].GetSettings().GetStirrupTexts()[1] = GetString(15668) + innerAreaMm.ToString(GetString(1746)) + GetString(15680);
                            this.openingInfos[l].GetSettings().GetStirrupTexts()[2] = GetString(15688) + volumeRatio.ToString(GetString(15406));
                            // Margin in percentage points, printed like the longitudinal one. For
                            // entries that are not complete the required ratio is 0, so the margin
                            // equals the volume ratio × 100.
                            double stirrupMargin = (volumeRatio - requiredStirrupRatio) * 100.0;
                            string stirrupMarginText;
                            bool stirrupAbove = stirrupMargin > 0.0;
                            if (stirrupAbove)
                            {
                                stirrupMarginText = GetString(9940) + stirrupMargin.ToString(GetString(15412));
                            }
                            else
                            {
                                stirrupMarginText = stirrupMargin.ToString(GetString(15412));
                            }
                            this.openingInfos[l].GetSettings().GetIgnoredUsers()[0] = requiredStirrupRatio.ToString(GetString(15406)) + GetString(15418) + stirrupMarginText + GetString(15424);
                            this.openingInfos[l].GetSettings().GetIgnoredUsers()[1] = volumeRatio.ToString(GetString(15406));
                        }
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// For each wall region it sets limits from the component, elevation, bar grade and index,
        /// and reports an elevation over the limit. It then finds the visible entries that share
        /// the region's parameter text and the transforms that carry each entry onto the region.
        /// When every entry maps, four passes follow: bar area near components, end-stirrup area
        /// for flagged components, and, for regions with element ids, the longitudinal bars and
        /// stirrups of each section. Findings go to issues; the result is true.
        /// </summary>
        private bool CheckWallRegions()
        {
            foreach (FilledRegionBoundary region in this.wallPlacements)
            {
                // Per-region defaults, kept where a component's case does not set them; IV, for
                // instance, keeps minCharacteristic 0.01 and bar spacing 300 mm. Lengths are in
                // feet: 0.984 is 300 mm and 0.246 is 75 mm.
                double elevationLimit = 0.3;
                double minSideRatio = 0.002;
                double minTotalRatio = 0.0;
                double maxTotalRatio = 0.05;
                double maxBarSpacing = 0.9842519685039369;
                double minBarSpacing = 0.24606299212598423;
                DuctSection stirrupLimit = new DuctSection();
                int ratingFactor = 10;
                int spanFactor = 20;
                double minCharacteristic = 0.01;
                double minStirrupRatio = 0.0;
                double maxStirrupSpacing = 0.9842519685039369;
                int spacingFactor = 30;
                double minEndRatio = 0.002;
                double[,] characteristicTable = new double[3, 9]
                {
                {
                    0.1,
                    0.11,
                    0.13,
                    0.15,
                    0.17,
                    0.2,
                    0.23,
                    1.0,
                    1.0
                },
                {
                    0.08,
                    0.09,
                    0.11,
                    0.13,
                    0.15,
                    0.17,
                    0.19,
                    0.22,
                    0.24
                },
                {
                    0.06,
                    0.07,
                    0.09,
                    0.11,
                    0.13,
                    0.15,
                    0.17,
                    0.2,
                    0.22
                }
                };
                // Column = ceil(elevation × 10) - 3, floored at 0: 0.25 gives 0, 0.45 gives 2 and
                // 0.61 gives 4.
                int tableIndex = Convert.ToInt32(Math.Ceiling(region.GetElevation() * 10.0)) - 3;
                tableIndex = ((tableIndex > 0) ? tableIndex : 0);
                ComponentCalSeismic componentCalSeismic = region.GetSeismicComponent();
                switch (componentCalSeismic)
                {
                    case ComponentCalSeismic.I:
                        {
                            elevationLimit = ((this.seismicIntensity >= 90) ? 0.1 : 0.2);
                            minTotalRatio = 0.009;
                            stirrupLimit = new DuctSection(3, 10, 200, 100);
                            ratingFactor = 6;
                            spanFactor = 10;
                            minCharacteristic = Math.Max(characteristicTable[0, tableIndex], 0.12);
                            minStirrupRatio = Math.Max(0.008, 0.006);
                            maxBarSpacing = (maxStirrupSpacing = 0.6561679790026247);
                            minEndRatio = 0.0025;
                            break;
                        }
                    case ComponentCalSeismic.II:
                        {
                            // II and III limit bar spacing to 200 mm and stirrup spacing to 250 mm
                            // (0.820 ft), with the table value floored at 0.1 for II and 0.08 for
                            // III.
                            elevationLimit = 0.3;
                            minTotalRatio = 0.007;
                            stirrupLimit = new DuctSection(3, 8, 200, 100);
                            ratingFactor = 8;
                            spanFactor = 10;
                            minCharacteristic = Math.Max(characteristicTable[1, tableIndex], 0.1);
                            minStirrupRatio = Math.Max(0.006, 0.005);
                            maxBarSpacing = 0.6561679790026247;
                            maxStirrupSpacing = 0.8202099737532809;
                            spacingFactor = 20;
                            minEndRatio = 0.0025;
                            break;
                        }
                    case ComponentCalSeismic.III:
                        {
                            elevationLimit = 0.3;
                            minTotalRatio = 0.006;
                            stirrupLimit = new DuctSection(3, 8, 300, 150);
                            ratingFactor = 8;
                            spanFactor = 15;
                            minCharacteristic = Math.Max(characteristicTable[2, tableIndex], 0.08);
                            minStirrupRatio = Math.Max(0.004, 0.004);
                            maxBarSpacing = 0.6561679790026247;
                            maxStirrupSpacing = 0.8202099737532809;
                            spacingFactor = 20;
                            minEndRatio = 0.0025;
                            break;
                        }
                    case ComponentCalSeismic.IV:
                        {
                            // IV keeps the default characteristic, bar spacing and spacingFactor
                            // of 30, and its stirrup spacing stays at 300 mm.
                            elevationLimit = 0.3;
                            minTotalRatio = 0.005;
                            stirrupLimit = new DuctSection(3, 6, 300, 150);
                            ratingFactor = 8;
                            spanFactor = 15;
                            minStirrupRatio = 0.004;
                            maxStirrupSpacing = 0.9842519685039369;
                            minEndRatio = 0.002;
                            break;
                        }
                    case ComponentCalSeismic.V:
                        {
                            elevationLimit = 0.1;
                            minTotalRatio = 0.009;
                            stirrupLimit = new DuctSection(3, 10, 200, 100);
                            ratingFactor = 6;
                            spanFactor = 10;
                            minCharacteristic = Math.Max(characteristicTable[0, tableIndex], 0.12);
                            minStirrupRatio = Math.Max(0.008, 0.006);
                            maxBarSpacing = (maxStirrupSpacing = 0.6561679790026247);
                            minEndRatio = (this.hasUpperLimit ? 0.004 : 0.0035);
                            break;
                        }
                }
                // The grade is read from the first zone of the first entry in openingInfos for
                // every region, and defaults to 3 when there is none. Grade 2 adds 0.001 and grade
                // 3 adds 0.0005 to minTotalRatio, and an index of 60 or more adds another 0.001.
                // Example: II with grade 3 and index 60 gives 0.007 + 0.0005 + 0.001 = 0.0085.
                int grade = 3;
                bool hasZones = this.openingInfos.Count > 0 && this.openingInfos[0].GetZones().Count > 0;
                if (hasZones)
                {
                    grade = this.openingInfos[0].GetZones()[0].Grade;
                }
                switch (grade)
                {
                    case 2:
                        minTotalRatio += 0.001;
                        break;
                    case 3:
                        minTotalRatio += 0.0005;
                        break;
                }
                bool highIndex = region.GetIndex() >= 60;
                if (highIndex)
                {
                    minTotalRatio += 0.001;
                }
                // The elevation is reported only with checkFloorLevel and only for unflagged
                // regions; the region is still checked further either way.
                bool overLimit = this.checkFloorLevel && !region.GetIsFlagged() && region.GetElevation() > elevationLimit;
                if (overLimit)
                {
                    this.issues.Add(new ErrorOrWarningInfo(GetString(11548), GetString(15702), region.GetCentroid(), this.targetView, 0.6, ""));
                }
                // Entries belong to this region when their description equals its parameter text
                // and they were not hidden as duplicates.
                List<RoomPlanBuilder> regionInfos = new List<RoomPlanBuilder>();
                foreach (RoomPlanBuilder info in this.GetBeams())
                {
                    bool belongs = region.GetParameterText() == info.GetDescription() && !info.IsHidden();
                    if (belongs)
                    {
                        regionInfos.Add(info);
                    }
                }
                // With reporting on, a region without entries is an issue and nothing else is
                // checked. With reporting off, the else branch runs with an empty list and raises
                // nothing.
                bool missing = this.GetReportMissingBeams() && regionInfos.Count == 0;
                if (missing)
                {
                    this.issues.Add(new ErrorOrWarningInfo(GetString(11548), GetString(15722), region.GetCentroid(), this.targetView, 0.6, ""));
                }
                else
                {
                    // Region edges as endpoint pairs, compared in order with the transformed entry
                    // segments below.
                    List<List<XYZ>> regionEdges = new List<List<XYZ>>();
                    foreach (Autodesk.Revit.DB.Line edge in region.GetBoundaryLines())
                    {
                        List<XYZ> edgePoints = new List<XYZ>();
                        edgePoints.Add(edge.GetEndPoint(0));
                        edgePoints.Add(edge.GetEndPoint(1));
                        regionEdges.Add(edgePoints);
                    }
                    List<List<Transform>> transformsPerInfo = new List<List<Transform>>();
                    bool matched = true;
                    // Every entry must map onto the region: equal segment counts, a congruent
                    // boundary, and at least one transform that lands each segment on a distinct
                    // region edge. The first failure adds an issue, and break leaves the loop with
                    // matched false, which skips all later passes for this region. On success
                    // transformsPerInfo gains one list per entry, in the same order as
                    // regionInfos.
                    foreach (RoomPlanBuilder info in regionInfos)
                    {
                        bool stillMatched = matched;
                        if (stillMatched)
                        {
                            bool segmentCountDiffers = info.GetSegments().Count != region.GetBoundaryLines().Count;
                            if (segmentCountDiffers)
                            {
                                matched = false;
                                this.issues.Add(new ErrorOrWarningInfo(GetString(11548), GetString(15740), region.GetCentroid(), this.targetView, 0.6, ""));
                                break;
                            }
                            List<List<Transform>> candidates = new List<List<Transform>>();
                            matched = TryFindTransforms(info.GetBoundaryPoints(), region.GetBoundaryPoints(), ref candidates);
                            bool found = matched;
                            if (found)
                            {
                                for (int i = 0; i < candidates.Count; i++)
                                {
                                    // Each candidate gets a fresh copy of the edge list. A segment
                                    // removes the first edge whose endpoints each lie within 0.05
                                    // ft of its own, in the same order. Because the counts are
                                    // equal, an empty list afterwards means every segment matched.
                                    List<List<XYZ>> remainingEdges = new List<List<XYZ>>(regionEdges);
                                    foreach (Autodesk.Revit.DB.Line segment in info.GetSegments())
                                    {
                                        List<XYZ> segmentPoints = new List<XYZ>();
                                        segmentPoints.Add(segment.GetEndPoint(0));
                                        segmentPoints.Add(segment.GetEndPoint(1));
                                        segmentPoints = ApplyTransformsToPoints(candidates[i], segmentPoints);
                                        // A reflection reverses the direction of travel, so the
                                        // endpoints are swapped before the comparison.
                                        bool mirrored = HasReflection(candidates[i]);
                                        if (mirrored)
                                        {
                                            segmentPoints.Reverse();
                                        }
                                        for (int j = 0; j < remainingEdges.Count; j++)
                                        {
                                            bool sameEdge = segmentPoints[0].DistanceTo(remainingEdges[j][0]) < 0.05 && segmentPoints[1].DistanceTo(remainingEdges[j][1]) < 0.05;
                                            if (sameEdge)
                                            {
                                                remainingEdges.RemoveAt(j);
                                                break;
                                            }
                                        }
                                    }
                                    bool unmatched = remainingEdges.Count > 0;
                                    if (unmatched)
                                    {
                                        // Candidates that leave edges unmatched are dropped; i--
                                        // keeps the loop on the item that shifted into this index.
                                        candidates.RemoveAt(i);
                                        i--;
                                    }
                                }
                                bool noneLeft = candidates.Count == 0;
                                if (noneLeft)
                                {
                                    matched = false;
                                    this.issues.Add(new ErrorOrWarningInfo(GetString(11548), GetString(15740), region.GetCentroid(), this.targetView, 0.6, ""));
                                    break;
                                }
                                transformsPerInfo.Add(PickBestTransforms(candidates));
                            }
                            else
                            {
                                this.issues.Add(new ErrorOrWarningInfo(GetString(11548), GetString(15762), region.GetCentroid(), this.targetView, 0.6, ""));
                                break;
                            }
                        }
                    }
                    bool allMatched = matched;
                    if (allMatched)
                    {
                        // Pass 1 skips processed entries. For each component group keyed by the
                        // region's flags, the required area is the largest Coefficient among
                        // members whose base height lies strictly inside the entry's weight range.
                        // Bars within 0.6 × wall thickness of the extended centreline must number
                        // at least two. An unflagged group sums them all, a flagged one takes the
                        // weaker end. The first area shortfall adds an issue at the nearer anchor
                        // point and stops this entry's remaining flags.
                        for (int k = 0; k < regionInfos.Count; k++)
                        {
                            bool processed = regionInfos[k].IsProcessed();
                            if (!processed)
                            {
                                foreach (KeyValuePair<int, bool> flagEntry in region.GetFlagsById())
                                {
                                    // The entry centroid is mapped into the region frame to pick
                                    // the nearer anchor point, where any issue for this group is
                                    // placed.
                                    XYZ point = ApplyTransformsToPoint(transformsPerInfo[k], regionInfos[k].GetCentroid());
                                    XYZ anchorPoint = this.wallGroups[flagEntry.Key][0].GetNearerAnchorPoint(point);
                                    double requiredArea = 0.0;
                                    foreach (SeismicWallComponent wallComponent in this.wallGroups[flagEntry.Key])
                                    {
                                        // Strict comparisons: a member whose base height equals
                                        // either end of the weight range is not counted.
                                        bool inRange = regionInfos[k].GetWeights()[0] < wallComponent.GetBaseHeight() && regionInfos[k].GetWeights()[1] > wallComponent.GetBaseHeight();
                                        if (inRange)
                                        {
                                            requiredArea = Math.Max(requiredArea, wallComponent.Coefficient);
                                        }
                                    }
                                    SeismicWallComponent component = this.wallGroups[flagEntry.Key][0];
                                    List<RebarBar> nearBars = this.CollectBarsNearComponent(regionInfos[k].GetZoneGroups(), component, transformsPerInfo[k]);
                                    bool tooFew = nearBars.Count < 2;
                                    if (tooFew)
                                    {
                                        this.issues.Add(new ErrorOrWarningInfo(GetString(11548), GetString(15784), anchorPoint, this.targetView, 0.6, ""));
                                    }
                                    else
                                    {
                                        double providedArea = 0.0;
                                        bool isFlagged = flagEntry.Value;
                                        if (!isFlagged)
                                        {
                                            providedArea = RebarBar.SumArea(nearBars);
                                        }
                                        else
                                        {
                                            // Flagged: bars are sorted along the component
                                            // direction. When the span from first to last bar
                                            // reaches 420 mm (1.378 ft) plus 0.01 ft, two groups
                                            // are taken from each end instead of one, and the
                                            // weaker end gives the provided area.
                                            RebarBar.SortByDirection(ref nearBars, component.GetDirectionVector());
                                            double barSpan = nearBars[0].Positions[0].DistanceTo(nearBars.Last().Positions[0]);
                                            double endLimit = 1.3779527559055118;
                                            int limitGridCount = ((barSpan - endLimit < 0.01) ? 1 : 2);
                                            List<RebarBar> startBars = this.TakeEndBars(nearBars, component.GetDirectionVector(), limitGridCount, true);
                                            List<RebarBar> endBars = this.TakeEndBars(nearBars, component.GetDirectionVector(), limitGridCount, false);
                                            double startArea = RebarBar.SumArea(startBars);
                                            double endArea = RebarBar.SumArea(endBars);
                                            providedArea = Math.Min(startArea, endArea);
                                        }
                                        bool insufficient = providedArea < requiredArea;
                                        if (insufficient)
                                        {
                                            this.issues.Add(new ErrorOrWarningInfo(GetString(11548), GetString(15784), anchorPoint, this.targetView, 0.6, ""));
                                            break;
                                        }
                                    }
                                }
                            }
                        }
                        // Pass 2 skips closed entries and checks only flagged components. The
                        // required area is the largest in-range stiffness × 1000 / (2 ×
                        // totalWallHeight), raised to minEndRatio × thickness(mm) × 1000 / 2;
                        // thickness comes from the last in-range member. Example: 0.0025 and 200
                        // mm give 250. Inner and adjacent sections containing the inset centreline
                        // supply the provided area; none, or too little, adds an issue and stops
                        // this entry's flags.
                        for (int l = 0; l < regionInfos.Count; l++)
                        {
                            bool closed = regionInfos[l].IsClosed();
                            if (!closed)
                            {
                                foreach (KeyValuePair<int, bool> flagEntry in region.GetFlagsById())
                                {
                                    bool isFlagged = flagEntry.Value;
                                    if (isFlagged)
                                    {
                                        double requiredStirrupArea = 0.0;
                                        double wallThickness = 0.0;
                                        foreach (SeismicWallComponent wallComponent in this.wallGroups[flagEntry.Key])
                                        {
                                            bool inRange = regionInfos[l].GetWeights()[0] < wallComponent.GetBaseHeight() && regionInfos[l].GetWeights()[1] > wallComponent.GetBaseHeight();
                                            if (inRange)
                                            {
                                                wallThickness = wallComponent.GetWallThickness();
                                                requiredStirrupArea = Math.Max(requiredStirrupArea, wallComponent.GetStiffness());
                                            }
                                        }
                                        requiredStirrupArea = requiredStirrupArea * 1000.0 / (this.totalWallHeight * 2.0);
                                        wallThickness *= 304.8;
                                        double minByRatio = minEndRatio * wallThickness * 1000.0 / 2.0;
                                        requiredStirrupArea = Math.Max(requiredStirrupArea, minByRatio);
                                        List<DuctSection> sections = new List<DuctSection>(regionInfos[l].GetInnerRooms());
                                        sections.AddRange(regionInfos[l].GetAdjacentRooms());
                                        // Only the group's first component supplies the centreline
                                        // tested for containment.
                                        List<DuctSection> enclosing = this.FindSectionsContainingAxis(this.wallGroups[flagEntry.Key].First(), sections, transformsPerInfo[l]);
                                        bool noneEnclosing = enclosing == null || enclosing.Count == 0;
                                        if (noneEnclosing)
                                        {
                                            this.issues.Add(new ErrorOrWarningInfo(GetString(11548), GetString(15810), region.GetCentroid(), this.targetView, 0.6, ""));
                                            break;
                                        }
                                        double providedStirrupArea = DuctSection.SumAreas(enclosing, false);
                                        bool insufficient = requiredStirrupArea > providedStirrupArea;
                                        if (insufficient)
                                        {
                                            this.issues.Add(new ErrorOrWarningInfo(GetString(11548), GetString(15830), region.GetCentroid(), this.targetView, 0.6, ""));
                                            break;
                                        }
                                    }
                                }
                            }
                        }
                        // Passes 3 and 4 need section groups, so they run only when the region
                        // lists element ids.
                        bool hasElements = region.GetElementIds() != null && region.GetElementIds().Count != 0;
                        if (hasElements)
                        {
                            // Pass 3 skips processed entries. For each section group, the required
                            // vertical, horizontal and corner areas are the maxima of TopOffset,
                            // RightOffset and LeftOffset over members whose BottomElevation lies
                            // strictly inside the entry's weights. Group item 0 is the section
                            // tested.
                            for (int m = 0; m < regionInfos.Count; m++)
                            {
                                bool processed = regionInfos[m].IsProcessed();
                                if (!processed)
                                {
                                    foreach (int elementIndex in region.GetElementIds())
                                    {
                                        double requiredVertical = 0.0;
                                        double requiredHorizontal = 0.0;
                                        double requiredCorner = 0.0;
                                        foreach (WallSection candidateSection in this.columnGroups[elementIndex])
                                        {
                                            bool inRange = regionInfos[m].GetWeights()[0] < candidateSection.BottomElevation && regionInfos[m].GetWeights()[1] > candidateSection.BottomElevation;
                                            if (inRange)
                                            {
                                                requiredVertical = Math.Max(requiredVertical, candidateSection.TopOffset);
                                                requiredHorizontal = Math.Max(requiredHorizontal, candidateSection.RightOffset);
                                                requiredCorner = Math.Max(requiredCorner, candidateSection.LeftOffset);
                                            }
                                        }
                                        WallSection section = this.columnGroups[elementIndex][0];
                                        // Bars are gathered in the region's frame through the
                                        // entry's transforms. Each collector returns one
                                        // single-position RebarBar per hit, so the areas add up
                                        // per position.
                                        List<RebarBar> verticalBars = this.CollectBarsAlongEdge(regionInfos[m].GetZoneGroups(), section, transformsPerInfo[m], GetString(5450));
                                        List<RebarBar> horizontalBars = this.CollectBarsAlongEdge(regionInfos[m].GetZoneGroups(), section, transformsPerInfo[m], GetString(5368));
                                        List<RebarBar> cornerBars = this.CollectCornerBars(regionInfos[m].GetZoneGroups(), section, transformsPerInfo[m]);
                                        double verticalArea = RebarBar.SumArea(verticalBars);
                                        double horizontalArea = RebarBar.SumArea(horizontalBars);
                                        double cornerArea = RebarBar.SumArea(cornerBars);
                                        bool verticalShort = verticalArea < requiredVertical;
                                        if (verticalShort)
                                        {
                                            this.issues.Add(new ErrorOrWarningInfo(GetString(11548), GetString(15852), section.InsertPoint, this.targetView, 0.6, ""));
                                        }
                                        bool horizontalShort = horizontalArea < requiredHorizontal;
                                        if (horizontalShort)
                                        {
                                            this.issues.Add(new ErrorOrWarningInfo(GetString(11548), GetString(15876), section.InsertPoint, this.targetView, 0.6, ""));
                                        }
                                        bool cornerShort = cornerArea < requiredCorner;
                                        if (cornerShort)
                                        {
                                            this.issues.Add(new ErrorOrWarningInfo(GetString(11548), GetString(15900), section.InsertPoint, this.targetView, 0.6, ""));
                                        }
                                        double insideArea = RebarBar.SumArea(this.CollectBarsInside(regionInfos[m].GetZoneGroups(), section, transformsPerInfo[m]));
                                        // The side ratio uses the weaker of the vertical and
                                        // horizontal sets, and both ratios divide by the section
                                        // area in square millimetres. Example: 1,000 mm² of side
                                        // bars on a 400 × 400 mm section gives 1000 / 160000 =
                                        // 0.00625, above the 0.002 minimum.
                                        double sideArea = Math.Min(verticalArea, horizontalArea);
                                        double sectionArea = section.GetArea() * 304.8 * 304.8;
                                        double sideRatio = sideArea / sectionArea;
                                        double totalRatio = insideArea / sectionArea;
                                        bool sideRatioLow = sideRatio < minSideRatio;
                                        if (sideRatioLow)
                                        {
                                            this.issues.Add(new ErrorOrWarningInfo(GetString(11548), GetString(15924), section.InsertPoint, this.targetView, 0.6, ""));
                                        }
                                        bool totalRatioLow = totalRatio < minTotalRatio;
                                        if (totalRatioLow)
                                        {
                                            this.issues.Add(new ErrorOrWarningInfo(GetString(11548), GetString(15952), section.InsertPoint, this.targetView, 0.6, ""));
                                        }
                                        bool totalRatioHigh = totalRatio > maxTotalRatio;
                                        if (totalRatioHigh)
                                        {
                                            this.issues.Add(new ErrorOrWarningInfo(GetString(11548), GetString(15976), section.InsertPoint, this.targetView, 0.6, ""));
                                        }
                                        // Sections no larger than 1.3123 ft (400 mm) on both sides
                                        // take a bar spacing limit of 300 mm, larger ones the
                                        // grade's.
                                        bool smallSection = !(Math.Max(section.B, section.H) > 1.3123359580052494);
                                        double barSpacingLimit = maxBarSpacing;
                                        if (smallSection)
                                        {
                                            barSpacingLimit = 0.9842519685039369;
                                        }
                                        // Spacing is measured along the first edge line of each
                                        // direction. A missing set gives 1000 mm, which exceeds
                                        // the upper limit, and the smaller spacing is compared
                                        // with 75 mm.
                                        double verticalSpacing = this.GetBarSpacing(verticalBars, section.GetVerticalEdgeLines()[0]);
                                        double horizontalSpacing = this.GetBarSpacing(horizontalBars, section.GetHorizontalEdgeLines()[0]);
                                        bool spacingTooLarge = Math.Max(horizontalSpacing, verticalSpacing) > barSpacingLimit;
                                        if (spacingTooLarge)
                                        {
                                            this.issues.Add(new ErrorOrWarningInfo(GetString(11548), GetString(16002), section.InsertPoint, this.targetView, 0.6, ""));
                                        }
                                        bool spacingTooSmall = Math.Min(horizontalSpacing, verticalSpacing) < minBarSpacing;
                                        if (spacingTooSmall)
                                        {
                                            this.issues.Add(new ErrorOrWarningInfo(GetString(11548), GetString(16026), section.InsertPoint, this.targetView, 0.6, ""));
                                        }
                                    }
                                }
                            }
                            // Pass 4 skips closed entries. The required top area comes from
                            // CoverTop and the required bottom area from the larger of
                            // BottomOffset and CoverBottom, over the same in-range members.
                            for (int n = 0; n < regionInfos.Count; n++)
                            {
                                bool closed = regionInfos[n].IsClosed();
                                if (!closed)
                                {
                                    foreach (int elementIndex in region.GetElementIds())
                                    {
                                        double requiredTop = 0.0;
                                        double requiredBottom = 0.0;
                                        foreach (WallSection candidateSection in this.columnGroups[elementIndex])
                                        {
                                            bool inRange = regionInfos[n].GetWeights()[0] < candidateSection.BottomElevation && regionInfos[n].GetWeights()[1] > candidateSection.BottomElevation;
                                            if (inRange)
                                            {
                                                requiredTop = Math.Max(requiredTop, candidateSection.CoverTop);
                                                requiredBottom = Math.Max(requiredBottom, candidateSection.BottomOffset);
                                                requiredBottom = Math.Max(requiredBottom, candidateSection.CoverBottom);
                                            }
                                        }
                                        WallSection section = this.columnGroups[elementIndex][0];
                                        // Without includeAll the collector keeps only the crossing
                                        // direction with the smaller total area, and returns an
                                        // empty list unless both directions have crossings.
                                        List<DuctSection> crossingSections = this.CollectCrossingSections(regionInfos[n].CombineRoomGroups(), section, transformsPerInfo[n]);
                                        double firstArea = DuctSection.SumAreas(crossingSections, true);
                                        double secondArea = DuctSection.SumAreas(crossingSections, false);
                                        bool firstShort = firstArea < requiredBottom;
                                        if (firstShort)
                                        {
                                            this.issues.Add(new ErrorOrWarningInfo(GetString(11548), GetString(16050), section.InsertPoint, this.targetView, 0.6, ""));
                                        }
                                        bool secondShort = secondArea < requiredTop;
                                        if (secondShort)
                                        {
                                            this.issues.Add(new ErrorOrWarningInfo(GetString(11548), GetString(16076), section.InsertPoint, this.targetView, 0.6, ""));
                                        }
                                        // The minimum stirrup ratio is raised to minCharacteristic
                                        // × concrete / tensile when that is larger, using the same
                                        // 16.7 floor as CheckBoundaryElements.
                                        double concreteStrength = RebarBar.GetLapLengthFactor(regionInfos[n].GetQuantity());
                                        concreteStrength = ((concreteStrength < 16.7) ? 16.7 : concreteStrength);
                                        double tensileStrength = RebarBar.GetTensileStrength(regionInfos[n].GetPerimeterRooms().First().GetTagNumber());
                                        minStirrupRatio = Math.Max(minCharacteristic * concreteStrength / tensileStrength, minStirrupRatio);
                                        // All crossings in both directions feed the diameter,
                                        // ratio and spacing checks below.
                                        List<DuctSection> allSections = this.CollectCrossingSections(regionInfos[n].CombineRoomGroups(), section, transformsPerInfo[n], true);
                                        List<RebarBar> insideBars = this.CollectBarsInside(regionInfos[n].GetZoneGroups(), section, transformsPerInfo[n]);
                                        // The smallest inside bar diameter, 6 when no bar is
                                        // inside, caps the stirrup limits: rating at diameter ×
                                        // ratingFactor and span at diameter × spanFactor, for
                                        // example 12 × 8 = 96 and 12 × 15 = 180. Both are then
                                        // doubled when the entry has both room groups.
                                        int minDiameter = 6;
                                        bool anyInside = insideBars.Count > 0;
                                        if (anyInside)
                                        {
                                            minDiameter = insideBars[0].Diameter;
                                        }
                                        foreach (RebarBar insideBar in insideBars)
                                        {
                                            bool smaller = minDiameter > insideBar.Diameter;
                                            if (smaller)
                                            {
                                                minDiameter = insideBar.Diameter;
                                            }
                                        }
                                        stirrupLimit.SetRating(Math.Min(stirrupLimit.GetRating(), minDiameter * ratingFactor));
                                        stirrupLimit.SetSpan(Math.Min(stirrupLimit.GetSpan(), minDiameter * spanFactor));
                                        bool bothGroups = regionInfos[n].HasBothRoomGroups();
                                        if (bothGroups)
                                        {
                                            stirrupLimit.SetRating(stirrupLimit.GetRating() * 2);
                                            stirrupLimit.SetSpan(stirrupLimit.GetSpan() * 2);
                                        }
                                        // One incompatible crossing is enough; the issue is added
                                        // once per section.
                                        foreach (DuctSection crossing in allSections)
                                        {
                                            bool incompatible = !DuctSection.IsCompatibleWith(crossing, stirrupLimit);
                                            if (incompatible)
                                            {
                                                this.issues.Add(new ErrorOrWarningInfo(GetString(11548), GetString(16104), section.InsertPoint, this.targetView, 0.6, ""));
                                                break;
                                            }
                                        }
                                        // 20 mm cover in feet for the core area. The ratio divides
                                        // the total crossing area by coreArea × 1000 / 304.8, as
                                        // in CheckBoundaryElements.
                                        double coverOffset = 0.06561679790026247;
                                        double coreArea = section.GetCoreArea(coverOffset);
                                        double stirrupArea = 0.0;
                                        foreach (DuctSection crossing in allSections)
                                        {
                                            stirrupArea += crossing.GetCrossSectionArea();
                                        }
                                        bool ratioTooLow = stirrupArea / (coreArea * 1000.0 / 304.8) < minStirrupRatio;
                                        if (ratioTooLow)
                                        {
                                            this.issues.Add(new ErrorOrWarningInfo(GetString(11548), GetString(16134), section.InsertPoint, this.targetView, 0.6, ""));
                                        }
                                        // The spacing limit is narrowed for this section to
                                        // spacingFactor times its smallest diameter (mm), in feet.
                                        double stirrupSpacingLimit = Math.Min(maxStirrupSpacing, UnitUtility.MMToFeet((double)(spacingFactor * minDiameter)));
                                        // Example: spacingFactor 20 and diameter 12 give 240 mm
                                        // (0.787 ft), below II's 250 mm cap. Fewer than two
                                        // perpendicular crossings give 1000 mm, which fails.
                                        double verticalSpacing = this.GetSectionSpacing(allSections, section.GetVerticalEdgeLines()[0]);
                                        bool spacingTooLarge = this.GetSectionSpacing(allSections, section.GetHorizontalEdgeLines()[0]) > stirrupSpacingLimit || verticalSpacing > stirrupSpacingLimit;
                                        if (spacingTooLarge)
                                        {
                                            this.issues.Add(new ErrorOrWarningInfo(GetString(11548), GetString(16156), section.InsertPoint, this.targetView, 0.6, ""));
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Treats each array as an open range {low, high}. Both must hold exactly two items, and
        /// ranges that only touch do not overlap: {0, 3} and {3, 5} give false, while {0, 3} and
        /// {2, 5} give true. Each array is expected to list low before high.
        /// </summary>
        private bool RangesOverlap(double[] first, double[] second)
        {
            bool wrongLength = first.Count() != 2 || second.Count() != 2;
            bool result;
            if (wrongLength)
            {
                result = false;
            }
            else
            {
                bool separate = first[1] <= second[0] || second[1] <= first[0];
                if (separate)
                {
                    result = false;
                }
                else
                {
                    result = true;
                }
            }
            return result;
        }

        /// <summary>
        /// Returns null when the component has fewer than two centreline points, otherwise the
        /// sections whose transformed outline contains the centreline. The first two points are
        /// moved 50 mm towards each other, and no centreline point may be reported outside (-1).
        /// Sections with fewer than four points are skipped. Each outline is flattened to the axis
        /// height and closed before the curves are built.
        /// </summary>
        private List<DuctSection> FindSectionsContainingAxis(SeismicWallComponent component, List<DuctSection> sections, List<Transform> transforms)
        {
            bool tooFewPoints = component.GetCenterlinePoints().Count < 2;
            List<DuctSection> result;
            if (tooFewPoints)
            {
                result = null;
            }
            else
            {
                List<XYZ> axisPoints = new List<XYZ>(component.GetCenterlinePoints());
                XYZ inset = (axisPoints[1] - axisPoints[0]).Normalize() * 50.0 / 304.8;
                axisPoints[0] = axisPoints[0] + inset;
                axisPoints[1] = axisPoints[1] - inset;
                List<DuctSection> containing = new List<DuctSection>();
                bool allInside = true;
                foreach (DuctSection section in sections)
                {
                    allInside = true;
                    bool isPolygon = section.GetPoints().Count >= 4;
                    if (isPolygon)
                    {
                        List<XYZ> outline = ApplyTransformsToPoints(transforms, section.GetPoints());
                        for (int j = 0; j < outline.Count; j++)
                        {
                            outline[j] = XYZUtils.SetPointZValue(outline[j], axisPoints[0].Z);
                        }
                        outline.Add(outline[0]);
                        List<Autodesk.Revit.DB.Curve> curves = new List<Autodesk.Revit.DB.Curve>();
                        for (int k = 1; k < outline.Count; k++)
                        {
                            curves.Add(Autodesk.Revit.DB.Line.CreateBound(outline[k - 1], outline[k]));
                        }
                        foreach (XYZ axisPoint in axisPoints)
                        {
                            bool outside = PointInCurves.IsPointInCurves(axisPoint, curves, 0.0) == -1;
                            if (outside)
                            {
                                allInside = false;
                                break;
                            }
                        }
                        bool keep = allInside;
                        if (keep)
                        {
                            containing.Add(section);
                        }
                    }
                }
                result = containing;
            }
            return result;
        }

        /// <summary>
        /// True when every transformed section point, flattened to the centreline height, lies
        /// within half the wall thickness of the centreline. False at the first point outside, or
        /// when the centreline has fewer than two points or the section fewer than four.
        /// </summary>
        private bool IsSectionWithinComponent(SeismicWallComponent component, DuctSection section, List<Transform> transforms)
        {
            bool notUsable = component.GetCenterlinePoints().Count < 2 || section.GetPoints().Count < 4;
            bool result;
            if (notUsable)
            {
                result = false;
            }
            else
            {
                List<XYZ> points = ApplyTransformsToPoints(transforms, section.GetPoints());
                foreach (XYZ point in XYZUtils.SetPointZValue(points, component.GetCenterlinePoints()[0].Z))
                {
                    bool outside = PointInCurves.GetCloestPointOnCurve(point, component.GetCenterline(), true).DistanceTo(point) > component.GetWallThickness() / 2.0;
                    if (outside)
                    {
                        result = false;
                        return result;
                    }
                }
                result = true;
            }
            return result;
        }

        /// <summary>
        /// Collects bar positions within 0.6 × wall thickness of the centreline extended 3 ft at
        /// each end, measured after flattening to the line's height. Each hit becomes its own
        /// RebarBar with Count 1, so a bar with four positions near the wall yields four entries;
        /// callers rely on this for the at-least-two test and for sorting by position.
        /// </summary>
        private List<RebarBar> CollectBarsNearComponent(List<RebarBar> bars, SeismicWallComponent component, List<Transform> transforms)
        {
            List<RebarBar> result = new List<RebarBar>();
            Autodesk.Revit.DB.Line line = ExtendLine(component.GetCenterline(), 3.0);
            double z = line.Origin.Z;
            double maxDistance = component.GetWallThickness() * 0.6;
            foreach (RebarBar bar in bars)
            {
                foreach (XYZ position in ApplyTransformsToPoints(transforms, bar.Positions))
                {
                    XYZ flatPoint = XYZUtils.SetPointZValue(position, z);
                    XYZ closestPoint = PointInCurves.GetCloestPointOnCurve(flatPoint, line, false);
                    bool near = flatPoint.DistanceTo(closestPoint) < maxDistance;
                    if (near)
                    {
                        RebarBar single = new RebarBar(bar.Diameter, 1, bar.Diameter);
                        List<XYZ> singlePositions = new List<XYZ>();
                        singlePositions.Add(position);
                        single.Positions = singlePositions;
                        result.Add(single);
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Lengthens a bound line by distance at both ends along its direction; a 2 ft line
        /// extended by 3 becomes 8 ft.
        /// </summary>
        private static Autodesk.Revit.DB.Line ExtendLine(Autodesk.Revit.DB.Line line, double distance)
        {
            XYZ direction = line.Direction;
            XYZ start = line.GetEndPoint(0) - distance * direction;
            XYZ end = line.GetEndPoint(1) + distance * direction;
            return Autodesk.Revit.DB.Line.CreateBound(start, end);
        }

        /// <summary>
        /// edgeKind picks horizontal or vertical edge lines by comparison with two lookup strings;
        /// any other value returns an empty list. Bars within 60 mm of an edge are collected per
        /// edge. With exactly one edge hit that set is returned, with two the set with the smaller
        /// area (the second on a tie), and otherwise an empty list.
        /// </summary>
        private List<RebarBar> CollectBarsAlongEdge(List<RebarBar> bars, WallSection section, List<Transform> transforms, string edgeKind)
        {
            List<RebarBar> result = new List<RebarBar>();
            List<Autodesk.Revit.DB.Line> edges = null;
            if (edgeKind == GetString(5368))
            {
                edges = section.GetHorizontalEdgeLines();
            }
            else if (edgeKind == GetString(5450))
            {
                edges = section.GetVerticalEdgeLines();
            }
            else
            {
                return result;
            }
            double z = edges[0].Origin.Z;
            double maxDistance = 0.19685039370078738;
            List<List<RebarBar>> barsPerEdge = new List<List<RebarBar>>();
            foreach (Autodesk.Revit.DB.Line edge in edges)
            {
                List<RebarBar> edgeBars = new List<RebarBar>();
                foreach (RebarBar bar in bars)
                {
                    foreach (XYZ position in ApplyTransformsToPoints(transforms, bar.Positions))
                    {
                        XYZ flatPoint = XYZUtils.SetPointZValue(position, z);
                        XYZ closestPoint = PointInCurves.GetCloestPointOnCurve(flatPoint, edge, false);
                        bool near = flatPoint.DistanceTo(closestPoint) < maxDistance;
                        if (near)
                        {
                            RebarBar single = new RebarBar(bar.Diameter, 1, bar.Diameter);
                            List<XYZ> singlePositions = new List<XYZ>();
                            singlePositions.Add(position);
                            single.Positions = singlePositions;
                            edgeBars.Add(single);
                        }
                    }
                }
                bool hasBars = edgeBars.Count > 0;
                if (hasBars)
                {
                    barsPerEdge.Add(edgeBars);
                }
            }
            bool oneEdge = barsPerEdge.Count == 1;
            if (oneEdge)
            {
                result = barsPerEdge[0];
            }
            bool twoEdges = barsPerEdge.Count == 2;
            if (twoEdges)
            {
                double firstArea = RebarBar.SumArea(barsPerEdge[0]);
                double secondArea = RebarBar.SumArea(barsPerEdge[1]);
                result = ((firstArea < secondArea) ? barsPerEdge[0] : barsPerEdge[1]);
            }
            return result;
        }

        /// <summary>
        /// Groups the positions within 80 mm of each corner and ignores corners with none. Returns
        /// the group with the smallest total area (the first on ties), or an empty list, so the
        /// weakest occupied corner governs the corner check.
        /// </summary>
        private List<RebarBar> CollectCornerBars(List<RebarBar> bars, WallSection section, List<Transform> transforms)
        {
            List<RebarBar> result = new List<RebarBar>();
            List<XYZ> corners = section.GetCornerPoints();
            double z = corners[0].Z;
            double maxDistance = 0.26246719160104987;
            List<List<RebarBar>> barsPerCorner = new List<List<RebarBar>>();
            foreach (XYZ corner in corners)
            {
                List<RebarBar> cornerBars = new List<RebarBar>();
                foreach (RebarBar bar in bars)
                {
                    foreach (XYZ position in ApplyTransformsToPoints(transforms, bar.Positions))
                    {
                        bool near = XYZUtils.SetPointZValue(position, z).DistanceTo(corner) < maxDistance;
                        if (near)
                        {
                            RebarBar single = new RebarBar(bar.Diameter, 1, bar.Diameter);
                            List<XYZ> singlePositions = new List<XYZ>();
                            singlePositions.Add(position);
                            single.Positions = singlePositions;
                            cornerBars.Add(single);
                        }
                    }
                }
                bool hasBars = cornerBars.Count > 0;
                if (hasBars)
                {
                    barsPerCorner.Add(cornerBars);
                }
            }
            bool none = barsPerCorner.Count == 0;
            List<RebarBar> smallest;
            if (none)
            {
                smallest = result;
            }
            else
            {
                result = barsPerCorner[0];
                double minArea = RebarBar.SumArea(result);
                foreach (List<RebarBar> cornerBars in barsPerCorner)
                {
                    double area = RebarBar.SumArea(cornerBars);
                    bool smaller = minArea > area;
                    if (smaller)
                    {
                        result = cornerBars;
                        minArea = area;
                    }
                }
                smallest = result;
            }
            return smallest;
        }

        /// <summary>
        /// Keeps positions for which IsPointInCurves returns 1 against the section outline at the
        /// outline's height, one single-count RebarBar each. Used for the total ratio and for the
        /// smallest diameter.
        /// </summary>
        private List<RebarBar> CollectBarsInside(List<RebarBar> bars, WallSection section, List<Transform> transforms)
        {
            List<RebarBar> result = new List<RebarBar>();
            List<Autodesk.Revit.DB.Line> outline = section.GetOutlineLines();
            List<Autodesk.Revit.DB.Curve> curves = new List<Autodesk.Revit.DB.Curve>();
            foreach (Autodesk.Revit.DB.Line outlineLine in outline)
            {
                curves.Add(outlineLine);
            }
            double z = outline[0].Origin.Z;
            foreach (RebarBar bar in bars)
            {
                foreach (XYZ position in ApplyTransformsToPoints(transforms, bar.Positions))
                {
                    bool inside = PointInCurves.IsPointInCurves(XYZUtils.SetPointZValue(position, z), curves, 0.0) == 1;
                    if (inside)
                    {
                        RebarBar single = new RebarBar(bar.Diameter, 1, bar.Diameter);
                        List<XYZ> singlePositions = new List<XYZ>();
                        singlePositions.Add(position);
                        single.Positions = singlePositions;
                        result.Add(single);
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Merges overlapping sections and moves both edge pairs 25 mm inward. Each merged section
        /// is sorted by whether the line through its first two transformed points hits both
        /// horizontal edges, or else both vertical edges; a hit replaces the section's points with
        /// the two intersections. includeAll returns vertical then horizontal crossings. Otherwise
        /// the direction with the smaller summed area is returned (horizontal on ties), and an
        /// empty list unless both directions have crossings.
        /// </summary>
        private List<DuctSection> CollectCrossingSections(List<DuctSection> sections, WallSection section, List<Transform> transforms, bool includeAll = false)
        {
            List<DuctSection> result = new List<DuctSection>();
            List<DuctSection> mergedSections = DuctSection.MergeOverlapping(sections);
            double offset = 0.08202099737532809;
            List<Autodesk.Revit.DB.Line> horizontalEdges = section.GetHorizontalEdgeLines();
            List<Autodesk.Revit.DB.Line> verticalEdges = section.GetVerticalEdgeLines();
            horizontalEdges = this.OffsetEdgeLinesInward(horizontalEdges, offset);
            verticalEdges = this.OffsetEdgeLinesInward(verticalEdges, offset);
            List<DuctSection> verticalCrossing = new List<DuctSection>();
            List<DuctSection> horizontalCrossing = new List<DuctSection>();
            foreach (DuctSection merged in mergedSections)
            {
                List<XYZ> points = ApplyTransformsToPoints(transforms, merged.GetPoints());
                bool hasTwoPoints = points.Count >= 2;
                if (hasTwoPoints)
                {
                    Autodesk.Revit.DB.Line segmentLine = Autodesk.Revit.DB.Line.CreateBound(points[0], points[1]);
                    XYZ firstHit = CurveIntersect.Intersect(segmentLine, horizontalEdges[0], false, false);
                    XYZ secondHit = CurveIntersect.Intersect(segmentLine, horizontalEdges[1], false, false);
                    bool crossesHorizontal = firstHit != null && secondHit != null;
                    if (crossesHorizontal)
                    {
                        List<XYZ> hits = new List<XYZ>();
                        hits.Add(firstHit);
                        hits.Add(secondHit);
                        merged.SetPoints(hits);
                        horizontalCrossing.Add(merged);
                        continue;
                    }
                    firstHit = CurveIntersect.Intersect(segmentLine, verticalEdges[0], false, false);
                    secondHit = CurveIntersect.Intersect(segmentLine, verticalEdges[1], false, false);
                    bool crossesVertical = firstHit != null && secondHit != null;
                    if (!crossesVertical)
                    {
                        continue;
                    }
                    List<XYZ> verticalHits = new List<XYZ>();
                    verticalHits.Add(firstHit);
                    verticalHits.Add(secondHit);
                    merged.SetPoints(verticalHits);
                    verticalCrossing.Add(merged);
                }
            }
            bool takeAll = includeAll;
            List<DuctSection> selected;
            if (takeAll)
            {
                result.AddRange(verticalCrossing);
                result.AddRange(horizontalCrossing);
                selected = result;
            }
            else
            {
                bool bothDirections = horizontalCrossing.Count > 0 && verticalCrossing.Count > 0;
                if (bothDirections)
                {
                    double horizontalArea = DuctSection.SumAreas(horizontalCrossing, false);
                    double verticalArea = DuctSection.SumAreas(verticalCrossing, false);
                    result = ((horizontalArea > verticalArea) ? verticalCrossing : horizontalCrossing);
                }
                selected = result;
            }
            return selected;
        }

        /// <summary>
        /// Needs exactly two lines, else returns null. The normal is the first line's direction
        /// turned 90° about Z, flipped if needed to point towards the second line's origin. The
        /// first line moves along it and the second against it, so the pair closes in by offset on
        /// each side: edges 400 mm apart offset by 25 mm end up 350 mm apart.
        /// </summary>
        private List<Autodesk.Revit.DB.Line> OffsetEdgeLinesInward(List<Autodesk.Revit.DB.Line> lines, double offset)
        {
            bool notPair = lines == null || lines.Count != 2;
            List<Autodesk.Revit.DB.Line> result;
            if (notPair)
            {
                result = null;
            }
            else
            {
                List<Autodesk.Revit.DB.Line> offsetLines = new List<Autodesk.Revit.DB.Line>();
                Transform rotationTransform = Transform.CreateRotation(XYZ.BasisZ, 1.5707963267948966);
                XYZ direction = lines[0].Direction;
                XYZ normal = rotationTransform.OfPoint(direction);
                XYZ between = lines[1].Origin - lines[0].Origin;
                bool pointsAway = normal.DotProduct(between) < 0.0;
                if (pointsAway)
                {
                    normal = -normal;
                }
                Autodesk.Revit.DB.Line firstLine = Autodesk.Revit.DB.Line.CreateBound(lines[0].GetEndPoint(0) + normal * offset, lines[0].GetEndPoint(1) + normal * offset);
                Autodesk.Revit.DB.Line secondLine = Autodesk.Revit.DB.Line.CreateBound(lines[1].GetEndPoint(0) - normal * offset, lines[1].GetEndPoint(1) - normal * offset);
                offsetLines.Add(firstLine);
                offsetLines.Add(secondLine);
                result = offsetLines;
            }
            return result;
        }

        /// <summary>
        /// Walks from the chosen end and adds bars up to the groupCount-th gap wider than 40 mm
        /// along the direction, including the bar before that gap. The decrement sits after
        /// &amp;&amp;, so only wide gaps count. Works on a copy, so the caller's order stays.
        /// Example at 0, 20, 100, 120 and 200 mm: one group gives the bars at 0 and 20 mm, and two
        /// groups give the first four.
        /// </summary>
        private List<RebarBar> TakeEndBars(List<RebarBar> bars, XYZ direction, int groupCount, bool fromStart)
        {
            List<RebarBar> result = new List<RebarBar>();
            bars = new List<RebarBar>(bars);
            direction = direction.Normalize();
            double gapLimit = UnitUtility.MMToFeet(40.0);
            bool fromEnd = !fromStart;
            if (fromEnd)
            {
                bars.Reverse();
            }
            for (int j = 0; j < bars.Count - 1; j++)
            {
                double gap = Math.Abs((bars[j].Positions[0] - bars[j + 1].Positions[0]).DotProduct(direction));
                result.Add(bars[j]);
                bool lastGroup = gap > gapLimit && --groupCount <= 0;
                if (lastGroup)
                {
                    break;
                }
            }
            return result;
        }

        /// <summary>
        /// Returns 1000 mm in feet when fewer than two positions remain, which exceeds every upper
        /// spacing limit used here. Positions are sorted along the edge, those within 40 mm of the
        /// next are dropped, and the first-to-last projected distance is divided by the number of
        /// gaps. Example: 0, 0.1, 0.5 and 1.0 ft become 0.1, 0.5 and 1.0, giving 0.9 / 2 = 0.45 ft.
        /// </summary>
        private double GetBarSpacing(List<RebarBar> bars, Autodesk.Revit.DB.Line edge)
        {
            bool tooFew = bars == null || bars.Count < 2;
            double result;
            if (tooFew)
            {
                result = 3.2808398950131235;
            }
            else
            {
                List<XYZ> points = new List<XYZ>();
                foreach (RebarBar bar in bars)
                {
                    points.AddRange(bar.Positions);
                }
                XYZ direction = edge.Direction;
                points.Sort((XYZ first, XYZ second) => first.DotProduct(direction).CompareTo(second.DotProduct(direction)));
                for (int i = 0; i < points.Count - 1; i++)
                {
                    bool tooClose = points[i].DistanceTo(points[i + 1]) < 0.13123359580052493;
                    if (tooClose)
                    {
                        points.RemoveAt(i);
                        i--;
                    }
                }
                bool tooFewLeft = points.Count < 2;
                if (tooFewLeft)
                {
                    result = 3.2808398950131235;
                }
                else
                {
                    result = Math.Abs((points[0] - points.Last()).DotProduct(direction)) / (double)(points.Count - 1);
                }
            }
            return result;
        }

        /// <summary>
        /// Uses only sections whose first line is perpendicular to the edge (|dot| &lt; 0.01). The
        /// spacing is the spread of their first points along the edge divided by count - 1: three
        /// sections at 0, 0.3 and 0.6 ft give 0.3 ft. Fewer than two give 1000 mm.
        /// </summary>
        private double GetSectionSpacing(List<DuctSection> sections, Autodesk.Revit.DB.Line edge)
        {
            XYZ direction = edge.Direction;
            List<DuctSection> across = new List<DuctSection>();
            foreach (DuctSection section in sections)
            {
                bool perpendicular = Math.Abs(section.GetLines().First().Direction.DotProduct(direction)) < 0.01;
                if (perpendicular)
                {
                    across.Add(section);
                }
            }
            bool tooFew = across.Count < 2;
            double result;
            if (tooFew)
            {
                result = 3.2808398950131235;
            }
            else
            {
                double max = across[0].GetPoints()[0].DotProduct(direction);
                double min = max;
                foreach (DuctSection section in across)
                {
                    double position = section.GetPoints()[0].DotProduct(direction);
                    bool larger = position > max;
                    if (larger)
                    {
                        max = position;
                    }
                    bool smaller = position < min;
                    if (smaller)
                    {
                        min = position;
                    }
                }
                result = (max - min) / (double)(across.Count - 1);
            }
            return result;
        }

        /// <summary>
        /// Reflects the inner bounds centre through the outer one: outer + (outer - inner). Inner
        /// (0,0,0) and outer (1,0,0) give (2,0,0), a point beyond the outer sections that serves as
        /// IsSimilarTo's reference.
        /// </summary>
        private XYZ GetReferencePoint(List<DuctSection> innerSections, List<DuctSection> outerSections)
        {
            XYZ innerCenter = DuctSection.GetBoundsCenter(innerSections);
            XYZ outerCenter = DuctSection.GetBoundsCenter(outerSections);
            XYZ offset = outerCenter - innerCenter;
            return outerCenter + offset;
        }

        /// <summary>
        /// Finds every rigid placement of source onto target, point for point. It returns false
        /// early, leaving transforms as it was, on unequal counts, fewer than three points, or a
        /// perimeter or absolute area difference above 0.01. Opposite signed areas reverse the
        /// source so both run the same way. Each of the n start points is tried directly
        /// (translate, then rotate about target[0]) and, reversed, mirrored. A candidate is kept
        /// only if every point lands within 0.01, and the list is otherwise created anew.
        /// </summary>
        public static bool TryFindTransforms(List<XYZ> source, List<XYZ> target, ref List<List<Transform>> transforms)
        {
            bool notComparable = source.Count != target.Count || source.Count < 3;
            if (notComparable)
            {
                return false;
            }
            bool perimeterDiffers = Math.Abs(GetPerimeter(source) - GetPerimeter(target)) > 0.01;
            if (perimeterDiffers)
            {
                return false;
            }
            double sourceArea = GetPolygonArea(source, true);
            double targetArea = GetPolygonArea(target, true);
            bool areaDiffers = Math.Abs(Math.Abs(sourceArea) - Math.Abs(targetArea)) > 0.01;
            if (areaDiffers)
            {
                return false;
            }
            source = new List<XYZ>(source);
            target = new List<XYZ>(target);
            bool oppositeOrientation = (sourceArea > 0.0 && targetArea < 0.0) || (sourceArea < 0.0 && targetArea > 0.0);
            if (oppositeOrientation)
            {
                source.Reverse();
            }
            transforms = new List<List<Transform>>();
            bool allMatch = true;
            for (int i = 0; i < source.Count; i++)
            {
                // Moving the first point to the end shifts the start, so after n steps every start
                // has been tried once.
                source.Add(source.First());
                source.RemoveAt(0);
                double sourceLength = source[0].DistanceTo(source[1]);
                double targetLength = target[0].DistanceTo(target[1]);
                if (MathUtility.IsEqual(sourceLength, targetLength, 0.01))
                {
                    List<Transform> current = new List<Transform>();
                    Transform translation = Transform.CreateTranslation(target[0] - source[0]);
                    current.Add(translation);
                    double angle = XYZUtils.GetRotateAngle(source[1] - source[0], target[1] - target[0]);
                    Transform rotation = Transform.CreateRotationAtPoint(XYZ.BasisZ, angle, target[0]);
                    current.Add(rotation);
                    List<XYZ> moved = ApplyTransformsToPoints(current, source);
                    allMatch = true;
                    for (int j = 0; j < target.Count; j++)
                    {
                        if (!XYZUtils.IsEqual(moved[j], target[j], 0.01))
                        {
                            allMatch = false;
                            break;
                        }
                    }
                    if (allMatch)
                    {
                        transforms.Add(current);
                    }
                }
                // Reversing walks the ring the other way for the mirrored try; the second Reverse
                // at the end of the loop restores the order before the next shift.
                source.Reverse();
                sourceLength = source[0].DistanceTo(source[1]);
                targetLength = target[0].DistanceTo(target[1]);
                if (MathUtility.IsEqual(sourceLength, targetLength, 0.01))
                {
                    List<Transform> current = new List<Transform>();
                    // The reflection maps x to -x. The translation then puts the mirrored first
                    // point on target[0], and the rotation aligns the first edge.
                    Transform reflection = Transform.CreateReflection(RevitVersionFuncs.CreatePlanByNormalAndOrigin(XYZ.BasisX, XYZ.Zero));
                    current.Add(reflection);
                    Transform translation = Transform.CreateTranslation(target[0] - reflection.OfPoint(source[0]));
                    current.Add(translation);
                    List<XYZ> mirrored = ApplyTransformsToPoints(current, source);
                    double angle = XYZUtils.GetRotateAngle(mirrored[1] - mirrored[0], target[1] - target[0]);
                    Transform rotation = Transform.CreateRotationAtPoint(XYZ.BasisZ, angle, target[0]);
                    current.Add(rotation);
                    mirrored = ApplyTransformsToPoints(current, source);
                    allMatch = true;
                    for (int j = 0; j < target.Count; j++)
                    {
                        if (!XYZUtils.IsEqual(mirrored[j], target[j], 0.01))
                        {
                            allMatch = false;
                            break;
                        }
                    }
                    if (allMatch)
                    {
                        transforms.Add(current);
                    }
                }
                source.Reverse();
            }
            return transforms.Count > 0;
        }

        /// <summary>
        /// Returns null for no candidates and the only list for one. Otherwise it tracks the
        /// smallest and second-smallest total rotation. It prefers the second when that is within
        /// 45° (π/4) of the best and has no reflection. Example: candidates with rotations 0.5 (no
        /// reflection) then 0.1 (reflected) return the 0.5 one, since 0.4 &lt; 0.785.
        /// </summary>
        public static List<Transform> PickBestTransforms(List<List<Transform>> candidates)
        {
            bool empty = candidates == null || candidates.Count == 0;
            List<Transform> result;
            if (empty)
            {
                result = null;
            }
            else
            {
                bool single = candidates.Count == 1;
                if (single)
                {
                    result = candidates.First();
                }
                else
                {
                    List<Transform> best = candidates.First();
                    List<Transform> secondBest = candidates.First();
                    double bestRotation = GetTotalRotation(candidates.First());
                    double secondRotation = bestRotation;
                    foreach (List<Transform> candidate in candidates)
                    {
                        double rotation = GetTotalRotation(candidate);
                        bool better = rotation < bestRotation;
                        if (better)
                        {
                            secondBest = best;
                            best = candidate;
                            secondRotation = bestRotation;
                            bestRotation = rotation;
                        }
                        else
                        {
                            bool betterThanSecond = rotation < secondRotation;
                            if (betterThanSecond)
                            {
                                secondBest = candidate;
                                secondRotation = rotation;
                            }
                        }
                    }
                    result = ((secondRotation - bestRotation > 0.7853981633974483) ? best : ((!HasReflection(secondBest)) ? secondBest : best));
                }
            }
            return result;
        }

        /// <summary>
        /// Adds each transform's angle, with reflections counting 0, takes the absolute value and
        /// subtracts π once when above π; a total of 4.0 becomes about 0.858.
        /// </summary>
        public static double GetTotalRotation(List<Transform> transforms)
        {
            double total = 0.0;
            foreach (Transform transform in transforms)
            {
                total += GetRotationAngle(transform);
            }
            total = Math.Abs(total);
            bool overHalfTurn = total > 3.141592653589793;
            if (overHalfTurn)
            {
                total -= 3.141592653589793;
            }
            return total;
        }

        /// <summary>
        /// Angle from the X axis to the transform's X basis through XYZUtils.GetRotateAngle;
        /// reflections return 0.
        /// </summary>
        public static double GetRotationAngle(Transform transform)
        {
            bool hasReflection = transform.HasReflection;
            double result;
            if (hasReflection)
            {
                result = 0.0;
            }
            else
            {
                result = XYZUtils.GetRotateAngle(XYZ.BasisX, transform.BasisX);
            }
            return result;
        }

        /// <summary>
        /// True if any transform in the list reflects. Used to reverse segment endpoints and to
        /// prefer placements without a mirror.
        /// </summary>
        public static bool HasReflection(List<Transform> transforms)
        {
            foreach (Transform transform in transforms)
            {
                bool hasReflection = transform.HasReflection;
                if (hasReflection)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Applies the list in order to each point of a copy, so the first transform acts first and
        /// the input list is left as it was.
        /// </summary>
        public static List<XYZ> ApplyTransformsToPoints(List<Transform> transforms, List<XYZ> points)
        {
            points = new List<XYZ>(points);
            for (int i = 0; i < points.Count; i++)
            {
                foreach (Transform transform in transforms)
                {
                    points[i] = transform.OfPoint(points[i]);
                }
            }
            return points;
        }

        /// <summary>
        /// Same order of application for a single point.
        /// </summary>
        public static XYZ ApplyTransformsToPoint(List<Transform> transforms, XYZ point)
        {
            foreach (Transform transform in transforms)
            {
                point = transform.OfPoint(point);
            }
            return point;
        }

        /// <summary>
        /// Shoelace area from the Z part of the summed cross products of consecutive points,
        /// closing the ring. Signed results are positive for counter-clockwise order as seen from
        /// +Z. The square (0,0), (1,0), (1,1), (0,1) gives 1, and its reverse gives -1 when signed.
        /// Fewer than three points give 0.
        /// </summary>
        public static double GetPolygonArea(List<XYZ> points, bool signed = false)
        {
            bool notPolygon = points == null || points.Count < 3;
            double result;
            if (notPolygon)
            {
                result = 0.0;
            }
            else
            {
                XYZ xYZ = XYZ.Zero;
                points = new List<XYZ>(points);
                points.Add(points[0]);
                for (int i = 1; i < points.Count; i++)
                {
                    xYZ += points[i - 1].CrossProduct(points[i]);
                }
                double area = xYZ.DotProduct(XYZ.BasisZ) / 2.0;
                result = ((!signed) ? Math.Abs(area) : area);
            }
            return result;
        }

        /// <summary>
        /// Length of the closed ring, including the side from the last point back to the first;
        /// fewer than three points give 0. A 3 × 4 rectangle gives 14.
        /// </summary>
        public static double GetPerimeter(List<XYZ> points)
        {
            double perimeter = 0.0;
            bool notPolygon = points == null || points.Count < 3;
            double result;
            if (notPolygon)
            {
                result = perimeter;
            }
            else
            {
                points = new List<XYZ>(points);
                points.Add(points[0]);
                for (int i = 0; i < points.Count - 1; i++)
                {
                    perimeter += points[i].DistanceTo(points[i + 1]);
                }
                result = perimeter;
            }
            return result;
        }

        /// <summary>
        /// Per axis, an inner box strictly inside passes and one fully outside fails. Otherwise the
        /// overlap's share of the inner width must reach minRatio. Example on X: inner 0-10 and
        /// outer 3-20 overlap by 7, a share of 0.7 ≥ 0.65. Y is then tested the same way, and both
        /// axes must pass.
        /// </summary>
        public static bool IsMostlyInsideBox(BoundingBoxXYZ outer, BoundingBoxXYZ inner, double minRatio = 0.65)
        {
            bool insideX = inner.Min.X > outer.Min.X && inner.Max.X < outer.Max.X;
            if (!insideX)
            {
                bool disjointX = inner.Max.X < outer.Min.X || inner.Min.X > outer.Max.X;
                bool result;
                if (disjointX)
                {
                    result = false;
                    return result;
                }
                double widthX = inner.Max.X - inner.Min.X;
                double overlapX = 0.0;
                bool startsBefore = outer.Min.X > inner.Min.X;
                if (startsBefore)
                {
                    overlapX = inner.Max.X - outer.Min.X;
                }
                else
                {
                    overlapX = outer.Max.X - inner.Min.X;
                }
                bool tooLittleX = overlapX / widthX < minRatio;
                if (tooLittleX)
                {
                    result = false;
                    return result;
                }
            }
            bool insideY = inner.Min.Y > outer.Min.Y && inner.Max.Y < outer.Max.Y;
            if (!insideY)
            {
                bool disjointY = inner.Max.Y < outer.Min.Y || inner.Min.Y > outer.Max.Y;
                bool result;
                if (disjointY)
                {
                    result = false;
                    return result;
                }
                double widthY = inner.Max.Y - inner.Min.Y;
                double overlapY = 0.0;
                bool startsBelow = outer.Min.Y > inner.Min.Y;
                if (startsBelow)
                {
                    overlapY = inner.Max.Y - outer.Min.Y;
                }
                else
                {
                    overlapY = outer.Max.Y - inner.Min.Y;
                }
                bool tooLittleY = overlapY / widthY < minRatio;
                if (tooLittleY)
                {
                    result = false;
                    return result;
                }
            }
            return true;
        }
    }
}
