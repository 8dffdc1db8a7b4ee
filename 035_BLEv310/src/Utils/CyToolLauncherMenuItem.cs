using System;
using System.Diagnostics;
using System.IO;
using NorleNo.Extensions.Common;
using NorleNo.Extensions.Gde;

namespace BLE_v3_10.Utils
{
    /// <summary>
    /// Context menu item that starts an external tool (the CySmart BLE host tool) from the
    /// design tools' bin folder.
    /// </summary>
    internal class CyToolLauncherMenuItem : CyContextMenuItem_v1
    {
        public const string CYSMART_EXE = "CySmart.exe";

        private readonly string m_toolPath;

        private CyToolLauncherMenuItem(string text, string toolPath)
            : base(text, null, true)
        {
            m_toolPath = toolPath;
        }

        public string ToolPath
        {
            get { return m_toolPath; }
        }

        public static CyToolLauncherMenuItem CreateCySmartMenuItem()
        {
            return new CyToolLauncherMenuItem("Launch CySmart",
                Path.Combine(AppDomain.CurrentDomain.BaseDirectory, CYSMART_EXE));
        }

        public override CyCustErr OnClicked(ICyContextMenuItemArgs_v1 args)
        {
            try
            {
                Process.Start(m_toolPath);
            }
            catch (Exception ex)
            {
                return new CyCustErr(ex, String.Format("Error starting {0}: {1}", m_toolPath, ex.Message));
            }
            return CyCustErr.Ok;
        }
    }
}
