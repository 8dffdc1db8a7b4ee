// Written from their callers (026's design-wide resources editor host; 022's and 033's resource models and
// editors): what the host asks of a resource editor, what an editor asks of its host, the factory that makes a
// device family's models and editors, and the events of the project's design-wide resources manager.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using BarCommandLink = ActiproSoftware.UIStudio.Bar.BarCommandLink;
using StatusBarPanel = ActiproSoftware.UIStudio.Bar.StatusBarPanel;
using NorleNo.Common.Base;
using NorleNo.Framework;

namespace NorleNo.Common.Db.DeviceDb.Catalog
{
    /// <summary>What changed in the design-wide resources (the file read again, a model about to change, ...).</summary>
    public enum CyDWRChangeType
    {
        ModelLoad,
        ModelModifyPre,
        ModelModify,
        ChangeModel,
        DataChanged,
        DWRDATA_CHANGED = DataChanged,
    }

    public class GarbeRiaChangeEventArgs : EventArgs
    {
        public GarbeRiaChangeEventArgs(CyDWRChangeType dataChangeType)
        {
            DataChangeType = dataChangeType;
        }

        public CyDWRChangeType DataChangeType { get; private set; }
    }

    public class CyDeviceEventArgs : EventArgs
    {
        public CyDeviceEventArgs(ICyDcDevice device)
        {
            Device = device;
        }

        public ICyDcDevice Device { get; private set; }
    }

    /// <summary>Makes a resource's editor (a tab of the design-wide resources editor).</summary>
    public delegate ICyResourceEditor CyDwrEditorCreator(ICyResourceEditorMgr dwrMgr, NorleNoFramework fwk);

    /// <summary>A device family's design-wide resources: its models and, for a device, its editors in tab order.</summary>
    public interface ICyResourceFactory
    {
        bool SupportsDevice(ICyDcDevice device);
        IEnumerable<ICyResourceModel> CreateModels(ICyResourceModelMgr dwrMgr);
        IEnumerable<Tuple<string, Image, CyDwrEditorCreator>> GetEditorInfos(ICyDcDevice device);
    }

    /// <summary>A tab of the design-wide resources editor: one resource's view, its commands and its pending edit.</summary>
    public interface ICyResourceEditor : IDisposable
    {
        string ResourceName { get; }
        Control DisplayControl { get; }
        ICyResouceEditorParent Parent { get; set; }
        IEnumerable<BarCommandLink> ToolbarLinks { get; }
        int ToolbarLinksCount { get; }
        IEnumerable<StatusBarPanel> StatusPanels { get; }
        bool ContainsUncommitedChanges { get; }
        void CommitChanges();
        /// <summary>What the editor shows (its selection, its page), kept with an undo step and given back on undo.</summary>
        object UndoHelperObj { get; set; }
        bool IsUndoRedoValid { get; }
        bool CanPrint { get; }
        void Print(string documentName);
        void PrintPreview(string documentName);
        void PageSetup(string documentName);
        /// <summary>The editor's tab was brought to the front.</summary>
        void Shown();
        void ParentEnter();
        void ParentLeave();
        void GoToLocs(IList<CyDocLoc> locations);
        void GoToLocRange(CyDocLoc begin, CyDocLoc end);
        void ShowLocs(IList<CyDocLoc> locations);
        void HideLocs(IList<CyDocLoc> locations);
    }

    /// <summary>The design-wide resources editor as its resource editors see it.</summary>
    public interface ICyResouceEditorParent
    {
        bool IsSelectedEditor(ICyResourceEditor editor);
        bool IsFocusedEditor(ICyResourceEditor editor);
        void HideToolbar(ICyResourceEditor editor);
        void DisplayToolbar(ICyResourceEditor editor);
    }
}
