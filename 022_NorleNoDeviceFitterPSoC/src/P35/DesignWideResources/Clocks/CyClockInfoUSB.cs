/*
 * Models the USB clock. It is disabled by default and, when enabled, takes its period from a
 * reference clock, by default the IMO, optionally doubled and optionally divided by two. Two
 * persisted flags, use-divider and IMO x2, are created before the constructors assign them and are
 * copied as new objects for editor clones. Solving compares the wanted x2 setting with the IMO's
 * own doubler, rescales the IMO period to match, then applies the divider. CheckDRCs runs only
 * while the clock is enabled and stops at the first failing rule. Its rules cover the reference, a
 * 48 MHz result and the source's accuracy, which is waived when the IMO runs its 24 MHz
 * oscillator.
 */
using System;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Collections.Generic;
using NorleNo.Common.Db.GarreTec;
using NorleNo.Device.FitLib.DesignWideResources;
using NorleNo.Device.FitLib.DesignWideResources.Clocks;

namespace NorleNo.Device.FitterPSoC.P35.DesignWideResources.Clocks
{
    [DebuggerDisplay("{ToString()}")]
    internal class CyClockInfoUSB : CyP35ClockInfo
    {
        #region Constants

        private const string DEFAULT_SRC_ID = "CEF43CFB-0213-49b9-B980-2FFAB81C5B47";
        private const string DEFAULT_SRC_NAME = "IMO";
        private const bool DEFAULT_IMOx2 = true;
        private const bool DEFAULT_USE_DIVIDER = false;  //This is for the IMO24MHz divider /2
        private const double DEFAULT_DESIRED_FREQ = 48;
        private const byte DEFAULT_DESIRED_UNIT = NorleNo.Common.Base.CyFrequency.MHZ_UNIT;
        private const uint DEFAULT_DIVIDER = 1;
        /// <summary>
        /// Largest allowed plus or minus source accuracy. The limit is compared strictly, so 0.25
        /// passes and 0.3 fails.
        /// </summary>
        private const double USB_MAX_SRC_ACCURACY_PERCENT = 0.25;

        public const string GUID = "96816ED8-BCFA-4aad-B6AF-0E41C02E8C31";
        private const string NAME = "USB_CLK";
        internal const string pvt_NAME = "USB_CLK";

        //config keys
        private const string CLK_KEY_USB_USEDIVIDER = "clk_key_usb_usedivider";
        private const string CLK_KEY_USB_IMOx2 = "clk_key_usb_imox2";
        #endregion


        #region Variables

         /// <summary>
         /// Persisted flags. The non-copy constructors create them in InstantiateConfigProperties
         /// before assigning them.
         /// </summary>
         private CyClockInfoBoolProperty m_useDividerProp;
         private CyClockInfoBoolProperty m_imox2Prop;

        #endregion


        #region Properties

        public override bool IsSyncWithMasterClockSettable { get { return false; }}

        /// <summary>
        /// Both flags are handed to the base for persistence, whatever onlyPersistedProperties asks
        /// for.
        /// </summary>
        protected override IEnumerable<ICyClockInfoProperty> GetDerivedConfigProperties(bool onlyPersistedProperties)
        {
            yield return m_useDividerProp;
            yield return m_imox2Prop;
        }

        private static CyP35ClockInfoDefaults CreateDefaults()
        {
            // Global, master-derived and fixed in place, with the IMO as source and 48 MHz as the
            // desired frequency.
            return new CyP35ClockInfoDefaults(
                NAME, NAME, DEFAULT_USE_DIVIDER, CyClockScope.GLOBAL, CyClockDeriveType.MASTER, DEFAULT_DIVIDER,
                DEFAULT_DESIRED_FREQ, DEFAULT_DESIRED_UNIT, DEFAULT_SRC_ID, DEFAULT_SRC_NAME, 
                0, 0, true, false, CyClockPlacement.FIXED);
        }
        #endregion

        #region Constructors

        public CyClockInfoUSB()
            : this(DEFAULT_SRC_ID, DEFAULT_SRC_NAME, DEFAULT_USE_DIVIDER, DEFAULT_IMOx2)
        {
            Enabled = false;    // override default because Enable is special
        }

        public CyClockInfoUSB(string srcClkId, string lastKnownSrcClkName, bool useDivider, bool imox2)
            : base(GUID, NAME, NAME, CreateDefaults())
        {
            InstantiateConfigProperties();

            m_srcClkID.Value = srcClkId;
            m_srcClkName.Value = lastKnownSrcClkName;
            // The divider is 2 with the flag on and 1 otherwise; a solve multiplies the period by
            // exactly this value.
            m_divider.Value = (uint)(useDivider ? 2 : 1);
            m_useDividerProp.Value = useDivider;
            m_imox2Prop.Value = imox2;

            Enabled = false;    // override default because Enable is special
        }

        /// <summary>
        /// New property objects keep a clone's flags apart from the original's.
        /// </summary>
        public CyClockInfoUSB(CyClockInfoUSB other)
            : base(other)
        {
            m_useDividerProp = new CyClockInfoBoolProperty(other.m_useDividerProp);
            m_imox2Prop = new CyClockInfoBoolProperty(other.m_imox2Prop);
        }

        private void InstantiateConfigProperties()
        {
            m_useDividerProp = new CyClockInfoBoolProperty(CLK_KEY_USB_USEDIVIDER, DEFAULT_USE_DIVIDER);
            m_imox2Prop = new CyClockInfoBoolProperty(CLK_KEY_USB_IMOx2, DEFAULT_IMOx2);
        }

        #endregion

        #region Properties

        [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public bool IMOx2
        {
            private set { m_imox2Prop.Value = value; }
            // Reading has a side effect. With any source other than the IMO, the stored flag is
            // overwritten with false, so switching back to the IMO later starts with x2 off.
            get
            {
                if (SrcClkID != DEFAULT_SRC_ID)
                    m_imox2Prop.Value = false;

                return m_imox2Prop.Value;
            }
        }

        [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public bool UsingDivider
        {
            private set { m_useDividerProp.Value = value; }
            get { return m_useDividerProp.Value; } 
        }

        public override bool CanBeDisabled { get { return true; } }

        public override bool CanBeDrivenBySourceOnlyClocks { get { return true; }}

        public override bool CanConfigurePlacement { get { return false; } }

        public override bool IsValidDesignWideReferenceSelection() { return false; }

        public override bool IsValidNewLocalReferenceSelection() { return false; }

        public override bool IsValidExistingLocalReferenceSelection() { return false; }

        protected internal override bool IsLegalDesignWideReference() { return false; }

        protected internal override bool IsLegalLocalReference() { return false; }

        public override bool IsToleranceUsed { get { return false; } }

        #endregion

        #region overrides

        protected override void UpdateCalculatedAccuracy(CyP35ClockModel model)
        {
            CyClockInfo.SetAccuracyBasedOnRefClk(this, model);
        }

        public override void ResetSolution()
        {
            ClearSolution(true, CyClockInfo.CyClkSolutionParts.CYCLK_SOLUTIONPARTS_ALLBUT_ERROR );
        }
        
        protected override void PerformSolve_v1(CyP35ClockModel model, IEnumerable<CyP35ClockInfo> sortedClocks)
        {
            // Nothing is solved or flagged while the clock is disabled.
            if(Enabled)
            {
                CyP35ClockInfo srcClk = model.pvt_GetClockById(SrcClkID);
                // Same reference checks as the other clocks, chained with else-if instead of early
                // returns.
                if (srcClk == null)
                    SetError(string.Format(FitLib.cyfitlib.DWR_Error_ReferenceNotFound, SrcClkName, DisplayName),
                             CyClockInfo.CyClkSolutionParts.CYCLK_SOLUTIONPARTS_ERROR);
                else if (!srcClk.Enabled)
                    SetError(cyp3fit.DWR_Error_ReferenceIsDisabled, CyClockInfo.CyClkSolutionParts.CYCLK_SOLUTIONPARTS_ERROR);
                else if (srcClk.Error.IsNotOk)
                    SetError(String.Format(cyp3fit.DWR_Error_ReferenceContainsError, srcClk.DisplayName),
                             CyClockInfo.CyClkSolutionParts.CYCLK_SOLUTIONPARTS_ERROR);
                else if (srcClk.ActualPeriod == 0)
                    SetError(cyp3fit.DWR_Error_RefFreqUnknownNeedDivider, CyClockInfo.CyClkSolutionParts.CYCLK_SOLUTIONPARTS_ERROR);
                else
                {
                    uint usbDivider = (uint)(UsingDivider ? 2 : 1);
                    double usbPeriod = srcClk.ActualPeriod;
                    // Only an IMO source is rescaled; any other source's actual period is used as
                    // is.
                    if(srcClk.Id == DEFAULT_SRC_ID)
                    {
                        // The cast assumes the clock with the IMO ID is a CyClockInfoIMO; any
                        // other type throws InvalidCastException.
                        CyClockInfoIMO imoClk = (CyClockInfoIMO)model.pvt_GetClockById(DEFAULT_SRC_ID);
                        // Wanted x2 on an undoubled 24 MHz IMO halves the period, giving 48 MHz.
                        // Not wanting x2 on a doubled IMO doubles the period, undoing the doubler.
                        // Matching settings leave the period unchanged.
                        if(IMOx2)
                        {
                            if(!imoClk.UseDoubler)
                                usbPeriod /= 2;
                        }
                        else
                        {
                            if(imoClk.UseDoubler)
                                usbPeriod *= 2;
                        }
                    }
                    // The divider is applied last: the 48 MHz above with the divider flag on
                    // becomes 24 MHz.
                    usbPeriod *= usbDivider;
                    SetSolution(SrcClkID, SrcClkName, usbDivider, usbPeriod, CyClockWaveform.Unknown);
                }
            }
        }

        protected override void PerformSolve_v2(CyP35ClockModel model, IEnumerable<CyP35ClockInfo> sortedClocks)
        {
            // Both solve versions share one implementation.
            PerformSolve_v1(model, sortedClocks);
        }

        public override CyClockInfo CloneForEditor()
        {
            var cloneMe = new CyClockInfoUSB(this);
            return cloneMe;
        }

        #endregion


        #region Checkers
        /// <summary>
        /// A disabled clock skips every rule. The remaining rules stop at the first that returns
        /// true, following the same pattern as the local DRC methods.
        /// </summary>
        public override void CheckDRCs(CyP35ClockModel model, NorleNo.Common.Db.GarreTec.CyElabInfo info)
        {
            if (!Enabled) 
                return; 
            if (DRC_ReferenceExists(model)) return;
            if (DRC_ReferenceEnabled(model)) return;
            if (DRC_ReferenceHasError(model)) return;
            if (DRC_ReferenceFreqKnown(model)) return;
            if (DRC_USBReferenceIsLegal(model)) return;
            if (DRC_USBActualFreqValid()) return;
            if (DRC_USBReferenceHasLegalAccuracy(model)) return;
            DRC_IsAutoStartedSrcAutoStarted(model);
        }

        private bool DRC_USBReferenceIsLegal(CyP35ClockModel model)
        {
            // The IMO and one other fixed ID are accepted as they are. Any other source must be a
            // known clock with SOURCEONLY scope.
            if(SrcClkID != DEFAULT_SRC_ID  && SrcClkID != "39D5E4C2-EBFC-44ab-AE3D-19F9BBFD674D")
            {
                if (!model.IsKnownClockID(SrcClkID) || (model.GetClockScope(SrcClkID) != CyClockScope.SOURCEONLY))
                {
                    SetError(cyp3fit.DWR_Error_ReferenceIllegal, CyClockInfo.CyClkSolutionParts.CYCLK_SOLUTIONPARTS_ERROR);
                    return true;
                }
            }
            return false;
        }

        private bool DRC_USBReferenceHasLegalAccuracy(CyP35ClockModel model)
        {
            // With the IMO on its 24 MHz oscillator the accuracy limit is skipped.
            // GetOscillatorLockingFunctionEnabled reports true for this same case.
            if (SrcClkID == DEFAULT_SRC_ID)
            {
                var imoClk = (CyClockInfoIMO)model.pvt_GetClockById(DEFAULT_SRC_ID);
                if (imoClk.Oscillator == CyIMOOscillator.IMO_24MHZ)
                    return false;
            }

            double posTolerance = model.GetClockPlusAccuracyPercent(SrcClkID);
            double negTolerance = model.GetClockMinusAccuracyPercent(SrcClkID);

            // Either side alone can fail. For example, +0.1/−0.5 fails on the minus side.
            if (posTolerance > USB_MAX_SRC_ACCURACY_PERCENT || 
                negTolerance  > USB_MAX_SRC_ACCURACY_PERCENT)
            {
                SetError(
                    string.Format(
                        cyp3fit.DWR_Error_USBReferenceAccuracyIllegal, 
                        "+/-"),
                    CyClockInfo.CyClkSolutionParts.CYCLK_SOLUTIONPARTS_ERROR);
                return true;
             }
            return false;
        }

        private bool DRC_USBActualFreqValid()
        {
            NorleNo.Common.Base.CyFrequency freq =
                NorleNo.Common.Base.CyFrequency.PeriodToFreq(ActualPeriod);

            // The actual period is converted to MHz and checked against 48. Any difference above
            // 1e-323, such as 47.9, records the error.
            double hertz = freq.GetFrequencyIn(DEFAULT_DESIRED_UNIT);
            if (System.Math.Abs(hertz - DEFAULT_DESIRED_FREQ) > 1e-323)
            {
                SetError(cyp3fit.DWR_Error_USBInvalidActualFreq, CyClockInfo.CyClkSolutionParts.CYCLK_SOLUTIONPARTS_ERROR);
                return true;
            }
            return false;
        }

        /// <summary>
        /// True only for an enabled clock whose source is the IMO running its 24 MHz oscillator.
        /// </summary>
        public  bool GetOscillatorLockingFunctionEnabled(CyP35ClockModel model)
        {
            if (Enabled && SrcClkID == DEFAULT_SRC_ID)
            {
                var imoClk = (CyClockInfoIMO) model.pvt_GetClockById(DEFAULT_SRC_ID);
                return (imoClk.Oscillator == CyIMOOscillator.IMO_24MHZ);
            }
            return false;
        }

        public override string GetSrcDisplayName(ICyClockModel model)
        {
            string srcDisplayName = base.GetSrcDisplayName(model);
            // For an IMO source, x2 or x1 is appended to the base name, following the IMOx2
            // getter.
            if (SrcClkID == DEFAULT_SRC_ID)
            {
                srcDisplayName += IMOx2 ? "x2" : "x1";
            }
            return srcDisplayName;
        }

        #endregion
    }
}
