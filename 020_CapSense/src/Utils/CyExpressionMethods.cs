/*
 * Supplies expression-evaluator functions, each of which builds an IsxPinState from the instance's
 * committed parameters and the device's smart-IO pins and then returns one field of it.
 * MakePinState reads IsxEnable and IsxPinCountRx and asks CyUtils for the pin set. It falls back
 * to a default state when the query objects are missing, ISX is off, or no pins come back. The
 * IsxPinState constructor walks the pins on ports 2 and 3, gives sensors indices in list order,
 * and emits placement attributes plus C #define text for the port-2 (DIG1) and port-3 (DIG2) masks
 * and connection values. Nothing is cached, so every call repeats the whole computation.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using System.Xml.XPath;
using NorleNo.Extensions.Gde;
using NorleNo.Extensions.Common;
using NorleNo.Common.Base.Interfaces;
using CapSense.Forms;

namespace CapSense.Utils
{
    class CyExpressionMethods
    {
        #region ISX

        /// <summary>
        /// This gets the ISX control file.
        /// </summary>
        public static object GetIsxControlFile(string exprFuncName,
                                               object[] args,
                                               ICyExprEvalArgs_v2 custArgs,
                                               ICyExprTypeConverter typeConverter)
        {
            // The exprFuncName and args inputs are ignored; the result depends only on the
            // instance and device queries.
            IsxPinState pinState = MakePinState(custArgs, typeConverter);
            // One placement_force and one port_location attribute per assigned pin, concatenated
            // with no separator, or an empty string in the default state.
            return pinState.IsxControlFile;
        }

        /// <summary>
        /// This gets the ISX Digital1 pin mask.
        /// </summary>
        public static object GetDig1PinMask(string exprFuncName,
                                            object[] args,
                                            ICyExprEvalArgs_v2 custArgs,
                                            ICyExprTypeConverter typeConverter)
        {
            IsxPinState pinState = MakePinState(custArgs, typeConverter);
            // Holds two #define lines joined by a newline: the port-2 mask followed by the port-2
            // connect value.
            return pinState.IsxDig1PinMask;
        }

        /// <summary>
        /// This gets the ISX Digital2 pin mask.
        /// </summary>
        public static object GetDig2PinMask(string exprFuncName,
                                            object[] args,
                                            ICyExprEvalArgs_v2 custArgs,
                                            ICyExprTypeConverter typeConverter)
        {
            IsxPinState pinState = MakePinState(custArgs, typeConverter);
            // Same layout as the DIG1 text, but built from the pins on port 3.
            return pinState.IsxDig2PinMask;
        }

        /// <summary>
        /// This gets the ISX port 3, pin 0.
        /// </summary>
        public static object GetPort3Pin0(string exprFuncName,
                                          object[] args,
                                          ICyExprEvalArgs_v2 custArgs,
                                          ICyExprTypeConverter typeConverter)
        {
            IsxPinState pinState = MakePinState(custArgs, typeConverter);
            // A single space by default; when sensors wrap onto port 3, it is the Lx shift macro
            // whose index equals the port-2 pin count.
            return pinState.IsxPort3Pin0;
        }

        /// <summary>
        /// This gets the ISX port 3, pin1.
        /// </summary>
        public static object GetPort3Pin1(string exprFuncName,
                                          object[] args,
                                          ICyExprEvalArgs_v2 custArgs,
                                          ICyExprTypeConverter typeConverter)
        {
            IsxPinState pinState = MakePinState(custArgs, typeConverter);
            // Same as Pin0, but with the index one higher; for example, 4 port-2 pins give
            // Lx__5__SHIFT.
            return pinState.IsxPort3Pin1;
        }

        /// <summary>
        /// This gets the ISX port 2 pin count.
        /// </summary>
        public static object GetPort2PinCount(string exprFuncName,
                                              object[] args,
                                              ICyExprEvalArgs_v2 custArgs,
                                              ICyExprTypeConverter typeConverter)
        {
            IsxPinState pinState = MakePinState(custArgs, typeConverter);
            // Equals the smaller of the port-2 pin count and the sensor count, and 1 in the
            // default state.
            return pinState.IsxPort2PinCount;
        }

        /// <summary>
        /// This gets whether the ISX reserved pin is disabled or not
        /// </summary>
        public static object GetIsxRsvDisable(string exprFuncName,
                                              object[] args,
                                              ICyExprEvalArgs_v2 custArgs,
                                              ICyExprTypeConverter typeConverter)
        {
            IsxPinState pinState = MakePinState(custArgs, typeConverter);
            // False only when the sensor count modulo the port-2 pin count is 1; for example, 4
            // sensors over 3 port-2 pins gives 4 % 3 = 1.
            return pinState.disableRsv;
        }

        private static IsxPinState MakePinState(ICyExprEvalArgs_v2 customizerArgs, ICyExprTypeConverter typeConverter)
        {
            // Without an instance or device query nothing can be read, so the default state is
            // returned.
            if (customizerArgs.InstQuery == null ||
                customizerArgs.InstQuery.DeviceQuery == null)
                return new IsxPinState();

            string instanceName = customizerArgs.InstQuery.InstanceName;
            var numIsxSensors = customizerArgs.InstQuery.GetCommittedParam("IsxPinCountRx");
            var isxEnabled = customizerArgs.InstQuery.GetCommittedParam("IsxEnable");
            int smartIOCount = typeConverter.GetAsInt(numIsxSensors.Value);
            bool isIsxEnabled = typeConverter.GetAsBool(isxEnabled.Value);

            ICyDeviceQuery_v1 deviceQuery = customizerArgs.InstQuery.DeviceQuery;

            HashSet<CyIsxPin> smartIOPins = CyUtils.GetIsxSmartIOPins(deviceQuery);

            if (isIsxEnabled && smartIOPins != null)
            {
                // Math.Max forces at least one sensor, so even a committed count of 0 produces
                // output for one pin, and disableLx1 comes out false on this path.
                return new IsxPinState(instanceName, new List<CyIsxPin>(smartIOPins), Math.Max(1, smartIOCount));
            }

            return new IsxPinState();
        }

        /// <summary>
        /// Plain result holder whose public fields are read directly by the expression functions
        /// above.
        /// </summary>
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
            /// A single space, not an empty string, is the value used when no port-3 wrap applies.
            /// </summary>
            public string IsxPort3Pin0 = " ";
            public string IsxPort3Pin1 = " ";
            public int IsxPort2PinCount = 1;

            /// <summary>
            /// Default state: both pins disabled, empty generated text, and a port-2 count of 1.
            /// </summary>
            public IsxPinState()
            {
                disableLx1 = true;
                disableRsv = true;
                numPort2Sensors = 0;
                IsxControlFile = string.Empty;
                IsxDig1PinMask = string.Empty;
                IsxDig2PinMask = string.Empty;
                IsxPort3Pin0 = " ";
                IsxPort3Pin1 = " ";
                IsxPort2PinCount = 1;
            }

            public IsxPinState(string instName, List<CyIsxPin> smartIOPins, int numIsxSensors)
            {
                if (smartIOPins != null)
                {
                    // Only pins on ports 2 and 3 take part; if none exist, control falls through
                    // to the disabled state at the end.
                    List<CyIsxPin> pinList = smartIOPins.FindAll(delegate(CyIsxPin x)
                        {
                            return x.Port == 2 || x.Port == 3;
                        });

                    if (pinList.Count > 0)
                    {
                        disableRsv = true;
                        disableLx1 = numIsxSensors == 0;
                        numPort2Sensors = numPort3Sensors = 0;

                        StringBuilder sb0 = new StringBuilder();
                        StringBuilder sb1 = new StringBuilder();
                        StringBuilder sb2 = new StringBuilder();
                        StringBuilder sb3 = new StringBuilder();
                        StringBuilder sb4 = new StringBuilder();

                        // The first term of each define opens with "(", and each later term starts
                        // with a backslash line continuation and " | ", so all terms are ORed
                        // inside one macro.
                        string cpre = "(";
                        string npre = "(";

                        sb1.Append(String.Format("#define {0}_DIG1_PIN_MASK ", instName));
                        sb2.Append(String.Format("#define {0}_DIG1_PIN_CONNECT ", instName));
                        sb3.Append(String.Format("#define {0}_DIG2_PIN_MASK ", instName));
                        sb4.Append(String.Format("#define {0}_DIG2_PIN_CONNECT ", instName));

                        List<CyIsxPin> port2List = smartIOPins.FindAll(delegate(CyIsxPin x) { return x.Port == 2; });
                        List<CyIsxPin> port3List = smartIOPins.FindAll(delegate(CyIsxPin x) { return x.Port == 3; });

                        // Recomputed here, so the true set just above only lasts when no pin is on
                        // port 2.
                        disableRsv = (port2List.Count > 0)? ((numIsxSensors%port2List.Count) != 1):true;

                        // Sensors overflow onto port 3 once they outnumber the port-2 pins; for
                        // example, 6 sensors over 4 port-2 pins gives 4 on port 2 and 2 on port 3.
                        usePort3 = numIsxSensors > port2List.Count;
                        numPort2Sensors = Math.Min(port2List.Count, numIsxSensors);

                        IsxPort2PinCount = numPort2Sensors;
                        //if pins wrap around from Port 2 to Port 3, then IsxPort3Pin0/1 need to be set
                        if (usePort3)
                        {
                            numPort3Sensors = numIsxSensors - port2List.Count;
                            IsxPort3Pin0 = String.Format("(uint32){0}_Lx__{1}__SHIFT", instName, port2List.Count);
                            IsxPort3Pin1 = String.Format("(uint32){0}_Lx__{1}__SHIFT", instName, port2List.Count + 1);
                        }

                        // With exactly one port-2 sensor, Rsv(0) is also placed on port 2, at the
                        // pin of the port-2 list entry at index 1, and it is added first to the
                        // DIG1 mask and connect terms.
                        if (numPort2Sensors == 1)
                        {
                            //Rsv pin can only be configured as per port on designated pin numbers of the current device
                            sb0.Append(String.Format("attribute placement_force of \\{0}:Rsv(0)\\ : label is \"F(PORT,2)\";", instName));
                            sb0.Append(String.Format("attribute port_location of \\{0}:Rsv(0)\\ : label is \"PORT(2,{1})\";", instName, port2List[1].Pin));
                            sb1.Append(String.Format("{1}(0xFuL << (4uL * (uint32){0}_Rsv__0__SHIFT))", instName, cpre));
                            sb2.Append(String.Format("{1}(((uint32)CYVAL_HSIOM_IO0_SEL_CSD_SENSE) << (4uL * (uint32){0}_Rsv__0__SHIFT))", instName, cpre));
                            cpre = "\\" + Environment.NewLine + " | ";
                        }

                        // The port-3 counterpart: Rsv(0) is placed on port 3 and opens the DIG2
                        // terms.
                        if (numPort3Sensors == 1)
                        {
                            //Rsv pin can only be configured as per port on designated pin numbers of the current device
                            sb0.Append(String.Format("attribute placement_force of \\{0}:Rsv(0)\\ : label is \"F(PORT,3)\";", instName));
                            sb0.Append(String.Format("attribute port_location of \\{0}:Rsv(0)\\ : label is \"PORT(3,{1})\";", instName, port3List[1].Pin));
                            sb3.Append(String.Format("{1}(0xFuL << (4uL * {0}_Rsv__0__SHIFT))", instName, npre));
                            sb4.Append(String.Format("{1}(((uint32)CYVAL_HSIOM_IO0_SEL_CSD_SENSE) << (4uL * {0}_Rsv__0__SHIFT))", instName, npre));
                            npre = "\\" + Environment.NewLine + " | ";
                        }

                        // Indices follow list order over the whole pin list, so a pin on another
                        // port still uses up an index i without producing any output.
                        for(int i=0; i<Math.Min(numIsxSensors, smartIOPins.Count); i++)
                        {
                            CyIsxPin pin = smartIOPins[i];

                            int port = pin.Port;
                            int pnum = pin.Pin;

                            if (port == 2)
                            {
                                sb0.Append(String.Format("attribute placement_force of \\{0}:Lx({1})\\ : label is \"F(PORT,2)\";", instName, i));
                                sb0.Append(String.Format("attribute port_location of \\{0}:Lx({1})\\ : label is \"PORT(2,{2})\";", instName, i, pnum));
                                // Each pin owns a 4-bit field at 4 × its shift: the mask puts 0xF
                                // there, and the connect value puts the CSD sense selector there.
                                sb1.Append(String.Format("{2}(0xFuL << (4uL * (uint32){0}_Lx__{1}__SHIFT))", instName, i, cpre));
                                sb2.Append(String.Format("{2}(((uint32)CYVAL_HSIOM_IO0_SEL_CSD_SENSE) << (4uL * (uint32){0}_Lx__{1}__SHIFT))", instName, i, cpre));
                                cpre = "\\" + Environment.NewLine + " | ";
                            }
                            else if (port == 3)
                            {
                                sb0.Append(String.Format("attribute placement_force of \\{0}:Lx({1})\\ : label is \"F(PORT,3)\";", instName, i));
                                sb0.Append(String.Format("attribute port_location of \\{0}:Lx({1})\\ : label is \"PORT(3,{2})\";", instName, i, pnum));
                                sb3.Append(String.Format("{2}(0xFuL << (4uL * (uint32){0}_Lx__{1}__SHIFT))", instName, i, npre));
                                sb4.Append(String.Format("{2}(((uint32)CYVAL_HSIOM_IO0_SEL_CSD_SENSE) << (4uL * (uint32){0}_Lx__{1}__SHIFT))", instName, i, npre));
                                npre = "\\" + Environment.NewLine + " | ";
                            }
                        }

                        // Each define is closed, then the connect define is appended on its own
                        // line after the mask define.
                        sb1.Append(")");
                        sb2.Append(")");
                        sb1.Append(Environment.NewLine);
                        sb1.Append(sb2.ToString());
                        sb3.Append(")");
                        sb4.Append(")");
                        sb3.Append(Environment.NewLine);
                        sb3.Append(sb4.ToString());

                        IsxControlFile = sb0.ToString();
                        IsxDig1PinMask = sb1.ToString();
                        IsxDig2PinMask = sb3.ToString();

                        return;
                    }
                }

                // Reached when the list is null or has no port-2 or port-3 pin; fields not set
                // here keep their initializers, such as IsxPort2PinCount 1.
                disableLx1 = true;
                disableRsv = true;
                numPort2Sensors = 0;
                IsxControlFile = string.Empty;
            }
        }

        #endregion
    }
}
