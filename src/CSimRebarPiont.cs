/*
 * Works out point rebar positions and bar areas for a wall section, starting from loops of wall
 * lines. GetRebarPionts places one point per wall line, using an offset that CalcOffSet stores in
 * OffSet, and adds one group per loop to PointRebarsVrtR. GetVrtLine joins each group into a
 * closed chain of segments. GetRebarPiontsCross appends the crossings between different chains as
 * one more group. RemoveRptnPoint, SortRebarPiontToLine and GetBoundLines then merge coincident
 * points, attach points to segments and build boundary segments. GetAreas totals the provided
 * area, and IfAreasIncrs compares it with the required area PointRebarAs to estimate how many
 * extra bars are needed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;

namespace WallDesign
{
  public class CSimRebarPiont
  {
    /// <summary>
    /// Offset in feet, written by CalcOffSet; GetBoundLines doubles it for its matching tolerance,
    /// so it is zero until GetRebarPionts has run.
    /// </summary>
    private double m_offSet;
    /// <summary>
    /// Provided area, reset and summed by GetAreas and read by IfAreasIncrs.
    /// </summary>
    private double m_pointRebarAs1;
    private double m_pointRebarAsLine;
    /// <summary>
    /// Required area, set to 1800 by the constructor, against which IfAreasIncrs measures the
    /// shortfall.
    /// </summary>
    private double m_pointRebarAs;
    private double m_linesLong;

    public List<RebarPiont> lisCSimRebarPiont;

    /// <summary>
    /// One point group per wall-line loop; GetRebarPionts and GetRebarPiontsCross both append to it
    /// without clearing, so repeated calls keep growing it.
    /// </summary>
    public List<List<RebarPiont>> PointRebarsVrtR;

    public List<List<RebarPiont>> PointRebarsVrt;

    /// <summary>
    /// Closed segment chains built by GetVrtLine, one list per point group, each segment tagged
    /// with its group index.
    /// </summary>
    public List<List<RebarPiontLine>> PointRebarsVrtLines;

    /// <summary>
    /// Stays null until GetBoundLines runs, because the constructor does not create it.
    /// </summary>
    public List<RebarPiontLine> lisBoundLines;

    /// <summary>
    /// Supplies the bar diameter that GetAreas writes onto every point.
    /// </summary>
    public RebarSet PointRebarSet;

    public double OffSet
    {
      [MethodImpl(MethodImplOptions.NoInlining)] get
      {
        return this.m_offSet;
      }
      [MethodImpl(MethodImplOptions.NoInlining)] set
      {
        this.m_offSet = value;
      }
    }

    public double PointRebarAs1
    {
      [MethodImpl(MethodImplOptions.NoInlining)] get
      {
        return this.m_pointRebarAs1;
      }
      [MethodImpl(MethodImplOptions.NoInlining)] set
      {
        this.m_pointRebarAs1 = value;
      }
    }

    public double PointRebarAsLine
    {
      [MethodImpl(MethodImplOptions.NoInlining)] get
      {
        return this.m_pointRebarAsLine;
      }
      [MethodImpl(MethodImplOptions.NoInlining)] set
      {
        this.m_pointRebarAsLine = value;
      }
    }

    public double PointRebarAs
    {
      [MethodImpl(MethodImplOptions.NoInlining)] get
      {
        return this.m_pointRebarAs;
      }
      [MethodImpl(MethodImplOptions.NoInlining)] set
      {
        this.m_pointRebarAs = value;
      }
    }

    public double LinesLong
    {
      [MethodImpl(MethodImplOptions.NoInlining)] get
      {
        return this.m_linesLong;
      }
      [MethodImpl(MethodImplOptions.NoInlining)] set
      {
        this.m_linesLong = value;
      }
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public List<List<RebarPiont>> GetRebarPionts(List<List<WallLine>> Sortlines)
    {
      // Also stores the offset in OffSet as a side effect that GetBoundLines depends on.
      double offsetEx = this.CalcOffSet();
      List<RebarPiont> rebarPiontList1 = (List<RebarPiont>) null;
      RebarPiont rebarPiont;
      CommonBase.CMyLine theLine;
      if (!((IEnumerable<List<WallLine>>) Sortlines).IsEmpty<List<WallLine>>())
      {
        int index1 = 0;
        while (index1 < Sortlines.Count)
        {
          rebarPiontList1 = new List<RebarPiont>();
          int index2 = 0;
          while (index2 < Sortlines[index1].Count)
          {
            rebarPiont = new RebarPiont();
            // Each wall line gives exactly one point, placed offsetEx from the line's
            // GetPoint(false) end by two CommonBase.MathCal helpers; Id records the loop index so
            // later steps can tell loops apart.
            theLine = CommonBase.MathCal.GetTheLine(Sortlines[index1][index2].cMyLine, Sortlines[index1][index2].cMyLine.GetPoint(false), offsetEx, 1);
            rebarPiont.point = CommonBase.MathCal.GetPointOnLine(theLine, theLine.GetPoint(false), offsetEx);
            rebarPiont.Id = index1;
            rebarPiontList1.Add(rebarPiont);
            checked { ++index2; }
          }
          List<List<RebarPiont>> pointRebarsVrtR = this.PointRebarsVrtR;
          List<RebarPiont> rebarPiontList2 = rebarPiontList1;
          pointRebarsVrtR.Add(rebarPiontList2);
          checked { ++index1; }
        }
      }
      return this.PointRebarsVrtR;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public List<List<RebarPiontLine>> GetVrtLine(List<List<RebarPiont>> RebarPionts)
    {
      List<RebarPiontLine> rebarPiontLineList = (List<RebarPiontLine>) null;
      int index1 = 0;
      while (index1 < RebarPionts.Count)
      {
        rebarPiontLineList = new List<RebarPiontLine>();
        int index2 = 0;
        while (index2 < RebarPionts[index1].Count)
        {
          // Each point links to the next one, and the last links back to the first, so points
          // A,B,C give AB, BC, CA; a group with a single point gives one segment from that point
          // to itself.
          RebarPiontLine rebarPiontLine = index2 != checked (RebarPionts[index1].Count - 1) ? new RebarPiontLine(RebarPionts[index1][index2], RebarPionts[index1][checked (index2 + 1)]) : new RebarPiontLine(RebarPionts[index1][index2], RebarPionts[index1][0]);
          rebarPiontLine.GroupId = index1;
          rebarPiontLineList.Add(rebarPiontLine);
          checked { ++index2; }
        }
        List<List<RebarPiontLine>> pointRebarsVrtLines = this.PointRebarsVrtLines;
        List<RebarPiontLine> rebarPiontLineList1 = rebarPiontLineList;
        pointRebarsVrtLines.Add(rebarPiontLineList1);
        checked { ++index1; }
      }
      return this.PointRebarsVrtLines;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public List<List<RebarPiont>> GetRebarPiontsCross(List<List<RebarPiontLine>> PointRebarsVrtLines)
    {
      List<RebarPiont> rebarPiontList = new List<RebarPiont>();
      CommonBase.CMyPoint cmyPoint = (CommonBase.CMyPoint) null;
      RebarPiont rebarPiont1 = (RebarPiont) null;
      int index1 = 0;
      while (index1 < PointRebarsVrtLines.Count)
      {
        // index2 starts at index1 and equal indices are skipped, so every pair of groups is
        // visited once, with index1 < index2.
        int index2 = index1;
        while (index2 < PointRebarsVrtLines.Count)
        {
          if (index1 != index2)
          {
            int index3 = 0;
            while (index3 < PointRebarsVrtLines[index1].Count)
            {
              int index4 = 0;
              while (index4 < PointRebarsVrtLines[index2].Count)
              {
                // Segments of the second group whose IfMark is already set are skipped; the marks
                // set below apply to the first group's segments only.
                if (!PointRebarsVrtLines[index2][index4].IfMark)
                {
                  cmyPoint = new CommonBase.CMyPoint();
                  CommonBase.CMyLine line1 = PointRebarsVrtLines[index1][index3].Line;
                  CommonBase.CMyLine line2 = PointRebarsVrtLines[index2][index4].Line;
                  // A crossing is kept only when IfOverlap returns -1 and GetCrossPoint finds a
                  // true interior crossing; it becomes a shared point with Id -1.
                  if (CommonBase.MathCal.IfOverlap(line1, line2) == -1 && this.GetCrossPoint(line1, line2, true, out cmyPoint))
                  {
                    RebarPiont rebarPiont2 = new RebarPiont();
                    rebarPiont2.point = cmyPoint;
                    rebarPiont2.IsSharePoint = true;
                    rebarPiont2.Id = -1;
                    rebarPiont1 = rebarPiont2;
                    rebarPiontList.Add(rebarPiont1);
                  }
                }
                checked { ++index4; }
              }
              // The segment is marked only after it has been tested against every segment of the
              // second group.
              PointRebarsVrtLines[index1][index3].IfMark = true;
              checked { ++index3; }
            }
          }
          checked { ++index2; }
        }
        checked { ++index1; }
      }
      // The crossings go in as one extra group, which is appended even when empty, so
      // PointRebarsVrtR always gains a group.
      this.PointRebarsVrtR.Add(rebarPiontList);
      return this.PointRebarsVrtR;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public List<List<RebarPiont>> RemoveRptnPoint(
      List<List<RebarPiont>> RebarPionts)
    {
      List<RebarPiont> rebarPiontList = new List<RebarPiont>();
      bool flag = false;
      int index1 = 0;
      while (index1 < RebarPionts.Count)
      {
        int index2 = 0;
        while (index2 < RebarPionts[index1].Count)
        {
          flag = false;
          int index3 = 0;
          while (index3 < RebarPionts.Count)
          {
            if (flag)
              break;
            if (index1 != index3)
            {
              int index4 = 0;
              while (index4 < RebarPionts[index3].Count)
              {
                // Coincidence uses a 0.001 tolerance, and points are only compared with points of
                // other groups, never within their own group.
                if (RebarPionts[index1][index2].IfSamePoint(RebarPionts[index3][index4], 0.001))
                {
                  RebarPionts[index1][index2].IsSharePoint = true;
                  // Both copies are taken out of their groups and the kept object moves to the
                  // shared group; index2 is stepped back so the point that slides into the freed
                  // slot is still checked.
                  RebarPionts[index3][index4] = RebarPionts[index1][index2];
                  rebarPiontList.Add(RebarPionts[index1][index2]);
                  RebarPionts[index1].RemoveAt(index2);
                  RebarPionts[index3].RemoveAt(index4);
                  // Only the first match is handled, so when one point appears in three groups the
                  // third copy stays where it is.
                  flag = true;
                  checked { --index2; }
                  break;
                }
                checked { ++index4; }
              }
            }
            checked { ++index3; }
          }
          checked { ++index2; }
        }
        checked { ++index1; }
      }
      // The input lists are changed in place, and the returned object is that same outer list with
      // the shared group appended last.
      RebarPionts.Add(rebarPiontList);
      this.PointRebarsVrt = RebarPionts;
      return this.PointRebarsVrt;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public void SortRebarPiontToLine(
      List<List<RebarPiontLine>> piontLi,
      List<List<RebarPiont>> Points)
    {
      List<RebarPiont> rebarPiontList = new List<RebarPiont>();
      int index1 = 0;
      while (index1 < Points.Count)
      {
        int index2 = 0;
        while (index2 < Points[index1].Count)
        {
          // All groups are flattened first, so points are assigned to segments regardless of the
          // group they came from.
          rebarPiontList.Add(Points[index1][index2]);
          checked { ++index2; }
        }
        checked { ++index1; }
      }
      int index3 = 0;
      while (index3 < rebarPiontList.Count)
      {
        int index4 = 0;
        while (index4 < piontLi.Count)
        {
          int index5 = 0;
          while (index5 < piontLi[index4].Count)
          {
            // A point within 0.01 of several segments, such as a shared corner, is added to each
            // of them; lisPionts is not cleared first, so a second call adds duplicates.
            if (CommonBase.MathCal.IfOnLine(piontLi[index4][index5].Line, rebarPiontList[index3].point, 0.01))
              piontLi[index4][index5].lisPionts.Add(rebarPiontList[index3]);
            checked { ++index5; }
          }
          checked { ++index4; }
        }
        checked { ++index3; }
      }
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public List<RebarPiontLine> GetBoundLines(
      List<WallLine> BoundLines,
      List<List<RebarPiont>> RebarPionts)
    {
      this.lisBoundLines = new List<RebarPiontLine>();
      RebarPiontLine rebarPiontLine1 = (RebarPiontLine) null;
      RebarPiontLine rebarPiontLine2 = (RebarPiontLine) null;
      List<RebarPiont> rebarPiontList = new List<RebarPiont>();
      RebarPiont rebarPiont1 = (RebarPiont) null;
      RebarPiont rebarPiont2 = (RebarPiont) null;
      RebarPiont rebarPiont3 = (RebarPiont) null;
      bool flag1 = false;
      bool flag2 = false;
      // The tolerance is twice the offset, for example 0.115 ft becomes 0.23 ft, because points
      // sit one offset away from the wall ends.
      double num1 = this.OffSet * 2.0;
      int index1 = 0;
      while (index1 < RebarPionts.Count)
      {
        foreach (RebarPiont rebarPiont4 in RebarPionts[index1])
        {
          // Every point starts unmarked; the first pass marks the points used as segment ends, and
          // the second pass deals only with unmarked points.
          rebarPiont4.Mark = false;
          rebarPiontList.Add(rebarPiont4);
        }
        checked { ++index1; }
      }
      int num2 = 0;
      int index2 = 0;
      while (index2 < BoundLines.Count)
      {
        num2 = 0;
        rebarPiont2 = (RebarPiont) null;
        rebarPiont3 = (RebarPiont) null;
        int index3 = 0;
        while (index3 < rebarPiontList.Count)
        {
          rebarPiont1 = new RebarPiont();
          rebarPiont1.point.x = BoundLines[index2].cMyLine.Stx;
          rebarPiont1.point.y = BoundLines[index2].cMyLine.Sty;
          RebarPiont rebarPiont4 = new RebarPiont();
          rebarPiont4.point.x = BoundLines[index2].cMyLine.Endx;
          rebarPiont4.point.y = BoundLines[index2].cMyLine.Endy;
          // The match does not check Mark, so one corner point can end two neighbouring boundary
          // segments.
          flag2 = rebarPiont1.IfSamePoint(rebarPiontList[index3], num1);
          flag1 = rebarPiont4.IfSamePoint(rebarPiontList[index3], num1);
          // Each point counts once, against the start end if it is near it and still unmatched,
          // and otherwise against the end if that is still unmatched.
          if (flag2 | flag1)
          {
            if (flag2 && rebarPiont2 == null)
            {
              rebarPiont2 = rebarPiontList[index3];
              rebarPiontList[index3].Mark = true;
              checked { ++num2; }
            }
            else if (flag1 && rebarPiont3 == null)
            {
              rebarPiont3 = rebarPiontList[index3];
              rebarPiontList[index3].Mark = true;
              checked { ++num2; }
            }
          }
          // Once both ends are found a boundary segment is made and the scan for this wall line
          // stops; with fewer than two matches the wall line gets no segment.
          if (num2 == 2)
          {
            rebarPiontLine1 = new RebarPiontLine(rebarPiont2, rebarPiont3);
            rebarPiontLine1.IfBound = true;
            rebarPiontLine1.lisPionts.Add(rebarPiont2);
            rebarPiontLine1.lisPionts.Add(rebarPiont3);
            this.lisBoundLines.Add(rebarPiontLine1);
            break;
          }
          checked { ++index3; }
        }
        checked { ++index2; }
      }
      int index4 = 0;
      while (index4 < rebarPiontList.Count)
      {
        if (!rebarPiontList[index4].Mark)
        {
          int index5 = 0;
          while (index5 < this.lisBoundLines.Count)
          {
            // An unmarked point lying within 0.01 of a boundary segment splits it into
            // first-end-to-point and point-to-last-end; the halves go to the end of the list, so
            // later points can split them again.
            if (CommonBase.MathCal.IfOnLine(this.lisBoundLines[index5].Line, rebarPiontList[index4].point, 0.01))
            {
              rebarPiontLine1 = new RebarPiontLine(((IEnumerable<RebarPiont>) this.lisBoundLines[index5].lisPionts).First<RebarPiont>(), rebarPiontList[index4]);
              rebarPiontLine2 = new RebarPiontLine(rebarPiontList[index4], ((IEnumerable<RebarPiont>) this.lisBoundLines[index5].lisPionts).Last<RebarPiont>());
              rebarPiontList[index4].Mark = true;
              this.lisBoundLines.RemoveAt(index5);
              this.lisBoundLines.Add(rebarPiontLine1);
              this.lisBoundLines.Add(rebarPiontLine2);
              break;
            }
            checked { ++index5; }
          }
        }
        checked { ++index4; }
      }
      return this.lisBoundLines;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private double CalcOffSet()
    {
      // The offset is cover plus 20 in millimetres, converted to feet; for example a cover of 15
      // gives 35 mm, about 0.1148 ft.
      this.OffSet = 20.0 + RebarSet.rnfrCover;
      this.OffSet = HYCodeBase.Math.UnitUtility.MMToFeet(this.OffSet);
      return this.OffSet;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private bool GetCrossPoint(
      CommonBase.CMyLine lin1,
      CommonBase.CMyLine lin2,
      bool ExceptSubPoint,
      out CommonBase.CMyPoint OutPoint)
    {
      OutPoint = new CommonBase.CMyPoint();
      OutPoint.x = 0.0;
      OutPoint.y = 0.0;
      double stx1 = lin1.Stx;
      double sty1 = lin1.Sty;
      double endx1 = lin1.Endx;
      double endy1 = lin1.Endy;
      double stx2 = lin2.Stx;
      double sty2 = lin2.Sty;
      double endx2 = lin2.Endx;
      double endy2 = lin2.Endy;
      double x;
      double y;
      // The lines are treated as infinite lines in slope form, and a run under 0.1 counts as
      // vertical; when both are vertical there is no single crossing.
      if (Math.Abs(endx2 - stx2) < 0.1)
      {
        if (Math.Abs(endx1 - stx1) < 0.1)
          return false;
        x = stx2;
        y = sty1 + (x - stx1) * ((endy1 - sty1) / (endx1 - stx1));
      }
      else if (Math.Abs(endx1 - stx1) < 0.1)
      {
        if (Math.Abs(endx2 - stx2) < 0.1)
          return false;
        x = stx1;
        y = sty2 + (x - stx2) * ((endy2 - sty2) / (endx2 - stx2));
      }
      else
      {
        // Slopes that differ by less than 0.1 count as parallel. For (0,0)-(2,2) and (0,2)-(2,0)
        // the slopes are 1 and -1, giving x = 2/2 = 1 and y = 1.
        if (Math.Abs((endy1 - sty1) / (endx1 - stx1) - (endy2 - sty2) / (endx2 - stx2)) < 0.1)
          return false;
        x = (sty2 - sty1 - stx2 * ((endy2 - sty2) / (endx2 - stx2)) + stx1 * ((endy1 - sty1) / (endx1 - stx1))) / ((endy1 - sty1) / (endx1 - stx1) - (endy2 - sty2) / (endx2 - stx2));
        y = sty1 + (x - stx1) * ((endy1 - sty1) / (endx1 - stx1));
      }
      CommonBase.CMyLine cmyLine1 = new CommonBase.CMyLine();
      CommonBase.CMyLine cmyLine2 = new CommonBase.CMyLine();
      OutPoint.x = x;
      OutPoint.y = y;
      cmyLine1.Stx = stx1;
      cmyLine1.Sty = sty1;
      cmyLine1.Endx = endx1;
      cmyLine1.Endy = endy1;
      cmyLine2.Stx = stx2;
      cmyLine2.Sty = sty2;
      cmyLine2.Endx = endx2;
      cmyLine2.Endy = endy2;
      // With ExceptSubPoint, a crossing that exactly equals any endpoint is rejected; the
      // comparison is exact floating-point equality, with no tolerance.
      if (ExceptSubPoint && (OutPoint.x == cmyLine1.Stx && OutPoint.y == cmyLine1.Sty || OutPoint.x == cmyLine2.Stx && OutPoint.y == cmyLine2.Sty || OutPoint.x == cmyLine1.Endx && OutPoint.y == cmyLine1.Endy || OutPoint.x == cmyLine2.Endx && OutPoint.y == cmyLine2.Endy))
        return false;
      // The crossing of the infinite lines counts only if it lies within 0.01 of both segments.
      if (CommonBase.MathCal.IfOnLine(cmyLine1, OutPoint, 0.01) && CommonBase.MathCal.IfOnLine(cmyLine2, OutPoint, 0.01))
        return true;
      return false;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public double GetAreas(
      List<List<RebarPiont>> Points,
      bool IfSetBarD = false,
      int UpGrade = 0)
    {
      this.PointRebarAs1 = 0.0;
      double val1 = 0.0;
      int index1 = 0;
      while (index1 < Points.Count)
      {
        int index2 = 0;
        while (index2 < Points[index1].Count)
        {
          // Each point's barD is overwritten with the diameter from PointRebarSet before its area
          // is read.
          Points[index1][index2].PointRebarSet.barD = this.PointRebarSet.GetBarD();
          val1 = Points[index1][index2].GetArea(UpGrade);
          // A GetArea result of -1 stops the sum and returns 0, while PointRebarAs1 keeps the
          // partial total reached so far.
          if (val1 == -1.0)
            return 0.0;
          this.PointRebarAs1 += val1;
          checked { ++index2; }
        }
        checked { ++index1; }
      }
      return this.PointRebarAs1;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public bool IfAreasIncrs(out double AreasIncrs, out int IncrsCount)
    {
      // The shortfall is the required area minus the provided area; with no shortfall the method
      // returns false and reports a count of 0.
      AreasIncrs = this.PointRebarAs - this.PointRebarAs1;
      IncrsCount = 0;
      int num = 0;
      if (AreasIncrs <= 0.0)
        return false;
      try
      {
        num = RebarSet.m_lisRebarDv[0];
        // The count is the shortfall divided by the area of a bar with the first listed diameter,
        // rounded up; for example 1800 minus 1500 gives 300, a diameter of 12 gives 113.1, and
        // 300/113.1 = 2.65 rounds up to 3.
        IncrsCount = (int) Math.Ceiling(AreasIncrs / (Math.PI * (double) num * (double) num / 4.0));
      }
      catch (Exception)
      {
        // When the diameter list is empty, the indexing throws, a message box is shown, and the
        // method still returns true with IncrsCount left at 0.
        if (RebarSet.m_lisRebarDv.IsEmpty<int>())
          MessageBox.Show("墙体信息出错");
      }
      return true;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public CSimRebarPiont()
    {
      this.lisCSimRebarPiont = new List<RebarPiont>();
      this.PointRebarsVrtR = new List<List<RebarPiont>>();
      this.PointRebarsVrt = new List<List<RebarPiont>>();
      this.PointRebarsVrtLines = new List<List<RebarPiontLine>>();
      this.PointRebarSet = new RebarSet();
      // The required area starts at 1800; lisBoundLines is left null here.
      this.m_pointRebarAs = 1800.0;
    }
  }
}
