/*
 * Models the BLE crystal-oscillator clock on top of the ECO base. It keeps an undivided frequency
 * in MHz and two capacitance trim values as config properties, checks design rules, and solves the
 * output period from frequency and divider. Instances loaded from config first build default
 * trims, then overwrite each property with its stored value. The copy constructor backs
 * CloneForEditor, so DidDWREditorChange can compare an edited copy with the original.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Catalog;
using NorleNo.Common.Db.GarreTec;
using NorleNo.Common.ProjMgmt.Library;
using NorleNo.Device.FitLib.DesignWideResources;
using NorleNo.Device.FitLib.DesignWideResources.Clocks;
using NorleNo.Device.FitterPSoC.Common.DesignWideResources.Clocks;

namespace NorleNo.Device.FitterPSoC.M0S8.DesignWideResources.Clocks
{
	internal class CyM0S8ClockInfoBleECO : CyM0S8ClockInfoECO
	{
		private const byte MHZ_UNIT = 6;

		/// <summary>
		/// Defaults passed to the base: named NAME, local scope, derived by clock frequency, with
		/// DEFAULT_DIVIDER and BLE_ECO_FREQ in MHZ_UNIT.
		/// </summary>
		private static readonly CyClockInfoDefaults DEFAULTS = new CyClockInfoDefaults(NAME, NAME, true, CyClockScope.LOCAL, CyClockDeriveType.CLOCK_FREQUENCY, DEFAULT_DIVIDER, BLE_ECO_FREQ, MHZ_UNIT, string.Empty, string.Empty, 0.0, 0.0, false);

		private const string CLK_KEY_CAPTRIM_IN = "captrim1";
		private const string CLK_KEY_CAPTRIM_OUT = "captrim2";
		private const string CLK_KEY_UNDIVIDED_FREQ_MHZ = "undivided_freq_mhz";

		/// <summary>
		/// Legal trim range in the units of CapacitanceTrimIn/Out; DRC_CapRange reports values
		/// outside it, and GetCapTrimRegValue clamps into it.
		/// </summary>
		public const int MIN_CAPTRIM = 3700;
		public const int MAX_CAPTRIM = 24500;
		public const uint BLE_ECO_FREQ = 24;
		private const uint CAPTRIM_COARSE_ADJ = 8100;
		private const byte CAPTRIM_COURSE_MASK = 128;

		private CyClockInfoUIntProperty m_capTrimIn;
		private CyClockInfoUIntProperty m_capTrimOut;

		/// <summary>
		/// Each default is read from a part parameter as a register value and converted with
		/// GetCapTrimUiValue; a fixed value is used if the parameter is empty or fails strict
		/// parsing. This must run before any InitValueFromStoredValue call on the trims, because it
		/// creates those property objects.
		/// </summary>
		private void CreateDefaultCapTrim(ICyDcDevice device)
		{
			uint defaultIn;
			uint defaultOut;
			string inDefaultAsString = device.DeviceParams.GetMpnParameterDefault("captrim_in");
			if (!string.IsNullOrEmpty(inDefaultAsString) && CyBasic.ParseUnsignedIntegerStrict(inDefaultAsString, out defaultIn))
			{
				defaultIn = GetCapTrimUiValue(defaultIn);
			}
			else
			{
				defaultIn = 9919u;
			}

			string outDefaultAsString = device.DeviceParams.GetMpnParameterDefault("captrim_out");
			if (!string.IsNullOrEmpty(outDefaultAsString) && CyBasic.ParseUnsignedIntegerStrict(outDefaultAsString, out defaultOut))
			{
				defaultOut = GetCapTrimUiValue(defaultOut);
			}
			else
			{
				defaultOut = 8200u;
			}

			m_capTrimIn = new CyClockInfoUIntProperty(CLK_KEY_CAPTRIM_IN, defaultIn);
			m_capTrimOut = new CyClockInfoUIntProperty(CLK_KEY_CAPTRIM_OUT, defaultOut);
		}

		/// <summary>
		/// Field initializers run before any constructor body, so the config constructor can
		/// overwrite this with the stored value.
		/// </summary>
		private CyClockInfoUIntProperty m_undividedFrequencyMhz = new CyClockInfoUIntProperty(CLK_KEY_UNDIVIDED_FREQ_MHZ, BLE_ECO_FREQ);


		public CyM0S8ClockInfoBleECO(ICyDcDevice device, bool isAvailableAsRoutedClock)
			: base(isAvailableAsRoutedClock, DEFAULTS)
		{
			CreateDefaultCapTrim(device);
		}

		public CyM0S8ClockInfoBleECO(ICyDcDevice device, bool isAvailableAsRoutedClock, CyDictionary<string, CyResourceEntry> config)
			: base(isAvailableAsRoutedClock, config, DEFAULTS)
		{
			// A stored divider of 0 is replaced by 1, a legal divider, so it is not reported by
			// DRC_LegalDesiredDividers.
			if (Divider == 0)
			{
				Divider = 1;
			}
			CreateDefaultCapTrim(device);
			m_undividedFrequencyMhz.InitValueFromStoredValue(config);
			m_capTrimIn.InitValueFromStoredValue(config);
			m_capTrimOut.InitValueFromStoredValue(config);
		}

		private CyM0S8ClockInfoBleECO(CyM0S8ClockInfoBleECO src)
			: base(src)
		{
			if (Divider == 0)
			{
				Divider = 1;
			}
			m_undividedFrequencyMhz = new CyClockInfoUIntProperty(src.m_undividedFrequencyMhz);
			m_capTrimIn = new CyClockInfoUIntProperty(src.m_capTrimIn);
			m_capTrimOut = new CyClockInfoUIntProperty(src.m_capTrimOut);
		}

		protected override IEnumerable<ICyClockInfoProperty> ConfigProperties
		{
			// Builds a new list on each call: base properties first, then this clock's frequency,
			// the accuracy display unit declared in the ECO base, and both trims.
			get { return new List<ICyClockInfoProperty>(base.ConfigProperties) { m_undividedFrequencyMhz, m_accuracyDisplayUnit, m_capTrimIn, m_capTrimOut }; }
		}

		public uint CapacitanceTrimIn
		{
			get { return m_capTrimIn.Value; }
			protected set { m_capTrimIn.Value = value; }
		}

		public uint CapacitanceTrimOut
		{
			get { return m_capTrimOut.Value; }
			protected set { m_capTrimOut.Value = value; }
		}

		public uint UndividedFrequencyMhz
		{
			get { return m_undividedFrequencyMhz.Value; }
			set { m_undividedFrequencyMhz.Value = value; }
		}

		public IList<uint> LegalDividers
		{
			get { return LegalDividersBLE; }
		}

		/// <summary>
		/// The DRC helpers return true when they report an error. Because &amp;&amp;
		/// short-circuits, dividers are checked only if the frequency is legal, and trim range only
		/// if both pass. A disabled clock is instead checked for being needed by the BLE block.
		/// </summary>
		protected override void CheckDRCs(CyHobtoClockModel model, CyElabInfo info)
		{
			if (Enabled)
			{
				if (!DRC_LegalDesiredFreq(model) && !DRC_LegalDesiredDividers(model))
				{
					DRC_CapRange(model);
				}
			}
			else
			{
				DRC_DisabledClockNeededForBlockUse(model, info, NAME, CySystemComponents.Set.BLE, "BLE");
			}
		}

		private bool DRC_CapRange(CyHobtoClockModel model)
		{
			bool err = false;
			// In and out are checked separately, so both errors can be reported; the limits are
			// shown divided by 1000 (3.7 and 24.5).
			if (CapacitanceTrimIn < MIN_CAPTRIM || CapacitanceTrimIn > MAX_CAPTRIM)
			{
				model.AddClockLevelError(this, string.Format(cyp3fit.DRC_EcoCapTrimRangeIn, MIN_CAPTRIM/1000.0, MAX_CAPTRIM/1000.0));
				ClearSolution(CyClkSolutionParts.ROUTE);
				err = true;
			}
			if (CapacitanceTrimOut < MIN_CAPTRIM || CapacitanceTrimOut > MAX_CAPTRIM)
			{
				model.AddClockLevelError(this, string.Format(cyp3fit.DRC_EcoCapTrimRangeOut, MIN_CAPTRIM/1000.0, MAX_CAPTRIM/1000.0));
				ClearSolution(CyClkSolutionParts.ROUTE);
				err = true;
			}
			return err;
		}

		private bool DRC_LegalDesiredFreq(CyHobtoClockModel model)
		{
			// Only exactly 24 is legal.
			if (!CyBasic.DoubleEquals(UndividedFrequencyMhz, BLE_ECO_FREQ))
			{
				model.AddClockLevelError(this, string.Format(cyp3fit.DRC_ECOIllegalFreqBLE, BLE_ECO_FREQ));
				ClearSolution(CyClkSolutionParts.ROUTE);
				return true;
			}

			return false;
		}

		private bool DRC_LegalDesiredDividers(CyHobtoClockModel model)
		{
			if (!LegalDividers.Contains(Divider))
			{
				model.AddClockLevelError(this, string.Format(cyp3fit.DRC_IllegalClockDivider, DisplayName, Divider, DEFAULT_DIVIDER));
				ClearSolution(CyClkSolutionParts.DIVIDE);
				return true;
			}

			return false;
		}

		protected override void PerformSolve(ICyClockModel model)
		{
			// This is integer division of uint values: 24 MHz with divider 4 gives 6 MHz, and
			// dividers 1, 2, 4 and 8 all divide 24 exactly. The zero check guards a Divider set to
			// 0 through Configure.
			double period = Divider != 0 ? CyFrequency.FreqToPeriod(UndividedFrequencyMhz / Divider, MHZ_UNIT) : CyFrequency.FreqToPeriod(UndividedFrequencyMhz, MHZ_UNIT);
			SetSolution(SrcClkID, SrcClkName, Divider, period, CyClockWaveform.UNDEFINED);

			DesiredPeriod = period;
		}

		public void Configure(uint freq, uint divider, CyAccuracyData accuracy, uint capTrimIn, uint capTrimOut, bool enabled)
		{
			Enabled = enabled;
			UndividedFrequencyMhz = freq;
			Divider = divider;
			PlusAccuracyPercent = accuracy.PlusAccuracyPercent;
			MinusAccuracyPercent = accuracy.MinusAccuracyPercent;
			AccuracyDisplayUnit = accuracy.DisplayUnit;
			CapacitanceTrimIn = capTrimIn;
			CapacitanceTrimOut = capTrimOut;
		}

		public override bool DidDWREditorChange(CyClockInfo clk)
		{
			// The cast throws InvalidCastException if the other clock is not a BLE ECO.
			CyM0S8ClockInfoBleECO clkEco = (CyM0S8ClockInfoBleECO)clk;
			bool same = (CyBasic.DoubleEquals(DesiredPeriod, clkEco.DesiredPeriod) &&
			             CyBasic.DoubleEquals(PlusAccuracyPercent, clkEco.PlusAccuracyPercent) &&
			             CyBasic.DoubleEquals(MinusAccuracyPercent, clkEco.MinusAccuracyPercent) &&
			             UndividedFrequencyMhz == clkEco.UndividedFrequencyMhz
			             && Divider == clkEco.Divider
			             && AccuracyDisplayUnit == clkEco.AccuracyDisplayUnit
			             && CapacitanceTrimIn == clkEco.CapacitanceTrimIn
			             && CapacitanceTrimOut == clkEco.CapacitanceTrimOut && Enabled == clkEco.Enabled);
			return !same;
		}

		public override CyClockInfo CloneForEditor()
		{
			return new CyM0S8ClockInfoBleECO(this);
		}

		/// <summary>
		/// Clamps to 3700–24500 and switches to the coarse scale (bit 7, minus 8100) above 16400.
		/// It then counts whole 100-unit steps from MIN_CAPTRIM. Example: 20000 → 11900 →
		/// (11900−3700)/100 = 82 → 82|128 = 210. Also, 24500 gives 255 and 5050 gives 13.
		/// </summary>
		public static byte GetCapTrimRegValue(uint capFf)
		{
			byte cRegValue = 0;

			capFf = CyMath.Clamp(capFf, (uint)MIN_CAPTRIM, (uint)MAX_CAPTRIM);

			if (capFf > 16400)
			{
				capFf -= CAPTRIM_COARSE_ADJ;
				// use coarse scale
				cRegValue = CAPTRIM_COURSE_MASK;
			}

			byte capVal = (byte)((capFf - MIN_CAPTRIM) / 100);

			capVal |= cRegValue;

			return capVal;
		}

		/// <summary>
		/// This is the inverse of GetCapTrimRegValue. Example: 210 has bit 7 set, leaving 82 →
		/// 3700+8100+8200 = 20000. A register value of 13 gives 5000, so any remainder truncated by
		/// the forward conversion is lost.
		/// </summary>
		public static uint GetCapTrimUiValue(uint regValue)
		{
			uint capFf = MIN_CAPTRIM;

			// high bit is coarse scale adjust
			if ((regValue & CAPTRIM_COURSE_MASK) == CAPTRIM_COURSE_MASK)
			{
				capFf += CAPTRIM_COARSE_ADJ;
				// turn off coarse bit
				regValue &= ~(uint)CAPTRIM_COURSE_MASK;
			}

			capFf += (regValue * 100);

			return capFf;
		}
	}
}
