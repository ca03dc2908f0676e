namespace CommonMethod
{
    /// <summary>The tools' language table: each text stands as its key.</summary>
    public static class StringResources
    {
        public static string Get(string key, params object[] args)
        {
            return key;
        }
    }
}
