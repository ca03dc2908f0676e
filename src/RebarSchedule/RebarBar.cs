/*
 * Models a group of identical rebars by grade index, bar count, diameter and a list of points, and
 * converts to and from text such as "3#20+2&25", where the separator character selects the grade.
 * The parser, the string constructor and GetDesignation share one mapping: '#'=1, '&'=2, '$'=3,
 * '\''=4. Static helpers work on lists of bars, summing counts and areas, checking whether a list
 * covers a required bar, removing matches, sorting by position along a direction and joining
 * designations back with '+'.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using HYCodeBase.Math;

namespace RebarSchedule
{
    class RebarBar
    {
        private int grade;
        private int count;
        private int diameter;
        /// <summary>
        /// Points for the bars. CloneBar and IsSameAs allow null here, while every constructor sets
        /// an empty list.
        /// </summary>
        private List<XYZ> positions;

        public int Grade
        {
            get
            {
                return grade;
            }
            set
            {
                grade = value;
            }
        }
        public int Count
        {
            get
            {
                return count;
            }
            set
            {
                count = value;
            }
        }
        public int Diameter
        {
            get
            {
                return diameter;
            }
            set
            {
                diameter = value;
            }
        }
        public List<XYZ> Positions
        {
            get
            {
                return positions;
            }
            set
            {
                positions = value;
            }
        }
        /// <summary>
        /// Count*Diameter*Diameter is multiplied in int arithmetic before becoming double. For
        /// example, 3 bars of 20 give 1200*π/4 ≈ 942.48.
        /// </summary>
        public double GetTotalArea()
        {
            return Count * Diameter * Diameter * Math.PI/4;
        }
        /// <summary>
        /// Grade 1 corresponds to the '#' separator.
        /// </summary>
        public RebarBar()
        {
            Grade = 1;
            Count = 0;
            Diameter = 0;
            Positions = new List<XYZ>();
        }
        public RebarBar(int b, int d, int i)
        {
            Grade = b;
            Count = d;
            Diameter = i;
            Positions = new List<XYZ>();
        }
        /// <summary>
        ///为 A#B格式
        /// </summary>
        public RebarBar(string b)
        {
            // Text with no separator gets grade 0. It then splits into a single piece, so the else
            // branch zeroes count and diameter.
            Grade = GetSeparatorType(b);
            string[] d = b.Split('#', '&', '$', '\'');
            // Exactly two pieces are needed, so mixed text like "3#20&5" (three pieces) yields
            // zeros. Non-numeric pieces make Convert.ToInt32 throw.
            if (d.Count() == 2)
            {
                Count = Convert.ToInt32(d[0]);
                Diameter = Convert.ToInt32(d[1]);
            }
            else
            {
                Count = 0;
                Diameter = 0;
            }
            Positions = new List<XYZ>();
        }
        /// <summary>
        /// 获取钢筋格式
        /// </summary>
        public string GetDesignation()
        {
            string b;
            // Unknown grades, including 0, are written with "$", so they read back as grade 3.
            switch (Grade)
            {
                case 1:
                    b = "#";
                    break;
                case 2:
                    b = "&";
                    break;
                case 3:
                    b = "$";
                    break;
                case 4:
                    b = "'";
                    break;
                default:
                    b = "$";
                    break;
            }
            return Count + b + Diameter;
        }
        public bool IsSameAs(RebarBar b)
        {
            //数据判断
            if (Grade != b.Grade
                || Count != b.Count
                || Diameter != b.Diameter)
            {
                return false;
            }
            // Two null point lists count as equal once the numeric fields match.
            if (Positions == null && b.Positions == null)
            {
                return true;
            }
            //距离判断
            if (Positions.Count != b.Positions.Count)
            {
                return false;
            }
            // Each point needs some point of the other bar within 0.001 in model distance.
            foreach (XYZ point in Positions)
            {
                bool pointequal = false;
                foreach (XYZ ipoint in b.Positions)
                {
                    if (point.DistanceTo(ipoint) < 0.001)
                    {
                        pointequal = true;
                        break;
                    }
                }
                if (!pointequal)
                {
                    return false;
                }
            }
            return true;
        }

        #region 外部类静态处理
        /// <summary>
        /// 根据字符串生成数据
        /// </summary>
        public static List<RebarBar> ParseList(string b)
        {
            List<RebarBar> d = new List<RebarBar>();
            // Each '+'-separated piece is parsed on its own, and pieces that fail are skipped
            // silently. For example, "3#20+2&25+x" gives (1,3,20) and (2,2,25) and drops "x".
            string[] i = b.Split('+');
            foreach (string l in i)
            {
                string[] v = l.Split('#', '&', '$', '\'');
                int x = GetSeparatorType(l);
                // Checking x > 0 rejects pieces with no separator. The count of two excludes
                // pieces with more than one separator.
                if (v.Count() == 2 && x > 0)
                {
                    RebarBar y = new RebarBar(x, Convert.ToInt32(v[0]), Convert.ToInt32(v[1]));
                    d.Add(y);
                }
            }
            return d;
        }
        public static RebarBar CloneBar(RebarBar b)
        {
            RebarBar d = new RebarBar();
            d.Grade = b.Grade;
            d.Count = b.Count;
            d.Diameter = b.Diameter;
            if (b.Positions == null)
            {
                d.Positions = null;
            }
            else
            {
                // The copy gets a new list, so adding or removing points on it leaves the source
                // untouched, but the XYZ elements are shared.
                d.Positions = new List<XYZ>(b.Positions);
            }
            return d;
        }
        public static int SumCount(List<RebarBar> b)
        {
            int d = 0;
            foreach (RebarBar i in b)
            {
                d += i.Count;
            }
            return d;
        }
        public static double SumArea(List<RebarBar> b)
        {
            double d = 0;
            foreach (RebarBar i in b)
            {
                d += i.GetTotalArea();
            }
            return d;
        }
        /// <summary>
        /// Returns true when the bars whose diameter is at least the required one together reach
        /// the required count. Grade is not considered. For example, requiring 4 of 20 against 2 of
        /// 25 and 3 of 18 leaves 4-2=2, so the result is false.
        /// </summary>
        public static bool IsSatisfiedBy(List<RebarBar> b, RebarBar d)
        {
            int i = d.Count;
            foreach (RebarBar l in b)
            {
                if (l.Diameter >= d.Diameter)
                {
                    i -= l.Count;
                }
            }
            if (i > 0)
            {
                return false;
            }
            return true;
        }
        public static double GetTensileStrength(int b)
        {
            // Grade indices outside 1–4 fall back to the same value as grade 3.
            switch (b)
            {
                case 1:
                    return 270;
                case 2:
                    return 300;
                case 3:
                    return 360;
                case 4:
                    return 435;
                default:
                    return 360;
            }
        }
        public static double GetLapLengthFactor(int b)
        {
            double i;
            // Only the listed values, 15 to 80 in steps of 5, are matched exactly. Any other input
            // returns 14.3, the value for 30.
            switch (b)
            {
                case 15:
                    i = 7.2;
                    break;
                case 20:
                    i = 9.6;
                    break;
                case 25:
                    i = 11.9;
                    break;
                case 30:
                    i = 14.3;
                    break;
                case 35:
                    i = 16.7;
                    break;
                case 40:
                    i = 19.1;
                    break;
                case 45:
                    i = 21.1;
                    break;
                case 50:
                    i = 23.1;
                    break;
                case 55:
                    i = 25.3;
                    break;
                case 60:
                    i = 27.5;
                    break;
                case 65:
                    i = 29.7;
                    break;
                case 70:
                    i = 31.8;
                    break;
                case 75:
                    i = 33.8;
                    break;
                case 80:
                    i = 35.9;
                    break;
                default:
                    i = 14.3;
                    break;
            }
            return i;
        }
        /// <summary>
        /// 判断数据格式
        /// </summary>
        public static int GetSeparatorType(string b)
        {
            // Checks run in this order, so text that contains both '#' and '$' reports 1.
            if (b.Contains('#'))
            {
                return 1;
            }
            if (b.Contains('&'))
            {
                return 2;
            }
            if (b.Contains('$'))
            {
                return 3;
            }
            if (b.Contains('\''))
            {
                return 4;
            }
            return 0;
        }
        public static List<RebarBar> RemoveMatches(List<RebarBar> b, RebarBar d)
        {
            // Modifies the list passed in and returns that same list. The i-- revisits the index
            // after RemoveAt shifts the later items down, so consecutive matches are all removed.
            for (int i = 0; i < b.Count; i++)
            {
                if (b[i].IsSameAs(d))
                {
                    b.RemoveAt(i);
                    i--;
                }
            }
            return b;
        }
        public static void SortByDirection(ref List<RebarBar> b, XYZ d)
        {
            // List.Sort reorders in place and is not stable, so bars tied within tolerance may
            // come out in any order.
            b.Sort(new DirectionComparer(d));
        }
        public static string JoinDesignations(List<RebarBar> b)
        {
            string d = "";
            foreach (RebarBar i in b)
            {
                d = d + i.GetDesignation() + "+";
            }
            // An empty list yields an empty string. Otherwise the trailing '+' from the loop is
            // removed, so two bars give "3#20+2&25".
            if (d.Length == 0)
            {
                return d;
            }
            return d.Remove(d.Length - 1, 1);
        }
        public class DirectionComparer : IComparer<RebarBar>
        {

            private XYZ direction;

            public DirectionComparer(XYZ b)
            {
                // Normalizing makes each dot product a signed distance along the direction, so the
                // length of the passed vector does not change the order.
                direction = b.Normalize();
            }
            public int Compare(RebarBar b, RebarBar d)
            {
                // Only the first point of each bar is used, so every bar being sorted must have at
                // least one position.
                double i = b.Positions[0].DotProduct(direction);
                double l = d.Positions[0].DotProduct(direction);
                // Values within MathUtility's tolerance count as equal, which gives an ascending
                // order along the direction.
                if (MathUtility.IsEqual(i, l))
                {
                    return 0;
                }
                if (MathUtility.GreaterThan(i, l))
                {
                    return 1;
                }
                return -1;
            }
        }
        #endregion
    }
}
