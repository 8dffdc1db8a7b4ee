/*
 * Turns a biquad filter design into switched-capacitor (UAB) capacitor settings and picks clock
 * dividers for the sample rate. CyFILTSolver.Solve builds an ideal filter through
 * CyFILTFilterGenerator. UABGenerator maps the filter's first biquad section to capacitors and
 * converts them back into realized coefficients. Solve then shifts the requested primary frequency
 * in coarse-to-fine steps until the realized corner or center frequency matches the request to two
 * decimals. Each trial overwrites PrimaryFrequency on a private copy of the settings. CyScheduler
 * separately derives a characteristic frequency for a pass type and chooses a divider of the
 * high-frequency clock, within fixed sample-rate limits, that gives a sample rate near a target.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

using NorleNo.Extensions.Gde;
using NorleNo.Extensions.Common;

namespace SwitchedCapFilter_v1_10
{
  /// <summary>
  /// Static helpers that pick a topology, map ideal coefficients to capacitors (GTCaps) and turn
  /// capacitors back into coefficients. Both directions call FilterTopology on the ideal section so
  /// that the reverse conversion matches the mapping that produced the caps.
  /// </summary>
  class UABGenerator
  {
    public const double MIN_OSR = 4.0;          // Sample rate must be at least 4x the filter frequency -- this is a constraint of the UABv2 architecture

    /// <summary>
    /// Band pass always gets the high-Q mapping; other pass types get it only when the ideal B2 is
    /// negative. For example, B2 = -0.9 gives HIGH_Q and B2 = 0.3 gives LOW_Q.
    /// </summary>
    public static CyFilterTopology FilterTopology(CyFILTBiquadSettings settings, CyFILTBiquadSection biquad)
    {
      if (settings.FilterPassType == CyFilterPass.BAND_PASS)
        return CyFilterTopology.HIGH_Q;
      else if (biquad.B2 < 0.0)
        return CyFilterTopology.HIGH_Q;
      else
        return CyFilterTopology.LOW_Q;
    }

    public static GTCaps GetUabFilterCaps(CyFILTBiquadSettings settings, CyFILTBiquadSection biquad)
    {
      CyFilterTopology topology = FilterTopology(settings, biquad);

      switch (topology)
      {
        case CyFilterTopology.HIGH_Q:
          return GetUabFilterCapsHighQ(settings, biquad);

        case CyFilterTopology.LOW_Q:
          return GetUabFilterCapsLowQ(settings, biquad);

        // FilterTopology returns only HIGH_Q or LOW_Q, so this branch is reached only if that
        // changes; it falls back to the low-Q mapping.
        default:
          return GetUabFilterCapsLowQ(settings, biquad);
      }
    }

    public static GTCaps GetUabFilterCapsHighQ(CyFILTBiquadSettings settings, CyFILTBiquadSection biquad)
    {
      // The mapper receives the coefficients in the order A0, A1, A2, B1, B2. The reverse
      // converters below pass their five results to CyFILTBiquadSection in the same positional
      // order.
      var xferCoeffs = new System.Collections.Generic.List<double>() { biquad.A0, biquad.A1, biquad.A2, biquad.B1, biquad.B2 };

      var capMapper = new CapacitorMapper();
      var caps = capMapper.MapCapacitorsHighQ(xferCoeffs);
      // The modbit adjustment applies only to band pass with modbit on, and its result replaces
      // the mapped list before entry 0 is taken.
      if (settings.ModBitEnabled && settings.FilterPassType == CyFilterPass.BAND_PASS)
      {
        caps = capMapper.ModbitHackHighQ(caps);           // Hackified modbit for bandpass high Q filters
      }

      return caps[0];
    }

    public static GTCaps GetUabFilterCapsLowQ(CyFILTBiquadSettings settings, CyFILTBiquadSection biquad)
    {
      var xferCoeffs = new System.Collections.Generic.List<double>() { biquad.A0, biquad.A1, biquad.A2, biquad.B1, biquad.B2 };

      var capMapper = new CapacitorMapper();
      var caps = capMapper.MapCapacitorsLowQ(xferCoeffs);
      // Entry 0 is changed in place, and these zeroed values are what GetUabFilterBiquadLowQ later
      // turns back into coefficients. Low pass drops CPP when modbit is on or the notch is off.
      // High pass drops C1 when the notch is off or its frequency is 0.
      if ((settings.ModBitEnabled || !settings.NotchEnabled) && settings.FilterPassType == CyFilterPass.LOW_PASS)
        caps[0].CPP = 0;

      if (settings.FilterPassType == CyFilterPass.HIGH_PASS && (!settings.NotchEnabled || settings.NotchFrequency == 0))
        caps[0].C1 = 0;

      return caps[0];
    }


    public static CyFILTBiquadSection GetUabFilterBiquad(GTCaps caps, CyFILTBiquadSettings settings, CyFILTBiquadSection idealBiquad)
    {
      // Topology comes from the ideal section, not from the caps, so each case matches the mapping
      // GetUabFilterCaps chose for the same inputs.
      CyFilterTopology topology = FilterTopology(settings, idealBiquad);
      switch (topology)
      {
        case CyFilterTopology.HIGH_Q:

          // Compares against the original settings the user gave rather than the solver's balanced network.
          if (settings.FilterPassType == CyFilterPass.BAND_PASS && settings.ModBitEnabled)
            return GetUabFilterModbitableBandpass(caps);
          else
            return GetUabFilterBiquadHighQ(caps);

        case CyFilterTopology.LOW_Q:
          return GetUabFilterBiquadLowQ(caps);

        default:
          return GetUabFilterBiquadLowQ(caps);
      }
    }

    /// <summary>
    /// Each of the three converters reads five coefficients from the caps and builds a section from
    /// them; they differ only in which GTCaps conversion they call.
    /// </summary>
    public static CyFILTBiquadSection GetUabFilterBiquadHighQ(GTCaps caps)
    {
      var xferCoeffs = caps.XferCoeffsHighQ();

      var biquad = new CyFILTBiquadSection(xferCoeffs[0], xferCoeffs[1], xferCoeffs[2], xferCoeffs[3], xferCoeffs[4]);

      return biquad;
    }

    public static CyFILTBiquadSection GetUabFilterModbitableBandpass(GTCaps caps)
    {
      var xferCoeffs = caps.XferCoeffsModbitableBandpass();

      var biquad = new CyFILTBiquadSection(xferCoeffs[0], xferCoeffs[1], xferCoeffs[2], xferCoeffs[3], xferCoeffs[4]);

      return biquad;
    }

    public static CyFILTBiquadSection GetUabFilterBiquadLowQ(GTCaps caps)
    {
      var xferCoeffs = caps.XferCoeffsLowQ();

      var biquad = new CyFILTBiquadSection(xferCoeffs[0], xferCoeffs[1], xferCoeffs[2], xferCoeffs[3], xferCoeffs[4]);

      return biquad;
    }
  }
  // UABGenerator

  #region CLASS: CyFILTSolver

  public class CyFILTSolver
  {
    /// <summary>
    /// CheckSolution multiplies this value directly by the rounded target, so 0.0 leaves no
    /// tolerance at all.
    /// </summary>
    private const double PRIMARY_FREQUENCY_TARGET_PERCENT_THRESHOLD = 0.0;  // Deadzone expressed as a percent

    /// <summary>
    /// Makes one build at the requested frequency and returns it at once when it is unstable, has
    /// no capacitor solution, or already hits the target. Otherwise it searches trial frequencies
    /// and returns the build at the best one. The out values describe whichever build is returned,
    /// and stableFilter turns false only in the unstable case.
    /// </summary>
    public static CyFILTFilterNetwork Solve(CyFILTBiquadSettings settings, out bool stableFilter, out bool foundSolution, out double achievedGain, out double achievedPrimaryFreq, out string capMessage, out GTCaps caps)
    {
      CyFILTFilterNetwork filter = null;
      stableFilter = true;
      foundSolution = true;
      achievedGain = 0;
      achievedPrimaryFreq = 0;
      capMessage = null;
      caps = null;

      var bestSolutionFreq = 0.0;
      var bestSolutionAchievedFreq = 0.0;

      MakeFilterFindSolution(settings, out filter, out foundSolution, out achievedGain, out achievedPrimaryFreq, out capMessage, out caps);

      if (filter.m_stableFilter == false)
      {
        stableFilter = false;
        return (filter);
      }

      if (foundSolution == false)
      {
        foundSolution = false;
        return (filter);
      }

      // If the initial look turns out to be plenty good enough, we're done...
      if (CheckSolution(settings.PrimaryFrequency, achievedPrimaryFreq))
        return (filter);

      var isCompleteIteration = false;
      bestSolutionFreq = settings.PrimaryFrequency;
      bestSolutionAchievedFreq = achievedPrimaryFreq;

      var settingsCopy = new CyFILTBiquadSettings();

      // The dump/load round trip gives the search its own settings object, so trial frequencies
      // written to settingsCopy.PrimaryFrequency leave the caller's settings unchanged.
      var dump = settings.DumpSettings();
      settingsCopy.LoadSettings(dump);

      List<double> freqSteps;

      // The first pass moves against the error. For a target of 100, an achieved 98 tries 110, 120
      // … 150, while an achieved 102 tries 90, 80 … 50.
      if (achievedPrimaryFreq < settings.PrimaryFrequency)
        freqSteps = Enumerable.Range(1, 5).Select(x => settings.PrimaryFrequency + 10 * x).ToList();        // 1st try highers, in 10Hz increments
      else
        freqSteps = Enumerable.Range(1, 5).Select(x => settings.PrimaryFrequency - 10 * x).ToList();        // 1st try lowers, in 10Hz increments

      // bestSolutionFreq and bestSolutionAchievedFreq are passed both in and out; their current
      // values are read when the call is made, before Iterate assigns the out parameters.
      isCompleteIteration = Iterate(freqSteps, settings.PrimaryFrequency, settingsCopy, bestSolutionFreq, bestSolutionAchievedFreq, out filter, out foundSolution, out achievedGain, out achievedPrimaryFreq, out capMessage, out caps, out bestSolutionFreq, out bestSolutionAchievedFreq);
      if (isCompleteIteration == false)
      {
        // The second pass steps by 1 from the best trial frequency so far, in a direction set by
        // that trial's achieved frequency. For example, a best trial of 120 that achieved 99.4
        // against a target of 100 tries 121 … 130.
        if (bestSolutionAchievedFreq < settings.PrimaryFrequency)
          freqSteps = Enumerable.Range(1, 10).Select(x => bestSolutionFreq + x).ToList();     // Then 1Hz increments from best so far
        else
          freqSteps = Enumerable.Range(1, 10).Select(x => bestSolutionFreq - x).ToList();     // Then 1Hz increments from best so far

        isCompleteIteration = Iterate(freqSteps, settings.PrimaryFrequency, settingsCopy, bestSolutionFreq, bestSolutionAchievedFreq, out filter, out foundSolution, out achievedGain, out achievedPrimaryFreq, out capMessage, out caps, out bestSolutionFreq, out bestSolutionAchievedFreq);
      }

      if (isCompleteIteration == false)
      {
        // The third pass goes both ways from the best trial: 18 points at best ± 0.1 … 0.9.
        freqSteps = Enumerable.Range(1, 9).Select(x => bestSolutionFreq + 0.1 * x).ToList();     // Then 1 orders of 0.1Hz increments from best...
        freqSteps.AddRange(Enumerable.Range(1, 9).Select(x => bestSolutionFreq - 0.1 * x));

        isCompleteIteration = Iterate(freqSteps, settings.PrimaryFrequency, settingsCopy, bestSolutionFreq, bestSolutionAchievedFreq, out filter, out foundSolution, out achievedGain, out achievedPrimaryFreq, out capMessage, out caps, out bestSolutionFreq, out bestSolutionAchievedFreq);
      }

      // After a miss, the out values hold whatever the last attempted step produced, so the design
      // is rebuilt at the best trial frequency. This is skipped when the copy already holds that
      // frequency. If no step ever improved, bestSolutionFreq is still the original request, so
      // that design is rebuilt.
      if (isCompleteIteration == false && bestSolutionFreq != settingsCopy.PrimaryFrequency)
      {
        settingsCopy.PrimaryFrequency = bestSolutionFreq;
        MakeFilterFindSolution(settingsCopy, out filter, out foundSolution, out achievedGain, out achievedPrimaryFreq, out capMessage, out caps);
      }

      return (filter);
      }

    /// <summary>
    /// Tries each step in order. Steps that fail IsGoodFrequency, build an unstable filter or have
    /// no capacitor solution are skipped and leave the best unchanged. It returns true on the first
    /// exact match, leaving the copy and the out values on that step. Otherwise the out values
    /// reflect the last step built, not the best one. The best is the step whose achieved frequency
    /// is strictly closer to the target, so earlier ties are kept.
    /// </summary>
    private static bool Iterate(List<double> freqSteps, double targetFreq, CyFILTBiquadSettings settingsCopy, double currBestSolutionFreq, double currBestSolutionAchievedFreq, out CyFILTFilterNetwork filter, out bool foundSolution, out double achievedGain, out double achievedPrimaryFreq, out string capMessage, out GTCaps caps, out double bestSolutionFreq, out double bestSolutionAchievedFreq)
    {
      filter = null;
      foundSolution = false;
      achievedGain = 0;
      achievedPrimaryFreq = 0;
      capMessage = null;
      caps = null;
      bestSolutionFreq = currBestSolutionFreq;
      bestSolutionAchievedFreq = currBestSolutionAchievedFreq;

      var isCompleteIteration = false;

      double coarseFreq;
      foreach (var freq in freqSteps)
      {
        coarseFreq = (double)freq;
        settingsCopy.PrimaryFrequency = coarseFreq;

        if (IsGoodFrequency(settingsCopy) == false)
          continue;

        MakeFilterFindSolution(settingsCopy, out filter, out foundSolution, out achievedGain, out achievedPrimaryFreq, out capMessage, out caps);

        if (filter.m_stableFilter == false || foundSolution == false)
          continue;

        if (CheckSolution(targetFreq, achievedPrimaryFreq) == true)
        {
          isCompleteIteration = true;
          break;
        }

        if (Math.Abs(targetFreq - achievedPrimaryFreq) < Math.Abs(targetFreq - bestSolutionAchievedFreq))
        {
          bestSolutionAchievedFreq = achievedPrimaryFreq;
          bestSolutionFreq = settingsCopy.PrimaryFrequency;
        }
      }

      return isCompleteIteration;
    }

    /// <summary>
    /// Both values are rounded to two decimals, and with a zero threshold they must then be equal.
    /// For example, 100.004 and 99.996 both round to 100.00 and pass, while 100.00 against 100.01
    /// fails.
    /// </summary>
    private static bool CheckSolution(double desiredFreq, double achievedFreq)
    {
      var targetRounded = Math.Round(desiredFreq, 2);
      var targetAchieved = Math.Round(achievedFreq, 2);
      return (Math.Abs(targetRounded - targetAchieved) <= targetRounded * PRIMARY_FREQUENCY_TARGET_PERCENT_THRESHOLD);
    }


    /// <summary>
    /// When the filter is unstable or capacitor mapping fails, foundSolution stays false and both
    /// achieved values stay 0. Callers tell the two cases apart through filter.m_stableFilter.
    /// </summary>
    public static void MakeFilterFindSolution(
      CyFILTBiquadSettings settings,
      out CyFILTFilterNetwork filter,
      out bool foundSolution,
      out double achievedGain,
      out double achievedPrimaryFreq,
      out string capMessage,
      out GTCaps caps
    )
    {
      var explicitTargetGain = 0.0;
      achievedGain = 0.0;
      achievedPrimaryFreq = 0.0;
      foundSolution = false;
      capMessage = null;
      caps = null;

      filter = CyFILTFilterGenerator.MakeFilter(settings);
      if (filter.m_stableFilter)
      {
        foundSolution = FindSolution(filter, settings, out capMessage, out caps);
        if (foundSolution)
        {
          filter.GetPeakAndTargetGain(settings, out explicitTargetGain, out achievedGain);
          achievedPrimaryFreq = filter.GetCornerCenterFrequency(settings);
        }
      }
    }

    /// <summary>
    /// Maps the first ideal section to capacitors; a CapacitorMapperException returns false with
    /// its message, leaving caps null. On success, the filter's coefficient list is replaced by one
    /// realized section. MakeFilterFindSolution then queries gain and frequency on this same filter
    /// object.
    /// </summary>
    static bool FindSolution(CyFILTFilterNetwork filter, CyFILTBiquadSettings settings, out string capMessage, out GTCaps caps)
    {
      capMessage = null;
      caps = null;

      double G = settings.FilterGainLinear;
      int n = 1000;
      bool bLog = true;
      bool showFilterGain = true;
      bool showZgains = false;
      double fLow = 0;
      // Half the sample rate bounds the response range.
      double fHigh = settings.SampleRate / 2;

      var responses = filter.IIRAmplitudeResponse(
        n, bLog, settings.SampleRate, G, showFilterGain, settings,
        showZgains, fLow, fHigh
      );

      CyFILTBiquadSection idealBiquad = filter.BiquadCoefficients[0];

      try
      {
        caps = UABGenerator.GetUabFilterCaps(settings, idealBiquad);
      }
      catch (CapacitorMapperException e)
      {
        capMessage = e.Message;
        return (false);
      }

      CyFILTBiquadSection biquad = UABGenerator.GetUabFilterBiquad(caps, settings, idealBiquad);

      var surrogateCoefficientsForUabFilter = new List<CyFILTBiquadSection>();
      surrogateCoefficientsForUabFilter.Add(biquad);
      filter.BiquadCoefficients = surrogateCoefficientsForUabFilter;
      return (true);
    }

    /// <summary>
    /// Runs the same generation and response call as FindSolution but returns the first ideal
    /// section, with no capacitor mapping.
    /// </summary>
    public static CyFILTBiquadSection GetIdealFilter(CyFILTBiquadSettings settings)
    {
      CyFILTFilterNetwork filter = CyFILTFilterGenerator.MakeFilter(settings);

      int n = 1000;
      bool bLog = true;
      bool showFilterGain = true;
      bool showZgains = false;
      double fLow = 0;
      double fHigh = settings.SampleRate / 2;

      var responses = filter.IIRAmplitudeResponse(
        n, bLog, settings.SampleRate, settings.FilterGainLinear, showFilterGain, settings,
        showZgains, fLow, fHigh
      );

      CyFILTBiquadSection idealBiquad = filter.BiquadCoefficients[0];

      return (idealBiquad);
    }

    /// <summary>
    /// The primary frequency must lie within 0.10 to 150 and also between SampleRate/200 and
    /// SampleRate/5. For example, a sample rate of 500 allows 2.5 to 100.
    /// </summary>
    public static bool IsGoodFrequency(CyFILTBiquadSettings settings)
    {
      var primaryFreq = settings.PrimaryFrequency;
      var sampleRate = settings.SampleRate;
      var secondaryFreq = settings.SecondaryFrequency;
      var isModbit = settings.ModBitEnabled;
      var filterType = settings.FilterPassType;

      if (primaryFreq < 0.10 || primaryFreq > 150)
        return false;

      if (filterType == CyFilterPass.BAND_PASS || filterType == CyFilterPass.BAND_STOP)
      {
        // Bandpass and bandstop filters: This implementation is a bit too barebones, really the low-end cutoff is a function
        // of Q and Fc rather than being a fixed number.
        if (primaryFreq > sampleRate / 5)
          return false;

        if (primaryFreq < sampleRate / 200)
          return false;

        if (filterType == CyFilterPass.BAND_PASS)
        {
          // For band pass the upper edge is primary + secondary/2 and must not exceed half the
          // sample rate.
          var topCornerFrequency = primaryFreq + (secondaryFreq / 2);
          if (topCornerFrequency > sampleRate / 2)
            return false;
        }
        else
        {
          // The bottom corner solves b(b + bw) = f0², so the two corners sit geometrically around
          // the center. For example, f0 = 4 and bw = 6 give corners 2 and 8.
          var bottomCornerFrequency = 0.5 * (Math.Sqrt(Math.Pow(secondaryFreq, 2) + (4 * Math.Pow(primaryFreq, 2))) - secondaryFreq);
          var topCornerFrequency = bottomCornerFrequency + secondaryFreq;

          if (topCornerFrequency > sampleRate / 2)
            return false;
        }
      }
      else
      {
        // Low pass and high pass filters: This implementation is a bit too barebones, really the low end
        // has a relationship to the clock speed. Similarly, the high end limit is empirically determined?
        if (primaryFreq > sampleRate / 5)
          return false;

        if (primaryFreq < sampleRate / 200)
          return false;

        // A secondary frequency of -1, or modbit on, skips this check. Otherwise low pass needs
        // the secondary above the primary, and high pass needs it below.
        if (!isModbit && secondaryFreq != -1)
        {
          if (filterType == CyFilterPass.LOW_PASS && secondaryFreq <= primaryFreq)
            return false;

          if (filterType == CyFilterPass.HIGH_PASS && secondaryFreq >= primaryFreq)
            return false;
        }
      }

      return true;
    }
  }

  #endregion CLASS: CyFILTSolver


  /// <summary>
  /// Static sample-rate and divider calculations; the constructor sets no state.
  /// </summary>
  public class CyScheduler
  {
    /// <summary>
    /// GetAutoSampleRate_kHz multiplies the characteristic frequency by this value to get its
    /// target sample rate.
    /// </summary>
    private const long AUTO_OSR_TARGET = 30;

    public const int UAB_SRAM_STEPS = 4;

    public const double SAMPLE_RATE_MIN_HZ = 20e3;   // 20k
    public const double SAMPLE_RATE_MAX_HZ = 2e6;    // 2meg

    public const double OSR_MIN = 5.0;               // Min is 4.0, but we use 5 to stay above because of a roundoff error
    public const double OSR_MAX = 200.0;
    public const double WARNING_OSR_MIN = 10.0;      // Values inside of [min, max] outside of [warn_min, warn_max] get UI warnings
    public const double WARNING_OSR_MAX = 150.0;

    private const int UAB_DIVIDER_MIN = 2;

    public CyScheduler()
    {

    }

    /// <summary>
    /// Returns the highest frequency the mapping must handle. For example, low pass with corner 10
    /// and notch 30 gives 15, and band pass with center 10 and bandwidth 4 gives 12. Pass types not
    /// listed return 0.
    /// </summary>
    public static double GetFilterCharFreq_kHz(CyFilterPass filterType, double centerOrCorner, double bandwidthOrNotch)
    {
      double charFreq_kHz = 0; // For the cap mapping algorithm, this will be either f0 (Bandpass/Bandstop) or the corner (LowPass/HighPass)

      switch (filterType)
      {
        case CyFilterPass.BAND_PASS:
          {
            charFreq_kHz = centerOrCorner + bandwidthOrNotch / 2;
            break;
          }
        case CyFilterPass.BAND_STOP:
          {
            var bottomCornerFrequency = 0.5 * (Math.Sqrt(Math.Pow(bandwidthOrNotch, 2) + (4 * Math.Pow(centerOrCorner, 2))) - bandwidthOrNotch);
            var topCornerFrequency = bottomCornerFrequency + bandwidthOrNotch;
            charFreq_kHz = topCornerFrequency;
            break;
          }
        case CyFilterPass.HIGH_PASS:
          {
            charFreq_kHz = centerOrCorner;
            break;
          }
        case CyFilterPass.LOW_PASS:
          {
            charFreq_kHz = Math.Max(centerOrCorner, bandwidthOrNotch / 2);
            break;
          }
      }

      return charFreq_kHz;
    }

    /// <summary>
    /// Targets 30 times the characteristic frequency, e.g. 10 kHz gives 300 kHz, then reports the
    /// rate the chosen divider actually yields.
    /// </summary>
    public static void GetAutoSampleRate_kHz(CyClockData clockData, double filterCharFreq_kHz, out double sampleRate_kHz, out int uabDivider)
    {
      var filterCharFreq_Hz = filterCharFreq_kHz * 1000;
      var sampleRate_Hz = AUTO_OSR_TARGET * filterCharFreq_Hz;

      double actual_Hz;
      GetDivider(clockData, sampleRate_Hz, filterCharFreq_Hz, out uabDivider, out actual_Hz);
      sampleRate_kHz = actual_Hz * 1e-3;
    }

    /// <summary>
    /// Uses the same divider search as the automatic mode, with the user's rate as the target.
    /// </summary>
    public static void GetUserSampleRate_kHz(CyClockData clockData, double userSampleRate_kHz, double filterCharFreq_kHz, out double sampleRate_kHz, out int uabDivider)
    {
      var userSampleRate_Hz = userSampleRate_kHz * 1e3;
      var filterCharFreq_Hz = filterCharFreq_kHz * 1e3;

      double actual_Hz;
      GetDivider(clockData, userSampleRate_Hz, filterCharFreq_Hz, out uabDivider, out actual_Hz);
      sampleRate_kHz = actual_Hz * 1e-3;
    }

    /// <summary>
    /// Clamps the target to the rate limits. The ceiling divider gives a rate at or below the
    /// target, and one less gives the next rate above. The closer rate wins, with ties going to the
    /// lower. If the winner falls outside the limits, the other divider is taken. For example, with
    /// a 48 MHz clock and a 300 kHz target, divider 40 gives exactly 300 kHz and wins over 39
    /// (about 307.7 kHz).
    /// </summary>
    public static void GetDivider(CyClockData clockData, double target_Hz, double charFreq_Hz, out int uabDivider, out double actual_Hz)
    {
      if (target_Hz > SAMPLE_RATE_MAX_HZ)
        target_Hz = SAMPLE_RATE_MAX_HZ;

      if (target_Hz < SAMPLE_RATE_MIN_HZ)
        target_Hz = SAMPLE_RATE_MIN_HZ;

      var clkHF_Hz = GetClkHF_Hz(clockData);

      // Start at the divider rounded up to the ceiling
      var startDivider = (int)Math.Ceiling(clkHF_Hz / (4 * target_Hz));

      // Grab the next higher sample rate, so we don't need to recalculate later
      var higherDivider = startDivider - 1;

      // There are now two possible sample rates to try, and picking the
      // one closer to what the user expects
      var lowerRate = clkHF_Hz / startDivider / 4;
      // When startDivider is 1, higherDivider is 0 and this double division gives infinity, so the
      // distance test picks the lower rate.
      var higherRate = clkHF_Hz / higherDivider / 4;

      // ... divided by the charFreq, so we can peek at what the OSR is gonna be
      var lowerRatio = lowerRate / charFreq_Hz;
      var higherRatio = higherRate / charFreq_Hz;

      // Set default value
      if (Math.Abs(target_Hz - lowerRate) <= Math.Abs(target_Hz - higherRate))
      {
        if (lowerRate >= SAMPLE_RATE_MIN_HZ && lowerRate <= SAMPLE_RATE_MAX_HZ)
          uabDivider = startDivider;
        else uabDivider = higherDivider;
      }
      else
      {
        if (higherRate >= SAMPLE_RATE_MIN_HZ && higherRate <= SAMPLE_RATE_MAX_HZ)
          uabDivider = higherDivider;
        else uabDivider = startDivider;
      }

      // Early errata:  CDT64445 - No dividers below 11b allowed
      if (uabDivider < UAB_DIVIDER_MIN)
        uabDivider = UAB_DIVIDER_MIN;

      // The rate comes from the final, possibly clamped divider. For example, an 8 MHz clock with
      // a 2 MHz target starts at divider 1, is raised to 2 and yields 1 MHz.
      actual_Hz = clkHF_Hz / uabDivider / 4;
    }

    public static double GetClkHF_Hz(CyClockData clockData)
    {
      // A divider of 0 or below counts as 1. Frequency is scaled by 10 to the power UnitAsExponent
      // (WARNING_OSR_MIN holds 10 and serves as the base), multiplied by the divider and rounded
      // to a whole number. For example, 24 with exponent 6 and divider 2 gives 48,000,000.
      var div = (uint)(clockData.Divider > 0 ? clockData.Divider : 1);
      var clockHF_Hz = ((clockData.Frequency) * Math.Pow(WARNING_OSR_MIN, (double)clockData.UnitAsExponent));
      return (long)(Math.Round(clockHF_Hz * div));
    }
  }
}
