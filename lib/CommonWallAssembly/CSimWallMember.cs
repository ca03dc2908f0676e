using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using CommonBase;

namespace CommonWallAssembly
{
    /// <summary>A joint of a wall member: plan point, the member's modules meeting there, its column, and links to the shade and common walls.</summary>
    public class CEdgeJd
    {
        public double x, y, z;
        public int IfNewJd;
        /// <summary>The node of Node_Rev the joint came from.</summary>
        public int OldJdNum;
        /// <summary>Column at the joint (1-based), 0 for none.</summary>
        public int ZuJd;
        public int CommonWallNum;
        public int ShadeMemberNum;
        /// <summary>Modules meeting here (0-based, EdgeWallNum used).</summary>
        public int[] EdgeWall = new int[16];
        public int EdgeWallNum;

        public CMyPoint GetPoint() => new CMyPoint(x, y, z);
    }

    /// <summary>One wall piece (module) of a wall member, between joints StJdNum and EndJdNum of the member; lengths in mm.</summary>
    public class CEdgeWallModule
    {
        public double Stx, Sty, Stz, Endx, Endy, Endz;
        public int StJdNum, EndJdNum;
        public int Width;
        public double WallLong;
        public int StAs, EndAs;
        public int StShade, EndShade;
        public double Ash;
        public int ShortOrN;
        public double Uc, ToUc;
        public int Nfw, ToNfw, Rcw, Fy, Fyv, Fyw;
        public int YOrG;
        public int YorNYz;
        public int OldWallNum;
        public bool IfSec2, IfSec4;
        /// <summary>Rebar edge codes drawn on the module's faces.</summary>
        public List<int> EdgeList1 = new List<int>(), EdgeList2 = new List<int>(), EdgeList3 = new List<int>(), EdgeList4 = new List<int>();

        public CMyLine GetLine() => new CMyLine(new CMyPoint(Stx, Sty, Stz), new CMyPoint(Endx, Endy, Endz));

        public CMyPoint GetPt(bool st) => st ? new CMyPoint(Stx, Sty, Stz) : new CMyPoint(Endx, Endy, Endz);

        /// <summary>The start (or end) point moved <paramref name="inset"/> mm along the module towards its other end.</summary>
        public CMyPoint GetPt(bool ifStart, double inset = 0)
        {
            double len = GetWallLong();
            CMyPoint p = GetPt(st: ifStart), q = GetPt(st: !ifStart);
            if (len <= 0 || inset == 0) return p;
            return new CMyPoint(p.x + (q.x - p.x) / len * inset, p.y + (q.y - p.y) / len * inset, p.z + (q.z - p.z) / len * inset);
        }

        /// <summary>The plan length, mm.</summary>
        public double GetWallLong() => Math.Sqrt((Endx - Stx) * (Endx - Stx) + (Endy - Sty) * (Endy - Sty));
    }

    /// <summary>
    /// The shape of a wall member (暗柱/端柱 type): TypeCode 1-11 and its name, the core B × H,
    /// the flange lengths B1..B4 (横向) and H1..H5 (纵向), links to coupling beams, the columns it
    /// holds, its plan place (LocPt, TheAng degrees, IfMirror) and the placed family.
    /// </summary>
    public class CSimWallMemberType_Rev
    {
        public int TypeCode;
        public string TypeName = "";
        public int B, B1, B2, B3, B4;
        public int H, H1, H2, H3, H4, H5;
        public int ifLink_L, ifLink_R, ifLink_U, ifLink_D, ifLink_MU, ifLink_MD, ifLink_RD;
        public int IfZu1, IfZu2;
        public bool IfMirror;
        public CMyPoint LocPt = new CMyPoint();
        public double TheAng;
        public FamilyInstance familyIns;
        /// <summary>Where the detail cut lies in the member (locaX, locaY, slocaX, slocaY), mm; set by GetLoca.</summary>
        public double Loca1, Loca2, Loca3, Loca4;

        private int SumB => B1 + B2 + B3 + B4;
        private int SumH => H1 + H2 + H3 + H4 + H5;

        /// <summary>Width of the section drawing (DB), mm: the larger of the core and its horizontal flanges, with 200 each side for the dimensions.</summary>
        public int GetMemberWidth_DB() => Math.Max(Math.Max(B, H1), SumB + Math.Max(H1, 0)) + 400;

        /// <summary>Height of the section drawing (DB), mm.</summary>
        public int GetMemberHeight_DB() => Math.Max(Math.Max(H, B1), SumH) + 400;

        /// <summary>Width of one detail drawing (DF), mm: the flange cut at half size plus margins.</summary>
        public int GetMemberWidth_DF() => Math.Max(B, Math.Max(B1, B2)) / 2 + Math.Max(H1, H2) / 2 + 300;

        /// <summary>Height of one detail drawing (DF), mm.</summary>
        public int GetMemberHeight_DF() => Math.Max(H, Math.Max(H1, H2)) / 2 + Math.Max(B1, B2) / 2 + 300;

        /// <summary>The cut of detail <paramref name="which"/> (1: first flange pair, 2: second): its x and y in the member and the flange widths.</summary>
        public void GetLoca(int which)
        {
            if (which == 2)
            {
                Loca1 = H3 / 2.0;
                Loca2 = B3 / 2.0;
                Loca3 = H4 / 2.0;
                Loca4 = B4 / 2.0;
            }
            else
            {
                Loca1 = H1 / 2.0;
                Loca2 = B1 / 2.0;
                Loca3 = H2 / 2.0;
                Loca4 = B2 / 2.0;
            }
        }
    }

    /// <summary>
    /// A wall member (edge member group): its modules (EWallModule, 1-based), joints (EJd,
    /// 1-based), columns (Column, 1-based), shape (WallMemberType), per-storey reinforcement
    /// (MemRein, one per storey of the drawing), and its name, numbers and drawing places.
    /// </summary>
    public class CSimWallMember_Rev
    {
        public int FloorNum;
        public int MemberNum;
        public string MemberName = "";
        public CEdgeWallModule[] EWallModule = new CEdgeWallModule[1];
        public int TotalWallModule;
        public CEdgeJd[] EJd = new CEdgeJd[1];
        public int TotalEdgeJd;
        public CSimColumn_Rev[] Column = new CSimColumn_Rev[1];
        public int TotalColumn;
        public CSimWallMemberType_Rev WallMemberType = new CSimWallMemberType_Rev();
        public List<CSimMemRein> MemRein = new List<CSimMemRein>();
        public int YorG;
        public int ShortOrN;
        public int ShowOrNo = 1;
        public ElementId FamilyInsId_P;
        public string UniqueIdStrIns = "", UniqueIdStrGeo = "";
        /// <summary>Steel content over all storeys, sorts members of one type.</summary>
        public double MemToStCont;
        /// <summary>Group number of the type, and number within the group after merging.</summary>
        public int Num_Fir, Num_Sec;
        public double BotLevel, TopLevel;
        /// <summary>Table cell size and the places of the section (DB) and the two details (DF) in it, mm.</summary>
        public int TableWidth = 1500, TableHeight = 1500;
        /// <summary>Design-model members: half wall thicknesses at the member's ends (feet), for the plan family.</summary>
        public double B1, B2, B3, H1, H2, H3;
        public CMyPoint Pt_DB = new CMyPoint(), Pt_DF1 = new CMyPoint(), Pt_DF2 = new CMyPoint();

        /// <summary>The member name: "GBZ"/"YBZ" (constructional/constrained edge member) with the group and merge numbers.</summary>
        public void GetMemberName()
        {
            string prefix = YorG == 1 ? "YBZ" : "GBZ";
            MemberName = Num_Sec > 0 ? prefix + Num_Fir + "-" + Num_Sec : prefix + Num_Fir;
        }

        /// <summary>
        /// Builds one reinforcement record per storey (<paramref name="storeys"/>) with the
        /// member's geometry: the column part (the first column, or the corner joint) and up to
        /// three wall parts (the modules).
        /// </summary>
        public void GetMemGeo(int storeys)
        {
            MemRein = new List<CSimMemRein>();
            for (int n = 0; n < storeys; n++)
            {
                var rein = new CSimMemRein();
                rein.ColumnEle1 = new CSimColumnEle();
                if (TotalColumn > 0 && Column[1] != null)
                {
                    CSimColumn_Rev col = Column[1];
                    if (col.Line1 == null) col.GetOutline();
                    rein.ColumnEle1.IfUse = true;
                    rein.ColumnEle1.Pt = new CMyPoint(col.Stx, col.Sty, col.Stz);
                    rein.ColumnEle1.XCenL = MidLine(col.Line4, col.Line2);
                    rein.ColumnEle1.YCenL = MidLine(col.Line1, col.Line3);
                }
                else
                {
                    rein.ColumnEle1.Pt = WallMemberType.LocPt != null ? new CMyPoint(WallMemberType.LocPt.x, WallMemberType.LocPt.y, 0) : new CMyPoint();
                    double a = WallMemberType.TheAng * Math.PI / 180;
                    CMyPoint p = rein.ColumnEle1.Pt;
                    rein.ColumnEle1.XCenL = new CMyLine(new CMyPoint(p.x - Math.Cos(a) * WallMemberType.B / 2, p.y - Math.Sin(a) * WallMemberType.B / 2, 0),
                        new CMyPoint(p.x + Math.Cos(a) * WallMemberType.B / 2, p.y + Math.Sin(a) * WallMemberType.B / 2, 0));
                    rein.ColumnEle1.YCenL = new CMyLine(new CMyPoint(p.x + Math.Sin(a) * WallMemberType.H / 2, p.y - Math.Cos(a) * WallMemberType.H / 2, 0),
                        new CMyPoint(p.x - Math.Sin(a) * WallMemberType.H / 2, p.y + Math.Cos(a) * WallMemberType.H / 2, 0));
                }
                CSimWallEle[] eles = { rein.WallEle1, rein.WallEle2, rein.WallEle3 };
                for (int m = 1; m <= Math.Min(3, TotalWallModule); m++)
                {
                    CEdgeWallModule mod = EWallModule[m];
                    if (mod == null) continue;
                    eles[m - 1].IfUse = true;
                    eles[m - 1].WallLine = new PlateLine(new PlatePoint(mod.Stx, mod.Sty, mod.Stz), new PlatePoint(mod.Endx, mod.Endy, mod.Endz));
                    eles[m - 1].Width = mod.Width / 304.8;
                    eles[m - 1].Nfw = mod.Nfw;
                    eles[m - 1].Rcw = mod.Rcw;
                    eles[m - 1].Fy = mod.Fy;
                    eles[m - 1].Fyv = mod.Fyv;
                    eles[m - 1].Fyw = mod.Fyw;
                    eles[m - 1].Uc = mod.Uc;
                    eles[m - 1].Ash = mod.Ash;
                }
                MemRein.Add(rein);
            }
        }

        private static CMyLine MidLine(CMyLine a, CMyLine b)
        {
            // a and b are opposite edges: the centre line joins their midpoints
            return new CMyLine(new CMyPoint((a.Stx + a.Endx) / 2, (a.Sty + a.Endy) / 2, 0), new CMyPoint((b.Stx + b.Endx) / 2, (b.Sty + b.Endy) / 2, 0));
        }
    }

    /// <summary>A shade (hatched edge-member region) strip along a split wall, mm.</summary>
    public class CSimShadeMember_Rev
    {
        public double Stx, Sty, Stz, Endx, Endy, Endz;
        public int Width;
        public bool IfSt, IfEnd;
        public int StEdge, EndEdge;
        public ElementId FamilyInsId_P;
        public string UniqueIdStrIns = "", UniqueIdStrGeo = "";

        public CMyLine GetLine() => new CMyLine(new CMyPoint(Stx, Sty, Stz), new CMyPoint(Endx, Endy, Endz));
    }

    /// <summary>A plain wall stretch between two edge members, with its distribution bars.</summary>
    public class CSimCommonMember_Rev
    {
        public int FloorNum;
        public int MemberNum;
        public int OldWallNum;
        public double Stx, Sty, Stz, Endx, Endy, Endz;
        public int Width;
        public int StEdgeMemberNum, EndEdgeMemberNum;
        public int Fyv, Fyw;
        public double Ash;
        public int CommonWallNfw = int.MaxValue;
        public string WallName = "";
        public string Level = "";
        public ElementId FamilyInsId_P;
        public FamilyInstance familyIns;
        /// <summary>Horizontal and vertical distribution bars (diameter, spacing mm) and the tie text.</summary>
        public int HorDia, HorDist, VerDia, VerDist;
        public string LacRein = "";

        public CMyLine GetLine() => new CMyLine(new CMyPoint(Stx, Sty, Stz), new CMyPoint(Endx, Endy, Endz));

        public CMyPoint GetPt(bool st) => st ? new CMyPoint(Stx, Sty, Stz) : new CMyPoint(Endx, Endy, Endz);

        /// <summary>
        /// Chooses the distribution bars: two layers (three above 400, four above 700 thick) of
        /// the smallest candidate diameter and largest candidate spacing whose area per metre
        /// covers the larger of the required horizontal area (Ash, mm² per spacing step of the
        /// results) and the minimum ratio 0.25 % (0.20 % for no seismic grade) of the section.
        /// </summary>
        public void GetCommonWallRein(WALL001001 set, WallPlotFloorInfo plot, double swh)
        {
            int layers = Width > 700 ? 4 : Width > 400 ? 3 : 2;
            int grade = CommonWallNfw == int.MaxValue ? 0 : CommonWallNfw;
            double minRatio = grade == 0 || grade >= 5 ? 0.002 : 0.0025;
            // required area per metre of wall, all layers together
            double needPerM = Math.Max(minRatio * Width * 1000, Ash > 0 && swh > 0 ? Ash * 1000 / swh : 0);
            ReinChoice.ChooseMesh(set.list_Num3, set.list_Num4, needPerM, layers, 8, 200, out int hd, out int hs);
            HorDia = hd;
            HorDist = hs;
            ReinChoice.ChooseMesh(set.list_Num3, set.list_Num4, minRatio * Width * 1000, layers, 8, 200, out int vd, out int vs);
            VerDia = vd;
            VerDist = vs;
            LacRein = "φ6@" + Math.Max(HorDist, VerDist) * 2 + "@" + Math.Max(HorDist, VerDist) * 2;
            if (plot != null && plot.LevelList != null && plot.LevelList.Count > 1)
                Level = plot.LevelList.First().ToString("0.000") + "~" + plot.LevelList.Last().ToString("0.000");
        }
    }

    /// <summary>A row of the common-wall table: storeys, section, bars, and the instances tagged with it.</summary>
    public class CSimComWallReinInfo
    {
        public int Num;
        public string Level = "";
        public string Width = "";
        public string HorRein = "";
        public string VerRein = "";
        public string LacRein = "";
        public List<FamilyInstance> familyInsList = new List<FamilyInstance>();
    }

    /// <summary>A check finding to mark with a revision cloud: text, centre (feet), cloud half size, view.</summary>
    public class CSimCheckRes
    {
        public string CheckName = "";
        public XYZ CentPt;
        public int TheCloudDist;
        public View TheFloorView;
    }
}
