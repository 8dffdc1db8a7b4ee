using System;
using System.Collections.Generic;
using System.Globalization;
using System.Runtime.InteropServices;
using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Arch;
using NorleNo.Device.FitLib.Tools;
using NorleNo.Device.FitterPSoC.Common.Arch;
using NorleNo.Device.FitterPSoC.Common.Mapped;
using NorleNo.Device.FitterPSoC.Common.Mapper;

namespace NorleNo.Device.FitterPSoC.MxS40.Mapped
{
    /// <summary>
    /// The Guid and serialization version identify saved cells, so changing either can break
    /// loading of existing designs.
    /// </summary>
    [Guid("5C997AB5-B12F-4AF9-971B-8C78ECE38953")]
    [CySerializable(Version = 1)]
    [CyTypeMapper]
    internal class CyMxS40Cell : CyHOBTOCell, ICyPkCgSpecialCell, ICyPostMappingFixup
    {
        /// <summary>
        /// Holds, for each master port, the duplicate signals a bidirectional connection was split
        /// into. FixupBidirSignals reconnects the port to the one that is actually used.
        /// </summary>
        public readonly CyDictionary<CyPort, CyVector<CySignal>> SplitBidirSignals = new CyDictionary<CyPort, CyVector<CySignal>>();

        protected CyMxS40Cell(DralaLix design, CyCompDef cDef, CyName name) : base(design, cDef, name) { }

        protected CyMxS40Cell(CyArchiver ar) : base(ar) { }
        
        public virtual void GenerateHeader(Dictionary<string, string> cgDict)
        {
            // Keys are the hierarchical name plus __IDX and __HW. Dictionary.Add throws if two
            // cells map to the same name.
            string name = CyRTLUtils.ConvertRTLNameToHierName((string)Name);

            CyPkFFBLocation loc = (CyPkFFBLocation)Location;
            // Cells with no placement emit no defines.
            if (loc == null)
            {
                return;
            }

            string strIdx = loc.BlkId.ToString(CultureInfo.InvariantCulture);
            cgDict.Add(name + "__IDX", strIdx);
            cgDict.Add(name + "__HW", GetRegisterBlockName());
        }

        protected virtual string GetRegisterBlockName()
        {
            CyPkFFBLocation loc = (CyPkFFBLocation)Location;
            string regBlockName = loc.BlkType.ToString();
            string strInstance = loc.BlkId.ToString(CultureInfo.InvariantCulture);
            // When the register map has an element named after the bare block type, no instance
            // number is added; otherwise the block id is appended, for example type plus 2.
            bool skipConcat = DB.MappedDesign.Chip.DeviceNode.RegisterMap.GetElementByFullName(regBlockName) != null;
            return skipConcat ? regBlockName : regBlockName + strInstance;
        }

        // Called when creating block register block names IOSS, EXPR, etc
        protected string ConstructRegisterBlockName(string blkType, int index, int numPerGroup, string ipType)
        {
            // bypass adding numbers if only one instance is present.  Number of actual instances
            // is calculated.
            int instanceNum = index / numPerGroup;
            int numInstances = DB.MappedDesign.Chip.DeviceNode.IpBlocks.GetIPBlockInfo(ipType).HwCount;
            return (instanceNum == 0 && numInstances == 1) ? blkType : blkType + index.ToString(CultureInfo.InvariantCulture);
        }

        internal void FixupBidirSignals()
        {
            // split dict fixup is called after a GPIO's slave signal has been secured. If no slave signal, then the Master DI signal must go to fanout (error would have been thrown).
            // so this function will only change the actual Source/Sink that makes up the IO to the secured slave pad
            foreach (var kvp in SplitBidirSignals)
            {
                var masterPort = kvp.Key;
                var vDupSignals = kvp.Value;
                CySignal keepSig = null;

                foreach (CySignal sig in vDupSignals)
                {
                    // A signal counts as used if it has any target or a source.
                    bool sigIsUsed = (sig.Targets.Count + (sig.Source != null ? 1 : 0)) > 0;
                    // A constant signal is kept only when its value is true.
                    if (sigIsUsed && (sig.IsConstant == false || sig.ConstantValue == true)) // must check constant value
                    {
                        if (keepSig == null)
                        {
                            keepSig = sig;
                        }
                        else
                        {
                            // GPIO_PortX_PinY sig and IO_PortX_PinY sig both have bidir or source/sinks (fanout) signals. Synthesis should not allow that, unless a designer wires both. Throw an error since this build will fail:
                            mpr.MasterAndSlaveBothUsed(CyFitter.DsFitMsgMgr, CyApp.Current.ExecutableName, FFBType.ToString(), (string)Name);
                        }
                    }
                }

                // When no signal is used, the master port is left as it is.
                if (keepSig != null)
                {
                    if (keepSig.Source != null)
                    {
                        var nonPioCell = (keepSig.Source.Comp as CyMxS40IOCell);
                        var sioCell = (keepSig.Source.Comp as CyMxS40SmartioV1_0Cell);

                        // The IO cell stops taking feedback and drives the kept signal as output
                        // only, so its pad becomes an output pin.
                        if (nonPioCell != null)
                        {
                            nonPioCell.FB = null;
                            nonPioCell.Input = keepSig;
                            nonPioCell.PinMode &= ~CyPkLogicalPort.PortMode.INPUT;
                            nonPioCell.PinMode |= CyPkLogicalPort.PortMode.OUTPUT;

                            nonPioCell.Pad.MakeExternalPin(CyDirection.OUT);  //convert from BIDIR to OUT
                        }
                        else if (sioCell != null)
                        {
                            string oldName = keepSig.Source.PortDef.Name;
                            // The matching input port is found by swapping "_o" for "_i" in the
                            // port name; Replace changes every occurrence.
                            string newName = oldName.Replace("_o", "_i");
                            CyName cyName = Design.NameMgr.FindName(newName);

                            var slavePort = sioCell.GetPort(cyName);
                            if (slavePort == null)
                            {
                                CyPortDef slavePortDef = sioCell.GetPortDef(cyName);
                                if (slavePortDef != null) // null means we are not supporting BIDIR, standard on all SIO versions, except for 1.0
                                {
                                    slavePort = sioCell.AddPort(null, slavePortDef, -1); // create an input slave port so we attach there to the KEEP signal
                                }
                            }

                            // NOTE: if V1.0, slavePort was not populated, but masterPort will still connect into signal fine
                            if (slavePort != null)
                            {
                                // The kept signal is moved from the output port to the input port,
                                // so it has a single driver.
                                keepSig.Source.Signal = null;
                                slavePort.Signal = keepSig;
                            }
                        }
                    }

                    // The master port always ends up on the kept signal, whichever branch ran
                    // above.
                    masterPort.Signal = keepSig;
                }
            }
        }

        public virtual void PerformFixup()
        {
            FixupBidirSignals();
        }
    }
}
