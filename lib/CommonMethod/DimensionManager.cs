using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

namespace CommonMethod
{
    /// <summary>
    /// Tidying linear dimensions in plan: dropping those another encloses, lining parallel ones
    /// up, ordering them, and marking their ends. A dimension is read as its line (direction and
    /// offset across it) and its span along the line: from its segments' middles and values, or
    /// its own middle and value when it has one segment. Must run inside an open transaction.
    /// </summary>
    public static class DimensionManager
    {
        /// <summary>Lengths closer than this are one, feet.</summary>
        private const double Tol = 0.01;

        /// <summary>Dimensions whose lines lie closer than this on paper (mm) share one line when lined up.</summary>
        private const double AlignPaperMm = 10;

        /// <summary>The length of an end mark on paper, mm.</summary>
        private const double MarkPaperMm = 2;

        private class Span
        {
            public Dimension Dim;
            public XYZ Dir, Normal, LineOrigin;
            public double Offset, Min, Max;
        }

        /// <summary>
        /// Deletes each dimension of the list whose span lies within the span of at least
        /// <paramref name="nCnt"/> others on the same line (of two equal spans the first stays),
        /// so the enclosing ones are kept; the list keeps what is left.
        /// </summary>
        public static void MergeLstDimension(View view, List<Dimension> lstDim, int nCnt = 1)
        {
            if (lstDim == null)
                return;
            List<Span> spans = lstDim.Select(GetSpan).Where(s => s != null).ToList();
            var enclosed = new List<Dimension>();
            for (int i = 0; i < spans.Count; i++)
            {
                Span a = spans[i];
                int count = 0;
                for (int j = 0; j < spans.Count; j++)
                {
                    Span b = spans[j];
                    if (i == j || !SameLine(a, b) || b.Min > a.Min + Tol || b.Max < a.Max - Tol)
                        continue;
                    bool equal = Math.Abs(b.Min - a.Min) <= Tol && Math.Abs(b.Max - a.Max) <= Tol;
                    if (!equal || j < i)
                        count++;
                }
                if (count >= Math.Max(1, nCnt))
                    enclosed.Add(a.Dim);
            }
            foreach (Dimension dim in enclosed)
            {
                lstDim.Remove(dim);
                dim.Document.Delete(dim.Id);
            }
        }

        /// <summary>
        /// Marks the ends of each dimension's span with a short detail line square to it, on the
        /// side its normal (the dimension direction turned left) points to, in the view.
        /// </summary>
        public static void ResetDimension(List<Dimension> lstDim, View view)
        {
            if (lstDim == null)
                return;
            double length = MarkPaperMm / 304.8 * Math.Max(1, view.Scale);
            foreach (Span s in lstDim.Select(GetSpan).Where(s => s != null))
            {
                foreach (double at in new[] { s.Min, s.Max })
                {
                    XYZ p = s.LineOrigin + s.Dir * (at - s.LineOrigin.DotProduct(s.Dir));
                    view.Document.Create.NewDetailCurve(view, Line.CreateBound(p, p + s.Normal * length));
                }
            }
        }

        /// <summary>
        /// Lines up parallel dimensions: taken in order across them (along <paramref name="ve"/>,
        /// or each one's own normal when it is null), a dimension whose span overlaps none of the
        /// row's and whose line lies within 10 mm on paper of the row's first is moved onto that
        /// line; any other starts a new row.
        /// </summary>
        public static void AlignParallelDims(Document doc, List<Dimension> lstDim, XYZ ve)
        {
            if (lstDim == null)
                return;
            foreach (List<Span> group in Groups(lstDim, ve))
            {
                var rows = new List<List<Span>>();
                foreach (Span s in group.OrderBy(s => s.Offset))
                {
                    View view = doc.GetElement(s.Dim.OwnerViewId) as View;
                    double reach = AlignPaperMm / 304.8 * Math.Max(1, view?.Scale ?? 100);
                    List<Span> row = rows.FirstOrDefault(r => Math.Abs(s.Offset - r[0].Offset) <= reach
                        && r.All(o => s.Max <= o.Min + Tol || s.Min >= o.Max - Tol));
                    if (row == null)
                    {
                        rows.Add(new List<Span> { s });
                        continue;
                    }
                    double move = row[0].Offset - s.Offset;
                    if (Math.Abs(move) > 1e-9)
                        ElementTransformUtils.MoveElement(doc, s.Dim.Id, s.Normal * move);
                    s.Offset = row[0].Offset;
                    row.Add(s);
                }
            }
        }

        /// <summary>The dimensions in order of their lines across them, along <paramref name="ve"/>
        /// (each one's own normal when it is null); dimensions that are not linear go last.</summary>
        public static List<Dimension> SortParallelDimensions(List<Dimension> lstDim, XYZ ve)
        {
            if (lstDim == null)
                return new List<Dimension>();
            return lstDim.Select(d => (dim: d, span: GetSpan(d)))
                .OrderBy(x => x.span == null ? double.MaxValue : ve == null ? x.span.Offset : x.span.LineOrigin.DotProduct(Flat(ve)))
                .Select(x => x.dim).ToList();
        }

        /// <summary>The parallel dimensions together: all of them when a direction is given.</summary>
        private static List<List<Span>> Groups(List<Dimension> lstDim, XYZ ve)
        {
            List<Span> spans = lstDim.Select(GetSpan).Where(s => s != null).ToList();
            if (ve != null)
            {
                XYZ n = Flat(ve);
                foreach (Span s in spans.Where(s => s.Normal.DotProduct(n) < 0))
                {
                    s.Normal = s.Normal.Negate();
                    s.Offset = -s.Offset;
                }
                return new List<List<Span>> { spans };
            }
            var groups = new List<List<Span>>();
            foreach (Span s in spans)
            {
                List<Span> g = groups.FirstOrDefault(x => x[0].Dir.DotProduct(s.Dir) > 1 - 1e-6);
                if (g == null)
                    groups.Add(g = new List<Span>());
                g.Add(s);
            }
            return groups;
        }

        private static bool SameLine(Span a, Span b)
        {
            return a.Dir.DotProduct(b.Dir) > 1 - 1e-6
                && Math.Abs(a.LineOrigin.DotProduct(a.Normal) - b.LineOrigin.DotProduct(a.Normal)) <= Tol;
        }

        private static XYZ Flat(XYZ v) => new XYZ(v.X, v.Y, 0).Normalize();

        /// <summary>A linear dimension's line and span in plan; null for any other.</summary>
        private static Span GetSpan(Dimension dim)
        {
            if (dim == null || !(dim.Curve is Line line))
                return null;
            XYZ dir = Flat(line.Direction);
            // one sense for every line of a direction, so that parallel spans compare
            if (dir.X < -1e-9 || (Math.Abs(dir.X) <= 1e-9 && dir.Y < 0))
                dir = dir.Negate();
            var pieces = new List<(XYZ middle, double value)>();
            if (dim.Segments.Size == 0)
            {
                if (dim.Value == null)
                    return null;
                pieces.Add((dim.Origin, dim.Value.Value));
            }
            else
            {
                foreach (DimensionSegment seg in dim.Segments)
                    pieces.Add((seg.Origin, seg.Value ?? 0));
            }
            XYZ normal = XYZ.BasisZ.CrossProduct(dir);
            return new Span
            {
                Dim = dim,
                Dir = dir,
                Normal = normal,
                LineOrigin = line.Origin,
                Offset = line.Origin.DotProduct(normal),
                Min = pieces.Min(p => p.middle.DotProduct(dir) - p.value / 2),
                Max = pieces.Max(p => p.middle.DotProduct(dir) + p.value / 2),
            };
        }
    }
}
