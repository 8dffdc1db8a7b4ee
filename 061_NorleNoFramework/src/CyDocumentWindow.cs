// Written from its callers (026's design-wide resources editor): a document that is its own window in the
// document area, the event of the document brought to the front, and the base of a document's automation proxy.
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using StatusBarPanel = ActiproSoftware.UIStudio.Bar.StatusBarPanel;
using NorleNo.Common.Base;
using NorleNo.CyAutomation;

namespace NorleNo.Framework
{
    /// <summary>A document shown as one control in a tab of the document area; the commands it registers act on it.</summary>
    public abstract class CyDocumentWindow : UserControl, ICyDocument, ICyCommandTarget
    {
        protected CyDocumentWindow(NorleNoFramework framework)
        {
            Framework = framework;
        }

        public NorleNoFramework Framework { get; private set; }

        /// <summary>The help page of the window.</summary>
        public string HelpTopic { get; private set; }

        protected void AddHelp(string topic)
        {
            HelpTopic = topic;
        }

        public string ShortName { get; protected set; }
        public string CanonicalName { get; protected set; }
        public string TabText { get; set; }
        public abstract string Mode { get; }
        public virtual DateTime TimeStamp { get { return DateTime.MinValue; } }
        public virtual bool IsModified { get { return false; } }
        public virtual bool IsReloadable { get; protected set; }
        public virtual bool IsSaveAsMenuItemCurrentlyValid { get { return false; } }

        /// <summary>The panels the window shows in the status bar.</summary>
        public virtual IEnumerable<StatusBarPanel> StatusPanels { get { return new StatusBarPanel[0]; } }

        public virtual void ReloadFile() { }
        public abstract void Save();
        public virtual bool ValidAsRecentFile() { return true; }
        public void SuspendMouseDownHandling() { }
        public void ResumeMouseDownHandling() { }

        public void ShowDoc(bool giveFocus)
        {
            Framework.ShowDocument(this, this);
            if (giveFocus)
            {
                SetAsFocused();
            }
        }

        public void SetAsFocused()
        {
            Focus();
        }

        public void RenameDoc(string newName, bool canonical)
        {
            if (canonical)
            {
                CanonicalName = newName;
            }
            ShortName = Path.GetFileName(newName);
            TabText = ShortName;
        }

        public virtual CyAutoFwkSaveAsInfo GetSaveAsInfo() { return null; }
        public virtual CyAutoFwkSaveAsInfo GetSaveAsInfo(string canonicalName) { return null; }
        public virtual CyAutoErr SaveAs(CyAutoFwkSaveAsInfo info) { return new CyAutoErr("{0} cannot be saved under another name.", ShortName); }

        public void CloseDoc()
        {
            Framework.HideDocument(this);
            Dispose();
        }

        /// <summary>The document's restrictions (read-only, ...) may have changed: the commands are checked again.</summary>
        public virtual void RestrictionsUpdated(bool clearCache)
        {
            Framework.UpdateCommandValidity();
        }

        public virtual void OpenedInDocMgr() { }

        ICyAutoFwkDoc ICyDocument.CreateAutomationProxy()
        {
            return CreateAutomationProxy();
        }

        protected virtual ICyAutoFwkDoc CreateAutomationProxy() { return null; }

        void ICyCommandTarget.Execute(EventHandler<CyCommandClickedEventArgs> handler, object sender, CyCommandClickedEventArgs e)
        {
            handler(sender, e);
        }

        public virtual bool IsValid(CyCommandID commandId)
        {
            return false;
        }
    }

    /// <summary>The document brought to the front of the document area; null when none is.</summary>
    public class CyDocumentChangedEventArgs : EventArgs
    {
        public CyDocumentChangedEventArgs(ICyDocument document)
        {
            Document = document;
        }

        public ICyDocument Document { get; private set; }
    }

    /// <summary>The automation proxy of an open document: the document while it is open, the calls that turn failures into errors.</summary>
    public abstract class CyAutoFwkDoc : CyAutoBase, ICyAutoFwkDoc
    {
        private readonly WeakReference m_doc;

        protected CyAutoFwkDoc(NorleNoFramework fwk, ICyDocument doc)
        {
            Framework = fwk;
            m_doc = new WeakReference(doc);
        }

        protected NorleNoFramework Framework { get; private set; }

        protected ICyDocument GetDocument()
        {
            return Strong<ICyDocument>(m_doc, "The document is closed.");
        }

        public string CanonicalName
        {
            get { return GetDocument().CanonicalName; }
        }

        /// <summary>The encoding of the document's file; null when the document is not text.</summary>
        public abstract System.Text.Encoding FileEncoding { get; }
    }
}
