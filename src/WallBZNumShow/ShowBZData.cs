/*
 * Groups the instances that share one mark. BZNumber and BZCnt raise PropertyChanged on set, so a
 * bound grid shows new values. LstElem holds the instances themselves, and GetTxtLoc turns an
 * index into that list into the instance's location point. UpdateBZNumberManager keeps BZCnt equal
 * to the number of items in LstElem as it fills both.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using HongYe.Revit;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.InteropServices.WindowsRuntime;
namespace WallDesign.WallBZNumShow
{
    /// <summary>
    /// 保存型号，数量
    /// </summary>
    public class ShowBZData:INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        private string bzNumber;
        private int bzCnt = 0;
        private int bzSortNumber = 0;
        private List<Element> lstElem = null;

        public string BZNumber 
        { 
            get { return bzNumber; }
            set 
            {
                bzNumber = value; if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("BZNumber"));
                }
            }
        }

        public int BZCnt
        {
            get { return bzCnt; }
            set 
            {
                bzCnt = value; if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("BZCnt"));
                }
            }
        }

        /// <summary>
        /// Unlike BZNumber and BZCnt, setting this raises no PropertyChanged.
        /// </summary>
        public int BZSortNumber
        {
            get { return bzSortNumber; }
            set { bzSortNumber = value; }
        }

        /// <summary>
        /// 用于更新索引值
        /// </summary>
        public List<Element> LstElem
        {
            get { return lstElem; }
            set { lstElem = value; }
        }

        /// <summary>
        /// 根据传入的Index获取元素的位置
        /// </summary>
        /// <param name="nTxtIndex">对应的数量索引值</param>
        /// <returns>位置XYZ</returns>
        public XYZ GetTxtLoc(int nTxtIndex)
        {
            // An index at or past the end gives null, as does an instance whose Location is not a
            // LocationPoint, such as a curve-based element.
            if (nTxtIndex >= this.LstElem.Count)
            {
                return null;
            }
            LocationPoint locPt = LstElem[nTxtIndex].Location as LocationPoint;
            return locPt == null ? null : locPt.Point;
        }

        public ShowBZData()
        {
            // The list starts empty rather than null, so Add works without a check.
            lstElem = new List<Element>();
        }
    }
}
