namespace CommonBase.PubConstVal.B_BimFamily.WallRebarFamily
{
    /// <summary>Parameter names of the wall-rebar layout families. No file shows their values: each is its own name.</summary>
    public static class B_Param
    {
        public const string FB_PublicBoundaryCrossBarDia = "FB_PublicBoundaryCrossBarDia";
        public const string FB_PublicBoundaryVerticalDiaCount = "FB_PublicBoundaryVerticalDiaCount";
        public const string FB_PublicHoopDiaCountName = "FB_PublicHoopDiaCountName";
        public const string FB_PublicHoopLZHidM = "FB_PublicHoopLZHidM";
        public const string PublicBoundaryDiaCountName1 = "PublicBoundaryDiaCountName1";
        public const string PublicBoundaryDiaCountName2 = "PublicBoundaryDiaCountName2";
        public const string PublicBoundaryDiaCountName3 = "PublicBoundaryDiaCountName3";
        public const string PublicBoundaryHorizontalDblOrSingle = "PublicBoundaryHorizontalDblOrSingle";
        public const string PublicBoundaryHorizontalSingleSpace = "PublicBoundaryHorizontalSingleSpace";
        public const string PublicBoundaryVerticalDiaCount = "PublicBoundaryVerticalDiaCount";
        public const string PublicBoundaryVerticalFJX = "PublicBoundaryVerticalFJX";
        public const string PublicBoundaryVerticalFJX0 = "PublicBoundaryVerticalFJX0";
        public const string PublicBoundaryVerticalFJXDis = "PublicBoundaryVerticalFJXDis";
        public const string PublicBoundaryVerticalSpacing = "PublicBoundaryVerticalSpacing";
        public const string PublicFirViewStirrupLineEdgeDis = "PublicFirViewStirrupLineEdgeDis";
        public const string PublicHekeDiaCountName = "PublicHekeDiaCountName";
        public const string PublicHoopBdWidth = "PublicHoopBdWidth";
        public const string PublicHoopBotDiaCountName1 = "PublicHoopBotDiaCountName1";
        public const string PublicHoopBotDiaCountName2 = "PublicHoopBotDiaCountName2";
        public const string PublicHoopCrossBarBorderType = "PublicHoopCrossBarBorderType";
        public const string PublicHoopDia6ReinforcingBars = "PublicHoopDia6ReinforcingBars";
        public const string PublicHoopDiaCountName = "PublicHoopDiaCountName";
        public const string PublicHoopDiaCountName1 = "PublicHoopDiaCountName1";
        public const string PublicHoopDiaCountName2 = "PublicHoopDiaCountName2";
        public const string PublicHoopDiaElemCount = "PublicHoopDiaElemCount";
        public const string PublicHoopFHidM = "PublicHoopFHidM";
        public const string PublicHoopHoopSpacing = "PublicHoopHoopSpacing";
        public const string PublicHoopLZHidM = "PublicHoopLZHidM";
        public const string PublicHoopLeftWidth = "PublicHoopLeftWidth";
        public const string PublicHoopLength = "PublicHoopLength";
        public const string PublicHoopRightWidth = "PublicHoopRightWidth";
        public const string PublicHoopStressRebarCnt = "PublicHoopStressRebarCnt";
        public const string PublicHoopStressRebarDia = "PublicHoopStressRebarDia";
        public const string PublicHoopTdWidth = "PublicHoopTdWidth";
        public const string PublicHoopTieCountName1 = "PublicHoopTieCountName1";
        public const string PublicHoopTieCountName2 = "PublicHoopTieCountName2";
        public const string PublicHoopTieDiaName = "PublicHoopTieDiaName";
        public const string PublicHoopTypeT = "PublicHoopTypeT";
        public const string PublicHoopViewMiddleLen = "PublicHoopViewMiddleLen";
        public const string PublicHoopViewSideLen = "PublicHoopViewSideLen";
    }
}

namespace CommonBase.PubConstVal.B_BimFamily.WallRebarFamily.RebarNames
{
    /// <summary>Family-name marks of the rebar layout families.</summary>
    public static class YuJinDian
    {
        /// <summary>Marks a split (分隔) family.</summary>
        public const string fenGe = "fenGe";
    }
}
