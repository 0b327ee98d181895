/*
 * Fits a polynomial of fixed degree by least squares and keeps every point so the fit can be
 * rebuilt. Add only appends and clears the coefficients. The first method that needs them calls
 * Fit, which solves the design matrix by QR decomposition and resets the residual and inverse-R
 * caches. Leverage reuses that decomposition for both error bands, and a fit exists only once
 * there are at least two points.
 */
using System;
using System.Collections;

namespace Charting
{
	internal class PolynomialRegression : IRegression
	{
		private double sumY;

		private double sumYY;

		private double[] coefficients;

		private QrDecomposition qr;

		private double[][] rInverse;

		private double cachedResidual;

		private int degree = 1;

		private ArrayList xValues = new ArrayList();

		private ArrayList yValues = new ArrayList();

		internal PolynomialRegression(int degree)
		{
			this.degree = degree;
		}

		public virtual void SetShift(double x, double y)
		{
		}

		void IRegression.SetShift(double x, double y)
		{
			SetShift(x, y);
		}

		public virtual void Add(double x, double y)
		{
			sumY += y;
			sumYY += y * y;
			int index = xValues.Add((object)x);
			index = yValues.Add((object)y);
			coefficients = null;
		}

		void IRegression.Add(double x, double y)
		{
			Add(x, y);
		}

		public virtual double Evaluate(double x)
		{
			Fit();
			if (coefficients == null)
			{
				return 1.7E+308;
			}
			double result = 0.0;
			// Horner's scheme, highest power first: coefficients 1, 2, 3 at x = 2 give (3·2+2)·2+1
			// = 17.
			for (int i = coefficients.Length - 1; i >= 0; i--)
			{
				result = result * x + coefficients[i];
			}
			return result;
		}

		double IRegression.Predict(double x)
		{
			return Evaluate(x);
		}

		public virtual int DegreesOfFreedom()
		{
			return xValues.Count - degree - 1;
		}

		int IRegression.DegreesOfFreedom()
		{
			return DegreesOfFreedom();
		}

		public virtual double Coefficient(int index)
		{
			Fit();
			if (coefficients == null || index < 0 || index >= coefficients.Length)
			{
				return 1.7E+308;
			}
			return coefficients[index];
		}

		public virtual double RSquared()
		{
			if (xValues.Count == 0)
			{
				return 1.0;
			}
			// Total sum of squares of y about its mean; it is zero when every y is equal.
			double totalSquares = sumYY - sumY * sumY / (double)xValues.Count;
			if (totalSquares == 0.0)
			{
				return 1.0;
			}
			double residual = ResidualSumOfSquares();
			// Square root of the explained fraction, which is the multiple correlation coefficient
			// that Correlation exposes.
			return MathUtil.Sqrt((totalSquares - residual) / totalSquares);
		}

		double IRegression.Correlation()
		{
			return RSquared();
		}

		public virtual double StandardError()
		{
			if (DegreesOfFreedom() <= 0)
			{
				return 0.0;
			}
			return MathUtil.Sqrt(ResidualSumOfSquares() / (double)DegreesOfFreedom());
		}

		double IRegression.StandardError()
		{
			return StandardError();
		}

		private double ResidualSumOfSquares()
		{
			// Fit sets cachedResidual to the marker, so the cache is used only after a fresh fit
			// has been summed once.
			if (coefficients != null && cachedResidual != 1.7E+308)
			{
				return cachedResidual;
			}
			Fit();
			if (coefficients == null)
			{
				return 0.0;
			}
			cachedResidual = 0.0;
			for (int i = 0; i < xValues.Count; i++)
			{
				double difference = Evaluate((double)xValues[i]) - (double)yValues[i];
				cachedResidual += difference * difference;
			}
			return cachedResidual;
		}

		public virtual double PredictionError(double x)
		{
			return Math.Sqrt(Leverage(x)) * StandardError();
		}

		double IRegression.PredictionError(double x)
		{
			return PredictionError(x);
		}

		public virtual double PredictionBand(double x)
		{
			return Math.Sqrt(Leverage(x) + 1.0) * StandardError();
		}

		double IRegression.PredictionBand(double x)
		{
			return PredictionBand(x);
		}

		private void Fit()
		{
			if (coefficients == null)
			{
				// Capped at count − 1 so the system is never underdetermined; with one point, or a
				// degree below 1, no fit is made and the coefficients stay null.
				int effectiveDegree = Math.Min(degree, xValues.Count - 1);
				if (effectiveDegree > 0)
				{
					double[][] design = new double[xValues.Count][];
					for (int i = 0; i < xValues.Count; i++)
					{
						// Each row holds 1, x, x², … up to the effective degree.
						double[] row = (design[i] = new double[effectiveDegree + 1]);
						double x = (double)xValues[i];
						row[0] = 1.0;
						for (int j = 1; j <= effectiveDegree; j++)
						{
							row[j] = row[j - 1] * x;
						}
					}
					double[] values = new double[yValues.Count];
					for (int k = 0; k < yValues.Count; k++)
					{
						values[k] = (double)yValues[k];
					}
					qr = new QrDecomposition(design);
					double[] solution = qr.Solve(values);
					// Sized for the requested degree, so powers dropped by the cap are padded with
					// 0.
					coefficients = new double[degree + 1];
					for (int l = 0; l < coefficients.Length; l++)
					{
						coefficients[l] = ((l < solution.Length) ? solution[l] : 0.0);
					}
					cachedResidual = 1.7E+308;
					rInverse = null;
				}
			}
		}

		private double Leverage(double x)
		{
			if (coefficients == null || rInverse == null)
			{
				Fit();
				if (coefficients == null)
				{
					return 0.0;
				}
				// Reads qr, so it must follow Fit; Fit clears rInverse whenever it refits.
				rInverse = InvertUpperTriangular(qr.GetR());
			}
			double sum = 0.0;
			// Computes vᵀ(RᵀR)⁻¹v with v = (1, x, x², …). Each term evaluates one column of R⁻¹ at
			// x by Horner, giving one entry of R⁻ᵀv, and the sum of squares is the leverage of x.
			for (int i = 0; i < rInverse.Length; i++)
			{
				double term = 0.0;
				for (int j = i; j >= 0; j--)
				{
					term = term * x + rInverse[j][i];
				}
				sum += term * term;
			}
			return sum;
		}

		private double[][] InvertUpperTriangular(double[][] matrix)
		{
			int size = matrix.Length;
			double[][] inverse = new double[size][];
			// Back substitution from the bottom row up, because each row of the inverse uses the
			// rows below it; the diagonal of R must be nonzero.
			for (int row = size - 1; row >= 0; row--)
			{
				double[] source = matrix[row];
				double[] target = (inverse[row] = new double[size]);
				for (int i = 0; i < row; i++)
				{
					target[i] = 0.0;
				}
				double diagonal = (target[row] = 1.0 / source[row]);
				for (int j = row + 1; j < size; j++)
				{
					double sum = 0.0;
					for (int k = row + 1; k <= j; k++)
					{
						sum += source[k] * inverse[k][j];
					}
					target[j] = (0.0 - diagonal) * sum;
				}
			}
			return inverse;
		}
	}
}
