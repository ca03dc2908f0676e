namespace WallDesign.WallCalculationText
{
    /// <summary>
    /// 计算书设置的用户输入信息
    /// </summary>
    public class UserSetInfo
    {
        /// <summary>
        /// 是否合并
        /// </summary>
        public bool IsMerged { get; set; }

        /// <summary>
        /// 是否显示标高
        /// </summary>
        public bool IsShowHeight { get; set; }

        /// <summary>
        /// 纵筋面积小数位数
        /// </summary>
        public int DigitAs { get; set; }

        /// <summary>
        /// 水平筋面积小数位数
        /// </summary>
        public int DigitAsh { get; set; }

        /// <summary>
        /// 限值
        /// </summary>
        public int Limit { get; set; }
    }
}
