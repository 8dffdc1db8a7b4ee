/*
 * Formats config bit sections as text: an array, a short address taken from either a section or an
 * address string, and an init string. The init string's prefix defaults to empty.
 */
using System;
using System.Collections.Generic;
using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Arch;

namespace NorleNo.Device.FitterPSoC.Common.BitStream
{
    interface ICyPkPhysicalBitstream
    {
        string GenerateArray(CyConfigBitsSection sec, String prefix);
        string ShortAddr(CyConfigBitsSection sec);
        string ShortAddr(string addressWithOffset);
        string GetNormalInitString(CyConfigBitsSection sec, IDictionary<string, uint> xdataSections, string prefix = "");
    }
}
