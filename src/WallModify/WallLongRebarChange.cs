/*
 * Builds a text-positioning rectangle for a wall longitudinal rebar label and places it as a
 * family instance. The constructor takes two corner points for an axis-aligned rectangle and a
 * third point that decides on which side or corner the text sits. CreateLocLongRebarRec then
 * places the family at the rectangle's top-left corner and copies the size, offset, text and
 * position code into its parameters. RebarText must be assigned between these two steps because
 * the constructor leaves it unset.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using Autodesk.Revit.UI.Events;
using CommonProjectAssembly;
using CommonWallAssembly;
using CommonBaseAssembly;
using CommonBase;
using CommonVersionConflict;

namespace WallDesign.WallModify
{
    public class WallLongRebarChange
    {
        //边线
        public PlatePoint[] EdgeArr;
        public PlatePoint TextP;
        /// <summary>
        /// Values match the PosiType codes chosen in the constructor, running clockwise from top.
        /// </summary>
        public enum TextPosition : int
        {
            eTop = 0,
            eTopRight = 1,
            eRight = 2,
            eBottomRight = 3,
            eBottom = 4,
            eBottomLeft = 5,
            eLeft = 6,
            eTopLeft = 7,
        }
        #region 类成员定义
        private int m_PosiType;         //文字的位置，上、下、左、右
        private PlatePoint m_StP;       //起点
        private string m_RebarText;     //钢筋文本
        private double m_PosDis;        //钢筋文本距离边线的距离
        #endregion
        #region 类成员属性
        public int PosiType
        {
            get
            {
                return m_PosiType;
            }
            set
            {
                m_PosiType = value;
            }
        }
        public PlatePoint StP
        {
            get
            {
                return m_StP;
            }
            set
            {
                m_StP = value;
            }
        }
        public string RebarText
        {
            get
            {
                return m_RebarText;
            }
            set
            {
                m_RebarText = value;
            }
        }
        public double PosDis
        {
            get
            {
                return m_PosDis;
            }
            set
            {
                m_PosDis = value;
            }
        }
        #endregion
        /// <summary>
        /// PList needs at least three points: the first two are opposite corners, the third is
        /// where the label should go.
        /// </summary>
        public WallLongRebarChange(List<PlatePoint> PList)
        {
            //在这里根据线段的信息确定线段的方向和距离
            PlatePoint P1 = PList[0];
            PlatePoint P2 = PList[1];
            double XMax = -9999999;
            double XMin = 9999999;
            double YMax = -9999999;
            double YMin = 9999999;
            for (int i = 0; i < 2; i++)
            {
                XMax = Math.Max(XMax, PList[i].x);
                XMin = Math.Min(XMin, PList[i].x);
                YMax = Math.Max(YMax, PList[i].y);
                YMin = Math.Min(YMin, PList[i].y);
            }
            // Corners run clockwise from top-left: [0] top-left, [1] top-right, [2] bottom-right,
            // [3] bottom-left. E.g. (0,0) and (4,2) give (0,2), (4,2), (4,0), (0,0) with centre
            // (2,1).
            EdgeArr = new PlatePoint[4];
            EdgeArr[0] = new PlatePoint(XMin, YMax, 0);
            EdgeArr[1] = new PlatePoint(XMax, YMax, 0);
            EdgeArr[2] = new PlatePoint(XMax, YMin, 0);
            EdgeArr[3] = new PlatePoint(XMin, YMin, 0);
            PlatePoint SecCen = new PlatePoint((XMin + XMax) / 2.0, (YMin + YMax) / 2.0, 0);
            // The direction from the rectangle centre to the third point, flattened to the XY
            // plane, picks the text position.
            PlatePoint SecCen1 = PList[2] - SecCen;
            SecCen1.z = 0;
            double RotAngle = PlatePoint.GetRotAngle(SecCen1);
            // Eight angle sectors are tested in order; an angle exactly on a shared boundary takes
            // the earlier branch. Side sectors anchor StP at the middle of that edge, corner
            // sectors at the corner itself. The sector for code 2 wraps past zero, so the union of
            // all sectors covers every angle.
            if(RotAngle >= 1.1780972450961724 && RotAngle <= 1.9634954084936207)
            {
                PosiType = 0;
                StP = (EdgeArr[0] + EdgeArr[1]) / 2.0;
            }
            else if(RotAngle >= 0.39269908169872414 && RotAngle <= 1.1780972450961724)
            {
                PosiType = 1;
                StP = EdgeArr[1];
            }
            else if (RotAngle >= 5.890486225480862 || RotAngle <= 0.39269908169872414)
            {
                PosiType = 2;
                StP = (EdgeArr[1] + EdgeArr[2]) / 2.0;
            }
            else if(RotAngle >= 5.105088062083414 && RotAngle <= 5.890486225480862)
            {
                PosiType = 3;
                StP = EdgeArr[2];
            }
            else if(RotAngle >= 4.319689898685965 && RotAngle <= 5.105088062083414)
            {
                PosiType = 4;
                StP = (EdgeArr[2] + EdgeArr[3]) / 2.0;
            }
            else if (RotAngle >= 3.5342917352885173 && RotAngle <= 4.319689898685965)
            {
                PosiType = 5;
                StP = EdgeArr[3];
            }
            else if(RotAngle >= 2.748893571891069 && RotAngle <= 3.5342917352885173)
            {
                PosiType = 6;
                StP = (EdgeArr[3] + EdgeArr[0]) / 2.0;
            }
            else if(RotAngle >= 1.9634954084936207 && RotAngle <= 2.748893571891069)
            {
                PosiType = 7;
                StP = EdgeArr[0];
            }
            // A 15 mm text offset in feet, at 304.8 mm per foot: 15 / 304.8 is about 0.049.
            PosDis = 15 / 304.8;
        }
        /// <summary>
        /// Modifies the document, so it must run inside an open Revit transaction. The instance is
        /// placed at EdgeArr[0] in the active view; for the (0,0)-(4,2) example the two size
        /// parameters get 4 and 2, read from the top edge and the right edge.
        /// </summary>
        public void CreateLocLongRebarRec(Autodesk.Revit.DB.Document doc, Autodesk.Revit.DB.FamilySymbol fsymbol)
        {
            FamilyInstance FInst = doc.Create.NewFamilyInstance(EdgeArr[0].GetXYZ(), fsymbol, doc.ActiveView);
            (FInst as Element).LookupParameter("宽度").Set((EdgeArr[1] - EdgeArr[0]).Length);
            (FInst as Element).LookupParameter("高度").Set((EdgeArr[2] - EdgeArr[1]).Length);
            (FInst as Element).LookupParameter("文本的距离").Set(PosDis);
            (FInst as Element).LookupParameter("文本").Set(RebarText);
            (FInst as Element).LookupParameter("文本的摆放方式").Set(PosiType);
        }
    }
}
