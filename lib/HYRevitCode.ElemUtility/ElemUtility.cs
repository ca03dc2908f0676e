namespace HYRevitCode.ElemUtility
{
    /// <summary>
    /// The element helpers' namespace: the add-in imports it (DimWallManager) but calls none of
    /// its members, so it holds only this name.
    /// </summary>
    public static class ElemUtilityMethod
    {
    }
}
