// Written from its callers (CyDWREditor): the design-wide resources editor's tabs, one a resource editor, each
// showing its editor's view with the editor's tool bar above it.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using NorleNo.Common.Db.DeviceDb.Catalog;
using NorleNo.Framework;

namespace NorleNo.Gde.DesignWideResources
{
    /// <summary>
    /// Tab i shows m_editors[i], so DisplayedEditor and SetDisplayedEditor rely on both lists being
    /// filled in the same order and cleared together.
    /// </summary>
    public class CyDWRTabControl : UserControl
    {
        private readonly NorleNoFramework m_framework;
        private readonly TabControl m_tabs = new TabControl { Dock = DockStyle.Fill };
        private readonly List<ICyResourceEditor> m_editors = new List<ICyResourceEditor>();
        /// <summary>
        /// Only editors that have tool bar links get an entry here, so a lookup can miss.
        /// </summary>
        private readonly Dictionary<ICyResourceEditor, CyToolBar> m_toolbars = new Dictionary<ICyResourceEditor, CyToolBar>();
        /// <summary>
        /// The lock is kept here so that editors added later by ReplaceDisplayedEditors take the
        /// same enabled state.
        /// </summary>
        private bool m_locked;

        public CyDWRTabControl(NorleNoFramework framework, string mode)
        {
            m_framework = framework;
            Dock = DockStyle.Fill;
            Controls.Add(m_tabs);
            // Each change of the selected tab tells the editor now in front that it is shown.
            m_tabs.SelectedIndexChanged += (sender, e) =>
            {
                if (DisplayedEditor != null)
                {
                    DisplayedEditor.Shown();
                }
            };
        }

        public IEnumerable<ICyResourceEditor> ResourceEditors
        {
            get { return m_editors; }
        }

        /// <summary>The editor of the tab in front; null when there are no tabs.</summary>
        public ICyResourceEditor DisplayedEditor
        {
            // SelectedIndex is -1 when there are no tabs; the upper check also guards against a
            // tab that has no matching editor, and both cases give null.
            get { return m_tabs.SelectedIndex < 0 || m_tabs.SelectedIndex >= m_editors.Count ? null : m_editors[m_tabs.SelectedIndex]; }
        }

        /// <summary>The tool bar of the editor in front; null when it has none.</summary>
        public CyToolBar DisplayedToolbar
        {
            get
            {
                CyToolBar toolbar;
                return DisplayedEditor != null && m_toolbars.TryGetValue(DisplayedEditor, out toolbar) ? toolbar : null;
            }
        }

        /// <summary>A read-only file's editors show their settings but take no edits.</summary>
        public bool Locked
        {
            get { return m_locked; }
            set
            {
                m_locked = value;
                foreach (ICyResourceEditor editor in m_editors)
                {
                    // Only the view is disabled, so the tab stays selectable and its settings stay
                    // readable.
                    editor.DisplayControl.Enabled = !value;
                }
            }
        }

        public ICyResourceEditor GetEditor(string resourceName)
        {
            // Names are compared exactly, and the first match wins; an unknown name gives null.
            return m_editors.FirstOrDefault(e => e.ResourceName == resourceName);
        }

        public void SetDisplayedEditor(string resourceName)
        {
            // For an unknown name the index is -1, and the tab in front stays as it was.
            int index = m_editors.FindIndex(e => e.ResourceName == resourceName);
            if (index >= 0)
            {
                m_tabs.SelectedIndex = index;
            }
        }

        /// <summary>The editors the tabs show from now on, in order; the editors shown before are disposed.</summary>
        public void ReplaceDisplayedEditors(IList<ICyResourceEditor> editors)
        {
            // The old editors are disposed first, so the editors passed in must not include any of
            // them.
            ClearAllRegisterdResourceEditors();
            foreach (ICyResourceEditor editor in editors)
            {
                TabPage page = new TabPage(editor.ResourceName);
                Control view = editor.DisplayControl;
                view.Dock = DockStyle.Fill;
                // A view added while locked starts disabled, the same as the existing views.
                view.Enabled = !m_locked;
                page.Controls.Add(view);
                if (editor.ToolbarLinksCount > 0)
                {
                    CyToolBar toolbar = new CyToolBar(m_framework) { Dock = DockStyle.Top };
                    toolbar.CommandLinks.AddRange(editor.ToolbarLinks.ToList());
                    // The tool bar is added after the view, so WinForms docks it first at the top
                    // edge and the filled view takes the space below it.
                    page.Controls.Add(toolbar);
                    m_toolbars[editor] = toolbar;
                }
                // The editor is added just before its page, which keeps the tab index equal to the
                // list index.
                m_editors.Add(editor);
                m_tabs.TabPages.Add(page);
            }
        }

        public void ClearAllRegisterdResourceEditors()
        {
            // The pages are removed from the tab control before their editors are disposed.
            m_tabs.TabPages.Clear();
            foreach (ICyResourceEditor editor in m_editors)
            {
                editor.Dispose();
            }
            m_editors.Clear();
            m_toolbars.Clear();
        }

        protected override void Dispose(bool disposing)
        {
            // Editors are disposed only on an explicit Dispose, not from the finalizer.
            if (disposing)
            {
                ClearAllRegisterdResourceEditors();
            }
            base.Dispose(disposing);
        }
    }
}
