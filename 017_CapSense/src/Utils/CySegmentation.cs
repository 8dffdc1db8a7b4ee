/*
 * Maps a device part number to the maximum number of ISX sensors it supports, using a fixed table
 * of exact part-number strings. A part that is not listed gets 0.
 */
using NorleNo.Extensions.Gde;
using NorleNo.Extensions.Common;

using CapSense.Utils;

namespace CapSense.Utils
{
    class CySegmentation
    {
        /// <summary>
        /// The match is exact and case-sensitive: a part number with different case or extra
        /// spaces, or null, matches no case and returns 0.
        /// </summary>
        public static int GetIsxMaxSensorsByPartNumber(string partNumber)
        {
            // Remains 0 for any part not listed below, so callers see unsupported parts as having
            // no ISX sensors.
            int maxSensors = 0;

            switch (partNumber)
            {
                // The 4724 and 4744 families share 2 for their S402 and S401 variants; the four
                // families differ mainly in the S403, S412 and S411 entries.
                case "CY8C4724FNI-S402":
                    {
                        maxSensors = 2;
                        break;
                    }
                case "CY8C4724LQI-S401":
                    {
                        maxSensors = 2;
                        break;
                    }
                case "CY8C4724AZI-S403":
                    {
                        maxSensors = 8;
                        break;
                    }
                case "CY8C4724FNI-S412":
                    {
                        maxSensors = 8;
                        break;
                    }
                case "CY8C4724LQI-S411":
                    {
                        maxSensors = 7;
                        break;
                    }
                case "CY8C4724AZI-S413":
                    {
                        maxSensors = 16;
                        break;
                    }
                // The 4725 entries (4, 4, 8, 8, 7, 16) match the 4745 entries below one for one.
                case "CY8C4725FNI-S402":
                    {
                        maxSensors = 4;
                        break;
                    }
                case "CY8C4725LQI-S401":
                    {
                        maxSensors = 4;
                        break;
                    }
                case "CY8C4725AZI-S403":
                    {
                        maxSensors = 8;
                        break;
                    }
                case "CY8C4725FNI-S412":
                    {
                        maxSensors = 8;
                        break;
                    }
                case "CY8C4725LQI-S411":
                    {
                        maxSensors = 7;
                        break;
                    }
                case "CY8C4725AZI-S413":
                    {
                        maxSensors = 16;
                        break;
                    }
                // Within the 4744 family, the S403, S412 and S411 variants all allow 4 sensors.
                case "CY8C4744FNI-S402":
                    {
                        maxSensors = 2;
                        break;
                    }
                case "CY8C4744LQI-S401":
                    {
                        maxSensors = 2;
                        break;
                    }
                case "CY8C4744AZI-S403":
                    {
                        maxSensors = 4;
                        break;
                    }
                case "CY8C4744FNI-S412":
                    {
                        maxSensors = 4;
                        break;
                    }
                case "CY8C4744LQI-S411":
                    {
                        maxSensors = 4;
                        break;
                    }
                case "CY8C4744AZI-S413":
                    {
                        maxSensors = 16;
                        break;
                    }
                case "CY8C4745FNI-S402":
                    {
                        maxSensors = 4;
                        break;
                    }
                case "CY8C4745LQI-S401":
                    {
                        maxSensors = 4;
                        break;
                    }
                case "CY8C4745AZI-S403":
                    {
                        maxSensors = 8;
                        break;
                    }
                case "CY8C4745FNI-S412":
                    {
                        maxSensors = 8;
                        break;
                    }
                case "CY8C4745LQI-S411":
                    {
                        maxSensors = 7;
                        break;
                    }
                // Each AZI-S413 variant in all four families allows 16 sensors, the largest value
                // in the table; for example, "CY8C4745AZI-S413" returns 16 and "CY8C4745LQI-S411"
                // returns 7.
                case "CY8C4745AZI-S413":
                    {
                        maxSensors = 16;
                        break;
                    }
            }

            return maxSensors;
        }
    }
}
