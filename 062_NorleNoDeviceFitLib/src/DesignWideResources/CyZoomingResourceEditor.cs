// Written from its callers (022's analog device editor and digital device viewer, 033's MFT editor): a tab of the
// design-wide resources editor that draws its model on a canvas the View menu's zoom commands act on. The
// editor gives its canvas's zoom (_zoomScale) and its fit to the page (_zoomToPage); this base keeps the zoom
// within the framework's limits, whether the view follows the page, and shows the model again when it changes.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using ActiproSoftware.UIStudio.Bar;
using StatusBarPanel = ActiproSoftware.UIStudio.Bar.StatusBarPanel;
using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Catalog;
using NorleNo.Framework;

namespace NorleNo.Device.FitLib.DesignWideResources
{
    public abstract class CyZoomingResourceEditor<T> : ICyResourceEditor, ICyZoomTarget
        where T : CyResourceModel
    {
        private readonly CyZoomCommandProxy m_zoomProxy;
        private bool m_dirty;
        private bool m_disposed;

        /// <param name="resourceType">The resource the editor shows (its model is the manager's model of T's type).</param>
        protected CyZoomingResourceEditor(ICyResourceEditorMgr dwrMgr, CyResourceType resourceType, NorleNoFramework framework)
        {
            DWRMgr = dwrMgr;
            ResourceType = resourceType;
            Framework = framework;
            ResModel = dwrMgr.GetResourceModel<T>(resourceType) ?? dwrMgr.AllModels.OfType<T>().FirstOrDefault();
            if (ResModel != null)
            {
                ResModel.ModelChanged += ResModel_ModelChanged;
            }
            m_zoomProxy = new CyZoomCommandProxy(framework, this);
        }

        public ICyResourceEditorMgr DWRMgr { get; private set; }
        protected NorleNoFramework Framework { get; private set; }
        public CyResourceType ResourceType { get; private set; }

        /// <summary>The model the editor shows and changes.</summary>
        public T ResModel { get; private set; }

        protected bool IsSelectedEditor()
        {
            return Parent != null && Parent.IsSelectedEditor(this);
        }

        #region The model

        /// <summary>While set, a change of the model is not shown (the editor is building its view).</summary>
        protected bool IgnoreModelUpdates { get; set; }

        /// <summary>Shows the model's data again.</summary>
        protected abstract void UpdateDataFromModel();

        /// <summary>Shows the model's errors again.</summary>
        protected abstract void UpdateErrorsFromModel();

        private void ResModel_ModelChanged(object sender, EventArgs e)
        {
            if (IgnoreModelUpdates)
            {
                return;
            }
            if (Parent == null || IsSelectedEditor())
            {
                UpdateDataFromModel();
                UpdateErrorsFromModel();
            }
            else
            {
                m_dirty = true;
            }
        }

        #endregion

        #region Zoom

        /// <summary>The canvas's zoom (1: 100 %).</summary>
        protected abstract float _zoomScale { get; set; }

        /// <summary>Fits the canvas to the page.</summary>
        protected abstract void _zoomToPage();

        public float MinZoomPercent
        {
            get { return m_zoomProxy.MinZoomPercent; }
        }

        public float MaxZoomPercent
        {
            get { return m_zoomProxy.MaxZoomPercent; }
        }

        /// <summary>While set, the View tool bar's zoom is not updated (the editor is building its view).</summary>
        protected bool IgnoreZoomUpdates { get; set; }

        /// <summary>True once zoomed to the page, until a zoom is set.</summary>
        public bool ZoomToPageMode { get; private set; }

        /// <summary>The zoom, kept within the framework's limits.</summary>
        public float ZoomScale
        {
            get { return _zoomScale; }
            set
            {
                ZoomToPageMode = false;
                _zoomScale = Math.Max(m_zoomProxy.MinZoomScale, Math.Min(m_zoomProxy.MaxZoomScale, value));
                UpdateZoomDisplay();
            }
        }

        public void ZoomToPage()
        {
            ZoomToPageMode = true;
            _zoomToPage();
            UpdateZoomDisplay();
        }

        /// <summary>Zooms to the selection; an editor that has one overrides it (and IsZoomCommandValid).</summary>
        public virtual void ZoomToSelection()
        {
        }

        /// <summary>Zoom to page and to 100 % act on the selected editor; zoom to selection only where an editor offers it.</summary>
        public virtual bool IsZoomCommandValid(CyCommandID id)
        {
            return IsSelectedEditor() && id != NorleNoFramework.ViewZoomToSelection;
        }

        /// <summary>Shows the editor's zoom on the View tool bar.</summary>
        protected void UpdateZoomDisplay()
        {
            if (!IgnoreZoomUpdates)
            {
                m_zoomProxy.SetDisplayedZoom(ZoomScale);
            }
        }

        #endregion

        #region ICyResourceEditor

        public virtual string ResourceName
        {
            get { return ResModel != null ? ResModel.ResourceLocalizedName : ResourceType.ToString(); }
        }

        public abstract Control DisplayControl { get; }
        public abstract Image ResourceImage { get; }
        public abstract string HelpTopic { get; }

        public ICyResouceEditorParent Parent { get; set; }

        /// <summary>A read-only file's editor takes no edits.</summary>
        public virtual bool Locked { get; set; }

        public virtual IEnumerable<BarCommandLink> ToolbarLinks
        {
            get { return new BarCommandLink[0]; }
        }

        public virtual int ToolbarLinksCount
        {
            get { return 0; }
        }

        public virtual IEnumerable<StatusBarPanel> StatusPanels
        {
            get { return new StatusBarPanel[0]; }
        }

        public abstract bool ContainsUncommitedChanges { get; }
        public abstract void CommitChanges();

        public virtual object UndoHelperObj { get; set; }

        public virtual bool IsUndoRedoValid
        {
            get { return true; }
        }

        public virtual bool CanPrint
        {
            get { return false; }
        }

        public virtual void Print(string documentName) { }
        public virtual void PrintPreview(string documentName) { }
        public virtual void PageSetup(string documentName) { }

        /// <summary>Whether the editor's tab is in front (from Shown to Hidden).</summary>
        protected bool CurrentlyShown { get; private set; }

        /// <summary>The tab came to the front: a change of the model made meanwhile is shown.</summary>
        public virtual void Shown()
        {
            CurrentlyShown = true;
            if (m_dirty)
            {
                m_dirty = false;
                UpdateDataFromModel();
                UpdateErrorsFromModel();
            }
            UpdateZoomDisplay();
        }

        /// <summary>The tab went behind another.</summary>
        public virtual void Hidden()
        {
            CurrentlyShown = false;
        }

        public virtual void ParentEnter() { }
        public virtual void ParentLeave() { }

        public abstract void GoToLocs(IList<CyDocLoc> locations);
        public abstract void GoToLocRange(CyDocLoc begin, CyDocLoc end);
        public abstract void ShowLocs(IList<CyDocLoc> locations);
        public abstract void HideLocs(IList<CyDocLoc> locations);

        public void Dispose()
        {
            if (!m_disposed)
            {
                m_disposed = true;
                Dispose(true);
                GC.SuppressFinalize(this);
            }
        }

        protected virtual void Dispose(bool wasUser)
        {
            if (wasUser)
            {
                if (ResModel != null)
                {
                    ResModel.ModelChanged -= ResModel_ModelChanged;
                }
                m_zoomProxy.Dispose();
            }
        }

        #endregion
    }
}
