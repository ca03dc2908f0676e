/*
 * Holds four public pixel edges, set one by one after the empty constructor or together through
 * the four-argument one, in left, top, right, bottom order.
 */
namespace CommonPackRevitObj
{
    /// <summary>A window's rectangle on the screen, in pixels.</summary>
    public class Rectangle_Structure
    {
        public int Left;
        public int Top;
        public int Right;
        public int Bottom;

        public Rectangle_Structure()
        {
        }

        public Rectangle_Structure(int left, int top, int right, int bottom)
        {
            Left = left;
            Top = top;
            Right = right;
            Bottom = bottom;
        }
    }
}
