// Stand-in for Revit's element geometry (get_Geometry): the stand-in models no family geometry, so an
// element's geometry is what the model knows of it: a wall is a box solid from its line, width and
// height; a filled region a flat solid bounded by its loops; a detail curve its curve; a family
// instance an instance of its symbol's geometry, which is empty.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    public enum ViewDetailLevel { Undefined, Coarse, Medium, Fine }

    /// <summary>What geometry to compute; the stand-in's geometry is the same for every option.</summary>
    public class Options
    {
        public bool ComputeReferences { get; set; }
        public View View { get; set; }
        public ViewDetailLevel DetailLevel { get; set; } = ViewDetailLevel.Medium;
    }

    /// <summary>The geometry objects of an element.</summary>
    public class GeometryElement : GeometryObject, IEnumerable<GeometryObject>
    {
        private readonly List<GeometryObject> objects;

        internal GeometryElement(IEnumerable<GeometryObject> objects) { this.objects = objects.ToList(); }

        public IEnumerator<GeometryObject> GetEnumerator() => objects.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    /// <summary>An instance's copy of its symbol's geometry, placed by the instance's transform.</summary>
    public class GeometryInstance : GeometryObject
    {
        private readonly GeometryElement symbolGeometry;

        internal GeometryInstance(GeometryElement symbolGeometry, Transform transform)
        {
            this.symbolGeometry = symbolGeometry;
            Transform = transform;
        }

        public Transform Transform { get; }

        public GeometryElement SymbolGeometry => symbolGeometry;

        public GeometryElement GetSymbolGeometry() => symbolGeometry;

        /// <summary>The symbol's geometry placed by the instance's transform.</summary>
        public GeometryElement GetInstanceGeometry() =>
            new GeometryElement(symbolGeometry.OfType<Curve>().Select(c => (GeometryObject)c.CreateTransformed(Transform)));
    }

    /// <summary>An edge of a solid: its curve, and a reference to it for dimensions.</summary>
    public class Edge : GeometryObject
    {
        private readonly Curve curve;

        internal Edge(Element owner, int index, Curve curve)
        {
            this.curve = curve;
            Index = index;
            Reference = owner == null ? null : new Reference(owner.Id, -1, "edge" + index, curve);
        }

        /// <summary>The edge's number in its solid.</summary>
        internal int Index { get; }

        public Reference Reference { get; }

        public Curve AsCurve() => curve.CreateTransformed(Transform.Identity);
    }

    public class EdgeArray : IEnumerable
    {
        internal readonly List<Edge> List;

        internal EdgeArray(IEnumerable<Edge> edges) { List = edges.ToList(); }

        public int Size => List.Count;

        public Edge get_Item(int index) => List[index];

        public IEnumerator GetEnumerator() => List.GetEnumerator();
    }

    /// <summary>The edge loops of a face.</summary>
    public class EdgeArrayArray : IEnumerable
    {
        private readonly List<EdgeArray> loops;

        internal EdgeArrayArray(IEnumerable<EdgeArray> loops) { this.loops = loops.ToList(); }

        public int Size => loops.Count;

        public EdgeArray get_Item(int index) => loops[index];

        public IEnumerator GetEnumerator() => loops.GetEnumerator();
    }

    public abstract class Face : GeometryObject
    {
        internal Face(EdgeArrayArray edgeLoops, Reference reference)
        {
            EdgeLoops = edgeLoops;
            Reference = reference;
        }

        public EdgeArrayArray EdgeLoops { get; }

        public Reference Reference { get; }

        /// <summary>The face's boundary loops as curve loops, the outer loop first.</summary>
        public IList<CurveLoop> GetEdgesAsCurveLoops() =>
            EdgeLoops.Cast<EdgeArray>().Select(loop => CurveLoop.Create(loop.List.Select(e => e.AsCurve()).ToList())).ToList();

    }

    /// <summary>A flat face; its normal points out of the solid.</summary>
    public class PlanarFace : Face
    {
        internal PlanarFace(EdgeArrayArray edgeLoops, Reference reference, XYZ normal) : base(edgeLoops, reference) { FaceNormal = normal; }

        public XYZ FaceNormal { get; }

        /// <summary>The area inside the outer loop less that inside the others (arcs taken by their tessellation).</summary>
        internal double Area => EdgeLoops.Cast<EdgeArray>().Select((loop, i) => (i == 0 ? 1 : -1) * Enclosed(loop)).Sum();

        private double Enclosed(EdgeArray loop)
        {
            var sum = XYZ.Zero;
            foreach (Edge e in loop)
            {
                var points = e.AsCurve().Tessellate();
                for (int k = 1; k < points.Count; k++) sum += points[k - 1].CrossProduct(points[k]);
            }
            return Math.Abs(sum.DotProduct(FaceNormal)) / 2;
        }
    }

    public class FaceArray : IEnumerable
    {
        private readonly List<Face> faces;

        internal FaceArray(IEnumerable<Face> faces) { this.faces = faces.ToList(); }

        public int Size => faces.Count;

        public Face get_Item(int index) => faces[index];

        public IEnumerator GetEnumerator() => faces.GetEnumerator();
    }

    /// <summary>A solid bounded by planar faces; its edges are each face's edges, each edge once.</summary>
    public class Solid : GeometryObject
    {
        private Solid(List<Face> faces, List<Edge> edges)
        {
            Faces = new FaceArray(faces);
            Edges = new EdgeArray(edges);
        }

        public FaceArray Faces { get; }

        public EdgeArray Edges { get; }

        /// <summary>A box over a four-cornered footprint (counter-clockwise seen from above) from the
        /// bottom up to the height. Faces: bottom, top, then the sides in the footprint's order.</summary>
        internal static Solid Box(Element owner, IList<XYZ> footprint, double height)
        {
            var up = XYZ.BasisZ * height;
            var edges = new List<Edge>();
            Edge NewEdge(XYZ a, XYZ b)
            {
                var edge = new Edge(owner, edges.Count, Line.CreateBound(a, b));
                edges.Add(edge);
                return edge;
            }
            var bottom = Enumerable.Range(0, 4).Select(i => NewEdge(footprint[(i + 1) % 4], footprint[i])).ToList();
            var top = Enumerable.Range(0, 4).Select(i => NewEdge(footprint[i] + up, footprint[(i + 1) % 4] + up)).ToList();
            var rising = Enumerable.Range(0, 4).Select(i => NewEdge(footprint[i], footprint[i] + up)).ToList();
            var faces = new List<Face> { Planar(owner, 0, -XYZ.BasisZ, bottom.AsEnumerable().Reverse()), Planar(owner, 1, XYZ.BasisZ, top) };
            for (int i = 0; i < 4; i++)
            {
                var side = new[] { Reversed(owner, bottom[i]), rising[(i + 1) % 4], Reversed(owner, top[i]), Reversed(owner, rising[i]) };
                var along = footprint[(i + 1) % 4] - footprint[i];
                faces.Add(Planar(owner, 2 + i, along.CrossProduct(XYZ.BasisZ).Normalize(), side));
            }
            return new Solid(faces, edges);
        }

        /// <summary>A flat solid in a plane (a filled region's): one face bounded by the loops.</summary>
        internal static Solid Sheet(Element owner, IList<CurveLoop> loops, XYZ normal)
        {
            var edges = new List<Edge>();
            var arrays = loops.Select(loop => new EdgeArray(loop.Select(c =>
            {
                var edge = new Edge(owner, edges.Count, c);
                edges.Add(edge);
                return edge;
            }))).ToList();
            return new Solid(new List<Face> { new PlanarFace(new EdgeArrayArray(arrays), FaceReference(owner, 0), normal) }, edges);
        }

        /// <summary>An edge walked the other way round, as the next face uses it: the same reference.</summary>
        private static Edge Reversed(Element owner, Edge edge)
        {
            var line = edge.AsCurve();
            return new Edge(owner, edge.Index, Line.CreateBound(line.GetEndPoint(1), line.GetEndPoint(0)));
        }

        private static Face Planar(Element owner, int index, XYZ normal, IEnumerable<Edge> loop) =>
            new PlanarFace(new EdgeArrayArray(new[] { new EdgeArray(loop) }), FaceReference(owner, index), normal);

        private static Reference FaceReference(Element owner, int index) => new Reference(owner.Id, -1, index + ":SURFACE");
    }

    /// <summary>Joins between elements' geometry: the model file lists an element's joined elements
    /// (joined="id,id,..."), standing for the joins Revit keeps.</summary>
    public static class JoinGeometryUtils
    {
        public static ICollection<ElementId> GetJoinedElements(Document document, Element element) =>
            ((string)element.X.Attribute("joined") ?? "").Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries)
                .Select(id => new ElementId(int.Parse(id))).Where(id => document.GetElement(id) != null).ToList();
    }
}
