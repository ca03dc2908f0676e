/*
 * Computes a stirrup volume ratio from two picked elements and places the figures as a text note.
 * The user picks a stirrup element and an overhang element. The manager chosen for the stirrup's
 * type returns the ratio, while the other figures are read from five static fields. All lines are
 * joined under the stirrup's family name. The note is then placed at a third picked point in the
 * active view, using the first TextNoteType in the document. Any exception rolls the note back,
 * and the command still returns Succeeded.
 */
namespace WallDesign.WallRebarInfoCheck
{
    using System;
    using Autodesk.Revit.Attributes;
    using Autodesk.Revit.DB;
    using Autodesk.Revit.UI;
    using Autodesk.Revit.UI.Selection;

    /// <summary>
    /// 计算配箍体积比
    /// </summary>
    [Transaction(TransactionMode.Manual)]
    public class CmdCalStirrupVolumn : IExternalCommand
    {
        /// <summary>
        /// These shared static values are only read here, after GetStirrupRatio returns. This class
        /// never writes them, so they hold whatever was last assigned elsewhere, or 0.
        /// </summary>
        public static double dFirViewLayoutV = 0;
        public static double dSecViewLayoutV = 0;
        public static double StirrupV3Value = 0;
        public static double dCoreRangeArea = 0;
        public static double dConcreteVolume = 0;

        /// <summary>
        /// cal
        /// </summary>
        /// <param name="commandData"></param>
        /// <param name="message"></param>
        /// <param name="elements"></param>
        /// <returns></returns>
        public Autodesk.Revit.UI.Result Execute(ExternalCommandData commandData,
            ref string message,
            ElementSet elements)
        {

            UIDocument activeDoc = commandData.Application.ActiveUIDocument;
            using (Transaction trans = new Transaction(activeDoc.Document, "计算体积比"))
            {
                try
                {
                    // Cancelling a pick throws and lands in the catch below, with nothing to roll
                    // back.
                    Reference redRebar = activeDoc.Selection.PickObject(ObjectType.Element, "请选择第一个配箍");
                    Reference ovrhang = activeDoc.Selection.PickObject(ObjectType.Element, "请选择悬挑部分");

                    if (redRebar == null || ovrhang == null)
                    {
                        return Result.Succeeded;
                    }

                    // as FamilyInstance yields null for elements of any other kind.
                    FamilyInstance redRebarFi = activeDoc.Document.GetElement(redRebar) as FamilyInstance;
                    FamilyInstance ovrhangFi = activeDoc.Document.GetElement(ovrhang) as FamilyInstance;

                    double dPresentratio = ComponentInfoPrepareManager.GetTypesRebarBaseInfoManager(redRebarFi).GetStirrupRatio(redRebarFi
                        , ovrhangFi
                        , 8
                        , 0.002, 20.0);

                    string strWallType = redRebarFi.Symbol.FamilyName;

                    // F4 prints four decimals, so 0.0123456 becomes 0.0123. The actual ratio on
                    // the last line uses default formatting.
                    string strformat = "F4";
                    string str1 = "底层区: " + dFirViewLayoutV.ToString(strformat);
                    string str2 = "顶层区: " + dSecViewLayoutV.ToString(strformat);
                    string str3 = "允许区: " + StirrupV3Value.ToString(strformat);
                    string str4 = "核心区面积: " + dCoreRangeArea.ToString(strformat);
                    string str5 = "核心区体积: " + dConcreteVolume.ToString(strformat);
                    string str6 = "实际体积比: " + dPresentratio;

                    string str = strWallType + "\n" + str1 + "\n" + str2 + "\n" + str3 + "\n"
                        + str4 + "\n" + str5 + "\n" + str6;


                    // The transaction starts only after the ratio is computed, but the placement
                    // point is picked while it is open.
                    trans.Start();
                    // FirstElementId takes whichever text type the collector returns first, so the
                    // note style depends on the document.
                    ElementId TypeElementId = new FilteredElementCollector(activeDoc.Document)
               .OfClass(typeof(TextNoteType)).FirstElementId();

                    XYZ ptView = activeDoc.Selection.PickPoint(ObjectSnapTypes.Centers, "计算体积比");

                    TextNote.Create(activeDoc.Document, activeDoc.ActiveView.Id, ptView
                        , str, TypeElementId);
                    trans.Commit();

                }
                catch (Exception)
                {
                    // The rollback only runs if the exception came after Start, for example when
                    // the placement pick is cancelled.
                    if (trans.HasStarted())
                    {
                        trans.RollBack();
                    }
                }
            }



            return Result.Succeeded;
        }
    }
}
