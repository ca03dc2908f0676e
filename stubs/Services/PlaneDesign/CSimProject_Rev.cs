// Stand-in for the plan-design add-in's project (PlaneDesign.CSimProject_Rev), whose error list
// window the wall add-in borrows. That add-in can't be had: this replacement shows the findings
// in a task dialog, one line each.
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using CommonBase;

namespace PlaneDesign
{
    public class CSimProject_Rev
    {
        public CSimProject_Rev(ExternalCommandData commandData)
        {
        }

        public void ShowErrorInfo(Document doc, List<ErrorOrWarningInfo> infos, string title)
        {
            TaskDialog.Show(title, string.Join("\n", infos.Select(i => i.TheType + " " + i.TheText)));
        }
    }
}
