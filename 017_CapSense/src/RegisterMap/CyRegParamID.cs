/*
 * Builds a 32-bit parameter ID for a register by packing fields with CyBitUtils.ApplyMask. Bits
 * 0–15 hold the register address, 16–22 the widget index, 23 the affects-CRC flag, 28 the
 * location, 29 writability and 30–31 the size code. A 4-bit CyCrc4 value over the other fields
 * then fills bits 24–27, so it must be computed last.
 */
using System;

namespace CapSense.RegisterMap
{
    public static class CyRegParamID
    {
        private static void SetBits(ref uint paramID, uint value, int startBit, int bitCount)
        {
            paramID = CyBitUtils.ApplyMask(paramID, value, startBit, bitCount);
        }

        private static uint GetOffset(CyRegister reg)
        {
            // Uses the register's address, not its offset within the parent.
            return (uint) reg.Address;
        }

        private static uint GetWidgetId(CyRegister reg)
        {
            CyRegWidgetBase regWidget = reg.Parent as CyRegWidgetBase;
            // Registers whose parent is not a widget group get index 0. So does a widget not found
            // by name, which then shares 0 with the first widget.
            if (regWidget == null)
            {
                // global parameter
                return 0;
            }

            CyWidget widget = regWidget.Widget;
            // Position found by name in the configured widget list.
            int widgetId = regWidget.Parameters.Widgets.FindIndex(w => w.Name == widget.Name);
            if (widgetId < 0)
            {
                return 0;
            }

            return (uint) widgetId;
        }

        private static uint GetAffectsCrc(CyRegister reg)
        {
            return reg.AffectsCrc ? (uint) 1 : 0;
        }

        private static uint GetCrc(ref uint paramID)
        {
            // The entry at index 6 is overwritten by the one at index 7 and the array is cut to
            // seven, so index 6 is left out of the hash. With nibbles ordered from the low end,
            // that entry is the CRC slot, bits 24–27, still zero at this point.
            uint[] nibbles = CyBitUtils.GetNibbles(paramID);
            nibbles[6] = nibbles[7];
            Array.Resize(ref nibbles, 7);

            return CyCrc4.ComputeHash(nibbles);
        }

        private static uint GetLocation(CyRegister reg)
        {
            // Only RAM and flash can be encoded; other locations throw.
            switch (reg.Location)
            {
                case CyERegLocation.Ram:
                    return 0;

                case CyERegLocation.Flash:
                    return 1;

                default:
                    throw new ArgumentException("reg");
            }
        }

        private static uint GetWriteable(CyEAccess access)
        {
            // Only RO and RW can be encoded; any other access throws.
            switch (access)
            {
                case CyEAccess.RO:
                    return 0;

                case CyEAccess.RW:
                    return 1;

                default:
                    throw new ArgumentException("access");
            }
        }

        private static uint GetParamType(CyERegSize regSize)
        {
            // Codes 1, 2 and 3 for 8-, 16- and 32-bit items; other sizes throw.
            switch (regSize)
            {
                case CyERegSize.UInt8:
                    return 1;

                case CyERegSize.UInt16:
                    return 2;

                case CyERegSize.UInt32:
                    return 3;

                default:
                    throw new ArgumentOutOfRangeException("regSize");
            }
        }

        public static uint GetParamID(CyRegister reg)
        {
            uint paramID = 0;

            uint offset = GetOffset(reg);
            SetBits(ref paramID, offset, 0, 16);

            uint widgetId = GetWidgetId(reg);
            SetBits(ref paramID, widgetId, 16, 7);

            uint affectsCrc = GetAffectsCrc(reg);
            SetBits(ref paramID, affectsCrc, 23, 1);

            uint location = GetLocation(reg);
            SetBits(ref paramID, location, 28, 1);

            uint writeable = GetWriteable(reg.HostAccess);
            SetBits(ref paramID, writeable, 29, 1);

            uint paramType = GetParamType(reg.ItemSize);
            SetBits(ref paramID, paramType, 30, 2);

            // Before this step, a global 16-bit RW RAM register at address 0x0010 that does not
            // affect CRC holds 0x0010 | 1<<29 | 2<<30 = 0xA0000010.
            uint crc = GetCrc(ref paramID);
            SetBits(ref paramID, crc, 24, 4);

            return paramID;
        }
    }
}
