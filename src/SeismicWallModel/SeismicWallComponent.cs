/*
 * Models one wall element for seismic checks. The element constructor reads numeric properties
 * from a '#'-separated parameter text, takes the wall width, and uses the location curve's
 * endpoints, flattened to Z = 0, as the centerline. It also places two anchor points set in from
 * the ends at the level's elevation. The other methods derive geometry from that state: the
 * centerline Line and direction, a location match that ignores endpoint order, the nearer anchor,
 * and the flattened, de-duplicated horizontal edge lines seen in a view. The parameterless
 * constructor sets nothing, so the centerline points must be set before any geometry call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using CommonBase;
using CommonMethod;
using WelviVio.Revit;
using ShapeGeometry;

namespace SeismicWallModel
{
	internal class SeismicWallComponent
	{
		private string uniqueId;

		private Element sourceElement;

		private double baseHeight;

		public double Coefficient { get; set; }

		private double stiffness;

		private double damping;

		private ComponentCalSeismic componentCategory;

		private int seismicGrade;

		/// <summary>
		/// Set only by the element constructor and read by GetNearerAnchorPoint.
		/// </summary>
		private XYZ firstAnchorPoint;

		private XYZ secondAnchorPoint;

		/// <summary>
		/// After the element constructor finishes this holds exactly two points at Z = 0.
		/// GetCenterline reads indexes 0 and 1, and GetDirectionVector reads the first and last
		/// points.
		/// </summary>
		private List<XYZ> centerlinePoints;

		private double wallThickness;

		private string description;

		private DuctSection componentProfile;

		public void SetUniqueId(string value)
		{
			this.uniqueId = value;
		}

		public string GetUniqueId()
		{
			return this.uniqueId;
		}

		public Element GetSourceElement()
		{
			return this.sourceElement;
		}

		public void SetSourceElement(Element value)
		{
			this.sourceElement = value;
		}

		public void SetBaseHeight(double value)
		{
			this.baseHeight = value;
		}

		public double GetBaseHeight()
		{
			return this.baseHeight;
		}

		public void SetStiffness(double value)
		{
			this.stiffness = value;
		}

		public double GetStiffness()
		{
			return this.stiffness;
		}

		public void SetDamping(double value)
		{
			this.damping = value;
		}

		public double GetDamping()
		{
			return this.damping;
		}

		public ComponentCalSeismic GetComponentCategory()
		{
			return this.componentCategory;
		}

		public void SetComponentCategory(ComponentCalSeismic value)
		{
			this.componentCategory = value;
		}

		public int GetSeismicGrade()
		{
			return this.seismicGrade;
		}

		public void SetSeismicGrade(int value)
		{
			this.seismicGrade = value;
		}

		private XYZ GetFirstAnchorPoint()
		{
			return this.firstAnchorPoint;
		}

		private void SetFirstAnchorPoint(XYZ value)
		{
			this.firstAnchorPoint = value;
		}

		private XYZ GetSecondAnchorPoint()
		{
			return this.secondAnchorPoint;
		}

		private void SetSecondAnchorPoint(XYZ value)
		{
			this.secondAnchorPoint = value;
		}

		public List<XYZ> GetCenterlinePoints()
		{
			return this.centerlinePoints;
		}

		public void SetCenterlinePoints(List<XYZ> value)
		{
			this.centerlinePoints = value;
		}

		public double GetWallThickness()
		{
			return this.wallThickness;
		}

		public void SetWallThickness(double value)
		{
			this.wallThickness = value;
		}

		public string GetDescription()
		{
			return this.description;
		}

		public void SetDescription(string value)
		{
			this.description = value;
		}

		public DuctSection GetComponentProfile()
		{
			return this.componentProfile;
		}

		public void SetComponentProfile(DuctSection value)
		{
			this.componentProfile = value;
		}

		/// <summary>
		/// Line.CreateBound throws if the two points are closer than Revit's short-curve tolerance.
		/// </summary>
		public Line GetCenterline()
		{
			return Line.CreateBound(this.GetCenterlinePoints()[0], this.GetCenterlinePoints()[1]);
		}

		/// <summary>
		/// Not normalized, so its length is the centerline length. For example, endpoints (0,0,0)
		/// and (3,4,0) give (3,4,0), of length 5.
		/// </summary>
		public XYZ GetDirectionVector()
		{
			return this.GetCenterlinePoints().Last<XYZ>() - this.GetCenterlinePoints().First<XYZ>();
		}

		public SeismicWallComponent()
		{
		}

		public SeismicWallComponent(Element element, Document document)
		{
			this.SetUniqueId(element.UniqueId);
			this.SetSourceElement(element);
			// The anchors later use this level elevation directly, while the base height adds a
			// fixed 0.2 on top of it.
			double elevation = (document.GetElement(element.LevelId) as Level).Elevation;
			this.SetBaseHeight(elevation + 0.2);
			// The result text is a '#'-separated list that needs at least 11 fields. Field 9 is
			// Coefficient, 10 stiffness, 7 damping, 0 category and 1 grade. With fewer fields the
			// constructor returns early, leaving the centerline points null, so later geometry
			// calls on this object will fail.
			string[] array = RevitElementExtension.GetParameter(element, ProjectGlobals.GetSysPubPara().ProductionTestPlaneRein).AsString().Split(new char[]
			{
				'#'
			});
			if (array.Count<string>() < 11)
			{
				return;
			}
			this.Coefficient = Convert.ToDouble(array[9]);
			this.SetStiffness(Convert.ToDouble(array[10]));
			this.SetDamping(Convert.ToDouble(array[7]));
			this.SetComponentCategory(SeismicWallComponent.ToComponentCategory(Convert.ToInt32(array[0])));
			this.SetSeismicGrade(Convert.ToInt32(array[1]));
			// Expects a Wall whose Location is a LocationCurve; both casts are used without a null
			// check.
			this.SetWallThickness((element as Wall).Width);
			Curve curve = (element.Location as LocationCurve).Curve;
			this.SetCenterlinePoints(new List<XYZ>());
			this.GetCenterlinePoints().Add(curve.GetEndPoint(0));
			this.GetCenterlinePoints().Add(curve.GetEndPoint(1));
			// Flattening to Z = 0 lets MatchesLocation and the view edge lines compare walls
			// regardless of their level.
			this.SetCenterlinePoints(XYZUtils.SetPointZValue(this.GetCenterlinePoints(), 0.0));
			XYZ v = (this.GetCenterlinePoints()[1] - this.GetCenterlinePoints()[0]).Normalize();
			// The threshold is twice the inset used below, so the two insets could never cross. A
			// shorter wall puts both anchors at its midpoint, and a wall three insets long gets
			// anchors one inset in from each end.
			if (this.GetCenterlinePoints()[1].DistanceTo(this.GetCenterlinePoints()[0]) < 2.6246719160104988)
			{
				this.SetFirstAnchorPoint((this.GetCenterlinePoints()[0] + this.GetCenterlinePoints()[1]) / 2.0);
				this.SetSecondAnchorPoint(this.GetFirstAnchorPoint());
			}
			else
			{
				this.SetFirstAnchorPoint(this.GetCenterlinePoints()[0] + v * 1.3123359580052494);
				this.SetSecondAnchorPoint(this.GetCenterlinePoints()[1] - v * 1.3123359580052494);
			}
			// The anchors are raised to the level elevation, while the centerline stays at Z = 0.
			this.SetFirstAnchorPoint(XYZUtils.SetPointZValue(this.GetFirstAnchorPoint(), elevation));
			this.SetSecondAnchorPoint(XYZUtils.SetPointZValue(this.GetSecondAnchorPoint(), elevation));
		}

		/// <summary>
		/// Matches when the endpoints agree in either order, so a reversed wall still matches. The
		/// other wall's points are copied and moved to this centerline's Z first, and each endpoint
		/// distance must be strictly below the tolerance, in Revit internal units.
		/// </summary>
		public bool MatchesLocation(SeismicWallComponent other, double tolerance = 0.03)
		{
			// Both walls must have exactly two points; any other count gives false.
			if (this.GetCenterlinePoints().Count != 2 || other.GetCenterlinePoints().Count != 2)
			{
				return false;
			}
			List<XYZ> list = new List<XYZ>(other.GetCenterlinePoints());
			list = XYZUtils.SetPointZValue(list, this.GetCenterlinePoints()[0].Z);
			return (this.GetCenterlinePoints()[0].DistanceTo(list[0]) < tolerance && this.GetCenterlinePoints()[1].DistanceTo(list[1]) < tolerance) || (this.GetCenterlinePoints()[1].DistanceTo(list[0]) < tolerance && this.GetCenterlinePoints()[0].DistanceTo(list[1]) < tolerance);
		}

		/// <summary>
		/// Collects the straight solid edges the element shows in the view. It keeps only the
		/// horizontal ones, drops them to Z = 0 and removes duplicates. An element with no straight
		/// edges gives an empty list.
		/// </summary>
		public List<Line> GetViewEdgeLines(View view)
		{
			List<Line> list = new List<Line>();
			Options options = new Options();
			options.ComputeReferences = true;
			options.View = view;
			// Every geometry object is cast to Solid; objects that are not solids are skipped.
			foreach (GeometryObject geometryObject in this.GetSourceElement().get_Geometry(options))
			{
				Solid solid = geometryObject as Solid;
				if (solid == null)
				{
					continue;
				}
				foreach (Edge selectedEdge in solid.Edges)
				{
					Line line = selectedEdge.AsCurve() as Line;
					if (line != null)
					{
						list.Add(line);
					}
				}
			}
			if (list.Count == 0)
			{
				return list;
			}
			for (int i = 0; i < list.Count; i++)
			{
				// Edges whose direction has a Z dot product above 0.001 in absolute value count as
				// non-horizontal and are removed. The index steps back after each removal so the
				// next line is not skipped.
				if (Math.Abs(list[i].Direction.DotProduct(XYZ.BasisZ)) > 0.001)
				{
					list.RemoveAt(i);
					i--;
				}
				else
				{
					list[i] = SeismicWallComponent.MoveLineToElevation(list[i], 0.0);
				}
			}
			// After flattening, matching top and bottom outline edges become the same line. This
			// pass keeps the first of any pair that IsSameTwoCurves treats as equal within 0.001,
			// and k steps back after a removal.
			for (int j = 0; j < list.Count - 1; j++)
			{
				for (int k = j + 1; k < list.Count; k++)
				{
					if (CommonMethod.CurveUtils.CurveIntersect.IsSameTwoCurves(list[j], list[k], 0.001))
					{
						list.RemoveAt(k);
						k--;
					}
				}
			}
			return list;
		}

		/// <summary>
		/// Because the comparison is strict, a tie returns the second anchor. For short walls both
		/// anchors are the same point anyway.
		/// </summary>
		public XYZ GetNearerAnchorPoint(XYZ point)
		{
			double num = point.DistanceTo(this.GetFirstAnchorPoint());
			if (num < point.DistanceTo(this.GetSecondAnchorPoint()))
			{
				return this.GetFirstAnchorPoint();
			}
			return this.GetSecondAnchorPoint();
		}

		/// <summary>
		/// Input 0 maps to enum value 5, and 1, 2 and 3 map to the same values. Input 4 and any
		/// other number, negatives included, give 4.
		/// </summary>
		public static ComponentCalSeismic ToComponentCategory(int value)
		{
			if (value == 0)
			{
				return (ComponentCalSeismic)5;
			}
			if (value == 1)
			{
				return (ComponentCalSeismic)1;
			}
			if (value == 2)
			{
				return (ComponentCalSeismic)2;
			}
			if (value == 3)
			{
				return (ComponentCalSeismic)3;
			}
			if (value != 4)
			{
				return (ComponentCalSeismic)4;
			}
			return (ComponentCalSeismic)4;
		}

		/// <summary>
		/// Translates by the Z difference between the target elevation and the line's Origin. For a
		/// horizontal line this puts every point at the target elevation. A null line is returned
		/// unchanged.
		/// </summary>
		public static Line MoveLineToElevation(Line line, double elevation)
		{
			if (line == null)
			{
				return line;
			}
			Transform transform = Transform.CreateTranslation(new XYZ(0.0, 0.0, elevation - line.Origin.Z));
			return ((Curve)line).CreateTransformed(transform) as Line;
		}
	}
}
