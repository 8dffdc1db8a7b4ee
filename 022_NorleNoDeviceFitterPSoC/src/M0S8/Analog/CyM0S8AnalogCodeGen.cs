using System;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;
using System.Linq;

using NorleNo.Device.FitterPSoC.M0S8.Mapped;
using NorleNo.Device.FitterPSoC.Common.Arch;
using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Arch;
using NorleNo.Common.Db.DeviceDb.Catalog;
using NorleNo.Common.ProjMgmt.DWR;

using NorleNo.Device.FitLib.DesignWideResources.Systems;
using NorleNo.Device.FitterPSoC.M0S8.DesignWideResources.Pins;
using NorleNo.Device.FitterPSoC.Common.Analog;
using NorleNo.Device.FitterPSoC.Common.DesignWideResources.Pins;
using NorleNo.Device.FitterPSoC.M0S8.DesignWideResources.Systems;



namespace NorleNo.Device.FitterPSoC.M0S8.Analog
{
	/// <summary>
	/// Register code generator for the M0S8 analog blocks. It extends the shared generator with PRB
	/// voltage references, UAB input mapping, CSDv2 pin DSI routing and SAR mux channel
	/// bookkeeping.
	/// </summary>
	internal class CyM0S8AnalogCodeGen : CyPkAnalogCodeGen
	{
        protected CyM0S8AnalogMgr m_mgr;
		
		public CyM0S8AnalogCodeGen(CyM0S8AnalogMgr mgr, bool isProfiling) : base(mgr, isProfiling)
		{
            m_mgr = mgr;
		}

		protected override string RORegister
		{
			get 
            {
                // The CPU subsystem is queried twice. The CM0P name is returned only when that
                // block exists and reports CM0_PRESENT as "0"; every other case uses the CM0 name.
                if ((m_mgr.MappedDesign.Chip.DeviceNode.IpBlocks.GetIPBlockInfo("m0s8cpussv3").HwCount > 0)
                    && (m_mgr.MappedDesign.Chip.DeviceNode.IpBlocks.GetIPBlockInfo("m0s8cpussv3").GetParameterValue(0, "CM0_PRESENT") == "0"))
                {
                    return "CM0P_ROM_DWT";
                }
                else
                {
                    return "CM0_ROM_DWT";
                }
            }
		}

		protected override int RegisterSize
		{
			get { return 32; }
		}

		protected override void EnableVrefs(SortedDictionary<CyRegister, uint> regValues)
		{
            // Special handling is needed to configure prbRef* for SOC to PRB connections for PRBs. This is
            // a special (i.e., fragile) kludge.

            var blockMap = m_design.Chip.DeviceNode.RegisterMap;

            // PASS_PRB_CTRL has to be configured entirely here.
            var passPrbCtrl = (CyRegister)blockMap.GetElementByFullName("PASS_PRB_CTRL");

            // Returns before any register is added when the device has no PASS_PRB_CTRL or the
            // design placed no p4prefcell. In that case regValues is left unchanged.
            if (null == passPrbCtrl || m_mgr.MappedDesign.CompMgr.GetCompTallyFor("p4prefcell") <= 0)
		    {
		        return; // No PRB register or no VREF cells place-and-routed.
		    }

            CyDWRMgr dwrMgr = m_mgr.MappedDesign.DB.DWRMgr;
            CyM0S8SystemModel systemResource = dwrMgr.GetResourceModel<CyM0S8SystemModel>(CyResourceType.System);

            var prbVrefSel = (CySystemDataInfoEnum)systemResource.GetSystemData("CYDEV_SYSTEM_PRB_SOURCE");
            var prbVrefVal = (CySystemDataInfoEnum)systemResource.GetSystemData("CYDEV_SYSTEM_PRB_VALUE");
            var bandgapGain = (CySystemDataInfoEnum)systemResource.GetSystemData("CYDEV_BANDGAP_REF_GAIN");
            var depSleepVDDA = systemResource.GetSystemData("CYDEV_PRB_VDDA_SLEEP");

            // Each enum setting stores its key as a string, so uint.Parse throws if a key is not
            // numeric. VDDA_ENABLE and the reference's SUP_SEL both reuse selInt, so source key 1
            // selects VDDA.
            var gainInt = uint.Parse(bandgapGain.pvt_GetKeyFromValue(bandgapGain.Value));
            var selInt  = uint.Parse(prbVrefSel. pvt_GetKeyFromValue(prbVrefSel.Value));
            var valInt  = uint.Parse(prbVrefVal.pvt_GetKeyFromValue(prbVrefVal.Value));
            
            uint prbValue = 0;
            // Each SetField starts from the running prbValue and the result is ORed back in. The
            // four fields therefore accumulate into one word.
            prbValue |= passPrbCtrl.SetField(prbValue, passPrbCtrl.GetFieldByName("ENABLED"),          1);
            prbValue |= passPrbCtrl.SetField(prbValue, passPrbCtrl.GetFieldByName("DEEPSLEEP_ON"), bool.Parse(depSleepVDDA.Value) ? (uint)1 : 0);
            prbValue |= passPrbCtrl.SetField(prbValue, passPrbCtrl.GetFieldByName("VDDA_ENABLE"),      1 == selInt ? (uint)1 : 0);
            prbValue |= passPrbCtrl.SetField(prbValue, passPrbCtrl.GetFieldByName("VBGR_BUF_GAIN"),  gainInt);

            // Add throws if PASS_PRB_CTRL is already in regValues. This method must therefore be
            // the only writer of that register.
            regValues.Add(passPrbCtrl, prbValue);

            var p4prefcell = m_mgr.MappedDesign.CompMgr.Locate("DralaLixWideVoltageReference") as CyP4PRefCell;
            if (null != p4prefcell)
            {
                // The carrier's block id picks the reference register and its field names. For
                // example, block 1 gives PASS_PRB_REF1 with VREF1_ENABLE, VREF1_SUP_SEL and
                // VREF1_SEL.
                int prbNum = ((CyPkFixedFunctionBlockBox)p4prefcell.Carrier).Location.BlkId;

                passPrbCtrl = (CyRegister)blockMap.GetElementByFullName("PASS_PRB_REF" + prbNum);

                prbValue = 0;
                prbValue |= passPrbCtrl.SetField(prbValue, passPrbCtrl.GetFieldByName(string.Format("VREF{0}_ENABLE", prbNum)), 1);
                prbValue |= passPrbCtrl.SetField(prbValue, passPrbCtrl.GetFieldByName(string.Format("VREF{0}_SUP_SEL", prbNum)), selInt);
                prbValue |= passPrbCtrl.SetField(prbValue, passPrbCtrl.GetFieldByName(string.Format("VREF{0}_SEL", prbNum)), valInt);

                regValues.Add(passPrbCtrl, prbValue);
            }   
		}

        protected override void GenerateManualTrim(string prefix, string indent, StringBuilder sbVars, StringBuilder sbBody) { }

        /// <summary>
        /// Each capture group is a single digit. A name such as "UAB1.h02_i3" yields UAB 1, half 0,
        /// input 2 and aroute 3.
        /// </summary>
        static readonly Regex UAB_INPUT_SWITCH_EXPR = new Regex("UAB(?<uabNum>\\d)\\.h(?<halfNum>\\d)(?<inputNum>\\d)_i(?<arouteNum>\\d)", RegexOptions.Compiled);
        
        /// <summary>
        /// Sets one field of the CSD DSI select register to 1 and keeps any bits already stored for
        /// that register. The instance number is added to the register name only when the device
        /// has more than one CSDv2 block.
        /// </summary>
        private void SetCSDv2DSIReg(int csdNum, string fieldName, IDictionary<CyRegister, uint> regValues)
        {
            string extension = m_design.Chip.DeviceNode.IpBlocks.GetIPBlockInfo("m0s8csdv2").HwCount > 1 ? csdNum.ToString() : string.Empty;
            CyRegister swDsiSel1 = RegMap.GetElementByFullName("CSD" + extension + "_SW_DSI_SEL") as CyRegister;
            CyRegField field = swDsiSel1.GetFieldByName(fieldName);

            uint value;
            if (!regValues.TryGetValue(swDsiSel1, out value))
            {
                value = 0;
            }

            regValues[swDsiSel1] = swDsiSel1.SetField(value, field, 1);
        }

        /// <summary>
        /// Identifies the dynamic switches and sets up their muxing patterns
        /// </summary>
        /// <param name="net">The net to generate static switches of</param>
        /// <param name="regValues">Register values to write to the chip. Values are oRed together</param>
        /// <param name="isMuxSwitchDouble">Describes if the mux switches have two states</param>
        protected override void GetNetConfig(ICyAnalogCgNet net, SortedDictionary<CyRegister, uint> regValues, bool isMuxSwitchDouble)
        {
            // The base class writes the net's switch settings first. This override only adds UAB
            // input mapping and CSD DSI bits on top.
            base.GetNetConfig(net, regValues, isMuxSwitchDouble);

            CyPkRtrNet rtrNet = (CyPkRtrNet)net;

            // A set is used because static nodes and muxed routes can share a switch. Each switch
            // is then handled only once.
            HashSet<CyPkRtrSwitchNode> switches = new HashSet<CyPkRtrSwitchNode>();

            if (rtrNet.AllStaticNodes != null)
            {
                switches.UnionWith(
                    rtrNet.AllStaticNodes.Where<CyPkRtrNode>(node => node.IsSwitch).Cast<CyPkRtrSwitchNode>());
            }

            CyPkRtrMuxNet muxNet = net as CyPkRtrMuxNet;

            if (muxNet != null && muxNet.MuxedSolutions != null)
            {
                
                foreach (IList<CyPkRtrNode> route in muxNet.MuxedSolutions)
                {
                    switches.UnionWith(
                        route.Where<CyPkRtrNode>(node => node.IsSwitch).Cast<CyPkRtrSwitchNode>());
                }
            }

            foreach (CyPkRtrSwitchNode node in switches)
            {
                Match uabInputSwitchMatch = UAB_INPUT_SWITCH_EXPR.Match(node.Name);
                if (uabInputSwitchMatch.Success)
                {
                    string uabNumString = uabInputSwitchMatch.Groups["uabNum"].Value,
                           halfNumString = uabInputSwitchMatch.Groups["halfNum"].Value,
                           inputNumString = uabInputSwitchMatch.Groups["inputNum"].Value,
                           arouteNumString = uabInputSwitchMatch.Groups["arouteNum"].Value;
                    int uabNum, halfNum, inputNum, arouteNum;
                    if (int.TryParse(uabNumString, out uabNum)
                        && int.TryParse(halfNumString, out halfNum)
                        && int.TryParse(inputNumString, out inputNum)
                        && int.TryParse(arouteNumString, out arouteNum))
                    {
                        // Records which aroute feeds this UAB half's input. If no half-UAB cell
                        // sits at that location, the switch is skipped.
                        CyP4HalfUabCell uab = FindUABAt(uabNum, halfNum);
                        if (uab != null)
                        {
                            uab.InputMapping[inputNum] = arouteNum;
                        }
                    }
                }

                // A pin may serve as cmod, as csh tank, or as both. Each role sets its own DSI
                // field on the CSD instance that owns it.
                if (m_mgr.IsCSDv2CmodCshPinSwitch(node))
                {
                    int port, pin;
                    m_mgr.GetPortPinFromHSIOMRegister(node.Info, out port, out pin);

                    CyPkPinModel pinResModel = m_mgr.MappedDesign.DB.DWRMgr.GetResourceModel<CyPkPinModel>(CyResourceType.Pin);
                    CyPad pad = pinResModel.GetPadFromPackageOrFitter(port, pin);

                    CyFixedFunction cmodFFB = pad.GetFFBFromPad("CSD", "cmod", true);
                    CyFixedFunction cshTankFFB = pad.GetFFBFromPad("CSD", "csh", true);

                    if (cmodFFB != null)
                    {
                        SetCSDv2DSIReg(cmodFFB.Inst, "DSI_CMOD", regValues);
                    }

                    if (cshTankFFB != null)
                    {
                        SetCSDv2DSIReg(cshTankFFB.Inst, "DSI_CSH_TANK", regValues);
                    }
                }
            }
        }

        /// <summary>
        /// Builds the hierarchical HALFUAB location inside the given UAB and returns the cell
        /// placed there. Returns null when the location has no box or holds another cell type.
        /// </summary>
        private CyP4HalfUabCell FindUABAt(int uab, int half)
        {
            CyHierarchicalFFBLocation uabLocation = CyHierarchicalFFBLocation.Create(m_mgr.MappedDesign.Chip.Location.ChipId,
                CyPkFFBLocation.FFBType.HALFUAB, half, CyHierarchicalFFBLocation.AHodType.UAB, uab);

            CyPkFixedFunctionBlockBox uabBox = m_mgr.MappedDesign.Chip.GetFFBAt(uabLocation.BlkType, uabLocation.BlkId);
            if (uabBox != null)
            {
                return uabBox.Carrying as CyP4HalfUabCell;
            }

            return null;
        }

        /// <summary>
        /// Function for iterating over all switches in all sar muxes and generating their values
        /// </summary>
        /// <param name="mgr">Manager which has the sar muxes to traverse</param>
        /// <param name="regValues">Register values to write to the chip. Values are oRed together</param>
        protected override void GenerateForMuxes(ICyAnalogCgNetMgr mgr, SortedDictionary<CyRegister, uint> regValues)
        {
            base.GenerateForMuxes(mgr, regValues);

            CyM0S8AnalogMgr m0s8Mgr = mgr as CyM0S8AnalogMgr;

            // A direct cast follows the "as". A manager of another type would throw a
            // NullReferenceException here.
            foreach (CyP4RtrSarMuxNet sarMux in m0s8Mgr.SarMuxes)
            {
                GenerateForSarMux(sarMux, regValues);
            }
        }

        /// <summary>
        /// Iterates over the switches in the passed sar mux item
        /// </summary>
        /// <param name="muxNet">sar mux with switches to iterate over</param>
        /// <param name="regValues">Register values to write to the chip. Values are oRed together</param>
        private void GenerateForSarMux(CyP4RtrSarMuxNet muxNet, SortedDictionary<CyRegister, uint> regValues)
        {
            // switchMux has one entry per mux input index. An entry may be null when nothing is
            // connected to that input.
            List<List<CyPkRtrSwitchNode>> switchMux;
            muxNet.GetStaticMuxSwitches(out switchMux);

            foreach (CyPkRtrSwitchNode switchNode in muxNet.Switches)
            {
                // Virtual switches and special IO switches have no register to set here.
                if (!switchNode.IsVirtual && !switchNode.IsSpecialIOSwitch)
                {
                    DoDeviceSpecificSwitchConfig(switchNode, muxNet, regValues);
                    SetRegForStaticSwitch(regValues, switchNode);
                }
            }
            
            //set the select bit for each potential input
            //this is a mux
            CyP4SarMuxCell sarMux = muxNet.MuxInst as CyP4SarMuxCell;

            if (null == sarMux)
            {
                return;
            }

            // True when this net is the minus mux of its SAR mux pair. This decides whether the
            // channel tables below record plus pins, minus pins or negative selects.
            bool isVMinusMux = muxNet.SarMuxMinusInfo.MinusMux == muxNet;

            //iterate all the possible connection points
            for (int i = 0; i < switchMux.Count; i++)
            {
                List<CyPkRtrSwitchNode> muxPortConnection = switchMux[i];
                muxNet.GetMuxInput(i);

                if (muxPortConnection != null)
                {
                    foreach (CyPkRtrSwitchNode switchNodeInMux in muxPortConnection)
                    {
                        CyAnalogInfoBase sarInfo = switchNodeInMux.SarRegInfo;
                        CyRegister register = sarInfo.GetRegister(RegMap);

                        if (!regValues.ContainsKey(register))
                        {
                            regValues.Add(register, 0);
                        }

                        //set the corresponding bit for the switch
                        regValues[register] |= ((uint)1 << sarInfo.Bit);

                        if (!switchNodeInMux.IsSpecialIOSwitch)
                        {
                            SetRegForStaticSwitch(regValues, switchNodeInMux);
                            DoDeviceSpecificSwitchConfig(switchNodeInMux, muxNet, regValues);
                        }
                    }

                    //IO switch is only for plus port muxes, so check if it's a vminus mux
                    bool isVMinusMuxInput = (i >= muxNet.NumMuxInputs);

                    //Get corresponding switch - may be null if mux only has one thing connected
                    CyPkRtrSwitchNode sarSwitch = muxNet.GetHwControlledSwitch(i);

                    //no sar input in the route
                    if (sarSwitch != null)
                    {
                        //IO switch always goes to Vin plus
                        if (!isVMinusMux)
                        {
                            //it is vplus mux
                            SetPortPinForChannel(i, sarSwitch.SarInfo.PlusPortPin, sarMux.PlusPortPinByChannel);
                        }
                        //is it a VMinus input
                        else if (isVMinusMuxInput)
                        {
                            //make sure the range is correct (will either equal num mux inputs of less depending if this is an external mux input)
                            int finalI = sarSwitch.SarInfo.NegSel;
                            // Minus-mux inputs follow the plus inputs in the index space. With 8
                            // mux inputs, i = 9 maps to VNegSelByChannel[1].
                            int arrayIndex = i - muxNet.NumMuxInputs;

                            //only set if this switch is directly connected to the max
                            //otherwise it will be handled in setting port pin for channel as an
                            //external mux input
                            sarMux.VNegSelByChannel[arrayIndex] = finalI;
                        }
                        else if ((isVMinusMux) && (sarSwitch.SarInfo.IsStandaloneVminus))
                        {
                            //sar solution using direct vminus connection
                            SetPortPinForChannel(i, sarSwitch.SarInfo.MinusPortPin, sarMux.MinusPortPinByChannel); 
                        }
                    }
                }
            }
        }

        /// <summary>
        /// If a port/pin pair has been determined for a channel, keep it for future use
        /// by the firmware
        /// </summary>
        /// <param name="inputId">id of the input to set</param>
        /// <param name="portPin">sar io/mux switch to set port pin of</param>
        /// <param name="channelMap">map to set port/pin on</param>
        private void SetPortPinForChannel(int inputId, Tuple<int, int> portPin, CyVector<CyPair<int, int>> channelMap)
        {
            // A null port/pin leaves the channel table unchanged. Padding with null keeps the
            // indices aligned with the input ids.
            if (portPin != null)
            {
                //fill in skipped values to avoid out of range exceptions
                while (channelMap.Count <= inputId)
                {
                    channelMap.Add(null);
                }

                //set corresponding value
                channelMap[inputId] = new CyPair<int, int>(portPin);
            }
        }
	}
}
