/*
 * Holds one constructed column's location and its bar, stirrup and force figures as settable
 * properties, plus one derived total built from the X, Y and corner bar areas.
 */
namespace WallDesign.WallBZ.BZNumber
{
    public class ColumnCalData
    {
        // 构造柱的位置
        public Autodesk.Revit.DB.XYZ ColumnLoc { get; set; }

        public int CornerBarArea { get; set; }

        // 配筋计算 // 构造柱配筋数量X向实配面积
        public int BarAreaX { get; set; }

        // 配筋计算 // 构造柱配筋数量Y向实配面积
        public int BarAreaY { get; set; }

        // 配箍 // 配箍计算
        public int StirrupArea { get; set; }

        // 配箍 // 非加密区配箍计算
        public int StirrupAreaBase { get; set; }

        // 配箍 // 箍筋计算
        public int StirrupAreaJoint { get; set; }

        public double AxialCompressionRatio { get; set; }

        public double AxialForce { get; set; }

        public double ConcreteStrength { get; set; }

        // 配箍 // 构造柱计算角度
        public double Angle { get; set; }

        // 配筋计算 // 构造柱配筋计算值
        public double ColZjStren { get; set; }

        // 配筋计算 // 构造柱配筋计算值
        public double ColGjStren { get; set; }

        /// <summary>
        /// Computed in int arithmetic and then widened to double; for example, BarAreaX 300,
        /// BarAreaY 200 and CornerBarArea 100 give 2 * (300 + 200 - 100) = 800.
        /// </summary>
        public double GetCalValue { get { return 2 * (BarAreaX + BarAreaY - CornerBarArea); } }
    }
}
