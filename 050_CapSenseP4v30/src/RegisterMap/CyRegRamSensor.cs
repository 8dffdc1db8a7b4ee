/*
 * Describes one sensor's RAM block as a register group whose arrays hold one entry per scan
 * frequency. The constructor derives names from the sensor and calls Initialize, and Collect then
 * appends the raw, baseline, difference and baseline-reset registers, plus baseline extension,
 * IDAC compensation and positive reset counters when settings (or doxygen mode) call for them.
 * SetValues copies IDAC values from the sensor model into IdacComp. GetValues and GetRuntimeValues
 * read IDAC and difference values back into the sensor, and GetIdacTunerAccess decides whether
 * runtime reads may overwrite the sensor's IDACs.
 */
using System;
using NorleNo.Extensions.Gde;

namespace CapSense_P4_v3_0.RegisterMap
{
	public class CyRegRamSensor : CyRegGroup
	{
		public CyRegRamSensor(CyParameters parameters, CySensor sensor) : base(parameters)
		{
			Sensor = sensor;
			// Macro is the upper-case sensor name and also the register name prefix; FieldName
			// gets the lower-case name, which CyRegRamSensorList later replaces with an indexed
			// widget field.
			Macro = Sensor.Name.ToUpperInvariant();
			m_regNamePrefix = Macro;
			m_regGenericNamePrefix = "SNS";
			BaseName = String.Format("{0}_RAM_STRUCT", Macro);
			FieldName = Sensor.Name.ToLowerInvariant();
			ApiType = String.Format("{0}_{1}", m_instanceName, "RAM_SNS_STRUCT");
			HostAccess = CyEAccess.RO;
			Initialize();
		}

		public CySensor Sensor { get; private set; }

		public CyRegArray Raw { get; private set; }

		public CyRegArray Bsln { get; private set; }

		public CyRegArray BslnExt { get; private set; }

		public CyRegArray IdacComp { get; private set; }

		public CyRegister Diff { get; private set; }

		public CyRegArray NegBslnRstCnt { get; private set; }

		public CyRegArray PosBslnRstCnt { get; private set; }

		//
		// Parameter-dependent internal calculations
		//

		public bool HasBslnExt { get { return HasBaselineExt() || m_doxygenMode; ; } }

		/// <summary>
		/// IDAC compensation storage exists if any CSX widget is present or CSD compensation is
		/// enabled; IsIdacCompEnabled then decides per sensor whether SkipMacro is set.
		/// </summary>
		public bool HasIdacComp { get { return (m_settings.HasCsxWidgets || m_settings.CsdIdacCompEnable) || m_doxygenMode; } }

		public bool HasPosBslnRstCnt { get { return m_settings.SensorAutoResetEnable || m_doxygenMode; } }

		/// <summary>
		/// Non-CSD sensors always count as enabled here, while CSD sensors follow
		/// CsdIdacCompEnable.
		/// </summary>
		public bool IsIdacCompEnabled { get { return (Sensor.Widget.IsCsd ? m_settings.CsdIdacCompEnable : true) || m_doxygenMode; } }

		//
		// Generated Context
		//

		protected override void Collect()
		{
			int numScanFreqs = m_settings.GetNumScanFreqs();
			string numScanFreqsDefine = String.Format("{0}_{1}", m_instanceName, "NUM_SCAN_FREQS");
			// Threshold and baseline reset byte sizes must be 1, 2 or 4, otherwise GetRegSize
			// throws and Collect stops.
			CyERegSize thresholdSize = CyRegUtils.GetRegSize(m_settings.GetThresholdByteSize());
			string thresholdTypeDefine = String.Format("{0}_{1}", m_instanceName, "THRESHOLD_TYPE");
			CyERegSize blrSize = CyRegUtils.GetRegSize(m_settings.GetBaselineResetByteSize());
			string blrTypeDefine = String.Format("{0}_{1}", m_instanceName, "LOW_BSLN_RST_TYPE");

			// Each array is sized by numScanFreqs, and numScanFreqsDefine names that length in the
			// generated type.
			Raw = new CyRegArray(CyERegSize.UInt16, numScanFreqs, "RAW", "raw", numScanFreqsDefine);
			Append(Raw);
			Bsln = new CyRegArray(CyERegSize.UInt16, numScanFreqs, "BSLN", "bsln", numScanFreqsDefine);
			Append(Bsln);
			if (HasBslnExt)
			{
				BslnExt = new CyRegArray(CyERegSize.UInt8, numScanFreqs, "BSLN_EXT", "bslnExt", numScanFreqsDefine);
				Append(BslnExt);
			}
			if (HasIdacComp)
			{
				IdacComp = new CyRegArray(CyERegSize.UInt8, numScanFreqs, "IDAC_COMP", "idacComp", numScanFreqsDefine);
				IdacComp.HostAccess = GetIdacTunerAccess();
				// The array is appended whether or not compensation is enabled for this sensor;
				// only SkipMacro changes.
				IdacComp.SkipMacro = !IsIdacCompEnabled;
				IdacComp.MultiMacro = true;
				Append(IdacComp);
			}
			Diff = new CyRegister(thresholdSize, "DIFF", "diff");
			// Diff's C type comes from the threshold type define, so its width follows
			// GetThresholdByteSize.
			Diff.ApiType = thresholdTypeDefine;
			Append(Diff);
			NegBslnRstCnt = new CyRegArray(blrSize, numScanFreqs, "NEG_BSLN_RST_CNT", "negBslnRstCnt", numScanFreqsDefine);
			NegBslnRstCnt.ApiType = blrTypeDefine;
			Append(NegBslnRstCnt);
			if (HasPosBslnRstCnt)
			{
				// This counter is always UInt16, while the negative counter's width follows
				// blrSize.
				PosBslnRstCnt = new CyRegArray(CyERegSize.UInt16, numScanFreqs, "POS_BLSN_RST_CNT", "posBslnRstCnt", numScanFreqsDefine);
				Append(PosBslnRstCnt);
			}
		}
		protected override void SetValues(bool recursive)
		{
			// With auto-calibration on for the widget's mode, the default IDACs are written
			// instead of the sensor's current ones.
			if (m_settings.IsIdacAutoCalibrateEnabled(Sensor.Widget.Mode))
				IdacComp.SetValues<int>(Sensor.Idac.GetDefaultIdacs());
			else
				IdacComp.SetValues<int>(Sensor.Idac.GetIdacs());
		}
		protected override void GetValues(bool recursive)
		{
			GetIdacValues();
			GetSignalValue();
		}

		public void GetRuntimeValues()
		{
			// With RW access the host may edit IDACs, so runtime reads leave the sensor's IDACs
			// alone; with RO (auto-calibration, or CSD with SmartSense) they are copied back.
			if (GetIdacTunerAccess() != CyEAccess.RW)
				GetIdacValues();
			GetSignalValue();
		}

		private void GetIdacValues()
		{
			Sensor.Idac.SetValues(IdacComp.GetValues<int>(null));
		}
		private void GetSignalValue()
		{
			Sensor.SignalValue = Diff.GetValue<int>(Sensor.SignalValue);
		}
		private CyEAccess GetIdacTunerAccess()
		{
			// Auto-calibration is checked first, so it gives RO even for CSX widgets.
			if (m_settings.IsIdacAutoCalibrateEnabled(Sensor.Widget.Mode))
				return CyEAccess.RO;
			if (Sensor.Widget.IsCsd && m_settings.IsSmartSenseEnabled)
				return CyEAccess.RO;
			return CyEAccess.RW;
		}

		private bool HasBaselineExt()
		{
			switch (m_settings.BaselineType)
			{
				// Extension is needed if a non-proximity widget exists and the regular filter is
				// BaselinePerformance, or a proximity widget exists and the proximity filter is;
				// for example, only proximity widgets with just the regular filter set to
				// performance gives false.
				case CyEBaselineType.Iir:
					// IIR
					bool hasReg = m_widgets.Find(delegate(CyWidget widget) { return !widget.IsProximity; }) != null
						&& m_settings.RegularIirFilterBaselineType == CyEIirBaselineFilter.BaselinePerformance;
					bool hasProxReg = m_widgets.Find(delegate(CyWidget widget) { return widget.IsProximity; }) != null
						&& m_settings.ProxIirFilterBaselineType == CyEIirBaselineFilter.BaselinePerformance;
					return hasReg || hasProxReg;
				case CyEBaselineType.Bucket:
					return true;
				default:
					// HasBslnExt evaluates this before m_doxygenMode, so an unsupported baseline
					// type throws even in doxygen mode.
					throw new ArgumentException("BaselineType");
			}
		}
	}
}
