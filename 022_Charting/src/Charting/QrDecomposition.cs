/*
 * Householder QR factorization of a matrix with at least as many rows as columns. It is done in
 * place on the array passed to the constructor, which is overwritten. Afterwards the entries on
 * and below the diagonal hold the Householder vectors, those above hold R's off-diagonal part, and
 * rDiagonal holds R's diagonal. GetR, GetQ and Solve read this packed form; Solve applies Qᵀ and
 * then back-substitutes through R to get least-squares coefficients.
 */
using System;

namespace Charting
{
	internal class QrDecomposition
	{
		private double[][] qr;

		private int rows;

		private int columns;

		private double[] rDiagonal;

		internal QrDecomposition(double[][] matrix)
		{
			qr = matrix;
			rows = matrix.Length;
			columns = matrix[0].Length;
			rDiagonal = new double[columns];
			for (int i = 0; i < columns; i++)
			{
				// Dividing by the largest magnitude before squaring keeps the column norm from
				// overflowing or underflowing.
				double scale = 0.0;
				for (int j = i; j < rows; j++)
				{
					scale = Math.Max(scale, Math.Abs(qr[j][i]));
				}
				double norm = 0.0;
				if (scale > 0.0)
				{
					for (int k = i; k < rows; k++)
					{
						double value = qr[k][i] / scale;
						norm += value * value;
					}
					norm = scale * Math.Sqrt(norm);
				}
				if (norm != 0.0)
				{
					// Giving the norm the diagonal entry's sign avoids cancellation when 1 is
					// added below.
					if (qr[i][i] < 0.0)
					{
						norm = 0.0 - norm;
					}
					for (int l = i; l < rows; l++)
					{
						qr[l][i] /= norm;
					}
					qr[i][i]++;
					for (int m = i + 1; m < columns; m++)
					{
						double sum = 0.0;
						for (int n = i; n < rows; n++)
						{
							sum += qr[n][i] * qr[n][m];
						}
						sum = (0.0 - sum) / qr[i][i];
						for (int row = i; row < rows; row++)
						{
							qr[row][m] += sum * qr[row][i];
						}
					}
				}
				// A zero column leaves the norm at 0, which IsFullRank reports as rank deficiency.
				rDiagonal[i] = 0.0 - norm;
			}
		}

		internal bool IsFullRank()
		{
			for (int i = 0; i < columns; i++)
			{
				if (rDiagonal[i] == 0.0)
				{
					return false;
				}
			}
			return true;
		}

		internal double[][] GetLowerTrapezoid()
		{
			double[][] result = new double[rows][];
			for (int i = 0; i < rows; i++)
			{
				double[] row = (result[i] = new double[columns]);
				double[] source = qr[i];
				for (int j = 0; j < columns; j++)
				{
					if (i >= j)
					{
						row[j] = source[j];
					}
					else
					{
						row[j] = 0.0;
					}
				}
			}
			return result;
		}

		internal double[][] GetR()
		{
			double[][] result = new double[columns][];
			for (int i = 0; i < columns; i++)
			{
				double[] row = (result[i] = new double[columns]);
				for (int j = 0; j < columns; j++)
				{
					if (i < j)
					{
						row[j] = qr[i][j];
					}
					else if (i == j)
					{
						row[j] = rDiagonal[i];
					}
					else
					{
						row[j] = 0.0;
					}
				}
			}
			return result;
		}

		internal double[][] GetQ()
		{
			double[][] q = new double[rows][];
			for (int i = 0; i < rows; i++)
			{
				q[i] = new double[columns];
			}
			// Builds the thin Q by applying the reflections to identity columns, last reflection
			// first.
			for (int col = columns - 1; col >= 0; col--)
			{
				for (int j = 0; j < rows; j++)
				{
					q[j][col] = 0.0;
				}
				q[col][col] = 1.0;
				for (int k = col; k < columns; k++)
				{
					if (qr[col][col] != 0.0)
					{
						double sum = 0.0;
						for (int l = col; l < rows; l++)
						{
							sum += qr[l][col] * q[l][k];
						}
						sum = (0.0 - sum) / qr[col][col];
						for (int m = col; m < rows; m++)
						{
							q[m][k] += sum * qr[m][col];
						}
					}
				}
			}
			return q;
		}

		internal double[] Solve(double[] values)
		{
			// Applies each reflection to values in place, turning the input into Qᵀ times it.
			for (int col = 0; col < columns; col++)
			{
				double sum = 0.0;
				for (int i = col; i < rows; i++)
				{
					sum += qr[i][col] * values[i];
				}
				sum = (0.0 - sum) / qr[col][col];
				for (int j = col; j < rows; j++)
				{
					values[j] += sum * qr[j][col];
				}
			}
			// Back substitution through R, which needs every rDiagonal entry nonzero; Solve itself
			// does not check this.
			for (int col = columns - 1; col >= 0; col--)
			{
				values[col] /= rDiagonal[col];
				for (int k = 0; k < col; k++)
				{
					values[k] -= values[col] * qr[k][col];
				}
			}
			double[] result = new double[columns];
			for (int l = 0; l < columns; l++)
			{
				result[l] = values[l];
			}
			return result;
		}
	}
}
