/*
 * Plain record of a rebar specification: count, diameter and grade text, with the grade defaulting
 * to HRB400 when constructed.
 */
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
    public class RebarStr
    {
        public int Num;
        public int Diam;
        public string Grade_Str;//钢筋级别
        public RebarStr()
        {
            Grade_Str = "HRB400";//钢筋级别
        }
    }
}
