/*
 * Holds the state shared by the dimensioning managers: document, view, dimension type and a map
 * that groups grids by direction. ExistAxis fills that map, and MatchGrid, MatchParallelGrid and
 * DicContainsKey then query it. GetLstReference and GetDimRefAr build the reference arrays used to
 * create dimensions from edges and grids. None of these methods creates the map or sets m_view, so
 * a derived class must set both before calling them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using CommonMethod;
using HYCodeBase.Math;
using HYRevitCode.XYZUtility;
using WallDesign.WallBZ.DimBZ;

namespace WallDesign.DimWallBZ;

public class DimBaseManager
{
	protected Document m_doc;

	protected View m_view;

	/// <summary>
	/// Each key is the direction of the first grid placed in its group, and grids running in the
	/// opposite direction share that key.
	/// </summary>
	protected Dictionary<XYZ, List<Grid>> m_dic_veGrid_lstGrid;

	protected double m_dDisOffset;

	protected double m_dMinLimitDis;

	protected DimensionType m_DimType;

	protected Autodesk.Revit.UI.ExternalCommandData m_commandData;

	protected bool m_bIsDivideBZCommand;

	protected DimBaseManager()
	{
	}

	/// <summary>A manager of the command's document; the view comes with each call.</summary>
	protected DimBaseManager(Autodesk.Revit.UI.ExternalCommandData commandData, Document doc)
	{
		m_commandData = commandData;
		m_doc = doc;
	}

	/// <summary>
	/// Returns the first dimension type in the document whose name equals the looked-up string, or
	/// null if there is none.
	/// </summary>
	protected DimensionType GetDimType()
	{
		string typeName = StringTable.StringLookup.SWmYZkA9lr(3886);
		foreach (Element item in new FilteredElementCollector(m_doc).OfClass(typeof(DimensionType)).ToList())
		{
			if (item.Name.Equals(typeName))
			{
				return item as DimensionType;
			}
		}
		return null;
	}

	/// <summary>
	/// Deletes every dimension and revision cloud owned by the view, not only those created by this
	/// code.
	/// </summary>
	protected void DelDim_Cloud()
	{
		List<Element> dimensions = new FilteredElementCollector(m_doc, m_view.Id).OfClass(typeof(Dimension)).ToList();
		List<Element> clouds = new FilteredElementCollector(m_doc, m_view.Id).OfClass(typeof(RevisionCloud)).ToList();
		List<ElementId> eleIds = new List<ElementId>();
		dimensions.ForEach(delegate(Element element)
		{
			eleIds.Add(element.Id);
		});
		clouds.ForEach(delegate(Element element)
		{
			eleIds.Add(element.Id);
		});
		ElementOperatorUtils.DeleteElements(m_doc, eleIds);
	}

	/// <summary>
	/// Returns false only when the document has no grids. Otherwise it returns true, even if every
	/// grid is curved and none were added to the map.
	/// </summary>
	protected bool ExistAxis()
	{
		List<Grid> grids = new FilteredElementCollector(m_doc).OfClass(typeof(Grid)).Cast<Grid>().ToList();
		if (grids == null || grids.Count == 0)
		{
			return false;
		}
		foreach (Grid item in grids)
		{
			Line line = item.Curve as Line;
			if (line == null)
			{
				continue;
			}
			bool flag = false;
			double tolerance = 0.001;
			foreach (KeyValuePair<XYZ, List<Grid>> pair in m_dic_veGrid_lstGrid)
			{
				// Example: directions (1,0,0) and (-1,0,0) give an angle of π, so both grids land
				// under the same key.
				double angle = pair.Key.AngleTo(line.Direction);
				if (MathUtility.IsEqual(angle, 0.0, tolerance) || MathUtility.IsEqual(angle, System.Math.PI, tolerance))
				{
					m_dic_veGrid_lstGrid[pair.Key].Add(item);
					flag = true;
					break;
				}
			}
			if (!flag)
			{
				m_dic_veGrid_lstGrid.Add(line.Direction, new List<Grid> { item });
			}
		}
		return true;
	}

	/// <summary>
	/// Returns the first group whose key is perpendicular to ve within 0.002, or null if no group
	/// matches.
	/// </summary>
	protected List<Grid> MatchGrid(XYZ ve)
	{
		List<Grid> result = null;
		foreach (KeyValuePair<XYZ, List<Grid>> item in m_dic_veGrid_lstGrid)
		{
			if (XYZUtilityMethod.IsVertical(item.Key, ve, 0.002))
			{
				result = item.Value;
				break;
			}
		}
		return result;
	}

	protected List<Grid> MatchParallelGrid(XYZ ve)
	{
		// Example: in a plan view whose ViewDirection is (0,0,1), a ve of (1,0,0) crosses to
		// (0,1,0). MatchGrid then finds grids perpendicular to (0,1,0), which are the grids
		// parallel to ve.
		XYZ crossDirection = m_view.ViewDirection.CrossProduct(ve);
		return MatchGrid(crossDirection);
	}

	protected bool DicContainsKey(XYZ ve)
	{
		// When there is no match the result is null, and null > 0 evaluates to false.
		return MatchParallelGrid(ve)?.Count > 0;
	}

	/// <summary>
	/// Returns null for no edges or on any exception.
	/// </summary>
	protected ReferenceArray GetLstReference(List<Edge> lstEdge, Grid grid)
	{
		try
		{
			if (lstEdge == null || lstEdge.Count == 0)
			{
				return null;
			}
			Line baseLine = null;
			if (grid != null)
			{
				baseLine = grid.Curve as Line;
			}
			if (baseLine == null)
			{
				baseLine = lstEdge[0].AsCurve() as Line;
			}
			ReferenceArray references = new ReferenceArray();
			foreach (Edge item in lstEdge)
			{
				Line edgeLine = item.AsCurve() as Line;
				if (edgeLine != null)
				{
					XYZ endPoint = edgeLine.GetEndPoint(0);
					// Each straight edge is represented by a short detail curve at its start
					// point, aligned with the grid or, without a grid, with the first edge.
					// Non-line edges are skipped.
					DetailCurve shortCurve = ShortCurveManager.CreateShortCurve(m_view, endPoint, baseLine.Direction, 0.0);
					references.Append(new Reference(shortCurve));
				}
			}
			if (grid != null)
			{
				references.Append(new Reference(grid));
			}
			return references;
		}
		catch (Exception)
		{
			return null;
		}
	}

	/// <summary>
	/// With no grids, only the edges are used. With grids but no edges, every grid is used. With
	/// both, the edges plus the first grid go through GetLstReference, and the remaining grids are
	/// appended after them.
	/// </summary>
	protected ReferenceArray GetDimRefAr(List<Edge> lstEdge, List<Grid> lstGrid)
	{
		ReferenceArray references = null;
		if (lstGrid == null || lstGrid.Count == 0)
		{
			return GetLstReference(lstEdge, null);
		}
		references = new ReferenceArray();
		if (lstEdge == null || lstEdge.Count == 0)
		{
			lstGrid.ForEach(delegate(Grid grid)
			{
				references.Append(new Reference(grid));
			});
		}
		else
		{
			references = GetLstReference(lstEdge, lstGrid[0]);
			for (int i = 1; i < lstGrid.Count; i++)
			{
				references.Append(new Reference(lstGrid[i]));
			}
		}
		return references;
	}
}
