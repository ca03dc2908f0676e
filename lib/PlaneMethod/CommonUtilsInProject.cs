namespace PlaneMethod
{
    public static class CommonUtilsInProject
    {
        public static class BaseClassConstants
        {
            /// <summary>The flag that marks the walls' check clouds (PubMathMethod2's cloud name).</summary>
            public const string WallCategoryName = "WallCategoryName";
        }
    }
}
