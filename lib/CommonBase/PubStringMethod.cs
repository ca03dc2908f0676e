namespace CommonBase
{
    /// <summary>The add-in's texts by "Section,Key" name.</summary>
    public static class PubStringMethod
    {
        /// <summary>The text named <paramref name="name"/> ("Section,Key"). The language table is
        /// hidden: the name itself is returned.</summary>
        public static string getCommStr(string name)
        {
            return name;
        }
    }
}
