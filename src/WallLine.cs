/*
 * Holds one wall centre line's attributes and converts it between a Revit Line and the PlateLine
 * and CMyLine forms. ToPlateLine and ToCMyLine take a Revit line, record it as CSimLine and copy
 * the X and Y of its two endpoints into the chosen form. The ToLine overloads go the other way,
 * building a bound line at a given elevation. The private endpoints and CSimLine are shared state
 * that ToCMyLine, the CMyLine overload of ToLine and GetAngleToX all overwrite. GetAngleToX reads
 * cMyLine, so cMyLine should be filled before it is called.
 */
using Autodesk.Revit.DB;
using CommonBase;
using CommonMethod;
using System;
using System.Collections.Generic;
using System.Windows;

namespace WallDesign
{
    /// <summary>
    /// 墙线类 由墙中心线围成
    /// </summary>
    public class WallLine
    {
        //唯一标识
        private        string              guid;
        public         string GUID
        {
            get { return guid; }
            set { guid = value; }
        }
        //两个端点
        private        XYZ                 startPoint;
        private        XYZ                 endPoint;
        //与X轴正方向所成夹角
        private        double              angle;
        /// <summary>
        /// AngleToX and DAngle read and write the same angle field, so setting either changes the
        /// other; after construction both read 270 until GetAngleToX runs.
        /// </summary>
        public         double AngleToX
        {
            get { return angle; }
            set { angle = value; }
        }
        //自墙心线往上顺时针旋转与正右方向夹角
        public         double DAngle
        {
            get { return angle; }
            set { angle = value; }
        }
        //墙类型：2：内墙；1：外墙（背墙）
        private        int                 type;
        public         int Typ
        {
            get { return type; }
            set { type = value; }
        }
        //是否关联相同形式的外墙
        private        bool                ifLink;
        public         bool IfLink
        {
            get { return ifLink; }
            set { ifLink = value; }
        }
        //是否保存墙线左侧
        private        bool                ifLSide;
        public         bool IfLSide
        {
            get { return ifLSide; }
            set { ifLSide = value; }
        }
        //是否保存墙线右侧
        private        bool                ifBSide;
        public         bool IfBSide
        {
            get { return ifBSide; }
            set { ifBSide = value; }
        }
        //表示墙线本身长度； FrameLen
        private        double              length;
        public         double m_dLength
        {
            get { return length; }
            set { length = value; }
        }
        //表示墙线与反方向墙线的最近距离；（有可能成为主墙体厚度或非主墙体厚度）
        private        double              distance;
        public         double Distance
        {
            get { return distance; }
            set { distance = value; }
        }
        //标记自由端信息（对墙线的一端，不是“墙端”），若为true表示此端头为自由端；
        private        bool                ifFreeEnd;
        public         bool IfFreeEnd
        {
            get { return ifFreeEnd; }
            set { ifFreeEnd = value; }
        }
        //与其它墙线交叉信息；（初步理解为其他墙线相对此线的位置关系）
        private        int                 crossPoint;
        public         int CrossPoint
        {
            get { return crossPoint; }
            set { crossPoint = value; }
        }
        //ID号
        private        int                 id;
        public         int ID
        {
            get { return id; }
            set { id = value; }
        }
        #region 点线连接的工具类
        //连接模型线
        /// <summary>
        /// 模型线
        /// </summary>
        public         Line                CSimLine;
        /// <summary>
        /// 模型线的REVIT对象
        /// </summary>
        public         Element             CSimLineElement;
        /// <summary>
        /// CommonBase.PlateLine类型
        /// </summary>
        public         PlateLine           plateLine;
        /// <summary>
        /// CommonBase.CMyLine 类型
        /// </summary>
        public         CMyLine             cMyLine;
        /// <summary>
        /// 断面墙线
        /// </summary>
        public         WallSectionLine     SectionLine;
        #endregion
        /// <summary>
        /// 平面墙轮廓线集合
        /// </summary>
        public         List<Line>          Segments;
        /// <summary>
        /// Defaults are angle 270, type 2, free end true, an empty CMyLine and segment list, and a
        /// GUID of 32 hex digits without hyphens (format N), so each instance gets a new
        /// identifier.
        /// </summary>
        public         WallLine()
        {
            DAngle = 270.0;
            Typ = 2;
            IfFreeEnd = true;
            cMyLine = new CMyLine();
            Segments = new List<Line>();
            GUID = Guid.NewGuid().ToString("N");
        }
        public         void ToPlateLine(Line curLine)
        {
            // These initial points only build the object; their x and y are overwritten below,
            // while z stays 0 because the line's Z is never copied.
            plateLine = new PlateLine(new PlatePoint(0.0, 0.0, 0.0), new PlatePoint(1.0, 0.0, 0.0));
            CSimLine = curLine;
            // For a Revit Line, Tessellate returns its two endpoints, so index 0 is the start and
            // index 1 is the end; it is called once per point.
            startPoint = curLine.Tessellate()[0];
            endPoint = curLine.Tessellate()[1];
            plateLine.StP.x = startPoint.X;
            plateLine.StP.y = startPoint.Y;
            plateLine.EndP.x = endPoint.X;
            plateLine.EndP.y = endPoint.Y;
        }
        public         void ToCMyLine(Line curLine)
        {
            // Replaces any existing cMyLine, discarding values held by the old object; only X and
            // Y are kept, which gives a plan projection of the line.
            cMyLine = new CMyLine();
            CSimLine = curLine;
            startPoint = curLine.Tessellate()[0];
            endPoint = curLine.Tessellate()[1];
            cMyLine.Stx = startPoint.X;
            cMyLine.Sty = startPoint.Y;
            cMyLine.Endx = endPoint.X;
            cMyLine.Endy = endPoint.Y;
        }
        public         Line ToLine(PlateLine plateLine, double Z = 0.0)
        {
            // Leaves the instance's fields untouched and ignores the plate points' z, so both ends
            // take the given Z; for example (0,0)-(3,0) with Z=2.5 gives a line from (0,0,2.5) to
            // (3,0,2.5). CreateBound rejects endpoints that coincide or nearly coincide.
            XYZ        xYZ = new XYZ(plateLine.StP.x, plateLine.StP.y, Z);
            XYZ        xYZ2 = new XYZ(plateLine.EndP.x, plateLine.EndP.y, Z);
            return Line.CreateBound(xYZ, xYZ2);
        }
        public         Line ToLine(CMyLine cMyLine, double Z = 0.0)
        {
            // Unlike the PlateLine overload, this one also stores the new endpoints and line in
            // startPoint, endPoint and CSimLine, replacing what ToPlateLine or ToCMyLine set.
            startPoint = new XYZ(cMyLine.GetPoint(bl: true).x, cMyLine.GetPoint(bl: true).y, Z);
            endPoint = new XYZ(cMyLine.GetPoint(bl: false).x, cMyLine.GetPoint(bl: false).y, Z);
            CSimLine = Line.CreateBound(startPoint, endPoint);
            return CSimLine;
        }
        public         void CreatSectionLine(Line cMyLine)
        {
            // Builds a new WallSectionLine from the given line on each call, replacing any
            // previous SectionLine.
            SectionLine = new WallSectionLine(cMyLine);
        }
        public         void GetAngleToX()
        {
            // Rebuilds CSimLine from cMyLine at Z=0 first, so the angle follows cMyLine even if
            // CSimLine was set from another line; the result overwrites the shared angle field, so
            // DAngle changes too.
            ToLine(cMyLine);
            AngleToX = XYZUtils.GetRotateAngle(XYZ.BasisX, CSimLine.Direction);
        }
    }
}
