/*
 * Finds elements in the active Revit view by their name, then either deletes some of them or
 * writes a string parameter onto annotation labels that lie near wall or column data. Three
 * collectors run the same owner-view scan. They differ only in the looked-up name they match, and
 * one of them also checks the element type. UpdateWallMemberNum matches labels against the
 * in-memory members under Floor_Rev[1] by where their leaders end. UpdateColWallNum matches labels
 * against collected elements by their insertion point. Each update gathers its ids before its
 * transaction starts, attaches a failure preprocessor, and makes every edit between Start and
 * Commit.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace WallDesign
{
	public partial class CSimWallProject : CommonProjectAssembly.ProjectAssembly
	{
		/// <summary>
		/// Deletes, in one transaction, every element that getColWallMemberNum finds in
		/// doc.ActiveView.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public void UpdateWallNum(Autodesk.Revit.DB.Document doc)
		{
			var collection = this.getColWallMemberNum(doc, doc.ActiveView);
			using (var revitTransaction = new Autodesk.Revit.DB.Transaction(doc, StringTable.StringLookup.SWmYZkA9lr(7964)))
			{
				// The preprocessor is set on the options and the options are applied before Start,
				// so failures raised by the delete reach it; SetClearAfterRollback(true) clears
				// those failures if the transaction rolls back.
				var failOpt = revitTransaction.GetFailureHandlingOptions();
				var myFailures = new CommonBase.MyFailuresPreProcessor();
				failOpt.SetFailuresPreprocessor(myFailures);
				failOpt.SetClearAfterRollback(true);
				revitTransaction.SetFailureHandlingOptions(failOpt);
				revitTransaction.Start();
				doc.Delete(collection);
				revitTransaction.Commit();
			}
		}
		/// <summary>
		/// Returns the ids of elements owned by cur_View whose Name equals a looked-up string;
		/// ElementOwnerViewFilter keeps only view-specific elements, so elements merely visible in
		/// the view are not returned.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public List<Autodesk.Revit.DB.ElementId> getColWallMemberEleList(Autodesk.Revit.DB.Document doc, Autodesk.Revit.DB.View cur_View)
		{
			List<Autodesk.Revit.DB.ElementId> res = new List<Autodesk.Revit.DB.ElementId>();
			Autodesk.Revit.DB.FilteredElementCollector collector = new Autodesk.Revit.DB.FilteredElementCollector(doc);
			Autodesk.Revit.DB.ElementFilter viewFilter = new Autodesk.Revit.DB.ElementOwnerViewFilter(cur_View.Id);
			collector.WherePasses(viewFilter);
			foreach (Autodesk.Revit.DB.Element ele in collector)
			{
				if (ele.Name == StringTable.StringLookup.SWmYZkA9lr(2928))
				{
					res.Add(ele.Id);

				}
			}
			return res;
		}
		/// <summary>
		/// Same scan as getColWallMemberEleList but with a different name; UpdateWallNum deletes
		/// these elements and UpdateColWallNum rewrites them.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public List<Autodesk.Revit.DB.ElementId> getColWallMemberNum(Autodesk.Revit.DB.Document doc, Autodesk.Revit.DB.View cur_View)
		{
			List<Autodesk.Revit.DB.ElementId> res = new List<Autodesk.Revit.DB.ElementId>();
			Autodesk.Revit.DB.FilteredElementCollector collector = new Autodesk.Revit.DB.FilteredElementCollector(doc);
			Autodesk.Revit.DB.ElementFilter viewFilter = new Autodesk.Revit.DB.ElementOwnerViewFilter(cur_View.Id);
			collector.WherePasses(viewFilter);
			foreach (Autodesk.Revit.DB.Element ele in collector)
			{
				if (ele.Name == StringTable.StringLookup.SWmYZkA9lr(2946))
				{
					res.Add(ele.Id);

				}
			}
			return res;
		}
		/// <summary>
		/// Also requires each match to be an AnnotationSymbol, which lets UpdateWallMemberNum treat
		/// every returned id as a label and read its leaders.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public List<Autodesk.Revit.DB.ElementId> getWallMemberNum(Autodesk.Revit.DB.Document doc, Autodesk.Revit.DB.View cur_View)// 获得编号文字标记元素
		{
			List<Autodesk.Revit.DB.ElementId> res = new List<Autodesk.Revit.DB.ElementId>();
			Autodesk.Revit.DB.FilteredElementCollector collector = new Autodesk.Revit.DB.FilteredElementCollector(doc);
			Autodesk.Revit.DB.ElementFilter viewFilter = new Autodesk.Revit.DB.ElementOwnerViewFilter(cur_View.Id);
			collector.WherePasses(viewFilter);
			foreach (Autodesk.Revit.DB.Element ele in collector)
			{
				if (ele.Name == StringTable.StringLookup.SWmYZkA9lr(2968))
				{
					if (ele is Autodesk.Revit.DB.AnnotationSymbol)
					{
						res.Add(ele.Id);
					}
				}
			}
			return res;
		}
		/// <summary>
		/// For each member and each MemRein entry, tries WallEle1, WallEle2, WallEle3 and then
		/// ColumnEle1; the first label found near one of them takes the member type's parameter
		/// value, and the search for that member ends there.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public void UpdateWallMemberNum(Autodesk.Revit.DB.Document doc, Autodesk.Revit.DB.View cur_View)
		{
			var collection = this.getWallMemberNum(doc, doc.ActiveView);
			using (var revitTransaction = new Autodesk.Revit.DB.Transaction(doc, StringTable.StringLookup.SWmYZkA9lr(7984)))
			{
				var failOpt = revitTransaction.GetFailureHandlingOptions();
				var myFailures = new CommonBase.MyFailuresPreProcessor();
				failOpt.SetFailuresPreprocessor(myFailures);
				failOpt.SetClearAfterRollback(true);
				revitTransaction.SetFailureHandlingOptions(failOpt);
				revitTransaction.Start();
				// Member indices start at 1 and run through WallMemberNum_Rev inclusive, so
				// WallMember_Rev needs an entry at that last index.
				for (int i = 1; i <= Floor_Rev[1].WallMemberNum_Rev; i++)
				{
					for (int j = 0; j < Floor_Rev[1].WallMember_Rev[i].MemRein.Count; j++)
					{
						// val keeps the widest padded width seen so far in this entry; WallEle1
						// and WallEle2 build their outlines from it, and the column radius below
						// starts from it.
						double val = 0;
						if (Floor_Rev[1].WallMember_Rev[i].MemRein[j].WallEle1.IfUse)
						{
							// The line is built from the wall line, its end points are scaled by
							// 1/304.8, and it is then passed to ExtrenLength with 50/304.8 before
							// the outline is made.
							CommonBase.PlateLine line = new CommonBase.PlateLine(Floor_Rev[1].WallMember_Rev[i].MemRein[j].WallEle1.WallLine);
							line.StP = line.StP / 304.8;
							line.EndP = line.EndP / 304.8;
							CommonBase.PlateLine.ExtrenLength(ref line, 50.0 / 304.8);
							// For example, a Width of 0.6 gives wid ≈ 0.6 + 0.164 = 0.764, and val
							// becomes the larger of that and any earlier value.
							double wid = Floor_Rev[1].WallMember_Rev[i].MemRein[j].WallEle1.Width + 50.0 / 304.8;
							val = Math.Max(val, wid);
							// GetOutLine turns the line and width into the polygon that the leader
							// end points are tested against.
							var pointList = CommonMethod.EleMath.GetOutLine(line, val);
							int isFind = 0;
							// Labels are tried in collection order and the first one inside the
							// polygon wins.
							for (int loopTag = 0; loopTag < collection.Count; loopTag++)
							{
								Autodesk.Revit.DB.FamilyInstance fi = doc.GetElement(collection[loopTag]) as Autodesk.Revit.DB.FamilyInstance;
								Autodesk.Revit.DB.AnnotationSymbol annot = fi as Autodesk.Revit.DB.AnnotationSymbol;
								// A label matches by where its last leader ends, not by where the
								// label body sits; a label with no leaders is skipped.
								if (annot.GetLeaders().Count == 0) continue;
								CommonBase.PlatePoint pt = new CommonBase.PlatePoint(annot.GetLeaders().Last().End);
								if (CommonBase.PlateLine.IsPointInPolygon(pointList, pt))
								{
									Autodesk.Revit.DB.Element ele = Floor_Rev[1].WallMember_Rev[i].WallMemberType.familyIns;
									// The same looked-up parameter is read as a string from the
									// member type's family instance and written onto the label; if
									// either element lacks that parameter, First() throws.
									annot.GetParameters(StringTable.StringLookup.SWmYZkA9lr(3686)).First().Set(ele.GetParameters(StringTable.StringLookup.SWmYZkA9lr(3686)).First().AsString());
									isFind++;
									break;
								}
							}
							// A match breaks out of the j loop, so the remaining elements of this
							// entry and all later MemRein entries of this member are not tried.
							if (isFind != 0)
							{
								break;
							}
						}
						// Reached only when WallEle1 is unused or matched no label; it follows the
						// same steps as WallEle1.
						if (Floor_Rev[1].WallMember_Rev[i].MemRein[j].WallEle2.IfUse)
						{
							CommonBase.PlateLine line = new CommonBase.PlateLine(Floor_Rev[1].WallMember_Rev[i].MemRein[j].WallEle2.WallLine);
							line.StP = line.StP / 304.8;
							line.EndP = line.EndP / 304.8;
							CommonBase.PlateLine.ExtrenLength(ref line, 50.0 / 304.8);
							double wid = Floor_Rev[1].WallMember_Rev[i].MemRein[j].WallEle2.Width + 50.0 / 304.8;
							val = Math.Max(val, wid);
							var pointList = CommonMethod.EleMath.GetOutLine(line, val);
							int isFind = 0;
							for (int loopTag = 0; loopTag < collection.Count; loopTag++)
							{
								Autodesk.Revit.DB.FamilyInstance fi = doc.GetElement(collection[loopTag]) as Autodesk.Revit.DB.FamilyInstance;
								Autodesk.Revit.DB.AnnotationSymbol annot = fi as Autodesk.Revit.DB.AnnotationSymbol;
								if (annot.GetLeaders().Count == 0) continue;
								CommonBase.PlatePoint pt = new CommonBase.PlatePoint(annot.GetLeaders().Last().End);
								if (CommonBase.PlateLine.IsPointInPolygon(pointList, pt))
								{
									Autodesk.Revit.DB.Element ele = Floor_Rev[1].WallMember_Rev[i].WallMemberType.familyIns;
									annot.GetParameters(StringTable.StringLookup.SWmYZkA9lr(3686)).First().Set(ele.GetParameters(StringTable.StringLookup.SWmYZkA9lr(3686)).First().AsString());
									isFind++;
									break;
								}
							}
							if (isFind != 0)
							{
								break;
							}
						}
						if (Floor_Rev[1].WallMember_Rev[i].MemRein[j].WallEle3.IfUse)
						{
							CommonBase.PlateLine line = new CommonBase.PlateLine(Floor_Rev[1].WallMember_Rev[i].MemRein[j].WallEle3.WallLine);
							line.StP = line.StP / 304.8;
							line.EndP = line.EndP / 304.8;
							CommonBase.PlateLine.ExtrenLength(ref line, 50.0 / 304.8);
							double wid = Floor_Rev[1].WallMember_Rev[i].MemRein[j].WallEle3.Width + 50.0 / 304.8;
							val = Math.Max(val, wid);
							var pointList = CommonMethod.EleMath.GetOutLine(line, wid);
							int isFind = 0;
							for (int loopTag = 0; loopTag < collection.Count; loopTag++)
							{
								Autodesk.Revit.DB.FamilyInstance fi = doc.GetElement(collection[loopTag]) as Autodesk.Revit.DB.FamilyInstance;
								Autodesk.Revit.DB.AnnotationSymbol annot = fi as Autodesk.Revit.DB.AnnotationSymbol;
								if (annot.GetLeaders().Count == 0) continue;
								CommonBase.PlatePoint pt = new CommonBase.PlatePoint(annot.GetLeaders().Last().End);
								if (CommonBase.PlateLine.IsPointInPolygon(pointList, pt))
								{
									Autodesk.Revit.DB.Element ele = Floor_Rev[1].WallMember_Rev[i].WallMemberType.familyIns;
									annot.GetParameters(StringTable.StringLookup.SWmYZkA9lr(3686)).First().Set(ele.GetParameters(StringTable.StringLookup.SWmYZkA9lr(3686)).First().AsString());
									isFind++;
									break;
								}
							}
							if (isFind != 0)
							{
								break;
							}
						}
						if (Floor_Rev[1].WallMember_Rev[i].MemRein[j].ColumnEle1.IfUse)
						{
							// Columns are tested by distance instead of by polygon: the column
							// point is scaled by 1/304.8 and a radius maxV is built around it.
							CommonBase.PlatePoint col = new CommonBase.PlatePoint(Floor_Rev[1].WallMember_Rev[i].MemRein[j].ColumnEle1.Pt.x, Floor_Rev[1].WallMember_Rev[i].MemRein[j].ColumnEle1.Pt.y, Floor_Rev[1].WallMember_Rev[i].MemRein[j].ColumnEle1.Pt.z);
							col = col / 304.8;
							// With val 0, maxV starts at half of 500/304.8 ≈ 0.820. X and Y
							// centre-line lengths of 600 and 400 give xdis ≈ 2.067 (stretched by
							// 1.05) and ydis ≈ 1.312, so half their diagonal ≈ 1.224 replaces it.
							// Adding 200/304.8 ≈ 0.656 gives ≈ 1.880.
							double maxV = Math.Max(val + 250.0 / 304.8, 500.0 / 304.8) / 2.0;
							double xdis = Floor_Rev[1].WallMember_Rev[i].MemRein[j].ColumnEle1.XCenL.GetLineLong() / 304.8 * 1.05;
							double ydis = Floor_Rev[1].WallMember_Rev[i].MemRein[j].ColumnEle1.YCenL.GetLineLong() / 304.8;
							maxV = Math.Max(maxV, Math.Sqrt(xdis * xdis + ydis * ydis) / 2.0);
							maxV += 200.0 / 304.8;
							int isFind = 0;
							for (int loopTag = 0; loopTag < collection.Count; loopTag++)
							{
								Autodesk.Revit.DB.FamilyInstance fi = doc.GetElement(collection[loopTag]) as Autodesk.Revit.DB.FamilyInstance;
								Autodesk.Revit.DB.AnnotationSymbol annot = fi as Autodesk.Revit.DB.AnnotationSymbol;
								if (annot.GetLeaders().Count == 0) continue;
								CommonBase.PlatePoint pt = new CommonBase.PlatePoint(annot.GetLeaders().Last().End);
								// maxV is passed to IsXYSame as the tolerance between the column
								// point and the leader end.
								if (col.IsXYSame(pt, maxV))
								{
									Autodesk.Revit.DB.Element ele = Floor_Rev[1].WallMember_Rev[i].WallMemberType.familyIns;
									annot.GetParameters(StringTable.StringLookup.SWmYZkA9lr(3686)).First().Set(ele.GetParameters(StringTable.StringLookup.SWmYZkA9lr(3686)).First().AsString());
									isFind++;
									break;
								}
							}
							if (isFind != 0)
							{
								break;
							}
						}
					}
				}
				// All label edits commit together; if an exception is thrown first, disposing the
				// started transaction in the using block rolls them back.
				revitTransaction.Commit();
			}
		}
		/// <summary>
		/// Copies a string parameter from each element returned by getColWallMemberEleList onto the
		/// first label from getColWallMemberNum that lies within that element's outline.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public void UpdateColWallNum(Autodesk.Revit.DB.Document doc, Autodesk.Revit.DB.View cur_View)
		{
			var collection = this.getColWallMemberNum(doc, doc.ActiveView);
			var collection2 = this.getColWallMemberEleList(doc, doc.ActiveView);
			using (var revitTransaction = new Autodesk.Revit.DB.Transaction(doc, StringTable.StringLookup.SWmYZkA9lr(8004)))
			{
				var failOpt = revitTransaction.GetFailureHandlingOptions();
				var myFailures = new CommonBase.MyFailuresPreProcessor();
				failOpt.SetFailuresPreprocessor(myFailures);
				failOpt.SetClearAfterRollback(true);
				revitTransaction.SetFailureHandlingOptions(failOpt);
				revitTransaction.Start();
				for (int i = 0; i < collection2.Count; i++)
				{
					var ele = doc.GetElement(collection2[i]);
					// The element must have a LocationCurve whose curve is a Line; its outline
					// width is a looked-up double parameter plus 50/304.8.
					CommonBase.PlateLine line = new CommonBase.PlateLine((ele.Location as Autodesk.Revit.DB.LocationCurve).Curve as Autodesk.Revit.DB.Line);
					double wid = ele.GetParameters(StringTable.StringLookup.SWmYZkA9lr(5666)).First().AsDouble() + 50.0 / 304.8;
					var pointList = CommonMethod.EleMath.GetOutLine(line, wid);
					int isFind = 0;
					for (int loopTag = 0; loopTag < collection.Count; loopTag++)
					{
						Autodesk.Revit.DB.FamilyInstance annot = doc.GetElement(collection[loopTag]) as Autodesk.Revit.DB.FamilyInstance;
						// A label counts as inside if its insertion point, or either of two points
						// 400/304.8 ≈ 1.312 away along +Y or +X, falls in the outline, so a label
						// placed just beside the element can still match.
						CommonBase.PlatePoint col = new CommonBase.PlatePoint((annot.Location as Autodesk.Revit.DB.LocationPoint).Point);
						CommonBase.PlatePoint yup = col + new CommonBase.PlatePoint(0, 1, 0) * 400.0 / 304.8;
						CommonBase.PlatePoint xup = col + new CommonBase.PlatePoint(1, 0, 0) * 400.0 / 304.8;
						if (CommonBase.PlateLine.IsPointInPolygon(pointList, col) || CommonBase.PlateLine.IsPointInPolygon(pointList, yup) || CommonBase.PlateLine.IsPointInPolygon(pointList, xup))
						{
							// Matched labels stay in collection, so a label that lies inside two
							// elements' outlines ends up with the later element's value.
							annot.GetParameters(StringTable.StringLookup.SWmYZkA9lr(3686)).First().Set(ele.GetParameters(StringTable.StringLookup.SWmYZkA9lr(4744)).First().AsString());
							isFind++;
							break;
						}
					}
				}

				revitTransaction.Commit();
			}
		}
	}
}
