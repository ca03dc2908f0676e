namespace CommonMethod
{
    /// <summary>Parameter names the tools share. No file shows their values: each is its own name.</summary>
    public static class ParamConsts
    {
        /// <summary>The view parameter that says what a plan view is for.</summary>
        public const string VIEWPARAMETER = "VIEWPARAMETER";
    }
}
