/*
 * Places a family annotation box on a view and fills in its numbering, elevation and size
 * parameters; separately, it places a rotated section-break line family at the end of a given
 * line. A BoxDetail needs its calls in order: DrawBoxDetail creates familyInstance,
 * SetBoxDetailGmtrc sets widthFeet and heightFeet, and only then can SetBoxDetailPrmtrs write them
 * into the instance. Sizes are taken in millimetres and stored in feet. CreatCloudLine builds
 * marker records positioned from the same stored size. WallSectionLine needs its static symbol
 * assigned before drawing, and it reports failures to the log instead of throwing.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using CommonBase;
using CommonMethod;
using HYCodeBase.Math;
using System;
using System.Collections.Generic;
using System.Linq;

namespace WallDesign
{
    //山墙上的对格线，平面图和立面图画的都是上面的对格线
    public class BoxDetail
    {
        public const string FamliyName = "";//门窗编号注释
        public string Prefix { get; set; } = StringTable.StringLookup.SWmYZkA9lr(5656);
        public int Order{ get; set; }
        public string StrNumber{ get; set; }
        public string ElRange { get; set; } = StringTable.StringLookup.SWmYZkA9lr(10888);
        public string LabelLBar { get; set; } = StringTable.StringLookup.SWmYZkA9lr(10918);
        public string LabelHBar { get; set; } = StringTable.StringLookup.SWmYZkA9lr(10932);
        public XYZ ptPut { get; set; }
        /// <summary>
        /// Set only by GetptDrawCntr.
        /// </summary>
        public XYZ PtDrawCntr;
        /// <summary>
        /// 向上取整建筑宽度
        /// </summary>
        public double BoxWidth
        {
            // The getter converts widthFeet, which is in feet, back to millimetres.
            get => widthFeet / UnitUtility.MMToFeet(1.0);
            set
            {
                // Values below 2000 mm are raised to 2000 mm, so widthFeet never holds less than
                // that minimum when written through this property.
                if (value < 2000)
                {
                    widthFeet = UnitUtility.MMToFeet(2000.0000);
                    return;
                }
                widthFeet = UnitUtility.MMToFeet(value);
            }
        }
        public double BoxHeight
        {
            // heightFeet is converted back to millimetres here, as in BoxWidth.
            get => heightFeet / UnitUtility.MMToFeet(1.0);
            set
            {
                // Values below 2200 mm are raised to 2200 mm, as BoxWidth does for 2000 mm.
                if (value < 2200)
                {
                    heightFeet = UnitUtility.MMToFeet(2200.0000);
                    return;
                }
                heightFeet = UnitUtility.MMToFeet(value);
            }
        }
        /// <summary>
        /// High and Wide hold feet, not millimetres, and are filled by SetBoxDetailGmtrc.
        /// </summary>
        public double High { get; set; }
        public double Wide { get; set; }
        public bool IfCloudLineRe { get; set; } = false;
        public bool IfCloudLineNtngh { get; set; } = false;
        public int IfLeftHeader { get; set; }
        /// <summary>
        /// Public fields, so writing them directly skips the minimums applied by the BoxWidth and
        /// BoxHeight setters.
        /// </summary>
        public double widthFeet;
        public double heightFeet;

        public FamilyInstance familyInstance;
        public void DrawBoxDetail(Document doc, XYZ ptPut, View view)
        {
            // Requires at least two entries in CSimWallViewData.familySymbols; the instance is
            // placed at z = 0 in the given view.
            familyInstance = doc.Create.NewFamilyInstance(new XYZ(ptPut.X, ptPut.Y, 0), CSimWallViewData.familySymbols[1], view);
            // Only an X of exactly zero sets the header note to the left side; any other X leaves
            // the family's default.
            if (ptPut.X == 0)//无左邻墙是左侧布置对格线
                ChangeHederDirect(true);
        }
        public void SetBoxDetailPrmtrs(string prefix, int id, string elRange, string labelLBar)
        {
            Order=id;
            ElRange=elRange;
            Prefix=prefix;
            LabelLBar=labelLBar;
            // The number is the prefix followed by the id, for example "M" with 3 gives "M3".
            StrNumber=prefix+id;
            // Each parameter is written only if the family defines it, and only the first match by
            // name is set; familyInstance must already exist from DrawBoxDetail.
            if (!familyInstance.GetParameters("门窗编号").IsEmpty())        familyInstance.GetParameters("门窗编号").First().Set(StrNumber);
            if (!familyInstance.GetParameters("门窗里皮标高").IsEmpty())    familyInstance.GetParameters("门窗里皮标高").First().Set(ElRange);
            if (!familyInstance.GetParameters("门窗下槛标注").IsEmpty())    familyInstance.GetParameters("门窗下槛标注").First().Set(LabelLBar);
            // Width and height go in as feet, which are Revit's internal units; before
            // SetBoxDetailGmtrc has run, both are zero.
            if (!familyInstance.GetParameters("宽度").IsEmpty())            familyInstance.GetParameters("宽度").First().Set(widthFeet);
            if (!familyInstance.GetParameters("高度").IsEmpty())            familyInstance.GetParameters("高度").First().Set(heightFeet);
        }
        /// <summary>
        /// 返回山墙上对格线参数
        /// </summary>
        /// <param name="width"></param>
        /// <param name="height"></param>
        public void SetBoxDetailGmtrc(double width = 2000, double height = 2200)
        {
            // Width is rounded up to a multiple of 200 mm and then 800 mm is added: 2350 becomes
            // 12 × 200 + 800 = 3200. With width 0 the result is 800, which the setter raises to
            // 2000.
            BoxWidth = Math.Ceiling(width / 200) * 200 + 800;
            BoxHeight = height + 800;
            Wide = widthFeet;
            // High exceeds the stored box height by a further 800 mm, while Wide equals the stored
            // width.
            High = heightFeet + UnitUtility.MMToFeet(800);
            GetptDrawCntr();
        }
        /// <summary>
        /// 过梁编号
        /// 云线 量图范围
        /// </summary>
        public List<ErrorOrWarningInfo> CreatCloudLine(ExternalCommandData commandData, Document doc, View view, XYZ setPoint)
        {
            XYZ vdl0 = new XYZ(-1.7, -8.9, 0);
            ErrorOrWarningInfo cloudRe = null;
            ErrorOrWarningInfo cloudNtngh = null;
            List<ErrorOrWarningInfo> list = new List<ErrorOrWarningInfo>();
            // Each enabled flag adds one record centred at half the box width from setPoint; when
            // neither flag is set, the list is empty.
            if (IfCloudLineRe)
            {
                cloudRe = new ErrorOrWarningInfo("dc0b360b-7af4-4655-8bf6-4fd11741c77f", "c175b3cb-776f-4b55-8b4a-727ec074259e", new XYZ(setPoint.X + widthFeet / 2, setPoint.Y - heightFeet + 0.32808398950131235, 0), view, 0.6, "");
                // Both records are then shifted by the same fixed vector vdl0.
                cloudRe.CenterP += vdl0;
                list.Add(cloudRe);
            }
            if (IfCloudLineNtngh)
            {
                cloudNtngh = new ErrorOrWarningInfo("dc0b360b-7af4-4655-8bf6-4fd11741c77f", "605e211c-a086-4369-91d3-abd256a05853", new XYZ(setPoint.X + widthFeet / 2, setPoint.Y - heightFeet / 2, 0), view, 0.6, "");
                cloudNtngh.CenterP += vdl0;
                list.Add(cloudNtngh);
            }
            return list;
        }
        public XYZ GetptDrawCntr()
        {
            // The centre lies half a width right and half a height below the origin, because the
            // box extends downward in Y.
            return PtDrawCntr = new XYZ(widthFeet / 2, -heightFeet / 2, 0);
        }
        /// <summary>
        /// 设置过梁标注在左侧或右侧
        /// </summary>
        private void ChangeHederDirect(bool b)
        {
            if (!familyInstance.GetParameters("是否左侧过梁梁高标注").IsEmpty())
            {
                if (b)
                    familyInstance.GetParameters("是否左侧过梁梁高标注").First().Set(1);
                else
                    familyInstance.GetParameters("是否左侧过梁梁高标注").First().Set(0);
            }
        }
    }
    //墙身大样的珍珠线
    public class WallSectionLine
    {
        #region 项目文件内的族名称和族类型
        /// <summary>
        /// 墙身大样-暗红线
        /// </summary>
        public const string c_strFiSymbolName = "墙身剖断线";
        /// <summary>
        /// 剖面线安装方式
        /// </summary>
        public const FamilyInstallTypeEnum c_installType = FamilyInstallTypeEnum.GroundLocked;
        /// <summary>
        /// 线族Symbol,导入项目时激活
        /// </summary>
        public static FamilySymbol s_fiSymbol;
        #endregion
        public XYZ m_SetPoint { get; set; }

        /// <summary>
        /// 剖断线起点
        /// </summary>
        public XYZ m_sPoint { get; set; }

        /// <summary>
        /// 剖断线终点
        /// </summary>
        public XYZ m_ePoint { get; set; }

        /// <summary>
        /// 原线
        /// </summary>
        public Line m_LineBase { get; set; } = null;
        /// <summary>
        /// Both values are derived once in the constructor from the base line.
        /// </summary>
        private double dLineLength = 0.0;
        private double dRotationAngle = 0.0;

        public WallSectionLine(Line line)
        {
            m_LineBase = line;
            dLineLength = m_LineBase.Length;
            // For a Line, Tessellate gives its two endpoints, so index 0 is the start and index 1
            // is the end.
            m_sPoint = m_LineBase.Tessellate()[0];
            m_ePoint = m_LineBase.Tessellate()[1];
            // The angle XYZUtils.GetRotateAngle reports between the X axis and the line direction,
            // less a quarter turn.
            dRotationAngle = XYZUtils.GetRotateAngle(XYZ.BasisX, m_LineBase.Direction) - Math.PI / 2;
        }
        /// <summary>
        /// 作剖断位置标记
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="view"></param>
        /// <param name="vPoint">平面区域要上移的向量</param>
        public void DrawSectionLine(Document doc, View view, XYZ vPoint)
        {
            try
            {
                // The mark is anchored at the line's end point plus the offset vPoint.
                m_SetPoint = m_ePoint + vPoint;
                // s_fiSymbol must be assigned beforehand; if it is null, the exception thrown is
                // caught below and logged.
                s_fiSymbol.Activate();
                FamilyInstance fi = doc.Create.NewFamilyInstance(XYZ.Zero, s_fiSymbol, view);
                if (!fi.GetParameters("线长").IsEmpty())
                {
                    fi.GetParameters("线长").First().Set(dLineLength);
                }
                //把线族内点旋转到要求的位置
                LocationPoint location = fi.Location as LocationPoint;
                // The rotation is done while the instance still sits at the origin, so turning it
                // about the vertical axis through the origin spins it in place; moving it first
                // would swing it away.
                location.Rotate(Line.CreateBound(XYZ.Zero, (XYZ.BasisZ)), dRotationAngle);
                location.Point = m_SetPoint;
            }
            catch (Exception e)
            {
                // Errors are logged and not rethrown, so callers get no signal that drawing
                // failed.
                LogHelper.WriteLog("墙身大样--珍珠线创建失败", e, false);

            }
        }

    }
}
