namespace CommonMethod
{
    /// <summary>
    /// Names the stirrup tools share: family and type names, their parameters, transaction
    /// names, label sides and messages. Where the add-in itself reads a value back its literal is
    /// used (the grade marks and separators WallGuJin parses); every other value is its own name,
    /// as no file shows it.
    /// </summary>
    public static class ConstUtils
    {
        // grade marks put before the diameter in a bar text; WallGuJin.GradeJudge reads them back
        public const string GBLT_HRB400 = "#";
        public const string GBLT_HPB300 = "&";
        public const string GBLT_HRB335 = "$";
        public const string GBLT_HRB500 = "'";
        /// <summary>Between diameter and spacing ("#8@200").</summary>
        public const string AT = "@";
        /// <summary>Between the dense and the normal spacing ("#8@100/200").</summary>
        public const string SLASH = "/";

        // detail families: stirrup (rectangle), tie bar, opening stirrup, bar label, and the
        // plan's members and tags the substitution reads
        /// <summary>The rectangular stirrup type: corner at the insertion point, TTBHX by TTBHY. Its
        /// name (like GBJ2's) holds "边缘构件": the setting-out command (CmdGuJinFangYang) lets only
        /// such types through its rectangle pick, and then keeps the GBJ1/GBJ2 ones among them.</summary>
        public const string GBJ1 = "边缘构件-GBJ1";
        /// <summary>The tie-bar type: from the insertion point AcX along its X axis.</summary>
        public const string GBJ2 = "边缘构件-GBJ2";
        /// <summary>Marks the names of the drawn polygon stirrup types.</summary>
        public const string SYMBOL_26 = "SYMBOL_26";
        public const string BYKZ = "BYKZ";
        public const string BYKZ_TAG = "BYKZ_TAG";
        public const string Family_NaiJiao_WallOp = "Family_NaiJiao_WallOp";
        public const string FAMILY_TextLabel = "FAMILY_TextLabel";
        public const string AC = "AC";
        public const string GBJ_FORMAT_STRING = "GBJ_FORMAT_STRING";
        public const string DARK_COL_COMPOSE_WALL = "DARK_COL_COMPOSE_WALL";
        public const string Opentwall_CONSTRAINT = "Opentwall_CONSTRAINT";
        public const string GJBCollection = "GJBCollection";

        // parameters of those families
        public const string XDim = "XDim";
        public const string TTBHX = "TTBHX";
        public const string TTBHY = "TTBHY";
        public const string AcX = "AcX";
        public const string BYKZH = "BYKZH";
        public const string BYKZB = "BYKZB";
        public const string BYKZHH = "BYKZHH";
        public const string IsDoubleOpen = "IsDoubleOpen";
        public const string ReinGrade = "ReinGrade";
        public const string Diam = "Diam";
        public const string Space = "Space";
        public const string TextXDim = "TextXDim";
        public const string TextYDim = "TextYDim";
        public const string AnchorFromStart = "AnchorFromStart";
        public const string FlipDirection = "FlipDirection";
        public const string AnchorFlipped = "AnchorFlipped";
        public const string SourceID = "SourceID";
        public const string TT_Label_SourceID = "TT_Label_SourceID";
        public const string TT_Label_ReinText = "TT_Label_ReinText";
        public const string STIRRUP_GJ_STRING = "STIRRUP_GJ_STRING";

        /// <summary>The constraint prefix of constrained edge members (YBZ, GBZ ...).</summary>
        public const string BZ = "BZ";
        public const string PLAN_NAME_WALL = "PLAN_NAME_WALL";

        // the sides a bar label may take
        public const string POS_Back = "POS_Back";
        public const string POS_front = "POS_front";
        public const string POS_Left = "POS_Left";
        public const string POS_Right = "POS_Right";

        // transactions
        public const string Create_Family_Instance = "Create_Family_Instance";
        public const string GJ_SETTING_GROUP = "GJ_SETTING_GROUP";
        public const string DRAW_REBAR_INIT = "DRAW_REBAR_INIT";
        public const string DRAW_TIE_BAR = "DRAW_TIE_BAR";
        public const string mark_Text = "mark_Text";
        public const string BIND_DATA = "BIND_DATA";

        // messages and the flag of their clouds
        public const string ADJUST_FAIL = "ADJUST_FAIL";
        public const string ADJUST_WALL_FAIL = "ADJUST_WALL_FAIL";
        public const string ADJUST_RATIO_FAIL = "ADJUST_RATIO_FAIL";
        public const string adjustRebarFailed = "adjustRebarFailed";
        public const string ADJUST_DETAIL_RENGIN = "ADJUST_DETAIL_RENGIN";
    }
}
