/*
 * Abstract base for M0S8 crystal-oscillator clocks. It fixes the shared GUID and name, keeps
 * whether the clock may serve as an existing local clock source (set once in each constructor),
 * and loads the accuracy display unit from stored config. Resetting clears only the route part of
 * the solution, and calculated accuracy is never updated.
 */
using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Catalog;
using NorleNo.Common.Db.GarreTec;
using NorleNo.Device.FitLib.DesignWideResources;
using NorleNo.Device.FitLib.DesignWideResources.Clocks;
using NorleNo.Device.FitterPSoC.Common.DesignWideResources.Clocks;
using NorleNo.Common.ProjMgmt.Library;

namespace NorleNo.Device.FitterPSoC.M0S8.DesignWideResources.Clocks
{
	internal abstract class CyM0S8ClockInfoECO : CyHobtoClockInfo
	{

		public const string GUID = "AE29FF0C-09F4-4f1f-90F6-BE0C5AFEF171";
		public const uint DEFAULT_DIVIDER = 1u;

		protected internal const string NAME = "ECO";
		/// <summary>
		/// Starts at 0; only the config constructor overwrites it with a stored value, and the copy
		/// constructor gives the clone its own property object.
		/// </summary>
		protected readonly CyClockInfoIntProperty m_accuracyDisplayUnit = new CyClockInfoIntProperty(CLK_KEY_ACCURACY_DISP_UNIT, 0);
		/// <summary>
		/// These are the legal dividers checked by the BLE ECO subclass.
		/// </summary>
		protected readonly uint[] LegalDividersBLE = new uint[] { 1u, 2u, 4u, 8u };

		private const string CLK_KEY_ACCURACY_DISP_UNIT = "accuracy_display_unit";
		private readonly bool m_isValidExistingLocalClkSrc;

		protected CyM0S8ClockInfoECO(bool isAvailableAsRoutedClock, CyClockInfoDefaults defaults)
			: base(GUID, NAME, NAME, 0, 0, defaults)
		{
			m_isValidExistingLocalClkSrc = isAvailableAsRoutedClock;
		}

		protected CyM0S8ClockInfoECO(bool isAvailableAsRoutedClock, CyDictionary<string, CyResourceEntry> config, CyClockInfoDefaults defaults)
			: base(GUID, config, defaults)
		{
			m_isValidExistingLocalClkSrc = isAvailableAsRoutedClock;
			m_accuracyDisplayUnit.InitValueFromStoredValue(config);
		}

		protected CyM0S8ClockInfoECO(CyM0S8ClockInfoECO src)
			: base(src)
		{
			m_isValidExistingLocalClkSrc = src.IsValidExistingLocalClkSrc;
			m_accuracyDisplayUnit = new CyClockInfoIntProperty(src.m_accuracyDisplayUnit);
		}

		public override bool IsValidExistingLocalClkSrc
		{
			get { return m_isValidExistingLocalClkSrc; }
		}

		public CyUnit AccuracyDisplayUnit
		{
			get { return (CyUnit)m_accuracyDisplayUnit.Value; }
			protected set { m_accuracyDisplayUnit.Value = (int)value; }
		}

		/// <summary>
		/// Fixed at 2000 µs unless a subclass overrides it.
		/// </summary>
		public virtual int StabilizationTimeUs
		{
			get
			{
				return 2000;
			}
		}

		public override void ResetSolution()
		{
			ClearSolution(CyClkSolutionParts.ROUTE);
		}

		protected override void UpdateCalculatedAccuracy(ICyClockModel model)
		{
			// do nothing for ECO clocks, their accuracy is defined by their derive direction
		}
	}
}
