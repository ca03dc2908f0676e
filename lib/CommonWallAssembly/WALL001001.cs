using System.Collections.Generic;
using CommonBase;

namespace CommonWallAssembly
{
    /// <summary>
    /// The wall-member plan rules (T1001): the bar diameters (list_Num0/1/3/5) and spacings
    /// (list_Num2/4/6) to choose from, each also as its comma-joined text (str_Num0..6), and the
    /// option pairs boo_Num3/4, 5/6 and 10/11; the rules of the member analysis: the shortest
    /// wall left between two edge members (int_Num0, int_Num1, mm), the least difference of two
    /// edge lengths that keeps the longer (int_Num2), the modules edge lengths are rounded up to
    /// (int_Num3, int_Num4) and steel areas too (int_Num13), the edge choices boo_Num0/1/8/13, the
    /// ratio a merged member's steel may reach over its parts' (dou_Num3), and the plan scale
    /// (int_Num9). The detail drawing: merge identical details (int_Num11 != 0), the stirrup
    /// substitutions by the plan's labels on pre-lifted (boo_Num7) and dark-column (boo_Num15)
    /// members, how ties are grouped on constrained (int_LGYBType) and on other members
    /// (int_LGGBType: 0 two ties to one closed bar), the extra bar point at 300 mm on constrained
    /// (m_bYZ300) and on other members (m_bGZ300). The edge-member division: every storey of a
    /// strengthened floor counts as strengthened (boo_Num12), the least width of a link beam
    /// (int_BeamWidth, mm) and how the walls are dimensioned (int_DimType: 0 the walls directly,
    /// else over their filled regions).
    /// </summary>
    public class WALL001001 : ModelSettings
    {
        private bool b3, b4, b5, b6, b10, b11;
        private string s0, s1, s2, s3, s4, s5, s6;

        public bool boo_Num3 { get => b3; set => Set(ref b3, value); }
        public bool boo_Num4 { get => b4; set => Set(ref b4, value); }
        public bool boo_Num5 { get => b5; set => Set(ref b5, value); }
        public bool boo_Num6 { get => b6; set => Set(ref b6, value); }
        public bool boo_Num10 { get => b10; set => Set(ref b10, value); }
        public bool boo_Num11 { get => b11; set => Set(ref b11, value); }

        public int int_Num0 { get; set; } = 300;
        public int int_Num1 { get; set; } = 300;
        public int int_Num2 { get; set; } = 100;
        public int int_Num3 { get; set; } = 50;
        public int int_Num4 { get; set; } = 50;
        public int int_Num9 { get; set; } = 100;
        public int int_Num13 { get; set; } = 10;
        public bool boo_Num0 { get; set; }
        public bool boo_Num1 { get; set; }
        public bool boo_Num8 { get; set; }
        public bool boo_Num13 { get; set; }
        public double dou_Num3 { get; set; } = 1.1;

        public int int_Num11 { get; set; } = 1;
        public bool boo_Num7 { get; set; }
        public bool boo_Num15 { get; set; }
        public int int_LGYBType { get; set; }
        public int int_LGGBType { get; set; }
        public bool m_bYZ300 { get; set; }
        public bool m_bGZ300 { get; set; }
        public bool boo_Num12 { get; set; }
        public int int_BeamWidth { get; set; }
        public int int_DimType { get; set; }

        public List<int> list_Num0 { get; set; } = new List<int>();
        public List<int> list_Num1 { get; set; } = new List<int>();
        public List<int> list_Num2 { get; set; } = new List<int>();
        public List<int> list_Num3 { get; set; } = new List<int>();
        public List<int> list_Num4 { get; set; } = new List<int>();
        public List<int> list_Num5 { get; set; } = new List<int>();
        public List<int> list_Num6 { get; set; } = new List<int>();

        public string str_Num0 { get => s0; set => Set(ref s0, value); }
        public string str_Num1 { get => s1; set => Set(ref s1, value); }
        public string str_Num2 { get => s2; set => Set(ref s2, value); }
        public string str_Num3 { get => s3; set => Set(ref s3, value); }
        public string str_Num4 { get => s4; set => Set(ref s4, value); }
        public string str_Num5 { get => s5; set => Set(ref s5, value); }
        public string str_Num6 { get => s6; set => Set(ref s6, value); }
    }
}
