/*
 * Supplies the add and edit dialogs for design-wide clocks backed by a CyHobtoClockModel, and adds
 * clock-domain and fractional-divider details to a clock's ID info. Adding and editing both build
 * the same extra source options (pin and signal viewers) and pass them to
 * DralaLixWideClockEditorHelper, with SupportedAsExistingSourceClock as the source filter. A
 * non-null helper result goes to _configureDesignWideClock, which picks one of three ResModel
 * configure calls. The two viewers share three lookup callbacks that read frequency and accuracy
 * from ResModel. When the user confirms a viewer, it registers a source-only clock in ResModel
 * before returning the new CyInputClock.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using NorleNo.Common.Base;
using NorleNo.Common.Base.Dialogs;
using NorleNo.Common.Db.GarreTec;
using NorleNo.Common.Db.DeviceDb.Catalog;
using NorleNo.Device.FitLib.DesignWideResources;
using NorleNo.Device.FitLib.DesignWideResources.Clocks;
using NorleNo.Framework;

namespace NorleNo.Device.FitterPSoC.Common.DesignWideResources.Clocks
{
    /// <summary>
    /// Generic editor whose model type T must derive from CyHobtoClockModel; the base editor is
    /// given a fresh CyHobtoClockTV and the Clocks resource type.
    /// </summary>
    abstract class CyHobtoClockEditor<T> : CyClockEditor<T, CyHobtoClockTV> where T:CyHobtoClockModel
    {
        protected CyHobtoClockEditor(ICyResourceEditorMgr dwrMgr, NorleNoFramework framework)
            : base(dwrMgr, framework, new CyHobtoClockTV(), CyResourceType.Clocks)
        {
        }

        protected override void GetIdInfo(string clkID, Dictionary<string, object> info)
        {
            // The base call runs first, so the ClockDomain entry joins whatever the base put in
            // info; Add throws if that key is already present.
            base.GetIdInfo(clkID, info);
            info.Add("ClockDomain", ToString(ResModel.GetClockDomain(clkID)));
            if(ResModel.GetFractDividerUsed(clkID))
            {
                var clockDivider = ResModel.GetClockDivider(clkID);
                var clockNumerator = ResModel.GetFractDividerNumerator(clkID);
                var clockDenominator = ResModel.GetFractDividerDenominator(clkID);
                // Combines the whole divider with the fraction, for example divider 3, numerator
                // 5, denominator 8 gives "3 5/8"; the indexer replaces any Divider entry already
                // set.
                var divider = clockDivider.ToString() + " " + clockNumerator.ToString() + "/" + clockDenominator.ToString();
                info["Divider"] = divider;
            }
        }

        /// <summary>
        /// UNKNOWN returns at once; otherwise each set flag adds a name in the fixed order ANALOG,
        /// DIGITAL, FF, N/A, joined by "/", so ANALOG|FF gives "ANALOG/FF" and a value with none of
        /// the four flags gives an empty string.
        /// </summary>
        private static string ToString(CyClockDomains domain)
        {
            if (domain == CyClockDomains.UNKNOWN)
                return "UNKNOWN";
            List<string> list = new List<string>();
            if ((domain & CyClockDomains.ANALOG) == CyClockDomains.ANALOG)
                list.Add("ANALOG");
            if ((domain & CyClockDomains.DIGITAL) == CyClockDomains.DIGITAL)
                list.Add("DIGITAL");
            if ((domain & CyClockDomains.FF) == CyClockDomains.FF)
                list.Add("FF");
            if ((domain & CyClockDomains.NA) == CyClockDomains.NA)
                list.Add("N/A");
            return string.Join("/", list.ToArray());
        }

        protected override void AddDesignWideClock()
        {
            var helper = new DralaLixWideClockEditorHelper(ResModel);
            var additionalExistingSrcOptions = GetAdditionalExistingSrcOptions();
            // A null result means no clock was produced, and the method returns without touching
            // the model or the tree view.
            var info = helper.AddDesignWideClock(SupportedAsExistingSourceClock, "HFCLK", cyp3fit.M0S8SyncWithMasterDescriptiveText, true, new CyPair<object, CyClockControl.CyGetClockDelegate>[0], additionalExistingSrcOptions);
            if (info == null)
                return;
            _configureDesignWideClock(info);
            // Moves the tree view to the ClockName cell of the clock just configured.
            DwrTv.GoTo(info.ClkID, "ClockName");
        }

        /// <summary>
        /// Has the shape of a CyGetClockDelegate so it can be offered as a source option; on OK it
        /// registers the chosen signal as a source-only digital signal clock, otherwise it returns
        /// the previous input unchanged, which may be null.
        /// </summary>
        private CyInputClock ShowSignalViewer(CyInputClock prevSelectedInput)
        {           
            using (var dlg = CyClockSourceViewer.CreateSignalViewer(ResModel.DWRMgr))
            {
                dlg.TryGetFreqDelegate = TryGetSignalFreq;
                dlg.TryGetPlusAccuracy = TryGetPlusAccuracy;
                dlg.TryGetMinusAccuracy = TryGetMinusAccuracy;
                if (prevSelectedInput != null)
                    dlg.SourceClockID = prevSelectedInput.Id;
                if (dlg.ShowDialog() == DialogResult.OK)
                {
                    var newSource = new CyInputClock(dlg.SourceClockName, dlg.SourceClockNetlistName, dlg.SourceClockID, dlg.SourceClockFreq, 1, dlg.PlusAccuracyPercent, dlg.MinusAccuracyPercent, string.Empty, true);
                    ResModel.ConfigureSourceOnlyDigSigClock(dlg.SourceClockID, dlg.SourceClockName, dlg.SourceClockNetlistName, dlg.SourceClockFreq,
                        dlg.PlusAccuracyPercent, dlg.MinusAccuracyPercent);

                    return newSource;
                }
                else
                    return prevSelectedInput;
            }
        }

        /// <summary>
        /// Same flow as ShowSignalViewer, but it registers the confirmed choice as a source-only
        /// pin clock.
        /// </summary>
        private CyInputClock ShowPinViewer(CyInputClock prevSelectedInput)
        {
            using (var dlg = CyClockSourceViewer.CreatePinViewer(ResModel.DWRMgr))
            {
                dlg.TryGetFreqDelegate = TryGetSignalFreq;
                dlg.TryGetPlusAccuracy = TryGetPlusAccuracy;
                dlg.TryGetMinusAccuracy = TryGetMinusAccuracy;
                if (prevSelectedInput != null)
                    dlg.SourceClockID = prevSelectedInput.Id;
                if (dlg.ShowDialog() == DialogResult.OK)
                {
                    var newSource = new CyInputClock(dlg.SourceClockName, dlg.SourceClockNetlistName, dlg.SourceClockID, dlg.SourceClockFreq, 1, dlg.PlusAccuracyPercent, dlg.MinusAccuracyPercent, string.Empty, true);

                    string termName;
                    int portIndex;
                    // The pin clock ID is split into the terminal name and port index that
                    // ConfigureSourceOnlyPinClock needs.
                    CyPinClockSource.DeconstructClockID(dlg.SourceClockID, out termName, out portIndex);

                    ResModel.ConfigureSourceOnlyPinClock(
                        dlg.SourceClockID, dlg.SourceClockName, 
                        dlg.SourceClockNetlistName, dlg.SourceClockFreq, 
                        dlg.PlusAccuracyPercent, dlg.MinusAccuracyPercent, termName, portIndex);

                    return newSource;
                }
                else
                    return prevSelectedInput;
            }
        }

        /// <summary>
        /// Reports the desired frequency only for IDs the model knows; for unknown IDs it returns
        /// false with UndefinedFreq.
        /// </summary>
        protected bool TryGetSignalFreq(string clkId, out CyFrequency freq)
        {
            if (ResModel.IsKnownClockID(clkId))
            {
                freq = ResModel.GetClockDesiredFreq(clkId);
                return true;
            }
            else
            {
                freq = CyFrequency.UndefinedFreq;
                return false;
            }
        }

        /// <summary>
        /// Unknown IDs yield false and an accuracy of 0, and TryGetMinusAccuracy below follows the
        /// same rule.
        /// </summary>
        protected bool TryGetPlusAccuracy(string clkId, out double accuracy)
        {
            if (ResModel.IsKnownClockID(clkId))
            {
                accuracy = ResModel.GetClockPlusAccuracyPercent(clkId);
                return true;
            }
            accuracy = 0;
            return false;
        }

        protected bool TryGetMinusAccuracy(string clkId, out double accuracy)
        {
            if (ResModel.IsKnownClockID(clkId))
            {
                accuracy = ResModel.GetClockMinusAccuracyPercent(clkId);
                return true;
            }
            accuracy = 0;
            return false;
        }

        protected override void EditDesignWideClock(string clkID)
        {
            var helper = new DralaLixWideClockEditorHelper(ResModel);
            // Sync and start-on-reset state are read before the dialog opens, so they reflect the
            // clock as it was.
            var syncWithMaster = ResModel.GetClockSyncWithMasterClk(clkID);
            var startedOnReset = ResModel.GetStartedOnReset(clkID);
            var additionalExistingSrcOptions = GetAdditionalExistingSrcOptions();
            var info = helper.EditDesignWideClock(clkID, syncWithMaster, SupportedAsExistingSourceClock, "HFCLK", cyp3fit.M0S8SyncWithMasterDescriptiveText,
                true, new CyPair<object, CyClockControl.CyGetClockDelegate>[0], additionalExistingSrcOptions);
            if (info == null)
                return;

            _configureDesignWideClock(info);
            // Re-applies the start-on-reset value captured before the dialog, so a reconfigured
            // clock keeps its earlier setting; the add path has no such step.
            ResModel.SetStartOnReset(clkID, startedOnReset);
        }

        /// <summary>
        /// Extra options are offered only when the model has routed output clocks; the pin option
        /// is added only if pins can be clock sources, and it comes before the signal option.
        /// </summary>
        private List<CyPair<object, CyClockControl.CyGetClockDelegate>> GetAdditionalExistingSrcOptions()
        {
            var additionalSrcOptions = new List<CyPair<object, CyClockControl.CyGetClockDelegate>>();
            if (ResModel.HasRoutedOutputClocks)
            {
                if (ResModel.SupportsPinAsClockSource)
                    additionalSrcOptions.Add(new CyPair<object, CyClockControl.CyGetClockDelegate>("<Select Pin...>", ShowPinViewer));
                additionalSrcOptions.Add(new CyPair<object, CyClockControl.CyGetClockDelegate>("<Select Signal...>", ShowSignalViewer));
            }
            return additionalSrcOptions;
        }

        /// <summary>
        /// An existing clock gets its source and sync setting, with ClkName passed as both names. A
        /// new auto clock gets frequency and tolerances. Any other new clock gets source, divider
        /// and fractional-divider values.
        /// </summary>
        private void _configureDesignWideClock(DralaLixWideClockEditorResultInfo info)
        {
            if(!info.IsNewClk)
            {
                ResModel.ConfigureDesignWideExistingClock(info.ClkID, info.ClkName, info.ClkName, info.SrcID, info.SrcName, info.SyncWithMaster);
            }
            else
            {
                if (info.IsAuto)
                    ResModel.ConfigureDesignWideAutoClock(info.ClkID, info.ClkName, info.ClkFreq, info.CheckTolerance, info.PlusTolerance, info.MinusTolerance,
                        info.UseFractDivider, info.PhaseAlignClkID, info.PhaseAlignClkName);
                else
                    ResModel.ConfigureDesignWideClock(info.ClkID, info.ClkName, info.SrcID, info.SrcName, info.UseFreq, info.ClkFreq, info.Divider,
                        info.UseFractDivider, info.FractDividerNumerator, info.FractDividerDenominator,  info.PhaseAlignClkID, info.PhaseAlignClkName);
            }
        }

        private bool SupportedAsExistingSourceClock(CyInputClock srcClock)
        {
            // A source qualifies only if it is non-null, has a non-empty Id, and the model reports
            // its type as CyClockInfo2SourceOnlyDigSig, the kind ShowSignalViewer registers.
            return srcClock != null && !string.IsNullOrEmpty(srcClock.Id) && ResModel.GetClockType(srcClock.Id) == typeof(CyClockInfo2SourceOnlyDigSig);
        }
    }
}
