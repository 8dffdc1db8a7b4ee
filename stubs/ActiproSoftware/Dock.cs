// Stand-in for the Actipro UIStudio docking windows: a tool window is a tab page of its container
// (a tab control docked at a side of the host); the manager knows its tool windows and saves and
// restores their docked sizes as layout XML. No floating, auto-hide or dragging.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;

namespace ActiproSoftware.Drawing
{
    /// <summary>A gradient fill description; the stand-in draws with the WinForms look.</summary>
    public class MultiColorLinearGradient
    {
        public float Angle { get; set; }
        public Color StartColor { get; set; }
        public Color EndColor { get; set; }
    }
}

namespace ActiproSoftware.UIStudio.Dock
{
    using ActiproSoftware.Drawing;
    using ActiproSoftware.UIStudio.TabStrip;

    public class DockRenderer
    {
    }

    public class VisualStudio2005DockRenderer : DockRenderer
    {
        public MultiColorLinearGradient DockContainerTitleBarButtonHotBackgroundFill { get; set; }
        public MultiColorLinearGradient DockContainerTitleBarButtonHotPressedBackgroundFill { get; set; }
    }

    public class DockManager : Component, ISupportInitialize
    {
        private readonly List<ToolWindow> m_toolWindows = new List<ToolWindow>();

        public DockManager() { }

        public DockManager(IContainer container)
        {
            container.Add(this);
        }

        public bool AutoCreateToolWindowsForLayoutLoad { get; set; }
        public DockRenderer DockRenderer { get; set; }
        public Control HostContainerControl { get; set; }
        public TabStripRenderer TabbedMdiContainerTabStripRenderer { get; set; }
        public TabStripRenderer ToolWindowContainerTabStripRenderer { get; set; }
        public bool ToolWindowsCanAutoHide { get; set; }
        public bool ToolWindowsCanClose { get; set; }
        public bool ToolWindowsCanFloat { get; set; }

        /// <summary>Raised when the user drags a tool window to another place.</summary>
        public event EventHandler ToolWindowDragged;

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

        public void BeginInit() { }
        public void EndInit() { }
    }

    /// <summary>A tool window: one tab of the container it is added to.</summary>
    public class ToolWindow : TabPage
    {
        private DockManager m_dockManager;

        public string Key { get; set; }
        public Image Image { get; set; }

        /// <summary>The size the window takes when docked; its container follows it.</summary>
        public Size DockedSize { get; set; }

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
    }

    /// <summary>Holds tool windows as tabs, docked at one side of the host.</summary>
    public class ToolWindowContainer : TabControl
    {
        public DockManager DockManager { get; set; }
    }
}
