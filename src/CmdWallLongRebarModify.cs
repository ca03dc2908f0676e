/*
 * Lets the user redraw groups of long-line rebar detail instances. It loads and activates the
 * rebar family symbol, then loops, asking for three points that define an area. Instances whose
 * location point falls inside that area are collected and their bounding box is padded by 50 mm. A
 * dialog then asks for the bar count and diameter. On confirmation, WallLongRebarChange runs
 * CreateLocLongRebarRec with the symbol inside a transaction whose failures go to
 * MyFailuresPreProcessor, and a RebarLocator updates a table at the box centre. The loop ends when
 * no such instances exist, when none lie inside the area, or when an exception is thrown.
 */
namespace WallDesign
{
    using System;
    using System.Collections.Generic;
    using System.Windows.Forms;
    using Autodesk.Revit.Attributes;
    using Autodesk.Revit.DB;
    using Autodesk.Revit.UI;
    using WallDesign.WallModify;
    using CommonBase;
    using CommonMethod;

    /// <summary>
    /// 墙钢筋重新布置
    /// </summary>
    [Transaction(TransactionMode.Manual)]
    public class CmdWallLongRebarModify : IExternalCommand
    {
        /// <summary>
        /// 墙钢筋重新布置
        /// </summary>
        /// <param name="commandData">ExternalCommandData</param>
        /// <param name="message">message</param>
        /// <param name="elements">ElementSet 提示或者出错时可在出错栏显示的图元集合</param>
        /// <returns>Result</returns>
        public Result Execute(
          ExternalCommandData commandData,
          ref string message,
          ElementSet elements)
        {
            UIDocument activeDoc = commandData.Application.ActiveUIDocument;
            Document doc = activeDoc.Document;

            #region 获取族模板
            // The family file path is built by appending a relative path to the folder returned
            // here.
            string filePath = CommonBase.PubMathMethod.GetBIMIPath(commandData);
            FamilySymbol fs = null;
            // Loading a family changes the document, so it needs its own transaction in Manual
            // mode.
            using (Transaction transView = new Transaction(doc, "加载族模板"))
            {
                transView.Start();
                fs = PubMathMethod.LoadFamilySym(doc, filePath + @"构件\05-结构构件-长线条布钢筋.rfa", "长线条筋实体", "长线条筋实体");
                transView.Commit();
            }

            // A null symbol ends the command with a message, but the result is still Succeeded.
            if (fs == null)
            {
                MessageBox.Show("未找到构件 :05-结构构件-长线条布钢筋.rfa：长线条筋实体");
                return Result.Succeeded;
            }

            // Revit requires a family symbol to be active before instances are placed from it, and
            // activation also needs a transaction.
            if (!fs.IsActive)
            {
                using (Transaction transAct = new Transaction(doc, "激活族类型"))
                {
                    transAct.Start();
                    fs.Activate();
                    transAct.Commit();
                }
            }
            #endregion

            // The loop repeats until a break. Cancelling a PickPoint throws, and the outer catch
            // turns that into a break.
            while (true)
            {
                try
                {
                    #region 选取图中长线条实例
                    // The instances are read again on each pass, so instances created on the
                    // previous pass are included.
                    List<Element> lstEle = Function.GetFiltIdList(doc, "长线条筋实体");

                    if (lstEle.Count == 0)
                    {
                        MessageBox.Show("图中不存在长线条钢筋！");
                        break;
                    }

                    XYZ ptSt = activeDoc.Selection.PickPoint("请选择线条的起始点");
                    XYZ ptEd = activeDoc.Selection.PickPoint("请选择线条的终止点");
                    XYZ ptAxis = activeDoc.Selection.PickPoint("请选择线条的轴");
                    #endregion
                    List<PlatePoint> location = new List<PlatePoint>() { new PlatePoint(ptSt), new PlatePoint(ptEd), new PlatePoint(ptAxis) };

                    #region 创建家族实例
                    // The start-to-end direction is rejected when it is parallel, within the 0.995
                    // factor, to the X or Y axis. For example, start (0,0) and end (10,0) is
                    // rejected, and continue asks for new points. A diagonal pair works as
                    // opposite corners of the area, as the rebuild below shows.
                    if (PlatePoint.IsParallel(location[1] - location[0], new PlatePoint(1, 0, 0), 0.995) || PlatePoint.IsParallel(location[1] - location[0], new PlatePoint(0, 1, 0), 0.995))
                    {
                        MessageBox.Show("起终点的连线和轴向延伸线必须垂直！");
                        continue;
                    }

                    WallLongRebarChange longrebarchange = new WallLongRebarChange(location);

                    // EdgeArr is the polygon used for the containment test below.
                    PlatePoint[] edgeArray = longrebarchange.EdgeArr;

                    List<FamilyInstance> lstFiRebar = new List<FamilyInstance>();
                    // These sentinels are replaced by the first contained point. They are only
                    // used after at least one point has been found.
                    double maxX = -9999999.0;
                    double maxY = -9999999.0;
                    double minX = 9999999.0;
                    double minY = 9999999.0;
                    for (int i = 0; i < lstEle.Count; i++)
                    {
                        FamilyInstance fiRebar = lstEle[i] as FamilyInstance;
                        // Only the insertion point of each instance is tested, not its full
                        // extent.
                        CommonBase.PlatePoint pt = new CommonBase.PlatePoint((fiRebar.Location as LocationPoint).Point);
                        if (PlateLine.IsPointInPolygon(edgeArray, pt))
                        {
                            lstFiRebar.Add(fiRebar);
                            maxX = Math.Max(maxX, pt.x);
                            maxY = Math.Max(maxY, pt.y);
                            minX = Math.Min(minX, pt.x);
                            minY = Math.Min(minY, pt.y);
                        }
                    }

                    // If no instance lies inside the area, the whole command ends rather than
                    // asking again.
                    if (lstFiRebar.Count == 0)
                    {
                        MessageBox.Show("起终点两点必须在钢筋实例包围角点上！");
                        break;
                    }

                    // 50 mm is converted to feet, Revit's internal unit, at 304.8 mm per foot.
                    // This gives about 0.164 ft of padding on every side.
                    double dOffset = Convert.ToDouble(50.0 / 304.8);
                    maxX += dOffset;
                    maxY += dOffset;
                    minX -= dOffset;
                    minY -= dOffset;

                    // The area is rebuilt from the padded box: the start becomes (minX,maxY) and
                    // the end (maxX,minY), with z set to 0. The axis point in location[2] is kept.
                    // For example, points spanning x 1 to 3 and y 2 to 5 give corners
                    // (0.836,5.164) and (3.164,1.836).
                    location[0] = new CommonBase.PlatePoint(minX, maxY, 0);
                    location[1] = new CommonBase.PlatePoint(maxX, minY, 0);
                    longrebarchange = new WallLongRebarChange(location);

                    #region 界面输入钢筋实例信息
                    // The dialog starts with the number of instances found and diameter 25. Num
                    // and Diam are read from p after it closes to build the label, for example 6
                    // and 25 give "6Φ25".
                    RebarStr p = new RebarStr();
                    p.Num = lstFiRebar.Count;
                    p.Diam = 25;
                    ModifyRebar001 form2 = new ModifyRebar001(doc, commandData, ref p);
                    form2.ShowDialog();
                    #endregion

                    // If the dialog is not confirmed, nothing is created and the loop asks for new
                    // points.
                    if (form2.IFcontinue)
                    {
                        longrebarchange.RebarText = p.Num + "Φ" + p.Diam;
                        XYZ ptMid;
                        using (Transaction trans = new Transaction(doc, "创建定位钢筋"))
                        {
                            // Failures raised during creation go to MyFailuresPreProcessor, and
                            // SetClearAfterRollback discards them if the transaction is rolled
                            // back.
                            FailureHandlingOptions failOpt = trans.GetFailureHandlingOptions();
                            MyFailuresPreProcessor failuresPrsr = new MyFailuresPreProcessor();
                            failOpt.SetFailuresPreprocessor(failuresPrsr);
                            failOpt.SetClearAfterRollback(true);
                            trans.SetFailureHandlingOptions(failOpt);
                            try
                            {
                                trans.Start();

                                longrebarchange.CreateLocLongRebarRec(doc, fs);

                                // 提交事务
                                trans.Commit();
                            }
                            catch (Exception)
                            {
                                // A creation error is swallowed after rollback, and the table
                                // update below still runs.
                                if (trans != null && trans.HasStarted())
                                {
                                    trans.RollBack();
                                }
                            }
                        }

                        // Because the padding is symmetric, the centre of the padded box equals
                        // the centre of the contained instance points.
                        ptMid = new XYZ((maxX + minX) / 2, (maxY + minY) / 2, 0);

                        RebarLayout.RebarLocator upDataTable = new RebarLayout.RebarLocator(doc, doc.ActiveView);

                        upDataTable.UpdataTable(ptMid);
                    }
                    #endregion
                }
                catch
                {
                    // Any exception, including a cancelled pick, ends the loop.
                    break;
                }
            }
            return Result.Succeeded;
        }
    }
}
