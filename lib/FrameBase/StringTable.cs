namespace FrameBase.SmartFraming.Language
{
    /// <summary>The framing language table: each text stands as its key.</summary>
    public static class StringTable
    {
        public static string GetString(string key)
        {
            return key;
        }
    }
}

namespace FrameBase.CommonDefine.Language
{
    /// <summary>The common language table: each text stands as its key.</summary>
    public static class StringTable
    {
        public static string GetString(string key)
        {
            return key;
        }
    }
}
