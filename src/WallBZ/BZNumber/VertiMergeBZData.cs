/*
 * Stores reinforcement results for vertically joined walls and columns as parallel lists. Each
 * kind has one key list plus one value list per quantity, and the same position in every list
 * belongs to the same wall or column. AddWallCalValue and AddColumnCalValue append a key and all
 * its value lists in one step, so the counts stay equal. Lookups by key object or by
 * StrCurElem_Guid first find a position, then the ByIndex helpers read every list at that
 * position. The constructor must run first, because it creates every list that these methods
 * touch. A separate group view list sits apart from both sets and is only replaced through
 * SetView.
 */
using System;
using System.Collections.Generic;
using WallDesign.WallBZ.LinkElem;
using System.Linq;

namespace WallDesign.WallBZ.BZNumber
{
    /// <summary>
    /// 垂直拼接墙柱配筋数据
    /// 以列表方式存储，墙体（柱体）列表与各计算值列表按序号一一对应
    /// </summary>
    public class VertiMergeBZData
    {
        /// <summary>
        /// Group view data, not tied to any wall or column position. It starts empty in the
        /// constructor, and SetView stores the caller's list object itself rather than a copy, so
        /// later changes the caller makes to that list show up here too.
        /// </summary>
        private List<List<double>> m_lstGroupView;

        /// <summary>
        /// Wall keys. The position of a wall here is the position of its results in each of the
        /// eight wall value lists. AddWallCalValue skips a null key or one already found by
        /// Contains, so each key appears at most once and its first set of values is kept. For
        /// example, adding wall A, then wall B, then A again leaves two keys: A at 0 and B at 1,
        /// with A's first values unchanged.
        /// </summary>
        private List<LinkWallData_BZ> m_lstWallData;

        /// <summary>
        /// Wall value lists start here. Each holds one inner list per wall key, stored exactly as
        /// passed in. AddWallCalValue checks only the key, so an inner list may be null.
        /// </summary>
        private List<List<double>> m_lstCalNfwValue;

        private List<List<double>> m_lstCalRcwValue;

        private List<List<double>> m_lstCalZYBValue;

        private List<List<double>> m_lstCalMStellStrenValue;

        private List<List<double>> m_lstCalHStellStrenValue;

        private List<List<double>> m_lstCalVStellStrenValue;

        private List<List<double>> m_lstCalAsValue;

        private List<List<double>> m_lstCalAshValue;

        /// <summary>
        /// Column value list, indexed like m_lstColumnData. AddColumnCalValue appends to it in the
        /// same call that appends the column key, so entry i always belongs to column i.
        /// </summary>
        private List<List<double>> m_lstCalColRccValue;

        private List<List<double>> m_lstCalRccValue;

        private List<List<double>> m_lstCalAngleValue;

        private List<List<double>> m_lstCalColZYBValue;

        private List<List<double>> m_lstCalColZJStrenValue;

        private List<List<double>> m_lstCalColGJStrenValue;

        private List<List<double>> m_lstCalColNfwValue;

        /// <summary>
        /// Column keys, under the same rule as walls: AddColumnCalValue skips a null key or a
        /// duplicate. It gives each accepted key one entry, in the same order, in all twelve column
        /// value lists (six integer lists and six double lists).
        /// </summary>
        private List<LinkColumnData_BZ> m_lstColumnData;

        /// <summary>
        /// Integer-valued column lists start here. Reading by index returns the stored inner list,
        /// not a copy.
        /// </summary>
        private List<List<int>> m_lstCalAscValue;

        private List<List<int>> m_lstCalAsxValue;

        private List<List<int>> m_lstCalAsyValue;

        private List<List<int>> m_lstCalAsvValue;

        private List<List<int>> m_lstCalAsv0Value;

        private List<List<int>> m_lstCalAsvjValue;

        /// <summary>
        /// Returns the stored reference. After SetView(null), this property yields null.
        /// </summary>
        public List<List<double>> LstGroupView
        {
            get
            {
                return m_lstGroupView;
            }
        }

        /// <summary>
        /// Replaces only the group view. The wall and column lists, and their alignment, are not
        /// touched.
        /// </summary>
        public void SetView(List<List<double>> lstGroupView)
        {
            m_lstGroupView = lstGroupView;
        }

        /// <summary>
        /// 垂直拼接墙体
        /// </summary>
        private List<LinkWallData_BZ> LstWallData
        {
            get { return m_lstWallData; }
            set { m_lstWallData = value; }
        }

        /// <summary>
        /// 获取墙体列表
        /// </summary>
        public List<LinkWallData_BZ> GetLstWallData
        {
            // Exposes the live key list. Adding or removing keys through it shifts wall positions
            // without touching the value lists, so an index-based lookup afterwards could pair a
            // wall with another wall's results.
            get
            {
                return LstWallData;
            }
        }

        /// <summary>
        /// 添加新的拼接墙体和墙体计算值
        /// </summary>
        /// <param name="key"></param>
        /// <param name="asValue"></param>
        public void AddWallCalValue(LinkWallData_BZ key, List<double> asValue, List<double> ashValue,
            List<double> nfwValue, List<double> rcwValue, List<double> zhouYabi, List<double> MjStren,
            List<double> HjStren, List<double> VjStren)
        {
            ///去掉null值和已存在元素
            if (key != null && !LstWallData.Contains(key))
            {
                ///添加新的墙数据
                LstWallData.Add(key);

                ///添加新的计算值
                LstCalAsValue.Add(asValue);

                ///添加新的水平分布筋计算值
                LstCalAshValue.Add(ashValue);

                ///添加内分布筋信息
                LstCalNfwValue.Add(nfwValue);

                ///添加约束边缘构件配筋信息
                LstCalRcwValue.Add(rcwValue);

                ///周边暗柱箍筋信息
                LstCalZYBValue.Add(zhouYabi);

                ///墙身纵筋信息
                LstCalMStellStrenValue.Add(MjStren);

                ///墙身横筋信息
                LstCalHStellStrenValue.Add(HjStren);

                ///墙身竖筋信息
                LstCalVStellStrenValue.Add(VjStren);
            }
        }

        /// <summary>
        /// 获取垂直墙体配筋数据
        /// </summary>
        /// <param name="key"></param>
        /// <param name="asValue"></param>
        /// <returns></returns>
        public bool GetWallCalValue(LinkWallData_BZ key, ref List<double> asValue, 
            ref List<double> ashValue, ref List<double> nfwValue, ref List<double> rcwValue,
            ref List<double> zhouYabi, ref List<double> MjSthren, ref List<double> HjSthren,
            ref List<double> VjSthren)
        {
            ///查找是否有该拼接墙体计算信息
            if (!LstWallData.Contains(key))
            {
                // Contains and IndexOf use the same equality for LinkWallData_BZ, so a key found
                // here resolves to the slot AddWallCalValue gave it. On false, the ref arguments
                // keep whatever the caller passed in.
                return false;
            }

            ///当前Key对应序号
            int nKeyIndex = LstWallData.IndexOf(key);

            // Contains has just succeeded, so IndexOf cannot return -1 here. The helper therefore
            // fills all eight outputs and returns true.
            return GetWallCalValueByIndex(nKeyIndex, ref asValue, ref ashValue, 
                ref nfwValue, ref rcwValue, ref zhouYabi, ref MjSthren, ref HjSthren, ref VjSthren);
        }

        /// <summary>
        /// 获取垂直墙体配筋数据
        /// </summary>
        /// <param name="strWallGuid"></param>
        /// <param name="asValue"></param>
        /// <returns></returns>
        public bool GetWallCalValue(string strWallGuid, ref List<double> asValue, 
            ref List<double> ashValue, ref List<double> nfwValue, ref List<double> rcwValue,
            ref List<double> zhouYabi, ref List<double> MjSthren, ref List<double> HjSthren,
            ref List<double> VjSthren)
        {
            ///当前Key对应序号
            int nKeyIndex = -1;
            // Linear scan of the wall keys, comparing StrCurElem_Guid with string Equals, which is
            // ordinal and case-sensitive. If nothing matches, or there are no walls, nKeyIndex
            // stays -1 and the helper returns false without touching the outputs.
            foreach (LinkWallData_BZ linkWallData in LstWallData)
            {
                if (linkWallData.StrCurElem_Guid.Equals(strWallGuid))
                {
                    // Each key is stored only once, so IndexOf finds the same position the loop is
                    // at.
                    nKeyIndex = LstWallData.IndexOf(linkWallData);

                    // Stops at the first match. A later wall with the same Guid string is never
                    // returned.
                    break;
                }

            }

            // A -1 from a failed scan goes straight to the helper, which treats it as not found.
            return GetWallCalValueByIndex(nKeyIndex, ref asValue, ref ashValue,
                ref nfwValue, ref rcwValue, ref zhouYabi, ref MjSthren, ref HjSthren, ref VjSthren);
        }

        /// <summary>
        /// 根据下标获取计算信息
        /// </summary>
        /// <param name="nKeyIndex"></param>
        /// <param name="asValue"></param>
        /// <param name="ashValue"></param>
        /// <param name="nfwValue"></param>
        /// <param name="rcwValue"></param>
        /// <param name="zhouYabi"></param>
        /// <param name="MjSthren"></param>
        /// <param name="HjSthren"></param>
        /// <param name="VjSthren"></param>
        /// <returns></returns>
        private bool GetWallCalValueByIndex(int nKeyIndex, ref List<double> asValue, ref List<double> ashValue, 
            ref List<double> nfwValue, ref List<double> rcwValue, ref List<double> zhouYabi, 
            ref List<double> MjSthren, ref List<double> HjSthren, ref List<double> VjSthren)
        {
            // Only -1 is treated as not found. Any other index is assumed valid for all eight
            // value lists, which holds while entries are added only through AddWallCalValue. For
            // example, with walls A and B stored, index 1 reads the second entry of every wall
            // value list.
            if (nKeyIndex == -1)
            {
                return false;
            }

            ///获取该Key的Value
            asValue = LstCalAsValue[nKeyIndex];

            ///获取该计算值的水平分布筋配筋值
            ashValue = LstCalAshValue[nKeyIndex];

            ///获取该墙体内分布筋属性
            nfwValue = LstCalNfwValue[nKeyIndex];

            ///获取约束边缘构件配筋值
            rcwValue = LstCalRcwValue[nKeyIndex];

            ///周边暗柱箍筋信息
            zhouYabi = LstCalZYBValue[nKeyIndex];

            ///墙身纵筋信息
            MjSthren = LstCalMStellStrenValue[nKeyIndex];

            ///墙身横筋信息
            HjSthren = LstCalHStellStrenValue[nKeyIndex];

            ///墙身竖筋信息
            VjSthren = LstCalVStellStrenValue[nKeyIndex];

            // The outputs are the stored inner lists themselves. Editing them in the caller
            // changes the results kept here.
            return true;
        }

        /// <summary>
        /// 内分布筋配筋信息
        /// 现阶段拼接墙体每段墙体都是分开计算的，故按照顺序添加即可
        /// </summary>
        private List<List<double>> LstCalNfwValue
        {
            // The private setter is used only by the constructor, which creates the list empty.
            get { return m_lstCalNfwValue; }
            set { m_lstCalNfwValue = value; }
        }

        /// <summary>
        /// 获取内分布筋配筋值信息
        /// 根据顺序获取，和墙体列表顺序对应
        /// </summary>
        public List<List<double>> GetLstCalNfwValue
        {
            // Returns the live list. Appending to it directly makes its count differ from the wall
            // key list and breaks the position pairing.
            get
            {
                return LstCalNfwValue;
            }
        }

        /// <summary>
        /// 约束边缘构件配筋信息
        /// </summary>
        private List<List<double>> LstCalRcwValue
        {
            get { return m_lstCalRcwValue; }
            set { m_lstCalRcwValue = value; }
        }

        /// <summary>
        /// 获取约束边缘构件计算配筋值信息
        /// 根据顺序获取，和墙体列表顺序对应
        /// </summary>
        public List<List<double>> GetLstCalRcwValue
        {
            get
            {
                // Live reference, like the other wall value getters. Entry i is whatever rcwValue
                // was passed for wall i.
                return LstCalRcwValue;
            }
        }

        /// <summary>
        /// 周边暗柱箍筋信息
        /// </summary>
        private List<List<double>> LstCalZYBValue
        {
            get { return m_lstCalZYBValue; }
            set { m_lstCalZYBValue = value; }
        }

        /// <summary>
        /// 获取周边暗柱箍筋计算配筋值信息
        /// 根据顺序获取，和墙体列表顺序对应
        /// </summary>
        public List<List<double>> GetLstCalZYBValue
        {
            get
            {
                return LstCalZYBValue;
            }
        }

        /// <summary>
        /// 纵向钢筋信息
        /// </summary>
        private List<List<double>> LstCalMStellStrenValue
        {
            get { return m_lstCalMStellStrenValue; }
            set { m_lstCalMStellStrenValue = value; }
        }

        /// <summary>
        /// 获取墙身纵向钢筋计算配筋值信息
        /// 根据顺序获取，和墙体列表顺序对应
        /// </summary>
        public List<List<double>> GetLstCalMStellStrenValue
        {
            get
            {
                // Entry i is the MjStren list passed for wall i, possibly null.
                return LstCalMStellStrenValue;
            }
        }

        /// <summary>
        /// 横向钢筋信息
        /// </summary>
        private List<List<double>> LstCalHStellStrenValue
        {
            get { return m_lstCalHStellStrenValue; }
            set { m_lstCalHStellStrenValue = value; }
        }

        /// <summary>
        /// 获取墙身横向钢筋计算配筋值信息
        /// 根据顺序获取，和墙体列表顺序对应
        /// </summary>
        public List<List<double>> GetLstCalHStellStrenValue
        {
            get
            {
                return LstCalHStellStrenValue;
            }
        }

        /// <summary>
        /// 竖向钢筋信息
        /// </summary>
        private List<List<double>> LstCalVStellStrenValue
        {
            get { return m_lstCalVStellStrenValue; }
            set { m_lstCalVStellStrenValue = value; }
        }

        /// <summary>
        /// 获取墙身竖向钢筋计算配筋值信息
        /// 根据顺序获取，和墙体列表顺序对应
        /// </summary>
        public List<List<double>> GetLstCalVStellStrenValue
        {
            get
            {
                return LstCalVStellStrenValue;
            }
        }
        

        /// <summary>
        /// 垂直拼接墙体计算配筋值
        /// </summary>
        private List<List<double>> LstCalAsValue
        {
            get { return m_lstCalAsValue; }
            set { m_lstCalAsValue = value; }
        }

        /// <summary>
        /// 获取墙体计算值信息
        /// 根据顺序获取，和墙体列表顺序对应
        /// </summary>
        public List<List<double>> GetLstCalAsValue
        {
            get
            {
                // Callers that index this list must use the same position they read from
                // GetLstWallData.
                return LstCalAsValue;
            }
        }

        /// <summary>
        /// 根据特定墙体获取计算值
        /// </summary>
        /// <param name="wallData"></param>
        /// <returns></returns>
        public List<double> GetCalAsValue(LinkWallData_BZ wallData)
        {
            // If the wall is absent, IndexOf returns -1, and reading index -1 throws
            // ArgumentOutOfRangeException. The catch turns that into a null result. A null
            // wallData ends the same way, because null keys are never stored.
            try
            {
                int nIndex = LstWallData.IndexOf(wallData);

                // This can also return null when the stored entry itself was null, and the caller
                // cannot tell that case from a missing wall.
                return LstCalAsValue[nIndex];
            }
            catch (Exception ex)
            {
                return null;
            }
        }

        /// <summary>
        /// 水平分布筋配筋信息
        /// </summary>
        private List<List<double>> LstCalAshValue
        {
            get { return m_lstCalAshValue; }
            set { m_lstCalAshValue = value; }
        }

        /// <summary>
        /// 获取水平分布筋计算值信息
        /// 根据顺序获取，和墙体列表顺序对应
        /// </summary>
        public List<List<double>> GetLstCalAshValue
        {
            get
            {
                return LstCalAshValue;
            }
        }

        /// <summary>
        /// 根据特定墙体获取计算值
        /// </summary>
        /// <param name="wallData"></param>
        /// <returns></returns>
        public List<double> GetCalAshValue(LinkWallData_BZ wallData)
        {
            try
            {
                // Same lookup as GetCalAsValue, but reads the Ash list. A missing wall also gives
                // null through the exception path.
                int nIndex = LstWallData.IndexOf(wallData);

                return LstCalAshValue[nIndex];
            }
            catch (Exception ex)
            {
                return null;
            }
        }

        /// <summary>
        /// 柱约束配筋信息
        /// </summary>
        private List<List<double>> LstCalColRccValue
        {
            get { return m_lstCalColRccValue; }
            set { m_lstCalColRccValue = value; }
        }
        
        /// <summary>
        /// Reads and writes the column rcc list, not the wall rcw list. The setter replaces the
        /// whole list, so the new list needs one entry per column key, in order, for lookups to
        /// stay aligned. A null here would make the next AddColumnCalValue throw when it appends.
        /// </summary>
        public List<List<double>> GetLstCalRccValue
        {
            get { return LstCalColRccValue; }
            set { LstCalColRccValue = value; }
        }

        /// <summary>
        /// 角向钢筋配筋信息
        /// </summary>
        private List<List<double>> LstCalAngleValue
        {
            get { return m_lstCalAngleValue; }
            set { m_lstCalAngleValue = value; }
        }

        /// <summary>
        /// 角向钢筋配筋信息
        /// </summary>
        public List<List<double>> GetLstCalAngleValue
        {
            // Entries follow the column key order. The column key list has no public getter, so a
            // position can only be matched to a column through GetColumnCalValue.
            get { return LstCalAngleValue; }
        }

        /// <summary>
        /// 暗柱纵向钢筋
        /// </summary>
        private List<List<double>> LstCalColZYBValue
        {
            get { return m_lstCalColZYBValue; }
            set { m_lstCalColZYBValue = value; }
        }

        /// <summary>
        /// 暗柱纵向钢筋信息
        /// </summary>
        public List<List<double>> GetLstCalColZYBValue
        {
            get { return LstCalColZYBValue; }
        }

        /// <summary>
        /// 暗柱箍筋
        /// </summary>
        private List<List<double>> LstCalColZJStrenValue
        {
            get { return m_lstCalColZJStrenValue; }
            set { m_lstCalColZJStrenValue = value; }
        }

        /// <summary>
        /// 暗柱钢筋箍筋
        /// </summary>
        public List<List<double>> GetLstCalColZJStrenValue
        {
            // Entry i is the ZjStren list passed for column i.
            get { return LstCalColZJStrenValue; }
        }

        /// <summary>
        /// 柱构件钢筋
        /// </summary>
        private List<List<double>> LstCalColGJStrenValue
        {
            get { return m_lstCalColGJStrenValue; }
            set { m_lstCalColGJStrenValue = value; }
        }

        /// <summary>
        /// 柱构件钢筋信息
        /// </summary>
        public List<List<double>> GetLstCalColGJStrenValue
        {
            get { return LstCalColGJStrenValue; }
        }

        /// <summary>
        /// 柱内分布筋
        /// </summary>
        private List<List<double>> LstCalColNfwValue
        {
            get { return m_lstCalColNfwValue; }
            set { m_lstCalColNfwValue = value; }
        }

        /// <summary>
        /// 柱内分布筋-内分布筋钢筋信息
        /// </summary>
        public List<List<double>> GetLstCalColnfwValue
        {
            // Column inner distributed bar values, kept apart from the wall nfw list even though
            // both hold the same kind of data.
            get { return LstCalColNfwValue; }
        }

        /// <summary>
        /// 垂直拼接柱体
        /// </summary>
        private List<LinkColumnData_BZ> LstColumnData
        {
            get { return m_lstColumnData; }
            set { m_lstColumnData = value; }
        }

        /// <summary>
        /// 暗柱集合
        /// </summary>
        private List<List<int>> LstCalAscValue
        {
            get { return m_lstCalAscValue; }
            set { m_lstCalAscValue = value; }
        }

        /// <summary>
        /// 暗柱集合
        /// </summary>
        public List<List<int>> GetLstCalAscValue
        {
            get { return LstCalAscValue; }
        }

        /// <summary>
        /// asx集合
        /// </summary>
        private List<List<int>> LstCalAsxValue
        {
            get { return m_lstCalAsxValue; }
            set { m_lstCalAsxValue = value; }
        }

        /// <summary>
        /// asx集合
        /// </summary>
        public List<List<int>> GetLstCalAsxValue
        {
            get { return LstCalAsxValue; }
        }

        /// <summary>
        /// asy集合
        /// </summary>
        private List<List<int>> LstCalAsyValue
        {
            // The asy list has no public list getter. It is read only through the column lookup,
            // which returns it as asyValue.
            get { return m_lstCalAsyValue; }
            set { m_lstCalAsyValue = value; }
        }

        /// <summary>
        /// asv集合
        /// </summary>
        private List<List<int>> LstCalAsvValue
        {
            get { return m_lstCalAsvValue; }
            set { m_lstCalAsvValue = value; }
        }

        /// <summary>
        /// asv集合
        /// </summary>
        public List<List<int>> GetLstCalAsvValue
        {
            get { return LstCalAsvValue; }
        }

        /// <summary>
        /// asv0集合
        /// </summary>
        private List<List<int>> LstCalAsv0Value
        {
            get { return m_lstCalAsv0Value; }
            set { m_lstCalAsv0Value = value; }
        }

        /// <summary>
        /// asv0集合
        /// </summary>
        public List<List<int>> GetLstCalAsv0Value
        {
            // Entry i is the asv0Value passed for column i, in the same call as its key.
            get { return LstCalAsv0Value; }
        }

        /// <summary>
        /// asvj集合
        /// </summary>
        private List<List<int>> LstCalAsvjValue
        {
            get { return m_lstCalAsvjValue; }
            set { m_lstCalAsvjValue = value; }
        }

        /// <summary>
        /// 添加新的暗柱和暗柱配筋计算值
        /// Key=垂直拼接柱子，Value=ascValue, asxValue, asyValue, asvValue, asvjValue
        /// ascValue，asxValue是此拼接柱子人工输入暗柱asc、asx；asyValue,asvValue,asvjValue是{0,0,0}
        /// 矩形柱子，资源文件指定暗柱：asc=asy=asx= {0,0,0}，asv=asvj={1,1,0}
        /// exel格式和资源文件，异型柱子的暗柱=柱子四肢分段 asx = asy = asc = {0,0,0}，asv = asvj= {1,1,1，1}
        /// </summary>
        /// <param name="key">垂直拼接的柱子</param>
        /// <param name="ascValue">暗柱</param>
        /// <param name="asxValue">暗柱横向筋</param>
        /// <param name="asyValue">暗柱竖向筋</param>
        /// <param name="asvValue">柱肢箍筋</param>
        /// <param name="asvjValue">柱肢竖向筋</param>
        public void AddColumnCalValue(LinkColumnData_BZ key, List<int> ascValue, List<int> asxValue,
            List<int> asyValue, List<int> asvValue, List<int> asv0Value, List<int> asvjValue, 
            List<double> rccValue, List<double> angleValue, List<double> ColZYB,
            List<double> ZjStren, List<double> GjStren, List<double> nfwValue)
        {
            ///去掉null值和已存在元素
            if (key != null && !LstColumnData.Contains(key))
            {
                ///添加新的柱体，垂直拼接的柱子
                LstColumnData.Add(key);

                /// 暗柱集合
                LstCalAscValue.Add(ascValue);

                ///asx集合
                LstCalAsxValue.Add(asxValue);

                ///asy集合
                LstCalAsyValue.Add(asyValue);

                ///asv集合
                LstCalAsvValue.Add(asvValue);

                ///asv0集合
                LstCalAsv0Value.Add(asv0Value);

                ///asvj集合
                LstCalAsvjValue.Add(asvjValue);

                ///添加约束配筋信息
                LstCalColRccValue.Add(rccValue);

                ///添加角筋配筋信息
                LstCalAngleValue.Add(angleValue);

                ///添加暗柱纵向配筋信息
                LstCalColZYBValue.Add(ColZYB);

                ///添加暗柱箍筋配筋信息
                LstCalColZJStrenValue.Add(ZjStren);

                ///添加柱构件钢筋配筋信息
                LstCalColGJStrenValue.Add(GjStren);

                ///添加柱内分布筋配筋信息
                LstCalColNfwValue.Add(nfwValue);
            }
        }

        /// <summary>
        /// 获取计算信息
        /// </summary>
        /// <param name="key">垂直拼接柱体</param>
        /// <param name="ascValue">暗柱</param>
        /// <param name="asxValue">asx集合</param>
        /// <param name="asyValue">asy集合</param>
        /// <param name="asvValue">asv集合</param>
        /// <param name="asvjValue">asvj集合</param>
        /// <returns></returns>
        public bool GetColumnCalValue(LinkColumnData_BZ key, ref List<int> ascValue, ref List<int> asxValue,
            ref List<int> asyValue, ref List<int> asvValue,ref List<int> asv0Value, ref List<int> asvjValue,
            ref List<double> rccValue, ref List<double> angleValue, ref List<double> ColZYB,
            ref List<double> ZjStren, ref List<double> GjStren, ref List<double> nfwValue)
        {
            ///查找是否有该拼接柱体暗柱
            if (!LstColumnData.Contains(key))
            {
                // Uses the same key equality as the wall lookup. On false, all twelve ref
                // arguments keep what the caller passed in.
                return false;
            }

            ///当前Key对应序号
            int nKeyIndex = LstColumnData.IndexOf(key);

            // Contains has succeeded, so the index is at least 0 and the helper fills all twelve
            // outputs.
            return GetColumnCalValueByIndex(nKeyIndex, ref ascValue, ref asxValue, ref asyValue,
                ref asvValue, ref asv0Value, ref asvjValue, ref rccValue, ref angleValue, ref ColZYB, 
                ref ZjStren, ref GjStren, ref nfwValue);
        }

        /// <summary>
        /// 获取计算信息
        /// </summary>
        /// <param name="strColumnGuid">垂直拼接柱体</param>
        /// <param name="ascValue">暗柱</param>
        /// <param name="asxValue">asx集合</param>
        /// <param name="asyValue">asy集合</param>
        /// <param name="asvValue">asv集合</param>
        /// <param name="asvjValue">asvj集合</param>
        /// <returns></returns>
        public bool GetColumnCalValue(string strColumnGuid, ref List<int> ascValue, ref List<int> asxValue,
            ref List<int> asyValue, ref List<int> asvValue, ref List<int> asv0Value, ref List<int> asvjValue, 
            ref List<double> rccValue, ref List<double> angleValue, ref List<double> ColZYB, 
            ref List<double> ZjStren, ref List<double> GjStren, ref List<double> nfwValue)
        {
            ///当前Key对应序号
            int nKeyIndex = -1;
            // Linear scan by StrCurElem_Guid, with an ordinal, case-sensitive comparison. With no
            // columns, or no match, the index stays -1.
            foreach (LinkColumnData_BZ linkColumn in LstColumnData)
            {
                if (linkColumn.StrCurElem_Guid.Equals(strColumnGuid))
                {
                    // Column keys are unique, so IndexOf finds the position the loop is at.
                    nKeyIndex = LstColumnData.IndexOf(linkColumn);

                    // The first matching column wins, and scanning stops.
                    break;
                }

            }

            // A -1 from a failed scan goes to the helper, which returns false and leaves the
            // outputs as they were.
            return GetColumnCalValueByIndex(nKeyIndex, ref ascValue, ref asxValue, ref asyValue, 
                ref asvValue, ref asv0Value, ref asvjValue, ref rccValue, ref angleValue, ref ColZYB,
                ref ZjStren, ref GjStren, ref nfwValue);
        }

        /// <summary>
        /// 根据Key序号，获取暗柱计算值
        /// </summary>
        /// <param name="nKeyIndex"></param>
        /// <param name="ascValue">暗柱</param>
        /// <param name="asxValue">asx集合</param>
        /// <param name="asyValue">asy集合</param>
        /// <param name="asvValue">asv集合</param>
        /// <param name="asvjValue">asvj集合</param>
        /// <returns></returns>
        private bool GetColumnCalValueByIndex(int nKeyIndex, ref List<int> ascValue, ref List<int> asxValue,
            ref List<int> asyValue, ref List<int> asvValue, ref List<int> asv0Value,
            ref List<int> asvjValue, ref List<double> rccValue, ref List<double> angleValue,
            ref List<double> ColZYB, ref List<double> ZjStren, ref List<double> GjStren,
            ref List<double> nfwValue)
        {
            // Only -1 means not found. Any other index is assumed to be within all twelve column
            // lists, which holds because AddColumnCalValue appends to each of them together.
            if (nKeyIndex == -1)
            {
                return false;
            }

            ///获取该暗柱的计算值
            ascValue = LstCalAscValue[nKeyIndex];

            ///asx集合
            asxValue = LstCalAsxValue[nKeyIndex];

            ///asy集合
            asyValue = LstCalAsyValue[nKeyIndex];

            ///asv集合
            asvValue = LstCalAsvValue[nKeyIndex];

            ///asv0
            asv0Value = LstCalAsv0Value[nKeyIndex];

            ///asvj集合
            asvjValue = LstCalAsvjValue[nKeyIndex];

            ///约束配筋信息
            rccValue = LstCalColRccValue[nKeyIndex];

            ///角向钢筋配筋信息
            angleValue = LstCalAngleValue[nKeyIndex];

            ///暗柱纵向钢筋
            ColZYB = LstCalColZYBValue[nKeyIndex];

            ///暗柱箍筋
            ZjStren = LstCalColZJStrenValue[nKeyIndex];

            ///柱构件钢筋
            GjStren = LstCalColGJStrenValue[nKeyIndex];

            ///柱内分布筋
            nfwValue = LstCalColNfwValue[nKeyIndex];

            // Every output now refers to a stored inner list, so edits made by the caller change
            // the kept results.
            return true;
        }

        /// <summary>
        /// Creates every list in use as empty. Without this, the first Contains call in either add
        /// method, or any lookup, would throw NullReferenceException.
        /// </summary>
        public VertiMergeBZData()
        {
            // Key lists are created alongside their value lists, so both start at count 0 and stay
            // equal as pairs are added.
            LstWallData = new List<LinkWallData_BZ>();
            LstCalAsValue = new List<List<double>>();
            LstCalAshValue = new List<List<double>>();
            LstColumnData = new List<LinkColumnData_BZ>();
            LstCalRcwValue = new List<List<double>>();
            LstCalAngleValue = new List<List<double>>();
            LstCalAscValue = new List<List<int>>();
            LstCalAsxValue = new List<List<int>>();
            LstCalAsyValue = new List<List<int>>();
            LstCalAsvValue = new List<List<int>>();
            LstCalAsv0Value = new List<List<int>>();
            LstCalAsvjValue = new List<List<int>>();
            LstCalNfwValue = new List<List<double>>();
            LstCalColNfwValue = new List<List<double>>();
            LstCalColRccValue = new List<List<double>>();
            LstCalColGJStrenValue = new List<List<double>>();
            LstCalColZJStrenValue = new List<List<double>>();
            LstCalColZYBValue = new List<List<double>>();
            LstCalZYBValue = new List<List<double>>();
            LstCalMStellStrenValue = new List<List<double>>();
            LstCalHStellStrenValue = new List<List<double>>();
            LstCalVStellStrenValue = new List<List<double>>();
            // The group view starts empty rather than null, so LstGroupView returns a list until
            // SetView passes null.
            m_lstGroupView = new List<List<double>>();
        }
    }
}
