using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using CommonBase;
using CommonBaseAssembly;
using CommonWallAssembly;

namespace CommonProjectAssembly
{
    /// <summary>A grid of the Revit model: its line in plan (mm) and its id.</summary>
    public class CSimAxis_Rev
    {
        public CMyLine Axis;
        public ElementId AxisId;
    }

    /// <summary>
    /// The project's data the wall commands share: the calculation model read from its result
    /// file (Floor, Node, TotalInfo, filled by the add-in), the Revit model read from the document
    /// (Floor_Rev with its walls and columns, Node_Rev, Axis_Rev), the family symbols loaded for
    /// drawing, and the progress windows. Floors, walls, columns, nodes and grids are numbered
    /// from 1, as in the calculation model; lengths are in millimetres.
    /// </summary>
    public class ProjectAssembly
    {
        /// <summary>The parameter of walls and columns that names their calculation model.</summary>
        private const string ModelIdParameter = "模型编号";

        public ProjectAssembly()
        {
        }

        public ProjectAssembly(ExternalCommandData commandData)
        {
            CommandData = commandData;
        }

        public ExternalCommandData CommandData;

        /// <summary>The folder the add-in is installed in, without a closing separator: the member
        /// families (JianShear.rfa, SW_CHECK.rfa, DATA\BANKSHEAR.rfa) lie in it.</summary>
        public string SoftPath = Path.GetDirectoryName(typeof(ProjectAssembly).Assembly.Location);

        /// <summary>The data folder under <see cref="SoftPath"/>, which holds the drawing families.</summary>
        public string Setup_Path = "\\DATA";

        /// <summary>The member-annotation family file (钢筋排数, 钢筋方形间距, 文本标注), relative
        /// to <see cref="SoftPath"/>; no file shows its name: it is its own.</summary>
        public const string Struc_Member = "\\Struc_Member.rfa";

        public TheWindows MyWinPro;
        public TheWindows2 MyWinPro2;

        /// <summary>The findings of the last check.</summary>
        public List<ErrorOrWarningInfo> ImportErrorInfo { get; set; } = new List<ErrorOrWarningInfo>();

        // The calculation model.
        public CSimFloor_Rev[] Floor;
        public int FloorNum;
        public CSimNode_Rev[] Node;
        public int NodeNum;
        public CSimTotalInfo_Rev TotalInfo;

        // The Revit model.
        public CSimFloor_Rev[] Floor_Rev;
        public int FloorNum_Rev;
        public CSimNode_Rev[] Node_Rev;
        public int NodeNum_Rev;
        public CSimAxis_Rev[] Axis_Rev;
        public int AxisNum_Rev;
        public int ModelId_Rev;

        // The family symbols loaded for drawing: per member kind, plain and mirrored plan symbols,
        // detail symbols and their frames, and the single ones.
        public ElementId[] FamilySymId_P = new ElementId[8];
        public ElementId[] FamilySymId_P_Mi = new ElementId[8];
        public ElementId[] FamilySymId_DB = new ElementId[8];
        public ElementId[] FamilySymId_DF = new ElementId[8];
        public ElementId FamilySymId_TK;
        public ElementId FamilySymId_FZ;
        public ElementId FamilySymId_TEXT;
        public ElementId FamilySymId_SHADE;
        public ElementId FamilySymId_COMWALL;
        public ElementId FamilySymId_COMWALLTAG;
        public ElementId FamilySymId_MEMBERTAG;

        /// <summary>
        /// One Revit floor per level of the document, from the lowest (Floor_Rev[0]) up, each at
        /// its level's elevation; in millimetres when <paramref name="unit"/> is 1, as the
        /// calculation model gives its floors, else in feet.
        /// </summary>
        public void GetFloorInfo_Rev(Document doc, int unit)
        {
            double factor = unit == 1 ? 304.8 : 1;
            List<Level> levels = new FilteredElementCollector(doc).OfClass(typeof(Level)).Cast<Level>().OrderBy(l => l.Elevation).ToList();
            FloorNum_Rev = levels.Count - 1;
            Floor_Rev = new CSimFloor_Rev[levels.Count];
            for (int i = 0; i < levels.Count; i++)
                Floor_Rev[i] = NewFloor((int)Math.Round(levels[i].Elevation * factor));
        }

        /// <summary>The one Revit floor a plan view shows: Floor_Rev[1], at the view's level.</summary>
        public void GetTheFloorInfo_Rev(ViewPlan view, string floorName)
        {
            FloorNum_Rev = 1;
            Floor_Rev = new CSimFloor_Rev[2];
            Floor_Rev[0] = NewFloor(0);
            Floor_Rev[1] = NewFloor(view.GenLevel == null ? 0 : (int)Math.Round(view.GenLevel.Elevation * 304.8));
            Floor_Rev[1].view_Rev = view;
        }

        /// <summary>The one Revit floor of the plan view named <paramref name="plotName"/> (the view a
        /// plot floor's plan was drawn in).</summary>
        public void GetTheFloorInfo_Rev(Document doc, string plotName)
        {
            ViewPlan view = new FilteredElementCollector(doc).OfClass(typeof(ViewPlan)).Cast<ViewPlan>().First(v => v.Name == plotName);
            GetTheFloorInfo_Rev(view, plotName);
        }

        public void GetWallInfo_Rev(Document doc, List<int> modelIds, int firstFloor, bool widenRange)
        {
            GetWallInfo_Rev(doc, modelIds, firstFloor, widenRange, "");
        }

        /// <summary>
        /// The walls of the calculation models <paramref name="modelIds"/> (parameter 模型编号),
        /// whose type name holds <paramref name="typeName"/> (any when empty), each on the floor
        /// from <paramref name="firstFloor"/> up whose level its top reaches, with the results
        /// mapped onto it (the '#'-joined result parameter); the floor's extent is widened to its
        /// walls when <paramref name="widenRange"/>.
        /// </summary>
        public void GetWallInfo_Rev(Document doc, List<int> modelIds, int firstFloor, bool widenRange, string typeName)
        {
            var walls = new Dictionary<int, List<CSimWall_Rev>>();
            foreach (Wall wall in new FilteredElementCollector(doc).OfClass(typeof(Wall)).Cast<Wall>())
            {
                int modelId = ModelIdOf(wall);
                if (!modelIds.Contains(modelId) || !(wall.Location is LocationCurve location)
                    || (typeName.Length > 0 && !(doc.GetElement(wall.GetTypeId())?.Name ?? "").Contains(typeName)))
                    continue;
                int floor = FloorAt(TopOf(doc, wall), firstFloor);
                if (floor < 0)
                    continue;
                XYZ st = location.Curve.GetEndPoint(0) * 304.8, end = location.Curve.GetEndPoint(1) * 304.8;
                var item = new CSimWall_Rev
                {
                    WallElement = wall, ModelId = modelId, B = wall.Width * 304.8,
                    Stx = st.X, Sty = st.Y, Stz = st.Z, Endx = end.X, Endy = end.Y, Endz = end.Z,
                    H = st.DistanceTo(end), Lwc = st.DistanceTo(end)
                };
                string[] results = wall.GetParameters(ProjectGlobals.GetSysPubPara().ProductionTestPlaneRein).FirstOrDefault()?.AsString()?.Split('#');
                if (results != null && results.Length >= 11)
                {
                    item.Nfw = Convert.ToInt32(results[0]);
                    item.Rcw = Convert.ToInt32(results[1]);
                    item.Fy = Convert.ToInt32(results[2]);
                    item.Fyv = Convert.ToInt32(results[3]);
                    item.Fyw = Convert.ToInt32(results[4]);
                    item.Rsh = Convert.ToDouble(results[5]) / 100;
                    item.Rwv = Convert.ToDouble(results[6]) / 100;
                    item.Uc = Convert.ToDouble(results[7]);
                    item.UcMax = Convert.ToDouble(results[8]);
                    item.As = Convert.ToInt32(results[9]);
                    item.Ash = Convert.ToDouble(results[10]);
                }
                if (!walls.ContainsKey(floor))
                    walls[floor] = new List<CSimWall_Rev>();
                walls[floor].Add(item);
                if (widenRange)
                    Widen(Floor_Rev[floor], st, end);
            }
            for (int i = firstFloor; i <= FloorNum_Rev; i++)
            {
                List<CSimWall_Rev> list = walls.ContainsKey(i) ? walls[i] : new List<CSimWall_Rev>();
                Floor_Rev[i].WallNum_Rev = list.Count;
                Floor_Rev[i].Wall_Rev = new CSimWall_Rev[list.Count + 1];
                list.CopyTo(Floor_Rev[i].Wall_Rev, 1);
            }
        }

        public void GetColumnInfo_Rev(Document doc, List<int> modelIds)
        {
            GetColumnInfo_Rev(doc, modelIds, "");
        }

        /// <summary>
        /// The structural columns of the calculation models <paramref name="modelIds"/> whose family
        /// name holds <paramref name="familyName"/> (any when empty), each on the floor its top level
        /// is, with its centre, section (the type's b and h) and outline.
        /// </summary>
        public void GetColumnInfo_Rev(Document doc, List<int> modelIds, string familyName)
        {
            var columns = new Dictionary<int, List<CSimColumn_Rev>>();
            foreach (FamilyInstance column in new FilteredElementCollector(doc).OfCategory(BuiltInCategory.OST_StructuralColumns).OfClass(typeof(FamilyInstance)).Cast<FamilyInstance>())
            {
                int modelId = ModelIdOf(column);
                if (!modelIds.Contains(modelId) || !(column.Location is LocationPoint location)
                    || (familyName.Length > 0 && !column.Symbol.FamilyName.Contains(familyName)))
                    continue;
                Level top = doc.GetElement(column.get_Parameter(BuiltInParameter.FAMILY_TOP_LEVEL_PARAM).AsElementId()) as Level;
                int floor = top == null ? -1 : FloorAt(top.Elevation * 304.8, 1);
                if (floor < 0)
                    continue;
                XYZ centre = location.Point * 304.8;
                var item = new CSimColumn_Rev
                {
                    ColumnElement = column, Stx = centre.X, Sty = centre.Y, Stz = centre.Z,
                    B = Convert.ToInt32(column.Symbol.LookupParameter("b").AsDouble() * 304.8),
                    H = Convert.ToInt32(column.Symbol.LookupParameter("h").AsDouble() * 304.8),
                    ZuAngle = location.Rotation
                };
                item.GetOutline();
                if (!columns.ContainsKey(floor))
                    columns[floor] = new List<CSimColumn_Rev>();
                columns[floor].Add(item);
            }
            for (int i = 1; i <= FloorNum_Rev; i++)
            {
                List<CSimColumn_Rev> list = columns.ContainsKey(i) ? columns[i] : new List<CSimColumn_Rev>();
                Floor_Rev[i].ColumnNum_Rev = list.Count;
                Floor_Rev[i].Column_Rev = new CSimColumn_Rev[list.Count + 1];
                list.CopyTo(Floor_Rev[i].Column_Rev, 1);
            }
        }

        /// <summary>The grids of the document, in plan.</summary>
        public void GetAxisInfo_Rev(Document doc)
        {
            List<Grid> grids = new FilteredElementCollector(doc).OfClass(typeof(Grid)).Cast<Grid>().ToList();
            AxisNum_Rev = grids.Count;
            Axis_Rev = new CSimAxis_Rev[grids.Count + 1];
            for (int i = 0; i < grids.Count; i++)
            {
                XYZ st = grids[i].Curve.GetEndPoint(0) * 304.8, end = grids[i].Curve.GetEndPoint(1) * 304.8;
                Axis_Rev[i + 1] = new CSimAxis_Rev { Axis = new CMyLine { Stx = st.X, Sty = st.Y, Endx = end.X, Endy = end.Y }, AxisId = grids[i].Id };
            }
        }

        private static CSimFloor_Rev NewFloor(int level)
        {
            return new CSimFloor_Rev
            {
                FloorLev = level, MinX = double.MaxValue, MinY = double.MaxValue, MaxX = double.MinValue, MaxY = double.MinValue,
                Wall_Rev = new CSimWall_Rev[1], Column_Rev = new CSimColumn_Rev[1]
            };
        }

        private static int ModelIdOf(Element element)
        {
            Parameter modelId = element.LookupParameter(ModelIdParameter);
            return modelId == null ? 0 : modelId.AsInteger();
        }

        /// <summary>The elevation (mm) the wall's top reaches: its top level's with the offset, or
        /// its base level's with its own height when it has no top level.</summary>
        private static double TopOf(Document doc, Wall wall)
        {
            if (doc.GetElement(wall.get_Parameter(BuiltInParameter.WALL_HEIGHT_TYPE).AsElementId()) is Level top)
                return (top.Elevation + wall.get_Parameter(BuiltInParameter.WALL_TOP_OFFSET).AsDouble()) * 304.8;
            Level level = (Level)doc.GetElement(wall.LevelId);
            return (level.Elevation + wall.get_Parameter(BuiltInParameter.WALL_BASE_OFFSET).AsDouble()
                + wall.get_Parameter(BuiltInParameter.WALL_USER_HEIGHT_PARAM).AsDouble()) * 304.8;
        }

        /// <summary>The floor from <paramref name="firstFloor"/> up nearest the elevation (mm), within
        /// 500 mm; -1 when none is.</summary>
        private int FloorAt(double elevation, int firstFloor)
        {
            int found = -1;
            for (int i = firstFloor; i <= FloorNum_Rev; i++)
            {
                if (Math.Abs(Floor_Rev[i].FloorLev - elevation) < 500 && (found < 0 || Math.Abs(Floor_Rev[i].FloorLev - elevation) < Math.Abs(Floor_Rev[found].FloorLev - elevation)))
                    found = i;
            }
            return found;
        }

        private static void Widen(CSimFloor_Rev floor, params XYZ[] points)
        {
            foreach (XYZ p in points)
            {
                floor.MinX = Math.Min(floor.MinX, p.X);
                floor.MaxX = Math.Max(floor.MaxX, p.X);
                floor.MinY = Math.Min(floor.MinY, p.Y);
                floor.MaxY = Math.Max(floor.MaxY, p.Y);
            }
        }
    }
}
