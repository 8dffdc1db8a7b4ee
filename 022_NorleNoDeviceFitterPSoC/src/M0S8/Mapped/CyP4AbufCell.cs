/*
 * Models a mapped analog buffer (opamp) cell. It exposes five signals taken from its component
 * definition and reports which of them are routable inputs and outputs. It also runs design-rule
 * checks on what its outputs reach and writes register defines for the block it is placed in.
 * Several members call GetCtbCount on the device to tell a full CTB (numCtb > 0) from the
 * low-power variant. The flags NeedsDSAB and DeepSleepAvailable are plain settable properties that
 * the checks, PlacementModes and RoutingCapabilities read. RunDRC and GenerateHeader are
 * independent entry points.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Runtime.InteropServices;

using NorleNo.Common.Base;
using NorleNo.Common.Db;
using NorleNo.Common.Db.DeviceDb.Arch;
using NorleNo.Device.FitLib.DesignWideResources.Pins;
using NorleNo.Device.FitterPSoC.Common.Analog;
using NorleNo.Device.FitterPSoC.Common.Arch;
using NorleNo.Device.FitterPSoC.Common.Mapped;
using NorleNo.Device.FitterPSoC.Common.Mapper;
using CyPkAnalogMessages = NorleNo.Device.FitterPSoC.Common.Analog.apr;

namespace NorleNo.Device.FitterPSoC.M0S8.Mapped
{
    [CyTypeMapper]
    [Guid("246829DE-8128-48f9-8DF6-FA0E937B3EB9")]
    [CySerializable(Version = 1)]
    internal class CyP4AbufCell : CyHOBTOCell, ICyPkAnalogRoutingInfo, ICyPartitionPlacementInfo, ICyPkDRC, ICyPkCgSpecialCell, ICyPkAnalogModeRequired, ICyPkChainedCell, ICyDedicatedPinUser
    {
        /// <summary>
        /// Archive constructor used with the CySerializable attribute; all state is restored by the
        /// base class.
        /// </summary>
        protected CyP4AbufCell(CyArchiver ar) : base(ar)
        {

        }

        /// <summary>
        /// Binds the cell to the component definition registered as "p4abufcell".
        /// </summary>
        public CyP4AbufCell(DralaLix design, CyName name) : this(design, name, "p4abufcell")
        {

        }
        /// <summary>
        /// Lets derived cells supply another definition name, which is resolved through the
        /// design's CompDefMgr before the base constructor runs.
        /// </summary>
        protected CyP4AbufCell(DralaLix design, CyName name, string compDefName) :
            base(design, design.CompDefMgr.Locate(compDefName), name)
        {

        }

        public CyP4CompDefAbufCell MyCompDef
        {
            get
            {
                // This cast throws if the cell was built on a definition that is not a
                // CyP4CompDefAbufCell.
                return (CyP4CompDefAbufCell) CompDef;
            }
        }

        // Signals
        public virtual CySignal Vplus
        {
            // Callers elsewhere in this class test these signals for null, so an unconnected port
            // is expected.
            get { return GetSignal(MyCompDef.Vplus); }
        }
        public virtual CySignal Vminus
        {
            get { return GetSignal(MyCompDef.Vminus); }
        }
        public virtual CySignal Vout10
        {
            get { return GetSignal(MyCompDef.Vout10); }
        }
        public virtual CySignal Vout1
        {
            get { return GetSignal(MyCompDef.Vout1); }
        }
        public virtual CySignal RsBot
        {
            get { return GetSignal(MyCompDef.RsBot); }
            // RsBot is the only signal this class can reassign.
            set { SetSignal(value, MyCompDef.RsBot); }
        }

        /// <summary>
        /// The two inputs are Vplus and Vminus. The three outputs are RsBot, Vout10 and Vout1.
        /// </summary>
        public override void GatherRoutableAnalogSignals(CySet<CySignal> inputs, CySet<CySignal> outputs)
        {
            CyPkRoutingUtils.AddSignalToSet(inputs, Vplus);
            CyPkRoutingUtils.AddSignalToSet(inputs, Vminus);
            CyPkRoutingUtils.AddSignalToSet(outputs, RsBot);
            CyPkRoutingUtils.AddSignalToSet(outputs, Vout10);
            CyPkRoutingUtils.AddSignalToSet(outputs, Vout1);
        }

        // Has the fixed resistor been added?
        public bool HasResistor
        {
            get;
            set;
        }
        public bool NeedsDSAB {get;set;}                 // true if a pin driver needs the DSAB bit also, or if a resistive 10x is on a device whose ctbs do not support hardware powerup from DeepSleep
        public bool DeepSleepAvailable {get;set;}        // true if a non-internal output needs the DEEPSLEEP bit set to 1 from the onset.


        /// <summary>
        /// Buffers can always be partitioned.
        /// </summary>
        public bool ValidForPartitioning { get { return true; } }

        public bool IsFollower
        {
            get
            {
                // True when the Vminus net includes one of this cell's own output ports, meaning
                // the negative input is tied back to Vout1 or Vout10. False when Vminus is
                // unconnected.
                bool result = Vminus != null && Vminus.Targets.Exists(port => port.Comp == this &&
                   (port.PortDef == MyCompDef.Vout1 || port.PortDef == MyCompDef.Vout10));
                return result;
            }
        }

        public virtual void RunDRC(CyStsMsgMgr msgMgr, string appName)
        {
            // All four checks run in order and only report through msgMgr. A failing check does
            // not stop the later ones.
            CheckDeepSleepSupported(msgMgr, appName);
            Check10x(msgMgr, appName);
            Check1x(msgMgr, appName);
            CheckRsBot(msgMgr, appName);
        }

        private void CheckDeepSleepSupported(CyStsMsgMgr msgMgr, string appName)
        {
            int numCtb, lowPower, lowPower2;
            CyPkAnalogUtils.GetCtbCount(DB.MappedDesign.Chip.DeviceNode, out numCtb, out lowPower, out lowPower2);
            // For example, numCtb = 0, lowPower = 1 and lowPower2 = 0 is unsupported, so a set
            // NeedsDSAB or DeepSleepAvailable produces DeepSleepNotSupported.
            bool supported = (lowPower > 0 && lowPower2 >= 1) || numCtb > 0;

            if (!supported)
            {
                if (NeedsDSAB || DeepSleepAvailable)
                {
                    CyPkAnalogMessages.DeepSleepNotSupported(msgMgr, appName, Name);
                }
            }

            // No internal-only outputs permitted: ever
            if (DeepSleepAvailable && numCtb > 0 && GetActualTargetCount(Vout1) > 1)
            {
                // Fires only on a full CTB with DeepSleep requested, when Vout1 has more than one
                // actual target.
                CyPkAnalogMessages.DeepSleepNoInternalOnly(msgMgr, appName, Name);
            }
        }

        private void Check10x(CyStsMsgMgr msgMgr, string appName)
        {
            // An absent Vout10, or one with a single actual target, skips the 10x checks entirely.
            if (Vout10 == null || GetActualTargetCount(Vout10) == 1)
            {
                return;         // no problem here!
            }

            // ProcessSignal also emits the shorted-output message while it collects the reached
            // cells.
            List<CyPkCell> cells = ProcessSignal(Vout10, this, msgMgr, appName);

            int numLPComps = 0;
            List<CyPkIOCell> reachedIos = new List<CyPkIOCell>();
            foreach(CyPkCell c in cells)
            {
                if (c is CyP4LPCompCell)
                {
                    ++numLPComps;
                }
                else if (c is CyPkIOCell)
                {
                    reachedIos.Add(c as CyPkIOCell);
                }
            }

            int numIOs = reachedIos.Count;
            // The 10x stage counts as wasted when it reaches no low-power comparator or pin,
            // unless DeepSleep was requested.
            if (numLPComps + numIOs == 0 && !DeepSleepAvailable)
            {
                // Only reaching internal outputs, and DeepSleep can't be driven from reset,
                // there's no point.
                CyPkAnalogMessages.OpampHighPowerUnnecessary(msgMgr, appName, Name);
            }

            if (numIOs > 1)
            {
                // For example, two reached pins named P1 and P2 are reported as "P1,P2".
                string overIOList = string.Join(",", reachedIos.Select(io => io.Name));
                CyPkAnalogMessages.OpampPinDrivingMultiple(msgMgr, appName, Name, overIOList.ToString());
            }
            
        }

        // Forms a list of regular CommutativeArray comps reached by the CyHOBTOSignal sig.
        // Also emits DRC errors.
        protected List<CyPkCell> ProcessSignal(CySignal sig, CyPkCell self, CyStsMsgMgr msgMGr, string appName)
        {
            // Seeding the list with this cell's own name means one more driving opamp or half-UAB
            // makes the count exceed one. Recursive calls seed it with the same name.
            List<string> opampFROutputs = new List<string>() {Name};
            List<CyPkCell> cells = new List<CyPkCell>();

            if (sig != null)
            {
                foreach(CyPort port in sig.Targets)
                {
                    // The self argument skips the ports of the comp currently being expanded,
                    // which is this cell on entry and the mux on recursion.
                    if (port.Comp != self)
                    {
                        cells.Add(port.Comp as CyPkCell);
                        
                        if ((port.Comp is CyP4AbufCell || port.Comp is CyP4HalfUabCell) && 
                              port.Direction == CyDirection.DRIVE)
                        {
                            opampFROutputs.Add(port.Comp.Name);
                        }
                        
                        if (port.Comp is CyPkAmuxCell)  // Muxes are the only passthrough comps.
                        {
                            // Signals on the far side of a mux are followed recursively, and their
                            // cells are appended to the same result.
                            var pass = (port.Comp as CyPkAmuxCell).PassThrough(port);
                            foreach (CySignal next in pass)
                            {
                                cells.AddRange(ProcessSignal(next, port.Comp as CyPkCell, msgMGr, appName));
                            }
                        }
                    }
                }
            }

            // For example, this cell "A" plus a driver "B" is reported as "A, B" against the
            // signal's name. A null sig leaves the count at one, so sig.Name is not reached.
            if (opampFROutputs.Count > 1)
            {
                opampFROutputs.Sort();
                string fr_outs = string.Join(", ", opampFROutputs.ToArray());
                CyPkAnalogMessages.OpampUABOutputsShorted(msgMGr, appName, fr_outs, sig.Name);
            }

            return cells;
        }

        private void Check1x(CyStsMsgMgr msgMgr, string appName)
        {
            int numCtb, lowPower, lowPower2;
            CyPkAnalogUtils.GetCtbCount(DB.MappedDesign.Chip.DeviceNode, out numCtb, out lowPower, out lowPower2);

            // Every pin reached from Vout1 is flagged as needing high power. Low-power comparators
            // are flagged only on a full CTB.
            List<CyPkCell> cells = ProcessSignal(Vout1, this, msgMgr, appName);
            foreach(CyPkCell c in cells)
            {
                if (c is CyPkIOCell)
                {
                    CyPkAnalogMessages.OpampPinHighPower(msgMgr, appName, Name, c.Name);
                }
                else if (c is CyP4LPCompCell && numCtb > 0)
                {
                    CyPkAnalogMessages.InternalOnlyDrivingLPComp(msgMgr, appName, Name, c.Name);
                }
            }
        }


        private void CheckRsBot(CyStsMsgMgr msgMgr, string appName)
        {
            if (RsBot != null)
            {
                foreach (CyPort port in RsBot.Targets)
                {
                    // Don't report for reaching self
                    if (port.Comp != this && CyPkAnalogUtils.IsConcretePort(port) &&
                        !(port.Comp is CyPkAnalogNoconnectCell) && !(port.Comp is CyPkIOCell) &&
                        !(port.Comp is CyP4AbufCell) && port.Direction != CyDirection.NONE)
                    {
                        CyPkAnalogMessages.InvalidRSBotConnection(msgMgr, appName, Name, port.Comp.Name);
                    }
                }
            }
        }

        public virtual void GenerateHeader(Dictionary<string, string> cgDict)
        {
            // Cells that are not placed in a fixed-function block add no defines.
            if (!(Carrier is CyPkFixedFunctionBlockBox))
            {
                return;
            }

            var chip = Carrier.Chip as CyPkChip;
            var loc = ((CyPkFixedFunctionBlockBox) Carrier).Location as CyHierarchicalFFBLocation;
            // IdInHod numbers the opamp inside its block, and HodId selects the block instance
            // used in the register-map lookup.
            int inCTB = loc.IdInHod;
            int ctbID = loc.HodId;
            string rtlName = CyRTLUtils.ConvertRTLNameToHierName(Name);

            string controllerName;
            // detect normal CTB vs CTB_MINI
            int numCtb, lowPower, lowPower2;
            CyPkAnalogUtils.GetCtbCount(Chip.DeviceNode, out numCtb, out lowPower, out lowPower2);
            // The full CTB and the low-power variant use different register-map prefixes.
            if (numCtb > 0)
            {
                controllerName = "CTB";
            }
            else
            {
                controllerName = "CTBM";
            }

            // The numbered instance is tried first (for example "CTB0" for ctbID 0), then the
            // unnumbered name.
            var ctb = (CyBlockInst)chip.Params.Device.RegisterMap.GetElementByFullName(controllerName + ctbID);
            if (ctb == null)
            {
                ctb = (CyBlockInst)chip.Params.Device.RegisterMap.GetElementByFullName(controllerName);
            }

            // For example, inCTB = 1 stores "1u". Dictionary.Add throws if the key already exists.
            cgDict.Add(rtlName + "__OA_NUMBER", string.Format("{0}u", inCTB));

            GenerateRegisterDefine("CTB_CTRL", controllerName + "_CTB_CTRL", ctb, cgDict);

            GenerateRegisterDefine("OA_RES" + inCTB + "_CTRL", "OA_RES_CTRL", ctb, cgDict);

            // The register returned here is passed to GenerateShiftDefine so that this opamp's bit
            // in that register gets its own shift define.
            CyRegister myReg = GenerateRegisterDefine("COMP_STAT", ctb, cgDict);
            GenerateShiftDefine("OA" + inCTB + "_COMP", "COMP_STAT", myReg, cgDict);

            myReg = GenerateRegisterDefine("INTR", ctb, cgDict);
            GenerateShiftDefine("COMP" + inCTB, "INTR", myReg, cgDict);
            myReg = GenerateRegisterDefine("INTR_SET", ctb, cgDict);
            GenerateShiftDefine("COMP" + inCTB + "_SET", "INTR_SET", myReg, cgDict);
            myReg = GenerateRegisterDefine("INTR_MASK", ctb, cgDict);
            GenerateShiftDefine("COMP" + inCTB + "_MASK", "INTR_MASK", myReg, cgDict);
            myReg = GenerateRegisterDefine("INTR_MASKED", ctb, cgDict);
            GenerateShiftDefine("COMP" + inCTB + "_MASKED", "INTR_MASKED", myReg, cgDict);
            
            // Per-opamp registers are looked up by indexed names such as "OA1_OFFSET_TRIM" and
            // emitted under the shared define name.
            GenerateRegisterDefine("OA" + inCTB + "_OFFSET_TRIM", "OA_OFFSET_TRIM", ctb, cgDict);
            
            GenerateRegisterDefine("OA" + inCTB + "_SLOPE_OFFSET_TRIM", "OA_SLOPE_OFFSET_TRIM", ctb, cgDict);
            GenerateRegisterDefine("OA" + inCTB + "_COMP_TRIM", "OA_COMP_TRIM", ctb, cgDict);
            
            GenerateRegisterDefine("OA" + inCTB + "_SW", "OA_SW", ctb, cgDict);
            GenerateRegisterDefine("OA" + inCTB + "_SW_CLEAR", "OA_SW_CLEAR", ctb, cgDict);
        }

        #region ICyPkChainedCell

        IEnumerable<Tuple<string, CyComp>> ICyPkChainedCell.CoutCells
        {
            get
            {
                // Yields every other comp whose RsBot port sits on Vout1 or Vout10, tagged with an
                // empty string. A comp connected to both outputs is yielded twice.
                CySignal[] Vouts = {Vout1, Vout10};
                foreach (CySignal sig in Vouts)
                {
                    if (sig == null) continue;

                    foreach (CyPort port in sig.Targets)
                    {
                        if (port.Comp == this || port.PortDef != MyCompDef.RsBot)
                        {
                            continue;
                        }

                        yield return Tuple.Create(String.Empty, port.Comp);
                    }
                }
            }
        }

        #endregion

        #region ICyPartitionPlacementInfo

        public IEnumerable<CyPkPartitionWideMode> PlacementModes
        {
            get
            {
                // NeedsDSAB raises the partition-wide CTB bias mode to the deep-sleep bias; all
                // buffers in a partition share this mode.
                var modeVal = NeedsDSAB ? CyPkPlcModeValue.BIAS_DSAB : CyPkPlcModeValue.BIAS_ACTIVE;
                // Exactly one mode is produced per buffer.
                yield return new CyPkPartitionWideMode(CyPkPlcModeType.CTB_BIAS, modeVal);
            }
        }

        #endregion ICyPartitionPlacementInfo

        #region ICyPkAnalogModeRequired

        IEnumerable<string> ICyPkAnalogModeRequired.RoutingCapabilities(CyPortDef port)
        {
            // The port argument is ignored. Without DeepSleepAvailable the sequence is empty.
            if (DeepSleepAvailable)
            {
                yield return "DeepSleep";
            }
        }

        #endregion ICyPkAnalogModeRequired

        #region ICyDedicatedPinUser

        CyDedicatedPinNeed ICyDedicatedPinUser.NeedsDedicatedPin(CyPortDef port)
        {
            int numCtb, lowPower, lowPower2;
            CyPkAnalogUtils.GetCtbCount(DB.MappedDesign.Chip.DeviceNode, out numCtb, out lowPower, out lowPower2);

            // Vout10 always needs a dedicated pin. Vplus prefers one and Vminus requires one only
            // when lowPower > 0. Every other port, including Vout1, needs none.
            if (port == MyCompDef.Vout10)
            {
                return CyDedicatedPinNeed.REQUIRED;
            }
            if (port == MyCompDef.Vplus && lowPower > 0)
            {
                return CyDedicatedPinNeed.PREFERRED;
            }
            if (port == MyCompDef.Vminus && lowPower > 0)
            {
                return CyDedicatedPinNeed.REQUIRED;
            }
            return CyDedicatedPinNeed.NONE;
        }

        #endregion ICyDedicatedPinUser
    }
}
