namespace NorleNo.Device.FitterPSoC.M0S8.Mapped {
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Runtime.InteropServices;
    using NorleNo.Common.Base;
    using NorleNo.Common.Db.DeviceDb.Arch;
    using NorleNo.Device.FitterPSoC.Common.Analog;
    using NorleNo.Device.FitterPSoC.Common.Arch;
    using NorleNo.Device.FitterPSoC.Common.Mapped;
    using NorleNo.Device.FitterPSoC.Common.Mapper;
    using NorleNo.Device.FitLib.DesignWideResources.Pins;
    using AnalogRoutingRulesReport = NorleNo.Device.FitterPSoC.Common.Analog.apr;
    /// <summary>This is the definition of the abstract concept of the device component (the template). All target-specific information is abstracted from this class.</summary>
    [CySerializable(Version=1), CyTypeMapperAttribute, GuidAttribute("178317CF-7503-47F2-A06A-A2AC6C6F065B")]
    internal class CyP4CompDefCsIdacV2Cell : CyHOBTOCompDef {
        /// <summary>This is the base name of the device component that is suitable for the generation file names.</summary>
        public const string RawName = "p4csidacV2cell";
        /// <summary>Create a device component definition.</summary>
        /// <param name="d">The design that owns this definition.</param>
        public CyP4CompDefCsIdacV2Cell(DralaLix d) : 
                base(d, "p4csidacV2cell", CyPkFFBLocation.FFBType.IDACV2) {
            // The port names given here are the keys used to look up signals on each instance.
            // Renaming one breaks the lookup of that signal.
            Iout = base.AddPortDef("iout", CyDirection.Output, null, 0, CySignalType.Analog);
            EnA = base.AddPortDef("en_a", CyDirection.Input, null, 0, CySignalType.Digital);
            EnB = base.AddPortDef("en_b", CyDirection.Input, null, 0, CySignalType.Digital);
            EnC = base.AddPortDef("en_c", CyDirection.Input, null, 0, CySignalType.Digital);
            Pol = base.AddPortDef("pol", CyDirection.Input, null, 0, CySignalType.Digital);
        }
        /// <summary>Create a device component definition.</summary>
        /// <param name="ar">The archive to load from.  We satisfy the invariant that Base will all call Init after it is deserialized.</param>
        protected CyP4CompDefCsIdacV2Cell(CyArchiver ar) : 
                base(ar) {
        }
        public readonly CyPortDef Iout;
        public readonly CyPortDef EnA;
        public readonly CyPortDef EnB;
        public readonly CyPortDef EnC;
        public readonly CyPortDef Pol;
    }
    /// <summary>A device component receptacle carries information about a particular usage of a component definition.</summary>
    [CySerializable(Version=1), CyTypeMapperAttribute, GuidAttribute("8CA3040D-7852-4053-82FE-40BBB7CD6093")]
    internal class CyP4CsIdacV2Cell : CyHOBTOCell, ICyPkAnalogRoutingInfo, ICyPartitionPlacementInfo, ICyPkCgSpecialCell {
        /// <summary>Create a device component receptacle using the given definition.</summary>
        /// <param name="design">The design that owns this receptacle.</param>
        /// <param name="name">The display name (instance name) for this receptacle.</param>
        public CyP4CsIdacV2Cell(DralaLix design, CyName name) : 
                base(design, design.CompDefMgr.Locate("p4csidacV2cell"), name) {
        }
        /// <summary>Create a device component receptacle during deserialization.</summary>
        /// <param name="ar">The archive to load from.  We satisfy the invariant that Base will all call Init after it is deserialized.</param>
        protected CyP4CsIdacV2Cell(CyArchiver ar) : 
                base(ar) {
        }
        /// <summary>The definitions are available in a typed form after deserialization.  We don't store the definition, we just re-locate based on the raw-name.</summary>
        public CyP4CompDefCsIdacV2Cell MyCompDef {
            get {
                // The cast throws InvalidCastException if the located definition is not this type.
                // The definition is found by the raw name "p4csidacV2cell", so that name and the
                // definition's name must stay equal.
                return ((CyP4CompDefCsIdacV2Cell)(this.CompDef));
            }
        }
        /// <summary>True when this cell uses Leg3</summary>
        public bool IsLeg3Needed {
            get;
            set;
        }
        /// <summary>Gets the Iout signal from the IDAC cell</summary>
        public CySignal Iout {
            get {
                return base.GetSignal(this.MyCompDef.Iout);
            }
        }
        /// <summary>Helper for the legalization code. Gather all the analog signals which must be routed thru analog.</summary>
        /// <param name="inputs">Add all pertinent signals to this set.</param>
        /// <param name="outputs">Add all pertinent signals to this set.</param>
        public override void GatherRoutableAnalogSignals(CySet<CySignal> inputs, CySet<CySignal> outputs) {
            // Only the analog output is gathered. The enable and polarity ports are digital and
            // are not routed through analog.
            CyPkRoutingUtils.AddSignalToSet(outputs, this.Iout);
        }
        public bool ValidForPartitioning {
            get {
                // Every instance of this cell may always be partitioned; no condition is checked.
                return true;
            }
        }
        /// <summary>
        /// Generates the header information for cydevice.h.
        /// </summary>
        /// <param name="cgDict">The Dictionary containing the Key/Value pair for the header file</param>
        public void GenerateHeader(Dictionary<string, string> cgDict) {
            // Only a cell placed on a fixed function block has a block id and register block. For
            // any other carrier, nothing is added to the header.
            if ((base.Carrier is CyPkFixedFunctionBlockBox) == false) {
                return;
            }
            
            CyPkChip chip = this.Carrier.Chip as CyPkChip;
            // BlkId is the slot number of the fixed function block. All the register selection
            // below is derived from it.
            int index = ((CyPkFixedFunctionBlockBox)this.Carrier).Location.BlkId;
            
            // The block id packs two choices: index / 2 selects the CSD block and index % 2
            // selects its IDAC. For example, index 3 gives CSD1 and IDACB, and index 0 gives CSD0
            // and IDACA.
            int siblingOfCSDCell = index / 2;    // CSD0/CSD1
            int siblingOfIDACCell = index % 2;    // IDAC0/IDAC1
            int actualIdac = siblingOfIDACCell % 2;    // IDACA/IDACB
            
            // Local cache for name for better coding efficiency
            string deviceName = CyRTLUtils.ConvertRTLNameToHierName(this.Name);
            
            string regName = "CSD";
            // The number is added to the register block name only when the device has more than
            // one m0s8csdv2 block. With a single block the name stays the plain "CSD", so for
            // index 2 or 3 it is still "CSD".
            if (chip.DeviceNode.IpBlocks.GetIPBlockInfo("m0s8csdv2").HwCount > 1) {
                regName += siblingOfCSDCell;
            }
            
            // The cast throws InvalidCastException if the element found by this name is not a
            // CyBlockInst.
            CyBlockInst csdInstance = (CyBlockInst)chip.Params.Device.RegisterMap.GetElementByFullName(regName);
            // Dictionary.Add throws ArgumentException on a duplicate key, so each converted
            // instance name may reach this header only once. The value is the raw slot id with a
            // "u" suffix, for example "3u".
            cgDict.Add(deviceName + "__POSITION", index.ToString(CultureInfo.InvariantCulture) + "u");        // slot id
            
            // Add IDAC regisers
            string key = actualIdac == 0 ? "IDACA" : "IDACB";
            // Only one of IDACA or IDACB is written per cell, chosen by the low bit of the block
            // id. Two cells in the same CSD block therefore write different IDAC keys.
            GenerateRegisterDefine(key, "IDAC", csdInstance, cgDict);
            
            GenerateRegisterDefine("CONFIG", csdInstance, cgDict);
        }
    }
    /// <summary>PSoC 4 LPCompCell "definition.  This ignores the phenomenon of pure Verilog user modules.  Those are always virtualized into a corresponding netlist ASAP.</summary>
    [CySerializable(Version=1), CyTypeMapperAttribute, GuidAttribute("821572D7-A9A1-4a9a-8245-4EEE57220957")]
    internal class CyP4CompDefLPCompCell : CyHOBTOCompDef {
        /// <summary>This is the base name of the device component that is suitable for the generation file names.</summary>
        public const string RawName = "p4lpcompcell";
        /// <summary>Create a device component definition.</summary>
        /// <param name="d">The design that owns this definition.</param>
        public CyP4CompDefLPCompCell(DralaLix d) : 
                base(d, "p4lpcompcell", CyPkFFBLocation.FFBType.LPCOMP) {
            // Both comparator inputs are analog and are gathered for analog routing. The output is
            // digital.
            Vplus = base.AddPortDef("vplus", CyDirection.Input, null, 0, CySignalType.Analog);
            Vminus = base.AddPortDef("vminus", CyDirection.Input, null, 0, CySignalType.Analog);
            Cmpout = base.AddPortDef("cmpout", CyDirection.Output, null, 0, CySignalType.Digital);
        }
        /// <summary>Create a device component definition.</summary>
        /// <param name="ar">The archive to load from.  We satisfy the invariant that Base will all call Init after it is deserialized.</param>
        protected CyP4CompDefLPCompCell(CyArchiver ar) : 
                base(ar) {
        }
        public readonly CyPortDef Vplus;
        public readonly CyPortDef Vminus;
        public readonly CyPortDef Cmpout;
    }
    /// <summary>A device component receptacle carries information about a particular usage of a component definition.</summary>
    [CySerializable(Version=1), CyTypeMapperAttribute, GuidAttribute("5185B73E-A23E-4df9-8856-82611ABCF1DE")]
    internal class CyP4LPCompCell : CyHOBTOCell, ICyPkAnalogRoutingInfo, ICyPartitionPlacementInfo, ICyPkDRC, NorleNo.Device.FitterPSoC.Common.Mapped.ICyPkCgSpecialCell, ICyDedicatedPinUser {
        /// <summary>
        /// This field backs NeedsHibernate, which gates the sleep-mode rule in RunDRC.
        /// </summary>
        private bool m_needsHibernate;
        /// <summary>Create a device component receptacle using the given definition.</summary>
        /// <param name="design">The design that owns this receptacle.</param>
        /// <param name="name">The display name (instance name) for this receptacle.</param>
        public CyP4LPCompCell(DralaLix design, CyName name) : 
                base(design, design.CompDefMgr.Locate("p4lpcompcell"), name) {
        }
        /// <summary>Create a device component receptacle during deserialization.</summary>
        /// <param name="ar">The archive to load from.  We satisfy the invariant that Base will all call Init after it is deserialized.</param>
        protected CyP4LPCompCell(CyArchiver ar) : 
                base(ar) {
        }
        /// <summary>The definitions are available in a typed form after deserialization.  We don't store the definition, we just re-locate based on the raw-name.</summary>
        public CyP4CompDefLPCompCell MyCompDef {
            get {
                // The cast throws InvalidCastException if the definition located by "p4lpcompcell"
                // is not this type. The raw name must match the one passed to the definition's
                // base constructor.
                return ((CyP4CompDefLPCompCell)(this.CompDef));
            }
        }
        /// <summary>Gets the Vplus signal from the LPComp cell</summary>
        public CySignal Vplus {
            get {
                return base.GetSignal(this.MyCompDef.Vplus);
            }
        }
        /// <summary>Gets the Vminus signal from the LPComp cell</summary>
        public CySignal Vminus {
            get {
                return base.GetSignal(this.MyCompDef.Vminus);
            }
        }
        /// <summary>True if this LPCompCell need to do the UDB hibernate register setting.</summary>
        public bool NeedsHibernate {
            get {
                return m_needsHibernate;
            }
        }
        /// <summary>Helper for the legalization code. Gather all the analog signals which must be routed thru analog.</summary>
        /// <param name="inputs">Add all pertinent signals to this set.</param>
        /// <param name="outputs">Add all pertinent signals to this set.</param>
        public override void GatherRoutableAnalogSignals(CySet<CySignal> inputs, CySet<CySignal> outputs) {
            // Only the two analog inputs are gathered. Cmpout is digital and is not routed through
            // analog.
            CyPkRoutingUtils.AddSignalToSet(inputs, this.Vplus);
            CyPkRoutingUtils.AddSignalToSet(inputs, this.Vminus);
        }
        public bool ValidForPartitioning {
            get {
                // Every instance of this cell may always be partitioned; no condition is checked.
                return true;
            }
        }
        /// <summary>Runs the DRC (the interface for the older DRC mechanism; the one currently employed is the DRC manager Driver class).</summary>
        /// <remarks>This version covers explicit DRCs provided by the component itself (i.e. not a DRC defined for the chip).  See CyPkChip.RunDRC for the other place DRCs are implemented.</remarks>
        /// <param name="msgMgr">Send errors here.</param>
        /// <param name="appName">The name of the application that is running the DRCs (this is for the error table formatting).</param>
        public void RunDRC(CyStsMsgMgr msgMgr, string appName) {
            // This rule is checked only when the comparator needs hibernate. Each analog input may
            // then reach only this cell itself or IO cells. Every other component on Vplus or
            // Vminus is reported as not usable in sleep mode.
            if (this.NeedsHibernate) {
                CySignal[] signals = new CySignal[] {
                        this.Vplus,
                        this.Vminus};
                foreach (CySignal signal in signals) {
                    // An unconnected input has no signal and is skipped.
                    if (signal != null) {
                        foreach (CyPort port in signal.Targets) {
                            // This compares references, so the cell's own ports on the signal
                            // never trigger a report.
                            if ((((object)port.Comp == (object)this) 
                                        == false)) {
                                if (((port.Comp is CyPkIOCell) 
                                            == false)) {
                                    AnalogRoutingRulesReport.LPCompNoSleepMode(msgMgr, appName, this.Name, port.Comp.Name);
                                }
                            }
                        }
                    }
                }
            }
        }
        /// <summary>Generate a dictionary of name value pairs into cgDict which will be written into the device.h file.</summary>
        /// <param name="cgDict">A mapping from A-F macro name to value which will be written into the device.h file.</param>
        public void GenerateHeader(Dictionary<string, string> cgDict) {
            if ((base.Carrier is CyPkFixedFunctionBlockBox) == false) {
                return;
            }
            
            CyPkChip chip = this.Carrier.Chip as CyPkChip;
            // BlkId is the comparator's slot. It sets the bit shifts, the LPCOMP number and the
            // trim register names below.
            int index = ((CyPkFixedFunctionBlockBox)this.Carrier).Location.BlkId;
            string deviceName;
            
            // Local cache for name for better coding efficiency
            deviceName = CyRTLUtils.ConvertRTLNameToHierName(this.Name);
            
            // The cast throws InvalidCastException if the "LPCOMP" element is not a CyBlockInst.
            CyBlockInst lPCompRegister = (CyBlockInst)chip.Params.Device.RegisterMap.GetElementByFullName("LPCOMP");
            
            // PSoC 4200_M throws an error if LPCOMP_NUMBER is not specified or greater than NUM_LPCOMPS.  
            // Since electronic streams do not read registers succesfully, we must add electronic's own reg names
            // based on current chip register naming tables.
            cgDict.Add(deviceName + "__LPCOMP_NUMBER", ((index + 1)).ToString(CultureInfo.InvariantCulture) + "u");    // Bit mapped, not slot id
            CyRegister idRegister = lPCompRegister.GetRegisterByName("ID");
            // ID is written with its plain address and no shift, because it is not split per
            // comparator.
            cgDict.Add(deviceName + "__" + idRegister.AddressName, idRegister.ShortDefineAddress);
    
            // Parameter setting registers
            GenerateRegisterAndOffset(cgDict, lPCompRegister, deviceName, "CONFIG", index, 8);
    
            // Interrupt enable, control, and status registers
            GenerateRegisterAndOffset(cgDict, lPCompRegister, deviceName, "INTR", index, 1);
            GenerateRegisterAndOffset(cgDict, lPCompRegister, deviceName, "INTR_SET", index, 1);
    
            int ipVersion = chip.DeviceNode.IpBlocks.GetIPBlockInfo("m0s8lpcomp").Version;
            // The mask and masked interrupt registers are written only for m0s8lpcomp IP versions
            // above 1. On version 1 these macros are left out.
            if (ipVersion > 1) {
                GenerateRegisterAndOffset(cgDict, lPCompRegister, deviceName, "INTR_MASK", index, 1);
                GenerateRegisterAndOffset(cgDict, lPCompRegister, deviceName, "INTR_MASKED", index, 1);
            }
    
            // Generate Trim Registers for Chipview support. There are two trim registers per LPCompCell
            string macroName = "TRIM_A";
            // Each comparator owns two consecutive trim registers numbered from 1. Index 0 uses
            // TRIM1 and TRIM2, and index 1 uses TRIM3 and TRIM4. No null check is made here, so a
            // missing TRIM register fails when ShortDefineAddress is read.
            idRegister = lPCompRegister.GetRegisterByName("TRIM" + (1 + (2*index)));
            cgDict.Add(deviceName + "__" + macroName, idRegister.ShortDefineAddress);
            
            macroName = "TRIM_B";
            idRegister = lPCompRegister.GetRegisterByName("TRIM" + (2 + (2*index)));
            cgDict.Add(deviceName + "__" + macroName, idRegister.ShortDefineAddress);
        }
        private static void GenerateRegisterAndOffset(Dictionary<string, string> cgDict, CyBlockInst inst, string name, string regName, int pos, int widthPerInst) {
            CyRegister reg = inst.GetRegisterByName(regName);
            // A register that is absent from this block is skipped, with no address or shift macro
            // written. Adding the same register twice for one name throws, because Dictionary.Add
            // rejects duplicate keys.
            if ((reg != null)) {
                cgDict.Add(name + "__" + reg.AddressName, reg.ShortDefineAddress);
                // The shift is the bit position of this instance within a shared register: pos *
                // widthPerInst, written with a "u" suffix.
                cgDict.Add(name + "__" + reg.AddressName + "_SHIFT", ((pos * widthPerInst)).ToString(CultureInfo.InvariantCulture) + "u");
            }
        }
        /// <summary>Determine if this instance needs a dedicated pin on the target's chip.</summary>
        /// <param name="port">The port that reaches out of this cell.</param>
        /// <returns>None indicates a normal usage with no extra rules.  PinExtPad indicates this instance must be on a device whose pins are true external pad pins.</returns>
        public CyDedicatedPinNeed NeedsDedicatedPin(CyPortDef port) {
            // Every port of this cell gets the same answer: the comparator must sit on a device
            // whose pins are true external pads.
            return CyDedicatedPinNeed.PinExtPad;
        }
    }
}
namespace NorleNo.Device.FitterPSoC.M0S8.Mapped {
    using System;
    using System.Collections.Generic;
    using System.Runtime.InteropServices;
    using NorleNo.Common.Base;
    using NorleNo.Common.Db.DeviceDb.Arch;
    using NorleNo.Device.FitterPSoC.Common.Analog;
    using NorleNo.Device.FitterPSoC.Common.Arch;
    using NorleNo.Device.FitterPSoC.Common.Mapped;
    using NorleNo.Device.FitterPSoC.Common.Mapper;
    using NorleNo.Device.FitLib.DesignWideResources.Pins;
    /// <summary>This is the definition of the abstract concept of the device component (the template). All target-specific information is abstracted from this class.</summary>
    [CySerializable(Version=1), CyTypeMapperAttribute, GuidAttribute("3142F55D-8067-4658-90A6-5FBED6D2FB18")]
    internal class CyP4CompDefHalfUabCell : CyHOBTOCompDef {
        /// <summary>This is the base name of the device component that is suitable for the generation file names.</summary>
        public const string RawName = "p4halfuabcell";
        /// <summary>Number of inputs routed through ABUS</summary>
        public const int NUM_PERMUTABLE_INPUTS = 4;
        /// <summary>Trigger input from the UAB</summary>
        internal const string PORT_NAME_TRIGGER = "trigger";
        /// <summary>Strobe input used for sampling</summary>
        internal const string PORT_NAME_STROBE = "strobe";
        /// <summary>ModBit input for HW Sync</summary>
        internal const string PORT_NAME_MODBITAB = "modbitab";
        /// <summary>
        /// This is the name of the ModBitC input port used for hardware sync, and it is passed to
        /// AddPortDef for that port.
        /// </summary>
        internal const string PORT_NAME_MODBITC = "modbitc";
        /// <summary>Comp output used for UAB control strobe</summary>
        internal const string PORT_NAME_COMP = "comp";
        /// <summary>Output of the UAB used for triggering other UABs</summary>
        internal const string PORT_NAME_UAB_TRIG_OUT = "uab_trig_out";
        /// <summary>Initialize a definition for a device component.</summary>
        /// <param name="d">The design that owns this definition.</param>
        public CyP4CompDefHalfUabCell(DralaLix d) : 
                base(d, "p4halfuabcell", CyPkFFBLocation.FFBType.UAB) {
            // The four x inputs are the permutable inputs routed through ABUS and gathered in
            // ArouteInput below.
            X0 = base.AddPortDef("x0", CyDirection.Input, null, 0, CySignalType.Analog);
            X1 = base.AddPortDef("x1", CyDirection.Input, null, 0, CySignalType.Analog);
            X2 = base.AddPortDef("x2", CyDirection.Input, null, 0, CySignalType.Analog);
            X3 = base.AddPortDef("x3", CyDirection.Input, null, 0, CySignalType.Analog);
            Ref = base.AddPortDef("ref", CyDirection.Input, null, 0, CySignalType.Analog);
            AGnd = base.AddPortDef("agnd", CyDirection.Input, null, 0, CySignalType.Analog);
            Vout = base.AddPortDef("vout", CyDirection.Output, null, 0, CySignalType.Analog);
            Couple = base.AddPortDef("couple", CyDirection.InOut, null, 0, CySignalType.Analog);
            Clock = base.AddPortDef("clock", CyDirection.Input, null, 0, CySignalType.Digital);
            // The clock port is flagged as a bus clock right after it is created, so the flag is
            // part of the definition for every instance.
            Clock.ClockFlags = NorleNo.Common.Db.DeviceDb.Arch.PortDefClockFlags.BusClock;
            ModBitAB = base.AddPortDef(PORT_NAME_MODBITAB, CyDirection.Input, null, 0, CySignalType.Digital);
            ModBitC = base.AddPortDef(PORT_NAME_MODBITC, CyDirection.Input, null, 0, CySignalType.Digital);
            Strobe = base.AddPortDef(PORT_NAME_STROBE, CyDirection.Input, null, 0, CySignalType.Digital);
            Trigger = base.AddPortDef(PORT_NAME_TRIGGER, CyDirection.Input, null, 0, CySignalType.Digital);
            Comp = base.AddPortDef(PORT_NAME_COMP, CyDirection.Output, null, 0, CySignalType.Digital);
            // These three outputs use the AddPortDef overload without the null and 0 arguments
            // used by the other ports.
            UabValid = base.AddPortDef("uab_valid", CyDirection.Output, CySignalType.Digital);
            UabTrigOut = base.AddPortDef(PORT_NAME_UAB_TRIG_OUT, CyDirection.Output, CySignalType.Digital);
            UabDacIntr = base.AddPortDef("uab_dac_intr", CyDirection.Output, CySignalType.Digital);
            // This list must be built after X0 through X3 are assigned; built earlier, it would
            // hold nulls. Its order, x0 to x3, gives the position of each input, and its length
            // matches NUM_PERMUTABLE_INPUTS.
            ArouteInput = new CyPortDef[] {
                    this.X0,
                    this.X1,
                    this.X2,
                    this.X3};
        }
        /// <summary>Initialize a definition loading it from the given archive.</summary>
        /// <param name="ar">The archive to deserialize from.</param>
        protected CyP4CompDefHalfUabCell(CyArchiver ar) : 
                base(ar) {
        }
        /// <summary>The port named &quot;x0&quot; on this device.</summary>
        /// <remarks>
        /// This accessor returns the "signature" like port (see the CyPortDef class) which is not bound to a specific instance of the cell. The ports on the cell instance can be looked up via <see cref="CyPkFixedFunctionBlockBox.GetSignalFor"/>.
        /// </remarks>
        public readonly CyPortDef X0;
        /// <summary>The port named &quot;x1&quot; on this device.</summary>
        /// <remarks>
        /// This accessor returns the "signature" like port (see the CyPortDef class) which is not bound to a specific instance of the cell. The ports on the cell instance can be looked up via <see cref="CyPkFixedFunctionBlockBox.GetSignalFor"/>.
        /// </remarks>
        public readonly CyPortDef X1;
        /// <summary>The port named &quot;x2&quot; on this device.</summary>
        /// <remarks>
        /// This accessor returns the "signature" like port (see the CyPortDef class) which is not bound to a specific instance of the cell. The ports on the cell instance can be looked up via <see cref="CyPkFixedFunctionBlockBox.GetSignalFor"/>.
        /// </remarks>
        public readonly CyPortDef X2;
        /// <summary>The port named &quot;x3&quot; on this device.</summary>
        /// <remarks>
        /// This accessor returns the "signature" like port (see the CyPortDef class) which is not bound to a specific instance of the cell. The ports on the cell instance can be looked up via <see cref="CyPkFixedFunctionBlockBox.GetSignalFor"/>.
        /// </remarks>
        public readonly CyPortDef X3;
        /// <summary>The port named &quot;ref&quot; on this device.</summary>
        /// <remarks>
        /// This accessor returns the "signature" like port (see the CyPortDef class) which is not bound to a specific instance of the cell. The ports on the cell instance can be looked up via <see cref="CyPkFixedFunctionBlockBox.GetSignalFor"/>.
        /// </remarks>
        public readonly CyPortDef Ref;
        /// <summary>The port named &quot;agnd&quot; on this device.</summary>
        /// <remarks>
        /// This accessor returns the "signature" like port (see the CyPortDef class) which is not bound to a specific instance of the cell. The ports on the cell instance can be looked up via <see cref="CyPkFixedFunctionBlockBox.GetSignalFor"/>.
        /// </remarks>
        public readonly CyPortDef AGnd;
        /// <summary>The port named &quot;vout&quot; on this device.</summary>
        /// <remarks>
        /// This accessor returns the "signature" like port (see the CyPortDef class) which is not bound to a specific instance of the cell. The ports on the cell instance can be looked up via <see cref="CyPkFixedFunctionBlockBox.GetSignalFor"/>.
        /// </remarks>
        public readonly CyPortDef Vout;
        /// <summary>The port named &quot;couple&quot; on this device.</summary>
        /// <remarks>
        /// This accessor returns the "signature" like port (see the CyPortDef class) which is not bound to a specific instance of the cell. The ports on the cell instance can be looked up via <see cref="CyPkFixedFunctionBlockBox.GetSignalFor"/>.
        /// </remarks>
        public readonly CyPortDef Couple;
        /// <summary>The port named &quot;clock&quot; on this device.</summary>
        /// <remarks>
        /// This accessor returns the "signature" like port (see the CyPortDef class) which is not bound to a specific instance of the cell. The ports on the cell instance can be looked up via <see cref="CyPkFixedFunctionBlockBox.GetSignalFor"/>.
        /// </remarks>
        public readonly CyPortDef Clock;
        /// <summary>List containing arouteInput(x0,x1,x2,x3) ports</summary>
        public readonly IList<CyPortDef> ArouteInput;
        /// <summary>PortDef for ModBitAB</summary>
        public readonly CyPortDef ModBitAB;
        /// <summary>PortDef for ModBitC</summary>
        public readonly CyPortDef ModBitC;
        /// <summary>PortDef for Strobe</summary>
        public readonly CyPortDef Strobe;
        /// <summary>PortDef for Trigger</summary>
        public readonly CyPortDef Trigger;
        /// <summary>PortDef for Comp</summary>
        public readonly CyPortDef Comp;
        public readonly CyPortDef UabValid;
        /// <summary>PortDef for UAB Trigger Out</summary>
        public readonly CyPortDef UabTrigOut;
        public readonly CyPortDef UabDacIntr;
    }
}
