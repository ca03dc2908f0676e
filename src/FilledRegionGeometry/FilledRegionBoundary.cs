/*
 * Holds the boundary geometry of a filled region, plus the elements linked to it. The constructor
 * reads the region's first boundary loop and takes one start point per curve. It averages those
 * points into a centroid, then flattens the points to Z = 0 and drops collinear ones.
 * UpdateFromFamilyInstance tags the boundary from a family instance's type text. AddRegion gathers
 * the loops of further regions, SharesEdgeWith tests two regions for a common line, and
 * CreateBoundaryLines turns the stored points back into a closed chain of lines. The remaining
 * members are plain get/set pairs with no checks.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using WelviVio.Revit;
using RoomPlanning;

namespace FilledRegionGeometry
{
    class FilledRegionBoundary
    {
        private string _uniqueId;

        public string GetUniqueId()
        {
            return _uniqueId;
        }

        public void SetUniqueId(string value)
        {
            _uniqueId = value;
        }

        private string _typeName;

        public string GetParameterText()
        {
            return _typeName;
        }

        public void SetParameterText(string value)
        {
            _typeName = value;
        }

        /// <summary>
        /// Set by UpdateFromFamilyInstance when the type text contains the column marker, and false
        /// otherwise.
        /// </summary>
        private bool _ifwindow;

        public bool GetIsFlagged()
        {
            return _ifwindow;
        }

        public void SetIsFlagged(bool value)
        {
            _ifwindow = value;
        }


        private double _width;

        public double GetElevation()
        {
            return _width;
        }

        public void SetElevation(double value)
        {
            _width = value;
        }

        private CommonBase.ComponentCalSeismic _componentCalSeismic;

        public CommonBase.ComponentCalSeismic GetSeismicComponent()
        {
            return _componentCalSeismic;
        }

        public void SetSeismicComponent(CommonBase.ComponentCalSeismic value)
        {
            _componentCalSeismic = value;
        }

        private int _flag;

        public int GetIndex()
        {
            return _flag;
        }

        public void SetIndex(int value)
        {
            _flag = value;
        }

        private List<XYZ> _listpoint;

        public List<XYZ> GetBoundaryPoints()
        {
            return _listpoint;
        }

        public void SetBoundaryPoints(List<XYZ> value)
        {
            _listpoint = value;
        }

        private List<List<XYZ>> _curlistpoint;

        public List<List<XYZ>> GetBoundaryPointLoops()
        {
            return _curlistpoint;
        }

        public void SetBoundaryPointLoops(List<List<XYZ>> value)
        {
            _curlistpoint = value;
        }

        private List<Line> _curlines;

        public List<Line> GetBoundaryLines()
        {
            return _curlines;
        }

        public void SetBoundaryLines(List<Line> value)
        {
            _curlines = value;
        }

        private XYZ _pt;

        public XYZ GetCentroid()
        {
            return _pt;
        }

        public void SetCentroid(XYZ value)
        {
            _pt = value;
        }

        private Dictionary<int, bool> _dicclockwise;

        public Dictionary<int, bool> GetFlagsById()
        {
            return _dicclockwise;
        }

        public void SetFlagsById(Dictionary<int, bool> value)
        {
            _dicclockwise = value;
        }

        private List<int> _iscollide;

        public List<int> GetElementIds()
        {
            return _iscollide;
        }

        public void SetElementIds(List<int> value)
        {
            _iscollide = value;
        }

        /// <summary>
        /// Example: points A,B,C give AB, BC and the closing CA. Two points give a single line with
        /// no closing segment, and zero or one point gives an empty list.
        /// </summary>
        public List<Line> CreateBoundaryLines()
        {
            List<Line> lines = new List<Line>();
            if (GetBoundaryPoints().Count > 1)
            {
                for (int i = 1; i < GetBoundaryPoints().Count; i++)
                {
                    lines.Add(Line.CreateBound(GetBoundaryPoints()[i - 1], GetBoundaryPoints()[i]));
                }

                if (GetBoundaryPoints().Count > 2)
                {
                    lines.Add(Line.CreateBound(GetBoundaryPoints().Last(), GetBoundaryPoints().First()));
                }

                return lines;
            }


            return lines;
        }


        /// <summary>
        /// 墙本生
        /// </summary>
        private Element _wall;

        public Element GetRegionElement()
        {
            return _wall;
        }

        public void SetRegionElement(Element value)
        {
            _wall = value;
        }


        /// <summary>
        /// 一面墙上的多面构件
        /// </summary>
        private List<Element> _wallmany;

        public List<Element> GetRegionElements()
        {
            return _wallmany;
        }

        public void SetRegionElements(List<Element> value)
        {
            _wallmany = value;
        }

        /// <summary>
        /// 局部构件
        /// </summary>
        private Element _partes;

        public Element GetCurrentElement()
        {
            return _partes;
        }

        public void SetCurrentElement(Element value)
        {
            _partes = value;
        }

        /// <summary>
        /// A non-FilledRegion returns at once and leaves every field at its default, including the
        /// point list that the other methods read.
        /// </summary>
        public FilledRegionBoundary(Element tag)
        {
            FilledRegion f = tag as FilledRegion;
            if (f == null)
            {
                return;
            }

            SetUniqueId(f.UniqueId);
            // Only the first loop is read, so any further boundary loops of the region are
            // ignored.
            CurveLoop curveloop = f.GetBoundaries().First();

            SetBoundaryPoints(new List<XYZ>());
            //取端点
            foreach (var t in curveloop)
            {
                // In a closed loop each curve's end is the next curve's start, so taking start
                // points lists each vertex once; arcs contribute only their endpoints.
                GetBoundaryPoints().Add(t.GetEndPoint(0));
            }

            // Starts empty; AddRegion appends one loop per added region.
            SetBoundaryPointLoops(new List<List<XYZ>>());

            // Vertex average, not an area centroid: a square (0,0),(2,0),(2,2),(0,2) gives (1,1).
            // It is computed before flattening and collinear removal, so it keeps the original Z
            // and counts collinear points.
            SetCentroid(XYZ.Zero);
            foreach (var point in GetBoundaryPoints())
            {
                SetCentroid(GetCentroid() + point);
            }

            SetCentroid(GetCentroid() / GetBoundaryPoints().Count);

            SetBoundaryPoints(CommonMethod.XYZUtils.SetPointZValue(GetBoundaryPoints(), 0));
            SetBoundaryPoints(RoomPlanBuilder.RemoveCollinearPoints(GetBoundaryPoints()));
            SetRegionElement(tag);
        }

        /// <summary>
        /// Null input sets "Unknown" and leaves the current element and flag unchanged; a
        /// non-FamilyInstance is stored as the current element but also gets "Unknown".
        /// </summary>
        public void UpdateFromFamilyInstance(Element ele)
        {
            if (ele == null)
            {
                SetParameterText("Unknown");
                return;
            }

            SetCurrentElement(ele);

            FamilyInstance f = ele as FamilyInstance;
            if (f == null)
            {
                SetParameterText("Unknown");
                return;
            }

            // Every "<" is stripped from the type text before it is stored and tested.
            SetParameterText(f.GetParameter("类型").AsString().Replace("<", ""));

            if (GetParameterText().Contains("柱构件纵筋Config"))
            {
                SetIsFlagged(true);
            }
            else
            {
                SetIsFlagged(false);
            }
        }


        /// <summary>
        /// Requires SetRegionElements to have supplied a list first, since the constructor never
        /// creates one; the new loop keeps its original Z.
        /// </summary>
        public void AddRegion(Element ele)
        {
            GetRegionElements().Add(ele);

            CurveLoop curveloop = (ele as FilledRegion).GetBoundaries().First();
            List<XYZ> listpoint = new List<XYZ>();
            foreach (var t in curveloop)
            {
                listpoint.Add(t.GetEndPoint(0));
            }

            GetBoundaryPointLoops().Add(listpoint);
        }

        /// <summary>
        /// Compares every curve of the argument's first loop with every curve of this region's
        /// first loop, returning true at the first pair IsSameLines accepts.
        /// </summary>
        public bool SharesEdgeWith(Element ele)
        {
            CurveLoop curveloop = (ele as FilledRegion).GetBoundaries().First();
            CurveLoop curveloop1 = (GetRegionElement() as FilledRegion).GetBoundaries().First();

            foreach (var t in curveloop)
            {
                foreach (var t1 in curveloop1)
                {
                    if (CommonMethod.CurveUtils.CurveUtils.IsSameLines(t as Line, t1 as Line, true))
                    {
                        return true;
                    }
                }
            }

            return false;
        }
    }
}
