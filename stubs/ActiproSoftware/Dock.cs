// Stand-in for the Actipro UIStudio docking windows (not served by any registry): a dock manager
// that holds its settings and knows its tool windows (their docked sizes saved and restored as layout
// XML), and tool windows and their containers as plain docked WinForms panels. No floating,
// auto-hide or dragging.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;
using ActiproSoftware.ComponentModel;

namespace ActiproSoftware.Drawing
{
    /// <summary>A gradient fill description; the stand-in draws with the WinForms look.</summary>
    public class MultiColorLinearGradient
    {
        public float Angle { get; set; }
        public Color StartColor { get; set; }
        public Color EndColor { get; set; }
        public LinearGradientColorPosition[] IntermediateColors { get; set; }
    }

    /// <summary>A colour of a gradient at a position between its ends (0 to 1).</summary>
    public class LinearGradientColorPosition
    {
        public LinearGradientColorPosition(Color color, float position)
        {
            Color = color;
            Position = position;
        }

        public Color Color { get; private set; }
        public float Position { get; private set; }
    }
}

namespace ActiproSoftware.UIStudio.Dock
{
    using ActiproSoftware.Drawing;
    using ActiproSoftware.UIStudio.TabStrip;

    public class DockRenderer
    {
    }

    /// <summary>How a tool window joins a dock area.</summary>
    public enum DockOperationType
    {
        AddToDockContainer,
    }

    public class VisualStudio2005DockRenderer : DockRenderer
    {
        public MultiColorLinearGradient DockContainerTitleBarButtonHotBackgroundFill { get; set; }
        public MultiColorLinearGradient DockContainerTitleBarButtonHotPressedBackgroundFill { get; set; }
    }

    /// <summary>Keeps the docking settings of the windows it hosts; the layout is WinForms docking.</summary>
    public class DockManager : Component, ISupportInitialize
    {
        private readonly List<ToolWindow> m_toolWindows = new List<ToolWindow>();

        public DockManager()
        {
        }

        public DockManager(IContainer container)
        {
            if (container != null)
            {
                container.Add(this);
            }
        }

        public ContainerControl HostContainerControl { get; set; }
        public bool ToolWindowsCanBecomeDocuments { get; set; }
        public bool ToolWindowsCanClose { get; set; }
        public bool ToolWindowsCanFloat { get; set; }
        public bool ToolWindowsCanAutoHide { get; set; }
        public bool AutoCreateToolWindowsForLayoutLoad { get; set; }
        public DockRenderer DockRenderer { get; set; }
        public TabStripRenderer TabbedMdiContainerTabStripRenderer { get; set; }
        public TabStripRenderer ToolWindowContainerTabStripRenderer { get; set; }

        /// <summary>Raised when the user drags a tool window to another place.</summary>
        public event EventHandler ToolWindowDragged;

        /// <summary>The tool windows whose DockManager is this one.</summary>
        public IEnumerable<ToolWindow> ToolWindows
        {
            get { return m_toolWindows; }
        }

        internal void Register(ToolWindow window)
        {
            if (!m_toolWindows.Contains(window))
            {
                m_toolWindows.Add(window);
            }
        }

        /// <summary>
        /// The layout: one ToolWindow element per window with its key and docked size. Setting it
        /// gives the windows of those keys their saved sizes.
        /// </summary>
        public XmlDocument ToolWindowLayoutData
        {
            get
            {
                XmlDocument doc = new XmlDocument();
                XmlElement root = doc.CreateElement("ToolWindowLayout");
                doc.AppendChild(root);
                foreach (ToolWindow window in m_toolWindows)
                {
                    XmlElement element = doc.CreateElement("ToolWindow");
                    element.SetAttribute("Key", window.Key);
                    element.SetAttribute("Width", window.DockedSize.Width.ToString());
                    element.SetAttribute("Height", window.DockedSize.Height.ToString());
                    root.AppendChild(element);
                }
                return doc;
            }
            set
            {
                foreach (XmlElement element in value.GetElementsByTagName("ToolWindow"))
                {
                    ToolWindow window = m_toolWindows.Find(w => w.Key == element.GetAttribute("Key"));
                    if (window != null)
                    {
                        window.DockedSize = new Size(int.Parse(element.GetAttribute("Width")), int.Parse(element.GetAttribute("Height")));
                    }
                }
            }
        }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }
    }

    /// <summary>A docked window with a title: a panel that shows its children.</summary>
    public class ToolWindow : Panel
    {
        private DockManager m_dockManager;

        public DockManager DockManager
        {
            get { return m_dockManager; }
            set
            {
                m_dockManager = value;
                if (value != null)
                {
                    value.Register(this);
                }
            }
        }

        public DefaultableBoolean CanClose { get; set; }

        /// <summary>Whether the window may be dragged into the document area (not done by the stand-in).</summary>
        public DefaultableBoolean CanBecomeDocument { get; set; }

        /// <summary>Raised before the window shows: when it is docked into a parent.</summary>
        protected virtual void OnActivating(TabbedMdiWindowEventArgs e)
        {
        }

        /// <summary>Raised once the window is docked into a parent, after OnActivating.</summary>
        protected virtual void OnActivated(TabbedMdiWindowEventArgs e)
        {
        }

        protected override void OnParentChanged(EventArgs e)
        {
            base.OnParentChanged(e);
            if (Parent != null)
            {
                OnActivating(new TabbedMdiWindowEventArgs(this));
                OnActivated(new TabbedMdiWindowEventArgs(this));
            }
        }

        /// <summary>The key the layout data knows the window by.</summary>
        public string Key { get; set; }

        public Image Image { get; set; }

        /// <summary>The size the window takes while docked; the panel takes it too.</summary>
        public Size DockedSize
        {
            get { return Size; }
            set { Size = value; }
        }
    }

    /// <summary>Where a tool window goes when first shown.</summary>
    public enum ToolWindowState
    {
        DockableInsideHost,
        Docked = DockableInsideHost,
        Floating,
        AutoHide,
        TabbedDocument,
    }

    /// <summary>The window that an activation event is about.</summary>
    public class TabbedMdiWindowEventArgs : EventArgs
    {
        public TabbedMdiWindowEventArgs(Control window)
        {
            TabbedMdiWindow = window;
        }

        public Control TabbedMdiWindow { get; private set; }
    }

    /// <summary>Holds tool windows (one shows at a time in the real control; here all are docked).</summary>
    public class ToolWindowContainer : Panel
    {
        public DockManager DockManager { get; set; }

        public ToolWindow SelectedToolWindow { get; set; }

        /// <summary>Closing a container hides it.</summary>
        public void Close()
        {
            Hide();
        }
    }

    /// <summary>Holds tool window containers side by side.</summary>
    public class DockContainerContainer : Panel
    {
        public DockManager DockManager { get; set; }

        public Orientation Orientation { get; set; }

        public ToolWindow SelectedToolWindow { get; set; }
    }
}
