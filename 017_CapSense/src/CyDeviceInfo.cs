/*
 * Holds the device facts the component needs: block count, CSD version, family flags, gesture
 * support and the high-frequency clock. The constructor sets defaults, and other code overwrites
 * the properties. GetDeviceID and SetDeviceID pack four of the flags into bits 8 to 11 of a 16-bit
 * ID and unpack them again, and GetHwClock and SetHwClock convert the stored clock to and from a
 * value divided by 8.
 */
using System;

namespace CapSense
{
    /// <summary>
    /// Plain settable properties with no validation; a value of -1.0 in HfClkFreq means no clock
    /// frequency was found.
    /// </summary>
    public class CyDeviceInfo
    {
        /// <summary>
        /// Scale factor shared by GetHwClock and SetHwClock.
        /// </summary>
        private const int HFCLK_DIVIDER = 8;

        public int BlockCount
        {
            get;
            set;
        }

        public bool IsCsdV2
        {
            get;
            set;
        }

        public bool IsCsdV2Die
        {
            get;
            set;
        }

        public double HfClkFreq
        {
            get;
            set;
        }

        public bool IsPSoC4S0
        {
            get;
            set;
        }

        public bool IsPSoC4A
        {
            get;
            set;
        }

        public bool IsPSoC4AS3
        {
            get;
            set;
        }

        public bool IsPSoC4IND
        {
            get;
            set;
        }

        public int GetIsxMaxSensors
        {
            get;
            set;
        }

        public bool IsPSoC4100
        {
            get;
            set;
        }

        public bool IsPSoC4200M
        {
            get;
            set;
        }

        public bool IsCsdV2_REF9P6UA_EN
        {
            get;
            set;
        }

        public bool IsGestureSupported
        {
            get;
            set;
        }

        /// <summary>
        /// IsPSoC4IND and GetIsxMaxSensors are not set here, so they start at false and 0.
        /// </summary>
        public CyDeviceInfo()
        {
            this.BlockCount = 1; //default
            this.IsCsdV2 = true; //default
            this.IsCsdV2Die = true; //default
            this.HfClkFreq = -1.0; //default
            this.IsPSoC4S0 = false; //default
            this.IsPSoC4A = false; //default
            this.IsPSoC4AS3 = false; //default
            this.IsPSoC4100 = false; //default
            this.IsPSoC4200M = false; //default
            this.IsCsdV2_REF9P6UA_EN = true;
            this.IsGestureSupported = true; //default
        }

        /// <summary>
        /// Only IsCsdV2, IsPSoC4S0, IsPSoC4A and IsGestureSupported are encoded, at bits 8, 9, 10
        /// and 11 in that order; all other flags and bits stay zero.
        /// </summary>
        public ushort GetDeviceID()
        {
            UInt32 did = 0;
            UInt32 isCsdV2 = Convert.ToUInt32(IsCsdV2);
            did = CyBitUtils.ApplyMask(did, isCsdV2, 8, 1);
            UInt32 isPSoC4S0 = Convert.ToUInt32(IsPSoC4S0);
            did = CyBitUtils.ApplyMask(did, isPSoC4S0, 9, 1);
            UInt32 isPSoC4A = Convert.ToUInt32(IsPSoC4A);
            did = CyBitUtils.ApplyMask(did, isPSoC4A, 10, 1);
            UInt32 isGestureSupported = Convert.ToUInt32(IsGestureSupported);
            did = CyBitUtils.ApplyMask(did, isGestureSupported, 11, 1);
            return (ushort)did;
        }

        /// <summary>
        /// Reads the same four bits that GetDeviceID writes. IsCsdV2Die is taken from the CSD v2
        /// bit because the ID has no bit of its own for it, and all other properties are left
        /// unchanged.
        /// </summary>
        public void SetDeviceID(ushort deviceId)
        {
            UInt32 isCsdV2 = CyBitUtils.GetBitFieldValue(deviceId, 8, 1);
            this.IsCsdV2 = (isCsdV2 == 1);
            this.IsCsdV2Die = (isCsdV2 == 1);
            UInt32 isPSoC4S0 = CyBitUtils.GetBitFieldValue(deviceId, 9, 1);
            this.IsPSoC4S0 = (isPSoC4S0 == 1);
            UInt32 isPSoC4A = CyBitUtils.GetBitFieldValue(deviceId, 10, 1);
            this.IsPSoC4A = (isPSoC4A == 1);
            UInt32 isGestureSupported  = CyBitUtils.GetBitFieldValue(deviceId, 11, 1);
            this.IsGestureSupported = (isGestureSupported == 1);
        }

        public ushort GetHwClock()
        {
            // Math.Round rounds halves to even, so 24004 becomes 3000.5 and then 3000, and
            // SetHwClock turns that back into 24000. The -1.0 value rounds to 0.
            return (ushort)(Math.Round(HfClkFreq / HFCLK_DIVIDER));
        }

        public void SetHwClock(ushort hwClock)
        {
            // Always yields a multiple of 8, so a remainder lost in GetHwClock is not recovered.
            HfClkFreq = HFCLK_DIVIDER * hwClock;
        }
    }
}
