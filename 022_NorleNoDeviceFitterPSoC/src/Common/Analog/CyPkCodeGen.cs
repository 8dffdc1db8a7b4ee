using System;
using System.Text;
using System.Collections.Generic;
using System.Diagnostics.Contracts;

using NorleNo.Device.FitterPSoC.Common.Mapped;
using NorleNo.Device.FitterPSoC.Common.Arch;
using NorleNo.Device.FitLib.Tools;
using NorleNo.Common.Base;
using System.Linq;
using NorleNo.Common.ProjMgmt.Model;
using CyFitMessages = NorleNo.Device.FitterPSoC.pft;

namespace NorleNo.Device.FitterPSoC.Common.Analog
{
    internal abstract class CyPkCodeGen : ICyAnalogCodeGen
    {
        private const string UNUSED_ADDRESS = "CY_AMUX_UNUSED"; // built-in define to get address of a null-terminal register

        protected CyPkDesignMapped m_design;

        #region Private

        private sealed class RegisterComparer : IComparer<CyRegister>
        {
            public int Compare(CyRegister x, CyRegister y)
            {
                return x.Address.CompareTo(y.Address);
            }
        }
        #endregion


        public CyPkCodeGen(CyPkDesignMapped design, bool isProfiling)
        {
            this.m_design = design;
            this.IsProfiling = isProfiling;
        }

        public void GenerateAll(ICyAnalogCgNetMgr mgr)
        {
            // Routing info is cleared first because each AddAnalogRoutingInfo call below only
            // appends. Without the reset, a second run would duplicate every entry.
            Chip.ResetAnalogRoutingInfo();

            CyProfTimer profTimer = new CyProfTimer();
            profTimer.Start("AnalogCodeGen grabRegMap");
            // The first read of RegMap is done here only so its load time is profiled on its own.
            var regMap = this.RegMap; // lazy load and cache
            profTimer.Stop(IsProfiling);

            profTimer.Start("AnalogCodeGen initialize");

            mgr.GetPumpSettings();

            // Keys are ordered by register address. ConsolidateRegisterWrites relies on this
            // order, both to merge repeated addresses and to find adjacent ones.
            SortedDictionary<CyRegister, uint> regValues =
                new SortedDictionary<CyRegister, uint>(new RegisterComparer());

            // d) Add device-specific settings
            AddDeviceSpecificSettings(regValues);

            profTimer.Stop(IsProfiling);

            // a) do static nets
            profTimer.Start("AnalogCodeGen doStaticNets");
            foreach (ICyAnalogCgNet net in mgr.StaticNets)
            {
                // Static nets go first, then the muxes. Both only OR bits into regValues, so the
                // order does not change the final register values.
                GetNetConfig(net, regValues, false);
            }
            profTimer.Stop(IsProfiling);

            // b) do analog muxes
            profTimer.Start("AnalogCodeGen doAnalogMuxes");
            GenerateForMuxes(mgr, regValues);
            profTimer.Stop(IsProfiling);

            profTimer.Start("AnalogCodeGen GenerateStaticRegTable");
            // The "Default" table is taken before EnableVrefs runs. Any bits EnableVrefs adds
            // appear only in the consolidated writes below, not in this table.
            GenerateStaticRegTable(regValues);
            profTimer.Stop(IsProfiling);

            profTimer.Start("AnalogCodeGen EnableVrefs");
            EnableVrefs(regValues);
            profTimer.Stop(IsProfiling);

            profTimer.Start("AnalogCodeGen CombineBytes");
            // combine 16bit writes into 32bit
            // combine byte writes into 16bit
            foreach (var regWrite in ConsolidateRegisterWrites(regValues))
            {
                // Every consolidated write becomes one C statement under "Default".
                // GenerateAnalogDefault later places these inside AnalogSetDefault.
                Chip.AddAnalogRoutingInfo("Default", 0, WriteConfig(regWrite.BaseRegister, (int) regWrite.NumBytes, regWrite.Value), true);
            }
            profTimer.Stop(IsProfiling);
        }

        /// <summary>
        /// Combines ByteWord->Byte, Byte->Byte, ByteWord->ByteWord writes
        /// regValues is expected to be ordered.
        /// </summary>
        /// <param name="regValues"></param>
        /// <returns></returns>
        private IEnumerable<CyRegisterWrite> ConsolidateRegisterWrites(IEnumerable<KeyValuePair<CyRegister, uint>> regValues)
        {
            var combinedWrites = new List<CyRegisterWrite>();
            uint regSize = (uint) (RegisterSize / 8);

            // Phase 0: O(n) combine multiple register writes to the same address
            CyRegister prevReg = null;
            foreach (var rv in regValues)
            {
                if (prevReg != null && prevReg.Address == rv.Key.Address)
                {
                   // Registers with the same address sort next to each other because the
                   // dictionary is keyed by address, so OR-ing here merges every write to one
                   // address into a single value. The result keeps the later key as its base
                   // register.
                   combinedWrites[combinedWrites.Count - 1] = CyRegisterWrite.Create(rv.Key, 0u, rv.Value | combinedWrites[combinedWrites.Count - 1].Value, regSize); // there were multiple writes to the register; combine them
                }
                else
                {
                     combinedWrites.Add(CyRegisterWrite.Create(rv.Key, 0u, rv.Value, regSize));
                }
                prevReg = rv.Key;
            }

            // Phase I: O(n) eager combine 8-bit writes to form 16-bit ones
            List<CyRegisterWrite> phaseIwrites = new List<CyRegisterWrite>(combinedWrites);
            {
                // Pairing runs only when the native width is one byte. A byte at an even address
                // absorbs the byte at the next address. For example, 0x12 at 0x100 and 0x34 at
                // 0x101 become the 16-bit value 0x3412 at 0x100.
                if (regSize < 2)
                    for (int i = 1; i < phaseIwrites.Count; ++i)
                        if (
                                phaseIwrites[i - 1] != null &&
                                phaseIwrites[i - 1].Address % 2 == 0 &&
                                phaseIwrites[i - 1].NumBytes == 1 &&
                                phaseIwrites[i].NumBytes == 1 &&
                                phaseIwrites[i - 1].Address + 1 == phaseIwrites[i].Address
                           )
                        {
                            CyRegisterWrite combined = phaseIwrites[i - 1].Combine(phaseIwrites[i]); // combine two adjacent writes
                            // Create returns null when a check fails, such as a value that is too
                            // wide or misaligned. In that case both byte writes are kept as they
                            // are.
                            if (combined != null)
                            {
                                phaseIwrites[i - 1] = combined;
                                // The absorbed slot is nulled so it isn't paired again in the next
                                // iteration. The null check on i - 1 also stops a nulled entry
                                // from starting a new pair.
                                phaseIwrites[i] = null;
                            }
                        }
            }

            // Filter out nulls
            List<CyRegisterWrite> phaseIftiwrites = new List<CyRegisterWrite>(phaseIwrites.Count);
            {
                foreach (CyRegisterWrite candidate in phaseIwrites)
                {
                    if (candidate != null)
                        phaseIftiwrites.Add(candidate);
                }
            }


            // Phase II: O(n) eager combine 16-bit writes to form 32-bit ones
            List<CyRegisterWrite> phaseIIwrites = new List<CyRegisterWrite>(phaseIftiwrites);
            {
                if (regSize < 4)
                    for (int i = 1; i < phaseIIwrites.Count; ++i)
                        if (
                                phaseIIwrites[i - 1] != null &&
                                phaseIIwrites[i - 1].Address % 4 == 0 &&
                                phaseIIwrites[i - 1].NumBytes == 2 &&
                                phaseIIwrites[i].NumBytes == 2 &&
                                phaseIIwrites[i - 1].Address + 2 == phaseIIwrites[i].Address
                           )
                        {
                            CyRegisterWrite combined = phaseIIwrites[i - 1].Combine(phaseIIwrites[i]); // combine two adjacent writes
                            if (combined != null)
                            {
                                phaseIIwrites[i - 1] = combined;
                                phaseIIwrites[i] = null;
                            }
                        }
            }

            // Filter out nulls
            List<CyRegisterWrite> finalWrites = new List<CyRegisterWrite>(phaseIIwrites.Count);
            {
                foreach (CyRegisterWrite candidate in phaseIIwrites)
                {
                    if (candidate != null)
                        finalWrites.Add(candidate);
                }
            }

            // The order follows ascending address. Each write's width is always 1, 2 or 4, and its
            // address is aligned to that width.
            return finalWrites;
        }

        /// <summary>
        /// This is one pending store of 1, 2 or 4 bytes starting at BaseRegister.Address + Offset.
        /// Values are little-endian, so the lowest byte lands at the lowest address.
        /// </summary>
        private sealed class CyRegisterWrite
        {
            public CyRegister BaseRegister { get; private set; }
            public uint Offset { get; private set; } // offset from base register
            public uint Address { get { return BaseRegister.Address + Offset; } }
            public uint Value { get; private set; }
            public uint NumBytes { get; private set; }

            private CyRegisterWrite(CyRegister baseRegister, uint offset, uint value, uint numBytes)
            {
                this.BaseRegister = baseRegister;
                this.Offset = offset;
                this.Value = value;
                this.NumBytes = numBytes;
            }

            /// <summary>
            /// This returns null instead of throwing when a check fails. The checks are a null
            /// register, a value wider than numBytes, a 2- or 4-byte write at a misaligned address,
            /// or any size other than 1, 2 or 4.
            /// </summary>
            public static CyRegisterWrite Create(CyRegister baseRegister, uint offset, uint value, uint numBytes)
            {
                // sanity check the instance
                if (baseRegister == null)
                    return null; // needs valid base register
                switch (numBytes)
                {
                    case 1:
                        if (value > 255u)
                            return null;
                        break;
                    case 2:
                        if (value > 65535u)
                            return null;
                        if ((baseRegister.Address + offset) % 2 != 0)
                            return null;
                        break;
                    case 4:
                        // no need to check for value because values are uint32 already
                        if ((baseRegister.Address + offset) % 4 != 0)
                            return null;
                        break;
                    default:
                        return null; // you can't write 0 bytes or sizes other than 1, 2 or 4
                }
                return new CyRegisterWrite(baseRegister, offset, value, numBytes);
            }

            /// <summary>
            /// Only same-size writes can merge, and only when the successor starts exactly where
            /// this one ends. The successor's bits are shifted above this write's bits. Any other
            /// pair gives null.
            /// </summary>
            public CyRegisterWrite Combine(CyRegisterWrite successor)
            {
                if (
                       NumBytes == 1 && successor.NumBytes == 1 &&
                       successor.Address == Address + 1
                   )
                {
                    return CyRegisterWrite.Create(BaseRegister, Offset, Value | (successor.Value << 8), 2);
                }
                else if (
                            NumBytes == 2 && successor.NumBytes == 2 &&
                            successor.Address == Address + 2
                        )
                {
                    return CyRegisterWrite.Create(BaseRegister, Offset, Value | (successor.Value << 16), 4);
                }

                return null;
            }
        }

        protected bool IsProfiling { get; private set; }

        protected CyPkChip Chip
        {
            get { return m_design.Chip; }
        }

        protected CyBlockRegMap RegMap
        {
            get { return Chip.DeviceNode.RegisterMap; }
        }


        #region GENERATION - Abstract and Virtual methods

        /// <summary>
        /// For M8C, M0 - If we are in immo mode, no more vrefs can be enabled
        /// So, need to override this method for M8C
        /// </summary>
        /// <param name="regValues"></param>
        protected abstract void EnableVrefs(SortedDictionary<CyRegister, uint> regValues);


        /// <summary>
        /// Returns 8, 16 or 32 (numbers of bits)
        /// </summary>
        protected abstract int RegisterSize { get; }


        #region Manual trim methods
        protected abstract void GenerateManualTrim(string prefix, string indent, StringBuilder sbVarDecl, StringBuilder sbBody);
        #endregion

        /// <summary>
        /// Returns reference oscillator register in full name format.
        /// </summary>
        protected abstract string RORegister { get;}

        protected abstract string GenAmuxFastFuncs(string prefix, string indent, out string headerInfo);
        #endregion GENERATION - Abstract and Virtual methods


        #region GENERATION - Generate for Muxes
        /// <summary>
        /// Including IM mux and Vref mux & bus
        /// </summary>
        protected virtual void GenerateForMuxes(ICyAnalogCgNetMgr mgr, SortedDictionary<CyRegister, uint> regValues)
        {
            bool muxableSwitchDoubleConn;
            foreach (ICyAnalogCgMux mux in mgr.Muxes)
            {
                Chip.AddAnalogRoutingInfo((string)mux.MuxCell.Name, mux.MuxCell.MuxinWidth);
                // When the mux uses double switching, each input has an outer and an inner switch,
                // and the tables hold two slots per input.
                muxableSwitchDoubleConn = mux.IsDoubleSwitching;

                // 1 get switch configuration of entire net starting form mux guts.
                GetNetConfig(mux.Guts, regValues, muxableSwitchDoubleConn);

                // b. Generate API
                GenerateAPIForMux(regValues, mux, muxableSwitchDoubleConn);
            }
        }

        /// <summary>
        /// To be sharable by broadcast and non-broadcast, vrefs
        /// </summary>
        protected virtual void GenerateAPIForMux(SortedDictionary<CyRegister, uint> regValues, ICyAnalogCgMux mux, bool muxRequestsDoubleSwitching)
        {
            // 3. Generate mux table APIs
            int muxinWidth = mux.MuxCell.MuxinWidth;
            if (muxRequestsDoubleSwitching)
            {
                // The tables interleave the switches: slot 2i holds input i's outer switch and
                // slot 2i + 1 holds its inner one.
                muxinWidth *= 2;
            }

            string[] addressTable = new string[muxinWidth];
            uint[] valueTable = new uint[muxinWidth];
            bool atleastOneActiveSwitch = false;
            // Create mux table
            for (int i = 0; i < mux.MuxCell.MuxinWidth; ++i)
            {
                ICyAnalogCgSwitch switchNode = mux.GetSwitch(CyMuxSwitchLocation.OUTER, i);
                if (switchNode != null)
                {
                    DoDeviceSpecificSwitchConfig(switchNode, mux.Guts, regValues);
                    atleastOneActiveSwitch |= PopulateMuxTable(mux, i, switchNode, CyMuxSwitchLocation.OUTER,
                        out var outerAddr, out var outerMask);

                    ICyAnalogCgSwitch innerSwitchNode = null;
                    CyRegister innerAddr = null;
                    uint innerMask = 0;
                    if (muxRequestsDoubleSwitching)
                    {
                        innerSwitchNode = mux.GetSwitch(CyMuxSwitchLocation.INNER, i);
                        //  0. c do device specific switch node
                        if (innerSwitchNode != null)
                        {
                            DoDeviceSpecificSwitchConfig(innerSwitchNode, mux.Guts, regValues);
                        }

                        atleastOneActiveSwitch |= PopulateMuxTable(mux, i, innerSwitchNode, CyMuxSwitchLocation.INNER,
                            out innerAddr, out innerMask);
                    }

                    // A hardware-controlled mux gets no Set/Unset table entries. Its switch bits
                    // go straight into the static register values instead, and its table slots
                    // stay null or zero.
                    if (mux.MuxCell.IsHardwareControl)
                    {
                        if (muxRequestsDoubleSwitching && innerAddr != null)
                        {
                            if (regValues.ContainsKey(innerAddr))
                                regValues[innerAddr] = regValues[innerAddr] | innerMask;
                            else
                                regValues.Add(innerAddr, innerMask);
                        }
                        
                        if (outerAddr != null)
                        {
                            if (regValues.ContainsKey(outerAddr))
                                regValues[outerAddr] = regValues[outerAddr] | outerMask;
                            else
                                regValues.Add(outerAddr, outerMask);
                        }
                    }
                    else if (muxRequestsDoubleSwitching)
                    {
                        addressTable[i * 2 + 0] = (outerAddr != null) ? outerAddr.ShortDefineAddress : null;
                        valueTable[i * 2 + 0] = outerMask;
                        addressTable[i * 2 + 1] = (innerAddr != null) ? innerAddr.ShortDefineAddress : null;
                        valueTable[i * 2 + 1] = innerMask;
                    }
                    else
                    {
                        addressTable[i] = (outerAddr != null) ? outerAddr.ShortDefineAddress : null;
                        valueTable[i] = outerMask;
                    }
                }
            }

            // A mux that has no switch on any input gets no table at all. Later code takes a
            // missing table to mean the mux is unused.
            if (atleastOneActiveSwitch)
            {
                // Only do this deduce if all inner switches are unused.
                if (muxRequestsDoubleSwitching)
                {
                    bool foundActiveInnerSwitches = false;
                    // Only the odd slots are scanned, because those hold the inner switches.
                    for (int j = 1; j < valueTable.Length; j += 2)
                    {
                        if (valueTable[j] != 0)
                        {
                            foundActiveInnerSwitches = true;
                            break;
                        }
                    }

                    // So all the inner switches are inactive (and will not be modified with UNSET/SET API).
                    if (foundActiveInnerSwitches == false)
                    {
                        // No inner switch has a mask, so the table shrinks to the outer slots
                        // only. For example, a 4-input mux goes from 8 slots to 4. The flag is
                        // then cleared, so later code treats the table as single-switch.
                        string[] newAddressTable = new string[mux.MuxCell.MuxinWidth];
                        uint[] newValueTable = new uint[mux.MuxCell.MuxinWidth];
                        
                        for (int j = 0; j < mux.MuxCell.MuxinWidth; ++j)
                        {
                            newAddressTable[j] = addressTable[j*2];
                            newValueTable[j] = valueTable[j * 2];
                        }

                        addressTable = newAddressTable;
                        valueTable = newValueTable;

                        muxRequestsDoubleSwitching = false;
                    }
                }

                // If needed remove duplicate switches from the arrays
                if (muxRequestsDoubleSwitching)
                {
                    // This runs only while the table is still interleaved. It folds an inner mask
                    // into the outer one when both switches sit in the same register.
                    RemoveDuplicateSwitches(addressTable, valueTable);
                }

                // Now, add a mux table for future use
                Chip.AddAnalogMuxTable((string)mux.MuxCell.Name, addressTable, valueTable);
            }
        }


        /// <summary>
        /// determine the address where this switch maps to, the mask necessary to set the switch.
        /// </summary>
        /// <param name="mux"></param>
        /// <param name="i"></param>
        /// <param name="switchNode"></param>
        /// <param name="switchSide"></param>
        /// <returns></returns>
        protected virtual bool PopulateMuxTable(ICyAnalogCgMux mux, int i, ICyAnalogCgSwitch switchNode, CyMuxSwitchLocation switchSide, out CyRegister addr, out uint mask)
        {
            // For each switch input, figure out its REG name & mask
            addr = null;
            mask = 0;
            // A null switch gives a null register and a zero mask, and returns false. A non-null
            // switch always returns true, even if its info type is neither of the two handled.
            if (switchNode != null)
            {
                CyAnalogInfoBase switchInfo = switchNode.Info;
                CyRegister reg = switchInfo.GetRegister(RegMap) as CyRegister;

                addr = reg;
                if (switchInfo is CyAnalogMuxInfo)
                    mask = unchecked((uint)((switchInfo as CyAnalogMuxInfo).Val << switchInfo.Bit));
                else if (switchInfo is CyAnalogSwitchInfo)
                    mask = unchecked(((uint)1) << switchInfo.Bit);

                return true;
            }
            return false;
        }

        #endregion GENERATION - Generate for Muxes


        #region CyCode builder helpers
        private void GenerateStaticRegTable(IDictionary<CyRegister, uint> regValues)
        {
            List<KeyValuePair<CyRegister, uint>> sortedRegValuesList = new List<KeyValuePair<CyRegister, uint>>(regValues);
            // The input is usually already sorted, but sorting here keeps the table in ascending
            // address order for any IDictionary passed in.
            sortedRegValuesList.Sort(delegate(KeyValuePair<CyRegister, uint> a, KeyValuePair<CyRegister, uint> b)
                { return ((a.Key.Address).CompareTo(b.Key.Address)); });
            string[] addresses = new string[sortedRegValuesList.Count];
            uint[] values = new uint[sortedRegValuesList.Count];
            for (int i = 0; i < sortedRegValuesList.Count; i++)
            {
                addresses[i] = sortedRegValuesList[i].Key.ShortDefineAddress;
                values[i] = sortedRegValuesList[i].Value;
            }

            Chip.AddAnalogMuxTable("Default", addresses, values);
        }

        private static void SetIsMuxableSwitch(ICyAnalogCgSwitch connectionNode, IDictionary<ICyAnalogCgSwitch, int> muxConnections)
        {
            //  needed for infinite-impedance muxes in the net
            if (connectionNode != null)
            {
                // Only membership matters; the stored value is never read. Assigning instead of
                // calling Add means a switch shared by two muxes does not throw.
                muxConnections[connectionNode] = 1;
            }
        }

        /// <summary>
        /// For the specified net, generate the analog settings from the AnalogRoutingManager
        /// Mux connections are not considered
        /// Here's the skinny on the algorithm:
        /// Loop through all the switches in the net directly connected to muxes.
        /// Set these switch configs accordingly.
        /// </summary>
        protected virtual void GetNetConfig(ICyAnalogCgNet net, SortedDictionary<CyRegister, uint> regValues, bool isMuxSwitchDouble)
        {
            //  1. Get deep analog connections first.  This will mark connections to mux cells.
            IDictionary<ICyAnalogCgSwitch, int> muxConnections = new Dictionary<ICyAnalogCgSwitch, int>();
            // For each mux in net
            foreach (ICyAnalogCgMux mux in net.Muxes)
            {
                // For each switch connecting mux with other resources

                for (int i = 0; i < mux.MuxCell.MuxinWidth; ++i)
                {
                    ICyAnalogCgSwitch outerSwitchNode = mux.GetSwitch(CyMuxSwitchLocation.OUTER, i);
                    SetIsMuxableSwitch(outerSwitchNode, muxConnections);

                    if (isMuxSwitchDouble)
                    {
                        ICyAnalogCgSwitch innerSwitchNode = mux.GetSwitch(CyMuxSwitchLocation.INNER, i);
                        SetIsMuxableSwitch(innerSwitchNode, muxConnections);
                    }
                }
            }

            // 2.  Get analog connections for this net
            foreach (ICyAnalogCgSwitch connectionNode in net.Switches)
            {
                // Switches owned by a mux are left out of the static values, because the generated
                // Set/Unset APIs drive them at run time. The device-specific hook still runs for
                // every switch.
                if (!muxConnections.ContainsKey(connectionNode))
                {
                    CyAnalogInfoBase connectionInfo = connectionNode.Info;
                    if (connectionInfo == null)
                    {
                        continue;
                    }

                    UpdateRegisterForSwitch(connectionInfo, regValues);
                }
                DoDeviceSpecificSwitchConfig(connectionNode, net, regValues);
            }
        }

        protected void UpdateRegisterForSwitch(CyAnalogInfoBase switchInfo, IDictionary<CyRegister, uint> regValues)
        {
            CyRegister reg = switchInfo.GetRegister(RegMap) as CyRegister;
            if (reg == null)
                return;

            // A register starts at zero the first time it is seen, so the OR below only ever adds
            // bits.
            if (!regValues.ContainsKey(reg))
                regValues.Add(reg, 0);

            if (switchInfo is CyAnalogSwitchInfo)
            {
                regValues[reg] = regValues[reg] | (((uint)1) << switchInfo.Bit); //lint !e571 Suspicious cast
            }

            else if (switchInfo is CyAnalogMuxInfo)
            {
                regValues[reg] = regValues[reg] | unchecked((uint)((switchInfo as CyAnalogMuxInfo).Val << switchInfo.Bit));
            }
        }


        protected virtual void DoDeviceSpecificSwitchConfig(ICyAnalogCgSwitch switchNode, ICyAnalogCgNet net, IDictionary<CyRegister,
                                                            uint> regValues)
        {
            // do nothing in PSoC3
        }
        #endregion CyCode builder helpers

        #region Device Specific Settings
        /// <summary>
        /// d) Add any device specific settings to the end of the regvalues IDictionary
        ///      PSoC3 - nothing
        ///      PSoC4 - Prevent trim register from relaxing.
        /// </summary>
        protected virtual void AddDeviceSpecificSettings(IDictionary<CyRegister, uint> regValues)
        {
        }

        protected void AddRegisterValueByFullName(IDictionary<CyRegister, uint> regValues, string fullName, uint value)
        {
            // Disclaimer: Will only work with non PHUB devices (like PSoC3 M8C)

            CyRegister reg = RegMap.GetElementByFullName(fullName) as CyRegister;
            // The indexer overwrites any value already gathered for this register instead of
            // OR-ing into it. A null lookup result would throw here.
            regValues[reg]  = value;
        }
        #endregion

        #region Write Config
        protected virtual string WriteConfig(CyRegister reg, int size, uint value)
        {
            // Addresses above 16 bits use the XTND_ macro and a CYFAR pointer, and the others use
            // CYXDATA. The hex width is two digits per byte; for example, size 2 with value 0x34
            // prints 0x0034u.
            return String.Format(
                "CY_SET_{0}REG{1}((void {4} *){2}, 0x{3:X" + (size * 2) + "}u);",
                (reg.Address & 0xFFFF0000) == 0 ? "" : "XTND_",
                size * 8, reg.ShortDefineAddress, value,
                (reg.Address & 0xFFFF0000) == 0 ? "CYXDATA" : "CYFAR");
        }
        #endregion

        #region Code Gen

        public void GenerateAnalogCode(string prefix, string indent, out string startupConfig, out string muxAPIs, out string analogHeaderInfo)
        {
            startupConfig = analogHeaderInfo = muxAPIs = string.Empty;

            // With no routing results there is nothing to emit, and all three outputs stay empty.
            if (Chip.AnalogRoutingResultsSet == null)
                return;

            // Random variables
            StringBuilder sbAnalogHeaderInfo = new StringBuilder();
            StringBuilder sbStartupConfig = new StringBuilder();
            StringBuilder sbMuxAPIs = new StringBuilder();

            // Generate the amux header
            sbAnalogHeaderInfo.AppendLine(@"/* Analog Set/Unset methods */");

            string analogStartupHeader;
            sbStartupConfig.Append(GenerateStartupCode(prefix, indent, out analogStartupHeader));
            sbAnalogHeaderInfo.Append(analogStartupHeader);

            string analogIPFuncHeader;
            sbStartupConfig.Append(Chip.GenAnalogPumpEnableAPI(prefix, indent, out analogIPFuncHeader));
            sbAnalogHeaderInfo.Append(analogIPFuncHeader);

            // lint !e781
            if (Chip.AnalogRoutingResultsSet.Keys.Any((key) => key != "Default" && key != "Define"))
            {
                // MUX COMMON STUFF
                sbMuxAPIs.Append(GenMuxCommonCode());
            }

            // Mux code
            foreach (string muxName in Chip.AnalogRoutingResultsSet.Keys)
            {
                if (muxName == "Default" || muxName == "Define")
                    continue;

                // Names that don't resolve to an AMux cell are skipped silently.
                CyPkAmuxCell mux = Chip.Design.CompMgr.Locate(muxName) as CyPkAmuxCell;
                if (mux != null)
                {
                    string analogMuxHeaderInfo;
                    sbMuxAPIs.Append(GenerateMuxCode(prefix, indent, mux, out analogMuxHeaderInfo));
                    sbAnalogHeaderInfo.Append(analogMuxHeaderInfo);
                }
            }

            // Amux fast mux APIs
            string ampfastmuxsHeaderInfo;
            sbMuxAPIs.Append(GenAmuxFastFuncs(prefix, indent, out ampfastmuxsHeaderInfo));
            sbAnalogHeaderInfo.Append(ampfastmuxsHeaderInfo);

            startupConfig = sbStartupConfig.ToString();
            analogHeaderInfo = sbAnalogHeaderInfo.ToString();
            muxAPIs = sbMuxAPIs.ToString();
        }

        protected string GenerateStartupCode(string prefix, string indent, out string headerInfo)
        {
            const string AnalogSetDefaultFunctionDecl = "static void AnalogSetDefault(void)";
            headerInfo = @"";

            StringBuilder sb = new StringBuilder();
            StringBuilder sbTrimCalls = new StringBuilder();
            sb.AppendLine(GenerateAnalogDefines());

            sb.AppendLine(
@"
/*******************************************************************************
* Function Name: AnalogSetDefault
********************************************************************************
*
* Summary:
*  Sets up the analog portions of the chip to default values based on chip
*  configuration options from the project.
*
* Parameters:
*  void
*
* Return:
*  void
*
*******************************************************************************/");

            // The function is declared first and then defined, so a prototype always comes before
            // the body.
            sb.Append(prefix).Append(AnalogSetDefaultFunctionDecl).AppendLine(@";");
            sb.Append(prefix).AppendLine(AnalogSetDefaultFunctionDecl);
            sb.Append(prefix).AppendLine(@"{");


            // Trim code may add declarations straight into the function and put statements in
            // sbTrimCalls. Those statements are appended after the default register writes.
            GenerateManualTrim(prefix, indent, sb, sbTrimCalls);
            GenerateAnalogDefault(prefix, indent, sb, sbTrimCalls);
            sb.Append(sbTrimCalls.ToString());

            sb.Append(Chip.GenInitializeAnalogPumps(prefix + indent));

            sb.Append(prefix).AppendLine("}").AppendLine();
            return sb.ToString();
        }

        protected virtual void GenerateAnalogDefault(string prefix, string indent, StringBuilder sbVars, StringBuilder sbBody)
        {
            CyVector<CyVector<string>> analogDefaultBody;
            if (Chip.AnalogRoutingResultsSet.TryGetValue("Default", out analogDefaultBody))
            {
                // Only the first vector is used, because GenerateAll adds every default write to
                // the "Default" entry.
                CyVector<string> analogDefaultBodyVector = analogDefaultBody[0];
                foreach (string analogDefaultBodyStatement in analogDefaultBodyVector)
                {
                    sbBody.Append(prefix + indent).AppendLine(analogDefaultBodyStatement);
                }
            }
        }

        private string GenerateAnalogDefines()
        {
            StringBuilder sb = new StringBuilder();
            CyVector<CyVector<string>> analogDefineBody;
            if (Chip.AnalogRoutingResultsSet.TryGetValue("Define", out analogDefineBody))
            {
                foreach (CyVector<string> analogDefineBodyVector in analogDefineBody)
                {
                    foreach (string analogDefineBodyStatement in analogDefineBodyVector)
                    {
                        sb.AppendLine(analogDefineBodyStatement);
                    }
                }
            }
            return sb.ToString();
        }

        private string GenerateMuxCode(string prefix, string indent, CyPkAmuxCell mux, out string headerInfo)
        {
            headerInfo = string.Empty;
            switch (mux.ApiType)
            {
                case CyPkAmuxCell.ApiTag.TABLES:
                    return GenMuxTableAPI(prefix, indent, mux, out headerInfo);
                case CyPkAmuxCell.ApiTag.FUNCPTRS:
                    return string.Empty;
                case CyPkAmuxCell.ApiTag.FUNCS:
                    return string.Empty;
                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// A table that is exactly twice the mux width means interleaved outer/inner pairs. For
        /// example, width 4 with a table of 8 is double.
        /// </summary>
        protected static bool IsMuxSwitchDouble(int muxSize, int tableSize)
        {
            // For double sw table size will be 2X of mux size
            return (tableSize == (muxSize * 2));
        }

        private string GenMuxCommonCode()
        {
            // Used by static & dynamic APIs

            StringBuilder sb = new StringBuilder();
            CyRegister regObject = Chip.Params.Device.RegisterMap.GetElementByFullName(RORegister) as CyRegister;
            sb.AppendLine("#define CY_AMUX_UNUSED " + regObject.ShortDefineAddress);
            return sb.ToString();
        }

        private string GenMuxTableAPI(string prefix, string indent, CyPkAmuxCell mux, out string headerInfo)
        {
            string muxName = (string)mux.Name;
            // The width comes from the number of Set result columns, which is one per mux input.
            int muxWidth = Chip.AnalogRoutingResultsSet[muxName].Count;

            string[] unorderedAddrTable;
            bool isMuxSwitchDouble = false;
            if (Chip.AnalogRoutingMuxAddrTable.TryGetValue(muxName, out unorderedAddrTable))
            {
                isMuxSwitchDouble = IsMuxSwitchDouble(muxWidth, unorderedAddrTable.Length);
            }
            else
            {
                unorderedAddrTable = null;
            }

            // Are there doubleswitches?
            bool allInnerSwitchesAreUnique = true;
            int[] outerToInnerMap = null;
            IList<KeyValuePair<string, uint>> uniqueInnerSwitches = null;
            uint[] unorderedTable;
            if (isMuxSwitchDouble)
            {
                unorderedTable = Chip.AnalogRoutingMuxDataTable[muxName];
                // FindUniqueInnerSwitches decides whether inner switches are shared, and shared
                // ones need reference counting.
                uniqueInnerSwitches = FindUniqueInnerSwitches(unorderedAddrTable, unorderedTable, out outerToInnerMap, out allInnerSwitchesAreUnique);
            }

            string muxNameHierarchy = CyRTLUtils.ConvertRTLNameToHierName(muxName);
            // This section is device dependent...ugh!!
            bool reentrantSetFuncDefn = false;
            bool reentrantClearFuncDefn = false;
            LanlaToProjectPSoCExe topProject = m_design.DB.TopProject;
            if (topProject != null)
            {
                CyErr err;
                reentrantSetFuncDefn = topProject.IsReentrantFunction(muxNameHierarchy + "_Set", out err);
                reentrantClearFuncDefn = topProject.IsReentrantFunction(muxNameHierarchy + "_Unset", out err);

            }

            string setFuncDecl = string.Format(
                "void {0}_Set(uint8 channel)", muxNameHierarchy);
            if (reentrantSetFuncDefn)
            {
                setFuncDecl += " CYREENTRANT";
            }

            string unsetFuncDecl = string.Format(
                                       "void {0}_Unset(uint8 channel)", muxNameHierarchy);
            if (reentrantClearFuncDefn)
            {
                unsetFuncDecl += " CYREENTRANT";
            }

            headerInfo = "extern " + setFuncDecl + ";" + Environment.NewLine + "extern " + unsetFuncDecl + ";" +
                Environment.NewLine;

            // Dynamic mux pair(s). For further optimization, look only at the inners.
            if (mux.MuxSwitchType == CyPkAmuxCell.SwitchType.DOUBLE_DYNAMIC && !allInnerSwitchesAreUnique)
            {
                // Dynamic makes only architectural sense on a double routing.
                return GenDynamicMuxTableAPI(prefix, indent, muxName, uniqueInnerSwitches, outerToInnerMap,
                                             setFuncDecl, unsetFuncDecl);
            }
            else
            {
                // Don't send along innermap through morphing, since we have to output our tables anyway.
                string morphedHeaderInfo;
                string staticTableAPI = GenStaticMuxTableAPI(prefix, indent, muxName, setFuncDecl, unsetFuncDecl, isMuxSwitchDouble, out morphedHeaderInfo);
                headerInfo = headerInfo + morphedHeaderInfo; // Set() and Unset() return void, so no need for id in header

                return staticTableAPI;
            }
        }

        private static void GenMuxTableSetAPIComment(StringBuilder sb, string prefix, string hierName)
        {
            sb.Append(prefix).AppendLine(@"/*******************************************************************************");
            sb.Append(prefix).AppendFormat(@"* Function Name: {0}_Set", hierName).AppendLine();
            sb.Append(prefix).AppendLine(@"********************************************************************************");
            sb.Append(prefix).AppendLine(@"* Summary:");
            sb.Append(prefix).AppendLine(@"*  This function is used to set a particular channel as active on the AMux.");
            sb.Append(prefix).AppendLine(@"*");
            sb.Append(prefix).AppendLine(@"* Parameters:  ");
            sb.Append(prefix).AppendLine(@"*   channel - The mux channel input to set as active");
            sb.Append(prefix).AppendLine(@"*");
            sb.Append(prefix).AppendLine(@"* Return:");
            sb.Append(prefix).AppendLine(@"*   void");
            sb.Append(prefix).AppendLine(@"*");
            sb.Append(prefix).AppendLine(@"*******************************************************************************/");
        }

        private static void GenMuxTableUnsetAPIComment(StringBuilder sb, string prefix, string hierName)
        {
            sb.Append(prefix).AppendLine(@"/*******************************************************************************");
            sb.Append(prefix).AppendFormat(@"* Function Name: {0}_Unset", hierName).AppendLine();
            sb.Append(prefix).AppendLine(@"********************************************************************************");
            sb.Append(prefix).AppendLine(@"* Summary:");
            sb.Append(prefix).AppendLine(@"*  This function is used to clear a particular channel from being active on the");
            sb.Append(prefix).AppendLine(@"*  AMux.");
            sb.Append(prefix).AppendLine(@"*");
            sb.Append(prefix).AppendLine(@"* Parameters:  ");
            sb.Append(prefix).AppendLine(@"*   channel - The mux channel input to mark inactive");
            sb.Append(prefix).AppendLine(@"*");
            sb.Append(prefix).AppendLine(@"* Return:");
            sb.Append(prefix).AppendLine(@"*   void");
            sb.Append(prefix).AppendLine(@"*");
            sb.Append(prefix).AppendLine(@"*******************************************************************************/");
        }

        /// <summary>
        /// Static-mux API generation. This method returns the byte array backing the various
        /// static mux API functions. It does not create the documentatation block.
        /// </summary>
        /// <param name="prefix"></param>
        /// <param name="indent"></param>
        /// <param name="mux"></param>
        /// <param name="headerInfo"></param>
        /// <returns>Set & Unset API as string.</returns>
        private string GenStaticMuxTableAPI(string prefix, string indent, string muxName, string setFuncDecl, string unsetFuncDecl,
                                            bool isMuxSwitchDouble, out string headerInfo)
        {
            StringBuilder sb = new StringBuilder();
            string hierName = CyRTLUtils.ConvertRTLNameToHierName(muxName);
            int muxWidth = Chip.AnalogRoutingResultsSet[muxName].Count;

            // Add the table definition strings.
            sb.Append(GenStaticMuxTables(prefix, indent, muxName, isMuxSwitchDouble, out headerInfo));

            // Set()
            GenMuxTableSetAPIComment(sb, prefix, hierName);
            sb.Append(GenStaticMuxFunc(prefix, indent, setFuncDecl, muxName, muxWidth, true, isMuxSwitchDouble));

            // Unset()
            GenMuxTableUnsetAPIComment(sb, prefix, hierName);
            sb.Append(GenStaticMuxFunc(prefix, indent, unsetFuncDecl, muxName, muxWidth, false, isMuxSwitchDouble));

            return sb.ToString();
        }

        // Write the functional body for a static mux Set/Unset function.
        private string GenStaticMuxFunc(string prefix, string indent, string decl, string muxName, int muxWidth, bool set, bool isMuxSwitchDouble)
        {
            StringBuilder sb = new StringBuilder();

            sb.Append(prefix).AppendLine(decl);
            sb.Append(prefix).AppendLine("{");

            string indent1 = prefix + indent;

            /* If we are able to configure any switch in the given mux autonomously, then generate a nop path since the
             * existing code generator is unable to emit the (implicit) channel == (size of mux) case. */
            string muxNameHierarchy = CyRTLUtils.ConvertRTLNameToHierName(muxName);
            // Table-driven code is emitted only for muxes that have a table. The table index is
            // checked against the width first, so a channel at or past the width never indexes the
            // tables.
            if (Chip.AnalogRoutingMuxAddrTable.ContainsKey(muxName))
            {
                sb.AppendLine(indent1 + @"if (channel < " + muxWidth + @")");
                sb.AppendLine(indent1 + @"{");
                string indent2 = indent1 + indent;

                if (isMuxSwitchDouble)
                {
                    // Doubling the channel gives the outer slot of the interleaved table, and the
                    // channel++ below moves on to the inner slot.
                    sb.AppendLine(indent2 + @"channel += channel;");
                }

                if (set)
                {
                    sb.AppendFormat(indent2 + @"*{0}__addrTable[channel] |= {0}__maskTable[channel];", muxNameHierarchy);
                }
                else
                {
                    // Use the invert to assist in clearing the register value, so we don't clobber other
                    // bits that coexist with the addressed route.
                    sb.AppendFormat(indent2 + @"*{0}__addrTable[channel] &= ({1})~{0}__maskTable[channel];",
                                    muxNameHierarchy, MaskType);
                }
                sb.AppendLine();

                if (isMuxSwitchDouble)
                {
                    sb.AppendLine(indent2 + @"channel++;");

                    if (set)
                    {
                        sb.AppendFormat(indent2 + @"*{0}__addrTable[channel] |= {0}__maskTable[channel];",
                                        muxNameHierarchy);
                    }
                    else
                    {
                        // Same as above.
                        sb.AppendFormat(indent2 + @"*{0}__addrTable[channel] &= ({1})~{0}__maskTable[channel];",
                                        muxNameHierarchy, MaskType);
                    }

                    sb.AppendLine();
                }

                sb.AppendLine(indent1 + @"}");
            }

            StringBuilder switchesSB = new StringBuilder();

            bool atLeastOneSwitch = false;
            switchesSB.AppendLine(indent1 + @"switch (channel) {");
            string indent2_1 = indent1 + indent;
            CyVector<CyVector<string>> switchAPI = set ? Chip.AnalogRoutingResultsSet[muxName] : Chip.AnalogRoutingResultsUnset[muxName];

            // Columns that are null, empty or start with an empty string get no case label, so
            // those channels fall to the default case and do nothing.
            for (int j = 0; j < muxWidth; j++)
            {
                // Check if the column is NULL or just has empty string. Reasons for this could be that a few of the switches are connected to 
                // analog mux which has no connections.
                if (switchAPI[j] != null && (switchAPI[j].Count != 0) && !string.IsNullOrEmpty(switchAPI[j][0]))
                {
                    switchesSB.AppendLine(indent2_1 + @"case " + j + "u:"); //#LIN_DIR. Suppress warning: Constants should be in ALL_CAPS

                    foreach (string switchStatement in switchAPI[j])
                    {
                        switchesSB.AppendLine(indent2_1 + indent + switchStatement);
                    }

                    atLeastOneSwitch = true;
                    switchesSB.AppendLine(indent2_1 + indent + "break;");
                }
            }

            switchesSB.AppendLine(indent2_1 + "default:");
            switchesSB.AppendLine(indent2_1 + indent + "break;");

            switchesSB.AppendLine(indent1 + "}");

            // Mux has active switches
            if (atLeastOneSwitch)
            {
                sb.Append(switchesSB.ToString());
            }
            else if (!Chip.AnalogRoutingMuxAddrTable.ContainsKey(muxName) /* Mux has no switches nor inputs*/)
            {
                // This statement uses channel, so the otherwise-empty function still compiles
                // without an unused-parameter warning. The removal message is reported once, from
                // the Set pass only.
                sb.Append(indent1).AppendLine(@"if (channel) {} /* Mux has no inputs, thus no switches to modify */");
                if (set)
                {
                    CyFitMessages.AMuxRemoved(CyFitter.DsFitMsgMgr, muxName);
                }
            }

            sb.Append(prefix).AppendLine("}").AppendLine();

            return sb.ToString();
        }

        /// <summary>
        /// Abstract helper function to abstract basic bitmask type determination
        /// </summary>
        protected string MaskType
        {
            // The mask type matches the register width, for example uint8 for 8-bit registers.
            get { return BitmaskType(RegisterSize); }
        }

        /// <summary>
        /// Method to generate table array for normal AMux routines
        /// It makes the following assumption:
        /// 1) Addr and mask array are ordered according to mux in- edit: order outer inner, etc.
        /// 2) Size of both arrays = mux-input-width
        ///
        /// Generated code for Set/Unset tables for non-maskable registers
        ///
        /// !!!Currently this API is specific to M8C and M0
        /// </summary>
        /// <param name="prefix"></param>
        /// <param name="indent"></param>
        /// <param name="amux"></param>
        /// <param name="headerInfo"></param>
        /// <returns></returns>
        private string GenStaticMuxTables(string prefix, string indent, string amuxname, bool isMuxSwitchDouble, out string headerInfo)
        {
            StringBuilder sbResult = new StringBuilder();
            StringBuilder sbMorphedHeaderInfo = new StringBuilder();

            string[] unorderedAddrTable;
            // Check if AnalogRoutingMuxAddrTable has mux entry.
            // if it does not have then the mux is never used
            // So no table needed, no api needed need
            if (Chip.AnalogRoutingMuxAddrTable.TryGetValue(amuxname, out unorderedAddrTable))
            {
                uint[] unorderedTable = Chip.AnalogRoutingMuxDataTable[amuxname];
                string hierName = CyRTLUtils.ConvertRTLNameToHierName(amuxname);

                // -------------------------------
                // (1) Address Table
                // -------------------------------
                sbResult.Append(
                    "/* This is an implementation detail of the AMux. Code that depends on it may be\n   incompatible with other versions of PSoC Creator. */\n");
                // The address and mask tables are emitted as non-static so they can be declared
                // extern in the header. Empty address slots point at CY_AMUX_UNUSED, so writes to
                // them land on a harmless register.
                sbResult.Append(
                    GenTable(prefix, indent, (isMuxSwitchDouble ? 2 : 1),
                    hierName + "__addrTable", MaskType + " CYXDATA * const CYCODE", false,
                    Array.ConvertAll<string, string>(
                        unorderedAddrTable,
                        delegate(string s) { return "(" + MaskType + " CYXDATA *)" + (string.IsNullOrEmpty(s) ? UNUSED_ADDRESS : s); }),
                    out headerInfo)
                );
                sbMorphedHeaderInfo.Append(headerInfo);

                // -------------------------------
                // (2) Mask Table
                // -------------------------------
                sbResult.Append(
                    "/* This is an implementation detail of the AMux. Code that depends on it may be\n   incompatible with other versions of PSoC Creator. */\n");
                sbResult.Append(
                    GenTable(prefix, indent, (isMuxSwitchDouble ? 2 : 1),
                    hierName + "__maskTable", "const " + MaskType + " CYCODE", false,
                    Array.ConvertAll<uint, string>(unorderedTable, delegate(uint b) { return string.Format("0x{0:X2}u", b); }),
                    out headerInfo)
                );
                sbMorphedHeaderInfo.Append(headerInfo);
            }

            headerInfo = sbMorphedHeaderInfo.ToString();
            return sbResult.ToString();
        }

        /// <summary>
        /// This method implements the mux outerswitch set/unset for the case in which the innerswitch resources were mutually
        /// exclusive.
        /// </summary>
        /// <param name="prefix"></param>
        /// <param name="indent"></param>
        /// <param name="muxname"></param>
        /// <returns></returns>
        /// <remarks>DEVICE SPECIFIC</remarks>
        private string GenDynamicMuxTableAPI(string prefix, string indent,
                                            string muxName, IList<KeyValuePair<string, uint>> uniqueInnerSwitches, int[] innerMap,
                                            string setFuncDecl, string unsetFuncDecl)
        {
            StringBuilder sb = new StringBuilder();

            //muxWidth is the actual number of input signals.
            int muxWidth = Chip.AnalogRoutingResultsSet[muxName].Count;

            // Functor Table's and mask Tables' values are created here.
            sb.Append(GenDynamicMuxTables(prefix, indent, muxName, muxWidth, uniqueInnerSwitches, innerMap));

            // Machinery: not exposed; Token will be eaten elsewhere
            string muxNameHierarchy = CyRTLUtils.ConvertRTLNameToHierName(muxName);
            // The enabled-arms bitmask holds one bit per input. For example, 12 inputs need a
            // uint16.
            string armType = BitmaskType(muxWidth);
            sb.Append(prefix).AppendFormat("static {0} {1}__armsEnabled = 0u;", armType, muxNameHierarchy).AppendLine();

            sb.Append(prefix).AppendFormat("static {0} {1}__refCnt[] = {{", MaskType, muxNameHierarchy);
            // One reference counter is kept per unique inner switch, and each starts at zero.
            sb.Append(string.Join(", ", Array.ConvertAll<int, string>(new int[uniqueInnerSwitches.Count],
                                                                        delegate(int x) { return string.Format("{0}u", x); })));
            sb.AppendLine("};").AppendLine();

            string indent1 = prefix + indent;
            string indent2 = indent1 + indent;
            string machinery1 = indent1 + MaskType + " i;" + Environment.NewLine +
                                indent1 + armType + " channelMask = (1UL << channel);" + Environment.NewLine;

            // Set()
            GenMuxTableSetAPIComment(sb, prefix, muxNameHierarchy);
            sb.Append(prefix).AppendLine(setFuncDecl); // extern void <muxname>_Set(uint8 channel)
            sb.Append(prefix).AppendLine("{");
            sb.Append(machinery1);
            // The channel is enabled only if it is in range and not already armed. Setting the
            // same channel twice therefore cannot raise the counter twice.
            sb.Append(indent1).AppendFormat(@"if ((channel < {1}u) && (({0}__armsEnabled & channelMask) == ((uint32)0u)))", muxNameHierarchy, muxWidth).AppendLine();
            sb.Append(indent1).AppendLine("{");
            sb.Append(indent2).AppendFormat(@"{0}__armsEnabled |= channelMask;", muxNameHierarchy).AppendLine();
            sb.Append(indent2).AppendFormat(@"*{0}__outerAddr[channel] |= {0}__outerMask[channel];", muxNameHierarchy); sb.AppendLine();
            sb.Append(indent2).AppendFormat(@"i = {0}__innerMap[channel];", muxNameHierarchy).AppendLine();
            // A shared inner switch is closed only by its first user and opened only when its last
            // user leaves, so unsetting one channel cannot cut off another.
            sb.Append(indent2).AppendFormat(@"if ({0}__refCnt[i] == 0u)", muxNameHierarchy).AppendLine();
            sb.Append(indent2).AppendLine("{");
            sb.Append(indent2 + indent).AppendFormat(@"*{0}__innerAddr[i] |= {0}__innerMask[i];", muxNameHierarchy).AppendLine();
            sb.Append(indent2).AppendLine("}");
            sb.Append(indent2).AppendFormat(@"{0}__refCnt[i]++;", muxNameHierarchy).AppendLine();
            sb.Append(indent1).AppendLine("}");
            sb.Append(prefix).AppendLine("}").AppendLine();

            // Unset()
            GenMuxTableUnsetAPIComment(sb, prefix, muxNameHierarchy);
            sb.Append(prefix).AppendLine(unsetFuncDecl); // extern void <muxname>_Unset(uint8 channel)
            sb.Append(prefix).AppendLine("{");
            sb.Append(machinery1);
            sb.Append(indent1).AppendFormat(@"if ((channel < {1}u) && (({0}__armsEnabled & channelMask) != ((uint32)0u)))", muxNameHierarchy, muxWidth).AppendLine();
            sb.Append(indent1).AppendLine("{");
            sb.Append(indent2).AppendFormat(@"{0}__armsEnabled &= ({1})~channelMask;", muxNameHierarchy, armType).AppendLine();
            sb.Append(indent2).AppendFormat(@"*{0}__outerAddr[channel] &= ({1})~{0}__outerMask[channel];", muxNameHierarchy, MaskType); sb.AppendLine();
            sb.Append(indent2).AppendFormat(@"i = {0}__innerMap[channel];", muxNameHierarchy).AppendLine();
            sb.Append(indent2).AppendFormat(@"{0}__refCnt[i]--;", muxNameHierarchy).AppendLine();
            sb.Append(indent2).AppendFormat(@"if ({0}__refCnt[i] == 0)", muxNameHierarchy).AppendLine();
            sb.Append(indent2).AppendLine("{");
            sb.Append(indent2 + indent).AppendFormat(@"*{0}__innerAddr[i] &= ({1})~{0}__innerMask[i];", muxNameHierarchy, MaskType).AppendLine();
            sb.Append(indent2).AppendLine("}");
            sb.Append(indent1).AppendLine("}");
            sb.Append(prefix).AppendLine("}").AppendLine();

            // All static variables are given "internal" linkage via C-style 'static'.
            return sb.ToString();
        }

        /// <summary>
        /// Device-specific hook to find and generate tables for double-dynamic muxes.
        /// </summary>
        /// <param name="prefix"></param>
        /// <param name="indent"></param>
        /// <param name="amuxname"></param>
        /// <param name="unorderedAddrTable"></param>
        /// <returns></returns>
        private string GenDynamicMuxTables(string prefix, string indent, string amuxname, int muxSize,
                                            IList<KeyValuePair<string, uint>> uniqueInnerSwitches, int[] innerMap)
        {
            StringBuilder sb = new StringBuilder();
            string hierName = CyRTLUtils.ConvertRTLNameToHierName(amuxname);

            string[] unorderedAddrTable;
            if (Chip.AnalogRoutingMuxAddrTable.TryGetValue(amuxname, out unorderedAddrTable))
            {
                uint[] unorderedTable = Chip.AnalogRoutingMuxDataTable[amuxname];

                // This mux has passed the test as a double-dynamic.
                // From here on, the switch resources along the outer arm are assumed mutually exclusive, and
                // because the above function returned a list organized according to the inner switch resources
                // observable within the input mux, we know that the inner switch resources not referenced there are
                // *also* by implication always safe to leave alone.
                # region Helper generation
                string[] outerAddresses = new string[muxSize];
                uint[] outerMasks = new uint[muxSize];
                for (int i = 0; i < muxSize; i++)
                {
                    // The outer switch for input i sits at slot 2i of the interleaved table.
                    int j = i * 2;
                    outerAddresses[i] = unorderedAddrTable[j];
                    outerMasks[i] = unorderedTable[j];
                }

                string[] innerAddresses = new string[uniqueInnerSwitches.Count];
                uint[] innerMasks = new uint[uniqueInnerSwitches.Count];
                for (int k = 0; k < uniqueInnerSwitches.Count; ++k)
                {
                    innerAddresses[k] = uniqueInnerSwitches[k].Key;
                    innerMasks[k] = uniqueInnerSwitches[k].Value;
                }
                # endregion

                // Generate the backing store.
                sb.Append(GenTable(prefix, indent, 1, hierName + "__outerAddr", MaskType + " CYXDATA * const CYCODE",
                        Array.ConvertAll<string, string>(outerAddresses,
                        delegate(string s) { return "(" + MaskType + " CYXDATA *)" + (string.IsNullOrEmpty(s) ? UNUSED_ADDRESS : s); })
                        ));
                sb.Append(GenTable(prefix, indent, 1, hierName + "__outerMask", "const " + MaskType + " CYCODE",
                        Array.ConvertAll<uint, string>(outerMasks, delegate(uint b) { return string.Format("0x{0:X2}u", b); })
                        ));

                sb.Append(GenTable(prefix, indent, 1, hierName + "__innerAddr", MaskType + " CYXDATA * const CYCODE",
                        Array.ConvertAll<string, string>(innerAddresses,
                        delegate(string s) { return "(" + MaskType + " CYXDATA *)" + (string.IsNullOrEmpty(s) ? UNUSED_ADDRESS : s); })
                        ));
                sb.Append(GenTable(prefix, indent, 1, hierName + "__innerMask", "const " + MaskType + " CYCODE",
                        Array.ConvertAll<uint, string>(innerMasks, delegate(uint b) { return string.Format("0x{0:X2}u", b); })
                        ));
                sb.Append(GenTable(prefix, indent, 1, hierName + "__innerMap", "const " + MaskType + " CYCODE",
                        Array.ConvertAll<int, string>(innerMap, delegate(int v) { return string.Format("{0}u", v); })
                        ));
            }

            return sb.ToString();
        }

        /// <summary>
        /// Internal helper method to uniquify the switches along the inner arm, mapping them if need be.
        /// </summary>
        /// <param name="addressTable"></param>
        /// <param name="valueTable"></param>
        /// <param name="innerMap"></param>
        /// <param name="allUnique"></param>
        /// <returns>The list of unique inner switches that are present along the inner arms.</returns>
        private static IList<KeyValuePair<string, uint>> FindUniqueInnerSwitches(string[] addressTable, uint[] valueTable, out int[] innerMap, out bool allUnique)
        {
            IList<KeyValuePair<string, uint>> unique = new List<KeyValuePair<string, uint>>();
            // The table is interleaved, so there are half as many inputs as slots. For example, 8
            // slots means 4 inputs, and the odd slots hold the inner switches.
            int size = addressTable.Length / 2; // presumes the innerwidth is the same as the outerwidth.
            innerMap = new int[size];

            allUnique = true;
            for (int i = 0; i < size; ++i)
            {
                int j = i * 2;
                string additional_address = addressTable[j + 1]; // explicitly fetch inner, even when j == 0.
                uint additional_value = valueTable[j + 1];
                KeyValuePair<string, uint> additional = new KeyValuePair<string, uint>(additional_address, additional_value);

                // First fetch our indexes.
                int index;
                // Matching is by both address and mask. A repeated nonzero inner switch marks the
                // mux as shared, while repeated zero entries, which are unused inner switches, do
                // not.
                if (-1 != (index = unique.IndexOf(additional)))
                {
                    innerMap[i] = index;

                    if (additional_value != 0)
                    {
                        // Further optimization: Don't even envision the double-dynamic case if their arm-limiters are
                        // off, proceed with morphing immediately.
                        allUnique = false;
                    }
                }
                else
                {
                    unique.Add(additional);
                    innerMap[i] = unique.Count - 1; // the last one, by construction
                }
            }

            return unique;
        }

        /// <summary>
        /// Helper to build the smallest unsigned integral type size to hold the specified number of bits
        /// </summary>
        /// <param name="numBits"></param>
        /// <returns></returns>
        private static string BitmaskType(int numBits)
        {
            // Widths of 8 bits or less need uint8, up to 16 bits need uint16, and anything wider
            // uses uint32.
            if (numBits <= 8)
                return "uint8";
            else if (numBits <= 16)
                return "uint16";
            else
                return "uint32";
        }

        /// <summary>
        /// Code generator helper to output a completely-RAM-resident table to a sepcifically-sized output stream.
        /// </summary>
        /// <param name="prefix"></param>
        /// <param name="indent"></param>
        /// <param name="perLine">Number of elements to span on this line</param>
        /// <param name="tableName">The C++ name of this array</param>
        /// <param name="values">The C++ expression that makes up the value</param>
        /// <returns></returns>
        private static string GenTable(string prefix, string indent, int perLine, string tableName, string elemType, ICollection<string> values)
        {
            string hInfo; // Unused
            // This overload always emits a static table, so there is no header declaration and
            // hInfo stays empty.
            return GenTable(prefix, indent, perLine, tableName, elemType, true, values, out hInfo);
        }


        /// <summary>
        /// Code generator helper to output a completely-RAM-resident table to a sepcifically-sized output stream.
        /// </summary>
        /// <param name="prefix"></param>
        /// <param name="indent"></param>
        /// <param name="perLine">Number of elements to span on this line</param>
        /// <param name="tableName">The C++ name of this array</param>
        /// <param name="isStatic">Whether it is statically-allocated</param>
        /// <param name="values">The C++ expression that makes up the value</param>
        /// <returns></returns>
        private static string GenTable(string prefix, string indent, int perLine, string tableName, string elemType, bool isStatic, ICollection<string> values, out string headerInfo)
        {
            StringBuilder sb = new StringBuilder();

            headerInfo = @"";

            string declaration = string.Format("{0} {1}[{2}]", elemType, tableName, values.Count); //lint !e732
            string declarationComment;
            // No reason to expose static arrays
            if (!isStatic)
            {
                declarationComment = string.Format(
            @"/* {0} is an implementation detail of the AMux.{1}   Code that depends on it may be incompatible with other versions{1}   of PSoC Creator. */{1}",
                tableName, Environment.NewLine);
                headerInfo = string.Format("{0}extern {1};{2}", declarationComment, declaration, Environment.NewLine);
            }

            sb.Append(prefix).AppendFormat("{0}{1} = {{", (isStatic ? "static " : ""), declaration).AppendLine();

            int curIndex = 0;
            foreach (string s in values)
            {
                // When perLine is 2, each line holds one outer/inner pair.
                if (curIndex == 0)
                {
                    sb.Append(prefix + indent);
                }
                sb.Append(s).Append(", ");
                curIndex++;
                if (curIndex >= perLine)
                {
                    sb.AppendLine();
                    curIndex = 0;
                }
            }
            // This ends a final line that is only partly filled, so the closing brace always
            // starts on its own line.
            if (curIndex != 0)
            {
                /* Newline based on EOL content. */
                sb.AppendLine();
            }
            sb.Append(prefix).AppendLine("};").AppendLine();

            return sb.ToString();
        }

        #endregion

        #region Helper Methods
        private static void RemoveDuplicateSwitches(string[] addrTable, uint[] valueTable)
        {
            for (int i = 0; i < addrTable.Length; i += 2)
            {
                // Both switches of a pair sit in the same register, so one masked write covers
                // them. The inner slot is cleared so that Set/Unset does not write that register a
                // second time.
                if ((addrTable[i] != null) && (addrTable[i] == addrTable[i + 1]))
                {
                    valueTable[i] |= valueTable[i + 1];
                    addrTable[i + 1] = null;
                    valueTable[i + 1] = 0;
                }
            }
        }

        protected string GetApiString(ICyAnalogCgSwitch swich, bool set)
        {
            if (swich.Info == null)
                return "";

            // A switch with no info gives an empty string, which GenStaticMuxFunc treats as "no
            // case".
            return !set ? swich.Info.PrintUnset(RegMap) : swich.Info.PrintSet(RegMap);
        }
        #endregion
    }
}
