// Written from its callers (part 022: the fitter's EEPROM hex file and API headers, the PSoC 3/5 bitstream, the
// system model's boot query and the resource meter): the design's EEPROM contents as its model gives them.
using System.Collections.Generic;

namespace NorleNo.Device.FitLib.DesignWideResources
{
    /// <summary>The EEPROM data the design puts in the device (the EEPROM model of the design-wide resources).</summary>
    public interface ICyEepromModel
    {
        /// <summary>Whether the data goes into the build's hex file (else the EEPROM is left as it is).</summary>
        bool StoreInHexFile { get; }
        /// <summary>The data, one row of the EEPROM after another.</summary>
        byte[] GetStoredData();
        /// <summary>The data as the hex file's lines (one array each).</summary>
        IEnumerable<byte[]> GetHexLinesData();
    }
}
