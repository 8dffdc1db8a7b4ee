/*
 * Backs expression functions that compute ISX pin placement for an instance. Each public function
 * builds a fresh IsxPinState through MakePinState and returns one of its fields, so nothing is
 * cached between calls. MakePinState reads the device part number, the instance name and the
 * committed IsxEnable and IsxPinCountRx parameters. When ISX is enabled and the part has a smart
 * I/O pin list, IsxPinState works out how many Lx_1 and Lx_2 pins are used, whether Rsv is needed,
 * a control file text of placement attributes and a block of #define remap lines. In every other
 * case the default state, with everything disabled and empty text, is returned.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace CapSense.Utils
{
    internal class CyExpressionMethods
    {
        public static object GetIsxControlFile(string exprFuncName, object[] args,
            NorleNo.Extensions.Gde.ICyExprEvalArgs_v2 custArgs, NorleNo.Extensions.Gde.ICyExprTypeConverter typeConverter)
        {
            return MakePinState(custArgs, typeConverter).IsxControlFile;
        }

        public static object GetIsxPinRemap(string exprFuncName, object[] args,
            NorleNo.Extensions.Gde.ICyExprEvalArgs_v2 custArgs, NorleNo.Extensions.Gde.ICyExprTypeConverter typeConverter)
        {
            return MakePinState(custArgs, typeConverter).IsxPinRemap;
        }

        public static object GetIsxLx1PinNum(string exprFuncName, object[] args,
            NorleNo.Extensions.Gde.ICyExprEvalArgs_v2 custArgs, NorleNo.Extensions.Gde.ICyExprTypeConverter typeConverter)
        {
            return MakePinState(custArgs, typeConverter).Lx1Num;
        }

        public static object GetIsxLx2Disable(string exprFuncName, object[] args,
            NorleNo.Extensions.Gde.ICyExprEvalArgs_v2 custArgs, NorleNo.Extensions.Gde.ICyExprTypeConverter typeConverter)
        {
            return MakePinState(custArgs, typeConverter).disableLx2;
        }

        public static object GetIsxLx2PinNum(string exprFuncName, object[] args,
            NorleNo.Extensions.Gde.ICyExprEvalArgs_v2 custArgs, NorleNo.Extensions.Gde.ICyExprTypeConverter typeConverter)
        {
            return MakePinState(custArgs, typeConverter).Lx2Num;
        }

        public static object GetIsxRsvDisable(string exprFuncName, object[] args,
            NorleNo.Extensions.Gde.ICyExprEvalArgs_v2 custArgs, NorleNo.Extensions.Gde.ICyExprTypeConverter typeConverter)
        {
            return MakePinState(custArgs, typeConverter).disableRsv;
        }

        public class IsxPinState
        {
            public bool disableRsv;
            public bool disableLx1;
            public bool disableLx2;
            public int Lx1Num;
            public int Lx2Num;
            public string IsxControlFile;
            public string IsxPinRemap;
            /// <summary>
            /// These defaults mean no ISX pins: every instance is disabled, counts are 0 and both
            /// texts are empty.
            /// </summary>
            public IsxPinState()
            {
                disableLx1 = true;
                disableLx2 = true;
                disableRsv = true;
                Lx1Num = 0;
                Lx2Num = 0;
                IsxControlFile = String.Empty;
                IsxPinRemap = String.Empty;
            }

            /// <summary>
            /// numIsxWidgets is the number of ISX sensors to place; port 2 pins are used first
            /// (Lx_1) and any remainder goes to port 3 (Lx_2). Example with four port-2 pins: 6
            /// sensors give Lx1Num 4, Lx2Num 2 and Rsv disabled because 6 % 4 is 2; 5 sensors give
            /// Lx1Num 4, Lx2Num 1 and Rsv enabled because 5 % 4 is 1.
            /// </summary>
            public IsxPinState(string instName, List<CyIsxPin> smartIOPins, int numIsxWidgets)
            {
                disableRsv = true;
                disableLx1 = (numIsxWidgets == 0);
                Lx1Num = 0;
                Lx2Num = 0;
                StringBuilder controlFile = new StringBuilder();
                StringBuilder pinRemap = new StringBuilder();

                List<CyIsxPin> port2Pins = smartIOPins.FindAll(x => x.Port == 2);
                List<CyIsxPin> port3Pins = smartIOPins.FindAll(x => x.Port == 3);

                // Lx_2 is needed only when the sensors do not all fit on port 2; for example, 3
                // sensors and four port-2 pins leave it disabled with Lx2Num 0.
                disableLx2 = (numIsxWidgets <= port2Pins.Count);
                disableRsv = !(numIsxWidgets % port2Pins.Count == 1);

                Lx1Num = Math.Min(port2Pins.Count, numIsxWidgets);
                if (!disableLx2)
                {
                    Lx2Num = numIsxWidgets - port2Pins.Count;
                }
                // If a Lx_1 won't be created place an attribute to assign force placement of the Rsv
                // on Port 2.
                if (Lx1Num == 1)
                {
                    // Uses the second port-2 pin, so at least two port-2 pins must be listed here;
                    // the port-3 branch below needs two port-3 pins in the same way.
                    controlFile.Append(string.Format("attribute placement_force of \\{0}:Rsv(0)\\ : label is \"F(PORT,2)\";", instName));
                    controlFile.Append(string.Format("attribute port_location of \\{0}:Rsv(0)\\ : label is \"PORT(2,{1})\";", instName, port2Pins[1].Pin));
                }
                // If a Lx_2 won't be created place an attribute to assign force placement of the Rsv
                // on Port 3.
                if (Lx2Num == 1)
                {
                    controlFile.Append(string.Format("attribute placement_force of \\{0}:Rsv(0)\\ : label is \"F(PORT,3)\";", instName));
                    controlFile.Append(string.Format("attribute port_location of \\{0}:Rsv(0)\\ : label is \"PORT(3,{1})\";", instName, port3Pins[1].Pin));
                }

                // Port pins are reserved before regular pins. Ensure pins are relocated before
                // pins are remapped.
                for (int i = 0; i < Math.Min(numIsxWidgets, smartIOPins.Count); i++)
                {
                    CyIsxPin currPin = smartIOPins[i];
                    int port = currPin.Port;
                    int pin = currPin.Pin;
                    if (port == 2)
                    {
                        controlFile.Append(string.Format("attribute placement_force of \\{0}:Lx_1({1})\\ : label is \"F(PORT,2)\";", instName, i));
                        controlFile.Append(string.Format("attribute port_location of \\{0}:Lx_1({1})\\ : label is \"PORT(2,{2})\";", instName, i, pin));
                    }
                    else if (port == 3)
                    {
                        controlFile.Append(string.Format("attribute placement_force of \\{0}:Lx_2({1})\\ : label is \"F(PORT,3)\";", instName, i - Lx1Num));
                        controlFile.Append(string.Format("attribute port_location of \\{0}:Lx_2({1})\\ : label is \"PORT(3,{2})\";", instName, i - Lx1Num, pin));
                    }
                }

                for (int i = 0; i < numIsxWidgets; i++)
                {
                    // There is a scenario where sensors are larger than SmartIO pins (this is flaggged
                    // as an error) but instances should be created to prevent compromising other builds.

                    // When an instance is  not created for an Lx pin an error will occur but gener_periph
                    // will complete. The array in the header file will be one entry less in size (overall
                    // sensor count) and the HSIOM registers default to 0x00.

                    // Since the C code must iterate through all sensors during API initialization the size of gpioMap must stay the same.
                    CyIsxPin pinNum = smartIOPins.Count > i ? smartIOPins[i] : smartIOPins[0];

                    // Port 2 sensors map to Lx_1 using the sensor index as pin index, and port 3
                    // sensors map to Lx_2 with the index shifted by Lx1Num. Example: with Lx1Num
                    // 4, sensor 5 on port 3 maps to Lx_2 pin 1.
                    if (pinNum.Port == 2)
                    {
                        GetIsxPinRemap(pinRemap, instName, "1", i, i.ToString());
                    }
                    else if (pinNum.Port == 3)
                    {
                        GetIsxPinRemap(pinRemap, instName, "2", i, (i - Lx1Num).ToString());
                    }
                }
                IsxControlFile = controlFile.ToString();
                IsxPinRemap = pinRemap.ToString();
            }

            /// <summary>
            /// Writes one alias per register suffix, eight in all, each ending in CRLF. Example:
            /// instName Inst, snsNum 5, lxNum "2" and pinNum "1" give "#define Inst_Lx__5__HSIOM
            /// Inst_Lx_2__1__HSIOM" first, then the same pattern for PC, DR and the rest.
            /// </summary>
            public void GetIsxPinRemap(StringBuilder bldr, string instName, string lxNum, int snsNum, string pinNum)
            {
                List<string> strList = new List<string>();
                strList.Add("HSIOM");
                strList.Add("PC");
                strList.Add("DR");
                strList.Add("PS");
                strList.Add("HSIOM_MASK");
                strList.Add("MASK");
                strList.Add("HSIOM_SHIFT");
                strList.Add("SHIFT");

                foreach (var str in strList)
                {
                    bldr.Append(string.Format("#define {0}_Lx__{1}__{2} {0}_Lx_{3}__{4}__{2}{5}",
                                instName, snsNum, str, lxNum, pinNum, "\r\n"));
                }
            }
        }

        /// <summary>
        /// Needs an instance query with a device query and a non-empty part number. If any of these
        /// is missing, ISX is disabled or the part has no pin list, the result is the default
        /// state.
        /// </summary>
        private static IsxPinState MakePinState(NorleNo.Extensions.Gde.ICyExprEvalArgs_v2 customizerArgs, NorleNo.Extensions.Gde.ICyExprTypeConverter typeConverter)
        {

            if (customizerArgs.InstQuery != null && customizerArgs.InstQuery.DeviceQuery != null)
            {
                var partNum = customizerArgs.InstQuery.DeviceQuery.PartNumber;
                if (partNum != null && !partNum.Equals(String.Empty))
                {
                    var instName = customizerArgs.InstQuery.InstanceName;

                    var port2NumParam = customizerArgs.InstQuery.GetCommittedParam("IsxPinCountRx");
                    var isxParam = customizerArgs.InstQuery.GetCommittedParam("IsxEnable");
                    var isxEnable = typeConverter.GetAsBool(isxParam.Value);
                    var port2Num = typeConverter.GetAsInt(port2NumParam.Value);

                    List<string> iosIomPins = CyConst.GetIsxSmartIOPins(partNum);
                    if (isxEnable && iosIomPins != null)
                    {
                        // At least one sensor is assumed, so a pin count of 0 or less becomes 1;
                        // the pin list is fetched again and each entry is converted to a CyIsxPin.
                        return new IsxPinState(instName, CyConst.GetIsxSmartIOPins(partNum).ConvertAll(x => new CyIsxPin(x)), Math.Max(1, port2Num));
                    }
                }
            }
            return new IsxPinState();
        }
    }
}
