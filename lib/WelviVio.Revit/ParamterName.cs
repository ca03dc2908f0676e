namespace WelviVio.Revit
{
    /// <summary>Standard parameters of the wall-section families. No file shows them: each is its own name.</summary>
    public static class ParamterName
    {
        /// <summary>The section's width.</summary>
        public const string IWR_B = "IWR_B";
        /// <summary>The section's height.</summary>
        public const string IWR_H = "IWR_H";
    }
}
