namespace CommonBase
{
    /// <summary>Family files the add-in ships, relative to its install folder (PubMathMethod.GetBIMIPath).</summary>
    public static class PubMathConstant
    {
        /// <summary>The 标小说明图 (small label legend) family's file, named as the family.</summary>
        public const string Family_TiaoBXSMT = "标小说明图.rfa";
    }
}
