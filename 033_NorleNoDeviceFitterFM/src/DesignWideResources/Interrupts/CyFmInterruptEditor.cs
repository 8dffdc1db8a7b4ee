#region Using statements

using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using ActiproSoftware.UIStudio.Bar;
using NorleNo.Common.Db.DeviceDb.Catalog;
using NorleNo.Device.FitLib;
using NorleNo.Device.FitLib.DesignWideResources;
using NorleNo.Device.FitLib.DesignWideResources.Interrupts;
using NorleNo.Framework;

#endregion

// ReSharper disable CheckNamespace
namespace NorleNo.Device.FitterFM.DesignWideResources.Interrupts
// ReSharper restore CheckNamespace
{
    /// <summary>
    /// Editor for the interrupts of the design.
    /// </summary>
    public class CyFmInterruptEditor : CyDWRTVEditor<CyFmInterruptModel, CyFMInterruptTV>, ICyCommandTarget
    {
        private const string CATEGORY = "Interrupt";
        private static readonly CyCommandID IsrModeLblId = CyCommandID.ObtainID(CATEGORY, "ModeLbl");
        private static readonly CyCommandID IsrModeCboId = CyCommandID.ObtainID(CATEGORY, "ModeCbo");

        private BarCommandLink[] m_toolbarLinks;

        /// <summary>
        /// Initializes a new instance of the <see cref="CyFmInterruptEditor" /> class.
        /// </summary>
        /// <param name="dwrMgr">The manager used to store design wide information.</param>
        /// <param name="framework">The framework for this editor.</param>
        private CyFmInterruptEditor(ICyResourceEditorMgr dwrMgr, NorleNoFramework framework)
            : base(dwrMgr, framework, CyResourceType.Interrupt, new CyFMInterruptTV(dwrMgr.SelectedDevice.UsableProcessors.First()), cyfitlib.InterruptsEmptyMessage)
        {
            m_toolbarLinks = CreateCommandLinks();
            InitializeData();
            DwrTv.PriorityChanged += DwrDgv_PriorityChanged;
        }

        /// <summary>
        /// Creates the bar command links.
        /// </summary>
        /// <returns>The <see cref="BarCommandLink"/>s for the command.</returns>
        private BarCommandLink[] CreateCommandLinks()
        {
            // With one mode or fewer, no toolbar links are created and there is nothing to choose.
            int avaliableModes = ResModel.AvaliableModes;
            if (avaliableModes > 1)
            {
                CyLabelCommand modeLabel = CyLabelCommand.Obtain(Framework, IsrModeLblId, "Interrupt mode:");
                modeLabel.CanCustomizeCreate = false;
                BarCommandLink link = modeLabel.CreateCommandLink();
                link.DisplayStyle = BarCommandLinkDisplayStyle.TextOnly;
                link.BeginAGroup = true;
                CyComboBoxCommand isrMode = CyComboBoxCommand.Obtain(Framework, IsrModeCboId, "Clock solver version");
                isrMode.CanCustomizeCreate = false;
                isrMode.Style = BarComboBoxCommandStyle.DropDownList;
                BarCommandLink modeLink = isrMode.CreateCommandLink();
                modeLink.DisplayStyle = BarCommandLinkDisplayStyle.TextOnly;
                // Commands are obtained by id and may be shared across editor instances, so items
                // are only added once. Without this check, each new editor would add the list
                // again.
                if (isrMode.Items.Count == 0)
                {
                    // Labels count from 1 while the stored mode counts from 0, so label "Version
                    // i" maps to mode i - 1.
                    for (uint i = 1; i <= avaliableModes; i++)
                    {
                        isrMode.Items.Add("Version " + i);
                    }
                }
                // This must run after the items exist; a stored mode at or above the item count
                // would be out of range.
                isrMode.SelectedIndex = ResModel.GetMode();
                Framework.RegisterCommandHandler(IsrModeCboId, this, IsrModeClicked);
                return new[] { link, modeLink };
            }
            return new BarCommandLink[0];
        }

        /// <summary>
        /// Initializes the information on all the screen controls.
        /// </summary>
        private void InitializeData()
        {
            UpdatePriorities();
            UpdateErrors();
        }

        /// <summary>
        /// Creates the setup that used when creating an <see cref="CyFmInterruptEditor"/>.
        /// </summary>
        public static Tuple<string, Image, CyDwrEditorCreator> SetupInfo
        {
            get
            {
                return new Tuple<string, Image, CyDwrEditorCreator>(
                        cyfitlib.Interrupts, cyfitlib.InterruptImage, (dwrMgr, fwk) => new CyFmInterruptEditor(dwrMgr, fwk));
            }
        }

        /// <summary>
        /// Used to cleanup anything you have. Intended for use by the <see cref="NorleNo.Framework.CyDocTabWindow.Dispose()"/> method.
        /// </summary>
        /// <param name="wasUser"><c>true</c> when called from user code, <c>false</c> when by finalizer-</param>
        protected override void Dispose(bool wasUser)
        {
            if (wasUser)
            {
                // Only runs on an explicit dispose. Handlers stay registered if this object is
                // finalized instead.
                Framework.UnregisterAllCommandHandlers(this); 
                DwrTv.PriorityChanged -= DwrDgv_PriorityChanged;
            }
            base.Dispose(wasUser);
        }

        private void IsrModeClicked(object sender, CyCommandClickedEventArgs e)
        {
            // The combo index is passed straight through as the mode number.
            ResModel.SetMode(((CyComboBoxCommand)e.Command).SelectedIndex);
        }

        #region Grid Events

        private void DwrDgv_PriorityChanged(object sender, CyInstPriorityEventArgs e)
        {
            ResModel.SetPriority(Processor, e.InstanceGuid, e.Priority);
        }

        #endregion Grid Events

        #region Command links (read only)

        /// <summary>
        /// Gets the toolbar links of this editor.
        /// </summary>
        /// <returns>The toolbar links.</returns>
        public override IEnumerable<BarCommandLink> ToolbarLinks
        {
            get { return m_toolbarLinks; }
        }

        /// <summary>
        /// Gets the the number of toolbar links this editor has.
        /// </summary>
        public override int ToolbarLinksCount
        {
            get { return m_toolbarLinks.Length; }
        }

        #endregion Command links (read only)

        #region Overrides of CyDWRTVEditor<CyFmInterruptModel,CyFMInterruptTV>

        /// <summary>
        /// Provides a enumeration of all ids this model is computed on.
        /// </summary>
        protected override IEnumerable<string> Ids
        {
            get
            {
                // These ids, 0 through count minus 1, are exactly the list indexes the model
                // parses back in GetInterruptDescription and GetInterruptData.
                for (int i = 0; i < ResModel.NumInterruptsUsed; i++)
                {
                    yield return i.ToString();
                }
            }
        }


        /// <summary>
        /// Used to get info that this particular system needs updated, used in generic UpdateData function.
        /// </summary>
        /// <param name="id">The id to lookup.</param>
        /// <param name="info">The dictionary of information to add to.</param>
        protected override void GetIdInfo(string id, Dictionary<string, object> info)
        {
            CyInterruptData data = ResModel.GetInterruptData(Processor, id);
            info.Add("Vector", data.Vector);
            info.Add("ComponentName", ResModel.GetInterruptDescription(id));
            info.Add("Priority", data.Priority);
        }

        /// <summary>
        /// This is used to get the error message for a given instance id/column name combination.
        /// </summary>
        /// <param name="id">The id to get the error message for.</param>
        /// <param name="colName">The column name to get the error for.</param>
        /// <returns><see cref="String.Empty"/> if there is no error, otherwise the message for the error that occured.</returns>
        protected override string GetErrorMsg(string id, string colName)
        {
            // Errors are only tracked for the priority column; every other cell reports none.
            if (colName != "Priority")
            {
                return string.Empty;
            }
            return ResModel.GetErrorMsg(id);
        }

        /// <summary>
        /// Gets the image used for the editor's resource.
        /// </summary>
        public override Image ResourceImage
        {
            get { return cyfitlib.InterruptImage; }
        }

       /// <summary>
        /// Gets the help topic that corresponds to this editor.
        /// </summary>
        public override string HelpTopic
        {
            get
            {
                return "GDE/Interrupt_Editor.htm";
            }
        }

        /// <summary>
       /// Gets the column with components on it.
       /// </summary>
        protected override string GoToLocsColumnName
        {
            get { return "ComponentName"; }
        }

        /// <summary>
        /// Used to update any data you need updated when when the user resumes updates. Only will be called if dirty flag is set.
        /// Also, MUST be a blocking call for safe UI work.
        /// </summary>
        protected override void UpdateDataFromModel()
        {
            base.UpdateDataFromModel();
        }
        #endregion Overrides of CyDWRTVEditor<CyFmInterruptModel,CyFMInterruptTV>

        #region Private members

        private CyDcProcessor Processor
        {
            get
            {
                // The first usable processor is read each time, to match the processor the model
                // used for its priority range.
                return ResModel.DWRMgr.SelectedDevice.UsableProcessors.First();
            }
        }

        private void UpdatePriorities()
        {
            // Updates are held off so the options and rows refresh as one batch; the order
            // options-then-data lets rows check against the new range.
            DwrTv.SuspendUpdates();    
            DwrTv.UpdateAvailableOptions(ResModel);
            UpdateData(false);
            DwrTv.ResumeUpdates();
        }

        #endregion Private members

        #region Commands

        /// <summary>
        /// Executes the action requested.
        /// </summary>
        /// <param name="handler">The handler invoked when the command was attempted.</param>
        /// <param name="sender">The object that sent the command.</param>
        /// <param name="e">The information about the command event.</param>
        public void Execute(EventHandler<CyCommandClickedEventArgs> handler, object sender, CyCommandClickedEventArgs e)
        {
            handler(sender, e);
        }

        /// <summary>
        /// Determines if the command can be processed or not.
        /// If command can not be processed it is diabled in the UI.
        /// </summary>
        /// <param name="commandId">The command in question.</param>
        /// <returns>True if can execute command, false otherwise.</returns>
        public bool IsValid(CyCommandID commandId)
        {
            if (!IsSelectedEditor())
            {
                return false;
            }

            // The mode controls are turned off while the editor is locked, and every other command
            // is refused.
            if (commandId == IsrModeLblId || commandId == IsrModeCboId)
            {
                return !Locked;
            }

            return false;
        }

        #endregion Commands

    }
}
