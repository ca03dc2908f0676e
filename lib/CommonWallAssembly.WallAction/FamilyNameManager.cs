namespace CommonWallAssembly.WallAction
{
    /// <summary>Types of the wall-opening families. No file shows their names: each is its own.</summary>
    public static class FamilyNameManager
    {
        /// <summary>The corner curtain (an L-shaped band).</summary>
        public const string C_CURTAIN = "C_CURTAIN";
        /// <summary>The straight curtain.</summary>
        public const string CURTAIN = "CURTAIN";
        /// <summary>The plain sample wall (straight or L-shaped).</summary>
        public const string SAMPLE_WALL2 = "SAMPLE_WALL2";
    }

    /// <summary>Parameters of those families and of the connector tap. Each is its own name.</summary>
    public static class ParameterNameManager
    {
        public const string WALL_DWID = "WALL_DWID";
        public const string CURTAIN_OUTER_H = "CURTAIN_OUTER_H";
        public const string CURTAIN_OUTER_W = "CURTAIN_OUTER_W";
        public const string CURTAIN_LENGTH = "CURTAIN_LENGTH";
        public const string SAMPLE_WALL2_TYPE = "SAMPLE_WALL2_TYPE";
        public const string SAMPLE_WALL2_LA = "SAMPLE_WALL2_LA";
        public const string SAMPLE_WALL2_LB = "SAMPLE_WALL2_LB";
        public const string SAMPLE_WALL2_THICK = "SAMPLE_WALL2_THICK";
        public const string C_TAP_H = "C_TAP_H";
        public const string C_TAP_W = "C_TAP_W";
        public const string C_TAP_SELECT_H = "C_TAP_SELECT_H";
        public const string C_TAP_TRIM = "C_TAP_TRIM";
        public const string C_TAP_DIR = "C_TAP_DIR";
    }
}
