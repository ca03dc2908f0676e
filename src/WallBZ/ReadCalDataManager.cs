/*
 * Supplies fixed reinforcement calculation settings, building a new BZDataBaseData from constants
 * on each GetCalData call rather than from stored or user data.
 */
namespace WallDesign.WallBZ
{
    /// <summary>
    /// 计算配筋的数据管理类
    /// </summary>
    public class ReadCalDataManager
    {
        public BZDataBaseData GetCalData()
        {
            return new BZDataBaseData()
            {
                ComponentCalSeismicData = CommonBase.ComponentCalSeismic.DoStrength,//构件计算方法
                RegionSeismicData = CommonBase.RegionSeismic.NoSeismic,// 抗震等级
                AxialCompressionRatio = 0.1,//轴压比 达到轴压比则抗震箍筋间距由100改为全高加密
                DistributionSteelSpace = CalDataManager.SWall001001.int_Num3,//分布筋间距
                ShadeRegionMergeDis = CalDataManager.SWall001001.int_Num3,//阴影区 相邻区域合并间距
            };
        }
    }
}
