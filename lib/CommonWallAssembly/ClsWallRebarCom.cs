namespace CommonWallAssembly.CommonTool.WallRebar
{
    /// <summary>Parameter names of the T wall layout families. No file shows their values: each is its own name.</summary>
    public static class ClsWallRebarCom
    {
        /// <summary>
        /// Each value is looked up as the family's parameter name, spelling included, so a value
        /// changed here alone no longer finds its parameter. The constant's name and its text must
        /// stay the same.
        /// </summary>
        public const string sColumnProtectLayerLength = "sColumnProtectLayerLength";
        public const string sColumnRebarDia = "sColumnRebarDia";
        public const string sDownB2 = "sDownB2";
        public const string sEffLeftLength = "sEffLeftLength";
        public const string sEffRightLength = "sEffRightLength";
        public const string sLeftB2 = "sLeftB2";
        public const string sLeftLength = "sLeftLength";
        public const string sRightB2 = "sRightB2";
        public const string sRightLengh = "sRightLengh";
        public const string sVoydHeight = "sVoydHeight";
        public const string sVoydLength = "sVoydLength";
        public const string sWallOriLen = "sWallOriLen";
        public const string sWallRebarDia = "sWallRebarDia";
        public const string sWallRebarSpaceing = "sWallRebarSpaceing";
        public const string sWallThick = "sWallThick";
        public const string sWallVRebarDia = "sWallVRebarDia";
    }
}
