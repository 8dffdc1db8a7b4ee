/*
 * Registers the MxS40 clock editor and runs its system-clocks edit flow. The editor clones the
 * clock model, shows a modal dialog on the clone, and imports the clone back only when the dialog
 * returns OK, so Cancel leaves the live model unchanged. An abstract clock-info base adds two
 * design rule checks. When a check fails, it records a clock-level error on the model, clears the
 * built part of the clock's solution and returns true; otherwise it returns false.
 */
using System;
using System.Collections.Generic;
using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Catalog;
using NorleNo.Device.FitLib;
using NorleNo.Device.FitLib.DesignWideResources.Clocks;
using NorleNo.Device.FitterPSoC.Common.DesignWideResources.Clocks;
using NorleNo.Device.FitLib.DesignWideResources;
using NorleNo.Device.FitterPSoC.MxS40.DesignWideResources.Systems;
using NorleNo.Framework;

namespace NorleNo.Device.FitterPSoC.MxS40.DesignWideResources.Clocks
{
    #region Top Table
    internal class CyMxS40ClockEditor : CyHobtoClockEditor<CyMxS40ClockModel>
    {
        #region Construction
        /// <summary>
        /// Pairs the display name and image from cyfitlib with a factory delegate. Because the
        /// constructor is private, instances are created only through this delegate.
        /// </summary>
        public static Tuple<string, System.Drawing.Image, CyDwrEditorCreator> SetupInfo
        {
            get
            {
                return new Tuple<string, System.Drawing.Image, CyDwrEditorCreator>(
						cyfitlib.Clocks,
						cyfitlib.ClockImage,
						new CyDwrEditorCreator((ICyResourceEditorMgr dwrMgr, NorleNoFramework fwk) => { return new CyMxS40ClockEditor(dwrMgr, fwk); }));
            }
        }

        private CyMxS40ClockEditor(ICyResourceEditorMgr dwrMgr, NorleNoFramework framework)
            : base(dwrMgr, framework)
        {

        }
        #endregion

        #region Protected methods
        protected override void EditSystemClocks(string clkId)
        {
            // The dialog edits this clone, so nothing reaches ResModel until ImportFromEditor
            // runs.
            CyMxS40ClockModel modelClone = (CyMxS40ClockModel)ResModel.CloneForEditor();

            // -- Edit System Clocks...
            using (CyMxS40SystemClocksEditor clkEditor = new CyMxS40SystemClocksEditor(modelClone, DWRMgr, Locked, clkId))
            {
                // Any result other than OK, such as Cancel or closing the window, discards the
                // clone.
                if (clkEditor.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    // -- Save and update the table...
                    ResModel.ImportFromEditor(modelClone);
                }
            }
        }
        #endregion
    }
    #endregion

    /// <summary>
    /// Shared base for MxS40 clock infos. Its constructors pass their arguments straight to
    /// CyHobtoClockInfo, and subclasses call the DRC methods below during checking.
    /// </summary>
    internal abstract class CyMxS40ClockInfo : CyHobtoClockInfo
    {
        internal const uint MAX_FREQUENCY_MHZ_ULP_GBL = 50;

        internal const uint MAX_FREQUENCY_MHZ_ULP_CM0 = 25;

        internal const double ACCURACY_BELOW_100MHZ = 3.0; // 3%
        internal const double ACCURACY_ABOVE_100MHZ = 1.3; // 1.3%

        #region Construction

        protected CyMxS40ClockInfo(string clkID, string name, string netlistName,
            CyDictionary<string, CyResourceEntry> config, CyClockInfoDefaults defaults)
            : base(clkID, name, netlistName, config, defaults)
        {
        }

        protected CyMxS40ClockInfo(string clkID, CyDictionary<string, CyResourceEntry> config, CyClockInfoDefaults defaults)
            : base(clkID, config, defaults)
        {

        }

        protected CyMxS40ClockInfo(string clkID, string name, string netlistName,
            double plusAccuracyPercent, double minusAccuracyPercent, CyClockInfoDefaults defaults)
            : base(clkID, name, netlistName, plusAccuracyPercent, minusAccuracyPercent, defaults)
        {

        }

        protected CyMxS40ClockInfo(CyMxS40ClockInfo src)
            : base(src)
        {
        }
        #endregion

        #region Protected methods

        /// <summary>
        /// Only acts when IsUltraLowPower is true for the model's power mode; in any other mode it
        /// returns false. A model that is not a CyMxS40ClockModel makes the cast throw.
        /// </summary>
        protected bool DRC_LegalDesiredFreqForPowerMode(CyHobtoClockModel model)
        {
            CyMxS40ClockModel fsolModel = (CyMxS40ClockModel)model;
            DesignWideResources.Systems.CyMxS40SystemModel.CyPowerMode powerMode = fsolModel.GetSystemPowerMode();

            if (DesignWideResources.Systems.CyMxS40SystemModel.IsUltraLowPower(powerMode))
            {
                // Turns the actual period and the clock's plus and minus accuracy into a range of
                // periods.
                CyClkRange desiredClkRange = new CyClkRange(ActualPeriod, MinusAccuracyPercent, PlusAccuracyPercent);

                CyFrequency max_feq_in_ULP_mode;
                // The two listed clock ids are capped at 25 MHz with 3% accuracy. Every other
                // clock is capped at the model's MaxCPUSpeed.
                if (((this.Id == "BAE5EB24-1ECF-44AC-90E5-F6AE7E694F04") ||
                     (this.Id == "2FB4EC85-8328-4C5A-9ED9-8B63060178EB")) )
                    max_feq_in_ULP_mode = new CyFrequency(25.0, CyFrequencyUnits.MHZ, 3.000);
                else
                    max_feq_in_ULP_mode = model.MaxCPUSpeed;
                CyClkRange maxFreqRange = new CyClkRange(max_feq_in_ULP_mode.ToPeriodfs(),
                                                         max_feq_in_ULP_mode.AccuracyPercent,
                                                         max_feq_in_ULP_mode.AccuracyPercent);

                // TryGetValue always assigns its out argument. This becomes the device's display
                // text for the mode, or null when that mode's name is not a key in the options.
                string powerModeString = "ULP";
                IDictionary<string, string> pm_dict = CyMxS40SystemModel.GetPowerModeOptions(model.DeviceQuery.SelectedDevice);
                pm_dict.TryGetValue(powerMode.ToString(), out powerModeString);

                // Compares the desired range against the shortest allowed period, that is, the
                // fastest edge of the cap widened by its accuracy.
                if (desiredClkRange.IsFasterThanNominal(maxFreqRange.MinPeriod))
                {
                    model.AddClockLevelError(
                        this,
                        string.Format(cyp3fit.DRC_ClockIllegalFreqForPowerMode,
                            DisplayName,
                            desiredClkRange.ToStringSimple(),
                            maxFreqRange.ToStringSimple(),
                            powerModeString));

                    // Clears the built solution part so no solution is kept for a clock that
                    // failed the check.
                    ClearSolution(CyClkSolutionParts.Blt);
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// GetPathIndex returns -1 when SrcClkID matches no path. That case is reported as an
        /// illegal reference, and the method returns true.
        /// </summary>
        protected bool DRC_IsPathReferenceLegal(CyHobtoClockModel model)
        {
            CyMxS40ClockModel fsolModel = (CyMxS40ClockModel)model;
            int index = fsolModel.GetPathIndex(SrcClkID);

            if (index == -1)
            {
                model.AddClockLevelError(
                    this,
                    cyp3fit.DWR_Error_ReferenceIllegal);

                ClearSolution(CyClkSolutionParts.Blt);
                return true;
            }

            return false;
        }
        #endregion
    }
}
