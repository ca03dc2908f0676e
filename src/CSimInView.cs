/*
 * Builds a snapshot of one Revit view for wall design from its name, level, columns, walls, labels
 * and wall-detail regions. Each gather method replaces its list and logs any exception, so a
 * failure leaves that list partly filled instead of stopping construction. Columns and walls are
 * deduplicated after collection so near-coincident copies count once.
 */
using Autodesk.Revit.DB;
using System;
using System.Collections.Generic;
using System.Linq;

namespace WallDesign
{
	public class CSimInView
	{
		public View m_view { get; set; }
		public List<CSimWall> m_lisWalls;
		public List<CSimColumn> m_lisColumns;
		public List<CSimLabel> m_lisCSimLabel;
		public List<Autodesk.Revit.DB.Element> m_lisWallDetailElements;
		/// <summary>
		/// Static, so every instance shares it; it is overwritten only when a view finds a matching
		/// region and is never cleared.
		/// </summary>
		public static ElementId m_RegionId;
		public ElementId m_LevelId { get; set; }

		public string m_strName { get; }
		public string m_strElRange { get; set; }
		public bool m_bElRangeCrt { get; set; }

		/// <summary>
		/// SetElRange must follow the assignment of m_strName because it parses that name, and the
		/// gather methods log their own failures while anything thrown before them escapes the
		/// constructor.
		/// </summary>
		public CSimInView( Document doc, View view )
		{
			m_view = view;
			this.m_strName = view.Name;
			SetElRange();
			this.m_LevelId = view.GenLevel.Id;
			GetColumns( doc );
			GetWalls( doc, view );
			GetCSimLabels( doc, view );
			GetWallDetail( doc, view );
		}

		List<CSimColumn> GetColumns( Document doc )
		{
			this.m_lisColumns = new List<CSimColumn>();
			CSimColumn csimColumn = null;

			try
			{
				List<Autodesk.Revit.DB.Element> lisColumns = RevitFuc.GetElements( doc, BuiltInCategory.OST_StructuralColumns, this.m_view ).ToList();

				for ( int i = 0; i < lisColumns.Count; i++ )
				{
					if ( lisColumns[ i ] == null )
					{
						continue;
					}

					csimColumn = new CSimColumn( lisColumns[ i ] );
					this.m_lisColumns.Add( csimColumn );
				}

				// 筛选重复构件,以koa点距离<0.03为精度
				for ( int i = 0; i < this.m_lisColumns.Count; i++ )
				{
					// With the i < j test the earlier column survives and later ones within 0.03
					// of it are removed, and j-- rechecks the index the removal shifted down. With
					// columns at 0, 0.01 and 0.5 on one axis, the second is dropped and the third
					// kept.
					for ( int j = 0; j < this.m_lisColumns.Count; j++ )
					{
						if ( i < j && this.m_lisColumns[ i ].m_xyzLocation.DistanceTo( this.m_lisColumns[ j ].m_xyzLocation ) < 0.03 )
						{
							this.m_lisColumns.RemoveAt( j );
							j--;
						}
					}
				}
			}
			catch ( Exception e )
			{
				LogHelper.WriteLog( "添加当前视图下的柱子时出错！", e );
			}

			return this.m_lisColumns;
		}

		List<CSimWall> GetWalls( Document doc, View m_view )
		{
			this.m_lisWalls = new List<CSimWall>();

			try
			{
				CSimWall csimWall = null;

				// 得到当前视图下的墙
				List<Autodesk.Revit.DB.Element> lisWalls = new FilteredElementCollector( doc, m_view.Id )
					.OfCategory( BuiltInCategory.OST_Walls )
					.OfClass( typeof( Autodesk.Revit.DB.Wall ) ).ToList();

				for ( int i = 0; i < lisWalls.Count; i++ )
				{
					if ( lisWalls[ i ] == null )
					{
						continue;
					}

					csimWall = new CSimWall( lisWalls[ i ], m_view );

					// Walls that CSimWall does not flag as valid are dropped before deduplication.
					if ( csimWall.IfWalid )
					{
						this.m_lisWalls.Add( csimWall );
					}
				}

				// 筛选重复构件,以koa点距离<0.03为精度
				for ( int i = 0; i < this.m_lisWalls.Count; i++ )
				{
					for ( int j = 0; j < this.m_lisWalls.Count; j++ )
					{
						// Same keep-the-earliest rule as for columns, but matching goes through
						// IsSamePlaceWith with a 0.03 tolerance.
						if ( i >= j )
						{
							continue;
						}

						bool isApproxSame = this.m_lisWalls[ i ].IsSamePlaceWith( this.m_lisWalls[ j ], 0.03 );
						if ( isApproxSame )
						{
							this.m_lisWalls.RemoveAt( j );
							j--;
						}
					}
				}
			}
			catch ( Exception e )
			{
				LogHelper.WriteLog( e.Message );
			}

			return this.m_lisWalls;
		}

		List<CSimLabel> GetCSimLabels( Document doc, View view )
		{
			this.m_lisCSimLabel = new List<CSimLabel>();
			try
			{
				CSimLabel csimLabel = null;

				FilteredElementCollector collector = RevitFuc.GetElements( doc, BuiltInCategory.OST_DetailComponents, this.m_view );

				if ( collector != null )
				{
					// Only detail components named exactly "遗留文字" become labels, and the
					// owner-view check below then drops those owned by other views.
					List<Autodesk.Revit.DB.Element> lisTextNotes = ( from Element e in collector where e.Name == "遗留文字" select e ).ToList();

					for ( int i = 0; i < lisTextNotes.Count; i++ )
					{
						csimLabel = new CSimLabel( lisTextNotes[ i ], view );

						if ( csimLabel.OwnerViewId != view.Id )		// 只添加在当前视图下的标签
						{
							continue;
						}

						this.m_lisCSimLabel.Add( csimLabel );
					}
				}
			}
			catch ( Exception e )
			{
				LogHelper.WriteLog( e.Message );
			}

			return this.m_lisCSimLabel;
		}

		List<Autodesk.Revit.DB.Element> GetWallDetail( Document doc, View view )
		{
			try
			{
				// 得到当前视图的填充区域
				this.m_lisWallDetailElements = new List<Autodesk.Revit.DB.Element>();
				// This collector spans the whole document, so the owner-view test in the loop is
				// what limits regions to this view.
				var re = new FilteredElementCollector( doc );
				IList<Autodesk.Revit.DB.Element> regionInfors =
					re.OfCategory( Autodesk.Revit.DB.BuiltInCategory.OST_DetailComponents )
					.OfClass( typeof( Autodesk.Revit.DB.FilledRegion ) ).ToElements();

				if( regionInfors != null || regionInfors.IsEmpty() )
				{
					foreach ( Autodesk.Revit.DB.Element i in regionInfors )
					{
						if ( i.OwnerViewId != view.Id )
						{
							continue;
						}

						if ( i.Name != "造型操纵柄" )
						{
							continue;
						}

						// A region is kept only when both its instance name and its type name
						// match.
						if ( doc.GetElement( i.GetTypeId() ).Name != "墙详图" )
						{
							continue;
						}

						this.m_lisWallDetailElements.Add( i );
					}
				}

				if ( this.m_lisWallDetailElements.Count != 0 )
				{
					// When no region matched, the value set by an earlier instance stays.
					m_RegionId = this.m_lisWallDetailElements.First().GetTypeId();
				}
			}
			catch ( Exception e )
			{
				LogHelper.WriteLog( e.Message );
			}

			return this.m_lisWallDetailElements;
		}

		void SetElRange()
		{
			// Everything before the first "标高" (the floor level of "…标高剪力墙平法施工图") is kept and
			// '^' becomes '~', so "0~3（m）标高剪力墙平法施工图" gives "0~3（m）". A name without it
			// makes IndexOf return -1, Remove throws, and the exception leaves the constructor.
			this.m_strElRange = this.m_strName.Remove( this.m_strName.IndexOf( "标高", StringComparison.Ordinal ) );
			this.m_strElRange = this.m_strElRange.Replace( '^', '~' );
		}
	}
}
