using System;
using System.Windows.Forms;
using System.Drawing;
using System.IO;
using NorleNo.Extensions.Common;
using NorleNo.Extensions.Gde;

namespace BLE_v3_64.Utils
{
	/// <summary>
	///  Represents a context menu item for launching help files based on the passed
	///  in file path.
	/// </summary>
	internal class CyHelpLauncherMenuItem : CyContextMenuItem_v1
	{
		#region Constructors

		// Note: The only constructor is private so that null can be returned
		//       if help file is not found. 
		private CyHelpLauncherMenuItem(string text, Image image, string helpFilePath)
            : base(text, image, true)
		{
            // With the only constructor private, CreateHelpMenuItem is the only way to build an
            // item, and it never passes an empty path.
            if (string.IsNullOrEmpty(helpFilePath))
            {
                throw new ArgumentNullException("Empty file path");
            }

			this.m_helpFilePath = helpFilePath;
		}

		#endregion

		#region Overridden Methods

		public override CyCustErr OnClicked(ICyContextMenuItemArgs_v1 args)
		{
			var retVal = CyCustErr.Ok;

			// Open up the help file
            try
            {
                // Errors from opening the help file are returned as a CyCustErr rather than
                // thrown.
                Help.ShowHelp(null, m_helpFilePath);
            }
            catch (Exception ex)
            {
                string error = String.Format("Error opening API help file for {0} component from menu. Error: {1}",
                                             Text, ex.Message);

                retVal = new CyCustErr(ex, error);
            }

			return retVal;
		}

		#endregion


		#region Class Methods

		/// <summary>
		/// Returns null when the query is null or no help file exists next to the symbol file, so
		/// callers must check the result.
		/// </summary>
		public static CyHelpLauncherMenuItem CreateHelpMenuItem(ICyInstQuery_v1 instQuery)
		{
			// can't construct with null query object
			if (instQuery == null)
			{
				return null;
			}

			// get the path to the help file
            string helpFilePath = GetHelpFilePath(instQuery);

			// if help file doesn't exist, return null
			if (!File.Exists(helpFilePath))
			{
				return null;
			}

			// create help menu item pointing to the help file
			return new CyHelpLauncherMenuItem(ResourceGen.MenuItemOpenApiDocText, null, helpFilePath);
			
		}

		#endregion


        /// <summary>
        /// The help file is expected next to the component's symbol file, named after the component
        /// with a .chm extension.
        /// </summary>
        private static string GetHelpFilePath(ICyInstQuery_v1 instQuery)
		{
			string apiHelpFileName = instQuery.ComponentName + ".chm";
            string symDirPath = Path.GetDirectoryName(instQuery.SymbolFileName);
            return Path.Combine(symDirPath, apiHelpFileName);
		}


		#region Data Member Variables

		private readonly string m_helpFilePath;

		#endregion
	}
}
