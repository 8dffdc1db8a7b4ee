using System;
using NorleNo.Common.Base;
using NorleNo.Device.FitLib.DesignWideResources.Clocks;

namespace NorleNo.Device.FitterPSoC.M0S8.DesignWideResources.Clocks
{
	/// <summary>
	/// Finds integer P/Q pairs with fvco = fref * P / Q, where all frequencies are in MHz (unit 6).
	/// </summary>
	internal static class CyPLLSolver
	{
		public const int MinP = 4;
		public const int MaxP = 259;

		private const byte MhzUnit = 6;

		public class CyPLLSolvedData
		{
			public readonly int P;
			public readonly int Q;
			public readonly double FVCO;
			public readonly double PPMError;
			public readonly double ActualPeriod;

			public CyPLLSolvedData(int p, int q, double fvco, double ppmError)
			{
				P = p;
				Q = q;
				FVCO = fvco;
				PPMError = ppmError;
				ActualPeriod = CyFrequency.FreqToPeriod(fvco, MhzUnit);
			}

			public override string ToString()
			{
				CyFrequency pllOut = CyFrequency.PeriodToFreq(ActualPeriod);
				return string.Format("{0}, Nominal err: {1}, P/Q: {2}/{3}", pllOut, PPMError, P, Q);
			}
		}

		/// <summary>
		/// The source range is checked first, then the desired output, and only then is a P/Q pair
		/// searched. The first failing check is returned and data stays null.
		/// </summary>
		public static CyErr Solve(string clkName, CyFrequency desiredFreq, CyClkRange srcRange, CyClkRange legalPllInputMin, CyClkRange legalPllInputMax, CyClkRange legalPllOutputMin, CyClkRange legalPllOutputMax, CyClkRange legalDeviceMax, out CyPLLSolvedData data)
		{
			data = null;

			CyErr err = DrcCheckInput(clkName, srcRange, legalPllInputMin, legalPllInputMax);
			if (err.IsNotOk)
			{
				return err;
			}

			err = DrcCheckOutput(clkName, desiredFreq, legalPllOutputMin, legalPllOutputMax, legalDeviceMax);
			if (err.IsNotOk)
			{
				return err;
			}

			CyClkRange legalPllOut = CyClkRange.Min(legalPllOutputMax, legalDeviceMax);
			// Use the PLL in maximum speed so that we can calculate the P and Q dividers with the highest precision possible
			CyClkRange legalPllIn = CyClkRange.CreateMaxLegalRange(desiredFreq, legalPllInputMin, legalPllOut);
			// The tolerance comes from the legal range percentages converted to ppm. The minus
			// side is negated so the window runs from a negative to a positive ppm error.
			err = Solve(desiredFreq.GetFrequencyIn(MhzUnit), -1.0 * CyMath.ConvertPercentToPPM(legalPllIn.MinusPercent), CyMath.ConvertPercentToPPM(legalPllIn.PlusPercent), CyFrequency.PeriodToFreq(srcRange.Period).GetFrequencyIn(MhzUnit), CyOptimizationMethod.FREQUENCY, out data);
			return err;
		}

		/// <summary>
		/// Checks a user-given P/Q pair instead of searching for one. The output check runs on the
		/// resulting fvco, not on a desired frequency.
		/// </summary>
		public static CyErr Solve(string clkName, CyClkRange srcRange, CyClkRange legalPllInputMin, CyClkRange legalPllInputMax, CyClkRange legalPllOutputMin, CyClkRange legalPllOutputMax, CyClkRange legalDeviceMax, int p, int q, out CyPLLSolvedData data)
		{
			data = null;

			CyErr err = DrcCheckInput(clkName, srcRange, legalPllInputMin, legalPllInputMax);
			if (err.IsNotOk)
			{
				return err;
			}

			// min and max Q values.
			int qMin = CalcMinQ(srcRange);
			int qMax = CalcMaxQ(srcRange);
			// qMin exceeds qMax when the reference is above 192 MHz. For example, fref = 200 gives
			// qMin = ceil(200/3) = 67, which is above the cap of 64.
			if (qMin > qMax)
			{
				return GenerateMinQGreaterThanMaxQError();
			}

			if (q < qMin || q > qMax)
			{
				return new CyErr("Q is outside of the legal range of {0} - {1}.", qMin, qMax);
			}

			if (p < MinP || p > MaxP)
			{
				return new CyErr("P is outside of the legal range of {0} - {1}.", MinP, MaxP);
			}

			double pllIn = CyFrequency.PeriodToFreq(srcRange.Period).GetFrequencyIn(MhzUnit);
			// Worked example: with pllIn = 12 MHz, P = 16 and Q = 4, fvco = 12 * 16 / 4 = 48 MHz.
			double fvco = pllIn * ((double)p / (double)q);
			// The ppm error is zero here because there is no target to measure against.
			data = new CyPLLSolvedData(p, q, fvco, 0.0);

			CyFrequency pllOut = CyFrequency.PeriodToFreq(data.ActualPeriod);
			return DrcCheckOutput(clkName, pllOut, legalPllOutputMin, legalPllOutputMax, legalDeviceMax);
		}

		private static CyErr GenerateMinQGreaterThanMaxQError()
		{
			return new CyErr("Given the source clocks current speed, there are no valid values for Q.");
		}

		public static int CalcMaxQ(CyClkRange srcRange)
		{
			return CalcMaxQ(CyFrequency.PeriodToFreq(srcRange.Period).GetFrequencyIn(MhzUnit));
		}

		public static int CalcMinQ(CyClkRange srcRange)
		{
			return CalcMinQ(CyFrequency.PeriodToFreq(srcRange.Period).GetFrequencyIn(MhzUnit));
		}

		private static CyErr DrcCheckInput(string clkName, CyClkRange srcRange, CyClkRange legalPllInputMin, CyClkRange legalPllInputMax)
		{
			if (!CyClkRange.RangeContains(legalPllInputMin, legalPllInputMax, srcRange))
			{
				return new CyErr("The {0}'s source clock is running at {1}, which is outside the valid range of {2}.", clkName, srcRange, CyClkRange.RangeToString(legalPllInputMin, legalPllInputMax));
			}

			return CyErr.Ok;
		}

		private static CyErr DrcCheckOutput(string clkName, CyFrequency desiredFreq, CyClkRange legalPllOutputMin, CyClkRange legalPllOutputMax, CyClkRange legalDeviceMax)
		{
			CyClkRange legalPllOut = CyClkRange.Min(legalPllOutputMax, legalDeviceMax);

			// The desired frequency is wrapped as a range with zero tolerance, so that only the
			// exact value is tested against the limits.
			var desiredFreqRange = new CyClkRange(desiredFreq.ToPeriodfs(), 0d, 0d);
			if (!CyClkRange.RangeContains(legalPllOutputMin, legalPllOut, desiredFreqRange))
			{
				// The message lists both the combined limit and each separate limit, so the user
				// can see whether the PLL or the device is the binding constraint.
				return new CyErr(string.Format("{0} is outside the legal range of {1} for the {2} clock.{3}The PLL only supports a range of {4} and the maximum speed supported by the currently selected device is {5}.", desiredFreq, CyClkRange.RangeToString(legalPllOutputMin, legalPllOut), clkName, Environment.NewLine, CyClkRange.RangeToString(legalPllOutputMin, legalPllOutputMax), legalDeviceMax));
			}

			return CyErr.Ok;
		}

		enum CyOptimizationMethod
		{
			// Find the solution that satisfies the constraints and minimizes the
			//		frequency error
			FREQUENCY = 0,

			// Find the smallest solution that satisfies the constraints and minimizes
			//		the power
			POWER = 1,

			// Find the largest solution that satisfies the constraints and minimizes
			//		power and long-term jitter
			LONG_TERM_JITTER = 2
		};

		// Calculate PLL dividers
		//
		// ftarg - Desired operating frequency
		// ftolmin - Minimum nominal accuracy in ppm
		// ftolmax - Maximum nominal accuracy in ppm
		// fref - Input reference frequency
		// optMethod - Method used for optimization
		//
		// data - output data with the valid solution
		private static CyErr Solve(double ftarg, double ftolmin, double ftolmax, double fref, CyOptimizationMethod optMethod, out CyPLLSolvedData data)
		{
			// data stays null on every failure path.
			data = null;

			// Optimal Q result - maximizes accuracy
			int optQ = -1;
			int optP = -1;
			// This starts at one million ppm, which is larger than any error within tolerance, so
			// the first candidate always replaces it.
			double optPPMError = 1000000.0;

			// User constrained values
			int qmin = CalcMinQ(fref);
			int qmax = CalcMaxQ(fref);

			// The temporary Q value that is used for iteration.
			int qTemp;
			Func<int, bool> qvalid;
			int qincr;

			// An empty Q range would let the loop run zero times. It returns the specific Q error
			// instead of "No solution found".
			if (qmin > qmax)
			{
				return GenerateMinQGreaterThanMaxQError();
			}

			// Long-term jitter optimizes from qmax down
			if (optMethod == CyOptimizationMethod.LONG_TERM_JITTER)
			{
				qTemp = qmax;
				qvalid = q => q >= qmin;
				qincr = -1;
			}
			// All other methods optimize from qmin up
			else
			{
				qTemp = qmin;
				qvalid = q => q <= qmax;
				qincr = 1;
			}

			// Linear iteration for valid Q values
			for (int q = qTemp; qvalid(q); q += qincr)
			{
				// P is the nearest integer to ftarg*q/fref. It is not checked against MinP/MaxP
				// here. Example: ftarg 48, fref 12, q 3 gives p = 12.
				int p = (int)Math.Round((ftarg * q) / fref);

				CyPLLSolvedData currentSoln = GetSolvedData(ftarg, fref, q, p);
				double fvco = currentSoln.FVCO;
				double ppmError = currentSoln.PPMError;

				// Save this solution if it satisfies the FTOL signal
				// It may be a candidate
				if (ftolmin <= ppmError && ppmError <= ftolmax)
				{
					// For power and long-term jitter, pick the first solution that
					// satisfies the ftol signal
					if (optMethod != CyOptimizationMethod.FREQUENCY)
					{
						optPPMError = ppmError;
						optP = p;
						optQ = q;
						data = currentSoln;
						break;
					}
					// For frequency optimization, pick the first best solution
					// that satisfies the ftol signal
					else if (Math.Abs(ppmError) < Math.Abs(optPPMError))
					{
						optP = p;
						optQ = q;
						optPPMError = ppmError;
						data = currentSoln;
					}
				}
			}

			// check for failed solution
			if (optP < 0 || optQ < 0)
			{
				return new CyErr("No solution found.");
			}

			// Recomputes the same values as the saved candidate from optP/optQ, which gives an
			// identical result to data.
			data = GetSolvedData(ftarg, fref, optQ, optP);

			return CyErr.Ok;
		}

		// Calculate the legal maximum Q value.
		// Maximizes resolution/minimizes quantization error
		// Divides reference frequency by a prescaler
		//
		// fref - Input reference frequency
		// return - The max Q value

		private static int CalcMaxQ(double fref)
		{
			// Q is at most floor(fref), so fref/Q stays at or above 1 MHz, and it is capped at 64.
			// Example: fref 24 gives 24, and fref 100 gives 64.
			int qMax = (int)Math.Min(Math.Floor(fref / 1.0), 64.0);
			return qMax;
		}


		// Calculate the legal minimum Q value.
		// Maximizes resolution/minimizes quantization error
		// Divides reference frequency by a prescaler
		//
		// fref - Input reference frequency
		// return - The min Q value

		private static int CalcMinQ(double fref)
		{
			// Q is at least ceil(fref/3), so fref/Q stays at or below 3 MHz, and it is at least 1.
			// Example: fref 24 gives 8.
			int qMin = (int)Math.Max(Math.Ceiling(fref / 3.0), 1.0);
			return qMin;
		}


		// Calculate the output frequency and nominal accuracy given the target
		//   frequency and reference frequency.
		//
		// ftarg - Target frequency
		// fref - Reference frequency

		private static CyPLLSolvedData GetSolvedData(double ftarg, double fref, int qval, int pval)
		{
			double fvco = fref * (((double)pval) / ((double)qval));
			// Signed relative error in parts per million. Example: fvco 48.024 against ftarg 48
			// gives +500 ppm.
			double ppmError = 1000000.0 * ((fvco - ftarg) / ftarg);

			return new CyPLLSolvedData(pval, qval, fvco, ppmError);
		}
	}
}
