#region File_Header

//
//  NorleNo.Device.FitterPSoC.Common.Mapped.CyHOBTOCell.cs
//  PSoCDevice
//      FitterPSoC
//          Common
//              Mapped
//
#endregion File_Header

#region Uses

using System;
using System.Collections.Generic;
using System.Linq;
using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Arch;
using NorleNo.Common.Db.DeviceDb.Catalog;
using NorleNo.Device.FitterPSoC.Common.Arch;

using NorleNo.Common.ProjMgmt.DWR;
using NorleNo.Device.FitterPSoC.Common.BitStream;
using NorleNo.Device.FitterPSoC.Common.DesignWideResources.Pins;
using NorleNo.Device.FitterPSoC.MxS40.Mapped;

using NorleNo.Device.FitLib.Tools;

#endregion Uses

namespace NorleNo.Device.FitterPSoC.Common.Mapped
{
    // Temporary class for storing generic FFB functions
    // Galdenia specific guid
    [global::System.Runtime.InteropServices.Guid("12C3B92C-6649-4d10-B8E8-97AF30B6C935")]
    [CySerializable(Version = 1), CyTypeMapper]
    abstract class CyHOBTOCell : CyPkFFBCell, ICyPkCellDevViewerHelper, ICyPkAnalogRoutingInfo
    {
        /// <summary>
        /// This supports deserialization. User should never call this method.
        /// </summary>
        /// <param name="ar"></param>
        protected CyHOBTOCell(CyArchiver ar)
            : base(ar)
        {
        }

        /// <summary>
        /// Construct a new CyHOBTOCell
        /// </summary>
        /// <param name="design">The design it will live in.</param>
        /// <param name="cDef">The CompDef for this cell.</param>
        /// <param name="name">The name of this cell.</param>
        protected CyHOBTOCell(DralaLix design, CyCompDef cDef, CyName name)
            : base(design, cDef, name)
        {
        }

        /// <summary>
        /// Returns the cells used by RDL. The bitset from GetBitstream() must
        /// include reporting through these names alone regardless of which
        /// methods have been overridden.  (In particular, UDBs have a complicated
        /// mapping from the cell to RDL names and RDL internal structure that
        /// must be preserved.)
        /// </summary>
        public IEnumerable<string> UserCompNames
        {
            // The cell reports itself under its own name only.
            get { return new[] { (string)Name }; }
        }

        /// <summary>
        /// IsValidForAnalogPlaceAndRoute tells the AnalogPlaceAndRouter (AAR) whether
        /// this component has some analog signal its connected to.  That means
        /// that AAR must check its Gather*Signals for routing or pin assignment.
        /// </summary>
        public virtual bool IsValidForAnalogPlaceAndRoute
        {
            // True when any port of the definition carries an analog signal; subclasses may
            // override this.
            get { return CompDef.PortDefs.Any(def => def.SignalType == CySignalType.Analog); }
        }

        protected delegate IEnumerable<CySignal> DRCTest(CyPort port, CyStsMsgMgr msgMgr, string appName);

        /// <summary>
        /// Computes the number of actual ports on the target of a signal (net).
        /// </summary>
        /// <param name="net">the net in question</param>
        /// <returns>the number of ports on the target side of the net,
        ///          not including analog noconnect</returns>
        internal static int GetActualTargetCount(CySignal net)
        {
            // A null net counts as zero targets, and ports on analog no-connect cells are never
            // counted.
            if (net == null) return 0;

            return net.Targets.Count(
                port => !(port.Comp is CyPkAnalogNoconnectCell)
                );
        }

        /// <summary>
        /// A base design rule check on connections between IO/PFG/GPIO/etc.
        /// and miscellaneous components (slave select, etc.).  These checks
        /// are done with a flood fill to find all components on a particular
        /// net.  Any component with data information is passed in to the
        /// 'drc' delegate.
        /// </summary>
        /// <param name="sig">The starting connection to flood fill from</param>
        /// <param name="drc">a lambda to execute for each component read; use the
        ///      return value to also explore components that had the same signal</param>
        /// <param name="msgMgr"></param>
        /// <param name="appName"></param>
        protected void CheckConnections(CySignal sig, DRCTest drc, CyStsMsgMgr msgMgr, string appName)
        {
            // The visited set only stops a port from being queued again from a later signal. The
            // starting signal's ports are queued without that check, so the drc delegate may see a
            // port more than once.
            var visitedPorts = new HashSet<CyPort>();
            if (sig != null)
            {
                // Create CyLinkedList from copy of signal targets list
                var signalsToCheck = new CyLinkedList<CyPort>(sig.Targets);
                while (signalsToCheck.Count > 0)
                {
                    // Taking from the end while new ports are added at the front makes the
                    // traversal breadth-first.
                    CyPort curPort = signalsToCheck.Last.Value;
                    signalsToCheck.RemoveLast();  // A stack would have been better, sort of a Depth First vs Breadth First search
                    // Ports on this cell and on analog no-connect cells are neither checked nor
                    // expanded, which keeps the fill from walking back through the starting
                    // component.
                    if (!ReferenceEquals(curPort.Comp, this) && !(curPort.Comp is CyPkAnalogNoconnectCell))
                    {
                        visitedPorts.Add(curPort);

                        // Call the DRC method and visit all connections it returns
                        IEnumerable<CySignal> connectedSignals = drc(curPort, msgMgr, appName);
                        if (connectedSignals != null)
                        {
                            foreach (var connectedSignal in connectedSignals)
                            {
                                // Some components may pass in back the same signal
                                if (!ReferenceEquals(connectedSignal, curPort.Signal) && connectedSignal != null)
                                {
                                    foreach (var targetPort in connectedSignal.Targets)
                                    {
                                        // Other ports on the same component are not queued, so one
                                        // component is not visited again through a second pin.
                                        if (!ReferenceEquals(targetPort.Comp, curPort.Comp) && !visitedPorts.Contains(targetPort))
                                        {
                                            signalsToCheck.AddFirst(targetPort);
                                        }
                                    }
                                }
                            }
                        }
                    }
                } // end of signalsToCheck.Count > 0
            }
        }

        /// <summary>
        /// Generates a shift define for the specified reg field and stores it into cgDict
        /// </summary>
        /// <param name="fieldName"></param>
        /// <param name="defName"></param>
        /// <param name="reg"></param>
        /// <param name="cgDict"></param>
        protected void GenerateShiftDefine(string fieldName, string defName, CyRegister reg, Dictionary<string, string> cgDict)
        {
            string name = CyRTLUtils.ConvertRTLNameToHierName(Name);
            CyRegField field = reg.GetFieldByName(fieldName);
            // cgDict.Add throws if the define already exists, so each field may be generated only
            // once per dictionary. A missing field name makes field null and throws here.
            cgDict.Add(name + "__" + defName + "_SHIFT", field.Offset.ToString() + "u");
        }

        /// <summary>
        /// Generates a define for the specified register and stores it into cgDict
        /// </summary>
        /// <param name="regName"></param>
        /// <param name="inst"></param>
        /// <param name="cgDict"></param>
        /// <returns></returns>
        protected CyRegister GenerateRegisterDefine(string regName, CyBlockInst inst, Dictionary<string, string> cgDict)
        {
            return GenerateRegisterDefine(regName, regName, inst, cgDict);
        }

        /// <summary>
        /// Generates a define for the specified named register and stores it into cgDict
        /// </summary>
        /// <param name="regName"></param>
        /// <param name="defineName"></param>
        /// <param name="inst"></param>
        /// <param name="cgDict"></param>
        /// <returns></returns>
        protected CyRegister GenerateRegisterDefine(string regName, string defineName, CyBlockInst inst, Dictionary<string, string> cgDict)
        {
            string name = CyRTLUtils.ConvertRTLNameToHierName(Name);
            CyRegister reg = inst.GetRegisterByName(regName);
            // The define's value is the register's short define address. An unknown register name
            // throws, and a duplicate define name throws from Add.
            cgDict.Add(name + "__" + defineName, reg.ShortDefineAddress);
            return reg;
        }

        /// <summary>
        /// Gathers any signals this component uses for analog routing.
        /// </summary>
        /// <param name="inputs">A side-effected list of input signals to route</param>
        /// <param name="outputs">A side-effected list of output signals to route</param>
        public virtual void GatherRoutableAnalogSignals(CySet<CySignal> inputs, CySet<CySignal> outputs)
        {}

        /// <summary>
        /// Clears the global-analog-bus capability on every IO pin on the signal; targets that are
        /// not IO cells are left as they are.
        /// </summary>
        protected static void RemoveAnalogCapabilityFromPins(CySignal signal)
        {
            if (signal != null)
            {
                foreach (var port in signal.Targets)
                {
                    var pkIO = port.Comp as CyPkIOCell;
                    if (pkIO != null)
                    {
                        // clear it (pins to goe to global analog bus need capability)
                        pkIO.RequiredCapabilities = pkIO.RequiredCapabilities & ~CyIOCapability.GoesToAnalogGlobalBus;
                    }    
                }
            }
        }

        // Hack: Implement the interface to extend visibility of the method in the derived classes,
        // so direct cast to CyHOBTOCell is not needed
        CyName ICyPkCellDevViewerHelper.Name
        {
            get { return Name; }
        }
    }

    // This class is used in UART, I2C, and SPI to generate the proper values for
    // the __SS<number>_POSITION constants for the device header.
    static class CyHOBTOScbCell
    {
        /// <summary>
        /// Produces one __SS{n}_POSITION define for each of the four slave-select lines, but only
        /// for cells placed in a fixed-function block box; other cells get nothing.
        /// </summary>
        public static void GenerateSlaveSelectHeader(Dictionary<string, string> cgDict, CyPkFFBCell cell,
                                                     CyPortDef spiSelectPortDef,
                                                     string ssPositionHeader = "__SS{0}_POSITION")
        {
            if (cell.Carrier is CyPkFixedFunctionBlockBox)
            {
                CyPkPinModel pinModel = (((CyCarrier)cell.Chip).DB as CyPkDB).DWRMgr.GetResourceModel<CyPkPinModel>(CyResourceType.Pin);

                string compName = CyRTLUtils.ConvertRTLNameToHierName(cell.Name);

                // Lines with no routed pin collect here and receive the positions left unused
                // afterward.
                List<int> scbSlaveSelIndexes = new List<int>();
                // Slave select options from ffb 0..3
                List<int> scbFfbSsOptions = new List<int>(new int[] { 0, 1, 2, 3 });  // List containing all the slave select options available

                // Find the HOC pins connected to the slave select pin of the SCB
                for (int ss = 0; ss < 4; ++ss)
                {
                    CySignal signal = cell.GetSignal(spiSelectPortDef, ss);
                    bool found = false;
                    if (signal != null && signal.Targets.Count > 0)
                    {
                        // Iterate through all the pins connected to this scb's spi select pin
                        foreach (var targetPort in signal.Targets)
                        {
                            if (targetPort != null)
                            {
                                int portId = -1, IoboxId = -1;

                                // Look for slave selects from gpio:
                                CyPkIOCell ioCell = targetPort.Comp as CyPkIOCell;
                                if (ioCell != null)
                                {
                                    CyPkIOBoxLocation pkLoc = ioCell.Location as CyPkIOBoxLocation;
                                    
                                    portId = pkLoc.RealPortId;
                                    IoboxId = pkLoc.IoId;

                                }

                                // Look for slaves selects from ioport0:
                                CyMxS40SmartioV1_0Cell smrtIoCell = targetPort.Comp as CyMxS40SmartioV1_0Cell; 
                                if (smrtIoCell != null) 
                                {
                                    portId = smrtIoCell.PortId;

                                    // A SmartIO target gives only the port, so the IO box is found
                                    // by matching which data input carries this signal.
                                    for (int ii = 0; ii < cell.Chip.DeviceNode.DeviceParams.NumIoBoxesPerPort; ii++)
                                    {
                                        if (smrtIoCell.GetDataIn(ii) == signal)
                                        {
                                            IoboxId = ii;
                                            break;
                                        }
                                    }
                                }

                                //*********************************************
                                // Commit slave selects to the constant define:
                                //*********************************************

                                if (portId != -1 && IoboxId != -1)
                                {
                                    CyPad pad = pinModel.PinPackage.GetPad(portId, IoboxId);
                                    // Looks up the pad function first under the FFB type name with
                                    // "spi_select", then under the cell's string form with
                                    // "spi_ssel".
                                    CyFixedFunction ffb = pad.GetFFBFromPad(cell.FFBType.ToString(),
                                        "spi_select", false, -1);
                                    if (ffb == null)
                                    {
                                        ffb = pad.GetFFBFromPad(cell.ToString(), "spi_ssel", false, -1);
                                    }

                                    if (ffb != null)
                                    {
                                        // The wire number of the pad function becomes the position
                                        // value, for example wire 2 gives "2u".
                                        cgDict.Add(compName + string.Format(ssPositionHeader, ss), string.Format("{0}u", ffb.Wire));
                                        // Remove that option from the options list
                                        scbFfbSsOptions.Remove(ffb.Wire);

                                        found = true;
                                        break; // break out of the loop looking for slave selects on this slave select pin
                                    }
                                }
                            }
                        }
                    }

                    if (!found)
                    {
                        scbSlaveSelIndexes.Add(ss);
                    }
                }
                int counter = 0;
                
                // Assign the rest of the free slaveselects to the constants.
                foreach (int slaveSelectPin in scbSlaveSelIndexes)
                {
                    // Unrouted lines take the remaining positions in ascending order, for example
                    // lines 1 and 3 unrouted with wire 0 used gives SS1=1u and SS3=2u. If two
                    // lines resolve to the same wire, only one option is removed and this index
                    // can go past the end of the list and throw.
                    cgDict.Add(compName + string.Format(ssPositionHeader, slaveSelectPin), string.Format("{0}u", scbFfbSsOptions[counter]));
                    ++counter;
                }
            }
        }
    }
}
