/*
 * Adds a context-menu entry that, when clicked, asks CyCustUtils for the installations registered
 * under one tool GUID, sorts them and starts the executable of the last one in sorted order. A
 * missing tool or a failed start comes back as a CyCustErr that names the tool, instead of an
 * exception; success returns CyCustErr.OK.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using NorleNo.Extensions.Common;
using NorleNo.Extensions.Gde;

namespace NorleNo.Toolkit
{
    /// <summary>
    /// A context-menu item that starts an installed tool: the newest installation the IDE
    /// reports for the tool's GUID (CyCustUtils.GetInstalledTools).
    /// </summary>
    public class CyToolLauncherMenuItem : CyContextMenuItem_v1
    {
        /// <summary>The GUID the IDE registers the CySmart tool under.</summary>
        public static readonly Guid CYSMART_TOOL_GUID = new Guid("5E8A3C1D-2B7F-4C59-9A1E-6D0F4B2C8E71");

        private readonly Guid m_toolGuid;
        private readonly string m_toolName;

        /// <summary>
        /// The base item gets null and false; the GUID picks the installations in OnClicked, and
        /// the name appears only in its error messages.
        /// </summary>
        public CyToolLauncherMenuItem(string text, Guid toolGuid, string toolName)
            : base(text, null, false)
        {
            m_toolGuid = toolGuid;
            m_toolName = toolName;
        }

        public static CyToolLauncherMenuItem CreateCySmartMenuItem()
        {
            return new CyToolLauncherMenuItem("Launch CySmart", CYSMART_TOOL_GUID, "CySmart");
        }

        public override CyCustErr OnClicked(ICyContextMenuItemArgs_v1 args)
        {
            List<CyCustInstalledTool> tools = CyCustUtils.GetInstalledTools(m_toolGuid);
            if (tools == null || tools.Count == 0)
            {
                return new CyCustErr("{0} is not installed.", m_toolName);
            }
            // The order comes from CyCustInstalledTool's own comparison, and the last element
            // after sorting is the one started.
            tools.Sort();
            CyCustInstalledTool newest = tools[tools.Count - 1];
            try
            {
                // Any exception from starting the process is caught and wrapped with the tool
                // name.
                Process.Start(newest.ExePath);
            }
            catch (Exception e)
            {
                return new CyCustErr(e, string.Format("{0} could not be started.", m_toolName));
            }
            return CyCustErr.OK;
        }
    }
}
