// Stand-in for the Actipro UIStudio docking windows (not served by any registry): a dock manager
// that holds its settings, and tool windows and their containers as plain docked WinForms panels.
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using ActiproSoftware.ComponentModel;

namespace ActiproSoftware.UIStudio.Dock
{
    /// <summary>Keeps the docking settings of the windows it hosts; the layout is WinForms docking.</summary>
    public class DockManager : Component, ISupportInitialize
    {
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
        public DockManager DockManager { get; set; }

        public DefaultableBoolean CanClose { get; set; }

        /// <summary>The size the window takes while docked; the panel takes it too.</summary>
        public Size DockedSize
        {
            get { return Size; }
            set { Size = value; }
        }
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
