namespace CommonBase
{
    /// <summary>The number formats of the drawings: levels in metres, steel ratios and axial ratios.</summary>
    public static class FormatSet
    {
        /// <summary>A level in metres: up to three decimals, 3 m shown as 3.</summary>
        public const string LenUnit_Iput = "0.###";

        /// <summary>A ratio in per cent, or an axial ratio: two decimals, 0.25.</summary>
        public const string Steel_Ratio = "0.00";
    }
}
