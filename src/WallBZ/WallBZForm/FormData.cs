/*
 * Holds form settings as XML-serializable values; the Revit point is written as a string element
 * named pt, because Point itself is excluded from serialization.
 */
using CommonBase.ReflectionUtils;
using System.Xml.Serialization;

namespace WallDesign.WallBZ.WallBZForm
{
    [System.Serializable]
    public class FormData
    {

        private double val_01;

        private double val_02;

        private double val_03_1;

        private double val_03_2;

        private double val_04;

        private Autodesk.Revit.DB.XYZ pt01;

        public double ShadeRegionMergeValue { get => val_01; set => val_01 = value; }

        public double NoShadeRegionMergeValue { get => val_02; set => val_02 = value; }

        public double Shade_NoShadeRegionMergeValue { get => val_03_1; set => val_03_1 = value; }

        public double TypeOneModuleValue { get => val_03_2; set => val_03_2 = value; }

        public double TypeOtherModuleValue { get => val_04; set => val_04 = value; }

        [XmlIgnore]
        public Autodesk.Revit.DB.XYZ Point { get => pt01; set => pt01 = value; }

        /// <summary>
        /// Reading or writing StrPT converts through XmlXYZ, so deserializing pt replaces Point.
        /// </summary>
        [XmlElement("pt")]
        public string StrPT
        {
            get
            {
                return XmlXYZ.TransformPtToStr(Point);
            }

            set
            {
                Point = XmlXYZ.TransformStrToPt(value);
            }
        }

        public FormData()
        {
            // A new instance starts at point (10, 10, 10), and deserialization overwrites it when
            // pt is present.
            Point = new Autodesk.Revit.DB.XYZ(10, 10, 10);
        }
    }
}
