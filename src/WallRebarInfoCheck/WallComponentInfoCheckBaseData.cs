/*
 * A base type for checking wall component information, tagged with a view type, plus a container
 * that holds a list of such checks. The base Proofreading accepts every component by returning
 * true, so a subclass that doesn't override it always passes.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;


namespace WallDesign.WallRebarInfoCheck
{
    //墙构件信息校核基础数据
    public class WallComponentInfoCheckBaseData
    {
        /// <summary> 当前视图 </summary>
        public EnumViewInfoType EViewInfoType { get; set; }
        /// <summary>
        /// 校核构件信息
        /// </summary>
        public virtual bool Proofreading(Document doc, WallComponentInfoCheckBaseData componentInfoCheckBaseData)
        {
            return true;
        }
    }
    //墙信息校核数据
    public class WallInfoCheckData
    {
        public List<WallComponentInfoCheckBaseData> LstWallInfoCheckData;
        public WallInfoCheckData()
        {
            // The list is created here, so a new container starts with an empty list rather than
            // null.
            LstWallInfoCheckData = new List<WallComponentInfoCheckBaseData>();
        }
    }
}
