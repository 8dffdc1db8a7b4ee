/*
 * Provides the P35 editor for design-wide clocks. A static setup tuple supplies its title, image
 * and a creator delegate, and the constructor links the tree view's placement and domain events to
 * the clock model. Adding or editing a clock runs a helper whose only source choice opens a
 * signal-viewer dialog, and a non-null result is applied to ResModel. System clocks are edited on
 * a cloned model that is imported only when the dialog returns OK, and Dispose removes the event
 * links.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

using NorleNo.Common.Base;
using NorleNo.Common.Base.Dialogs;
using NorleNo.Common.Db.DeviceDb;
using NorleNo.Common.Db.DeviceDb.Catalog;

using NorleNo.Device.FitLib;
using NorleNo.Device.FitLib.DesignWideResources;
using NorleNo.Device.FitLib.DesignWideResources.Clocks;

using NorleNo.Framework;

namespace NorleNo.Device.FitterPSoC.P35.DesignWideResources.Clocks
{
    class CyP35ClockEditor : CyClockEditor<CyP35ClockModel, CyP35ClockTV>, ICyCommandTarget
    {
        #region Construction
        /// <summary>
        /// Each get builds a new tuple, and its creator lambda is the way callers reach the private
        /// constructor.
        /// </summary>
        public static Tuple<string, Image, CyDwrEditorCreator> SetupInfo
        {
            get
            {
                return new Tuple<string, Image, CyDwrEditorCreator>(cyfitlib.Clocks,
                    (Image)cyfitlib.ClockImage,
                    (dwrMgr,fwk) => new CyP35ClockEditor(dwrMgr,fwk));
            }
        }

        private CyP35ClockEditor(ICyResourceEditorMgr dwrMgr, NorleNoFramework framework)
            : base(dwrMgr,framework, new CyP35ClockTV(),CyResourceType.Clock)
        {
            // Edits made in the tree view go straight to the model through these handlers, and
            // Dispose removes them again.
            this.DwrTv.PlacementChanged += new EventHandler<CyClockPlacementEventArgs>(DwrDgv_PlacementChanged);
            this.DwrTv.DomainChanged += new EventHandler<CyClockDomainEventArgs>(DwrTv_DomainChanged);
        }

        #endregion
        protected override void Dispose(bool wasUser)
        {
            // Handlers and subscriptions are released only on explicit disposal. Removing with a
            // new delegate works because delegate equality compares target and method.
            if (wasUser)
            {
                Framework.UnregisterAllCommandHandlers(this);

                this.DwrTv.PlacementChanged -= new EventHandler<CyClockPlacementEventArgs>(DwrDgv_PlacementChanged);
                this.DwrTv.DomainChanged -= new EventHandler<CyClockDomainEventArgs>(DwrTv_DomainChanged);
            }
            
            base.Dispose(wasUser);
        }


        private void DwrDgv_PlacementChanged(object sender, CyClockPlacementEventArgs e)
        {
            this.ResModel.SetDesiredClockPlacement(e.ClockID, e.Placement);
        }

        private void DwrTv_DomainChanged(object sender, CyClockDomainEventArgs e)
        {
            this.ResModel.SetClockDomain(e.ClockID, e.Domain);
        }

        /// <summary>
        /// Fills the per-clock row data under string keys that the view reads by name.
        /// </summary>
        protected override void GetIdInfo(string clkID, System.Collections.Generic.Dictionary<string, object> info)
        {
            base.GetIdInfo(clkID, info);
            // Add throws ArgumentException if the base call already stored the key, while
            // ClockName below is set through the indexer and so replaces any base value.
            info.Add("CanEditPlacement", ResModel.CanConfigurePlacementFor(clkID));
            var canDomain = ResModel.CanConfigureDomain(clkID);
            info.Add("CanEditDomain", canDomain);

            var clockName = ResModel.GetClockDisplayName(clkID);
            // Only for this one fixed clock ID is " (CPU)" appended to the display name.
            if (clkID == "75C2148C-3656-4d8a-846D-0CAE99AB6FF7")
            {
                clockName = clockName + " (CPU)";
            }
            info["ClockName"] = clockName;

            info.Add("ClockDomain", ResModel.GetClockDomain(clkID));

            // Desired and actual placements are stored as their ToString text, not as the values
            // themselves.
            info.Add("PlacementColName", ResModel.GetDesiredClockPlacement(clkID).ToString());
            info.Add("ActualPlacementColName", ResModel.GetActualClockPlacement(clkID).ToString());
        }


        protected override void AddDesignWideClock()
        {
            // setup controlling helpers
            var clkEditor = new NorleNo.Device.FitLib.DesignWideResources.Clocks.DralaLixWideClockEditorHelper(this.ResModel);
            // The source list holds just this label paired with ShowSignalViewer, and an empty
            // array is passed for the other source group.
            var signalSource = new CyPair<object, CyClockControl.CyGetClockDelegate>("<Select Signal...>", this.ShowSignalViewer);
            var srcComps = new List<CyPair<object, CyClockControl.CyGetClockDelegate>> { signalSource};

            // The predicate accepts every source clock. A null result means nothing is configured
            // and the view is not moved.
            var configInfo = clkEditor.AddDesignWideClock((srcClk)=>true,
                    "MASTER_CLK", cyp3fit.P35SyncWithMasterClkDescFmtText, 
                    false, 
                    srcComps,
                    new CyPair<object, CyClockControl.CyGetClockDelegate>[0]);
            if (configInfo != null)
            {
                _configureDesignWideClock(configInfo);
                // Only a newly added clock is selected in the view, on its ClockName cell.
                this.DwrTv.GoTo(configInfo.ClkID, "ClockName");
            }
        }


        protected override void EditDesignWideClock(string clkID)
        {
            // The clock's current sync-with-master flag is read first so the helper can start from
            // it.
            var syncWithMaster = this.ResModel.GetClockSyncWithMasterClk(clkID);
            var clkEditor = new NorleNo.Device.FitLib.DesignWideResources.Clocks.DralaLixWideClockEditorHelper(this.ResModel);
            var signalSource = new CyPair<object, CyClockControl.CyGetClockDelegate>("<Select Signal...>", this.ShowSignalViewer);
            var srcComps = new List<CyPair<object, CyClockControl.CyGetClockDelegate>> { signalSource };
            
            var configInfo = clkEditor.EditDesignWideClock(clkID, syncWithMaster, 
                (srcClk) => true,
                "MASTER_CLK", cyp3fit.P35SyncWithMasterClkDescFmtText, 
                false,
                srcComps,
                new CyPair<object, CyClockControl.CyGetClockDelegate>[0]);
            if (configInfo != null)
            {
                _configureDesignWideClock(configInfo);
            }
        }

        private void _configureDesignWideClock(NorleNo.Device.FitLib.DesignWideResources.Clocks.DralaLixWideClockEditorResultInfo info)
        {
            this.ResModel.ConfigureDesignWideClock(info);
        }

        /// <summary>
        /// Returns a new input clock when the dialog ends with OK, and otherwise the previous
        /// input, which may be null. The clock is registered in the model before the input is
        /// built, so GetClockAPIName and GetClockEnabled query that clock's entry.
        /// </summary>
        private CyInputClock ShowSignalViewer(CyInputClock prevSelectedInput)
        {
            using (var dlg = CyClockSourceViewer.CreateSignalViewer(this.ResModel.DWRMgr))
            {
                dlg.TryGetFreqDelegate = this.TryGetSignalFreq;
                dlg.TryGetPlusAccuracy = this.TryGetPlusAccuracy;
                dlg.TryGetMinusAccuracy = this.TryGetMinusAccuracy;
                if (prevSelectedInput != null)
                {
                    // Preselects the earlier source so that reopening the dialog starts from the
                    // current choice.
                    dlg.SourceClockID = prevSelectedInput.Id;
                }
                if (dlg.ShowDialog() == DialogResult.OK)
                {
                    this.ResModel.ConfigureSourceOnlyClock(dlg.SourceClockID, dlg.SourceClockName, dlg.SourceClockNetlistName,
                        dlg.SourceClockFreq.FreqValue, dlg.SourceClockFreq.Unit,
                        dlg.PlusAccuracyPercent, dlg.MinusAccuracyPercent);
                    var input = new CyInputClock(dlg.SourceClockName,
                                    dlg.SourceClockID,
                                    dlg.SourceClockFreq,
                                    1,
                                    dlg.PlusAccuracyPercent,
                                    dlg.MinusAccuracyPercent,
                                    this.ResModel.GetClockAPIName(dlg.SourceClockID), 
                                    this.ResModel.GetClockEnabled(dlg.SourceClockID));
                    return input;
                }
                return prevSelectedInput;
            }
        }

        /// <summary>
        /// These three lookups back the dialog: for an unknown ID they return false with
        /// UndefinedFreq or 0 as the output.
        /// </summary>
        protected bool TryGetSignalFreq(string clkId, out CyFrequency freq)
        {
            if (this.ResModel.IsKnownClockID(clkId))
            {
                freq = this.ResModel.GetClockDesiredFreq(clkId);
                return true;
            }
            freq = CyFrequency.UndefinedFreq;
            return false;
        }

        protected bool TryGetPlusAccuracy(string clkId, out double accuracy)
        {
            if (this.ResModel.IsKnownClockID(clkId))
            {
                accuracy = this.ResModel.GetClockPlusAccuracyPercent(clkId);
                return true;
            }
            accuracy = 0;
            return false;
        }

        protected bool TryGetMinusAccuracy(string clkId, out double accuracy)
        {
            if (this.ResModel.IsKnownClockID(clkId))
            {
                accuracy = this.ResModel.GetClockMinusAccuracyPercent(clkId);
                return true;
            }
            accuracy = 0;
            return false;
        }

        protected override void EditSystemClocks(string clkId)
        {
            // The system-clocks dialog works on a clone, so cancelling leaves ResModel unchanged.
            var tmpModel = this.ResModel.CloneForEditor<CyP35ClockModel>();
            CySystemClocksEditorLeopardBaseDie editor = new CySystemClocksEditorLeopardBaseDie(tmpModel, this.DWRMgr, this.Locked);
            if (editor.ShowDialog() == DialogResult.OK)
            {
                // Changes are copied back only after OK.
                this.ResModel.ImportFromEditor(tmpModel);
            }
        }

        #region ICyCommandTarget Members
        /// <summary>
        /// Runs the given handler directly with the original sender and arguments.
        /// </summary>
        public void Execute(EventHandler<CyCommandClickedEventArgs> handler, object sender, CyCommandClickedEventArgs e)
        {
            handler(sender, e);
        }

        /// <summary>
        /// Reports every command ID as valid.
        /// </summary>
        public bool IsValid(CyCommandID commandId)
        {
            return true;
        }
        #endregion
    }
}
