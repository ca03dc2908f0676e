namespace CommonPackRevitObj
{
    /// <summary>A window's rectangle on the screen, in pixels.</summary>
    public class Rectangle_Structure
    {
        public int Left;
        public int Top;
        public int Right;
        public int Bottom;
    }
}
