// Written from its callers (the PSoC 3/5 resource factory makes it for a device with EEPROM; the fitter writes
// eeprom.hex and starts the EEPROM from it, the system model and the resource meter ask whether it is used): the
// contents the design puts in the device's EEPROM. The design-wide resources store them under the section Eeprom:
// whether they go into the build's hex file, and each row the user filled (by row number, its bytes in hex).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Catalog;

namespace NorleNo.Device.FitLib.DesignWideResources.EEPROM
{
    public class CyEepromModel : CyResourceModel, ICyEepromModel
    {
        private const string StoreInHexFileKey = "StoreInHexFile";

        public CyEepromModel(ICyResourceModelMgr dwrMgr)
            : base(dwrMgr)
        {
        }

        public override CyResourceType ResourceType
        {
            get { return CyResourceType.EEPROM; }
        }

        public override string ResourceLocalizedName
        {
            get { return "EEPROM"; }
        }

        /// <summary>The EEPROM's bytes (the device's size, in kilobytes in the catalog); 0 without one.</summary>
        public int Size
        {
            get
            {
                ICyDcDevice device = DWRMgr == null ? null : DWRMgr.SelectedDevice;
                return device != null && device.HasResource(CyDevCatRsc.EepromSize) ? (int)CyDcUtils.GetMemSizeInBytes(device, CyDevCatRsc.EepromSize) : 0;
            }
        }

        /// <summary>The bytes of a row (the device's EEPROM row; 16 where the device gives none).</summary>
        public int RowSize
        {
            get
            {
                ICyDcDevice device = DWRMgr == null ? null : DWRMgr.SelectedDevice;
                int size = device != null && device.DeviceParams != null ? device.DeviceParams.EepromRowSizeBytes : 0;
                return size > 0 ? size : 16;
            }
        }

        public int RowCount
        {
            get { return (Size + RowSize - 1) / RowSize; }
        }

        public bool StoreInHexFile
        {
            get
            {
                CyResourceEntry entry;
                bool store;
                return GetStoredData(CyResourceDWRKey.Eeprom).TryGetValue(StoreInHexFileKey, out entry) && bool.TryParse(entry.Value, out store) && store;
            }
            set
            {
                CyDictionary<string, CyResourceEntry> data = GetStoredData(CyResourceDWRKey.Eeprom);
                data[StoreInHexFileKey] = new CyResourceEntry(value.ToString());
                SetDataInDWRMgr(CyResourceDWRKey.Eeprom, data, null);
                OnModelChanged(EventArgs.Empty);
            }
        }

        /// <summary>The row's bytes: the stored ones, zeros where the user gave none.</summary>
        public byte[] GetRow(int row)
        {
            var bytes = new byte[RowSize];
            CyResourceEntry entry;
            if (GetStoredData(CyResourceDWRKey.Eeprom).TryGetValue(row.ToString(CultureInfo.InvariantCulture), out entry))
            {
                byte[] stored;
                if (TryParseRow(entry.Value, out stored))
                {
                    Array.Copy(stored, bytes, Math.Min(stored.Length, bytes.Length));
                }
            }
            return bytes;
        }

        /// <summary>Stores the row's bytes, given in hex ("00 1F ..."); refused when the text is not up to a row of bytes.</summary>
        public CyErr SetRow(int row, string text)
        {
            byte[] bytes;
            if (row < 0 || row >= RowCount)
            {
                return new CyErr("The EEPROM has no row {0}.", row);
            }
            if (!TryParseRow(text, out bytes) || bytes.Length > RowSize)
            {
                return new CyErr("A row is up to {0} bytes in hex, such as \"00 1F A5\".", RowSize);
            }
            CyDictionary<string, CyResourceEntry> data = GetStoredData(CyResourceDWRKey.Eeprom);
            string key = row.ToString(CultureInfo.InvariantCulture);
            if (bytes.All(b => b == 0))
            {
                data.Remove(key);
            }
            else
            {
                data[key] = new CyResourceEntry(FormatRow(bytes));
            }
            SetDataInDWRMgr(CyResourceDWRKey.Eeprom, data, null);
            OnModelChanged(EventArgs.Empty);
            return CyErr.Ok;
        }

        public static string FormatRow(byte[] bytes)
        {
            return string.Join(" ", bytes.Select(b => b.ToString("X2", CultureInfo.InvariantCulture)));
        }

        private static bool TryParseRow(string text, out byte[] bytes)
        {
            var list = new List<byte>();
            bytes = null;
            foreach (string part in (text ?? string.Empty).Split(new[] { ' ', ',' }, StringSplitOptions.RemoveEmptyEntries))
            {
                byte b;
                if (!byte.TryParse(part, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out b))
                {
                    return false;
                }
                list.Add(b);
            }
            bytes = list.ToArray();
            return true;
        }

        /// <summary>The whole EEPROM, row after row.</summary>
        public byte[] GetStoredData()
        {
            var data = new List<byte>();
            for (int row = 0; row < RowCount; row++)
            {
                data.AddRange(GetRow(row));
            }
            return data.Take(Size).ToArray();
        }

        /// <summary>The EEPROM as the hex file's lines: a row each.</summary>
        public IEnumerable<byte[]> GetHexLinesData()
        {
            for (int row = 0; row < RowCount; row++)
            {
                yield return GetRow(row);
            }
        }
    }
}
