/*
 * Extends the M0S8 analog routing graph for the pre-HOBTO PSoC 4 manager. After the base graph is
 * built, AugmentGraph tags pin switches onto analog mux buses with CapSense capabilities. The
 * restricted-terminal overrides treat CTB vplus and vminus nodes as restricted.
 */
using System;
using NorleNo.Device.FitterPSoC.Common.Analog;
using NorleNo.Device.FitterPSoC.Common;
using NorleNo.Device.FitterPSoC.M0S8.Arch;
using NorleNo.Device.FitterPSoC.Common.Arch;
using NorleNo.Common.Db.DeviceDb.Arch;
using NorleNo.Common.Base;
using NorleNo.Device.FitterPSoC.Common.Mapped;
using NorleNo.Common.Db.DeviceDb.Catalog;

namespace NorleNo.Device.FitterPSoC.M0S8.Analog
{
    /// <summary>
    /// This class contains the CTBM-specific routing model logic.
    /// Much of our logic comes from the base hardware controlled
    /// classes, but we can still learn a lot from what's in the
    /// base class.
    /// </summary>
    class CyPSoC4PreHOBTOAnalogRrg : CyM0S8AnalogRrg
    {
        public CyPSoC4PreHOBTOAnalogRrg(CyPSoC4PreHOBTOAnalogMgr mgr)
            : base(mgr)
        { }

        /// <summary>
        /// For each pin-to-AMUX-bus switch, the pin's pad is found from the HSIOM switch's port and
        /// pin. Bus 0 switches gain CMOD0 when the pad offers the CSD cmod function or the switch
        /// already has Firmware. Bus 1 switches gain AMUXB on a csh pad or with Firmware. A missing
        /// pad counts as offering neither function, and other bus ids are left unchanged.
        /// </summary>
        protected override void AugmentGraph()
        {
            base.AugmentGraph();
            foreach (CyPkRtrNode node in Nodes)
            {
                if (IsPinAMuxbusSwitch(node))
                {
                    CyPkRtrSwitchNode sn = (CyPkRtrSwitchNode)node;

                    // capabilities data
                    CyPkIOBox loc;
                    int portId, pinId;
                    m_mgr.LocateIOBoxForHSIOMSwitch(sn, out loc, out portId, out pinId);
                    CyPad pad = m_mgr.MappedDesign.Chip.DeviceNode.PinPackage.GetPad(portId, pinId);
                    int id = GetSwitchAmuxbusId(node as CyPkRtrSwitchNode);
                    bool hasCmod = pad != null && pad.HasRequiredFunctions("CSD", "cmod");
                    bool hasCsh = pad != null && pad.HasRequiredFunctions("CSD", "csh");
                    
                    CyPkRtrSwitchNode cNode = sn;
                    if (id == 0)
                    {
                        if (hasCmod || cNode.Capabilities.Contains("Firmware"))
                        {
                            ((CyPkRtrSwitchNode)node).Capabilities.Add("CMOD0");
                        }
                    }
                    else if (id == 1)
                    {
                        if (hasCsh || cNode.Capabilities.Contains("Firmware"))
                        {
                            ((CyPkRtrSwitchNode)node).Capabilities.Add("AMUXB");
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The base handling runs first. CTB wires ending in _vminus or _vplus are then marked
        /// DoNotReinsert, so later packing or routing stages do not reinsert them.
        /// </summary>
        protected override void ProcessRestrictedTerm(CyPkRtrNode termWire, CyPkRtrNode outputTerm)
        {
            base.ProcessRestrictedTerm(termWire, outputTerm);

            if (termWire.Name.StartsWith("CTB"))
            {
                if (termWire.Name.EndsWith("_vminus") || termWire.Name.EndsWith("_vplus"))
                {
                    // prevent this node from being reinserted based on packing/routing stage!
                    termWire.DoNotReinsert = true;
                }
            }
        }


        /// <summary>
        /// Adds to the base rule any node whose name starts with CTB and ends with vplus or vminus,
        /// with or without an underscore.
        /// </summary>
        protected override bool IsRestrictedTerm(CyPkRtrNode node)
        {
            bool isRestricted = base.IsRestrictedTerm(node);
            if (!isRestricted)
            {
                isRestricted = node.Name.StartsWith("CTB") &&
                    (node.Name.EndsWith("vplus") || node.Name.EndsWith("vminus"));
            }
            return isRestricted;
        }
    }
}
