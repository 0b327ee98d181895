/*
 * Fits a straight line y = a + b·x by least squares from running sums, so only the sums and the
 * count are stored as points arrive. Gradient and intercept are computed on demand and cached
 * until the next Add. 1.7E+308 is both the "not cached" marker and the value returned when a
 * result is undefined. Correlation, residual standard error and both error bands come from the
 * same five sums.
 */
namespace Charting
{
	internal class LinearRegression : IRegression
	{
		private double sumX;

		private double sumY;

		private double sumXX;

		private double sumYY;

		private double sumXY;

		private int count;

		/// <summary>
		/// Reset to the marker on every Add so that the next read recomputes the value.
		/// </summary>
		private double cachedGradient = 1.7E+308;

		private double cachedIntercept = 1.7E+308;

		public virtual void SetShift(double x, double y)
		{
		}

		void IRegression.SetShift(double x, double y)
		{
			SetShift(x, y);
		}

		public virtual void Add(double x, double y)
		{
			// Non-finite points are dropped and leave the sums and count untouched.
			if (double.IsNaN(x) || double.IsNaN(y) || double.IsInfinity(x) || double.IsInfinity(y))
			{
				return;
			}
			sumX += x;
			sumY += y;
			sumXX += x * x;
			sumYY += y * y;
			sumXY += x * y;
			count++;
			cachedGradient = 1.7E+308;
			cachedIntercept = 1.7E+308;
		}

		void IRegression.Add(double x, double y)
		{
			Add(x, y);
		}

		public virtual double Predict(double x)
		{
			double gradient = GetGradient();
			double intercept = GetIntercept();
			if (gradient == 1.7E+308)
			{
				if (x == intercept)
				{
					return intercept;
				}
				return 1.7E+308;
			}
			return gradient * x + intercept;
		}

		public virtual int DegreesOfFreedom()
		{
			return count - 2;
		}

		int IRegression.DegreesOfFreedom()
		{
			return DegreesOfFreedom();
		}

		public virtual double Coefficient(int index)
		{
			switch (index)
			{
			case 0:
				return GetIntercept();
			case 1:
				return GetGradient();
			default:
				return 1.7E+308;
			}
		}

		private double GetGradient()
		{
			if (cachedGradient != 1.7E+308)
			{
				return cachedGradient;
			}
			// This is count times the spread of x, and it is zero with fewer than two distinct x
			// values. Example: (0,1), (1,3), (2,5) gives 3·5−3·3 = 6, gradient (3·13−3·9)/6 = 2
			// and intercept (9·5−3·13)/6 = 1.
			double denominator = count * sumXX - sumX * sumX;
			if (denominator == 0.0)
			{
				return 1.7E+308;
			}
			return cachedGradient = (count * sumXY - sumX * sumY) / denominator;
		}

		private double GetIntercept()
		{
			if (cachedIntercept != 1.7E+308)
			{
				return cachedIntercept;
			}
			double denominator = count * sumXX - sumX * sumX;
			// When every x is equal, the shared x value is stored in the intercept slot, and
			// Predict returns it only for that same x.
			if (denominator == 0.0)
			{
				if (count != 0)
				{
					return cachedIntercept = sumX / count;
				}
				return 1.7E+308;
			}
			return cachedIntercept = (sumY * sumXX - sumX * sumXY) / denominator;
		}

		public virtual double Slope()
		{
			// Pearson correlation is the covariance over the product of both spreads; it returns 1
			// when either spread is zero.
			double denominator = MathUtil.Sqrt((count * sumXX - sumX * sumX) * (count * sumYY - sumY * sumY));
			if (denominator == 0.0)
			{
				return 1.0;
			}
			return (count * sumXY - sumX * sumY) / denominator;
		}

		double IRegression.Correlation()
		{
			return Slope();
		}

		public virtual double RSquared()
		{
			double denominator = (count * sumXX - sumX * sumX) * (count * sumYY - sumY * sumY);
			if (denominator == 0.0)
			{
				return 0.0;
			}
			double residual = count * sumXY - sumX * sumY;
			residual = denominator - residual * residual;
			// The ratio ends up as the residual sum of squares divided by count − 2, or by count
			// with two points or fewer, so its square root is the residual standard error.
			residual = ((count <= 2) ? (residual * ((sumYY - sumY * sumY / (double)count) / (double)count)) : (residual * ((sumYY - sumY * sumY / (double)count) / (double)(count - 2))));
			return MathUtil.Sqrt(residual / denominator);
		}

		double IRegression.StandardError()
		{
			return RSquared();
		}

		public virtual double PredictionError(double x)
		{
			if (count <= 0)
			{
				return 1.7E+308;
			}
			double spread = sumXX - sumX * sumX / (double)count;
			if (spread == 0.0)
			{
				return 1.7E+308;
			}
			double error = RSquared();
			// Standard error of the fitted line at x, which grows with the distance from the mean
			// of x; PredictionBand adds 1 inside the root to cover a single new observation.
			return MathUtil.Sqrt(1.0 / (double)count + (x - sumX / (double)count) * (x - sumX / (double)count) / spread) * error;
		}

		double IRegression.PredictionError(double x)
		{
			return PredictionError(x);
		}

		public virtual double PredictionBand(double x)
		{
			if (count <= 0)
			{
				return 1.7E+308;
			}
			double spread = sumXX - sumX * sumX / (double)count;
			if (spread == 0.0)
			{
				return 1.7E+308;
			}
			double error = RSquared();
			return MathUtil.Sqrt(1.0 + 1.0 / (double)count + (x - sumX / (double)count) * (x - sumX / (double)count) / spread) * error;
		}

		double IRegression.PredictionBand(double x)
		{
			return PredictionBand(x);
		}
	}
}
