/*
 * Holds, for one element, the line reference used for dimensioning and the result of projecting
 * onto a curve. DimReferenceComparer lets such entries be compared by the projection parameter
 * alone, so two entries at the same position along the curve count as equal whatever element or
 * reference they carry.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms;
using System.Windows.Media;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using Autodesk.Revit.UI.Events;
using CommonPlaneAssembly;
using CommonBase;
using System.Drawing.Drawing2D;
using System.IO.Ports;
using LinkFtpServer;

namespace WallDesign.WallDetailDim
{
    public class DimReferenceData
    {
        Element m_DimElem = null;
        Reference m_LineRef = null;
        IntersectionResult m_ProjectResult = null;
        public Element DimElem { get => m_DimElem; set => m_DimElem = value; }
        public Reference LineReference { get => m_LineRef; set => m_LineRef = value; }
        public IntersectionResult ProjectResult { get => m_ProjectResult; set => m_ProjectResult = value; }

        public DimReferenceData()
        {

        }
    }

    public class DimReferenceComparer : IEqualityComparer<DimReferenceData>
    {
        /// <summary>
        /// Both entries must have a non-null ProjectResult; equality uses Geometry.IsEqual's
        /// tolerance on the parameters, not exact equality.
        /// </summary>
        public bool Equals(DimReferenceData x, DimReferenceData y)
        {
            if (HYRGeometry.Geometry.IsEqual(x.ProjectResult.Parameter, y.ProjectResult.Parameter))
                return true;
            else
                return false;
        }
        /// <summary>
        /// The hash comes from the parameter formatted to six decimals, so parameters that agree to
        /// six places hash alike.
        /// </summary>
        public int GetHashCode(DimReferenceData obj)
        {
            return obj.ProjectResult.Parameter.ToString("f6").GetHashCode();
        }
    }
}
