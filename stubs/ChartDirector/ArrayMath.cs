// Stand-in for ChartDirector's ArrayMath (see Chart.cs): the array helpers the views call to
// thin out long series before drawing.
using System;
using System.Collections.Generic;
using System.Linq;

namespace ChartDirector
{
    public class ArrayMath
    {
        private double[] values;

        public ArrayMath(double[] a) { values = a == null ? new double[0] : (double[])a.Clone(); }
        public ArrayMath(DateTime[] a) : this(Chart.CTime(a)) { }

        /// <summary>Turns the array into a classifier: 1 at every majorSkip-th element from
        /// initialSkip on, 0 elsewhere.</summary>
        public ArrayMath selectRegularSpacing(int majorSkip, int minorSkip = 0, int initialSkip = 0)
        {
            majorSkip = Math.Max(1, majorSkip);
            for (int i = 0; i < values.Length; i++)
                values[i] = i >= initialSkip && (i - initialSkip) % majorSkip == 0 ? 1 : 0;
            return this;
        }

        /// <summary>Groups src by the classifier (each non-zero element starts a group) and reduces
        /// every group with the given Chart.AggregateXxx method. NoValue entries are skipped.</summary>
        public double[] aggregate(double[] src, int method, double param = 50)
        {
            var groups = new List<List<double>>();
            int n = Math.Min(src.Length, values.Length);
            for (int i = 0; i < n; i++)
            {
                if (values[i] != 0 || groups.Count == 0) groups.Add(new List<double>());
                if (src[i] != Chart.NoValue) groups[groups.Count - 1].Add(src[i]);
            }
            return groups.Select(g => Reduce(g, method, param)).ToArray();
        }

        public DateTime[] aggregate(DateTime[] src, int method, double param = 50)
        {
            return Array.ConvertAll(aggregate(Chart.CTime(src), method, param), v => v == Chart.NoValue ? DateTime.MinValue : Chart.NTime(v));
        }

        /// <summary>The p-th percentile of the array (interpolated between neighbours).</summary>
        public double percentile(double p) { return Reduce(values.Where(v => v != Chart.NoValue).ToList(), Chart.AggregatePercentile, p); }

        private static double Reduce(List<double> g, int method, double param)
        {
            if (method == Chart.AggregateCount) return g.Count;
            if (g.Count == 0) return Chart.NoValue;
            switch (method)
            {
                case Chart.AggregateSum: return g.Sum();
                case Chart.AggregateAvg: return g.Average();
                case Chart.AggregateStdDev:
                    double avg = g.Average();
                    return Math.Sqrt(g.Sum(v => (v - avg) * (v - avg)) / g.Count);
                case Chart.AggregateMin: return g.Min();
                case Chart.AggregateMax: return g.Max();
                case Chart.AggregateMed: param = 50; goto case Chart.AggregatePercentile;
                case Chart.AggregatePercentile:
                    var s = g.OrderBy(v => v).ToArray();
                    double pos = Math.Max(0, Math.Min(100, param)) / 100 * (s.Length - 1);
                    int lo = (int)Math.Floor(pos);
                    return lo + 1 < s.Length ? s[lo] + (s[lo + 1] - s[lo]) * (pos - lo) : s[lo];
                case Chart.AggregateLast: return g[g.Count - 1];
                default: return g[0];
            }
        }
    }
}
