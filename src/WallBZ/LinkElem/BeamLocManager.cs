/*
 * Returns a beam's location curve unchanged, read from its LocationCurve.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using HongYe.Revit;
using System.Runtime.CompilerServices;


namespace WallDesign.WallBZ.LinkElem;

public class BeamLocManager
{
	[MethodImpl(MethodImplOptions.NoInlining)]
	public static Curve CalBeamLocByPlan(Element beam)
	{
		// Input that is not a FamilyInstance with a curve location yields null and throws on the
		// following dereference.
		FamilyInstance beam2 = beam as FamilyInstance;
		LocationCurve locationCurve = beam2.Location as LocationCurve;
		Curve val = locationCurve.Curve;
		beam.GetParameter(unchecked((BuiltInParameter)(-1152361))).AsInteger();
		return val;
	}
}
