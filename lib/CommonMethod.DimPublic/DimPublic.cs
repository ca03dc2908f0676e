namespace CommonMethod.DimPublic
{
    /// <summary>
    /// The dimension helpers' namespace: the add-in imports it (DimWallManager) but calls none of
    /// its members, so it holds only this name.
    /// </summary>
    public static class DimPublicUtility
    {
    }
}
