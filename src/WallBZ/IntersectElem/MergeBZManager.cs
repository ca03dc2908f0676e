/*
 * Merges, per Revit view, lists of TypesBaseBZ groups whose shade and no-shade linear data overlap
 * along the same element. Each BZZhiChangData is a start BZPoint, a direction VeZhiChang, a length
 * LengthZhiChang and the element guid of CurWallData. MergeBZ walks every pair of groups and
 * passes each pair to MergeTypesBase, which first lets EliminateDisturbBetweenShade compare their
 * shade data; when that reports an interaction the two groups are folded into one merged group,
 * otherwise only their no-shade data are trimmed, extended or dropped. The pairwise helpers
 * classify two collinear entries with WhichCurve and GetZhiChangRelation and then edit lengths,
 * start points, directions and the ZhiChangRelation and MergeData fields in place, so later
 * comparisons see earlier edits and the outer loops rerun a bounded number of times. A few Revit
 * helpers work on FilledRegion elements directly, finding those near a given one through a padded
 * bounding box.
 */
using Autodesk.Revit.DB;
using System;
using System.Collections.Generic;
using System.Linq;
using WallDesign.WallBZ.TypesBZ;

namespace WallDesign.WallBZ.IntersectElem
{
	public class MergeBZManager
	{
		/// <summary>
		///易扰动遮罩区域合并管理类
		/// </summary>
		public MergeBZManager()
		{
		}

		/// <summary>
		/// 对各个视图中的遮罩区域合并相同的
		/// </summary>
		/// <param name="dic_view_lstBZ"></param>
		/// <returns></returns>
		public Dictionary<Autodesk.Revit.DB.View, List<TypesBaseBZ>> MergeBZ(Dictionary<Autodesk.Revit.DB.View, List<TypesBaseBZ>> dic_view_lstBZ)
		{
			// The result holds the same view keys, but each value is the very list taken from the
			// input and merged in place through ref (the inner MergeBZ never reassigns it), so the
			// input dictionary's lists carry the same edits.
			Dictionary<Autodesk.Revit.DB.View, List<TypesBaseBZ>> dic_view_lstBZ_re = new Dictionary<Autodesk.Revit.DB.View, List<TypesBaseBZ>>();
			foreach (KeyValuePair<Autodesk.Revit.DB.View, List<TypesBaseBZ>> item in dic_view_lstBZ)
			{
				List<TypesBaseBZ> lstBZ = item.Value;
				MergeBZ(ref lstBZ);
				dic_view_lstBZ_re.Add(item.Key, lstBZ);
			}
			return dic_view_lstBZ_re;
		}

		/// <summary>
		/// 对各个遮罩区域进行合并，合并相同的
		/// </summary>
		/// <param name="lstBZ"></param>
		/// <param name="nCnt"></param>
		public void MergeBZ(ref List<TypesBaseBZ> lstBZ,int nCnt = 1)
		{
			// bRst collects whether any pair comparison reported a change, merged or not, and
			// decides whether a second pass runs.
			bool bRst = false;
			// Lists with zero or one group skip the loops entirely; otherwise each group i is
			// compared with every later group k.
			for (int i = 0; i < lstBZ.Count - 1; i++)
			{
				for (int k = i + 1; k < lstBZ.Count; k++)
				{
					bool bMergeRst = false;
					// MergeTypesBase may edit both groups' data even when it returns null, so
					// bMergeRst, not the returned value, records that something changed.
					TypesBaseBZ typesBase = MergeTypesBase(lstBZ[i], lstBZ[k], ref bMergeRst);
					bRst = bRst || bMergeRst;
					//执行合并
					if (typesBase != null)
					{
						// After a merge the group at k is removed and the merged group takes slot
						// i; stepping k back makes the group that slid into slot k get compared
						// with the new merged group. Example: [A, B, C] with A and B merging
						// becomes [AB, C], k returns to 1 and AB is then compared with C.
						lstBZ.RemoveAt(k);
						lstBZ[i] = typesBase;
						k--;
						continue;
					}
				}
			}
            // With the default nCnt of 1 the first pass can start one more pass with nCnt 2, and
            // that pass returns here, so at most two passes run.
            if(nCnt > 1)
            {
				return;
            }
			nCnt = nCnt + 1;
			if (bRst)
			{
				MergeBZ(ref lstBZ,nCnt);
			}
		}

		public void MergeShadeRegion(Document doc, ElementId filledRegionId, ref List<FilledRegion> lstFilledRegion, ref List<TypesBaseBZ> lstBZ)
		{
		}

		/// <summary>
		/// Removes only the first list entry whose StrShadeRegionUniqueId equals the element's
		/// UniqueId, then hands the element to the deletion helper whether or not an entry matched.
		/// </summary>
		private void DeleteShadeRegion(Document doc, Element ele, ref List<TypesBaseBZ> lstBZ)
		{
			for (int i = 0; i < lstBZ.Count; i++)
			{
				if (lstBZ[i].StrShadeRegionUniqueId.Equals(ele.UniqueId))
				{
					lstBZ.RemoveAt(i);
					break;
				}
			}
			CommonMethod.ElementOperatorUtils.DeleteElement(doc, ele.Id);
		}

		/// <summary>
		/// 获得指定遮罩区域外扩一定量的盒子范围
		/// </summary>
		/// <param name="filledRegion"></param>
		/// <returns></returns>
		private Outline GetOutlineShadeRegion(FilledRegion filledRegion)
		{
			//该类型的瓦片所有CurveLoop
			List<CurveLoop> lstCurveloop_Tile = filledRegion.GetBoundaries().ToList();
			//该类型瓦片CurveLoops的包围范围
			Outline ol_Tile = null;
			// The box is built from curve endpoints only, so parts of curved edges that bulge past
			// their endpoints are not covered. The region needs at least one boundary curve, since
			// the outline stays null until the first curve is seen.
			foreach (CurveLoop cl in lstCurveloop_Tile)
			{
				foreach (Curve crv in cl)
				{
					XYZ pt_start = crv.GetEndPoint(0);
					XYZ pt_end = crv.GetEndPoint(1);
					//生成outline
					if (ol_Tile == null)
					{
						// The first curve's two endpoints go through ReCalPtMin_Max before the
						// Outline is built from a minimum and a maximum corner; every later
						// endpoint is merged in with AddPoint.
						CommonMethod.XYZUtils.ReCalPtMin_Max(ref pt_start, ref pt_end);
						ol_Tile = new Outline(pt_start, pt_end);
						continue;
					}
					ol_Tile.AddPoint(pt_start);
					ol_Tile.AddPoint(pt_end);
				}
			}
			//扩大ol的范围 让其不会因为位置的突变而无法获得相交的遮罩区域
			XYZ dirAdd = (ol_Tile.MaximumPoint - ol_Tile.MinimumPoint).Normalize();
			// The padding direction is the normalized diagonal from the minimum to the maximum
			// corner, whose components are all zero or positive, so pushing the maximum corner
			// forward and the minimum corner back by 5 mm enlarges the box on every axis that
			// already has extent. An axis with zero extent, such as height for a flat region, gets
			// no padding.
			double moveByMM = HYCodeBase.Math.UnitUtility.MMToFeet(5);
			ol_Tile.AddPoint(ol_Tile.MaximumPoint + dirAdd * moveByMM);
			ol_Tile.AddPoint(ol_Tile.MinimumPoint - dirAdd * moveByMM);
			return ol_Tile;
		}

		/// <summary>
		/// 获得指定的FilledRegion的范围相交的FilledRegion
		/// </summary>
		/// <param name="doc"></param>
		/// <param name="filledRegion"></param>
		/// <returns></returns>
		private List<FilledRegion> GetSameFilledRegion(Document doc, FilledRegion filledRegion)
		{
			//创建BoundingBoxIntersectsFilter过滤器
			BoundingBoxIntersectsFilter bboxFilter = new BoundingBoxIntersectsFilter(GetOutlineShadeRegion(filledRegion));
			//通过bboxFilter获得所有相交的FilledRegion
			List<FilledRegion> lstFilledRegion = new FilteredElementCollector(doc).OfClass(typeof(FilledRegion)).WherePasses(bboxFilter).Cast<FilledRegion>().ToList();
			//去掉指定的FilledRegion
			for (int i = 0; i < lstFilledRegion.Count; i++)
			{
				// The collector also finds the given region itself, so it is removed by integer
				// id; the index steps back after each removal so the element moved into slot i is
				// still checked.
				if (lstFilledRegion[i].Id.IntegerValue == filledRegion.Id.IntegerValue)
				{
					lstFilledRegion.RemoveAt(i);
					i--;
					continue;
				}
				// Regions whose type name equals StrTextManager.OtherStr.str_DimensionMark are
				// dropped as well, leaving only other filled regions near the given one.
				FilledRegionType fRType = doc.GetElement(lstFilledRegion[i].GetTypeId()) as FilledRegionType;
				if (fRType.Name.Equals(StrTextManager.OtherStr.str_DimensionMark))
				{
					lstFilledRegion.RemoveAt(i);
					i--;
					continue;
				}
			}
			return lstFilledRegion;
		}

		/// <summary>
		/// 获得指定文本指
		/// </summary>
		/// <param name="lstTypesBZData"></param>
		private void InverseLstTypesBZData(ref List<TypesBaseBZ> lstTypesBZData)
		{
			for (int i = 0; i < lstTypesBZData.Count - 1; i++)
			{
				TypesBaseBZ typesBase1 = lstTypesBZData[i];
				for (int j = i + 1; j < lstTypesBZData.Count; j++)
				{
					TypesBaseBZ typesBase2 = lstTypesBZData[j];
				}
			}
		}

		/// <summary>
		/// 如果循环到最后都没有找到任何两遮罩区域能合并的，则线条长度变为最大
		/// </summary>
		/// <param name="lstTypesBZData"></param>
		/// <returns></returns>
		private bool FromMoreToLess(ref List<TypesBaseBZ> lstTypesBZData)
		{
			for (int i = 0; i < lstTypesBZData.Count; i++)
			{
			}
			return false;
		}

		/// <summary>
		/// Returns the merged group when the shade comparison between the two groups reports an
		/// interaction, and null otherwise; bRst is set when anything changed. Either way the data
		/// of both groups may have been edited in place.
		/// </summary>
		private TypesBaseBZ MergeTypesBase(TypesBaseBZ typesBaseBZ1, TypesBaseBZ typesBaseBZ2, ref bool bRst)
		{
			TypesBaseBZ typesBaseBZ_Merge = null;
			if (EliminateDisturbBetweenShade(typesBaseBZ1, typesBaseBZ2, ref bRst))
			{
				//如果是一般数据合并生成TypeOtherBZ
				if (typesBaseBZ1 is TypeOneBZ && typesBaseBZ2 is TypeOneBZ)
				{
					// The result type follows a fixed precedence: two TypeOneBZ groups give a new
					// TypeOtherBZ; otherwise a group already marked IsMerge is reused as the
					// result itself and grows in place; otherwise TypeColumnBZ wins over
					// TypeOtherBZ, with the first group checked first for a column and the second
					// first for TypeOtherBZ.
					typesBaseBZ_Merge = new TypeOtherBZ(typesBaseBZ1);
				}
				else if (typesBaseBZ1.IsMerge)
				{
					typesBaseBZ_Merge = typesBaseBZ1;
				}
				else if (typesBaseBZ2.IsMerge)
				{
					typesBaseBZ_Merge = typesBaseBZ2;
				}
				else if (typesBaseBZ1 is TypeColumnBZ)
				{
					typesBaseBZ_Merge = new TypeColumnBZ(typesBaseBZ1);
				}
				else if (typesBaseBZ2 is TypeColumnBZ)
				{
					typesBaseBZ_Merge = new TypeColumnBZ(typesBaseBZ2);
				}
				else if (typesBaseBZ2 is TypeOtherBZ)
				{
					typesBaseBZ_Merge = new TypeOtherBZ(typesBaseBZ2);
				}
				else if (typesBaseBZ1 is TypeOtherBZ)
				{
					typesBaseBZ_Merge = new TypeOtherBZ(typesBaseBZ1);
				}
				//更新typeBaseBZ_merge数据源

				typesBaseBZ_Merge.IsMerge = true;
				// Members of both groups are copied into the result with duplicates skipped, so a
				// group reused from the IsMerge branch only gains members it does not already
				// hold.
				UpDataElemDatas(ref typesBaseBZ_Merge, typesBaseBZ1);
				UpDataElemDatas(ref typesBaseBZ_Merge, typesBaseBZ2);
				// Passing the merged group as both arguments trims its own no-shade data by its
				// own shade data, and MergeNoShadeData likewise joins or removes overlapping
				// no-shade data among its members.
				EliminateDisturbBetweenNoShade(typesBaseBZ_Merge, ref typesBaseBZ_Merge, 1);
				MergeNoShadeData(typesBaseBZ_Merge, typesBaseBZ_Merge);

				bRst = true;
				return typesBaseBZ_Merge;
			}
			else
			{
				// The non-short-circuit | makes every call run even once bRst is true; the four
				// calls trim each group's no-shade data by its own shade data and by the other
				// group's, and the last call then joins or removes overlapping no-shade data
				// across the two groups.
				bRst = bRst | EliminateDisturbBetweenNoShade(typesBaseBZ1, ref typesBaseBZ1, 1);
				bRst = EliminateDisturbBetweenNoShade(typesBaseBZ2, ref typesBaseBZ2, 1) | bRst;
				bRst = EliminateDisturbBetweenNoShade(typesBaseBZ1, ref typesBaseBZ2, 1) | bRst;
				bRst = EliminateDisturbBetweenNoShade(typesBaseBZ2, ref typesBaseBZ1, 1) | bRst;
				//适用于两个line合并只有2个交点的
				bRst = MergeNoShadeData(typesBaseBZ1, typesBaseBZ2) | bRst;
			}

			//不需要合并直接返回null
			return null;
		}

		/// <summary>
		/// 将typesBaseBZOld中含的数据加入typesBaseBZ_new中去
		/// </summary>
		/// <param name="typesBaseBZ_new"></param>
		/// <param name="typesBaseBZOld"></param>
		void UpDataElemDatas(ref TypesBaseBZ typesBaseBZ_new, TypesBaseBZ typesBaseBZOld)
		{
			// Each member of the old group is added unless the new group already holds an equal
			// one. Column members are matched with Equals against column members only; any other
			// member is matched by BZPtLoc against non-column members only, so a column is never
			// treated as a duplicate of a non-column entry.
			foreach (TypesBaseBZ tsOld in typesBaseBZOld.LstTypesBZData)
			{
				bool bHasSame = false;
				for (int i = 0; i < typesBaseBZ_new.LstTypesBZData.Count; i++)
				{
					if (tsOld is TypeColumnBZ)
					{
						TypeColumnBZ column1 = tsOld as TypeColumnBZ;
						if (!(typesBaseBZ_new.LstTypesBZData[i] is TypeColumnBZ))
						{
							continue;
						}
						TypeColumnBZ column2 = typesBaseBZ_new.LstTypesBZData[i] as TypeColumnBZ;
						if (!column1.Equals(column2))
						{
							continue;
						}
						// A duplicate only skips the current member; the old group's remaining
						// members are still checked and added.
						bHasSame = true;
						break;
					}
					if (!(typesBaseBZ_new.LstTypesBZData[i] is TypeColumnBZ))
					{
						if (HYRevitCode.XYZUtility.XYZUtilityMethod.IsEqual(tsOld.BZPtLoc, typesBaseBZ_new.LstTypesBZData[i].BZPtLoc))
						{
							bHasSame = true;
							break;
						}
					}
				}
				//如果没有相同的数据，则更新数据
				if (!bHasSame)
				{
					typesBaseBZ_new.LstTypesBZData.Add(tsOld);
				}
			}
		}

		/// <summary>
		///  盒子相交为0个点，则ChangData相交为线，也属于重复，还有相交为公线的情况
		/// </summary>
		/// <param name="typesBaseBZ1"></param>
		/// <param name="typesBaseBZ2"></param>
		private bool EliminateDisturbBetweenHeses(TypesBaseBZ typesBaseBZ1, TypesBaseBZ typesBaseBZ2)
		{
			return true;
		}

		/// <summary>
		///  去除typesBaseBZ1中有交点数据的数据
		/// </summary>
		/// <param name="zhiChafData"></param>
		/// <param name="lstZhiChangData"></param>
		void EliminateDisturbZhiChang(BZZhiChangData zhiChafData, List<BZZhiChangData> lstZhiChangData)
		{
			if (lstZhiChangData != null)
			{
				int nCntOld = lstZhiChangData.Count;
			}
		}

		/// <summary>
		///  有交点要移除
		///  this删除typesBase的 相应两线相交的影响
		/// </summary>
		/// <param name="typesBaseBZ1"></param>
		/// <param name="typesBaseBZ2"></param>
		/// <param name="bChange"></param>
		/// <returns>有扰动的返回true</returns>
		private bool EliminateDisturbBetweenShade(TypesBaseBZ typesBaseBZ1, TypesBaseBZ typesBaseBZ2, ref bool bChange)
		{
			//获得遮罩区域
			List<BZZhiChangData> lstBZZhiChang011 = typesBaseBZ1.GetLstShadeRegion(typesBaseBZ1);
			List<BZZhiChangData> lstBZZhiChang012 = typesBaseBZ2.GetLstShadeRegion(typesBaseBZ2);

			bool bRst = false;
			// Every shade entry of every member of the first group is compared with every shade
			// entry of every member of the second. Entries of zero length or already marked
			// IsInclude are skipped, as are pairs on different elements.
			foreach (TypesBaseBZ typesBase1 in typesBaseBZ1.LstTypesBZData)
			{
				for (int i = 0; i < typesBase1.LstShadeRegionBZZhiChangData.Count; i++)
				{
					//遮罩区域数据
					BZZhiChangData changData1 = typesBase1.LstShadeRegionBZZhiChangData[i];
					//删除所有相关区域
					foreach (TypesBaseBZ typesBase2 in typesBaseBZ2.LstTypesBZData)
					{
						for (int j = 0; j < typesBase2.LstShadeRegionBZZhiChangData.Count; j++)
						{
							BZZhiChangData changData2 = typesBase2.LstShadeRegionBZZhiChangData[j];
							//长度小于one 不用遮罩
							if (HYCodeBase.Math.MathUtility.IsEqual(changData2.LengthZhiChang, 0) || changData2.ZhiChangRelation == EnumZhiChangRelation.IsInclude)
							{
								continue;
							}
							if (HYCodeBase.Math.MathUtility.IsEqual(changData1.LengthZhiChang, 0) || changData1.ZhiChangRelation == EnumZhiChangRelation.IsInclude)
							{
								continue;
							}
							//不在同一构件上不用处理
							if (GetZhiChangRelation(changData2, changData1) == -2)
							{
								continue;
							}

							//由包含的遮罩区域合并的产生的遮罩区域直接忽略不用处理 `
							bool bRrror = true;
							bool bFengHe = false;
							// When either entry shares a shade region with the other, judged
							// against either group's region list, EliminateDisturb trims or marks
							// the pair and its result is not used; otherwise
							// EliminateDisturbHasNoCommonShadeRegion decides whether the groups
							// interact, and its result alone builds the return value.
							if (changData1.HasOneShadeRegionInTwoZhiChangData(changData2, lstBZZhiChang011, ref bRrror) ||
								changData1.HasOneShadeRegionInTwoZhiChangData(changData2, lstBZZhiChang012, ref bRrror) ||
								changData2.HasOneShadeRegionInTwoZhiChangData(changData1, lstBZZhiChang011, ref bRrror) ||
								changData2.HasOneShadeRegionInTwoZhiChangData(changData1, lstBZZhiChang012, ref bRrror))
							{
								EliminateDisturb(typesBase1, typesBase2, lstBZZhiChang011, lstBZZhiChang012, ref changData1, ref changData2, ref bFengHe);
								// Only TypeOneBZ groups lose entries here: an entry that has
								// shrunk to zero length or been marked IsInclude is removed from
								// its member's list, and j steps back so the next entry is not
								// skipped.
								if (typesBaseBZ2 is TypeOneBZ)
								{
									if (HYCodeBase.Math.MathUtility.IsEqual(changData2.LengthZhiChang, 0) || changData2.ZhiChangRelation == EnumZhiChangRelation.IsInclude)
									{
										typesBase2.LstShadeRegionBZZhiChangData.RemoveAt(j);
										j--;
									}
								}
							}
							else
							{
								bRst |= EliminateDisturbHasNoCommonShadeRegion(typesBase1, typesBase2, ref changData1, ref changData2, ref bFengHe);
								bChange = bChange | bFengHe;

								if (typesBaseBZ2 is TypeOneBZ)
								{
									if (HYCodeBase.Math.MathUtility.IsEqual(changData2.LengthZhiChang, 0) || changData2.ZhiChangRelation == EnumZhiChangRelation.IsInclude)
									{
										typesBase2.LstShadeRegionBZZhiChangData.RemoveAt(j);
										j--;
										bChange = true;
									}
								}
							}

						}
					}
					// The same removal rule applies to the first group's entry once it has been
					// compared with the whole second group, stepping i back.
					if (typesBaseBZ1 is TypeOneBZ)
					{
						if (HYCodeBase.Math.MathUtility.IsEqual(changData1.LengthZhiChang, 0) || changData1.ZhiChangRelation == EnumZhiChangRelation.IsInclude)
						{
							typesBase1.LstShadeRegionBZZhiChangData.RemoveAt(i);
							i--;
						}
					}
				}
			}
			// The return value says whether the groups should be merged; bChange separately
			// reports edits from bFengHe and removals, which MergeBZ uses to decide on another
			// pass.
			return bRst;
		}

		/// <summary>
		/// //如果两个数据变短时，也需要进行以下处理
		/// 用于one中的遮罩数据点不在一起的情况
		/// </summary>
		/// <param name="changData111"></param>
		/// <param name="changData121"></param>
		private void ChangeByColsestPoint(ref BZZhiChangData changData111, ref BZZhiChangData changData121)
		{
			// Splits the overlap between the two entries. Same direction: changData121 runs from
			// its start to the end of changData111, and changData111 is shortened by that amount.
			// Example: changData111 from 0 with length 10 and changData121 from 4, both along +X,
			// give changData121 length 6 and changData111 length 4, so one covers 0–4 and the
			// other 4–10.
			if (HYRevitCode.XYZUtility.XYZUtilityMethod.IsSameDirection(changData121.VeZhiChang, changData111.VeZhiChang))
			{
				//补齐
				XYZ pt1111 = changData111.BZPoint + changData111.VeZhiChang * changData111.LengthZhiChang;
				changData121.LengthZhiChang = CommonMethod.XYZUtils.GetProjectDis(changData121.BZPoint, pt1111, changData121.VeZhiChang);
				changData111.LengthZhiChang = changData111.LengthZhiChang - changData121.LengthZhiChang;
				return;
			}
			// With opposite directions changData121 reaches back to changData111's start, and
			// changData111 then starts where changData121 starts, shortened by the same amount.
			changData121.LengthZhiChang = CommonMethod.XYZUtils.GetProjectDis(changData121.BZPoint, changData111.BZPoint, changData121.VeZhiChang);
			changData111.BZPoint = changData121.BZPoint;
			changData111.LengthZhiChang = changData111.LengthZhiChang - changData121.LengthZhiChang;
		}

		/// <summary>
		/// 共有的两个遮罩区域，合并掉需要合并的线条,修改typesBase中的两个遮罩区域
		/// </summary>
		/// <param name="typesBase1"></param>
		/// <param name="typesBase2"></param>
		/// <returns></returns>
		private bool EliminateDisturb(TypesBaseBZ typesBase1, TypesBaseBZ typesBase2, List<BZZhiChangData> lstBZZhiChang011, List<BZZhiChangData> lstBZZhiChang021,
			ref BZZhiChangData changData111, ref BZZhiChangData changData121, ref bool bFengHe)
		{
			//获得并处理数据
			int nWhichCurve = GetZhiChangRelation(changData121, changData111);
			// The relation is read with changData121 first: -2 different elements, -1 changData111
			// lies within changData121, 3 same extent, 1 changData121 lies within changData111, 2
			// partial overlap, 0 no endpoint of one on the other.
			if (nWhichCurve == -2)
			{
				return false;
			}
			//us one一个合入，主体不变，小的线性数据合并入大的，主体
			if (nWhichCurve == -1 || nWhichCurve == 3)
			{
				// When changData111 lies inside changData121, a TypeOneBZ owner of changData111
				// just has it marked IsInclude; a TypeOneBZ owner of changData121 instead splits
				// the overlap with ChangeByColsestPoint; with neither, both are marked as
				// intersecting and the contained one may be moved past the other's end.
				if (typesBase1 is TypeOneBZ)
				{
					changData111.ZhiChangRelation = EnumZhiChangRelation.IsInclude;
					return false;
				}
				if (typesBase2 is TypeOneBZ)
				{
					ChangeByColsestPoint(ref changData121, ref changData111);
					return false;
				}
				changData111.ZhiChangRelation = EnumZhiChangRelation.Along_Intersect;
				changData121.ZhiChangRelation = EnumZhiChangRelation.Intersect;
				bool bError = true;
				if (changData121.HasOneShadeRegionInTwoZhiChangData(changData121, lstBZZhiChang011, ref bError) ||
					changData121.HasOneShadeRegionInTwoZhiChangData(changData121, lstBZZhiChang021, ref bError))
				{
					ChangeByColsestPointAdd(changData121, ref changData111);
				}
				return true;
			}
			else if (nWhichCurve == 0)
			{
				// Entries with no endpoint on each other are reported as interacting without any
				// edit.
				return true;
			}
			else if (nWhichCurve == 1 || nWhichCurve == 3)
			{
				if (typesBase2 is TypeOneBZ)
				{
					changData121.ZhiChangRelation = EnumZhiChangRelation.IsInclude;
					return false;
				}
				if (typesBase1 is TypeOneBZ)
				{
					ChangeByColsestPoint(ref changData111, ref changData121);
					return false;
				}
				changData121.ZhiChangRelation = EnumZhiChangRelation.Along_Intersect;
				changData111.ZhiChangRelation = EnumZhiChangRelation.Intersect;
				bool bError = true;
				if (changData111.HasOneShadeRegionInTwoZhiChangData(changData121, lstBZZhiChang011, ref bError) ||
					changData111.HasOneShadeRegionInTwoZhiChangData(changData121, lstBZZhiChang021, ref bError))
				{
					ChangeByColsestPointAdd(changData111, ref changData121);
				}
				return true;
			}

			//修改数据 two都被合入one中
			if (typesBase2 is TypeOneBZ)
			{
				// For a partial overlap the TypeOneBZ entry is marked IsInclude and the other
				// entry is lengthened to cover both; with no TypeOneBZ owner nothing changes.
				changData121.ZhiChangRelation = EnumZhiChangRelation.IsInclude;
				ChangeByPtCntUnion(changData121, ref changData111);
			}
			else if (typesBase1 is TypeOneBZ)
			{
				changData111.ZhiChangRelation = EnumZhiChangRelation.IsInclude;
				ChangeByPtCntUnion(changData111, ref changData121);
			}
			return false;
		}

		/// <summary>
		/// 将changData2延长到两个线性数据所有端点中沿其方向最远的点
		/// </summary>
		/// <param name="changData1"></param>
		/// <param name="changData2"></param>
		private void ChangeByPtCntUnion(BZZhiChangData changData1, ref BZZhiChangData changData2)
		{
			// The four endpoints of both entries are sorted along changData2's direction, and
			// changData2 is lengthened to the last one so it covers both. Example: changData2 from
			// 0 to 5 and changData1 from 3 to 9 along +X give changData2 a length of 9.
			List<XYZ> lstPt = new List<XYZ>
			{
				changData1.BZPoint,
				changData1.BZPoint + changData1.VeZhiChang * changData1.LengthZhiChang,
				changData2.BZPoint,
				changData2.BZPoint + changData2.VeZhiChang * changData2.LengthZhiChang
			};
			lstPt = CommonMethod.XYZUtils.SortPointsWithVector(lstPt, changData2.VeZhiChang);
			changData2.LengthZhiChang = CommonMethod.XYZUtils.GetProjectDis(changData2.BZPoint, lstPt[lstPt.Count - 1], changData2.VeZhiChang);
		}

		/// <summary>
		/// changData2的两个端点都在changData1终点之后时，将changData2修改为从changData1终点开始
		/// </summary>
		/// <param name="changData1"></param>
		/// <param name="changData2"></param>
		private void ChangeByColsestPointAdd(BZZhiChangData changData1, ref BZZhiChangData changData2)
		{
			XYZ pt1End = changData1.BZPoint + changData1.VeZhiChang * changData1.LengthZhiChang;
			XYZ pt2End = changData2.BZPoint + changData2.VeZhiChang * changData2.LengthZhiChang;
			// Acts only when both ends of changData2 get location code 2 relative to changData1's
			// end along changData1's direction; any other result leaves changData2 unchanged.
			int nLocStart = CommonMethod.XYZUtils.GetPtAtOtherPtLoc(changData2.BZPoint, pt1End, changData1.VeZhiChang, 0.001);
			int nLocEnd = CommonMethod.XYZUtils.GetPtAtOtherPtLoc(pt2End, pt1End, changData1.VeZhiChang, 0.001);
			if (nLocStart == 2 && nLocEnd == 2)
			{
				// Same direction: changData2 keeps its start, and its length becomes the projected
				// distance between changData1's end and changData2's start. Opposite direction:
				// changData2 is restarted at changData1's end and still reaches its old end point.
				if (HYRevitCode.XYZUtility.XYZUtilityMethod.IsSameDirection(changData1.VeZhiChang, changData2.VeZhiChang))
				{
					changData2.LengthZhiChang = CommonMethod.XYZUtils.GetProjectDis(pt1End, changData2.BZPoint, changData1.VeZhiChang);
					return;
				}
				double dis = CommonMethod.XYZUtils.GetProjectDis(pt1End, pt2End, changData1.VeZhiChang);
				changData2.LengthZhiChang = dis;
				changData2.BZPoint = pt1End;
			}
		}

		/// <summary>
		/// 处理画了一半的遮罩区域，也就是两个TypesBase中shade性质但不是一组的，lineB
		///
		/// </summary>
		/// <param name="typesBaseBZ1"></param>
		/// <param name="typesBaseBZ2"></param>
		/// <param name="nCnt"></param>
		/// <returns></returns>
		private bool EliminateDisturbBetweenNoShade(TypesBaseBZ typesBaseBZ1, ref TypesBaseBZ typesBaseBZ2, int nCnt = 1)
		{
			// bRst drives the repeat passes; bChange, the return value, is set only when a gap
			// between a shade and a no-shade entry is bridged.
			bool bRst = false;
			bool bChange = false;
			// Every shade entry of the first group's members is checked against every no-shade
			// entry of the second group's members, and the two groups may be the same object.
			foreach (TypesBaseBZ typesBase1 in typesBaseBZ1.LstTypesBZData)
			{
				foreach (BZZhiChangData changData1 in typesBase1.LstShadeRegionBZZhiChangData)
				{
					foreach (TypesBaseBZ typesBase2 in typesBaseBZ2.LstTypesBZData)
					{
						for (int i = 0; i < typesBase2.LstNoShadeRegionBZZhiChangData.Count; i++)
						{
							BZZhiChangData changData2 = typesBase2.LstNoShadeRegionBZZhiChangData[i];
							//由包含的遮罩区域合并的产生的遮罩区域直接忽略不用处理 `
							bool bError = true;
							// Pairs sharing a shade region, judged against either member's shade
							// list, are left alone.
							if (changData2.HasOneShadeRegionInTwoZhiChangData(changData1, typesBase1.LstShadeRegionBZZhiChangData, ref bError) ||
								changData2.HasOneShadeRegionInTwoZhiChangData(changData1, typesBase2.LstShadeRegionBZZhiChangData, ref bError) ||
								changData1.HasOneShadeRegionInTwoZhiChangData(changData2, typesBase1.LstShadeRegionBZZhiChangData, ref bError) ||
								changData1.HasOneShadeRegionInTwoZhiChangData(changData2, typesBase2.LstShadeRegionBZZhiChangData, ref bError))
							{
								continue;
							}

							// A TypeColumnBZ group uses WhichCurve_Shade1, which counts points
							// inside the column as lying on the shade line; other groups use
							// WhichCurve_Lines.
							int nWhichCurve_Shade1 = 0;
							if (typesBaseBZ1 is TypeColumnBZ)
							{
								nWhichCurve_Shade1 = WhichCurve_Shade1(typesBaseBZ1 as TypeColumnBZ, changData1, changData2);
							}
							else
							{
								nWhichCurve_Shade1 = WhichCurve_Lines(changData1, changData2);
							}
							// Codes -1 and -2 trim the no-shade entry back by the shade entry, and
							// it is dropped when nothing is left or when either trimmed end leaves
							// its element's WallPath line. For a column, -1 means exactly one end
							// lies on the shade line or inside the column.
							if (nWhichCurve_Shade1 == -1 || nWhichCurve_Shade1 == -2)
							{
								MakeRegionShadeChangDataChange(changData1, ref changData2);
								if (HYCodeBase.Math.MathUtility.IsEqual(changData2.LengthZhiChang, 0))
								{
									typesBase2.LstNoShadeRegionBZZhiChangData.RemoveAt(i);
									i--;
									continue;
								}
								XYZ pt22 = changData2.BZPoint + changData2.VeZhiChang * changData2.LengthZhiChang;
								if (!CommonMethod.XYZUtils.GetPtLocAtLine(changData2.BZPoint, changData2.CurWallData.WallPath as Autodesk.Revit.DB.Line, true, 0.001) ||
									!CommonMethod.XYZUtils.GetPtLocAtLine(pt22, changData2.CurWallData.WallPath as Autodesk.Revit.DB.Line, true, 0.001))
								{
									typesBase2.LstNoShadeRegionBZZhiChangData.RemoveAt(i);
									i--;
									continue;
								}
								bRst = true;
							}
							else if (nWhichCurve_Shade1 == 2 || nWhichCurve_Shade1 == 3)
							{
								// Codes 2 and 3 remove the no-shade entry; for a column, 2 means
								// both of its ends lie on the shade line or inside the column.
								typesBase2.LstNoShadeRegionBZZhiChangData.RemoveAt(i);
								i--;
							}
							else if (nWhichCurve_Shade1 == 4)
							{
								// Code 4 (for a column, neither end is covered) bridges a short
								// gap: when the nearest endpoint distance is above zero and below
								// CalDataManager.SWall001001.int_Num2 millimetres, the no-shade
								// entry is lengthened by that gap.
								double dis_1 = GetMinStaryEnd(changData1, changData2);
								if (!HYCodeBase.Math.MathUtility.IsEqual(dis_1, 0) && HYCodeBase.Math.MathUtility.LessThan(dis_1, HYCodeBase.Math.UnitUtility.MMToFeet(CalDataManager.SWall001001.int_Num2)))
								{
									List<XYZ> lstPt_2 = new List<XYZ>();
									// DataIsContain decides which end of changData2 faces
									// changData1. Example: changData2 from 0 to 4 and changData1
									// from 6 to 10 along +X sort as 0, 4, 6, 10 with changData2's
									// start first, so changData2 keeps its start and grows by the
									// gap of 2 to length 6. Otherwise changData2 is flipped to
									// start at its old end, so the added length grows its other
									// end.
									if (DataIsContain(changData2, changData1, ref lstPt_2))
									{
										changData2.LengthZhiChang = changData2.LengthZhiChang + dis_1;
									}
									else
									{
										changData2.BZPoint = changData2.BZPoint + changData2.VeZhiChang * changData2.LengthZhiChang;
										changData2.VeZhiChang = changData2.VeZhiChang.Negate();
										changData2.LengthZhiChang += dis_1;
									}
									bRst = true;
									bChange = true;
								}
							}
						}
					}
				}
			}
			// With the default nCnt of 1 at most three passes run (nCnt 1, 2 and 3), each further
			// pass starting only when the previous one trimmed or bridged an entry.
			if (nCnt == 3)
			{
				return bChange;
			}
			if (bRst)
			{
				nCnt++;
				EliminateDisturbBetweenNoShade(typesBaseBZ1, ref typesBaseBZ2, nCnt);
			}
			return bChange;
		}

		/// <summary>
		/// 两个TypesBase中非遮罩的线性数据之间的合并，部分重叠的合并，相距很近的连接，被包含的移除
		/// </summary>
		/// <param name="typesBaseBZ1"></param>
		/// <param name="typesBaseBZ2"></param>
		/// <returns></returns>
		private bool MergeNoShadeData(TypesBaseBZ typesBaseBZ1, TypesBaseBZ typesBaseBZ2)
		{
			// Compares every no-shade entry of the first group with every no-shade entry of the
			// second; the two groups may be the same object, so an entry met against itself is
			// skipped by reference.
			bool bRst = false;
			foreach (TypesBaseBZ typesBase1 in typesBaseBZ1.LstTypesBZData)
			{
				for (int i = 0; i < typesBase1.LstNoShadeRegionBZZhiChangData.Count; i++)
				{
					BZZhiChangData changData1 = typesBase1.LstNoShadeRegionBZZhiChangData[i];
					foreach (TypesBaseBZ typesBase2 in typesBaseBZ2.LstTypesBZData)
					{
						for (int j = 0; j < typesBase2.LstNoShadeRegionBZZhiChangData.Count; j++)
						{
							BZZhiChangData changData2 = typesBase2.LstNoShadeRegionBZZhiChangData[j];
							if (object.ReferenceEquals(changData1, changData2))
							{
								continue;
							}
							int nWhichCurve = WhichCurve(changData1, changData2);
							// A partial overlap is merged and the method returns at once. The
							// group-level objects, not the members, are passed on, so
							// MergeNoShadeIntersect's TypeOneBZ checks look at the whole groups,
							// with the second group first.
							if (nWhichCurve == 1)
							{
								MergeNoShadeIntersect(typesBaseBZ2, typesBaseBZ1, ref changData2, ref changData1);
								return true;
							}
							if (nWhichCurve == 2)
							{
								// Entries with no endpoint on each other are joined when their
								// nearest endpoints are closer than
								// CalDataManager.SWall001001.int_Num1 millimetres; entries on
								// different elements get double.MaxValue from GetMinStaryEnd and
								// are never joined.
								double dis_1 = GetMinStaryEnd(changData2, changData1);
								if (HYCodeBase.Math.MathUtility.LessThan(dis_1, HYCodeBase.Math.UnitUtility.MMToFeet(CalDataManager.SWall001001.int_Num1)))
								{
									List<XYZ> lstPt = new List<XYZ>();
									// changData2 grows by the gap plus changData1's length so it
									// reaches the far end of changData1. Example: changData2 from
									// 0 to 4 and changData1 from 6 to 10 give a gap of 2 and a new
									// length of 4 + 2 + 4 = 10. When DataIsContain is false,
									// changData2 is flipped before growing.
									if (DataIsContain(changData2, changData1, ref lstPt))
									{
										changData2.LengthZhiChang += dis_1 + changData1.LengthZhiChang;
										changData1.ZhiChangRelation = EnumZhiChangRelation.IsInclude;
									}
									else
									{
										changData2.BZPoint = changData2.BZPoint + changData2.VeZhiChang * changData2.LengthZhiChang;
										changData2.VeZhiChang = changData2.VeZhiChang.Negate();
										changData2.LengthZhiChang += dis_1 + changData1.LengthZhiChang;
									}
									bRst = true;
								}
							}
							else
							{
								// The Count checks guard against the removal at index i or j
								// having already shrunk the list during this iteration. The loop
								// indexes are stepped back after a removal.
								if (nWhichCurve == 0 && typesBase2.LstNoShadeRegionBZZhiChangData.Count > j)
								{
									typesBase2.LstNoShadeRegionBZZhiChangData.RemoveAt(j);
									if (object.ReferenceEquals(typesBase1.LstNoShadeRegionBZZhiChangData, typesBase2.LstNoShadeRegionBZZhiChangData) && j < i)
									{
										i--;
									}
									j--;
									continue;
								}
								// Otherwise the reverse containment is tested: if changData1 lies
								// within changData2 it is removed and the method returns at once
								// instead of continuing with the removed entry.
								nWhichCurve = WhichCurve(changData2, changData1);
								if (nWhichCurve == 0 && typesBase1.LstNoShadeRegionBZZhiChangData.Count > i)
								{
									typesBase1.LstNoShadeRegionBZZhiChangData.RemoveAt(i);
									return true;
								}
							}
						}
					}
				}
			}
			return bRst;
		}

		/// <summary>
		/// 两个部分重叠的非遮罩线性数据合并，one类型的数据为主体
		/// </summary>
		/// <param name="typesBase1"></param>
		/// <param name="typesBase2"></param>
		/// <param name="changData1"></param>
		/// <param name="changData2"></param>
		private void MergeNoShadeIntersect(TypesBaseBZ typesBase1, TypesBaseBZ typesBase2, ref BZZhiChangData changData1, ref BZZhiChangData changData2)
		{
			// Nothing changes if a TypeOneBZ side's entry has already been marked IsInclude.
			if ((typesBase1 is TypeOneBZ && changData1.ZhiChangRelation == EnumZhiChangRelation.IsInclude) ||
				(typesBase2 is TypeOneBZ && changData2.ZhiChangRelation == EnumZhiChangRelation.IsInclude))
			{
				return;
			}
			// dis12 and dis13 are projected distances from changData1's start to changData2's
			// start and end along changData1; dis21 and dis23 are the same from changData2's
			// start. Taking the larger of a pair stretches an entry to the far end of the other.
			// Example: changData1 from 0 to 6 and changData2 from 4 to 10 along +X give dis12 4
			// and dis13 10, so changData1 becomes length 10.
			XYZ pt1End = changData1.BZPoint + changData1.VeZhiChang * changData1.LengthZhiChang;
			XYZ pt2End = changData2.BZPoint + changData2.VeZhiChang * changData2.LengthZhiChang;
			double dis12 = CommonMethod.XYZUtils.GetProjectDis(changData1.BZPoint, changData2.BZPoint, changData1.VeZhiChang);
			double dis13 = CommonMethod.XYZUtils.GetProjectDis(changData1.BZPoint, pt2End, changData1.VeZhiChang);
			double dis21 = CommonMethod.XYZUtils.GetProjectDis(changData2.BZPoint, changData1.BZPoint, changData2.VeZhiChang);
			double dis23 = CommonMethod.XYZUtils.GetProjectDis(changData2.BZPoint, pt1End, changData2.VeZhiChang);
			// When both groups are TypeOneBZ, or only the second is, changData1 is stretched and
			// changData2 marked IsInclude; when only the first is TypeOneBZ, changData2 is
			// stretched and changData1 marked IsInclude.
			if (typesBase1 is TypeOneBZ)
			{
				if (typesBase2 is TypeOneBZ)
				{
					changData1.LengthZhiChang = dis13;
					if (HYCodeBase.Math.MathUtility.LessThan(dis13, dis12))
					{
						changData1.LengthZhiChang = dis12;
					}
					changData2.ZhiChangRelation = EnumZhiChangRelation.IsInclude;
					return;
				}
				changData2.LengthZhiChang = dis23;
				if (HYCodeBase.Math.MathUtility.LessThan(dis23, dis21))
				{
					changData2.LengthZhiChang = dis21;
				}
				changData1.ZhiChangRelation = EnumZhiChangRelation.IsInclude;
				return;
			}
			if (typesBase2 is TypeOneBZ)
			{
				changData1.LengthZhiChang = dis13;
				if (HYCodeBase.Math.MathUtility.LessThan(dis13, dis12))
				{
					changData1.LengthZhiChang = dis12;
				}
				changData2.ZhiChangRelation = EnumZhiChangRelation.IsInclude;
				return;
			}
			// Without a TypeOneBZ group both entries are marked IsInclude and neither is
			// stretched.
			changData1.ZhiChangRelation = EnumZhiChangRelation.IsInclude;
			changData2.ZhiChangRelation = EnumZhiChangRelation.IsInclude;
		}

		/// <summary>
		/// 在一条直线上不重复两个点是否具有包含关系
		/// </summary>
		/// <param name="data1"></param>
		/// <param name="data2"></param>
		/// <param name="lstPt"></param>
		/// <returns></returns>
		private bool DataIsContain(BZZhiChangData data1, BZZhiChangData data2, ref List<XYZ> lstPt)
		{
			// Sorts the four endpoints along data1's direction. The method returns true when
			// data1's start sorts first or data2's start sorts last, and the sorted points are
			// handed back through lstPt for callers that need the outer ends.
			XYZ pt12 = data1.BZPoint + data1.VeZhiChang * data1.LengthZhiChang;
			XYZ pt22 = data2.BZPoint + data2.VeZhiChang * data2.LengthZhiChang;
			lstPt = new List<XYZ>
			{
				data1.BZPoint,pt12,data2.BZPoint,pt22
			};
			lstPt = CommonMethod.XYZUtils.SortPointsWithVector(lstPt, data1.VeZhiChang);

			if (HYRevitCode.XYZUtility.XYZUtilityMethod.IsEqual(data1.BZPoint, lstPt[0]) || HYRevitCode.XYZUtility.XYZUtilityMethod.IsEqual(data2.BZPoint, lstPt[lstPt.Count - 1]))
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// 获得线性数据的line起点到另一个线性数据line的起点和终点的距离最近的距离
		/// </summary>
		/// <param name="data1"></param>
		/// <param name="data2"></param>
		/// <returns></returns>
		private double GetMinStaryEnd(BZZhiChangData data1, BZZhiChangData data2)
		{
			// Entries on different elements have no shared line, so double.MaxValue keeps them
			// above every gap threshold.
			if (data1.CurWallData.StrCurElem_Guid.Equals(data2.CurWallData.StrCurElem_Guid) == false)
			{
				//不存在公线
				return double.MaxValue;
			}

			XYZ pt11 = data1.BZPoint;
			XYZ pt12 = data1.BZPoint + data1.VeZhiChang * data1.LengthZhiChang;
			XYZ pt21 = data2.BZPoint;
			XYZ pt22 = data2.BZPoint + data2.VeZhiChang * data2.LengthZhiChang;

			// All four end-to-end distances are projected on data1's direction and the smallest is
			// kept. Example: data1 from 0 to 4 and data2 from 6 to 10 along +X, with projected
			// distances 6, 2, 10 and 6, give 2.
			double dis2111 = CommonMethod.XYZUtils.GetProjectDis(pt11, pt21, data1.VeZhiChang);
			double dis2112 = CommonMethod.XYZUtils.GetProjectDis(pt12, pt21, data1.VeZhiChang);
			double dis2212 = CommonMethod.XYZUtils.GetProjectDis(pt11, pt22, data1.VeZhiChang);
			double dis2222 = CommonMethod.XYZUtils.GetProjectDis(pt12, pt22, data1.VeZhiChang);

			double dis1 = dis2111;
			if (HYCodeBase.Math.MathUtility.LessThan(dis2112, dis1))
			{
				dis1 = dis2112;
			}
			if (HYCodeBase.Math.MathUtility.LessThan(dis2212, dis1))
			{
				dis1 = dis2212;
			}
			if (HYCodeBase.Math.MathUtility.LessThan(dis2222, dis1))
			{
				dis1 = dis2222;
			}

			return dis1;
		}

		/// <summary>
		/// 如果两个线性数据存在公共线并且存在包含关系，则传出包含的一个创新产生的线性数据
		/// </summary>
		/// <param name="changData111"></param>
		/// <param name="changData121"></param>
		/// <returns></returns>
		private bool EliminateDisturbHasNoCommonShadeRegion(TypesBaseBZ typesBase1, TypesBaseBZ typesBase2, ref BZZhiChangData changData111, ref BZZhiChangData changData121, ref bool bFengHe)
		{
			// Uses the same relation codes as EliminateDisturb, read with changData121 first; here
			// the cases with no TypeOneBZ owner link the pair through MergeData and mark the
			// containing entry IsInclude_Intersect.
			int nWhichCurve = GetZhiChangRelation(changData121, changData111);
			if (nWhichCurve == -2)
			{
				return false;
			}
			if (nWhichCurve == -1 || nWhichCurve == 3)
			{
				if (typesBase1 is TypeOneBZ)
				{
					changData111.ZhiChangRelation = EnumZhiChangRelation.IsInclude;
					return false;
				}
				if (typesBase2 is TypeOneBZ)
				{
					ChangeByColsestPoint(ref changData121, ref changData111);
					return false;
				}
				//包含公显情况
				changData111.ZhiChangRelation = EnumZhiChangRelation.IsInclude_Intersect;
				changData121.ZhiChangRelation = EnumZhiChangRelation.Intersect;

				// With no TypeOneBZ owner, changData111 lies inside changData121; both are linked
				// through MergeData, and changData121 is cut to the projected distance from its
				// start to changData111's start.
				changData111.MergeData = changData121;
				changData121.MergeData = changData111;

				changData121.LengthZhiChang = CommonMethod.XYZUtils.GetProjectDis(changData121.BZPoint, changData111.BZPoint, changData121.VeZhiChang);
				return true;
			}
			else if (nWhichCurve == 0)
			{
				//被包含是要看哪个是one类型的线性数据
				return DealNoShadeDataIsContainInclude(typesBase1, typesBase2, ref changData111, ref changData121);
			}
			else if (nWhichCurve == 1)
			{
				//通过typesBase判断，one被一方包含可以
				if (typesBase2 is TypeOneBZ)
				{
					changData121.ZhiChangRelation = EnumZhiChangRelation.IsInclude;
					return false;
				}
				if (typesBase1 is TypeOneBZ)
				{
					ChangeByColsestPoint(ref changData111, ref changData121);
					return false;
				}
				changData121.ZhiChangRelation = EnumZhiChangRelation.IsInclude_Intersect;
				changData111.ZhiChangRelation = EnumZhiChangRelation.Intersect;

				changData121.MergeData = changData111;
				changData111.MergeData = changData121;

				// The mirrored case: changData121 lies inside changData111, and changData111 is
				// cut to the projected distance between the two starts.
				changData111.LengthZhiChang = CommonMethod.XYZUtils.GetProjectDis(changData121.BZPoint, changData111.BZPoint, changData121.VeZhiChang);

				return true;
			}

			//不存在相交情况
			bFengHe = CrossIsIntersect(typesBase1, typesBase2, ref changData111, ref changData121);

			// For partial overlaps CrossIsIntersect edits one entry and reports through bFengHe
			// whether it grew. A pair with a TypeOneBZ owner stops there, while two non-TypeOneBZ
			// entries are left unedited, marked Intersect and linked, and the groups are reported
			// as interacting.
			if (typesBase1 is TypeOneBZ || typesBase2 is TypeOneBZ)
			{
				return false;
			}
			changData111.ZhiChangRelation = EnumZhiChangRelation.Intersect;
			changData121.ZhiChangRelation = EnumZhiChangRelation.Intersect;
			changData111.MergeData = changData121;
			changData121.MergeData = changData111;
			return true;
		}

		/// <summary>
		/// 获得共线的两个各自属于两个typesBase的线性数据是否存在包含关系,并更新数据
		/// </summary>
		/// <param name="typesBase1"></param>
		/// <param name="typesBase2"></param>
		/// <param name="changData111"></param>
		/// <param name="changData121"></param>
		/// <returns></returns>
		private bool DealNoShadeDataIsContainInclude(TypesBaseBZ typesBase1, TypesBaseBZ typesBase2, ref BZZhiChangData changData111, ref BZZhiChangData changData121)
		{
			// Joins two disjoint entries only when their nearest endpoints are at most
			// CalDataManager.SWall001001.int_Num0 millimetres apart; farther pairs are left
			// unchanged and false is returned.
			double dis_1 = GetMinStaryEnd(changData121, changData111);
			if (HYCodeBase.Math.MathUtility.Lessthan_Or_Equal(dis_1, HYCodeBase.Math.UnitUtility.MMToFeet(CalDataManager.SWall001001.int_Num0)))
			{
				//判断谁为主体线,合并线性数据
				if (typesBase1 is TypeOneBZ)
				{
					// With a TypeOneBZ first owner, changData121 absorbs changData111 by growing
					// by the gap plus its length, and changData111 is marked IsInclude. When
					// DataIsContain is false but both owners are TypeOneBZ, changData121 is
					// rebuilt from the first to the last sorted endpoint instead.
					List<XYZ> lstPt = new List<XYZ>();
					if (DataIsContain(changData121, changData111, ref lstPt))
					{
						changData121.LengthZhiChang += dis_1 + changData111.LengthZhiChang;
						changData121.ZhiChangRelation = EnumZhiChangRelation.Along_Intersect;
						changData111.ZhiChangRelation = EnumZhiChangRelation.IsInclude;
						return false;
					}
					if (typesBase2 is TypeOneBZ)
					{
						// The length is measured along the old direction before the direction is
						// replaced by the unit vector from the first to the last sorted point, so
						// the new start, length and direction describe the same span.
						changData121.BZPoint = lstPt[0];
						changData121.LengthZhiChang = CommonMethod.XYZUtils.GetProjectDis(lstPt[0], lstPt[lstPt.Count - 1], changData121.VeZhiChang);
						changData121.VeZhiChang = (lstPt[lstPt.Count - 1] - lstPt[0]).Normalize();
						changData121.ZhiChangRelation = EnumZhiChangRelation.Along_Intersect;
						changData111.ZhiChangRelation = EnumZhiChangRelation.IsInclude;
						return false;
					}
					return false;
				}
				// With only the second owner TypeOneBZ, only the contained case is handled, with
				// the roles swapped.
				if (typesBase2 is TypeOneBZ)
				{
					List<XYZ> lstPt = new List<XYZ>();
					if (DataIsContain(changData111, changData121, ref lstPt))
					{
						changData111.LengthZhiChang += dis_1 + changData121.LengthZhiChang;
						changData111.ZhiChangRelation = EnumZhiChangRelation.Along_Intersect;
						changData121.ZhiChangRelation = EnumZhiChangRelation.IsInclude;
						return false;
					}
					return false;
				}
				// Without TypeOneBZ owners the entries are only linked and marked Intersect; this
				// is the only path that returns true.
				changData111.ZhiChangRelation = EnumZhiChangRelation.Intersect;
				changData121.ZhiChangRelation = EnumZhiChangRelation.Intersect;
				changData111.MergeData = changData121;
				changData121.MergeData = changData111;
				return true;
			}
			return false;
		}

		/// <summary>
		///共线的不两两覆盖情况
		///    /-----------/
		///  /-----------/
		///合并相交两个
		/// </summary>
		/// <param name="typesBase1"></param>
		/// <param name="typesBase2"></param>
		/// <param name="changData111"></param>
		/// <param name="changData121"></param>
		/// <returns></returns>
		private bool CrossIsIntersect(TypesBaseBZ typesBase1, TypesBaseBZ typesBase2, ref BZZhiChangData changData111, ref BZZhiChangData changData121)
		{
			//变动最多的数据
			BZZhiChangData changeData = null;
			// changeData is the entry to be edited and changeData2 the other. With both owners
			// TypeOneBZ the first entry is edited; with exactly one TypeOneBZ owner, the entry of
			// the non-TypeOneBZ owner is edited; with none the method does nothing.
			BZZhiChangData changeData2 = null;
			//展示one变动
			if (typesBase1 is TypeOneBZ)
			{
				if (typesBase2 is TypeOneBZ)
				{
					changeData = changData111;
					changeData2 = changData121;
				}
				else
				{
					//变动
					changeData = changData121;
					changeData2 = changData111;
				}
			}
			else
			{
				if (typesBase2 is TypeOneBZ)
				{
					changeData = changData111;
					changeData2 = changData121;
				}
				else
				{
					//都不是不处理
					return false;
				}
			}
			bool bIsZhiChang1 = HYRevitCode.XYZUtility.XYZUtilityMethod.IsSameDirection(changeData.VeZhiChang, changeData2.VeZhiChang);
			XYZ pt1 = changeData.BZPoint + changeData.VeZhiChang * changeData.LengthZhiChang;
			XYZ pt2 = changeData2.BZPoint + changeData2.VeZhiChang * changeData2.LengthZhiChang;
			Autodesk.Revit.DB.Line.CreateBound(changeData.BZPoint, pt1);
			Autodesk.Revit.DB.Line line2222 = Autodesk.Revit.DB.Line.CreateBound(changeData2.BZPoint, pt2);
			//修改数据
			List<XYZ> lstPt = new List<XYZ>
			{
				changeData.BZPoint,changeData2.BZPoint,pt1,pt2
			};
			// The sorted endpoints let a same-direction stretch reach the farthest point of the
			// two entries.
			lstPt = CommonMethod.XYZUtils.SortPointsWithVector(lstPt, changeData.VeZhiChang);
			// If changeData starts outside changeData2, changeData is stretched, to the last
			// sorted endpoint when both point the same way or to changeData2's start when they are
			// opposite, and changeData2 is marked IsInclude. True is returned only when the length
			// grew. Example: changeData from 0 to 6 and changeData2 from 4 to 10 along +X stretch
			// changeData to length 10, so true.
			if (!CommonMethod.XYZUtils.GetPtLocAtLine(changeData.BZPoint, line2222, true, 0.001))
			{
				double overLengthRst = changeData.LengthZhiChang;
				if (bIsZhiChang1)
				{
					changeData.LengthZhiChang = CommonMethod.XYZUtils.GetProjectDis(changeData.BZPoint, lstPt[lstPt.Count - 1], changeData.VeZhiChang);
				}
				else
				{
					changeData.LengthZhiChang = CommonMethod.XYZUtils.GetProjectDis(changeData.BZPoint, changeData2.BZPoint, changeData.VeZhiChang);
				}
				changeData.ZhiChangRelation = EnumZhiChangRelation.Along_Intersect;
				changeData2.ZhiChangRelation = EnumZhiChangRelation.IsInclude;
				//判断overLength
				return HYCodeBase.Math.MathUtility.LessThan(overLengthRst, changeData.LengthZhiChang);
			}

			// If changeData starts on changeData2, changeData2 is trimmed instead: with the same
			// direction it ends at changeData's start; with opposite directions it restarts at
			// changeData's start and keeps its old end. This path returns false.
			if (bIsZhiChang1)
			{
				changeData2.LengthZhiChang = CommonMethod.XYZUtils.GetProjectDis(changeData2.BZPoint, changeData.BZPoint, changeData2.VeZhiChang);
			}
			else
			{
				double chang = CommonMethod.XYZUtils.GetProjectDis(changeData.BZPoint, pt2, changeData2.VeZhiChang);
				changeData2.BZPoint = changeData.BZPoint;
				changeData2.LengthZhiChang = chang;
			}
			return false;
		}

		/// <summary>
		/// 获得共线的两个线性数据存在的关系
		/// </summary>
		/// <param name="changData111"></param>
		/// <param name="changData121"></param>
		/// <returns></returns>
		private int GetZhiChangRelation(BZZhiChangData changData111, BZZhiChangData changData121)
		{
			//没有公共线
			if (changData111.CurWallData.StrCurElem_Guid.Equals(changData121.CurWallData.StrCurElem_Guid) == false)
			{
				// -2 means different elements; the other codes come from WhichCurve in both
				// orders. Example: changData111 from 0 to 10 and changData121 from 2 to 5 give 0
				// one way and 2 the other, so -1 (changData121 inside changData111).
				return -2;
			}
			int loc1 = WhichCurve(changData111, changData121);
			//相交关系
			if (loc1 == 1)
			{
				// One end of changData121 lies on changData111: the result is 1 if changData111
				// fits inside changData121, else 2 for a partial overlap.
				int loc2 = WhichCurve(changData121, changData111);
				if (loc2 == 0)
				{
					return 1;
				}
				return 2;
			}
			//包围情况
			else if (loc1 == 0)
			{
				// 3 when each holds both ends of the other, meaning the same extent; otherwise -1.
				int loc2 = WhichCurve(changData121, changData111);
				if (loc2 == 0)
				{
					//01为同一线
					return 3;
				}
				return -1;
			}
			// Neither end of changData121 lies on changData111, or changData111 is 1 mm or
			// shorter: the result is 0 when changData111's ends are off changData121 as well,
			// otherwise 1.
			int loc3 = WhichCurve(changData121, changData111);
			if (loc3 == 2)
			{
				return 0;
			}
			return 1;
		}

		/// <summary>
		/// 具有公共线的两个线性数据中最大的公共部分
		/// </summary>
		/// <param name="typesBaseBZ1"></param>
		/// <param name="typesBaseBZ2"></param>
		/// <param name="changData11"></param>
		/// <param name="changeData12"></param>
		/// <returns></returns>
		private bool EliminateDisturbBetweenShadeRegionChangData(TypesBaseBZ typesBaseBZ1, TypesBaseBZ typesBaseBZ2, ref BZZhiChangData changData11, ref BZZhiChangData changeData12)
		{
			// Starting from double.MinValue, the first pair with data1 within or partly on data2
			// is always taken, and a later pair replaces it only with a strictly longer overlap
			// from IntervalLength. The ref arguments are only overwritten, so a non-null
			// changData11 passed in also yields true.
			double overLength = double.MinValue;
			foreach (TypesBaseBZ typesBase1 in typesBaseBZ1.LstTypesBZData)
			{
				foreach (BZZhiChangData data1 in typesBase1.LstShadeRegionBZZhiChangData)
				{
					foreach (TypesBaseBZ typesBase2 in typesBaseBZ2.LstTypesBZData)
					{
						foreach (BZZhiChangData data2 in typesBase2.LstShadeRegionBZZhiChangData)
						{
							int nWhichCurve12 = WhichCurve(data2, data1);
							if (nWhichCurve12 == 0 || nWhichCurve12 == 1)
							{
								//获得公共线的距离
								double overLengthBack = IntervalLength(data2, data1);
								if (HYCodeBase.Math.MathUtility.LessThan(overLength, overLengthBack))
								{
									overLength = overLengthBack;
									changData11 = data1;
									changeData12 = data2;
								}
							}
						}
					}
				}
			}
			return changData11 != null;
		}

		/// <summary>
		/// 完成指定的遮罩区域的相交处理后，将相交的区域全部更改，或删除其他无用的线性数据
		/// </summary>
		/// <param name="typesBaseBZ1"></param>
		/// <param name="typesBaseBZ2"></param>
		/// <param name="changData1"></param>
		/// <param name="changData2"></param>
		private void DeleteZhiChangOrUpd(ref TypesBaseBZ typesBaseBZ1, ref TypesBaseBZ typesBaseBZ2, BZZhiChangData changData1, BZZhiChangData changData2)
		{
			//处理第一个的
			for (int i = 0; i < typesBaseBZ1.LstTypesBZData.Count; i++)
			{
				// No-shade entries of the first group lying wholly within changData2 are removed,
				// and partly overlapping ones are trimmed back by changData2; the second group is
				// handled against changData1 the same way. j steps back after a removal so no
				// entry is skipped.
				for (int j = 0; j < typesBaseBZ1.LstTypesBZData[i].LstNoShadeRegionBZZhiChangData.Count; j++)
				{
					BZZhiChangData changData21112 = typesBaseBZ1.LstTypesBZData[i].LstNoShadeRegionBZZhiChangData[j];
					//判断包含关系
					int nWhichCurve1 = WhichCurve(changData2, changData21112);
					if (nWhichCurve1 == 0)
					{
						typesBaseBZ1.LstTypesBZData[i].LstNoShadeRegionBZZhiChangData.RemoveAt(j);
						j--;
					}
					if (nWhichCurve1 == 1)
					{
						MakeRegionShadeChangDataChange(changData2, ref changData21112);
					}
				}
			}

			//处理第二个的
			for (int i = 0; i < typesBaseBZ2.LstTypesBZData.Count; i++)
			{
				for (int j = 0; j < typesBaseBZ2.LstTypesBZData[i].LstNoShadeRegionBZZhiChangData.Count; j++)
				{
					BZZhiChangData changData21212 = typesBaseBZ2.LstTypesBZData[i].LstNoShadeRegionBZZhiChangData[j];
					//判断包含关系
					int nWhichCurve2 = WhichCurve(changData1, changData21212);
					if (nWhichCurve2 == 0)
					{
						typesBaseBZ2.LstTypesBZData[i].LstNoShadeRegionBZZhiChangData.RemoveAt(j);
						j--;
					}
					if (nWhichCurve2 == 1)
					{
						MakeRegionShadeChangDataChange(changData1, ref changData21212);
					}
				}
			}
		}

		/// <summary>
		/// 具有公共线的两个线性数据的位置关系
		/// 0: changData012两端都在changData011上，2: 都不在或没有公共线，1: 部分在
		/// </summary>
		/// <param name="changData011"></param>
		/// <param name="changData012"></param>
		/// <returns></returns>
		private int WhichCurve(BZZhiChangData changData011, BZZhiChangData changData012)
		{
			//没有公共线
			if (changData011.CurWallData.StrCurElem_Guid.Equals(changData012.CurWallData.StrCurElem_Guid) == false)
			{
				// Codes: 2 for different elements or when changData011 is 1 mm or shorter, 0 when
				// both ends of changData012 lie on changData011's segment within 0.001, 1 for
				// exactly one end and 2 for neither.
				return 2;
			}
			//长度小于1mm被忽略
			if (HYCodeBase.Math.MathUtility.Lessthan_Or_Equal(changData011.LengthZhiChang, HYCodeBase.Math.UnitUtility.MMToFeet(1)))
			{
				return 2;
			}
			//主体线
			XYZ pt111 = changData011.BZPoint + changData011.VeZhiChang * changData011.LengthZhiChang;
			Autodesk.Revit.DB.Line line11 = Autodesk.Revit.DB.Line.CreateBound(changData011.BZPoint, pt111);
			//判断包围情况
			bool b1 = CommonMethod.XYZUtils.GetPtLocAtLine(changData012.BZPoint, line11, true, 0.001);
			bool b2 = CommonMethod.XYZUtils.GetPtLocAtLine(changData012.BZPoint + changData012.VeZhiChang * changData012.LengthZhiChang, line11, true, 0.001);
			if (b1 && b2)
			{
				return 0;
			}
			else if (!b1 && !b2)
			{
				return 2;
			}
			return 1;
		}

		/// <summary>
		/// 两个线性数据所在线的位置关系
		/// </summary>
		/// <param name="changData1"></param>
		/// <param name="changData2"></param>
		/// <returns></returns>
		private int WhichCurve_Lines(BZZhiChangData changData1, BZZhiChangData changData2)
		{
			// Returns -4 when the entries are on different elements or either is 1 mm or shorter;
			// otherwise the code comes from GetLinesLoc on the two segments, with changData1's
			// segment first.
			if (changData1.CurWallData.StrCurElem_Guid.Equals(changData2.CurWallData.StrCurElem_Guid) == false)
			{
				return -4;
			}
			if (HYCodeBase.Math.MathUtility.Lessthan_Or_Equal(changData1.LengthZhiChang, HYCodeBase.Math.UnitUtility.MMToFeet(1)))
			{
				return -4;
			}
			if (HYCodeBase.Math.MathUtility.Lessthan_Or_Equal(changData2.LengthZhiChang, HYCodeBase.Math.UnitUtility.MMToFeet(1)))
			{
				return -4;
			}
			XYZ pt2End = changData2.BZPoint + changData2.VeZhiChang * changData2.LengthZhiChang;
			Autodesk.Revit.DB.Line line2 = Autodesk.Revit.DB.Line.CreateBound(changData2.BZPoint, pt2End);
			XYZ pt1End = changData1.BZPoint + changData1.VeZhiChang * changData1.LengthZhiChang;
			return CommonMethod.XYZUtils.GetLinesLoc(Autodesk.Revit.DB.Line.CreateBound(changData1.BZPoint, pt1End), line2);
		}

		/// <summary>
		/// 柱的遮罩线性数据与非遮罩线性数据的位置关系，柱范围内的点也算在遮罩线上
		/// </summary>
		/// <param name="typeColumn"></param>
		/// <param name="changData111"></param>
		/// <param name="changData121"></param>
		/// <returns></returns>
		private int WhichCurve_Shade1(TypeColumnBZ typeColumn, BZZhiChangData changData111, BZZhiChangData changData121)
		{
			//没有公共线
			if (changData111.CurWallData.StrCurElem_Guid.Equals(changData121.CurWallData.StrCurElem_Guid) == false)
			{
				return -4;
			}
			if (HYCodeBase.Math.MathUtility.Lessthan_Or_Equal(changData111.LengthZhiChang, HYCodeBase.Math.UnitUtility.MMToFeet(1)))
			{
				return -4;
			}
			XYZ pt111 = changData111.BZPoint + changData111.VeZhiChang * changData111.LengthZhiChang;
			Autodesk.Revit.DB.Line line11 = Autodesk.Revit.DB.Line.CreateBound(changData111.BZPoint, pt111);
			// The column is found through FindOneChangData; without one the result is -4, like the
			// other early exits.
			LinkElem.LinkColumnData_BZ columnData = FindOneChangData(typeColumn);
			if (columnData == null)
			{
				return -4;
			}
			XYZ pt122 = changData121.BZPoint + changData121.VeZhiChang * changData121.LengthZhiChang;
			// A point counts as covered when it lies on the shade segment or inside the column: 2
			// when both ends of changData121 are covered, -1 when exactly one is, 4 when neither
			// is.
			if (CommonMethod.XYZUtils.GetPtLocAtLine(changData121.BZPoint, line11, false, 0.001) || columnData.IsPtInElem(changData121.BZPoint))
			{
				if (CommonMethod.XYZUtils.GetPtLocAtLine(pt122, line11, false, 0.001) || columnData.IsPtInElem(pt122))
				{
					return 2;
				}
				return -1;
			}
			if (CommonMethod.XYZUtils.GetPtLocAtLine(pt122, line11, false, 0.001) || columnData.IsPtInElem(pt122))
			{
				return -1;
			}
			return 4;
		}

		/// <summary>
		/// 获得交集长度
		/// </summary>
		/// <param name="changData111"></param>
		/// <param name="changData121"></param>
		/// <returns></returns>
		private double IntervalLength(BZZhiChangData changData111, BZZhiChangData changData121)
		{
			// Returns 0 when no end of changData121 lies on changData111. Otherwise each entry
			// contributes the endpoint that lies on the other, and the projected distance between
			// those two points is the overlap. Example: changData111 from 0 to 6 and changData121
			// from 4 to 10 along +X take 4 and 6, an overlap of 2.
			int nWhichCurve = WhichCurve(changData111, changData121);
			if (nWhichCurve == 2)
			{
				return 0;
			}
			Autodesk.Revit.DB.Line line1 = Autodesk.Revit.DB.Line.CreateBound(changData111.BZPoint, changData111.BZPoint + changData111.VeZhiChang * changData111.LengthZhiChang);
			Autodesk.Revit.DB.Line line2 = Autodesk.Revit.DB.Line.CreateBound(changData121.BZPoint, changData121.BZPoint + changData121.VeZhiChang * changData121.LengthZhiChang);
			XYZ pt1 = changData121.BZPoint;
			if (!CommonMethod.XYZUtils.GetPtLocAtLine(pt1, line1, false, 0.001))
			{
				pt1 = changData121.BZPoint + changData121.VeZhiChang * changData121.LengthZhiChang;
			}
			XYZ pt2 = changData111.BZPoint;
			if (!CommonMethod.XYZUtils.GetPtLocAtLine(pt2, line2, false, 0.001))
			{
				pt2 = changData111.BZPoint + changData111.VeZhiChang * changData111.LengthZhiChang;
			}
			double changeLength = CommonMethod.XYZUtils.GetProjectDis(pt1, pt2, changData121.VeZhiChang);
			return changeLength;
		}

		/// <summary>
		/// 获得TypesBase构件数据中的柱数据
		/// </summary>
		/// <param name="one"></param>
		private LinkElem.LinkColumnData_BZ FindOneChangData(TypesBaseBZ one)
		{
			// Returns the first column data in the group's own LstElemData. Failing that, only the
			// first child group is searched, recursively, and a null or empty child list gives
			// null.
			foreach (LinkElem.LinkElemData_BZ item in one.LstElemData)
			{
				if (item is LinkElem.LinkColumnData_BZ)
				{
					return item as LinkElem.LinkColumnData_BZ;
				}
			}
			if (one.LstTypesBZData == null)
			{
				return null;
			}
			foreach (TypesBaseBZ typesBaseBZItem in one.LstTypesBZData)
			{
				return FindOneChangData(typesBaseBZItem);
			}
			return null;
		}

		/// <summary>
		/// 根据changData1去掉changData2中与其重叠的部分
		/// </summary>
		/// <param name="changData1"></param>
		/// <param name="changData2"></param>
		private void MakeRegionShadeChangDataChange(BZZhiChangData changData1, ref BZZhiChangData changData2)
		{
			// Trims changData2 to the part outside changData1. When changData2 starts outside
			// changData1 it is cut where it reaches changData1: at changData1's start when both
			// point the same way, at its end otherwise. Example: changData1 from 0 to 10 and
			// changData2 from -5 along +X with length 8 give changData2 length 5, ending at 0.
			Autodesk.Revit.DB.XYZ pt11 = changData1.BZPoint + changData1.VeZhiChang * changData1.LengthZhiChang;
			Autodesk.Revit.DB.Line line = Autodesk.Revit.DB.Line.CreateBound(changData1.BZPoint, pt11);
			Autodesk.Revit.DB.XYZ pt21 = changData2.BZPoint + changData2.VeZhiChang * changData2.LengthZhiChang;
			Autodesk.Revit.DB.Line line2 = Autodesk.Revit.DB.Line.CreateBound(changData2.BZPoint, pt21);
			//方向是否一样
			bool dirSame = HYRevitCode.XYZUtility.XYZUtilityMethod.IsSameDirection(changData1.VeZhiChang, changData2.VeZhiChang);
			if (!CommonMethod.XYZUtils.GetPtLocAtLine(changData2.BZPoint, line, false, 0.001))
			{
				if (dirSame)
				{
					changData2.LengthZhiChang = CommonMethod.XYZUtils.GetProjectDis(changData2.BZPoint, changData1.BZPoint, changData2.VeZhiChang);
				}
				else
				{
					changData2.LengthZhiChang = CommonMethod.XYZUtils.GetProjectDis(changData2.BZPoint, pt11, changData2.VeZhiChang);
				}
				return;
			}
			// When changData2 starts on changData1, its start moves to changData1's end (same
			// direction) or to changData1's start (opposite direction), and its length reaches its
			// old end point.
			if (dirSame)
			{
				changData2.BZPoint = pt11;
				changData2.LengthZhiChang = CommonMethod.XYZUtils.GetProjectDis(pt11, pt21, changData2.VeZhiChang);
				return;
			}
			//方向相反
			else
			{
				changData2.BZPoint = changData1.BZPoint;
				changData2.LengthZhiChang = CommonMethod.XYZUtils.GetProjectDis(changData2.BZPoint, pt21, changData2.VeZhiChang);
				return;
			}
		}

		/// <summary>
		/// 判断两个线是否相交
		/// </summary>
		/// <param name="desCL"></param>
		/// <param name="sourceCL"></param>
		/// <returns></returns>
		public static bool IsCLIntersect(CurveLoop desCL, CurveLoop sourceCL)
		{
			// Returns true as soon as any curve of one loop has a nonempty intersection result
			// with any curve of the other; only the result array is consulted, not the comparison
			// value Intersect returns.
			foreach (Autodesk.Revit.DB.Curve item in desCL)
			{
				foreach (Autodesk.Revit.DB.Curve item2 in sourceCL)
				{
					Autodesk.Revit.DB.IntersectionResultArray result = null;
					item.Intersect(item2, out result);
					if (result != null)
					{
						if (result.Size != 0)
						{
							return true;
						}
					}
				}
			}
			return false;
		}

		/// <summary>
		/// 将共线的遮罩线性数据分组，获得每组按方向排序的首尾端点坐标
		/// </summary>
		/// <param name="typesBase1"></param>
		/// <returns></returns>
		private static List<List<XYZ>> GetLstCenter(TypesBaseBZ typesBase1)
		{
			// Groups the shade entries of the first child of each member by element guid; each
			// member must have at least one child, since First throws on an empty list.
			List<List<BZZhiChangData>> lstSameCommondLine = new List<List<BZZhiChangData>>();
			foreach (TypesBaseBZ shade2 in typesBase1.LstTypesBZData)
			{
				foreach (BZZhiChangData changDataShade in shade2.LstTypesBZData.First().LstShadeRegionBZZhiChangData)
				{
					bool bHasCom = false;
					for (int i = 0; i < lstSameCommondLine.Count; i++)
					{
						if (lstSameCommondLine[i][0].CurWallData.StrCurElem_Guid.Equals(changDataShade.CurWallData.StrCurElem_Guid))
						{
							lstSameCommondLine[i].Add(changDataShade);
							bHasCom = true;
							break;
						}
					}
					if (!bHasCom)
					{
						lstSameCommondLine.Add(new List<BZZhiChangData>
						{
							changDataShade
						});
					}
				}
			}
			List<List<XYZ>> lstLst = new List<List<XYZ>>();
			foreach (List<BZZhiChangData> list in lstSameCommondLine)
			{
				List<XYZ> ptStart_End = new List<XYZ>();
				//获得起点和终点
				foreach (BZZhiChangData changData1 in list)
				{
					XYZ ptStart = changData1.BZPoint;
					XYZ ptEnd = changData1.BZPoint + changData1.VeZhiChang * changData1.LengthZhiChang;
					ptStart_End.Add(ptStart);
					ptStart_End.Add(ptEnd);
				}
				// Each element's start and end points are sorted along the direction of the first
				// entry in its group, giving one ordered point list per element.
				ptStart_End = CommonMethod.XYZUtils.SortPointsWithVector(ptStart_End, list[0].VeZhiChang);
				lstLst.Add(ptStart_End);
			}
			return lstLst;
		}
	}
}
