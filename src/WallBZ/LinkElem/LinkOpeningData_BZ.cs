/*
 * Reduces a wall opening to a horizontal segment between two points, plus its width and height, so
 * it can be stored as XML and later tested against points and lines. InitBZData fills the two
 * points, the unit direction between them, their midpoint and the size. Each XYZ is serialized
 * through a string packer property. IsPtInElem and IsInLine both test against the PtMin to PtMax
 * segment with a 0.001 tolerance.
 */
using Autodesk.Revit.DB;
using CommonBase;
using CommonMethod;
using System;
using System.Xml.Serialization;

namespace WallDesign.WallBZ.LinkElem
{
    /// <summary>
    /// 对应图元的关联洞口数据，比启linkelem还少信息，是从一个矩形的信息（如族的body中提取出洞口信息）
    /// </summary>
    [Serializable]
    public class LinkOpeningData_BZ : LinkElemData_BZ
    {
        private XYZ m_ptMin;

        [XmlIgnore]
        public XYZ PtMin
        {
            get { return m_ptMin; }
            set { m_ptMin = value; }
        }

        [XmlElement("PtMin")]
        public string PtMin_Packer
        {
            get { return ReflectionUtils.XmlXYZ.TransformPtToStr(PtMin); }
            set { PtMin = ReflectionUtils.XmlXYZ.TransformStrToPt(value); }
        }

        private XYZ m_ptMax;

        [XmlIgnore]
        public XYZ PtMax
        {
            get { return m_ptMax; }
            set { m_ptMax = value; }
        }

        [XmlElement("PtMax")]
        public string PtMax_Packer
        {
            get { return ReflectionUtils.XmlXYZ.TransformPtToStr(PtMax); }
            set { PtMax = ReflectionUtils.XmlXYZ.TransformStrToPt(value); }
        }

        private XYZ m_location;
        [XmlIgnore]
        public XYZ Location
        {
            get { return m_location; }
            set { m_location = value; }
        }

        [XmlElement("Location")]
        public string Location_Packer
        {
            get { return ReflectionUtils.XmlXYZ.TransformPtToStr(Location); }
            set { Location = ReflectionUtils.XmlXYZ.TransformStrToPt(value); }
        }

        private double m_width;
        public double Width
        {
            get { return m_width; }
            set { m_width = value; }
        }

        private double m_height;
        public double Height
        {
            get { return m_height; }
            set { m_height = value; }
        }

        private XYZ m_ptVeFoot;
        [XmlIgnore]
        public XYZ VeFoot
        {
            get { return m_ptVeFoot; }
            set { m_ptVeFoot = value; }
        }

        [XmlElement("VeFoot")]
        public string VeFoot_Packer
        {
            get { return ReflectionUtils.XmlXYZ.TransformPtToStr(VeFoot); }
            set { VeFoot = ReflectionUtils.XmlXYZ.TransformStrToPt(value); }
        }

        /// <summary>
        /// The body is empty because the base constructor's virtual call to InitBZData already
        /// fills this object's data.
        /// </summary>
        public LinkOpeningData_BZ(Element linkElem) : base(linkElem)
        {
        }

        public LinkOpeningData_BZ()
        {
        }

        protected override void InitBZData()
        {
            Opening curOping = CurElem as Opening;
            XYZ ptPostion = XYZ.Zero, ptNormal = XYZ.Zero;
            RevitUtils.GetWallOpeingLocation(ref ptPostion, ref ptNormal, curOping);
            // PtMin takes X and Y from the first point but Z from the second, so both ends sit at
            // one height. For example, a first point of (0,0,1) and a second of (4,0,3) give PtMin
            // (0,0,3).
            PtMin = XYZUtils.SetPointZValue(ptPostion, ptNormal.Z);
            PtMax = ptNormal;
            // This is the unit direction along the opening. With PtMin (0,0,3) and PtMax (4,0,3),
            // it is (1,0,0), and Location becomes (2,0,3).
            VeFoot = (PtMax - PtMin).Normalize();
            this.Location = (PtMin + PtMax) / 2;
            double width = 0, height = 0;
            RevitUtils.GetWallOpeingSize(ref width, ref height, curOping);
            m_width = width;
            m_height = height;
        }

        public override bool IsPtInElem(XYZ pt)
        {
            // Line.CreateBound throws when the two ends are closer than Revit's short-curve
            // tolerance, so a zero-length opening makes this call throw.
            var curLine = Line.CreateBound(this.PtMin, this.PtMax);
            return XYZUtils.GetPtLocAtLine(pt, curLine, true, 0.001);
        }

        public bool IsInLine(Line line)
        {
            // Returns true only when both ends lie on the given line, which means the opening's
            // whole segment lies along it.
            var bolPtMin = XYZUtils.GetPtLocAtLine(PtMin, line, true, 0.001);
            var bolPtMax = XYZUtils.GetPtLocAtLine(PtMax, line, true, 0.001);
            return bolPtMin && bolPtMax;
        }
    }
}
