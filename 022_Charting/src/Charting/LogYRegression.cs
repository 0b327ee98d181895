/*
 * Fits ln|y − shift| against x and maps predictions back as shift + sign·e^value, with the sign
 * taken from the first accepted y. PredictionError and PredictionBand are inherited, so they stay
 * in log units.
 */
using System;

namespace Charting
{
	internal class LogYRegression : LinearRegression
	{
		private double shiftY;

		private int sign;

		private double ToLog(double y)
		{
			return Math.Log(Math.Abs(y - shiftY));
		}

		private double FromLog(double value)
		{
			if (value != 1.7E+308)
			{
				return shiftY + (double)sign * Math.Exp(value);
			}
			return value;
		}

		public override void SetShift(double x, double y)
		{
			shiftY = y;
		}

		public override void Add(double x, double y)
		{
			if (y != shiftY)
			{
				if (sign == 0)
				{
					sign = MathUtil.Sign(y - shiftY);
				}
				base.Add(x, ToLog(y));
			}
		}

		public override double Predict(double x)
		{
			// With an undefined gradient, base.Predict yields an x value or the marker, so the
			// result is not mapped.
			if (Coefficient(1) == 1.7E+308)
			{
				return base.Predict(x);
			}
			return FromLog(base.Predict(x));
		}
	}
}
