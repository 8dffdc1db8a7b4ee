// Written from its callers (033's and 022's clock editors): the Clocks tab of the design-wide resources editor, a
// row per clock of the family's clock model. A double click on a system clock opens the family's system clocks
// dialog (EditSystemClocks), on a design-wide clock its dialog (EditDesignWideClock).
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using NorleNo.Common.Base;
using NorleNo.Common.Base.Controls;
using NorleNo.Common.Db.GarreTec;
using NorleNo.Common.Db.DeviceDb.Catalog;
using NorleNo.Framework;

namespace NorleNo.Device.FitLib.DesignWideResources.Clocks
{
    /// <summary>
    /// TModel must be both a resource model and a clock model, so ResModel offers the clock queries
    /// used below; subclasses supply the dialogs through the abstract hooks.
    /// </summary>
    public abstract class CyClockEditor<TModel, TTV> : CyDWRTVEditor<TModel, TTV>
        where TModel : CyResourceModel, ICyClockModel
        where TTV : CyClockTV
    {
        protected CyClockEditor(ICyResourceEditorMgr dwrMgr, NorleNoFramework framework, TTV dwrTv, CyResourceType resourceType)
            : base(dwrMgr, framework, resourceType, dwrTv, "The design has no clocks.")
        {
            // The handler added here is removed again in Dispose(true); any further event hookup
            // needs the same pairing.
            DwrTv.DoubleClick += DwrTv_DoubleClick;
            UpdateData(false);
            UpdateErrors();
        }

        protected abstract void EditSystemClocks(string clkId);
        protected abstract void AddDesignWideClock();
        protected abstract void EditDesignWideClock(string clkID);

        public override string ResourceName
        {
            get { return cyfitlib.Clocks; }
        }

        public override Image ResourceImage
        {
            get { return cyfitlib.ClockImage; }
        }

        public override string HelpTopic
        {
            get { return "GDE/Clock_Editor.htm"; }
        }

        protected override string GoToLocsColumnName
        {
            get { return CyClockTV.NameColName; }
        }

        /// <summary>
        /// These clock IDs key the rows; the double-click handler maps a row back to one through
        /// GetAssociatedId.
        /// </summary>
        protected override IEnumerable<string> Ids
        {
            get { return ResModel.ClockIDs; }
        }

        /// <summary>The clock's type, name, frequencies, accuracy, tolerance, divider, start on reset and source; its row's color.</summary>
        protected override void GetIdInfo(string clkID, Dictionary<string, object> info)
        {
            ICyClockInfoQuery clk = ResModel.GetClockInfoQueryByID(clkID);
            info.Add(CyClockTV.TypeColName, ScopeName(clk.Scope));
            info.Add(CyClockTV.NameColName, clk.DisplayName);
            // A period of 0 is the model's value for no wanted frequency, so it shows as "?"
            // instead of being converted.
            info.Add(CyClockTV.DesiredFreqColName, clk.DesiredPeriod != 0 ? CyFrequency.PeriodToFreq(clk.DesiredPeriod).ToString() : "?");
            // The actual period is 0 while the clock is unsolved, so that case also shows "?".
            info.Add(CyClockTV.ActualFreqColName, clk.ActualPeriod != 0 ? CyFrequency.PeriodToFreq(clk.ActualPeriod).ToString() : "?");
            // The "0.###" format keeps up to three decimals and drops trailing zeros in the
            // invariant culture: plus 2 and minus 0.5 give "+2/-0.5", and 1.23456 gives 1.235.
            info.Add(CyClockTV.AccuracyColName, string.Format(CultureInfo.InvariantCulture, "+{0}/-{1}",
                clk.PlusAccuracyPercent.ToString("0.###", CultureInfo.InvariantCulture), clk.MinusAccuracyPercent.ToString("0.###", CultureInfo.InvariantCulture)));
            // This column is always left blank.
            info.Add(CyClockTV.ToleranceColName, string.Empty);
            info.Add(CyClockTV.DividerColName, clk.Divider.ToString(CultureInfo.InvariantCulture));
            info.Add(CyClockTV.StartOnResetColName, ResModel.GetStartedOnReset(clkID));
            // A clock with no source gets an empty cell instead of a lookup by an empty ID.
            info.Add(CyClockTV.InputClkColName, clk.HasSrcClk ? ResModel.GetClockDisplayName(clk.SrcClkID) : string.Empty);
            // Rows of disabled clocks are drawn in gray text.
            info.Add(CyClockTV.ColorKey, clk.Enabled ? SystemColors.ControlText : SystemColors.GrayText);
        }

        protected override string GetErrorMsg(string id, string colName)
        {
            // The model's error message is attached only to the Name column; every other cell gets
            // empty text.
            return colName == CyClockTV.NameColName ? ResModel.GetErrorMsg(id) : string.Empty;
        }

        private static string ScopeName(CyClockScope scope)
        {
            switch (scope)
            {
                case CyClockScope.SYSTEM: return "System";
                case CyClockScope.DESIGNWIDE: return "Design-Wide";
                case CyClockScope.LOCAL: return "Local";
                // Any scope value not listed falls back to its enum name.
                default: return scope.ToString();
            }
        }

        private void DwrTv_DoubleClick(object sender, EventArgs e)
        {
            CyTableViewCell cell = DwrTv.CurrentCell;
            // No current cell gives a null ID, so the check below also covers an empty table.
            string clkID = cell == null ? null : DwrTv.GetAssociatedId(cell.OwningRow);
            // A locked editor and a row with no clock ID both ignore the double click.
            if (clkID == null || Locked)
            {
                return;
            }
            // Only system and design-wide scopes open a dialog; local clocks and any other scope
            // do nothing.
            switch (ResModel.GetClockInfoQueryByID(clkID).Scope)
            {
                case CyClockScope.SYSTEM:
                    EditSystemClocks(clkID);
                    break;
                case CyClockScope.DESIGNWIDE:
                    EditDesignWideClock(clkID);
                    break;
            }
        }

        protected override void Dispose(bool wasUser)
        {
            // The handler is detached only on an explicit dispose, and before the base class
            // disposes its own parts.
            if (wasUser)
            {
                DwrTv.DoubleClick -= DwrTv_DoubleClick;
            }
            base.Dispose(wasUser);
        }
    }
}
