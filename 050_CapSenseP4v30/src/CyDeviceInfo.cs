/*
 * Holds what the CapSense code knows about the target device and packs part of it into a 16-bit ID
 * and back. GetDeviceID writes the clock frequency, scaled to one byte, into bits 0-7, the CSD v2
 * flag into bit 8, the PSoC4S0 flag into bit 9 and the PSoC4A flag into bit 10. SetDeviceID reads
 * the same fields back. BlockCount, IsPSoC4100, IsPSoC4200M and IsCsdV2_REF9P6UA_EN are not
 * carried in the ID.
 */
using System;

using NorleNo.Extensions.Common;

namespace CapSense_P4_v3_0
{
    public class CyDeviceInfo
    {
        public CyDeviceInfo()
        {
            // default values
            BlockCount = 1;
            IsCsdV2 = false;
            // -1 means the clock frequency is unknown; GetDeviceID encodes it as byte 0, and
            // SetDeviceID turns byte 0 back into -1.
            HfClkFreq = -1;
            IsPSoC4S0 = false;
            IsPSoC4A = false;
            IsPSoC4100 = false;
            IsPSoC4200M = false;
            IsCsdV2_REF9P6UA_EN = true;
        }

        public int BlockCount { get; set; }
        public bool IsCsdV2 { get; set; }
        public double HfClkFreq { get; set; }
        public bool IsPSoC4S0 { get; set; }
        public bool IsPSoC4A { get; set; }
        public bool IsPSoC4100 { get; set; }
        public bool IsPSoC4200M { get; set; }
        public bool IsCsdV2_REF9P6UA_EN { get; set; }

        public ushort GetDeviceID()
        {
            uint deviceId = 0;

            double hfClkFreq = (this.HfClkFreq > 0) ? this.HfClkFreq : 0.0;
            // Scales kHz to one byte in steps of 250 kHz, for example 48000 becomes
            // 48000*256/64000 = 192. A value of 64000 or more rounds to 256 or above, and the mask
            // on the next line keeps only the low 8 bits, so 64000 encodes as 0.
            uint val = (uint)Math.Round(hfClkFreq * 256 / 64000); // divide it back to 8 bits, convert back to MHz
            uint bitValue = val & 0xFF;
            deviceId = CyBitUtils.ApplyMask(deviceId, bitValue, 0, 8);
            uint val2 = this.IsCsdV2 ? 1U : 0;
            deviceId = CyBitUtils.ApplyMask(deviceId, val2, 8, 1);
            uint val3 = this.IsPSoC4S0 ? 1U : 0;
            deviceId = CyBitUtils.ApplyMask(deviceId, val3, 9, 1);
            uint val4 = this.IsPSoC4A ? 1U : 0;
            deviceId = CyBitUtils.ApplyMask(deviceId, val4, 10, 1);

            return (ushort)deviceId;
        }

        public void SetDeviceID(ushort deviceId)
        {
            uint bitValue = CyBitUtils.GetBitFieldValue(deviceId, 0, 8);
            uint val = bitValue & 0xFF;
            // This reverses the scaling in GetDeviceID, for example byte 192 gives 192*64000/256 =
            // 48000 kHz. Only multiples of 250 kHz come back, so an odd frequency does not survive
            // a round trip exactly.
            double hfClkFreq = val * 64000 / 256; // calculate back to KHz
            this.HfClkFreq = (hfClkFreq > 0) ? Math.Round(hfClkFreq, 2) : -1;
            uint val2 = CyBitUtils.GetBitFieldValue(deviceId, 8, 1);
            this.IsCsdV2 = (val2 == 1);
            uint val3 = CyBitUtils.GetBitFieldValue(deviceId, 9, 1);
            this.IsPSoC4S0 = (val3 == 1);
            uint val4 = CyBitUtils.GetBitFieldValue(deviceId, 10, 1);
            this.IsPSoC4A = (val4 == 1);
        }
    }
}
