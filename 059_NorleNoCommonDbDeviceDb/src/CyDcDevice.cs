// Written from its callers (part 053): the device catalog's view of one device, of which the
// catalog assembly is absent. Only the members the callers use.
using System.Collections.Generic;

namespace NorleNo.Common.Db.DeviceDb.Catalog
{
    /// <summary>A device of the catalog, handed in by the program that looked it up.</summary>
    public interface ICyDcDevice
    {
        ICyDcDeviceParams DeviceParams { get; }
        bool IsPSoC3 { get; }
        bool IsPSoC5 { get; }
        CyDcResource GetResource(CyDevCatRsc rsc);
    }

    /// <summary>The device's architecture parameters.</summary>
    public interface ICyDcDeviceParams
    {
        /// <summary>Flash bytes per ECC byte; 0 when the device has no ECC.</summary>
        uint FlashEccRatio { get; }
        uint FlashRowSizeBytes { get; }
        /// <summary>Each protection level's bit pattern for one flash row, e.g. "00".</summary>
        IDictionary<CyFlashProtectionLevel, string> FlashProtection { get; }
    }

    /// <summary>A catalog resource value.</summary>
    public class CyDcResource
    {
        public CyDcResource(double value)
        {
            DoubleValue = value;
        }

        public double DoubleValue { get; private set; }
    }

    /// <summary>Catalog resource names.</summary>
    public enum CyDevCatRsc
    {
        /// <summary>Flash size in kilobytes.</summary>
        Flash,
    }

    public enum CyFlashProtectionLevel
    {
        Unprotected,
    }

    public static class CyDcUtils
    {
        /// <summary>A memory resource (held in kilobytes) in bytes.</summary>
        public static uint GetMemSizeInBytes(ICyDcDevice dev, CyDevCatRsc rsc)
        {
            return (uint)(dev.GetResource(rsc).DoubleValue * 1024);
        }

        /// <summary>True for the PSoC 3 and PSoC 5 architectures.</summary>
        public static bool IsP35(ICyDcDevice dev)
        {
            return dev.IsPSoC3 || dev.IsPSoC5;
        }
    }
}
