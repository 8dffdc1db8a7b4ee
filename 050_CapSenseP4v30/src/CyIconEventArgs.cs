/*
 * Event data that carries one System.Drawing.Icon, set by the constructor and not settable from
 * outside the class.
 */
using System;
using System.Runtime.CompilerServices;
using System.Xml.Serialization;

namespace CapSense_P4_v3_0
{
    #region CyIconEventArgs
    public class CyIconEventArgs : EventArgs
    {
        public System.Drawing.Icon Icon { get; private set; }
        public CyIconEventArgs(System.Drawing.Icon icon)
        {
            Icon = icon;
        }
    }
    #endregion
}
