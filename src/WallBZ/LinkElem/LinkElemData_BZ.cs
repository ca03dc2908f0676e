/*
 * Base for element data that saves only the element's UniqueId and finds the live Revit element
 * again through a document. After deserialization, ReConstructrData must supply the document
 * before CurElem is read, because the lazy lookup uses m_doc.
 */
using Autodesk.Revit.DB;
using CommonMethod;
using HYRevitCode.XYZUtility;
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace WallDesign.WallBZ.LinkElem
{
    /// <summary>
    /// 关联图元的BZ数据
    /// </summary>
    [Serializable]
    public class LinkElemData_BZ
    {
        private string m_strCurElem_guid;

        public string StrCurElem_Guid
        {
            get { return m_strCurElem_guid; }
            set { m_strCurElem_guid = value; }
        }

        [XmlIgnore]
        protected Element m_curElem;

        [XmlIgnore]
        public Element CurElem
        {
            get
            {
                if (m_curElem == null)
                {
                    // Document.GetElement with a string finds the element by its UniqueId. If
                    // m_doc is still null, this line throws.
                    m_curElem = m_doc.GetElement(StrCurElem_Guid);
                }
                return m_curElem;
            }
        }

        [XmlIgnore]
        protected Document m_doc;

        public LinkElemData_BZ(Element curElem)
        {
            m_curElem = curElem;
            m_strCurElem_guid = curElem.UniqueId;
            m_doc = curElem.Document;
            // This virtual call runs from the constructor, so a subclass's InitBZData override
            // executes before the subclass constructor body.
            InitBZData();
        }

        public LinkElemData_BZ()
        { }

        /// <summary>
        /// 根据Guid重新恢复doc
        /// </summary>
        public void ReConstructrData(Document doc)
        {
            m_doc = doc;
        }

        protected virtual void InitBZData()
        { }

        protected virtual List<Curve> GetElemLstSection()
        {
            return null;
        }

        /// <summary>
        /// 判断点是否在图元中
        /// </summary>
        public virtual bool IsPtInElem(XYZ pt)
        {
            try
            {
                var lstLineHostBound = GetElemLstSection();
                // The point is moved to the height of the first section curve's start, so only its
                // plan position is tested. A null or empty section list throws here and is
                // reported as false.
                XYZ curPt = XYZUtils.SetPointZValue(pt, lstLineHostBound[0].GetEndPoint(0).Z);
                if (XYZUtilityMethod.PointInPloygon(lstLineHostBound, curPt) == -1)
                    return false;
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
