using System.Linq;
using CommonBase;

namespace CommonPlaneAssembly
{
    /// <summary>
    /// The seed rules ("平法规则"): texts the plan drawings carry, each as a front part, a main
    /// part and a back part. Entry 7 is the rule the wall-member views are labelled with
    /// ("平法配置规则"). All parts are empty until set.
    /// </summary>
    public class PLANE002001 : ModelSettings
    {
        /// <summary>The number of rules.</summary>
        private const int RuleCount = 8;

        /// <summary>The rules; an array, so a file read replaces the defaults rather than adding to them.</summary>
        public CSimSeedRegulationInfo[] SeedRegulationList { get; set; } =
            Enumerable.Range(0, RuleCount).Select(_ => new CSimSeedRegulationInfo()).ToArray();
    }

    /// <summary>One seed rule: its front, main and back text, joined in that order.</summary>
    public class CSimSeedRegulationInfo : NotifyData
    {
        private string front = "", main = "", back = "";

        public string SeedRegulation_F { get => front; set => Set(ref front, value); }
        public string SeedRegulation { get => main; set => Set(ref main, value); }
        public string SeedRegulation_B { get => back; set => Set(ref back, value); }
    }
}
