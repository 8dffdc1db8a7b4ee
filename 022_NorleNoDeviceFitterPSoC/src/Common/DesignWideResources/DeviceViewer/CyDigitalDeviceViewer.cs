/*
 * Provides the digital device viewer editor, which hosts a CyDigitalDeviceViewerControl built over
 * a CyDeviceModel. The editor framework creates it through the delegate in SetupInfo and calls
 * Shown, the model-update hooks and the zoom overrides. This class forwards those calls to the
 * control. It also passes itself to the control as ICyDvZoomable, so the control can read the zoom
 * limits and ask for the zoom display to refresh. The viewer holds no edits and supports no
 * document navigation, so those overrides do nothing.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Catalog;
using NorleNo.Device.FitLib;
using NorleNo.Device.FitLib.DesignWideResources;
using NorleNo.Framework;

namespace NorleNo.Device.FitterPSoC.Common.DesignWideResources.DeviceViewer
{
    internal class CyDigitalDeviceViewer : CyZoomingResourceEditor<CyDeviceModel>, ICyDvZoomable
    {
        /// <summary>
        /// Created in the constructor and owned by this editor, which disposes it.
        /// </summary>
        private readonly CyDigitalDeviceViewerControl m_control;

        //============================================================================
        //          IMPLEMENT
        //============================================================================
        public static Tuple<string, Image, CyDwrEditorCreator> SetupInfo
        {
            // Returns the editor's display name, image and creator; the private constructor means
            // instances come only through this delegate.
            get
            {
                return new Tuple<string, Image, CyDwrEditorCreator>
                    (cyfitlib.DigitalDeviceEditor, cyfitlib.DigitalImage,
                     delegate(ICyResourceEditorMgr dwrMgr, NorleNoFramework fwk) { return new CyDigitalDeviceViewer(dwrMgr, fwk); });
            }
        }

        //============================================================================
        //        CYRESOURCEEDITOR
        //============================================================================

        private CyDigitalDeviceViewer(ICyResourceEditorMgr dwrMgr, NorleNoFramework framework):
            base(dwrMgr, CyResourceType.DigitalResource, framework)
        {
            // Passing this lets the control reach the zoom members exposed through ICyDvZoomable.
            m_control = new CyDigitalDeviceViewerControl(ResModel, Framework, this);
            m_control.Dock = DockStyle.Fill;
        }

        public override void Shown()
        {
            // The control is prepared before the base editor finishes its own Shown handling.
            m_control.Shown();

            base.Shown();
        }

        protected override void UpdateErrorsFromModel() {}
        protected override void UpdateDataFromModel()
        {
            // Runs whenever the model reports new data, refreshing which items the control shows
            // as used.
            m_control.UpdateUsedItems(false);
        }

        /// <summary>
        /// Nothing is editable here, so there are never pending changes to commit.
        /// </summary>
        public override bool ContainsUncommitedChanges { get { return false; } }

        public override void CommitChanges() { }

        /// <summary>
        /// Navigation requests are ignored; this view has no document locations.
        /// </summary>
        public override void GoToLocs(IList<CyDocLoc> locations) { }
        public override void GoToLocRange(CyDocLoc begin, CyDocLoc end) { }

        public override void ShowLocs(IList<CyDocLoc> locations) { }
        public override void HideLocs(IList<CyDocLoc> locations) { }

        protected override void _zoomToPage()
        {
            // Fits the whole device into the view, clamped to the editor's zoom limits.
            m_control.ZoomToFit(MinZoomPercent, MaxZoomPercent);
        }

        /// <summary>
        /// The scale lives on the control; the base zooming editor reads and writes it through this
        /// property.
        /// </summary>
        protected override float _zoomScale
        {
            get { return m_control.ZoomScale; }
            set { m_control.ZoomScale = value; }
        }
        public override Image ResourceImage { get { return cyfitlib.DigitalImage; } }

        public override string HelpTopic { get { return "GDE/Device_Editor.htm"; } }

        public override Control DisplayControl { get { return m_control; } }
        #region ICyDvZoomable

        /// <summary>
        /// Explicit interface members expose the base editor's zoom limits and display refresh to
        /// the control.
        /// </summary>
        float ICyDvZoomable.MinZoomPercent { get { return MinZoomPercent; } }
        float ICyDvZoomable.MaxZoomPercent { get { return MaxZoomPercent; } }

        void ICyDvZoomable.UpdateZoomDisplay() { UpdateZoomDisplay(); }
        #endregion
        #region Dispose

        protected override void Dispose(bool wasUser)
        {
            // The control is disposed only on an explicit Dispose call, not during finalization.
            if (wasUser)
            {
                m_control.Dispose();
            }
            base.Dispose(wasUser);
        }
        #endregion


    }
}
