/*
 * Records a beam's plan path and section size so they can be saved to XML and rebuilt later.
 * InitBZData reads the beam's plan line, keeps its two end points, and reads width and height from
 * the family type. Only the end points, width and height are serialized. BeamPath rebuilds the
 * curve from the end points when none is held.
 */
using Autodesk.Revit.DB;
using CommonBase;
using System;
using System.Linq;
using System.Xml.Serialization;
using UserFamilyAssembly;

namespace WallDesign.WallBZ.LinkElem
{
    [Serializable]
    public class LinkBeamData_BZ : LinkElemData_BZ
    {
        /// <summary>
        /// Set by InitBZData. After deserialization it stays null until BeamPath rebuilds it as a
        /// straight line.
        /// </summary>
        private Curve m_beamPath;

        [XmlIgnore]
        public Curve BeamPath
        {
            get
            {
                if (m_beamPath == null)
                {
                    m_beamPath = Line.CreateBound(WallPathPt_S, WallPathPt_E);
                }
                return m_beamPath;
            }
        }

        private XYZ m_wallPathPt_s;

        [XmlIgnore]
        private XYZ WallPathPt_S
        {
            get { return m_wallPathPt_s; }
            set { m_wallPathPt_s = value; }
        }

        /// <summary>
        /// XmlSerializer writes the private start point through this string, because the XYZ
        /// property itself is ignored.
        /// </summary>
        [XmlElement("WallPathPtS")]
        public string WallPathPtS_Packer
        {
            get { return ReflectionUtils.XmlXYZ.TransformPtToStr(WallPathPt_S); }
            set { WallPathPt_S = ReflectionUtils.XmlXYZ.TransformStrToPt(value); }
        }

        private XYZ m_wallPathPt_e;

        [XmlIgnore]
        private XYZ WallPathPt_E
        {
            get { return m_wallPathPt_e; }
            set { m_wallPathPt_e = value; }
        }

        [XmlElement("WallPathPtE")]
        public string WallPathPtE_Packer
        {
            get { return ReflectionUtils.XmlXYZ.TransformPtToStr(WallPathPt_E); }
            set { WallPathPt_E = ReflectionUtils.XmlXYZ.TransformStrToPt(value); }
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


        public LinkBeamData_BZ(Element linkElem) : base(linkElem)
        {
            InitBZData();
        }

        /// <summary>
        /// Needed by XmlSerializer. Every field stays unset until the packer properties are filled
        /// from XML.
        /// </summary>
        public LinkBeamData_BZ()
        { }

        protected override void InitBZData()
        {
            // Any failure is swallowed, such as a non-family element leaving the cast null or a
            // missing parameter making First throw. Fields not yet assigned keep their defaults.
            try
            {
                var curFaimInst = CurElem as FamilyInstance;
                //拿到二维表达线
                m_beamPath = BeamLocManager.CalBeamLocByPlan(curFaimInst);

                this.WallPathPt_S = m_beamPath.GetEndPoint(0);
                this.WallPathPt_E = m_beamPath.GetEndPoint(1);
                var commonFamilyBean = CommonFamilyBean.Instance(this.m_doc);
                var curFamilyInst = m_curElem as FamilyInstance;
                // The parameter name is looked up per family name, so one key can resolve to a
                // different parameter in each family. The first match on the type is read as a
                // double in Revit internal units.
                var paramName = commonFamilyBean.GetUserParamName(curFamilyInst.Symbol.Family.Name, StringTable.StringLookup.SWmYZkA9lr(5368));
                this.Width = curFamilyInst.Symbol.GetParameters(paramName).First().AsDouble();
                paramName = commonFamilyBean.GetUserParamName(curFamilyInst.Symbol.Family.Name, StringTable.StringLookup.SWmYZkA9lr(5450));
                this.Height = curFamilyInst.Symbol.GetParameters(paramName).First().AsDouble();
            }
            catch (Exception)
            {
            }
        }
    }
}
