using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Autodesk.Revit.DB;
using CommonBaseAssembly;
using CommonWallAssembly;

namespace CommonPlaneAssembly
{
    /// <summary>
    /// The floor heights of one calculation model: one row per floor from the base up
    /// (FloorHeightList), and whether the model's walls (IfWall) and columns (IfColumn) carry
    /// design results, 1 when they do.
    /// </summary>
    public class CSimTotalFloorHeight
    {
        /// <summary>Paper sizes of the table, in millimetres at 1:1.</summary>
        private const double Gap = 20, RowHeight = 8, TextInset = 2, MarkOffset = 3;

        private const double MmPerFoot = 304.8;

        public int ModeId { get; set; }
        public int IfWall { get; set; }
        public int IfColumn { get; set; }
        public List<CSimFloorHeightInfo> FloorHeightList { get; set; } = new List<CSimFloorHeightInfo>();

        /// <summary>The level of the model's fixed end (嵌固端), metres, as text: the ground ("0")
        /// until the calculation says otherwise.</summary>
        public string FixedEndLevel { get; set; } = "0";

        /// <summary>How many floors above the fixed end the lower (Num2) and the upper (Num3)
        /// limit of the bottom-strengthened part lie.</summary>
        public int Num2 { get; set; }
        public int Num3 { get; set; }

        /// <summary>
        /// Draws the floor-height table ("结构层楼面标高 结构层高") in the plan view, right of the
        /// drawing whose extent is given in millimetres (<paramref name="maxX"/>,
        /// <paramref name="maxY"/>, <paramref name="minY"/>): one row per floor, the top floor
        /// first, with the columns floor, level (m), height (mm) and, when the model has them,
        /// the wall and column concrete grades; a header row above and the title below. The table
        /// stands on the drawing's bottom edge, or hangs from its top edge when taller than the
        /// drawing. The floors this drawing covers (the levels of <paramref name="plotFloor"/>)
        /// are marked by a line along the left of their rows. Sizes are paper millimetres at
        /// <paramref name="scale"/>. The table is drawn with detail lines and text notes of
        /// <paramref name="textType"/> (null: the model's first text type); the install folder
        /// <paramref name="softPath"/> holds no part of it. Opens its own transaction unless one is open.
        /// </summary>
        public void CreateFloorTable(Document doc, View view, string softPath, double maxX, double maxY, double minY,
            WallPlotFloorInfo plotFloor, int scale, TextNoteType textType)
        {
            if (FloorHeightList.Count == 0)
                return;
            var columns = new List<(string Header, double Width, Func<CSimFloorHeightInfo, string> Text)>
            {
                ("层号", 15, f => f.FloorIndex),
                ("标高(m)", 22, f => f.FloorLevel),
                ("层高(mm)", 22, f => f.FloorHeigh),
            };
            if (IfWall == 1)
                columns.Add(("墙混凝土等级", 26, f => f.WallConcGrade));
            if (IfColumn == 1)
                columns.Add(("柱混凝土等级", 26, f => f.ColumnConcGrade));

            double unit = scale > 0 ? scale : 100;
            double rowHeight = RowHeight * unit;
            List<CSimFloorHeightInfo> rows = Enumerable.Reverse(FloorHeightList).ToList();
            double tableHeight = (rows.Count + 1) * rowHeight;
            double top = tableHeight <= maxY - minY ? minY + tableHeight : maxY;
            double left = maxX + Gap * unit;
            double right = left + columns.Sum(c => c.Width) * unit;
            double bottom = top - tableHeight;
            double z = view.GenLevel?.Elevation ?? 0;
            ElementId textTypeId = textType?.Id ?? new FilteredElementCollector(doc).OfClass(typeof(TextNoteType)).FirstElementId();

            XYZ P(double x, double y) => new XYZ(x / MmPerFoot, y / MmPerFoot, z);
            void DrawLine(double x1, double y1, double x2, double y2) => doc.Create.NewDetailCurve(view, Line.CreateBound(P(x1, y1), P(x2, y2)));
            void Write(double x, double rowTop, string text) =>
                TextNote.Create(doc, view.Id, P(x + TextInset * unit, rowTop - TextInset * unit), text ?? "", textTypeId);

            Transaction transaction = doc.IsModifiable ? null : new Transaction(doc, "生成层高表");
            transaction?.Start();
            try
            {
                for (int r = 0; r <= rows.Count + 1; r++)
                    DrawLine(left, top - r * rowHeight, right, top - r * rowHeight);
                double x = left;
                DrawLine(x, top, x, bottom);
                foreach (var column in columns)
                {
                    Write(x, top, column.Header);
                    for (int r = 0; r < rows.Count; r++)
                        Write(x, top - (r + 1) * rowHeight, column.Text(rows[r]));
                    x += column.Width * unit;
                    DrawLine(x, top, x, bottom);
                }
                TextNote.Create(doc, view.Id, P(left, bottom - TextInset * unit), "结构层楼面标高  结构层高", textTypeId);

                // The rows of the drawing's own levels, marked as runs of neighbouring rows.
                List<double> levels = plotFloor?.LevelList ?? new List<double>();
                double markX = left - MarkOffset * unit;
                int runStart = -1;
                for (int r = 0; r <= rows.Count; r++)
                {
                    bool covered = r < rows.Count && TryParse(rows[r].FloorLevel, out double level) && levels.Any(l => Math.Abs(l - level) < 0.01);
                    if (covered && runStart < 0)
                        runStart = r;
                    else if (!covered && runStart >= 0)
                    {
                        DrawLine(markX, top - (runStart + 1) * rowHeight, markX, top - (r + 1) * rowHeight);
                        runStart = -1;
                    }
                }
                transaction?.Commit();
            }
            catch
            {
                if (transaction != null && transaction.HasStarted())
                    transaction.RollBack();
                throw;
            }
        }

        /// <summary>A level as the table shows it, read in the current culture or the invariant one.</summary>
        private static bool TryParse(string text, out double value) =>
            double.TryParse(text, NumberStyles.Float, CultureInfo.CurrentCulture, out value)
            || double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out value);
    }
}
