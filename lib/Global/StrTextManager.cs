/// <summary>
/// The texts of the edge-member tools, each standing as its own name. Its callers import no
/// namespace of the maker's for it, so it sits in the global namespace.
/// </summary>
public static class StrTextManager
{
    public static class OtherStr
    {
        /// <summary>The filled-region type of the dimension marks.</summary>
        public const string str_DimensionMark = "str_DimensionMark";
    }
}
