/*
 * Works out the corner angle between a detail line and its previous or next neighbour, with the
 * geometry needed to draw an angle dimension there. CalAngle finds the shared vertex, measures the
 * signed turn about Z, and builds the bisector and arc points. It writes its results onto the
 * neighbour's BYGJAngleDimAssistData rather than onto this object. HasDimedAcuteAngle reads those
 * stored results, so it only gives meaningful answers after CalAngle has run for both neighbours.
 */
using Autodesk.Revit.DB;
using HYCodeBase.Math;
using HYRGeometry;
using HYRevitCode.XYZUtility;
using System;
using System.Collections.Generic;

namespace WallDesign.WallDetailDim
{
    public class WallDetailAngleDimAssistData
    {
        /// <summary>
        /// Shared radius for the dimension arc, set once by the static constructor to 150 mm in
        /// feet.
        /// </summary>
        static double m_VerticalLength = 0.0;
        DetailLine m_Line = null;
        XYZ m_Direction = null;
        BYGJAngleDimAssistData m_PreLine = null;
        BYGJAngleDimAssistData m_NextLine = null;
        public DetailLine CurrentLine { get => m_Line; set => m_Line = value; }
        /// <summary>
        /// Null when no line is set or its location is not a straight LocationCurve.
        /// </summary>
        public Line CurrentLocation
        {
            get
            {
                if (null == CurrentLine)
                    return null;
                LocationCurve location = CurrentLine.Location as LocationCurve;
                if (null == location)
                    return null;
                return location.Curve as Line;
            }
        }
        public XYZ CurrentDir { get => m_Direction; set => m_Direction = value; }
        public BYGJAngleDimAssistData PreLine { get => m_PreLine; set => m_PreLine = value; }
        public BYGJAngleDimAssistData NextLine { get => m_NextLine; set => m_NextLine = value; }
        static WallDetailAngleDimAssistData()
        {
            m_VerticalLength = HYCodeBase.Math.UnitUtility.MMToFeet(150);
        }
        /// <summary>
        /// CurrentLine and the chosen neighbour (PreLine when bPreAngle, else NextLine) must be set
        /// and located on straight lines; lstCvLoopPts is the loop polygon used for the inside
        /// test.
        /// </summary>
        public void CalAngle(bool bPreAngle, List<XYZ> lstCvLoopPts)
        {
            XYZ p1 = CurrentLocation.GetEndPoint(0);
            XYZ p2 = CurrentLocation.GetEndPoint(1);
            XYZ p3 = bPreAngle ? PreLine.Location.GetEndPoint(0) : NextLine.Location.GetEndPoint(0);
            XYZ p4 = bPreAngle ? PreLine.Location.GetEndPoint(1) : NextLine.Location.GetEndPoint(1);
            XYZ lastDir = null;
            XYZ p5 = null;
            // Finds the shared vertex p5 by comparing endpoints; both directions are made to point
            // away from it. The last branch is taken whenever the first three fail, so it assumes
            // p2 meets p4.
            if (Geometry.IsEqual(p1, p3))
            {
                p5 = p1;
                CurrentDir = (p2 - p1).Normalize();
                lastDir = (p4 - p3).Normalize();
            }
            else if (Geometry.IsEqual(p1, p4))
            {
                p5 = p1;
                CurrentDir = (p2 - p1).Normalize();
                lastDir = (p3 - p4).Normalize();
            }
            else if (Geometry.IsEqual(p2, p3))
            {
                p5 = p2;
                CurrentDir = (p1 - p2).Normalize();
                lastDir = (p4 - p3).Normalize();
            }
            else
            {
                p5 = p2;
                CurrentDir = (p1 - p2).Normalize();
                lastDir = (p3 - p4).Normalize();
            }
            // AngleTo is unsigned (0 to pi), AngleOnPlaneTo about Z runs counter-clockwise (0 to
            // 2pi). They match only when lastDir lies counter-clockwise of CurrentDir; e.g.
            // CurrentDir +X, lastDir +Y gives pi/2 both ways so angle is +pi/2, while lastDir -Y
            // gives pi/2 and 3pi/2 so angle is -pi/2.
            double dAngle1 = CurrentDir.AngleTo(lastDir);
            double dAngle2 = CurrentDir.AngleOnPlaneTo(lastDir, XYZ.BasisZ);
            bool bEqualAngle = Geometry.IsEqualAngles(dAngle1, dAngle2);
            double angle = bEqualAngle ? dAngle1 : -dAngle1;

            // Turning CurrentDir by half the signed angle gives the bisector of the corner.
            XYZ rotDir = Transform.CreateRotationAtPoint(XYZ.BasisZ, angle / 2.0, p5).OfVector(CurrentDir);
            // Probe point 5 mm along the bisector; it counts as inside the loop only when
            // PointInPloygon returns 1.
            XYZ pOnArc = p5 + rotDir * HYCodeBase.Math.UnitUtility.MMToFeet(5);

            // Treats corners within 0.03 rad of a right angle as right angles.
            bool equal90Degree = HYCodeBase.Math.MathUtility.IsEqual(dAngle1, Math.PI / 2.0, 0.03);
            bool pInLoopInterRegion = 1 == XYZUtilityMethod.PointInPloygon(lstCvLoopPts, pOnArc);
            // pOnArc is reused as the arc's mid point at the dimension radius.
            pOnArc = p5 + rotDir * m_VerticalLength;
            XYZ pArc1 = null;
            XYZ pArc2 = null;
            // The rays are swapped when the turn is clockwise, so ArcStart is always on the
            // clockwise side and ArcEnd on the counter-clockwise side of the bisector.
            if (bEqualAngle)
            {
                pArc1 = p5 + CurrentDir * m_VerticalLength;
                pArc2 = p5 + lastDir * m_VerticalLength;
            }
            else
            {
                pArc2 = p5 + CurrentDir * m_VerticalLength;
                pArc1 = p5 + lastDir * m_VerticalLength;
            }
            // The unsigned angle is stored; AngleOk is false for near-right corners or when the
            // bisector probe falls inside the loop.
            if (bPreAngle)
            {
                PreLine.Angle = dAngle1;
                PreLine.Direction = lastDir;
                PreLine.AngleCenter = p5;
                PreLine.PointOnArc = pOnArc;
                PreLine.ArcStart = pArc1;
                PreLine.ArcEnd = pArc2;
                PreLine.AngleOk = !(equal90Degree | pInLoopInterRegion);
            }
            else
            {
                NextLine.Angle = dAngle1;
                NextLine.Direction = lastDir;
                NextLine.AngleCenter = p5;
                NextLine.PointOnArc = pOnArc;
                NextLine.ArcStart = pArc1;
                NextLine.ArcEnd = pArc2;
                NextLine.AngleOk = !(equal90Degree | pInLoopInterRegion);
            }

        }
        /// <summary>
        /// True when either neighbour's stored angle is below 90 degrees and marked AngleOk.
        /// </summary>
        public bool HasDimedAcuteAngle()
        {
            if (Geometry.LessThan(PreLine.Angle, Math.PI / 2.0) && PreLine.AngleOk)
                return true;
            else
                return Geometry.LessThan(NextLine.Angle, Math.PI / 2.0) && NextLine.AngleOk;
        }
        /// <summary>
        /// Tests the two neighbours' directions against each other; the current line is not
        /// involved.
        /// </summary>
        public bool IsPre2NextParalleOrVertical()
        {
            bool bParalle = Geometry.IsParallel(PreLine.Location.Direction, NextLine.Location.Direction);
            bool bVertical = Geometry.IsVertical(PreLine.Location.Direction, NextLine.Location.Direction);
            return bParalle || bVertical;
        }
    }
    /// <summary>
    /// Per-neighbour result filled in by WallDetailAngleDimAssistData.CalAngle: the angle, the
    /// vertex, the arc end and mid points, and whether the angle should be dimensioned.
    /// </summary>
    public class BYGJAngleDimAssistData
    {
        DetailLine m_Element = null;
        XYZ m_Direction = null;
        double m_Angle = 0.0;
        bool m_bAngleOk = false;
        XYZ m_AngleCenter = null;
        XYZ m_OnArc = null;
        XYZ m_ArcEnd = null;
        XYZ m_ArcStart = null;
        public DetailLine Element { get => m_Element; set => m_Element = value; }
        public Line Location
        {
            get
            {
                if (null == Element)
                    return null;
                LocationCurve location = Element.Location as LocationCurve;
                if (null == location)
                    return null;
                return location.Curve as Line;
            }
        }
        public XYZ Direction { get => m_Direction; set => m_Direction = value; }
        public double Angle { get => m_Angle; set => m_Angle = value; }
        public bool AngleOk { get => m_bAngleOk; set => m_bAngleOk = value; }
        public XYZ AngleCenter { get => m_AngleCenter; set => m_AngleCenter = value; }
        public XYZ PointOnArc { get => m_OnArc; set => m_OnArc = value; }
        public XYZ ArcEnd { get => m_ArcEnd; set => m_ArcEnd = value; }
        public XYZ ArcStart { get => m_ArcStart; set => m_ArcStart = value; }

    }
}
