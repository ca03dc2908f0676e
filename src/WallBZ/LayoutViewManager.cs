/*
 * Creates and locates the floor plan views for wall layout drawings, using floor data loaded by
 * the wall assembly and the plane assembly. CreateView loads the plot floors and calls
 * CreateOneView for each floor marked for drawing. CreateOneView removes any same-named view,
 * picks a level by elevation and creates a ViewPlan. It then names the view, sets its view range
 * and fills template parameters from the datum offset text, which is read once in the constructor.
 * GetViews looks up existing views by plot name without creating anything. Callers are expected to
 * hold an open transaction, because views are deleted and created here.
 */
namespace WallDesign.WallBZ
{
    using Autodesk.Revit.DB;
    using Autodesk.Revit.UI;
    using CommonMethod;
    using CommonWallAssembly;
    using HongYe.Controls;
    using HYCodeBase.Math;
    using System;
    using System.Collections.Generic;
    using System.Linq;

    public class LayoutViewManager
    {
        private ExternalCommandData commandData;
        private Document document;
        private UIDocument uiDocument;
        /// <summary>
        /// Read once at construction and then written into every created view's main-title template
        /// parameter.
        /// </summary>
        private string paramDatumOffset = "";

        public LayoutViewManager(ExternalCommandData commandData)
        {
            this.commandData = commandData;
            this.uiDocument = commandData.Application.ActiveUIDocument;
            this.document = this.uiDocument.Document;
            this.paramDatumOffset = this.GetDatumOffsetText();
        }

        /// <summary>
        /// Returns a map from each new view to a level id, or null when data fails to load or lists
        /// no floors. In those null cases bSetMap is set true. bChangeView is only ever narrowed:
        /// it stays true only if it was true on entry and every drawn floor reported success.
        /// </summary>
        public Dictionary<View, ElementId> CreateView(ref bool bSetMap, ref bool bChangeView)
        {
            bSetMap = false;
            WALL001002 wall = new WALL001002();
            if (wall.GetRevitModelPath(this.document, this.commandData, true))
            {
                if (!wall.LoadData())
                {
                    bSetMap = true;
                    return null;
                }
            }
            else
            {
                bSetMap = true;
                return null;
            }
            if ((wall.PlotFloorList == null) || (wall.PlotFloorList.Count == 0))
            {
                bSetMap = true;
                return null;
            }
            Dictionary<View, ElementId> dictionary = new Dictionary<View, ElementId>();
            for (int i = 0; i < wall.PlotFloorList.Count; i++)
            {
                if (wall.PlotFloorList[i].ISDRAWFLOOR)
                {
                    bool vsFlag = true;
                    ElementId key = null;
                    ViewPlan plan = this.CreateOneView(wall.PlotFloorList[i], ref key, ref vsFlag);
                    // CreateOneView sets its flag false on entry and true only after a view is
                    // created, so one failure clears bChangeView for the whole run.
                    bChangeView = bChangeView && vsFlag;
                    if (plan != null)
                    {
                        // Null plans are skipped, so the map can hold fewer entries than there are
                        // drawn floors.
                        dictionary.Add(plan, key);
                    }
                }
            }
            return dictionary;
        }

        /// <summary>
        /// Returns the id of the first ViewPlan whose name equals the plan template name, or null
        /// when none matches.
        /// </summary>
        private ElementId GetViewTempleteId()
        {
            ElementId id = null;
            foreach (Element element in new FilteredElementCollector(this.document).OfClass(typeof(ViewPlan)).ToElements())
            {
                if (!(element.Name == UserFamilyAssembly.ViewTempleteBean.Instance().ViewTempleteName(UserFamilyAssembly.EnumViewTempleteType.STR_PLAN)))
                {
                    continue;
                }
                id = element.Id;
                break;
            }
            return id;
        }

        /// <summary>
        /// Returns the first view family type whose ViewFamily matches the fixed enum value, or
        /// null when none does.
        /// </summary>
        private ViewFamilyType GetViewFamilyType()
        {
            FilteredElementCollector collector = new FilteredElementCollector(this.document);
            ElementClassFilter filter = new ElementClassFilter(typeof(ViewFamilyType));
            collector.WherePasses(filter);
            ViewFamilyType type = null;
            foreach (ViewFamilyType type3 in collector)
            {
                if (type3.ViewFamily != (ViewFamily)120)
                {
                    continue;
                }
                type = type3;
                break;
            }
            return type;
        }

        /// <summary>
        /// Unlike CreateView, this includes every plot floor whether or not it is marked for
        /// drawing, and it creates nothing. It returns null only when loading fails.
        /// </summary>
        public List<View> GetViews()
        {
            WALL001002 wall = new WALL001002();
            if (wall.GetRevitModelPath(this.document, this.commandData, true))
            {
                if (!wall.LoadData())
                {
                    return null;
                }
            }
            else
            {
                return null;
            }
            List<View> list = new List<View>();
            for (int i = 0; i < wall.PlotFloorList.Count; i++)
            {
                string plotName = wall.PlotFloorList[i].PlotName;
                View item = this.GetViewPlanNew(plotName);
                if (item != null)
                {
                    list.Add(item);
                }
            }
            return list;
        }

        /// <summary>
        /// Matches on the exact name and returns the first hit in collector order, which can be any
        /// view type, or null.
        /// </summary>
        private View GetViewPlanNew(string planName)
        {
            List<Element> list = new FilteredElementCollector(this.document).OfClass(typeof(View)).WhereElementIsNotElementType().ToList<Element>().Cast<Element>().ToList<Element>().Where<Element>(n => n.Name.Equals(planName)).ToList<Element>();
            if (list == null || list.Count == 0)
            {
                return null;
            }
            return list[0] as View;
        }

        /// <summary>
        /// levelId is an out value: after creation it holds the id of the level matching the first
        /// elevation in LevelList, which may be null.
        /// </summary>
        private ViewPlan CreateOneView(WallPlotFloorInfo plotFloorInfo, ref ElementId levelId, ref bool bChangeView)
        {
            try
            {
                bChangeView = false;
                string plotName = plotFloorInfo.PlotName;
                View dependingView = this.GetViewPlanNew(plotName);
                ViewFamilyType viewFamilyType;
                if (dependingView != null)
                {
                    bool flag = false;
                    // Revit cannot delete the active view, so another view must become active
                    // first.
                    if (dependingView.Id.IntegerValue == this.document.ActiveView.Id.IntegerValue)
                    {
                        flag = true;
                        foreach (View view3 in new FilteredElementCollector(this.document).OfClass(typeof(View)).WhereElementIsNotElementType().ToList<Element>().Cast<View>())
                        {
                            if (!view3.IsTemplate && view3.Id.IntegerValue != this.document.ActiveView.Id.IntegerValue)
                            {
                                if (((view3.ViewType != ViewType.FloorPlan) && (view3.ViewType != ViewType.EngineeringPlan)) && ((view3.ViewType != ViewType.ThreeD) && (view3.ViewType != ViewType.Section)))
                                {
                                    continue;
                                }
                                // Switching the active view needs the open transaction closed, so
                                // it is committed and a new one is started afterwards.
                                TransactionUtil.CommitTransaction(false);
                                this.uiDocument.ActiveView = view3;
                                TransactionUtil.StartTransaction(this.document, null);
                                flag = false;
                                break;
                            }
                        }
                    }
                    // If no other floor plan, engineering plan, 3D or section view exists, flag
                    // stays true and the old view is kept.
                    if (!flag)
                    {
                        this.document.Delete(dependingView.Id);
                    }
                }
                viewFamilyType = this.GetViewFamilyType();
                // Each pass overwrites levelId, and the loop stops early at the first unmatched
                // elevation or when no view family type was found. Otherwise the last elevation's
                // level is used to host the view.
                for (int i = 0; i < plotFloorInfo.LevelList.Count; i++)
                {
                    levelId = this.GetLevelIdByAbs(plotFloorInfo.LevelList[i]);
                    if ((viewFamilyType == null) || (levelId == null) || (levelId.IntegerValue == -1))
                    {
                        break;
                    }
                }
                if (levelId == null)
                {
                    HYMessageBox.Show(StringResources.Get("STR_3853", null));
                    return null;
                }
                // A null viewFamilyType makes this throw, which the catch below reports with the
                // same message.
                ViewPlan plan = ViewPlan.Create(this.document, viewFamilyType.Id, levelId);
                levelId = this.GetLevelIdByAbs(plotFloorInfo.LevelList.First<double>());
                this.SetViewRangeAndName(plan, plotFloorInfo);
                bChangeView = true;
                return plan;
            }
            catch (Exception)
            {
                HYMessageBox.Show(StringResources.Get("STR_3853", null));
                return null;
            }
        }

        /// <summary>
        /// Elevation is in feet; multiplying by 304.8 and dividing by 1000 gives metres. For
        /// example, 9.8425 ft becomes 3.0, which is compared with abs within a tolerance of 1.0.
        /// The first match in collector order wins.
        /// </summary>
        private ElementId GetLevelIdByAbs(double abs)
        {
            List<Element> list = new FilteredElementCollector(this.document).OfClass(typeof(Level)).ToList<Element>();
            for (int i = 0; i < list.Count; i++)
            {
                if (MathUtility.IsEqual((double) ((((list[i] as Level).Elevation * 304.8) / 1000.0)), abs, 1.0))
                {
                    return list[i].Id;
                }
            }
            return null;
        }

        private void SetViewRangeAndName(ViewPlan viewplan, WallPlotFloorInfo plotFloorInfo)
        {
            try
            {
                // Setting the name can throw, for example when the name is already in use. The
                // outer catch then skips every remaining setting.
                viewplan.Name = plotFloorInfo.PlotName;
                PlanViewRange viewRange = viewplan.GetViewRange();
                // Offsets are in feet: -1.9685 ft is -600 mm for the top clip and -2.6247 ft is
                // -800 mm for the cut plane.
                viewRange.SetOffset(PlanViewPlane.TopClipPlane, -1.9685039370078738);
                viewRange.SetOffset(PlanViewPlane.CutPlane, -2.6246719160104988);
                // Bottom, view depth and underlay share one offset: the first minus the last
                // elevation, plus 0.6 m, converted to feet. For example, 10.0 and 3.0 give 7.6 m,
                // which is 7600/304.8, about 24.93 ft.
                viewRange.SetOffset(PlanViewPlane.BottomClipPlane, (((plotFloorInfo.LevelList.First<double>() - plotFloorInfo.LevelList.Last<double>()) + 0.6) * 1000.0) / 304.8);
                viewRange.SetOffset(PlanViewPlane.ViewDepthPlane, (((plotFloorInfo.LevelList.First<double>() - plotFloorInfo.LevelList.Last<double>()) + 0.6) * 1000.0) / 304.8);
                viewRange.SetOffset(PlanViewPlane.UnderlayBottom, (((plotFloorInfo.LevelList.First<double>() - plotFloorInfo.LevelList.Last<double>()) + 0.6) * 1000.0) / 304.8);
                try
                {
                    // A rejected range is ignored, so the view keeps its default range.
                    viewplan.SetViewRange(viewRange);
                }
                catch
                {
                }
                // The parameter is looked up by name, so the step is skipped when the view has no
                // parameter with this exact name.
                if (viewplan.GetParameters("视图样板主标题").Count != 0)
                {
                    try
                    {
                        viewplan.GetParameters("视图样板主标题").First<Parameter>().Set(this.paramDatumOffset);
                    }
                    catch
                    {
                    }
                }
                ElementId viewTempleteId = this.GetViewTempleteId();
                // The secondary template parameter is set only when both the parameter exists and
                // a matching plan template was found.
                if (((viewplan.GetParameters("视图样板次级-平面定位").Count != 0) && (viewTempleteId != null)) && (viewTempleteId.IntegerValue != -1))
                {
                    viewplan.GetParameters("视图样板次级-平面定位").First<Parameter>().Set(viewTempleteId);
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Builds the text from the prefix, body and suffix of entry 7 in SeedRegulationList,
        /// skipping any that are blank. If all three are blank, a fixed default text is used. If
        /// the plane data cannot be loaded, it returns an empty string.
        /// </summary>
        private string GetDatumOffsetText()
        {
            CommonPlaneAssembly.PLANE002001 plane = new CommonPlaneAssembly.PLANE002001();
            if (plane.GetRevitModelPath(this.document, this.commandData, false) && plane.LoadData())
            {
                string str = string.Empty;
                // Indexing entry 7 assumes the loaded list has at least eight entries; a shorter
                // list throws here.
                if (!string.IsNullOrWhiteSpace(plane.SeedRegulationList[7].SeedRegulation_F))
                {
                    str = plane.SeedRegulationList[7].SeedRegulation_F;
                }
                if (!string.IsNullOrWhiteSpace(plane.SeedRegulationList[7].SeedRegulation))
                {
                    str = str + plane.SeedRegulationList[7].SeedRegulation;
                }
                if (!string.IsNullOrWhiteSpace(plane.SeedRegulationList[7].SeedRegulation_B))
                {
                    str = str + plane.SeedRegulationList[7].SeedRegulation_B;
                }
                if (string.IsNullOrWhiteSpace(str))
                {
                    str = "基准标高比原设计抬高200";
                }
                return str;
            }
            return string.Empty;
        }
    }
}
