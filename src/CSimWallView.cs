/*
 * Builds a Revit drafting view and fills it with wall detail drawings taken from a host view,
 * either for every wall detail element of the host (batch mode) or for one element given by its
 * unique id (manual mode). InitialCSimWallView or InitialCSimWallViewManual first makes or reuses
 * the drafting view through Initial, makes it the active view, then calls PreCreate. PreCreate
 * builds a CSimWallDetail per element, groups them, keeps the valid ones and draws each in its own
 * transaction. Drawing positions come from CalLeftTopPt, which lays details out ten per row using
 * the row heights kept in dicRowHigh by CalRowHeights. In manual mode the next free spot is
 * instead read from the boxes already placed in the view.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace WallDesign
{
    public class CSimWallView
    {
        /// <summary>
        /// Host view that the details come from; PreCreate passes it to WallGuJin.Initialize along
        /// with the drafting view.
        /// </summary>
        private Autodesk.Revit.DB.View _view;

        /// <summary>
        /// Drafting view that receives the drawings; set by Initial or copied from a stored
        /// CSimWallView of the same name, and null if creation failed, which stops all drawing.
        /// </summary>
        public Autodesk.Revit.DB.View m_DetailView;

        private int _id;

        public int Id
        {
            get { return _id; }
            set { _id = value; }
        }

        private string strLevel;

        public string WallLevel
        {
            get { return strLevel; }
            set { strLevel = value; }
        }

        /// <summary>
        /// Scratch detail reused for each element while PreCreate builds the list; only its last
        /// value stays in this field.
        /// </summary>
        private CSimWallDetail _cSimWallDetail;

        /// <summary>
        /// Valid details built in batch mode before grouping; PreCreate resets it to empty on every
        /// call, so in manual mode it stays empty.
        /// </summary>
        public List<CSimWallDetail> cSimWallDetailsBfr;

        /// <summary>
        /// Groups produced by WallGuiBing.GuiBing (batch) or one single-item group (manual); only
        /// the first detail of each group is drawn.
        /// </summary>
        public List<List<CSimWallDetail>> cSimWallDetails1Aft;

        private string strNameView;

        public List<WallLine> m_lisWallLins;

        public List<Autodesk.Revit.DB.Line> m_lisLines;

        public string NameView
        {
            get { return strNameView; }
            set { strNameView = value; }
        }

        public List<Autodesk.Revit.DB.Element> wallsInElvel;

        /// <summary>
        /// Boxes already in the view, keyed by their placement point and ordered top row first;
        /// this class fills it only in GetViewCrtPtPrj, so in batch mode it keeps whatever value it
        /// had before.
        /// </summary>
        public Dictionary<Autodesk.Revit.DB.XYZ, Autodesk.Revit.DB.Element> dicBoxDtailsCrt;

        /// <summary>
        /// Replaced with a new list for each detail drawn, so it holds only the cloud warnings of
        /// the latest detail.
        /// </summary>
        public List<CommonBase.ErrorOrWarningInfo> lstErrorInfo;

        /// <summary>
        /// Details per row in the batch layout; CalRowHeights, CalLeftTopPt and the row lookup in
        /// PreCreate all divide by it and must agree.
        /// </summary>
        public const int ColumnCount = 10;

        // 每行的最大高度
        private Dictionary<int, double> dicRowHigh;

        private bool ifYBZFloor;

        public bool IfYBZFloor
        {
            get { return ifYBZFloor; }
            set { ifYBZFloor = value; }
        }

        /// <summary>
        /// The list fields filled by PreCreate are created there, not here, so they are null until
        /// a PreCreate call runs.
        /// </summary>
        public CSimWallView()
        {
            m_lisWallLins = new List<WallLine>();
            m_lisLines = new List<Autodesk.Revit.DB.Line>();
            dicRowHigh = new Dictionary<int, double>();
        }

        #region 初始化

        /// <summary>
        /// Batch entry: always creates a fresh drafting view, replacing one of the same name, then
        /// draws every wall detail element of the host.
        /// </summary>
        public void InitialCSimWallView(
            Autodesk.Revit.UI.ExternalCommandData commandData,
            Autodesk.Revit.UI.UIDocument uidoc,
            Autodesk.Revit.DB.Document doc,
            CSimInView viewHost)
        {
            // The return value is not used; Initial reports its result through m_DetailView.
            this.Initial(uidoc, viewHost);
            // If the view was not created, the name is logged as empty and the null check below
            // skips the rest.
            LogHelper.WriteLog("为墙设计创建视图：" + m_DetailView?.Name);
            if (m_DetailView != null)
            {
                uidoc.ActiveView = m_DetailView;
                // Set only after the view exists, unlike the manual path, which sets it first.
                this._view = viewHost.m_view;
                PreCreate(commandData, uidoc, doc, viewHost);
            }
        }

        /// <summary>
        /// Manual entry: draws the one element with uniqueId, adding it to an existing drafting
        /// view when one is stored under the target name, so earlier drawings there are kept.
        /// </summary>
        public void InitialCSimWallViewManual(Autodesk.Revit.UI.ExternalCommandData commandData,
            Autodesk.Revit.UI.UIDocument uidoc,
            Autodesk.Revit.DB.Document doc,
            CSimInView viewHost, string uniqueId)
        {
            _view = viewHost.m_view;
            string nameNeedForNow = viewHost.m_strName;
            // Target name is the host name with the wall marker text swapped; Initial applies the
            // same swap, so both paths look for the same name.
            nameNeedForNow = nameNeedForNow.Replace(Global.CSimWallCsntWall, Global.CSimWallCsntKaiK);
            // 检查中间存储中是否已存在相同名称的视图
            bool bIsAlrExist = false;
            // Reuses the first stored entry whose NameView matches; its m_DetailView may itself be
            // null, in which case nothing is drawn.
            foreach (CSimWallView variCsim in CSimWallViewData.s_lisVieWallDtl)
            {
                if (nameNeedForNow == variCsim.NameView)
                {
                    this.m_DetailView = variCsim.m_DetailView;
                    bIsAlrExist = true;
                    break;
                }
            }
            if (!bIsAlrExist)
            {
                Initial(uidoc, viewHost);
            }

            if (m_DetailView != null)
            {
                uidoc.ActiveView = m_DetailView;
                PreCreate(commandData, uidoc, doc, viewHost, uniqueId);
            }
        }

        /// <summary>
        /// Runs in one transaction: delete the first existing view with the target name, create a
        /// drafting view, name it and copy the host's 楼层标签 value into it. Errors after the delete
        /// are only logged and the transaction is still committed, so a failed creation can leave
        /// the old view deleted and m_DetailView unchanged.
        /// </summary>
        private Autodesk.Revit.DB.View Initial(Autodesk.Revit.UI.UIDocument uidoc, CSimInView viewHost)
        {
            #region
            Autodesk.Revit.DB.FilteredElementCollector filterViewFamily = new Autodesk.Revit.DB.FilteredElementCollector(uidoc.Document);
            filterViewFamily.OfClass(typeof(Autodesk.Revit.DB.ViewFamilyType));
            // First throws if the document has no drafting view family type, before any
            // transaction starts.
            Autodesk.Revit.DB.ViewFamilyType viewFamilyType = (from item in filterViewFamily.Cast<Autodesk.Revit.DB.ViewFamilyType>()
                                                               where item.ViewFamily == Autodesk.Revit.DB.ViewFamily.Drafting
                                                               select item).First();

            Autodesk.Revit.DB.ViewDrafting ViewDraftingForCreate = null;
            List<Autodesk.Revit.DB.Element> cajighsd = new Autodesk.Revit.DB.FilteredElementCollector(uidoc.Document)
                .OfClass(typeof(Autodesk.Revit.DB.View)).WhereElementIsNotElementType().ToList();

            using (Autodesk.Revit.DB.Transaction t = new Autodesk.Revit.DB.Transaction(uidoc.Document))
            {
                t.Start("为墙设计创建新视图");
                string strNameInside = viewHost.m_strName;
                bool boolCsntKaiK = true;
                strNameInside = strNameInside.Replace(Global.CSimWallCsntWall, Global.CSimWallCsntKaiK);
                // Collected before the transaction, so only views that existed before this call
                // are matched; only the first match is deleted.
                List<Autodesk.Revit.DB.Element> dulpiicses = cajighsd.Cast<Autodesk.Revit.DB.Element>().Where(b => b.Name.Equals(strNameInside)).ToList();
                if (dulpiicses == null || dulpiicses.Count == 0)
                {
                    boolCsntKaiK = false;
                }
                if (boolCsntKaiK)
                {
                    uidoc.Document.Delete(dulpiicses.FirstOrDefault().Id);
                }
                try
                {
                    ViewDraftingForCreate = Autodesk.Revit.DB.ViewDrafting.Create(uidoc.Document, viewFamilyType.Id) as Autodesk.Revit.DB.ViewDrafting;
                    // Sets the view scale to 25, written as the ratio denominator.
                    ViewDraftingForCreate.Scale = 25;
                    ViewDraftingForCreate.Name = strNameInside;
                    m_DetailView = ViewDraftingForCreate;

                    string strSrcLabel = null;
                    // Stops at the first host parameter named 楼层标签; if none is found the label is
                    // left as Revit created it.
                    foreach (Autodesk.Revit.DB.Parameter para in viewHost.m_view.Parameters)
                    {
                        if (para != null && para.Definition != null && para.Definition.Name == "楼层标签")
                        {
                            strSrcLabel = para.AsString();
                            break;
                        }

                    }
                    var thisView = m_DetailView;
                    // Copied only when the new view also has that parameter; a failed Set is
                    // ignored so the view is still kept.
                    if (strSrcLabel != null && thisView.GetParameters("楼层标签").Count > 0)
                    {
                        try
                        {
                            thisView.GetParameters("楼层标签").First().Set(strSrcLabel);
                        }
                        catch
                        {
                        }
                    }

                }
                catch (System.Exception ex)
                {
                    LogHelper.WriteLog(ex.Message);
                }
                t.Commit();
            }

            return m_DetailView;
            #endregion
        }

        /// <summary>
        /// Builds the details, groups them, then draws each valid one; a null uniqueId selects
        /// batch mode, anything else manual mode. Each detail is initialized in its own
        /// transaction, then GetAsForSides runs outside it, and a detail whose label id comes back
        /// empty is dropped. Drawing goes one detail per transaction, and a detail that throws is
        /// removed and the layout recomputed, so one bad wall does not stop the rest.
        /// </summary>
        private void PreCreate(Autodesk.Revit.UI.ExternalCommandData commandData,
            Autodesk.Revit.UI.UIDocument uidoc,
            Autodesk.Revit.DB.Document doc,
            CSimInView viewHost, string uniqueId = null)
        {
            cSimWallDetailsBfr = new List<CSimWallDetail>();
            int iHasGone = 0;
            if (uniqueId != null)
            {
                cSimWallDetails1Aft = new List<List<CSimWallDetail>>();
                try
                {
                    _cSimWallDetail = new CSimWallDetail();
                    using (Autodesk.Revit.DB.Transaction t = new Autodesk.Revit.DB.Transaction(doc, "创建对象"))
                    {
                        t.Start();
                        _cSimWallDetail.InitializeCSimWallDetail(commandData, doc, uniqueId, viewHost);
                        t.Commit();
                    }
                    _cSimWallDetail.GetAsForSides(commandData, doc, viewHost.m_view);
                    // An empty label id means the element gave no usable detail; in manual mode
                    // the user is told and no group is added, so nothing is drawn.
                    if (_cSimWallDetail.wallDetail.m_uniquIdLabel.IsEmpty())
                    {
                        WelviVio.Controls.HYMessageBox.Show(Global.StrMsgErrInsertNewAdd);
                    }
                    else
                    {
                        List<CSimWallDetail> lisCSim = new List<CSimWallDetail> { _cSimWallDetail };
                        cSimWallDetails1Aft.Add(lisCSim);
                        // Passed by ref after it was added to the group; the group keeps the
                        // reference it had at that point.
                        WallGuiBing.GuiBingSelfV(ref _cSimWallDetail);
                    }
                }
                catch (System.Exception ex)
                {
                    LogHelper.WriteLog(uniqueId + Global.StrLogOutNoOut, ex);
                }
            }
            else
            {
                LogHelper.WriteLog(Global.StrLogCstWallPreCrctShow + viewHost.m_lisWallDetailElements.Count);

                // Errors here are logged and that element is skipped; the loop goes on with the
                // next index.
                for (int i = 0; i < viewHost.m_lisWallDetailElements.Count; i++)
                {
                    try
                    {
                        _cSimWallDetail = new CSimWallDetail();
                        using (Autodesk.Revit.DB.Transaction t = new Autodesk.Revit.DB.Transaction(doc, "创建对象"))
                        {
                            t.Start();
                            _cSimWallDetail.InitializeCSimWallDetail(commandData, doc, viewHost.m_lisWallDetailElements[i].UniqueId, viewHost);
                            t.Commit();
                        }
                        _cSimWallDetail.GetAsForSides(commandData, doc, viewHost.m_view);
                        // Counts skipped elements in iHasGone; the count is not read later in this
                        // method.
                        if (_cSimWallDetail.wallDetail.m_uniquIdLabel.IsEmpty())
                        {
                            iHasGone++;
                            continue;
                        }
                        else
                        {
                            cSimWallDetailsBfr.Add(_cSimWallDetail);
                        }
                    }
                    catch (System.Exception ex)
                    {
                        LogHelper.WriteLog("", ex);
                    }
                }

                LogHelper.WriteLog(Global.StrLogCstWallPostCrctShow + cSimWallDetailsBfr.Count);
                // Batch details are merged into groups before layout; the log lines before and
                // after show counts before and after grouping.
                cSimWallDetails1Aft = WallGuiBing.GuiBing(cSimWallDetailsBfr, doc);
                LogHelper.WriteLog(Global.StrLogCstWallPostGrpShow + cSimWallDetails1Aft.Count);
            }

            int iCout = 0;
            List<BoxDetail> listBoxAdd = new List<BoxDetail>();
            Autodesk.Revit.DB.XYZ ptCrtBefore = null;
            List<CSimWallDetail> lisCsimWallDetailValid = new List<CSimWallDetail>();
            // First throws if a group is empty; only a group whose first detail is IfValid is
            // kept, the rest of each group is never drawn.
            foreach (List<CSimWallDetail> itemGroup in cSimWallDetails1Aft)
            {
                if (itemGroup.First().IfValid)
                {
                    lisCsimWallDetailValid.Add(itemGroup.First());
                }
            }
            int iInvalidCount = cSimWallDetails1Aft.Count - lisCsimWallDetailValid.Count;
            if (iInvalidCount != 0)
            {
                LogHelper.WriteLog(Global.StrLogCstWallDtlInvalidBeforDrw + iInvalidCount + Global.StrLogCstWallDtlInvalidBeforDrw2);
            }
            // Row heights must exist before the loop, since CalLeftTopPt and the heightFeet line
            // read dicRowHigh by row index.
            CalRowHeights(lisCsimWallDetailValid);

            for (int i = 0; i < lisCsimWallDetailValid.Count; i++)
            {
                #region

                bool bDrawFailed = false;
                // Committed even when drawing throws, so whatever the failed detail drew before
                // the exception stays in the view.
                Autodesk.Revit.DB.Transaction trx = new Autodesk.Revit.DB.Transaction(doc, "Place Line And DdGraphic.");
                try
                {
                    trx.Start();
                    int excIndex = -1;
                    try
                    {
                        lisCsimWallDetailValid[i].RebarCalculate(IfYBZFloor);
                        listBoxAdd.Add(lisCsimWallDetailValid[i].boxDetail);
                        double dHigVray = 0;
                        // Called after the box is added, so listBoxAdd[iCout - 1] is the box
                        // placed just before this one.
                        CalLeftTopPt(doc, iCout, listBoxAdd, ref ptCrtBefore, uniqueId, out dHigVray);

                        iCout++;
                        if (uniqueId == null)
                        {
                            // Batch only: the box height becomes its row's maximum height minus a
                            // fixed offset, so all boxes in a row match; detail 23 uses
                            // dicRowHigh[2].
                            lisCsimWallDetailValid[i].boxDetail.heightFeet = dicRowHigh[i / ColumnCount] - 2.6246719160104988;
                        }
                        lisCsimWallDetailValid[i].boxDetail.GetptDrawCntr();

                        double dRtAgl = lisCsimWallDetailValid[i].DetailShouldRotate();
                        // Rotates only when the angle is at least 0.2 away from zero, so
                        // near-straight details are drawn as they are.
                        if (Math.Abs(dRtAgl - 0) >= 0.2)
                        {
                            lisCsimWallDetailValid[i].RtCsimWallDetail(dRtAgl);
                        }
                        lisCsimWallDetailValid[i].DrawWallDetail(doc, m_DetailView, dicBoxDtailsCrt, ptCrtBefore,
                            viewHost, out excIndex);
                        lstErrorInfo = new List<CommonBase.ErrorOrWarningInfo>();
                        lstErrorInfo.AddRange(lisCsimWallDetailValid[i].boxDetail.CreatCloudLine(commandData, doc, m_DetailView, ptCrtBefore));
                    }
                    catch (System.Exception ex)
                    {
                        LogHelper.WriteLog(Global.StrLogOutruneCstDetailDwsc + excIndex + ".", ex);
                        // Removing and stepping i back makes the next detail take this index,
                        // which can move it to another row; row heights are recomputed for that,
                        // but dicRowHigh only grows, so a row never gets shorter.
                        lisCsimWallDetailValid.RemoveAt(i);
                        bDrawFailed = true;
                        i--;
                        CalRowHeights(lisCsimWallDetailValid);
                    }
                    // Commit is reached on success and on a caught failure; the finally block
                    // disposes the transaction either way.
                    trx.Commit();
                }
                finally
                {
                    trx?.Dispose();
                }
                if (bDrawFailed)
                {
                    continue;
                }
                try
                {
                    // Runs outside the drawing transaction, only for details drawn without error.
                    CommonVersionConflict.PubMathMethod2.CreateCheckErrorCloud(lstErrorInfo, commandData, doc, Global.StrCldWarnMatlBreakOfSec);

                    #region 钢筋构造
                    // This runs only for a detail drawn without error. Any exception here is
                    // only logged.
                    CSimWallDetail cSimWallDetail = lisCsimWallDetailValid[i];
                    WallGuJin.Initialize(ref cSimWallDetail, 
                        commandData, doc, m_DetailView, _view, IfYBZFloor);
                    WallDesign.WallDetailDim.WallDetailDimManager wallDetailDimManager =
                        new WallDesign.WallDetailDim.WallDetailDimManager(m_DetailView, lisCsimWallDetailValid[i].wallDetail.m_litDtails);
                    wallDetailDimManager.TryDimenstionBYGJ();
                    #endregion
                    
                }
                catch (System.Exception ex)
                {
                    LogHelper.WriteLog("钢筋构造绘制错误、暂时跳过", ex);
                }
                // Lets the WinForms message queue run between details so the UI stays responsive
                // during long batches.
                System.Windows.Forms.Application.DoEvents();
                #endregion
            }
            // Runs once after all details, over the whole drafting view.
            WallDetaiFuc wlDtlImpl = new WallDetaiFuc();
            wlDtlImpl.BreakCrash(doc, m_DetailView);

            //刷新
            Autodesk.Revit.UI.UIView newView = null;
            // Looks for the open UI view of the drafting view; it was made active at the start,
            // and if no open view matches, newView stays null and the call below throws.
            IList<Autodesk.Revit.UI.UIView> uiViews = uidoc.GetOpenUIViews();
            foreach (Autodesk.Revit.UI.UIView v in uiViews)
            {
                if (v.ViewId.Equals(m_DetailView.Id))
                {
                    newView = v;
                    break;
                }
            }

            newView.ZoomToFit();
        }

        /// <summary>
        /// 按列数分行，记录每行的最大高度
        /// </summary>
        private void CalRowHeights(List<CSimWallDetail> lisDetails)
        {
            // Row count is Count / 10 + 1, so 20 details give rows 0, 1 and 2, where row 2 gets
            // height 0; 0 details give one row of 0.
            int iRowCount = lisDetails.Count / ColumnCount + 1;
            for (int iRow = 0; iRow < iRowCount; iRow++)
            {
                double dMaxHigh = 0;
                for (int j = 0; j < lisDetails.Count; j++)
                {
                    // Integer division puts details 0 to 9 in row 0, 10 to 19 in row 1.
                    if (j / ColumnCount == iRow)
                    {
                        dMaxHigh = Math.Max(dMaxHigh, lisDetails[j].boxDetail.High);
                    }
                }
                double dOldHigh;
                // Keeps the larger of the old and new height, so repeated calls, as after a
                // removed detail, never lower a row.
                if (dicRowHigh.TryGetValue(iRow, out dOldHigh))
                {
                    dicRowHigh[iRow] = Math.Max(dOldHigh, dMaxHigh);
                }
                else
                {
                    dicRowHigh.Add(iRow, dMaxHigh);
                }
            }
        }

        /// <param name="listBoxAdd"></param>
        private void CalLeftTopPt(Autodesk.Revit.DB.Document doc, int iCoun, List<BoxDetail> listBoxAdd,
            ref Autodesk.Revit.DB.XYZ ptCrtBefore, string uniqueId, out double dHigVray)
        {
            dHigVray = 0;
            if (uniqueId != null)
            {
                ptCrtBefore = GetViewCrtPtPrj(doc, out dHigVray);
                return;
            }
            // Row index by integer division before Floor: iCoun 12 gives row 1, column 2.
            int iCount = (int)Math.Floor((double)(iCoun / ColumnCount));
            int iCountI = iCoun % ColumnCount;
            double dXBase = 0;
            double dYBase = 0;
            // 根据高度列表中的前面高度数据，累计高度，放置下一行，max_高度。
            double dYstb = 15;
            try
            {
                if (iCoun == 0)
                {
                    ptCrtBefore = new Autodesk.Revit.DB.XYZ(dXBase, dYstb, 0);
                }
                else
                {
                    if (iCountI == 0)
                    {
                        dXBase = 0;
                    }
                    else
                    {
                        // Each column starts where the previous box ended: x = previous X +
                        // previous box Wide; column 0 goes back to x = 0.
                        dXBase = ptCrtBefore.X + listBoxAdd[iCoun - 1].Wide;
                    }

                    dYBase = dYstb;
                    // Y starts at 15 and drops by each earlier row's height; for row 2 it is 15 -
                    // dicRowHigh[0] - dicRowHigh[1].
                    for (int i = 0; i < iCount; i++)
                    {
                        dYBase = dYBase - dicRowHigh[i];
                    }
                    ptCrtBefore = new Autodesk.Revit.DB.XYZ(dXBase, dYBase, 0);
                }
            }
            catch (System.Exception ex)
            {
                LogHelper.WriteLog(ex.Message);
            }
        }

        /// <param name="doc"></param>
        /// <param name="dHigVray"></param>
        /// <returns></returns>
        private Autodesk.Revit.DB.XYZ GetViewCrtPtPrj(Autodesk.Revit.DB.Document doc, out double dHigVray)
        {
            // Manual mode placement: finds boxes already placed in the drafting view by their
            // detail component name, orders them top row first then left to right, and puts the
            // new box to the right of the last one at the same Y, returning that box's height.
            // With no boxes it returns the origin and height 0.
            Autodesk.Revit.DB.XYZ basePt = null;
            dHigVray = 0;
            Autodesk.Revit.DB.FilteredElementCollector filter = new Autodesk.Revit.DB.FilteredElementCollector(doc);
            //获取族实例
            filter
                .OfCategory(Autodesk.Revit.DB.BuiltInCategory.OST_DetailComponents)
                .OfClass(typeof(Autodesk.Revit.DB.FamilyInstance));
            //过滤：当前视图中、名称匹配
            List<Autodesk.Revit.DB.Element> lstFamily =
                (from ele in filter
                 where ele.OwnerViewId == m_DetailView.Id
                 where ele.Name.Contains(Global.StrRevitCldRoomTag)
                 select ele).ToList();
            Dictionary<Autodesk.Revit.DB.XYZ, Autodesk.Revit.DB.Element> _dicCurvLine =
                new Dictionary<Autodesk.Revit.DB.XYZ, Autodesk.Revit.DB.Element>();
            foreach (Autodesk.Revit.DB.FamilyInstance rmInstance in lstFamily)
            {
                Autodesk.Revit.DB.XYZ rtIns = ((rmInstance.Location as Autodesk.Revit.DB.LocationPoint).Point);
                _dicCurvLine.Add(rtIns, rmInstance as Autodesk.Revit.DB.Element);
            }
            //左上点排序
            dicBoxDtailsCrt = new Dictionary<Autodesk.Revit.DB.XYZ, Autodesk.Revit.DB.Element>();
            // Descending Y then ascending X, so Last() is the rightmost box in the lowest row.
            dicBoxDtailsCrt = _dicCurvLine.OrderByDescending(a => a.Key.Y).ThenBy(b => b.Key.X)
                .ToDictionary(item => item.Key, item => item.Value);
            if (dicBoxDtailsCrt.Count == 0)
            {
                basePt = Autodesk.Revit.DB.XYZ.Zero;
                dHigVray = 0;
            }
            else
            {
                // Next point is X plus the last box's width parameter; GetParameters(...).First()
                // throws if the box lacks that parameter.
                Autodesk.Revit.DB.XYZ n = dicBoxDtailsCrt.Last().Key;
                double dWideLast = dicBoxDtailsCrt.Last().Value.GetParameters(Global.StrViewBoxWidCtrl).First().AsDouble();
                basePt = new Autodesk.Revit.DB.XYZ(n.X + dWideLast, n.Y, 0);
                dHigVray = dicBoxDtailsCrt.Last().Value.GetParameters(Global.StrViewBoxHigCtrl).First().AsDouble();
            }
            return basePt;
        }

        #endregion
    }
}
