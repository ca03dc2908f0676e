/*
 * Holds the beam, column and wall data collected for one view, together with that view, as one
 * serializable object. It has no logic, and each list stays null until a caller assigns it.
 */
using Autodesk.Revit.DB;
using System;
using System.Collections.Generic;


namespace WallDesign.WallBZ.LinkElem
{
    [Serializable]
    public class LinkElemsData_BZByView
    {
        private List<LinkBeamData_BZ> m_lstLinkBeamData_bz;

        public List<LinkBeamData_BZ> LstLinkBeamData_BZ
        {
            get { return m_lstLinkBeamData_bz; }
            set { m_lstLinkBeamData_bz = value; }
        }

        private List<LinkColumnData_BZ> m_lstLinkColumnData_bz;

        public List<LinkColumnData_BZ> LstLinkColumnData_BZ
        {
            get { return m_lstLinkColumnData_bz; }
            set { m_lstLinkColumnData_bz = value; }
        }

        private List<LinkWallData_BZ> m_lstLinkWallData_bz;

        public List<LinkWallData_BZ> LstLinkWallData_BZ
        {
            get { return m_lstLinkWallData_bz; }
            set { m_lstLinkWallData_bz = value; }
        }

        private Autodesk.Revit.DB.View m_curView;

        public Autodesk.Revit.DB.View CurView
        {
            get { return m_curView; }
            set { m_curView = value; }
        }

        /// <summary>
        /// Parameterless, so XmlSerializer can create the object before filling the lists and view.
        /// </summary>
        public LinkElemsData_BZByView()
        { }
    }
}
