namespace WallDesign
{
    /// <summary>
    /// Corner kinds of an edge member; WallSide.ColType holds their names (nameof), beside plain
    /// kinds such as "矩形".
    /// </summary>
    public enum EWlCorStyle
    {
        up_corner,
        down_corner
    }
}
