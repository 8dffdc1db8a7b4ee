/*
 * Wraps a design's analog routing results for debug views on this device family and decides, from
 * a snapshot of register bytes, whether each switch is under hardware control. Pin switches wired
 * to an analog mux bus are judged by their masked status value, by whether the net is used and by
 * the net's mux arm layout. All other switches are judged by one byte at their hardware-control
 * address. A switch's status counts as unknown purely from its register description. Location and
 * name lookups are passed on to the wrapped results object.
 */
using System;
using System.Collections.Generic;
using NorleNo.Device.FitterPSoC.Common.Analog;
using NorleNo.Device.FitterPSoC.Common.Arch;
using NorleNo.Device.FitterPSoC.Common.Mapped;
using NorleNo.Common.Base;

namespace NorleNo.Device.FitterPSoC.Common.DesignWideResources
{
    namespace DeviceEditor
    {
        class CyHobtoAnalogDebugRoutingResultsDB : CyAnalogDebugRoutingResultsDB, ICyPkAnalogRoutingResultsDB
        {
            public CyHobtoAnalogDebugRoutingResultsDB(ICyAnalogRoutingResultsDB designResults)
                : base(designResults)
            {
            }

            /// <summary>
            /// Opamp routes get no extra handling on this device family, so the routes dictionary
            /// is left unchanged.
            /// </summary>
            protected override void SpecialHandleOpamps(CyPkDesignMapped mappedDesign, Dictionary<string, HashSet<CyADVentName>> routes)
            {
            }

            /// <summary>
            /// Returns true when the switch in info is hardware controlled according to data, a
            /// byte snapshot whose first byte sits at startAddress.
            /// </summary>
            protected override bool IsDSIControlled(CySwitchData info, byte[] data, uint startAddress, ICyAnalogRoutingResultsDB designResults, CyPkDesignMapped mappedDesign, CyBlockRegMap regMap)
            {
                if (info.IsPinSwitch && IsConnectToAMuxBus(info))
                {
                    uint valAtReg = ReadRegisterValue(info, startAddress, data);
                    // Only a masked status value of 6 or 7 makes a pin switch a candidate; any
                    // other value falls through to false.
                    if ((valAtReg & info.RegInfo.StatusMask) == 6 || (valAtReg & info.RegInfo.StatusMask) == 7)
                    {
                        // An unused switch never reports hardware control, even with a matching
                        // status value.
                        if (!designResults.IsUsed(info.AdvName))
                        {
                            return false;
                        }

                        string netName = designResults.GetNetName(info.AdvName);
                        string portName;
                        CyADVentMuxInfo muxInfo = designResults.GetMuxInfoFromSignalName(netName, out portName);
                        if (muxInfo != null)
                        {
                            // True only when the net's mux is hardware controlled and this switch
                            // is the outer switch of one of its arms; inner switches of an arm
                            // return false.
                            if (muxInfo.IsHardwareControl)
                            {
                                for (int i = 0; i < muxInfo.ArmCount; ++i)
                                {
                                    CyADVentMuxArmInfo arm = muxInfo.GetArmInfo(i);
                                    if (arm.OuterSwitch == info.AdvName)
                                    {
                                        return true;
                                    }
                                }
                            }
                        }
                    }
                } 
                else
                {
                    // Other switches test one byte at the hardware-control address against HwCode;
                    // an address outside the snapshot counts as not hardware controlled.
                    byte? checkValue = GetDataIfAvailable(data, info.RegInfo.HwAddress, startAddress);
                    var hwControlled = info.RegInfo.HwCode;
                    if (checkValue != null && (checkValue & hwControlled) > 0)
                    {
                        return true;
                    }
                }
                return false;
            }

            /// <summary>
            /// Maps an absolute address to an index in data. Example: startAddr 0x100 and
            /// currentAddr 0x104 give index 4, so data[4] is returned if data holds at least five
            /// bytes and null otherwise. An address below startAddr wraps to a large unsigned index
            /// and also yields null.
            /// </summary>
            private static byte? GetDataIfAvailable(byte[] data, uint currentAddr, uint startAddr)
            {
                uint address = currentAddr - startAddr;
                if (data.Length > address)
                {
                    return data[address];
                }
                return null;
            }

            /// <summary>
            /// True when any connected wire name begins with "amuxbus", using a case-sensitive
            /// prefix match.
            /// </summary>
            private static bool IsConnectToAMuxBus(CySwitchData info)
            {
                foreach (var advWire in info.ConnectedWireAdvNames)
                {
                    if (advWire.StartsWith("amuxbus"))
                    {
                        return true;
                    }
                }
                return false;
            }

            /// <summary>
            /// The data and address are not consulted: status is unknown exactly when set and unset
            /// are the same in the register info.
            /// </summary>
            protected override bool IsStatusUnknown(CySwitchData switchInfo, byte[] data, uint address)
            {
                return switchInfo.RegInfo.AreSetAndUnsetTheSame;
            }

            /// <summary>
            /// Both lookups cast the wrapped design results to ICyPkAnalogRoutingResultsDB, so that
            /// object must implement it or the cast throws InvalidCastException.
            /// </summary>
            public CyPkLocation NodeToLocation(string rrgName)
            {
                return ((ICyPkAnalogRoutingResultsDB)DesignResults).NodeToLocation(rrgName);
            }

            public string LocationToAdventName(CyPkLocation location)
            {
                return ((ICyPkAnalogRoutingResultsDB)DesignResults).LocationToAdventName(location);
            }
        }
    }
}
