/*
 * Treats a histogram of value to weight as uniform when its weighted coefficient of variation is
 * under 5 percent; a histogram with zero or one entry always counts as uniform.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace HeapAnalysis
{
	public static class UniformityChecker
	{
		public static bool IsDistributionUniform(Dictionary<int, int> distribution)
		{
			if (distribution.Count <= 1)
			{
				return true;
			}
			double weightedSum = 0.0;
			double weightSum = 0.0;
			distribution.ToList().ForEach(delegate(KeyValuePair<int, int> pair)
			{
				int key = pair.Key;
				int weight = pair.Value;
				weightedSum += key * weight;
				weightSum += weight;
			});
			double weightedMean = weightedSum / weightSum;
			double weightedVarianceSum = 0.0;
			distribution.ToList().ForEach(delegate(KeyValuePair<int, int> pair)
			{
				int key = pair.Key;
				int weight = pair.Value;
				weightedVarianceSum += Math.Pow(key - weightedMean, 2.0) * weight;
			});
			// {10:1, 11:1} has mean 10.5 and deviation 0.5, about 4.8 percent, so it is uniform;
			// {10:1, 12:1} has mean 11 and deviation 1, about 9.1 percent, so it is not.
			if (100.0 * Math.Sqrt(weightedVarianceSum / weightSum) / weightedMean < 5.0)
			{
				return true;
			}
			return false;
		}
	}
}
