/*
 * Adds a context-menu entry that opens the component's compiled help file. The file sits next to
 * the instance's symbol file and is named after the component with a .chm extension.
 * CreateHelpMenuItem is the only way to build one, and it returns null when the query is null or
 * the file does not exist.
 */
namespace BLE_v2_0.Utils
{
    using NorleNo.Extensions.Common;
    using NorleNo.Extensions.Gde;
    using System;
    using System.Drawing;
    using System.IO;
    using System.Windows.Forms;

    #region Component's Help Classes
    /// <summary>
    /// Component's Help Menu 
    /// </summary>
    internal class CyHelpLauncherMenuItem : CyContextMenuItem_v1
    {
        private const String FILE_EXT_CHM = ".chm";

        private readonly String m_helpFilePath;

        /// <summary>
        /// The constructor is private, so instances come only from CreateHelpMenuItem, which has
        /// already checked that the file exists. An empty path still throws.
        /// </summary>
        private CyHelpLauncherMenuItem(String text, Image image, String helpFilePath)
            : base(text, image, true) /* multiple instances = true */
        {
            if (String.IsNullOrEmpty(helpFilePath))
            {
                throw new ArgumentNullException(@"Empty file path");
            }
            this.m_helpFilePath = helpFilePath;
        }

        public override CyCustErr OnClicked(ICyContextMenuItemArgs_v1 args)
        {
            CyCustErr err = CyCustErr.Ok;
            try
            {
                // An error while opening help is returned as a CyCustErr with a formatted message
                // instead of propagating to the menu host.
                Help.ShowHelp(null, m_helpFilePath);
            }
            catch (Exception ex)
            {
                String message = String.Format(ResourceGen.MenuItemOpenFileErrorFormat, base.Text, ex.Message);
                err = new CyCustErr(ex, message);
            }
            return err;
        }

        public static CyHelpLauncherMenuItem CreateHelpMenuItem(ICyInstQuery_v1 instQuery)
        {
            if (instQuery == null)
            {
                return null;
            }

            String helpFilePath = GetHelpFilePath(instQuery);
            if (!File.Exists(helpFilePath))
            {
                return null;
            }

            return new CyHelpLauncherMenuItem(ResourceGen.MenuItemOpenApiDocText, null, helpFilePath);
        }

        private static String GetHelpFilePath(ICyInstQuery_v1 instQuery)
        {
            // Example: component name "Comp" and symbol file "lib/Comp/Comp.sym" give
            // "lib/Comp/Comp.chm".
            String name = instQuery.ComponentName + FILE_EXT_CHM;
            String dir = Path.GetDirectoryName(instQuery.SymbolFileName);
            return Path.Combine(dir, name);
        }
    }
    #endregion
}
