/*
 * Wraps a group of rebar points in a padded axis-aligned rectangle and places it as an annotation
 * family instance. The constructor copies the points. CalculateScope then fixes the top-left set
 * point, width, height and four edge lines, and SetRebarInfo takes the count, diameter and grade
 * from the list. DrawIndRngBox needs s_fiSymbol assigned beforehand. It places the instance offset
 * by a given point, and SetIndRngBox then copies the computed size and rebar text into the
 * instance's parameters.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.DB.Architecture;
using Autodesk.Revit.UI.Selection;
using CommonBase;
using CommonMethod;

namespace WallDesign
{
    public class IndRngBox
    {
        public IndRngBox(List<RebarPiont> pionts)
        {
            this.lisPionts = new List<RebarPiont>();
            lisPionts.AddRange(pionts);
            // An empty list makes First throw inside CalculateScope, before SetRebarInfo runs.
            CalculateScope(pionts);
            SetRebarInfo(pionts);
        }
        public const string c_strFiSymbolName = "纵筋索引范围框";
        public const FamilyInstallTypeEnum c_installType = FamilyInstallTypeEnum.Coincide;
        /// <summary>
        /// Shared by every instance; DrawIndRngBox dereferences it, so it must be loaded before any
        /// box is drawn.
        /// </summary>
        public static FamilySymbol s_fiSymbol = null;

        XYZ _SetPoint;
        public XYZ m_SetPoint
        {
            get { return this._SetPoint; }
            set { this._SetPoint = value; }
        }
        public FamilyInstance familyInstance;
        public CurveArray Array;

        double _Width;//水平范围
        double _Height;//竖向范围
        double _Length = 0.32808398950131235;//钢筋长度

        private double Width
        {
            get { return _Width; }
            set { _Width = value; }
        }
        private double Height
        {
            get { return _Height; }
            set { _Height = value; }
        }
        private double Length
        {
            get { return _Length; }
            set { _Length = value; }
        }

        int _Count;//钢筋根数
        int _RebarD;

        private int Count
        {
            get { return _Count; }
            set { _Count = value; }
        }
        public int RebarD
        {
            get { return _RebarD; }
            set { _RebarD = value; }
        }

        string _RebarG;


        private string RebarG
        {
            get { return _RebarG; }
            set { _RebarG = value; }
        }

        private string rebarInfo
        {
            // Concatenates count, grade text and diameter with no separator, so 4 bars of diameter
            // 20 give "4", then the grade text, then "20".
            get { return Count + RebarG + RebarD; }
        }

        public List<RebarPiont> lisPionts = null;

        void CalculateScope(List<RebarPiont> b)
        {
            List<RebarPiont> a = new List<RebarPiont>();
            a.AddRange(b);

            // The four extremes give the bounding box: smallest x, smallest y, largest x and
            // largest y, each possibly from a different rebar.
            CMyPoint point1_ = (a.OrderBy(m => m.point.x).ToList().First().point);
            CMyPoint point2_ = (a.OrderBy(m => m.point.y).ToList().First().point);
            CMyPoint point3_ = (a.OrderByDescending(m => m.point.x).ToList().First().point);
            CMyPoint point4_ = (a.OrderByDescending(m => m.point.y).ToList().First().point);

            // The set point is the top-left corner, pushed out by the margin 0.21325459317585302
            // on the left and top; 0.42650918635170604 below is twice that margin, padding both
            // sides. Example: x in 1..3 and y in 2..5 give set point (0.787, 5.213), width 2.427
            // and height 3.427.
            m_SetPoint = new XYZ(point1_.x - 0.21325459317585302, point4_.y + 0.21325459317585302, 0);

            Width = (point3_.x - point1_.x);
            Height = (point4_.y - point2_.y);

            this.Width = Width + 0.42650918635170604;
            this.Height = Height + 0.42650918635170604;

            // Corners are derived rightward and downward from the top-left set point, with Z
            // flattened to 0.
            XYZ vEnd = new XYZ(m_SetPoint.X + Width, m_SetPoint.Y, 0);
            XYZ vStart = new XYZ(m_SetPoint.X, m_SetPoint.Y - Height, 0);
            XYZ xyz_ = new XYZ(m_SetPoint.X + Width, m_SetPoint.Y - Height, 0);
            Line line1 = Line.CreateBound(m_SetPoint, vEnd);
            Line line2 = Line.CreateBound(vStart, xyz_);
            Line line3 = Line.CreateBound(m_SetPoint, vStart);
            Line line4 = Line.CreateBound(vEnd, xyz_);
            // Edges are appended as left, top, right, bottom.
            Array = new CurveArray();
            Array.Append(line3);
            Array.Append(line1);
            Array.Append(line4);
            Array.Append(line2);

        }


        void SetRebarInfo(List<RebarPiont> b)
        {
            this.Count = b.Count;
            if (this.Count != 0)
            {
                // Diameter and grade come only from the first point; barG is a one-based index
                // into RebarSet.SteelGrade.
                this.RebarD = (int)b.First().barD;

                this.RebarG = RebarSet.SteelGrade[b.First().barG - 1].ToString();
            }
        }

        public void DrawIndRngBox(Document doc, View view, XYZ vPoint)
        {
            s_fiSymbol.Activate();

            // The position is the set point shifted by vPoint in X and Y only; passing the view
            // makes this a view-specific instance.
            this.familyInstance = doc.Create.NewFamilyInstance(new XYZ(m_SetPoint.X+vPoint.X, m_SetPoint.Y+ vPoint.Y,0), s_fiSymbol, view);
            SetIndRngBox();
        }
        public void SetIndRngBox()
        {
            try
            {
                // Each parameter is written only if the family defines it, using the first match
                // by name.
                if (!this.familyInstance.GetParameters("钢筋数量").IsEmpty())
                {
                    // This parameter always receives 1; the real count appears only inside the
                    // rebar info text.
                    this.familyInstance.GetParameters("钢筋数量").First().Set(1);
                }
                if (!this.familyInstance.GetParameters("范围框高度").IsEmpty())
                {
                    this.familyInstance.GetParameters("范围框高度").First().Set(Height);
                }
                if (!this.familyInstance.GetParameters("范围框宽度").IsEmpty())
                {
                    this.familyInstance.GetParameters("范围框宽度").First().Set(Width);
                }

                if (!this.familyInstance.GetParameters("钢筋信息").IsEmpty())
                {
                    this.familyInstance.GetParameters("钢筋信息").First().Set(rebarInfo);
                }

                if (!this.familyInstance.GetParameters("长度").IsEmpty())
                {
                    // Length is written from _Length, which keeps its initial value unless the
                    // private setter is used.
                    this.familyInstance.GetParameters("长度").First().Set(Length);
                }
            }
            catch (Exception ex)
            {
                // Any failure stops the remaining parameter writes and is only logged, so the
                // instance can be left partly set.
                LogHelper.WriteLog("设置钢筋范围框", ex, false);
            }
        }
    }
}
