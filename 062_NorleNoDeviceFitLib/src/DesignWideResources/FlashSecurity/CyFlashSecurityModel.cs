// Written from its callers (part 022: the PSoC 3/5 and PSoC 4 resource factories make the family's model, the fitter
// writes protect.hex and the flash protection section from it): the protection level of each flash row.
using System.Collections.Generic;
using System.Globalization;
using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Catalog;

namespace NorleNo.Device.FitLib.DesignWideResources.FlashSecurity
{
    /// <summary>
    /// The flash rows' protection levels: each row's level as the design-wide resources store it (by row number), the
    /// unprotected level where none is stored. In the device the levels are packed into bytes, each row's the bit
    /// pattern the device's table gives its level, lowest bits first; a flash array's rows make one line.
    /// </summary>
    public class CyFlashSecurityModel : CyResourceModel
    {
        public CyFlashSecurityModel(ICyResourceModelMgr dwrMgr)
            : base(dwrMgr)
        {
        }

        public override CyResourceType ResourceType
        {
            get { return CyResourceType.FLASH_SECURITY; }
        }

        /// <summary>The number of flash rows of the selected device; 0 without one.</summary>
        public uint RowCount
        {
            get
            {
                ICyDcDevice device = DWRMgr == null ? null : DWRMgr.SelectedDevice;
                if (device == null || device.DeviceParams == null || device.DeviceParams.FlashRowSizeBytes == 0)
                {
                    return 0;
                }
                return CyDcUtils.GetMemSizeInBytes(device, CyDevCatRsc.Flash) / device.DeviceParams.FlashRowSizeBytes;
            }
        }

        /// <summary>The level of each row from startIndex to endIndex: the stored one, else unprotected.</summary>
        protected virtual Dictionary<uint, CyFlashProtectionLevel> GetProtectionLevels(uint startIndex, uint endIndex)
        {
            CyDictionary<string, CyResourceEntry> data = GetStoredData(CyResourceDWRKey.FlashSecurity);
            var levels = new Dictionary<uint, CyFlashProtectionLevel>();
            for (uint row = startIndex; row <= endIndex; row++)
            {
                CyResourceEntry entry;
                CyFlashProtectionLevel level = CyFlashProtectionLevel.Unprotected;
                if (data.TryGetValue(row.ToString(CultureInfo.InvariantCulture), out entry))
                {
                    System.Enum.TryParse(entry.GetValueAs<string>(), out level);
                }
                levels.Add(row, level);
            }
            return levels;
        }

        /// <summary>The level of each row of the device (as the family reads them).</summary>
        public IDictionary<uint, CyFlashProtectionLevel> GetProtectionLevels()
        {
            uint rows = RowCount;
            return rows == 0 ? new Dictionary<uint, CyFlashProtectionLevel>() : GetProtectionLevels(0, rows - 1);
        }

        /// <summary>Stores the row's level (the unprotected level as no entry).</summary>
        public void SetProtectionLevel(uint row, CyFlashProtectionLevel level)
        {
            CyDictionary<string, CyResourceEntry> data = GetStoredData(CyResourceDWRKey.FlashSecurity);
            string key = row.ToString(CultureInfo.InvariantCulture);
            if (level == CyFlashProtectionLevel.Unprotected)
            {
                data.Remove(key);
            }
            else
            {
                data[key] = new CyResourceEntry(level.ToString());
            }
            SetDataInDWRMgr(CyResourceDWRKey.FlashSecurity, data, null);
            OnModelChanged(System.EventArgs.Empty);
        }

        /// <summary>
        /// The packed levels, one array per flash array of the device (each row's pattern from the device's table, rows
        /// in order from the lowest bits up); nothing without a device or a table.
        /// </summary>
        public IEnumerable<byte[]> GetHexLinesData()
        {
            var lines = new List<byte[]>();
            uint rows = RowCount;
            if (rows == 0)
            {
                return lines;
            }
            CyDcDeviceParams param = DWRMgr.SelectedDevice.DeviceParams;
            IDictionary<CyFlashProtectionLevel, string> table = param.FlashProtection;
            string unprotected;
            if (table == null || !table.TryGetValue(CyFlashProtectionLevel.Unprotected, out unprotected) || unprotected.Length == 0)
            {
                return lines;
            }
            int width = unprotected.Length;
            uint rowsPerLine = param.FlashArraySizeBytes == 0 ? rows : System.Math.Max(1u, param.FlashArraySizeBytes / param.FlashRowSizeBytes);
            Dictionary<uint, CyFlashProtectionLevel> levels = GetProtectionLevels(0, rows - 1);
            for (uint first = 0; first < rows; first += rowsPerLine)
            {
                uint count = System.Math.Min(rowsPerLine, rows - first);
                var line = new byte[(count * width + 7) / 8];
                for (uint i = 0; i < count; i++)
                {
                    CyFlashProtectionLevel level;
                    string pattern;
                    if (!levels.TryGetValue(first + i, out level) || !table.TryGetValue(level, out pattern))
                    {
                        pattern = unprotected;
                    }
                    int value = System.Convert.ToInt32(pattern, 2);
                    long bit = (long)i * width;
                    line[bit / 8] |= (byte)(value << (int)(bit % 8));
                }
                lines.Add(line);
            }
            return lines;
        }
    }
}
