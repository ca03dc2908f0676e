using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

namespace CommonMethod.GeoPublic
{
    /// <summary>The faces of an element's solids.</summary>
    public static class ElementSolidManager
    {
        /// <summary>
        /// The element's top face: of the planar faces of its solids (in family instances too)
        /// whose normal points straight up, the highest. Null when it has none.
        /// </summary>
        public static PlanarFace GetUpNormalFace(Element element)
        {
            GeometryElement geometry = element?.get_Geometry(new Options { ComputeReferences = true });
            if (geometry == null)
                return null;
            return Solids(geometry)
                .SelectMany(s => s.Faces.Cast<Face>())
                .OfType<PlanarFace>()
                .Where(f => f.FaceNormal.Normalize().DotProduct(XYZ.BasisZ) > 1 - 1e-6)
                .OrderByDescending(Height)
                .FirstOrDefault();
        }

        /// <summary>
        /// The curves of one edge loop of the element's top face (GetUpNormalFace): the loop
        /// numbered <paramref name="loopIndex"/>, 0 being the outer one. Empty when there is no
        /// top face or no such loop.
        /// </summary>
        public static List<Curve> GetUpNormalSection(Element element, int loopIndex)
        {
            PlanarFace face = GetUpNormalFace(element);
            EdgeArray loop = face?.EdgeLoops.Cast<EdgeArray>().ElementAtOrDefault(loopIndex);
            return loop == null ? new List<Curve>() : loop.Cast<Edge>().Select(e => e.AsCurve()).ToList();
        }

        private static IEnumerable<Solid> Solids(GeometryElement geometry)
        {
            foreach (GeometryObject obj in geometry)
            {
                if (obj is Solid solid && solid.Faces.Size > 0)
                    yield return solid;
                else if (obj is GeometryInstance instance)
                {
                    foreach (Solid inner in Solids(instance.GetInstanceGeometry()))
                        yield return inner;
                }
            }
        }

        private static double Height(PlanarFace face)
        {
            Edge edge = face.EdgeLoops.Cast<EdgeArray>().SelectMany(l => l.Cast<Edge>()).FirstOrDefault();
            return edge == null ? double.MinValue : edge.AsCurve().GetEndPoint(0).Z;
        }
    }
}
