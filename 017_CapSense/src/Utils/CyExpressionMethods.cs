/*
 * Serves expression-evaluator callbacks that compute ISX pin data for an instance. Every getter
 * calls MakePinState and returns one field of the resulting IsxPinState. MakePinState reads the
 * committed IsxPinCountRx and IsxEnable parameters and the device's ISX smart-IO pins. It builds
 * the detailed state only when ISX is enabled and pins are found; otherwise it uses the default
 * state. The detailed constructor writes placement attributes into a control-file string. It also
 * writes three #define macros per port (pin mask, HSIOM connect, port config mask) for port 2 into
 * the DIG1 strings and for port 3 into the DIG2 strings. Nothing is cached, so each getter
 * rebuilds the whole state.
 */
using System;
using System.Collections.Generic;
using System.Text;

using NorleNo.Extensions.Gde;
using NorleNo.Extensions.Common;

namespace CapSense.Utils
{
    /// <summary>
    /// Every public method matches the expression-function callback shape and ignores exprFuncName
    /// and args.
    /// </summary>
    class CyExpressionMethods
    {
        public static object GetIsxControlFile(string exprFuncName, object[] args, ICyExprEvalArgs_v2 custArgs, ICyExprTypeConverter typeConverter)
        {
            return MakePinState(custArgs, typeConverter).IsxControlFile;
        }

        public static object GetDig1PinMask(string exprFuncName, object[] args, ICyExprEvalArgs_v2 custArgs, ICyExprTypeConverter typeConverter)
        {
            return MakePinState(custArgs, typeConverter).IsxDig1PinMask;
        }

        public static object GetDig2PinMask(string exprFuncName, object[] args, ICyExprEvalArgs_v2 custArgs, ICyExprTypeConverter typeConverter)
        {
            return MakePinState(custArgs, typeConverter).IsxDig2PinMask;
        }

        public static object GetPort3Pin0(string exprFuncName, object[] args, ICyExprEvalArgs_v2 custArgs, ICyExprTypeConverter typeConverter)
        {
            return MakePinState(custArgs, typeConverter).IsxPort3Pin0;
        }

        public static object GetPort3Pin1(string exprFuncName, object[] args, ICyExprEvalArgs_v2 custArgs, ICyExprTypeConverter typeConverter)
        {
            return MakePinState(custArgs, typeConverter).IsxPort3Pin1;
        }

        public static object GetPort2PinCount(string exprFuncName, object[] args, ICyExprEvalArgs_v2 custArgs, ICyExprTypeConverter typeConverter)
        {
            return MakePinState(custArgs, typeConverter).IsxPort2PinCount;
        }

        public static object GetIsxRsvDisable(string exprFuncName, object[] args, ICyExprEvalArgs_v2 custArgs, ICyExprTypeConverter typeConverter)
        {
            // Returns a bool: true unless the port-2 pin count and sensor count give a remainder
            // of exactly 1.
            return MakePinState(custArgs, typeConverter).disableRsv;
        }

        private static IsxPinState MakePinState(ICyExprEvalArgs_v2 customizerArgs, ICyExprTypeConverter typeConverter)
        {
            // If either query is missing, or ISX is off, or no pins are reported, the default
            // state is returned: empty strings, one port-2 pin and disableRsv true.
            if (customizerArgs.InstQuery != null && customizerArgs.InstQuery.DeviceQuery != null)
            {
                ICyInstQuery_v1 instQuery = customizerArgs.InstQuery;
                ICyDeviceQuery_v1 deviceQuery = instQuery.DeviceQuery;
                string instName = instQuery.InstanceName;

                int numIsxSensors = typeConverter.GetAsInt(instQuery.GetCommittedParam("IsxPinCountRx").Value);
                bool isxEnable = typeConverter.GetAsBool(instQuery.GetCommittedParam("IsxEnable").Value);

                HashSet<CyIsxPin> pins = CyUtils.GetIsxSmartIOPins(deviceQuery);

                if (isxEnable && pins != null)
                {
                    // A stored count of 0 is raised to 1. The list copy takes the HashSet's
                    // enumeration order, which fixes the Lx index each pin receives.
                    return new IsxPinState(instName, new List<CyIsxPin>(pins), Math.Max(1, numIsxSensors));
                }
            }

            return new IsxPinState();
        }

        public class IsxPinState
        {
            public bool disableRsv;
            public bool disableLx1;
            public bool usePort3;

            public int numPort2Sensors;
            public int numPort3Sensors;

            public string IsxControlFile;
            public string IsxDig1PinMask;
            public string IsxDig2PinMask;
            /// <summary>
            /// A single space, not an empty string, marks an unused port-3 pin slot.
            /// </summary>
            public string IsxPort3Pin0 = " ";
            public string IsxPort3Pin1 = " ";
            public int IsxPort2PinCount = 1;

            /// <summary>
            /// usePort3 and numPort3Sensors keep their default values of false and 0 here.
            /// </summary>
            public IsxPinState()
            {
                disableLx1 = true;
                disableRsv = true;
                numPort2Sensors = 0;
                IsxControlFile = String.Empty;
                IsxDig1PinMask = String.Empty;
                IsxDig2PinMask = String.Empty;
                IsxPort3Pin0 = " ";
                IsxPort3Pin1 = " ";
                IsxPort2PinCount = 1;
            }

            public IsxPinState(string instName, List<CyIsxPin> smartIOPins, int numIsxSensors)
            {
                // If the list is null or has no port 2 or 3 pins, control falls through to the
                // reset at the end.
                if (smartIOPins != null)
                {
                    List<CyIsxPin> pins = smartIOPins.FindAll(x => x.Port == 2 || x.Port == 3);

                    if (pins.Count > 0)
                    {
                        disableRsv = true;
                        // MakePinState never passes 0, so through that path disableLx1 ends up
                        // false.
                        disableLx1 = numIsxSensors == 0;
                        numPort2Sensors = 0;
                        numPort3Sensors = 0;

                        StringBuilder controlFile = new StringBuilder();
                        StringBuilder dig1PinMask = new StringBuilder();
                        StringBuilder dig1PinConnect = new StringBuilder();
                        StringBuilder dig1PortConfig = new StringBuilder();

                        StringBuilder dig2PinMask = new StringBuilder();
                        StringBuilder dig2PinConnect = new StringBuilder();
                        StringBuilder dig2PortConfig = new StringBuilder();

                        // Each separator starts as "(" so that the first term of a macro opens the
                        // parenthesised expression; after any term it becomes a line continuation
                        // plus " | ".
                        string port2BuilderSep = "(";
                        string port3BuilderSep = "(";

                        dig1PinMask.Append(String.Format("#define {0}_DIG1_PIN_MASK ", instName));
                        dig1PinConnect.Append(String.Format("#define {0}_DIG1_PIN_CONNECT ", instName));
                        dig1PortConfig.Append(String.Format("#define {0}_DIG1_PORT_CONFIG_MASK ", instName));

                        dig2PinMask.Append(String.Format("#define {0}_DIG2_PIN_MASK ", instName));
                        dig2PinConnect.Append(String.Format("#define {0}_DIG2_PIN_CONNECT ", instName));
                        dig2PortConfig.Append(String.Format("#define {0}_DIG2_PORT_CONFIG_MASK ", instName));

                        List<CyIsxPin> port2pins = smartIOPins.FindAll(x => x.Port == 2);
                        List<CyIsxPin> port3pins = smartIOPins.FindAll(x => x.Port == 3);

                        // Example: with 3 port-2 pins, 4 sensors give 4 % 3 = 1, so disableRsv is
                        // false; 3 sensors give 0, so it stays true. With a single port-2 pin the
                        // remainder is always 0.
                        disableRsv = port2pins.Count > 0 ? ((numIsxSensors % port2pins.Count) == 1 ? false : true) : true;
                        // Example: 5 port-2 pins and 7 sensors set usePort3, give 2 port-3
                        // sensors, and name the port-3 slots Lx__5__SHIFT and Lx__6__SHIFT.
                        usePort3 = numIsxSensors > port2pins.Count;

                        numPort2Sensors = Math.Min(port2pins.Count, numIsxSensors);
                        IsxPort2PinCount = numPort2Sensors;

                        if (usePort3)
                        {
                            numPort3Sensors = numIsxSensors - port2pins.Count;
                            IsxPort3Pin0 = String.Format("(uint32){0}_Lx__{1}__SHIFT", instName, port2pins.Count);
                            IsxPort3Pin1 = String.Format("(uint32){0}_Lx__{1}__SHIFT", instName, port2pins.Count + 1);
                        }

                        // Rsv is placed at the second port-2 pin, port2pins[1], so this branch
                        // expects at least two port-2 pins. Its term is appended before any Lx
                        // term and becomes the first term of each DIG1 macro.
                        if (numPort2Sensors == 1)
                        {
                            controlFile.Append(String.Format("attribute placement_force of \\{0}:Rsv(0)\\ : label is \"F(PORT,2)\";", instName));
                            controlFile.Append(String.Format("attribute port_location of \\{0}:Rsv(0)\\ : label is \"PORT(2,{1})\";", instName, port2pins[1].Pin));

                            dig1PinMask.Append(String.Format("{1}(0xFuL << (4uL * (uint32){0}_Rsv__0__SHIFT))", instName, port2BuilderSep));
                            dig1PinConnect.Append(String.Format("{1}(((uint32)CYVAL_HSIOM_IO0_SEL_CSD_SENSE) << (4uL * (uint32){0}_Rsv__0__SHIFT))", instName, port2BuilderSep));
                            dig1PortConfig.Append(String.Format("{1}((0x7uL) << (3uL * (uint32){0}_Rsv__0__SHIFT))", instName, port2BuilderSep));

                            port2BuilderSep = @"\" + Environment.NewLine + " | ";
                        }

                        // This holds only when there is exactly one more sensor than there are
                        // port-2 pins; the Rsv entry then goes to the second port-3 pin.
                        if (numPort3Sensors == 1)
                        {
                            controlFile.Append(String.Format("attribute placement_force of \\{0}:Rsv(0)\\ : label is \"F(PORT,3)\";", instName));
                            controlFile.Append(String.Format("attribute port_location of \\{0}:Rsv(0)\\ : label is \"PORT(3,{1})\";", instName, port3pins[1].Pin));

                            dig2PinMask.Append(String.Format("{1}(0xFuL << (4uL * {0}_Rsv__0__SHIFT))", instName, port3BuilderSep));
                            dig2PinConnect.Append(String.Format("{1}(((uint32)CYVAL_HSIOM_IO0_SEL_CSD_SENSE) << (4uL * {0}_Rsv__0__SHIFT))", instName, port3BuilderSep));
                            dig2PortConfig.Append(String.Format("{1}((0x7uL) << (3uL * (uint32){0}_Rsv__0__SHIFT))", instName, port3BuilderSep));

                            port3BuilderSep = @"\" + Environment.NewLine + " | ";
                        }

                        // The loop walks the first min(sensors, total pins) pins in list order,
                        // and i is the Lx index. Example: with 3 sensors and pins [P2.0, P3.1,
                        // P2.4], Lx(0) goes to port 2 pin 0 (DIG1), Lx(1) to port 3 pin 1 (DIG2),
                        // and Lx(2) to port 2 pin 4 (DIG1). Pins on other ports use up an index
                        // but produce no output.
                        for (int i = 0; i < Math.Min(numIsxSensors, smartIOPins.Count); ++i)
                        {
                            CyIsxPin pin = smartIOPins[i];
                            int port = pin.Port;
                            int idx = pin.Pin;

                            if (port == 2)
                            {
                                controlFile.Append(String.Format("attribute placement_force of \\{0}:Lx({1})\\ : label is \"F(PORT,2)\";", instName, i));
                                controlFile.Append(String.Format("attribute port_location of \\{0}:Lx({1})\\ : label is \"PORT(2,{2})\";", instName, i, idx));

                                dig1PinMask.Append(String.Format("{2}(0xFuL << (4uL * (uint32){0}_Lx__{1}__SHIFT))", instName, i, port2BuilderSep));
                                dig1PinConnect.Append(String.Format("{2}(((uint32)CYVAL_HSIOM_IO0_SEL_CSD_SENSE) << (4uL * (uint32){0}_Lx__{1}__SHIFT))", instName, i, port2BuilderSep));
                                dig1PortConfig.Append(String.Format("{2}((0x7uL) << (3uL * (uint32){0}_Lx__{1}__SHIFT))", instName, i, port2BuilderSep));

                                port2BuilderSep = @"\" + Environment.NewLine + " | ";
                            }
                            else if (port == 3)
                            {
                                controlFile.Append(String.Format("attribute placement_force of \\{0}:Lx({1})\\ : label is \"F(PORT,3)\";", instName, i));
                                controlFile.Append(String.Format("attribute port_location of \\{0}:Lx({1})\\ : label is \"PORT(3,{2})\";", instName, i, idx));

                                dig2PinMask.Append(String.Format("{2}(0xFuL << (4uL * (uint32){0}_Lx__{1}__SHIFT))", instName, i, port3BuilderSep));
                                dig2PinConnect.Append(String.Format("{2}(((uint32)CYVAL_HSIOM_IO0_SEL_CSD_SENSE) << (4uL * (uint32){0}_Lx__{1}__SHIFT))", instName, i, port3BuilderSep));
                                dig2PortConfig.Append(String.Format("{2}((0x7uL) << (3uL * (uint32){0}_Lx__{1}__SHIFT))", instName, i, port3BuilderSep));

                                port3BuilderSep = @"\" + Environment.NewLine + " | ";
                            }
                        }

                        // The connect macro ends with a newline so the config macro starts on its
                        // own line. The mask string then carries all three #define lines joined,
                        // for example "#define inst_DIG1_PIN_MASK ((0xFuL << ...)\ | (...))".
                        dig1PinMask.Append(")");
                        dig1PinConnect.Append(")" + Environment.NewLine);
                        dig1PortConfig.Append(")");

                        dig1PinMask.Append(Environment.NewLine);
                        dig1PinMask.Append(dig1PinConnect.ToString());
                        dig1PinMask.Append(dig1PortConfig.ToString());

                        dig2PinMask.Append(")");
                        dig2PinConnect.Append(")" + Environment.NewLine);
                        dig2PortConfig.Append(")");

                        dig2PinMask.Append(Environment.NewLine);
                        dig2PinMask.Append(dig2PinConnect.ToString());
                        dig2PinMask.Append(dig2PortConfig.ToString());

                        IsxControlFile = controlFile.ToString();
                        IsxDig1PinMask = dig1PinMask.ToString();
                        IsxDig2PinMask = dig2PinMask.ToString();

                        // Returning here skips the reset below, which applies only when no port 2
                        // or 3 pins were found.
                        return;
                    }                    
                }

                // Resets the state to disabled, matching the default constructor's flags.
                disableLx1 = true;
                disableRsv = true;
                numPort2Sensors = 0;
                IsxControlFile = String.Empty;
            }
        }
    }
}
