using System;
using NorleNo.Common.Base;
using System.Collections.Generic;

namespace NorleNo.Extensions.Common
{
    /// <summary>
    /// Misc. Extension progamming utilities.
    /// </summary>
    public static class CyCustUtils
    {
        /// <summary>
        /// Key under which the installed-tools lookup delegate is kept in the application's shared
        /// data repository.
        /// </summary>
        private const string DELEGATE_ID = "987989AB-3DF1-4fe5-ACB2-B1077D6B75F6";

        public static bool IsSourceP4WCO(NorleNo.Extensions.Gde.CyClockData d)
        {
            return CyBasic.StringEqual(d.Id, "238B4C77-851C-44d4-8040-C396F09E3440");
        }

        public static List<CyCustInstalledTool> GetInstalledTools(Guid toolGuid)
        {
            // Calls whatever delegate is stored under DELEGATE_ID. It must have been set before
            // the first call.
            return GetInstalledToolsDelegate(toolGuid);
        }

        internal static CyGetInstalledToolsFunc GetInstalledToolsDelegate
        {
            get { return (CyGetInstalledToolsFunc) ((IDictionary<string, object>)CyApp.Current.DataRepository)[DELEGATE_ID]; }
            set { ((IDictionary<string, object>)CyApp.Current.DataRepository)[DELEGATE_ID] = value; }
        }

        internal delegate List<CyCustInstalledTool> CyGetInstalledToolsFunc(Guid toolGuid);

    }

    /// <summary>
    /// Very simple, packages what we know about an installed tool.
    /// </summary>
    public class CyCustInstalledTool : IComparable<CyCustInstalledTool>
    {
        // use public readonly rather than properties for these immutable values

        public readonly string Name;
        public readonly string ExePath;
        public readonly Version Version;
        public readonly Guid Guid;

        public CyCustInstalledTool(string name, string exePath, Version version, Guid guid)
        {
            Name = name;
            ExePath = exePath;
            Version = version;
            Guid = guid;
        }

        /// <summary>
        /// Returns 1 if other is null. Otherwise compares the guids of this and other.
        /// If equal, compares versions. Otherwise, compares names.
        /// </summary>
        /// <param name="other"></param>
        /// <returns></returns>
        public int CompareTo(CyCustInstalledTool other)
        {
            // A null other sorts before this.
            if (other == null)
            {
                return 1;
            }
            // Tools with the same Guid are ordered by Version. Tools with different Guids are
            // ordered by Name, not by Guid.
            int cmp = this.Guid.CompareTo(other.Guid);
            if (cmp == 0)
            {
                cmp = this.Version.CompareTo(other.Version);
            }
            else
            {
                cmp = this.Name.CompareTo(other.Name);
            }
            return cmp;
        }
    }

}
