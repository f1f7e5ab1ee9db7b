/*
 * Numeric helpers: LINQ-based Max and Min, degree normalizing and wrapping, linear interpolation
 * with or without clamping, and tangent-to-sine or cosine conversion. ExtraOrInterpolateAnglesDeg
 * wraps both angles to (-180, 180], converts them to radians and hands them to CurveAngle.
 * CurveAngle places them on the unit circle and blends them with Slerp, so angles are interpolated
 * along the arc between them rather than as plain numbers.
 */
using System;
using System.Linq;
using Steentoets.Infrastructure;
namespace Steentoets.Data
{
	public static class Mathematics
	{
		public static double Max(params double[] values)
		{
			// Like Enumerable.Max, this throws InvalidOperationException for an empty argument
			// list; Min behaves the same way.
			return System.Linq.Enumerable.Max(values);
		}
		public static double Min(params double[] values)
		{
			return System.Linq.Enumerable.Min(values);
		}
		public static double NormalizeAngle(double value)
		{
			double result;
			// Only values beyond ±360 are shifted, into [0, 360): 725 gives 5 and -370 gives 350.
			// Values such as -90 or 360 come back unchanged.
			if (value > 360.0 || value < -360.0)
			{
				double turns = System.Math.Floor(value / 360.0);
				result = value - turns * 360.0;
			}
			else
			{
				result = value;
			}
			return result;
		}
		public static void Swap(ref double d1, ref double d2)
		{
			double temp = d1;
			d1 = d2;
			d2 = temp;
		}
		public static double Interpolate(double a, double b, double x, double y, double v)
		{
			// Two points closer than 1E-10 cannot define a line, so this throws;
			// ExtraOrInterpolate returns InvalidValues.CInvalid in that case instead.
			if (System.Math.Abs(b - a) < 1E-10)
			{
				throw new System.ArgumentException(ResourceManager.GetResourceString("InterpolationErrorId"));
			}
			// Swapping both pairs keeps a below b so the clamping tests hold; outside [a, b] the
			// value at the nearer end is returned. Example: a=0, b=10, x=2, y=4, v=2.5 gives
			// fraction 0.25 and result 2.5.
			if (b < a)
			{
				Mathematics.Swap(ref b, ref a);
				Mathematics.Swap(ref x, ref y);
			}
			double result;
			if (v <= a)
			{
				result = x;
			}
			else
			{
				if (v >= b)
				{
					result = y;
				}
				else
				{
					double fraction = (v - a) / (b - a);
					result = x * (1.0 - fraction) + fraction * y;
				}
			}
			return result;
		}
		public static double ExtraOrInterpolate(double a, double b, double x, double y, double v)
		{
			double result;
			if (System.Math.Abs(b - a) < 1E-10)
			{
				result = InvalidValues.CInvalid;
			}
			else
			{
				if (b < a)
				{
					Mathematics.Swap(ref b, ref a);
					Mathematics.Swap(ref x, ref y);
				}
				// No clamping here: with a=0, b=10, x=2, y=4 and v=15, the fraction is 1.5 and the
				// result is 5.
				double fraction = (v - a) / (b - a);
				result = x * (1.0 - fraction) + fraction * y;
			}
			return result;
		}
		public static double Tan2Sin(double aTangens)
		{
			return System.Math.Sin(System.Math.Atan(aTangens));
		}
		public static double Tan2Cos(double tana)
		{
			// Equals cos(atan t) = 1/sqrt(1 + t²), which is never negative; tana = 1 gives about
			// 0.7071.
			return System.Math.Sqrt(1.0 / (System.Math.Pow(tana, 2.0) + 1.0));
		}
		public static double WrapBetweenPi(double angle)
		{
			// Maps the angle into (-π, π]; exactly -π becomes π.
			return angle + 2 * Math.PI * System.Math.Floor((Math.PI - angle) / (2 * Math.PI));
		}
		public static double WrapBetween180(double angle)
		{
			// Maps the angle into (-180, 180]: 270 gives -90 and -180 gives 180.
			return angle + 360.0 * System.Math.Floor((180.0 - angle) / 360.0);
		}
		public static double ExtraOrInterpolateAnglesDeg(double a, double b, double betaFrom, double betaTo, double v)
		{
			double result;
			if (System.Math.Abs(b - a) < 1E-10)
			{
				result = InvalidValues.CInvalid;
			}
			else
			{
				if (b < a)
				{
					Mathematics.Swap(ref b, ref a);
					Mathematics.Swap(ref betaFrom, ref betaTo);
				}
				// step falls outside [0, 1] when v lies outside [a, b]. Example: betaFrom 10,
				// betaTo 350 and step 0.5 give 0, not 180, because 350 is wrapped to -10 first.
				double step = (v - a) / (b - a);
				double wrappedFrom = Mathematics.WrapBetween180(betaFrom);
				double wrappedTo = Mathematics.WrapBetween180(betaTo);
				result = Mathematics.Rad2Deg(Mathematics.CurveAngle(Mathematics.Deg2Rad(wrappedFrom), Mathematics.Deg2Rad(wrappedTo), step));
			}
			return result;
		}
		public static double Rad2Deg(double angle)
		{
			return angle * 180.0 / Math.PI;
		}
		public static double Deg2Rad(double angle)
		{
			return angle * Math.PI / 180.0;
		}
		public static double CurveAngle(double from, double to, double step)
		{
			double result;
			// Step 0 returns from unchanged, and step 1 returns to, without going through the unit
			// circle; any other step yields an Atan2 result in radians within [-π, π].
			if (System.Math.Abs(step - 0.0) < 1E-10)
			{
				result = from;
			}
			else
			{
				if (System.Math.Abs(from - to) < 1E-10 || System.Math.Abs(step - 1.0) < 1E-10)
				{
					result = to;
				}
				else
				{
					Vector2 fromVector = new Vector2(System.Math.Cos(from), System.Math.Sin(from));
					Vector2 toVector = new Vector2(System.Math.Cos(to), System.Math.Sin(to));
					Vector2 curved = Mathematics.Slerp(fromVector, toVector, step);
					result = System.Math.Atan2(curved.Y, curved.X);
				}
			}
			return result;
		}
		public static Vector2 Slerp(Vector2 from, Vector2 to, double step)
		{
			Vector2 result;
			if (System.Math.Abs(step - 0.0) < 1E-10)
			{
				result = from;
			}
			else
			{
				if (from == to || System.Math.Abs(step - 1.0) < 1E-10)
				{
					result = to;
				}
				else
				{
					// The dot product equals the cosine of the angle only for unit vectors, which
					// CurveAngle supplies. The weights sin((1-step)·angle)/sin(angle) and
					// sin(step·angle)/sin(angle) keep the blended vector on the arc between from
					// and to.
					double angle = System.Math.Acos(Mathematics.Dot(from, to));
					if (System.Math.Abs(angle - 0.0) < 1E-10)
					{
						result = to;
					}
					else
					{
						double sinAngle = System.Math.Sin(angle);
						Vector2 fromPart = System.Math.Sin((1.0 - step) * angle) / sinAngle * from;
						Vector2 toPart = System.Math.Sin(step * angle) / sinAngle * to;
						result = fromPart + toPart;
					}
				}
			}
			return result;
		}
		public static double Dot(Vector2 v1, Vector2 v2)
		{
			return v1.X * v2.X + v1.Y * v2.Y;
		}
	}
}
