// Written from its callers (parts 022 and 033: the chip models and the resource report): the resource meter's
// rows, each block type's use of what the device has. Only the members the callers use.
using System.Collections.Generic;

namespace NorleNo.Device.FitLib.Models
{
    /// <summary>How much a row's figure may be out of date when the design changed since the fitter ran.</summary>
    public enum CyStaleFactor
    {
        None,
        Normal,
        Important,
    }

    /// <summary>Whether a row's use is within what the device has.</summary>
    public enum CyUsedResourceLoad
    {
        Load_Within_Limit,
        Load_Exceeds_Limit,
    }

    /// <summary>One row of the resource meter: a kind of resource, how many the design uses of how many.</summary>
    public class CyUsedResourceData
    {
        /// <summary>A row of a count whose limit is not known (Max -1).</summary>
        public CyUsedResourceData(string name, CyUsedResourceCategory category, int used, CyStaleFactor stale)
            : this(name, category, used, -1, stale)
        {
        }

        /// <summary>A row made of the rows under it (SubData).</summary>
        public CyUsedResourceData(string name, CyUsedResourceCategory category, int used, int available,
            List<CyUsedResourceData> subData, CyStaleFactor stale)
            : this(name, category, used, available, stale)
        {
            SubData = subData;
        }

        public CyUsedResourceData(string name, CyUsedResourceCategory category, int used, int available, CyStaleFactor stale)
        {
            Name = name;
            Category = category;
            Used = used;
            Available = available;
            Stale = stale;
        }

        /// <summary>A row given as the share used (0 to 1), e.g. of flash.</summary>
        public CyUsedResourceData(string name, CyUsedResourceCategory category, double fractionUsed, CyStaleFactor stale)
            : this(name, category, (int)System.Math.Round(fractionUsed * 100), 100, stale)
        {
        }

        /// <summary>A row of its rows' totals (each used and available summed), the rows under it.</summary>
        public static CyUsedResourceData CreateSummary(string name, CyUsedResourceCategory category, List<CyUsedResourceData> subData)
        {
            int used = 0, available = 0;
            foreach (CyUsedResourceData d in subData)
            {
                used += System.Math.Max(0, d.Used);
                available += System.Math.Max(0, d.Available);
            }
            return new CyUsedResourceData(name, category, used, available, subData, CyStaleFactor.Normal);
        }

        /// <summary>
        /// The UDB row of the device, its UDB resources' rows under it: the share (of 100) of the most used resource of
        /// those with a limit.
        /// </summary>
        public static CyUsedResourceData CreateUdb(NorleNo.Common.Db.DeviceDb.Catalog.ICyDcDevice device, List<CyUsedResourceData> subData)
        {
            int share = 0;
            foreach (CyUsedResourceData d in subData)
            {
                if (d.Available > 0 && d.Used > 0)
                {
                    share = System.Math.Max(share, (int)System.Math.Ceiling(100.0 * d.Used / d.Available));
                }
            }
            return new CyUsedResourceData("UDB", CyUsedResourceCategory.Lab, share, 100, subData, CyStaleFactor.Normal);
        }

        public string Name { get; private set; }
        public CyUsedResourceCategory Category { get; private set; }
        public int Used { get; private set; }
        public int Available { get; private set; }
        public CyStaleFactor Stale { get; private set; }

        // The names the mapper's report reads them by (-1: not known).
        public string DisplayName { get { return Name; } }
        public int Max { get { return Available; } }
        public List<CyUsedResourceData> SubData { get; private set; } = new List<CyUsedResourceData>();
        public CyUsedResourceLoad Load
        {
            get { return Available >= 0 && Used > Available ? CyUsedResourceLoad.Load_Exceeds_Limit : CyUsedResourceLoad.Load_Within_Limit; }
        }
    }

    /// <summary>The rows of the resource meter, and whether they come from a mapped design.</summary>
    public class CyHardwareResourceUsage
    {
        public CyHardwareResourceUsage(bool hasMappedData, List<CyUsedResourceData> usage)
        {
            HasMappedData = hasMappedData;
            Usage = usage;
        }

        public bool HasMappedData { get; private set; }
        public List<CyUsedResourceData> Usage { get; private set; }
    }
}

namespace NorleNo.Device.FitLib.DesignWideResources
{
    /// <summary>The chip model: what the resource meter shows of the device's blocks.</summary>
    public interface ICyChipModel
    {
        Models.CyHardwareResourceUsage CalculateHardwareResourceUsage();
    }
}
