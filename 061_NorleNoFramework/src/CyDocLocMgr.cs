// Written from its callers (008's annotation links): takes the user to a location.
using System;
using System.Diagnostics;
using NorleNo.Common.Base;

namespace NorleNo.Framework
{
    public class CyDocLocMgr
    {
        /// <summary>Opens the file or web address the location names with the program the system uses for it.</summary>
        public void GoTo(CyDocLoc loc)
        {
            if (loc == null || string.IsNullOrEmpty(loc.File))
            {
                return;
            }
            Process.Start(new ProcessStartInfo(loc.File) { UseShellExecute = true });
        }

        /// <summary>Goes to the first of the locations (none: nothing).</summary>
        public void GoTo(System.Collections.Generic.IEnumerable<CyDocLoc> locs)
        {
            foreach (CyDocLoc loc in locs)
            {
                GoTo(loc);
                return;
            }
        }
    }

    /// <summary>The messages about web pages.</summary>
    public static class CyBrowserMessages
    {
        public static void CannotOpenWebpage(CyStsMsgMgr msgMgr, string url, string reason)
        {
            msgMgr.WriteLine("Cannot open the web page {0}: {1}", url, reason);
        }
    }
}
