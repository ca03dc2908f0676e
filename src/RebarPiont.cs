/*
 * Holds the data for one rebar placement point in a wall section: its plan coordinates in point,
 * its bar diameter, grade and area, flags for its role (cross, shared, core, corner), the wall
 * lines it lies on, and a RebarSet that supplies its diameter. GetBarDFromGrade copies the
 * diameter from PointRebarSet, and the area methods derive their results from barD. The upgrading
 * GetArea overload steps through RebarSet.m_lisRebarDv and writes the new diameter back into both
 * barD and PointRebarSet. Draw places a Revit family instance at the point, shifted by a view
 * offset, and writes a text summary of the diameter and flags into one of its parameters.
 */
using Autodesk.Revit.DB;
using System;
using System.Collections.Generic;
using System.Linq;

using CommonBase;
namespace WallDesign
{
    /// <summary>
    /// 放置点
    /// </summary>
    public class RebarPiont
    {
        private int id;

        /// <summary>
        /// ID
        /// </summary>
        public int Id
        {
            get { return id; }
            set { id = value; }
        }
        private int row;
        public int Row
        {
            get { return row; }
            set { row = value; }
        }

        private double _disOfst;


        public double DisOfst
        {
            get
            {
                return _disOfst;
            }

            set
            {
                _disOfst = value;
            }
        }

        private string poid;


        public string HostId
        {
            get
            {
                return poid;
            }

            set
            {
                poid = value;
            }
        }

        private double bard;

        public double barD
        {
            get { return bard; }
            set { bard = value; }
        }
        private int barg;

        public int barG
        {
            get { return barg; }
            set { barg = value; }
        }
        private double bara;

        public double barA
        {
            get { return bara; }
            set { bara = value; }
        }
        /// <summary>
        /// Plan coordinates read by IfSamePoint, ToString and Draw; the constructor creates an
        /// empty CMyPoint, which RebarPiontLine.GetAddLPt either replaces or fills in by writing x
        /// and y.
        /// </summary>
        public CMyPoint point;

        private string guid;

        public string GUID
        {
            get { return guid; }
            set { guid = value; }
        }
        private bool isShare;

        public bool IsSharePoint
        {
            get { return isShare; }
            set { isShare = value; }
        }//是否为共用点
        private bool isCross;

        public bool IsCross
        {
            get { return isCross; }
            set { isCross = value; }
        }//是否为十字交叉点
        private bool mark;

        public bool Mark
        {
            get { return mark; }
            set { mark = value; }
        }
        private bool differ;

        public bool IfDifferent
        {
            get { return differ; }
            set { differ = value; }
        }//是否与别的筋布置点间距太近
        public List<WallLine> Lines; //所属线 不允许有共线线

        private bool ifCore;

        public bool IfCore
        {
            get
            {
                return ifCore;
            }

            set
            {
                ifCore = value;
            }
        }

        private bool ifcorner;

        public bool IfCorner
        {
            get
            {
                return ifcorner;
            }

            set
            {
                ifcorner = value;
            }
        }

        private bool ifAsBH;


        public bool IfAsBH
        {
            get { return ifAsBH; }
            set { ifAsBH = value; }
        }

        private double angle;

        public double Angle
        {
            get
            {
                return angle;
            }

            set
            {
                angle = value;
            }
        }


        /// <summary>
        /// 放置对象
        /// </summary>
        public RebarSet PointRebarSet;
        /// <summary>
        /// Instance created by the most recent Draw call; each call overwrites it.
        /// </summary>
        private FamilyInstance famil;

        /// <summary>
        /// Defaults: grade 3, treated as a cross point until a caller clears IsCross, and a new
        /// GUID formatted as 32 hex digits without hyphens.
        /// </summary>
        public RebarPiont()
        {

            barg = 3;
            isCross = true;
            Lines = new List<WallLine>();
            PointRebarSet = new RebarSet();
            point = new CMyPoint();

            GUID = Guid.NewGuid().ToString("N");
        }


        public void Draw(Document doc, View view, XYZ vPoint)
        {
         

            // Creates the instance from the first symbol in CSimWallViewData.familySymbols, at
            // point offset by vPoint's X and Y with Z fixed at 0. As with any Revit document
            // change, this needs an open transaction.
            famil = doc.Create.NewFamilyInstance(new Autodesk.Revit.DB.XYZ(point.x + vPoint.X, point.y + vPoint.Y, 0), CSimWallViewData.familySymbols[0], view);
            // The text is written only when the family has a parameter with this name; the lookup
            // is repeated on the next line to set it.
            if (famil.GetParameters("核心范围内").FirstOrDefault() != null)
            {
                famil.GetParameters("核心范围内").FirstOrDefault().Set(barD + "：IsCorner" + IfCorner.ToString() + ";IsCore" + IfCore.ToString() + ";IsShare" + IsSharePoint.ToString() + "组" + Row + "第几个点");
            }

        }

        /// <summary>
        /// 获取钢筋直径
        /// </summary>
        public void GetBarDFromGrade()
        {
            // The area methods read barD rather than the set, so this must run before them
            // whenever PointRebarSet changes.
            barD = PointRebarSet.GetBarD();
        }
        /// <summary>
        /// 获取钢筋面积
        /// </summary>
        /// <returns></returns>
        public double GetArea()
        {
            // Computes πd²/4 and also caches the result in barA; for example, a barD of 20 gives
            // about 314.16.
            return barA = Math.PI * barD * barD / 4;
        }
        /// <summary>
        /// 判断是否是同一个点
        /// </summary>
        /// <param name="piont"></param>
        /// <param name="allow"></param>
        /// <returns></returns>
        public bool IfSamePoint(RebarPiont piont, double allow = 0.001)
        {
            // X and Y are each tested separately against allow with a strict comparison, so the
            // tolerance zone is a square, not a circle. Two points 0.0009 apart in both X and Y
            // match under the default tolerance.
            bool x = Math.Abs(this.point.x - piont.point.x) < allow;
            bool y = Math.Abs(this.point.y - piont.point.y) < allow;
            if (x && y)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        /// <summary>
        /// 获取钢筋直径面积
        /// </summary>
        /// <param name="UpGrade"></param>
        /// <returns></returns>
        public double GetArea(int UpGrade = 0)
        {
            int ind = 0;
            if (UpGrade != 0)
            {
                // The diameter is found by exact equality; if barD is not in the list, ind stays 0
                // and the step counts from the first entry.
                for (int i = 0; i < RebarSet.m_lisRebarDv.Count; i++)
                {
                    if (barD == RebarSet.m_lisRebarDv[i])
                    {
                        ind = i;
                        break;
                    }
                }
                // Example: with a list of four diameters and barD at index 1, UpGrade 2 gives
                // index 3. UpGrade 3 gives index 4, which falls past the end.
                int Upind = ind + UpGrade;
                // The test against Count - 1 lets the last index take this branch, so barD and
                // PointRebarSet.barD are updated up to and including it.
                if (Upind <= RebarSet.m_lisRebarDv.Count - 1)
                {
                    PointRebarSet.barD = RebarSet.m_lisRebarDv[Upind];
                    barD = PointRebarSet.barD;
                    return Math.PI * barD * barD / 4;
                }
                else
                {
                    // Past the top of the list, returns the largest diameter's area but
                    // leaves barD and PointRebarSet.barD unchanged.
                    return Math.PI * RebarSet.m_lisRebarDv.Last() * RebarSet.m_lisRebarDv.Last() / 4;
                }
            }
            else
            {
                // With UpGrade 0, returns the current diameter's area without caching it in barA,
                // unlike the parameterless overload.
                return Math.PI * barD * barD / 4;
            }
        }
        public override string ToString()
        {
            // Shows X and Y rounded to two decimals, for example "1.23,4.5".
            return Math.Round(point.x, 2) + "," + Math.Round(point.y, 2);
        }
    }
}
