/*
 * For the M0S8 analog debug view, decides whether each analog switch is driven by hardware (DSI)
 * rather than by its register bit, using a snapshot of register bytes read from startAddress. A
 * pin switch wired to an analog mux bus counts as hardware-controlled only when its masked status
 * is 6 or 7, its net is used, and a hardware-controlled mux has an arm whose outer switch is this
 * switch. Any other switch is tested by its HwCode bits in the byte at its address. The two public
 * wrappers forward to the design results through ICyPkAnalogRoutingResultsDB.
 */
using System;
using System.Collections.Generic;
using NorleNo.Device.FitterPSoC.Common.Analog;
using NorleNo.Device.FitterPSoC.Common.Mapped;
using NorleNo.Common.Base;
using NorleNo.Device.FitterPSoC.Common.Arch;
using NorleNo.Device.FitterPSoC.Common.DesignWideResources;
using NorleNo.Device.FitterPSoC.Common.DesignWideResources.DeviceEditor;

namespace NorleNo.Device.FitterPSoC.M0S8.DesignWideResources.DeviceEditor
{
    class CyM0S8AnalogDebugRoutingResultsDB : CyAnalogDebugRoutingResultsDB, ICyPkAnalogRoutingResultsDB
    {
        public CyM0S8AnalogDebugRoutingResultsDB(ICyAnalogRoutingResultsDB designResults)
            : base(designResults)
        {
        }

        /// <summary>
        /// Left empty, so routes are not altered for opamps.
        /// </summary>
        protected override void SpecialHandleOpamps(CyPkDesignMapped mappedDesign, Dictionary<String, HashSet<CyADVentName>> routes) 
        {
        }

        protected override Boolean IsDSIControlled(CySwitchData info, Byte[] data, UInt32 startAddress, ICyAnalogRoutingResultsDB designResults, CyPkDesignMapped mappedDesign,
                                                  CyBlockRegMap regMap) 
        {
            if (info.IsPinSwitch && IsConnectToAMuxBus(info))  // packagePin mapping so don't remove
            {
                UInt32 val = ReadRegisterValue(info, startAddress, data);
                if (((val & info.RegInfo.StatusMask) == 6) || ((val & info.RegInfo.StatusMask) == 7))
                {
                    // An unused switch is not hardware-controlled, even when its status matches.
                    if (!designResults.IsUsed(info.AdvName))
                    {
                        return false;
                    }

                    String netName = designResults.GetNetName(info.AdvName);
                    String busName;
                    CyADVentMuxInfo aMuxInfo = designResults.GetMuxInfoFromSignalName(netName, out busName);
                    // only care about top level mux connected to a package pin
                    if (aMuxInfo != null && aMuxInfo.IsHardwareControl)
                    {
                        // The switch counts as hardware-controlled if it is the outer switch of
                        // any arm of the mux.
                        for (int i = 0; i < aMuxInfo.ArmCount; i++)
                        {
                            CyADVentMuxArmInfo armInfo = aMuxInfo.GetArmInfo(i);
                            if (armInfo.OuterSwitch == info.AdvName)
                            {
                                return true;
                            }
                        }
                    }
                }
            }
            else
            {
                Byte? data_opt = GetDataIfAvailable(data, info.RegInfo.HwAddress, startAddress);
                if (data_opt != null)
                {
                    // The byte is masked with HwCode, and any shared set bit means hardware
                    // control.
                    if ((data_opt & info.RegInfo.HwCode) != 0)
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Example: startAddr 0x100 and currentAddr 0x104 give index 4, which is returned only when
        /// data holds at least 5 bytes. If currentAddr is below startAddr, the unsigned subtraction
        /// wraps to a huge index in the default unchecked context, so the result is null rather
        /// than an exception.
        /// </summary>
        private static Byte? GetDataIfAvailable(byte[] data, uint currentAddr, uint startAddr)
        {
            // early out for data we are not reading. This is not an error, for example we are in Debugger and not reading anything.
            UInt32 index = currentAddr - startAddr;
            if (data.Length > index)
            {
                return data[index];
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// True when any wire connected to the switch has a name beginning with "amuxbus".
        /// </summary>
        private static Boolean IsConnectToAMuxBus(CySwitchData info)  // packagePin mapping so don't remove
        {
            foreach (string key in info.ConnectedWireAdvNames)
            {
                if (key.StartsWith("amuxbus"))
                {
                    return true;
                }
            }
            return false;
        }

        protected override Boolean IsStatusUnknown(CySwitchData switchInfo, byte[] data, UInt32 address)
        {
            // The register contents are not consulted; the status is unknown exactly when the set
            // and unset encodings match.
            return switchInfo.RegInfo.AreSetAndUnsetTheSame;
        }

        #region CyPSoC5AnalogDebugRoutingResultsDB wrappers

        /// <summary>
        /// Precondition: DesignResults implements ICyPkAnalogRoutingResultsDB, or the cast throws
        /// InvalidCastException.
        /// </summary>
        public CyPkLocation NodeToLocation(String rrgName)
        {
            return ((ICyPkAnalogRoutingResultsDB)DesignResults).NodeToLocation(rrgName);
        }

        public String LocationToAdventName(CyPkLocation location)
        {
            return ((ICyPkAnalogRoutingResultsDB)DesignResults).LocationToAdventName(location);
        }

        #endregion
    }
}
