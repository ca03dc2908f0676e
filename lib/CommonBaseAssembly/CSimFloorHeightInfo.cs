namespace CommonBaseAssembly
{
    /// <summary>One row of a floor-height table: the floor's number, its level (m) and height (mm),
    /// and the concrete grades of its walls and columns ("C30", or "未录入" when none), all as shown.</summary>
    public class CSimFloorHeightInfo
    {
        public string FloorIndex { get; set; }
        public string FloorLevel { get; set; }
        public string FloorHeigh { get; set; }
        public string WallConcGrade { get; set; }
        public string ColumnConcGrade { get; set; }
    }
}
