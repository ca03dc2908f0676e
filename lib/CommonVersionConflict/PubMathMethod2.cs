using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using CommonBase;

namespace CommonVersionConflict
{
    public static class PubMathMethod2
    {
        /// <summary>
        /// Clouds each finding in its view, in one transaction: a square of the finding's size
        /// about its point, on a new revision described by the flag. Each cloud keeps the flag in
        /// COMMENTS_ELEM (CommonBase.PubMathMethod.DeleteColud deletes by it), the finding's type and
        /// text in its comments, as the error list shows them, and the finding's element id in its mark.
        /// </summary>
        public static void CreateCheckErrorCloud(List<ErrorOrWarningInfo> infos, ExternalCommandData commandData, Document doc, string flag)
        {
            if (infos == null || infos.Count == 0)
                return;
            using (Transaction tran = new Transaction(doc, "创建校审云线"))
            {
                tran.Start();
                CreateCheckErrorCloudWithotTrans(infos, commandData, doc, flag);
                tran.Commit();
            }
        }

        /// <summary>The same clouds, drawn in the transaction the caller has open.</summary>
        public static void CreateCheckErrorCloudWithotTrans(List<ErrorOrWarningInfo> infos, ExternalCommandData commandData, Document doc, string flag)
        {
            if (infos == null || infos.Count == 0)
                return;
            Revision revision = Revision.Create(doc);
            revision.Description = flag;
            foreach (ErrorOrWarningInfo info in infos)
            {
                XYZ c = info.CenterP;
                double h = info.TheSize;
                XYZ[] corners = { new XYZ(c.X - h, c.Y - h, c.Z), new XYZ(c.X + h, c.Y - h, c.Z), new XYZ(c.X + h, c.Y + h, c.Z), new XYZ(c.X - h, c.Y + h, c.Z) };
                List<Curve> curves = Enumerable.Range(0, 4).Select(i => (Curve)Line.CreateBound(corners[i], corners[(i + 1) % 4])).ToList();
                RevisionCloud cloud = RevisionCloud.Create(doc, info.TheEleView ?? doc.ActiveView, revision.Id, curves);
                cloud.get_Parameter(BuiltInParameter.COMMENTS_ELEM).Set(flag);
                cloud.get_Parameter(BuiltInParameter.ALL_MODEL_INSTANCE_COMMENTS).Set((info.TheType + " " + info.TheText).Trim());
                cloud.get_Parameter(BuiltInParameter.ALL_MODEL_MARK).Set(info.TheEleId);
            }
        }
    }
}
