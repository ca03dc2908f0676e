/*
 * Runs a Revit command that loads wall settings and then either dimensions the walls of the active
 * view or dimensions filled regions the user picks. When the setting's dimension type is 0,
 * DimWallManager does the work. Otherwise the picked regions are split by type name into two
 * lists, each list is dimensioned through DimBZManager, and all new dimensions are merged.
 * Everything happens inside one transaction that is started before the settings load. Cancelling
 * the pick or any exception rolls that transaction back.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using CommonMethod;
using HYCodeBase.Math;
using WallDesign.WallBZ.DimBZ;

namespace WallDesign.DimWallBZ;

[Transaction(TransactionMode.Manual)]
public class CmdDimWallBZ : IExternalCommand
{
	public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
	{
		UIDocument uiDocument = commandData.Application.ActiveUIDocument;
		Document document = uiDocument.Document;
		try
		{
			TransactionUtil.StartTransaction(document, null);
			CommonWallAssembly.WALL001001 wallData = new CommonWallAssembly.WALL001001();
			wallData.GetRevitModelPath(document, commandData, false);
			// If the settings cannot be loaded, the transaction is rolled back and the command
			// still reports success, so the model is left unchanged.
			if (!wallData.LoadData())
			{
				TransactionUtil.RollBackTransaction();
				return Result.Succeeded;
			}
			// Any value other than 0 takes the filled-region branch below.
			if (wallData.int_DimType == 0)
			{
				DimWallManager dimWallManager = new DimWallManager(commandData, document.ActiveView, false);
				dimWallManager.DimWall();
				TransactionUtil.CommitTransaction(true);
			}
			else
			{
				SelBZFilledRegionFilter filter = new SelBZFilledRegionFilter();
				// Pressing Escape during the rectangle pick raises OperationCanceledException,
				// which the catch below turns into Cancelled.
				List<Element> pickedElements = uiDocument.Selection.PickElementsByRectangle(filter, StringTable.StringLookup.SWmYZkA9lr(17196)).ToList();
				List<FilledRegion> regions = new List<FilledRegion>();
				List<FilledRegion> boundaryRegions = new List<FilledRegion>();
				foreach (Element element in pickedElements)
				{
					FilledRegion filledRegion = element as FilledRegion;
					if (filledRegion != null)
					{
						FilledRegionType regionType = document.GetElement(filledRegion.GetTypeId()) as FilledRegionType;
						// A region whose type cannot be resolved, or whose type name matches
						// neither string, is dropped.
						if (regionType != null && regionType.Name.Equals(StringTable.StringLookup.SWmYZkA9lr(9604)))
						{
							regions.Add(filledRegion);
						}
						else if (regionType != null && regionType.Name.Equals(StringTable.StringLookup.SWmYZkA9lr(14900)))
						{
							boundaryRegions.Add(filledRegion);
						}
					}
				}
				List<Dimension> allDimensions = new List<Dimension>();
				DimBZManager dimBZManager = new DimBZManager(commandData, document);
				// A null or empty result from either creation call adds nothing to the merge list.
				List<Dimension> regionDimensions = dimBZManager.CreateDimensionsForRegions(regions, document.ActiveView);
				if (regionDimensions != null && regionDimensions.Count > 0)
				{
					allDimensions.AddRange(regionDimensions);
				}
				List<Dimension> boundaryDimensions = dimBZManager.CreateDimensionsFromWallBoundaries(boundaryRegions, document.ActiveView);
				if (boundaryDimensions != null && boundaryDimensions.Count > 0)
				{
					allDimensions.AddRange(boundaryDimensions);
				}
				// Both result lists go into one merge call, so dimensions from both kinds of
				// region can be combined with each other.
				MergeDimManager.MergeLstDimension(document.ActiveView, allDimensions, 1);
				TransactionUtil.CommitTransaction(true);
			}
		}
		catch (Autodesk.Revit.Exceptions.OperationCanceledException)
		{
			TransactionUtil.RollBackTransaction();
			return Result.Cancelled;
		}
		catch (Exception ex)
		{
			TransactionUtil.RollBackTransaction();
			message = ex.Message;
			return Result.Failed;
		}
		return Result.Succeeded;
	}
}
