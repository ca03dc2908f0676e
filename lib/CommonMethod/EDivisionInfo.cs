namespace CommonMethod
{
    /// <summary>The parameters of the cross wall layout families with an inner opening.</summary>
    public enum EDivisionInfo
    {
        B1,
        B2,
        B3,
        DistanceWallInsideEdgeToStirrupEdge,
        EndStirrupsRebarDia,
        H_LeftRebarCount,
        H_LeftRebarDia,
        H_RightRebarCount,
        H_Up2DownRebarCount,
        Length,
        OverX_S1ToLeft,
        OverX_S1ToRight,
        OverY_S3ToDown,
        OverY_S3ToUp,
        S1_LeftRebarCount,
        S1_LeftRebarDia,
        S1_RightRebarCount,
        S1_RightRebarDia,
        S2_LeftRebarCount,
        S2_LeftRebarDia,
        S2_RightRebarCount,
        S2_RightRebarDia,
        S3_Up2DownRebarCount,
        S3_Up2DownRebarDia,
        S4_Up2DownRebarCount,
        S5_Up2DownRebarCount,
        S5_Up2DownRebarDia,
        V_LeftRebarCount,
        V_LeftRebarDia,
        V_Up2DownRebarCount,
        WallInsideHoleB,
        WallInsideHoleD
    }

    public static class EDivisionInfoExtension
    {
        /// <summary>The parameter's name. No file shows the names: each is the member's own.</summary>
        public static string GetText(this EDivisionInfo info)
        {
            return info.ToString();
        }
    }
}
