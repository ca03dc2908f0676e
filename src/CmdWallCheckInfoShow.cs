/*
 * Sets the "墙长" parameter to 1 on the types "拉筋剖面及做法" and "拉通筋平面关系及做法" and on their instances in
 * the active view, in a single transaction named "参数显示". CmdWallCheckInfoHide writes 0 through
 * identical code. Instances come from GetFamilyInstance, and a later scan over all FamilySymbols
 * sets the same parameter at type level. An exception rolls back both passes together, and the
 * command still returns Succeeded.
 */
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using System;
using System.Collections.Generic;
using System.Linq;
using WelviVio.Revit;

namespace WallDesign
{
    [TransactionAttribute(TransactionMode.Manual)]
    public class CmdWallCheckInfoShow : IExternalCommand
    {
        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            Document doc = commandData.Application.ActiveUIDocument.Document;
            using (Transaction ts = new Transaction(doc, "参数显示"))
            {
                try
                {
                    if (TransactionStatus.Started == ts.Start())
                    {
                        List<Element> eles = new List<Element>();
                        // Exact matching (true) is used, so a type whose name only contains these
                        // words is not picked up.
                        eles.AddRange(GetFamilyInstance("拉筋剖面及做法", doc, true));
                        eles.AddRange(GetFamilyInstance("拉通筋平面关系及做法", doc, true));
                        foreach (var ele in eles)
                        {

                            var param = ele.GetParameter("墙长");
                            if (param == null)
                                break;
                            param.Set(1);
                        }

                        // Type parameters are not reached through the instances, so the types are
                        // set separately; a type lacking the parameter is passed over.
                        var ss = new FilteredElementCollector(doc).OfClass(typeof(FamilySymbol));
                        foreach (var item in ss)
                        {
                            if (item.Name == "拉筋剖面及做法" || item.Name == "拉通筋平面关系及做法")
                            {
                                var param = item.GetParameter("墙长");
                                if (param != null)
                                {
                                    param.Set(1);
                                }
                            }
                        }

                        // Committing once makes the instance and type changes a single undo step.
                        ts.Commit();
                    }
                }
                catch (Exception e)
                {
                    if (null != ts && ts.HasStarted())
                    {
                        ts.RollBack();
                    }
                }
            }
            return Result.Succeeded;
        }


        /// <summary>
        /// Builds the list in two stages. First it gathers the ids of all symbols matching name,
        /// exactly or by substring according to isOne. Then it collects the instances of each id in
        /// the active view. If no symbol matches, it returns the empty list at once without
        /// querying the view.
        /// </summary>
        private List<Element> GetFamilyInstance(string name, Document doc, bool isOne = true)
        {

            #region MyRegion
            List<Element> eles = new List<Element>();
            FilteredElementCollector collector = new FilteredElementCollector(doc);
            collector = collector.OfClass(typeof(FamilySymbol));
            List<ElementId> typeid = new List<ElementId>();
            foreach (FamilySymbol item in collector)
            {
                if (isOne)
                {
                    if (item.Name == name)
                    {
                        typeid.Add(item.Id);
                    }
                }
                else
                {
                    if (item.Name.Contains(name))
                    {
                        typeid.Add(item.Id);
                    }
                }
            }
            if (typeid.Count == 0)
            {
                return eles;
            }

            foreach (var id in typeid)
            {
                // Each id gets its own collector, since WherePasses changes the collector it is
                // called on.
                collector = new FilteredElementCollector(doc, doc.ActiveView.Id);
                FamilyInstanceFilter filter1 = new FamilyInstanceFilter(doc, id);
                eles.AddRange(collector.WherePasses(filter1).ToList());
            }
            #endregion


            return eles;

        }
    }
}
