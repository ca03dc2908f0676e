namespace CommonBase.Method
{
    /// <summary>Number formats the calculation texts use.</summary>
    public static class BMathematics
    {
        /// <summary>Two decimals ("0.00").</summary>
        public const string DigitFormat2 = "0.00";
    }
}
