/*
 * Models one high-frequency clock root in the device clock tree, chosen by an index that fixes its
 * GUID, display name and netlist name. An instance is built from defaults, restored from a stored
 * resource dictionary, or copied for the editor. When the clock supervisor hardware is present,
 * the same ten supervisor properties are created, loaded, copied, listed as config properties and
 * compared. Solving sets the period to the source clock's period times the divider. CheckDRCs runs
 * a fixed chain of design rule checks and stops at the first one that reports an error. CsvConfig
 * carries the supervisor settings between callers and the stored properties.
 */
using System;
using System.Collections.Generic;

using NorleNo.Common.Base;
using NorleNo.Common.Db.GarreTec;
using NorleNo.Common.Db.DeviceDb;
using NorleNo.Common.Db.DeviceDb.Catalog;
using NorleNo.Common.ProjMgmt.Library;
using NorleNo.Device.FitLib.DesignWideResources;
using NorleNo.Device.FitLib.DesignWideResources.Clocks;
using NorleNo.Device.FitterPSoC.Common.Arch;
using NorleNo.Device.FitterPSoC.Common.DesignWideResources.Clocks;

namespace NorleNo.Device.FitterPSoC.MxS40.DesignWideResources.Clocks
{
	#region CyMxS40ClockInfoHFClk
	internal class CyMxS40ClockInfoHFCLK : CyMxS40ClockInfo
	{
		#region Constants
		/// <summary>
		/// Matches the 16 entries in GUIDS, one per possible HF clock index.
		/// </summary>
		public const int MAX_HF_CLOCKS = 16;
		public const int DEFAULT_HF_CLK_IDX = 0;
		public const int INDEX_HFCLK = DEFAULT_HF_CLK_IDX; // the root the fast and peripheral clocks divide

		/// <summary>
		/// Format for per-root names; GetRootPathName(3) yields "Path 3".
		/// </summary>
		private const string ROOT_PATH_NAME = "Path {0}";

		/// <summary>
		/// Enforced only for HF clock 0, in DRC_IsFreqLegal.
		/// </summary>
		private static readonly CyFrequency MaxHfFreq = new CyFrequency(150, CyFrequency.Cy_Unit.MEGA);
		/// <summary>
		/// Lower bound also checked only for HF clock 0, in DRC_IsFreqLegal.
		/// </summary>
		public static readonly CyFrequency MinHf0Freq = new CyFrequency(200, CyFrequency.Cy_Unit.KHZ);
		#endregion Constants

		#region HFCLK Config Structures
		/// <summary>
		/// Plain snapshot of the supervisor settings. Equals is an overload, not an override of
		/// object.Equals, so only direct calls use it. It compares all ten fields exactly, doubles
		/// included, and needs a non-null argument.
		/// </summary>
		public class CsvConfig
		{
			public CyMxS40ClockCSV.HfClkSupervisor Supervisor { get; set; }

			// Range Detection
			public bool RangeDetectionEnabled { get; set; }
			/// <summary>
			/// Measurement window in microseconds; the stored default is 100.
			/// </summary>
			public double RangeMeasureTimeUs { get; set; }
			public double RangePlusTolerancePercent { get; set; }
			public double RangeMinusTolerancePercent { get; set; }
			/// <summary>
			/// Persisted as an int in m_csv_range_tolerance_unit and cast back in CsvConfigProp.
			/// </summary>
			public CyUnit RangeToleranceUnit { get; set; }
			public CyMxS40ClockCSV.FaultAction RangeFaultAction { get; set; }

			// Loss Detection
			public bool LossDetectionEnabled { get; set; }
			public CyMxS40ClockCSV.LossWindow LossWindow { get; set; }
			public CyMxS40ClockCSV.FaultAction LossAction { get; set; }

			public bool Equals(CsvConfig other)
			{
				return Supervisor == other.Supervisor &&
					   RangeDetectionEnabled == other.RangeDetectionEnabled && RangeMeasureTimeUs == other.RangeMeasureTimeUs && RangePlusTolerancePercent == other.RangePlusTolerancePercent && RangeMinusTolerancePercent == other.RangeMinusTolerancePercent && RangeToleranceUnit == other.RangeToleranceUnit && RangeFaultAction == other.RangeFaultAction &&
					   LossDetectionEnabled == other.LossDetectionEnabled && LossWindow == other.LossWindow && LossAction == other.LossAction;
			}
		}
		#endregion HFCLK Config Structures

		#region "Persistent Values Helpers"
		internal static string GetRootPathName(int i)
		{
			return String.Format(ROOT_PATH_NAME, (object)i);
		}
		#endregion

		/// <summary>
		/// Entry i is the fixed Id of HF clock i. Constructors index it with idx, so idx must be 0
		/// to 15. The DRCs and GetToolTip map an Id back to its index by searching this array.
		/// </summary>
		internal static readonly string[] GUIDS = new string[]
		{
			"30F7C581-E9BB-4075-AE9E-3D10352921CE","5C4F238B-1818-4FC7-84C6-4E205116253D","67311D8D-96F4-4A9C-A630-E23D8F4190B9","A43118E8-985E-494A-967B-3EAE88168DCB"
			,"4952BDB5-B02C-44C1-9796-82E591C05DF5","22AA1238-0F29-4A14-B3D6-7A047E9D64D8","D1F3FBD2-91CC-41AD-8332-550613167592","287553CE-6ACC-47A4-A1DA-3A100442EB28"
			,"034C5C65-6405-4511-82A4-F1EE9E77D85C","102E7E5F-C34D-4D91-966C-7F89AD6E7928","5437B268-F6B9-4A06-9637-8B94B9C4B4C1","EA858E3E-0DCD-4749-8416-6754DBB2F628"
			,"936332C5-2AB2-487B-9798-8A88E356296B","263AAB55-02CA-4156-8C78-98AA4D8E8690","8CC618E7-EF47-4BF1-ABDE-34A477956F57","25D037E8-3B8B-47FB-96BA-E81F52A05871"
		};

		/// <summary>
		/// Passed to DRC_LegalClkDivider; any other divider fails the check.
		/// </summary>
		public static readonly uint[] LegalDividers = {1, 2, 4, 8};
		internal const string BASENAME = "Clk_HF";
		private const string NETLIST_BASENAME = "HFClk";

		/// <summary>
		/// Kept so GetToolTip can read HFClkTargets for this clock's index.
		/// </summary>
		private CyMxS40ClockModel m_model;
		/// <summary>
		/// When false, Configure forces Enabled to true. CheckDRCs also returns at once if
		/// DRC_Enabled reports an error.
		/// </summary>
		private readonly bool m_disablable;
		/// <summary>
		/// Gates all supervisor fields. When false they stay null, CsvConfigProp returns null and
		/// the supervisor checks are skipped.
		/// </summary>
		private readonly bool m_csvPresent;

		#region Supervisor Fields
		private CyClockInfoEnumProperty<CyMxS40ClockCSV.HfClkSupervisor> m_csv_supervisor;

		// Range Detector Fields
		private CyClockInfoBoolProperty m_csv_range_detection_enable;
		private CyClockInfoDoubleProperty m_csv_range_measure_time_us;
		private CyClockInfoDoubleProperty m_csv_range_plus_tolerance_percent;
		private CyClockInfoDoubleProperty m_csv_range_minus_tolerance_percent;
		private CyClockInfoIntProperty m_csv_range_tolerance_unit;
		private CyClockInfoEnumProperty<CyMxS40ClockCSV.FaultAction> m_csv_range_fault_action;

		// Loss Detector Fields
		private CyClockInfoBoolProperty m_csv_loss_detection_enable;
		private CyClockInfoEnumProperty<CyMxS40ClockCSV.LossWindow> m_csv_loss_window;
		private CyClockInfoEnumProperty<CyMxS40ClockCSV.FaultAction> m_csv_loss_action;
		#endregion
		#region Constructors
		/// <summary>
		/// Creates each supervisor property with its storage key and default value. Both
		/// constructors that use it must call it before any value is read or loaded.
		/// </summary>
		private void InstantiateCSVProperties()
		{
			m_csv_supervisor =
				new CyClockInfoEnumProperty<CyMxS40ClockCSV.HfClkSupervisor>("csv_supervisor", CyMxS40ClockCSV.HfClkSupervisor.IMO);
			m_csv_range_detection_enable =
				new CyClockInfoBoolProperty("csv_range_detection_enable", false);
			m_csv_range_measure_time_us =
				new CyClockInfoDoubleProperty("csv_range_measure_time_us", 100);
			m_csv_range_plus_tolerance_percent =
				new CyClockInfoDoubleProperty("csv_range_plus_tolerance_percent", 5);
			m_csv_range_minus_tolerance_percent =
				new CyClockInfoDoubleProperty("csv_range_minus_tolerance_percent", 5);
			m_csv_range_tolerance_unit =
				new CyClockInfoIntProperty("csv_range_tolerance_unit", 1);
			m_csv_range_fault_action =
				new CyClockInfoEnumProperty<CyMxS40ClockCSV.FaultAction>("csv_range_fault_action", CyMxS40ClockCSV.FaultAction.NONE);
			m_csv_loss_detection_enable =
				new CyClockInfoBoolProperty("csv_loss_detection_enable", false);
			m_csv_loss_window =
				new CyClockInfoEnumProperty<CyMxS40ClockCSV.LossWindow>("csv_loss_window", CyMxS40ClockCSV.LossWindow.CYCLE_4);
			m_csv_loss_action =
				new CyClockInfoEnumProperty<CyMxS40ClockCSV.FaultAction>("csv_loss_action", CyMxS40ClockCSV.FaultAction.NONE);

		}

		/// <summary>
		/// Only index 0 starts enabled. Every root defaults to source FLL with divider 1 and local
		/// scope.
		/// </summary>
		private static CyClockInfoDefaults CreateDefaults(int idx)
		{
			bool enabled = (idx == DEFAULT_HF_CLK_IDX);

			return new CyClockInfoDefaults(
				GetName(idx),
				GetNetlistName(idx),
				enabled,
				CyClockScope.LOCAL,
				CyClockDeriveType.HFCLK,
				/* divider */			1,
				/* desired freq */		0,
				/* error */				(byte)0,
				/* source path guid */	"343F3593-1AA2-4B14-BFF9-C9A56BDE27C9",
				/* src name */			"FLL",
				/* resample percent */	0,
				/* sync error percent */0,
				/* isDirect */			false
			);
		}

		/// <summary>
		/// Builds a clock from defaults alone, with no stored values.
		/// </summary>
		public CyMxS40ClockInfoHFCLK(CyMxS40ClockModel model,
									 int idx,
									 bool disablable,
									 bool csvPresent)
			: base(GUIDS[ idx ],
				   GetName(idx),
				   GetNetlistName(idx),
				   0,
				   0,
				   CreateDefaults(idx))
		{
			m_model = model;
			m_disablable = disablable;
			m_csvPresent = csvPresent;
			if (m_csvPresent)
			{
				InstantiateCSVProperties();
			}
		}

		internal static string GetName(int idx)
		{
			return BASENAME + idx;
		}

		private static string GetNetlistName(int idx)
		{
			return NETLIST_BASENAME + idx;
		}

		/// <summary>
		/// The base restores stored values from config. Name and netlist name are then overwritten
		/// from idx, so they always follow the index whatever was stored. The supervisor properties
		/// must exist before InitValueFromStoredValue can load them.
		/// </summary>
		public CyMxS40ClockInfoHFCLK(CyMxS40ClockModel model,
									 int idx,
									 bool disablable,
									 bool csvPresent,
									 CyDictionary<string, CyResourceEntry> config)
			: base(GUIDS[ idx ],
				   config,
				   CreateDefaults(idx))
		{
			m_name.Value = GetName(idx);
			m_netlistName.Value = GetNetlistName(idx);

			m_model = model;
			m_disablable = disablable;
			m_csvPresent = csvPresent;

			if (m_csvPresent)
			{
				InstantiateCSVProperties();
				m_csv_supervisor.InitValueFromStoredValue(config);

				m_csv_range_detection_enable.InitValueFromStoredValue(config);
				m_csv_range_measure_time_us.InitValueFromStoredValue(config);
				m_csv_range_plus_tolerance_percent.InitValueFromStoredValue(config);
				m_csv_range_minus_tolerance_percent.InitValueFromStoredValue(config);
				m_csv_range_tolerance_unit.InitValueFromStoredValue(config);
				m_csv_range_fault_action.InitValueFromStoredValue(config);

				m_csv_loss_detection_enable.InitValueFromStoredValue(config);
				m_csv_loss_window.InitValueFromStoredValue(config);
				m_csv_loss_action.InitValueFromStoredValue(config);
			}

		}
		/// <summary>
		/// Used by CloneForEditor. It shares the same model reference and builds each supervisor
		/// property through its copy constructor from the source's property.
		/// </summary>
		private CyMxS40ClockInfoHFCLK(CyMxS40ClockInfoHFCLK src)
			: base(src)
		{
			m_model = src.m_model;
			m_disablable = src.m_disablable;
			m_csvPresent = src.m_csvPresent;
			if (m_csvPresent)
			{
				m_csv_supervisor =
					new CyClockInfoEnumProperty<CyMxS40ClockCSV.HfClkSupervisor>(src.m_csv_supervisor);
				m_csv_range_detection_enable =
					new CyClockInfoBoolProperty(src.m_csv_range_detection_enable);
				m_csv_range_measure_time_us =
					new CyClockInfoDoubleProperty(src.m_csv_range_measure_time_us);
				m_csv_range_plus_tolerance_percent =
					new CyClockInfoDoubleProperty(src.m_csv_range_plus_tolerance_percent);
				m_csv_range_minus_tolerance_percent =
					new CyClockInfoDoubleProperty(src.m_csv_range_minus_tolerance_percent);
				m_csv_range_tolerance_unit =
					new CyClockInfoIntProperty(src.m_csv_range_tolerance_unit);
				m_csv_range_fault_action =
					new CyClockInfoEnumProperty<CyMxS40ClockCSV.FaultAction>(src.m_csv_range_fault_action);
				m_csv_loss_detection_enable =
					new CyClockInfoBoolProperty(src.m_csv_loss_detection_enable);
				m_csv_loss_window =
					new CyClockInfoEnumProperty<CyMxS40ClockCSV.LossWindow>(src.m_csv_loss_window);
				m_csv_loss_action =
					new CyClockInfoEnumProperty<CyMxS40ClockCSV.FaultAction>(src.m_csv_loss_action);
			}
		}
		#endregion Constructors

		#region Config
		/// <summary>
		/// Returns the base properties followed by the ten supervisor properties, in a fixed order,
		/// only when the supervisor is present.
		/// </summary>
		protected override IEnumerable<ICyClockInfoProperty> ConfigProperties
		{
			get
			{
				List<ICyClockInfoProperty> allProps = new List<ICyClockInfoProperty>(base.ConfigProperties);
				if (m_csvPresent)
				{
					allProps.Add(m_csv_supervisor);
					// Range Detector
					allProps.Add(m_csv_range_detection_enable);
					allProps.Add(m_csv_range_measure_time_us);
					allProps.Add(m_csv_range_plus_tolerance_percent);
					allProps.Add(m_csv_range_minus_tolerance_percent);
					allProps.Add(m_csv_range_tolerance_unit);
					allProps.Add(m_csv_range_fault_action);
					// Loss Detector
					allProps.Add(m_csv_loss_detection_enable);
					allProps.Add(m_csv_loss_window);
					allProps.Add(m_csv_loss_action);
				}
				return allProps;
			}
		}
		#endregion Config

		/// <summary>
		/// The getter builds a new snapshot on each call, or returns null without a supervisor. The
		/// setter does nothing when there is no supervisor or the value is null.
		/// </summary>
		public CsvConfig CsvConfigProp
		{
			get
			{
				if (!m_csvPresent) return null;

				CsvConfig cfg = new CsvConfig()
				{
					Supervisor = m_csv_supervisor.Value,
					RangeDetectionEnabled = m_csv_range_detection_enable.Value,
					RangeMeasureTimeUs = m_csv_range_measure_time_us.Value,
					RangePlusTolerancePercent = m_csv_range_plus_tolerance_percent.Value,
					RangeMinusTolerancePercent = m_csv_range_minus_tolerance_percent.Value,
					RangeToleranceUnit = (CyUnit)m_csv_range_tolerance_unit.Value,
					RangeFaultAction = m_csv_range_fault_action.Value,
					LossDetectionEnabled = m_csv_loss_detection_enable.Value,
					LossWindow = m_csv_loss_window.Value,
					LossAction = m_csv_loss_action.Value
				};
				return cfg;
			}
			set
			{
				if (!m_csvPresent || value == null) return;
				m_csv_supervisor.Value = value.Supervisor;
				m_csv_range_detection_enable.Value = value.RangeDetectionEnabled;
				m_csv_range_measure_time_us.Value = value.RangeMeasureTimeUs;
				m_csv_range_plus_tolerance_percent.Value = value.RangePlusTolerancePercent;
				m_csv_range_minus_tolerance_percent.Value = value.RangeMinusTolerancePercent;
				// The enum is stored back as its int value to match the int property.
				m_csv_range_tolerance_unit.Value = (int)value.RangeToleranceUnit;
				m_csv_range_fault_action.Value = value.RangeFaultAction;
				m_csv_loss_detection_enable.Value = value.LossDetectionEnabled;
				m_csv_loss_window.Value = value.LossWindow;
				m_csv_loss_action.Value = value.LossAction;
			}
		}

		#region DRCs
		/// <summary>
		/// The order is significant. Each DRC method returns true once it has added an error, and
		/// the chain stops there. Later checks therefore assume the earlier ones passed; for
		/// example, the frequency checks run only after the reference is found to exist, be enabled
		/// and be error-free. Disabled clocks are not checked.
		/// </summary>
		protected override void CheckDRCs(CyHobtoClockModel model, CyElabInfo info)
		{
			CyMxS40ClockModel mxs40Model = (CyMxS40ClockModel)model;
			if (!m_disablable && DRC_Enabled(model))
			{
				return;
			}

			// only check enabled clocks
			if (!Enabled)
			{
				return;
			}
			else
			{
				if (DRC_ReferenceExists(model))
				{
					return;
				}
				else if (DRC_IsPathReferenceLegal(model))
				{
					return;
				}
				else if (DRC_ReferenceEnabled(model))
				{
					return;
				}
				else if (DRC_ReferenceHasError(model))
				{
					return;
				}
				else if (DRC_AccuracyForUSB(model, info))
				{
					return;
				}
				else if (DRC_LegalClkDivider(model, LegalDividers))
				{
					return;
				}
				else if (DRC_NotFasterThanDevice(model, mxs40Model.MaxCPUSpeed.AccuracyPercent))
				{
					return;
				}
				else if (DRC_IsFreqLegal(model))
				{
					return;
				}
				else if (DRC_IsSupervisorValid(model))
				{
					return;
				}
				else if (DRC_LegalDesiredFreqForPowerMode(model))
				{
					return;
				}
			}
		}

		/// <summary>
		/// Finds this clock's index among the first NumHfRoot GUIDs and asks the device's clock
		/// distribution which fixed-function blocks that root feeds. If any block name starts with
		/// USB (ignoring case), it defers to the shared USB accuracy check with
		/// CySystemComponents.Set._048mhz. With no clock distribution or no USB block, it reports
		/// no error.
		/// </summary>
		private bool DRC_AccuracyForUSB(CyHobtoClockModel model, CyElabInfo info)
		{
			CyMxS40ClockModel mxs40Model = model as CyMxS40ClockModel;
			// Check root profiles
			CyPClkDistribution clkDist = model.DeviceQuery.SelectedDevice.DeviceParams.ClockDistribution;
			if (clkDist == null) return false;
			int idx;
			for (idx = 0; idx < mxs40Model.NumHfRoot; ++idx)
			{
				if (Id == GUIDS[idx])
				{
					// Check if root clock sped to USB
					IList<CyFixedFunction> rootProfiles = clkDist.GetRootClockConnections(idx);
					// Go through all the profiles, for the ones that connect to USB
					foreach (CyFixedFunction profile in rootProfiles)
					{
						string name = CyPkFFBLocation.FFBType.USB.ToString();
						if (profile.FFB.StartsWith(name, StringComparison.OrdinalIgnoreCase))
						{
							return CyHobtoHFCLK.DRC_AccuracyForUSB(model, info, this, CySystemComponents.Set._048mhz);
						}
					}
				}
			}
			return false;
		}

		/// <summary>
		/// Checks only HF clock 0. The frequency comes from the solved period. For example, a 400
		/// kHz source with divider 4 gives 100 kHz, which is below 200 kHz, so the check adds an
		/// error and clears the actual frequency.
		/// </summary>
		private bool DRC_IsFreqLegal(CyHobtoClockModel model)
		{
			if (Id == GUIDS[DEFAULT_HF_CLK_IDX])
			{
				CyFrequency freq = CyFrequency.PeriodToFreq(ActualPeriod);

				if (CyFrequency.CompareFreqs(freq, MaxHfFreq) > 0)
				{
					// HF clocks (#0 or #1-7) have a maximum frequency of 150 MHz.
					model.AddClockLevelError(this,
						   string.Format(cyp3fit.DWR_ERROR_FasterThanLegalMax,
										DisplayName,
										freq.ToString(),
										MaxHfFreq.ToString()));
					ClearSolution(CyClkSolutionParts.ActualFrequency);
					return true;
				}

				if (CyFrequency.CompareFreqs(freq, MinHf0Freq) < 0)
				{
					// HF clock #0 has a minimum frequency of 200 kHz
					model.AddClockLevelError(this,
						   string.Format(cyp3fit.DWR_ERROR_SlowerThanLegalMin,
										DisplayName,
										freq.ToString(),
										MinHf0Freq.ToString()));
					ClearSolution(CyClkSolutionParts.ActualFrequency);
					return true;
				}
			}
			return false;
		}


		/// <summary>
		/// Skipped when there is no supervisor or both range and loss detection are off. The
		/// selected supervisor maps to a clock ID through HFClkSupervisorIDMap. That clock must be
		/// known and enabled. The range solver runs only after this, and only when range detection
		/// is on.
		/// </summary>
		private bool DRC_IsSupervisorValid(CyHobtoClockModel model)
		{
			if(!m_csvPresent || (!CsvConfigProp.RangeDetectionEnabled && !CsvConfigProp.LossDetectionEnabled))
			{
				return false;
			}
			
			string srcId = CyMxS40ClockCSV.HFClkSupervisorIDMap[CsvConfigProp.Supervisor];
			if(!model.IsKnownClockID(srcId) || !model.GetClockInfoQueryByID(srcId).Enabled)
			{
				model.AddClockLevelError(
					this, string.Format(cyp3fit.DWR_Error_ClkSupervisorNotValid,
					CyMxS40ClockCSV.GetString(CsvConfigProp.Supervisor), DisplayName));
				return true;
			}

			if (CsvConfigProp.RangeDetectionEnabled)
			{
				CyFreqCsvSolver.SolvedData solvedData;
				// Any solver error is reported with the clock's display name and a CSV prefix.
				CyErr err = GetFreqCsvSolvedData((CyMxS40ClockModel)model, out solvedData);
				if(err.IsNotOk)
				{
					model.AddClockLevelError(
						this, string.Format("{0} CSV: {1}", DisplayName, err.Message));
					return true;
				}
			}

			return false;
		}
		#endregion DRCs

		/// <summary>
		/// Clears only the actual frequency; other solution parts are left as they are.
		/// </summary>
		public override void ResetSolution()
		{
			ClearSolution(CyClkSolutionParts.ActualFrequency);
		}

		/// <summary>
		/// Actual period equals source period times divider. For example, a 10 ns source (100 MHz)
		/// with divider 2 gives 20 ns (50 MHz). The desired period is then set to match. If the
		/// source ID is unknown, nothing is set.
		/// </summary>
		protected override void PerformSolve(ICyClockModel model)
		{
			ICyClockInfoQuery srcInfo = model.GetClockInfoQueryByID(SrcClkID);

			if (srcInfo != null)
			{
				SetSolution(SrcClkID, SrcClkName, Divider, srcInfo.ActualPeriod * Divider, CyClockWaveform.ANALOG_CONT);
				DesiredPeriod = ActualPeriod;
			}
		}

		protected override void UpdateCalculatedAccuracy(ICyClockModel model)
		{
			// Accuracy is taken from the reference clock rather than computed here.
			CyClockInfo.SetAccuracyBasedOnRefClk(this, model);
		}

		#region Utility functions

		/// <summary>
		/// Builds the observed range from this clock's actual period and the minus/plus tolerances.
		/// It then passes the supervisor's frequency and the measurement time to the solver. It
		/// reads CsvConfigProp and the supervisor map, so it needs the supervisor present and its
		/// clock ID known; DRC_IsSupervisorValid checks both before calling it.
		/// </summary>
		internal CyErr GetFreqCsvSolvedData(CyMxS40ClockModel model,
											out CyFreqCsvSolver.SolvedData solvedData)
		{
			ICyClockInfoQuery supervisor =
				model.GetClockInfoQueryByID(CyMxS40ClockCSV.HFClkSupervisorIDMap[CsvConfigProp.Supervisor]);

			CyClkRange observedClkRange = new CyClkRange(
				ActualPeriod,
				CsvConfigProp.RangeMinusTolerancePercent,
				CsvConfigProp.RangePlusTolerancePercent);

			CyErr err = CyFreqCsvSolver.Solve(CyFrequency.PeriodToFreq(supervisor.ActualPeriod),
											  CsvConfigProp.RangeMeasureTimeUs,
											  observedClkRange,
											  out solvedData);
			return err;
		}

		#endregion Utility functions
		#region Query Methods

		#endregion Query Methods
		#region Modification Methods
		/// <summary>
		/// When the clock is not disablable, the enabled argument is ignored and the clock stays
		/// enabled.
		/// </summary>
		public void Configure(string srcID,
							  string srcName,
							  uint divider,
							  bool enabled)
		{
			SrcClkID = srcID;
			SrcClkName = srcName;
			Divider = divider;
			Enabled = m_disablable ? enabled : true;
		}

		/// <summary>
		/// Ignored without a supervisor; a null config is also ignored by the setter.
		/// </summary>
		public void Configure(CsvConfig csvConfig)
		{
			if (m_csvPresent)
			{
				CsvConfigProp = csvConfig;
			}
		}
		#endregion Modification Methods

		/// <summary>
		/// Casts clk to this type, so it must be an HF clock. Supervisor settings are compared only
		/// when present, by comparing two fresh snapshots field by field.
		/// </summary>
		public override bool DidDWREditorChange(CyClockInfo clk)
		{
			CyMxS40ClockInfoHFCLK mxsClk = (CyMxS40ClockInfoHFCLK)clk;
			bool hasDiff =
				Enabled != clk.Enabled ||
				SrcClkID != clk.SrcClkID ||
				SrcClkName != clk.SrcClkName ||
				Divider != clk.Divider ||
				(m_csvPresent && !CsvConfigProp.Equals(mxsClk.CsvConfigProp));
			return hasDiff;
		}

		public override CyClockInfo CloneForEditor()
		{
			return new CyMxS40ClockInfoHFCLK(this);
		}

		/// <summary>
		/// An Id not found in GUIDS falls back to the base tooltip. Otherwise the text for index
		/// idx gets ": targets." appended when the model lists targets for that root, or just "."
		/// when it does not.
		/// </summary>
		public override string GetToolTip()
		{
			int idx = Array.IndexOf(GUIDS, Id);
			if (idx < 0)
			{
				return base.GetToolTip();
			}
			
			string toolTip = string.Format(cyp3fit.MxS40ClockToolTipHFClk, idx);

			string targets = m_model.HFClkTargets[idx];
			if (!string.IsNullOrEmpty(targets))
				toolTip += string.Format(": {0}.", targets);
			else
				toolTip += ".";

			return toolTip;
		}

		/// <summary>
		/// Any HF clock is accepted as an existing source for both local and design-wide clocks.
		/// </summary>
		public override bool IsValidExistingLocalClkSrc { get { return true; } }
		public override bool IsValidExistingDesignWideClkSrc { get { return true; } }
	}
	#endregion CyMxS40ClockInfoHFClk
}
