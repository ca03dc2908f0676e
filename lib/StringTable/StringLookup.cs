namespace StringTable
{
    /// <summary>
    /// The add-in's hidden strings, looked up by number. None is decoded here: each stands as its
    /// key, "STR_" and the number, which models and tests use where the add-in finds a family or
    /// parameter by such a string.
    /// </summary>
    public static class StringLookup
    {
        public static string SWmYZkA9lr(int id)
        {
            return "STR_" + id;
        }

        public static string GetString(int id)
        {
            return SWmYZkA9lr(id);
        }

        public static string Get(int id)
        {
            return SWmYZkA9lr(id);
        }
    }
}
