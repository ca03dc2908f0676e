/*
 * Wraps Revit elements in light plan-view records for the wall design code. A label record keeps a
 * placed family instance's id, owning view, insertion point and the straight lines of its symbol
 * geometry, moved into model space and flattened to Z = 0. A column record keeps only an id and a
 * point. A wall record takes the wall's straight location line and fetches edge lines from a face
 * through RevitFuc.GetWallShdwFace and GetFaceLine. It then sorts those lines into ones parallel
 * to the center line and all others. IfWalid reports whether both steps succeeded, and
 * IsSamePlaceWith matches two walls by their center-line endpoints in either direction.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using CommonBase;
using WelviVio.Revit;

namespace WallDesign
{
    /// <summary>
    /// Built from an element placed at a point: the constructor reads Location as a LocationPoint,
    /// and the line list is computed once there and not refreshed afterwards.
    /// </summary>
    public class CSimLabel
    {
        public string m_strUniqueId { get; set; }

        public XYZ m_xyzLocation;

        /// <summary>
        /// Symbol lines in model coordinates with Z forced to 0, filled by GetLisLines.
        /// </summary>
        public List<CMyLine> lisLines;

        public const string Name = "边缘构件编号_列表注写";

        public FamilyInstance familyInstance;
        //所属视图对象
        public ElementId OwnerViewId;

        public CSimLabel(Element element, View view)
        {
            this.m_strUniqueId = element.UniqueId;
            this.OwnerViewId = element.OwnerViewId;
            // GetLisLines reads familyInstance, so it must be assigned before that call below.
            this.familyInstance = element as FamilyInstance;
            var lp = element.Location as LocationPoint;
            this.m_xyzLocation = lp.Point;

            lisLines = GetLisLines(familyInstance, view);
        }

        /// <summary>
        /// Gets geometry with the options RevitFuc.GetGeoOption builds for the view. It keeps each
        /// Line found in GeometryInstance symbol geometry and moves it by the instance transform.
        /// Only the X and Y of its two tessellated endpoints are kept. Other curves and objects are
        /// skipped, and null geometry gives an empty list.
        /// </summary>
        private List<CMyLine> GetLisLines(FamilyInstance fi, View view)
        {
            var lis = new List<CMyLine>();
            CMyLine line = null;
            var op = RevitFuc.GetGeoOption(view);
            var geXml = fi.get_Geometry(op);

            var tranFace = fi.GetTransform();
            if (null != geXml)
            {
                foreach (GeometryObject geoObj in geXml)
                {
                    if (geoObj is GeometryInstance)
                    {
                        GeometryInstance geoIns = geoObj as GeometryInstance;
                        if (null != geoIns)
                        {
                            foreach (var ggg in geoIns.SymbolGeometry)
                            {
                                if (ggg is Line)
                                {
                                    // SymbolGeometry is in family coordinates, so the instance
                                    // transform is applied; e.g. a symbol line (0,0)-(1,0) on an
                                    // instance at (10,5) rotated 90 degrees becomes (10,5)-(10,6).
                                    var newLi = ((ggg as Line) as Curve).CreateTransformed(tranFace) as Line;
                                    // Tessellating a Line yields its two endpoints, index 0 the
                                    // start and 1 the end; Z is dropped so lines compare in plan.
                                    line = new CMyLine(
                                        new CMyPoint(((newLi as Line) as Curve).Tessellate()[0].X,
                                            ((newLi as Line) as Curve).Tessellate()[0].Y, 0),
                                        new CMyPoint(((newLi as Line) as Curve).Tessellate()[1].X,
                                            ((newLi as Line) as Curve).Tessellate()[1].Y, 0));
                                    lis.Add(line);
                                }
                            }
                        }
                    }
                }
            }
            return lis;
        }
    }







    /// <summary>
    /// Holds only a column's unique id and its point location; the element must have a
    /// LocationPoint.
    /// </summary>
    public class CSimColumn
    {
        public string m_strUniqueId { get; set; }

        public XYZ m_xyzLocation;

        public CSimColumn(Element column)
        {
            this.m_strUniqueId = column.UniqueId;
            var lp = column.Location as LocationPoint;
            this.m_xyzLocation = lp.Point;
        }

    }

    //墙身中的剪力墙（包括核心筒中的剪力墙）
    public class CSimWall
    {
        public Element element;

        //墙体唯一ID
        public string uId;

        //墙体边缘侧面的线
        public List<Line> Lines;

        //墙体中心线
        public Line baseWallLine;
        /// <summary>
        /// 2D copy of baseWallLine with Z set to 0, used as the reference for the parallel test in
        /// ByBaseLineGetLines.
        /// </summary>
        public CMyLine baseWallCMyLine;

        //墙体方向，剪力墙水平方向的单位向量
        public XYZ direction;

        //墙的平法Lines

        public List<List<CMyLine>> WallLines;




        //墙的宽度
        double _WallWidth = default(double);
        public double WallWidth
        {
            get
            {
                return _WallWidth;
            }
            set
            {
                _WallWidth = value;
            }
        }
        //是否符合剪力墙通用标准
        bool _IfWalid = default(bool);
        public bool IfWalid
        {
            get
            {
                return _IfWalid;
            }
            set
            {
                _IfWalid = value;
            }
        }
 

        /// <summary>
        /// Order matters: ByWallGetBaseLine sets baseWallLine, baseWallCMyLine and Lines, which
        /// ByBaseLineGetLines reads. WallLines is built only when that first step succeeds, so it
        /// stays null when IfWalid is false.
        /// </summary>
        public CSimWall(Element wall, View view)
        {
            this.element = wall;
            this.uId = element.UniqueId;
            Wall macWall = element as Wall;
            // Width is in Revit internal units (feet).
            this.WallWidth = macWall.Width;
            if (ByWallGetBaseLine(view) == true)
            {
                    ByBaseLineGetLines(Lines);
                    this.IfWalid = true;
            }
            else
            {
                this.IfWalid = false;
            }
        }

        //根据墙身线，获取平法符号
        void ByBaseLineGetLines(List<Line> lisLine)
        {
            // Always yields exactly two lists: index 0 holds edges parallel to the center line and
            // index 1 the rest. With fewer than two input lines, both stay empty and a log entry
            // is written.
            WallLines = new List<List<CMyLine>>();
            List<CMyLine> lis0 = new List<CMyLine>();
            List<CMyLine> lis1 = new List<CMyLine>();
            if (lisLine.IsEmpty() == true || lisLine.Count < 2)
            {
                LogHelper.WriteLog(element.Id + "该墙身线的数量为" + lisLine.Count + "条，线太少，不符合标准", null, false);
            }
            else
            {
                CMyLine line = null;
                XYZ startP = null;
                XYZ endP = null;
                for (int i = 0; i < lisLine.Count; i++)
                {
                    line = new CMyLine();
                    startP = lisLine[i].Tessellate()[0];
                    endP = lisLine[i].Tessellate()[1];
                    line.Stx = startP.X;
                    line.Sty = startP.Y;
                    line.Endx = endP.X;
                    line.Endy = endP.Y;
                    // For a wall running along X, edges that also run along X go to lis0, and
                    // edges across the wall ends go to lis1; 0.001 is the tolerance handed to
                    // MathCal.IfParallel.
                    if (MathCal.IfParallel(baseWallCMyLine, line, 0.001)) //与墙中心线平行，则放在第一个列表，否则放在第二个列表
                    {
                        lis0.Add(line);
                    }
                    else
                    {
                        lis1.Add(line);
                    }
                }
            }
            WallLines.Add(lis0);
            WallLines.Add(lis1);
        }

        //判断两墙是否位于相同位置
        public bool IsSamePlaceWith(CSimWall wallIn, double dEps = 0.03)
        {
            // Only center-line endpoints are compared, with dEps in internal units. Walls match
            // start-to-start and end-to-end, or reversed; e.g. (0,0)-(10,0) matches
            // (10,0.01)-(0,0) because 0.01 and 0 are both under 0.03.
            var line1SPoint = this.baseWallLine.GetEndPoint(0);
            var line1EPoint = this.baseWallLine.GetEndPoint(1);
            var line2SPoint = wallIn.baseWallLine.GetEndPoint(0);
            var line2EPoint = wallIn.baseWallLine.GetEndPoint(1);

            if (line1SPoint.DistanceTo(line2SPoint) < dEps && line1EPoint.DistanceTo(line2EPoint) < dEps)
            {
                return true;
            }
            else if (line1EPoint.DistanceTo(line2SPoint) < dEps && line1SPoint.DistanceTo(line2EPoint) < dEps)
            {
                return true;
            }
            return false;
        }

        //_______________________________Function_________________________________

        //根据墙获取其他信息
        bool ByWallGetBaseLine(View view)
        {
            Wall wall = this.element as Wall;
            LocationCurve lc = element.Location as LocationCurve;
            // Only a straight location line is handled; an arc wall makes baseWallLine null and
            // the wall is reported as not valid.
            this.baseWallLine = lc.Curve as Line;
            if (this.baseWallLine == null)
            {
                Lines = new List<Line>();
                return false;
            }
            // Only X and Y of the endpoints are kept so the parallel test in ByBaseLineGetLines
            // works in plan.
            CMyLine cmyLine = new CMyLine(
                new CMyPoint(baseWallLine.Tessellate()[0].X, baseWallLine.Tessellate()[0].Y, 0),
                    new CMyPoint(baseWallLine.Tessellate()[1].X, baseWallLine.Tessellate()[1].Y, 0));
            baseWallCMyLine = cmyLine;
            // Direction of a Line is the unit vector from its start to its end.
            direction = baseWallLine.Direction;
            // Lines is reset before the face lookup, so it is an empty list rather than left over
            // when no face is found.
            Lines = new List<Line>();
            Face face = RevitFuc.GetWallShdwFace(wall, view);
            if (face != null)
            {
                Lines = RevitFuc.GetFaceLine(face);
                return true;
            }
            LogHelper.WriteLog(this.element.Id + "生成墙边缘侧的平面失败", null, false);
            return false;
        }

    }

}
