/*
 * Holds the working state for one room outline in a Revit model and derives geometry and groupings
 * from the Revit elements handed to it. Callers fill the element lists through the setters.
 * BuildOutlineFromDetailLines then chains detail lines into the boundaryPoints polygon and its
 * centroid, and AssignRoomsToView needs that polygon to pick its seed section. AssignRoomsToView
 * splits the room tag sections into adjacent, perimeter and inner groups, which the length, volume
 * and diameter queries then read. BuildZonesFromMarkers sorts point markers into zoneGroups by
 * rectangular marker footprints, and BuildWallLines turns wall instances into segments; every list
 * field starts null, so each method needs its inputs set first.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace RoomPlanning
{
    class RoomPlanBuilder
    {
        string label;
        int sequenceNumber;
        string description;
        /// <summary>
        /// Stored and returned through its accessors only; no method here reads it.
        /// </summary>
        double[] weights;
        bool hidden;
        bool processed;
        bool closed;
        bool complete;
        /// <summary>
        /// 构建地震计算结果
        /// </summary>
        CommonBase.ComponentCalSeismic component;
        /// <summary>
        /// Like offset below, only passed through its accessors; no method here reads either value.
        /// </summary>
        int quantity;
        double offset;
        /// <summary>
        /// 边界点集合
        /// </summary>
        List<Autodesk.Revit.DB.XYZ> boundaryPoints;
        /// <summary>
        /// 中心点
        /// </summary>
        Autodesk.Revit.DB.XYZ centroid;
        /// <summary>
        /// Replaced by BuildWallLines with one line per wall instance, in the order of
        /// wallInstances.
        /// </summary>
        List<Autodesk.Revit.DB.Line> segments;
        /// <summary>
        /// Only the first entry's Diameter is read, by ResetReinforcement, so the list must be
        /// non-empty before that call.
        /// </summary>
        List<RebarSchedule.RebarBar> zones;
        /// <summary>
        /// Rebuilt by BuildZonesFromMarkers as one entry per marker followed by one final entry for
        /// the leftover points; GetBarPoints and JoinZoneNames read it in that order.
        /// </summary>
        List<RebarSchedule.RebarBar> zoneGroups;
        /// <summary>
        /// Only read and written through its accessors.
        /// </summary>
        ShapeGeometry.DuctSection anchor;
        /// <summary>
        /// Filled by AssignRoomsToView with the seed section that contains the outline center plus
        /// every section joined to it through IntersectsWith; BuildBoundaryLines reads it.
        /// </summary>
        List<ShapeGeometry.DuctSection> perimeterRooms;
        /// <summary>
        /// Set by AssignRoomsToView to the room tag sections that joined neither the adjacent nor
        /// the perimeter group.
        /// </summary>
        List<ShapeGeometry.DuctSection> innerRooms;
        /// <summary>
        /// Set by AssignRoomsToView to the room tag sections that intersect a boundary marker
        /// section, directly or through a chain of other adjacent sections.
        /// </summary>
        List<ShapeGeometry.DuctSection> adjacentRooms;
        /// <summary>
        /// Set by AssignRoomsToView to the sections built from boundaryMarkers; the two merge
        /// queries pair it with adjacentRooms.
        /// </summary>
        List<ShapeGeometry.DuctSection> candidateRooms;
        /// <summary>
        /// Created fresh in the constructor, so it is never null unless SetSettings is given null.
        /// </summary>
        ListRegistry.ListRegistry2 settings;
        Autodesk.Revit.DB.FamilyInstance selectedFamily;
        /// <summary>
        /// 模型包围盒
        /// </summary>
        Autodesk.Revit.DB.BoundingBoxXYZ bounds;
        /// <summary>
        /// 房间轮廓线
        /// </summary>
        List<Autodesk.Revit.DB.DetailLine> detailLines;
        /// <summary>
        /// Read by AssignRoomsToView, which copies parameter values from aligned instances onto
        /// room tag sections.
        /// </summary>
        List<Autodesk.Revit.DB.FamilyInstance> furniture;
        /// <summary>
        /// Each instance defines one rectangular footprint in BuildZonesFromMarkers, which gives
        /// one zoneGroups entry.
        /// </summary>
        List<Autodesk.Revit.DB.FamilyInstance> markers;
        /// <summary>
        /// Each instance becomes one section in AssignRoomsToView; an empty list makes that method
        /// return false.
        /// </summary>
        List<Autodesk.Revit.DB.FamilyInstance> roomTags;
        /// <summary>
        /// Each instance becomes one section in candidateRooms and seeds the adjacent group in
        /// AssignRoomsToView.
        /// </summary>
        List<Autodesk.Revit.DB.FamilyInstance> boundaryMarkers;
        /// <summary>
        /// Positions of these instances are deduplicated and sorted into zones by
        /// BuildZonesFromMarkers; the list itself is copied there and not changed.
        /// </summary>
        List<Autodesk.Revit.DB.FamilyInstance> pointMarkers;
        /// <summary>
        /// Converted by BuildWallLines through CreateLineFromElement.
        /// </summary>
        List<Autodesk.Revit.DB.FamilyInstance> wallInstances;

        #region Getter Setter 
        /// <summary>
        /// The accessors store and hand out references as they are: a list passed to a setter is
        /// kept, not copied, so later changes made by the caller through that list are seen by this
        /// builder.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public string GetLabel() => label;
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void SetLabel(string value) => label = value;
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public int GetSequenceNumber() => sequenceNumber;
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void SetSequenceNumber(int value) => sequenceNumber = value;
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public string GetDescription() => description;
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void SetDescription(string value) => description = value;
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public double[] GetWeights() => weights;
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void SetWeights(double[] value) => weights = value;
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public bool IsHidden() => hidden;
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void SetHidden(bool value) => hidden = value;
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public bool IsProcessed() => processed;
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void SetProcessed(bool value) => processed = value;
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public bool IsClosed() => closed;
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void SetClosed(bool value) => closed = value;
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void SetComplete(bool value) => complete = value;
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public bool IsComplete() => complete;
        /// <summary>
        /// True only when both lists are non-null and non-empty, which holds only after
        /// AssignRoomsToView has run and put at least one section in each group.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public bool HasBothRoomGroups() => innerRooms != null && innerRooms.Count > 0 && adjacentRooms != null && adjacentRooms.Count > 0;
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public CommonBase.ComponentCalSeismic GetComponent() => component;
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void SetComponent(CommonBase.ComponentCalSeismic value) => component = value;
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public int GetQuantity() => quantity;
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void SetQuantity(int value) => quantity = value;
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public double GetOffset() => offset;
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void SetOffset(double value) => offset = value;
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public List<Autodesk.Revit.DB.XYZ> GetBoundaryPoints() => boundaryPoints;
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void SetBoundaryPoints(List<Autodesk.Revit.DB.XYZ> value) => boundaryPoints = value;
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public Autodesk.Revit.DB.XYZ GetCentroid() => centroid;
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void SetCentroid(Autodesk.Revit.DB.XYZ value) => centroid = value;
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public List<Autodesk.Revit.DB.Line> GetSegments() => segments;
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void SetSegments(List<Autodesk.Revit.DB.Line> value) => segments = value;
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public List<RebarSchedule.RebarBar> GetZones() => zones;
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void SetZones(List<RebarSchedule.RebarBar> value) => zones = value;
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public List<RebarSchedule.RebarBar> GetZoneGroups() => zoneGroups;
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void SetZoneGroups(List<RebarSchedule.RebarBar> value) => zoneGroups = value;
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public ShapeGeometry.DuctSection GetAnchor() => anchor;
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void SetAnchor(ShapeGeometry.DuctSection value) => anchor = value;
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public List<ShapeGeometry.DuctSection> GetPerimeterRooms() => perimeterRooms;
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void SetPerimeterRooms(List<ShapeGeometry.DuctSection> value) => perimeterRooms = value;
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public List<ShapeGeometry.DuctSection> GetInnerRooms() => innerRooms;
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void SetInnerRooms(List<ShapeGeometry.DuctSection> value) => innerRooms = value;
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public List<ShapeGeometry.DuctSection> GetAdjacentRooms() => adjacentRooms;
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void SetAdjacentRooms(List<ShapeGeometry.DuctSection> value) => adjacentRooms = value;
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public List<ShapeGeometry.DuctSection> GetCandidateRooms() => candidateRooms;
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void SetCandidateRooms(List<ShapeGeometry.DuctSection> value) => candidateRooms = value;
        /// <summary>
        /// Returns a new list with the inner sections first and then the adjacent ones; both lists
        /// must be non-null, since AddRange throws ArgumentNullException on null.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public List<ShapeGeometry.DuctSection> CombineRoomGroups()
        {
            List<ShapeGeometry.DuctSection> all = new List<ShapeGeometry.DuctSection> { };
            all.AddRange(innerRooms);
            all.AddRange(adjacentRooms);
            return all;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public ListRegistry.ListRegistry2 GetSettings() => settings;
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void SetSettings(ListRegistry.ListRegistry2 value) => settings = value;
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public Autodesk.Revit.DB.FamilyInstance GetSelectedFamily() => selectedFamily;
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void SetSelectedFamily(Autodesk.Revit.DB.FamilyInstance value) => selectedFamily = value;
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public Autodesk.Revit.DB.BoundingBoxXYZ GetBounds() => bounds;
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void SetBounds(Autodesk.Revit.DB.BoundingBoxXYZ value) => bounds = value;
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public List<Autodesk.Revit.DB.DetailLine> GetDetailLines() => detailLines;
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void SetDetailLines(List<Autodesk.Revit.DB.DetailLine> value) => detailLines = value;
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public List<Autodesk.Revit.DB.FamilyInstance> GetFurniture() => furniture;
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void SetFurniture(List<Autodesk.Revit.DB.FamilyInstance> value) => furniture = value;
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public List<Autodesk.Revit.DB.FamilyInstance> GetMarkers() => markers;
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void SetMarkers(List<Autodesk.Revit.DB.FamilyInstance> value) => markers = value;
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public List<Autodesk.Revit.DB.FamilyInstance> GetRoomTags() => roomTags;
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void SetRoomTags(List<Autodesk.Revit.DB.FamilyInstance> value) => roomTags = value;
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public List<Autodesk.Revit.DB.FamilyInstance> GetBoundaryMarkers() => boundaryMarkers;
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void SetBoundaryMarkers(List<Autodesk.Revit.DB.FamilyInstance> value) => boundaryMarkers = value;
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public List<Autodesk.Revit.DB.FamilyInstance> GetPointMarkers() => pointMarkers;
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void SetPointMarkers(List<Autodesk.Revit.DB.FamilyInstance> value) => pointMarkers = value;
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public List<Autodesk.Revit.DB.FamilyInstance> GetWallInstances() => wallInstances;
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void SetWallInstances(List<Autodesk.Revit.DB.FamilyInstance> value) => wallInstances = value;
        #endregion
        #region Constructor
        /// <summary>
        /// Clears the three flags and creates settings; every list and geometry field is left null
        /// until a setter or a Build method fills it.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public RoomPlanBuilder()
        {
            SetHidden(false);
            SetClosed(false);
            SetProcessed(false);
            SetSettings(new ListRegistry.ListRegistry2());
        }
        #endregion
        #region public 
        /// <summary>
        /// Returns the smallest GetDiameter value over the inner and adjacent sections, or 0 when
        /// both lists are empty. For example, diameters 10, 8 and 12 give 8. The diameters are the
        /// values AssignRoomsToView copies from aligned furniture, and both lists must be non-null.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public int GetMinElevation()
        {
            int minCount = 0;
            List<ShapeGeometry.DuctSection> allAxises = new List<ShapeGeometry.DuctSection>(innerRooms);
            allAxises.AddRange(adjacentRooms);
            if (allAxises.Count == 0) return minCount;
            minCount = allAxises[0].GetDiameter();
            foreach (ShapeGeometry.DuctSection w in allAxises)
            {if (w.GetDiameter() < minCount) { minCount = w.GetDiameter(); }}
            return minCount;
        }
        /// <summary>
        /// Compares each GetSpan value with that of the first section and stops at the first
        /// mismatch. At least one section must exist across the two lists, since First() throws
        /// InvalidOperationException on an empty list.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public bool AreAllSameLevel()
        {
            List<ShapeGeometry.DuctSection> allAxises = new List<ShapeGeometry.DuctSection>(innerRooms);
            allAxises.AddRange(adjacentRooms);
            bool isSame = true;
            int firstType = allAxises.First().GetSpan();
            foreach (ShapeGeometry.DuctSection w in allAxises)
            {if (w.GetSpan() != firstType) { isSame = false; break; }}
            return isSame;
        }
        /// <summary>
        /// Merges the perimeter sections with MergeOverlapping and builds one bound line per merged
        /// section from its first two points. Those two points must be far enough apart for
        /// Line.CreateBound to accept them.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public List<Autodesk.Revit.DB.Line> BuildBoundaryLines()
        {
            List<Autodesk.Revit.DB.Line> lines = new List<Autodesk.Revit.DB.Line> { };
            foreach (ShapeGeometry.DuctSection w in ShapeGeometry.DuctSection.MergeOverlapping(perimeterRooms))
            {
                Autodesk.Revit.DB.Line nl = Autodesk.Revit.DB.Line.CreateBound(w.GetPoints()[0], w.GetPoints()[1]);
                lines.Add(nl);
            }
            return lines;
        }
        /// <summary>
        /// 获取当前线总长度
        /// </summary>
        /// <returns></returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public double GetInnerRoomsArea()
        {
            double total = 0;
            foreach (ShapeGeometry.DuctSection w in ShapeGeometry.DuctSection.MergeOverlapping(innerRooms))
            {total += w.GetTotalLength();}
            return total;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public double GetInnerRoomsPerimeter()
        {
            double total = 0;
            foreach (ShapeGeometry.DuctSection w in ShapeGeometry.DuctSection.MergeOverlapping(innerRooms))
            {total += w.GetTotalVolume();}
            return total;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public double GetAdjacentPerimeter()
        {
            List<ShapeGeometry.DuctSection> asf = ShapeGeometry.DuctSection.MergeAcross(ShapeGeometry.DuctSection.MergeOverlapping(adjacentRooms), candidateRooms);
            double total = 0;
            foreach (ShapeGeometry.DuctSection w in asf)
            {total += w.GetTotalVolume();}
            return total;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public double GetOverlapPerimeter()
        {
            List<ShapeGeometry.DuctSection> asf = ShapeGeometry.DuctSection.MergeAcross(ShapeGeometry.DuctSection.MergeOverlapping(candidateRooms), adjacentRooms);
            double total = 0;
            foreach (ShapeGeometry.DuctSection w in asf)
            {total += w.GetTotalVolume();}
            return total;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public List<Autodesk.Revit.DB.XYZ> GetBarPoints()
        {
            List<Autodesk.Revit.DB.XYZ> PXYZ = new List<Autodesk.Revit.DB.XYZ> { };
            foreach (RebarSchedule.RebarBar t97 in zoneGroups)
            {PXYZ.AddRange(t97.Positions);}
            return PXYZ;
        }
        /// <summary>
        /// 获取当前点集合的面积
        /// </summary>
        /// <returns></returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public double CalculatePolygonArea()
        {
            int number = boundaryPoints.Count();
            double[] x = new double[number];
            double[] y = new double[number];
            for (int q = 0; q < number; q++)
            {
                x[q] = boundaryPoints[q].X;
                y[q] = boundaryPoints[q].Y;
            }
            return Math.Abs(HYCodeBase.Math.MathUtility.AoArea(number, x, y));
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public double CalculateOffsetMetric(double rat)
        {
            double S = CalculatePolygonArea();
            double P = CalculatePerimeter();
            double a = rat + 0.013123359580052493;
            return S - P * a + 4 * a * a;
        }
        /// <summary>
        /// 获取当前面积的周长
        /// </summary>
        /// <returns></returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public double CalculatePerimeter()
        {
            double P = 0;
            if (boundaryPoints.Count > 2)
            {
                P += boundaryPoints[0].DistanceTo(boundaryPoints.Last());
                for (int i = 1; i < boundaryPoints.Count; i++)
                {
                    P += boundaryPoints[i - 1].DistanceTo(boundaryPoints[i]);
                }
            }

            return P;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public string JoinZoneNames()
        {
            // Puts the looked-up separator in front of each designation; Substring(1) then drops
            // the first character of the joined text.
            string names = "";
            foreach (RebarSchedule.RebarBar t97 in zoneGroups)
            {
                names += StringTable.StringLookup.GetString(9940) + t97.GetDesignation();
            }

            return names.Substring(1);
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public bool IsOverlappingBounds(Autodesk.Revit.DB.BoundingBoxXYZ box)
        {
            return SeismicCheck.SeismicChecker.IsMostlyInsideBox(bounds, box, 0.65);
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public bool BuildOutlineFromDetailLines()
        {
            // boundaryPoints is replaced only after this check, so an early false here leaves the
            // previous outline in place.
            if (detailLines.Count < 3) { return false; }
            boundaryPoints = new List<Autodesk.Revit.DB.XYZ> { };
            List<Autodesk.Revit.DB.DetailLine> room = new List<Autodesk.Revit.DB.DetailLine>(detailLines);
            // Drops curves shorter than 0.05 from a copy; i-- re-checks the element that shifted
            // into the removed slot. If every curve is dropped, First() below throws.
            for (int i = 0; i < room.Count; i++)
            {if (((room[i].Location) as Autodesk.Revit.DB.LocationCurve).Curve.Length < 0.05) { room.RemoveAt(i); i--; }}
            Autodesk.Revit.DB.Curve baseLine = ((room.First().Location) as Autodesk.Revit.DB.LocationCurve).Curve;
            room.RemoveAt(0);
            bool hasFind = true;
            // Each pass looks for any remaining curve that meets the current base curve at their
            // ends within 0.001. It records the meeting point, makes that curve the new base and
            // removes it, and the loop ends when a pass finds no match.
            while (hasFind)
            {
                hasFind = false;
                for (int i = 0; i < room.Count; i++)
                {
                    Autodesk.Revit.DB.Curve thisLine = ((room[i].Location) as Autodesk.Revit.DB.LocationCurve).Curve;
                    Autodesk.Revit.DB.XYZ interSecPoint = null;
                    if (CommonMethod.CurveUtils.CurveIntersect.IsCurveIntersectAtEnds(ref interSecPoint, baseLine, thisLine, 0.001))
                    {boundaryPoints.Add(interSecPoint); baseLine = ((room[i].Location) as Autodesk.Revit.DB.LocationCurve).Curve; room.RemoveAt(i); hasFind = true; break; }
                }
            }
            if (boundaryPoints.Count < 3) { return false; }
            // The chain records only the meeting points, so the far end of the last base curve is
            // added here. If the last point equals its start within 0.01, the end point is added;
            // otherwise the start point is added.
            if (HYRevitCode.XYZUtility.XYZUtilityMethod.IsEqual(boundaryPoints.Last(), baseLine.GetEndPoint(0), 0.01))
            {boundaryPoints.Add(baseLine.GetEndPoint(1));}
            else
            {boundaryPoints.Add(baseLine.GetEndPoint(0));}
            boundaryPoints = RemoveCollinearPoints(boundaryPoints);
            // The centroid is the plain average of the remaining vertices, not an area-weighted
            // center.
            centroid = Autodesk.Revit.DB.XYZ.Zero;
            foreach (Autodesk.Revit.DB.XYZ item in boundaryPoints)
            {centroid += item;}
            centroid /= boundaryPoints.Count;
            return true;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public bool BuildZonesFromMarkers()
        {
            zoneGroups = new List<RebarSchedule.RebarBar> { };
            List<Autodesk.Revit.DB.FamilyInstance> components = new List<Autodesk.Revit.DB.FamilyInstance>(pointMarkers);
            // Keeps only the first of any point markers within 0.03 of an earlier kept one; j--
            // re-checks the item that shifted into the removed slot.
            for (int i = 0; i < components.Count; i++)
            {
                Autodesk.Revit.DB.XYZ point = (components[i].Location as Autodesk.Revit.DB.LocationPoint).Point;
                for (int j = i + 1; j < components.Count; j++)
                {
                    Autodesk.Revit.DB.XYZ point1 = (components[j].Location as Autodesk.Revit.DB.LocationPoint).Point;
                    if (point.DistanceTo(point1) < 0.03) { components.RemoveAt(j); j--; }
                }
            }
            foreach (Autodesk.Revit.DB.FamilyInstance item in markers)
            {
                List<Autodesk.Revit.DB.XYZ> points = new List<Autodesk.Revit.DB.XYZ> { };
                double l = WelviVio.Revit.RevitElementExtension.GetParameter(item, StringTable.StringLookup.GetString(10996)).AsDouble();
                double w = WelviVio.Revit.RevitElementExtension.GetParameter(item, StringTable.StringLookup.GetString(10990)).AsDouble();
                string code = WelviVio.Revit.RevitElementExtension.GetParameter(item, StringTable.StringLookup.GetString(11002)).AsString();
                // Builds the footprint in the marker's own coordinates as a closed rectangle from
                // the origin along +X by l and along -Y by w. The origin is repeated as the fifth
                // point so the four edges close.
                List<Autodesk.Revit.DB.XYZ> P = new List<Autodesk.Revit.DB.XYZ> { };
                P.Add(Autodesk.Revit.DB.XYZ.Zero);
                P.Add(new Autodesk.Revit.DB.XYZ(l, 0, 0));
                P.Add(new Autodesk.Revit.DB.XYZ(l, -w, 0));
                P.Add(new Autodesk.Revit.DB.XYZ(0, -w, 0));
                P.Add(Autodesk.Revit.DB.XYZ.Zero);
                // Moves the corners into model coordinates with the instance transform before
                // testing points against them.
                Autodesk.Revit.DB.Transform nTransform = item.GetTransform();
                for (int i = 0; i < P.Count; i++)
                {P[i] = nTransform.OfPoint(P[i]);}
                List<Autodesk.Revit.DB.Curve> cu = new List<Autodesk.Revit.DB.Curve> { };
                for (int i = 1; i < P.Count; i++)
                {cu.Add(Autodesk.Revit.DB.Line.CreateBound(P[i - 1], P[i]));}
                // A point that IsPointInCurves reports as 1 goes to this marker and is removed
                // from the pool. Each point is therefore assigned to at most one marker, and the
                // earliest marker in the list wins.
                for (int i = 0; i < components.Count; i++)
                {
                    Autodesk.Revit.DB.XYZ pp = (components[i].Location as Autodesk.Revit.DB.LocationPoint).Point;
                    if (CommonMethod.CurveUtils.PointInCurves.IsPointInCurves(pp, cu, 0) == 1)
                    {points.Add(pp); components.RemoveAt(i); i--; }
                }
                RebarSchedule.RebarBar setLine = new RebarSchedule.RebarBar(code);
                setLine.Positions = points;
                zoneGroups.Add(setLine);
            }
            // Every point that no footprint claimed goes into one final group built without a
            // code, whose Count is set to the number of those points.
            List<Autodesk.Revit.DB.XYZ> points1 = new List<Autodesk.Revit.DB.XYZ> { };
            foreach (Autodesk.Revit.DB.FamilyInstance item in components)
            {
                Autodesk.Revit.DB.XYZ pp = (item.Location as Autodesk.Revit.DB.LocationPoint).Point;
                points1.Add(pp);
            }
            RebarSchedule.RebarBar setLine2 = new RebarSchedule.RebarBar();
            setLine2.Positions = points1;
            setLine2.Count = points1.Count;
            zoneGroups.Add(setLine2);
            return true;
        }
        /// <summary>
        /// 将构件进行分配
        /// </summary>
        /// <param name="view"></param>
        /// <returns></returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public bool AssignRoomsToView(Autodesk.Revit.DB.View view)
        {
            perimeterRooms = new List<ShapeGeometry.DuctSection> { };
            innerRooms = new List<ShapeGeometry.DuctSection> { };
            adjacentRooms = new List<ShapeGeometry.DuctSection> { };
            if (roomTags.Count < 1) { return false; }
            List<ShapeGeometry.DuctSection> w1 = new List<ShapeGeometry.DuctSection> { };
            foreach (Autodesk.Revit.DB.FamilyInstance item in roomTags)
            {
                w1.Add(new ShapeGeometry.DuctSection(item, view));
            }
            List<ShapeGeometry.DuctSection> w2 = new List<ShapeGeometry.DuctSection> { };
            foreach (Autodesk.Revit.DB.FamilyInstance item in boundaryMarkers)
            {
                w2.Add(new ShapeGeometry.DuctSection(item, view));
            }
            candidateRooms = w2;
            // For each room tag section, each aligned furniture instance whose looked-up integer
            // parameter is 0 copies two integers and a separator type onto the section. When
            // several instances match, the last one in furniture wins.
            for (int i = 0; i < w1.Count; i++)
            {
                foreach (Autodesk.Revit.DB.FamilyInstance item in furniture)
                {
                    if (w1[i].IsConnectorAligned(item))
                    {
                        if (WelviVio.Revit.RevitElementExtension.GetParameter(item, StringTable.StringLookup.GetString(11218)).AsInteger() == 0)
                        {
                            int min_index = WelviVio.Revit.RevitElementExtension.GetParameter(item, StringTable.StringLookup.GetString(11300)).AsInteger();
                            int max_index = WelviVio.Revit.RevitElementExtension.GetParameter(item, StringTable.StringLookup.GetString(11308)).AsInteger();
                            string set_code = WelviVio.Revit.RevitElementExtension.GetParameter(item, StringTable.StringLookup.GetString(11288)).AsString();

                            w1[i].SetDiameter(min_index);
                            w1[i].SetSpan(max_index);
                            w1[i].SetTagNumber(RebarSchedule.RebarBar.GetSeparatorType(set_code));
                        }
                    }
                }
            }
            bool isFind = true;
            adjacentRooms = new List<ShapeGeometry.DuctSection> { };
            // Each boundary marker section first pulls in every room tag section it intersects.
            // The while loop then keeps pulling in any remaining section that intersects an
            // already adjacent one until a full pass adds nothing, so chains of touching sections
            // join as a whole.
            foreach (ShapeGeometry.DuctSection w in w2)
            {
                for (int i = 0; i < w1.Count; i++)
                {
                    if (w.IntersectsWith(w1[i]))
                    {
                        adjacentRooms.Add(w1[i]);
                        w1.RemoveAt(i);
                        i--;
                    }
                }
                isFind = true;
                while (isFind)
                {
                    isFind = false;
                    // adjacentRooms grows during this loop; testing Count on every step means
                    // sections added in this pass are checked against the rest in the same pass.
                    for (int i = 0; i < adjacentRooms.Count; i++)
                    {
                        for (int j = 0; j < w1.Count; j++)
                        {
                            if (adjacentRooms[i].IntersectsWith(w1[j]))
                            {
                                adjacentRooms.Add(w1[j]);
                                w1.RemoveAt(j);
                                j--;
                                isFind = true;
                            }
                        }
                    }
                }
            }
            perimeterRooms = new List<ShapeGeometry.DuctSection> { };
            // Only the first remaining section whose center test passes against boundaryPoints
            // becomes the seed; break stops the search there.
            for (int i = 0; i < w1.Count; i++)
            {
                if (w1[i].ContainsCenter(boundaryPoints))
                {
                    perimeterRooms.Add(w1[i]);
                    w1.RemoveAt(i);
                    break;
                }
            }
            if (perimeterRooms.Count == 0) { return false; }
            // Grows the perimeter group from the seed in the same way the adjacent group grows
            // above; whatever remains unconnected becomes innerRooms.
            isFind = true;
            while (isFind)
            {
                isFind = false;
                for (int i = 0; i < perimeterRooms.Count; i++)
                {
                    for (int j = 0; j < w1.Count; j++)
                    {
                        if (perimeterRooms[i].IntersectsWith(w1[j]))
                        {
                            perimeterRooms.Add(w1[j]);
                            w1.RemoveAt(j);
                            j--;
                            isFind = true;
                        }
                    }
                }
            }
            innerRooms = w1;
            return true;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public bool BuildWallLines()
        {
            segments = new List<Autodesk.Revit.DB.Line> { };
            foreach (Autodesk.Revit.DB.FamilyInstance w in wallInstances)
            {segments.Add(CreateLineFromElement(w));}
            return true;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void ResetReinforcement()
        {
            int maxCode = zones.First().Diameter;
            foreach (RebarSchedule.RebarBar w in zoneGroups)
            {if (w.Diameter < 6) { w.Diameter = maxCode; } }
        }
        #endregion
        #region static
        /// <summary>
        /// 去除当前点集中的冗余点
        /// </summary>
        /// <param name="self"></param>
        /// <returns></returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static List<Autodesk.Revit.DB.XYZ> RemoveCollinearPoints(List<Autodesk.Revit.DB.XYZ> self)
        {
            if (self == null) { return null; }
            List<Autodesk.Revit.DB.XYZ> cloneOfSelf = new List<Autodesk.Revit.DB.XYZ>(self);
            if (cloneOfSelf.Count < 2) { return cloneOfSelf; }
            for (int i = 0; i < cloneOfSelf.Count; i++)
            {
                Autodesk.Revit.DB.XYZ prev = i > 0 ? cloneOfSelf[i - 1] : cloneOfSelf.Last(), current = cloneOfSelf[i], next = i < cloneOfSelf.Count - 1 ? cloneOfSelf[i + 1] : cloneOfSelf.First();
                Autodesk.Revit.DB.XYZ v1 = (current - prev).Normalize();
                Autodesk.Revit.DB.XYZ v2 = (next - current).Normalize();
                if (v1.DistanceTo(Autodesk.Revit.DB.XYZ.Zero) < 0.001 ||
                    v2.DistanceTo(Autodesk.Revit.DB.XYZ.Zero) < 0.001 ||
                    v1.DistanceTo(v2) < 0.001)
                {
                    // i-- makes the next step test the point that moved into this slot against its
                    // new neighbours, so runs of several collinear points are removed one by one.
                    cloneOfSelf.RemoveAt(i);
                    i--;
                }
            }
            return cloneOfSelf;
        }
        /// <summary>
        /// 将嵌入构件转为线要素
        /// </summary>
        /// <param name="element"></param>
        /// <returns></returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static Autodesk.Revit.DB.Line CreateLineFromElement(Autodesk.Revit.DB.Element element)
        {
            Autodesk.Revit.DB.XYZ p0 = Autodesk.Revit.DB.XYZ.Zero;
            Autodesk.Revit.DB.XYZ p1 = new Autodesk.Revit.DB.XYZ(0, 0.001, 0);
            // Any exception is swallowed. A failure before h is read returns the untransformed
            // line from (0,0.001,0) to the origin; a failure after h is read but before the
            // transform returns the untransformed line from (0,-h,0) to the origin.
            try
            {
                double h = WelviVio.Revit.RevitElementExtension.GetParameter(element, StringTable.StringLookup.GetString(10950)).AsDouble();
                p1 = new Autodesk.Revit.DB.XYZ(0, -h, 0);

                Autodesk.Revit.DB.Transform nTransform = (element as Autodesk.Revit.DB.FamilyInstance).GetTotalTransform();
                p0 = nTransform.OfPoint(p0);
                p1 = nTransform.OfPoint(p1);
            }
            catch (Exception)
            { }
            return Autodesk.Revit.DB.Line.CreateBound(p1, p0);
        }
        #endregion
    }
}
