namespace CommonMethod.ModelUtils
{
    /// <summary>
    /// The model helpers' namespace: the add-in imports it (WallSide) but calls none of its
    /// members, so it holds only this name.
    /// </summary>
    public static class ModelUtility
    {
    }
}
