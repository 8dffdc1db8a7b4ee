/*
 * Supplies flash protection levels per row, taking them from the referenced bootloader's hex file
 * when the project builds as BOOTLOADABLE. If the bootloader data is valid and the hex file reads
 * without error, the packed protection bytes are decoded into a row-to-level map and padded with
 * KNL up to endIndex. Any failure along that path falls back to the base model's levels.
 */
using System.Collections.Generic;
using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Catalog;
using NorleNo.Common.ProjMgmt.Model;
using NorleNo.Device.FitLib.DesignWideResources.FlashSecurity;
using NorleNo.Device.FitterPSoC.Common.DesignWideResources.Systems;

namespace NorleNo.Device.FitterPSoC.Common.DesignWideResources.FlashSecurity
{
    internal class CyPkFlashSecurityModel : CyFlashSecurityModel
    {
        public CyPkFlashSecurityModel(ICyResourceModelMgr dwrMgr)
            : base(dwrMgr)
        {
        }

        protected override Dictionary<uint, CyFlashProtectionLevel> GetProtectionLevels(uint startIndex, uint endIndex)
        {
            var proj = DWRMgr.GetOwningProject<LanlaToProjectPSoCExe>();
            if (proj != null && proj.BuildVariation == DralaLixProjectVariation.BOOTLOADABLE)
            {
                var btldr = CyBootloaderDataMonitor.GetBootloaderData(proj);
                if (btldr != null && btldr.IsValid)
                {
                    CyErr err;
                    var pathUtil = CyApp.GetCurrentApp().PathUtil;
                    CyPsocHexFile hex = null;
                    var hexFile = pathUtil.CreateCanonical(btldr.HexFile, btldr.AnchorDir, out err);
                    if (err.IsOk)
                    {
                        err = CyPsocHexFile.Read(hexFile, out hex);
                    }
                    if (err.IsOk)
                    {

                        Dictionary<uint, CyFlashProtectionLevel> levels;
                        var wasValid = GetProtectionDataFromHex(hex.FlashProtectData, out levels);
                        if (wasValid)
                        {
                            // Decoded rows start at 0 and are contiguous, so Count is always the
                            // next free row; e.g. 8 decoded rows and endIndex 11 add rows 8 to 11
                            // as KNL.
                            while (levels.Count <= endIndex)
                            {
                                levels.Add((uint) levels.Count, CyFlashProtectionLevel.KNL);
                            }
                            return levels;
                        }
                    }
                }
            }
            return base.GetProtectionLevels(startIndex, endIndex);
        }

        /// <summary>
        /// Splits each byte, low bits first, into fields as wide as the device's KNL bit string and
        /// matches each field's binary text against the device's level table. Returns false,
        /// leaving a partial map, at the first field that matches no level; e.g. with 2-bit
        /// strings, byte 0xE4 yields fields 00, 01, 10 and 11 for four consecutive rows.
        /// </summary>
        private bool GetProtectionDataFromHex(byte[] data, out Dictionary<uint, CyFlashProtectionLevel> levels)
        {
            levels = new Dictionary<uint, CyFlashProtectionLevel>();
            var protection = DWRMgr.SelectedDevice.DeviceParams.FlashProtection;
            int length = protection[CyFlashProtectionLevel.KNL].Length;
            int mask = (1 << length) - 1;
            var rlookup = new Dictionary<string, CyFlashProtectionLevel>();
            foreach (var pair in protection)
            {
                rlookup.Add(pair.Value, pair.Key);
            }

            uint row = 0;
            foreach (var b in data)
            {
                for (int i = 0; i < 8; i += length)
                {
                    int val = (b >> i) & mask;
                    string binary = "";
                    // Bits are written most significant first, so a field value of 1 becomes "01"
                    // when the width is 2.
                    for (int j = length - 1; j >= 0; j--)
                    {
                        binary += ((val >> j) & 1) == 1 ? "1" : "0";
                    }

                    CyFlashProtectionLevel level;
                    var isPairValid = rlookup.TryGetValue(binary, out level);
                    if (isPairValid)
                    {
                        levels.Add(row++, level);
                    }
                    else
                    {
                        return false;
                    }
                }
            }
            return true;
        }
    }
}
