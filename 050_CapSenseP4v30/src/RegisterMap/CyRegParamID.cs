using System;

namespace CapSense_P4_v3_0.RegisterMap
{
    /// <summary>
    /// Packs and unpacks 32-bit parameter IDs that carry a CRC4 check nibble.
    /// </summary>
    public static class CyRegParamID
    {
        /// <summary>
        /// Sets the specified bits to value.
        /// </summary>
        /// <param name="paramID">ParamID reference.</param>
        /// <param name="value">Value of the bits range.</param>
        /// <param name="startBit">Start bit index.</param>
        /// <param name="bitCount">Number of bits.</param>
        private static void SetBits(ref uint paramID, uint value, int startBit, int bitCount)
        {
            paramID = CyBitUtils.ApplyMask(paramID, value, startBit, bitCount);
        }

        /// <summary>
        /// Gets the 16-bit parameter nibble.
        /// </summary>
        /// <param name="reg">Register</param>
        /// <returns>16-bit offset</returns>
        /// <remarks>
        /// Important! This implementation holds for the current FW that uses 8-bit registers.
        /// For 16- and 32-bit registers the offset should be calculated in different way.
        /// </remarks>
        private static uint GetOffset(CyRegister reg)
        {
            return (uint)reg.Address;
        }

        /// <summary>
        /// Gets the 7-bit widget nibble.
        /// </summary>
        /// <param name="reg">Register.</param>
        /// <returns>7-bit widget ID.</returns>
        private static uint GetWidgetId(CyRegister reg)
        {
            CyRegWidgetBase widget = reg.Parent as CyRegWidgetBase;
            if (widget == null)
            {
                return 0;
            }
            CyWidget wd = widget.Widget;
            // Widgets are matched by name, so the ID is the widget's position in
            // Parameters.Widgets. The ID field is 7 bits wide, and SetBits is passed a width of 7.
            int index = widget.Parameters.Widgets.FindIndex(delegate(CyWidget w) 
            {
                return w.Name == wd.Name;
            });
            if (index < 0)
            {
                return 0;
            }
            return (uint)index;
        }

        /// <summary>
        /// Gets the Affect CRC flag.
        /// </summary>
        /// <param name="reg">Register.</param>
        /// <returns>1u if the register affects CRC; 0u if it doesn't.</returns>
        /// <remarks>
        /// Currently CRC is affected by all RAM widget registers exept for the
        /// register containing a CRC value itself.
        /// </remarks>
        private static uint GetAffectsCrc(CyRegister reg)
        {
            // Only registers whose direct parent is a RAM widget group can affect the CRC. Flash
            // and common registers always yield 0.
            CyRegRamWidget regWD = reg.Parent as CyRegRamWidget;
            if (regWD == null)
            {
                return 0;
            }
            if (regWD.HasCrc && reg.Name == regWD.Crc.Name)
            {
                return 0u;
            }
            return 1u;
        }

        /// <summary>
        /// Gets the 4-bit CRC nibble.
        /// </summary>
        /// <param name="paramID">Parameter ID reference.</param>
        /// <returns>CRC value.</returns>
        private static uint GetCrc(ref uint paramID)
        {
            uint[] nibbles = CyBitUtils.GetNibbles(paramID);
            nibbles[6] = nibbles[7];
            Array.Resize<uint>(ref nibbles, 7);
            return CyCrc4.ComputeHash(nibbles);
        }

        private static uint GetLocation(CyRegister reg)
        {
            switch (reg.Location)
            {
                case CyERegLocation.Ram:
                    return 0u;
                case CyERegLocation.Flash:
                    return 1u;
                default:
                    throw new ArgumentException("reg");
            }
        }

        private static uint GetWriteable(CyEAccess access)
        {
            switch (access)
            {
                case CyEAccess.RO:
                    return 0u;
                case CyEAccess.RW:
                    return 1u;
                default:
                    throw new ArgumentException("access");
            }
        }

        private static uint GetParamType(CyERegSize regSize)
        {
            switch (regSize)
            {
                case CyERegSize.UInt8:
                    return 1u;
                case CyERegSize.UInt16:
                    return 2u;
                case CyERegSize.UInt32:
                    return 3u;
                default:
                    throw new ArgumentOutOfRangeException("regSize");
            }
        }

        /// <summary>
        /// Gets the 32-bit Parameter ID.
        /// </summary>
        /// <param name="reg">Register.</param>
        /// <returns>Parameter ID.</returns>
        /// <remarks>
        /// Bits description:
        /// - Bits [0..15]    Parameter Offset (within combined RAM or Flash space).
        /// - Bits [16..22]   Widget ID (0-127). 
        /// -                 127 corresponds to Common parameter space.
        /// -                 0-126 corresponds to sensing widget: Button, Matrix Button, 
        /// -                 Slider, 2D Touch Pad, Proximity sensor, ... 
        /// - Bit  [23]       Affect CRC (1 – the parameter will be included in the CRC calculation, 
        ///                   0 – if parameter not included in the CRC calculation).
        /// - Bits [24..27]   CRC4 to provide error detection on the entire ID field.
        /// - Bit  [28]       Location (0 – RAM, 1 – Flash).
        /// - Bit  [29]       Read/Write (0 - Read-only parameter, 1- Read/Writeable).
        /// - Bit  [30..31]   Parameter type (1 - uint8, 2 – uint16, 3 – uint32).
        /// </remarks>
        public static uint GetParamID(CyRegister reg)
        {
            uint paramID = 0;

            // Only the low 16 bits are kept, so any address at or above 0x10000 would alias.
            uint offset = GetOffset(reg);
            SetBits(ref paramID, offset, 0, 16);

            uint widget = GetWidgetId(reg);
            SetBits(ref paramID, widget, 16, 7);

            uint affectCrc = GetAffectsCrc(reg);
            SetBits(ref paramID, affectCrc, 23, 1);

            uint location = GetLocation(reg);
            SetBits(ref paramID, location, 28, 1);

            uint writable = GetWriteable(reg.HostAccess);
            SetBits(ref paramID, writable, 29, 1);

            uint paramType = GetParamType(reg.ItemSize);
            SetBits(ref paramID, paramType, 30, 2);

            uint crc = GetCrc(ref paramID);
            SetBits(ref paramID, crc, 24, 4);
            
            return paramID;
        }
    }
}
