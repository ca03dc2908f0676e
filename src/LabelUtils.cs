namespace WallDesign
{
    /// <summary>Parameter names of the detail labels and boxes.</summary>
    public static class LabelUtils
    {
        /// <summary>The detail box's number parameter, which BoxDetail.SetBoxDetailPrmtrs writes.</summary>
        public const string WallReinforcementGroup = "门窗编号";
    }
}
