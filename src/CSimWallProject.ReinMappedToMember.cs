/*
 * Builds wall-member reinforcement drawings with one drafting view per entry of
 * wall_001002.PlotFloorList. For each plot floor it creates or reuses a drafting view, loads floor
 * and member data into Floor_Rev[1], and then works through the floor one story at a time. In each
 * story it copies '#'-separated reinforcement strings from matching Revit walls and structural
 * columns onto the wall-member elements and common walls they overlap or stand near. It then
 * computes bars and stirrups, merges members, draws and dimensions them, and writes each member's
 * name back to its family instance. Floor_Rev[1], MyWinPro and TotalInfo are class state shared
 * with the helper methods, so the order of the calls below matters.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Runtime.CompilerServices;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using CommonBase;
using CommonBaseAssembly;
using CommonPackRevitObj;
using CommonPlaneAssembly;
using CommonWallAssembly;

namespace WallDesign
{
    public partial class CSimWallProject : CommonProjectAssembly.ProjectAssembly
    {
        /// <summary>
        /// Runs the whole drawing pipeline for every plot floor of wall_001002. The inner level
        /// loops use wall_001002.PlotFloorList[j].LevelList as story boundaries in metres. Story m
        /// runs from LevelList[m] to LevelList[m+1] and is keyed by the Revit level at its top. The
        /// method exits early, skipping the remaining floors, when member checks report errors.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void ReinMappedToMemAndDraw(Document doc, UIDocument uidoc, ExternalCommandData commandData, WALL001001 wall_001001, WALL001002 wall_001002, PLANE002001 plane_002001, List<CSimTotalFloorHeight> FloorHeightList)
        {
            // This is null when the command starts from a view that is not a plan view. It is kept
            // so that the plan view can be made active again after drawing and passed to the
            // renumbering calls at the end.
            ViewPlan activeViewPlan = uidoc.ActiveView as ViewPlan;

            // Collects view family types once so that a drafting type is at hand if a floor's
            // drafting view has to be created.
            FilteredElementCollector viewCollector = new FilteredElementCollector(doc);
            ElementClassFilter viewFilter = new ElementClassFilter(typeof(ViewFamilyType));
            viewCollector.WherePasses(viewFilter);

            ViewFamilyType viewType = null;
            // The first Drafting family found wins. viewType stays null if there is none, and it
            // is only read when a new drafting view is created.
            foreach (ViewFamilyType view in viewCollector)
            {
                if (view.ViewFamily == ViewFamily.Drafting)
                {
                    viewType = view;
                    break;
                }
            }

            // Gathers every Revit level and sorts them by ascending elevation. During level
            // matching the lowest of several near-equal elevations is therefore found first.
            List<Level> LevelList = new List<Level>();
            IList<Element> levels = (new FilteredElementCollector(doc)).OfClass(typeof(Level)).ToElements();
            foreach (Element pElement in levels)
            {
                Level level = pElement as Level;
                LevelList.Add(level);
            }
            LevelList.Sort((x, y) => x.Elevation.CompareTo(y.Elevation));

            // Walls and structural columns are collected once and reused for every plot floor.
            // Elements added during the loop are not in these lists.
            IList<Element> WallCl = (new FilteredElementCollector(doc)).OfClass(typeof(Wall)).ToElements();
            FilteredElementCollector columnCollector = new FilteredElementCollector(doc);
            ElementClassFilter classFilter = new ElementClassFilter(typeof(FamilyInstance));
            ElementCategoryFilter categoryFilter = new ElementCategoryFilter(BuiltInCategory.OST_StructuralColumns);
            LogicalAndFilter filter = new LogicalAndFilter(classFilter, categoryFilter);
            IList<Element> StructuralColumnsList = columnCollector.WherePasses(filter).ToElements();

            // Runs one complete pass per plot floor: view, member data, reinforcement transfer,
            // drawing, naming and renumbering.
            for (int j = 0; j < wall_001002.PlotFloorList.Count; j++)
            {
                ViewDrafting activeViewDrafting = null;
                ViewPlan viewPlan = null;

                // The rectangle taken from the Revit window sizes the progress window and is later
                // passed to the dimensioning step.
                Rectangle_Structure theRectangle_Structure = CommonBase.PubMathMethod.GetWindowRectangle(commandData);

                // The drafting view's name is the plot floor's level text followed by a fixed
                // suffix, so each plot floor maps to its own named view.
                string viewDraftingName = wall_001002.PlotFloorList[j].PlotFloorLevel + CTestMethod.WallDesignLanguage_35;
                // IsExistView fills activeViewDrafting (and viewPlan) through ref when a view with
                // this name exists. Only when it returns false is a new view created inside a
                // transaction.
                if (CommonBase.PubMathMethod.IsExistView(doc, viewDraftingName, ref activeViewDrafting, ref viewPlan) == false)
                {
                    using (Transaction trans = new Transaction(doc, CTestMethod.WallDesignLanguage_36))
                    {
                        trans.Start();

                        // Needs the drafting ViewFamilyType found above.
                        activeViewDrafting = ViewDrafting.Create(doc, viewType.Id);
                        activeViewDrafting.Name = viewDraftingName;
                        // Sets the drafting view to a 1:25 scale.
                        activeViewDrafting.Scale = 25;

                        // Joins the three text pieces of SeedRegulationList[7], skipping null
                        // pieces. If all three are null, viewName stays null. Because C# string
                        // concatenation treats null as empty, a null front piece followed by "X"
                        // gives "X".
                        string viewName = null;
                        if (plane_002001.SeedRegulationList[7].SeedRegulation_F != null)
                        {
                            viewName = plane_002001.SeedRegulationList[7].SeedRegulation_F;
                        }
                        if (plane_002001.SeedRegulationList[7].SeedRegulation != null)
                        {
                            viewName += plane_002001.SeedRegulationList[7].SeedRegulation;
                        }
                        if (plane_002001.SeedRegulationList[7].SeedRegulation_B != null)
                        {
                            viewName += plane_002001.SeedRegulationList[7].SeedRegulation_B;
                        }

                        // The parameter is written only when the new view has one with this name.
                        // Any exception from Set is swallowed, so the view is still committed
                        // without it.
                        if (activeViewDrafting.GetParameters(CTestMethod.WallDesignLanguage_8).Count != 0)
                        {
                            try
                            {
                                activeViewDrafting.GetParameters(CTestMethod.WallDesignLanguage_8).First().Set(viewName);
                            }
                            catch
                            {
                            }
                        }

                        trans.Commit();
                    }
                }

                // MyWinPro is a class field holding a modeless window owned by Revit's main window
                // handle. A new one is created for each plot floor and closed at the end of that
                // floor or on the error exit.
                MyWinPro = new TheWindows(theRectangle_Structure);
                WindowWrapper iWin32Window = new WindowWrapper(Process.GetCurrentProcess().MainWindowHandle);
                MyWinPro.Show(iWin32Window);

                // Helper used here only to show the error list when member checks fail.
                PlaneDesign.CSimProject_Rev theCSimProject_Rev = new PlaneDesign.CSimProject_Rev(commandData);

                // A plot floor without a plot name gets a message box and is skipped. No floor
                // data is loaded for it.
                if (string.IsNullOrWhiteSpace(wall_001002.PlotFloorList[j].PlotName))
                {
                    WelviVio.Controls.HYMessageBox.Show(CTestMethod.WallDesignLanguage_37);
                    continue;
                }

                // These calls fill Floor_Rev[1] with the floor's members and collect problems into
                // the list. Everything below reads Floor_Rev[1], so they must run first.
                GetTheFloorInfo_Rev(doc, wall_001002.PlotFloorList[j].PlotName);
                List<ErrorOrWarningInfo> ErrorOrWarningInfoList = new List<ErrorOrWarningInfo>();
                GetWallMemberInfor_Rev(doc, ErrorOrWarningInfoList);

                // Any error or warning shows the list, closes the window and returns from the
                // whole method. Later plot floors are not processed.
                if (ErrorOrWarningInfoList.Count > 0)
                {
                    theCSimProject_Rev.ShowErrorInfo(doc, ErrorOrWarningInfoList, CTestMethod.WallDesignLanguage_33);
                    MyWinPro.Close();
                    return;
                }

                // Common walls are loaded only after member checks pass. The common-wall loops
                // below depend on CommonWallNum_Rev and CommonWall_Rev set up here.
                GetCommonWallInfor_Rev(doc);

                // Member arrays are 1-based, so i runs from 1 to WallMemberNum_Rev inclusive.
                // GetMemGeo receives the story count, which is one less than the number of
                // boundary levels. For example, levels [0.0, 3.0, 6.0] give 2 stories.
                for (int i = 1; i <= Floor_Rev[1].WallMemberNum_Rev; i++)
                {
                    Floor_Rev[1].WallMember_Rev[i].GetMemGeo(wall_001002.PlotFloorList[j].LevelList.Count - 1);
                }

                // For each boundary level above the lowest, finds the Revit level whose elevation
                // matches it. Index 0 is skipped because stories are keyed by their top level.
                List<ElementId> LevelIDList = new List<ElementId>();
                for (int m = 1; m < wall_001002.PlotFloorList[j].LevelList.Count; m++)
                {
                    foreach (Level level1 in LevelList)
                    {
                        // Revit elevations are in feet. Multiplying by 304.8/1000 gives metres,
                        // which are compared within 0.010 m. For example, 9.8425 ft gives 3.0000
                        // m, which matches a LevelList value of 3.0. Only matched levels are
                        // added, so LevelIDList[m] lines up with LevelList[m+1] as long as every
                        // level is found.
                        if (MathCal.IsNumAlmostEqual(level1.Elevation * 304.8 / 1000, wall_001002.PlotFloorList[j].LevelList[m], 0.010))
                        {
                            LevelIDList.Add(level1.Id);
                            break;
                        }
                    }
                }

                // Story loop. m indexes LevelIDList and each member's MemRein, and LevelList[m]
                // and LevelList[m+1] bound the story.
                for (int m = 0; m < LevelIDList.Count; m++)
                {
                    foreach (Element element in WallCl)
                    {
                        // A wall counts for this story when its top constraint level is the
                        // story's top level and its name contains the fixed marker text.
                        if (element.get_Parameter(BuiltInParameter.WALL_HEIGHT_TYPE).AsElementId() == LevelIDList[m] && element.Name.Contains(CTestMethod.WallDesignLanguage_19))
                        {
                            // The integer parameter with this literal name must exist on the wall,
                            // because First() throws otherwise. Only walls whose value is in the
                            // plot floor's ModeIdList are used.
                            int Num = element.GetParameters("模型编号").First().AsInteger();

                            if (wall_001002.PlotFloorList[j].ModeIdList.Contains(Num))
                            {
                                Wall theWall = element as Wall;
                                LocationCurve theLocationCurve = theWall.Location as LocationCurve;
                                // The width is stored as Revit returns it, in internal feet, while
                                // the endpoint coordinates below are converted to millimetres with
                                // 304.8.
                                double theWallWidth = theWall.Width;
                                CMyPoint theCMyPoint1 = new CMyPoint(theLocationCurve.Curve.GetEndPoint(0).X * 304.8, theLocationCurve.Curve.GetEndPoint(0).Y * 304.8, theLocationCurve.Curve.GetEndPoint(0).Z * 304.8);
                                CMyPoint theCMyPoint2 = new CMyPoint(theLocationCurve.Curve.GetEndPoint(1).X * 304.8, theLocationCurve.Curve.GetEndPoint(1).Y * 304.8, theLocationCurve.Curve.GetEndPoint(1).Z * 304.8);

                                // Widens the floor's plan extents with both wall endpoints in
                                // millimetres. Later walls and columns keep enlarging the same
                                // MaxX, MinX, MaxY and MinY.
                                Floor_Rev[1].MaxX = Math.Max(Floor_Rev[1].MaxX, theLocationCurve.Curve.GetEndPoint(0).X * 304.8);
                                Floor_Rev[1].MaxX = Math.Max(Floor_Rev[1].MaxX, theLocationCurve.Curve.GetEndPoint(1).X * 304.8);
                                Floor_Rev[1].MinX = Math.Min(Floor_Rev[1].MinX, theLocationCurve.Curve.GetEndPoint(0).X * 304.8);
                                Floor_Rev[1].MinX = Math.Min(Floor_Rev[1].MinX, theLocationCurve.Curve.GetEndPoint(1).X * 304.8);
                                Floor_Rev[1].MaxY = Math.Max(Floor_Rev[1].MaxY, theLocationCurve.Curve.GetEndPoint(0).Y * 304.8);
                                Floor_Rev[1].MaxY = Math.Max(Floor_Rev[1].MaxY, theLocationCurve.Curve.GetEndPoint(1).Y * 304.8);
                                Floor_Rev[1].MinY = Math.Min(Floor_Rev[1].MinY, theLocationCurve.Curve.GetEndPoint(0).Y * 304.8);
                                Floor_Rev[1].MinY = Math.Min(Floor_Rev[1].MinY, theLocationCurve.Curve.GetEndPoint(1).Y * 304.8);

                                // The wall's reinforcement string comes from the parameter whose
                                // name is held in the system settings. A wall whose string is null
                                // is skipped.
                                string ReinfParaString = element.GetParameters(ProjectGlobals.GetSysPubPara().ProductionTestPlaneRein).First().AsString();
                                if (ReinfParaString != null)
                                {
                                    // RemoveEmptyEntries drops empty fields, so "1##2" yields
                                    // ["1","2"], and a missing value shifts every later position.
                                    // The code reads fixed positions 0 to 4, 7, 9 and 10.
                                    string[] ReinParaArray = ReinfParaString.Split(new char[] { '#' }, StringSplitOptions.RemoveEmptyEntries);

                                    for (int i = 1; i <= Floor_Rev[1].WallMemberNum_Rev; i++)
                                    {
                                        // Each of WallEle1, WallEle2 and WallEle3 is filled
                                        // separately when it is in use and its line overlaps the
                                        // wall's location line. If several walls overlap one
                                        // element, the last wall processed overwrites the earlier
                                        // values.
                                        if (Floor_Rev[1].WallMember_Rev[i].MemRein[m].WallEle1.IfUse == true && MathCal.IfOverlap(Floor_Rev[1].WallMember_Rev[i].MemRein[m].WallEle1.GetLine(), new CMyLine(theCMyPoint1, theCMyPoint2)) > 0)
                                        {
                                            Floor_Rev[1].WallMember_Rev[i].MemRein[m].WallEle1.Width = theWallWidth;
                                            Floor_Rev[1].WallMember_Rev[i].MemRein[m].WallEle1.Nfw = Convert.ToInt32(ReinParaArray[0]);
                                            Floor_Rev[1].WallMember_Rev[i].MemRein[m].WallEle1.Rcw = Convert.ToInt32(ReinParaArray[1]);
                                            Floor_Rev[1].WallMember_Rev[i].MemRein[m].WallEle1.Fy = Convert.ToInt32(ReinParaArray[2]);
                                            Floor_Rev[1].WallMember_Rev[i].MemRein[m].WallEle1.Fyv = Convert.ToInt32(ReinParaArray[3]);
                                            Floor_Rev[1].WallMember_Rev[i].MemRein[m].WallEle1.Fyw = Convert.ToInt32(ReinParaArray[4]);
                                            Floor_Rev[1].WallMember_Rev[i].MemRein[m].WallEle1.Uc = Convert.ToDouble(ReinParaArray[7]);
                                            // As is passed through MathCal.GetModule together with
                                            // wall_001001.int_Num13, while Ash is copied as read.
                                            Floor_Rev[1].WallMember_Rev[i].MemRein[m].WallEle1.As = MathCal.GetModule(Convert.ToDouble(ReinParaArray[9]), wall_001001.int_Num13);
                                            Floor_Rev[1].WallMember_Rev[i].MemRein[m].WallEle1.Ash = Convert.ToDouble(ReinParaArray[10]);
                                            // Base and top offsets in feet are converted to metres
                                            // by the 0.3048 factor and added to the story's bottom
                                            // and top levels. For example, a 0.5 ft base offset on
                                            // a 3.0 m level gives a bottom level of about 3.1524
                                            // m.
                                            double BottomOffsetValue = element.get_Parameter(BuiltInParameter.WALL_BASE_OFFSET).AsDouble() * 0.3047999995367;
                                            Floor_Rev[1].WallMember_Rev[i].MemRein[m].BotLevel = wall_001002.PlotFloorList[j].LevelList[m] + BottomOffsetValue;
                                            double TopOffsetValue = element.get_Parameter(BuiltInParameter.WALL_TOP_OFFSET).AsDouble() * 0.3047999995367;
                                            Floor_Rev[1].WallMember_Rev[i].MemRein[m].TopLevel = wall_001002.PlotFloorList[j].LevelList[m + 1] + TopOffsetValue;
                                        }
                                        if (Floor_Rev[1].WallMember_Rev[i].MemRein[m].WallEle2.IfUse == true && MathCal.IfOverlap(Floor_Rev[1].WallMember_Rev[i].MemRein[m].WallEle2.GetLine(), new CMyLine(theCMyPoint1, theCMyPoint2)) > 0)
                                        {
                                            Floor_Rev[1].WallMember_Rev[i].MemRein[m].WallEle2.Width = theWallWidth;
                                            Floor_Rev[1].WallMember_Rev[i].MemRein[m].WallEle2.Nfw = Convert.ToInt32(ReinParaArray[0]);
                                            Floor_Rev[1].WallMember_Rev[i].MemRein[m].WallEle2.Rcw = Convert.ToInt32(ReinParaArray[1]);
                                            Floor_Rev[1].WallMember_Rev[i].MemRein[m].WallEle2.Fy = Convert.ToInt32(ReinParaArray[2]);
                                            Floor_Rev[1].WallMember_Rev[i].MemRein[m].WallEle2.Fyv = Convert.ToInt32(ReinParaArray[3]);
                                            Floor_Rev[1].WallMember_Rev[i].MemRein[m].WallEle2.Fyw = Convert.ToInt32(ReinParaArray[4]);
                                            Floor_Rev[1].WallMember_Rev[i].MemRein[m].WallEle2.Uc = Convert.ToDouble(ReinParaArray[7]);
                                            Floor_Rev[1].WallMember_Rev[i].MemRein[m].WallEle2.As = MathCal.GetModule(Convert.ToDouble(ReinParaArray[9]), wall_001001.int_Num13);
                                            Floor_Rev[1].WallMember_Rev[i].MemRein[m].WallEle2.Ash = Convert.ToDouble(ReinParaArray[10]);
                                            double BottomOffsetValue = element.get_Parameter(BuiltInParameter.WALL_BASE_OFFSET).AsDouble() * 0.3047999995367;
                                            Floor_Rev[1].WallMember_Rev[i].MemRein[m].BotLevel = wall_001002.PlotFloorList[j].LevelList[m] + BottomOffsetValue;
                                            double TopOffsetValue = element.get_Parameter(BuiltInParameter.WALL_TOP_OFFSET).AsDouble() * 0.3047999995367;
                                            Floor_Rev[1].WallMember_Rev[i].MemRein[m].TopLevel = wall_001002.PlotFloorList[j].LevelList[m + 1] + TopOffsetValue;
                                        }
                                        if (Floor_Rev[1].WallMember_Rev[i].MemRein[m].WallEle3.IfUse == true && MathCal.IfOverlap(Floor_Rev[1].WallMember_Rev[i].MemRein[m].WallEle3.GetLine(), new CMyLine(theCMyPoint1, theCMyPoint2)) > 0)
                                        {
                                            Floor_Rev[1].WallMember_Rev[i].MemRein[m].WallEle3.Width = theWallWidth;
                                            Floor_Rev[1].WallMember_Rev[i].MemRein[m].WallEle3.Nfw = Convert.ToInt32(ReinParaArray[0]);
                                            Floor_Rev[1].WallMember_Rev[i].MemRein[m].WallEle3.Rcw = Convert.ToInt32(ReinParaArray[1]);
                                            Floor_Rev[1].WallMember_Rev[i].MemRein[m].WallEle3.Fy = Convert.ToInt32(ReinParaArray[2]);
                                            Floor_Rev[1].WallMember_Rev[i].MemRein[m].WallEle3.Fyv = Convert.ToInt32(ReinParaArray[3]);
                                            Floor_Rev[1].WallMember_Rev[i].MemRein[m].WallEle3.Fyw = Convert.ToInt32(ReinParaArray[4]);
                                            Floor_Rev[1].WallMember_Rev[i].MemRein[m].WallEle3.Uc = Convert.ToDouble(ReinParaArray[7]);
                                            Floor_Rev[1].WallMember_Rev[i].MemRein[m].WallEle3.As = MathCal.GetModule(Convert.ToDouble(ReinParaArray[9]), wall_001001.int_Num13);
                                            Floor_Rev[1].WallMember_Rev[i].MemRein[m].WallEle3.Ash = Convert.ToDouble(ReinParaArray[10]);
                                            double BottomOffsetValue = element.get_Parameter(BuiltInParameter.WALL_BASE_OFFSET).AsDouble() * 0.3047999995367;
                                            Floor_Rev[1].WallMember_Rev[i].MemRein[m].BotLevel = wall_001002.PlotFloorList[j].LevelList[m] + BottomOffsetValue;
                                            double TopOffsetValue = element.get_Parameter(BuiltInParameter.WALL_TOP_OFFSET).AsDouble() * 0.3047999995367;
                                            Floor_Rev[1].WallMember_Rev[i].MemRein[m].TopLevel = wall_001002.PlotFloorList[j].LevelList[m + 1] + TopOffsetValue;
                                        }
                                    }

                                    // For common walls, values from overlapping Revit walls are
                                    // combined rather than overwritten. Ash keeps the largest
                                    // value and CommonWallNfw keeps the smallest, so the order of
                                    // walls does not change the result.
                                    for (int i = 1; i <= Floor_Rev[1].CommonWallNum_Rev; i++)
                                    {
                                        if (MathCal.IfOverlap(Floor_Rev[1].CommonWall_Rev[i].GetLine(), new CMyLine(theCMyPoint1, theCMyPoint2)) > 0)
                                        {
                                            Floor_Rev[1].CommonWall_Rev[i].Ash = Math.Max(Floor_Rev[1].CommonWall_Rev[i].Ash, Convert.ToDouble(ReinParaArray[10]));
                                            Floor_Rev[1].CommonWall_Rev[i].CommonWallNfw = Math.Min(Floor_Rev[1].CommonWall_Rev[i].CommonWallNfw, Convert.ToInt32(ReinParaArray[0]));
                                        }
                                    }
                                }
                            }
                        }
                    }

                    // Structural columns are tied to the story by their top level, as walls are.
                    foreach (Element element in StructuralColumnsList)
                    {
                        if (element.get_Parameter(BuiltInParameter.FAMILY_TOP_LEVEL_PARAM).AsElementId() == LevelIDList[m])
                        {
                            FamilyInstance CLfamilyIns = element as FamilyInstance;
                            // Only columns whose family name contains the fixed marker text, whose
                            // model number is in ModeIdList, and which are vertical (slanted type
                            // 0) are considered.
                            if (CLfamilyIns.Symbol.Family.Name.Contains(CTestMethod.WallDesignLanguage_14))
                            {
                                int Num = element.GetParameters("模型编号").First().AsInteger();
                                if (wall_001002.PlotFloorList[j].ModeIdList.Contains(Num) && element.get_Parameter(BuiltInParameter.SLANTED_COLUMN_TYPE_PARAM).AsInteger() == 0)
                                {
                                    // Holds the column's plan position in millimetres and its
                                    // rotation in radians, for the distance and parallel checks
                                    // against members.
                                    CSimColumn_Rev theCSimColumn = new CSimColumn_Rev();
                                    LocationPoint theLocationPoint = element.Location as LocationPoint;
                                    theCSimColumn.Stx = theLocationPoint.Point.X * 304.8;
                                    theCSimColumn.Sty = theLocationPoint.Point.Y * 304.8;
                                    theCSimColumn.Stz = theLocationPoint.Point.Z * 304.8;
                                    theCSimColumn.ZuAngle = theLocationPoint.Rotation;
                                    Floor_Rev[1].MaxX = Math.Max(Floor_Rev[1].MaxX, theLocationPoint.Point.X * 304.8);
                                    Floor_Rev[1].MinX = Math.Min(Floor_Rev[1].MinX, theLocationPoint.Point.X * 304.8);
                                    Floor_Rev[1].MaxY = Math.Max(Floor_Rev[1].MaxY, theLocationPoint.Point.Y * 304.8);
                                    Floor_Rev[1].MinY = Math.Min(Floor_Rev[1].MinY, theLocationPoint.Point.Y * 304.8);

                                    for (int i = 1; i <= Floor_Rev[1].WallMemberNum_Rev; i++)
                                    {
                                        // A member takes column values if it is of type _5, of
                                        // type _4 with IfZu1 set, of type _2 with IfZu1 or IfZu2
                                        // set, or of type _3. Because && binds tighter than ||,
                                        // each type's flag test applies only to that type.
                                        if (Floor_Rev[1].WallMember_Rev[i].WallMemberType.TypeName == CTestMethod.WallDesignLanguage_5 || (Floor_Rev[1].WallMember_Rev[i].WallMemberType.TypeName == CTestMethod.WallDesignLanguage_4 && Floor_Rev[1].WallMember_Rev[i].WallMemberType.IfZu1 == 1 || (Floor_Rev[1].WallMember_Rev[i].WallMemberType.TypeName == CTestMethod.WallDesignLanguage_2 && (Floor_Rev[1].WallMember_Rev[i].WallMemberType.IfZu1 == 1 || Floor_Rev[1].WallMember_Rev[i].WallMemberType.IfZu2 == 1) || Floor_Rev[1].WallMember_Rev[i].WallMemberType.TypeName == CTestMethod.WallDesignLanguage_3)))
                                        {
                                            // The column point is built with Z set to 0, so the
                                            // distance to ColumnEle1.Pt is measured in plan.
                                            CMyPoint theCMyPoint1 = new CMyPoint(theCSimColumn.Stx, theCSimColumn.Sty, 0);
                                            CMyPoint theCMyPoint2 = Floor_Rev[1].WallMember_Rev[i].MemRein[m].ColumnEle1.Pt;
                                            // Members that are not of type _3 accept a column
                                            // within H2 + H3/2 of ColumnEle1.Pt. For example, H2 =
                                            // 400 and H3 = 200 give a 500 mm radius. Type _3
                                            // members use the B branch below instead.
                                            if (Floor_Rev[1].WallMember_Rev[i].WallMemberType.TypeName != CTestMethod.WallDesignLanguage_3)
                                            {
                                                if (MathCal.CalDist(theCMyPoint1, theCMyPoint2) <= Floor_Rev[1].WallMember_Rev[i].WallMemberType.H2 + Floor_Rev[1].WallMember_Rev[i].WallMemberType.H3 / 2)
                                                {
                                                    // Reads the column section sizes B and H from the
                                                    // type parameters, converting feet to whole
                                                    // millimetres. The loop stops as soon as both have
                                                    // been found.
                                                    int Num1 = 0;
                                                    foreach (Parameter pm in CLfamilyIns.Symbol.Parameters)
                                                    {
                                                        if (pm.Definition.Name == CTestMethod.WallDesignLanguage_6)
                                                        {
                                                            theCSimColumn.B = Convert.ToInt32(pm.AsDouble() * 304.8);
                                                            Num1++;
                                                        }
                                                        if (pm.Definition.Name == CTestMethod.WallDesignLanguage_7)
                                                        {
                                                            theCSimColumn.H = Convert.ToInt32(pm.AsDouble() * 304.8);
                                                            Num1++;
                                                        }
                                                        if (Num1 == 2)
                                                        {
                                                            break;
                                                        }
                                                    }

                                                    // GetOutline runs after B and H are set because
                                                    // Line1, which is tested below, comes from the
                                                    // outline.
                                                    theCSimColumn.GetOutline();

                                                    string ReinfParaString = element.GetParameters(ProjectGlobals.GetSysPubPara().ProductionTestPlaneRein).First().AsString();
                                                    if (ReinfParaString != null)
                                                    {
                                                        string[] ReinParaArray = ReinfParaString.Split(new char[] { '#' }, StringSplitOptions.RemoveEmptyEntries);
                                                        // If the column's Line1 is parallel to the element's
                                                        // XCenL within 0.1, BAs and HAs take positions 9 and
                                                        // 10. Otherwise the two positions are swapped, so
                                                        // each value follows the column's orientation
                                                        // relative to the member. All other fields are
                                                        // copied the same way in both cases.
                                                        if (MathCal.IfParallel(theCSimColumn.Line1, Floor_Rev[1].WallMember_Rev[i].MemRein[m].ColumnEle1.XCenL, 0.1))
                                                        {
                                                            Floor_Rev[1].WallMember_Rev[i].MemRein[m].ColumnEle1.Nfw = Convert.ToInt32(ReinParaArray[0]);
                                                            Floor_Rev[1].WallMember_Rev[i].MemRein[m].ColumnEle1.Rcw = Convert.ToInt32(ReinParaArray[1]);
                                                            Floor_Rev[1].WallMember_Rev[i].MemRein[m].ColumnEle1.Fy = Convert.ToInt32(ReinParaArray[2]);
                                                            Floor_Rev[1].WallMember_Rev[i].MemRein[m].ColumnEle1.Fyv = Convert.ToInt32(ReinParaArray[3]);
                                                            Floor_Rev[1].WallMember_Rev[i].MemRein[m].ColumnEle1.CorAs = Convert.ToInt32(ReinParaArray[6]);
                                                            Floor_Rev[1].WallMember_Rev[i].MemRein[m].ColumnEle1.Uc = Convert.ToDouble(ReinParaArray[7]);
                                                            Floor_Rev[1].WallMember_Rev[i].MemRein[m].ColumnEle1.BAs = Convert.ToInt32(ReinParaArray[9]);
                                                            Floor_Rev[1].WallMember_Rev[i].MemRein[m].ColumnEle1.HAs = Convert.ToInt32(ReinParaArray[10]);
                                                        }
                                                        else
                                                        {
                                                            Floor_Rev[1].WallMember_Rev[i].MemRein[m].ColumnEle1.Nfw = Convert.ToInt32(ReinParaArray[0]);
                                                            Floor_Rev[1].WallMember_Rev[i].MemRein[m].ColumnEle1.Rcw = Convert.ToInt32(ReinParaArray[1]);
                                                            Floor_Rev[1].WallMember_Rev[i].MemRein[m].ColumnEle1.Fy = Convert.ToInt32(ReinParaArray[2]);
                                                            Floor_Rev[1].WallMember_Rev[i].MemRein[m].ColumnEle1.Fyv = Convert.ToInt32(ReinParaArray[3]);
                                                            Floor_Rev[1].WallMember_Rev[i].MemRein[m].ColumnEle1.CorAs = Convert.ToInt32(ReinParaArray[6]);
                                                            Floor_Rev[1].WallMember_Rev[i].MemRein[m].ColumnEle1.Uc = Convert.ToDouble(ReinParaArray[7]);
                                                            Floor_Rev[1].WallMember_Rev[i].MemRein[m].ColumnEle1.BAs = Convert.ToInt32(ReinParaArray[10]);
                                                            Floor_Rev[1].WallMember_Rev[i].MemRein[m].ColumnEle1.HAs = Convert.ToInt32(ReinParaArray[9]);
                                                        }
                                                    }
                                                }
                                            }
                                            else if (MathCal.CalDist(theCMyPoint1, theCMyPoint2) <= Floor_Rev[1].WallMember_Rev[i].WallMemberType.B)
                                            {
                                                // Same section read, outline and
                                                // orientation-dependent copy as above, but type _3
                                                // members accept a column within their own B
                                                // distance of ColumnEle1.Pt.
                                                int Num1 = 0;
                                                foreach (Parameter pm in CLfamilyIns.Symbol.Parameters)
                                                {
                                                    if (pm.Definition.Name == CTestMethod.WallDesignLanguage_6)
                                                    {
                                                        theCSimColumn.B = Convert.ToInt32(pm.AsDouble() * 304.8);
                                                        Num1++;
                                                    }
                                                    if (pm.Definition.Name == CTestMethod.WallDesignLanguage_7)
                                                    {
                                                        theCSimColumn.H = Convert.ToInt32(pm.AsDouble() * 304.8);
                                                        Num1++;
                                                    }
                                                    if (Num1 == 2)
                                                    {
                                                        break;
                                                    }
                                                }

                                                theCSimColumn.GetOutline();

                                                string ReinfParaString = element.GetParameters(ProjectGlobals.GetSysPubPara().ProductionTestPlaneRein).First().AsString();
                                                if (ReinfParaString != null)
                                                {
                                                    string[] ReinParaArray = ReinfParaString.Split(new char[] { '#' }, StringSplitOptions.RemoveEmptyEntries);
                                                    if (MathCal.IfParallel(theCSimColumn.Line1, Floor_Rev[1].WallMember_Rev[i].MemRein[m].ColumnEle1.XCenL, 0.1))
                                                    {
                                                        Floor_Rev[1].WallMember_Rev[i].MemRein[m].ColumnEle1.Nfw = Convert.ToInt32(ReinParaArray[0]);
                                                        Floor_Rev[1].WallMember_Rev[i].MemRein[m].ColumnEle1.Rcw = Convert.ToInt32(ReinParaArray[1]);
                                                        Floor_Rev[1].WallMember_Rev[i].MemRein[m].ColumnEle1.Fy = Convert.ToInt32(ReinParaArray[2]);
                                                        Floor_Rev[1].WallMember_Rev[i].MemRein[m].ColumnEle1.Fyv = Convert.ToInt32(ReinParaArray[3]);
                                                        Floor_Rev[1].WallMember_Rev[i].MemRein[m].ColumnEle1.CorAs = Convert.ToInt32(ReinParaArray[6]);
                                                        Floor_Rev[1].WallMember_Rev[i].MemRein[m].ColumnEle1.Uc = Convert.ToDouble(ReinParaArray[7]);
                                                        Floor_Rev[1].WallMember_Rev[i].MemRein[m].ColumnEle1.BAs = Convert.ToInt32(ReinParaArray[9]);
                                                        Floor_Rev[1].WallMember_Rev[i].MemRein[m].ColumnEle1.HAs = Convert.ToInt32(ReinParaArray[10]);
                                                    }
                                                    else
                                                    {
                                                        Floor_Rev[1].WallMember_Rev[i].MemRein[m].ColumnEle1.Nfw = Convert.ToInt32(ReinParaArray[0]);
                                                        Floor_Rev[1].WallMember_Rev[i].MemRein[m].ColumnEle1.Rcw = Convert.ToInt32(ReinParaArray[1]);
                                                        Floor_Rev[1].WallMember_Rev[i].MemRein[m].ColumnEle1.Fy = Convert.ToInt32(ReinParaArray[2]);
                                                        Floor_Rev[1].WallMember_Rev[i].MemRein[m].ColumnEle1.Fyv = Convert.ToInt32(ReinParaArray[3]);
                                                        Floor_Rev[1].WallMember_Rev[i].MemRein[m].ColumnEle1.CorAs = Convert.ToInt32(ReinParaArray[6]);
                                                        Floor_Rev[1].WallMember_Rev[i].MemRein[m].ColumnEle1.Uc = Convert.ToDouble(ReinParaArray[7]);
                                                        Floor_Rev[1].WallMember_Rev[i].MemRein[m].ColumnEle1.BAs = Convert.ToInt32(ReinParaArray[10]);
                                                        Floor_Rev[1].WallMember_Rev[i].MemRein[m].ColumnEle1.HAs = Convert.ToInt32(ReinParaArray[9]);
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }

                //给墙钢筋赋值
                for (int m = 0; m < LevelIDList.Count; m++)
                {
                    // In each story, every member gets GetMemRein before any member gets
                    // GetMemStirrup. Both work from the element values copied above together with
                    // wall_001001.
                    for (int i = 1; i <= Floor_Rev[1].WallMemberNum_Rev; i++)
                    {
                        Floor_Rev[1].WallMember_Rev[i].MemRein[m].GetMemRein(Floor_Rev[1].WallMember_Rev[i].WallMemberType, wall_001001);
                    }
                    for (int i = 1; i <= Floor_Rev[1].WallMemberNum_Rev; i++)
                    {
                        Floor_Rev[1].WallMember_Rev[i].MemRein[m].GetMemStirrup(Floor_Rev[1].WallMember_Rev[i].WallMemberType, wall_001001, TotalInfo);
                    }
                }

                for (int i = 1; i <= Floor_Rev[1].CommonWallNum_Rev; i++)
                {
                    // Common-wall reinforcement is computed once per floor rather than per story,
                    // using the plot floor and TotalInfo.SWH.
                    Floor_Rev[1].CommonWall_Rev[i].GetCommonWallRein(wall_001001, wall_001002.PlotFloorList[j], TotalInfo.SWH);
                }

                // The following steps use Floor_Rev[1] as it stands after the reinforcement steps.
                // Horizontal merging runs before vertical merging, and the drafting view is made
                // active before points are computed and the detail is drawn into it.
                CreateComWallForm(doc, Floor_Rev[1].view_Rev);
                WallMemberHorMerge_Rev(wall_001001, TotalInfo);
                WallMemberVerMerge_Rev(wall_001001, TotalInfo);
                uidoc.ActiveView = activeViewDrafting;

                GetWallMemberPt_Rev();

                FamilyLoaing_Member_Detail(doc);

                DrawToDetail_Rev(uidoc, doc, activeViewDrafting, LevelIDList);

                // Dimensions are placed using the window rectangle taken at the start of this
                // floor's pass.
                CreateWallMemDim_Rev(doc, uidoc, commandData, theRectangle_Structure);

                // Makes the starting plan view active again only if the command began in a plan
                // view.
                if (activeViewPlan != null)
                {
                    uidoc.ActiveView = activeViewPlan;
                }

                // The failures preprocessor is attached to this transaction, and failures are
                // cleared after any rollback, for the naming writes below.
                using (Transaction trans = new Transaction(doc, CTestMethod.WallDesignLanguage_34))
                {
                    FailureHandlingOptions failureHandlingOptions = trans.GetFailureHandlingOptions();
                    MyFailuresPreProcessor failuresPreprocessor = new MyFailuresPreProcessor();
                    failureHandlingOptions.SetFailuresPreprocessor(failuresPreprocessor);
                    failureHandlingOptions.SetClearAfterRollback(true);
                    trans.SetFailureHandlingOptions(failureHandlingOptions);

                    trans.Start();

                    // Here m is a 1-based member index. Each member builds its name first, and the
                    // name is then written to the family instance parameter, which must exist
                    // because First() throws otherwise.
                    for (int m = 1; m <= Floor_Rev[1].WallMemberNum_Rev; m++)
                    {
                        Floor_Rev[1].WallMember_Rev[m].GetMemberName();
                        Floor_Rev[1].WallMember_Rev[m].WallMemberType.familyIns.GetParameters(CTestMethod.WallDesignLanguage_25).First().Set(Floor_Rev[1].WallMember_Rev[m].MemberName);
                    }

                    trans.Commit();
                }

                // Renumbering runs after the names are committed and receives the starting plan
                // view, which may be null.
                UpdateWallMemberNum(doc, activeViewPlan);
                UpdateColWallNum(doc, activeViewPlan);

                // Closes this floor's progress window before the next plot floor opens its own.
                MyWinPro.Close();
            }
        }
    }
}
