/*
 * Mutable holder of what one elaboration run tracks: a workspace, registered clients, collected
 * results, a cache-flush flag and the names of changed projects. The constructor starts with no
 * workspace, empty collections and FlushCaches set to true.
 */
using System.Collections.Generic;
using NorleNo.Common.ProjMgmt.Model;

namespace NorleNo.Common.Db.GarreTec
{
    //This represents what we need to know about each project being TOPDESIGN-elaborated.
    internal class CyElabState
    {
        public CyElabState()
        {
            Workspace = null;
            Clients = new List<ICyBGElabClient>();
            ElabResults = new List<CyElabInfo>();
            FlushCaches = true;
            // A HashSet, so adding the same project name twice keeps one entry.
            ChangedPrjNames = new HashSet<string>();
        }

        public HashSet<string> ChangedPrjNames
        {
            get;
            set;
        }
        public LanlaToWrkspc Workspace
        {
            get;
            set;
        }
        public List<ICyBGElabClient> Clients
        {
            get;
            set;
        }
        public List<CyElabInfo> ElabResults
        {
            get;
            set;
        }
        public bool FlushCaches
        {
            get;
            set;
        }
    }
}
