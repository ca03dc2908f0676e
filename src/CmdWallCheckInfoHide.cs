/*
 * Writes 0 into the "墙长" parameter of two named family types and of their instances in the active
 * view, inside one transaction named "参数隐藏". GetFamilyInstance finds the instances, and a second
 * scan over every FamilySymbol in the document sets the type-level parameter as well. Any
 * exception rolls back both passes together, and the command reports Succeeded either way.
 * CmdWallCheckInfoShow does the same with the value 1.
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
    public class CmdWallCheckInfoHide : IExternalCommand
    {
        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            Document doc = commandData.Application.ActiveUIDocument.Document;
            using (Transaction ts = new Transaction(doc, "参数隐藏"))
            {
                try
                {
                    if (TransactionStatus.Started == ts.Start())
                    {
                        List<Element> eles = new List<Element>();
                        // The flag true asks for an exact type-name match, and instances of both
                        // types are gathered into one list.
                        eles.AddRange(GetFamilyInstance("拉筋剖面及做法", doc, true));
                        eles.AddRange(GetFamilyInstance("拉通筋平面关系及做法", doc, true));
                        foreach (var ele in eles)
                        {

                            var param = ele.GetParameter("墙长");
                            if (param == null)
                                break;
                            param.Set(0);
                        }

                        // This second pass reaches the parameter when it is stored on the type
                        // rather than on the instance; a type without it is skipped.
                        var ss = new FilteredElementCollector(doc).OfClass(typeof(FamilySymbol));
                        foreach (var item in ss)
                        {
                            if (item.Name == "拉筋剖面及做法" || item.Name == "拉通筋平面关系及做法")
                            {
                                var param = item.GetParameter("墙长");
                                if (param != null)
                                {
                                    param.Set(0);
                                }
                            }
                        }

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
        /// Collects instances of every FamilySymbol whose name equals name (isOne true) or contains
        /// it (isOne false), limited to the active view. Several families can share a type name, so
        /// more than one symbol id may match. When none matches, an empty list is returned.
        /// </summary>
        private List<Element> GetFamilyInstance(string name, Document doc, bool isOne = true)
        {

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
                // A fresh collector is built per id because WherePasses narrows the collector it
                // is called on; the view id keeps the result to elements in the active view.
                collector = new FilteredElementCollector(doc, doc.ActiveView.Id);
                FamilyInstanceFilter filter1 = new FamilyInstanceFilter(doc, id);
                eles.AddRange(collector.WherePasses(filter1).ToList());
            }
            return eles;

        }
    }
}
