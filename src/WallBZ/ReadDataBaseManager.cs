/*
 * Declares an empty class with only a parameterless constructor and no state.
 */
using System.Xml.Serialization;

namespace WallDesign.WallBZ
{
    /// <summary>
    /// 数据库的数据管理类 存放所有需要配置的界面化的数据
    /// </summary>
    public class ReadDataBaseManager
    {
        public ReadDataBaseManager()
        {
        }

    }
}
