/*
 * Holds the wall reinforcement calculation values in a form XmlSerializer can write and read back.
 * The start and end points are kept out of the XML through XmlIgnore. They travel instead as
 * string elements named PtS and PtE through wrapper properties that convert with XmlXYZ. Each
 * double is a plain read/write property over its private field.
 */
using Autodesk.Revit.DB;
using CommonBase.ReflectionUtils;
using System.Xml.Serialization;

namespace WallDesign.WallBZ.BZNumber
{
    /// <summary>
    /// 用于序列化反序列化钢筋计算书数据
    /// </summary>
    public class WallCalData
    {
        //起点
        private XYZ start;

        //终点
        private XYZ end;

        private double anssA;

        private double ash;

        //轴压比
        private double zhouYaBi;

        //暗柱体积配箍率
        private double nfw;

        //墙身体积配箍率
        private double rcw;

        //暗柱钢筋抗拉强度
        private double mjSteelStren;

        private double hjSteelStren;

        //边缘非约束抗拉强度
        private double vjSteelStren;

        /// <summary>
        /// Marked XmlIgnore, so the start point reaches the XML only as the string of
        /// PtSLoc_Packer.
        /// </summary>
        [XmlIgnore]
        public XYZ PtS
        {
            get { return start; }
            set { start = value; }
        }

        /// <summary>
        /// 用于序列化的XYZ包装属性
        /// </summary>
        [XmlElement("PtS")]
        public string PtSLoc_Packer
        {
            get { return XmlXYZ.TransformPtToStr(PtS); }
            // On reading, XmlSerializer calls this setter with the element text, so PtS is rebuilt
            // from the string; how the text maps to a point is decided by XmlXYZ.
            set { PtS = XmlXYZ.TransformStrToPt(value); }
        }
        [XmlIgnore]
        public XYZ PtE
        {
            get { return end; }
            set { end = value; }
        }

        /// <summary>
        /// 用于序列化的XYZ包装属性
        /// </summary>
        [XmlElement("PtE")]
        public string PtELoc_Packer
        {
            get { return XmlXYZ.TransformPtToStr(PtE); }
            set { PtE = XmlXYZ.TransformStrToPt(value); }
        }

        /// <summary>
        /// None of these doubles carries an XmlElement attribute, so each is written under its
        /// property name; As reads and writes the field anssA.
        /// </summary>
        public double As { get => anssA; set => anssA = value; }
        public double Ash { get => ash; set => ash = value; }
        public double ZhouYaBi { get => zhouYaBi; set => zhouYaBi = value; }
        public double Nfw { get => nfw; set => nfw = value; }
        public double Rcw { get => rcw; set => rcw = value; }
        public double MjSteelStren { get => mjSteelStren; set => mjSteelStren = value; }
        public double HjSteelStren { get => hjSteelStren; set => hjSteelStren = value; }
        public double VjSteelStren { get => vjSteelStren; set => vjSteelStren = value; }
    }
}
