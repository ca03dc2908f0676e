/*
 * Computes stirrup and rebar checks for shaped wall family instances in Revit, and picks the
 * per-shape subclass that supplies the geometry. The base class holds the arithmetic. The ratio
 * check first runs the rebar volume step, which fills the two layout volume fields, then the
 * concrete volume step, and divides the combined rebar volume by the concrete volume, warning
 * through a message box when the result is below the minimum. The virtual hooks return zero or an
 * empty list here, so real results come from whatever each subclass overrides. Intermediate values
 * are also copied into static fields of CmdCalStirrupVolumn, and static factories map a family
 * name to a wall-type enum or a subclass.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using WallDesign.WallShapeChange;

namespace WallDesign.WallRebarInfoCheck
{
    public class TypesRebarBaseInfo
    {
        /// <summary>
        /// Layout volumes for the first and second view. GetWallRebarVolume writes them and
        /// GetStirrupRatio reads them again, so they hold current values only after a volume call
        /// on this instance.
        /// </summary>
        public double m_dFirViewLayoutTypeV, m_dSecViewLayoutTypeV;

        public TypesRebarBaseInfo()
        {
            // The mapping starts empty for every instance, and the public property hands out this
            // same dictionary object.
            m_dicNewTypeWall_OldWallId = new Dictionary<Element, int>();
        }

        /// <summary>
        /// Each dictionary maps a bar diameter to a bar count. The base returns an empty list, so
        /// CalAreaForceRebar reports 0 until a subclass overrides this.
        /// </summary>
        public virtual List<Dictionary<double, int>> GetTypesForceRebarDia_Cnt(FamilyInstance fiIns)
        {
            return new List<Dictionary<double, int>>();
        }
        /// <summary>
        /// Base hooks return 0, and subclasses supply the first and second view layout volumes; the
        /// second also depends on the wall rebar diameter.
        /// </summary>
        public virtual double GetFirViewLayoutTypeV(FamilyInstance fiIns, double dStirrupDis2Edge = 20)
        {
            return 0;
        }
        public virtual double GetSecViewLayoutTypeV(FamilyInstance fiIns, double dWallRebarDia, double dStirrupDis2Edge = 20)
        {
            return 0;
        }
        /// <summary>
        /// Unless a subclass sets it first, it stays 0, and GetWallRebarVolume then returns 0
        /// whenever the cap is positive.
        /// </summary>
        public double m_dV3;                // 墙额外的构件附加体积，各个类型墙自己的统计不同，需要重写

        /// <summary>
        /// 获取体积(体积单位为立方米)
        /// </summary>
        /// <returns></returns>
        public virtual double GetWallRebarVolume(FamilyInstance fiInsFir, FamilyInstance fiInsSec, double dWallRebarDia, double dStirrupDis2Edge = 20)
        {
            // Both layout volumes are refreshed here so that the cap below and the later ratio use
            // values from these two instances.
            m_dFirViewLayoutTypeV = GetFirViewLayoutTypeV(fiInsFir, dStirrupDis2Edge);
            m_dSecViewLayoutTypeV = GetSecViewLayoutTypeV(fiInsSec, dWallRebarDia, dStirrupDis2Edge);

            // The cap is 3/7 of the two layout volumes, so 14 and 7 give 3/7 × 21 = 9.
            double dValue2 = 3.0 / 7 * (m_dFirViewLayoutTypeV + m_dSecViewLayoutTypeV);

            CmdCalStirrupVolumn.dFirViewLayoutV = m_dFirViewLayoutTypeV;
            CmdCalStirrupVolumn.dSecViewLayoutV = m_dSecViewLayoutTypeV;

            // The field keeps the smaller of its current value and the cap: with m_dV3 = 12 and a
            // cap of 9 it becomes 9. Because the field is overwritten, repeated calls can only
            // lower it.
            m_dV3 = Math.Min(m_dV3, dValue2);
            return m_dV3;
        }
        public virtual double GetCoreRangeArea(FamilyInstance fiInsViewLayout, double dStirrupDis2Edge = 20)
        {
            return 0;
        }
        public virtual double GetConcreteVolume(FamilyInstance fiInsViewLayout, double dStirrupDis2Edge = 20)
        {
            double dArea = GetCoreRangeArea(fiInsViewLayout, dStirrupDis2Edge);
            // Reads an integer parameter, found by a name from the string table, from the layout
            // instance.
            double dL = WelviVio.Revit.RevitElementExtension.GetParameter(fiInsViewLayout, StringTable.StringLookup.SWmYZkA9lr(7140)).AsInteger();
            // The height is twice that parameter, so a value of 500 gives a height of 1000 and a
            // volume of area × 1000.
            double dHight = dL * 2;
            // The core area is also copied to a static field of CmdCalStirrupVolumn.
            CmdCalStirrupVolumn.dCoreRangeArea = dArea;
            return dArea * dHight;
        }
        /// <summary>
        /// 计算筛筋配筋率！
        /// </summary>
        /// <param name="fiInsFir"></param>
        /// <param name="fiInsSec"></param>
        /// <param name="dWallRebarDia"></param>
        /// <param name="dMinRatioStirrup"></param>
        /// <param name="dStirrupDis2Edge"></param>
        /// <returns></returns>
        public virtual double GetStirrupRatio(FamilyInstance fiInsFir, FamilyInstance fiInsSec, double dWallRebarDia, double dMinRatioStirrup, double dStirrupDis2Edge = 20)
        {
            // This call must come first, because it refreshes m_dFirViewLayoutTypeV,
            // m_dSecViewLayoutTypeV and m_dV3, which the lines below read.
            double dWallRebarVolumeM3 = GetWallRebarVolume(fiInsFir, fiInsSec, dWallRebarDia, dStirrupDis2Edge);
            // The concrete volume is taken from the first-view instance only.
            double dConcreteVolume = GetConcreteVolume(fiInsFir, dStirrupDis2Edge);

            
            CmdCalStirrupVolumn.StirrupV3Value = m_dV3;
            CmdCalStirrupVolumn.dConcreteVolume = dConcreteVolume;

            // The numerator adds the capped extra volume to both layout volumes: 9 + 14 + 7 = 30
            // over a concrete volume of 3000 gives 0.01.
            double dRatio = (dWallRebarVolumeM3 + m_dFirViewLayoutTypeV + m_dSecViewLayoutTypeV) / dConcreteVolume;
            // A ratio below the minimum only shows a warning, and the ratio is still returned to
            // the caller.
            if (HYRGeometry.Geometry.LessThan(dRatio, dMinRatioStirrup))
            {
                WelviVio.Controls.HYMessageBox.Show(StringTable.StringLookup.SWmYZkA9lr(13978));
            }
            return dRatio;
        }
        /// <summary>
        /// 计算所有强暗柱内插入钢筋的面积之和
        /// </summary>
        /// <param name="fiIns"></param>
        /// <returns></returns>
        public double CalAreaForceRebar(FamilyInstance fiIns)
        {
            List<Dictionary<double, int>> listDicDia_Cnt = GetTypesForceRebarDia_Cnt(fiIns);
            double dArea = 0;
            // A null or empty list yields an area of 0.
            if (null == listDicDia_Cnt || 0 == listDicDia_Cnt.Count)
            {
                return dArea;
            }
            foreach (var dicDia_Cnt in listDicDia_Cnt)
            {
                foreach (var item in dicDia_Cnt)
                {
                    // Each entry adds circle area × count, so diameter 16 with count 4 adds π ×
                    // 16² / 4 × 4 ≈ 804.2.
                    dArea += (Math.PI * item.Key * item.Key / 4 * item.Value);
                }
            }
            return dArea;
        }
        /// <summary>
        /// 计算强暗柱内插筋面积和一种非构造边缘区域面积大小！大于0.01倍的非构造边缘区域面积大小则 true!
        /// </summary>
        /// <param name="fiIns"></param>
        /// <param name="dPs"></param>
        /// <returns></returns>
        public bool IsForceRebarAreaEnough(FamilyInstance fiIns, double dPs = 0.01)
        {
            double dForceRebarArea = CalAreaForceRebar(fiIns);
            // The region area is taken with an edge distance of 0.
            double dFZGBYQAeraArea = GetCoreRangeArea(fiIns, 0);
            // Only an area found less than dPs times the region area fails, so an exactly equal
            // area counts as enough. For example, a region of 200000 with dPs 0.01 needs at least
            // 2000.
            if (HYRGeometry.Geometry.LessThan(dForceRebarArea, dFZGBYQAeraArea * dPs))
            {
                return false;
            }
            return true;
        }
        /// <summary>
        /// 获取参数放筋直径值
        /// </summary>
        /// <param name="fiIns"></param>
        /// <param name="strParaName"></param>
        /// <returns></returns>
        public double GetParaDValue(FamilyInstance fiIns, string strParaName)
        {   
            // The parameter is read in feet and converted to millimetres.
            double dLengthValue = HYCodeBase.Math.UnitUtility.FeetToMM(WelviVio.Revit.RevitElementExtension.GetParameter(fiIns, strParaName).AsDouble());
            // Anything below 10 mm, including 0 or a negative value, is returned as 0.
            if (dLengthValue < 10)
            {
                dLengthValue = 0;
            }
            return dLengthValue;
        }
        // 获取参数放筋根数值
        public int GetParaINTValue(FamilyInstance fiIns, string strParaName)
        {
            return WelviVio.Revit.RevitElementExtension.GetParameter(fiIns, strParaName).AsInteger();
        }
        protected int GetRebarCnt(double dRebarLayoutDis, double dRebarSpace)
        {
            try
            {
                // The cast truncates toward zero, so a distance of 350 with a spacing of 100 gives
                // 3.
                int nCnt = (int)(dRebarLayoutDis / dRebarSpace);
                // 判断丢眼点，当余数近似等于0的时候，个数减一
                if (HYRGeometry.Geometry.IsEqual(dRebarLayoutDis - nCnt * dRebarSpace, 0, 0.001) && 0 != nCnt)
                {
                    // An exact multiple (within 0.001) drops one position: 300 over 100 gives 3,
                    // which is returned as 2.
                    return --nCnt;
                }
                else if (0 == nCnt)
                {
                    return nCnt;
                }
                return nCnt;
            }
            catch (System.Exception)
            {
            }

            // -1 is reached only if the body throws.
            return -1;
        }

        protected double GetVolume(double dDia, double dLength, int nCnt = 1)
        {
            // This is the volume of nCnt cylinders. Diameter 10, length 1000 and count 2 give π ×
            // 25 × 1000 × 2 ≈ 157080.
            return Math.PI * dDia * dDia / 4 * dLength * nCnt;
        }


        /// <summary>
        /// 获取不同类型墙对应的处理方法
        /// </summary>
        /// <param name="fiIns"></param>
        /// <returns></returns>
        public static TypesRebarBaseInfo GetTypeRebarBaseInfo(FamilyInstance fiIns)
        {
            // The checks run in order and the first family-name substring that matches wins, so a
            // name containing several keys takes the earliest branch.
            if (fiIns.Symbol.FamilyName.Contains(StringTable.StringLookup.SWmYZkA9lr(13718)))
            {
                return new TypeOneRebarInfoManager();
            }
            else if (!fiIns.Symbol.FamilyName.Contains(StringTable.StringLookup.SWmYZkA9lr(13816)) && fiIns.Symbol.FamilyName.Contains(StringTable.StringLookup.SWmYZkA9lr(13998)))
            {
                // This branch needs one key present and another key absent, so names containing
                // both keys fall through to the later checks.
                return new TypeFRebarInfoManager();
            }
            else if (fiIns.Symbol.FamilyName.Contains(StringTable.StringLookup.SWmYZkA9lr(14008)))
            {
                return new TypeSimilyFRebarInfoManager();
            }
            else if (fiIns.Symbol.FamilyName.Contains(StringTable.StringLookup.SWmYZkA9lr(14020)))
            {
                return new TypeLRebarInfoManager();
            }
            else if (fiIns.Symbol.FamilyName.Contains(StringTable.StringLookup.SWmYZkA9lr(14030)))
            {
                return new TypeTRebarInfoManager();
            }
            else if (fiIns.Symbol.FamilyName.Contains(StringTable.StringLookup.SWmYZkA9lr(14040)))
            {
                return new TypeTenRebarInfoManager();
            }
            else if (fiIns.Symbol.FamilyName.Contains(StringTable.StringLookup.SWmYZkA9lr(14050)))
            {
                return new TypeZRebarInfoManager();
            }

            // Unmatched names give null, and callers must check for it before use.
            return null;
        }
        /// <summary>
        /// 获取不同类型墙对应的信息
        /// </summary>
        /// <param name="fiIns"></param>
        /// <returns></returns>
        public static EnumTypeWall GetTypeWallInfo(FamilyInstance fiIns)
        {
            // Same order and keys as the factory above, so the enum value and the subclass agree
            // for any given family.
            if (fiIns.Symbol.FamilyName.Contains(StringTable.StringLookup.SWmYZkA9lr(13718)))
            {
                return EnumTypeWall.EnumOneTypeWall;
            }
            else if (!fiIns.Symbol.FamilyName.Contains(StringTable.StringLookup.SWmYZkA9lr(13816)) && fiIns.Symbol.FamilyName.Contains(StringTable.StringLookup.SWmYZkA9lr(13998)))
            {
                return EnumTypeWall.EnumFTypeWall;
            }
            else if (fiIns.Symbol.FamilyName.Contains(StringTable.StringLookup.SWmYZkA9lr(14008)))
            {
                return EnumTypeWall.EnumSFTypeWall;
            }
            else if (fiIns.Symbol.FamilyName.Contains(StringTable.StringLookup.SWmYZkA9lr(14020)))
            {
                return EnumTypeWall.EnumLTypeWall;
            }
            else if (fiIns.Symbol.FamilyName.Contains(StringTable.StringLookup.SWmYZkA9lr(14030)))
            {
                return EnumTypeWall.EnumTTypeWall;
            }
            else if (fiIns.Symbol.FamilyName.Contains(StringTable.StringLookup.SWmYZkA9lr(14040)))
            {
                return EnumTypeWall.EnumTenTypeWall;
            }
            else if (fiIns.Symbol.FamilyName.Contains(StringTable.StringLookup.SWmYZkA9lr(14050)))
            {
                return EnumTypeWall.EnumZTypeWall;
            }

            // Unmatched names map to EnumKnown, which the enum-based factory turns into null.
            return EnumTypeWall.EnumKnown;
        }
        /// <summary>
        /// 通过类型墙获取Info
        /// </summary>
        /// <param name="typeWall"></param>
        /// <returns></returns>
        public static TypesRebarBaseInfo GetTypeRebarBaseInfo(EnumTypeWall typeWall)
        {
            // This stays null for EnumKnown or any value not listed below.
            TypesRebarBaseInfo typesRebarBaseInfo = null;
            if (EnumTypeWall.EnumOneTypeWall == typeWall)
            {
                typesRebarBaseInfo = new TypeOneRebarInfoManager();
            }
            else if (EnumTypeWall.EnumFTypeWall == typeWall)
            {
                typesRebarBaseInfo = new TypeFRebarInfoManager();
            }
            else if (EnumTypeWall.EnumSFTypeWall == typeWall)
            {
                typesRebarBaseInfo = new TypeSimilyFRebarInfoManager();
            }
            else if (EnumTypeWall.EnumLTypeWall == typeWall)
            {
                typesRebarBaseInfo = new TypeLRebarInfoManager();
            }
            else if (EnumTypeWall.EnumTTypeWall == typeWall)
            {
                typesRebarBaseInfo = new TypeTRebarInfoManager();
            }
            else if (EnumTypeWall.EnumTenTypeWall == typeWall)
            {
                typesRebarBaseInfo = new TypeTenRebarInfoManager();
            }
            else if (EnumTypeWall.EnumZTypeWall == typeWall)
            {
                typesRebarBaseInfo = new TypeZRebarInfoManager();
            }

            return typesRebarBaseInfo;
        }


        // 获取墙体图元转换对应关系
        public Dictionary<Element, int> GetNewTypeWalls_OldWalls { get { return m_dicNewTypeWall_OldWallId; } }
        protected Dictionary<Element, int> m_dicNewTypeWall_OldWallId;   // <转换后的墙，原墙Id>
        

        /// <summary>
        /// 获取族实例插入点坐标以及旋转角度信息
        /// </summary>
        /// <param name="elem"></param>
        /// <param name="ptInsert"></param>
        /// <param name="dAngle"></param>
        protected void GetInsertLoc(Element elem, ref XYZ ptInsert, ref double dAngle)
        {
            // elem must be a FamilyInstance placed by a LocationPoint. Both outputs are
            // overwritten from that point and its rotation.
            FamilyInstance fiIns = elem as FamilyInstance;
            ptInsert = (fiIns.Location as LocationPoint).Point;
            dAngle = (fiIns.Location as LocationPoint).Rotation;
        }

        #region 不同类型改墙源图元时的主要函数，需要根据不同的墙类型点调整规则
        public virtual bool ChangeWallShape(Element elem)
        {
            // The base makes no change and reports success; shape-specific subclasses override
            // this.
            return true;
        }


        #endregion

        #region 静态公共函数-获取族文件中的默认族类型
        /// <summary>
        /// 获取族文件中的默认族类型
        /// </summary>
        /// <param name="strFamilyName">族名</param>
        /// <param name="doc">doc</param>
        /// <returns></returns>
        public static FamilySymbol GetDefaultFiSymbol(string strFamilyName, Document doc)
        {
            // Starts from the family install folder, then appends the family name plus a file
            // suffix taken from the string table.
            string strFullName = CommonMethod.InstallInfo.GetFamilyInstallPath(doc, CommonMethod.FamilyInstallTypeEnum.FamilyCompany, "");
            strFullName = System.IO.Path.Combine(strFullName, strFamilyName + StringTable.StringLookup.SWmYZkA9lr(10264));
            // Whatever the helper finds for this name and path in doc is returned to the caller
            // unchanged.
            FamilySymbol symbol = CommonMethod.FamilyManage.FamilyManageTools.GetFamilyDefaultSymbolType(strFamilyName, strFullName, doc, false);
            return symbol;
        }
        
        #endregion
    }
}
