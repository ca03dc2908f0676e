/*
 * Groups the elements of a closed curve loop with the loop's points, so one object can carry both
 * sets between the steps that use the loop.
 */
using Autodesk.Revit.DB;
using HYRevitCode.XYZUtility;
using System.Collections.Generic;

namespace WallDesign.WallDetailDim
{
    public class WallBYGJCurveLoopData
    {
        List<Element> m_CvLoopElems = null;
        List<XYZ> m_CvLoopPts = null;

        public List<Element> CvLoopElems { get => m_CvLoopElems; set => m_CvLoopElems = value; }
        public List<XYZ> CvLoopPts { get => m_CvLoopPts; set => m_CvLoopPts = value; }

        public WallBYGJCurveLoopData()
        {
        }
    }
}
