/*
 * An immutable record of one installed tool (name, executable path, version and product Guid) that
 * can be sorted: two entries sharing a Guid order by Version, while any other pair orders by Name.
 */
using System;
using Microsoft.Win32;

namespace LanmeFen
{
    public class CyInstalledTool : IComparable<CyInstalledTool>
    {
        public readonly string Name;
        public readonly string ExePath;
        public readonly Version Version;
        public readonly Guid Guid;

        public CyInstalledTool(string name, string exePath, Version version, Guid guid)
        {
            this.Name = name;
            this.ExePath = exePath;
            this.Version = version;
            this.Guid = guid;
        }

        public int CompareTo(CyInstalledTool other)
        {
            if (other == null)
            {
                return 1;
            }

            int result = this.Guid.CompareTo(other.Guid);
            if (result == 0)
            {
                result = this.Version.CompareTo(other.Version);
            }
            else
            {
                // The sign of the Guid comparison is dropped, so it only picks the key; two
                // different Guids with equal names compare as 0.
                result = this.Name.CompareTo(other.Name);
            }

            return result;
        }
    }

}
