/*
 * Works out rebar figures for one- and two-type walls from the parameters of a Revit family
 * instance: groups of force-bar diameter and count, bar volume for two layout views, and the
 * concrete core area. It can also place the view-based family instance that carries those
 * parameters. Parameters are read by name through GetParameter and the base helpers GetParaDValue,
 * GetRebarCnt and GetVolume. The force-bar count calls the private single-direction helper twice,
 * once for each parameter set. The second-view volume falls back to the first-view calculation
 * unless standard end construction is on, and in the standard case it also adds to the base field
 * m_dV3.
 */
using Autodesk.Revit.DB;
using HYCodeBase.Math;
using WelviVio.Revit;
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace WallDesign.WallRebarInfoCheck
{
    /// <summary>
    /// 一型、二型墙体钢筋信息管理
    /// </summary>
    public class TypeOneRebarInfoManager : TypesRebarBaseInfo
    {
        #region 重写基类方法
        /// <summary>
        /// 获取一二型墙体 力学钢筋类型和数量
        /// </summary>
        /// <param name="fiIns"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override List<Dictionary<double, int>> GetTypesForceRebarDia_Cnt(FamilyInstance fiIns)
        {
            // A null instance gives null rather than an empty list, so callers must check for
            // both.
            if (null == fiIns) { return null; }
            List <Dictionary<double, int>> result = new List<Dictionary<double, int>> ();

            //暗柱（4）
            int iBarnTotalCnt = 4;

            //端柱（4）
            int iStd = fiIns.GetParameter("端柱左侧是否采用标准端柱？").AsInteger();
            // The running total starts at 4 and grows only from flags equal to 1; any other stored
            // value adds nothing.
            if (iStd == 1)
            {
                iBarnTotalCnt += 4;
            }

            int iStdArcColsType = fiIns.GetParameter("端柱左侧是否扩展？").AsInteger();
            if (iStdArcColsType == 1)
            {
                // Each extension on the left adds four bars, so two extensions add 8.
                int iHCol = fiIns.GetParameter("端柱左侧扩展数量(个)").AsInteger();
                iBarnTotalCnt += 4* iHCol;
            }

            int iStdExt = fiIns.GetParameter("扩展端柱标准构造是否采用大样十一？").AsInteger();
            if (iStdExt == 1)
            {
                iBarnTotalCnt += 2;
            }
            //暗柱（4）
            iStd = fiIns.GetParameter("端柱右侧是否采用标准端柱？").AsInteger();
            if (iStd == 1)
            {
                iBarnTotalCnt += 4;
            }

            iStdArcColsType = fiIns.GetParameter("端柱右侧是否扩展？").AsInteger();
            if (iStdArcColsType == 1)
            {
                int iHCol = fiIns.GetParameter("端柱右侧扩展数量(个)").AsInteger();
                iBarnTotalCnt += 4 * iHCol;
            }

            // The same detail-eleven flag is read again for the right side, so when it is set it
            // adds 2 here and 2 above, 4 in total.
            iStdExt = fiIns.GetParameter("扩展端柱标准构造是否采用大样十一？").AsInteger();
            if (iStdExt == 1)
            {
                iBarnTotalCnt += 2;
            }

            //墙身计算
            int iWallTotalCnt = iBarnTotalCnt;
            //暗柱
            int iBarnHCount = GetTypesForceRebarDia_CntInSingleDir(fiIns,true);
            //墙身（暗柱水平方向总数量）
            int iWidthByBarnInNum = fiIns.GetParameter("暗柱宽度受力钢筋直径(mm)").AsInteger();
            //端柱
            int iColCount = GetTypesForceRebarDia_CntInSingleDir(fiIns, false);  
            int iColDia = fiIns.GetParameter("端柱宽度受力筋直径(mm)").AsInteger();
            // Each entry is a one-pair dictionary keyed by diameter in mm (the integer is widened
            // to double). It is added only when both count and diameter are positive, so the list
            // may hold zero to three items.
            if (iBarnHCount > 0 && iWidthByBarnInNum > 0)
            {
                Dictionary<double, int> dicRebarInfo = new Dictionary<double, int>() ;
                dicRebarInfo.Add(iWidthByBarnInNum,iBarnHCount);
                result.Add(dicRebarInfo);
            }
            if(iColCount>0 && iColDia> 0)
            {
                Dictionary<double, int> dicRebarInfo = new Dictionary<double, int>();
                dicRebarInfo.Add(iColDia , iColCount);
                result.Add(dicRebarInfo);
            } 

            // Worked case: both sides standard and nothing else set gives a total of 4+4+4 = 12.
            // If the helper returns 6 and 4, the remaining 2 bars are listed under the wall
            // distribution-bar diameter. A zero or negative remainder adds no entry.
            int restCount = iWallTotalCnt-iBarnHCount-iColCount ;
            if (restCount > 0)
            {
                int iRestWRenGBine = fiIns.GetParameter("墙身分布筋直径(mm)").AsInteger();
                Dictionary<double, int> dicRebarInfo = new Dictionary<double, int>();
                dicRebarInfo.Add(iRestWRenGBine, restCount);
                result.Add(dicRebarInfo);
            }   

            return result;
        }
        /// <summary>
        /// 重载方法，获取F1视图下墙身计算的单侧的水平钢筋合计（规格 和数量）
        /// </summary>
        /// <param name="fiIns"></param>
        /// <param name="dStirrupDis2Edge"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override double GetFirViewLayoutTypeV(FamilyInstance fiIns, double dStirrupDis2Edge = 20)
        {          //已知 暗柱沿排布方向钢筋图元是（垂直方向）斜向延伸的 那么 对应的 墙身图元 
                   //方向就相反 exmple:（一字型墙体（注：在此特指一型，二型墙体） 端柱 a × b ） 则 墙身 b × a 

            
            double dWidthInEdit = GetParaDValue(fiIns, "墙身根数计算宽度B"); //暗柱
            double dHeigthInEdit = GetParaDValue(fiIns, "墙身根数计算高度H");//暗柱
            // S1 spaces the bars counted across width B, and S2 spaces those counted across height
            // H.
            double dHRebarSpace = GetParaDValue(fiIns, "墙身水平分布筋设计间距S1");//暗柱
            double dVRebarSpace = GetParaDValue(fiIns, "墙身竖向分布筋设计间距S2");//暗柱

            //墙身滴筋 四周均为暗柱，计算方向同暗柱。
            int iWRebarL1Num = fiIns.GetParameter("墙身水平分布筋规格(mm)").AsInteger();
            int iWRebarVNum = fiIns.GetParameter("墙身竖向分布筋规格(mm)").AsInteger();
            // The horizontal spec gives the diameter of the perimeter bar. When it is zero or
            // negative, the vertical spec is used instead.
            int iWRebarKeyRadis = iWRebarL1Num;
            if (iWRebarKeyRadis <= 0)
            { iWRebarKeyRadis = iWRebarVNum; }
            //砼空心矩形 周长 L = 2 × （ 墙身根数计算宽度B + 墙身根数计算高度H - 2d）
            double dWRebarLenght = 2 * (dWidthInEdit + dHeigthInEdit- 2 * dStirrupDis2Edge);
            //砼空心矩形总体积 V1 =（pi×d② /4 × L）×1根数
            double dV1 = GetVolume(iWRebarKeyRadis, dWRebarLenght);

            //水平横向 计算长度 = 墙身根数计算高度H
            int iHAmount = GetRebarCnt(dWidthInEdit - 2* dStirrupDis2Edge, dHRebarSpace);
            //砼空心矩形总体积 V1 =（pi×d② /4 × L）×1根数
            double dV2 = GetVolume(iWRebarVNum, dHeigthInEdit, iHAmount);
            //垂直纵向 计算长度 = 墙身根数计算宽度B
            int iVAmount = GetRebarCnt(dHeigthInEdit - 2*dStirrupDis2Edge, dVRebarSpace);
            //砼空心矩形总体积 V1 =（pi×d② /4 × L）×1根数
            double dV3 = GetVolume(iWRebarVNum, dWidthInEdit, iVAmount);
            // Example with B=400, H=300 and edge distance 20: the perimeter length is
            // 2×(400+300−40) = 1320. The bars of length H are counted over 400−40 = 360 at spacing
            // S1, and the bars of length B over 300−40 = 260 at spacing S2. Both sets use the
            // vertical spec diameter, and the three volumes are summed.
            return dV1+dV2+dV3;
        }

        /// <summary>
        /// 一二型视图F1 布置图下 墙身钢筋计算
        /// </summary>
        /// <param name="fiIns"></param>
        /// <param name="dWallRebarDia"></param>
        /// <param name="dStirrupDis2Edge"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override double GetSecViewLayoutTypeV(FamilyInstance fiIns,  double dWallRebarDia, double dStirrupDis2Edge = 20)
        {
            double dWidthInEdit = GetParaDValue(fiIns, "墙身根数计算宽度B"); //暗柱
            double dHeigthInEdit = GetParaDValue(fiIns, "墙身根数计算高度H");//暗柱
            double dHRebarSpace = GetParaDValue(fiIns, "墙身水平分布筋设计间距S1");//暗柱
            double dVRebarSpace = GetParaDValue(fiIns, "墙身竖向分布筋设计间距S2");//暗柱

            int iVRebarL1Num = fiIns.GetParameter("墙身竖向分布筋规格(mm)").AsInteger();

            // Only a flag value of 1 takes the standard branch; every other value reuses the
            // first-view result.
            int iColIsUseStandard = fiIns.GetParameter("墙身端头构造是否采用标准构造?").AsInteger();
            if (iColIsUseStandard == 1)//墙身构造
            {          
                //划窗计算（如有）详见说明要求3
                double dDropMount = dHeigthInEdit + (dWidthInEdit - dStirrupDis2Edge) * 2;
                //砼空心矩形总体积 V1 =（pi×d② /4 × L）×1根数
                double dV1 = GetVolume(dWallRebarDia, dDropMount);
                // The drop-bar volume is accumulated into the shared base field m_dV3 rather than
                // returned. Each call adds to it again, so repeated calls on one object keep
                // growing it. With B=400, H=300 and edge distance 20, the length is 300+(400−20)×2
                // = 1060.
                m_dV3 = m_dV3 +dV1;
                // Unlike the first view, the counts here use the full B and H, not reduced by the
                // edge distance, and the horizontal count gets one extra bar.
                int iHAmount = GetRebarCnt(dWidthInEdit, dHRebarSpace)+1;

                //垂直
                //砼空心矩形总体积 V1 =（pi×d② /4 × L）×1根数
                double dV2 = GetVolume(iVRebarL1Num, dHeigthInEdit,iHAmount);
                //垂直
                int iVAmount= GetRebarCnt(dHeigthInEdit, dVRebarSpace);
                //砼空心矩形总体积 V1 =（pi×d② /4 × L）×1根数
                double dV3 = GetVolume(iVRebarL1Num, dWidthInEdit, iVAmount);
                // Only the two distribution-bar volumes are returned; the drop-bar volume goes
                // only to m_dV3.
                return dV2 + dV3 ;
            }
            else
            {
                // The wall-rebar diameter argument is not used on this path.
                return  GetFirViewLayoutTypeV(fiIns, dStirrupDis2Edge);
            }
        }
        /// <summary>
        /// 重载方法 一型 二型 混凝土核心区面积 计算
        /// </summary>
        /// <param name="fiInsViewLayout"></param>
        /// <param name="dStirrupDis2Edge"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override double GetCoreRangeArea(FamilyInstance fiInsViewLayout, double dStirrupDis2Edge = 20)
        {
            double dWidthInEdit = GetParaDValue(fiInsViewLayout, "墙身根数计算宽度B"); //暗柱
            double dHeigthInEdit = GetParaDValue(fiInsViewLayout, "墙身根数计算高度H");//暗柱
            //混凝土核心区面积（mm²）
            double dHor= dHeigthInEdit - 2 * dStirrupDis2Edge;
            double dVer = dWidthInEdit - 2 * dStirrupDis2Edge;
            // Both sides are reduced by twice the edge distance, so B=400 and H=300 with 20 give
            // 360×260 = 93600 mm².
            return dHor* dVer;
        }
        #endregion
        #region 私有方法
        /// <summary>
        /// 计算墙身单侧主筋钢筋总个数（wpf 界面）
        /// </summary>
        /// <param name="fiIns"></param>
        /// <param name="isBarnOrCols">暗柱或者端柱</param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private int GetTypesForceRebarDia_CntInSingleDir(FamilyInstance fiIns,bool isBarnOrCols)
        {
            // isBarnOrCols changes only which vertical-count parameter is read further down. The
            // base count and its additions are the same for both kinds.
            int iCount = 2; //暗柱，端柱 参数一样
            int iIsRebarLabel1 = fiIns.GetParameter("边缘构件区域范围是否显示？").AsInteger();
            if (iIsRebarLabel1 == 1) //暗柱
            {
                iCount = iCount + 2;
            }
            // Only left-side extensions are counted here, at two bars each.
            int iIsStdArcCols1 = fiIns.GetParameter("端柱左侧是否扩展？").AsInteger();
            if (iIsStdArcCols1 == 1) //端柱左侧
            {
                int hw1 = fiIns.GetParameter("端柱左侧扩展数量(个)").AsInteger();
                iCount = iCount + hw1 * 2;
            }
            int iIsStdArcCols2 = fiIns.GetParameter("端柱底部高度的扩展区范围是否显示？").AsInteger();
            if (iIsStdArcCols2 == 1)
            {
                iCount = iCount + 1;
            }
            //竖筋根数
            int  ncol1 = 2;
            // Starts from the wall vertical count and switches to the end-column vertical count
            // when the flag is false.
            int  imenth1 = fiIns.GetParameter("墙身竖向分布筋根数").AsInteger();
            if (isBarnOrCols == false)
            {
                imenth1 = fiIns.GetParameter("端柱竖向分布筋根数").AsInteger();
            }
            // A vertical count of zero makes the whole result 0, so the caller skips that diameter
            // entry.
            if (imenth1 == 0) {
                return 0; 
            }
            //计算结果
            int num1 = iCount + (imenth1 - 1) * ncol1;
            // Each vertical bar after the first adds two, so a base of 2 with 3 vertical bars
            // gives 2+2×2 = 6.
            return num1;
        }
        /// <summary>
        /// 族创建 一型族
        /// </summary>
        /// <param name="view">视图</param>
        /// <param name="ptInsert">插入点</param>
        /// <param name="dB">柱b宽</param>
        /// <param name="dH">柱h宽</param>
        /// <param name="dAngle">旋转角度</param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static Element CreateTypeOneElem(View view, XYZ ptInsert, double dB, double dH, double dAngle)
        {
            //获取暗墙体族类型
            try
            {
                string typeName = "OneConstZoneFamSymbolName";//柱一二型族一级名称
                // The symbol is looked up from a fixed key string by the base GetDefaultFiSymbol.
                FamilySymbol fSybol20 = GetDefaultFiSymbol(typeName,view.Document );
                //创建一二型族族
                FamilyInstance fIns = view.Document.Create.NewFamilyInstance(ptInsert , fSybol20, view);
                //旋转角度
                XYZ pt2 = ptInsert + view.ViewDirection * 5;
                // The axis runs through the insertion point along the view direction, so the
                // element turns in the view plane. Its length of 5 is in Revit internal feet, and
                // RotateElement takes the angle in radians.
                Line axis1 = Line.CreateBound(ptInsert, pt2);
                ElementTransformUtils.RotateElement(view.Document, fIns.Id, axis1, dAngle);
                //设置族参数B H
                fIns.GetParameter("墙身根数计算宽度B").Set(UnitUtility.MMToFeet(dB));
                fIns.GetParameter("墙身根数计算高度H").Set(UnitUtility.MMToFeet(dH));

                return fIns;
            }
            catch (Exception)
            {
                // Any failure, including a missing symbol or parameter, or a call made with no
                // open transaction, ends here and gives null.
                return null;
            }
        }
        #endregion
    }
}
