// Written from their callers (026's graphical editor, its documents and factories): the framework's
// editor host types. The IDE host itself is not rebuilt; these do the plain work the editor asks of it.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using ActiproSoftware.UIStudio.Bar;
using NorleNo.Common.Base;
using NorleNo.Framework.FindReplace;

namespace NorleNo.Framework
{
    /// <summary>The framework's standard Edit commands, which each editor handles for its own selection.</summary>
    public static class CyCommandIDs
    {
        public static readonly CyCommandID EditUndo = CyCommandID.ObtainID("Edit", "Undo");
        public static readonly CyCommandID EditRedo = CyCommandID.ObtainID("Edit", "Redo");
        public static readonly CyCommandID EditCut = CyCommandID.ObtainID("Edit", "Cut");
        public static readonly CyCommandID EditCopy = CyCommandID.ObtainID("Edit", "Copy");
        public static readonly CyCommandID EditPaste = CyCommandID.ObtainID("Edit", "Paste");
        public static readonly CyCommandID EditDelete = CyCommandID.ObtainID("Edit", "Delete");
        public static readonly CyCommandID EditSelectAll = CyCommandID.ObtainID("Edit", "Select All");
        public static readonly CyCommandID FilePrint = CyCommandID.ObtainID("File", "Print");
        public static readonly CyCommandID FilePrintPreview = CyCommandID.ObtainID("File", "Print Preview");
        public static readonly CyCommandID PrintPageSetup = CyCommandID.ObtainID("File", "Page Setup");
        /// <summary>The Tools menu's Options command (a plug-in's Tools entry goes before it).</summary>
        public static readonly CyCommandID ToolsOptions = CyCommandID.ObtainID("Tools", "Options");
    }

    /// <summary>What the View menu's zoom commands act on: the active editor's canvas.</summary>
    public interface ICyZoomTarget
    {
        float ZoomScale { get; set; }
        void ZoomToSelection();
        void ZoomToPage();
        bool IsZoomCommandValid(CyCommandID id);
    }

    /// <summary>
    /// Joins the framework's View zoom commands to one zoom target: zoom to selection, to page and to
    /// 100%, within the framework's zoom limits, and keeps the shown zoom.
    /// </summary>
    public class CyZoomCommandProxy : IDisposable, ICyCommandTarget
    {
        public const string ZoomToPageText = "Page";

        private readonly NorleNoFramework m_framework;
        private readonly ICyZoomTarget m_target;

        public CyZoomCommandProxy(NorleNoFramework framework, ICyZoomTarget target)
        {
            m_framework = framework;
            m_target = target;
            framework.RegisterCommandHandler(NorleNoFramework.ViewZoomToSelection, this, (s, e) => m_target.ZoomToSelection());
            framework.RegisterCommandHandler(NorleNoFramework.ViewZoomToPage, this, (s, e) => m_target.ZoomToPage());
            framework.RegisterCommandHandler(NorleNoFramework.ViewZoomTo100, this, (s, e) => m_target.ZoomScale = 1f);
        }

        public float MinZoomPercent { get { return 10f; } }
        public float MaxZoomPercent { get { return 800f; } }
        public float MinZoomScale { get { return MinZoomPercent / 100f; } }
        public float MaxZoomScale { get { return MaxZoomPercent / 100f; } }
        /// <summary>Each zoom in multiplies the scale by this, each zoom out divides by it.</summary>
        public float ZoomInOutFactor { get { return 1.25f; } }

        /// <summary>The zoom the View tool bar shows, as a percentage.</summary>
        public string DisplayedZoom { get; private set; }

        public void SetDisplayedZoom(float zoomScale)
        {
            DisplayedZoom = Math.Round(zoomScale * 100f) + "%";
        }

        void ICyCommandTarget.Execute(EventHandler<CyCommandClickedEventArgs> handler, object sender, CyCommandClickedEventArgs e)
        {
            handler(sender, e);
        }

        bool ICyCommandTarget.IsValid(CyCommandID commandId)
        {
            return m_target.IsZoomCommandValid(commandId);
        }

        public void Dispose()
        {
            m_framework.UnregisterAllCommandHandlers(this);
        }
    }

    /// <summary>A tool bar of command links, shown in a control (an editor's design palette).</summary>
    public class CyToolBar : Control
    {
        public CyToolBar(NorleNoFramework framework)
        {
            Framework = framework;
            CommandLinks = new BarCommandLinkCollection();
        }

        public NorleNoFramework Framework { get; private set; }
        public Orientation Orientation { get; set; }
        public BarCommandLinkCollection CommandLinks { get; private set; }
    }

    /// <summary>A context menu of command links; Closed follows Show once the user has chosen.</summary>
    public class CyPopupMenu
    {
        public CyPopupMenu(NorleNoFramework framework, CyUniqueID id)
        {
            Framework = framework;
            ID = id;
            CommandLinks = new BarCommandLinkCollection();
        }

        public NorleNoFramework Framework { get; private set; }
        public CyUniqueID ID { get; private set; }
        public BarCommandLinkCollection CommandLinks { get; private set; }

        public event EventHandler Closed;

        /// <summary>
        /// Shows the menu's commands at the point of the control, a disabled link's greyed; a click runs
        /// its command. The menu is disposed once it has closed.
        /// </summary>
        public void Show(Control control, Point location, bool raiseClosed = true)
        {
            ContextMenuStrip strip = new ContextMenuStrip();
            foreach (BarCommandLink link in CommandLinks)
            {
                BarCommand command = link.Command;
                strip.Items.Add(new ToolStripMenuItem(link.Text, null, (s, e) => command.PerformClick()) { Enabled = link.Enabled != ActiproSoftware.ComponentModel.DefaultableBoolean.False });
            }
            strip.Closed += (s, e) =>
            {
                if (raiseClosed && Closed != null)
                {
                    Closed(this, EventArgs.Empty);
                }
                control.BeginInvoke((MethodInvoker)strip.Dispose);
            };
            strip.Show(control, location);
        }
    }

    /// <summary>A message in the status bar, shown until the section is disposed.</summary>
    public class CyStatusBarMessageSection : IDisposable
    {
        private readonly NorleNoFramework m_framework;

        public CyStatusBarMessageSection(NorleNoFramework framework, string text)
        {
            m_framework = framework;
            Text = text;
            if (framework != null)
            {
                framework.StatusBarMessages.Add(this);
                framework.UpdateStatusBar();
            }
        }

        private string m_text;

        /// <summary>The message; a new one shows at once.</summary>
        public string Text
        {
            get { return m_text; }
            set
            {
                m_text = value;
                if (m_framework != null && m_framework.StatusBarMessages.Contains(this))
                {
                    m_framework.UpdateStatusBar();
                }
            }
        }

        public void Dispose()
        {
            if (m_framework != null)
            {
                m_framework.StatusBarMessages.Remove(this);
                m_framework.UpdateStatusBar();
            }
        }
    }

    /// <summary>Opens and creates the documents of one file type.</summary>
    public interface ICyEditorFactory
    {
        bool SupportsFindReplace { get; }
        ICyFindReplaceDoc CreateFindReplaceProxyDoc(string canonicalFileName);
        string Filter { get; }
        bool OpenFile(string filename, out ICyDocument document, out CyErr err);
        bool NewFileFromTemplate(string filename, string templateFile, out ICyDocument document, out CyErr err);
        ICyDocument NewFile(string filename, string canonicalName, out CyErr err);
        string FileTypeHandled { get; }
        IEnumerable<string> Extensions { get; }
        event EventHandler ExtensionsHandledChanged;
        bool ProvidesDefaultFilter { get; }
    }
}

namespace NorleNo.Framework.FindReplace
{
    /// <summary>A document that find and replace can search.</summary>
    public interface ICyFindReplaceDoc
    {
    }
}
