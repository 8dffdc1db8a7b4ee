// Written from its callers (033's interrupt, DMA and clock editors, 022's clock editors): a tab of the design-wide
// resources editor that shows a resource model in a table (030's CyDWRIDTV), one row per ID the editor lists. The
// rows follow the model: when it changes, the editor's IDs and their values are shown again (at once when its tab
// is in front, else when it comes to the front); a table of no IDs gives way to the editor's message.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using ActiproSoftware.UIStudio.Bar;
using StatusBarPanel = ActiproSoftware.UIStudio.Bar.StatusBarPanel;
using NorleNo.Common.Base;
using NorleNo.Common.Base.Controls;
using NorleNo.Common.Db.DeviceDb.Catalog;
using NorleNo.Framework;

namespace NorleNo.Device.FitLib.DesignWideResources
{
    public abstract class CyDWRTVEditor<TModel, TTV> : ICyResourceEditor
        where TModel : CyResourceModel
        where TTV : CyDWRIDTV
    {
        private readonly Panel m_view = new Panel { Dock = DockStyle.Fill };
        private readonly CyCenteredTextControl m_emptyMessage;
        private bool m_dirty;
        private bool m_disposed;

        /// <param name="resourceType">The resource the editor shows (its model is the manager's model of TModel's type).</param>
        /// <param name="emptyMessage">Shown instead of the table while the model lists no IDs.</param>
        protected CyDWRTVEditor(ICyResourceEditorMgr dwrMgr, NorleNoFramework framework, CyResourceType resourceType, TTV dwrTv,
            string emptyMessage)
        {
            DWRMgr = dwrMgr;
            Framework = framework;
            ResourceType = resourceType;
            ResModel = dwrMgr.GetResourceModel<TModel>(resourceType) ?? dwrMgr.AllModels.OfType<TModel>().FirstOrDefault();
            DwrTv = dwrTv;
            DwrTv.Dock = DockStyle.Fill;
            DwrTv.SetupColumns();
            m_emptyMessage = new CyCenteredTextControl { Text = emptyMessage, Dock = DockStyle.Fill, Visible = false };
            m_view.Controls.Add(DwrTv);
            m_view.Controls.Add(m_emptyMessage);
            m_view.Tag = this;
            if (ResModel != null)
            {
                ResModel.ModelChanged += ResModel_ModelChanged;
            }
        }

        public ICyResourceEditorMgr DWRMgr { get; private set; }
        protected NorleNoFramework Framework { get; private set; }
        public CyResourceType ResourceType { get; private set; }

        /// <summary>The model the editor shows and changes.</summary>
        public TModel ResModel { get; private set; }

        /// <summary>The table of the model's IDs.</summary>
        public TTV DwrTv { get; private set; }

        /// <summary>A read-only file's editor takes no edits (the host disables its view).</summary>
        protected bool Locked
        {
            get { return !m_view.Enabled; }
        }

        protected bool IsSelectedEditor()
        {
            return Parent != null && Parent.IsSelectedEditor(this);
        }

        #region What the editor shows

        /// <summary>The IDs the editor shows, one row each.</summary>
        protected abstract IEnumerable<string> Ids { get; }

        /// <summary>The ID's values by column name.</summary>
        protected virtual void GetIdInfo(string id, Dictionary<string, object> info)
        {
        }

        /// <summary>The error of the ID's cell in the column; empty for none.</summary>
        protected virtual string GetErrorMsg(string id, string colName)
        {
            return string.Empty;
        }

        /// <summary>The column of the cell that going to one of the model's locations makes current.</summary>
        protected abstract string GoToLocsColumnName { get; }

        public abstract Image ResourceImage { get; }
        public abstract string HelpTopic { get; }

        /// <summary>Shows the model's IDs and their values; with keepCurrentCell the same ID's cell stays current.</summary>
        protected void UpdateData(bool keepCurrentCell)
        {
            string currentId = null, currentCol = null;
            if (keepCurrentCell && DwrTv.CurrentCell != null && DwrTv.CurrentCell.OwningRow != null)
            {
                currentId = DwrTv.GetAssociatedId(DwrTv.CurrentCell.OwningRow);
                currentCol = DwrTv.Columns[DwrTv.CurrentCell.ColumnIndex].Name;
            }
            var infos = new List<KeyValuePair<string, Dictionary<string, object>>>();
            foreach (string id in Ids)
            {
                var info = new Dictionary<string, object>();
                GetIdInfo(id, info);
                infos.Add(new KeyValuePair<string, Dictionary<string, object>>(id, info));
            }
            DwrTv.UpdateData(infos);
            bool empty = infos.Count == 0;
            DwrTv.Visible = !empty;
            m_emptyMessage.Visible = empty;
            if (currentId != null)
            {
                DwrTv.GoTo(currentId, currentCol);
            }
        }

        /// <summary>Shows each cell's error.</summary>
        protected void UpdateErrors()
        {
            DwrTv.UpdateErrors(GetErrorMsg);
        }

        /// <summary>The model changed: its IDs, values and errors are shown again.</summary>
        protected virtual void UpdateDataFromModel()
        {
            UpdateData(true);
            UpdateErrors();
        }

        private void ResModel_ModelChanged(object sender, EventArgs e)
        {
            if (Parent == null || IsSelectedEditor())
            {
                UpdateDataFromModel();
            }
            else
            {
                m_dirty = true;
            }
        }

        #endregion

        #region ICyResourceEditor

        public virtual string ResourceName
        {
            get { return ResModel != null ? ResModel.ResourceLocalizedName : ResourceType.ToString(); }
        }

        public Control DisplayControl
        {
            get { return m_view; }
        }

        public ICyResouceEditorParent Parent { get; set; }

        /// <summary>The editor's tool bar commands; none by default.</summary>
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

        /// <summary>Each change goes to the model as it is made: none waits.</summary>
        public bool ContainsUncommitedChanges
        {
            get { return DwrTv.IsCurrentCellInEditMode; }
        }

        public void CommitChanges()
        {
            DwrTv.EndEdit();
        }

        /// <summary>The current cell's ID and column (given back on undo).</summary>
        public object UndoHelperObj
        {
            get
            {
                CyTableViewCell cell = DwrTv.CurrentCell;
                return cell == null || cell.OwningRow == null ? null
                    : new KeyValuePair<string, string>(DwrTv.GetAssociatedId(cell.OwningRow), DwrTv.Columns[cell.ColumnIndex].Name);
            }
            set
            {
                if (value is KeyValuePair<string, string>)
                {
                    var loc = (KeyValuePair<string, string>)value;
                    DwrTv.GoTo(loc.Key, loc.Value);
                }
            }
        }

        public bool IsUndoRedoValid
        {
            get { return true; }
        }

        public bool CanPrint
        {
            get { return false; }
        }

        public void Print(string documentName) { }
        public void PrintPreview(string documentName) { }
        public void PageSetup(string documentName) { }

        public void Shown()
        {
            if (m_dirty)
            {
                m_dirty = false;
                UpdateDataFromModel();
            }
        }

        public void ParentEnter() { }
        public void ParentLeave() { }

        /// <summary>Goes to the first location of an ID the table shows (its cell of GoToLocsColumnName).</summary>
        public void GoToLocs(IList<CyDocLoc> locations)
        {
            foreach (CyDocLoc loc in locations)
            {
                if (loc != null && DwrTv.GoTo(loc.Item, GoToLocsColumnName))
                {
                    DwrTv.Focus();
                    return;
                }
            }
        }

        public void GoToLocRange(CyDocLoc begin, CyDocLoc end)
        {
            GoToLocs(new[] { begin });
        }

        public void ShowLocs(IList<CyDocLoc> locations)
        {
            GoToLocs(locations);
        }

        public void HideLocs(IList<CyDocLoc> locations) { }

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
                m_view.Dispose();
            }
        }

        #endregion
    }
}
