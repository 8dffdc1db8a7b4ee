/*
 * Small static helpers that map project flags and settings to a symbol type, a filter sensor kind
 * and sensing-mode support, plus an index list from GenerateDiplexIndexes.
 */
using NorleNo.Extensions.Common;

namespace CapSense
{
    public static class CyCsUtils
    {
        public static CyESymbolType GetSymbolType(bool hasCapSense, bool hasAdc, bool hasMagSense, bool isP4)
        {
            //Note: CapSense component symbol is used on DO THE RIGHT THING choice
            if (hasCapSense)
            {
                // MagSense takes precedence over ADC, and with no flags set the result is still
                // CapSense.
                return hasMagSense ? CyESymbolType.Senzei :
                        hasAdc ? CyESymbolType.CapSense_ADC : CyESymbolType.CapSense;
            }
            else
            {
                return hasMagSense ? CyESymbolType.MagSense :
                        hasAdc ? CyESymbolType.ADC : CyESymbolType.CapSense;
            }
        }

        /// <summary>
        /// Only Proximity widgets map to the Proximity kind; every other widget type is Regular.
        /// </summary>
        public static CyESensorProxKind GetFilterSensorType(CyEWidgetType type)
        {
            switch (type)
            {
                case CyEWidgetType.Proximity:
                    return CyESensorProxKind.Proximity;
                default:
                    return CyESensorProxKind.Regular;
            }
        }

        /// <summary>
        /// Returns 2*count entries: first 0..count-1 in order, then every index again, grouped by
        /// remainder mod 3. For example, count 5 gives 0,1,2,3,4 then 0,3,1,4,2, and count 0 gives
        /// an empty array.
        /// </summary>
        public static int[] GenerateDiplexIndexes(int count)
        {
            var indexes = new int[2 * count];

            for (int i = 0; i < count; i++)
            {
                indexes[i] = i;
            }

            int counter = count;
            for (int j = 0; j <= 2; j++)
            {
                int i = j;
                while (i < count)
                {
                    indexes[counter] = i;
                    counter++;
                    i = i + 3;
                }
            }

            return indexes;
        }

        public static bool IsSenseModeSupportedByDevice(CyToolQuery toolQuery, CyESensingMode mode)
        {
            switch (mode)
            {
                case CyESensingMode.CSD:
                    return toolQuery.IsCsdSupported;
                case CyESensingMode.CSX:
                    return toolQuery.IsCsxSupported;
                case CyESensingMode.ISX:
                    return toolQuery.IsIsxSupportedByDevice;
                // Any other mode is reported as unsupported.
                default:
                    return false;
            }
        }
    }
}
