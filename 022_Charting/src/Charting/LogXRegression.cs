/*
 * Fits y against ln|x − shift|, with the shift set by SetShift; points exactly at the shift are
 * skipped. The sign of the first accepted point's offset fixes which side is valid. The predicting
 * methods return 1.7E+308 for x on the other side or at the shift, and also before any point is
 * added.
 */
using System;

namespace Charting
{
	internal class LogXRegression : LinearRegression
	{
		private double shiftX;

		private int sign;

		private double ToLog(double x)
		{
			return Math.Log(Math.Abs(x - shiftX));
		}

		private double FromLog(double value)
		{
			if (value != 1.7E+308)
			{
				return shiftX + (double)sign * Math.Exp(value);
			}
			return value;
		}

		public override void SetShift(double x, double y)
		{
			shiftX = x;
		}

		public override void Add(double x, double y)
		{
			if (x != shiftX)
			{
				if (sign == 0)
				{
					sign = MathUtil.Sign(x - shiftX);
				}
				base.Add(ToLog(x), y);
			}
		}

		public override double Predict(double x)
		{
			if ((double)sign * (x - shiftX) > 0.0)
			{
				return base.Predict(ToLog(x));
			}
			return 1.7E+308;
		}

		public override double Coefficient(int index)
		{
			// With all x equal, the base intercept is a mean log value, so it is mapped back to x
			// as shift + sign·e^value.
			if (index == 0 && base.Coefficient(1) == 1.7E+308)
			{
				return FromLog(base.Coefficient(0));
			}
			return base.Coefficient(index);
		}

		public override double PredictionError(double x)
		{
			if ((double)sign * (x - shiftX) > 0.0)
			{
				return base.PredictionError(ToLog(x));
			}
			return 1.7E+308;
		}

		public override double PredictionBand(double x)
		{
			if ((double)sign * (x - shiftX) > 0.0)
			{
				return base.PredictionBand(ToLog(x));
			}
			return 1.7E+308;
		}
	}
}
