using System;
using System.ComponentModel;

namespace CapSense_P4_v3_0
{
    /// <summary>
    /// Site of the widget tab's property grid: no container and no design mode, so the grid runs
    /// as at run time; it offers no services of its own.
    /// </summary>
    public class CyPropertySite : ISite
    {
        public IComponent Component { get { return null; } }
        public IContainer Container { get { return null; } }
        public bool DesignMode { get { return false; } }
        public string Name { get; set; }

        public object GetService(Type serviceType)
        {
            return null;
        }
    }
}
