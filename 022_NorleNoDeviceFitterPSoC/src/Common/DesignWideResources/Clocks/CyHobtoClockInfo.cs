/*
 * Defines the shared base for clock entries in the design-wide clock resources. It reads single
 * stored settings such as derive type, divider and start-on-reset from a clock's config
 * dictionary, and it provides a set of design-rule checks over a CyHobtoClockModel. Each check
 * returns true when it has recorded an error or warning on the model, and many also clear the
 * clock's source-clock solution. Subclasses implement the model-typed CheckDRCs and choose which
 * of these checks to run. Static divider helpers test whether an integer or fractional divider
 * fits the device's peripheral clock dividers.
 */
#region

using System;
using System.Collections.Generic;
using System.Text;
using NorleNo.Common.Base;
using NorleNo.Common.Db.GarreTec;
using NorleNo.Common.Db.DeviceDb.Catalog;
using NorleNo.Common.ProjMgmt.Library;
using NorleNo.Device.FitLib;
using NorleNo.Device.FitLib.DesignWideResources;
using NorleNo.Device.FitLib.DesignWideResources.Clocks;
using System.Collections.ObjectModel;

using NorleNo.Common.ProjMgmt.Model;

#endregion

namespace NorleNo.Device.FitterPSoC.Common.DesignWideResources.Clocks
{
    // Base class for clock information objects.
    internal abstract class CyHobtoClockInfo : CyClockInfo, IComparable<CyHobtoClockInfo>, ICyHobtoClockInfoQuery
    {
        protected const double DEFAULT_TOLERANCE = 5;

        private const string CLK_KEY_USES_FRACTIONAL_DIVIDER = "uses_fraction_divider";
        private const string CLK_KEY_FRACTIONAL_DIVIDER_NUMERATOR = "fraction_divider_numerator";
        private const string CLK_KEY_FRACTIONAL_DIVIDER_DENOMINATOR = "fraction_divider_denominator";
        private const string CLK_KEY_ALIGN_CLK_ID = "align_clk_id";
        private const string CLK_KEY_ALIGN_CLK_NAME = "align_clk_name";
        private const string CLK_KEY_PLUS_ACCURACY = "sourceClk_plus_acuracy_name";
        private const string CLK_KEY_MINUS_ACCURACY = "sourceClk_minus_acuracy_name";
        #region Constructors/Destructors
        // Creates a disabled clock with default config info.
        protected CyHobtoClockInfo(String clkID, CyDictionary<String, CyResourceEntry> config, CyClockInfoDefaults defaults) : this(clkID, String.Empty, String.Empty, config, defaults)
        {
        }

        // Creates a disabled time with default config info.
        // This constructor is used for instantiating disabled clocks before their actual values are known from the customizer.
        protected CyHobtoClockInfo(String clkID, String name, String netlistName, 
            CyDictionary<String, CyResourceEntry> config, CyClockInfoDefaults defaults)
            : this(clkID, name, netlistName, 0, 0, defaults)
        {
            // Runs after the chained constructor has set the base state with zero plus and minus
            // accuracy, so values read from the config are applied on top of that starting state.
            InitProperties(config);
        }

        // Creates a disabled time with the given config info.
        // This constructor is used for instantiating disabled clocks before their actual values are known from the customizer.
        protected CyHobtoClockInfo(String clkID, String name, String netlistName, 
            double plusAccuracyPercent, double minusAccuracyPercent, CyClockInfoDefaults defaults) : 
            base(clkID, name, netlistName, plusAccuracyPercent, minusAccuracyPercent, defaults, CLK_KEY_PLUS_ACCURACY, 
            CLK_KEY_MINUS_ACCURACY)
        {
        }
        #endregion

        #region Copy operators
        /// <summary>
        /// Copy constructor used for cloning. It adds no state of its own beyond what the base
        /// copies.
        /// </summary>
        protected CyHobtoClockInfo(CyHobtoClockInfo src)
            : base(src)
        {
        }
        #endregion

        /// <summary>
        /// Static so that a caller can read the derive type straight from a raw config dictionary
        /// without a clock instance.
        /// </summary>
        public static CyClockDeriveType GetDerivedType(CyDictionary<String, CyResourceEntry> clkConfig)
        {
            // Builds a throwaway property keyed "derive_type" whose default is UNDEFINED, and
            // loads it from the stored config.
            var derivedTypeProp = new CyClockInfoDerivedTypeProperty("derive_type", CyClockDeriveType.UNDEFINED);
            derivedTypeProp.InitValueFromStoredValue(clkConfig);
            return derivedTypeProp.Value;
        }
        /// <summary>
        /// Reads the stored "divider" value through a temporary unsigned property whose default is
        /// 0.
        /// </summary>
        public static uint GetDivider(CyDictionary<String, CyResourceEntry> clkConfig)
        {
            var dividerProp = new CyClockInfoUIntProperty("divider", 0);
            dividerProp.InitValueFromStoredValue(clkConfig);
            return dividerProp.Value;
        }
        /// <summary>
        /// Unlike the two helpers above, this method is an instance method because the property's
        /// default comes from this clock's m_defaultStartOnReset.
        /// </summary>
        public bool GetStartOnReset(CyDictionary <String, CyResourceEntry> clkConfig)
        {
            var autoStartProp = new CyClockInfoBoolProperty("start_on_reset", m_defaultStartOnReset);
            autoStartProp.InitValueFromStoredValue(clkConfig);
            return autoStartProp.Value;
        }

        #region DRC Utility

        #region Data members
        /// <summary>
        /// The base class reports zero dividers. Unless a subclass overrides this, both IsValid
        /// properties below stay false.
        /// </summary>
        public virtual int NumDividersUsed
        {
            get { return 0; }
        }

        /// <summary>
        /// Yields exactly one value, the current Divider. Subclasses that use several dividers can
        /// override this.
        /// </summary>
        public virtual IEnumerable<uint> Dividers
        {
            get { yield return Divider; }
        }

        /// <summary>
        /// A clock qualifies only if it is LOCAL in scope and uses at least one divider.
        /// </summary>
        public override bool IsValidNewDividedLocalClkSrc
        {
            get
            {
                return Scope == CyClockScope.LOCAL && NumDividersUsed > 0;
            }
        }
        /// <summary>
        /// Uses the same rule as IsValidNewDividedLocalClkSrc: LOCAL scope and at least one
        /// divider.
        /// </summary>
        public override bool IsValidPhaseAlignClkSrc
        {
            get
            {
                return Scope == CyClockScope.LOCAL && NumDividersUsed > 0;
            }
        }
        #endregion
        #region Functions
        /// <summary>
        /// Explicit implementation that forwards to ICyClockInfoQuery.CompareTo, so both interfaces
        /// give the same ordering.
        /// </summary>
        int IComparable<CyHobtoClockInfo>.CompareTo(CyHobtoClockInfo other)
        {
            return ((ICyClockInfoQuery)this).CompareTo(other);
        }

        /// <summary>
        /// Returns true when SrcClkID does not resolve to a clock in the model. The message uses
        /// SrcClkName because there is no clock object to take a display name from.
        /// </summary>
        protected bool DRC_ReferenceExists(CyHobtoClockModel model)
        {
            ICyHobtoClockInfoQuery srcClk = model.GetClockInfo2QueryByID(SrcClkID);
            if (srcClk == null)
            {
                model.AddClockLevelError(this, String.Format(cyfitlib.DWR_Error_ReferenceNotFound, SrcClkName,
                    DisplayName));
                ClearSolution(CyClkSolutionParts.SrcClk);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Expects SrcClkID to resolve to a clock, which is what DRC_ReferenceExists verifies. The
        /// error is attached both to this clock and to the disabled source, so it shows on each of
        /// them.
        /// </summary>
        protected bool DRC_ReferenceEnabled(CyHobtoClockModel model)
        {
            ICyHobtoClockInfoQuery srcClk = model.GetClockInfo2QueryByID(SrcClkID);
            if (!srcClk.Enabled)
            {
                model.AddClockLevelError(this, String.Format(cyfitlib.DWR_Error_ReferenceIsDisabled, DisplayName));
                model.AddClockLevelError(srcClk, String.Format(cyfitlib.DWR_Error_ReferenceIsDisabled, DisplayName));
                ClearSolution(CyClkSolutionParts.SrcClk);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Relies on errors already recorded against the source's Id in the model. A source whose
        /// checks have not yet added errors passes this test.
        /// </summary>
        protected bool DRC_ReferenceHasError(CyHobtoClockModel model)
        {
            ICyHobtoClockInfoQuery srcClk = model.GetClockInfo2QueryByID(SrcClkID);
            if (model.ContainsError(srcClk.Id))
            {
                model.AddClockLevelError(this,
                    String.Format(cyp3fit.DWR_Error_ReferenceContainsError, srcClk.DisplayName));
                ClearSolution(CyClkSolutionParts.SrcClk);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Skipped entirely when the model has no maximum CPU speed. Unlike the reference checks, a
        /// failure here does not clear the solution.
        /// </summary>
        protected bool DRC_NotFasterThanDevice(CyHobtoClockModel model)
        {
            if (!model.MaxCPUSpeed.Undefined)
            {
                // If the clock is faster than the device can process data, report an error

                double nomPeriod = CyFrequency.FreqToPeriod(model.MaxCPUSpeed.FreqValue, model.MaxCPUSpeed.Unit);
                // This clock's actual period is widened by its own minus and plus accuracy. That
                // range is then compared with the period of the maximum CPU speed.
                var range = new CyClkRange(ActualPeriod, MinusAccuracyPercent, PlusAccuracyPercent);
                if (range.IsFasterThanNominal(nomPeriod))
                {
                    model.AddClockLevelError(this,
                        String.Format(cyp3fit.DWR_ERROR_FasterThanMaxCPUSpeed, DisplayName, range, model.MaxCPUSpeed.ToString()));
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// This DRC checks an individual clock to see if it is faster than a device can operate.
        /// </summary>
        protected bool DRC_NotFasterThanDevice(CyHobtoClockModel model, double accuracy)
        {
            const byte FREQ_UNIT_MHZ = 6;

            double mult = 1 + (accuracy / 100);
            double nomPeriod = CyFrequency.FreqToPeriod(model.MaxCPUSpeed.FreqValue * mult, model.MaxCPUSpeed.Unit);
            var range = new CyClkRange(ActualPeriod, MinusAccuracyPercent, PlusAccuracyPercent);
            // This overload tests IsSlowerThanMax, whereas the overload above tests
            // IsFasterThanNominal.
            if (!range.IsSlowerThanMax(nomPeriod))
            {
                // The error message shows the maximum speed converted to MHz, carrying the
                // accuracy that was used.
                var freqStr = new CyFrequency(model.MaxCPUSpeed.GetFrequencyIn(FREQ_UNIT_MHZ),
                                              FREQ_UNIT_MHZ, accuracy);

                model.AddClockLevelError(this,
                    String.Format(cyp3fit.DWR_ERROR_FasterThanMaxCPUSpeed, DisplayName, range, freqStr.ToString()));
                return true;
            }
            return false;
        }

        /// <summary>
        /// The check runs only when UseTolerance, CheckTolerance and HasSrcClk are all true. It
        /// produces a warning, not an error, and leaves the solution in place.
        /// </summary>
        protected bool DRC_WithinTolerance(CyHobtoClockModel model)
        {
            if (UseTolerance && CheckTolerance && HasSrcClk)
            {   // We want to make sure that our accuracy is within tolerance of our source clock too because
                // our accuracy contribution from our source can throw us out of tolerance too.
                double srcMinus = model.GetClockMinusAccuracyPercent(SrcClkID);
                double srcPlus = model.GetClockPlusAccuracyPercent(SrcClkID);

                // A DesiredPeriod of 0 falls back to ActualPeriod. Only the accuracy spread is
                // then compared with the tolerance window.
                double desiredPeriod = DesiredPeriod != 0 ? DesiredPeriod : ActualPeriod;
                // The actual range applies the source clock's accuracy percentages, not this
                // clock's, around ActualPeriod.
                var actualRange = new CyClkRange(ActualPeriod, srcMinus, srcPlus);
                var desiredRange = new CyClkRange(desiredPeriod, MinusTolerancePercent, PlusTolerancePercent);
                if (!desiredRange.Contains(actualRange))
                {
                    string actual = actualRange.ToStringErrMsgFormat();
                    string desired = desiredRange.ToStringErrMsgFormat();

                    model.AddClockLevelWarning(this,
                        String.Format(cyp3fit.DWR_Warning_SolutionNotWithinTolerance, DisplayName, actual, desired));
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// A source ActualPeriod of 0 counts as an unknown frequency. The error is added without
        /// clearing the solution.
        /// </summary>
        protected bool DRC_ReferenceFreqKnown(CyHobtoClockModel model)
        {
            ICyHobtoClockInfoQuery srcClk = model.GetClockInfo2QueryByID(SrcClkID);
            if (srcClk.ActualPeriod == 0)
            {
                model.AddClockLevelError(this, cyp3fit.DWR_Error_RefFreqUnknownNeedDivider);
                return true;
            }
            return false;
        }

        /// <summary>
        /// A clock whose scope is SOURCE must not serve as another clock's reference.
        /// </summary>
        protected bool DRC_ReferenceNotSource(CyHobtoClockModel model)
        {
            ICyHobtoClockInfoQuery srcClk = model.GetClockInfo2QueryByID(SrcClkID);
            if (srcClk.Scope == CyClockScope.SOURCE)
            {
                model.AddClockLevelError(this, cyp3fit.DWR_Error_IllegalUseOfSourceOnlyClock);
                ClearSolution(CyClkSolutionParts.SrcClk);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Looks up the source's netlist name and delegates the check, asking it to clear the
        /// source-clock solution on failure.
        /// </summary>
        protected bool DRC_RefSignalExistsInDesign(CyHobtoClockModel model, CyElabInfo info)
        {
            ICyHobtoClockInfoQuery srcClk = model.GetClockInfo2QueryByID(SrcClkID);
            return DRC_SignalExistsInDesign(model, info, srcClk.NetlistName, true);
        }

		/// <summary>
		/// Returns false only when the design is elaborated and the signal is found.
		/// </summary>
		protected bool DRC_SignalExistsInDesign(CyHobtoClockModel model, CyElabInfo info, string signalName, bool clearSolution)
		{
			if (info != null && info.Design.ElabRoot != null)
			{
				if (DoesSignalExist(signalName, info))
				{
					return false;
				}

				model.AddClockLevelError(this, String.Format(cyp3fit.DWR_Error_RefSignalNotFound,
															 signalName));

				if (clearSolution)
				{
					ClearSolution(CyClkSolutionParts.SrcClk);
				}
				return true;
			}
			else
			{
				// Without elaborated design info, the check cannot run. It warns, naming the
				// owning project when one can be found and otherwise using an empty name, and
				// still returns true.
				string prjName = string.Empty;
				if (model.DWRMgr != null)
				{
					LanlaToProject owningProject = model.DWRMgr.GetOwningProject<LanlaToProject>();
					if (owningProject != null)
					{
						prjName = owningProject.DisplayName;
					}
				}

				model.AddClockLevelWarning(this, String.Format(cyp3fit.DWR_Warning_CannotRunDRCNoDesignInfo, prjName, DisplayName));
				return true;
			}		
		}
        // Determines if there is a mismatch between this clock's auto-started flag and whether the
        // clock that supplies this clock is configured for auto-start.
        protected bool DRC_IsAutoStartedSrcAutoStarted(CyHobtoClockModel model)
        {
            // Only clocks that start on reset and have a source are checked. A source that does
            // not also start on reset produces a warning.
            bool isAutoStarted = model.GetStartedOnReset(Id);
            if (isAutoStarted && HasSrcClk)
            {
                bool isSrcAutoStarted = model.GetStartedOnReset(SrcClkID);
                if (!isSrcAutoStarted)
                {
                    model.AddClockLevelWarning(this, String.Format(cyp3fit.DWR_Warning_SrcNotStartedOnReset, DisplayName, SrcClkName));
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Checks this clock's own Divider against the given list.
        /// </summary>
        protected bool DRC_LegalClkDivider(CyHobtoClockModel model, IEnumerable<uint> legalDividers)
        {
            return DRC_LegalClkDivider(model, Divider, legalDividers);
        }

        protected bool DRC_LegalClkDivider(CyHobtoClockModel model, uint dividerToChk, IEnumerable<uint> legalDividers)
        {
            // The first pass returns false at the first match. An empty list therefore always
            // leads to the error.
            foreach (var legalDivider in legalDividers)
            {
                if (legalDivider == dividerToChk) return false;
            }

            // The second pass joins the legal values into the message, so {1, 2, 4} becomes "1, 2,
            // 4". legalDividers is enumerated twice, so it must be re-enumerable.
            var allLegalDividers = new StringBuilder();
            bool firstIter = true;
            foreach (var legalDivider in legalDividers)
            {
                if (!firstIter)
                {
                    allLegalDividers.Append(", ");
                }
                else
                {
                    firstIter = false;
                }
                allLegalDividers.Append(legalDivider);
            }

            model.AddClockLevelError(this, String.Format(cyp3fit.DRC_IllegalClockDivider, DisplayName, dividerToChk, allLegalDividers));
            ClearSolution(CyClkSolutionParts.SrcClk);
            return true;
        }

        /// <summary>
        /// This DRC check to see if this clock has a legal divider. The min/max bounds 
        /// are inclusive.
        /// </summary>
        /// <param name="model">The model of the clocking DWR.</param>
        /// <param name="min">The minimum legal divider value.</param>
        /// <param name="max">The maximum legal divider value.</param>
        /// <returns>True if a DRC error is produced.</returns>
        protected bool DRC_LegalClkDivider(CyHobtoClockModel model, uint min, uint max)
        {
            // Both bounds are inclusive. For example, with min 1 and max 256, a Divider of 0 fails
            // and the message shows "1-256".
            if (Divider >= min && Divider <= max) return false;

            model.AddClockLevelError(this, String.Format(cyp3fit.DRC_IllegalClockDivider, DisplayName, Divider,
                String.Format("{0}-{1}", min, max)));
            ClearSolution(CyClkSolutionParts.SrcClk);
            return true;
        }

        /// <summary>
        /// This check to determine if components on the design still require a clock that is disabled.
        /// </summary>
        /// <param name="model">Reference to the clock DWR</param>
        /// <param name="info">Elaborated design</param>
        /// <param name="clkName">Name of clock under scrutiny.</param>
        /// <param name="block">Set of blocks that depend on clock under scrutiny.</param>
        /// <param name="blkName">Name of block that depends on clock under scrutiny.</param>
        /// <returns>False if no errors. True if DRC detects error.</returns>
        protected bool DRC_DisabledClockNeededForBlockUse(CyHobtoClockModel model, CyElabInfo info, string clkName,
                                                        CySystemComponents.Set block, string blkName)
        {
            // With no design info, nothing is checked and the method returns false. It does not
            // look at Enabled itself: it reports an error whenever any design instance matches the
            // block set.
            if(info != null)
            {
                var design = info.Design;
                var instSignals = CyResourceModel.GetAllInstancesOfComp(design, (inst) => CySystemComponents.IsValidSystemComponent(inst.ComponentName, block));
                if (instSignals.Count > 0)
                {
                    model.AddClockLevelError(this, String.Format(cyp3fit.DWR_Error_ClockMustBeEnabledForBlock,
                                                                     clkName, blkName));
                    ClearSolution(CyClkSolutionParts.SrcClk);
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// The check fails when sourceId is missing or disabled. If the clock is not found, the raw
        /// id stands in for its display name.
        /// </summary>
        protected bool DRC_SourceEnabledIfTrimmed(CyHobtoClockModel model, string sourceId)
        {
            ICyHobtoClockInfoQuery clk = model.GetClockInfo2QueryByID(sourceId);
            if (clk == null || !clk.Enabled)
            {
                string srcName = clk != null ? clk.DisplayName : sourceId;
                model.AddClockLevelError(this, string.Format(cyp3fit.DWR_Error_TrimSourceIsDisabled, srcName, DisplayName));
                return true;
            }
            return false;
        }
        #endregion
        #endregion

        /// <summary>
        /// Casts the generic model, so an ICyClockModel that is not a CyHobtoClockModel throws
        /// InvalidCastException.
        /// </summary>
        public override void CheckDRCs(ICyClockModel model, CyElabInfo info)
        {
            CheckDRCs((CyHobtoClockModel)model, info);
        }

        /// <summary>
        /// Each subclass decides which DRC_ helpers to run and in what order.
        /// </summary>
        protected abstract void CheckDRCs(CyHobtoClockModel model, CyElabInfo info);

        /// <summary>
        /// Clears only the solution parts the caller passes in.
        /// </summary>
        protected override void SetError(ICyClockModel model, String msg, CyClkSolutionParts partsToClear)
        {
            ((CyHobtoClockModel)model).AddClockLevelError(this, msg);
            ClearSolution(partsToClear);
        }

        /// <summary>
        /// Always clears the source-clock part of the solution after recording the error.
        /// </summary>
        public void SetError(CyHobtoClockModel model, String msg)
        {
            model.AddClockLevelError(this, msg);
            ClearSolution(CyClkSolutionParts.SrcClk);
        }

        /// <summary>
        /// Tests this clock's current integer divider, fractional denominator and fractional-use
        /// flag against one peripheral clock divider.
        /// </summary>
        public bool DividerFits(CyPClkDivider pClkDividers)
        {
            return DividerFits(Divider, FractDividerDenominator, FractDividerInUse, pClkDividers);
        }

        /// <summary>
        /// The integer divider must not exceed MaxIntegerDividerValue. The denominator is tested
        /// only when the fractional divider is in use. For example, with maxima 255 and 31, divider
        /// 200 with denominator 40 fails if the fractional divider is in use and fits if it is not.
        /// </summary>
        protected static bool DividerFits(uint intDivider, uint fractDividerDenominator, bool fracDividerInUse, CyPClkDivider pClkDividers)
        {
            // The FITTER1000 requirement said: 'the fractional divider can be used with I/P P-CLK Dividers, 
            // but it cannot be used with PC0, PC1, and IO P-Clock dividers'. But the simulation/implementation shows that
            // It won't have any silicon impact so long as [fractDivider numerator/ divider] >= 1.
            // Just use a denominator check to make sure the clock divider can be used
            // with the clock dividers.
            return intDivider <= pClkDividers.MaxIntegerDividerValue &&
                   (!fracDividerInUse || fractDividerDenominator <= pClkDividers.MaxFractionalDividerValue);
        }

        /// <summary>
        /// A null model counts as a fit. Otherwise the method returns true as soon as any of the
        /// selected device's dividers fits, and false when none fit or the list is empty.
        /// </summary>
        protected static bool DoesDividerSizeFitAnyPClkDiv(CyHobtoClockModel model, uint intDivider,
                                                           uint fractDividerDenominator, bool fracDividerInUse)
        {
            if (model == null) return true;
            CyDcDeviceParams devParams = model.DeviceQuery.SelectedDevice.DeviceParams;
            ReadOnlyCollection<CyPClkDivider> dividers = devParams.ClockDistribution.Dividers;
            for (int i = 0; i < dividers.Count; i++)
            {
                if (DividerFits(intDivider, fractDividerDenominator, fracDividerInUse, dividers[i]))
                {
                    return true;
                }
            }
            return false;
        }
    }
}
