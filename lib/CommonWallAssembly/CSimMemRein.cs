using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using CommonBase;

namespace CommonWallAssembly
{
    /// <summary>The column part of a wall member's storey record: its centre, centre lines (mm) and results (areas mm²).</summary>
    public class CSimColumnEle
    {
        public bool IfUse;
        public CMyPoint Pt = new CMyPoint();
        public CMyLine XCenL, YCenL;
        public int Nfw, Rcw, Fy, Fyv;
        public double Uc;
        /// <summary>Corner bar area, and side areas along B and H, mm².</summary>
        public int CorAs, BAs, HAs;
    }

    /// <summary>A wall part of a wall member's storey record: its line (mm), thickness (feet, as Revit gives it) and results.</summary>
    public class CSimWallEle
    {
        public bool IfUse;
        public PlateLine WallLine;
        public double Width;
        public int Nfw, Rcw, Fy, Fyv, Fyw;
        public double Uc;
        /// <summary>Edge-member bar area (mm²) and horizontal bar area per SWH spacing (mm²).</summary>
        public int As;
        public double Ash;

        public CMyLine GetLine() => WallLine == null ? null
            : new CMyLine(new CMyPoint(WallLine.StP.x, WallLine.StP.y, WallLine.StP.z), new CMyPoint(WallLine.EndP.x, WallLine.EndP.y, WallLine.EndP.z));

        internal double LengthMm => WallLine == null ? 0 : Math.Sqrt(Math.Pow(WallLine.EndP.x - WallLine.StP.x, 2) + Math.Pow(WallLine.EndP.y - WallLine.StP.y, 2));
        internal double WidthMm => Width * 304.8;
    }

    /// <summary>
    /// The reinforcement of a wall member over one storey: the geometry parts with their results
    /// (ColumnEle1, WallEle1..3) and the bars chosen from them: vertical bars (VerDia*, VerRow*),
    /// stirrups (StirDia*, StirDist*), bar offsets (Dist_*, mm), texts and the drawn instance.
    /// </summary>
    public class CSimMemRein
    {
        public CSimColumnEle ColumnEle1 = new CSimColumnEle();
        public CSimWallEle WallEle1 = new CSimWallEle(), WallEle2 = new CSimWallEle(), WallEle3 = new CSimWallEle();
        public double BotLevel, TopLevel;
        public int ShowOrNo = 1;
        public XYZ BasePt;
        public ElementId FamilyInsId_DB;
        public string UniqueIdStrIns = "", UniqueIdStrGeo = "";
        /// <summary>Steel weight of the storey, kg (see GetMemStCont).</summary>
        public double MemStCont;

        public int VerDia, VerDia_U, VerDia_D, VerDia_L, VerDia_R, VerDia_C, VerDia_UC, VerDia_DC, VerDia_RC, VerDia_MC, VerDia_MU, VerDia_MD, VerDia_RD, VerDia_ZU;
        public int VerRow_U, VerRow_D, VerRow_L, VerRow_R, VerRow_MU, VerRow_MD, VerRow_RD,
            VerRow_CU, VerRow_CD, VerRow_CL, VerRow_CR, VerRow_UCD, VerRow_UCR, VerRow_DCU, VerRow_DCL,
            VerRow_RCD, VerRow_RCL, VerRow_MCU, VerRow_MCD, VerRow_MCL, VerRow_MCR;
        /// <summary>Number of vertical bars in all.</summary>
        public int VerNum;
        public string VerReinStr = "";
        public int StirDia, StirDist;
        public int StirDia_B, StirDia_B1, StirDia_B2, StirDia_H, StirDia_H1, StirDia_H2;
        public int StirDist_B, StirDist_B1, StirDist_B2, StirDist_H, StirDist_H1, StirDist_H2;
        public string StirGradeStr = "";
        public double Dist_BS, Dist_BL, Dist_B1S, Dist_B1L, Dist_B2S, Dist_B2L,
            Dist_HS, Dist_HL, Dist_H1S, Dist_H1L, Dist_H2S, Dist_H2L, Dist_B_ZU, Dist_H_ZU;
        public string WarnInfo = "";

        internal const double Cover = 20;

        internal IEnumerable<CSimWallEle> UsedWalls => new[] { WallEle1, WallEle2, WallEle3 }.Where(w => w != null && w.IfUse);

        /// <summary>Seismic grade of the storey: the strongest (lowest, 1..4) of the parts used; 0 for none.</summary>
        internal int Grade
        {
            get
            {
                var grades = UsedWalls.Select(w => w.Nfw).Concat(ColumnEle1 != null && ColumnEle1.IfUse ? new[] { ColumnEle1.Nfw } : new int[0]).Where(g => g > 0).ToList();
                return grades.Count == 0 ? 0 : grades.Min();
            }
        }

        /// <summary>The concrete area of the member, mm²: the column section, or the wall parts (thickness × length).</summary>
        internal double ConcreteArea(CSimWallMemberType_Rev type)
        {
            double walls = UsedWalls.Sum(w => w.WidthMm * w.LengthMm);
            if (walls > 0) return walls;
            return type != null ? (double)type.B * type.H : 0;
        }

        /// <summary>
        /// Chooses the vertical bars: the required area is the larger of the computed areas (the
        /// column's 2(BAs + HAs), each wall part's As) and the minimum ratio of the concrete area
        /// (1.2 % grade 1, 1.0 % grades 2-3, 0.8 % otherwise); the bar count is at least 4 plus one
        /// per 200 mm along each wall part; the diameter is the smallest candidate of list_Num0
        /// (else 12..25) whose count covers the area, the count raised when even the largest falls short.
        /// </summary>
        public void GetMemRein(CSimWallMemberType_Rev type, WALL001001 set)
        {
            int grade = Grade;
            double ratio = grade == 1 ? 0.012 : grade == 2 || grade == 3 ? 0.010 : 0.008;
            double need = ratio * ConcreteArea(type);
            if (ColumnEle1 != null && ColumnEle1.IfUse) need = Math.Max(need, 2.0 * (ColumnEle1.BAs + ColumnEle1.HAs));
            foreach (var w in UsedWalls) need = Math.Max(need, w.As);

            int minCount = 4 + UsedWalls.Sum(w => 2 * (int)Math.Ceiling(Math.Max(0, w.LengthMm - w.WidthMm) / 200.0));
            List<int> dias = ReinChoice.Candidates(set?.list_Num0, 12, 14, 16, 18, 20, 22, 25);
            int dia = dias.FirstOrDefault(d => minCount * ReinChoice.BarArea(d) >= need);
            int count = minCount;
            if (dia == 0)
            {
                dia = dias.Last();
                count = Math.Max(minCount, (int)Math.Ceiling(need / ReinChoice.BarArea(dia)));
                if (count % 2 == 1) count++;
            }
            VerDia = dia;
            VerNum = count;
            VerDia_U = VerDia_D = VerDia_L = VerDia_R = VerDia_C = VerDia_UC = VerDia_DC = VerDia_RC = VerDia_MC = VerDia_MU = VerDia_MD = VerDia_RD = VerDia_ZU = dia;

            // rows along each leg of the shape at the spacing the count gives
            int step = 200;
            int Rows(int len) => len <= 0 ? 0 : Math.Max(2, (int)Math.Ceiling((len - 2 * Cover) / (double)step) + 1);
            VerRow_U = Rows(type?.H1 ?? 0);
            VerRow_D = Rows(type?.H2 ?? 0);
            VerRow_L = Rows(type?.B1 ?? 0);
            VerRow_R = Rows(type?.B2 ?? 0);
            VerRow_MU = Rows(type?.H3 ?? 0);
            VerRow_MD = Rows(type?.H4 ?? 0);
            VerRow_RD = Rows(type?.B3 ?? 0);
            VerRow_CU = VerRow_CD = Rows(type?.B ?? 0);
            VerRow_CL = VerRow_CR = Rows(type?.H ?? 0);
            VerRow_UCD = VerRow_UCR = VerRow_U;
            VerRow_DCU = VerRow_DCL = VerRow_D;
            VerRow_RCD = VerRow_RCL = VerRow_R;
            VerRow_MCU = VerRow_MCD = VerRow_MU;
            VerRow_MCL = VerRow_MCR = Rows(type?.B4 ?? 0);

            int fy = UsedWalls.Select(w => w.Fy).Concat(new[] { ColumnEle1?.Fy ?? 0 }).Max();
            VerReinStr = count + ReinChoice.GradeMark(fy) + dia;
            double provided = count * ReinChoice.BarArea(dia);
            WarnInfo = provided + 1e-6 < need ? "As " + provided.ToString("0") + " < " + need.ToString("0") : "";

            double stir = StirDia > 0 ? StirDia : 8;
            double c = Cover + stir + dia / 2.0;
            if (type != null)
            {
                Dist_BS = c; Dist_BL = Math.Max(c, type.B - c);
                Dist_B1S = c; Dist_B1L = Math.Max(c, type.B1 - c);
                Dist_B2S = c; Dist_B2L = Math.Max(c, type.B2 - c);
                Dist_HS = c; Dist_HL = Math.Max(c, type.H - c);
                Dist_H1S = c; Dist_H1L = Math.Max(c, type.H1 - c);
                Dist_H2S = c; Dist_H2L = Math.Max(c, type.H2 - c);
                Dist_B_ZU = Math.Max(0, type.B - 2 * c);
                Dist_H_ZU = Math.Max(0, type.H - 2 * c);
            }
        }

        /// <summary>
        /// Chooses the stirrups: spacing 100 (grade 1), 150 (grades 2-3) or 200, capped by the
        /// candidates of list_Num2; diameter the smallest candidate of list_Num1 (else 8..12, at
        /// least 8 for grades 1-3) whose two legs cover the horizontal area Ash over that spacing
        /// (Ash is given per SWH of spacing).
        /// </summary>
        public void GetMemStirrup(CSimWallMemberType_Rev type, WALL001001 set, CSimTotalInfo_Rev info)
        {
            int grade = Grade;
            int maxDist = grade == 1 ? 100 : grade == 2 || grade == 3 ? 150 : 200;
            List<int> dists = ReinChoice.Candidates(set?.list_Num2, 100, 150, 200);
            int dist = dists.Where(s => s <= maxDist).DefaultIfEmpty(dists.Min()).Max();
            double swh = info != null && info.SWH > 0 ? info.SWH : 200;
            double ash = UsedWalls.Select(w => w.Ash).DefaultIfEmpty(0).Max();
            double need = ash * dist / swh;
            List<int> dias = ReinChoice.Candidates(set?.list_Num1, 6, 8, 10, 12);
            int minDia = grade >= 1 && grade <= 3 ? 8 : 6;
            int dia = dias.Where(d => d >= minDia).FirstOrDefault(d => 2 * ReinChoice.BarArea(d) >= need);
            if (dia == 0) dia = dias.Last();
            StirDia = StirDia_B = StirDia_B1 = StirDia_B2 = StirDia_H = StirDia_H1 = StirDia_H2 = dia;
            StirDist = StirDist_B = StirDist_B1 = StirDist_B2 = StirDist_H = StirDist_H1 = StirDist_H2 = dist;
            int fyv = UsedWalls.Select(w => w.Fyv).Concat(new[] { ColumnEle1?.Fyv ?? 0 }).Max();
            StirGradeStr = fyv > 300 ? fyv.ToString() : "";
        }

        /// <summary>
        /// The steel weight of the storey, kg (7.85e-6 kg/mm³): the vertical bars over the height
        /// plus the stirrups (perimeter of the legs) at their spacing. The height is
        /// <paramref name="height"/> mm, or the storey's own (levels in metres) when 0. Stored in MemStCont.
        /// </summary>
        public double GetMemStCont(CSimWallMemberType_Rev type, double height = 0)
        {
            double h = height > 0 ? height : Math.Abs(TopLevel - BotLevel) * 1000;
            double vertical = VerNum * ReinChoice.BarArea(VerDia) * h;
            double perimeter = UsedWalls.Sum(w => 2 * (w.LengthMm + w.WidthMm));
            if (perimeter <= 0 && type != null) perimeter = 2.0 * (type.B + type.H);
            double stirrups = StirDist > 0 ? Math.Ceiling(h / StirDist) * perimeter * ReinChoice.BarArea(StirDia) : 0;
            MemStCont = (vertical + stirrups) * 7.85e-6;
            return MemStCont;
        }

        /// <summary>Whether the two storeys carry the same bars.</summary>
        public bool IsSame(CSimMemRein other)
        {
            return other != null && VerDia == other.VerDia && VerNum == other.VerNum && VerReinStr == other.VerReinStr
                && StirDia == other.StirDia && StirDist == other.StirDist
                && VerRow_U == other.VerRow_U && VerRow_D == other.VerRow_D && VerRow_L == other.VerRow_L && VerRow_R == other.VerRow_R;
        }

        /// <summary>A copy carrying the same parts and results (the chosen bars are recomputed by the caller).</summary>
        public CSimMemRein CloneInputs()
        {
            var r = (CSimMemRein)MemberwiseClone();
            r.ColumnEle1 = ColumnEle1 == null ? null : (CSimColumnEle)ColumnEle1.MemberwiseCloneEle();
            r.WallEle1 = WallEle1?.CloneEle();
            r.WallEle2 = WallEle2?.CloneEle();
            r.WallEle3 = WallEle3?.CloneEle();
            return r;
        }

        /// <summary>Takes the envelope of both storeys' results into this one: larger areas and axial ratios, stronger grades.</summary>
        public void Envelope(CSimMemRein other)
        {
            if (other == null) return;
            if (ColumnEle1 != null && other.ColumnEle1 != null)
            {
                ColumnEle1.CorAs = Math.Max(ColumnEle1.CorAs, other.ColumnEle1.CorAs);
                ColumnEle1.BAs = Math.Max(ColumnEle1.BAs, other.ColumnEle1.BAs);
                ColumnEle1.HAs = Math.Max(ColumnEle1.HAs, other.ColumnEle1.HAs);
                ColumnEle1.Uc = Math.Max(ColumnEle1.Uc, other.ColumnEle1.Uc);
                ColumnEle1.Nfw = StrongerGrade(ColumnEle1.Nfw, other.ColumnEle1.Nfw);
            }
            CSimWallEle[] mine = { WallEle1, WallEle2, WallEle3 }, theirs = { other.WallEle1, other.WallEle2, other.WallEle3 };
            for (int i = 0; i < 3; i++)
            {
                if (mine[i] == null || theirs[i] == null) continue;
                mine[i].As = Math.Max(mine[i].As, theirs[i].As);
                mine[i].Ash = Math.Max(mine[i].Ash, theirs[i].Ash);
                mine[i].Uc = Math.Max(mine[i].Uc, theirs[i].Uc);
                mine[i].Nfw = StrongerGrade(mine[i].Nfw, theirs[i].Nfw);
                mine[i].Fy = Math.Max(mine[i].Fy, theirs[i].Fy);
                mine[i].Fyv = Math.Max(mine[i].Fyv, theirs[i].Fyv);
            }
        }

        private static int StrongerGrade(int a, int b) => a <= 0 ? b : b <= 0 ? a : Math.Min(a, b);
    }

    internal static class EleCloneExtensions
    {
        internal static CSimColumnEle MemberwiseCloneEle(this CSimColumnEle e) => new CSimColumnEle
        {
            IfUse = e.IfUse, Pt = e.Pt, XCenL = e.XCenL, YCenL = e.YCenL, Nfw = e.Nfw, Rcw = e.Rcw, Fy = e.Fy, Fyv = e.Fyv,
            Uc = e.Uc, CorAs = e.CorAs, BAs = e.BAs, HAs = e.HAs,
        };

        internal static CSimWallEle CloneEle(this CSimWallEle e) => new CSimWallEle
        {
            IfUse = e.IfUse, WallLine = e.WallLine, Width = e.Width, Nfw = e.Nfw, Rcw = e.Rcw, Fy = e.Fy, Fyv = e.Fyv, Fyw = e.Fyw,
            Uc = e.Uc, As = e.As, Ash = e.Ash,
        };
    }

    /// <summary>Bar choice helpers shared by the reinforcement records.</summary>
    internal static class ReinChoice
    {
        /// <summary>Area of one bar, mm².</summary>
        internal static double BarArea(int dia) => Math.PI * dia * dia / 4.0;

        /// <summary>The candidates sorted, or the defaults when the settings list is empty.</summary>
        internal static List<int> Candidates(List<int> list, params int[] defaults)
        {
            var l = (list != null && list.Count > 0 ? list : defaults.ToList()).Where(v => v > 0).Distinct().OrderBy(v => v).ToList();
            return l.Count > 0 ? l : defaults.ToList();
        }

        /// <summary>The bar grade mark for a design strength (N/mm²): Φ for 270/300, C for 360 (HRB400), D for higher.</summary>
        internal static string GradeMark(int fy) => fy >= 400 ? "D" : fy >= 360 ? "C" : fy > 0 && fy < 300 ? "Φ" : "C";

        /// <summary>
        /// A distribution mesh: the smallest diameter (≥ <paramref name="minDia"/>) and the
        /// largest spacing (≤ <paramref name="maxDist"/>) whose <paramref name="layers"/> layers
        /// give at least <paramref name="needPerM"/> mm² per metre.
        /// </summary>
        internal static void ChooseMesh(List<int> diaList, List<int> distList, double needPerM, int layers, int minDia, int maxDist, out int dia, out int dist)
        {
            List<int> dias = Candidates(diaList, 8, 10, 12, 14, 16);
            List<int> dists = Candidates(distList, 100, 150, 200);
            foreach (int d in dias.Where(v => v >= minDia))
            {
                foreach (int s in dists.Where(v => v <= maxDist).OrderByDescending(v => v))
                {
                    if (layers * BarArea(d) * 1000.0 / s >= needPerM)
                    {
                        dia = d;
                        dist = s;
                        return;
                    }
                }
            }
            dia = dias.Last();
            dist = dists.Min();
        }
    }
}
