/*
 * Holds the placement and size of one rectangular wall section read from a Revit element, and
 * builds its outline from them. The constructor reads the level elevation, a '#'-joined parameter
 * string, the element's location and its family type. The geometry methods then rotate four corner
 * points by Rotation about CenterPoint, using B and H, and join them into edges. GetCoreArea
 * shrinks both sides by a cover thickness to give an inner area.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using WelviVio.Revit;

namespace WallSectionGeometry
{
    internal class WallSection
    {
        public string UniqueId { get; set; }

        public double BottomElevation { get; set; }
        public double LeftOffset { get; set; }
        public double RightOffset { get; set; }
        public double TopOffset { get; set; }
        public double BottomOffset { get; set; }
        public double CoverTop { get; set; }
        public double CoverBottom { get; set; }
        public double SpacingFactor { get; set; }

        public CommonBase.ComponentCalSeismic Component { get; set; }

        public int GroupIndex { get; set; }

        public XYZ InsertPoint { get; set; }

        /// <summary>
        /// 构件中心点
        /// </summary>
        public XYZ CenterPoint { get; set; }

        /// <summary>
        /// 构件旋转角
        /// </summary>
        public double Rotation { get; set; }

        /// <summary>
        /// 构件边长1
        /// </summary>
        public double B { get; set; }
        /// <summary>
        /// 构件边长2
        /// </summary>
        public double H { get; set; }

        /// <summary>
        /// 截面积
        /// </summary>
        public double GetArea()
        {
            // This stays 0 when the constructor stopped early, since B and H are then never set.
            return B * H;
        }

        public WallSection()
        { 
        }
        /// <summary>
        /// Field positions in the '#'-joined result text: 0 category, 1 group, 6 left offset, 7 spacing factor,
        /// 9 right, 10 top, 11 bottom offset, 12 and 13 top and bottom cover.
        /// </summary>
        public WallSection(Element element,Document doc)
        {
            
            UniqueId = element.UniqueId;
            // The plain level elevation is kept for InsertPoint, while BottomElevation stores it
            // raised by 0.2.
            double bottomValue = (doc.GetElement(element.LevelId) as Level).Elevation;
            BottomElevation = bottomValue + 0.2;
            string[] bugValue = element.GetParameter(CommonBase.ProjectGlobals.GetSysPubPara().ProductionTestPlaneRein).AsString().Split('#');
            // With fewer than 14 fields the constructor returns here, leaving every property
            // except UniqueId and BottomElevation at its default. CenterPoint then stays null, and
            // IsCodirectionalWith returns false for it.
            if (bugValue.Count()<14)
            {
                return;
            }
            LeftOffset = Convert.ToDouble(bugValue[6]);
            RightOffset = Convert.ToDouble(bugValue[9]);
            TopOffset = Convert.ToDouble(bugValue[10]);
            BottomOffset = Convert.ToDouble(bugValue[11]);
            CoverTop = Convert.ToDouble(bugValue[12]);
            CoverBottom = Convert.ToDouble(bugValue[13]);
            SpacingFactor = Convert.ToDouble(bugValue[7]);

            Component = SeismicWallModel.SeismicWallComponent.ToComponentCategory(Convert.ToInt32(bugValue[0]));
            GroupIndex = Convert.ToInt32(bugValue[1]);

            var location = element.Location as LocationPoint;
         
            // The center is flattened to Z 0, so the corner points and outline lines lie in that
            // plane. InsertPoint carries the same XY at the level elevation.
            CenterPoint = location.Point;
            CenterPoint = CommonMethod.XYZUtils.SetPointZValue(CenterPoint, 0);
            Rotation = location.Rotation;
            InsertPoint = CommonMethod.XYZUtils.SetPointZValue(CenterPoint, bottomValue);
            FamilySymbol sym = doc.GetElement(element.GetTypeId()) as FamilySymbol;
            UserFamilyAssembly.UserFamilyManager xs = UserFamilyAssembly.CommonFamilyBean.Instance(doc);
            // B and H come from the family type, not the instance, under parameter names looked up
            // by family name.
            string bParamName = xs.GetUserParamName(sym.Family.Name, ParamterName.IWR_B);
            string hParamName = xs.GetUserParamName(sym.Family.Name, ParamterName.IWR_H);
            B = sym.GetParameter(bParamName).AsDouble();
            H = sym.GetParameter(hParamName).AsDouble();
           

        }

        public bool IsCodirectionalWith(WallSection wallSection)
        {
           if (CenterPoint==null||wallSection.CenterPoint==null)
           {
               return false;
           }

           // The other center is first moved to this center's Z, so only the plan positions reach
           // the check, which uses a tolerance of 0.001.
           if (CommonMethod.XYZUtils.IsCodirectional(CommonMethod.XYZUtils.SetPointZValue(wallSection.CenterPoint, CenterPoint.Z), CenterPoint, 0.001))
           {
               return true;
           }
           else
           {
               return false;
           }
        }

        public List<XYZ> GetCornerPoints()
        {
            // Corners start in the local frame as (-B/2, H/2), (B/2, H/2), (B/2, -H/2) and (-B/2,
            // -H/2). Each is then rotated by Rotation about the origin and moved by CenterPoint.
            // For B 2, H 1, Rotation 0 and center (5,5,0), the first corner is (4, 5.5, 0).
            List<XYZ> lstBottomXYZ = new List<XYZ>();
            ////逆时针返回四个点
            lstBottomXYZ.Add(new XYZ(B * -0.5, H * 0.5, 0));
            lstBottomXYZ.Add(new XYZ(B * 0.5, H* 0.5, 0));
            lstBottomXYZ.Add(new XYZ(B * 0.5,H * -0.5, 0));
            lstBottomXYZ.Add(new XYZ(B * -0.5, H * -0.5, 0));
            for (int i = 0; i < lstBottomXYZ.Count; i++)
			{
                lstBottomXYZ[i] = CommonMethod.XYZUtils.RotatePoint(Rotation, lstBottomXYZ[i], XYZ.Zero);
                lstBottomXYZ[i] = CenterPoint + lstBottomXYZ[i];
			}
            return lstBottomXYZ;
        }

        public List<Line> GetOutlineLines()
        {
            List<Line> lines = new List<Line>();
            var points = GetCornerPoints();
            var p1 = new List<XYZ>(points);
            // Repeating the first corner closes the loop, so four lines come out, the last running
            // from corner 3 back to corner 0.
            p1.Add(p1[0]);
            for (int i = 0; i < p1.Count-1; i++)
            {
                lines.Add(Line.CreateBound(p1[i], p1[i + 1]));
            }
            return lines;
        }
        public List<Line> GetHorizontalEdgeLines()
        {
            List<Line> lines = new List<Line>();
            var points = GetCornerPoints();
            if (points.Count < 4)
            {
                return lines;
            }

            // Both edges run along the B side, from the -B/2 corner to the +B/2 corner, so they
            // point the same way.
            lines.Add( Line.CreateBound(points[0], points[1]));
            lines.Add(Line.CreateBound(points[3], points[2])); 
            return lines;
        }

        public List<Line> GetVerticalEdgeLines()
        {
            List<Line> lines = new List<Line>();
            var points = GetCornerPoints();
            if (points.Count < 4)
            {
                return lines;
            }
            // Both edges run along the H side, from the -H/2 corner to the +H/2 corner, matching
            // each other's direction.
            lines.Add(Line.CreateBound(points[3], points[0]));
            lines.Add(Line.CreateBound(points[2], points[1]));
            return lines;
        }

        public double GetCoreArea(double protectThickness)
        {
            // The cover is increased by 4/304.8 and removed from both sides of each dimension.
            // With B = H = 1 and protectThickness 0, v ≈ 0.01312 and the area ≈ 0.97375² ≈ 0.9482.
            var v = protectThickness + 4 / 304.8;
            return (H - v * 2) * (B - v * 2);

        }
    }
}
