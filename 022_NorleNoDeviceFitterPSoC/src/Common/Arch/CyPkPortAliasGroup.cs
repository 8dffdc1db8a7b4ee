/*
 * Holds a named set of port numbers in a read-only wrapper over the caller's list, so later
 * changes to that list show through, plus a start and count range.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace NorleNo.Device.FitterPSoC.Common.Arch
{
    internal class CyPortAliasGroup
    {
        public string Name { get; private set; }
        public IList<int> Ports { get; private set; }

        public CyPortAliasGroup(string name, IList<int> ports)
        {
            Name = name;
            Ports = new ReadOnlyCollection<int>(ports);
        }
    }

    internal class CyPortRange
    {
        public int Start { get; set; }
        public int Count { get; set; }
    }
}
