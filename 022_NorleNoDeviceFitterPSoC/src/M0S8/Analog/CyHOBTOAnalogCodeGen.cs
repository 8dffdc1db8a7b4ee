using System.Collections.Generic;
using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Arch;
using NorleNo.Common.Db.DeviceDb.Catalog;
using NorleNo.Device.FitterPSoC.Common.Analog;
using NorleNo.Device.FitterPSoC.Common.Arch;
using NorleNo.Device.FitterPSoC.M0S8.Mapped;

namespace NorleNo.Device.FitterPSoC.M0S8.Analog
{
    /// <summary>
    /// Analog code generator for devices with HOBTO-style PASS blocks. It adds DSAB, DFT, PMP
    /// clock, deep-sleep and enable settings.
    /// </summary>
    internal class CyHOBTOAnalogCodeGen : CyM0S8AnalogCodeGen
    {
        #region Data Members

        protected virtual string[] DSABRegisterNames
        {
            get 
            {
                var numPasses = CyPkAnalogUtils.GetPassCount(m_mgr.MappedDesign.Chip.DeviceNode);
                var rv = new string[numPasses];

                // The PASS index appears in the register name only on devices with more than one
                // PASS. For two passes this gives PASS0_DSAB_DSAB_CTRL and PASS1_DSAB_DSAB_CTRL.
                var fullNmBase = 1 < numPasses ? "PASS{0}_DSAB_DSAB_CTRL" : "PASS_DSAB_DSAB_CTRL";
                for (var i = 0; i < rv.Length; ++i)
                {
                    rv[i] = string.Format(fullNmBase, i);
                }

                return rv;
            }
        }

        protected virtual string DSABSelFieldName
        { get { return "SEL_OUT"; } }

        protected virtual string DSABCurrentSelFieldName
        { get { return "CURRENT_SEL"; } }

        protected virtual string DSABEnFieldName
        { get { return "ENABLED"; } }

        protected virtual string DFTCtrlName
        { get { return "DFT_CTRL"; } }

        protected virtual string DFTModeField
        { get { return "DFT_MODE"; } }

        // CTB_CTRL register contains DEEPSLEEP_ON, ENABLED fields relevant to CTB.
        // and its name is different among devices.

        protected virtual string CTBControlRegsterName
        {
            get { return "CTB_CTRL"; }
        }

        // SAR_CTRL register contains DEEPSLEEP_ON, ENABLED fields relevant to SAR.
        // and its name is different among devices.

        protected virtual string SARControlRegsterName
        {
            get { return "CTRL"; }
        }

        // ARBUS_CTRL register contains DEEPSLEEP_ON, ENABLED fields relevant to ARBUS.
        // and its name is different among devices.

        protected virtual string ARouteControlRegisterName
        {
            get { return "CTRL"; }
        }
        #endregion

        #region Methods

        /// <summary>
        /// Maps a block base name prefix to its local control register and field. Returns null for
        /// both outputs when the prefix is not CTB, SAR or ART, and callers then skip the block.
        /// </summary>
        protected virtual string GetDeepSleepRegisterForBlock(string blockName, out string fieldName)
        {
            if (blockName.StartsWith("CTB"))
            {
                fieldName = "DEEPSLEEP_ON";
                return CTBControlRegsterName;
            }

            if (blockName.StartsWith("SAR"))
            {
                fieldName = "DEEPSLEEP_ON";
                return SARControlRegsterName;
            }

            if (blockName.StartsWith("ART"))
            {
                fieldName = "DEEPSLEEP_ON";
                return ARouteControlRegisterName;
            }

            fieldName = null;
            return null;
        }

        protected virtual string GetEnableRegisterForBlock(string blockName, out string fieldName)
        {
            if (blockName.StartsWith("CTB"))
            {
                fieldName = "ENABLED";
                return CTBControlRegsterName;
            }

            if (blockName.StartsWith("SAR"))
            {
                fieldName = "ENABLED";
                return SARControlRegsterName;
            }

            if (blockName.StartsWith("ART"))
            {
                fieldName = "ENABLED";
                return ARouteControlRegisterName;
            }

            fieldName = null;
            return null;
        }

        #endregion

        #region Constructors

        public CyHOBTOAnalogCodeGen(CyHOBTOAnalogMgr mgr, bool isProfiling)
            : base(mgr, isProfiling)
        { }

        #endregion

        protected override void DoDeviceSpecificSwitchConfig(ICyAnalogCgSwitch switchNode, ICyAnalogCgNet net,
                                                          IDictionary<CyRegister, uint> regValues)
        {
            base.DoDeviceSpecificSwitchConfig(switchNode, net, regValues);

            var rtrNet = net as CyPkRtrNet;
            if (null == rtrNet)
            {
                return;
            }
            
            // The register base name serves as the block prefix. The full register name is this
            // base name plus "_" plus the local register name.
            var blockName = ((CyBlockElement)switchNode.Info.GetRegister(RegMap)).BaseName;

            string fieldName;

            // Set DEEPSLEEP_ON if required by net definitions. This won't override any ENABLED settings
            // because only valid fullnames are processed.
            // Last value by reference contains fieldname.
            if (rtrNet.CapabilitiesRequired.Contains("DeepSleep"))
            {
                var regName = GetDeepSleepRegisterForBlock(blockName, out fieldName);

                if (null != regName && null != fieldName)
                {
                    SetFieldInRegister(blockName, regName, fieldName, 1, regValues);
                }
            }

            {
                // ENABLED is set for every switch whose block is known, whether or not DeepSleep
                // is required.
                var regName = GetEnableRegisterForBlock(blockName, out fieldName);

                if (null != regName && null != fieldName)
                {
                    SetFieldInRegister(blockName, regName, fieldName, 1, regValues);
                }
            }
        }

        /// <summary>
        /// Given a fully-qualified register name, a field-name, and a value, binds the value into
        /// the provided dictionary using a syntactically-correct mask.
        /// </summary>
        /// <param name="fullName">Fully-qualified name of a register in the register map</param>
        /// <param name="fieldName">Name of field within register to apply value to</param>
        /// <param name="value">The value to be applied in the field</param>
        /// <param name="regValues">Dictionary of register values to be updated with the specified value.</param>
        private void SetFieldInRegister(string fullName, string fieldName, uint value, IDictionary<CyRegister, uint> regValues)
        {
            var register = RegMap.GetElementByFullName(fullName) as CyRegister;
            SetFieldInRegister(register, fieldName, value, regValues);
        }

        /// <summary>
        /// Given a block name, a register name, a field-name, and a value, binds the
        /// value into the provided dictionary using a syntactically-correct mask.
        /// </summary>
        /// <param name="blockName">Name of the block that the register is contained within</param>
        /// <param name="regName">Name of a register (locally contained within the block above)</param>
        /// <param name="fieldName">Name of field within register to apply value to</param>
        /// <param name="value">The value to be applied in the field</param>
        /// <param name="regValues">Dictionary of register values to be updated with the specified value.</param>
        private void SetFieldInRegister(string blockName, string regName, string fieldName, uint value, IDictionary<CyRegister, uint> regValues)
        {
            var fullName = blockName + "_" + regName;
            SetFieldInRegister(fullName, fieldName, value, regValues);
        }
        
        /// <summary>
        /// Given a register, a field-name, and a value, binds the value into
        /// the provided dictionary using a syntactically-correct mask.
        /// All private overloads of SetFieldInRegister() reference this core implementation.
        /// </summary>
        /// <param name="register">CyRegister to be updated</param>
        /// <param name="fieldName">Name of field within register to apply value to</param>
        /// <param name="value">The value to be applied in the field</param>
        /// <param name="regValues">Dictionary of register values to be updated with the specified value.</param>
        private void SetFieldInRegister(CyRegister register, string fieldName, uint value, IDictionary<CyRegister, uint> regValues)
        {
            var field = register.GetFieldByName(fieldName);

            if(!regValues.ContainsKey(register))
            {
                regValues.Add(register, 0);
            }

            // SetField merges the new field into the stored value, so other fields already set in
            // that register are kept.
            regValues[register] = register.SetField(regValues[register], field, value);
        }

        protected override void AddDeviceSpecificSettings(IDictionary<CyRegister, uint> regValues)
        {
            base.AddDeviceSpecificSettings(regValues);

            #region PASS 4 DSAB Bits

            if (m_mgr.HasPASS)
            {
                int ctbCount;
                int ctbmCount;
                int c4C3CtbCount;

                CyPkAnalogUtils.GetCtbCount(Chip.DeviceNode, out ctbCount, out ctbmCount, out c4C3CtbCount);

                // Sized by the larger of the CTB and CTBM counts. An abuf HodId at or beyond that
                // size would throw an IndexOutOfRangeException.
                var affectedCtbCellsPresent = new bool[System.Math.Max(ctbmCount, ctbCount)];
                var dsab = 0U;

                foreach (var comp in m_design.CompMgr)
                {
                    var abufCell = comp as CyP4AbufCell;
                    if (null != abufCell)
                    {
                        var hobtoNum = ((CyHierarchicalFFBLocation)abufCell.Location).HodId;

                        affectedCtbCellsPresent[hobtoNum] = true;

                        if(abufCell.NeedsDSAB)
                        {
                            // Bit n of the DSAB select mask marks CTB n. For example, abufs at 0
                            // and 2 needing DSAB give 0x5.
                            dsab |= (1U << hobtoNum);
                        }
                    }
                }

                foreach (var nm in DSABRegisterNames)
                {
                    var dsabReg = RegMap.GetElementByFullName(nm) as CyRegister;
                    if (null != dsabReg)
                    {
                        if (!regValues.ContainsKey(dsabReg))
                        {
                            regValues.Add(dsabReg, 0);
                        }

                        // The same mask is written to every PASS DSAB register.
                        SetFieldInRegister(dsabReg, DSABSelFieldName, dsab, regValues);

                        // If using DSAB to select bank, enable it unconditionally
                        if (dsab != 0U)
                        {
                            SetFieldInRegister(dsabReg, DSABEnFieldName, 1U, regValues);
                        }

                        // S8SRSSLT/M0S8SRSSULT have additional control field
                        var isV2 = 0 < Chip.DeviceNode.IpBlocks.GetIPBlockInfo("s8srsslt").HwCount
                                || 0 < Chip.DeviceNode.IpBlocks.GetIPBlockInfo("m0s8srssult").HwCount
                                ;

                        // The current select is written when any CTB uses DSAB, or always on the
                        // two SRSS variants, which use the fixed value 0x20. An empty field name
                        // skips the write.
                        var needDSABCurrentSel = (0U != dsab) | isV2;
                        if (needDSABCurrentSel)
                        {
                            var currentSelVal = isV2 ? 0x20U : m_design.Chip.Params.DsabCurrentSelValue;

                            if (!string.IsNullOrEmpty(DSABCurrentSelFieldName))
                            {
                                SetFieldInRegister(dsabReg, DSABCurrentSelFieldName, currentSelVal, regValues);
                            }
                        }
                    }
                }

                // Apply DFT setup for each CTB supporting it on PASS4AL or PASS4A.

                var pass4al = Chip.DeviceNode.IpBlocks.GetIPBlockInfo("s8pass4al");
                // Falls back to m0s8pass4a when s8pass4al is absent, so only one of the two drives
                // the DFT setup.
                if (0 == pass4al.HwCount)
                {
                    pass4al = Chip.DeviceNode.IpBlocks.GetIPBlockInfo("m0s8pass4a");
                }

                if (0 < pass4al.HwCount)
                {
                    // In FF2 the registers are named CTB0, CTB1, CTBM...
                    // ...in prior devices the register names were CTBM0, CTBM1, etc.

                    var prefix = 0 < ctbCount ? "CTB" : "CTBM";
                    for (var i = 0; i < affectedCtbCellsPresent.Length; ++i)
                    {
                        // DFT_MODE 3 is written for every index up to the array size, not only for
                        // CTBs that hold an abuf.
                        SetFieldInRegister(prefix + i, DFTCtrlName, DFTModeField, 3U, regValues);
                    }
                }

                // Apply clock source for PASS PMPs on PASS4B
                if (0 < Chip.DeviceNode.IpBlocks.GetIPBlockInfo("m0s8pass4b").HwCount)
                {
                    SetFieldInRegister("PASS_PASS_CTRL", "PMPCLK_BYP", 1U, regValues);
                    SetFieldInRegister("PASS_PASS_CTRL", "PMPCLK_SRC", 1U, regValues);
                }
            }

            #endregion
        }

    }
}
