using System;
using System.Collections.Generic;
using Autodesk.Revit.DB;
using CommonBase;

namespace CommonWallAssembly
{
    /// <summary>The whole model's data from the calculation file header: base storey, wall storey height, seismic intensity.</summary>
    public class CSimTotalInfo_Rev
    {
        public CSimBaseStorey MBASE;
        public double SWH;
        public double Intensity;
    }

    /// <summary>
    /// The base storey count of the calculation model (MBASE). The core also reads it as the
    /// project base point: the model's coordinates are already mapped into project coordinates
    /// (CSimModelRelateInfo.getNewP), so as a point it is the origin.
    /// </summary>
    public struct CSimBaseStorey
    {
        public int Value;

        public static implicit operator CSimBaseStorey(int value) => new CSimBaseStorey { Value = value };
        public static implicit operator int(CSimBaseStorey b) => b.Value;
        public static implicit operator XYZ(CSimBaseStorey b) => XYZ.Zero;

        public override string ToString() => Value.ToString();
    }

    /// <summary>
    /// One storey. The design model (Floor[]) fills ColumnNum/WallNum/FloorHigh/FloorLev and
    /// Column[]/Wall[]; the Revit model (Floor_Rev[]) fills the *_Rev members. All arrays are
    /// 1-based (index 0 unused), lengths in millimetres.
    /// </summary>
    public class CSimFloor_Rev
    {
        // design model
        public int ColumnNum;
        public int WallNum;
        /// <summary>Storey height, mm.</summary>
        public int FloorHigh;
        /// <summary>Storey level, mm.</summary>
        public int FloorLev;
        public CSimColumn_Rev[] Column = new CSimColumn_Rev[1];
        public CSimWall_Rev[] Wall = new CSimWall_Rev[1];
        public CSimWallMember_Rev[] WallMember = new CSimWallMember_Rev[1];
        public int WallMemberNum;

        // Revit model
        public string FloorName_Rev = "";
        public ElementId levelId_Rev;
        public ViewPlan view_Rev;
        public List<ViewPlan> views_Rev = new List<ViewPlan>();
        /// <summary>Plan extent of the walls and columns read, mm; start inverted so Math.Min/Max widen it.</summary>
        public double MinX = double.MaxValue, MaxX = double.MinValue, MinY = double.MaxValue, MaxY = double.MinValue;

        public CSimWall_Rev[] Wall_Rev = new CSimWall_Rev[1];
        public int WallNum_Rev;
        public CSimColumn_Rev[] Column_Rev = new CSimColumn_Rev[1];
        public int ColumnNum_Rev;
        /// <summary>Walls split at every crossing.</summary>
        public CSimWall_Rev[] M_SplitWall_Rev = new CSimWall_Rev[1];
        public int M_SplitWallNum_Rev;
        /// <summary>Edge-member (boundary element) wall pieces cut from the split walls.</summary>
        public CSimWall_Rev[] EdgeWall_Rev = new CSimWall_Rev[1];
        public int EdgeWallNum_Rev;
        public CSimWallMember_Rev[] WallMember_Rev = new CSimWallMember_Rev[1];
        public int WallMemberNum_Rev;
        /// <summary>Plain wall stretches between edge members.</summary>
        public CSimCommonMember_Rev[] CommonWall_Rev = new CSimCommonMember_Rev[1];
        public int CommonWallNum_Rev;
        public CSimShadeMember_Rev[] ShadeMember_Rev = new CSimShadeMember_Rev[1];
        public int ShadeMemberNum_Rev;
        /// <summary>Member numbers to draw, one per merged group.</summary>
        public List<int> OutList = new List<int>();
    }

    /// <summary>A node: plan point, the walls that end on it, its column and its joint style.</summary>
    public class CSimNode_Rev
    {
        public double x, y, z;
        /// <summary>Walls ending here (0-based, WallNum used).</summary>
        public int[] Wall = new int[32];
        public int WallNum;
        /// <summary>Column at the node (1-based), 0 for none.</summary>
        public int ZuJd;
        public int ColumnNum;
        /// <summary>1 free end, 2 corner, 3 T through, 4 T stem, 5 cross; 6-8 the same at an oblique angle.</summary>
        public int JdStyle;
        /// <summary>Half the thickness of the wall crossing here, mm.</summary>
        public int MidWidth;
        public int IfNewJd;
        public int CommonWallNum;
        public int ShadeMemberNum;

        public CMyPoint GetPoint() => new CMyPoint(x, y, z);
    }

    /// <summary>
    /// A wall: the design wall read from the calculation file, or a Revit wall (WallElement) with
    /// its reinforcement text, or a split/edge piece of one. Points and widths in mm.
    /// </summary>
    public class CSimWall_Rev
    {
        public Wall WallElement;
        public int ModelId;
        public double Stx, Sty, Stz, Endx, Endy, Endz;
        /// <summary>Thickness, mm.</summary>
        public double B;
        /// <summary>Height and clear length from the calculation file, mm.</summary>
        public double H, Lwc;
        public int StJdNum, EndJdNum, WallSec;

        // reinforcement results: seismic grade, concrete grade, steel strengths, ratios, axial ratio, areas
        public int Nfw, Rcw, Fy, Fyv, Fyw;
        public double Rsh, Rwv, Uc, UcMax;
        public int As;
        public double Ash;
        public double aa;

        /// <summary>Length counted with the crossing walls and columns, mm.</summary>
        public double WallLong;
        public int CrossWallNum;
        /// <summary>Nodes added on the wall where others cross it (0-based, TotalAddJd used).</summary>
        public int[] AddJdNum = new int[64];
        public int TotalAddJd;
        /// <summary>Half the thickness of the wall met at the start/end, mm.</summary>
        public int StWidth, EndWidth;
        /// <summary>1: constrained edge members (约束), 0: constructional (构造).</summary>
        public int YorG, StYorG, EndYorG;
        public int YorNYz;
        public double OverUc;
        public int OverNfw = int.MaxValue;
        public double ToUc;
        public int ToNfw;
        public int ShortOrN;
        public int StAs, EndAs;
        public int StShade, EndShade;
        /// <summary>The wall of Wall_Rev a split or edge piece came from.</summary>
        public int OldWallNum;
        /// <summary>Members the wall belongs to (0-based, WallMemberNum used).</summary>
        public int[] WallMember = new int[64];
        public int WallMemberNum;
        /// <summary>Dimension lines on either side: [0] right, [1] left.</summary>
        public CMyLine[] DimLine = new CMyLine[2];
        public int DimLineIndex;

        public CMyLine GetLine() => new CMyLine(new CMyPoint(Stx, Sty, Stz), new CMyPoint(Endx, Endy, Endz));

        /// <summary>The start point when <paramref name="ifStart"/>, else the end point.</summary>
        public CMyPoint GetPt(bool ifStart) => ifStart ? new CMyPoint(Stx, Sty, Stz) : new CMyPoint(Endx, Endy, Endz);

        /// <summary>The midpoint.</summary>
        public CMyPoint GetPt() => new CMyPoint((Stx + Endx) / 2, (Sty + Endy) / 2, (Stz + Endz) / 2);

        public double GetWallLong() => Math.Sqrt((Endx - Stx) * (Endx - Stx) + (Endy - Sty) * (Endy - Sty));

        /// <summary>
        /// The band the wall's dimension string takes on its current side (DimLineIndex), mm: the
        /// dimension line widened on both sides by the text height (3.5 mm on paper) at the view scale.
        /// </summary>
        public CMyRectangle GetDimRec(int scale)
        {
            CMyLine line = DimLine[DimLineIndex] ?? GetLine();
            double len = line.GetLineLong();
            double nx = 0, ny = 0;
            if (len > 0)
            {
                nx = -(line.Endy - line.Sty) / len;
                ny = (line.Endx - line.Stx) / len;
            }
            double t = 3.5 * scale;
            return new CMyRectangle(
                new CMyPoint(line.Stx + nx * t, line.Sty + ny * t, 0), new CMyPoint(line.Endx + nx * t, line.Endy + ny * t, 0),
                new CMyPoint(line.Stx - nx * t, line.Sty - ny * t, 0), new CMyPoint(line.Endx - nx * t, line.Endy - ny * t, 0));
        }
    }

    /// <summary>A column: centre (St), section B × H (mm) turned by ZuAngle (radians), its outline edges and results.</summary>
    public class CSimColumn_Rev
    {
        public FamilyInstance ColumnElement;
        public double Stx, Sty, Stz, Endx, Endy, Endz;
        public int B, H;
        /// <summary>Rotation of the section, radians.</summary>
        public double ZuAngle;
        /// <summary>Angle from the calculation file, degrees.</summary>
        public double Angle;
        public int StJdNum, EndJdNum, ZuSec, IfBrace;
        /// <summary>Outline edges, counter-clockwise: Line1 and Line3 run along B, Line2 and Line4 along H.</summary>
        public CMyLine Line1, Line2, Line3, Line4;
        public double ex, ey;
        public int WallZuOrNo;

        // results
        public int Nfc, ZuMaterial, ZuStrType, Fy, Fyv, Rcc;
        public double Uc, UcMax;
        public int Asc, Asx, Asy;
        public double Rs, Rsv;
        public int Asv, Asv0, Asvj;
        public double v;
        public int ColumnFloorType;

        public CMyPoint GetPt() => new CMyPoint(Stx, Sty, Stz);

        /// <summary>Works out Line1..Line4 from the centre, B, H and ZuAngle.</summary>
        public void GetOutline()
        {
            double c = Math.Cos(ZuAngle), s = Math.Sin(ZuAngle);
            double hb = B / 2.0, hh = H / 2.0;
            CMyPoint P(double u, double w) => new CMyPoint(Stx + u * c - w * s, Sty + u * s + w * c, Stz);
            CMyPoint p1 = P(-hb, -hh), p2 = P(hb, -hh), p3 = P(hb, hh), p4 = P(-hb, hh);
            Line1 = new CMyLine(p1, p2);
            Line2 = new CMyLine(p2, p3);
            Line3 = new CMyLine(p3, p4);
            Line4 = new CMyLine(p4, p1);
        }
    }
}
