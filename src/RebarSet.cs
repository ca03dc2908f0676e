/*
 * Chooses reinforcing bar diameters for shear wall design and loads the data those choices depend
 * on. ReadCalInfo must run first: it fills the static m_lisRebarDv project diameter list, sorted
 * ascending, and the static wall reader fields. GetBarDTable, GradeBarDTable and GetGrade all look
 * diameters up in that list, so the state is shared by every caller until DisposeStaticData clears
 * it. PreCheck separately confirms, through user dialogs, that the modelling rule table and the
 * active structural models exist. Instance members hold one set's diameter, spacing and grade,
 * while cover and seismic grade are static and shared.
 */
using WelviVio.Controls;
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using CommonMethod;
using HYCodeBase.Math;
using CommonBaseAssembly;
using CommonWallAssembly;
using CommonPlaneAssembly;

namespace WallDesign
{
	public class RebarSet
	{
		/// <summary>
		/// Cover is static, so a change made through rnfrCover applies to every RebarSet at once.
		/// </summary>
		private static int m_CoverT = 20;
        public static int rnfrCover { get => m_CoverT; set => m_CoverT = value; }
		public double barD { get => m_barD; set => m_barD = value; }
		public int barSpace { get => m_barSpace; set => m_barSpace = value; }
		public int barGrade { get => m_barGrade; set => m_barGrade = value; }
        private double m_barD = 8;
		private int m_barSpace = 200;
		private int m_barGrade = 3;
		/// <summary>
		/// Static grade read by GetBarD; one assignment changes the result of GetBarD for all
		/// instances.
		/// </summary>
		public static int barSmcGrade { get => m_SmcGrade; set => m_SmcGrade = value; }
		private static int m_SmcGrade = 3;

		#region 分角筋的最大间距
		/// <summary>
		/// 分角筋的最大间距
		/// </summary>
		public const double c_dMaxSpaceForPoint300 = 300;
		/// <summary>
		/// Each limit is kept in millimetres and exposed in feet through UnitUtility.MMToFeet,
		/// recomputed on every read.
		/// </summary>
		public static double MaxSpaceForPointFeet300 => UnitUtility.MMToFeet(c_dMaxSpaceForPoint300);
		/// <summary>
		/// 分角筋的最大间距
		/// </summary>
		public const double c_dMaxSpaceForPoint260 = 260;
		public static double MaxSpaceForPointFeet260 => UnitUtility.MMToFeet(c_dMaxSpaceForPoint260);
		/// <summary>
		/// 分角筋的最大间距
		/// </summary>
		public const double c_dMaxSpaceForPoint210 = 210;
		public static double MaxSpaceForPointFeet210 => UnitUtility.MMToFeet(c_dMaxSpaceForPoint210);
		/// <summary>
		/// 分角筋的最大间距
		/// </summary>
		public const double c_dMaxSpaceForPoint160 = 160;
		public static double MaxSpaceForPointFeet160 => UnitUtility.MMToFeet(c_dMaxSpaceForPoint160);
		/// <summary>
		/// 分角筋的最小间距
		/// </summary>
		public const double c_dMinSpaceForPoint = 150;
		public static double MinSpaceForPointFeet => UnitUtility.MMToFeet(c_dMinSpaceForPoint);
		#endregion


		
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public double GetBarD()
		{
			// Maps the shared grade to a diameter and writes it into this instance's barD,
			// overwriting any diameter set earlier: grades 1 and 2 give 16, 3 gives 14, and 4 or
			// any other value gives 12.
			switch (barSmcGrade)
			{
				case 1:
				case 2:
					barD = 16;
					break;
				case 3:
					barD = 14;
					break;
				case 4:
					barD = 12;
					break;
				default:
					barD = 12;
					break;
			}
			return barD;
		}
		
		
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public int GetBarG(int yield)
		{
			// Yields below 270 are raised to 270 and map to 1. Only exact 300, 360 and 435 give 2,
			// 3 and 4; anything else, such as 400 or 500, falls back to 3.
			if (yield < 270)
			{
				yield = 270;
			}
			int result;
			switch (yield)
			{
				case 270:
					result = 1;
					break;
				case 300:
					result = 2;
					break;
				case 360:
					result = 3;
					break;
				case 435:
					result = 4;
					break;
				default:
					result = 3;
					break;
			}
			return result;
		}

		/// <summary>
		/// 返回配筋表中对应直径索引，index是级别的增加或减少值
		/// </summary>
		/// <param name="value"></param>
		/// <param name="index"></param>
		/// <returns></returns>
		public static int GetBarDTable(double value, int index, out bool IFJtpstn)
		{
			IFJtpstn = false;
			// The value is rounded up before lookup, so 10.3 is searched as 11.
			double num = Math.Ceiling(value);

            // 如果配筋表为空，则返回-1
            if (m_lisRebarDv == null || m_lisRebarDv.Count == 0)
			{
                IFJtpstn = true;
                return -1;
            }

            // 如果在配筋表中与配筋表值相同则返回配筋表中该值
            if (m_lisRebarDv.Contains((int)num))
			{
				// An exact match is shifted by index positions and clamped to the list ends: with
				// [8,10,12,14], value 12 and index 2, position 4 is past the end, so 14 is
				// returned.
				int index2 = m_lisRebarDv.ToList().IndexOf((int)num) + index;
				if (index2 >= 0 && index2 < m_lisRebarDv.Count)
				{
					return m_lisRebarDv[index2];
				}
				else if (index2 < 0)
				{
					return m_lisRebarDv[0];
				}
				return m_lisRebarDv[m_lisRebarDv.Count - 1];
			}

            // 计算本身配筋表值与随配筋表不同的直径
			else if (m_lisRebarDv.Min() < (int)num && m_lisRebarDv.Max() > (int)num)
			{
				// Between the limits, the first entry larger than the value is the base position.
				// With [8,10,12,14] and value 10.3, num 11 stops at 12 (position 2), and index 1
				// gives 14. Starting at 1 is enough because entry 0 is the minimum, which is
				// already below the value.
				for (int i = 1; i < m_lisRebarDv.Count; i++)
				{
					if ((int)num < m_lisRebarDv[i])
					{
						int index3 = i + index;
						if (index3 >= 0 && index3 < m_lisRebarDv.Count)
						{
							return m_lisRebarDv[index3];
						}
						else if (index3 < 0)
						{
							return m_lisRebarDv[0];
						}
						return m_lisRebarDv[m_lisRebarDv.Count - 1];
					}
				}
				return -1;
			}
			else
            {
                // 如果计算的值小于配筋表里的最小值则返回配筋表最小值
                if (m_lisRebarDv.Min() > (int)num)
                {
                    return m_lisRebarDv[0];
                }
                IFJtpstn = true;
                // 大于最大值则返回最大值
                return m_lisRebarDv[m_lisRebarDv.Count - 1];
			}
		}

		#region 剪力墙读取计算书
			/// <summary>
			/// 读取测试的墙柱表
			/// </summary>
		public static System.Collections.Generic.List<int> m_lisRebarDv = null;
		public static void ReadCalInfo(Document doc, ExternalCommandData commandData)
		{
			// On success, the wall-column reader's list_Num0 becomes m_lisRebarDv and is sorted
			// ascending in place, which the first and last entry logic of the lookups depends on.
			// If the path or the load fails, m_lisRebarDv keeps its previous value.
			SWall001001 = new WALL001001();
			if (SWall001001.GetRevitModelPath(doc, commandData, true))
			{
				if (SWall001001.LoadData())
				{
					m_lisRebarDv = SWall001001.list_Num0;
					m_lisRebarDv.Sort((int b, int d) => { 
						return b.CompareTo(d); }
						); //升序
				}
				else
				{
					HYMessageBox.Show("三墩子路测试:");
				}
			}
			// The second reader is tried whatever the first one did, and it fills the shared
			// CSimWallViewData.WallInfos list with its plot floor entries.
			SWall001002 = new WALL001002();
			if (SWall001002.GetRevitModelPath(doc, commandData, true))
			{
				if (SWall001002.LoadData())
				{
					CSimWallViewData.WallInfos = SWall001002.PlotFloorList.ToList<WallPlotFloorInfo>();
				}
				else
				{
					HYMessageBox.Show("三墩子路测试:");
				}
			}
		}

		/// <summary>
		/// 准备，配筋计算完毕之后，选中某个墙类型，进行混凝土设计。
		/// </summary>
		/// <param name="commandData"></param>
		/// <param name="doc"></param>
		/// <returns></returns>
		public static bool PreCheck(Autodesk.Revit.UI.ExternalCommandData commandData, Autodesk.Revit.DB.Document doc)
		{
			// Returns false when the model path cannot be resolved or the user cancels a dialog.
			// Otherwise it returns true, including after running a creation command, whose outcome
			// is not checked here.
			var preWall = new PLANE001001();
			if (!preWall.GetRevitModelPath(doc, commandData, false))
			{
				return false;
			}
			//建模规则表
			preWall.LoadModelRelateData(false);
			if (preWall.ModelRelate != null &&
				preWall.ModelRelate.Count > 0)
			{
				//墙、柱、梁、板
				for (int i = 0; i < preWall.ModelRelate.Count; i++)
				{
					// Only the first active entry with a missing model triggers a prompt; the
					// break after it skips the remaining entries.
					if (preWall.ModelRelate[i].IfActiv)
					{
						if (!CommonMethod.Function.IfModelExist(doc, preWall.ModelRelate[i].ModelId))
						{
							TaskDialog pass = new TaskDialog("选择")
							{
								TitleAutoPrefix = false,
								MainContent = "当前工程不存在结构模型文件,是否要进行创建。"
							};
							pass.AddCommandLink(TaskDialogCommandLinkId.CommandLink1, "点击确认创建结构模型文件");
							pass.AddCommandLink(TaskDialogCommandLinkId.CommandLink2, "点击取消退出当前操作");
							if (pass.Show() == TaskDialogResult.CommandLink1)
							{
								var ss = new PlaneDesign.ModelUpdate();
								string ee = string.Empty;
								Autodesk.Revit.DB.ElementSet set = null;
								ss.Execute(commandData, ref ee, set);
							}
							else
							{
								return false;
							}
							break;
						}
					}
				}
			}
			else
			{
				// With no modelling rule entries at all, the user is offered the ModelRelate
				// command to create the table.
				TaskDialog pass = new TaskDialog("选择")
				{
					TitleAutoPrefix = false,
					MainContent = "当前工程未创建建模规则表,是否要进行创建。"
				};
				pass.AddCommandLink(TaskDialogCommandLinkId.CommandLink1, "点击确认创建建模规则表");
				pass.AddCommandLink(TaskDialogCommandLinkId.CommandLink2, "点击取消退出当前操作");
				if (pass.Show() == TaskDialogResult.CommandLink1)
				{
					var ss = new PlaneDesign.ModelRelate();
					string ee = string.Empty;
					Autodesk.Revit.DB.ElementSet set = null;
					ss.Execute(commandData, ref ee, set);
				}
				else
				{
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// 销毁
		/// </summary>
		public static void DisposeStaticData()
		{
			// After this, lookups that use m_lisRebarDv need ReadCalInfo to run again.
			SWall001001 = null;
			SWall001002 = null;
			m_lisRebarDv = null;
		}

		#endregion

		#region 配筋表
		/// <summary>
		/// 标准钢筋集
		/// </summary>
		public static int[] HoopBarDTableStad = new int[]
{
			8, 10, 12, 14, 16, 18, 20, 22, 25
};

		/// <summary>
		/// 钢筋级别
		/// </summary>
		/// <param name="barD">钢筋直径</param>
		///<param name="grade">级别加减数</param>
		///<returns>钢筋直径</returns>
		///<returns>钢筋已超出上下限则返回-1</returns>
		public static int GradeBarDTable(int barD, int grade)
		{
			int TableIndex = 0;//直径下标
			// Diameters outside 8 to 25 return -1. A diameter inside that range but not in the
			// table is rounded up to the next standard size, so 13 becomes 14 at position 3.
			if (HoopBarDTableStad.First() <= barD && HoopBarDTableStad.Last() >= barD)
			{
				if (HoopBarDTableStad.Contains(barD))
				{
					TableIndex = Array.IndexOf(HoopBarDTableStad, barD);
				}
				else
				{
					for (int i = 0; i < HoopBarDTableStad.Length; i++)
					{
						if (barD < HoopBarDTableStad[i])
						{
							barD = HoopBarDTableStad[i];
							TableIndex = i;
							break;
						}
					}
				}
			}
			else
			{
				return -1;
			}

			// Grade steps are clamped to the table ends rather than failing: 13 with grade 1 gives
			// position 4, diameter 16, and 25 with grade 2 stays 25.
			int grade_Index = TableIndex + grade;
			if (grade_Index < 0)
			{
				grade_Index = 0;
			}
			else if (grade_Index > HoopBarDTableStad.Length - 1)
			{
				grade_Index = HoopBarDTableStad.Length - 1;
			}
			int tBarD = HoopBarDTableStad[grade_Index];
			//执行配筋表对比
			if (m_lisRebarDv.Contains(tBarD))
			{
				return tBarD;
			}
			else
			{
				// Takes the first larger entry of the sorted project table; when none is larger
				// the graded standard value is kept.
				for (int i = 0; i < m_lisRebarDv.Count; i++)
				{
					if (tBarD < m_lisRebarDv[i])
					{
						tBarD = m_lisRebarDv[i];
						TableIndex = i;
						break;
					}
				}
			}
			return tBarD;
		}

		/// <summary>
		/// 获取钢筋在等级表中的下标索引
		/// </summary>
		/// <param name="barD"></param>
		/// <returns></returns>
		public static int[] GetGrade(double barD)
		{
			// The diameter is truncated, not rounded, so 12.7 is searched as 12. Slot 0 holds its
			// standard table position and slot 1 its project list position, each -1 when absent;
			// 12 with project list [10,12,18] gives [2, 1].
			int[] result = new int[2];
			int barD_2 = (int)barD;
			if (HoopBarDTableStad.Contains(barD_2))
			{
				result[0] = Array.IndexOf(HoopBarDTableStad, barD_2);
			}
			else
			{
				result[0] = -1;
			}

			if (m_lisRebarDv.Contains(barD_2))
			{
				result[1] = m_lisRebarDv.IndexOf(barD_2);
			}
			else
			{
				result[1] = -1;
			}

			return result;
		}
		#endregion

		#region 读取计算书
		// 摘要:
		//     墙柱表
		public static WALL001001 SWall001001 = null;//墙柱表
		// 摘要:
		//     墙、梁图表
		public static WALL001002 SWall001002 = null;//墙梁图
		#endregion

		/// <summary>
		/// Steel grade names indexed from 0, where entry 0 means no grade is used.
		/// </summary>
		public static string[] SteelGrade = new string[]
		{
			"不采用",
			"HPB235",
			"HRB335",
			"HRB400"
		};

		
	}
}
