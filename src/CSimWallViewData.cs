/*
 * Holds shared static state for the wall detailing tools and fills it from an open document.
 * InitialCSimWallSet runs four steps in order. It loads family symbols into static slots, creates
 * a black line style, and wraps plan views whose names end with one suffix as CSimInView objects.
 * It then records drafting views whose names end with another suffix as CSimWallView entries.
 * Because results live in static fields, all instances share them and each run replaces what an
 * earlier run stored. PromptNoRange builds a message listing floors.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Autodesk.Revit.DB;
using CommonBase;
using CommonWallAssembly;
using WelviVio.Revit;

namespace WallDesign
{
    public class CSimWallViewData
    {
        /// <summary>
        /// Root folder prepended to the family paths in LoadFamories by plain concatenation, so it
        /// must end with a path separator.
        /// </summary>
        public string SoftPath { get; set; }

        public const string m_strNameView = "标高边缘构件详图";
        public const string m_strNameViewOld = "标高剪力墙平法施工图";    //老版本的名称，为了兼容
        public const string m_StrRule = "S07_墙配筋平面";
        public const string m_StrLineStyleName = "S-Wall-Details";      //复核墙原有构件的线样式

        /// <summary>
        /// LoadFamories fills indexes 0 and 1 of these fourteen slots.
        /// </summary>
        public static FamilySymbol[] familySymbols = new FamilySymbol[14]; //墙身所有插入族

        public static List<CSimInView> s_lisVieWallDrw;  //所有墙边绘图
        public static List<CSimWallView> s_lisVieWallDtl;//所有剪力墙边节点详图集

        public static GraphicsStyle styleShdwLine = null;     //造型线     
        public static List<WallPlotFloorInfo> WallInfos = null; //墙数据（和墙身通用）
        
        /// <summary>
        /// 初始化CSimWallSet  
        /// </summary>
        /// <param name="doc"></param>
        public void InitialCSimWallSet(Document doc)
        {
            // The two setup steps catch and log their own exceptions, so view collection still
            // runs after a failed family load or style creation.
            LoadFamories(doc);
            CreateGraphicStyle("造型线", doc);

            GetAllWallDrwInstnc(doc);    //获得文档 doc 中所有剪力墙墙边绘图视图
            GetAllWallDtlInstnc(doc);
        }

        /// <summary>
        /// 获得 文档doc 中所有剪力墙边构件绘图视图
        /// </summary>
        /// <param name="doc"></param>
        public void GetAllWallDrwInstnc(Document doc)
        {
            var lis = GetLisDrwView(doc);
            // The static list is replaced rather than appended to, so repeated calls don't
            // duplicate views.
            s_lisVieWallDrw = new List<CSimInView>();
            CSimInView curCSimView = null;
            for (int i = 0; i < lis.Count; i++)
            {
                curCSimView = new CSimInView(doc, lis[i]);
                s_lisVieWallDrw.Add(curCSimView);
            }
        }

        /// <summary>
        /// 获得 文档doc 中所有剪力墙边构件详图视图
        /// </summary>
        /// <param name="doc"></param>
        public void GetAllWallDtlInstnc(Document doc)
        {
            var lis = NewGetLisDtlView(doc);
            s_lisVieWallDtl = new List<CSimWallView>();
            CSimWallView curCSimView = null;
            for (int i = 0; i < lis.Count; i++)
            {
                // Only the view and its name are filled in for each drafting view.
                curCSimView = new CSimWallView();
                curCSimView.m_DetailView = lis[i];
                curCSimView.NameView = lis[i].Name;
                s_lisVieWallDtl.Add(curCSimView);
            }
        }

        /// <summary>
        /// Appends each entry, a floor suffix and a separator after a fixed prefix, then a closing
        /// phrase after the last entry; e.g. ["3","5"] gives prefix, 3, suffix, 5, suffix, then the
        /// closing phrase. An empty list returns null rather than a message, so callers test for
        /// null.
        /// </summary>
        public static System.Text.StringBuilder PromptNoRange(List<string> RangeCrts)
        {
            StringBuilder str = new StringBuilder("以下");

            for (int i = 0; i < RangeCrts.Count; i++)
            {
                str.Append(RangeCrts[i]);
                str.Append("层、");
                if (i == RangeCrts.Count - 1)
                {
                    str.Append("墙身平法图未定义！");
                }
            }
            if (RangeCrts.IsEmpty()) str = null;
            return str;
        }


        //////////////////////////////////////////////////////////////////////
        //*****************************私有*********************************//
        //////////////////////////////////////////////////////////////////////

        private void LoadFamories(Document doc)
        {
            // A throw stops the rest of this block: failing on the first lookup leaves all later
            // symbols unset, and only the message is logged.
            try
            {
                WallSectionLine.s_fiSymbol = RevitFuc.GetFamilySymbol(doc, "构件连接线", CommonMethod.FamilyInstallTypeEnum.OnceInto);
                IndRngBox.s_fiSymbol = RevitFuc.GetFamilySymbol(doc, "标注注写引线框", CommonMethod.FamilyInstallTypeEnum.OnceInto);
                CSimWallViewData.familySymbols[0] = PubMathMethod.LoadFamilySym(doc, SoftPath + @"Family\Wall\参数化边缘构件标注\边缘构件编号_列表注写.rfa", "边缘构件编号_列表注写", "边缘构件编号_列表注写");
                CSimWallViewData.familySymbols[1] = PubMathMethod.LoadFamilySym(doc, SoftPath + @"Family\Wall\线条标注\构件连接线.rfa", "构件连接线", "构件连接线");
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex.Message, null, false);
            }
        }

        /// <summary>
        /// 创建线样式“造型线”（Shadow） 如果没有 创建并设置线样式
        /// </summary>
        /// <param name="doc"></param>
        private void CreateGraphicStyle(string name, Document doc)
        {
            try
            {

                // Black (0,0,0) is passed to RevitFuc.CreateGraphicsStyle, and the returned style
                // is kept in the static styleShdwLine.
                CSimWallViewData.styleShdwLine = RevitFuc.CreateGraphicsStyle(doc, new Color(0, 0, 0), name);

            }
            catch (Exception ex)
            {
                LogHelper.WriteLog("创建线样式“造型线”错误", ex, false);
            }
        }

        /// <summary>
        /// 根据配筋楼层过滤绘图视图
        /// </summary>
        /// <param name="doc"></param>
        private List<View> GetLisDrwView(Document doc)
        {
            //获得所有父墙边绘图视图
            FilteredElementCollector collector = new FilteredElementCollector(doc);
            // The class filter keeps plan views only; the name suffix test below is the actual
            // selection rule, so renaming a view drops it from processing.
            collector.OfCategory(BuiltInCategory.OST_Views).OfClass(typeof(ViewPlan));

            List<View> lis = new List<View>();

            foreach (ViewPlan view in collector)
            {
                if (view.Name.EndsWith("平法施工图"))
                {
                    lis.Add(view);
                }
            }
            return lis;
        }

        /// <summary>
        ///根据配筋楼层过滤详图视图
        /// </summary>
        /// <param name="doc"></param>
        private List<View> NewGetLisDtlView(Document doc)
        {
            //获得所有平法编辑详图视图
            FilteredElementCollector collector = new FilteredElementCollector(doc);
            // Same pattern for drafting views, selected by a different name suffix.
            collector.OfCategory(BuiltInCategory.OST_Views).OfClass(typeof(ViewDrafting));

            List<View> lis = new List<View>();

            foreach (ViewDrafting view in collector)
            {
                if (view.Name.EndsWith("平法编辑"))
                {
                    lis.Add(view);
                }
            }
            return lis;
        }

    }
   
}
