/*
 * Finds the hole-annotation table under a picked point in a Revit view, gathers the hole labels
 * and dimension lines lying on it, and rewrites the table's content parameter when the detected
 * bars are consistent. The constructor collects candidate tables once, and UpdataTable then runs
 * FindTableAt, GetRecordedBars, CollectDetectedBars and MergeBars in that order before writing
 * inside a transaction. After construction, errorMessage is only ever appended to, so a later
 * message also carries earlier reasons. Every type lookup goes through
 * GetFamilyInstancesByTypeName, which matches family symbol names and then collects their
 * instances in the view.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using WelviVio.Revit;
using RebarSchedule;
using SeismicCheck;

namespace RebarLayout
{
    internal class RebarLocator
    {
        /// <summary>
        /// Set once in the constructor; every collector and bounding box query in this class uses
        /// this document and view.
        /// </summary>
        Document document;
        View view;
        string errorMessage;
        /// <summary>
        /// Filled once by Initialize, so FindTableAt only sees tables that existed when this object
        /// was created.
        /// </summary>
        List<Element> annotationTables;

        public RebarLocator(Document doc, View view)
        {
            this.document = doc;
            this.view = view;
            this.errorMessage = "";

            Initialize();
        }

        void Initialize()
        {
            //这一部分是获取所有有效元素
            annotationTables = GetFamilyInstancesByTypeName("洞口标注_标注文字", view, true);
        }

        /// <summary>
        /// 检查点位置是否接近表格,如果接近就更新数据
        /// </summary>
        /// <param name="pt"></param>
        public void UpdataTable(XYZ pt)
        {
            // Takes the first table whose view bounding box holds the point; with no hit the user
            // gets a message and nothing is read or written.
            Element element = FindTableAt(pt);
            if (element == null)
            {
                WelviVio.Controls.HYMessageBox.Show("前墙所点击位置不存在洞口标注明细表格，请重新选择已标注门洞大样！");
                return;
            }
            //获取修改前的数值
            List<RebarBar> preInfo = GetRecordedBars(element);
            //获取修改后的数值
            List<RebarBar> curInfo = CollectDetectedBars(element);

            // MergeBars can rewrite the contents of curInfo through ref: -1 means the detected
            // data failed validation, and 1 means curInfo is ready to write back.
            int t = MergeBars(preInfo, ref curInfo);

            if (t == -1)
            {
                WelviVio.Controls.HYMessageBox.Show("洞口标注明细表中存在不规范格式，请按照规范格式重新标注！" + errorMessage);

                return;
            }

            //如果为1，证明需要修改
            if (t == 1)
            {
                using (Transaction transaction = new Transaction(document, "洞口标注更新数据"))
                {
                    try
                    {
                        // The text is written and committed only when Start reports Started;
                        // otherwise the method ends with nothing written and no message.
                        if (TransactionStatus.Started == transaction.Start())
                        {
                            string strData = RebarBar.JoinDesignations(curInfo);

                            element.GetParameter("标注内容").Set(strData);

                            transaction.Commit();
                        }
                    }
                    catch (System.Exception ex)
                    {
                        if (transaction != null)
                        {
                            // Rollback and the failure message happen only for a transaction that
                            // had started, so an exception thrown before Start produces no
                            // message.
                            if (transaction.HasStarted())
                            {
                                transaction.RollBack();

                                WelviVio.Controls.HYMessageBox.Show("洞口标注更新失败：" + ex.Message);
                            }
                        }
                    }
                }
            }
        }


        /// <summary>
        /// 查找点位置所在的表格
        /// </summary>
        Element FindTableAt(XYZ pt)
        {
            foreach (Element element in annotationTables)
            {
                BoundingBoxXYZ box = element.get_BoundingBox(view);
                if (IsPointInBox(pt, box))
                {
                    return element;
                }
            }
            return null;
        }

        bool IsPointInBox(XYZ pt, BoundingBoxXYZ boundingBoxXYZ)
        {
            // The inequalities are strict, so a point exactly on an edge counts as outside, and Z
            // is ignored, so only the point's X and Y in the view matter.
            bool inside = pt.X > boundingBoxXYZ.Min.X && pt.X < boundingBoxXYZ.Max.X && pt.Y > boundingBoxXYZ.Min.Y && pt.Y < boundingBoxXYZ.Max.Y;
            return inside;
        }

        /// <summary>
        /// 读取元素中已记录的数据
        /// </summary>
        List<RebarBar> GetRecordedBars(Element ele)
        {
            // A missing parameter or an empty parse gives an empty list plus appended text; that
            // text is shown only if MergeBars later returns -1.
            Parameter parameter = ele.GetParameter("标注内容");
            if (parameter == null)
            {
                errorMessage = errorMessage + "视图下洞口标注明细数据不存在";

                return new List<RebarBar>();
            }
            List<RebarBar> recordDataList = RebarBar.ParseList(parameter.AsString());
            if (recordDataList == null || recordDataList.Count == 0)
            {
                errorMessage = errorMessage + "视图下洞口标注明细数据不存在";
                recordDataList = new List<RebarBar>();
            }

            return recordDataList;
        }

        /// <summary>
        /// 检查元素是否有新识别出来的数据
        /// </summary>
        List<RebarBar> CollectDetectedBars(Element ele)
        {
            List<RebarBar> dataList = new List<RebarBar>();

            BoundingBoxXYZ boundingBoxXYZ = ele.get_BoundingBox(view);

            List<Element> labelHoleList = new List<Element>();
            List<Element> holList = GetFamilyInstancesByTypeName("AC_预留洞口标注", view, true);
            holList.AddRange(GetFamilyInstancesByTypeName("AC_坑凹标注", view, true));
            foreach (Element label in holList)
            {
                // Each label is expected to have a point location, because .Point is read without
                // a null check.
                XYZ labelPoint = (label.Location as LocationPoint).Point;
                if (IsPointInBox(labelPoint, boundingBoxXYZ))
                {
                    labelHoleList.Add(label);
                }
            }

            //先处理有尺寸标记的，因为会有重名的标记，和重叠的点
            for (int m = 0; m < labelHoleList.Count; m++)
            {
                XYZ mpt = (labelHoleList[m].Location as LocationPoint).Point;
                for (int n = m + 1; n < labelHoleList.Count; n++)
                {
                    XYZ npt = (labelHoleList[n].Location as LocationPoint).Point;
                    // Of two labels closer than 0.03 internal length units, the later one is
                    // dropped and n is stepped back so the next item isn't skipped; for example,
                    // labels at (0,0) and (0.02,0) leave only the first.
                    if (mpt.DistanceTo(npt) < 0.03)
                    {
                        labelHoleList.RemoveAt(n);
                        n--;
                    }
                }
            }

            List<Element> lineList = new List<Element>();

            foreach (Element label in GetFamilyInstancesByTypeName("普通洞口尺寸标注线", view, true))
            {
                BoundingBoxXYZ boundingBoxXYZ2 = label.get_BoundingBox(view);
                // The dimension-line instances kept are those the shared check accepts against the
                // table box with a 0.65 factor.
                if (SeismicChecker.IsMostlyInsideBox(boundingBoxXYZ, boundingBoxXYZ2, 0.65))
                {
                    //获取有交点，在墙上的线
                    lineList.Add(label);
                }
            }

            foreach (Element ele1 in lineList)
            {
                List<XYZ> pts = new List<XYZ>();
                FamilyInstance curveElement = ele1 as FamilyInstance;
                if (curveElement != null)
                {
                    //获取显示参数
                    double width = curveElement.GetParameter("图元宽度").AsDouble();

                    double height = curveElement.GetParameter("图元高度").AsDouble();

                    string content = curveElement.GetParameter("内容").AsString();

                    // Builds the label frame in family-local coordinates, going right by width and
                    // down by height and closing on the origin; for width 2 and height 1 this
                    // gives (0,0),(2,0),(2,-1),(0,-1),(0,0) and four edges.
                    List<XYZ> ptListTest = new List<XYZ>();
                    ptListTest.Add(XYZ.Zero);
                    ptListTest.Add(new XYZ(width, 0, 0));
                    ptListTest.Add(new XYZ(width, -height, 0));
                    ptListTest.Add(new XYZ(0, -height, 0));
                    ptListTest.Add(XYZ.Zero);

                    Transform tf = curveElement.GetTransform();

                    for (int i = 0; i < ptListTest.Count; i++)
                    {
                        // Moves the frame corners into model coordinates so they can be compared
                        // with label locations.
                        ptListTest[i] = tf.OfPoint(ptListTest[i]);
                    }

                    //把 标签外框做成线条
                    List<Curve> curves = new List<Curve>();
                    for (int j = 1; j < ptListTest.Count; j++)
                    {
                        curves.Add(Line.CreateBound(ptListTest[j - 1], ptListTest[j]) as Curve);
                    }

                    //判断是不是在线条中，如果在就算点
                    for (int i = 0; i < labelHoleList.Count; i++)
                    {
                        XYZ pt = (labelHoleList[i].Location as LocationPoint).Point;
                        // A label inside the frame (result 1) is claimed and removed, so each
                        // label counts toward at most one dimension line, the first one in
                        // lineList order that encloses it.
                        if (CommonMethod.CurveUtils.PointInCurves.IsPointInCurves(pt, curves, 0) == 1)
                        {
                            pts.Add(pt);

                            labelHoleList.RemoveAt(i);
                            i--;

                        }
                    }

                    //新的尺寸标记
                    RebarBar record = new RebarBar(content);
                    // The record's positions become the claimed points; MergeBars later requires
                    // its Count to equal this list's length.
                    record.Positions = pts;

                    dataList.Add(record);
                }

            }

            // The labels left unclaimed become one record whose Count equals its number of points
            // and whose diameter comes from no content text.
            List<XYZ> pointList2 = new List<XYZ>();
            foreach (Element item in labelHoleList)
            {
                XYZ pt = (item.Location as LocationPoint).Point;
                pointList2.Add(pt);
            }
            //处理多引出线洞口，
            //先默认把有引出线的点放在前面，没有引出线的在后面
            if (pointList2.Count > 0)
            {
                RebarBar record = new RebarBar();
                record.Positions = pointList2;
                record.Count = pointList2.Count;
                dataList.Add(record);
                // Reversing puts this unclaimed record first and also reverses the order of the
                // dimension-line records, so in MergeBars list2[0] is this record whenever it
                // exists.
                dataList.Reverse();
            }

            return dataList;

        }

        /// <summary>
        /// 为两种查询出来的数据合并
        /// 识别出来的数据为0或数量与点位置不一致时，返回-1，证明输入数据有问题
        /// </summary>
        /// <param name="list1"></param>
        /// <param name="list2"></param>
        /// <returns></returns>
        int MergeBars(List<RebarBar> list1, ref List<RebarBar> list2)
        {
            // Validation runs before merging: a zero total, or any record whose Count differs from
            // its Positions count, returns -1; for example, content giving a count of 3 with 2
            // labels inside its frame fails here.
            if (RebarBar.SumCount(list2) == 0)
            {
                errorMessage = errorMessage + "视图下洞口标注明细数据不存在";
                return -1;
            }

            foreach (RebarBar item in list2)
            {
                if (item.Count != item.Positions.Count)
                {
                    errorMessage = errorMessage + "视图下洞口标注明细数据不规范，请重新查看！";
                    return -1;
                }
            }


            //第一步就是去重合并
            MergeDuplicates(ref list1);
            // Both lists are collapsed by diameter before they are compared, so each list ends up
            // with one record per diameter.
            MergeDuplicates(ref list2);

            //第二步，原始数据都存在原始数据1中，比较的数据存在数据2中
            RebarBar newRecord = FindUnmatchedBar(list1, list2);

            //第一个数据没有直径时，沿用原始数据的直径和等级
            if (list2[0].Diameter == 0)
            {
                list2[0].Diameter = newRecord.Diameter;
                list2[0].Grade = newRecord.Grade;
            }

            return 1;
        }

        /// <summary>
        /// 用于处理重复的数据
        /// </summary>
        /// <param name="listRecord"></param>
        void MergeDuplicates(ref List<RebarBar> listRecord)
        {
            // Merges each later record with the same diameter into the earlier one by summing
            // counts and appending positions, then steps j back to rescan; for example, diameters
            // [12,16,12] with counts [2,1,3] become [12 with 5, 16 with 1]. Grade isn't compared,
            // so the earlier record's grade is kept.
            for (int i = 0; i < listRecord.Count - 1; i++)
            {
                for (int j = i + 1; j < listRecord.Count; j++)
                {
                    if (listRecord[i].Diameter == listRecord[j].Diameter)
                    {
                        //合并这两个数据
                        RebarBar record = listRecord[i];

                        record.Count = record.Count + listRecord[j].Count;

                        listRecord[i].Positions.AddRange(listRecord[j].Positions);

                        listRecord.RemoveAt(j);
                        j--;
                    }

                }
            }

        }

        /// <summary>
        /// 获取原始数据中第一个在新数据里没有相同直径的记录
        /// </summary>
        /// <param name="hole1"></param>
        /// <param name="hole2"></param>
        /// <returns></returns>
        RebarBar FindUnmatchedBar(List<RebarBar> hole1, List<RebarBar> hole2)
        {
            // An empty recorded list yields a blank RebarBar; if every recorded diameter also
            // appears among the detected bars, the first recorded record is returned.
            if (hole1.Count == 0)
            {
                return new RebarBar();
            }

            //循环外面数据
            foreach (RebarBar item1 in hole1)
            {
                bool ifTheSame = false;
                //循环内部数据
                foreach (RebarBar item2 in hole2)
                {
                    if (item1.Diameter == item2.Diameter)
                    {
                        ifTheSame = true;
                        break;
                    }
                }

                if (!ifTheSame)
                {
                    return item1;
                }

            }

            return hole1[0];
        }

        /// <summary>
        /// Matches family symbols anywhere in the document by exact name, or by substring when
        /// reallySame is false, then adds the instances of each matched type in the given view;
        /// several symbols with the same name all contribute. The view parameter hides the field of
        /// the same name.
        /// </summary>
        List<Element> GetFamilyInstancesByTypeName(string strName, View view, bool reallySame = true)
        {
            List<Element> list = new List<Element>();
            //获取族类型
            FilteredElementCollector collector = new FilteredElementCollector(document);
            collector = collector.OfClass(typeof(FamilySymbol));
            List<ElementId> listFamilyType = new List<ElementId>();
            foreach (Element ele in collector)
            {
                if (reallySame)
                {
                    if (ele.Name == strName)
                    {
                        listFamilyType.Add(ele.Id);
                    }
                }
                else
                {
                    if (ele.Name.Contains(strName))
                    {
                        listFamilyType.Add(ele.Id);
                    }
                }
            }

            if (listFamilyType.Count == 0)
            {
                return list;
            }

            foreach (ElementId fatmilyTypeId in listFamilyType)
            {
                collector = new FilteredElementCollector(document, view.Id);
                FamilyInstanceFilter filter = new FamilyInstanceFilter(document, fatmilyTypeId);
                list.AddRange(collector.WherePasses(filter).ToList());
            }
            return list;
        }
    }
}
