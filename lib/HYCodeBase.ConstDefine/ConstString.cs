namespace HYCodeBase.ConstDefine
{
    /// <summary>
    /// The company's standard column families and their size parameters, by which the user's own
    /// families are found (UserFamilyAssembly.UserFamilyManager). No file shows the names: each is
    /// its own.
    /// </summary>
    public static class ConstString
    {
        // families: rectangular, L, drilled, round, special-shaped, T and "ma huang" columns
        public const string COLUimn_Family_Name = "COLUimn_Family_Name";
        public const string COLL3_Family_Name = "COLL3_Family_Name";
        public const string COLZJ_Family_Name = "COLZJ_Family_Name";
        public const string COLYB_Family_Name = "COLYB_Family_Name";
        public const string COLLiXing_Family_Name = "COLLiXing_Family_Name";
        public const string COLTZhuang_Family_Name = "COLTZhuang_Family_Name";
        public const string COLMAHUANG_Family_Name = "COLMAHUANG_Family_Name";

        // their size parameters
        public const string LK_L = "LK_L";
        public const string LK_B = "LK_B";
        public const string LK_L0 = "LK_L0";
        public const string LKZuanJin_d = "LKZuanJin_d";
        public const string LKZuanJin_Db = "LKZuanJin_Db";
        public const string LKYuanbanH = "LKYuanbanH";
        public const string LKLixingCZH = "LKLixingCZH";
    }
}
