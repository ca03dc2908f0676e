using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;

namespace CommonMethod
{
    /// <summary>Whole member-drawing tools the commands hand over to.</summary>
    public static class Function
    {
        /// <summary>The member's size, which the brush leaves to each member.</summary>
        private static readonly string[] MemberSize = { "宽度", "高度" };

        /// <summary>
        /// Eyedropper and brush: the first picked member symbol (an 暗柱 or 连梁 family instance)
        /// gives its reinforcement parameters, and every member of the same family picked after it
        /// takes them, one transaction each, until Esc.
        /// </summary>
        public static void DataBrush(Document doc, UIDocument uidoc, ExternalCommandData commandData)
        {
            FamilyInstance source;
            try
            {
                source = doc.GetElement(uidoc.Selection.PickObject(ObjectType.Element, "请选择源构件")) as FamilyInstance;
            }
            catch (Autodesk.Revit.Exceptions.OperationCanceledException)
            {
                return;
            }
            if (!IsMember(source))
                return;
            List<Parameter> data = source.Parameters.Cast<Parameter>()
                .Where(p => p.HasValue && !MemberSize.Contains(p.Definition.Name)).ToList();
            while (true)
            {
                FamilyInstance target;
                try
                {
                    target = doc.GetElement(uidoc.Selection.PickObject(ObjectType.Element, "请选择目标构件")) as FamilyInstance;
                }
                catch (Autodesk.Revit.Exceptions.OperationCanceledException)
                {
                    return;
                }
                if (target == null || target.Id == source.Id || target.Symbol.FamilyName != source.Symbol.FamilyName)
                    continue;
                using (Transaction tran = new Transaction(doc, "吸管毛刷"))
                {
                    tran.Start();
                    foreach (Parameter p in data)
                        CopyValue(p, target.LookupParameter(p.Definition.Name));
                    tran.Commit();
                }
            }
        }

        /// <summary>
        /// Top view of the picked members' stirrups: for each member its stirrup outline in plan,
        /// the member's width (宽度) by height (高度) about its insertion point, turned with it and
        /// set in by the cover of its outer bars (外侧纵筋至边缘的距离), drawn as detail lines in the
        /// active view.
        /// </summary>
        public static void CreatStirFY(Document doc, UIDocument uidoc, ExternalCommandData commandData)
        {
            IList<Reference> picked;
            try
            {
                picked = uidoc.Selection.PickObjects(ObjectType.Element, new MemberFilter(), "请选择构件");
            }
            catch (Autodesk.Revit.Exceptions.OperationCanceledException)
            {
                return;
            }
            using (Transaction tran = new Transaction(doc, "加强筋俯视图"))
            {
                tran.Start();
                foreach (FamilyInstance member in picked.Select(r => doc.GetElement(r)).OfType<FamilyInstance>())
                {
                    LocationPoint location = (LocationPoint)member.Location;
                    double cover = member.LookupParameter("外侧纵筋至边缘的距离").AsDouble();
                    double halfB = member.LookupParameter("宽度").AsDouble() / 2 - cover;
                    double halfH = member.LookupParameter("高度").AsDouble() / 2 - cover;
                    if (halfB <= 0 || halfH <= 0)
                        continue;
                    XYZ[] corners = new[] { (-halfB, -halfH), (halfB, -halfH), (halfB, halfH), (-halfB, halfH) }
                        .Select(c => location.Point + XYZUtils.RotateVect(location.Rotation, new XYZ(c.Item1, c.Item2, 0)))
                        .ToArray();
                    for (int i = 0; i < 4; i++)
                        doc.Create.NewDetailCurve(doc.ActiveView, Line.CreateBound(corners[i], corners[(i + 1) % 4]));
                }
                tran.Commit();
            }
        }

        /// <summary>
        /// Whether the calculation model <paramref name="modelId"/> the saved model is related to is
        /// there: its result file (MODEL&lt;id&gt;.sim, as the design reads it) beside the saved model.
        /// False for a model never saved.
        /// </summary>
        public static bool IfModelExist(Document doc, int modelId)
        {
            if (string.IsNullOrEmpty(doc.PathName))
                return false;
            string folder = System.IO.Path.GetDirectoryName(doc.PathName);
            return System.IO.File.Exists(System.IO.Path.Combine(folder, doc.Title + modelId + ".sim"));
        }

        /// <summary>The family instances of the document whose type or family is named <paramref name="name"/>.</summary>
        public static List<Element> GetFiltIdList(Document doc, string name)
        {
            return new FilteredElementCollector(doc).OfClass(typeof(FamilyInstance)).Cast<FamilyInstance>()
                .Where(fi => fi.Name == name || fi.Symbol?.FamilyName == name).Cast<Element>().ToList();
        }

        /// <summary>A wall member symbol: a family instance named as an 暗柱 or a 连梁.</summary>
        private static bool IsMember(Element element)
        {
            return element is FamilyInstance && (element.Name.Contains("暗柱") || element.Name.Contains("连梁"));
        }

        private static void CopyValue(Parameter from, Parameter to)
        {
            switch (from.StorageType)
            {
                case StorageType.Integer: to.Set(from.AsInteger()); break;
                case StorageType.Double: to.Set(from.AsDouble()); break;
                case StorageType.String: to.Set(from.AsString()); break;
                case StorageType.ElementId: to.Set(from.AsElementId()); break;
            }
        }

        private class MemberFilter : ISelectionFilter
        {
            public bool AllowElement(Element elem) => IsMember(elem);

            public bool AllowReference(Reference reference, XYZ position) => true;
        }
    }
}
