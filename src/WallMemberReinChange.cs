/*
 * Lets the user pick a family instance whose name contains 连梁 (coupling beam) or 暗柱 (concealed
 * column) and opens an edit dialog for the rebar zone under the pointer. Execute converts the
 * screen cursor into a model point and turns it into the member's unrotated frame. It reads the
 * section dimensions in millimetres, then tests an ordered list of axis-aligned rectangles
 * specific to the member's family. The first rectangle that matches sets a group code (0, 1 or 2)
 * and up to six parameter names. Those parameters' values are then read and passed to
 * WALL002001_Wpf; a miss shows a message.
 */
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using CommonBase;
using CommonPackRevitObj;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

namespace WallDesign
{
	/// <summary>
	/// Manual transaction mode means Revit wraps no transaction around Execute. Execute itself only
	/// reads parameters and shows dialogs, so any model change has to run inside a transaction
	/// opened by the code it calls.
	/// </summary>
	[Transaction(TransactionMode.Manual)]
	public class WallMemberReinChange : IExternalCommand
	{
		/// <summary>
		/// NoInlining stops the JIT from inlining Execute into its callers. It does not change what
		/// the method computes.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
		{
			UIApplication uiapp = commandData.Application;
			// The document and the UI document both come from the active UI document. The pick,
			// the open-view search and the active-view id therefore all refer to the same window.
			Document doc = uiapp.ActiveUIDocument.Document;
			UIDocument uidoc = uiapp.ActiveUIDocument;
			// Everything below runs inside a catch-all. Any exception, including the
			// OperationCanceledException that PickObject raises when the user presses Esc, is
			// absorbed, and the command still returns Succeeded.
			try
			{
				// Asks for a single element; the prompt reads "please select a member". The
				// returned reference is resolved through the same document.
				Reference pickedObj = uidoc.Selection.PickObject(ObjectType.Element, "请选择构件");
				// The as-cast gives null for elements that are not family instances. In that case
				// the name test on the next line throws, and control ends in the empty catch with
				// no message.
				FamilyInstance CurrentMem = doc.GetElement(pickedObj) as FamilyInstance;
				// Only names containing 连梁 or 暗柱 go on. Any other name skips straight to the final
				// return without a message.
				if (CurrentMem.Name.Contains("连梁") || CurrentMem.Name.Contains("暗柱"))
				{
					// The cursor is read in screen pixels at the moment the pick returns. This
					// position, not the picked reference, decides which rebar zone gets edited.
					int X = Cursor.Position.X;
					int Y = Cursor.Position.Y;
					// The document's View object has no on-screen extents, so the loop looks for
					// the UIView whose ViewId equals the active view's id. It stops at the first
					// match.
					IList<UIView> uiviews = uidoc.GetOpenUIViews();
					UIView CurrentUiview = null;
					foreach (UIView CurrentView in uiviews)
					{
						if (CurrentView.ViewId == doc.ActiveView.Id)
						{
							CurrentUiview = CurrentView;
							break;
						}
					}
					// The window rectangle is taken before the null check. It is used both to map
					// the pixel position into the model and as the dialog's first argument.
					Rectangle_Structure recSave = CommonBase.PubMathMethod.GetWindowRectangle(commandData);
					// No open UIView matched the active view, so there are no zoom corners to map
					// against. This is the only path that returns Cancelled.
					if (CurrentUiview == null)
					{
						MessageBox.Show("Hey");
						return Result.Cancelled;
					}
					// GetZoomCorners returns two opposite corners of the visible area in model
					// coordinates. They go to ScreenPointToRevitPoint together with the pixel
					// position and the window rectangle. The XYZ it returns is treated below as a
					// model point in feet: it is rotated about the member's location and later
					// multiplied by 304.8.
					IList<XYZ> viewCorners = CurrentUiview.GetZoomCorners();
					XYZ mPoint = PlugIn.PlugInCommonTool.ScreenPointToRevitPoint(X, Y, recSave, viewCorners[0], viewCorners[1]);
					// The member's insertion point and rotation angle come from its LocationPoint.
					// Every hit rectangle below is placed relative to that point.
					LocationPoint labPoint = CurrentMem.Location as LocationPoint;
					// LocalPoint is the insertion point converted from Revit's internal feet to
					// millimetres (1 ft = 304.8 mm), with Z set to zero because every test is a
					// plan-view 2D test. Example: X = 3.2808 ft gives x ≈ 1000 mm.
					CMyPoint LocalPoint = new CMyPoint(labPoint.Point.X * 304.8, labPoint.Point.Y * 304.8, 0.0);
					// Rotating the cursor by minus the member's rotation about its insertion point
					// undoes the placement rotation. The rectangles can then stay axis-aligned in
					// the member's own frame. Example: a member rotated 90° with the cursor 1 ft
					// along +Y from its origin maps to 1 ft along +X. The point stays in feet
					// until each test scales it by 304.8.
					mPoint = Transform.CreateRotationAtPoint(XYZ.BasisZ, -labPoint.Rotation, labPoint.Point).OfPoint(mPoint);
					// Section dimensions in millimetres. A parameter the instance lacks leaves its
					// value at 0.0, which shrinks every rectangle built from it to zero width or
					// depth.
					double dou_B = 0.0;
					double dou_H = 0.0;
					double dou_BarSpc = 0.0;
					double dou_Bar1Y = 0.0;
					double dou_Bar2Y = 0.0;
					double dou_Bar3Y = 0.0;
					double dou_Bar4Y = 0.0;
					double dou_Bar5Y = 0.0;
					double dou_Bar6Y = 0.0;
					double dou_Bar7Y = 0.0;
					double dou_Bar8Y = 0.0;
					// Each parameter is matched by its exact definition name, and continue skips
					// the remaining comparisons once one matches. If two parameters share a name,
					// the one enumerated later overwrites the earlier one. Every value is AsDouble
					// times 304.8, a length in feet turned into millimetres.
					foreach (Parameter Para in CurrentMem.Parameters)
					{
						// 宽度 (width) goes into dou_B. It is only used by the families tested last
						// in each pass, the ones laid out with dou_Bar3Y.
						if (Para.Definition.Name == "宽度")
						{
							dou_B = Para.AsDouble() * 304.8;
							continue;
						}
						// 高度 (height) goes into dou_H. Most first-pass rectangles span ±H/2 about
						// the location point in y; in a few families it is the depth of a strip
						// instead.
						if (Para.Definition.Name == "高度")
						{
							dou_H = Para.AsDouble() * 304.8;
							continue;
						}
						// 纵筋沿宽度方向的间距, the longitudinal-bar spacing along the width, goes into
						// dou_BarSpc. It sets the depth of the strips just outside the ±H/2 faces,
						// and the half-depth ±BarSpc/2 in the later families.
						if (Para.Definition.Name == "纵筋沿宽度方向的间距")
						{
							dou_BarSpc = Para.AsDouble() * 304.8;
							continue;
						}
						// 外侧纵筋至边缘的距离, the outer bar's distance to the edge, goes into dou_Bar1Y.
						// The rectangles use it as the depth of the outermost strips.
						if (Para.Definition.Name == "外侧纵筋至边缘的距离")
						{
							dou_Bar1Y = Para.AsDouble() * 304.8;
							continue;
						}
						// The 内侧第N排 parameters give each inner row's distance from the previous
						// row, held in order in dou_Bar2Y to dou_Bar8Y. The rectangles add runs of
						// them to place bands along x; dou_Bar2Y is the one used along y.
						if (Para.Definition.Name == "内侧第1排纵筋距外侧纵筋的距离")
						{
							dou_Bar2Y = Para.AsDouble() * 304.8;
							continue;
						}
						if (Para.Definition.Name == "内侧第2排纵筋距第1排纵筋的距离")
						{
							dou_Bar3Y = Para.AsDouble() * 304.8;
							continue;
						}
						if (Para.Definition.Name == "内侧第3排纵筋距第2排纵筋的距离")
						{
							dou_Bar4Y = Para.AsDouble() * 304.8;
							continue;
						}
						if (Para.Definition.Name == "内侧第4排纵筋距第3排纵筋的距离")
						{
							dou_Bar5Y = Para.AsDouble() * 304.8;
							continue;
						}
						if (Para.Definition.Name == "内侧第5排纵筋距第4排纵筋的距离")
						{
							dou_Bar6Y = Para.AsDouble() * 304.8;
							continue;
						}
						if (Para.Definition.Name == "内侧第6排纵筋距第5排纵筋的距离")
						{
							dou_Bar7Y = Para.AsDouble() * 304.8;
							continue;
						}
						if (Para.Definition.Name == "内侧第7排纵筋距第6排纵筋的距离")
						{
							dou_Bar8Y = Para.AsDouble() * 304.8;
						}
					}
					// int_WhichWork stays -1 while nothing has matched, becomes 0 or 1 for
					// first-pass zones and 2 for second-pass zones. Every test is guarded by ==
					// -1, so the first matching rectangle in source order wins and later
					// overlapping ones are never tested.
					int int_WhichWork = -1;
					// Six holders receive the parameter names of the zone that was hit, and later
					// those parameters' current values. A holder whose Str is null never equals a
					// parameter name, so the read loops leave it alone.
					CMyExtendStr cMyExtendStr = new CMyExtendStr();
					CMyExtendStr cMyExtendStr2 = new CMyExtendStr();
					CMyExtendStr cMyExtendStr3 = new CMyExtendStr();
					CMyExtendStr cMyExtendStr4 = new CMyExtendStr();
					CMyExtendStr cMyExtendStr5 = new CMyExtendStr();
					CMyExtendStr cMyExtendStr6 = new CMyExtendStr();
					// Point1 to Point3, plus one local point per test, are the four corners of
					// each rectangle. With non-negative dimensions they reach CMyRectangle as (min
					// x, max y), (max x, max y), (min x, min y), (max x, min y). Each test scales
					// the cursor to millimetres and passes the same constant third argument.
					CMyPoint Point1 = null;
					CMyPoint Point2 = null;
					CMyPoint Point3 = null;
					// First pass. Each family is identified by an exact name from the string table
					// and has its own ordered rectangles. In these comments L stands for
					// LocalPoint and all coordinates are relative to it.
					if (CurrentMem.Name == StringTable.StringLookup.SWmYZkA9lr(2302))
					{
						if (int_WhichWork == -1)
						{
							// This strip lies below the lower face: x within ±Bar4Y/2, y from
							// −H/2−BarSpc up to −H/2. Example: L = (1000, 2000), Bar4Y = 400, H =
							// 200, BarSpc = 150 gives x 800…1200 and y 1750…1900 in absolute
							// millimetres.
							Point1 = new CMyPoint(LocalPoint.x - dou_Bar4Y / 2.0, LocalPoint.y - dou_H / 2.0 - dou_BarSpc, 0.0);
							CMyPoint mPoint2 = new CMyPoint(LocalPoint.x - dou_Bar4Y / 2.0, LocalPoint.y - dou_H / 2.0, 0.0);
							Point2 = new CMyPoint(LocalPoint.x + dou_Bar4Y / 2.0, LocalPoint.y - dou_H / 2.0 - dou_BarSpc, 0.0);
							Point3 = new CMyPoint(LocalPoint.x + dou_Bar4Y / 2.0, LocalPoint.y - dou_H / 2.0, 0.0);
							if (MathCal.IfIn(new CMyRectangle(mPoint2, Point3, Point1, Point2), new CMyPoint(mPoint.X * 304.8, mPoint.Y * 304.8, 0.0), 0.16404199475065617))
							{
								// Group 0 hit. Six names are loaded; the read loop later takes
								// slots 1 to 4 as integers and slots 5 and 6 as lengths in
								// millimetres.
								int_WhichWork = 0;
								cMyExtendStr.Str = StringTable.StringLookup.SWmYZkA9lr(5772);
								cMyExtendStr2.Str = StringTable.StringLookup.SWmYZkA9lr(5850);
								cMyExtendStr3.Str = StringTable.StringLookup.SWmYZkA9lr(5830);
								cMyExtendStr4.Str = StringTable.StringLookup.SWmYZkA9lr(5550);
								cMyExtendStr5.Str = StringTable.StringLookup.SWmYZkA9lr(6566);
								cMyExtendStr6.Str = StringTable.StringLookup.SWmYZkA9lr(6590);
							}
						}
						if (int_WhichWork == -1)
						{
							// This band sits right of the central block: x from +Bar4Y/2 to
							// +Bar4Y/2+Bar5Y, over the full depth ±H/2. It meets the neighbouring
							// rectangles only along edges.
							Point1 = new CMyPoint(LocalPoint.x + dou_Bar4Y / 2.0, LocalPoint.y - dou_H / 2.0, 0.0);
							CMyPoint mPoint3 = new CMyPoint(LocalPoint.x + dou_Bar4Y / 2.0, LocalPoint.y + dou_H / 2.0, 0.0);
							Point2 = new CMyPoint(LocalPoint.x + dou_Bar4Y / 2.0 + dou_Bar5Y, LocalPoint.y - dou_H / 2.0, 0.0);
							Point3 = new CMyPoint(LocalPoint.x + dou_Bar4Y / 2.0 + dou_Bar5Y, LocalPoint.y + dou_H / 2.0, 0.0);
							if (MathCal.IfIn(new CMyRectangle(mPoint3, Point3, Point1, Point2), new CMyPoint(mPoint.X * 304.8, mPoint.Y * 304.8, 0.0), 0.16404199475065617))
							{
								// The first name repeats the previous zone's lookup; the other
								// five lookups differ, so the dialog edits a different set of
								// parameters.
								int_WhichWork = 0;
								cMyExtendStr.Str = StringTable.StringLookup.SWmYZkA9lr(5772);
								cMyExtendStr2.Str = StringTable.StringLookup.SWmYZkA9lr(5930);
								cMyExtendStr3.Str = StringTable.StringLookup.SWmYZkA9lr(5910);
								cMyExtendStr4.Str = StringTable.StringLookup.SWmYZkA9lr(5514);
								cMyExtendStr5.Str = StringTable.StringLookup.SWmYZkA9lr(6718);
								cMyExtendStr6.Str = StringTable.StringLookup.SWmYZkA9lr(6742);
							}
						}
						if (int_WhichWork == -1)
						{
							// The central block is x ±Bar4Y/2, y ±H/2. Its lower edge is the
							// strip's upper edge; where both would accept a point, the strip wins
							// because it is tested first.
							Point1 = new CMyPoint(LocalPoint.x - dou_Bar4Y / 2.0, LocalPoint.y - dou_H / 2.0, 0.0);
							CMyPoint mPoint4 = new CMyPoint(LocalPoint.x - dou_Bar4Y / 2.0, LocalPoint.y + dou_H / 2.0, 0.0);
							Point2 = new CMyPoint(LocalPoint.x + dou_Bar4Y / 2.0, LocalPoint.y - dou_H / 2.0, 0.0);
							Point3 = new CMyPoint(LocalPoint.x + dou_Bar4Y / 2.0, LocalPoint.y + dou_H / 2.0, 0.0);
							if (MathCal.IfIn(new CMyRectangle(mPoint4, Point3, Point1, Point2), new CMyPoint(mPoint.X * 304.8, mPoint.Y * 304.8, 0.0), 0.16404199475065617))
							{
								// Group 1 hit. Slots 3 and 5 are set to null, so no parameter is
								// read into them and the dialog gets no name for them.
								int_WhichWork = 1;
								cMyExtendStr.Str = StringTable.StringLookup.SWmYZkA9lr(5772);
								cMyExtendStr2.Str = StringTable.StringLookup.SWmYZkA9lr(6082);
								cMyExtendStr3.Str = null;
								cMyExtendStr4.Str = StringTable.StringLookup.SWmYZkA9lr(6174);
								cMyExtendStr5.Str = null;
								cMyExtendStr6.Str = StringTable.StringLookup.SWmYZkA9lr(6126);
							}
						}
					}
					else if (CurrentMem.Name == StringTable.StringLookup.SWmYZkA9lr(2696))
					{
						// Second family, laid out around a central band of width Bar5Y. The left
						// band is x −Bar5Y/2−Bar4Y to −Bar5Y/2, y ±H/2. Example: Bar5Y = 300,
						// Bar4Y = 400 gives x −550…−150.
						if (int_WhichWork == -1)
						{
							Point1 = new CMyPoint(LocalPoint.x - dou_Bar5Y / 2.0 - dou_Bar4Y, LocalPoint.y - dou_H / 2.0, 0.0);
							CMyPoint mPoint5 = new CMyPoint(LocalPoint.x - dou_Bar5Y / 2.0 - dou_Bar4Y, LocalPoint.y + dou_H / 2.0, 0.0);
							Point2 = new CMyPoint(LocalPoint.x - dou_Bar5Y / 2.0, LocalPoint.y - dou_H / 2.0, 0.0);
							Point3 = new CMyPoint(LocalPoint.x - dou_Bar5Y / 2.0, LocalPoint.y + dou_H / 2.0, 0.0);
							if (MathCal.IfIn(new CMyRectangle(mPoint5, Point3, Point1, Point2), new CMyPoint(mPoint.X * 304.8, mPoint.Y * 304.8, 0.0), 0.16404199475065617))
							{
								int_WhichWork = 0;
								cMyExtendStr.Str = StringTable.StringLookup.SWmYZkA9lr(5772);
								cMyExtendStr2.Str = StringTable.StringLookup.SWmYZkA9lr(5890);
								cMyExtendStr3.Str = StringTable.StringLookup.SWmYZkA9lr(5870);
								cMyExtendStr4.Str = StringTable.StringLookup.SWmYZkA9lr(5496);
								cMyExtendStr5.Str = StringTable.StringLookup.SWmYZkA9lr(6718);
								cMyExtendStr6.Str = StringTable.StringLookup.SWmYZkA9lr(6742);
							}
						}
						if (int_WhichWork == -1)
						{
							// This strip lies under the central band: x ±Bar5Y/2, y from
							// −H/2−BarSpc to −H/2.
							Point1 = new CMyPoint(LocalPoint.x - dou_Bar5Y / 2.0, LocalPoint.y - dou_H / 2.0 - dou_BarSpc, 0.0);
							CMyPoint mPoint6 = new CMyPoint(LocalPoint.x - dou_Bar5Y / 2.0, LocalPoint.y - dou_H / 2.0, 0.0);
							Point2 = new CMyPoint(LocalPoint.x + dou_Bar5Y / 2.0, LocalPoint.y - dou_H / 2.0 - dou_BarSpc, 0.0);
							Point3 = new CMyPoint(LocalPoint.x + dou_Bar5Y / 2.0, LocalPoint.y - dou_H / 2.0, 0.0);
							if (MathCal.IfIn(new CMyRectangle(mPoint6, Point3, Point1, Point2), new CMyPoint(mPoint.X * 304.8, mPoint.Y * 304.8, 0.0), 0.16404199475065617))
							{
								int_WhichWork = 0;
								cMyExtendStr.Str = StringTable.StringLookup.SWmYZkA9lr(5772);
								cMyExtendStr2.Str = StringTable.StringLookup.SWmYZkA9lr(6016);
								cMyExtendStr3.Str = StringTable.StringLookup.SWmYZkA9lr(5994);
								cMyExtendStr4.Str = StringTable.StringLookup.SWmYZkA9lr(5588);
								cMyExtendStr5.Str = StringTable.StringLookup.SWmYZkA9lr(6614);
								cMyExtendStr6.Str = StringTable.StringLookup.SWmYZkA9lr(6640);
							}
						}
						if (int_WhichWork == -1)
						{
							// The right outer strip lies below the member: x from +Bar5Y/2+Bar6Y
							// to +Bar5Y/2+Bar6Y+Bar7Y, y from −H/2−Bar1Y to −H/2. Its x range
							// skips a gap of width Bar6Y next to the central band.
							Point1 = new CMyPoint(LocalPoint.x + dou_Bar5Y / 2.0 + dou_Bar6Y, LocalPoint.y - dou_H / 2.0 - dou_Bar1Y, 0.0);
							CMyPoint mPoint7 = new CMyPoint(LocalPoint.x + dou_Bar5Y / 2.0 + dou_Bar6Y, LocalPoint.y - dou_H / 2.0, 0.0);
							Point2 = new CMyPoint(LocalPoint.x + dou_Bar5Y / 2.0 + dou_Bar6Y + dou_Bar7Y, LocalPoint.y - dou_H / 2.0 - dou_Bar1Y, 0.0);
							Point3 = new CMyPoint(LocalPoint.x + dou_Bar5Y / 2.0 + dou_Bar6Y + dou_Bar7Y, LocalPoint.y - dou_H / 2.0, 0.0);
							if (MathCal.IfIn(new CMyRectangle(mPoint7, Point3, Point1, Point2), new CMyPoint(mPoint.X * 304.8, mPoint.Y * 304.8, 0.0), 0.16404199475065617))
							{
								int_WhichWork = 0;
								cMyExtendStr.Str = StringTable.StringLookup.SWmYZkA9lr(5772);
								cMyExtendStr2.Str = StringTable.StringLookup.SWmYZkA9lr(6060);
								cMyExtendStr3.Str = StringTable.StringLookup.SWmYZkA9lr(6038);
								cMyExtendStr4.Str = StringTable.StringLookup.SWmYZkA9lr(5608);
								cMyExtendStr5.Str = StringTable.StringLookup.SWmYZkA9lr(6666);
								cMyExtendStr6.Str = StringTable.StringLookup.SWmYZkA9lr(6692);
							}
						}
						if (int_WhichWork == -1)
						{
							// The central band itself, x ±Bar5Y/2 and y ±H/2, is group 1 with slot
							// 5 empty. It is tested after the strips, so they keep shared edges.
							Point1 = new CMyPoint(LocalPoint.x - dou_Bar5Y / 2.0, LocalPoint.y - dou_H / 2.0, 0.0);
							CMyPoint mPoint8 = new CMyPoint(LocalPoint.x - dou_Bar5Y / 2.0, LocalPoint.y + dou_H / 2.0, 0.0);
							Point2 = new CMyPoint(LocalPoint.x + dou_Bar5Y / 2.0, LocalPoint.y - dou_H / 2.0, 0.0);
							Point3 = new CMyPoint(LocalPoint.x + dou_Bar5Y / 2.0, LocalPoint.y + dou_H / 2.0, 0.0);
							if (MathCal.IfIn(new CMyRectangle(mPoint8, Point3, Point1, Point2), new CMyPoint(mPoint.X * 304.8, mPoint.Y * 304.8, 0.0), 0.16404199475065617))
							{
								int_WhichWork = 1;
								cMyExtendStr.Str = StringTable.StringLookup.SWmYZkA9lr(5772);
								cMyExtendStr2.Str = StringTable.StringLookup.SWmYZkA9lr(6198);
								cMyExtendStr3.Str = StringTable.StringLookup.SWmYZkA9lr(6220);
								cMyExtendStr4.Str = StringTable.StringLookup.SWmYZkA9lr(6246);
								cMyExtendStr5.Str = null;
								cMyExtendStr6.Str = StringTable.StringLookup.SWmYZkA9lr(6298);
							}
						}
						if (int_WhichWork == -1)
						{
							// This right band uses the same x range as the outer strip but the
							// full depth ±H/2. It is group 1 with slots 4 and 5 empty.
							Point1 = new CMyPoint(LocalPoint.x + dou_Bar5Y / 2.0 + dou_Bar6Y, LocalPoint.y - dou_H / 2.0, 0.0);
							CMyPoint mPoint9 = new CMyPoint(LocalPoint.x + dou_Bar5Y / 2.0 + dou_Bar6Y, LocalPoint.y + dou_H / 2.0, 0.0);
							Point2 = new CMyPoint(LocalPoint.x + dou_Bar5Y / 2.0 + dou_Bar6Y + dou_Bar7Y, LocalPoint.y - dou_H / 2.0, 0.0);
							Point3 = new CMyPoint(LocalPoint.x + dou_Bar5Y / 2.0 + dou_Bar6Y + dou_Bar7Y, LocalPoint.y + dou_H / 2.0, 0.0);
							if (MathCal.IfIn(new CMyRectangle(mPoint9, Point3, Point1, Point2), new CMyPoint(mPoint.X * 304.8, mPoint.Y * 304.8, 0.0), 0.16404199475065617))
							{
								int_WhichWork = 1;
								cMyExtendStr.Str = StringTable.StringLookup.SWmYZkA9lr(5772);
								cMyExtendStr2.Str = StringTable.StringLookup.SWmYZkA9lr(6472);
								cMyExtendStr3.Str = StringTable.StringLookup.SWmYZkA9lr(6520);
								cMyExtendStr4.Str = null;
								cMyExtendStr5.Str = null;
								cMyExtendStr6.Str = StringTable.StringLookup.SWmYZkA9lr(6494);
							}
						}
					}
					else if (CurrentMem.Name == StringTable.StringLookup.SWmYZkA9lr(3126))
					{
						// Third family. It mirrors the second family's strips about the x axis.
						// The left band and the two group-1 bands are the same as in the second
						// family, and this left band uses the same lookups.
						if (int_WhichWork == -1)
						{
							Point1 = new CMyPoint(LocalPoint.x - dou_Bar5Y / 2.0 - dou_Bar4Y, LocalPoint.y - dou_H / 2.0, 0.0);
							CMyPoint mPoint10 = new CMyPoint(LocalPoint.x - dou_Bar5Y / 2.0 - dou_Bar4Y, LocalPoint.y + dou_H / 2.0, 0.0);
							Point2 = new CMyPoint(LocalPoint.x - dou_Bar5Y / 2.0, LocalPoint.y - dou_H / 2.0, 0.0);
							Point3 = new CMyPoint(LocalPoint.x - dou_Bar5Y / 2.0, LocalPoint.y + dou_H / 2.0, 0.0);
							if (MathCal.IfIn(new CMyRectangle(mPoint10, Point3, Point1, Point2), new CMyPoint(mPoint.X * 304.8, mPoint.Y * 304.8, 0.0), 0.16404199475065617))
							{
								int_WhichWork = 0;
								cMyExtendStr.Str = StringTable.StringLookup.SWmYZkA9lr(5772);
								cMyExtendStr2.Str = StringTable.StringLookup.SWmYZkA9lr(5890);
								cMyExtendStr3.Str = StringTable.StringLookup.SWmYZkA9lr(5870);
								cMyExtendStr4.Str = StringTable.StringLookup.SWmYZkA9lr(5496);
								cMyExtendStr5.Str = StringTable.StringLookup.SWmYZkA9lr(6718);
								cMyExtendStr6.Str = StringTable.StringLookup.SWmYZkA9lr(6742);
							}
						}
						if (int_WhichWork == -1)
						{
							// This strip lies above the upper face: x ±Bar5Y/2, y from +H/2 to
							// +H/2+BarSpc. It uses the same lookup indices as the lower strip of
							// the second family.
							Point1 = new CMyPoint(LocalPoint.x - dou_Bar5Y / 2.0, LocalPoint.y + dou_H / 2.0, 0.0);
							CMyPoint mPoint11 = new CMyPoint(LocalPoint.x - dou_Bar5Y / 2.0, LocalPoint.y + dou_H / 2.0 + dou_BarSpc, 0.0);
							Point2 = new CMyPoint(LocalPoint.x + dou_Bar5Y / 2.0, LocalPoint.y + dou_H / 2.0, 0.0);
							Point3 = new CMyPoint(LocalPoint.x + dou_Bar5Y / 2.0, LocalPoint.y + dou_H / 2.0 + dou_BarSpc, 0.0);
							if (MathCal.IfIn(new CMyRectangle(mPoint11, Point3, Point1, Point2), new CMyPoint(mPoint.X * 304.8, mPoint.Y * 304.8, 0.0), 0.16404199475065617))
							{
								int_WhichWork = 0;
								cMyExtendStr.Str = StringTable.StringLookup.SWmYZkA9lr(5772);
								cMyExtendStr2.Str = StringTable.StringLookup.SWmYZkA9lr(6016);
								cMyExtendStr3.Str = StringTable.StringLookup.SWmYZkA9lr(5994);
								cMyExtendStr4.Str = StringTable.StringLookup.SWmYZkA9lr(5588);
								cMyExtendStr5.Str = StringTable.StringLookup.SWmYZkA9lr(6614);
								cMyExtendStr6.Str = StringTable.StringLookup.SWmYZkA9lr(6640);
							}
						}
						if (int_WhichWork == -1)
						{
							// The right outer strip lies above: x as in the second family, y from
							// +H/2 to +H/2+Bar1Y.
							Point1 = new CMyPoint(LocalPoint.x + dou_Bar5Y / 2.0 + dou_Bar6Y, LocalPoint.y + dou_H / 2.0, 0.0);
							CMyPoint mPoint12 = new CMyPoint(LocalPoint.x + dou_Bar5Y / 2.0 + dou_Bar6Y, LocalPoint.y + dou_H / 2.0 + dou_Bar1Y, 0.0);
							Point2 = new CMyPoint(LocalPoint.x + dou_Bar5Y / 2.0 + dou_Bar6Y + dou_Bar7Y, LocalPoint.y + dou_H / 2.0, 0.0);
							Point3 = new CMyPoint(LocalPoint.x + dou_Bar5Y / 2.0 + dou_Bar6Y + dou_Bar7Y, LocalPoint.y + dou_H / 2.0 + dou_Bar1Y, 0.0);
							if (MathCal.IfIn(new CMyRectangle(mPoint12, Point3, Point1, Point2), new CMyPoint(mPoint.X * 304.8, mPoint.Y * 304.8, 0.0), 0.16404199475065617))
							{
								int_WhichWork = 0;
								cMyExtendStr.Str = StringTable.StringLookup.SWmYZkA9lr(5772);
								cMyExtendStr2.Str = StringTable.StringLookup.SWmYZkA9lr(6060);
								cMyExtendStr3.Str = StringTable.StringLookup.SWmYZkA9lr(6038);
								cMyExtendStr4.Str = StringTable.StringLookup.SWmYZkA9lr(5608);
								cMyExtendStr5.Str = StringTable.StringLookup.SWmYZkA9lr(6666);
								cMyExtendStr6.Str = StringTable.StringLookup.SWmYZkA9lr(6692);
							}
						}
						if (int_WhichWork == -1)
						{
							// The central band is group 1 and matches the second family's,
							// including slot 5 left null.
							Point1 = new CMyPoint(LocalPoint.x - dou_Bar5Y / 2.0, LocalPoint.y - dou_H / 2.0, 0.0);
							CMyPoint mPoint13 = new CMyPoint(LocalPoint.x - dou_Bar5Y / 2.0, LocalPoint.y + dou_H / 2.0, 0.0);
							Point2 = new CMyPoint(LocalPoint.x + dou_Bar5Y / 2.0, LocalPoint.y - dou_H / 2.0, 0.0);
							Point3 = new CMyPoint(LocalPoint.x + dou_Bar5Y / 2.0, LocalPoint.y + dou_H / 2.0, 0.0);
							if (MathCal.IfIn(new CMyRectangle(mPoint13, Point3, Point1, Point2), new CMyPoint(mPoint.X * 304.8, mPoint.Y * 304.8, 0.0), 0.16404199475065617))
							{
								int_WhichWork = 1;
								cMyExtendStr.Str = StringTable.StringLookup.SWmYZkA9lr(5772);
								cMyExtendStr2.Str = StringTable.StringLookup.SWmYZkA9lr(6198);
								cMyExtendStr3.Str = StringTable.StringLookup.SWmYZkA9lr(6220);
								cMyExtendStr4.Str = StringTable.StringLookup.SWmYZkA9lr(6246);
								cMyExtendStr5.Str = null;
								cMyExtendStr6.Str = StringTable.StringLookup.SWmYZkA9lr(6298);
							}
						}
						if (int_WhichWork == -1)
						{
							// The right band is group 1 and matches the second family's, with
							// slots 4 and 5 null.
							Point1 = new CMyPoint(LocalPoint.x + dou_Bar5Y / 2.0 + dou_Bar6Y, LocalPoint.y - dou_H / 2.0, 0.0);
							CMyPoint mPoint14 = new CMyPoint(LocalPoint.x + dou_Bar5Y / 2.0 + dou_Bar6Y, LocalPoint.y + dou_H / 2.0, 0.0);
							Point2 = new CMyPoint(LocalPoint.x + dou_Bar5Y / 2.0 + dou_Bar6Y + dou_Bar7Y, LocalPoint.y - dou_H / 2.0, 0.0);
							Point3 = new CMyPoint(LocalPoint.x + dou_Bar5Y / 2.0 + dou_Bar6Y + dou_Bar7Y, LocalPoint.y + dou_H / 2.0, 0.0);
							if (MathCal.IfIn(new CMyRectangle(mPoint14, Point3, Point1, Point2), new CMyPoint(mPoint.X * 304.8, mPoint.Y * 304.8, 0.0), 0.16404199475065617))
							{
								int_WhichWork = 1;
								cMyExtendStr.Str = StringTable.StringLookup.SWmYZkA9lr(5772);
								cMyExtendStr2.Str = StringTable.StringLookup.SWmYZkA9lr(6472);
								cMyExtendStr3.Str = StringTable.StringLookup.SWmYZkA9lr(6520);
								cMyExtendStr4.Str = null;
								cMyExtendStr5.Str = null;
								cMyExtendStr6.Str = StringTable.StringLookup.SWmYZkA9lr(6494);
							}
						}
					}
					else if (CurrentMem.Name == StringTable.StringLookup.SWmYZkA9lr(2430))
					{
						// Fourth family. The left band is as before. The right band sits directly
						// beside the central band, with no Bar6Y gap.
						if (int_WhichWork == -1)
						{
							Point1 = new CMyPoint(LocalPoint.x - dou_Bar5Y / 2.0 - dou_Bar4Y, LocalPoint.y - dou_H / 2.0, 0.0);
							CMyPoint mPoint15 = new CMyPoint(LocalPoint.x - dou_Bar5Y / 2.0 - dou_Bar4Y, LocalPoint.y + dou_H / 2.0, 0.0);
							Point2 = new CMyPoint(LocalPoint.x - dou_Bar5Y / 2.0, LocalPoint.y - dou_H / 2.0, 0.0);
							Point3 = new CMyPoint(LocalPoint.x - dou_Bar5Y / 2.0, LocalPoint.y + dou_H / 2.0, 0.0);
							if (MathCal.IfIn(new CMyRectangle(mPoint15, Point3, Point1, Point2), new CMyPoint(mPoint.X * 304.8, mPoint.Y * 304.8, 0.0), 0.16404199475065617))
							{
								int_WhichWork = 0;
								cMyExtendStr.Str = StringTable.StringLookup.SWmYZkA9lr(5772);
								cMyExtendStr2.Str = StringTable.StringLookup.SWmYZkA9lr(5890);
								cMyExtendStr3.Str = StringTable.StringLookup.SWmYZkA9lr(5870);
								cMyExtendStr4.Str = StringTable.StringLookup.SWmYZkA9lr(5496);
								cMyExtendStr5.Str = StringTable.StringLookup.SWmYZkA9lr(6718);
								cMyExtendStr6.Str = StringTable.StringLookup.SWmYZkA9lr(6742);
							}
						}
						if (int_WhichWork == -1)
						{
							// This band is x from +Bar5Y/2 to +Bar5Y/2+Bar6Y, y ±H/2. It loads the
							// same lookups as the first family's right band.
							Point1 = new CMyPoint(LocalPoint.x + dou_Bar5Y / 2.0, LocalPoint.y - dou_H / 2.0, 0.0);
							CMyPoint mPoint16 = new CMyPoint(LocalPoint.x + dou_Bar5Y / 2.0, LocalPoint.y + dou_H / 2.0, 0.0);
							Point2 = new CMyPoint(LocalPoint.x + dou_Bar5Y / 2.0 + dou_Bar6Y, LocalPoint.y - dou_H / 2.0, 0.0);
							Point3 = new CMyPoint(LocalPoint.x + dou_Bar5Y / 2.0 + dou_Bar6Y, LocalPoint.y + dou_H / 2.0, 0.0);
							if (MathCal.IfIn(new CMyRectangle(mPoint16, Point3, Point1, Point2), new CMyPoint(mPoint.X * 304.8, mPoint.Y * 304.8, 0.0), 0.16404199475065617))
							{
								int_WhichWork = 0;
								cMyExtendStr.Str = StringTable.StringLookup.SWmYZkA9lr(5772);
								cMyExtendStr2.Str = StringTable.StringLookup.SWmYZkA9lr(5930);
								cMyExtendStr3.Str = StringTable.StringLookup.SWmYZkA9lr(5910);
								cMyExtendStr4.Str = StringTable.StringLookup.SWmYZkA9lr(5514);
								cMyExtendStr5.Str = StringTable.StringLookup.SWmYZkA9lr(6718);
								cMyExtendStr6.Str = StringTable.StringLookup.SWmYZkA9lr(6742);
							}
						}
						if (int_WhichWork == -1)
						{
							// This strip lies below the central band: x ±Bar5Y/2, y
							// −H/2−BarSpc…−H/2. It uses the first family's lower-strip lookups.
							Point1 = new CMyPoint(LocalPoint.x - dou_Bar5Y / 2.0, LocalPoint.y - dou_H / 2.0 - dou_BarSpc, 0.0);
							CMyPoint mPoint17 = new CMyPoint(LocalPoint.x - dou_Bar5Y / 2.0, LocalPoint.y - dou_H / 2.0, 0.0);
							Point2 = new CMyPoint(LocalPoint.x + dou_Bar5Y / 2.0, LocalPoint.y - dou_H / 2.0 - dou_BarSpc, 0.0);
							Point3 = new CMyPoint(LocalPoint.x + dou_Bar5Y / 2.0, LocalPoint.y - dou_H / 2.0, 0.0);
							if (MathCal.IfIn(new CMyRectangle(mPoint17, Point3, Point1, Point2), new CMyPoint(mPoint.X * 304.8, mPoint.Y * 304.8, 0.0), 0.16404199475065617))
							{
								int_WhichWork = 0;
								cMyExtendStr.Str = StringTable.StringLookup.SWmYZkA9lr(5772);
								cMyExtendStr2.Str = StringTable.StringLookup.SWmYZkA9lr(5850);
								cMyExtendStr3.Str = StringTable.StringLookup.SWmYZkA9lr(5830);
								cMyExtendStr4.Str = StringTable.StringLookup.SWmYZkA9lr(5550);
								cMyExtendStr5.Str = StringTable.StringLookup.SWmYZkA9lr(6566);
								cMyExtendStr6.Str = StringTable.StringLookup.SWmYZkA9lr(6590);
							}
						}
						if (int_WhichWork == -1)
						{
							// Group 1 central band. Unlike the first family's central block, slot
							// 3 gets a name here; only slot 5 stays null.
							Point1 = new CMyPoint(LocalPoint.x - dou_Bar5Y / 2.0, LocalPoint.y - dou_H / 2.0, 0.0);
							CMyPoint mPoint18 = new CMyPoint(LocalPoint.x - dou_Bar5Y / 2.0, LocalPoint.y + dou_H / 2.0, 0.0);
							Point2 = new CMyPoint(LocalPoint.x + dou_Bar5Y / 2.0, LocalPoint.y - dou_H / 2.0, 0.0);
							Point3 = new CMyPoint(LocalPoint.x + dou_Bar5Y / 2.0, LocalPoint.y + dou_H / 2.0, 0.0);
							if (MathCal.IfIn(new CMyRectangle(mPoint18, Point3, Point1, Point2), new CMyPoint(mPoint.X * 304.8, mPoint.Y * 304.8, 0.0), 0.16404199475065617))
							{
								int_WhichWork = 1;
								cMyExtendStr.Str = StringTable.StringLookup.SWmYZkA9lr(5772);
								cMyExtendStr2.Str = StringTable.StringLookup.SWmYZkA9lr(6082);
								cMyExtendStr3.Str = StringTable.StringLookup.SWmYZkA9lr(6150);
								cMyExtendStr4.Str = StringTable.StringLookup.SWmYZkA9lr(6174);
								cMyExtendStr5.Str = null;
								cMyExtendStr6.Str = StringTable.StringLookup.SWmYZkA9lr(6126);
							}
						}
					}
					else if (CurrentMem.Name == StringTable.StringLookup.SWmYZkA9lr(2500))
					{
						// Fifth family, centred on a band of width Bar6Y, with depth ±BarSpc/2
						// instead of ±H/2. The far-left band is x from −Bar6Y/2−Bar5Y−Bar4Y to
						// −Bar6Y/2−Bar5Y. Example: Bar6Y 400, Bar5Y 300, Bar4Y 300, BarSpc 200
						// gives x −800…−500, y −100…100.
						if (int_WhichWork == -1)
						{
							Point1 = new CMyPoint(LocalPoint.x - dou_Bar6Y / 2.0 - dou_Bar5Y - dou_Bar4Y, LocalPoint.y - dou_BarSpc / 2.0, 0.0);
							CMyPoint mPoint19 = new CMyPoint(LocalPoint.x - dou_Bar6Y / 2.0 - dou_Bar5Y - dou_Bar4Y, LocalPoint.y + dou_BarSpc / 2.0, 0.0);
							Point2 = new CMyPoint(LocalPoint.x - dou_Bar6Y / 2.0 - dou_Bar5Y, LocalPoint.y - dou_BarSpc / 2.0, 0.0);
							Point3 = new CMyPoint(LocalPoint.x - dou_Bar6Y / 2.0 - dou_Bar5Y, LocalPoint.y + dou_BarSpc / 2.0, 0.0);
							if (MathCal.IfIn(new CMyRectangle(mPoint19, Point3, Point1, Point2), new CMyPoint(mPoint.X * 304.8, mPoint.Y * 304.8, 0.0), 0.16404199475065617))
							{
								int_WhichWork = 0;
								cMyExtendStr.Str = StringTable.StringLookup.SWmYZkA9lr(5772);
								cMyExtendStr2.Str = StringTable.StringLookup.SWmYZkA9lr(5890);
								cMyExtendStr3.Str = StringTable.StringLookup.SWmYZkA9lr(5870);
								cMyExtendStr4.Str = StringTable.StringLookup.SWmYZkA9lr(5496);
								cMyExtendStr5.Str = StringTable.StringLookup.SWmYZkA9lr(6718);
								cMyExtendStr6.Str = StringTable.StringLookup.SWmYZkA9lr(6742);
							}
						}
						if (int_WhichWork == -1)
						{
							// The far-right band is x from +Bar6Y/2+Bar7Y to +Bar6Y/2+Bar7Y+Bar8Y,
							// y ±BarSpc/2. This is the only first-pass use of dou_Bar8Y.
							Point1 = new CMyPoint(LocalPoint.x + dou_Bar6Y / 2.0 + dou_Bar7Y, LocalPoint.y - dou_BarSpc / 2.0, 0.0);
							CMyPoint mPoint20 = new CMyPoint(LocalPoint.x + dou_Bar6Y / 2.0 + dou_Bar7Y, LocalPoint.y + dou_BarSpc / 2.0, 0.0);
							Point2 = new CMyPoint(LocalPoint.x + dou_Bar6Y / 2.0 + dou_Bar7Y + dou_Bar8Y, LocalPoint.y - dou_BarSpc / 2.0, 0.0);
							Point3 = new CMyPoint(LocalPoint.x + dou_Bar6Y / 2.0 + dou_Bar7Y + dou_Bar8Y, LocalPoint.y + dou_BarSpc / 2.0, 0.0);
							if (MathCal.IfIn(new CMyRectangle(mPoint20, Point3, Point1, Point2), new CMyPoint(mPoint.X * 304.8, mPoint.Y * 304.8, 0.0), 0.16404199475065617))
							{
								int_WhichWork = 0;
								cMyExtendStr.Str = StringTable.StringLookup.SWmYZkA9lr(5772);
								cMyExtendStr2.Str = StringTable.StringLookup.SWmYZkA9lr(5930);
								cMyExtendStr3.Str = StringTable.StringLookup.SWmYZkA9lr(5910);
								cMyExtendStr4.Str = StringTable.StringLookup.SWmYZkA9lr(5514);
								cMyExtendStr5.Str = StringTable.StringLookup.SWmYZkA9lr(6718);
								cMyExtendStr6.Str = StringTable.StringLookup.SWmYZkA9lr(6742);
							}
						}
						if (int_WhichWork == -1)
						{
							// This strip lies below the centre: x ±Bar6Y/2, y from
							// −BarSpc/2−Bar1Y−Bar2Y up to −BarSpc/2−Bar1Y, a distance Bar1Y below
							// the central band. This is the only first-pass use of dou_Bar2Y.
							Point1 = new CMyPoint(LocalPoint.x - dou_Bar6Y / 2.0, LocalPoint.y - dou_BarSpc / 2.0 - dou_Bar1Y - dou_Bar2Y, 0.0);
							CMyPoint mPoint21 = new CMyPoint(LocalPoint.x - dou_Bar6Y / 2.0, LocalPoint.y - dou_BarSpc / 2.0 - dou_Bar1Y, 0.0);
							Point2 = new CMyPoint(LocalPoint.x + dou_Bar6Y / 2.0, LocalPoint.y - dou_BarSpc / 2.0 - dou_Bar1Y - dou_Bar2Y, 0.0);
							Point3 = new CMyPoint(LocalPoint.x + dou_Bar6Y / 2.0, LocalPoint.y - dou_BarSpc / 2.0 - dou_Bar1Y, 0.0);
							if (MathCal.IfIn(new CMyRectangle(mPoint21, Point3, Point1, Point2), new CMyPoint(mPoint.X * 304.8, mPoint.Y * 304.8, 0.0), 0.16404199475065617))
							{
								int_WhichWork = 0;
								cMyExtendStr.Str = StringTable.StringLookup.SWmYZkA9lr(5772);
								cMyExtendStr2.Str = StringTable.StringLookup.SWmYZkA9lr(5850);
								cMyExtendStr3.Str = StringTable.StringLookup.SWmYZkA9lr(5830);
								cMyExtendStr4.Str = StringTable.StringLookup.SWmYZkA9lr(5550);
								cMyExtendStr5.Str = StringTable.StringLookup.SWmYZkA9lr(6566);
								cMyExtendStr6.Str = StringTable.StringLookup.SWmYZkA9lr(6590);
							}
						}
						if (int_WhichWork == -1)
						{
							// This large group-1 block spans x from −Bar6Y/2−Bar5Y to
							// +Bar6Y/2+Bar7Y and y from −BarSpc/2−Bar1Y to +BarSpc/2+H. It borders
							// the earlier rectangles along their inner edges and, being tested
							// last, loses any shared point. Only slot 2 is named; the other five
							// are null.
							Point1 = new CMyPoint(LocalPoint.x - dou_Bar6Y / 2.0 - dou_Bar5Y, LocalPoint.y - dou_BarSpc / 2.0 - dou_Bar1Y, 0.0);
							CMyPoint mPoint22 = new CMyPoint(LocalPoint.x - dou_Bar6Y / 2.0 - dou_Bar5Y, LocalPoint.y + dou_BarSpc / 2.0 + dou_H, 0.0);
							Point2 = new CMyPoint(LocalPoint.x + dou_Bar6Y / 2.0 + dou_Bar7Y, LocalPoint.y - dou_BarSpc / 2.0 - dou_Bar1Y, 0.0);
							Point3 = new CMyPoint(LocalPoint.x + dou_Bar6Y / 2.0 + dou_Bar7Y, LocalPoint.y + dou_BarSpc / 2.0 + dou_H, 0.0);
							if (MathCal.IfIn(new CMyRectangle(mPoint22, Point3, Point1, Point2), new CMyPoint(mPoint.X * 304.8, mPoint.Y * 304.8, 0.0), 0.16404199475065617))
							{
								int_WhichWork = 1;
								cMyExtendStr.Str = StringTable.StringLookup.SWmYZkA9lr(5772);
								cMyExtendStr2.Str = StringTable.StringLookup.SWmYZkA9lr(6546);
								cMyExtendStr3.Str = null;
								cMyExtendStr4.Str = null;
								cMyExtendStr5.Str = null;
								cMyExtendStr6.Str = null;
							}
						}
					}
					else if (CurrentMem.Name == StringTable.StringLookup.SWmYZkA9lr(2784))
					{
						// Sixth family. The left band is x −Bar5Y/2−Bar4Y…−Bar5Y/2, shifted down
						// by BarSpc: y from −H/2−BarSpc−Bar1Y to +H/2−BarSpc. Example: H 200,
						// BarSpc 100, Bar1Y 50 gives y −250…0.
						if (int_WhichWork == -1)
						{
							Point1 = new CMyPoint(LocalPoint.x - dou_Bar5Y / 2.0 - dou_Bar4Y, LocalPoint.y - dou_H / 2.0 - dou_BarSpc - dou_Bar1Y, 0.0);
							CMyPoint mPoint23 = new CMyPoint(LocalPoint.x - dou_Bar5Y / 2.0 - dou_Bar4Y, LocalPoint.y + dou_H / 2.0 - dou_BarSpc, 0.0);
							Point2 = new CMyPoint(LocalPoint.x - dou_Bar5Y / 2.0, LocalPoint.y - dou_H / 2.0 - dou_BarSpc - dou_Bar1Y, 0.0);
							Point3 = new CMyPoint(LocalPoint.x - dou_Bar5Y / 2.0, LocalPoint.y + dou_H / 2.0 - dou_BarSpc, 0.0);
							if (MathCal.IfIn(new CMyRectangle(mPoint23, Point3, Point1, Point2), new CMyPoint(mPoint.X * 304.8, mPoint.Y * 304.8, 0.0), 0.16404199475065617))
							{
								int_WhichWork = 0;
								cMyExtendStr.Str = StringTable.StringLookup.SWmYZkA9lr(5772);
								cMyExtendStr2.Str = StringTable.StringLookup.SWmYZkA9lr(5890);
								cMyExtendStr3.Str = StringTable.StringLookup.SWmYZkA9lr(5870);
								cMyExtendStr4.Str = StringTable.StringLookup.SWmYZkA9lr(5496);
								cMyExtendStr5.Str = StringTable.StringLookup.SWmYZkA9lr(6718);
								cMyExtendStr6.Str = StringTable.StringLookup.SWmYZkA9lr(6742);
							}
						}
						if (int_WhichWork == -1)
						{
							// The right band sits beside the centre: x +Bar5Y/2…+Bar5Y/2+Bar6Y, y
							// ±H/2 with no shift.
							Point1 = new CMyPoint(LocalPoint.x + dou_Bar5Y / 2.0, LocalPoint.y - dou_H / 2.0, 0.0);
							CMyPoint mPoint24 = new CMyPoint(LocalPoint.x + dou_Bar5Y / 2.0, LocalPoint.y + dou_H / 2.0, 0.0);
							Point2 = new CMyPoint(LocalPoint.x + dou_Bar5Y / 2.0 + dou_Bar6Y, LocalPoint.y - dou_H / 2.0, 0.0);
							Point3 = new CMyPoint(LocalPoint.x + dou_Bar5Y / 2.0 + dou_Bar6Y, LocalPoint.y + dou_H / 2.0, 0.0);
							if (MathCal.IfIn(new CMyRectangle(mPoint24, Point3, Point1, Point2), new CMyPoint(mPoint.X * 304.8, mPoint.Y * 304.8, 0.0), 0.16404199475065617))
							{
								int_WhichWork = 0;
								cMyExtendStr.Str = StringTable.StringLookup.SWmYZkA9lr(5772);
								cMyExtendStr2.Str = StringTable.StringLookup.SWmYZkA9lr(5930);
								cMyExtendStr3.Str = StringTable.StringLookup.SWmYZkA9lr(5910);
								cMyExtendStr4.Str = StringTable.StringLookup.SWmYZkA9lr(5514);
								cMyExtendStr5.Str = StringTable.StringLookup.SWmYZkA9lr(6718);
								cMyExtendStr6.Str = StringTable.StringLookup.SWmYZkA9lr(6742);
							}
						}
						if (int_WhichWork == -1)
						{
							// Group 1 central band, x ±Bar5Y/2 and y ±H/2, with slots 3 and 5
							// null.
							Point1 = new CMyPoint(LocalPoint.x - dou_Bar5Y / 2.0, LocalPoint.y - dou_H / 2.0, 0.0);
							CMyPoint mPoint25 = new CMyPoint(LocalPoint.x - dou_Bar5Y / 2.0, LocalPoint.y + dou_H / 2.0, 0.0);
							Point2 = new CMyPoint(LocalPoint.x + dou_Bar5Y / 2.0, LocalPoint.y - dou_H / 2.0, 0.0);
							Point3 = new CMyPoint(LocalPoint.x + dou_Bar5Y / 2.0, LocalPoint.y + dou_H / 2.0, 0.0);
							if (MathCal.IfIn(new CMyRectangle(mPoint25, Point3, Point1, Point2), new CMyPoint(mPoint.X * 304.8, mPoint.Y * 304.8, 0.0), 0.16404199475065617))
							{
								int_WhichWork = 1;
								cMyExtendStr.Str = StringTable.StringLookup.SWmYZkA9lr(5772);
								cMyExtendStr2.Str = StringTable.StringLookup.SWmYZkA9lr(6324);
								cMyExtendStr3.Str = null;
								cMyExtendStr4.Str = StringTable.StringLookup.SWmYZkA9lr(6372);
								cMyExtendStr5.Str = null;
								cMyExtendStr6.Str = StringTable.StringLookup.SWmYZkA9lr(6346);
							}
						}
						if (int_WhichWork == -1)
						{
							// This strip lies under the centre: x ±Bar5Y/2, y from
							// −H/2−BarSpc−Bar1Y to −H/2−BarSpc. It is group 1 with slots 4 and 6
							// null. Points in the BarSpc-high gap between this strip and the
							// central band match nothing in this family and go on to the second
							// pass.
							Point1 = new CMyPoint(LocalPoint.x - dou_Bar5Y / 2.0, LocalPoint.y - dou_H / 2.0 - dou_BarSpc - dou_Bar1Y, 0.0);
							CMyPoint mPoint26 = new CMyPoint(LocalPoint.x - dou_Bar5Y / 2.0, LocalPoint.y - dou_H / 2.0 - dou_BarSpc, 0.0);
							Point2 = new CMyPoint(LocalPoint.x + dou_Bar5Y / 2.0, LocalPoint.y - dou_H / 2.0 - dou_BarSpc - dou_Bar1Y, 0.0);
							Point3 = new CMyPoint(LocalPoint.x + dou_Bar5Y / 2.0, LocalPoint.y - dou_H / 2.0 - dou_BarSpc, 0.0);
							if (MathCal.IfIn(new CMyRectangle(mPoint26, Point3, Point1, Point2), new CMyPoint(mPoint.X * 304.8, mPoint.Y * 304.8, 0.0), 0.16404199475065617))
							{
								int_WhichWork = 1;
								cMyExtendStr.Str = StringTable.StringLookup.SWmYZkA9lr(5772);
								cMyExtendStr2.Str = StringTable.StringLookup.SWmYZkA9lr(6398);
								cMyExtendStr3.Str = StringTable.StringLookup.SWmYZkA9lr(6446);
								cMyExtendStr4.Str = null;
								cMyExtendStr5.Str = StringTable.StringLookup.SWmYZkA9lr(6420);
								cMyExtendStr6.Str = null;
							}
						}
					}
					else if (CurrentMem.Name == StringTable.StringLookup.SWmYZkA9lr(3056))
					{
						// Seventh family, mirroring the sixth in x. The Bar6Y band moves to the
						// left (x −Bar5Y/2−Bar6Y…−Bar5Y/2, y ±H/2) and takes the lookups of the
						// sixth family's right band.
						if (int_WhichWork == -1)
						{
							Point1 = new CMyPoint(LocalPoint.x - dou_Bar5Y / 2.0 - dou_Bar6Y, LocalPoint.y - dou_H / 2.0, 0.0);
							CMyPoint mPoint27 = new CMyPoint(LocalPoint.x - dou_Bar5Y / 2.0 - dou_Bar6Y, LocalPoint.y + dou_H / 2.0, 0.0);
							Point2 = new CMyPoint(LocalPoint.x - dou_Bar5Y / 2.0, LocalPoint.y - dou_H / 2.0, 0.0);
							Point3 = new CMyPoint(LocalPoint.x - dou_Bar5Y / 2.0, LocalPoint.y + dou_H / 2.0, 0.0);
							if (MathCal.IfIn(new CMyRectangle(mPoint27, Point3, Point1, Point2), new CMyPoint(mPoint.X * 304.8, mPoint.Y * 304.8, 0.0), 0.16404199475065617))
							{
								int_WhichWork = 0;
								cMyExtendStr.Str = StringTable.StringLookup.SWmYZkA9lr(5772);
								cMyExtendStr2.Str = StringTable.StringLookup.SWmYZkA9lr(5930);
								cMyExtendStr3.Str = StringTable.StringLookup.SWmYZkA9lr(5910);
								cMyExtendStr4.Str = StringTable.StringLookup.SWmYZkA9lr(5514);
								cMyExtendStr5.Str = StringTable.StringLookup.SWmYZkA9lr(6718);
								cMyExtendStr6.Str = StringTable.StringLookup.SWmYZkA9lr(6742);
							}
						}
						if (int_WhichWork == -1)
						{
							// The shifted Bar4Y band moves to the right: x
							// +Bar5Y/2…+Bar5Y/2+Bar4Y, y −H/2−BarSpc−Bar1Y…+H/2−BarSpc. It uses
							// the sixth family's left-band lookups.
							Point1 = new CMyPoint(LocalPoint.x + dou_Bar5Y / 2.0, LocalPoint.y - dou_H / 2.0 - dou_BarSpc - dou_Bar1Y, 0.0);
							CMyPoint mPoint28 = new CMyPoint(LocalPoint.x + dou_Bar5Y / 2.0, LocalPoint.y + dou_H / 2.0 - dou_BarSpc, 0.0);
							Point2 = new CMyPoint(LocalPoint.x + dou_Bar5Y / 2.0 + dou_Bar4Y, LocalPoint.y - dou_H / 2.0 - dou_BarSpc - dou_Bar1Y, 0.0);
							Point3 = new CMyPoint(LocalPoint.x + dou_Bar5Y / 2.0 + dou_Bar4Y, LocalPoint.y + dou_H / 2.0 - dou_BarSpc, 0.0);
							if (MathCal.IfIn(new CMyRectangle(mPoint28, Point3, Point1, Point2), new CMyPoint(mPoint.X * 304.8, mPoint.Y * 304.8, 0.0), 0.16404199475065617))
							{
								int_WhichWork = 0;
								cMyExtendStr.Str = StringTable.StringLookup.SWmYZkA9lr(5772);
								cMyExtendStr2.Str = StringTable.StringLookup.SWmYZkA9lr(5890);
								cMyExtendStr3.Str = StringTable.StringLookup.SWmYZkA9lr(5870);
								cMyExtendStr4.Str = StringTable.StringLookup.SWmYZkA9lr(5496);
								cMyExtendStr5.Str = StringTable.StringLookup.SWmYZkA9lr(6718);
								cMyExtendStr6.Str = StringTable.StringLookup.SWmYZkA9lr(6742);
							}
						}
						if (int_WhichWork == -1)
						{
							// The central band and the lower strip after it match the sixth family
							// exactly, both group 1.
							Point1 = new CMyPoint(LocalPoint.x - dou_Bar5Y / 2.0, LocalPoint.y - dou_H / 2.0, 0.0);
							CMyPoint mPoint29 = new CMyPoint(LocalPoint.x - dou_Bar5Y / 2.0, LocalPoint.y + dou_H / 2.0, 0.0);
							Point2 = new CMyPoint(LocalPoint.x + dou_Bar5Y / 2.0, LocalPoint.y - dou_H / 2.0, 0.0);
							Point3 = new CMyPoint(LocalPoint.x + dou_Bar5Y / 2.0, LocalPoint.y + dou_H / 2.0, 0.0);
							if (MathCal.IfIn(new CMyRectangle(mPoint29, Point3, Point1, Point2), new CMyPoint(mPoint.X * 304.8, mPoint.Y * 304.8, 0.0), 0.16404199475065617))
							{
								int_WhichWork = 1;
								cMyExtendStr.Str = StringTable.StringLookup.SWmYZkA9lr(5772);
								cMyExtendStr2.Str = StringTable.StringLookup.SWmYZkA9lr(6324);
								cMyExtendStr3.Str = null;
								cMyExtendStr4.Str = StringTable.StringLookup.SWmYZkA9lr(6372);
								cMyExtendStr5.Str = null;
								cMyExtendStr6.Str = StringTable.StringLookup.SWmYZkA9lr(6346);
							}
						}
						if (int_WhichWork == -1)
						{
							Point1 = new CMyPoint(LocalPoint.x - dou_Bar5Y / 2.0, LocalPoint.y - dou_H / 2.0 - dou_BarSpc - dou_Bar1Y, 0.0);
							CMyPoint mPoint30 = new CMyPoint(LocalPoint.x - dou_Bar5Y / 2.0, LocalPoint.y - dou_H / 2.0 - dou_BarSpc, 0.0);
							Point2 = new CMyPoint(LocalPoint.x + dou_Bar5Y / 2.0, LocalPoint.y - dou_H / 2.0 - dou_BarSpc - dou_Bar1Y, 0.0);
							Point3 = new CMyPoint(LocalPoint.x + dou_Bar5Y / 2.0, LocalPoint.y - dou_H / 2.0 - dou_BarSpc, 0.0);
							if (MathCal.IfIn(new CMyRectangle(mPoint30, Point3, Point1, Point2), new CMyPoint(mPoint.X * 304.8, mPoint.Y * 304.8, 0.0), 0.16404199475065617))
							{
								int_WhichWork = 1;
								cMyExtendStr.Str = StringTable.StringLookup.SWmYZkA9lr(5772);
								cMyExtendStr2.Str = StringTable.StringLookup.SWmYZkA9lr(6398);
								cMyExtendStr3.Str = StringTable.StringLookup.SWmYZkA9lr(6446);
								cMyExtendStr4.Str = null;
								cMyExtendStr5.Str = StringTable.StringLookup.SWmYZkA9lr(6420);
								cMyExtendStr6.Str = null;
							}
						}
					}
					else if (CurrentMem.Name == StringTable.StringLookup.SWmYZkA9lr(2604))
					{
						// Eighth family, with ±BarSpc/2 as the central depth. The left band is x
						// −Bar5Y/2−Bar4Y…−Bar5Y/2, y ±BarSpc/2.
						if (int_WhichWork == -1)
						{
							Point1 = new CMyPoint(LocalPoint.x - dou_Bar5Y / 2.0 - dou_Bar4Y, LocalPoint.y - dou_BarSpc / 2.0, 0.0);
							CMyPoint mPoint31 = new CMyPoint(LocalPoint.x - dou_Bar5Y / 2.0 - dou_Bar4Y, LocalPoint.y + dou_BarSpc / 2.0, 0.0);
							Point2 = new CMyPoint(LocalPoint.x - dou_Bar5Y / 2.0, LocalPoint.y - dou_BarSpc / 2.0, 0.0);
							Point3 = new CMyPoint(LocalPoint.x - dou_Bar5Y / 2.0, LocalPoint.y + dou_BarSpc / 2.0, 0.0);
							if (MathCal.IfIn(new CMyRectangle(mPoint31, Point3, Point1, Point2), new CMyPoint(mPoint.X * 304.8, mPoint.Y * 304.8, 0.0), 0.16404199475065617))
							{
								int_WhichWork = 0;
								cMyExtendStr.Str = StringTable.StringLookup.SWmYZkA9lr(5772);
								cMyExtendStr2.Str = StringTable.StringLookup.SWmYZkA9lr(5890);
								cMyExtendStr3.Str = StringTable.StringLookup.SWmYZkA9lr(5870);
								cMyExtendStr4.Str = StringTable.StringLookup.SWmYZkA9lr(5496);
								cMyExtendStr5.Str = StringTable.StringLookup.SWmYZkA9lr(6718);
								cMyExtendStr6.Str = StringTable.StringLookup.SWmYZkA9lr(6742);
							}
						}
						if (int_WhichWork == -1)
						{
							// This strip lies above: x ±Bar5Y/2, y from +BarSpc/2 to +BarSpc/2+H.
							// Here dou_H is the strip's depth, not a half-depth about L.
							Point1 = new CMyPoint(LocalPoint.x - dou_Bar5Y / 2.0, LocalPoint.y + dou_BarSpc / 2.0, 0.0);
							CMyPoint mPoint32 = new CMyPoint(LocalPoint.x - dou_Bar5Y / 2.0, LocalPoint.y + dou_BarSpc / 2.0 + dou_H, 0.0);
							Point2 = new CMyPoint(LocalPoint.x + dou_Bar5Y / 2.0, LocalPoint.y + dou_BarSpc / 2.0, 0.0);
							Point3 = new CMyPoint(LocalPoint.x + dou_Bar5Y / 2.0, LocalPoint.y + dou_BarSpc / 2.0 + dou_H, 0.0);
							if (MathCal.IfIn(new CMyRectangle(mPoint32, Point3, Point1, Point2), new CMyPoint(mPoint.X * 304.8, mPoint.Y * 304.8, 0.0), 0.16404199475065617))
							{
								int_WhichWork = 0;
								cMyExtendStr.Str = StringTable.StringLookup.SWmYZkA9lr(5772);
								cMyExtendStr2.Str = StringTable.StringLookup.SWmYZkA9lr(5972);
								cMyExtendStr3.Str = StringTable.StringLookup.SWmYZkA9lr(5950);
								cMyExtendStr4.Str = StringTable.StringLookup.SWmYZkA9lr(5568);
								cMyExtendStr5.Str = StringTable.StringLookup.SWmYZkA9lr(6614);
								cMyExtendStr6.Str = StringTable.StringLookup.SWmYZkA9lr(6640);
							}
						}
						if (int_WhichWork == -1)
						{
							// The right outer strip lies below: x
							// +Bar5Y/2+Bar6Y…+Bar5Y/2+Bar6Y+Bar7Y, y −BarSpc/2−Bar1Y…−BarSpc/2.
							Point1 = new CMyPoint(LocalPoint.x + dou_Bar5Y / 2.0 + dou_Bar6Y, LocalPoint.y - dou_BarSpc / 2.0 - dou_Bar1Y, 0.0);
							CMyPoint mPoint33 = new CMyPoint(LocalPoint.x + dou_Bar5Y / 2.0 + dou_Bar6Y, LocalPoint.y - dou_BarSpc / 2.0, 0.0);
							Point2 = new CMyPoint(LocalPoint.x + dou_Bar5Y / 2.0 + dou_Bar6Y + dou_Bar7Y, LocalPoint.y - dou_BarSpc / 2.0 - dou_Bar1Y, 0.0);
							Point3 = new CMyPoint(LocalPoint.x + dou_Bar5Y / 2.0 + dou_Bar6Y + dou_Bar7Y, LocalPoint.y - dou_BarSpc / 2.0, 0.0);
							if (MathCal.IfIn(new CMyRectangle(mPoint33, Point3, Point1, Point2), new CMyPoint(mPoint.X * 304.8, mPoint.Y * 304.8, 0.0), 0.16404199475065617))
							{
								int_WhichWork = 0;
								cMyExtendStr.Str = StringTable.StringLookup.SWmYZkA9lr(5772);
								cMyExtendStr2.Str = StringTable.StringLookup.SWmYZkA9lr(6060);
								cMyExtendStr3.Str = StringTable.StringLookup.SWmYZkA9lr(6038);
								cMyExtendStr4.Str = StringTable.StringLookup.SWmYZkA9lr(5608);
								cMyExtendStr5.Str = StringTable.StringLookup.SWmYZkA9lr(6666);
								cMyExtendStr6.Str = StringTable.StringLookup.SWmYZkA9lr(6692);
							}
						}
						if (int_WhichWork == -1)
						{
							// The central block, ±Bar5Y/2 by ±BarSpc/2, is group 1. Here slot 5 is
							// named and slot 6 is null, the reverse of the second family's central
							// band.
							Point1 = new CMyPoint(LocalPoint.x - dou_Bar5Y / 2.0, LocalPoint.y - dou_BarSpc / 2.0, 0.0);
							CMyPoint mPoint34 = new CMyPoint(LocalPoint.x - dou_Bar5Y / 2.0, LocalPoint.y + dou_BarSpc / 2.0, 0.0);
							Point2 = new CMyPoint(LocalPoint.x + dou_Bar5Y / 2.0, LocalPoint.y - dou_BarSpc / 2.0, 0.0);
							Point3 = new CMyPoint(LocalPoint.x + dou_Bar5Y / 2.0, LocalPoint.y + dou_BarSpc / 2.0, 0.0);
							if (MathCal.IfIn(new CMyRectangle(mPoint34, Point3, Point1, Point2), new CMyPoint(mPoint.X * 304.8, mPoint.Y * 304.8, 0.0), 0.16404199475065617))
							{
								int_WhichWork = 1;
								cMyExtendStr.Str = StringTable.StringLookup.SWmYZkA9lr(5772);
								cMyExtendStr2.Str = StringTable.StringLookup.SWmYZkA9lr(6198);
								cMyExtendStr3.Str = StringTable.StringLookup.SWmYZkA9lr(6220);
								cMyExtendStr4.Str = StringTable.StringLookup.SWmYZkA9lr(6246);
								cMyExtendStr5.Str = StringTable.StringLookup.SWmYZkA9lr(6272);
								cMyExtendStr6.Str = null;
							}
						}
						if (int_WhichWork == -1)
						{
							// The right band uses the outer strip's x range with y ±BarSpc/2. It
							// is group 1 with slots 4 and 5 null.
							Point1 = new CMyPoint(LocalPoint.x + dou_Bar5Y / 2.0 + dou_Bar6Y, LocalPoint.y - dou_BarSpc / 2.0, 0.0);
							CMyPoint mPoint35 = new CMyPoint(LocalPoint.x + dou_Bar5Y / 2.0 + dou_Bar6Y, LocalPoint.y + dou_BarSpc / 2.0, 0.0);
							Point2 = new CMyPoint(LocalPoint.x + dou_Bar5Y / 2.0 + dou_Bar6Y + dou_Bar7Y, LocalPoint.y - dou_BarSpc / 2.0, 0.0);
							Point3 = new CMyPoint(LocalPoint.x + dou_Bar5Y / 2.0 + dou_Bar6Y + dou_Bar7Y, LocalPoint.y + dou_BarSpc / 2.0, 0.0);
							if (MathCal.IfIn(new CMyRectangle(mPoint35, Point3, Point1, Point2), new CMyPoint(mPoint.X * 304.8, mPoint.Y * 304.8, 0.0), 0.16404199475065617))
							{
								int_WhichWork = 1;
								cMyExtendStr.Str = StringTable.StringLookup.SWmYZkA9lr(5772);
								cMyExtendStr2.Str = StringTable.StringLookup.SWmYZkA9lr(6472);
								cMyExtendStr3.Str = StringTable.StringLookup.SWmYZkA9lr(6520);
								cMyExtendStr4.Str = null;
								cMyExtendStr5.Str = null;
								cMyExtendStr6.Str = StringTable.StringLookup.SWmYZkA9lr(6494);
							}
						}
					}
					else if (CurrentMem.Name == StringTable.StringLookup.SWmYZkA9lr(3090))
					{
						// Ninth family, mirroring the eighth in y. The left band is the same, the
						// strip of depth H moves below (y −BarSpc/2−H…−BarSpc/2), and the outer
						// strip moves above.
						if (int_WhichWork == -1)
						{
							Point1 = new CMyPoint(LocalPoint.x - dou_Bar5Y / 2.0 - dou_Bar4Y, LocalPoint.y - dou_BarSpc / 2.0, 0.0);
							CMyPoint mPoint36 = new CMyPoint(LocalPoint.x - dou_Bar5Y / 2.0 - dou_Bar4Y, LocalPoint.y + dou_BarSpc / 2.0, 0.0);
							Point2 = new CMyPoint(LocalPoint.x - dou_Bar5Y / 2.0, LocalPoint.y - dou_BarSpc / 2.0, 0.0);
							Point3 = new CMyPoint(LocalPoint.x - dou_Bar5Y / 2.0, LocalPoint.y + dou_BarSpc / 2.0, 0.0);
							if (MathCal.IfIn(new CMyRectangle(mPoint36, Point3, Point1, Point2), new CMyPoint(mPoint.X * 304.8, mPoint.Y * 304.8, 0.0), 0.16404199475065617))
							{
								int_WhichWork = 0;
								cMyExtendStr.Str = StringTable.StringLookup.SWmYZkA9lr(5772);
								cMyExtendStr2.Str = StringTable.StringLookup.SWmYZkA9lr(5890);
								cMyExtendStr3.Str = StringTable.StringLookup.SWmYZkA9lr(5870);
								cMyExtendStr4.Str = StringTable.StringLookup.SWmYZkA9lr(5496);
								cMyExtendStr5.Str = StringTable.StringLookup.SWmYZkA9lr(6718);
								cMyExtendStr6.Str = StringTable.StringLookup.SWmYZkA9lr(6742);
							}
						}
						if (int_WhichWork == -1)
						{
							Point1 = new CMyPoint(LocalPoint.x - dou_Bar5Y / 2.0, LocalPoint.y - dou_BarSpc / 2.0 - dou_H, 0.0);
							CMyPoint mPoint37 = new CMyPoint(LocalPoint.x - dou_Bar5Y / 2.0, LocalPoint.y - dou_BarSpc / 2.0, 0.0);
							Point2 = new CMyPoint(LocalPoint.x + dou_Bar5Y / 2.0, LocalPoint.y - dou_BarSpc / 2.0 - dou_H, 0.0);
							Point3 = new CMyPoint(LocalPoint.x + dou_Bar5Y / 2.0, LocalPoint.y - dou_BarSpc / 2.0, 0.0);
							if (MathCal.IfIn(new CMyRectangle(mPoint37, Point3, Point1, Point2), new CMyPoint(mPoint.X * 304.8, mPoint.Y * 304.8, 0.0), 0.16404199475065617))
							{
								int_WhichWork = 0;
								cMyExtendStr.Str = StringTable.StringLookup.SWmYZkA9lr(5772);
								cMyExtendStr2.Str = StringTable.StringLookup.SWmYZkA9lr(5972);
								cMyExtendStr3.Str = StringTable.StringLookup.SWmYZkA9lr(5950);
								cMyExtendStr4.Str = StringTable.StringLookup.SWmYZkA9lr(5568);
								cMyExtendStr5.Str = StringTable.StringLookup.SWmYZkA9lr(6614);
								cMyExtendStr6.Str = StringTable.StringLookup.SWmYZkA9lr(6640);
							}
						}
						if (int_WhichWork == -1)
						{
							// The right outer strip lies above: y from +BarSpc/2 to
							// +BarSpc/2+Bar1Y, x as in the eighth family.
							Point1 = new CMyPoint(LocalPoint.x + dou_Bar5Y / 2.0 + dou_Bar6Y, LocalPoint.y + dou_BarSpc / 2.0, 0.0);
							CMyPoint mPoint38 = new CMyPoint(LocalPoint.x + dou_Bar5Y / 2.0 + dou_Bar6Y, LocalPoint.y + dou_BarSpc / 2.0 + dou_Bar1Y, 0.0);
							Point2 = new CMyPoint(LocalPoint.x + dou_Bar5Y / 2.0 + dou_Bar6Y + dou_Bar7Y, LocalPoint.y + dou_BarSpc / 2.0, 0.0);
							Point3 = new CMyPoint(LocalPoint.x + dou_Bar5Y / 2.0 + dou_Bar6Y + dou_Bar7Y, LocalPoint.y + dou_BarSpc / 2.0 + dou_Bar1Y, 0.0);
							if (MathCal.IfIn(new CMyRectangle(mPoint38, Point3, Point1, Point2), new CMyPoint(mPoint.X * 304.8, mPoint.Y * 304.8, 0.0), 0.16404199475065617))
							{
								int_WhichWork = 0;
								cMyExtendStr.Str = StringTable.StringLookup.SWmYZkA9lr(5772);
								cMyExtendStr2.Str = StringTable.StringLookup.SWmYZkA9lr(6060);
								cMyExtendStr3.Str = StringTable.StringLookup.SWmYZkA9lr(6038);
								cMyExtendStr4.Str = StringTable.StringLookup.SWmYZkA9lr(5608);
								cMyExtendStr5.Str = StringTable.StringLookup.SWmYZkA9lr(6666);
								cMyExtendStr6.Str = StringTable.StringLookup.SWmYZkA9lr(6692);
							}
						}
						if (int_WhichWork == -1)
						{
							// The central block and the right band after it match the eighth
							// family, both group 1.
							Point1 = new CMyPoint(LocalPoint.x - dou_Bar5Y / 2.0, LocalPoint.y - dou_BarSpc / 2.0, 0.0);
							CMyPoint mPoint39 = new CMyPoint(LocalPoint.x - dou_Bar5Y / 2.0, LocalPoint.y + dou_BarSpc / 2.0, 0.0);
							Point2 = new CMyPoint(LocalPoint.x + dou_Bar5Y / 2.0, LocalPoint.y - dou_BarSpc / 2.0, 0.0);
							Point3 = new CMyPoint(LocalPoint.x + dou_Bar5Y / 2.0, LocalPoint.y + dou_BarSpc / 2.0, 0.0);
							if (MathCal.IfIn(new CMyRectangle(mPoint39, Point3, Point1, Point2), new CMyPoint(mPoint.X * 304.8, mPoint.Y * 304.8, 0.0), 0.16404199475065617))
							{
								int_WhichWork = 1;
								cMyExtendStr.Str = StringTable.StringLookup.SWmYZkA9lr(5772);
								cMyExtendStr2.Str = StringTable.StringLookup.SWmYZkA9lr(6198);
								cMyExtendStr3.Str = StringTable.StringLookup.SWmYZkA9lr(6220);
								cMyExtendStr4.Str = StringTable.StringLookup.SWmYZkA9lr(6246);
								cMyExtendStr5.Str = StringTable.StringLookup.SWmYZkA9lr(6272);
								cMyExtendStr6.Str = null;
							}
						}
						if (int_WhichWork == -1)
						{
							Point1 = new CMyPoint(LocalPoint.x + dou_Bar5Y / 2.0 + dou_Bar6Y, LocalPoint.y - dou_BarSpc / 2.0, 0.0);
							CMyPoint mPoint40 = new CMyPoint(LocalPoint.x + dou_Bar5Y / 2.0 + dou_Bar6Y, LocalPoint.y + dou_BarSpc / 2.0, 0.0);
							Point2 = new CMyPoint(LocalPoint.x + dou_Bar5Y / 2.0 + dou_Bar6Y + dou_Bar7Y, LocalPoint.y - dou_BarSpc / 2.0, 0.0);
							Point3 = new CMyPoint(LocalPoint.x + dou_Bar5Y / 2.0 + dou_Bar6Y + dou_Bar7Y, LocalPoint.y + dou_BarSpc / 2.0, 0.0);
							if (MathCal.IfIn(new CMyRectangle(mPoint40, Point3, Point1, Point2), new CMyPoint(mPoint.X * 304.8, mPoint.Y * 304.8, 0.0), 0.16404199475065617))
							{
								int_WhichWork = 1;
								cMyExtendStr.Str = StringTable.StringLookup.SWmYZkA9lr(5772);
								cMyExtendStr2.Str = StringTable.StringLookup.SWmYZkA9lr(6472);
								cMyExtendStr3.Str = StringTable.StringLookup.SWmYZkA9lr(6520);
								cMyExtendStr4.Str = null;
								cMyExtendStr5.Str = null;
								cMyExtendStr6.Str = StringTable.StringLookup.SWmYZkA9lr(6494);
							}
						}
					}
					else if (CurrentMem.Name == StringTable.StringLookup.SWmYZkA9lr(2848))
					{
						// Tenth family. The left band is as in the eighth family. A Bar6Y-wide
						// band sits right beside the centre: x +Bar5Y/2…+Bar5Y/2+Bar6Y, y
						// ±BarSpc/2.
						if (int_WhichWork == -1)
						{
							Point1 = new CMyPoint(LocalPoint.x - dou_Bar5Y / 2.0 - dou_Bar4Y, LocalPoint.y - dou_BarSpc / 2.0, 0.0);
							CMyPoint mPoint41 = new CMyPoint(LocalPoint.x - dou_Bar5Y / 2.0 - dou_Bar4Y, LocalPoint.y + dou_BarSpc / 2.0, 0.0);
							Point2 = new CMyPoint(LocalPoint.x - dou_Bar5Y / 2.0, LocalPoint.y - dou_BarSpc / 2.0, 0.0);
							Point3 = new CMyPoint(LocalPoint.x - dou_Bar5Y / 2.0, LocalPoint.y + dou_BarSpc / 2.0, 0.0);
							if (MathCal.IfIn(new CMyRectangle(mPoint41, Point3, Point1, Point2), new CMyPoint(mPoint.X * 304.8, mPoint.Y * 304.8, 0.0), 0.16404199475065617))
							{
								int_WhichWork = 0;
								cMyExtendStr.Str = StringTable.StringLookup.SWmYZkA9lr(5772);
								cMyExtendStr2.Str = StringTable.StringLookup.SWmYZkA9lr(5890);
								cMyExtendStr3.Str = StringTable.StringLookup.SWmYZkA9lr(5870);
								cMyExtendStr4.Str = StringTable.StringLookup.SWmYZkA9lr(5496);
								cMyExtendStr5.Str = StringTable.StringLookup.SWmYZkA9lr(6718);
								cMyExtendStr6.Str = StringTable.StringLookup.SWmYZkA9lr(6742);
							}
						}
						if (int_WhichWork == -1)
						{
							Point1 = new CMyPoint(LocalPoint.x + dou_Bar5Y / 2.0, LocalPoint.y - dou_BarSpc / 2.0, 0.0);
							CMyPoint mPoint42 = new CMyPoint(LocalPoint.x + dou_Bar5Y / 2.0, LocalPoint.y + dou_BarSpc / 2.0, 0.0);
							Point2 = new CMyPoint(LocalPoint.x + dou_Bar5Y / 2.0 + dou_Bar6Y, LocalPoint.y - dou_BarSpc / 2.0, 0.0);
							Point3 = new CMyPoint(LocalPoint.x + dou_Bar5Y / 2.0 + dou_Bar6Y, LocalPoint.y + dou_BarSpc / 2.0, 0.0);
							if (MathCal.IfIn(new CMyRectangle(mPoint42, Point3, Point1, Point2), new CMyPoint(mPoint.X * 304.8, mPoint.Y * 304.8, 0.0), 0.16404199475065617))
							{
								int_WhichWork = 0;
								cMyExtendStr.Str = StringTable.StringLookup.SWmYZkA9lr(5772);
								cMyExtendStr2.Str = StringTable.StringLookup.SWmYZkA9lr(5930);
								cMyExtendStr3.Str = StringTable.StringLookup.SWmYZkA9lr(5910);
								cMyExtendStr4.Str = StringTable.StringLookup.SWmYZkA9lr(5514);
								cMyExtendStr5.Str = StringTable.StringLookup.SWmYZkA9lr(6718);
								cMyExtendStr6.Str = StringTable.StringLookup.SWmYZkA9lr(6742);
							}
						}
						if (int_WhichWork == -1)
						{
							// This strip of depth H lies above the centre. It loads its own
							// lookups (5810, 5790, 5532), which appear nowhere else.
							Point1 = new CMyPoint(LocalPoint.x - dou_Bar5Y / 2.0, LocalPoint.y + dou_BarSpc / 2.0, 0.0);
							CMyPoint mPoint43 = new CMyPoint(LocalPoint.x - dou_Bar5Y / 2.0, LocalPoint.y + dou_BarSpc / 2.0 + dou_H, 0.0);
							Point2 = new CMyPoint(LocalPoint.x + dou_Bar5Y / 2.0, LocalPoint.y + dou_BarSpc / 2.0, 0.0);
							Point3 = new CMyPoint(LocalPoint.x + dou_Bar5Y / 2.0, LocalPoint.y + dou_BarSpc / 2.0 + dou_H, 0.0);
							if (MathCal.IfIn(new CMyRectangle(mPoint43, Point3, Point1, Point2), new CMyPoint(mPoint.X * 304.8, mPoint.Y * 304.8, 0.0), 0.16404199475065617))
							{
								int_WhichWork = 0;
								cMyExtendStr.Str = StringTable.StringLookup.SWmYZkA9lr(5772);
								cMyExtendStr2.Str = StringTable.StringLookup.SWmYZkA9lr(5810);
								cMyExtendStr3.Str = StringTable.StringLookup.SWmYZkA9lr(5790);
								cMyExtendStr4.Str = StringTable.StringLookup.SWmYZkA9lr(5532);
								cMyExtendStr5.Str = StringTable.StringLookup.SWmYZkA9lr(6566);
								cMyExtendStr6.Str = StringTable.StringLookup.SWmYZkA9lr(6590);
							}
						}
						if (int_WhichWork == -1)
						{
							// This strip of depth Bar1Y lies below: y −BarSpc/2−Bar1Y…−BarSpc/2.
							// It uses the first family's lower-strip lookups.
							Point1 = new CMyPoint(LocalPoint.x - dou_Bar5Y / 2.0, LocalPoint.y - dou_BarSpc / 2.0 - dou_Bar1Y, 0.0);
							CMyPoint mPoint44 = new CMyPoint(LocalPoint.x - dou_Bar5Y / 2.0, LocalPoint.y - dou_BarSpc / 2.0, 0.0);
							Point2 = new CMyPoint(LocalPoint.x + dou_Bar5Y / 2.0, LocalPoint.y - dou_BarSpc / 2.0 - dou_Bar1Y, 0.0);
							Point3 = new CMyPoint(LocalPoint.x + dou_Bar5Y / 2.0, LocalPoint.y - dou_BarSpc / 2.0, 0.0);
							if (MathCal.IfIn(new CMyRectangle(mPoint44, Point3, Point1, Point2), new CMyPoint(mPoint.X * 304.8, mPoint.Y * 304.8, 0.0), 0.16404199475065617))
							{
								int_WhichWork = 0;
								cMyExtendStr.Str = StringTable.StringLookup.SWmYZkA9lr(5772);
								cMyExtendStr2.Str = StringTable.StringLookup.SWmYZkA9lr(5850);
								cMyExtendStr3.Str = StringTable.StringLookup.SWmYZkA9lr(5830);
								cMyExtendStr4.Str = StringTable.StringLookup.SWmYZkA9lr(5550);
								cMyExtendStr5.Str = StringTable.StringLookup.SWmYZkA9lr(6566);
								cMyExtendStr6.Str = StringTable.StringLookup.SWmYZkA9lr(6590);
							}
						}
						if (int_WhichWork == -1)
						{
							// The central block, ±Bar5Y/2 by ±BarSpc/2, is group 1. It is the only
							// first-pass zone that names all six slots.
							Point1 = new CMyPoint(LocalPoint.x - dou_Bar5Y / 2.0, LocalPoint.y - dou_BarSpc / 2.0, 0.0);
							CMyPoint mPoint45 = new CMyPoint(LocalPoint.x - dou_Bar5Y / 2.0, LocalPoint.y + dou_BarSpc / 2.0, 0.0);
							Point2 = new CMyPoint(LocalPoint.x + dou_Bar5Y / 2.0, LocalPoint.y - dou_BarSpc / 2.0, 0.0);
							Point3 = new CMyPoint(LocalPoint.x + dou_Bar5Y / 2.0, LocalPoint.y + dou_BarSpc / 2.0, 0.0);
							if (MathCal.IfIn(new CMyRectangle(mPoint45, Point3, Point1, Point2), new CMyPoint(mPoint.X * 304.8, mPoint.Y * 304.8, 0.0), 0.16404199475065617))
							{
								int_WhichWork = 1;
								cMyExtendStr.Str = StringTable.StringLookup.SWmYZkA9lr(5772);
								cMyExtendStr2.Str = StringTable.StringLookup.SWmYZkA9lr(6082);
								cMyExtendStr3.Str = StringTable.StringLookup.SWmYZkA9lr(6150);
								cMyExtendStr4.Str = StringTable.StringLookup.SWmYZkA9lr(6174);
								cMyExtendStr5.Str = StringTable.StringLookup.SWmYZkA9lr(6102);
								cMyExtendStr6.Str = StringTable.StringLookup.SWmYZkA9lr(6126);
							}
						}
					}
					else if (CurrentMem.Name == StringTable.StringLookup.SWmYZkA9lr(2366))
					{
						// Eleventh family, laid out only to the right of L.x and spanning the
						// width dou_B in y. The first band is x 0…+Bar3Y/2, y ±B/2. Example: Bar3Y
						// 600, B 200 gives x 0…300, y −100…100.
						if (int_WhichWork == -1)
						{
							Point1 = new CMyPoint(LocalPoint.x, LocalPoint.y - dou_B / 2.0, 0.0);
							CMyPoint mPoint46 = new CMyPoint(LocalPoint.x, LocalPoint.y + dou_B / 2.0, 0.0);
							Point2 = new CMyPoint(LocalPoint.x + dou_Bar3Y / 2.0, LocalPoint.y - dou_B / 2.0, 0.0);
							Point3 = new CMyPoint(LocalPoint.x + dou_Bar3Y / 2.0, LocalPoint.y + dou_B / 2.0, 0.0);
							if (MathCal.IfIn(new CMyRectangle(mPoint46, Point3, Point1, Point2), new CMyPoint(mPoint.X * 304.8, mPoint.Y * 304.8, 0.0), 0.16404199475065617))
							{
								int_WhichWork = 0;
								cMyExtendStr.Str = StringTable.StringLookup.SWmYZkA9lr(5772);
								cMyExtendStr2.Str = StringTable.StringLookup.SWmYZkA9lr(5890);
								cMyExtendStr3.Str = StringTable.StringLookup.SWmYZkA9lr(5870);
								cMyExtendStr4.Str = StringTable.StringLookup.SWmYZkA9lr(5496);
								cMyExtendStr5.Str = StringTable.StringLookup.SWmYZkA9lr(6718);
								cMyExtendStr6.Str = StringTable.StringLookup.SWmYZkA9lr(6742);
							}
						}
						if (int_WhichWork == -1)
						{
							// The second band runs x from +Bar3Y/2 to +Bar3Y+Bar6Y, so it is
							// Bar3Y/2+Bar6Y wide. Example: with Bar6Y 200 it covers x 300…800.
							Point1 = new CMyPoint(LocalPoint.x + dou_Bar3Y / 2.0, LocalPoint.y - dou_B / 2.0, 0.0);
							CMyPoint mPoint47 = new CMyPoint(LocalPoint.x + dou_Bar3Y / 2.0, LocalPoint.y + dou_B / 2.0, 0.0);
							Point2 = new CMyPoint(LocalPoint.x + dou_Bar3Y + dou_Bar6Y, LocalPoint.y - dou_B / 2.0, 0.0);
							Point3 = new CMyPoint(LocalPoint.x + dou_Bar3Y + dou_Bar6Y, LocalPoint.y + dou_B / 2.0, 0.0);
							if (MathCal.IfIn(new CMyRectangle(mPoint47, Point3, Point1, Point2), new CMyPoint(mPoint.X * 304.8, mPoint.Y * 304.8, 0.0), 0.16404199475065617))
							{
								int_WhichWork = 0;
								cMyExtendStr.Str = StringTable.StringLookup.SWmYZkA9lr(5772);
								cMyExtendStr2.Str = StringTable.StringLookup.SWmYZkA9lr(5930);
								cMyExtendStr3.Str = StringTable.StringLookup.SWmYZkA9lr(5910);
								cMyExtendStr4.Str = StringTable.StringLookup.SWmYZkA9lr(5514);
								cMyExtendStr5.Str = StringTable.StringLookup.SWmYZkA9lr(6718);
								cMyExtendStr6.Str = StringTable.StringLookup.SWmYZkA9lr(6742);
							}
						}
					}
					// The second pass runs whenever the first left int_WhichWork at -1. That
					// happens when the family name matched no first-pass entry, or when the click
					// missed every first-pass rectangle. Every hit here sets group 2 and fills
					// five slots.
					if (int_WhichWork == -1)
					{
						// Extra dimensions in millimetres, zero when the instance lacks the
						// parameter. The first-pass values such as dou_H, dou_BarSpc and dou_Bar1Y
						// to dou_Bar8Y are reused without rereading.
						double dou_BarFSpc = 0.0;
						double dou_Bar1HeightDist = 0.0;
						double dou_Bar2HeightDist = 0.0;
						double dou_Bar1LeftDist = 0.0;
						double dou_Bar2LeftDist = 0.0;
						double dou_Bar2UpDist = 0.0;
						// Exact-name matching with continue, as in the first pass. 纵筋间距 is the
						// longitudinal-bar spacing. The 暗梁 parameters give hidden-beam bar
						// distances from the bottom of the beam or wall height, from the left wall
						// edge or beam end, and from the row above. The rectangles use them along
						// either axis depending on the family.
						foreach (Parameter Para2 in CurrentMem.Parameters)
						{
							if (Para2.Definition.Name == "纵筋间距")
							{
								dou_BarFSpc = Para2.AsDouble() * 304.8;
								continue;
							}
							if (Para2.Definition.Name == "第一道暗梁纵筋距梁高、墙高下部的距离")
							{
								dou_Bar1HeightDist = Para2.AsDouble() * 304.8;
								continue;
							}
							if (Para2.Definition.Name == "第二道暗梁纵筋距梁高、墙高下部的距离")
							{
								dou_Bar2HeightDist = Para2.AsDouble() * 304.8;
								continue;
							}
							if (Para2.Definition.Name == "第1道暗梁纵筋距左墙边、梁左端部的距离")
							{
								dou_Bar1LeftDist = Para2.AsDouble() * 304.8;
								continue;
							}
							if (Para2.Definition.Name == "第2道暗梁纵筋距左墙边、梁左端部的距离")
							{
								dou_Bar2LeftDist = Para2.AsDouble() * 304.8;
								continue;
							}
							if (Para2.Definition.Name == "第2道暗梁纵筋距上排暗梁的距离")
							{
								dou_Bar2UpDist = Para2.AsDouble() * 304.8;
								continue;
							}
							if (Para2.Definition.Name == StringTable.StringLookup.SWmYZkA9lr(12310))
							{
								Para2.AsDouble();
							}
							else if (Para2.Definition.Name == StringTable.StringLookup.SWmYZkA9lr(12320))
							{
								Para2.AsDouble();
							}
						}
						// This family uses dou_Bar2LeftDist as a half-width in y and
						// dou_Bar2UpDist as a length in x. The first box is x 0…+Bar2UpDist, y
						// ±Bar2LeftDist.
						if (CurrentMem.Name == StringTable.StringLookup.SWmYZkA9lr(2328))
						{
							Point1 = new CMyPoint(LocalPoint.x, LocalPoint.y - dou_Bar2LeftDist, 0.0);
							CMyPoint mPoint48 = new CMyPoint(LocalPoint.x, LocalPoint.y + dou_Bar2LeftDist, 0.0);
							Point2 = new CMyPoint(LocalPoint.x + dou_Bar2UpDist, LocalPoint.y - dou_Bar2LeftDist, 0.0);
							Point3 = new CMyPoint(LocalPoint.x + dou_Bar2UpDist, LocalPoint.y + dou_Bar2LeftDist, 0.0);
							if (MathCal.IfIn(new CMyRectangle(mPoint48, Point3, Point1, Point2), new CMyPoint(mPoint.X * 304.8, mPoint.Y * 304.8, 0.0), 0.16404199475065617))
							{
								// Group 2 hit with five names. No line in the second pass assigns
								// cMyExtendStr6, so it keeps whatever its construction gave it.
								int_WhichWork = 2;
								cMyExtendStr.Str = StringTable.StringLookup.SWmYZkA9lr(7122);
								cMyExtendStr2.Str = StringTable.StringLookup.SWmYZkA9lr(7140);
								cMyExtendStr3.Str = StringTable.StringLookup.SWmYZkA9lr(5514);
								cMyExtendStr4.Str = StringTable.StringLookup.SWmYZkA9lr(7286);
								cMyExtendStr5.Str = StringTable.StringLookup.SWmYZkA9lr(7306);
							}
							// The second box is tested only after the first one misses. offsetX =
							// Bar2UpDist−Bar1HeightDist; the box spans x offsetX ± (Bar4Y−40)/4
							// and hangs from offsetY = Bar2LeftDist−BarFSpc by (H+BarSpc−60)/2.
							// Example: Bar2UpDist 500, Bar1HeightDist 300, Bar4Y 440, Bar2LeftDist
							// 250, BarFSpc 150, H 200, BarSpc 100 gives x 100…300, y −20…100.
							if (int_WhichWork == -1)
							{
								double offsetX = dou_Bar2UpDist - dou_Bar1HeightDist;
								double offsetY = dou_Bar2LeftDist - dou_BarFSpc;
								double spanY = (dou_H + dou_BarSpc - 60.0) / 2.0;
								double halfX = (dou_Bar4Y - 40.0) / 4.0;
								Point1 = new CMyPoint(LocalPoint.x + offsetX - halfX, LocalPoint.y + offsetY - spanY, 0.0);
								CMyPoint mPoint49 = new CMyPoint(LocalPoint.x + offsetX - halfX, LocalPoint.y + offsetY, 0.0);
								Point2 = new CMyPoint(LocalPoint.x + offsetX + halfX, LocalPoint.y + offsetY - spanY, 0.0);
								Point3 = new CMyPoint(LocalPoint.x + offsetX + halfX, LocalPoint.y + offsetY, 0.0);
								if (MathCal.IfIn(new CMyRectangle(mPoint49, Point3, Point1, Point2), new CMyPoint(mPoint.X * 304.8, mPoint.Y * 304.8, 0.0), 0.16404199475065617))
								{
									int_WhichWork = 2;
									cMyExtendStr.Str = StringTable.StringLookup.SWmYZkA9lr(7122);
									cMyExtendStr2.Str = StringTable.StringLookup.SWmYZkA9lr(7140);
									cMyExtendStr3.Str = StringTable.StringLookup.SWmYZkA9lr(5550);
									cMyExtendStr4.Str = StringTable.StringLookup.SWmYZkA9lr(7158);
									cMyExtendStr5.Str = StringTable.StringLookup.SWmYZkA9lr(7178);
								}
							}
						}
						else if (CurrentMem.Name == StringTable.StringLookup.SWmYZkA9lr(2722))
						{
							// The first box runs in x from −Bar2UpDist to
							// (Bar4Y+Bar5Y+Bar6Y+Bar7Y−40)/2 − Bar2UpDist, with y ±Bar2LeftDist.
							// Example: widths summing to 1400 with Bar2UpDist 200 give offsetX
							// (1360)/2−200 = 480, so x −200…480.
							double offsetX = (dou_Bar4Y + dou_Bar5Y + dou_Bar6Y + dou_Bar7Y - 40.0) / 2.0 - dou_Bar2UpDist;
							Point1 = new CMyPoint(LocalPoint.x - dou_Bar2UpDist, LocalPoint.y - dou_Bar2LeftDist, 0.0);
							CMyPoint mPoint50 = new CMyPoint(LocalPoint.x - dou_Bar2UpDist, LocalPoint.y + dou_Bar2LeftDist, 0.0);
							Point2 = new CMyPoint(LocalPoint.x + offsetX, LocalPoint.y - dou_Bar2LeftDist, 0.0);
							Point3 = new CMyPoint(LocalPoint.x + offsetX, LocalPoint.y + dou_Bar2LeftDist, 0.0);
							if (MathCal.IfIn(new CMyRectangle(mPoint50, Point3, Point1, Point2), new CMyPoint(mPoint.X * 304.8, mPoint.Y * 304.8, 0.0), 0.16404199475065617))
							{
								int_WhichWork = 2;
								cMyExtendStr.Str = StringTable.StringLookup.SWmYZkA9lr(7122);
								cMyExtendStr2.Str = StringTable.StringLookup.SWmYZkA9lr(7140);
								cMyExtendStr3.Str = StringTable.StringLookup.SWmYZkA9lr(5496);
								cMyExtendStr4.Str = StringTable.StringLookup.SWmYZkA9lr(7286);
								cMyExtendStr5.Str = StringTable.StringLookup.SWmYZkA9lr(7306);
							}
							if (int_WhichWork == -1)
							{
								// offsetX is reused with a new value, Bar1HeightDist−Bar2UpDist.
								// The box spans x offsetX ± (Bar5Y−40)/4 and hangs down from
								// offsetY = Bar2LeftDist−BarFSpc by (H+BarSpc−60)/2.
								offsetX = dou_Bar1HeightDist - dou_Bar2UpDist;
								double offsetY = dou_Bar2LeftDist - dou_BarFSpc;
								double halfX = (dou_Bar5Y - 40.0) / 4.0;
								double spanY = (dou_H + dou_BarSpc - 60.0) / 2.0;
								Point1 = new CMyPoint(LocalPoint.x + offsetX - halfX, LocalPoint.y + offsetY - spanY, 0.0);
								CMyPoint mPoint51 = new CMyPoint(LocalPoint.x + offsetX - halfX, LocalPoint.y + offsetY, 0.0);
								Point2 = new CMyPoint(LocalPoint.x + offsetX + halfX, LocalPoint.y + offsetY - spanY, 0.0);
								Point3 = new CMyPoint(LocalPoint.x + offsetX + halfX, LocalPoint.y + offsetY, 0.0);
								if (MathCal.IfIn(new CMyRectangle(mPoint51, Point3, Point1, Point2), new CMyPoint(mPoint.X * 304.8, mPoint.Y * 304.8, 0.0), 0.16404199475065617))
								{
									int_WhichWork = 2;
									cMyExtendStr.Str = StringTable.StringLookup.SWmYZkA9lr(7122);
									cMyExtendStr2.Str = StringTable.StringLookup.SWmYZkA9lr(7140);
									cMyExtendStr3.Str = StringTable.StringLookup.SWmYZkA9lr(5588);
									cMyExtendStr4.Str = StringTable.StringLookup.SWmYZkA9lr(7198);
									cMyExtendStr5.Str = StringTable.StringLookup.SWmYZkA9lr(7220);
								}
							}
							if (int_WhichWork == -1)
							{
								// The third box follows the same shape rule, keyed to
								// Bar2HeightDist and Bar7Y. Its depth is (H+Bar1Y−60)/2, with
								// Bar1Y in place of BarSpc.
								offsetX = dou_Bar2HeightDist - dou_Bar2UpDist;
								double offsetY = dou_Bar2LeftDist - dou_BarFSpc;
								double halfX = (dou_Bar7Y - 40.0) / 4.0;
								double spanY = (dou_H + dou_Bar1Y - 60.0) / 2.0;
								Point1 = new CMyPoint(LocalPoint.x + offsetX - halfX, LocalPoint.y + offsetY - spanY, 0.0);
								CMyPoint mPoint52 = new CMyPoint(LocalPoint.x + offsetX - halfX, LocalPoint.y + offsetY, 0.0);
								Point2 = new CMyPoint(LocalPoint.x + offsetX + halfX, LocalPoint.y + offsetY - spanY, 0.0);
								Point3 = new CMyPoint(LocalPoint.x + offsetX + halfX, LocalPoint.y + offsetY, 0.0);
								if (MathCal.IfIn(new CMyRectangle(mPoint52, Point3, Point1, Point2), new CMyPoint(mPoint.X * 304.8, mPoint.Y * 304.8, 0.0), 0.16404199475065617))
								{
									int_WhichWork = 2;
									cMyExtendStr.Str = StringTable.StringLookup.SWmYZkA9lr(7122);
									cMyExtendStr2.Str = StringTable.StringLookup.SWmYZkA9lr(7140);
									cMyExtendStr3.Str = StringTable.StringLookup.SWmYZkA9lr(5608);
									cMyExtendStr4.Str = StringTable.StringLookup.SWmYZkA9lr(7242);
									cMyExtendStr5.Str = StringTable.StringLookup.SWmYZkA9lr(7264);
								}
							}
						}
						else if (CurrentMem.Name == StringTable.StringLookup.SWmYZkA9lr(12330))
						{
							// This family's first box is the same as the previous family's; only
							// its second and third boxes differ.
							double offsetX = (dou_Bar4Y + dou_Bar5Y + dou_Bar6Y + dou_Bar7Y - 40.0) / 2.0 - dou_Bar2UpDist;
							Point1 = new CMyPoint(LocalPoint.x - dou_Bar2UpDist, LocalPoint.y - dou_Bar2LeftDist, 0.0);
							CMyPoint mPoint53 = new CMyPoint(LocalPoint.x - dou_Bar2UpDist, LocalPoint.y + dou_Bar2LeftDist, 0.0);
							Point2 = new CMyPoint(LocalPoint.x + offsetX, LocalPoint.y - dou_Bar2LeftDist, 0.0);
							Point3 = new CMyPoint(LocalPoint.x + offsetX, LocalPoint.y + dou_Bar2LeftDist, 0.0);
							if (MathCal.IfIn(new CMyRectangle(mPoint53, Point3, Point1, Point2), new CMyPoint(mPoint.X * 304.8, mPoint.Y * 304.8, 0.0), 0.16404199475065617))
							{
								int_WhichWork = 2;
								cMyExtendStr.Str = StringTable.StringLookup.SWmYZkA9lr(7122);
								cMyExtendStr2.Str = StringTable.StringLookup.SWmYZkA9lr(7140);
								cMyExtendStr3.Str = StringTable.StringLookup.SWmYZkA9lr(5496);
								cMyExtendStr4.Str = StringTable.StringLookup.SWmYZkA9lr(7286);
								cMyExtendStr5.Str = StringTable.StringLookup.SWmYZkA9lr(7306);
							}
							if (int_WhichWork == -1)
							{
								// Here offsetY = BarFSpc−Bar2LeftDist, the negative of the
								// previous family's value. The box rises from offsetY to
								// offsetY+(H+BarSpc−60)/2, so it is the previous family's second
								// box reflected across y = L.y.
								offsetX = dou_Bar1HeightDist - dou_Bar2UpDist;
								double offsetY = dou_BarFSpc - dou_Bar2LeftDist;
								double halfX = (dou_Bar5Y - 40.0) / 4.0;
								double spanY = (dou_H + dou_BarSpc - 60.0) / 2.0;
								Point1 = new CMyPoint(LocalPoint.x + offsetX - halfX, LocalPoint.y + offsetY, 0.0);
								CMyPoint mPoint54 = new CMyPoint(LocalPoint.x + offsetX - halfX, LocalPoint.y + offsetY + spanY, 0.0);
								Point2 = new CMyPoint(LocalPoint.x + offsetX + halfX, LocalPoint.y + offsetY, 0.0);
								Point3 = new CMyPoint(LocalPoint.x + offsetX + halfX, LocalPoint.y + offsetY + spanY, 0.0);
								if (MathCal.IfIn(new CMyRectangle(mPoint54, Point3, Point1, Point2), new CMyPoint(mPoint.X * 304.8, mPoint.Y * 304.8, 0.0), 0.16404199475065617))
								{
									int_WhichWork = 2;
									cMyExtendStr.Str = StringTable.StringLookup.SWmYZkA9lr(7122);
									cMyExtendStr2.Str = StringTable.StringLookup.SWmYZkA9lr(7140);
									cMyExtendStr3.Str = StringTable.StringLookup.SWmYZkA9lr(5588);
									cMyExtendStr4.Str = StringTable.StringLookup.SWmYZkA9lr(7198);
									cMyExtendStr5.Str = StringTable.StringLookup.SWmYZkA9lr(7220);
								}
							}
							if (int_WhichWork == -1)
							{
								// The third box is reflected across y = L.y in the same way, keyed
								// to Bar2HeightDist, Bar7Y and Bar1Y.
								offsetX = dou_Bar2HeightDist - dou_Bar2UpDist;
								double offsetY = dou_BarFSpc - dou_Bar2LeftDist;
								double halfX = (dou_Bar7Y - 40.0) / 4.0;
								double spanY = (dou_H + dou_Bar1Y - 60.0) / 2.0;
								Point1 = new CMyPoint(LocalPoint.x + offsetX - halfX, LocalPoint.y + offsetY, 0.0);
								CMyPoint mPoint55 = new CMyPoint(LocalPoint.x + offsetX - halfX, LocalPoint.y + offsetY + spanY, 0.0);
								Point2 = new CMyPoint(LocalPoint.x + offsetX + halfX, LocalPoint.y + offsetY, 0.0);
								Point3 = new CMyPoint(LocalPoint.x + offsetX + halfX, LocalPoint.y + offsetY + spanY, 0.0);
								if (MathCal.IfIn(new CMyRectangle(mPoint55, Point3, Point1, Point2), new CMyPoint(mPoint.X * 304.8, mPoint.Y * 304.8, 0.0), 0.16404199475065617))
								{
									int_WhichWork = 2;
									cMyExtendStr.Str = StringTable.StringLookup.SWmYZkA9lr(7122);
									cMyExtendStr2.Str = StringTable.StringLookup.SWmYZkA9lr(7140);
									cMyExtendStr3.Str = StringTable.StringLookup.SWmYZkA9lr(5608);
									cMyExtendStr4.Str = StringTable.StringLookup.SWmYZkA9lr(7242);
									cMyExtendStr5.Str = StringTable.StringLookup.SWmYZkA9lr(7264);
								}
							}
						}
						else if (CurrentMem.Name == StringTable.StringLookup.SWmYZkA9lr(2456))
						{
							// This family is laid out to the left. The first box runs x from
							// −((Bar4Y+Bar5Y+Bar6Y−40)/2 − Bar2UpDist) to 0, with y ±Bar2LeftDist.
							// Example: widths summing to 1040 with Bar2UpDist 100 give x −400…0.
							double offsetX = (dou_Bar4Y + dou_Bar5Y + dou_Bar6Y - 40.0) / 2.0 - dou_Bar2UpDist;
							Point1 = new CMyPoint(LocalPoint.x - offsetX, LocalPoint.y - dou_Bar2LeftDist, 0.0);
							CMyPoint mPoint56 = new CMyPoint(LocalPoint.x - offsetX, LocalPoint.y + dou_Bar2LeftDist, 0.0);
							Point2 = new CMyPoint(LocalPoint.x, LocalPoint.y - dou_Bar2LeftDist, 0.0);
							Point3 = new CMyPoint(LocalPoint.x, LocalPoint.y + dou_Bar2LeftDist, 0.0);
							if (MathCal.IfIn(new CMyRectangle(mPoint56, Point3, Point1, Point2), new CMyPoint(mPoint.X * 304.8, mPoint.Y * 304.8, 0.0), 0.16404199475065617))
							{
								int_WhichWork = 2;
								cMyExtendStr.Str = StringTable.StringLookup.SWmYZkA9lr(7122);
								cMyExtendStr2.Str = StringTable.StringLookup.SWmYZkA9lr(7140);
								cMyExtendStr3.Str = StringTable.StringLookup.SWmYZkA9lr(5496);
								cMyExtendStr4.Str = StringTable.StringLookup.SWmYZkA9lr(7286);
								cMyExtendStr5.Str = StringTable.StringLookup.SWmYZkA9lr(7306);
							}
							if (int_WhichWork == -1)
							{
								// The second box continues right from L.x by Bar2UpDist over the
								// same y range, so the two boxes meet at x = L.x. The left box
								// wins on that edge.
								Point1 = new CMyPoint(LocalPoint.x, LocalPoint.y - dou_Bar2LeftDist, 0.0);
								CMyPoint mPoint57 = new CMyPoint(LocalPoint.x, LocalPoint.y + dou_Bar2LeftDist, 0.0);
								Point2 = new CMyPoint(LocalPoint.x + dou_Bar2UpDist, LocalPoint.y - dou_Bar2LeftDist, 0.0);
								Point3 = new CMyPoint(LocalPoint.x + dou_Bar2UpDist, LocalPoint.y + dou_Bar2LeftDist, 0.0);
								if (MathCal.IfIn(new CMyRectangle(mPoint57, Point3, Point1, Point2), new CMyPoint(mPoint.X * 304.8, mPoint.Y * 304.8, 0.0), 0.16404199475065617))
								{
									int_WhichWork = 2;
									cMyExtendStr.Str = StringTable.StringLookup.SWmYZkA9lr(7122);
									cMyExtendStr2.Str = StringTable.StringLookup.SWmYZkA9lr(7140);
									cMyExtendStr3.Str = StringTable.StringLookup.SWmYZkA9lr(5514);
									cMyExtendStr4.Str = StringTable.StringLookup.SWmYZkA9lr(7286);
									cMyExtendStr5.Str = StringTable.StringLookup.SWmYZkA9lr(7306);
								}
							}
							if (int_WhichWork == -1)
							{
								// The third box uses the same offset and depth rule as the second
								// box of the first second-pass family, but with half-width
								// (Bar5Y−40)/4.
								offsetX = dou_Bar2UpDist - dou_Bar1HeightDist;
								double offsetY = dou_Bar2LeftDist - dou_BarFSpc;
								double halfX = (dou_Bar5Y - 40.0) / 4.0;
								double spanY = (dou_H + dou_BarSpc - 60.0) / 2.0;
								Point1 = new CMyPoint(LocalPoint.x + offsetX - halfX, LocalPoint.y + offsetY - spanY, 0.0);
								CMyPoint mPoint58 = new CMyPoint(LocalPoint.x + offsetX - halfX, LocalPoint.y + offsetY, 0.0);
								Point2 = new CMyPoint(LocalPoint.x + offsetX + halfX, LocalPoint.y + offsetY - spanY, 0.0);
								Point3 = new CMyPoint(LocalPoint.x + offsetX + halfX, LocalPoint.y + offsetY, 0.0);
								if (MathCal.IfIn(new CMyRectangle(mPoint58, Point3, Point1, Point2), new CMyPoint(mPoint.X * 304.8, mPoint.Y * 304.8, 0.0), 0.16404199475065617))
								{
									int_WhichWork = 2;
									cMyExtendStr.Str = StringTable.StringLookup.SWmYZkA9lr(7122);
									cMyExtendStr2.Str = StringTable.StringLookup.SWmYZkA9lr(7140);
									cMyExtendStr3.Str = StringTable.StringLookup.SWmYZkA9lr(5550);
									cMyExtendStr4.Str = StringTable.StringLookup.SWmYZkA9lr(7158);
									cMyExtendStr5.Str = StringTable.StringLookup.SWmYZkA9lr(7178);
								}
							}
						}
						else if (CurrentMem.Name == StringTable.StringLookup.SWmYZkA9lr(2532))
						{
							// This family builds four boxes from the first-pass bar distances.
							// Right box: nearX = (Bar6Y/2+Bar7Y−40)/4 − Bar2LeftDist, farX =
							// (Bar6Y/2+Bar7Y+Bar8Y−40)/2 + 100, half-height (BarSpc−40)/4.
							// Example: Bar6Y 400, Bar7Y 300, Bar8Y 300, Bar2LeftDist 50, BarSpc
							// 200 gives x 65…480, y −40…40.
							double nearX = (dou_Bar6Y / 2.0 + dou_Bar7Y - 40.0) / 4.0 - dou_Bar2LeftDist;
							double farX = (dou_Bar6Y / 2.0 + dou_Bar7Y + dou_Bar8Y - 40.0) / 2.0 + 100.0;
							double halfY = (dou_BarSpc - 40.0) / 4.0;
							Point1 = new CMyPoint(LocalPoint.x + nearX, LocalPoint.y - halfY, 0.0);
							CMyPoint mPoint59 = new CMyPoint(LocalPoint.x + nearX, LocalPoint.y + halfY, 0.0);
							Point2 = new CMyPoint(LocalPoint.x + farX, LocalPoint.y - halfY, 0.0);
							Point3 = new CMyPoint(LocalPoint.x + farX, LocalPoint.y + halfY, 0.0);
							if (MathCal.IfIn(new CMyRectangle(mPoint59, Point3, Point1, Point2), new CMyPoint(mPoint.X * 304.8, mPoint.Y * 304.8, 0.0), 0.16404199475065617))
							{
								int_WhichWork = 2;
								cMyExtendStr.Str = StringTable.StringLookup.SWmYZkA9lr(7122);
								cMyExtendStr2.Str = StringTable.StringLookup.SWmYZkA9lr(7140);
								cMyExtendStr3.Str = StringTable.StringLookup.SWmYZkA9lr(5514);
								cMyExtendStr4.Str = StringTable.StringLookup.SWmYZkA9lr(7518);
								cMyExtendStr5.Str = StringTable.StringLookup.SWmYZkA9lr(7534);
							}
							if (int_WhichWork == -1)
							{
								// The left box recomputes nearX from Bar5Y with +Bar2LeftDist and
								// farX from Bar4Y and Bar5Y, then spans x −farX…−nearX. On both
								// sides a positive Bar2LeftDist moves the inner edge toward −x.
								nearX = (dou_Bar5Y + dou_Bar6Y / 2.0 - 40.0) / 4.0 + dou_Bar2LeftDist;
								farX = (dou_Bar6Y / 2.0 + dou_Bar4Y + dou_Bar5Y - 40.0) / 2.0 + 100.0;
								halfY = (dou_BarSpc - 40.0) / 4.0;
								Point1 = new CMyPoint(LocalPoint.x - farX, LocalPoint.y - halfY, 0.0);
								CMyPoint mPoint60 = new CMyPoint(LocalPoint.x - farX, LocalPoint.y + halfY, 0.0);
								Point2 = new CMyPoint(LocalPoint.x - nearX, LocalPoint.y - halfY, 0.0);
								Point3 = new CMyPoint(LocalPoint.x - nearX, LocalPoint.y + halfY, 0.0);
								if (MathCal.IfIn(new CMyRectangle(mPoint60, Point3, Point1, Point2), new CMyPoint(mPoint.X * 304.8, mPoint.Y * 304.8, 0.0), 0.16404199475065617))
								{
									int_WhichWork = 2;
									cMyExtendStr.Str = StringTable.StringLookup.SWmYZkA9lr(7122);
									cMyExtendStr2.Str = StringTable.StringLookup.SWmYZkA9lr(7140);
									cMyExtendStr3.Str = StringTable.StringLookup.SWmYZkA9lr(5496);
									cMyExtendStr4.Str = StringTable.StringLookup.SWmYZkA9lr(7518);
									cMyExtendStr5.Str = StringTable.StringLookup.SWmYZkA9lr(7534);
								}
							}
							if (int_WhichWork == -1)
							{
								// The lower box spans x ±(Bar6Y−40)/4 and y from −farY to −nearY.
								// nearY = (BarSpc/2+Bar1Y−40)/2 and farY =
								// (BarSpc/2+Bar1Y+Bar2Y−40)/2+100. Example: BarSpc 200, Bar1Y 100,
								// Bar2Y 100 gives y −230…−80.
								double halfX = (dou_Bar6Y - 40.0) / 4.0;
								double nearY = (dou_BarSpc / 2.0 + dou_Bar1Y - 40.0) / 2.0;
								double farY = (dou_BarSpc / 2.0 + dou_Bar1Y + dou_Bar2Y - 40.0) / 2.0 + 100.0;
								Point1 = new CMyPoint(LocalPoint.x - halfX, LocalPoint.y - farY, 0.0);
								CMyPoint mPoint61 = new CMyPoint(LocalPoint.x - halfX, LocalPoint.y - nearY, 0.0);
								Point2 = new CMyPoint(LocalPoint.x + halfX, LocalPoint.y - farY, 0.0);
								Point3 = new CMyPoint(LocalPoint.x + halfX, LocalPoint.y - nearY, 0.0);
								if (MathCal.IfIn(new CMyRectangle(mPoint61, Point3, Point1, Point2), new CMyPoint(mPoint.X * 304.8, mPoint.Y * 304.8, 0.0), 0.16404199475065617))
								{
									int_WhichWork = 2;
									cMyExtendStr.Str = StringTable.StringLookup.SWmYZkA9lr(7122);
									cMyExtendStr2.Str = StringTable.StringLookup.SWmYZkA9lr(7140);
									cMyExtendStr3.Str = StringTable.StringLookup.SWmYZkA9lr(5550);
									cMyExtendStr4.Str = StringTable.StringLookup.SWmYZkA9lr(7414);
									cMyExtendStr5.Str = StringTable.StringLookup.SWmYZkA9lr(7430);
								}
							}
							if (int_WhichWork == -1)
							{
								// The last, large box spans x from −(Bar5Y+Bar6Y/2+Bar2LeftDist)
								// to +(Bar7Y+Bar6Y/2−Bar2LeftDist) and y from −(BarSpc/2+H−40)/2
								// to +(BarSpc/2+Bar1Y−40)/2. With the sizes above plus Bar5Y 300
								// and H 200 it covers x −550…450, y −130…80, overlapping the right
								// and lower boxes, which keep priority. Slot 3 is null.
								nearX = dou_Bar5Y + dou_Bar6Y / 2.0 + dou_Bar2LeftDist;
								farX = dou_Bar7Y + dou_Bar6Y / 2.0 - dou_Bar2LeftDist;
								double lowY = (dou_BarSpc / 2.0 + dou_H - 40.0) / 2.0;
								double highY = (dou_BarSpc / 2.0 + dou_Bar1Y - 40.0) / 2.0;
								Point1 = new CMyPoint(LocalPoint.x - nearX, LocalPoint.y - lowY, 0.0);
								CMyPoint mPoint62 = new CMyPoint(LocalPoint.x - nearX, LocalPoint.y + highY, 0.0);
								Point2 = new CMyPoint(LocalPoint.x + farX, LocalPoint.y - lowY, 0.0);
								Point3 = new CMyPoint(LocalPoint.x + farX, LocalPoint.y + highY, 0.0);
								if (MathCal.IfIn(new CMyRectangle(mPoint62, Point3, Point1, Point2), new CMyPoint(mPoint.X * 304.8, mPoint.Y * 304.8, 0.0), 0.16404199475065617))
								{
									int_WhichWork = 2;
									cMyExtendStr.Str = StringTable.StringLookup.SWmYZkA9lr(7122);
									cMyExtendStr2.Str = StringTable.StringLookup.SWmYZkA9lr(7140);
									cMyExtendStr3.Str = null;
									cMyExtendStr4.Str = StringTable.StringLookup.SWmYZkA9lr(12360);
									cMyExtendStr5.Str = StringTable.StringLookup.SWmYZkA9lr(12376);
								}
							}
						}
						else if (CurrentMem.Name == StringTable.StringLookup.SWmYZkA9lr(2810))
						{
							// The first box is x 0…+Bar2UpDist, y ±Bar2LeftDist, as in the first
							// second-pass family, but it loads different lookups for slots 4 and
							// 5.
							Point1 = new CMyPoint(LocalPoint.x, LocalPoint.y - dou_Bar2LeftDist, 0.0);
							CMyPoint mPoint63 = new CMyPoint(LocalPoint.x, LocalPoint.y + dou_Bar2LeftDist, 0.0);
							Point2 = new CMyPoint(LocalPoint.x + dou_Bar2UpDist, LocalPoint.y - dou_Bar2LeftDist, 0.0);
							Point3 = new CMyPoint(LocalPoint.x + dou_Bar2UpDist, LocalPoint.y + dou_Bar2LeftDist, 0.0);
							if (MathCal.IfIn(new CMyRectangle(mPoint63, Point3, Point1, Point2), new CMyPoint(mPoint.X * 304.8, mPoint.Y * 304.8, 0.0), 0.16404199475065617))
							{
								int_WhichWork = 2;
								cMyExtendStr.Str = StringTable.StringLookup.SWmYZkA9lr(7122);
								cMyExtendStr2.Str = StringTable.StringLookup.SWmYZkA9lr(7140);
								cMyExtendStr3.Str = StringTable.StringLookup.SWmYZkA9lr(5514);
								cMyExtendStr4.Str = StringTable.StringLookup.SWmYZkA9lr(7370);
								cMyExtendStr5.Str = StringTable.StringLookup.SWmYZkA9lr(7392);
							}
							if (int_WhichWork == -1)
							{
								// Horizontal box: offsetX = Bar2UpDist−Bar2HeightDist, offsetY =
								// Bar1LeftDist−Bar2LeftDist. It runs x from
								// offsetX−(Bar4Y+Bar5Y−60)/2 to offsetX, centred in y on −offsetY
								// with half-height (Bar1Y−40)/4. Example: Bar4Y+Bar5Y = 760 and
								// offsetX 100 give x −250…100.
								double offsetX = dou_Bar2UpDist - dou_Bar2HeightDist;
								double offsetY = dou_Bar1LeftDist - dou_Bar2LeftDist;
								double spanX = (dou_Bar4Y + dou_Bar5Y - 60.0) / 2.0;
								double halfY = (dou_Bar1Y - 40.0) / 4.0;
								Point1 = new CMyPoint(LocalPoint.x + offsetX - spanX, LocalPoint.y - offsetY - halfY, 0.0);
								CMyPoint mPoint64 = new CMyPoint(LocalPoint.x + offsetX - spanX, LocalPoint.y - offsetY + halfY, 0.0);
								Point2 = new CMyPoint(LocalPoint.x + offsetX, LocalPoint.y - offsetY - halfY, 0.0);
								Point3 = new CMyPoint(LocalPoint.x + offsetX, LocalPoint.y - offsetY + halfY, 0.0);
								if (MathCal.IfIn(new CMyRectangle(mPoint64, Point3, Point1, Point2), new CMyPoint(mPoint.X * 304.8, mPoint.Y * 304.8, 0.0), 0.16404199475065617))
								{
									int_WhichWork = 2;
									cMyExtendStr.Str = StringTable.StringLookup.SWmYZkA9lr(7122);
									cMyExtendStr2.Str = StringTable.StringLookup.SWmYZkA9lr(7140);
									cMyExtendStr3.Str = StringTable.StringLookup.SWmYZkA9lr(5496);
									cMyExtendStr4.Str = StringTable.StringLookup.SWmYZkA9lr(7326);
									cMyExtendStr5.Str = StringTable.StringLookup.SWmYZkA9lr(7348);
								}
							}
							if (int_WhichWork == -1)
							{
								// This vertical box is shaped like the first second-pass family's
								// second box. Its depth is (H+BarSpc+Bar1Y−60)/4, a quarter where
								// the others use a half. Slot 3 is null.
								double offsetX = dou_Bar2UpDist - dou_Bar1HeightDist;
								double offsetY = dou_Bar2LeftDist - dou_BarFSpc;
								double halfX = (dou_Bar5Y - 40.0) / 4.0;
								double spanY = (dou_H + dou_BarSpc + dou_Bar1Y - 60.0) / 4.0;
								Point1 = new CMyPoint(LocalPoint.x + offsetX - halfX, LocalPoint.y + offsetY - spanY, 0.0);
								CMyPoint mPoint65 = new CMyPoint(LocalPoint.x + offsetX - halfX, LocalPoint.y + offsetY, 0.0);
								Point2 = new CMyPoint(LocalPoint.x + offsetX + halfX, LocalPoint.y + offsetY - spanY, 0.0);
								Point3 = new CMyPoint(LocalPoint.x + offsetX + halfX, LocalPoint.y + offsetY, 0.0);
								if (MathCal.IfIn(new CMyRectangle(mPoint65, Point3, Point1, Point2), new CMyPoint(mPoint.X * 304.8, mPoint.Y * 304.8, 0.0), 0.16404199475065617))
								{
									int_WhichWork = 2;
									cMyExtendStr.Str = StringTable.StringLookup.SWmYZkA9lr(7122);
									cMyExtendStr2.Str = StringTable.StringLookup.SWmYZkA9lr(7140);
									cMyExtendStr3.Str = null;
									cMyExtendStr4.Str = StringTable.StringLookup.SWmYZkA9lr(7158);
									cMyExtendStr5.Str = StringTable.StringLookup.SWmYZkA9lr(7178);
								}
							}
						}
						else if (CurrentMem.Name == StringTable.StringLookup.SWmYZkA9lr(12392))
						{
							// This family mirrors the previous one in x; its first box is x
							// −Bar2UpDist…0 with y ±Bar2LeftDist.
							Point1 = new CMyPoint(LocalPoint.x - dou_Bar2UpDist, LocalPoint.y - dou_Bar2LeftDist, 0.0);
							CMyPoint mPoint66 = new CMyPoint(LocalPoint.x - dou_Bar2UpDist, LocalPoint.y + dou_Bar2LeftDist, 0.0);
							Point2 = new CMyPoint(LocalPoint.x, LocalPoint.y - dou_Bar2LeftDist, 0.0);
							Point3 = new CMyPoint(LocalPoint.x, LocalPoint.y + dou_Bar2LeftDist, 0.0);
							if (MathCal.IfIn(new CMyRectangle(mPoint66, Point3, Point1, Point2), new CMyPoint(mPoint.X * 304.8, mPoint.Y * 304.8, 0.0), 0.16404199475065617))
							{
								int_WhichWork = 2;
								cMyExtendStr.Str = StringTable.StringLookup.SWmYZkA9lr(7122);
								cMyExtendStr2.Str = StringTable.StringLookup.SWmYZkA9lr(7140);
								cMyExtendStr3.Str = StringTable.StringLookup.SWmYZkA9lr(5514);
								cMyExtendStr4.Str = StringTable.StringLookup.SWmYZkA9lr(7370);
								cMyExtendStr5.Str = StringTable.StringLookup.SWmYZkA9lr(7392);
							}
							if (int_WhichWork == -1)
							{
								// The horizontal box is reflected in x. It starts at −offsetX and
								// extends spanX to the right, keeping the same y band about
								// −offsetY.
								double offsetX = dou_Bar2UpDist - dou_Bar2HeightDist;
								double offsetY = dou_Bar1LeftDist - dou_Bar2LeftDist;
								double spanX = (dou_Bar4Y + dou_Bar5Y - 60.0) / 2.0;
								double halfY = (dou_Bar1Y - 40.0) / 4.0;
								Point1 = new CMyPoint(LocalPoint.x - offsetX, LocalPoint.y - offsetY - halfY, 0.0);
								CMyPoint mPoint67 = new CMyPoint(LocalPoint.x - offsetX, LocalPoint.y - offsetY + halfY, 0.0);
								Point2 = new CMyPoint(LocalPoint.x - offsetX + spanX, LocalPoint.y - offsetY - halfY, 0.0);
								Point3 = new CMyPoint(LocalPoint.x - offsetX + spanX, LocalPoint.y - offsetY + halfY, 0.0);
								if (MathCal.IfIn(new CMyRectangle(mPoint67, Point3, Point1, Point2), new CMyPoint(mPoint.X * 304.8, mPoint.Y * 304.8, 0.0), 0.16404199475065617))
								{
									int_WhichWork = 2;
									cMyExtendStr.Str = StringTable.StringLookup.SWmYZkA9lr(7122);
									cMyExtendStr2.Str = StringTable.StringLookup.SWmYZkA9lr(7140);
									cMyExtendStr3.Str = StringTable.StringLookup.SWmYZkA9lr(5496);
									cMyExtendStr4.Str = StringTable.StringLookup.SWmYZkA9lr(7326);
									cMyExtendStr5.Str = StringTable.StringLookup.SWmYZkA9lr(7348);
								}
							}
							if (int_WhichWork == -1)
							{
								// This vertical box is centred on −offsetX instead of +offsetX. It
								// keeps the same quarter depth, and slot 3 is null.
								double offsetX = dou_Bar2UpDist - dou_Bar1HeightDist;
								double offsetY = dou_Bar2LeftDist - dou_BarFSpc;
								double halfX = (dou_Bar5Y - 40.0) / 4.0;
								double spanY = (dou_H + dou_BarSpc + dou_Bar1Y - 60.0) / 4.0;
								Point1 = new CMyPoint(LocalPoint.x - offsetX - halfX, LocalPoint.y + offsetY - spanY, 0.0);
								CMyPoint mPoint68 = new CMyPoint(LocalPoint.x - offsetX - halfX, LocalPoint.y + offsetY, 0.0);
								Point2 = new CMyPoint(LocalPoint.x - offsetX + halfX, LocalPoint.y + offsetY - spanY, 0.0);
								Point3 = new CMyPoint(LocalPoint.x - offsetX + halfX, LocalPoint.y + offsetY, 0.0);
								if (MathCal.IfIn(new CMyRectangle(mPoint68, Point3, Point1, Point2), new CMyPoint(mPoint.X * 304.8, mPoint.Y * 304.8, 0.0), 0.16404199475065617))
								{
									int_WhichWork = 2;
									cMyExtendStr.Str = StringTable.StringLookup.SWmYZkA9lr(7122);
									cMyExtendStr2.Str = StringTable.StringLookup.SWmYZkA9lr(7140);
									cMyExtendStr3.Str = null;
									cMyExtendStr4.Str = StringTable.StringLookup.SWmYZkA9lr(7158);
									cMyExtendStr5.Str = StringTable.StringLookup.SWmYZkA9lr(7178);
								}
							}
						}
						else if (CurrentMem.Name == StringTable.StringLookup.SWmYZkA9lr(2632))
						{
							// The first box is a thin horizontal band. It runs x from
							// −Bar2LeftDist to (Bar4Y+Bar5Y+Bar6Y+Bar7Y−40)/2 − Bar2LeftDist, with
							// half-height (BarSpc−40)/4 held in offsetY. Example: widths 1400,
							// Bar2LeftDist 100, BarSpc 200 give x −100…580, y −40…40.
							double offsetX = (dou_Bar4Y + dou_Bar5Y + dou_Bar6Y + dou_Bar7Y - 40.0) / 2.0 - dou_Bar2LeftDist;
							double offsetY = (dou_BarSpc - 40.0) / 4.0;
							Point1 = new CMyPoint(LocalPoint.x - dou_Bar2LeftDist, LocalPoint.y - offsetY, 0.0);
							CMyPoint mPoint69 = new CMyPoint(LocalPoint.x - dou_Bar2LeftDist, LocalPoint.y + offsetY, 0.0);
							Point2 = new CMyPoint(LocalPoint.x + offsetX, LocalPoint.y - offsetY, 0.0);
							Point3 = new CMyPoint(LocalPoint.x + offsetX, LocalPoint.y + offsetY, 0.0);
							if (MathCal.IfIn(new CMyRectangle(mPoint69, Point3, Point1, Point2), new CMyPoint(mPoint.X * 304.8, mPoint.Y * 304.8, 0.0), 0.16404199475065617))
							{
								int_WhichWork = 2;
								cMyExtendStr.Str = StringTable.StringLookup.SWmYZkA9lr(7122);
								cMyExtendStr2.Str = StringTable.StringLookup.SWmYZkA9lr(7140);
								cMyExtendStr3.Str = StringTable.StringLookup.SWmYZkA9lr(5496);
								cMyExtendStr4.Str = StringTable.StringLookup.SWmYZkA9lr(7286);
								cMyExtendStr5.Str = StringTable.StringLookup.SWmYZkA9lr(7306);
							}
							if (int_WhichWork == -1)
							{
								// Both offsets are reassigned: offsetX = BarFSpc−Bar2LeftDist,
								// offsetY = Bar2UpDist−Bar1LeftDist. The box is offsetX ±
								// (Bar5Y−40)/4 wide and rises from −offsetY by (H+BarSpc−60)/2.
								offsetX = dou_BarFSpc - dou_Bar2LeftDist;
								offsetY = dou_Bar2UpDist - dou_Bar1LeftDist;
								double halfX = (dou_Bar5Y - 40.0) / 4.0;
								double spanY = (dou_H + dou_BarSpc - 60.0) / 2.0;
								Point1 = new CMyPoint(LocalPoint.x + offsetX - halfX, LocalPoint.y - offsetY, 0.0);
								CMyPoint mPoint70 = new CMyPoint(LocalPoint.x + offsetX - halfX, LocalPoint.y - offsetY + spanY, 0.0);
								Point2 = new CMyPoint(LocalPoint.x + offsetX + halfX, LocalPoint.y - offsetY, 0.0);
								Point3 = new CMyPoint(LocalPoint.x + offsetX + halfX, LocalPoint.y - offsetY + spanY, 0.0);
								if (MathCal.IfIn(new CMyRectangle(mPoint70, Point3, Point1, Point2), new CMyPoint(mPoint.X * 304.8, mPoint.Y * 304.8, 0.0), 0.16404199475065617))
								{
									int_WhichWork = 2;
									cMyExtendStr.Str = StringTable.StringLookup.SWmYZkA9lr(7122);
									cMyExtendStr2.Str = StringTable.StringLookup.SWmYZkA9lr(7140);
									cMyExtendStr3.Str = StringTable.StringLookup.SWmYZkA9lr(5568);
									cMyExtendStr4.Str = StringTable.StringLookup.SWmYZkA9lr(7198);
									cMyExtendStr5.Str = StringTable.StringLookup.SWmYZkA9lr(7220);
								}
							}
							if (int_WhichWork == -1)
							{
								// The third box is keyed to Bar1HeightDist, Bar2HeightDist and
								// Bar7Y. It hangs below −offsetY by (BarSpc+Bar1Y−60)/2, with no
								// dou_H term.
								offsetX = dou_Bar1HeightDist - dou_Bar2LeftDist;
								offsetY = dou_Bar2UpDist - dou_Bar2HeightDist;
								double halfX = (dou_Bar7Y - 40.0) / 4.0;
								double spanY = (dou_BarSpc + dou_Bar1Y - 60.0) / 2.0;
								Point1 = new CMyPoint(LocalPoint.x + offsetX - halfX, LocalPoint.y - offsetY - spanY, 0.0);
								CMyPoint mPoint71 = new CMyPoint(LocalPoint.x + offsetX - halfX, LocalPoint.y - offsetY, 0.0);
								Point2 = new CMyPoint(LocalPoint.x + offsetX + halfX, LocalPoint.y - offsetY - spanY, 0.0);
								Point3 = new CMyPoint(LocalPoint.x + offsetX + halfX, LocalPoint.y - offsetY, 0.0);
								if (MathCal.IfIn(new CMyRectangle(mPoint71, Point3, Point1, Point2), new CMyPoint(mPoint.X * 304.8, mPoint.Y * 304.8, 0.0), 0.16404199475065617))
								{
									int_WhichWork = 2;
									cMyExtendStr.Str = StringTable.StringLookup.SWmYZkA9lr(7122);
									cMyExtendStr2.Str = StringTable.StringLookup.SWmYZkA9lr(7140);
									cMyExtendStr3.Str = StringTable.StringLookup.SWmYZkA9lr(5608);
									cMyExtendStr4.Str = StringTable.StringLookup.SWmYZkA9lr(7242);
									cMyExtendStr5.Str = StringTable.StringLookup.SWmYZkA9lr(7264);
								}
							}
						}
						else if (CurrentMem.Name == StringTable.StringLookup.SWmYZkA9lr(12422))
						{
							// This family's first box is the same as the previous family's. Its
							// next two boxes use +offsetY where the previous family used −offsetY.
							double offsetX = (dou_Bar4Y + dou_Bar5Y + dou_Bar6Y + dou_Bar7Y - 40.0) / 2.0 - dou_Bar2LeftDist;
							double offsetY = (dou_BarSpc - 40.0) / 4.0;
							Point1 = new CMyPoint(LocalPoint.x - dou_Bar2LeftDist, LocalPoint.y - offsetY, 0.0);
							CMyPoint mPoint72 = new CMyPoint(LocalPoint.x - dou_Bar2LeftDist, LocalPoint.y + offsetY, 0.0);
							Point2 = new CMyPoint(LocalPoint.x + offsetX, LocalPoint.y - offsetY, 0.0);
							Point3 = new CMyPoint(LocalPoint.x + offsetX, LocalPoint.y + offsetY, 0.0);
							if (MathCal.IfIn(new CMyRectangle(mPoint72, Point3, Point1, Point2), new CMyPoint(mPoint.X * 304.8, mPoint.Y * 304.8, 0.0), 0.16404199475065617))
							{
								int_WhichWork = 2;
								cMyExtendStr.Str = StringTable.StringLookup.SWmYZkA9lr(7122);
								cMyExtendStr2.Str = StringTable.StringLookup.SWmYZkA9lr(7140);
								cMyExtendStr3.Str = StringTable.StringLookup.SWmYZkA9lr(5496);
								cMyExtendStr4.Str = StringTable.StringLookup.SWmYZkA9lr(7286);
								cMyExtendStr5.Str = StringTable.StringLookup.SWmYZkA9lr(7306);
							}
							if (int_WhichWork == -1)
							{
								// The box spans y from offsetY−spanY to offsetY, which is the
								// previous family's second box reflected across y = L.y.
								offsetX = dou_BarFSpc - dou_Bar2LeftDist;
								offsetY = dou_Bar2UpDist - dou_Bar1LeftDist;
								double halfX = (dou_Bar5Y - 40.0) / 4.0;
								double spanY = (dou_H + dou_BarSpc - 60.0) / 2.0;
								Point1 = new CMyPoint(LocalPoint.x + offsetX - halfX, LocalPoint.y + offsetY - spanY, 0.0);
								CMyPoint mPoint73 = new CMyPoint(LocalPoint.x + offsetX - halfX, LocalPoint.y + offsetY, 0.0);
								Point2 = new CMyPoint(LocalPoint.x + offsetX + halfX, LocalPoint.y + offsetY - spanY, 0.0);
								Point3 = new CMyPoint(LocalPoint.x + offsetX + halfX, LocalPoint.y + offsetY, 0.0);
								if (MathCal.IfIn(new CMyRectangle(mPoint73, Point3, Point1, Point2), new CMyPoint(mPoint.X * 304.8, mPoint.Y * 304.8, 0.0), 0.16404199475065617))
								{
									int_WhichWork = 2;
									cMyExtendStr.Str = StringTable.StringLookup.SWmYZkA9lr(7122);
									cMyExtendStr2.Str = StringTable.StringLookup.SWmYZkA9lr(7140);
									cMyExtendStr3.Str = StringTable.StringLookup.SWmYZkA9lr(5568);
									cMyExtendStr4.Str = StringTable.StringLookup.SWmYZkA9lr(7198);
									cMyExtendStr5.Str = StringTable.StringLookup.SWmYZkA9lr(7220);
								}
							}
							if (int_WhichWork == -1)
							{
								// This reflected third box runs from +offsetY up to
								// +offsetY+spanY.
								offsetX = dou_Bar1HeightDist - dou_Bar2LeftDist;
								offsetY = dou_Bar2UpDist - dou_Bar2HeightDist;
								double halfX = (dou_Bar7Y - 40.0) / 4.0;
								double spanY = (dou_BarSpc + dou_Bar1Y - 60.0) / 2.0;
								Point1 = new CMyPoint(LocalPoint.x + offsetX - halfX, LocalPoint.y + offsetY, 0.0);
								CMyPoint mPoint74 = new CMyPoint(LocalPoint.x + offsetX - halfX, LocalPoint.y + offsetY + spanY, 0.0);
								Point2 = new CMyPoint(LocalPoint.x + offsetX + halfX, LocalPoint.y + offsetY, 0.0);
								Point3 = new CMyPoint(LocalPoint.x + offsetX + halfX, LocalPoint.y + offsetY + spanY, 0.0);
								if (MathCal.IfIn(new CMyRectangle(mPoint74, Point3, Point1, Point2), new CMyPoint(mPoint.X * 304.8, mPoint.Y * 304.8, 0.0), 0.16404199475065617))
								{
									int_WhichWork = 2;
									cMyExtendStr.Str = StringTable.StringLookup.SWmYZkA9lr(7122);
									cMyExtendStr2.Str = StringTable.StringLookup.SWmYZkA9lr(7140);
									cMyExtendStr3.Str = StringTable.StringLookup.SWmYZkA9lr(5608);
									cMyExtendStr4.Str = StringTable.StringLookup.SWmYZkA9lr(7242);
									cMyExtendStr5.Str = StringTable.StringLookup.SWmYZkA9lr(7264);
								}
							}
						}
						else if (CurrentMem.Name == StringTable.StringLookup.SWmYZkA9lr(2874))
						{
							// This family is laid out left of L.x. The first band runs x from
							// −((Bar4Y+Bar5Y+Bar6Y−40)/2 − Bar2LeftDist) to 0, with half-height
							// (BarSpc−40)/4.
							double offsetX = (dou_Bar4Y + dou_Bar5Y + dou_Bar6Y - 40.0) / 2.0 - dou_Bar2LeftDist;
							double halfY = (dou_BarSpc - 40.0) / 4.0;
							Point1 = new CMyPoint(LocalPoint.x - offsetX, LocalPoint.y - halfY, 0.0);
							CMyPoint mPoint75 = new CMyPoint(LocalPoint.x - offsetX, LocalPoint.y + halfY, 0.0);
							Point2 = new CMyPoint(LocalPoint.x, LocalPoint.y - halfY, 0.0);
							Point3 = new CMyPoint(LocalPoint.x, LocalPoint.y + halfY, 0.0);
							if (MathCal.IfIn(new CMyRectangle(mPoint75, Point3, Point1, Point2), new CMyPoint(mPoint.X * 304.8, mPoint.Y * 304.8, 0.0), 0.16404199475065617))
							{
								int_WhichWork = 2;
								cMyExtendStr.Str = StringTable.StringLookup.SWmYZkA9lr(7122);
								cMyExtendStr2.Str = StringTable.StringLookup.SWmYZkA9lr(7140);
								cMyExtendStr3.Str = StringTable.StringLookup.SWmYZkA9lr(5496);
								cMyExtendStr4.Str = StringTable.StringLookup.SWmYZkA9lr(7286);
								cMyExtendStr5.Str = StringTable.StringLookup.SWmYZkA9lr(7306);
							}
							if (int_WhichWork == -1)
							{
								// The second band continues right from L.x by Bar2LeftDist. halfY
								// still holds (BarSpc−40)/4 here because it is only reassigned
								// further down.
								Point1 = new CMyPoint(LocalPoint.x, LocalPoint.y - halfY, 0.0);
								CMyPoint mPoint76 = new CMyPoint(LocalPoint.x, LocalPoint.y + halfY, 0.0);
								Point2 = new CMyPoint(LocalPoint.x + dou_Bar2LeftDist, LocalPoint.y - halfY, 0.0);
								Point3 = new CMyPoint(LocalPoint.x + dou_Bar2LeftDist, LocalPoint.y + halfY, 0.0);
								if (MathCal.IfIn(new CMyRectangle(mPoint76, Point3, Point1, Point2), new CMyPoint(mPoint.X * 304.8, mPoint.Y * 304.8, 0.0), 0.16404199475065617))
								{
									int_WhichWork = 2;
									cMyExtendStr.Str = StringTable.StringLookup.SWmYZkA9lr(7122);
									cMyExtendStr2.Str = StringTable.StringLookup.SWmYZkA9lr(7140);
									cMyExtendStr3.Str = StringTable.StringLookup.SWmYZkA9lr(5514);
									cMyExtendStr4.Str = StringTable.StringLookup.SWmYZkA9lr(7286);
									cMyExtendStr5.Str = StringTable.StringLookup.SWmYZkA9lr(7306);
								}
							}
							if (int_WhichWork == -1)
							{
								// halfY is reused as a full height. The box spans y
								// 0…(H+BarSpc−60)/2 above L.y and x (Bar2LeftDist−BarFSpc) ±
								// (Bar5Y−40)/4.
								offsetX = dou_Bar2LeftDist - dou_BarFSpc;
								double halfX = (dou_Bar5Y - 40.0) / 4.0;
								halfY = (dou_H + dou_BarSpc - 60.0) / 2.0;
								Point1 = new CMyPoint(LocalPoint.x + offsetX - halfX, LocalPoint.y, 0.0);
								CMyPoint mPoint77 = new CMyPoint(LocalPoint.x + offsetX - halfX, LocalPoint.y + halfY, 0.0);
								Point2 = new CMyPoint(LocalPoint.x + offsetX + halfX, LocalPoint.y, 0.0);
								Point3 = new CMyPoint(LocalPoint.x + offsetX + halfX, LocalPoint.y + halfY, 0.0);
								if (MathCal.IfIn(new CMyRectangle(mPoint77, Point3, Point1, Point2), new CMyPoint(mPoint.X * 304.8, mPoint.Y * 304.8, 0.0), 0.16404199475065617))
								{
									int_WhichWork = 2;
									cMyExtendStr.Str = StringTable.StringLookup.SWmYZkA9lr(7122);
									cMyExtendStr2.Str = StringTable.StringLookup.SWmYZkA9lr(7140);
									cMyExtendStr3.Str = StringTable.StringLookup.SWmYZkA9lr(5532);
									cMyExtendStr4.Str = StringTable.StringLookup.SWmYZkA9lr(7158);
									cMyExtendStr5.Str = StringTable.StringLookup.SWmYZkA9lr(7178);
								}
							}
							if (int_WhichWork == -1)
							{
								// This box has the same x range as the one above but lies below
								// L.y, with height (BarSpc+Bar1Y−60)/2. The two meet at y = L.y,
								// where the upper box wins because it is tested first.
								offsetX = dou_Bar2LeftDist - dou_BarFSpc;
								double halfX = (dou_Bar5Y - 40.0) / 4.0;
								halfY = (dou_BarSpc + dou_Bar1Y - 60.0) / 2.0;
								Point1 = new CMyPoint(LocalPoint.x + offsetX - halfX, LocalPoint.y - halfY, 0.0);
								CMyPoint mPoint78 = new CMyPoint(LocalPoint.x + offsetX - halfX, LocalPoint.y, 0.0);
								Point2 = new CMyPoint(LocalPoint.x + offsetX + halfX, LocalPoint.y - halfY, 0.0);
								Point3 = new CMyPoint(LocalPoint.x + offsetX + halfX, LocalPoint.y, 0.0);
								if (MathCal.IfIn(new CMyRectangle(mPoint78, Point3, Point1, Point2), new CMyPoint(mPoint.X * 304.8, mPoint.Y * 304.8, 0.0), 0.16404199475065617))
								{
									int_WhichWork = 2;
									cMyExtendStr.Str = StringTable.StringLookup.SWmYZkA9lr(7122);
									cMyExtendStr2.Str = StringTable.StringLookup.SWmYZkA9lr(7140);
									cMyExtendStr3.Str = StringTable.StringLookup.SWmYZkA9lr(5550);
									cMyExtendStr4.Str = StringTable.StringLookup.SWmYZkA9lr(7158);
									cMyExtendStr5.Str = StringTable.StringLookup.SWmYZkA9lr(7178);
								}
							}
						}
						else if (CurrentMem.Name == StringTable.StringLookup.SWmYZkA9lr(2392))
						{
							// Last family, with one box from L.x to +(Bar3Y−20)/2 in x and from
							// −(B−20)/2 up to L.y in y. Example: Bar3Y 620, B 220 gives x 0…300, y
							// −100…0.
							double spanX = (dou_Bar3Y - 20.0) / 2.0;
							double spanY = (dou_B - 20.0) / 2.0;
							Point1 = new CMyPoint(LocalPoint.x, LocalPoint.y - spanY, 0.0);
							CMyPoint mPoint79 = new CMyPoint(LocalPoint.x, LocalPoint.y, 0.0);
							Point2 = new CMyPoint(LocalPoint.x + spanX, LocalPoint.y - spanY, 0.0);
							Point3 = new CMyPoint(LocalPoint.x + spanX, LocalPoint.y, 0.0);
							if (MathCal.IfIn(new CMyRectangle(mPoint79, Point3, Point1, Point2), new CMyPoint(mPoint.X * 304.8, mPoint.Y * 304.8, 0.0), 0.16404199475065617))
							{
								int_WhichWork = 2;
								cMyExtendStr.Str = StringTable.StringLookup.SWmYZkA9lr(7122);
								cMyExtendStr2.Str = StringTable.StringLookup.SWmYZkA9lr(7140);
								cMyExtendStr3.Str = StringTable.StringLookup.SWmYZkA9lr(5496);
								cMyExtendStr4.Str = StringTable.StringLookup.SWmYZkA9lr(7518);
								cMyExtendStr5.Str = StringTable.StringLookup.SWmYZkA9lr(7534);
							}
						}
					}
					// For group 0, each holder is filled from the parameter whose definition name
					// equals its Str. Because of the else-if chain, a parameter feeds at most one
					// holder. If a name matches several parameters, the last one enumerated wins.
					if (int_WhichWork == 0)
					{
						foreach (Parameter item in CurrentMem.Parameters.Cast<Parameter>())
						{
							if (item.Definition.Name == cMyExtendStr.Str)
							{
								cMyExtendStr.int_Num0 = item.AsInteger();
							}
							else if (item.Definition.Name == cMyExtendStr2.Str)
							{
								cMyExtendStr2.int_Num0 = item.AsInteger();
							}
							else if (item.Definition.Name == cMyExtendStr3.Str)
							{
								cMyExtendStr3.int_Num0 = item.AsInteger();
							}
							else if (item.Definition.Name == cMyExtendStr4.Str)
							{
								cMyExtendStr4.int_Num0 = item.AsInteger();
							}
							else if (item.Definition.Name == cMyExtendStr5.Str)
							{
								// Slots 5 and 6 of group 0 hold lengths: AsDouble in feet times
								// 304.8 goes into dou_num0. Slots 1 to 4 go into int_Num0 as
								// integers.
								cMyExtendStr5.dou_num0 = item.AsDouble() * 304.8;
							}
							else if (item.Definition.Name == cMyExtendStr6.Str)
							{
								cMyExtendStr6.dou_num0 = item.AsDouble() * 304.8;
							}
						}
						// The dialog receives the window rectangle, the document, the member by
						// ref and all six holders, with the literal 0 as mode. ShowDialog blocks
						// until the dialog closes, then the command reports Succeeded.
						WALL002001_Wpf wALL002001_Wpf = new WALL002001_Wpf(recSave, doc, ref CurrentMem, cMyExtendStr, cMyExtendStr2, cMyExtendStr3, cMyExtendStr4, cMyExtendStr5, cMyExtendStr6, 0);
						wALL002001_Wpf.ShowDialog();
						return Result.Succeeded;
					}
					// Group 1 reads every named slot as an integer into int_Num0, slots 5 and 6
					// included.
					if (int_WhichWork == 1)
					{
						foreach (Parameter item2 in CurrentMem.Parameters.Cast<Parameter>())
						{
							if (item2.Definition.Name == cMyExtendStr.Str)
							{
								cMyExtendStr.int_Num0 = item2.AsInteger();
							}
							else if (item2.Definition.Name == cMyExtendStr2.Str)
							{
								cMyExtendStr2.int_Num0 = item2.AsInteger();
							}
							else if (item2.Definition.Name == cMyExtendStr3.Str)
							{
								cMyExtendStr3.int_Num0 = item2.AsInteger();
							}
							else if (item2.Definition.Name == cMyExtendStr4.Str)
							{
								cMyExtendStr4.int_Num0 = item2.AsInteger();
							}
							else if (item2.Definition.Name == cMyExtendStr5.Str)
							{
								cMyExtendStr5.int_Num0 = item2.AsInteger();
							}
							else if (item2.Definition.Name == cMyExtendStr6.Str)
							{
								cMyExtendStr6.int_Num0 = item2.AsInteger();
							}
						}
						// Mode 1 dialog. The method returns right after it closes, so nothing here
						// uses CurrentMem again.
						WALL002001_Wpf wALL002001_Wpf2 = new WALL002001_Wpf(recSave, doc, ref CurrentMem, cMyExtendStr, cMyExtendStr2, cMyExtendStr3, cMyExtendStr4, cMyExtendStr5, cMyExtendStr6, int_WhichWork);
						wALL002001_Wpf2.ShowDialog();
						return Result.Succeeded;
					}
					// Group 2 reads only the first five slots. cMyExtendStr6 goes to the dialog
					// without being touched by the second pass.
					if (int_WhichWork == 2)
					{
						foreach (Parameter item3 in CurrentMem.Parameters.Cast<Parameter>())
						{
							if (item3.Definition.Name == cMyExtendStr.Str)
							{
								cMyExtendStr.int_Num0 = item3.AsInteger();
							}
							else if (item3.Definition.Name == cMyExtendStr2.Str)
							{
								cMyExtendStr2.int_Num0 = item3.AsInteger();
							}
							else if (item3.Definition.Name == cMyExtendStr3.Str)
							{
								cMyExtendStr3.int_Num0 = item3.AsInteger();
							}
							else if (item3.Definition.Name == cMyExtendStr4.Str)
							{
								cMyExtendStr4.int_Num0 = item3.AsInteger();
							}
							else if (item3.Definition.Name == cMyExtendStr5.Str)
							{
								cMyExtendStr5.int_Num0 = item3.AsInteger();
							}
						}
						// Mode 2 dialog for the second-pass zones; the command reports Succeeded
						// once it closes.
						WALL002001_Wpf wALL002001_Wpf3 = new WALL002001_Wpf(recSave, doc, ref CurrentMem, cMyExtendStr, cMyExtendStr2, cMyExtendStr3, cMyExtendStr4, cMyExtendStr5, cMyExtendStr6, int_WhichWork);
						wALL002001_Wpf3.ShowDialog();
						return Result.Succeeded;
					}
					// Reached when a matching member was picked but no rectangle in either pass
					// contained the cursor. The message says the clicked position is not on a
					// rebar.
					MessageBox.Show("点击构件位置不在钢筋之上");
				}
			}
			catch
			{
			}
			// Also reached after that message, when the name test fails, and after any caught
			// exception, so all of these report Succeeded. Only the missing-view case returns
			// Cancelled.
			return Result.Succeeded;
		}
	}
}
